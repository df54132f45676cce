using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Principal;
using System.Text;
using System.Threading;
using Syrovio.Tuner4TRONIC.Common;
using Syrovio.Tuner4TRONIC.Communication;
using Syrovio.Tuner4TRONIC.Communication.StateMachine;
using Syrovio.Tuner4TRONIC.DAL;
using Syrovio.Tuner4TRONIC.DAL.CSVDataAcess;
using Syrovio.Tuner4TRONIC.DAL.XMLDataAccess;
using Syrovio.Tuner4TRONIC.DataModel;

namespace Syrovio.Tuner4TRONIC.BL
{
    /// <summary>
    /// Luminaire production business layer file
    /// It allows to open and save luminaire production file(*.lpf)
    /// </summary>
    public class LuminaireProductionBL : IDisposable
    {
        #region Variable declaration

        /// <summary>
        /// Data access instance of luminaire production
        /// </summary>
        private readonly LuminaireProductionDataAccess luminaireProductionDAInstance;

        /// <summary>
        /// Data access instance of dali command
        /// </summary>
        private readonly DaliCommandsXMLDataAccess daliCommandDAInstance;

        /// <summary>
        /// Instance of ecg device
        /// </summary>
        private DaliUnitSimulator daliSequenceFile;

        /// <summary>
        /// Instance of csv writer wrapper class
        /// </summary>
        private CSVDataAccessBase csvWriterDataAccess;

        /// <summary>
        /// Instance of lock used to synchronise event execution in case od threading
        /// </summary>
        private object lockObject = new object();

        /// <summary>
        /// Autoreset event to indicate when programming is complete
        /// </summary>
        private AutoResetEvent programmingCompleteEvent = new AutoResetEvent(false);
        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="LuminaireProductionBL" /> class.
        /// </summary>
        public LuminaireProductionBL()
        {
            // Initialize all data access instance
            this.luminaireProductionDAInstance = new LuminaireProductionDataAccess();
            this.daliCommandDAInstance = new DaliCommandsXMLDataAccess();
            this.csvWriterDataAccess = new CSVDataAccessBase();
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Creates the production data model.
        /// </summary>
        /// <param name="lumConfigMetadata">The lum configuration meta data.</param>
        /// <param name="ecgDescription">The ecg description.</param>
        /// <param name="applicationMode">The application mode.</param>
        /// <returns>LuminaireDescription that is created</returns>
        public LuminaireDescription CreateProductionDataModel(LuminaireConfigurationMetaData lumConfigMetadata, ECGDescriptionCollection ecgDescription, ApplicationConstants.AppModes applicationMode)
        {
            // PasswordType defaults to "1" and becomes "2" when any ECG has a sub-device named
            // "MSK-0" or "PwmConfig-0"; it is left unset when there is no OEM block.
            if (lumConfigMetadata != null && lumConfigMetadata.OEM != null)
            {
                lumConfigMetadata.OEM.PasswordType = 1.ToString();
                if (ecgDescription != null && ecgDescription.Any())
                {
                    //Based on the Pgm2 contents only the password will be decided.
                    if (ecgDescription.Any(x => (x.SubDevices != null && x.SubDevices.Any(y => y.PgmName == "MSK-0" || y.PgmName == "PwmConfig-0"))))
                    {
                        lumConfigMetadata.OEM.PasswordType = 2.ToString();
                    }
                }
            }

            // New production descriptions are always created at version 4, the same version that
            // Upgrade produces.
            LuminaireDescription luminaireProductionDescription = new LuminaireDescription()
            {
                Version = 4,
                MetaData = lumConfigMetadata,
                ECGDescriptions = ecgDescription
            };

            // Author, creation time, machine ID and tool version are recorded only in Design mode;
            // the other modes set only the tool name.
            if (applicationMode == ApplicationConstants.AppModes.Design)
            {
                var windowsIdentity = WindowsIdentity.GetCurrent();
                if (windowsIdentity != null)
                {
                    string userLogonName = windowsIdentity.Name;
                    luminaireProductionDescription.Author = userLogonName;
                }

                // The time is in UTC with seven fractional digits, for example
                // 2000-01-02T03:04:05.1234567.
                luminaireProductionDescription.Created = DateTime.UtcNow.ToString("yyyy-MM-ddTHH\\:mm\\:ss.fffffff");
                luminaireProductionDescription.ToolID = ApplicationHelper.GetMachineId();

                // Tool version is filled only when an entry assembly exists, which is not the case
                // in some hosts.
                if (Assembly.GetEntryAssembly() != null && Assembly.GetEntryAssembly().GetName() != null)
                {
                    luminaireProductionDescription.ToolVersion = Assembly.GetEntryAssembly().GetName().Version.ToString();
                }

                // Tuner type
                luminaireProductionDescription.ToolName = "T4T-D";
            }
            else if (applicationMode == ApplicationConstants.AppModes.Service)
            {
                // Tuner type
                luminaireProductionDescription.ToolName = "T4T-S";
            }
            else if (applicationMode == ApplicationConstants.AppModes.ProductionOEM)
            {
                // Tuner type
                luminaireProductionDescription.ToolName = "T4T-A";
            }

            return luminaireProductionDescription;
        }

        /// <summary>
        /// Opens the specified luminaire production file.
        /// </summary>
        /// <param name="luminairProdFileName">Name of the luminair production file.</param>
        /// <param name="extractedFiles">extracted files.</param>
        /// <param name="partialExtract">if set to <c>true</c> partial extract limits some operations.</param>
        /// <param name="newLEDModuleData">New Led Module data.</param>
        /// <returns>Luminaire description which contains operations to perform</returns>
        public LuminaireDescription Open(string luminairProdFileName, ref string[] extractedFiles,
                                        bool partialExtract = false, TWLEDModule newLEDModuleData = null)
        {
            LuminaireDescription dataModel = this.luminaireProductionDAInstance.Open(luminairProdFileName, ref extractedFiles);
            
            // update LED module data if not null.
            if (newLEDModuleData != null)
            {
                // The new LED module replaces the module of the first ECG only; an empty ECG list
                // throws here.
                dataModel.ECGDescriptions[0].TWLEDModule = newLEDModuleData;
            }

            // A partial extract skips feature mapping.
            if (!partialExtract)
            {
                MPCFeatureMapper.Map(dataModel);
            }

            // Results are always non-null after opening, so later result updates can run without a
            // null check.
            if (dataModel.ProgrammingResults == null)
            {
                dataModel.ProgrammingResults = new LuminaireResults()
                {
                    MaxValue = 0,
                    ECGMetadataCollection = new List<LuminaireResults.ECGMetadata>()
                };
            }

            // Opening a file overwrites the multiplicity held by the shared DataModelHelper
            // instance.
            DataModelHelper.Instance.LuminaireConfigurationMultiplicity = dataModel.MetaData.Multiplicity;

            return dataModel;
        }

        /// <summary>
        /// Creates the CSV data file.
        /// </summary>
        /// <param name="filename">The filename.</param>
        /// <param name="labelData">The label data.</param>
        /// <returns> true after saving the file.</returns>
        public bool CreateCSVDataFile(string filename, StringBuilder labelData)
        {
            return this.csvWriterDataAccess.CreateCSV(filename, labelData);
        }

        /// <summary>
        /// Saves the work flow.
        /// </summary>
        /// <param name="luminaireProductionConfiguration">The luminaire configuration.</param>
        /// <param name="fileName">Name of the file.</param>
        /// <param name="filesToBeZipped">The files to be zipped.</param>
        /// <param name="ecgsProgrammed">The ecgs programmed.</param>
        /// <param name="isToSaveConfigurationAsWorkFlowFile">if set to <c>true</c> [is to save configuration as work flow file].</param>
        /// <returns> Returns the status of Save</returns>
        public bool SaveWorkflow(LuminaireDescription luminaireProductionConfiguration, string fileName
                                , string[] filesToBeZipped, IList<ECGDetails> ecgsProgrammed
                                , bool isToSaveConfigurationAsWorkFlowFile)
        {
            LuminaireDescription luminaireproductionConfig = null;
            // Upgraded configurations are saved from a fresh copy read from the target file, so
            // only the results change on disk; the in-memory view gets the same results.
            if (luminaireProductionConfiguration.IsUpgradedConfiguration && !isToSaveConfigurationAsWorkFlowFile)
            {
                string[] extractedFiles = null;
                // This reads fileName, so the file must already exist.
                luminaireproductionConfig = this.luminaireProductionDAInstance.Open(fileName, ref extractedFiles);

                if (luminaireproductionConfig.ProgrammingResults == null)
                {
                    luminaireproductionConfig.ProgrammingResults = new LuminaireResults()
                    {
                        MaxValue = 0,
                        ECGMetadataCollection = new List<LuminaireResults.ECGMetadata>()
                    };
                }

                this.UpdateLuminaireResults(ecgsProgrammed, luminaireproductionConfig.ProgrammingResults);

                // Save updated results back to GUI View Object for the purpose of displaying.
                this.UpdateLuminaireResults(ecgsProgrammed, luminaireProductionConfiguration.ProgrammingResults);
            }
            else
            {
                luminaireproductionConfig = luminaireProductionConfiguration;
                this.UpdateLuminaireResults(ecgsProgrammed, luminaireproductionConfig.ProgrammingResults);
            }

            return this.Save(luminaireproductionConfig, fileName, filesToBeZipped);
        }

        /// <summary>
        /// Saves the specified luminaire production file.
        /// </summary>
        /// <param name="luminaireProductionConfiguration">The luminaire configuration.</param>
        /// <param name="fileName">Name of the file.</param>
        /// <param name="filesToBeZipped">The files to be zipped.</param>
        /// <returns> Returns the status of Save</returns>
        public bool Save(LuminaireDescription luminaireProductionConfiguration
                        , string fileName, string[] filesToBeZipped)
        {
            return this.luminaireProductionDAInstance.Save(luminaireProductionConfiguration, fileName, filesToBeZipped);
        }
        
        /// <summary>
        /// Generate dali command stream.
        /// </summary>
        /// <param name="luminaireProductionConfiguration">Luminaire Production Configuration Data.</param>
        /// <param name="fileName">Name of the file.</param>
        /// <param name="fileFormat">File format.</param>
        /// <param name="daliCommandType">Dali command type.</param>
        /// <param name="daliSequenceData">Dali sequence data.</param>
        /// <returns>true if daliCommand Stream was sucessfully written to file, false otherwise.</returns>
        public bool GenerateDaliCommandStream(LuminaireDescription luminaireProductionConfiguration
                                            , string fileName
                                            , ApplicationConstants.FileFormats fileFormat
                                            , ApplicationConstants.GenerateDaliCommandType daliCommandType
                                            , ref StringBuilder daliSequenceData)
        {
            IDaliSequenceFormatInterface daliFileInstance;

            // Getting the file type; a CSV request is formatted by the CSV formatter, which with no
            // file name writes into the builder.
            if (fileFormat == ApplicationConstants.FileFormats.Melvera || fileFormat == ApplicationConstants.FileFormats.CSV)
            {
                daliFileInstance = new DaliCommandCSVDataAcessMelvera();
            }
            else
            {
                // If empty then return.
                if (string.IsNullOrEmpty(fileName))
                {
                    return false;
                }

                daliFileInstance = new DaliCommandsXMLDataAccess();
            }

            return this.ExportDaliCommandStream(luminaireProductionConfiguration, fileName, daliFileInstance, daliCommandType, ref daliSequenceData);
        }

        /// <summary>
        /// Upgrades luminaire production file.
        /// </summary>
        /// <param name="luminairProdFileName">Name of the luminair production file.</param>
        /// <param name="extractedFiles">The extracted Files.</param>
        /// <param name="upgradefileStatus">Production file upgradation status.</param>
        /// <param name="tobesaveupgradefile">if set to <c>true</c> [toBeSaveUpgradeFile].</param>
        /// <param name="applicationmode">The application mode.</param>
        /// <returns>Upgraded luminaire Configuration.</returns>
        public LuminaireDescription Upgrade(string luminairProdFileName, ref string[] extractedFiles, 
            ref ApplicationConstants.ProductionFileUpgradeStatus upgradefileStatus, bool tobesaveupgradefile, ApplicationConstants.AppModes applicationmode)
        {
            try
            {
                var luminaireConfigDataModel = this.Open(luminairProdFileName, ref extractedFiles);

                // Versions 0 and 1, and any version above 5, are not upgraded and are returned as
                // opened.
                if (luminaireConfigDataModel.Version <= 1 || 
                    (luminaireConfigDataModel.Version > 4 && luminaireConfigDataModel.Version != 5))
                {
                    upgradefileStatus = ApplicationConstants.ProductionFileUpgradeStatus.NotApplicable;
                    return luminaireConfigDataModel;
                }

                // Versions 2 and 3 are given operating modes from the device descriptions.
                if (luminaireConfigDataModel.Version < 4)
                {
                    var upgradedluminaireConfigDataModel = this.UpgradeConfigurationFileWithOperatingModes(luminaireConfigDataModel);
                    if (upgradedluminaireConfigDataModel != null)
                    {
                        //update version
                        upgradedluminaireConfigDataModel.Version = 4;
                        // The opened model is saved; the upgraded result is the same instance,
                        // because UpgradeConfigurationFileWithOperatingModes returns its argument
                        // or null.
                        upgradefileStatus = this.SaveProductionFile(luminairProdFileName, extractedFiles, upgradefileStatus, tobesaveupgradefile, applicationmode, luminaireConfigDataModel);
                    }
                    else
                    {
                        upgradefileStatus = ApplicationConstants.ProductionFileUpgradeStatus.UpgradeFailed;
                    }
                }
                else if (luminaireConfigDataModel.Version == 4 || luminaireConfigDataModel.Version == 5)
                {
                    // Version 4 and 5 files are saved only when some ECG description is still
                    // below version 4; such ECGs are raised to version 4.
                    if (luminaireConfigDataModel.ECGDescriptions.Any(x => x.Version < 4))
                    {
                        foreach (var ecg in luminaireConfigDataModel.ECGDescriptions.Where(x => x.Version < 4).ToList())
                        {
                            ecg.Version = 4;
                        }

                        upgradefileStatus = this.SaveProductionFile(luminairProdFileName, extractedFiles, upgradefileStatus, tobesaveupgradefile, applicationmode, luminaireConfigDataModel);
                    }
                    else
                    {
                        upgradefileStatus = ApplicationConstants.ProductionFileUpgradeStatus.AlreadyUpgraded;

                        if (applicationmode == ApplicationConstants.AppModes.Station)
                        {
                            Console.Out.Write("Production Configuration file already upgraded");
                        }
                    }
                }

                // Feature mapping runs again only after a successful upgrade; Open has already
                // mapped the model once.
                if (upgradefileStatus == ApplicationConstants.ProductionFileUpgradeStatus.Success)
                {
                    MPCFeatureMapper.Map(luminaireConfigDataModel);
                }

                return luminaireConfigDataModel;
            }
            catch 
            {
                // The status is set before rethrowing so that a caller holding the ref status sees
                // a failure.
                upgradefileStatus = ApplicationConstants.ProductionFileUpgradeStatus.UpgradeFailed;
                throw;
            }
        }

        /// <summary>
        /// Disposes resources if any are used.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
        }

        /// <summary>
        /// Validates the LED module.
        /// </summary>
        /// <param name="luminairConfigFileName">Name of the luminair config file.</param>
        /// <param name="ledModuleInConfiguration">LED module in configuration.</param>
        /// <returns>Returns validation status.</returns>
        public TWLEDModuleAutoImportStatus ValidateTunableWhiteLEDModuleData(string luminairConfigFileName, out TWLEDModule ledModuleInConfiguration)
        {
            try
            {
                string[] extractedFiles = null;
                ledModuleInConfiguration = null;
                LuminaireDescription luminaireConfigDataModel = this.luminaireProductionDAInstance.Open(luminairConfigFileName, ref extractedFiles);
                // Only the first ECG's LED module is checked; an empty ECG list throws.
                if (luminaireConfigDataModel != null && luminaireConfigDataModel.ECGDescriptions != null &&
                    luminaireConfigDataModel.ECGDescriptions[0].TWLEDModule != null) 
                {
                    ledModuleInConfiguration = luminaireConfigDataModel.ECGDescriptions[0].TWLEDModule;
                    return TWLEDModuleBL.Instance.VerifyLEDModuleAutoImportStatus(luminaireConfigDataModel.ECGDescriptions[0].TWLEDModule);
                }

                //if not all data present then return LED module not found
                return TWLEDModuleAutoImportStatus.TWLEDModuleNotFound;
            }
            catch (Exception exc)
            {
                // Rethrowing with throw exc replaces the original stack trace.
                throw exc;
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Dispose resource used by luminaire produciton.
        /// </summary>
        /// <param name="disposing">Bool indicating disposing.</param>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The event is disposed without any null check; it is always created on
                // construction.
                this.programmingCompleteEvent.Dispose();
                if (this.daliSequenceFile != null)
                {
                    this.daliSequenceFile.Dispose();
                }
            }
        }

        /// <summary>
        /// Updates the luminaire configuration file with sub device operating modes.
        /// </summary>
        /// <param name="luminaireConfigDataModel">luminaire configuration data model.</param>
        /// <returns>Returns upgraded Luminaire production description.</returns>
        private ILuminaire UpgradeConfigurationFileWithOperatingModes(ILuminaire luminaireConfigDataModel)
        {
            foreach (var ecg in luminaireConfigDataModel.ECGDescriptions)
            {
                // The device description must match GTIN, firmware major and hardware major; a
                // single ECG without a match makes the whole upgrade return null.
                var deviceDescription = DeviceDescriptionBL.Instance.OpenAll().FirstOrDefault(x => 
                    x.MetaData.GTIN == ecg.MetaData.GTIN && x.MetaData.FW_Major == ecg.MetaData.FW_Major && x.MetaData.HW_Major == ecg.MetaData.HW_Major);
                if (deviceDescription != null)
                {
                    // ECGs already at version 5 keep their version.
                    if (ecg.Version != 5)
                    {
                        ecg.Version = deviceDescription.Version;
                    }

                    if (deviceDescription.OperatingModes != null)
                    {
                        ecg.OperatingModes = new OperatingModes();
                        ecg.OperatingModes.OperatingModesList = new List<MPCMode>();
                        ecg.OperatingModes.OperatingModesList = deviceDescription.OperatingModes.OperatingModesList;

                        //find all the refered MPCProperty's in the device xml
                        var subdevicePropertiesReferred = deviceDescription.OperatingModes.OperatingModesList.Select(x => x.Settings)
                            .FirstOrDefault();               

                        //linq query to find in ECG file
                        var subdeviceOfProperty = ecg.SubDevices.SelectMany(subdevice => subdevice.PropertyList, (subdevice, mpcProperty) => new { subdevice, mpcProperty })
                            .SelectMany(e=>subdevicePropertiesReferred.Where(setting => setting.Ref == e.mpcProperty.PgmName), (e, propertyPgmName) => e.subdevice)
                                .FirstOrDefault();

                        if (subdeviceOfProperty != null)
                        {
                            ecg.OperatingModes.Programming = subdeviceOfProperty.Programming;
                        }
                        else
                        {
                            ecg.OperatingModes.Programming = deviceDescription.OperatingModes.Programming;
                        }
                    }
                }
                else
                {
                    return null;
                }
            }

            return luminaireConfigDataModel;
        }

        /// <summary>
        /// Saves the upraded production configuration.
        /// </summary>
        /// <param name="luminairProdFileName">Name of the luminair production file.</param>
        /// <param name="extractedFiles">extracted files.</param>
        /// <param name="tobesaveupgradefile">if set to <c>true</c> [toBeSaveUpgradeFile].</param>
        /// <param name="luminaireConfigDataModel">luminaire configuration data model.</param>        
        /// <returns>Flag indicating if upgradation is done or not.</returns>
        private bool SaveProductionConfiguration(string luminairProdFileName, string[] extractedFiles, bool tobesaveupgradefile, LuminaireDescription luminaireConfigDataModel)
        {
            var luminaireImageName = luminaireConfigDataModel.MetaData.LuminaireImage;
            string ecgImageSourcePath;

            //checking for file name with string replacement to check for files with or without spaces
            if (extractedFiles.Any(x => Path.GetFileName(x).Equals(luminaireImageName)))
            {
                ecgImageSourcePath = extractedFiles.Where(x => Path.GetFileName(x).Equals(luminaireImageName)).FirstOrDefault();
            }
            else
            {
                ecgImageSourcePath = extractedFiles.Where(x => Path.GetFileName(x).Replace("%20", " ").Equals(luminaireImageName)).FirstOrDefault();
            }

            var filesTobeZipped = new List<string>();
            for (int i = 0; i < luminaireConfigDataModel.ECGDescriptions.Count; i++)
            {
                // Each ECG's device image is taken from the application image folder, not from the
                // extracted files.
                string deviceImageDir = Path.Combine(ApplicationConstants.ApplicationDeviceImagePath, luminaireConfigDataModel.ECGDescriptions[i].MetaData.ImageFileName);
                filesTobeZipped.Add(deviceImageDir);
            }

            var updatedOpeartionSequenceFile = new List<string>();
            updatedOpeartionSequenceFile.Add(ecgImageSourcePath);
            updatedOpeartionSequenceFile.AddRange(filesTobeZipped);

            // When saving is not requested, the upgrade counts as successful without writing
            // anything.
            return !tobesaveupgradefile || this.Save(luminaireConfigDataModel, luminairProdFileName, updatedOpeartionSequenceFile.ToArray());
        }

        /// <summary>
        /// Saves the upgraded production file.
        /// </summary>
        /// <param name="luminairProdFileName">Name of the luminair production file.</param>
        /// <param name="extractedFiles">extracted files.</param>
        /// <param name="upgradefileStatus">upgrade file status.</param>
        /// <param name="tobesaveupgradefile">if set to <c>true</c> [toBeSaveUpgradeFile].</param>
        /// <param name="applicationmode">The application mode.</param>
        /// <param name="luminaireConfigDataModel">luminaire configuration data model.</param>
        /// <returns>Flag indicating if upgradation is done or not.</returns>
        private ApplicationConstants.ProductionFileUpgradeStatus SaveProductionFile(string luminairProdFileName, string[] extractedFiles, ApplicationConstants.ProductionFileUpgradeStatus upgradefileStatus, bool tobesaveupgradefile,ApplicationConstants.AppModes applicationmode, LuminaireDescription luminaireConfigDataModel)
        {
            if (this.SaveProductionConfiguration(luminairProdFileName, extractedFiles, tobesaveupgradefile, luminaireConfigDataModel))
            {
                upgradefileStatus = ApplicationConstants.ProductionFileUpgradeStatus.Success;
                if (applicationmode == ApplicationConstants.AppModes.Station)
                {
                    Console.Out.Write("Production file upgraded successfully !!!");
                }
            }
            else
            {
                upgradefileStatus = ApplicationConstants.ProductionFileUpgradeStatus.UpgradeFailed;
            }

            return upgradefileStatus;
        }

        /// <summary>
        /// Updates the luminaire results.
        /// </summary>
        /// <param name="ecgsProgrammed"> ecgs programmed</param>
        /// <param name="luminaireResults"> luminaire results object</param>        
        private void UpdateLuminaireResults(IList<ECGDetails> ecgsProgrammed, LuminaireResults luminaireResults)
        {
            if (luminaireResults != null)
            {
                // Earlier per-unit entries are cleared while the ECG groups are kept, so each save
                // holds only the units in ecgsProgrammed.
                foreach (var resultsmetadata in luminaireResults.ECGMetadataCollection)
                {
                    resultsmetadata.EcgInfo.Clear();
                }

                foreach (var ecgProgrammed in ecgsProgrammed)
                {
                    // Groups are matched on GTIN_NAED together with firmware and hardware
                    // versions; a new group is added when none matches.
                    var luminaireecgresults = luminaireResults.ECGMetadataCollection.FirstOrDefault(x => x.GTIN_NAED == ecgProgrammed.GTIN_NAED && x.FWMajor == ecgProgrammed.FWVersion && x.HWMajor == ecgProgrammed.HWVersion);

                    if (luminaireecgresults == null)
                    {
                        luminaireecgresults = new LuminaireResults.ECGMetadata();

                        luminaireecgresults.FWMajor = ecgProgrammed.FWVersion;
                        luminaireecgresults.GTIN = ecgProgrammed.GTIN;
                        luminaireecgresults.ModelID = ecgProgrammed.ModelID;
                        luminaireecgresults.InterfaceType = ecgProgrammed.InterfaceType;
                        luminaireecgresults.HWMajor = ecgProgrammed.HWVersion;

                        if (luminaireecgresults.EcgInfo == null)
                        {
                            luminaireecgresults.EcgInfo = new List<LuminaireResults.ECG>();
                        }

                        luminaireecgresults.EcgInfo.Add(new LuminaireResults.ECG() { GroupID = ecgProgrammed.GroupID, Result = ecgProgrammed.Status.ToString(), SN = ecgProgrammed.SerialNumber });

                        luminaireResults.ECGMetadataCollection.Add(luminaireecgresults);
                    }
                    else
                    {
                        if (luminaireecgresults.EcgInfo == null)
                        {
                            luminaireecgresults.EcgInfo = new List<LuminaireResults.ECG>();
                        }

                        luminaireecgresults.EcgInfo.Add(new LuminaireResults.ECG() { GroupID = ecgProgrammed.GroupID, Result = ecgProgrammed.Status.ToString(), SN = ecgProgrammed.SerialNumber });
                    }
                }
            }
        }

        #region Export Commands

        /// <summary>
        /// Exports the dali command stream file.
        /// </summary>
        /// <param name="luminaireConfiguration">The luminaire configuration.</param>
        /// <param name="daliCommandStreamFileName">Name of the dali command stream file.</param>
        /// <param name="formattedDaliCommandSequence">The instance of the file format.</param>
        /// <param name="daliCommandType">Type of the dali command.</param>
        /// <param name="daliSequenceData">The dali sequence data.</param>
        /// <returns>true if daliCommand Stream was sucessfully written to file, false otherwise.</returns>
        private bool ExportDaliCommandStream(LuminaireDescription luminaireConfiguration
                                            , string daliCommandStreamFileName
                                            , IDaliSequenceFormatInterface formattedDaliCommandSequence
                                            , ApplicationConstants.GenerateDaliCommandType daliCommandType
                                            , ref StringBuilder daliSequenceData)
        {
            // A new simulator is created on every export; only the latest one is kept in the field
            // and disposed later.
            this.daliSequenceFile = new DaliUnitSimulator();

            // Subscribing for the state machine event.
            this.daliSequenceFile.ECGDevice.StateChanged -= this.ECGDevice_StateChanged;
            this.daliSequenceFile.ECGDevice.StateChanged += this.ECGDevice_StateChanged;
            // FirstProgramming and VerifyParameters are passed unchanged as the
            // initial-verification and verify-only flags of the generated sequence.
            bool initialVerification = luminaireConfiguration.MetaData.FirstProgramming;
            ushort passWord = 0;
            bool onlyVerify = luminaireConfiguration.MetaData.VerifyParameters;

            bool isLockPartial = false;

            if (luminaireConfiguration.MetaData.OEM != null)
            {
                // The flag passed on is the inverse of OEM.LockPartial; it stays false when there
                // is no OEM block.
                isLockPartial = !luminaireConfiguration.MetaData.OEM.LockPartial;
            }

            this.programmingCompleteEvent.Reset();

            //Checking for Dali Configuration Write; All gives the write sequence.
            if (daliCommandType == ApplicationConstants.GenerateDaliCommandType.DALIConfigurationWrite || daliCommandType == ApplicationConstants.GenerateDaliCommandType.All)
            {
                 //Invoke ECG Function
                if (this.daliSequenceFile != null && this.daliSequenceFile.ECGDevice != null
                    && luminaireConfiguration.MetaData != null && luminaireConfiguration.MetaData.OEM != null
                    && luminaireConfiguration.MetaData.OEM.PasswordType == "1")
                {
                    // PasswordType "1" selects user mode with password "0"; any other value, or a
                    // missing OEM block, falls through to manufacturer mode with an all-zero
                    // password string.
                    this.daliSequenceFile.ECGDevice.ProgramConfiguration(initialVerification, onlyVerify
                                , passWord.ToString(), false, luminaireConfiguration.ECGDescriptions[0]
                                , true, isLockPartial, ApplicationConstants.ProgrammingModes.UserMode, emptyPassword: false, isCommandGeneration: true);
                }
                else
                {
                    // Invoke ECG Function.
                    this.daliSequenceFile.ECGDevice.ProgramConfiguration(initialVerification, onlyVerify
                                , "0x00000000", false, luminaireConfiguration.ECGDescriptions[0], true
                                , isLockPartial, ApplicationConstants.ProgrammingModes.ManufacturerMode, emptyPassword: false
                                , isCommandGeneration: true);
                }
            }
            else if (daliCommandType == ApplicationConstants.GenerateDaliCommandType.DALIConfigurationRead || daliCommandType == ApplicationConstants.GenerateDaliCommandType.QueriesOnly)
            {
                // QueriesOnly gives this read (query) sequence. The read uses the interface type the caller has set on the description, as the
                // write does, so that its allocations give the memory locations to query.
                // Invoke ECG Function.
                this.daliSequenceFile.ECGDevice.ReadConfiguration(luminaireConfiguration.ECGDescriptions[0], true);
            }

            // Wait till until th programming is completed.
            // The wait starts only after the ECG call has returned, so a completion raised during
            // that call stays latched in the auto-reset event and is consumed here; a failure
            // state resets it, so the wait runs the full 5000 ms and returns false.
            if (this.programmingCompleteEvent.WaitOne(5000))
            {
                // Get the dali sequence item.
                var ecgDescription = (ECGDescription)luminaireConfiguration.ECGDescriptions[0]
                                                  .SerializePlainFile((object)luminaireConfiguration.ECGDescriptions[0]);

                // Set the simulation interface type on the serialized copy.
                ecgDescription.SetIntefaceType(ApplicationConstants.ProgInterfaceType.SimulationMode);

                // Format the command stream data in the specified format.
                return this.FormatSerializeDaliSequenceCommandStream(ecgDescription, daliCommandStreamFileName, formattedDaliCommandSequence, ref daliSequenceData);
            }
            else
            {
                // Stop Programming.
                this.daliSequenceFile.ECGDevice.StopProgramming(InitiatedBy.System);
            }

            return false;
        }

        /// <summary>
        /// Format and serialize the dali sequence command stream.
        /// </summary>
        /// <param name="ecgDescription">The ecg description.</param>
        /// <param name="daliCommandStreamFileName">Name of the dali command stream file.</param>
        /// <param name="formattedDaliCommandSequence">The instance of the file format.</param>
        /// <param name="daliSequenceData">The dali sequence data.</param>
        /// <returns>Flag indicating if the serialization was successful.</returns>
        private bool FormatSerializeDaliSequenceCommandStream(ECGDescription ecgDescription, string daliCommandStreamFileName, IDaliSequenceFormatInterface formattedDaliCommandSequence, ref StringBuilder daliSequenceData)
        {
            // Without a simulator queue nothing can be formatted, so the export reports failure
            // before touching the file.
            if (this.daliSequenceFile == null || this.daliSequenceFile.ECGDevice == null || this.daliSequenceFile.ECGDevice.DaliSequenceQueue == null)
            {
                return false;
            }

            // Dali sequence instance
            var daliSequence = new DALISequence();
            // Step addresses start at 1000 and rise by one per emitted step; steps with function
            // number 0 are skipped and consume no address.
            int nextStepAddress = 1000;
            const int STEPADDRESS = 1;
            string subDeviceName = string.Empty;

            //fetching the verify dali commands
            var daliSequenceItemsWithCommandTypeNotConfig = this.daliSequenceFile.ECGDevice
                                               .DaliSequenceQueue
                                               .SelectMany(x => x.Sequence.Where(sitem => !sitem.SequenceStep.IgnoreVerification
                                                            && (sitem.SequenceStep.CommandType == CommandType.VerifyWithLowByte
                                                                || sitem.SequenceStep.CommandType == CommandType.Session)));
   
            //For each sequence and each sequence item add to the daliSequence instance.
            foreach (var daliSequenceItem in this.daliSequenceFile.ECGDevice.DaliSequenceQueue)
            {
                foreach (var daliSequenceItemSteps in daliSequenceItem.Sequence)
                {
                    var daliSequenceStep = daliSequenceItemSteps.SequenceStep;

                    // Check if the function nr is not zero.
                    if (daliSequenceStep.FuntionNr != 0)
                    {
                        // Dali step command
                        var daliStep = new DALIStep();                        
                        // Each step points to the address after itself; the last one is rewritten
                        // after the loop to point to itself, which marks the end of the sequence.
                        daliStep.StepAddress = nextStepAddress;
                        daliStep.FunctionNr = daliSequenceStep.FuntionNr;
                        daliStep.FirstParam = daliSequenceStep.HighByte;
                        daliStep.SecondParam = daliSequenceStep.LowByte;
                        daliStep.Comment = daliSequenceStep.Comment;
                        
                        
                        // Setting this to 2, to support backward compatibility of the CSV format.
                        if(formattedDaliCommandSequence is DaliCommandCSVDataAcessMelvera)
                        {
                            // MemAddress is set to 2 only for the CSV format; the XML format
                            // leaves it at its default.
                            daliStep.MemAddress = 2;
                        }

                        SubDevice subDevice = null;
                        DaliSpecialCommandsEnum commandSubDevice;

                        // The enum member name is built from the literal prefix "Ox" and the
                        // high-byte hex text, so only values whose names follow that pattern
                        // parse; a failed parse leaves the sub-device name unchanged.
                        if (Enum.TryParse<DaliSpecialCommandsEnum>("Ox" + daliStep.FirstParamHex, out commandSubDevice) && commandSubDevice == DaliSpecialCommandsEnum.SubDevicewrite)
                        {
                            //get groupname from ecg description
                            subDevice = ecgDescription.SubDevices.Where(x => x.PropertyList.Count(y => y.Allocation != null && y.Allocation.MemAddress != null && y.Allocation.MemAddress.Bank == daliSequenceStep.LowByte) > 0).FirstOrDefault();
                            if (subDevice != null)
                            {
                                // subDeviceName is declared outside the loop, so a name found here
                                // carries over to all following steps until another match replaces
                                // it.
                                subDeviceName = subDevice.PgmName;
                            }
                        }

                        // A step whose comment equals a DALI property name is labelled
                        // "DALIProperties", which overrides any sub-device name just found.
                        if (ecgDescription.DaliProperties.PropertyList.Where(y => y.PgmName == daliSequenceStep.Comment).FirstOrDefault() != null)
                        {
                            subDeviceName = "DALIProperties";
                        }

                        daliStep.SubdeviceName = subDeviceName;

                        if (daliSequenceStep.CommandType == CommandType.Session)
                        {
                            // Session steps always report a successful bus result with the low
                            // byte as the expected answer.
                            daliStep.DLL_Result = 1;
                            daliStep.DALI_Result = daliSequenceStep.LowByte;
                        }
                        else if (daliSequenceStep.CommandType == CommandType.SpecialQuery)
                        {
                            // Memory bank value zero handled here.
                            if (daliSequenceStep.MemBank == 0)
                            {
                                // In bank 0, addresses 3 to 8 give the GTIN bytes: the six
                                // low-order bytes of the GTIN are reversed so address 3 holds the
                                // most significant one. For example, GTIN 0x0102030405 gives
                                // address 3 = 0x00 and address 8 = 0x05.
                                if (daliSequenceStep.MemAddress >= 3 && daliSequenceStep.MemAddress < 9)
                                {
                                    // BitConverter is little-endian on the platforms .NET
                                    // Framework runs on, so the copied bytes are the least
                                    // significant six, and the reverse makes them big-endian.
                                    byte[] tempGtin = BitConverter.GetBytes(ecgDescription.MetaData.GTIN);
                                    byte[] bytes = new byte[6];
                                    Array.Copy(tempGtin, bytes, bytes.Length);
                                    Array.Reverse(bytes);

                                    daliStep.DLL_Result = 1;
                                    daliStep.DALI_Result = bytes[daliSequenceStep.MemAddress - 3];
                                }
                                else if (daliSequenceStep.MemAddress >= 9 && daliSequenceStep.MemAddress < 10)
                                {
                                    // Only the low byte of FW_Major is used, after a cast to
                                    // Int16; reversing a single byte has no effect.
                                    byte[] tempMajorVersion = BitConverter.GetBytes((Int16)ecgDescription.MetaData.FW_Major);
                                    byte[] bytes = new byte[1];
                                    Array.Copy(tempMajorVersion, bytes, bytes.Length);
                                    Array.Reverse(bytes);

                                    daliStep.DLL_Result = 1;
                                    daliStep.DALI_Result = bytes[daliSequenceStep.MemAddress - 9];
                                }
                                else if (daliSequenceStep.MemAddress >= 19 && daliSequenceStep.MemAddress < 20)
                                {
                                    // Address 19 gives the low byte of HW_Major, handled in the
                                    // same way as the firmware version at address 9.
                                    byte[] tempMajorVersion = BitConverter.GetBytes((Int16)ecgDescription.MetaData.HW_Major);
                                    byte[] bytes = new byte[1];
                                    Array.Copy(tempMajorVersion, bytes, bytes.Length);
                                    Array.Reverse(bytes);

                                    daliStep.DLL_Result = 1;
                                    daliStep.DALI_Result = bytes[daliSequenceStep.MemAddress - 19];
                                }
                                else if (daliSequenceStep.MemAddress >= 11 && daliSequenceStep.MemAddress < 19)
                                {
                                    // Addresses 11 to 18 and all other bank 0 addresses expect
                                    // 0xFF with mask 0xFF.
                                    daliStep.DLL_Result = 1;
                                    daliStep.DALI_Result = 0xFF;
                                    daliStep.BitMask = 0xFF;
                                }
                                else
                                {
                                    daliStep.DLL_Result = 1;
                                    daliStep.DALI_Result = 0xFF;
                                    daliStep.BitMask = 0xFF;
                                }
                            }
                            else
                            {
                                // Find same dali sequence commmand of type Verify.
                                var daliSequenceStepcommand =
                                        daliSequenceItemsWithCommandTypeNotConfig.FirstOrDefault(
                                            x => x.SequenceStep.MemAddress == daliSequenceStep.MemAddress
                                             && x.SequenceStep.MemBank == daliSequenceStep.MemBank);
                                if (daliSequenceStepcommand != null)
                                {
                                    if (daliSequenceStep.IgnoreVerification)
                                    {
                                        daliStep.DLL_Result = 1;
                                        daliStep.DALI_Result = 0xFF;
                                        daliStep.BitMask = 0xFF;
                                    }
                                    else
                                    {
                                        daliStep.DLL_Result = 1;
                                        daliStep.DALI_Result = daliSequenceStepcommand.SequenceStep.LowByte;
                                    }
                                }
                                else
                                {
                                    // When there is no matching verify step, the step reports no
                                    // bus result and a bit mask of -1.
                                    daliStep.DLL_Result = 0;
                                    daliStep.DALI_Result = 0;
                                    daliStep.BitMask = -1;
                                }
                            }
                        }

                        //implemented for additional verfiy commands
             
                        else if (daliSequenceStep.CommandType == CommandType.VerifyWithData)
                        {
                            // DTR content queries expect the value stored on the step itself, not
                            // a value taken from another step.
                            if ((daliSequenceStep.DaliCommand == "QUERYCONTENTDTR1") || (daliSequenceStep.DaliCommand == "QUERYCONTENTDTR"))
                            {                           
                                daliStep.DLL_Result = 1;
                                daliStep.DALI_Result = daliSequenceStep.ExpectedValue;
                            }
                            else
                            {
                                // ExtendedFadeTimeBase and ExtendedFadeTimeMultiplier are both
                                // checked against the combined ExtendedFadeTime verify step.
                                var daliSequenceStepcommand =
                                    daliSequenceItemsWithCommandTypeNotConfig.Where(
                                        x => x.SequenceStep.CommandType == CommandType.VerifyWithLowByte &&
                                              (x.SequenceStep.DaliCommand == daliSequenceStep.DaliCommand ||
                                                  (daliSequenceStep.DaliCommand == "ExtendedFadeTimeBase" &&
                                                  x.SequenceStep.DaliCommand == "ExtendedFadeTime") ||
                                                  (daliSequenceStep.DaliCommand == "ExtendedFadeTimeMultiplier" &&
                                                  x.SequenceStep.DaliCommand == "ExtendedFadeTime"))).FirstOrDefault();
             
                                // When nothing matches here, DLL_Result and DALI_Result keep their
                                // DALIStep defaults.
                                if (daliSequenceStepcommand != null)
                                {

                                    daliStep.DLL_Result = 1;
                                    daliStep.DALI_Result = daliSequenceStepcommand.SequenceStep.LowByte;
                                }
                            }
                                                      

                        }
                        else
                        {
                            // Every other command type is written with a zero bus result and a
                            // zero answer.
                            daliStep.DLL_Result = 0;
                            daliStep.DALI_Result = 0;
                        }

                        nextStepAddress += STEPADDRESS;
                        daliStep.NextStepAddress = nextStepAddress;
                        daliSequence.DALIStep.Add(daliStep);
                    }
                }
            }
        
            // Modifing the last step to indicate end of the programming sequence.
            var lastStep = daliSequence.DALIStep != null ? daliSequence.DALIStep.LastOrDefault() : null;
            // An empty sequence has no last step, so it is saved unchanged.
            if (lastStep != null)
            {
                lastStep.NextStepAddress = lastStep.StepAddress;
            }

            // Save the dali sequence.
            if (formattedDaliCommandSequence.SaveDaliSequence(daliSequence, daliCommandStreamFileName, ref daliSequenceData))
            {
                return true;
            }

            return false;
        }

        #endregion Export Commands

        /// <summary>
        /// Handles the StateChanged event of the ECGDevice control.
        /// </summary>
        /// <param name="ecgState">State of the ECG.</param>
        private void ECGDevice_StateChanged(ECGStates ecgState)
        {
            lock (this.lockObject)
            {
                // The completion states, and the end of a read, wake the waiting export through the
                // auto-reset event.
                if (ecgState == ECGStates.ProgrammingCompleted || ecgState == ECGStates.CommandGenerationCompleted || ecgState == ECGStates.ReadComplete)
                {
                    this.programmingCompleteEvent.Set();

                    // Need to do Thread.Sleep(100) to make this thrread go to sleep
                    // and wake up with current culture.
                    Thread.CurrentThread.CurrentCulture = Thread.CurrentThread.CurrentUICulture;
                    Thread.Sleep(100);
                }
                else if (ecgState == ECGStates.ProgrammingFailed || ecgState == ECGStates.CommandGenerationFailed)
                {
                    // A failure clears any pending signal so the export's wait times out and stops
                    // programming.
                    this.programmingCompleteEvent.Reset();

                    // Need to do Thread.Sleep(100) to make this thrread go to sleep
                    // and wake up with current culture.
                    Thread.CurrentThread.CurrentCulture = Thread.CurrentThread.CurrentUICulture;
                    Thread.Sleep(100);
                }
                else if (ecgState == ECGStates.SimulationInitiated)
                {
                    // The SimulationInitiated state also releases the wait, so the export can go
                    // on once simulation has begun, even before generation completes.
                    this.programmingCompleteEvent.Set();

                    // Need to do Thread.Sleep(100) to make this thrread go to sleep
                    // and wake up with current culture.
                    Thread.CurrentThread.CurrentCulture = Thread.CurrentThread.CurrentUICulture;
                    Thread.Sleep(100);
                }
            }
        }

        #endregion Private Methods
    }
}
