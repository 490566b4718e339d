/*
 * Carries a battery percentage for an event as a read-only value set once by the constructor.
 */
namespace Obrovan.HandheldApi
{
    using System;

    public class ReceiveBatteryPercentageEventArgs : EventArgs
    {
        private int percentage;

        public ReceiveBatteryPercentageEventArgs(int percentage)
        {    
            this.percentage = percentage;
        }

        public int Percentage
        {
            get { return percentage; }            
        }
    }
}
