/*
 * Event arguments carrying EPC observations fixed at construction.
 */
namespace Obrovan.HandheldApi
{
    using System;
    using System.Collections.ObjectModel;

    public class ReadRfidTagsEventArgs : EventArgs
    {
        private Collection<EpcObservation> epcObservations;
        
        public ReadRfidTagsEventArgs(Collection<EpcObservation> epcObservations)
        {
            this.epcObservations = epcObservations;
        }

        public Collection<EpcObservation> EpcObservations
        {
            get
            {
                // Returns the very instance given to the constructor, not a copy, so all handlers
                // share one collection; a null argument stays null.
                return this.epcObservations;
            }
        }
    }
}
