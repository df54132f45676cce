/*
 * Moves thermal protection settings between a sub-device's property registers and a
 * FeatureThermalProtection model on the ECG description, in both directions. ExtractFeatures
 * builds the model in a fixed order: it makes sure an operating current feature exists, then reads
 * the structure version, the enable and mode flags, resistor limits, the NTC sensor table and
 * temperature limits, because each later step reads values set by earlier ones.
 * UpdateSubdeviceFromFeatures goes the other way, dividing model values by each register's scale
 * multiplier and writing the results as text into Scale.SetValue. Devices with the XciDual,
 * XciPlusDali2, Dali2Emergency or XciDali interface follow a Version10/Version20 path built on NTC
 * sensor curves, while other devices follow a 2DIM path that converts values through the feature's
 * 2DIM helpers.
 */
using Syrovio.Tuner4TRONIC.Common;
using Syrovio.Tuner4TRONIC.DataModel;
using static Syrovio.Tuner4TRONIC.DataModel.MPCDefinitionConstants;
using System;
using System.Globalization;
using System.Linq;

namespace Syrovio.Tuner4TRONIC.BL
{
    /// <summary>
    /// Class Thermal protection
    /// </summary>
    public static class ThermalProtection
    {
        /// <summary>
        /// Purpose: Gets the sensor index.
        /// </summary>
        /// <param name="featureThermalProtection">The feature thermal protection.</param>
        /// <returns>Sensor type index</returns>
        public static int GetSensorTypesFromValues(FeatureThermalProtection featureThermalProtection)
        {
            // -1 means no sensor could be matched; callers such as ExtractSensorParameters test
            // for this value before they change the stored sensor type.
            int sensorTypeIndex = -1;
            if (featureThermalProtection.SensorData == null)
            {
                return -1;
            }

            // Sensors are tried in list order and the first one whose computed curve equals all
            // six stored levels is returned, so if two sensors share a curve the earlier one in
            // SensorList is reported.
            foreach (SensorParameters sensorType in featureThermalProtection.SensorData.SensorList)
            {
                if (CheckForMatchingSensorType(sensorType, featureThermalProtection))
                {
                    sensorTypeIndex = sensorType.SensorIndex;
                    return sensorTypeIndex;
                }
            }

            return sensorTypeIndex;
        }

        /// <summary>
        ///   Extract ThermalProtection Value from the SubDevice
        /// </summary>
        /// <param name="subDevice">
        ///   The SubDevice
        /// </param>
        /// <param name="ecgInstance">ECGDescription</param>
        /// <param name="thermalProtInterface">Thermal protection interface</param>
        /// <param name="lumConfiguration">Luminaire configuration</param>
        internal static void ExtractFeatures(SubDevice subDevice, ECGDescription ecgInstance, IThermalProtectionInterface thermalProtInterface, ILuminaire lumConfiguration)
        {
            // All extraction work is done by MapThermalProtectionFromSubDevice; this entry point
            // only forwards its four arguments unchanged.
            MapThermalProtectionFromSubDevice(subDevice, ecgInstance, thermalProtInterface, lumConfiguration);
        }

        /// <summary>
        /// Update subdevice from Features
        /// </summary>
        /// <param name="subDevice">Sub Device</param>
        /// <param name="ecgInstance">ECGDescription</param>
        /// <param name="thermalProtInterface">Thermal protection interface</param>
        internal static void UpdateSubdeviceFromFeatures(SubDevice subDevice, ECGDescription ecgInstance, IThermalProtectionInterface thermalProtInterface)
        {
            // The feature is looked up by type alone. If the ECG holds no thermal feature, nothing
            // in the sub-device is changed.
            FeatureThermalProtection featureThermalProtection = (FeatureThermalProtection)ecgInstance.Features.FirstOrDefault(x => x is FeatureThermalProtection);
            ApplicationConstants.ProgInterfaceType[] deviceInterfaceType = ecgInstance.MetaData.InterfaceTypes;

            if (featureThermalProtection != null)
            {
                // The programming flag read during extraction is copied back, so a flag changed on
                // the model decides whether the sub-device is programmed.
                subDevice.Programming = featureThermalProtection.Programming;

                var property = subDevice.PropertyList.FirstOrDefault(x => x.PgmName == thermalProtInterface.TpmThermProEnable);
                if (property != null && featureThermalProtection != null && featureThermalProtection.ThermalProtectionEnable != null)
                {
                    // Model values are in display units and registers hold raw steps, so the value
                    // is divided by the multiplier. Example: enable value 1 with multiplier 1
                    // gives "1"; a zero multiplier writes "0" instead of dividing by zero.
                    // InvariantCulture keeps the decimal point independent of the user's locale.
                    decimal scaleValue = property.Format.Scale.Multiplier == decimal.Zero ? decimal.Zero : featureThermalProtection.ThermalProtectionEnable.Value / property.Format.Scale.Multiplier;
                    property.Format.Scale.SetValue = scaleValue.ToString(CultureInfo.InvariantCulture);
                }

                // Mode writing is limited to these four interface types because TPMVersion, which
                // UpdateTpmModeSettings checks, is only read from the device for them during
                // extraction.
                if (deviceInterfaceType.Contains(ApplicationConstants.ProgInterfaceType.XciDual) || deviceInterfaceType.Contains(ApplicationConstants.ProgInterfaceType.XciPlusDali2) || deviceInterfaceType.Contains(ApplicationConstants.ProgInterfaceType.Dali2Emergency) || deviceInterfaceType.Contains(ApplicationConstants.ProgInterfaceType.XciDali))
                {
                    UpdateTpmModeSettings(subDevice, thermalProtInterface, featureThermalProtection);
                }

                if (deviceInterfaceType.Contains(ApplicationConstants.ProgInterfaceType.XciDual) || deviceInterfaceType.Contains(ApplicationConstants.ProgInterfaceType.XciPlusDali2) || deviceInterfaceType.Contains(ApplicationConstants.ProgInterfaceType.Dali2Emergency) || deviceInterfaceType.Contains(ApplicationConstants.ProgInterfaceType.XciDali))
                {
                    // Temperature limits and the six sensor levels are written back for the same
                    // four interface types.
                    UpdateTemperatureBasedParameters(subDevice, thermalProtInterface, featureThermalProtection);
                }

                // Called for every interface type; the method chooses between the NTC, XCI
                // resistor and 2DIM branches itself from TPMVersion, the mode flag and
                // deviceInterfaceType.
                UpdateResistorBasedParameters(subDevice, thermalProtInterface, featureThermalProtection, deviceInterfaceType);

                // The final derating level is written to a register chosen by the interface's
                // SubDeviceName.
                UpdateResistorBasedDeratingLevel(subDevice, thermalProtInterface, featureThermalProtection);

                // The sensor type index is only written when a sensor table was loaded, and it is
                // written as the plain integer with no multiplier applied.
                if (subDevice.PropertyList.Any(x => x.PgmName.Equals(thermalProtInterface.TpmSensorTypeIndex)))
                {
                    var tpmSensorTypeIndex = subDevice.PropertyList.FirstOrDefault(x => x.PgmName == thermalProtInterface.TpmSensorTypeIndex);
                    if (tpmSensorTypeIndex != null && featureThermalProtection != null && featureThermalProtection.SensorType != null && featureThermalProtection.SensorData != null)
                    {
                        tpmSensorTypeIndex.Format.Scale.SetValue = featureThermalProtection.SensorType.Value.ToString();
                    }
                }
            }
        }

        /// <summary>
        /// Checks for matching sensor type.
        /// </summary>
        /// <param name="sensorType">Type of the sensor.</param>
        /// <param name="featureThermalProtection">The feature thermal protection.</param>
        /// <returns>True or False</returns>
        private static bool CheckForMatchingSensorType(SensorParameters sensorType, FeatureThermalProtection featureThermalProtection)
        {
            if (featureThermalProtection != null)
            {
                // The expected reading for this sensor is computed at 25, 40, 55, 70, 85 and 100
                // degrees with the version-specific formula of the feature, matching the six
                // SensorLevel registers one to one.
                int nTCValue25 = featureThermalProtection.CalculateNTCValue(sensorType, 25, featureThermalProtection.TPMVersion);
                int nTCValue40 = featureThermalProtection.CalculateNTCValue(sensorType, 40, featureThermalProtection.TPMVersion);
                int nTCValue55 = featureThermalProtection.CalculateNTCValue(sensorType, 55, featureThermalProtection.TPMVersion);
                int nTCValue70 = featureThermalProtection.CalculateNTCValue(sensorType, 70, featureThermalProtection.TPMVersion);
                int nTCValue85 = featureThermalProtection.CalculateNTCValue(sensorType, 85, featureThermalProtection.TPMVersion);
                int nTCValue100 = featureThermalProtection.CalculateNTCValue(sensorType, 100, featureThermalProtection.TPMVersion);
                // A sensor matches only if all six integers are equal; a single differing level
                // rejects it. All six SensorLevel properties are read through .Value, so
                // ExtractSensorParameters must have filled them before this check runs.
                if (Convert.ToInt32(featureThermalProtection.SensorLevel100.Value) == Convert.ToInt32(nTCValue100) &&
                    Convert.ToInt32(featureThermalProtection.SensorLevel85.Value) == Convert.ToInt32(nTCValue85) &&
                    Convert.ToInt32(featureThermalProtection.SensorLevel70.Value) == Convert.ToInt32(nTCValue70) &&
                    Convert.ToInt32(featureThermalProtection.SensorLevel55.Value) == Convert.ToInt32(nTCValue55) &&
                    Convert.ToInt32(featureThermalProtection.SensorLevel40.Value) == Convert.ToInt32(nTCValue40) &&
                    Convert.ToInt32(featureThermalProtection.SensorLevel25.Value) == Convert.ToInt32(nTCValue25))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }

            // A missing feature never matches any sensor.
            return false;
        }

        /// <summary>
        /// Purpose: Extract the resistor based important parameters
        /// </summary>
        /// <param name="subDevice">subDevice parameter</param>
        /// <param name="featureThermalProtection">featureThermalProtection parameter</param>
        /// <param name="thermalProtectionInterface">thermalProtectionInterface</param>
        private static void ExtractResistorBasedParameters(SubDevice subDevice, FeatureThermalProtection featureThermalProtection, IThermalProtectionInterface thermalProtectionInterface)
        {
            if (featureThermalProtection != null)
            {
                // The XCI family reads raw resistor values; every other interface type takes the
                // 2DIM branch further down, which converts each value.
                if (featureThermalProtection.DeviceInterfaceTypes.Contains(ApplicationConstants.ProgInterfaceType.XciDual) || featureThermalProtection.DeviceInterfaceTypes.Contains(ApplicationConstants.ProgInterfaceType.XciPlusDali2) || featureThermalProtection.DeviceInterfaceTypes.Contains(ApplicationConstants.ProgInterfaceType.Dali2Emergency) || featureThermalProtection.DeviceInterfaceTypes.Contains(ApplicationConstants.ProgInterfaceType.XciDali))
                {
                    // These values are used as the scale resolved them, with no conversion, unlike
                    // the 2DIM branch.
                    featureThermalProtection.StartDeratingResistance = MPCPropertyMapper.GetScaleResolvedProperty<int>(subDevice, thermalProtectionInterface.TpmRbStartDerating);
                    featureThermalProtection.EndDeratingResistance = MPCPropertyMapper.GetScaleResolvedProperty<int>(subDevice, thermalProtectionInterface.TpmRbEndDerating);

                    // The register that feeds FinalPercentageLevel depends on the interface's
                    // SubDeviceName: ThermProt-1 uses TpmRbFinalPercentageLevel, while
                    // ThermProt-2, ThermProtA-0 and ThermProtA-1 use TpmFinalPowerReductionLevel.
                    // Any other name leaves FinalPercentageLevel as it was.
                    if (thermalProtectionInterface.SubDeviceName == "ThermProt-1")
                    {
                        featureThermalProtection.FinalPercentageLevel = MPCPropertyMapper.GetScaleResolvedProperty<int>(subDevice, thermalProtectionInterface.TpmRbFinalPercentageLevel);
                    }
                    else if (thermalProtectionInterface.SubDeviceName == "ThermProt-2")
                    {
                        featureThermalProtection.FinalPercentageLevel = MPCPropertyMapper.GetScaleResolvedProperty<int>(subDevice, thermalProtectionInterface.TpmFinalPowerReductionLevel);
                    }
                    else if (thermalProtectionInterface.SubDeviceName == "ThermProtA-0")
                    {
                        featureThermalProtection.FinalPercentageLevel = MPCPropertyMapper.GetScaleResolvedProperty<int>(subDevice, thermalProtectionInterface.TpmFinalPowerReductionLevel);
                    }
                    else if (thermalProtectionInterface.SubDeviceName == "ThermProtA-1")
                    {
                        featureThermalProtection.FinalPercentageLevel = MPCPropertyMapper.GetScaleResolvedProperty<int>(subDevice, thermalProtectionInterface.TpmFinalPowerReductionLevel);
                    }

                    featureThermalProtection.ShutOffResistance = MPCPropertyMapper.GetScaleResolvedProperty<int>(subDevice, thermalProtectionInterface.TpmRbShutOff);
                    // The shut-off resistance starts as editable whenever the register exists; the
                    // pinned-range checks below can take that back.
                    if (featureThermalProtection.ShutOffResistance != null)
                    {
                        featureThermalProtection.IsShutOffResistanceEditable = true;
                    }
                    // The structure version is read again from the register here rather than from
                    // TPMVersion. If the register is missing, ResistorShutOff is not created at
                    // all.
                    MPCProperty tpmMPCVersionproperty = MPCPropertyMapper.GetProperty(subDevice, thermalProtectionInterface.TpmMultipurposeCenterVersion);
                    if (tpmMPCVersionproperty != null)
                    {
                        var tpmVersion = MPCFormatResolver.ResolveScale<int>(tpmMPCVersionproperty.Format.Scale, subDevice.PgmName, tpmMPCVersionproperty.PgmName);
                        // For Version10 the resistor shut-off is fixed on, with both Value and
                        // DefaultValue set to 1, and the shut-off resistance is kept as read.
                        if (tpmVersion != null && tpmVersion.DefaultValue == (int)ThermalProtectionVersionType.Version10)
                        {
                            featureThermalProtection.ResistorShutOff = new PropertyBase<int>(subDevice.PgmName, thermalProtectionInterface.TpmRbShutOff);
                            featureThermalProtection.ResistorShutOff.Value = 1;
                            featureThermalProtection.ResistorShutOff.DefaultValue = 1;
                        }
                        else
                        {
                            // On this path ResistorShutOff always exists afterwards;
                            // UpdateResistorBasedParameters treats a null ResistorShutOff the same
                            // as a value of 1 (on).
                            featureThermalProtection.ResistorShutOff = new PropertyBase<int>(subDevice.PgmName, thermalProtectionInterface.TpmRbShutOff);

                            if (featureThermalProtection.ShutOffResistance != null)
                            {
                                // When default, min and max all equal Off, the device only allows
                                // shut-off to be disabled; nulling the property makes
                                // UpdateResistorBasedParameters leave the shut-off register
                                // untouched.
                                if (IsDefaultMinMaxOffAreEqual(featureThermalProtection.ShutOffResistance))
                                {
                                    featureThermalProtection.IsShutOffResistanceEditable = false;
                                    featureThermalProtection.ShutOffResistance = null;
                                }
                                else if (IsMinMaxDefaultValuesAreEqualButNotEqualToOffValue(featureThermalProtection.ShutOffResistance))
                                {
                                    featureThermalProtection.IsShutOffResistanceEditable = false;
                                    featureThermalProtection.ResistorShutOff.Value = 1;
                                }
                                else if (featureThermalProtection.ShutOffResistance.Value == 65535)
                                {
                                    featureThermalProtection.ResistorShutOff.DefaultValue = 1;
                                    featureThermalProtection.ResistorShutOff.Value = 0;
                                    featureThermalProtection.ShutOffResistance.Value = featureThermalProtection.EndDeratingResistance.Value - 25;
                                }
                                else
                                {
                                    // Any other stored resistance means shut-off is active, with
                                    // an active default.
                                    featureThermalProtection.ResistorShutOff.DefaultValue = 1;
                                    featureThermalProtection.ResistorShutOff.Value = 1;
                                }
                            }
                            else
                            {
                                // With no shut-off register the switch still exists and reports
                                // on, so later code reading ResistorShutOff.Value finds a value.
                                featureThermalProtection.ResistorShutOff.DefaultValue = 1;
                                featureThermalProtection.ResistorShutOff.Value = 1;
                            }
                        }
                    }
                }
                else
                {
                    // This compares the sub-device name. Unless it is ThermProtA-0, the
                    // ThermProtA-1 flag is read.
                    if (subDevice.PgmName == "ThermProtA-0")
                    {
                        // The OTP flag is read with a fixed property name built from the
                        // sub-device name, not from the interface.
                        featureThermalProtection.OtpFeature = MPCPropertyMapper.GetScaleResolvedProperty<int>(subDevice, "ThermProtA-0:EnableOtp");
                    }
                    else
                    {
                        featureThermalProtection.OtpFeature = MPCPropertyMapper.GetScaleResolvedProperty<int>(subDevice, "ThermProtA-1:EnableOtp");
                    }

                    featureThermalProtection.StartDeratingResistance = MPCPropertyMapper.GetScaleResolvedProperty<int>(subDevice, thermalProtectionInterface.TpmRbStartDerating);
                    if (featureThermalProtection.StartDeratingResistance != null)
                    {
                        // All four numbers (default, value, min, max) are converted with the same
                        // 2DIM reverse calculation so that range checks compare values in the same
                        // unit. UpdateResistorBasedParameters applies
                        // CalculateResistanceValueFor2DIM when writing back.
                        featureThermalProtection.StartDeratingResistance.DefaultValue = Convert.ToInt32(featureThermalProtection.ReverseCalculateResistanceValueFor2DIM(featureThermalProtection.StartDeratingResistance.DefaultValue, subDevice.PgmName));
                        featureThermalProtection.StartDeratingResistance.Value = Convert.ToInt32(featureThermalProtection.ReverseCalculateResistanceValueFor2DIM(featureThermalProtection.StartDeratingResistance.Value, subDevice.PgmName));
                        featureThermalProtection.StartDeratingResistance.MinValue = Convert.ToInt32(featureThermalProtection.ReverseCalculateResistanceValueFor2DIM(featureThermalProtection.StartDeratingResistance.MinValue, subDevice.PgmName));
                        featureThermalProtection.StartDeratingResistance.MaxValue = Convert.ToInt32(featureThermalProtection.ReverseCalculateResistanceValueFor2DIM(featureThermalProtection.StartDeratingResistance.MaxValue, subDevice.PgmName));
                    }

                    featureThermalProtection.EndDeratingResistance = MPCPropertyMapper.GetScaleResolvedProperty<int>(subDevice, thermalProtectionInterface.TpmRbEndDerating);
                    if (featureThermalProtection.EndDeratingResistance != null)
                    {
                        featureThermalProtection.EndDeratingResistance.DefaultValue = Convert.ToInt32(featureThermalProtection.ReverseCalculateResistanceValueFor2DIM(featureThermalProtection.EndDeratingResistance.DefaultValue, subDevice.PgmName));
                        featureThermalProtection.EndDeratingResistance.Value = Convert.ToInt32(featureThermalProtection.ReverseCalculateResistanceValueFor2DIM(featureThermalProtection.EndDeratingResistance.Value, subDevice.PgmName));
                        featureThermalProtection.EndDeratingResistance.MinValue = Convert.ToInt32(featureThermalProtection.ReverseCalculateResistanceValueFor2DIM(featureThermalProtection.EndDeratingResistance.MinValue, subDevice.PgmName));
                        featureThermalProtection.EndDeratingResistance.MaxValue = Convert.ToInt32(featureThermalProtection.ReverseCalculateResistanceValueFor2DIM(featureThermalProtection.EndDeratingResistance.MaxValue, subDevice.PgmName));
                    }

                    // Since the name compared against is ThermProtA-0 when SubDeviceName is
                    // ThermProtA-0 and ThermProtA-1 otherwise, the test below passes only for
                    // those two sub-device names.
                    string finalPercentageLevelSubDevice = thermalProtectionInterface.SubDeviceName == "ThermProtA-0" ? "ThermProtA-0" : "ThermProtA-1";
                    if (thermalProtectionInterface.SubDeviceName == finalPercentageLevelSubDevice)
                    {
                        ////Getting the Final Percentage Level property
                        featureThermalProtection.FinalPercentageLevel = MPCPropertyMapper.GetScaleResolvedProperty<int>(subDevice, thermalProtectionInterface.TpmRbFinalPercentageLevel);
                        if (featureThermalProtection.FinalPercentageLevel != null)
                        {
                            // The derating level is converted to a display value for default, min,
                            // value and max alike; UpdateResistorBasedDeratingLevel turns it back
                            // with CalculateDeratingLevelSetValueFor2DIM.
                            featureThermalProtection.FinalPercentageLevel.DefaultValue = Convert.ToInt32(featureThermalProtection.ReverseCalculateDeratingLevelDisplayValueFor2DIM(featureThermalProtection.FinalPercentageLevel.DefaultValue, subDevice.PgmName));
                            featureThermalProtection.FinalPercentageLevel.MinValue = Convert.ToInt32(featureThermalProtection.ReverseCalculateDeratingLevelDisplayValueFor2DIM(featureThermalProtection.FinalPercentageLevel.MinValue, subDevice.PgmName));
                            featureThermalProtection.FinalPercentageLevel.Value = Convert.ToInt32(featureThermalProtection.ReverseCalculateDeratingLevelDisplayValueFor2DIM(featureThermalProtection.FinalPercentageLevel.Value, subDevice.PgmName));
                            featureThermalProtection.FinalPercentageLevel.MaxValue = Convert.ToInt32(featureThermalProtection.ReverseCalculateDeratingLevelDisplayValueFor2DIM(featureThermalProtection.FinalPercentageLevel.MaxValue, subDevice.PgmName));
                        }

                        // FinalPowerReductionLevel is read again from the same register but keeps
                        // the unconverted scale value, so on this path the two properties hold
                        // different units.
                        featureThermalProtection.FinalPowerReductionLevel = MPCPropertyMapper.GetScaleResolvedProperty<int>(subDevice, thermalProtectionInterface.TpmRbFinalPercentageLevel);
                    }
                }
            }
        }

        /// <summary>
        /// Extract the Sensor parameters
        /// </summary>
        /// <param name="subDevice">subDevice parameter</param>
        /// <param name="featureThermalProtection">featureThermalProtection parameter</param>
        /// <param name="thermalProtectionInterface">thermalProtectionInterface</param>
        private static void ExtractSensorParameters(SubDevice subDevice, FeatureThermalProtection featureThermalProtection, IThermalProtectionInterface thermalProtectionInterface)
        {
            if (featureThermalProtection != null)
            {
                // The six stored NTC levels describe the sensor curve and are later compared
                // against each known sensor.
                featureThermalProtection.SensorLevel25 = MPCPropertyMapper.GetScaleResolvedProperty<int>(subDevice, thermalProtectionInterface.TpmSensorLevel25);
                featureThermalProtection.SensorLevel40 = MPCPropertyMapper.GetScaleResolvedProperty<int>(subDevice, thermalProtectionInterface.TpmSensorLevel40);
                featureThermalProtection.SensorLevel55 = MPCPropertyMapper.GetScaleResolvedProperty<int>(subDevice, thermalProtectionInterface.TpmSensorLevel55);
                featureThermalProtection.SensorLevel70 = MPCPropertyMapper.GetScaleResolvedProperty<int>(subDevice, thermalProtectionInterface.TpmSensorLevel70);
                featureThermalProtection.SensorLevel85 = MPCPropertyMapper.GetScaleResolvedProperty<int>(subDevice, thermalProtectionInterface.TpmSensorLevel85);
                featureThermalProtection.SensorLevel100 = MPCPropertyMapper.GetScaleResolvedProperty<int>(subDevice, thermalProtectionInterface.TpmSensorLevel100);

                // Two sensor indexes are found: one by matching the curve, one from the stored
                // TpmSensorTypeIndex register. GetSensorTypesFromValues relies on the six levels
                // assigned just above.
                int sensorTypeIndex = ThermalProtection.GetSensorTypesFromValues(featureThermalProtection);
                int sensorTypeValue = GetSensortype(subDevice, featureThermalProtection, thermalProtectionInterface);

                featureThermalProtection.SensorType = MPCPropertyMapper.GetScaleResolvedProperty<int>(subDevice, thermalProtectionInterface.TpmSensorTypeIndex);
                // The curve on the device takes precedence over the stored index. Example: the
                // register resolves to sensor 2 but the levels match sensor 4, so SensorType.Value
                // becomes 4. When no sensor matches (-1), the stored index is kept.
                if (sensorTypeIndex != -1 && sensorTypeIndex != sensorTypeValue && featureThermalProtection.SensorType != null)
                {
                    featureThermalProtection.SensorType.Value = sensorTypeIndex;
                    featureThermalProtection.SensorType = featureThermalProtection.SensorType;
                }
            }
        }

        /// <summary>
        /// Extract the Temperature based parameters
        /// </summary>
        /// <param name="subDevice">subDevice parameter</param>
        /// <param name="featureThermalProtection">featureThermalProtection parameter</param>
        /// <param name="thermalProtectionInterface">thermalProtectionInterface</param>
        private static void ExtractTemperatureBasedParameters(SubDevice subDevice, FeatureThermalProtection featureThermalProtection, IThermalProtectionInterface thermalProtectionInterface)
        {
            if (featureThermalProtection != null)
            {
                // TPMVersion was set earlier by ExtractThermalProtectionMPCVersion; if it is
                // neither version, only FinalPowerReductionLevel is read below.
                if (featureThermalProtection.TPMVersion == ThermalProtectionVersionType.Version10)
                {
                    // Version10 takes the temperature registers as they are, with no sensor curve
                    // conversion.
                    featureThermalProtection.PowerReductionStartTemperature = MPCPropertyMapper.GetScaleResolvedProperty<int>(subDevice, thermalProtectionInterface.TpmTbStartDerating);
                    featureThermalProtection.PowerReductionEndTemperature = MPCPropertyMapper.GetScaleResolvedProperty<int>(subDevice, thermalProtectionInterface.TpmTbEndDerating);
                    featureThermalProtection.ShutDownTemperature = MPCPropertyMapper.GetScaleResolvedProperty<int>(subDevice, thermalProtectionInterface.TpmTbShutOff);
                    if (featureThermalProtection.ShutDownTemperature != null)
                    {
                        featureThermalProtection.IsShutOffTemperatureEditable = true;
                    }

                    // Version10 applies the same pinned-range rules as the resistor path.
                    // TempShutOff is created in the middle and final branches.
                    if (IsDefaultMinMaxOffAreEqual(featureThermalProtection.ShutDownTemperature))
                    {
                        // All values equal Off, so no shut-off temperature can be set; with the
                        // property nulled, UpdateTemperatureBasedParameters skips the shut-off
                        // register.
                        featureThermalProtection.IsShutOffTemperatureEditable = false;
                        featureThermalProtection.ShutDownTemperature = null;
                    }
                    else if (IsMinMaxDefaultValuesAreEqualButNotEqualToOffValue(featureThermalProtection.ShutDownTemperature))
                    {
                        // The range is pinned to one real temperature, so shut-off is on and the
                        // user cannot edit it.
                        featureThermalProtection.TempShutOff = new PropertyBase<int>(subDevice.PgmName, thermalProtectionInterface.TpmTbShutOff);
                        featureThermalProtection.TempShutOff.Value = 1;
                        featureThermalProtection.IsShutOffTemperatureEditable = false;
                    }
                    else
                    {
                        featureThermalProtection.TempShutOff = new PropertyBase<int>(subDevice.PgmName, thermalProtectionInterface.TpmTbShutOff);
                        if (featureThermalProtection.TempShutOff != null)
                        {
                            featureThermalProtection.TempShutOff.Value = 1;
                            featureThermalProtection.TempShutOff.DefaultValue = 1;
                        }
                    }
                }
                else if (featureThermalProtection.TPMVersion == ThermalProtectionVersionType.Version20)
                {
                    // Version20 reads the same registers, but in constant threshold mode they may
                    // be recomputed from the resistor limits just below.
                    featureThermalProtection.PowerReductionStartTemperature = MPCPropertyMapper.GetScaleResolvedProperty<int>(subDevice, thermalProtectionInterface.TpmTbStartDerating);
                    featureThermalProtection.PowerReductionEndTemperature = MPCPropertyMapper.GetScaleResolvedProperty<int>(subDevice, thermalProtectionInterface.TpmTbEndDerating);

                    // In constant threshold mode (value 1) the temperatures come from the derating
                    // resistances read by ExtractResistorBasedParameters, converted through the
                    // selected sensor's curve. This needs SensorType, StartDeratingResistance and
                    // EndDeratingResistance to be present, which is why this step runs after the
                    // resistor and sensor extraction.
                    if (featureThermalProtection.ThermalConstantThresholdEnable != null && featureThermalProtection.ThermalConstantThresholdEnable.Value == 1)
                    {
                        if (featureThermalProtection.SensorData != null)
                        {
                            if (featureThermalProtection.PowerReductionStartTemperature != null)
                            {
                                featureThermalProtection.PowerReductionStartTemperature.Value = featureThermalProtection.GetTemperatureValueFromNTC(featureThermalProtection.SensorData.GetSensor(featureThermalProtection.SensorType.Value), featureThermalProtection.StartDeratingResistance.Value);
                            }

                            if (featureThermalProtection.PowerReductionEndTemperature != null)
                            {
                                featureThermalProtection.PowerReductionEndTemperature.Value = featureThermalProtection.GetTemperatureValueFromNTC(featureThermalProtection.SensorData.GetSensor(featureThermalProtection.SensorType.Value), featureThermalProtection.EndDeratingResistance.Value);
                            }
                        }
                    }

                    // TempShutOff is created new on every Version20 extraction, so later code such
                    // as UpdateResistorBasedParameters can read TempShutOff.Value without a null
                    // check.
                    featureThermalProtection.ShutDownTemperature = MPCPropertyMapper.GetScaleResolvedProperty<int>(subDevice, thermalProtectionInterface.TpmTbShutOff);
                    featureThermalProtection.TempShutOff = new PropertyBase<int>(subDevice.PgmName, thermalProtectionInterface.TpmTbShutOff);
                    if (featureThermalProtection.ShutDownTemperature != null)
                    {
                        featureThermalProtection.IsShutOffTemperatureEditable = true;
                    }

                    // Mode 0, or no mode flag, classifies shut-off from the temperature register
                    // itself.
                    if (featureThermalProtection.ThermalConstantThresholdEnable == null || featureThermalProtection.ThermalConstantThresholdEnable.Value == 0)
                    {
                        if (IsDefaultMinMaxOffAreEqual(featureThermalProtection.ShutDownTemperature))
                        {
                            featureThermalProtection.IsShutOffTemperatureEditable = false;
                            featureThermalProtection.ShutDownTemperature = null;
                        }
                        else if (IsMinMaxDefaultValuesAreEqualButNotEqualToOffValue(featureThermalProtection.ShutDownTemperature))
                        {
                            featureThermalProtection.TempShutOff.Value = 1;
                            featureThermalProtection.IsShutOffTemperatureEditable = false;
                        }
                        else if (featureThermalProtection.ShutDownTemperature != null && featureThermalProtection.ShutDownTemperature.Value == 65535)
                        {
                            // A raw 65535 means shut-off is disabled: the switch gets Value 0 with
                            // an active default, and the temperature is moved just above the end
                            // of derating. Example: end temperature 85 gives a shut-off
                            // temperature of 86.
                            featureThermalProtection.TempShutOff.DefaultValue = 1;
                            featureThermalProtection.TempShutOff.Value = 0;
                            featureThermalProtection.ShutDownTemperature.Value = featureThermalProtection.PowerReductionEndTemperature.Value + 1;
                        }
                        else
                        {
                            // Shut-off must not lie below the end of derating. Example: shut-off
                            // 80 with end temperature 85 is raised to 86; a shut-off equal to the
                            // end temperature is left as it is.
                            if (featureThermalProtection.ShutDownTemperature != null &&
                                featureThermalProtection.PowerReductionEndTemperature != null &&
                                featureThermalProtection.ShutDownTemperature.Value < featureThermalProtection.PowerReductionEndTemperature.Value)
                            {
                                featureThermalProtection.ShutDownTemperature.Value = featureThermalProtection.PowerReductionEndTemperature.Value + 1;
                            }

                            featureThermalProtection.TempShutOff.DefaultValue = 1;
                            featureThermalProtection.TempShutOff.Value = 1;
                        }
                    }
                    else
                    {
                        // In constant threshold mode the shut-off state is judged from the
                        // resistor register, not the temperature register.
                        PropertyBase<int> rbShutOff = MPCPropertyMapper.GetScaleResolvedProperty<int>(subDevice, thermalProtectionInterface.TpmRbShutOff);

                        if (IsDefaultMinMaxOffAreEqual(featureThermalProtection.ShutDownTemperature))
                        {
                            featureThermalProtection.IsShutOffTemperatureEditable = false;
                            featureThermalProtection.ShutDownTemperature = null;
                        }
                        else if (IsMinMaxDefaultValuesAreEqualButNotEqualToOffValue(featureThermalProtection.ShutDownTemperature))
                        {
                            featureThermalProtection.TempShutOff.Value = 1;
                            featureThermalProtection.IsShutOffTemperatureEditable = false;
                        }
                        else if (rbShutOff != null && rbShutOff.Value == 65535 && featureThermalProtection.TempShutOff != null && featureThermalProtection.ShutDownTemperature != null && featureThermalProtection.PowerReductionEndTemperature != null)
                        {
                            featureThermalProtection.TempShutOff.Value = 0;
                            featureThermalProtection.TempShutOff.DefaultValue = 1;
                            featureThermalProtection.ShutDownTemperature.Value = featureThermalProtection.PowerReductionEndTemperature.Value + 1;
                        }
                        else
                        {
                            if (featureThermalProtection.ShutDownTemperature != null &&
                                featureThermalProtection.PowerReductionEndTemperature != null &&
                                featureThermalProtection.ShutDownTemperature.Value < featureThermalProtection.PowerReductionEndTemperature.Value)
                            {
                                // The same clamp as in mode 0: shut-off is raised to one degree
                                // above the end of derating when it lies below it.
                                featureThermalProtection.ShutDownTemperature.Value = featureThermalProtection.PowerReductionEndTemperature.Value + 1;
                            }

                            if (featureThermalProtection.TempShutOff != null)
                            {
                                featureThermalProtection.TempShutOff.Value = 1;
                                featureThermalProtection.TempShutOff.DefaultValue = 1;
                            }

                            // When a sensor table and the resistor register are both present, the
                            // shut-off temperature is taken from the resistance through the sensor
                            // curve, replacing the value set just above.
                            if (featureThermalProtection.SensorData != null && featureThermalProtection.ShutDownTemperature != null && rbShutOff != null)
                            {
                                featureThermalProtection.ShutDownTemperature.Value = featureThermalProtection.GetTemperatureValueFromNTC(featureThermalProtection.SensorData.GetSensor(featureThermalProtection.SensorType.Value), rbShutOff.Value);
                            }
                        }
                    }
                }

                // Read for every version; this method only runs for the four XCI-family interface
                // types, so it does not overwrite the value read on the 2DIM path.
                featureThermalProtection.FinalPowerReductionLevel = MPCPropertyMapper.GetScaleResolvedProperty<int>(subDevice, thermalProtectionInterface.TpmFinalPowerReductionLevel);
            }
        }

        /// <summary>
        /// Extract the Thermal protection enabled value
        /// </summary>
        /// <param name="subDevice">subDevice parameter</param>
        /// <param name="thermalProtectionInterface">thermalProtectionInterface parameter</param>
        /// <param name="featureThermalProtection">featureThermalProtection parameter</param>
        /// <param name="ecgInstance">ecgInstance parameter</param>
        private static void ExtractThermalProtectionEnabledValue(SubDevice subDevice, IThermalProtectionInterface thermalProtectionInterface, FeatureThermalProtection featureThermalProtection, ECGDescription ecgInstance)
        {
            // The enable flag is read for every interface type; UpdateSubdeviceFromFeatures and
            // UpdateTpmModeSettings rely on it being set.
            featureThermalProtection.ThermalProtectionEnable = MPCPropertyMapper.GetScaleResolvedProperty<int>(subDevice, thermalProtectionInterface.TpmThermProEnable);
            // Only the ThermProt-2 sub-device with hardware resources reports its port usage to
            // the hardware resource manager.
            if (featureThermalProtection.ThermalProtectionEnable != null && subDevice.HWResources != null && subDevice.PgmName == "ThermProt-2")
            {
                // One new GUID is used for both calls below, so the resource list update and the
                // port usage notification carry the same identifier.
                Guid guidValue = Guid.NewGuid();
                // DALI devices key their hardware resource list by ModelID; all other devices use
                // the GTIN.
                if (ecgInstance.MetaData != null && ecgInstance.MetaData.InterfaceTypes.Contains(ApplicationConstants.ProgInterfaceType.DaliDevice))
                {
                    HWResourceManagerBL.Instance.UpdateGUIDForHWResourceList(ecgInstance.MetaData.ModelID, guidValue);
                }
                else
                {
                    HWResourceManagerBL.Instance.UpdateGUIDForHWResourceList(ecgInstance.MetaData.GTIN, guidValue);
                }
                
                // The port counts as used only when the enable value equals
                // ThermalProtEnableValue.Enable; any other value reports it unused.
                HWResourceManagerBL.Instance.UpdateHWPortUsageValueAndNotifyDependentFeatures(subDevice.PgmName, featureThermalProtection.ThermalProtectionEnable.Value == (int)FeatureThermalProtection.ThermalProtEnableValue.Enable ? true : false, guidValue, false);
            }

            if (featureThermalProtection.TPMVersion == ThermalProtectionVersionType.Version20)
            {
                // In Version20 the mode register's value is used directly as the constant
                // threshold flag.
                featureThermalProtection.ThermalConstantThresholdEnable = MPCPropertyMapper.GetScaleResolvedProperty<int>(subDevice, thermalProtectionInterface.TpmMode);
            }
            else if (featureThermalProtection.TPMVersion == ThermalProtectionVersionType.Version10)
            {
                // Version10 stores the mode with the opposite meaning, so the value is inverted.
                var propertyCurrTpmMode = MPCPropertyMapper.GetScaleResolvedProperty<int>(subDevice, thermalProtectionInterface.TpmMode);

                featureThermalProtection.ThermalConstantThresholdEnable = new PropertyBase<int>(subDevice.PgmName, thermalProtectionInterface.TpmMode);
                if (featureThermalProtection.ThermalConstantThresholdEnable != null && propertyCurrTpmMode != null)
                {
                    // A mode of 1 gives 0 and any other value gives 1. Example: mode 1 gives 0;
                    // mode 0 or 2 gives 1. UpdateTpmModeSettings applies the same inversion when
                    // writing back. If the register is missing, the property keeps no values from
                    // the device.
                    featureThermalProtection.ThermalConstantThresholdEnable.Value = propertyCurrTpmMode.Value == 1 ? 0 : 1;
                    featureThermalProtection.ThermalConstantThresholdEnable.DefaultValue = propertyCurrTpmMode.DefaultValue == 1 ? 0 : 1;
                    featureThermalProtection.ThermalConstantThresholdEnable.MinValue = 0;
                    featureThermalProtection.ThermalConstantThresholdEnable.MaxValue = 1;
                }
            }
            else
            {
                // For any other version the flag is a bare property with value 0, so constant
                // threshold branches elsewhere are not taken.
                featureThermalProtection.ThermalConstantThresholdEnable = new PropertyBase<int>(null, null) { Value = 0 };
            }
        }

        /// <summary>
        /// Extract the Thermal protection MPC version
        /// </summary>
        /// <param name="subDevice">subDevice parameter</param>
        /// <param name="featureThermalProtection">featureThermalProtection parameter</param>
        /// <param name="thermalProtectionInterface">thermalProtectionInterface object</param>
        private static void ExtractThermalProtectionMPCVersion(SubDevice subDevice, FeatureThermalProtection featureThermalProtection, IThermalProtectionInterface thermalProtectionInterface)
        {
            // If the version register is missing, TPMVersion keeps whatever value the feature
            // already had.
            MPCProperty tpmMPCVersionproperty = MPCPropertyMapper.GetProperty(subDevice, thermalProtectionInterface.TpmMultipurposeCenterVersion);
            if (tpmMPCVersionproperty != null)
            {
                // The version is taken from the register's DefaultValue, not from its current
                // value.
                var tpmVersion = MPCFormatResolver.ResolveScale<int>(tpmMPCVersionproperty.Format.Scale, subDevice.PgmName, tpmMPCVersionproperty.PgmName);
                if (tpmVersion != null && tpmVersion.DefaultValue == (int)ThermalProtectionVersionType.Version10)
                {
                    featureThermalProtection.TPMVersion = ThermalProtectionVersionType.Version10;
                }
                else if (tpmVersion != null && tpmVersion.DefaultValue == (int)ThermalProtectionVersionType.Version20)
                {
                    featureThermalProtection.TPMVersion = ThermalProtectionVersionType.Version20;
                }
                else
                {
                    // Any version number other than the two known ones falls back to Version10.
                    featureThermalProtection.TPMVersion = ThermalProtectionVersionType.Version10;
                }
            }
        }

        /// <summary>
        /// Gets the dependentdata model for Thermal protection
        /// </summary>
        private static FeatureOperatingCurrent GetDependentdataModel(ECGDescription ecgInstance, IThermalProtectionInterface thermalProtectionInterface, ILuminaire lumConfiguration)
        {
            // An existing operating current feature is reused; OTConfig extraction only runs when
            // none is present yet.
            FeatureOperatingCurrent featureOperatingCurrent = (FeatureOperatingCurrent)ecgInstance.Features.GetFeature(typeof(FeatureOperatingCurrent));

            if (featureOperatingCurrent == null)
            {
                // ThermProt-1 takes its dependency from the OTConfig-0 sub-device with the 3DIM
                // interface.
                if (thermalProtectionInterface.SubDeviceName == "ThermProt-1")
                {
                    if (ecgInstance.SubDevices.Any(x => x.PgmName.Equals("OTConfig-0")))
                    {
                        OTConfig.ExtractFeatures(ecgInstance.SubDevices.FirstOrDefault(x => x.PgmName.Equals("OTConfig-0")), ecgInstance, new MPCOTConfig3DIM(), lumConfiguration);
                        featureOperatingCurrent = (FeatureOperatingCurrent)ecgInstance.Features.GetFeature(typeof(FeatureOperatingCurrent));
                    }
                }
                else
                {
                    // Other thermal sub-devices prefer OTConfig-1 with the 4DIM interface and fall
                    // back to OTConfig-2 with 24DIM.
                    if (ecgInstance.SubDevices.Any(x => x.PgmName.Equals("OTConfig-1")))
                    {
                        OTConfig.ExtractFeatures(ecgInstance.SubDevices.FirstOrDefault(x => x.PgmName.Equals("OTConfig-1")), ecgInstance, new MPCOTConfig4DIM(), lumConfiguration);
                        featureOperatingCurrent = (FeatureOperatingCurrent)ecgInstance.Features.GetFeature(typeof(FeatureOperatingCurrent));
                    }
                    else if (ecgInstance.SubDevices.Any(x => x.PgmName.Equals("OTConfig-2")))
                    {
                        OTConfig.ExtractFeatures(ecgInstance.SubDevices.FirstOrDefault(x => x.PgmName.Equals("OTConfig-2")), ecgInstance, new MPCOTConfig24DIM(), lumConfiguration);
                        // After OTConfig extraction the feature is looked up again, because
                        // ExtractFeatures adds it to the ECG's feature list rather than returning
                        // it.
                        featureOperatingCurrent = (FeatureOperatingCurrent)ecgInstance.Features.GetFeature(typeof(FeatureOperatingCurrent));
                    }
                }
            }

            // Null is returned when no feature exists and no matching OTConfig sub-device is
            // found; the caller passes it on to AddFeature either way.
            return featureOperatingCurrent;
        }

        /// <summary>
        /// Gets the type of the sensor.
        /// </summary>
        /// <param name="subDevice">The sub device.</param>
        /// <param name="featureThermalProtection">The feature thermal protection.</param>
        /// <param name="thermalProtectionInterface">The thermal protection interface.</param>
        /// <returns>Sensor type</returns>
        private static int GetSensortype(SubDevice subDevice, FeatureThermalProtection featureThermalProtection, IThermalProtectionInterface thermalProtectionInterface)
        {
            // Without a sensor table no index can be resolved, and -1 is returned.
            if (featureThermalProtection.SensorData == null)
            {
                return -1;
            }

            // The stored register value is turned into the sensor's own SensorIndex through
            // GetSensor; an unknown value falls through to the default below.
            PropertyBase<int> sensorType = MPCPropertyMapper.GetScaleResolvedProperty<int>(subDevice, thermalProtectionInterface.TpmSensorTypeIndex);
            if (sensorType != null)
            {
                SensorParameters sensorParameters = featureThermalProtection.SensorData.GetSensor(sensorType.Value);
                if (sensorParameters != null)
                {
                    return sensorParameters.SensorIndex;
                }
            }

            // The first sensor in the table serves as the default, so SensorList must contain at
            // least one entry.
            return featureThermalProtection.SensorData.SensorList[0].SensorIndex;
        }

        /// <summary>
        /// Maps the Thermal protection
        /// </summary>
        /// <param name="subDevice">The subdevice from which Thermal protection to be mapped</param>
        /// <param name="ecgInstance">The ecgdescription instance</param>
        /// <param name="thermalProtInterface">The Thermal protection interface</param>
        /// <param name="lumConfiguration">The luminaire configuration</param>
        private static void MapThermalProtectionFromSubDevice(SubDevice subDevice, ECGDescription ecgInstance, IThermalProtectionInterface thermalProtInterface, ILuminaire lumConfiguration)
        {
            // The operating current feature must exist before AddFeature, which receives it as a
            // dependency of the new thermal feature.
            var operatingCurrent = GetDependentdataModel(ecgInstance, thermalProtInterface, lumConfiguration);

            // The feature is registered under the sub-device's PgmName, so each thermal sub-device
            // gets its own entry.
            FeatureThermalProtection featureThermalProtection = (FeatureThermalProtection)ecgInstance.Features.AddFeature(typeof(FeatureThermalProtection), operatingCurrent, subDevice.PgmName);

            if (featureThermalProtection != null)
            {
                featureThermalProtection.DisplayInSummary = true;
                featureThermalProtection.Programming = subDevice.Programming;
                featureThermalProtection.Locakable = subDevice.Lockable;
                featureThermalProtection.PgmName = subDevice.PgmName;
                // Interface types are stored on the feature because the extraction steps below
                // test them through the feature rather than through the ECG.
                featureThermalProtection.DeviceInterfaceTypes = ecgInstance.MetaData.InterfaceTypes;
                // Sensor curves come from the shared SensorDataBL instance, so every thermal
                // feature sees the same sensor table.
                featureThermalProtection.SensorData = SensorDataBL.Instance.SensorData;
                featureThermalProtection.RatedDimmingRange = new PropertyBase<double>(null, null);
                {
                    // The rated dimming range bounds are copied only when the metadata provides
                    // them; otherwise the property stays without bounds.
                    if (ecgInstance != null && ecgInstance.MetaData != null && ecgInstance.MetaData.RatedDimmingRange != null)
                    {
                        featureThermalProtection.RatedDimmingRange.MinValue = ecgInstance.MetaData.RatedDimmingRange.Min;
                        featureThermalProtection.RatedDimmingRange.MaxValue = ecgInstance.MetaData.RatedDimmingRange.Max;
                    }
                }

                if (featureThermalProtection != null)
                {
                    // The structure version is only read for these four interface types;
                    // ExtractThermalProtectionEnabledValue then uses it to decide how the mode
                    // register is read.
                    if (featureThermalProtection.DeviceInterfaceTypes.Contains(ApplicationConstants.ProgInterfaceType.XciDual) || featureThermalProtection.DeviceInterfaceTypes.Contains(ApplicationConstants.ProgInterfaceType.XciPlusDali2) || featureThermalProtection.DeviceInterfaceTypes.Contains(ApplicationConstants.ProgInterfaceType.Dali2Emergency) || featureThermalProtection.DeviceInterfaceTypes.Contains(ApplicationConstants.ProgInterfaceType.XciDali))
                    {
                        //// Checking the TPM structure version
                        ExtractThermalProtectionMPCVersion(subDevice, featureThermalProtection, thermalProtInterface);
                    }
                }

                ////Extract the Themal protection enabled value
                ExtractThermalProtectionEnabledValue(subDevice, thermalProtInterface, featureThermalProtection, ecgInstance);

                ////Extract the resistor based parameters
                ExtractResistorBasedParameters(subDevice, featureThermalProtection, thermalProtInterface);

                // Sensor levels and sensor type are needed by the temperature step below, so this
                // extraction must run before it.
                if (featureThermalProtection != null)
                {
                    if (featureThermalProtection.DeviceInterfaceTypes.Contains(ApplicationConstants.ProgInterfaceType.XciDual) || featureThermalProtection.DeviceInterfaceTypes.Contains(ApplicationConstants.ProgInterfaceType.XciPlusDali2) || featureThermalProtection.DeviceInterfaceTypes.Contains(ApplicationConstants.ProgInterfaceType.Dali2Emergency) || featureThermalProtection.DeviceInterfaceTypes.Contains(ApplicationConstants.ProgInterfaceType.XciDali))
                    {
                        ////Extract the Sensor parameters
                        ExtractSensorParameters(subDevice, featureThermalProtection, thermalProtInterface);
                    }
                }

                // Temperature extraction runs last because it reads the mode flag, the derating
                // resistances and the sensor type set by the steps above.
                if (featureThermalProtection != null)
                {
                    if (featureThermalProtection.DeviceInterfaceTypes.Contains(ApplicationConstants.ProgInterfaceType.XciDual) || featureThermalProtection.DeviceInterfaceTypes.Contains(ApplicationConstants.ProgInterfaceType.XciPlusDali2) || featureThermalProtection.DeviceInterfaceTypes.Contains(ApplicationConstants.ProgInterfaceType.Dali2Emergency) || featureThermalProtection.DeviceInterfaceTypes.Contains(ApplicationConstants.ProgInterfaceType.XciDali))
                    {
                        ////Extract the Temperature based parameters
                        ExtractTemperatureBasedParameters(subDevice, featureThermalProtection, thermalProtInterface);
                    }
                }
            }
        }

        /// <summary>
        /// Updates the resistor based deratingLevel
        /// </summary>
        /// <param name="subDevice">The subdevice</param>
        /// <param name="thermalProtInterface">The Thermal protection interface</param>
        /// <param name="thermalProtectionFeature">The thermalProtectionFeature data model</param>
        private static void UpdateResistorBasedDeratingLevel(SubDevice subDevice, IThermalProtectionInterface thermalProtInterface, FeatureThermalProtection thermalProtectionFeature)
        {
            // The register for the final level is chosen by SubDeviceName, mirroring the choice
            // made in ExtractResistorBasedParameters.
            if (thermalProtInterface != null && thermalProtInterface.SubDeviceName == "ThermProt-1")
            {
                var tpmFinalPercentageLevel = subDevice.PropertyList.FirstOrDefault(x => x.PgmName == thermalProtInterface.TpmRbFinalPercentageLevel);
                // Example: FinalPercentageLevel 50 with multiplier 1 gives "50"; a zero multiplier
                // writes "0".
                if (tpmFinalPercentageLevel != null && thermalProtectionFeature.FinalPercentageLevel != null)
                {
                    decimal scaleValue = tpmFinalPercentageLevel.Format.Scale.Multiplier == decimal.Zero ? decimal.Zero : thermalProtectionFeature.FinalPercentageLevel.Value / tpmFinalPercentageLevel.Format.Scale.Multiplier;
                    tpmFinalPercentageLevel.Format.Scale.SetValue = scaleValue.ToString(CultureInfo.InvariantCulture);
                }
            }
            else if (thermalProtInterface != null && thermalProtInterface.SubDeviceName == "ThermProt-2")
            {
                // For ThermProt-2 the FinalPercentageLevel value goes into the final power
                // reduction register, the same register it was read from on the XCI path.
                var tpmFinalPowerReductionLevel = subDevice.PropertyList.FirstOrDefault(x => x.PgmName == thermalProtInterface.TpmFinalPowerReductionLevel);
                if (tpmFinalPowerReductionLevel != null && thermalProtectionFeature.FinalPercentageLevel != null)
                {
                    decimal scaleValue = tpmFinalPowerReductionLevel.Format.Scale.Multiplier == decimal.Zero ? decimal.Zero : thermalProtectionFeature.FinalPercentageLevel.Value / tpmFinalPowerReductionLevel.Format.Scale.Multiplier;
                    tpmFinalPowerReductionLevel.Format.Scale.SetValue = scaleValue.ToString(CultureInfo.InvariantCulture);
                }
            }
            else
            {
                // All other names take the 2DIM route, where the scaled value is converted back to
                // a register value with CalculateDeratingLevelSetValueFor2DIM.
                var tpmFinalPercentageLevel = subDevice.PropertyList.FirstOrDefault(x => x.PgmName == thermalProtInterface.TpmRbFinalPercentageLevel);
                MPCProperty property = subDevice.PropertyList.FirstOrDefault(x => x.PgmName == "ThermProtA-1:DeratingLevelAux");
                if (thermalProtectionFeature != null && tpmFinalPercentageLevel != null && thermalProtectionFeature.FinalPercentageLevel != null)
                {
                    decimal scaleValue = tpmFinalPercentageLevel.Format.Scale.Multiplier == decimal.Zero ? decimal.Zero : thermalProtectionFeature.FinalPercentageLevel.Value / tpmFinalPercentageLevel.Format.Scale.Multiplier;
                    // This undoes ReverseCalculateDeratingLevelDisplayValueFor2DIM, which was
                    // applied when the level was read.
                    tpmFinalPercentageLevel.Format.Scale.SetValue = thermalProtectionFeature.CalculateDeratingLevelSetValueFor2DIM(Convert.ToDouble(scaleValue), subDevice.PgmName).ToString();

                    // The auxiliary derating level register, when present, receives the same
                    // computed value as the main register.
                    if (property != null && property.Format != null && property.Format.Scale != null)
                    {
                        property.Format.Scale.SetValue = thermalProtectionFeature.CalculateDeratingLevelSetValueFor2DIM(Convert.ToDouble(scaleValue), subDevice.PgmName).ToString();
                    }
                }
            }
        }

        /// <summary>
        /// Updates the resistor based parameters
        /// </summary>
        /// <param name="subDevice">The subdevice</param>
        /// <param name="thermalProtInterface">The Thermal protection interface</param>
        /// <param name="thermalProtectionFeature">The thermal protection feature</param>
        /// <param name="deviceInterfaceType">Type of the device interface</param>
        private static void UpdateResistorBasedParameters(SubDevice subDevice, IThermalProtectionInterface thermalProtInterface, FeatureThermalProtection thermalProtectionFeature, ApplicationConstants.ProgInterfaceType[] deviceInterfaceType)
        {
            if (thermalProtectionFeature != null)
            {
                // Version20 in constant threshold mode turns the temperatures back into
                // resistances with CalculateNTCValue, the reverse of the
                // GetTemperatureValueFromNTC conversion done during extraction; SensorType must be
                // set.
                if (thermalProtectionFeature.TPMVersion == ThermalProtectionVersionType.Version20 && thermalProtectionFeature.ThermalConstantThresholdEnable != null && thermalProtectionFeature.ThermalConstantThresholdEnable.Value == 1)
                {
                    var tpmRbStartDerating = subDevice.PropertyList.FirstOrDefault(x => x.PgmName == thermalProtInterface.TpmRbStartDerating);
                    if (tpmRbStartDerating != null && thermalProtectionFeature.SensorData != null && thermalProtectionFeature.PowerReductionStartTemperature != null)
                    {
                        tpmRbStartDerating.Format.Scale.SetValue = thermalProtectionFeature.CalculateNTCValue(thermalProtectionFeature.SensorData.GetSensor(thermalProtectionFeature.SensorType.Value), thermalProtectionFeature.PowerReductionStartTemperature.Value, thermalProtectionFeature.TPMVersion).ToString();
                    }

                    var tpmRbEndDerating = subDevice.PropertyList.FirstOrDefault(x => x.PgmName == thermalProtInterface.TpmRbEndDerating);
                    if (tpmRbEndDerating != null && thermalProtectionFeature.SensorData != null && thermalProtectionFeature.PowerReductionEndTemperature != null)
                    {
                        tpmRbEndDerating.Format.Scale.SetValue = thermalProtectionFeature.CalculateNTCValue(thermalProtectionFeature.SensorData.GetSensor(thermalProtectionFeature.SensorType.Value), thermalProtectionFeature.PowerReductionEndTemperature.Value, thermalProtectionFeature.TPMVersion).ToString();
                    }

                    var tpmRbShutOff = subDevice.PropertyList.FirstOrDefault(x => x.PgmName == thermalProtInterface.TpmRbShutOff);
                    if (tpmRbShutOff != null)
                    {
                        // TempShutOff is read without a null check;
                        // ExtractTemperatureBasedParameters creates it on every Version20
                        // extraction, so this holds after a normal extraction.
                        if (thermalProtectionFeature.TempShutOff.Value == 1 && thermalProtectionFeature.ShutDownTemperature != null && thermalProtectionFeature.SensorData != null)
                        {
                            tpmRbShutOff.Format.Scale.SetValue = thermalProtectionFeature.CalculateNTCValue(thermalProtectionFeature.SensorData.GetSensor(thermalProtectionFeature.SensorType.Value), thermalProtectionFeature.ShutDownTemperature.Value, thermalProtectionFeature.TPMVersion).ToString();
                        }
                        else
                        {
                            // With shut-off disabled, the register's own Off text is written
                            // unchanged.
                            tpmRbShutOff.Format.Scale.SetValue = tpmRbShutOff.Format.Scale.Off;
                        }
                    }
                }
                else
                {
                    // Outside constant threshold mode, the XCI family writes resistances as scaled
                    // raw values with no sensor curve.
                    if (deviceInterfaceType != null && (deviceInterfaceType.Contains(ApplicationConstants.ProgInterfaceType.XciDual) || deviceInterfaceType.Contains(ApplicationConstants.ProgInterfaceType.XciPlusDali2) || deviceInterfaceType.Contains(ApplicationConstants.ProgInterfaceType.Dali2Emergency) || deviceInterfaceType.Contains(ApplicationConstants.ProgInterfaceType.XciDali)))
                    {
                        ////Start Derating resistance
                        var tpmRbStartDerating = subDevice.PropertyList.FirstOrDefault(x => x.PgmName == thermalProtInterface.TpmRbStartDerating);
                        if (tpmRbStartDerating != null && thermalProtectionFeature.StartDeratingResistance != null)
                        {
                            decimal scaleValue = tpmRbStartDerating.Format.Scale.Multiplier == decimal.Zero ? decimal.Zero : thermalProtectionFeature.StartDeratingResistance.Value / tpmRbStartDerating.Format.Scale.Multiplier;
                            tpmRbStartDerating.Format.Scale.SetValue = scaleValue.ToString(CultureInfo.InvariantCulture);
                        }

                        ////End Derating resistance
                        var tpmRbEndDerating = subDevice.PropertyList.FirstOrDefault(x => x.PgmName == thermalProtInterface.TpmRbEndDerating);
                        if (tpmRbEndDerating != null && thermalProtectionFeature.EndDeratingResistance != null)
                        {
                            decimal scaleValue = tpmRbEndDerating.Format.Scale.Multiplier == decimal.Zero ? decimal.Zero : thermalProtectionFeature.EndDeratingResistance.Value / tpmRbEndDerating.Format.Scale.Multiplier;
                            tpmRbEndDerating.Format.Scale.SetValue = scaleValue.ToString(CultureInfo.InvariantCulture);
                        }

                        ////ShutOff resistance
                        var tpmRbShutOff = subDevice.PropertyList.FirstOrDefault(x => x.PgmName == thermalProtInterface.TpmRbShutOff);
                        if (tpmRbShutOff != null && thermalProtectionFeature.ShutOffResistance != null)
                        {
                            // A missing switch counts as on, so the resistance is written when
                            // ResistorShutOff was never created.
                            if (thermalProtectionFeature.ResistorShutOff == null || thermalProtectionFeature.ResistorShutOff.Value == 1)
                            {
                                decimal scaleValue = tpmRbShutOff.Format.Scale.Multiplier == decimal.Zero ? decimal.Zero : thermalProtectionFeature.ShutOffResistance.Value / tpmRbShutOff.Format.Scale.Multiplier;
                                tpmRbShutOff.Format.Scale.SetValue = scaleValue.ToString(CultureInfo.InvariantCulture);
                            }
                            else
                            {
                                // With shut-off disabled the property's integer Off value is
                                // written instead of a resistance.
                                int scaleValue = thermalProtectionFeature.ShutOffResistance.Off;
                                tpmRbShutOff.Format.Scale.SetValue = scaleValue.ToString();
                            }
                        }
                    }
                    else
                    {
                        // Whichever of the two EnableOtp registers appears first in the list
                        // receives the OTP flag.
                        var tpmOTPFeature = subDevice.PropertyList.FirstOrDefault(x => x.PgmName == "ThermProtA-0:EnableOtp" || x.PgmName == "ThermProtA-1:EnableOtp");
                        if (tpmOTPFeature != null && thermalProtectionFeature.OtpFeature != null)
                        {
                            decimal scaleValue = tpmOTPFeature.Format.Scale.Multiplier == decimal.Zero ? decimal.Zero : thermalProtectionFeature.OtpFeature.Value / tpmOTPFeature.Format.Scale.Multiplier;
                            tpmOTPFeature.Format.Scale.SetValue = scaleValue.ToString(CultureInfo.InvariantCulture);
                        }

                        var tpmRbStartDerating = subDevice.PropertyList.FirstOrDefault(x => x.PgmName == thermalProtInterface.TpmRbStartDerating);
                        if (tpmRbStartDerating != null && thermalProtectionFeature.StartDeratingResistance != null)
                        {
                            decimal scaleValue = tpmRbStartDerating.Format.Scale.Multiplier == decimal.Zero ? decimal.Zero : thermalProtectionFeature.StartDeratingResistance.Value / tpmRbStartDerating.Format.Scale.Multiplier;
                            // Convert.ToInt32 on a decimal rounds to the nearest integer, with
                            // halves going to the even neighbour, before
                            // CalculateResistanceValueFor2DIM undoes the reverse conversion from
                            // extraction. Example: 12.5 becomes 12.
                            tpmRbStartDerating.Format.Scale.SetValue = thermalProtectionFeature.CalculateResistanceValueFor2DIM(Convert.ToInt32(scaleValue), subDevice.PgmName).ToString();
                        }

                        var tpmRbEndDerating = subDevice.PropertyList.FirstOrDefault(x => x.PgmName == thermalProtInterface.TpmRbEndDerating);
                        if (tpmRbEndDerating != null && thermalProtectionFeature.EndDeratingResistance != null)
                        {
                            decimal scaleValue = tpmRbEndDerating.Format.Scale.Multiplier == decimal.Zero ? decimal.Zero : thermalProtectionFeature.EndDeratingResistance.Value / tpmRbEndDerating.Format.Scale.Multiplier;
                            tpmRbEndDerating.Format.Scale.SetValue = thermalProtectionFeature.CalculateResistanceValueFor2DIM(Convert.ToInt32(scaleValue), subDevice.PgmName).ToString();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Updates the temperature based parameters
        /// </summary>
        /// <param name="subDevice">The subdevice</param>
        /// <param name="thermalProtInterface">The Thermal protection interface</param>
        /// <param name="thermalProtectionFeature">The thermal protection feature data model</param>
        private static void UpdateTemperatureBasedParameters(SubDevice subDevice, IThermalProtectionInterface thermalProtInterface, FeatureThermalProtection thermalProtectionFeature)
        {
            if (thermalProtectionFeature != null)
            {
                // Each register is written only when the model holds a value and the register
                // exists.
                if (thermalProtectionFeature.PowerReductionStartTemperature != null)
                {
                    //// Power reduction start temperature
                    var tpmTbStartDerating = subDevice.PropertyList.FirstOrDefault(x => x.PgmName == thermalProtInterface.TpmTbStartDerating);
                    if (tpmTbStartDerating != null && thermalProtectionFeature.PowerReductionStartTemperature != null)
                    {
                        decimal scaleValue = tpmTbStartDerating.Format.Scale.Multiplier == decimal.Zero ? decimal.Zero : thermalProtectionFeature.PowerReductionStartTemperature.Value / tpmTbStartDerating.Format.Scale.Multiplier;
                        tpmTbStartDerating.Format.Scale.SetValue = scaleValue.ToString(CultureInfo.InvariantCulture);
                    }
                }

                if (thermalProtectionFeature.PowerReductionEndTemperature != null)
                {
                    //// Power reduction end temperature
                    var tpmTbEndDerating = subDevice.PropertyList.FirstOrDefault(x => x.PgmName == thermalProtInterface.TpmTbEndDerating);
                    if (tpmTbEndDerating != null && thermalProtectionFeature.PowerReductionEndTemperature != null)
                    {
                        decimal scaleValue = tpmTbEndDerating.Format.Scale.Multiplier == decimal.Zero ? decimal.Zero : thermalProtectionFeature.PowerReductionEndTemperature.Value / tpmTbEndDerating.Format.Scale.Multiplier;
                        tpmTbEndDerating.Format.Scale.SetValue = scaleValue.ToString(CultureInfo.InvariantCulture);
                    }
                }

                if (thermalProtectionFeature.FinalPowerReductionLevel != null)
                {
                    ////Final power reduction level
                    var tpmFinalPowerReductionLevel = subDevice.PropertyList.FirstOrDefault(x => x.PgmName == thermalProtInterface.TpmFinalPowerReductionLevel);
                    if (tpmFinalPowerReductionLevel != null && thermalProtectionFeature.FinalPowerReductionLevel != null)
                    {
                        decimal scaleValue = tpmFinalPowerReductionLevel.Format.Scale.Multiplier == decimal.Zero ? decimal.Zero : thermalProtectionFeature.FinalPowerReductionLevel.Value / tpmFinalPowerReductionLevel.Format.Scale.Multiplier;
                        tpmFinalPowerReductionLevel.Format.Scale.SetValue = scaleValue.ToString(CultureInfo.InvariantCulture);
                    }
                }

                // Shut-off is written only when both the switch and the temperature exist; after
                // the all-off case the temperature is null and the register keeps its previous
                // text.
                if (thermalProtectionFeature.TempShutOff != null)
                {
                    ////Shutoff temperature
                    var tpmTbShutOff = subDevice.PropertyList.FirstOrDefault(x => x.PgmName == thermalProtInterface.TpmTbShutOff);

                    if (thermalProtectionFeature.ShutDownTemperature != null)
                    {
                        // Switch on writes the scaled temperature; switch off writes the
                        // property's Off value. The shut-off register itself must exist in the
                        // list.
                        if (thermalProtectionFeature.TempShutOff != null && thermalProtectionFeature.TempShutOff.Value == 1 && thermalProtectionFeature.ShutDownTemperature != null)
                        {
                            decimal scaleValue = tpmTbShutOff.Format.Scale.Multiplier == decimal.Zero ? decimal.Zero : thermalProtectionFeature.ShutDownTemperature.Value / tpmTbShutOff.Format.Scale.Multiplier;
                            tpmTbShutOff.Format.Scale.SetValue = scaleValue.ToString(CultureInfo.InvariantCulture);
                        }
                        else
                        {
                            int scaleValue = thermalProtectionFeature.ShutDownTemperature.Off;
                            tpmTbShutOff.Format.Scale.SetValue = scaleValue.ToString();
                        }
                    }
                }

                // The six sensor levels are written back scaled like the other temperature values,
                // keeping the curve that GetSensorTypesFromValues matches on the next extraction.
                if (thermalProtectionFeature.SensorLevel25 != null)
                {
                    ////Sensor level 25
                    var tpmSensorLevel25 = subDevice.PropertyList.FirstOrDefault(x => x.PgmName == thermalProtInterface.TpmSensorLevel25);
                    if (tpmSensorLevel25 != null && thermalProtectionFeature.SensorLevel25 != null)
                    {
                        decimal scaleValue = tpmSensorLevel25.Format.Scale.Multiplier == decimal.Zero ? decimal.Zero : thermalProtectionFeature.SensorLevel25.Value / tpmSensorLevel25.Format.Scale.Multiplier;
                        tpmSensorLevel25.Format.Scale.SetValue = scaleValue.ToString(CultureInfo.InvariantCulture);
                    }
                }

                if (thermalProtectionFeature.SensorLevel40 != null)
                {
                    ////Sensor level 40
                    var tpmSensorLevel40 = subDevice.PropertyList.FirstOrDefault(x => x.PgmName == thermalProtInterface.TpmSensorLevel40);
                    if (tpmSensorLevel40 != null && thermalProtectionFeature.SensorLevel40 != null)
                    {
                        decimal scaleValue = tpmSensorLevel40.Format.Scale.Multiplier == decimal.Zero ? decimal.Zero : thermalProtectionFeature.SensorLevel40.Value / tpmSensorLevel40.Format.Scale.Multiplier;
                        tpmSensorLevel40.Format.Scale.SetValue = scaleValue.ToString(CultureInfo.InvariantCulture);
                    }
                }

                if (thermalProtectionFeature.SensorLevel55 != null)
                {
                    //// Sensor level 55
                    var tpmSensorLevel55 = subDevice.PropertyList.FirstOrDefault(x => x.PgmName == thermalProtInterface.TpmSensorLevel55);
                    if (tpmSensorLevel55 != null && thermalProtectionFeature.SensorLevel55 != null)
                    {
                        decimal scaleValue = tpmSensorLevel55.Format.Scale.Multiplier == decimal.Zero ? decimal.Zero : thermalProtectionFeature.SensorLevel55.Value / tpmSensorLevel55.Format.Scale.Multiplier;
                        tpmSensorLevel55.Format.Scale.SetValue = scaleValue.ToString(CultureInfo.InvariantCulture);
                    }
                }

                if (thermalProtectionFeature.SensorLevel70 != null)
                {
                    ////Sensor level 70
                    var tpmSensorLevel70 = subDevice.PropertyList.FirstOrDefault(x => x.PgmName == thermalProtInterface.TpmSensorLevel70);
                    if (tpmSensorLevel70 != null && thermalProtectionFeature.SensorLevel70 != null)
                    {
                        decimal scaleValue = tpmSensorLevel70.Format.Scale.Multiplier == decimal.Zero ? decimal.Zero : thermalProtectionFeature.SensorLevel70.Value / tpmSensorLevel70.Format.Scale.Multiplier;
                        tpmSensorLevel70.Format.Scale.SetValue = scaleValue.ToString(CultureInfo.InvariantCulture);
                    }
                }

                if (thermalProtectionFeature.SensorLevel85 != null)
                {
                    ////Sensor level 85
                    var tpmSensorLevel85 = subDevice.PropertyList.FirstOrDefault(x => x.PgmName == thermalProtInterface.TpmSensorLevel85);
                    if (tpmSensorLevel85 != null && thermalProtectionFeature.SensorLevel85 != null)
                    {
                        decimal scaleValue = tpmSensorLevel85.Format.Scale.Multiplier == decimal.Zero ? decimal.Zero : thermalProtectionFeature.SensorLevel85.Value / tpmSensorLevel85.Format.Scale.Multiplier;
                        tpmSensorLevel85.Format.Scale.SetValue = scaleValue.ToString(CultureInfo.InvariantCulture);
                    }
                }

                if (thermalProtectionFeature.SensorLevel100 != null)
                {
                    ////Sensor level 100
                    var tpmSensorLevel100 = subDevice.PropertyList.FirstOrDefault(x => x.PgmName == thermalProtInterface.TpmSensorLevel100);
                    if (tpmSensorLevel100 != null && thermalProtectionFeature.SensorLevel100 != null)
                    {
                        decimal scaleValue = tpmSensorLevel100.Format.Scale.Multiplier == decimal.Zero ? decimal.Zero : thermalProtectionFeature.SensorLevel100.Value / tpmSensorLevel100.Format.Scale.Multiplier;
                        tpmSensorLevel100.Format.Scale.SetValue = scaleValue.ToString(CultureInfo.InvariantCulture);
                    }
                }
            }
        }

        /// <summary>
        /// Updates the TPM mode settings.
        /// </summary>
        /// <param name="subDevice">The subdevice</param>
        /// <param name="thermalProtInterface">The Thermal protection interface</param>
        /// <param name="thermalProtectionFeature">The thermal protection feature data model</param>
        private static void UpdateTpmModeSettings(SubDevice subDevice, IThermalProtectionInterface thermalProtInterface, FeatureThermalProtection thermalProtectionFeature)
        {
            // Nothing is written when the sub-device has no mode register.
            var tpmModeProperty = subDevice.PropertyList.FirstOrDefault(x => x.PgmName == thermalProtInterface.TpmMode);

            if (tpmModeProperty != null)
            {
                if (thermalProtectionFeature.ThermalConstantThresholdEnable != null && thermalProtectionFeature.TPMVersion == ThermalProtectionVersionType.Version20)
                {
                    decimal scaleValue = tpmModeProperty.Format.Scale.Multiplier == decimal.Zero ? decimal.Zero : thermalProtectionFeature.ThermalConstantThresholdEnable.Value / tpmModeProperty.Format.Scale.Multiplier;
                    // While thermal protection is disabled the mode register is forced to "0"
                    // whatever the model's mode flag is. ThermalProtectionEnable must have been
                    // read during extraction.
                    if (thermalProtectionFeature.ThermalProtectionEnable.Value == (int)FeatureThermalProtection.ThermalProtEnableValue.Enable)
                    {
                        tpmModeProperty.Format.Scale.SetValue = scaleValue.ToString();
                    }
                    else
                    {
                        tpmModeProperty.Format.Scale.SetValue = "0";
                    }
                }
                else if (thermalProtectionFeature.ThermalConstantThresholdEnable != null && thermalProtectionFeature.TPMVersion == ThermalProtectionVersionType.Version10)
                {
                    // Version10 stores the mode inverted, so a flag of 1 writes "0" and anything
                    // else writes "1", matching the inversion done in
                    // ExtractThermalProtectionEnabledValue.
                    int scaleValue = thermalProtectionFeature.ThermalConstantThresholdEnable.Value == 1 ? 0 : 1;
                    tpmModeProperty.Format.Scale.SetValue = scaleValue.ToString();
                }
            }
        }

        /// <summary>
        /// Checks the min max default values are equal but not equal to off value.
        /// </summary>
        /// <param name="property"> Property of thermal protection</param>
        /// <returns>Is Default Value Valid</returns>
        private static bool IsMinMaxDefaultValuesAreEqualButNotEqualToOffValue(PropertyBase<int> property)
        {
            // True when the property supports Off and its default, min and max all hold one value
            // other than Off, so only that one setting is possible. Example: default 90, min 90,
            // max 90, Off 0 gives true. This and IsDefaultMinMaxOffAreEqual can never both be
            // true.
            return property != null && property.IsOffSupported && property.DefaultValue == property.MinValue && property.MinValue == property.MaxValue && property.MaxValue != property.Off;
        }

        /// <summary>
        /// Checks the min max Off values are equal.
        /// </summary>
        /// <param name="property"> Property of thermal protection</param>
        /// <returns>Is Default Value Valid</returns>
        private static bool IsDefaultMinMaxOffAreEqual(PropertyBase<int> property)
        {
            // True when the property supports Off and its default, min and max all equal Off,
            // meaning the value can only ever be off. A null property gives false.
            return property != null && property.IsOffSupported && property.DefaultValue == property.Off && property.MinValue == property.Off && property.MaxValue == property.Off;
        }
    }
}
