namespace Syrovio.Tuner4TRONIC.DataModel
{
    /// <summary>
    /// One operating (dimming) mode as offered by the dimming mode feature.
    /// </summary>
    /// <typeparam name="TValue">Type of the mode name.</typeparam>
    /// <typeparam name="TSettings">Type of the mode settings.</typeparam>
    /// <typeparam name="TModules">Type of the mode modules.</typeparam>
    /// <typeparam name="TIsDependent">Type of the dependent properties flag.</typeparam>
    /// <typeparam name="TSubDevices">Type of the sub-device names of the settings.</typeparam>
    public class CustomDimmingModes<TValue, TSettings, TModules, TIsDependent, TSubDevices>
    {
        /// <summary>
        /// Initializes a new instance of the CustomDimmingModes class.
        /// </summary>
        public CustomDimmingModes(TValue value, TSettings settings, TModules modules, TIsDependent isDependentPropertiesExistingInSubdevice, TSubDevices subDevices)
        {
            this.Value = value;
            this.Settings = settings;
            this.Modules = modules;
            this.IsDependentPropertiesExistingInSubdevice = isDependentPropertiesExistingInSubdevice;
            this.SubDevices = subDevices;
        }

        /// <summary>
        /// Gets or sets the mode name.
        /// </summary>
        public TValue Value { get; set; }

        /// <summary>
        /// Gets or sets the settings of the mode.
        /// </summary>
        public TSettings Settings { get; set; }

        /// <summary>
        /// Gets or sets the modules of the mode.
        /// </summary>
        public TModules Modules { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether all properties of the settings exist in the sub-devices.
        /// </summary>
        public TIsDependent IsDependentPropertiesExistingInSubdevice { get; set; }

        /// <summary>
        /// Gets or sets the names of the sub-devices holding the settings.
        /// </summary>
        public TSubDevices SubDevices { get; set; }
    }
}
