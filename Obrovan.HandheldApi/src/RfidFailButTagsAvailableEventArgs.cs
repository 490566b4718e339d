/*
 * Event data with a single flag, Available, set by the constructor and still writable afterwards.
 */
using System;

namespace Obrovan.HandheldApi
{
    public class RfidFailButTagsAvailableEventArgs : EventArgs
    {
        public bool Available {get; set;}
        
        public RfidFailButTagsAvailableEventArgs(bool available)
        {
            Available = available;
        }
    }
}
