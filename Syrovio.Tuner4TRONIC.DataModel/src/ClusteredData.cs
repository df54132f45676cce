using System.Collections.Generic;
using System.Xml.Serialization;

namespace Syrovio.Tuner4TRONIC.DataModel
{
    /// <summary>
    /// Class for Clustered Data
    /// </summary>
    [System.Serializable]
    public class ClusteredData
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ClusteredData"/> class.
        /// </summary>
        public ClusteredData()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ClusteredData"/> class.
        /// </summary>
        /// <param name="pgmName">Gets the program name</param>
        public ClusteredData(string pgmName)
        {
            // The parameterless constructor above is kept because XmlSerializer needs it to create
            // instances when reading.
            this.PgmName = pgmName;
        }

        /// <summary>
        /// Gets or sets program name
        /// </summary>
        [XmlAttribute]
        public string PgmName { get; set; }

        /// <summary>
        /// Gets or sets List of MDProperty
        /// </summary>
        [XmlElement("Property")]
        public List<MDProperty> PropertyList
        {
            get; set;
        }
    }
}
