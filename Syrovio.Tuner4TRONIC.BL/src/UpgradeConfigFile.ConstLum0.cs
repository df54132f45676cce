/*
 * Carries settings from an old ECG description's "ConstLum" sub-device into the matching
 * "ConstLum-0" properties of a new sub-device, as part of the partial UpgradeConfigFile class. The
 * method first looks up its target properties on the new sub-device by program name. Then, for
 * every old sub-device named "ConstLum", it looks up the source properties and writes their values
 * into the targets' Scale.SetValue. Command bit 7 is copied as it stands, while the eight time
 * values and eight adjustment-level values are range-checked against the target's Min, Max and Off
 * before they are written. Time i is handled before adjustment level i, because level i reads the
 * new time i and level i-1.
 */
using System;
using System.Linq;
using System.Xml.Serialization;

using Syrovio.Tuner4TRONIC.Common;
using Syrovio.Tuner4TRONIC.DataModel;

namespace Syrovio.Tuner4TRONIC.BL
{
    public partial class UpgradeConfigFile
    {
        /// <summary>
        /// Changes item in place and returns nothing; oldEcgDescriptions is only read. If the old
        /// description has no sub-device named "ConstLum", no target changes. If it has several,
        /// each is applied in turn, so a property present in more than one ends with the last one's
        /// value. Values are held as text and parsed with Convert.ToInt32, so a null string counts
        /// as 0, and non-numeric text throws FormatException, which leaves item partly upgraded.
        /// </summary>
        private void UpgradeConstLum0SubDevice(ECGDescription oldEcgDescriptions, SubDevice item)
        {
            // Target lookups on the new sub-device: FirstOrDefault takes the first property whose
            // name matches exactly and yields null when none does. They are resolved once, outside
            // the loop, so every matching old sub-device writes into the same target objects.
            MPCProperty constLum0Time1Property = item.PropertyList.Where(x => x.PgmName == "ConstLum-0:Time1").FirstOrDefault();
            MPCProperty constLum0Time2Property = item.PropertyList.Where(x => x.PgmName == "ConstLum-0:Time2").FirstOrDefault();
            MPCProperty constLum0Time3Property = item.PropertyList.Where(x => x.PgmName == "ConstLum-0:Time3").FirstOrDefault();
            MPCProperty constLum0Time4Property = item.PropertyList.Where(x => x.PgmName == "ConstLum-0:Time4").FirstOrDefault();
            MPCProperty constLum0Time5Property = item.PropertyList.Where(x => x.PgmName == "ConstLum-0:Time5").FirstOrDefault();
            MPCProperty constLum0Time6Property = item.PropertyList.Where(x => x.PgmName == "ConstLum-0:Time6").FirstOrDefault();
            MPCProperty constLum0Time7Property = item.PropertyList.Where(x => x.PgmName == "ConstLum-0:Time7").FirstOrDefault();
            MPCProperty constLum0Time8Property = item.PropertyList.Where(x => x.PgmName == "ConstLum-0:Time8").FirstOrDefault();
            // Level targets follow the same rule as the time targets: an ordinal, case-sensitive
            // name match where the first hit wins and null means absent.
            MPCProperty constLum0AdjusmentLevel1Property = item.PropertyList.Where(x => x.PgmName == "ConstLum-0:AdjustmentLevel1").FirstOrDefault();
            MPCProperty constLum0AdjusmentLevel2Property = item.PropertyList.Where(x => x.PgmName == "ConstLum-0:AdjustmentLevel2").FirstOrDefault();
            MPCProperty constLum0AdjusmentLevel3Property = item.PropertyList.Where(x => x.PgmName == "ConstLum-0:AdjustmentLevel3").FirstOrDefault();
            MPCProperty constLum0AdjusmentLevel4Property = item.PropertyList.Where(x => x.PgmName == "ConstLum-0:AdjustmentLevel4").FirstOrDefault();
            MPCProperty constLum0AdjusmentLevel5Property = item.PropertyList.Where(x => x.PgmName == "ConstLum-0:AdjustmentLevel5").FirstOrDefault();
            MPCProperty constLum0AdjusmentLevel6Property = item.PropertyList.Where(x => x.PgmName == "ConstLum-0:AdjustmentLevel6").FirstOrDefault();
            MPCProperty constLum0AdjusmentLevel7Property = item.PropertyList.Where(x => x.PgmName == "ConstLum-0:AdjustmentLevel7").FirstOrDefault();
            MPCProperty constLum0AdjusmentLevel8Property = item.PropertyList.Where(x => x.PgmName == "ConstLum-0:AdjustmentLevel8").FirstOrDefault();
            // Only this enable target is null-checked before use. The time and level targets are
            // dereferenced without a check, so each one must exist in item whenever the old
            // sub-device carries the matching source property, or a NullReferenceException ends
            // the upgrade.
            MPCProperty constLum0Command7Property = item.PropertyList.Where(x => x.PgmName == "ConstLum-0:Command-ClmEnable").FirstOrDefault();

            // Old sub-devices are matched by PgmName alone, and an empty SubDevices list means the
            // loop body never runs.
            foreach (var subdevice in oldEcgDescriptions.SubDevices)
            {
                // Any sub-device with another name is skipped.
                if (subdevice.PgmName == "ConstLum")
                {
                    // Source lookups use the "ConstLum:" prefix rather than "ConstLum-0:". A
                    // missing source leaves its target untouched, because each block below starts
                    // with a null check on the source.
                    MPCProperty constLumTime1Property = subdevice.PropertyList.Where(q => q.PgmName == "ConstLum:Time1").FirstOrDefault();
                    MPCProperty constLumTime2Property = subdevice.PropertyList.Where(q => q.PgmName == "ConstLum:Time2").FirstOrDefault();
                    MPCProperty constLumTime3Property = subdevice.PropertyList.Where(q => q.PgmName == "ConstLum:Time3").FirstOrDefault();
                    MPCProperty constLumTime4Property = subdevice.PropertyList.Where(q => q.PgmName == "ConstLum:Time4").FirstOrDefault();
                    MPCProperty constLumTime5Property = subdevice.PropertyList.Where(q => q.PgmName == "ConstLum:Time5").FirstOrDefault();
                    MPCProperty constLumTime6Property = subdevice.PropertyList.Where(q => q.PgmName == "ConstLum:Time6").FirstOrDefault();
                    MPCProperty constLumTime7Property = subdevice.PropertyList.Where(q => q.PgmName == "ConstLum:Time7").FirstOrDefault();
                    MPCProperty constLumTime8Property = subdevice.PropertyList.Where(q => q.PgmName == "ConstLum:Time8").FirstOrDefault();
                    // Source levels, paired one to one with the target levels by their number.
                    MPCProperty constLumAdjusmentLevel1Property = subdevice.PropertyList.Where(q => q.PgmName == "ConstLum:AdjustmentLevel1").FirstOrDefault();
                    MPCProperty constLumAdjusmentLevel2Property = subdevice.PropertyList.Where(q => q.PgmName == "ConstLum:AdjustmentLevel2").FirstOrDefault();
                    MPCProperty constLumAdjusmentLevel3Property = subdevice.PropertyList.Where(q => q.PgmName == "ConstLum:AdjustmentLevel3").FirstOrDefault();
                    MPCProperty constLumAdjusmentLevel4Property = subdevice.PropertyList.Where(q => q.PgmName == "ConstLum:AdjustmentLevel4").FirstOrDefault();
                    MPCProperty constLumAdjusmentLevel5Property = subdevice.PropertyList.Where(q => q.PgmName == "ConstLum:AdjustmentLevel5").FirstOrDefault();
                    MPCProperty constLumAdjusmentLevel6Property = subdevice.PropertyList.Where(q => q.PgmName == "ConstLum:AdjustmentLevel6").FirstOrDefault();
                    MPCProperty constLumAdjusmentLevel7Property = subdevice.PropertyList.Where(q => q.PgmName == "ConstLum:AdjustmentLevel7").FirstOrDefault();
                    MPCProperty constLumAdjusmentLevel8Property = subdevice.PropertyList.Where(q => q.PgmName == "ConstLum:AdjustmentLevel8").FirstOrDefault();
                    // The old command bit is named "Command Bit7" and its target
                    // "Command-ClmEnable"; this pairing happens only here.
                    MPCProperty constLumCommand7Property = subdevice.PropertyList.Where(q => q.PgmName == "ConstLum:Command Bit7").FirstOrDefault();

                    // Both sides are checked, so the command value moves only when the old and new
                    // sub-devices each carry their property.
                    if (constLumCommand7Property != null && constLum0Command7Property != null)
                    {
                        // Copied verbatim, with no parsing or range check, so whatever text the
                        // old property held, null included, reaches the new one.
                        constLum0Command7Property.Format.Scale.SetValue = constLumCommand7Property.Format.Scale.SetValue;
                    }

                    // Time1 block. The same three-way clamp is repeated for Time2 through Time8.
                    if (constLumTime1Property != null)
                    {
                        // Upper test: the old value counts as too high if it exceeds either Max or
                        // Off, so it fires as soon as the value passes the smaller of the two.
                        // With Min 1, Max 100 and Off 120, an old 110 fires (110 > 100). With Max
                        // 100 and Off 0, an old 50 fires as well (50 > 0).
                        if ((Convert.ToInt32(constLumTime1Property.Format.Scale.SetValue) > Convert.ToInt32(constLum0Time1Property.Format.Scale.Max))
                          || (Convert.ToInt32(constLumTime1Property.Format.Scale.SetValue) > Convert.ToInt32(constLum0Time1Property.Format.Scale.Off)))
                        {
                            // On overflow the target takes the larger of Max and Off, turned back
                            // into text. With Max 100 and Off 120, an old 110 becomes "120". With
                            // Max 100 and Off 0, an old 50 becomes "100".
                            constLum0Time1Property.Format.Scale.SetValue = Math.Max(Convert.ToInt32(constLum0Time1Property.Format.Scale.Max), Convert.ToInt32(constLum0Time1Property.Format.Scale.Off)).ToString();
                        }
                        else if (Convert.ToInt32(constLumTime1Property.Format.Scale.SetValue) < Convert.ToInt32(constLum0Time1Property.Format.Scale.Min))
                        {
                            // Reached only when the old value is within both upper bounds. Below
                            // Min, the target takes Min's text, so with Min 1 an old 0 becomes
                            // "1".
                            constLum0Time1Property.Format.Scale.SetValue = constLum0Time1Property.Format.Scale.Min;
                        }
                        else
                        {
                            // In range, the old text is copied without re-formatting. An old "050"
                            // stays "050", and the later string comparison with "255" sees exactly
                            // that text.
                            constLum0Time1Property.Format.Scale.SetValue = constLumTime1Property.Format.Scale.SetValue;
                        }
                    }

                    // Level1 block. It runs after Time1 and before Level2, whose fallback may copy
                    // its result.
                    if (constLumAdjusmentLevel1Property != null)
                    {
                        // Unlike every later level, Level1's upper test checks only Max, not Off.
                        // With Max 100 and Off 0, an old 50 passes here and is copied, while the
                        // same numbers in the Level2 block would raise it to "100".
                        if ((Convert.ToInt32(constLumAdjusmentLevel1Property.Format.Scale.SetValue) > Convert.ToInt32(constLum0AdjusmentLevel1Property.Format.Scale.Max)))
                        {
                            // Off plays no part in the test, yet the replacement is still the
                            // larger of Max and Off: with Max 100 and Off 120, an old 105 becomes
                            // "120".
                            constLum0AdjusmentLevel1Property.Format.Scale.SetValue = Math.Max(Convert.ToInt32(constLum0AdjusmentLevel1Property.Format.Scale.Max), Convert.ToInt32(constLum0AdjusmentLevel1Property.Format.Scale.Off)).ToString();
                        }
                        else if (Convert.ToInt32(constLumAdjusmentLevel1Property.Format.Scale.SetValue) < Convert.ToInt32(constLum0AdjusmentLevel1Property.Format.Scale.Min))
                        {
                            // Below Min, the level takes Min's text, the same as the time blocks.
                            constLum0AdjusmentLevel1Property.Format.Scale.SetValue = constLum0AdjusmentLevel1Property.Format.Scale.Min;
                        }
                        else
                        {
                            // Level1 has no branch for a time of "255", since no earlier level
                            // exists to copy from, so an in-range value always keeps the old text.
                            constLum0AdjusmentLevel1Property.Format.Scale.SetValue = constLumAdjusmentLevel1Property.Format.Scale.SetValue;
                        }
                    }

                    // Time2 block, with the same clamp as Time1. It must run before Level2, whose
                    // extra branch reads this result.
                    if (constLumTime2Property != null)
                    {
                        if ((Convert.ToInt32(constLumTime2Property.Format.Scale.SetValue) > Convert.ToInt32(constLum0Time2Property.Format.Scale.Max))
                          || (Convert.ToInt32(constLumTime2Property.Format.Scale.SetValue) > Convert.ToInt32(constLum0Time2Property.Format.Scale.Off)))
                        {
                            constLum0Time2Property.Format.Scale.SetValue = Math.Max(Convert.ToInt32(constLum0Time2Property.Format.Scale.Max), Convert.ToInt32(constLum0Time2Property.Format.Scale.Off)).ToString();
                        }
                        else if (Convert.ToInt32(constLumTime2Property.Format.Scale.SetValue) < Convert.ToInt32(constLum0Time2Property.Format.Scale.Min))
                        {
                            constLum0Time2Property.Format.Scale.SetValue = constLum0Time2Property.Format.Scale.Min;
                        }
                        else
                        {
                            constLum0Time2Property.Format.Scale.SetValue = constLumTime2Property.Format.Scale.SetValue;
                        }
                    }

                    // Level2 block. It has the Max/Off and Min clamps of the time blocks, plus a
                    // branch that ties the level to the new Time2 value.
                    if (constLumAdjusmentLevel2Property != null)
                    {
                        // The bounds used are the level's own Min, Max and Off, not those of the
                        // time property.
                        if ((Convert.ToInt32(constLumAdjusmentLevel2Property.Format.Scale.SetValue) > Convert.ToInt32(constLum0AdjusmentLevel2Property.Format.Scale.Max))
                          || (Convert.ToInt32(constLumAdjusmentLevel2Property.Format.Scale.SetValue) > Convert.ToInt32(constLum0AdjusmentLevel2Property.Format.Scale.Off)))
                        {
                            constLum0AdjusmentLevel2Property.Format.Scale.SetValue = Math.Max(Convert.ToInt32(constLum0AdjusmentLevel2Property.Format.Scale.Max), Convert.ToInt32(constLum0AdjusmentLevel2Property.Format.Scale.Off)).ToString();
                        }
                        else if (Convert.ToInt32(constLumAdjusmentLevel2Property.Format.Scale.SetValue) < Convert.ToInt32(constLum0AdjusmentLevel2Property.Format.Scale.Min))
                        {
                            constLum0AdjusmentLevel2Property.Format.Scale.SetValue = constLum0AdjusmentLevel2Property.Format.Scale.Min;
                        }
                        else if (constLum0Time2Property.Format.Scale.SetValue == "255")
                        {
                            // When the new Time2 holds exactly the text "255", Level2 copies
                            // Level1's new value instead of its own old one. The test is an
                            // ordinal string comparison, so a "255" produced by the Time2 clamp
                            // triggers it (for example Max 100, Off 255 and an old time of 300).
                            // Old text such as "0255" that was copied unchanged does not trigger
                            // it. Both clamps are tested first, so an out-of-range old level is
                            // still clamped even when the time is "255". If the old Time2 was
                            // absent, the comparison reads whatever the target held before.
                            constLum0AdjusmentLevel2Property.Format.Scale.SetValue = constLum0AdjusmentLevel1Property.Format.Scale.SetValue;
                        }
                        else
                        {
                            // Otherwise the old Level2 text is copied unchanged.
                            constLum0AdjusmentLevel2Property.Format.Scale.SetValue = constLumAdjusmentLevel2Property.Format.Scale.SetValue;
                        }
                    }

                    // Time3 block, with the same clamp as Time1. It must run before Level3.
                    if (constLumTime3Property != null)
                    {
                        if ((Convert.ToInt32(constLumTime3Property.Format.Scale.SetValue) > Convert.ToInt32(constLum0Time3Property.Format.Scale.Max))
                          || (Convert.ToInt32(constLumTime3Property.Format.Scale.SetValue) > Convert.ToInt32(constLum0Time3Property.Format.Scale.Off)))
                        {
                            constLum0Time3Property.Format.Scale.SetValue = Math.Max(Convert.ToInt32(constLum0Time3Property.Format.Scale.Max), Convert.ToInt32(constLum0Time3Property.Format.Scale.Off)).ToString();
                        }
                        else if (Convert.ToInt32(constLumTime3Property.Format.Scale.SetValue) < Convert.ToInt32(constLum0Time3Property.Format.Scale.Min))
                        {
                            constLum0Time3Property.Format.Scale.SetValue = constLum0Time3Property.Format.Scale.Min;
                        }
                        else
                        {
                            constLum0Time3Property.Format.Scale.SetValue = constLumTime3Property.Format.Scale.SetValue;
                        }
                    }

                    // Level3 block, the same as Level2 shifted one step: it reads the new Time3
                    // and Level2.
                    if (constLumAdjusmentLevel3Property != null)
                    {
                        if ((Convert.ToInt32(constLumAdjusmentLevel3Property.Format.Scale.SetValue) > Convert.ToInt32(constLum0AdjusmentLevel3Property.Format.Scale.Max))
                          || (Convert.ToInt32(constLumAdjusmentLevel3Property.Format.Scale.SetValue) > Convert.ToInt32(constLum0AdjusmentLevel3Property.Format.Scale.Off)))
                        {
                            constLum0AdjusmentLevel3Property.Format.Scale.SetValue = Math.Max(Convert.ToInt32(constLum0AdjusmentLevel3Property.Format.Scale.Max), Convert.ToInt32(constLum0AdjusmentLevel3Property.Format.Scale.Off)).ToString();
                        }
                        else if (Convert.ToInt32(constLumAdjusmentLevel3Property.Format.Scale.SetValue) < Convert.ToInt32(constLum0AdjusmentLevel3Property.Format.Scale.Min))
                        {
                            constLum0AdjusmentLevel3Property.Format.Scale.SetValue = constLum0AdjusmentLevel3Property.Format.Scale.Min;
                        }
                        else if (constLum0Time3Property.Format.Scale.SetValue == "255")
                        {
                            // Because Level2 may itself have copied Level1, a run of "255" times
                            // carries one level forward. For example, with new Time2 and Time3
                            // both "255" and new Level1 "40", Level2 becomes "40" and then Level3
                            // becomes "40", provided the old Level2 and Level3 exist and are in
                            // range.
                            constLum0AdjusmentLevel3Property.Format.Scale.SetValue = constLum0AdjusmentLevel2Property.Format.Scale.SetValue;
                        }
                        else
                        {
                            constLum0AdjusmentLevel3Property.Format.Scale.SetValue = constLumAdjusmentLevel3Property.Format.Scale.SetValue;
                        }
                    }

                    // Time4 block, with the same clamp as Time1.
                    if (constLumTime4Property != null)
                    {
                        if ((Convert.ToInt32(constLumTime4Property.Format.Scale.SetValue) > Convert.ToInt32(constLum0Time4Property.Format.Scale.Max))
                          || (Convert.ToInt32(constLumTime4Property.Format.Scale.SetValue) > Convert.ToInt32(constLum0Time4Property.Format.Scale.Off)))
                        {
                            constLum0Time4Property.Format.Scale.SetValue = Math.Max(Convert.ToInt32(constLum0Time4Property.Format.Scale.Max), Convert.ToInt32(constLum0Time4Property.Format.Scale.Off)).ToString();
                        }
                        else if (Convert.ToInt32(constLumTime4Property.Format.Scale.SetValue) < Convert.ToInt32(constLum0Time4Property.Format.Scale.Min))
                        {
                            constLum0Time4Property.Format.Scale.SetValue = constLum0Time4Property.Format.Scale.Min;
                        }
                        else
                        {
                            constLum0Time4Property.Format.Scale.SetValue = constLumTime4Property.Format.Scale.SetValue;
                        }
                    }

                    // Level4 block, the same as Level2. It relies on Time4 and Level3 having been
                    // written above in this same pass.
                    if (constLumAdjusmentLevel4Property != null)
                    {
                        if ((Convert.ToInt32(constLumAdjusmentLevel4Property.Format.Scale.SetValue) > Convert.ToInt32(constLum0AdjusmentLevel4Property.Format.Scale.Max))
                          || (Convert.ToInt32(constLumAdjusmentLevel4Property.Format.Scale.SetValue) > Convert.ToInt32(constLum0AdjusmentLevel4Property.Format.Scale.Off)))
                        {
                            constLum0AdjusmentLevel4Property.Format.Scale.SetValue = Math.Max(Convert.ToInt32(constLum0AdjusmentLevel4Property.Format.Scale.Max), Convert.ToInt32(constLum0AdjusmentLevel4Property.Format.Scale.Off)).ToString();
                        }
                        else if (Convert.ToInt32(constLumAdjusmentLevel4Property.Format.Scale.SetValue) < Convert.ToInt32(constLum0AdjusmentLevel4Property.Format.Scale.Min))
                        {
                            constLum0AdjusmentLevel4Property.Format.Scale.SetValue = constLum0AdjusmentLevel4Property.Format.Scale.Min;
                        }
                        else if (constLum0Time4Property.Format.Scale.SetValue == "255")
                        {
                            // With the new Time4 at "255", Level4 takes Level3's new value.
                            constLum0AdjusmentLevel4Property.Format.Scale.SetValue = constLum0AdjusmentLevel3Property.Format.Scale.SetValue;
                        }
                        else
                        {
                            constLum0AdjusmentLevel4Property.Format.Scale.SetValue = constLumAdjusmentLevel4Property.Format.Scale.SetValue;
                        }
                    }

                    // Time5 block, with the same clamp as Time1.
                    if (constLumTime5Property != null)
                    {
                        if ((Convert.ToInt32(constLumTime5Property.Format.Scale.SetValue) > Convert.ToInt32(constLum0Time5Property.Format.Scale.Max))
                          || (Convert.ToInt32(constLumTime5Property.Format.Scale.SetValue) > Convert.ToInt32(constLum0Time5Property.Format.Scale.Off)))
                        {
                            constLum0Time5Property.Format.Scale.SetValue = Math.Max(Convert.ToInt32(constLum0Time5Property.Format.Scale.Max), Convert.ToInt32(constLum0Time5Property.Format.Scale.Off)).ToString();
                        }
                        else if (Convert.ToInt32(constLumTime5Property.Format.Scale.SetValue) < Convert.ToInt32(constLum0Time5Property.Format.Scale.Min))
                        {
                            constLum0Time5Property.Format.Scale.SetValue = constLum0Time5Property.Format.Scale.Min;
                        }
                        else
                        {
                            constLum0Time5Property.Format.Scale.SetValue = constLumTime5Property.Format.Scale.SetValue;
                        }
                    }

                    // Level5 block, the same as Level2, reading Time5 and Level4.
                    if (constLumAdjusmentLevel5Property != null)
                    {
                        if ((Convert.ToInt32(constLumAdjusmentLevel5Property.Format.Scale.SetValue) > Convert.ToInt32(constLum0AdjusmentLevel5Property.Format.Scale.Max))
                          || (Convert.ToInt32(constLumAdjusmentLevel5Property.Format.Scale.SetValue) > Convert.ToInt32(constLum0AdjusmentLevel5Property.Format.Scale.Off)))
                        {
                            constLum0AdjusmentLevel5Property.Format.Scale.SetValue = Math.Max(Convert.ToInt32(constLum0AdjusmentLevel5Property.Format.Scale.Max), Convert.ToInt32(constLum0AdjusmentLevel5Property.Format.Scale.Off)).ToString();
                        }
                        else if (Convert.ToInt32(constLumAdjusmentLevel5Property.Format.Scale.SetValue) < Convert.ToInt32(constLum0AdjusmentLevel5Property.Format.Scale.Min))
                        {
                            constLum0AdjusmentLevel5Property.Format.Scale.SetValue = constLum0AdjusmentLevel5Property.Format.Scale.Min;
                        }
                        else if (constLum0Time5Property.Format.Scale.SetValue == "255")
                        {
                            // Level4's value may itself have come from an earlier level through
                            // the same branch.
                            constLum0AdjusmentLevel5Property.Format.Scale.SetValue = constLum0AdjusmentLevel4Property.Format.Scale.SetValue;
                        }
                        else
                        {
                            constLum0AdjusmentLevel5Property.Format.Scale.SetValue = constLumAdjusmentLevel5Property.Format.Scale.SetValue;
                        }
                    }

                    // Time6 block, with the same clamp as Time1.
                    if (constLumTime6Property != null)
                    {
                        if ((Convert.ToInt32(constLumTime6Property.Format.Scale.SetValue) > Convert.ToInt32(constLum0Time6Property.Format.Scale.Max))
                          || (Convert.ToInt32(constLumTime6Property.Format.Scale.SetValue) > Convert.ToInt32(constLum0Time6Property.Format.Scale.Off)))
                        {
                            constLum0Time6Property.Format.Scale.SetValue = Math.Max(Convert.ToInt32(constLum0Time6Property.Format.Scale.Max), Convert.ToInt32(constLum0Time6Property.Format.Scale.Off)).ToString();
                        }
                        else if (Convert.ToInt32(constLumTime6Property.Format.Scale.SetValue) < Convert.ToInt32(constLum0Time6Property.Format.Scale.Min))
                        {
                            constLum0Time6Property.Format.Scale.SetValue = constLum0Time6Property.Format.Scale.Min;
                        }
                        else
                        {
                            constLum0Time6Property.Format.Scale.SetValue = constLumTime6Property.Format.Scale.SetValue;
                        }
                    }

                    // Level6 block, the same as Level2, reading Time6 and Level5.
                    if (constLumAdjusmentLevel6Property != null)
                    {
                        if ((Convert.ToInt32(constLumAdjusmentLevel6Property.Format.Scale.SetValue) > Convert.ToInt32(constLum0AdjusmentLevel6Property.Format.Scale.Max))
                          || (Convert.ToInt32(constLumAdjusmentLevel6Property.Format.Scale.SetValue) > Convert.ToInt32(constLum0AdjusmentLevel6Property.Format.Scale.Off)))
                        {
                            constLum0AdjusmentLevel6Property.Format.Scale.SetValue = Math.Max(Convert.ToInt32(constLum0AdjusmentLevel6Property.Format.Scale.Max), Convert.ToInt32(constLum0AdjusmentLevel6Property.Format.Scale.Off)).ToString();
                        }
                        else if (Convert.ToInt32(constLumAdjusmentLevel6Property.Format.Scale.SetValue) < Convert.ToInt32(constLum0AdjusmentLevel6Property.Format.Scale.Min))
                        {
                            constLum0AdjusmentLevel6Property.Format.Scale.SetValue = constLum0AdjusmentLevel6Property.Format.Scale.Min;
                        }
                        else if (constLum0Time6Property.Format.Scale.SetValue == "255")
                        {
                            // A Time6 of "255" makes Level6 repeat Level5's new value.
                            constLum0AdjusmentLevel6Property.Format.Scale.SetValue = constLum0AdjusmentLevel5Property.Format.Scale.SetValue;
                        }
                        else
                        {
                            constLum0AdjusmentLevel6Property.Format.Scale.SetValue = constLumAdjusmentLevel6Property.Format.Scale.SetValue;
                        }
                    }

                    // Time7 block, with the same clamp as Time1.
                    if (constLumTime7Property != null)
                    {
                        if ((Convert.ToInt32(constLumTime7Property.Format.Scale.SetValue) > Convert.ToInt32(constLum0Time7Property.Format.Scale.Max))
                          || (Convert.ToInt32(constLumTime7Property.Format.Scale.SetValue) > Convert.ToInt32(constLum0Time7Property.Format.Scale.Off)))
                        {
                            constLum0Time7Property.Format.Scale.SetValue = Math.Max(Convert.ToInt32(constLum0Time7Property.Format.Scale.Max), Convert.ToInt32(constLum0Time7Property.Format.Scale.Off)).ToString();
                        }
                        else if (Convert.ToInt32(constLumTime7Property.Format.Scale.SetValue) < Convert.ToInt32(constLum0Time7Property.Format.Scale.Min))
                        {
                            constLum0Time7Property.Format.Scale.SetValue = constLum0Time7Property.Format.Scale.Min;
                        }
                        else
                        {
                            constLum0Time7Property.Format.Scale.SetValue = constLumTime7Property.Format.Scale.SetValue;
                        }
                    }

                    // Level7 block, the same as Level2, reading Time7 and Level6.
                    if (constLumAdjusmentLevel7Property != null)
                    {
                        if ((Convert.ToInt32(constLumAdjusmentLevel7Property.Format.Scale.SetValue) > Convert.ToInt32(constLum0AdjusmentLevel7Property.Format.Scale.Max))
                          || (Convert.ToInt32(constLumAdjusmentLevel7Property.Format.Scale.SetValue) > Convert.ToInt32(constLum0AdjusmentLevel7Property.Format.Scale.Off)))
                        {
                            constLum0AdjusmentLevel7Property.Format.Scale.SetValue = Math.Max(Convert.ToInt32(constLum0AdjusmentLevel7Property.Format.Scale.Max), Convert.ToInt32(constLum0AdjusmentLevel7Property.Format.Scale.Off)).ToString();
                        }
                        else if (Convert.ToInt32(constLumAdjusmentLevel7Property.Format.Scale.SetValue) < Convert.ToInt32(constLum0AdjusmentLevel7Property.Format.Scale.Min))
                        {
                            constLum0AdjusmentLevel7Property.Format.Scale.SetValue = constLum0AdjusmentLevel7Property.Format.Scale.Min;
                        }
                        else if (constLum0Time7Property.Format.Scale.SetValue == "255")
                        {
                            // A Time7 of "255" makes Level7 repeat Level6's new value.
                            constLum0AdjusmentLevel7Property.Format.Scale.SetValue = constLum0AdjusmentLevel6Property.Format.Scale.SetValue;
                        }
                        else
                        {
                            constLum0AdjusmentLevel7Property.Format.Scale.SetValue = constLumAdjusmentLevel7Property.Format.Scale.SetValue;
                        }
                    }

                    // Time8 block, the last time value. It must run before Level8 reads it.
                    if (constLumTime8Property != null)
                    {
                        if ((Convert.ToInt32(constLumTime8Property.Format.Scale.SetValue) > Convert.ToInt32(constLum0Time8Property.Format.Scale.Max))
                          || (Convert.ToInt32(constLumTime8Property.Format.Scale.SetValue) > Convert.ToInt32(constLum0Time8Property.Format.Scale.Off)))
                        {
                            constLum0Time8Property.Format.Scale.SetValue = Math.Max(Convert.ToInt32(constLum0Time8Property.Format.Scale.Max), Convert.ToInt32(constLum0Time8Property.Format.Scale.Off)).ToString();
                        }
                        else if (Convert.ToInt32(constLumTime8Property.Format.Scale.SetValue) < Convert.ToInt32(constLum0Time8Property.Format.Scale.Min))
                        {
                            constLum0Time8Property.Format.Scale.SetValue = constLum0Time8Property.Format.Scale.Min;
                        }
                        else
                        {
                            constLum0Time8Property.Format.Scale.SetValue = constLumTime8Property.Format.Scale.SetValue;
                        }
                    }

                    // Level8 block, the last one, the same as Level2 and reading Time8 and Level7.
                    if (constLumAdjusmentLevel8Property != null)
                    {
                        if ((Convert.ToInt32(constLumAdjusmentLevel8Property.Format.Scale.SetValue) > Convert.ToInt32(constLum0AdjusmentLevel8Property.Format.Scale.Max))
                          || (Convert.ToInt32(constLumAdjusmentLevel8Property.Format.Scale.SetValue) > Convert.ToInt32(constLum0AdjusmentLevel8Property.Format.Scale.Off)))
                        {
                            // The overflow replacement is again the larger of the level's Max and
                            // Off, not the old value.
                            constLum0AdjusmentLevel8Property.Format.Scale.SetValue = Math.Max(Convert.ToInt32(constLum0AdjusmentLevel8Property.Format.Scale.Max), Convert.ToInt32(constLum0AdjusmentLevel8Property.Format.Scale.Off)).ToString();
                        }
                        else if (Convert.ToInt32(constLumAdjusmentLevel8Property.Format.Scale.SetValue) < Convert.ToInt32(constLum0AdjusmentLevel8Property.Format.Scale.Min))
                        {
                            constLum0AdjusmentLevel8Property.Format.Scale.SetValue = constLum0AdjusmentLevel8Property.Format.Scale.Min;
                        }
                        else if (constLum0Time8Property.Format.Scale.SetValue == "255")
                        {
                            // If the old Level7 was absent, the value copied here is whatever the
                            // Level7 target held before this method ran, because its block was
                            // skipped.
                            constLum0AdjusmentLevel8Property.Format.Scale.SetValue = constLum0AdjusmentLevel7Property.Format.Scale.SetValue;
                        }
                        else
                        {
                            // Otherwise the old Level8 text is copied unchanged. After this, the
                            // next matching old sub-device, if there is one, repeats the whole
                            // sequence on the same targets.
                            constLum0AdjusmentLevel8Property.Format.Scale.SetValue = constLumAdjusmentLevel8Property.Format.Scale.SetValue;
                        }
                    }
                }
            }
        }
    }
}
