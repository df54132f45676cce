/*
 * Copies the settings of an old "Astro DIM" subdevice into the Astro-1 properties of a new-model
 * subdevice, and sets three MPC properties passed in by the caller. UpgradeAstro1SubDevice first
 * resolves each target property on item by its PgmName, then walks the old description's
 * subdevices and reads the matching source properties from each one named "Astro DIM". Most values
 * are copied as strings. The timing mode is inverted, latitude and longitude are sign-corrected,
 * the UTC shift is scaled, and fade times go through lookup tables in ConstantValues. The old
 * OpMode picks the enable flag and the three MPC values.
 */
#define CODE_ANALYSIS

namespace Syrovio.Tuner4TRONIC.BL
{
    using System;
    using System.Linq;
    using Syrovio.Tuner4TRONIC.DataModel;

    /// <summary>
    /// Class for upgrade the configuration file to new data model.
    /// </summary>
    public partial class UpgradeConfigFile
    {
        /// <summary>
        /// This method upgrades the astro subdevice
        /// </summary>
        /// <param name="oldEcgDescriptions">this is the older config file</param>
        /// <param name="item">This is the subdevice that is upgraded to newMPC value</param>
        /// <param name="sdmpc">This is the stepDim new mpc value</param>
        /// <param name="pdmpc">This is the pdmpc new mpc value</param>
        /// <param name="mdmpc">This is the mdmpc new mpc value</param>
        private void UpgradeAstro1SubDevice(ECGDescription oldEcgDescriptions, SubDevice item, MPCProperty sdmpc, MPCProperty pdmpc, MPCProperty mdmpc)
        {
            // Target properties are resolved once, before the loop, so every matching old
            // subdevice writes into the same objects. Any of these can be null when item lacks
            // that PgmName. The null checks below then skip the matching copy.
            var deviceTimingReferenceMode = item.PropertyList.FirstOrDefault(x => x.PgmName == "Astro-1:Control-TimingRef");
            var deviceEnable = item.PropertyList.FirstOrDefault(x => x.PgmName == "Astro-1:Control-AstroEnable");
            var deviceLatitude = item.PropertyList.FirstOrDefault(x => x.PgmName == "Astro-1:Latitude");
            var deviceLongitude = item.PropertyList.FirstOrDefault(x => x.PgmName == "Astro-1:Longitude");
            var deviceUTCTimeShift = item.PropertyList.FirstOrDefault(x => x.PgmName == "Astro-1:UTCTimeShift");
            var device3StartupFadeTime = item.PropertyList.FirstOrDefault(x => x.PgmName == "Astro-1:StartupFadeTime");
            var deviceAstroDimFadeTime = item.PropertyList.FirstOrDefault(x => x.PgmName == "Astro-1:AstroDIMFadeTime");
            var deviceSwitchOffFadeTime = item.PropertyList.FirstOrDefault(x => x.PgmName == "Astro-1:SwitchOFFFadeTime");
            var device3DimLevel1 = item.PropertyList.FirstOrDefault(x => x.PgmName == "Astro-1:DimLevel1");
            var device3DimDuration1 = item.PropertyList.FirstOrDefault(x => x.PgmName == "Astro-1:DimDuration1");
            var device3DimLevel2 = item.PropertyList.FirstOrDefault(x => x.PgmName == "Astro-1:DimLevel2");
            var device3DimDuration2 = item.PropertyList.FirstOrDefault(x => x.PgmName == "Astro-1:DimDuration2");
            var device3DimLevel3 = item.PropertyList.FirstOrDefault(x => x.PgmName == "Astro-1:DimLevel3");
            var device3DimDuration3 = item.PropertyList.FirstOrDefault(x => x.PgmName == "Astro-1:DimDuration3");
            var device3DimLevel4 = item.PropertyList.FirstOrDefault(x => x.PgmName == "Astro-1:DimLevel4");
            var device3NominalLevel = item.PropertyList.FirstOrDefault(x => x.PgmName == "Astro-1:NominalLevel");
            var device3DimStartTime = item.PropertyList.FirstOrDefault(x => x.PgmName == "Astro-1:DimStartTime");

            // Every old subdevice named "Astro DIM" is processed. If there are several, the last
            // one's values overwrite the earlier ones in the target.
            foreach (var subDevice in oldEcgDescriptions.SubDevices)
            {
                if (subDevice.PgmName == "Astro DIM")
                {
                    // The old names differ from the new ones in spacing and wording, for example
                    // "Dim Duration1" against "Dim Duration 2". The strings must match the old
                    // file exactly, or FirstOrDefault returns null and that value is not copied.
                    var openedAstro1Mode = subDevice.PropertyList.FirstOrDefault(q => q.PgmName == "Astro DIM:Mode");
                    var openedAstro1Latitude = subDevice.PropertyList.FirstOrDefault(q => q.PgmName == "Astro DIM:Latitude");
                    var openedAstro1Longitude = subDevice.PropertyList.FirstOrDefault(q => q.PgmName == "Astro DIM:Longitude");
                    var openedAstro1TimeShift = subDevice.PropertyList.FirstOrDefault(q => q.PgmName == "Astro DIM:UTC Time Shift");
                    var openedAstro1StartupFadeTime = subDevice.PropertyList.FirstOrDefault(q => q.PgmName == "Astro DIM:Start-up Fade Time");
                    var openedAstro1AstroDIMFadeTime = subDevice.PropertyList.FirstOrDefault(q => q.PgmName == "Astro DIM:AstroDIM Fade Time");
                    var openedAstro1SwitchOFFFadeTime = subDevice.PropertyList.FirstOrDefault(q => q.PgmName == "Astro DIM:Switch OFF Fade Time");
                    var openedAstro1DimLevel1 = subDevice.PropertyList.FirstOrDefault(q => q.PgmName == "Astro DIM:Dim Level 1");
                    var openedAstro1DimDuration1 = subDevice.PropertyList.FirstOrDefault(q => q.PgmName == "Astro DIM:Dim Duration1");
                    var openedAstro1DimLevel2 = subDevice.PropertyList.FirstOrDefault(q => q.PgmName == "Astro DIM:Dim Level 2");
                    var openedAstro1DimDuration2 = subDevice.PropertyList.FirstOrDefault(q => q.PgmName == "Astro DIM:Dim Duration 2");
                    var openedAstro1DimLevel3 = subDevice.PropertyList.FirstOrDefault(q => q.PgmName == "Astro DIM:Dim Level 3");
                    var openedAstro1DimDuration3 = subDevice.PropertyList.FirstOrDefault(q => q.PgmName == "Astro DIM:Dim Duration 3");
                    var openedAstro1DimLevel4 = subDevice.PropertyList.FirstOrDefault(q => q.PgmName == "Astro DIM:Dim Level 4");
                    var openedAstro1NominalLevel = subDevice.PropertyList.FirstOrDefault(x => x.PgmName == "Astro DIM:Nominal Level");
                    var openedAstro1StartTime = subDevice.PropertyList.FirstOrDefault(x => x.PgmName == "Astro DIM:Dim Start Time");
                    // OpMode carries no "Astro DIM:" prefix, unlike the other old properties.
                    var openedAstro1OpMode = subDevice.PropertyList.FirstOrDefault(x => x.PgmName == "OpMode");
                    if (openedAstro1Mode != null && deviceTimingReferenceMode != null)
                    {
                        // The timing reference is inverted: an old mode of "1" becomes "0", and
                        // any other value, including a missing or empty one, becomes "1".
                        if (openedAstro1Mode.Format.Scale.SetValue == "1")
                        {
                            deviceTimingReferenceMode.Format.Scale.SetValue = "0";
                        }
                        else
                        {
                            deviceTimingReferenceMode.Format.Scale.SetValue = "1";
                        }
                    }

                    // Unlike the other blocks, this one checks only the source property.
                    // deviceEnable is written without a null check, so the target must have
                    // "Astro-1:Control-AstroEnable" whenever OpMode exists. sdmpc, pdmpc and mdmpc
                    // must also be non-null.
                    if (openedAstro1OpMode != null)
                    {
                        // The old enum value is matched against the keys of
                        // OldDimminModeWithValues. When nothing matches, Find yields a default
                        // pair whose Value is null, and the else branch below resets everything to
                        // "0".
                        var olddimmingmodestring = ConstantValues.Instance.OldDimminModeWithValues.Find(x => x.Key == openedAstro1OpMode.Format.Enum.SetValue);
                        if (olddimmingmodestring.Value != null)
                        {
                            // The mode name found in the first table must also appear as a Value
                            // in Astro1DimmingModesCollection. Otherwise olddimmingstring.Value is
                            // null and the Equals call below throws.
                            var olddimmingstring = ConstantValues.Instance.Astro1DimmingModesCollection.Find(x => x.Value == olddimmingmodestring.Value);
                            // Names are compared ignoring case. A name that matches none of the
                            // branches leaves all four properties unchanged.
                            if (olddimmingstring.Value.Equals("DALI", StringComparison.OrdinalIgnoreCase))
                            {
                                deviceEnable.Format.Scale.SetValue = "0";
                                sdmpc.Format.Scale.SetValue = "0";
                                pdmpc.Format.Scale.SetValue = "0";
                                mdmpc.Format.Scale.SetValue = "0";
                            }
                            else if (olddimmingstring.Value.Equals("StepDIM/AstroDIM/DALI (wiring selection)", StringComparison.OrdinalIgnoreCase))
                            {
                                // Wiring selection sets enable = 1 and StepDIM MPC = 1; presence
                                // and mains MPCs stay 0.
                                deviceEnable.Format.Scale.SetValue = "1";
                                sdmpc.Format.Scale.SetValue = "1";
                                pdmpc.Format.Scale.SetValue = "0";
                                mdmpc.Format.Scale.SetValue = "0";
                            }
                            else if (olddimmingstring.Value.Equals("AstroDIM - PD (DALI)", StringComparison.OrdinalIgnoreCase))
                            {
                                // AstroDIM with presence detection sets enable = 1 and the
                                // presence MPC to 1; step and mains stay 0.
                                deviceEnable.Format.Scale.SetValue = "1";
                                sdmpc.Format.Scale.SetValue = "0";
                                pdmpc.Format.Scale.SetValue = "1";
                                mdmpc.Format.Scale.SetValue = "0";
                            }
                            else if (olddimmingstring.Value.Equals("AstroDIM (DALI)", StringComparison.OrdinalIgnoreCase))
                            {
                                // Plain AstroDIM only sets enable to 1. All three MPCs are 0.
                                deviceEnable.Format.Scale.SetValue = "1";
                                sdmpc.Format.Scale.SetValue = "0";
                                pdmpc.Format.Scale.SetValue = "0";
                                mdmpc.Format.Scale.SetValue = "0";
                            }
                            else if (olddimmingstring.Value.Equals("StepDIM (DALI)", StringComparison.OrdinalIgnoreCase))
                            {
                                // StepDIM turns astro off and selects StepDIM MPC value 1.
                                deviceEnable.Format.Scale.SetValue = "0";
                                sdmpc.Format.Scale.SetValue = "1";
                                pdmpc.Format.Scale.SetValue = "0";
                                mdmpc.Format.Scale.SetValue = "0";
                            }
                            else if (olddimmingstring.Value.Equals("StepDIM inverse (DALI)", StringComparison.OrdinalIgnoreCase))
                            {
                                // The inverse variant is told apart from plain StepDIM only by
                                // StepDIM MPC value 2.
                                deviceEnable.Format.Scale.SetValue = "0";
                                sdmpc.Format.Scale.SetValue = "2";
                                pdmpc.Format.Scale.SetValue = "0";
                                mdmpc.Format.Scale.SetValue = "0";
                            }
                            else if (olddimmingstring.Value.Equals("StepDIM inverse , Autodetect (DALI)", StringComparison.OrdinalIgnoreCase))
                            {
                                // Inverse with autodetect uses StepDIM MPC value 3. Each StepDIM
                                // variant maps to a distinct value: 1, 2 or 3.
                                deviceEnable.Format.Scale.SetValue = "0";
                                sdmpc.Format.Scale.SetValue = "3";
                                pdmpc.Format.Scale.SetValue = "0";
                                mdmpc.Format.Scale.SetValue = "0";
                            }
                            else if (olddimmingstring.Value.Equals("MainsDIM (DALI)", StringComparison.OrdinalIgnoreCase))
                            {
                                // MainsDIM turns astro off and sets only the mains MPC to 1.
                                deviceEnable.Format.Scale.SetValue = "0";
                                sdmpc.Format.Scale.SetValue = "0";
                                pdmpc.Format.Scale.SetValue = "0";
                                mdmpc.Format.Scale.SetValue = "1";
                            }
                        }
                        else
                        {
                            // An OpMode value that is not in the old-mode table turns astro and
                            // all three MPCs off.
                            deviceEnable.Format.Scale.SetValue = "0";
                            sdmpc.Format.Scale.SetValue = "0";
                            pdmpc.Format.Scale.SetValue = "0";
                            mdmpc.Format.Scale.SetValue = "0";
                        }
                    }

                    // The old maximum is parsed but does not affect the result. Only the set value
                    // decides what is written.
                    if (openedAstro1Latitude != null && deviceLatitude != null)
                    {
                        string olddimlat = openedAstro1Latitude.Format.Scale.Max;
                        string newdimlat = openedAstro1Latitude.Format.Scale.SetValue;

                        int oldastfmax;
                        int.TryParse(olddimlat, out oldastfmax);
                        int newastfset;
                        int.TryParse(newdimlat, out newastfset);
                        // Values above 1440 are taken as negative numbers stored in 16 bits. They
                        // are converted by subtracting 65536, so 65000 becomes -536. A set value
                        // that fails to parse leaves the int at 0, so the raw string is copied
                        // unchanged.
                        if (newastfset > 1440)
                        {
                            int minlat = newastfset - 65536;
                            deviceLatitude.Format.Scale.SetValue = minlat.ToString();
                        }
                        else
                        {
                            deviceLatitude.Format.Scale.SetValue = openedAstro1Latitude.Format.Scale.SetValue;
                        }
                    }

                    // Longitude uses the same 16-bit sign correction as latitude, with the same
                    // 1440 threshold.
                    if (openedAstro1Longitude != null && deviceLongitude != null)
                    {
                        string olddimlon = openedAstro1Longitude.Format.Scale.Max;
                        string newdimlon = openedAstro1Longitude.Format.Scale.SetValue;

                        int oldastfmax;
                        int.TryParse(olddimlon, out oldastfmax);
                        int newastfset;
                        int.TryParse(newdimlon, out newastfset);
                        if (newastfset > 1440)
                        {
                            int minlat = newastfset - 65536;
                            deviceLongitude.Format.Scale.SetValue = minlat.ToString();
                        }
                        else
                        {
                            deviceLongitude.Format.Scale.SetValue = openedAstro1Longitude.Format.Scale.SetValue;
                        }
                    }

                    // The old shift is multiplied by 4 to give the new unit, so "2" becomes "8"
                    // and "-1.5" becomes "-6". Text that does not parse is written as "0".
                    if (openedAstro1TimeShift != null && deviceUTCTimeShift != null)
                    {
                        double intvalue;
                        double.TryParse(openedAstro1TimeShift.Format.Scale.SetValue, out intvalue);
                        deviceUTCTimeShift.Format.Scale.SetValue = (intvalue * 4).ToString();
                    }

                    if (openedAstro1StartupFadeTime != null && device3StartupFadeTime != null)
                    {
                        // The old set value is matched against the mapping's keys as text, so it
                        // must equal Key.ToString() exactly, for example "3" and not "03".
                        var switchonfadetimes = ConstantValues.Instance.SwitchOnFadeTimesUpgradeMapping.FirstOrDefault(x => x.Key.ToString() == openedAstro1StartupFadeTime.Format.Scale.SetValue);
                        decimal deviceswitchofffactor = device3StartupFadeTime.Format.Scale.Multiplier;
                        // The mapped value is divided by the target's Multiplier to give the raw
                        // stored value. For example, a mapped 2 with a multiplier of 0.5 is
                        // written as "4". A zero Multiplier throws DivideByZeroException.
                        decimal switchonfinalvalue = switchonfadetimes.Value / deviceswitchofffactor;
                        device3StartupFadeTime.Format.Scale.SetValue = switchonfinalvalue.ToString();
                    }

                    if (openedAstro1AstroDIMFadeTime != null && deviceAstroDimFadeTime != null)
                    {
                        // The AstroDIM fade time uses its own table but the same text-key match
                        // and the same division by the target Multiplier as the start-up fade.
                        var astrotimes = ConstantValues.Instance.AstroDimRangeValuesforUpgrade.FirstOrDefault(x => x.Key.ToString() == openedAstro1AstroDIMFadeTime.Format.Scale.SetValue);
                        decimal deviceAstrotimesfactor = deviceAstroDimFadeTime.Format.Scale.Multiplier;
                        decimal deviceAstrononfinalvalue = astrotimes.Value / deviceAstrotimesfactor;
                        deviceAstroDimFadeTime.Format.Scale.SetValue = deviceAstrononfinalvalue.ToString();
                    }

                    if (openedAstro1SwitchOFFFadeTime != null && deviceSwitchOffFadeTime != null)
                    {
                        var switchofffadetimes = ConstantValues.Instance.AstroDimSwitchOffRangeValuesForUpgrade.FirstOrDefault(x => x.Key.ToString() == openedAstro1SwitchOFFFadeTime.Format.Scale.SetValue);
                        // An old mode of "0" forces the switch-off fade to "255", whatever the
                        // table gives.
                        if (openedAstro1Mode != null && openedAstro1Mode.Format.Scale.SetValue == "0")
                        {
                            deviceSwitchOffFadeTime.Format.Scale.SetValue = "255";
                            deviceSwitchOffFadeTime.Format.Scale.SetValue = "255";
                        }
                        else
                        {
                            // The quotient is computed before the 255 test, so a zero Multiplier
                            // throws even when the mapped value is 255.
                            decimal deviceswitchofffactor = deviceSwitchOffFadeTime.Format.Scale.Multiplier;
                            decimal switchofffinalvalue = switchofffadetimes.Value / deviceswitchofffactor;
                            // A mapped 255 is written as "255" without dividing, so it keeps its
                            // raw meaning. The Default is also set to "255" in this case only.
                            // Other values are scaled, so 10 with a multiplier of 0.5 becomes
                            // "20".
                            if (switchofffadetimes.Value == 255)
                            {
                                deviceSwitchOffFadeTime.Format.Scale.Default = "255";
                                deviceSwitchOffFadeTime.Format.Scale.SetValue = "255";
                            }
                            else
                            {
                                deviceSwitchOffFadeTime.Format.Scale.SetValue = switchofffinalvalue.ToString();
                            }
                        }
                    }

                    // Dim levels and durations are copied as raw strings, with no scaling or range
                    // check. The old and new properties must use the same units.
                    if (openedAstro1DimLevel1 != null && device3DimLevel1 != null)
                    {
                        device3DimLevel1.Format.Scale.SetValue = openedAstro1DimLevel1.Format.Scale.SetValue;
                    }

                    if (openedAstro1DimDuration1 != null && device3DimDuration1 != null)
                    {
                        device3DimDuration1.Format.Scale.SetValue = openedAstro1DimDuration1.Format.Scale.SetValue;
                    }

                    if (openedAstro1DimLevel2 != null && device3DimLevel2 != null)
                    {
                        device3DimLevel2.Format.Scale.SetValue = openedAstro1DimLevel2.Format.Scale.SetValue;
                    }

                    if (openedAstro1DimDuration2 != null && device3DimDuration2 != null)
                    {
                        device3DimDuration2.Format.Scale.SetValue = openedAstro1DimDuration2.Format.Scale.SetValue;
                    }

                    if (openedAstro1DimLevel3 != null && device3DimLevel3 != null)
                    {
                        device3DimLevel3.Format.Scale.SetValue = openedAstro1DimLevel3.Format.Scale.SetValue;
                    }

                    if (openedAstro1DimDuration3 != null && device3DimDuration3 != null)
                    {
                        device3DimDuration3.Format.Scale.SetValue = openedAstro1DimDuration3.Format.Scale.SetValue;
                    }

                    if (openedAstro1DimLevel4 != null && device3DimLevel4 != null)
                    {
                        device3DimLevel4.Format.Scale.SetValue = openedAstro1DimLevel4.Format.Scale.SetValue;
                    }

                    // The nominal level is also copied verbatim.
                    if (openedAstro1NominalLevel != null && device3NominalLevel != null)
                    {
                        device3NominalLevel.Format.Scale.SetValue = openedAstro1NominalLevel.Format.Scale.SetValue;
                    }

                    // The dim start time is copied as the stored string, with no conversion
                    // between the two formats.
                    if (openedAstro1StartTime != null && device3DimStartTime != null)
                    {
                        device3DimStartTime.Format.Scale.SetValue = openedAstro1StartTime.Format.Scale.SetValue;
                    }
                }
            }
        }
    }
}
