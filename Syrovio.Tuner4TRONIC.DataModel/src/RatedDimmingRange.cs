namespace Syrovio.Tuner4TRONIC.DataModel
{
    using System;
    using System.Xml.Serialization;

    /// <summary>
    /// Rated Dimming Range
    /// </summary>
    [Serializable]
    public class RatedDimmingRange
    {
        /// <summary>
        /// Gets or sets the minimum.
        /// </summary>
        /// <value>
        /// The minimum.
        /// </value>
        [XmlAttribute("Min")]
        public double Min { get; set; }

        /// <summary>
        /// Gets or sets the maximum.
        /// </summary>
        /// <value>
        /// The maximum.
        /// </value>
        [XmlAttribute("Max")]
        public double Max { get; set; }
    }
}
