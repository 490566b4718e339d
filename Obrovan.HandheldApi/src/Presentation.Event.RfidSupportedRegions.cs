/*
 * Hands the region bit flags from the session to DoReceiveSupportedRegions, which raises
 * OnReceiveSupportedRegions.
 */
namespace Obrovan.HandheldApi
{
    partial class Presentation
    {
        private void SessionRfidReceiveSupportedRegions(object sender, RfidReceiveSupportedRegionsEventArgs e)
        {
            lock (presentationSync)
            {
                if (disposed == true)
                    return;


                DoReceiveSupportedRegions(e.RegionFlags);
            }
        }
    }
}
