using System;

namespace Obrovan.HandheldApi
{
    /// <summary>Event arguments for a read RFID tag</summary>
    public class ReadRfidTagEventArgs : EventArgs
    {
        /// <summary>
        /// Set only by the constructor and exposed read-only, so handlers all see the same
        /// observation.
        /// </summary>
        EpcObservation epcObservation;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="epcObservation"></param>
        public ReadRfidTagEventArgs(EpcObservation epcObservation)
        {
            this.epcObservation = epcObservation;
        }

        /// <summary>
        /// Epc observation
        /// </summary>
        public EpcObservation EpcObservation
        {
            get { return epcObservation; }
        }
    }
}
