/*
 * Maps the XML root ECGDescriptions to one ECGDescriptionCollection; XmlSerializer fills it
 * through Add, so AddECG's rules apply on read.
 */
#region Using directives
using System.Xml.Serialization;
#endregion

namespace Syrovio.Tuner4TRONIC.DataModel
{
    /// <summary>
    /// 
    /// </summary>
    [XmlRoot(ElementName = "ECGDescriptions", IsNullable = false)]
    [System.Serializable]
    public class ECGDescriptions
    {
 
        [XmlElement(ElementName = "ECGDescription", Type = typeof(ECGDescription))]
        public ECGDescriptionCollection ECGDescriptionsCollection { get; set; }
    }
}
