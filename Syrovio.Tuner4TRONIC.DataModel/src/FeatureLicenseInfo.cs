using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Syrovio.Tuner4TRONIC.DataModel
{
    /// <summary>
    /// Deserialized from XML with a root element named Features; each Feature element becomes one
    /// list entry.
    /// </summary>
    [Serializable]
    [XmlRoot(ElementName = "Features")]
    public class FeatureLicenseInfo
    {
        /// <summary>
        /// List of parameters associated with a license
        /// </summary>
        [XmlElement("Feature")]
        public List<FeatureLicenseDetails> FeatureLicenseDetails
        {
            get;
            set;
        }
    }
}
