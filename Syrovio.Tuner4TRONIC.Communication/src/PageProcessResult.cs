namespace Syrovio.Tuner4TRONIC.Communication
{
    /// <summary>
    /// Result of processing one MPC page, from support and password checks to completion or
    /// failure.
    /// </summary>
    public enum PageProcessResult
    {
        NotSupported,
        Completed,
        CompletedWithoutVerify,
        Failed,
        PasswordMatching,
        PasswordMismatch,
        PasswordTimeLock,
        DeviceProtected,
        DeviceNotProtected,
        NFCECGPowerIsON,
        UpdateSubdevicesComplete,
        UpdateDaliPropertiesComplete,
        UpdatePasswordComplete,
        ECGReadyForDataTransfer,
        ProgrammingAllowed,
        ProgrammingCompleteConfirmed,
        PermissionNotSufficient,
        ECGResponseTimeOut,

        /// <summary>
        /// Other names the parameter read results go by: a read that failed, and a requested
        /// property that the description does not hold.
        /// </summary>
        CRCFailure = Failed,
        ValidationFailure = NotSupported,
    }
}
