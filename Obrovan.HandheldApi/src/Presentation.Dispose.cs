/*
 * Shuts the instance down once: it marks it disposed, detaches from session events and disposes
 * the battery timer and every named timer.
 */
namespace Obrovan.HandheldApi
{
    partial class Presentation
    {
        public void Dispose()
        {
            lock (presentationSync)
            {
                if (disposed == false)
                {
                    // The flag is set first, so any handler or timer callback that gets the lock
                    // afterwards returns at its disposed check; a second Dispose finds it true and
                    // does nothing.
                    disposed = true;

                    UnsubscribefromSessionEvents();

                    if (this.batteryPercentageTimer != null)
                    {
                        this.batteryPercentageTimer.Dispose();
                    }

                    // close all timers
                    foreach (PresentationTimerMethod type in timers.Keys)
                    {
                        SyncTimer timer = timers[type];
                        timer.Dispose();
                    }

                    timers.Clear();
                }
            }
        }
    }
}
