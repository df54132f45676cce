namespace Syrovio.Tuner4TRONIC.VM
{
    /// <summary>
    /// Defines the ConfigurationType.
    /// </summary>
    public enum ConfigurationType
    {
        /// <summary>
        /// Defines the NewFromFile.
        /// </summary>
        NewFromFile,

        /// <summary>
        /// Defines the NewFromLuminaire.
        /// </summary>
        NewFromLuminaire,

        /// <summary>
        /// Defines the NewFromProduction.
        /// </summary>
        NewFromProduction,

        /// <summary>
        /// Defines the Info.
        /// </summary>
        Info,

        /// <summary>
        /// Defines the NewFromUnsaved.
        /// </summary>
        NewFromUnsaved
    }
}
