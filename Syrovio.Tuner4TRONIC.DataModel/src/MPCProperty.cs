using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using Syrovio.Tuner4TRONIC.Common;

namespace Syrovio.Tuner4TRONIC.DataModel
{
    /// <summary>
    /// Class MPCProperty - Represents the details of a MPC Property.
    /// </summary>
    [System.Serializable]
    [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1650:ElementDocumentationMustBeSpelledCorrectly", Justification = "Reviewed.")]
    public class MPCProperty
    {
        /// <summary>
        /// Field to hold whether the property is permitted to be programmed.
        /// </summary>
        private bool isPermittedTobeProgrammed = true;

        /// <summary>
        /// Field to hold whether the dependent sub device of the property is programmable.
        /// </summary>
        private bool isDependentSubDeviceProgrammable = true;

        /// <summary>
        /// Field to hold whether the property is permitted to be programmed based on the selected operating mode.
        /// </summary>
        private bool isPermittedToProgramBasedonSelectedOperatingMode = true;

        /// <summary>
        /// Field to hold the instance value of the property.
        /// </summary>
        private int instance;

        /// <summary>
        /// Values of the scale "Type" attribute (MPCScale.TypeField) for the non-numeric scales.
        /// </summary>
        public static class ScaleType
        {
            public const string HexBytes = "xsd:hexBinary";
            public const string Time = "xsd:time";
            public const string Date = "xsd:date";
            public const string DateAndTime = "xsd:dateTime";
            public const string String = "xsd:string";
        }

        /// <summary>
        /// Gets or sets the programming interface type used to select the allocation.
        /// </summary>
        [XmlIgnore]
        public ApplicationConstants.ProgInterfaceType InterfaceType { get; set; }

        /// <summary>
        /// Gets or sets the instance value of the MPCProperty.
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

        /// <summary>
        /// Gets or sets the access type of the MPCproperty.
        /// </summary>
        [XmlAttribute]
        public string AccessType { get; set; }

        /// <summary>
        /// Gets or sets the allocations list.
        /// </summary>
        [XmlElement("Allocation")]
        public MPCPropertyAllocation[] Allocations { get; set; }

        /// <summary>
        /// Picks the allocation for InterfaceType; for UsbDevice the match must also have the same
        /// Instance, and null is returned when none fits.
        /// </summary>
        [XmlIgnore]
        public MPCPropertyAllocation Allocation
        {
            get
            {
                if (Allocations != null)
                {
                    var genericallocation = Allocations.FirstOrDefault(x => x.Interface == InterfaceType);
                    if (genericallocation != null)
                    {
                        if (InterfaceType == ApplicationConstants.ProgInterfaceType.UsbDevice)
                        {
                            // A generic UsbDevice entry exists, but only the one for this Instance
                            // is returned, which may be null even though a UsbDevice allocation
                            // was found.
                            return Allocations.FirstOrDefault(x => x.Instance == Instance && x.Interface == ApplicationConstants.ProgInterfaceType.UsbDevice);
                        }

                        return genericallocation;
                    }
                    else
                    {
                        if (InterfaceType == ApplicationConstants.ProgInterfaceType.UsbDevice)
                        {
                            // Without a UsbDevice entry, a Durasys or Practice allocation for the
                            // same Instance is used in its place.
                            var usbdeviceAllocation = Allocations.FirstOrDefault(x => (x.Interface == ApplicationConstants.ProgInterfaceType.UsbDevice || x.Interface == ApplicationConstants.ProgInterfaceType.Durasys || x.Interface == ApplicationConstants.ProgInterfaceType.Practice) && x.Instance == Instance);

                            if (usbdeviceAllocation != null)
                            {
                                return usbdeviceAllocation;
                            }
                        }

                        // These interfaces take the first non-UsbDevice allocation in document
                        // order; any other interface without a direct match gets null.
                        if (InterfaceType == ApplicationConstants.ProgInterfaceType.UsbStore || InterfaceType == ApplicationConstants.ProgInterfaceType.UsbProxy || InterfaceType == ApplicationConstants.ProgInterfaceType.Ets)
                        {
                            return Allocations.Where(x => x.Interface != ApplicationConstants.ProgInterfaceType.UsbDevice).FirstOrDefault();
                        }
                    }
                }

                return null;
            }
        }

        /// <summary>
        /// Gets or sets the display MPC object.
        /// </summary>
        [XmlElement]
        public MPCPropertyDisplay Display { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the current device status of this dependent subdevice is to be programmed.
        /// Please ensure this will be set only from the Parameter Setting wizard only when the current device status of the dependent sub device is readonly or off.
        /// In normal scenario set this property value is true.
        /// </summary>
        [XmlIgnore]
        public bool IsPermittedTobeProgrammed
        {
            get { return this.isPermittedTobeProgrammed; }
            set { this.isPermittedTobeProgrammed = value; }
        }

        /// <summary>
        /// Gets a value indicating whether the property could be programmed or not.
        /// </summary>
        [XmlIgnore]
        public bool IsProgrammable
        {
            // All three flags default to true, so a property is programmable unless one of them
            // has been cleared.
            get { return this.IsPermittedTobeProgrammed && this.IsDependentSubDeviceProgrammable && this.IsPermittedToProgramBasedonSelectedOperatingMode; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the dependent sub device of the property is programmable or not.
        /// </summary>
        [XmlIgnore]
        public bool IsDependentSubDeviceProgrammable
        {
            get { return this.isDependentSubDeviceProgrammable; }
            set { this.isDependentSubDeviceProgrammable = value; }
        }

        /// <summary>
        /// Gets or sets the format MPC object.
        /// </summary>
        [XmlElement]
        public MPCPropertyFormat Format { get; set; }

        /// <summary>
        /// Gets or sets the programming name of the MPCProperty.
        /// </summary>
        [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1650:ElementDocumentationMustBeSpelledCorrectly", Justification = "Reviewed.")]
        [XmlAttribute]
        public string PgmName { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this attribute is to be displayed in report.
        /// </summary>
        [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1650:ElementDocumentationMustBeSpelledCorrectly", Justification = "Reviewed.")]
        [XmlAttribute("Report")]
        public string Report { get; set; }

        /// <summary>
        /// Gets a value indicating whether the property is to be displayed in report or not.
        /// </summary>
        [XmlIgnore]
        public bool IsMPCPropertyToBeDisplayedInReport
        {
            get
            {
                // Convert.ToBoolean accepts only "True" or "False" in any case, with surrounding
                // whitespace; other text such as "1" throws FormatException.
                return this.Report != null && Convert.ToBoolean(this.Report);
            }
        }

        /// <summary>
        /// Gets or sets the Device Type of the MPCProperty.
        /// </summary>
        [XmlAttribute]
        public string DeviceType { get; set; }

        /// <summary>
        /// Gets or sets the propertyValue object.
        /// </summary>
        [XmlElement("Value")]
        public MPCPropertyValue PropertyValue { get; set; }

        /// <summary>
        /// Gets or sets the userRights necessary to access to the MPCProperty.
        /// </summary>
        [XmlAttribute]
        public string UserLevel { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the attribute is Volatile.
        /// </summary>
        [XmlAttribute]
        public bool Volatile { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the attribute has permission for Write.
        /// </summary>
        [XmlAttribute("PermW")]
        public string PermissionWrite { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the property is permitted to be programmed or not based on the operating mode of the LED Module.
        /// </summary>
        [XmlIgnore]
        public bool IsPermittedToProgramBasedonSelectedOperatingMode 
        {
            get { return this.isPermittedToProgramBasedonSelectedOperatingMode; }
            set { this.isPermittedToProgramBasedonSelectedOperatingMode = value; }
        }

        #region public methods

        /// <summary>
        /// Sets the instance value for the particular property.
        /// </summary>
        /// <param name="instanceValue">Instance value of the respective property.</param>
        public void SetInstanceValue(int instanceValue)
        {
            this.instance = instanceValue;
            if (this.Format != null)
            {
                // The Format keeps its own instance so its per-channel lookups (Scale, Enum,
                // ExpValues, HexBytes, EnumValues) use the same channel as this property.
                this.Format.SetInstanceValue(instanceValue);
            }
        }

        /// <summary>
        /// This method checks the instance value of the property and also the count of the Format, Enum, Scale.
        /// </summary>
        /// <returns>return the Instance Count of the property.</returns>
        public int InstanceCountOftheProperty()
        {
            // The first non-empty list wins in this order: scales, enum values, exp values, enums,
            // hex bytes; 0 means no Format or all lists empty.
            if (this.Format != null)
            {
                if (this.Format.ScaleValues != null && this.Format.ScaleValues.Count() > 0)
                {
                    return this.Format.ScaleValues.Count;
                }

                if (this.Format.ListOfEnumValues != null && this.Format.ListOfEnumValues.Count() > 0)
                {
                    return this.Format.ListOfEnumValues.Count;
                }
                
                if (this.Format.ListOfExpValues != null && this.Format.ListOfExpValues.Count() > 0)
                {
                    return this.Format.ListOfExpValues.Count;
                }

                if (this.Format.ListOfEnums != null && this.Format.ListOfEnums.Count() > 0)
                {
                    return this.Format.ListOfEnums.Count;
                }

                if (this.Format.ListofHexBytes != null && this.Format.ListofHexBytes.Count() > 0)
                {
                    return this.Format.ListofHexBytes.Count;
                }
            }

            return 0;
        }

        /// <summary>
        /// Create copy of object.
        /// </summary>
        /// <param name="objectToSerialize">Object to create a copy.</param>
        /// <returns>Copied object.</returns>
        public MPCProperty CreateCopyofObject(MPCProperty objectToSerialize)
        {
            // Copies by serializing to XML and reading it back, so XmlIgnore members such as
            // InterfaceType, Instance and the programmability flags come back at their defaults.
            XmlWriterSettings settings = new XmlWriterSettings()
            {
                Indent = true,
                IndentChars = "\t",
                Encoding = Encoding.GetEncoding("ISO-8859-1")
            };

            XmlSerializerNamespaces ns = new XmlSerializerNamespaces();
            // The empty prefix and namespace keep the default xsi/xsd declarations out of the
            // written XML.
            ns.Add(string.Empty, string.Empty);
            // Writing to a StringBuilder produces UTF-16 text, so the ISO-8859-1 setting only
            // changes the encoding named in the XML declaration.
            StringBuilder output = new StringBuilder();

            using (XmlWriter writer = XmlWriter.Create(output, settings))
            {
                XmlSerializer mpcPropertySerializer = new XmlSerializer(typeof(MPCProperty));

                // Serialize the MPC Property
                mpcPropertySerializer.Serialize(writer, objectToSerialize, ns);
            }

            XmlSerializer serializer = new XmlSerializer(typeof(MPCProperty));
            TextReader textreader = new StringReader(output.ToString());
            return (MPCProperty)serializer.Deserialize(textreader);
        }
        #endregion
    }
}
