using System;

namespace Syrovio.Tools.XML
{
    /// <summary>
    /// Klasse mit XML Konstanten.
    /// <br><i><b>Version:</b>  16.25.2010</i></br>
    /// </summary>
    public class XMLConst
    {
        /// <summary>
        /// XML Attibut für ein Unterobjekt.
        /// </summary>
        public const string XMLFileItem = "XmlFileItem";
        /// <summary>
        /// XML Attibut für das Objekt.
        /// </summary>
        public const string XMLFileSyrovio = "XmlFileSyrovio";
        /// <summary>
        /// XML Attibut für die Version.
        /// </summary>
        public const string XMLVersion = "Version";
        /// <summary>
        /// XML Attribut für den Namen.
        /// </summary>
        public const string XMLName = "Name";
        /// <summary>
        /// XML Attibut für den Typ.
        /// </summary>
        public const string XMLType = "Type";
        /// <summary>
        /// XML Attibut für die Dateierstellung.
        /// </summary>
        public const string XMLDate = "Date";
    }
}
