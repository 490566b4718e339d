/*
 * Carries a battery percentage reported by the handheld to event subscribers, set once in the
 * constructor and read-only afterwards.
 */
using System;

namespace Obrovan.HandheldApi
{
    public class HandheldReceiveBatteryPercentageEventArgs : EventArgs
    {
        public int Percentage { get; private set; }
        /// <param name="percentage">The percentage</param>
        public HandheldReceiveBatteryPercentageEventArgs(int percentage)
        {
            Percentage = percentage;
        }
    }
}
