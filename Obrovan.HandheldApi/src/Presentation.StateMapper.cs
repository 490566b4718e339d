/*
 * Runs the handheld's presentation logic as a state machine. Each public event method on
 * PresentationContext stores its own name as the current transition, calls the matching virtual
 * handler on the current state, then resets the name. The states are shared static objects in
 * MainMap that hold no per-device data, so each handler works on the context it is given and calls
 * the Action and Do methods of that context's Owner. A transition with actions runs the old
 * state's Exit, clears the state, runs the actions, and in a finally block installs the target
 * state and runs its Entry. Because of that finally block, the target is reached even if an action
 * throws. Entry and Exit pairs start and stop the owner's timers, whose expiry comes back in as
 * the timer events, and the context starts in Disconnected, which only the connected event leaves.
 */
#pragma warning disable 1591

namespace Obrovan.HandheldApi
{
	using System;
	using statemap;

	[Serializable]
	internal sealed class PresentationContext: statemap.FSMContext
	{
		/// <summary>
		/// Raised by the State setter on every assignment, including assignments that put back the
		/// same state. It is not raised for the initial Disconnected state, because the constructor
		/// writes the field directly.
		/// </summary>
		public event EventHandler StateChanged;
		//---------------------------------------------------------------
		// Member methods.
		//

		internal PresentationContext(Presentation owner)
		{
			// The owner must be stored before Disconnected.Entry runs, because that Entry calls
			// the owner to end any current timed log event.
			_owner = owner;
			// Writing the field instead of the State property skips StateChanged. No subscriber
			// can be attached while the constructor is still running in any case.
			_state = MainMap.Disconnected;
			MainMap.Disconnected.Entry(this);

			return;
		}

		/// <summary>
		/// Every event method follows the same three steps. It stores the transition name so that
		/// Default can report it, dispatches through State, then resets the name to empty. State
		/// throws StateUndefinedException if called while another transition's actions run after
		/// ClearState, because no state is set then.
		/// </summary>
		public void barcodeReadFail()
		{
			_transition = "barcodeReadFail";
			State.barcodeReadFail(this);
			_transition = "";
			return;
		}

		/// <summary>
		/// The shared default handler reacts to this in every state except Disconnected. It moves
		/// to BarcodeReadWait, running the current state's Exit first.
		/// </summary>
		public void barcodeReadStart()
		{
			_transition = "barcodeReadStart";
			State.barcodeReadStart(this);
			_transition = "";
			return;
		}

		/// <summary>
		/// Only BarcodeReadStart reacts to a barcode result. In any other state the event reaches a
		/// Default override and is dropped.
		/// </summary>
		public void barcodeReadSuccess()
		{
			_transition = "barcodeReadSuccess";
			State.barcodeReadSuccess(this);
			_transition = "";
			return;
		}

		/// <summary>
		/// Only Disconnected handles connected. In every other state it is dropped, so a repeated
		/// connect does not run the connect and configure actions again.
		/// </summary>
		public void connected()
		{
			_transition = "connected";
			State.connected(this);
			_transition = "";
			return;
		}

		/// <summary>
		/// Disconnected ignores this event. Every other state runs its Exit, so its timers stop,
		/// and then moves to Disconnected.
		/// </summary>
		public void disconnected()
		{
			_transition = "disconnected";
			State.disconnected(this);
			_transition = "";
			return;
		}

		/// <summary>
		/// From any state other than Disconnected, this returns to Connected without running any
		/// actions. The current state's Exit still runs, so a running read or retry timer is
		/// stopped.
		/// </summary>
		public void handheldStop()
		{
			_transition = "handheldStop";
			State.handheldStop(this);
			_transition = "";
			return;
		}

		/// <summary>
		/// Card results are handled only in NFCRead. A result that arrives after the machine has
		/// left that state is dropped.
		/// </summary>
		public void nfcCardFound()
		{
			_transition = "nfcCardFound";
			State.nfcCardFound(this);
			_transition = "";
			return;
		}

		public void nfcNoCardFound()
		{
			_transition = "nfcNoCardFound";
			State.nfcNoCardFound(this);
			_transition = "";
			return;
		}

		/// <summary>
		/// Delivered when the timer armed by NFCRead.Entry runs out before a card result arrives.
		/// </summary>
		public void nfcReadErrorTimer()
		{
			_transition = "nfcReadErrorTimer";
			State.nfcReadErrorTimer(this);
			_transition = "";
			return;
		}

		/// <summary>
		/// Delivered by the retry timer that NFCReadIdle.Entry arms.
		/// </summary>
		public void nfcReadRetry()
		{
			_transition = "nfcReadRetry";
			State.nfcReadRetry(this);
			_transition = "";
			return;
		}

		public void nfcReadStart()
		{
			_transition = "nfcReadStart";
			State.nfcReadStart(this);
			_transition = "";
			return;
		}

		/// <summary>
		/// The four rfidAction events are handled only in RFIDReadDetailedTagInformationStart,
		/// where they report the outcome of the detailed read.
		/// </summary>
		public void rfidActionFail()
		{
			_transition = "rfidActionFail";
			State.rfidActionFail(this);
			_transition = "";
			return;
		}

		public void rfidActionFailMoreTags()
		{
			_transition = "rfidActionFailMoreTags";
			State.rfidActionFailMoreTags(this);
			_transition = "";
			return;
		}

		public void rfidActionSuccess()
		{
			_transition = "rfidActionSuccess";
			State.rfidActionSuccess(this);
			_transition = "";
			return;
		}

		public void rfidActionSuccessMoreTags()
		{
			_transition = "rfidActionSuccessMoreTags";
			State.rfidActionSuccessMoreTags(this);
			_transition = "";
			return;
		}

		/// <summary>
		/// Moves a waiting inventory into reading. Unlike a button press in the same state, it does
		/// not call the owner's DoContinue.
		/// </summary>
		public void rfidInventoryContinue()
		{
			_transition = "rfidInventoryContinue";
			State.rfidInventoryContinue(this);
			_transition = "";
			return;
		}

		/// <summary>
		/// Delivered when the idle timer runs out. RFIDInventoryIdle.Entry arms that timer with the
		/// owner's RFIDOffTime.
		/// </summary>
		public void rfidInventoryIdleTimer()
		{
			_transition = "rfidInventoryIdleTimer";
			State.rfidInventoryIdleTimer(this);
			_transition = "";
			return;
		}

		public void rfidInventoryLowPowerStart()
		{
			_transition = "rfidInventoryLowPowerStart";
			State.rfidInventoryLowPowerStart(this);
			_transition = "";
			return;
		}

		public void rfidInventoryPause()
		{
			_transition = "rfidInventoryPause";
			State.rfidInventoryPause(this);
			_transition = "";
			return;
		}

		public void rfidInventoryReadErrorTimer()
		{
			_transition = "rfidInventoryReadErrorTimer";
			State.rfidInventoryReadErrorTimer(this);
			_transition = "";
			return;
		}

		/// <summary>
		/// highVolume is passed through to the state handler. The shared start handler uses it to
		/// pick Session2 over Session1 and to choose the logged event name.
		/// </summary>
		public void rfidInventoryStart(bool highVolume)
		{
			_transition = "rfidInventoryStart";
			State.rfidInventoryStart(this,highVolume);
			_transition = "";
			return;
		}

		public void rfidMonitorContinue()
		{
			_transition = "rfidMonitorContinue";
			State.rfidMonitorContinue(this);
			_transition = "";
			return;
		}

		public void rfidMonitorIdleTimer()
		{
			_transition = "rfidMonitorIdleTimer";
			State.rfidMonitorIdleTimer(this);
			_transition = "";
			return;
		}

		public void rfidMonitorPause()
		{
			_transition = "rfidMonitorPause";
			State.rfidMonitorPause(this);
			_transition = "";
			return;
		}

		public void rfidMonitorReadErrorTimer()
		{
			_transition = "rfidMonitorReadErrorTimer";
			State.rfidMonitorReadErrorTimer(this);
			_transition = "";
			return;
		}

		public void rfidMonitorStart()
		{
			_transition = "rfidMonitorStart";
			State.rfidMonitorStart(this);
			_transition = "";
			return;
		}

		/// <summary>
		/// No MainMap state handles this event. Disconnected ignores it explicitly, and every other
		/// state drops it through its Default override.
		/// </summary>
		public void rfidReadDataStart()
		{
			_transition = "rfidReadDataStart";
			State.rfidReadDataStart(this);
			_transition = "";
			return;
		}

		public void rfidReadDetailedTagInformationStart()
		{
			_transition = "rfidReadDetailedTagInformationStart";
			State.rfidReadDetailedTagInformationStart(this);
			_transition = "";
			return;
		}

		/// <summary>
		/// A finished read moves inventory and monitor reading into their idle states. A single
		/// read instead waits for the Zero or MoreThanZero variants.
		/// </summary>
		public void rfidReadFinished()
		{
			_transition = "rfidReadFinished";
			State.rfidReadFinished(this);
			_transition = "";
			return;
		}

		/// <summary>
		/// The shared default swallows this event and rfidReadFinishedZero, so only
		/// RFIDSingleReadRead reacts to either of them.
		/// </summary>
		public void rfidReadFinishedMoreThanZero()
		{
			_transition = "rfidReadFinishedMoreThanZero";
			State.rfidReadFinishedMoreThanZero(this);
			_transition = "";
			return;
		}

		public void rfidReadFinishedZero()
		{
			_transition = "rfidReadFinishedZero";
			State.rfidReadFinishedZero(this);
			_transition = "";
			return;
		}

		/// <summary>
		/// Delivered by the timer that RFIDSingleReadRead.Entry arms.
		/// </summary>
		public void rfidSingleReadReadErrorTimer()
		{
			_transition = "rfidSingleReadReadErrorTimer";
			State.rfidSingleReadReadErrorTimer(this);
			_transition = "";
			return;
		}

		public void rfidSingleReadStart()
		{
			_transition = "rfidSingleReadStart";
			State.rfidSingleReadStart(this);
			_transition = "";
			return;
		}

		/// <summary>
		/// The four write outcome events are handled only in RFIDWriteEPCWrite.
		/// </summary>
		public void rfidWriteEPCNoTagsInField()
		{
			_transition = "rfidWriteEPCNoTagsInField";
			State.rfidWriteEPCNoTagsInField(this);
			_transition = "";
			return;
		}

		public void rfidWriteEPCStart()
		{
			_transition = "rfidWriteEPCStart";
			State.rfidWriteEPCStart(this);
			_transition = "";
			return;
		}

		public void rfidWriteEPCTooMuchTagsInField()
		{
			_transition = "rfidWriteEPCTooMuchTagsInField";
			State.rfidWriteEPCTooMuchTagsInField(this);
			_transition = "";
			return;
		}

		public void rfidWriteEPCWriteSuccessful()
		{
			_transition = "rfidWriteEPCWriteSuccessful";
			State.rfidWriteEPCWriteSuccessful(this);
			_transition = "";
			return;
		}

		public void rfidWriteEPCWriteToTagFailed()
		{
			_transition = "rfidWriteEPCWriteToTagFailed";
			State.rfidWriteEPCWriteToTagFailed(this);
			_transition = "";
			return;
		}

		/// <summary>
		/// What a button press does depends on the state. In wait and read states it starts, pauses
		/// or triggers reading. In states without their own handler it calls the owner's
		/// DoPushButton and keeps the same state.
		/// </summary>
		public void uiButtonPushed()
		{
			_transition = "uiButtonPushed";
			State.uiButtonPushed(this);
			_transition = "";
			return;
		}

		/// <summary>
		/// The getter throws while no state is set, as between ClearState and the finally block of
		/// a transition. The cast holds because only PresentationState values are ever stored in
		/// the field.
		/// </summary>
		public PresentationState State
		{
			get
			{
				if (_state == null)
				{
					throw (new StateUndefinedException());
				}
				return ((PresentationState) _state);
			}
			set
			{
				// Every assignment raises StateChanged, even when the value does not change, as in
				// the shared uiButtonPushed handler.
				_state = value;
				if (StateChanged != null)
					StateChanged(this, EventArgs.Empty);
			}
		}

		internal Presentation Owner
		{
			get {return (_owner);}
			set {_owner = value;}
		}

		/// <summary>
		/// This field is excluded from serialization, so a deserialized context has a null owner
		/// until Owner is assigned. Entry, Exit and most handlers call into the owner.
		/// </summary>
		[NonSerialized]
		private Presentation _owner;

		//---------------------------------------------------------------
		// Inner classes.
		//

		public abstract class PresentationState: statemap.State
		{
			//-----------------------------------------------------------
			// Member methods.
			//

			#pragma warning disable 1591

			internal PresentationState(String name, int id)
			:base(name, id)
			{}
			/// <summary>
			/// Entry and Exit do nothing by default. States override them to arm and stop the
			/// timers and to start the reads that belong to the state.
			/// </summary>
			protected internal virtual void Entry(PresentationContext context) { }
			protected internal virtual void Exit(PresentationContext context) { }

			/// <summary>
			/// Every event handler in this base class falls back to Default, so a concrete state
			/// overrides only the events it reacts to.
			/// </summary>
			protected internal virtual void barcodeReadFail(PresentationContext context)
			{
				Default(context);
			}
			protected internal virtual void barcodeReadStart(PresentationContext context)
			{
				Default(context);
			}
			protected internal virtual void barcodeReadSuccess(PresentationContext context)
			{
				Default(context);
			}
			protected internal virtual void connected(PresentationContext context)
			{
				Default(context);
			}
			protected internal virtual void disconnected(PresentationContext context)
			{
				Default(context);
			}
			protected internal virtual void handheldStop(PresentationContext context)
			{
				Default(context);
			}
			protected internal virtual void nfcCardFound(PresentationContext context)
			{
				Default(context);
			}
			protected internal virtual void nfcNoCardFound(PresentationContext context)
			{
				Default(context);
			}
			protected internal virtual void nfcReadErrorTimer(PresentationContext context)
			{
				Default(context);
			}
			protected internal virtual void nfcReadRetry(PresentationContext context)
			{
				Default(context);
			}
			protected internal virtual void nfcReadStart(PresentationContext context)
			{
				Default(context);
			}
			protected internal virtual void rfidActionFail(PresentationContext context)
			{
				Default(context);
			}
			protected internal virtual void rfidActionFailMoreTags(PresentationContext context)
			{
				Default(context);
			}
			protected internal virtual void rfidActionSuccess(PresentationContext context)
			{
				Default(context);
			}
			protected internal virtual void rfidActionSuccessMoreTags(PresentationContext context)
			{
				Default(context);
			}
			protected internal virtual void rfidInventoryContinue(PresentationContext context)
			{
				Default(context);
			}
			protected internal virtual void rfidInventoryIdleTimer(PresentationContext context)
			{
				Default(context);
			}
			protected internal virtual void rfidInventoryLowPowerStart(PresentationContext context)
			{
				Default(context);
			}
			protected internal virtual void rfidInventoryPause(PresentationContext context)
			{
				Default(context);
			}
			protected internal virtual void rfidInventoryReadErrorTimer(PresentationContext context)
			{
				Default(context);
			}
			protected internal virtual void rfidInventoryStart(PresentationContext context,bool highVolume)
			{
				Default(context);
			}
			protected internal virtual void rfidMonitorContinue(PresentationContext context)
			{
				Default(context);
			}
			protected internal virtual void rfidMonitorIdleTimer(PresentationContext context)
			{
				Default(context);
			}
			protected internal virtual void rfidMonitorPause(PresentationContext context)
			{
				Default(context);
			}
			protected internal virtual void rfidMonitorReadErrorTimer(PresentationContext context)
			{
				Default(context);
			}
			protected internal virtual void rfidMonitorStart(PresentationContext context)
			{
				Default(context);
			}
			protected internal virtual void rfidReadDataStart(PresentationContext context)
			{
				Default(context);
			}
			protected internal virtual void rfidReadDetailedTagInformationStart(PresentationContext context)
			{
				Default(context);
			}
			protected internal virtual void rfidReadFinished(PresentationContext context)
			{
				Default(context);
			}
			protected internal virtual void rfidReadFinishedMoreThanZero(PresentationContext context)
			{
				Default(context);
			}
			protected internal virtual void rfidReadFinishedZero(PresentationContext context)
			{
				Default(context);
			}
			protected internal virtual void rfidSingleReadReadErrorTimer(PresentationContext context)
			{
				Default(context);
			}
			protected internal virtual void rfidSingleReadStart(PresentationContext context)
			{
				Default(context);
			}
			protected internal virtual void rfidWriteEPCNoTagsInField(PresentationContext context)
			{
				Default(context);
			}
			protected internal virtual void rfidWriteEPCStart(PresentationContext context)
			{
				Default(context);
			}
			protected internal virtual void rfidWriteEPCTooMuchTagsInField(PresentationContext context)
			{
				Default(context);
			}
			protected internal virtual void rfidWriteEPCWriteSuccessful(PresentationContext context)
			{
				Default(context);
			}
			protected internal virtual void rfidWriteEPCWriteToTagFailed(PresentationContext context)
			{
				Default(context);
			}
			protected internal virtual void uiButtonPushed(PresentationContext context)
			{
				Default(context);
			}

			/// <summary>
			/// Throws TransitionUndefinedException naming the state and the transition stored by
			/// the event method. MainMap_Default and each of its subclasses override Default to
			/// return quietly, so no MainMap state ever reaches this throw.
			/// </summary>
			protected internal virtual void Default(PresentationContext context)
			{
				throw (new statemap.TransitionUndefinedException(
					"State: " +
					context.State.Name +
					", Transition: " +
					context.GetTransition()));
			}
		}

		/// <summary>
		/// Holds one shared instance of each state. The context stores only a reference to the
		/// current instance, so one set of objects serves every context. Ids run from 0 to 17, with
		/// -1 for the default.
		/// </summary>
		internal abstract class MainMap
		{
			#pragma warning disable 1591

			[NonSerialized]
			private static readonly MainMap_Default Default = new MainMap_Default("MainMap.Default", -1);
			[NonSerialized]
			internal static readonly MainMap_Default.MainMap_Disconnected Disconnected = new MainMap_Default.MainMap_Disconnected("MainMap.Disconnected", 0);
			[NonSerialized]
			internal static readonly MainMap_Default.MainMap_Connected Connected = new MainMap_Default.MainMap_Connected("MainMap.Connected", 1);
			[NonSerialized]
			internal static readonly MainMap_Default.MainMap_NFCRead NFCRead = new MainMap_Default.MainMap_NFCRead("MainMap.NFCRead", 2);
			[NonSerialized]
			internal static readonly MainMap_Default.MainMap_NFCReadIdle NFCReadIdle = new MainMap_Default.MainMap_NFCReadIdle("MainMap.NFCReadIdle", 3);
			[NonSerialized]
			internal static readonly MainMap_Default.MainMap_RFIDSingleReadWait RFIDSingleReadWait = new MainMap_Default.MainMap_RFIDSingleReadWait("MainMap.RFIDSingleReadWait", 4);
			[NonSerialized]
			internal static readonly MainMap_Default.MainMap_RFIDSingleReadRead RFIDSingleReadRead = new MainMap_Default.MainMap_RFIDSingleReadRead("MainMap.RFIDSingleReadRead", 5);
			[NonSerialized]
			internal static readonly MainMap_Default.MainMap_RFIDInventoryWait RFIDInventoryWait = new MainMap_Default.MainMap_RFIDInventoryWait("MainMap.RFIDInventoryWait", 6);
			[NonSerialized]
			internal static readonly MainMap_Default.MainMap_RFIDInventoryRead RFIDInventoryRead = new MainMap_Default.MainMap_RFIDInventoryRead("MainMap.RFIDInventoryRead", 7);
			[NonSerialized]
			internal static readonly MainMap_Default.MainMap_RFIDInventoryIdle RFIDInventoryIdle = new MainMap_Default.MainMap_RFIDInventoryIdle("MainMap.RFIDInventoryIdle", 8);
			[NonSerialized]
			internal static readonly MainMap_Default.MainMap_RFIDMonitorWait RFIDMonitorWait = new MainMap_Default.MainMap_RFIDMonitorWait("MainMap.RFIDMonitorWait", 9);
			[NonSerialized]
			internal static readonly MainMap_Default.MainMap_RFIDMonitorRead RFIDMonitorRead = new MainMap_Default.MainMap_RFIDMonitorRead("MainMap.RFIDMonitorRead", 10);
			[NonSerialized]
			internal static readonly MainMap_Default.MainMap_RFIDMonitorIdle RFIDMonitorIdle = new MainMap_Default.MainMap_RFIDMonitorIdle("MainMap.RFIDMonitorIdle", 11);
			[NonSerialized]
			internal static readonly MainMap_Default.MainMap_RFIDWriteEPCWait RFIDWriteEPCWait = new MainMap_Default.MainMap_RFIDWriteEPCWait("MainMap.RFIDWriteEPCWait", 12);
			[NonSerialized]
			internal static readonly MainMap_Default.MainMap_RFIDWriteEPCWrite RFIDWriteEPCWrite = new MainMap_Default.MainMap_RFIDWriteEPCWrite("MainMap.RFIDWriteEPCWrite", 13);
			[NonSerialized]
			internal static readonly MainMap_Default.MainMap_RFIDReadDetailedTagInformationWait RFIDReadDetailedTagInformationWait = new MainMap_Default.MainMap_RFIDReadDetailedTagInformationWait("MainMap.RFIDReadDetailedTagInformationWait", 14);
			[NonSerialized]
			internal static readonly MainMap_Default.MainMap_RFIDReadDetailedTagInformationStart RFIDReadDetailedTagInformationStart = new MainMap_Default.MainMap_RFIDReadDetailedTagInformationStart("MainMap.RFIDReadDetailedTagInformationStart", 15);
			[NonSerialized]
			internal static readonly MainMap_Default.MainMap_BarcodeReadWait BarcodeReadWait = new MainMap_Default.MainMap_BarcodeReadWait("MainMap.BarcodeReadWait", 16);
			[NonSerialized]
			internal static readonly MainMap_Default.MainMap_BarcodeReadStart BarcodeReadStart = new MainMap_Default.MainMap_BarcodeReadStart("MainMap.BarcodeReadStart", 17);

			/// <summary>
			/// MainMap is abstract and its constructor is protected, so it serves only as a holder
			/// for the static state instances.
			/// </summary>
			protected MainMap()
			{
			}
		}

		/// <summary>
		/// Supplies the handlers that every MainMap state inherits: the mode start events,
		/// disconnect, stop, an in-place button press, and a Default that drops every other event.
		/// Concrete states override only where they differ.
		/// </summary>
		internal class MainMap_Default: PresentationContext.PresentationState
		{
			/// <summary>
			/// This can fire in any state, including mid-read ones. Exit stops that state's timer
			/// before the owner is told about the disconnect. Disconnected.Entry then ends any
			/// timed log event that was left running.
			/// </summary>
			protected internal override void disconnected(PresentationContext context)
			{
				Presentation ctxt = context.Owner;
				context.State.Exit(context);
				context.ClearState();

				try
				{
					ctxt.ActionLogEvent("disconnected");
					ctxt.ActionHandheldDisconnected();
				}
				finally
				{
					context.State = PresentationContext.MainMap.Disconnected;
					context.State.Entry(context);
				}
				return;
			}

			/// <summary>
			/// A transition with no actions skips ClearState, so State stays set the whole time.
			/// Connected.Entry then ends any timed event and stops the LED blinking.
			/// </summary>
			protected internal override void handheldStop(PresentationContext context)
			{
				context.State.Exit(context);
				context.State = PresentationContext.MainMap.Connected;
				context.State.Entry(context);
				return;
			}

			/// <summary>
			/// The timed event started here stays open through the whole NFC retry loop. It is
			/// ended by Connected.Entry once a card is found, or by Disconnected.Entry.
			/// NFCRead.Entry then arms the error timer and makes the first read attempt.
			/// </summary>
			protected internal override void nfcReadStart(PresentationContext context)
			{
				Presentation ctxt = context.Owner;
				context.State.Exit(context);
				context.ClearState();

				try
				{
					ctxt.ActionLogTimedEvent("nfcReadStart");
					ctxt.ActionUILedSetBlinking(true);
				}
				finally
				{
					context.State = PresentationContext.MainMap.NFCRead;
					context.State.Entry(context);
				}
				return;
			}

			/// <summary>
			/// The reader settings are applied before RFIDInventoryWait is entered, so they are in
			/// place before any read. With highVolume true it logs rfidInventoryHighVolumeStart and
			/// selects Session2; with false it logs rfidInventoryStart and selects Session1.
			/// Timeout 400, M value 4, target A with false, Q 0 and read power 23 are the same in
			/// both cases.
			/// </summary>
			protected internal override void rfidInventoryStart(PresentationContext context, bool highVolume)
			{
				Presentation ctxt = context.Owner;
				context.State.Exit(context);
				context.ClearState();

				try
				{
					ctxt.ActionLogEvent(highVolume ? "rfidInventoryHighVolumeStart" : "rfidInventoryStart");
					ctxt.ActionRfidSetTimeout(400);
					ctxt.ActionRfidSetMValue(RfidEpcMValue.Value4);
					ctxt.ActionRfidSetSession(highVolume ? RfidEpcSession.Session2 : RfidEpcSession.Session1);
					ctxt.ActionRfidSetTarget(RfidEpcTarget.TargetA, false);
					ctxt.ActionRfidSetQValue(0, true);
					ctxt.ActionRfidSetReadPower(23);
				}
				finally
				{
					context.State = PresentationContext.MainMap.RFIDInventoryWait;
					context.State.Entry(context);
				}
				return;
			}

			/// <summary>
			/// Uses the same settings as a normal inventory start with Session1, except read power
			/// 20 instead of 23. It lands in the same wait state, so reading from here on behaves
			/// identically.
			/// </summary>
			protected internal override void rfidInventoryLowPowerStart(PresentationContext context)
			{
				Presentation ctxt = context.Owner;
				context.State.Exit(context);
				context.ClearState();

				try
				{
					ctxt.ActionLogEvent("rfidInventoryLowPowerStart");
					ctxt.ActionRfidSetTimeout(400);
					ctxt.ActionRfidSetMValue(RfidEpcMValue.Value4);
					ctxt.ActionRfidSetSession(RfidEpcSession.Session1);
					ctxt.ActionRfidSetTarget(RfidEpcTarget.TargetA, false);
					ctxt.ActionRfidSetQValue(0, true);
					ctxt.ActionRfidSetReadPower(20);
				}
				finally
				{
					context.State = PresentationContext.MainMap.RFIDInventoryWait;
					context.State.Entry(context);
				}
				return;
			}

			/// <summary>
			/// Monitoring uses timeout 300 and session 0, and passes true with target A. Unlike
			/// inventory, it sets no Q value. Reading waits in RFIDMonitorWait until a button press
			/// or a continue event.
			/// </summary>
			protected internal override void rfidMonitorStart(PresentationContext context)
			{
				Presentation ctxt = context.Owner;
				context.State.Exit(context);
				context.ClearState();

				try
				{
					ctxt.ActionLogEvent("rfidMonitorStart");
					ctxt.ActionRfidSetTimeout(300);
					ctxt.ActionRfidSetMValue(RfidEpcMValue.Value4);
					ctxt.ActionRfidSetSession(RfidEpcSession.Session0);
					ctxt.ActionRfidSetTarget(RfidEpcTarget.TargetA, true);
					ctxt.ActionRfidSetReadPower(23);
				}
				finally
				{
					context.State = PresentationContext.MainMap.RFIDMonitorWait;
					context.State.Entry(context);
				}
				return;
			}

			/// <summary>
			/// A single read uses timeout 200, session 0, target A with false and read power 10. No
			/// read happens until a button press in RFIDSingleReadWait.
			/// </summary>
			protected internal override void rfidSingleReadStart(PresentationContext context)
			{
				Presentation ctxt = context.Owner;
				context.State.Exit(context);
				context.ClearState();

				try
				{
					ctxt.ActionLogEvent("rfidSingleReadStart");
					ctxt.ActionRfidSetTimeout(200);
					ctxt.ActionRfidSetMValue(RfidEpcMValue.Value4);
					ctxt.ActionRfidSetSession(RfidEpcSession.Session0);
					ctxt.ActionRfidSetTarget(RfidEpcTarget.TargetA, false);
					ctxt.ActionRfidSetReadPower(10);
				}
				finally
				{
					context.State = PresentationContext.MainMap.RFIDSingleReadWait;
					context.State.Entry(context);
				}
				return;
			}

			/// <summary>
			/// Writing uses M value 8 where the other modes use 4, and it sets no read power. The
			/// write itself waits for a button press in RFIDWriteEPCWait.
			/// </summary>
			protected internal override void rfidWriteEPCStart(PresentationContext context)
			{
				Presentation ctxt = context.Owner;
				context.State.Exit(context);
				context.ClearState();

				try
				{
					ctxt.ActionLogEvent("rfidWriteEPCStart");
					ctxt.ActionRfidSetTimeout(150);
					ctxt.ActionRfidSetMValue(RfidEpcMValue.Value8);
					ctxt.ActionRfidSetSession(RfidEpcSession.Session0);
					ctxt.ActionRfidSetTarget(RfidEpcTarget.TargetA, true);
				}
				finally
				{
					context.State = PresentationContext.MainMap.RFIDWriteEPCWait;
					context.State.Entry(context);
				}
				return;
			}

			/// <summary>
			/// Sets timeout 100, M value 4, session 0 and target A with true. The detailed read
			/// starts only after a button press in the wait state.
			/// </summary>
			protected internal override void rfidReadDetailedTagInformationStart(PresentationContext context)
			{
				Presentation ctxt = context.Owner;
				context.State.Exit(context);
				context.ClearState();

				try
				{
					ctxt.ActionLogEvent("rfidReadDetailedTagInformationStart");
					ctxt.ActionRfidSetTimeout(100);
					ctxt.ActionRfidSetMValue(RfidEpcMValue.Value4);
					ctxt.ActionRfidSetSession(RfidEpcSession.Session0);
					ctxt.ActionRfidSetTarget(RfidEpcTarget.TargetA, true);
				}
				finally
				{
					context.State = PresentationContext.MainMap.RFIDReadDetailedTagInformationWait;
					context.State.Entry(context);
				}
				return;
			}

			/// <summary>
			/// Only logs the start. The barcode reader is triggered later, by
			/// BarcodeReadStart.Entry after a button press in BarcodeReadWait.
			/// </summary>
			protected internal override void barcodeReadStart(PresentationContext context)
			{
				Presentation ctxt = context.Owner;
				context.State.Exit(context);
				context.ClearState();

				try
				{
					ctxt.ActionLogEvent("barcodeReadStart");
				}
				finally
				{
					context.State = PresentationContext.MainMap.BarcodeReadWait;
					context.State.Entry(context);
				}
				return;
			}

			/// <summary>
			/// Handles a button press in the eight states that do not override it. The state is
			/// cleared so the owner's actions run with no current state, and then the same object
			/// is put back. Exit and Entry are not called, so any timer of that state keeps
			/// running, yet StateChanged is still raised.
			/// </summary>
			protected internal override void uiButtonPushed(PresentationContext context)
			{
				Presentation ctxt = context.Owner;
				PresentationState state = context.State;
				context.ClearState();

				try
				{
					ctxt.DoPushButton();
					ctxt.ActionLogEvent("uiButtonPushed");
				}
				finally
				{
					context.State = state;
				}
				return;
			}

			/// <summary>
			/// Swallowed here so that read results arriving in any state other than
			/// RFIDSingleReadRead cause no transition.
			/// </summary>
			protected internal override void rfidReadFinishedMoreThanZero(PresentationContext context)
			{
				// No action.
				return;
			}

			protected internal override void rfidReadFinishedZero(PresentationContext context)
			{
				// No action.
				return;
			}

			/// <summary>
			/// Replaces the throwing base Default, so events a MainMap state does not handle are
			/// dropped instead of raising TransitionUndefinedException.
			/// </summary>
			protected internal override void Default(PresentationContext context)
			{
				// Do nothing.
				return;
			}
			internal MainMap_Default(String name, int id)
			:base(name, id)
			{}
			/// <summary>
			/// Only connected leaves this state. Every start event, handheldStop and a repeated
			/// disconnected are overridden to do nothing. A button press still runs the shared
			/// in-place handler and its DoPushButton call.
			/// </summary>
			internal class MainMap_Disconnected: PresentationContext.MainMap_Default
			{
				/// <summary>
				/// Ends any timed log event that was running when the connection dropped. This also
				/// runs once from the context constructor, before any connection exists.
				/// </summary>
				protected internal override void Entry(PresentationContext context)
				{
					Presentation ctxt = context.Owner;
					ctxt.ActionLogEndCurrentTimedEvent();
					return;
				}

				protected internal override void Default(PresentationContext context)
				{
					return;
				}

				/// <summary>
				/// The owner is told about the connection and configured before Connected.Entry
				/// runs. Both calls happen even if logging throws, because the target state is set
				/// in the finally block.
				/// </summary>
				protected internal override void connected(PresentationContext context)
				{
					Presentation ctxt = context.Owner;
					context.State.Exit(context);
					context.ClearState();

					try
					{
						ctxt.ActionLogEvent("connected");
						ctxt.ActionHandheldConnected();
						ctxt.ActionHandheldConfigure();
					}
					finally
					{
						context.State = PresentationContext.MainMap.Connected;
						context.State.Entry(context);
					}
					return;
				}

				/// <summary>
				/// Without this override, the shared handler would log, notify the owner of a
				/// disconnect again, and re-enter Disconnected.
				/// </summary>
				protected internal override void disconnected(PresentationContext context)
				{
					return;
				}

				protected internal override void handheldStop(PresentationContext context)
				{
					return;
				}

				protected internal override void nfcReadStart(PresentationContext context)
				{
					return;
				}

				protected internal override void rfidInventoryStart(PresentationContext context, bool highVolume)
				{
					return;
				}

				protected internal override void rfidInventoryLowPowerStart(PresentationContext context)
				{
					return;
				}

				protected internal override void rfidMonitorStart(PresentationContext context)
				{
					return;
				}

				protected internal override void rfidReadDetailedTagInformationStart(PresentationContext context)
				{
					return;
				}

				protected internal override void barcodeReadStart(PresentationContext context)
				{
					return;
				}

				protected internal override void rfidReadDataStart(PresentationContext context)
				{
					return;
				}

				protected internal override void rfidSingleReadStart(PresentationContext context)
				{
					return;
				}

				protected internal override void rfidWriteEPCStart(PresentationContext context)
				{
					return;
				}

				internal MainMap_Disconnected(String name, int id)
				:base(name, id)
				{}
			}
			/// <summary>
			/// The resting state while connected. Each mode start event leaves it through the
			/// shared handlers, and every successful finish returns here.
			/// </summary>
			internal class MainMap_Connected: PresentationContext.MainMap_Default
			{
				/// <summary>
				/// Ends any current timed log event and stops the LED blinking. As a result,
				/// finishing, stopping or aborting a mode into this state leaves no timed event or
				/// blinking behind.
				/// </summary>
				protected internal override void Entry(PresentationContext context)
				{
					Presentation ctxt = context.Owner;
					ctxt.ActionLogEndCurrentTimedEvent();
					ctxt.ActionUILedSetBlinking(false);
					return;
				}

				protected internal override void Default(PresentationContext context)
				{
					return;
				}

				/// <summary>
				/// Same actions and target as the shared disconnected handler in MainMap_Default.
				/// </summary>
				protected internal override void disconnected(PresentationContext context)
				{
					Presentation ctxt = context.Owner;
					context.State.Exit(context);
					context.ClearState();

					try
					{
						ctxt.ActionLogEvent("disconnected");
						ctxt.ActionHandheldDisconnected();
					}
					finally
					{
						context.State = PresentationContext.MainMap.Disconnected;
						context.State.Entry(context);
					}
					return;
				}
				internal MainMap_Connected(String name, int id)
				:base(name, id)
				{}
			}
			/// <summary>
			/// Loops with NFCReadIdle until a card is found. No card moves to the idle state, whose
			/// retry timer brings the machine back here for another attempt.
			/// </summary>
			internal class MainMap_NFCRead: PresentationContext.MainMap_Default
			{
				/// <summary>
				/// The 2000 error timer is armed before the read attempt, so an attempt that never
				/// reports back still ends in nfcReadErrorTimer.
				/// </summary>
				protected internal override void Entry(PresentationContext context)
				{
					Presentation ctxt = context.Owner;
					ctxt.StartTimer(Presentation.PresentationTimerMethod.NfcReadErrorTimer,2000);
					ctxt.ActionNfcTryToReadCard();
					return;
				}

				/// <summary>
				/// Stopping the timer on every exit keeps it from firing after the machine has
				/// moved on, whichever event caused the exit.
				/// </summary>
				protected internal override void Exit(PresentationContext context)
				{
					Presentation ctxt = context.Owner;
					ctxt.StopTimer(Presentation.PresentationTimerMethod.NfcReadErrorTimer);
					return;
				}

				protected internal override void Default(PresentationContext context)
				{
					return;
				}

				/// <summary>
				/// Plays the success tune, and then Connected.Entry ends the nfcReadStart timed
				/// event and stops the blinking.
				/// </summary>
				protected internal override void nfcCardFound(PresentationContext context)
				{
					Presentation ctxt = context.Owner;
					context.State.Exit(context);
					context.ClearState();

					try
					{
						ctxt.ActionLogEvent("nfcCardFound");
						ctxt.ActionUITune(UITune.Success);
					}
					finally
					{
						context.State = PresentationContext.MainMap.Connected;
						context.State.Entry(context);
					}
					return;
				}

				/// <summary>
				/// This transition has no actions, so it skips ClearState. Exit stops the error
				/// timer, and NFCReadIdle.Entry arms the 500 retry timer.
				/// </summary>
				protected internal override void nfcNoCardFound(PresentationContext context)
				{
					context.State.Exit(context);
					context.State = PresentationContext.MainMap.NFCReadIdle;
					context.State.Entry(context);
					return;
				}

				/// <summary>
				/// Logs an error and re-enters NFCRead. Exit stops the expired timer, and Entry
				/// arms a fresh one and makes a new read attempt.
				/// </summary>
				protected internal override void nfcReadErrorTimer(PresentationContext context)
				{
					Presentation ctxt = context.Owner;
					context.State.Exit(context);
					context.ClearState();

					try
					{
						ctxt.ActionLogError("nfcReadErrorTimer");
					}
					finally
					{
						context.State = PresentationContext.MainMap.NFCRead;
						context.State.Entry(context);
					}
					return;
				}
				internal MainMap_NFCRead(String name, int id)
				:base(name, id)
				{}
			}
			internal class MainMap_NFCReadIdle: PresentationContext.MainMap_Default
			{
				/// <summary>
				/// Waits 500 before the next attempt, so an empty field is polled at that interval
				/// instead of continuously.
				/// </summary>
				protected internal override void Entry(PresentationContext context)
				{
					Presentation ctxt = context.Owner;
					ctxt.StartTimer(Presentation.PresentationTimerMethod.NfcReadRetry,500);
					return;
				}

				/// <summary>
				/// Stops the retry timer when the machine leaves this state for a reason other than
				/// the retry itself, such as a stop or disconnect.
				/// </summary>
				protected internal override void Exit(PresentationContext context)
				{
					Presentation ctxt = context.Owner;
					ctxt.StopTimer(Presentation.PresentationTimerMethod.NfcReadRetry);
					return;
				}

				protected internal override void Default(PresentationContext context)
				{
					return;
				}

				/// <summary>
				/// Returns to NFCRead, whose Entry arms a new error timer and tries the read again.
				/// </summary>
				protected internal override void nfcReadRetry(PresentationContext context)
				{
					context.State.Exit(context);
					context.State = PresentationContext.MainMap.NFCRead;
					context.State.Entry(context);
					return;
				}
				internal MainMap_NFCReadIdle(String name, int id)
				:base(name, id)
				{}
			}
			/// <summary>
			/// Reached after rfidSingleReadStart or after a failed single read. Only a button press
			/// starts the next read.
			/// </summary>
			internal class MainMap_RFIDSingleReadWait: PresentationContext.MainMap_Default
			{
				protected internal override void Default(PresentationContext context)
				{
					return;
				}

				/// <summary>
				/// This transition has no actions, so it skips ClearState. RFIDSingleReadRead.Entry
				/// performs the read.
				/// </summary>
				protected internal override void uiButtonPushed(PresentationContext context)
				{
					context.State.Exit(context);
					context.State = PresentationContext.MainMap.RFIDSingleReadRead;
					context.State.Entry(context);
					return;
				}
				internal MainMap_RFIDSingleReadWait(String name, int id)
				:base(name, id)
				{}
			}
			internal class MainMap_RFIDSingleReadRead: PresentationContext.MainMap_Default
			{
				/// <summary>
				/// Issues the EPC read first, then arms the 2000 error timer, then logs the
				/// attempt.
				/// </summary>
				protected internal override void Entry(PresentationContext context)
				{
					Presentation ctxt = context.Owner;
					ctxt.ActionRfidReadEpc();
					ctxt.StartTimer(Presentation.PresentationTimerMethod.RfidSingleReadReadErrorTimer,2000);
					ctxt.ActionLogEvent("rfidSingleRead");
					return;
				}

				/// <summary>
				/// Stops the error timer on every exit, so a finished read does not later produce
				/// rfidSingleReadReadErrorTimer.
				/// </summary>
				protected internal override void Exit(PresentationContext context)
				{
					Presentation ctxt = context.Owner;
					ctxt.StopTimer(Presentation.PresentationTimerMethod.RfidSingleReadReadErrorTimer);
					return;
				}

				protected internal override void Default(PresentationContext context)
				{
					return;
				}

				/// <summary>
				/// A read that found tags plays the success tune and ends the single read mode in
				/// Connected. In contrast, zero tags or a timeout returns to RFIDSingleReadWait for
				/// another press.
				/// </summary>
				protected internal override void rfidReadFinishedMoreThanZero(PresentationContext context)
				{
					Presentation ctxt = context.Owner;
					context.State.Exit(context);
					context.ClearState();

					try
					{
						ctxt.ActionUITune(UITune.Success);
						ctxt.ActionLogEvent("rfidSingleReadMoreThanZero");
					}
					finally
					{
						context.State = PresentationContext.MainMap.Connected;
						context.State.Entry(context);
					}
					return;
				}

				/// <summary>
				/// A read with no tags plays the failure tune and goes back to RFIDSingleReadWait,
				/// so the user can press again without restarting the mode.
				/// </summary>
				protected internal override void rfidReadFinishedZero(PresentationContext context)
				{
					Presentation ctxt = context.Owner;
					context.State.Exit(context);
					context.ClearState();

					try
					{
						ctxt.ActionUITune(UITune.Failure);
						ctxt.ActionLogEvent("rfidSingleReadZero");
					}
					finally
					{
						context.State = PresentationContext.MainMap.RFIDSingleReadWait;
						context.State.Entry(context);
					}
					return;
				}

				/// <summary>
				/// A timeout is treated like an empty read: failure tune, then back to the wait
				/// state.
				/// </summary>
				protected internal override void rfidSingleReadReadErrorTimer(PresentationContext context)
				{
					Presentation ctxt = context.Owner;
					context.State.Exit(context);
					context.ClearState();

					try
					{
						ctxt.ActionUITune(UITune.Failure);
						ctxt.ActionLogEvent("rfidSingleReadReadErrorTimer");
					}
					finally
					{
						context.State = PresentationContext.MainMap.RFIDSingleReadWait;
						context.State.Entry(context);
					}
					return;
				}
				internal MainMap_RFIDSingleReadRead(String name, int id)
				:base(name, id)
				{}
			}
			/// <summary>
			/// Entered both at the start of the mode and on every pause, so the LED stops blinking
			/// whenever reading is not running.
			/// </summary>
			internal class MainMap_RFIDInventoryWait: PresentationContext.MainMap_Default
			{
				/// <summary>
				/// Stops the LED blinking whenever inventory reading is not running.
				/// </summary>
				protected internal override void Entry(PresentationContext context)
				{
					Presentation ctxt = context.Owner;
					ctxt.ActionUILedSetBlinking(false);
					return;
				}

				protected internal override void Default(PresentationContext context)
				{
					return;
				}

				/// <summary>
				/// The continue event starts reading, turns the blinking on and opens the
				/// rfidInventory timed event. A pause later ends that timed event.
				/// </summary>
				protected internal override void rfidInventoryContinue(PresentationContext context)
				{
					Presentation ctxt = context.Owner;
					context.State.Exit(context);
					context.ClearState();

					try
					{
						ctxt.ActionUILedSetBlinking(true);
						ctxt.ActionLogTimedEvent("rfidInventory");
					}
					finally
					{
						context.State = PresentationContext.MainMap.RFIDInventoryRead;
						context.State.Entry(context);
					}
					return;
				}

				/// <summary>
				/// Behaves the same as rfidInventoryContinue, except that it also calls the owner's
				/// DoContinue.
				/// </summary>
				protected internal override void uiButtonPushed(PresentationContext context)
				{
					Presentation ctxt = context.Owner;
					context.State.Exit(context);
					context.ClearState();

					try
					{
						ctxt.ActionUILedSetBlinking(true);
						ctxt.DoContinue();
						ctxt.ActionLogTimedEvent("rfidInventory");
					}
					finally
					{
						context.State = PresentationContext.MainMap.RFIDInventoryRead;
						context.State.Entry(context);
					}
					return;
				}
				internal MainMap_RFIDInventoryWait(String name, int id)
				:base(name, id)
				{}
			}
			/// <summary>
			/// Reads repeat in a cycle: a read moves to RFIDInventoryIdle when it finishes, and the
			/// idle timer brings the machine back here. The cycle stops only on a pause, a button
			/// press, a stop, a disconnect or another mode start.
			/// </summary>
			internal class MainMap_RFIDInventoryRead: PresentationContext.MainMap_Default
			{
				/// <summary>
				/// Arms the 5000 error timer before starting the EPC read, so a read that never
				/// finishes leads to rfidInventoryReadErrorTimer.
				/// </summary>
				protected internal override void Entry(PresentationContext context)
				{
					Presentation ctxt = context.Owner;
					ctxt.StartTimer(Presentation.PresentationTimerMethod.RfidInventoryReadErrorTimer,5000);
					ctxt.ActionRfidReadEpc();
					return;
				}

				/// <summary>
				/// Stopping the error timer on exit keeps it from cutting into the idle wait or the
				/// paused state.
				/// </summary>
				protected internal override void Exit(PresentationContext context)
				{
					Presentation ctxt = context.Owner;
					ctxt.StopTimer(Presentation.PresentationTimerMethod.RfidInventoryReadErrorTimer);
					return;
				}

				protected internal override void Default(PresentationContext context)
				{
					return;
				}

				/// <summary>
				/// Ends the rfidInventory timed event and returns to waiting.
				/// RFIDInventoryWait.Entry then turns off the blinking.
				/// </summary>
				protected internal override void rfidInventoryPause(PresentationContext context)
				{
					Presentation ctxt = context.Owner;
					context.State.Exit(context);
					context.ClearState();

					try
					{
						ctxt.ActionLogEndTimedEvent("rfidInventory");
					}
					finally
					{
						context.State = PresentationContext.MainMap.RFIDInventoryWait;
						context.State.Entry(context);
					}
					return;
				}

				/// <summary>
				/// Logs an error and re-enters this state, which restarts both the timer and the
				/// read. The rfidInventory timed event keeps running.
				/// </summary>
				protected internal override void rfidInventoryReadErrorTimer(PresentationContext context)
				{
					Presentation ctxt = context.Owner;
					context.State.Exit(context);
					context.ClearState();

					try
					{
						ctxt.ActionLogError("rfidInventoryReadErrorTimer");
					}
					finally
					{
						context.State = PresentationContext.MainMap.RFIDInventoryRead;
						context.State.Entry(context);
					}
					return;
				}

				/// <summary>
				/// A read cycle has finished. Exit stops the error timer, and
				/// RFIDInventoryIdle.Entry switches the session and waits RFIDOffTime before the
				/// next read.
				/// </summary>
				protected internal override void rfidReadFinished(PresentationContext context)
				{
					context.State.Exit(context);
					context.State = PresentationContext.MainMap.RFIDInventoryIdle;
					context.State.Entry(context);
					return;
				}

				/// <summary>
				/// Pausing by button ends the timed event and calls the owner's DoPause. Apart from
				/// DoPause, it matches rfidInventoryPause.
				/// </summary>
				protected internal override void uiButtonPushed(PresentationContext context)
				{
					Presentation ctxt = context.Owner;
					context.State.Exit(context);
					context.ClearState();

					try
					{
						ctxt.ActionLogEndTimedEvent("rfidInventory");
						ctxt.DoPause();
					}
					finally
					{
						context.State = PresentationContext.MainMap.RFIDInventoryWait;
						context.State.Entry(context);
					}
					return;
				}
				internal MainMap_RFIDInventoryRead(String name, int id)
				:base(name, id)
				{}
			}
			internal class MainMap_RFIDInventoryIdle: PresentationContext.MainMap_Default
			{
				/// <summary>
				/// Switches the reader session before each idle pause, so successive inventory
				/// reads use different sessions. The monitor idle state does not switch sessions.
				/// </summary>
				protected internal override void Entry(PresentationContext context)
				{
					Presentation ctxt = context.Owner;
					ctxt.ActionRfidSwitchSession();
					ctxt.StartTimer(Presentation.PresentationTimerMethod.RfidInventoryIdleTimer,ctxt.RFIDOffTime);
					return;
				}

				/// <summary>
				/// Stops the idle timer when the machine leaves this state, so a pause is not
				/// undone by a late rfidInventoryIdleTimer.
				/// </summary>
				protected internal override void Exit(PresentationContext context)
				{
					Presentation ctxt = context.Owner;
					ctxt.StopTimer(Presentation.PresentationTimerMethod.RfidInventoryIdleTimer);
					return;
				}

				protected internal override void Default(PresentationContext context)
				{
					return;
				}

				/// <summary>
				/// This transition has no actions. RFIDInventoryRead.Entry arms the error timer and
				/// starts the next read.
				/// </summary>
				protected internal override void rfidInventoryIdleTimer(PresentationContext context)
				{
					context.State.Exit(context);
					context.State = PresentationContext.MainMap.RFIDInventoryRead;
					context.State.Entry(context);
					return;
				}

				/// <summary>
				/// Pausing during the idle wait gives the same result as pausing during a read.
				/// Exit stops the idle timer first.
				/// </summary>
				protected internal override void rfidInventoryPause(PresentationContext context)
				{
					Presentation ctxt = context.Owner;
					context.State.Exit(context);
					context.ClearState();

					try
					{
						ctxt.ActionLogEndTimedEvent("rfidInventory");
					}
					finally
					{
						context.State = PresentationContext.MainMap.RFIDInventoryWait;
						context.State.Entry(context);
					}
					return;
				}

				/// <summary>
				/// Button pause from idle: ends the timed event and calls DoPause, as in the read
				/// state.
				/// </summary>
				protected internal override void uiButtonPushed(PresentationContext context)
				{
					Presentation ctxt = context.Owner;
					context.State.Exit(context);
					context.ClearState();

					try
					{
						ctxt.ActionLogEndTimedEvent("rfidInventory");
						ctxt.DoPause();
					}
					finally
					{
						context.State = PresentationContext.MainMap.RFIDInventoryWait;
						context.State.Entry(context);
					}
					return;
				}
				internal MainMap_RFIDInventoryIdle(String name, int id)
				:base(name, id)
				{}
			}
			/// <summary>
			/// The monitor's counterpart to RFIDInventoryWait, with the same shape of transitions
			/// and rfidMonitor as the timed event name.
			/// </summary>
			internal class MainMap_RFIDMonitorWait: PresentationContext.MainMap_Default
			{
				/// <summary>
				/// Stops the LED blinking whenever monitor reading is not running.
				/// </summary>
				protected internal override void Entry(PresentationContext context)
				{
					Presentation ctxt = context.Owner;
					ctxt.ActionUILedSetBlinking(false);
					return;
				}

				protected internal override void Default(PresentationContext context)
				{
					return;
				}

				/// <summary>
				/// Turns the blinking on, opens the rfidMonitor timed event and starts reading.
				/// </summary>
				protected internal override void rfidMonitorContinue(PresentationContext context)
				{
					Presentation ctxt = context.Owner;
					context.State.Exit(context);
					context.ClearState();

					try
					{
						ctxt.ActionUILedSetBlinking(true);
						ctxt.ActionLogTimedEvent("rfidMonitor");
					}
					finally
					{
						context.State = PresentationContext.MainMap.RFIDMonitorRead;
						context.State.Entry(context);
					}
					return;
				}

				/// <summary>
				/// Behaves the same as rfidMonitorContinue, except that it also calls DoContinue on
				/// the owner.
				/// </summary>
				protected internal override void uiButtonPushed(PresentationContext context)
				{
					Presentation ctxt = context.Owner;
					context.State.Exit(context);
					context.ClearState();

					try
					{
						ctxt.ActionUILedSetBlinking(true);
						ctxt.DoContinue();
						ctxt.ActionLogTimedEvent("rfidMonitor");
					}
					finally
					{
						context.State = PresentationContext.MainMap.RFIDMonitorRead;
						context.State.Entry(context);
					}
					return;
				}
				internal MainMap_RFIDMonitorWait(String name, int id)
				:base(name, id)
				{}
			}
			/// <summary>
			/// Repeats reads in a cycle with RFIDMonitorIdle until a pause, a button press, a stop,
			/// a disconnect or another mode start.
			/// </summary>
			internal class MainMap_RFIDMonitorRead: PresentationContext.MainMap_Default
			{
				/// <summary>
				/// Arms the 5000 error timer before starting the EPC read.
				/// </summary>
				protected internal override void Entry(PresentationContext context)
				{
					Presentation ctxt = context.Owner;
					ctxt.StartTimer(Presentation.PresentationTimerMethod.RfidMonitorReadErrorTimer,5000);
					ctxt.ActionRfidReadEpc();
					return;
				}

				/// <summary>
				/// Stops the error timer on every exit, so it cannot fire after the read has
				/// finished or the mode was left.
				/// </summary>
				protected internal override void Exit(PresentationContext context)
				{
					Presentation ctxt = context.Owner;
					ctxt.StopTimer(Presentation.PresentationTimerMethod.RfidMonitorReadErrorTimer);
					return;
				}

				protected internal override void Default(PresentationContext context)
				{
					return;
				}

				/// <summary>
				/// Ends the rfidMonitor timed event and returns to the wait state, whose Entry
				/// stops the blinking.
				/// </summary>
				protected internal override void rfidMonitorPause(PresentationContext context)
				{
					Presentation ctxt = context.Owner;
					context.State.Exit(context);
					context.ClearState();

					try
					{
						ctxt.ActionLogEndTimedEvent("rfidMonitor");
					}
					finally
					{
						context.State = PresentationContext.MainMap.RFIDMonitorWait;
						context.State.Entry(context);
					}
					return;
				}

				/// <summary>
				/// Unlike inventory, an expired timer restarts the read here without logging an
				/// error and without ClearState. Exit stops the expired timer and Entry arms a new
				/// one.
				/// </summary>
				protected internal override void rfidMonitorReadErrorTimer(PresentationContext context)
				{
					context.State.Exit(context);
					context.State = PresentationContext.MainMap.RFIDMonitorRead;
					context.State.Entry(context);
					return;
				}

				/// <summary>
				/// A read cycle has finished. The machine waits RFIDOffTime in RFIDMonitorIdle
				/// before reading again.
				/// </summary>
				protected internal override void rfidReadFinished(PresentationContext context)
				{
					context.State.Exit(context);
					context.State = PresentationContext.MainMap.RFIDMonitorIdle;
					context.State.Entry(context);
					return;
				}

				/// <summary>
				/// Pausing by button ends the timed event and calls DoPause.
				/// </summary>
				protected internal override void uiButtonPushed(PresentationContext context)
				{
					Presentation ctxt = context.Owner;
					context.State.Exit(context);
					context.ClearState();

					try
					{
						ctxt.ActionLogEndTimedEvent("rfidMonitor");
						ctxt.DoPause();
					}
					finally
					{
						context.State = PresentationContext.MainMap.RFIDMonitorWait;
						context.State.Entry(context);
					}
					return;
				}
				internal MainMap_RFIDMonitorRead(String name, int id)
				:base(name, id)
				{}
			}
			internal class MainMap_RFIDMonitorIdle: PresentationContext.MainMap_Default
			{
				/// <summary>
				/// Waits RFIDOffTime before the next read. Unlike the inventory idle state, it does
				/// not switch the session.
				/// </summary>
				protected internal override void Entry(PresentationContext context)
				{
					Presentation ctxt = context.Owner;
					ctxt.StartTimer(Presentation.PresentationTimerMethod.RfidMonitorIdleTimer,ctxt.RFIDOffTime);
					return;
				}

				/// <summary>
				/// Stops the idle timer on exit, so a pause is not undone by a late
				/// rfidMonitorIdleTimer.
				/// </summary>
				protected internal override void Exit(PresentationContext context)
				{
					Presentation ctxt = context.Owner;
					ctxt.StopTimer(Presentation.PresentationTimerMethod.RfidMonitorIdleTimer);
					return;
				}

				protected internal override void Default(PresentationContext context)
				{
					return;
				}

				/// <summary>
				/// Returns to reading; RFIDMonitorRead.Entry re-arms the error timer and reads.
				/// </summary>
				protected internal override void rfidMonitorIdleTimer(PresentationContext context)
				{
					context.State.Exit(context);
					context.State = PresentationContext.MainMap.RFIDMonitorRead;
					context.State.Entry(context);
					return;
				}

				/// <summary>
				/// Pausing during the idle wait ends the timed event and returns to
				/// RFIDMonitorWait.
				/// </summary>
				protected internal override void rfidMonitorPause(PresentationContext context)
				{
					Presentation ctxt = context.Owner;
					context.State.Exit(context);
					context.ClearState();

					try
					{
						ctxt.ActionLogEndTimedEvent("rfidMonitor");
					}
					finally
					{
						context.State = PresentationContext.MainMap.RFIDMonitorWait;
						context.State.Entry(context);
					}
					return;
				}

				/// <summary>
				/// Button pause from idle: ends the timed event and calls DoPause.
				/// </summary>
				protected internal override void uiButtonPushed(PresentationContext context)
				{
					Presentation ctxt = context.Owner;
					context.State.Exit(context);
					context.ClearState();

					try
					{
						ctxt.ActionLogEndTimedEvent("rfidMonitor");
						ctxt.DoPause();
					}
					finally
					{
						context.State = PresentationContext.MainMap.RFIDMonitorWait;
						context.State.Entry(context);
					}
					return;
				}
				internal MainMap_RFIDMonitorIdle(String name, int id)
				:base(name, id)
				{}
			}
			/// <summary>
			/// Reached after rfidWriteEPCStart or after any failed write. A button press starts the
			/// write.
			/// </summary>
			internal class MainMap_RFIDWriteEPCWait: PresentationContext.MainMap_Default
			{
				protected internal override void Default(PresentationContext context)
				{
					return;
				}

				/// <summary>
				/// This transition has no actions, so it skips ClearState. RFIDWriteEPCWrite.Entry
				/// performs the write.
				/// </summary>
				protected internal override void uiButtonPushed(PresentationContext context)
				{
					context.State.Exit(context);
					context.State = PresentationContext.MainMap.RFIDWriteEPCWrite;
					context.State.Entry(context);
					return;
				}
				internal MainMap_RFIDWriteEPCWait(String name, int id)
				:base(name, id)
				{}
			}
			/// <summary>
			/// Has no timer and no Exit. It stays here until a write outcome event, a stop, a
			/// disconnect or another mode start arrives.
			/// </summary>
			internal class MainMap_RFIDWriteEPCWrite: PresentationContext.MainMap_Default
			{
				/// <summary>
				/// Starts the EPC write. The owner reports the result through one of the four write
				/// outcome events.
				/// </summary>
				protected internal override void Entry(PresentationContext context)
				{
					Presentation ctxt = context.Owner;
					ctxt.ActionRfidWriteEpc();
					return;
				}

				protected internal override void Default(PresentationContext context)
				{
					return;
				}

				/// <summary>
				/// Every failed write plays the failure tune, reports the cause to the owner, logs
				/// it, resets the select and returns to the wait state for another try.
				/// </summary>
				protected internal override void rfidWriteEPCNoTagsInField(PresentationContext context)
				{
					Presentation ctxt = context.Owner;
					context.State.Exit(context);
					context.ClearState();

					try
					{
						ctxt.ActionUITune(UITune.Failure);
						ctxt.DoFailWriteEpcZeroRead();
						ctxt.ActionLogEvent("rfidWriteEPCFailedNoTagsInField");
						ctxt.ActionRFIDResetSelect();
					}
					finally
					{
						context.State = PresentationContext.MainMap.RFIDWriteEPCWait;
						context.State.Entry(context);
					}
					return;
				}

				/// <summary>
				/// Same failure path as the no-tags case, but reported through
				/// DoFailWriteEpcMultipleRead and logged under its own name.
				/// </summary>
				protected internal override void rfidWriteEPCTooMuchTagsInField(PresentationContext context)
				{
					Presentation ctxt = context.Owner;
					context.State.Exit(context);
					context.ClearState();

					try
					{
						ctxt.ActionUITune(UITune.Failure);
						ctxt.DoFailWriteEpcMultipleRead();
						ctxt.ActionLogEvent("rfidWriteEPCFailedTooMuchTagsInField");
						ctxt.ActionRFIDResetSelect();
					}
					finally
					{
						context.State = PresentationContext.MainMap.RFIDWriteEPCWait;
						context.State.Entry(context);
					}
					return;
				}

				/// <summary>
				/// Only a successful write leaves the write mode, returning to Connected. This path
				/// makes no select reset, unlike the three failure paths.
				/// </summary>
				protected internal override void rfidWriteEPCWriteSuccessful(PresentationContext context)
				{
					Presentation ctxt = context.Owner;
					context.State.Exit(context);
					context.ClearState();

					try
					{
						ctxt.ActionUITune(UITune.Success);
						ctxt.DoSucceedWriteEPC();
						ctxt.ActionLogEvent("rfidWriteEPCSucceeded");
					}
					finally
					{
						context.State = PresentationContext.MainMap.Connected;
						context.State.Entry(context);
					}
					return;
				}

				/// <summary>
				/// A write that reached a tag but failed follows the same failure path, reported
				/// through DoFailWriteEpcWriteFailed.
				/// </summary>
				protected internal override void rfidWriteEPCWriteToTagFailed(PresentationContext context)
				{
					Presentation ctxt = context.Owner;
					context.State.Exit(context);
					context.ClearState();

					try
					{
						ctxt.ActionUITune(UITune.Failure);
						ctxt.DoFailWriteEpcWriteFailed();
						ctxt.ActionLogEvent("rfidWriteEPCFailedWriteFailed");
						ctxt.ActionRFIDResetSelect();
					}
					finally
					{
						context.State = PresentationContext.MainMap.RFIDWriteEPCWait;
						context.State.Entry(context);
					}
					return;
				}
				internal MainMap_RFIDWriteEPCWrite(String name, int id)
				:base(name, id)
				{}
			}
			/// <summary>
			/// Reached after rfidReadDetailedTagInformationStart or after a failed detailed read. A
			/// button press starts the read.
			/// </summary>
			internal class MainMap_RFIDReadDetailedTagInformationWait: PresentationContext.MainMap_Default
			{
				protected internal override void Default(PresentationContext context)
				{
					return;
				}

				/// <summary>
				/// This transition has no actions, so it skips ClearState. The next state's Entry
				/// starts the read.
				/// </summary>
				protected internal override void uiButtonPushed(PresentationContext context)
				{
					context.State.Exit(context);
					context.State = PresentationContext.MainMap.RFIDReadDetailedTagInformationStart;
					context.State.Entry(context);
					return;
				}
				internal MainMap_RFIDReadDetailedTagInformationWait(String name, int id)
				:base(name, id)
				{}
			}
			/// <summary>
			/// Has no timer or Exit. It waits for one of the four rfidAction outcome events.
			/// </summary>
			internal class MainMap_RFIDReadDetailedTagInformationStart: PresentationContext.MainMap_Default
			{
				/// <summary>
				/// Passes 10 to the detailed read and logs the attempt. The outcome comes back as
				/// an rfidAction event.
				/// </summary>
				protected internal override void Entry(PresentationContext context)
				{
					Presentation ctxt = context.Owner;
					ctxt.ActionRfidReadDetailedTagInformation(10);
					ctxt.ActionLogEvent("rfidReadDetailedTagInformation");
					return;
				}

				protected internal override void Default(PresentationContext context)
				{
					return;
				}

				/// <summary>
				/// Both failure events play the failure tune and return to the wait state. Both
				/// success events play the success tune and go to Connected.
				/// </summary>
				protected internal override void rfidActionFail(PresentationContext context)
				{
					Presentation ctxt = context.Owner;
					context.State.Exit(context);
					context.ClearState();

					try
					{
						ctxt.ActionUITune(UITune.Failure);
					}
					finally
					{
						context.State = PresentationContext.MainMap.RFIDReadDetailedTagInformationWait;
						context.State.Entry(context);
					}
					return;
				}

				/// <summary>
				/// The more-tags failure is handled exactly like rfidActionFail.
				/// </summary>
				protected internal override void rfidActionFailMoreTags(PresentationContext context)
				{
					Presentation ctxt = context.Owner;
					context.State.Exit(context);
					context.ClearState();

					try
					{
						ctxt.ActionUITune(UITune.Failure);
					}
					finally
					{
						context.State = PresentationContext.MainMap.RFIDReadDetailedTagInformationWait;
						context.State.Entry(context);
					}
					return;
				}

				/// <summary>
				/// A success ends the detailed read mode; Connected.Entry then ends any timed event
				/// and stops the blinking.
				/// </summary>
				protected internal override void rfidActionSuccess(PresentationContext context)
				{
					Presentation ctxt = context.Owner;
					context.State.Exit(context);
					context.ClearState();

					try
					{
						ctxt.ActionUITune(UITune.Success);
					}
					finally
					{
						context.State = PresentationContext.MainMap.Connected;
						context.State.Entry(context);
					}
					return;
				}

				/// <summary>
				/// The more-tags success is handled exactly like rfidActionSuccess.
				/// </summary>
				protected internal override void rfidActionSuccessMoreTags(PresentationContext context)
				{
					Presentation ctxt = context.Owner;
					context.State.Exit(context);
					context.ClearState();

					try
					{
						ctxt.ActionUITune(UITune.Success);
					}
					finally
					{
						context.State = PresentationContext.MainMap.Connected;
						context.State.Entry(context);
					}
					return;
				}
				internal MainMap_RFIDReadDetailedTagInformationStart(String name, int id)
				:base(name, id)
				{}
			}
			/// <summary>
			/// Has no Entry, so entering it changes nothing on the device. The failure path turns
			/// the LED off itself for that reason.
			/// </summary>
			internal class MainMap_BarcodeReadWait: PresentationContext.MainMap_Default
			{
				protected internal override void Default(PresentationContext context)
				{
					return;
				}

				/// <summary>
				/// Logs the button press and moves to BarcodeReadStart, whose Entry triggers the
				/// scan.
				/// </summary>
				protected internal override void uiButtonPushed(PresentationContext context)
				{
					Presentation ctxt = context.Owner;
					context.State.Exit(context);
					context.ClearState();

					try
					{
						ctxt.ActionLogEvent("uiButtonPushed");
					}
					finally
					{
						context.State = PresentationContext.MainMap.BarcodeReadStart;
						context.State.Entry(context);
					}
					return;
				}
				internal MainMap_BarcodeReadWait(String name, int id)
				:base(name, id)
				{}
			}
			internal class MainMap_BarcodeReadStart: PresentationContext.MainMap_Default
			{
				/// <summary>
				/// Starts blinking, triggers the barcode read, then calls DoContinue. The result
				/// arrives as barcodeReadSuccess or barcodeReadFail.
				/// </summary>
				protected internal override void Entry(PresentationContext context)
				{
					Presentation ctxt = context.Owner;
					ctxt.ActionUILedSetBlinking(true);
					ctxt.ActionBarcodeRead();
					ctxt.DoContinue();
					return;
				}

				protected internal override void Default(PresentationContext context)
				{
					return;
				}

				/// <summary>
				/// A failure logs, calls DoPause, plays the failure tune and turns the blinking off
				/// before returning to BarcodeReadWait, since that state has no Entry to do it.
				/// </summary>
				protected internal override void barcodeReadFail(PresentationContext context)
				{
					Presentation ctxt = context.Owner;
					context.State.Exit(context);
					context.ClearState();

					try
					{
						ctxt.ActionLogEvent("barcodeReadFail");
						ctxt.DoPause();
						ctxt.ActionUITune(UITune.Failure);
						ctxt.ActionUILedSetBlinking(false);
					}
					finally
					{
						context.State = PresentationContext.MainMap.BarcodeReadWait;
						context.State.Entry(context);
					}
					return;
				}

				/// <summary>
				/// A success logs, calls DoPause and plays the success tune. It relies on
				/// Connected.Entry to stop the blinking.
				/// </summary>
				protected internal override void barcodeReadSuccess(PresentationContext context)
				{
					Presentation ctxt = context.Owner;
					context.State.Exit(context);
					context.ClearState();

					try
					{
						ctxt.ActionLogEvent("barcodeReadSuccess");
						ctxt.DoPause();
						ctxt.ActionUITune(UITune.Success);
					}
					finally
					{
						context.State = PresentationContext.MainMap.Connected;
						context.State.Entry(context);
					}
					return;
				}
				internal MainMap_BarcodeReadStart(String name, int id)
				:base(name, id)
				{}
			}
		}

		#pragma warning restore 1591
	}
}

#pragma warning restore 1591
