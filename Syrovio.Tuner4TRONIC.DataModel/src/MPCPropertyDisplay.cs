using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;

namespace Syrovio.Tuner4TRONIC.DataModel
{
    /// <summary>
    /// Class MPCPropertyDisplay - Represents the description,name and unit as a part of a MPCProperty.
    /// </summary>
    [System.Serializable]
    [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1650:ElementDocumentationMustBeSpelledCorrectly", Justification = "Reviewed.")]
    public class MPCPropertyDisplay
    {
        /// <summary>
        /// Gets or sets the description - "Description".
        /// </summary>
        public List<LangString> Description { get; set; }

        /// <summary>
        /// Gets or sets the name - "Name".
        /// </summary>
        public List<LangString> Name { get; set; }

        /// <summary>
        /// Gets or sets the unit - "Unit".
        /// </summary>
        public List<LangString> Unit { get; set; }
    }
}
