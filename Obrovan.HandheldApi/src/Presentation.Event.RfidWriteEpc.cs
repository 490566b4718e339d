using System;

using Obrovan.EPC.TDT;

namespace Obrovan.HandheldApi
{
    partial class Presentation
    {
        public void RfidWriteEpc(EpcCode newEpcCode)
        {
            lock (presentationSync)
            {
                if (disposed == false)
                {
                    rfidEPCToWrite = newEpcCode;
                    rfidCurrentSelect = null;
                    rfidCurrentPassword = null;

                    presentationContext.rfidWriteEPCStart();
                }
            }
        }

        // called from Handheld Library or Simulator after the reader
        // cannot write/lock/kill because there are more tags
        private void SessionRfidWriteTooMuchTagsInField(object sender, EventArgs e)
        {
            lock (presentationSync)
            {
                if (disposed == true)
                    return;


                presentationContext.rfidWriteEPCTooMuchTagsInField();
            }
        }


        // called from Handheld Library or Simulator after the reader
        // cannot process the Write EPC because of an unknown error
        private void SessionRfidWriteToTagFailed(object sender, EventArgs e)
        {
            lock (presentationSync)
            {
                if (disposed == true)
                    return;


                presentationContext.rfidWriteEPCWriteToTagFailed();
            }
        }


        // called from Handheld Library or Simulator after the reader
        // cannot process the Write EPC because there are no tags in the field
        private void SessionRfidWriteNoTagsInField(object sender, EventArgs e)
        {
            lock (presentationSync)
            {
                if (disposed == true)
                    return;


                presentationContext.rfidWriteEPCNoTagsInField();
            }
        }


        // called from Handheld Library or Simulator after the reader
        // has written an EPC
        private void SessionRfidWriteSuccessful(object sender, EventArgs e)
        {
            lock (presentationSync)
            {
                if (disposed == true)
                    return;


                presentationContext.rfidWriteEPCWriteSuccessful();
            }
        }
    }
}
