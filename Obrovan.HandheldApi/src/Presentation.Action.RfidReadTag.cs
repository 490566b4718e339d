/*
 * Prepares the reading modes that the state context then drives: inventory with a named EPC
 * buffer, monitor, single read, and a detailed TID read of one tag. Each entry point stores the
 * selection and other read parameters in fields before it fires the start trigger, so later read
 * calls pick them up. The reset methods empty the inventory history and raise OnClearInventory.
 */
using Obrovan.EPC.TDT;

namespace Obrovan.HandheldApi
{
    partial class Presentation
    {
        public void RfidInventoryStart(string bufferName, Select select, bool highVolume)
        {
            lock (presentationSync)
            {
                if (disposed == false)
                {
                    // The active buffer is switched before the start trigger, so
                    // SessionRfidReadTag filters against this buffer's history.
                    localRfidSetBuffer(bufferName);

                    // false stops ActionRfidSwitchSession from changing session until a reset sets
                    // the flag true again.
                    changeSession = false;
                    rfidCurrentSelect = select;

                    presentationContext.rfidInventoryStart(highVolume);
                }
            }
        }

        public void RfidInventoryReset()
        {
            lock (presentationSync)
            {
                if (disposed == false)
                {
                    changeSession = true;

                    // inventoryTags is the same collection stored in inventoryTagsDictionary for
                    // the active buffer, so this also empties that buffer.
                    inventoryTags.Clear();
                    singleTagsFiltered.Clear();

                    DoClearInventoryEvent();
                }
            }
        }

        public void RfidInventoryReset(string bufferName)
        {
            lock (presentationSync)
            {
                if (disposed == false)
                {
                    // The dictionary indexer below throws KeyNotFoundException for a name that no
                    // RfidInventoryStart registered. This overload leaves singleTagsFiltered
                    // unchanged.
                    changeSession = true;

                    (inventoryTagsDictionary[bufferName]).Clear();

                    DoClearInventoryEvent();
                }
            }
        }

        public void RfidMonitorStart(Select select)
        {
            lock (presentationSync)
            {
                if (disposed == false)
                {
                    rfidCurrentSelect = select;
                    presentationContext.rfidMonitorStart();
                }
            }
        }


        public void RfidReadSingle(Select select)
        {
            lock (presentationSync)
            {
                if (disposed == false)
                {
                    rfidCurrentSelect = select;
                    presentationContext.rfidSingleReadStart();
                }
            }
        }


        public void RfidReadTag(EpcCode code)
        {
            lock (presentationSync)
            {
                if (disposed == false)
                {
                    // With a null code, no Select is built at all, unlike
                    // ActionRFIDSetSelectLastRead, which wraps null in a Select.
                    if (code != null)
                    {
                        rfidCurrentSelect = new Select(code);
                    }
                    else
                    {
                        rfidCurrentSelect = null;
                    }
                    rfidCurrentPassword = null;
                    // ActionRfidReadDetailedTagInformation hands the bank, address 0 and length of
                    // 2 words to session.RfidReadData; 2 words give the 4 bytes that
                    // SessionRfidReadData decodes.
                    rfidReadDataMemoryBank = RfidEpcMemoryBank.Tid;
                    rfidReadDataAddressInWords = 0;
                    rfidReadDataLengthInWords = 2;

                    presentationContext.rfidReadDetailedTagInformationStart();
                }
            }
        }
    }
}
