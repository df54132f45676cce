using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;

namespace Syrovio.Tuner4TRONIC.DataModel
{
    /// <summary>
    /// Scale class
    /// </summary>
    [System.Serializable]
    [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1650:ElementDocumentationMustBeSpelledCorrectly", Justification = "Reviewed.")]
    public class MPCScale
    {
        /// <summary>
        /// Member multiplier.
        /// </summary>
        private decimal multiplier = 1;

        /// <summary>
        /// Member setValue.
        /// </summary>
        private string setValue;

        /// <summary>
        /// Member instance.
        /// </summary>
        private int instance;

        /// <summary>
        /// Gets or sets the default value - "Default".
        /// </summary>
        [XmlAttribute]
        public string Default { get; set; }

        /// <summary>
        /// Gets or sets the exponent - "exponent".
        /// </summary>
        [XmlAttribute]
        public decimal Exponent { get; set; }

        /// <summary>
        /// Gets or sets the ignore Value - "ignore".
        /// </summary>
        [XmlAttribute]
        public string Ignore { get; set; }

        /// <summary>
        /// Gets or sets the max value.
        /// </summary>
        [XmlAttribute]
        public string Max { get; set; }

        /// <summary>
        /// Gets or sets the min value.
        /// </summary>
        [XmlAttribute]
        public string Min { get; set; }

        /// <summary>
        /// Gets or sets the multiplier value.
        /// </summary>
        [XmlAttribute]
        public decimal Multiplier
        {
            // Defaults to 1 when the attribute is missing, so a scale without a multiplier keeps
            // the value unchanged.
            get { return this.multiplier; }
            set { this.multiplier = value; }
        }

        /// <summary>
        /// Gets or sets the off value.
        /// </summary>
        [XmlAttribute]
        public string Off { get; set; }

        /// <summary>
        /// Gets or sets the offset value.
        /// </summary>
        [XmlAttribute]
        public decimal Offset { get; set; }

        /// <summary>
        /// Gets or sets the initial value.
        /// </summary>
        [XmlAttribute("Initial")]
        public string Initial { get; set; }

        /// <summary>
        /// Gets or sets the set value depends upon the Default value - "SetValue".
        /// </summary>
        [XmlAttribute]
        public string SetValue
        {
            get
            {
                // An empty or missing SetValue falls back to Default, so serialization writes the
                // Default text as SetValue.
                if (string.IsNullOrEmpty(this.setValue))
                {
                    return this.Default;
                }
                else
                {
                    return this.setValue;
                }
            }

            set
            {
                this.setValue = value;
            }
        }

        /// <summary>
        /// Gets or sets the type value - "Type".
        /// </summary>
        [XmlAttribute("Type")]
        public string TypeField { get; set; }

        /// <summary>
        /// Gets or sets the channel type value of the scale -"Instance".
        /// </summary>
        [XmlAttribute("Instance")]
        public int Channel { get; set; }

        /// <summary>
        /// Gets or sets the instance value of the scale.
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

        #region Public Methods

        /// <summary>
        /// Sets the instance value.
        /// </summary>
        /// <param name="instanceValue">Instance value of the respective scale.</param>
        public void SetInstanceValue(int instanceValue)
        {
            // Channel comes from the "Instance" attribute; this runtime instance is separate and
            // not serialized.
            this.instance = instanceValue;
        }

        #endregion
    }
}
