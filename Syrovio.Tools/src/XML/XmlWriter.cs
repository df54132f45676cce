using System;
using System.IO;
using System.Xml;
using System.Text;
using System.Security.Cryptography;
using System.IO.Compression;

namespace Syrovio.Tools.XML
{
    /// <summary>
    /// Implementiert den SYROVIO XML-Writer.
    /// <br><i><b>Version:</b>  19.05.2010</i></br>
    /// </summary>
    public class XmlWriter
    {
        /// <summary>
        /// Null until an Open call succeeds, and null again after Close.
        /// </summary>
        private XmlTextWriterEx xml;
        private GZipStream zipStream;
        private CryptoStream cryptoStream;
        private FileStream fileStream;
        private MemoryStream memoryStream;

        /// <summary>
        /// Standart Konstruktor
        /// <br><i><b>Version:</b>  21.05.2010</i></br>
        /// </summary>
        public XmlWriter() { }

        /// <summary>
        /// Stellt den SYROVIO XML-Writer bereit.
        /// <br><i><b>Version:</b>  19.05.2010</i></br>
        /// </summary>
        public XmlTextWriterEx Xml { get { return xml; } }

        /// <summary>
        /// Öffnet den übergebenen Stream.
        /// <br><i><b>Version:</b>  19.05.2010</i></br>
        /// </summary>
        public void Open(Stream stream)
        {
            // Defaults to UTF-8 encoding.
            Open(stream, Encoding.UTF8);
        }
        /// <summary>
        /// Öffnet den übergebenen Stream.
        /// <br><i><b>Version:</b>  25.01.2011</i></br>
        /// </summary>
        public void Open(Stream stream, Encoding encoding)
        {
            xml = new XmlTextWriterEx(stream, encoding);
            // Output is indented. Readers must therefore tolerate whitespace between elements.
            xml.Formatting = Formatting.Indented;
        }
        /// <summary>
        /// Öffnet die unter FileName angegebene Datei.
        /// <br><i><b>Version:</b>  19.05.2010</i></br>
        /// </summary>
        public void Open(String parFileName, XmlMode parMode, string pw)
        {
            Open(parFileName, parMode, pw, Encoding.UTF8);
        }
        /// <summary>
        /// Öffnet die unter FileName angegebene Datei.
        /// <br><i><b>Version:</b>  19.05.2010</i></br>
        /// </summary>
        public void Open(String parFileName, XmlMode parMode, string pw, Encoding encoding)
        {
            // A null or empty file name opens nothing, so Xml stays null.
            if (parFileName != null && parFileName.Length > 0)
            {
                // FileMode.Create truncates an existing file. FileShare.Read lets other processes
                // read while this one writes.
                fileStream = new FileStream(parFileName, FileMode.Create,
                     FileAccess.ReadWrite, FileShare.Read);
                OpenStream(fileStream, parMode, pw, encoding);
            }
        }
        /// <summary>
        /// Öffnet die unter FileName angegebene Datei.
        /// <br><i><b>Version:</b>  09.06.2010</i></br>
        /// </summary>
        public void OpenInternalMemoryStream(XmlMode parMode, string pw, Encoding encoding)
        {
            // A fresh stream on every call. Its bytes are fetched with
            // InternalMemoryStream2ByteArray.
            memoryStream = new MemoryStream();
            OpenStream(memoryStream, parMode, pw, encoding);
        }
        /// <summary>
        /// Schließt den XML-Writer und den umliegenden Stream.
        /// <br><i><b>Version:</b>  19.05.2010</i></br>
        /// </summary>
        public void Close()
        {
            // Closing the XML writer also closes the gzip, crypto and file or memory streams
            // beneath it. Only then are the gzip footer and the final encrypted block written.
            if (xml != null)
            {
                xml.Close();
                // Cleared so a second Close call does nothing.
                xml = null;
            }
        }
        /// <summary>
        /// Sichert den Zwischenspeicher an den SYROVIO XML-Writer und aktualisiert ihn.
        /// <br><i><b>Version:</b>  19.05.2010</i></br>
        /// </summary>
        public void Flush()
        {
            // Requires a prior successful Open; otherwise xml is null and this call throws.
            xml.Flush();
        }
        /// <summary>
        /// Liefert den InternalMemoryStream als byte Array.
        /// <br><i><b>Version:</b>  09.06.2010</i></br>
        /// </summary>
        public byte[] InternalMemoryStream2ByteArray()
        {
            // Stays null if OpenInternalMemoryStream was never called.
            byte[] bytes = null;
            if (memoryStream != null)
            {
                // MemoryStream.ToArray also works after the stream is closed. Calling this after
                // Close gives the complete output, including any buffered compressed or encrypted
                // tail.
                bytes = memoryStream.ToArray();
            }
            return bytes;
        }

        /// <summary>
        /// Öffnet den übergebenen Stream.
        /// <br><i><b>Version:</b>  25.01.2011</i></br>
        /// </summary>
        private void OpenStream(Stream stream, XmlMode mode, string pw, Encoding encoding)
        {
            try
            {
                Stream innerStream = null;
                innerStream = stream;
                // pw is read only in this branch. A null pw in Crypt mode throws here.
                if ((mode & XmlMode.Crypt) == XmlMode.Crypt)
                {
                    RijndaelManaged aes = new RijndaelManaged();
                    // The salt is the ASCII digits of the password length. For example, an
                    // 8-character password gives the single byte 0x38.
                    byte[] salt = Encoding.ASCII.GetBytes(pw.Length.ToString());
                    PasswordDeriveBytes secretKey = new PasswordDeriveBytes(pw, salt);
                    ICryptoTransform encryptor = aes.CreateEncryptor(
                        secretKey.GetBytes(32), secretKey.GetBytes(16));
                    // The crypto stream wraps the raw target first.
                    cryptoStream = new CryptoStream(innerStream, encryptor, CryptoStreamMode.Write);
                    innerStream = cryptoStream;
                }
                if ((mode & XmlMode.Compress) == XmlMode.Compress)
                {
                    // Gzip sits above the crypto stream, so data is compressed before it is
                    // encrypted. A reader must decrypt first, then decompress.
                    zipStream = new GZipStream(innerStream, CompressionMode.Compress);
                    innerStream = zipStream;
                }
                // The XML writer is always the outermost layer, whichever flags are set.
                Open(innerStream, encoding);
            }
            catch (Exception exc) { throw exc; }
        }
    }
}
