namespace Syrovio.Tuner4TRONIC.DataModel
{
    using System;
    using System.Xml.Serialization;

    /// <summary>
    /// Device compatibility table: the families with their generations, hardware variants and devices.
    /// </summary>
    [Serializable]
    [XmlRoot(ElementName = "ECGCompatibility")]
    public class ECGCompatibility
    {
        /// <summary>
        /// Gets or sets the families.
        /// </summary>
        [XmlElement("Families")]
        public Families Families { get; set; }
    }
}
