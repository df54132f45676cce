/*
 * Carries settings from an old ECG description into the sub-devices of a newly opened
 * configuration, with one method for each sub-device kind. Each method first looks up its target
 * properties on the new sub-device by PgmName. It then walks every old sub-device whose PgmName
 * matches the old kind and copies or converts the old Format.Scale.SetValue strings into the new
 * properties. Values are copied as strings, remapped through a fixed lock table, or translated
 * through tables in ConstantValues.Instance and divided by the new property's Multiplier. Any
 * property missing on either side is skipped, and the new value stays as it was.
 */
using System;
using System.Linq;
using Syrovio.Tuner4TRONIC.Common;
using Syrovio.Tuner4TRONIC.DataModel;
using System.Windows;
using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;
using Syrovio.Tuner4TRONIC;

namespace Syrovio.Tuner4TRONIC.BL
{
    public partial class UpgradeConfigFile
    {
        /// <summary>
        /// Upgrades the qti0 sub device.
        /// </summary>
        /// <param name="oldEcgDescriptions">The old ecg descriptions.</param>
        /// <param name="item">The item.</param>
        private void UpgradeQti0SubDevice(ECGDescription oldEcgDescriptions, SubDevice item)
        {
            // The new properties are found once, before the loop. FirstOrDefault yields the first
            // property with that name or null, and a null target makes the matching copy below be
            // skipped.
            var openedPropertyBurnInTime = item.PropertyList.Where(x => x.PgmName == "QTiConfig-0:BurnInTime").FirstOrDefault();
            var openedPropertyBurnInFunc = item.PropertyList.Where(x => x.PgmName == "QTiConfig-0:ConfigLock-BurnInFunc").FirstOrDefault();
            var openedPropertyEnergySaverLamps = item.PropertyList.Where(x => x.PgmName == "QTiConfig-0:ConfigLock-EnergySaverLamps").FirstOrDefault();
            var openedPropertyDClightLevelLock = item.PropertyList.Where(x => x.PgmName == "QTiConfig-0:ConfigLock-DCLightLevelLock").FirstOrDefault();
            var openedPropertyDaliParamLock = item.PropertyList.Where(x => x.PgmName == "QTiConfig-0:ConfigLock-DaliParamLock").FirstOrDefault();
            var openedPropertyDclightLevel = item.PropertyList.Where(x => x.PgmName == "QTiConfig-0:DCLightLevel").FirstOrDefault();


            // Every old sub-device named "QTi Config" is applied in turn, so if the old
            // description holds more than one, the later one's values overwrite the earlier ones.
            foreach (var oldItem in oldEcgDescriptions.SubDevices)
            {
                if (oldItem.PgmName == "QTi Config")
                {
                    // Whatever the variable names say, the three copies below send
                    // LampOperatingMode to ConfigLock-EnergySaverLamps, ActivateBurnin to
                    // ConfigLock-BurnInFunc, and Burnintime to BurnInTime.
                    var oldOpenedPropertyBurnInTime = oldItem.PropertyList.Where(q => q.PgmName == "QTi Config:LampOperatingMode").FirstOrDefault();
                    var oldOpenedPropertyEnergySaverLamps = oldItem.PropertyList.Where(q => q.PgmName == "QTi Config:ActivateBurnin").FirstOrDefault();
                    var oldOpenedPropertyBurnInFunc = oldItem.PropertyList.Where(q => q.PgmName == "Burnintime").FirstOrDefault();
                    var oldOpenedPropertyDClightLevelLock = oldItem.PropertyList.Where(q => q.PgmName == "Emergency:ConfigLock").FirstOrDefault();
                    var oldOpenedPropertyDaliParamLock = oldItem.PropertyList.Where(q => q.PgmName == "Emergency:EmergencyMode").FirstOrDefault();
                    var oldOpenedPropertyDClightLevel = oldItem.PropertyList.Where(q => q.PgmName == "Emergency:Dalilevel").FirstOrDefault();

                    // Each of these three copies replaces the new SetValue with the old string
                    // unchanged, with no conversion or range check.
                    if (oldOpenedPropertyBurnInTime != null && openedPropertyEnergySaverLamps != null)
                    {
                        openedPropertyEnergySaverLamps.Format.Scale.SetValue = oldOpenedPropertyBurnInTime.Format.Scale.SetValue;
                    }

                    if (oldOpenedPropertyEnergySaverLamps != null && openedPropertyBurnInFunc != null)
                    {
                        openedPropertyBurnInFunc.Format.Scale.SetValue = oldOpenedPropertyEnergySaverLamps.Format.Scale.SetValue;
                    }

                    if (oldOpenedPropertyBurnInFunc != null && openedPropertyBurnInTime != null)
                    {
                        openedPropertyBurnInTime.Format.Scale.SetValue = oldOpenedPropertyBurnInFunc.Format.Scale.SetValue;
                    }

                    // Both new lock flags are set from the single old Emergency:ConfigLock value,
                    // and only when that old value and both new targets exist.
                    if (oldOpenedPropertyDClightLevelLock != null && openedPropertyDaliParamLock != null && openedPropertyDClightLevelLock != null)
                    {
                        // The old value acts as two flags: "2" sets only DaliParamLock, "4" sets
                        // only DCLightLevelLock, "6" sets both to "1", and "0" clears both. For
                        // example, "4" yields DaliParamLock "0" and DCLightLevelLock "1".
                        switch (oldOpenedPropertyDClightLevelLock.Format.Scale.SetValue)
                        {
                            case "0":
                                openedPropertyDaliParamLock.Format.Scale.SetValue = "0";
                                openedPropertyDClightLevelLock.Format.Scale.SetValue = "0";
                                break;
                            case "2":
                                openedPropertyDaliParamLock.Format.Scale.SetValue = "1";
                                openedPropertyDClightLevelLock.Format.Scale.SetValue = "0";
                                break;
                            case "4":
                                openedPropertyDaliParamLock.Format.Scale.SetValue = "0";
                                openedPropertyDClightLevelLock.Format.Scale.SetValue = "1";
                                break;
                            case "6":
                                openedPropertyDaliParamLock.Format.Scale.SetValue = "1";
                                openedPropertyDClightLevelLock.Format.Scale.SetValue = "1";
                                break;
                            // Any other string, such as "1" or "8", clears both locks just as "0"
                            // does.
                            default:
                                openedPropertyDaliParamLock.Format.Scale.SetValue = "0";
                                openedPropertyDClightLevelLock.Format.Scale.SetValue = "0";
                                break;
                        }
                    }

                    // The old Emergency:Dalilevel must exist even on the branch that does not read
                    // it, so a missing old level leaves the new DCLightLevel unchanged.
                    if (oldOpenedPropertyDClightLevel != null && openedPropertyDclightLevel != null && oldOpenedPropertyDaliParamLock != null)
                    {
                        // An old EmergencyMode of "0" writes a fixed "255" whatever the old level
                        // is. Any other mode, for example "1", copies the old Dalilevel string as
                        // it is.
                        if (oldOpenedPropertyDaliParamLock.Format.Scale.SetValue == "0")
                        {
                            openedPropertyDclightLevel.Format.Scale.SetValue = "255";
                        }
                        else
                        {
                            openedPropertyDclightLevel.Format.Scale.SetValue = oldOpenedPropertyDClightLevel.Format.Scale.SetValue;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Upgrades the s d0 sub device.
        /// </summary>
        /// <param name="oldEcgDescriptions">The old ecg descriptions.</param>
        /// <param name="item">The item.</param>
        private void UpgradeSD0SubDevice(ECGDescription oldEcgDescriptions, SubDevice item)
        {
            // As in the QTi method, targets are looked up once on the new SD-0 sub-device and may
            // be null, which skips the matching conversion.
            var openedPropertySDLevel = item.PropertyList.Where(x => x.PgmName == "SD-0:SDLevel").FirstOrDefault();
            var openedPropertySDStartFadeTime = item.PropertyList.Where(x => x.PgmName == "SD-0:StartFadeTime").FirstOrDefault();
            var openedPropertySDEndFadeTime = item.PropertyList.Where(x => x.PgmName == "SD-0:EndFadeTime").FirstOrDefault();
            var openedPropertySDHoldTime = item.PropertyList.Where(x => x.PgmName == "SD-0:HoldTime").FirstOrDefault();
            var openedPropertySDNominallevel = item.PropertyList.Where(x => x.PgmName == "SD-0:Nominallevel").FirstOrDefault();
            var openedPropertySDStartupFadeTime = item.PropertyList.Where(x => x.PgmName == "SD-0:StartupFadeTime").FirstOrDefault();

            // Only old sub-devices named "SD" are read, and if there are several, the last one's
            // values win.
            foreach (var oldItem in oldEcgDescriptions.SubDevices)
            {
                if (oldItem.PgmName == "SD")
                {
                    var oldOpenedPropertySDLevel = oldItem.PropertyList.Where(q => q.PgmName == "SD:SDLevel").FirstOrDefault();
                    var oldOpenedPropertySDStartFadeTime = oldItem.PropertyList.Where(q => q.PgmName == "SD:SDStartFadeTime").FirstOrDefault();
                    var oldOpenedPropertySDEndFadeTime = oldItem.PropertyList.Where(q => q.PgmName == "SD:SDEndFadeTime").FirstOrDefault();
                    var oldOpenedPropertySDHoldTime = oldItem.PropertyList.Where(q => q.PgmName == "SD:SDHoldTime").FirstOrDefault();
                    var oldOpenedPropertySDNominallevel = oldItem.PropertyList.Where(q => q.PgmName == "SD:SDNominallevel").FirstOrDefault();
                    var oldOpenedPropertySDStartupFadeTime = oldItem.PropertyList.Where(q => q.PgmName == "SD:SDStartupFadeTime").FirstOrDefault();

                    // SDLevel and Nominallevel are copied as raw strings, while the two fade
                    // times, the hold time and the startup fade time are converted through lookup
                    // tables.
                    if (oldOpenedPropertySDLevel != null && openedPropertySDLevel != null)
                    {
                        openedPropertySDLevel.Format.Scale.SetValue = oldOpenedPropertySDLevel.Format.Scale.SetValue;
                    }

                    if (openedPropertySDStartFadeTime != null && oldOpenedPropertySDStartFadeTime != null)
                    {
                        // The old SetValue is matched against the Value side of the StartFadeTimes
                        // table, and that entry's Key is the quantity carried into the new
                        // property.
                        var timeEntry = ConstantValues.Instance.StartFadeTimes.Where(x => x.Value == oldOpenedPropertySDStartFadeTime.Format.Scale.SetValue).FirstOrDefault();
                        var multiplier = openedPropertySDStartFadeTime.Format.Scale.Multiplier;
                        // The Key is divided by the new property's Multiplier to express it in the
                        // new property's units. For example, a Key of 200 with a Multiplier of 10
                        // stores "20". The EndFadeTimes and HoldTimes steps below repeat this
                        // pattern with their own tables.
                        var newSetValue = timeEntry.Key / multiplier;

                        openedPropertySDStartFadeTime.Format.Scale.SetValue = newSetValue.ToString();
                    }

                    if (openedPropertySDEndFadeTime != null && oldOpenedPropertySDEndFadeTime != null)
                    {
                        var timeEntry = ConstantValues.Instance.EndFadeTimes.Where(x => x.Value == oldOpenedPropertySDEndFadeTime.Format.Scale.SetValue).FirstOrDefault();
                        var multiplier = openedPropertySDEndFadeTime.Format.Scale.Multiplier;
                        var newSetValue = timeEntry.Key / multiplier;

                        openedPropertySDEndFadeTime.Format.Scale.SetValue = newSetValue.ToString();
                    }

                    if (openedPropertySDHoldTime != null && oldOpenedPropertySDHoldTime != null)
                    {
                        var timeEntry = ConstantValues.Instance.HoldTimes.Where(x => x.Value == oldOpenedPropertySDHoldTime.Format.Scale.SetValue).FirstOrDefault();
                        var multiplier = openedPropertySDHoldTime.Format.Scale.Multiplier;
                        var newSetValue = timeEntry.Key / multiplier;

                        openedPropertySDHoldTime.Format.Scale.SetValue = newSetValue.ToString();
                    }

                    if (oldOpenedPropertySDNominallevel != null && openedPropertySDNominallevel != null)
                    {
                        openedPropertySDNominallevel.Format.Scale.SetValue = oldOpenedPropertySDNominallevel.Format.Scale.SetValue;
                    }

                    if (openedPropertySDStartupFadeTime != null && oldOpenedPropertySDStartupFadeTime != null)
                    {
                        // The startup fade time is looked up in SwitchOnFadeTimes, not in
                        // StartFadeTimes.
                        var timeEntry = ConstantValues.Instance.SwitchOnFadeTimes.Where(x => x.Value == oldOpenedPropertySDStartupFadeTime.Format.Scale.SetValue).FirstOrDefault();
                        var multiplier = openedPropertySDStartupFadeTime.Format.Scale.Multiplier;
                        // Unlike the three conversions above, the quotient is passed through
                        // Convert.ToInt32 before it is stored, so this SetValue is always written
                        // as a whole number.
                        var newSetValue = Convert.ToInt32(timeEntry.Key / multiplier);

                        openedPropertySDStartupFadeTime.Format.Scale.SetValue = newSetValue.ToString();
                    }
                }
            }
        }
    }
}
