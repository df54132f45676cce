/*
 * Carries settings from a device description loaded from an older configuration file into the
 * description of the current device version. Each routine takes the old description and a new
 * target (a whole description or one subdevice), looks up properties by their PgmName strings, and
 * writes translated values into the target's Format.Scale.SetValue. Old values are read and never
 * changed, except in UpgradeConfigurationFileWithOperatingModes, which edits the old description
 * in place. Values are handled as strings throughout and are parsed with Convert.ToInt32 only
 * where a numeric comparison or conversion is needed.
 */
using Syrovio.Tuner4TRONIC.Common;
using Syrovio.Tuner4TRONIC.DataModel;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Management;
using System.Windows;

namespace Syrovio.Tuner4TRONIC.BL
{
    [System.Diagnostics.CodeAnalysis.SuppressMessage("StyleCop.CSharp.MaintainabilityRules", "*")]
    public partial class UpgradeConfigFile
    {
        #region Private Method 
        /// <summary>
        /// Copies DALI timing, level and dimming-curve settings from the old description into the
        /// new one. Nothing happens unless the new description has DaliProperties. The old
        /// description's DaliProperties is dereferenced without a check, so it must be present.
        /// Each setting is written only when both the old and the new property are found by name;
        /// otherwise the new property keeps its current value.
        /// </summary>
        private void UpgradeDaliSettings(ECGDescription oldEcgDescriptions, ECGDescription toBeUpgradeEcgSubdevices)
        {
            if (toBeUpgradeEcgSubdevices.DaliProperties != null)
            {
                // New-side properties are looked up in PropertyList by plain names, while old-side
                // ones come from DaliPropertyList with a "DS:" prefix. Where a name appears more
                // than once, FirstOrDefault takes the first match.
                var toFadeTimeProperty = toBeUpgradeEcgSubdevices.DaliProperties.PropertyList.Where(x => x.PgmName is "FadeTime").FirstOrDefault();
                var toFadeRateProperty = toBeUpgradeEcgSubdevices.DaliProperties.PropertyList.Where(x => x.PgmName is "FadeRate").FirstOrDefault();
                var toMinlevelProperty = toBeUpgradeEcgSubdevices.DaliProperties.PropertyList.Where(x => x.PgmName is "MinLevel").FirstOrDefault();
                var toMaxLevelProperty = toBeUpgradeEcgSubdevices.DaliProperties.PropertyList.Where(x => x.PgmName is "MaxLevel").FirstOrDefault();
                var toPowerOnLevelProperty = toBeUpgradeEcgSubdevices.DaliProperties.PropertyList.Where(x => x.PgmName is "PowerOnLevel").FirstOrDefault();
                var toSystemFailureLevelProperty = toBeUpgradeEcgSubdevices.DaliProperties.PropertyList.Where(x => x.PgmName is "SystemFailureLevel").FirstOrDefault();
                var toFastFadeTimeProperty = toBeUpgradeEcgSubdevices.DaliProperties.PropertyList.Where(x => x.PgmName is "FastFadeTime").FirstOrDefault();
                var toDimmingCurve = toBeUpgradeEcgSubdevices.DaliProperties.PropertyList.Where(x => x.PgmName is "DimmingCurve").FirstOrDefault();

                var openedFastFadeTime = oldEcgDescriptions.DaliProperties.DaliPropertyList.Where(x => x.PgmName is "DS:FastFadeTime").FirstOrDefault();
                var openedFadeTime = oldEcgDescriptions.DaliProperties.DaliPropertyList.Where(x => x.PgmName is "DS:FadeTime").FirstOrDefault();
                var openedFadeRate = oldEcgDescriptions.DaliProperties.DaliPropertyList.Where(x => x.PgmName is "DS:FastRate").FirstOrDefault();
                var openedMaxLevel = oldEcgDescriptions.DaliProperties.DaliPropertyList.Where(x => x.PgmName is "DS:MaxLevel").FirstOrDefault();
                var openedPowerOnLevel = oldEcgDescriptions.DaliProperties.DaliPropertyList.Where(x => x.PgmName is "DS:PowerOnLevel").FirstOrDefault();
                var openedSystemFailureLevel = oldEcgDescriptions.DaliProperties.DaliPropertyList.Where(x => x.PgmName is "DS:SytemFailureLevel").FirstOrDefault();
                var openedDimmingCurve = oldEcgDescriptions.DaliProperties.DaliPropertyList.Where(x => x.PgmName is "DS:DimmingCurve").FirstOrDefault();

                // The dimming curve value is inverted rather than copied: an old "0" becomes "1",
                // and any other old value, such as "1", becomes "0".
                if (openedDimmingCurve != null && toDimmingCurve != null)
                {
                    if (openedDimmingCurve.Format.Scale.SetValue is "0")
                    {
                        toDimmingCurve.Format.Scale.SetValue = "1";
                    }
                    else
                    {
                        toDimmingCurve.Format.Scale.SetValue = "0";
                    }
                }

                // The fade time conversion runs only when the old file has a fast fade time. If
                // the new device also has a fast fade time, old fade time and fast fade time are
                // merged into the new pair. If it does not, only the fade time is mapped.
                if (openedFastFadeTime != null)
                {
                    if (toFastFadeTimeProperty != null)
                    {
                        if (openedFadeTime != null && toFadeTimeProperty != null)
                        {
                            // When both old values are zero, the new fade time and fast fade time
                            // both get the first entry of DSFastFadeTimeList.
                            if (openedFadeTime.Format.Scale.SetValue is "0" && Convert.ToInt32(openedFastFadeTime.Format.Scale.SetValue) is 0)
                            {
                                string value = ConstantValues.Instance.DSFastFadeTimeList[0].Value;
                                toFadeTimeProperty.Format.Scale.SetValue = value;
                                toFastFadeTimeProperty.Format.Scale.SetValue = value;
                            }
                            else if (Convert.ToInt32(openedFadeTime.Format.Scale.SetValue) > 0)
                            {
                                // An old fade time above zero is looked up by index among the
                                // entries with unit "s" in the list built from the new fast fade
                                // property's Default. That index becomes the new fade time, and
                                // the fast fade time is cleared to "0". For example, an old fade
                                // time "3" selects the "s" entry whose Index is 3.
                                int index = ConstantValues.Instance.GetFastFedeTime(toFastFadeTimeProperty.Format.Scale.Default).Where(x => x.Unit is "s" && x.Index.ToString() == openedFadeTime.Format.Scale.SetValue).FirstOrDefault().Index;
                                toFadeTimeProperty.Format.Scale.SetValue = index.ToString();
                                toFastFadeTimeProperty.Format.Scale.SetValue = "0";
                            }
                            else if (Convert.ToInt32(openedFadeTime.Format.Scale.SetValue) is 0)
                            {
                                // With an old fade time of zero, the old fast fade time is instead
                                // matched against the entries with unit "ms". The new fade time is
                                // set to "0", and the match's index goes to the new fast fade
                                // time.
                                int index = ConstantValues.Instance.GetFastFedeTime(toFastFadeTimeProperty.Format.Scale.Default).Where(x => x.Unit is "ms" && x.Index.ToString() == openedFastFadeTime.Format.Scale.SetValue).FirstOrDefault().Index;
                                toFadeTimeProperty.Format.Scale.SetValue = "0";
                                toFastFadeTimeProperty.Format.Scale.SetValue = index.ToString();
                            }
                        }
                    }
                    else if (openedFadeTime != null && toFadeTimeProperty != null)
                    {
                        // Without a new fast fade property, the new fade time is set to the key of
                        // the DSFadeTime entry whose key text equals the old fade time.
                        var properties = ConstantListValues.Instance.DSFadeTime().Find(x => x.Key.ToString() == openedFadeTime.Format.Scale.SetValue);
                        toFadeTimeProperty.Format.Scale.SetValue = properties.Key.ToString();
                    }
                }

                if (openedFadeRate != null && toFadeRateProperty != null)
                {
                    // The old fade rate is treated as a key into DSFadeRate, and the new property
                    // receives the matching entry's Value, not the key.
                    var fadeRateProperties = ConstantValues.Instance.DSFadeRate().Find(x => x.Key.ToString() == openedFadeRate.Format.Scale.SetValue);
                    toFadeRateProperty.Format.Scale.SetValue = fadeRateProperties.Value.ToString();
                }
                // Max level, power-on level and system failure level are copied verbatim as
                // strings, with no range conversion.
                if (openedMaxLevel != null && toMaxLevelProperty != null)
                {
                    toMaxLevelProperty.Format.Scale.SetValue = openedMaxLevel.Format.Scale.SetValue;
                }
                if (openedPowerOnLevel != null && toPowerOnLevelProperty != null)
                {
                    toPowerOnLevelProperty.Format.Scale.SetValue = openedPowerOnLevel.Format.Scale.SetValue;
                }
                if (openedSystemFailureLevel != null && toSystemFailureLevelProperty != null)
                {
                    toSystemFailureLevelProperty.Format.Scale.SetValue = openedSystemFailureLevel.Format.Scale.SetValue;
                }
            }
        }
        /// <summary>
        /// UpgradeConfigurationFileWithOperatingModes: Tuner version compatible to Freezed..
        /// <remarks>Note: No Need to call this method if Freezed we start to open</remarks>
        /// </summary>
        /// <param name="oldEcgDescriptions">Configuration file subdevice(opened)</param>
        /// <param name="toBeUpgradeEcgSubdevices">New Freezed version device subdevice to be upgrade</param>
        public void UpgradeConfigurationFileWithOperatingModes(ECGDescription oldEcgDescriptions, ECGDescription toBeUpgradeEcgSubdevices)
        {
            // Versions below 4 are raised to the new description's version before the check below.
            // So an old version 3 paired with a new version 4 gets operating modes, while an old
            // version 3 paired with version 5 ends at 5 and skips them.
            if (oldEcgDescriptions.Version < 4)
            {
                oldEcgDescriptions.Version = toBeUpgradeEcgSubdevices.Version;
            }
            if (toBeUpgradeEcgSubdevices.OperatingModes != null)
            {
                // The operating mode list is taken by reference from the new description, so both
                // descriptions share the same list object afterwards.
                if (oldEcgDescriptions.Version is 4)
                {
                    oldEcgDescriptions.OperatingModes = new OperatingModes();
                    oldEcgDescriptions.OperatingModes.OperatingModesList = new List<MPCMode>();
                    oldEcgDescriptions.OperatingModes.OperatingModesList = toBeUpgradeEcgSubdevices.OperatingModes.OperatingModesList;

                    // Only the settings of the first operating mode are used to find which
                    // properties the modes refer to.
                    List<MPCModeSetting> subdevicePropertiesReferred = toBeUpgradeEcgSubdevices.OperatingModes.OperatingModesList.Select(x => x.Settings).FirstOrDefault();

                    // Pairs every old subdevice with each of its properties and keeps the first
                    // subdevice owning a property whose PgmName equals a PropertyPgmName from
                    // those settings. Its Programming is reused so the modes follow the subdevice
                    // already programmed in the old file.
                    var subDevice = oldEcgDescriptions.SubDevices.SelectMany(subdevice => subdevice.PropertyList, (subdevice, mpcProperty) => new { subdevice, mpcProperty })
                    .Where(e => subdevicePropertiesReferred.Where(propertyPgmName => propertyPgmName.PropertyPgmName == e.mpcProperty.PgmName).FirstOrDefault() != null).Select(propertyPgmName => propertyPgmName.subdevice).FirstOrDefault();

                    if (subDevice != null)
                    {
                        oldEcgDescriptions.OperatingModes.Programming = subDevice.Programming;
                    }
                    else
                    {
                        // No old subdevice holds a referenced property, so the new description's
                        // Programming is used.
                        oldEcgDescriptions.OperatingModes.Programming = toBeUpgradeEcgSubdevices.OperatingModes.Programming;
                    }
                }
            }
        }
        #region "EOL-0, Emergency-0, Info-0 Upgradation"
        /// <summary>
        /// Fills the three Emergency-0 properties of the given new subdevice from any old subdevice
        /// named "Emergency". First throws if one of the three properties is missing, so the
        /// subdevice must contain all of them. If several old "Emergency" subdevices exist, each
        /// one overwrites the previous values, and the last one wins.
        /// </summary>
        private void UpgradeEmergency0SubDevice(ECGDescription oldEcgDescriptions, SubDevice item)
        {
            var upgradedECGConfigLock = item.PropertyList.Where(x => x.PgmName is "Emergency-0:ConfigLock-DaliParamLock").First();
            var upgradedDCLightLevelLock = item.PropertyList.Where(x => x.PgmName is "Emergency-0:ConfigLock-DCLightLevelLock").First();
            var upgradedDCLightLevel = item.PropertyList.Where(x => x.PgmName is "Emergency-0:DCLightLevel").First();
            foreach (var memberItem in oldEcgDescriptions.SubDevices)
            {
                if (memberItem.PgmName is "Emergency")
                {
                    var openedEmergencyDaliLevel = memberItem.PropertyList.Where(x => x.PgmName is "Emergency:Dalilevel").FirstOrDefault();
                    var openedEmergencyConfigLock = memberItem.PropertyList.Where(x => x.PgmName is "Emergency:ConfigLock").FirstOrDefault();
                    var openedEmergencyMode = memberItem.PropertyList.Where(x => x.PgmName is "Emergency:EmergencyMode").FirstOrDefault();
                    if (openedEmergencyDaliLevel != null && openedEmergencyMode != null)
                    {
                        // An emergency mode of "0" sets the DC light level to "255"; any other
                        // mode copies the old DALI level unchanged.
                        if (openedEmergencyMode.Format.Scale.SetValue is "0")
                        {
                            upgradedDCLightLevel.Format.Scale.SetValue = "255";
                        }
                        else
                        {
                            upgradedDCLightLevel.Format.Scale.SetValue = openedEmergencyDaliLevel.Format.Scale.SetValue;
                        }
                    }
                    if (openedEmergencyConfigLock != null && upgradedECGConfigLock != null && upgradedDCLightLevelLock != null)
                    {
                        // The old lock value acts as two flags, where 2 sets the parameter lock
                        // and 4 sets the DC light level lock. So "6" locks both, and "4" locks
                        // only the light level. Any unlisted value, including odd numbers, clears
                        // both locks.
                        switch (openedEmergencyConfigLock.Format.Scale.SetValue)
                        {
                            // Note: Based on identified values written from UI to tft memory
                            case "0":
                                {
                                    upgradedECGConfigLock.Format.Scale.SetValue = "0";
                                    upgradedDCLightLevelLock.Format.Scale.SetValue = "0";
                                    break;
                                }

                            case "2":
                                {
                                    upgradedECGConfigLock.Format.Scale.SetValue = "1";
                                    upgradedDCLightLevelLock.Format.Scale.SetValue = "0";
                                    break;
                                }

                            case "4":
                                {
                                    upgradedECGConfigLock.Format.Scale.SetValue = "0";
                                    upgradedDCLightLevelLock.Format.Scale.SetValue = "1";
                                    break;
                                }

                            case "6":
                                {
                                    upgradedECGConfigLock.Format.Scale.SetValue = "1";
                                    upgradedDCLightLevelLock.Format.Scale.SetValue = "1";
                                    break;
                                }

                            default:
                                {
                                    upgradedECGConfigLock.Format.Scale.SetValue = "0";
                                    upgradedDCLightLevelLock.Format.Scale.SetValue = "0";
                                    break;
                                }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Copies EOL enable and EOL time unchanged from any old subdevice named "EOL" into the
        /// EOL-0 subdevice, with the last match winning. First requires both new properties to
        /// exist; each old property is copied only if found.
        /// </summary>
        private void UpgradeEOL0SubDevice(ECGDescription oldEcgDescriptions, SubDevice item)
        {
            var upgradedEOLEnable = item.PropertyList.Where(x => x.PgmName is "EOL-0:Command-EOLEnable").First();
            var upgradedEOLTime = item.PropertyList.Where(x => x.PgmName is "EOL-0:EOLTime").First();
            foreach (var memberItem in oldEcgDescriptions.SubDevices)
            {
                if (memberItem.PgmName is "EOL")
                {
                    var openedEOLEnable = memberItem.PropertyList.Where(x => x.PgmName is "EOL:Command/Enable").FirstOrDefault();
                    var openedEOLTime = memberItem.PropertyList.Where(x => x.PgmName is "EOL:EOLtime").FirstOrDefault();
                    if (openedEOLEnable != null && upgradedEOLEnable != null)
                    {
                        upgradedEOLEnable.Format.Scale.SetValue = openedEOLEnable.Format.Scale.SetValue;
                    }
                    if (openedEOLTime != null && upgradedEOLTime != null)
                    {
                        upgradedEOLTime.Format.Scale.SetValue = openedEOLTime.Format.Scale.SetValue;
                    }
                }
            }
        }
        /// <summary>
        /// Converts the lamp operation counter from the old "Info Page" subdevice for the Info-0
        /// subdevice; unlike the other two, a missing new property is tolerated.
        /// </summary>
        private void UpgradeInfo0SubDevice(ECGDescription oldEcgDescriptions, SubDevice item)
        {
            // "Info-0:LampOperationCounter"
            var upgradedInfo0LampOperationCounter = item.PropertyList.Where(x => x.PgmName is "Info-0:LampOperationCounter").FirstOrDefault();
            foreach (var memberItem in oldEcgDescriptions.SubDevices)
            {
                if (memberItem.PgmName is "Info Page")
                {
                    var openedLampOperatingTime = memberItem.PropertyList.Where(x => x.PgmName is "LampOperationCounter").FirstOrDefault();
                    if (openedLampOperatingTime != null && upgradedInfo0LampOperationCounter != null)
                    {
                        // The old counter is parsed as an integer, passed through
                        // ConvertLOTKhToMin, and written back as text. A non-numeric old value
                        // makes Convert.ToInt32 throw.
                        int operatingTime = ConstantValues.Instance.ConvertLOTKhToMin(Convert.ToInt32(openedLampOperatingTime.Format.Scale.SetValue));
                        upgradedInfo0LampOperationCounter.Format.Scale.SetValue = operatingTime.ToString();
                    }
                }
            }
        }
        #endregion

        #endregion
    }
}
