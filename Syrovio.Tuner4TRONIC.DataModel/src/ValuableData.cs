namespace Syrovio.Tuner4TRONIC.DataModel
{
    using System;
    using System.Collections.Generic;
    using System.Xml.Serialization;

    /// <summary>
    /// Class ValuableData.
    /// </summary>
    [Serializable]
    [XmlRoot]
    public class ValuableData
    {
        /// <summary>
        /// Gets or sets the clustered data list.
        /// </summary>
        /// <value>The clustered data list.</value>
        [XmlElement("ClusteredData")]
        public List<ClusteredData> ClusteredDataList { get; set; }

        /// <summary>
        /// Gets or sets the serial number.
        /// </summary>
        /// <value>The serial number.</value>
        [XmlIgnore]
        public string SerialNumber { get; set; }

        /// <summary>
        /// Gets or sets the Version.
        /// </summary>
        /// <value>The Version.</value>
        [XmlAttribute]
        public decimal Version { get; set; }
    }
}
