namespace Syrovio.Tuner4TRONIC.VM
{
    /// <summary>
    /// Defines the <see cref="DeviceProtectionDialogResult" />.
    /// </summary>
    internal enum DeviceProtectionDialogResult
    {
        /// <summary>
        /// Defines the None.
        /// </summary>
        None,

        /// <summary>
        /// Defines the Cancel.
        /// </summary>
        Cancel,

        /// <summary>
        /// Defines the ContinueAnyways.
        /// </summary>
        ContinueAnyways,
    }
}
