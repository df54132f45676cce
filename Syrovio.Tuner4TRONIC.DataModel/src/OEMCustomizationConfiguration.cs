namespace Syrovio.Tuner4TRONIC.DataModel
{
    using System;
    using System.Xml.Serialization;

    /// <summary>
    /// OEM Customization Configuration
    /// </summary>
    [Serializable]
    [XmlRoot("OEM")]
    public class OEMCustomizationConfiguration
    {
        /// <summary>
        /// Gets or sets a value indicating whether [is OEM customization supported].
        /// </summary>
        /// <value>
        /// <c>true</c> if [is OEM customization supported]; otherwise, <c>false</c>.
        /// </value>
        [XmlElement]
        public string IsOEMCustomizationSupported { get; set; }

        /// <summary>
        /// Gets or sets the OEM logo.
        /// </summary>
        /// <value>
        /// The OEM logo.
        /// </value>
        [XmlElement]
        public string OEMLogo { get; set; }

        /// <summary>
        /// Gets or sets the OEM resources.
        /// </summary>
        /// <value>
        /// The OEM resources.
        /// </value>
        [XmlElement]
        public string OEMResources { get; set; }

        /// <summary>
        /// Gets or sets the OEM Development icon.
        /// </summary>
        /// <value>
        /// The OEM Development icon.
        /// </value>
        [XmlElement]
        public string OEMDevelopmentIcon { get; set; }

        /// <summary>
        /// Gets or sets the OEM Production icon.
        /// </summary>
        /// <value>
        /// The OEM Production icon.
        /// </value>
        [XmlElement]
        public string OEMProductionIcon { get; set; }
    }
}
