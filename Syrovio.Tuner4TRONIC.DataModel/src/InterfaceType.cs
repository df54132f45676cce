/*
 * Serializes the programming interface enum as the element's text and the RF password index as its
 * RFPwdIndex attribute.
 */
using System.Xml.Serialization;
using Syrovio.Tuner4TRONIC.Common;

namespace Syrovio.Tuner4TRONIC.DataModel
{
    [System.Serializable]
    public class InterfaceType
    {
        [XmlText]
        public ApplicationConstants.ProgInterfaceType ProgrammingInterface { get; set; }

        [XmlAttribute("RFPwdIndex")]
        public string RFPasswordIndex { get; set; }
    }
}
