namespace Syrovio.Tuner4TRONIC.DataModel
{
    using System;
    using System.Collections.Generic;
    using System.Xml.Serialization;

    /// <summary>
    /// The DALI settings block of an ECG description. Its properties are handled like those of a
    /// sub device; DaliPropertyList holds the DALI properties of older description files.
    /// </summary>
    [Serializable]
    public class DaliProperties : SubDevice
    {
        /// <summary>
        /// Gets or sets the DALI device type - "DeviceType".
        /// </summary>
        [XmlAttribute("DeviceType")]
        public string DaliDeviceType { get; set; }

        /// <summary>
        /// Gets or sets the DALI properties of older description files - "DaliProperty".
        /// </summary>
        [XmlElement("DaliProperty")]
        public List<MPCProperty> DaliPropertyList { get; set; }
    }
}
