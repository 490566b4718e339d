using Obrovan.EPC.TDT;

namespace Obrovan.HandheldApi
{
    partial class Presentation
    {
        /// <summary>
        /// Start a read cycle to look for a card in the NFC field.
        /// </summary>
        public void ActionNfcTryToReadCard()
        {
            lock (presentationSync)
            {
                if (disposed == false)
                {
                    session.NfcTryToReadCard();
                }
            }
        }
    }
}
