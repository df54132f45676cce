/*
 * Converts emergency-mode settings between a sub-device's MPC property list and the feature model
 * of an ECG description, for every channel the sub-device supports. ExtractFeatures builds one
 * FeatureEmergencyModeForMultipleInstance that holds a FeatureEmergencyMode per channel. It reads
 * each channel in order and stops at the first channel whose extraction throws.
 * UpdateSubdeviceFromFeatures goes the other way: it writes list element i back into
 * ScaleValues[i] of three emergency properties, dividing each value by that slot's multiplier. The
 * two paths share the property names "Emergency-0:DCLightLevel",
 * "Emergency-0:ConfigLock-DaliParamLock" and "Emergency-0:ConfigLock-DCLightLevelLock".
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Syrovio.Tuner4TRONIC.Common;
using Syrovio.Tuner4TRONIC.DataModel;
using Syrovio.Tools.Logging;

namespace Syrovio.Tuner4TRONIC.BL
{
    /// <summary>
    /// Stateless helper: every method takes the sub-device and ECG description it works on as
    /// arguments, so calls for different devices do not interfere.
    /// </summary>
    public static class Emergency
    {
        #region "ECG - MD Features Save/load"
        /// <summary>
        /// To Extract Emergency mode Feature
        /// </summary>
        /// <param name="subDevice"></param>
        /// <param name="ecgInstance"></param>
        internal static void ExtractFeatures(SubDevice subDevice, ECGDescription ecgInstance)
        {
            // Adds a new emergency feature to the ECG's feature collection and fills it from the
            // sub-device.
            MapEmergencyModeFeatureFromSubDevice(subDevice, ecgInstance);
        }
        /// <summary>
        /// To apply the Emergency Mode features
        /// </summary>
        /// <param name="subDevice"></param>
        /// <param name="ecgInstance"></param>
        internal static void UpdateSubdeviceFromFeatures(SubDevice subDevice, ECGDescription ecgInstance)
        {
            // Only the first emergency feature in the collection is used; if there is none, or its
            // list is null, the sub-device is left unchanged.
            FeatureEmergencyModeForMultipleInstance emergencyModeBehaviour = (FeatureEmergencyModeForMultipleInstance)ecgInstance.Features.FirstOrDefault(x => x is FeatureEmergencyModeForMultipleInstance);
            if (emergencyModeBehaviour != null)
            {
                if (emergencyModeBehaviour.FeatureEmergencyModeValuesofAllInstance != null)
                {
                    // The list can be shorter than the channel count when extraction stopped
                    // early, and then only the leading ScaleValues slots are written.
                    for (int i = 0; i < emergencyModeBehaviour.FeatureEmergencyModeValuesofAllInstance.Count; i++)
                    {
                        UpdateEmergencyModeEachInstanceValueToSubDevice(subDevice, emergencyModeBehaviour.FeatureEmergencyModeValuesofAllInstance[i], i);
                    }
                }
            }
        }
        /// <summary>
        /// To update the Emergency Mode features to the Subdevice
        /// </summary>
        /// <param name="subDevice"></param>
        /// <param name="emergencymodefeature"></param>
        private static void UpdateEmergencyModeEachInstanceValueToSubDevice(SubDevice subDevice, FeatureEmergencyMode emergencymodefeature, int instanceValue)
        {
            if (emergencymodefeature != null && subDevice != null)
            {
                // This runs for every channel, so the sub-device ends up with the Programming
                // value of the last list element.
                subDevice.Programming = emergencymodefeature.Programming;

                // Each property is found by its PgmName; a property that is absent, or a feature
                // value that is null, is skipped without error.
                MPCProperty dali = subDevice.PropertyList.FirstOrDefault(x => x.PgmName == "Emergency-0:DCLightLevel");
                if (dali != null)
                {
                    if (emergencymodefeature.Dalilevel != null)
                    {
                        // Turns the feature value back into a raw scale value: Dalilevel 200 with
                        // multiplier 2 gives "100". A zero multiplier writes "0" instead of
                        // dividing by zero, and InvariantCulture keeps "." as the decimal
                        // separator whatever the machine's locale.
                        decimal daliValue = dali.Format.ScaleValues[instanceValue].Multiplier == 0 ? 0 : (decimal)emergencymodefeature.Dalilevel.Value / dali.Format.ScaleValues[instanceValue].Multiplier;
                        dali.Format.ScaleValues[instanceValue].SetValue = daliValue.ToString(CultureInfo.InvariantCulture);
                    }
                }

                MPCProperty daliLockMPCProperty = subDevice.PropertyList.FirstOrDefault(x => x.PgmName == "Emergency-0:ConfigLock-DaliParamLock");
                if (daliLockMPCProperty != null)
                {
                    if (emergencymodefeature.LockDali != null)
                    {
                        // Same conversion as the light level, applied to this channel's
                        // DALI-parameter lock slot.
                        decimal daliLock = daliLockMPCProperty.Format.ScaleValues[instanceValue].Multiplier == 0 ? 0 : (decimal)emergencymodefeature.LockDali.Value / daliLockMPCProperty.Format.ScaleValues[instanceValue].Multiplier;
                        daliLockMPCProperty.Format.ScaleValues[instanceValue].SetValue = daliLock.ToString(CultureInfo.InvariantCulture);
                    }
                }

                MPCProperty lightLockMPCProperty = subDevice.PropertyList.FirstOrDefault(x => x.PgmName == "Emergency-0:ConfigLock-DCLightLevelLock");
                if (lightLockMPCProperty != null)
                {
                    if (emergencymodefeature.LockLight != null)
                    {
                        // Same conversion again, for the light-level lock slot of this channel.
                        decimal daliLock = lightLockMPCProperty.Format.ScaleValues[instanceValue].Multiplier == 0 ? 0 : (decimal)emergencymodefeature.LockLight.Value / lightLockMPCProperty.Format.ScaleValues[instanceValue].Multiplier;
                        lightLockMPCProperty.Format.ScaleValues[instanceValue].SetValue = daliLock.ToString(CultureInfo.InvariantCulture);

                    }
                }
            }
        }
        /// <summary>
        /// To get Dependent data model
        /// </summary>
        /// <param name="ecgInstance"></param>
        /// <returns></returns>
        private static FeatureOperatingCurrent GetDependentdataModel(ECGDescription ecgInstance)
        {
            // The operating-current feature found here is passed into each FeatureEmergencyMode
            // constructor, together with the dimming-mode feature.
            return (FeatureOperatingCurrent)ecgInstance.Features.GetFeature(typeof(FeatureOperatingCurrent));
        }
        /// <summary>
        /// To map the Emergency Mode feature from subdevice
        /// </summary>
        /// <param name="subDevice"></param>
        /// <param name="ecgInstance"></param>
        private static void MapEmergencyModeFeatureFromSubDevice(SubDevice subDevice, ECGDescription ecgInstance)
        {
            // The feature is registered under the sub-device's PgmName, and its per-channel list
            // is always replaced with a new empty one, so extracting again does not keep values
            // from an earlier run.
            FeatureEmergencyModeForMultipleInstance emergencymodefeature = (FeatureEmergencyModeForMultipleInstance)ecgInstance.Features.AddFeature(typeof(FeatureEmergencyModeForMultipleInstance), subDevice.PgmName);
            emergencymodefeature.DeviceInterfaceTypes = ecgInstance.MetaData.InterfaceTypes;
            emergencymodefeature.Programming = subDevice.Programming;
            emergencymodefeature.PgmName = subDevice.PgmName;
            emergencymodefeature.Locakable = subDevice.Lockable;
            emergencymodefeature.FeatureEmergencyModeValuesofAllInstance = new List<FeatureEmergencyMode>();
            // The bound is inclusive, so a MaxNumberofChannelsSupported of 3 reads channels 0, 1,
            // 2 and 3.
            for (int i = 0; i <= subDevice.MaxNumberofChannelsSupported; i++)
            {
                // The ECG description is switched to channel i before that channel's values are
                // read.
                ecgInstance.SetInstanceValue(i);
                FeatureEmergencyMode eachInstanceValue = ExtractEmergencyModeValueFromSubDevice(subDevice, ecgInstance, i);
                // A channel whose extraction failed returns null. Reading stops there, so list
                // positions keep matching channel numbers; the update path writes element i to
                // ScaleValues[i].
                if (eachInstanceValue != null)
                {
                    emergencymodefeature.FeatureEmergencyModeValuesofAllInstance.Add(eachInstanceValue);
                }
                else
                {
                    break;
                }
            }
        }
        /// <summary>
        /// To extract the Emergency mode from the Subdevice
        /// </summary> 
        /// <param name="subDevice"></param>
        /// <param name="ecgInstance"></param>
        /// <returns></returns>
        private static FeatureEmergencyMode ExtractEmergencyModeValueFromSubDevice(SubDevice subDevice, ECGDescription ecgInstance, int instanceValue)
        {
            try
            {
                // Everything inside the try is guarded: any exception is logged and turned into a
                // null result, which ends the channel loop in the caller.
                FeatureOperatingCurrent dataModel = GetDependentdataModel(ecgInstance);
                FeatureDimmingMode dimmingModedataModel = (FeatureDimmingMode)ecgInstance.Features.GetFeature(typeof(FeatureDimmingMode));
                FeatureEmergencyMode emergencymodefeature = new FeatureEmergencyMode(dataModel, dimmingModedataModel, instanceValue);
                emergencymodefeature.DeviceInterfaceTypes = ecgInstance.MetaData.InterfaceTypes;
                emergencymodefeature.Programming = subDevice.Programming;
                emergencymodefeature.PgmName = subDevice.PgmName;
                emergencymodefeature.Locakable = subDevice.Lockable;

                #region"MaxWarning and Min Warning DalieValue"
                // Without a rated dimming range, both warning levels keep the values the
                // constructor gave them.
                if (ecgInstance.MetaData.RatedDimmingRange != null)
                {
                    // From the level table for DALI 1 to 255, ordered by DALI value, this takes
                    // the first level whose LogOutput reaches the rated minimum. For example, if
                    // that first level is DALI 145, MinWarningDaliLevelValue becomes 145.
                    var minWarningDalivalue = DataModelHelper.Instance.LoadLevelValues(1d, 255d).OrderBy(y => y.Dali).FirstOrDefault(x => Convert.ToDouble(x.LogOutput) >= Convert.ToDouble(ecgInstance.MetaData.RatedDimmingRange.Min));
                    var maxWarningDalivalue = DataModelHelper.Instance.LoadLevelValues(1d, 255d).OrderBy(y => y.Dali).FirstOrDefault(x => Convert.ToDouble(x.LogOutput) >= Convert.ToDouble(ecgInstance.MetaData.RatedDimmingRange.Max));
                    // If no level reaches the rated value, FirstOrDefault gives null and that
                    // warning level is not set.
                    if (maxWarningDalivalue != null)
                    {
                        emergencymodefeature.MaxWarningDaliLevelValue = maxWarningDalivalue.Dali;
                    }
                    if (minWarningDalivalue != null)
                    {
                        emergencymodefeature.MinWarningDaliLevelValue = minWarningDalivalue.Dali;
                    }
                }
                #endregion
                #region Emergency Dali Level
                // Both properties are read as int values through the scale resolution; the update
                // path divides by the slot multiplier when writing them back.
                emergencymodefeature.Dalilevel = MPCPropertyMapper.GetScaleResolvedProperty<int>(subDevice, "Emergency-0:DCLightLevel");

                #endregion
                #region lock Dali
                emergencymodefeature.LockDali = MPCPropertyMapper.GetScaleResolvedProperty<int>(subDevice, "Emergency-0:ConfigLock-DaliParamLock");
                #endregion
                #region Lock Dali Level
                MPCProperty lockdali = MPCPropertyMapper.GetProperty(subDevice, "Emergency-0:ConfigLock-DCLightLevelLock");
                if (lockdali != null)
                {
                    if (lockdali.Format != null)
                    {
                        if (lockdali.Format.Scale != null)
                        {
                            // The light-level lock is read only when its scale has a real range
                            // (Min differs from Max). Otherwise LockLight keeps whatever the
                            // constructor gave it, and the update path writes it back only if it
                            // is not null.
                            if (lockdali.Format.Scale.Min != lockdali.Format.Scale.Max)
                            {
                                emergencymodefeature.LockLight = MPCPropertyMapper.GetScaleResolvedProperty<int>(subDevice, "Emergency-0:ConfigLock-DCLightLevelLock");
                            }

                        }
                    }
                }

                #endregion
                return emergencymodefeature;
            }
            catch (Exception ex) 
            {
                LogBook.Add(LogCategory.SYSTEM, LogType.Error, ex.Message);
                return null;
            }
        }
        #endregion
    }
}
