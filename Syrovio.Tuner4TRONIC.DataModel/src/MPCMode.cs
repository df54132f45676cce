/*
 * XML-serializable operating mode: a name plus lists of referenced settings and modules, both
 * built from MPCModeSetting elements.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;

namespace Syrovio.Tuner4TRONIC.DataModel
{
    [Serializable]
    public class MPCMode
    {
        [XmlAttribute]
        public string Name { get; set; }

        [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1650:ElementDocumentationMustBeSpelledCorrectly", Justification = "Reviewed.")]
        [XmlElement("Setting")]
        public List<MPCModeSetting> Settings { get; set; }

        /// <summary>
        /// Module elements reuse MPCModeSetting, so each module entry is also a Ref/Value pair.
        /// </summary>
        [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1650:ElementDocumentationMustBeSpelledCorrectly", Justification = "Reviewed.")]
        [XmlElement("Module")]
        public List<MPCModeSetting> Modules { get; set; }

        /// <summary>
        /// Gets the settings of the mode, i.e. the properties the mode refers to.
        /// </summary>
        [XmlIgnore]
        public List<MPCModeSetting> ModeProperties
        {
            // Returns the Settings list instance itself, so contents changed through either
            // property are shared.
            get { return this.Settings; }
        }
    }
}
