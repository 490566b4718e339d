/*
 * Receives the handheld's session events. Connect and disconnect only move the state context.
 * Battery level, low battery, empty battery and charging are passed on as public events, and error
 * reports go to ActionLogError. Each handler takes presentationSync and returns at once after
 * Dispose.
 */
using System;

namespace Obrovan.HandheldApi
{
    partial class Presentation
    {
        private void SessionHandheldConnect(object sender, EventArgs e)
        {
            lock (presentationSync)
            {
                if (disposed == true)
                    return;


                // Only the context hears about the link here; OnConnect is raised from DoConnect,
                // not from this handler.
                presentationContext.connected();
            }
        }


        private void SessionHandheldDisconnect(object sender, EventArgs e)
        {
            lock (presentationSync)
            {
                if (disposed == true)
                    return;


                presentationContext.disconnected();
            }
        }


        private void SessionHandheldReceiveBatteryPercentage(object sender, HandheldReceiveBatteryPercentageEventArgs e)
        {
            lock (presentationSync)
            {
                if (disposed == true)
                    return;


                // The percentage is passed on unchanged, in whatever range the session delivers.
                var percentage = e.Percentage;

                if (OnReceiveBatteryPercentage != null)
                {
                    OnReceiveBatteryPercentage(this, new ReceiveBatteryPercentageEventArgs(percentage));
                }
            }
        }


        private void SessionHandheldReceiveLowBatteryWarning(object sender, EventArgs e)
        {
            lock (presentationSync)
            {
                if (disposed == true)
                    return;


                if (OnLowBatteryWarning != null)
                {
                    OnLowBatteryWarning(this, EventArgs.Empty);
                }
            }
        }


        private void SessionHandheldReceiveEmptyBatteryStatus(object sender, EventArgs e)
        {
            lock (presentationSync)
            {
                if (disposed == true)
                    return;


                if (OnEmptyBatteryStatus != null)
                {
                    OnEmptyBatteryStatus(this, EventArgs.Empty);
                }
            }
        }


        private void SessionHandheldReceiveChargingStatus(object sender, EventArgs e)
        {
            lock (presentationSync)
            {
                if (disposed == true)
                    return;


                if (OnChargingStatus != null)
                {
                    OnChargingStatus(this, EventArgs.Empty);
                }
            }
        }


        private void SessionHandheldReceiveError(object sender, HandheldReceiveErrorEventArgs e)
        {
            lock (presentationSync)
            {
                if (disposed == true)
                    return;


                // Only the message string is forwarded; an error does not fire any context
                // trigger.
                ActionLogError(e.ErrorMessage);
            }
        }
    }
}
