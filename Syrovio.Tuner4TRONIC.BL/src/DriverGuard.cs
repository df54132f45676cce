/*
 * Moves driver-guard settings back and forth between a sub-device's MPC property list and a
 * FeatureDriverGuard held in an ECG description's feature list. ExtractFeatures adds the feature
 * and fills it from the "DG-0:" properties, "RatedPower" and "OverPowerShutDown".
 * UpdateSubdeviceFromFeatures writes the feature's values back as scale set values. The power
 * derating level is a percentage on the device but an absolute power in the feature, so both
 * directions convert it through the rated power. The update path expects the feature to be in the
 * list already, and extraction is what puts it there.
 */
namespace Syrovio.Tuner4TRONIC.BL
{
    using Syrovio.Tuner4TRONIC.DataModel;
    using System;
    using System.Globalization;
    using System.Linq;

    public class DriverGuard
    {
        /// <summary>
        /// Reading entry point; the mapping method it calls adds the feature to
        /// ecgInstance.Features and fills it.
        /// </summary>
        internal static void ExtractFeatures(SubDevice subDevice, ECGDescription ecgInstance)
        {
            MapDriverGuardFeatureFromSubDevice(subDevice, ecgInstance);
        }

        internal static void UpdateSubdeviceFromFeatures(SubDevice subDevice, ECGDescription ecgInstance)
        {
            // Takes the first FeatureDriverGuard in the list, and its members are used below
            // without checking it for null, so extraction must have added it first.
            FeatureDriverGuard featureDriverveGuard = (FeatureDriverGuard)ecgInstance.Features.FirstOrDefault(x => x is FeatureDriverGuard);

            subDevice.Programming = featureDriverveGuard.Programming;

            if (featureDriverveGuard.PrestartDerating != null)
            {
                MPCProperty mpcPropertyDerating = subDevice.PropertyList.FirstOrDefault(x => x.PgmName == "DG-0:PrestartDerating");
                if (mpcPropertyDerating != null)
                {
                    // The feature value is divided by the property's scale multiplier to get the
                    // raw set value, and a multiplier of 0 writes 0 instead of dividing; e.g. 50
                    // with multiplier 0.5 is written as "100".
                    decimal resolution = mpcPropertyDerating.Format.Scale.Multiplier == 0 ? 0 : featureDriverveGuard.PrestartDerating.Value / mpcPropertyDerating.Format.Scale.Multiplier;

                    // Invariant culture keeps the decimal separator a period whatever the
                    // machine's locale is.
                    mpcPropertyDerating.Format.Scale.SetValue = resolution.ToString(CultureInfo.InvariantCulture);
                }
            }

            if (featureDriverveGuard.DeratingLevel != null)
            {
                MPCProperty mpcPropertyDeratingLevel = subDevice.PropertyList.FirstOrDefault(x => x.PgmName == "DG-0:DeratingLevel");
                if (mpcPropertyDeratingLevel != null)
                {
                    decimal resolution = mpcPropertyDeratingLevel.Format.Scale.Multiplier == 0 ? 0 : featureDriverveGuard.DeratingLevel.Value / mpcPropertyDeratingLevel.Format.Scale.Multiplier;

                    mpcPropertyDeratingLevel.Format.Scale.SetValue = resolution.ToString(CultureInfo.InvariantCulture);
                }
            }
            if (featureDriverveGuard.MaxPower != null)
            {
                MPCProperty mpcPropertyMaxPower = subDevice.PropertyList.FirstOrDefault(x => x.PgmName == "DG-0:PowerDeratingLevel");
                if (mpcPropertyMaxPower != null)
                {
                    // Turns the absolute max power back into a percentage of rated power before
                    // scaling; e.g. MaxPower 40 and RatedPower 50 give 80.0, and with multiplier 1
                    // Convert.ToInt32 writes "80".
                    double percentageValue = (double)featureDriverveGuard.MaxPower.Value / featureDriverveGuard.RatedPower.Value * 100;
                    int resolution = Convert.ToInt32(mpcPropertyMaxPower.Format.Scale.Multiplier == 0 ? 0 : Convert.ToDecimal(percentageValue) / mpcPropertyMaxPower.Format.Scale.Multiplier);

                    mpcPropertyMaxPower.Format.Scale.SetValue = resolution.ToString(CultureInfo.InvariantCulture);
                }
            }
            // Only the presence of the shut-off property is checked here; no check on the
            // feature's value guards this write.
            MPCProperty mpcPropertyShutOff = subDevice.PropertyList.FirstOrDefault(x => x.PgmName == "OverPowerShutDown");
            if (mpcPropertyShutOff != null)
            {
                decimal resolution = mpcPropertyShutOff.Format.Scale.Multiplier == 0 ? 0 : featureDriverveGuard.ShutOff.Value / mpcPropertyShutOff.Format.Scale.Multiplier;

                mpcPropertyShutOff.Format.Scale.SetValue = resolution.ToString(CultureInfo.InvariantCulture);
            }

            MPCProperty mpcPropertyDriverGuardOnOff = subDevice.PropertyList.FirstOrDefault(x => x.PgmName == "DG-0:Enable");
            // Only the enable states 0 and 3 are written back; extraction turns any other device
            // value into -1, and that value leaves the property untouched.
            if (mpcPropertyDriverGuardOnOff != null && (featureDriverveGuard.EnableDriverGuard.Value == 0 || featureDriverveGuard.EnableDriverGuard.Value == 3))
            {
                decimal resolution = mpcPropertyDriverGuardOnOff.Format.Scale.Multiplier == 0 ? 0 : featureDriverveGuard.EnableDriverGuard.Value / mpcPropertyDriverGuardOnOff.Format.Scale.Multiplier;

                mpcPropertyDriverGuardOnOff.Format.Scale.SetValue = resolution.ToString(CultureInfo.InvariantCulture);
            }
        }

        private static void MapDriverGuardFeatureFromSubDevice(SubDevice subDevice, ECGDescription ecgInstance)
        {
            // AddFeature can return null, and then nothing is mapped.
            FeatureDriverGuard featureDriverveGuard = (FeatureDriverGuard)ecgInstance.Features.AddFeature(typeof(FeatureDriverGuard), subDevice.PgmName);
            if (featureDriverveGuard != null)
            {
                featureDriverveGuard.Programming = subDevice.Programming;
                featureDriverveGuard.PgmName = subDevice.PgmName;
                featureDriverveGuard.Locakable = subDevice.Lockable;

                ExtractEnableDriverGuard(subDevice, featureDriverveGuard);
                featureDriverveGuard.PrestartDerating = MPCPropertyMapper.GetScaleResolvedProperty<int>(subDevice, "DG-0:PrestartDerating");
                featureDriverveGuard.DeratingLevel = MPCPropertyMapper.GetScaleResolvedProperty<int>(subDevice, "DG-0:DeratingLevel");
                // RatedPower has to be read before ExtractMaxPower, because the max power is
                // derived from it and is skipped when it is null.
                featureDriverveGuard.RatedPower = MPCPropertyMapper.GetScaleResolvedProperty<int>(subDevice, "RatedPower");
                ExtractMaxPower(subDevice, featureDriverveGuard);

                featureDriverveGuard.ShutOff = MPCPropertyMapper.GetScaleResolvedProperty<int>(subDevice, "OverPowerShutDown");
            }
        }

        private static void ExtractMaxPower(SubDevice subDevice, FeatureDriverGuard featureDriverGuard)
        {
            MPCProperty PowerDeratingLevelProduct = MPCPropertyMapper.GetProperty(subDevice, "DG-0:PowerDeratingLevel");
            // MaxPower is derived only when the derating level has a scale whose Max differs from
            // Min and the rated power is known; otherwise this method leaves MaxPower as it was.
            if (PowerDeratingLevelProduct != null && PowerDeratingLevelProduct.Format != null && PowerDeratingLevelProduct.Format.Scale != null && PowerDeratingLevelProduct.Format.Scale.Max != PowerDeratingLevelProduct.Format.Scale.Min && featureDriverGuard.RatedPower != null)
            {
                PropertyBase<double> mpcPropertyMaxPower = MPCPropertyMapper.GetScaleResolvedProperty<double>(subDevice, "DG-0:PowerDeratingLevel");
                featureDriverGuard.MaxPower = new PropertyBase<int>(subDevice.PgmName, "DG-0:PowerDeratingLevel");
                // Converts the device percentage to absolute power, e.g. level 80 and rated power
                // 50 give 4000, rounded to int and then integer-divided by 100 to 40. DefaultValue
                // divides before rounding instead. MinValue and MaxValue are also multiplied by
                // the resolved property's multiplier.
                featureDriverGuard.MaxPower.Value = Convert.ToInt32(mpcPropertyMaxPower.Value * featureDriverGuard.RatedPower.Value) / 100;
                featureDriverGuard.MaxPower.DefaultValue = Convert.ToInt32(mpcPropertyMaxPower.DefaultValue * featureDriverGuard.RatedPower.Value / 100);
                featureDriverGuard.MaxPower.MinValue = Convert.ToInt32(Convert.ToDecimal(mpcPropertyMaxPower.MinValue) * Convert.ToDecimal(featureDriverGuard.RatedPower.Value) / 100 * mpcPropertyMaxPower.Multiplier);
                featureDriverGuard.MaxPower.MaxValue = Convert.ToInt32(Convert.ToDecimal(mpcPropertyMaxPower.MaxValue) * Convert.ToDecimal(featureDriverGuard.RatedPower.Value) / 100 * mpcPropertyMaxPower.Multiplier);
            }
        }

        private static void ExtractEnableDriverGuard(SubDevice subDevice, FeatureDriverGuard featureDriverGuard)
        {
            PropertyBase<int> mpcPropertyEnableDriverGuard = MPCPropertyMapper.GetScaleResolvedProperty<int>(subDevice, "DG-0:Enable");
            if (mpcPropertyEnableDriverGuard != null)
            {
                featureDriverGuard.EnableDriverGuard = new PropertyBase<int>(subDevice.PgmName, mpcPropertyEnableDriverGuard.PropertyPgmName);
                // 0 and 3 are the only enable states accepted; any other default or value becomes
                // -1, which the update path never writes back.
                if (mpcPropertyEnableDriverGuard.DefaultValue == 0)
                {
                    featureDriverGuard.EnableDriverGuard.DefaultValue = 0;
                }
                else if (mpcPropertyEnableDriverGuard.DefaultValue == 3)
                {
                    featureDriverGuard.EnableDriverGuard.DefaultValue = 3;
                }
                else
                {
                    featureDriverGuard.EnableDriverGuard.DefaultValue = -1;
                }
                if (mpcPropertyEnableDriverGuard.Value == 0)
                {
                    featureDriverGuard.EnableDriverGuard.Value = 0;
                }
                else if (mpcPropertyEnableDriverGuard.Value == 3)
                {
                    featureDriverGuard.EnableDriverGuard.Value = 3;
                }
                else
                {
                    featureDriverGuard.EnableDriverGuard.Value = -1;
                }
            }
        }
    }
}
