/*
 * Upgrade3DimSubDevice carries a device configuration over from an older description layout to a
 * newer one. It first looks up the target LANVIDOR properties on the new sub-device. It then walks
 * the old description's sub-devices and, for each one named lanviDorMemoryBank, reads its values
 * and writes converted strings or numbers into those targets. Nothing is returned: the property
 * objects of item and toBeUpgradeEcgSubdevices are changed in place. Time-window values are turned
 * into durations, and into shifts relative to a computed virtual midnight, through
 * GetTimeDiffrence, CalculateMidnightShift and GetVirtualMidnight.
 */
using Syrovio.Tuner4TRONIC.Common;
using Syrovio.Tuner4TRONIC.DataModel;
using System;
using System.Linq;

namespace Syrovio.Tuner4TRONIC.BL
{
    [System.Diagnostics.CodeAnalysis.SuppressMessage("StyleCop.CSharp.MaintainabilityRules", "*")]
    public partial class UpgradeConfigFile
    {
        /// <summary>
        /// Copies dimming-profile settings from the old description's "lanviDorMemoryBank" sub-device
        /// into the new LANVIDOR properties of item, and copies the DALI power-on level into the new
        /// description. A target property that is missing from the new layout is skipped by the
        /// null checks further down.
        /// </summary>
        private void Upgrade3DimSubDevice(ECGDescription oldEcgDescriptions, ECGDescription toBeUpgradeEcgSubdevices, SubDevice item)
        {
            // Targets are looked up once, before the loop; any the new layout lacks stay null and
            // their conversion is skipped. Several variable names do not match the PgmName they
            // hold, so go by the string literal.
            var olda22MaximumDimmingDurationMin = item.PropertyList.FirstOrDefault(x => x.PgmName == "LANVIDOR:DimLength_1");
            var openedAstro1OpMode = item.PropertyList.FirstOrDefault(x => x.PgmName == "LANVIDOR:OpMode");
            var olda23MaximumDimmingDurationMax = item.PropertyList.FirstOrDefault(x => x.PgmName == "LANVIDOR:DimLength_2");
            var olda13MinimalDimmingLevelAstro1 = item.PropertyList.FirstOrDefault(x => x.PgmName == "LANVIDOR:DimShift_1");
            var olda14MinimalDimmingLevelAstro2 = item.PropertyList.FirstOrDefault(x => x.PgmName == "LANVIDOR:DimShift_2");
            var olda17MaximumDimmingLevelAstro1 = item.PropertyList.FirstOrDefault(x => x.PgmName == "LANVIDOR:DimLevel_1");
            var olda18MaximumDimmingLevelAstro2 = item.PropertyList.FirstOrDefault(x => x.PgmName == "LANVIDOR:DimLevel_2");
            var olda16DimmingDurationAdvanceMax = item.PropertyList.FirstOrDefault(x => x.PgmName == "LANVIDOR:DimFadeTime");
            var olda10Latitude = item.PropertyList.FirstOrDefault(x => x.PgmName == "LANVIDOR:Longitude");
            var olda9Longitude = item.PropertyList.FirstOrDefault(x => x.PgmName == "LANVIDOR:Latitude");
            var olda12LocalTimeGmt = item.PropertyList.FirstOrDefault(x => x.PgmName == "LANVIDOR:TimeShiftToGMT");
            var olda26SandardInverseFlag = item.PropertyList.FirstOrDefault(x => x.PgmName == "LANVIDOR:SDInverseBit");
            // The new power-on level comes from DaliProperties.PropertyList, while the old one is
            // read further down from DaliProperties.DaliPropertyList.
            var POwer = toBeUpgradeEcgSubdevices.DaliProperties.PropertyList.FirstOrDefault(x => x.PgmName == "PowerOnLevel");
            // Every old sub-device named lanviDorMemoryBank is processed, and each pass writes the
            // same targets, so with several matches the last one wins. With no match nothing
            // changes, not even the power-on level.
            foreach (var oldEcgSubDevice in oldEcgDescriptions.SubDevices)
            {
                if (oldEcgSubDevice.PgmName == "lanviDorMemoryBank")
                {
                    // Old names lack the LANVIDOR: prefix, except the Timelevel entries, which
                    // keep it and spell it with a lowercase l.
                    var oldAstroOpMode = oldEcgSubDevice.PropertyList.FirstOrDefault(q => q.PgmName == "OpMode");
                    ////Astro2 ShiftA22Workhours;
                    var oldAstroShiftA22Workhours = oldEcgSubDevice.PropertyList.FirstOrDefault(q => q.PgmName == "DimShift_1");
                    ////Astro3 ShiftA222Midnight;
                    var oldAstroShiftA222Midnight = oldEcgSubDevice.PropertyList.FirstOrDefault(q => q.PgmName == "DimShift_2");
                    ////a21
                    var oldAstroLevelA21 = oldEcgSubDevice.PropertyList.FirstOrDefault(q => q.PgmName == "DimLevel_1");
                    ////a20
                    var oldAstroA20Value = oldEcgSubDevice.PropertyList.FirstOrDefault(q => q.PgmName == "DimLevel_2");
                    //// A23
                    var oldAstroA23DimFadeTime = oldEcgSubDevice.PropertyList.FirstOrDefault(q => q.PgmName == "DimFadeTime");
                    ////Astro1A11Latitude;
                    var oldAstroA11Latitude = oldEcgSubDevice.PropertyList.FirstOrDefault(q => q.PgmName == "Latitude");
                    ////A10Longitude;
                    var oldAstroA10Longitude = oldEcgSubDevice.PropertyList.FirstOrDefault(q => q.PgmName == "Longitude");
                    ////A24 Time Shift to GMT
                    var oldAstroN24TimeShiftTOGMT = oldEcgSubDevice.PropertyList.FirstOrDefault(q => q.PgmName == "TimeShiftToGMT");
                    ////TimeLevel2
                    var oldAstro1TimeLevel2 = oldEcgSubDevice.PropertyList.FirstOrDefault(q => q.PgmName == "LANVIDOR:Timelevel2");
                    ////TimeLevel3
                    var oldAstro1TimeLevel3 = oldEcgSubDevice.PropertyList.FirstOrDefault(q => q.PgmName == "LANVIDOR:Timelevel3");
                    ////TimeLevel4
                    var oldAstro1TimeLevel4 = oldEcgSubDevice.PropertyList.FirstOrDefault(q => q.PgmName == "LANVIDOR:Timelevel4");
                    ////TimeLevel5
                    var oldAstro1TimeLevel5 = oldEcgSubDevice.PropertyList.FirstOrDefault(q => q.PgmName == "LANVIDOR:Timelevel5");
                    ////PowerOnLevel
                    var oldAstroPowerOnLevel = oldEcgDescriptions.DaliProperties.DaliPropertyList.FirstOrDefault(x => x.PgmName == "PowerOnLevel");
                    if (oldAstroPowerOnLevel != null && POwer != null)
                    {
                        // The raw SetValue is copied across as is, with no rescaling.
                        POwer.Format.Scale.SetValue = oldAstroPowerOnLevel.Format.Scale.SetValue;
                    }

                    // All three must exist, because the old mode decides both the new OpMode and
                    // the new SDInverseBit.
                    if (oldAstroOpMode != null && olda26SandardInverseFlag != null && openedAstro1OpMode != null)
                    {
                        // The old numeric OpMode is mapped to its text through
                        // OldDimminModeWithValues, and that text is mapped to a new key through
                        // ThreeDimDimmingModesCollection. A null Value means no old entry matched,
                        // and both targets are left untouched.
                        var olddimmingmodestring =
                            ConstantValues.Instance.OldDimminModeWithValues.Find(
                                x => x.Key == oldAstroOpMode.Format.Enum.SetValue);
                        if (olddimmingmodestring.Value != null)
                        {
                            var newdimmingModestring =
                            ConstantValues.Instance.ThreeDimDimmingModesCollection.Find(
                                x => x.Value == olddimmingmodestring.Value);
                            // New key 3 is stored as OpMode 1 with the inverse bit set; any other
                            // key is written straight to OpMode with the bit cleared. If the text
                            // has no match in the new collection, Key is the pair's default of 0
                            // and OpMode becomes 0.
                            if (newdimmingModestring.Key == 3)
                            {
                                olda26SandardInverseFlag.Format.Scale.SetValue = "1";
                                openedAstro1OpMode.Format.Enum.SetValue = 1;
                            }
                            else
                            {
                                olda26SandardInverseFlag.Format.Scale.SetValue = "0";
                                openedAstro1OpMode.Format.Enum.SetValue = Convert.ToByte(newdimmingModestring.Key);
                            }
                        }
                    }

                    if (oldAstro1TimeLevel2 != null && oldAstro1TimeLevel5 != null && olda22MaximumDimmingDurationMin != null)
                    {
                        // DimLength_1 receives the minutes between Timelevel2 and Timelevel5 as
                        // text. For example, a difference of 6 hours gives TotalMinutes 360 and
                        // the string "360".
                        TimeSpan Timediff2to5 = GetTimeDiffrence(oldAstro1TimeLevel2.Format.Scale.SetValue, oldAstro1TimeLevel5.Format.Scale.SetValue);
                        string minimumdimmingminute = Timediff2to5.TotalMinutes.ToString();
                        olda22MaximumDimmingDurationMin.Format.Scale.SetValue = minimumdimmingminute;
                    }

                    if (oldAstro1TimeLevel3 != null && oldAstro1TimeLevel4 != null && olda23MaximumDimmingDurationMax != null)
                    {
                        // DimLength_2 is built the same way from the span between Timelevel3 and
                        // Timelevel4.
                        TimeSpan Timediff3to4 = GetTimeDiffrence(oldAstro1TimeLevel3.Format.Scale.SetValue, oldAstro1TimeLevel4.Format.Scale.SetValue);
                        string maxfadedimmingminute = Timediff3to4.TotalMinutes.ToString();
                        olda23MaximumDimmingDurationMax.Format.Scale.SetValue = maxfadedimmingminute;
                    }

                    // The old DimShift_1 only has to exist. The new value is computed from the
                    // Timelevel2–Timelevel5 window and the location, and is written only when all
                    // five of those inputs are present.
                    if (oldAstroShiftA22Workhours != null && olda13MinimalDimmingLevelAstro1 != null)
                    {
                        if (oldAstro1TimeLevel2 != null && oldAstro1TimeLevel5 != null
                            && oldAstroA11Latitude != null && oldAstroA10Longitude != null && oldAstroN24TimeShiftTOGMT != null)
                        {
                            TimeSpan timeDiffOfLevell2andlevel5 = GetTimeDiffrence(oldAstro1TimeLevel2.Format.Scale.SetValue, oldAstro1TimeLevel5.Format.Scale.SetValue);
                            // Half the window length is kept with its fraction here;
                            // Convert.ToInt32 later rounds it half to even, so 181 minutes gives
                            // 90.5 and then 90.
                            double timeDiffofhalf = Convert.ToDouble(timeDiffOfLevell2andlevel5.TotalMinutes / 2);
                            // DateTime.Parse throws FormatException on text it cannot read. A
                            // time-only string gets today's date.
                            DateTime poistionOfhalf = DateTime.Parse(oldAstro1TimeLevel2.Format.Scale.SetValue);
                            // Morning times are moved to the next day, so a window point after
                            // midnight falls after the evening start.
                            poistionOfhalf = poistionOfhalf.Hour < 12 ? poistionOfhalf.AddDays(1) : poistionOfhalf;

                            string maxOfLatitude = oldAstroA11Latitude.Format.Scale.Max;
                            string setvalueOfLatitude = oldAstroA11Latitude.Format.Scale.SetValue;
                            int maxoflocaltimeval;
                            int.TryParse(maxOfLatitude, out maxoflocaltimeval);
                            double setvalueofflocaeltimeval;
                            double.TryParse(setvalueOfLatitude, out setvalueofflocaeltimeval);
                            double lat;
                            lat = setvalueofflocaeltimeval > 1441 ? Convert.ToDouble(setvalueofflocaeltimeval - 65536) : Convert.ToInt32(oldAstroA11Latitude.Format.Scale.SetValue);

                            string maxOfLongitude = oldAstroA10Longitude.Format.Scale.Max;
                            string setvalueOfLongitude = oldAstroA10Longitude.Format.Scale.SetValue;
                            int maxofgroupactualtimevaleu;
                            int.TryParse(maxOfLongitude, out maxofgroupactualtimevaleu);
                            double setvalueofgroupactualtimevaleu;
                            double.TryParse(setvalueOfLongitude, out setvalueofgroupactualtimevaleu);
                            double longitude;
                            longitude = setvalueofgroupactualtimevaleu > 1441 ? Convert.ToDouble(setvalueofgroupactualtimevaleu - 65536) : Convert.ToInt32(oldAstroA10Longitude.Format.Scale.SetValue);

                            double actualGMTtime;
                            // If the text does not parse, the GMT shift is 0.
                            double.TryParse(oldAstroN24TimeShiftTOGMT.Format.Scale.SetValue, out actualGMTtime);
                            // Latitude and longitude are divided by 8 before use, and the midnight
                            // shift they produce is turned into a DateTime for comparison.
                            DateTime computedVirtualMidnight = GetVirtualMidnight(CalculateMidnightShift(actualGMTtime, lat / 8, longitude / 8));

                            // The window midpoint is measured from the virtual midnight. With
                            // Timelevel2 "22:00" and a 6-hour window, the midpoint is 22:00 + 180
                            // minutes = 01:00 the next day. If computedVirtualMidnight were 00:30
                            // that next day, the shift would be 30 minutes.
                            TimeSpan newShiftinMinutes = poistionOfhalf.Add(new TimeSpan(0, 0, Convert.ToInt32(timeDiffofhalf), 0)).Subtract(computedVirtualMidnight);
                            // The shift is halved and truncated toward zero, so 30 minutes gives
                            // "15" and 31 minutes also gives "15".
                            olda13MinimalDimmingLevelAstro1.Format.Scale.SetValue = Math.Truncate(newShiftinMinutes.TotalMinutes / 2).ToString();
                        }
                    }

                    // DimShift_2 repeats the DimShift_1 calculation on the Timelevel3–Timelevel4
                    // window, but every input is required in one combined check.
                    if (oldAstroShiftA222Midnight != null && olda14MinimalDimmingLevelAstro2 != null
                        && oldAstro1TimeLevel3 != null && oldAstro1TimeLevel4 != null
                        && oldAstroA11Latitude != null && oldAstroA10Longitude != null && oldAstroN24TimeShiftTOGMT != null)
                    {
                        TimeSpan timediff3to4 = GetTimeDiffrence(oldAstro1TimeLevel3.Format.Scale.SetValue, oldAstro1TimeLevel4.Format.Scale.SetValue);
                        // Here half the window is truncated to whole minutes before the midpoint
                        // is built, so 181 minutes gives 90 directly.
                        double timeDiffofhalf = Math.Truncate(timediff3to4.TotalMinutes / 2);
                        DateTime poistionOfhalf = DateTime.Parse(oldAstro1TimeLevel3.Format.Scale.SetValue);
                        poistionOfhalf = poistionOfhalf.Hour < 12 ? poistionOfhalf.AddDays(1) : poistionOfhalf;

                        string maxOfLatitude = oldAstroA11Latitude.Format.Scale.Max;
                        string setvalueOfLatitude = oldAstroA11Latitude.Format.Scale.SetValue;
                        int maxoflocaltimeval;
                        int.TryParse(maxOfLatitude, out maxoflocaltimeval);
                        double setvalueofflocaeltimeval;
                        double.TryParse(setvalueOfLatitude, out setvalueofflocaeltimeval);
                        double lat;
                        lat = setvalueofflocaeltimeval > 1441 ? Convert.ToDouble(setvalueofflocaeltimeval - 65536) : Convert.ToInt32(oldAstroA11Latitude.Format.Scale.SetValue);

                        string maxOfLongitude = oldAstroA10Longitude.Format.Scale.Max;
                        string setvalueOfLongitude = oldAstroA10Longitude.Format.Scale.SetValue;
                        int maxofgroupactualtimevaleu;
                        int.TryParse(maxOfLongitude, out maxofgroupactualtimevaleu);
                        double setvalueofgroupactualtimevaleu;
                        double.TryParse(setvalueOfLongitude, out setvalueofgroupactualtimevaleu);
                        double longitude;
                        longitude = setvalueofgroupactualtimevaleu > 1441 ? Convert.ToDouble(setvalueofgroupactualtimevaleu - 65536) : Convert.ToInt32(oldAstroA10Longitude.Format.Scale.SetValue);

                        double actualGMTtime;
                        double.TryParse(oldAstroN24TimeShiftTOGMT.Format.Scale.SetValue, out actualGMTtime);
                        DateTime computedVirtualMidnight = GetVirtualMidnight(CalculateMidnightShift(actualGMTtime, lat / 8, longitude / 8));

                        TimeSpan newShiftinMinutes = poistionOfhalf.Add(new TimeSpan(0, 0, Convert.ToInt32(timeDiffofhalf), 0)).Subtract(computedVirtualMidnight);

                        // Convert.ToInt32 rounds half to even, so a 31-minute shift gives 15.5 and
                        // then "16", where the DimShift_1 path gives "15".
                        olda14MinimalDimmingLevelAstro2.Format.Scale.SetValue = (Convert.ToInt32(newShiftinMinutes.TotalMinutes/2)).ToString();
                    }

                    //a21
                    if (oldAstroLevelA21 != null && olda17MaximumDimmingLevelAstro1 != null)
                    {
                        // The maximum dimming levels are copied as strings without conversion.
                        olda17MaximumDimmingLevelAstro1.Format.Scale.SetValue = oldAstroLevelA21.Format.Scale.SetValue;
                    }

                    //a20
                    if (oldAstroA20Value != null && olda18MaximumDimmingLevelAstro2 != null)
                    {
                        olda18MaximumDimmingLevelAstro2.Format.Scale.SetValue = oldAstroA20Value.Format.Scale.SetValue;
                    }

                    //A23
                    if (oldAstroA23DimFadeTime != null && olda16DimmingDurationAdvanceMax != null)
                    {
                        // An old fade time with at most one ExpValue entry is not carried over;
                        // the new property falls back to its own Default instead. Only the old
                        // property's entry count is checked.
                        if (oldAstroA23DimFadeTime.Format.ExpValues.ExpValue.Count() <= 1)
                        {
                            olda16DimmingDurationAdvanceMax.Format.ExpValues.SetValue = olda16DimmingDurationAdvanceMax.Format.ExpValues.Default;
                        }
                        else
                        {
                            olda16DimmingDurationAdvanceMax.Format.ExpValues.SetValue = oldAstroA23DimFadeTime.Format.ExpValues.SetValue;
                        }
                    }

                    // The old Latitude value is written to the new "LANVIDOR:Latitude" property, which
                    // is held in olda9Longitude.
                    if (oldAstroA11Latitude != null && olda9Longitude != null)
                    {
                        string maxOfLatitude = oldAstroA11Latitude.Format.Scale.Max;
                        string setvalueOfLatitude = oldAstroA11Latitude.Format.Scale.SetValue;
                        int maxoflocaltimeval;
                        int.TryParse(maxOfLatitude, out maxoflocaltimeval);
                        double setvalueofflocaeltimeval;
                        double.TryParse(setvalueOfLatitude, out setvalueofflocaeltimeval);

                        // Here the negative cut-off for latitude is 521. For example, "65528"
                        // gives 65528 - 65536 = -8, and -8 / 8 is written as "-8" / 8 = "-1".
                        if (setvalueofflocaeltimeval > 521)
                        {
                            double val = setvalueofflocaeltimeval - 65536;
                            olda9Longitude.Format.Scale.SetValue = Convert.ToDouble(val / 8).ToString();
                        }
                        else
                        {
                            olda9Longitude.Format.Scale.SetValue = Convert.ToInt32(Convert.ToDouble(oldAstroA11Latitude.Format.Scale.SetValue) / 8).ToString();
                        }
                    }

                    // The old Longitude value goes to the new "LANVIDOR:Longitude" property, which is
                    // held in olda10Latitude, and is scaled by that property's Multiplier.
                    if (oldAstroA10Longitude != null && olda10Latitude != null)
                    {
                        string maxOfLongitude = oldAstroA10Longitude.Format.Scale.Max;
                        string setvalueOfLongitude = oldAstroA10Longitude.Format.Scale.SetValue;
                        int maxofgroupactualtimevaleu;
                        int.TryParse(maxOfLongitude, out maxofgroupactualtimevaleu);
                        int setvalueofgroupactualtimevaleu;
                        // int.TryParse yields 0 for text with a fraction or for unreadable text,
                        // which sends the value to the else branch and its decimal conversion.
                        int.TryParse(setvalueOfLongitude, out setvalueofgroupactualtimevaleu);

                        if (setvalueofgroupactualtimevaleu > 1441)
                        {
                            int val = Convert.ToInt32(setvalueofgroupactualtimevaleu - 65536);
                            // The unpacked value is divided by 8 times the new property's
                            // Multiplier. With "65520" and a Multiplier of 2, that is -16 / 16 =
                            // "-1".
                            olda10Latitude.Format.Scale.SetValue = (Convert.ToInt32(val / ((8) * olda10Latitude.Format.Scale.Multiplier))).ToString();
                        }
                        else
                        {
                            // Convert.ToDecimal throws on text that is not a number.
                            // Convert.ToInt32 rounds the decimal quotient half to even.
                            int val = Convert.ToInt32((Convert.ToDecimal(oldAstroA10Longitude.Format.Scale.SetValue) / ((8) * olda10Latitude.Format.Scale.Multiplier)));
                            olda10Latitude.Format.Scale.SetValue = val.ToString();
                        }
                    }

                    if (oldAstroN24TimeShiftTOGMT != null && olda12LocalTimeGmt != null)
                    {
                        double.TryParse(oldAstroN24TimeShiftTOGMT.Format.Scale.SetValue, out double val);
                        // The old GMT shift is multiplied by 4, so "2.5" becomes "10". Unreadable
                        // text becomes "0".
                        olda12LocalTimeGmt.Format.Scale.SetValue = (val * 4).ToString();
                    }
                }
            }
        }
    }
}
