/*
 * Moves dimming settings between an MPC sub-device and the FeatureDimming of an ECG description,
 * in both directions. ExtractFeatures adds a new FeatureDimming and copies the programming and
 * lock flags, the name and the description's interface types into it. It then reads the minimum
 * dim level and the dimming curve as scale-resolved integers. UpdateSubDeviceFromFeatures writes
 * back: it copies Programming, then divides each of those two values by its property's scale
 * multiplier and stores the result as text in SetValue.
 */
using Syrovio.Tuner4TRONIC.DataModel;
using Syrovio.Tuner4TRONIC.DevelopmentSettings;
using System.Globalization;
using System.Linq;

namespace Syrovio.Tuner4TRONIC.BL.MPC
{
    public static class Dimming
    {
        internal static void ExtractFeatures(SubDevice subDevice, ECGDescription ecgInstance)
        {
            MapDimmingFeatureFromSubDevice(subDevice, ecgInstance);
        }

        /// <summary>
        /// This function update the device values in the MPC from the feature list values
        /// </summary>
        internal static void UpdateSubDeviceFromFeatures(SubDevice subDevice, ECGDescription ecgInstance)
        {
            // Only the first dimming feature is used; if there is none, the sub-device is left
            // untouched, Programming included.
            var dimmingFeature = ecgInstance.Features.FirstOrDefault(x => x is FeatureDimming) as FeatureDimming;
            if (dimmingFeature != null)
            {
                subDevice.Programming = dimmingFeature.Programming;

                var dimCurve = subDevice.PropertyList.FirstOrDefault(x => x.PgmName == "DimmingA-0:DimmingCurve");
                if (dimCurve != null && dimCurve.Format != null && dimCurve.Format.Scale != null && dimmingFeature.DimmingCurve != null)
                {
                    // Divides the feature's value by the multiplier: a curve value of 3 with
                    // multiplier 2 gives 1.5, stored as "1.5" with a point on any locale; a
                    // multiplier of 0 stores 0 instead of dividing.
                    decimal value = dimCurve.Format.Scale.Multiplier == 0 ? 0 : (decimal)dimmingFeature.DimmingCurve.Value / dimCurve.Format.Scale.Multiplier;
                    dimCurve.Format.Scale.SetValue = value.ToString(CultureInfo.InvariantCulture);
                }

                var minDimLevel = subDevice.PropertyList.FirstOrDefault(x => x.PgmName == "DimmingA-0:MinDimLevel");
                if (minDimLevel != null && minDimLevel.Format != null && minDimLevel.Format.Scale != null && dimmingFeature.DimmingLevel != null)
                {
                    // Same conversion as for the curve; a missing property, format, scale or level
                    // skips only this one value.
                    decimal value = minDimLevel.Format.Scale.Multiplier == 0 ? 0 : (decimal)dimmingFeature.DimmingLevel.Value / minDimLevel.Format.Scale.Multiplier;
                    minDimLevel.Format.Scale.SetValue = value.ToString(CultureInfo.InvariantCulture);
                }
            }
        }

        /// <summary>
        /// This function to create Dimming feature from MPC database
        /// </summary>
        private static void MapDimmingFeatureFromSubDevice(SubDevice subDevice, ECGDescription ecgInstance)
        {
            // If AddFeature gives back anything other than a FeatureDimming, the cast yields null
            // and no fields are set.
            var newFeature = ecgInstance.Features.AddFeature(typeof(FeatureDimming), subDevice.PgmName) as FeatureDimming;
            if (newFeature != null)
            {
                newFeature.Programming = subDevice.Programming;
                newFeature.Locakable = subDevice.Lockable;
                newFeature.PgmName = subDevice.PgmName;
                newFeature.DeviceInterfaceTypes = ecgInstance.MetaData.InterfaceTypes;

                //Dimming Level
                newFeature.DimmingLevel = MPCPropertyMapper.GetScaleResolvedProperty<int>(subDevice, "DimmingA-0:MinDimLevel");

                //Dimming Curve
                newFeature.DimmingCurve = MPCPropertyMapper.GetScaleResolvedProperty<int>(subDevice, "DimmingA-0:DimmingCurve");
            }
        }
    }
}
