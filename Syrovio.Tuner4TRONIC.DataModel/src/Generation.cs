using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Syrovio.Tuner4TRONIC.DataModel
{
    [Serializable]
    public class Generation
    {
        /// <summary>
        /// Generation Name Property
        /// </summary>
        [XmlAttribute("Name")]
        public string GenerationName { get; set; }
        /// <summary>
        /// HwVariants list in particular Generation
        /// </summary>
        [XmlElement("HwVariants")]
        public List<HWVariants> ListofHWVariants { get; set; }

    }
}
