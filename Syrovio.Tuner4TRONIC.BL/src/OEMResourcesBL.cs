/*
 * Loads name/value string pairs from an OEM resources XML file into a shared list on
 * DataModelHelper. The file path is built from ApplicationVariables.OEMResources, so
 * LoadOEMCustomizationSettings has to run first to set that value. Pairs are appended, so each
 * call adds to whatever the list already holds. Errors are logged and not rethrown.
 */
namespace Syrovio.Tuner4TRONIC.BL
{
    #region USING

    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using Syrovio.Tools.Logging;
    using Syrovio.Tuner4TRONIC.Common;
    using Syrovio.Tuner4TRONIC.DAL.XMLDataAccess;
    using Syrovio.Tuner4TRONIC.DataModel;

    #endregion

    /// <summary>
    /// BL class for OEMResources
    /// </summary>
    public class OEMResourcesBL
    {
        #region INSTANCE VARIABLE

        /// <summary>
        /// instance variable
        /// </summary>
        private static OEMResourcesBL instance;

        #endregion

        #region INSTANCE FIELDS

        /// <summary>
        /// Gets instance --instance field
        /// </summary>
        public static OEMResourcesBL Instance
        {
            get
            {
                // The object is created on the first read of Instance and reused on every later
                // read.
                if (null == instance)
                {
                    instance = new OEMResourcesBL();
                }

                return instance;
            }
        }

        #endregion

        #region METHODS

        /// <summary>
        /// Load OEM Resources
        /// </summary>
        public void LoadOEMResources()
        {
            string filePath = ApplicationConstants.GetT4TOEMResourcesXMLPath(ApplicationVariables.Instance.OEMResources);
            string[] parsingResult = null;
            OEMResourcesDataAccess oemResourcesConfigDAL = new OEMResourcesDataAccess();
            OEMResources oemResources = null;

            try
            {
                // If there is no file, nothing is loaded and nothing is logged.
                if (File.Exists(filePath))
                {
                    // The list is created only when it is absent; an existing list is kept and
                    // extended, so a second load adds every pair again.
                    if (null == DataModelHelper.Instance.OEMStringsList)
                    {
                        DataModelHelper.Instance.OEMStringsList = new List<KeyValuePair<string, string>>();
                    }

                    oemResources = oemResourcesConfigDAL.Open(filePath, ref parsingResult);

                    // A null or empty string list leaves the shared list as it is, although the
                    // list may just have been created.
                    if (null != oemResources.ListOfOEMStrings && 0 < oemResources.ListOfOEMStrings.Count())
                    {
                        foreach (OEMResourceData resource in oemResources.ListOfOEMStrings)
                        {
                            // Names are not checked for duplicates; pairs keep their file order,
                            // so a lookup by name can meet several entries.
                            DataModelHelper.Instance.OEMStringsList.Add(new KeyValuePair<string, string>(resource.Name, resource.Value));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogBook.Add(LogType.Error, ex);
            }
        }

        #endregion
    }
}
