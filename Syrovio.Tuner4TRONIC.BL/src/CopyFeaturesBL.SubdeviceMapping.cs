/*
 * Copies feature settings between two ECG descriptions at the subdevice level, moving values from
 * a source device's subdevices onto the matching subdevices of a target device. OT configuration
 * mapping first picks source and target subdevices by program name and rejects unsupported
 * directions or LED set mismatches. Only then does it copy individual MPC properties. Property
 * copying converts each source set value into the target's scale and either validates it or clamps
 * it to the target's limits. Whenever a value is adjusted or a copy is refused, an entry is added
 * to the shared AutocorrectedProperties dictionary, which callers read, and which
 * MapSourceAndTargetProperties also checks and rewrites during family programming.
 */
using Syrovio.Tools.Logging;
using System;
using System.Collections.Generic;
using Syrovio.Tuner4TRONIC.DataModel;
using System.Linq;
using Syrovio.Tuner4TRONIC.Common;
using System.Reflection;
using static Syrovio.Tuner4TRONIC.DataModel.MPCDefinitionConstants;
using System.Data;

namespace Syrovio.Tuner4TRONIC.BL
{
    /// <summary>
    /// Copy Features Class
    /// </summary>
    public partial class CopyFeaturesBL
    {
        /// <summary>
        /// Maps the ot configuration0 sub device to pwd1 and ot configuration1sub device.
        /// </summary>
        /// <param name="sourceECGDescription">The source ECG description.</param>
        /// <param name="targetECGDescription">The target ECG description.</param>
        /// <returns>returns a EcgDesciption object</returns>
        protected ECGDescription MapOTConfig0SubDeviceToPWD1AndOTConfig1Subdevice(ECGDescription sourceECGDescription, ECGDescription targetECGDescription, out MappingConfigurationStatus otconfig0SubdeviceMappingStatus)
        {
            // The status starts as None and keeps that value when none of the branches below
            // apply, for example when the source has no OTConfig-0. In that case the target is
            // returned unchanged.
            otconfig0SubdeviceMappingStatus = MappingConfigurationStatus.None;
            SubDevice sourceOTConfig0SubDevice = sourceECGDescription.SubDevices.FirstOrDefault(x => x.PgmName == "OTConfig-0");

            // OTConfig-2 is the fallback target when OTConfig-1 is absent. Its name later selects
            // the 24DIM definition instead of the 4DIM one.
            SubDevice targetOTconfig1SubDevice = targetECGDescription.SubDevices.FirstOrDefault(x => x.PgmName == "OTConfig-1");
            if (targetOTconfig1SubDevice == null)
            {
                targetOTconfig1SubDevice = targetECGDescription.SubDevices.FirstOrDefault(x => x.PgmName == "OTConfig-2");
            }

            // This is a downgrade check: the source programs a newer Pwd1-1 feature, but the
            // target only offers OTConfig-0. The Pwd1-1 branch is tested before the OTConfig-1
            // branch, and both are tested before the normal mapping, so either one blocks the
            // copy.
            if (sourceECGDescription.SubDevices.Any(x => x.PgmName == "Pwd1-1") && sourceECGDescription.SubDevices.FirstOrDefault(x => x.PgmName == "Pwd1-1").Programming == true && targetECGDescription.SubDevices.Any(x => x.PgmName == "OTConfig-0"))
            {
                otconfig0SubdeviceMappingStatus = MappingConfigurationStatus.HigherVersionToLowerVersionNotSupported;
                // The null result is returned only when the key is first recorded. If "Pwd1-1" is
                // already in AutocorrectedProperties, execution falls through and returns the
                // target with the not-supported status.
                if (!AutocorrectedProperties.ContainsKey("Pwd1-1"))
                {
                    AutocorrectedProperties.Add("Pwd1-1", "Pwd1-1");
                    return null;
                }
            }
            else if (sourceECGDescription.SubDevices.Any(x => x.PgmName == "OTConfig-1") && sourceECGDescription.SubDevices.FirstOrDefault(x => x.PgmName == "OTConfig-1").Programming == true && targetECGDescription.SubDevices.Any(x => x.PgmName == "OTConfig-0"))
            {
                // This mirrors the Pwd1-1 case for a programmed source OTConfig-1 whose target has
                // only OTConfig-0. The key check governs the null return in the same way.
                otconfig0SubdeviceMappingStatus = MappingConfigurationStatus.HigherVersionToLowerVersionNotSupported;
                if (!AutocorrectedProperties.ContainsKey("OTConfig-1"))
                {
                    AutocorrectedProperties.Add("OTConfig-1", "OTConfig-1");
                    return null;
                }
            }
            else if (sourceOTConfig0SubDevice != null && targetOTconfig1SubDevice != null)
            {
                // The programming flag is copied before anything else, so the target subdevice
                // becomes enabled or disabled exactly as the source was. The check below reads
                // this copied flag.
                targetOTconfig1SubDevice.Programming = sourceOTConfig0SubDevice.Programming;
                // The source always uses the 3DIM definition. The target definition defaults to
                // 4DIM and is replaced by 24DIM only for an OTConfig-2 target.
                IOTConfig otConfig3DIM = new MPCOTConfig3DIM();
                IOTConfig otConfig4DIM = new MPCOTConfig4DIM();
                if (targetOTconfig1SubDevice.PgmName == "OTConfig-2")
                {
                    otConfig4DIM = new MPCOTConfig24DIM();
                }

                //Only check if MPC module is checked
                if (targetOTconfig1SubDevice.Programming)
                {
                    //other option to check LED version is same.
                    if (sourceECGDescription.MetaData.LEDSetVersion != targetECGDescription.MetaData.LEDSetVersion)
                    {
                        // Target defaults depend on the LED set, so when the two descriptions have
                        // different LED set versions no properties are copied and null is
                        // returned. A disabled target skips this check entirely.
                        otconfig0SubdeviceMappingStatus = MappingConfigurationStatus.LedVersionMisMatch;
                        return null;
                    }

                    // Only the fade-time and nominal-current properties are copied here; the
                    // subdevice's other properties keep their target values.
                    MapOTConfig0ToOTConfig1MPCProperties(sourceECGDescription, targetECGDescription, sourceOTConfig0SubDevice, targetOTconfig1SubDevice, otConfig3DIM, otConfig4DIM);
                }

                // Success is reported even when the target subdevice is not programmed and no
                // property was copied.
                otconfig0SubdeviceMappingStatus = MappingConfigurationStatus.Success;
            }

            return targetECGDescription;
        }

        /// <summary>
        /// Maps the ot configuration0 to ot configuration1 MPC properties.
        /// </summary>
        /// <param name="sourceOTConfig0SubDevice">The source OT config0 sub device.</param>
        /// <param name="targetOTConfig1SubDevice">The target OT config1 sub device.</param>
        protected void MapOTConfig0ToOTConfig1MPCProperties(ECGDescription sourceECGDescription, ECGDescription targetECGDescription, SubDevice sourceOTConfig0SubDevice, SubDevice targetOTConfig1SubDevice, IOTConfig otconfig3DIM, IOTConfig otconfig4DIM)
        {
            // Source names come from the LANVIDOR definition and target names from the 4DIM or 24DIM
            // one, so one logical property can be matched under different names.
            MPCProperty fadeTimeProperty = sourceOTConfig0SubDevice.PropertyList.FirstOrDefault(x => x.PgmName == otconfig3DIM.CsmCmdBit0);
            // Each property is copied only when both sides define it. A name missing on either
            // side silently skips that property.
            MPCProperty targetfadeTimeProperty = targetOTConfig1SubDevice.PropertyList.FirstOrDefault(x => x.PgmName == otconfig4DIM.CsmCmdBit0);
            if (fadeTimeProperty != null && targetfadeTimeProperty != null)
            {
                // The subdevice name passed is always "OTConfig-1", even when the target is
                // OTConfig-2. This name is what gets recorded against any autocorrection.
                CopyRequiredSetValues(targetfadeTimeProperty, fadeTimeProperty, "OTConfig-1", targetECGDescription, sourceECGDescription, true);
            }

            // Same pairing for nominal current: the source uses the 3DIM name and the target uses
            // the 4DIM or 24DIM name.
            MPCProperty nominalCurrentProperty = sourceOTConfig0SubDevice.PropertyList.FirstOrDefault(x => x.PgmName == otconfig3DIM.CsmNominalCurrent);
            MPCProperty targetNominalCurrentProperty = targetOTConfig1SubDevice.PropertyList.FirstOrDefault(x => x.PgmName == otconfig4DIM.CsmNominalCurrent);
            if (nominalCurrentProperty != null && targetNominalCurrentProperty != null)
            {
                CopyRequiredSetValues(targetNominalCurrentProperty, nominalCurrentProperty, "OTConfig-1", targetECGDescription, sourceECGDescription, true);
            }
        }

        /// <summary>
        /// Copies the MPC property.
        /// </summary>
        /// <param name="mpcPropertyTarget">The target MPC property.</param>
        /// <param name="mpcPropertySource">The source MPC property.</param>
        /// <param name="subdevice">The subdevice.</param>
        protected void CopyMPCProperty(MPCProperty mpcPropertyTarget, MPCProperty mpcPropertySource, string subdevice)
        {
            // The four branches are tried in order: target default, below target minimum, above
            // target maximum, then a plain copy of readable properties. A source set value that
            // does not parse as a double skips the first three and goes straight to the readable
            // copy. A source value equal to the target's Off string also skips the first three.
            // That comparison is by string, so "0" and "0.0" count as different.
            double value;
            // Example: a source value of "50" against a target default of "50" takes the target's
            // Default string as is. A user value equal to the default is therefore treated as
            // "unchanged" and follows the target's own default.
            if (double.TryParse(mpcPropertySource.Format.Scale.SetValue, out value) && mpcPropertyTarget.Format.Scale.Default != null && Convert.ToDouble(mpcPropertySource.Format.Scale.SetValue) == Convert.ToDouble(mpcPropertyTarget.Format.Scale.Default) && mpcPropertySource.Format.Scale.SetValue != mpcPropertyTarget.Format.Scale.Off)
            {
                // Set Values can differ as its not a mandatory field.if user has not changed set value then we have to consider default
                // Default value changes w.r.to LED Set, hence we have to consider the target default value.
                mpcPropertyTarget.Format.Scale.SetValue = mpcPropertyTarget.Format.Scale.Default;
            }
            else if (double.TryParse(mpcPropertySource.Format.Scale.SetValue, out value) && mpcPropertyTarget.Format.Scale.Min != null && Convert.ToDouble(mpcPropertySource.Format.Scale.SetValue) < Convert.ToDouble(mpcPropertyTarget.Format.Scale.Min) && mpcPropertySource.Format.Scale.SetValue != mpcPropertyTarget.Format.Scale.Off)
            {
                // Below minimum value hence make it to Min setvalue
                if (!AutocorrectedProperties.ContainsKey(mpcPropertyTarget.PgmName))
                {
                    // Only the first correction of a given target property name is recorded. The
                    // value stored is the subdevice name passed in.
                    AutocorrectedProperties.Add(mpcPropertyTarget.PgmName, subdevice);
                }

                // Example: a source value of "5" against a target minimum of "10" sets the target
                // to its Min string "10" and records the property as autocorrected.
                mpcPropertyTarget.Format.Scale.SetValue = mpcPropertyTarget.Format.Scale.Min;
            }
            else if (double.TryParse(mpcPropertySource.Format.Scale.SetValue, out value) && mpcPropertyTarget.Format.Scale.Max != null && Convert.ToDouble(mpcPropertySource.Format.Scale.SetValue) > Convert.ToDouble(mpcPropertyTarget.Format.Scale.Max) && mpcPropertySource.Format.Scale.SetValue != mpcPropertyTarget.Format.Scale.Off)
            {
                // Above Max value hence make it to Max setvalue
                if (!AutocorrectedProperties.ContainsKey(mpcPropertyTarget.PgmName))
                {
                    AutocorrectedProperties.Add(mpcPropertyTarget.PgmName, subdevice);
                }

                // Example: a source value of "120" against a target maximum of "100" sets the
                // target to its Max string "100". The Max check only runs when the value is not
                // below Min.
                mpcPropertyTarget.Format.Scale.SetValue = mpcPropertyTarget.Format.Scale.Max;
            }
            else if (mpcPropertySource.AccessType == null || mpcPropertySource.AccessType.Contains('R'))
            {
                // Properties with no access type, or whose access type contains 'R', take the
                // source value through GetMPCPropertyValue. That method reads the enum and list
                // formats, not the single Scale, and its result is turned into a string. Any other
                // access type leaves the target unchanged.
                mpcPropertyTarget.Format.Scale.SetValue = Convert.ToString(GetMPCPropertyValue(mpcPropertySource));
            }
        }

        /// <summary>
        /// Gets the value of the MPC property.
        /// </summary>
        /// <param name="mpcProperty">The MPC property.</param>
        /// <param name="instanceValue">The instance value.</param>
        /// <returns>object value</returns>
        protected dynamic GetMPCPropertyValue(MPCProperty mpcProperty, int instanceValue = 0)
        {
            // The formats are checked in a fixed order: single enum, list of enums, list of exp
            // values, list of scale values. The first one present decides the result.
            if (mpcProperty.Format.Enum != null)
            {
                return mpcProperty.Format.Enum.SetValue;
            }
            else if (mpcProperty.Format.ListOfEnumValues != null && mpcProperty.Format.ListOfEnumValues.Count() > 0)
            {
                // instanceValue indexes into the list, so a value outside the list's range throws.
                // The default of 0 takes the first instance.
                return mpcProperty.Format.ListOfEnumValues[instanceValue].SetValue;
            }
            else if (mpcProperty.Format.ListOfExpValues != null && mpcProperty.Format.ListOfExpValues.Count() > 0)
            {
                return mpcProperty.Format.ListOfExpValues[instanceValue].SetValue;
            }
            else if (mpcProperty.Format.ScaleValues != null && mpcProperty.Format.ScaleValues.Count() > 0)
            {
                return mpcProperty.Format.ScaleValues[instanceValue].SetValue;
            }

            // Null is returned when the property has none of these formats, including when all
            // lists are empty.
            return null;
        }

        /// <summary>
        /// Copies TD0 subdevice to TD1 subdevice
        /// </summary>
        /// <param name="selectedECGSource">Selected source ecg description</param>
        /// <param name="targetECGDescription">Target ecg description</param>
        /// <param name="operatingModeValue">OperatingModeSet value</param>
        /// <param name="targetTDCFEnableValue">TDCFEnable set value</param>
        /// <param name="isMappingSuccessful">Mapping status</param>
        /// <param name="targetEcgDescriptionAfterCopy">Target ecg description status</param>
        /// <param name="isFamilyProgramming">Family programming or not</param>
        protected void CopyTD0SubdeviceToTD1Subdevice(ECGDescription selectedECGSource, ECGDescription targetECGDescription, out string operatingModeValue, out string targetTDCFEnableValue, out MappingConfigurationStatus isMappingSuccessful, out ECGDescription targetEcgDescriptionAfterCopy, bool isFamilyProgramming)
        {
            // The TDCF table drives the copy. The row number selected from it for the source,
            // together with the operating mode value, is then passed to the TouchDIM corridor
            // mapping. The same operating mode and TDCFEnable values are also returned to the
            // caller through the out parameters.
            DataTable tdcfTable = ApplicationConstants.GetTheTDCFTableForCopyOperation();
            int rowNumer = GetTheRequiredDetailsForCopy(tdcfTable, out operatingModeValue, out targetTDCFEnableValue, selectedECGSource);
            targetEcgDescriptionAfterCopy = MapTouchDIMCorridor0SubdeviceToTouchDIM1Subdevice(selectedECGSource, targetECGDescription, out isMappingSuccessful, rowNumer, operatingModeValue, isFamilyProgramming);
        }

        /// <summary>
        /// Updates the operating mode based on the source configuration
        /// </summary>
        /// <param name="subdevice">Subdevice name</param>
        /// <param name="targetEcgDescriptionAfterCopy">ECG Description</param>
        /// <param name="targetOperatingModeDaliPropertyToBeCopied">target operating mode</param>
        /// <param name="operatingModeValue">Operating mode value</param>
        /// <param name="targetTDCFEnableValue">target TDCFEnable value</param>
        protected void UpdateTheOperatingModeBasedOnSourceConfiguration(string subdevice, ECGDescription targetEcgDescriptionAfterCopy, out MPCProperty targetOperatingModeDaliPropertyToBeCopied, string operatingModeValue, string targetTDCFEnableValue)
        {
            targetOperatingModeDaliPropertyToBeCopied = null;
            try
            {
                // When the operating mode value is "NA" (compared case-insensitively), or the
                // target has no operating modes, nothing is changed and the DALI property out
                // parameter stays null.
                if (targetEcgDescriptionAfterCopy.OperatingModes != null && string.Compare(operatingModeValue, "NA", true) != 0)
                {
                    if (targetEcgDescriptionAfterCopy.DaliProperties != null && targetEcgDescriptionAfterCopy.DaliProperties.PropertyList != null)
                    {
                        if (targetEcgDescriptionAfterCopy.DaliProperties.PropertyList.Any(x => x.PgmName == "OperatingMode"))
                        {
                            targetOperatingModeDaliPropertyToBeCopied = targetEcgDescriptionAfterCopy.DaliProperties.PropertyList.FirstOrDefault(x => x.PgmName == "OperatingMode");
                        }
                    }

                    // Collects every TDCFEnable property across all target subdevices. Only the
                    // first one found is updated below.
                    List<MPCProperty> tdcfubproperty = targetEcgDescriptionAfterCopy.SubDevices.SelectMany(specificSubDevice => specificSubDevice.PropertyList.Where(x => x.PgmName == "TDiCorridor-1:TDConfig-TDCFEnable"), (specificSubDevice, specificMPCProperty) => specificMPCProperty).ToList();

                    // The DALI OperatingMode property, which may be null here, is passed through
                    // SetTheOperatingModeSetValue. The property it returns replaces the out value,
                    // so the caller receives whatever that method produces.
                    targetOperatingModeDaliPropertyToBeCopied = SetTheOperatingModeSetValue(subdevice, targetOperatingModeDaliPropertyToBeCopied, operatingModeValue);

                    // Indexing the first element throws when no subdevice has a TDCFEnable
                    // property. The catch at the end then logs the error, and the GFM update below
                    // is skipped.
                    tdcfubproperty[0].Format.Scale.SetValue = targetTDCFEnableValue;

                    IGeneralFeatureModuleInterface gfmSubDeviceProperties = null;
                    SubDevice GFMSUBDevice = null;
                    if (targetEcgDescriptionAfterCopy != null && targetEcgDescriptionAfterCopy.SubDevices != null)
                    {
                        // GFM-0 takes precedence over GFM-1. Each uses a different definition
                        // class to resolve the SSO-mode-allowed property name.
                        if (targetEcgDescriptionAfterCopy.SubDevices.Any(x => x.PgmName == "GFM-0"))
                        {
                            gfmSubDeviceProperties = new MPCGeneralFeaturesModule();
                            GFMSUBDevice = targetEcgDescriptionAfterCopy.SubDevices.FirstOrDefault(x => x.PgmName == "GFM-0");
                        }
                        else if (targetEcgDescriptionAfterCopy.SubDevices.Any(x => x.PgmName == "GFM-1"))
                        {
                            gfmSubDeviceProperties = new MPCDALIConfig();
                            GFMSUBDevice = targetEcgDescriptionAfterCopy.SubDevices.FirstOrDefault(x => x.PgmName == "GFM-1");
                        }
                    }

                    if (GFMSUBDevice != null && gfmSubDeviceProperties != null)
                    {
                        // The SSO flag is only touched when the GFM's allowed property is
                        // referenced in the operating mode section.
                        if (CheckIfGFMAllowedMPCPropertyIsReferredInOperatingModeSection(targetEcgDescriptionAfterCopy, gfmSubDeviceProperties))
                        {
                            MPCProperty ssoModeAllowed = GFMSUBDevice.PropertyList.FirstOrDefault(x => x.PgmName == gfmSubDeviceProperties.PropSSOModeAllowed);
                            if (ssoModeAllowed != null && ssoModeAllowed.Format != null && ssoModeAllowed.Format.Scale != null)
                            {
                                // The SSO mode becomes allowed ("1") whenever the operating mode
                                // enum's set value is greater than zero, and disallowed ("0")
                                // otherwise. This includes the case where the operating mode
                                // property has no enum format.
                                if (targetOperatingModeDaliPropertyToBeCopied.Format != null && targetOperatingModeDaliPropertyToBeCopied.Format.EnumValues != null && targetOperatingModeDaliPropertyToBeCopied.Format.EnumValues.SetValue > 0)
                                {
                                    ssoModeAllowed.Format.Scale.SetValue = "1";
                                }
                                else
                                {
                                    ssoModeAllowed.Format.Scale.SetValue = "0";
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception in the update is logged rather than thrown, so the caller
                // continues with whatever changes had been applied before the failure.
                Tools.Logging.LogBook.Add(LogCategory.Access, LogType.Error, ex.Message);
            }
        }

        /// <summary>
        /// Maps the source and target properties.
        /// </summary>
        /// <param name="sourceSubdevicePropertiees">The source subdevice propertiees.</param>
        /// <param name="targetSubdeviceProperties">The target subdevice properties.</param>
        /// <param name="sourceProperties">The source properties.</param>
        /// <param name="sourceSubDevice">The source sub device.</param>
        /// <param name="targetSubDevice">The target sub device.</param>
        /// <returns></returns>
        protected MappingConfigurationStatus MapSourceAndTargetProperties(ECGDescription targetECGDescription, ECGDescription sourceECGDescription, object sourceSubdevicePropertiees, object targetSubdeviceProperties, List<PropertyInfo> sourceProperties, SubDevice sourceSubDevice, SubDevice targetSubDevice, string targetSubdeviceName, bool isFamilyProgramming)
        {
            // Each reflected property of the source definition object is read by name from both
            // the source and the target definition objects. Those string values are program names,
            // which lets two differently named definitions be matched by their shared member
            // names.
            foreach (PropertyInfo prop in sourceProperties)
            {
                string sourcepropertyName = GetPropValue(sourceSubdevicePropertiees, prop.Name);
                MPCProperty sourceMPCProperty = sourceSubDevice.PropertyList.FirstOrDefault(x => x.PgmName == sourcepropertyName);
                string targetPropertyName = GetPropValue(targetSubdeviceProperties, prop.Name);
                MPCProperty targetMPCProperty = targetSubDevice.PropertyList.FirstOrDefault(x => x.PgmName == targetPropertyName);
                if (sourceMPCProperty != null && targetMPCProperty != null)
                {
                    // Without family programming, the value is copied directly and any range
                    // correction is left in AutocorrectedProperties for the caller.
                    if (isFamilyProgramming == false)
                    {
                        CopyRequiredSetValues(targetMPCProperty, sourceMPCProperty, targetSubdeviceName, targetECGDescription, sourceECGDescription, isFamilyProgramming);
                    }
                    else
                    {
                        bool isNewValueSupportedInTarget;
                        // With family programming, the source value is first converted to the
                        // target scale and validated. This conversion overwrites the source
                        // property's set value when the value is supported.
                        sourceMPCProperty = ValidateSetValueToBeCopied(sourceSubDevice, targetMPCProperty, sourceMPCProperty, targetSubdeviceName, out isNewValueSupportedInTarget);
                        // Copying continues only while no autocorrection has yet been recorded. So
                        // once any entry exists, the next matched property returns
                        // OutOfSupportedRange.
                        if (isNewValueSupportedInTarget && AutocorrectedProperties.Count == 0)
                        {
                            CopyRequiredSetValues(targetMPCProperty, sourceMPCProperty, targetSubdeviceName, targetECGDescription, sourceECGDescription, isFamilyProgramming);
                            if (AutocorrectedProperties.Count > 0)
                            {
                                // Any corrections made by this copy are replaced with a single
                                // entry, keyed by the source property's program name and mapped to
                                // the source subdevice's name.
                                AutocorrectedProperties.Clear();
                                AutocorrectedProperties.Add(sourceMPCProperty.PgmName, sourceSubDevice.PgmName);
                            }
                        }
                        else
                        {
                            // The loop stops at the first unsupported or blocked property.
                            // Properties processed earlier in the list keep their copied values.
                            return MappingConfigurationStatus.OutOfSupportedRange;
                        }
                    }
                }
            }

            // Success is also returned when no property pair matched or the property list is
            // empty.
            return MappingConfigurationStatus.Success;
        }

        /// <summary>
        /// Validates the set value to be copied.
        /// </summary>
        /// <param name="sourceSubDevice">The source sub device.</param>
        /// <param name="mpcPropertyTarget">The MPC property target.</param>
        /// <param name="mpcPropertySource">The MPC property source.</param>
        /// <param name="targetSubdeviceName">Name of the target subdevice.</param>
        /// <param name="isNewValueSupportedInTarget">if set to <c>true</c> [is new value supported in target].</param>
        /// <returns>MPC possible values </returns>
        protected MPCProperty ValidateSetValueToBeCopied(SubDevice sourceSubDevice, MPCProperty mpcPropertyTarget, MPCProperty mpcPropertySource, string targetSubdeviceName, out bool isNewValueSupportedInTarget)
        {
            // Validation only runs when both properties have a Scale with a set value. Otherwise
            // the value counts as supported and the source is returned unchanged.
            isNewValueSupportedInTarget = true;
            if (mpcPropertySource.Format != null && mpcPropertyTarget.Format != null && mpcPropertySource.Format.Scale != null && mpcPropertyTarget.Format.Scale != null && mpcPropertySource.Format.Scale.SetValue != null && mpcPropertyTarget.Format.Scale.SetValue != null)
            {
                // The formula converts the source raw value to a physical value (offset plus raw
                // times multiplier), then to the target's raw steps. Example: a source with offset
                // 0, set value 20 and multiplier 0.5 gives 10; with a target offset of 0 and
                // multiplier 2, sourceNumericValue is 5.
                decimal sourceNumericValue = (Convert.ToDecimal(mpcPropertySource.Format.Scale.Offset) + Convert.ToDecimal(mpcPropertySource.Format.Scale.SetValue) * mpcPropertySource.Format.Scale.Multiplier - Convert.ToDecimal(mpcPropertyTarget.Format.Scale.Offset)) / mpcPropertyTarget.Format.Scale.Multiplier;
                // Multiplying back by the target multiplier gives the physical value minus the
                // target offset. In the example, 5 times 2 is 10, and the subdevice-specific
                // validators check that value.
                decimal currentSelectedSourceNumericValue = sourceNumericValue * mpcPropertyTarget.Format.Scale.Multiplier;

                // Only the Astro-2, TDiCorridor-1, TF-0 and GFM-0 targets have a range validator.
                // Every other target name is accepted without any check.
                if (targetSubdeviceName == "Astro-2")
                {
                    isNewValueSupportedInTarget = ValidateAstroDIMValues(mpcPropertyTarget, sourceNumericValue, currentSelectedSourceNumericValue);
                }
                else if (targetSubdeviceName == "TDiCorridor-1")
                {
                    isNewValueSupportedInTarget = ValidateTDCFValues(sourceSubDevice, mpcPropertyTarget, currentSelectedSourceNumericValue);
                }
                else if (targetSubdeviceName == "TF-0")
                {
                    isNewValueSupportedInTarget = ValidateTuningFactorValues(sourceSubDevice, mpcPropertyTarget, currentSelectedSourceNumericValue);
                }
                else if (targetSubdeviceName == "GFM-0")
                {
                    isNewValueSupportedInTarget = ValidateSoftSwitchOffValues(mpcPropertyTarget, currentSelectedSourceNumericValue);
                }

                if (isNewValueSupportedInTarget == true)
                {
                    // The source property itself is changed: its set value becomes the converted
                    // target raw value as a decimal string, for example "5". The copy that follows
                    // then transfers a value that is already in target units.
                    mpcPropertySource.Format.Scale.SetValue = sourceNumericValue.ToString();
                }
            }

            return mpcPropertySource;
        }
    }
}
