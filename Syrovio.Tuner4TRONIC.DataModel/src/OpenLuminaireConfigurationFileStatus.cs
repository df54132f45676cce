namespace Syrovio.Tuner4TRONIC.DataModel
{
    /// <summary>
    /// LuminaireConfiguration file status after open operation
    /// </summary>
    public enum OpenLuminaireConfigurationFileStatus
    {
        /// <summary>
        /// Successfully opened LuminaireConfiguration file.
        /// </summary>
        Success,

        /// <summary>
        /// Failed to open LuminaireConfiguration file.
        /// </summary>
        Failed,

        /// <summary>
        /// The version of the file is unknown.
        /// Not supported, hence cannot open.
        /// </summary>
        UnknownVersion
    }
}
