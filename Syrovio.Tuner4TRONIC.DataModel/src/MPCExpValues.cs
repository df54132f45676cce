using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;

namespace Syrovio.Tuner4TRONIC.DataModel
{
    /// <summary>
    /// Expression Values
    /// </summary>
    [System.Serializable]
    [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1650:ElementDocumentationMustBeSpelledCorrectly", Justification = "Reviewed.")]
    public class MPCExpValues
    {
        #region Private Variables

        /// <summary>
        /// Member setvalueObject.
        /// </summary>
        private string setvalueObject;

        /// <summary>
        /// Member setValue.
        /// </summary>
        private byte? setValue;

        /// <summary>
        /// Member instance.
        /// </summary>
        private int instance;

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the default value - "Default".
        /// </summary>
        [XmlAttribute]
        public byte Default { get; set; }

        /// <summary>
        /// Gets or sets the exponent  - "ExpValue".
        /// </summary>
        [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1650:ElementDocumentationMustBeSpelledCorrectly", Justification = "Reviewed.")]
        [XmlElement]
        public List<MPCExpValue> ExpValue { get; set; }

        /// <summary>
        /// Gets or sets the Setvalue value - "Value".
        /// </summary>
        [XmlIgnore]
        public byte? SetValue
        {
            // The getter reads only the string backing field, so a value assigned here is returned
            // as the parsed text of SetValueValue, never from the setValue field.
            get
            {
                // With no stored text the getter falls back to Default, so it never yields null
                // even though the type is nullable.
                if (this.setvalueObject == null || this.setvalueObject == string.Empty)
                {
                    return this.Default;
                }

                // byte.Parse throws on text that is not a number in 0 to 255, for example text
                // loaded from the "SetValue" attribute.
                return byte.Parse(this.setvalueObject);
            }

            set
            {
                this.setValue = value;
                // Assigning null stores the empty string, which the getters then treat as unset
                // and answer with Default.
                this.SetValueValue = value.ToString();
            }
        }

        /// <summary>
        /// Gets or sets the SetValueValue.
        /// </summary>
        [XmlAttribute("SetValue")]
        public string SetValueValue
        {
            get
            {
                // Whitespace-only text also counts as unset here, while the SetValue getter checks
                // only null and empty, so text of spaces reaches byte.Parse there.
                if (string.IsNullOrWhiteSpace(this.setvalueObject))
                {
                    // Writing Default back as the attribute value means serialization always emits
                    // SetValue, even when it was never set.
                    return this.Default.ToString();
                }

                return this.setvalueObject;
            }

            set
            {
                this.setvalueObject = value;
            }
        }

        /// <summary>
        /// Gets or sets the startindex values - "startindex".
        /// </summary>
        [XmlAttribute]
        public byte StartIndex { get; set; }

        /// <summary>
        /// Gets or sets the type of expression values - "Type".
        /// </summary>
        [XmlAttribute]
        public string Type { get; set; }

        /// <summary>
        /// Gets or sets the channel type  - "Channel".
        /// </summary>
        [XmlAttribute("Instance")]
        public int Channel { get; set; }

        /// <summary>
        /// Gets or sets the instance value of the expression values.
        /// </summary>
        [XmlIgnore]
        public int Instance
        {
            get
            {
                return this.instance;
            }

            private set
            {
                this.instance = value;
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Sets the instance value.
        /// </summary>
        /// <param name="instanceValue">Instance value of the respective expression value.</param>
        public void SetInstanceValue(int instanceValue)
        {
            // Channel comes from the "Instance" XML attribute; this separate runtime value is not
            // serialized.
            this.instance = instanceValue;
        }

        #endregion
    }
}
