using System.Collections.Generic;
using System.Xml.Serialization;

namespace Syrovio.Tuner4TRONIC.DataModel
{
    /// <summary>
    /// Luminaire information data class
    /// </summary>
    [System.Serializable]
    public class LuminaireInfoData
    {
        /// <summary>
        /// Gets or sets the program name
        /// </summary>
        [XmlAttribute]
        public string PgmName { get; set; }

        /// <summary>
        /// Gets or sets the Total bytes
        /// </summary>
        [XmlAttribute]
        public int TotalBytes { get; set; }

        /// <summary>
        /// Gets or sets the Property
        /// </summary>
        [XmlElement("Property")]
        public List<MPCProperty> PropertyList
        {
            // Properties appear as repeated Property child elements directly under this element.
            get; set;
        }
    }
}
