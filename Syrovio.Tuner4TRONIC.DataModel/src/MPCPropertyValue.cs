using System.Xml.Serialization;

namespace Syrovio.Tuner4TRONIC.DataModel
{
    /// <summary>
    /// Property value class
    /// </summary>
    [System.Serializable]
    public class MPCPropertyValue
    {
        /// <summary>
        /// Member isDirty.
        /// </summary>
        private bool isDirty;

        /// <summary>
        /// Member propertyValue.
        /// </summary>
        private string propertyValue;

        /// <summary>
        /// Gets or sets a value indicating whether the property value attribute was manipulated in the MPC file at a later stage - "IsDirty".
        /// </summary>
        [XmlIgnore]
        public bool IsDirty
        {
            get { return this.isDirty; }
            set { this.isDirty = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether gets or sets the ProgramDevice value of an MPC allocation.
        /// true: program device
        /// false: ignore property when programming.
        /// </summary>
        [XmlAttribute("program")]
        public bool Program { get; set; }

        /// <summary>
        /// Gets or sets Property value as a string - "Value".
        /// </summary>
        [XmlText]
        public string Value
        {
            get
            {
                return this.propertyValue;
            }

            // Any assignment marks the value dirty, including the one XmlSerializer makes while
            // reading the text of the element.
            set
            {
                this.propertyValue = value;
                this.isDirty = true;
            }
        }
    }
}
