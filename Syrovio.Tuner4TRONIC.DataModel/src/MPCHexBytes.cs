namespace Syrovio.Tuner4TRONIC.DataModel
{
    using System;
    #pragma warning disable 1570, 1584, 1591
    using System.Diagnostics.CodeAnalysis;

    /// <summary>
    /// Class MPCParameter with propertes.
    /// </summary>
    #pragma warning restore 1570, 1584, 1591
    [Serializable]
    [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1650:ElementDocumentationMustBeSpelledCorrectly", Justification = "Reviewed.")]
    public class MPCHexBytes
    {
        #region Private Data

        // ReSharper disable InconsistentNaming

        /// <summary>
        /// Actual Value
        /// </summary>
        private string setValue;

        #endregion

        #region Xml REST JSON Attributes

        /// <summary>
        /// Gets or sets the Default value.
        /// </summary>
        /// <value>The value.</value>
         [System.Xml.Serialization.XmlAttribute]
        public string Default { get; set; }

        /// <summary>
        /// Gets or sets the Ignore Mask
        /// </summary>
        /// <value>The value.</value>
         [System.Xml.Serialization.XmlAttribute]
        public string Ignore { get; set; }

        /// <summary>
        /// Gets or sets the Off value.
        /// </summary>
        /// <value>The value.</value>
        [System.Xml.Serialization.XmlAttribute]
        public string Off { get; set; }

        /// <summary>
        /// Gets or sets the Initial value.
        /// </summary>
        /// <value>The value.</value>
        [System.Xml.Serialization.XmlAttribute("Initial")]
        public string Initial { get; set; }


        /// <summary>
        /// Gets or sets the value.
        /// </summary>
        /// <value>The value.</value>
        [System.Xml.Serialization.XmlAttribute]
        public string SetValue
        {
            get
            {
                // A null or empty stored value falls back to Default, so an unset parameter always
                // reads as its default.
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
                // Null and empty are stored as given, which makes the getter return Default again.
                if (!string.IsNullOrEmpty(value))
                {
                    // Every occurrence of "0x" is removed, not only a leading one, so "0x1F" is
                    // stored as "1F".
                    if (value.Contains("0x"))
                    {
                        this.setValue = value.Replace("0x", string.Empty);
                    }
                    else
                    {
                        this.setValue = value;
                    }
                }
                else
                {
                    this.setValue = value;
                }
            }
        }

        /// <summary>
        /// Gets the type.
        /// </summary>
        /// <value>The type.</value>
        public string TypeField
        {
            // Fixed type name reported for this parameter; it is not serialized.
            get { return "xsd:string"; }
        }

        /// <summary>
        /// Gets the JSON & REST type.
        /// </summary>
        /// <value>The JSON & REST type.</value>
        [System.Xml.Serialization.XmlAttribute("Type")]
        public string TypeFieldToBeSaved
        {
            // Always null, so XmlSerializer omits the Type attribute on write, and with no setter
            // the attribute is not read back on load.
            get { return null; }
        }

        /// <summary>
        /// Gets or sets the Size.
        /// </summary>
        /// <value>The Size.</value>
        [System.Xml.Serialization.XmlAttribute("Length")]
        public string Length
        {
            // Kept as a string like the other values; no check ties it to the length of SetValue.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the max size.
        /// </summary>
        /// <value>The max size.</value>
        [System.Xml.Serialization.XmlAttribute]
        public string Max { get; set; }

        /// <summary>
        /// Gets or sets the channel.
        /// </summary>
        /// <value>The channel.</value>
        [System.Xml.Serialization.XmlAttribute("Instance")]
        public int Channel { get; set; }

        #endregion
    }
}
