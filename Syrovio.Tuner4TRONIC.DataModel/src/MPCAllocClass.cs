/*
 * XML-serializable record of a single NFC data class, written and read as the Type attribute of
 * its element.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;
using Syrovio.Tuner4TRONIC.Common;

namespace Syrovio.Tuner4TRONIC.DataModel
{
    [Serializable]
    [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1650:ElementDocumentationMustBeSpelledCorrectly", Justification = "Reviewed.")]
    public class MPCAllocClass
    {
        [XmlAttribute]
        public ApplicationConstants.NFCDataClass Type { get; set; }
    }
}
