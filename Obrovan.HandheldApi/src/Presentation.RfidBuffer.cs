/*
 * Makes the named inventory buffer the active inventoryTags, creating and registering it on first
 * use.
 */
using System.Collections.ObjectModel;
using Obrovan.EPC.TDT;

namespace Obrovan.HandheldApi
{
  partial class Presentation
  {
    private void localRfidSetBuffer(string bufferName)
    {
      // A known name reuses its collection, so tags read in earlier runs of that buffer stay
      // filtered out; a null name makes ContainsKey throw ArgumentNullException.
      if (inventoryTagsDictionary.ContainsKey(bufferName))
      {
        inventoryTags = inventoryTagsDictionary[bufferName];
      }
      else
      {
        inventoryTags = new Collection<EpcCode>();
        // Only a new buffer also gets a fresh filtered list; switching back to a known buffer
        // keeps the current singleTagsFiltered.
        singleTagsFiltered = new Collection<EpcObservation>();
        inventoryTagsDictionary.Add(bufferName, inventoryTags);
      }
    }
  }
}
