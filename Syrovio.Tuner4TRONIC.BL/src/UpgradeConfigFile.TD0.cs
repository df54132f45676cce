/*
 * Carries the TouchDim settings of an old ECG description over to the TDiCorridor-0 properties of
 * one sub device in the description being upgraded. UpgradeTD0SubDevice first looks up each target
 * property on the new sub device, plus MinLevel on the new description's DALI properties. It then
 * walks the old description's sub devices and, for each one named TouchDim, looks up the matching
 * source properties and writes their SetValue strings into the targets. Most values are copied
 * verbatim. The two operative flags are mapped onto TDOperate and CFOperate, the frequency is cut
 * down to its digits, and three time values are clamped to the target scale's Min and Max. Any
 * pair where either side is missing is skipped, so that target keeps its current value.
 */
namespace Syrovio.Tuner4TRONIC.BL
{
    using System;
    using System.Data;
    using System.Linq;
    using System.Windows;
    using DataModel;
    using System.Text.RegularExpressions;
    using System.Diagnostics.CodeAnalysis;

    /// <summary>
    /// To upgrade config file.
    /// </summary>
    public partial class UpgradeConfigFile
    {
            /// <summary>
            /// Changes properties of item and of toBeUpgradeEcgSubdevices.DaliProperties in place
            /// and returns nothing; oldEcgDescriptions is only read. The targets are resolved once
            /// here, before the loop, so a name absent from item's list yields null and that
            /// setting is simply not transferred.
            /// </summary>
            private void UpgradeTD0SubDevice(ECGDescription oldEcgDescriptions, ECGDescription toBeUpgradeEcgSubdevices, SubDevice item)
        {
            // Each lookup is an exact, case-sensitive match on PgmName, and FirstOrDefault returns
            // the first match or null, which the paired null checks below rely on. Each spelling
            // here must match the new description's names character for character, including
            // DoublPushEnable a few lines down.
            MPCProperty newTDCFEnable = item.PropertyList.Where(x => x.PgmName == "TDiCorridor-0:TDConfig-TDCFEnable").FirstOrDefault();
            MPCProperty newTDOperate = item.PropertyList.Where(x => x.PgmName == "TDiCorridor-0:TDControl-TDOperate").FirstOrDefault();
            MPCProperty newCFOperate = item.PropertyList.Where(x => x.PgmName == "TDiCorridor-0:TDControl-CFOperate").FirstOrDefault();
            // Unlike the other targets, this name has no TDiCorridor-0 prefix, so it is looked up
            // under its bare name in item's property list.
            MPCProperty newMainsFrequency = item.PropertyList.Where(x => x.PgmName == "MainsFrequency").FirstOrDefault();
            MPCProperty newTDConfigShortPush = item.PropertyList.Where(x => x.PgmName == "TDiCorridor-0:TDConfig-ShortPushEnable").FirstOrDefault(); //TDConfigShortPush
            MPCProperty newTDConfigDoublePush = item.PropertyList.Where(x => x.PgmName == "TDiCorridor-0:TDConfig-DoublPushEnable").FirstOrDefault();//TDConfigDoublePush
            MPCProperty newTDConfigLongPush = item.PropertyList.Where(x => x.PgmName == "TDiCorridor-0:TDConfig-LongPushEnable").FirstOrDefault();//TDConfigLongPush
            MPCProperty newTDPowerOnLevel = item.PropertyList.Where(x => x.PgmName == "TDiCorridor-0:TDPowerOnLevel").FirstOrDefault();//TDPowerOnLevel
            MPCProperty newFadeUpTime = item.PropertyList.Where(x => x.PgmName == "TDiCorridor-0:FadeUpTime").FirstOrDefault();//FadeUpTime
            MPCProperty newTDSwitchOnLevel = item.PropertyList.Where(x => x.PgmName == "TDiCorridor-0:TDSwitchOnLevel").FirstOrDefault();//TDSwitchOnLevel
            MPCProperty newPSTimeout = item.PropertyList.Where(x => x.PgmName == "TDiCorridor-0:PSTimeout").FirstOrDefault();//PSTimeout
            MPCProperty newFadeDownTime = item.PropertyList.Where(x => x.PgmName == "TDiCorridor-0:FadeDownTime").FirstOrDefault();//FadeDownTime
            // MinLevel is read from the DALI property list of the whole new description rather
            // than from item, so the write near the end of the loop changes a value shared by the
            // description, not one owned by this sub device.
            MPCProperty newDaliMinLevel = toBeUpgradeEcgSubdevices.DaliProperties.PropertyList.Where(x => x.PgmName == "MinLevel").FirstOrDefault();  //  MinLevel
            MPCProperty newTDStandByTime = item.PropertyList.Where(x => x.PgmName == "TDiCorridor-0:TDStandByTime").FirstOrDefault();//TDStandByTime
            MPCProperty newTDConfigPSEnabled = item.PropertyList.Where(x => x.PgmName == "TDiCorridor-0:TDConfig-PSEnable").FirstOrDefault();//TDConfigPSEnabled
            MPCProperty newTDConfigLSEnabled = item.PropertyList.Where(x => x.PgmName == "TDiCorridor-0:TDConfig-LSEnable").FirstOrDefault();//TDConfigLSEnabled
            MPCProperty newTDConfigAutoDisPSEnabled = item.PropertyList.Where(x => x.PgmName == "TDiCorridor-0:TDConfig-AutoDisPSEnable").FirstOrDefault();//TDConfigAutoDisPSEnabled
            MPCProperty newTDConfigHolidayEnabled = item.PropertyList.Where(x => x.PgmName == "TDiCorridor-0:TDConfig-HolidayEnable").FirstOrDefault();//TDConfigHolidayEnabled
            MPCProperty newLSRegulationTimeConst = item.PropertyList.Where(x => x.PgmName == "TDiCorridor-0:LSRegulationTimeConst").FirstOrDefault();//LSRegulationTimeConst
            MPCProperty newPDReEnableThreshold = item.PropertyList.Where(x => x.PgmName == "TDiCorridor-0:PDReEnableThreshold").FirstOrDefault();//PDReEnableThreshold
            MPCProperty newCFLevel0 = item.PropertyList.Where(x => x.PgmName == "TDiCorridor-0:CFLevel0").FirstOrDefault();//CFLevel0
            MPCProperty newCFLevel1 = item.PropertyList.Where(x => x.PgmName == "TDiCorridor-0:CFLevel1").FirstOrDefault();//CFLevel1
            MPCProperty newCFLevel2 = item.PropertyList.Where(x => x.PgmName == "TDiCorridor-0:CFLevel2").FirstOrDefault();//CFLevel2
            MPCProperty newCFHoldTime0 = item.PropertyList.Where(x => x.PgmName == "TDiCorridor-0:CFHoldTime0").FirstOrDefault();//CFHoldTime0
            MPCProperty newCFHoldTime1 = item.PropertyList.Where(x => x.PgmName == "TDiCorridor-0:CFHoldTime1").FirstOrDefault();//CFHoldTime1
            MPCProperty newCFHoldTime2 = item.PropertyList.Where(x => x.PgmName == "TDiCorridor-0:CFHoldTime2").FirstOrDefault();//CFHoldTime2
            MPCProperty newCFFadeTime2 = item.PropertyList.Where(x => x.PgmName == "TDiCorridor-0:CFFadeTime2").FirstOrDefault();//CFFadeTime2
            //The TouchDim settings of the old description are assigned to the upgraded TD0 sub device
            foreach (SubDevice item1 in oldEcgDescriptions.SubDevices)
            {
                // Only sub devices whose PgmName is exactly TouchDim supply values; if there are
                // none, nothing is written. If there are several, each is applied in turn to the
                // same targets, so for any property the last TouchDim sub device that has it
                // decides the result.
                if (item1.PgmName == "TouchDim")
                {
                    // Source names use the TouchDim: prefix and their own spellings, which differ
                    // from the target names (TDCFenable against TDCFEnable, the
                    // TDControl...Operative pair against TDOperate and CFOperate), so every pair
                    // is matched explicitly rather than by a naming rule.
                    MPCProperty tempTouchDim = item1.PropertyList.Where(q => q.PgmName == "TouchDim:TDCFenable").FirstOrDefault();
                    MPCProperty tempTDControlCFOperativetouchDim = item1.PropertyList.Where(q => q.PgmName == "TouchDim:TDControlCFOperative").FirstOrDefault();
                    MPCProperty tempTDControlTDOperativeTouchDim = item1.PropertyList.Where(q => q.PgmName == "TouchDim:TDControlTDOperative").FirstOrDefault();
                    MPCProperty tempTouchDimFrequency = item1.PropertyList.Where(x => x.PgmName == "TouchDim:Frequency").FirstOrDefault();
                    MPCProperty tempTouchDim_TDConfigShortPush = item1.PropertyList.Where(q => q.PgmName == "TouchDim:TDConfigShortPush").FirstOrDefault();
                    MPCProperty tempTouchDim_TDConfigDoublePush = item1.PropertyList.Where(q => q.PgmName == "TouchDim:TDConfigDoublePush").FirstOrDefault();
                    MPCProperty tempTouchDim_TDConfigLongPush = item1.PropertyList.Where(q => q.PgmName == "TouchDim:TDConfigLongPush").FirstOrDefault();
                    MPCProperty tempTouchDim_TDPowerOnLevel = item1.PropertyList.Where(x => x.PgmName == "TouchDim:TDPowerOnLevel").FirstOrDefault();//TDPowerOnLevel
                    MPCProperty tempTouchDim_FadeUpTime = item1.PropertyList.Where(q => q.PgmName == "TouchDim:FadeUpTime").FirstOrDefault();
                    MPCProperty tempTouchDim_TDSwitchOnLevel = item1.PropertyList.Where(q => q.PgmName == "TouchDim:TDSwitchOnLevel").FirstOrDefault();
                    MPCProperty tempTouchDim_PSTimeout = item1.PropertyList.Where(q => q.PgmName == "TouchDim:PSTimeout").FirstOrDefault();
                    MPCProperty tempTouchDim_FadeDownTime = item1.PropertyList.Where(x => x.PgmName == "TouchDim:FadeDownTime").FirstOrDefault();
                    MPCProperty tempTouchDim_TDStandByTime = item1.PropertyList.Where(q => q.PgmName == "TouchDim:TDStandByTime").FirstOrDefault();
                    MPCProperty tempTouchDim_TDConfigPSEnabled = item1.PropertyList.Where(x => x.PgmName == "TouchDim:TDConfigPSEnabled").FirstOrDefault();
                    MPCProperty tempTouchDim_TDConfigLSEnabled = item1.PropertyList.Where(x => x.PgmName == "TouchDim:TDConfigLSEnabled").FirstOrDefault();
                    MPCProperty tempTouchDim_TDConfigAutoDisPSEnabled = item1.PropertyList.Where(x => x.PgmName == "TouchDim:TDConfigAutoDisPSEnabled").FirstOrDefault();
                    MPCProperty tempTouchDim_TDConfigHolidayEnabled = item1.PropertyList.Where(x => x.PgmName == "TouchDim:TDConfigHolidayEnabled").FirstOrDefault(); //TDConfigHolidayEnabled
                    MPCProperty tempTouchDim_LSRegulationTimeConst = item1.PropertyList.Where(q => q.PgmName == "TouchDim:LSRegulationTimeConst").FirstOrDefault();
                    MPCProperty tempTouchDim_PDReEnableThreshold = item1.PropertyList.Where(x => x.PgmName == "TouchDim:PDReEnableThreshold").FirstOrDefault();
                    MPCProperty tempTouchDim_CFLevel0 = item1.PropertyList.Where(x => x.PgmName == "TouchDim:CFLevel0").FirstOrDefault();//CFLevel0
                    MPCProperty tempTouchDim_CFLevel1 = item1.PropertyList.Where(x => x.PgmName == "TouchDim:CFLevel1").FirstOrDefault();//CFLevel1
                    MPCProperty tempTouchDim_CFLevel2 = item1.PropertyList.Where(x => x.PgmName == "TouchDim:CFLevel2").FirstOrDefault();//CFLevel2
                    MPCProperty tempTouchDim_CFHoldTime0 = item1.PropertyList.Where(x => x.PgmName == "TouchDim:CFHoldTime0").FirstOrDefault();//CFHoldTime0
                    MPCProperty tempTouchDim_CFHoldTime1 = item1.PropertyList.Where(x => x.PgmName == "TouchDim:CFHoldTime1").FirstOrDefault();//CFHoldTime1
                    MPCProperty tempTouchDim_CFHoldTime2 = item1.PropertyList.Where(x => x.PgmName == "TouchDim:CFHoldTime2").FirstOrDefault();//CFHoldTime2
                    MPCProperty tempTouchDim_CFFadeTime2 = item1.PropertyList.Where(x => x.PgmName == "TouchDim:CFFadeTime2").FirstOrDefault();//CFFadeTime2
                    // The old DALI minimum level is taken from the old description's
                    // DaliPropertyList under a TouchDim-prefixed name, whereas the target was
                    // found in the new description's PropertyList under MinLevel.
                    MPCProperty tempTDDaliMinLevelISO = oldEcgDescriptions.DaliProperties.DaliPropertyList.Where(x => x.PgmName == "TouchDim:DaliMinLevel").FirstOrDefault();

                    // Plain copy of the SetValue string; no range or format check is made here.
                    if ((tempTouchDim != null) && (newTDCFEnable != null))
                    {
                        newTDCFEnable.Format.Scale.SetValue = tempTouchDim.Format.Scale.SetValue;
                    }

                        // All four properties must exist; if any one is missing, both TDOperate
                        // and CFOperate keep their current values.
                        if ((tempTDControlCFOperativetouchDim != null) && (tempTDControlTDOperativeTouchDim != null) && ((newTDOperate != null) && (newCFOperate != null)))
                    {
                        // The old pair (CFOperative, TDOperative) becomes (TDOperate, CFOperate)
                        // as follows: (0,0) gives (0,0), (0,1) gives (1,0), and (1,0) gives (1,1).
                        // Any other combination, such as (1,1) or a value other than "0" or "1",
                        // matches no branch and leaves both targets as they were.
                        if ((tempTDControlCFOperativetouchDim.Format.Scale.SetValue == "0") && (tempTDControlTDOperativeTouchDim.Format.Scale.SetValue == "0"))
                        {
                            newTDOperate.Format.Scale.SetValue = "0";
                            newCFOperate.Format.Scale.SetValue = "0";
                        }
                        else if ((tempTDControlCFOperativetouchDim.Format.Scale.SetValue == "0") && (tempTDControlTDOperativeTouchDim.Format.Scale.SetValue == "1"))
                        {
                            newTDOperate.Format.Scale.SetValue = "1";
                            newCFOperate.Format.Scale.SetValue = "0";
                        }
                        else if ((tempTDControlCFOperativetouchDim.Format.Scale.SetValue == "1") && (tempTDControlTDOperativeTouchDim.Format.Scale.SetValue == "0"))
                        {
                            // An old CF-operative setting sets both new flags to 1, not just
                            // CFOperate.
                            newTDOperate.Format.Scale.SetValue = "1";
                            newCFOperate.Format.Scale.SetValue = "1";
                        }
                    }
                    if ((tempTouchDimFrequency != null) && (newMainsFrequency != null))
                    {
                        // Regex.Match returns the first run of digits in the old string, so "50Hz"
                        // becomes "50" and "Freq 60 Hz" becomes "60"; any later digit runs are
                        // dropped. With no digits the match fails and its Value is empty, which is
                        // written as is. A null SetValue makes Regex.Match throw
                        // ArgumentNullException.
                        string frequencyValue = Regex.Match(tempTouchDimFrequency.Format.Scale.SetValue, @"\d+").Value;
                        newMainsFrequency.Format.Scale.SetValue = frequencyValue;
                    }
                    // The three push-enable flags are copied one to one; each target name is the
                    // old TDConfig...Push name with an Enable suffix.
                    if ((tempTouchDim_TDConfigShortPush != null) && (newTDConfigShortPush != null))
                    {
                        newTDConfigShortPush.Format.Scale.SetValue = tempTouchDim_TDConfigShortPush.Format.Scale.SetValue;
                    }
                    if ((tempTouchDim_TDConfigDoublePush != null) && (newTDConfigDoublePush != null))
                    {
                        newTDConfigDoublePush.Format.Scale.SetValue = tempTouchDim_TDConfigDoublePush.Format.Scale.SetValue;
                    }
                    if ((tempTouchDim_TDConfigLongPush != null) && (newTDConfigLongPush != null))
                    {
                        newTDConfigLongPush.Format.Scale.SetValue = tempTouchDim_TDConfigLongPush.Format.Scale.SetValue;
                    }
                    // The power-on level is copied without the range check applied to the fade
                    // times below.
                    if ((tempTouchDim_TDPowerOnLevel != null) && (newTDPowerOnLevel != null))
                    {
                        newTDPowerOnLevel.Format.Scale.SetValue = tempTouchDim_TDPowerOnLevel.Format.Scale.SetValue;
                    }

                    // Clamps the old fade-up time into the new scale's inclusive Min..Max range.
                    // Both sides are parsed with Convert.ToInt32, so each string must hold a whole
                    // number or a FormatException leaves this method; a null string parses as 0.
                    // Example: old "20" with Min "0" and Max "15" stores "15", while old "5"
                    // stores "5".
                    if ((tempTouchDim_FadeUpTime != null) && (newFadeUpTime != null))
                    {
                        if (Convert.ToInt32(tempTouchDim_FadeUpTime.Format.Scale.SetValue)
                            > Convert.ToInt32(newFadeUpTime.Format.Scale.Max))
                        {
                            // Stores the Max string itself rather than a reformatted number, so
                            // the text matches the scale's own limit exactly.
                            newFadeUpTime.Format.Scale.SetValue = newFadeUpTime.Format.Scale.Max;
                        }
                        else if (Convert.ToInt32(tempTouchDim_FadeUpTime.Format.Scale.SetValue)
                            < Convert.ToInt32(newFadeUpTime.Format.Scale.Min))
                        {
                            newFadeUpTime.Format.Scale.SetValue = newFadeUpTime.Format.Scale.Min;
                        }
                        else
                        {
                            // Within range, the old text is copied rather than the parsed int, so
                            // formatting such as leading zeros is preserved; "007" stays "007"
                            // even though it compared as 7.
                            newFadeUpTime.Format.Scale.SetValue = tempTouchDim_FadeUpTime.Format.Scale.SetValue;
                        }
                    }
                    // Switch-on level and standby timeout are copied verbatim, with no parsing.
                    if ((tempTouchDim_TDSwitchOnLevel != null) && (newTDSwitchOnLevel != null))
                    {
                        newTDSwitchOnLevel.Format.Scale.SetValue = tempTouchDim_TDSwitchOnLevel.Format.Scale.SetValue;
                    }
                    if ((tempTouchDim_PSTimeout != null) && (newPSTimeout != null))
                    {
                        newPSTimeout.Format.Scale.SetValue = tempTouchDim_PSTimeout.Format.Scale.SetValue;
                    }
                    // Same clamp as the fade-up time, against the fade-down target's own Min and
                    // Max, with the same Convert.ToInt32 parsing rules.
                    if ((tempTouchDim_FadeDownTime != null) && (newFadeDownTime != null))
                    {
                        if (Convert.ToInt32(tempTouchDim_FadeDownTime.Format.Scale.SetValue) > Convert.ToInt32(newFadeDownTime.Format.Scale.Max))
                        {
                            newFadeDownTime.Format.Scale.SetValue = newFadeDownTime.Format.Scale.Max;
                        }
                        else if (Convert.ToInt32(tempTouchDim_FadeDownTime.Format.Scale.SetValue) < Convert.ToInt32(newFadeDownTime.Format.Scale.Min))
                        {
                            newFadeDownTime.Format.Scale.SetValue = newFadeDownTime.Format.Scale.Min;
                        }
                        else
                        {
                            newFadeDownTime.Format.Scale.SetValue = tempTouchDim_FadeDownTime.Format.Scale.SetValue;
                        }
                    }
                    // Overwrites the description-wide MinLevel resolved before the loop. With
                    // several TouchDim sub devices, or with calls for several sub devices of one
                    // description, the last write wins.
                    if ((tempTDDaliMinLevelISO != null) && (newDaliMinLevel != null))
                    {
                        newDaliMinLevel.Format.Scale.SetValue = tempTDDaliMinLevelISO.Format.Scale.SetValue;
                    }
                    // The standby time and the following enable flags are copied verbatim whenever
                    // both source and target exist.
                    if ((tempTouchDim_TDStandByTime != null) && (newTDStandByTime != null))
                    {
                        newTDStandByTime.Format.Scale.SetValue = tempTouchDim_TDStandByTime.Format.Scale.SetValue;
                    }
                    if ((tempTouchDim_TDConfigPSEnabled != null) && (newTDConfigPSEnabled != null))
                    {
                        newTDConfigPSEnabled.Format.Scale.SetValue = tempTouchDim_TDConfigPSEnabled.Format.Scale.SetValue;
                    }
                    if ((tempTouchDim_TDConfigLSEnabled != null) && (newTDConfigLSEnabled != null))
                    {
                        newTDConfigLSEnabled.Format.Scale.SetValue = tempTouchDim_TDConfigLSEnabled.Format.Scale.SetValue;
                    }
                    if ((tempTouchDim_TDConfigAutoDisPSEnabled != null) && (newTDConfigAutoDisPSEnabled != null))
                    {
                        newTDConfigAutoDisPSEnabled.Format.Scale.SetValue = tempTouchDim_TDConfigAutoDisPSEnabled.Format.Scale.SetValue;
                    }
                    // Holiday enable flag, copied one to one like the other TDConfig flags.
                    if ((tempTouchDim_TDConfigHolidayEnabled != null) && (newTDConfigHolidayEnabled != null))
                    {
                        newTDConfigHolidayEnabled.Format.Scale.SetValue = tempTouchDim_TDConfigHolidayEnabled.Format.Scale.SetValue;
                    }
                    // The regulation time constant and the re-enable threshold are copied
                    // verbatim, without the Min/Max check used for fade times.
                    if ((tempTouchDim_LSRegulationTimeConst != null) && (newLSRegulationTimeConst != null))
                    {
                        newLSRegulationTimeConst.Format.Scale.SetValue = tempTouchDim_LSRegulationTimeConst.Format.Scale.SetValue;
                    }
                    if ((tempTouchDim_PDReEnableThreshold != null) && (newPDReEnableThreshold != null))
                    {
                        newPDReEnableThreshold.Format.Scale.SetValue = tempTouchDim_PDReEnableThreshold.Format.Scale.SetValue;
                    }
                    // Corridor levels and hold times pair up by index, CFLevel0/1/2 and
                    // CFHoldTime0/1/2 on both sides. Each is copied independently, so a missing
                    // index leaves only that one target unchanged.
                    if ((tempTouchDim_CFLevel0 != null) && (newCFLevel0 != null))
                    {
                        newCFLevel0.Format.Scale.SetValue = tempTouchDim_CFLevel0.Format.Scale.SetValue;
                    }
                    if ((tempTouchDim_CFLevel1 != null) && (newCFLevel1 != null))
                    {
                        newCFLevel1.Format.Scale.SetValue = tempTouchDim_CFLevel1.Format.Scale.SetValue;
                    }
                    if ((tempTouchDim_CFLevel2 != null) && (newCFLevel2 != null))
                    {
                        newCFLevel2.Format.Scale.SetValue = tempTouchDim_CFLevel2.Format.Scale.SetValue;
                    }
                    if ((tempTouchDim_CFHoldTime0 != null) && (newCFHoldTime0 != null))
                    {
                        newCFHoldTime0.Format.Scale.SetValue = tempTouchDim_CFHoldTime0.Format.Scale.SetValue;
                    }
                    if ((tempTouchDim_CFHoldTime1 != null) && (newCFHoldTime1 != null))
                    {
                        newCFHoldTime1.Format.Scale.SetValue = tempTouchDim_CFHoldTime1.Format.Scale.SetValue;
                    }
                    if ((tempTouchDim_CFHoldTime2 != null) && (newCFHoldTime2 != null))
                    {
                        newCFHoldTime2.Format.Scale.SetValue = tempTouchDim_CFHoldTime2.Format.Scale.SetValue;
                    }

                    // Only the third corridor fade time is transferred. Like the other fade times,
                    // it is clamped to the target's Min and Max; for example, old "100" with Max
                    // "60" stores "60".
                    if ((tempTouchDim_CFFadeTime2 != null) && (newCFFadeTime2 != null))
                    {
                        if (Convert.ToInt32(tempTouchDim_CFFadeTime2.Format.Scale.SetValue)
                            > Convert.ToInt32(newCFFadeTime2.Format.Scale.Max))
                        {
                            newCFFadeTime2.Format.Scale.SetValue = newCFFadeTime2.Format.Scale.Max;
                        }
                        else if (Convert.ToInt32(tempTouchDim_CFFadeTime2.Format.Scale.SetValue)
                            < Convert.ToInt32(newCFFadeTime2.Format.Scale.Min))
                        {
                            // Below the minimum, the Min string is stored; for example, old "0"
                            // with Min "1" becomes "1".
                            newCFFadeTime2.Format.Scale.SetValue = newCFFadeTime2.Format.Scale.Min;
                        }
                        else
                        {
                            newCFFadeTime2.Format.Scale.SetValue = tempTouchDim_CFFadeTime2.Format.Scale.SetValue;
                        }
                    }
                }
            }
        }
    }
}
