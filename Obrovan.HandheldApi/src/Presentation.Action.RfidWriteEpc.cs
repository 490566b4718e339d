/*
 * Writes rfidEPCToWrite to a tag, then moves the state context on when the session reports that
 * more tags are or are not available.
 */
using Obrovan.EPC.TDT;

namespace Obrovan.HandheldApi
{
    partial class Presentation
    {
        public void ActionRfidWriteEpc()
        {
            lock (presentationSync)
            {
                if (disposed == false)
                {
                    session.RfidWriteEpc(rfidEPCToWrite);
                }
            }
        }


        private void SessionRfidWriteDataMoreTagsAvailable(object sender, RfidWriteDataMoreTagsAvailableEventArgs e)
        {
            lock (presentationSync)
            {
                if (disposed == true)
                    return;


                // This is the same pair of success triggers that SessionRfidReadData uses, chosen
                // by whether further tags remain.
                if (e.Available == true)
                {
                    presentationContext.rfidActionSuccessMoreTags();
                }
                else
                {
                    presentationContext.rfidActionSuccess();
                }
            }
        }
    }
}
