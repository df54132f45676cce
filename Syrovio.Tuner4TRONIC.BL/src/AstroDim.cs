/*
 * Converts between the MPC properties of an astro-dimming sub-device and a FeatureAstroDim4Dim
 * stored in the ECG description's feature collection. ExtractFeatures builds the feature from the
 * sub-device and then copies the rated dimming range from the ECG metadata onto it.
 * UpdateSubdeviceFromFeatures goes the other way: it divides each feature value by the matching
 * property's scale multiplier and writes the result as a string into the property's SetValue. Both
 * directions find the feature through ecgInstance.Features, so extraction must have added it
 * before an update can write anything. The OTConfig interface types decide whether the astro
 * sub-mode comes from the device or is fixed to the astro-based mode.
 */
using Syrovio.Tuner4TRONIC.Common;
using Syrovio.Tuner4TRONIC.DataModel;
using Syrovio.Tuner4TRONIC.DataModel.Helper;
using Syrovio.Tuner4TRONIC.DataModel.MPC;
using static Syrovio.Tuner4TRONIC.DataModel.MPCDefinitionConstants;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;


/// <summary>
///  This file is used to Extracting scale,enumeration informations to Feature from JsonSpecification for MPCProperties
/// </summary>

namespace Syrovio.Tuner4TRONIC.BL
{
    /// <summary>
    /// Holds no state; every method works only on the sub-device, ECG description and interface
    /// passed in, so the same methods serve any sub-device the IFourDIMInterface names properties
    /// for.
    /// </summary>
    public static class AstroDIM
    {
        /// <summary>
        /// This method is responsible for feature specific data from MPCProperty and update the FeatureAstroDim4Dim
        /// </summary>
        /// <param name="subDevice"></param>
        /// <param name="ecgInstance"></param>
        /// <param name="fourdiminterface"></param>
        internal static void ExtractFeatures(SubDevice subDevice, ECGDescription ecgInstance, IFourDIMInterface fourdiminterface, ILuminaire lumConfiguration)
        {
            // Runs before the range mapping because MapDimminRangeFromSubDevice looks the feature
            // up and does nothing if it has not been added yet.
            MapAstroDimFeatureFromSubDevice(subDevice, ecgInstance, fourdiminterface, lumConfiguration);
            //Dimmin range updating
            MapDimminRangeFromSubDevice(ecgInstance);
        }
        /// <summary>
        /// Writes the edited feature back into the sub-device's MPC properties, the reverse of
        /// ExtractFeatures. Each property is written only if both the property and the matching
        /// feature value exist, so missing entries are skipped rather than reset.
        /// </summary>
        internal static void UpdateSubdeviceFromFeatures(SubDevice subDevice, ECGDescription ecgInstance, IFourDIMInterface fourdiminterface)
        {
            // Only the first FeatureAstroDim4Dim in the collection is used; the type filter makes
            // the cast safe, and the result is null when extraction never added one.
            FeatureAstroDim4Dim astroDim4DimFeature = (FeatureAstroDim4Dim)ecgInstance.Features.FirstOrDefault(x => x is FeatureAstroDim4Dim);

            if (astroDim4DimFeature != null && subDevice != null)
            {
                //Update Programming flag for device
                subDevice.Programming = astroDim4DimFeature.Programming;

                // The sub-mode property is written back only for OTConfig devices, the same
                // interface types for which extraction reads it from the device.
                if (ecgInstance.MetaData.InterfaceTypes.Contains(ApplicationConstants.ProgInterfaceType.OTConfig_1_5mA)
                        || ecgInstance.MetaData.InterfaceTypes.Contains(ApplicationConstants.ProgInterfaceType.OTConfig_0_5mA)
                        || ecgInstance.MetaData.InterfaceTypes.Contains(ApplicationConstants.ProgInterfaceType.OTConfig_0_5mA_MC_25)
                        || ecgInstance.MetaData.InterfaceTypes.Contains(ApplicationConstants.ProgInterfaceType.OTConfig_0_5mA_MC_17))
                {
                    // If the feature carries no sub-mode, the property is not looked up, so it
                    // stays null and no mode is written.
                    MPCProperty astroDIM4DimModeProperty = astroDim4DimFeature.AstroDimSubMode == null ? null : subDevice.PropertyList.FirstOrDefault(x => x.PgmName == fourdiminterface.PropAstroDim4Mode);

                    // The sub-mode is written as its raw integer, with no multiplier applied,
                    // unlike the scaled values below.
                    int dayLightActivated = astroDIM4DimModeProperty != null ? astroDim4DimFeature.AstroDimSubMode.Value : 0;

                    // An enum format takes priority over a scale format; a property with neither
                    // is left untouched.
                    if (astroDIM4DimModeProperty != null && astroDIM4DimModeProperty.Format != null && astroDIM4DimModeProperty.Format.EnumValues != null)
                    {
                        astroDIM4DimModeProperty.Format.EnumValues.SetValueValue = dayLightActivated.ToString();
                    }
                    else if (astroDIM4DimModeProperty != null && astroDIM4DimModeProperty.Format != null && astroDIM4DimModeProperty.Format.Scale != null)
                    {
                        astroDIM4DimModeProperty.Format.Scale.SetValue = dayLightActivated.ToString();
                    }

                }
                // Fade time is the feature value divided by the scale multiplier and converted to
                // an int, so a value of 6 with multiplier 2 is stored as "3". A zero multiplier
                // writes 0 instead of dividing.
                MPCProperty astroDIM0FadeTimeProperty = subDevice.PropertyList.FirstOrDefault(x => x.PgmName == fourdiminterface.PropAstroDimFadeTime);
                if (astroDIM0FadeTimeProperty != null && astroDim4DimFeature.AstroDimFadeTime != null)
                {
                    int setvalue = astroDIM0FadeTimeProperty.Format.Scale.Multiplier == 0 ? 0 : Convert.ToInt32(astroDim4DimFeature.AstroDimFadeTime.Value / astroDIM0FadeTimeProperty.Format.Scale.Multiplier);
                    astroDIM0FadeTimeProperty.Format.Scale.SetValue = setvalue.ToString();

                }
                MPCProperty astroDIMSwitchoffFadeTimeProperty = subDevice.PropertyList.FirstOrDefault(x => x.PgmName == fourdiminterface.PropAstroDimSwitchOffFadeTime);

                // A switch-off fade time of exactly 255 is written unscaled. This mirrors
                // extraction, which forces the feature value to 255 when the raw setting is "255",
                // so that raw value round-trips unchanged. Any other value is divided by the
                // multiplier like the fade time above.
                if (astroDim4DimFeature.SwitchOffFadeTime != null && astroDim4DimFeature.SwitchOffFadeTime.Value == 255 && astroDIMSwitchoffFadeTimeProperty != null)
                {
                    astroDIMSwitchoffFadeTimeProperty.Format.Scale.SetValue = astroDim4DimFeature.SwitchOffFadeTime.Value.ToString();
                }
                else if (astroDIMSwitchoffFadeTimeProperty != null && astroDim4DimFeature.SwitchOffFadeTime != null)
                {
                    int setvalue = astroDIMSwitchoffFadeTimeProperty.Format.Scale.Multiplier == 0 ? 0 : Convert.ToInt32(astroDim4DimFeature.SwitchOffFadeTime.Value / astroDIMSwitchoffFadeTimeProperty.Format.Scale.Multiplier);
                    astroDIMSwitchoffFadeTimeProperty.Format.Scale.SetValue = setvalue.ToString();
                }

                // The switch-off enable flag is written only for DALI devices, and it is found by
                // a fixed program name rather than through the interface.
                if (ecgInstance.MetaData.InterfaceTypes.Contains(ApplicationConstants.ProgInterfaceType.DALI))
                {
                    // Feature Switch off FadeEnable Update
                    MPCProperty astroDIM4DimSwitchOffProperty = subDevice.PropertyList.FirstOrDefault(x => x.PgmName == "AstroA-0:EnableSwitchOff");
                    if (astroDIM4DimSwitchOffProperty != null && astroDim4DimFeature.SwitchoffFadeEnable != null)
                    {
                        // The enable value is written as its raw value with no multiplier.
                        astroDIM4DimSwitchOffProperty.Format.Scale.SetValue = astroDim4DimFeature.SwitchoffFadeEnable.Value.ToString();
                    }
                }

                MPCProperty astroDIM0SwitchonFadeTimeProperty = subDevice.PropertyList.FirstOrDefault(x => x.PgmName == fourdiminterface.PropAstroDimSwitchOnFadeTime);
                if (astroDIM0SwitchonFadeTimeProperty != null && astroDim4DimFeature.SwitchOnFadeTime != null)
                {

                    int setvalue = astroDIM0SwitchonFadeTimeProperty.Format.Scale.Multiplier == 0 ? 0 : Convert.ToInt32(astroDim4DimFeature.SwitchOnFadeTime.Value / astroDIM0SwitchonFadeTimeProperty.Format.Scale.Multiplier);
                    astroDIM0SwitchonFadeTimeProperty.Format.Scale.SetValue = setvalue.ToString();
                }

                MPCProperty astroDIM4DimLevel1Property = subDevice.PropertyList.FirstOrDefault(x => x.PgmName == fourdiminterface.PropAstroDimLevel1);
                if (astroDIM4DimLevel1Property != null && astroDim4DimFeature.DimLevel1 != null)
                {
                    // Levels are divided in decimal and keep their fraction, so 25 with multiplier
                    // 2 becomes "12.5". Invariant culture makes the separator a period whatever
                    // the machine's locale is.
                    decimal resultValue = astroDIM4DimLevel1Property.Format.Scale.Multiplier == 0 ? 0 : Convert.ToDecimal(astroDim4DimFeature.DimLevel1.Value) / astroDIM4DimLevel1Property.Format.Scale.Multiplier;
                    astroDIM4DimLevel1Property.Format.Scale.SetValue = resultValue.ToString(CultureInfo.InvariantCulture);
                }

                MPCProperty astroDIM4DimLevel2Property = subDevice.PropertyList.FirstOrDefault(x => x.PgmName == fourdiminterface.PropAstroDimLevel2);
                if (astroDIM4DimLevel2Property != null && astroDim4DimFeature.DimLevel2 != null)
                {
                    decimal resultValue = astroDIM4DimLevel2Property.Format.Scale.Multiplier == 0 ? 0 : Convert.ToDecimal(astroDim4DimFeature.DimLevel2.Value) / astroDIM4DimLevel2Property.Format.Scale.Multiplier;
                    astroDIM4DimLevel2Property.Format.Scale.SetValue = resultValue.ToString(CultureInfo.InvariantCulture);
                }

                MPCProperty astroDIM4DimLevel3Property = subDevice.PropertyList.FirstOrDefault(x => x.PgmName == fourdiminterface.PropAstroDimLevel3);
                if (astroDIM4DimLevel3Property != null && astroDim4DimFeature.DimLevel3 != null)
                {
                    decimal resultValue = astroDIM4DimLevel3Property.Format.Scale.Multiplier == 0 ? 0 : Convert.ToDecimal(astroDim4DimFeature.DimLevel3.Value) / astroDIM4DimLevel3Property.Format.Scale.Multiplier;
                    astroDIM4DimLevel3Property.Format.Scale.SetValue = resultValue.ToString(CultureInfo.InvariantCulture);
                }

                MPCProperty astroDIM4DimLevel4Property = subDevice.PropertyList.FirstOrDefault(x => x.PgmName == fourdiminterface.PropAstroDimLevel4);
                if (astroDIM4DimLevel4Property != null && astroDim4DimFeature.DimLevel4 != null)
                {
                    decimal resultValue = astroDIM4DimLevel4Property.Format.Scale.Multiplier == 0 ? 0 : Convert.ToDecimal(astroDim4DimFeature.DimLevel4.Value) / astroDIM4DimLevel4Property.Format.Scale.Multiplier;
                    astroDIM4DimLevel4Property.Format.Scale.SetValue = resultValue.ToString(CultureInfo.InvariantCulture);
                }

                MPCProperty astroDIM4DimNominalLevelProperty = subDevice.PropertyList.FirstOrDefault(x => x.PgmName == fourdiminterface.PropAstroDim4NominalLevel);
                if (astroDIM4DimNominalLevelProperty != null && astroDim4DimFeature.NominalLevel != null)
                {
                    decimal resultValue = astroDIM4DimNominalLevelProperty.Format.Scale.Multiplier == 0 ? 0 : Convert.ToDecimal(astroDim4DimFeature.NominalLevel.Value) / astroDIM4DimNominalLevelProperty.Format.Scale.Multiplier;
                    astroDIM4DimNominalLevelProperty.Format.Scale.SetValue = resultValue.ToString(CultureInfo.InvariantCulture);
                }

                MPCProperty astroDIM4DimDuration1Property = subDevice.PropertyList.FirstOrDefault(x => x.PgmName == fourdiminterface.PropAstroDimDuration1);
                if (astroDIM4DimDuration1Property != null && astroDim4DimFeature.DimDuration1 != null)
                {
                    // Durations are divided in decimal and then converted to int, which rounds to
                    // the nearest value with ties to even. With multiplier 2, a duration of 7
                    // gives 3.5 and is stored as 4, while 5 gives 2.5 and is stored as 2.
                    int setvalue = astroDIM4DimDuration1Property.Format.Scale.Multiplier == 0 ? 0 : Convert.ToInt32(Convert.ToDecimal(astroDim4DimFeature.DimDuration1.Value) / astroDIM4DimDuration1Property.Format.Scale.Multiplier);
                    astroDIM4DimDuration1Property.Format.Scale.SetValue = setvalue.ToString();
                }

                MPCProperty astroDIM4DimDuration2Property = subDevice.PropertyList.FirstOrDefault(x => x.PgmName == fourdiminterface.PropAstroDimDuration2);
                if (astroDIM4DimDuration2Property != null && astroDim4DimFeature.DimDuration2 != null)
                {
                    int setvalue = astroDIM4DimDuration2Property.Format.Scale.Multiplier == 0 ? 0 : Convert.ToInt32(Convert.ToDecimal(astroDim4DimFeature.DimDuration2.Value) / astroDIM4DimDuration2Property.Format.Scale.Multiplier);
                    astroDIM4DimDuration2Property.Format.Scale.SetValue = setvalue.ToString();
                }

                MPCProperty astroDIM4DimDuration3Property = subDevice.PropertyList.FirstOrDefault(x => x.PgmName == fourdiminterface.PropAstroDimDuration3);
                if (astroDIM4DimDuration3Property != null && astroDim4DimFeature.DimDuration3 != null)
                {
                    int setvalue = astroDIM4DimDuration3Property.Format.Scale.Multiplier == 0 ? 0 : Convert.ToInt32(Convert.ToDecimal(astroDim4DimFeature.DimDuration3.Value) / astroDIM4DimDuration3Property.Format.Scale.Multiplier);
                    astroDIM4DimDuration3Property.Format.Scale.SetValue = setvalue.ToString();
                }

                MPCProperty astroDIM4DimDimStartTimeProperty = subDevice.PropertyList.FirstOrDefault(x => x.PgmName == fourdiminterface.PropAstroDim4DimStartTime);


                // The start time is clamped into the feature's own Min/Max range before it is
                // scaled. The clamped value is also written back into the feature, so the UI value
                // changes as a side effect of saving.
                if (astroDim4DimFeature.DimStartTime != null && (astroDim4DimFeature.DimStartTime.Value > astroDim4DimFeature.DimStartTime.MaxValue))
                {
                    astroDim4DimFeature.DimStartTime.Value = astroDim4DimFeature.DimStartTime.MaxValue;
                }
                // This is the lower bound of the same clamp; both checks tolerate a missing
                // DimStartTime.
                if (astroDim4DimFeature.DimStartTime != null && astroDim4DimFeature.DimStartTime.Value < astroDim4DimFeature.DimStartTime.MinValue)
                {
                    astroDim4DimFeature.DimStartTime.Value = astroDim4DimFeature.DimStartTime.MinValue;
                }

                // The clamped start time is scaled and rounded to an int, like the durations.
                if (astroDIM4DimDimStartTimeProperty != null && astroDim4DimFeature.DimStartTime != null)
                {
                    int setvalue = astroDIM4DimDimStartTimeProperty.Format.Scale.Multiplier == 0 ? 0 : Convert.ToInt32(Convert.ToDecimal(astroDim4DimFeature.DimStartTime.Value) / astroDIM4DimDimStartTimeProperty.Format.Scale.Multiplier);
                    astroDIM4DimDimStartTimeProperty.Format.Scale.SetValue = setvalue.ToString();
                }

                // Latitude is held as a double in the feature but stored as a rounded integer
                // count of multiplier steps, so any precision finer than one step is lost.
                MPCProperty astroDIM4Latitude = subDevice.PropertyList.FirstOrDefault(x => x.PgmName == fourdiminterface.PropAstro4DimLatitude);
                if (astroDIM4Latitude != null && astroDim4DimFeature.Latitude != null)
                {
                    int setvalue = astroDIM4Latitude.Format.Scale.Multiplier == 0 ? 0 : Convert.ToInt32(Convert.ToDecimal(astroDim4DimFeature.Latitude.Value) / astroDIM4Latitude.Format.Scale.Multiplier);
                    astroDIM4Latitude.Format.Scale.SetValue = setvalue.ToString();
                }

                // Longitude follows the same scale-and-round rule as latitude.
                MPCProperty astroDIM4Longitude = subDevice.PropertyList.FirstOrDefault(x => x.PgmName == fourdiminterface.PropAstro4DimLongitude);
                if (astroDIM4Longitude != null && astroDim4DimFeature.Longitude != null)
                {
                    int setvalue = astroDIM4Longitude.Format.Scale.Multiplier == 0 ? 0 : Convert.ToInt32(Convert.ToDecimal(astroDim4DimFeature.Longitude.Value) / astroDIM4Longitude.Format.Scale.Multiplier);
                    astroDIM4Longitude.Format.Scale.SetValue = setvalue.ToString();
                }
                // The UTC shift is scaled and rounded to an int the same way.
                MPCProperty astroDIM4UTCTimeShift = subDevice.PropertyList.FirstOrDefault(x => x.PgmName == fourdiminterface.PropAstroDim4UTCTimeShift);
                if (astroDIM4UTCTimeShift != null && astroDim4DimFeature.UTCTimeShift != null)
                {
                    int setvalue = astroDIM4UTCTimeShift.Format.Scale.Multiplier == 0 ? 0 : Convert.ToInt32(Convert.ToDecimal(astroDim4DimFeature.UTCTimeShift.Value) / astroDIM4UTCTimeShift.Format.Scale.Multiplier);
                    astroDIM4UTCTimeShift.Format.Scale.SetValue = setvalue.ToString();
                }
            }


        }


        /// <summary>
        /// This method is responsible for creatiing FeatureAstroDim4Dim and update its value from sub device
        /// </summary>
        /// <param name="subDevice"></param>
        /// <param name="ecgInstance"></param>
        /// <param name="fourdiminterface"></param>
        private static void MapAstroDimFeatureFromSubDevice(SubDevice subDevice, ECGDescription ecgInstance, IFourDIMInterface fourdiminterface, ILuminaire lumConfiguration)
        {
            // Both features are optional here. The operating-current feature is passed to
            // AddFeature below, and the dimming-mode feature limits which dimming modes this
            // feature offers.
            FeatureOperatingCurrent opCurrentFeature = (FeatureOperatingCurrent)ecgInstance.Features.GetFeature(typeof(FeatureOperatingCurrent));
            FeatureDimmingMode dimmingModeFeature = (FeatureDimmingMode)ecgInstance.Features.GetFeature(typeof(FeatureDimmingMode));
            
            // If no operating-current feature exists yet, it is created by extracting the
            // "OTConfig-0" sub-device first and then fetched again. Without such a sub-device,
            // AddFeature receives null.
            if (opCurrentFeature == null)
            {
                if (ecgInstance.SubDevices.Any(x => x.PgmName.Equals("OTConfig-0")))
                {
                    OTConfig.ExtractFeatures(ecgInstance.SubDevices.FirstOrDefault(x => x.PgmName.Equals("OTConfig-0")), ecgInstance, new MPCOTConfig3DIM(),lumConfiguration);
                    opCurrentFeature = (FeatureOperatingCurrent)ecgInstance.Features.GetFeature(typeof(FeatureOperatingCurrent));
                }
            }

            // AddFeature receives the sub-device name and may return null, in which case nothing
            // else is mapped.
            FeatureAstroDim4Dim astroDim4DimFeature = (FeatureAstroDim4Dim)ecgInstance.Features.AddFeature(typeof(FeatureAstroDim4Dim), opCurrentFeature, subDevice.PgmName);

            if (astroDim4DimFeature != null)
            {
                // Lock state, programming flag, name and interface types are copied straight from
                // the sub-device and metadata; UpdateSubdeviceFromFeatures copies Programming
                // back.
                astroDim4DimFeature.Locakable = subDevice.Lockable;
                astroDim4DimFeature.Programming = subDevice.Programming;
                astroDim4DimFeature.PgmName = subDevice.PgmName;
                astroDim4DimFeature.DeviceInterfaceTypes = ecgInstance.MetaData.InterfaceTypes;

                //Added Dimming Modes
                if (dimmingModeFeature != null && astroDim4DimFeature != null)
                {
                    // This holds the property/value pairs that the helper uses to pick, from the
                    // dimming-mode feature's modes, those that belong to this sub-device.
                    List<DimmingModesPropertyValuePair<string, string>> propertyValues = new List<DimmingModesPropertyValuePair<string, string>>();
                    astroDim4DimFeature.FeatureDimmingMode = dimmingModeFeature;

                    // The list is created only when it is missing, so modes from a later
                    // extraction are appended to any already present.
                    if (astroDim4DimFeature.SupportedDimmingModes == null)
                    {
                        astroDim4DimFeature.SupportedDimmingModes = new List<string>();
                    }
                    // Each known sub-device name supplies its own enable property and value; any
                    // other name gets no supported modes.
                    if (subDevice.PgmName == "Astro-1")
                    {
                        propertyValues.Add(new DimmingModesPropertyValuePair<string, string>("Astro-1:Control-AstroEnable", "1"));
                        foreach (string mode in DataModelHelper.Instance.GetSupportedDimmingModesForFeature(astroDim4DimFeature.FeatureDimmingMode.ModesCollection, propertyValues))
                        {
                            astroDim4DimFeature.SupportedDimmingModes.Add(mode);
                        }
                    }
                    else if (subDevice.PgmName == "AstroA-0")
                    {
                        propertyValues.Add(new DimmingModesPropertyValuePair<string, string>("AstroA-0:Enable", "1"));
                        foreach (string mode in DataModelHelper.Instance.GetSupportedDimmingModesForFeature(astroDim4DimFeature.FeatureDimmingMode.ModesCollection, propertyValues))
                        {
                            astroDim4DimFeature.SupportedDimmingModes.Add(mode);
                        }
                    }
                    else if (subDevice.PgmName == "Astro-2")
                    {
                        // For "Astro-2", modes matching either enable value, 3 or 1, are
                        // collected.
                        propertyValues.Add(new DimmingModesPropertyValuePair<string, string>("Astro-2:Control-AstroEnable", "3"));
                        propertyValues.Add(new DimmingModesPropertyValuePair<string, string>("Astro-2:Control-AstroEnable", "1"));
                        foreach (string mode in DataModelHelper.Instance.GetSupportedDimmingModesForFeature(astroDim4DimFeature.FeatureDimmingMode.ModesCollection, propertyValues))
                        {
                            astroDim4DimFeature.SupportedDimmingModes.Add(mode);
                        }
                        // The value 3 of the Astro-2 enable together with the PD-0 enable value 1
                        // is recorded as the setting that represents the SD-triggered mode.
                        astroDim4DimFeature.SDTriggeredModeEnabledMPCSettingValue = new List<DimmingModesPropertyValuePair<string, string>>();
                        astroDim4DimFeature.SDTriggeredModeEnabledMPCSettingValue.Add(new DimmingModesPropertyValuePair<string, string>("Astro-2:Control-AstroEnable", "3"));
                        astroDim4DimFeature.SDTriggeredModeEnabledMPCSettingValue.Add(new DimmingModesPropertyValuePair<string, string>("PD-0:Control-PDEnable", "1"));
                    }
                }
                // The feature is always marked for the summary, whatever its interface type.
                astroDim4DimFeature.DisplayInSummary = true;

                // For OTConfig interfaces the 4DIM sub-mode is read from the device. Any other
                // interface falls to the else branch, where the sub-mode is fixed.
                if (ecgInstance.MetaData.InterfaceTypes.Contains(ApplicationConstants.ProgInterfaceType.OTConfig_1_5mA)
                    || ecgInstance.MetaData.InterfaceTypes.Contains(ApplicationConstants.ProgInterfaceType.OTConfig_0_5mA)
                    || ecgInstance.MetaData.InterfaceTypes.Contains(ApplicationConstants.ProgInterfaceType.OTConfig_0_5mA_MC_25)
                    || ecgInstance.MetaData.InterfaceTypes.Contains(ApplicationConstants.ProgInterfaceType.OTConfig_0_5mA_MC_17))
                {
                    astroDim4DimFeature.Is2DimDeviceSameAs4Dim = false;
                    //Extracting Astro DIM - 4DIM Mode
                    MPCProperty astroDim4DimModeProperty = MPCPropertyMapper.GetProperty(subDevice, fourdiminterface.PropAstroDim4Mode);

                    // If the mode property is absent, the sub-mode and its list are not set in
                    // this branch.
                    if (astroDim4DimModeProperty != null)
                    {
                        // When the property's enum values resolve, each enum entry becomes a
                        // selectable sub-mode, and the current value and default come from the
                        // enum result.
                        MPCFormatResolver.EnumValuesResult enumResult = MPCFormatResolver.ResolveEnumValues(astroDim4DimModeProperty.Format.EnumValues, subDevice.PgmName, astroDim4DimModeProperty.PgmName);

                        if (enumResult != null && enumResult.DataContext != null)
                        {
                            astroDim4DimFeature.ListofAstroDimSubMode = new ObservableCollection<CustomAstroDimSubModes<string, int, bool>>();
                            foreach (KeyValuePair<int, string> kVpair in enumResult.DataContext)
                            {
                                astroDim4DimFeature.ListofAstroDimSubMode.Add(new CustomAstroDimSubModes<string, int, bool>() { SubModeValue = kVpair.Key, SubModeName = kVpair.Value, IsValid = true });
                            }
                            // The sub-mode keeps the sub-device and property names so it can be
                            // matched back to that property.
                            astroDim4DimFeature.AstroDimSubMode = new PropertyBase<int>(subDevice.PgmName, astroDim4DimModeProperty.PgmName) { DefaultValue = enumResult.DefaultValue, Value = enumResult.SetValue };
                        }
                        else
                        {
                            // Without an enum, the value comes from the scale format and the list
                            // is fixed to two valid entries, 1 for time based and 0 for astro
                            // based.
                            astroDim4DimFeature.AstroDimSubMode = MPCPropertyMapper.GetScaleResolvedProperty<int>(subDevice, fourdiminterface.PropAstroDim4Mode);
                            astroDim4DimFeature.ListofAstroDimSubMode = new ObservableCollection<CustomAstroDimSubModes<string, int, bool>>();
                            astroDim4DimFeature.ListofAstroDimSubMode.Add(new CustomAstroDimSubModes<string, int, bool>() { SubModeValue = 1, SubModeName = "Time Based", IsValid = true });
                            astroDim4DimFeature.ListofAstroDimSubMode.Add(new CustomAstroDimSubModes<string, int, bool>() { SubModeValue = 0, SubModeName = "Astro Based", IsValid = true });
                        }
                    }

                }
                else
                {
                    // Non-OTConfig devices have the sub-mode fixed at 0 with no property names
                    // behind it. Time-based mode is listed but marked invalid, so only astro-based
                    // mode stays valid.
                    astroDim4DimFeature.Is2DimDeviceSameAs4Dim = true;
                    astroDim4DimFeature.AstroDimSubMode = new PropertyBase<int>(string.Empty, string.Empty);
                    astroDim4DimFeature.AstroDimSubMode.Value = 0;
                    astroDim4DimFeature.AstroDimSubMode.DefaultValue = 0;
                    astroDim4DimFeature.ListofAstroDimSubMode = new ObservableCollection<CustomAstroDimSubModes<string, int, bool>>();
                    astroDim4DimFeature.ListofAstroDimSubMode.Add(new CustomAstroDimSubModes<string, int, bool>() { SubModeValue = 1, SubModeName = "Time Based", IsValid = false });
                    astroDim4DimFeature.ListofAstroDimSubMode.Add(new CustomAstroDimSubModes<string, int, bool>() { SubModeValue = 0, SubModeName = "Astro Based", IsValid = true });
                }
                //Extracting Astro DIM 4 Dim FadeTime From Controlgear
                astroDim4DimFeature.AstroDimFadeTime = MPCPropertyMapper.GetScaleResolvedProperty<int>(subDevice, fourdiminterface.PropAstroDimFadeTime);

                //Swicon Off FadeEnable 
                astroDim4DimFeature.SwitchoffFadeEnable = MPCPropertyMapper.GetScaleResolvedProperty<int>(subDevice, "AstroA-0:EnableSwitchOff");



                //Extracting Astro DIM 4 Dim Switchoff FadeTime
                MPCProperty switchOfFadeTimeProperty = MPCPropertyMapper.GetProperty(subDevice, fourdiminterface.PropAstroDimSwitchOffFadeTime);

                // The value is resolved through the scale first; the check below may then override
                // it.
                astroDim4DimFeature.SwitchOffFadeTime = MPCPropertyMapper.GetScaleResolvedProperty<decimal>(subDevice, fourdiminterface.PropAstroDimSwitchOffFadeTime);

                if (switchOfFadeTimeProperty != null && switchOfFadeTimeProperty.Format != null && switchOfFadeTimeProperty.Format.Scale != null)
                {
                    // A raw setting of "255" is kept as 255 instead of its scaled value, and the
                    // default is the raw scale default converted to an int. The string comparison
                    // needs the raw SetValue to read exactly "255".
                    if (switchOfFadeTimeProperty.Format.Scale.SetValue == 255.ToString())
                    {
                        astroDim4DimFeature.SwitchOffFadeTime.Value = 255;
                        astroDim4DimFeature.SwitchOffFadeTime.DefaultValue = Convert.ToInt32(switchOfFadeTimeProperty.Format.Scale.Default);
                    }
                }
                //Extracting Astro DIM 4 Dim Switchon FadeTime From Controlgear
                astroDim4DimFeature.SwitchOnFadeTime = MPCPropertyMapper.GetScaleResolvedProperty<decimal>(subDevice, fourdiminterface.PropAstroDimSwitchOnFadeTime);

                //Extracting Astro DIM 4 Dim Level Time Level 1 DimLevel1,DimLevel2,DimLevel3,DimLevel
                astroDim4DimFeature.DimLevel1 = MPCPropertyMapper.GetScaleResolvedProperty<double>(subDevice, fourdiminterface.PropAstroDimLevel1);
                // Like DimLevel1, the dim levels and the nominal level are read as doubles, while
                // UpdateSubdeviceFromFeatures writes them back as decimal quotients.
                astroDim4DimFeature.DimLevel2 = MPCPropertyMapper.GetScaleResolvedProperty<double>(subDevice, fourdiminterface.PropAstroDimLevel2);
                astroDim4DimFeature.DimLevel3 = MPCPropertyMapper.GetScaleResolvedProperty<double>(subDevice, fourdiminterface.PropAstroDimLevel3);
                astroDim4DimFeature.DimLevel4 = MPCPropertyMapper.GetScaleResolvedProperty<double>(subDevice, fourdiminterface.PropAstroDimLevel4);
                astroDim4DimFeature.NominalLevel = MPCPropertyMapper.GetScaleResolvedProperty<double>(subDevice, fourdiminterface.PropAstroDim4NominalLevel);


                //Extracting Astro DIM 4 Dim Level Time  Duration1 ,Duration2,Duration3
                astroDim4DimFeature.DimDuration1 = MPCPropertyMapper.GetScaleResolvedProperty<int>(subDevice, fourdiminterface.PropAstroDimDuration1);
                // Durations and the start time are read as ints, and the reverse direction rounds
                // their scaled values to whole numbers.
                astroDim4DimFeature.DimDuration2 = MPCPropertyMapper.GetScaleResolvedProperty<int>(subDevice, fourdiminterface.PropAstroDimDuration2);
                astroDim4DimFeature.DimDuration3 = MPCPropertyMapper.GetScaleResolvedProperty<int>(subDevice, fourdiminterface.PropAstroDimDuration3);

                //Extracting Astro DIM 4 Dim StartTime
                astroDim4DimFeature.DimStartTime = MPCPropertyMapper.GetScaleResolvedProperty<int>(subDevice, fourdiminterface.PropAstroDim4DimStartTime);

                //Extracting Astro 4 Dim Lattitude ,Longitude andUTCTimeShift
                astroDim4DimFeature.Latitude = MPCPropertyMapper.GetScaleResolvedProperty<double>(subDevice, fourdiminterface.PropAstro4DimLatitude);
                // Latitude, longitude and UTC shift are all read as doubles, and all three must be
                // present for the location fields below.
                astroDim4DimFeature.Longitude = MPCPropertyMapper.GetScaleResolvedProperty<double>(subDevice, fourdiminterface.PropAstro4DimLongitude);
                // The location list from LocationDataBL is set even when the coordinates are
                // missing.
                astroDim4DimFeature.UTCTimeShift = MPCPropertyMapper.GetScaleResolvedProperty<double>(subDevice, fourdiminterface.PropAstroDim4UTCTimeShift);
                //Getting the Predefined list of longitude and latitude

                astroDim4DimFeature.LocationList = astroDim4DimFeature.GetLocationList(LocationDataBL.Instance.Open());


                // Midnight shift and location name are derived only when all three coordinates
                // exist; otherwise they keep whatever value they already had.
                if (astroDim4DimFeature.Latitude != null && astroDim4DimFeature.Longitude != null && astroDim4DimFeature.UTCTimeShift != null)
                {

                    //Calculating the MidnightShift from TimeZone
                    astroDim4DimFeature.MidnightShift = LocationDataBL.Instance.CalculateMidnightShift(astroDim4DimFeature.UTCTimeShift.Value, astroDim4DimFeature.Latitude.Value, astroDim4DimFeature.Longitude.Value);

                    //for showing Locationname as selection based on lat long n utc values are not mactched assigned NotLocation
                    astroDim4DimFeature.LocationName = astroDim4DimFeature.GetSelectedLocationName(astroDim4DimFeature.Latitude.Value, astroDim4DimFeature.Longitude.Value, astroDim4DimFeature.UTCTimeShift.Value);
                }

            }
        }


        /// <summary>
        /// This method extract Dimming Range from ECG MetaData and update Feature
        /// </summary>
        /// <param name="ecgInstance"></param>
        private static void MapDimminRangeFromSubDevice(ECGDescription ecgInstance)
        {
            //Update FeatureAstroDim4Dim DimmRange from MedataData

            RatedDimmingRange metaDataRatedDimmingRange = ecgInstance.MetaData.RatedDimmingRange;
            //Check if Metadata consists of Ratedimmingrange
            if (metaDataRatedDimmingRange != null)
            {
                // The metadata range is used as it is; its Max and Min are copied onto the feature
                // field by field.
                RatedDimmingRange ratedDimmingRange = metaDataRatedDimmingRange;

                // The feature is looked up again, so this method has an effect only after
                // MapAstroDimFeatureFromSubDevice has added it.
                FeatureAstroDim4Dim featureAstroDim4Dim = (FeatureAstroDim4Dim)ecgInstance.Features.GetFeature(typeof(FeatureAstroDim4Dim));

                // Without the feature, or without a rated range in the metadata, the feature's
                // dimming range is left unchanged.
                if (featureAstroDim4Dim != null)
                {
                    featureAstroDim4Dim.MaxDimmingRange = ratedDimmingRange.Max;
                    featureAstroDim4Dim.MinDimmingRange = ratedDimmingRange.Min;
                }
            }
        }
    }
}
