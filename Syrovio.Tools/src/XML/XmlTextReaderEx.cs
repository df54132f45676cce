using System;
using System.IO;
using System.Xml;
using System.Globalization;

namespace Syrovio.Tools.XML
{
    /// <summary>
    /// Implementiert den SYROVIO XML-Reader, das Gegenstück zum XmlTextWriterEx.
    /// </summary>
    public class XmlTextReaderEx : XmlTextReader
    {
        /// <summary>
        /// Erzeugt einen XmlTextReader, der aus dem stream-Objekt liest.
        /// </summary>
        public XmlTextReaderEx(Stream input) : base(input) { }
        /// <summary>
        /// Erzeugt einen XmlTextReader, der aus dem TextReader liest.
        /// </summary>
        public XmlTextReaderEx(TextReader input) : base(input) { }
        /// <summary>
        /// Erzeugt einen XmlTextReader, der das übergebene XML-Fragment liest.
        /// </summary>
        public XmlTextReaderEx(string xmlFragment, XmlNodeType fragType, XmlParserContext context) : base(xmlFragment, fragType, context) { }
        /// <summary>
        /// Liest das Attribut als Text; fehlt es, erhält value den Vorgabewert.
        /// </summary>
        public void ReadAttrString(string localName, ref string value, string defaultValue)
        {
            string attr = GetAttribute(localName);
            value = (attr != null) ? attr : defaultValue;
        }
        /// <summary>
        /// Liest das Attribut als Ganzzahl; fehlt es oder ist es keine Zahl, erhält value den Vorgabewert.
        /// </summary>
        public void ReadAttrInt(string localName, ref int value, int defaultValue)
        {
            int result;
            value = int.TryParse(GetAttribute(localName), NumberStyles.Integer, CultureInfo.InvariantCulture, out result) ? result : defaultValue;
        }
        /// <summary>
        /// Liest das Attribut als vorzeichenlose Ganzzahl; fehlt es oder ist es keine Zahl, wird der Vorgabewert geliefert.
        /// </summary>
        public uint ReadAttrUInt(string localName, uint defaultValue)
        {
            uint result;
            return uint.TryParse(GetAttribute(localName), NumberStyles.Integer, CultureInfo.InvariantCulture, out result) ? result : defaultValue;
        }
    }
}
