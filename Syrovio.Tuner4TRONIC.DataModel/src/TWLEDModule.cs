namespace Syrovio.Tuner4TRONIC.DataModel
{
    using System.Collections.Generic;
    using System.Xml.Serialization;
    using Syrovio.Tuner4TRONIC.Common;

    /// <summary>
    /// Led module data will be in a separate xml file as "LEDModule_id.xml" (i.e. LEDModule_20.xml)
    /// </summary>
    [XmlRoot("LEDModule")]
    [System.Serializable]
    public class TWLEDModule
    {
        /// <summary>
        /// Type of a custom LED module, which is not checked against the LED module list.
        /// </summary>
        public const TWLEDModuleType LEDModuleTypeCustom = TWLEDModuleType.CUSTOM;

        /// <summary>
        /// Undefined is the starting value, so a file without a Type attribute still yields a
        /// defined module type instead of the enum's zero value.
        /// </summary>
        private TWLEDModuleType ledModuleType = TWLEDModuleType.Undefined;

        /// <summary>
        /// Gets or sets list of LED module properties belongs to TW
        /// </summary>
        [XmlElement("Property")]
        public List<MPCTWLEDModuleProperty> LEDModuleProperties { get; set; }

        /// <summary>
        /// Gets or sets name of the LED module
        /// </summary>
        [XmlAttribute("Name")]
        public string LEDModuleName  {get; set; } 

        /// <summary>
        /// Gets or sets ID of the LED module Id
        /// </summary>
         [XmlAttribute("ID")]
        public int LEDModuleID { get; set; }

        /// <summary>
        /// Gets or sets type of the LED module
        /// </summary>
        [XmlAttribute("Type")]
        public TWLEDModuleType LEDModuleType
        {
            get
            {
                return this.ledModuleType;
            }

            set
            {
                this.ledModuleType = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether while reading LED module for the base parameter of LED module
        /// </summary>
        [XmlAttribute("Custom")]
        public bool IsCustomType { get; set; }

        /// <summary>
        /// Gets the LED module type display value.
        /// </summary>
        [XmlIgnore]
        public string LEDModuleTypeDisplayValue
        {
            get
            {
                // The text comes from the enum member's XML name rather than the C# identifier, so
                // the displayed type matches the spelling used in the LED module files.
                return this.LEDModuleType.XmlEnumToString();
            }
        }

        /// <summary>
        /// Gets or sets LED module file name
        /// </summary>
        [XmlIgnore]
        public string LEDModuleFileName { get; set; }
    }
}
