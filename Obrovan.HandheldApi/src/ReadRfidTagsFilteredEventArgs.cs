using System;
using System.Collections.ObjectModel;

namespace Obrovan.HandheldApi
{
    /// <summary>
    /// EventArgs for filtered tag reads
    /// </summary>
    public class ReadRfidTagsFilteredEventArgs : EventArgs
    {
        private Collection<EpcObservation> epcObservationCollection;

        /// <summary>
        /// Constructor for ReadRfidTagsFilteredEventArgs
        /// </summary>
        /// <param name="epcObservationCollection">EpcObservation collection associated with this event</param>
        public ReadRfidTagsFilteredEventArgs(Collection<EpcObservation> epcObservationCollection)
        {
            this.epcObservationCollection = epcObservationCollection;
        }

        /// <summary>
        /// All EpcObservation associated with this event
        /// </summary>
        public Collection<EpcObservation> EpcObservationCollection
        {
            get { return epcObservationCollection; }
        }
    }
}
