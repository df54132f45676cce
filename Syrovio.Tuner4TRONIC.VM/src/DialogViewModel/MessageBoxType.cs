namespace Syrovio.Tuner4TRONIC.VM.DialogViewModel
{
    /// <summary>
    /// Defines the MessageBoxType.
    /// </summary>
    public enum MessageBoxType
    {
        /// <summary>
        /// Defines the Info.
        /// </summary>
        Info,

        /// <summary>
        /// Defines the Warning.
        /// </summary>
        Warning,

        /// <summary>
        /// Defines the Error.
        /// </summary>
        Error,

        /// <summary>
        /// Defines the Fatal.
        /// </summary>
        Fatal
    }
}
