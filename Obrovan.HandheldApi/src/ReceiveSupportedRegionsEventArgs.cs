using System;


namespace Obrovan.HandheldApi
{
    /// <summary>
    /// This class contains the region flags that tell which
    /// regions are supported.
    /// </summary>
    public class ReceiveSupportedRegionsEventArgs : EventArgs
    {
        private int _regionFlags;

        public ReceiveSupportedRegionsEventArgs(int regionFlags)
        {
            this._regionFlags = regionFlags;
        }

        public int RegionFlags
        {
            get { return _regionFlags; }
        }
    }
} // end of namespace
