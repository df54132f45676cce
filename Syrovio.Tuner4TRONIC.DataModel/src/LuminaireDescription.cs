namespace Syrovio.Tuner4TRONIC.DataModel
{
    using System;
    using System.Text;
    using System.IO;
    using System.Xml;
    using System.Xml.Serialization;
    /// <summary>
    /// Configuration of the connected luminaire.
    /// </summary>
    [Serializable]
    public class LuminaireDescription : ILuminaire
    {
        /// <summary>
        /// Contains the programming results of 
        /// <see cref="Syrovio.Tuner4TRONIC.DataModel.LuminaireDescription"/> class.
        /// </summary>
        [NonSerialized]
        private LuminaireResults programmingResults;

        /// <summary>
        /// Starts at 4 for new instances; deserialization overwrites it with the attribute value
        /// when one is present.
        /// </summary>
        private int _Version = 4;

        /// <summary>
        /// Initializes a new instance of the LuminaireDescription class.
        /// </summary>
        public LuminaireDescription()
        {
        }

        #region Properties
        /// <summary>
        /// Gets or sets the meta data.
        /// </summary>
        /// <value>
        /// The meta data.
        /// </value>
        public LuminaireConfigurationMetaData MetaData { get; set; }

        /// <summary>
        /// Gets or sets the eCG descriptions.
        /// </summary>
        /// <value>
        /// The eCG descriptions.
        /// </value>
        public ECGDescriptionCollection ECGDescriptions { get; set; }

        /// <summary>
        /// Gets or sets the version.
        /// </summary>
        /// <value>
        /// The version.
        /// </value>
        [XmlAttribute]
        public int Version
        {
            get { return _Version; }
            set { _Version = value; }
        }

        /// <summary>
        /// Gets or sets the author.
        /// </summary>
        /// <value>
        /// The author.
        /// </value>
        [XmlAttribute]
        public string Author { get; set; }

        /// <summary>
        /// Gets or sets the created.
        /// </summary>
        /// <value>
        /// The created.
        /// </value>
        [XmlAttribute]
        public string Created { get; set; }

        /// <summary>
        /// Gets or sets the name of the tool.
        /// </summary>
        /// <value>
        /// The name of the tool.
        /// </value>
        [XmlAttribute]
        public string ToolName { get; set; }

        /// <summary>
        /// Gets or sets the tool version.
        /// </summary>
        /// <value>
        /// The tool version.
        /// </value>
        [XmlAttribute]
        public string ToolVersion { get; set; }

        /// <summary>
        /// Gets or sets the tool ID.
        /// </summary>
        /// <value>
        /// The tool ID.
        /// </value>
        [XmlAttribute]
        public string ToolID { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this LuminaireDescription
        /// has special mode.
        /// </summary>
        [XmlIgnore]
        public bool IsSpecialMode { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether this LuminaireDescription
        /// IsTDCFEnabled.
        /// </summary>
        [XmlIgnore]
        public bool IsTDCFEnabled { get; set; }

        /// <summary>
        /// Gets or sets the programming results.
        /// </summary>
        /// <value>
        /// The programming results.
        /// </value>
        [XmlIgnore]
        public LuminaireResults ProgrammingResults
        {
            get
            {
                return this.programmingResults;
            }

            set
            {
                this.programmingResults = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this LuminaireDescription
        /// is an upgraded configuration.
        /// </summary>
        [XmlIgnore]
        public bool IsUpgradedConfiguration { get; set; }

        #endregion

        /// <summary>
        /// Get the copy of the object.
        /// </summary>
        /// <returns>
        /// Clonned ILuminaire object
        /// </returns>
        public ILuminaire Clone()
        {
            // Writes into a StringBuilder, which holds UTF-16 text, so the encoding set here only
            // affects the declaration written in the XML header.
            var xws = new XmlWriterSettings() { Indent = true, IndentChars = "\t", Encoding = Encoding.GetEncoding("ISO-8859-1") };

            // An empty prefix mapped to an empty namespace keeps the default xsi and xsd
            // declarations out of the output.
            XmlSerializerNamespaces spaces = new XmlSerializerNamespaces();
            spaces.Add(string.Empty, string.Empty);

            StringBuilder builder = new StringBuilder();
            using (XmlWriter xw = XmlWriter.Create(builder, xws))
            {
                XmlSerializer xsLuminaireDescription = new XmlSerializer(typeof(LuminaireDescription));
                // Only XML-visible members survive the round trip; XmlIgnore properties such as
                // ProgrammingResults, IsSpecialMode, IsTDCFEnabled and IsUpgradedConfiguration
                // come back at their defaults in the copy.
                xsLuminaireDescription.Serialize(xw, this, spaces);
            }

            // A second serializer reads the text back, so the result shares no object references
            // with this instance.
            XmlSerializer tempXs = new XmlSerializer(typeof(LuminaireDescription));

            TextReader textReader = new StringReader(builder.ToString());
            object trgTxtDescription = tempXs.Deserialize(textReader);

            // The clone is always a LuminaireDescription, since that is the type both serializers
            // are built for.
            return (ILuminaire)trgTxtDescription;
        }
    }
}
