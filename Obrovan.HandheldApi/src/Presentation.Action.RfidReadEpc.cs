/*
 * Runs an EPC read cycle and filters its results in two stages. Within a cycle, singleTags drops
 * repeated observations. Across cycles, inventoryTags holds the codes of the active inventory
 * buffer and lets through only codes not seen before; each such first sighting raises
 * OnReadRFIDTag at once. When the cycle ends, the context moves on, the new tags go out as
 * OnReadRFIDTagsFiltered and every observation of the cycle goes out as OnReadRFIDTags.
 */
using System;
using System.Collections.ObjectModel;

using Obrovan.EPC.TDT;

namespace Obrovan.HandheldApi
{
    partial class Presentation
    {
        public void ActionRfidReadEpc()
        {
            lock (presentationSync)
            {
                if (disposed == false)
                {
                    // Only the per-cycle lists are cleared; inventoryTags is kept, so a code seen
                    // in an earlier cycle stays filtered out until RfidInventoryReset.
                    singleTagsFiltered.Clear();
                    singleTags.Clear();

                    session.RfidReadEpcs(rfidOnTime, readPower, rfidCurrentSelect);
                }
            }
        }


        // called from Handheld Library or Simulator after the reader
        // has responded with a Status
        private void SessionRfidReadTag(object sender, RfidReadTagEventArgs e)
        {
            lock (presentationSync)
            {
                if (disposed == true)
                    return;


                // The test uses EpcObservation equality through Contains; a repeat observation in
                // the same cycle is dropped before any inventory filtering.
                if (singleTags.Contains(e.EpcObservation))
                    return;


                singleTags.Add(e.EpcObservation);

                // The comparison is by EpcCode, not by observation, so a known tag that comes back
                // with a new timestamp or RSSI still counts as already inventoried.
                if (inventoryTags.Contains(e.EpcObservation.EpcCode))
                    return;


                singleTagsFiltered.Add(e.EpcObservation);
                inventoryTags.Add(e.EpcObservation.EpcCode);

                // Subscribers get a new EpcObservation built from the fields, not the instance
                // kept in singleTagsFiltered.
                var ep = new EpcObservation(e.EpcObservation.EpcCode, e.EpcObservation.TimeStamp, e.EpcObservation.RSSI, e.EpcObservation.ReadCount);

                if (OnReadRFIDTag != null)
                {
                    OnReadRFIDTag(this, new ReadRfidTagEventArgs(ep));
                }
            }
        }


        // called from Handheld Library or Simulator after the reader
        // has finished a read cycle
        private void SessionRfidFinishDownloadTags(object sender, EventArgs e)
        {
            lock (presentationSync)
            {
                if (disposed == true)
                    return;


                // This trigger runs first, so the state-name test below sees the state reached
                // after the cycle ended.
                presentationContext.rfidReadFinished();


                if (singleTagsFiltered.Count > 0)
                {
                    if (presentationContext.State.Name.StartsWith(Presentation.INVENTORY_PREFIX, StringComparison.Ordinal))
                    {
                        // The short tune plays at most once per cycle, and only when the cycle
                        // found a new code while in an inventory state.
                        ActionUITuneShort();
                    }

                    var list = new Collection<EpcObservation>();

                    foreach (var obs in singleTagsFiltered)
                    {
                        list.Add(new EpcObservation(obs.EpcCode, obs.TimeStamp, obs.RSSI, obs.ReadCount));
                    }

                    if (OnReadRFIDTagsFiltered != null)
                    {
                        OnReadRFIDTagsFiltered(this, new ReadRfidTagsFilteredEventArgs(list));
                    }
                }

                // Exactly one of the two count triggers fires. For example, 3 observations with 1
                // new code give the filtered event with 1 entry, then
                // rfidReadFinishedMoreThanZero, then OnReadRFIDTags with 3 entries.
                if (singleTags.Count == 0)
                {
                    presentationContext.rfidReadFinishedZero();
                }

                if (singleTags.Count > 0)
                {
                    presentationContext.rfidReadFinishedMoreThanZero();
                }


                // This list is new but holds the same EpcObservation instances as singleTags,
                // unlike the filtered event, which gets rebuilt copies.
                var tags = new Collection<EpcObservation>();

                foreach (var obs in singleTags)
                {
                    tags.Add(obs);
                }

                if (OnReadRFIDTags != null)
                {
                    OnReadRFIDTags(this, new ReadRfidTagsEventArgs(tags));
                }
            }
        }
    }
}
