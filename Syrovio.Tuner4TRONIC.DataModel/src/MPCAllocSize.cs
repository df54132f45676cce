using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;


namespace Syrovio.Tuner4TRONIC.DataModel
{
    /// <summary>
    /// MPC Alloc Memory size information
    /// </summary>
    [System.Serializable]
    [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1650:ElementDocumentationMustBeSpelledCorrectly", Justification = "Reviewed.")]
    public class MPCAllocSize
    {
        /// <summary>
        /// Gets or sets the bit count.
        /// </summary>
        /// <value>
        /// The bit count.
        /// </value>
        [XmlAttribute]
        public byte BitCount { get; set; }

        /// <summary>
        /// Gets or sets the byte count.
        /// </summary>
        /// <value>
        /// The byte count.
        /// </value>
        [XmlAttribute]
        public byte ByteCount { get; set; }
    }
}
