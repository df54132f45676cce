using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Syrovio.Tuner4TRONIC.Common;
using Syrovio.Tuner4TRONIC.Common.Helper;

namespace Syrovio.Tuner4TRONIC.DataModel
{
    using System.Linq;
    using System.Xml.Serialization;
    using static Syrovio.Tuner4TRONIC.Common.ApplicationConstants;

    /// <summary>
    /// Seperate DALI 1 and DALI 2 could be handled as seperate instances of DALI device
    /// For that we have to seperate DALI 1 and DALI 2 HW resources.
    ///  Instance 1  1:<DALI 1 resources>
    ///  Instance 2  2:<DALI 2 resources>
    /// </summary>
    [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1650:ElementDocumentationMustBeSpelledCorrectly", Justification = "Reviewed.")]
    [System.Serializable]
    public class SubDevice
    {
        /// <summary>
        /// Subdevices start out permitted, and only the permission check against the ECG
        /// description list turns this off.
        /// </summary>
        private bool isPermittedTobeProgrammed = true;

        /// <summary>
        /// Defining protocol used in this SubDevice = DALI-1 / DALI-2
        /// </summary>
        private ApplicationConstants.ProgInterfaceType interfaceType;

        /// <summary>
        /// Possible Instance, specified bases on the select Address.
        /// </summary>
        private int instance;

        /// <summary>
        /// True
        ///  > This subDevice is readable from Device.
        ///  > This subDevice has property list defined for reading from the device
        /// False
        ///  > This subDevice is not readable from Device.
        ///  > For this subDevice program and report xml files are same. Or this subDevice has no propery list for reading
        /// By default:
        /// Program/Report based on Programming attribue.
        /// </summary>
        private bool readable = true;

        /// <summary>
        /// Gets or sets defining protocol used in this SubDevice = DALI-1 / DALI-2
        /// </summary>
        [XmlIgnore]
        public ApplicationConstants.ProgInterfaceType InterfaceType
        {
            get { return this.interfaceType; }
            set { this.interfaceType = value; }
        }

        /// <summary>
        /// Gets the Possible Instance, specified bases on the select Address.
        /// </summary>
        [XmlIgnore]
        public int Instance
        {
            get { return this.instance; }

            private set { this.instance = value; }
        }

        /// <summary>
        /// Gets a value indicating whether subdevice is lockable subdevice based on class.
        /// </summary>
        [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1650:ElementDocumentationMustBeSpelledCorrectly", Justification = "Reviewed.")]
        [XmlIgnore]
        public bool Lockable
        {
            get
            {
                // class u means that programming of this subdevice is not possible
                return this.PWDProtected == PWDProtected.u ? false : true;
            }
        }

        public int MPCCenter
        {
            get
            {
                try
                {
                    // The first property whose PgmName contains "MultipurposeCenter" supplies the
                    // centre value. A null PropertyList, or a property with a null PgmName or
                    // Format, throws here, and the catch below turns that into 0.
                    var mpcCenterProperty = PropertyList.Where(x => x.PgmName.Contains("MultipurposeCenter")).FirstOrDefault();
                    if (mpcCenterProperty != null && mpcCenterProperty.Format.Scale != null)
                    {
                        // Convert.ToInt16 limits the result to -32768..32767. A Default outside
                        // that range or not numeric throws and falls through to 0, so 0 covers "no
                        // centre property", "no scale" and "unreadable default" alike.
                        return Convert.ToInt16(mpcCenterProperty.Format.Scale.Default);
                    }
                }
                catch { }
                return 0;
            }
        }

        /// <summary>
        /// Gets or sets name of this subDevice. Tool will use PgmName to make Device.xml file name
        /// </summary>
        [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1650:ElementDocumentationMustBeSpelledCorrectly", Justification = "Reviewed.")]
        [XmlAttribute]
        public string PgmName { get; set; }

        /// <summary>
        /// Gets or sets used to make differenciate between subdevice used for programming and for reporting.
        /// Report xml files will named with this attribute.
        /// </summary>
        [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1650:ElementDocumentationMustBeSpelledCorrectly", Justification = "Reviewed.")]
        [XmlAttribute]
        public string ReportName { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether
        /// True
        ///  > This Sub Device is Programmable in Device.
        /// False
        ///  > This subdevice is not programmable in Device.
        ///  > For this subDevice, there is no data sheet section and control gear doesn't support programming.
        /// </summary>
        [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1650:ElementDocumentationMustBeSpelledCorrectly", Justification = "Reviewed.")]
        [XmlAttribute]
        [TrackableAttribute(true)]
        public bool Programming { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether
        /// True
        ///  > This SubDevice is readable from Device.
        ///  > This subDevice has property list defined for reading from the device.
        /// False
        ///  > This SubDevice is not readable from Device.
        ///  > For this subDevice program and report xml files are same. Or this subDevice has no propery list for reading.
        /// By default:
        /// Program/Report based on Programming attribue.
        /// </summary>
        [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1650:ElementDocumentationMustBeSpelledCorrectly", Justification = "Reviewed.")]
        [XmlIgnore]
        public bool Readable
        {
            get
            {
                return this.readable;
            }

            set
            {
                this.readable = value;
            }
        }

        [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1650:ElementDocumentationMustBeSpelledCorrectly", Justification = "Reviewed.")]
        [XmlElement("Property")]
        public List<MPCProperty> PropertyList { get; set; }

        [XmlElement("HwResource")]
        public HWResource HWResources { get; set; }

        [XmlAttribute("PwdClass")]
        public PWDProtected PWDProtected { get; set; }

        /// <summary>
        /// If the ECG description is not present in the List of ECG description present in the Customer file folder, then IsPermittedTobeProgrammed will be False
        /// </summary>
        [XmlIgnore]
        public bool IsPermittedTobeProgrammed
        {
            get
            {
                return isPermittedTobeProgrammed;
            }

            set
            {
                isPermittedTobeProgrammed = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is multiple instance supported.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is multiple instance supported; otherwise, <c>false</c>.
        /// </value>
        [XmlAttribute("MultipleInstance")]
        public bool IsMultipleInstanceSupported { get; set; }

        [XmlAttribute("CRCCheckNotSupported")]
        public bool IsCRCCheckNotSupported { get; set; }

        public int MaxNumberofChannelsSupported
        {
            get
            {
                if (PropertyList != null && PropertyList.Any())
                {
                    // Properties without a Format or without ScaleValues carry no channel
                    // information, so they are left out before the channels are compared.
                    var properties = PropertyList.Where(x => x.Format != null && x.Format.ScaleValues != null).Select(x => x);

                    if (properties != null && properties.Any())
                    {
                        // The ScaleValues of all remaining properties are flattened into one
                        // sequence, so the channel count is the highest Channel on any property.
                        // For example, scale values with channels 1, 2 and 4 give 4, not 3.
                        var scaleValues = properties.SelectMany(x => x.Format.ScaleValues);
                        if (scaleValues != null && scaleValues.Any())
                        {
                            // Convert.ToInt16 throws OverflowException for a channel above 32767,
                            // and unlike MPCCenter nothing here catches it.
                            return Convert.ToInt16(scaleValues.Max(x => x.Channel));
                        }
                    }
                }

                // A null or empty property list, or one with no scale values, reports 0 channels.
                return 0;
            }
        }

        [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1650:ElementDocumentationMustBeSpelledCorrectly", Justification = "Reviewed.")]
        [XmlAttribute("SubsetIndex")]
        public string SubsetIndex { get; set; }

        [XmlIgnore]
        public int SubsetIndexInInterger
        {
            get
            {
                int subsetindex;
                // An absent, blank or non-numeric SubsetIndex attribute falls back to subset 1, so
                // callers always get a usable index. Text such as "2" gives 2, and "abc" gives 1.
                if (!string.IsNullOrWhiteSpace(SubsetIndex) && Int32.TryParse(SubsetIndex, out subsetindex))
                {
                    return subsetindex;
                }

                return 1;
            }
        }

        [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1650:ElementDocumentationMustBeSpelledCorrectly", Justification = "Reviewed.")]
        [XmlAttribute]
        public bool LockProgramming { get; set; }

        /// <summary>
        /// The interface type is stored here and also pushed down to every property. Setting
        /// InterfaceType directly changes only this object and leaves the properties on the old
        /// protocol.
        /// </summary>
        public void SetIntefaceType(ApplicationConstants.ProgInterfaceType interfacetype)
        {
            this.interfaceType = interfacetype;
            if (this.PropertyList != null)
            {
                foreach (var mpcProperty in PropertyList)
                {
                    mpcProperty.InterfaceType = this.interfaceType;
                }
            }
        }

        /// <summary>
        /// If the ECG description is not present in the List of ECG description present in the Customer file folder, then IsPermittedTobeProgrammed will be False
        /// </summary>
        /// <param name="listofInSufficientPermissionValueofECGDescription"></param>
        public void SetIsPermittedToProgramValueofEachMPCProperty(List<string> listofInSufficientPermissionValueofECGDescription)
        {
            // With no property list there is nothing to mark, and only the properties, not this
            // subdevice's own IsPermittedTobeProgrammed, are updated.
            if (this.PropertyList != null)
            {
                foreach (var mpcProperty in PropertyList)
                {
                    mpcProperty.IsPermittedTobeProgrammed = DataModelHelper.Instance.GetIsPermittedToProgramValue(mpcProperty, listofInSufficientPermissionValueofECGDescription);
                }
            }
        }

        /// <summary>
        /// All three per-property flags go back to true, so every property is programmable again
        /// until the permission and mode checks are run again.
        /// </summary>
        public void ResetIsPermittedToProgramAndIsDependentSubDeviceProgrammableValueofEachMPCProperty()
        {
            if (this.PropertyList != null)
            {
                foreach (var mpcProperty in PropertyList)
                {
                    mpcProperty.IsPermittedTobeProgrammed = true;
                    mpcProperty.IsDependentSubDeviceProgrammable = true;
                    mpcProperty.IsPermittedToProgramBasedonSelectedOperatingMode = true;
                }
            }
        }

        /// <summary>
        /// Only the permission flag is reset here; the dependent-subdevice and operating-mode flags
        /// keep whatever values they already had.
        /// </summary>
        public void ResetIsPermittedToProgramValueofEachMPCProperty()
        {
            if (this.PropertyList != null)
            {
                foreach (var mpcProperty in PropertyList)
                {
                    mpcProperty.IsPermittedTobeProgrammed = true;
                }
            }
        }

        /// <summary>
        /// Instance has a private setter, so this method is the only outside way to change it. It
        /// also passes the same value to each property, which keeps the subdevice and its
        /// properties on one instance.
        /// </summary>
        public void SetInstanceValue(int instanceValue)
        {
            this.instance = instanceValue;
            if (this.PropertyList != null)
            {
                foreach (var mpcProperty in PropertyList)
                {
                    mpcProperty.SetInstanceValue(instanceValue);
                }
            }
        }
    }
}
