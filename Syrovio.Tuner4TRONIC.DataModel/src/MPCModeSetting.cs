using System;
using System.Xml.Serialization;

namespace Syrovio.Tuner4TRONIC.DataModel
{
    [Serializable]
    public class MPCModeSetting
    {
        /// <summary>
        /// A reference and its value, both stored as text.
        /// </summary>
        [XmlAttribute]
        public string Ref { get; set; }

        [XmlAttribute]
        public string Value { get; set; }

        /// <summary>
        /// Gets or sets the referenced property name (the Ref attribute).
        /// </summary>
        [XmlIgnore]
        public string PropertyPgmName
        {
            get { return this.Ref; }
            set { this.Ref = value; }
        }

        /// <summary>
        /// Gets the referenced property name (the Ref attribute).
        /// </summary>
        [XmlIgnore]
        public string PgmName
        {
            get { return this.Ref; }
        }
    }
}
