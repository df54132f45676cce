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
            /// Copies the TouchDim settings of the old description onto the TD0 corridor sub device
            /// of the upgraded description. Targets are changed in place, and nothing is added or
            /// removed. Fade times are held within the new limits, while the other settings are
            /// copied as strings unchanged.
            /// </summary>
            private void UpgradeTD0SubDevice(ECGDescription oldEcgDescriptions, ECGDescription toBeUpgradeEcgSubdevices, SubDevice item)
        {
            // Each target is looked up once by its full name. When a name is absent,
            // FirstOrDefault yields null and the matching copy below is skipped rather than
            // failing. If a name appears more than once, only the first entry is updated.
            MPCProperty tempProperty = item.PropertyList.Where(x => x.PgmName == "TDiCorridor-0:TDConfig-TDCFEnable").FirstOrDefault();
            MPCProperty tempProperty2 = item.PropertyList.Where(x => x.PgmName == "TDiCorridor-0:TDControl-TDOperate").FirstOrDefault();
            MPCProperty tempProperty3 = item.PropertyList.Where(x => x.PgmName == "TDiCorridor-0:TDControl-CFOperate").FirstOrDefault();
            // The mains frequency target lives on the same sub device as the TD0 settings.
            MPCProperty tempMainFrequencyOld = item.PropertyList.Where(x => x.PgmName == "MainsFrequency").FirstOrDefault();
            MPCProperty tempODevice = item.PropertyList.Where(x => x.PgmName == "TDiCorridor-0:TDConfig-ShortPushEnable").FirstOrDefault(); //TDConfigShortPush
            MPCProperty tempODevice_2 = item.PropertyList.Where(x => x.PgmName == "TDiCorridor-0:TDConfig-DoublPushEnable").FirstOrDefault();//TDConfigDoublePush
            MPCProperty tempODevice_3 = item.PropertyList.Where(x => x.PgmName == "TDiCorridor-0:TDConfig-LongPushEnable").FirstOrDefault();//TDConfigLongPush
            MPCProperty tempODevice_4 = item.PropertyList.Where(x => x.PgmName == "TDiCorridor-0:TDPowerOnLevel").FirstOrDefault();//TDPowerOnLevel
            MPCProperty tempODevice_5 = item.PropertyList.Where(x => x.PgmName == "TDiCorridor-0:FadeUpTime").FirstOrDefault();//FadeUpTime
            MPCProperty tempODevice_6 = item.PropertyList.Where(x => x.PgmName == "TDiCorridor-0:TDSwitchOnLevel").FirstOrDefault();//TDSwitchOnLevel
            MPCProperty tempODevice_7 = item.PropertyList.Where(x => x.PgmName == "TDiCorridor-0:PSTimeout").FirstOrDefault();//PSTimeout
            MPCProperty tempODevice_8 = item.PropertyList.Where(x => x.PgmName == "TDiCorridor-0:FadeDownTime").FirstOrDefault();//FadeDownTime
            // This target comes from the upgraded description's DALI property list rather than
            // from the sub device being filled, so it is shared by the whole upgraded description.
            MPCProperty tempOTimeCh = toBeUpgradeEcgSubdevices.DaliProperties.PropertyList.Where(x => x.PgmName == "MinLevel").FirstOrDefault();  //  MinLevel
            MPCProperty tempODevice_9 = item.PropertyList.Where(x => x.PgmName == "TDiCorridor-0:TDStandByTime").FirstOrDefault();//TDStandByTime
            MPCProperty tempODevice_10 = item.PropertyList.Where(x => x.PgmName == "TDiCorridor-0:TDConfig-PSEnable").FirstOrDefault();//TDConfigPSEnabled
            MPCProperty tempODevice_11 = item.PropertyList.Where(x => x.PgmName == "TDiCorridor-0:TDConfig-LSEnable").FirstOrDefault();//TDConfigLSEnabled
            MPCProperty tempODevice_12 = item.PropertyList.Where(x => x.PgmName == "TDiCorridor-0:TDConfig-AutoDisPSEnable").FirstOrDefault();//TDConfigAutoDisPSEnabled
            MPCProperty tempODevice_13 = item.PropertyList.Where(x => x.PgmName == "TDiCorridor-0:TDConfig-HolidayEnable").FirstOrDefault();//TDConfigHolidayEnabled
            MPCProperty tempODevice_15 = item.PropertyList.Where(x => x.PgmName == "TDiCorridor-0:LSRegulationTimeConst").FirstOrDefault();//LSRegulationTimeConst
            MPCProperty tempODevice_16 = item.PropertyList.Where(x => x.PgmName == "TDiCorridor-0:PDReEnableThreshold").FirstOrDefault();//PDReEnableThreshold
            MPCProperty tempODevice_17 = item.PropertyList.Where(x => x.PgmName == "TDiCorridor-0:CFLevel0").FirstOrDefault();//CFLevel0
            MPCProperty tempODevice_18 = item.PropertyList.Where(x => x.PgmName == "TDiCorridor-0:CFLevel1").FirstOrDefault();//CFLevel1
            MPCProperty tempODevice_19 = item.PropertyList.Where(x => x.PgmName == "TDiCorridor-0:CFLevel2").FirstOrDefault();//CFLevel2
            MPCProperty tempODevice_20 = item.PropertyList.Where(x => x.PgmName == "TDiCorridor-0:CFHoldTime0").FirstOrDefault();//CFHoldTime0
            MPCProperty tempODevice_21 = item.PropertyList.Where(x => x.PgmName == "TDiCorridor-0:CFHoldTime1").FirstOrDefault();//CFHoldTime1
            MPCProperty tempODevice_22 = item.PropertyList.Where(x => x.PgmName == "TDiCorridor-0:CFHoldTime2").FirstOrDefault();//CFHoldTime2
            MPCProperty tempODevice_23 = item.PropertyList.Where(x => x.PgmName == "TDiCorridor-0:CFFadeTime2").FirstOrDefault();//CFFadeTime2
            //The TouchDim settings of the old description are assigned to the upgraded TD0 sub device
            foreach (SubDevice item1 in oldEcgDescriptions.SubDevices)
            {
                // Every old sub device named "TouchDim" is applied in turn, so if there are
                // several, the last one wins for each setting it holds. If there is none, the sub
                // device keeps its defaults.
                if (item1.PgmName == "TouchDim")
                {
                    // These source lookups use the old "TouchDim:" names, which differ in spelling
                    // from the new targets, for example "TDCFenable" versus "TDConfig-TDCFEnable",
                    // and "TDControlCFOperative" versus "TDControl-CFOperate".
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
                    // The minimum level is read from the old description's DaliPropertyList, not
                    // from a TouchDim sub device. It is written to the upgraded description's DALI
                    // properties, not to the TD0 sub device.
                    MPCProperty tempTDDaliMinLevelISO = oldEcgDescriptions.DaliProperties.DaliPropertyList.Where(x => x.PgmName == "TouchDim:DaliMinLevel").FirstOrDefault();

                    // Each copy happens only when both the old and the new property exist.
                    // Otherwise the new default stays.
                    if ((tempTouchDim != null) && (tempProperty != null))
                    {
                        tempProperty.Format.Scale.SetValue = tempTouchDim.Format.Scale.SetValue;
                    }

                        // This needs both new operate flags, because every mapping below writes
                        // them as a pair.
                        if ((tempTDControlCFOperativetouchDim != null) && (tempTDControlTDOperativeTouchDim != null) && ((tempProperty2 != null) && (tempProperty3 != null)))
                    {
                        // The old pair (CFOperative, TDOperative) maps onto the new pair
                        // (TDOperate, CFOperate) as follows: ("0","0") becomes ("0","0"),
                        // ("0","1") becomes ("1","0"), and ("1","0") becomes ("1","1"). Any other
                        // combination, including both "1", leaves the new values untouched.
                        if ((tempTDControlCFOperativetouchDim.Format.Scale.SetValue == "0") && (tempTDControlTDOperativeTouchDim.Format.Scale.SetValue == "0"))
                        {
                            tempProperty2.Format.Scale.SetValue = "0";
                            tempProperty3.Format.Scale.SetValue = "0";
                        }
                        else if ((tempTDControlCFOperativetouchDim.Format.Scale.SetValue == "0") && (tempTDControlTDOperativeTouchDim.Format.Scale.SetValue == "1"))
                        {
                            tempProperty2.Format.Scale.SetValue = "1";
                            tempProperty3.Format.Scale.SetValue = "0";
                        }
                        else if ((tempTDControlCFOperativetouchDim.Format.Scale.SetValue == "1") && (tempTDControlTDOperativeTouchDim.Format.Scale.SetValue == "0"))
                        {
                            tempProperty2.Format.Scale.SetValue = "1";
                            tempProperty3.Format.Scale.SetValue = "1";
                        }
                    }
                    // The old frequency text may carry a unit, while the new property takes only
                    // the number.
                    if ((tempTouchDimFrequency != null) && (tempMainFrequencyOld != null))
                    {
                        // Only the first run of digits is kept, so "50Hz" becomes "50" and "50/60"
                        // becomes "50". If the source has no digit, an empty string is written.
                        string frequencyValue = Regex.Match(tempTouchDimFrequency.Format.Scale.SetValue, @"\d+").Value;
                        tempMainFrequencyOld.Format.Scale.SetValue = frequencyValue;
                    }
                    if ((tempTouchDim_TDConfigShortPush != null) && (tempODevice != null))
                    {
                        tempODevice.Format.Scale.SetValue = tempTouchDim_TDConfigShortPush.Format.Scale.SetValue;
                    }
                    if ((tempTouchDim_TDConfigDoublePush != null) && (tempODevice_2 != null))
                    {
                        tempODevice_2.Format.Scale.SetValue = tempTouchDim_TDConfigDoublePush.Format.Scale.SetValue;
                    }
                    if ((tempTouchDim_TDConfigLongPush != null) && (tempODevice_3 != null))
                    {
                        tempODevice_3.Format.Scale.SetValue = tempTouchDim_TDConfigLongPush.Format.Scale.SetValue;
                    }
                    if ((tempTouchDim_TDPowerOnLevel != null) && (tempODevice_4 != null))
                    {
                        // The power-on level is copied as the raw string, with no range check.
                        tempODevice_4.Format.Scale.SetValue = tempTouchDim_TDPowerOnLevel.Format.Scale.SetValue;
                    }

                    if ((tempTouchDim_FadeUpTime != null) && (tempODevice_5 != null))
                    {
                        // The old value is clamped into the new Min..Max range. The comparison is
                        // on integers, but the stored result is the source string or the limit
                        // string itself. For example, with Max "100" an old "150" is stored as
                        // "100". A value that is not an integer, or that exceeds Int32, throws
                        // here and ends the whole upgrade step.
                        if (Convert.ToInt32(tempTouchDim_FadeUpTime.Format.Scale.SetValue)
                            > Convert.ToInt32(tempODevice_5.Format.Scale.Max))
                        {
                            tempODevice_5.Format.Scale.SetValue = tempODevice_5.Format.Scale.Max;
                        }
                        else if (Convert.ToInt32(tempTouchDim_FadeUpTime.Format.Scale.SetValue)
                            < Convert.ToInt32(tempODevice_5.Format.Scale.Min))
                        {
                            tempODevice_5.Format.Scale.SetValue = tempODevice_5.Format.Scale.Min;
                        }
                        else
                        {
                            tempODevice_5.Format.Scale.SetValue = tempTouchDim_FadeUpTime.Format.Scale.SetValue;
                        }
                    }
                    if ((tempTouchDim_TDSwitchOnLevel != null) && (tempODevice_6 != null))
                    {
                        // The switch-on level is copied as the raw string, with no range check.
                        tempODevice_6.Format.Scale.SetValue = tempTouchDim_TDSwitchOnLevel.Format.Scale.SetValue;
                    }
                    if ((tempTouchDim_PSTimeout != null) && (tempODevice_7 != null))
                    {
                        // This is copied unchanged. Unlike the fade times, the timeout is not held
                        // within the new limits.
                        tempODevice_7.Format.Scale.SetValue = tempTouchDim_PSTimeout.Format.Scale.SetValue;
                    }
                    if ((tempTouchDim_FadeDownTime != null) && (tempODevice_8 != null))
                    {
                        // This uses the same clamping as the fade-up time. Values within Min..Max
                        // are copied as they stand, and values outside are replaced by the nearer
                        // limit string.
                        if (Convert.ToInt32(tempTouchDim_FadeDownTime.Format.Scale.SetValue) > Convert.ToInt32(tempODevice_8.Format.Scale.Max))
                        {
                            tempODevice_8.Format.Scale.SetValue = tempODevice_8.Format.Scale.Max;
                        }
                        else if (Convert.ToInt32(tempTouchDim_FadeDownTime.Format.Scale.SetValue) < Convert.ToInt32(tempODevice_8.Format.Scale.Min))
                        {
                            tempODevice_8.Format.Scale.SetValue = tempODevice_8.Format.Scale.Min;
                        }
                        else
                        {
                            tempODevice_8.Format.Scale.SetValue = tempTouchDim_FadeDownTime.Format.Scale.SetValue;
                        }
                    }
                    // This is copied without checking it against the new Min/Max.
                    if ((tempTDDaliMinLevelISO != null) && (tempOTimeCh != null))
                    {
                        tempOTimeCh.Format.Scale.SetValue = tempTDDaliMinLevelISO.Format.Scale.SetValue;
                    }
                    if ((tempTouchDim_TDStandByTime != null) && (tempODevice_9 != null))
                    {
                        // The standby time is copied unchanged, with no range check.
                        tempODevice_9.Format.Scale.SetValue = tempTouchDim_TDStandByTime.Format.Scale.SetValue;
                    }
                    if ((tempTouchDim_TDConfigPSEnabled != null) && (tempODevice_10 != null))
                    {
                        tempODevice_10.Format.Scale.SetValue = tempTouchDim_TDConfigPSEnabled.Format.Scale.SetValue;
                    }
                    if ((tempTouchDim_TDConfigLSEnabled != null) && (tempODevice_11 != null))
                    {
                        tempODevice_11.Format.Scale.SetValue = tempTouchDim_TDConfigLSEnabled.Format.Scale.SetValue;
                    }
                    if ((tempTouchDim_TDConfigAutoDisPSEnabled != null) && (tempODevice_12 != null))
                    {
                        tempODevice_12.Format.Scale.SetValue = tempTouchDim_TDConfigAutoDisPSEnabled.Format.Scale.SetValue;
                    }
                    if ((tempTouchDim_TDConfigHolidayEnabled != null) && (tempODevice_13 != null))
                    {
                        tempODevice_13.Format.Scale.SetValue = tempTouchDim_TDConfigHolidayEnabled.Format.Scale.SetValue;
                    }
                    if ((tempTouchDim_LSRegulationTimeConst != null) && (tempODevice_15 != null))
                    {
                        tempODevice_15.Format.Scale.SetValue = tempTouchDim_LSRegulationTimeConst.Format.Scale.SetValue;
                    }
                    if ((tempTouchDim_PDReEnableThreshold != null) && (tempODevice_16 != null))
                    {
                        tempODevice_16.Format.Scale.SetValue = tempTouchDim_PDReEnableThreshold.Format.Scale.SetValue;
                    }
                    if ((tempTouchDim_CFLevel0 != null) && (tempODevice_17 != null))
                    {
                        tempODevice_17.Format.Scale.SetValue = tempTouchDim_CFLevel0.Format.Scale.SetValue;
                    }
                    if ((tempTouchDim_CFLevel1 != null) && (tempODevice_18 != null))
                    {
                        tempODevice_18.Format.Scale.SetValue = tempTouchDim_CFLevel1.Format.Scale.SetValue;
                    }
                    if ((tempTouchDim_CFLevel2 != null) && (tempODevice_19 != null))
                    {
                        tempODevice_19.Format.Scale.SetValue = tempTouchDim_CFLevel2.Format.Scale.SetValue;
                    }
                    if ((tempTouchDim_CFHoldTime0 != null) && (tempODevice_20 != null))
                    {
                        tempODevice_20.Format.Scale.SetValue = tempTouchDim_CFHoldTime0.Format.Scale.SetValue;
                    }
                    if ((tempTouchDim_CFHoldTime1 != null) && (tempODevice_21 != null))
                    {
                        tempODevice_21.Format.Scale.SetValue = tempTouchDim_CFHoldTime1.Format.Scale.SetValue;
                    }
                    if ((tempTouchDim_CFHoldTime2 != null) && (tempODevice_22 != null))
                    {
                        tempODevice_22.Format.Scale.SetValue = tempTouchDim_CFHoldTime2.Format.Scale.SetValue;
                    }

                    if ((tempTouchDim_CFFadeTime2 != null) && (tempODevice_23 != null))
                    {
                        // Of the corridor settings, only this fade time is clamped. The levels and
                        // hold times above are copied without a range check.
                        if (Convert.ToInt32(tempTouchDim_CFFadeTime2.Format.Scale.SetValue)
                            > Convert.ToInt32(tempODevice_23.Format.Scale.Max))
                        {
                            tempODevice_23.Format.Scale.SetValue = tempODevice_23.Format.Scale.Max;
                        }
                        else if (Convert.ToInt32(tempTouchDim_CFFadeTime2.Format.Scale.SetValue)
                            < Convert.ToInt32(tempODevice_23.Format.Scale.Min))
                        {
                            tempODevice_23.Format.Scale.SetValue = tempODevice_23.Format.Scale.Min;
                        }
                        else
                        {
                            tempODevice_23.Format.Scale.SetValue = tempTouchDim_CFFadeTime2.Format.Scale.SetValue;
                        }
                    }
                }
            }
        }
    }
}
