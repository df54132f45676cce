namespace Syrovio.Tuner4TRONIC.VM
{
    using System;
    using Syrovio.Tuner4TRONIC.DataModel;

    /// <summary>
    /// An <see cref="LuminaireProductionConfigurationEventArgs"/> has the LuminaireDescription containing 
    /// Luminaire Production Configuration values.
    /// </summary>
    public class LuminaireProductionConfigurationEventArgs : System.EventArgs
    {
        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="LuminaireProductionConfigurationEventArgs"/> class.
        /// </summary>
        /// <param name="luminaireProductionConfiguration">The luminaire production configuration.</param>
        /// <param name="luminaireProductionFileName">Name of the luminaire production file.</param>
        public LuminaireProductionConfigurationEventArgs(LuminaireDescription luminaireProductionConfiguration, string luminaireProductionFileName)
        {
            // The production configuration is a LuminaireDescription held by reference, not a
            // separate production type, and it is stored unchecked, so null is possible.
            this.LuminaireProductionConfiguration = luminaireProductionConfiguration;
            // The production file name is passed through without validation. An empty string and
            // null both reach the handler unchanged.
            this.LuminaireProductionFileName = luminaireProductionFileName;
        }

        /// <summary>
        /// Prevents a default instance of the <see cref="LuminaireProductionConfigurationEventArgs"/> class from being created.
        /// </summary>
        private LuminaireProductionConfigurationEventArgs()
        {
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets the luminaire production configuration.
        /// </summary>
        /// <value>
        /// The luminaire production configuration.
        /// </value>
        public LuminaireDescription LuminaireProductionConfiguration { get; set; }

        /// <summary>
        /// Gets or sets the name of the luminaire production file.
        /// </summary>
        /// <value>
        /// The name of the luminaire production file.
        /// </value>
        public string LuminaireProductionFileName { get; set; }        
        #endregion
    }
}
