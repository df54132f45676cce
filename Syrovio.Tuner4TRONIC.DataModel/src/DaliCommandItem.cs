namespace Syrovio.Tuner4TRONIC.DataModel
{
    using System;
    using System.Xml.Serialization;

    /// <summary>
    /// One step of a DALI command sequence: a command sent a number of times, or a delay.
    /// </summary>
    [Serializable]
    public class DaliCommandItem
    {
        /// <summary>
        /// Gets or sets the position of the step in the sequence - "Number".
        /// </summary>
        [XmlAttribute("Number")]
        public int CommandNumber { get; set; }

        /// <summary>
        /// Gets or sets the command as hex text - "Command".
        /// </summary>
        [XmlAttribute("Command")]
        public string DaliCommand { get; set; }

        /// <summary>
        /// Gets or sets the AND mask as hex text.
        /// </summary>
        [XmlAttribute]
        public string Bit_And { get; set; }

        /// <summary>
        /// Gets or sets the OR mask as hex text.
        /// </summary>
        [XmlAttribute]
        public string Bit_Or { get; set; }

        /// <summary>
        /// Gets or sets the expected answer as hex text, or "None".
        /// </summary>
        [XmlAttribute]
        public string ExpectedResult { get; set; }

        /// <summary>
        /// Gets or sets how often the command is sent - "Repeat".
        /// </summary>
        [XmlAttribute("Repeat")]
        public int MaxCommandsToBeSent { get; set; }

        /// <summary>
        /// Gets or sets the delay of a delay step.
        /// </summary>
        [XmlAttribute]
        public string Delay { get; set; }
    }
}
