using System.Collections.Generic;
using System.Xml.Serialization;
using Syrovio.Tuner4TRONIC.Common;

namespace Syrovio.Tuner4TRONIC.DataModel
{
    /// <summary>
    /// Batch programming results grouped by ECG metadata for XML output.
    /// </summary>
    public class LuminaireResults
    {
        [XmlAttribute("Max")]
        public long MaxValue { get; set; }

        [XmlElement("ECGMetadata")]
        public List<ECGMetadata> ECGMetadataCollection { get; set; }

        // Representing a Metadata of Group Entity (i.e. ECG Parent Node)
        public class ECGMetadata
        {
            // GTIN is a metadata information of ECG
            [XmlAttribute]
            public ulong GTIN { get; set; }

            // HW Version is a metadata information of ECG
            [XmlAttribute]
            public float HWMajor { get; set; }

            // FW Version is a metadata information of ECG
            [XmlAttribute]
            public float FWMajor { get; set; }

            [XmlAttribute]
            public int ModelID { get; set; }

            /// <summary>
            /// This has no Xml attribute, so it is written as an element; it decides what GTIN_NAED
            /// shows.
            /// </summary>
            public ApplicationConstants.ProgInterfaceType InterfaceType { get; set; }

            /// <summary>
            /// Has only a getter, so XmlSerializer does not write it.
            /// </summary>
            public string GTIN_NAED
            {
                get
                {
                    // For NAED interfaces the model ID is shown instead of the GTIN.
                    if (InterfaceType == ApplicationConstants.ProgInterfaceType.NAED)
                    {
                        return ModelID.ToString();
                    }

                    return GTIN.ToString();
                }
            }

            // Represent the Entity of ECG internally children here is ECG's
            [XmlElement]
            public List<ECG> EcgInfo { get; set; }
        }

        // Represent the Entity of ECG internally
        public class ECG
        {
            // Serial Number of each ECG is a metadata information of ECG
            [XmlAttribute]
            public ulong SN { get; set; }

            [XmlAttribute]
            public string Result { get; set; }

            /// <summary>
            /// GroupID ties an ECG result to its programming group.
            /// </summary>
            [XmlAttribute]
            public System.Guid GroupID { get; set; }
        }
    }
}
