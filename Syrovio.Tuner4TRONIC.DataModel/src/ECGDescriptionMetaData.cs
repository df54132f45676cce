namespace Syrovio.Tuner4TRONIC.DataModel
{
    using System;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Xml.Serialization;
    using Common;
    using Common.Helper;
    using Common.Helpers;
    using Newtonsoft.Json;

    /// <summary>
    /// Contains the device details.
    /// </summary>
    [Serializable]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1650:ElementDocumentationMustBeSpelledCorrectly", Justification = "Reviewed.")]
    public class ECGDescriptionMetaData : NotificationObject
    {
        #region private member variables

        /// <summary>
        /// Vendor
        /// </summary>
        private string vendor = string.Empty;

        /// <summary>
        /// Device type name
        /// </summary>
        private string deviceType = string.Empty;

        /// <summary>
        /// Device description
        /// </summary>
        private string devicedescription = string.Empty;

        /// <summary>
        /// DALI Clear Address
        /// </summary>
        private bool daliClearAddress = true;

        /// <summary>
        /// Multiplicity is "1" by default.
        /// </summary>
        private string multiplicity;

        /// <summary>
        /// ECG Type
        /// </summary>
        private ApplicationConstants.ECGTypes ecgType = ApplicationConstants.ECGTypes.NONDALI;

        /// <summary>
        /// GTIN
        /// </summary>
        private ulong gtin;

        #endregion

        /// <summary>
        /// Initializes a new instance of the ECGDescriptionMetaData class.
        /// </summary>
        public ECGDescriptionMetaData()
        {
            // Set here rather than at the field so every instance starts with one unit, even
            // before any XML or JSON values are applied.
            this.multiplicity = "1";
        }

        #region public properties

        #region attribute properties

        /// <summary>
        /// Gets or sets basic code.
        /// </summary>
        [XmlElement]
        public string BasicCode { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the DALI clear address is enable/disable.
        /// </summary>
        [XmlElement]
        [Trackable(true)]
        public bool DALIClearAddress
        {
            get
            {
                return this.daliClearAddress;
            }
            
            set
            {
                this.daliClearAddress = value;
                this.RaisePropertyChanged(() => this.DALIClearAddress);
            }
        }

        /// <summary>
        /// Gets or sets device description.
        /// </summary>
        [Trackable(true)]
        public string DeviceDescription
        {
            get
            {
                return this.devicedescription;
            }
            
            set
            {
                this.devicedescription = value;
                this.RaisePropertyChanged(() => this.DeviceDescription);
            }
        }

        /// <summary>
        /// Gets or sets the name of the device type.
        /// </summary>
        /// <value>The name of the device type.</value>
        [XmlElement]
        [Trackable(true)]
        public string DeviceTypeName
        {
            get { return this.deviceType; }
            set
            {
                this.deviceType = value;
                this.RaisePropertyChanged(() => this.DeviceTypeName);
            }
        }

        /// <summary>
        /// Gets or sets the FW major.
        /// </summary>
        /// <value>The FW major.</value>
        [XmlElement]
        [JsonProperty(PropertyName = "fwVersion")]
        public byte FW_Major { get; set; }

        /// <summary>
        /// Gets or sets the FW minor.
        /// </summary>
        /// <value>The FW minor.</value>
        [XmlIgnore]
        public byte FW_Minor { get; set; }

        ///<summary>
        ///Gets a value indicating whether the device is a dummy device with GTIN = 0 and ModelID = 0 .
        ///</summary>
        ///<value><c>true</c> if this instance is dummy device; otherwise, <c>false</c>.</value>
        [XmlIgnore]
        public bool IsDummyDevice
        {
            // Both identifiers must be zero; a device with a GTIN of 0 but a nonzero ModelID is
            // not treated as a dummy.
            get { return this.GTIN == 0 && this.ModelID == 0; }
        }

        /// <summary> 
        /// Gets or sets the GTIN.
        /// </summary> 
        /// <value>The GTIN.</value> 
        [XmlElement]
        [Trackable(true)]
        [JsonProperty(PropertyName = "gtin")]
        public ulong GTIN
        {
            get
            {
                return this.gtin;
            }

            set
            {
                this.gtin = value;
                this.RaisePropertyChanged(() => this.GTIN);
            }
        }

        /// <summary>
        /// Gets or sets the serial number of the driver the description was read from.
        /// </summary>
        [XmlElement]
        public ulong SerialNumber { get; set; }

        /// <summary>
        /// Gets or sets the HW major.
        /// </summary>
        /// <value>The HW major.</value>
        [XmlElement]
        [JsonProperty(PropertyName = "hwVersion")]
        public byte HW_Major { get; set; }

        /// <summary>
        /// Gets the complete image path with file name
        /// </summary>
        /// <value>The image complete path.</value>
        public string ImageFileCompletePath
        {
            get
            {
                // A null or empty file name yields an empty string instead of a path that points
                // at the image folder itself.
                if (string.IsNullOrEmpty(this.ImageFileName))
                {
                    return string.Empty;
                }

                // If ImageFileName is rooted, Path.Combine returns it as is and ignores the
                // application image folder.
                return Path.Combine(Common.ApplicationConstants.ApplicationDeviceImagePath, this.ImageFileName);
            }
        }

        /// <summary>
        /// Gets or sets the image file path.
        /// </summary>
        [JsonProperty(PropertyName = "picRef")]
        public string ImageFileName { get; set; }

        /// <summary>
        /// Gets or sets vendor name.
        /// </summary>
        [XmlElement("Vendor")]
        [Trackable(true)]
        public string Vendor
        {
            get
            {
                return this.vendor;
            }
            
            set
            {
                this.vendor = value;
                this.RaisePropertyChanged(() => this.Vendor);
            }
        }

        /// <summary>
        /// Gets the vendor type.
        /// </summary>
        [XmlIgnore]
        public ApplicationConstants.VendorType VendorType
        {
            get
            {
                // An empty or missing vendor counts as SYROVIO, and the match ignores case, so
                // "syrovio" and "SYROVIO" give the same result.
                if (string.IsNullOrEmpty(this.Vendor) || string.Compare(this.Vendor, ApplicationConstants.VendorType.SYROVIO.ToString(), true) == 0)
                {
                    return ApplicationConstants.VendorType.SYROVIO;
                }

                // Every other non-empty vendor string, whatever its value, maps to NONOSRAM.
                return ApplicationConstants.VendorType.NONOSRAM;
            }
        }

        #endregion

        /// <summary>
        /// Gets Interface types.
        /// </summary>
        /// <value>The interface types.</value>
        public ApplicationConstants.ProgInterfaceType[] InterfaceTypes
        {
            get
            {
                // Returns null rather than an empty array when no InterfaceType elements were
                // read, so callers must check for null.
                if (this.SupportedInterfaceTypes != null)
                {
                    return (from x in this.SupportedInterfaceTypes select x.ProgrammingInterface).ToArray();
                }

                return null;
            }
        }

        /// <summary>
        /// Gets or sets SupportedInterfaceTypes.
        /// </summary>
        [XmlElement("InterfaceType")]
        public InterfaceType[] SupportedInterfaceTypes { get; set; }

        /// <summary>
        /// Gets or sets NFC Online Programming.
        /// </summary>
        [XmlElement]
        public string NFC_OnlineProgramming { get; set; }

        /// <summary>
        /// Gets a value indicating whether NFC Online Programming is supported.
        /// </summary> 
        [XmlIgnore]
        public bool IsNFCOnlineProgrammingSupported
        {
            get
            {
                if (!string.IsNullOrEmpty(this.NFC_OnlineProgramming))
                {
                    // Only "Yes" or "True", in any letter case, enable NFC online programming;
                    // values such as "1" or "Y" count as unsupported.
                    if ((string.Compare(this.NFC_OnlineProgramming, "Yes", true) == 0) || (string.Compare(this.NFC_OnlineProgramming, "True", true) == 0))
                    {
                        return true;
                    }
                }

                return false;
            }
        }

        /// <summary>
        /// Gets or sets the ECG Type.
        /// </summary>
        [XmlElement("ECGType")]
        public ApplicationConstants.ECGTypes ECGType
        {
            get
            {
                return this.ecgType;
            }
            
            set
            {
                this.ecgType = value;
                this.RaisePropertyChanged(() => this.ECGType);
            }
        }

        /// <summary>
        /// Gets or sets the multiplicity.
        /// </summary>
        /// <value>The multiplicity.</value>
        [XmlElement("Multiplicity")]
        [Trackable(true)]
        public string Multiplicity
        {
            get
            {
                // An empty or null stored value reads back as "1", so setting the property to null
                // still reports a single unit.
                if (string.IsNullOrEmpty(this.multiplicity))
                {
                    return "1";
                }

                return this.multiplicity;
            }

            set
            {
                this.multiplicity = value;
                this.RaisePropertyChanged(() => this.Multiplicity);
            }
        }
        
        /// <summary>
        /// Gets the multiplicity count.
        /// </summary>
        [XmlIgnore]
        public int MultiplicityCount
        {
            get
            {
                // "*" stands for an unbounded count here and is reported as 1. The empty-string
                // check never matches because the getter already replaces empty values with "1".
                if (this.Multiplicity == "*" || string.IsNullOrEmpty(this.Multiplicity))
                {
                    return 1;
                }

                if (!string.IsNullOrEmpty(this.Multiplicity))
                {
                    // Convert.ToInt32 throws FormatException for any other non-numeric text, for
                    // example "2..4", and OverflowException for values outside the int range.
                    return Convert.ToInt32(this.Multiplicity);
                }

                return 1;
            }
        }

        /// <summary>
        /// Gets or sets LSCP version i.e. Sub ID.
        /// </summary>
        [XmlElement]
        public string LEDSetVersion { get; set; }

        /// <summary>
        /// Gets or sets OEMs.
        /// </summary>
        public OEM OEM { get; set; }

        /// <summary>
        /// Gets or sets rated DimmingRange.
        /// </summary>
        [XmlElement]
        public RatedDimmingRange RatedDimmingRange { get; set; }

        /// <summary>
        /// Gets or sets model ID.
        /// </summary>
        [XmlElement]
        public int ModelID { get; set; }

        /// <summary>
        /// Gets or sets Slow programming value detected on device.
        /// </summary>
        [XmlElement]
        public string Slowprogramming { get; set; }

        /// <summary>
        /// Gets or sets the NAED.
        /// </summary>
        /// <value>The naed.</value>
        [XmlElement]
        [JsonProperty(PropertyName = "naed")]
        public string NAED { get; set; }

        /// <summary>
        /// Gets or sets the URL link of the supported devices for FW upgrade
        /// </summary>
        /// <value>  
        /// The URL.
        /// </value>
        [XmlElement]
        public string URL { get; set; } 

        /// <summary>
        /// Gets or sets MaxInstance Attribute.
        /// </summary>
        [XmlElement("MaxInstance")]
        public string MaxInstance { get; set; }

        /// <summary>
        /// Gets Supported MaxInstance.
        /// </summary>
        public int SupportedMaxInstance 
        { 
            get
            {
                 // Whitespace-only or missing text gives 0; any other non-numeric text makes
                 // Convert.ToInt32 throw.
                 if (!string.IsNullOrWhiteSpace(this.MaxInstance))
                    return Convert.ToInt32(this.MaxInstance);
                 return 0;
            } 
        }

        /// <summary>
        /// Gets or sets supported DALI Monitoring version.
        /// </summary>
        [XmlElement("MonitoringDataVersion")]
        public string MonitoringDataVersion { get; set; }

        /// <summary>
        /// Gets DALI Monitoring version in decimal.
        /// </summary>
        public decimal MonitoringDataVersionInDecimal
        {
            get
            {
                decimal outputVerDecimalToModel;
                // Parsing uses the invariant culture, so a value such as "1.5" parses the same
                // on every system. Text that cannot be parsed
                // gives zero instead of throwing.
                if (!String.IsNullOrEmpty(MonitoringDataVersion) && decimal.TryParse(MonitoringDataVersion, NumberStyles.Number, CultureInfo.InvariantCulture, out outputVerDecimalToModel))
                {
                    return outputVerDecimalToModel;
                }

                return decimal.Zero;
            }
        }

        /// <summary>
        /// Gets or sets the Name of feature.
        /// </summary>
        /// <value>Eg. Device is WIFI-> wifiFeatureName: 14/00</value>
        [XmlElement("DaliName")]
        public string DaliFeatureName { get; set; }

        #endregion Public properties

        #region Ignored Properties

        /// <summary>
        /// Gets or sets ID.
        /// </summary>
        /// <value>The ID.</value>
        [XmlIgnore]
        [JsonProperty(PropertyName = "id")]
        public string ID { get; set; }

        /// <summary>
        /// Gets or sets Serial.
        /// </summary>
        /// <value>The Serial.</value>
        [XmlIgnore]
        [JsonProperty(PropertyName = "serial")]
        public int Serial { get; set; }

        /// <summary>
        /// Gets or sets XMLRef.
        /// </summary>
        /// <value>The XMLRef.</value>
        [XmlIgnore]
        [JsonProperty(PropertyName = "xmlRef")]
        public string XMLRef { get; set; }

        #endregion Ignored Properties
    }
}
