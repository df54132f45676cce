namespace Syrovio.Tuner4TRONIC.DataModel
{
    using System;
    using System.Xml.Serialization;

    /// <summary>
    /// Configuration ID of a luminaire configuration and whether it is programmed.
    /// </summary>
    [Serializable]
    public class ConfigID
    {
        /// <summary>
        /// Gets or sets the ID.
        /// </summary>
        [XmlAttribute]
        public string ID { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the ID is programmed.
        /// </summary>
        [XmlAttribute]
        public bool IsProgramming { get; set; }
    }
}
