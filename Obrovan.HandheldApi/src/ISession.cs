namespace Obrovan.HandheldApi
{
    using System;
    using System.Collections.Generic;
    using Obrovan.EPC.TDT;

    public interface ISession
    {
        /// <summary>
        /// Does this reader have a barcode reader
        /// </summary>
        bool BarcodeHasReader();

        /// <summary>
        /// Set a barcode supported/not supported
        /// </summary>
        /// <param name="barcodeType">Type of barcode to set</param>
        /// <param name="enabled">Turn barcode for this type on/off</param>
        void BarcodeSetStatusForType(BarcodeType barcodeType, bool enabled);

        /// <summary>
        /// Try to decode a barcode
        /// </summary>
        /// <param name="duration">Duration of barcode read action in milliseconds</param>
        void BarcodeTryDecode(int duration);

        /// <summary>
        /// Disposes all resources used in this session.
        /// </summary>
        void Dispose();

        /// <summary>
        /// Disconnect the handheld
        /// </summary>
        void HandheldDisconnect();

        /// <summary>
        /// Request the battery status of the connected Obrovan handheld device.
        /// </summary>
        void HandheldGetBatteryPercentage();

        /// <summary>
        /// Request information about the handheld device
        /// </summary>
        /// <exception cref="Obrovan.HandheldApi.Exceptions.ServiceNotSupportedException">When the handheld device doesn't suppor the getInformation method.</exception>
        /// <returns>Information about the handheld device</returns>
        DeviceInfo HandheldGetInformation();

        /// <summary>
        /// Is the handheld connected or not
        /// </summary>
        bool HandheldIsConnected();

        /// <summary>
        /// Try to read an NFC card
        /// </summary>
        void NfcTryToReadCard();

        /// <summary>
        /// Session dependent event.
        /// Event that fires when a barcode was not read within a specified timeout.
        /// </summary>
        event EventHandler<EventArgs> OnSessionBarcodeNotRead;

        /// <summary>
        /// Session dependent event.
        /// Event that fires when a barcode was read.
        /// </summary>
        event EventHandler<RfidReadABarcodeEventArgs> OnSessionBarcodeRead;

        /// <summary>
        /// Session dependent event.
        /// Event that fires when the handheld is connected to the app.
        /// </summary>
        event EventHandler<EventArgs> OnSessionHandheldConnect;

        /// <summary>
        /// Session dependent event.
        /// Event that fires when the handheld is disconnected (either manually or due to connection issues or lack of power/battery/etc).
        /// </summary>
        event EventHandler<EventArgs> OnSessionHandheldDisconnect;

        /// <summary>
        /// Session dependent event.
        /// Event that fires when the handheld returns its battery percentage.
        /// </summary>
        event EventHandler<HandheldReceiveBatteryPercentageEventArgs> OnSessionHandheldReceiveBatteryPercentage;

        /// <summary>
        /// Session dependent event.
        /// Event that fires when the handheld is probbaly charging.
        /// </summary>
        event EventHandler<EventArgs> OnSessionHandheldReceiveChargingStatus;

        /// <summary>
        /// Session dependent event.
        /// Event that fires when a platform receives a low battery warning from a ObrovanHandheld.
        /// </summary>
        event EventHandler<EventArgs> OnSessionHandheldReceiveLowBatteryWarning;

        /// <summary>
        /// Session dependent event.
        /// Event that fires when the battery of the handheld is empty.
        /// </summary>
        event EventHandler<EventArgs> OnSessionHandheldReceiveEmptyBatteryStatus;

        /// <summary>
        /// Session dependent event.
        /// Event that fires when the handheld sends an error.
        /// </summary>
        event EventHandler<HandheldReceiveErrorEventArgs> OnSessionHandheldReceiveError;

        /// <summary>
        /// Session dependent event.
        /// Event that fires when no NFC-card could be found.
        /// </summary>
        event EventHandler<EventArgs> OnSessionNfcCardNotFound;

        /// <summary>
        /// Session dependent event.
        /// Event that fires when an NFC-card was read by the handheld.
        /// </summary>
        event EventHandler<RfidReadCardEventArgs> OnSessionNfcCardRead;

        /// <summary>
        /// Session dependent event.
        /// Event that fires when during an RFID-operation some RFID-tags were in the field.
        /// </summary>
        event EventHandler<RfidFailButTagsAvailableEventArgs> OnSessionRfidFailButTagsAvailable;

        /// <summary>
        /// Session dependent event.
        /// Event that fires when the handheld has executed a full inventory cycle.
        /// </summary>
        event EventHandler<EventArgs> OnSessionRfidFinishReadCycle;

        /// <summary>
        /// Session dependent event.
        /// Event that fires when data has been read from an RFID-tag.
        /// </summary>
        event EventHandler<RfidReadDataEventArgs> OnSessionRfidReadData;

        /// <summary>
        /// Session dependent event.
        /// Event that fires when an EPC is read from an RFID-tag.
        /// </summary>
        event EventHandler<RfidReadTagEventArgs> OnSessionRfidReadTag;

        /// <summary>
        /// Session dependent event.
        /// Event that fires after `rfidGetSupportedRegions()` sends its receiveSupportedRegions event
        /// </summary>
        event EventHandler<RfidReceiveSupportedRegionsEventArgs> OnSessionRfidReceiveSupportedRegions;

        /// <summary>
        /// Session depdendent event.
        /// Event that fires after `rfidWriteData()` when there are more RFID-tags in the field while trying to write data to the memory bank.
        /// </summary>
        event EventHandler<RfidWriteDataMoreTagsAvailableEventArgs> OnSessionRfidWriteDataMoreTagsAvailable;

        /// <summary>
        /// Session dependent event.
        /// Event that fires after `rfidWriteData()` when there are no RFID-tags in the field while trying to write data to the memory bank.
        /// </summary>
        event EventHandler<EventArgs> OnSessionRfidWriteNoTagsInField;

        /// <summary>
        /// Session dependent event.
        /// Event that fires after `rfidWriteData()` when there are too much RFID-tags in the field while trying to write data to the memory bank.
        /// </summary>
        event EventHandler<EventArgs> OnSessionRfidWriteTooMuchTagsInField;

        /// <summary>
        /// Session dependent event.
        /// Event that fires after `rfidWriteData()` when an error occured while writing to the memory bank.
        /// </summary>
        event EventHandler<EventArgs> OnSessionRfidWriteToTagFailed;

        /// <summary>
        /// Session dependent event.
        /// Event that fires when writing the data to the memory bank on the RFID-tag has succeeded.
        /// </summary>
        event EventHandler<EventArgs> OnSessionRfidWriteSuccess;

        /// <summary>
        /// Session dependent event.
        /// Event that fires when the button is pressed on the handheld.
        /// </summary>
        event EventHandler<EventArgs> OnSessionUIPushButton;

        /// <summary>
        /// Session dependent event.
        /// Event that fires when the user shakes the handheld.
        /// </summary>
        event EventHandler<EventArgs> OnSessionUIShake;

        /// <summary>
        /// Request the supported RFID-regions of a platform.
        /// </summary>
        void RfidGetSupportedRegions();

        /// <summary>
        /// Read bytes from an RFID-tag.
        /// </summary>
        /// <param name="memoryBank">MemoryBank to target</param>
        /// <param name="addressInWords">The block address given in RFID-words</param>
        /// <param name="lengthInWords">The amount of bytes to return</param>
        /// <param name="timeout">Timeout in milliseconds</param>
        /// <param name="power">Indication of transmission power</param>
        /// <param name="select">Select parameters used to restrict who may be able to reply</param>
        /// <param name="password">Password used to unlock RFID-tags that are secured</param>
        void RfidReadData(RfidEpcMemoryBank memoryBank, int addressInWords, int lengthInWords, int timeout, int power, Select select, Password password);

        /// <summary>
        /// Read the EPCs of RFID-tags in the field.
        /// </summary>
        /// <param name="timeout">Timeout in milliseconds</param>
        /// <param name="power">Indication of transmission power</param>
        /// <param name="select">Select parameters used to restrict who may be able to reply</param>
        void RfidReadEpcs(int timeout, int power, Select select);

        /// <summary>
        /// Switch the CW-signal of the antenna(s) on or off.
        /// </summary>
        /// <param name="enabled">Enable or disable CW-signal</param>
        /// <param name="antenna">Antenna number for which the signal must be send</param>
        void RfidSetCWSignal(bool enabled, int antenna);

        /// <summary>
        /// RfidSetFrequencyHopTable
        /// Sets the frequency hop table.
        /// </summary>
        /// <param name="frequencies">The frequency hop table as a list of frequencies with a minimum of 1 hz</param>
        void RfidSetFrequencyHopTable(List<RfidFrequency> frequencies);

        /// <summary>
        /// Set the Mvalue.
        /// </summary>
        /// <param name="mValue">M-value to set</param>
        void RfidSetMValue(RfidEpcMValue mValue);

        /// <summary>
        /// Set the Q-value.
        /// </summary>
        /// <param name="qValue">Q-value to set</param>
        /// <param name="dynamic">Indication if the Q-algorithm needs to be dynamic or static</param>
        void RfidSetQValue(int qValue, bool dynamic);

        /// <summary>
        /// Set the RFID-region for this platform.
        /// </summary>
        /// <param name="region">Region to set</param>
        void RfidSetRegion(RfidRegion region);

        /// <summary>
        /// Set the session.
        /// </summary>
        /// <param name="session">Session to set</param>
        void RfidSetSession(RfidEpcSession session);

        /// <summary>
        /// Set the target.
        /// </summary>
        /// <param name="target">Target to set</param>
        /// <param name="toggle">Indication whether or not the match between inventory flag and target toggle after each inventory round</param>
        void RfidSetTarget(RfidEpcTarget target, bool toggle);

        /// <summary>
        /// Write bytes to an RFID-tag.
        /// </summary>
        /// <param name="dataToWrite">Data to write in bytes</param>
        /// <param name="memoryBank">MemoryBank to target</param>
        /// <param name="addressInWords">The block address given in RFID-words</param>
        /// <param name="timeout">Timeout in milliseconds</param>
        /// <param name="power">Indication of transmission power</param>
        /// <param name="select">Select parameters used to restrict who may be able to reply</param>
        /// <param name="password">Password used to unlock RFID-tags that are secured</param>
        void RfidWriteData(byte[] dataToWrite, RfidEpcMemoryBank memoryBank, int addressInWords, int timeout, int power, Select select, Password password);

        /// <summary>
        /// Write an EPC to an RFID-tag.
        /// </summary>
        /// <param name="epc">EPC given as EpcCode</param>
        void RfidWriteEpc(EpcCode epc);

        /// <summary>
        /// Set the blinking of the LED of the handheld on/off.
        /// </summary>
        /// <param name="blinking">True to let the LED blink</param>
        void UILedSetBlinking(bool blinking);

        /// <summary>
        /// Play a tune on the handheld.
        /// </summary>
        /// <param name="tune">Tune to play</param>
        void UIPlay(UITune tune);

        /// <summary>
        /// Let the platform vibrate.
        /// </summary>
        void UIVibrate();

        /// <summary>
        /// Let the handheld vibrate.
        /// </summary>
        /// <param name="timeout">Timeout in milliseconds</param>
        void UIVibrate(int timeout);

        /// <summary>
        /// Play a tune on the handheld and let the handheld vibrate.
        /// </summary>
        /// <param name="tune">Tune to play</param>
        void UIVibrateTune(UITune tune);
    }
}
