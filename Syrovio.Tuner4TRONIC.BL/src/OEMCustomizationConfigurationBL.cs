/*
 * Reads an optional XML customization file into the shared application variables.
 * LoadOEMCustomizationSettings checks the configured path, passes the file to the data access
 * object, and hands the parsed object to ExtractCustomizationParameterValues. That method copies
 * the support flag and the logo, resources and icon values. If the file is missing or any step
 * throws, the support flag is set to false and the other values keep what they held before.
 * Instance creates one shared object on first use and returns it after that.
 */
namespace Syrovio.Tuner4TRONIC.BL
{
    #region USING

    using System;
    using System.IO;
    using Syrovio.Tools.Logging;
    using Syrovio.Tuner4TRONIC.Common;
    using Syrovio.Tuner4TRONIC.DAL.XMLDataAccess;
    using Syrovio.Tuner4TRONIC.DataModel;

    #endregion

    /// <summary>
    /// BL class for OEMCustomization Settings
    /// </summary>
    public class OEMCustomizationConfigurationBL
    {
        #region INSTANCE VARIABLE

        /// <summary>
        /// instance variable
        /// </summary>
        private static OEMCustomizationConfigurationBL instance;

        #endregion

        #region INSTANCE FIELDS

        /// <summary>
        /// Gets instance --instance field
        /// </summary>
        public static OEMCustomizationConfigurationBL Instance
        {
            get
            {
                // The object is created on the first read of Instance and reused on every later
                // read.
                if (null == instance)
                {
                    instance = new OEMCustomizationConfigurationBL();
                }

                return instance;
            }
        }

        #endregion

        #region METHODS

        #region LOADING OEM CUSTOMIZATIONS

        /// <summary>
        /// Method to load OEM Customization Settings
        /// </summary>
        public void LoadOEMCustomizationSettings()
        {
            string filePath = ApplicationConstants.T4TOEMCustomizationXMLPath;
            string[] parsingResult = null;
            OEMCustomizationConfigurationDataAccess oemCustomizationConfigDAL = new OEMCustomizationConfigurationDataAccess();

            try
            {
                if (File.Exists(filePath))
                {
                    // Any exception from Open or from copying the values lands in the catch below.
                    // If Open returns null, reading its properties throws a
                    // NullReferenceException, which is caught there too.
                    ExtractCustomizationParameterValues(oemCustomizationConfigDAL.Open(filePath, ref parsingResult));
                }
                else
                {
                    // A missing file only turns customization off; the logo, resources and icon
                    // values are left unchanged.
                    ApplicationVariables.Instance.IsOEMCustomizationSupported = false;
                }
            }
            catch (Exception ex)
            {
                // A failure also turns customization off, and the error is logged rather than
                // rethrown, so the caller carries on.
                ApplicationVariables.Instance.IsOEMCustomizationSupported = false;

                LogBook.Add(LogType.Error, ex);
            }
        }
        
        #endregion

        #region PARSE AND UPDATE OEM CUSTOMIZATION VALUES TO LOCAL CLASS

        /// <summary>
        /// Method extract and update customizations to T4T
        /// </summary>
        /// <param name="oemCustomizationConfig">object to read from the xml</param>
        private static void ExtractCustomizationParameterValues(OEMCustomizationConfiguration oemCustomizationConfig)
        {
            // Only the text "True" in any letter case enables support, so "TRUE" gives true, while
            // "1", "yes", null or empty all give false.
            ApplicationVariables.Instance.IsOEMCustomizationSupported = string.Equals(oemCustomizationConfig.IsOEMCustomizationSupported, "True", StringComparison.OrdinalIgnoreCase);
            // The remaining values are copied as they are, nulls included. OEMResourcesBL later
            // uses OEMResources to build the path of its resource file.
            ApplicationVariables.Instance.OEMLogo = oemCustomizationConfig.OEMLogo;
            ApplicationVariables.Instance.OEMResources = oemCustomizationConfig.OEMResources;
            ApplicationVariables.Instance.OEMDevelopmentIcon = oemCustomizationConfig.OEMDevelopmentIcon;
            ApplicationVariables.Instance.OEMProductionIcon = oemCustomizationConfig.OEMProductionIcon;
        }

        #endregion
        #endregion
    }
}
