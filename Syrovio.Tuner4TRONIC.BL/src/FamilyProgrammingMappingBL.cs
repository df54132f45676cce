/*
 * Converts a stored luminaire configuration into one that can be programmed into the control gear
 * attached through ProgrammingEngine. MapLuminaireConfigurationProgrammingParameters matches each
 * ECG description of the input to a connected device by GTIN and serial number. It asks the engine
 * for the one device description compatible with that device's family and passes the pair to
 * MapECGParameters. MapECGParameters runs a fixed chain of subdevice mappers and compatibility
 * checks against a serialized copy of the source, each reporting a MappingConfigurationStatus,
 * then copies the programming-enabled subdevices and adjusts operating-mode values. The
 * AutocorrectedProperties dictionary is reset for each ECG, filled by the steps and read at the
 * end to choose the final status, and one failing ECG makes the whole luminaire result null.
 */
using Syrovio.Tuner4TRONIC.Common;
using static Syrovio.Tuner4TRONIC.Common.ApplicationConstants;
using Syrovio.Tuner4TRONIC.Communication;
using Syrovio.Tuner4TRONIC.DataModel;
using static Syrovio.Tuner4TRONIC.DataModel.MPCDefinitionConstants;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Syrovio.Tuner4TRONIC.BL
{
    public partial class FamilyProgrammingMappingBL : CopyFeaturesBL
    {
        /// <summary>
        /// Holds the luminaire most recently passed in with a non-empty ECG description list; it is
        /// assigned before the per-ECG loop and not cleared afterwards.
        /// </summary>
        ILuminaire sourceLuminaireConfiguration;

        /// <summary>
        /// Returns a new luminaire holding one mapped ECG description per input description, or
        /// null with the reason in the out status. Input that is null or has no ECG descriptions
        /// gives null with status None; an exception thrown anywhere inside, helpers included,
        /// gives null with MapConfigurationIsFailed.
        /// </summary>
        public ILuminaire MapLuminaireConfigurationProgrammingParameters(AppModes applicationMode, ILuminaire luminaireConfigurationtobeProgrammed, out MappingConfigurationStatus luminaireConfigurationMappingStatus)
        {
            try
            {
                // Initialize the mapping status
                luminaireConfigurationMappingStatus = MappingConfigurationStatus.None;
                // Created on the first successfully mapped ECG and reused for the following ones,
                // so all mapped descriptions end up in one luminaire.
                ILuminaire mappedLuminaireConfigurationforProgramming = null;
                if (luminaireConfigurationtobeProgrammed != null && luminaireConfigurationtobeProgrammed.ECGDescriptions != null && luminaireConfigurationtobeProgrammed.ECGDescriptions.Count > 0)
                {
                    sourceLuminaireConfiguration = luminaireConfigurationtobeProgrammed;
                    // Loop through each ecg description to programmed
                    foreach (ECGDescription tobeMappedECGDescription in luminaireConfigurationtobeProgrammed.ECGDescriptions)
                    {
                        // The connected device is checked again for every ECG description; with no
                        // programming interface, no luminaire device or no control gear the whole
                        // mapping fails with MapConfigurationIsFailed.
                        if (ProgrammingEngine.Instance.CurrentProgrammingInterface != null && ProgrammingEngine.Instance.CurrentProgrammingInterface.LuminaireDevice != null
                            && ProgrammingEngine.Instance.CurrentProgrammingInterface.LuminaireDevice.ControlGearContainer.Count > 0)
                        {
                            ECGDetails matchingfamilyECGDetails = null;
                            // The predicate stores each visited gear's ECGInfo in
                            // matchingfamilyECGDetails before comparing, and the return value of
                            // FirstOrDefault is discarded, so the variable holds the ECGInfo of
                            // the last gear examined, which is the matching one when the search
                            // stops on a match.
                            ProgrammingEngine.Instance.CurrentProgrammingInterface.LuminaireDevice.ControlGearContainer.FirstOrDefault(controlgear => (matchingfamilyECGDetails = controlgear.ECGInfo).GTIN == tobeMappedECGDescription.MetaData.GTIN && matchingfamilyECGDetails.SerialNumber == tobeMappedECGDescription.MetaData.SerialNumber);

                            // No compatible device connected look for 
                            if (matchingfamilyECGDetails == null)
                            {
                                // Ends the mapping for the whole luminaire, not only for this ECG
                                // description.
                                luminaireConfigurationMappingStatus = MappingConfigurationStatus.NoCompatibleECGFound;
                                return null;
                            }

                            ECGDetails tobeMappedECGDetails = null;
                            // The engine looks up device descriptions compatible with the matched
                            // gear's family; the size of the list decides the outcome below:
                            // empty, exactly one, or more than one.
                            List<ECGDescription> compatibleECGDescriptionList = ProgrammingEngine.Instance.GetCompatibleECGDescriptionForProgrammingBasedCompatibleFamilyECGDetails(new List<ECGDetails> { matchingfamilyECGDetails }, out tobeMappedECGDetails);

                            #region Check Validation

                            // No description exists for the connected gear, so nothing can be
                            // mapped and MatchingDDFileDoesNotExist is reported.
                            if (compatibleECGDescriptionList == null || compatibleECGDescriptionList.Count == 0)
                            {
                                luminaireConfigurationMappingStatus = MappingConfigurationStatus.MatchingDDFileDoesNotExist;
                                return null;
                            }

                            // More than one candidate is ambiguous and is reported as
                            // ErrorInDeviceDataBase, so only a list of exactly one reaches
                            // MapECGParameters.
                            if (compatibleECGDescriptionList != null && compatibleECGDescriptionList.Count > 1)
                            {
                                luminaireConfigurationMappingStatus = MappingConfigurationStatus.ErrorInDeviceDataBase;
                                return null;
                            }

                            #endregion Chcek Validation
                            MappingConfigurationStatus mappingConfigurationStatus = MappingConfigurationStatus.None;
                            // compatibleECGDescriptionList[0] is the target that receives the
                            // source's values; MapECGParameters returns it updated, or null with
                            // its own status.
                            ECGDescription mappedECGDescription = MapECGParameters(tobeMappedECGDescription, compatibleECGDescriptionList[0], out mappingConfigurationStatus);

                            // Only a non-null result with Success is accepted; a null result or
                            // any other status, None included, ends the mapping with that status.
                            if (mappedECGDescription != null && mappingConfigurationStatus == MappingConfigurationStatus.Success)
                            {
                                // App mode builds a LuminaireConfiguration and every other mode a
                                // LuminaireDescription; the type is fixed by the first successful
                                // ECG.
                                if (applicationMode == AppModes.App)
                                {
                                    if (mappedLuminaireConfigurationforProgramming == null)
                                    {
                                        mappedLuminaireConfigurationforProgramming = new LuminaireConfiguration();
                                    }
                                }
                                else
                                {
                                    if (mappedLuminaireConfigurationforProgramming == null)
                                    {
                                        mappedLuminaireConfigurationforProgramming = new LuminaireDescription();
                                    }
                                }

                                // The version is set to 4 on every pass, whatever version the
                                // input had.
                                mappedLuminaireConfigurationforProgramming.Version = 4;
                                if (mappedLuminaireConfigurationforProgramming.ECGDescriptions == null)
                                {
                                    mappedLuminaireConfigurationforProgramming.ECGDescriptions = new ECGDescriptionCollection();
                                }

                                // Mapped descriptions are appended in the order of the input list;
                                // MetaData is rebuilt after every append, so the value from the
                                // last ECG description is the one that remains.
                                mappedLuminaireConfigurationforProgramming.ECGDescriptions.Add(mappedECGDescription);
                                // transfer meta data information
                                mappedLuminaireConfigurationforProgramming.MetaData = GetMappedMetaDataInformation(luminaireConfigurationtobeProgrammed, mappedECGDescription);
                            }
                            else
                            {
                                luminaireConfigurationMappingStatus = mappingConfigurationStatus;
                                return null;
                            }
                        }
                        else
                        {
                            luminaireConfigurationMappingStatus = MappingConfigurationStatus.MapConfigurationIsFailed;
                            return null;
                        }
                    }

                    // Reached only when every ECG description mapped, so Success always comes with
                    // a non-null luminaire.
                    luminaireConfigurationMappingStatus = MappingConfigurationStatus.Success;
                }

                #region After Copy Operations
                // Returns null with status None when the input had no ECG descriptions.
                return mappedLuminaireConfigurationforProgramming;
                #endregion After Copy Operations
            }
            catch
            {
                // Exceptions are swallowed here; the caller sees only MapConfigurationIsFailed and
                // null.
                luminaireConfigurationMappingStatus = MappingConfigurationStatus.MapConfigurationIsFailed;
                return null;
            }
        }

        /// <summary>
        /// Builds the programmable form of one ECG by bringing the source's values into the target
        /// description from the device database. Steps run in a fixed order, the first failing one
        /// returns null with its status, and on success the updated target is returned.
        /// </summary>
        private ECGDescription MapECGParameters(ECGDescription sourceECGDescription, ECGDescription targetECGDescription, out MappingConfigurationStatus mappingConfigurationStatus)
        {            
            #region Varibale Declaration
            // Make an empty Property lookup list list  
            IEnumerable<string> leadsSubDeviceToPgmName = new List<string>();
            // Make an empty subdevice upgrade list
            List<string> downGradeSubDeviceLookup = new List<string>();
            // Make an empty AutocorrectedProperties collection...to Store Pformat Values of properties which were given invalid value
            // and whose value was corrected during programming based on conditions
            AutocorrectedProperties = new Dictionary<string, string>();
            // The cloned variable holds what SerializePlainFile returns for the source; the steps
            // below edit and read that object, except the OTConfig-0 password lookup, which reads
            // sourceECGDescription directly.
            var clonedSourceECGDescription = new ECGDescription().SerializePlainFile(sourceECGDescription) as ECGDescription;
            #endregion Variable Declaration

            // If SerializePlainFile yields no ECGDescription or the target is null, nothing is
            // mapped and the status is MapConfigurationIsFailed.
            if (clonedSourceECGDescription != null && targetECGDescription != null)
            {
                // Runs first so the operating-mode value seen by the later checks and by Copy is
                // the adjusted one.
                clonedSourceECGDescription = ManipulateOPMode(clonedSourceECGDescription, targetECGDescription);

                #region Version Downgrade Incompatibility Checks

                // Collects the names of source subdevices enabled for programming, skipping Bank0;
                // the list later tells Copy which subdevices to transfer. Example: source
                // subdevices Bank0, OTConfig-2 and MSK-0 with only the first two enabled, plus
                // enabled DaliProperties, give OTConfig-2 and DALIProperty.
                downGradeSubDeviceLookup = clonedSourceECGDescription.SubDevices.Where(x => x.PgmName != "Bank0" && x.Programming == true).Select(x => x.PgmName).ToList();

                #region Special Operation for 1. Subdevice
                // DALI properties are not part of SubDevices, so they join the list under the
                // fixed name DALIProperty when their own Programming flag is set.
                if (clonedSourceECGDescription.DaliProperties != null && clonedSourceECGDescription.DaliProperties.Programming == true)
                {
                    downGradeSubDeviceLookup.Add("DALIProperty");
                }
                #endregion Special Operation for 1. Subdevice

                // Make vesion upgrade list
                leadsSubDeviceToPgmName = downGradeSubDeviceLookup;

                #endregion Version Downgrade Compatibility Checks

                // Copy all Programming enable attribute values
                targetECGDescription = CopyProgrammingAttributeValues(clonedSourceECGDescription, targetECGDescription);

                targetECGDescription.SetIsProgrammableValueofEachMPCProperty(null);

                MappingConfigurationStatus ifSourceConfigurationIsCompatibleWithTargetConfigurationMappingStatus;
                // Whole-configuration compatibility is checked before any subdevice is mapped; a
                // false result aborts with the status it reports.
                if (!IsSourceConfigurationIsCompatibleWithTargetConfigurationBeforeStartMapping(clonedSourceECGDescription, targetECGDescription, out ifSourceConfigurationIsCompatibleWithTargetConfigurationMappingStatus))
                {
                    mappingConfigurationStatus = ifSourceConfigurationIsCompatibleWithTargetConfigurationMappingStatus;
                    return null;
                }

                // Each Map step from here returns the updated target and a status: None means the
                // step did not apply, Success means it mapped, and any other value aborts with
                // that status. The target reference is replaced by each step's result, so later
                // steps see earlier changes.
                MappingConfigurationStatus mapAstro1SubdeviceToAstro2SubdeviceMappingStatus;
                targetECGDescription = MapAstro1SubdeviceToAstro2Subdevice(clonedSourceECGDescription, targetECGDescription, out mapAstro1SubdeviceToAstro2SubdeviceMappingStatus);

                if (mapAstro1SubdeviceToAstro2SubdeviceMappingStatus != MappingConfigurationStatus.Success && mapAstro1SubdeviceToAstro2SubdeviceMappingStatus != MappingConfigurationStatus.None)
                {
                    mappingConfigurationStatus = mapAstro1SubdeviceToAstro2SubdeviceMappingStatus;
                    return null;
                }

                MappingConfigurationStatus mapTouchDIMCorridor0SubdeviceToTouchDIM1SubdeviceMappingStatus;
                // This step hands the target back through its last out parameter instead of a
                // return value; its two discarded out values are ignored here.
                CopyTD0SubdeviceToTD1Subdevice(clonedSourceECGDescription, targetECGDescription, out _, out _, out mapTouchDIMCorridor0SubdeviceToTouchDIM1SubdeviceMappingStatus, out targetECGDescription, true);

                if (mapTouchDIMCorridor0SubdeviceToTouchDIM1SubdeviceMappingStatus != MappingConfigurationStatus.Success && mapTouchDIMCorridor0SubdeviceToTouchDIM1SubdeviceMappingStatus != MappingConfigurationStatus.None)
                {
                    mappingConfigurationStatus = mapTouchDIMCorridor0SubdeviceToTouchDIM1SubdeviceMappingStatus;
                    return null;
                }

                MappingConfigurationStatus mapOTConfig1SubdeviceMappingStatus;
                targetECGDescription = MapOTConfig1Subdevice(clonedSourceECGDescription, targetECGDescription, out mapOTConfig1SubdeviceMappingStatus);

                if (mapOTConfig1SubdeviceMappingStatus != MappingConfigurationStatus.Success && mapOTConfig1SubdeviceMappingStatus != MappingConfigurationStatus.None)
                {
                    mappingConfigurationStatus = mapOTConfig1SubdeviceMappingStatus;
                    return null;
                }

                MappingConfigurationStatus mapOTConfig3SubdeviceMappingStatus;
                targetECGDescription = MapOTConfig3Subdevice(clonedSourceECGDescription, targetECGDescription, out mapOTConfig3SubdeviceMappingStatus);

                if (mapOTConfig3SubdeviceMappingStatus != MappingConfigurationStatus.Success && mapOTConfig3SubdeviceMappingStatus != MappingConfigurationStatus.None)
                {
                    mappingConfigurationStatus = mapOTConfig3SubdeviceMappingStatus;
                    return null;
                }
               

                MappingConfigurationStatus mapPassword1SubdeviceToMSKSubdeviceMappingStatus;
                targetECGDescription = MapPassword1SubdeviceToMSKSubdevice(clonedSourceECGDescription, targetECGDescription, out mapPassword1SubdeviceToMSKSubdeviceMappingStatus);

                if (mapPassword1SubdeviceToMSKSubdeviceMappingStatus != MappingConfigurationStatus.Success && mapPassword1SubdeviceToMSKSubdeviceMappingStatus != MappingConfigurationStatus.None)
                {
                    mappingConfigurationStatus = mapPassword1SubdeviceToMSKSubdeviceMappingStatus;
                    return null;
                }

                // Map 3ch808delta (SD-0)
                MappingConfigurationStatus mapSD0ToSD1SubdeviceMappingStatus;
                targetECGDescription = MapSD0ToSD1Subdevice(clonedSourceECGDescription, targetECGDescription, out mapSD0ToSD1SubdeviceMappingStatus);

                if (mapSD0ToSD1SubdeviceMappingStatus != MappingConfigurationStatus.Success && mapSD0ToSD1SubdeviceMappingStatus != MappingConfigurationStatus.None)
                {
                    mappingConfigurationStatus = mapSD0ToSD1SubdeviceMappingStatus;
                    return null;
                }

                MappingConfigurationStatus mapOTConfig2ToOTConfig3SubdeviceMappingStatus;
                targetECGDescription = MapOTConfig2ToOTConfig3Subdevice(clonedSourceECGDescription, targetECGDescription, out mapOTConfig2ToOTConfig3SubdeviceMappingStatus);

                if (mapOTConfig2ToOTConfig3SubdeviceMappingStatus != MappingConfigurationStatus.Success && mapOTConfig2ToOTConfig3SubdeviceMappingStatus != MappingConfigurationStatus.None)
                {
                    mappingConfigurationStatus = mapOTConfig2ToOTConfig3SubdeviceMappingStatus;
                    return null;
                }

                // The emergency-mode and Dexal PSU checks change nothing; they only report
                // compatibility and return false with a failing status to abort.
                MappingConfigurationStatus ifEmergencyModeSubDeviceIsCompatibleWithTargetConfigurationMappingStatus;
                if (!CheckIfEmergencyModeSubDeviceIsCompatibleWithTargetConfiguration(clonedSourceECGDescription, targetECGDescription, out ifEmergencyModeSubDeviceIsCompatibleWithTargetConfigurationMappingStatus))
                {
                    mappingConfigurationStatus = ifEmergencyModeSubDeviceIsCompatibleWithTargetConfigurationMappingStatus;
                    return null;
                }

                MappingConfigurationStatus ifDexalPSUSubDeviceIsCompatibleWithTargetConfigurationMappingStatus;
                if (!CheckIfDexalPSUSubDeviceIsCompatibleWithTargetConfiguration(clonedSourceECGDescription, targetECGDescription, out ifDexalPSUSubDeviceIsCompatibleWithTargetConfigurationMappingStatus))
                {
                    mappingConfigurationStatus = ifDexalPSUSubDeviceIsCompatibleWithTargetConfigurationMappingStatus;
                    return null;
                }

                MappingConfigurationStatus mapOTConfig0SubdeviceMappingStatus;
                // The status of this step is not tested until after the password transfer below.
                targetECGDescription = MapOTConfig0SubDeviceToPWD1AndOTConfig1Subdevice(clonedSourceECGDescription, targetECGDescription, out mapOTConfig0SubdeviceMappingStatus);

                SubDevice targetPassword1SubDevice = targetECGDescription.SubDevices.FirstOrDefault(x => x.PgmName == "Pwd1-1");
                // This lookup reads the original sourceECGDescription, not the cloned one used by
                // the other steps.
                SubDevice sourceOTConfigSubDevice = sourceECGDescription.SubDevices.FirstOrDefault(x => x.PgmName == "OTConfig-0");

                // Map Password1 from OTConfig-0 only if OTConfig-0 is present in the source
                IOTConfig otconfig3DIM = new MPCOTConfig3DIM();
                if (sourceOTConfigSubDevice != null)
                {
                    // The password property is looked up by the name that MPCOTConfig3DIM gives as
                    // Password; it is null when OTConfig-0 has no such property and is passed on
                    // as is.
                    MPCProperty otconfigPasswordMPCProperty = sourceOTConfigSubDevice.PropertyList.FirstOrDefault(x => x.PgmName == otconfig3DIM.Password);
                    // Only do the mapping in following two cases- 
                    // 1. Destination doesnot contain OTConfig-0 subdevice but contains PWD1 subdevice (i.e. passes if block) 
                    // 2.Destination doesnot contain OTConfig-0 subdevice and PWD1 subdevice but contains MSK-0 subdevice (i.e. passes if block)
                    // Note: CC_OTConfig is not supposed to have password (CC or D4i device can never have a password)
                    if (targetPassword1SubDevice != null)
                    {
                        // Pwd1-1 takes precedence; MSK-0 receives the password only when the
                        // target has no Pwd1-1, and with neither subdevice the password is not
                        // transferred.
                        MapOTConfig0ToPWD1SubDeviceMPCProperty(sourceOTConfigSubDevice, targetPassword1SubDevice, otconfigPasswordMPCProperty);
                    }
                    else if (targetPassword1SubDevice == null)
                    {
                        SubDevice targetMSKSubDevice = targetECGDescription.SubDevices.FirstOrDefault(x => x.PgmName == "MSK-0");
                        if (targetMSKSubDevice != null)
                        {
                            MapOTConfig0ToMSKSubDeviceMPCProperty(sourceOTConfigSubDevice, targetMSKSubDevice, otconfigPasswordMPCProperty);
                        }
                    }
                }

                if (mapOTConfig0SubdeviceMappingStatus != MappingConfigurationStatus.Success && mapOTConfig0SubdeviceMappingStatus != MappingConfigurationStatus.None)
                {
                    mappingConfigurationStatus = mapOTConfig0SubdeviceMappingStatus;
                    return null;
                }

                MappingConfigurationStatus ifDALIConfigMPCIsCompatibleWithTargetConfigurationMappingStatus;
                // Rejects moving a newer GFM-1 configuration to an older-generation target.
                if (!CheckIfDALIConfigMPCIsCompatibleWithTargetConfiguration(clonedSourceECGDescription, targetECGDescription, out ifDALIConfigMPCIsCompatibleWithTargetConfigurationMappingStatus))
                {
                    mappingConfigurationStatus = ifDALIConfigMPCIsCompatibleWithTargetConfigurationMappingStatus;
                    return null;
                }

                MappingConfigurationStatus ifSourcenAndTargetLeDsetversionMatchesForPwmSubdeviceMappingStatus;
                // Rejects PWM configurations whose LED set versions differ between source and
                // target.
                if (!CheckIfSourcenAndTargetLeDsetversionMatchesForPwmSubdevice(clonedSourceECGDescription, targetECGDescription, out ifSourcenAndTargetLeDsetversionMatchesForPwmSubdeviceMappingStatus))
                {
                    mappingConfigurationStatus = ifSourcenAndTargetLeDsetversionMatchesForPwmSubdeviceMappingStatus;
                    return null;
                }

                // Copy transfers only the subdevices named in the list collected from the source's
                // programming flags at the start.
                targetECGDescription = Copy(leadsSubDeviceToPgmName, clonedSourceECGDescription, targetECGDescription, true);

                // Runs after Copy so the fixed settings for one device model overwrite values
                // copied from the source.
                targetECGDescription = ManipulateOPModeSetting(targetECGDescription);

                // Checked only when the target defines operating modes; a target without them
                // passes.
                if (targetECGDescription.OperatingModes != null && targetECGDescription.OperatingModes.OperatingModesList != null &&
                    !IsOperatingModesSupportedInTarget(targetECGDescription))
                {
                    // The check runs on the final target values, after copying and the
                    // operating-mode adjustments.
                    mappingConfigurationStatus = MappingConfigurationStatus.OperatingModeNotSupportedInTarget; return null;
                }

                #region CheckForCopyForAutoCorrectedValues
                // Autocorrected properties means properties corrected during data transfer which was mentioned in Excel Design as Throw Error / Trow warning, 
                // with such data conditions we will throw a flag to show some message to end user (which need not work).
                if (AutocorrectedProperties.Count > 0)
                {
                    // The messages are stored as keys. The CLM incompatibility entry aborts
                    // whatever else is recorded; the truncation entry on its own is tolerated and
                    // mapping succeeds; any other non-empty set, such as the truncation entry
                    // together with an OTConfig-2 entry, gives OutOfSupportedRange.
                    if (AutocorrectedProperties.ContainsKey("Mapping of parameters failed. The CLM table is not compatible with target device."))
                    {
                        mappingConfigurationStatus = MappingConfigurationStatus.CLMTableisNotCompatibleWithTargetDevice;
                        return null;
                    }
                    else if (AutocorrectedProperties.Count() == 1 && AutocorrectedProperties.ContainsKey("CLM table was truncated. Please check values."))
                    {

                    }
                    else
                    {
                        mappingConfigurationStatus = MappingConfigurationStatus.OutOfSupportedRange;
                        return null;
                    }
                }
                #endregion CheckForCopyForAutoCorrectedValues

                // Reached only after every step returned None or Success and no correction other
                // than a lone truncation entry was recorded.
                mappingConfigurationStatus = MappingConfigurationStatus.Success;
                return targetECGDescription;
            }
            else
            {
                mappingConfigurationStatus = MappingConfigurationStatus.MapConfigurationIsFailed;
                return null;
            }
        }
        /// <summary>
        /// added new method ManipulateOPMode for AE2-5150
        /// Manipulate the OP mode, if source OP mode is 0, target OP mode is 200 and target doesn't support 0, then set the source OP mode to 200.
        /// </summary>
        /// <param name="clonedSourceECGDescription"></param>
        /// <param name="targetECGDescription"></param>
        /// <returns></returns>
        private ECGDescription ManipulateOPMode(ECGDescription clonedSourceECGDescription, ECGDescription targetECGDescription)
        {
            // Both descriptions must have DaliProperties; a null there throws, and the catch in
            // MapLuminaireConfigurationProgrammingParameters turns that into
            // MapConfigurationIsFailed.
            MPCProperty opMode = clonedSourceECGDescription.DaliProperties.PropertyList.FirstOrDefault(x => x.PgmName == "OperatingMode");

            MPCProperty opModeTarget = targetECGDescription.DaliProperties.PropertyList.FirstOrDefault(x => x.PgmName == "OperatingMode");
            // The target's supported modes come back as strings, which is why the check below
            // looks for "0".
            List<string> targetOPModeList = targetECGDescription.GetOperatingModeList();

            if (opMode != null)
            {
                // Example: source OperatingMode set to 0, target set to 200, and a target mode
                // list holding only "200" make the source value 200; if the list is null or
                // contains "0", the source keeps 0.
                int? source = (int?)(opMode.Format.EnumValues.SetValue);
                if (source == 0 && opModeTarget != null)
                {
                    int? target = (int?)(opModeTarget.Format.EnumValues.SetValue);
                    if (target == 200)
                    {
                        if (targetOPModeList != null && !targetOPModeList.Contains("0"))
                        {
                            // change the set value of source
                            opMode.Format.EnumValues.SetValue = 200;
                        }
                    }
                }
            }
            // Returns the same object it received, edited in place.
            return clonedSourceECGDescription;
        }


        /// <summary>
        /// Acts only on a target whose MetaData GTIN equals the constant below and whose
        /// OperatingMode is set to 200; any other target is returned unchanged.
        /// </summary>
        private ECGDescription ManipulateOPModeSetting(ECGDescription targetECGDescription)
        {
            if (targetECGDescription.MetaData != null && targetECGDescription.MetaData.GTIN == 4062172061766)
            {
                MPCProperty opModeTarget = targetECGDescription.DaliProperties.PropertyList.FirstOrDefault(x => x.PgmName == "OperatingMode");
                if (opModeTarget != null)
                {
                    int? target = (int?)(opModeTarget.Format.EnumValues.SetValue);
                    if (target == 200)
                    {
                        // Takes the first mode defined for "200"; each setting in it other than
                        // OperatingMode itself is written into every subdevice property whose
                        // PgmName equals the setting's Ref. Example: a setting with Ref X and
                        // Value 5 sets ScaleValues[0].SetValue to 5 on every property named X, in
                        // all subdevices that have one.
                        List<MPCMode> opModeSettingValues = targetECGDescription.GetOperatingModeSetting(200.ToString());
                        if (opModeSettingValues != null)
                        {
                            MPCMode opModeSetting = opModeSettingValues.FirstOrDefault();
                            if (opModeSetting != null)
                            {
                                foreach (MPCModeSetting modeSettings in opModeSetting.Settings)
                                {
                                    if (modeSettings.Ref != "OperatingMode")
                                    {
                                        foreach (SubDevice subdevice in targetECGDescription.SubDevices)
                                        {
                                            MPCProperty mpc = subdevice.PropertyList.FirstOrDefault(x => x.PgmName == modeSettings.Ref);
                                            if (mpc != null)
                                            {
                                                // Requires a matching property to have at least one
                                                // scale value; otherwise the index throws.
                                                mpc.Format.ScaleValues[0].SetValue = modeSettings.Value;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // Returns the same object it received, edited in place.
            return targetECGDescription;
        }

        /// <summary>
        /// Carries OTConfig-2 values into an OTConfig-3 target and rejects the opposite direction;
        /// the status stays None when neither case applies.
        /// </summary>
        private ECGDescription MapOTConfig2ToOTConfig3Subdevice(ECGDescription sourceECGDescription, ECGDescription targetECGDescription, out MappingConfigurationStatus otConfig3SubdeviceMappingStatus)
        {
            otConfig3SubdeviceMappingStatus = MappingConfigurationStatus.None;


            SubDevice sourceOtConfig2SubDevice = sourceECGDescription.SubDevices.FirstOrDefault(x => x.PgmName == "OTConfig-2");
            SubDevice destnOtConfig3SubDevice = targetECGDescription.SubDevices.FirstOrDefault(x => x.PgmName == "OTConfig-3");

            // A programming-enabled OTConfig-3 in the source cannot go to a target that has
            // OTConfig-2, giving HigherVersionToLowerVersionNotSupported. If the key is new, it is
            // added and null is returned; if it is already recorded, the target is returned, but
            // the status still makes MapECGParameters abort.
            if (sourceECGDescription.SubDevices.Any(x => x.PgmName == "OTConfig-3"))
            {
                if (sourceECGDescription.SubDevices.FirstOrDefault(x => x.PgmName == "OTConfig-3").Programming)
                {
                    if (targetECGDescription.SubDevices.Any(x => x.PgmName == "OTConfig-2"))
                    {
                        otConfig3SubdeviceMappingStatus = MappingConfigurationStatus.HigherVersionToLowerVersionNotSupported;
                        if (!AutocorrectedProperties.ContainsKey("OTConfig-3"))
                        {
                            AutocorrectedProperties.Add("OTConfig-3", "OTConfig-3");
                            return null;
                        }
                        return targetECGDescription;
                    }
                }
            }

            if (sourceOtConfig2SubDevice != null && destnOtConfig3SubDevice != null)
            {
                // The target's OTConfig-3 takes over the source OTConfig-2 programming flag, so a
                // disabled source also disables the target subdevice.
                destnOtConfig3SubDevice.Programming = sourceOtConfig2SubDevice.Programming;
                if (sourceOtConfig2SubDevice.Programming)
                {
                    IOTConfig otconfig24DIM = new MPCOTConfig24DIM();
                    IOTConfig otconfig34DIM = new MPCOTConfig34DIM();

                    // The public properties of MPCOTConfig24DIM, read by reflection, are passed to
                    // MapSourceAndTargetProperties together with both name objects.
                    List<PropertyInfo> nameDirectoryProperyList = otconfig24DIM.GetType().GetProperties().ToList();

                    if (sourceOtConfig2SubDevice != null && destnOtConfig3SubDevice != null)
                    {
                        otConfig3SubdeviceMappingStatus = MapSourceAndTargetProperties(targetECGDescription, sourceECGDescription, otconfig24DIM, otconfig34DIM, nameDirectoryProperyList, sourceOtConfig2SubDevice, destnOtConfig3SubDevice, "OTConfig-3", true);

                        // Any result other than Success, None included, records OTConfig-2 and
                        // returns null.
                        if (otConfig3SubdeviceMappingStatus != MappingConfigurationStatus.Success)
                        {
                            if (!AutocorrectedProperties.ContainsKey("OTConfig-2"))
                            {
                                AutocorrectedProperties.Add("OTConfig-2", "OTConfig-2");
                            }
                            return null;
                        }
                    }
                }
            }
            // Reached when no OTConfig case applied or the mapping succeeded, so the status is
            // None or Success.
            return targetECGDescription;
        }

        /// <summary>
        /// Check if the source configuration is compatible with the target configuration 
        /// </summary>
        /// <param name="sourceECGDescription"></param>
        /// <param name="targetECGDescription"></param>
        /// <returns></returns>
        private bool CheckIfDALIConfigMPCIsCompatibleWithTargetConfiguration(ECGDescription sourceECGDescription, ECGDescription targetECGDescription, out MappingConfigurationStatus daliConfigSubdeviceMappingStatus)
        {
            // Rejects a programming-enabled GFM-1 in the source when the target has D2D-0 or
            // GFM-0, with HigherGenerationToLowerGenerationNotSupported. False is returned only
            // when the GFM-1 key is newly added; if it is already recorded, the method returns
            // true and leaves that status set, and MapECGParameters acts only on the boolean.
            daliConfigSubdeviceMappingStatus = MappingConfigurationStatus.None;
            if (sourceECGDescription.SubDevices.Any(x => x.PgmName == "GFM-1") &&
            sourceECGDescription.SubDevices.FirstOrDefault(x => x.PgmName == "GFM-1").Programming)
            {
                if (targetECGDescription.SubDevices.Any(x => x.PgmName == "D2D-0") || targetECGDescription.SubDevices.Any(x => x.PgmName == "GFM-0"))
                {
                    daliConfigSubdeviceMappingStatus = MappingConfigurationStatus.HigherGenerationToLowerGenerationNotSupported;
                    if (!AutocorrectedProperties.ContainsKey("GFM-1"))
                    {
                        AutocorrectedProperties.Add("GFM-1", "GFM-1");
                        return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Check If LE_DSet version matches for source and target PWM subdevice
        /// </summary>
        /// <param name="sourceECGDescription"></param>
        /// <param name="targetECGDescription"></param>
        /// <param name="pwmConfigSubdeviceMappingStatus"></param>
        /// <returns></returns>
        private bool CheckIfSourcenAndTargetLeDsetversionMatchesForPwmSubdevice(ECGDescription sourceECGDescription, ECGDescription targetECGDescription, out MappingConfigurationStatus pwmConfigSubdeviceMappingStatus)
        {
            // Passes unless source and target both have PwmConfig-0 enabled for programming; in
            // that case their MetaData LEDSetVersion values must be equal, otherwise the result is
            // LedVersionMisMatch and false. MetaData is read only in that case.
            SubDevice targetPwmConfig0SubDevice = targetECGDescription.SubDevices.FirstOrDefault(x => x.PgmName == "PwmConfig-0");
            SubDevice sourcePwmConfig0SubDevice = sourceECGDescription.SubDevices.FirstOrDefault(x => x.PgmName == "PwmConfig-0");
            if (targetPwmConfig0SubDevice != null && sourcePwmConfig0SubDevice != null)
            {
                if (targetPwmConfig0SubDevice.Programming && sourcePwmConfig0SubDevice.Programming)
                {
                    if (targetECGDescription.MetaData.LEDSetVersion != sourceECGDescription.MetaData.LEDSetVersion)
                    {
                        pwmConfigSubdeviceMappingStatus = MappingConfigurationStatus.LedVersionMisMatch;
                        return false;
                    }
                }
            }
            pwmConfigSubdeviceMappingStatus = MappingConfigurationStatus.None;
            return true;
        }
    }
}
