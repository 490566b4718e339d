/*
 * Handles the handheld's connection, region setup and battery polling. Each step holds
 * presentationSync and is skipped once the instance is disposed. A connect raises OnConnect and
 * starts a battery timer. A disconnect disposes that timer before it raises OnDisconnect.
 */
namespace Obrovan.HandheldApi
{
    partial class Presentation
    {
        public void ActionHandheldConnected()
        {
            lock (presentationSync)
            {
                if (disposed == false)
                {
                    DoConnect();

                    // The callback OnBatteryPercentageTimer calls
                    // ActionHandheldGetBatteryPercentage, and 60000 ms gives a one-minute polling
                    // interval.
                    batteryPercentageTimer = new SyncTimer(this.OnBatteryPercentageTimer, null, 0, 60000);
                }
            }
        }


        public void ActionHandheldDisconnected()
        {
            lock (presentationSync)
            {
                if (disposed == false)
                {
                    if (this.batteryPercentageTimer != null)
                    {
                        this.batteryPercentageTimer.Dispose();
                    }

                    DoDisconnect();
                }
            }
        }


        public void ActionHandheldConfigure()
        {
            lock (presentationSync)
            {
                if (disposed == false)
                {
                    session.RfidSetRegion(RfidRegion.Europe);
                }
            }
        }


        public void ActionHandheldGetBatteryPercentage()
        {
            lock (presentationSync)
            {
                if (disposed == false)
                {
                    // This only sends the request; the value comes back through
                    // SessionHandheldReceiveBatteryPercentage, which raises
                    // OnReceiveBatteryPercentage.
                    session.HandheldGetBatteryPercentage();
                }
            }
        }
    }
}
