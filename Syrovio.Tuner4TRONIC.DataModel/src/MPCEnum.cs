using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;

namespace Syrovio.Tuner4TRONIC.DataModel
{
    /// <summary>
    /// Memory protection command enumerate value 
    /// </summary>
    [System.Serializable]
    [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1650:ElementDocumentationMustBeSpelledCorrectly", Justification = "Reviewed.")]
    public class MPCEnum
    {
        private string servalueObject;
        private byte? setValue;

        /// <summary>
        /// Gets or sets the default.
        /// </summary>
        /// <value>
        /// The default.
        /// </value>
        [XmlAttribute("Default")]
        public byte Default { get; set; }

        /// <summary>
        /// Gets the set value.
        /// </summary>
        /// <value>
        /// The set value.
        /// </value>
        [XmlIgnore]
        public byte? SetValue
        {
            get
            {
                // With no stored text, reading falls back to Default, so this getter never returns
                // null.
                if (string.IsNullOrWhiteSpace(this.servalueObject))
                {
                    return this.Default;
                }

                // byte.Parse throws on text that is not a number from 0 to 255, e.g. "256" or
                // "abc" read from XML.
                return byte.Parse(this.servalueObject);
            }

            set
            {
                this.setValue = value;
                // Assigning null stores an empty string, which the getters then treat as unset and
                // map back to Default.
                this.SetValueValue = value.ToString();
            }
        }

        /// <summary>
        /// Gets or sets the SetValueValue.
        /// </summary>
        /// <value>
        /// The set value.
        /// </value>
        [XmlAttribute("SetValue")]
        public string SetValueValue
        {
            get
            {
                // The serialized attribute also falls back to Default, so an unset value is
                // written as, e.g., "0" when Default is 0.
                if (string.IsNullOrWhiteSpace(this.servalueObject))
                {
                    return this.Default.ToString();
                }

                return this.servalueObject;
            }

            set
            {
                this.servalueObject = value;
            }
        }

        /// <summary>
        /// Gets or sets the start.
        /// </summary>
        /// <value>
        /// The start.
        /// </value>
        [XmlAttribute("start")]
        public byte Start { get; set; }

        /// <summary>
        /// Gets or sets the type.
        /// </summary>
        /// <value>
        /// The type.
        /// </value>
        [XmlAttribute("type")]
        public string TypeField { get; set; }

        /// <summary>
        /// Gets or sets the value.
        /// </summary>
        /// <value>
        /// The value.
        /// </value>
        [XmlText]
        public string Value { get; set; }

        /// <summary>
        /// Gets or sets the channel.
        /// </summary>
        /// <value>
        /// The channel.
        /// </value>
        [XmlAttribute("Instance")]
        public int Channel { get; set; }

        /// <summary>
        /// Gets or sets the instance.
        /// </summary>
        /// <value>
        /// The instance.
        /// </value>
        [XmlIgnore]
        public int Instance { get; private set; }
    }
}
