namespace Obrovan.HandheldApi
{
    using System;
    using Obrovan.EPC.TDT;

    /// <summary>
    /// Provides a wrapper above the <see cref="Presentation"/> class, which removes some of the complexity of setting 
    /// up a presentation.
    /// </summary>
    public class PresentationFacade : IDisposable
    {
        private const string DEFAULT_BUFFER_NAME = "default";
        private Presentation presentation;
        private bool disposed;

        #region public events

        public event EventHandler<EventArgs> OnClearInventory;

        /// <summary>
        /// Occurs when a battery percentage was requested. This is received in response to having called the 
        /// HandheldGetBatteryPercentage() method.
        /// </summary>
        public event EventHandler<ReceiveBatteryPercentageEventArgs> OnReceiveBatteryPercentage;

        /// <summary>
        /// Occurs when the battery is low.
        /// </summary>
        public event EventHandler<EventArgs> OnLowBatteryWarning;

        /// <summary>
        /// Occurs when the battery is empty.
        /// </summary>
        public event EventHandler<EventArgs> OnEmptyBatteryStatus;

        /// <summary>
        /// Occurs when the charging status changes.
        /// </summary>
        public event EventHandler<EventArgs> OnChargingStatus;

        /// <summary>
        /// Occurs when one or more tags have been read during inventory/monitoring. The <see cref="ReadRFIDTagsCollection"/>
        /// or <see cref="ReadRFIDTagsFilteredCollection"/> collection is filled with EPC codes.
        /// Note that if you don't register an event handler for <see cref="OnReadRFIDTags"/> or <see cref="OnReadDetailedTagInformation"/>,
        /// the Handheld will use proximity logic. In this case, 
        /// when there is only one tag in range it will automatically be read. You will receive the <see cref="OnReadRFIDTag"/>
        /// only in this situation. When you register an event handler for <see cref="OnReadRFIDTags"/> or <see cref="OnReadDetailedTagInformation"/>, 
        /// you will receive these events instead of <see cref="OnReadRFIDTag"/>.
        /// </summary>
        public event EventHandler<ReadRfidTagEventArgs> OnReadRfidTag;

        /// <summary>
        /// Occurs when one or more tags have been read during inventory/monitoring. The <see cref="ReadRFIDTagsCollection"/>
        /// or <see cref="ReadRFIDTagsFilteredCollection"/> collection is filled with EPC codes.
        /// Note that if you don't register an event handler for <see cref="OnReadRFIDTags"/> or <see cref="OnReadDetailedTagInformation"/>,
        /// the Handheld will use proximity logic. In this case, 
        /// when there is only one tag in range it will automatically be read. You will receive the <see cref="OnReadRFIDTag"/>
        /// only in this situation. When you register an event handler for <see cref="OnReadRFIDTags"/> or <see cref="OnReadDetailedTagInformation"/>, 
        /// you will receive these events instead of <see cref="OnReadRFIDTag"/>.
        /// </summary>
        public event EventHandler<ReadRfidTagsEventArgs> OnReadRfidTags;

        /// <summary>
        /// Occurs when the status of the read of all filtered tags (fast inventory) has changed.
        /// </summary>
        public event EventHandler<ReadRfidTagsFilteredEventArgs> OnReadRfidTagsFiltered;

        /// <summary>
        /// Occurs when one or more tags have been read during inventory/monitoring. The <see cref="ReadRFIDTagsDetailedCollection"/> is filled
        /// with tag information.        
        /// Note that if you don't register an event handler for <see cref="OnReadRFIDTags"/> or <see cref="OnReadDetailedTagInformation"/>,
        /// the Handheld will use proximity logic. In this case, 
        /// when there is only one tag in range it will automatically be read. You will receive the <see cref="OnReadRFIDTag"/>
        /// only in this situation. When you register an event handler for <see cref="OnReadRFIDTags"/> or <see cref="OnReadDetailedTagInformation"/>, 
        /// you will receive these events instead of <see cref="OnReadRFIDTag"/>.
        /// </summary>
        public event EventHandler<ReadDetailedTagInformationEventArgs> OnReadDetailedTagInformation;

        /// <summary>
        /// Occurs when a bar code has been read.
        /// </summary>
        public event EventHandler<ReadBarcodeEventArgs> OnReadBarcode;

        /// <summary>
        /// Occurs when no bar code could be read.
        /// </summary>
        public event EventHandler<EventArgs> OnNotReadBarcode;

        /// <summary>
        /// Occurs when a push button event has been returned by the Handheld. This event is automatically returned when
        /// the push button has been pushed.
        /// </summary>
        public event EventHandler<EventArgs> OnPushButton;

        /// <summary>
        /// Occurs when a shake event has been returned by the Handheld. This event is automatically returned when the 
        /// Handheld has been shaken.
        /// </summary>
        public event EventHandler<EventArgs> OnShake;

        /// <summary>
        /// Occurs when a national ID card has been read, and a key could be computed for the card.
        /// </summary>
        public event EventHandler<ReadNfcCardEventArgs> OnReadNfcCard;

        /// <summary>
        /// Occurs when the physical connection between the mobile device (reader device) and the Handheld (HHA) has been
        /// lost.
        /// </summary>        
        public event EventHandler<EventArgs> OnIsDisconnected;

        /// <summary>
        /// Occurs when a single read operation has completed successfully.
        /// </summary>      
        public event EventHandler<EventArgs> OnFinishSingleRead;

        /// <summary>
        /// Occurs when a (new) RFID operation is to be started although one is still in progress.
        /// </summary>        
        public event EventHandler<EventArgs> OnContinue;

        /// <summary>
        /// Occurs when a command to cancel an ongoing RFID operation has been due to a stop due to an external reason.
        /// </summary>        
        public event EventHandler<EventArgs> OnPause;

        public event EventHandler<EventArgs> OnFailWriteEpcMultipleRead;

        public event EventHandler<EventArgs> OnFailWriteEpcZeroRead;

        public event EventHandler<EventArgs> OnFailWriteEpcWriteFailed;

        public event EventHandler<EventArgs> OnFailWriteEpcVerificationFailed;

        /// <summary>
        /// Occurs when a new EPC value has been written to the active tag. This event is a response to the 
        /// <see cref="RfidWriteEpc(EpcCode)"/> method, which sets a new value.
        /// </summary>
        public event EventHandler<EventArgs> OnSucceedWriteEpc;

        /// <summary>
        /// Occurs when the connect command has been successful. It is not guaranteed that 
        /// communication has actually been established, since the Handheld responds automatically, even if
        /// the reader device is not connected to the Handheld.
        /// </summary>
        public event EventHandler<EventArgs> OnConnect;

        /// <summary>
        /// Occurs when the download command has been successful. It is not guaranteed that the Handheld will 
        /// actually terminate, since the Handheld responds automatically, even if the reader device is not 
        /// connected to the Handheld.
        /// </summary>
        public event EventHandler<EventArgs> OnDisconnect;

        /// <summary>
        /// Occurs when the supported region information has been received. This is a response to a call to the 
        /// HandheldGetSupportedRegions() method.
        /// </summary>
        public event EventHandler<ReceiveSupportedRegionsEventArgs> OnReceiveSupportedRegions;

        #endregion

        /// <summary>
        /// Constructs a new instance, based there on the specified <see cref="ISession"/> object
        /// </summary>
        public PresentationFacade(ISession session)
        {
            presentation = new Presentation(session);
            presentation.OnClearInventory += presentationFacade_OnClearInventory;
            presentation.OnReceiveBatteryPercentage += presentationFacade_OnReceiveBatteryPercentage;
            presentation.OnLowBatteryWarning += presentationFacade_OnLowBatteryWarning;
            presentation.OnEmptyBatteryStatus += presentationFacade_OnEmptyBatteryStatus;
            presentation.OnChargingStatus += presentationFacade_OnChargingStatus;
            presentation.OnReadRFIDTag += presentationFacade_OnReadRFIDTag;
            presentation.OnReadRFIDTags += presentationFacade_OnReadRFIDTags;
            presentation.OnReadRFIDTagsFiltered += presentationFacade_OnReadRFIDTagsFiltered;
            presentation.OnReadDetailedTagInformation += presentationFacade_OnReadDetailedTagInformation;
            presentation.OnReadBarcode += presentationFacade_OnReadBarcode;
            presentation.OnNotReadBarcode += presentationFacade_OnNotReadBarcode;
            presentation.OnPushButton += presentationFacade_OnPushButton;
            presentation.OnShake += presentationFacade_OnShake;
            presentation.OnReadNFCCard += presentationFacade_OnReadNFCCard;
            presentation.OnIsDisconnected += presentationFacade_OnIsDisconnected;
            presentation.OnFinishSingleRead += presentationFacade_OnFinishSingleRead;
            presentation.OnContinue += presentationFacade_OnContinue;
            presentation.OnPause += presentationFacade_OnPause;
            presentation.OnFailWriteEpcMultipleRead += presentationFacade_OnFailWriteEpcMultipleRead;
            presentation.OnFailWriteEpcZeroRead += presentationFacade_OnFailWriteEpcZeroRead;
            presentation.OnFailWriteEpcWriteFailed += presentationFacade_OnFailWriteEpcWriteFailed;
            presentation.OnFailWriteEpcVerificationFailed += presentationFacade_OnFailWriteEpcVerificationFailed;
            presentation.OnSucceedWriteEPC += presentationFacade_OnSucceedWriteEPC;
            presentation.OnConnect += presentationFacade_OnConnect;
            presentation.OnDisconnect += presentationFacade_OnDisconnect;
            presentation.OnReceiveSupportedRegions += presentationFacade_OnReceiveSupportedRegions;
        }

        ~PresentationFacade()
        {
            Dispose();
        }

        #region

        void presentationFacade_OnClearInventory(object sender, EventArgs e)
        {
            if (OnClearInventory != null)
            {
                OnClearInventory(this, e);
            }
        }

        void presentationFacade_OnReceiveBatteryPercentage(object sender, ReceiveBatteryPercentageEventArgs e)
        {
            if (OnReceiveBatteryPercentage != null)
            {
                OnReceiveBatteryPercentage(this, e);
            }
        }

        void presentationFacade_OnLowBatteryWarning(object sender, EventArgs e)
        {
            if (OnLowBatteryWarning != null)
            {
                OnLowBatteryWarning(this, e);
            }
        }

        void presentationFacade_OnEmptyBatteryStatus(object sender, EventArgs e)
        {
            if (OnEmptyBatteryStatus != null)
            {
                OnEmptyBatteryStatus(this, e);
            }
        }

        void presentationFacade_OnChargingStatus(object sender, EventArgs e)
        {
            if (OnChargingStatus != null)
            {
                OnChargingStatus(this, e);
            }
        }

        void presentationFacade_OnReadRFIDTag(object sender, ReadRfidTagEventArgs e)
        {
            if (OnReadRfidTag != null)
            {
                OnReadRfidTag(this, e);
            }
        }

        void presentationFacade_OnReadRFIDTags(object sender, ReadRfidTagsEventArgs e)
        {
            if (OnReadRfidTags != null)
            {
                OnReadRfidTags(this, e);
            }
        }

        void presentationFacade_OnReadRFIDTagsFiltered(object sender, ReadRfidTagsFilteredEventArgs e)
        {
            if (OnReadRfidTagsFiltered != null)
            {
                OnReadRfidTagsFiltered(this, e);
            }
        }

        void presentationFacade_OnReadDetailedTagInformation(object sender, ReadDetailedTagInformationEventArgs e)
        {
            if (OnReadDetailedTagInformation != null)
            {
                OnReadDetailedTagInformation(this, e);
            }
        }

        void presentationFacade_OnReadBarcode(object sender, ReadBarcodeEventArgs e)
        {
            if (OnReadBarcode != null)
            {
                OnReadBarcode(this, e);
            }
        }

        void presentationFacade_OnNotReadBarcode(object sender, EventArgs e)
        {
            if (OnNotReadBarcode != null)
            {
                OnNotReadBarcode(this, e);
            }
        }

        void presentationFacade_OnPushButton(object sender, EventArgs e)
        {
            if (OnPushButton != null)
            {
                OnPushButton(this, e);
            }
        }

        void presentationFacade_OnShake(object sender, EventArgs e)
        {
            if (OnShake != null)
            {
                OnShake(this, e);
            }
        }

        void presentationFacade_OnReadNFCCard(object sender, ReadNfcCardEventArgs e)
        {
            if (OnReadNfcCard != null)
            {
                OnReadNfcCard(this, e);
            }
        }

        void presentationFacade_OnIsDisconnected(object sender, EventArgs e)
        {
            if (OnIsDisconnected != null)
            {
                OnIsDisconnected(this, e);
            }
        }

        void presentationFacade_OnFinishSingleRead(object sender, EventArgs e)
        {
            if (OnFinishSingleRead != null)
            {
                OnFinishSingleRead(this, e);
            }
        }

        void presentationFacade_OnContinue(object sender, EventArgs e)
        {
            if (OnContinue != null)
            {
                OnContinue(this, e);
            }
        }

        void presentationFacade_OnPause(object sender, EventArgs e)
        {
            if (OnPause != null)
            {
                OnPause(this, e);
            }
        }

        void presentationFacade_OnFailWriteEpcMultipleRead(object sender, EventArgs e)
        {
            if (OnFailWriteEpcMultipleRead != null)
            {
                OnFailWriteEpcMultipleRead(this, e);
            }
        }

        void presentationFacade_OnFailWriteEpcZeroRead(object sender, EventArgs e)
        {
            if (OnFailWriteEpcZeroRead != null)
            {
                OnFailWriteEpcZeroRead(this, e);
            }
        }

        void presentationFacade_OnFailWriteEpcWriteFailed(object sender, EventArgs e)
        {
            if (OnFailWriteEpcWriteFailed != null)
            {
                OnFailWriteEpcWriteFailed(this, e);
            }
        }

        void presentationFacade_OnFailWriteEpcVerificationFailed(object sender, EventArgs e)
        {
            if (OnFailWriteEpcVerificationFailed != null)
            {
                OnFailWriteEpcVerificationFailed(this, e);
            }
        }

        void presentationFacade_OnSucceedWriteEPC(object sender, EventArgs e)
        {
            if (OnSucceedWriteEpc != null)
            {
                OnSucceedWriteEpc(this, e);
            }
        }

        void presentationFacade_OnConnect(object sender, EventArgs e)
        {
            if (OnConnect != null)
            {
                OnConnect(this, e);
            }
        }

        void presentationFacade_OnDisconnect(object sender, EventArgs e)
        {
            if (OnDisconnect != null)
            {
                OnDisconnect(this, e);
            }
        }

        void presentationFacade_OnReceiveSupportedRegions(object sender, ReceiveSupportedRegionsEventArgs e)
        {
            if (OnReceiveSupportedRegions != null)
            {
                OnReceiveSupportedRegions(this, e);
            }
        }

        #endregion

        #region public methods

        /// <summary>
        /// Starts reading NFC cards (national ID cards)
        /// </summary>
        public void NfcReadStart()
        {
            presentation.NfcReadStart();
        }

        #region rfid

        /// <summary>
        /// Starts RFID inventory, storing all the tags it comes across in an (internal) buffer called "default", until 
        /// a stop event is received, or the method <see cref="RfidInventoryReset()"/> is called.
        /// </summary>
        public void RfidInventoryStart()
        {
            presentation.RfidInventoryStart(DEFAULT_BUFFER_NAME, null, false);
        }

        /// <summary>
        /// Starts RFID inventory, storing all tags the iterator (see Select) returns in an (internal) buffer called 
        /// "default", until a stop event is received, or the method <see cref="RfidInventoryReset()"/> is called.
        /// </summary>
        public void RfidInventoryStart(Select select)
        {
            presentation.RfidInventoryStart(DEFAULT_BUFFER_NAME, select, false);
        }

        /// <summary>
        /// Starts RFID inventory, storing all tags it comes across in an (internal) buffer called <paramref name="bufferName"/>, until 
        /// a stop event is received, or the method <see cref="RfidInventoryReset(string)"/> is called, using <paramref name="bufferName"/> as 
        /// an argument.
        /// </summary>
        public void RfidInventoryStart(string bufferName)
        {
            presentation.RfidInventoryStart(bufferName, null, false);
        }

        /// <summary>
        /// Starts RFID inventory, storing all tags the iterator (see Select) returns in an (internal) buffer called 
        /// <paramref name="bufferName"/>, until a stop event is received, or the method <see cref="RfidInventoryReset(string)"/> 
        /// is called, using <paramref name="bufferName"/> as an argument.
        /// </summary>
        public void RfidInventoryStart(string bufferName, Select select)
        {
            presentation.RfidInventoryStart(bufferName, select, false);
        }

        /// <summary>
        /// Starts RFID inventory, storing all the tags it comes across in an (internal) buffer called "default", until 
        /// a stop event is received, or the method <see cref="RfidInventoryReset()"/> is called.
        /// </summary>
        /// <param name="highVolume">If <code>true</code>, the inventory continues without pausing between rounds</param>
        public void RfidInventoryStart(bool highVolume)
        {
            presentation.RfidInventoryStart(DEFAULT_BUFFER_NAME, null, highVolume);
        }

        /// <summary>
        /// Starts RFID inventory, storing all tags the iterator (see Select) returns in an (internal) buffer called 
        /// "default", until a stop event is received, or the method <see cref="RfidInventoryReset()"/> is called.
        /// </summary>
        /// <param name="highVolume">If <code>true</code>, the inventory continues without pausing between rounds</param>
        public void RfidInventoryStart(Select select, bool highVolume)
        {
            presentation.RfidInventoryStart(DEFAULT_BUFFER_NAME, select, highVolume);
        }

        /// <summary>
        /// Starts RFID inventory, storing all tags it comes across in an (internal) buffer called <paramref name="bufferName"/>, until 
        /// a stop event is received, or the method <see cref="RfidInventoryReset(string)"/> is called, using <paramref name="bufferName"/> as 
        /// an argument.
        /// </summary>
        /// <param name="highVolume">If <code>true</code>, the inventory continues without pausing between rounds</param>
        public void RfidInventoryStart(string bufferName, bool highVolume)
        {
            presentation.RfidInventoryStart(bufferName, null, highVolume);
        }

        /// <summary>
        /// Starts RFID inventory, storing all tags the iterator (see Select) returns in an (internal) buffer called 
        /// <paramref name="bufferName"/>, until a stop event is received, or the method <see cref="RfidInventoryReset(string)"/> 
        /// is called, using <paramref name="bufferName"/> as an argument.
        /// </summary>
        /// <param name="highVolume">If <code>true</code>, the inventory continues without pausing between rounds</param>
        public void RfidInventoryStart(string bufferName, Select select, bool highVolume)
        {
            presentation.RfidInventoryStart(bufferName, select, highVolume);
        }

        /// <summary>
        /// Resets (clears) the (internal) default buffer.
        /// </summary>
        public void RfidInventoryReset()
        {
            presentation.RfidInventoryReset();
        }

        /// <summary>
        /// Resets (clears) the (internal) buffer called <paramref name="bufferName"/>.
        /// </summary>
        public void RfidInventoryReset(string bufferName)
        {
            presentation.RfidInventoryReset(bufferName);
        }

        /// <summary>
        /// Starts RFID monitoring - a variation on RFID inventory. Monitoring reads tags, while only keeping track of
        /// tags added since the last reset. With RFID inventory, all tags are kept in memory (even after turning off 
        /// and on again), while with monitoring a reset is needed to purge old tags. Monitoring is useful when only 
        /// new tags are to be handled, but without loosing history in an inventory. When monitoring is paused, it can 
        /// be continued (resumed), while with inventory, pausing always clears the inventory.
        /// </summary>
        public void RfidMonitorStart()
        {
            RfidMonitorStart(null);
        }

        /// <summary>
        /// Starts RFID monitoring - a variation on RFID inventory. Monitoring reads tags, while only keeping track of 
        /// tags added since the last previous reset. With RFID inventory, all tags are kept in memory (even after 
        /// turning off and on again), while with monitoring a reset is needed to purge old tags. Monitoring is useful 
        /// when only new tags are to be handled, but without loosing history in an inventory. When monitoring is 
        /// paused, it can be continued (resumed), while with inventory, pausing always clears the inventory.
        /// </summary>
        public void RfidMonitorStart(Select select)
        {
            presentation.RfidMonitorStart(select);
        }

        /// <summary>
        /// Starts RFID inventory. It stops as soon as one tag has been read.
        /// </summary>
        public void RfidReadSingle()
        {
            RfidReadSingle(null);
        }

        /// <summary>
        /// Starts RFID inventory. It stops as soon as one tag has been read.
        /// </summary>
        /// <param name="select">Specify an iterator to iterate from.</param>
        public void RfidReadSingle(Select select)
        {
            presentation.RfidReadSingle(select);
        }

        /// <summary>
        /// Starts RFID inventory, listening for a tag with any EPC code.
        /// </summary>
        public void RfidReadTag()
        {
            RfidReadTag(null);
        }

        /// <summary>
        /// Starts RFID inventory, listening for a tag with EPC code <paramref name="code"/>.
        /// </summary>
        public void RfidReadTag(EpcCode code)
        {
            presentation.RfidReadTag(code);
        }

        /// <summary>
        /// Starts writing a new EPC code to an active tag.
        /// </summary>
        public void RfidWriteEpc(EpcCode newEpcCode)
        {
            presentation.RfidWriteEpc(newEpcCode);
        }

        /// <summary>
        /// Produces a virtual press of the device's button
        /// </summary>
        public void SimulateButtonPush()
        {
            presentation.SimulateButtonPush();
        }
        #endregion

        #region barcode

        /// <summary>
        /// Tests if the Handheld has a barcode reader.
        /// </summary>
        public bool BarcodeHasReader()
        {
            return presentation.BarcodeHasReader();
        }

        /// <summary>
        /// Starts reading a barcode that matches the <paramref name="barcodeType"/> within the specified 
        /// <paramref name="duration"/>.
        /// </summary>
        public void BarcodeRead(BarcodeType barcodeType, int duration)
        {
            System.Collections.ObjectModel.Collection<BarcodeType> alphabet = new System.Collections.ObjectModel.Collection<BarcodeType>();
            alphabet.Add(barcodeType);
            BarcodeRead(alphabet, duration);
        }

        /// <summary>
        /// Starts reading a barcode that match the <paramref name="barcodeTypes"/> within the specified 
        /// <paramref name="duration"/>.
        /// </summary>
        /// <remarks>
        /// Only available when a barcode reader is present. Test with <see cref="BarcodeHasReader()"/>.
        /// </remarks>
        public void BarcodeRead(System.Collections.ObjectModel.Collection<BarcodeType> barcodeTypes, int duration)
        {
            presentation.BarcodeRead(barcodeTypes, duration);
        }

        #endregion

        #region UI

        /// <summary>
        /// Play a tune (beep).
        /// </summary>
        public void UIPlay(UITune tune)
        {
            presentation.UIPlay(tune);
        }

        /// <summary>
        /// Play a tune (beep) accompanied by vibration. Beep and vibration are of the same type (duration).
        /// </summary>
        public void UIVibrateTune(UITune tune)
        {
            presentation.UIVibrateTune(tune);
        }

        /// <summary>
        /// Vibrate.
        /// </summary>
        public void UIVibrate()
        {
            presentation.UIVibrate();
        }

        #endregion

        #region handheld

        public void HandheldLogEnabled(bool enabled)
        {
            presentation.HandheldLogEnabled(enabled);
        }

        /// <summary>
        /// Stops any ongoing flow at the Handheld.
        /// </summary>
        public void HandheldStop()
        {
            presentation.HandheldStop();
        }

        /// <summary>
        /// Tests if communication with the Handheld is possible. It can only determine this by communicating with the 
        /// device, while checks if communication is possible at the time of calling the method.
        /// </summary>
        public bool HandheldIsConnected()
        {
            return presentation.HandheldIsConnected();
        }

        /// <summary>
        /// Closes the connection with the Handheld.
        /// </summary>
        public void HandheldDisconnect()
        {
            presentation.HandheldDisconnect();
        }

        /// <summary>
        /// Gets the supported presentation level and fuel gauge level version of the Handheld.
        /// </summary>
        public DeviceInfo HandheldGetInformation()
        {
            return presentation.HandheldGetInformation();
        }

        /// <summary>
        /// Obtains the battery percentage.
        /// </summary>
        public void HandheldGetBatteryPercentage()
        {
            presentation.HandheldGetBatteryPercentage();
        }

        #endregion

        #endregion       

        #region IDisposable Members

        public void Dispose()
        {
            if (!disposed)
            {
                disposed = true;
                presentation.OnClearInventory -= presentationFacade_OnClearInventory;
                presentation.OnReceiveBatteryPercentage -= presentationFacade_OnReceiveBatteryPercentage;
                presentation.OnLowBatteryWarning -= presentationFacade_OnLowBatteryWarning;
                presentation.OnEmptyBatteryStatus -= presentationFacade_OnEmptyBatteryStatus;
                presentation.OnChargingStatus -= presentationFacade_OnChargingStatus;
                presentation.OnReadRFIDTag -= presentationFacade_OnReadRFIDTag;
                presentation.OnReadRFIDTags -= presentationFacade_OnReadRFIDTags;
                presentation.OnReadRFIDTagsFiltered -= presentationFacade_OnReadRFIDTagsFiltered;
                presentation.OnReadDetailedTagInformation -= presentationFacade_OnReadDetailedTagInformation;
                presentation.OnReadBarcode -= presentationFacade_OnReadBarcode;
                presentation.OnNotReadBarcode -= presentationFacade_OnNotReadBarcode;
                presentation.OnPushButton -= presentationFacade_OnPushButton;
                presentation.OnShake -= presentationFacade_OnShake;
                presentation.OnReadNFCCard -= presentationFacade_OnReadNFCCard;
                presentation.OnIsDisconnected -= presentationFacade_OnIsDisconnected;
                presentation.OnFinishSingleRead -= presentationFacade_OnFinishSingleRead;
                presentation.OnContinue -= presentationFacade_OnContinue;
                presentation.OnPause -= presentationFacade_OnPause;
                presentation.OnFailWriteEpcMultipleRead -= presentationFacade_OnFailWriteEpcMultipleRead;
                presentation.OnFailWriteEpcZeroRead -= presentationFacade_OnFailWriteEpcZeroRead;
                presentation.OnFailWriteEpcWriteFailed -= presentationFacade_OnFailWriteEpcWriteFailed;
                presentation.OnFailWriteEpcVerificationFailed -= presentationFacade_OnFailWriteEpcVerificationFailed;
                presentation.OnSucceedWriteEPC -= presentationFacade_OnSucceedWriteEPC;
                presentation.OnConnect -= presentationFacade_OnConnect;
                presentation.OnDisconnect -= presentationFacade_OnDisconnect;
                presentation.OnReceiveSupportedRegions -= presentationFacade_OnReceiveSupportedRegions;
                presentation.Dispose();
            }
        }

        #endregion        
    }
}
