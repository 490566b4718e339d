/*
 * Manages a set of timers keyed by PresentationTimerMethod. StartTimer builds a SyncTimer whose
 * callback GetTimerCallback picks from the enum value, and stores it in timers under that value.
 * StopTimer removes and disposes it, and ResetTimer restarts its countdown. Each callback takes
 * presentationSync, rechecks disposed and fires the matching PresentationContext trigger, so a
 * tick that races Dispose does nothing. A simulated button push is also offered.
 */
using System;
using System.Threading;

namespace Obrovan.HandheldApi
{
    partial class Presentation
    {
        public void SimulateButtonPush()
        {
            // This follows the same path as a real push: both the context trigger and OnPushButton
            // fire, and nothing happens after Dispose.
            SessionUIPushButton(this, EventArgs.Empty);
        }


        /// <summary>
        /// Each member is both a key in timers and a case in GetTimerCallback; a member added here
        /// without a case makes StartTimer throw NotSupportedException.
        /// </summary>
        public enum PresentationTimerMethod
        {
            NfcReadErrorTimer,
            NfcReadRetry,
            RfidSingleReadReadErrorTimer,
            RfidInventoryReadErrorTimer,
            RfidInventoryIdleTimer,
            RfidMonitorReadErrorTimer,
            RfidMonitorIdleTimer,
        }


        /// <summary>
        /// Start a timer.
        /// </summary>
        /// <param name="timerMethod">Method to call after the timer is elapsed</param>
        /// <param name="duration">Duration in milliseconds</param>
        public void StartTimer(PresentationTimerMethod timerMethod, int duration)
        {
            lock (presentationSync)
            {
                if (disposed == false)
                {
                    // The same duration is given for both timing arguments, as in ResetTimer's
                    // Change call. GetTimerCallback runs before Add, so an unmapped value throws
                    // before anything is stored. Dictionary.Add throws ArgumentException if this
                    // timer method is already stored, so a timer must be stopped before it is
                    // started again.
                    timers.Add(timerMethod, new SyncTimer(this.GetTimerCallback(timerMethod),
                                                          null,
                                                          duration,
                                                          duration
                                                          )
                               );
                }
            }
        }


        /// <summary>
        /// Stops a timer.
        /// </summary>
        public void StopTimer(PresentationTimerMethod timerMethod)
        {
            lock (presentationSync)
            {
                if (disposed == false)
                {
                    // The indexer throws KeyNotFoundException for a timer that was never started
                    // or was already stopped.
                    SyncTimer timer = timers[timerMethod];

                    // The entry is removed before disposal, so the dictionary never holds a
                    // disposed timer.
                    timers.Remove(timerMethod);

                    timer.Dispose();
                }
            }
        }


        /// <summary>
        /// Resets a timer.
        /// </summary>
        public void ResetTimer(PresentationTimerMethod timerMethod, int duration)
        {
            lock (presentationSync)
            {
                if (disposed == false)
                {
                    // The same KeyNotFoundException rule as in StopTimer applies: only a stored
                    // timer can be reset.
                    SyncTimer timer = timers[timerMethod];

                    // the countdown starts again from the full duration
                    timer.Change(duration, duration);
                }
            }
        }


        private TimerCallback GetTimerCallback(PresentationTimerMethod timerMethod)
        {
            switch (timerMethod)
            {
                case PresentationTimerMethod.NfcReadErrorTimer: return OnNfcReadErrorTimer;
                case PresentationTimerMethod.NfcReadRetry: return OnNfcReadRetry;
                case PresentationTimerMethod.RfidSingleReadReadErrorTimer: return OnRfidSingleReadReadErrorTimer;
                case PresentationTimerMethod.RfidInventoryReadErrorTimer: return OnRfidInventoryReadErrorTimer;
                case PresentationTimerMethod.RfidInventoryIdleTimer: return OnRfidInventoryIdleTimer;
                case PresentationTimerMethod.RfidMonitorReadErrorTimer: return OnRfidMonitorReadErrorTimer;
                case PresentationTimerMethod.RfidMonitorIdleTimer: return OnRfidMonitorIdleTimer;

                // Reached only by an enum value with no case above, such as one cast from an int
                // outside the members.
                default: throw new NotSupportedException("Not supported timer method:" + timerMethod);
            }
        }


        private void OnNfcReadErrorTimer(object stateInfo)
        {
            lock (presentationSync)
            {
                // A tick can still run after Dispose has taken and released the lock; the disposed
                // check then skips the trigger.
                if (disposed == false)
                    presentationContext.nfcReadErrorTimer();
            }
        }


        private void OnNfcReadRetry(object stateInfo)
        {
            lock (presentationSync)
            {
                if (disposed == false)
                    presentationContext.nfcReadRetry();
            }
        }


        private void OnRfidSingleReadReadErrorTimer(object stateInfo)
        {
            lock (presentationSync)
            {
                if (disposed == false)
                    presentationContext.rfidSingleReadReadErrorTimer();
            }
        }


        private void OnRfidInventoryReadErrorTimer(object stateInfo)
        {
            lock (presentationSync)
            {
                if (disposed == false)
                    presentationContext.rfidInventoryReadErrorTimer();
            }
        }


        private void OnRfidInventoryIdleTimer(object stateInfo)
        {
            lock (presentationSync)
            {
                if (disposed == false)
                    presentationContext.rfidInventoryIdleTimer();
            }
        }


        private void OnRfidMonitorReadErrorTimer(object stateInfo)
        {
            lock (presentationSync)
            {
                if (disposed == false)
                    presentationContext.rfidMonitorReadErrorTimer();
            }
        }


        private void OnRfidMonitorIdleTimer(object stateInfo)
        {
            lock (presentationSync)
            {
                if (disposed == false)
                    presentationContext.rfidMonitorIdleTimer();
            }
        }
    }
}
