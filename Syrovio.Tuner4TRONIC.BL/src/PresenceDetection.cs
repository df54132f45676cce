/*
 * Maps presence-detection settings between a sub-device's PD-0 properties and a
 * FeaturePresenceDetection in the ECG description; the settings are output level, start and end
 * fade time, and hold time. Extraction first looks for the operating-current feature, because the
 * new presence-detection feature is added with it. If that feature is missing, extraction builds
 * it by running OTConfig extraction on an OTConfig-1 or OTConfig-2 sub-device. It then copies the
 * rated dimming range, the dimming modes usable when PD-0:Control-PDEnable is 1, and the four
 * scale-resolved parameters. The update path writes those four values back by dividing each by its
 * property's scale multiplier.
 */
using Syrovio.Tuner4TRONIC.Common;
using Syrovio.Tuner4TRONIC.DataModel;
using Syrovio.Tuner4TRONIC.DataModel.Helper;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
namespace Syrovio.Tuner4TRONIC.BL
{
    public static class PresenceDetection
    {
        internal static void ExtractFeatures(SubDevice subDevice, ECGDescription ecgInstance, ILuminaire lumConfiguration)
        {
            MapPresenceDetectionFromSubDevice(subDevice, ecgInstance, lumConfiguration);
        }

        internal static void UpdateSubdeviceFromFeatures(SubDevice subDevice, ECGDescription ecgInstance)
        {
            // When no presence-detection feature exists, every block below is skipped and the
            // sub-device keeps its values; a null subDevice is likewise ignored.
            FeaturePresenceDetection opfeature = (FeaturePresenceDetection)ecgInstance.Features.FirstOrDefault(x => x is FeaturePresenceDetection);

            if (subDevice != null)
            {
                if (opfeature != null)
                {
                    subDevice.Programming = opfeature.Programming;
                }

                var outputLevel = subDevice.PropertyList.FirstOrDefault(x => x.PgmName == "PD-0:PDLevel");
                if (outputLevel != null && opfeature != null && opfeature.OutputLevel != null)
                {
                    // Inverse of the scale, e.g. level 80 with multiplier 4 stores "20"; a zero
                    // multiplier stores 0 instead of dividing.
                    decimal value = outputLevel.Format.Scale.Multiplier == 0 ? 0 : (decimal)opfeature.OutputLevel.Value / outputLevel.Format.Scale.Multiplier;
                    outputLevel.Format.Scale.SetValue = value.ToString(System.Globalization.CultureInfo.InvariantCulture);
                }

                // The three time properties follow the same pattern, each written only when both
                // the property and its feature value are present.
                var startFadeTime = subDevice.PropertyList.FirstOrDefault(x => x.PgmName == "PD-0:StartFadeTime");
                if (startFadeTime != null && opfeature != null && opfeature.StartFadeTime != null)
                {
                    decimal value = startFadeTime.Format.Scale.Multiplier == 0 ? 0 : (decimal)opfeature.StartFadeTime.Value / startFadeTime.Format.Scale.Multiplier;
                    startFadeTime.Format.Scale.SetValue = value.ToString(System.Globalization.CultureInfo.InvariantCulture);
                }
                var endFadeTime = subDevice.PropertyList.FirstOrDefault(x => x.PgmName == "PD-0:EndFadeTime");
                if (endFadeTime != null && opfeature != null && opfeature.EndFadeTime != null)
                {
                    decimal value = endFadeTime.Format.Scale.Multiplier == 0 ? 0 : (decimal)opfeature.EndFadeTime.Value / endFadeTime.Format.Scale.Multiplier;
                    endFadeTime.Format.Scale.SetValue = value.ToString(System.Globalization.CultureInfo.InvariantCulture);
                }
                var holdTime = subDevice.PropertyList.FirstOrDefault(x => x.PgmName == "PD-0:HoldTime");
                if (holdTime != null && opfeature != null && opfeature.HoldTime != null)
                {
                    decimal value = holdTime.Format.Scale.Multiplier == 0 ? 0 : (decimal)opfeature.HoldTime.Value / holdTime.Format.Scale.Multiplier;
                    holdTime.Format.Scale.SetValue = value.ToString(System.Globalization.CultureInfo.InvariantCulture);
                }
             }
        }

        #region Private Methods

        /// <summary>
        /// Extracts the presence detection features.
        /// </summary>
        /// <param name="subDevice">The sub device.</param>
        /// <param name="featurePresenceDetection">The feature presence detection.</param>
        private static void ExtractPDParameters(SubDevice subDevice, FeaturePresenceDetection featurePresenceDetection)
        {
            // Lock and programming state are copied before the four PD-0 values are read through
            // the scale resolver.
            featurePresenceDetection.Programming = subDevice.Programming;
            featurePresenceDetection.Locakable = subDevice.Lockable;
            featurePresenceDetection.PgmName = subDevice.PgmName;

            // Each value is resolved as an int through its property's scale, the forward
            // counterpart of the division in UpdateSubdeviceFromFeatures.
            featurePresenceDetection.EndFadeTime = MPCPropertyMapper.GetScaleResolvedProperty<int>(subDevice, "PD-0:EndFadeTime");
            featurePresenceDetection.OutputLevel = MPCPropertyMapper.GetScaleResolvedProperty<int>(subDevice, "PD-0:PDLevel");
            featurePresenceDetection.StartFadeTime = MPCPropertyMapper.GetScaleResolvedProperty<int>(subDevice, "PD-0:StartFadeTime");
            featurePresenceDetection.HoldTime = MPCPropertyMapper.GetScaleResolvedProperty<int>(subDevice, "PD-0:HoldTime");
        }


        #endregion Private Methods

        /// <summary>
        /// Adds the presence detection feature for the corresponding ECG container.
        /// </summary>
        /// <param name="subDevice">The subdevice containing presence detection parameters.</param>
        /// <param name="ecgInstance">The ecg description instance</param>
        /// <param name="lumConfiguration">The luminaire instance data.</param>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Complex method."), SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Complex method.")]
        private static void MapPresenceDetectionFromSubDevice(SubDevice subDevice, ECGDescription ecgInstance, ILuminaire lumConfiguration)
        {
            // AddFeature below takes the operating-current feature, so when it has not been
            // extracted yet it is built on demand here.
            FeatureOperatingCurrent operatingCurrent = (FeatureOperatingCurrent)ecgInstance.Features.GetFeature(typeof(FeatureOperatingCurrent));

            if (operatingCurrent == null)
            {
                // OTConfig-1 takes priority over OTConfig-2, and each uses its own definition
                // constants. If neither exists, the operating current stays null and is passed to
                // AddFeature as null.
                if (ecgInstance.SubDevices.Any(x => x.PgmName.Equals("OTConfig-1")))
                {
                    OTConfig.ExtractFeatures(ecgInstance.SubDevices.FirstOrDefault(x => x.PgmName.Equals("OTConfig-1")), ecgInstance, new MPCDefinitionConstants.MPCOTConfig4DIM(), lumConfiguration);
                    operatingCurrent = (FeatureOperatingCurrent)ecgInstance.Features.GetFeature(typeof(FeatureOperatingCurrent));
                }
                else if (ecgInstance.SubDevices.Any(x => x.PgmName.Equals("OTConfig-2")))
                {
                    OTConfig.ExtractFeatures(ecgInstance.SubDevices.FirstOrDefault(x => x.PgmName.Equals("OTConfig-2")), ecgInstance, new MPCDefinitionConstants.MPCOTConfig24DIM(), lumConfiguration);
                    operatingCurrent = (FeatureOperatingCurrent)ecgInstance.Features.GetFeature(typeof(FeatureOperatingCurrent));
                }
            }
            FeaturePresenceDetection featurePresenceDetection = (FeaturePresenceDetection)ecgInstance.Features.AddFeature(typeof(FeaturePresenceDetection), operatingCurrent, subDevice.PgmName);

            if (featurePresenceDetection != null)
            {
                // The range bounds are copied only when both the metadata and its rated dimming
                // range are present.
                if (ecgInstance.MetaData != null && ecgInstance.MetaData.RatedDimmingRange != null)
                {
                    featurePresenceDetection.MinOutputRange = ecgInstance.MetaData.RatedDimmingRange.Min;
                    featurePresenceDetection.MaxOutputRange = ecgInstance.MetaData.RatedDimmingRange.Max;
                }

                var featureDimmingMode = (FeatureDimmingMode)ecgInstance.Features.GetFeature(typeof(FeatureDimmingMode));

                if (featureDimmingMode != null)
                {
                    List<DimmingModesPropertyValuePair<string, string>> dimmingCondition = new List<DimmingModesPropertyValuePair<string, string>>();
                    featurePresenceDetection.FeatureDimmingMode = featureDimmingMode;
                    // An existing list is reused and extended; a new one is created only when none
                    // is set.
                    if (featurePresenceDetection.SupportedDimmingModes == null)
                    {
                        featurePresenceDetection.SupportedDimmingModes = new List<string>();
                    }

                    // Only dimming modes that satisfy the condition PD-0:Control-PDEnable = 1 are
                    // added as supported modes.
                    dimmingCondition.Add(new DimmingModesPropertyValuePair<string, string>(
                    "PD-0:Control-PDEnable",
                    "1"));

                    foreach (var supportedMode in DataModelHelper.Instance.GetSupportedDimmingModesForFeature(featurePresenceDetection.FeatureDimmingMode.ModesCollection, dimmingCondition))
                    {
                        featurePresenceDetection.SupportedDimmingModes.Add(supportedMode);
                    }
                }

                // The parameters are read whether or not a dimming-mode feature was found.
                ExtractPDParameters(subDevice, featurePresenceDetection);
            }
        }
    }
}
