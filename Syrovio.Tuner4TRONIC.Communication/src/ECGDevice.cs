/*
 * Holds the state and entry points for programming one DALI control gear, either through a live
 * DaliUnit or through a DaliUnitSimulator that records the command stream. The fields keep the
 * memory-bank page objects, one reusable instance of each programming or reading state, lock
 * objects, and the settings of the current run. Each constructor wires its event handlers and ends
 * by calling InitializeStateTransition. ProgramConfiguration and WriteParameter reset the per-run
 * fields, then hand control to the state machine through UpdateState. After that, the State
 * property reports where the machine stands.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Syrovio.Tuner4TRONIC.Common;
using Syrovio.Tuner4TRONIC.Communication.MemoryBanks;
using Syrovio.Tuner4TRONIC.Communication.StateMachine;
using Syrovio.Tuner4TRONIC.DataModel;

#pragma warning disable 169
#pragma warning disable 414

namespace Syrovio.Tuner4TRONIC.Communication
{
    internal partial class ECGDevice : ControlGearBase, IECGDevice, IEquatable<IECGDevice>
    {
        #region Private Fields
        #region Constants
        private const string DaliProperties = "DALIPROPERTIES";
        #endregion

        #region volatile
        /// <summary>
        /// These three list fields are volatile, so every thread reads the latest list reference;
        /// volatile covers only the field, so changes to the list contents are not synchronised by
        /// it.
        /// </summary>
        private volatile List<Tuple<string, short, int>> daliParametersRead;
        private volatile List<Tuple<DaliSequence, int>> daliSequenceProgrammed;
        private volatile List<Tuple<DaliSequence, int>> daliSequenceRead;
        #endregion

        #region Memory Bank page reference
        private DaliSettings daliSettingPage;
        /// <summary>
        /// The State property reads CurrentState of this machine, and WriteParameter assigns
        /// CurrentState directly to restart a run. No field initializer creates the machine, so it
        /// has to be set before State is read.
        /// </summary>
        private FiniteStateMachine<ECGStates, ECGStatesAction> ecgDeviceStateMachine;
        private EmergencyModeMPCPage emergencyModeMpcPage;
        private MonitoringDataMPCPage monitoringDataMPCPage;
        private GeneralMPCProgrammer genMPCProgrammer;
        private GeneralMPCReader memBankReader;
        /// <summary>
        /// WriteParameter clears both of these flags at the start of every run, so verification or
        /// DALI-settings unlock progress from an earlier run does not leak into the next one.
        /// </summary>
        private bool queryDaliForVerification;
        private bool unlockDaliSettingCommandSent;   
        
        private bool queryDaliParam;
        private OTPage otmpcPage;
        private List<Tuple<string, bool>> programmableSubDevices;
        private object programmingParameterValue;
        private MPCPropertyAllocation monitoringDataActualAllocation;
        private List<int> monitoringDataParameterSubsetIndex;
        private byte[] monitoringDataBytes;
        private PWD1Page pwd1MPCPage;
        private PWD2Page pwd2MPCPage;
        private MSKMPCPage mskMPCPage;
        private GFMMPCPage gfmMPCPage;
        private GeneralMPCBitHandler generalMPCBitHandler;
        private List<Tuple<string, bool>> readableSubDevices;


        private DaliCommandsProcessingPage daliCommandsProcessingPage;
        private TDCFMpcPage tdcfMPCPage;
        #endregion
        private int totalSubdeviceprogrammable;
        private int totalSubdevicereadable;
        /// <summary>
        /// Both simulator constructors set this to true, and ProgramConfiguration can only OR
        /// further truth into it, so once set it stays true for the life of the instance. When
        /// true, WriteParameter skips the device identity check and does not raise
        /// ProgrammingInitiated.
        /// </summary>
        private bool exportDaliCommandStreamToFile;
        /// <summary>
        /// Exposed through VerificationErrorDetails and reset to null by WriteParameter, so a value
        /// seen after a run belongs to that run.
        /// </summary>
        private VerificationError verificationError;
        private bool pgmSettingDisableFamilyProgramming;
        private int maxInstanceSupported;
        private int currentInstanceToBeProgrammed;
        private bool isProgrammingInAddressedMode;
        private bool isReadingInAddressedMode;
        private Queue<SubDevice> monitoringDataSubDeviceToBeReset;

        #region State Machine State Reference Objects
        /// <summary>
        /// Each state object is created once with the device and kept readonly; runs reuse these
        /// instances, as WriteParameter does with programInitialStateInstance.Instance(ResetState),
        /// instead of allocating new states.
        /// </summary>
        private readonly DaliWriteResponseMismatchState daliWriteResponseMismatchStateInstance =
            new DaliWriteResponseMismatchState();

        private readonly ECGDoesnotMatchState ecgDoesnotMatchStateInstance =
            new ECGDoesnotMatchState();

        private readonly ECGMatchingState ecgMatchingStateInstance =
            new ECGMatchingState();

        private readonly ECGNotConnectedState ecgNotConnectedStateInstance =
            new ECGNotConnectedState();

        private readonly ECGProtectedState ecgProtectedStateInstance =
            new ECGProtectedState();

        private readonly GetOTPagePasswordState getOTPagePasswordStateInstance =
            new GetOTPagePasswordState();

        private readonly GetPWD1PagePasswordState getPWD1PagePasswordStateInstance =
            new GetPWD1PagePasswordState();

        private readonly UnLockMSKPageMasterPasswordState unlockMSKPageMasterPasswordStateInstance =
            new UnLockMSKPageMasterPasswordState();

        private readonly UnlockMSKPagePageWithDefaultMasterPasswordState unlockMSKPagePageWithDefaultMasterPasswordState =
            new UnlockMSKPagePageWithDefaultMasterPasswordState();

        private readonly UnlockMSKPagePageWithDefaultServicePasswordState unlockMSKPagePageWithDefaultServicePasswordState =
            new UnlockMSKPagePageWithDefaultServicePasswordState();

        private readonly UnLockMSKPageServicePasswordState unlockMSKPageServicePasswordStateInstance =
            new UnLockMSKPageServicePasswordState();

        private readonly GetPermissionServiceValueState getPermissionServiceValueStateInstance =
            new GetPermissionServiceValueState();

        private readonly GetPermissionInSufficientValueInMasterModeState getPermissionInSufficientValueInMasterModeStateInstance =
            new GetPermissionInSufficientValueInMasterModeState();

        private readonly GetPermissionUserValueState getPermissionUserValueStateInstance =
            new GetPermissionUserValueState();

        private readonly GetPWD2PagePasswordState getPWD2PagePasswordStateInstance =
            new GetPWD2PagePasswordState();

        private readonly GetMSKPageServicePWDState getMSKPageServicePWDState =
            new GetMSKPageServicePWDState();

        private readonly GetMSKPageMasterPWDState getMSKPageMasterPWDState =
            new GetMSKPageMasterPWDState();

        private readonly ProgrammingCompleteState programmingCompleteStateInstance =
            new ProgrammingCompleteState();

        private readonly ProgrammingFailedDueToInsufficientPermission programmingFailedDueToInsufficientPermission =
            new ProgrammingFailedDueToInsufficientPermission();

        private readonly PasswordMismatchState passwordMismatchStateInstance =
            new PasswordMismatchState();

        private readonly PasswordTimeLockState passwordTimeLockStateInstance =
            new PasswordTimeLockState();

        private readonly Program3DIMMPCsState program3DIMMPCsStateInstance =
            new Program3DIMMPCsState();

        private readonly ProgramParameterState programParameterStateInstance =
            new ProgramParameterState();

        private readonly ProgramDaliSettingsState programDaliSettingsStateInstane =
            new ProgramDaliSettingsState();

        private readonly ProgramEmergencyModeState programEmergencyModeStateInstance =
            new ProgramEmergencyModeState();

        private readonly ProgramInitialState programInitialStateInstance =
            new ProgramInitialState();

        private readonly ProgramNonLockableMPCsState programNonLockableMPCsStateInstance =
            new ProgramNonLockableMPCsState();

        private readonly ReadPreRequisiteDataBeforeProgrammingNonLockableMPCState readPreRequisiteDataBeforeProgrammingNonLockableStateInstance =
             new ReadPreRequisiteDataBeforeProgrammingNonLockableMPCState();

        private readonly ReadPreRequisiteDataBeforeProgrammingPWD1MPCState readPreRequisiteDataBeforeProgrammingPWD1MPCStateInstance =
            new ReadPreRequisiteDataBeforeProgrammingPWD1MPCState();
        private readonly ReadPreRequisiteDataBeforeProgrammingOTPageMPCState readPreRequisiteDataBeforeProgrammingOTPageMPCStateInstance =
            new ReadPreRequisiteDataBeforeProgrammingOTPageMPCState();
        private readonly ReadPreRequisiteDataBeforeProgrammingPWD2MPCState readPreRequisiteDataBeforeProgrammingPWD2MPCStateInstance =
           new ReadPreRequisiteDataBeforeProgrammingPWD2MPCState();

        private readonly ProgramMSKMPCinMasterModeState programMSKMPCinMasterModeStateInstance =
            new ProgramMSKMPCinMasterModeState();

        private readonly ProgramPWD1MPCsState programPWD1MPCsStateInstance =
            new ProgramPWD1MPCsState();

        private readonly PWD1OpenLockState pwd1OpenLockStateInstance =
            new PWD1OpenLockState();

        private readonly PWD1PagePasswordLockSate pwd1PagePasswordLockSateInstance =
            new PWD1PagePasswordLockSate();

        private readonly ProgramPWD2MPCsState programPWD2MPCsStateInstance =
            new ProgramPWD2MPCsState();

        private readonly PWD2OpenLockState pwd2OpenLockStateInstance =
       new PWD2OpenLockState();

        private readonly PWD2PagePasswordLockSate pwd2PagePasswordLockSateInstance =
            new PWD2PagePasswordLockSate();

        private readonly QueryDaliLockStatusSate queryDaliLockStatusSateInstance =
            new QueryDaliLockStatusSate();

        private readonly QueryDaliSettingsState queryDaliSettingsStateInstance =
            new QueryDaliSettingsState();

        private readonly ReadCompleteState readCompleteStateInstance =
            new ReadCompleteState();

        private readonly ReadConfigurationState readConfigurationStateInstance =
            new ReadConfigurationState();

        private readonly ReadConfigurationSupportsAddressedModeState readConfigurationSupportsAddressedModeStateInstance =
            new ReadConfigurationSupportsAddressedModeState();

        private readonly ReadMonitoringDataMemoryBankState readMonitoringDataMemoryBankState =
            new ReadMonitoringDataMemoryBankState();

        private readonly ReadFailedState readFailedStateInstance =
            new ReadFailedState();

        private readonly ScanECGDetailsState scanECGDetailsStateInstance =
            new ScanECGDetailsState();

        private readonly StopProgrammingState stopProgrammingStateInstance =
            new StopProgrammingState();

        private readonly TDCFActivateState tdcfActivateStateInstance =
            new TDCFActivateState();

        private readonly TerminateProgrammingState terminateProgrammingStateInstance =
            new TerminateProgrammingState();

        private readonly DaliResponseTimeoutState daliResponseTimeoutStateInstance =
            new DaliResponseTimeoutState();

        private readonly DaliReadValueResponseTimeoutState daliReadValueResponseTimeoutState =
            new DaliReadValueResponseTimeoutState();

        private readonly UnLockDaliSettingsState unlockDaliSettingsStateInstance =
            new UnLockDaliSettingsState();

        private readonly VerificationFailed verificationFailedInstance =
            new VerificationFailed();

        private readonly VerificationSuccessfullState verificationSuccessfullStateInstance =
            new VerificationSuccessfullState();

        private readonly UpdateDaliSequenceToBeProgrammedForVerification UpdateDaliSequenceToBeProgrammedForVerificationStateInstance =
            new UpdateDaliSequenceToBeProgrammedForVerification();

        private readonly VerifyProgrammingState verifyProgrammingStateInstance =
            new VerifyProgrammingState();

        private readonly WriteMonitoringDataParameterState writeMonitoringDataParameterStateInstance =
            new WriteMonitoringDataParameterState();

        private readonly ReadFailedDueToInsufficientPermissionState readFailedDueToInsufficientPermissionState =
             new ReadFailedDueToInsufficientPermissionState();
        private readonly ProgramGFMPageMPCState programGFMPageMPCStateInstance =
             new ProgramGFMPageMPCState();

        private readonly ProgramPreProcessingDaliCommandsInitial programPreProcessingDaliCommandsInitialStateInstance =
            new ProgramPreProcessingDaliCommandsInitial();

        private readonly ProgramPreProcessingDaliCommands programPreProcessingDaliCommandsStateInstance =
            new ProgramPreProcessingDaliCommands();

        private readonly ProgramPostProcessingDaliCommands programPostProcessingDaliCommandsStateInstance =
            new ProgramPostProcessingDaliCommands();

        private readonly SwitchToAddressedModeProgrammingState switchToAddressedModeProgrammingStateInstance =
            new SwitchToAddressedModeProgrammingState();

        private readonly SwitchToAddressedModeReadingState switchToAddressedModeReadingStateInstance =
           new SwitchToAddressedModeReadingState();
        #endregion

        #region Objects to lock.
        /// <summary>
        /// Four separate monitor objects, private and readonly so no outside code can lock on them;
        /// holding one does not block code that locks another.
        /// </summary>
        private readonly object lockDaliReadProgres = new object();
        private readonly object lockDaliWriteProgres = new object();
        private readonly object lockReadProgres = new object();
        private readonly object lockWriteProgres = new object();

        #endregion



        #region Progarmming and reading parameters  



        /// <summary>
        /// Starts at None and is set to WriteProperty by WriteParameter, which marks a
        /// single-parameter write as opposed to a full configuration run.
        /// </summary>
        private ProgrammingState programmingState = ProgrammingState.None;

        /// <summary>
        /// Stays None until WriteParameter stores the requested parameter type alongside
        /// programmingParameterValue.
        /// </summary>
        private ApplicationConstants.ParameterType programmingParameterType =
            ApplicationConstants.ParameterType.None;

        private float totalPercentage = 100f;
        /// <summary>
        /// The first ProgramConfiguration overload always sets this to IndividualDevice, while the
        /// second stores whatever the caller passes.
        /// </summary>
        private ApplicationConstants.VerifyProgrammingOptionType verifyType;

        #endregion

        #region New2.1
        private int currentInstanceToBeRead = -1;
        private ReadMonitoringDataMemoryBankState readMonitoringDataMemoryBankStateInstance = new ReadMonitoringDataMemoryBankState();
        #endregion
        #endregion

        #region Public Members
        #region Constructor

        /// <summary>
        /// Intialzies a new instance of ECGDevice class.
        /// </summary>
        public ECGDevice(DaliUnit daliUnit, byte shortAddress)
            : base(daliUnit, shortAddress)
        {
            // The base class receives the DaliUnit as well, but the timeout handlers are attached
            // only when a unit is actually supplied.
            if (daliUnit != null)
            {
                // Removing the handler before adding it keeps at most one subscription of this
                // handler per event; removing a handler that is not attached does nothing.
                daliUnit.DaliResponseTimeout -= DaliUnit_DaliResponseTimeout;
                daliUnit.DaliResponseTimeout += DaliUnit_DaliResponseTimeout;

                daliUnit.DaliReadValueResponseTimeout -= DaliUnit_DaliReadValueResponseTimeout;
                daliUnit.DaliReadValueResponseTimeout += DaliUnit_DaliReadValueResponseTimeout;
            }

            // Same remove-then-add pattern for the device's own disconnect and write-mismatch
            // events, whose handlers move the machine toward the matching error states.
            ECGDisconnected -= ECGDevice_ECGDisconnected;
            ECGDisconnected += ECGDevice_ECGDisconnected;

            DaliWriteResponseMismatch -= ECGDevice_DaliWriteResponseMismatch;
            DaliWriteResponseMismatch += ECGDevice_DaliWriteResponseMismatch;

            // Every constructor ends with this call, after its event wiring, so the state machine
            // is prepared before any caller can reach State, ProgramConfiguration or
            // WriteParameter.
            InitializeStateTransition();
        }

        /// <summary>
        /// Simulator-only constructor: there is no DaliUnit, so no timeout, disconnect or mismatch
        /// handlers are attached. Commands are exported rather than answered, and completion of the
        /// enqueued sequence is reported through DaliSequenceEnqueueComplete instead.
        /// </summary>
        public ECGDevice(DaliUnitSimulator daliSequenceFile)
            : base(daliSequenceFile)
        {
            exportDaliCommandStreamToFile = true;
            DaliSequenceEnqueueComplete += ECGDevice_DaliSequenceEnqueueComplete;
            InitializeStateTransition();
        }

        /// <summary>
        /// Combines a simulator with a real unit, but like the simulator-only form it subscribes
        /// just DaliSequenceEnqueueComplete with a plain += and turns on export mode.
        /// </summary>
        public ECGDevice(DaliUnitSimulator daliSequenceFile, DaliUnit daliUnit, byte shortAddress)
            : base(daliSequenceFile, daliUnit, shortAddress)
        {
            exportDaliCommandStreamToFile = true;
            DaliSequenceEnqueueComplete += ECGDevice_DaliSequenceEnqueueComplete;
            InitializeStateTransition();
        }
        #endregion

        #region Events

        /// <summary>
        /// The attribute belongs to ECGScanCompleted, the next declaration, even though a blank
        /// line separates them; the other events are not covered by it.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1009:DeclareEventHandlersCorrectly",
            Justification = "Reviewed and discussed with SYROVIO Quality team and agreed on ignoring")]

        public event ECGStatusInfoEventHandler ECGScanCompleted;
        /// <summary>
        /// WriteParameter raises this only when the description matches the connected gear or is a
        /// dummy device, and only outside export mode, after copying DeviceTypeName into
        /// ECGInfo.DeviceType.
        /// </summary>
        public event Action<ECGDetails> ProgrammingInitiated;
        public event ValueChangeEventHandler ProgressChanged;
        public event Action<ECGStates> StateChanged;
        public event EventHandler MultipleECGsDetected;
        public event EventHandler<PageProcessArgs> ReadParameterProcessCompleted;
        public event EventHandler<PageProcessArgs> WriteParameterProcessCompleted;
        public event EventHandler<ValueEventArgs> ReadParameterValueReceived;
        public event EventHandler<ValueEventArgs> WriteParameterResponseReceived;
        public event Action<bool> ResetMDDataStatus;
        #endregion

        #region Public Properties

        public List<byte> InstanceShortAdressAllocated { get; set; }

        public bool DeviceLockStatus { get; set; }

        public bool DeviceServiceModeLockStatus { get; set; }

        public string LockCode { get; set; }

        public DevicePwdType DevicePwdType { get; set; }

        public string ServiceLockCode { get; set; }
        public int LampOperatingTimeForCH1 { get; set; }
        public int LampOperatingTimeForCH2 { get; set; }

        #region NFC
        /// <summary>
        /// Always returns None for this device type, whatever data has been read.
        /// </summary>
        public NFCDataFormatVersion NfcDataFormatVersion
        {
            get { return NFCDataFormatVersion.None; }
        }
        #endregion

        public bool IsLampOperatingTimeSupportedForCH1 { get; set; }
        public bool IsLampOperatingTimeSupportedForCH2 { get; set; }

        /// <summary>
        /// WriteParameter overwrites this setting and the two that follow it (first programming
        /// true, verification required false) and sets OEM lock-all to false before its run, so
        /// values set beforehand do not survive a parameter write.
        /// </summary>
        public bool PgmSettingsIsFirstProgramming { get; set; }

        public bool PgmSettingsIsVerificationRequired { get; set; }

        public bool PgmSettingsOEMLockAll { get; set; }

        public bool PgmSettingsUseFileCodeToUnlock { get; set; }

        public string PgmSettingsUnlockCode { get; set; }

        /// <summary>
        /// Gets or sets the programming mode.
        /// </summary>
        public ApplicationConstants.ProgrammingModes PgmSettingProgrammingMode { get; set; }

        /// <summary>
        /// Gets the state of the ECG Device.
        /// </summary>
        public ECGStates State
        {
            get
            {
                // Throws if ecgDeviceStateMachine or its CurrentState is null, so this is only
                // meaningful after construction has set the machine up.
                return ecgDeviceStateMachine.CurrentState.MyState;
            }
        }

        public ECGDescription ECGDescription
        {
            // Returns the working copy that WriteParameter makes by serialising the caller's
            // description, not the object the caller passed in.
            get { return EcgDescriptionToProgram; }
        }

        /// <summary>
        /// Gets the verification error details if verification mismatch occurs.
        /// </summary>
        public VerificationError VerificationErrorDetails
        {
            get { return verificationError; }
        }
        #endregion

        #region Private Properties
        private bool IsSlowProgramming
        {
            get
            {
                // True only when a description and its metadata exist and Slowprogramming equals
                // "Yes" ignoring case. For example, "YES" gives true, while "Y" or "No" gives
                // false. A null Slowprogramming compares as less than "Yes", so it also gives
                // false.
                return EcgDescriptionToProgram != null &&
                       EcgDescriptionToProgram.MetaData != null &&
                       string.Compare(EcgDescriptionToProgram.MetaData.Slowprogramming,
                           "Yes", StringComparison.OrdinalIgnoreCase) == 0;
            }
        }
        #endregion
        #endregion

        #region Private properties

        private int TotalReadProgress { get; set; }

        private int TotalWriteProgress { get; set; }

        #endregion

        #region public methods



        /// <summary>
        /// Use this overload for single-device verification or command generation. It always sets
        /// verification to IndividualDevice, and emptyPassword replaces the unlock code with
        /// string.Empty before ProgramConfigurationBasedOnSettings receives it.
        /// </summary>
        public void ProgramConfiguration(bool firstPrograming, bool verifyProgramming,
                                         string unlockCode,
                                         bool useFileConfigurationLockCode,
                                         ECGDescription ecgDescription,
                                         bool verifyECGMatching, bool oemLockAll, ApplicationConstants.ProgrammingModes programmingMode,
                                         bool disableFamilyProgramming = false,
                                         bool broadcast = true, bool emptyPassword = false, bool isCommandGeneration = false
                                             )
        {
            verifyType = ApplicationConstants.VerifyProgrammingOptionType.IndividualDevice;
            // This is an OR rather than an assignment, so passing isCommandGeneration = false
            // never turns off an export mode that a simulator constructor or an earlier call
            // switched on.
            exportDaliCommandStreamToFile = exportDaliCommandStreamToFile || isCommandGeneration;

            ProgramConfigurationBasedOnSettings(firstPrograming, verifyProgramming,
                                           emptyPassword ? string.Empty : unlockCode,
                                           useFileConfigurationLockCode,
                                           ecgDescription,
                                           verifyECGMatching, oemLockAll,
                                           programmingMode, disableFamilyProgramming,
                                            broadcast);
        }

        /// <summary>
        /// Lets the caller choose the verification type. This overload has no emptyPassword or
        /// isCommandGeneration parameter, so the unlock code goes through unchanged and the export
        /// flag keeps its current value.
        /// </summary>
        public void ProgramConfiguration(bool firstPrograming, bool verifyProgramming,
                                      string unlockCode,
                                      bool useFileConfigurationLockCode,
                                      ECGDescription ecgDescription,
                                      bool verifyECGMatching, bool oemLockAll, ApplicationConstants.ProgrammingModes programmingMode,
                                      bool disableFamilyProgramming,
                                      ApplicationConstants.VerifyProgrammingOptionType verifyOptionType,
                                      bool broadcast = true
                                          )
        {
            verifyType = verifyOptionType;
            ProgramConfigurationBasedOnSettings(firstPrograming, verifyProgramming,
                                           unlockCode,
                                           useFileConfigurationLockCode,
                                           ecgDescription,
                                           verifyECGMatching, oemLockAll,
                                           programmingMode, disableFamilyProgramming,
                                            broadcast);
        }


        /// <summary>
        /// Programs the configuration.
        /// </summary>
        /// <param name="parameterType">Parameter Type</param>
        /// <param name="unlockCode">MPC Page Unlock Code</param>
        /// <param name="useFileCode">Specifies whether to use unlock code from File</param>
        /// <param name="ecgDescription">ECG Description</param>
        /// <param name="value">MPC Value</param>
        public void WriteParameter(ApplicationConstants.ParameterType parameterType, string unlockCode, bool useFileCode,
                                   ECGDescription ecgDescription, object value)
        {
            // A parameter write always runs broadcast and outside scan mode, whatever an earlier
            // run left in these base-class flags.
            Broadcast = true;
            IsScanMode = false;
            // The machine is forced back to the initial programming state before anything else is
            // set up, so a write can start from whatever state a previous run ended in.
            ecgDeviceStateMachine.CurrentState = programInitialStateInstance.Instance(ResetState);
            programmingParameterType = parameterType;
            programmingParameterValue = value;
            programmingState = ProgrammingState.WriteProperty;
            verificationError = null;
            queryDaliForVerification = false;
            unlockDaliSettingCommandSent = false;
            //Use the serialize option to get a new object.
            EcgDescriptionToProgram = (ECGDescription)ecgDescription.SerializePlainFile(ecgDescription);
            //Since we are performing a new serialization, lets set the interfacetype again.
            EcgDescriptionToProgram.SetIntefaceType(ApplicationConstants.ProgInterfaceType.USBPointAndClick);

            PgmSettingsOEMLockAll = false;
            PgmSettingsIsFirstProgramming = true;
            PgmSettingsIsVerificationRequired = false;
            // Runs after the working copy and the three programming settings above are in place
            // for this run.
            InitializeMPCPages();

            // ushort.TryParse sets pwd to 0 when parsing fails. For example, "1234" gives 1234,
            // while "abc", an empty string, null or "70000" (above 65535) all give 0 before
            // GetUnlockCode receives the value.
            ushort pwd = 0;
            ushort.TryParse(unlockCode, out pwd);
            GetUnlockCode(useFileCode, pwd);
            // In export mode there is no real device to compare against, so the run goes straight
            // to password verification.
            if (exportDaliCommandStreamToFile)
            {
                UpdateState(ECGStatesAction.VerifyPassword1);
                return;
            }

            // The check reads the caller's ecgDescription, not the working copy. A dummy device
            // always passes. Otherwise GTIN, FW_Major and HW_Major must all equal the scanned
            // ECGInfo; for example, a matching GTIN with FW_Major 3 against FWVersion 2 fails and
            // leads to ECGDoesnotMatch.
            if (ecgDescription.MetaData.IsDummyDevice || (ecgDescription.MetaData.GTIN == ECGInfo.GTIN &&
                ecgDescription.MetaData.FW_Major == ECGInfo.FWVersion &&
                ecgDescription.MetaData.HW_Major == ECGInfo.HWVersion))
            {
                // ProgrammingInitiated has no subscribers when it is null, and in that case
                // ECGInfo.DeviceType is left unchanged as well.
                if (ProgrammingInitiated != null)
                {
                    //This is to import the ECG device type in case of programming from offline file
                    ECGInfo.DeviceType = EcgDescriptionToProgram.MetaData.DeviceTypeName;
                    ProgrammingInitiated.Invoke(ECGInfo);
                }
                // Only a matching or dummy device gets this far; the state machine then starts by
                // verifying the first page password.
                UpdateState(ECGStatesAction.VerifyPassword1);
            }
            else
                UpdateState(ECGStatesAction.ECGDoesnotMatch);
        }

        #endregion
    }
}
