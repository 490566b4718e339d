using System;


namespace Obrovan.HandheldApi
{
    /// <summary>
    /// This class contains all the data related to the Nfc card(s) that is
    /// read.
    /// </summary>
    public class ReadNfcCardEventArgs : EventArgs
    {
        private int _cardNumber;

        public ReadNfcCardEventArgs(int cardNumber)
        {
            this._cardNumber = cardNumber;
        }

        public int CardNumber
        {
            get { return _cardNumber; }
        }
        
    }
} // end of namespace
