/*
 * Loads, creates, edits and saves an XML cloud configuration that holds separate beta and release
 * sections, and exposes the section that matches the running build as chosen by
 * ApplicationHelper.IsBeta(). The configuration is kept in memory in CloudConfiguration, so
 * LoadCloudConfigurationSettings or CreateCloudConfigFile must run before CloudConfigurationData
 * returns anything but null and before SetProperty can write to it. Every SetProperty call writes
 * the whole configuration back through SaveCloudConfig. IsOnlineServiceRunningInCounterPart reads
 * a configuration file at a path the caller gives, leaves the in-memory copy alone, and can warn
 * the user with a message box.
 */
using System;
using System.IO;
using System.Windows;
using Syrovio.Tuner4TRONIC.Common;
using Syrovio.Tuner4TRONIC.DAL.XMLDataAccess;
using Syrovio.Tuner4TRONIC.DataModel;
using Syrovio.Tools.Logging;

namespace Syrovio.Tuner4TRONIC.BL
{
    public class CloudConfigurationBL
    {
        /// <summary>
        /// Shared object handed out by Instance, created on its first read.
        /// </summary>
        private static CloudConfigurationBL instance;
        private readonly CloudConfigurationXMLDataAccess cloudConfigDAL;

        public CloudConfigurationBL()
        {
            cloudConfigDAL = new CloudConfigurationXMLDataAccess();
        }

        /// <summary>
        /// Creates the shared object on first access and returns the same one afterwards. The
        /// constructor is public, so objects made with new keep their own separate configuration
        /// state.
        /// </summary>
        public static CloudConfigurationBL Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new CloudConfigurationBL();
                }
                return instance;
            }
        }

        /// <summary>
        /// Returns BetaConfig when ApplicationHelper.IsBeta() is true and ReleaseConfig otherwise,
        /// and null until a configuration has been loaded or created.
        /// </summary>
        public CloudConfigData CloudConfigurationData 
        {
            get
            {
                if (CloudConfiguration != null)
                {
                    if (ApplicationHelper.IsBeta())
                    {
                        return CloudConfiguration.BetaConfig;
                    }
                    else
                    {
                        return CloudConfiguration.ReleaseConfig;
                    }
                }
                else
                {
                    return null;
                }
            }
        }

        private CloudConfig CloudConfiguration { get; set; }

        public bool LoadCloudConfigurationSettings()
        {
            bool enabled = false;
            string cloudConfigurationXMLPath = ApplicationConstants.CloudConfigurationXMLPath;
            string[] outArguments = null;

            try
            {
                // A missing file leaves any earlier in-memory configuration in place and returns
                // false.
                if (File.Exists(cloudConfigurationXMLPath))
                {
                    // The in-memory configuration is replaced before the flag is read; if Open
                    // returns null, reading BetaConfig or ReleaseConfig throws, the error is
                    // logged and false is returned.
                    CloudConfiguration = cloudConfigDAL.Open(cloudConfigurationXMLPath, ref outArguments);
                    if (ApplicationHelper.IsBeta())
                    {
                        enabled = CloudConfiguration.BetaConfig.ActivateOnlineServices;
                    }
                    else
                    {
                        enabled = CloudConfiguration.ReleaseConfig.ActivateOnlineServices;
                    }
                }
            }
            catch (Exception ex)
            {
                LogBook.Add(LogType.Error, ex);
            }

            return enabled;
        }

        public bool SaveCloudConfig()
        {
            string[] outArguments = null;
            // Writes whatever is in memory and has no exception handling, so failures from the
            // data access layer reach the caller.
            return cloudConfigDAL.Save(CloudConfiguration, ApplicationConstants.CloudConfigurationXMLPath, outArguments);
        }

        public bool CreateCloudConfigFile()
        {
            try
            {
                string[] outArguments = null;

                // Replaces the in-memory configuration with fresh beta and release sections; only
                // their store URLs are set, and every other field keeps its default.
                CloudConfiguration = new CloudConfig();
                CloudConfiguration.BetaConfig = new CloudConfigData();
                CloudConfiguration.ReleaseConfig = new CloudConfigData();

                CloudConfiguration.BetaConfig.DDStoreURL = "http://dev.devicestore.example";
                CloudConfiguration.ReleaseConfig.DDStoreURL = "https://www.devicestore.example";

                return cloudConfigDAL.Save(CloudConfiguration, ApplicationConstants.CloudConfigurationXMLPath, outArguments);
            }
            catch (Exception ex)
            {
                LogBook.Add(LogType.Error, ex);
                return false;
            }
        }

        public void SetProperty(string propertyName, object value)
        {
            // Unknown names match no case, yet the configuration is still saved. A value of the
            // wrong type makes the cast throw, and a null CloudConfigurationData makes the
            // assignment throw.
            switch (propertyName)
            {
                case "ActivateOnlineServices":
                    this.CloudConfigurationData.ActivateOnlineServices = (bool)value;
                    break;
                case "DDStoreURL":
                    this.CloudConfigurationData.DDStoreURL = (string)value;
                    break;
                case "CloudOperationStatus":
                    this.CloudConfigurationData.CloudOperationStatus = (string)value;
                    break;
                case "OfflineRemoteUpdatesDownloadPath":
                    this.CloudConfigurationData.OfflineRemoteUpdatesDownloadPath = (string)value;
                    break;

                case "IsOnlineServiceInProgress":
                    this.CloudConfigurationData.IsOnlineServiceInProgress = (bool)value;
                    break;

                default:
                    break;
            }

            // Each call rewrites the whole file, so setting several properties means several
            // saves.
            this.SaveCloudConfig();
        }

        public bool IsOnlineServiceRunningInCounterPart(string cloudConfigurationXMLPath, bool displayMessageRequired = true)
        {
            bool retVal = false;
            string[] outArguments = null;

            try
            {
                if (File.Exists(cloudConfigurationXMLPath))
                {
                    // Read into a local object so the in-memory configuration is not replaced.
                    CloudConfig config = cloudConfigDAL.Open(cloudConfigurationXMLPath, ref outArguments);

                    if (config != null)
                    {
                        if (ApplicationHelper.IsBeta())
                        {
                            retVal = config.BetaConfig.IsOnlineServiceInProgress;
                        }
                        else
                        {
                            retVal = config.ReleaseConfig.IsOnlineServiceInProgress;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogBook.Add(LogType.Error, ex);
            }

            // A missing file, a null result or a logged read error all leave retVal false, so no
            // message is shown in those cases.
            if (retVal && displayMessageRequired)
            {
                MessageBox.Show(Application.Current.Resources["STR_ONLINE_SERVICE_INPROGRESS"].ToString(), Application.Current.Resources["STR_ONLINE_SERVICES_HEADER"].ToString(), MessageBoxButton.OK, MessageBoxImage.Exclamation);
            }

            return retVal;
        }
    }
}
