namespace Syrovio.Tuner4TRONIC.DataModel
{
    using System;
    using System.Collections.Generic;
    using System.Xml.Serialization;

    /// <summary>
    /// OEM Resources
    /// </summary>
    [Serializable]
    [XmlRoot("ResourceStrings")]
    public class OEMResources
    {
        /// <summary>
        /// Gets or sets the OEM strings.
        /// </summary>
        /// <value>
        /// The OEM strings.
        /// </value>
        [XmlElement("Data")]
        public List<OEMResourceData> ListOfOEMStrings { get; set; }
    }

    /// <summary>
    /// OEM Resource Data
    /// </summary>
    [Serializable]
    [XmlRoot("Data")]
    public class OEMResourceData
    {
        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>
        /// The name.
        /// </value>
        [XmlAttribute]
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the value.
        /// </summary>
        /// <value>
        /// The value.
        /// </value>
        [XmlAttribute]
        public string Value { get; set; }
    }
}
