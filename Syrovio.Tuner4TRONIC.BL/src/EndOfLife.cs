/*
 * Copies end-of-life settings between a sub-device's properties and a FeatureEndOfLife in the ECG
 * description's feature list, in both directions. ExtractFeatures builds the feature from the
 * enable and lifetime properties, whose names come from the passed interface.
 * UpdateSubdeviceFromFeatures writes the feature's values back by dividing each one by its
 * property's scale multiplier. The same interface should be passed to both calls so the property
 * names match.
 */
using Syrovio.Tuner4TRONIC.Common;
using Syrovio.Tuner4TRONIC.DataModel;
using System.Linq;

namespace Syrovio.Tuner4TRONIC.BL
{
    public static class EndOfLife
    {
        internal static void ExtractFeatures(SubDevice subDevice, ECGDescription ecgInstance, IEndOfLifeInterface endOfLifeInterface)
        {
            MapEOLFromSubDevice(subDevice, ecgInstance, endOfLifeInterface);
        }

        internal static void UpdateSubdeviceFromFeatures(SubDevice subDevice, ECGDescription ecgInstance, IEndOfLifeInterface endOfLifeInterface)
        {
            // Only the first FeatureEndOfLife in the list is used; if there is none, the
            // sub-device is not changed at all.
            FeatureEndOfLife feature = (FeatureEndOfLife)ecgInstance.Features.FirstOrDefault(x => x is FeatureEndOfLife);

            if (feature != null)
            {
                subDevice.Programming = feature.Programming;
                var enabledProperty = subDevice.PropertyList.FirstOrDefault(x => x.PgmName == endOfLifeInterface.EolEnable);
                var lifetimeProperty = subDevice.PropertyList.FirstOrDefault(x => x.PgmName == endOfLifeInterface.EolTimeValue);

                if (enabledProperty != null && feature.EndOfLifeEnabled != null)
                {
                    // Reverses the scale so that stored value = feature value / multiplier, e.g.
                    // lifetime 500 with multiplier 10 stores "50". A zero multiplier stores 0
                    // instead of dividing. Invariant culture keeps the decimal separator a dot.
                    decimal value = enabledProperty.Format.Scale.Multiplier == 0 ? 0 : (decimal)feature.EndOfLifeEnabled.Value / enabledProperty.Format.Scale.Multiplier;
                    enabledProperty.Format.Scale.SetValue = value.ToString(System.Globalization.CultureInfo.InvariantCulture);
                }

                if (lifetimeProperty != null && feature.LifeTimeValue != null)
                {
                    decimal value = lifetimeProperty.Format.Scale.Multiplier == 0 ? 0 : (decimal)feature.LifeTimeValue.Value / lifetimeProperty.Format.Scale.Multiplier;
                    lifetimeProperty.Format.Scale.SetValue = value.ToString(System.Globalization.CultureInfo.InvariantCulture);
                }
            }
        }

        #region Private Methods

        /// <summary>
        /// Maps the end of life from sub device.
        /// </summary>
        /// <param name="subDevice">The sub device.</param>
        /// <param name="ecgInstance">The ecg instance.</param>
        private static void MapEOLFromSubDevice(SubDevice subDevice, ECGDescription ecgInstance, IEndOfLifeInterface endOfLifeInterface)
        {
            // AddFeature registers the new feature under the sub-device name, and its fields are
            // then filled from the sub-device and the ECG metadata.
            FeatureEndOfLife featureEndOfLifeFeature = (FeatureEndOfLife)ecgInstance.Features.AddFeature(typeof(FeatureEndOfLife), subDevice.PgmName);
            featureEndOfLifeFeature.Programming = subDevice.Programming;
            featureEndOfLifeFeature.Locakable = subDevice.Lockable;
            featureEndOfLifeFeature.PgmName = subDevice.PgmName;
            featureEndOfLifeFeature.DeviceInterfaceTypes = ecgInstance.MetaData.InterfaceTypes;
            featureEndOfLifeFeature.EndOfLifeEnabled = MPCPropertyMapper.GetScaleResolvedProperty<int>(subDevice, endOfLifeInterface.EolEnable);
            featureEndOfLifeFeature.LifeTimeValue = MPCPropertyMapper.GetScaleResolvedProperty<int>(subDevice, endOfLifeInterface.EolTimeValue);
        }

        #endregion Private Methods
    }
}
