using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;

namespace Syrovio.Tuner4TRONIC.DataModel
{
    [XmlRoot("Property")]
    [System.Serializable]
    public class MPCTWLEDModuleProperty
    {
        private string setValue;

        /// <summary>
        /// Enumeration is used for representing the action taken on Parameters
        /// </summary>
        public enum TWLEDModulePropertyActionType
        {
            /// <summary>
            /// Value 0 makes this the default action for a new instance.
            /// </summary>
            SaveLEDModuleToConfiguration = 0,
            SaveLEDModuleToLEDModuleFolder,

            // Other names: Delete keeps SetValue (configuration, comparisons), None leaves it out (module folder file).
            Delete = SaveLEDModuleToConfiguration,
            None = SaveLEDModuleToLEDModuleFolder
        }

        /// <summary>
        /// Gets or sets the program name
        /// </summary>
        [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1650:ElementDocumentationMustBeSpelledCorrectly", Justification = "Reviewed.")]
        [XmlAttribute]
        public string PgmName { get; set; }

        /// <summary>
        /// Gets or sets TW LED default Value
        /// </summary>
        [XmlAttribute]
        public string Default { get; set; }

        /// <summary>
        /// Gets or sets TW LED max value
        /// </summary>
        [XmlIgnore]
        public object Max { get; set; }

        /// <summary>
        /// Gets or sets TW LED minimum value
        /// </summary>
        [XmlIgnore]
        public object Min { get; set; }

        /// <summary>
        /// Gets or sets TW parameter set value
        /// </summary>
        [XmlAttribute]
        public string SetValue
        {
            get
            {
                // Only the configuration action writes SetValue, falling back to Default when it
                // is empty. A null return makes XmlSerializer leave the attribute out, for example
                // when saving to the LED module folder.
                if (this.TWLEDParameterAction == TWLEDModulePropertyActionType.SaveLEDModuleToConfiguration)
                {
                    return string.IsNullOrEmpty(this.setValue) ? this.Default : this.setValue;
                }
                else
                {
                    return null;
                }
            }

            set
            {
                this.setValue = value;
            }
        }

        /// <summary>
        /// Gets or sets TW parameters action type
        /// </summary>
        [XmlIgnore]
        public TWLEDModulePropertyActionType TWLEDParameterAction { get; set; }
    }
}
