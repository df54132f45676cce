namespace Syrovio.Tools.XML
{
    /// <summary>
    /// Methoden zum Lesen der einzelnen Unterobjekte
    /// <br><i><b>Version:</b> 05.09.2010</i></br>
    /// </summary>
    public class XmlFileSyrovioReadItem
    {
        /// <summary>
        /// The object the read delegate fills. No type is enforced.
        /// </summary>
        private object data;
        private XmlFileItemReadDelegate delegateRead;
        private string itemType = string.Empty;
        private string itemSubType = string.Empty;
        private string itemName = string.Empty;
        /// <summary>
        /// Version 1 is the default when a constructor without parVersion is used.
        /// </summary>
        private int itemVersion = 0x1;

        /// <summary>
        /// Standart Konstruktor
        /// <br><i><b>Version:</b> 05.09.2010</i></br>
        /// </summary>
        public XmlFileSyrovioReadItem() { }

        /// <summary>
        /// Konstruktor mit Member füllunb.
        /// <br><i><b>Version:</b> 05.09.2010</i></br>
        /// </summary>
        public XmlFileSyrovioReadItem(XmlFileItemReadDelegate parDelegate, object parData, string parType)
        {
            // Subtype stays empty and version stays 1 with this overload.
            this.DelegateRead = parDelegate;
            this.Data = parData;
            ItemType = parType;
        }

        /// <summary>
        /// Konstruktor mit Member füllunb.
        /// <br><i><b>Version:</b> 05.09.2010</i></br>
        /// </summary>
        public XmlFileSyrovioReadItem(XmlFileItemReadDelegate parDelegate, object parData, string parType, int parVersion)
        {
            // Subtype stays empty with this overload.
            this.DelegateRead = parDelegate;
            this.Data = parData;
            ItemType = parType;
            ItemVersion = parVersion;
        }

        /// <summary>
        /// Konstruktor mit Member füllunb.
        /// <br><i><b>Version:</b> 10.06.2010</i></br>
        /// </summary>
        public XmlFileSyrovioReadItem(XmlFileItemReadDelegate parDelegate, object parData, string parType, string parSubType, int parVersion)
        {
            // All members except ItemName are set here. ItemName keeps its empty default until it
            // is assigned.
            this.DelegateRead = parDelegate;
            this.Data = parData;
            ItemType = parType;
            ItemSubType = parSubType;
            ItemVersion = parVersion;
        }

        /// <summary>
        /// Traegt das Objekt in welches Hinein gelesen werden soll, ein.
        /// <br><i><b>Version:</b> 05.09.2010</i></br>
        /// </summary>
        public object Data { get { return data; } set { data = value; } }

        /// <summary>
        /// Traegt die Unterobjektversion ein.
        /// <br><i><b>Version:</b> 05.09.2010</i></br>
        /// </summary>
        public int ItemVersion { get { return itemVersion; } set { itemVersion = value; } }

        /// <summary>
        /// Traegt den Unterobjekttyp ein.
        /// <br><i><b>Version:</b> 05.09.2010</i></br>
        /// </summary>
        public string ItemType { get { return itemType; } set { itemType = value; } }

        /// <summary>
        /// Traegt den Unterobjektnamen ein.
        /// <br><i><b>Version:</b> 05.09.2010</i></br>
        /// </summary>
        public string ItemName { get { return itemName; } set { itemName = value; } }

        /// <summary>
        /// Traegt den Unterobjektsubtyp ein.
        /// <br><i><b>Version:</b> 10.06.2010</i></br>
        /// </summary>
        public string ItemSubType { get { return itemSubType; } set { itemSubType = value; } }

        /// <summary>
        /// Traegt die Methode ein, welche das lesen bewerkstelligt.
        /// <br><i><b>Version:</b> 05.09.2010</i></br>
        /// </summary>
        public XmlFileItemReadDelegate DelegateRead { get { return delegateRead; } set { delegateRead = value; } }
    }
}
