/*
 * Supports copying feature settings from a source ECG description to a target one. It widens the
 * list of subdevices to copy, copies single scale values while clamping them to the target's
 * Default, Min or Max, and copies LED module and DALI property data. Its validators check a
 * candidate value against the allowed keys for soft switch-off, tuning factor, corridor and astro
 * dim properties; they return false only when the property name matches and the value fails, so
 * all other properties pass. The only shared state touched here is AutocorrectedProperties, keyed
 * by target PgmName and written when a value is clamped.
 */
using Syrovio.Tuner4TRONIC.DataModel;
using System;
using System.Collections.Generic;
using System.Linq;
using static Syrovio.Tuner4TRONIC.DataModel.MPCDefinitionConstants;

namespace Syrovio.Tuner4TRONIC.BL
{
    /// <summary>
    /// Copy feature helper class
    /// </summary>
    public partial class CopyFeaturesBL
    {
        /// <summary>
        /// Subdeviceses to be copied based on the selected feature.
        /// </summary>
        /// <param name="subdevicesToBeCopied">The subdevices to be copied.</param>
        /// <param name="selectedECGSource">The selected ecg source.</param>
        /// <param name="targetECGDescription">The target ecg description.</param>
        /// <returns>
        /// The Subdevices
        /// </returns>
        private static IEnumerable<string> SubDevicesToBeCopiedBasedOnTheSelectedFeature(IEnumerable<string> subdevicesToBeCopied, ECGDescription selectedECGSource, ECGDescription targetECGDescription)
        {
            // If any of the five inputs or either SubDevices list is null, the input sequence is
            // returned as it came, which may itself be null.
            if (subdevicesToBeCopied != null && selectedECGSource != null && selectedECGSource.SubDevices != null && targetECGDescription != null && targetECGDescription.SubDevices != null)
            {
                // Bank207 is added only when both the source and the target description contain a
                // subdevice with that PgmName.
                if (selectedECGSource.SubDevices.Any(x => x.PgmName == "Bank207"))
                {
                    if (targetECGDescription.SubDevices.Any(x => x.PgmName == "Bank207"))
                    {
                        // Contains is a substring test, so any name holding "Bank1", such as
                        // "Bank10", also triggers the addition. Example: {"Bank1","Bank3"} becomes
                        // {"Bank1","Bank3","Bank207"}. No duplicate check is made, so an input
                        // that already holds Bank207 lists it twice.
                        if (subdevicesToBeCopied.Any(x => x.Contains("Bank1")))
                        {
                            subdevicesToBeCopied = subdevicesToBeCopied.Concat(new string[] { "Bank207" });
                        }
                    }
                }
            }
            // When nothing is added, this is the same sequence object the caller passed in.
            // Otherwise it is a lazy Concat over it.
            return subdevicesToBeCopied;
        }

        /// <summary>
        /// Copies the source mpc property set value to target mpc property set value.
        /// </summary>
        /// <param name="mpcPropertyTarget">The mpc property target.</param>
        /// <param name="mpcPropertySource">The mpc property source.</param>
        /// <param name="subdevice">The subdevice.</param>
        /// <param name="instanceSupportedInTarget">The instance supported in target.</param>
        /// <param name="instanceSupportedInSource">The instance supported in source.</param>
        private void CopySourceMPCPropertySetValueToTargetMPCPropertySetValue(MPCProperty mpcPropertyTarget, MPCProperty mpcPropertySource, string subdevice, int instanceSupportedInTarget, int instanceSupportedInSource)
        {
            // The branches are tried in order: equal to the target Default, then below Min, then
            // above Max, then a plain copy. Only the first matching branch runs.
            double sourceSetValue;
            // The source SetValue must parse as a double and must not be the exact string of the
            // target's Off value. If it numerically equals the target Default, the target's own
            // Default string is used. Example: source "10" with Default "10.0" gives SetValue
            // "10.0".
            if (double.TryParse(mpcPropertySource.Format.ScaleValues[instanceSupportedInSource].SetValue, out sourceSetValue) && mpcPropertyTarget.Format.ScaleValues[instanceSupportedInTarget].Default != null && Convert.ToDouble(mpcPropertySource.Format.ScaleValues[instanceSupportedInSource].SetValue) == Convert.ToDouble(mpcPropertyTarget.Format.ScaleValues[instanceSupportedInTarget].Default) && mpcPropertySource.Format.ScaleValues[instanceSupportedInSource].SetValue != mpcPropertyTarget.Format.ScaleValues[instanceSupportedInTarget].Off)
            {
                mpcPropertyTarget.Format.ScaleValues[instanceSupportedInTarget].SetValue = mpcPropertyTarget.Format.ScaleValues[instanceSupportedInTarget].Default;
            }
            else if (double.TryParse(mpcPropertySource.Format.ScaleValues[instanceSupportedInSource].SetValue, out sourceSetValue) && mpcPropertyTarget.Format.ScaleValues[instanceSupportedInTarget].Min != null && Convert.ToDouble(mpcPropertySource.Format.ScaleValues[instanceSupportedInSource].SetValue) < Convert.ToDouble(mpcPropertyTarget.Format.ScaleValues[instanceSupportedInTarget].Min) && mpcPropertySource.Format.ScaleValues[instanceSupportedInSource].SetValue != mpcPropertyTarget.Format.ScaleValues[instanceSupportedInTarget].Off)
            {
                // The ContainsKey guard keeps Add from throwing on a repeated PgmName, so the
                // first subdevice recorded for a property is kept.
                if (!AutocorrectedProperties.ContainsKey(mpcPropertyTarget.PgmName))
                {
                    AutocorrectedProperties.Add(mpcPropertyTarget.PgmName, subdevice);
                }

                // A value below the target minimum is clamped and reported as autocorrected.
                // Example: source "5" with Min "10" sets "10" and records PgmName against this
                // subdevice.
                mpcPropertyTarget.Format.ScaleValues[instanceSupportedInTarget].SetValue = mpcPropertyTarget.Format.ScaleValues[instanceSupportedInTarget].Min;
            }
            else if (double.TryParse(mpcPropertySource.Format.ScaleValues[instanceSupportedInSource].SetValue, out sourceSetValue) && mpcPropertyTarget.Format.ScaleValues[instanceSupportedInTarget].Max != null && Convert.ToDouble(mpcPropertySource.Format.ScaleValues[instanceSupportedInSource].SetValue) > Convert.ToDouble(mpcPropertyTarget.Format.ScaleValues[instanceSupportedInTarget].Max) && mpcPropertySource.Format.ScaleValues[instanceSupportedInSource].SetValue != mpcPropertyTarget.Format.ScaleValues[instanceSupportedInTarget].Off)
            {
                if (!AutocorrectedProperties.ContainsKey(mpcPropertyTarget.PgmName))
                {
                    AutocorrectedProperties.Add(mpcPropertyTarget.PgmName, subdevice);
                }

                // A value above the target maximum is clamped to Max the same way. Example: source
                // "300" with Max "254" sets "254".
                mpcPropertyTarget.Format.ScaleValues[instanceSupportedInTarget].SetValue = mpcPropertyTarget.Format.ScaleValues[instanceSupportedInTarget].Max;
            }
            else if (mpcPropertySource.AccessType == null || mpcPropertySource.AccessType.Contains('R'))
            {
                // This is reached when the source value is not numeric, equals Off, or lies within
                // range. It copies only when the source AccessType is null or contains 'R';
                // otherwise the target SetValue stays as it was.
                mpcPropertyTarget.Format.ScaleValues[instanceSupportedInTarget].SetValue = Convert.ToString(GetMPCPropertyValue(mpcPropertySource, instanceSupportedInSource));
            }
        }

        /// <summary>
        /// Checks if the general feature module allowed MPC property is referred in the operating mode section.
        /// </summary>
        /// <param name="targetECGDescription">The target ecg description.</param>
        /// <param name="generalFeatureModuleSubDevice">The general feature module sub device.</param>
        /// <returns></returns>
        private bool CheckIfGFMAllowedMPCPropertyIsReferredInOperatingModeSection(ECGDescription targetECGDescription, IGeneralFeatureModuleInterface generalFeatureModuleSubDevice)
        {
            // A null target or a missing OperatingModes section counts as not referred.
            if (targetECGDescription != null && targetECGDescription.OperatingModes != null)
            {
                // Every setting of every operating mode is searched for a Ref equal to the
                // subdevice's PropSSOModeAllowed name. One match anywhere is enough to return
                // true.
                if ((from a in targetECGDescription.OperatingModes.OperatingModesList.SelectMany(x => x.Settings.Where(z => z.Ref == generalFeatureModuleSubDevice.PropSSOModeAllowed), (x, y) => y) select a).FirstOrDefault() != null)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Copies the LED module data.
        /// </summary>
        /// <param name="sourceECGDescription">The source ecg description.</param>
        /// <param name="targetECGDescription">The target ecg description.</param>
        private void CopyLEDModuleData(ECGDescription sourceECGDescription, ECGDescription targetECGDescription)
        {
            if (sourceECGDescription != null && targetECGDescription != null && sourceECGDescription.TWLEDModule != null && targetECGDescription.TWLEDModule != null)
            {
                // The copy is built only when both descriptions have a TWLEDModule. The target's
                // TWLEDModule is left as is, and a new object made from the source's name, ID,
                // type and custom flag goes into TWLEDModuleCopy.
                targetECGDescription.TWLEDModuleCopy = new TWLEDModuleBaseType(sourceECGDescription.TWLEDModule.LEDModuleName, sourceECGDescription.TWLEDModule.LEDModuleID, sourceECGDescription.TWLEDModule.LEDModuleType, sourceECGDescription.TWLEDModule.IsCustomType);
            }
        }

        /// <summary>
        /// Creates the dali properties.
        /// </summary>
        /// <param name="daliProperties">The dali properties.</param>
        /// <param name="targetECGDescription">The target ecg description.</param>
        /// <param name="i">The i.</param>
        private void CreateDaliProperties(DaliProperties daliProperties, ECGDescription targetECGDescription, int i)
        {
            // The device-level fields are overwritten from the target description on every call,
            // so the last call's values stand.
            daliProperties.DaliDeviceType = targetECGDescription.DaliProperties.DaliDeviceType;
            daliProperties.Programming = targetECGDescription.DaliProperties.Programming;
            daliProperties.DaliPropertyList = targetECGDescription.DaliProperties.DaliPropertyList;
            // The list is created only on first use, so repeated calls with different i add to the
            // same list.
            if (daliProperties.PropertyList == null)
            {
                daliProperties.PropertyList = new List<MPCProperty>();
            }

            // i must be a valid index into the target's PropertyList. Example: calls with i = 0
            // and then i = 2 leave target properties 0 and 2 in that order.
            daliProperties.PropertyList.Add(targetECGDescription.DaliProperties.PropertyList[i]);
        }

        /// <summary>
        /// Validates the  soft switch off values.
        /// </summary>
        /// <param name="mpcPropertyTarget">The mpc property target.</param>
        /// <param name="newSetValueinTargetAfterValidation">The new set valuein target after validation.</param>
        /// <returns></returns>
        private bool ValidateSoftSwitchOffValues(MPCProperty mpcPropertyTarget, decimal newSetValueinTargetAfterValidation)
        {
            // Only GFM-0:SSOMode-Time is checked. Zero always passes, and any other value must be
            // a key of the soft switch-off list.
            if (mpcPropertyTarget.PgmName == "GFM-0:SSOMode-Time" && newSetValueinTargetAfterValidation != 0M && !ConstantListValues.Instance.LoadSoftSwitchOffList().Any(x => x.Key == newSetValueinTargetAfterValidation))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Validates the tuning factor values.
        /// </summary>
        /// <param name="sourceSubDevice">The source sub device.</param>
        /// <param name="mpcPropertyTarget">The mpc property target.</param>
        /// <param name="newSetValueinTargetAfterValidation">The new set valuein target after validation.</param>
        private bool ValidateTuningFactorValues(SubDevice sourceSubDevice, MPCProperty mpcPropertyTarget, decimal newSetValueinTargetAfterValidation)
        {
            // Any property other than TF-0:TuningFactor passes without checks.
            if (mpcPropertyTarget.PgmName == "TF-0:TuningFactor")
            {
                ITuningFactorInterface tuningFactorPgmNames = new MPCTuningFactor();
                MPCProperty sourceTuningFactorUpperProperty = sourceSubDevice.PropertyList.FirstOrDefault(x => x.PgmName == tuningFactorPgmNames.TuningfactorMaximumLimit);
                MPCProperty sourceTuningFactorLowerProperty = sourceSubDevice.PropertyList.FirstOrDefault(x => x.PgmName == tuningFactorPgmNames.TuningFactorMinimumLimit);
                // Convert.ToInt32 on a decimal rounds to the nearest even integer, so 2.5 becomes
                // 2 and 3.5 becomes 4 before the range test.
                int TuningvalueofSelectedConfigLANcard = Convert.ToInt32(newSetValueinTargetAfterValidation);

                // If either limit property, or its Format or Scale, is missing, the value passes
                // unchecked.
                if (sourceTuningFactorUpperProperty != null && sourceTuningFactorUpperProperty.Format != null && sourceTuningFactorUpperProperty.Format.Scale != null && sourceTuningFactorLowerProperty != null && sourceTuningFactorLowerProperty.Format != null && sourceTuningFactorLowerProperty.Format.Scale != null)
                {
                    // The allowed window is the tightest of three bounds each side. The lower
                    // limit is the largest of the source lower property's Min, its SetValue and
                    // the target Min. The upper limit is the smallest of the source upper
                    // property's Max, its SetValue and the target Max. Example: lower values 0,
                    // 20, 10 give 20; upper values 100, 80, 120 give 80.
                    int tuningfactorLowerLimit = Math.Max(Convert.ToInt32(sourceTuningFactorLowerProperty.Format.Scale.Min), Math.Max(Convert.ToInt32(sourceTuningFactorLowerProperty.Format.Scale.SetValue), Convert.ToInt32(mpcPropertyTarget.Format.Scale.Min)));
                    int tuningfactorUpperLimit = Math.Min(Convert.ToInt32(sourceTuningFactorUpperProperty.Format.Scale.Max), Math.Min(Convert.ToInt32(sourceTuningFactorUpperProperty.Format.Scale.SetValue), Convert.ToInt32(mpcPropertyTarget.Format.Scale.Max)));

                    // Both limits are inclusive. With the window 20..80, the value 85 fails, and
                    // 20 and 80 pass.
                    if (TuningvalueofSelectedConfigLANcard < tuningfactorLowerLimit || TuningvalueofSelectedConfigLANcard > tuningfactorUpperLimit)
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Validates the TDCF values.
        /// </summary>
        /// <param name="sourceSubDevice">The source sub device.</param>
        /// <param name="mpcPropertyTarget">The mpc property target.</param>
        /// <param name="newSetValueinTargetAfterValidation">The new set value in target after validation.</param>
        private bool ValidateTDCFValues(SubDevice sourceSubDevice, MPCProperty mpcPropertyTarget, decimal newSetValueinTargetAfterValidation)
        {
            // Each recognised corridor property is matched against a list of allowed keys built
            // from the target's Scale Min and Max. Names not listed here fall through and pass.
            if (mpcPropertyTarget.PgmName == "TDiCorridor-1:FadeUpTime")
            {
                // FadeUpTime, CFFadeTime2 and FadeDownTime all use the same fade-time display
                // list.
                if (!ConstantListValues.Instance.TDCFFadeUpTimeDisplayValue(ConstantListValues.Instance.FadeTimeRangeValues(Convert.ToInt32(mpcPropertyTarget.Format.Scale.Min), Convert.ToInt32(mpcPropertyTarget.Format.Scale.Max))).Any(x => x.Key == newSetValueinTargetAfterValidation))
                {
                    return false;
                }
            }
            else if (mpcPropertyTarget.PgmName == ("TDiCorridor-1:PSTimeout"))
            {
                // The hold-time lists depend on the source subdevice's MainsFrequency SetValue.
                // That property must be present in the source PropertyList, because
                // FirstOrDefault's result is dereferenced directly.
                string deviceMaxFreqSetValue = sourceSubDevice.PropertyList.FirstOrDefault(y => y.PgmName == "MainsFrequency").Format.Scale.SetValue;
                // PSTimeout and TDStandByTime use the same hold-time list.
                if (!ConstantListValues.Instance.TDHoldTimeValues(deviceMaxFreqSetValue, Convert.ToInt32(mpcPropertyTarget.Format.Scale.Min), Convert.ToInt32(mpcPropertyTarget.Format.Scale.Max)).Any(x => x.Key == newSetValueinTargetAfterValidation))
                {
                    return false;
                }
            }
            else if (mpcPropertyTarget.PgmName == ("TDiCorridor-1:CFFadeTime2"))
            {
                if (!ConstantListValues.Instance.TDCFFadeUpTimeDisplayValue(ConstantListValues.Instance.FadeTimeRangeValues(Convert.ToInt32(mpcPropertyTarget.Format.Scale.Min), Convert.ToInt32(mpcPropertyTarget.Format.Scale.Max))).Any(x => x.Key == newSetValueinTargetAfterValidation))
                {
                    return false;
                }
            }
            else if (mpcPropertyTarget.PgmName == ("TDiCorridor-1:FadeDownTime"))
            {
                if (!ConstantListValues.Instance.TDCFFadeUpTimeDisplayValue(ConstantListValues.Instance.FadeTimeRangeValues(Convert.ToInt32(mpcPropertyTarget.Format.Scale.Min), Convert.ToInt32(mpcPropertyTarget.Format.Scale.Max))).Any(x => x.Key == newSetValueinTargetAfterValidation))
                {
                    return false;
                }
            }
            else if (mpcPropertyTarget.PgmName == ("TDiCorridor-1:TDStandByTime"))
            {
                string deviceMaxFreqSetValue = sourceSubDevice.PropertyList.FirstOrDefault(y => y.PgmName == "MainsFrequency").Format.Scale.SetValue;
                if (!ConstantListValues.Instance.TDHoldTimeValues(deviceMaxFreqSetValue, Convert.ToInt32(mpcPropertyTarget.Format.Scale.Min), Convert.ToInt32(mpcPropertyTarget.Format.Scale.Max)).Any(x => x.Key == newSetValueinTargetAfterValidation))
                {
                    return false;
                }
            }
            else if (mpcPropertyTarget.PgmName == ("TDiCorridor-1:CFHoldTime0"))
            {
                string deviceMaxFreqSetValue = sourceSubDevice.PropertyList.FirstOrDefault(y => y.PgmName == "MainsFrequency").Format.Scale.SetValue;
                // CFHoldTime0 has its own list, while CFHoldTime1 and CFHoldTime2 share a
                // different one.
                if (!ConstantListValues.Instance.CFHoldTimeValueTwoDaliEd2(deviceMaxFreqSetValue, Convert.ToInt32(mpcPropertyTarget.Format.Scale.Min), Convert.ToInt32(mpcPropertyTarget.Format.Scale.Max)).Any(x => x.Key == newSetValueinTargetAfterValidation))
                {
                    return false;
                }
            }
            else if (mpcPropertyTarget.PgmName == ("TDiCorridor-1:CFHoldTime1"))
            {
                string deviceMaxFreqSetValue = sourceSubDevice.PropertyList.FirstOrDefault(y => y.PgmName == "MainsFrequency").Format.Scale.SetValue;
                if (!ConstantListValues.Instance.CFHoldTimeFourAndSix(deviceMaxFreqSetValue, Convert.ToInt32(mpcPropertyTarget.Format.Scale.Min), Convert.ToInt32(mpcPropertyTarget.Format.Scale.Max)).Any(x => x.Key == newSetValueinTargetAfterValidation))
                {
                    return false;
                }
            }
            else if (mpcPropertyTarget.PgmName == ("TDiCorridor-1:CFHoldTime2"))
            {
                string deviceMaxFreqSetValue = sourceSubDevice.PropertyList.FirstOrDefault(y => y.PgmName == "MainsFrequency").Format.Scale.SetValue;
                if (!ConstantListValues.Instance.CFHoldTimeFourAndSix(deviceMaxFreqSetValue, Convert.ToInt32(mpcPropertyTarget.Format.Scale.Min), Convert.ToInt32(mpcPropertyTarget.Format.Scale.Max)).Any(x => x.Key == newSetValueinTargetAfterValidation))
                {
                    return false;
                }
            }

            // A matched property whose value is among the allowed keys, or any unmatched property,
            // passes.
            return true;
        }

        /// <summary>
        /// Validates the astro dim values.
        /// </summary>
        /// <param name="mpcPropertyTarget">The mpc property target.</param>
        /// <param name="newSetvalueInTarget">The new set value in target.</param>
        /// <param name="newValueTobeValidatedinTarget">The new value tobe validatedin target.</param>
        private bool ValidateAstroDIMValues(MPCProperty mpcPropertyTarget, decimal newSetvalueInTarget, decimal newValueTobeValidatedinTarget)
        {
            // Astro checks use the converted value newValueTobeValidatedinTarget, not the raw set
            // value, except for the 255 case below.
            if (mpcPropertyTarget.PgmName == "Astro-2:StartupFadeTime")
            {
                if (!ConstantListValues.Instance.AstroDimSwitchOnRangeValues().Any(x => x.Key == newValueTobeValidatedinTarget))
                {
                    return false;
                }
            }
            else if (mpcPropertyTarget.PgmName == "Astro-2:SwitchOFFFadeTime")
            {
                // A raw set value of 255 is checked as key 255 whatever its converted value was.
                // This only changes the local parameter and never the property.
                if (newSetvalueInTarget == 255)
                {
                    newValueTobeValidatedinTarget = 255;
                }

                if (!ConstantListValues.Instance.AstroDimSwitchOffRangeValues().Any(x => x.Key == newValueTobeValidatedinTarget))
                {
                    return false;
                }
            }
            else if (mpcPropertyTarget.PgmName == "Astro-2:AstroDIMFadeTime")
            {
                // AstroDIMFadeTime is checked against its own range list. Any other property name
                // passes at the final return.
                if (!ConstantListValues.Instance.AstroDimRangeValues().Any(x => x.Key == newValueTobeValidatedinTarget))
                {
                    return false;
                }
            }

            return true;
        }
    }
}
