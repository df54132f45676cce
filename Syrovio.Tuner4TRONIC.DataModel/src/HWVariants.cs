/*
 * Groups Device elements under a hardware variant named by its Type attribute, and each Device
 * child becomes one list entry.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Syrovio.Tuner4TRONIC.DataModel
{
    [System.Serializable]
    public class HWVariants
    {
        [XmlAttribute("Type")]
        public string HWVariantsType { get; set; }

        [XmlElement("Device")]
        public List<Device> ListofDevice { get; set; }
    }
}
