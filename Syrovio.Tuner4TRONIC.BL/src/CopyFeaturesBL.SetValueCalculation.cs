/*
 * Works out the value each target ECG description property receives when features are copied from
 * a source description. For scale values, the source value is compared in order with the target's
 * Default, Min and Max. A value equal to the default takes the target default. A value out of
 * range is clamped to that limit, and the target property name is recorded in
 * AutocorrectedProperties with its subdevice name. Otherwise the source value is copied if the
 * source is readable. Write-only properties get their defaults, the PWM pulse width is recomputed
 * from the target's PWM configuration, and features whose hardware port usage was overridden are
 * also recorded as autocorrected.
 */
using Syrovio.Tools.Logging;
using Syrovio.Tuner4TRONIC.DataModel;
using static Syrovio.Tuner4TRONIC.DataModel.MPCDefinitionConstants;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Syrovio.Tuner4TRONIC.BL
{
    /// <summary>
    /// Filter and copy checked features and sub devices and properties
    /// from source ECG description to target ECG description
    /// </summary>
    public partial class CopyFeaturesBL
    {
        /// <summary>
        /// Calculates the thermal protection derating level value.
        /// </summary>
        /// <param name="mpcPropertyTarget">The MPCPropertyTarget.</param>
        /// <param name="instanceSupportedInTarget">The InstanceSupportedInTarget.</param>
        /// <param name="mpcPropertySource">The Thermal Protection derating Level Source property.</param>
        /// <param name="instanceSupportedInSource">The InstanceSupportedInSource.</param>
        /// <param name="subdevice">The Subdevice.</param>
        private void CalculateThermalProtectionDeratingLevelValue(ref MPCProperty mpcPropertyTarget, ref int instanceSupportedInTarget, ref MPCProperty mpcPropertySource, ref int instanceSupportedInSource, string subdevice)
        {
            // Used only to turn raw derating values into display values, so that the target's
            // limits are compared on the same scale as the source value.
            FeatureThermalProtection thermalprotection = new FeatureThermalProtection();

            // Each side goes through the 2DIM reverse calculation and Convert.ToInt32, which
            // rounds to the nearest integer with ties to even. Two raw values whose display values
            // round to the same integer therefore count as equal. For example, display values 3.4
            // and 2.6 both become 3. Every branch also requires the source SetValue not to be the
            // target's Off string, so an Off value always ends in the final else branch.
            if (mpcPropertyTarget.Format.ScaleValues[instanceSupportedInTarget].Default != null && Convert.ToInt32(thermalprotection.ReverseCalculateDeratingLevelDisplayValueFor2DIM(Convert.ToDouble(mpcPropertySource.Format.ScaleValues[instanceSupportedInSource].SetValue), subdevice)) == Convert.ToInt32(thermalprotection.ReverseCalculateDeratingLevelDisplayValueFor2DIM(Convert.ToDouble(mpcPropertyTarget.Format.ScaleValues[instanceSupportedInTarget].Default), subdevice)) && mpcPropertySource.Format.ScaleValues[instanceSupportedInSource].SetValue != mpcPropertyTarget.Format.ScaleValues[instanceSupportedInTarget].Off)
            {
                // Assign The value from MPC device to target ECG Description
                mpcPropertyTarget.Format.ScaleValues[instanceSupportedInTarget].SetValue = mpcPropertyTarget.Format.ScaleValues[instanceSupportedInTarget].Default;
            }
            else if (mpcPropertyTarget.Format.ScaleValues[instanceSupportedInTarget].Min != null && Convert.ToInt32(thermalprotection.ReverseCalculateDeratingLevelDisplayValueFor2DIM(Convert.ToDouble(mpcPropertySource.Format.ScaleValues[instanceSupportedInSource].SetValue), subdevice)) < Convert.ToInt32(thermalprotection.ReverseCalculateDeratingLevelDisplayValueFor2DIM(Convert.ToDouble(mpcPropertyTarget.Format.ScaleValues[instanceSupportedInTarget].Min), subdevice)) && mpcPropertySource.Format.ScaleValues[instanceSupportedInSource].SetValue != mpcPropertyTarget.Format.ScaleValues[instanceSupportedInTarget].Off)
            {
                // Dictionary.Add throws on a duplicate key, so only the first correction of a
                // property name is stored, keyed by the target PgmName with the subdevice name as
                // value.
                if (!AutocorrectedProperties.ContainsKey(mpcPropertyTarget.PgmName))
                {
                    AutocorrectedProperties.Add(mpcPropertyTarget.PgmName, subdevice);
                }

                // The target Min string is written unchanged, so the stored value stays in the
                // target's raw units, not display units.
                mpcPropertyTarget.Format.ScaleValues[instanceSupportedInTarget].SetValue = mpcPropertyTarget.Format.ScaleValues[instanceSupportedInTarget].Min;
            }
            else if (mpcPropertyTarget.Format.ScaleValues[instanceSupportedInTarget].Max != null && Convert.ToInt32(thermalprotection.ReverseCalculateDeratingLevelDisplayValueFor2DIM(Convert.ToDouble(mpcPropertySource.Format.ScaleValues[instanceSupportedInSource].SetValue), subdevice)) > Convert.ToInt32(thermalprotection.ReverseCalculateDeratingLevelDisplayValueFor2DIM(Convert.ToDouble(mpcPropertyTarget.Format.ScaleValues[instanceSupportedInTarget].Max), subdevice)) && mpcPropertySource.Format.ScaleValues[instanceSupportedInSource].SetValue != mpcPropertyTarget.Format.ScaleValues[instanceSupportedInTarget].Off)
            {
                if (!AutocorrectedProperties.ContainsKey(mpcPropertyTarget.PgmName))
                {
                    AutocorrectedProperties.Add(mpcPropertyTarget.PgmName, subdevice);
                }

                // Clamping to the upper limit mirrors the Min branch: the raw target Max string
                // becomes the set value.
                mpcPropertyTarget.Format.ScaleValues[instanceSupportedInTarget].SetValue = mpcPropertyTarget.Format.ScaleValues[instanceSupportedInTarget].Max;
            }
            else
            {
                // Reached when the value matches no limit or is Off. The source value is copied
                // only when AccessType is null or contains 'R'; otherwise the target SetValue
                // keeps whatever it held.
                if ((mpcPropertySource.AccessType == null || mpcPropertySource.AccessType.Contains('R')))
                {
                    mpcPropertyTarget.Format.ScaleValues[instanceSupportedInTarget].SetValue = mpcPropertySource.Format.ScaleValues[instanceSupportedInSource].SetValue;
                }
            }
        }

        /// <summary>
        /// Calculation of the Set Value for MPC Properties.
        /// </summary>
        /// <param name="mpcPropertyTarget">The Target MPC property.</param>
        /// <param name="instanceSupportedInTarget">The instance supported in GUI of Target MPC property.</param>
        /// <param name="mpcPropertySource">The Source MPC property.</param>
        /// <param name="instanceSupportedInSource">The instance supported in GUI of Source MPC property.</param>
        /// <param name="subdevice">The name of the subdevice.</param>
        private void CalculationOfSetValueForMPCProperties(ref MPCProperty mpcPropertyTarget, ref int instanceSupportedInTarget, ref MPCProperty mpcPropertySource, ref int instanceSupportedInSource, string subdevice)
        {
            double tempSourceValue;
            // The parse result gates every numeric branch below. A source value that is not a
            // number skips the Default, Min and Max comparisons and falls through to the plain
            // copy.
            bool isDoubleFormatAvailable = double.TryParse(mpcPropertySource.Format.ScaleValues[instanceSupportedInSource].SetValue, out tempSourceValue);

            // The checks run in order: default, below Min, above Max. For example, with target Min
            // "100", Max "500" and Default "200", source "200" takes the default. Source "50"
            // becomes "100" and is recorded. Source "120" matches no branch and is copied.
            if (isDoubleFormatAvailable && mpcPropertyTarget.Format.ScaleValues[instanceSupportedInTarget].Default != null && Convert.ToDouble(mpcPropertySource.Format.ScaleValues[instanceSupportedInSource].SetValue) == Convert.ToDouble(mpcPropertyTarget.Format.ScaleValues[instanceSupportedInTarget].Default) && mpcPropertySource.Format.ScaleValues[instanceSupportedInSource].SetValue != mpcPropertyTarget.Format.ScaleValues[instanceSupportedInTarget].Off)
            {
                // Assign The value from MPC device to target ECG Description
                mpcPropertyTarget.Format.ScaleValues[instanceSupportedInTarget].SetValue = mpcPropertyTarget.Format.ScaleValues[instanceSupportedInTarget].Default;
            }
            else if (isDoubleFormatAvailable && mpcPropertyTarget.Format.ScaleValues[instanceSupportedInTarget].Min != null && Convert.ToDouble(mpcPropertySource.Format.ScaleValues[instanceSupportedInSource].SetValue) < Convert.ToDouble(mpcPropertyTarget.Format.ScaleValues[instanceSupportedInTarget].Min) && mpcPropertySource.Format.ScaleValues[instanceSupportedInSource].SetValue != mpcPropertyTarget.Format.ScaleValues[instanceSupportedInTarget].Off)
            {
                // Same guard as the other branches: only the first autocorrection for this target
                // property name is kept.
                if (!AutocorrectedProperties.ContainsKey(mpcPropertyTarget.PgmName))
                {
                    AutocorrectedProperties.Add(mpcPropertyTarget.PgmName, subdevice);
                }

                mpcPropertyTarget.Format.ScaleValues[instanceSupportedInTarget].SetValue = mpcPropertyTarget.Format.ScaleValues[instanceSupportedInTarget].Min;
            }
            else if (isDoubleFormatAvailable && mpcPropertyTarget.Format.ScaleValues[instanceSupportedInTarget].Max != null && Convert.ToDouble(mpcPropertySource.Format.ScaleValues[instanceSupportedInSource].SetValue) > Convert.ToDouble(mpcPropertyTarget.Format.ScaleValues[instanceSupportedInTarget].Max) && mpcPropertySource.Format.ScaleValues[instanceSupportedInSource].SetValue != mpcPropertyTarget.Format.ScaleValues[instanceSupportedInTarget].Off)
            {
                if (!AutocorrectedProperties.ContainsKey(mpcPropertyTarget.PgmName))
                {
                    AutocorrectedProperties.Add(mpcPropertyTarget.PgmName, subdevice);
                }

                mpcPropertyTarget.Format.ScaleValues[instanceSupportedInTarget].SetValue = mpcPropertyTarget.Format.ScaleValues[instanceSupportedInTarget].Max;
            }
            else
            {
                if ((mpcPropertySource.AccessType == null || mpcPropertySource.AccessType.Contains('R')))
                {
                    // Unlike the thermal derating path, the copied value comes from
                    // GetMPCPropertyValue on the source instance and is turned into a string, not
                    // taken directly from the source SetValue.
                    mpcPropertyTarget.Format.ScaleValues[instanceSupportedInTarget].SetValue = Convert.ToString(GetMPCPropertyValue(mpcPropertySource, instanceSupportedInSource));
                }
            }
        }

        /// <summary>
        /// Assignments the values for MPC properties with WriteOnly access.
        /// </summary>
        /// <param name="mpcPropertyTarget">The Target MPC property.</param>
        /// <param name="instanceSupportedInTarget">The Instance Supported In Target.</param>
        private void AssignValuesForMPCPropertiesWithWriteOnlyAccess(ref MPCProperty mpcPropertyTarget, ref int instanceSupportedInTarget)
        {
            // Assign The value from default to target ECG Description
            if (mpcPropertyTarget.Format.Enum != null)
            {
                // The formats are tried in a fixed order: single enum, enum list, exponent list,
                // scale list, then hex bytes. Only the first non-empty one gets its default, so a
                // property with several formats has only one of them reset.
                mpcPropertyTarget.Format.Enum.SetValue = mpcPropertyTarget.Format.Enum.Default;
            }
            else if (mpcPropertyTarget.Format.ListOfEnumValues != null && mpcPropertyTarget.Format.ListOfEnumValues.Count > 0)
            {
                // The list indexers need instanceSupportedInTarget to be a valid index into
                // whichever list is chosen.
                mpcPropertyTarget.Format.ListOfEnumValues[instanceSupportedInTarget].SetValue = mpcPropertyTarget.Format.ListOfEnumValues[instanceSupportedInTarget].Default;
            }
            else if (mpcPropertyTarget.Format.ListOfExpValues != null && mpcPropertyTarget.Format.ListOfExpValues.Count > 0)
            {
                mpcPropertyTarget.Format.ListOfExpValues[instanceSupportedInTarget].SetValue = mpcPropertyTarget.Format.ListOfExpValues[instanceSupportedInTarget].Default;
            }
            else if (mpcPropertyTarget.Format.ScaleValues != null && mpcPropertyTarget.Format.ScaleValues.Count > 0)
            {
                mpcPropertyTarget.Format.ScaleValues[instanceSupportedInTarget].SetValue = mpcPropertyTarget.Format.ScaleValues[instanceSupportedInTarget].Default;
            }
            else if (mpcPropertyTarget.Format.ListofHexBytes != null && mpcPropertyTarget.Format.ListofHexBytes.Count() > 0)
            {
                mpcPropertyTarget.Format.ListofHexBytes[instanceSupportedInTarget].SetValue = mpcPropertyTarget.Format.ListofHexBytes[instanceSupportedInTarget].Default;
            }
        }

        /// <summary>
        /// Calculates the PWM Pulse Width Value Based On Target Configuration.
        /// </summary>
        /// <param name="sourceECGDescription">The sourceECGDescription.</param>
        private void CalculatePWMPulseWidthValueBasedOnTargetConfiguration(ECGDescription sourceECGDescription, ECGDescription targetECGDescription)
        {
            // Both descriptions must contain a PwmConfig-0 subdevice before anything is done, yet
            // every lookup below uses only the target description.
            if (sourceECGDescription != null && sourceECGDescription.SubDevices != null && sourceECGDescription.SubDevices.Any(x => x.PgmName == "PwmConfig-0") && targetECGDescription != null && targetECGDescription.SubDevices != null && targetECGDescription.SubDevices.Any(y => y.PgmName == "PwmConfig-0"))
            {
				// These objects supply the property names used to find the nominal current and
				// tuning factor properties.
				IOTConfig definitionConstantOTConfig = new MPCPWMOTConfig();
				ITuningFactorInterface definitionConstantTuningFactor = new MPCPWMTuningFactor();

                SubDevice subDevicePwmOut = targetECGDescription.SubDevices.FirstOrDefault(x => x.PgmName == "PwmOut-0");
                // Despite its name, this configuration subdevice comes from the target
                // description.
                SubDevice source = targetECGDescription.SubDevices.FirstOrDefault(x => x.PgmName == "PwmConfig-0");

                // Nothing is recalculated when the target has no PwmOut-0 subdevice or that
                // subdevice has no properties.
                if (subDevicePwmOut != null && subDevicePwmOut.PropertyList.Count() > 0)
                {
                    if (subDevicePwmOut.PropertyList.Any(x => x.PgmName == "PwmOut-0:PwmPulsWidth"))
                    {
                        MPCProperty mpcPropertySource = subDevicePwmOut.PropertyList.FirstOrDefault(y => y.PgmName == "PwmOut-0:PwmPulsWidth");
                        // FirstOrDefault returns null when no property matches, and that result is
                        // passed unchanged to the pulse width calculation.
                        MPCProperty mpcPropertyCsmNominalCurrent = source.PropertyList.FirstOrDefault(x => x.PgmName == definitionConstantOTConfig.CsmNominalCurrent);
                        MPCProperty mpcPropertyCsmTuningFactor = source.PropertyList.FirstOrDefault(x => x.PgmName == definitionConstantTuningFactor.TuningFactorMPCProperty);

                        // The result goes into the single Format.Scale value, not into an entry of
                        // ScaleValues, and ToString formats it with the current culture.
                        mpcPropertySource.Format.Scale.SetValue = DataModelHelper.Instance.CalculatePWMPulseWidth(mpcPropertyCsmNominalCurrent, mpcPropertyCsmTuningFactor).ToString();
                    }
                }
            }
        }

        /// <summary>
        /// Determines whether Feature is supported in Source and Target
        /// </summary>
        /// <param name="target">The Target ECGDescription.</param>
        /// <param name="featureToCheck">The Feature to Check.</param>
        /// <returns>
        ///    <c>true</c> if [is Feature Supported In Source And Target] [the specified target]; otherwise, <c>false</c>.
        /// </returns>
        private static bool IsFeatureSupportedInSourceAndTarget(ECGDescription target, FeatureBase featureToCheck)
        {
            // Only the target is checked. The result is false only when the target, its feature
            // list and the feature are all present and no feature has exactly the same runtime
            // type; derived types do not match. Any null input gives true.
            if (target != null && target.Features != null && featureToCheck != null && !target.Features.Any(x => (x.GetType() == featureToCheck.GetType())))
            {
                // Here the target description is present but holds no feature of the checked type.
                return false;
            }

            // Also reached whenever an argument or the feature list is null.
            return true;
        }

        /// <summary>
        /// Updates the autocorrected properties based onHWPortUsageoftheFeature.
        /// </summary>
        /// <param name="targetECGDescription">The targetECGDescription.</param>
        public void UpdateAutoCorrectedPropertiesBasedonHWPortUsageoftheFeature(ECGDescription targetECGDescription)
        {
            try
            {
                // With no target description or feature list there is nothing to check, and the
                // method returns without changing anything.
                if (targetECGDescription != null && targetECGDescription.Features != null)
                {
                    // The is check also matches derived types, and the first matching feature in
                    // list order is taken.
                    FeatureBase featureOperatingCurrent = targetECGDescription.Features.FirstOrDefault(x => x is FeatureOperatingCurrent);
                    FeatureBase featureThermalProtection = targetECGDescription.Features.FirstOrDefault(x => x is FeatureThermalProtection);

                    // Autocorrection is recorded only when operating current sits on OTConfig-2
                    // and thermal protection on ThermProt-2. Any other combination leaves
                    // AutocorrectedProperties unchanged.
                    if (featureOperatingCurrent != null && featureThermalProtection != null && featureOperatingCurrent.SubDevicePgmName == "OTConfig-2" && featureThermalProtection.SubDevicePgmName == "ThermProt-2")
                    {
                        if (featureOperatingCurrent != null && featureOperatingCurrent.IsFeatureHWPortUsageValueModifiedbyHigherPriority)
                        {
                            // Each feature is checked separately, so one, both or neither may be
                            // recorded, depending on whether a higher-priority feature changed its
                            // hardware port usage.
                            AddMPCPropertyToAutoCorrectedProperty(featureOperatingCurrent);
                        }

                        if (featureThermalProtection != null && featureThermalProtection.IsFeatureHWPortUsageValueModifiedbyHigherPriority)
                        {
                            // Handled the same way as operating current, using the thermal
                            // protection feature's own flag.
                            AddMPCPropertyToAutoCorrectedProperty(featureThermalProtection);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Only the message is logged. The bare throw then rethrows the same exception with
                // its original stack trace.
                LogBook.Add(LogCategory.General, LogType.Error, ex.Message);
                throw;
            }
        }

        /// <summary>
        /// Adds the MPC property to auto corrected property.
        /// </summary>
        /// <param name="feature">The feature.</param>
        private void AddMPCPropertyToAutoCorrectedProperty(FeatureBase feature)
        {
            // Both names stay null when the feature is neither of the two handled types or its
            // relevant property is null. The check before Add then skips the entry.
            string autoCorrectedPropertyPgmName = null;
            string autoCorrectedSubdevicePgmName = null;
            if (feature is FeatureOperatingCurrent && (feature as FeatureOperatingCurrent).LedSet2Mode != null)
            {
                // For operating current, the property recorded is the one behind LedSet2Mode,
                // keyed with the feature's subdevice name.
                autoCorrectedPropertyPgmName = (feature as FeatureOperatingCurrent).LedSet2Mode.PropertyPgmName;
                autoCorrectedSubdevicePgmName = (feature as FeatureOperatingCurrent).SubDevicePgmName;
            }
            else if (feature is FeatureThermalProtection && (feature as FeatureThermalProtection).ThermalProtectionEnable != null)
            {
                // For thermal protection, the property recorded is the one behind
                // ThermalProtectionEnable, again with the feature's subdevice name.
                autoCorrectedPropertyPgmName = (feature as FeatureThermalProtection).ThermalProtectionEnable.PropertyPgmName;
                autoCorrectedSubdevicePgmName = (feature as FeatureThermalProtection).SubDevicePgmName;
            }

            // The dictionary is created here if it does not exist yet, so this path works even
            // before any value calculation has added entries.
            if (AutocorrectedProperties == null)
            {
                AutocorrectedProperties = new Dictionary<string, string>();
            }

            // Names that are empty or whitespace are skipped. An existing key is not overwritten,
            // so the subdevice stored first for a property name wins.
            if (!string.IsNullOrWhiteSpace(autoCorrectedPropertyPgmName) && !string.IsNullOrWhiteSpace(autoCorrectedSubdevicePgmName) && !AutocorrectedProperties.ContainsKey(autoCorrectedPropertyPgmName))
            {
                AutocorrectedProperties.Add(autoCorrectedPropertyPgmName, autoCorrectedSubdevicePgmName);
            }
        }
    }
}
