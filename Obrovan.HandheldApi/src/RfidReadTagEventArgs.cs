using System;

namespace Obrovan.HandheldApi
{
    /// <summary>
    /// EventArgs for the event RfidReadTag
    /// </summary>
    public class RfidReadTagEventArgs : EventArgs
    {
        /// <summary>
        /// The EPC observation that is associated with this event
        /// </summary>
        public EpcObservation EpcObservation { get; private set; }

        /// <summary>
        /// Constructor for RfidReadTagEventArgs
        /// </summary>
        /// <param name="epcObservation">The EpcObservation associated with this event</param>
        public RfidReadTagEventArgs(EpcObservation epcObservation)
        {
            this.EpcObservation = epcObservation;
        }
    }
}
