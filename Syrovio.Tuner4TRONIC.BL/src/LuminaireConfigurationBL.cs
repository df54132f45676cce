/*
 * Creates, opens, upgrades and saves luminaire configurations, and turns production files and ECG
 * files into configuration objects. CreateNew and the full path of Open both clear the shared
 * luminaire hardware-resource list, run MPCFeatureMapper.Map, validate each ECG description and
 * copy the multiplicity into the shared DataModelHelper instance. Open upgrades files whose
 * version is above 1 and below 4, keeps a .osrtul.backup copy of the original and writes the
 * upgraded result back through Save. Save first updates subdevices and tunable-white LED module
 * data. UpdateLuminaireConfigurationInformationandSaveConfiguration then stamps author, date, tool
 * name and machine ID before the data-access layer writes the file.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Principal;
using Syrovio.Tuner4TRONIC.Common;
using Syrovio.Tuner4TRONIC.Common.CustomException;
using Syrovio.Tuner4TRONIC.DAL.XMLDataAccess;
using Syrovio.Tuner4TRONIC.DataModel;

namespace Syrovio.Tuner4TRONIC.BL
{
    public class LuminaireConfigurationBL : IDisposable
    {
        /// <summary>
        /// This is used to Upgrade and decrpt ECGConfiguration File
        /// </summary>
        private readonly LuminaireConfigurationDataAccess luminaireConfigDAInstance;
        /// <summary>
        /// Created and owned by this object, and disposed in Dispose(bool).
        /// </summary>
        private readonly LuminaireProductionBL lumProdBL;
        /// <summary>
        /// Reads ECG files for OpenECGFileAsConfiguration.
        /// </summary>
        private readonly ECGConfigurationBL ecgConfigBL;
        /// <summary>
        /// Refers to the shared DeviceDescriptionBL instance rather than a new one.
        /// </summary>
        private readonly DeviceDescriptionBL devicedescriptionBL;

        public LuminaireConfigurationBL()
        {
            this.luminaireConfigDAInstance = new LuminaireConfigurationDataAccess();
            this.lumProdBL = new LuminaireProductionBL();
            this.ecgConfigBL = new ECGConfigurationBL();
            this.devicedescriptionBL = DeviceDescriptionBL.Instance;
        }

        public LuminaireConfiguration CreateNew(LuminaireConfigurationMetaData lumConfigMetadata,
            ECGDescriptionCollection ecgDescription)
        {
            try
            {
                var luminaireConfiguration = new LuminaireConfiguration { Version = 4, MetaData = lumConfigMetadata, ECGDescriptions = ecgDescription };
                // The password type is worked out only when OEM metadata is present. It is the
                // integer value of the chosen password-type enum, written as text.
                if (luminaireConfiguration != null && luminaireConfiguration.MetaData != null && luminaireConfiguration.MetaData.OEM != null)
                {
                    luminaireConfiguration.MetaData.OEM.PasswordType = this.GetPasswordTypeBasedonMSKSubDeviceIsExistorNot(luminaireConfiguration);
                    //Assigining code as "0x00000000" for old lamps which are having msk subdevices and old code value of "0000"
                    if (luminaireConfiguration.MetaData != null && luminaireConfiguration.MetaData.OEM != null && !string.IsNullOrWhiteSpace(luminaireConfiguration.MetaData.OEM.PasswordType))
                    {
                        // Compares against the MSK value in the same integer-as-text form that
                        // GetPasswordTypeBasedonMSKSubDeviceIsExistorNot returns, so the two must
                        // stay in that format.
                        if (luminaireConfiguration.MetaData.OEM.PasswordType == Convert.ToInt32(ApplicationConstants.LuminaireConfigurationPasswordType.MSK).ToString())
                        {
                            luminaireConfiguration.MetaData.OEM.Code = "0x00000000";
                        }
                    }
                }

                // lumConfigMetadata must not be null, because MetaData is read here without a
                // check.
                DataModelHelper.Instance.LuminaireConfigurationMultiplicity = luminaireConfiguration.MetaData.Multiplicity;
                string statusMessage = string.Empty;
                // Cleared before MPCFeatureMapper.Map runs, so the mapping starts from an empty
                // list.
                HWResourceManagerBL.Instance.HWResourceMasterListForLuminaire.Clear();

                // Any stops at the first description whose check result is nonzero. statusMessage
                // is passed by reference to each check, so at that point it holds what that check
                // wrote. CreateNew validates before mapping, while Open validates after mapping.
                if (ecgDescription != null && ecgDescription.Any(x => (int)x.VerifyWhetherECGDescriptionIsValid(x, ref statusMessage)!=0))
                    throw new InvalidDDFileException(statusMessage);

                MPCFeatureMapper.Map(luminaireConfiguration);

                return luminaireConfiguration;
            }
            catch (InvalidDDFileException ivde)
            {
                // An invalid-description error is raised again as a new exception carrying the
                // same message.
                throw new InvalidDDFileException(ivde.ExceptionMessage);
            } 
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public LuminaireConfiguration Open(string luminairConfigFileName, ref string[] extractedFiles, ApplicationConstants.AppModes applicationmode, bool partialExtract = false, TWLEDModule newLEDModuleData = null)
        {
            string filePath = string.Empty;

            try
            {
                var luminaireConfiguration = this.luminaireConfigDAInstance.Open(luminairConfigFileName, ref extractedFiles);


                //Below code is required only while upgrading file version 3/3.1 to version 4
                if (newLEDModuleData != null)
                {
                    // Replaces the LED module of the first description only. At least one
                    // description must exist when newLEDModuleData is given.
                    luminaireConfiguration.ECGDescriptions[0].TWLEDModule = newLEDModuleData;
                }
                
                bool isUpgraded = false;
                // Computed before any branch so that the catch block can delete it. For example,
                // "Lamp.osrtul" becomes "Lamp.osrtul.backup" in the same folder.
                filePath = Path.ChangeExtension(luminairConfigFileName, ".osrtul.backup");

                // Version 0 or 1 files are returned as they were read, with no mapping, validation
                // or multiplicity update.
                if (luminaireConfiguration != null && luminaireConfiguration.Version <= 1)
                {
                    isUpgraded = false;

                    return luminaireConfiguration;//left for backward compatibility
                }

                if (luminaireConfiguration != null && luminaireConfiguration.Version < 4)
                {
                    var upgradeConfigFile = new UpgradeConfigFile();
                    // A read-only file is returned at its old version without upgrade, mapping or
                    // validation, so no backup is written and nothing is saved.
                    if (ApplicationConstants.CheckFileIsReadOnly(luminairConfigFileName))
                    {
                        isUpgraded = false;
                        return luminaireConfiguration;
                    }
                    luminaireConfiguration = upgradeConfigFile.UpgradeFile(luminaireConfiguration);

                    if (luminaireConfiguration != null)
                    {
                        // The backup is written only after UpgradeFile returns a configuration,
                        // and it overwrites any earlier backup. The version is then set to 4.
                        File.Copy(luminairConfigFileName, filePath, true);
                        luminaireConfiguration.Version = 4;
                        isUpgraded = true;
                    }
                }
                else if (applicationmode == ApplicationConstants.AppModes.MonitorCLI && luminaireConfiguration.Version <= 4)
                {
                    Console.Out.Write("Luminaire Configuration file already upgraded");
                }

                // partialExtract skips mapping and validation, but the multiplicity below is still
                // copied into the shared helper.
                if (!partialExtract)
                {
                    HWResourceManagerBL.Instance.HWResourceMasterListForLuminaire.Clear();
                    MPCFeatureMapper.Map(luminaireConfiguration);

                    string errorMessage = string.Empty;
                    if (luminaireConfiguration.ECGDescriptions.Any(x => (int)x.VerifyWhetherECGDescriptionIsValid(x, ref errorMessage) != 0))
                        throw new InvalidDDFileException(errorMessage);
                }

                DataModelHelper.Instance.LuminaireConfigurationMultiplicity = luminaireConfiguration.MetaData.Multiplicity;

                // The upgraded configuration is saved over the original file name, with the
                // luminaire image as the one file to zip. It uses AppModes.None, so the tool name
                // gets the "T4T-D" prefix.
                if (isUpgraded)
                {
                    string imagePath = ApplicationConstants.GetImagePathFromName(luminaireConfiguration.MetaData.LuminaireImage, Path.GetFileNameWithoutExtension(luminairConfigFileName));

                    string[] collections = new string[1] { imagePath };

                    this.Save(luminaireConfiguration, luminairConfigFileName, ApplicationConstants.AppModes.None, collections);
                    if (applicationmode == ApplicationConstants.AppModes.MonitorCLI)
                    {
                        Console.Out.Write("Luminaire Configuration file upgraded successfully !!!");
                    }                  
                }
                return luminaireConfiguration;
            }
            catch (Exception ex)
            {
                // Only an exception whose message contains "Upgrade failed" removes the backup.
                // Attributes are reset first, because File.Delete refuses read-only files. Every
                // exception is logged and thrown again.
                if(ex.Message.Contains("Upgrade failed"))
                {
                    File.SetAttributes(filePath, FileAttributes.Normal);
                    File.Delete(filePath);
                }
                
                Tools.Logging.LogBook.Add(Tools.Logging.LogType.Error, ex);
                throw ex;
            }
        }

        /// <summary>
        /// Reads the file directly through the data layer, with no upgrade, mapping or validation.
        /// Only the first description's LED module is checked, and the result is None when that
        /// module is missing or its type is Undefined.
        /// </summary>
        public TWLEDModuleAutoImportStatus ValidateTunableWhiteLEDModuleData(string luminairConfigFileName, out TWLEDModule ledModuleInConfiguration)
        {
            string[] extractedFiles = null;
            ledModuleInConfiguration = null;

            LuminaireConfiguration luminaireConfiguration = this.luminaireConfigDAInstance.Open(luminairConfigFileName, ref extractedFiles);

            if (luminaireConfiguration != null && luminaireConfiguration.ECGDescriptions != null && luminaireConfiguration.ECGDescriptions.Count > 0 && luminaireConfiguration.ECGDescriptions[0].TWLEDModule != null && luminaireConfiguration.ECGDescriptions[0].TWLEDModule.LEDModuleType != TWLEDModuleType.Undefined)
            {
                ledModuleInConfiguration = luminaireConfiguration.ECGDescriptions[0].TWLEDModule;

                return TWLEDModuleBL.Instance.VerifyLEDModuleAutoImportStatus(luminaireConfiguration.ECGDescriptions[0].TWLEDModule);
            }
            else
            {
                return TWLEDModuleAutoImportStatus.None;
            }
        }

        public bool AutoImportLEDModule(TWLEDModule moduleToBeImported)
        {
            return TWLEDModuleBL.Instance.SaveTWLEDModule(moduleToBeImported);
        }

        /// <summary>
        /// This is used to save ECGConfiguration
        /// </summary>
        /// <param name="luminaireConfiguration"></param>
        /// <param name="fileName"></param>
        /// <returns></returns>
        public bool Save(LuminaireConfiguration luminaireConfiguration, string fileName,
            ApplicationConstants.AppModes applicationmode, params string[] filesToBeZipped)
        {
            try
            {
                // Subdevices are updated through MPCFeatureMapper before each description's
                // tunable-white LED module is synchronised. Any exception in these steps or in the
                // save is logged and turned into a false result, so callers see no exception.
                UpdateSubdevice(luminaireConfiguration);

                if (luminaireConfiguration != null && luminaireConfiguration.ECGDescriptions != null)
                {
                    foreach (var ecgdescription in luminaireConfiguration.ECGDescriptions)
                    {
                        TunableWhiteAdvanced.UpdateTWLEDModuleInECGDescription(ecgdescription);
                    }
                }

                return UpdateLuminaireConfigurationInformationandSaveConfiguration(luminaireConfiguration, ref fileName, applicationmode,
                    filesToBeZipped);
            }
            catch (Exception ex)
            {
                Tools.Logging.LogBook.Add(Tools.Logging.LogCategory.Error, Tools.Logging.LogType.Error,
                    ex.Message);
                return false;
            }
        }

        /// <summary>
        /// fileName is passed by reference, so when it is empty the caller receives the generated
        /// temporary path.
        /// </summary>
        public bool UpdateLuminaireConfigurationInformationandSaveConfiguration(
            LuminaireConfiguration luminaireConfiguration, ref string fileName, ApplicationConstants.AppModes applicationmode, string[] filesToBeZipped)
        {
            if (luminaireConfiguration != null)
            {
                string author = WindowsIdentity.GetCurrent().Name;
                string toolVersion = null;
                // GetEntryAssembly can be null, for example when called from unmanaged code.
                // toolVersion then stays null and the tool name ends with the bare prefix.
                if (Assembly.GetEntryAssembly() != null && Assembly.GetEntryAssembly().GetName() != null)
                {
                    toolVersion = Assembly.GetEntryAssembly().GetName().Version.ToString();
                }

                luminaireConfiguration.Author = author;
                luminaireConfiguration.LastChange = DateTime.Now.ToString("dd.MM.yyyy");
                // Service mode is written as "T4T-S - " followed by the version. Every other mode
                // is written as "T4T-D " followed by the version.
                if (applicationmode == ApplicationConstants.AppModes.Service)
                {
                    luminaireConfiguration.ToolName = "T4T-S - " + toolVersion;
                }
                else
                {
                    luminaireConfiguration.ToolName = "T4T-D " + toolVersion;
                }

                // The multiplicity is taken from the description collection into the metadata, and
                // the same value goes to the shared helper further down.
                luminaireConfiguration.MetaData.Multiplicity = luminaireConfiguration.ECGDescriptions.Multiplicity;

                luminaireConfiguration.IsTempFile = false;

                luminaireConfiguration.ToolID = ApplicationHelper.GetMachineId();

                // The temporary name is built from the current culture's short date only, with
                // '/', ':', ' ' and ',' turned into '_'. Every unnamed save on the same day
                // therefore resolves to the same path.
                if (string.IsNullOrEmpty(fileName))
                {
                    string tmpFileName = Path.Combine(ApplicationConstants.T4TDTempPath,
                                                      DateTime.Now.ToShortDateString().Replace('/', '_').Replace(':', '_').Replace(' ', '_').Replace(',', '_') +
                                                      ".osrtultmp");

                    luminaireConfiguration.IsTempFile = true;
                    luminaireConfiguration.TempFileName = tmpFileName;
                    fileName = tmpFileName;
                }

                // "Untitled" is used only when the name is blank and IsLuminaireNameEmpty is also
                // set.
                if (luminaireConfiguration != null && string.IsNullOrWhiteSpace(luminaireConfiguration.MetaData.LuminaireName) && luminaireConfiguration.MetaData.IsLuminaireNameEmpty)
                {
                    luminaireConfiguration.MetaData.LuminaireName = "Untitled";
                }

                DataModelHelper.Instance.LuminaireConfigurationMultiplicity = luminaireConfiguration.MetaData.Multiplicity;

                // ResetTracking runs only when the data layer reports a successful write.
                // Otherwise the method returns false.
                if (this.luminaireConfigDAInstance.Save(luminaireConfiguration, fileName, filesToBeZipped))
                {
                    luminaireConfiguration.ResetTracking();
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// This is used to Open a Production file as a luminaire configuration
        /// </summary>
        /// <param name="productionfileName"></param>
        /// <param name="extractedFiles"></param>
        /// <returns></returns>
        public LuminaireConfiguration OpenProductionAsConfiguration(string productionfileName, ref string[] extractedFiles, TWLEDModule newLEDModuleData = null)
        {

            string[] collextractedFiles = null;
            ApplicationConstants.ProductionFileUpgradeStatus status = ApplicationConstants.ProductionFileUpgradeStatus.NotMigrated;

            LuminaireDescription ecgPrdDesc = this.lumProdBL.Open(productionfileName, ref collextractedFiles, false, newLEDModuleData);
            extractedFiles = collextractedFiles;
            // The condition amounts to Version < 4. Upgrade reads the file again by name, and its
            // result replaces the description opened above, along with the extracted-file list.
            if (ecgPrdDesc.Version <= 1 || ecgPrdDesc.Version < 4)
            {
                ecgPrdDesc = this.lumProdBL.Upgrade(productionfileName, ref collextractedFiles,
                                                 ref status, false, ApplicationConstants.AppModes.None);

                extractedFiles = collextractedFiles;
            }

            // Only the version and descriptions are taken as they are. The metadata is filled
            // field by field below, so production-only fields are not carried over.
            LuminaireConfiguration luminaireConfiguration = new LuminaireConfiguration
            {
                Version = ecgPrdDesc.Version,
                ECGDescriptions = ecgPrdDesc.ECGDescriptions
            };

            #region While opening a production file, clear MasterKey, ServiceKey, Permission User and Permission Service

            if (luminaireConfiguration.MetaData == null)
            {
                luminaireConfiguration.MetaData = new LuminaireConfigurationMetaData();
            }

            luminaireConfiguration.MetaData.LuminaireName = ecgPrdDesc.MetaData.LuminaireName;
            luminaireConfiguration.MetaData.LuminaireImage = ecgPrdDesc.MetaData.LuminaireImage;
            luminaireConfiguration.MetaData.Customer = ecgPrdDesc.MetaData.Customer;
            luminaireConfiguration.MetaData.Description = ecgPrdDesc.MetaData.Description;
            luminaireConfiguration.MetaData.OrderNumber = ecgPrdDesc.MetaData.OrderNumber;
            luminaireConfiguration.ToolName = ecgPrdDesc.ToolName;

            // ConfigID is always replaced with a new object. ID and IsProgramming are copied only
            // when the production file has a ConfigID.
            luminaireConfiguration.MetaData.ConfigID = new ConfigID();
            if (ecgPrdDesc.MetaData.ConfigID != null && luminaireConfiguration.MetaData.ConfigID != null)
            {
                luminaireConfiguration.MetaData.ConfigID.ID = ecgPrdDesc.MetaData.ConfigID.ID;
                luminaireConfiguration.MetaData.ConfigID.IsProgramming = ecgPrdDesc.MetaData.ConfigID.IsProgramming;
            }

            if (luminaireConfiguration.MetaData.OEM == null)
            {
                luminaireConfiguration.MetaData.OEM = new OEM();
            }

            // The production file's OEM section is read without a null check, so it must be
            // present.
            luminaireConfiguration.MetaData.OEM.Code = ecgPrdDesc.MetaData.OEM.Code;
            luminaireConfiguration.MetaData.OEM.LockPartial = ecgPrdDesc.MetaData.OEM.LockPartial;
            luminaireConfiguration.MetaData.OEM.PasswordType = ecgPrdDesc.MetaData.OEM.PasswordType;
            luminaireConfiguration.MetaData.OEM.ToBeProgrammed = ecgPrdDesc.MetaData.OEM.ToBeProgrammed;

            // The service key is copied only when present. Otherwise it stays as the new metadata
            // object left it.
            if (ecgPrdDesc.MetaData.ServiceKey != null)
            {
                luminaireConfiguration.MetaData.ServiceKey = new ServiceKey();
                luminaireConfiguration.MetaData.ServiceKey.Code = ecgPrdDesc.MetaData.ServiceKey.Code;
                luminaireConfiguration.MetaData.ServiceKey.PasswordType = ecgPrdDesc.MetaData.ServiceKey.PasswordType;
            }

            // In each description, only the first OEM feature and the first configuration-lock
            // feature are reset. The OEM code becomes "0000", both lock keys become "0x00000000",
            // and both permissions go back to their default values.
            foreach (var ecgDescription in luminaireConfiguration.ECGDescriptions)
            {
                var OEMFeature = ecgDescription.Features.Where(x => x is FeatureOEM).FirstOrDefault();
                if (OEMFeature != null)
                {
                    if ((OEMFeature as FeatureOEM).Code != null)
                    {
                        (OEMFeature as FeatureOEM).Code.Value = "0000";
                    }
                }

                var configLockFeature = ecgDescription.Features.Where(x => x is FeatureConfigurationLock).FirstOrDefault();
                if (configLockFeature != null)
                {
                    if ((configLockFeature as FeatureConfigurationLock).MasterKey != null)
                    {
                        (configLockFeature as FeatureConfigurationLock).MasterKey.Value = "0x00000000";
                    }

                    if ((configLockFeature as FeatureConfigurationLock).ServiceKey != null)
                    {
                        (configLockFeature as FeatureConfigurationLock).ServiceKey.Value = "0x00000000";
                    }

                    if ((configLockFeature as FeatureConfigurationLock).PermissionUser != null)
                    {
                        (configLockFeature as FeatureConfigurationLock).PermissionUser.Value = (configLockFeature as FeatureConfigurationLock).PermissionUser.DefaultValue;
                    }
                    if ((configLockFeature as FeatureConfigurationLock).PermissionService != null)
                    {
                        (configLockFeature as FeatureConfigurationLock).PermissionService.Value = (configLockFeature as FeatureConfigurationLock).PermissionService.DefaultValue;
                    }
                }
            }

            #endregion

            return luminaireConfiguration;
        }

        public LuminaireConfiguration OpenECGFileAsConfiguration(string ecgConfigurationfilename, ref string[] extractedFiles)
        {
            string[] collextractedFiles = null;

            //Read from ecg file 
            ECGDescriptions ecgDesc = this.ecgConfigBL.OpenEcg(ecgConfigurationfilename,
                                                               ref collextractedFiles,
                                                               ApplicationConstants.AppModes.None);

            extractedFiles = collextractedFiles;

            // Only the descriptions are taken from the ECG file. The version is fixed at 4 and no
            // luminaire metadata is set.
            LuminaireConfiguration luminaireConfiguration = new LuminaireConfiguration
            {
                Version = 4,
                ECGDescriptions = ecgDesc.ECGDescriptionsCollection
            };

            return luminaireConfiguration;
        }

        public void Dispose()
        {
            // There is no finalizer, so the owned production object is released only when Dispose
            // is called.
            this.Dispose(disposing: true);
        }

        internal LuminaireConfiguration UpdateSubdevice(LuminaireConfiguration lumConfiguration)
        {
            // The mapper works on the object that is passed in, and that same object is returned.
            MPCFeatureMapper.UpdateSubdevice(lumConfiguration);
            return lumConfiguration;
        }

        /// <summary>
        /// dispose method
        /// </summary>
        /// <param name="disposing"></param>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                this.lumProdBL.Dispose();
            }
        }

        /// <summary>
        /// Checks whether an MSK or PWM config subdevice exists in every ECG description
        /// </summary>
        /// <param name="luminaireConfiguration"></param>
        /// <returns></returns>
        private string GetPasswordTypeBasedonMSKSubDeviceIsExistorNot(ILuminaire luminaireConfiguration)
        {
            var passwordType = default(ApplicationConstants.LuminaireConfigurationPasswordType);
            var result = new System.Collections.Generic.List<bool>();
            // Records one flag per description, true when any subdevice is named exactly "MSK-0"
            // or "PwmConfig-0", with case counted.
            foreach (var item in luminaireConfiguration.ECGDescriptions)
            {
                result.Add(item.SubDevices.Any(x => x.PgmName == "MSK-0" || x.PgmName == "PwmConfig-0" ));
            }

            // For example, three descriptions with "MSK-0", "PwmConfig-0" and "MSK-0" give MSK,
            // but if one of them has neither name the result is OEM. An empty description list
            // also gives MSK, because All is true on an empty list.
            if (result.All(x => x))
            {
                passwordType = ApplicationConstants.LuminaireConfigurationPasswordType.MSK;
            }
            else
            {
                passwordType = ApplicationConstants.LuminaireConfigurationPasswordType.OEM;
            }

            return Convert.ToInt32(passwordType).ToString();
        }

    }
}
