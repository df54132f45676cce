namespace Syrovio.Tuner4TRONIC.Communication
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;
    using System.Management;
    using System.Text;
    using System.Threading.Tasks;
    using System.Timers;
    using Syrovio.Tools.Logging;
    using Syrovio.Tuner4TRONIC.Common;
    using Syrovio.Tuner4TRONIC.Common.Helpers;

    /// <summary>
    /// Contains the methods and Properties related to DaliUnit
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1063:ImplementIDisposableCorrectly", Justification = "This is a base class for programming. This is reviewed.")]
    public class DaliUnit : MyHIDDevice, IDeviceBase, IDaliUnit, IProgrammer
    {
        /// <summary>
        /// Constant for send off set value
        /// </summary>
        private const byte SendOffset = 0;

        /// <summary>
        /// Contains the DaliFirmware status
        /// Only supported 2.5 or above firmware
        /// </summary>
        private readonly DaliFirmwareNotSupported daliFirmwareNotSupported = new DaliFirmwareNotSupported();

        /// <summary>
        /// Contains the Dali INITIAL State instance
        /// </summary>
        private readonly DaliInitial daliInitialStateInstance = new DaliInitial();

        /// <summary>
        /// DALI power failure
        /// </summary>
        private readonly DaliPowerFailure daliPowerFailureStateInstance = new DaliPowerFailure();

        /// <summary>
        /// DALI  READY status state
        /// </summary>
        private readonly DaliReadyStatus daliReadyStatusStateInstance = new DaliReadyStatus();

        /// <summary>
        /// DALI short circuit state
        /// </summary>
        private readonly DaliShortCircuit daliShortCircuitStateInstance = new DaliShortCircuit();

        /// <summary>
        /// Query DALI name status
        /// </summary>
        private readonly QueryDaliName queryDaliNameStateInstance = new QueryDaliName();

        /// <summary>
        /// Query DALI status state
        /// </summary>
        private readonly QueryDaliVersion queryDaliVersionStateInstance = new QueryDaliVersion();

        /// <summary>
        /// Query power status state instance
        /// </summary>
        private readonly QueryPowerStatus queryPowerStatusStateInstance = new QueryPowerStatus();

        /// <summary>
        /// Power ON
        /// </summary>
        private readonly PowerOn powerOnStateInstanceStateInstance = new PowerOn();

        /// <summary>
        /// Power OFF
        /// </summary>
        private readonly PowerOff powerOffStateInstanceStateInstance = new PowerOff();

        /// <summary>
        /// Update DALI name
        /// </summary>
        private readonly UpdateDaliName updateDaliNameStateInstance = new UpdateDaliName();

        /// <summary>
        /// USB removed status state
        /// </summary>
        private readonly USBRemoved usbRemovedStateInstance = new USBRemoved();

        /// <summary>
        /// DALI state machine
        /// </summary>
        private readonly FiniteStateMachine<ProgrammerStates, DaliStatesAction> daliStateMachine;

        /// <summary>
        /// Contains the luminaire device values
        /// </summary>
        private readonly ILuminaireDevice luminaire;

        /// <summary>
        /// Indicates whether refresh 'DALI NAME' or not?
        /// </summary>
        private bool updateDaliName;

        /// <summary>
        /// Contains the boolean value stored the short circuit status
        /// </summary>
        private bool daliShortCircuit;

        /// <summary>
        /// Contains the firmware version
        /// </summary>
        private float daliVersion;

        /// <summary>
        /// Contains the firmware version as major and minor number, for the 2.5 check
        /// </summary>
        private Version daliFirmwareVersion = new Version(0, 0);

        /// <summary>
        /// Indicates whether dali version is received or not?
        /// </summary>
        private bool isDaliVersionReceived;

        /// <summary>
        /// Indicates whether power is on or not?
        /// </summary>
        private bool isPowerOn;

        /// <summary>
        /// Indicates whether is accessible
        /// </summary>
        private bool isAccessible;

        /// <summary>
        /// Dali version read Action
        /// </summary>
        private Action<IDaliUnit> onDaliVersionReadComplete;

        /// <summary>
        /// Contains the callback for prefered device 
        /// </summary>
        private Func<IProgrammer, bool> preferredDeviceCallBack;

        /// <summary>
        /// Contains the off set value to send the values
        /// </summary>
        private byte sendOffset;

        /// <summary>
        /// Sends the position 
        /// </summary>
        private byte sendPos;

        /// <summary>
        /// Contains the sequence number
        /// </summary>
        private byte sequenceNr;

        /// <summary>
        /// Current sequence identifier
        /// </summary>
        private DaliSequence currentSequence;

        /// <summary>
        /// Contains the queued sequence items
        /// </summary>
        private Queue<DaliSequence> sequenceQueue;

        /// <summary>
        /// Contains the sequence repeat counter
        /// </summary>
        private byte sequenceRepeatRepeat;

        /// <summary>
        /// Dali magic name to be set.
        /// </summary>
        private string daliMagicName = string.Empty;

        /// <summary>
        /// Holds the daliSequence Locker
        /// </summary>
        private object sequenceQueueLocker = new object();

        /// <summary>
        /// Sequence timeout timer
        /// </summary>
        private Timer sequenceTimeoutTimer = new Timer(5000);

        /// <summary>
        /// Initializes a new instance of the DaliUnit class.
        /// </summary>
        public DaliUnit()
        {
            this.sequenceQueue = new Queue<DaliSequence>();

            // State machine and timer
            this.sequenceTimeoutTimer.Elapsed += this.SequenceTimeoutTimer_Elapsed;

            this.daliStateMachine = new FiniteStateMachine<ProgrammerStates, DaliStatesAction>();
            // Removing before adding keeps the handler from being attached twice.
            this.daliStateMachine.StateChanged -= this.DaliStateMachineStateChanged;
            this.daliStateMachine.StateChanged += this.DaliStateMachineStateChanged;

            this.RegisterHIDEvents();
            // Every reply from the device comes through this handler, including replies to the
            // state-machine queries set up below.
            this.DataRecieved += this.DaliUnit_DataRecieved;

            // Initialize the serial Dali commands.
            DaliCommandsContainer.InitClass();
            // Dali State machine start 
            this.daliInitialStateInstance.AddTransition(
                                                        DaliStatesAction.QueryDaliName,
                                                        () =>
                                                        this.updateDaliName,
                                                        this.updateDaliNameStateInstance.Instance(
                                                                                                  this.UpdateDaliName));
            this.daliInitialStateInstance.AddTransition(
                                                        DaliStatesAction.QueryDaliName,
                                                        null,
                                                        this.queryDaliNameStateInstance.Instance(
                                                                                                 this.SendDaliMagicNameQuery));
            this.daliInitialStateInstance.AddTransition(DaliStatesAction.USBRemoved, null, this.usbRemovedStateInstance);

            // Name and version are queried in a chain. The version query is sent only after the
            // name reply has moved the machine out of QueryDaliName.
            this.queryDaliNameStateInstance.AddTransition(
                                                          DaliStatesAction.DaliNameReceived,
                                                          null,
                                                          this.queryDaliVersionStateInstance.Instance(
                                                                                                      this.SendDaliMagicVersionQuery));

            // Transitions for the same action are tried in the order they are added, and the first
            // one whose guard holds wins. This guard must stay ahead of the plain DaliShortcircuit
            // guard below. Otherwise a probed unit with a short circuit would go to the
            // short-circuit state and not query power status.
            this.queryDaliVersionStateInstance.AddTransition(
                                                             DaliStatesAction.ValidVersion,
                                                             () =>
                                                             this.DaliShortcircuit && this.DisposeOnInit,
                                                             this.queryPowerStatusStateInstance.Instance(
                                                                                                         this.SendPowerStatusQuery));
            this.queryDaliVersionStateInstance.AddTransition(
                                                             DaliStatesAction.ValidVersion,
                                                             () =>
                                                             this.DaliShortcircuit,
                                                             this.daliShortCircuitStateInstance.Instance(this.Reset));
            // The null guard is the fallback when neither short-circuit guard holds, so it must be
            // registered after them.
            this.queryDaliVersionStateInstance.AddTransition(
                                                             DaliStatesAction.ValidVersion,
                                                             null,
                                                             this.daliReadyStatusStateInstance.Instance(this.Reset));
            this.queryDaliVersionStateInstance.AddTransition(
                                                             DaliStatesAction.InValidVersion,
                                                             null,
                                                             this.daliFirmwareNotSupported.Instance(this.Reset));

            this.queryPowerStatusStateInstance.AddTransition(
                                                             DaliStatesAction.PowerOff,
                                                             null,
                                                             this.powerOnStateInstanceStateInstance.Instance(
                                                                                                             this.SendPowerOnCommand));
            this.queryPowerStatusStateInstance.AddTransition(
                                                             DaliStatesAction.PowerOn,
                                                             null,
                                                             this.powerOffStateInstanceStateInstance.Instance(
                                                                                                              this.SendPowerOffCommand));

            // After a name write, the name is read back, so Name reflects what the device stores.
            this.updateDaliNameStateInstance.AddTransition(
                                                           DaliStatesAction.DaliNameSet,
                                                           null,
                                                           this.queryDaliNameStateInstance.Instance(
                                                                                                    this.SendDaliMagicNameQuery));

            this.daliReadyStatusStateInstance.AddTransition(
                                                            DaliStatesAction.QueryDaliName,
                                                            null,
                                                            this.queryDaliNameStateInstance.Instance(
                                                                                                     this.SendDaliMagicNameQuery));
            this.daliReadyStatusStateInstance.AddTransition(
                                                            DaliStatesAction.UpdateDaliName,
                                                            null,
                                                            this.updateDaliNameStateInstance.Instance(
                                                                                                      this.UpdateDaliName));
            this.daliReadyStatusStateInstance.AddTransition(
                                                            DaliStatesAction.DaliShortCut,
                                                            null,
                                                            this.daliShortCircuitStateInstance.Instance(this.Reset));
            this.daliReadyStatusStateInstance.AddTransition(
                                                            DaliStatesAction.SupplyExternalVoltage,
                                                            null,
                                                            this.daliPowerFailureStateInstance.Instance(this.Reset));
            this.daliReadyStatusStateInstance.AddTransition(
                                                            DaliStatesAction.SupplyOverload,
                                                            null,
                                                            this.daliPowerFailureStateInstance.Instance(this.Reset));
            this.daliReadyStatusStateInstance.AddTransition(
                                                            DaliStatesAction.SupplyOverVoltage,
                                                            null,
                                                            this.daliPowerFailureStateInstance.Instance(this.Reset));
            this.daliReadyStatusStateInstance.AddTransition(
                                                            DaliStatesAction.USBRemoved,
                                                            null,
                                                            this.usbRemovedStateInstance.Instance());

            this.powerOnStateInstanceStateInstance.AddTransition(
                                                                 DaliStatesAction.DaliShortCut,
                                                                 null,
                                                                 this.daliShortCircuitStateInstance.Instance(
                                                                                                             this.Reset));
            this.powerOnStateInstanceStateInstance.AddTransition(
                                                                 DaliStatesAction.SupplyExternalVoltage,
                                                                 null,
                                                                 this.daliPowerFailureStateInstance.Instance(
                                                                                                             this.Reset));
            this.powerOnStateInstanceStateInstance.AddTransition(
                                                                 DaliStatesAction.SupplyOverload,
                                                                 null,
                                                                 this.daliPowerFailureStateInstance.Instance(this.Reset));
            this.powerOnStateInstanceStateInstance.AddTransition(
                                                                 DaliStatesAction.SupplyOverVoltage,
                                                                 null,
                                                                 this.daliPowerFailureStateInstance.Instance(this.Reset));
            this.powerOnStateInstanceStateInstance.AddTransition(
                                                                 DaliStatesAction.USBRemoved,
                                                                 null,
                                                                 this.usbRemovedStateInstance.Instance());
            this.powerOnStateInstanceStateInstance.AddTransition(
                                                                 DaliStatesAction.PowerOn,
                                                                 null,
                                                                 this.powerOffStateInstanceStateInstance.Instance(
                                                                                                                  this.SendPowerOffCommand));

            this.powerOffStateInstanceStateInstance.AddTransition(
                                                                  DaliStatesAction.PowerOff,
                                                                  null,
                                                                  this.daliReadyStatusStateInstance.Instance(this.Reset));

            this.daliShortCircuitStateInstance.AddTransition(
                                                             DaliStatesAction.PowerOn,
                                                             null,
                                                             this.daliReadyStatusStateInstance.Instance(this.Reset));
            // A QueryDaliName request while in short circuit queries power status instead of
            // reading the name, so GoOnline can recover from a short once it has cleared.
            this.daliShortCircuitStateInstance.AddTransition(
                                                             DaliStatesAction.QueryDaliName,
                                                             null,
                                                             this.queryPowerStatusStateInstance.Instance(
                                                                                                         this.SendPowerStatusQuery));
            this.daliShortCircuitStateInstance.AddTransition(
                                                             DaliStatesAction.USBRemoved,
                                                             null,
                                                             this.usbRemovedStateInstance.Instance());
            this.daliShortCircuitStateInstance.AddTransition(
                                                             DaliStatesAction.DaliShortCut,
                                                             null,
                                                             this.daliShortCircuitStateInstance.Instance(this.Reset));

            this.daliPowerFailureStateInstance.AddTransition(
                                                             DaliStatesAction.QueryPowerStatus,
                                                             null,
                                                             this.queryPowerStatusStateInstance.Instance(
                                                                                                         this.SendPowerStatusQuery));

            // This sets the starting state directly and comes after all transitions are wired.
            // Close resets to the same instance.
            this.daliStateMachine.CurrentState = this.daliInitialStateInstance;

            this.luminaire = new Luminaire(this);
        }

        /// <summary>
        /// Notifies when writeresponse is invalid
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1009:DeclareEventHandlersCorrectly", Justification = "Reviewed and discussed with SYROVIO Quality team and agreed on ignoring")]
        public event Action DaliWriteResponseMismatch;

        /// <summary>
        /// Notifies the user when ECG disconnected from DALI Programmer
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1009:DeclareEventHandlersCorrectly", Justification = "Reviewed and discussed with SYROVIO Quality team and agreed on ignoring")]
        public event Action DaliECGDisconnected;

        /// <summary>
        /// Notifies the user when ReadValue command fails.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1009:DeclareEventHandlersCorrectly", Justification = "Reviewed and discussed with SYROVIO Quality team and agreed on ignoring")]
        public event Action DaliResponseTimeout;

        /// <summary>
        /// Notifies the user when ReadValue command fails.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1009:DeclareEventHandlersCorrectly", Justification = "Reviewed and discussed with SYROVIO Quality team and agreed on ignoring")]
        public event Action DaliReadValueResponseTimeout;

        /// <summary>
        /// Dali version received
        /// </summary>
        public event Action<IDaliUnit> DaliVersionReadComplete
        {
            add
            {
                // The handler is added with a compare-and-swap loop, so two threads that subscribe
                // at the same time cannot lose each other's handler. The loop runs again whenever
                // another thread replaced the delegate between the read and the swap.
                Action<IDaliUnit> eventNotifier;
                Action<IDaliUnit> sourceEvent = this.onDaliVersionReadComplete;

                do
                {
                    eventNotifier = sourceEvent;
                    var destinationEvents = (Action<IDaliUnit>)Delegate.Combine(eventNotifier, value);
                    sourceEvent = System.Threading.Interlocked.CompareExchange(ref this.onDaliVersionReadComplete, destinationEvents, eventNotifier);
                }
                while (sourceEvent != eventNotifier);

                // A late subscriber is called at once if the version was already read, so it does
                // not wait for a reply that has already come. Note that this calls every handler,
                // not only the new one.
                if (this.isDaliVersionReceived)
                {
                    this.RaiseDaliVersionReadComplete();
                }
            }

            remove
            {
                // Removing uses the same compare-and-swap loop as adding, for the same reason.
                Action<IDaliUnit> unsubscribeNotifier;
                Action<IDaliUnit> sourceEvent = this.onDaliVersionReadComplete;
                do
                {
                    unsubscribeNotifier = sourceEvent;
                    var destinationEvents = (Action<IDaliUnit>)Delegate.Remove(unsubscribeNotifier, value);
                    sourceEvent = System.Threading.Interlocked.CompareExchange(ref this.onDaliVersionReadComplete, destinationEvents, unsubscribeNotifier);
                }
                while (sourceEvent != unsubscribeNotifier);
            }
        }

        /// <summary>
        /// Power status changed notifier
        /// </summary>
        public event Action<bool> PowerStatusChanged;

        /// <summary>
        /// Raised when programmer connected.
        /// </summary>
        public event EventHandler<EventArgs> ProgrammerConnected;

        /// <summary>
        /// Raised when programmer disconnected.
        /// </summary>
        public event EventHandler<EventArgs> ProgrammerDisconnected;

        /// <summary>
        /// Raised when programmer reconnected.
        /// </summary>
        public event EventHandler<EventArgs> ProgrammerReconnected;

        /// <summary>
        /// Raised when short circuit detected.
        /// </summary>
        public event Action ShortCutDetected;

        /// <summary>
        /// State Changed event handler
        /// </summary>
        public event Action<ProgrammerStates> StateChanged;

        /// <summary>
        /// Name update handler
        /// </summary>
        public event EventHandler<BoolEventArgs> UpdateNameStatus;

        /// <summary>
        /// Notifies when status changed.
        /// </summary>
        public event EventHandler<EventArgs> StatusChanged;

        /// <summary>
        /// Gets the queued sequenz items.
        /// </summary>
        /// <value>The queued sequence items.</value>
        public Queue<DaliSequence> DaliSequenceQueue
        {
            get
            {
                return this.sequenceQueue;
            }
        }

        /// <summary>
        /// Gets or sets the port.
        /// </summary>
        /// <value>The port.</value>
        public byte Port { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [accessible].
        /// </summary>
        /// <value><c>true</c> if [accessible]; otherwise, <c>false</c>.</value>
        public bool Accessible
        {
            get
            {
                return this.isAccessible;
            }

            set
            {
                // When the device becomes inaccessible, power is cleared directly, so no
                // PowerStatusChanged event is raised.
                if (!value)
                {
                    this.isPowerOn = false;
                }

                this.isAccessible = value;
            }
        }
        
        /// <summary>
        /// Gets or sets whether the dali short circuit is detected or not?
        /// </summary>
        /// <value><c>true</c> if [dali short circuit]; otherwise, <c>false</c>.</value>
        public bool DaliShortcircuit
        {
            get
            {
                return this.daliShortCircuit;
            }

            set
            {
                this.daliShortCircuit = value;
                if (value)
                {
                    LogBook.Add(LogCategory.Communication, LogType.Exception, "Dali Shortcut." + this.ToString());
                    if (this.ShortCutDetected != null)
                    {
                        this.ShortCutDetected();
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [device found].
        /// </summary>
        /// <value><c>true</c> if [device found]; otherwise, <c>false</c>.</value>
        public bool DeviceFound { get; set; }

        /// <summary>
        /// Gets the device identifier.
        /// </summary>
        /// <value>The device identifier.</value>
        public string DeviceID
        {
            get { return this.DevicePathName; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether  device name editable or not?
        /// </summary>
        /// <value><c>true</c> if [device name editable]; otherwise, <c>false</c>.</value>
        public bool DeviceNameEditable { get; set; }

        /// <summary>
        /// Gets the device type.
        /// </summary>
        /// <value>The device type.</value>
        public DeviceTypes DeviceType
        {
            get
            {
                return DeviceTypes.USB;
            }
        }

        /// <summary>
        /// Gets the luminaire device.
        /// </summary>
        /// <value>The luminaire device.</value>
        public ILuminaireDevice LuminaireDevice
        {
            get
            {
                return this.luminaire;
            }
        }

        /// <summary>
        /// Gets the version.
        /// </summary>
        /// <value>The version.</value>
        public float FWVersion
        {
            get
            {
                return this.daliVersion;
            }
        }

        /// <summary>
        /// Gets a value indicating whether [version has been checked and supported].
        /// Only 2.5 or above version is supported.
        /// Anyother version Disconnects the Dali Programmer.
        /// </summary>
        /// <value><c>true</c> if [version supported]; otherwise, <c>false</c>.</value>
        public bool FWVersionSupported
        {
            get
            {
                // A version of 0 means no reply has been parsed yet, and it counts as supported
                // here. That keeps IsConnected and ErrorCode from reporting UnSupported before the
                // version query has been answered. Only a nonzero version below 2.5 is rejected.
                if ((this.daliVersion > 0.0f) && (this.daliFirmwareVersion < new Version(2, 5)))
                {
                    return false;
                }

                return true;
            }
        }

        /// <summary>
        /// Gets the interface type.
        /// </summary>
        /// <value>The interface type.</value>
        public ApplicationConstants.ProgInterfaceType InterfaceType
        {
            get
            {
                return ApplicationConstants.ProgInterfaceType.DALI;
            }
        }

        /// <summary>
        /// Gets a value indicating whether is connected
        /// </summary>
        /// <value><c>true</c> if this instance is connected; otherwise, <c>false</c>.</value>
        public bool IsConnected
        {
            get { return this.IsOpen && this.FWVersionSupported; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [power status].
        /// </summary>
        /// <value><c>true</c> if [power status]; otherwise, <c>false</c>.</value>
        public bool IsPowerOn
        {
            get
            {
                return this.isPowerOn;            
            }

            set
            {
                this.isPowerOn = value;
                // Power change handlers run on a pool task, so a handler does not block the
                // receive path. The order in which they are delivered is not guaranteed.
                Task.Factory.StartNew(() =>
                {
                    if (this.PowerStatusChanged != null)
                    {
                        this.PowerStatusChanged(value);
                    }
                });
            }
        }

        /// <summary>
        /// Gets a value indicating whether [is prefered device].
        /// </summary>
        /// <value><c>true</c> if [is prefered device]; otherwise, <c>false</c>.</value>
        public bool IsPreferredDevice
        {
            get
            {
                if (this.preferredDeviceCallBack != null)
                {
                    if (this.preferredDeviceCallBack(this))
                    {
                        return true;
                    }
                }

                return false;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is valid.
        /// </summary>
        /// <value><c>true</c> if this instance is valid; otherwise, <c>false</c>.</value>
        public bool IsValid
        {
            get
            {
                // UnSupported outranks every other error. ShortCircuit still counts as valid, so
                // the programmer stays listed while the short is present.
                if (this.ErrorCode == ApplicationConstants.PIErrorCode.UnSupported)
                {
                    return false;
                }

                if (this.ErrorCode == ApplicationConstants.PIErrorCode.NoError
                    || this.ErrorCode == ApplicationConstants.PIErrorCode.ShortCircuit || this.IsPowerOn)
                {
                    return true;
                }

                return false;
            }
        }

        /// <summary>
        /// Gets the error code.
        /// </summary>
        /// <value>The error code.</value>
        public ApplicationConstants.PIErrorCode ErrorCode
        {
            get
            {
                // Error codes have a fixed priority: removed, then unsupported firmware, then
                // short circuit, then the supply states.
                if (!this.Accessible)
                {
                    return ApplicationConstants.PIErrorCode.USBRemoved;
                }

                if (!this.FWVersionSupported)
                {
                    return ApplicationConstants.PIErrorCode.UnSupported;
                }

                if (this.DaliShortcircuit)
                {
                    return ApplicationConstants.PIErrorCode.ShortCircuit;
                }

                if (this.daliStateMachine.CurrentState.MyState == ProgrammerStates.SupplyExternalVoltage)
                {
                    return ApplicationConstants.PIErrorCode.ExternalVoltage;
                }

                if (this.daliStateMachine.CurrentState.MyState == ProgrammerStates.SupplyOverload)
                {
                    return ApplicationConstants.PIErrorCode.OverLoad;
                }

                if (this.daliStateMachine.CurrentState.MyState == ProgrammerStates.SupplyOvervoltage)
                {
                    return ApplicationConstants.PIErrorCode.OverVoltage;
                }

                return ApplicationConstants.PIErrorCode.NoError;
            }
        }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>The name of the device.</value>
        public string Name
        {
            get
            {
                return this.daliMagicName;
            }

            set
            {
                if (this.daliMagicName != value)
                {
                    this.UpdateDaliName(value);
                }
            }
        }

        /// <summary>
        /// Gets the state of dali
        /// </summary>
        public ProgrammerStates State
        {
            get
            {
                return this.daliStateMachine.CurrentState.MyState;
            }
        }

        /// <summary>
        /// Routine is called when the 'POWER OFF' command is sent
        /// </summary>
        public void SendPowerOffCommand()
        {
            byte[] buffer = new byte[64];
            var cmd = new DaliEvent(TypeDaliEventType.PowerOff);
            cmd.ToBinary(buffer, SendOffset + 1);
            this.SendData(buffer);
        }

        /// <summary>
        /// Routine is called when the 'POWER ON' command is sent
        /// </summary>
        public void SendPowerOnCommand()
        {
            byte[] buffer = new byte[64];
            var cmd = new DaliEvent(TypeDaliEventType.PowerOn);
            cmd.ToBinary(buffer, SendOffset + 1);
            this.SendData(buffer);
        }

        /// <summary>
        /// Routine is called when the 'POWER STATUS' query command is sent
        /// </summary>
        public void SendPowerStatusQuery()
        {
            byte[] buffer = new byte[64];
            var cmd = new DaliEvent(TypeDaliEventType.QueryPower);
            cmd.ToBinary(buffer, SendOffset + 1);
            this.SendData(buffer);
        }

        #region IDaliUnit Members

        /// <summary>
        /// Routine to Activate or Deactivate the output wire.
        /// True - Activate the output wire and check it by reading Byte-0x50
        /// False - Deactivate the output wire and check it by reading Byte-0x50
        /// </summary>
        /// <param name="activatetheoutput">if set to <c>true</c> [activatetheoutput].</param>
        public void ActivateorDeactivateoutputWire(bool activatetheoutput)
        {
        }

        /// <summary>
        /// Closes the serial communication.
        /// </summary>
        public void Close()
        {
            this.isDaliVersionReceived = false;
            // Close resets the machine, so the next open starts the name and version queries again
            // from the beginning.
            this.daliStateMachine.CurrentState = this.daliInitialStateInstance;

            if (this.luminaire != null)
            {
                this.luminaire.StopProgramming(InitiatedBy.Programmer);
            }

            base.Close();
        }

        /// <summary>
        /// Connects to DALI Programmer.
        /// </summary>
        /// <returns>True - Programmer connected</returns>
        public bool Connect()
        {
            return this.Connect(false);
        }

        /// <summary>
        /// Connects the specified dispose.
        /// </summary>
        /// <param name="dispose">if set to <c>true</c> [dispose].</param>
        /// <returns>
        ///   <c>true</c> if connected; otherwise, <c>false</c>.
        /// </returns>
        public bool Connect(bool dispose)
        {
            try
            {
                if (this.IsOpen)
                {
                    this.RaiseProgrammerConnected();
                    return true;
                }

                this.Open(dispose);
                return true;
            }
            catch (Exception exception)
            {
                // logs the exception details
                LogBook.Add(LogType.Exception, exception);
                return false;
            }
        }

        /// <summary>
        /// Overrides the default implementation to support value checking.
        /// </summary>
        /// <param name="obj">The object.</param>
        /// <returns>Returns true or false</returns>
        public override bool Equals(object obj)
        {
            if (!(obj is DaliUnit))
            {
                return false;
            }

            // checks the equality based on dali uniqueID
            if (this.DevicePathName == (obj as DaliUnit).DevicePathName)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Returns hashcode for this instance
        /// </summary>
        /// <returns>hashcode</returns>
        public override int GetHashCode()
        {
            // The hash comes from the base object while equality compares DevicePathName.
            return base.GetHashCode();
        }

        /// <summary>
        /// Goes online.
        /// </summary>
        public void GoOnline()
        {
            // When the port is closed, opening it starts the query chain. When it is already open,
            // a name query runs instead.
            if (!this.IsOpen)
            {
                if (!this.Connect(true))
                {
                    this.RaiseStatusChange();
                    return;
                }
            }
            else
            {
                this.QueryDaliNameStatus();
            }
        }

        /// <summary>
        /// Prioritizes the prefered device.
        /// </summary>
        /// <param name="preferredDeviceCallBack">The callback.</param>
        public void IsPreferredDeviceCallBack(Func<IProgrammer, bool> preferredDeviceCallBack)
        {
            this.preferredDeviceCallBack = preferredDeviceCallBack;
        }

        #endregion

        #region IProgrammer Members

        /// <summary>
        /// Stops the dali sequence processing.
        /// </summary>
        public void AbortSequence()
        {
            this.sequenceTimeoutTimer.Stop();
        }

        /// <summary>
        /// Sends an sequence abort command to the Dali Programmer
        /// </summary>
        public void SendAbortCommand()
        {
            this.SendAbort();
        }

        /// <summary>
        /// Sends the sequence.
        /// </summary>
        /// <param name="sequence">The sequence.</param>
        /// <returns>
        ///   <c>true</c> if dali sequence is valid.; otherwise, <c>false</c>.
        /// </returns>
        public bool SendSequence(DaliSequence sequence)
        {
            // A sequence is accepted only when bus power is on and the sequence has at least one
            // step. Otherwise nothing is queued.
            if (this.IsPowerOn && (sequence.Count > 0))
            {
                this.AddSequence(sequence);
                this.StartSequence();
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Sends the dali sequence step.
        /// </summary>
        /// <param name="daliSequenceStep">The dali sequence step identifier.</param>
        /// <returns>
        ///   <c>true</c> if Dali sequence step valid.; otherwise, <c>false</c>.
        /// </returns>
        public bool SendDaliSequenceStep(DaliSequenceStep daliSequenceStep)
        {
            if (this.IsPowerOn && (daliSequenceStep != null))
            {
                var buffer = new byte[64];
                // Leading byte 5 marks a sequence-step report, and the step itself is written from
                // the next byte.
                buffer[this.sendOffset] = 5;
                daliSequenceStep.ToBinary(buffer, (byte)(this.sendOffset + 1));
                this.SendData(buffer);                
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Gets Sequence number
        /// </summary>
        /// <returns>sequence number</returns>
        public byte GetSequenceNr()
        {
            // Sequence numbers wrap from 255 to 1 and skip 0. A Finish reply's DaliType is matched
            // against Nr, so 0 stays free.
            this.sequenceNr++;
            if (this.sequenceNr == 0)
            {
                this.sequenceNr = 1;
            }

            return this.sequenceNr;
        }

        /// <summary>
        /// Adds the sequence.
        /// </summary>
        /// <param name="sequence">The sequence.</param>
        public void AddSequence(DaliSequence sequence)
        {
            // Numbering and enqueueing happen under the same lock, so queued sequences get numbers
            // in queue order.
            lock (this.sequenceQueueLocker)
            {
                sequence.Nr = this.GetSequenceNr();
                this.sequenceQueue.Enqueue(sequence);
            }
        }

        /// <summary>
        /// Starts the sequence.
        /// </summary>
        public void StartSequence()
        {
            // Only one sequence is in flight at a time. A call while one is active leaves the new
            // one queued, and it is started when the reply handler clears currentSequence.
            if (this.currentSequence == null)
            {
                lock (this.sequenceQueueLocker)
                {
                    if (this.sequenceQueue.Count > 0)
                    {
                        this.currentSequence = this.sequenceQueue.Dequeue();
                    }
                }

                if (this.currentSequence != null)
                {
                    this.sendPos = 0;
                    this.sequenceRepeatRepeat = 0;
                    this.PrepareStartDataBlock(true);
                    // The timer is stopped and then started, so each sequence gets a fresh 5000 ms
                    // window.
                    this.sequenceTimeoutTimer.Stop();
                    this.sequenceTimeoutTimer.Start();
                }
            }
            else
            {
                LogBook.Add(LogCategory.Communication, LogType.Exception, "StartSequence. CurrentSequence is still active.");
            }
        }

        /// <summary>
        /// Clears the sequence queue.
        /// </summary>
        public void ClearDaliSequence()
        {
            this.sequenceTimeoutTimer.Stop();
            this.currentSequence = null;
            if (this.sequenceQueue != null)
            {
                this.sequenceQueue.Clear();
            }
        }

        /// <summary>
        /// Sends an Cancellation Command
        /// </summary>
        public void SendAbort()
        {
            DaliSequenceStep step = new DaliSequenceStep(0, TypeDaliSequenceStepType.Cancel, 0);
            this.SendDaliSequenceStep(step);
        }
    
    #endregion

        #region Public methods

        /// <summary>
        /// Representation of any instance in string format
        /// </summary>
        /// <returns>String</returns>
        public string ToString()
        {
            return string.Format("DALI: USB ID: {0}, Name: {1}, FW Version: {2}", this.DeviceID, this.Name, this.FWVersion);
        }

        /// <summary>
        /// Aborts the ECG progarmmaing.
        /// </summary>
        internal void StopECGProgramming()
        {
            if (this.sequenceTimeoutTimer != null)
            {
                this.sequenceTimeoutTimer.Stop();
            }

            if (this.luminaire != null)
            {
                this.luminaire.StopProgramming(InitiatedBy.Programmer);
            }
        }

        /// <summary>
        /// Handles the Elapsed event of the sequenceTimeoutTimer_Elapsed control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Timers.ElapsedEventArgs"/> instance containing the event data.</param>
        private void SequenceTimeoutTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            // Enabled is checked as well, because an Elapsed event already queued on the thread
            // pool can still run after Stop.
            if (this.sequenceTimeoutTimer.Enabled && (this.currentSequence != null))
            {
                this.sequenceTimeoutTimer.Stop();
                this.SequenceTimeout(sender);
            }
        }

        /// <summary>
        /// Sequence timeout
        /// </summary>
        /// <param name="state">The state.</param>
        private void SequenceTimeout(object state)
        {
            LogBook.Add(LogCategory.Debug, LogType.Exception, "Sequence Timeout");
            if (this.currentSequence != null)
            {
                foreach (DaliSequenceItem item in this.currentSequence)
                {
                    LogBook.Add(LogCategory.Debug, LogType.Exception, item.ToString());
                }
            }

            // ClearDaliSequence sets currentSequence to null, so the sequence is kept first and
            // its result callback is still called here, with Timeout so no handler counts it as
            // a reply.
            DaliSequence timedOutSequence = this.currentSequence;
            this.ClearDaliSequence();
            if (timedOutSequence != null && timedOutSequence.DlgResult != null)
            {
                timedOutSequence.DlgResult(0, TypeSequenceResult.Timeout, timedOutSequence);
            }

            // In left out scenario, ECG communication missing scenario causes timeout in DALI Communication. Dali Comm timeout doesn't happen
            // if ECG communication is left out, so manually starting.
            if (!this.IsConnected && (this.LuminaireDevice != null) && this.LuminaireDevice.IsAutoProgramming)
            {
                this.Connect();
                if (this.StateChanged != null)
                {
                    this.StateChanged(this.State);
                }
            }
            else
            {
                this.RaiseDaliResponseTimeout();
            }
        }

        /// <summary>
        /// Queries for dali name status.
        /// </summary>
        private void QueryDaliNameStatus()
        {
            this.daliStateMachine.CurrentState.Run(this.daliStateMachine, DaliStatesAction.QueryDaliName);
        }

        /// <summary>
        /// Updates new  dali name.
        /// </summary>
        private void UpdateDaliName()
        {
            // The flag is cleared before sending, so the initial state's guard does not send the
            // write again on the next query.
            this.updateDaliName = false;

            // Create Byte Array to Serial the DALI Serial Command
            byte[] buffer = new byte[64];
            int offset = 0;

            // write Dali Name
            // Byte 0x050 = 0x06
            buffer[0 + offset] = 6;

            // Byte 0x051 = 0x02
            buffer[1 + offset] = 2;

            // Byte 0x052 = 0x00
            buffer[2 + offset] = 0;

            // Byte 0x053 = 0x00
            buffer[3 + offset] = 0;

            // Byte 0x054 = DALI-Name (50 Zeichen) im Format UTF-8
            byte[] daliMagicNameByteArray = Encoding.UTF8.GetBytes(this.daliMagicName);
            // The name is cut to fit the 64-byte report after the 4 header bytes, so at most 60
            // bytes of UTF-8 are sent. The cut can fall inside a multi-byte character.
            int nameLength = Math.Min(daliMagicNameByteArray.Length, buffer.Length - (4 + offset));
            Buffer.BlockCopy(daliMagicNameByteArray, 0, buffer, 4 + offset, nameLength);
            this.SendData(buffer);
        }

        /// <summary>
        /// Processes dali magic name query response
        /// </summary>
        /// <param name="daliNameQueryResult">dali name query result</param>
        private void DaliMagicNameReceived(byte[] daliNameQueryResult)
        {
            // Byte 54 is an Offset. Currently return value 0x00.
            // If any offset is returned from Dali Programmer this code must be changed.
            if (daliNameQueryResult[4] == 0 && daliNameQueryResult[5] == 0)
            {
                int offset = 6;
                byte[] magicCopy = new byte[daliNameQueryResult.Length - offset];
                // The name runs from byte 6 up to the first 0xFF. If there is no 0xFF, the code
                // copies up to the end of the reply.
                int endIndex = Array.FindIndex(daliNameQueryResult, offset, x => x == 0xFF);
                if (endIndex < 0)
                {
                    endIndex = daliNameQueryResult.Length;
                }

                // If the terminator is found right at offset 6, the length is 0 and the name
                // becomes empty. The clamp only guards against a negative length.
                int tmpLength = endIndex - offset;
                if (tmpLength < 0)
                {
                    tmpLength = 0;
                }

                Array.Copy(daliNameQueryResult, offset, magicCopy, 0, tmpLength);
                // The name buffer is padded with zeros. Removing "\0" removes the padding, and
                // it also removes any NUL characters inside the name.
                this.daliMagicName = new string(Encoding.UTF8.GetChars(magicCopy)).Replace("\0", string.Empty);
            }

            this.daliStateMachine.CurrentState.Run(this.daliStateMachine, DaliStatesAction.DaliNameReceived);
        }

        /// <summary>
        /// Updates the name of the dali.
        /// </summary>
        /// <param name="value">The value.</param>
        private void UpdateDaliName(string value)
        {
            // When the port is closed, the pending name and flag are stored before connecting. The
            // guarded transition in the initial state then writes the name once the connection
            // runs the QueryDaliName path.
            if (!this.IsOpen)
            {
                this.updateDaliName = true;
                this.daliMagicName = value;
                if (!this.Connect(true))
                {
                    // If the connection fails, the flag is cleared so a later connect does not
                    // write a stale name. Subscribers get a false status.
                    this.updateDaliName = false;
                    this.RaiseDaliNameUpdateFailed();
                    return;
                }
                else
                {
                    this.daliMagicName = value;
                    this.updateDaliName = true;
                }
            }
            else
            {
                // The flag is set even though the Ready state's UpdateDaliName transition does not
                // check it. UpdateDaliName and DaliMagicNameSet both clear it again.
                this.daliMagicName = value;
                this.updateDaliName = true;
                this.daliStateMachine.CurrentState.Run(this.daliStateMachine, DaliStatesAction.UpdateDaliName);
            }
        }

        /// <summary>
        /// Raises the dali name update failed.
        /// </summary>
        private void RaiseDaliNameUpdateFailed()
        {
            if (this.UpdateNameStatus != null)
            {
                this.UpdateNameStatus(this, new BoolEventArgs(false));
            }
        }

        /// <summary>
        /// Processes dali magic query response
        /// </summary>
        private void DaliMagicVersionReceived()
        {
            // Unlike FWVersionSupported, a version of 0 is treated as invalid here, because a
            // reply has arrived and 0 means it was useless.
            if ((!(this.daliVersion == 0f)) && (this.daliFirmwareVersion >= new Version(2, 5)))
            {
                this.daliStateMachine.CurrentState.Run(this.daliStateMachine, DaliStatesAction.ValidVersion);
            }
            else
            {
                this.daliStateMachine.CurrentState.Run(this.daliStateMachine, DaliStatesAction.InValidVersion);
            }

            // The flag is set after the state machine has moved on. A subscriber that attaches
            // later is still notified at once through the event's add accessor.
            this.isDaliVersionReceived = true;

            // When DisposeOnInit is set the unit is only being probed, and Reset closes it again,
            // so no connected event is raised.
            if (!this.DisposeOnInit && this.IsConnected)
            {
                this.RaiseProgrammerConnected();
            }

            this.RaiseDaliVersionReadComplete();
        }

        /// <summary>
        /// Dalis the power off.
        /// </summary>
        private void DaliPowerOff()
        {
            this.IsPowerOn = false;
            this.daliStateMachine.CurrentState.Run(this.daliStateMachine, DaliStatesAction.PowerOff);
        }

        /// <summary>
        /// Dalis the power on.
        /// </summary>
        private void DaliPowerOn()
        {
            // The short-circuit flag is cleared before powering on, so ErrorCode stops reporting
            // ShortCircuit once power returns.
            this.DaliShortcircuit = false;
            this.IsPowerOn = true;
            this.daliStateMachine.CurrentState.Run(this.daliStateMachine, DaliStatesAction.PowerOn);
        }

        /// <summary>
        /// Dalis the shortcircuit detected.
        /// </summary>
        private void DaliShortcircuitDetected()
        {
            this.DaliShortcircuit = true;
            this.IsPowerOn = false;
            this.daliStateMachine.CurrentState.Run(this.daliStateMachine, DaliStatesAction.DaliShortCut);
        }

        /// <summary>
        /// Handler for Dali State Machine state change
        /// </summary>
        /// <param name="state">New State</param>
        private void DaliStateMachineStateChanged(State<ProgrammerStates, DaliStatesAction> state)
        {
            if (this.StateChanged != null)
            {
                this.StateChanged(this.State);
            }

            // When power is lost, the device is removed or the supply fails, programming stops.
            // SupplyExternalVoltage is not in this list.
            if (state.MyState == ProgrammerStates.DaliShortCut ||
                state.MyState == ProgrammerStates.USBRemoved ||
                state.MyState == ProgrammerStates.PowerOff ||
                state.MyState == ProgrammerStates.SupplyOverload ||
                state.MyState == ProgrammerStates.SupplyOvervoltage)
            {
                this.StopECGProgramming();
            }
        }

        /// <summary>
        /// Called when device is added.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void DaliUnitOnDeviceAdded(object sender, EventArgs e)
        {
            // Operation should be powered ON at the time of connection regardless of user Preference
            this.GoOnline();
        }

        /// <summary>
        /// Called when device is removed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void DaliUnitOnDeviceRemoved(object sender, EventArgs e)
        {
            LogBook.Add(LogCategory.Communication, LogType.Exception, "Dali Unit Disconnected." + this.ToString());
            if (this.ProgrammerDisconnected != null)
            {
                this.ProgrammerDisconnected(this, e);
            }
        }

        /// <summary>
        /// Handles the OnReconnectDali event of the DaliUnit control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void DaliUnit_OnReconnectDali(object sender, EventArgs e)
        {
            LogBook.Add(LogCategory.Communication, LogType.Exception, "Dali Unit Reconnected." + this.ToString());
            if (this.ProgrammerReconnected != null)
            {
                this.ProgrammerReconnected(this, e);
            }
        }

        /// <summary>
        /// Event handler called when receive data from DALI Programmer
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="args">Event arguments</param>
        private void DaliUnit_DataRecieved(object sender, DataRecievedEventArgs args)
        {
            // Main index 6 marks name replies, the same code the name query and name write send.
            if (args.data[(byte)DataIndex.MainIndex] == 6)
            {
                switch (args.data[(byte)DataIndex.SubIndex1])
                {
                    case 1: //// For reading name response
                        this.DaliMagicNameReceived(args.data);
                        break;

                    case 2: //// For write name response
                        this.DaliMagicNameSet();
                        break;
                }
            }
            else if (args.data[(byte)DataIndex.MainIndex] == (byte)TypeInformationDB.Event)
            {
                switch (args.data[(byte)DataIndex.SubIndex1])
                {
                    case (byte)TypeEventDB.StatusDrv:
                        // The version is built from three reply bytes: SubIndex3 and SubIndex2 hold
                        // two BCD digits each, read as one decimal number, the minor version, and
                        // DataByte1, the major version, is put before it with a dot. Example:
                        // DataByte1 = 2, SubIndex3 = 0x00, SubIndex2 = 0x05 gives 5, so the string
                        // is "2.5"; SubIndex2 = 0x10 gives minor 10, "2.10".
                        int bcdVersion = ((args.data[(byte)DataIndex.SubIndex3] >> 4) * 1000) + ((args.data[(byte)DataIndex.SubIndex3] & 0x0F) * 100) + ((args.data[(byte)DataIndex.SubIndex2] >> 4) * 10) + (args.data[(byte)DataIndex.SubIndex2] & 0x0F);
                        string drvVersion = args.data[(byte)DataIndex.DataByte1].ToString() + "." + bcdVersion;
                        // Invariant culture keeps the dot as the decimal separator whatever the
                        // machine's locale is. As a number "2.10" reads as 2.1, so the check
                        // against 2.5 in DaliMagicVersionReceived and FWVersionSupported compares
                        // major and minor version.
                        this.daliVersion = Convert.ToSingle(drvVersion, System.Globalization.CultureInfo.InvariantCulture);
                        this.daliFirmwareVersion = new Version(args.data[(byte)DataIndex.DataByte1], bcdVersion);
                        this.DaliMagicVersionReceived();
                        this.RaiseStatusChange();
                        break;
                    case (byte)TypeEventDB.PowerOff:
                        this.DaliPowerOff();
                        this.RaiseStatusChange();
                        break;
                    case (byte)TypeEventDB.PowerOn:
                        this.DaliPowerOn();
                        this.RaiseStatusChange();
                        break;
                    case (byte)TypeEventDB.ShortCut:
                        this.DaliShortcircuitDetected();
                        this.RaiseStatusChange();
                        break;
                    case (byte)TypeEventDB.SupplyOverload:
                        this.DaliSupplyOverload();
                        this.RaiseStatusChange();
                        break;
                    case (byte)TypeEventDB.Spy:
                    case (byte)TypeEventDB.XX01000:
                    case (byte)TypeEventDB.XX0101:
                    case (byte)TypeEventDB.XX10000011:
                    case (byte)TypeEventDB.XX10000100:
                    case (byte)TypeEventDB.XX10000110:
                    case (byte)TypeEventDB.XX10000111:
                    case (byte)TypeEventDB.XX10001000:
                        // Dali spy events are not processed.
                        break;
                    case (byte)TypeEventDB.SupplyExternalVoltage:
                        this.DaliSupplyExternalVoltage();
                        this.RaiseStatusChange();
                        break;
                    case (byte)TypeEventDB.SupplyOverVoltage:
                        this.DaliSupplyOverVoltage();
                        this.RaiseStatusChange();
                        break;
                    case (byte)TypeEventDB.SpyEvent:
                        LogBook.Add(LogCategory.Debug, LogType.Exception, "Dali Unit - Received Command:", "133");
                        break;
                    // For 0x82, byte 6 selects the sub-event. All three known values switch power
                    // off and query the power status again.
                    case 0x82:
                        {
                            LogBook.Add(LogCategory.Debug, LogType.Exception, "Dali Unit - Received Command:", "130");
                            byte command = args.data[6];
                            switch (command)
                            {
                                case (byte)ApplicationConstants.EventTypes.ReturnStatus_OffTouch:
                                    this.DaliPowerOff();
                                    this.daliStateMachine.CurrentState.Run(this.daliStateMachine, DaliStatesAction.QueryPowerStatus);
                                    break;
                                case (byte)ApplicationConstants.EventTypes.ReturnStatus_TouchError:
                                    this.DaliPowerOff();
                                    this.daliStateMachine.CurrentState.Run(this.daliStateMachine, DaliStatesAction.QueryPowerStatus);
                                    break;
                                case (byte)ApplicationConstants.EventTypes.ReturnStatus_TouchOk:
                                    this.DaliPowerOff();
                                    this.daliStateMachine.CurrentState.Run(this.daliStateMachine, DaliStatesAction.QueryPowerStatus);
                                    break;
                                default:
                                    break;
                            }

                            break;
                        }
                }
            }
            else
            {
                // try to process the received Dali sequence step
                try
                {
                    // A sequence reply is read starting at byte offset + 1 = 3.
                    int offset = 2;
                    var sequenceStep = new DaliSequenceStep(args.data, (byte)(offset + 1), 0);
                    if (this.currentSequence != null)
                    {
                        switch (sequenceStep.Type)
                        {
                            case TypeDaliSequenceStepType.Start_Ok:
                            case TypeDaliSequenceStepType.Data_Ack:
                                this.PrepareStartDataBlock(false);
                                break;

                            case TypeDaliSequenceStepType.Finish:
                                // Trials are taken only when the Finish reply belongs to the
                                // sequence in flight.
                                if (this.currentSequence != null && this.currentSequence.Nr == sequenceStep.DaliType)
                                {
                                    this.currentSequence.Trials = sequenceStep.HighByte;
                                }

                                break;

                            case TypeDaliSequenceStepType.Start_Cancel:
                            case TypeDaliSequenceStepType.Cancel:
                                if (!this.RepeatSequenz())
                                {
                                    if (this.currentSequence.DlgResult != null)
                                    {
                                        this.currentSequence.DlgResult(0, TypeSequenceResult.UnknownError, this.currentSequence);
                                    }

                                    this.currentSequence = null;
                                    this.StartSequence();
                                }

                                break;

                            case TypeDaliSequenceStepType.Answer:
                            case TypeDaliSequenceStepType.AbortOk: // Ignored. Not processed 
                                break;

                            case TypeDaliSequenceStepType.AnswerBlock:
                                if (this.currentSequence == null)
                                {
                                    break;
                                }

                                // Once an answer block arrives, the timeout stops. From then on
                                // only this reply decides how the sequence ends.
                                this.sequenceTimeoutTimer.Stop();
                                if (this.currentSequence.SetAnswer(sequenceStep))
                                {
                                    if (this.currentSequence == null)
                                    {
                                        break;
                                    }

                                    // The checks below run in order, and the first failure clears
                                    // the queue and returns, so the next queued sequence is not
                                    // started.
                                    if (this.currentSequence.Sequence.Any(x => x.SequenceStep.Comment == "DaliCommands"))
                                    {
                                        foreach (DaliSequenceItem item in this.currentSequence)
                                        {
                                            if (item.ReplyValue != item.SequenceStep.ExpectedValue)
                                            {
                                                this.RaiseDaliResponseInvalidEvents(this.currentSequence, this.DaliWriteResponseMismatch);
                                                return;
                                            }
                                        }
                                    }

                                    if (this.currentSequence.Sequence.Any(x => (x.SequenceStep.CommandType == CommandType.DaliReadValue && x.ReplyType == TypeReply.Timeout)
                                                                                    || (x.SequenceStep.CommandType == CommandType.ReadValue && x.ReplyType == TypeReply.Timeout)
                                                                                    || (x.SequenceStep.CommandType == CommandType.WriteValue && x.ReplyType == TypeReply.Timeout)))
                                    {
                                        if (this.currentSequence != null)
                                        {
                                            foreach (object item in this.currentSequence)
                                            {
                                                LogBook.Add(LogCategory.Communication, LogType.Exception, item.ToString());
                                            }
                                        }

                                        this.currentSequence.ReplyType = TypeReply.Timeout;

                                        // A timeout on a read raises its own event. Otherwise, the
                                        // ECG disconnected event is raised only when it has
                                        // subscribers. With no subscribers, the code falls through
                                        // to the later checks.
                                        if (this.currentSequence.Sequence.Any(x => (x.SequenceStep.CommandType == CommandType.ReadValue)))
                                        {
                                            this.ClearDaliSequence();
                                            this.RaiseDaliReadValueResponseTimeout();
                                            return;
                                        }

                                        if (this.DaliECGDisconnected != null)
                                        {
                                            this.ClearDaliSequence();
                                            this.DaliECGDisconnected();
                                            return;
                                        }
                                    }

                                    if (this.currentSequence.Sequence.Any(x => (x.SequenceStep.CommandType == CommandType.ReadValue) && x.ReplyType == TypeReply.Invalid
                                                                                && x.SequenceStep.MemBank != 0))
                                    {
                                        this.RaiseDaliResponseInvalidEvents(this.currentSequence, this.DaliWriteResponseMismatch);
                                        return;
                                    }

                                    if (this.currentSequence.Sequence.Any(x => x.SequenceStep.CommandType == CommandType.WriteValue
                                                    && (x.SequenceStep.LowByte != x.ReplyValue)))
                                    {
                                        this.RaiseDaliResponseInvalidEvents(this.currentSequence, this.DaliWriteResponseMismatch);
                                        return;
                                    }

                                    if (this.currentSequence.Sequence.Any(x => x.SequenceStep.DaliCommand == "QUERYCONTENTDTR"))
                                    {
                                        // When several QUERYCONTENTDTR steps are present, one
                                        // matching or unverified step is enough for the check to
                                        // pass.
                                        if (!this.currentSequence.Sequence.Any(x => x.SequenceStep.DaliCommand == "QUERYCONTENTDTR"
                                                                                && (x.SequenceStep.IgnoreVerification || (x.SequenceStep.ExpectedValue == x.ReplyValue))))
                                        {
                                            this.RaiseDaliResponseInvalidEvents(this.currentSequence, this.DaliWriteResponseMismatch);
                                            return;
                                        }
                                    }

                                    if (this.currentSequence.Sequence.Any(x => x.SequenceStep.DaliCommand == "QUERYCONTENTDTR1"))
                                    {
                                        if (!this.currentSequence.Sequence.Any(x => x.SequenceStep.DaliCommand == "QUERYCONTENTDTR1"
                                                                                && (x.SequenceStep.IgnoreVerification || (x.SequenceStep.ExpectedValue == x.ReplyValue))))
                                        {
                                            this.RaiseDaliResponseInvalidEvents(this.currentSequence, this.DaliWriteResponseMismatch);
                                            return;
                                        }
                                    }
                                }

                                // This is reached when all checks pass, or when SetAnswer returns
                                // false. In both cases the next queued sequence is started.
                                this.currentSequence = null;
                                this.StartSequence();

                                break;
                        }
                    }
                }
                catch (Exception exception)
                {
                    LogBook.Add(LogType.Exception, exception);
                }
            }
        }

        /// <summary>
        /// Raises the dali response invalid events.
        /// </summary>
        /// <param name="currentSequence">The current sequence.</param>
        /// <param name="daliEventToBeRaised">The Dali event to be raised.</param>
        private void RaiseDaliResponseInvalidEvents(DaliSequence currentSequence, Action daliEventToBeRaised)
        {
            if (currentSequence != null)
            {
                foreach (object item in currentSequence)
                {
                    LogBook.Add(LogCategory.Communication, LogType.Exception, item.ToString());
                }
            }

            // This runs without a null check, even though the loop above has one.
            currentSequence.ReplyType = TypeReply.Invalid;
            this.ClearDaliSequence();
            if (daliEventToBeRaised != null)
            {
                daliEventToBeRaised();
            }
        }

        /// <summary>
        /// Dalis the supply over voltage.
        /// </summary>
        private void DaliSupplyOverVoltage()
        {
            this.IsPowerOn = false;
            this.daliStateMachine.CurrentState.Run(this.daliStateMachine, DaliStatesAction.SupplyOverVoltage);
        }

        /// <summary>
        /// Dalis the supply external voltage.
        /// </summary>
        private void DaliSupplyExternalVoltage()
        {
            this.IsPowerOn = false;
            this.daliStateMachine.CurrentState.Run(this.daliStateMachine, DaliStatesAction.SupplyExternalVoltage);
        }

        /// <summary>
        /// Indicates Dallies the supplay over load.
        /// </summary>
        private void DaliSupplyOverload()
        {
            this.IsPowerOn = false;
            this.daliStateMachine.CurrentState.Run(this.daliStateMachine, DaliStatesAction.SupplyOverload);
        }

        /// <summary>
        /// Dalis magic name set.
        /// </summary>
        private void DaliMagicNameSet()
        {
            this.updateDaliName = false;
            this.daliStateMachine.CurrentState.Run(this.daliStateMachine, DaliStatesAction.DaliNameSet);
        }

        /// <summary>
        /// Raises the dali version read complete.
        /// </summary>
        private void RaiseDaliVersionReadComplete()
        {
            if (this.onDaliVersionReadComplete != null)
            {
                this.onDaliVersionReadComplete(this);
            }
        }

        /// <summary>
        /// Raises the programmer connected.
        /// </summary>
        private void RaiseProgrammerConnected()
        {
            LogBook.Add(LogCategory.Communication, LogType.Exception, "Dali Unit Connected." + this.ToString());
            if (this.ProgrammerConnected != null)
            {
                this.ProgrammerConnected(this, null);
            }
        }

        /// <summary>
        /// Raises the dali response timeout.
        /// </summary>
        private void RaiseDaliResponseTimeout()
        {
            if (this.DaliResponseTimeout != null)
            {
                this.DaliResponseTimeout();
            }
        }

        /// <summary>
        /// Raises the dali read value response timeout.
        /// </summary>
        private void RaiseDaliReadValueResponseTimeout()
        {
            if (this.DaliReadValueResponseTimeout != null)
            {
                this.DaliReadValueResponseTimeout();
            }
        }

        /// <summary>
        /// Register the HID Events.
        /// When new HID Device added, connected, disconnected, removed and when it started, it reconnects with DaliUnit control.
        /// </summary>
        private void RegisterHIDEvents()
        {
            this.OnDeviceAdded -= this.DaliUnitOnDeviceAdded;
            this.OnDeviceAdded += this.DaliUnitOnDeviceAdded;

            this.OnDeviceRemoved -= this.DaliUnitOnDeviceRemoved;
            this.OnDeviceRemoved += this.DaliUnitOnDeviceRemoved;

            this.OnReconnectDali -= this.DaliUnit_OnReconnectDali;
            this.OnReconnectDali += this.DaliUnit_OnReconnectDali;
        }

        /// <summary>
        /// Sends the dali magic name query.
        /// </summary>
        private void SendDaliMagicNameQuery()
        {
            byte[] buffer = new byte[64];
            int offset = 0;

            buffer[0 + offset] = 6;

            // Byte 0x051 = 0x01
            buffer[1 + offset] = 1;

            // Byte 0x052 = 0x00
            buffer[2 + offset] = 0;

            this.SendData(buffer);
        }

        /// <summary>
        /// Sends the dali magic version query.
        /// </summary>
        private void SendDaliMagicVersionQuery()
        {
            byte[] buffer = new byte[64];
            var cmd = new DaliEvent(TypeDaliEventType.QueryVersion);
            cmd.ToBinary(buffer, SendOffset + 1);
            this.SendData(buffer);
        }

        /// <summary>
        /// Routine is called when the 'Spy OFF' command is sent.
        /// </summary>
        private void SendSpyOffCommand()
        {
            byte[] buffer = new byte[64];
            var cmd = new DaliEvent(TypeDaliEventType.SpyOff);
            cmd.ToBinary(buffer, SendOffset + 1);
            this.SendData(buffer);
        }

        /// <summary>
        /// Raises the status change.
        /// </summary>
        private void RaiseStatusChange()
        {
            if (this.StatusChanged != null)
            {
                Task.Factory.StartNew(() =>
                    {
                        this.StatusChanged(this, new EventArgs());
                    });
            }
        }

        /// <summary>
        /// Prepares the start data block.
        /// </summary>
        /// <param name="flagStart">if set to <c>true</c> [flag start].</param>
        private void PrepareStartDataBlock(bool flagStart)
        {
            if (this.sendPos < this.currentSequence.Count)
            {
                // At most 14 steps go into one report. The rest are sent after each Start_Ok or
                // Data_Ack reply.
                const int MaxSendData = 14;

                var sequenceStep = new DaliSequenceStep(0, TypeDaliSequenceStepType.StartDataBlock, 0);
                byte count = 0;
                if (flagStart)
                {
                    // Only the first block carries the sequence number and priority.
                    sequenceStep.DaliType = this.currentSequence.Nr;
                    sequenceStep.HighByte = (byte)this.currentSequence.Priority;
                }

                do
                {
                    DaliSequenceStep step = this.currentSequence.GetDaliSequenceStep(this.sendPos);
                    sequenceStep.AddBlockStep(this.sendPos, step);
                    this.sendPos++;
                    count++;

                    if (this.sendPos >= this.currentSequence.Count)
                    {
                        // Bit 7 of HighByte marks the last block of the sequence. Example:
                        // priority 2 gives 0x82 when a short sequence fits in a single block.
                        sequenceStep.HighByte = (byte)(sequenceStep.HighByte | 0x80);
                        break;
                    }
                }
                while (count < MaxSendData);

                if (!this.SendDaliSequenceStep(sequenceStep))
                {
                    LogBook.Add(LogCategory.Communication, LogType.Exception, "PrepareStartDataBlock. SendDaliSequenceStep failed.");
                }
                else
                {
                    LogBook.Add(LogCategory.Communication, LogType.Exception, "PrepareStartDataBlock. SendDaliSequenceStep success.");
                }
            }
        }

        /// <summary>
        /// Repeats the sequenz.
        /// </summary>
        /// <returns><c>true</c> if the sequence is repeated; otherwise, <c>false</c>.</returns>
        private bool RepeatSequenz()
        {
            this.sequenceRepeatRepeat++;
            // A cancelled sequence is resent from the first step up to 3 times. The fourth cancel
            // reports UnknownError and moves on to the next queued sequence.
            if ((this.sequenceRepeatRepeat < 4) && (this.currentSequence != null))
            {
                this.sendPos = 0;
                this.PrepareStartDataBlock(true);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Resets this instance.
        /// </summary>
        private void Reset()
        {
            // On reset close the connection to comport only if DisposeOnInit is True.
            // If DisposeOnInit is false - Do not close. It will enter into infinite loop.
            if (this.DisposeOnInit)
            {
                this.Close();
            }
        }
        #endregion
    }
}
