/*
 * Holds the feature license state in DataModelHelper.Instance, which all of its load methods write
 * to. LoadLicenseDetailsFromLicenseInfoXML builds FeatureLicenseInformation from the info XML.
 * LoadLicenseKeyDataFromLicenseKeyXML then matches entries from the key XML to those features by
 * FeatureNumber, copies their keys and fills FeaturesLicensed. The key load does nothing while
 * FeatureLicenseInformation is null, so the info load has to run first. SaveLicenseKeyXML writes a
 * trimmed copy of the details back to the key XML path.
 */
namespace Syrovio.Tuner4TRONIC.BL
{
    using System;
    using System.Linq;
    using System.Collections.Generic;
    using System.IO;
    using Syrovio.Tuner4TRONIC.Common;
    using Syrovio.Tuner4TRONIC.DAL.XMLDataAccess;
    using Syrovio.Tuner4TRONIC.DataModel;
    using Syrovio.Tools.Logging;

    /// <summary>
    /// BL for License
    /// </summary>
    public class LicenseInfoBL
    {
        /// <summary>
        /// instance
        /// </summary>
        private static LicenseInfoBL instance;

        #region Public Properties

        /// <summary>
        /// Gets Instance
        /// </summary>
        public static LicenseInfoBL Instance
        {
            get
            {
                // Created on first access; every later access returns the same object.
                if (instance == null)
                {
                    instance = new LicenseInfoBL();
                }

                return instance;
            }
        }
        #endregion Public Properties

        #region Internal Methods

        /// <summary>
        /// Saves the License key XML.
        /// </summary>
        /// <param name="licenseDetails">The license details.</param>
        /// <returns>Save Status</returns>
        public bool SaveLicenseKeyXML(FeatureLicenseKey licenseDetails)
        {
            LicenseKeyDetailsDataAccess keyXml = new LicenseKeyDetailsDataAccess();
            string[] additionalParams = null;                       
            // If Clone returns null, the check below skips the trimming and Save is called with
            // null.
            FeatureLicenseKey licensekeys = licenseDetails.Clone();

            if (licensekeys != null && licensekeys.FeatureLicenseDetails != null)
            {
                // FeatureName and Scope are cleared so that the saved object carries only the
                // number, key and licensed values.
                licensekeys.FeatureLicenseDetails.ForEach(x => x.FeatureName = null);
                licensekeys.FeatureLicenseDetails.ForEach(x => x.Scope = null);

                // ToList takes a snapshot first, because removing from the list while Where
                // enumerates it would throw InvalidOperationException.
                foreach (FeatureLicenseDetails keyList in licensekeys.FeatureLicenseDetails.Where(x => x.LicenseKey == null).ToList())
                {
                    licensekeys.FeatureLicenseDetails.Remove(keyList);
                }
            }

            // The key file at T4TLicenseKeyXMLPath is replaced with whatever entries survived the
            // trimming.
            return keyXml.Save(licensekeys, ApplicationConstants.T4TLicenseKeyXMLPath, additionalParams);
        }

        /// <summary>
        /// Loads the License key data from license key XML.
        /// </summary>
        public void LoadLicenseKeyDataFromLicenseKeyXML()
        {
            try
            {
                // FeatureLicenseInformation is null both before the info load and after it found
                // duplicates, and in either case this method skips the key file.
                if (DataModelHelper.Instance.FeatureLicenseInformation != null && File.Exists(ApplicationConstants.T4TLicenseKeyXMLPath))
                {
                    foreach (FeatureLicenseDetails licensekeyfeature in this.OpenLicenseKeyXML().FeatureLicenseDetails)
                    {
                        // Key entries with no matching FeatureNumber in the info data are ignored,
                        // and for each key entry only the first matching feature is updated.
                        FeatureLicenseDetails featurelicenseinfo = DataModelHelper.Instance.FeatureLicenseInformation.FeatureLicenseDetails.FirstOrDefault(e => e.FeatureNumber == licensekeyfeature.FeatureNumber);
                        if (featurelicenseinfo != null)
                        {
                            featurelicenseinfo.LicenseKey = licensekeyfeature.LicenseKey;
                            if (DataModelHelper.Instance.FeaturesLicensed == null)
                            {
                                DataModelHelper.Instance.FeaturesLicensed = new Dictionary<int, bool>();
                            }

                            // Dictionary.Add throws on a repeated feature number, for example if
                            // the key file lists number 3 twice or this method runs twice. A
                            // FeatureNumber or IsLicensed value that Convert cannot turn into an
                            // int or bool also throws, and either exception ends the loop in the
                            // catch below.
                            DataModelHelper.Instance.FeaturesLicensed.Add(Convert.ToInt32(licensekeyfeature.FeatureNumber), Convert.ToBoolean(licensekeyfeature.IsLicensed));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // A failure is only logged, and keys and flags applied before it stay in place.
                LogBook.Add(LogCategory.BL, LogType.Error, "Invalid LicenseKey.xml" + ex.Message);
            }
        }

        /// <summary>
        /// Loads the license details from license information XML.
        /// </summary>
        public void LoadLicenseDetailsFromLicenseInfoXML()
        {
            try
            {
                // When the info file is missing, the shared state is left exactly as it was.
                if (File.Exists(ApplicationConstants.T4TLicenseInfoXMlPath))
                {
                    FeatureLicenseInfo featurelicenseinfo = this.OpenLicenseInfoXML();

                    // The containers are created only when absent, so a second call appends the
                    // file's entries again to the existing list.
                    if (DataModelHelper.Instance.FeatureLicenseInformation == null)
                    {
                        DataModelHelper.Instance.FeatureLicenseInformation = new FeatureLicenseKey();
                    }

                    if (DataModelHelper.Instance.FeatureLicenseInformation.FeatureLicenseDetails == null)
                    {
                        DataModelHelper.Instance.FeatureLicenseInformation.FeatureLicenseDetails = new List<FeatureLicenseDetails>();
                    }

                    foreach (FeatureLicenseDetails featurelicensedetails in featurelicenseinfo.FeatureLicenseDetails)
                    {
                        DataModelHelper.Instance.FeatureLicenseInformation.FeatureLicenseDetails.Add(featurelicensedetails);
                    }

                    // Distinct compares with the type's Equals and GetHashCode, so only entries
                    // equal under those count as duplicates. When it finds any, the whole
                    // information set is discarded, and a later key load is then skipped.
                    if (DataModelHelper.Instance.FeatureLicenseInformation.FeatureLicenseDetails.Distinct().Count() != DataModelHelper.Instance.FeatureLicenseInformation.FeatureLicenseDetails.Count())
                    {
                        DataModelHelper.Instance.FeatureLicenseInformation = null;
                        LogBook.Add(LogCategory.BL, LogType.Error, "same Feature ID exist in more than one feature.");
                    }
                }
            }
            catch (Exception ex)
            {
                // Parse or read errors are logged, and FeatureLicenseInformation keeps whatever
                // state it had reached.
                LogBook.Add(LogCategory.BL, LogType.Error, "Invalid LicenseInfo.xml" + ex.Message);
            }
        }

        /// <summary>
        /// Opens the license key XML.
        /// </summary>
        /// <returns>feature of both licensed feature and license false</returns>
        private FeatureLicenseKey OpenLicenseKeyXML()
        {
            string file = ApplicationConstants.T4TLicenseKeyXMLPath;
            LicenseKeyDetailsDataAccess keyXml = new LicenseKeyDetailsDataAccess();
            string[] additionalParams = null;            
            FeatureLicenseKey featurelicensekeys = null;

            // When the file is missing this returns null, and the caller has to handle that.
            if (File.Exists(file))
            {
                featurelicensekeys = keyXml.Open(file, ref additionalParams);
            }

            return featurelicensekeys;
        }

        /// <summary>
        /// Opens the license information XML.
        /// </summary>
        /// <returns>feature.</returns>
        private FeatureLicenseInfo OpenLicenseInfoXML()
        {
            LicenseInfoDetailsDataAccess licenceInfoxml = new LicenseInfoDetailsDataAccess();
            string[] additionalParams = null;            
            FeatureLicenseInfo featurelicenseinfo = null;

            // Returns null when the info file is absent; the public loader checks for the file
            // before calling this.
            if (File.Exists(ApplicationConstants.T4TLicenseInfoXMlPath))
            {
                featurelicenseinfo = licenceInfoxml.Open(ApplicationConstants.T4TLicenseInfoXMlPath, ref additionalParams);
            }

            return featurelicenseinfo;
        }
        #endregion Internal Methods
    }
}
