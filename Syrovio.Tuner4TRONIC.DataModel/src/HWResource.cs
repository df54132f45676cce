/*
 * Describes one hardware resource read from the XML attributes Uses, Prio and Text, plus three
 * runtime-only properties that XmlIgnore keeps out of serialization.
 */
using System.Xml.Serialization;

namespace Syrovio.Tuner4TRONIC.DataModel
{
    [System.Serializable]
    public class HWResource
    {
        [XmlAttribute("Uses")]
        public string Uses { get; set; }

        [XmlAttribute("Prio")]
        public int Priority { get; set; }

        [XmlAttribute("Text")]
        public string Text { get; set; }

        [XmlIgnore]
        public string SubdeviceName { get; set; }

        [XmlIgnore]
        public bool PortUsageValue { get; set; }

        [XmlIgnore]
        public bool IsPortUsageValueModifiedbyHigherPriority { get; set; }
    }
}
