namespace Syrovio.Tuner4TRONIC.DataModel
{
    using System;
    using System.Collections.Generic;
    using System.Xml.Serialization;

    /// <summary>
    /// A DALI command sequence run before ("pre") or after ("post") programming.
    /// </summary>
    [Serializable]
    public class DaliCommandSet
    {
        /// <summary>
        /// Gets or sets when the sequence runs: "pre" or "post".
        /// </summary>
        [XmlAttribute]
        public string Order { get; set; }

        /// <summary>
        /// Gets or sets the steps of the sequence - "Command".
        /// </summary>
        [XmlElement("Command")]
        public List<DaliCommandItem> DaliCommandSequence { get; set; }
    }
}
