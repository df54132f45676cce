namespace Syrovio.Tuner4TRONIC.VM.DialogViewModel
{
    /// <summary>
    /// Defines the MessageBoxResultType.
    /// </summary>
    public enum MessageBoxResultType
    {
        /// <summary>
        /// Defines the None.
        /// </summary>
        None,

        /// <summary>
        /// Defines the Retry.
        /// </summary>
        Retry,

        /// <summary>
        /// Defines the Cancel.
        /// </summary>
        Cancel,

        /// <summary>
        /// Defines the Ok.
        /// </summary>
        Ok
    }
}
