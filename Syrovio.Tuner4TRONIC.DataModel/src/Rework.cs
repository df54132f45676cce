using System.Xml.Serialization;

namespace Syrovio.Tuner4TRONIC.DataModel
{
    /// <summary>
    ///  Rework class.
    /// </summary>
    [System.Serializable]
    public class Rework
    {
        /// <summary>
        /// Gets or sets the code - "code".
        /// </summary>
        [XmlAttribute("code")]
        public string Code { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the rework is "selected" for rework or not.
        /// </summary>
        [XmlAttribute("selected")]
        public bool Selected { get; set; }
    }
}
