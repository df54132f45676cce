namespace Syrovio.Tuner4TRONIC.Communication
{
    /// <summary>
    /// Sequence result codes in which Ok is 0 and the remaining members follow as 1 to 5.
    /// </summary>
    public enum TypeSequenceResult
    {
        Ok = 0,
        UnknownError,
        NoDaliVoltage,
        NoBusAccess,
        Blocked,
        Timeout,
    }
}
