/*
 * Raises OnClearInventory; both RfidInventoryReset overloads call it while holding
 * presentationSync.
 */
using System;

using Obrovan.EPC.TDT;

namespace Obrovan.HandheldApi
{
    partial class Presentation
    {
        public void DoClearInventoryEvent()
        {
            if (OnClearInventory != null)
            {
                OnClearInventory(this, EventArgs.Empty);
            }
        }
    }
}
