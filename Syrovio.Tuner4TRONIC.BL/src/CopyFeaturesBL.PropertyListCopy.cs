/*
 * Copies configuration values from a source device's property lists into a target device's, with
 * fixes for properties whose names, ranges or table sizes differ. Copy pairs target and source
 * properties by name and hands each pair to CopyRequiredSetValues, routes soft-switch-off
 * properties through MapOTConfig1ToGFMSubDeviceMPCProperties, and then pads or flags
 * constant-lumen tables of unequal length. For the TouchDIM corridor path,
 * GetTheRequiredDetailsForCopy picks a row from a mapping table, and
 * MapTouchDIMCorridor0SubdeviceToTouchDIM1Subdevice uses that row's combination number and
 * operating mode to gate the mapping. The remaining helpers set an enum operating mode, check
 * nominal-current compatibility and clamp thermal protection values. Several methods record in the
 * shared AutocorrectedProperties collection, keyed by property name or message with the subdevice
 * as value, any value that was changed or could not be copied.
 */
#region Using namespaces ...

using Syrovio.Tools.Logging;
using System;
using Syrovio.Tuner4TRONIC.Communication;
using Syrovio.Tuner4TRONIC.Common;
using Syrovio.Tuner4TRONIC.DataModel;
using Syrovio.Tuner4TRONIC.DAL;
using System.Linq;
using System.Collections.Generic;
using static Syrovio.Tuner4TRONIC.DataModel.MPCDefinitionConstants;
using System.Reflection;
using System.Data;

#endregion Using namespaces ...

namespace Syrovio.Tuner4TRONIC.BL
{
    /// <summary>
    /// Implementation of Copying features between devices.
    /// </summary>
    public partial class CopyFeaturesBL
    {
        /// <summary>
        /// Copy the dimming curve/Startup/Failsafe/Softswitchoff properties
        /// </summary>
        /// <param name="targetList">MPC Property List of target subdevice.</param>
        /// <param name="sourceList">MPC Property List of source subdevice.</param>
        /// <param name="targetECGDescription">Target MPC Config</param>
        /// <param name="isDaliSettingsToBeCopied">IsDaliSettingsToBeCopied</param>
        /// <param name="sourceECGDescription"> Source MPC Configuration</param>
        private void Copy(List<MPCProperty> targetList, List<MPCProperty> sourceList, string subdevice, ECGDescription targetECGDescription, bool isDaliSettingsToBeCopied, ECGDescription sourceECGDescription, bool isFamilyProgramming)
        {
            // These instances only supply the program names (PropSSOModeTime, CsmSoftSwitchOff)
            // that the loop compares against, so they are created once before the scan.
            IGeneralFeatureModuleInterface mpcGeneralFeatureInterface = new MPCGeneralFeaturesModule();

            IGeneralFeatureModuleInterface dali4TMpcInterface = new MPCDALIConfig();
            IOTConfig mpcOTConfiginterface = new MPCOTConfig4DIM();

            // Nested scan: for each target property the source list is searched in order, so the
            // cost grows with the product of both list sizes.
            for (int i = 0; i < targetList.Count; i++)
            {
                for (int j = 0; j < sourceList.Count; j++)
                {
                    ///<summary>
                    ///The Properties with matching names are directly copied.
                    /// </summary>
                    if (targetList[i].PgmName == sourceList[j].PgmName)
                    {
                        // DALI properties are built for target index i only when a target
                        // description exists and the caller asked for DALI settings, and only for
                        // properties that matched by name.
                        if (targetECGDescription != null && isDaliSettingsToBeCopied)
                        {
                            CreateDaliProperties(DaliProperties, targetECGDescription, i);
                        }

                        // The break stops at the first source property with the same name, so
                        // later source duplicates are ignored. The soft-switch-off branches below
                        // do not break, so the scan continues past them.
                        CopyRequiredSetValues(targetList[i], sourceList[j], subdevice, targetECGDescription, sourceECGDescription, isFamilyProgramming);
                        break;
                    }

                    ///<summary>
                    ///The Properties related to softswitchoff module in Genf module are mapped to OT config4DIM.
                    /// </summary>
                    else if (targetList[i].PgmName == mpcGeneralFeatureInterface.PropSSOModeTime && sourceList[j].PgmName == mpcOTConfiginterface.CsmSoftSwitchOff)
                    {
                        // The status is passed without ref or out, so Copy reads no mapping result
                        // back from this call.
                        MappingConfigurationStatus mappingConfigurationStatus = MappingConfigurationStatus.None;
                        // Passing a general-features module makes the OT config soft-switch-off
                        // values land on the general-features property names of the target.
                        IGeneralFeatureModuleInterface generalModuleFeature = new MPCGeneralFeaturesModule();
                        MapOTConfig1ToGFMSubDeviceMPCProperties(sourceECGDescription, targetECGDescription, mappingConfigurationStatus, generalModuleFeature, mpcOTConfiginterface);
                    }

                    ///<summary>
                    ///The Properties related to softswitchoff module in DALI module are mapped to OT config4DIM.
                    /// </summary>
                    else if (targetList[i].PgmName == dali4TMpcInterface.PropSSOModeTime && sourceList[j].PgmName == mpcOTConfiginterface.CsmSoftSwitchOff)
                    {
                        MappingConfigurationStatus mappingConfigurationStatus = MappingConfigurationStatus.None;
                        // Same mapping as above, but the DALI config instance makes the values
                        // land on the DALI module's property names.
                        IGeneralFeatureModuleInterface daliModuleFeature = new MPCDALIConfig();
                        MapOTConfig1ToGFMSubDeviceMPCProperties(sourceECGDescription, targetECGDescription, mappingConfigurationStatus, daliModuleFeature, mpcOTConfiginterface);
                    }
                }
            }

            // This runs after every target property has been handled by name, and only for
            // subdevices whose name contains "ConstLum". Lists of equal length need no extra
            // handling.
            if (subdevice.Contains("ConstLum"))
            {
                // The target table is longer than the source table. Writable Time5 to Time8
                // entries get "255", and writable AdjustmentLevel5 to AdjustmentLevel8 entries
                // take the source's AdjustmentLevel4 value. For example, with a 4-step source and
                // an 8-step target, all four extra levels repeat source level 4.
                if (targetList.Count > sourceList.Count)
                {
                    for (int i = 0; i < targetList.Count; i++)
                    {
                        // Matching uses Contains, so any name that includes one of these
                        // substrings qualifies.
                        if (targetList[i].PgmName.Contains("Time5") || targetList[i].PgmName.Contains("Time6") || targetList[i].PgmName.Contains("Time7") || targetList[i].PgmName.Contains("Time8"))
                        {
                            // Read-only entries keep whatever value they already had.
                            if (targetList[i].AccessType.Contains('W'))
                            {
                                CopyDefaultValues(targetList[i], "255");
                            }
                        }

                        // The index does not depend on i and gives the same result on every pass.
                        // When the source has no AdjustmentLevel4 it is -1, and the extra levels
                        // are left untouched.
                        int index = sourceList.FindIndex(x => x.PgmName.Contains("AdjustmentLevel4"));
                        if (index != -1)
                        { 
                            if (targetList[i].PgmName.Contains("AdjustmentLevel5") || targetList[i].PgmName.Contains("AdjustmentLevel6") || targetList[i].PgmName.Contains("AdjustmentLevel7") || targetList[i].PgmName.Contains("AdjustmentLevel8"))
                            {
                                if (targetList[i].AccessType.Contains('W'))
                                {
                                    CopyRequiredSetValues(targetList[i], sourceList[index], subdevice, targetECGDescription, sourceECGDescription, isFamilyProgramming);
                                }
                            }
                        }
                    }
                }
                else if (targetList.Count < sourceList.Count)
                { 
                    // The source table is longer than the target. In family programming this is
                    // recorded as a mapping failure; otherwise it is recorded as a truncation. In
                    // both cases the message text is the key and the subdevice is the value.
                    if (isFamilyProgramming)
                    {
                        AutocorrectedProperties.Add("Mapping of parameters failed. The CLM table is not compatible with target device.", subdevice);
                        // Values already copied by name in the first loop stay in place; the
                        // return only ends the method.
                        return;
                    }
                    else
                    {
                        AutocorrectedProperties.Add("CLM table was truncated. Please check values.", subdevice);
                    }
                }
            }
        }

        /// <summary>
        /// Copies the default set value to the properties Time5,Time6,Time7,Time8
        /// </summary>
        /// <param name="mpcPropertyTarget">The Property.</param>
        /// <param name="value">The value.</param>
        private void CopyDefaultValues(MPCProperty mpcPropertyTarget, string value)
        {
            // Only properties with a scale format receive the value; other formats are left
            // unchanged.
            if (mpcPropertyTarget.Format.Scale != null)
            {
                mpcPropertyTarget.Format.Scale.SetValue = value;
            }
        }

        /// <summary>
        /// Mapping the TD Corridor-0 Subdevice to TouchDIMCorridor1SubDevice
        /// </summary>
        /// <param name="isMappingSuccessful">Check whether mapping is success or failure</param>
        /// <param name="combinationNumber">Combination number</param>
        protected ECGDescription MapTouchDIMCorridor0SubdeviceToTouchDIM1Subdevice(ECGDescription sourceECGDescription, ECGDescription targetECGDescription, out MappingConfigurationStatus isMappingSuccessful, int combinationNumber, string operatingModeValue, bool isFamilyProgramming)
        {
            // Any exception in the mapping sets MapConfigurationIsFailed, logs the message and
            // returns null, so callers must handle a null description.
            try
            {
                // The out status starts as None, and it stays None when either corridor subdevice
                // is missing.
                isMappingSuccessful = MappingConfigurationStatus.None;
                // These two instances, named after the source and target corridor subdevices, and
                // the public properties read by reflection from the corridor-0 instance are what
                // MapSourceAndTargetProperties uses to pair the properties.
                MPCTouchDIM mpcTouchDIMCorridor0Instance = new MPCTouchDIM("TDiCorridor-0");
                MPCTouchDIM mpcTouchDIMCorridor1Instance = new MPCTouchDIM("TDiCorridor-1");

                var propertiesTDC0 = mpcTouchDIMCorridor0Instance.GetType().GetProperties().ToList();
                // FirstOrDefault gives null when the description has no subdevice with that name,
                // and that null is checked below.
                SubDevice sourceECGSubDevice = sourceECGDescription.SubDevices.FirstOrDefault(x => x.PgmName == "TDiCorridor-0");
                SubDevice targetECGSubDevice = targetECGDescription.SubDevices.FirstOrDefault(x => x.PgmName == "TDiCorridor-1");

                // Combinations 2, 3, 4 and 6 need an operating mode. An empty value or "NA"
                // (case-insensitive) stops the mapping with OperatingModeNotSupportedInTarget and
                // a null result.
                if (combinationNumber == 2 || combinationNumber == 3 || combinationNumber == 4 || combinationNumber == 6)
                {
                    if (operatingModeValue == string.Empty || string.Compare(operatingModeValue, "NA", true) == 0)
                    {
                        isMappingSuccessful = MappingConfigurationStatus.OperatingModeNotSupportedInTarget;
                        return null;
                    }
                }

                // When either subdevice is absent, the target description is returned unchanged.
                if (sourceECGSubDevice != null && targetECGSubDevice != null)
                {
                    // The returned status comes from the property-by-property mapping, which
                    // writes into the target subdevice in place.
                    isMappingSuccessful = MapSourceAndTargetProperties(targetECGDescription, sourceECGDescription, mpcTouchDIMCorridor0Instance, mpcTouchDIMCorridor1Instance, propertiesTDC0, sourceECGSubDevice, targetECGSubDevice, "TDiCorridor-1", isFamilyProgramming);
                    return targetECGDescription;
                }
                return targetECGDescription;
            }
            catch (Exception ex)
            {
                isMappingSuccessful = MappingConfigurationStatus.MapConfigurationIsFailed;
                Syrovio.Tools.Logging.LogBook.Add(LogCategory.Application, LogType.Error, ex.Message);
                return null;
            }
        }

        /// <summary>
        /// Gets the Property Value from the selected property by using source object.
        /// </summary>
        /// <param name="src">The source object.</param>
        /// <param name="propName">The property name.</param>
        /// <returns>The property value.</returns>
        private string GetPropValue(object src, string propName)
        {
            // When the object's type has no public property of that name, the result is an empty
            // string. Otherwise the value is read by reflection and converted to text with
            // ToString.
            if (src.GetType().GetProperty(propName) != null)
            {
                return src.GetType().GetProperties().Single(pi => pi.Name == propName).GetValue(src, null).ToString();
            }

            return string.Empty;
        }

        /// <summary>
        /// Sets the operating mode setvalue to the value, which is mapped from Txt file
        /// </summary>
        /// <param name="subdevice">The subdevice</param>
        /// <param name="targetOperatingModeDaliPropertyToBeCopied">The target operating mode property.</param>
        /// <param name="operatingModeValue">The operating mode valur</param>
        /// <returns>The target operating mode property.</returns>
        private MPCProperty SetTheOperatingModeSetValue(string subdevice, MPCProperty targetOperatingModeDaliPropertyToBeCopied, object operatingModeValue)
        {
            // A null property is returned as null without any change.
            if (targetOperatingModeDaliPropertyToBeCopied != null)
            {
                if (targetOperatingModeDaliPropertyToBeCopied.Format.EnumValues != null)
                {
                    // Convert.ToByte turns the mapped value into a byte, for example "3" becomes
                    // 3. Values outside 0 to 255 raise an OverflowException.
                    targetOperatingModeDaliPropertyToBeCopied.Format.EnumValues.SetValue = Convert.ToByte(operatingModeValue);
                }
                else
                {
                    // When the property has no enum values, nothing is written and its name is
                    // recorded only once, so repeated calls add no duplicate entries.
                    if (!AutocorrectedProperties.ContainsKey(targetOperatingModeDaliPropertyToBeCopied.PgmName))
                    {
                        AutocorrectedProperties.Add(targetOperatingModeDaliPropertyToBeCopied.PgmName, subdevice);
                    }
                }
            }

            return targetOperatingModeDaliPropertyToBeCopied;
        }

        /// <summary>
        /// Gets the required details for Copy Features.
        /// </summary>
        /// <param name="tdcfDataTable">The mapping table.</param>
        /// <param name="operatingModeValue">The operating mode value.</param>
        /// <param name="targetTDCFEnableValue">The target TDCF enable value.</param>
        /// <param name="selectedECGSource">The source device description.</param>
        /// <returns>The combination number.</returns>
        private int GetTheRequiredDetailsForCopy(DataTable tdcfDataTable, out string operatingModeValue, out string targetTDCFEnableValue, ECGDescription selectedECGSource)
        {
            // The out values start empty so they are assigned even if the lookup below finds
            // nothing.
            operatingModeValue = string.Empty;
            targetTDCFEnableValue = string.Empty;
            // These three lookups search every source subdevice for the corridor-0 property with
            // that exact full name. The filter below reads element [0] of each, so the source must
            // contain all three properties.
            List<MPCProperty> tdcfSourceEnableMPCProperty = selectedECGSource.SubDevices.SelectMany(specificSubDevice => specificSubDevice.PropertyList.Where(x => x.PgmName == "TDiCorridor-0:TDConfig-TDCFEnable"), (specificSubDevice, specificMPCProperty) => specificMPCProperty).ToList();
            List<MPCProperty> tdcfSourceTDOperateMPCProperty = selectedECGSource.SubDevices.SelectMany(specificSubDevice => specificSubDevice.PropertyList.Where(x => x.PgmName == "TDiCorridor-0:TDControl-TDOperate"), (specificSubDevice, specificMPCProperty) => specificMPCProperty).ToList();
            List<MPCProperty> tdcfSourceCFOperateMPCProperty = selectedECGSource.SubDevices.SelectMany(specificSubDevice => specificSubDevice.PropertyList.Where(x => x.PgmName == "TDiCorridor-0:TDControl-CFOperate"), (specificSubDevice, specificMPCProperty) => specificMPCProperty).ToList();
            // A table row matches only when all three source set values equal its
            // SourceTDCFEnable, SourceTDOperate and SourceCFOperate columns. The query is deferred
            // and is evaluated again by each of the three reads below.
            var filteredRow = from matchingRow in tdcfDataTable.AsEnumerable()
                              where matchingRow.Field<string>("SourceTDCFEnable") == tdcfSourceEnableMPCProperty[0].Format.Scale.SetValue && matchingRow.Field<string>("SourceTDOperate") == tdcfSourceTDOperateMPCProperty[0].Format.Scale.SetValue && matchingRow.Field<string>("SourceCFOperate") == tdcfSourceCFOperateMPCProperty[0].Format.Scale.SetValue
                              select matchingRow.ItemArray.ToList();
            // The values are read by position from the first matching row: column 4 gives the
            // operating mode, column 5 gives the target TDCF enable value and column 0 gives the
            // combination number. With no matching row, both strings come back as null.
            operatingModeValue = (string)filteredRow.Select(x => x.ElementAtOrDefault(4)).FirstOrDefault();
            targetTDCFEnableValue = (string)filteredRow.Select(x => x.ElementAtOrDefault(5)).FirstOrDefault();

            // With no matching row, Convert.ToInt32 of null gives 0. Zero is not one of the
            // combinations that MapTouchDIMCorridor0SubdeviceToTouchDIM1Subdevice checks for an
            // operating mode.
            return Convert.ToInt32(filteredRow.Select(x => x.ElementAtOrDefault(0)).FirstOrDefault());
        }

        /// <summary>
        /// Check if operating current value is compatible to copy.
        /// </summary>
        /// <param name="mpcPropertySource">MPC Property of source device</param>
        /// <param name="sourceECGDescription">Source device descriprion</param>
        /// <param name="instanceValue">Instance value</param>
        /// <returns>Whether the set values are compatible to copy or not</returns>
        private bool CheckIfOperatingCurrentValueIsCompatibleToCopyBasedOnSelectedMode(MPCProperty mpcPropertySource, ECGDescription sourceECGDescription, int instanceValue)
        {
            // The result is true (compatible) unless every check below applies: source metadata
            // with LED set version "2", a nominal-current property, and a command bit 0 equal to
            // "1" at the given instance.
            if (mpcPropertySource != null)
            {
                // The property names of the five OT config variants are compared, so a
                // nominal-current property from any of them is recognized.
                IOTConfig ioT4Dimconfiginterface = new MPCOTConfig4DIM();
                IOTConfig ioT3Dimconfiginterface = new MPCOTConfig3DIM();
                IOTConfig ioT24Dimconfiginterface = new MPCOTConfig24DIM();
                IOTConfig ioT2Dimconfiginterface = new MPCOTConfig2DIM();
                IOTConfig ioT34Dimconfiginterface = new MPCOTConfig34DIM();

                if (sourceECGDescription != null && sourceECGDescription.MetaData != null)
                {
                    if (sourceECGDescription.MetaData.LEDSetVersion == "2")
                    {
                        if (mpcPropertySource.PgmName == ioT4Dimconfiginterface.CsmNominalCurrent
                            || mpcPropertySource.PgmName == ioT3Dimconfiginterface.CsmNominalCurrent
                            || mpcPropertySource.PgmName == ioT24Dimconfiginterface.CsmNominalCurrent
                            || mpcPropertySource.PgmName == ioT2Dimconfiginterface.CsmNominalCurrent
                            || mpcPropertySource.PgmName == ioT34Dimconfiginterface.CsmNominalCurrent)
                        {
                            // Only the first command-bit-0 property found across all source
                            // subdevices is used.
                            MPCProperty sourceOutputSelectionValues = sourceECGDescription.SubDevices.SelectMany(subDevice => subDevice.PropertyList.Where(x => x.PgmName == ioT4Dimconfiginterface.CsmCmdBit0 || x.PgmName == ioT3Dimconfiginterface.CsmCmdBit0 || x.PgmName == ioT24Dimconfiginterface.CsmCmdBit0 || x.PgmName == ioT2Dimconfiginterface.CsmCmdBit0 || x.PgmName == ioT34Dimconfiginterface.CsmCmdBit0), (subDevice, property) => property).FirstOrDefault();
                            // instanceValue indexes ScaleValues directly, so it must be within
                            // that list's range. A set value of "1" at that instance makes the
                            // nominal current incompatible.
                            if (sourceOutputSelectionValues != null && sourceOutputSelectionValues.Format != null && sourceOutputSelectionValues.Format.ScaleValues != null && sourceOutputSelectionValues.Format.ScaleValues[instanceValue].SetValue == "1")
                            {
                                return false;
                            }
                        }
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Retrieve Properties to be Excluded while copying features.
        /// </summary>
        /// <returns>Returns the list of properties to exclude</returns>
        private List<string> GetMPCPropertiesToBeExcluded()
        {
            // A new list is built on each call, so callers can change it without affecting other
            // callers.
            var propertiesToBeExcluded = new List<string>();
            propertiesToBeExcluded.Add("RatedPower");
            propertiesToBeExcluded.Add("OverPowerShutDown");

            return propertiesToBeExcluded;
        }

        /// <summary>
        /// Transforms SSOModeEnable into TouchDIM versions
        /// </summary>
        /// <param name="sourceSubdeviceSoftSwitchOffProperty">Source Device SoftSwitchOFF mode enable property</param>
        /// <param name="targetSSOSubdevice">Target Device Subdevice</param>
        /// <param name="generalModuleFeature">Target Device Module Feature interface</param>
        private void SetSoftSwitchOffEnablePropertyValue(MPCProperty sourceSubdeviceSoftSwitchOffProperty, SubDevice targetSSOSubdevice, IGeneralFeatureModuleInterface generalModuleFeature)
        {
            // Nothing is changed when the source property or its scale format is missing.
            if (sourceSubdeviceSoftSwitchOffProperty != null && sourceSubdeviceSoftSwitchOffProperty.Format != null && sourceSubdeviceSoftSwitchOffProperty.Format.Scale != null)
            {
                // The enable property is looked up in the target subdevice, using the property
                // name from the given module interface, so targetSSOSubdevice must not be null.
                MPCProperty sourceSoftSwitchOffEnablePropertyTouchDIM = (from props in targetSSOSubdevice.PropertyList
                                                                         where props.PgmName == generalModuleFeature.PropSSOModeEnable
                                                                         select props).FirstOrDefault();
                // The value is reduced to a flag: "0" stays "0", and any other set value, such as
                // "5" or null, becomes "1".
                string setValueSSOModeEnable = sourceSubdeviceSoftSwitchOffProperty.Format.Scale.SetValue == "0" ? "0" : "1";
                if (sourceSoftSwitchOffEnablePropertyTouchDIM != null && sourceSoftSwitchOffEnablePropertyTouchDIM.Format != null && sourceSoftSwitchOffEnablePropertyTouchDIM.Format.Scale != null)
                {
                    sourceSoftSwitchOffEnablePropertyTouchDIM.Format.Scale.SetValue = setValueSSOModeEnable;
                }
            }
        }

        /// <summary>
        /// Calculate Thermal Protection Start Time and End Derating Time
        /// </summary>
        /// <param name="mpcPropertyTarget">MPC Property of target device</param>
        /// <param name="instanceSupportedInTarget">Instance Number</param>
        /// <param name="mpcPropertySource">MPC Property of source</param>
        /// <param name="instanceSupportedInSource">Instance Number</param>
        /// <param name="subdevice">subdevice</param>
        private void CalculateThermalProtectionStartAndEndDeratingTime(ref MPCProperty mpcPropertyTarget, ref int instanceSupportedInTarget, ref MPCProperty mpcPropertySource, ref int instanceSupportedInSource, string subdevice)
        {
            // The target's Min, Default and Max and the source's set value are all converted to
            // resistance with the 2DIM reverse calculation and rounded to int, so they are
            // compared on the same scale.
            FeatureThermalProtection thermalProtectionFeature = new FeatureThermalProtection();
            int minValueOfTargetProperty = Convert.ToInt32(thermalProtectionFeature.ReverseCalculateResistanceValueFor2DIM(Convert.ToDouble(mpcPropertyTarget.Format.ScaleValues[instanceSupportedInTarget].Min), subdevice));
            // A missing Default or Max becomes 0 here, and the branches below check for null
            // before using it.
            int defaultValueOfTargetProperty = mpcPropertyTarget.Format.ScaleValues[instanceSupportedInTarget].Default != null ? Convert.ToInt32(thermalProtectionFeature.ReverseCalculateResistanceValueFor2DIM(Convert.ToDouble(mpcPropertyTarget.Format.ScaleValues[instanceSupportedInTarget].Default), subdevice)) : 0;
            int setValueOfSourceProperty = Convert.ToInt32(thermalProtectionFeature.ReverseCalculateResistanceValueFor2DIM(Convert.ToDouble(mpcPropertySource.Format.ScaleValues[instanceSupportedInSource].SetValue), subdevice));
            int maxValueOfTargetProperty = mpcPropertyTarget.Format.ScaleValues[instanceSupportedInTarget].Max != null ? Convert.ToInt32(thermalProtectionFeature.ReverseCalculateResistanceValueFor2DIM(Convert.ToDouble(mpcPropertyTarget.Format.ScaleValues[instanceSupportedInTarget].Max), subdevice)) : 0;

            // The branches are checked in this order: a source value equal to the target default
            // takes the target Default; one below the minimum takes Min; one above the maximum
            // takes Max. A source set value equal to the target's Off value skips all three. For
            // example, a source resistance of 12 against a target minimum of 15 sets Min and
            // records the property.
            if (mpcPropertyTarget.Format.ScaleValues[instanceSupportedInTarget].Default != null && setValueOfSourceProperty == defaultValueOfTargetProperty && mpcPropertySource.Format.ScaleValues[instanceSupportedInSource].SetValue != mpcPropertyTarget.Format.ScaleValues[instanceSupportedInTarget].Off)
            {
                mpcPropertyTarget.Format.ScaleValues[instanceSupportedInTarget].SetValue = mpcPropertyTarget.Format.ScaleValues[instanceSupportedInTarget].Default;
            }
            else if (mpcPropertyTarget.Format.ScaleValues[instanceSupportedInTarget].Min != null && setValueOfSourceProperty < minValueOfTargetProperty && mpcPropertySource.Format.ScaleValues[instanceSupportedInSource].SetValue != mpcPropertyTarget.Format.ScaleValues[instanceSupportedInTarget].Off)
            {
                // The property name is recorded only once, even if it is clamped again on a later
                // call.
                if (!AutocorrectedProperties.ContainsKey(mpcPropertyTarget.PgmName))
                {
                    AutocorrectedProperties.Add(mpcPropertyTarget.PgmName, subdevice);
                }

                mpcPropertyTarget.Format.ScaleValues[instanceSupportedInTarget].SetValue = mpcPropertyTarget.Format.ScaleValues[instanceSupportedInTarget].Min;
            }
            else if (mpcPropertyTarget.Format.ScaleValues[instanceSupportedInTarget].Max != null && setValueOfSourceProperty > maxValueOfTargetProperty && mpcPropertySource.Format.ScaleValues[instanceSupportedInSource].SetValue != mpcPropertyTarget.Format.ScaleValues[instanceSupportedInTarget].Off)
            {
                if (!AutocorrectedProperties.ContainsKey(mpcPropertyTarget.PgmName))
                {
                    AutocorrectedProperties.Add(mpcPropertyTarget.PgmName, subdevice);
                }

                mpcPropertyTarget.Format.ScaleValues[instanceSupportedInTarget].SetValue = mpcPropertyTarget.Format.ScaleValues[instanceSupportedInTarget].Max;
            }
            else if (mpcPropertySource.AccessType == null || mpcPropertySource.AccessType.Contains('R'))
            {
                mpcPropertyTarget.Format.ScaleValues[instanceSupportedInTarget].SetValue = mpcPropertySource.Format.ScaleValues[instanceSupportedInSource].SetValue;
            }
        }
    }
}
