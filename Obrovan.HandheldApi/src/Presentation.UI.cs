/*
 * Implements the IPresentationActions members for barcode reading, tunes, vibration and handheld
 * queries. Some members forward straight to the session with no lock and no disposed check. The
 * others take presentationSync and then call the session or fire a state context trigger.
 * BarcodeRead sets up the scanner's enabled barcode types once, then starts the read through the
 * context.
 */
using System.Collections.ObjectModel;

using Obrovan.EPC.TDT;

namespace Obrovan.HandheldApi
{
    partial class Presentation
    {
        #region IPresentationActions Members

        public bool BarcodeHasReader()
        {
            // The call passes straight through to the session, with no lock and no disposed check.
            return session.BarcodeHasReader();
        }


        /// <summary>
        /// Try to decode a Barcode for [duration]
        /// </summary>
        public void BarcodeRead(Collection<BarcodeType> barcodeTypes, int duration)
        {
            lock (presentationSync)
            {
                if (disposed == false)
                {
                    // These are stored on every call; ActionBarcodeRead later passes
                    // barcodeCurrentDuration to BarcodeTryDecode.
                    this.barcodeCurrentTypes = barcodeTypes;
                    this.barcodeCurrentDuration = duration;

                    // Only the first completed call sets up the scanner: all types are turned off,
                    // then only the listed ones on. Later calls store new types but leave the
                    // scanner setup as it is. An empty list leaves every type off. A null list
                    // throws at the foreach after all types are already off, and the flag stays
                    // false, so the next call tries again.
                    if (this.barcodeTypesInitialized == false)
                    {
                        session.BarcodeSetStatusForType(BarcodeType.All, false);

                        foreach (BarcodeType thisBarcodeType in this.barcodeCurrentTypes)
                        {
                            session.BarcodeSetStatusForType(thisBarcodeType, true);
                        }

                        this.barcodeTypesInitialized = true;
                    }

                    presentationContext.barcodeReadStart();
                }
            }
        }


        public void UIPlay(UITune tune)
        {
            lock (presentationSync)
            {
                if (disposed == false)
                {
                    // Unlike ActionUITune, this plays whatever the value of BeeperEnabled.
                    session.UIPlay(tune);
                }
            }
        }


        public void UIVibrate()
        {
            lock (presentationSync)
            {
                if (disposed == false)
                {
                    session.UIVibrate();
                }
            }
        }


        public void UIVibrateTune(UITune tune)
        {
            lock (presentationSync)
            {
                if (disposed == false)
                {
                    session.UIVibrateTune(tune);
                }
            }
        }


        public void HandheldLogEnabled(bool enabled)
        {
            lock (presentationSync)
            {
            }
        }


        public void HandheldStop()
        {
            lock (presentationSync)
            {
                if (disposed == false)
                {
                    // The stop only fires the context trigger; the session is not called directly
                    // here.
                    presentationContext.handheldStop();
                }
            }
        }


        public bool HandheldIsConnected()
        {
            return session.HandheldIsConnected();
        }


        public void HandheldDisconnect()
        {
            session.HandheldDisconnect();
        }


        public DeviceInfo HandheldGetInformation()
        {
            return session.HandheldGetInformation();
        }


        public void HandheldGetBatteryPercentage()
        {
            session.HandheldGetBatteryPercentage();
        }

        #endregion

        public int RFIDOffTime
        {
            // The value is 0 as set in the constructor.
            get { return rfidOffTime; }
        }

        /// <summary>
        /// Both flags start true in the constructor and are read by ActionUITune and
        /// ActionUITuneShort; the private setter means only this class can change them.
        /// </summary>
        public bool BeeperEnabled { get; private set; }
        public bool VibrationEnabled { get; private set; }
    }
}
