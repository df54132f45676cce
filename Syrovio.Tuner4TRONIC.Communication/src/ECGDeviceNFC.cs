using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using static Syrovio.Tuner4TRONIC.Communication.FEIGStatusInfo;
using Syrovio.Tools.Logging;
using Syrovio.Tuner4TRONIC.Common;
using Syrovio.Tuner4TRONIC.Common.Helpers;
using Syrovio.Tuner4TRONIC.Communication.StateMachine;
using Syrovio.Tuner4TRONIC.DataModel;

namespace Syrovio.Tuner4TRONIC.Communication
{
    public class ECGDeviceNFC : IECGDevice, IEquatable<IECGDevice>
    {
        #region Fields

        #region Private

        #region States

        private readonly ScanECGDetailsState scanECGDetailsStateInstance = new ScanECGDetailsState();

        private readonly ECGMatchingState ecgMatchingStateInstance = new ECGMatchingState();

        private readonly ECGDoesnotMatchState ecgDoesnotMatchStateInstance = new ECGDoesnotMatchState();

        private readonly ECGProtectedState ecgProtectedStateInstance = new ECGProtectedState();

        private readonly ECGNotConnectedState ecgNotConnectedStateInstance = new ECGNotConnectedState();

        private readonly InvalidECGState invalidECGStateInstance = new InvalidECGState();

        private readonly AddressErrorState addressErrorStateInstance = new AddressErrorState();

        private readonly WrongConnectionState wrongConnectionState = new WrongConnectionState();

        private ProgrammingState programmingState = ProgrammingState.None;

        private ApplicationConstants.ParameterType parameterType = default(ApplicationConstants.ParameterType);

        private object parameterValue = 0;

        private readonly ReadInitialState readInitialStateInstance = new ReadInitialState();

        private readonly ReadConfigurationState readConfigurationStateInstance = new ReadConfigurationState();

        private readonly ReadNFCStatusRegisterState readNFCStatusRegisterStateInstance =
            new ReadNFCStatusRegisterState();

        private readonly CheckECGPowerState checkECGPowerStatusStateInstance = new CheckECGPowerState();

        private readonly NFCECGPowerIsONState ecgPowerIsONStateInstance = new NFCECGPowerIsONState();

        private readonly NFCECGPowerIsOFFState ecgPowerOFFStateInstance = new NFCECGPowerIsOFFState();

        private readonly NFCContentNotSynchronizedState contentNotSynchronizedInstance =
            new NFCContentNotSynchronizedState();

        private readonly ReadNFCv2TOCState readNFCv2TOCStateInstance = new ReadNFCv2TOCState();

        private readonly ForceMemoryBankUpdateState forceMemoryBankUpdateStateInstance =
            new ForceMemoryBankUpdateState();

        private readonly ReadAllMemoryBanksState readAllMemoryBanksStateInstance = new ReadAllMemoryBanksState();

        private readonly NoMemoryBankToReadState noMemoryBankToReadState = new NoMemoryBankToReadState();

        private readonly ReadMemoryBankToUnlockMonitoringDataState readMemoryBankToUnlockMonitoringDataStateInstance =
            new ReadMemoryBankToUnlockMonitoringDataState();

        private readonly ReadMonitoringDataMemoryBankState readMonitoringDataMemoryBankStateInstance =
            new ReadMonitoringDataMemoryBankState();

        private readonly ReadControlRegisterState readControlRegisterStateInstance =
            new ReadControlRegisterState();

        private readonly ECGIsAlreadyProgrammedState ecgIsAlreadyProgrammedStateInstance =
            new ECGIsAlreadyProgrammedState();

        private readonly UpdateECGSubdeviceState updateECGSubdeviceStateInstance = new UpdateECGSubdeviceState();

        private readonly UpdateNFC3SubdeviceState updateNFC3SubdeviceState = new UpdateNFC3SubdeviceState();

        private readonly UpdateECGDaliPropertiesState updateECGDaliPropertiesStateInstance =
            new UpdateECGDaliPropertiesState();

        private readonly ReadCompleteState readCompleteStateInstance = new ReadCompleteState();

        private readonly ReadNFCv3CompleteState readNFCv3CompleteStateInstance = new ReadNFCv3CompleteState();

        private readonly UpdateNFCv3SubDeviceComplete updateNFCv3SubDeviceComplete =
            new UpdateNFCv3SubDeviceComplete();

        private readonly ReadMonitoringDataComplete readMonitoringDataCompleteStateInstance =
            new ReadMonitoringDataComplete();

        private readonly ReadFailedState readFailedStateInstance = new ReadFailedState();

        private readonly ReadFailedNFCv3State readFailedNFCv3StateInstance = new ReadFailedNFCv3State();

        private readonly CRCErrorDetectedInMemoryBankState crcErrorDetectedInMemoryBankStateInstance =
            new CRCErrorDetectedInMemoryBankState();

        private readonly ReadCancelledState readCancelledStateInstance = new ReadCancelledState();

        private readonly PresentRFPasswordState presentRFPasswordStateInstance = new PresentRFPasswordState();

        private readonly RFPasswordMismatchState rfpasswordMismatchStateInstance = new RFPasswordMismatchState();

        private readonly readNFCv3TagContentState readNFCv3TagContentStateInstance =
            new readNFCv3TagContentState();

        private readonly writeNFCv3TagContentState writeNFCv3TagContentStateInstance =
            new writeNFCv3TagContentState();

        private readonly verifyNFCv3CompleteState verifyNFCv3CompleteStateInstance =
            new verifyNFCv3CompleteState();

        private readonly programmingNFCv3CompleteState programmingNFCv3CompleteStateInstance =
            new programmingNFCv3CompleteState();

        private readonly ReadPropertyState readPropertyStateInstance= new ReadPropertyState();

        private readonly WritePropertyState writePropertyStateInstance = new WritePropertyState();

        private readonly WriteMonitoringDataParameterState writeMonitoringDataParameterStateInstance = new WriteMonitoringDataParameterState();

        private readonly ProgrammingFailedDueToInsufficientPermissionStateInstance
            programmingFailedDueToInsufficientPermissionStateInstance =
                new ProgrammingFailedDueToInsufficientPermissionStateInstance();

        private readonly ReadFailedDueToInsufficientPermissionState readFailedDueToInsufficientPermissionState =
            new ReadFailedDueToInsufficientPermissionState();

        private readonly ProgramInitialState programInitialStateInstance = new ProgramInitialState();

        private readonly CheckPasswordProtectionState checkPasswordProtectionStateInstance =
            new CheckPasswordProtectionState();

        private readonly CheckECGReadyForDataTransferStatusState
            checkECGReadyForDataTransferStatusStateInstance = new CheckECGReadyForDataTransferStatusState();

        private readonly RequestProgrammingPermissionState
            requestProgrammingPermissionStateInstance = new RequestProgrammingPermissionState();

        private readonly PasswordMismatchState passwordMismatchStateInstance =
            new PasswordMismatchState();

        private readonly UpdateTagSubdeviceState updateTagSubdeviceStateInstance =
            new UpdateTagSubdeviceState();

        private readonly UpdateTagDaliPropertiesState updateTagDaliPropertiesStateInstance =
            new UpdateTagDaliPropertiesState();

        private readonly UpdateTagPasswordState updateTagPasswordStateInstance =
            new UpdateTagPasswordState();

        private readonly ProgramAllFeaturesState programAllFeaturesInstance =
            new ProgramAllFeaturesState();

        private readonly WaitForProgrammingCompleteConfirmationState
            waitForProgrammingCompleteConfirmationStateInstance =
                new WaitForProgrammingCompleteConfirmationState();

        private readonly CheckForCRCErrorState checkForCRCErrorStateInstance = new CheckForCRCErrorState();

        private readonly ReadNFCStatusRegisterForErrorState readNFCStatusRegisterForErrorStateInstance =
            new ReadNFCStatusRegisterForErrorState();

        private readonly CheckStatusRegisterForCRCErrorState checkStatusRegisterForCRCErrorStateInstance =
            new CheckStatusRegisterForCRCErrorState();

        private readonly RepeatProgrammingOfNonProgrammedMemoryBanksState
            repeatProgrammingOfNonProgrammedMemoryBanksStateInstance =
                new RepeatProgrammingOfNonProgrammedMemoryBanksState();

        private readonly ProgrammingCompleteState programmingCompleteStateInstance =
            new ProgrammingCompleteState();

        private readonly VerifyProgrammingState verifyProgrammingStateInstance =
            new VerifyProgrammingState();

        private readonly VerificationSuccessfullState verificationSuccessfullStateInstance =
            new VerificationSuccessfullState();

        private readonly StopProgrammingState stopProgrammingStateInstance = new StopProgrammingState();

        private readonly TerminateProgrammingState terminateProgrammingStateInstance =
            new TerminateProgrammingState();

        private readonly VerificationFailed verificationFailedInstance = new VerificationFailed();

        private readonly ECGResponseTimeOutState ecgResponseTimeOutStateInstance =
            new ECGResponseTimeOutState();

        private readonly PresentTOCRFPasswordState presentTOCRFPasswordStateInstance =
            new PresentTOCRFPasswordState();

        private readonly PresentStatusRegisterRFPasswordState presentStatusRegisterRFPasswordStateInstance =
            new PresentStatusRegisterRFPasswordState();

        private readonly ReadResetFailureCounterSupportedSubDeviceState
            readResetFailureCounterSupportedSubDeviceStateInstance =
                new ReadResetFailureCounterSupportedSubDeviceState();

        private readonly ProgramResetFailureCounterSupportedSubDeviceState
            programResetFailureCounterSupportedSubDeviceStateInstance =
                new ProgramResetFailureCounterSupportedSubDeviceState();

        private readonly ProgramResetFailureCounterIsFailedState programResetFailureCounterIsFailedStateInstance =
            new ProgramResetFailureCounterIsFailedState();

        private readonly ProgramResetFailureCounterIsSuccessState programResetFailureCounterIsSuccessState =
            new ProgramResetFailureCounterIsSuccessState();

        #endregion  #region States

        private INFCUnit nfcProgrammer;

        private NFCTagInfo nfcTagInfo;

        private NFCDataFormatVersion nfcDataFormatVersion;

        private INFCTag nfcTag;

        private NFCDeviceIdentificationHelper deviceIdentificationHelper;

        private NFCDataWriter nfcProgrammingHelper;

        private NFCDataReader nfcReaderHelper;

        private ECGDetails deviceInfo;

        private ECGDescription ecgDescription;

        private Dictionary<short, byte> programmedData;

        private Dictionary<short, byte> receivedData;

        private int percentageOfProgressToMake;

        private bool isProgressToBeMadeWithDelay;

        private bool isProgressBarCompleted;

        private bool stopProgress;

        private int totalReadProgress;

        private int totalWriteProgress;

        private VerificationError verificationError;

        private Thread queryMemBankThread;

        private int forceProgrammingWithOneTimeCrcError;

        private int statusRegisterCrcErrorCount;

        private bool pgmSettingDisableFamilyProgramming;
        #endregion [Private]

        #region [Public]

        private FiniteStateMachine<ECGStates, ECGStatesAction> ecgDeviceStateMachine;

        private MPCPropertyAllocation parameterActualAllocation;

        private List<int> monitoringDataParameterSubsetIndex;

        private byte[] parameterValueInBytes;

        private int passwordIndex;
        #endregion [Public]

        #endregion

        #region Constructor

        public ECGDeviceNFC(INFCUnit programmer, NFCTagInfo tagInfo)
        {
            nfcProgrammer = programmer;
            nfcTagInfo = tagInfo;
            InitializeStateTransition();
        }

        #endregion

        #region Event Handlers

        public event ECGStatusInfoEventHandler ECGScanCompleted;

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

        #region Properties

        public List<byte> InstanceShortAdressAllocated { get; set; }

        public Queue<DaliSequence> DaliSequenceQueue => null;

        public bool DeviceLockStatus { get; set; }

        public ECGDetails ECGInfo => deviceInfo;

        public string LockCode { get; set; }

        public DevicePwdType DevicePwdType { get; set; }

        public string ServiceLockCode { get; set; }

        public bool DeviceServiceModeLockStatus { get; set; }

        public int LampOperatingTimeForCH1 { get; set; }

        public int LampOperatingTimeForCH2 { get; set; }

        public bool IsLampOperatingTimeSupportedForCH2 { get; set; }

        public bool IsLampOperatingTimeSupportedForCH1 { get; set; }

        public bool PgmSettingsIsFirstProgramming { get; set; }

        public bool PgmSettingsIsVerificationRequired { get; set; }

        public bool PgmSettingsOEMLockAll { get; set; }

        public string PgmSettingsUnlockCode { get; set; }

        public bool PgmSettingsUseFileOEMCodeToUnlock { get; set; }

        public ApplicationConstants.ProgrammingModes PgmSettingProgrammingMode { get; set; }

        public ECGStates State => ecgDeviceStateMachine.CurrentState.MyState;

        public ECGDescription ECGDescription => ecgDescription;

        public byte ShortAddress { get; set; }

        public byte ShortAddressAllocated => 255;

        public VerificationError VerificationErrorDetails => verificationError;

        public bool IsScanMode { get; set; }

        public NFCDataFormatVersion NfcDataFormatVersion => nfcDataFormatVersion;

        #endregion

        #region Methods

        #region Public

        public void ScanDeviceInfo(ECGDescription ecgDescriptionToBeProgrammed, bool broadcast,
            bool getPowerStatusOnly)
        {
            ScanDeviceInfo(ecgDescriptionToBeProgrammed, null, broadcast, getPowerStatusOnly);
        }

        public void ScanDeviceInfo(ECGDescription ecgDescriptionToBeProgrammed, Action<ECGDetails> scanCallBack,
            bool broadcast, bool getPowerStatusOnly)
        {
            if (deviceIdentificationHelper == null)
            {
                deviceIdentificationHelper = new NFCDeviceIdentificationHelper();
                deviceIdentificationHelper.NFCDeviceIdentificationComplete -= NFCDeviceIdentificationComplete;
                deviceIdentificationHelper.NFCDeviceIdentificationComplete += NFCDeviceIdentificationComplete;
            }

            nfcTag = null;
            // StateChanged is invoked without a null check, so a subscriber must be attached
            // before scanning.
            StateChanged(ECGStates.StartScanDeviceInfo);
            ecgDescription = ecgDescriptionToBeProgrammed;

            // Identification runs on a background thread so the caller is not blocked.
            // StopProgramming interrupts this thread through the stored reference.
            queryMemBankThread = new Thread(() =>
            {
                IsScanMode = true;
                queryMemBankThread.CurrentCulture = System.Globalization.CultureInfo.InvariantCulture;
                FEIGStatusInfo.FEIGStatus operationStatus = FEIGStatusInfo.FEIGStatus.None;
                deviceIdentificationHelper.IdentifyNFCTagAndQueryECGDetails(nfcProgrammer,
                    nfcTagInfo, ref nfcTag, ref nfcDataFormatVersion, out operationStatus,
                    ecgDescriptionToBeProgrammed);

                // A write error falls through after its handler, unlike the other statuses.
                // NoError and other statuses are left to the identification-complete event.
                switch (operationStatus)
                {
                    case FEIGStatusInfo.FEIGStatus.NoTransponder:
                        NFCNoTransponderDetected();
                        return;
                    case FEIGStatusInfo.FEIGStatus.AddressError:
                        NFCAddressErrorDetected();
                        return;
                    case FEIGStatusInfo.FEIGStatus.DataFalse:
                        NFCDataFalseDetected();
                        return;
                    case FEIGStatusInfo.FEIGStatus.WriteError:
                        NFCWriteErrorDetected();
                        break;
                }
            });

            queryMemBankThread.Start();
        }

        public void ReadConfiguration(ECGDescription ecgDescription, bool broadcast = true)
        {
            // Each entry point first resets CurrentState to its initial state so that the
            // following action starts a fresh run, whatever state the previous operation left
            // behind.
            ecgDeviceStateMachine.CurrentState = readInitialStateInstance.Instance(ResetState);

            IsScanMode = false;
            this.ecgDescription = ecgDescription;
            InitializeNFCProgrammerEvents();
            programmingState = ProgrammingState.Read;
            UpdateState(ECGStatesAction.ReadConfiguration);
        }

        public void ReadMonitoringDataSubDevice(ECGDescription ecgDescription, List<int> subSetIndexOfMonitoringDataSubDevices)
        {
            ecgDeviceStateMachine.CurrentState = readInitialStateInstance.Instance(ResetState);

            IsScanMode = false;
            monitoringDataParameterSubsetIndex = subSetIndexOfMonitoringDataSubDevices;
            ecgDescription.ResetMPCPropertyIsProgrammableValue();
            ecgDescription.SetIsProgrammableValueofEachMPCProperty();
            // The stored description holds only the monitoring data, while the caller's object is
            // the one whose programmable flags were reset.
            this.ecgDescription = ecgDescription.GetOnlyMonitoringDataFromEcgDescription(ecgDescription);
            this.ecgDescription.SetIntefaceType(ApplicationConstants.ProgInterfaceType.PlainMemory);
            InitializeNFCProgrammerEvents();
            
            PgmSettingsUnlockCode = ApplicationVariables.ProgramSettings.UnlockCodeForMonitoringData;
            PgmSettingsUseFileOEMCodeToUnlock = ApplicationVariables.ProgramSettings.UseCodeFromFileToUnclokMonitoringData;
            PgmSettingProgrammingMode = ApplicationVariables.ProgramSettings.MonitoringDataProgrammingMode;
            programmingState = ProgrammingState.ReadMonitoringData;
            UpdateState(ECGStatesAction.ReadConfiguration);
        }

        public void ProgramConfiguration(bool firstPrograming, bool verifyProgramming, string unlockCode,
            bool useFileOEMCode, ECGDescription ecgDescription, bool verifyECGMatching, bool oemLockAll,
            ApplicationConstants.ProgrammingModes pgmsettingprogrammingMode, bool disableFamilyProgramming = false, bool broadcast = true, bool emptyPassword = false, bool isCommandGeneration = false)
        {
            ecgDeviceStateMachine.CurrentState = programInitialStateInstance.Instance(ResetState);
            IsScanMode = false;
            verificationError = null;
            PgmSettingsIsFirstProgramming = firstPrograming;
            PgmSettingsIsVerificationRequired = false;
            ecgDescription.UpdateTheSetValueOfMPCPropertyBasedOnDataSource(ecgDescription);
            // Programming works on a serialized copy, so the caller's description is not changed
            // by later updates, and the rework reset below acts on that copy.
            this.ecgDescription = (ECGDescription) ecgDescription.SerializePlainFile(ecgDescription);
            this.ecgDescription.SetIntefaceType(ApplicationConstants.ProgInterfaceType.PlainMemory);
            this.ecgDescription.ResetMPCPropertyIsProgrammableValue();
            this.ecgDescription.SetIsProgrammableValueofEachMPCProperty();
            PgmSettingsOEMLockAll = oemLockAll;
            PgmSettingsUnlockCode = unlockCode.ToString();
            PgmSettingsUseFileOEMCodeToUnlock = useFileOEMCode;
            PgmSettingProgrammingMode = pgmsettingprogrammingMode;
            pgmSettingDisableFamilyProgramming = disableFamilyProgramming;

            if (!firstPrograming)
            {

                this.ecgDescription.ResetNonProgrammingBankToProgrammingForReworkMode();
            }
            // ValData subdevices are never written by a full configuration program. Their
            // Programming flag is cleared, and ToList forces the Select side effect to run.
            if (this.ecgDescription.SubDevices.Any(x => x.PgmName.Contains("ValData")))
            {               
                this.ecgDescription.SubDevices.Where(x => x.PgmName.Contains("ValData"))
                    .Select(y => y.Programming = false).ToList();
            }
            InitializeNFCProgrammerEvents();

            if (verifyECGMatching)
            {
                UpdateState(ECGStatesAction.VerifyECGMatching);
            }
            else
            {
                List<ECGDetails> ecgDescriptionsMatchFound;
                 if (IsECGMatching(ECGInfo, ecgDescription)|| DataModelHelper.Instance.IsCompatibleMatchFoundToProgramECG(ecgDescription, ECGInfo, pgmSettingDisableFamilyProgramming, out ecgDescriptionsMatchFound))
                {
                    programmingState = ProgrammingState.Write;
                    // A full write starts with the CRC retry counter at 1, which marks a first
                    // attempt, and with no status register CRC error counted.
                    forceProgrammingWithOneTimeCrcError = 1;
                    statusRegisterCrcErrorCount = 0;
                    UpdateState(ECGStatesAction.ProgramAll);
                }
                else
                {
                    UpdateState(ECGStatesAction.ECGDoesnotMatch);
                }
            }
        }

        public void ProgramConfiguration(bool firstPrograming, bool verifyProgramming, string unlockCode,
            bool useFileConfigurationLockCode, ECGDescription ecgDescription, bool verifyECGMatching, bool oemLockAll,
            ApplicationConstants.ProgrammingModes programmingMode, bool disableFamilyProgramming, ApplicationConstants.VerifyProgrammingOptionType verifyOptionType,
            bool broadcast)
        {
        }

        public bool CheckIfECGIsON(out FEIGStatus operationStatus)
        {
            operationStatus = FEIGStatus.None;

            if(NfcDataFormatVersion == NFCDataFormatVersion.NFCv1)
            {
                if(nfcReaderHelper == null)
                {
                    nfcReaderHelper = new NFCv1DataReader(ecgDescription, nfcProgrammer,nfcTagInfo);
                }
            }

            if (NfcDataFormatVersion == NFCDataFormatVersion.NFCv2)
            {
                if (nfcReaderHelper == null)
                {
                    nfcReaderHelper = new NFCv2DataReader(ecgDescription, nfcProgrammer, nfcTagInfo);

                }
            }

            if(NfcDataFormatVersion == NFCDataFormatVersion.NFCv3 && nfcReaderHelper == null)
            {
                nfcReaderHelper = new NFCv3DataReader(ecgDescription,nfcProgrammer, nfcTagInfo);
                // The first NFCv3 call returns true without querying power.
                return true;
            }

            // For NFCv1 and NFCv2 the reader is created on demand. An existing reader of another
            // version is reused as is.
            return nfcReaderHelper.CheckIfNFCECGIsON(nfcTag,nfcDataFormatVersion, out operationStatus);
        }
        public bool IsECGMatching(ECGDetails ecgDetails, ECGDescription ecgDescription)
        {
            if (ecgDescription.MetaData.GTIN == ECGInfo.GTIN &&
                ecgDescription.MetaData.FW_Major == ECGInfo.FWVersion &&
                ecgDescription.MetaData.HW_Major == ECGInfo.HWVersion)
            {
                return true;
            }

            return false;
        }
        #endregion

        #region IEquatable

        public bool Equals(IECGDevice other)
        {
            if (other == null)
            {
                return false;
            }

            if (ECGInfo != null && other.ECGInfo != null)
            {
                if (ECGInfo.GTIN == other.ECGInfo.GTIN && ECGInfo.SerialNumber == other.ECGInfo.SerialNumber &&
                    ECGInfo.FWVersion == other.ECGInfo.FWVersion && ECGInfo.HWVersion == other.ECGInfo.HWVersion)
                {
                    return true;
                }
            }
            else
            {
                // When either side has no details, only allocated short addresses compare. This
                // one always returns 255, so the result here is always false.
                if (ShortAddressAllocated != 255 && ShortAddressAllocated == other.ShortAddressAllocated)
                {
                    return true;
                }

                return false;
            }

            return false;
        }

        #endregion

        public void StopProgramming(InitiatedBy initiatedBy)
        {
            try
            {
                stopProgress = true;
                if (queryMemBankThread != null)
                {
                    queryMemBankThread.Interrupt();
                }

                if (nfcReaderHelper != null)
                {
                    nfcReaderHelper.StopOperation();
                }

                if (nfcProgrammingHelper != null)
                {
                    nfcProgrammingHelper.StopOperation();
                }
            }
            catch (Exception)
            {
            }

            // A user stop only clears local data and leaves the current state unchanged. Other
            // stops pass through the stop-programming state.
            if ((int) initiatedBy == (int) InitiatedBy.User)
            {
                ResetState();
            }
            else
            {
                UpdateState(ECGStatesAction.StopProgramming);
            }
        }

        public void Destroy()
        {
            nfcProgrammer = null;
        }

        public bool ActivateSpecialMode()
        {
            return false;
        }
        public void WriteParameter(ApplicationConstants.ParameterType parameterType, string unlockCode, bool useFileCode, ECGDescription ecgDescription, object value)
        {
            ecgDeviceStateMachine.CurrentState = programInitialStateInstance.Instance(ResetState);
            IsScanMode = false;
            verificationError = null;
            PgmSettingsIsFirstProgramming = true;
            PgmSettingsIsVerificationRequired = false;
            this.ecgDescription = (ECGDescription)ecgDescription.SerializePlainFile(ecgDescription);
            PgmSettingsUnlockCode = unlockCode.ToString();
            PgmSettingsUseFileOEMCodeToUnlock = useFileCode;
            PgmSettingProgrammingMode = ApplicationConstants.ProgrammingModes.Rework;
            this.ecgDescription.SetIntefaceType(ApplicationConstants.ProgInterfaceType.PlainMemory);

            if (!PgmSettingsIsFirstProgramming)
            {
                ecgDescription.ResetNonProgrammingBankToProgrammingForReworkMode();
            }

            if (ProgrammingInitiated != null)
            {
                ECGInfo.DeviceType = this.ecgDescription.MetaData.DeviceTypeName;
                ProgrammingInitiated.Invoke(ECGInfo);
            }

            InitializeNFCProgrammerEvents();

            if (ecgDescription.MetaData.GTIN == ECGInfo.GTIN &&
                 ecgDescription.MetaData.FW_Major == ECGInfo.FWVersion &&
                 ecgDescription.MetaData.HW_Major == ECGInfo.HWVersion)
            {
                nfcProgrammingHelper.ProcessCompleted -= General_WriteParameterProcessCompleted;
                nfcProgrammingHelper.ProcessCompleted += General_WriteParameterProcessCompleted;
                programmingState = ProgrammingState.WriteProperty;
                this.parameterType = parameterType;
                parameterValue = value;
                forceProgrammingWithOneTimeCrcError = 1;
                statusRegisterCrcErrorCount = 0;
                UpdateState(ECGStatesAction.ProgramAll);

            }
            else
            {
                UpdateState(ECGStatesAction.ECGDoesnotMatch);
            }
        }

        public void WriteMonitoringDataParameter(MPCPropertyAllocation parameterActualAllocation, byte[] valueInBytes, ECGDescription ecgDescription, List<int> parameterSubsetIndex)
        {
            ecgDeviceStateMachine.CurrentState = programInitialStateInstance.Instance(ResetState);
            IsScanMode = false;
            verificationError = null;
            PgmSettingsIsFirstProgramming = true;
            PgmSettingsIsVerificationRequired = false;
            PgmSettingsUnlockCode = ApplicationVariables.ProgramSettings.UnlockCodeForMonitoringData;
            PgmSettingsUseFileOEMCodeToUnlock = ApplicationVariables.ProgramSettings.UseCodeFromFileToUnclokMonitoringData;
            PgmSettingProgrammingMode = ApplicationVariables.ProgramSettings.MonitoringDataProgrammingMode;
            this.ecgDescription = (ECGDescription)ecgDescription.SerializePlainFile(ecgDescription);
            this.ecgDescription.SetIntefaceType(ApplicationConstants.ProgInterfaceType.PlainMemory);

            if (!PgmSettingsIsFirstProgramming)
            {
                ecgDescription.ResetNonProgrammingBankToProgrammingForReworkMode();
            }

            if (ProgrammingInitiated != null)
            {
                ECGInfo.DeviceType = this.ecgDescription.MetaData.DeviceTypeName;
                ProgrammingInitiated.Invoke(ECGInfo);
            }

            InitializeNFCProgrammerEvents();

            if (ecgDescription.MetaData.GTIN == ECGInfo.GTIN &&
                 ecgDescription.MetaData.FW_Major == ECGInfo.FWVersion &&
                 ecgDescription.MetaData.HW_Major == ECGInfo.HWVersion)
            {
                nfcProgrammingHelper.ProcessCompleted -= General_WriteParameterProcessCompleted;
                nfcProgrammingHelper.ProcessCompleted += General_WriteParameterProcessCompleted;
                programmingState = ProgrammingState.WriteMonitoringDataParameter;
                this.parameterActualAllocation = parameterActualAllocation;
                monitoringDataParameterSubsetIndex = parameterSubsetIndex;
                parameterValueInBytes = valueInBytes;
                forceProgrammingWithOneTimeCrcError = 1;
                statusRegisterCrcErrorCount = 0;
                UpdateState(ECGStatesAction.ProgramAll);
            }
            else
            {
                UpdateState(ECGStatesAction.ECGDoesnotMatch);
            }
        }

        public void ResetMonitoringDataErrorCounters(ECGDescription ecgDescription)
        {
            ecgDeviceStateMachine.CurrentState = programInitialStateInstance.Instance(ResetState);
            IsScanMode = false;
            verificationError = null;
            this.ecgDescription = (ECGDescription)ecgDescription.SerializePlainFile(ecgDescription);
            this.ecgDescription.SetIntefaceType(ApplicationConstants.ProgInterfaceType.PlainMemory);
            this.ecgDescription.ResetMPCPropertyIsProgrammableValue();
            this.ecgDescription.SetIsProgrammableValueofEachMPCProperty();
            InitializeNFCProgrammerEvents();
            
            List<ECGDetails> ecgDescriptionsMatchFound = null;
            if (IsECGMatching(ECGInfo, ecgDescription) || DataModelHelper.Instance.IsCompatibleMatchFoundToProgramECG(ecgDescription, ECGInfo, pgmSettingDisableFamilyProgramming, out ecgDescriptionsMatchFound))
            {
                programmingState = ProgrammingState.ResetMonitoringDataFailureCounter;                
                UpdateState(ECGStatesAction.ProgramAll);                
            }
            else
            {
                UpdateState(ECGStatesAction.ECGDoesnotMatch);
            }
        }

        public void ReadProperty(ECGDescription ecgDescription, ApplicationConstants.ParameterType parameterType, bool broadcast = true)
        {
            ecgDeviceStateMachine.CurrentState = readInitialStateInstance.Instance(ResetState);
            IsScanMode = false;
            this.ecgDescription = ecgDescription;
            InitializeNFCProgrammerEvents();
            nfcReaderHelper.ProcessCompleted -= GeneralPropReader_ProcessCompleted;
            nfcReaderHelper.ProcessCompleted += GeneralPropReader_ProcessCompleted;
            nfcReaderHelper.ResponseReceived -= GeneralPropReader_ResponseReceived;
            nfcReaderHelper.ResponseReceived += GeneralPropReader_ResponseReceived;
            programmingState = ProgrammingState.ReadProperty;
            this.parameterType = parameterType;
            UpdateState(ECGStatesAction.ReadConfiguration);
        }

        public bool GetECGSerialNumberInformationBasedOnMappedECGDescription(ECGDescription mappedECGDescription,
            out ulong serialNumber)
        {
            serialNumber = 0;
            try
            {
                if (nfcTag != null && NfcDataFormatVersion == NFCDataFormatVersion.NFCv2)
                {
                    if (nfcReaderHelper == null)
                    {
                        nfcReaderHelper = new NFCv2DataReader(ecgDescription, nfcProgrammer, nfcTagInfo);
                    }

                    FEIGStatus operationStatus = FEIGStatus.None;
                    ulong serialnumberAvail = ((NFCv2DataReader)nfcReaderHelper).GetECGSerialNumberInformation(nfcTag,
                        mappedECGDescription, out operationStatus);
                    if (operationStatus == FEIGStatus.OK ||
                        operationStatus == FEIGStatus.OK)
                    {
                        serialNumber = serialnumberAvail;
                        return true;
                    }
                }
            }
            catch (Exception e)
            {
                LogBook.Add(LogType.Warning, e);
            }

            return false;
        }

        #region Private

        private void InitializeNFCProgrammerEvents()
        {
            if (nfcProgrammer != null)
            {
                nfcProgrammer.StopAnyECGOperationProcess -= NfcProgrammer_StopAnyECGOperationProcess;
                nfcProgrammer.StopAnyECGOperationProcess += NfcProgrammer_StopAnyECGOperationProcess;
            }
            // New reader and writer helpers are created for each operation, according to the
            // detected format version. An unknown version leaves the old helpers in place, or
            // null.
            if (NfcDataFormatVersion == NFCDataFormatVersion.NFCv1)
            {
                nfcProgrammingHelper = new NFCv1DataWriter(ecgDescription, nfcProgrammer, nfcTagInfo);
                nfcReaderHelper = new NFCv1DataReader(ecgDescription, nfcProgrammer, nfcTagInfo);
            }
            else if (NfcDataFormatVersion == NFCDataFormatVersion.NFCv2)
            {
                nfcProgrammingHelper = new NFCv2DataWriter(ecgDescription, nfcProgrammer, nfcTagInfo);
                nfcReaderHelper = new NFCv2DataReader(ecgDescription, nfcProgrammer, nfcTagInfo);
            }
            else if (NfcDataFormatVersion == NFCDataFormatVersion.NFCv3)
            {
                nfcProgrammingHelper = new NFCv3DataWriter(ecgDescription, nfcProgrammer, nfcTagInfo);
                nfcReaderHelper = new NFCv3DataReader(ecgDescription, nfcProgrammer, nfcTagInfo);
            }
            // Each subscription removes the handler before adding it, so repeated initialisation
            // never attaches the same handler twice.
            nfcProgrammingHelper.Progress -= NFCProgrammerProgress;
            nfcProgrammingHelper.Progress += NFCProgrammerProgress;
            nfcProgrammingHelper.ProcessCompleted -= NFCProgrammerProcessCompleted;
            nfcProgrammingHelper.ProcessCompleted += NFCProgrammerProcessCompleted;
            nfcProgrammingHelper.RFPasswordUnlockStatus -= NFCRFPasswordUnlockStatus;
            nfcProgrammingHelper.RFPasswordUnlockStatus += NFCRFPasswordUnlockStatus;

            nfcReaderHelper.ReadComplete -= NFCReaderReadComplete;
            nfcReaderHelper.ReadComplete += NFCReaderReadComplete;
            nfcReaderHelper.ReadCompleteTag -= NFCReaderReadCompleteTag;
            nfcReaderHelper.ReadCompleteTag += NFCReaderReadCompleteTag;
            nfcReaderHelper.NoMemoryBanksToBeRead -= NFCReaderNoMemoryBanksToBeRead;
            nfcReaderHelper.NoMemoryBanksToBeRead += NFCReaderNoMemoryBanksToBeRead;
            nfcReaderHelper.ReadFailed -= NFCReaderReadFailed;
            nfcReaderHelper.ReadFailed += NFCReaderReadFailed;
            nfcReaderHelper.ReadFailedTag -= NFCReaderReadFailedTag;
            nfcReaderHelper.ReadFailedTag += NFCReaderReadFailedTag;
            nfcReaderHelper.CRCErrorDetectedInMemoryBank -= NFCReaderCRCErrorDetectedInMemoryBank;
            nfcReaderHelper.CRCErrorDetectedInMemoryBank += NFCReaderCRCErrorDetectedInMemoryBank;
            nfcReaderHelper.AddressErrorDetected -= NFCAddressErrorDetected;
            nfcReaderHelper.AddressErrorDetected += NFCAddressErrorDetected;
            nfcReaderHelper.ProcessCompleted -= NFCProgrammerProcessCompleted;
            nfcReaderHelper.ProcessCompleted += NFCProgrammerProcessCompleted;
            nfcReaderHelper.ReadCompleteForVerification -= NFCReaderReadCompleteForVerification;
            nfcReaderHelper.ReadCompleteForVerification += NFCReaderReadCompleteForVerification;
            nfcReaderHelper.ReadOperationProgress -= NFCReaderProgress;
            nfcReaderHelper.ReadOperationProgress += NFCReaderProgress;
            nfcReaderHelper.RFPasswordUnlockStatus -= NFCRFPasswordUnlockStatus;
            nfcReaderHelper.RFPasswordUnlockStatus += NFCRFPasswordUnlockStatus;

            nfcReaderHelper.ECGDisconnected -= NFCECGDisconnected;
            nfcReaderHelper.ECGDisconnected += NFCECGDisconnected;
            nfcReaderHelper.ReaderDisconnected -= NFCReaderDisconnected;
            nfcReaderHelper.ReaderDisconnected += NFCReaderDisconnected;
            nfcReaderHelper.NoTransponderDetected -= NFCNoTransponderDetected;
            nfcReaderHelper.NoTransponderDetected += NFCNoTransponderDetected;
            nfcReaderHelper.AddressErrorDetected -= NFCAddressErrorDetected;
            nfcReaderHelper.AddressErrorDetected += NFCAddressErrorDetected;
            nfcReaderHelper.DataFalseDetected -= NFCDataFalseDetected;
            nfcReaderHelper.DataFalseDetected += NFCDataFalseDetected;
            nfcReaderHelper.WriteErrorDetected -= NFCWriteErrorDetected;
            nfcReaderHelper.WriteErrorDetected += NFCWriteErrorDetected;
            nfcProgrammingHelper.ECGDisconnected -= NFCECGDisconnected;
            nfcProgrammingHelper.ECGDisconnected += NFCECGDisconnected;
            nfcProgrammingHelper.ReaderDisconnected -= NFCReaderDisconnected;
            nfcProgrammingHelper.ReaderDisconnected += NFCReaderDisconnected;
            nfcProgrammingHelper.NoTransponderDetected -= NFCNoTransponderDetected;
            nfcProgrammingHelper.NoTransponderDetected += NFCNoTransponderDetected;
            nfcProgrammingHelper.AddressErrorDetected -= NFCAddressErrorDetected;
            nfcProgrammingHelper.AddressErrorDetected += NFCAddressErrorDetected;
            nfcProgrammingHelper.DataFalseDetected -= NFCDataFalseDetected;
            nfcProgrammingHelper.DataFalseDetected += NFCDataFalseDetected;
            nfcProgrammingHelper.WriteErrorDetected -= NFCWriteErrorDetected;
            nfcProgrammingHelper.WriteErrorDetected += NFCWriteErrorDetected;
            // Progress is re-enabled at the end, after a stop or error from an earlier run.
            stopProgress = false;
        }

        private void InitializeStateTransition()
        {
            // Transitions are registered on shared state instances, so a second pass would add
            // every edge twice. The guard keeps construction to a single pass.
            if (ecgDeviceStateMachine != null)
            {
                return;
            }

            // When several transitions share a source and an action, their guards decide which
            // edge is taken. Entries for one action should keep mutually exclusive guards, or
            // registration order decides the winner.
            readInitialStateInstance.AddTransition(ECGStatesAction.ReadConfiguration,
                () => NfcDataFormatVersion == NFCDataFormatVersion.NFCv1, readNFCStatusRegisterStateInstance.Instance(ReadNFCStatusRegister));
            readInitialStateInstance.AddTransition(ECGStatesAction.ReadConfiguration, () => NfcDataFormatVersion == NFCDataFormatVersion.NFCv2 && !CheckIfTOCIsProtectedByRFPassword(),
                readNFCv2TOCStateInstance.Instance(ReadNFCv2TOC));
            readInitialStateInstance.AddTransition(ECGStatesAction.ReadConfiguration,
                () => NfcDataFormatVersion == NFCDataFormatVersion.NFCv2 && CheckIfTOCIsProtectedByRFPassword(), presentTOCRFPasswordStateInstance.Instance(PresentRFPasswordToNFCReader));

            readInitialStateInstance.AddTransition(ECGStatesAction.ReadConfiguration, () => NfcDataFormatVersion == NFCDataFormatVersion.NFCv3, readNFCv3TagContentStateInstance.Instance(ReadNFCv3TagContent));
            readNFCv3TagContentStateInstance.AddTransition(ECGStatesAction.ReadFailedTag, null, readFailedNFCv3StateInstance.Instance(ResetStateNfcv3));
            readNFCv3TagContentStateInstance.AddTransition(ECGStatesAction.ReadCompleteTag, null, updateNFC3SubdeviceState.Instance(UpdateNFC3SubDevice));

            updateNFC3SubdeviceState.AddTransition(ECGStatesAction.UpdateNFC3SubDeviceCompleted, () => NfcDataFormatVersion == NFCDataFormatVersion.NFCv3, updateECGSubdeviceStateInstance.Instance(UpdateECGSubDevices));
            updateNFC3SubdeviceState.AddTransition(ECGStatesAction.UpdateNFC3SubDeviceFailed, null, readFailedStateInstance.Instance(ResetStateNfcv3));
            updateECGSubdeviceStateInstance.AddTransition(ECGStatesAction.UpdateSubdevicesComplete, () => NfcDataFormatVersion == NFCDataFormatVersion.NFCv3, updateNFCv3SubDeviceComplete.Instance(ReadingCompleteNFCv3));

            programInitialStateInstance.AddTransition(ECGStatesAction.ProgramAll, () => NfcDataFormatVersion == NFCDataFormatVersion.NFCv3, updateTagSubdeviceStateInstance.Instance(UpdateTagSubDevices));
            updateTagSubdeviceStateInstance.AddTransition(ECGStatesAction.UpdateSubdevicesComplete, () => NfcDataFormatVersion == NFCDataFormatVersion.NFCv3, writeNFCv3TagContentStateInstance.Instance(ProgramAllNFCv3));
            updateTagSubdeviceStateInstance.AddTransition(ECGStatesAction.UpdateSubdevicesFailed, () => NfcDataFormatVersion == NFCDataFormatVersion.NFCv3, terminateProgrammingStateInstance.Instance(ResetStateNfcv3));
            writeNFCv3TagContentStateInstance.AddTransition(ECGStatesAction.TerminateProgramming, null, terminateProgrammingStateInstance.Instance(ResetStateNfcv3));
            writeNFCv3TagContentStateInstance.AddTransition(ECGStatesAction.ProgramWithoutVerifyComplete, () => NfcDataFormatVersion == NFCDataFormatVersion.NFCv3, verifyNFCv3CompleteStateInstance.Instance(VerifyAllNFCv3)); 

            verifyNFCv3CompleteStateInstance.AddTransition(ECGStatesAction.TerminateProgramming, null, terminateProgrammingStateInstance.Instance(ResetStateNfcv3));
            verifyNFCv3CompleteStateInstance.AddTransition(ECGStatesAction.ProgramComplete, null, programmingNFCv3CompleteStateInstance.Instance(ProgrammingComplete));

            presentTOCRFPasswordStateInstance.AddTransition(ECGStatesAction.RFPasswordUnlockSuccess, () => NfcDataFormatVersion == NFCDataFormatVersion.NFCv2, readNFCv2TOCStateInstance.Instance(ReadNFCv2TOC));
            presentTOCRFPasswordStateInstance.AddTransition(ECGStatesAction.RFPasswordUnlockFailed, () => NfcDataFormatVersion == NFCDataFormatVersion.NFCv2, rfpasswordMismatchStateInstance.Instance(ResetState));
            readNFCv2TOCStateInstance.AddTransition(ECGStatesAction.ReadComplete, () => !CheckIfStatusRegisterIsProtectedByRFPassword(), readNFCStatusRegisterStateInstance.Instance(ReadNFCStatusRegister));
            readNFCv2TOCStateInstance.AddTransition(ECGStatesAction.ReadComplete, () => CheckIfStatusRegisterIsProtectedByRFPassword(), presentStatusRegisterRFPasswordStateInstance.Instance(PresentRFPasswordToNFCReader));
            readNFCv2TOCStateInstance.AddTransition(ECGStatesAction.ReadFailed, null, readFailedStateInstance.Instance(ResetState));
            presentStatusRegisterRFPasswordStateInstance.AddTransition(ECGStatesAction.RFPasswordUnlockSuccess, () => NfcDataFormatVersion == NFCDataFormatVersion.NFCv2, readNFCStatusRegisterStateInstance.Instance(ReadNFCStatusRegister));
            presentStatusRegisterRFPasswordStateInstance.AddTransition(ECGStatesAction.RFPasswordUnlockFailed, () => NfcDataFormatVersion == NFCDataFormatVersion.NFCv2, rfpasswordMismatchStateInstance.Instance(ResetState));

            readNFCStatusRegisterStateInstance.AddTransition(ECGStatesAction.ReadComplete, null, checkECGPowerStatusStateInstance.Instance(CheckAndUpdateECGPowerOnStatus));
            readNFCStatusRegisterStateInstance.AddTransition(ECGStatesAction.ReadFailed, null, readFailedStateInstance.Instance(ResetState));
            // Only the ReadProperty edge tests programmingState alone. With NFCv2 and a
            // ReadProperty request, this edge and no other matches power OFF.
            checkECGPowerStatusStateInstance.AddTransition(ECGStatesAction.NFCECGPowerIsOFF, () => programmingState == ProgrammingState.ReadProperty, readPropertyStateInstance.Instance(ReadProperty));
            checkECGPowerStatusStateInstance.AddTransition(ECGStatesAction.NFCECGPowerIsOFF, () => NfcDataFormatVersion == NFCDataFormatVersion.NFCv2 && programmingState == ProgrammingState.Read, readAllMemoryBanksStateInstance.Instance(ReadAllMemoryBanks));
            readAllMemoryBanksStateInstance.AddTransition(ECGStatesAction.RFPasswordUnlockFailed, () => NfcDataFormatVersion == NFCDataFormatVersion.NFCv2, rfpasswordMismatchStateInstance.Instance(ResetState));

            checkECGPowerStatusStateInstance.AddTransition(ECGStatesAction.NFCECGPowerIsOFF, () => NfcDataFormatVersion == NFCDataFormatVersion.NFCv2 && programmingState == ProgrammingState.ReadMonitoringData && !CheckIfAnySubDeviceIsProtectedByRFPassword(), readMemoryBankToUnlockMonitoringDataStateInstance.Instance(ReadMonitoringDataMemoryBank));
            checkECGPowerStatusStateInstance.AddTransition(ECGStatesAction.NFCECGPowerIsOFF, () => NfcDataFormatVersion == NFCDataFormatVersion.NFCv2 && programmingState == ProgrammingState.ReadMonitoringData && CheckIfAnySubDeviceIsProtectedByRFPassword(), presentRFPasswordStateInstance.Instance(PresentRFPasswordToNFCReader));
            // All four write-style modes read the control register first when the ECG is off.
            // Reset of failure counters also goes this way, and a later edge branches off to the
            // reset path.
            checkECGPowerStatusStateInstance.AddTransition(ECGStatesAction.NFCECGPowerIsOFF, () => NfcDataFormatVersion == NFCDataFormatVersion.NFCv2 && (programmingState == ProgrammingState.Write || programmingState == ProgrammingState.WriteProperty || programmingState == ProgrammingState.WriteMonitoringDataParameter || programmingState == ProgrammingState.ResetMonitoringDataFailureCounter), readControlRegisterStateInstance.Instance(ReadControlRegister));
            checkECGPowerStatusStateInstance.AddTransition(ECGStatesAction.NFCECGPowerIsOFF, () => NfcDataFormatVersion == NFCDataFormatVersion.NFCv1, readAllMemoryBanksStateInstance.Instance(ReadAllMemoryBanks));
            checkECGPowerStatusStateInstance.AddTransition(ECGStatesAction.NFCECGPowerIsON, () => NfcDataFormatVersion == NFCDataFormatVersion.NFCv1, ecgPowerIsONStateInstance.Instance(ResetState));
            // A powered ECG is forced to refresh its memory banks before a read, but only when
            // online programming is licensed and the description supports it. Otherwise the read
            // ends in the power-ON state.
            checkECGPowerStatusStateInstance.AddTransition(ECGStatesAction.NFCECGPowerIsON, () => NfcDataFormatVersion == NFCDataFormatVersion.NFCv2 && IsNFCOnlineProgrammingSupportedAndPermitted() && (programmingState == ProgrammingState.Read || programmingState == ProgrammingState.ReadProperty || programmingState == ProgrammingState.ReadMonitoringData), forceMemoryBankUpdateStateInstance.Instance(ForceNFCv2MemoryBankUpdates));
            checkECGPowerStatusStateInstance.AddTransition(ECGStatesAction.NFCECGPowerIsON, () => NfcDataFormatVersion == NFCDataFormatVersion.NFCv2 && !IsNFCOnlineProgrammingSupportedAndPermitted() && (programmingState == ProgrammingState.Read || programmingState == ProgrammingState.ReadProperty || programmingState == ProgrammingState.ReadMonitoringData), ecgPowerIsONStateInstance.Instance(ResetState));

            checkECGPowerStatusStateInstance.AddTransition(ECGStatesAction.ReadFailed, null, readFailedStateInstance.Instance(ResetState));
            checkECGPowerStatusStateInstance.AddTransition(ECGStatesAction.NFCECGPowerInvalidState, null, readFailedStateInstance.Instance(ResetState));
            checkECGPowerStatusStateInstance.AddTransition(ECGStatesAction.NFCECGPowerNotRead, null, readFailedStateInstance.Instance(ResetState));
            presentRFPasswordStateInstance.AddTransition(ECGStatesAction.RFPasswordUnlockSuccess, () => programmingState == ProgrammingState.ReadMonitoringData || programmingState == ProgrammingState.WriteMonitoringDataParameter,
                readMemoryBankToUnlockMonitoringDataStateInstance.Instance(ReadMonitoringDataMemoryBank));
            presentRFPasswordStateInstance.AddTransition(ECGStatesAction.RFPasswordUnlockSuccess, () => programmingState == ProgrammingState.ResetMonitoringDataFailureCounter,
                readResetFailureCounterSupportedSubDeviceStateInstance.Instance(ReadResetFailureCounterSupportedMemoryBank));
            // This null-guarded fallback has to stay after the two mode-specific success edges,
            // because it would otherwise catch the monitoring-data and reset-counter cases as
            // well.
            presentRFPasswordStateInstance.AddTransition(ECGStatesAction.RFPasswordUnlockSuccess, null, readAllMemoryBanksStateInstance.Instance(ReadAllMemoryBanks));
            presentRFPasswordStateInstance.AddTransition(ECGStatesAction.RFPasswordUnlockFailed, null, rfpasswordMismatchStateInstance.Instance(ResetState));
            readControlRegisterStateInstance.AddTransition(ECGStatesAction.ReadComplete, () => CheckIfAnyProgrammableSubDeviceIsProtectedByRFPassword(), presentRFPasswordStateInstance.Instance(PresentRFPasswordToNFCReader));
            // This edge has to precede the next one. Both match when nothing is RF-protected, and
            // only this one separates out the reset-failure-counter mode.
            readControlRegisterStateInstance.AddTransition(ECGStatesAction.ReadComplete, () => !CheckIfAnyProgrammableSubDeviceIsProtectedByRFPassword() && programmingState == ProgrammingState.ResetMonitoringDataFailureCounter, 
                readResetFailureCounterSupportedSubDeviceStateInstance.Instance(ReadResetFailureCounterSupportedMemoryBank));
            readControlRegisterStateInstance.AddTransition(ECGStatesAction.ReadComplete, () => !CheckIfAnyProgrammableSubDeviceIsProtectedByRFPassword(), readAllMemoryBanksStateInstance.Instance(ReadAllMemoryBanks));
          
            readResetFailureCounterSupportedSubDeviceStateInstance.AddTransition(ECGStatesAction.ReadComplete, null, programResetFailureCounterSupportedSubDeviceStateInstance.Instance(WriteResetFailureCountersSupportedSubDevices));
            readResetFailureCounterSupportedSubDeviceStateInstance.AddTransition(ECGStatesAction.ReadFailed, null, programResetFailureCounterIsFailedStateInstance.Instance());
            programResetFailureCounterSupportedSubDeviceStateInstance.AddTransition(ECGStatesAction.ProgramComplete, null, programResetFailureCounterIsSuccessState.Instance(() => RaiseResetMonitoringDataStatus(true)));
            programResetFailureCounterSupportedSubDeviceStateInstance.AddTransition(ECGStatesAction.TerminateProgramming, null, programResetFailureCounterIsFailedStateInstance.Instance(() => { ResetState(); RaiseResetMonitoringDataStatus(false); }));
            
            // ReadProperty takes priority over the protection check. For a property read after a
            // forced update, the banks are neither unlocked nor read.
            forceMemoryBankUpdateStateInstance.AddTransition(ECGStatesAction.ReadComplete, () => programmingState==ProgrammingState.ReadProperty, readPropertyStateInstance.Instance(ReadProperty));
            forceMemoryBankUpdateStateInstance.AddTransition(ECGStatesAction.ReadComplete,  () => CheckIfAnySubDeviceIsProtectedByRFPassword(), presentRFPasswordStateInstance.Instance(PresentRFPasswordToNFCReader));
            forceMemoryBankUpdateStateInstance.AddTransition(ECGStatesAction.ReadComplete, () => !CheckIfAnySubDeviceIsProtectedByRFPassword(), readAllMemoryBanksStateInstance.Instance(ReadAllMemoryBanks));
            forceMemoryBankUpdateStateInstance.AddTransition(ECGStatesAction.ReadFailed, null, readFailedStateInstance.Instance(ResetState));

            readAllMemoryBanksStateInstance.AddTransition(ECGStatesAction.ReadComplete, () => programmingState == ProgrammingState.Read, updateECGSubdeviceStateInstance.Instance(UpdateECGSubDevices));
            readAllMemoryBanksStateInstance.AddTransition(ECGStatesAction.ReadComplete, () => programmingState == ProgrammingState.ReadMonitoringData, updateECGSubdeviceStateInstance.Instance(UpdateECGSubDevices));
            readAllMemoryBanksStateInstance.AddTransition(ECGStatesAction.CRCError, () => programmingState == ProgrammingState.Read, crcErrorDetectedInMemoryBankStateInstance.Instance(ResetState));
            readAllMemoryBanksStateInstance.AddTransition(ECGStatesAction.CRCError, () => programmingState == ProgrammingState.ReadProperty, readFailedStateInstance.Instance(ResetState));
            readAllMemoryBanksStateInstance.AddTransition(ECGStatesAction.ReadFailed, null, readFailedStateInstance.Instance(ResetState));
            readAllMemoryBanksStateInstance.AddTransition(ECGStatesAction.NoMemoryBanksToBeRead, () => programmingState == ProgrammingState.Read, noMemoryBankToReadState.Instance(NoMemoryBanksToBeRead));
            readAllMemoryBanksStateInstance.AddTransition(ECGStatesAction.RFPasswordUnlockFailed, null, rfpasswordMismatchStateInstance.Instance(ResetState));
            readMemoryBankToUnlockMonitoringDataStateInstance.AddTransition(ECGStatesAction.ReadComplete, () => programmingState == ProgrammingState.WriteMonitoringDataParameter, checkPasswordProtectionStateInstance.Instance(CheckPasswordProtection));
            readMemoryBankToUnlockMonitoringDataStateInstance.AddTransition(ECGStatesAction.ReadFailed, null, readFailedStateInstance.Instance(ResetState));
            readMemoryBankToUnlockMonitoringDataStateInstance.AddTransition(ECGStatesAction.ReadComplete, () => programmingState == ProgrammingState.ReadMonitoringData, checkPasswordProtectionStateInstance.Instance(CheckPasswordProtection));

            readMonitoringDataMemoryBankStateInstance.AddTransition(ECGStatesAction.ReadComplete, () => programmingState == ProgrammingState.ReadMonitoringData, updateECGSubdeviceStateInstance.Instance(UpdateECGSubDevices));

            updateECGSubdeviceStateInstance.AddTransition(ECGStatesAction.ReadMonitoringDataComplete, null, readMonitoringDataCompleteStateInstance.Instance(ReadingComplete));
            updateECGSubdeviceStateInstance.AddTransition(ECGStatesAction.UpdateSubdevicesComplete, ()=>IsDaliSettingsSupported(), updateECGDaliPropertiesStateInstance.Instance(UpdateECGDaliProperties));
            updateECGSubdeviceStateInstance.AddTransition(ECGStatesAction.UpdateSubdevicesComplete, () => !IsDaliSettingsSupported(), readCompleteStateInstance.Instance(ReadingComplete));
            updateECGSubdeviceStateInstance.AddTransition(ECGStatesAction.UpdateSubdevicesFailed, () => programmingState == ProgrammingState.Read, readFailedStateInstance.Instance(ResetState));
            updateECGDaliPropertiesStateInstance.AddTransition(ECGStatesAction.UpdateDaliPropertiesComplete, null, readCompleteStateInstance.Instance(ReadingComplete));
            updateECGDaliPropertiesStateInstance.AddTransition(ECGStatesAction.UpdateDaliPropertiesFailed, null, readFailedStateInstance.Instance(ResetState));

            readPropertyStateInstance.AddTransition(ECGStatesAction.ReadComplete, null, readCompleteStateInstance.Instance(ReadingComplete));
            readPropertyStateInstance.AddTransition(ECGStatesAction.ReadFailed, null, readFailedStateInstance.Instance(ResetState));



            programInitialStateInstance.AddTransition(ECGStatesAction.ProgramAll, () => NfcDataFormatVersion == NFCDataFormatVersion.NFCv1, readNFCStatusRegisterStateInstance.Instance(ReadNFCStatusRegister));
            programInitialStateInstance.AddTransition(ECGStatesAction.ProgramAll, () => NfcDataFormatVersion == NFCDataFormatVersion.NFCv2, readNFCv2TOCStateInstance.Instance(ReadNFCv2TOC));
            // Resetting failure counters refuses to run while the ECG is powered and ends straight
            // away in the power-ON state.
            checkECGPowerStatusStateInstance.AddTransition(ECGStatesAction.NFCECGPowerIsON, () => NfcDataFormatVersion == NFCDataFormatVersion.NFCv2 && programmingState == ProgrammingState.ResetMonitoringDataFailureCounter, ecgPowerIsONStateInstance.Instance(ResetState));
            checkECGPowerStatusStateInstance.AddTransition(ECGStatesAction.NFCECGPowerIsON, () => NfcDataFormatVersion == NFCDataFormatVersion.NFCv2 && IsNFCOnlineProgrammingSupportedAndPermitted() && (programmingState == ProgrammingState.Write || programmingState == ProgrammingState.WriteProperty || programmingState == ProgrammingState.WriteMonitoringDataParameter), checkECGReadyForDataTransferStatusStateInstance.Instance(WaitUntilECGReadyForDataTransfer));
            checkECGPowerStatusStateInstance.AddTransition(ECGStatesAction.NFCECGPowerIsON, () => NfcDataFormatVersion == NFCDataFormatVersion.NFCv2 && !IsNFCOnlineProgrammingSupportedAndPermitted() && (programmingState == ProgrammingState.Write || programmingState == ProgrammingState.WriteProperty || programmingState == ProgrammingState.WriteMonitoringDataParameter), ecgPowerIsONStateInstance.Instance(ResetState));

            checkECGReadyForDataTransferStatusStateInstance.AddTransition(ECGStatesAction.ECGReadyForDataTransfer, null, requestProgrammingPermissionStateInstance.Instance(WaitForProgrammingPermission));
            // forceProgrammingWithOneTimeCrcError equals 1 on a first pass, so the banks are read
            // (after any RF unlock) before writing. It equals 2 on the single CRC retry, which
            // writes again without reading.
            requestProgrammingPermissionStateInstance.AddTransition(ECGStatesAction.ProgrammingAllowed, () => forceProgrammingWithOneTimeCrcError == 1 && CheckIfAnyProgrammableSubDeviceIsProtectedByRFPassword(), presentRFPasswordStateInstance.Instance(PresentRFPasswordToNFCReader));
            requestProgrammingPermissionStateInstance.AddTransition(ECGStatesAction.ProgrammingAllowed, () => forceProgrammingWithOneTimeCrcError == 1 && !CheckIfAnyProgrammableSubDeviceIsProtectedByRFPassword(), readAllMemoryBanksStateInstance.Instance(ReadAllMemoryBanks));
            requestProgrammingPermissionStateInstance.AddTransition(ECGStatesAction.ProgrammingAllowed, () => forceProgrammingWithOneTimeCrcError == 2, programAllFeaturesInstance.Instance(ProgramAll));
            requestProgrammingPermissionStateInstance.AddTransition(ECGStatesAction.StopProgramming, null, stopProgrammingStateInstance.Instance(ResetState));
            
            readAllMemoryBanksStateInstance.AddTransition(ECGStatesAction.ReadComplete, () => programmingState == ProgrammingState.Write || programmingState == ProgrammingState.WriteProperty, checkPasswordProtectionStateInstance.Instance(CheckPasswordProtection));
            // A CRC error during the pre-write read does not abort the write. It still continues
            // into the password check, so the write can overwrite the damaged bank.
            readAllMemoryBanksStateInstance.AddTransition(ECGStatesAction.CRCError, () => programmingState == ProgrammingState.Write || programmingState == ProgrammingState.WriteProperty, checkPasswordProtectionStateInstance.Instance(CheckPasswordProtection));
            checkPasswordProtectionStateInstance.AddTransition(ECGStatesAction.DeviceNotProtected, () => programmingState == ProgrammingState.WriteProperty, writePropertyStateInstance.Instance(WriteProperty));
            checkPasswordProtectionStateInstance.AddTransition(ECGStatesAction.PasswordMatching, () => programmingState == ProgrammingState.WriteProperty, writePropertyStateInstance.Instance(WriteProperty));
            // The null-guarded generic edges are registered before the monitoring-data specific
            // ones below. Unless the state machine prefers guarded matches, these generic edges
            // can hide them.
            checkPasswordProtectionStateInstance.AddTransition(ECGStatesAction.DeviceNotProtected, null, updateTagSubdeviceStateInstance.Instance(UpdateTagSubDevices));
            checkPasswordProtectionStateInstance.AddTransition(ECGStatesAction.PasswordMatching, ()=> NfcDataFormatVersion == NFCDataFormatVersion.NFCv2 && IsNFCDeviceAlreadyProgrammedOffline(), ecgIsAlreadyProgrammedStateInstance.Instance());
            checkPasswordProtectionStateInstance.AddTransition(ECGStatesAction.PasswordMatching, null, updateTagSubdeviceStateInstance.Instance(UpdateTagSubDevices));
            checkPasswordProtectionStateInstance.AddTransition(ECGStatesAction.DeviceProtected, () => NfcDataFormatVersion == NFCDataFormatVersion.NFCv2 && IsNFCDeviceAlreadyProgrammedOffline(), ecgIsAlreadyProgrammedStateInstance.Instance());
            checkPasswordProtectionStateInstance.AddTransition(ECGStatesAction.DeviceProtected, null, ecgProtectedStateInstance.Instance(ECGProtected));
            checkPasswordProtectionStateInstance.AddTransition(ECGStatesAction.PasswordDoesnotMatch, () => NfcDataFormatVersion == NFCDataFormatVersion.NFCv2 && IsNFCDeviceAlreadyProgrammedOffline(), ecgIsAlreadyProgrammedStateInstance.Instance());
            checkPasswordProtectionStateInstance.AddTransition(ECGStatesAction.PasswordDoesnotMatch, null, passwordMismatchStateInstance);

            checkPasswordProtectionStateInstance.AddTransition(ECGStatesAction.DeviceNotProtected, () => programmingState == ProgrammingState.WriteMonitoringDataParameter && CheckIfMonitoringDataHasSufficientPermissionToProgramData(), writeMonitoringDataParameterStateInstance.Instance(WriteMonitoringDataParameter));
            checkPasswordProtectionStateInstance.AddTransition(ECGStatesAction.DeviceNotProtected, () => programmingState == ProgrammingState.WriteMonitoringDataParameter && !CheckIfMonitoringDataHasSufficientPermissionToProgramData(), programmingFailedDueToInsufficientPermissionStateInstance.Instance());
            checkPasswordProtectionStateInstance.AddTransition(ECGStatesAction.PasswordMatching, () => programmingState == ProgrammingState.WriteMonitoringDataParameter && !CheckIfMonitoringDataHasSufficientPermissionToProgramData(), programmingFailedDueToInsufficientPermissionStateInstance.Instance());
            checkPasswordProtectionStateInstance.AddTransition(ECGStatesAction.PasswordMatching, () => programmingState == ProgrammingState.WriteMonitoringDataParameter && CheckIfMonitoringDataHasSufficientPermissionToProgramData(), writeMonitoringDataParameterStateInstance.Instance(WriteMonitoringDataParameter));
            checkPasswordProtectionStateInstance.AddTransition(ECGStatesAction.PasswordDoesnotMatch, () => programmingState == ProgrammingState.WriteMonitoringDataParameter, passwordMismatchStateInstance.Instance());
            checkPasswordProtectionStateInstance.AddTransition(ECGStatesAction.DeviceNotProtected, () => programmingState == ProgrammingState.ReadMonitoringData && CheckIfMonitoringDataHasSufficientPermissionToProgramData(), readMonitoringDataMemoryBankStateInstance.Instance(ReadMonitoringDataMemoryBank));
            checkPasswordProtectionStateInstance.AddTransition(ECGStatesAction.DeviceNotProtected, () => programmingState == ProgrammingState.ReadMonitoringData && !CheckIfMonitoringDataHasSufficientPermissionToProgramData(), readFailedDueToInsufficientPermissionState.Instance(ResetState));
            checkPasswordProtectionStateInstance.AddTransition(ECGStatesAction.PasswordMatching, () => programmingState == ProgrammingState.ReadMonitoringData && !CheckIfMonitoringDataHasSufficientPermissionToProgramData(), readFailedDueToInsufficientPermissionState.Instance(ResetState));
            checkPasswordProtectionStateInstance.AddTransition(ECGStatesAction.PasswordMatching, () => programmingState == ProgrammingState.ReadMonitoringData && CheckIfMonitoringDataHasSufficientPermissionToProgramData(), readMonitoringDataMemoryBankStateInstance.Instance(ReadMonitoringDataMemoryBank));
            checkPasswordProtectionStateInstance.AddTransition(ECGStatesAction.PasswordDoesnotMatch, () => programmingState == ProgrammingState.ReadMonitoringData, passwordMismatchStateInstance.Instance());

            writeMonitoringDataParameterStateInstance.AddTransition(ECGStatesAction.ProgramComplete, null, programmingCompleteStateInstance.Instance(ProgrammingComplete));            
            updateTagSubdeviceStateInstance.AddTransition(ECGStatesAction.UpdateSubdevicesComplete, ()=>IsDaliSettingsSupported(), updateTagDaliPropertiesStateInstance.Instance(UpdateTagDaliProperties));
            updateTagSubdeviceStateInstance.AddTransition(ECGStatesAction.UpdateSubdevicesComplete, () => !IsDaliSettingsSupported(), updateTagPasswordStateInstance.Instance(UpdateTagPassword));
            updateTagDaliPropertiesStateInstance.AddTransition(ECGStatesAction.UpdateDaliPropertiesComplete, null, updateTagPasswordStateInstance.Instance(UpdateTagPassword));
            updateTagPasswordStateInstance.AddTransition(ECGStatesAction.UpdatePasswordComplete, null, programAllFeaturesInstance.Instance(ProgramAll));
            programAllFeaturesInstance.AddTransition(ECGStatesAction.ProgramComplete, () => NfcDataFormatVersion == NFCDataFormatVersion.NFCv2 && IsNFCECGOn(), waitForProgrammingCompleteConfirmationStateInstance.Instance(WaitForProgrammingCompleteConfirmation));
            programAllFeaturesInstance.AddTransition(ECGStatesAction.ProgramComplete, () => NfcDataFormatVersion == NFCDataFormatVersion.NFCv2 && !IsNFCECGOn(), programmingCompleteStateInstance.Instance(ProgrammingComplete));
            programAllFeaturesInstance.AddTransition(ECGStatesAction.RFPasswordUnlockFailed, null, rfpasswordMismatchStateInstance.Instance(ResetState));
            writePropertyStateInstance.AddTransition(ECGStatesAction.ProgramComplete, () => NfcDataFormatVersion == NFCDataFormatVersion.NFCv2 && IsNFCECGOn(), waitForProgrammingCompleteConfirmationStateInstance.Instance(WaitForProgrammingCompleteConfirmation));
            writePropertyStateInstance.AddTransition(ECGStatesAction.ProgramComplete, () => NfcDataFormatVersion == NFCDataFormatVersion.NFCv2 && !IsNFCECGOn(), programmingCompleteStateInstance.Instance(ProgrammingComplete));
            waitForProgrammingCompleteConfirmationStateInstance.AddTransition(ECGStatesAction.ProgrammingCompleteConfirmed, null, checkForCRCErrorStateInstance.Instance(VerifyControlRegisterForCRCErrors));
            checkForCRCErrorStateInstance.AddTransition(ECGStatesAction.CRCError, null,
                readNFCStatusRegisterForErrorStateInstance.Instance(ReadNFCStatusRegisterForError));
            checkForCRCErrorStateInstance.AddTransition(ECGStatesAction.NoCRCError, null,
                readNFCStatusRegisterForErrorStateInstance.Instance(ReadNFCStatusRegisterForError));
            checkForCRCErrorStateInstance.AddTransition(ECGStatesAction.TerminateProgramming, null,
                terminateProgrammingStateInstance.Instance(ResetState));
            readNFCStatusRegisterForErrorStateInstance.AddTransition(ECGStatesAction.ReadComplete, null,
                checkStatusRegisterForCRCErrorStateInstance.Instance(VerifyStatusRegisterForCRCError));
            readNFCStatusRegisterForErrorStateInstance.AddTransition(ECGStatesAction.ReadFailed, null,
                stopProgrammingStateInstance.Instance(ResetState));
            checkStatusRegisterForCRCErrorStateInstance.AddTransition(ECGStatesAction.NoCRCError, null,
                programmingCompleteStateInstance.Instance(ProgrammingComplete));
            // The retry is allowed while at most 2 status register CRC errors are counted in the
            // run; the third stops programming. forceProgrammingWithOneTimeCrcError, which a zero
            // control register sets back to 1, only chooses how the retry writes.
            checkStatusRegisterForCRCErrorStateInstance.AddTransition(ECGStatesAction.CRCError,
                () => statusRegisterCrcErrorCount <= 2,
                repeatProgrammingOfNonProgrammedMemoryBanksStateInstance.Instance(GetIndicesOfNonProgrammedMemoryBanks));
            checkStatusRegisterForCRCErrorStateInstance.AddTransition(ECGStatesAction.CRCError,
                () => statusRegisterCrcErrorCount > 2, stopProgrammingStateInstance.Instance(ResetState));
            repeatProgrammingOfNonProgrammedMemoryBanksStateInstance.AddTransition(
                ECGStatesAction.IndicesOfNonProgrammedMemoryBanksRead, null,
                requestProgrammingPermissionStateInstance.Instance(WaitForProgrammingPermission));
            // The two verification-flag edges go to the same target, so the flag does not change
            // where ProgramAll ends. The NFCv2 edges above are the ones that decide.
            programAllFeaturesInstance.AddTransition(ECGStatesAction.ProgramComplete,
                () => !PgmSettingsIsVerificationRequired, programmingCompleteStateInstance.Instance(ProgrammingComplete));
            programAllFeaturesInstance.AddTransition(ECGStatesAction.ProgramComplete,
                () => PgmSettingsIsVerificationRequired, programmingCompleteStateInstance.Instance(ProgrammingComplete));
            // The transitions are attached to the state returned by Instance() with no action
            // bound.
            verifyProgrammingStateInstance.Instance().AddTransition(ECGStatesAction.VerifySuccessfull, null,
                verificationSuccessfullStateInstance.Instance(VerificationSuccessfull));
            verifyProgrammingStateInstance.Instance().AddTransition(ECGStatesAction.VerifyFailed, null,
                verificationFailedInstance.Instance(Verificationfailed));

            programInitialStateInstance.AddTransition(ECGStatesAction.ProgramComplete, null, programmingCompleteStateInstance.Instance(ProgrammingComplete));
            verificationSuccessfullStateInstance.AddTransition(ECGStatesAction.ProgramComplete, null, programmingCompleteStateInstance.Instance(ProgrammingComplete));

            ecgDeviceStateMachine = new FiniteStateMachine<ECGStates, ECGStatesAction>();
            ecgDeviceStateMachine.StateChanged -= EcgStateMachineStateChanged;
            ecgDeviceStateMachine.StateChanged += EcgStateMachineStateChanged;
            // The machine starts in the read-initial state, but every public entry point
            // overwrites CurrentState with the initial state it needs before it raises its first
            // action.
            ecgDeviceStateMachine.CurrentState = readInitialStateInstance;
        }

        private bool CheckIfMonitoringDataHasSufficientPermissionToProgramData()
        {
            if (programmingState == ProgrammingState.WriteMonitoringDataParameter)
            {
                // A write needs the single ValData subdevice at the requested subset index to be
                // selected for programming. Its MonitoringDataContent property must also be
                // programmable, or Rework mode must be active.
                SubDevice subDevice =
                    ECGDescription.SubDevices.FirstOrDefault(
                        x => x.PgmName.Contains("ValData") && monitoringDataParameterSubsetIndex.Contains(x.SubsetIndexInInterger));
                if (subDevice != null && subDevice.Programming)
                {
                    MPCProperty mpcProp = subDevice.PropertyList.FirstOrDefault(
                        x => x.PgmName.Contains("MonitoringDataContent"));
                    if((mpcProp != null && mpcProp.IsProgrammable) || PgmSettingProgrammingMode == ApplicationConstants.ProgrammingModes.Rework)
                    {
                        return true;
                    }
                }
            }

            if (programmingState == ProgrammingState.ReadMonitoringData)
            {
                List<SubDevice> subDevices = ECGDescription.SubDevices.Where(
                    x => x.PgmName.Contains("ValData")).ToList();
                if (subDevices != null)
                {
                    if(subDevices.Any(x => x.Programming))
                    {
                        foreach (SubDevice subDevice in subDevices)
                        {
                            MPCProperty mpcProp = subDevice.PropertyList.FirstOrDefault(
                                x => x.PgmName.Contains("MonitoringDataContent"));
                            if (mpcProp != null && !mpcProp.IsProgrammable)
                            {
                                // On a read, this step clears Readable on every ValData subdevice
                                // whose content property is not programmable. That changes the
                                // description, which later steps depend on.
                                subDevice.Readable = false;
                            }
                        }
                    }
                }

                // Any ValData subdevice left unreadable fails the whole monitoring-data read. When
                // no ValData subdevice exists at all, the read is allowed.
                if(subDevices.Any(x=>!x.Readable))
                {
                    return false;
                }

                return true;
            }
            return false;
        }

        private void NFCECGDisconnected()
        {
            if (IsScanMode)
            {
                RaiseECGScanCompleted(false, false, null);
            }
            else
            {
                UpdateState(ECGStatesAction.ECGNotConnected);
                RaiseECGScanCompleted(false, false, null);
            }
        }

        private void NFCReaderDisconnected()
        {
            if (IsScanMode)
            {
                RaiseECGScanCompleted(false, false, null);
            }
        }

        private void NFCNoTransponderDetected()
        {
            if (IsScanMode)
            {
                RaiseECGScanCompleted(false, false, null);
            }
            else
            {
                if (programmingState == ProgrammingState.Read)
                {
                    stopProgress = true;
                    UpdateState(ECGStatesAction.ReadFailed);
                }
                else
                {
                    UpdateState(ECGStatesAction.NFCNoTransponderDetected);
                }
            }
        }

        private void NFCAddressErrorDetected()
        {
            if (IsScanMode)
            {
                UpdateState(ECGStatesAction.AddressError);
            }
            else
            {
                UpdateState(ECGStatesAction.NFCAddressErrorDetected);
            }
        }

        private void NFCWriteErrorDetected()
        {
            if (IsScanMode)
            {
                RaiseECGScanCompleted(false, false, null);
            }
            else
            {
                UpdateState(ECGStatesAction.NFCWriteErrorDetected);
            }
        }

        private void NFCDataFalseDetected()
        {
            if (IsScanMode)
            {
                RaiseECGScanCompleted(false, false, null);
            }
            else
            {
                UpdateState(ECGStatesAction.NFCDataFalseDetected);
            }
        }

        private void NFCReaderProgress(int totalMPCPropToRead, int mpcsRead)
        {
            // Rounded percentage, for example 37 of 120 items gives round(30.83) = 31. A total of
            // zero yields NaN or infinity before the cast, so callers must pass a positive total.
            totalReadProgress = (int) Math.Round((double)(100 * mpcsRead) / totalMPCPropToRead);
            RaiseProgressChange();
        }

        private void NFCReaderReadComplete()
        {
            UpdateState(ECGStatesAction.ReadComplete);
        }

        private void NFCReaderReadCompleteTag()
        {
            UpdateState(ECGStatesAction.ReadCompleteTag);
        }

        private void NFCReaderNoMemoryBanksToBeRead()
        {
            UpdateState(ECGStatesAction.NoMemoryBanksToBeRead);
        }

        private void NFCReaderReadCompleteForVerification(NFCProcessArgs readArgs)
        {
            if (readArgs.Result == PageProcessResult.Completed)
            {
                receivedData = readArgs.DataCollection;
                CompareData();
                UpdateState(ECGStatesAction.VerifySuccessfull);
            }
            else
            {
                UpdateState(ECGStatesAction.VerifyFailed);
            }
        }

        private void NFCReaderReadFailed()
        {
            stopProgress = true;
            if (programmingState == ProgrammingState.Read || programmingState == ProgrammingState.ReadProperty 
                || programmingState == ProgrammingState.ReadMonitoringData || programmingState == ProgrammingState.ResetMonitoringDataFailureCounter)
            {
                UpdateState(ECGStatesAction.ReadFailed);
            }
            else if (programmingState == ProgrammingState.Write || programmingState == ProgrammingState.WriteProperty || programmingState == ProgrammingState.WriteMonitoringDataParameter)
            {
                UpdateState(ECGStatesAction.TerminateProgramming);
            }
        }

        private void NFCReaderReadFailedTag()
        {
            UpdateState(ECGStatesAction.ReadFailedTag);
        }

        private void NFCReaderCRCErrorDetectedInMemoryBank()
        {
            if (programmingState == ProgrammingState.Read || programmingState == ProgrammingState.ReadProperty)
            {
                stopProgress = true;
                UpdateState(ECGStatesAction.CRCError);
            }
            else if (programmingState == ProgrammingState.Write || programmingState == ProgrammingState.WriteProperty || programmingState == ProgrammingState.WriteMonitoringDataParameter)
            {
                UpdateState(ECGStatesAction.CRCError);
            }
        }

        private void NfcProgrammer_StopAnyECGOperationProcess(object sender, BoolEventArgs e)
        {
            stopProgress = true;

            if (nfcReaderHelper != null)
            {
                nfcReaderHelper.StopOperation();
            }

            if (nfcProgrammingHelper != null)
            {
                nfcProgrammingHelper.StopOperation();
            }

            UpdateState(ECGStatesAction.ReadCancelled);
        }

        private void NFCRFPasswordUnlockStatus(bool isSuccess)
        {
            if (isSuccess)
            {
                UpdateState(ECGStatesAction.RFPasswordUnlockSuccess);
            }
            else
            {
                UpdateState(ECGStatesAction.RFPasswordUnlockFailed);
            }
        }

        private void NFCProgrammerProcessCompleted(object sender, NFCProcessArgs e)
        {
            // Completions that arrive after a disconnect, a stop, or a progress cancel are
            // dropped, so a late helper callback cannot push the machine forward again.
            if (ecgDeviceStateMachine.CurrentState.MyState != ECGStates.ECGNotConnected
                && ecgDeviceStateMachine.CurrentState.MyState != ECGStates.StopProgramming && !stopProgress)
            {
                if (e.Result == PageProcessResult.Completed)
                {
                    programmedData = e.DataCollection;
                    UpdateState(ECGStatesAction.ProgramComplete);
                }
                else if (e.Result == PageProcessResult.CompletedWithoutVerify)
                {
                    UpdateState(ECGStatesAction.ProgramWithoutVerifyComplete);
                }
                else if (e.Result == PageProcessResult.Failed)
                {
                    UpdateState(ECGStatesAction.TerminateProgramming);
                }
                else if (e.Result == PageProcessResult.DeviceNotProtected)
                {
                    UpdateState(ECGStatesAction.DeviceNotProtected);
                }
                else if (e.Result == PageProcessResult.DeviceProtected)
                {
                    UpdateState(ECGStatesAction.DeviceProtected);
                }
                else if (e.Result == PageProcessResult.PasswordMatching)
                {
                    UpdateState(ECGStatesAction.PasswordMatching);
                }
                else if (e.Result == PageProcessResult.PasswordMismatch)
                {
                    UpdateState(ECGStatesAction.PasswordDoesnotMatch);
                }
                else if (e.Result == PageProcessResult.PasswordTimeLock)
                {
                    UpdateState(ECGStatesAction.PWD1TimeLocked);
                }
                else if (e.Result == PageProcessResult.NFCECGPowerIsON)
                {
                    UpdateState(ECGStatesAction.NFCECGPowerIsON);
                }
                else if (e.Result == PageProcessResult.UpdateSubdevicesComplete)
                {
                    UpdateState(ECGStatesAction.UpdateSubdevicesComplete);
                }
                else if (e.Result == PageProcessResult.UpdateDaliPropertiesComplete)
                {
                    UpdateState(ECGStatesAction.UpdateDaliPropertiesComplete);
                }
                else if (e.Result == PageProcessResult.UpdatePasswordComplete)
                {
                    UpdateState(ECGStatesAction.UpdatePasswordComplete);
                }
                else if (e.Result == PageProcessResult.ECGReadyForDataTransfer)
                {
                    UpdateState(ECGStatesAction.ECGReadyForDataTransfer);
                }
                else if (e.Result == PageProcessResult.ProgrammingAllowed)
                {
                    UpdateState(ECGStatesAction.ProgrammingAllowed);
                }
                else if (e.Result == PageProcessResult.ProgrammingCompleteConfirmed)
                {
                    UpdateState(ECGStatesAction.ProgrammingCompleteConfirmed);
                }
                else if (e.Result == PageProcessResult.ECGResponseTimeOut)
                {
                    UpdateState(ECGStatesAction.ECGResponseTimeOut);
                }
            }
        }

        private void NFCProgrammerProgress(int totalMPCPropToWrite, int mpcsWritten)
        {
            totalWriteProgress = (int) Math.Round((double)(100 * mpcsWritten) / totalMPCPropToWrite);
            RaiseProgressChange();
        }

        private void NFCProgrammerProcessCompleted(object sender, PageProcessArgs e)
        {
            if (e.Result == PageProcessResult.NFCECGPowerIsON)
            {
                UpdateState(ECGStatesAction.NFCECGPowerIsON);
            }
        }

        private void RaiseECGScanCompleted(bool isConnected, bool queryPowerStatusOnly, ECGDetails ecgDetails)
        {
            // Subscribers are invoked on a pool task, so scan callbacks never run on the reader
            // thread and cannot block it.
            Task.Factory.StartNew(() =>
            {
                if (ECGScanCompleted != null)
                {
                    ECGScanCompleted(isConnected, queryPowerStatusOnly, ecgDetails);
                }
            });
        }

        private void RaiseProgressChange()
        {
            // Read and write progress are added together. With verification both run, and halving
            // keeps the sum in 0..100: for example 100 + 60 gives 80.
            int progress = totalWriteProgress + totalReadProgress;

            if (PgmSettingsIsVerificationRequired)
            {
                progress = progress / 2;
            }

            if (ProgressChanged != null)
            {
                ProgressChanged(this, new ValueEventArgs(progress));
            }
        }

        private void RaiseProgressChangeComplete()
        {
            // The final 100 is sent only when the sum is below 200, that is, when not both phases
            // have already reached 100.
            if ((totalWriteProgress + totalReadProgress) < 200)
            {
                if (ProgressChanged != null)
                {
                    ProgressChanged(this, new ValueEventArgs(100));
                }
            }
        }

        private void RaiseMultipleECGDetected()
        {
            if (MultipleECGsDetected != null)
            {
                MultipleECGsDetected(this, null);
            }
        }

        private bool IsNFCOnlineProgrammingSupportedAndPermitted()
        {
            return DataModelHelper.Instance.CheckIfFeatureIsLicensed(LicensedFeature.NFC2onlineprogramming) && (ecgDescription != null && ecgDescription.MetaData != null && ecgDescription.MetaData.IsNFCOnlineProgrammingSupported);
        }

        private void RaiseResetMonitoringDataStatus(bool status)
        {
            if (ResetMDDataStatus != null)
            {
                ResetMDDataStatus(status);
            }
        }

        private void CompareData()
        {
            if (programmedData != null)
            {
                foreach (var keyValuePair in programmedData)
                {
                    if (!receivedData.ContainsKey(keyValuePair.Key) ||
                        receivedData[keyValuePair.Key] != programmedData[keyValuePair.Key])
                    {
                        // TryGetValue leaves actualValue at 0 for an address that was never
                        // received. A missing byte is therefore reported as actual value 0.
                        byte actualValue;
                        receivedData.TryGetValue(keyValuePair.Key, out actualValue);
                        UpdateVerificationErrorDetails(keyValuePair.Key, actualValue,
                            programmedData[keyValuePair.Key]);
                        UpdateState(ECGStatesAction.VerifyFailed);
                        return;
                    }
                }

                UpdateState(ECGStatesAction.VerifySuccessfull);
            }
        }

        private void UpdateVerificationErrorDetails(short address, byte actualValue, byte expectedValue)
        {
            verificationError = new VerificationError
            {
                ExpectedValue = expectedValue,
                ActualValue = actualValue,
                InterfaceTypes = ECGDescription.MetaData.InterfaceTypes,
                MemAddress = address
            };
        }

        private void NFCDeviceIdentificationComplete(NFCTagIdentificationState nfcTagIdentificationStatus,
            bool isConnected, bool queryPowerStatusOnly, ECGDetails ecgDetails)
        {
            // deviceInfo is replaced on every identification, including a failed one, so ECGInfo
            // reflects the last scan.
            deviceInfo = ecgDetails;

            if (IsScanMode)
            {
                switch (nfcTagIdentificationStatus)
                {
                    case NFCTagIdentificationState.ValidNFCTag:
                        RaiseECGScanCompleted(isConnected, queryPowerStatusOnly, ecgDetails);
                        break;
                    case NFCTagIdentificationState.InvalidNFCTag:
                        UpdateState(ECGStatesAction.InvalidECG);
                        break;
                }
            }
            else
            {
                switch (nfcTagIdentificationStatus)
                {
                    case NFCTagIdentificationState.ValidNFCTag:

                        if (isConnected)
                        {
                            if (ecgDescription != null &&
                                ecgDescription.MetaData != null &&
                                ecgDescription.MetaData.GTIN == ecgDetails.GTIN &&
                                ecgDescription.MetaData.FW_Major == ecgDetails.FWVersion)
                            {
                                // A device HW version of 255 is accepted as matching any HW_Major
                                // in the description. GTIN and FW major must still be equal.
                                if ((ecgDetails.HWVersion == 255) ||
                                    ecgDescription.MetaData.HW_Major == ecgDetails.HWVersion)
                                {
                                    UpdateState(ECGStatesAction.ECGMatching);
                                }
                                else
                                {
                                    UpdateState(ECGStatesAction.ECGDoesnotMatch);
                                }
                            }
                            else
                            {
                                UpdateState(ECGStatesAction.ECGDoesnotMatch);
                            }
                        }
                        else
                        {
                            UpdateState(ECGStatesAction.ECGNotConnected);
                        }
                        break;
                    case NFCTagIdentificationState.InvalidNFCTag:
                        UpdateState(ECGStatesAction.InvalidECG);
                        break;
                }
            }
        }

        private void ECGDoesnotMatch()
        {
            UpdateState(ECGStatesAction.ECGDoesnotMatch);
        }

        private void ECGMatchSuccessfull()
        {
            UpdateState(ECGStatesAction.ProgramAll);
        }

        private void ECGNotConnected()
        {
            ResetState();
        }

        private void InvalidNFCECG()
        {
            ResetState();
        }

        private void AddressErrorECG()
        {
            ResetState();
        }

        private void EcgStateMachineStateChanged(State<ECGStates, ECGStatesAction> state)
        {
            if (StateChanged != null)
            {
                StateChanged(State);
            }
        }

        private bool IsDaliSettingsSupported()
        {
            try
            {
                if (ecgDescription != null)
                {
                    DaliSettings daliSettings = new DaliSettings(ecgDescription, null, false);
                    return daliSettings.IsSupported;
                }
            }
            catch(Exception ex)
            {
                LogBook.Add(LogType.Warning, ex);
            }

            return false;
        }

        private bool IsNFCDeviceAlreadyProgrammedOffline()
        {
            try
            {
                BIOMPCPage biompcPage = new BIOMPCPage(ecgDescription, null, false);
                if(nfcReaderHelper != null && !biompcPage.IsSupported)
                {
                    return nfcReaderHelper.IsNFCDeviceAlreadyProgrammedOffline(PgmSettingProgrammingMode, nfcTag);
                }
            }
            catch(Exception ex)
            {
                LogBook.Add(LogType.Warning, ex);
            }

            return false;
        }

        private void CheckAndUpdateECGPowerOnStatus()
        {
            // nfcTag and its StatusRegister are expected to be present here. A power status
            // outside the four known values raises no action, and the machine stays put.
            if(nfcTag.StatusRegister.EcgPowerOnStatus == EcgPowerOnState.EcgOn)
            {
                UpdateState(ECGStatesAction.NFCECGPowerIsON);
            }
            else if (nfcTag.StatusRegister.EcgPowerOnStatus == EcgPowerOnState.EcgOff)
            {
                UpdateState(ECGStatesAction.NFCECGPowerIsOFF);
            }
            else if (nfcTag.StatusRegister.EcgPowerOnStatus == EcgPowerOnState.InvalidState)
            {
                UpdateState(ECGStatesAction.NFCECGPowerInvalidState);
            }
            else  if(nfcTag.StatusRegister.EcgPowerOnStatus == EcgPowerOnState.NotRead)
            {
                UpdateState(ECGStatesAction.NFCECGPowerNotRead);
            }
        }

        private bool IsNFCECGOn()
        {
            if (nfcTag != null && nfcTag.StatusRegister != null &&
                nfcTag.StatusRegister.EcgPowerOnStatus == EcgPowerOnState.EcgOn)
            {
                return true;
            }
            return false;
        }

        private void ProgramAll()
        {
            if (nfcProgrammingHelper != null)
            {
                if (NfcDataFormatVersion == NFCDataFormatVersion.NFCv2 && IsNFCOnlineProgrammingSupportedAndPermitted() && IsNFCECGOn())
                {
                    UpdateSmoothAndSyncedProgress(90);
                }
                else
                {
                    UpdateSmoothAndSyncedProgress();
                }
                nfcProgrammingHelper.WriteAllMemoryBanksData(nfcTag, forceProgrammingWithOneTimeCrcError);
            }
        }


        private void ProgramAllNFCv3()
        {
            if (nfcProgrammingHelper != null)
            {
                UpdateSmoothAndSyncedProgress();
                nfcProgrammingHelper.WriteAllData(nfcTag);
            }
        }
        
        private void VerifyAllNFCv3()
        {
            if (nfcProgrammingHelper != null)
            {
                UpdateSmoothAndSyncedProgress();
                nfcReaderHelper.SwitchOffRfToReader();
                // The RF field is cycled off for 25 ms and the access code presented again before
                // verification, so the read-back starts from a fresh tag session.
                Thread.Sleep(25);
                nfcReaderHelper.SwitchOnRfToTeader();
                nfcReaderHelper.PresentAccessCodeDataToTagObject(nfcTag);
                nfcProgrammingHelper.VerifyAllData(nfcTag);
            }
        }

        private void ProgrammingComplete()
        {
            if (!stopProgress)
            {
                if(NfcDataFormatVersion == NFCDataFormatVersion.NFCv3)
                {
                    SwitchOffRfToNFCReader();
                }

                UpdateSmoothAndSyncedProgress(100, false);
                RaiseProgressChangeComplete();
            }
        }

        private void ECGProtected()
        {

        }

        private void ReadConfiguration(bool updateConfiguration)
        {
            // A non-short-circuit & is used, so IsNFCECGOn runs even when updateConfiguration is
            // false. It has no side effects, so the result is unchanged.
            if (IsNFCECGOn() & updateConfiguration)
            {
                UpdateState(ECGStatesAction.NFCECGPowerIsON);
                // This pause gives the powered-on path time to run before this thread returns.
                Thread.Sleep(100);
            }
            else if (nfcReaderHelper != null)
            {
                nfcReaderHelper.ReadAllMemoryBanksDataToTagObject(nfcTag);
            }
        }

        private void UpdateTagSubDevices()
        {
            if (nfcProgrammingHelper != null)
            {
                ProgrammingInitiated(ECGInfo);
                stopProgress = false;
                InitiateSmoothAndSyncedProgress(5);
                nfcProgrammingHelper.UpdateTagSubDevicesData(nfcTag, PgmSettingProgrammingMode);
            }
        }

        private void UpdateTagDaliProperties()
        {
            if (nfcProgrammingHelper != null)
            {
                UpdateSmoothAndSyncedProgress(10);
                nfcProgrammingHelper.UpdateTagDaliPropertiesData(nfcTag);
            }
        }

        private void UpdateTagPassword()
        {
            if (nfcProgrammingHelper != null)
            {
                UpdateSmoothAndSyncedProgress(15);
                nfcProgrammingHelper.UpdateTagPasswordData(nfcTag, PgmSettingsUnlockCode, PgmSettingsUseFileOEMCodeToUnlock, PgmSettingProgrammingMode);
            }
        }

        private void ForceNFCv2MemoryBankUpdates()
        {
            if(nfcReaderHelper != null)
            {
                nfcReaderHelper.ForceMemoryBankUpdatesData(nfcTag);
            }
        }

        private void ReadNFCStatusRegister()
        {
            if (nfcReaderHelper != null)
            {
                nfcReaderHelper.ReadStatusRegisterDataToTagObject(nfcTag);
                if (programmingState == ProgrammingState.Read || programmingState == ProgrammingState.ReadProperty 
                                                              || programmingState == ProgrammingState.ReadMonitoringData)
                {
                    stopProgress = false;
                    InitiateSmoothAndSyncedProgress(15);
                }
            }
        }

        private void ReadNFCv3TagContent()
        {
            if (nfcReaderHelper != null)
            {
                nfcReaderHelper.ReadTagContentDataToTagObject(nfcTag);
                if (programmingState == ProgrammingState.Read || programmingState == ProgrammingState.ReadProperty
                                                              || programmingState == ProgrammingState.ReadMonitoringData)
                {
                    stopProgress = false;
                    InitiateSmoothAndSyncedProgress(15);
                }
            }
        }

        private void ReadNFCv2TOC()
        {
            if (nfcReaderHelper != null)
            {
                nfcReaderHelper.ReadTableOfContentDataToTagObject((NFCv2Tag)nfcTag);
                if (programmingState == ProgrammingState.Read || programmingState == ProgrammingState.ReadProperty
                                                              || programmingState == ProgrammingState.ReadMonitoringData)
                {
                    stopProgress = false;
                    UpdateSmoothAndSyncedProgress(30);
                }
            }
        }

        private void ReadControlRegister()
        {
            if (nfcReaderHelper != null)
            {
                nfcReaderHelper.ReadControlRegisterDataToTagObject(nfcTag);
                if (programmingState == ProgrammingState.Read || programmingState == ProgrammingState.ReadProperty)
                {
                    stopProgress = false;
                    UpdateSmoothAndSyncedProgress(30);
                }
            }
        }

        private void ReadAllMemoryBanks()
        {
            if (nfcReaderHelper != null)
            {
                nfcReaderHelper.ReadAllMemoryBanksDataToTagObject(nfcTag);
                if (programmingState == ProgrammingState.Read || programmingState == ProgrammingState.ReadProperty)
                {
                    stopProgress = false;
                    UpdateSmoothAndSyncedProgress();
                }
            }
        }

        private void ReadMonitoringDataMemoryBank()
        {
            if (nfcReaderHelper != null)
            {
                stopProgress = false;
                InitiateSmoothAndSyncedProgress(50);
                nfcReaderHelper.ReadMonitoringDataMemoryBankDataToTagObject(parameterActualAllocation, nfcTag);
            }
        }

        private void ReadResetFailureCounterSupportedMemoryBank()
        {
            if (nfcReaderHelper != null)
            {
                stopProgress = false;
                nfcReaderHelper.ReadResetFailureCountersSupportedMemoryBankDataToTagObject(nfcTag);
            }
        }

        private void InitiateSmoothAndSyncedProgress(int percentProgressToMake = 100, int totalProgressMade = 0, bool withDelay = true)
        {
            // The animation runs on its own thread. Its loop bound is re-read on each step through
            // percentageOfProgressToMake, so UpdateSmoothAndSyncedProgress can extend or shorten a
            // running bar.
            Thread progressThread = new Thread(() =>
            {
                try
                {
                    int totalProgress = 100;
                    int currentProgress = totalProgressMade;
                    bool isECGOn = IsNFCECGOn();
                    isProgressBarCompleted = false;
                    percentageOfProgressToMake = percentProgressToMake;
                    isProgressToBeMadeWithDelay = withDelay;

                    // The loop keeps going while the index stays within the target or within 100.
                    // So outside the NFCv2 powered-write case the bar always runs to 100, whatever
                    // the target.
                    for (int indx = currentProgress; CalculateProgrammingProgressToMake(indx, totalProgress); indx++)
                    {
                        if (stopProgress)
                        {
                            break;
                        }

                        if (isProgressToBeMadeWithDelay)
                        {
                            // Only NFCv1 and NFCv2 have a step delay. NFCv3 animates with no
                            // sleep.
                            if (NfcDataFormatVersion == NFCDataFormatVersion.NFCv1)
                            {
                                Thread.Sleep(10);
                            }
                            else if (NfcDataFormatVersion == NFCDataFormatVersion.NFCv2)
                            {
                                Thread.Sleep(20);
                            }
                        }

                        if (programmingState == ProgrammingState.Read || programmingState == ProgrammingState.ReadProperty)
                        {
                            NFCReaderProgress(totalProgress, indx);
                        }
                        else if (programmingState == ProgrammingState.Write || programmingState == ProgrammingState.WriteProperty || programmingState == ProgrammingState.WriteMonitoringDataParameter)
                        {
                            NFCProgrammerProgress(totalProgress, indx);
                        }
                    }

                    isProgressBarCompleted = true;
                }
                catch (Exception e)
                {
                    LogBook.Add(LogType.Warning, e);
                    totalWriteProgress = 0;
                    totalReadProgress = 0;
                }
            });
            progressThread.Start();
        }

        private bool CalculateProgrammingProgressToMake(int progressIndex, int totalProgressPercentage)
        {
            if (programmingState == ProgrammingState.Write || programmingState == ProgrammingState.WriteProperty || programmingState == ProgrammingState.WriteMonitoringDataParameter)
            {
                if (NfcDataFormatVersion == NFCDataFormatVersion.NFCv2 && IsNFCECGOn())
                {
                    // For NFCv2 writes to a powered ECG, the bar stops at the requested target (90
                    // from ProgramAll) and leaves the remainder to the completion step.
                    return progressIndex <= percentageOfProgressToMake;
                }

                return progressIndex <= percentageOfProgressToMake || progressIndex <= totalProgressPercentage;
            }

            return progressIndex <= percentageOfProgressToMake || progressIndex <= totalProgressPercentage;
        }

        private void UpdateSmoothAndSyncedProgress(int percentProgressToMake = 100, bool withDelay = true)
        {
            // A new animation thread is started only after the previous one has finished. It
            // resumes from the progress already made in the current read or write phase.
            if (isProgressBarCompleted)
            {
                int totalProgressMade = 0;

                if (programmingState == ProgrammingState.Read || programmingState == ProgrammingState.ReadProperty)
                {
                    totalProgressMade = totalReadProgress;
                }
                else if (programmingState == ProgrammingState.Write || programmingState == ProgrammingState.WriteProperty || programmingState == ProgrammingState.WriteMonitoringDataParameter)
                {
                    totalProgressMade = totalWriteProgress;
                }

                InitiateSmoothAndSyncedProgress(percentProgressToMake, totalProgressMade, withDelay);
            }
            else
            {
                //It means that the progress bar is already running, in that case, just update the
                //values already being used by other thread,
                percentageOfProgressToMake = percentProgressToMake;
                isProgressToBeMadeWithDelay = withDelay;
            }

            if(!isProgressToBeMadeWithDelay)
            {
                // A non-delayed update waits for the bar for at most 20 × 20 ms = 400 ms, then
                // continues whether or not the bar has finished.
                WaitTillProgressBarIsCompleted();
            }
        }

        private void WaitTillProgressBarIsCompleted()
        {
            for (int i = 20; i > 0 && !isProgressBarCompleted; i--)
            {
                Thread.Sleep(20);
            }
        }

        private void UpdateECGSubDevices()
        {
            try
            {
                if (nfcTag != null)
                {
                    ((NFCTagECGOperations) nfcTag).UpdateECGSubDevices(ecgDescription);
                    var subDev = ecgDescription.SubDevices.Where(x => x.Readable && x.PgmName.Contains("ValData")).ToList();
                    // A monitoring-data read with at least one readable ValData subdevice ends on
                    // its own completion action instead of the general subdevice-complete path.
                    if (subDev != null && subDev.Count > 0 && (programmingState == ProgrammingState.ReadMonitoringData))
                    {
                        UpdateState(ECGStatesAction.ReadMonitoringDataComplete);
                    }
                    else
                    {
                        UpdateState(ECGStatesAction.UpdateSubdevicesComplete);
                    }
                    return;
                }
            }
            catch (Exception e)
            {
                LogBook.Add(LogType.Warning, e);
            }
            UpdateState(ECGStatesAction.UpdateSubdevicesFailed);
        }


        private void UpdateNFC3SubDevice()
        {
            try
            {
                if (nfcTag != null)
                {
                    ((NFCTagECGOperations)nfcTag).UpdateNFC3SubDevice(ecgDescription);
                    UpdateState(ECGStatesAction.UpdateNFC3SubDeviceCompleted);
                    return;
                }
            }
            catch (Exception e)
            {
                LogBook.Add(LogType.Warning, e);
            }
            UpdateState(ECGStatesAction.UpdateNFC3SubDeviceFailed);
        }

        private void NoMemoryBanksToBeRead()
        {
            UpdateECGSerialNumberToMonitoringDataFeature();
            var subDev = ecgDescription.SubDevices.Where(x => x.PgmName.Contains("ValData")).ToList();
            if (subDev != null && subDev.Count > 0)
            {
                MPCProperty mpcProp;
                foreach (SubDevice subDevice in subDev)
                {
                    if (subDevice.Readable)
                    {
                        mpcProp = subDevice.PropertyList.FirstOrDefault(
                                            x => x.PgmName.Contains("MonitoringDataContent"));
                        if (mpcProp != null && mpcProp.Format != null && mpcProp.Format.HexBytes != null && mpcProp.Format.HexBytes.Length != null)
                        {
                            // The content value is filled with "0x" followed by one "ff" per byte
                            // of the length. For example, a length of 3 gives "0xffffff".
                            string[] hexStr = new string[Convert.ToInt32(mpcProp.Format.HexBytes.Length) + 1];
                            hexStr[0] = "0x";
                            for (int y = 1; y <= Convert.ToInt32(mpcProp.Format.HexBytes.Length); y++)
                            {
                                hexStr[y] = "ff";
                            }
                            mpcProp.Format.HexBytes.SetValue = string.Concat(hexStr);
                        }
                        // Only the first readable ValData subdevice is filled before the read is
                        // reported as failed.
                        UpdateState(ECGStatesAction.ReadFailed);
                        break;
                    }
                }
            }
        }

        private void UpdateECGDaliProperties()
        {
            try
            {
                if (nfcTag != null)
                {
                    ((NFCTagECGOperations)nfcTag).UpdateECGDaliSettings(ecgDescription);
                    UpdateState(ECGStatesAction.UpdateDaliPropertiesComplete);
                    return;
                }
            }
            catch (Exception e)
            {
                LogBook.Add(LogType.Warning, e);
            }
            UpdateState(ECGStatesAction.UpdateDaliPropertiesFailed);
        }

        private void ReadNFCStatusRegisterForError()
        {
            if (nfcReaderHelper != null)
            {
                nfcReaderHelper.ReadStatusRegisterDataToTagObject(nfcTag);
            }
            else
            {
                UpdateState(ECGStatesAction.ReadFailed);
            }
        }

        private void VerifyStatusRegisterForCRCError()
        {
            if (nfcTag != null && nfcTag.StatusRegister != null)
            {
                // A status register error value of 0 means no CRC error and 1 means a CRC error.
                // Any other value raises no action.
                if (nfcTag.StatusRegister.Error == 0)
                {
                    UpdateState(ECGStatesAction.NoCRCError);
                }
                else if (nfcTag.StatusRegister.Error == 1)
                {
                    statusRegisterCrcErrorCount++;
                    UpdateState(ECGStatesAction.CRCError);
                }
            }
        }

        private void ReadingComplete()
        {
            UpdatePWDAndLampOperatingSubdevice();
            UpdateSmoothAndSyncedProgress(100, false);
            if (programmingState != ProgrammingState.Write && programmingState != ProgrammingState.WriteProperty && !PgmSettingsIsVerificationRequired)
            {
                RaiseProgressChangeComplete();
            }
            UpdateECGSerialNumberToMonitoringDataFeature();
        }

        private void ReadingCompleteNFCv3()
        {
            UpdateSmoothAndSyncedProgress(100, false);
            SwitchOffRfToNFCReader();
            if (programmingState != ProgrammingState.Write && programmingState != ProgrammingState.WriteProperty && !PgmSettingsIsVerificationRequired)
            {
                RaiseProgressChangeComplete();
            }
        }

        private void UpdateECGSerialNumberToMonitoringDataFeature()
        {
            SubDevice subDevice =
                    ecgDescription.SubDevices.FirstOrDefault(
                        x => x.PgmName.Contains("ValData"));
            if (subDevice != null && subDevice.Readable)
            {
                FEIGStatus opStatus = FEIGStatus.None;
                // The cast assumes an NFCv2 reader. Any other reader type throws here once a
                // readable ValData subdevice exists.
                ulong serialNumber = ((NFCv2DataReader)nfcReaderHelper).GetECGSerialNumberInformation(nfcTag, ecgDescription,
                    out opStatus);

                if (ecgDescription.MonitoringDataFeature == null)
                {
                    ecgDescription.MonitoringDataFeature = new FeatureMonitoringData();
                }

                if (ecgDescription.MonitoringDataFeature.MonitoringData == null)
                {
                    ecgDescription.MonitoringDataFeature.MonitoringData = new ValuableData();
                }
                ecgDescription.MonitoringDataFeature.MonitoringData.SerialNumber = serialNumber.ToString();
            }
        }

        private void UpdatePWDAndLampOperatingSubdevice()
        {
            try
            {
                MSKMPCPage mskMPCPage = new MSKMPCPage(ecgDescription, null, false);
                BIOMPCPage biompcPage = new BIOMPCPage(ecgDescription, null, false);             

                if (biompcPage != null && biompcPage.IsSupported)
                {
                    LockCode = biompcPage.ExtractMasterPasswordInfoFromSubDevice();
                    ServiceLockCode = biompcPage.ExtractServicePasswordInfoFromSubDevice();
                    DeviceLockStatus = GetDeviceLockStatusBasedonMasterorServicePassword(LockCode);
                    DeviceServiceModeLockStatus = GetDeviceLockStatusBasedonMasterorServicePassword(ServiceLockCode);
                    DevicePwdType = DevicePwdType.Pwd4ByteType;
                }
                else if (mskMPCPage != null && mskMPCPage.IsSupported)
                {
                    LockCode = mskMPCPage.ExtractMasterPasswordInfoFromSubDevice();
                    ServiceLockCode = mskMPCPage.ExtractServicePasswordInfoFromSubDevice();
                    DeviceLockStatus = GetDeviceLockStatusBasedonMasterorServicePassword(LockCode);
                    DeviceServiceModeLockStatus = GetDeviceLockStatusBasedonMasterorServicePassword(ServiceLockCode);
                    DevicePwdType = DevicePwdType.Pwd4ByteType;
                }
                else
                {
                    PWD1Page pwd1Page = new PWD1Page(ecgDescription, null, false);
                    PWD2Page pwd2Page = new PWD2Page(ecgDescription, null, false);

                    pwd1Page.ExtractPWD1PagePasswordSubdevice(false);
                    pwd2Page.ExtractPWD2PagePasswordSubdevice(false);
                    if ((pwd1Page != null && pwd1Page.IsSupported) ||
                        (pwd2Page != null && pwd2Page.IsSupported))
                    {
                        if (pwd1Page != null)
                        {
                            LockCode = pwd1Page.ExtractEncryPasswordInfoFromSubDevice();
                        }

                        // The PWD2 password is used when PWD1 is empty or parses to zero.
                        // Convert.ToUInt16 throws on a non-numeric or out-of-range string, and the
                        // outer catch logs it.
                        if (string.IsNullOrEmpty(LockCode) || Convert.ToUInt16(LockCode) == 0)
                        {
                            LockCode = pwd2Page.ExtractEncryPasswordInfoFromSubDevice();
                        }

                        if (string.IsNullOrEmpty(LockCode) || Convert.ToUInt16(LockCode) == 0)
                        {
                            DeviceLockStatus = false;
                        }
                        else
                        {
                            DeviceLockStatus = true;
                        }
                    }
                    DevicePwdType = DevicePwdType.Pwd2ByteType;
                }

                SubDevice infoSubDevice =
                    ecgDescription.SubDevices.FirstOrDefault(x => x.PgmName == "Info-0");
                if (infoSubDevice != null)
                {
                    MPCProperty lampOperationCounter = infoSubDevice.PropertyList.FirstOrDefault(x => x.PgmName == "Info-0:LampOperationCounter");
                    if (lampOperationCounter != null && lampOperationCounter.Format != null && lampOperationCounter.Format.ScaleValues != null && lampOperationCounter.Format.ScaleValues.Count > 0)
                    {
                        IsLampOperatingTimeSupportedForCH1 = true;

                        int minutes = Convert.ToInt32(lampOperationCounter.Format.ScaleValues[0].SetValue);
                        LampOperatingTimeForCH1 = DataModelHelper.Instance.ConvertLOTMinToKh(minutes);

                        if (ecgDescription.IsECGConfiguraionIsIn2xDT6ModeAndUpdateDaliSettingsProperty() && infoSubDevice.MaxNumberofChannelsSupported >= 1)
                        {
                            IsLampOperatingTimeSupportedForCH2 = true;
                            // The second channel reads ScaleValues[1], but the guard above checks
                            // only that the list is non-empty. A single-entry list throws, and the
                            // outer catch logs it.
                            int minutes2 = Convert.ToInt32(lampOperationCounter.Format.ScaleValues[1].SetValue);
                            LampOperatingTimeForCH2 = DataModelHelper.Instance.ConvertLOTMinToKh(minutes2);
                        }
                    }
                }
                else
                {
                    IsLampOperatingTimeSupportedForCH1 = false;
                    IsLampOperatingTimeSupportedForCH2 = false;
                }
            }
            catch (Exception e)
            {
                LogBook.Add(LogType.Warning, e);
            }
        }

        private bool GetDeviceLockStatusBasedonMasterorServicePassword(string masterorservicepassword)
        {
            var pwdToBeConverted = string.Empty;

            // Only values containing "0x" are examined. A value without that prefix counts as
            // unlocked.
            if(!string.IsNullOrEmpty(masterorservicepassword) && masterorservicepassword.Contains("0x"))
            {
                pwdToBeConverted = masterorservicepassword.Replace("0x", string.Empty);
            }

            long l;
            if(!string.IsNullOrEmpty(pwdToBeConverted))
            {
                // A value that does not parse as a decimal long, such as one with hex letters,
                // counts as locked. A parsed zero counts as unlocked.
                if (long.TryParse(pwdToBeConverted, out l))
                {
                    if (l != 0)
                    {
                        return true;
                    }
                }
                else
                    return true;
            }

            return false;
        }

        private void ReadProperty()
        {
            if (nfcReaderHelper != null)
            {
                nfcReaderHelper.QueryParameter(parameterType, nfcTag);
            }
        }

        private void WriteProperty()
        {
            if (nfcProgrammingHelper != null)
            {
                // The value is passed as dynamic so the overload is chosen by its runtime type.
                nfcProgrammingHelper.WriteProperty(parameterType, (dynamic)parameterValue, nfcTag);
            }
        }

        private void WriteMonitoringDataParameter()
        {
            if (nfcProgrammingHelper != null)
            {
                UpdateSmoothAndSyncedProgress(100, false);
                nfcProgrammingHelper.WriteMonitoringDataParameter(parameterActualAllocation, parameterValueInBytes, nfcTag, string.Empty, false);
            }
        }

        private void WriteResetFailureCountersSupportedSubDevices()
        {
            if (nfcProgrammingHelper != null)
            {
                nfcProgrammingHelper.WriteResetFailureCounters(nfcTag);
            }
        }

        private void WaitUntilECGReadyForDataTransfer()
        {
            if (nfcProgrammingHelper != null)
            {
                nfcProgrammingHelper.WaitUntilECGReadyForDataTransfer(nfcTag);
            }
        }

        private void WaitForProgrammingPermission()
        {
            if (nfcProgrammingHelper != null)
            {
                nfcProgrammingHelper.WaitForProgrammingPermission(nfcTag);
            }
        }

        private void WaitForProgrammingCompleteConfirmation()
        {
            if (nfcProgrammingHelper != null)
            {
                nfcProgrammingHelper.WaitForProgrammingCompleteConfirmation(nfcTag);
            }
        }

        private void VerifyControlRegisterForCRCErrors()
        {
            if (nfcTag != null)
            {
                // A non-zero programming request register after programming is treated as a CRC
                // error. The first one moves the counter from 1 to 2 for a single retry, and the
                // next one terminates. A zero register resets the counter to 1.
                if (((NFCv2Tag) nfcTag).ControlRegister.ProgrammingRequestRegister == 0)
                {
                    forceProgrammingWithOneTimeCrcError = 1;
                    UpdateState(ECGStatesAction.NoCRCError);
                }
                else if (((NFCv2Tag) nfcTag).ControlRegister.ProgrammingRequestRegister != 0 &&
                         forceProgrammingWithOneTimeCrcError == 1)
                {
                    forceProgrammingWithOneTimeCrcError++;
                    UpdateState(ECGStatesAction.CRCError);
                }
                else if (((NFCv2Tag) nfcTag).ControlRegister.ProgrammingRequestRegister != 0 &&
                         forceProgrammingWithOneTimeCrcError == 2)
                {
                    UpdateState(ECGStatesAction.TerminateProgramming);
                }
            }
        }

        private void GetIndicesOfNonProgrammedMemoryBanks()
        {
            if (nfcProgrammingHelper != null)
            {
                nfcProgrammingHelper.SetNonProgrammedMemoryBanksIndices(nfcTag);
                UpdateState(ECGStatesAction.IndicesOfNonProgrammedMemoryBanksRead);
            }
        }

        private void CheckPasswordProtection()
        {
            // On the CRC retry pass the password was already checked, so the check is skipped and
            // treated as matching.
            if (forceProgrammingWithOneTimeCrcError == 2)
            {
                UpdateState(ECGStatesAction.PasswordMatching);
            }
            else if (nfcProgrammingHelper != null)
            {
                nfcProgrammingHelper.VerifyPasswordProtection(
                    PgmSettingsUnlockCode.ToString(), PgmSettingsUseFileOEMCodeToUnlock,
                    PgmSettingsOEMLockAll, PgmSettingProgrammingMode, nfcTag);
            }
        }

        private void ResetState()
        {
            programmedData = null;
            receivedData = null;
            PgmSettingsIsFirstProgramming = false;
            PgmSettingsIsVerificationRequired = false;
            totalReadProgress = 0;
            totalWriteProgress = 0;
        }

        private void ResetStateNfcv3()
        {
            programmedData = null;
            receivedData = null;
            PgmSettingsIsFirstProgramming = false;
            PgmSettingsIsVerificationRequired = false;
            totalReadProgress = 0;
            totalWriteProgress = 0;
            SwitchOffRfToNFCReader();
        }

        private void UpdateState(ECGStatesAction stateAction)
        {
            // These actions force a target state directly and bypass the transition table, so they
            // apply from any current state. A failed counter reset write is left to the table, whose
            // failed state reports the outcome.
            if (stateAction == ECGStatesAction.TerminateProgramming &&
                ecgDeviceStateMachine.CurrentState.MyState != ECGStates.ProgramResetFailureCounterSupportedSubDevice)
            {
                ecgDeviceStateMachine.CurrentState = terminateProgrammingStateInstance.Instance(ResetState);
            }
            else if (stateAction == ECGStatesAction.StopProgramming)
            {
                ecgDeviceStateMachine.CurrentState = stopProgrammingStateInstance.Instance(ResetState);
            }
            else if (stateAction == ECGStatesAction.WrongConnection)
            {
                ecgDeviceStateMachine.CurrentState = wrongConnectionState.Instance(WrongConnection);
            }
            else if (stateAction == ECGStatesAction.ECGNotConnected)
            {
                ecgDeviceStateMachine.CurrentState = ecgNotConnectedStateInstance.Instance(ECGNotConnected);
            }
            else if (stateAction == ECGStatesAction.NoMemoryBanksToBeRead)
            {
                ecgDeviceStateMachine.CurrentState = noMemoryBankToReadState.Instance(NoMemoryBanksToBeRead);
            }
            else if (ecgDeviceStateMachine.CurrentState.MyState != ECGStates.ScanningECGDetails &&
                     stateAction == ECGStatesAction.NFCReaderDisconnected)
            {
            }
            else if (ecgDeviceStateMachine.CurrentState.MyState != ECGStates.ScanningECGDetails &&
                     stateAction == ECGStatesAction.NFCNoTransponderDetected)
            {
                ecgDeviceStateMachine.CurrentState = ecgNotConnectedStateInstance.Instance(ECGNotConnected);
            }
            else if (ecgDeviceStateMachine.CurrentState.MyState != ECGStates.ScanningECGDetails &&
                     stateAction == ECGStatesAction.AddressError)
            {
                ecgDeviceStateMachine.CurrentState = addressErrorStateInstance.Instance(AddressErrorECG);
            }
            else if (ecgDeviceStateMachine.CurrentState.MyState != ECGStates.ScanningECGDetails &&
                     stateAction == ECGStatesAction.NFCWriteErrorDetected)
            {
                ecgDeviceStateMachine.CurrentState = stopProgrammingStateInstance.Instance(ResetState);
            }
            else if (ecgDeviceStateMachine.CurrentState.MyState != ECGStates.ScanningECGDetails &&
                    stateAction == ECGStatesAction.NFCDataFalseDetected)
            {
                ecgDeviceStateMachine.CurrentState = stopProgrammingStateInstance.Instance(ResetState);
            }
            else if (ecgDeviceStateMachine.CurrentState.MyState != ECGStates.ScanningECGDetails &&
                     stateAction == ECGStatesAction.InvalidECG)
            {
                ecgDeviceStateMachine.CurrentState = invalidECGStateInstance.Instance(InvalidNFCECG);
            }
            else if (ecgDeviceStateMachine.CurrentState.MyState != ECGStates.ScanningECGDetails &&
                     stateAction == ECGStatesAction.ECGResponseTimeOut)
            {
                ecgDeviceStateMachine.CurrentState = ecgResponseTimeOutStateInstance.Instance(ResetState);
            }
            else if (stateAction == ECGStatesAction.ReadCancelled)
            {
                ecgDeviceStateMachine.CurrentState = readCancelledStateInstance.Instance(ResetState);
            }
            else if (stateAction == ECGStatesAction.NFCECGPowerIsON && NfcDataFormatVersion == NFCDataFormatVersion.NFCv1)
            {
                ecgDeviceStateMachine.CurrentState = ecgPowerIsONStateInstance.Instance(ResetState);
            }
            else if (stateAction == ECGStatesAction.NFCECGPowerInvalidState && NfcDataFormatVersion == NFCDataFormatVersion.NFCv1)
            {
                ecgDeviceStateMachine.CurrentState = contentNotSynchronizedInstance.Instance(ResetState);

            }
            else
            {
                // Every other action is resolved through the current state's transition table.
                ecgDeviceStateMachine.CurrentState.Run(ecgDeviceStateMachine, stateAction);
            }
        }
        private void Verificationfailed()
        {
        }

        private void VerificationSuccessfull()
        {
            RaiseProgressChangeComplete();
        }

        private void VerifyPrograming()
        {
            Task.Factory.StartNew(() =>
            {
                ReadConfiguration(false);
            });
        }

        private void WrongConnection()
        {
            ResetState();
        }

        private void GeneralPropReader_ResponseReceived(object sender, ValueEventArgs e)
        {
            if (ReadParameterValueReceived != null)
                ReadParameterValueReceived(sender, e);
        }

        private void GeneralPropReader_ProcessCompleted(object sender, PageProcessArgs e)
        {
            if (ReadParameterProcessCompleted != null)
                ReadParameterProcessCompleted(sender, e);
        }

        private void General_WriteParameterProcessCompleted(object sender, NFCProcessArgs e)
        {
            // The password check and the ECG handshakes report their steps on the same event.
            // NFCProgrammerProcessCompleted moves the flow on with them; they are no write result.
            if (e.Result == PageProcessResult.DeviceNotProtected || e.Result == PageProcessResult.PasswordMatching
                || e.Result == PageProcessResult.ECGReadyForDataTransfer || e.Result == PageProcessResult.ProgrammingAllowed
                || e.Result == PageProcessResult.ProgrammingCompleteConfirmed)
            {
                return;
            }

            if (WriteParameterProcessCompleted != null)
                WriteParameterProcessCompleted(sender, new PageProcessArgs(e.Result));
            if (e.Result == PageProcessResult.DeviceProtected)
            {
                UpdateState(ECGStatesAction.DeviceProtected);
            }
            else
            {
                UpdateState(ECGStatesAction.ProgramComplete);
            }
        }

        private void General_WriteParameterResponseReceived(object sender, ValueEventArgs e)
        {
            if (WriteParameterResponseReceived != null)
                WriteParameterResponseReceived(sender, e);

            UpdateState(ECGStatesAction.ProgramComplete);
        }

        private bool CheckIfAnySubDeviceIsProtectedByRFPassword()
        {
            return CheckIfSubDeviceIsProtectedByRFPassword(false, RFPasswordIndexType.MemoryBanks);
        }

        private bool CheckIfSubDeviceIsProtectedByRFPassword(bool checkIsProgrammable,
            RFPasswordIndexType passwordIndexType)
        {
            IEnumerable<SubDevice> subDevices = null;
            
            if(ecgDescription != null && ecgDescription.MetaData!= null && ecgDescription.MetaData.SupportedInterfaceTypes != null)
            {
                if(passwordIndexType == RFPasswordIndexType.TOC || passwordIndexType == RFPasswordIndexType.StatusRegister
                    || passwordIndexType == RFPasswordIndexType.ControlRegister)
                {
                    InterfaceType interfaceType = ecgDescription.MetaData.SupportedInterfaceTypes.FirstOrDefault(
                        x => x.ProgrammingInterface == ApplicationConstants.ProgInterfaceType.Any);

                    // For TOC, status register and control register checks, the password index
                    // comes from the interface type with ProgrammingInterface Any, and 0 means no
                    // index. When no such interface type exists, FirstOrDefault returns null and
                    // this dereference throws.
                    passwordIndex = interfaceType.RFPasswordIndex == null ? 0 : Convert.ToInt16(interfaceType.RFPasswordIndex);

                    return  interfaceType.RFPasswordIndex != null;
                }
            }

            if (checkIsProgrammable)
            {
                // This filter applies only when checkIsProgrammable is true. Every caller shown
                // passes false, so all subdevices are checked.
                subDevices = from x in ecgDescription.SubDevices where x.Programming select x;
            }
            else
            {
                subDevices = ecgDescription.SubDevices;
            }
            foreach (SubDevice subDevice in subDevices)
            {
                MPCProperty mpcProperty = subDevice.PropertyList.FirstOrDefault(z => z.Allocation != null && z.Allocation.MemAddress != null);
                // The bank number of the first property with a memory address indexes the table of
                // content. Banks beyond the table are skipped, and the tag is assumed to be NFCv2.
                if (mpcProperty != null && ((NFCv2Tag)(nfcTag)).TableOfContent.ContentTable.Count > mpcProperty.Allocation.MemAddress.Bank)
                {
                    TableOfContent.TocEntry tocEntry =
                        ((NFCv2Tag)(nfcTag)).TableOfContent.ContentTable[mpcProperty.Allocation.MemAddress.Bank];
                    MPCPropertyAllocation mpcPropertyAllocation =
                                                    mpcProperty.Allocations.FirstOrDefault(
                                                        x => x.Interface == ApplicationConstants.ProgInterfaceType.PlainMemory);
                    // The first PlainMemory allocation is assumed to exist. Without one, this
                    // throws.
                    if (mpcPropertyAllocation.RFPasswordIndex == null)
                    {
                        // With no explicit password index, a TOC memory bank attribute of 0x2
                        // marks the bank as protected, and 0x2 is used as the password index.
                        if (tocEntry.MBAttribute == 0x2)
                        {
                            passwordIndex = 0x2;
                            return true;
                        }
                    }
                    else
                    {
                        passwordIndex = Convert.ToInt16(mpcProperty.Allocations.FirstOrDefault(
                                                        x => x.Interface == ApplicationConstants.ProgInterfaceType.PlainMemory).RFPasswordIndex);
                        return true;
                    }
                }
            }
            return false;
        }

        private bool CheckIfAnyProgrammableSubDeviceIsProtectedByRFPassword()
        {
            return CheckIfSubDeviceIsProtectedByRFPassword(false, RFPasswordIndexType.MemoryBanks);
        }

        private bool CheckIfTOCIsProtectedByRFPassword()
        {
            return CheckIfSubDeviceIsProtectedByRFPassword(false, RFPasswordIndexType.TOC);
        }

        private bool CheckIfStatusRegisterIsProtectedByRFPassword()
        {
            return CheckIfSubDeviceIsProtectedByRFPassword(false, RFPasswordIndexType.StatusRegister);
        }

        private void PresentRFPasswordToNFCReader()
        {
            if (nfcReaderHelper != null)
            {
                nfcReaderHelper.PresentRFPasswordToReader(nfcTag, passwordIndex);
            }
        }

        private void PresentAccessCodeToNFCReader()
        {
            if (nfcReaderHelper != null)
            {
                nfcReaderHelper.PresentAccessCodeToReader(nfcTag);
            }
        }

        private void SwitchOffRfToNFCReader()
        {
            if (nfcReaderHelper != null)
            {
                nfcReaderHelper.SwitchOffRfToReader();
            }
        }
        #endregion

        #endregion
    }
}
