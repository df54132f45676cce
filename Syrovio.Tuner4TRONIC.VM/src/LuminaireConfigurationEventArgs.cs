namespace Syrovio.Tuner4TRONIC.VM
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using Syrovio.Tuner4TRONIC.DataModel;

    /// <summary>
    /// An <see cref="LuminaireConfigurationEventArgs"/> has the <seealso cref="LuminaireConfiguration"/> containing Luminaire Configuration values.
    /// </summary>
    [SuppressMessage("StyleCop.CSharp.MaintainabilityRules", "*", Justification = "Reviewed.All the Events are in same class.")]
    public class LuminaireConfigurationEventArgs : System.EventArgs
    {
        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="LuminaireConfigurationEventArgs"/> class.
        /// </summary>
        /// <param name="luminaireConfiguration">The luminaire configuration.</param>
        /// <param name="ecgConfigurationCollectionVM">The ecg configuration collection vm.</param>
        /// <param name="luminaireFileName">Name of the luminaire file.</param>
        /// <param name="configType">Type of the config.</param>
        public LuminaireConfigurationEventArgs(LuminaireConfiguration luminaireConfiguration, ECGConfigurationCollectionVM ecgConfigurationCollectionVM, string luminaireFileName, ConfigurationType configType)
        {
            // None of the four values is checked, so any of them may be null. Receivers should
            // test LuminaireConfiguration and ECGConfigurationCollection before using them.
            this.LuminaireConfiguration = luminaireConfiguration;
            // The file name is kept exactly as passed, with no validation or path normalization,
            // so an empty or relative name arrives at the handler unchanged.
            this.LuminaireFileName = luminaireFileName;
            // The view-model collection is shared by reference, so a handler that edits the ECG
            // configurations changes the same instance that the sender holds.
            this.ECGConfigurationCollection = ecgConfigurationCollectionVM;
            // ConfigType lets a single event carry several kinds of configuration, and handlers
            // decide what to do by checking this value.
            this.ConfigType = configType;
        }

        /// <summary>
        /// Prevents a default instance of the <see cref="LuminaireConfigurationEventArgs"/> class from being created.
        /// </summary>
        private LuminaireConfigurationEventArgs()
        {
        }
        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the luminaire configuration.
        /// </summary>
        /// <value>
        /// The luminaire configuration.
        /// </value>
        public LuminaireConfiguration LuminaireConfiguration { get; set; }

        /// <summary>
        /// Gets or sets the ECG configuration collection.
        /// </summary>
        /// <value>
        /// The ECG configuration collection.
        /// </value>
        public ECGConfigurationCollectionVM ECGConfigurationCollection { get; set; }

        /// <summary>
        /// Gets or sets the name of the luminaire file.
        /// </summary>
        /// <value>
        /// The name of the luminaire file.
        /// </value>
        public string LuminaireFileName { get; set; }

        /// <summary>
        /// Gets or sets the type of the configuration.
        /// </summary>
        public ConfigurationType ConfigType { get; set; }

        #endregion
    }
}
