namespace Obrovan.HandheldApi
{
    /// <summary>
    /// This interface specifies the actions that the presentation is able to execute.
    /// It is implemented by the Presentation.
    /// The Actions class uses an instance of this interface to execute the actions on the presentation.
    /// </summary>
    internal interface IPresentationActions
    {
        /// <summary>
        /// This action will try to read an NFC card.
        /// </summary>
        void ActionNfcTryToReadCard();

        /// <summary>
        /// This action sets the M-value to the provided RfidEpcMValue.
        /// </summary>
        /// <param name="theMValue">The M-value.</param>
        void ActionRfidSetMValue(RfidEpcMValue theMValue);

        /// <summary>
        /// This action sets the DR-value to the provided Q-value.
        /// </summary>
        /// <param name="theQValue">The Q-value.</param>
        /// <param name="dynamic">If set to <see langword="true" /> the Q-algorithm is set to dynamic, otherwise to static.</param>
        void ActionRfidSetQValue(int theQValue, bool dynamic);

        /// <summary>
        /// This action sets the session to the provided RfidEpcSession.
        /// </summary>
        /// <param name="theSession">The session.</param>
        void ActionRfidSetSession(RfidEpcSession theSession);

        /// <summary>
        /// This action sets the target to the provided RfidEpcTarget.
        /// </summary>
        /// <param name="theTarget">The target.</param>
        /// <param name="toggle"> If set to <see langword=" true"/> the match between the inventory flag and the target will toggle after each inventory round.</param>
        void ActionRfidSetTarget(RfidEpcTarget theTarget, bool toggle);

        /// <summary>
        /// This action sets the inventory cycle timeout in milliseconds.
        /// </summary>
        /// <param name="timeout"> Duration of the inventory cycle.</param>
        void ActionRfidSetTimeout(int timeout);

        /// <summary>
        /// This action will try to read the EPC of an RFID-tag in the field.
        /// </summary>
        void ActionRfidReadEpc();

        /// <summary>
        /// This action will try to write an EPC provided in the payload to an RFID-tag in the field.
        /// </summary>
        void ActionRfidWriteEpc();

        /// <summary>
        /// This action will try to read the detailed tag information of a tag in the field
        /// </summary>
        /// <param name="power">Specifies the RF-value for the RF-measurement</param>
        void ActionRfidReadDetailedTagInformation(int power);

        /// <summary>
        /// This action sets the select to the latest read EPC. Subsequent presentation.RfidReadEpc's will target this one
        /// tag or, if the one tag is not present in the rf-field, no new tag through presentation.RFIDReadEpc.
        /// </summary>
        void ActionRFIDSetSelectLastRead();

        /// <summary>
        /// This action sets the select to the latest written EPC. Subsequent presentation.RfidReadEpc's will target this
        /// one tag or, if the one tag is not present in the rf-field, no new tag through presentation.RFIDReadEpc.
        /// </summary>
        void ActionRFIDSetSelectLastWritten();

        /// <summary>
        /// This action will reset the presentation.RFIDSelect, so that subsequent calls to Presentation.ReadEpc()
        /// will not be restricted to the last one read or written.
        /// </summary>
        void ActionRFIDResetSelect();

        /// <summary>
        /// This action will prepare a barcode scan.
        /// A call to Presentations.ActionBarcodeDecode will do the actual reading, however.
        /// This action needs to be called first due to the fact that the barcode scanner
        /// needs to be configured.
        /// </summary>
        void ActionBarcodeRead();

        /// <summary>
        /// This action will turn the visual feedback of the handheld on or off.
        /// </summary>
        /// <param name="blinking"> If set to <see langword="true"/> the handheld will show the visual feedback, else not</param>
        void ActionUILedSetBlinking(bool blinking);

        /// <summary>
        /// This action will let the handheld show a tune according to the specified tunetype.
        /// </summary>
        /// <param name="beepTune">The tune for tune according to status</param>
        void ActionUITune(UITune beepTune);

        /// <summary>
        /// Actionallback that fires after the reader is connected.
        /// </summary>
        void ActionHandheldConnected();

        /// <summary>
        /// Actionallback that fires after the reader is disconnected.
        /// </summary>
        void ActionHandheldDisconnected();

        /// <summary>
        /// Action that configures the handheld.
        /// </summary>
        void ActionHandheldConfigure();

        /// <summary>
        /// Gets the current battery percentage of the connected Obrovan handheld device.
        /// </summary>
        void ActionHandheldGetBatteryPercentage();

        /// <summary>
        /// Logs an error to the log.
        /// </summary>
        /// <param name="errorName">Name of the error.</param>
        void ActionLogError(string errorName);

        /// <summary>
        /// Logs an informational event to the log.
        /// </summary>
        /// <param name="eventName">Name of the event.</param>
        void ActionLogEvent(string eventName);

        /// <summary>
        /// Starts meausuring the time for an event.
        /// </summary>
        /// <param name="eventName">The name of the event.</param>
        void ActionLogTimedEvent(string eventName);

        /// <summary>
        /// Ends measuring the time for an event.
        /// </summary>
        /// <param name="eventName">The name of the event.</param>
        void ActionLogEndTimedEvent(string eventName);

        /// <summary>
        /// Ends measuring the time for the current event.
        /// </summary>
        void ActionLogEndCurrentTimedEvent();

        /// <summary>
        /// Starts the timer for a specified timer
        /// </summary>
        /// <param name="timer"> Indicates which timer should be started</param>
        /// <param name="duration"> Timeout of the timer in milliseconds</param>
        void StartTimer(Presentation.PresentationTimerMethod timer, int duration);

        /// <summary>
        /// Stops the timer for the provided timer.
        /// </summary>
        /// <param name="timer">Indicates which timer should be stopped</param>
        void StopTimer(Presentation.PresentationTimerMethod timer);

        /// <summary>
        /// Resets the time for the specified timer
        /// </summary>
        /// <param name="timer">Indicates which timer should be reset</param>
        /// <param name="duration"> Timeout of the timer in milliseconds</param>
        void ResetTimer(Presentation.PresentationTimerMethod timer, int duration);

        /// <summary>
        /// This action simulates pushing a button on the device.
        /// </summary>
        void SimulateButtonPush();
    }
}
