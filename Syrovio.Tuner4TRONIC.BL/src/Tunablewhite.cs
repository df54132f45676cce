/*
 * Maps tunable-white colour temperature limits between an ECG's DALI data and a
 * FeatureTunableWhite, in both directions. Whether the feature's Programming flag comes from the
 * DALI properties or the DALI-DT8TW-0 sub-device depends on the concrete type of the ITunableWhite
 * passed in. The four colour temperature properties are found through
 * MPCPropertyMapper.GetTWMPCProperty, and only those whose DeviceType is "2" are read or written.
 * Extraction also links the new feature with any existing advanced tunable-white feature, so that
 * feature must be registered before extraction if the two are to be connected.
 */
using Syrovio.Tuner4TRONIC.DataModel;
using System;
using System.Linq;

namespace Syrovio.Tuner4TRONIC.BL
{
    public static class TunableWhite
    {
        /// <summary>
        /// Extracts the Tunable White properties of a DALI Sub-device.
        /// </summary>
        /// <param name="ecgInstance">ECG description object</param>
        /// <param name="lumConfiguration">LUM Configuration</param>
        /// <param name="tunableWhiteInterface">Tunable White DALI properties interface definition</param>
        internal static void ExtractTWDALIProperties(ECGDescription ecgInstance, ILuminaire lumConfiguration, ITunableWhite tunableWhiteInterface)
        {
            // Stays empty when the interface is neither of the two known types, and then
            // Programming and PgmName are not copied.
            string daliProperty = string.Empty;

            // Characteristics drawn from the DALI Properties sub-device
            DaliProperties daliProperties = ecgInstance.DaliProperties;

            // Characteristics from DALI-DT8 TW Subdevice
            SubDevice dt8TW = ecgInstance.SubDevices.FirstOrDefault(x => x.PgmName == "DALI-DT8TW-0");

            // The concrete interface type picks which source supplies the Programming flag.
            if (tunableWhiteInterface is MPCDefinitionConstants.MPCTunableWhite)
            {
                daliProperty = "DALIProperty";
            }
            else if (tunableWhiteInterface is MPCDefinitionConstants.MPCDT8TW)
            {
                daliProperty = "DALI-DT8TW-0";
            }

            // DALI Conformities  available in ecg desription.
            FeatureDimmingMode dimmingMode = (FeatureDimmingMode)ecgInstance.Features.GetFeature(typeof(FeatureDimmingMode));

            // When a dimming-mode feature already exists it is passed to AddFeature; otherwise the
            // feature is added from the DALI properties alone. Both branches use the name
            // "DALIProperty".
            FeatureTunableWhite featureTunableWhite = null;

            // there is alreay a feature of DimmingMOde in current device, extract tunablewhite from dimmingmode
            if (dimmingMode != null)
            {
                // Adding TW-DC-Light properties
                featureTunableWhite = (FeatureTunableWhite)ecgInstance.Features.AddFeature(typeof(FeatureTunableWhite), dimmingMode, "DALIProperty");

            }
            //extract all features if mode is not available and tunable white is available.
            else
            {
                featureTunableWhite = (FeatureTunableWhite)ecgInstance.Features.AddFeature(typeof(FeatureTunableWhite), "DALIProperty");
            }

            // An advanced feature registered earlier is linked in both directions: here the
            // advanced feature is pointed at this feature, and at the end this feature is pointed
            // back at it.
            FeatureTunableWhiteAdvanced tempFeatureTunableWhiteAdvanced = (FeatureTunableWhiteAdvanced)ecgInstance.Features.GetFeature(typeof(FeatureTunableWhiteAdvanced));

            if (tempFeatureTunableWhiteAdvanced != null)
            {
                tempFeatureTunableWhiteAdvanced.FeatureTunableWhite = featureTunableWhite;
            }

            // For the DT8 interface the Programming flag and PgmName come from the DALI-DT8TW-0
            // sub-device, so that sub-device must exist when this interface is used.
            if (daliProperty == "DALIProperty")
            {
                featureTunableWhite.Programming = ecgInstance.DaliProperties.Programming;
                featureTunableWhite.PgmName = "DALIProperty";
            }
            else if (daliProperty == "DALI-DT8TW-0")
            {
                featureTunableWhite.Programming = dt8TW.Programming;
                featureTunableWhite.PgmName = dt8TW.PgmName;
            }

            // DImming curve parameter covert to log dali
            // Adding Physical coolest
            MPCProperty ctpCoolestDeviceType = MPCPropertyMapper.GetTWMPCProperty(daliProperties, tunableWhiteInterface.ColourTemperaturePhysicalCoolest, dt8TW);

            // Adding Physical Warmest
            MPCProperty ctpWarmestDeviceType = MPCPropertyMapper.GetTWMPCProperty(daliProperties, tunableWhiteInterface.ColourTemperaturePhysicalWarmest, dt8TW);

            // Warmest
            MPCProperty ctwWarmestDeviceType = MPCPropertyMapper.GetTWMPCProperty(daliProperties, tunableWhiteInterface.ColourTemperatureWarmest, dt8TW);

            // Coolest
            MPCProperty ctwCoolestDeviceType = MPCPropertyMapper.GetTWMPCProperty(daliProperties, tunableWhiteInterface.ColourTemperatureCoolest, dt8TW);

            // Each limit is copied only when its property is found and its DeviceType is "2";
            // otherwise that feature value keeps whatever it held before.
            if (ctpCoolestDeviceType != null && ctpCoolestDeviceType.DeviceType != null && ctpCoolestDeviceType.DeviceType == "2")
            {
                // The value is scale-resolved, matching the multiplier division done by
                // UpdateSubdeviceFromFeatures.
                featureTunableWhite.ColourTemperaturePhysicalCoolest = MPCPropertyMapper.GetScaleResolvedTWProperty<int>(daliProperties, tunableWhiteInterface.ColourTemperaturePhysicalCoolest, dt8TW);
            }

            if (ctpWarmestDeviceType != null && ctpWarmestDeviceType.DeviceType != null && ctpWarmestDeviceType.DeviceType == "2")
            {
                featureTunableWhite.ColourTemperaturePhysicalWarmest = MPCPropertyMapper.GetScaleResolvedTWProperty<int>(daliProperties, tunableWhiteInterface.ColourTemperaturePhysicalWarmest, dt8TW);
            }

            if (ctwWarmestDeviceType != null && ctwWarmestDeviceType.DeviceType != null && ctwWarmestDeviceType.DeviceType == "2")
            {
                featureTunableWhite.ColourTemperatureWarmest = MPCPropertyMapper.GetScaleResolvedTWProperty<int>(daliProperties, tunableWhiteInterface.ColourTemperatureWarmest, dt8TW);
            }

            if (ctwCoolestDeviceType != null && ctwCoolestDeviceType.DeviceType != null && ctwCoolestDeviceType.DeviceType == "2")
            {
                featureTunableWhite.ColourTemperatureCoolest = MPCPropertyMapper.GetScaleResolvedTWProperty<int>(daliProperties, tunableWhiteInterface.ColourTemperatureCoolest, dt8TW);
            }

            if (tempFeatureTunableWhiteAdvanced != null)
            {
                featureTunableWhite.FeatureTunableWhiteAdvanced = tempFeatureTunableWhiteAdvanced;
            }
        }

        /// <summary>
        /// Update subdevice from feature data for window
        /// </summary>
        /// <param name="ecgInstance">Ecg Instance object</param>
        /// <param name="lumConfiguration">Lum Configuration object</param>
        /// <param name="tunableWhiteInterface">Tunable White DALI properties interface definition</param>
        internal static void UpdateSubdeviceFromFeatures(ECGDescription ecgInstance, ILuminaire lumConfiguration, ITunableWhite tunableWhiteInterface)
        {
            // Does nothing unless extraction has already added a tunable-white feature; the first
            // such feature found is the one used.
            if (ecgInstance.Features.Any(x => x is FeatureTunableWhite))
            {
                DaliProperties daliProperties = ecgInstance.DaliProperties;

                FeatureTunableWhite featureTunableWhite = (FeatureTunableWhite)ecgInstance.Features.FirstOrDefault(x => x is FeatureTunableWhite);

                if (featureTunableWhite != null)
                {
                    SubDevice dt8TW = ecgInstance.SubDevices.FirstOrDefault(x => x.PgmName == "DALI-DT8TW-0");

                    // Programming is written back only to the source that matches the interface
                    // type and is present, the same choice made during extraction.
                    if (tunableWhiteInterface is MPCDefinitionConstants.MPCTunableWhite && daliProperties != null)
                    {
                        daliProperties.Programming = featureTunableWhite.Programming;
                    }
                    else if (tunableWhiteInterface is MPCDefinitionConstants.MPCDT8TW && dt8TW != null)
                    {
                        dt8TW.Programming = featureTunableWhite.Programming;
                    }

                    // Physical Coolest
                    MPCProperty ctpCoolest = MPCPropertyMapper.GetTWMPCProperty(daliProperties, tunableWhiteInterface.ColourTemperaturePhysicalCoolest, dt8TW);
                    // A property is written only when it exists, has DeviceType "2" and the
                    // feature holds a value, so limits that were never extracted are left
                    // untouched.
                    if (ctpCoolest != null && featureTunableWhite.ColourTemperaturePhysicalCoolest != null && ctpCoolest.DeviceType != null && ctpCoolest.DeviceType == "2")
                    {
                        // Dividing by the multiplier reverses the scale resolution: 6500 with a
                        // multiplier of 1 stores 6500, and with a multiplier of 2 it stores 3250.
                        // A zero multiplier stores 0.
                        decimal v1 = ctpCoolest.Format.Scale.Multiplier == 0 ? 0 : Convert.ToDecimal(featureTunableWhite.ColourTemperaturePhysicalCoolest.Value) / ctpCoolest.Format.Scale.Multiplier;
                        ctpCoolest.Format.Scale.SetValue = v1.ToString(System.Globalization.CultureInfo.InvariantCulture);
                    }

                    // Physical warmest
                    MPCProperty ctpWarmest = MPCPropertyMapper.GetTWMPCProperty(daliProperties, tunableWhiteInterface.ColourTemperaturePhysicalWarmest, dt8TW);
                    // Physical warmest is written with the same checks and the same division.
                    if (ctpWarmest != null && featureTunableWhite.ColourTemperaturePhysicalWarmest != null && ctpWarmest.DeviceType != null && ctpWarmest.DeviceType == "2")
                    {
                        decimal v1 = ctpWarmest.Format.Scale.Multiplier == 0 ? 0 : Convert.ToDecimal(featureTunableWhite.ColourTemperaturePhysicalWarmest.Value) / ctpWarmest.Format.Scale.Multiplier;

                        ctpWarmest.Format.Scale.SetValue = v1.ToString(System.Globalization.CultureInfo.InvariantCulture);
                    }

                    // Ctw Warmets
                    MPCProperty ctwWarmest = MPCPropertyMapper.GetTWMPCProperty(daliProperties, tunableWhiteInterface.ColourTemperatureWarmest, dt8TW);
                    // The warmest and coolest limits follow the same pattern; the cast to decimal
                    // does the same job as Convert.ToDecimal above.
                    if (ctwWarmest != null && featureTunableWhite.ColourTemperatureWarmest != null && ctwWarmest.DeviceType != null && ctwWarmest.DeviceType == "2")
                    {
                        decimal v1 = ctwWarmest.Format.Scale.Multiplier == 0 ? 0 : (decimal)featureTunableWhite.ColourTemperatureWarmest.Value / ctwWarmest.Format.Scale.Multiplier;
                        ctwWarmest.Format.Scale.SetValue = v1.ToString(System.Globalization.CultureInfo.InvariantCulture);
                    }

                    // ctw coolest
                    MPCProperty ctwCoolest = MPCPropertyMapper.GetTWMPCProperty(daliProperties, tunableWhiteInterface.ColourTemperatureCoolest, dt8TW);
                    if (ctwCoolest != null && featureTunableWhite.ColourTemperatureCoolest != null && ctwCoolest.DeviceType != null && ctwCoolest.DeviceType == "2")
                    {
                        // Invariant culture on the next line keeps a dot as the decimal separator
                        // in the stored string.
                        decimal v1 = ctwCoolest.Format.Scale.Multiplier == 0 ? 0 : (decimal)featureTunableWhite.ColourTemperatureCoolest.Value / ctwCoolest.Format.Scale.Multiplier;
                        ctwCoolest.Format.Scale.SetValue = v1.ToString(System.Globalization.CultureInfo.InvariantCulture);
                    }
                }
            }

        }
    }
}
