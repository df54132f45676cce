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
        Undefined
    }
}
