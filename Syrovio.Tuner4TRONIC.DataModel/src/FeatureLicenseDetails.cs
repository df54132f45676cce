namespace Syrovio.Tuner4TRONIC.DataModel
{
    using System;
    using System.Xml.Serialization;

    /// <summary>
    /// One licensable feature and the licence key entered for it.
    /// </summary>
    [Serializable]
    public class FeatureLicenseDetails
    {
        /// <summary>
        /// Gets or sets the feature number.
        /// </summary>
        [XmlAttribute]
        public string FeatureNumber { get; set; }

        /// <summary>
        /// Gets or sets the feature name.
        /// </summary>
        [XmlAttribute]
        public string FeatureName { get; set; }

        /// <summary>
        /// Gets or sets the scope of the licence.
        /// </summary>
        [XmlAttribute]
        public string Scope { get; set; }

        /// <summary>
        /// Gets or sets the licence key.
        /// </summary>
        [XmlAttribute]
        public string LicenseKey { get; set; }

        /// <summary>
        /// Gets a value indicating whether the licence key is valid for this feature and machine
        /// and not expired. The key starts with the feature number and the expiry month and year,
        /// so it is checked by generating it again from them.
        /// </summary>
        [XmlIgnore]
        public bool IsLicensed
        {
            get
            {
                string key = (this.LicenseKey ?? string.Empty).Replace("-", string.Empty);
                int month, year;
                if (key.Length < 6 || !int.TryParse(key.Substring(2, 2), out month) || !int.TryParse(key.Substring(4, 2), out year) || month < 1 || month > 12)
                {
                    return false;
                }

                DateTime expiryMonth = new DateTime(2000 + year, month, 1);
                return expiryMonth.AddMonths(1) > DateTime.Today
                    && DataModelHelper.Instance.GenerateLicenseKeyBasedOnFeatureDetails(this.FeatureNumber, expiryMonth.ToString("dd-MMM-yyyy")) == this.LicenseKey;
            }
        }
    }
}
