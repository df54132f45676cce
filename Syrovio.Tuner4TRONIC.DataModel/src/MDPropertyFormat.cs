namespace Syrovio.Tuner4TRONIC.DataModel
{
    using System;
    using System.Xml.Serialization;

    /// <summary>
    /// Format of a monitoring data property.
    /// </summary>
    [Serializable]
    public class MDPropertyFormat
    {
        /// <summary>
        /// Gets or sets the scale - "Scale".
        /// </summary>
        [XmlElement]
        public MDScale Scale { get; set; }
    }

    /// <summary>
    /// Scale of a monitoring data property, with the raw value that means "not available".
    /// </summary>
    [Serializable]
    public class MDScale : MPCScale
    {
        /// <summary>
        /// Gets or sets the raw value that means the data is not available - "NotAvailable".
        /// </summary>
        [XmlAttribute]
        public string NotAvailable { get; set; }
    }
}
