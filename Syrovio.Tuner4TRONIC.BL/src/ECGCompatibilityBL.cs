/*
 * Loads device compatibility data from a Devices.xml file through the device XML data access layer
 * and stores it on the shared DataModelHelper instance. RefreshDataModelWithDeviceXMLData builds a
 * fixed path under the executable folder and hands it to Open, which gives null when the file is
 * absent.
 */
using Syrovio.Tools.Logging;
using Syrovio.Tuner4TRONIC.Common;
using Syrovio.Tuner4TRONIC.DAL;
using Syrovio.Tuner4TRONIC.DataModel;
using System;
using System.IO;

namespace Syrovio.Tuner4TRONIC.BL
{
    public class ECGCompatibilityBL
    {
        #region Private Members

        /// <summary>
        /// Backing field for the single shared instance, created on the first read of Instance.
        /// </summary>
        private static ECGCompatibilityBL instance = null;

        public static ECGCompatibilityBL Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new ECGCompatibilityBL();
                }
                return instance;
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Opens the device description xml file.
        /// </summary>
        /// <param name="devicexmlFilePath"></param>
        /// <returns></returns>
        public ECGCompatibility Open(string devicexmlFilePath)
        {
            var dataAccess = new Syrovio.Tuner4TRONIC.DAL.XMLDataAccess.DeviceXMLDataAccess();
            // Required by the data access Open signature; whatever it is filled with is discarded
            // here.
            string[] extractedFiles = null;

            ECGCompatibility ecgCompatibility = null;

            // For a missing file nothing is parsed and null is returned.
            if (File.Exists(devicexmlFilePath))
            {
                ecgCompatibility = dataAccess.Open(devicexmlFilePath, ref extractedFiles);
            }
            return ecgCompatibility;
        }

        /// <summary>
        /// This refreshes the Datamodel class with the values in the Devices.XML file.
        /// The Data model class used by all other functionalities
        /// </summary>
        public void RefreshDataModelWithDeviceXMLData()
        {
            try
            {
                string devicesXmlFilePath = Path.Combine(ApplicationConstants.ApplicationExecutablePath, "Family", "Devices.xml");

                if (!string.IsNullOrWhiteSpace(devicesXmlFilePath))
                {
                    // A missing Devices.xml makes Open return null, so the shared information
                    // becomes null; if Open throws, this assignment is skipped and the earlier
                    // value stays.
                    DataModelHelper.Instance.DeviceCompatibilityInformation = Open(devicesXmlFilePath);
                }
            }
            catch (Exception)
            {
                // Any exception is logged and swallowed, so callers see nothing beyond the log
                // entry.
                LogBook.Add(LogCategory.UILayer, LogType.Error, "Invalid Devices.xml");
            }
        }
        #endregion
    }
}
