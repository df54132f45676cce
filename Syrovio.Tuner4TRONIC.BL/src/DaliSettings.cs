/*
 * Reads and writes DALI level, fade, colour-temperature and clear-address settings for one ECG.
 * The source is either the ECG's host property list or its "DALI-DT6-0" sub device, chosen by the
 * runtime type of the passed IDaliSettings. ExtractDALIProperties builds a
 * FeatureDaliSettingsForMultipleInstance with one FeatureDaliSettings per channel: it switches the
 * ECG to each channel and reads the scaled property values. UpdateSubdeviceFromFeatures later
 * walks that list and writes each entry back into the per-channel SetValue strings, reversing the
 * scaling. Both directions read and write ecgInstance.MetaData.DALIClearAddress, so extraction
 * must run first for the write-back to find a feature.
 */
using Syrovio.Tools.Logging;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Resources;
using Syrovio.Tuner4TRONIC.Common;
using Syrovio.Tuner4TRONIC.DataModel;
using static Syrovio.Tuner4TRONIC.DataModel.MPCDefinitionConstants;
using Syrovio.Tuner4TRONIC.Resources;
using Syrovio.Tuner4TRONIC.Resources.Properties;

namespace Syrovio.Tuner4TRONIC.BL
{
    /// <summary>
    /// DALI Settings Helper
    /// </summary>
    public static class DaliSettings
    {
 
        /// <summary>
        /// Entry point for the read direction. It passes the ECG's own host property set as the
        /// source and adds a feature only when the four core level and fade properties exist on the
        /// host or on the DT6 sub device.
        /// </summary>
        internal static void ExtractDALIProperties(ECGDescription ecgInstance, ILuminaire lumConfiguration, IDaliSettings dalisettingsInterface)
        {
            // The same ECG is passed twice: once as its DaliProperties for value lookups and once
            // whole for sub devices, features and metadata.
            MapDaliSettingsFromDaliProperties(ecgInstance.DaliProperties, ecgInstance, lumConfiguration, dalisettingsInterface);
        }

        /// <summary>
        /// Write-back direction: copies edited feature values into the device properties. It does
        /// nothing when the core level and fade properties are missing, so an ECG that never got
        /// the feature is left untouched.
        /// </summary>
        internal static void UpdateSubdeviceFromFeatures(ECGDescription ecgInstance, ILuminaire lumConfiguration, IDaliSettings dalisettingsMPCProperties)
        {
            // May be null for devices whose settings live only on the DT6 sub device; each
            // per-channel update re-reads it from the ECG anyway.
            var daliProperties = ecgInstance.DaliProperties;
            if (IsDaliSettingsFeatureSupported(ecgInstance, dalisettingsMPCProperties))
            {
                // Null when extraction never added the feature. The clear-address flag below can
                // then still be forced true or reset to false, but no channel values are written.
                FeatureDaliSettingsForMultipleInstance features = (FeatureDaliSettingsForMultipleInstance)ecgInstance.Features.FirstOrDefault(x => x is FeatureDaliSettingsForMultipleInstance);
                // Sub devices are matched by exact PgmName; FirstOrDefault yields null when the
                // ECG has no such sub device.
                var dt6SubDevice = ecgInstance.SubDevices.FirstOrDefault(x => x.PgmName == "DALI-DT6-0");
                var dt8TwSubDevice = ecgInstance.SubDevices.FirstOrDefault(x => x.PgmName == "DALI-DT8TW-0");

                // With more than one ECG in the luminaire, the clear flag is forced true whatever
                // the user chose. This matches extraction, which also reports true and defaults
                // true in the multi-ECG case.
                if (lumConfiguration.ECGDescriptions.TotalECGs > 1)
                {

                    // Stored in metadata, so every channel written below sees the same flag.
                    ecgInstance.MetaData.DALIClearAddress = true;
                }
                else if ((daliProperties != null && daliProperties.Programming) || (dt6SubDevice != null && dt6SubDevice.Programming))
                {

                    // For a single ECG with programming on, only the first channel entry decides
                    // the flag, so one value governs the whole device. The entry's
                    // DALIClearAddress property is always created during extraction, which makes
                    // .Value safe to read here.
                    if (features != null && features.FeatureDaliSettingsValuesofAllInstance != null && features.FeatureDaliSettingsValuesofAllInstance.Count > 0
                        && ecgInstance.MetaData.DALIClearAddress != features.FeatureDaliSettingsValuesofAllInstance[0].DALIClearAddress.Value)
                    {
                        ecgInstance.MetaData.DALIClearAddress = features.FeatureDaliSettingsValuesofAllInstance[0].DALIClearAddress.Value;
                    }
                }

                else if ((daliProperties != null && !daliProperties.Programming) || (dt6SubDevice != null && !dt6SubDevice.Programming))
                {

                    // Reached when neither the host nor the DT6 sub device has programming on, but
                    // at least one of them exists. Turning programming off therefore also turns
                    // the clear flag off.
                    if (ecgInstance.MetaData.DALIClearAddress)
                    {
                        ecgInstance.MetaData.DALIClearAddress = false;

                    }
                }

                // Each feature entry is written back using its list index as the channel index.
                // Extraction stops at the first missing channel, so list index and channel line up.
                if (features != null && features.FeatureDaliSettingsValuesofAllInstance != null)
                {
                    for (int i = 0; i < features.FeatureDaliSettingsValuesofAllInstance.Count; i++)
                    {
                        // The list index is passed as the channel, which the callee uses directly
                        // to index each property's ScaleValues.
                        UpdateSubdeviceValueForEachInstance(daliProperties, features.FeatureDaliSettingsValuesofAllInstance[i], ecgInstance, lumConfiguration, i, dalisettingsMPCProperties);
                    }
                }
            }
        }

        /// <summary>
        /// Extracts the Values form host properties and fills the FeatureDalisettingFeature.
        /// </summary>
        /// <param name="daliProperties">The dali host Properties.</param>
        private static void MapDaliSettingsFromDaliProperties(DaliProperties daliProperties, ECGDescription ecgInstance, ILuminaire lumConfiguration, IDaliSettings dalisettingsInterface)
        {
            // A failed check leaves the ECG without this feature, so UpdateSubdeviceFromFeatures
            // later skips it as well.
            if (IsDaliSettingsFeatureSupported(ecgInstance, dalisettingsInterface))
            {
                // This instance is only a placeholder; it is replaced by the object AddFeature
                // returns below.
                FeatureDaliSettingsForMultipleInstance daliSettings = new FeatureDaliSettingsForMultipleInstance();
                SubDevice dt6SubDevice = ecgInstance.SubDevices.FirstOrDefault(x => x.PgmName == "DALI-DT6-0");
                int maxchannel = 0;
                // Stays empty when the interface is the DT6 kind but no DT6 sub device exists, or
                // when the interface is of neither known type.
                string pgmName = string.Empty;
                if (dalisettingsInterface is MPCDefinitionConstants.MPCDaliSettings)
                {
                    pgmName = "DALIProperty";
                }
                else if (dalisettingsInterface is MPCDefinitionConstants.MPCBaseDeviceTypeDT6 && dt6SubDevice != null)
                    pgmName = dt6SubDevice.PgmName;

                // AddFeature registers the feature on the ECG under pgmName, and the returned
                // object is filled in below. The cast assumes AddFeature returns an instance of
                // the requested type.
                daliSettings = (FeatureDaliSettingsForMultipleInstance)ecgInstance.Features.AddFeature(typeof(FeatureDaliSettingsForMultipleInstance), pgmName);
                // Programming, name and channel count come from the same source as the property
                // values. If neither branch matches, maxchannel stays 0 and only channel 0 is
                // read.
                if (dalisettingsInterface is MPCDefinitionConstants.MPCDaliSettings)
                {
                    daliSettings.Programming = ecgInstance.DaliProperties.Programming;
                    daliSettings.PgmName = "DALIProperty";
                    // The parameter is the same object as ecgInstance.DaliProperties when called
                    // from ExtractDALIProperties.
                    maxchannel = daliProperties.MaxNumberofChannelsSupported;

                }
                else if (dalisettingsInterface is MPCDefinitionConstants.MPCBaseDeviceTypeDT6 && dt6SubDevice != null)
                {
                    daliSettings.Programming = dt6SubDevice.Programming;
                    daliSettings.PgmName = dt6SubDevice.PgmName;
                    maxchannel = dt6SubDevice.MaxNumberofChannelsSupported;
                }
                daliSettings.DeviceInterfaceTypes = ecgInstance.MetaData.InterfaceTypes;
                // A fresh list replaces anything AddFeature may have returned, so repeated
                // extraction does not append duplicate channels.
                daliSettings.FeatureDaliSettingsValuesofAllInstance = new List<FeatureDaliSettings>();
                // The bound is inclusive, so a device reporting MaxNumberofChannelsSupported of 2
                // is read for channels 0, 1 and 2. Reading stops at the first channel that returns
                // null, so list positions keep matching channel numbers.
                for (int instanceValue = 0; instanceValue <= maxchannel; instanceValue++)
                {
                    // The mapper reads below take no channel argument, so the ECG is switched to
                    // the channel before each extraction. Reordering these two calls would read
                    // the wrong channel's values.
                    ecgInstance.SetInstanceValue(instanceValue);
                    // Returns null both when the core properties are missing and when an exception
                    // was logged. Either case ends the loop.
                    var daliFeature = ExtractDaliSettingsFromDaliProperties(ecgInstance, lumConfiguration, instanceValue, dalisettingsInterface);
                    if (daliFeature != null)
                    {
                        daliSettings.FeatureDaliSettingsValuesofAllInstance.Add(daliFeature);
                    }
                    else
                    {
                        break;
                    }
                }
            }
        }

        /// <summary>
        ///  Method to update host properties based on feature changes.
        /// </summary>
        private static void UpdateSubdeviceValueForEachInstance(DaliProperties daliProperties, FeatureDaliSettings dalisettingfeature, ECGDescription ecgInstance, ILuminaire lumConfiguration, int instanceValue, IDaliSettings dalisettingsMPCProperties)
        {
            // A null entry is skipped entirely, including its Programming and clear-address
            // writes.
            if (dalisettingfeature != null)
            {
                // The parameter value is replaced, so the host property set used here always comes
                // from the ECG itself.
                daliProperties = ecgInstance.DaliProperties;
                var dt6SubDevice = ecgInstance.SubDevices.FirstOrDefault(x => x.PgmName == "DALI-DT6-0");
                var dt8TwSubDevice = ecgInstance.SubDevices.FirstOrDefault(x => x.PgmName == "DALI-DT8TW-0");
                // Programming goes back to whichever side the interface type names. The host
                // branch also needs a non-null host property set; the DT6 branch needs the sub
                // device.
                if (dalisettingsMPCProperties is MPCDefinitionConstants.MPCDaliSettings && daliProperties != null)
                {
                    daliProperties.Programming = dalisettingfeature.Programming;
                }
                else if (dalisettingsMPCProperties is MPCDefinitionConstants.MPCBaseDeviceTypeDT6 && dt6SubDevice != null)
                {
                    dt6SubDevice.Programming = dalisettingfeature.Programming;
                }
                // The mapper is given both the host set and the DT6 sub device, and a null result
                // means the property is absent. Every lookup below indexes ScaleValues by channel
                // number, so it relies on one scale entry per channel in channel order.
                MPCProperty pgrobject = MPCPropertyMapper.GetTWMPCProperty(daliProperties, dalisettingsMPCProperties.DaliClearShortAddress, dt6SubDevice);
                if (pgrobject != null)
                {
                    // The value is reset to "0" first, so a cleared flag overwrites an earlier
                    // "255" rather than leaving it in place.
                    pgrobject.Format.ScaleValues[instanceValue].SetValue = "0";
                    if (ecgInstance.MetaData.DALIClearAddress)
                    {
                        pgrobject.Format.ScaleValues[instanceValue].SetValue = "255";
                    }
                }
                // Each level value is written back as feature value divided by the per-channel
                // multiplier and formatted in invariant culture, for example 100 with a multiplier
                // of 2 gives "50". A multiplier of 0 writes "0" instead of dividing.
                MPCProperty powerOnLevelMPCProperty = MPCPropertyMapper.GetTWMPCProperty(daliProperties, dalisettingsMPCProperties.DaliPowerOnLevel, dt6SubDevice);
                if (powerOnLevelMPCProperty != null && dalisettingfeature.PowerOnLevel != null)
                {
                    // Only Normal or untyped properties are written, the same filter the read side
                    // applies, so typed variants such as colour-temperature properties are left
                    // alone.
                    if (powerOnLevelMPCProperty.DeviceType == ((int)MPCPropertyDeviceType.Normal).ToString() || powerOnLevelMPCProperty.DeviceType == null)
                    {
                        decimal value = (powerOnLevelMPCProperty.Format.ScaleValues[instanceValue].Multiplier == 0) ? 0 : dalisettingfeature.PowerOnLevel.Value / powerOnLevelMPCProperty.Format.ScaleValues[instanceValue].Multiplier;
                        powerOnLevelMPCProperty.Format.ScaleValues[instanceValue].SetValue = value.ToString(CultureInfo.InvariantCulture);
                    }
                }
                // Same reverse scaling as the power-on level, for the level used on system
                // failure.
                MPCProperty systemFailureLevelMPCProperty = MPCPropertyMapper.GetTWMPCProperty(daliProperties, dalisettingsMPCProperties.DaliSystemFailureLevel, dt6SubDevice);
                if (systemFailureLevelMPCProperty != null)
                {
                    if (systemFailureLevelMPCProperty.DeviceType == ((int)MPCPropertyDeviceType.Normal).ToString() || systemFailureLevelMPCProperty.DeviceType == null)
                    {
                        // The outer null check on the feature value sits inside the property
                        // lookup here, unlike the later blocks, but the result is the same: absent
                        // values are not written.
                        if (dalisettingfeature.SystemFailureLevel != null)
                        {
                            decimal value = (systemFailureLevelMPCProperty.Format.ScaleValues[instanceValue].Multiplier == 0) ? 0 : dalisettingfeature.SystemFailureLevel.Value / systemFailureLevelMPCProperty.Format.ScaleValues[instanceValue].Multiplier;
                            systemFailureLevelMPCProperty.Format.ScaleValues[instanceValue].SetValue = value.ToString(CultureInfo.InvariantCulture);
                        }
                    }
                }


                // The outer test skips the lookup when the feature has no value; the inner repeat
                // of the same test does not change the outcome.
                if (dalisettingfeature.MaxLevel != null)
                {
                    // Reverse-scaled the same way as the power-on level.
                    MPCProperty hostmaxLevelpgrobject = MPCPropertyMapper.GetTWMPCProperty(daliProperties, dalisettingsMPCProperties.DaliMaxLevel, dt6SubDevice);
                    if (hostmaxLevelpgrobject != null)
                    {
                        if (hostmaxLevelpgrobject.DeviceType == ((int)MPCPropertyDeviceType.Normal).ToString() || hostmaxLevelpgrobject.DeviceType == null)
                        {
                            if (dalisettingfeature.MaxLevel != null)
                            {
                                decimal value = (hostmaxLevelpgrobject.Format.ScaleValues[instanceValue].Multiplier == 0) ? 0 : dalisettingfeature.MaxLevel.Value / hostmaxLevelpgrobject.Format.ScaleValues[instanceValue].Multiplier;
                                hostmaxLevelpgrobject.Format.ScaleValues[instanceValue].SetValue = value.ToString(CultureInfo.InvariantCulture);
                            }
                        }
                    }
                }

                // Minimum level, handled exactly like the maximum.
                if (dalisettingfeature.MinLevel != null)
                {
                    MPCProperty hostminLevelpgrobject = MPCPropertyMapper.GetTWMPCProperty(daliProperties, dalisettingsMPCProperties.DaliMinLevel, dt6SubDevice);
                    if (hostminLevelpgrobject != null)
                    {
                        if (hostminLevelpgrobject.DeviceType == ((int)MPCPropertyDeviceType.Normal).ToString() || hostminLevelpgrobject.DeviceType == null)
                        {
                            if (dalisettingfeature.MinLevel != null)
                            {
                                decimal value = (hostminLevelpgrobject.Format.ScaleValues[instanceValue].Multiplier == 0) ? 0 : dalisettingfeature.MinLevel.Value / hostminLevelpgrobject.Format.ScaleValues[instanceValue].Multiplier;
                                hostminLevelpgrobject.Format.ScaleValues[instanceValue].SetValue = value.ToString(CultureInfo.InvariantCulture);
                            }
                        }
                    }
                }
                // Fade time, same Normal-or-untyped filter and reverse scaling.
                if (dalisettingfeature.FadeTime != null)
                {
                    MPCProperty FadeTimepgrobject = MPCPropertyMapper.GetTWMPCProperty(daliProperties, dalisettingsMPCProperties.DaliFadeTime, dt6SubDevice);
                    if (FadeTimepgrobject != null)
                    {
                        if (FadeTimepgrobject.DeviceType == ((int)MPCPropertyDeviceType.Normal).ToString() || FadeTimepgrobject.DeviceType == null)
                        {
                            if (dalisettingfeature.FadeTime != null)
                            {
                                decimal value = (FadeTimepgrobject.Format.ScaleValues[instanceValue].Multiplier == 0) ? 0 : dalisettingfeature.FadeTime.Value / FadeTimepgrobject.Format.ScaleValues[instanceValue].Multiplier;
                                FadeTimepgrobject.Format.ScaleValues[instanceValue].SetValue = value.ToString(CultureInfo.InvariantCulture);
                            }
                        }
                    }
                }
                // Fast fade time is written only for Fixed or untyped properties, matching the
                // Fixed filter used when it is read in the extraction method.
                if (dalisettingfeature.FastFadeTime != null)
                {
                    MPCProperty FastFadeTimepgrobject = MPCPropertyMapper.GetTWMPCProperty(daliProperties, dalisettingsMPCProperties.DaliFastFadeTime, dt6SubDevice);
                    if (FastFadeTimepgrobject != null)
                    {
                        if (FastFadeTimepgrobject.DeviceType == ((int)MPCPropertyDeviceType.Fixed).ToString() || FastFadeTimepgrobject.DeviceType == null)
                        {
                            if (dalisettingfeature.FastFadeTime != null)
                            {
                                decimal value = (FastFadeTimepgrobject.Format.ScaleValues[instanceValue].Multiplier == 0) ? 0 : dalisettingfeature.FastFadeTime.Value / FastFadeTimepgrobject.Format.ScaleValues[instanceValue].Multiplier;
                                FastFadeTimepgrobject.Format.ScaleValues[instanceValue].SetValue = value.ToString(CultureInfo.InvariantCulture);
                            }
                        }
                    }
                }
                // Fade rate, same pattern as fade time.
                if (dalisettingfeature.FadeRate != null)
                {
                    MPCProperty FadeRatepgrobject = MPCPropertyMapper.GetTWMPCProperty(daliProperties, dalisettingsMPCProperties.DaliFadeRate, dt6SubDevice);
                    if (FadeRatepgrobject != null)
                    {
                        if (FadeRatepgrobject.DeviceType == ((int)MPCPropertyDeviceType.Normal).ToString() || FadeRatepgrobject.DeviceType == null)
                        {
                            if (dalisettingfeature.FadeRate != null)
                            {
                                decimal value = (FadeRatepgrobject.Format.ScaleValues[instanceValue].Multiplier == 0) ? 0 : dalisettingfeature.FadeRate.Value / FadeRatepgrobject.Format.ScaleValues[instanceValue].Multiplier;
                                FadeRatepgrobject.Format.ScaleValues[instanceValue].SetValue = value.ToString(CultureInfo.InvariantCulture);
                            }
                        }
                    }
                }

                // Dimming curve, like fast fade time, uses the Fixed device type on both the read
                // and the write side.
                if (dalisettingfeature.DimmingCurve != null)
                {
                    MPCProperty dimmingCurve = MPCPropertyMapper.GetTWMPCProperty(daliProperties, dalisettingsMPCProperties.DimmingCurve, dt6SubDevice);
                    if (dimmingCurve != null)
                    {
                        if (dimmingCurve.DeviceType == ((int)MPCPropertyDeviceType.Fixed).ToString() || dimmingCurve.DeviceType == null)
                        {
                            if (dalisettingfeature.DimmingCurve != null)
                            {
                                decimal value = (dimmingCurve.Format.ScaleValues[instanceValue].Multiplier == 0) ? 0 : dalisettingfeature.DimmingCurve.Value / dimmingCurve.Format.ScaleValues[instanceValue].Multiplier;
                                dimmingCurve.Format.ScaleValues[instanceValue].SetValue = value.ToString(CultureInfo.InvariantCulture);
                            }
                        }
                    }
                }

                // The multiplier is stored in the exponent-value list, not in ScaleValues, and is
                // written as a byte rather than a string.
                if (dalisettingfeature.ExtendedFadeTimeMultiplier != null)
                {
                    MPCProperty fadeTimeMultiplierProperty = MPCPropertyMapper.GetTWMPCProperty(daliProperties, dalisettingsMPCProperties.DaliExtendedFadeTimeMultiplier, dt6SubDevice);
                    // With a base of 0 on a Normal or untyped property, the multiplier is forced
                    // to 0 so both parts of the extended fade time agree. In every other case the
                    // feature's multiplier is copied as is.
                    if (dalisettingfeature.ExtendedFadeTimeBase != null && dalisettingfeature.ExtendedFadeTimeBase.Value == 0
                        && (fadeTimeMultiplierProperty.DeviceType == ((int)MPCPropertyDeviceType.Normal).ToString() || fadeTimeMultiplierProperty.DeviceType == null))
                    {
                        fadeTimeMultiplierProperty.Format.ListOfExpValues[instanceValue].SetValue = (byte)0;
                    }
                    else
                    {
                        fadeTimeMultiplierProperty.Format.ListOfExpValues[instanceValue].SetValue = (byte)dalisettingfeature.ExtendedFadeTimeMultiplier.Value;
                    }
                }

                if (dalisettingfeature.ExtendedFadeTimeBase != null)
                {
                    // The existing comment below describes the reverse mapping and clamping for
                    // this property.
                    MPCProperty fadeTimeBaseProperty = MPCPropertyMapper.GetTWMPCProperty(daliProperties, dalisettingsMPCProperties.DaliExtendedFadeTimeBase, dt6SubDevice);
                    if (fadeTimeBaseProperty != null)
                    {
                        if (dalisettingfeature.ExtendedFadeTimeBase != null)
                        {
                            if (fadeTimeBaseProperty.DeviceType == ((int)MPCPropertyDeviceType.Normal).ToString() || fadeTimeBaseProperty.DeviceType == null)
                            {

                                // Reversing the read mapping means subtracting the offset,
                                // dividing by the multiplier and truncating to an integer. For
                                // example, with a value of 301, a multiplier of 100 and an offset
                                // of 1, 301 − 1 = 300, and 300 / 100 gives a raw value of 3.
                                // The minimum and maximum are converted the same way
                                // so the raw value can be clamped into the raw range.
                                decimal value = (fadeTimeBaseProperty.Format.ScaleValues[instanceValue].Multiplier == 0) ? 0 : (int)((dalisettingfeature.ExtendedFadeTimeBase.Value - fadeTimeBaseProperty.Format.ScaleValues[instanceValue].Offset) / fadeTimeBaseProperty.Format.ScaleValues[instanceValue].Multiplier);
                                // MinValue and MaxValue were raised into scaled units during
                                // extraction as raw × multiplier + offset. Applying the same
                                // reverse mapping here brings them back to raw bounds, for example
                                // 101 and 1601 with multiplier 100 and offset 1 give 1 and 16.
                                decimal minvalue = (fadeTimeBaseProperty.Format.ScaleValues[instanceValue].Multiplier == 0) ? 0 : (int)((dalisettingfeature.ExtendedFadeTimeBase.MinValue - fadeTimeBaseProperty.Format.ScaleValues[instanceValue].Offset) / fadeTimeBaseProperty.Format.ScaleValues[instanceValue].Multiplier);
                                decimal maxvalue = (fadeTimeBaseProperty.Format.ScaleValues[instanceValue].Multiplier == 0) ? 0 : (int)((dalisettingfeature.ExtendedFadeTimeBase.MaxValue - fadeTimeBaseProperty.Format.ScaleValues[instanceValue].Offset) / fadeTimeBaseProperty.Format.ScaleValues[instanceValue].Multiplier);
                                // Out-of-range values are pulled to the nearest bound; for
                                // example, raw 20 with bounds 1 and 16 becomes 16.
                                if (value < minvalue)
                                {
                                    value = minvalue;
                                }
                                else if (value > maxvalue)
                                {
                                    value = maxvalue;
                                }
                                // Unlike the level blocks, the stored string is the truncated
                                // integer, not a possibly fractional quotient.
                                fadeTimeBaseProperty.Format.ScaleValues[instanceValue].SetValue = value.ToString(CultureInfo.InvariantCulture);
                            }

                        }
                    }
                }

                // The host property set is used when it contains the tunable-white power-on name.
                // Otherwise the DT8 TW sub device is used when it has the DT8 name. If neither has
                // it, nothing is written.
                if (dalisettingfeature.PowerONColourTemperature != null)
                {
                    // Both objects serve only as sources of property names for the two layouts.
                    ITunableWhite tunableMPCProperties = new MPCTunableWhite();
                    ITunableWhite dt8TunableWhiteMPCProperties = new MPCDT8TW();
                    MPCProperty powerONColourTemperature = null;
                    if (daliProperties != null && daliProperties.PropertyList != null
                        && daliProperties.PropertyList.Any(x => x.PgmName == tunableMPCProperties.PowerONColourTemperature))
                    {
                        powerONColourTemperature = MPCPropertyMapper.GetTWMPCProperty(daliProperties, tunableMPCProperties.PowerONColourTemperature, dt8TwSubDevice);
                    }
                    else if (dt8TwSubDevice != null && dt8TwSubDevice.PropertyList != null
                        && dt8TwSubDevice.PropertyList.Any(x => x.PgmName == dt8TunableWhiteMPCProperties.PowerONColourTemperature))
                    {
                        powerONColourTemperature = MPCPropertyMapper.GetTWMPCProperty(daliProperties, dt8TunableWhiteMPCProperties.PowerONColourTemperature, dt8TwSubDevice);
                    }

                    if (powerONColourTemperature != null)
                    {
                        if (powerONColourTemperature.DeviceType == ((int)MPCPropertyDeviceType.Tc).ToString() || powerONColourTemperature.DeviceType == null)
                        {
                            if (dalisettingfeature.PowerONColourTemperature != null)
                            {
                                // The divisor is the property's single Scale multiplier, not a
                                // per-channel one, while the result still goes into the
                                // per-channel ScaleValues.
                                decimal value = (powerONColourTemperature.Format.Scale.Multiplier == 0) ? 0 : dalisettingfeature.PowerONColourTemperature.Value / powerONColourTemperature.Format.Scale.Multiplier;

                                // The write is skipped when no scale entry carries this channel
                                // number. When one does, it is reached by list position, so
                                // position and Channel must agree.
                                if (powerONColourTemperature.Format.ScaleValues.FindIndex(x => x.Channel == instanceValue) != -1)
                                    powerONColourTemperature.Format.ScaleValues[instanceValue].SetValue = value.ToString(CultureInfo.InvariantCulture);

                            }
                        }
                    }
                }
                // The source is chosen by the same presence test on the power-on name as above, so
                // both colour temperatures come from the same property set.
                if (dalisettingfeature.SystemFailureColourTemperature != null)
                {
                    ITunableWhite tunableMPCProperties = new MPCTunableWhite();
                    ITunableWhite dt8TunableWhiteMPCProperties = new MPCDT8TW();
                    MPCProperty systemFailureColourTemperature = null;
                    if (daliProperties != null && daliProperties.PropertyList != null
                        && daliProperties.PropertyList.Any(x => x.PgmName == tunableMPCProperties.PowerONColourTemperature))
                    {
                        systemFailureColourTemperature = MPCPropertyMapper.GetTWMPCProperty(daliProperties, tunableMPCProperties.SystemFailureColourTemperature, dt8TwSubDevice);
                    }
                    else if (dt8TwSubDevice != null && dt8TwSubDevice.PropertyList != null
                        && dt8TwSubDevice.PropertyList.Any(x => x.PgmName == dt8TunableWhiteMPCProperties.PowerONColourTemperature))
                    {
                        systemFailureColourTemperature = MPCPropertyMapper.GetTWMPCProperty(daliProperties, dt8TunableWhiteMPCProperties.SystemFailureColourTemperature, dt8TwSubDevice);
                    }
                    if (systemFailureColourTemperature != null)
                    {
                        if (systemFailureColourTemperature.DeviceType == ((int)MPCPropertyDeviceType.Tc).ToString() || systemFailureColourTemperature.DeviceType == null)
                        {
                            if (dalisettingfeature.SystemFailureColourTemperature != null)
                            {
                                // Same reverse scaling and channel guard as the power-on colour
                                // temperature.
                                decimal value = (systemFailureColourTemperature.Format.Scale.Multiplier == 0) ? 0 : dalisettingfeature.SystemFailureColourTemperature.Value / systemFailureColourTemperature.Format.Scale.Multiplier;

                                if (systemFailureColourTemperature.Format.ScaleValues.FindIndex(x => x.Channel == instanceValue) != -1)
                                    systemFailureColourTemperature.Format.ScaleValues[instanceValue].SetValue = value.ToString(CultureInfo.InvariantCulture);
                            }
                        }

                    }
                }
            }

        }

        /// <summary>
        /// Builds the settings for the channel the ECG is currently set to. Returns null when any
        /// of the minimum, maximum, fade time or fade rate properties is missing, or when an
        /// exception occurs. Side effects: it may add a tunable-white feature, it may reset the
        /// clear-address flag, and it links the result into the TDCF and emergency features.
        /// </summary>
        private static FeatureDaliSettings ExtractDaliSettingsFromDaliProperties(ECGDescription ecgInstance, ILuminaire lumConfiguration, int instanceValue, IDaliSettings dalisettingsInterface)
        {
            // Any failure is logged and turned into null, which stops the caller's channel loop at
            // this channel.
            try
            {
                SubDevice dt6SubDevice = null;
                SubDevice dt8TwSubDevice = null;
                DaliProperties daliProperties = ecgInstance.DaliProperties;
                // Both sub-device references stay null when the ECG has no sub-device list; the
                // mapper is then queried with null.
                if (ecgInstance.SubDevices != null)
                {
                    dt6SubDevice = ecgInstance.SubDevices.FirstOrDefault(x => x.PgmName == "DALI-DT6-0");
                    dt8TwSubDevice = ecgInstance.SubDevices.FirstOrDefault(x => x.PgmName == "DALI-DT8TW-0");
                }
                // All properties are looked up once up front. Null results are treated as absent:
                // the first four decide whether settings exist at all, and the rest decide which
                // optional values get filled.
                MPCProperty hostminLevelpgrobject = MPCPropertyMapper.GetTWMPCProperty(daliProperties, dalisettingsInterface.DaliMinLevel, dt6SubDevice);
                MPCProperty hostmaxLevelpgrobject = MPCPropertyMapper.GetTWMPCProperty(daliProperties, dalisettingsInterface.DaliMaxLevel, dt6SubDevice);
                MPCProperty hostfadeTimepgrobject = MPCPropertyMapper.GetTWMPCProperty(daliProperties, dalisettingsInterface.DaliFadeTime, dt6SubDevice);
                MPCProperty hostfadeRatepgrobject = MPCPropertyMapper.GetTWMPCProperty(daliProperties, dalisettingsInterface.DaliFadeRate, dt6SubDevice);
                MPCProperty powerOnLevelpgrobject = MPCPropertyMapper.GetTWMPCProperty(daliProperties, dalisettingsInterface.DaliPowerOnLevel, dt6SubDevice);
                MPCProperty systemFailureLevelpgrobject = MPCPropertyMapper.GetTWMPCProperty(daliProperties, dalisettingsInterface.DaliSystemFailureLevel, dt6SubDevice);
                MPCProperty fastFadeTimepgrobject = MPCPropertyMapper.GetTWMPCProperty(daliProperties, dalisettingsInterface.DaliFastFadeTime, dt6SubDevice);
                MPCProperty dimmingCurvepgrobject = MPCPropertyMapper.GetTWMPCProperty(daliProperties, dalisettingsInterface.DimmingCurve, dt6SubDevice);
                MPCProperty baseFadeTimepgrobject = MPCPropertyMapper.GetTWMPCProperty(daliProperties, dalisettingsInterface.DaliExtendedFadeTimeBase, dt6SubDevice);
                MPCProperty multiFadeTimepgrobject = MPCPropertyMapper.GetTWMPCProperty(daliProperties, dalisettingsInterface.DaliExtendedFadeTimeMultiplier, dt6SubDevice);
                MPCProperty operatingModepgrobject = MPCPropertyMapper.GetTWMPCProperty(daliProperties, dalisettingsInterface.OperatingMode, dt6SubDevice);
                // Features are fetched by exact type; any of them may be null and is then simply
                // not linked or passed on.
                FeatureOperatingCurrent featureOperatingCurrent = (FeatureOperatingCurrent)ecgInstance.Features.GetFeature(typeof(FeatureOperatingCurrent));
                FeatureTDCF featureTDCF = (FeatureTDCF)ecgInstance.Features.GetFeature(typeof(FeatureTDCF));
                FeatureEmergencyModeForMultipleInstance emergencyModeForMultipleInstance = (FeatureEmergencyModeForMultipleInstance)ecgInstance.Features.GetFeature(typeof(FeatureEmergencyModeForMultipleInstance));

                FeatureEmergencyMode emergencyMode = null;

                // A per-channel emergency feature takes precedence. The single-instance one is
                // used only when no multi-instance feature exists. If the multi-instance list is
                // shorter than this channel, no emergency feature is linked.
                if (emergencyModeForMultipleInstance == null)
                {
                    emergencyMode = (FeatureEmergencyMode)ecgInstance.Features.GetFeature(typeof(FeatureEmergencyMode));
                }
                else if (emergencyModeForMultipleInstance.FeatureEmergencyModeValuesofAllInstance != null && emergencyModeForMultipleInstance.FeatureEmergencyModeValuesofAllInstance.Count() > instanceValue)
                {
                    emergencyMode = emergencyModeForMultipleInstance.FeatureEmergencyModeValuesofAllInstance[instanceValue];
                }

                FeatureDimmingMode featureDimmingMode = (FeatureDimmingMode)ecgInstance.Features.GetFeature(typeof(FeatureDimmingMode));
                FeatureDaliSettings settings = null;
                // The same four properties IsDaliSettingsFeatureSupported checks for; without any
                // one of them, this channel yields no settings.
                if (hostminLevelpgrobject != null && hostmaxLevelpgrobject != null && hostfadeTimepgrobject != null && hostfadeRatepgrobject != null)
                {
                    // Because && binds tighter than ||, the tunable-white path is taken when the
                    // host list has any Tc-typed property, or when a DT6 sub device with a
                    // property list exists.
                    if (daliProperties != null && daliProperties.PropertyList != null && daliProperties.PropertyList.Any(x => x.DeviceType != null && x.DeviceType == ((int)MPCPropertyDeviceType.Tc).ToString()) || (dt6SubDevice != null && dt6SubDevice.PropertyList != null))
                    {
                        ITunableWhite twMpcProperties = null;
                        bool programming = false;
                        string pgmname = string.Empty;
                        // Host layout: the tunable-white feature is extracted on demand with host
                        // property names when the ECG has none yet, and programming state and name
                        // come from the host.
                        if (daliProperties != null && daliProperties.PropertyList != null
                            && daliProperties.PropertyList.Any(x => x.DeviceType != null && x.DeviceType == ((int)MPCPropertyDeviceType.Tc).ToString()))
                        {
                            if (ecgInstance.Features != null)
                            {
                                if (!ecgInstance.Features.Any(x => x is FeatureTunableWhite))
                                {
                                    TunableWhite.ExtractTWDALIProperties(ecgInstance, lumConfiguration, new MPCTunableWhite());
                                }
                            }
                            twMpcProperties = new MPCTunableWhite();
                            programming = ecgInstance.DaliProperties.Programming;
                            pgmname = "DALIProperty";
                        }
                        else if (dt6SubDevice != null && dt6SubDevice.PropertyList != null)
                        {
                            // DT6 layout: same on-demand extraction, but using the DT8
                            // tunable-white names.
                            if (ecgInstance.Features != null)
                            {
                                if (!ecgInstance.Features.Any(x => x is FeatureTunableWhite))
                                {
                                    TunableWhite.ExtractTWDALIProperties(ecgInstance, lumConfiguration, new MPCDT8TW());
                                }
                            }
                            twMpcProperties = new MPCDT8TW();
                            programming = dt6SubDevice.Programming;
                            pgmname = dt6SubDevice.PgmName;
                        }
                        // twMpcProperties is set in both inner branches, so settings is non-null
                        // here. featuretunablewhite may still be null if the on-demand extraction
                        // added no feature.
                        if (twMpcProperties != null)
                        {
                            FeatureTunableWhite featuretunablewhite = (FeatureTunableWhite)ecgInstance.Features.GetFeature(typeof(FeatureTunableWhite));
                            settings = new FeatureDaliSettings(featureOperatingCurrent, featuretunablewhite, featureDimmingMode, instanceValue);
                            settings.Programming = programming;
                            settings.PgmName = pgmname;

                        }
                        if (twMpcProperties != null)
                        {
                            // Colour temperatures are resolved against the host set or the DT8 TW
                            // sub device and are only filled when the property exists.
                            MPCProperty colourPowerON = MPCPropertyMapper.GetTWMPCProperty(daliProperties, twMpcProperties.PowerONColourTemperature, dt8TwSubDevice);
                            MPCProperty colourSysFailure = MPCPropertyMapper.GetTWMPCProperty(daliProperties, twMpcProperties.SystemFailureColourTemperature, dt8TwSubDevice);
                            if (colourPowerON != null)
                            {
                                settings.PowerONColourTemperature = MPCPropertyMapper.GetScaleResolvedTWProperty<int>(daliProperties, twMpcProperties.PowerONColourTemperature, dt8TwSubDevice);
                            }

                            if (colourSysFailure != null)
                            {
                                settings.SystemFailureColourTemperature = MPCPropertyMapper.GetScaleResolvedTWProperty<int>(daliProperties, twMpcProperties.SystemFailureColourTemperature, dt8TwSubDevice);
                            }
                        }
                    }
                    else
                    {
                        // Non-tunable-white path: the settings carry no tunable-white feature.
                        // Programming and name come from the side named by the interface type.
                        settings = new FeatureDaliSettings(featureOperatingCurrent, featureDimmingMode, instanceValue);
                        if (dalisettingsInterface is MPCDefinitionConstants.MPCDaliSettings)
                        {
                            settings.Programming = ecgInstance.DaliProperties.Programming;
                            settings.PgmName = "DALIProperty";
                        }
                        else if (dalisettingsInterface is MPCDefinitionConstants.MPCBaseDeviceTypeDT6)
                        {
                            settings.Programming = dt6SubDevice.Programming;
                            settings.PgmName = dt6SubDevice.PgmName;
                        }
                    }
                }
                else
                {
                    // Missing core properties also reset the device's clear flag. Returning null
                    // makes the extraction loop stop, so no later channel is read.
                    ecgInstance.MetaData.DALIClearAddress = false;
                    return null;
                }
                // The TDCF feature holds a single settings object, and only channel 0 provides it.
                if (featureTDCF != null)
                {
                    if (instanceValue == 0)
                    {
                        featureTDCF.FeatureDaliSettings = settings;
                    }
                }
                // Each channel links its own settings into the emergency entry found for it above.
                if (emergencyMode != null)
                {
                    emergencyMode.FeatureDalisettings = settings;
                }
                // Always created, which UpdateSubdeviceFromFeatures relies on when it reads .Value
                // from the first entry. For multiple ECGs both value and default are true. For a
                // single ECG the value mirrors the metadata and the default stays true.
                settings.DALIClearAddress = new PropertyBase<bool>();
                if (lumConfiguration.ECGDescriptions.TotalECGs > 1)
                { settings.DALIClearAddress.Value = true; settings.DALIClearAddress.DefaultValue = true; }
                else
                {
                    settings.DALIClearAddress.Value = ecgInstance.MetaData.DALIClearAddress;
                    settings.DALIClearAddress.DefaultValue = true;
                }

                // Created with null names and left with no bounds when the metadata has no rated
                // range.
                settings.RatedDimmingRange = new PropertyBase<double>(null, null);

                settings.DeviceInterfaceTypes = ecgInstance.MetaData.InterfaceTypes;
                settings.LinearRatedDimmingRange = new PropertyBase<int>(null, null);




                if (ecgInstance.MetaData.RatedDimmingRange != null)
                {
                    // The level table is sorted by Dali, so each bound is the lowest Dali level
                    // whose output reaches the metadata limit. For example, if Dali 85 outputs 0.9
                    // and Dali 86 outputs 1.05, a minimum of 1.0 maps to 86. A bound no level
                    // reaches stays unset.
                    List<T4Tlevel> levelValues = DataModelHelper.Instance.LoadLevelValues(1d, 255d).OrderBy(y => y.Dali).ToList();
                    T4Tlevel minlevel = levelValues.Where(x => Convert.ToDouble(x.LogOutput) >= Convert.ToDouble(ecgInstance.MetaData.RatedDimmingRange.Min)).FirstOrDefault();
                    if (minlevel != null)
                    {
                        settings.RatedDimmingRange.MinValue = minlevel.Dali;
                    }
                    T4Tlevel Maxlevel = levelValues.Where(x => Convert.ToDouble(x.LogOutput) >= Convert.ToDouble(ecgInstance.MetaData.RatedDimmingRange.Max)).FirstOrDefault();
                    if (Maxlevel != null)
                    {
                        settings.RatedDimmingRange.MaxValue = Maxlevel.Dali;
                    }

                    // The linear range uses the same search over LinearOutput instead of
                    // LogOutput.
                    T4Tlevel minlinearlevel = levelValues.Where(x => Convert.ToDouble(x.LinearOutput) >= Convert.ToDouble(ecgInstance.MetaData.RatedDimmingRange.Min)).FirstOrDefault();
                    if (minlinearlevel != null)
                    {

                        settings.LinearRatedDimmingRange.MinValue = minlinearlevel.Dali;
                    }

                    T4Tlevel maxlinearlevel = levelValues.Where(x => Convert.ToDouble(x.LinearOutput) >= Convert.ToDouble(ecgInstance.MetaData.RatedDimmingRange.Max)).FirstOrDefault();
                    if (maxlinearlevel != null)
                    {

                        settings.LinearRatedDimmingRange.MaxValue = maxlinearlevel.Dali;
                    }


                }
                // Each optional value is read only when its property exists with a Normal or
                // untyped device type. Fast fade time and dimming curve use Fixed instead.
                if (hostminLevelpgrobject != null)
                {
                    if (hostminLevelpgrobject.DeviceType == ((int)MPCPropertyDeviceType.Normal).ToString() || hostminLevelpgrobject.DeviceType == null)
                    {
                        settings.MinLevel = MPCPropertyMapper.GetScaleResolvedTWProperty<int>(daliProperties, dalisettingsInterface.DaliMinLevel, dt6SubDevice);
                    }
                }
                if (hostmaxLevelpgrobject != null)
                {
                    if (hostmaxLevelpgrobject.DeviceType == ((int)MPCPropertyDeviceType.Normal).ToString() || hostmaxLevelpgrobject.DeviceType == null)
                    {
                        settings.MaxLevel = MPCPropertyMapper.GetScaleResolvedTWProperty<int>(daliProperties, dalisettingsInterface.DaliMaxLevel, dt6SubDevice);
                    }
                }
                if (hostfadeTimepgrobject != null)
                {
                    if (hostfadeTimepgrobject.DeviceType == ((int)MPCPropertyDeviceType.Normal).ToString() || hostfadeTimepgrobject.DeviceType == null)
                    {
                        settings.FadeTime = MPCPropertyMapper.GetScaleResolvedTWProperty<int>(daliProperties, dalisettingsInterface.DaliFadeTime, dt6SubDevice);
                    }
                }
                if (hostfadeRatepgrobject != null)
                {
                    if (hostfadeRatepgrobject.DeviceType == ((int)MPCPropertyDeviceType.Normal).ToString() || hostfadeRatepgrobject.DeviceType == null)
                    {
                        settings.FadeRate = MPCPropertyMapper.GetScaleResolvedTWProperty<int>(daliProperties, dalisettingsInterface.DaliFadeRate, dt6SubDevice);
                    }
                }
                if (powerOnLevelpgrobject != null)
                {
                    if (powerOnLevelpgrobject.DeviceType == ((int)MPCPropertyDeviceType.Normal).ToString() || powerOnLevelpgrobject.DeviceType == null)
                    {
                        settings.PowerOnLevel = MPCPropertyMapper.GetScaleResolvedTWProperty<int>(daliProperties, dalisettingsInterface.DaliPowerOnLevel, dt6SubDevice);
                    }
                }
                if (systemFailureLevelpgrobject != null)
                {
                    if (systemFailureLevelpgrobject.DeviceType == ((int)MPCPropertyDeviceType.Normal).ToString() || systemFailureLevelpgrobject.DeviceType == null)
                    {
                        settings.SystemFailureLevel = MPCPropertyMapper.GetScaleResolvedTWProperty<int>(daliProperties, dalisettingsInterface.DaliSystemFailureLevel, dt6SubDevice);
                    }
                }
                if (fastFadeTimepgrobject != null)
                {
                    if (fastFadeTimepgrobject.DeviceType == ((int)MPCPropertyDeviceType.Fixed).ToString() || fastFadeTimepgrobject.DeviceType == null)
                    {
                        settings.FastFadeTime = MPCPropertyMapper.GetScaleResolvedTWProperty<int>(daliProperties, dalisettingsInterface.DaliFastFadeTime, dt6SubDevice);
                    }
                }
                if (dimmingCurvepgrobject != null)
                {
                    if (dimmingCurvepgrobject.DeviceType == ((int)MPCPropertyDeviceType.Fixed).ToString() || dimmingCurvepgrobject.DeviceType == null)
                    {
                        settings.DimmingCurve = MPCPropertyMapper.GetScaleResolvedTWProperty<int>(daliProperties, dalisettingsInterface.DimmingCurve, dt6SubDevice);
                    }
                }
                // After reading, MinValue and MaxValue are moved from raw to scaled units as raw ×
                // multiplier, truncated to int, plus offset. For example, raw 1 and 16 with
                // multiplier 100 and offset 1 give 101 and 1601. The write-back reverses this
                // before clamping.
                if (baseFadeTimepgrobject != null)
                {
                    if (baseFadeTimepgrobject.DeviceType == ((int)MPCPropertyDeviceType.Normal).ToString() || baseFadeTimepgrobject.DeviceType == null)
                    {
                        settings.ExtendedFadeTimeBase = MPCPropertyMapper.GetScaleResolvedTWProperty<int>(daliProperties, dalisettingsInterface.DaliExtendedFadeTimeBase, dt6SubDevice);
                        if (settings.ExtendedFadeTimeBase != null)
                        {
                            settings.ExtendedFadeTimeBase.MinValue = ((int)(settings.ExtendedFadeTimeBase.MinValue * settings.ExtendedFadeTimeBase.Multiplier)) + settings.ExtendedFadeTimeBase.Offset;
                            settings.ExtendedFadeTimeBase.MaxValue = ((int)(settings.ExtendedFadeTimeBase.MaxValue * settings.ExtendedFadeTimeBase.Multiplier)) + settings.ExtendedFadeTimeBase.Offset;
                        }
                    }
                }
                if (multiFadeTimepgrobject != null)
                {
                    if (multiFadeTimepgrobject.DeviceType == ((int)MPCPropertyDeviceType.Normal).ToString() || multiFadeTimepgrobject.DeviceType == null)
                    {
                        // The multiplier is exponent-valued: the resolver provides the selectable
                        // items as a data context plus the default and current value.
                        MPCFormatResolver.ExponentResult exponentResult = MPCFormatResolver.ResolveExponent(multiFadeTimepgrobject.Format.ExpValues, multiFadeTimepgrobject.PgmName, multiFadeTimepgrobject.PgmName);
                        settings.SourceExtendedFadeTime = exponentResult.DataContext;
                        PropertyBase<int> extendedFadeTimeMultiplier = new PropertyBase<int>(multiFadeTimepgrobject.PgmName, multiFadeTimepgrobject.PgmName);
                        extendedFadeTimeMultiplier.DefaultValue = exponentResult.DefaultValue;
                        extendedFadeTimeMultiplier.Value = exponentResult.SetValue;
                        settings.ExtendedFadeTimeMultiplier = extendedFadeTimeMultiplier;
                    }
                }

                if (operatingModepgrobject != null)
                {
                    if (operatingModepgrobject.DeviceType == ((int)MPCPropertyDeviceType.Normal).ToString() || operatingModepgrobject.DeviceType == null)
                    {
                        // Operating mode is enum-valued and resolved into a data context, default
                        // and current value in the same way.
                        MPCFormatResolver.EnumValuesResult enumResult = MPCFormatResolver.ResolveEnumValues(operatingModepgrobject.Format.EnumValues, operatingModepgrobject.PgmName, operatingModepgrobject.PgmName);
                        settings.OperatingModeDataContext = enumResult.DataContext;
                        PropertyBase<int> operatingMode = new PropertyBase<int>(operatingModepgrobject.PgmName, operatingModepgrobject.PgmName);
                        operatingMode.DefaultValue = enumResult.DefaultValue;
                        operatingMode.Value = enumResult.SetValue;
                        settings.OperatingMode = operatingMode;
                    }
                }


                // The resource string is the fallback name; a non-empty DaliFeatureName in the
                // metadata replaces it.
                settings.DaliSettingsFeatureNameFromMetaDataSection = global::Syrovio.Tuner4TRONIC.Resources.Properties.Resources.IDS_DALISettings;
                if (ecgInstance.MetaData != null && !string.IsNullOrEmpty(ecgInstance.MetaData.DaliFeatureName))
                {
                    settings.DaliSettingsFeatureNameFromMetaDataSection = ecgInstance.MetaData.DaliFeatureName;
                }
                MPCProperty physicalMinLevelPgrobject = MPCPropertyMapper.GetTWMPCProperty(daliProperties, dalisettingsInterface.PhysicalMinLevel, dt6SubDevice);
                if (physicalMinLevelPgrobject != null)
                {
                    if (physicalMinLevelPgrobject.DeviceType == ((int)MPCPropertyDeviceType.Normal).ToString() || physicalMinLevelPgrobject.DeviceType == null)
                    {
                        // Only the current value is kept, not the full property with its bounds
                        // and default.
                        settings.PhysicalMinLevel = MPCPropertyMapper.GetScaleResolvedTWProperty<int>(daliProperties, dalisettingsInterface.PhysicalMinLevel, dt6SubDevice).Value;
                    }
                }
                // Extended fade time counts as enabled only when fade time is 0, fast fade time is
                // 0 or absent, and both base and multiplier are above 0. For example, fade 0, no
                // fast fade, base 3, multiplier 2 gives true; fade 4 gives false.
                if (settings.FadeTime != null && settings.FadeTime.Value == 0
                    && ((settings.FastFadeTime != null && settings.FastFadeTime.Value == 0) || settings.FastFadeTime == null))
                {
                    // The flag object is created on first use in either branch, so it is never
                    // null after this block.
                    if (settings.ExtendedFadeTimeEnabled == null)
                    {
                        settings.ExtendedFadeTimeEnabled = new PropertyBase<bool>();
                    }
                    if (settings.ExtendedFadeTimeBase != null && settings.ExtendedFadeTimeMultiplier != null && settings.ExtendedFadeTimeBase.Value > 0 && settings.ExtendedFadeTimeMultiplier.Value > 0)
                    {
                        settings.ExtendedFadeTimeEnabled.Value = true;
                    }
                    else
                    {
                        settings.ExtendedFadeTimeEnabled.Value = false;
                    }
                }
                else
                {
                    if (settings.ExtendedFadeTimeEnabled == null)
                    {
                        settings.ExtendedFadeTimeEnabled = new PropertyBase<bool>();
                    }

                    settings.ExtendedFadeTimeEnabled.Value = false;
                }

                // The same rule is applied to the default values, giving an independent default
                // for the enabled flag.
                if (settings.FadeTime != null && settings.FadeTime.DefaultValue == 0
                    && ((settings.FastFadeTime != null && settings.FastFadeTime.DefaultValue == 0) || settings.FastFadeTime == null))
                {
                    if (settings.ExtendedFadeTimeEnabled == null)
                    {
                        settings.ExtendedFadeTimeEnabled = new PropertyBase<bool>();
                    }
                    if (settings.ExtendedFadeTimeBase != null && settings.ExtendedFadeTimeMultiplier != null && settings.ExtendedFadeTimeBase.DefaultValue > 0 && settings.ExtendedFadeTimeMultiplier.DefaultValue > 0)
                    {
                        settings.ExtendedFadeTimeEnabled.DefaultValue = true;
                    }
                    else
                    {
                        settings.ExtendedFadeTimeEnabled.DefaultValue = false;
                    }
                }
                else
                {
                    if (settings.ExtendedFadeTimeEnabled == null)
                    {
                        settings.ExtendedFadeTimeEnabled = new PropertyBase<bool>();
                    }

                    settings.ExtendedFadeTimeEnabled.DefaultValue = false;
                }
                return settings;
            }
            catch (Exception ex)
            {
                // Only the exception message is logged before null is returned.
                LogBook.Add(LogCategory.Application, LogType.Error, ex.Message);
                return null;
            }

        }

        /// <summary>
        /// Checks whether the DALI settings feature is supported by the device.
        /// </summary>
        /// <param name="ecgDescription">The ECG description.</param>
        /// <param name="dalisettingsMPCProperties">The DALI settings MPC property names.</param>
        /// <returns>
        /// true if the level and fade properties are available on the device or its DT6 sub device
        /// </returns>
        private static bool IsDaliSettingsFeatureSupported(ECGDescription ecgDescription, IDaliSettings dalisettingsMPCProperties)
        {
            if (ecgDescription.DaliProperties != null && ecgDescription.DaliProperties.PropertyList != null
                && ecgDescription.DaliProperties.PropertyList.Any(x => x.PgmName == dalisettingsMPCProperties.DaliMinLevel)
                && ecgDescription.DaliProperties.PropertyList.Any(x => x.PgmName == dalisettingsMPCProperties.DaliMaxLevel)
                && ecgDescription.DaliProperties.PropertyList.Any(x => x.PgmName == dalisettingsMPCProperties.DaliFadeTime)
                && ecgDescription.DaliProperties.PropertyList.Any(x => x.PgmName == dalisettingsMPCProperties.DaliFadeRate))
            {
                return true;
            }
            else if (ecgDescription.SubDevices.Any(x => x.PgmName == "DALI-DT6-0"))
            {
                SubDevice di6SubDevice = ecgDescription.SubDevices.FirstOrDefault(x => x.PgmName == "DALI-DT6-0");
                if (di6SubDevice != null && di6SubDevice.PropertyList != null
                    && di6SubDevice.PropertyList.Any(x => x.PgmName == dalisettingsMPCProperties.DaliMinLevel)
                    && di6SubDevice.PropertyList.Any(x => x.PgmName == dalisettingsMPCProperties.DaliMaxLevel)
                    && di6SubDevice.PropertyList.Any(x => x.PgmName == dalisettingsMPCProperties.DaliFadeTime)
                    && di6SubDevice.PropertyList.Any(x => x.PgmName == dalisettingsMPCProperties.DaliFadeRate))
                {
                    return true;
                }
            }
            // Neither source has the full set, so neither extraction nor write-back touches this
            // ECG.
            return false;
        }


    }

}
