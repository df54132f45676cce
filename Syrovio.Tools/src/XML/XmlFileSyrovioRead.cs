using System;
using System.IO;

namespace Syrovio.Tools.XML
{
    /// <summary>
    /// Klasse zum Lesen der OSAM xml Dateien.
    /// <br><i><b>Version:</b>  10.06.2010</i></br>
    /// </summary>
    public class XmlFileSyrovioRead
    {
        /// <summary>
        /// Dateiname.
        /// </summary>
        private string fileName = string.Empty;
        /// <summary>
        /// Liste der zu lesendenen Unterobjekte.
        /// </summary>
        private System.Collections.Generic.List<XmlFileSyrovioReadItem> itemLst = new System.Collections.Generic.List<XmlFileSyrovioReadItem>();
        /// <summary>
        /// byte Array welches gelesen wird.
        /// </summary>
        private byte[] byteArray = null;
        /// <summary>
        /// Zwischenspeicher für die Dateiversion.
        /// </summary>
        private int version = 0x0;
        /// <summary>
        /// Zwischenspeicher für die Lesemodus.
        /// </summary>
        private XmlFileSyrovioRead.ReadState state;
        /// <summary>
        /// Der Lesemodus.
        /// </summary>
        private XmlMode mode;
        /// <summary>
        /// Passwort des Objektes.
        /// </summary>
        private string password = string.Empty;
        /// <summary>
        /// Name des Objektes.
        /// </summary>
        private string name = string.Empty;

        /// <summary>
        /// Standart Konstruktor
        /// <br><i><b>Version:</b>  10.06.2010</i></br>
        /// </summary>
        public XmlFileSyrovioRead() { }

        /// <summary>
        /// Konstruktor mit Dateiname.
        /// <br><i><b>Version:</b>  10.06.2010</i></br>
        /// </summary>
        public XmlFileSyrovioRead(string parFileName) { fileName = parFileName; byteArray = null; }

        /// <summary>
        /// Konstruktor mit Dateiname und Schreibart.
        /// <br><i><b>Version:</b>  10.06.2010</i></br>
        /// </summary>
        public XmlFileSyrovioRead(string parFileName, XmlMode parMode, string parPassword)
        { fileName = parFileName; byteArray = null; mode = parMode; password = parPassword; }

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
        /// Gibt den Lesestatus zurueck.
        /// <br><i><b>Version:</b>  10.06.2010</i></br>
        /// </summary>
        public XmlFileSyrovioRead.ReadState State { get { return state; } }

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
        /// gibt den Namen aus.
        /// <br><i><b>Version:</b>  10.06.2010</i></br>
        /// </summary>
        public string Name { get { return name; } }

        /// <summary>
        /// gibt die Dateiversion aus.
        /// <br><i><b>Version:</b>  10.06.2010</i></br>
        /// </summary>
        public int Version
        {
            get { return version; }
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
        /// Funktion zum Hinzufuegen eines Unterobjektes.
        /// <br><i><b>Version:</b>  10.06.2010</i></br>
        /// </summary>
        public void AddItem(XmlFileSyrovioReadItem parItem) { itemLst.Add(parItem); }

        /// <summary>
        /// Liest einen Stream
        /// <br><i><b>Version:</b>  10.06.2010</i></br>
        /// </summary>
        public void ReadByteArray(byte[] parArrayData)
        {
            fileName = string.Empty;
            this.byteArray = parArrayData;
            Read();
        }

        /// <summary>
        /// Lesen einer XmlFileSyrovio File, Rueckgabe True wenn erfolgreich gelesen wurde.
        /// <br><i><b>Version:</b> 05.09.2010</i></br>
        /// </summary>
        public bool ReadFile(string parFileName)
        {
            bool success = false;
            FileName = parFileName;
            byteArray = null;
            success = Read();
            return success;
        }

        /// <summary>
        /// Lesen einer XmlFileSyrovio File, Rueckgabe True wenn erfolgreich gelesen wurde.
        /// <br><i><b>Version:</b>  10.06.2010</i></br>
        /// </summary>
        public bool Read()
        {
            XmlReader reader = null;
            bool success = false;
            try
            {
                bool xmlKopfdaten = false;
                string type = string.Empty;
                int ver = 1;
                bool itemGelesen = false;
                bool canBeRead = false;
                reader = new XmlReader();

                state = XmlFileSyrovioRead.ReadState.None;
                if (FileName.Length > 0)
                {
                    state = XmlFileSyrovioRead.ReadState.FileNotFound;
                    if (File.Exists(FileName))
                    {
                        state = XmlFileSyrovioRead.ReadState.None;
                        reader.Open(FileName, Mode, Password);
                        canBeRead = true;
                    }
                }
                else
                {
                    if (byteArray != null && byteArray.GetLength(0) > 0)
                    {
                        reader.OpenByteArray(byteArray, Mode, Password);
                        canBeRead = true;
                    }
                }
                if (canBeRead && reader.Xml != null)
                {
                    while (reader.Xml.Read())
                    {
                        try
                        {
                            switch (reader.Xml.NodeType)
                            {
                                case System.Xml.XmlNodeType.Element: // Der Knoten ist ein Element.
                                    switch (reader.Xml.Name)
                                    {
                                        case XMLConst.XMLFileSyrovio:
                                            name = string.Empty;
                                            reader.Xml.ReadAttrString(XMLConst.XMLName, ref name, name);
                                            version = 0x0;
                                            reader.Xml.ReadAttrInt(XMLConst.XMLVersion, ref version, version);
                                            xmlKopfdaten = true;
                                            state |= XmlFileSyrovioRead.ReadState.OsamXmlFile;
                                            break;
                                        case XMLConst.XMLFileItem:
                                            if (xmlKopfdaten)
                                            {
                                                type = string.Empty;
                                                reader.Xml.ReadAttrString(XMLConst.XMLType, ref type, type);
                                                ver = 0x0;
                                                reader.Xml.ReadAttrInt(XMLConst.XMLVersion, ref ver, ver);
                                                itemGelesen = false;
                                                foreach (XmlFileSyrovioReadItem item in itemLst)
                                                {
                                                    if (string.Compare(item.ItemType, type, false) == 0 && item.ItemVersion == ver)
                                                    {
                                                        itemGelesen = true;
                                                        ReadFileItem(reader, item);
                                                        break;
                                                    }
                                                }
                                                if (itemGelesen == false)
                                                {
                                                    state |= XmlFileSyrovioRead.ReadState.NotAllItemsRead;
                                                }
                                            }
                                            break;
                                    }
                                    break;
                                case System.Xml.XmlNodeType.EndElement: // Der Knoten ist ein End-Element.
                                    if (reader.Xml.Name == XMLConst.XMLFileSyrovio)
                                    {
                                        xmlKopfdaten = false;
                                        success = true;
                                    }
                                    break;
                            }
                        }
                        catch { success = false; }
                    }
                    reader.Xml.Close();
                }
            }
            catch
            {
                success = false;
                if (reader != null)
                {
                    if (reader.Xml != null)
                    {
                        if (reader.Xml.ReadState != System.Xml.ReadState.Closed)
                        {
                            reader.Xml.Close();
                        }
                    }
                }
            }
            return success;
        }

        /// <summary>
        /// Lesen eines Unterobjektes.
        /// <br><i><b>Version:</b>  10.06.2010</i></br>
        /// </summary>
        private void ReadFileItem(XmlReader parReader, XmlFileSyrovioReadItem parFileItem)
        {
            string endElement = parReader.Xml.Name;
            bool endReached = false;
            try
            {
                parReader.Tag = parFileItem.Data;

                if (parFileItem.ItemSubType.Length == 0)
                {
                    parFileItem.DelegateRead(parReader, parFileItem);
                }
                else
                {
                    endReached = parReader.Xml.IsEmptyElement;
                    while (endReached == false)
                    {
                        endReached = (parReader.Xml.Read() == false);
                        if (endReached == false)
                        {
                            if (parReader.Xml.NodeType == System.Xml.XmlNodeType.Element)
                            {
                                if (parReader.Xml.Name == parFileItem.ItemSubType)
                                {
                                    parFileItem.DelegateRead(parReader, parFileItem);
                                }
                            }
                        }
                        endReached = endReached || parReader.IsItemEnd(endElement);
                    }
                }
            }
            catch { state |= XmlFileSyrovioRead.ReadState.NotAllItemsRead; }
        }

        /// <summary>
        /// Aufzähltyp für den aktuellen Lesezustand
        /// <br><i><b>Version:</b>  10.06.2010</i></br>
        /// </summary>
        [Flags]
        public enum ReadState
        {
            /// <summary>
            /// Kein Fehler aufgetreten.
            /// </summary>
            None = 0,
            /// <summary>
            /// Die Daten enthalten eine SYROVIO xml Datei.
            /// </summary>
            OsamXmlFile = 1,
            /// <summary>
            /// Datei nicht vollständig gelesen.
            /// </summary>
            NotAllItemsRead = 2,
            /// <summary>
            /// Konnte die Datei nicht finden.
            /// </summary>
            FileNotFound = 4
        }
    }
}
