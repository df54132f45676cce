/*
 * Decides whether a source ECG description can be mapped onto a target one, and carries
 * programming flags, passwords and OEM metadata from the source luminaire configuration into the
 * target. The Check/IsCompatible methods report through a bool and an out
 * MappingConfigurationStatus. On a failed check they record the blocking subdevice or property
 * name, as both key and value, in the shared AutocorrectedProperties dictionary. Some methods
 * create that dictionary on demand, but MapSD0ToSD1Subdevice uses it directly, so a method that
 * creates it has to run first. The OTConfig0 mappers and GetMappedMetaDataInformation read or
 * rewrite the same OEM code: unchanged for a Pwd1-1 password, or passed through
 * Convert2BytePWDInto4ByteValue for the configuration-lock master password.
 */
namespace Syrovio.Tuner4TRONIC.BL
{
    using System.Collections.Generic;
    using System.Linq;
    using Syrovio.Tuner4TRONIC.Common;
    using Syrovio.Tuner4TRONIC.Communication;
    using Syrovio.Tuner4TRONIC.DataModel;
    using MPCDefinition = Syrovio.Tuner4TRONIC.DataModel.MPCDefinitionConstants;
    using System;
    using System.Reflection;

    /// <summary>
    /// Family Programming Mapping BL handles the Programming Attribute Changes from Produc Master to 104 V1.2. 
    /// </summary>
    public partial class FamilyProgrammingMappingBL : CopyFeaturesBL
    {
        /// <summary>
        /// OTConfig0 MSKSubDevice Mapping of MPC Properties.
        /// </summary>
        /// <param name="sourceOTConfig0SubDevice">Source -  OTConfig0 SubDevice of the Luminaire Configuration</param>
        /// <param name="targetMSKSubDevice">Target - MSK SubDevice of the Luminaire Configuration</param>
        /// <param name="sourceOTConfigPasswordMPCProperty">Source MPCProperty from OTConfig0 SubDevice</param>
        private void MapOTConfig0ToMSKSubDeviceMPCProperty(SubDevice sourceOTConfig0SubDevice, SubDevice targetMSKSubDevice, MPCProperty sourceOTConfigPasswordMPCProperty)
        {            
            // The programming flag is copied before anything else. A source OTConfig0 that is not
            // programmed therefore switches the MSK subdevice off, and the password below is left
            // untouched.
            targetMSKSubDevice.Programming = sourceOTConfig0SubDevice.Programming;
            // The configuration-lock definition supplies the program name of the master password
            // property searched for below.
            IConfigurationLock configurationLock = new MPCDefinition.MPCConfigurationLock();
            if (targetMSKSubDevice.Programming)
            {
                MPCProperty targetASRLockMasterPWDProperty = targetMSKSubDevice.PropertyList.FirstOrDefault(x => x.PgmName == configurationLock.ConfigurationLockMasterPWD);
                // Every reference on both properties, down to Format.Scale, must be present before
                // anything is written. The value written does not come from the source password
                // property, though; it is passed on to UpdateMSKSubdeviceProperties.
                if (targetASRLockMasterPWDProperty != null && targetASRLockMasterPWDProperty.Format != null && targetASRLockMasterPWDProperty.Format.Scale != null && sourceOTConfigPasswordMPCProperty != null && sourceOTConfigPasswordMPCProperty.Format != null
                    && sourceOTConfigPasswordMPCProperty.Format.Scale != null)
                {                                        
                    // The stored value is the OEM code of the class-level
                    // sourceLuminaireConfiguration after Convert2BytePWDInto4ByteValue.
                    // GetMappedMetaDataInformation applies the same conversion when an EPW2 source
                    // meets a target with only the lock master password.
                    targetASRLockMasterPWDProperty.Format.Scale.SetValue = ApplicationConstants.Convert2BytePWDInto4ByteValue(sourceLuminaireConfiguration.MetaData.OEM.Code);
                    // Runs after SetValue has been assigned, so the target property already holds
                    // the converted code when it is handed over together with the source property
                    // and the subdevice.
                    UpdateMSKSubdeviceProperties(targetASRLockMasterPWDProperty, sourceOTConfigPasswordMPCProperty, targetMSKSubDevice);
                }
            }
        }

        /// <summary>
        /// OTConfig0 To PWD-1 SubDevice Mapping of MPC Properties.
        /// </summary>
        /// <param name="sourceOTConfig0SubDevice">Source -  OTConfig0 SubDevice of the Luminaire Configuration</param>
        /// <param name="targetPWD1SubDevice">Target - MSK SubDevice of the Luminaire Configuration</param>
        /// <param name="sourceOTConfigPasswordMPCProperty">Source MPCProperty from OTConfig0 SubDevice</param>
        private void MapOTConfig0ToPWD1SubDeviceMPCProperty(SubDevice sourceOTConfig0SubDevice, SubDevice targetPWD1SubDevice, MPCProperty sourceOTConfigPasswordMPCProperty)
        {
            // As in the MSK mapping, the Pwd1-1 subdevice follows the OTConfig0 programming flag,
            // and the password is only written when that flag is true.
            targetPWD1SubDevice.Programming = sourceOTConfig0SubDevice.Programming;
            if (targetPWD1SubDevice.Programming)
            {
                // The property is found by the fixed program name "Pwd1-1:Password".
                // GetMappedMetaDataInformation looks for the same name to decide how the OEM
                // metadata is filled.
                MPCProperty targetPwd1Property = targetPWD1SubDevice.PropertyList.FirstOrDefault(x => x.PgmName == "Pwd1-1:Password");
                // The chain from sourceLuminaireConfiguration down to its OEM entry is checked
                // here. The target's Format and Scale are not checked before the write.
                if (sourceOTConfigPasswordMPCProperty != null && targetPwd1Property != null && sourceLuminaireConfiguration != null
                    && sourceLuminaireConfiguration.MetaData != null && sourceLuminaireConfiguration.MetaData.OEM != null)
                {
                    // Unlike the MSK mapping, the OEM code is stored as it is, with no conversion.
                    targetPwd1Property.Format.Scale.SetValue = sourceLuminaireConfiguration.MetaData.OEM.Code;
                }
            }
        }

        /// <summary>
        /// Check if Source Configuration is Compatable with the Target configurations.
        /// </summary>
        /// <param name="sourceECGDescription">Source ECGDescription</param>
        /// <param name="targetECGDescription">Target ECGDescription</param>
        /// <param name="sourceConfigurationIsCompatibleBeforeStartMappingStatus"> Compatability Status of LuminaireConfiguration before start Mapping </param>
        /// <returns>Flag is checking the compatability between the source and targer configurations before starts mapping</returns>
        private bool IsSourceConfigurationIsCompatibleWithTargetConfigurationBeforeStartMapping(ECGDescription sourceECGDescription, ECGDescription targetECGDescription, out MappingConfigurationStatus sourceConfigurationIsCompatibleBeforeStartMappingStatus)
        {
            // Any exception raised inside becomes MapConfigurationIsFailed and false. This
            // includes the ArgumentException that Dictionary.Add throws when the same name is
            // already recorded in AutocorrectedProperties.
            try
            {
                if (sourceECGDescription != null && targetECGDescription != null)
                {
                    // The dictionary is created here when missing, which lets later methods such
                    // as MapSD0ToSD1Subdevice call ContainsKey on it.
                    if (this.AutocorrectedProperties == null)
                    {
                        this.AutocorrectedProperties = new Dictionary<string, string>();
                    }

                    // Holds None while the checks run; every return below overwrites it.
                    sourceConfigurationIsCompatibleBeforeStartMappingStatus = MappingConfigurationStatus.None;
                    // check the compatibility based on DALI Properties.
                    if (sourceECGDescription.DaliProperties != null && sourceECGDescription.DaliProperties.PropertyList.Count() > 0 && sourceECGDescription.DaliProperties.Programming)
                    {
                        // Applies only when the source programs a non-empty DALI property list.
                        // Such a source is rejected if the target has no DALI properties or an
                        // empty list. When the source does not program DALI, the target's DALI
                        // state does not matter.
                        if (targetECGDescription.DaliProperties == null || (targetECGDescription.DaliProperties != null && targetECGDescription.DaliProperties.PropertyList.Count == 0))
                        {
                            sourceConfigurationIsCompatibleBeforeStartMappingStatus = MappingConfigurationStatus.SourceSubDeviceIsNotCompatibleWithTarget;
                            // The check stops at the first failing reason, so one call records at
                            // most one entry.
                            this.AutocorrectedProperties.Add("DALIProperties", "DALIProperties");
                            return false;
                        }
                    }

                    // check the compatibility of ECGDescription based on Subdevices
                    IEnumerable<SubDevice> sourceProgrammableSubdevices = null;
                    if (sourceECGDescription.SubDevices != null)
                    {
                        // Only subdevices whose Programming is true are checked. An unprogrammed
                        // source subdevice never blocks mapping.
                        sourceProgrammableSubdevices = sourceECGDescription.SubDevices.Where(x => x.Programming);
                    }

                    if (sourceProgrammableSubdevices != null)
                    {
                        // The loop ends at the first incompatible subdevice, so only that
                        // subdevice's name is recorded and later ones are not examined.
                        foreach (SubDevice sourceProgrammableSubdevice in sourceProgrammableSubdevices)
                        {
                            if (!this.CheckIfSubDeviceIsCompatiblewithTargetConfiguration(sourceProgrammableSubdevice, targetECGDescription))
                            {
                                sourceConfigurationIsCompatibleBeforeStartMappingStatus = MappingConfigurationStatus.SourceSubDeviceIsNotCompatibleWithTarget;
                                // The subdevice's PgmName serves as both key and value.
                                this.AutocorrectedProperties.Add(sourceProgrammableSubdevice.PgmName, sourceProgrammableSubdevice.PgmName);
                                return false;
                            }
                        }
                    }

                    // Reached when DALI passes and every programmable subdevice passes. This also
                    // covers a source whose SubDevices list is null or has no programmed entries.
                    sourceConfigurationIsCompatibleBeforeStartMappingStatus = MappingConfigurationStatus.Success;
                    return true;
                }
                else
                {
                    // A null source or target fails at once, without touching
                    // AutocorrectedProperties.
                    sourceConfigurationIsCompatibleBeforeStartMappingStatus = MappingConfigurationStatus.MapConfigurationIsFailed;
                }

                return false;
            }
            catch (Exception)
            {                
                sourceConfigurationIsCompatibleBeforeStartMappingStatus = MappingConfigurationStatus.MapConfigurationIsFailed;
                return false;
            }
        }

        /// <summary>
        /// Check if the source(SubDevice) is Compatible with the TargetConfiguration
        /// </summary>
        /// <param name="sourceECGDescriptionSubDevice">Source Configuration SubDevice</param>
        /// <param name="targetECGDescription">Target ECGDescription</param>
        /// <returns>Return if the Configuration SubDevice is compatible with the Target ECGDescription</returns>
        private bool CheckIfSubDeviceIsCompatiblewithTargetConfiguration(SubDevice sourceECGDescriptionSubDevice, ECGDescription targetECGDescription)
        {
            // These names pass whatever the target holds. "ValData" is matched as a substring, so
            // any name containing it passes. Emergency-0 and DexalPSU-0 get their own target
            // checks further down in this class.
            if (sourceECGDescriptionSubDevice.PgmName == "Emergency-0"
               || sourceECGDescriptionSubDevice.PgmName == "Bank1"
               || sourceECGDescriptionSubDevice.PgmName == "D2D-0"
               || sourceECGDescriptionSubDevice.PgmName.Contains("ValData")
               || sourceECGDescriptionSubDevice.PgmName == "DexalPSU-0"
               || sourceECGDescriptionSubDevice.PgmName == "Info-0"
               || sourceECGDescriptionSubDevice.PgmName == "TDiCorridor-1")
            {
                return true;
            }

            // An exact name match in the target is enough, and no rule lookup is done.
            if (targetECGDescription.SubDevices.Any(x => x.PgmName == sourceECGDescriptionSubDevice.PgmName))
            {
                return true;
            }
            else
            {
                // Check if the Source Subdevice is compatible with the Subdevices in the target
                IEnumerable<KeyValuePair<string, string>> listofCompatibleSubDevice = DataModelHelper.Instance.ValidFamilyProgrammingMappingRule.Where(x => x.Key == sourceECGDescriptionSubDevice.PgmName);
                // A source name may appear under several rule entries, each naming an allowed
                // target subdevice. Example: with rules (A,B) and (A,C), source A passes when the
                // target has either B or C.
                if (listofCompatibleSubDevice != null && listofCompatibleSubDevice.Count() > 0)
                {
                    // SelectMany pairs each target subdevice with every rule entry whose value
                    // equals its name, and yields that subdevice once per match. Only whether the
                    // result is non-empty is used.
                    IEnumerable<SubDevice> mappingValidTargetSubDevices = targetECGDescription.SubDevices.SelectMany(
                        targetSubDevice => listofCompatibleSubDevice.Where(
                            x => x.Value == targetSubDevice.PgmName),
                        (targetSubDevice, compatibleSubDeviceNameInTarget) => targetSubDevice);

                    if (mappingValidTargetSubDevices != null && mappingValidTargetSubDevices.Any())
                    {
                        return true;
                    }
                }

                // Reached when the source name has no rule, or when none of its allowed targets is
                // present.
                return false;
            }
        }

        /// <summary>
        /// Check the Emergency Mode subdevice is Compatible with target configuration for testmode compatibility
        /// </summary>
        /// <param name="sourceECGDescription">Source ECGDescription</param>
        /// <param name="targetECGDescription">Target ECGDescription</param>
        /// <param name="emergencyModeSubdeviceMappingStatus"> Emergency subdevice compatability status</param> 
        /// <returns> Flag is checking if Emergency subdevice is compatable with thee target configuration</returns>
        private bool CheckIfEmergencyModeSubDeviceIsCompatibleWithTargetConfiguration(ECGDescription sourceECGDescription, ECGDescription targetECGDescription, out MappingConfigurationStatus emergencyModeSubdeviceMappingStatus)
        {
            // A null source skips every check and ends in Success with true, without the target
            // being looked at.
            if (sourceECGDescription != null)
            {
                emergencyModeSubdeviceMappingStatus = MappingConfigurationStatus.None;
                // Both subdevices are found by the fixed name "Emergency-0". A null result on
                // either side is handled by the condition below.
                SubDevice sourceECGDescriptionEmergencySubDevice = sourceECGDescription.SubDevices.FirstOrDefault(x => x.PgmName == "Emergency-0");
                SubDevice targetECGDescriptionEmergencySubDevice = targetECGDescription.SubDevices.FirstOrDefault(x => x.PgmName == "Emergency-0");

                // if target configuration doesn't have Emergency-0 subdevice return false.
                if (sourceECGDescriptionEmergencySubDevice != null && sourceECGDescriptionEmergencySubDevice.Programming && targetECGDescriptionEmergencySubDevice == null)
                {
                    // Checked only when the source programs Emergency-0 and the target has no
                    // Emergency-0 subdevice.
                    MPCProperty emergencySDProperty = sourceECGDescriptionEmergencySubDevice.PropertyList.FirstOrDefault(x => x.PgmName == "Emergency-0:DCLightLevel");
                    // SetValue is compared as a string. Anything other than "255", including an
                    // empty string, rejects the mapping. Example: "128" fails and "255" passes. A
                    // missing property, format or scale lets the mapping pass.
                    if (emergencySDProperty != null && emergencySDProperty.Format != null && emergencySDProperty.Format.Scale != null && emergencySDProperty.Format.Scale.SetValue != "255")
                    {
                        emergencyModeSubdeviceMappingStatus = MappingConfigurationStatus.EmergencyModeIsNotCompatibleWithTargetDevice;
                        if (this.AutocorrectedProperties == null)
                        {
                            this.AutocorrectedProperties = new Dictionary<string, string>();
                        }

                        // Add is called without a ContainsKey guard, and this method has no catch,
                        // so an Emergency-0 entry already recorded makes the call throw to its
                        // caller.
                        this.AutocorrectedProperties.Add("Emergency-0", "Emergency-0");
                        return false;
                    }
                }
            }

            // Also the result when the source has no Emergency-0, does not program it, or the
            // target has one.
            emergencyModeSubdeviceMappingStatus = MappingConfigurationStatus.Success;
            return true;
        }

        /// <summary>
        /// Check the Dexal PSU subdevice is Compatible with target configuration for testmode compatibility
        /// </summary>
        /// <param name="sourceECGDescription">Source ECGDescription</param>
        /// <param name="targetECGDescription">Target ECGDescription</param>
        /// <param name="dexalPsuSubdeviceMappingStatus"> Dexal PSU subdevice compatability status</param> 
        /// <returns> Flag is checking if Dexal PSU subdevice is compatable with thee target configuration</returns>
        private bool CheckIfDexalPSUSubDeviceIsCompatibleWithTargetConfiguration(ECGDescription sourceECGDescription, ECGDescription targetECGDescription, out MappingConfigurationStatus dexalPsuSubdeviceMappingStatus)
        {
            if (sourceECGDescription != null)
            {
                dexalPsuSubdeviceMappingStatus = MappingConfigurationStatus.None;
                SubDevice sourceECGDescriptionDexalPSUSubDevice = sourceECGDescription.SubDevices.FirstOrDefault(x => x.PgmName == "DexalPSU-0");
                // Same pattern as the emergency check, keyed on the fixed name "DexalPSU-0".
                SubDevice targetECGDescriptionDexalPSUSubDevice = targetECGDescription.SubDevices.FirstOrDefault(x => x.PgmName == "DexalPSU-0");

                if (sourceECGDescriptionDexalPSUSubDevice != null && sourceECGDescriptionDexalPSUSubDevice.Programming && targetECGDescriptionDexalPSUSubDevice == null)
                {
                    // The Dexal definition supplies the program name of the enable property read
                    // below.
                    IDexalPSU dexalPsu = new MPCDefinition.MPCDexal();
                    MPCProperty sourceECGDescriptionDexalPSUSubDeviceProperty = sourceECGDescriptionDexalPSUSubDevice.PropertyList.FirstOrDefault(x => x.PgmName == dexalPsu.PropDexalEnable);
                    // Rejection needs an exact SetValue of "1". Any other value, or a missing
                    // property, format or scale, lets the mapping pass.
                    if (sourceECGDescriptionDexalPSUSubDeviceProperty != null && sourceECGDescriptionDexalPSUSubDeviceProperty.Format != null && sourceECGDescriptionDexalPSUSubDeviceProperty.Format.Scale != null
                        && sourceECGDescriptionDexalPSUSubDeviceProperty.Format.Scale.SetValue == "1")
                    {
                        // Reported with the general subdevice status, not a Dexal-specific one.
                        dexalPsuSubdeviceMappingStatus = MappingConfigurationStatus.SourceSubDeviceIsNotCompatibleWithTarget;
                        if (this.AutocorrectedProperties == null)
                        {
                            this.AutocorrectedProperties = new Dictionary<string, string>();
                        }

                        // As in the emergency check, a second Add of the same key throws out of
                        // this method.
                        this.AutocorrectedProperties.Add("DexalPSU-0", "DexalPSU-0");
                        return false;
                    }
                }
            }
                        
            // Also the result when the source lacks DexalPSU-0, does not program it, or the target
            // already has it.
            dexalPsuSubdeviceMappingStatus = MappingConfigurationStatus.Success;
            return true;
        }

        /// <summary>
        /// The Mapping and Clearing the SD-0 information from the Source and updates the information in the target Subdevice (SD-1)
        /// </summary>
        /// <param name="sourceECGDescription">Source ECG Description</param>
        /// <param name="targetECGDescription">Target ECG Description</param>
        /// <param name="sd1SubdeviceMappingStatus"> SD1 compatiblity status</param> 
        /// <returns>Target ECG Description after mapping</returns>
        private ECGDescription MapSD0ToSD1Subdevice(ECGDescription sourceECGDescription, ECGDescription targetECGDescription, out MappingConfigurationStatus sd1SubdeviceMappingStatus)
        {
            // Paths that return the target without mapping keep None, not Success. Callers
            // therefore see None when there is no SD-0, no SD-1 in the target, or SD-0 is not
            // programmed.
            sd1SubdeviceMappingStatus = MappingConfigurationStatus.None;
            // A programmed SD-1 in the source cannot go to a target that has SD-0. Such a pair
            // gets HigherVersionToLowerVersionNotSupported.
            if (sourceECGDescription.SubDevices.Any(x => x.PgmName == "SD-1"))
            {
                if (sourceECGDescription.SubDevices.FirstOrDefault(x => x.PgmName == "SD-1").Programming)
                {
                    if (targetECGDescription.SubDevices.Any(x => x.PgmName == "SD-0"))
                    {
                        sd1SubdeviceMappingStatus = MappingConfigurationStatus.HigherVersionToLowerVersionNotSupported;
                        // AutocorrectedProperties must already exist here, because this method
                        // never creates it. When SD-1 is not yet recorded, it is added and null is
                        // returned. When SD-1 is already recorded, the target comes back unchanged
                        // while the status still holds HigherVersionToLowerVersionNotSupported.
                        if (!this.AutocorrectedProperties.ContainsKey("SD-1"))
                        {
                            this.AutocorrectedProperties.Add("SD-1", "SD-1");
                            return null;
                        }

                        return targetECGDescription;
                    }
                }
            }

            // Second case: a source SD-0 mapped onto a target SD-1.
            if (sourceECGDescription.SubDevices.Any(x => x.PgmName == "SD-0"))
            {
                if (targetECGDescription.SubDevices.Any(x => x.PgmName == "SD-1"))
                {
                    // The flag is copied even when it is false, so an unprogrammed SD-0 turns SD-1
                    // programming off. Properties are copied only in the programmed case below.
                    targetECGDescription.SubDevices.FirstOrDefault(x => x.PgmName == "SD-1").Programming = sourceECGDescription.SubDevices.FirstOrDefault(x => x.PgmName == "SD-0").Programming;

                    // Copy SD-0 Properties into SD-1 Subdevice only when source has SD-0 Programming and Target Configuration has SD-1 subdevice properties
                    if (sourceECGDescription.SubDevices.FirstOrDefault(x => x.PgmName == "SD-0").Programming)
                    {
                        // The two definition objects describe SD-0 and SD-1 to
                        // MapSourceAndTargetProperties. The public properties of the SD-0
                        // definition, read by reflection, form the property list it receives.
                        MPCDefinition.SD0SubDevice sd0SubDevice = new MPCDefinition.SD0SubDevice();
                        MPCDefinition.SD1SubDevice sd1SubDevice = new MPCDefinition.SD1SubDevice();
                        List<PropertyInfo> sd0SubDevicePropertyList = sd0SubDevice.GetType().GetProperties().ToList();
                        SubDevice sourceECGDescriptionSD0SubDevice = sourceECGDescription.SubDevices.FirstOrDefault(x => x.PgmName == "SD-0");
                        SubDevice targetECGDescriptionSD1SubDevice = targetECGDescription.SubDevices.FirstOrDefault(x => x.PgmName == "SD-1");

                        if (sourceECGDescriptionSD0SubDevice != null && targetECGDescriptionSD1SubDevice != null)
                        {
                            // The target comes first and the source second in this call, followed
                            // by the SD-1 name and true. The returned status becomes this method's
                            // out status.
                            sd1SubdeviceMappingStatus = this.MapSourceAndTargetProperties(targetECGDescription, sourceECGDescription, sd0SubDevice, sd1SubDevice, sd0SubDevicePropertyList, sourceECGDescriptionSD0SubDevice, targetECGDescriptionSD1SubDevice, "SD-1", true);
                            
                            // Any result other than Success records SD-0 once, guarded by
                            // ContainsKey, and returns null instead of the target, so callers have
                            // to handle a null description.
                            if (sd1SubdeviceMappingStatus != MappingConfigurationStatus.Success)
                            {
                                if (!this.AutocorrectedProperties.ContainsKey("SD-0"))
                                {
                                    this.AutocorrectedProperties.Add("SD-0", "SD-0");
                                }

                                return null;
                            }
                        }                        
                    }
                }
            }

            // The target is changed in place and returned as the same instance.
            return targetECGDescription;
        }

        /// <summary>
        /// Get the Configuration Metadata Information to be programmed into target
        /// </summary>
        /// <param name="luminaireConfiguration">Source Luminaire Configuration</param>        
        /// <param name="mappedECGDescription">Mapped ECGDescription</param>
        /// <returns>LuminaireConfigurationMetaData</returns>
        private LuminaireConfigurationMetaData GetMappedMetaDataInformation(ILuminaire luminaireConfiguration, ECGDescription mappedECGDescription)
        {
            try
            {
                LuminaireConfigurationMetaData oemMetaData = new LuminaireConfigurationMetaData();
                IConfigurationLock configurationLock = new MPCDefinition.MPCConfigurationLock();
                // Starts from the MetaData of a clone of the configuration. The password
                // properties stay null unless OEM metadata exists.
                oemMetaData = luminaireConfiguration.Clone().MetaData;
                MPCProperty targetPwd1PasswordProperty = null;
                MPCProperty targetMskLockMasterPasswordProperty = null;
                // Without OEM metadata, the whole OEM block is skipped and the cloned OEM entry is
                // kept.
                if (luminaireConfiguration.MetaData != null && luminaireConfiguration.MetaData.OEM != null)
                {
                    // The properties of all mapped subdevices are flattened, so each password
                    // property is found whichever subdevice holds it.
                    List<MPCProperty> mergedProperties = mappedECGDescription.SubDevices.SelectMany(x => x.PropertyList).ToList();                
                    targetPwd1PasswordProperty = mergedProperties.FirstOrDefault(x => x.PgmName == "Pwd1-1:Password");
                    targetMskLockMasterPasswordProperty = mergedProperties.FirstOrDefault(x => x.PgmName == configurationLock.ConfigurationLockMasterPWD);
                    // A fresh OEM object replaces the cloned one. Code and PasswordType keep their
                    // defaults unless one of the branches below sets them.
                    oemMetaData.OEM = new DataModel.OEM();
                    // First branch: the source password type already suits the target, either EPW2
                    // with a Pwd1-1 password or ASRAndEPW2 with a lock master password, so the
                    // code is copied unchanged. Convert.ToInt32 turns a null PasswordType into 0
                    // and throws FormatException on non-numeric text, which the catch below passes
                    // on.
                    if ((Convert.ToInt32(luminaireConfiguration.MetaData.OEM.PasswordType) == (int)ApplicationConstants.LuminaireConfigurationPasswordType.EPW2 && targetPwd1PasswordProperty != null)
                        || (Convert.ToInt32(luminaireConfiguration.MetaData.OEM.PasswordType) == (int)ApplicationConstants.LuminaireConfigurationPasswordType.ASRAndEPW2 && targetMskLockMasterPasswordProperty != null))
                    {
                        oemMetaData.OEM.Code = luminaireConfiguration.MetaData.OEM.Code;
                        oemMetaData.OEM.PasswordType = luminaireConfiguration.MetaData.OEM.PasswordType;
                        // The cloned metadata may lack a service key, so one is created before it
                        // is filled.
                        if (oemMetaData.ServiceKey == null)
                        {
                            oemMetaData.ServiceKey = new DataModel.ServiceKey();
                        }

                        if (luminaireConfiguration.MetaData.ServiceKey != null)
                        {
                            oemMetaData.ServiceKey.Code = luminaireConfiguration.MetaData.ServiceKey.Code;
                            oemMetaData.ServiceKey.PasswordType = luminaireConfiguration.MetaData.ServiceKey.PasswordType;
                        }
                        else
                        {
                            // Without a source service key, a fixed code string is used and the
                            // type is set to ASRAndEPW2.
                            oemMetaData.ServiceKey.Code = "0x00000000";
                            oemMetaData.ServiceKey.PasswordType = ((int)ApplicationConstants.LuminaireConfigurationPasswordType.ASRAndEPW2).ToString();
                        }
                    }
                    else if (Convert.ToInt32(luminaireConfiguration.MetaData.OEM.PasswordType) == (int)ApplicationConstants.LuminaireConfigurationPasswordType.EPW2 && targetMskLockMasterPasswordProperty != null)
                    {
                        // Second branch: an EPW2 source against a target that has only the lock
                        // master password. The code is converted and the type is raised to
                        // ASRAndEPW2, matching the value MapOTConfig0ToMSKSubDeviceMPCProperty
                        // writes. The service key keeps its cloned value here.
                        oemMetaData.OEM.Code = ApplicationConstants.Convert2BytePWDInto4ByteValue(luminaireConfiguration.MetaData.OEM.Code);
                        oemMetaData.OEM.PasswordType = ((int)ApplicationConstants.LuminaireConfigurationPasswordType.ASRAndEPW2).ToString();
                    }

                    // Copied whichever branch ran, even when neither set a code.
                    oemMetaData.OEM.ToBeProgrammed = luminaireConfiguration.MetaData.OEM.ToBeProgrammed;
                    // LockPartial is set only when the first source ECG description has OTConfig-0
                    // and the mapped description has Pwd1-1; otherwise it keeps its default.
                    if (luminaireConfiguration.ECGDescriptions[0].SubDevices.Any(x => x.PgmName == "OTConfig-0"))
                    {
                        if (mappedECGDescription.SubDevices.Any(y => y.PgmName == "Pwd1-1"))
                        {
                            oemMetaData.OEM.LockPartial = true;
                        }
                    }
                }

                // Rework follows the same two branch rules, but compares the password type as text
                // against the number's string form instead of converting it.
                if (luminaireConfiguration.MetaData.Rework != null)
                {
                    oemMetaData.Rework = new DataModel.Rework();
                    if ((luminaireConfiguration.MetaData.OEM.PasswordType == ((int)ApplicationConstants.LuminaireConfigurationPasswordType.EPW2).ToString() && targetPwd1PasswordProperty != null)
                        || (luminaireConfiguration.MetaData.OEM.PasswordType == ((int)ApplicationConstants.LuminaireConfigurationPasswordType.ASRAndEPW2).ToString() && targetMskLockMasterPasswordProperty != null))
                    {
                        // First branch: the rework code is copied unchanged.
                        oemMetaData.Rework.Code = luminaireConfiguration.MetaData.Rework.Code;
                    }
                    else if (luminaireConfiguration.MetaData.OEM.PasswordType == ((int)ApplicationConstants.LuminaireConfigurationPasswordType.EPW2).ToString() && targetMskLockMasterPasswordProperty != null)
                    {
                        // Second branch: the rework code is converted, like the OEM code above.
                        oemMetaData.Rework.Code = ApplicationConstants.Convert2BytePWDInto4ByteValue(luminaireConfiguration.MetaData.Rework.Code);
                    }

                    // Selected is always copied, while Code keeps its default when neither branch
                    // matched.
                    oemMetaData.Rework.Selected = luminaireConfiguration.MetaData.Rework.Selected;
                }

                return oemMetaData;
            }
            catch 
            {
                throw;
            }
        }

        /// <summary>
        /// Copy the Programming Attibutes from the Source to Target.
        /// </summary>
        /// <param name="sourceECGDEscription">Source ECGDescription</param>
        /// <param name="targetECGDescription">Target ECGDescription</param>
        /// <returns>ECGDescription</returns>
        private ECGDescription CopyProgrammingAttributeValues(ECGDescription sourceECGDEscription, ECGDescription targetECGDescription)
        {
            if (sourceECGDEscription != null && targetECGDescription != null)
            {
                // Subdevices are matched by exact PgmName. Source subdevices with no match are
                // ignored, and target subdevices with no source counterpart keep their own flag.
                foreach (SubDevice subdevice in sourceECGDEscription.SubDevices)
                {
                    SubDevice targetSubDevice = targetECGDescription.SubDevices.FirstOrDefault(x => x.PgmName == subdevice.PgmName);
                    if (targetSubDevice != null)
                    {
                        targetSubDevice.Programming = subdevice.Programming;
                    }
                }

                // do not copy DALIProperties programming    attribute values when valid transition map does not have DALIProperties  
                if (targetECGDescription.DaliProperties != null && sourceECGDEscription.DaliProperties != null)
                {
                    // Runs only when both sides have DALI properties.
                    targetECGDescription.DaliProperties.Programming = sourceECGDEscription.DaliProperties.Programming;
                }
                
                if (targetECGDescription.OperatingModes != null && sourceECGDEscription.OperatingModes != null)
                {
                    // The operating-mode flag is copied only when both descriptions have
                    // OperatingModes.
                    targetECGDescription.OperatingModes.Programming = sourceECGDEscription.OperatingModes.Programming;
                }
            }

            // Returns the same target instance it received. When either argument is null, that
            // instance comes back unchanged, or null.
            return targetECGDescription;
        }
    }
}
