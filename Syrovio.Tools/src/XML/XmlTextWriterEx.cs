using System;
using System.IO;
using System.Xml;
using System.Text;

namespace Syrovio.Tools.XML
{
    /// <summary>
    /// Implementiert den SYROVIO XML-Writer.
    /// <br><i><b>Version:</b>  19.05.2010</i></br>
    /// </summary>
    public class XmlTextWriterEx : XmlTextWriter
    {
        /// <summary>
        /// Erzeugt einen XmlTextWriter der auf das stream-Objekt<br />
        /// schreibt und einen vormals angegebenen Encoding verwendet.
        /// <br><i><b>Version:</b>  19.05.2010</i></br>
        /// </summary>
        public XmlTextWriterEx(TextWriter tw) : base(tw) { }
        /// <summary>
        /// Erzeugt einen XmlTextWriter der auf das stream-Objekt<br />
        /// schreibt und einen vom encoding-Objekt abhängigen Codierung verwendet.
        /// Ist das encoding-Objekt gleich null, wird die UTF-8-Codierung verwendet<br />
        /// <br><i><b>Version:</b>  19.05.2010</i></br>
        /// </summary>
        public XmlTextWriterEx(Stream w, Encoding encoding) : base(w, encoding) { }
        /// <summary>
        /// Erzeugt einen XmlTextWriter der auf die unter<br />
        /// dem Dateinamen angegebeben Datei schreibt.<br />
        /// Dabei wird die Kodierung is encoding verwendet.<br />
        /// Ist dieser null, wird die UTF-8-Kodierung verwendet<br />
        /// <br><i><b>Version:</b>  19.05.2010</i></br>
        /// </summary>
        public XmlTextWriterEx(string filename, Encoding encoding) : base(filename, encoding) { }
        /// <summary>
        /// Schreibt den boolschen Wert in das String-Format und fügt das Attribut in das Tag ein.
        /// Dabei wird die SYROVIO-XML-Namenskonvention benutzt.
        /// <br><i><b>Version:</b>  19.05.2010</i></br>
        /// </summary>
        public void WriteAttrBool(String localName, bool value)
        {
            // Always lowercase "true"/"false", independent of culture.
            WriteAttributeString(localName, (value) ? "true" : "false");
        }
        /// <summary>
        /// Schreibt das byteArray-Format in das BinHex-Format und fügt das Element in ein Tag ein.
        /// Dabei wird die SYROVIO-XML-Namenskonvention benutzt.
        /// <br><i><b>Version:</b>  19.05.2010</i></br>
        /// </summary>
        public void WriteAttrByteArray(String localName, byte[] parByteArray)
        {
            // A null array writes nothing at all, not even the element. An empty array writes an
            // element holding only the four length bytes.
            if (parByteArray != null)
            {
                // One-byte buffer, so each length byte goes through WriteBinHex on its own.
                byte[] byteToSave = new byte[1];
                int longLength = parByteArray.GetLength(0);
                // This writes a child element named localName, not an attribute. It must be called
                // while an element is open.
                WriteStartElement(localName);
                //Array Laenge zeichnen
                for (int n = 0; n < 4; n++)
                {
                    // Length is written low byte first in four bytes. Example: 300 = 0x12C gives
                    // the bytes 2C 01 00 00. A reader must take the first 8 hex characters as the
                    // length.
                    byteToSave[0] = (byte)(longLength >> (n * 8));
                    this.WriteBinHex(byteToSave, 0, 1);
                }
                //Array schreiben
                if (parByteArray.Length > 0)
                {
                    // The data bytes follow directly after the length, in the same element text.
                    this.WriteBinHex(parByteArray, 0, parByteArray.Length);
                }
                WriteEndElement();
            }
        }
        /// <summary>
        /// Schreibt das DateTime-Format in das String-Format und fügt das Attribut in ein Tag ein.
        /// Dabei wird die SYROVIO-XML-Namenskonvention benutzt.
        /// <br><i><b>Version:</b>  19.05.2010</i></br>
        /// </summary>
        public void WriteAttrDateTime(String localName, DateTime value)
        {
            // DateTime.ToString() uses the current culture, so the text differs between machines
            // with different settings.
            WriteAttributeString(localName, value.ToString());
        }
        /// <summary>
        /// Schreibt das Object-Format in das String-Format und fügt das Attribut in ein Tag ein.
        /// Dabei wird die SYROVIO-XML-Namenskonvention benutzt.
        /// <br><i><b>Version:</b>  19.05.2010</i></br>
        /// </summary>
        public void WriteAttrObject(string localName, object value)
        {
            // A null value leaves the attribute out entirely.
            if (value != null)
            {
                WriteAttributeString(localName, value.ToString());
            }
        }
    }
}
