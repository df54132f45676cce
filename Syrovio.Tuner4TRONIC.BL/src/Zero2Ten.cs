/*
 * Maps the Zero2Ten sub-device to a FeatureZero2Ten and back, using fixed "ZeroToTen-0:" program
 * names. Extraction creates the feature with the operating-current feature as a dependency, links
 * the dimming-mode feature and collects supported dimming modes. It also reads voltages and levels
 * from the sub-device and the rated dimming range from metadata. The minimum dimming level is
 * stored in the feature after ReverseCalculateMinDIMLevelSetValueFor2DIM and converted back with
 * CalculateMinDIMLevelSetValueFor2DIM on update, so feature and device hold it in different forms.
 */
using Syrovio.Tuner4TRONIC.DataModel;
using Syrovio.Tuner4TRONIC.DataModel.Helper;
using static Syrovio.Tuner4TRONIC.DataModel.MPCDefinitionConstants;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Syrovio.Tuner4TRONIC.BL
{
    /// <summary>
    /// This class contain functions for converting MPC properties into features
    /// and converting features into MPC properties 
    /// </summary>
    public static class Zero2Ten
    {
        internal static void ExtractFeatures(SubDevice subDevice, ECGDescription ecgInstance)
        {
            MapZero2TenFeatureFromSubDevice(subDevice, ecgInstance);
        }

        /// <summary>
        /// Besides Programming, only the minimum dimming level is written back to the sub-device.
        /// </summary>
        internal static void UpdateSubdeviceFromFeatures(SubDevice subDevice, ECGDescription ecgInstance)
        {
            // The Any check guarantees that the FirstOrDefault below finds a feature, so zero2Ten
            // is not null when it is used.
            if (ecgInstance.Features.Any(x => x is FeatureZero2Ten))
            {
                FeatureZero2Ten zero2Ten = (FeatureZero2Ten)ecgInstance.Features.FirstOrDefault(x => x is FeatureZero2Ten);

                subDevice.Programming = zero2Ten.Programming;

                MPCProperty mpcMinDimmingLevel = subDevice.PropertyList.FirstOrDefault(x => x.PgmName == "ZeroToTen-0:MinDimmingLevel");
                if (mpcMinDimmingLevel != null && zero2Ten.MinDimmingLevel != null)
                {
                    // Format and Scale are not null-checked here, so the property must carry them.
                    // A zero multiplier yields 0. Convert.ToInt32 rounds half to even, so 12.5
                    // becomes 12 before the forward calculation.
                    var value = mpcMinDimmingLevel.Format.Scale.Multiplier == 0 ? 0 : ((decimal)zero2Ten.MinDimmingLevel.Value / mpcMinDimmingLevel.Format.Scale.Multiplier);
                    mpcMinDimmingLevel.Format.Scale.SetValue = zero2Ten.CalculateMinDIMLevelSetValueFor2DIM(Convert.ToInt32(value)).ToString();
                }
            }
        }

        #region private functions
        private static FeatureOperatingCurrent GetDependentdataModel(ECGDescription ecgInstance)
        {            
            // Supplies the operating-current feature that AddFeature receives as the new feature's
            // dependency.
            return (FeatureOperatingCurrent)ecgInstance.Features.GetFeature(typeof(FeatureOperatingCurrent));           
        }

        private static void MapZero2TenFeatureFromSubDevice(SubDevice subDevice, ECGDescription ecgInstance)
        {
            FeatureOperatingCurrent operatingCurrentdataModel = GetDependentdataModel(ecgInstance);
            
            FeatureZero2Ten zero2Ten = (FeatureZero2Ten)ecgInstance.Features.AddFeature(typeof(FeatureZero2Ten), operatingCurrentdataModel, subDevice.PgmName);

            if (zero2Ten != null)
            {
                zero2Ten.Programming = subDevice.Programming;
                zero2Ten.Locakable = subDevice.Lockable;
                zero2Ten.PgmName = subDevice.PgmName;
                zero2Ten.DeviceInterfaceTypes = ecgInstance.MetaData.InterfaceTypes;
                zero2Ten.DisplayInSummary = true;

                // Supported modes are resolved only when a dimming-mode feature already exists in
                // the collection.
                FeatureDimmingMode featureDimmingMode = (FeatureDimmingMode)ecgInstance.Features.GetFeature(typeof(FeatureDimmingMode));
                if (featureDimmingMode != null)
                {
                    List<DimmingModesPropertyValuePair<string, string>> applicableProperties = new List<DimmingModesPropertyValuePair<string, string>>();
                    zero2Ten.FeatureDimmingMode = featureDimmingMode;

                   

                    // The list is created only when absent, so any existing entries are kept and
                    // new modes are appended.
                    if(zero2Ten.SupportedDimmingModes == null)
                    {
                        zero2Ten.SupportedDimmingModes = new List<string>();
                    }
                    // Selects the dimming modes in which the ZeroToTen-0:Enable property has the
                    // value "1".
                    applicableProperties.Add(new DimmingModesPropertyValuePair<string, string>("ZeroToTen-0:Enable", "1"));
                    var supportedDimmingModes = DataModelHelper.Instance.GetSupportedDimmingModesForFeature(zero2Ten.FeatureDimmingMode.ModesCollection, applicableProperties);
                    foreach (var item in supportedDimmingModes)
                    {
                        zero2Ten.SupportedDimmingModes.Add(item);
                    }
                }

                zero2Ten.MinDimmingLevel = MPCPropertyMapper.GetScaleResolvedProperty<int>(subDevice, "ZeroToTen-0:MinDimmingLevel");

                // Value, default, minimum and maximum are all reverse-calculated, so range checks
                // on the feature compare numbers in the same form.
                if (zero2Ten.MinDimmingLevel != null)
                {
                    zero2Ten.MinDimmingLevel.Value = Convert.ToInt32(zero2Ten.ReverseCalculateMinDIMLevelSetValueFor2DIM(zero2Ten.MinDimmingLevel.Value));
                    zero2Ten.MinDimmingLevel.DefaultValue = Convert.ToInt32(zero2Ten.ReverseCalculateMinDIMLevelSetValueFor2DIM(zero2Ten.MinDimmingLevel.DefaultValue));
                    zero2Ten.MinDimmingLevel.MinValue = Convert.ToInt32(zero2Ten.ReverseCalculateMinDIMLevelSetValueFor2DIM(zero2Ten.MinDimmingLevel.MinValue));
                    zero2Ten.MinDimmingLevel.MaxValue = Convert.ToInt32(zero2Ten.ReverseCalculateMinDIMLevelSetValueFor2DIM(zero2Ten.MinDimmingLevel.MaxValue));
                }

                zero2Ten.MaxDimmingVoltage = MPCPropertyMapper.GetScaleResolvedProperty<double>(subDevice, "ZeroToTen-0:MaxDimmingVoltage");
                zero2Ten.MinDimmingVoltage = MPCPropertyMapper.GetScaleResolvedProperty<double>(subDevice, "ZeroToTen-0:MinDimmingVoltage");
                zero2Ten.MaxDimmingLevel = MPCPropertyMapper.GetScaleResolvedProperty<int>(subDevice, "ZeroToTen-0:MaxDimmingLevel");
                // The dimming range comes from the ECG metadata's rated range, not from a
                // sub-device property.
                zero2Ten.MinDimmingRange = ecgInstance.MetaData.RatedDimmingRange.Min;
                zero2Ten.MaxDimmingRange = ecgInstance.MetaData.RatedDimmingRange.Max;
            }

        }
        #endregion
    }
}
