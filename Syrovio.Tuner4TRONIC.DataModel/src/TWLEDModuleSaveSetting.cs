namespace Syrovio.Tuner4TRONIC.DataModel
{
    /// <summary>
    /// Describes the save settings directory.
    /// </summary>
    public enum TWLEDModuleSaveSetting
    {
        /// <summary>
        /// Save the LED module in the configuration.
        /// </summary>
        SaveInConfiguration,

        /// <summary>
        /// Export the LED module.
        /// </summary>
        Export,

        /// <summary>
        /// Without save location.
        /// </summary>
        Undefined,

        /// <summary>
        /// The reference module keeps the property actions it was read with.
        /// </summary>
        WithPreviewsPropertyValues,

        // Other names: a field file is saved in the configuration, a development file is exported.
        CreateFieldFile = SaveInConfiguration,
        CreateDevelopmentFile = Export,
        NewVersion = WithPreviewsPropertyValues,
        XML = WithPreviewsPropertyValues
    }
}
