using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Globalization;

using Syrovio.Tuner4TRONIC.Common;
using Syrovio.Tuner4TRONIC.Common.Helpers;
using Syrovio.Tuner4TRONIC.BL;
using Syrovio.Tuner4TRONIC.DataModel;
using Syrovio.Tools.Logging;
using Syrovio.Tuner4TRONIC.DataModel.Helper;
using Syrovio.Tuner4TRONIC.Common.Helper;

namespace ConfigurationAPI
{
    using static Common;

    public static class ConfigurationAPI
    {
        /// <summary>
        /// ECG Description file member variable
        /// </summary>
        private static ECGDescription ecgDescription = new ECGDescription();

        /// <summary>
        /// Luminaire description object member variable
        /// </summary>
        private static ILuminaire luminaire = new LuminaireDescription();

        /// <summary>
        /// ECG Extended details object member variable
        /// </summary>
        private static ExtendedECGDetails ecgdeviceDetails = new ExtendedECGDetails();

        /// <summary>
        /// MP Luminaire Production BL object member variable
        /// </summary>
        private static LuminaireProductionBL luminaireProductionBL = new LuminaireProductionBL();

        /// <summary>
        /// Multiple instance supported feature list
        /// </summary>
        private static List<string> MultipleInstanceSupportedFeatures
        {
            get
            {
                // A new list is built on each read; subdevice names in it always get instance
                // expansion, whatever their IsMultipleInstanceSupported flag says.
                return new List<string> { "ConstLum-0", "DALIProperty", "Info-0", "Emergency-0" };
            }
        }

        /// <summary>
        /// This method is used to get all the programmable
        /// parameters for the sub device
        /// </summary>
        /// <returns>Dictionary of programmable parameters</returns>
        public static object GetAllProgrammableParameters()
        {
            Dictionary<string, PropertyValues> ecgProperties = new Dictionary<string, PropertyValues>();
            // The culture is set to en-US so that number parsing and formatting inside the
            // business layer do not depend on the machine's locale.
            Thread.CurrentThread.CurrentCulture = Thread.CurrentThread.CurrentUICulture = new CultureInfo("en-US", false);
            IEnumerable<ECGDescription> listofECGDescription = DeviceDescriptionBL.Instance.OpenAll();

            foreach (ECGDescription extratedECGDescription in listofECGDescription)
            {
                // Each pass replaces the shared ecgDescription and, through
                // GetProgrammableParameters, the shared luminaire. After the loop both hold the
                // last description, which later calls operate on.
                ecgDescription = extratedECGDescription;
                Dictionary<string, PropertyValues> subDeviceproperties = GetProgrammableParameters();
                // GroupBy with First keeps the first description's PropertyValues whenever two ECG
                // descriptions produce the same key, so descriptions read earlier win.
                ecgProperties = ecgProperties.Concat(subDeviceproperties).GroupBy(d => d.Key).ToDictionary(d => d.Key, d => d.First().Value);
            }

            // The keys are sorted by ordinal string order of the composed key, so "X_Name_10"
            // sorts before "X_Name_2".
            return ecgProperties.OrderBy(key => key.Key).ToDictionary(key => key.Key, value => value.Value);
        }

        /// <summary>
        /// This method is used to find the matching ECG metadata based
        /// on the user set value
        /// </summary>
        /// <param name="gtin">gtin object</param>
        /// <param name="firmwareVersion">firmware version object</param>
        /// <param name="hardwareVersion">hardware version object</param>
        /// <returns>extended ecg details object</returns>
        public static object FindMatchingECG(string gtin, string firmwareVersion, string hardwareVersion = null)
        {
            ulong gtinSetvalue = 0;
            // A GTIN that fails to parse stays 0 and is still compared against descriptions; one
            // with GTIN 0 would match it.
            bool isGTINSet = ulong.TryParse(gtin, out gtinSetvalue);

            byte firmwareVersionSetValue = 0;
            // Firmware and hardware versions are parsed as bytes (0 to 255); text that fails to
            // parse or is out of range becomes 0.
            bool isFirmwareVersion = byte.TryParse(firmwareVersion, out firmwareVersionSetValue);

            byte hardwareVersionSetValue = 0;
            bool isHardwareVersion = byte.TryParse(hardwareVersion, out hardwareVersionSetValue);

            Thread.CurrentThread.CurrentCulture = Thread.CurrentThread.CurrentUICulture = new CultureInfo("en-US", false);
            IEnumerable<ECGDescription> listofECG = DeviceDescriptionBL.Instance.OpenAll();
            ECGDescription matchedECG = null;

            List<ECGDescription> matchingGTINList = listofECG.Where(x => x.MetaData.GTIN == gtinSetvalue).ToList();


            // Whether a hardware version was supplied is decided from the raw text, not from parse
            // success, so a non-numeric hardware text still filters on HW_Major 0.
            bool isHWSelected = !string.IsNullOrWhiteSpace(hardwareVersion);

            if (matchingGTINList.Count == 0)
            {
                /*If no gtin found  from the given set of gtin, then hw and fw are considered as not satisfying. hence sending not satisfying results to client*/
                return ApplicationConstants.ReturnCode.GTINVersionMismatch;
            }
            else
            {
                // The value 255 is mapped to 0, so a hardware input of "255" matches descriptions
                // whose HW_Major is 0.
                if (hardwareVersionSetValue == 255)
                {
                    // No hardware version is required for this device so set it to 0
                    hardwareVersionSetValue = 0;
                }

                if (isHWSelected)
                {
                    // get the ecg description meta data which matches fw and hw
                    matchedECG = matchingGTINList.FirstOrDefault(x => x.MetaData.FW_Major == firmwareVersionSetValue && x.MetaData.HW_Major == hardwareVersionSetValue);
                }
                else
                {
                    // get the ecg description meta data which matches fw only device
                    matchedECG = matchingGTINList.FirstOrDefault(x => x.MetaData.FW_Major == firmwareVersionSetValue);
                }

                //Check whether both the selected items are valid or not
                if (matchedECG == null)
                {
                    // These separate fw-only and hw-only lookups are used only to choose which
                    // mismatch code to return.
                    ECGDescription fwECGDescriptions = matchingGTINList.FirstOrDefault(x => x.MetaData.FW_Major == firmwareVersionSetValue);
                    ECGDescription hwECGDescriptions = null;
                    if (isHWSelected)
                    {
                        hwECGDescriptions = matchingGTINList.FirstOrDefault(x => x.MetaData.HW_Major == hardwareVersionSetValue);
                    }

                    // When fw and hw each match some record but never the same one, the last
                    // branch reports that the combination does not match.
                    if (fwECGDescriptions == null && hwECGDescriptions == null && isHWSelected)
                    {
                        //Both fw and hw dont have any matching
                        return ApplicationConstants.ReturnCode.BothFwHwDontMatch;
                    }
                    else if (fwECGDescriptions == null)
                    {
                        //FW doesnt match with any record
                        return ApplicationConstants.ReturnCode.FwVersionDontMatch;
                    }
                    else if (hwECGDescriptions == null && isHWSelected)
                    {
                        //Hw doesnt match with any record
                        return ApplicationConstants.ReturnCode.HwVersionDontMatch;
                    }
                    else
                    {
                        //Fw and hw match different records, but no record matches both
                        return ApplicationConstants.ReturnCode.BothFwHwDontMatch;
                    }
                }

                //Now form the dictionary for the properties
                ecgDescription = matchedECG;
                // A fresh details object is created on every successful match, and
                // IsLEDModuleIsChanged later reads the parameters that callers send back through
                // it.
                ecgdeviceDetails = new ExtendedECGDetails();

                // update the meta data to client side
                if (matchedECG.MetaData != null)
                {
                    ecgdeviceDetails.DLLECGMetadata.GTIN = matchedECG.MetaData.GTIN;
                    ecgdeviceDetails.DLLECGMetadata.HW_Major = matchedECG.MetaData.HW_Major;
                    ecgdeviceDetails.DLLECGMetadata.FW_Major = matchedECG.MetaData.FW_Major;
                    /*Added GTIN Description field for populating GTIN,FW,HW Field*/
                    ecgdeviceDetails.DLLECGMetadata.DeviceDescription = matchedECG.MetaData.DeviceDescription;
                    ecgdeviceDetails.DLLECGMetadata.DeviceTypeName = matchedECG.MetaData.DeviceTypeName;
                }
                if (ecgDescription.SubDevices.Any(x => x.PgmName == "TWA-0"))
                {
                    // The LED module types must be loaded before any LED module ID is resolved
                    // through TWLEDModuleBL.Instance.LEDModuleList.
                    TWLEDModuleBL.Instance.LoadLEDModuleTypesFromXMLFile();
                }

                string luminaireInfoFileName = Path.Combine(ApplicationConstants.ApplicationExecutablePath, "Luminaire Info", "LuminaireInfo.xml");
                if (!string.IsNullOrWhiteSpace(luminaireInfoFileName) && File.Exists(luminaireInfoFileName))
                {
                    // The luminaire info XML is loaded only when the file exists; otherwise
                    // whatever was loaded before remains in DataModelHelper.
                    DataModelHelper.Instance.LuminaireInfoXML = Syrovio.Tuner4TRONIC.BL.LuminaireInfoBL.Instance.Open(luminaireInfoFileName);
                }

                // This also rebuilds the shared luminaire around the matched description.
                ecgdeviceDetails.ProgrammableParameters = GetProgrammableParameters();
                return ecgdeviceDetails;
            }
        }

        /// <summary>
        /// This method is used to set the programmable parameter for
        /// the child devices extracted from the passed ECG description
        /// </summary>
        /// <param name="ecgdeviceDetails">extended ecg details object</param>
        /// <returns>success or failure code</returns>
        public static ApplicationConstants.ReturnCode SetProgrammableParameters(ExtendedECGDetails ecgdeviceDetails)
        {
            // The parameters are applied to the description chosen by the last FindMatchingECG or
            // GetAllProgrammableParameters call, not to one carried in the argument.
            if (ecgdeviceDetails == null || ecgdeviceDetails.ProgrammableParameters == null)
            {
                return ApplicationConstants.ReturnCode.Failed;
            }

            try
            {
                bool isCurrentLEDModuleIsChanged = false;
                //Devices which is having multiple instance should be done seperatly to avoid message conflicts
                FeatureTunableWhiteAdvanced featureTunableWhiteAdvanced = new FeatureTunableWhiteAdvanced();

                foreach (KeyValuePair<string, PropertyValues> programmableProperty in ecgdeviceDetails.ProgrammableParameters)
                {
                    // The key parts are [0] the FeatureOrder enum name, [1] the property name and
                    // [2] the instance index, matching the key format that
                    // GetProgrammableParameters builds.
                    string[] propName = programmableProperty.Key.Split('_');

                    // Enum.Parse throws when the first key part is not a FeatureOrder name; the
                    // catch below then turns that into Failed.
                    ApplicationConstants.FeatureOrder featureOrder = (ApplicationConstants.FeatureOrder)Enum.Parse(typeof(ApplicationConstants.FeatureOrder), propName[0]);
                    FeatureBase feature = ecgDescription.Features.FirstOrDefault(x => x.FeatureOrder == (int)featureOrder);

                    Type featureType = feature.GetType();

                    Dictionary<string, PropertyValues> ecgProperties = new Dictionary<string, PropertyValues>();

                    PropertyInfo[] featurePropInfos = featureType.GetProperties(BindingFlags.Public | BindingFlags.Instance);

                    if (feature is FeatureLuminaireInfo)
                    {
                        PropertyInfo luminaireInfoTypeToBeUpdated = null;
                        PropertyInfo contentFormatIDProperty = GetProgrammableDLLProperties(featurePropInfos, feature);
                        // The content format ID entry is found by substring match on the property
                        // name, so the first key containing that name is used.
                        KeyValuePair<string, PropertyValues> programmableLuminaireInfoType = ecgdeviceDetails.ProgrammableParameters.FirstOrDefault(x => x.Key.Contains(contentFormatIDProperty.Name));

                        // The selected info type's fields are written only for keys other than the
                        // content format ID key itself; the format ID key falls to the else branch
                        // and is written from the feature's own properties.
                        if (contentFormatIDProperty != null && programmableLuminaireInfoType.Value != null && programmableProperty.Key != programmableLuminaireInfoType.Key)
                        {
                            //Update the same format type in application side then assign the values from the list.
                            FeatureLuminareInfoTypeBase selectedLuminaireInfoType = null;

                            selectedLuminaireInfoType = UpdateTheSelectedLuminaireInfoType(programmableLuminaireInfoType, selectedLuminaireInfoType, feature);

                            if (selectedLuminaireInfoType != null)
                            {
                                if (featurePropInfos.Any())
                                {
                                    luminaireInfoTypeToBeUpdated = featurePropInfos.FirstOrDefault(x => x.PropertyType == selectedLuminaireInfoType.GetType());
                                    PropertyInfo[] luminaireInfoTypeToBeUpdatedPropinfos = selectedLuminaireInfoType.GetType().GetProperties();

                                    if (luminaireInfoTypeToBeUpdatedPropinfos != null)
                                    {
                                        // Values for the chosen info type are applied only while
                                        // the content format ID is left at its default.
                                        if (programmableLuminaireInfoType.Value.SetValue.Equals(programmableLuminaireInfoType.Value.DefaultValue))
                                        {
                                            UpdateSetvaluesToDatamodel(programmableProperty, propName, feature, luminaireInfoTypeToBeUpdatedPropinfos, 0, luminaireInfoTypeToBeUpdated);
                                        }
                                    }
                                }
                            }
                        }
                        //from DLL base for other properties
                        else
                        {
                            UpdateSetvaluesToDatamodel(programmableProperty, propName, feature, featurePropInfos, 0, null);
                        }
                    }
                    else if (feature is FeatureTunableWhiteAdvanced)
                    {
                        featureTunableWhiteAdvanced = (FeatureTunableWhiteAdvanced)ecgDescription.Features.FirstOrDefault(x => x.FeatureOrder == (int)featureOrder);
                        PropertyInfo ledModuleIDProperty = GetProgrammableDLLProperties(featurePropInfos, feature);

                        if (ledModuleIDProperty != null)
                        {
                            TWLEDModule selectedLEDModuleFile = null;
                            if (programmableProperty.Key.Contains(ledModuleIDProperty.Name))
                            {
                                //Need to check whether current LED module is selected is same or not.
                                isCurrentLEDModuleIsChanged = IsLEDModuleIsChanged(featureTunableWhiteAdvanced, ledModuleIDProperty.Name);

                                selectedLEDModuleFile = SelectLEDModuleFileBasedOnLEDModuleID(programmableProperty);
                                if (selectedLEDModuleFile != null)
                                {
                                    if (!selectedLEDModuleFile.IsCustomType)
                                    {
                                        // The standard or custom flag of the resolved file decides
                                        // which entry of the same ID is taken, since the standard
                                        // and custom lists can share IDs.
                                        featureTunableWhiteAdvanced.SelectedLEDModule = featureTunableWhiteAdvanced.SupportedLEDModuleTypes.FirstOrDefault(x => x.LEDModuleID == selectedLEDModuleFile.LEDModuleID && x.IsCustomType == false);
                                    }
                                    else if (selectedLEDModuleFile.IsCustomType)
                                    {
                                        featureTunableWhiteAdvanced.SelectedLEDModule = featureTunableWhiteAdvanced.SupportedLEDModuleTypes.FirstOrDefault(x => x.LEDModuleID == selectedLEDModuleFile.LEDModuleID && x.IsCustomType == true);
                                    }

                                    // SetValue is replaced with the plain numeric ID, so an "O-"
                                    // prefixed value reaches the data model as a number.
                                    programmableProperty.Value.SetValue = selectedLEDModuleFile.LEDModuleID;
                                    UpdateSetvaluesToDatamodel(programmableProperty, propName, feature, featurePropInfos, 0, null);
                                }
                            }
                            //from DLL base for other properties
                            else
                            {
                                UpdateSetvaluesToDatamodel(programmableProperty, propName, feature, featurePropInfos, 0, null);
                            }
                        }
                    }
                    //from DLL base for other properties
                    else
                    {
                        UpdateSetvaluesToDatamodel(programmableProperty, propName, feature, featurePropInfos, 0, null);
                    }

                    // The list walk runs for every key. For each FeatureBase element in a list
                    // property, the value is applied only where the element index equals the
                    // instance number in the key, because UpdateSetvaluesToDatamodel matches index
                    // against propName[2].
                    foreach (PropertyInfo propInfo in featurePropInfos)
                    {
                        if (propInfo.PropertyType.IsGenericType)
                        {
                            foreach (Type interfaceType in propInfo.PropertyType.GetInterfaces())
                            {
                                if (interfaceType.IsGenericType && interfaceType.GetGenericTypeDefinition() == typeof(IList<>))
                                {
                                    var value = propInfo.GetValue(feature, null);

                                    if (value != null)
                                    {
                                        for (int index = 0; index < ((IList)value).Count; index++)
                                        {
                                            // Only elements whose direct base type is FeatureBase
                                            // are treated as feature instances; types that derive
                                            // from it further down are skipped.
                                            if (((IList)value)[index] != null && ((IList)value)[index].GetType().BaseType == typeof(FeatureBase))
                                            {
                                                PropertyInfo[] featurePropInfosnew = ((IList)value)[index].GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance);
                                                UpdateSetvaluesToDatamodel(programmableProperty, propName, (FeatureBase)((IList)value)[index], featurePropInfosnew, index, null);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                // This runs once after all keys are applied. Every LED module ID key is handled
                // first, so the module's operating parameters are recomputed from the final
                // selection.
                UpdatedTheLEDModuleValuesBasedOnSelectedLEDModuleID(featureTunableWhiteAdvanced, isCurrentLEDModuleIsChanged);

                //To update the guard rail based on changed configurations for features
                MPCFeatureMapper.UpdateSubdevice(luminaire);
                return ApplicationConstants.ReturnCode.Success;
            }
            catch (Exception)
            {
                return ApplicationConstants.ReturnCode.Failed;
            }
        }



        /// <summary>
        /// This method is used to generate the DALI messages based on the
        /// programmed values for the sub devices
        /// </summary>
        /// <returns>generated DALI command stream in CSV format</returns>
        public static string GenerateDaliCommandStreamAsCSV()
        {
            StringBuilder daliCmdStream = new StringBuilder();
            try
            {
                Thread.CurrentThread.CurrentCulture = Thread.CurrentThread.CurrentUICulture = new CultureInfo("en-US", false);
                LuminaireProductionBL productionBL = new LuminaireProductionBL();

                var luminaireDescription = new LuminaireDescription();

                var luminaireConfiguration = new LuminaireConfiguration();
                luminaireConfiguration.MetaData = new LuminaireConfigurationMetaData();
                luminaireConfiguration.MetaData.OEM = new OEM();

                luminaireConfiguration.ECGDescriptions = new ECGDescriptionCollection();
                // The command stream covers only the current ecgDescription; a description must
                // have been selected before this is called.
                luminaireConfiguration.ECGDescriptions.Add(ecgDescription);
                // The subdevice list is published to DataModelHelper before mapping, for code that
                // reads it from there.
                DataModelHelper.Instance.LuminaireSubDeviceList = ecgDescription.SubDevices;

                if (ecgDescription.SubDevices.Any(x => x.PgmName == "MSK-0"))
                {
                    luminaireConfiguration.MetaData.ServiceKey = new ServiceKey();

                    IConfigurationLock mskProperties = new MPCDefinitionConstants.MPCConfigurationLock();

                    var subDevice = ecgDescription.SubDevices.FirstOrDefault(x => x.PgmName == "MSK-0");

                    if (subDevice.PropertyList != null)
                    {
                        var masterKey = subDevice.PropertyList.FirstOrDefault(x => x.PgmName == mskProperties.ConfigurationLockMasterPWD);

                        var serviceKey = subDevice.PropertyList.FirstOrDefault(x => x.PgmName == mskProperties.ConfiguruationLockServicePwd);

                        if (masterKey != null && masterKey.Format != null && masterKey.Format.Scale != null)
                        {
                            // The OEM code comes from the MSK-0 master password value, and the
                            // service key code from the service password value.
                            luminaireConfiguration.MetaData.OEM.Code = masterKey.Format.Scale.SetValue;
                        }

                        if (serviceKey != null && serviceKey.Format != null && serviceKey.Format.Scale != null)
                        {
                            luminaireConfiguration.MetaData.ServiceKey.Code = serviceKey.Format.Scale.SetValue;
                        }
                    }
                }

                // The description is mapped before the subdevices are updated, then the production
                // model is built in Production mode.
                MPCFeatureMapper.Map(luminaireConfiguration);
                MPCFeatureMapper.UpdateSubdevice(luminaireConfiguration);

                luminaireDescription = productionBL.CreateProductionDataModel(luminaireConfiguration.MetaData, luminaireConfiguration.ECGDescriptions, ApplicationConstants.AppModes.Production);
                // The stream is generated for a DALI bus, so the description's DALI allocations give
                // the memory locations.
                luminaireDescription.ECGDescriptions[0].SetIntefaceType(ApplicationConstants.ProgInterfaceType.DALI);

                //Generates Dali messages and Date to write to the file
                bool daliCmdStreamValue = productionBL.GenerateDaliCommandStream(luminaireDescription, string.Empty, ApplicationConstants.FileFormats.CSV, ApplicationConstants.GenerateDaliCommandType.All, ref daliCmdStream);
            }
            catch (Exception ex)
            {
                LogBook.Add(Syrovio.Tools.Logging.LogType.Error, ex);
            }

            return daliCmdStream.ToString();
        }

        /// <summary>
        /// This method is used to generate the DALI messages based on the
        /// programmed values for the sub devices
        /// </summary>
        /// <returns>generated DALI query command stream in CSV format</returns>
        public static string GenerateDaliCommandStreamForRead()
        {
            StringBuilder daliCmdStream = new StringBuilder();
            try
            {
                Thread.CurrentThread.CurrentCulture = Thread.CurrentThread.CurrentUICulture = new CultureInfo("en-US", false);
                LuminaireProductionBL productionBL = new LuminaireProductionBL();

                var luminaireDescription = new LuminaireDescription();

                var luminaireConfiguration = new LuminaireConfiguration();
                luminaireConfiguration.MetaData = new LuminaireConfigurationMetaData();
                luminaireConfiguration.MetaData.OEM = new OEM();

                luminaireConfiguration.ECGDescriptions = new ECGDescriptionCollection();
                luminaireConfiguration.ECGDescriptions.Add(ecgDescription);
                DataModelHelper.Instance.LuminaireSubDeviceList = ecgDescription.SubDevices;

                if (ecgDescription.SubDevices.Any(x => x.PgmName == "MSK-0"))
                {
                    luminaireConfiguration.MetaData.ServiceKey = new ServiceKey();

                    IConfigurationLock mskProperties = new MPCDefinitionConstants.MPCConfigurationLock();

                    var subDevice = ecgDescription.SubDevices.FirstOrDefault(x => x.PgmName == "MSK-0");

                    if (subDevice.PropertyList != null)
                    {
                        var masterKey = subDevice.PropertyList.FirstOrDefault(x => x.PgmName == mskProperties.ConfigurationLockMasterPWD);

                        var serviceKey = subDevice.PropertyList.FirstOrDefault(x => x.PgmName == mskProperties.ConfiguruationLockServicePwd);

                        if (masterKey != null && masterKey.Format != null && masterKey.Format.Scale != null)
                        {
                            luminaireConfiguration.MetaData.OEM.Code = masterKey.Format.Scale.SetValue;
                        }

                        if (serviceKey != null && serviceKey.Format != null && serviceKey.Format.Scale != null)
                        {
                            luminaireConfiguration.MetaData.ServiceKey.Code = serviceKey.Format.Scale.SetValue;
                        }
                    }
                }

                MPCFeatureMapper.Map(luminaireConfiguration);
                MPCFeatureMapper.UpdateSubdevice(luminaireConfiguration);

                luminaireDescription = productionBL.CreateProductionDataModel(luminaireConfiguration.MetaData, luminaireConfiguration.ECGDescriptions, ApplicationConstants.AppModes.Production);
                // The stream is generated for a DALI bus, so the description's DALI allocations give
                // the memory locations.
                luminaireDescription.ECGDescriptions[0].SetIntefaceType(ApplicationConstants.ProgInterfaceType.DALI);
                
                //Generates Dali messages and Date to write to the file
                bool daliCmdStreamValue = productionBL.GenerateDaliCommandStream(luminaireDescription, string.Empty, ApplicationConstants.FileFormats.CSV, ApplicationConstants.GenerateDaliCommandType.QueriesOnly, ref daliCmdStream);
             }
            catch (Exception ex)
            {
                LogBook.Add(LogType.Error, ex);
            }
            return daliCmdStream.ToString();
        }

        /// <summary>
        /// This method is used to save the programmed values in the file with selected name
        /// </summary>
        /// <param name="filePath">path of the file</param>
        /// <param name="fileName">name of the file</param>
        /// <returns>success or failure code</returns>
        public static ApplicationConstants.ReturnCode GenerateLuminaireFiles(string filePath, string fileName)
        {
            // Index 0 is read without a count check, so an empty ECGDescriptions collection throws
            // here instead of returning Failed.
            if (luminaire != null && luminaire.MetaData != null && luminaire.ECGDescriptions[0] != null && luminaire.ECGDescriptions[0].MetaData != null)
            {
                LuminaireConfigurationBL luminaireConfigurationBL = new LuminaireConfigurationBL();
                LuminaireProductionBL productionBL = new LuminaireProductionBL();

                var extendedLuminaire = new LuminaireConfiguration
                {
                    Version = luminaire.Version,
                    ECGDescriptions = luminaire.ECGDescriptions
                };

                ECGDescriptionCollection ecgDescriptionCollection = new ECGDescriptionCollection();
                ecgDescriptionCollection.Add(ecgDescription);

                // The production data is built from the current ecgDescription, while the
                // configuration file uses the luminaire's own description collection.
                LuminaireDescription productionData = luminaireProductionBL.CreateProductionDataModel(luminaire.MetaData, ecgDescriptionCollection, ApplicationConstants.AppModes.Production);

                if (extendedLuminaire.MetaData == null)
                {
                    extendedLuminaire.MetaData = new LuminaireConfigurationMetaData();
                }

                extendedLuminaire.MetaData.LuminaireName = luminaire.MetaData.LuminaireName;
                extendedLuminaire.MetaData.LuminaireImage = luminaire.MetaData.LuminaireImage;
                extendedLuminaire.MetaData.Customer = luminaire.MetaData.Customer;
                extendedLuminaire.MetaData.Description = luminaire.MetaData.Description;
                extendedLuminaire.MetaData.OrderNumber = luminaire.MetaData.OrderNumber;
                extendedLuminaire.MetaData.ConfigID = new ConfigID();

                if(extendedLuminaire.MetaData.OEM == null)
                {
                    extendedLuminaire.MetaData.OEM = new OEM();
                }
                if(luminaire.MetaData.OEM!=null)
                {
                    extendedLuminaire.MetaData.OEM.Code = luminaire.MetaData.OEM.Code;
                }

                
                foreach (var item in extendedLuminaire.ECGDescriptions)
                {
                    FeatureBase luminaireOEMFeature = item.Features.Where(x => x is FeatureOEM).FirstOrDefault();
                    // The lock feature is looked up on the shared ecgDescription on each pass, not
                    // on item.
                    FeatureBase configurationLockFeature = ecgDescription.Features.Where(x => x is FeatureConfigurationLock).FirstOrDefault();

                    if (luminaireOEMFeature != null)
                    {
                        // The OEM code and the lock keys are zeroed in the saved configuration so
                        // that other clients can open the file without unlocking. The production
                        // data is built beforehand and is not zeroed here.
                        if((luminaireOEMFeature as FeatureOEM).Code != null)
                        (luminaireOEMFeature as FeatureOEM).Code.Value = "0000";
                    }

                    if (configurationLockFeature != null)
                    {
                        if ((configurationLockFeature as FeatureConfigurationLock).MasterKey != null && (configurationLockFeature as FeatureConfigurationLock).ServiceKey != null)
                        {
                            (configurationLockFeature as FeatureConfigurationLock).MasterKey.Value = "0x00000000";
                            (configurationLockFeature as FeatureConfigurationLock).ServiceKey.Value = "0x00000000";
                        }
                            
                    }
                }

                //Update the password type in luminaire configuration and luminaire description, 
                if (extendedLuminaire!=null && extendedLuminaire.MetaData != null && extendedLuminaire.MetaData.OEM != null)
                {
                    extendedLuminaire.MetaData.OEM.PasswordType = GetPasswordTypeBasedonMSKSubDeviceIsExistorNot(extendedLuminaire);
                }

                if (productionData != null && productionData.MetaData != null && productionData.MetaData.OEM != null)
                {
                    productionData.MetaData.OEM.PasswordType = GetPasswordTypeBasedonMSKSubDeviceIsExistorNot(productionData);
                }


                //Updated the configuration lock property to zero values, because if any pin number is configured from the DLL, will not able to open the file
                // in other clients without pin number unlocking
                bool isLuminaireConfigSaved = luminaireConfigurationBL.Save(extendedLuminaire, Path.Combine(filePath, fileName) + ".osrtul", ApplicationConstants.AppModes.Configuration);
                bool isLuminaireDescriptionSaved = luminaireProductionBL.Save(productionData, Path.Combine(filePath, fileName) + ".osrtup", null);
                if (isLuminaireConfigSaved && isLuminaireDescriptionSaved)
                {
                    return ApplicationConstants.ReturnCode.Success;
                }
                else
                {
                    return ApplicationConstants.ReturnCode.Failed;
                }
            }

            return ApplicationConstants.ReturnCode.Failed;
        }

        /// <summary>
        /// This method is used to get all the programmable parameters
        /// for all the child devices extracted from ECG description
        /// </summary>
        /// <returns>programmable parameters in the form of dictionary object</returns>
        private static Dictionary<string, PropertyValues> GetProgrammableParameters()
        {
            try
            {
                // Every call replaces the shared luminaire, which later calls to
                // SetProgrammableParameters and GenerateLuminaireFiles use.
                luminaire = new LuminaireDescription();
                luminaire.MetaData = new LuminaireConfigurationMetaData();
                luminaire.ECGDescriptions = new ECGDescriptionCollection();
                luminaire.ECGDescriptions.Add(ecgDescription);
                MPCFeatureMapper.Map(luminaire);

                var ListOfFeatures = ecgDescription.Features;

                //Diplaying the properties in the property grid with subdevice name and corresponding properties
                Dictionary<string, PropertyValues> subDeviceProperties = new Dictionary<string, PropertyValues>();
                Dictionary<string, PropertyValues> extractedProperties = null;

                List<KeyValuePair<int, FeatureBase>> listofallFeatures = new List<KeyValuePair<int, FeatureBase>>();

                foreach (FeatureBase feature in ListOfFeatures)
                {
                    List<KeyValuePair<int, FeatureBase>> listofFeatureInstances = GetInstanceValue(feature, ecgDescription);
                    foreach (KeyValuePair<int, FeatureBase> pair in listofFeatureInstances)
                    {
                        listofallFeatures.Add(pair);
                    }
                }

                foreach (KeyValuePair<int, FeatureBase> pair in listofallFeatures)
                {
                    ApplicationConstants.FeatureOrder featureOrder = (ApplicationConstants.FeatureOrder)pair.Value.FeatureOrder;
                    extractedProperties = new Dictionary<string, PropertyValues>();
                    extractedProperties = GetListOfFeaturePropertiesTobeExposedByDLL(pair.Value);

                    foreach (var property in extractedProperties)
                    {
                        // This check looks up the bare property name, but the dictionary is keyed
                        // by the composed name, so it does not stop one composed key from being
                        // added twice; Add throws on a duplicate composed key.
                        if (!subDeviceProperties.ContainsKey(property.Key))
                        {
                            // Keys take the form "<FeatureOrder>_<PropertyName>_<InstanceIndex>",
                            // for example a property named "Level" on instance 1 becomes
                            // "<order>_Level_1". SetProgrammableParameters splits on '_' and
                            // expects these three parts, so property names that contain '_' would
                            // shift the parts.
                            subDeviceProperties.Add(featureOrder + "_" + property.Key + "_" + pair.Key, property.Value);
                        }
                    }
                }

                return subDeviceProperties;
            }
            catch (Exception ex)
            {
                LogBook.Add(LogType.Error, ex);
                throw;
            }
        }

        /// <summary>
        /// This method is used to extract the properties 
        /// based on the sub device name
        /// </summary>
        /// <param name="feature">feature object</param>
        /// <param name="ecgDescription">ECG Description object</param>
        /// <returns>get list of instance based on the sub device name</returns>
        private static List<KeyValuePair<int, FeatureBase>> GetInstanceValue(FeatureBase feature, ECGDescription ecgDescription)
        {
            //INFO-0, EMERGENCY-0, ConstLum-0 can also have the instances in the UI
            List<KeyValuePair<int, FeatureBase>> ResultSet = new List<KeyValuePair<int, FeatureBase>>();
            var subDevice = ecgDescription.SubDevices.FirstOrDefault(x => x.PgmName == feature.SubDevicePgmName);
            if ((subDevice != null && subDevice.IsMultipleInstanceSupported)||MultipleInstanceSupportedFeatures.Any(x=> x.Equals(feature.SubDevicePgmName)))
            {
                foreach (KeyValuePair<int, FeatureBase> pair in GetListOfMultipleInstancesofFeature(feature))
                {
                    ResultSet.Add(new KeyValuePair<int, FeatureBase>(pair.Key, pair.Value));
                }
            }
            else
            {
                if (feature.SubDevicePgmName == "DALIProperty")
                {
                    if (ecgDescription.DaliProperties.IsMultipleInstanceSupported)
                    {
                        foreach (KeyValuePair<int, FeatureBase> pair in GetListOfMultipleInstancesofFeature(feature))
                        {
                            ResultSet.Add(new KeyValuePair<int, FeatureBase>(pair.Key, pair.Value));
                        }
                    }
                    else
                    {
                        ResultSet.Add(new KeyValuePair<int, FeatureBase>(0, feature));
                    }
                }
                else
                {
                    ResultSet.Add(new KeyValuePair<int, FeatureBase>(0, feature));
                }
            }
            return ResultSet;
        }

        /// <summary>
        /// This method is used to get the properties based on the
        /// feature object
        /// </summary>
        /// <param name="extractedfeature">feature object</param>
        /// <returns>get list of properties to be exposed by DLL in key pair format</returns>
        private static Dictionary<string, PropertyValues> GetListOfFeaturePropertiesTobeExposedByDLL(FeatureBase extractedfeature)
        {
            Type featureType = extractedfeature.GetType();
            Dictionary<string, PropertyValues> ecgProperties = new Dictionary<string, PropertyValues>();

            PropertyInfo[] featurePropInfos = featureType.GetProperties(BindingFlags.Public | BindingFlags.Instance);
            
            if (extractedfeature is FeatureLuminaireInfo)
            {
                PropertyInfo luminaireInfoTypeToBeExtracted = GetProgrammableDLLProperties(featurePropInfos, extractedfeature);
                FeatureLuminareInfoTypeBase defaultLuminaireInfoType = null;

                if (luminaireInfoTypeToBeExtracted != null)
                {
                    dynamic luminaireProps = luminaireInfoTypeToBeExtracted.GetValue(extractedfeature, null);
                    if (luminaireProps != null)
                    {
                        // DefaultValue is compared with 0, 2 and 3 to pick the info type; any
                        // other value leaves it null, and then the feature exposes no properties
                        // at all.
                        if (luminaireProps.DefaultValue == (int)ApplicationConstants.LuminaireInfoContentFormatIDTypes.Type00)
                        {
                            defaultLuminaireInfoType = (extractedfeature as FeatureLuminaireInfo).FeatureLuminaireInfoType00;
                        }
                        else if (luminaireProps.DefaultValue == (int)ApplicationConstants.LuminaireInfoContentFormatIDTypes.Type02)
                        {
                            defaultLuminaireInfoType = (extractedfeature as FeatureLuminaireInfo).FeatureLuminaireInfoType02;
                        }
                        else if (luminaireProps.DefaultValue == (int)ApplicationConstants.LuminaireInfoContentFormatIDTypes.Type03)
                        {
                            defaultLuminaireInfoType = (extractedfeature as FeatureLuminaireInfo).FeatureLuminaireInfoType03;
                        }
                    }
                }
                
                // from for the default list of properties
                if (defaultLuminaireInfoType != null)
                {
                    var luminaireInfoTypePropInfos = defaultLuminaireInfoType.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance);
                    var luminaireInfoTypeToBeExtractedOnTheFirstTime = featurePropInfos.FirstOrDefault(x => x.PropertyType == defaultLuminaireInfoType.GetType());

                    UpdateTheListOfPropertiesFromTheBaseClass(extractedfeature, featurePropInfos, ecgProperties, null);
                    // The feature's own properties are added first, then those of the default info
                    // type; a name present in both makes Add throw.
                    UpdateTheListOfPropertiesFromTheBaseClass(extractedfeature, luminaireInfoTypePropInfos, ecgProperties, luminaireInfoTypeToBeExtractedOnTheFirstTime);
                }
            }
            else
            {
                UpdateTheListOfPropertiesFromTheBaseClass(extractedfeature, featurePropInfos, ecgProperties, null);
            }
            
            return ecgProperties;
        }

        /// <summary>
        /// This method is used to update the list of properties from its base class
        /// </summary>
        /// <param name="extractedfeature">extracted feature object</param>
        /// <param name="propInfos">property information object</param>
        /// <param name="listofproperties">List of properties object</param>
        /// <param name="typeToBeExtractedToGetPropertiesToBeDisplayed">List of properties object</param>
        private static void UpdateTheListOfPropertiesFromTheBaseClass(FeatureBase extractedfeature, PropertyInfo[] propInfos, Dictionary<string, PropertyValues> listofproperties, PropertyInfo typeToBeExtractedToGetPropertiesToBeDisplayed)
        {
            IEnumerable<PropertyInfo> basePropertyInfos = propInfos.Where(x => x.PropertyType.IsSubclassOf(typeof(Syrovio.Tuner4TRONIC.Common.Helper.NotificationObject)));
            PropertyInfo featurePropertyInfo = null;

            if (basePropertyInfos.Count() > 0)
            {
                foreach (var basePropInfo in basePropertyInfos)
                {
                    if (basePropInfo.GetCustomAttributes(false).Count() > 0)
                    {
                        featurePropertyInfo = basePropInfo;

                        if (featurePropertyInfo.GetCustomAttributes(false).Any(x => x.GetType() == typeof(ProgrammableDLLParameterAttribute)))
                        {
                            /* MP Client shall provide option to check the setting 
                            support available in the device. */

                            if (featurePropertyInfo != null)
                            {
                                dynamic value = null;

                                //To get the LuminaireInfo attributes, at the first time from featurePropertyInfo and later from luminaireInfoObjectType.
                                if (extractedfeature is FeatureLuminaireInfo && typeToBeExtractedToGetPropertiesToBeDisplayed != null)
                                {
                                    dynamic luminaireInfoObject = typeToBeExtractedToGetPropertiesToBeDisplayed.GetValue(extractedfeature, null);
                                    value = featurePropertyInfo.GetValue(luminaireInfoObject, null);
                                }
                                else
                                {
                                    value = featurePropertyInfo.GetValue(extractedfeature, null);
                                }

                                if (value != null)
                                {
                                    // DefaultValue must be non-null, because its runtime type
                                    // becomes the parameter's DataType.
                                    Type newType = value.DefaultValue.GetType();

                                    PropertyValues prop = new PropertyValues
                                        (
                                            value.DefaultValue,
                                            value.MinValue,
                                            value.MaxValue,
                                            newType
                                        );
                                    listofproperties.Add(featurePropertyInfo.Name, prop);
                                }
                            }
                        }
                    }
                }
            }

            //From list of properties
            foreach (PropertyInfo propInfo in propInfos)
            {
                if (propInfo.PropertyType.IsGenericType)
                {
                    foreach (Type interfaceType in propInfo.PropertyType.GetInterfaces())
                    {
                        if (interfaceType.IsGenericType && interfaceType.GetGenericTypeDefinition() == typeof(IList<>))
                        {
                            var listOfProperties = propInfo.GetValue(extractedfeature, null);

                            if (listOfProperties != null)
                            {
                                foreach (var items in (IList)listOfProperties)
                                {
                                    if (items != null && items.GetType().IsGenericType && items.GetType().GetGenericTypeDefinition() == typeof(PropertyBase<>))
                                    {
                                        dynamic property = items;
                                        Type type = property.DefaultValue.GetType();
                                        // List items are named with a one-based position, for
                                        // example the first item of "Name" becomes "Name1", which
                                        // the index parsing in UpdateSetvaluesToDatamodel relies
                                        // on.
                                        string PropertyName = propInfo.Name + (((IList)listOfProperties).IndexOf(items) + 1).ToString();

                                        PropertyValues prop = new PropertyValues
                                           (
                                               property.DefaultValue,
                                               property.MinValue,
                                               property.MaxValue,
                                               type
                                           );
                                        listofproperties.Add(PropertyName, prop);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// This method is used to get the programmable DLL property specified by the attribute programmableDLLParameter
        /// </summary>
        /// <param name="propInfos">property information object</param>
        /// <param name="extractedfeature">extracted feature object</param>
        /// <returns>Property information based on the programmable DLL parameter attribute</returns>
        private static PropertyInfo GetProgrammableDLLProperties(PropertyInfo[] propInfos, FeatureBase extractedfeature)
        {
            var basePropertyInfos = propInfos.Where(x => x.PropertyType.IsSubclassOf(typeof(Syrovio.Tuner4TRONIC.Common.Helper.NotificationObject)) && x.GetCustomAttributes(false).Any(y => y.GetType() == typeof(ProgrammableDLLParameterAttribute))).ToList();
            //Check the attribute programmable parameterDLL and return the property which is there in programmableDLLParameterAttribute 
            if (basePropertyInfos != null)
            {
                foreach (PropertyInfo basePropInfo in basePropertyInfos)
                {
                    dynamic basePropertyInfoObject = basePropInfo.GetValue(extractedfeature, null);

                    // The returned property is identified by its runtime PropertyPgmName, not by
                    // its C# name.
                    if (extractedfeature is FeatureLuminaireInfo &&
                        (basePropertyInfoObject.PropertyPgmName == "Bank1:ContentFormatVersion"))
                    {
                        return basePropInfo;
                    }

                    if (extractedfeature is FeatureTunableWhiteAdvanced
                        && (basePropertyInfoObject.PropertyPgmName == "TWA-0:LEDModuleID"))
                    {
                        return basePropInfo;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// This method is used to get the list of multiple instances of features
        /// </summary>
        /// <param name="extractedfeature">extracted feature object</param>
        /// <returns>list of feature values key pair representing the instance of features</returns>
        private static List<KeyValuePair<int, FeatureBase>> GetListOfMultipleInstancesofFeature(FeatureBase extractedfeature)
        {
            int index = 0;
            List<KeyValuePair<int, FeatureBase>> ResultSet = new List<KeyValuePair<int, FeatureBase>>();
            Type featureType = extractedfeature.GetType();
            Dictionary<string, FeatureBase> ecgProperties = new Dictionary<string, FeatureBase>();

            PropertyInfo[] featurePropInfos = featureType.GetProperties(BindingFlags.Public | BindingFlags.Instance);

            foreach (PropertyInfo propInfo in featurePropInfos)
            {
                if (propInfo.PropertyType.IsGenericType)
                {
                    foreach (Type interfaceType in propInfo.PropertyType.GetInterfaces())
                    {
                        if (interfaceType.IsGenericType && interfaceType.GetGenericTypeDefinition() == typeof(IList<>))
                        {
                            var listOfProperties = propInfo.GetValue(extractedfeature, null);

                            if (listOfProperties != null)
                            {
                                // The index restarts for each list property, so instance numbers
                                // are positions within their own list.
                                index = 0;
                                for (; index < ((IList)listOfProperties).Count; index++)
                                {
                                    // Null list elements throw here, unlike the null check used in
                                    // SetProgrammableParameters.
                                    if (((IList)listOfProperties)[index].GetType().BaseType == typeof(FeatureBase))
                                    {
                                        ResultSet.Add(new KeyValuePair<int, FeatureBase>(index, (FeatureBase)((IList)listOfProperties)[index]));
                                    }
                                }
                            }
                        }
                    }
                }
            }

            return ResultSet;
        }

        /// <summary>
        /// This method is used to update the selected luminaire info type from the list based on the programmable luminaire info type
        /// </summary>
        /// <param name="programmableLuminaireInfoType">programmable Luminaire information type</param>
        /// <param name="luminaireInfoType">luminaire information type</param>
        /// <param name="feature">feature object to type cast the luminaire info type</param>
        /// <returns> Updated Luminaire information type in the item list</returns>
        private static FeatureLuminareInfoTypeBase UpdateTheSelectedLuminaireInfoType(KeyValuePair<string, PropertyValues> programmableLuminaireInfoType, FeatureLuminareInfoTypeBase luminaireInfoType, FeatureBase feature)
        {
            if ((int)programmableLuminaireInfoType.Value.SetValue == (int)ApplicationConstants.LuminaireInfoContentFormatIDTypes.Type00)
            {
                luminaireInfoType = (feature as FeatureLuminaireInfo).FeatureLuminaireInfoType00;
            }
            else if ((int)programmableLuminaireInfoType.Value.SetValue == (int)ApplicationConstants.LuminaireInfoContentFormatIDTypes.Type02)
            {
                luminaireInfoType = (feature as FeatureLuminaireInfo).FeatureLuminaireInfoType02;
            }
            else if ((int)programmableLuminaireInfoType.Value.SetValue == (int)ApplicationConstants.LuminaireInfoContentFormatIDTypes.Type03)
            {
                luminaireInfoType = (feature as FeatureLuminaireInfo).FeatureLuminaireInfoType03;
            }

            return luminaireInfoType;
        }

        /// <summary>
        /// This method is used to update the set values to data model which holds the programmed values after programming by the user
        /// </summary>
        /// <param name="programmableproperty">programmable property key value pair</param>
        /// <param name="propName">Property name</param>
        /// <param name="feature">feature object</param>
        /// <param name="propInfos">property info object</param>
        /// <param name="index">feature count:multiple supported instance and for single instance will be zero</param>
        /// <param name="luminaireInfoTypeToBeUpdate">luminaire Info type is provided to update the luminaire Info type property where the property Info is null at the start. from second time will not be null. updation begins from second time</param>
        private static void UpdateSetvaluesToDatamodel(KeyValuePair<string, PropertyValues> programmableproperty, string[] propName, FeatureBase feature, PropertyInfo[] propInfos, int index, PropertyInfo luminaireInfoTypeToBeUpdate)
        {
            IEnumerable<PropertyInfo> basePropertyInfos = propInfos.Where(x => x.PropertyType.IsSubclassOf(typeof(Syrovio.Tuner4TRONIC.Common.Helper.NotificationObject)));
            PropertyInfo featurePropertyInfo = null;

            // SetValue and DefaultValue are object-typed, so == compares references here. Boxed
            // values that are equal still count as different, and Programming gets set for them.
            if (feature is FeatureLuminaireInfo && !(programmableproperty.Value.SetValue == programmableproperty.Value.DefaultValue))
            {
                feature.Programming = true;
            }

            // preparing luminaire Info type property info
            if (feature is FeatureLuminaireInfo && luminaireInfoTypeToBeUpdate != null)
            {
                // index is compared with the instance part of the key, so this update is applied
                // only to the matching instance.
                featurePropertyInfo = propInfos.FirstOrDefault(x => x.Name == propName[1] && index == Convert.ToInt32(propName[2]));
            }
            // preparing base feature property info at first
            else
            {
                featurePropertyInfo = basePropertyInfos.FirstOrDefault(x => x.Name == propName[1] && index == Convert.ToInt32(propName[2]));
            }

            try
            {

                //update the luminaire info contentFormatID programmed values to the submdevice. Here propery info will be null because featurelumnireinfo
                //will be null
                if (featurePropertyInfo == null)
                {
                    foreach (PropertyInfo propInfo in propInfos)
                    {
                        if (propInfo.PropertyType.IsGenericType)
                        {
                            foreach (Type interfaceType in propInfo.PropertyType.GetInterfaces())
                            {
                                if (interfaceType.IsGenericType && interfaceType.GetGenericTypeDefinition() == typeof(IList<>))
                                {
                                    var luminaireInfo = propInfo.GetValue(feature, null);
                                    if (programmableproperty.Key.Contains(propInfo.Name))
                                    {
                                        if (luminaireInfo != null)
                                        {
                                            // Regex.Split uses the property name as a pattern; the
                                            // text after it must be a number, otherwise Convert
                                            // throws.
                                            string[] tempString = Regex.Split(propName[1], propInfo.Name);
                                            //Parse the specific luminaire info to get the value.
                                            int luminaireInfoParsedValue = Convert.ToInt16(tempString[1]);
                                            dynamic property = ((IList)luminaireInfo)[luminaireInfoParsedValue - 1];
                                            property.Value = programmableproperty.Value.SetValue;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                else
                {
                    /* MP Client shall provide option to check the
                    setting support available in the device. */
                    if (featurePropertyInfo.GetCustomAttributes(false).Count() > 0)
                    {
                        if (featurePropertyInfo.GetCustomAttributes(false).Any(x => x.GetType() == typeof(ProgrammableDLLParameterAttribute)))
                        {
                            if (featurePropertyInfo != null)
                            {
                                dynamic propertyObject = null;

                                //To get the LuminaireInfo attributes, at the first time from featurePropertyInfo and later from luminaireInfoObjectType.
                                if (feature is FeatureLuminaireInfo && luminaireInfoTypeToBeUpdate != null)
                                {
                                    dynamic luminaireInfoObject = luminaireInfoTypeToBeUpdate.GetValue(feature, null);
                                    propertyObject = featurePropertyInfo.GetValue(luminaireInfoObject, null);
                                }
                                else
                                {
                                    propertyObject = featurePropertyInfo.GetValue(feature, null);
                                }

                                //Updates the TunableWhiteAdvanced LEDModuleID to the current TWLEDModule update framework
                                if (propertyObject.PropertyPgmName == "TWA-0:LEDModuleID")
                                {
                                    if (programmableproperty.Value.SetValue.ToString().ToUpperInvariant().Contains("O-"))
                                    {
                                        // A value containing "O-" carries the module ID after its
                                        // last '-', and only that numeric part is stored.
                                        propertyObject.Value = Convert.ToInt32(programmableproperty.Value.SetValue.ToString().Split('-').Last());
                                    }
                                    else
                                    {
                                        propertyObject.Value = Convert.ToInt32(programmableproperty.Value.SetValue);
                                    }

                                    // Returning here skips the generic assignment below, so the
                                    // LED module ID is always written as an Int32.
                                    return;
                                }
                                else
                                {
                                    propertyObject.Value = (dynamic)programmableproperty.Value.SetValue;
                                }
                            }
                        }
                    }

                }
            }
            catch (Exception ex)
            {
                LogBook.Add(LogType.Error, ex);
                // The exception is logged and then rethrown, so SetProgrammableParameters returns
                // Failed.
                throw;
            }
        }

        /// <summary>
        /// This method is used to get the password type based on the existance of MSK Sub device
        /// </summary>
        /// <param name="luminaireConfiguration">Luminaire model object</param>
        /// <returns>Password type</returns>
        private static string GetPasswordTypeBasedonMSKSubDeviceIsExistorNot(ILuminaire luminaireConfiguration)
        {
            ApplicationConstants.LuminaireConfigurationPasswordType passwordType = ApplicationConstants.LuminaireConfigurationPasswordType.WithoutPassword;
            List<bool> subDeviceList = new List<bool>();

            foreach (var item in luminaireConfiguration.ECGDescriptions)
            {
                subDeviceList.Add(item.SubDevices.Any(x => x.PgmName == "MSK-0" || x.PgmName == "PwmConfig-0"));
            }

            if(subDeviceList.All(x=>x))
            {
                // Passwords count as WithPassword only when every ECG description has an MSK-0 or
                // PwmConfig-0 subdevice; if any one lacks both, the result is MixModePassword. An
                // empty ECGDescriptions collection also yields WithPassword, since All over an
                // empty list is true.
                passwordType = ApplicationConstants.LuminaireConfigurationPasswordType.WithPassword;
            }
            else
            {
                passwordType = ApplicationConstants.LuminaireConfigurationPasswordType.MixModePassword;
            }
            // The password type is stored as the enum's integer value in text form, not as its
            // name.
            return ((int)passwordType).ToString();
        }




        /// <summary>
        ///   Updates the led module operating param model
        /// </summary>
        /// <param name="featureTunableWhiteAdvanced">The sortable observable collection.</param>
        /// <param name="isNewLEDModuleSelected">The sortable observable collection.</param>
        private static void UpdatedTheLEDModuleValuesBasedOnSelectedLEDModuleID(FeatureTunableWhiteAdvanced featureTunableWhiteAdvanced, bool isNewLEDModuleSelected)
        {
            if (featureTunableWhiteAdvanced != null && featureTunableWhiteAdvanced.SelectedLEDModule != null)
            {
                if (isNewLEDModuleSelected)
                {
                    TunableWhiteAdvanced.UpdateLEDModuleOperatingParamsDefaultDataBasedonSelectedModuleType(featureTunableWhiteAdvanced.SelectedLEDModule, featureTunableWhiteAdvanced);
                    featureTunableWhiteAdvanced.TWAdvancedCalculationHelper = new TWAdvancedCalculationHelper(featureTunableWhiteAdvanced, featureTunableWhiteAdvanced.SelectedLEDModule);
                }
                else if (!isNewLEDModuleSelected)
                {
                    /* on selection of LED module the guard rail validation doesnot handelled */
                    TunableWhiteAdvanced.GetModuleOperatingParamsCalculatedValueBasedOnLedModuleParameters(featureTunableWhiteAdvanced, featureTunableWhiteAdvanced.TWAdvancedCalculationHelper);
                }
            }
        }

        /// <summary>
        /// Check whether the currnt selected LED module and already selected LED module is same or not
        /// </summary>
        /// <param name="featureTunableWhiteAdvanced">featureTunableWhiteAdvanced object</param>
        /// <param name="propertyName">Property Name</param>
        /// <returns>true or false</returns>
        private static bool IsLEDModuleIsChanged(FeatureTunableWhiteAdvanced featureTunableWhiteAdvanced, string propertyName)
        {
            // The value is taken from the stored details, the ones FindMatchingECG created, not
            // from the argument given to SetProgrammableParameters.
            KeyValuePair<string, PropertyValues> programmableLEDModuleIDProperty = ecgdeviceDetails.ProgrammableParameters.FirstOrDefault(x => x.Key.Contains(propertyName));
            TWLEDModule selectedLEDModuleFile = SelectLEDModuleFileBasedOnLEDModuleID(programmableLEDModuleIDProperty);

            // If there is no previous selection or the ID cannot be resolved, the module counts as
            // unchanged.
            if (featureTunableWhiteAdvanced != null && featureTunableWhiteAdvanced.SelectedLEDModule != null && selectedLEDModuleFile != null)
            {
                if (featureTunableWhiteAdvanced.SelectedLEDModule.LEDModuleID != selectedLEDModuleFile.LEDModuleID)
                {
                    return true;
                }
                else if (featureTunableWhiteAdvanced.SelectedLEDModule.IsCustomType != selectedLEDModuleFile.IsCustomType)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Selects LED module file based on led module ID
        /// </summary>
        /// <param name="programmableProperty">The programmable property.</param>
        /// <returns>Selected TWLedModule</returns>
        private static TWLEDModule SelectLEDModuleFileBasedOnLEDModuleID(KeyValuePair<string, PropertyValues> programmableProperty)
        {
            TWLEDModule selectedLEDModuleFile;

            //To identify standard LED modules first criteria is Contain O- which will contain only module id, second criteria is IsCustomType
            if (programmableProperty.Value.SetValue.ToString().ToUpperInvariant().Contains("O-"))
            {
                // The numeric part after the last '-' is converted to the parameter's declared
                // DataType before the (int) unbox, and that unbox throws unless the DataType is
                // Int32.
                object syrovioLEDModuleID = Convert.ChangeType(programmableProperty.Value.SetValue.ToString().Split('-').Last(), programmableProperty.Value.DataType);
                selectedLEDModuleFile = TWLEDModuleBL.Instance.LEDModuleList.FirstOrDefault(x => x.LEDModuleID == (int)syrovioLEDModuleID && x.IsCustomType == false);
            }
            else
            {
                // A value without "O-" is looked up only among custom modules and must already be
                // a boxed int; any other type throws.
                selectedLEDModuleFile = TWLEDModuleBL.Instance.LEDModuleList.FirstOrDefault(x => x.LEDModuleID == (int)programmableProperty.Value.SetValue && x.IsCustomType == true);
            }

            return selectedLEDModuleFile;
        }
    }
}
