/*
 * Copies chosen subdevice and DALI settings from a source ECG description into a target
 * description, changing the target in place and returning it. Copy walks a list of subdevice
 * names. DALIProperty and OperatingMode entries copy DALI property values. TDiCorridor-0, D2D-0,
 * GFM-0 and OTConfig-0 are redirected to differently numbered subdevices in the target through
 * mapping helpers. Every other entry copies properties between subdevices that share a name. Each
 * Copy call resets the shared AutocorrectedProperties and DaliProperties state, and
 * MapOTConfig1ToGFMSubDeviceMPCProperties adds to it. CopyCompatibleParameters pairs subdevices
 * through a separately filled dictionary instead of Copy's list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Syrovio.Tuner4TRONIC.DataModel;
using static Syrovio.Tuner4TRONIC.DataModel.MPCDefinitionConstants;

namespace Syrovio.Tuner4TRONIC.BL
{
    /// <summary>
    /// Copy Features BL
    /// </summary>
    public partial class CopyFeaturesBL
    {
        #region public functions
        /// <summary>
        /// To Copy Selected(Francashise) featurs from Source ECGD to target File ECGD..
        /// </summary>
        /// <param name="subdevicesToBeCopied"></param>
        /// <param name="selectedECGSource"></param>
        /// <param name="targetECGDescription"></param>
        /// <param name="isFamilyProgramming">Property to determine whether to validate against family table values</param>
        /// <returns></returns>
        public ECGDescription Copy(IEnumerable<string> subdevicesToBeCopied, ECGDescription selectedECGSource, ECGDescription targetECGDescription, bool isFamilyProgramming = false)
        {
            // The incoming list is replaced by the result of
            // SubDevicesToBeCopiedBasedOnTheSelectedFeature before anything else. Every later
            // step, including the stored field, works on that adjusted list rather than on the
            // caller's list.
            subdevicesToBeCopied = SubDevicesToBeCopiedBasedOnTheSelectedFeature(subdevicesToBeCopied, selectedECGSource, targetECGDescription);
            // Both collections are recreated on every call, so autocorrections and DALI state from
            // an earlier copy do not carry over. Helpers called below add entries to
            // AutocorrectedProperties.
            AutocorrectedProperties = new Dictionary<string, string>();
            DaliProperties = new DaliProperties();
            // The adjusted list stays on the instance after this call returns.
            subdevicesSelectedToBeCopied = subdevicesToBeCopied;
            // If the list, the source or the target is null, nothing is copied and the target is
            // returned exactly as passed, even if it is null.
            if (subdevicesToBeCopied != null && selectedECGSource != null && targetECGDescription != null)
            {
                foreach (string subdevice in subdevicesToBeCopied)
                {
                    // DALI properties belong to the description itself rather than to a subdevice,
                    // so they take their own path. The DALI paths pass true to Copy, while the
                    // same-name subdevice path below passes false.
                    if (subdevice == "DALIProperty")
                    {
                        // Copying happens only when the target has at least one DALI property. An
                        // empty target list skips the whole entry, including the DALI clear
                        // address.
                        if (targetECGDescription.DaliProperties != null && targetECGDescription.DaliProperties.PropertyList != null && targetECGDescription.DaliProperties.PropertyList.Count > 0)
                        {
                            Copy(targetECGDescription.DaliProperties.PropertyList, selectedECGSource.DaliProperties.PropertyList, subdevice, targetECGDescription, true, selectedECGSource, isFamilyProgramming);
                            if (targetECGDescription.MetaData != null && selectedECGSource.MetaData != null)
                            {
                                // The DALI clear address is carried over only when both
                                // descriptions have metadata.
                                targetECGDescription.MetaData.DALIClearAddress = selectedECGSource.MetaData.DALIClearAddress;
                            }
                        }
                    }
                    else if (subdevice == "OperatingMode")
                    {
                        if (targetECGDescription.OperatingModes != null && selectedECGSource.OperatingModes != null)
                        {
                            // Only the first source feature whose SubDevicePgmName is
                            // OperatingMode is used. It is read as a FeatureDimmingMode to get the
                            // mode that was selected.
                            FeatureBase feature = selectedECGSource.Features.Where(x => x.SubDevicePgmName == "OperatingMode").FirstOrDefault();
                            PropertyBase<string> selectedOperatingModeInSource = null;
                            if (feature != null)
                            {
                                selectedOperatingModeInSource = ((FeatureDimmingMode)feature).SelectedDimmingMode;
                            }

                            if (selectedOperatingModeInSource != null)
                            {
                                string operatingmode = selectedOperatingModeInSource.Value;
                                if (selectedECGSource.OperatingModes.OperatingModesList != null)
                                {
                                    // The settings of every source operating mode whose name
                                    // equals the selected mode are flattened into one list. Each
                                    // setting's Ref names a DALI property by its PgmName.
                                    foreach (MPCModeSetting property in selectedECGSource.OperatingModes.OperatingModesList.Where(x => x.Name == operatingmode).SelectMany(y => y.Settings).ToList())
                                    {
                                        // Settings whose Ref has no matching target DALI property
                                        // are skipped. For a match, only the set values are copied
                                        // between the same-named source and target properties, not
                                        // the whole DALI list.
                                        if (targetECGDescription.DaliProperties != null && targetECGDescription.DaliProperties.PropertyList != null && targetECGDescription.DaliProperties.PropertyList.Any(x => x.PgmName == property.Ref))
                                        {
                                            MPCProperty targetMPCProperty = targetECGDescription.DaliProperties.PropertyList.FirstOrDefault(x => x.PgmName == property.Ref);
                                            MPCProperty sourceMPCProperty = selectedECGSource.DaliProperties.PropertyList.FirstOrDefault(x => x.PgmName == property.Ref);
                                            CopyRequiredSetValues(targetMPCProperty, sourceMPCProperty, subdevice, targetECGDescription, selectedECGSource, isFamilyProgramming);
                                        }
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        // When the target has the TDiCorridor-1 feature and the source has
                        // TDiCorridor-0, the corridor is converted instead of copied by name. If
                        // either condition fails, the entry falls through to the generic copy
                        // below.
                        if (subdevice == "TDiCorridor-0" && targetECGDescription.Features != null)
                        {
                            if (targetECGDescription.Features.Any(x => x.PgmName == "TDiCorridor-1") && selectedECGSource.Features != null)
                            {
                                if (selectedECGSource.Features.Any(x => x.PgmName == "TDiCorridor-0"))
                                {
                                    MappingConfigurationStatus tunabilityMPCMappingConfigStatus;

                                    ECGDescription selectedECGDescription;

                                    //Convert the selected subdevice TD0 Corridor(Source) to TD1 Cooridor (Target file(TD only) and select the result Operating Mode which we got to create a file
                                    CopyTD0SubdeviceToTD1Subdevice(selectedECGSource, targetECGDescription, out string tunabilityOperatingModePgmName, out string tunabilityCorridorPgmName, out tunabilityMPCMappingConfigStatus, out selectedECGDescription, false);

                                    //Show the Notification that the Source file not supported in TD1 is not supported.
                                    if (tunabilityMPCMappingConfigStatus == MappingConfigurationStatus.OperatingModeNotSupportedInTarget)
                                    {
                                        // This exception ends the whole copy. Entries handled
                                        // earlier in the loop have already changed the target and
                                        // stay applied.
                                        throw new ApplicationException("Error in Source File !");
                                    }

                                    // The converted description and the operating mode and
                                    // corridor names returned by the conversion set the operating
                                    // mode. The continue skips the same-name copy for this entry.
                                    UpdateTheOperatingModeBasedOnSourceConfiguration(subdevice, selectedECGDescription, out MPCProperty selectedMPCProperty, tunabilityOperatingModePgmName, tunabilityCorridorPgmName);
                                    continue;
                                }
                            }
                        }

                        // A source D2D-0 is mapped onto the target's GFM-1 subdevice. The public
                        // properties of a new MPCDimToDark are collected by reflection and passed
                        // to MapSourceAndTargetProperties together with a new MPCDALIConfig.
                        if (subdevice == "D2D-0" && targetECGDescription != null && targetECGDescription.SubDevices != null)
                        {
                            if (targetECGDescription.SubDevices.Any(x => x.PgmName == "GFM-1"))
                            {
                                IDimToDark MPCTempSubdevice = new MPCDimToDark();
                                MPCDALIConfig dataContainerSubdeviceProperties = new MPCDALIConfig();
                                List<System.Reflection.PropertyInfo> propertyCollection = MPCTempSubdevice.GetType().GetProperties().ToList();
                                SubDevice sourceSubDevice = selectedECGSource.SubDevices.FirstOrDefault(x => x.PgmName == "D2D-0");
                                SubDevice targetSubDevice = targetECGDescription.SubDevices.FirstOrDefault(x => x.PgmName == "GFM-1");
                                // If either subdevice is missing, the entry is dropped and does
                                // not fall back to the generic copy.
                                if (sourceSubDevice == null || targetSubDevice == null)
                                {
                                    continue;
                                }

                                MapSourceAndTargetProperties(targetECGDescription, selectedECGSource, MPCTempSubdevice, dataContainerSubdeviceProperties, propertyCollection, sourceSubDevice, targetSubDevice, "GFM-1", isFamilyProgramming);
                                continue;
                            }
                        }

                        // Same mapping as the D2D-0 case, but with the properties of
                        // MPCGeneralFeaturesModule, so GFM-0 values are written into GFM-1.
                        if (subdevice == "GFM-0" && targetECGDescription != null && targetECGDescription.SubDevices != null)
                        {
                            if (targetECGDescription.SubDevices.Any(x => x.PgmName == "GFM-1"))
                            {
                                IGeneralFeatureModuleInterface MPCTempSubdevice = new MPCGeneralFeaturesModule();
                                MPCDALIConfig dataContainerSubdeviceProperties = new MPCDALIConfig();
                                List<System.Reflection.PropertyInfo> propertyCollection = MPCTempSubdevice.GetType().GetProperties().ToList();
                                SubDevice sourceSubDevice = selectedECGSource.SubDevices.FirstOrDefault(x => x.PgmName == "GFM-0");
                                SubDevice targetSubDevice = targetECGDescription.SubDevices.FirstOrDefault(x => x.PgmName == "GFM-1");
                                if (sourceSubDevice == null || targetSubDevice == null)
                                {
                                    continue;
                                }

                                MapSourceAndTargetProperties(targetECGDescription, selectedECGSource, MPCTempSubdevice, dataContainerSubdeviceProperties, propertyCollection, sourceSubDevice, targetSubDevice, "GFM-1", isFamilyProgramming);
                                continue;
                            }
                        }

                        if (subdevice == "OTConfig-0")
                        {
                            // A target with either OTConfig-1 or OTConfig-2 routes OTConfig-0
                            // through the mapping helper. The status that helper returns is not
                            // checked here.
                            if ((targetECGDescription != null && targetECGDescription.SubDevices != null && targetECGDescription.SubDevices.Any(x => x.PgmName == "OTConfig-1"))
                                || (targetECGDescription != null && targetECGDescription.SubDevices != null && targetECGDescription.SubDevices.Any(x => x.PgmName == "OTConfig-2")))
                            {
                                MappingConfigurationStatus MPCMappingConfigStatus;
                                MapOTConfig0SubDeviceToPWD1AndOTConfig1Subdevice(selectedECGSource, targetECGDescription, out MPCMappingConfigStatus);
                                continue;
                            }
                        }

                        // Family programming skips this check. For any other copy, a source TW LED
                        // module that fails IsTWCopyIsAllowed throws and stops the copy.
                        if (subdevice == "TWA-0" && !isFamilyProgramming)
                        {
                            if (!IsTWCopyIsAllowed(selectedECGSource))
                            {
                                throw new Common.CustomException.UnsupportedTWCopyException("Copy Failed!!LED Module cannot be copied.Please import the LED Module.");
                            }
                        }

                        // Generic path: the first source subdevice and the first target subdevice
                        // with this PgmName are paired.
                        SubDevice sourceSubDeviceProperties = selectedECGSource.SubDevices.Where(x => x.PgmName == subdevice).FirstOrDefault();
                        SubDevice subDeviceToBeCompared = targetECGDescription.SubDevices.Where(x => x.PgmName == subdevice).FirstOrDefault();
                        // Copying needs a target subdevice with at least one property and a source
                        // subdevice with at least one property. Otherwise this entry copies
                        // nothing here.
                        if (subDeviceToBeCompared != null && subDeviceToBeCompared.PropertyList.Count > 0 && sourceSubDeviceProperties != null && sourceSubDeviceProperties.PropertyList.Any())
                        {
                            if (sourceSubDeviceProperties.PgmName == "OTConfig-1")
                            {
                                // This can remove a property from the source description's own
                                // subdevice, not from a copy of it.
                                UpdateTheSourcePropertyListToBeCopied(sourceSubDeviceProperties, subDeviceToBeCompared);
                            }

                            Copy(subDeviceToBeCompared.PropertyList, sourceSubDeviceProperties.PropertyList, subdevice, targetECGDescription, false, selectedECGSource, isFamilyProgramming);
                        }

                        // Astro-0 and LANVIDOR copy the DALI properties as well; here neither DALI
                        // property list is checked for null.
                        if (subdevice == "Astro-0" || subdevice == "LANVIDOR")
                        {
                            if (targetECGDescription.DaliProperties.PropertyList.Count > 0 && selectedECGSource.DaliProperties.PropertyList.Count > 0)
                            {
                                Copy(targetECGDescription.DaliProperties.PropertyList, selectedECGSource.DaliProperties.PropertyList, subdevice, targetECGDescription, true, selectedECGSource, isFamilyProgramming);
                            }
                        }
                    }
                }

                // Contains matches a substring, so any entry with TWA-0 anywhere in its name
                // triggers copying of the LED module data after the loop. This also happens when
                // family programming skipped the TW check.
                if (subdevicesToBeCopied.Any(x => x.Contains("TWA-0")))
                {
                    CopyLEDModuleData(selectedECGSource, targetECGDescription);
                }
            }

            // The same target instance that was passed in is returned, after being changed in
            // place.
            return targetECGDescription;
        }

        /// <summary>
        /// Returns true when there is no source, no TW LED module, or the module type is CUSTOM.
        /// Otherwise the module must match an entry in TWLEDModuleBL's list by ID, name and type,
        /// and no match gives false. A match still gives false when the source module's
        /// IsCustomType flag is set and its parameter values differ from the listed module's
        /// properties.
        /// </summary>
        private bool IsTWCopyIsAllowed(ECGDescription sourceECGDescription)
        {
            if (sourceECGDescription != null && sourceECGDescription.TWLEDModule != null && sourceECGDescription.TWLEDModule.LEDModuleType != TWLEDModuleType.CUSTOM)
            {
                if (!TWLEDModuleBL.Instance.LEDModuleList.Any(x => x.LEDModuleID == sourceECGDescription.TWLEDModule.LEDModuleID && x.LEDModuleName == sourceECGDescription.TWLEDModule.LEDModuleName && x.LEDModuleType == sourceECGDescription.TWLEDModule.LEDModuleType))
                {
                    return false;
                }
                else
                {
                    TWLEDModule moduleValue = TWLEDModuleBL.Instance.LEDModuleList.FirstOrDefault(x => x.LEDModuleID == sourceECGDescription.TWLEDModule.LEDModuleID && x.LEDModuleName == sourceECGDescription.TWLEDModule.LEDModuleName && x.LEDModuleType == sourceECGDescription.TWLEDModule.LEDModuleType);
                    if (sourceECGDescription.TWLEDModule.IsCustomType && TWLEDModuleBL.Instance.IsParameterValuesInLEDModuleFolderDifferentFromConfigurationValues(moduleValue.LEDModuleProperties, sourceECGDescription.TWLEDModule.LEDModuleProperties) == true)
                    {
                        return false;
                    }
                }
            }

            return true;
        }
        /// <summary>
        /// Update the SourcePropertyList to be Copied
        /// </summary>
        /// <param name="sourceSubDevice">Source SubDeviceSet</param>
        /// <param name="targetSubDevice">Target SubDevice Set</param>
        private static void UpdateTheSourcePropertyListToBeCopied(SubDevice sourceSubDevice, SubDevice targetSubDevice)
        {
            // This instance is used here only for the program name of the CSM soft-switch-off
            // property.
            IOTConfig MPCTempSubdevice = new MPCOTConfig4DIM();
            // Pruning happens when either side cannot be set, meaning that side has the property
            // with a fixed single-value range.
            if (!IsMPCPropertySettable(sourceSubDevice, MPCTempSubdevice) || !IsMPCPropertySettable(targetSubDevice, MPCTempSubdevice))
            {
                //Remove Soft-Switch-OFF Time Mpc property in source subdevice Set to avoid setting Soft-Switch-OFF Time twice
                //in device when CSM Soft-Swtich-OFF Time is disabled for the selected operating mode - This is to avoid soft switch off time to be
                //copied twice other wise we will get -> Multiple selection exception
                sourceSubDevice.PropertyList.Remove(sourceSubDevice.PropertyList.FirstOrDefault(x => x.PgmName == MPCTempSubdevice.CsmSoftSwitchOff));
            }
        }

        /// <summary>
        /// Checks whether MPCProperty is settable for SubDevice
        /// </summary>
        /// <param name="subDevice"></param>
        /// <param name="ssoPgmName"></param>
        /// <returns></returns>
        private static bool IsMPCPropertySettable(SubDevice subDevice, IOTConfig ssoPgmName)
        {
            // A subdevice without the property counts as settable. When it is present, the
            // property is fetched through MPCPropertyMapper and its scale is checked. For example,
            // Min 5 and Max 5 allow only one value, so false is returned, while Min 0 and Max 10
            // return true.
            if (subDevice.PropertyList.FirstOrDefault(x => x.PgmName == ssoPgmName.CsmSoftSwitchOff) != null)
            {
                MPCProperty sourceProperty = MPCPropertyMapper.GetProperty(subDevice, ssoPgmName.CsmSoftSwitchOff);
                if (sourceProperty.Format.Scale.Min == sourceProperty.Format.Scale.Max)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// To Copy Selected(Copy Compatible) featurs from Source ECGD to target File ECGD..
        /// </summary>
        /// <param name="selectedECGSource"></param>
        /// <param name="targetECGDescription"></param>
        /// <returns></returns>
        public ECGDescription CopyCompatibleParameters(ECGDescription selectedECGSource, ECGDescription targetECGDescription)
        {
            // This method reads compatibleSubdevicesSelectedToBeCopied but does not fill it, so
            // nothing is copied while the dictionary is null. Each key is a target subdevice
            // PgmName and its value is the source subdevice PgmName to copy from, which lets
            // differently named subdevices be paired.
            if (compatibleSubdevicesSelectedToBeCopied != null && selectedECGSource != null && targetECGDescription != null)
            {
                foreach (var subdevice in compatibleSubdevicesSelectedToBeCopied.Keys)
                {
                    SubDevice sourceSubDeviceProperties = selectedECGSource.SubDevices.Where(x => x.PgmName == compatibleSubdevicesSelectedToBeCopied[subdevice]).FirstOrDefault();
                    SubDevice selectedSubDevice = targetECGDescription.SubDevices.Where(x => x.PgmName == subdevice).FirstOrDefault();
                    // Copies only when the target subdevice exists and has properties. Family
                    // programming is always passed as false here.
                    if (selectedSubDevice != null && selectedSubDevice.PropertyList.Count > 0)
                    {
                        Copy(selectedSubDevice.PropertyList, sourceSubDeviceProperties.PropertyList, subdevice, targetECGDescription, false, selectedECGSource, false);
                    }
                }
            }

            return targetECGDescription;
        }

        /// <summary>
        /// To Copy GFM Configuration values from OTconfig subdevice created.
        /// </summary>
        /// <param name="sourceECGDescription"></param>
        /// <param name="targetECGDescription"></param>
        /// <param name="mapConfigurationStatus"></param>
        /// <param name="gfmMPCProperties"></param>
        /// <param name="otconfigSubDeviceProperties"></param>
        /// <returns></returns>
        protected MappingConfigurationStatus MapOTConfig1ToGFMSubDeviceMPCProperties(ECGDescription sourceECGDescription, ECGDescription targetECGDescription,
                                                                 MappingConfigurationStatus mapConfigurationStatus, IGeneralFeatureModuleInterface gfmMPCProperties, IOTConfig otconfigSubDeviceProperties)
        {
            // The source soft-switch-off property comes from the OTConfig subdevice named by
            // otconfigSubDeviceProperties. The target SSO mode time property comes from the GFM
            // subdevice. Each lookup takes the first subdevice with that name.
            MPCProperty ssoEnableProperty = sourceECGDescription.SubDevices.FirstOrDefault(x => x.PgmName == otconfigSubDeviceProperties.Subdevicename).PropertyList.FirstOrDefault(y => y.PgmName == otconfigSubDeviceProperties.CsmSoftSwitchOff);
            MPCProperty SsoTimeProperty = targetECGDescription.SubDevices.FirstOrDefault(x => x.PgmName == gfmMPCProperties.PropSubDevicePgmName).PropertyList.FirstOrDefault(y => y.PgmName == gfmMPCProperties.PropSSOModeTime);
            // If either property or the target GFM subdevice is missing, the incoming status is
            // returned unchanged.
            if (ssoEnableProperty != null && SsoTimeProperty != null)
            {
                bool isValueInTargetRange;
                SubDevice subDevice = targetECGDescription.SubDevices.FirstOrDefault(x => x.PgmName == gfmMPCProperties.PropSubDevicePgmName);
                if (subDevice != null)
                {
                    // ValidateSetValueToBeCopied reports whether the source value fits the target
                    // property. Only when it fits are the enable value, the allowed value based on
                    // operating mode and the set values written, in that order.
                    ValidateSetValueToBeCopied(subDevice, SsoTimeProperty, ssoEnableProperty, gfmMPCProperties.PropSubDevicePgmName, out isValueInTargetRange);
                    if (isValueInTargetRange)
                    {
                        SetSoftSwitchOffEnablePropertyValue(ssoEnableProperty, subDevice, gfmMPCProperties);
                        SetSoftSwitchOffAllowedValueBasedOnOperatingMode(sourceECGDescription, targetECGDescription, gfmMPCProperties);
                        // The last argument, which Copy uses for isFamilyProgramming, is fixed to
                        // true here.
                        CopyRequiredSetValues(SsoTimeProperty, ssoEnableProperty, gfmMPCProperties.PropSubDevicePgmName, targetECGDescription, sourceECGDescription, true);
                        mapConfigurationStatus = MappingConfigurationStatus.Success;
                    }
                    else
                    {
                        // The key is the soft-switch-off program name and the value is the
                        // OTConfig subdevice name. The check stops a repeated mapping from adding
                        // a duplicate key.
                        if (!AutocorrectedProperties.ContainsKey(otconfigSubDeviceProperties.CsmSoftSwitchOff))
                        {
                            AutocorrectedProperties.Add(otconfigSubDeviceProperties.CsmSoftSwitchOff, otconfigSubDeviceProperties.Subdevicename);
                        }

                        // A value outside the target range is recorded as autocorrected and ends
                        // the mapping as OutOfSupportedRange.
                        mapConfigurationStatus = MappingConfigurationStatus.OutOfSupportedRange;
                    }
                }
            }

            // Success or OutOfSupportedRange is returned only after a validation ran. In every
            // other case the status passed in is returned.
            return mapConfigurationStatus;
        }
        #endregion
    }
}
