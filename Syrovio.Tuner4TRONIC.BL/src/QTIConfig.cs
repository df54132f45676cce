/*
 * Translates a QTiConfig sub-device into two features on an ECG description and writes them back
 * again. ExtractFeatures registers a lamp and energy-saving feature and an emergency-mode feature
 * on ecgInstance.Features, each filled from scale-resolved QTiConfig-0 properties of the
 * sub-device. The emergency feature also gets warning DALI levels from the physical minimum level
 * and the rated dimming range. UpdateSubdeviceFromFeatures finds those features by type and writes
 * each value into the matching property's Scale.SetValue, dividing by the scale multiplier. Both
 * directions use the same six property names, so renaming one must be done on both sides.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Syrovio.Tuner4TRONIC.DataModel;
using Syrovio.Tuner4TRONIC.Common;
using Syrovio.Tuner4TRONIC.Resources;
using Syrovio.Tuner4TRONIC.DAL;

namespace Syrovio.Tuner4TRONIC.BL
{
    /// <summary>
    /// Class to Represent the QTi related Features and their subdevice properties Extraction and Update
    /// </summary>
    public static class QTIConfig
    {
        /// <summary>
        /// This method extract all features supported by QTIConfig subdevice
        /// </summary>
        /// <param name="subDevice">Target QTiConfig Subdevice</param>
        /// <param name="ecgInstance">ECG Instance</param>
        internal static void ExtractFeatures(SubDevice subDevice, ECGDescription ecgInstance)
        {
            // Both mappers register their feature under subDevice.PgmName and read from the same
            // sub-device; UpdateSubdeviceFromFeatures later finds these features by type alone,
            // not by that name.
            MapLampEnergySavingFeatureFromSubDevice(subDevice, ecgInstance);
            MapEmergencyModeFeatureFromSubDevice(subDevice, ecgInstance);
        }

        /// <summary>
        /// This method updates subdevice properties from the corresponding QTIConfig features
        /// </summary>
        /// <param name="subDevice">The QTiConfig target subdevice</param>
        /// <param name="ecgInstance">ECG Instance</param>
        internal static void UpdateSubdeviceFromFeatures(SubDevice subDevice, ECGDescription ecgInstance)
        {
            //Update lamp and EnergySaving Features
            FeatureLampAndEnergySaving featureLampAndEnergySavingInstance = (FeatureLampAndEnergySaving)ecgInstance.Features.FirstOrDefault(x => x is FeatureLampAndEnergySaving);

            // With no sub-device nothing is written, although the feature lookup above has already
            // run.
            if (subDevice != null)
            {
                // The sub-device's Programming flag is taken from the feature, which is the
                // reverse of the copy made during extraction.
                if (featureLampAndEnergySavingInstance != null)
                {
                    //Map Porgramming Flag -feature visbikity
                    subDevice.Programming = featureLampAndEnergySavingInstance.Programming;
                }

                //QTIConfig - ConfigLock-BurnInFunc
                MPCProperty burnInFuncProperty = subDevice.PropertyList.FirstOrDefault(x => x.PgmName == "QTiConfig-0:ConfigLock-BurnInFunc");
                // A property is written only when it exists on the sub-device, the feature exists
                // and the feature value is set; otherwise the property keeps its current SetValue.
                if (burnInFuncProperty != null && featureLampAndEnergySavingInstance !=null && featureLampAndEnergySavingInstance.ActivateBurnInEnabled != null)
                {
                    // The feature holds the scale-resolved value, so dividing by the multiplier
                    // gives the raw value again: a feature value of 10 with a multiplier of 0.5
                    // stores 20. A zero multiplier stores 0 instead of dividing by zero.
                    decimal v1 = burnInFuncProperty.Format.Scale.Multiplier == 0 ? 0 : (decimal)featureLampAndEnergySavingInstance.ActivateBurnInEnabled.Value / burnInFuncProperty.Format.Scale.Multiplier;
                    // Invariant culture keeps the decimal separator a dot whatever the machine's
                    // regional settings are.
                    burnInFuncProperty.Format.Scale.SetValue = v1.ToString(System.Globalization.CultureInfo.InvariantCulture);
                }

                //QTIConfig - EnergySaverLamps
                MPCProperty energySaverLampsProperty = subDevice.PropertyList.FirstOrDefault(x => x.PgmName == "QTiConfig-0:ConfigLock-EnergySaverLamps");
                // Same pattern as burn-in: the lamp operation mode is divided back by this
                // property's own multiplier.
                if (energySaverLampsProperty != null && featureLampAndEnergySavingInstance != null && featureLampAndEnergySavingInstance.LampOperationMode != null)
                {
                    decimal v1 = energySaverLampsProperty.Format.Scale.Multiplier == 0 ? 0 : (decimal)featureLampAndEnergySavingInstance.LampOperationMode.Value / energySaverLampsProperty.Format.Scale.Multiplier;
                    energySaverLampsProperty.Format.Scale.SetValue = v1.ToString(System.Globalization.CultureInfo.InvariantCulture);
                }

                //QTIConfig - BurnInTime
                MPCProperty burnInTimeProperty = subDevice.PropertyList.FirstOrDefault(x => x.PgmName == "QTiConfig-0:BurnInTime");
                // Burn-in time follows the same null checks and multiplier division.
                if (burnInTimeProperty != null && featureLampAndEnergySavingInstance != null && featureLampAndEnergySavingInstance.BurnInTime != null)
                {
                    decimal v1 = burnInTimeProperty.Format.Scale.Multiplier == 0 ? 0 : (decimal)featureLampAndEnergySavingInstance.BurnInTime.Value / burnInTimeProperty.Format.Scale.Multiplier;
                    burnInTimeProperty.Format.Scale.SetValue = v1.ToString(System.Globalization.CultureInfo.InvariantCulture);
                }

                //Update Emergency features
                FeatureEmergencyMode featureEmergencyModeInstance = (FeatureEmergencyMode)ecgInstance.Features.FirstOrDefault(x => x is FeatureEmergencyMode);
                // This overwrites the Programming value set from the lamp feature above, so when
                // both features exist the emergency feature's flag is the one kept.
                if (featureEmergencyModeInstance != null)
                {
                    //Map Porgramming Flag -feature visbikity
                    subDevice.Programming = featureEmergencyModeInstance.Programming;
                }

                //QTIConfig - DCLightLevel
                MPCProperty dimLevelProperty = subDevice.PropertyList.FirstOrDefault(x => x.PgmName == "QTiConfig-0:DCLightLevel");
                // The three emergency values are written back only when GetScaleResolvedProperty
                // returned a non-null value for them during extraction.
                if (dimLevelProperty != null && featureEmergencyModeInstance != null && featureEmergencyModeInstance.Dalilevel != null)
                {
                    decimal v1 = dimLevelProperty.Format.Scale.Multiplier == 0 ? 0 : (decimal)featureEmergencyModeInstance.Dalilevel.Value / dimLevelProperty.Format.Scale.Multiplier;
                    dimLevelProperty.Format.Scale.SetValue = v1.ToString(System.Globalization.CultureInfo.InvariantCulture);
                }

                //QTIConfig - ConfigLock-DaliParamLock
                MPCProperty configLockDALIParamLockProperty = subDevice.PropertyList.FirstOrDefault(x => x.PgmName == "QTiConfig-0:ConfigLock-DaliParamLock");
                if (configLockDALIParamLockProperty != null && featureEmergencyModeInstance != null && featureEmergencyModeInstance.LockDali != null)
                {
                    decimal v1 = configLockDALIParamLockProperty.Format.Scale.Multiplier == 0 ? 0 : (decimal)featureEmergencyModeInstance.LockDali.Value / configLockDALIParamLockProperty.Format.Scale.Multiplier;
                    configLockDALIParamLockProperty.Format.Scale.SetValue = v1.ToString(System.Globalization.CultureInfo.InvariantCulture);
                }

                //QTIConfig - ConfigLock-DCLightLevelLock
                MPCProperty dCLightLevelLockProperty = subDevice.PropertyList.FirstOrDefault(x => x.PgmName == "QTiConfig-0:ConfigLock-DCLightLevelLock");
                if (dCLightLevelLockProperty != null && featureEmergencyModeInstance != null && featureEmergencyModeInstance.LockLight != null)
                {
                    decimal v1 = dCLightLevelLockProperty.Format.Scale.Multiplier == 0 ? 0 : (decimal)featureEmergencyModeInstance.LockLight.Value / dCLightLevelLockProperty.Format.Scale.Multiplier;
                    dCLightLevelLockProperty.Format.Scale.SetValue = v1.ToString(System.Globalization.CultureInfo.InvariantCulture);
                }
            }
        }

        /// <summary>
        /// This method will map Emergency Mode feature 
        /// </summary>
        /// <param name="subDevice">The qti subdevice</param>
        /// <param name="ecgInstance">the ecg instance</param>
        private static void MapEmergencyModeFeatureFromSubDevice(SubDevice subDevice, ECGDescription ecgInstance)
        {
            // AddFeature creates or returns the emergency feature keyed by the sub-device name;
            // when it returns null, the later steps still run but skip every assignment to the
            // feature.
            FeatureEmergencyMode featureEmergencyModeInstance = (FeatureEmergencyMode)ecgInstance.Features.AddFeature(typeof(FeatureEmergencyMode), subDevice.PgmName);
            if (featureEmergencyModeInstance != null)
            {
                featureEmergencyModeInstance.Programming = subDevice.Programming;
                featureEmergencyModeInstance.Locakable = subDevice.Lockable;
                featureEmergencyModeInstance.PgmName = subDevice.PgmName;
                // Only the emergency feature receives the device interface types from the ECG
                // metadata.
                featureEmergencyModeInstance.DeviceInterfaceTypes = ecgInstance.MetaData.InterfaceTypes;
            }

            // The DALI properties list is optional, and null here makes the lookup below fall back
            // to the DT6 sub-device.
            List<MPCProperty> daliProperties = null;
            if (ecgInstance.DaliProperties != null)
            {
                daliProperties = ecgInstance.DaliProperties.PropertyList;
            }

            // Two constant sets give the property name of the physical minimum level: one as named
            // in the DALI properties, one as named on the DT6 sub-device.
            IDaliSettings dALIPropertiesMPCProperties = new MPCDefinitionConstants.MPCDaliSettings();
            IDaliSettings bASICDT6MPCProperties = new MPCDefinitionConstants.MPCBaseDeviceTypeDT6();
            SubDevice basicDT6SubDevice = ecgInstance.SubDevices.FirstOrDefault(x => x.PgmName == "DALI-DT6-0");
            int physMinLevel = 0;
            // Precedence: the DALI properties are used when they hold the property, else the
            // DALI-DT6-0 sub-device, else physMinLevel stays 0.
            if (daliProperties != null && daliProperties.Any(x => x.PgmName == dALIPropertiesMPCProperties.PhysicalMinLevel))
            {
                // A null result from the mapper leaves physMinLevel at 0.
                PropertyBase<int> mpcProperty = MPCPropertyMapper.GetScaleResolvedDALIProperty<int>(daliProperties, dALIPropertiesMPCProperties.PhysicalMinLevel);
                if (mpcProperty != null)
                {
                    physMinLevel = mpcProperty.Value;
                }
            }
            else if (basicDT6SubDevice != null && basicDT6SubDevice.PropertyList.Any(x => x.PgmName == bASICDT6MPCProperties.PhysicalMinLevel))
            {
                PropertyBase<int> mpcProperty = MPCPropertyMapper.GetScaleResolvedProperty<int>(basicDT6SubDevice, bASICDT6MPCProperties.PhysicalMinLevel);
                if (mpcProperty != null)
                {
                    physMinLevel = mpcProperty.Value;
                }
            }


            if (featureEmergencyModeInstance != null)
            {
                // The physical minimum level becomes the minimum-warning value even when it
                // defaulted to 0.
                featureEmergencyModeInstance.PhyminWarningDaliLevelValue = physMinLevel;
            }

            //Getting the max and minimum dali warning level from dimming range
            if (ecgInstance != null && ecgInstance.MetaData.RatedDimmingRange != null)
            {
                // The level table for DALI 1 to 255 is sorted by Dali, and the first row whose
                // LogOutput is at least the rated minimum is chosen. With a rated minimum of 3,
                // the lowest Dali value whose output reaches 3 becomes the minimum warning level.
                T4Tlevel loadTablelevel = DataModelHelper.Instance.LoadLevelValues(1, 255).OrderBy(y => y.Dali).Where(x => Convert.ToDouble(x.LogOutput) >= Convert.ToDouble(ecgInstance.MetaData.RatedDimmingRange.Min)).FirstOrDefault();
                // Same search against the rated maximum; if no row reaches it the result is null
                // and the maximum warning level is left unset.
                T4Tlevel loadTableMaxlevel = DataModelHelper.Instance.LoadLevelValues(1, 255).OrderBy(y => y.Dali).Where(x => Convert.ToDouble(x.LogOutput) >= Convert.ToDouble(ecgInstance.MetaData.RatedDimmingRange.Max)).FirstOrDefault();

                //Setting the max level
                if (loadTableMaxlevel != null && featureEmergencyModeInstance != null)
                {
                    featureEmergencyModeInstance.MaxWarningDaliLevelValue = loadTableMaxlevel.Dali;
                }

                //Setting the min level
                if (loadTablelevel != null && featureEmergencyModeInstance != null)
                {
                    featureEmergencyModeInstance.MinWarningDaliLevelValue = loadTablelevel.Dali;
                }
            }

            // These three values may be null when the property is absent;
            // UpdateSubdeviceFromFeatures checks for null before writing any of them back.
            if (featureEmergencyModeInstance != null)
            {
                //DALI level - QTIConfig-0:DCLightLevel
                featureEmergencyModeInstance.Dalilevel = MPCPropertyMapper.GetScaleResolvedProperty<int>(subDevice, "QTiConfig-0:DCLightLevel");

                //ConfigLock-DaliParamLock
                featureEmergencyModeInstance.LockDali = MPCPropertyMapper.GetScaleResolvedProperty<int>(subDevice, "QTiConfig-0:ConfigLock-DaliParamLock");

                //DCLightLevelLock
                featureEmergencyModeInstance.LockLight = MPCPropertyMapper.GetScaleResolvedProperty<int>(subDevice, "QTiConfig-0:ConfigLock-DCLightLevelLock");
            }
        }

        /// <summary>
        /// This method maps Lamp and Energy Saving Features from sub device properties
        /// </summary>
        /// <param name="subDevice">The Target QTiConfig Subdevice</param>
        /// <param name="ecgInstance">The Ecg Instance</param>
        private static void MapLampEnergySavingFeatureFromSubDevice(SubDevice subDevice, ECGDescription ecgInstance)
        {
            // Registered under the sub-device name; when AddFeature returns null no lamp or
            // energy-saving values are read.
            FeatureLampAndEnergySaving featureLampAndEnergySavingInstance = (FeatureLampAndEnergySaving)ecgInstance.Features.AddFeature(typeof(FeatureLampAndEnergySaving), subDevice.PgmName);
            if (featureLampAndEnergySavingInstance != null)
            {
                featureLampAndEnergySavingInstance.Programming = subDevice.Programming;
                featureLampAndEnergySavingInstance.Locakable = subDevice.Lockable;
                featureLampAndEnergySavingInstance.PgmName = subDevice.PgmName;

                //Activate burnin
                featureLampAndEnergySavingInstance.ActivateBurnInEnabled = MPCPropertyMapper.GetScaleResolvedProperty<int>(subDevice, "QTiConfig-0:ConfigLock-BurnInFunc");

                //Energy Saver Lamp
                featureLampAndEnergySavingInstance.LampOperationMode = MPCPropertyMapper.GetScaleResolvedProperty<int>(subDevice, "QTiConfig-0:ConfigLock-EnergySaverLamps");

                //Burnin time
                featureLampAndEnergySavingInstance.BurnInTime = MPCPropertyMapper.GetScaleResolvedProperty<int>(subDevice, "QTiConfig-0:BurnInTime");
            }
        }
    }
}
