/*
 * Translates between a device's astro-dimming sub-device properties and a FeatureAstroDim3Dim
 * entry in an ECGDescription's feature list, in both directions. ExtractFeatures builds the
 * feature from scaled sub-device, DALI and DT6 properties. It also fills the supported dimming
 * modes, location data and fade time, then copies the rated dimming range onto the feature.
 * UpdateSubdeviceFromFeatures runs the other way: it divides each feature value by its property's
 * scale multiplier and writes the result into the property's SetValue string or exponent byte. The
 * update expects the feature that the extraction added, and both directions look up power-on level
 * in the ECG's DALI settings first and the DALI-DT6-0 sub-device second.
 */
using Syrovio.Tuner4TRONIC.DataModel;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Syrovio.Tuner4TRONIC.BL
{
    /// <summary>
    /// Stateless helper: both entry points take all their data as arguments and change the passed
    /// ECG description and sub-device in place.
    /// </summary>
    public static class _lanviDorMemoryBank
    {
        /// <summary>
        /// Order matters: the second call looks up the FeatureAstroDim3Dim that the first call
        /// adds, so the rated dimming range lands on that new feature.
        /// </summary>
        internal static void ExtractFeatures(SubDevice subDevice, ECGDescription ecgInstance, I3DIMInterface threediminterface, ILuminaire lumConfiguration)
        {
            MapAstroDimFeatureFromSubDevice(subDevice, ecgInstance, threediminterface, lumConfiguration);
            MapDimminRangeFromSubDevice(ecgInstance);

        }

        /// <summary>
        /// Writes feature values back into the matching MPC properties, with property names taken
        /// from threediminterface. A property missing from the sub-device, or a null feature value,
        /// leaves that property untouched.
        /// </summary>
        internal static void UpdateSubdeviceFromFeatures(SubDevice subDevice, ECGDescription ecgInstance, I3DIMInterface threediminterface)
        {
            // Expects a FeatureAstroDim3Dim in Features, normally added by ExtractFeatures; the
            // cast result is used right away with no null check.
            var astroFeature = (FeatureAstroDim3Dim)ecgInstance.Features.FirstOrDefault(x => x is FeatureAstroDim3Dim);
            subDevice.Programming = astroFeature.Programming;
            // The sub-device always takes the feature's Programming flag. The DALI copy mirrors it
            // only while the ECG is in programming mode; otherwise DALI programming is forced off.
            if (ecgInstance.DaliProperties != null && ecgInstance.IsProgramming)
            {
                ecgInstance.DaliProperties.Programming = astroFeature.Programming;    
            
            }
            else if (ecgInstance.DaliProperties != null)
            {
                ecgInstance.DaliProperties.Programming = false;
            }

            var astroDim = subDevice.PropertyList.FirstOrDefault(x => x.PgmName == threediminterface.AstroDimLevel1);

            if (astroDim != null && astroFeature.DimLevel1_lanviDor != null)
            {
                // Inverse of the scale: the stored value is the feature value divided by the
                // multiplier, e.g. 50 with multiplier 2 gives "25". A zero multiplier writes "0"
                // instead of dividing, and invariant culture keeps a dot as the decimal separator.
                decimal tempvalue = astroDim.Format.Scale.Multiplier == 0 ? 0 : (Convert.ToDecimal(astroFeature.DimLevel1_lanviDor.Value) / astroDim.Format.Scale.Multiplier);
                astroDim.Format.Scale.SetValue = tempvalue.ToString(CultureInfo.InvariantCulture);
            }

            var astroFadeTime = subDevice.PropertyList.FirstOrDefault(x => x.PgmName == threediminterface.AstroDimingFadeTime);

            if (astroFadeTime != null && astroFeature.DimFadeTime != null)
            {
                // The fade time is the exponent index resolved during extraction and is written
                // back unscaled; Convert.ToByte throws OverflowException for values outside 0 to
                // 255.
                int setValue = astroFeature.DimFadeTime.Value;

                astroFadeTime.Format.ExpValues.SetValue = Convert.ToByte(setValue);
            }

            var astroLevel2 = subDevice.PropertyList.FirstOrDefault(x => x.PgmName == threediminterface.AstroDimLevel2);
            if (astroLevel2 != null && astroFeature.DimLevel2_lanviDor != null)
            {
                decimal tempvalue = astroLevel2.Format.Scale.Multiplier == 0 ? 0 : (Convert.ToDecimal(astroFeature.DimLevel2_lanviDor.Value) / astroLevel2.Format.Scale.Multiplier);
                astroLevel2.Format.Scale.SetValue = tempvalue.ToString(CultureInfo.InvariantCulture);
            }

            var astroLength1 = subDevice.PropertyList.FirstOrDefault(x => x.PgmName == threediminterface.AstroDimLength1);
            if (astroLength1 != null && astroFeature.DimLength1 != null)
            {
                decimal tempvalue = astroLength1.Format.Scale.Multiplier == 0 ? 0 : (Convert.ToDecimal(astroFeature.DimLength1.Value) / astroLength1.Format.Scale.Multiplier); ;
                astroLength1.Format.Scale.SetValue = tempvalue.ToString(CultureInfo.InvariantCulture);
            }

            var astroLength2 = subDevice.PropertyList.FirstOrDefault(x => x.PgmName == threediminterface.AstroDimLength2);
            if (astroLength2 != null && astroFeature.DimLength2 != null)
            {
                decimal tempvalue = astroLength2.Format.Scale.Multiplier == 0 ? 0 : (Convert.ToDecimal(astroFeature.DimLength2.Value) / astroLength2.Format.Scale.Multiplier);
                astroLength2.Format.Scale.SetValue = tempvalue.ToString(CultureInfo.InvariantCulture);
            }

            var astroShift1 = subDevice.PropertyList.FirstOrDefault(x => x.PgmName == threediminterface.AstroDimShift1);
            if (astroShift1 != null && astroFeature.DimShift1 != null)
            {
                // Shifts are stored as whole numbers. Convert.ToInt32 on a decimal rounds to
                // nearest with ties to even, so a quotient of 2.5 becomes 2 and 3.5 becomes 4.
                var tempvalue = astroShift1.Format.Scale.Multiplier == 0 ? 0 : Convert.ToInt32(Convert.ToDecimal(astroFeature.DimShift1.Value) / astroShift1.Format.Scale.Multiplier);
                astroShift1.Format.Scale.SetValue = tempvalue.ToString();
            }

            var astroShift2 = subDevice.PropertyList.FirstOrDefault(x => x.PgmName == threediminterface.AstroDimShift2);
            if (astroShift2 != null && astroFeature.DimShift2 != null)
            {
                var tempvalue = astroShift2.Format.Scale.Multiplier == 0 ? 0 : Convert.ToInt32(Convert.ToDecimal(astroFeature.DimShift2.Value) / astroShift2.Format.Scale.Multiplier);
                astroShift2.Format.Scale.SetValue = tempvalue.ToString();
            }

            // The fade-time property is looked up again and receives the same byte value as in the
            // write above.
            var astroFade = subDevice.PropertyList.FirstOrDefault(x => x.PgmName == threediminterface.AstroDimingFadeTime);

            if (astroFade != null && astroFeature.DimFadeTime != null)
            {
                var temp = Convert.ToDecimal(astroFeature.DimFadeTime.Value);
                astroFade.Format.ExpValues.SetValue = Convert.ToByte(temp);
            }

            // These constant sets only supply the property names for the power-on lookup below.
            IDaliSettings daliSettingsMPCProperties = (IDaliSettings)new MPCDefinitionConstants.MPCDaliSettings();
            IDaliSettings basicDT6MPCProperties = (IDaliSettings)new MPCDefinitionConstants.MPCBaseDeviceTypeDT6();

            var DtSubDev = ecgInstance.SubDevices.FirstOrDefault(x => x.PgmName == "DALI-DT6-0");

            MPCProperty PwrOnLvlProp = null;

            // Power-on level uses the same precedence as extraction: ECG-level DALI settings
            // first, then the DALI-DT6-0 sub-device. If neither holds the property, nothing is
            // written.
            if(ecgInstance.DaliProperties != null &&   ecgInstance.DaliProperties.PropertyList.Any(x => x.PgmName == daliSettingsMPCProperties.DaliPowerOnLevel) == true)
            {
                PwrOnLvlProp = MPCPropertyMapper.GetDALIProperty(ecgInstance.DaliProperties.PropertyList, daliSettingsMPCProperties.DaliPowerOnLevel);
            }
            else if(DtSubDev != null && DtSubDev.PropertyList.Any(x => x.PgmName == basicDT6MPCProperties.DaliPowerOnLevel) == true)
            {
                PwrOnLvlProp = MPCPropertyMapper.GetProperty(DtSubDev, basicDT6MPCProperties.DaliPowerOnLevel);
            }

            if (PwrOnLvlProp != null && astroFeature.PowerOnLevel != null)
            {
                decimal tempvalue = PwrOnLvlProp.Format.Scale.Multiplier == 0 ? 0 : (Convert.ToDecimal(astroFeature.PowerOnLevel.Value) / PwrOnLvlProp.Format.Scale.Multiplier);
                PwrOnLvlProp.Format.Scale.SetValue = tempvalue.ToString(CultureInfo.InvariantCulture);
            }

            var Latitude = subDevice.PropertyList.FirstOrDefault(x => x.PgmName == threediminterface.AstroDimLatitude);
            if (Latitude != null && astroFeature.Latitude != null)
            {
                // Latitude and longitude are extracted as doubles but written back as integers of
                // multiplier units, rounded as for the shifts.
                var tempvalue = Latitude.Format.Scale.Multiplier == 0 ? 0 : Convert.ToInt32(Convert.ToDecimal(astroFeature.Latitude.Value) / Latitude.Format.Scale.Multiplier);
                Latitude.Format.Scale.SetValue = tempvalue.ToString();
            }

            var Longitude = subDevice.PropertyList.FirstOrDefault(x => x.PgmName == threediminterface.AstroDimLongitude);
            if (Longitude != null && astroFeature.Longitude != null)
            {
                var tempvalue = Longitude.Format.Scale.Multiplier == 0 ? 0 : Convert.ToInt32(Convert.ToDecimal(astroFeature.Longitude.Value) / Longitude.Format.Scale.Multiplier);
                Longitude.Format.Scale.SetValue = tempvalue.ToString();
            }

            var UTCTimeShift = subDevice.PropertyList.FirstOrDefault(x => x.PgmName == threediminterface.AstroDimUTCTimeShift);
            if (UTCTimeShift != null && astroFeature.UTCTimeShift != null)
            {
                // Unlike the coordinates, the UTC shift keeps the fractional part of its quotient
                // as a decimal string.
                decimal tempvalue = UTCTimeShift.Format.Scale.Multiplier == 0 ? 0 : (Convert.ToDecimal(astroFeature.UTCTimeShift.Value) / UTCTimeShift.Format.Scale.Multiplier);
                UTCTimeShift.Format.Scale.SetValue = tempvalue.ToString(CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// Builds and registers the FeatureAstroDim3Dim for subDevice, drawing values from the
        /// sub-device, the ECG's DALI properties, the DALI-DT6-0 sub-device and the location store.
        /// </summary>
        private static void MapAstroDimFeatureFromSubDevice(SubDevice subDevice, ECGDescription ecgInstance, I3DIMInterface threediminterface, ILuminaire lumConfiguration)
        {
            var opCurrent = (FeatureOperatingCurrent)ecgInstance.Features.GetFeature(typeof(FeatureOperatingCurrent));
            var dimmingMode = (FeatureDimmingMode)ecgInstance.Features.GetFeature(typeof(FeatureDimmingMode));

            bool bIsActualPMLNeeded = false;

            // With no operating-current feature yet, one is extracted from the OTConfig-0
            // sub-device if that exists. Without that sub-device, bIsActualPMLNeeded is set so the
            // real physical minimum level is used later. If OTConfig-0 exists but yields no
            // feature, opCurrent stays null and the flag stays false.
            if (opCurrent == null)
            {
                //Extract the op current if the op current is not available in Features - Workaround
                if (ecgInstance.SubDevices.Any(x => x.PgmName.Equals("OTConfig-0")))
                {
                    OTConfig.ExtractFeatures(ecgInstance.SubDevices.FirstOrDefault(x => x.PgmName.Equals("OTConfig-0")), ecgInstance, new MPCDefinitionConstants.MPCOTConfig3DIM(), lumConfiguration);
                    opCurrent = (FeatureOperatingCurrent)ecgInstance.Features.GetFeature(typeof(FeatureOperatingCurrent));
                }
                else
                {
                    bIsActualPMLNeeded = true;
                }
            }

            // opCurrent can still be null here and is passed on as it is.
            var feature = (FeatureAstroDim3Dim)ecgInstance.Features.AddFeature(typeof(FeatureAstroDim3Dim), opCurrent, subDevice.PgmName);
            feature.Locakable = subDevice.Lockable;
            feature.Programming = subDevice.Programming;
            feature.PgmName = subDevice.PgmName;

            //Extract and fill the rated dimming range property
            feature.RatedDimmingRange = new PropertyBase<double>(null, null);
            // The first half of the condition always holds right after the assignment, so the copy
            // depends only on the metadata having a rated range; MetaData itself must be non-null.
            if (feature.RatedDimmingRange != null && ecgInstance.MetaData.RatedDimmingRange != null)
            {
                feature.RatedDimmingRange.MinValue = ecgInstance.MetaData.RatedDimmingRange.Min;
                feature.RatedDimmingRange.MaxValue = ecgInstance.MetaData.RatedDimmingRange.Max;
            }

            if (dimmingMode != null)
            {
                feature.FeatureDimmingMode = dimmingMode;

                // Existing entries are kept. Only new mode names are appended, and the Contains
                // checks stop duplicates across both queries.
                if (feature.SupportedDimmingModes == null)
                {
                    feature.SupportedDimmingModes = new List<string>();
                }

                // Two candidate sets of OpMode values are queried per sub-device: Astro-0 uses 1
                // and 0, then 0, 2 and 3; LANVIDOR uses 0, then 1 and 0. Any other name adds no
                // modes.
                if (subDevice.PgmName == "Astro-0")
                {
                    List<DimmingModesPropertyValuePair<string, string>> dimmingModeList = new List<DimmingModesPropertyValuePair<string, string>>();
                    dimmingModeList.Add(new DimmingModesPropertyValuePair<string, string>("Astro-0:ControlStatus-OpMode", "1"));
                    dimmingModeList.Add(new DimmingModesPropertyValuePair<string, string>("Astro-0:ControlStatus-OpMode", "0"));
                    foreach (string strMode in DataModelHelper.Instance.GetSupportedDimmingModesForFeature(feature.FeatureDimmingMode.ModesCollection, dimmingModeList))
                    {
                        if (!feature.SupportedDimmingModes.Contains(strMode))
                        {
                            feature.SupportedDimmingModes.Add(strMode);
                        }
                    }

                    dimmingModeList.Clear();
                    dimmingModeList.Add(new DimmingModesPropertyValuePair<string, string>("Astro-0:ControlStatus-OpMode", "0"));
                    dimmingModeList.Add(new DimmingModesPropertyValuePair<string, string>("Astro-0:ControlStatus-OpMode", "2"));
                    dimmingModeList.Add(new DimmingModesPropertyValuePair<string, string>("Astro-0:ControlStatus-OpMode", "3"));
                    foreach (string strMode in DataModelHelper.Instance.GetSupportedDimmingModesForFeature(feature.FeatureDimmingMode.ModesCollection, dimmingModeList))
                    {
                        if (!feature.SupportedDimmingModes.Contains(strMode))
                        {
                            feature.SupportedDimmingModes.Add(strMode);
                        }
                    }
                }
                else if (subDevice.PgmName == "LANVIDOR")
                {
                    List<DimmingModesPropertyValuePair<string, string>> dimmingModeList = new List<DimmingModesPropertyValuePair<string, string>>();
                    dimmingModeList.Add(new DimmingModesPropertyValuePair<string, string>("LANVIDOR:OpMode", "0"));
                    foreach (string strMode in DataModelHelper.Instance.GetSupportedDimmingModesForFeature(feature.FeatureDimmingMode.ModesCollection, dimmingModeList))
                    {
                        if (!feature.SupportedDimmingModes.Contains(strMode))
                        {
                            feature.SupportedDimmingModes.Add(strMode);
                        }
                    }

                    dimmingModeList.Clear();
                    dimmingModeList.Add(new DimmingModesPropertyValuePair<string, string>("LANVIDOR:OpMode", "1"));
                    dimmingModeList.Add(new DimmingModesPropertyValuePair<string, string>("LANVIDOR:OpMode", "0"));
                    foreach (string strMode in DataModelHelper.Instance.GetSupportedDimmingModesForFeature(feature.FeatureDimmingMode.ModesCollection, dimmingModeList))
                    {
                        if (!feature.SupportedDimmingModes.Contains(strMode))
                        {
                            feature.SupportedDimmingModes.Add(strMode);
                        }
                    }
                }
            }

            // Stays null when the ECG has no DALI properties, which sends the lookups below to the
            // DT6 sub-device.
            List<MPCProperty> daliPropertyList = null;

            if(ecgInstance.DaliProperties != null)
            {
                daliPropertyList = ecgInstance.DaliProperties.PropertyList;
            }


            IDaliSettings daliSettingsMPCProperties = (IDaliSettings)new MPCDefinitionConstants.MPCDaliSettings();
            IDaliSettings basicDT6MPCProperties = (IDaliSettings)new MPCDefinitionConstants.MPCBaseDeviceTypeDT6();

            var DtSubDev = ecgInstance.SubDevices.FirstOrDefault(x => x.PgmName == "DALI-DT6-0");

            PropertyBase<double> physicalMinLevel = null;

            // Physical minimum level is taken from the DALI settings first and from the DT6
            // sub-device second.
            if ( daliPropertyList != null && daliPropertyList.Any(x => x.PgmName == daliSettingsMPCProperties.PhysicalMinLevel) == true)
            {
                physicalMinLevel = MPCPropertyMapper.GetScaleResolvedDALIProperty<double>(daliPropertyList, daliSettingsMPCProperties.PhysicalMinLevel);
            }
            else if (DtSubDev != null && DtSubDev.PropertyList.Any(x => x.PgmName == basicDT6MPCProperties.PhysicalMinLevel) == true)
            {
                physicalMinLevel = MPCPropertyMapper.GetScaleResolvedProperty<double>(DtSubDev, basicDT6MPCProperties.PhysicalMinLevel);
            }


            if(physicalMinLevel != null)
            {
                // The real PML is used only when no operating-current feature existed and no
                // OTConfig-0 sub-device was found; otherwise a fixed 1.0 is stored. If no PML
                // property exists anywhere, PMLFixedValue keeps whatever AddFeature gave it.
                feature.PMLFixedValue = bIsActualPMLNeeded ? physicalMinLevel.Value : 1.0;
            }

            // Mode starts at 0, which matches the Astro Based entry below, the only sub-mode
            // marked valid.
            feature.AstoBasedMode = new PropertyBase<int>(subDevice.PgmName,"Mode")
            {
                DefaultValue = 0,
                Value = 0,
            };

            feature.ListofAstroDimSubMode = new System.Collections.ObjectModel.ObservableCollection<CustomAstroDimSubModes<string, int, bool>>();

            feature.ListofAstroDimSubMode.Add(new CustomAstroDimSubModes<string, int, bool>
                        {
                            SubModeValue = 1,
                            SubModeName = "Time Based",
                            IsValid = false,
                        });
                        feature.ListofAstroDimSubMode.Add(new CustomAstroDimSubModes<string, int, bool>
                        {
                            SubModeValue = 0,
                            SubModeName = "Astro Based",
                            IsValid = true,
                        });

            if (ecgInstance.DaliProperties != null && ecgInstance.DaliProperties.PropertyList.Any(x => x.PgmName == daliSettingsMPCProperties.DaliPowerOnLevel) == true)
            {
                // daliPropertyList is the same list tested in the condition, because it was taken
                // from DaliProperties whenever that was non-null.
                feature.PowerOnLevel = MPCPropertyMapper.GetScaleResolvedDALIProperty<double>(daliPropertyList, daliSettingsMPCProperties.DaliPowerOnLevel);
            }
            else if (DtSubDev != null &&  DtSubDev.PropertyList.Any(x => x.PgmName == basicDT6MPCProperties.DaliPowerOnLevel) == true)
            {
                feature.PowerOnLevel = MPCPropertyMapper.GetScaleResolvedProperty<double>(DtSubDev, basicDT6MPCProperties.DaliPowerOnLevel);
            }

            feature.DimLevel1_lanviDor = MPCPropertyMapper.GetScaleResolvedProperty<double>(subDevice, threediminterface.AstroDimLevel1);
            feature.DimLevel2_lanviDor = MPCPropertyMapper.GetScaleResolvedProperty<double>(subDevice, threediminterface.AstroDimLevel2);
            feature.DimLength1 = MPCPropertyMapper.GetScaleResolvedProperty<int>(subDevice, threediminterface.AstroDimLength1);

            // Length bounds are divided by the multiplier and converted to Int32, and a zero
            // multiplier collapses both to 0. Shift bounds below are multiplied instead: a bound
            // of 10 with multiplier 2 becomes 5 for a length but 20 for a shift.
            if (feature.DimLength1 != null)
            {                
                feature.DimLength1.MinValue = feature.DimLength1.Multiplier == 0 ? 0 : Convert.ToInt32(Convert.ToDecimal(feature.DimLength1.MinValue / feature.DimLength1.Multiplier));
                feature.DimLength1.MaxValue = feature.DimLength1.Multiplier == 0 ? 0 : Convert.ToInt32(Convert.ToDecimal(feature.DimLength1.MaxValue / feature.DimLength1.Multiplier));
            }

            feature.DimLength2 = MPCPropertyMapper.GetScaleResolvedProperty<int>(subDevice, threediminterface.AstroDimLength2);

            if (feature.DimLength2 != null)
            {
                feature.DimLength2.MinValue = feature.DimLength2.Multiplier == 0 ? 0 : Convert.ToInt32(Convert.ToDecimal(feature.DimLength2.MinValue / feature.DimLength2.Multiplier));
                feature.DimLength2.MaxValue = feature.DimLength2.Multiplier == 0 ? 0 : Convert.ToInt32(Convert.ToDecimal(feature.DimLength2.MaxValue / feature.DimLength2.Multiplier));
            }

            feature.DimShift1 = MPCPropertyMapper.GetScaleResolvedProperty<int>(subDevice, threediminterface.AstroDimShift1);

            if (feature.DimShift1 != null)
            {
                feature.DimShift1.MinValue = Convert.ToInt32(Convert.ToDecimal(feature.DimShift1.MinValue * feature.DimShift1.Multiplier));
                feature.DimShift1.MaxValue = Convert.ToInt32(Convert.ToDecimal(feature.DimShift1.MaxValue * feature.DimShift1.Multiplier));
            }

            feature.DimShift2 = MPCPropertyMapper.GetScaleResolvedProperty<int>(subDevice, threediminterface.AstroDimShift2);

            if (feature.DimShift2 != null)
            {
                feature.DimShift2.MinValue = Convert.ToInt32(Convert.ToDecimal(feature.DimShift2.MinValue * feature.DimShift2.Multiplier));
                feature.DimShift2.MaxValue = Convert.ToInt32(Convert.ToDecimal(feature.DimShift2.MaxValue * feature.DimShift2.Multiplier));
            }

            feature.Latitude = MPCPropertyMapper.GetScaleResolvedProperty<double>(subDevice, threediminterface.AstroDimLatitude);
            feature.Longitude = MPCPropertyMapper.GetScaleResolvedProperty<double>(subDevice, threediminterface.AstroDimLongitude);
            feature.UTCTimeShift = MPCPropertyMapper.GetScaleResolvedProperty<double>(subDevice, threediminterface.AstroDimUTCTimeShift);

            // Opens the location store and builds the selectable location list before a name is
            // matched against the coordinates.
            feature.LocationList = feature.GetLocationList(LocationDataBL.Instance.Open());

            // The location name and midnight shift need all three values, and both stay unset if
            // any is missing. The 3-DIM flag comes from the interface's SubDeviceName, not from
            // subDevice.PgmName.
            if (feature.Longitude != null && feature.Latitude != null && feature.UTCTimeShift != null)
            {
                bool is3Dim = threediminterface.SubDeviceName.Equals("LANVIDOR");
                feature.LocationName = feature.GetSelectedLocationName(feature.Latitude.Value, feature.Longitude.Value, feature.UTCTimeShift.Value, is3Dim);
                feature.MidnightShift = LocationDataBL.Instance.CalculateMidnightShift(feature.UTCTimeShift.Value, feature.Latitude.Value, feature.Longitude.Value);
            }

            var astrodimFadeTime = MPCPropertyMapper.GetProperty(subDevice, threediminterface.AstroDimingFadeTime);

            if (astrodimFadeTime != null)
            {
                // The fade time is stored exponent-encoded. The resolver's DataContext becomes the
                // source list and its SetValue becomes the current value, which
                // UpdateSubdeviceFromFeatures writes back as a byte. A null result leaves
                // DimFadeTime unset, so the update skips it.
                MPCFormatResolver.ExponentResult fadeExpResolved = MPCFormatResolver.ResolveExponent(astrodimFadeTime.Format.ExpValues, subDevice.PgmName, astrodimFadeTime.PgmName);

                if (fadeExpResolved != null)
                {
                    feature.SourceDimFadeTime = fadeExpResolved.DataContext;

                    feature.DimFadeTime = new PropertyBase<int>(subDevice.PgmName, astrodimFadeTime.PgmName);
                    feature.DimFadeTime.DefaultValue = fadeExpResolved.DefaultValue;
                    feature.DimFadeTime.Value = fadeExpResolved.SetValue;
                }
            }
        }

        /// <summary>
        /// Copies the ECG's rated dimming range onto the astro feature's min and max. It does
        /// nothing if either the rated range or the feature is missing, so it only has an effect
        /// after MapAstroDimFeatureFromSubDevice has run.
        /// </summary>
        private static void MapDimminRangeFromSubDevice(ECGDescription ecgInstance)
        {
            RatedDimmingRange rateddimingrange = ecgInstance.MetaData.RatedDimmingRange;
            if (rateddimingrange != null)
            {
                FeatureAstroDim3Dim feature3dim = (FeatureAstroDim3Dim)ecgInstance.Features.GetFeature(typeof(FeatureAstroDim3Dim));
                if (feature3dim != null)
                {
                    feature3dim.MaxDimmingRange = rateddimingrange.Max;
                    feature3dim.MinDimmingRange = rateddimingrange.Min;

                }
            }

        }

    }
}
