/*
 * XML-serializable enumeration setting: its permitted values, a default, and the chosen value kept
 * as SetValue attribute text, which falls back to Default when missing.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;

namespace Syrovio.Tuner4TRONIC.DataModel
{
    [Serializable] [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1650:ElementDocumentationMustBeSpelledCorrectly", Justification = "Reviewed.")]
    public class MPCEnumValues
    {
        /// <summary>
        /// Single source of the chosen value for both SetValue and SetValueValue.
        /// </summary>
        private string setvalueObject;

        private byte? setValue;

        private int instance;

        [XmlAttribute]
        public byte Default { get; set; }

        [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1650:ElementDocumentationMustBeSpelledCorrectly", Justification = "Reviewed.")]
        [XmlElement]
        public List<MPCEnumValue> EnumValue { get; set; }

        /// <summary>
        /// Reads the text field, not setValue. Null or empty text yields Default, and other text
        /// goes through byte.Parse, which throws on non-numeric or out-of-range text such as "300".
        /// Assigning null stores an empty string, so later reads return Default.
        /// </summary>
        [XmlIgnore]
        public byte? SetValue
        {
            get
            {
                if (setvalueObject == null || setvalueObject == string.Empty)
                {
                    return Default;
                }

                return byte.Parse(setvalueObject);
            }

            set
            {
                setValue = value;
                SetValueValue = value.ToString();
            }
        }

        [XmlAttribute("SetValue")]
        public string SetValueValue
        {
            get
            {
                if (string.IsNullOrWhiteSpace(setvalueObject))
                {
                    return Default.ToString();
                }

                return setvalueObject;
            }

            set
            {
                setvalueObject = value;
            }
        }

        [XmlAttribute]
        public string Type { get; set; }

        /// <summary>
        /// Serialized under the Instance attribute; the Instance property itself is skipped by XML
        /// and set only through SetInstanceValue.
        /// </summary>
        [XmlAttribute("Instance")]
        public int Channel { get; set; }

        [XmlIgnore]
        public int Instance
        {
            get
            {
                return instance;
            }

            private set
            {
                instance = value;
            }
        }

        public void SetInstanceValue(int instanceValue)
        {
            instance = instanceValue;
        }
    }
}
