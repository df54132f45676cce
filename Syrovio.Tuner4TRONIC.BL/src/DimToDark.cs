namespace Syrovio.Tuner4TRONIC.BL
{
    using System.Linq;
    using Syrovio.Tuner4TRONIC.DataModel;
    /// <summary>
    /// Class is used for DimToDark feature.
    /// </summary>
    public class DimToDark
    {
        /// <summary>
        /// Extracts the dim to dark features.
        /// </summary>
        /// <param name="subDevice">The sub device.</param>
        /// <param name="ecgInstance">The ecg instance.</param>
        /// <param name="dimToDark">The dim to dark.</param>
        internal static void ExtractFeatures(SubDevice subDevice, ECGDescription ecgInstance, IDimToDark dimToDark)
        {
            // DimtoDark feature is visible only if scale min is not equal to scale max and scale default.
            if (IsD2DMCPPropertySettable(subDevice, dimToDark))
            {
                // Insert FeatureDimToDark from subdevice
                MapDimToDarkFeatureFromSubDevice(subDevice, ecgInstance, dimToDark);
            }
        }

        /// <summary>
        /// Maps dim to dark feature from sub device.
        /// </summary>
        /// <param name="subDevice">The sub device.</param>
        /// <param name="ecgInstance">The ecg instance.</param>
        /// <param name="dimToDark">The dim to dark.</param>
        private static void MapDimToDarkFeatureFromSubDevice(SubDevice subDevice, ECGDescription ecgInstance, IDimToDark dimToDark)
        {
            // AddFeature can hand back null, so every field assignment below is guarded; nothing
            // is copied to the feature in that case.
            FeatureDimToDark featureDimToDark = (FeatureDimToDark)ecgInstance.Features.AddFeature(typeof(FeatureDimToDark), subDevice.PgmName);
            if (featureDimToDark != null)
            {
                featureDimToDark.Programming = subDevice.Programming;
                featureDimToDark.Locakable = subDevice.Lockable;
                featureDimToDark.PgmName = subDevice.PgmName;
                // Interface types come from the ECG metadata rather than the sub device, so every
                // feature of one ECG shares the same list.
                featureDimToDark.DeviceInterfaceTypes = ecgInstance.MetaData.InterfaceTypes;

                // Derive data
                featureDimToDark.IsDIMToDarkEnabled = MPCPropertyMapper.GetScaleResolvedProperty<int>(subDevice, dimToDark.PropD2DConfigEnable);
            }
        }

        /// <summary>
        /// Updates the sub device from the dim to dark feature.
        /// </summary>
        /// <param name="subDevice">The sub device.</param>
        /// <param name="ecgInstance">The ecg instance.</param>
        /// <param name="dimToDark">The dim to dark.</param>
        internal static void UpdateSubdeviceFromFeatures(SubDevice subDevice, ECGDescription ecgInstance, IDimToDark dimToDark)
        {
            // Only the first FeatureDimToDark in the ECG is used; if extraction never added one,
            // the sub device is left untouched.
            FeatureDimToDark featureDimToDark = (FeatureDimToDark)ecgInstance.Features.FirstOrDefault(x => x is FeatureDimToDark);
            if (featureDimToDark != null)
            {
                subDevice.Programming = featureDimToDark.Programming;
                MPCProperty d2wConfigEnable = subDevice.PropertyList.FirstOrDefault(x => x.PgmName == dimToDark.PropD2DConfigEnable);
                // A null IsDIMToDarkEnabled means the value was never resolved, so the stored
                // setting is kept as it is rather than overwritten with zero.
                if (d2wConfigEnable != null && d2wConfigEnable.Format != null && d2wConfigEnable.Format.Scale != null && featureDimToDark.IsDIMToDarkEnabled != null)
                {
                    // The feature holds the resolved value, and dividing by the multiplier turns
                    // it back into the raw device value, e.g. 1 with a multiplier of 1 gives "1".
                    // A zero multiplier writes 0 instead of throwing on the division.
                    decimal scaledValue = d2wConfigEnable.Format.Scale.Multiplier == 0 ? 0 : (decimal)featureDimToDark.IsDIMToDarkEnabled.Value / d2wConfigEnable.Format.Scale.Multiplier;
                    // Invariant culture keeps the decimal separator a dot whatever the machine
                    // locale is.
                    d2wConfigEnable.Format.Scale.SetValue = scaledValue.ToString(System.Globalization.CultureInfo.InvariantCulture);
                }
            }
        }

        /// <summary>
        /// Determines whether D2D MCP property settable.  if not, don't show the panel
        /// </summary>
        /// <param name="subDevice">The sub device.</param>
        /// <param name="dimToDark">The dim to dark.</param>
        /// <returns>True or false</returns>
        private static bool IsD2DMCPPropertySettable(SubDevice subDevice, IDimToDark dimToDark)
        {
            // The panel is hidden only when min, max and default of the enable property's scale
            // are all equal, so the value cannot be changed. If the property is missing, this
            // returns true and the feature is still added.
            if (subDevice.PropertyList.Any(x => x.PgmName == dimToDark.PropD2DConfigEnable)
                && subDevice.PropertyList.FirstOrDefault(y => y.PgmName == dimToDark.PropD2DConfigEnable).Format != null
                && subDevice.PropertyList.FirstOrDefault(y => y.PgmName == dimToDark.PropD2DConfigEnable).Format.Scale != null
                && subDevice.PropertyList.FirstOrDefault(y => y.PgmName == dimToDark.PropD2DConfigEnable).Format.Scale.Min == subDevice.PropertyList.FirstOrDefault(y => y.PgmName == dimToDark.PropD2DConfigEnable).Format.Scale.Max
                && subDevice.PropertyList.FirstOrDefault(y => y.PgmName == dimToDark.PropD2DConfigEnable).Format.Scale.Min == subDevice.PropertyList.FirstOrDefault(y => y.PgmName == dimToDark.PropD2DConfigEnable).Format.Scale.Default)
            {
                // Min == Max == Default means the device fixes the value, so there is nothing to
                // edit.
                return false;
            }
            return true;
        }
    }
}
