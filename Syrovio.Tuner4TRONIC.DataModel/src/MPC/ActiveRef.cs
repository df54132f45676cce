namespace Syrovio.Tuner4TRONIC.DataModel.MPC
{
    using System;
    using System.Xml.Serialization;

    /// <summary>
    /// Reference of a property to the property whose value is taken from a data source (e.g. the
    /// system date) when the configuration is programmed.
    /// </summary>
    [Serializable]
    public class ActiveRef
    {
        /// <summary>
        /// Gets or sets the programming name of the referenced property - "Ref".
        /// </summary>
        [XmlAttribute]
        public string Ref { get; set; }

        /// <summary>
        /// Gets or sets the display name of the referenced value - "ID".
        /// </summary>
        [XmlAttribute]
        public string ID { get; set; }

        /// <summary>
        /// Gets or sets the data source of the value - "SourceType".
        /// </summary>
        [XmlAttribute]
        public string SourceType { get; set; }
    }
}
