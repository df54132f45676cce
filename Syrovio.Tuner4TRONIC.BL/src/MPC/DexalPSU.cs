/*
 * Copies the Dexal power-supply setting between a sub-device and its ECG feature list, in both
 * directions. ExtractFeatures builds a FeatureDexalPSU from the sub-device: its programming and
 * lockable flags, its name, the device's interface types and the property named by
 * dexalPSU.PropDexalEnable. UpdateSubDeviceFromFeatures reads that feature back and writes the
 * programming flag and the scaled value into the sub-device.
 */
namespace Syrovio.Tuner4TRONIC.BL.MPC
{
    using System.Linq;
    using System.Globalization;

    using Syrovio.Tuner4TRONIC.DataModel;

    public static class DexalPSU
    {
        internal static void ExtractFeatures(SubDevice subDevice, ECGDescription ecgInstance, IDexalPSU dexalPSU)
        {
            // set relation for Dexal
            MapDexalFeatureFromSubDevice(subDevice, ecgInstance, dexalPSU);
        }

        internal static void UpdateSubDeviceFromFeatures(SubDevice subDevice, ECGDescription ecgInstance, IDexalPSU dexalPSU)
        {
            // get feature
            FeatureDexalPSU featureDexalPSU = (FeatureDexalPSU)ecgInstance.Features.FirstOrDefault(x => x is FeatureDexalPSU);
            // Without a FeatureDexalPSU in the list, the sub-device is left unchanged.
            if (featureDexalPSU != null)
            {
                subDevice.Programming = featureDexalPSU.Programming;

                // get property
                MPCProperty dexalEnable = subDevice.PropertyList.FirstOrDefault(x => x.PgmName == dexalPSU.PropDexalEnable);
                if (dexalEnable != null && dexalEnable.Format != null && dexalEnable.Format.Scale != null && featureDexalPSU.DexalPowerSupplyUnit != null)
                {
                    // calculate property value
                    decimal value = dexalEnable.Format.Scale.Multiplier == decimal.Zero ? decimal.Zero : ((decimal)featureDexalPSU.DexalPowerSupplyUnit.Value / dexalEnable.Format.Scale.Multiplier);
                    dexalEnable.Format.Scale.SetValue = value.ToString(CultureInfo.InvariantCulture);
                }
            }
        }

        private static void MapDexalFeatureFromSubDevice(SubDevice subDevice, ECGDescription ecgInstance, IDexalPSU dexalPSU)
        {
            FeatureDexalPSU featureDexalPSU = (FeatureDexalPSU)ecgInstance.Features.AddFeature(typeof(FeatureDexalPSU), subDevice.PgmName);
            // When AddFeature yields null, no field is copied.
            if (featureDexalPSU != null)
            {
                featureDexalPSU.Programming = subDevice.Programming;
                featureDexalPSU.Locakable = subDevice.Lockable;
                featureDexalPSU.PgmName = subDevice.PgmName;

                // InterfaceTypes found in device description must be set in feature.
                featureDexalPSU.DeviceInterfaceTypes = ecgInstance.MetaData.InterfaceTypes;
                
                // set property
                featureDexalPSU.DexalPowerSupplyUnit = MPCPropertyMapper.GetScaleResolvedProperty<int>(subDevice, dexalPSU.PropDexalEnable);
            }
        }
    }
}
