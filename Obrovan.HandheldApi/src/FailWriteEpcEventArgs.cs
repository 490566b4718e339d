/*
 * Event data for a failed EPC write, carrying one flag, fixed at construction and exposed
 * read-only, saying whether more tags remain.
 */
using System;

namespace Obrovan.HandheldApi
{
    public class FailWriteEpcEventArgs : EventArgs
    {
        private bool moreTagsAvailable;

        public FailWriteEpcEventArgs(bool moreTagsAvailable)
        {
            this.moreTagsAvailable = moreTagsAvailable;
        }

        public bool MoreTagsAvailable
        {
            get
            {
                return this.moreTagsAvailable;
            }
        }
    }
}
