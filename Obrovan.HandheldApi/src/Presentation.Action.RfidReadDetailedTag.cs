/*
 * Reads the first TID words of a tag and decodes them into an RfidEpcMdid, a model number and an
 * XTID flag for OnReadDetailedTagInformation. The selection, bank, address and length come from
 * the fields that RfidReadTag fills. In any state, each data reply and each failure also moves the
 * state context on, with a separate trigger when the reader reports that more tags remain.
 */
using System;

using Obrovan.EPC.TDT;

namespace Obrovan.HandheldApi
{
    partial class Presentation
    {
        public void ActionRfidReadDetailedTagInformation(int power)
        {
            lock (presentationSync)
            {
                if (disposed == false)
                {
                    // After RfidReadTag, rfidReadDataLengthInWords is 2, which is 4 bytes: exactly
                    // the Data[0] to Data[3] that SessionRfidReadData decodes.
                    session.RfidReadData(rfidReadDataMemoryBank, rfidReadDataAddressInWords, rfidReadDataLengthInWords, rfidOnTime, power, rfidCurrentSelect, rfidCurrentPassword);
                }
            }
        }


        /// <summary>
        /// Called from Handheld Library or Simulator after the reader has read a power info TID memory.
        /// </summary>
        private void SessionRfidReadData(object sender, RfidReadDataEventArgs e)
        {
            lock (presentationSync)
            {
                if (disposed == true)
                    return;


                // Decoding happens only while the state name begins with the detailed-information
                // prefix; a data reply in any other state skips it but still reaches the success
                // triggers below.
                if (presentationContext.State.Name.StartsWith(Presentation.READ_DETAILED_TAG_INFORMATION_PREFIX, StringComparison.Ordinal) == true)
                {
                    // convert the byte array to an integer
                    int temp = e.Data[3];
                    // The bytes are joined big-endian, and Data must hold at least 4 bytes; for
                    // example Data = {0x00, 0x81, 0x23, 0x45} gives temp = 0x00812345.
                    temp |= (e.Data[2] << 8);
                    temp |= (e.Data[1] << 16);
                    temp |= (e.Data[0] << 24);

                    // Bits 12–22 form the RfidEpcMdid, bits 0–11 the model number and bit 23 the
                    // XTID flag; for 0x00812345 these are 0x012 (18), 0x345 (837) and true.
                    // Data[0] lands in bits 24–31, which no mask keeps.
                    RfidEpcMdid tagMdid = (RfidEpcMdid)((temp & 0x7FF000) >> 12);
                    int tagModelNumber = (temp & 0xFFF);
                    bool tagXtid = (temp & 0x800000) > 0;

                    if (OnReadDetailedTagInformation != null)
                    {
                        OnReadDetailedTagInformation(this, new ReadDetailedTagInformationEventArgs(tagMdid, tagModelNumber, tagXtid));
                    }
                }


                // Whether decoding ran or not, the read counts as a success, and MoreTagsAvailable
                // picks the trigger that carries the extra-tags case.
                if (e.MoreTagsAvailable == true)
                {
                    presentationContext.rfidActionSuccessMoreTags();
                }
                else
                {
                    presentationContext.rfidActionSuccess();
                }
            }
        }


        private void SessionRfidFailButTagsAvailable(object sender, RfidFailButTagsAvailableEventArgs e)
        {
            lock (presentationSync)
            {
                if (disposed == true)
                    return;


                if (e.Available == true)
                {
                    presentationContext.rfidActionFailMoreTags();
                }
                else
                {
                    presentationContext.rfidActionFail();
                }
            }
        }
    }
}
