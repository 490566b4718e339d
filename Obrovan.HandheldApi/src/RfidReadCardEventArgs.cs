using System;

namespace Obrovan.HandheldApi
{
    /// <summary>
    /// The eventArgs associated with a complete card read
    /// </summary>
    public class RfidReadCardEventArgs : EventArgs
    {
        /// <summary>
        /// The number of the read card
        /// </summary>
        public int CardNumber { get; set; }

        /// <summary>
        /// The constructor for RfidReadCardEventArgs
        /// </summary>
        /// <param name="cardNumber">The card number (or pattern) for the read card</param>
        public RfidReadCardEventArgs(int cardNumber)
        {
            CardNumber = cardNumber;
        }
    }
}
