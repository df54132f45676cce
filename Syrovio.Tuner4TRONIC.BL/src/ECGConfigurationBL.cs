/*
 * Reads ECG configuration files through ECGDescriptionDataAccess and brings older format versions
 * up to date before handing them back. OpenEcg walks the loaded descriptions in order. A version
 * of 1 or below returns the set immediately. Versions above 1 and below 4 get operating modes
 * copied in from the device description that matches on GTIN and firmware and hardware major
 * version, looked up through the shared DeviceDescriptionBL. Version 4 and above only prints a
 * console notice. Save passes straight through to the same data access object.
 */
using Syrovio.Tuner4TRONIC.Common;
using Syrovio.Tuner4TRONIC.DataModel;
using System.Collections.Generic;
using Syrovio.Tuner4TRONIC.DAL.XMLDataAccess;
using System.Linq;
using System;

namespace Syrovio.Tuner4TRONIC.BL
{
    public class ECGConfigurationBL
    {
        #region Private Members

        /// <summary>
        /// Used both to read and to write the ECG configuration file.
        /// </summary>
        private readonly ECGDescriptionDataAccess ecgConfigDAInstance;
        /// <summary>
        /// Shared source of device descriptions, searched when filling in operating modes.
        /// </summary>
        private readonly DeviceDescriptionBL devicedescriptionBL;

        #endregion

        #region Constructor

        public ECGConfigurationBL()
        {
            ecgConfigDAInstance = new ECGDescriptionDataAccess();
            devicedescriptionBL = DeviceDescriptionBL.Instance;
        }

        #endregion

        #region Public methods

        /// <summary>
        /// This method allows to open the xml file which has all the available features.
        /// </summary>
        /// <param name="extractedFiles"></param>
        /// <param name="ecgrConfigFileName"></param>
        public ECGDescriptions OpenEcg(string ecgrConfigFileName, ref string[] extractedFiles, ApplicationConstants.AppModes applicationmode)
        {
            // extractedFiles is passed on by reference so the caller receives whatever the data
            // access fills in.
            ECGDescriptions ecgDescriptions = ecgConfigDAInstance.Open(ecgrConfigFileName, ref extractedFiles);

            // Each description is checked in turn, and the first one that reaches a return ends
            // processing for the whole set.
            foreach (ECGDescription ecgDescription in ecgDescriptions.ECGDescriptionsCollection)
            {
                // A version of 1 or lower returns the set as loaded, without looking at any later
                // description.
                if (ecgDescription.Version <= 1)
                {
                    return ecgDescriptions;
                }
                else
                {
                    if (ecgDescription.Version < 4)
                    {
                        // Changes the description in place and leaves its Version untouched.
                        UpgradeConfigurationFileWithOperatingModes(ecgDescription);
                        // Version is unchanged by the upgrade step, so this test holds and the
                        // loop moves on to the next description.
                        if (ecgDescription.Version > 1)
                        {
                            continue;
                        }
                        else
                        {
                            if (ecgDescription.MetaData.InterfaceTypes.Contains(ApplicationConstants.ProgInterfaceType.METERDIM)
                                    || ecgDescription.MetaData.InterfaceTypes.Contains(ApplicationConstants.ProgInterfaceType.DALI2_DEV_LVL_DIM)
                                    || ecgDescription.MetaData.InterfaceTypes.Contains(ApplicationConstants.ProgInterfaceType.DALI2_DIM8)
                                    || ecgDescription.MetaData.InterfaceTypes.Contains(ApplicationConstants.ProgInterfaceType.DALI2HB))
                            {
                                UpgradeConfigFile upgradeEcgConfigFile = new UpgradeConfigFile();
                                ECGDescription upgradedEcgDescription = upgradeEcgConfigFile.UpgradeEcgFile(ecgDescription);
                                if (applicationmode == ApplicationConstants.AppModes.Console)
                                {
                                    System.Console.Out.Write("ECG Configuration file upgraded successfully !!!");

                                }
                                ECGDescriptions newEcg = new ECGDescriptions();
                                newEcg.ECGDescriptionsCollection = new ECGDescriptionCollection();
                                newEcg.ECGDescriptionsCollection.Add(upgradedEcgDescription);
                                return newEcg;
                            }
                            else
                            {
                                if (applicationmode == ApplicationConstants.AppModes.Console)
                                {
                                    System.Console.Out.Write("ECG Configuration file already upgraded");
                                }
                                return ecgDescriptions;
                            }
                        }
                    }
                    else
                    {
                        // For version 4 and above, console mode prints a notice and returns at
                        // once; other modes go on to the next description.
                        if (applicationmode == ApplicationConstants.AppModes.Console)
                        {
                            System.Console.Out.Write("ECG Configuration file already upgraded");
                            return ecgDescriptions;
                        }
                    }
                }
            }

            // Reached when no description returned early, for example a set whose descriptions are
            // all version 2 or 3, each updated in place.
            return ecgDescriptions;
        }

        /// <summary>
        /// This method allows to save the ecg file with all its descriptions like features and devices along memory images.
        /// </summary>
        /// <param name="ecgDescription"></param>
        /// <param name="ecgFileName"></param>
        /// <param name="fileToBeZipped"></param>
        /// <returns></returns>
        public bool Save(ECGDescriptions ecgDescription, string ecgFileName, params string[] fileToBeZipped)
        {
            // Returns the data access result; the extra file paths are handed on unchanged.
            return ecgConfigDAInstance.Save(ecgDescription, ecgFileName, fileToBeZipped);
        }

        #endregion

        #region Private methods

        public void UpgradeConfigurationFileWithOperatingModes(ECGDescription ecgDescription)
        {
            // Example: a description with GTIN G, FW_Major 2 and HW_Major 1 takes the first device
            // description having all three same values. OpenAll is called again on every upgrade.
            ECGDescription ecgDescriptionNew = devicedescriptionBL.OpenAll().FirstOrDefault(x => x.MetaData.GTIN == ecgDescription.MetaData.GTIN &&
                x.MetaData.FW_Major == ecgDescription.MetaData.FW_Major && x.MetaData.HW_Major == ecgDescription.MetaData.HW_Major);
            // If nothing matches, or the match has no operating modes, the description is left as
            // it was.
            if (ecgDescriptionNew != null && ecgDescriptionNew.OperatingModes != null)
            {
                ecgDescription.OperatingModes = new OperatingModes();
                ecgDescription.OperatingModes.OperatingModesList = new List<MPCMode>();
                // Copies the list reference, so both descriptions share one list, and a change
                // made through either one is seen through the other.
                ecgDescription.OperatingModes.OperatingModesList = ecgDescriptionNew.OperatingModes.OperatingModesList;
                ecgDescription.OperatingModes.Programming = ecgDescriptionNew.OperatingModes.Programming;

            }
             
        }
        
        #endregion
    }
}
