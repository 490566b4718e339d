namespace Obrovan.HandheldApi
{
    partial class Presentation
    {
        /// <summary>
        /// A card has been found and can be read (See NfcTryToReadCard).
        /// </summary>
        private void SessionNfcReadCard(object sender, RfidReadCardEventArgs e)
        {
            lock (presentationSync)
            {
                if (disposed == true)
                    return;


                presentationContext.nfcCardFound();


                int CardNumber = e.CardNumber;

                if (OnReadNFCCard != null)
                {
                    OnReadNFCCard(this, new ReadNfcCardEventArgs(CardNumber));
                }
            }
        }
    }
}
