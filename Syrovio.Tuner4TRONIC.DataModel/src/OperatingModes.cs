namespace Syrovio.Tuner4TRONIC.DataModel
{
    using System.Collections.Generic;
    using System.Xml.Serialization;
    using System.Diagnostics.CodeAnalysis;

    /// <summary>
    /// Maps a mode set to XML. The two flags are written as attributes and each mode as a repeated
    /// "Mode" element. With IsNullable set, a null list is written as an xsi:nil element.
    /// </summary>
    public class OperatingModes
    {
        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="OperatingModes"/> is programming.
        /// </summary>
        /// <value>
        ///   <c>true</c> if programming; otherwise, <c>false</c>.
        /// </value>
        [XmlAttribute]
        public bool Programming { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether programming is locked.
        /// </summary>
        /// <value>
        ///   <c>true</c> if programming is locked; otherwise, <c>false</c>.
        /// </value>
        [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1650:ElementDocumentationMustBeSpelledCorrectly",
            Justification = "Reviewed.")]
        [XmlAttribute]
        public bool LockProgramming { get; set; }

        /// <summary>
        /// Gets or sets the operating modes list
        /// </summary>
        /// <value>The operating modes list</value>
        [XmlElement("Mode", IsNullable = true)]
        public List<MPCMode> OperatingModesList { get; set; }
    }
}
