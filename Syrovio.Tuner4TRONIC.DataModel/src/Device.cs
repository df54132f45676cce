namespace Syrovio.Tuner4TRONIC.DataModel
{
    using System;
    using System.Xml.Serialization;

    /// <summary>
    /// One device of a hardware variant in the compatibility table.
    /// </summary>
    [Serializable]
    public class Device
    {
        /// <summary>
        /// Gets or sets the GTIN.
        /// </summary>
        [XmlAttribute]
        public string GTIN { get; set; }

        /// <summary>
        /// Gets or sets the firmware major version.
        /// </summary>
        [XmlAttribute]
        public string FW_Major { get; set; }

        /// <summary>
        /// Gets or sets the hardware major version.
        /// </summary>
        [XmlAttribute]
        public string HW_Major { get; set; }

        /// <summary>
        /// Gets or sets the basic code.
        /// </summary>
        [XmlAttribute]
        public string BasicCode { get; set; }
    }
}
