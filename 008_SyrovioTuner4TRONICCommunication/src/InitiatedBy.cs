namespace Syrovio.Tuner4TRONIC.Communication
{
    /// <summary>
    /// Who ended an operation; passed to StopProgramming and StopScanning.
    /// </summary>
    public enum InitiatedBy
    {
        User,
        Programmer,
        ECG
    }
}
