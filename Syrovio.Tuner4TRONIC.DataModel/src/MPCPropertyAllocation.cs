using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;
using Syrovio.Tuner4TRONIC.Common;

namespace Syrovio.Tuner4TRONIC.DataModel
{
    /// <summary>
    /// Property allocation class
    /// </summary>
    [System.Serializable]
    [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1650:ElementDocumentationMustBeSpelledCorrectly", Justification = "Reviewed.")]
    public class MPCPropertyAllocation
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MPCPropertyAllocation" /> class.
        /// </summary>
        public MPCPropertyAllocation()
        {
            // the native value will be used for all propertys
            // on load of the MPC file -> as if all are 'true'
            this.NetworkByteOrder = true;
        }

        /// <summary>
        /// Gets or sets the interface name - "Name".
        /// </summary>
        [XmlAttribute]
        public ApplicationConstants.ProgInterfaceType Interface { get; set; }

        /// <summary>
        /// Gets or sets the RFPasswordIndex - "RFPasswordIndex".
        /// </summary>
        [XmlAttribute("RFPwdIndex")]
        public string RFPasswordIndex { get; set; }

        /// <summary>
        /// Gets or sets the Instance value - "instance".
        /// </summary>
        [XmlAttribute]
        public int Instance { get; set; }

        /// <summary>
        /// Gets or sets the Memory Address detail of the Allocation - "MemAddress".
        /// </summary>
        [XmlElement]
        public MPCAllocMemAddress MemAddress { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the  program generates messages in network byte order.
        /// True: program generates messages in network byte order. 
        /// False: program generates messages in little-endian order.
        /// Default value: True, If nothing is specified - "NetworkByteOrder".
        /// </summary>
        [XmlAttribute]
        public bool NetworkByteOrder { get; set; }

        /// <summary>
        /// Gets or sets the Size under Allocation - "Size".
        /// </summary>
        [XmlElement]
        public MPCAllocSize Size { get; set; }

        /// <summary>
        /// Gets or sets the class name -"Name".
        /// </summary>
        [XmlElement]
        public MPCAllocClass Class { get; set; }
    }
}
