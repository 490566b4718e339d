/*
 * Drives tunes, vibration and LED blinking on the handheld, and forwards its button and shake
 * events. Tunes respect BeeperEnabled and VibrationEnabled, so the device may beep, vibrate, do
 * both or do neither. A button push first moves the state context, then raises OnPushButton; a
 * shake only raises OnShake.
 */
using System;

namespace Obrovan.HandheldApi
{
    partial class Presentation
    {
        public void ActionUILedSetBlinking(bool blinking)
        {
            lock (presentationSync)
            {
                if (disposed == false)
                {
                    session.UILedSetBlinking(blinking);
                }
            }
        }


        /// <summary>
        /// SessionRfidFinishDownloadTags calls this while it already holds presentationSync; the
        /// reentrant lock lets this method take it again.
        /// </summary>
        private void ActionUITuneShort()
        {
            lock (presentationSync)
            {
                if (disposed == false)
                {
                    if (BeeperEnabled == true)
                    {
                        session.UIPlay(UITune.Short);
                    }

                    if (VibrationEnabled == true)
                    {
                        session.UIVibrateTune(UITune.Short);
                    }
                }

            }
        }


        public void ActionUITune(UITune beepTune)
        {
            lock (presentationSync)
            {
                if (disposed == false)
                {
                    // The two flags are independent: with both false the call does nothing, and
                    // with both true the tune is both played and vibrated.
                    if (BeeperEnabled == true)
                    {
                        session.UIPlay(beepTune);
                    }

                    if (VibrationEnabled == true)
                    {
                        session.UIVibrateTune(beepTune);
                    }
                }
            }
        }


        /// <summary>
        /// The button has been pressed (See UIPushButton).
        /// </summary>
        private void SessionUIPushButton(object sender, EventArgs e)
        {
            lock (presentationSync)
            {
                if (disposed == true)
                    return;


                // The context hears first, so OnPushButton handlers see the state after the push;
                // SimulateButtonPush goes through this same path.
                presentationContext.uiButtonPushed();


                if (OnPushButton != null)
                {
                    OnPushButton(this, EventArgs.Empty);
                }
            }
        }


        /// <summary>
        /// The reader is shaken (See UIShake).
        /// </summary>
        private void SessionUIShake(object sender, EventArgs e)
        {
            lock (presentationSync)
            {
                if (disposed == true)
                    return;


                if (OnShake != null)
                {
                    OnShake(this, EventArgs.Empty);
                }
            }
        }

    }
}
