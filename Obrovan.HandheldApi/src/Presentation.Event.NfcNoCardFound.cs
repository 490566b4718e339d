/*
 * Passes NFC activity to the presentation context while holding presentationSync: a no-card event
 * from the handler and a caller's read start, both ignored once the presentation is disposed.
 */
using System;

namespace Obrovan.HandheldApi
{
    partial class Presentation
    {
        private void SessionNfcNotFoundACard(object sender, EventArgs e)
        {
            lock (presentationSync)
            {
                if (disposed == true)
                    return;


                presentationContext.nfcNoCardFound();
            }
        }


        public void NfcReadStart()
        {
            lock (presentationSync)
            {
                if (disposed == false)
                {
                    presentationContext.nfcReadStart();
                }
            }
        }
    }
}
