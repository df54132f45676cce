namespace Syrovio.Tuner4TRONIC.DataModel
{
    using System;
    using System.Xml.Serialization;

    /// <summary>
    /// Class LangString
    /// </summary>
    [Serializable]
    public class LangString
    {
        /// <summary>
        /// Gets or sets the lang.
        /// </summary>
        /// <value>The lang.</value>
        //PRQA S 1063 2
        [XmlAttribute("lang")]
        public string Lang { get; set; }

        /// <summary>
        /// Gets or sets the value.
        /// </summary>
        /// <value>The value.</value>
        //PRQA S 1063 2
        [XmlText]
        public string Value { get; set; }
    }
}
