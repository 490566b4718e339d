/*
 * Sets or clears the tag selection that later reads pass to the session; none of these methods
 * takes presentationSync.
 */
using Obrovan.EPC.TDT;

namespace Obrovan.HandheldApi
{
    partial class Presentation
    {
        public void ActionRFIDSetSelectLastRead()
        {
            // singleTags[0] is the first observation of the latest cycle; when the cycle read
            // nothing, a Select wrapping null is stored.
            EpcCode code = singleTags.Count > 0 ? singleTags[0].EpcCode : null;
            rfidCurrentSelect = new Select(code);
        }

        public void ActionRFIDSetSelectLastWritten()
        {
            rfidCurrentSelect = new Select(rfidEPCToWrite);
        }

        public void ActionRFIDResetSelect()
        {
            rfidCurrentSelect = null;
        }
    }
}
