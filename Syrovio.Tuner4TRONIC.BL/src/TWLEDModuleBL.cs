/*
 * Manages the LED module XML files in the folder given by
 * ApplicationConstants.T4TLEDModuleFileXMLPath and keeps a copy of them in memory.
 * LoadLEDModuleTypesFromXMLFile reads every .xml file through TWLEDModuleDataAccess into
 * LEDModuleList. It also records per-file warnings (duplicate custom ID, ID out of range,
 * unreadable file) in a dictionary keyed by file name. The save, delete, check and auto-import
 * methods then read and update that list and dictionary, so a load has to run before them. Saving
 * converts a module with TunableWhiteAdvanced, writes it under a name built from module name, ID
 * and type, and updates the list; other methods compare property values, pick a reference module,
 * write crash dumps and find free custom IDs.
 */
namespace Syrovio.Tuner4TRONIC.BL
{
    using Common;
    using DAL.XMLDataAccess;
    using DataModel;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.IO;
    using System.Linq;
    using Syrovio.Tools.Logging;
    /// <summary>
    /// Shared through the lazily created Instance property, though the public constructor also
    /// allows separate instances. Each instance has its own list, warning dictionary and data
    /// access object.
    /// </summary>
    public class TWLEDModuleBL
    {
        private static TWLEDModuleBL instance;
        /// <summary>
        /// The T W lED module dal
        /// </summary>
        private readonly TWLEDModuleDataAccess twledModuleDAL;

        /// <summary>
        /// Initializes a new instance of the <see cref="TWLEDModuleBL"/> class.
        /// </summary>
        public TWLEDModuleBL()
        {
            this.twledModuleDAL = new TWLEDModuleDataAccess();
            this.invalidLEDModuleFromApplicationDirectory = new Dictionary<string, string>();
        }

        /// <summary>
        /// Gets the instance.
        /// </summary>
        /// <value>The instance.</value>
        public static TWLEDModuleBL Instance
        {
            get
            {
                // The object is created on first access, and every later access returns that same
                // object.
                if (instance == null)
                {
                    instance = new TWLEDModuleBL();
                }
                return instance;
            }
        }

        /// <summary>
        /// Gets or sets the LED module list.
        /// </summary>
        /// <value>The LED module list.</value>
        public List<TWLEDModule> LEDModuleList{ get; set; }

        /// <summary>
        /// Maps a file name without directory to the warning text shown for it. Because
        /// Dictionary.Add throws on a repeated key, a file holds at most one entry. Each load
        /// clears and refills it; the import save and delete update it.
        /// </summary>
        private readonly Dictionary<string, string> invalidLEDModuleFromApplicationDirectory;
        public Dictionary<string,string> InvalidLEDModuleFromApplicationDirectory
        {
            get
            {
                return invalidLEDModuleFromApplicationDirectory;
            }
        }

        /// <summary>
        /// Gets the LED module types from XML file.
        /// </summary>
        /// <returns></returns>
        public bool LoadLEDModuleTypesFromXMLFile()
        {
            try
            {
                string[] result = null;

                // A missing folder returns false before anything is cleared, so LEDModuleList and
                // the warnings keep their previous contents.
                if (!Directory.Exists(ApplicationConstants.T4TLEDModuleFileXMLPath)) return false;

                // The extension test ignores case, so files ending in .xml and .XML are both read.
                var moduleFiles = from x in Directory.GetFiles(ApplicationConstants.T4TLEDModuleFileXMLPath) where x.EndsWith(".xml", StringComparison.OrdinalIgnoreCase) select x;

                // LEDModuleList stays null until this first load or an outside assignment. The
                // success paths of the save overloads, and several checks, read it, so a load has
                // to come before them.
                if (LEDModuleList == null) LEDModuleList = new List<TWLEDModule>();

                // Clearing both collections first makes the result reflect only this scan. A file
                // that fails to open is left out of the list but gets an entry in the warnings.
                LEDModuleList.Clear();
                InvalidLEDModuleFromApplicationDirectory.Clear();

                foreach (var file in moduleFiles)
                {
                    try
                    {
                        var moduleFile = this.twledModuleDAL.Open(file, out result);
                        moduleFile.LEDModuleFileName = Path.GetFileName(file);

                        
                        if (moduleFile.LEDModuleID == 65535) moduleFile.IsCustomType = true; // Modules with ID 65535 are always treated as custom type
                        if (moduleFile.IsCustomType)
                        {
                            // A custom ID counts as a duplicate only if an earlier-loaded custom
                            // module already has it, so the first file in Directory.GetFiles order
                            // stays clean and later ones are flagged; ID 65535 is never flagged.
                            // Example: custom files read with IDs 7, 7 and 40000 give a
                            // DuplicateID warning on the second, an OutOfRange warning on the
                            // third, and all three are listed.
                            if (!LEDModuleList.Where(x => x.IsCustomType).Any(x=>x.LEDModuleID == moduleFile.LEDModuleID) || moduleFile.LEDModuleID == 65535) // Duplicate ID check
                            {
                                // Custom IDs above 32000 are flagged, except 65534 and 65535, and
                                // the module is still added below. A duplicate ID gets only the
                                // duplicate warning, even when it is also out of range.
                                if(moduleFile.LEDModuleID > 32000 && moduleFile.LEDModuleID != 65535 && moduleFile.LEDModuleID != 65534)
                                {
                                    InvalidLEDModuleFromApplicationDirectory.Add(Path.GetFileName(file), InvalidLEDModuleWarningToBeDisplayed(InvalidLEDModuleFileType.OutOfRange));
                                }

                                LEDModuleList.Add(moduleFile);
                            }
                            else
                            {
                                // Flagged duplicates are kept in the list as well, so the warning
                                // is shown but does not exclude the module.
                                InvalidLEDModuleFromApplicationDirectory.Add(Path.GetFileName(file), InvalidLEDModuleWarningToBeDisplayed(InvalidLEDModuleFileType.DuplicateID));
                                LEDModuleList.Add(moduleFile);
                            }
                        }
                        else
                        {
                            // Non-custom modules skip both ID checks, so repeated or large IDs
                            // among them raise no warning.
                            LEDModuleList.Add(moduleFile);
                        }
                    }
                    catch(Exception ex)
                    {
                        // An exception while opening or checking one file marks that file as
                        // unknown and lets the loop continue with the next file.
                        InvalidLEDModuleFromApplicationDirectory.Add(Path.GetFileName(file), InvalidLEDModuleWarningToBeDisplayed(InvalidLEDModuleFileType.UnknownModuleFile));
                        LogBook.Add(LogCategory.ERROR, LogType.FILE, "Load LED Module file failed." + ex.Message);
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                // Only failures outside the per-file handler, such as listing the folder, reach
                // here and make the method return false.
                LogBook.Add(LogCategory.ERROR, LogType.FILE, ex.Message);
            }
            return false;
        }

        /// <summary>
        /// Opens the .xml files in the module folder one by one and returns the first whose ID
        /// type, per DataModelHelper.GetTWLEDModuleIDType, is Automatic. Before returning, it
        /// adjusts the property actions and the property list for the requested module type.
        /// Returns null when the folder is missing, when no file qualifies, or when any exception
        /// occurs.
        /// </summary>
        public TWLEDModule GetTWLEDModuleBaseReference(TWLEDModuleType ledModuleType, TWLEDModuleSaveSetting twledModuleSaveSetting)
        {
            TWLEDModule twledModule = null;

            try
            {
                string[] result = null;

                if (!Directory.Exists(ApplicationConstants.T4TLEDModuleFileXMLPath)) return null;

                var moduleFiles = (from x in Directory.GetFiles(ApplicationConstants.T4TLEDModuleFileXMLPath) where x.EndsWith(".xml") select x).ToList();
                foreach (var file in moduleFiles)
                {
                    // Files are opened without a per-file handler, so one failing file ends the
                    // whole search with null.
                    var moduleFile = this.twledModuleDAL.Open(file, out result);

                    if (DataModel.DataModelHelper.Instance.GetTWLEDModuleIDType(moduleFile.LEDModuleID, moduleFile.IsCustomType) == TWLEDModuleID.Automatic)
                    {
                        twledModule = moduleFile;

                        // A field file marks every property Delete and a development file marks
                        // every property None. Any other setting keeps the actions read from the
                        // file, and those then decide the Passive branch below.
                        if (twledModuleSaveSetting == TWLEDModuleSaveSetting.CreateFieldFile)
                        {
                            twledModule.LEDModuleProperties.ForEach(x => x.TWLEDParameterAction = MPCTWLEDModuleProperty.TWLEDModulePropertyActionType.Delete);
                        }
                        else if (twledModuleSaveSetting == TWLEDModuleSaveSetting.CreateDevelopmentFile)
                        {
                            twledModule.LEDModuleProperties.ForEach(x => x.TWLEDParameterAction = MPCTWLEDModuleProperty.TWLEDModulePropertyActionType.None);
                        }

                        // TypeC and IB drop the PhysicalCoolest and PhysicalWarmest properties. If
                        // a name is absent, FirstOrDefault gives null and List.Remove simply
                        // returns false.
                        if (ledModuleType == TWLEDModuleType.TypeC || ledModuleType == TWLEDModuleType.IB)
                        {
                            var ledParameter = twledModule.LEDModuleProperties.FirstOrDefault(x => x.PgmName == "PhysicalCoolest");
                            var ledParameter1 = twledModule.LEDModuleProperties.FirstOrDefault(x => x.PgmName == "PhysicalWarmest");

                            twledModule.LEDModuleProperties.Remove(ledParameter);
                            twledModule.LEDModuleProperties.Remove(ledParameter1);

                            return twledModule;
                        }
                        else if(ledModuleType == TWLEDModuleType.Passive)
                        {
                            // For Passive there are two cases. When both physical properties are
                            // marked None (as after CreateDevelopmentFile), the module is cut down
                            // to just those two. Otherwise, when both Nominalcurrent properties
                            // are marked Delete (as after CreateFieldFile), those two are removed
                            // and the rest kept. If neither holds, the module reaches the final
                            // return unchanged.
                            var ledParameter = twledModule.LEDModuleProperties.FirstOrDefault(x => x.PgmName == "PhysicalCoolest");
                            var ledParameter1 = twledModule.LEDModuleProperties.FirstOrDefault(x => x.PgmName == "PhysicalWarmest");

                            var ledParameterRatedCurrentLed0 = twledModule.LEDModuleProperties.FirstOrDefault(x => x.PgmName == "Nominalcurrent-Led0");
                            var ledParameterRatedCurrentLed1 = twledModule.LEDModuleProperties.FirstOrDefault(x => x.PgmName == "Nominalcurrent-Led1");

                            if ((ledParameter.TWLEDParameterAction == MPCTWLEDModuleProperty.TWLEDModulePropertyActionType.None) &&
                                (ledParameter1.TWLEDParameterAction == MPCTWLEDModuleProperty.TWLEDModulePropertyActionType.None))
                            {
                                twledModule.LEDModuleProperties = new List<MPCTWLEDModuleProperty>();
                                twledModule.LEDModuleProperties.Add(ledParameter);
                                twledModule.LEDModuleProperties.Add(ledParameter1);

                                return twledModule;
                            }
                            else if ((ledParameterRatedCurrentLed0.TWLEDParameterAction == MPCTWLEDModuleProperty.TWLEDModulePropertyActionType.Delete) &&
                                (ledParameterRatedCurrentLed1.TWLEDParameterAction == MPCTWLEDModuleProperty.TWLEDModulePropertyActionType.Delete))
                            {
                                twledModule.LEDModuleProperties.Remove(ledParameterRatedCurrentLed0);
                                twledModule.LEDModuleProperties.Remove(ledParameterRatedCurrentLed1);

                                return twledModule;
                            }
                        }

                        return twledModule;
                    }
                }
            }
            catch (Exception ex)
            {
                LogBook.Add(LogCategory.ERROR, LogType.FILE, "Get LED Module file data is failed." + ex.Message);
            }

            return null;
        }
        
        /// <summary>
        /// Saves an edited module back to the folder and returns the data access layer's success
        /// flag. exportedTWLEDModuleBaseType stays null unless the save succeeds. On success it
        /// holds the module extracted for featureTunableWhiteAdvanced, carrying the caller's module
        /// name and the written file name.
        /// </summary>
        public bool SaveTWLEDModule(TWLEDModuleBaseType moduleTobeSaved, bool isfileSaveAsSelected, FeatureTunableWhiteAdvanced featureTunableWhiteAdvanced, out TWLEDModuleBaseType exportedTWLEDModuleBaseType)
        {
            string[] result = null;
            string savedModuleFileName = string.Empty;
            exportedTWLEDModuleBaseType = null;

            var twledModuleToBeSaved = (TunableWhiteAdvanced.GetupdatedMPCPropertyValueForCustomizedTWLEDModule(moduleTobeSaved));

            if (!isfileSaveAsSelected && (LEDModuleList != null))
            {
                //This is to take the LED Module Type as found in the file and not the configuration file in which the LED module type of the file also could have been modified and placed.
                var actualLEDModule = LEDModuleList.FirstOrDefault(x => x.LEDModuleName == twledModuleToBeSaved.LEDModuleName
                                        && x.LEDModuleID == twledModuleToBeSaved.LEDModuleID
                                        && x.LEDModuleType == twledModuleToBeSaved.LEDModuleType); //So that it saves back in the same place where it's coming from. It wasn't doing so when the name comes from Configuration file.
                // The converted properties are copied into the listed instance, and that instance
                // becomes the object saved, so the file name comes from its name, ID and type. A
                // matching entry must exist in LEDModuleList on this path. With Save As selected,
                // or with no list, the converted module is saved as it is.
                actualLEDModule.LEDModuleProperties = twledModuleToBeSaved.LEDModuleProperties;
                twledModuleToBeSaved = actualLEDModule;
            }

            GetLEModuleTypeForFileName(twledModuleToBeSaved.LEDModuleType);
            // Properties are written to the file with action None and switched to Delete only
            // after a successful save, so the file and the in-memory module carry different action
            // markers.
            twledModuleToBeSaved.LEDModuleProperties.ForEach(x => x.TWLEDParameterAction = MPCTWLEDModuleProperty.TWLEDModulePropertyActionType.None);

            try
            {
                // The path is the folder constant, plus the name from
                // GetFileNameToBeSavedinLEDModuleFolder, plus .xml. Saving the same name, ID and
                // type again therefore targets the same file.
                var savedFilename = ApplicationConstants.T4TLEDModuleFileXMLPath + GetFileNameToBeSavedinLEDModuleFolder(twledModuleToBeSaved.LEDModuleName, twledModuleToBeSaved.LEDModuleID, twledModuleToBeSaved.LEDModuleType) + ".xml";
                var success = this.twledModuleDAL.Save(twledModuleToBeSaved, savedFilename, result);
                if (success)
                {
                    twledModuleToBeSaved.LEDModuleProperties.ForEach(x => x.TWLEDParameterAction = MPCTWLEDModuleProperty.TWLEDModulePropertyActionType.Delete);

                    // Extraction runs after the Delete marking, so the exported copy is built from
                    // the module in that state.
                    exportedTWLEDModuleBaseType = TunableWhiteAdvanced.ExtractLEDModule(twledModuleToBeSaved, featureTunableWhiteAdvanced);

                    exportedTWLEDModuleBaseType.LEDModuleName = moduleTobeSaved.LEDModuleName;

                    exportedTWLEDModuleBaseType.LEDModuleFileName = Path.GetFileName(savedFilename);
                    // The first list entry with the same name, ID and type is removed, and the
                    // saved module is added with its new file name. On the non-Save-As path, the
                    // removed entry is this same object, so the net effect is moving it to the end
                    // of the list.
                    if (LEDModuleList.Any(x => x.LEDModuleName == twledModuleToBeSaved.LEDModuleName
                                         && x.LEDModuleID == twledModuleToBeSaved.LEDModuleID
                                         && x.LEDModuleType == twledModuleToBeSaved.LEDModuleType)) //Remove and Add the Name
                    {
                        var existingLEDModuleInList = LEDModuleList.FirstOrDefault(x => x.LEDModuleName == twledModuleToBeSaved.LEDModuleName
                                         && x.LEDModuleID == twledModuleToBeSaved.LEDModuleID
                                         && x.LEDModuleType == twledModuleToBeSaved.LEDModuleType);

                        LEDModuleList.Remove(existingLEDModuleInList);
                    }
                    twledModuleToBeSaved.LEDModuleFileName = Path.GetFileName(savedFilename);
                    LEDModuleList.Add(twledModuleToBeSaved);
                }
                return success;
            }
            catch (Exception ex)
            {
                LogBook.Add(LogCategory.ERROR, LogType.FILE, "Get LED Module file data is failed." + ex.Message);
            }
            return false;
        }

        /// <summary>
        /// Saves the LED module taken from a configuration into the LED module folder.
        /// </summary>
        /// <returns></returns>
        public bool SaveTWLEDModule(TWLEDModule moduleTobeSaved)
        {
            string[] result = null;
            string savedModuleFileName = string.Empty;

            // GetModuleFromConfigurationToImport produces the module that is written. Unlike the
            // other overload, no list entry is looked up or replaced, so on success the module is
            // always appended.
            var twledModuleToBeSaved = TunableWhiteAdvanced.GetModuleFromConfigurationToImport(moduleTobeSaved);

            GetLEModuleTypeForFileName(twledModuleToBeSaved.LEDModuleType);
            twledModuleToBeSaved.LEDModuleProperties.ForEach(x => x.TWLEDParameterAction = MPCTWLEDModuleProperty.TWLEDModulePropertyActionType.None);

            try
            {
                var savedFilename = ApplicationConstants.T4TLEDModuleFileXMLPath + GetFileNameToBeSavedinLEDModuleFolder(twledModuleToBeSaved.LEDModuleName, twledModuleToBeSaved.LEDModuleID, twledModuleToBeSaved.LEDModuleType) + ".xml";
                var success = this.twledModuleDAL.Save(twledModuleToBeSaved, savedFilename, result);
                if (success)
                {
                    twledModuleToBeSaved.LEDModuleProperties.ForEach(x => x.TWLEDParameterAction = MPCTWLEDModuleProperty.TWLEDModulePropertyActionType.Delete);

                    twledModuleToBeSaved.LEDModuleFileName = Path.GetFileName(savedFilename);
                    
                    // The duplicate test runs before the module is added, so the new module does
                    // not count itself, and it looks only at custom entries already listed.
                    // Example: saving ID 12 while a custom ID 12 is listed records DuplicateID;
                    // saving ID 40000 with no clash records OutOfRange; ID 65535 records nothing.
                    if (LEDModuleList.Where(x => x.IsCustomType).Any(x => x.LEDModuleID == twledModuleToBeSaved.LEDModuleID) && twledModuleToBeSaved.LEDModuleID != 65535) // Several modules with ID 65535 are allowed, any other custom ID is checked for duplicates
                    {
                        InvalidLEDModuleFromApplicationDirectory.Add(twledModuleToBeSaved.LEDModuleFileName, InvalidLEDModuleWarningToBeDisplayed(InvalidLEDModuleFileType.DuplicateID));
                        LEDModuleList.Add(twledModuleToBeSaved);
                    }
                    else if (twledModuleToBeSaved.LEDModuleID > 32000 && twledModuleToBeSaved.LEDModuleID != 65535 && twledModuleToBeSaved.LEDModuleID != 65534) // LED Module Number is Out Of Range
                    {
                        InvalidLEDModuleFromApplicationDirectory.Add(twledModuleToBeSaved.LEDModuleFileName, InvalidLEDModuleWarningToBeDisplayed(InvalidLEDModuleFileType.OutOfRange));
                        LEDModuleList.Add(twledModuleToBeSaved);
                    }
                    else
                    {
                        LEDModuleList.Add(twledModuleToBeSaved);
                    }
                }
                return success;
            }
            catch (Exception ex)
            {
                LogBook.Add(LogCategory.ERROR, LogType.FILE, "Get LED Module file data is failed." + ex.Message);
            }
            return false;
        }

        /// <summary>
        /// Gets the LED Module Properties in LED Module Folder and compares with the configuration file, so that if any change is found it returns true else false
        /// </summary>
        /// <param name="configurationFileLEDModuleBaseType">Type of the configuration file tw led module .</param>
        /// <returns></returns>
        public bool IsParameterValuesInLEDModuleFolderDifferentFromConfigurationValues(TWLEDModuleBaseType configurationFileLEDModuleBaseType, TWLEDModuleBaseType exportedLEDModuleBaseType)
        {
            // Each side is converted by its own TunableWhiteAdvanced helper. The Delete marking
            // does not affect the comparison, which reads only PgmName, SetValue and Default. The
            // exported module is passed as the folder side, so its Default values are compared
            // with the configuration's SetValue values.
            var configurationTWLEDModule = TunableWhiteAdvanced.GetupdatedMPCPropertyValueBasedonTWLEDModule(configurationFileLEDModuleBaseType);
            configurationTWLEDModule.LEDModuleProperties.ForEach(x => x.TWLEDParameterAction = MPCTWLEDModuleProperty.TWLEDModulePropertyActionType.Delete);

            var exportedTWLEDModule = (TunableWhiteAdvanced.GetupdatedMPCPropertyValueForCustomizedTWLEDModule(exportedLEDModuleBaseType));
            exportedTWLEDModule.LEDModuleProperties.ForEach(x => x.TWLEDParameterAction = MPCTWLEDModuleProperty.TWLEDModulePropertyActionType.Delete);

            return IsParameterValuesInLEDModuleFolderDifferentFromConfigurationValues(exportedTWLEDModule.LEDModuleProperties, configurationTWLEDModule.LEDModuleProperties);
        }

        /// <summary>
        /// Ensures that the file name during saving don't clash. This is LED Module &lt;name&gt;_ID_&lt;module type&gt;.xml
        /// </summary>
        /// <param name="ledModuleName">Name of the led module.</param>
        /// <param name="ledModuleID">The led module ID.</param>
        /// <param name="ledModuleTypeofSelectedModule">The led module typeof selected module.</param>
        /// <returns></returns>
        public bool CheckIfLEDModuleWithSameNameExists(string ledModuleName, int ledModuleID, TWLEDModuleType ledModuleTypeofSelectedModule)
        {
            GetLEModuleTypeForFileName(ledModuleTypeofSelectedModule);
                
            // When the folder is missing, no clash is possible and false is returned.
            if (Directory.Exists(ApplicationConstants.T4TLEDModuleFileXMLPath))
            {
                var moduleFiles = (from x in Directory.GetFiles(ApplicationConstants.T4TLEDModuleFileXMLPath) where x.EndsWith(".xml") select x).ToList();
                foreach (var file in moduleFiles)
                {
                    try
                    {
                        string fileNameWithoutExtension = Path.GetFileNameWithoutExtension(file);

                        // The candidate name is compared with each file name without extension,
                        // ignoring case. Example: name Warm with ID 12 gives Warm_12_ followed by
                        // the type text, which matches warm_12_ plus the same type text and .xml.
                        // With ID 65535 the ID part is left out, so any file with that name and
                        // type is a clash.
                        if (GetFileNameToBeSavedinLEDModuleFolder(ledModuleName, ledModuleID, ledModuleTypeofSelectedModule).Equals(fileNameWithoutExtension, StringComparison.InvariantCultureIgnoreCase))
                        {
                            return true;
                        }
                    }
                    catch (Exception ex)
                    {
                        LogBook.Add(LogCategory.ERROR, LogType.FILE, "Load LED Module file failed." + ex.Message);
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// True when the collection holds a module with the same name, ignoring case, and the same
        /// type. IDs are not compared, and a null collection gives false.
        /// </summary>
        public bool CheckIfAnyModuleWithTheSameNameExitsinTheLEDModuleCollection(string ledModuleName,TWLEDModuleType ledModuleTypeofSelectedModule, ObservableCollection<TWLEDModuleBaseType> supportedLEDModuleTypes)
        {
            if ((supportedLEDModuleTypes != null) && supportedLEDModuleTypes.Any(x => (x.LEDModuleName.Equals(ledModuleName, StringComparison.OrdinalIgnoreCase) && (x.LEDModuleType == ledModuleTypeofSelectedModule))))
            {
                return true;
            }

            return false;
        }

        public bool CheckIfTheNameOfCustomLEDModuleDoesNotStartWithSYROVIO(FeatureTunableWhiteAdvanced featureTunableWhiteAdvanced, string ledModuleName)
        {
            // A null feature, or no selected module, returns false without reading the name. A
            // selected non-custom module other than the placeholder also returns false.
            if (featureTunableWhiteAdvanced != null && featureTunableWhiteAdvanced.SelectedLEDModule != null)
            {
                if (featureTunableWhiteAdvanced.SelectedLEDModule.IsCustomType || featureTunableWhiteAdvanced.SelectedLEDModule.LEDModuleName == "Select existing LED Module …")
                {
                    // Returns true when the first space-separated word equals SYROVIO ignoring
                    // case, and only for a custom module or the placeholder selection. "Syrovio
                    // A" gives true, while "SYROVIOA" and " Syrovio" give false.
                    string[] ledModuleNameValues = ledModuleName.Split(' ');
                    if (ledModuleNameValues[0].ToUpperInvariant() == "SYROVIO")
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Only custom entries count, so a built-in module with the same ID gives false. A null
        /// collection also gives false.
        /// </summary>
        public bool CheckIfAnyModuleWithTheSameIDExitsinTheLEDModuleCollection(int ledModuleID, ObservableCollection<TWLEDModuleBaseType> supportedLEDModuleTypes)
        {
            if ((supportedLEDModuleTypes != null) && supportedLEDModuleTypes.Any(x => (x.IsCustomType && x.LEDModuleID == ledModuleID)))
            {
                return true;
            }

            return false;
        }
        
        /// <summary>
        /// Returns true at the first configuration property whose SetValue differs from the Default
        /// of the first data-source property with the same PgmName. Properties present on only one
        /// side are not counted as differences, and empty lists give false. Example: configuration
        /// {A=5, B=3} against data source {A default 5, C default 1} gives false.
        /// </summary>
        public bool IsParameterValuesInLEDModuleFolderDifferentFromConfigurationValues(List<MPCTWLEDModuleProperty> ledModulePropertiesInDataSource, List<MPCTWLEDModuleProperty> ledModulePropertiesInConfiguration)
        {
            for (int Index = 0; Index < ledModulePropertiesInConfiguration.Count; Index++)
            {
                for (int iIndex = 0; iIndex < ledModulePropertiesInDataSource.Count; iIndex++)
                {
                    if (ledModulePropertiesInConfiguration[Index].PgmName == ledModulePropertiesInDataSource[iIndex].PgmName)
                    {
                        if (ledModulePropertiesInConfiguration[Index].SetValue == ledModulePropertiesInDataSource[iIndex].Default)
                            break;
                        else
                            return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Writes the module to the dump folder as T4T_Crash.xml, or the first free numbered
        /// variant, with every property action set to None. Only on success does savedFileName
        /// receive the file name without directory; otherwise it stays empty and false is returned.
        /// </summary>
        public bool CreateLEDModuleDumpFile(TWLEDModuleBaseType moduleTobeSaved, out string savedFileName)
        {
            string[] result = null;
            bool success = false;
            savedFileName = string.Empty;

            var twledModuleToBeSaved = (TunableWhiteAdvanced.GetupdatedMPCPropertyValueForCustomizedTWLEDModule(moduleTobeSaved));
            twledModuleToBeSaved.LEDModuleProperties.ForEach(x => x.TWLEDParameterAction = MPCTWLEDModuleProperty.TWLEDModulePropertyActionType.None);

            try
            {
                // Because the base name is fixed, later dumps get numbered variants instead of
                // replacing an earlier one.
                string FilenamePattern = ApplicationConstants.T4TLEDModuleDumpFilePath + "T4T_Crash" + ".xml";

                var filename = GetLEDModuleDumpFilenameToBeSaved(FilenamePattern);

                success = this.twledModuleDAL.Save(twledModuleToBeSaved, filename, result);

                if (success)
                {
                    savedFileName = Path.GetFileName(filename);
                    return success;
                }
            }
            catch (Exception ex)
            {
                LogBook.Add(LogCategory.ERROR, LogType.FILE, "Create LED Module dump file is failed." + ex.Message);
            }

            return success;
        }

        /// <summary>
        /// Deletes the listed module that equals the argument in ID, name, type and file name. Its
        /// file is removed through the data access layer, and only if that succeeds is it taken out
        /// of LEDModuleList and its warning dropped. Returns false on null input, a null or empty
        /// list, a missing folder, or no successful match.
        /// </summary>
        public bool DeleteLEDModule(TWLEDModuleBaseType moduleToBeDeleted)
        {

            if (moduleToBeDeleted != null && twledModuleDAL != null && LEDModuleList != null && LEDModuleList.Any())
            {
                if (Directory.Exists(ApplicationConstants.T4TLEDModuleFileXMLPath))
                {
                    foreach (var module in LEDModuleList)
                    {
                        try
                        {
                            if (module != null && module.LEDModuleID == moduleToBeDeleted.LEDModuleID
                              && module.LEDModuleName == moduleToBeDeleted.LEDModuleName
                              && module.LEDModuleType == moduleToBeDeleted.LEDModuleType
                              && module.LEDModuleFileName == moduleToBeDeleted.LEDModuleFileName)
                            {
                                string filename = ApplicationConstants.T4TLEDModuleFileXMLPath + moduleToBeDeleted.LEDModuleFileName;

                                if (this.twledModuleDAL.Delete(filename))
                                {
                                    // Returning right after this Remove keeps the foreach from
                                    // advancing over the list it has just changed.
                                    LEDModuleList.Remove(module);

                                    if(InvalidLEDModuleFromApplicationDirectory != null)
                                    {
                                        InvalidLEDModuleFromApplicationDirectory.Remove(moduleToBeDeleted.LEDModuleFileName);

                                        // If exactly one module with the same ID remains, any
                                        // warning its file has is removed, since that ID no longer
                                        // has a duplicate. Example: A.xml and B.xml both have ID 7
                                        // and B is flagged; deleting A leaves only B, so B's
                                        // warning goes. This ID match ignores the custom flag.
                                        var duplicateLEDModules = LEDModuleList.Where(x=>x.LEDModuleID == moduleToBeDeleted.LEDModuleID).ToList();
                                        if(duplicateLEDModules != null && duplicateLEDModules.Count() == 1) //Remove the Invalid Module Entry, since we have allowed
                                        {
                                            InvalidLEDModuleFromApplicationDirectory.Remove(duplicateLEDModules[0].LEDModuleFileName);
                                        }
                                    }

                                    return true;
                                }
                            }
                        }
                        catch(Exception ex)
                        {
                            LogBook.Add(LogCategory.ERROR, LogType.FILE, "Delete LED Module file failed." + ex.Message);
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Classifies how a module from a source configuration relates to LEDModuleList. The checks
        /// run in order, the first match wins, and each one also requires the same custom flag. A
        /// null list gives AutoImport_Failed; an empty list or no match gives
        /// ModuleNotFoundInLEDModuleFolder.
        /// </summary>
        public TWLEDModuleAutoImportStatus VerifyLEDModuleAutoImportStatus(TWLEDModule ledModuleInSourceConfiguration)
        {
            if (LEDModuleList != null)
            {
                // Same ID, name, type and custom flag: the result depends on whether any property
                // value differs.
                if (LEDModuleList.Any(x => x.LEDModuleID == ledModuleInSourceConfiguration.LEDModuleID && x.LEDModuleName == ledModuleInSourceConfiguration.LEDModuleName && x.LEDModuleType == ledModuleInSourceConfiguration.LEDModuleType && x.IsCustomType == ledModuleInSourceConfiguration.IsCustomType))
                {
                    var ledModulePropertiesFromLEDModuleFolder = LEDModuleList.FirstOrDefault(x => x.LEDModuleID == ledModuleInSourceConfiguration.LEDModuleID && (x.LEDModuleName == ledModuleInSourceConfiguration.LEDModuleName) && x.IsCustomType == ledModuleInSourceConfiguration.IsCustomType);
                    if (IsParameterValuesInLEDModuleFolderDifferentFromConfigurationValues(ledModulePropertiesFromLEDModuleFolder.LEDModuleProperties, ledModuleInSourceConfiguration.LEDModuleProperties))
                    {
                        return TWLEDModuleAutoImportStatus.ModuleInLEDModuleFolder_ModifiedParameters;
                    }
                    else
                    {
                        return TWLEDModuleAutoImportStatus.ModuleVerified_Success;
                    }
                }
                else if (LEDModuleList.Any(x => x.LEDModuleID == ledModuleInSourceConfiguration.LEDModuleID && (x.LEDModuleName == ledModuleInSourceConfiguration.LEDModuleName) && x.LEDModuleType != ledModuleInSourceConfiguration.LEDModuleType && x.IsCustomType == ledModuleInSourceConfiguration.IsCustomType))
                {
                    // Same ID and name but a different type is reported as modified parameters
                    // without comparing properties.
                    return TWLEDModuleAutoImportStatus.ModuleInLEDModuleFolder_ModifiedParameters;
                }
                else if (LEDModuleList.Any(x => (x.LEDModuleName == ledModuleInSourceConfiguration.LEDModuleName) && (x.LEDModuleType == ledModuleInSourceConfiguration.LEDModuleType) && (x.LEDModuleID != ledModuleInSourceConfiguration.LEDModuleID) && x.IsCustomType == ledModuleInSourceConfiguration.IsCustomType))
                {
                    // The same name and type under another ID asks for the name to be reset.
                    return TWLEDModuleAutoImportStatus.TWLEDModuleNameFoundInLEDModuleFolder_ResetName;
                }
                else if (LEDModuleList.Any(x => x.LEDModuleID == ledModuleInSourceConfiguration.LEDModuleID && (x.LEDModuleName != ledModuleInSourceConfiguration.LEDModuleName) && x.IsCustomType == ledModuleInSourceConfiguration.IsCustomType)) // Same ID but with a different name
                {
                    // This check comes after the name checks, so an ID clash is reported only when
                    // no same-name entry matched first. For example, a listed entry with the same
                    // name and type under another ID yields ResetName even if a different entry
                    // shares the ID.
                    return TWLEDModuleAutoImportStatus.DifferentLEDModuleInLEDModuleFolder_OverwriteTWLEDModule;
                }
                return TWLEDModuleAutoImportStatus.ModuleNotFoundInLEDModuleFolder;
            }
            return TWLEDModuleAutoImportStatus.AutoImport_Failed;
        }

        /// <summary>
        /// Scans IDs 1 to 32000 in order and returns the first one not used by a custom module, as
        /// a string. Example: custom IDs 1, 2 and 4 give "3". Non-custom modules do not block an
        /// ID. Returns an empty string when every ID in range is taken or LEDModuleList is null.
        /// </summary>
        public string GetLowestAvailableID()
        {
            string availableModuleID = string.Empty;
            for (int i = 1; i <= 32000; i++)
            {
                if (LEDModuleList != null && !LEDModuleList.Any(x => x.IsCustomType && x.LEDModuleID == i))
                {
                    availableModuleID = i.ToString();
                    break;
                }
            }
            return availableModuleID;
        }
        #region Private Methods

        /// <summary>
        /// Returns the name unchanged if no file by that name exists. Otherwise it tries name(1),
        /// name(2) and so on in the same directory until one is free. Example: with T4T_Crash.xml
        /// and T4T_Crash(1).xml present, the result is T4T_Crash(2).xml.
        /// </summary>
        private string GetLEDModuleDumpFilenameToBeSaved(string filename)
        {
            if (!File.Exists(filename))
            {
                return filename; // File does not exists, use the same filename
            }

            string alternateFileName;
            int numberForIncrement = 0;

            do
            {
                numberForIncrement++;

                alternateFileName = GetNextAlternativeFileName(filename, numberForIncrement); // E.g. renames x.txt to x(1).txt

                var file = new FileInfo(filename);
                // The directory and the numbered name are joined with a backslash, and the loop
                // test then checks this full path.
                alternateFileName = file.DirectoryName + "\\" + alternateFileName;

            } while (File.Exists(alternateFileName));

            return alternateFileName;
        }

        /// <summary>
        /// Inserts the number in parentheses before the extension and returns only the file name
        /// part, without directory.
        /// </summary>
        private string GetNextAlternativeFileName(string filename, int number)
        {
            string nameWithoutExtension = Path.GetFileNameWithoutExtension(filename);
            string extension = Path.GetExtension(filename);

            return string.Format("{0}({1}){2}", nameWithoutExtension, number, extension);
        }
        
        /// <summary>
        /// The XmlEnumToString extension supplies the type text that appears in module file names.
        /// </summary>
        private string GetLEModuleTypeForFileName(TWLEDModuleType ledModuleTypeofSelectedModule)
        {
            return ledModuleTypeofSelectedModule.XmlEnumToString().ToString();
        }
                
        /// <summary>
        /// Maps a warning kind to its display text. Any kind other than DuplicateID and OutOfRange,
        /// including UnknownModuleFile, gets the generic message.
        /// </summary>
        private string InvalidLEDModuleWarningToBeDisplayed(InvalidLEDModuleFileType inValidLEDModuleFileType)
        {
            string messageToBeDisplayed = string.Empty;
            if(inValidLEDModuleFileType == InvalidLEDModuleFileType.DuplicateID)
            {
                messageToBeDisplayed = "Duplicate LED Module IDs found! When reading from TW drivers, T4T may show wrong data.";
            }
            else if(inValidLEDModuleFileType == InvalidLEDModuleFileType.OutOfRange)
            {
                messageToBeDisplayed = "LED Module ID value is out of range.";
            }
            else 
            {
                messageToBeDisplayed = "Invalid LED Module file.";
            }

            return messageToBeDisplayed;
        }

        /// <summary>
        /// Builds the file name without extension. An empty or whitespace name gives ID_type; ID
        /// 65535 leaves out the ID and gives name_type; any other ID gives name_ID_type. Example:
        /// Warm with ID 12 gives Warm_12_ followed by the type text. The name is used as given.
        /// </summary>
        private string GetFileNameToBeSavedinLEDModuleFolder(string ledModuleName, int ledModuleID, TWLEDModuleType ledModuleTypeofSelectedModule)
        {
            string ledModuleType = GetLEModuleTypeForFileName(ledModuleTypeofSelectedModule);

            if (string.IsNullOrWhiteSpace(ledModuleName))
                return ledModuleID + "_" + ledModuleType;
            else 
            {
                if (ledModuleID == 65535)
                    return ledModuleName + "_" + ledModuleType; 
                else
                    return ledModuleName + "_" + ledModuleID + "_" + ledModuleType;
            }
        }
        #endregion
    }
}
