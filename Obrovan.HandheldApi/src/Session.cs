using System;
using System.Collections.Generic;
using System.Text;
using Obrovan.HandheldApi.CommunicationQueue;
using Obrovan.EPC.TDT;

namespace Obrovan.HandheldApi
{
    public class Session : IDisposable, ISession
    {
        #region constructor & destructor

        public Session(ICommunicationPort port, bool connectionStateEnable)
        {
            DeviceInfo = new DeviceInfo("0", "0", "0.0.0", "0.0.0");
            this.port = port;
            this.communicationQueue = new Obrovan.HandheldApi.CommunicationQueue.CommunicationQueue(port);
            this.communicationQueue.OnResponseReceived += new EventHandler<ResponseReceivedEventArgs>(communicationQueue_OnResponseReceived);
            if (connectionStateEnable)
            {
                connectionStateEnabled = true;
                this.connectionState = new ConnectionState(communicationQueue);
                this.connectionState.DeviceConnected += new EventHandler<EventArgs>(connectionState_DeviceConnected);
                this.connectionState.DeviceDisconnected += new EventHandler<EventArgs>(connectionState_DeviceDisconnected);
            }
        }

        ~Session()
        {
            Dispose();
        }

        #endregion constructor & destructor

        #region IDisposable Members

        public void Dispose()
        {
            if (!disposed)
            {
                if (connectionStateEnabled)
                {
                    this.connectionState.DeviceConnected -= new EventHandler<EventArgs>(connectionState_DeviceConnected);
                    this.connectionState.DeviceDisconnected -= new EventHandler<EventArgs>(connectionState_DeviceDisconnected);
                    this.connectionState.Dispose();
                }
                this.communicationQueue.OnResponseReceived -= new EventHandler<ResponseReceivedEventArgs>(communicationQueue_OnResponseReceived);
                this.communicationQueue.Dispose();
                disposed = true;
                GC.SuppressFinalize(this);
            }
        }

        #endregion

        #region events communicationqueue
        private void communicationQueue_OnResponseReceived(object sender, ResponseReceivedEventArgs e)
        {
            ParseResponse(e.Response, e.Data);
        }
        #endregion events communicationqueue

        #region connectionState
        private void connectionState_DeviceConnected(object sender, EventArgs e)
        {
            // connectie is tot stand gebracht
            HandheldGetDeviceDetails();
            if (OnSessionHandheldConnect != null)
                OnSessionHandheldConnect(this, EventArgs.Empty);
        }

        private void connectionState_DeviceDisconnected(object sender, EventArgs e)
        {
            // verbinding wordt niet meer onderhouden
            port.Disconnect();
            if (OnSessionHandheldDisconnect != null)
                OnSessionHandheldDisconnect(this, EventArgs.Empty);
        }

        #endregion connectionState

        #region session events
        // HANDHELD
        public event EventHandler<EventArgs> OnSessionHandheldConnect;
        public event EventHandler<EventArgs> OnSessionHandheldDisconnect;
        public event EventHandler<HandheldReceiveBatteryPercentageEventArgs> OnSessionHandheldReceiveBatteryPercentage;
        public event EventHandler<EventArgs> OnSessionHandheldReceiveLowBatteryWarning;
        public event EventHandler<EventArgs> OnSessionHandheldReceiveEmptyBatteryStatus;
        public event EventHandler<EventArgs> OnSessionHandheldReceiveChargingStatus;
        public event EventHandler<HandheldReceiveErrorEventArgs> OnSessionHandheldReceiveError;

        //RFID
        public event EventHandler<RfidReadTagEventArgs> OnSessionRfidReadTag;
        public event EventHandler<RfidReadDataEventArgs> OnSessionRfidReadData;
        public event EventHandler<EventArgs> OnSessionRfidFinishReadCycle;
        public event EventHandler<RfidFailButTagsAvailableEventArgs> OnSessionRfidFailButTagsAvailable;
        public event EventHandler<RfidWriteDataMoreTagsAvailableEventArgs> OnSessionRfidWriteDataMoreTagsAvailable;
        public event EventHandler<EventArgs> OnSessionRfidWriteNoTagsInField;
        public event EventHandler<EventArgs> OnSessionRfidWriteTooMuchTagsInField;
        public event EventHandler<EventArgs> OnSessionRfidWriteToTagFailed;
        public event EventHandler<EventArgs> OnSessionRfidWriteSuccess;
        public event EventHandler<RfidReceiveSupportedRegionsEventArgs> OnSessionRfidReceiveSupportedRegions;

        //BARCODE
        public event EventHandler<RfidReadABarcodeEventArgs> OnSessionBarcodeRead;
        public event EventHandler<EventArgs> OnSessionBarcodeNotRead;

        //UI
        public event EventHandler<EventArgs> OnSessionUIPushButton;
        public event EventHandler<EventArgs> OnSessionUIShake;

        //NFC
        public event EventHandler<EventArgs> OnSessionNfcCardNotFound;
        public event EventHandler<RfidReadCardEventArgs> OnSessionNfcCardRead;

        #endregion session events

        #region packet interpreters

        private void ParseResponse(Response responseCode, byte[] dataInPacket)
        {
            switch (responseCode)
            {
                case Response.GeneralBatteryPercentage:
                    ParsePacketGeneralBatteryPercentage(dataInPacket);
                    break;
                case Response.GeneralDeviceDetails:
                    ParsePacketGeneralDeviceDetails(dataInPacket);
                    break;
                case Response.GeneralLowBattery:
                    ParsePacketGeneralLowBattery();
                    break;
                case Response.GeneralEmptyBattery:
                    ParsePacketGeneralEmptyBattery();
                    break;
                case Response.GeneralDeviceCharging:
                    ParsePacketGeneralDeviceCharging();
                    break;
                case Response.RfidTagCount:
                    ParsePacketRfidTagCount(dataInPacket);
                    break;
                case Response.RfidTags:
                    ParsePacketRfidTags(dataInPacket);
                    break;
                case Response.RfidReadData:
                    ParsePacketRfidReadData(dataInPacket);
                    break;
                case Response.RfidWrite:
                    ParsePacketRfidWrite(dataInPacket);
                    break;
                case Response.RfidSupportedRegions:
                    ParsePacketRfidSupportedRegions(dataInPacket);
                    break;
                case Response.RFIDWriteEPC:
                    ParsePacketRfidWriteEPC(dataInPacket);
                    break;
                case Response.BarcodeBarcodeRead:
                    ParsePacketBarcodeRead(dataInPacket);
                    break;
                case Response.BarcodeNothingRead:
                    ParsePacketBarcodeFailed();
                    break;
                case Response.UIButtonPush:
                    ParsePacketUiButtonPush();
                    break;
                case Response.UIAccelerometerShake:
                    ParsePacketUiAccelerometerShake();
                    break;
                case Response.NfcNoCardFound:
                    ParsePacketNfcNoCardFound();
                    break;
                case Response.NfcCardFound:
                    ParsePacketNfcCardFound(dataInPacket);
                    break;
                case Response.Error:
                    ParsePacketError(dataInPacket);
                    break;
                default:
                    throw new NotSupportedException();
            }
        }

        private void ParsePacketError(byte[] data)
        {
            Error errorCode = (Error)Convert.ToInt32(data[0]);
            string message = string.Empty;
            switch (errorCode)
            {
                case Error.Crc:
                    message = "Handheld: Error in CRC of transmitted packet";
                    break;
                case Error.WrongNumberOfBytes:
                    message = "Handheld: Wrong number of bytes in tranmitted packet.";
                    break;
                case Error.RfidAnalogFrontendNotEnabled:
                    message = "RFID: Analog frontend not enabled";
                    break;
                case Error.RfidTemperatureExceedLimits:
                    message = "RFID: Temperature exceed limits.";
                    break;
                case Error.RfidHighReturnLoss:
                    message = "RFID: High return loss on transmitter.";
                    break;
                case Error.RfidBusy:
                    message = "RFID: Busy.";
                    break;
                case Error.BarcodeNotAvailable:
                    message = "Barcode: Not available.";
                    break;
            }
            if (message != string.Empty)
            {
                if (OnSessionHandheldReceiveError != null)
                    OnSessionHandheldReceiveError(this, new HandheldReceiveErrorEventArgs(message));
            }
         }

        private void ParsePacketGeneralBatteryPercentage(byte[] data)
        {
            int percentage = Convert.ToInt32(data[0]);
            if (OnSessionHandheldReceiveBatteryPercentage != null)
                OnSessionHandheldReceiveBatteryPercentage(this, new HandheldReceiveBatteryPercentageEventArgs(percentage));
        }

        private void ParsePacketGeneralDeviceDetails(byte[] data)
        {
            if (data.Length == 18)
            {
                DeviceInfo.ObrovanProductionCode = Convert.ToChar(data[0]).ToString() +
                    Convert.ToChar(data[1]).ToString() +
                    Convert.ToChar(data[2]).ToString() +
                    Convert.ToChar(data[3]).ToString() +
                    " " +
                    Convert.ToChar(data[4]).ToString() +
                    " " +
                    Convert.ToChar(data[5]).ToString() +
                    Convert.ToChar(data[6]).ToString() +
                    Convert.ToChar(data[7]).ToString();

                DeviceInfo.SerialNumber = Convert.ToChar(data[5]).ToString() +
                    Convert.ToChar(data[6]).ToString() +
                    Convert.ToChar(data[7]).ToString();
                DeviceInfo.ModelNumber = (((uint)data[8] << 24) + ((uint)data[9] << 16) + ((uint)data[10] << 8) + (uint)data[11]).ToString();
                DeviceInfo.FirmwareVersion = Convert.ToInt16(data[12]).ToString() +
                    "." +
                    Convert.ToInt16(data[13]).ToString() +
                    "." +
                    Convert.ToInt16(data[14]).ToString();
                DeviceInfo.HardwareVersion = Convert.ToInt16(data[15]).ToString() +
                    "." +
                    Convert.ToInt16(data[16]).ToString() +
                    "." +
                    Convert.ToInt16(data[17]).ToString();
            }
        }

        private void ParsePacketGeneralLowBattery()
        {
            if (OnSessionHandheldReceiveLowBatteryWarning != null)
                OnSessionHandheldReceiveLowBatteryWarning(this, EventArgs.Empty);
        }

        private void ParsePacketGeneralEmptyBattery()
        {
            if (OnSessionHandheldReceiveEmptyBatteryStatus != null)
                OnSessionHandheldReceiveEmptyBatteryStatus(this, EventArgs.Empty);
        }

        private void ParsePacketGeneralDeviceCharging()
        {
            if (OnSessionHandheldReceiveChargingStatus != null)
                OnSessionHandheldReceiveChargingStatus(this, EventArgs.Empty);
        }

        private void ParsePacketRfidTagCount(byte[] data)
        {
            if (data[0] == 0)
            {
                if (OnSessionRfidFinishReadCycle != null)
                    OnSessionRfidFinishReadCycle(this, EventArgs.Empty);
            }
        }

        private void ParsePacketRfidTags(byte[] data)
        {
            bool lastPacket = Convert.ToBoolean(data[0]);
            uint numberOfTags = Convert.ToUInt32(data[1]);

            if (numberOfTags == 0) // not a correct response, but no tags found...
            {
                if (OnSessionRfidFinishReadCycle != null)
                    OnSessionRfidFinishReadCycle(this, EventArgs.Empty);
                return;
            }

            int pointer = 2;
            for (int counter = 0; counter < numberOfTags; counter++)
            {
                int rssi = data[pointer++];
                int antenna = data[pointer++];
                int lengthOfIdInBits = (data[pointer] << 8 | data[pointer + 1]) / 8; // in bytes
                pointer += 4; // moeten 2 extra bytes gedaan worden; andere 2 extra ivm previously seen


                if ((pointer + lengthOfIdInBits - 4) > data.Length)
                {
                    return;
                }

                byte[] newId = new byte[lengthOfIdInBits - 4];
                Buffer.BlockCopy(data, pointer, newId, 0, lengthOfIdInBits - 4);
                EpcCode code = new EpcCode(newId);
                EpcObservation observation = new EpcObservation(code, DateTime.Now, rssi, 1);
                observation.Antenna = antenna;

                pointer += lengthOfIdInBits - 4;
                pointer += 2; // skip two bytes (previousely seen counter)
                if (OnSessionRfidReadTag != null)
                    OnSessionRfidReadTag(this, new RfidReadTagEventArgs(observation));
            }
            if (lastPacket && OnSessionRfidFinishReadCycle != null)
                OnSessionRfidFinishReadCycle(this, EventArgs.Empty);
        }

        private void ParsePacketRfidReadData(byte[] data)
        {
            int numberOfTagsRead = Convert.ToInt32(data[0]);

            bool multipleTagsFound = false;

            if (Convert.ToBoolean(data[1]))
            {
                // geen fout opgetreden
                byte[] newData = new byte[data.Length - 2];
                Buffer.BlockCopy(data, 2, newData, 0, data.Length - 2);
                if (numberOfTagsRead > 1)
                    multipleTagsFound = true;

                if (OnSessionRfidReadData != null)
                    OnSessionRfidReadData(this, new RfidReadDataEventArgs(newData, multipleTagsFound));
            }
            else
            {
                if (numberOfTagsRead > 0)
                    multipleTagsFound = true;

                if (OnSessionRfidFailButTagsAvailable != null)
                    OnSessionRfidFailButTagsAvailable(this, new RfidFailButTagsAvailableEventArgs(multipleTagsFound));

            }
        }

        private void ParsePacketRfidWrite(byte[] data)
        {
            int numberOfTagsRead = data[0];
            bool multipleTagsFound = false;

            if (Convert.ToBoolean(data[1]))
            {
                if (numberOfTagsRead > 1)
                    multipleTagsFound = true;

                if (OnSessionRfidWriteDataMoreTagsAvailable != null)
                    OnSessionRfidWriteDataMoreTagsAvailable(this, new RfidWriteDataMoreTagsAvailableEventArgs(multipleTagsFound));
            }
            else
            {
                if (numberOfTagsRead > 0)
                    multipleTagsFound = true;

                if (OnSessionRfidFailButTagsAvailable != null)
                    OnSessionRfidFailButTagsAvailable(this, new RfidFailButTagsAvailableEventArgs(multipleTagsFound));
            }
        }

        private void ParsePacketRfidSupportedRegions(byte[] data)
        {
            int numberOfRegions = Convert.ToInt32(data[0]);

            if (OnSessionRfidReceiveSupportedRegions != null)
                OnSessionRfidReceiveSupportedRegions(this, new RfidReceiveSupportedRegionsEventArgs(numberOfRegions));
        }

        private void ParsePacketRfidWriteEPC(byte[] data)
        {
            RFIDWriteEPCResult result = (RFIDWriteEPCResult)data[0];

            switch (result)
            {
                case RFIDWriteEPCResult.RFIDWriteEPCResultNoTagsInField:
                    if (OnSessionRfidWriteNoTagsInField != null)
                        OnSessionRfidWriteNoTagsInField(this, EventArgs.Empty);
                    break;
                case RFIDWriteEPCResult.RFIDWriteEPCResultTooMuchTagsInField:
                    if (OnSessionRfidWriteTooMuchTagsInField != null)
                        OnSessionRfidWriteTooMuchTagsInField(this, EventArgs.Empty);
                    break;
                case RFIDWriteEPCResult.RFIDWriteEPCResultWriteToTagFailed:
                    if (OnSessionRfidWriteToTagFailed != null)
                        OnSessionRfidWriteToTagFailed(this, EventArgs.Empty);
                    break;
                case RFIDWriteEPCResult.RFIDWriteEPCResultWriteSuccess:
                    if (OnSessionRfidWriteSuccess != null)
                        OnSessionRfidWriteSuccess(this, EventArgs.Empty);
                    break;
            }
        }

        private void ParsePacketBarcodeRead(byte[] data)
        {
            BarcodeType codeType = (BarcodeType)Convert.ToInt32(data[0]);
            string barcode = Encoding.ASCII.GetString(data, 1, data.Length - 1);

            if (OnSessionBarcodeRead != null)
                OnSessionBarcodeRead(this, new RfidReadABarcodeEventArgs(barcode, codeType));
        }

        private void ParsePacketBarcodeFailed()
        {
            if (OnSessionBarcodeNotRead != null)
                OnSessionBarcodeNotRead(this, EventArgs.Empty);
        }

        private void ParsePacketUiButtonPush()
        {
            if (OnSessionUIPushButton != null)
                OnSessionUIPushButton(this, EventArgs.Empty);
        }

        private void ParsePacketUiAccelerometerShake()
        {
            if (OnSessionUIShake != null)
                OnSessionUIShake(this, EventArgs.Empty);
        }

        private void ParsePacketNfcNoCardFound()
        {
            if (OnSessionNfcCardNotFound != null)
                OnSessionNfcCardNotFound(this, EventArgs.Empty);
        }
        private void ParsePacketNfcCardFound(byte[] data)
        {
            Int32 cardNumber = (data[0] << 24) | (data[1] << 16) | (data[2] << 8) | data[3];
            if (OnSessionNfcCardRead != null)
                OnSessionNfcCardRead(this, new RfidReadCardEventArgs(cardNumber));
        }
        #endregion packet interpreters

        #region helpers
        private byte[] RfidPrepareStandardParameters(int timeout,
            int power,
            Select select,
            Password password)
        {
            // condition parameter timeout
            if (timeout > maximumInventoryTimeout) timeout = maximumInventoryTimeout;

            // condition parameter power
            if (power > maximumPower) power = maximumPower;
            if (power < minimumPower) power = minimumPower;

            // condition parameter password
            // If the password value is 0x00000000, the Handheld shall use the EPC
            // physical layer for communication
            if ((password != null) && (password.HexString.Equals("00000000")))
                password = null;

            List<byte> data = new List<byte>();

            // first byte flags
            data.Add(0x00);
            RfidFlag dataFlags = 0;
            if (select != null)
            {
                dataFlags |= RfidFlag.Select;
                if (select.Invert)
                    dataFlags |= RfidFlag.SelectInvert;

                data.Add(0x00); // new Tag Population
                data.Add((byte)select.MemoryBank);
                data.Add((byte)(((select.AddressInBits) & 0xFF00) >> 8)); // address of the first bit
                data.Add((byte)(((select.AddressInBits) & 0xFF))); // address of the first bit
                data.Add((byte)(((select.DataLengthInBits) & 0xFF00) >> 8)); // Mask length in bits
                data.Add((byte)(((select.DataLengthInBits) & 0xFF))); // Mask length in bits
                foreach (byte bytValue in select.Data)
                    data.Add(bytValue);

                data[1] = (byte)(select.Data.Length + 5); // aan omvang aanpassen
            }

            if (password != null)
            {
                dataFlags |= RfidFlag.Password;
                byte[] passwordArray = EpcConvert.ConvertToDataFromHexString(password.HexString);
                for (int counter = 0; counter < passwordArray.Length; counter++)
                    data.Add(passwordArray[counter]);
            }

            data[0] = (byte)dataFlags;

            data.Add((byte)((timeout >> 8) & 0xFF));
            data.Add((byte)(timeout & 0xFF));
            data.Add((byte)power);

            return data.ToArray();
        }
        #endregion helpers

        #region general
        // General - handheld
        public Boolean HandheldIsConnected()
        {
            return port.Connected;
        }

        public void HandheldGetBatteryPercentage()
        {
            communicationQueue.SendCommand(Command.GeneralGetBatteryPercentage, new byte[0]);
        }

        public DeviceInfo HandheldGetInformation()
        {
            return DeviceInfo;
        }

        private void HandheldGetDeviceDetails()
        {
            communicationQueue.SendCommand(Command.GeneralGetDeviceDetails, new byte[0]);
        }

        public void HandheldDisconnect()
        {
            communicationQueue.SendCommand(Command.GeneralDisconnect, new byte[0]);
        }

        #endregion general

        #region UI
        // UI
        /// <summary>
        /// Plays a tune through the beeper.
        /// </summary>
        /// <param name="tune">indicates the tune to be played</param>
        /// <remarks>While the implementation of the Handheld uses this command to actually use the beeper of
        /// the device (if it has one), the command does not guarentee that an audible
        /// signal is generated.</remarks>
        public void UIPlay(UITune tune)
        {
            byte[] newData = new byte[1];
            newData[0] = (byte)tune;
            communicationQueue.SendCommand(Command.UIBeeperTune, newData);
        }

        // vibration
        public void UIVibrate()
        {
            communicationQueue.SendCommand(Command.UIVibrationVibrate, new byte[0]);
        }

        public void UIVibrate(int duration)
        {
            byte[] newData = new byte[1];
            newData[0] = (byte)(duration & 0xFF);

            communicationQueue.SendCommand(Command.UIVibrationVibrate, newData);
        }

        public void UIVibrateTune(UITune tune)
        {
            byte[] newData = new byte[1];
            newData[0] = (byte)tune;
            communicationQueue.SendCommand(Command.UIVibrationTune, newData);
        }

        // led
        public void UILedSetBlinking(Boolean blinking)
        {
            byte[] newData = new byte[1];
            newData[0] = (byte)(blinking ? 2 : 1);
            communicationQueue.SendCommand(Command.UILedSetStatusLed, newData);
        }

        #endregion UI

        #region RFID
        ///<summary>
        /// Request for a list of regions that are supported by the
        /// Handheld’s RFID module.
        /// It will generate a OnSessionRfidReceiveSupportedRegions event.
        ///</summary>
        public void RfidGetSupportedRegions()
        {
            communicationQueue.SendCommand(Command.RFIDGetSupportedRegions, new byte[0]);
        }

        // settings
        public void RfidSetRegion(RfidRegion region)
        {
            byte[] newData = new byte[1];
            newData[0] = (byte)region;
            communicationQueue.SendCommand(Command.RFIDSetRegion, newData);
            currentRegion = region;
        }

        public void RfidSetFrequencyHopTable(List<RfidFrequency> frequencies)
        {
            if (currentRegion != RfidRegion.Europe)
            {
                // this option is only available in the europe region.
                return;
            }

            List<byte> newData = new List<byte>();

            foreach (RfidFrequency frequency in frequencies)
            {
                int frequencyValue = (int)frequency;
                if (frequencyValue >= 865700 && frequencyValue <= 867500)
                {
                    byte[] frequencyBytes = new byte[4];
                    frequencyBytes[0] = (byte)((frequencyValue >> 24) & 0xFF);
                    frequencyBytes[1] = (byte)((frequencyValue >> 16) & 0xFF);
                    frequencyBytes[2] = (byte)((frequencyValue >> 8) & 0xFF);
                    frequencyBytes[3] = (byte)(frequencyValue & 0xFF);

                    newData.AddRange(frequencyBytes);
                }
            }
            if (newData.Count > 0)
            {
                communicationQueue.SendCommand(Command.RFIDSetFrequencyHopTable, newData.ToArray());
            }

        }

        public void RfidSetSession(RfidEpcSession session)
        {
            byte[] newData = new byte[2];
            newData[0] = (byte)RfidEpcParameters.Session;
            newData[1] = (byte)session;

            communicationQueue.SendCommand(Command.RFIDSetEPCParameters, newData);
        }

        public void RfidSetTarget(RfidEpcTarget target, bool toggle)
        {
            byte[] newData = new byte[3];
            newData[0] = (byte)RfidEpcParameters.Target;
            newData[1] = (byte)(toggle ? 1 : 0);
            newData[2] = (byte)target;

            communicationQueue.SendCommand(Command.RFIDSetEPCParameters, newData);
        }

        public void RfidSetMValue(RfidEpcMValue mValue)
        {
            byte[] newData = new byte[2];
            newData[0] = (byte)RfidEpcParameters.MValue;
            newData[1] = (byte)mValue;

            communicationQueue.SendCommand(Command.RFIDSetEPCParameters, newData);
        }

        public void RfidSetQValue(int qValue, bool dynamic)
        {
            byte[] newData = new byte[3];
            newData[0] = (byte)RfidEpcParameters.QValue;
            newData[1] = (byte)(dynamic ? 1 : 0);
            newData[2] = (byte)qValue;

            communicationQueue.SendCommand(Command.RFIDSetEPCParameters, newData);
        }

        // EPC memory bank
        /// <summary>
        /// Request the Handheld to initiate an EPC inventory.
        /// Ensure that you wait for the handheld to return with an Current Message and Error Message appropriately.
        /// Subscribe to the OnSessionRfidReadTag to retrieve the Epc codes found
        /// </summary>
        /// <param name="timeout">The time in milliseconds that the Handheld spends on seeking for tags. The maximum
        /// time is 1000ms. Values up to 50 ms would provide typically a medium read rate.
        /// Times exceeding 500ms would be typical values for good RF conditions with a densely
        /// populated tagfield</param>
        /// <param name="power">Handheld reader power in dBm. If the parameter value provided is smaller than
        /// 10 or larger than 23, the Handheld shall set the reader power to 10 dBm and 23 dBm respectively.
        /// </param>
        /// <param name="select">Used to select a subpopulation of the Tags before the inventory is started.
        /// Select=0x00 – The Handheld initiates Query/QueryRep operations to read EPC’s from
        /// the Tags.Select=0x01 – The Handheld initiates F_Select with MODIFY_OR_INVERT
        /// operation (with F as the flag for “in inventoried state”) to select a Tag S
        /// from the Tags and then performs a Query using that flag.
        /// The Handheld shall perform all EPC Inventory according to EPC C1G2 switching range
        /// specification and the specified flags.
        /// </param>
        public void RfidReadEpcs(int timeout,
            int power,
            Select select)
        {
            byte[] newData =
                RfidPrepareStandardParameters(timeout, power, select, null);

            communicationQueue.SendCommand(Command.RFIDReadEPC, newData);
        }

        /// <summary>
        /// Request the Handheld to initiate a Read.
        /// </summary>
        /// <param name="memoryBank">Indicates what area of the memory to read.</param>
        /// <param name="addressInWords">The starting address of the memory bank. The unit is 16 bits.</param>
        /// <param name="lengthInWords">Number of 16-bit words to read.</param>
        /// <param name="timeout">The time in milliseconds that the Handheld spends on seeking for tags. The maximum
        /// time is 1000ms. Values up to 50 ms would provide typically a medium read rate.
        /// Times exceeding 500ms would be typical values for good RF conditions with a densely
        /// populated tagfield</param>
        /// <param name="power">Handheld reader power in dBm. If the parameter value provided is smaller than
        /// 10 or larger than 23, the Handheld shall set the reader power to 10 dBm and 23 dBm respectively.
        /// </param>
        /// <param name="select">Used to select a subpopulation of the Tags before the inventory is started.
        /// Select=0x00 – The Handheld initiates Query/QueryRep operations to read EPC’s from
        /// the Tags.Select=0x01 – The Handheld initiates F_Select with MODIFY_OR_INVERT
        /// operation (with F as the flag for “in inventoried state”) to select a Tag S
        /// from the Tags and then performs a Query using that flag.
        /// The Handheld shall perform all EPC Inventory according to EPC C1G2 switching range
        /// specification and the specified flags.
        /// </param>
        /// <param name="password">32-bit long access password. If the password is not provided
        /// (e.g. not applicable in case of Class 1 tags), the Handheld will use the EPC physical layer
        /// for communication. If the password value is 0x00000000, the Handheld shall use the EPC
        /// physical layer for communication</param>
        public void RfidReadData(RfidEpcMemoryBank memoryBank,
            int addressInWords,
            int lengthInWords,
            int timeout,
            int power,
            Select select,
            Password password)
        {
            List<byte> data = new List<byte>();
            data.AddRange(RfidPrepareStandardParameters(timeout, power, select, password));

            // data
            data.Add((byte)memoryBank);
            data.Add((byte)((addressInWords >> 8) & 0xFF));
            data.Add((byte)(addressInWords & 0xFF));
            data.Add((byte)(lengthInWords & 0xFF));

            communicationQueue.SendCommand(Command.RFIDReadData, data.ToArray());
        }

        /// <summary>
        /// Request the Handheld to initiate a Write of the EPC bank.
        /// Use the OnSessionRfidWriteSuccess and the below events to
        /// indicate the EPC code was written successfully or not.
        /// </summary>
        /// <param name="epc">The new EPC code.</param>
        public void RfidWriteEpc(EpcCode epc)
        {
            // condition, the length of the hexstring must be a multiple of 4
            if ((epc.HexString.Length % 4) > 0)
            {
                return;
            }
            List<byte> data = new List<byte>();

            // add epc, first word epc length, second word has unknown function, thus default valued to 0x0000
            data.Add(0x00); // word length
            data.Add(0x00); // word???

            foreach (byte epcByte in epc.BinaryData)
                data.Add(epcByte);

            communicationQueue.SendCommand(Command.RFIDWriteEPC, data.ToArray());
        }

        /// <summary>
        /// Request the Handheld to initiate a Write.
        /// If more tags are found concerning the bounderies of the request serveral events can be generated in the response,
        /// thus making use of this method rather complex.
        /// The OnSessionRfidWriteDataMoreTagsAvailable event means that more data than required is available and should
        /// further be processed.
        /// The other events that might be given as a response indicate the Write has failed.
        /// </summary>
        /// <param name="dataToWrite">
        /// The 16-bit words that need to be written to the tag. Accepts a multiple of 8 bytes.
        /// </param>
        /// <param name="memoryBank">
        /// Indicates what area of the memory to write to. Note that the EPC
        /// bank is never considered for this command!
        /// </param>
        /// <param name="addressInWords">
        /// The starting address of the memory bank. The unit is 16 bits.
        /// </param>
        /// <param name="timeout">The time in milliseconds that the Handheld spends on seeking for tags. The maximum
        /// time is 1000ms. Values up to 50 ms would provide typically a medium read rate.
        /// Times exceeding 500ms would be typical values for good RF conditions with a densely
        /// populated tagfield</param>
        /// <param name="power">Handheld reader power in dBm. If the parameter value provided is smaller than
        /// 10 or larger than 23, the Handheld shall set the reader power to 10 dBm and 23 dBm respectively.
        /// </param>
        /// <param name="select">Used to select a subpopulation of the Tags before the inventory is started.
        /// Select=0x00 – The Handheld initiates Query/QueryRep operations to read EPC’s from
        /// the Tags.Select=0x01 – The Handheld initiates F_Select with MODIFY_OR_INVERT
        /// operation (with F as the flag for “in inventoried state”) to select a Tag S
        /// from the Tags and then performs a Query using that flag.
        /// The Handheld shall perform all EPC Inventory according to EPC C1G2 switching range
        /// specification and the specified flags.
        /// </param>
        /// <param name="password">32-bit long access password. If the password is not provided
        /// (e.g. not applicable in case of Class 1 tags), the Handheld will use the EPC physical layer
        /// for communication. If the password value is 0x00000000, the Handheld shall use the EPC
        /// physical layer for communication</param>
        public void RfidWriteData(
            byte[] dataToWrite,
            RfidEpcMemoryBank memoryBank,
            int addressInWords,
            int timeout,
            int power,
            Select select,
            Password password)
        {
            if (dataToWrite.Length % 4 > 0)
            {
                return;
            }

            List<byte> data = new List<byte>();
            data.AddRange(RfidPrepareStandardParameters(timeout, power, select, password));

            int lengthInWords = dataToWrite.Length / 4;
            data.Add((byte)memoryBank);
            data.Add((byte)((addressInWords >> 8) & 0xFF));
            data.Add((byte)(addressInWords & 0xFF));
            data.Add((byte)(lengthInWords * 2));

            foreach (byte dataByte in dataToWrite) data.Add(dataByte);

            communicationQueue.SendCommand(Command.RFIDWrite, data.ToArray());
        }

        /// <summary>
        /// Request to lock a memory bank or tag. Both Kill and Access password of the Tag must be unlocked. 
        /// Password defined in this command must be the same value as in the tag to be locked.
        /// </summary>
        /// <param name="lockBits">0 = Write only, 1 = Read/Write, 2 = Permanently, Write only, 3 = Permanently, Read/Write</param>
        /// <param name="timeout">The time in milliseconds that the Handheld spends on seeking for tags. The maximum
        /// time is 1000ms. Values up to 50 ms would provide typically a medium read rate.
        /// Times exceeding 500ms would be typical values for good RF conditions with a densely
        /// populated tagfield</param>
        /// <param name="power">Handheld reader power in dBm. If the parameter value provided is smaller than
        /// 10 or larger than 23, the Handheld shall set the reader power to 10 dBm and 23 dBm respectively.
        /// </param>
        /// <param name="select">Used to select a subpopulation of the Tags before the inventory is started.
        /// Select=0x00 – The Handheld initiates Query/QueryRep operations to read EPC’s from
        /// the Tags.Select=0x01 – The Handheld initiates F_Select with MODIFY_OR_INVERT
        /// operation (with F as the flag for “in inventoried state”) to select a Tag S
        /// from the Tags and then performs a Query using that flag.
        /// The Handheld shall perform all EPC Inventory according to EPC C1G2 switching range
        /// specification and the specified flags.
        /// </param>
        /// <param name="password">Call by value. 32-bit long access password of Tag. If the password value is 0x00000000, 
        /// the Handheld shall use the EPC physical layer for communication. Any other value shall cause Handheld to attempt a 
        /// write using the EPC Air Interface Tag Communication Layer. Tags that do not support Air Interface Tag Communications 
        /// Layer such as a legacy Class 1 tag, the value 0x00000000, must be used.</param>
        /// <param name="maskBits">Bits set in maskBits corresponds to tag memory that must be locked. Lock parameters:
        /// corresponding to maskBits: (rwaalkek rwaalkek).
        /// Bit mask Enum:
        /// F 0x200 KillPasswordReadWrite
        /// E 0x100 KillPasswordPermanent
        /// D 0x080 AccessPasswordReadWrite
        /// C 0x040 AccessPasswordPermanent
        /// B 0x020 EpcMemoryReadWrite
        /// A 0x010 EpcMemoryPermanent
        /// 9 0x008 TidMemoryReadWrite
        /// 8 0x004 TidMemoryPermanent
        /// 7 0x002 UserMemoryReadWrite
        /// 6 0x001 UserMemoryPermanent
        /// </param>
        private void RfidLock(
            RFIDLock maskBits,
            RFIDLock lockBits,
            int timeout,
            int power, 
            Select select,
            Password password)
        {
            if (password == null)
            {
                return;
            }

            List<byte> data = new List<byte>();

            // Add Standard Parameters
            data.AddRange(RfidPrepareStandardParameters(timeout, power, select, password));

            // Add Lock Mask Bit
            data.Add((byte)(((int)maskBits >> 8) & 0xFF));
            data.Add((byte)((int)maskBits & 0xFF));

            // Add Lock Bit
            data.Add((byte)(((int)lockBits >> 8) & 0xFF));
            data.Add((byte)((int)lockBits & 0xFF));

            communicationQueue.SendCommand(Command.RFIDLock, data.ToArray());
        }

        /// <summary>
        /// Request to kill a tag. Tags, whose memory has been killed, shall never respont to any air
        /// interface requests again. The Tags will not be usable subsequently.
        /// Note! This interface shall work for Tags compliant to EPC C1G2 and later version of the EPC specifications
        /// only. </summary>
        /// <param name="timeout">The time in milliseconds that the Handheld spends on seeking for tags. The maximum
        /// time is 1000ms. Values up to 50 ms would provide typically a medium read rate.
        /// Times exceeding 500ms would be typical values for good RF conditions with a densely
        /// populated tagfield</param>
        /// <param name="power">Handheld reader power in dBm. If the parameter value provided is smaller than
        /// 10 or larger than 23, the Handheld shall set the reader power to 10 dBm and 23 dBm respectively.
        /// </param>
        /// <param name="select">Used to select a subpopulation of the Tags before the inventory is started.
        /// Select=0x00 – The Handheld initiates Query/QueryRep operations to read EPC’s from
        /// the Tags.Select=0x01 – The Handheld initiates F_Select with MODIFY_OR_INVERT
        /// operation (with F as the flag for “in inventoried state”) to select a Tag S
        /// from the Tags and then performs a Query using that flag.
        /// The Handheld shall perform all EPC Inventory according to EPC C1G2 switching range
        /// specification and the specified flags.
        /// </param>
        /// <param name="password">Call by value. 32-bit long access password of Tag. If the password value is 0x00000000, 
        /// the Handheld shall use the EPC physical layer for communication. Any other value shall cause Handheld to attempt a 
        /// kill using the EPC Air Interface Tag Communication Layer. Tags that do not support Air Interface Tag Communications 
        /// Layer such as a legacy Class 1 tag, the value 0x00000000, must be used.</param>
        private void RfidKill(
            int timeout,
            int power,
            Select select,
            Password password)
        {
            if (password == null) 
                return;

            byte[] data = 
                RfidPrepareStandardParameters(timeout, power, select, password);

            communicationQueue.SendCommand(Command.RFIDKill, data);
	
        }
        /// <summary>
        /// Gives the ability to inform the Handheld about RF leakage you are pumping into the air. When the
        /// handheld receives this command it is able to perform a number of measurements which
        /// can allow reading of tags in spite of the RF noise. 
        /// </summary>
        /// <param name="enabled">True when enabled, false when disabled</param>
        /// <param name="antenna">Set the antenna of the Handheld on which the local CW noise is detected</param>
        public void RfidSetCWSignal(bool enabled, int antenna)
        {
            byte[] data = new byte[2];
            data[0] = enabled ? (byte)1 : (byte)0;
            data[1] = antenna == 0 ? (byte)0 : (byte)1;
            communicationQueue.SendCommand(Command.RFIDSetCWSignal, data);
        }

        #endregion RFID

        #region barcode
        //--------------------
        // barcode
        public Boolean BarcodeHasReader()
        {
            return true;
        }

        public void BarcodeSetStatusForType(BarcodeType barcodeType, Boolean enabled)
        {
            byte[] newData = new byte[2];
            newData[0] = (byte)barcodeType;
            newData[1] = (byte)(enabled ? 1 : 0);

            communicationQueue.SendCommand(Command.BarcodeSetType, newData);
        }

        /// <summary>
        /// Sets a timeout for how long the barcode reader will stay active, trying to decode a barcode. 
        /// </summary>
        /// <param name="duration">The duration to wait in seconds.</param>
        public void BarcodeTryDecode(int duration)
        {
            byte[] newData = new byte[1];
            newData[0] = (byte)(duration * 10);
            communicationQueue.SendCommand(Command.BarcodeTryDecode, newData);
        }

        #endregion barcode

        #region nfc
        // NFC
        public void NfcTryToReadCard()
        {
            communicationQueue.SendCommand(Command.NFCTryToReadCard, new byte[0]);
        }
        #endregion nfc

        #region private fields

        private const int maximumInventoryTimeout = 1000;
        private const int maximumPower = 23;
        private const int minimumPower = 10;

        private ICommunicationPort port;
        private ICommunicationQueue communicationQueue;
        private IConnectionState connectionState;

        private RfidRegion currentRegion;

        private bool connectionStateEnabled;

        private bool disposed;

        private DeviceInfo DeviceInfo { get; set; }
        #endregion private fields

        #region Enums
        //---------------------------
        // Enumerations
        //

        /// <summary>
        /// The commands supported by this class.
        /// </summary>
        public enum Command
        {
            // General
            GeneralGetBatteryPercentage = 0x01,
            GeneralGetDeviceDetails = 0x02,
            GeneralDisconnect = 0x03,

            // RFID Module
            RFIDSetParameter = 0x21,
            RFIDGetParameter = 0x22,
            RFIDReadEPC = 0x23,
            RFIDReadData = 0x24,
            RFIDWrite = 0x25,
            RFIDLock = 0x26,
            RFIDKill = 0x27,
            RFIDSetRegion = 0x28,
            RFIDSetEPCParameters = 0x29,
            RFIDSetCWSignal = 0x2A,
            RFIDSetFrequencyHopTable = 0x2B,
            RFIDGetSupportedRegions = 0x2C,
            RFIDWriteEPC = 0x2D,

            // Barcode Module
            BarcodeSetType = 0x31,
            BarcodeTryDecode = 0x32,

            // UI
            UILedSetStatusLed = 0x41,
            UIBeeperTune = 0x42,
            UIVibrationVibrate = 0x43,
            UIVibrationTune = 0x44,

            // NFC Module
            NFCTryToReadCard = 0x51
        }

        private enum Error
        {
            Crc = 0x00,
            WrongNumberOfBytes = 0x01,
            RfidAnalogFrontendNotEnabled = 0x21,
            RfidTemperatureExceedLimits = 0x22,
            RfidHighReturnLoss = 0x23,
            RfidBusy = 0x24,
            BarcodeNotAvailable = 0x31,
        }

        public enum Response
        {
            Error = 0xFF,
            GeneralBatteryPercentage = 0x81,
            GeneralDeviceDetails = 0x82,
            GeneralLowBattery = 0x83,
            GeneralEmptyBattery = 0x84,
            GeneralDeviceCharging = 0x85,
            RfidTagCount = 0xA1,
            RfidTags = 0xA2,
            RfidReadData = 0xA3,
            RfidWrite = 0xA4,
            RfidSupportedRegions = 0xA5,
            RFIDWriteEPC = 0xA6,
            BarcodeBarcodeRead = 0xB1,
            BarcodeNothingRead = 0xB2,
            UIButtonPush = 0xC1,
            UIAccelerometerShake = 0xC2,
            NfcNoCardFound = 0xD1,
            NfcCardFound = 0xD2
        }

        private enum RfidEpcParameters
        {
            Session,
            Target,
            MValue,
            QValue
        }

        private enum RfidEpcPasswordType
        {
            Kill,
            Access
        }

        [Flags]
        private enum RfidFlag
        {
            /// <summary>
            /// Used to select a subpopulation of the Tags before the inventory is started. If the option is
            /// set to 0x00, the Handheld initiates Query/QueryRep operations to read UII Numbers from
            /// the Tags. If the option is set to 0x01, the Handheld initiates F_Select with MODIFY_OR_INVERT
            /// operation (with F as the flag for “in inventoried state”) and then performs a Query using the
            /// flag. The Handheld performs all EPC Inventory according to EPC C1G2 switching range
            /// specification and the specified flags.
            /// </summary>
            Select = 1,
            SelectInvert = 2,

            /// <summary>
            /// If the Password value is 0x00000000, the Handheld shall use the EPC physical
            /// layer for communication.
            /// </summary>
            Password = 16
        }

        private enum RFIDLock : int
        {
            KillPasswordReadWrite = 0x200,
            KillPasswordPermanent = 0x100,
            AccessPasswordReadWrite = 0x080,
            AccessPasswordPermanent = 0x040,
            EpcMemoryReadWrite = 0x020,
            EpcMemoryPermanent = 0x010,
            TidMemoryReadWrite = 0x008,
            TidMemoryPermanent = 0x004,
            UserMemoryReadWrite = 0x002,
            UserMemoryPermanent = 0x001
        }

        private enum RFIDWriteEPCResult
        {
            RFIDWriteEPCResultNoTagsInField = 0x00,
            RFIDWriteEPCResultTooMuchTagsInField = 0x01,
            RFIDWriteEPCResultWriteToTagFailed = 0x02,
            RFIDWriteEPCResultWriteSuccess = 0x03,
        }
        #endregion Enums
    }
}
