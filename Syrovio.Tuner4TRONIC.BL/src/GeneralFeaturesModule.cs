/*
 * Maps soft-switch-off settings between a sub-device's MPC properties and a
 * FeatureGeneralFeaturesModule. The property names come from an IGeneralFeatureModuleInterface, so
 * the same routines serve devices whose properties have different names. Extraction also extracts
 * dimming modes when no FeatureDimmingMode exists yet. It adds the general feature only when the
 * soft-switch-off enable property is not fixed by the device. Updating writes the enable flag and
 * the time back as scale set values, and it changes nothing when the feature was never added.
 */
namespace Syrovio.Tuner4TRONIC.BL
{
    using Syrovio.Tuner4TRONIC.DataModel;
    using System.Globalization;
    using System.Linq;

    /// <summary>
    /// For all general parameters, which are going to be present in product specific BL modules.
    /// Preparation for new generation control gear (like ECG with Engine 4.0 or AUX)
    /// </summary>
    public static class GeneralFeaturesModule
    {
        internal static void ExtractFeatures(SubDevice sdevice, ECGDescription ecgInstance, IGeneralFeatureModuleInterface generalFeaturesModuleInterfaceMPC)
        {
            #region Variables
            FeatureGeneralFeaturesModule featureGeneralFeaturesModule = null;

            // This is read before the dimming-mode extraction below. If that extraction runs, this
            // local stays null, so the general feature is added through the overload that takes no
            // dimming-mode feature.
            FeatureDimmingMode feature = (FeatureDimmingMode)ecgInstance.Features.GetFeature(typeof(FeatureDimmingMode));
            #endregion

            #region Dimming Mode (MPC property has not been mapped yet)
            // Dimming modes are extracted only when no dimming-mode feature exists yet and
            // operating modes are available.
            if (feature == null && ecgInstance.OperatingModes != null)
            {
                DimmingModes.ExtractDIMModes(ecgInstance);
            }

            #endregion

            // If the enable property is fixed by the device, no general feature is added, and the
            // later update then leaves the sub-device alone.
            if (IsSSOMCPPropertySettable(sdevice, generalFeaturesModuleInterfaceMPC))
            {
                #region GeneralFeatureIntegration
                if (feature != null)
                {
                    // An existing dimming-mode feature is passed to AddFeature together with the
                    // sub-device name.
                    featureGeneralFeaturesModule = (FeatureGeneralFeaturesModule)ecgInstance.Features.AddFeature(typeof(FeatureGeneralFeaturesModule), feature, sdevice.PgmName);
                }
                else
                {
                    featureGeneralFeaturesModule = (FeatureGeneralFeaturesModule)ecgInstance.Features.AddFeature(typeof(FeatureGeneralFeaturesModule), sdevice.PgmName);
                }

                // AddFeature can return null, and then no soft-switch-off properties are read.
                if (featureGeneralFeaturesModule != null)
                {
                    featureGeneralFeaturesModule.Locakable = sdevice.Lockable;
                    featureGeneralFeaturesModule.Programming = sdevice.Programming;
                    featureGeneralFeaturesModule.PgmName = sdevice.PgmName;

                    // DIM - Soft Switch Off
                    featureGeneralFeaturesModule.IsSoftSwitchOffAllowed = MPCPropertyMapper.GetScaleResolvedProperty<int>(sdevice, generalFeaturesModuleInterfaceMPC.PropSSOModeAllowed);
                    featureGeneralFeaturesModule.IsSoftSwitchOffEnabled = MPCPropertyMapper.GetScaleResolvedProperty<int>(sdevice, generalFeaturesModuleInterfaceMPC.PropSSOModeEnable);
                    featureGeneralFeaturesModule.SoftSwitchOff = MPCPropertyMapper.GetScaleResolvedProperty<int>(sdevice, generalFeaturesModuleInterfaceMPC.PropSSOModeTime);
                }

                #endregion
            }
        }

        internal static void UpdateSubdeviceFromFeatures(SubDevice subDevice, ECGDescription ecgInstance, IGeneralFeatureModuleInterface generalFeaturesModuleInterfaceMPC)
        {
            #region Variables
            // This is null when extraction did not add the feature, and then the sub-device is not
            // changed.
            FeatureGeneralFeaturesModule featureGeneralFeaturesModule = (FeatureGeneralFeaturesModule)ecgInstance.Features.FirstOrDefault(x => x is FeatureGeneralFeaturesModule);
            #endregion

            if (featureGeneralFeaturesModule != null)
            {
                subDevice.Programming = featureGeneralFeaturesModule.Programming;

                // DIM - Soft Switch Off
                MPCProperty mpcPropertySsoOn = subDevice.PropertyList.FirstOrDefault(x => x.PgmName == generalFeaturesModuleInterfaceMPC.PropSSOModeEnable);
                MPCProperty mpcPropertySsoAllowed = subDevice.PropertyList.FirstOrDefault(x => x.PgmName == generalFeaturesModuleInterfaceMPC.PropSSOModeAllowed);
                MPCProperty mpcPropertySsoTime = subDevice.PropertyList.FirstOrDefault(x => x.PgmName == generalFeaturesModuleInterfaceMPC.PropSSOModeTime);

                if (mpcPropertySsoOn != null && featureGeneralFeaturesModule.IsSoftSwitchOffEnabled != null)
                {
                    // The feature value is divided by the scale multiplier to get the raw set
                    // value, and a multiplier of 0 yields 0; e.g. an enable value of 1 with
                    // multiplier 1 is written as "1".
                    decimal resSsoOnOffTime = mpcPropertySsoOn.Format.Scale.Multiplier == 0 ? 0 : featureGeneralFeaturesModule.IsSoftSwitchOffEnabled.Value / mpcPropertySsoOn.Format.Scale.Multiplier;

                    mpcPropertySsoOn.Format.Scale.SetValue = resSsoOnOffTime.ToString(CultureInfo.InvariantCulture);
                }

                // Each write needs both the device property and the feature value; if either is
                // missing, that property keeps its current set value.
                if (mpcPropertySsoTime != null && featureGeneralFeaturesModule.SoftSwitchOff != null)
                {
                    decimal resSsoTime = mpcPropertySsoTime.Format.Scale.Multiplier == 0 ? 0 : featureGeneralFeaturesModule.SoftSwitchOff.Value / mpcPropertySsoTime.Format.Scale.Multiplier;

                    mpcPropertySsoTime.Format.Scale.SetValue = resSsoTime.ToString(CultureInfo.InvariantCulture);
                }
            }
        }

        /// <summary>
        /// Is the feature not configured by MPC inner logic
        /// </summary>
        /// <param name="subDevice"></param>
        /// <param name="generalFeaturesModuleInterfaceMPC"></param>
        /// <returns></returns>
        private static bool IsSSOMCPPropertySettable(SubDevice subDevice, IGeneralFeatureModuleInterface generalFeaturesModuleInterfaceMPC)
        {
            // Returns false only when the enable property exists and its scale Min, Max and
            // Default are all equal, e.g. 1, 1 and 1; a range such as Min 0, Max 1 gives true. A
            // device without the property also counts as settable.
            if (subDevice.PropertyList.Any(x => x.PgmName == generalFeaturesModuleInterfaceMPC.PropSSOModeEnable) && subDevice.PropertyList.FirstOrDefault(y => y.PgmName == generalFeaturesModuleInterfaceMPC.PropSSOModeEnable).Format.Scale.Min == subDevice.PropertyList.FirstOrDefault(y => y.PgmName == generalFeaturesModuleInterfaceMPC.PropSSOModeEnable).Format.Scale.Max
                && subDevice.PropertyList.FirstOrDefault(y => y.PgmName == generalFeaturesModuleInterfaceMPC.PropSSOModeEnable).Format.Scale.Min == subDevice.PropertyList.FirstOrDefault(y => y.PgmName == generalFeaturesModuleInterfaceMPC.PropSSOModeEnable).Format.Scale.Default)
            {
                return false;
            }

            return true;
        }
    }
}
