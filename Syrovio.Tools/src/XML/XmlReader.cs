using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Security.Cryptography;
using System.IO.Compression;

namespace Syrovio.Tools.XML
{
    /// <summary>
    /// Lesen auf der SYROVIO Xml Typ.
    /// <br><i><b>Version:</b>  10.06.2010</i></br>
    /// </summary>
    public class XmlReader
    {
        private object tag;
        private XmlTextReaderEx xml;
        private GZipStream zipStream;
        private CryptoStream cryptoStream;

        /// <summary>
        /// Hilfobjekt um im Contentreader ggf. auf die Originaldaten zuzugreifen.
        /// <br><i><b>Version:</b>  10.06.2010</i></br>
        /// </summary>
        public object Tag { get { return tag; } set { tag = value; } }
        /// <summary>
        /// Stellt den SYROVIO XML-Reader bereit.
        /// <br><i><b>Version:</b>  10.06.2010</i></br>
        /// </summary>
        public XmlTextReaderEx Xml { get { return xml; } }

        /// <summary>
        /// Öffnet den übergebenen Stream.
        /// <br><i><b>Version:</b>  10.06.2010</i></br>
        /// </summary>
        public void Open(Stream stream, string parDumpFile)
        {
            bool dataReady = false;
            try
            {
                // Ist eine Dump-Datei angegeben, kann man sich
                // Byte-für-Byte ansehen, 
                // was uns die CE schickt
                if (parDumpFile != null && parDumpFile.Length > 0)
                {
                    try
                    {
                        if (File.Exists(parDumpFile))
                        {
                            File.Delete(parDumpFile);
                        }
                    }
                    catch { }
                    FileStream fileStream = new FileStream(parDumpFile, FileMode.CreateNew,
                        FileAccess.Write, FileShare.Read);
                    Byte[] bytes = new Byte[1000000];
                    int bytesRead = 0;
                    while (!dataReady)
                    {
                        bytesRead = stream.Read(bytes, 0, 1000000);
                        dataReady = (bytesRead == 0);
                        if (!dataReady)
                        {
                            fileStream.Write(bytes, 0, bytesRead);
                        }
                    }
                    fileStream.Close();
                    stream.Close();
                    stream = new FileStream(parDumpFile, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                }
            }
            catch { }
            try
            {
                xml = new XmlTextReaderEx(stream);
                xml.WhitespaceHandling = WhitespaceHandling.None;
            }
            catch { }
        }
        /// <summary>
        /// Öffnet den übergebenen Stream.
        /// <br><i><b>Version:</b>  13.06.2010</i></br>
        /// </summary>
        public void Open(TextReader stream)
        {
            xml = new XmlTextReaderEx(stream);
            xml.WhitespaceHandling = WhitespaceHandling.None;
        }
        /// <summary>
        /// Öffnet den übergebenen Stream.
        /// <br><i><b>Version:</b>  09.06.2010</i></br>
        /// </summary>
        public void OpenByteArray(byte[] parArray, XmlMode parMode, string pw)
        {
            Stream stream = new MemoryStream(parArray);
            OpenStream(stream, parMode, pw, string.Empty);
        }
        /// <summary>
        /// Öffnet die unter FileName angegebene Datei.
        /// <br><i><b>Version:</b>  10.06.2010</i></br>
        /// </summary>
        public void Open(String parFileName, XmlMode parMode, string pw)
        {
            Stream stream = null;
            stream = new FileStream(parFileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
            OpenStream(stream, parMode, pw, parFileName);
        }
        /// <summary>
        /// Öffnet die unter FileName angegebene Datei.
        /// <br><i><b>Version:</b>  10.06.2010</i></br>
        /// </summary>
        public void Open(string xmlFragment, XmlNodeType fragType, XmlParserContext context)
        {
            xml = new XmlTextReaderEx(xmlFragment, fragType, context);
            xml.WhitespaceHandling = WhitespaceHandling.None;
        }
        /// <summary>
        /// Schließt den XML-Reader und den umliegenden Stream.
        /// <br><i><b>Version:</b>  10.06.2010</i></br>
        /// </summary>
        public void Close()
        {
            if (xml != null)
            {
                xml.Close();
                xml = null;
            }
        }
        /// <summary>
        /// Öffnet den übergebenen Stream.
        /// <br><i><b>Version:</b>  10.06.2010</i></br>
        /// </summary>
        public void Open(MemoryStream stream)
        {
            xml = new XmlTextReaderEx(stream);
            xml.WhitespaceHandling = WhitespaceHandling.None;
        }
        /// <summary>
        /// Prüft ob der Xml-Reader das Ende des Unterobjektes erreicht hat.
        /// <br><i><b>Version:</b>  10.06.2010</i></br>
        /// </summary>
        public bool IsItemEnd(string parName)
        {
            bool done = false;
            done = Xml.NodeType == XmlNodeType.EndElement && Xml.Name == parName;
            return done;
        }

        /// <summary>
        /// Öffnet den übergebenen Stream.
        /// <br><i><b>Version:</b>  10.06.2010</i></br>
        /// </summary>
        private void OpenStream(Stream stream, XmlMode parMode, string pw, string stringParFileNameOrig)
        {
            Stream innerStream = null;
            string fileName = string.Empty;
            innerStream = stream;
            if ((parMode & XmlMode.Crypt) == XmlMode.Crypt)
            {
                RijndaelManaged aes = new RijndaelManaged();
                byte[] salt = Encoding.ASCII.GetBytes(pw.Length.ToString());
                PasswordDeriveBytes secretKey = new PasswordDeriveBytes(pw, salt);
                ICryptoTransform decryptor = aes.CreateDecryptor(
                    secretKey.GetBytes(32), secretKey.GetBytes(16));
                cryptoStream = new CryptoStream(innerStream, decryptor, CryptoStreamMode.Read);
                innerStream = cryptoStream;
            }
            if ((parMode & XmlMode.Compress) == XmlMode.Compress)
            {
                zipStream = new GZipStream(innerStream, CompressionMode.Decompress);
                innerStream = zipStream;
            }
            Open(innerStream, fileName);
        }
    }

}
