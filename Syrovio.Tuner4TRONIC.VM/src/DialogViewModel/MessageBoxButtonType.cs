namespace Syrovio.Tuner4TRONIC.VM.DialogViewModel
{
    /// <summary>
    /// Defines the MessageBoxButtonType.
    /// </summary>
    public enum MessageBoxButtonType
    {
        /// <summary>
        /// Defines the Cancel.
        /// </summary>
        Cancel,

        /// <summary>
        /// Defines the RetryCancel.
        /// </summary>
        RetryCancel,

        /// <summary>
        /// Defines the Ok.
        /// </summary>
        Ok,

        /// <summary>
        /// Defines the OkCancel.
        /// </summary>
        OkCancel,

        YesNo,

        /// <summary>
        /// Defines the None.
        /// </summary>
        None
    }
}
