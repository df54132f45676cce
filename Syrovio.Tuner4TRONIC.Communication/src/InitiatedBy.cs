namespace Syrovio.Tuner4TRONIC.Communication
{
    /// <summary>
    /// Who ended an operation; passed to StopProgramming and StopScanning.
    /// </summary>
    public enum InitiatedBy
    {
        User,
        Programmer,
        ECG,

        /// <summary>
        /// The program itself, e.g. when a command stream export timed out.
        /// </summary>
        System,

        /// <summary>
        /// The tool's own abort of a programming run.
        /// </summary>
        Tool
    }
}
