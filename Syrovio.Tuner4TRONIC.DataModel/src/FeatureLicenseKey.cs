/*
 * Holds the licensed features, serialized under a Licenses root with one Feature element each. It
 * deep-copies itself by writing to XML text and reading that text back into a new instance.
 */
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace Syrovio.Tuner4TRONIC.DataModel
{
    [System.Serializable]
    [System.Xml.Serialization.XmlRoot(ElementName = "Licenses")]
    public class FeatureLicenseKey
    {
        [XmlElement("Feature")]
        public System.Collections.Generic.List<FeatureLicenseDetails> FeatureLicenseDetails { get; set; }

        public FeatureLicenseKey Clone()
        {
            var xmlWritersettings = new XmlWriterSettings
            {
                Indent = true,
                IndentChars = "\t",
                Encoding = Encoding.GetEncoding("ISO-8859-1"),
            };

            XmlSerializerNamespaces xmlNamespaces = new XmlSerializerNamespaces();
            // An empty prefix mapped to an empty namespace stops the serializer adding the default
            // xsi and xsd namespace declarations to the root.
            xmlNamespaces.Add(string.Empty, string.Empty);
            StringBuilder xml = new StringBuilder();
            using (var xmlWriter = XmlWriter.Create(xml, xmlWritersettings))
            {
                XmlSerializer ser = new XmlSerializer(typeof(FeatureLicenseKey));
                ser.Serialize(xmlWriter, this, xmlNamespaces);
            }

            // The copy shares no list or element objects with the source, and only members that
            // XmlSerializer writes survive the round trip.
            XmlSerializer cloner = new XmlSerializer(typeof(FeatureLicenseKey));
            StringReader _stringReader = new StringReader(xml.ToString());
            return (FeatureLicenseKey)cloner.Deserialize(_stringReader);
        }
    }
}
