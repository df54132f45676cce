/*
 * Declares the codes of a luminaire programming state machine: the outcomes of mapping a
 * configuration, the numbered states it reports, the actions that move it between states, and the
 * delegate that carries state notifications. ProgrammingStates gives explicit numbers, several of
 * them shared by two names. The other two enums are numbered by position from zero.
 */
namespace Syrovio.Tuner4TRONIC.BL
{
    /// <summary>
    /// Values come from position, None being 0 and LedVersionMisMatch 13; inserting a member before
    /// the end renumbers every member after it, so any stored or compared number changes.
    /// </summary>
    public enum MappingConfigurationStatus
    {
        None = 0,
        Success,
        OutOfSupportedRange,
        HigherVersionToLowerVersionNotSupported,
        OperatingModeNotSupportedInTarget,
        MapConfigurationIsFailed,
        NoCompatibleECGFound,
        MatchingDDFileDoesNotExist,
        HigherGenerationToLowerGenerationNotSupported,
        ErrorInDeviceDataBase
        ,
        CLMTableisNotCompatibleWithTargetDevice,
        EmergencyModeIsNotCompatibleWithTargetDevice,
        SourceSubDeviceIsNotCompatibleWithTarget,
        LedVersionMisMatch
    }

    public enum ProgrammingStates
    {
        /// <summary>
        /// Numbers are grouped, not sequential: 0 to 14 hold the basic states, the 200s concern the
        /// hardware programmer and the programming interface, 300 to 326 are mostly errors, and
        /// 1000 to 1010 and 2101 to 2134 hold further groups; declaration order does not follow the
        /// numbers.
        /// </summary>
        Ready = 1,
        HWProgrammerFound = 2,
        HWProgrammerMissing = 200,
        WaitingForLuminaireToBeRemoved = 3,
        HWProgrammerVersionNotSupported = 201,

        SearchForHWProgrammer = 5,
        /// <summary>
        /// LuminaireNotFound and ProgrammingError share 300; for a shared value, ToString may give
        /// either name, and a switch cannot list both as case labels.
        /// </summary>
        LuminaireNotFound = 300,

        /// <summary>
        /// Not a state of its own: the first number of the error states, which GetReturnCode
        /// compares against.
        /// </summary>
        ProgrammingError = 300,
        LuminaireFound = 6,

        ProgrammingValidation = 7,
        ProgrammingValidationFailed = 8,

        StopProgrammingState = 9,

        GetPasswordStatus = 10,
        UnlockPWD1Status = 11,
        DeviceIdentification = 12,
        ECGProgrammingFinishedSuccess = 13,
        SearchGears = 14,

        MultipleECGsFound = 301,
        TooManyECGsConnected = 302,
        ECGNotMatching = 303,

        DeviceProtected = 304,
        PasswordMismatch = 305,
        PasswordTimeLock = 306,
        InconsistentPasswords = 307,

        DaliResponseMismatch = 308,
        DaliShortCircuit = 309,
        /// <summary>
        /// StopProgrammingByUserState (312) is declared before LuminaireWrongConnection (310);
        /// order has no effect here because every value is given explicitly.
        /// </summary>
        StopProgrammingByUserState = 312,
        LuminaireWrongConnection = 310,

        WaitingForLuminaireToBeConnected = 1000,
        InquireSerialNumber = 1002,
        Addressing = 1001,
        Programming = 1003,
        VerifyingProgramming = 1005,
        VerificatonFailed = 311,
        LuminaireNotMatching = 313,
        ModeSettingStarted = 1006,
        ProgrammingFinishedError = 1007,
        /// <summary>
        /// This is the only member equal to 0, so default(ProgrammingStates) and an uninitialised
        /// field read as this success state (and as ProgrammingSuccess), not as None, which is 323.
        /// </summary>
        ProgrammingFinishedSuccess = 0x00,
        MaxBatchSizeReached = 1008,
        InvalidECG = 1009,
        AddressError = 1010,
        NFCECGPowerIsON = 314,
        ConnectedLuminaireCountExceedsBatchSize = 315,
        ECGIsAlreadyProgrammed = 316,
        MapLuminaireConfigurationFailed = 317,
        RFPasswordMisMatch = 318,
        CheckECGPowerOnStatus = 319,
        ProgrammingFailed_NFCECGPowerIsON = 320,
        ProgrammingFinishedWarning = 321,
        ECGResponseTimeOut = 322,
        None = 323,
        ProgrammingFailedDueToInsufficientPermission = 324,
        PoweronProgrammingInterface = 325,
        PoweronProgrammingInterfaceIsFailed = 206,
        PoweroffProgrammingInterface = 207,
        OueryProgrammingInterfacePowerStatus = 208,
        ResetMonitoringDataErrorCounter = 209,
        ResetMonitoringDataErrorCounterIsFailed = 210,
        ResetMonitoringDataErrorCounterIsSuccess = 211,
        MapLuminaireConfiguration = 212,
        NFCContentNotSync = 326,

        /// <summary>
        /// The programming interface was reset; no return code stands for it.
        /// </summary>
        PIReset = 213,

        /// <summary>
        /// The names the programming API tests. Each has the number of the return code of the same
        /// meaning, or is another name of the engine's state of that meaning.
        /// </summary>
        ProgrammingSuccess = ProgrammingFinishedSuccess,
        /// <summary>
        /// Same value as LuminaireFound, 6; like the other aliases it adds no new number, so code
        /// comparing numbers sees both names as one state.
        /// </summary>
        LuminaireDetected = LuminaireFound,
        ProgrammingLimitReached = MaxBatchSizeReached,
        /// <summary>
        /// No other name in this enum uses the numbers 2101 to 2134, and the gaps between them hold
        /// no members.
        /// </summary>
        PIDisconnected = 2101,
        ProgrammingFailed = 2102,
        IntializationFailed = 2105,
        ProductionFileIntegrityFailed = 2125,
        ProductionFileReadOnly = 2128,
        TuningStarted = 2130,
        MoreThanOneLuminaireDetected = 2133,
        LuminaireNotSupportedBySelectedPI = 2134,
    }

    /// <summary>
    /// Numbered by position: Auto_Start is 0 and the default, and each member is one more than the
    /// one before it, so adding a member anywhere but the end shifts every later value.
    /// </summary>
    public enum StateMachineAction
    {
        Auto_Start,

        Auto_WaitingLuminaireToProgram,
        Auto_Program,
        Auto_ProgrammingFinished,

        Auto_ProgrammingFinishedWithError,

        HWProgrammerIsMissing,
        HWProgrammerFound,

        Manual_Start,
        Manual_SearchLuminaire,
        Manual_LuminaireNotFound,
        Manual_Program,
        Manual_ProgrammingFinished,
        Manual_ProgrammingFinishedWithError,
        Manual_HWProgrammerIsMissing,
        HWProgrammerRemoved,
        MultipleHWProgrammerFound,

        StartProgramming,
        Reset,
        ProgrammingValidationSuccess,
        ProgrammingValidationFailed,
        LuminaireRemoved,
        NewDeviceDetected,
        SearchForLuminaire,
        LuminaireFound,
        LuminaireProgrammingFinished,
        ECGProgrammingFinished,
        ProgrammingFinishedWithError,
        WaitforLuminaireToBeRemoved,
        ECGNotMatching,
        InvalidECG,
        AddressError,
        NFCECGPowerIsON,
        LuminaireNotMatching,
        DeviceProtected,
        InvalidPassword,
        HWProgrammerVersionNotSupported,
        StopProgrammingByUser,
        StopProgramming,
        RefreshValidation,
        DaliResponseMismatch,
        DaliShortCircuit,
        WrongConnection,
        PasswordTimeLock,
        ProgrammingVerificationFailed,
        MultipleECGFound,
        TooManyECGsDetected,
        AddressingSuccessful,
        AddressingFailed,
        Verified,
        VerificationFailed,
        StartAddressing,
        IdentifyECGsConnected,
        InquireSerialNumber,
        SingleECGFound,
        LuminaireConfigurationMatch,
        StartDeviceIdentification,
        ProgrammingFailed_NFCECGPowerIsON,
        ConnectedLuminaireCountExceedsBatchSize,
        ECGResponseTimeOut,
        ECGIsAlreadyProgrammed,
        MappingLuminaireConfigurationSuccess,
        StartMappingLuminaireConfiguration,
        MappingLuminaireConfigurationFailed,
        RFPasswordMisMatch,
        ProgrammingFailedDueToInsufficientPermission,
        IsPowerOn,
        FailedToPowerOn,
        IsPowerOff,
        FailedToPowerOff,
        FailedToResetMonitoringDataErrorCounter,
        ResetMonitoringDataErrorCounterIsSuccees,
        NFCContentNotSync,

        /// <summary>
        /// Another name of ProgrammingFinishedWithError, the action that takes the engine to its
        /// failed state (ProgrammingFinishedError).
        /// </summary>
        GOTO_FAILED = ProgrammingFinishedWithError
    }

    /// <summary>
    /// States Notification handler
    /// </summary>
    public delegate void StateNotificationHandler(object sender, StateEventArgs e);
}
