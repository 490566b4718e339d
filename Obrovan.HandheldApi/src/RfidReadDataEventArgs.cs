namespace Obrovan.HandheldApi
{
    using System;

    public class RfidReadDataEventArgs : EventArgs
    {
        private byte[] data;
        private bool moreTagsAvailable;

        /// <summary>
        /// The data extracted from the RfidTag
        /// </summary>
        public byte[] Data
        {
            get { return data; }
            private set { data = value; }
        }

        /// <summary>
        /// Indication if other tags are available to read
        /// </summary>
        public bool MoreTagsAvailable
        {
            get { return moreTagsAvailable; }
            set { moreTagsAvailable = value; }
        }

        public RfidReadDataEventArgs(byte[] data, bool moreTagsAvailable)
        {
            Data = data;
            MoreTagsAvailable = moreTagsAvailable;
        }
    }
}
