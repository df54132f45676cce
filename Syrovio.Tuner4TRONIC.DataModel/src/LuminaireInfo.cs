using System.Collections.Generic;
using System.Xml.Serialization;

namespace Syrovio.Tuner4TRONIC.DataModel
{
    /// <summary>
    /// Luminaire information class
    /// </summary>
    [System.Serializable]
    public class LuminaireInfo
    {
        /// <summary>
        /// Gets or sets the lumiaire information
        /// </summary>
        [XmlElement("LuminaireInfoData")]
        public List<LuminaireInfoData> ListOfLuminaireInfoData
        {
            // Each LuminaireInfoData is written as a repeated child element with no wrapper
            // element.
            get; set;
        }
    }
}
