/*
 * Carries an older lighting configuration's Astro-0 settings over into a newer one by changing
 * property objects in place. The method first looks up target properties on item under "Astro-0:"
 * names and the PowerOnLevel property of the description being upgraded. It then walks every
 * "lanviDorMemoryBank" sub device of the old description and reads its source values. Some values
 * are copied as they are, and signed coordinates are recovered from unsigned 16-bit text. Pairs of
 * time levels become dim lengths, and become dim shifts measured from a midnight that
 * GetVirtualMidnight and CalculateMidnightShift derive from latitude, longitude and GMT shift.
 */
using Syrovio.Tuner4TRONIC.Common;
using Syrovio.Tuner4TRONIC.DataModel;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;


namespace Syrovio.Tuner4TRONIC.BL
{
    [System.Diagnostics.CodeAnalysis.SuppressMessage("StyleCop.CSharp.MaintainabilityRules", "SA1402:FileMayOnlyContainASingleClass", Justification = "It is acceptable in this situation because this file contains the xml configuration data structures")]
    public partial class UpgradeConfigFile
    {
        #region Private functions

        /// <summary>
        /// Copies the dimming settings from the source "lanviDorMemoryBank" sub device into the Astro-0
        /// properties of item. Each property is written only when both its source and its target
        /// exist.
        /// </summary>
        private void UpgradeAstro0SubDevice(ECGDescription oldEcgDescriptions,
                                                   ECGDescription toBeUpgradeEcgSubdevices, SubDevice item)
        {
            // Get the existing values from the old app config file
            MPCProperty oldAstro0OpMode =
                item.PropertyList.FirstOrDefault(x => x.PgmName == "Astro-0:ControlStatus-OpMode");
            // Each lookup yields null when item has no property of that name, and every later
            // write is guarded on these targets being non-null.
            MPCProperty oldDimLength1 = item.PropertyList.FirstOrDefault(x => x.PgmName == "Astro-0:DimLength_1");
            MPCProperty oldDimLength2 = item.PropertyList.FirstOrDefault(x => x.PgmName == "Astro-0:DimLength_2");
            MPCProperty oldDimShift1 = item.PropertyList.FirstOrDefault(x => x.PgmName == "Astro-0:DimShift_1");
            MPCProperty oldDimShift2 = item.PropertyList.FirstOrDefault(x => x.PgmName == "Astro-0:DimShift_2");
            MPCProperty oldDimLevel1 = item.PropertyList.FirstOrDefault(x => x.PgmName == "Astro-0:DimLevel_1");
            MPCProperty oldDimLevel2 = item.PropertyList.FirstOrDefault(x => x.PgmName == "Astro-0:DimLevel_2");
            MPCProperty oldDimFadeTime = item.PropertyList.FirstOrDefault(x => x.PgmName == "Astro-0:DimFadeTime");

            // Latitude, longitude and GMT shift are the targets for the location block near the
            // end; the dim-shift blocks read only the source versions of these values.
            MPCProperty oldLatitude = item.PropertyList.FirstOrDefault(x => x.PgmName == "Astro-0:Latitude");
            MPCProperty oldLongitude = item.PropertyList.FirstOrDefault(x => x.PgmName == "Astro-0:Longitude");
            MPCProperty oldTimeShiftToGMT = item.PropertyList.FirstOrDefault(x => x.PgmName == "Astro-0:TimeShiftToGMT");
            // The variable name says time shift, but it holds the PowerOnLevel property from the
            // DALI list of the description being upgraded, and it receives the old power-on level
            // further down.
            MPCProperty toBeUpgradedTimeshiftToGMT = toBeUpgradeEcgSubdevices.DaliProperties.PropertyList.FirstOrDefault(x => x.PgmName == "PowerOnLevel");
            // Update the existing values with the values from the new app config file
            foreach (var subDevice in oldEcgDescriptions.SubDevices)
            {
                // Only sub devices with this name contribute. If none match, nothing is written.
                // If several match, each one overwrites the same targets in turn, so the last
                // match wins.
                if (subDevice.PgmName == "lanviDorMemoryBank")
                {
                    // Source names carry no "Astro-0:" prefix, unlike the targets read from item
                    // above.
                    MPCProperty openedAstro0OpMode = subDevice.PropertyList.FirstOrDefault(q => q.PgmName == "OpMode");
                    MPCProperty openedDimShift1 = subDevice.PropertyList.FirstOrDefault(q => q.PgmName == "DimShift_1");
                    MPCProperty openedDimShift2 = subDevice.PropertyList.FirstOrDefault(q => q.PgmName == "DimShift_2");
                    MPCProperty openedDimLevel1 = subDevice.PropertyList.FirstOrDefault(q => q.PgmName == "DimLevel_1");
                    MPCProperty openedDimLevel2 = subDevice.PropertyList.FirstOrDefault(q => q.PgmName == "DimLevel_2");
                    MPCProperty openedDimFadeTime = subDevice.PropertyList.FirstOrDefault(q => q.PgmName == "DimFadeTime");
                    MPCProperty openedLatitude = subDevice.PropertyList.FirstOrDefault(q => q.PgmName == "Latitude");
                    MPCProperty openedLongitude = subDevice.PropertyList.FirstOrDefault(q => q.PgmName == "Longitude");
                    MPCProperty openedTimeShiftToGMT = subDevice.PropertyList.FirstOrDefault(q => q.PgmName == "TimeShiftToGMT");
                    //Old LANVIDOR timelevel 2

                    MPCProperty old3DimLevel2WhiteBalanceHigh = subDevice.PropertyList.FirstOrDefault(q => q.PgmName == "LANVIDOR:Timelevel2");

                    //Old LANVIDOR timelevel 3

                    MPCProperty old3DimLevel3WhiteBalanceLow = subDevice.PropertyList.FirstOrDefault(q => q.PgmName == "LANVIDOR:Timelevel3");

                    //Old LANVIDOR timelevel 4

                    MPCProperty old3DimLevel4LevelDownstart = subDevice.PropertyList.FirstOrDefault(q => q.PgmName == "LANVIDOR:Timelevel4");

                    // Timelevel2 pairs with Timelevel5 for DimLength_1 and DimShift_1, and
                    // Timelevel3 pairs with Timelevel4 for DimLength_2 and DimShift_2.
                    MPCProperty old3DimLevel5LevelDown = subDevice.PropertyList.FirstOrDefault(q => q.PgmName == "LANVIDOR:Timelevel5");

                    // The old level comes from DaliPropertyList, while the target came from
                    // PropertyList of the new description's DALI properties; the text SetValue is
                    // copied without conversion.
                    MPCProperty oldecgDescription = oldEcgDescriptions.DaliProperties.DaliPropertyList.FirstOrDefault(x => x.PgmName == "PowerOnLevel");
                    //Power on level
                    if (oldecgDescription != null && toBeUpgradedTimeshiftToGMT != null)
                    {
                        toBeUpgradedTimeshiftToGMT.Format.Scale.SetValue = oldecgDescription.Format.Scale.SetValue;
                    }

                    //Dim mode
                    if (openedAstro0OpMode != null && oldAstro0OpMode != null)
                    {
                        // List.Find returns a default pair with a null Value when no key matches
                        // the old enum value, which the next check uses to skip the mode mapping.
                        KeyValuePair<int, string> olddimmingmodestring = ConstantValues.Instance.OldDimminModeWithValues.Find(x => x.Key == openedAstro0OpMode.Format.Enum.SetValue);
                        if (olddimmingmodestring.Value != null)
                        {
                            // Dimming modes are matched between the two tables by their name text.
                            // If the Astro-0 table has no such name, Find returns the default pair
                            // and key 0 is written.
                            KeyValuePair<int, string> dimmode = ConstantValues.Instance.Astro0DimmingModesCollection.Find(x => x.Value == olddimmingmodestring.Value);
                            oldAstro0OpMode.Format.Enum.SetValue = Convert.ToByte(dimmode.Key);
                        }
                    }

                    if (old3DimLevel2WhiteBalanceHigh != null && old3DimLevel5LevelDown != null && oldDimLength1 != null)
                    {
                        // The helper's TimeSpan becomes the dim length in minutes as text
                        // formatted by the current culture, so a 90-minute difference is stored as
                        // "90".
                        TimeSpan diff = GetTimeDiffrence(old3DimLevel2WhiteBalanceHigh.Format.Scale.SetValue,
                                    old3DimLevel5LevelDown.Format.Scale.SetValue);

                        string totalminutes = diff.TotalMinutes.ToString();
                        oldDimLength1.Format.Scale.SetValue = totalminutes;
                    }

                    // This is the same conversion as the block above, using the
                    // Timelevel3/Timelevel4 pair for the second dim length.
                    if (old3DimLevel3WhiteBalanceLow != null && old3DimLevel4LevelDownstart != null && oldDimLength2 != null)
                    {
                        var diff = GetTimeDiffrence(old3DimLevel3WhiteBalanceLow.Format.Scale.SetValue,
                                    old3DimLevel4LevelDownstart.Format.Scale.SetValue);

                        string totalminutes = diff.TotalMinutes.ToString();
                        oldDimLength2.Format.Scale.SetValue = totalminutes;
                    }
                    // This block also reads the source Latitude, Longitude and TimeShiftToGMT, and
                    // they are null-checked together with the shift and time-level properties.
                    if (openedDimShift1 != null && oldDimShift1 != null && old3DimLevel2WhiteBalanceHigh != null && old3DimLevel5LevelDown != null
                        && openedLatitude != null && openedLongitude != null && openedTimeShiftToGMT != null)
                    {
                        // The shift point is the first time level plus half the span between the
                        // pair. For a 120-minute span, diffMinutes is 60.
                        TimeSpan diff = GetTimeDiffrence(old3DimLevel2WhiteBalanceHigh.Format.Scale.SetValue,
                                                      old3DimLevel5LevelDown.Format.Scale.SetValue);

                        double diffMinutes = Convert.ToDouble(diff.TotalMinutes.ToString()) / 2d;

                        // DateTime.Parse throws on text it cannot read. A time-only string takes
                        // today's date, so "02:30" becomes 02:30 today before the next-day move
                        // below.
                        DateTime logTime = DateTime.Parse(old3DimLevel2WhiteBalanceHigh.Format.Scale.SetValue);
                        // The hour of day decides this. A morning
                        // time is moved to the next day so that it falls after an evening start.
                        if (logTime.Hour < 12)
                        {
                            logTime = logTime.AddDays(1d);
                        }

                        string oldLatitudeMax = openedLatitude.Format.Scale.Max;
                        int.TryParse(oldLatitudeMax, out int oldLatitudeMaxvalue);
                        double.TryParse(openedLatitude.Format.Scale.SetValue, out double oldLatitudeValue);
                        double oldLatitudeFinalValue;
                        // A value above 1441 is read as a negative number stored in 16 bits, so
                        // 65520 becomes -16. Any other value is parsed again from the text with
                        // Convert.ToInt32, which throws on non-integer text.
                        if (oldLatitudeValue != 0 && oldLatitudeValue > 1441d)
                        {
                            oldLatitudeFinalValue = Convert.ToDouble(oldLatitudeValue - 65536d);
                        }
                        else
                        {
                            oldLatitudeFinalValue = Convert.ToInt32(openedLatitude.Format.Scale.SetValue);
                        }


                        string oldLongitudeMax = openedLongitude.Format.Scale.Max;
                        int.TryParse(oldLongitudeMax, out int oldLongitudeMaxvalue);
                        double.TryParse(openedLongitude.Format.Scale.SetValue, out double oldLongitudeValue);
                        double oldLongitudeFinalValue;
                        if (oldLongitudeValue != 0 && oldLongitudeValue > 1441d) //Input is Negative 
                        {
                            oldLongitudeFinalValue = Convert.ToDouble(oldLongitudeValue - 65536d); //Convert to negative
                        }
                        else
                        {
                            // This else branch needs the longitude text to be a whole number,
                            // because Convert.ToInt32 throws on text such as "12.5".
                            oldLongitudeFinalValue = Convert.ToInt32(openedLongitude.Format.Scale.SetValue);
                        }

                        // An unparsable GMT shift leaves timeShifttoGMTValue at 0 instead of
                        // failing.
                        double.TryParse(openedTimeShiftToGMT.Format.Scale.SetValue, out double timeShifttoGMTValue);
                        // Latitude and longitude are handed to CalculateMidnightShift divided by
                        // 8, so a recovered latitude of -16 is passed as -2.
                        var midNight = GetVirtualMidnight(CalculateMidnightShift(
                                timeShifttoGMTValue, oldLatitudeFinalValue / 8d,
                                oldLongitudeFinalValue / 8d));

                        // Convert.ToInt32 rounds half-values to even here. For example, with
                        // logTime at 22:00, diffMinutes at 60 and a midnight of 00:30 on the next
                        // day, the span is -90 minutes and the value is -45.
                        TimeSpan tempspan = logTime.Add(new TimeSpan(0, 0, Convert.ToInt32(diffMinutes), 0)).Subtract(midNight);
                        double timeLevelEndValue = (tempspan.TotalMinutes) / 2d;

                        // The clamp compares the unrounded half-span with Max and Min parsed by
                        // Convert.ToInt32, which throws unless both are integer text. A value
                        // within the range is rounded again from the span.
                        if (timeLevelEndValue > Convert.ToInt32(oldDimShift1.Format.Scale.Max))
                        {
                            oldDimShift1.Format.Scale.SetValue = oldDimShift1.Format.Scale.Max;
                        }
                        else if (timeLevelEndValue < Convert.ToInt32(oldDimShift1.Format.Scale.Min))
                        {
                            oldDimShift1.Format.Scale.SetValue = oldDimShift1.Format.Scale.Min;
                        }
                        else
                        {
                            oldDimShift1.Format.Scale.SetValue = Convert.ToInt32(tempspan.TotalMinutes / 2d).ToString();
                        }
                    }
                    if (openedDimShift2 != null && oldDimShift2 != null && old3DimLevel3WhiteBalanceLow != null && old3DimLevel4LevelDownstart != null
                        && openedLatitude != null && openedLongitude != null && openedTimeShiftToGMT != null)
                    {
                        // This mirrors the DimShift_1 computation for the Timelevel3/Timelevel4
                        // pair, with a few integer conversions that differ.
                        TimeSpan whitebalancelowdiff = GetTimeDiffrence(old3DimLevel3WhiteBalanceLow.Format.Scale.SetValue,
                            old3DimLevel4LevelDownstart.Format.Scale.SetValue);

                        // This parses the minutes text as an integer, so a fractional minute count
                        // throws FormatException. Integer division truncates, so 91 minutes gives
                        // 45.
                        int timelowdifference = Convert.ToInt32(whitebalancelowdiff.TotalMinutes.ToString()) / 2;

                        DateTime dateTimeLower = DateTime.Parse(old3DimLevel3WhiteBalanceLow.Format.Scale.SetValue);
                        // As with the first shift, a time before noon is pushed to the next day so
                        // that it comes after an evening start.
                        if (dateTimeLower.Hour < 12)
                        {
                            dateTimeLower = dateTimeLower.AddDays(1d);
                        }

                        string oldLatitudeMax = openedLatitude.Format.Scale.Max;
                        int.TryParse(oldLatitudeMax, out int oldLatitudeMaxvalue);
                        double.TryParse(openedLatitude.Format.Scale.SetValue, out double oldLatitudeValue);

                        double oldLatitudeFinalValue;
                        if (oldLatitudeValue > 1441d && oldLatitudeValue != 0)
                        {
                            oldLatitudeFinalValue = Convert.ToDouble(oldLatitudeValue - 65536d);
                        }
                        else
                        {
                            oldLatitudeFinalValue = Convert.ToInt32(openedLatitude.Format.Scale.SetValue);
                        }

                        string oldLongitudeMax = openedLongitude.Format.Scale.Max;
                        int.TryParse(oldLongitudeMax, out int oldLongitudeMaxvalue);
                        double.TryParse(openedLongitude.Format.Scale.SetValue, out double oldLongitudeValue);
                        double oldLongitudeFinalValue;
                        if (oldLongitudeValue > 1441d && oldLongitudeValue != 0) //Input is Negative 
                        {
                            oldLongitudeFinalValue = Convert.ToDouble(oldLongitudeValue - 65536d); //Convert to negative
                        }
                        else
                        {
                            // Here the fallback parses as Int16, so longitude text must fit within
                            // -32768 to 32767.
                            oldLongitudeFinalValue = Convert.ToInt16(openedLongitude.Format.Scale.SetValue);
                        }
                        double.TryParse(openedTimeShiftToGMT.Format.Scale.SetValue, out double timeShifttoGMTValue);



                        var midNight = GetVirtualMidnight(CalculateMidnightShift(timeShifttoGMTValue,
                            Convert.ToDouble(oldLatitudeFinalValue) / 8d,
                            Convert.ToDouble(oldLongitudeFinalValue) / 8d)); //calculate midnight

                        // The result is the lower time level plus half its span, minus the virtual
                        // midnight, in minutes. Halving it below gives the DimShift_2 candidate.
                        TimeSpan tempShiftSpan = dateTimeLower.Add(
                            new TimeSpan(0, 0, timelowdifference, 0)).Subtract(
                                midNight);

                        double timeLevelStartValue = (tempShiftSpan.TotalMinutes) / 2d;

                        // The value is clamped to the target's Max and Min text, which must parse
                        // as integers. Otherwise the halved span is rounded to even and stored.
                        if (timeLevelStartValue > Convert.ToInt32(oldDimShift2.Format.Scale.Max))
                        {
                            oldDimShift2.Format.Scale.SetValue = oldDimShift2.Format.Scale.Max;
                        }
                        else if (timeLevelStartValue < Convert.ToInt32(oldDimShift2.Format.Scale.Min))
                        {
                            oldDimShift2.Format.Scale.SetValue = oldDimShift2.Format.Scale.Min;
                        }
                        else
                        {
                            oldDimShift2.Format.Scale.SetValue =
                                Convert.ToInt32(tempShiftSpan.TotalMinutes / 2d).ToString();
                        }

                    }
                    //Dim Level
                    if (openedDimLevel1 != null && oldDimLevel1 != null)
                    {
                        // Dim levels are copied as raw SetValue text with no scaling.
                        oldDimLevel1.Format.Scale.SetValue = openedDimLevel1.Format.Scale.SetValue;
                    }
                    if (openedDimLevel2 != null && oldDimLevel2 != null)
                    {
                        oldDimLevel2.Format.Scale.SetValue = openedDimLevel2.Format.Scale.SetValue;
                    }
                    if (openedDimFadeTime != null && oldDimFadeTime != null)
                    {
                        // Fade time is stored in ExpValues rather than Scale on both sides.
                        oldDimFadeTime.Format.ExpValues.SetValue = openedDimFadeTime.Format.ExpValues.SetValue;
                    }

                    //Latitude
                    if (openedLatitude != null && oldLatitude != null)
                    {
                        // The stored latitude is the signed value without the division by 8. This
                        // block treats anything above 520 as negative, so 65000 becomes -536,
                        // while values from 0 to 520 are copied as text.
                        string latitudemax = openedLatitude.Format.Scale.Max;
                        int.TryParse(latitudemax, out int latitudeMaxValue);
                        double.TryParse(openedLatitude.Format.Scale.SetValue, out double latitudeSetvalue);
                        if (latitudeSetvalue > 520d && latitudeSetvalue != 0)
                        {
                            double newlatitudeSetvalue = Convert.ToDouble(latitudeSetvalue - 65536d);
                            oldLatitude.Format.Scale.SetValue = newlatitudeSetvalue.ToString();
                        }
                        else
                        {
                            oldLatitude.Format.Scale.SetValue = openedLatitude.Format.Scale.SetValue;
                        }
                    }
                    //Longitude
                    if (openedLongitude != null && oldLongitude != null)
                    {

                        string longitudemax = openedLongitude.Format.Scale.Max;
                        int.TryParse(longitudemax, out int longitudeMaxValue);
                        double.TryParse(openedLongitude.Format.Scale.SetValue, out double longitudeSetvalue);
                        // For longitude the cut-off is 1440. For example, 65530 is stored as "-6".
                        if (longitudeSetvalue > 1440d && longitudeSetvalue != 0)
                        {
                            double newlongitudeSetvalue = longitudeSetvalue - 65536d;
                            oldLongitude.Format.Scale.SetValue = newlongitudeSetvalue.ToString();
                        }
                        else
                        {
                            oldLongitude.Format.Scale.SetValue = openedLongitude.Format.Scale.SetValue;
                        }
                    }
                    //Time shift
                    if (openedTimeShiftToGMT != null && oldTimeShiftToGMT != null)
                    {
                        // An unparsable GMT shift becomes 0, so the target gets "0".
                        double.TryParse(openedTimeShiftToGMT.Format.Scale.SetValue, out double getTimeShiftVal);

                        // The stored value is four times the source, so "2" becomes "8", formatted
                        // with the current culture.
                        oldTimeShiftToGMT.Format.Scale.SetValue = (getTimeShiftVal * 4d).ToString();
                    }
                }
            }
        }

        #endregion

       
    }        
}
