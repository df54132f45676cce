using System;
using System.IO;
using System.Text;
using System.Collections.Generic;

namespace Syrovio.Tools.XML
{
    /// <summary>
    /// Funktionen zum Schreiben einer SYROVIO XML Datei.
    /// <br><i><b>Version:</b>  10.06.2010</i></br>
    /// </summary>
    public class XmlFileSyrovioWrite
    {
        /// <summary>
        /// Dateiname.
        /// </summary>
        private string fileName = string.Empty;
        /// <summary>
        /// byte Array in das geschrieben wird.
        /// </summary>
        private byte[] byteArray = null;
        /// <summary>
        /// Gibt an auf welche art und weise die Datei geschrieben wird.
        /// </summary>
        private XmlMode mode;
        /// <summary>
        /// Name des xml Objektes.
        /// </summary>
        private string name = string.Empty;
        /// <summary>
        /// Passwort wenn die Datei verschlüsselt geschrieben wird.
        /// </summary>
        private string password = string.Empty;
        /// <summary>
        /// Instanz des xml writers auf geöffneten Stream.
        /// </summary>
        private XmlWriter writer = null;
        /// <summary>
        /// Zwischenspeicher der Kodierung.
        /// </summary>
        private Encoding fileEncoding = Encoding.UTF8;
        /// <summary>
        /// Liste der zu Schreibenden Unterobjekte.
        /// </summary>
        private List<XmlFileSyrovioWriteItem> itemLst = new List<XmlFileSyrovioWriteItem>();

        /// <summary>
        /// Standart Konstruktor
        /// <br><i><b>Version:</b>  10.06.2010</i></br>
        /// </summary>
        public XmlFileSyrovioWrite() { }

        /// <summary>
        /// Konstruktor mit Dateiname.
        /// <br><i><b>Version:</b>  10.06.2010</i></br>
        /// </summary>
        public XmlFileSyrovioWrite(string parFileName) { fileName = parFileName; }

        /// <summary>
        /// Konstruktor mit Dateiname und Schreibart.
        /// <br><i><b>Version:</b>  10.06.2010</i></br>
        /// </summary>
        public XmlFileSyrovioWrite(string parFileName, XmlMode parMode, string parPassword)
        { fileName = parFileName; mode = parMode; password = parPassword; }

        /// <summary>
        /// Traegt den Datei Namen ein.
        /// <br><i><b>Version:</b>  10.06.2010</i></br>
        /// </summary>
        public string FileName
        {
            get { return fileName; }
            set { fileName = value; }
        }

        /// <summary>
        /// Traegt den Namen ein.
        /// <br><i><b>Version:</b>  10.06.2010</i></br>
        /// </summary>
        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        /// <summary>
        /// Traegt die Schreibart ein.
        /// <br><i><b>Version:</b>  10.06.2010</i></br>
        /// </summary>
        public XmlMode Mode
        {
            get { return mode; }
            set { mode = value; }
        }

        /// <summary>
        /// Traegt das Passwort ein.
        /// <br><i><b>Version:</b>  10.06.2010</i></br>
        /// </summary>
        public string Password
        {
            get { return password; }
            set { password = value; }
        }

        /// <summary>
        /// Traegt die codierung ein.
        /// <br><i><b>Version:</b>  10.06.2010</i></br>
        /// </summary>
        public Encoding FileEncoding
        {
            get { return fileEncoding; }
            set { fileEncoding = value; }
        }

        /// <summary>
        /// Funktion zum Hinzufuegen eines Unterobjektes.
        /// <br><i><b>Version:</b>  10.06.2010</i></br>
        /// </summary>
        public void AddItem(XmlFileSyrovioWriteItem parItem) { itemLst.Add(parItem); }

        /// <summary>
        /// Schreibt die SyroVio xml Datei.
        /// <br><i><b>Version:</b>  10.06.2010</i></br>
        /// </summary>
        public void Write()
        {
            try
            {
                WriteStartXmlFileSyrovio();
                foreach (XmlFileSyrovioWriteItem item in itemLst)
                {
                    WriteStartXmlFileItem(writer, item.ItemType, item.ItemVersion, item.ItemName);
                    item.DelegateWrite(writer, item);
                    WriteEndXmlFileItem(writer);
                }
                WriteEndXmlFileSyrovio();
                if (fileName.Length == 0)
                {
                    byteArray = writer.InternalMemoryStream2ByteArray();
                }
            }
            catch (Exception e) { TerminateXmlWriter(); throw e; }
        }

        /// <summary>
        /// Schreibt eine XmlSyrovio Datei
        /// <br><i><b>Version:</b>  05.09.2010</i></br>
        /// </summary>
        public void WriteFile(string parFileName)
        {
            FileName = parFileName;
            byteArray = null;
            InitXmlWriter();
            Write();
        }

        /// <summary>
        /// Schreibt eine XmlSyrovio Datei
        /// <br><i><b>Version:</b>  05.09.2010</i></br>
        /// </summary>
        public byte[] WriteArray()
        {
            fileName = string.Empty;
            byteArray = null;
            InitXmlWriter();
            Write();
            return byteArray;
        }

        /// <summary>
        /// Schreibt den Anfang der SyroVio xml Datei.
        /// <br><i><b>Version:</b>  09.06.2010</i></br>
        /// </summary>
        private void WriteStartXmlFileSyrovio()
        {
            if (writer.Xml != null)
            {
                writer.Xml.WriteStartDocument();
                writer.Xml.WriteStartElement(XMLConst.XMLFileSyrovio);
                writer.Xml.WriteAttributeString(XMLConst.XMLVersion, "1");
                if (Name != null && Name.Length > 0)
                {
                    writer.Xml.WriteAttributeString(XMLConst.XMLName, Name);
                }
                writer.Xml.WriteAttributeString(XMLConst.XMLDate, DateTime.Now.ToString());
            }
        }

        /// <summary>
        /// Schreibt das Ende der SyroVio xml Datei.
        /// <br><i><b>Version:</b>  09.06.2010</i></br>
        /// </summary>
        private void WriteEndXmlFileSyrovio()
        {
            writer.Xml.WriteEndElement();
            writer.Xml.WriteEndDocument();
            writer.Xml.Close();
        }

        /// <summary>
        /// Schreibt den Start eines Unterobjektes.
        /// <br><i><b>Version:</b>  09.06.2010</i></br>
        /// </summary>
        private void WriteStartXmlFileItem(XmlWriter writer, string parType, int parVersion, string parName)
        {
            writer.Xml.WriteStartElement(XMLConst.XMLFileItem);
            writer.Xml.WriteAttributeString(XMLConst.XMLType, parType);
            writer.Xml.WriteAttributeString(XMLConst.XMLVersion, parVersion.ToString());
            if (parName != null && parName.Length > 0)
            {
                writer.Xml.WriteAttributeString(XMLConst.XMLName, parName);
            }
        }

        /// <summary>
        /// Schreibt das Ende eines Unterobjektes.
        /// <br><i><b>Version:</b>  09.06.2010</i></br>
        /// </summary>
        private void WriteEndXmlFileItem(XmlWriter writer)
        {
            writer.Xml.WriteEndElement();
        }

        /// <summary>
        /// Beendet den xml Schreiber.
        /// <br><i><b>Version:</b>  09.06.2010</i></br>
        /// </summary>
        private void TerminateXmlWriter()
        {
            try
            {
                if (writer != null)
                {
                    if (writer.Xml != null)
                    {
                        if (writer.Xml.WriteState != System.Xml.WriteState.Closed)
                        {
                            writer.Xml.Close();
                        }
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Öffnet die XML-Datei.
        /// <br><i><b>Version:</b>  10.06.2010</i></br>
        /// </summary>
        private void Open()
        {
            if (FileName.Length > 0)
            {
                writer.Open(FileName, Mode, Password, FileEncoding);
            }
            else
            {
                writer.OpenInternalMemoryStream(Mode, Password, FileEncoding);
            }
        }

        /// <summary>
        /// Erzeugt einen SyroVio xml Schreiber auf den der Schreibvorgang stattfindet.
        /// <br><i><b>Version:</b>  09.06.2010</i></br>
        /// </summary>
        private void InitXmlWriter()
        {
            try
            {
                writer = new XmlWriter();
                Open();
            }
            catch { TerminateXmlWriter(); throw; }
        }

    }
}
