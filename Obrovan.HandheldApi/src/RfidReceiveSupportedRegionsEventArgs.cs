using System;


namespace Obrovan.HandheldApi
{
    /// <summary>
    /// This class contains all the data belonging to the RFID-event if it has
    /// one or more of the following flags:
    /// EventFlag.ReadInfoRegionFlagByte
    /// </summary>
    public class RfidReceiveSupportedRegionsEventArgs : EventArgs
    {
        /// <summary>
        /// _regionFlags is a bitcount integer, so the RfidInventory knows which
        /// regions it supports.
        /// </summary>
        private int _regionFlags;


        /// <summary>
        /// with this method the other classes may get the bit count integer _regionFlags, 
        /// </summary>
        public int RegionFlags
        {
            get { return _regionFlags; }
            private set { _regionFlags = value; }
        }

        /// <summary>
        /// Instantiates a RfidReceiveSupportedRegionsEventArgs object.
        /// </summary>
        /// <param name="regionFlags">bit count integer, that 
        /// tells the RfidInventory if it supports the given region.</param>
        public RfidReceiveSupportedRegionsEventArgs(int regionFlags)
        {
            this.RegionFlags = regionFlags;
        }
    }
} // end of namespace
