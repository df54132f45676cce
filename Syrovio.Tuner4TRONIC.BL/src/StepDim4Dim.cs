/*
 * Moves step-dim settings between a sub-device's programmable properties and a FeatureStepDim4Dim
 * held in an ECG description's feature list. ExtractFeatures builds the feature: it first makes
 * sure an operating-current feature exists, running OTConfig extraction if needed. It then copies
 * the sub-device flags, the supported dimming modes and the rated dimming range, and finally reads
 * the level and fade-time properties through ExtractSDNominallevel. UpdateSubdeviceFromFeatures
 * goes the other way: it finds the feature by PgmName and writes each value back divided by the
 * property's scale multiplier. Both directions take property names from the same
 * IStepDIM4DIMInterface, so each value is read from and written to the same named property.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Syrovio.Tuner4TRONIC.DataModel;
using Syrovio.Tuner4TRONIC.DataModel.Helper;
using static Syrovio.Tuner4TRONIC.DataModel.MPCDefinitionConstants;

namespace Syrovio.Tuner4TRONIC.BL
{
    public static class StepDim4Dim
    {
        /// <summary>
        /// This method extracts the StepDim-4-Dim features from the extracted ECG properties.
        /// </summary>
        /// <param name="sdevice">Source SubDevice</param>
        /// <param name="ecgInstance">ECG description instance</param>
        /// <param name="lumConfiguration">Luminaire data</param>
        /// <param name="stepDIM4DIMInterface">StepDim-4-Dim Device</param>
        internal static void ExtractFeatures(SubDevice sdevice, ECGDescription ecgInstance, ILuminaire lumConfiguration, IStepDIM4DIMInterface stepDIM4DIMInterface)
        {
            // The cast of a null result stays null, which is the case handled next.
            var opCurrent = (FeatureOperatingCurrent)ecgInstance.Features.GetFeature(typeof(FeatureOperatingCurrent));


            // With no operating-current feature yet, OTConfig extraction runs first so the
            // step-dim feature can be tied to one. OTConfig-1 is checked before OTConfig-2, and
            // each is paired with its own MPC definition object.
            if (opCurrent == null)
            {
                if (ecgInstance.SubDevices.Any(x => x.PgmName.Equals("OTConfig-1")))
                {
                    OTConfig.ExtractFeatures(ecgInstance.SubDevices.FirstOrDefault(x => x.PgmName.Equals("OTConfig-1")), ecgInstance,new MPCOTConfig4DIM(), lumConfiguration);
                    // Re-read after extraction so opCurrent reflects what that call left in the
                    // feature list. It may still be null.
                    opCurrent = (FeatureOperatingCurrent)ecgInstance.Features.GetFeature(typeof(FeatureOperatingCurrent));
                }
                else if(ecgInstance.SubDevices.Any(x => x.PgmName.Equals("OTConfig-2")))
                {
                    OTConfig.ExtractFeatures(ecgInstance.SubDevices.FirstOrDefault(x => x.PgmName.Equals("OTConfig-2")), ecgInstance, new MPCOTConfig24DIM(), lumConfiguration);
                    opCurrent = (FeatureOperatingCurrent)ecgInstance.Features.GetFeature(typeof(FeatureOperatingCurrent));
                }
            }

            // opCurrent may be null here when neither OTConfig sub-device exists. AddFeature's
            // result is cast and null-checked below, so nothing further is set when no feature
            // comes back.
            var stepDIM4DIM = (FeatureStepDim4Dim)ecgInstance.Features.AddFeature(typeof(FeatureStepDim4Dim), opCurrent, sdevice.PgmName);

            var featureDimmingMode = (FeatureDimmingMode)ecgInstance.Features.GetFeature(typeof(FeatureDimmingMode));

            if (stepDIM4DIM != null)
            {
                stepDIM4DIM.Locakable = sdevice.Lockable;
                stepDIM4DIM.Programming = sdevice.Programming;
                stepDIM4DIM.PgmName = sdevice.PgmName;
                // Starts as an empty range and receives Min and Max only when the ECG metadata
                // carries a rated dimming range.
                stepDIM4DIM.RatedDimmingRange = new PropertyBase<double>();

                if (featureDimmingMode != null)
                {
                    stepDIM4DIM.FeatureDimmingMode = featureDimmingMode;

                    // Property/value pairs passed to the helper together with the dimming-mode
                    // collection to pick which modes apply to this sub-device.
                    var propFeaturePairCollection = new List<DimmingModesPropertyValuePair<string, string>>();

                    // An existing list is reused, so the modes found below are appended to any
                    // already present.
                    if (stepDIM4DIM.SupportedDimmingModes == null)
                    {
                        stepDIM4DIM.SupportedDimmingModes = new List<string>();
                    }
                  
                    // For SD-0 and SD-1 the pairs name that sub-device's own Control-SDEnable
                    // property with the values 1, 2 and 3. Any other PgmName leaves the list empty
                    // before the helper is called.
                    if (sdevice.PgmName == "SD-0")
                    {
                        propFeaturePairCollection.Add(new DimmingModesPropertyValuePair<string, string>(@"SD-0:Control-SDEnable","1"));
                        propFeaturePairCollection.Add(new DimmingModesPropertyValuePair<string, string>( @"SD-0:Control-SDEnable","2"));
                        propFeaturePairCollection.Add(new DimmingModesPropertyValuePair<string, string>( @"SD-0:Control-SDEnable","3"));
                    }
                    else if (sdevice.PgmName == "SD-1")
                    {
                        propFeaturePairCollection.Add(new DimmingModesPropertyValuePair<string, string>( @"SD-1:Control-SDEnable","1"));
                        propFeaturePairCollection.Add(new DimmingModesPropertyValuePair<string, string>( @"SD-1:Control-SDEnable","2"));
                        propFeaturePairCollection.Add(new DimmingModesPropertyValuePair<string, string>( @"SD-1:Control-SDEnable","3"));
                    }

                   

                    foreach (string mode in DataModelHelper.Instance.GetSupportedDimmingModesForFeature(stepDIM4DIM.FeatureDimmingMode.ModesCollection, propFeaturePairCollection))
                    {
                        stepDIM4DIM.SupportedDimmingModes.Add(mode);
                    }
                }

                // Both bounds are copied from the ECG metadata together, so the range is either
                // fully filled or left empty.
                if (null != ecgInstance && ecgInstance.MetaData.RatedDimmingRange != null)
                {
                    stepDIM4DIM.RatedDimmingRange.MaxValue = ecgInstance.MetaData.RatedDimmingRange.Max;
                    stepDIM4DIM.RatedDimmingRange.MinValue = ecgInstance.MetaData.RatedDimmingRange.Min;
                }

                // Level and fade times are read only once the feature exists, and after the
                // dimming setup above.
                ExtractSDNominallevel(sdevice, stepDIM4DIM, stepDIM4DIMInterface);
            }
        }

        /// <summary>
        /// Update subdevice on saving form a feature
        /// </summary>
        internal static void UpdateSubdeviceFromFeatures(SubDevice subDevice, ECGDescription ecgInstance, IStepDIM4DIMInterface stepDIM4DIMInterface)
        {
            // The step-dim feature extracted from this sub-device, matched by PgmName, is written back.
            var stepDIM4DIM = (FeatureStepDim4Dim)ecgInstance.Features.FirstOrDefault(x => x is FeatureStepDim4Dim && ((FeatureStepDim4Dim)x).PgmName == subDevice.PgmName);
            // When no feature carries this sub-device's PgmName, the sub-device is left unchanged.
            if (stepDIM4DIM != null)
            {
                subDevice.Programming = stepDIM4DIM.Programming;
                // Each property is looked up by the interface's name. Properties absent from the
                // sub-device, or values never extracted, are skipped individually.
                var mpcProperty = subDevice.PropertyList.FirstOrDefault(x => x.PgmName == stepDIM4DIMInterface.SDNominallevel);

                if (mpcProperty != null && stepDIM4DIM.SDNominalLevelCurrent != null)
                {
                    // The feature value is divided by the scale multiplier to get the stored
                    // setting. For example, 300 with multiplier 2 gives "150", and 7 with
                    // multiplier 2 gives "3.5". A multiplier of 0 writes "0" instead of dividing
                    // by zero.
                    decimal mpWert = mpcProperty.Format.Scale.Multiplier;
                    decimal setValue = mpWert == 0 ? 0 : stepDIM4DIM.SDNominalLevelCurrent.Value / mpWert;
                    // Invariant culture keeps '.' as the decimal separator whatever the machine's
                    // locale is.
                    mpcProperty.Format.Scale.SetValue = setValue.ToString(CultureInfo.InvariantCulture);
                }

                // Same division-by-multiplier write-back as above, for the step-dim level.
                var sdlevel = subDevice.PropertyList.FirstOrDefault(x => x.PgmName == stepDIM4DIMInterface.SDLevel);
                if (sdlevel != null && stepDIM4DIM.SDLevelCurrent != null)
                {
                    decimal mpWert = sdlevel.Format.Scale.Multiplier;
                    decimal setValue = mpWert == 0 ? 0 : stepDIM4DIM.SDLevelCurrent.Value / mpWert;
                    sdlevel.Format.Scale.SetValue = setValue.ToString(CultureInfo.InvariantCulture);
                }

                // Start fade time, written back with the same multiplier rule.
                var startFadeTime = subDevice.PropertyList.FirstOrDefault(x => x.PgmName == stepDIM4DIMInterface.SDStartFadeTime);
                if (startFadeTime != null && stepDIM4DIM.StartFadeTime != null)
                {
                    decimal mpWert = startFadeTime.Format.Scale.Multiplier;
                    decimal setValue = mpWert == 0 ? 0 : stepDIM4DIM.StartFadeTime.Value / mpWert;
                    startFadeTime.Format.Scale.SetValue = setValue.ToString(CultureInfo.InvariantCulture);
                }

                // End fade time, written back with the same multiplier rule.
                var endFadeTime = subDevice.PropertyList.FirstOrDefault(x => x.PgmName == stepDIM4DIMInterface.SDEndFadeTime);
                if (endFadeTime != null && stepDIM4DIM != null && stepDIM4DIM.EndFadeTime != null)
                {
                    decimal mpWert = endFadeTime.Format.Scale.Multiplier;
                    decimal setValue = mpWert == 0 ? 0 : stepDIM4DIM.EndFadeTime.Value / mpWert;
                    endFadeTime.Format.Scale.SetValue = setValue.ToString(CultureInfo.InvariantCulture);
                }

                // The SDHoldFadeTime property is filled from the feature's HoldTime.
                var holdFadeTime = subDevice.PropertyList.FirstOrDefault(x => x.PgmName == stepDIM4DIMInterface.SDHoldFadeTime);
                if (holdFadeTime != null && stepDIM4DIM.HoldTime != null)
                {
                    decimal mpWert = holdFadeTime.Format.Scale.Multiplier;
                    decimal setValue = mpWert == 0 ? 0 : stepDIM4DIM.HoldTime.Value / mpWert;
                    holdFadeTime.Format.Scale.SetValue = setValue.ToString(CultureInfo.InvariantCulture);
                }

                // Switch-on fade time, the last of the six properties written back.
                var switchonTime = subDevice.PropertyList.FirstOrDefault(x => x.PgmName == stepDIM4DIMInterface.SDSwitchOnFadeTime);
                if (switchonTime != null && stepDIM4DIM.SwitchOnFadeTime != null)
                {
                    decimal mpWert = switchonTime.Format.Scale.Multiplier;
                    decimal setValue = mpWert == 0 ? 0 : stepDIM4DIM.SwitchOnFadeTime.Value / mpWert;
                    switchonTime.Format.Scale.SetValue = setValue.ToString(CultureInfo.InvariantCulture);
                }
            }
        }

        /// <summary>
        /// Reads up to six properties by the interface's names into the feature. Any property the
        /// sub-device lacks leaves the matching feature value as it was.
        /// </summary>
        private static void ExtractSDNominallevel(SubDevice sdevice, FeatureStepDim4Dim fstepDim4Dim, IStepDIM4DIMInterface stepDIM4DIMInterface)
        {
            // The nominal level is looked up through MPCPropertyMapper.GetProperty, while the
            // other five are found directly in PropertyList by PgmName.
            var mpcPropSDNominallevel = MPCPropertyMapper.GetProperty(sdevice, stepDIM4DIMInterface.SDNominallevel);
            if (mpcPropSDNominallevel != null && fstepDim4Dim != null)
            {
                fstepDim4Dim.SDNominalLevelCurrent = new PropertyBase<int>(sdevice.PgmName, mpcPropSDNominallevel.PgmName);
                // ResolveScale turns the property's scale into an int-typed value tagged with the
                // sub-device and property names. UpdateSubdeviceFromFeatures later writes this
                // same property back through its multiplier.
                fstepDim4Dim.SDNominalLevelCurrent = MPCFormatResolver.ResolveScale<int>(mpcPropSDNominallevel.Format.Scale, sdevice.PgmName, mpcPropSDNominallevel.PgmName);
            }

            var mpcPropSDLevel = sdevice.PropertyList.Find(prop => prop.PgmName == stepDIM4DIMInterface.SDLevel);
            if (mpcPropSDLevel != null && fstepDim4Dim != null)
            {
                fstepDim4Dim.SDLevelCurrent = new PropertyBase<int>(sdevice.PgmName, mpcPropSDLevel.PgmName);
                // The step-dim level is read with the same scale resolution as the nominal level.
                fstepDim4Dim.SDLevelCurrent = MPCFormatResolver.ResolveScale<int>(mpcPropSDLevel.Format.Scale, sdevice.PgmName, mpcPropSDLevel.PgmName);
            }

            var mpcPropSDSwitchOnFadeTime = sdevice.PropertyList.Find(prop => prop.PgmName == stepDIM4DIMInterface.SDSwitchOnFadeTime);
            if (mpcPropSDSwitchOnFadeTime != null && fstepDim4Dim != null)
            {
                // Switch-on fade time is read into SwitchOnFadeTime.
                fstepDim4Dim.SwitchOnFadeTime = MPCFormatResolver.ResolveScale<int>(mpcPropSDSwitchOnFadeTime.Format.Scale, sdevice.PgmName, mpcPropSDSwitchOnFadeTime.PgmName);
            }

            var mpcPropSDStartFadeTime = sdevice.PropertyList.Find(prop => prop.PgmName == stepDIM4DIMInterface.SDStartFadeTime);
            if (mpcPropSDStartFadeTime != null && fstepDim4Dim != null)
            {
                // Start fade time is read into StartFadeTime.
                fstepDim4Dim.StartFadeTime = MPCFormatResolver.ResolveScale<int>(mpcPropSDStartFadeTime.Format.Scale, sdevice.PgmName, mpcPropSDStartFadeTime.PgmName);
            }

            var mpcPropSDEndFadeTime = sdevice.PropertyList.Find(prop => prop.PgmName == stepDIM4DIMInterface.SDEndFadeTime);
            if (mpcPropSDEndFadeTime != null && fstepDim4Dim != null)
            {
                // End fade time is read into EndFadeTime.
                fstepDim4Dim.EndFadeTime = MPCFormatResolver.ResolveScale<int>(mpcPropSDEndFadeTime.Format.Scale, sdevice.PgmName, mpcPropSDEndFadeTime.PgmName);
            }

            var mpcPropSDHoldFadeTime = sdevice.PropertyList.Find(prop => prop.PgmName == stepDIM4DIMInterface.SDHoldFadeTime);
            if (mpcPropSDHoldFadeTime != null && fstepDim4Dim != null)
            {
                // The SDHoldFadeTime property fills HoldTime, matching the name pairing used on
                // write-back.
                fstepDim4Dim.HoldTime = MPCFormatResolver.ResolveScale<int>(mpcPropSDHoldFadeTime.Format.Scale, sdevice.PgmName, mpcPropSDHoldFadeTime.PgmName);
            }
        }
    }
}
