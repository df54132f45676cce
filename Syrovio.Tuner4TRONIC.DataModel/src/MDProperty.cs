namespace Syrovio.Tuner4TRONIC.DataModel
{
    using System;
    using System.CodeDom;
    using System.Diagnostics.CodeAnalysis;
    using System.Xml.Serialization;
    using Syrovio.Tuner4TRONIC.Common;

    /// <summary>
    /// class MDProperty.
    /// <seealso cref="Syrovio.Tuner4TRONIC.Common.ApplicationConstants" />
    /// </summary>
    [Serializable]
    [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1650:ElementDocumentationMustBeSpelledCorrectly", Justification = "Reviewed.")]
    public class MDProperty : MPCProperty
    {
        /// <summary>
        /// The licensed flag.
        /// </summary>
        private bool isLicensed = true;

        /// <summary>
        /// The subset index.
        /// </summary>
        private int subsetIndex = 1;

        /// <summary>
        /// Gets or sets the license state.
        /// </summary>
        /// <value>
        /// The license state.
        /// </value>
        [XmlAttribute]
        public ApplicationConstants.LicenseType LicenseType { get; set; }

        /// <summary>
        /// Gets or sets the format.
        /// </summary>
        /// <value>
        /// The format.
        /// </value>
        [XmlElement]
        public MDPropertyFormat Format { get; set; }

        /// <summary>
        /// Gets the name of the property depending on the selected language.
        /// </summary>
        /// <value>
        /// The name.
        /// </value>
        [XmlIgnore]
        public string Name
        {
            get
            {
                // Always the first display entry, so the list must not be empty.
                return this.Display.Name[0].Value;
            }
        }

        /// <summary>
        /// Gets the display value for the property.
        /// </summary>
        [XmlIgnore]
        public string DisplayValue
        {
            get
            {
                // Reading this can change Value and Unit, as in the bool branch below.
                return this.GetValueToBedisplayedInUI();
            }
        }

        /// <summary>
        /// Gets or sets the value.
        /// </summary>
        /// <value>
        /// The value.
        /// </value>
        [XmlIgnore]
        public dynamic Value { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is write enabled.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is write enabled; otherwise, <c>false</c>.
        /// </value>
        public bool IsWritable { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is select licensed.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is select licensed; otherwise, <c>false</c>.
        /// </value>
        [XmlIgnore]
        public bool IsLicensed
        {
            get
            {
                return this.isLicensed;
            }

            set
            {
                this.isLicensed = value;
            }
        }

        /// <summary>
        /// Gets or sets the unit.
        /// </summary>
        /// <value>
        /// The unit.
        /// </value>
        [XmlIgnore]
        public string Unit { get; set; }

        /// <summary>
        /// Gets or sets the subset index.
        /// </summary>
        /// <value>
        /// The subset index.
        /// </value>
        [XmlAttribute("SubsetIndex")]
        public int SubsetIndex
        {
            get
            {
                return this.subsetIndex;
            }

            set
            {
                this.subsetIndex = value;
            }
        }

        /// <summary>
        ///  Resolves the monitoring data.
        /// </summary>
        /// <param name="monitoringDataProperty">The monitoring data property.</param>
        /// <param name="monitoringDataPropertySetValue">The monitoring data property set value.</param>
        public void ResolveMonitoringData(MDProperty monitoringDataProperty, dynamic monitoringDataPropertySetValue)
        {
            // Unit is taken from the first display entry of the source property, with null turned
            // into an empty string.
            this.Unit = monitoringDataProperty.Display.Unit[0].Value == null ? string.Empty : monitoringDataProperty.Display.Unit[0].Value;

            // If the value is off or not available, the original value is used without scaling
            if (monitoringDataPropertySetValue.ToString() != monitoringDataProperty.Format.Scale.Off && monitoringDataPropertySetValue.ToString() != monitoringDataProperty.Format.Scale.NotAvailable)
            {
                // Off and NotAvailable are compared as strings, so a raw value of 5 with
                // Multiplier 2 and Offset 1 is stored as 11, and the arithmetic follows whatever
                // runtime types the dynamic values carry.
                this.Value = (monitoringDataPropertySetValue * monitoringDataProperty.Format.Scale.Multiplier) + monitoringDataProperty.Format.Scale.Offset;
            }
            else
            {
                this.Value = monitoringDataPropertySetValue;
            }

            // IsWritable is only assigned when the source AccessType contains "W". Otherwise it
            // keeps its previous value.
            if (monitoringDataProperty.AccessType != null && monitoringDataProperty.AccessType.Contains("W"))
            {
                // A writable property is locked when the premium licence is missing, or when the
                // scaled value equals NotAvailable, Off, or Default times Multiplier. The Offset
                // is not added to Default here, so Default 10 with Multiplier 2 blocks a stored
                // value of 20.
                if ((monitoringDataProperty.LicenseType == ApplicationConstants.LicenseType.Premium && !DataModelHelper.Instance.CheckIfFeatureIsLicensed(LicensedFeature.showMonitoringDataPremium))
                    || this.Value.ToString() == monitoringDataProperty.Format.Scale.NotAvailable
                    || this.Value.ToString() == (Convert.ToDecimal(monitoringDataProperty.Format.Scale.Default) * monitoringDataProperty.Format.Scale.Multiplier).ToString()
                    || this.Value.ToString() == monitoringDataProperty.Format.Scale.Off)
                {
                    this.IsWritable = false;
                }
                else
                {
                    this.IsWritable = true;
                }
            }

            // This checks this instance's LicenseType, while the writability check above uses the
            // source property's LicenseType.
            this.IsLicensed = !(this.LicenseType == ApplicationConstants.LicenseType.Premium && !DataModelHelper.Instance.CheckIfFeatureIsLicensed(LicensedFeature.showMonitoringDataPremium));
        }

        /// <summary>
        /// Gets the value to bedisplayed in UI.
        /// </summary>
        /// <returns>value to be displayed.</returns>
        private string GetValueToBedisplayedInUI()
        {
            if (this.Value != null)
            {
                // Without the premium licence the value is hidden behind a licence message, and
                // Unit is cleared so no unit is shown beside it.
                if (this.LicenseType == ApplicationConstants.LicenseType.Premium && !DataModelHelper.Instance.CheckIfFeatureIsLicensed(LicensedFeature.showMonitoringDataPremium))
                {
                    this.Unit = string.Empty;
                    return Resources.Properties.Resources.IDS_MonitoringDataPremiumLicense;
                }
                else if ((!string.IsNullOrWhiteSpace(this.Format.Scale.Off) && this.Value.ToString() == this.Format.Scale.Off))
                {
                    this.Unit = string.Empty;
                    return Resources.Properties.Resources.IDS_ParameterNotImplemented;
                }
                else if (!string.IsNullOrWhiteSpace(this.Format.Scale.NotAvailable) && this.Value.ToString() == this.Format.Scale.NotAvailable)
                {
                    this.Unit = string.Empty;
                    return Resources.Properties.Resources.IDS_Not_Active;
                }
                else if (this.Unit == "hh:mm")
                {
                    // Value is read as seconds. Hours are not wrapped at 24, so 90000 seconds
                    // shows as "25:00".
                    TimeSpan output = TimeSpan.FromSeconds(Convert.ToDouble(this.Value));
                    return Convert.ToString(Math.Truncate(output.TotalHours) + ":" + output.Minutes.ToString("00"));
                }
                else if (this.Unit == "bool")
                {
                    // This overwrites Value and clears Unit. After the first read Unit is no
                    // longer "bool", and later reads return "False" or "True" directly.
                    this.Value = this.Value == 0 ? "False" : "True";
                    this.Unit = string.Empty;
                }

                return this.Value.ToString();
            }

            // A null Value shows as an empty string.
            return string.Empty;
        }
    }
}
