namespace Syrovio.Tuner4TRONIC.Communication
{
    /// <summary>
    /// Outcome codes for device validation and programming; the member order sets the implicit
    /// values, so insert new members only at the end.
    /// </summary>
    public enum DeviceStatus
    {
        ValidationSuccess,

        WrongDeviceVersionConnected,

        ECGNotConnected,

        ECGConnected,

        ECGNotMatching,

        InvalidPassword,

        DeviceProtectedReworkNotSelected,

        DaliResponseMismatch,

        None,

        PasswordTimeLock,

        InvalidECG,

        AddressError,

        NFCECGPowerIsON,

        ECGResponseTimeOut,

        ECGIsAlreadyProgrammed,

        MapLuminaireConfigurationFailed,
        /// <summary>
        /// Sector start password missing or invalid for starting data transfer and other commands.
        /// </summary>
        RFPasswordMisMatch,
        /// <summary>
        /// Command is only allowed with changing access password, or the programming sequence
        /// is used but the control data block is not available.
        /// </summary>
        ProgrammingFailedDueToInsufficientPermission,

        ResetFailureCounterIsSuccess,

        ResetFailureCounterIsFailed,

        NFCContentNotSynchronized,

        Absent,

        Identifying,

        CommunicationError,

        ConfigurationFileNotSupported,

        HasComplied,

        ProgrammingCompletedSuccessful,

        CmdErrorNoControlGear,

        CmdErrorTransmission,

        CmdErrorConfirmation,

        CmdErrorBusVoltage,

        CmdErrorSystemResponse,

        CmdErrorDetectOneSlave,

        CmdErrorLastAction,

        CmdErrorWrongDeviceType,

        CmdErrorDeviceNoResponse,

        CmdErrorTimeout,

        CmdErrorProtocol,

        BleWriteLabelResultError,

        BleErrorOnOtapDfuCmdInitiate,

        BleErrorOnOtapDfuFwDistribution,

        BleErrorOnOtapDfuCmdFileTransfer,

        /// <summary>
        /// Other names of the states above, as the programming engine reports them.
        /// </summary>
        Connected = ECGConnected,
        FoundLuminaire = ECGConnected,
        Disconnected = ECGNotConnected,
        ECGMatched = ValidationSuccess,
        ECGMatching = ECGNotMatching,
        DeviceProtected = DeviceProtectedReworkNotSelected,
        ResponseTimedOut = ECGResponseTimeOut,
        LuminaireDescriptionMappingFailed = MapLuminaireConfigurationFailed,
        ResetMonitoringDataErrorCounterIsSuccees = ResetFailureCounterIsSuccess,
        FailedToResetMonitoringDataErrorCounter = ResetFailureCounterIsFailed,
        NFCContentNotSync = NFCContentNotSynchronized
    }
}
