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
    }
}
