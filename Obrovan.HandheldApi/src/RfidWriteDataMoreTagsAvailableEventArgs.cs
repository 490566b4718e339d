using System;

namespace Obrovan.HandheldApi
{
    /// <summary>More tags available for writing (tag population replay)</summary>
    public class RfidWriteDataMoreTagsAvailableEventArgs : EventArgs
    {
        /// <summary>
        /// Defaults to false, meaning no more tags are available, until the constructor sets it.
        /// </summary>
        private bool _Available = false;

        /// <summary>Whether more tags are available (replay and 'more tags' or end of replay?)</summary>
        public bool Available
        {
            get { return _Available; }
            private set { _Available = value; }
        }

        /// <summary>Constructor</summary>
        /// <param name="available">whether more tags are available (replay and 'more tags' or end of replay?)</param>
        public RfidWriteDataMoreTagsAvailableEventArgs(bool available)
        {
            // The setter is private, so the value is fixed once the event is created.
            Available = available;
        }
    }
}
