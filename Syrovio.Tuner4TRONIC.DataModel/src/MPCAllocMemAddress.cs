using System.Xml.Serialization;


namespace Syrovio.Tuner4TRONIC.DataModel
{
    /// <summary>
    /// MPC Alloc Mem Address information
    /// </summary>
    [System.Serializable]
    public class MPCAllocMemAddress
    {
        /// <summary>
        /// Gets or sets the bank.
        /// </summary>
        /// <value>
        /// The bank.
        /// </value>
        [XmlAttribute]
        public byte Bank { get; set; }
        /// <summary>
        /// Gets or sets the bit field.
        /// </summary>
        /// <value>
        /// The bit field.
        /// </value>
        [XmlAttribute("Bit")]
        public byte BitField { get; set; }

        /// <summary>
        /// Gets or sets the byte field.
        /// </summary>
        /// <value>
        /// The byte field.
        /// </value>
        [XmlAttribute("Byte")]
        public short ByteField { get; set; }
    }
}
