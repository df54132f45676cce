namespace Syrovio.Tuner4TRONIC.BL
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    
    /// <summary>
    /// Defines MapConfigurationStatus Class.
    /// </summary>
    [SuppressMessage(
        "StyleCop.CSharp.MaintainabilityRules",
        "*",
        Justification = "Reviewed. Events is related to mapping configuration.")]
    public class MapConfigurationStatus : EventArgs
    {
        /// <summary>
        /// Gets or sets MapConfigurationStatus of luminaire.
        /// </summary>
        public MappingConfigurationStatus MapLuminaireConfigurationStatus { get; set; }
        
        /// <summary>
        /// Gets or sets Mapping Configuration Failed Details of luminaire.
        /// </summary>
        public Dictionary<string, string> MapConfigurationFailedDetails { get; set; }
    }
}
