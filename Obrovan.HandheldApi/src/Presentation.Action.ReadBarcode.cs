/*
 * Starts a barcode decode and turns the session's answer into public events. A success moves the
 * state context on and raises OnReadBarcode with a copy of the text. A failure moves the context
 * on and raises OnNotReadBarcode.
 */
using System;

using Obrovan.EPC.TDT;

namespace Obrovan.HandheldApi
{
    partial class Presentation
    {
        public void ActionBarcodeRead()
        {
            lock (presentationSync)
            {
                if (disposed == false)
                {
                    // The duration is the one BarcodeRead last stored; before any BarcodeRead call
                    // it holds the int default of 0.
                    session.BarcodeTryDecode(barcodeCurrentDuration);
                }
            }
        }


        private void SessionBarcodeReadBarcode(object sender, RfidReadABarcodeEventArgs e)
        {
            lock (presentationSync)
            {
                if (disposed == true)
                    return;


                // The context is told before subscribers run, so OnReadBarcode handlers see the
                // state reached after the successful read.
                presentationContext.barcodeReadSuccess();


                // copy the barcode so the string can not be manipulated because the same
                // buffer is used over and over again in Renvaren Library to write the barcode
                string barcode = string.Copy(e.Barcode);

                if (OnReadBarcode != null)
                {
                    OnReadBarcode(this, new ReadBarcodeEventArgs(barcode, e.BarcodeType));
                }
            }
        }


        private void SessionBarcodeFailReadingBarcode(object sender, EventArgs e)
        {
            lock (presentationSync)
            {
                if (disposed == true)
                    return;


                // Same order as on success: the failure trigger fires before OnNotReadBarcode is
                // raised.
                presentationContext.barcodeReadFail();

                if (OnNotReadBarcode != null)
                {
                    OnNotReadBarcode(this, EventArgs.Empty);
                }
            }
        }
    }
}
