/*
 * Declares two int-backed enumerations whose members take implicit values counting from 0 in
 * declaration order. ECGStates ends with three aliases that reuse the values of earlier members,
 * and ECGStatesAction is a separate type. The two enums share several member names but not the
 * numbers behind them, so casting one to the other by number does not keep the name. Because the
 * numbers come from position, adding a member anywhere but the end of either enum renumbers every
 * member after it.
 */
namespace Syrovio.Tuner4TRONIC.Communication.StateMachine
{
    /// <summary>
    /// Members take consecutive values from 0, so Initial is 0, ReadInitial 1 and ECGNotConnected
    /// 10, and the count runs unbroken through to LuminaireEngineStopped.
    /// </summary>
    public enum ECGStates
    {
        Initial,
        ReadInitial,
        PWD1Verification,
        PWD2Verification,
        UnlockPWD1,
        UnlockPWD2,
        Verification,
        ScanningECGDetails,
        ECGMatch,
        ECGDoesnotMatch,
        ECGNotConnected,

        /// <summary>
        /// Blank lines carry no meaning for the compiler, so GetOTPagePassword simply continues at
        /// 11 after ECGNotConnected at 10, and GetPWD1 is 12.
        /// </summary>
        GetOTPagePassword,

        GetPWD1,
        Program3DIMMPC,
        ProgramPWD1MPC,
        ProgramPWD2MPC,
        ProgramNonLockableMPC,
        PWD1PagePasswordLock,
        UnLockDaliSettings,
        QueryDaliLock,
        QueryDaliSettings,
        ProgramDaliSettings,
        TDCFActivate,
        VerificationFailed,
        VerifySuccessfull,
        /// <summary>
        /// ProgrammingComplete has the value 25, which ProgrammingCompleted below also carries; a
        /// switch cannot list both as separate cases, since C# rejects duplicate case values.
        /// </summary>
        ProgrammingComplete,
        ProgrammingEmergency,

        ReadConfiguration,
        ReadConfigurationInAddressedMode,
        ReadComplete,
        /// <summary>
        /// StopProgramming is 30, the same value that ProgrammingStoppedByUser takes.
        /// </summary>
        StopProgramming,
        ECGProtected,
        PasswordMissmatch,
        DaliWriteResponseMismatch,
        /// <summary>
        /// ProgrammingTerminated is 34, the same value that ProgrammingFailed takes.
        /// </summary>
        ProgrammingTerminated,
        ReadFailed,
        CRCErrorDetectedInMemoryBank,
        ReadCancelled,
        ReadProperty,
        WriteProperty,
        WriteMonitoringDataParameter,
        Programming,
        WrongConnection,
        PasswordTimeLock,
        DaliResponseTimeout,
        DaliReadValueResponseTimeout,
        PWD2PagePasswordLock,
        GetPWD2,
        ProgramParameter,
        InvalidECG,
        AddressError,
        StartScanDeviceInfo,
        CheckECGPower,
        NFCECGPowerIsON,
        ReadNFCv2TOC,
        ReadDataBlocks,
        ReadDataBlocksComplete,
        NFCECGPowerIsOFF,
        NFCContentNotSynchronized,
        ReadAllSubdevicesComplete,
        ForceMemoryBankUpdateState,
        ReadAllMemoryBanks,
        ReadMonitoringDataMemoryBank,
        UpdateECGDaliProperties,
        UpdateTagDaliProperties,
        UpdateTagPassword,
        ReadNFCStatusRegister,
        ReadTagContent,
        WriteTagContent,
        VerifyTagContent,
        UpdateECGSubdevices,
        UpdateNFC3SubDevice,
        UpdateTagSubdevices,
        CheckPasswordProtection,
        CheckECGReadyForDataTransferStatus,
        RequestProgrammingPermission,
        WaitForProgrammingCompleteConfirmation,
        CheckForCRCError,
        ReadNFCStatusRegisterForError,
        RepeatProgrammingOfNonProgrammedMemoryBanks,
        CheckPermissionService,
        CheckPermissionUser,
        ProgramMSKMPCInServiceMode,
        ECGResponseTimeOut,
        UnlockMasterPWD,
        UnlockServicePWD,
        ProgramMSKMPCInMasterMode,
        GetPermissionService,
        GetPermissionUser,
        GetPermissionMaster,
        ReadPreRequisiteDataBeforeProgrammingNonLockableMPC,
        ReadPreRequisiteDataBeforeProgrammingPWD1MPC,
        ReadPreRequisiteDataBeforeProgrammingOTPageMPC,
        ReadPreRequisiteDataBeforeProgrammingPWD2MPC,
        ReadControlRegister,
        ECGIsProgrammedAlready,
        GetMasterPWD,
        GetServicePWD,
        PresentRFPWD,
        RFPasswordMisMatch,
        CheckStatusRegisterForCRCError,
        SwitchToAddressedModeProgramming,
        SwitchToAddressedModeReading,
        ProgramGFMPageMPC,
        NoMemoryBanksToBeRead,
        ReadMonitoringDataComplete,
        ProgrammingFailedDueToInsufficeintPermission,
        ReadFailedDueToInsufficientPermission,
        PresentTOCRFPWD,
        PresentStatusRegRFPWD,
        UpdateDaliSettingsPropertyBasedonDeviceInstanceMode,
        UnlockMonitoringDataMemoryBank,
        UpdateDalisequenceToBeProgrammedQueueForVerification,
        ProgramPreprocessingDaliCommands,
        DaliPreProcessingInitialState,
        ProgramPostProcessingDaliCommands,
        ReadResetFailureCounterSupportedSubDevice,
        ProgramResetFailureCounterSupportedSubDevice,
        ProgramResetFailureCounterSupportedSubDeviceIsFailed,
        ProgramResetFailureCounterSupportedSubDeviceIsSuccess,

        /// <summary>
        /// States of a command stream export and of programmers that report command results.
        /// </summary>
        CommandGenerationCompleted,
        /// <summary>
        /// The count continues without a gap, so CommandGenerationCompleted is 120 and
        /// CommandGenerationFailed is 121; the summary above opens this group but sets no value.
        /// </summary>
        CommandGenerationFailed,
        SimulationInitiated,
        StatusSuccess,
        StatusFailure,
        CommunicationLost,
        BurnCheck,
        VerifyFinished,
        ProgrammingDesigner,
        CommErrTransFailed,
        CommErrConfirmation,
        CommErrCurToLowForBus,
        ParameterNotValid,
        ProgrammingAddressNotAvailable,
        ProgrammingFinishedWithSuccess,
        CommErrMemoryLock,
        CommErrWrongDeviceType,
        ErrorDuringEEPROMOperation,
        BUSShortCircuit,
        Read0XAAIdentifier,
        SelectModeType,
        CommErrDeviceNoResponse,
        CommErrTimeout,
        OtapLabelWriteError,
        OtapDfuInitiateError,
        OtapFwDistributionError,
        OtapDfuImageTransferError,
        /// <summary>
        /// ShortAddressNotMatch is 147, which leaves LuminaireEngineStopped at 148 as the last
        /// implicitly numbered member.
        /// </summary>
        ShortAddressNotMatch,

        /// <summary>
        /// The luminaire's scan stopped without a single connected driver (reported by the
        /// programming API when a scan finds none).
        /// </summary>
        LuminaireEngineStopped,

        /// <summary>
        /// Other names of the states above.
        /// </summary>
        ProgrammingCompleted = ProgrammingComplete,
        ProgrammingFailed = ProgrammingTerminated,
        ProgrammingStoppedByUser = StopProgramming
    }

    /// <summary>
    /// Numbered on its own from 0, so a name found in both enums usually maps to a different
    /// number: ECGNotConnected is 10 in ECGStates but 18 here, and ECGDoesnotMatch is 9 there but
    /// 17 here.
    /// </summary>
    public enum ECGStatesAction
    {
        ECGInitial,
        OTPagePWDVerification,
        ProgramPassword1Features,
        ProgramAll,
        ProgramDaliSetting,
        VerifyPassword1,
        PasswordMatching,
        PasswordDoesnotMatch,
        ProgramComplete,
        ProgramWithoutVerifyComplete,
        PWD1Locked,
        PWD1UnlockSuccesffull,
        EMUnLockSuccessfull,
        VerifySuccessfull,
        VerifyFailed,
        VerifyECGMatching,
        ECGMatching,
        ECGDoesnotMatch,
        ECGNotConnected,
        DaliLocked,
        DaliUnLock,
        ReadConfiguration,
        ReadTagContent,
        ReadComplete,
        ReadCompleteTag,
        /// <summary>
        /// StopProgramming is 25 here, which is the number of ECGStates.ProgrammingComplete, while
        /// ECGStates.StopProgramming is 30. A numeric cast between the two enums would therefore
        /// change the meaning.
        /// </summary>
        StopProgramming,
        DeviceProtected,
        DeviceNotProtected,
        DaliWriteResponseMismatch,
        PWD1UnlockFailed,

        /// <summary>
        /// After the blank line the count continues, so TerminateProgramming is 30, right after
        /// PWD1UnlockFailed at 29.
        /// </summary>
        TerminateProgramming,
        ReadFailed,
        ReadFailedTag,
        ReadCancelled,
        EEPROMWriteResponseMismatch,
        WrongConnection,
        PWD1TimeLocked,
        DaliResponseTimeout,
        DaliReadValueResponseTimeout,
        MultipleECGsDetected,
        PWD2TimeLocked,
        PWD2UnlockFailed,
        PWD2UnlockSuccesffull,
        PWD2Locked,
        InvalidECG,
        AddressError,
        NFCECGPowerIsON,
        ReadNFCv2TOC,
        ReadDataBlocks,
        NFCECGPowerIsOFF,
        NFCECGPowerInvalidState,
        NFCECGPowerNotRead,
        ForceMemoryBankUpdateComplete,
        ForceMemoryBankUpdateFailed,
        UpdateSubdevicesComplete,
        UpdateNFC3SubDeviceCompleted,
        UpdateSubdevicesFailed,
        UpdateNFC3SubDeviceFailed,
        UpdateDaliPropertiesComplete,
        UpdateDaliPropertiesFailed,
        UpdatePasswordComplete,
        UpdatePasswordFailed,
        NFCReaderDisconnected,
        NFCNoTransponderDetected,
        NFCAddressErrorDetected,
        NFCWriteErrorDetected,
        NFCDataFalseDetected,
        ECGReadyForDataTransfer,
        ProgrammingAllowed,
        ProgrammingCompleteConfirmed,
        CRCError,
        NoCRCError,
        IndicesOfNonProgrammedMemoryBanksRead,
        ECGResponseTimeOut,
        MasterPWDUnlockFailed,
        MasterPWDUnlockSuccesffull,
        UnlockMasterPWD,
        UnlockServicePWD,
        ServicePWDUnlockFailed,
        ServicePWDUnlockSuccessfull,
        ProgramInUserMode,
        VerifyMasterPWD,
        VerifyServicePWD,
        RFPasswordUnlockFailed,
        RFPasswordUnlockSuccess,
        SwitchInstanceCompleted,
        NoMemoryBanksToBeRead,
        ReadmonitoringDataMemoryBank,
        ReadMonitoringDataComplete,
        UpdateComplete,
        ExecutePreprocessingDaliCommands,
        ExecutePreprocessingDaliCommandsFailed,
        ExecutePostProcessingDaliCommandsComplete,
        /// <summary>
        /// This is the last member, and new members appended after it leave every existing value
        /// unchanged.
        /// </summary>
        ExecutePostProcessingDaliCommandsFailed


    }
}
