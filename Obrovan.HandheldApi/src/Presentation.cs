/*
 * Sits between the application and an ISession that talks to the device. Public Action and Rfid
 * methods store read parameters, then either call the session or fire PresentationContext
 * triggers. Session events come back into private handlers that update tag lists, move the context
 * on and raise this class's public events. Members that touch shared state hold presentationSync,
 * which is reentrant, so they may call each other while holding it. After Dispose, the disposed
 * flag turns those handlers, timer callbacks and actions into no-ops.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Obrovan.EPC.TDT;

namespace Obrovan.HandheldApi
{
    internal sealed partial class Presentation : IPresentationActions, IDisposable
    {
        /// <summary>
        /// This must match the start of state names used by PresentationContext;
        /// SessionRfidFinishDownloadTags compares them with an ordinal StartsWith to decide whether
        /// to play the short tune.
        /// </summary>
        private const string INVENTORY_PREFIX = "MainMap.RFIDInventory";
        /// <summary>
        /// SessionRfidReadData makes the same prefix test; TID bytes are decoded only in states
        /// whose name starts with this text.
        /// </summary>
        private const string READ_DETAILED_TAG_INFORMATION_PREFIX = "MainMap.RFIDReadDetailedTagInformation";

        /// <summary>
        /// The context is built in the constructor with this instance; most session events and
        /// timer ticks end as one of its triggers.
        /// </summary>
        private PresentationContext presentationContext;

        /// <summary>
        /// The selection is passed to RfidReadEpcs and RfidReadData, where null means no selection;
        /// the inventory, monitor, single-read and select methods set it.
        /// </summary>
        private Select rfidCurrentSelect;
        /// <summary>
        /// The password is passed to RfidReadData; RfidReadTag sets it to null.
        /// </summary>
        private Password rfidCurrentPassword;
        private EpcCode rfidEPCToWrite;

        /// <summary>
        /// These hold the type list and decode duration from the last BarcodeRead; the flag records
        /// that the scanner types have already been set up.
        /// </summary>
        private Collection<BarcodeType> barcodeCurrentTypes;
        private int barcodeCurrentDuration;
        private bool barcodeTypesInitialized;

        /// <summary>
        /// Memory bank, start word and word count for ActionRfidReadDetailedTagInformation;
        /// RfidReadTag sets them to Tid, 0 and 2.
        /// </summary>
        private RfidEpcMemoryBank rfidReadDataMemoryBank;
        private int rfidReadDataAddressInWords;
        private int rfidReadDataLengthInWords;

        /// <summary>
        /// rfidOnTime is the on-time for every EPC and data read, 500 by default and changed by
        /// ActionRfidSetTimeout; readPower is the power given to EPC reads.
        /// </summary>
        private int readPower;
        private int rfidOffTime;
        private int rfidOnTime;

        /// <summary>
        /// EPC codes already reported for the active inventory buffer; this is the same object as
        /// that buffer's entry in inventoryTagsDictionary, so clearing one clears the other.
        /// </summary>
        private Collection<EpcCode> inventoryTags;
        /// <summary>
        /// Inventory buffers by name, created and selected by localRfidSetBuffer.
        /// </summary>
        private Dictionary<string, Collection<EpcCode>> inventoryTagsDictionary;
        /// <summary>
        /// Every distinct observation of the current read cycle, cleared at the start of each
        /// ActionRfidReadEpc.
        /// </summary>
        private Collection<EpcObservation> singleTags;
        /// <summary>
        /// Observations from the current cycle whose code was new to the active buffer; this list
        /// is the source of OnReadRFIDTagsFiltered.
        /// </summary>
        private Collection<EpcObservation> singleTagsFiltered;

        /// <summary>
        /// The timer is created on connect and disposed on disconnect and in Dispose.
        /// </summary>
        private SyncTimer batteryPercentageTimer;

        private ISession session;
        /// <summary>
        /// Session handlers, timer callbacks and public methods all lock this object before
        /// touching the fields here.
        /// </summary>
        private object presentationSync;
        /// <summary>
        /// Dispose sets the flag once and nothing clears it; locked members check it before doing
        /// any work.
        /// </summary>
        private bool disposed;

        /// <summary>
        /// At most one SyncTimer is held per PresentationTimerMethod, since Add rejects a second
        /// entry for the same key.
        /// </summary>
        private Dictionary<PresentationTimerMethod, SyncTimer> timers;

        /// <summary>
        /// The name is stored by ActionLogTimedEvent and is null when no timed event is open.
        /// </summary>
        private string currentTimedEvent;

        /// <summary>
        /// RfidInventoryReset sets changeSession; RfidInventoryStart and ActionRfidSwitchSession
        /// clear it. currentSession is the last RfidEpcSession given to ActionRfidSetSession,
        /// stored as an int.
        /// </summary>
        private bool changeSession;
        private int currentSession;

        public event EventHandler<EventArgs> OnClearInventory;
        public event EventHandler<ReceiveBatteryPercentageEventArgs> OnReceiveBatteryPercentage;
        public event EventHandler<EventArgs> OnLowBatteryWarning;
        public event EventHandler<EventArgs> OnEmptyBatteryStatus;
        public event EventHandler<EventArgs> OnChargingStatus;
        /// <summary>
        /// OnReadRFIDTag fires once per new code, as soon as it is read; OnReadRFIDTagsFiltered and
        /// OnReadRFIDTags fire at the end of the cycle with the new list and the full list.
        /// </summary>
        public event EventHandler<ReadRfidTagEventArgs> OnReadRFIDTag;
        public event EventHandler<ReadRfidTagsEventArgs> OnReadRFIDTags;
        public event EventHandler<ReadRfidTagsFilteredEventArgs> OnReadRFIDTagsFiltered;
        public event EventHandler<ReadDetailedTagInformationEventArgs> OnReadDetailedTagInformation;
        public event EventHandler<ReadBarcodeEventArgs> OnReadBarcode;
        public event EventHandler<EventArgs> OnNotReadBarcode;
        public event EventHandler<EventArgs> OnPushButton;
        public event EventHandler<EventArgs> OnShake;
        public event EventHandler<ReadNfcCardEventArgs> OnReadNFCCard;
        public event EventHandler<EventArgs> OnIsDisconnected;
        public event EventHandler<EventArgs> OnFinishSingleRead;
        public event EventHandler<EventArgs> OnContinue;
        public event EventHandler<EventArgs> OnPause;
        public event EventHandler<EventArgs> OnFailWriteEpcMultipleRead;
        public event EventHandler<EventArgs> OnFailWriteEpcZeroRead;
        public event EventHandler<EventArgs> OnFailWriteEpcWriteFailed;
        public event EventHandler<EventArgs> OnFailWriteEpcVerificationFailed;
        public event EventHandler<EventArgs> OnSucceedWriteEPC;
        public event EventHandler<EventArgs> OnConnect;
        public event EventHandler<EventArgs> OnDisconnect;
        public event EventHandler<ReceiveSupportedRegionsEventArgs> OnReceiveSupportedRegions;


        /// <summary>
        /// The constructor sets these defaults: rfidOnTime 500, rfidOffTime 0, beeper and vibration
        /// on, and barcode types not yet set up.
        /// </summary>
        public Presentation(ISession session)
        {
            this.session = session;

            this.presentationSync = new object();

            this.SubscribeToSessionEvents();

            this.presentationContext = new PresentationContext(this);

            this.inventoryTagsDictionary = new Dictionary<string, Collection<EpcCode>>();
            this.inventoryTags = new Collection<EpcCode>();
            this.singleTags = new Collection<EpcObservation>();
            this.singleTagsFiltered = new Collection<EpcObservation>();

            this.timers = new Dictionary<PresentationTimerMethod, SyncTimer>();
            this.rfidOffTime = 0;
            this.rfidOnTime = 500;

            this.BeeperEnabled = true;
            this.VibrationEnabled = true;
            this.barcodeTypesInitialized = false;
        }


        /// <summary>
        /// The finalizer goes through Dispose, which detaches from the session and disposes the
        /// timers; if Dispose already ran, the disposed flag makes this call return at once.
        /// </summary>
        ~Presentation()
        {
            Dispose();
        }

        /// <summary>
        /// Subscribe to the session events
        /// </summary>
        private void SubscribeToSessionEvents()
        {
            // Each += here has a matching -= in UnsubscribefromSessionEvents. A subscription added
            // here without its removal would leave the session holding a delegate to this instance
            // after Dispose.
            session.OnSessionHandheldConnect += this.SessionHandheldConnect;
            session.OnSessionHandheldDisconnect += this.SessionHandheldDisconnect;
            session.OnSessionHandheldReceiveBatteryPercentage += this.SessionHandheldReceiveBatteryPercentage;
            session.OnSessionHandheldReceiveLowBatteryWarning += this.SessionHandheldReceiveLowBatteryWarning;
            session.OnSessionHandheldReceiveEmptyBatteryStatus += this.SessionHandheldReceiveEmptyBatteryStatus;
            session.OnSessionHandheldReceiveChargingStatus += this.SessionHandheldReceiveChargingStatus;
            session.OnSessionHandheldReceiveError += this.SessionHandheldReceiveError;

            session.OnSessionRfidReadTag += this.SessionRfidReadTag;
            session.OnSessionRfidReadData += this.SessionRfidReadData;
            session.OnSessionRfidFinishReadCycle += this.SessionRfidFinishDownloadTags;
            session.OnSessionRfidFailButTagsAvailable += this.SessionRfidFailButTagsAvailable;
            session.OnSessionRfidWriteDataMoreTagsAvailable += this.SessionRfidWriteDataMoreTagsAvailable;
            session.OnSessionRfidWriteNoTagsInField += this.SessionRfidWriteNoTagsInField;
            session.OnSessionRfidWriteTooMuchTagsInField += this.SessionRfidWriteTooMuchTagsInField;
            session.OnSessionRfidWriteToTagFailed += this.SessionRfidWriteToTagFailed;
            session.OnSessionRfidWriteSuccess += this.SessionRfidWriteSuccessful;
            session.OnSessionRfidReceiveSupportedRegions += this.SessionRfidReceiveSupportedRegions;

            session.OnSessionBarcodeRead += this.SessionBarcodeReadBarcode;
            session.OnSessionBarcodeNotRead += this.SessionBarcodeFailReadingBarcode;

            session.OnSessionUIPushButton += this.SessionUIPushButton;
            session.OnSessionUIShake += this.SessionUIShake;

            session.OnSessionNfcCardNotFound += this.SessionNfcNotFoundACard;
            session.OnSessionNfcCardRead += this.SessionNfcReadCard;
        }


        /// <summary>
        /// Unsubscribe from session events
        /// </summary>
        private void UnsubscribefromSessionEvents()
        {
            // This must mirror SubscribeToSessionEvents handler for handler; Dispose calls it
            // after setting disposed.
            session.OnSessionHandheldConnect -= this.SessionHandheldConnect;
            session.OnSessionHandheldDisconnect -= this.SessionHandheldDisconnect;
            session.OnSessionHandheldReceiveBatteryPercentage -= this.SessionHandheldReceiveBatteryPercentage;
            session.OnSessionHandheldReceiveLowBatteryWarning -= this.SessionHandheldReceiveLowBatteryWarning;
            session.OnSessionHandheldReceiveEmptyBatteryStatus -= this.SessionHandheldReceiveEmptyBatteryStatus;
            session.OnSessionHandheldReceiveChargingStatus -= this.SessionHandheldReceiveChargingStatus;
            session.OnSessionHandheldReceiveError -= this.SessionHandheldReceiveError;

            session.OnSessionRfidReadTag -= this.SessionRfidReadTag;
            session.OnSessionRfidReadData -= this.SessionRfidReadData;
            session.OnSessionRfidFinishReadCycle -= this.SessionRfidFinishDownloadTags;
            session.OnSessionRfidFailButTagsAvailable -= this.SessionRfidFailButTagsAvailable;
            session.OnSessionRfidWriteDataMoreTagsAvailable -= this.SessionRfidWriteDataMoreTagsAvailable;
            session.OnSessionRfidWriteNoTagsInField -= this.SessionRfidWriteNoTagsInField;
            session.OnSessionRfidWriteTooMuchTagsInField -= this.SessionRfidWriteTooMuchTagsInField;
            session.OnSessionRfidWriteToTagFailed -= this.SessionRfidWriteToTagFailed;
            session.OnSessionRfidWriteSuccess -= this.SessionRfidWriteSuccessful;
            session.OnSessionRfidReceiveSupportedRegions -= this.SessionRfidReceiveSupportedRegions;

            session.OnSessionBarcodeRead -= this.SessionBarcodeReadBarcode;
            session.OnSessionBarcodeNotRead -= this.SessionBarcodeFailReadingBarcode;

            session.OnSessionUIPushButton -= this.SessionUIPushButton;
            session.OnSessionUIShake -= this.SessionUIShake;
            session.OnSessionNfcCardNotFound -= this.SessionNfcNotFoundACard;
            session.OnSessionNfcCardRead -= this.SessionNfcReadCard;
        }
    }
}
