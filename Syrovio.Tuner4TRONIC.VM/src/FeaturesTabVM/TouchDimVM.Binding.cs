/*
 * Copies the touch-dim / constant-fade settings held in featureTDCF, plus the operating mode,
 * maximum level and dimming curve from featureDS, into view-model state, then raises change
 * notifications so the bound view picks them up. BindDataModelToUI reads each nullable data-model
 * property only when it is present and otherwise leaves the current view-model value as it was. It
 * also derives limits, warning ranges and the startup mode, then hands off to RefreshUI. Some
 * values are written through property setters and others straight into backing fields, and the
 * notifications raised afterwards in RefreshUI make the field-only writes visible. GetLatest is
 * the lighter refresh: it re-raises only enabled, foreground and group-state properties, and each
 * path ends with GetFeatureState(featureTDCF).
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;
using Syrovio.Tuner4TRONIC.Common;
using Syrovio.Tuner4TRONIC.DataModel;
using Syrovio.Tuner4TRONIC.BL;
using static Syrovio.Tuner4TRONIC.Common.ApplicationConstants;
using Syrovio.Wpf.Controls;

namespace Syrovio.Tuner4TRONIC.VM.FeaturesTabVM
{
    public partial class TouchDimVM : BaseFeatureVM, ITDCFVM
    {
        /// <summary>
        /// Bind the data from data model to UI.
        /// </summary>
        public override sealed void BindDataModelToUI()
        {
            // The backing field is written directly, so the setter is bypassed and both Selected
            // and CheckBoxIcon are raised explicitly right here.
            selected = featureTDCF.Programming;
            RaisePropertyChanged(() => Selected);
            RaisePropertyChanged(() => CheckBoxIcon);

            if (featureTDCF.TDCFEnabled != null)
            {
                // Written to the field only, and TdCfEnabled is raised later in RefreshUI. When
                // TDCFEnabled is null the field keeps whatever value it held before this call.
                tdcfEnabled = featureTDCF.TDCFEnabled.Value == (int)ApplicationConstants.TDCFStateValues.Enabled;
            }

            if (featureTDCF.TDConfigShortPush != null)
            {
                // Each push flag is true only when the stored value equals its own Enabled
                // constant: short push uses TDB0State, long push TDB1State and double push
                // TDB2State. Any other value gives false.
                ShortPushEnabled = featureTDCF.TDConfigShortPush.Value == (int)ApplicationConstants.TDB0State.Enabled;
            }

            if (featureTDCF.TDConfigLongPush != null)
            {
                LongPushEnabled = featureTDCF.TDConfigLongPush.Value == (int)ApplicationConstants.TDB1State.Enabled;
            }

            if (featureTDCF.TDConfigDoublePush != null)
            {
                DoublePushEnabled = featureTDCF.TDConfigDoublePush.Value == (int)ApplicationConstants.TDB2State.Enabled;
            }

            if (featureTDCF.CFFadeTime2 != null)
            {
                // The raw data-model value is copied without conversion, as are the frequency and
                // the two fade times below.
                StandBy2FadeTime = featureTDCF.CFFadeTime2.Value;
            }

            if (featureTDCF.SelectedFrequency != null)
            {
                SelectedFrequency = featureTDCF.SelectedFrequency.Value;
            }

            if (featureTDCF.FadeUpTime != null)
            {
                SelectedFadeTimeOne = featureTDCF.FadeUpTime.Value;
            }

            if (featureTDCF.FadeDownTime != null)
            {
                SelectedFadeTimeThree = featureTDCF.FadeDownTime.Value;
            }

            if (featureTDCF.TDConfigLSEnabled != null)
            {
                // This test is the inverse of the push flags: only the Disabled value maps to
                // false, and every other value, including unexpected ones, maps to true. The same
                // rule applies to the three sensor and holiday flags that follow.
                LightSensorEnabled = featureTDCF.TDConfigLSEnabled.Value == (int)ApplicationConstants.TDConfigState.Disabled ? false : true;
            }

            if (featureTDCF.TDConfigPSEnabled != null)
            {
                PresenceSensorEnabled = featureTDCF.TDConfigPSEnabled.Value == (int)ApplicationConstants.TDConfigState.Disabled ? false : true;
            }

            if (featureTDCF.TDConfigAutoDisPSEnabled != null)
            {
                AutoDisablePSEnabled = featureTDCF.TDConfigAutoDisPSEnabled.Value == (int)ApplicationConstants.TDConfigState.Disabled ? false : true;
            }

            if (featureTDCF.TDConfigHolidayEnabled != null)
            {
                HolidayModeEnabled = featureTDCF.TDConfigHolidayEnabled.Value == (int)ApplicationConstants.TDConfigState.Disabled ? false : true;
            }

            if (featureTDCF.TDMainsOnLevel != null)
            {
                // The limits and the value come from the same data-model property. The foreground
                // state is then computed for SelectedMainsOnDaliLevel after that value has been
                // set.
                MainsOnOutputLevelMax = featureTDCF.TDMainsOnLevel.MaxValue;
                MainsOnOutputLevelMin = featureTDCF.TDMainsOnLevel.MinValue;
                SelectedMainsOnDaliLevel = featureTDCF.TDMainsOnLevel.Value;
                // Only the backing field is written here, and SelectedMainsOnDaliLevelForeground
                // is raised later in RefreshUI.
                selectedMainsOnDaliLevelForeground = featureTDCF.GetPropertyState(() => SelectedMainsOnDaliLevel);
                // The checkbox state is derived from the data-model property itself rather than
                // from a separate flag, and IsPowerONDALILightLevelChecked is raised in RefreshUI.
                isPowerONDALILightLevelChecked = GetUseLastStoredOptionValueBasedOnPropertyValue(featureTDCF.TDMainsOnLevel);

            }

            if (featureTDCF.TDCH2PowerOnLevel != null)
            {
                // The channel 2 level and its checkbox go into fields only. RefreshUI raises
                // SelectedMainsPowerOnDaliLevelCH2 and IsMainsPowerONDALILightLevelCH2Checked for
                // them.
                selectedMainsPowerOnDaliLevelCH2 = featureTDCF.TDCH2PowerOnLevel.Value;
                isMainsPowerONDALILightLevelCH2Checked = GetUseLastStoredOptionValueBasedOnPropertyValue(featureTDCF.TDCH2PowerOnLevel);
            }

            if (featureTDCF.MainsPowerONColour != null)
            {
                // The colour value goes through its property setter, while the matching checkbox
                // is written to its field and announced in RefreshUI.
                MainsPowerOnColourValue = featureTDCF.MainsPowerONColour.Value;
                isMainsPowerOnColourChecked = GetUseLastStoredOptionValueBasedOnPropertyValue(featureTDCF.MainsPowerONColour);
            }

            if (featureTDCF.TDSwitchOnColour != null)
            {
                OperativeSettingsColourValue = featureTDCF.TDSwitchOnColour.Value;
                isOperativeSettingsColourChecked = GetUseLastStoredOptionValueBasedOnPropertyValue(featureTDCF.TDSwitchOnColour);
            }

            if (featureTDCF.TDCH2SwitchOnLevel != null)
            {
                selectedOperativeDaliLevelCH2 = featureTDCF.TDCH2SwitchOnLevel.Value;
                isOperativeDALILightLevelCH2Checked = GetUseLastStoredOptionValueBasedOnPropertyValue(featureTDCF.TDCH2SwitchOnLevel);
            }
            if (featureTDCF.RatedDimmingRange != null)
            {
                // One rated dimming range supplies the min and max warning limits for three
                // separate levels: operative, mains-on output and standby. All six are field
                // writes.
                minWarningOperativeDaliLevel = featureTDCF.RatedDimmingRange.MinValue;
                maxWarningOperativeDaliLevel = featureTDCF.RatedDimmingRange.MaxValue;

                minWarningMainsOnOutputLevel = featureTDCF.RatedDimmingRange.MinValue;
                maxWarningMainsOnOutputLevel = featureTDCF.RatedDimmingRange.MaxValue;

                minWarningStandbyDaliLevel = featureTDCF.RatedDimmingRange.MinValue;
                maxWarningStandbyDaliLevel = featureTDCF.RatedDimmingRange.MaxValue;
            }
            if (featureTDCF.TDSwitchOnLevel != null)
            {
                // Min and max come from TDSwitchOnLevel and are separate from the rated-range
                // warning limits set just above.
                OptDaliLevelMin = featureTDCF.TDSwitchOnLevel.MinValue;
                OptDaliLevelMax = featureTDCF.TDSwitchOnLevel.MaxValue;
                OperativeDaliLevel = featureTDCF.TDSwitchOnLevel.Value;
                isOperativeDALILevelOptionChecked = GetUseLastStoredOptionValueBasedOnPropertyValue(featureTDCF.TDSwitchOnLevel);
            }

            // This block also needs featureDS and its MaxLevel. If any of the three is missing,
            // none of the four standby values is updated.
            if (featureTDCF.TDDaliMinLevel != null && featureDS != null && featureDS.MaxLevel != null)
            {
                StandByDaliLevelMin = featureTDCF.TDDaliMinLevel.MinValue;
                StandByDaliLevel = featureTDCF.TDDaliMinLevel.Value;
                // The upper bound is the lower of the two maxima. For example, a
                // TDDaliMinLevel.MaxValue of 254 with a featureDS.MaxLevel of 200 gives 200.
                StandByDaliLevelMax = Math.Min(featureTDCF.TDDaliMinLevel.MaxValue, featureDS.MaxLevel.Value);
                StandByDaliLevelForeground = featureTDCF.GetPropertyState(() => StandByDaliLevel);
            }

            if (featureTDCF.TimeConstant != null)
            {
                TimeConstant = featureTDCF.TimeConstant.Value;
                // Only the maximum is scaled by Multiplier, while Value and MinValue are copied
                // unscaled. For example, Multiplier 10 and MaxValue 60 give a TimeConstantMax of
                // 600.
                TimeConstantMax = featureTDCF.TimeConstant.Multiplier * featureTDCF.TimeConstant.MaxValue;
                TimeConstantMin = featureTDCF.TimeConstant.MinValue;
            }

            if (featureTDCF.LightThreshold != null)
            {
                LightThreshold = featureTDCF.LightThreshold.Value;
                // The same scaling applies here: LightThresholdMax is Multiplier × MaxValue, and
                // the value and minimum stay as stored.
                LightThresholdMax = featureTDCF.LightThreshold.Multiplier * featureTDCF.LightThreshold.MaxValue;
                LightThresholdMin = featureTDCF.LightThreshold.MinValue;
            }

            if (featureTDCF.PSTimeout != null)
            {
                SelectedOptHoldTime = featureTDCF.PSTimeout.Value;
            }

            if (featureTDCF.TDStandByTime != null)
            {
                // Field write only; SelectedStandByHoldTime is raised in RefreshUI.
                selectedStandByHoldTime = featureTDCF.TDStandByTime.Value;
            }

            // The channel 2 / CCT push flags are copied before the startup mode is decided.
            UpdateTDConfig2DataModelPropertiesToViewModel();
            // When both control values are present, the pair chooses the mode: CF+CF gives CF,
            // CF+TD gives TD, and TD+TD gives CF_TOUCH_DIM. TD+CF matches no branch and leaves the
            // mode unchanged. The featureDS fallback is reached only when either control value is
            // null, not when the pair is unmatched.
            if (featureTDCF.TDControlCFMode != null && featureTDCF.TDControlTDMode != null)
            {
                if (featureTDCF.TDControlCFMode.Value == (int)ApplicationConstants.TDCFModes.CF && featureTDCF.TDControlTDMode.Value == (int)ApplicationConstants.TDCFModes.CF)
                {
                    UpdateStartupMode(ApplicationConstants.TDCFModes.CF);
                }
                else if (featureTDCF.TDControlCFMode.Value == (int)ApplicationConstants.TDCFModes.CF && featureTDCF.TDControlTDMode.Value == (int)ApplicationConstants.TDCFModes.TD)
                {
                    UpdateStartupMode(ApplicationConstants.TDCFModes.TD);
                }
                else if (featureTDCF.TDControlCFMode.Value == (int)ApplicationConstants.TDCFModes.TD && featureTDCF.TDControlTDMode.Value == (int)ApplicationConstants.TDCFModes.TD)
                {
                    UpdateStartupMode(ApplicationConstants.TDCFModes.CF_TOUCH_DIM);
                }
            }
            else if (featureDS != null && featureDS.OperatingMode != null && featureDS.OperatingModeDataContext != null)
            {
                // This fallback maps the operating mode: ConstantCurrent gives CF, AOP gives TD,
                // and AOPDurationExtended gives CF_TOUCH_DIM. Any other mode leaves the startup
                // mode unchanged, and the branch requires OperatingModeDataContext to be non-null
                // even though it is not read here.
                if (featureDS.OperatingMode.Value == (int)ApplicationConstants.OperatingModes.ConstantCurrent)
                {
                    UpdateStartupMode(ApplicationConstants.TDCFModes.CF);
                }
                else if (featureDS.OperatingMode.Value == (int)ApplicationConstants.OperatingModes.AOP)
                {
                    UpdateStartupMode(ApplicationConstants.TDCFModes.TD);
                }
                else if (featureDS.OperatingMode.Value == (int)ApplicationConstants.OperatingModes.AOPDurationExtended)
                {
                    UpdateStartupMode(ApplicationConstants.TDCFModes.CF_TOUCH_DIM);
                }

            }

            if (featureDS != null && featureDS.DimmingCurve != null)
            {
                // Zero means false and any nonzero value means true. Only the field is written.
                dimmingCurve = featureDS.DimmingCurve.Value == 0 ? false : true;
            }
            // RefreshUI must run after every assignment above, because it raises the notifications
            // for the fields written without a setter.
            RefreshUI();
            GetFeatureState(featureTDCF);
        }

        /// <summary>
        /// Updating tdConfig2 dmproperties to viewmodel properties
        /// </summary>
        private void UpdateTDConfig2DataModelPropertiesToViewModel()
        {
            // Each CCT push value sets two fields from the same comparison, the CCT control flag
            // and the matching channel 2 flag, so both start out equal. RefreshUI raises both
            // sets.
            if (featureTDCF.CCTControlShortPush != null)
            {
                cctControlShortPushEnabled = featureTDCF.CCTControlShortPush.Value == (int)ApplicationConstants.TDB0State.Enabled;
                shortPushEnabledofCH2 = featureTDCF.CCTControlShortPush.Value == (int)ApplicationConstants.TDB0State.Enabled;
            }

            if (featureTDCF.CCTControlLongPush != null)
            {
                cctControlLongPushEnabled = featureTDCF.CCTControlLongPush.Value == (int)ApplicationConstants.TDB1State.Enabled;
                longPushEnabledofCH2 = featureTDCF.CCTControlLongPush.Value == (int)ApplicationConstants.TDB1State.Enabled;
            }

            if (featureTDCF.CCTControlDoublePush != null)
            {
                cctControlDoublePushEnabled = featureTDCF.CCTControlDoublePush.Value == (int)ApplicationConstants.TDB2State.Enabled;
                doublePushEnabledofCH2 = featureTDCF.CCTControlDoublePush.Value == (int)ApplicationConstants.TDB2State.Enabled;
            }
        }

        /// <summary>
        /// When we receive notification for any data model properties values changed refresh UI.
        /// </summary>
        public override void GetLatest()
        {
            // No values are re-read and the group fields that RefreshUI recomputes are not
            // reassigned here. The listed enabled, foreground and group-state properties are
            // simply re-announced so the bindings re-query them.
            RaisePropertyChanged(() => Enabled);
            RaisePropertyChanged(() => StandByDaliLevelForeground);
            RaisePropertyChanged(() => SelectedMainsOnDaliLevelForeground);
            RaisePropertyChanged(() => OperativeDaliLevelForeground);
            RaisePropertyChanged(() => StandByDaliGroupState);
            RaisePropertyChanged(() => SensorsgroupStatus);
            RaisePropertyChanged(() => MainsOnOutputlevelGroupBoxStatus);
            RaisePropertyChanged(() => OperativeDaliGroupStatus);
            RaisePropertyChanged(() => IsTouchDIMEnabledGroupState);
            RaisePropertyChanged(() => MainsFrequencyGroupStatus);
            RaisePropertyChanged(() => CCTControlEnabledGroupState);
            RaisePropertyChanged(() => MainsPowerOnColourForeground);
            RaisePropertyChanged(() => SelectedMainsPowerOnDaliLevelForegroundForCH2);
            RaisePropertyChanged(() => OperativeSettingsColourForeground);
            RaisePropertyChanged(() => SelectedOperativeDaliLevelForegroundForCH2);
            // The feature state is re-evaluated from featureTDCF after the notifications have been
            // raised.
            GetFeatureState(featureTDCF);
        }

        /// <summary>
        /// Called at the end of BindDataModelToUI. It raises notifications for the bound
        /// properties, including those whose backing fields were set directly, and recomputes five
        /// group-state fields from featureTDCF. Adding a new field-backed binding means adding its
        /// RaisePropertyChanged call here.
        /// </summary>
        internal override void RefreshUI()
        {
            // The standby block comes first, including its warning minimum, output level and
            // physical minimum, followed by the feature-wide and sensor flags.
            RaisePropertyChanged(() => StandByDaliLevel);
            RaisePropertyChanged(() => MinWarningStandbyDaliLevel);
            RaisePropertyChanged(() => StandByOutputLevel);
            RaisePropertyChanged(() => PhysicalMinLevel);
            RaisePropertyChanged(() => StandByDaliLevelForeground);
            RaisePropertyChanged(() => SelectedMainsOnDaliLevelForeground);
            RaisePropertyChanged(() => OperativeDaliLevelForeground);
            RaisePropertyChanged(() => StandBy2FadeTime);
            RaisePropertyChanged(() => Enabled);
            RaisePropertyChanged(() => IsTouchDIMEnabledGroupState);
            RaisePropertyChanged(() => IsenabledTDCFFadeTime);
            RaisePropertyChanged(() => AutoDisablePSEnabled);
            RaisePropertyChanged(() => CFSelected);
            RaisePropertyChanged(() => DaliSelected);
            RaisePropertyChanged(() => DoublePushEnabled);
            RaisePropertyChanged(() => HolidayModeEnabled);

            RaisePropertyChanged(() => LightSensorEnabled);
            RaisePropertyChanged(() => LightThreshold);
            RaisePropertyChanged(() => LongPushEnabled);
            RaisePropertyChanged(() => OperativeDaliLevel);
            RaisePropertyChanged(() => PresenceSensorEnabled);
            RaisePropertyChanged(() => SelectedFadeTimeOne);
            RaisePropertyChanged(() => StandBy2FadeTime);
            RaisePropertyChanged(() => SelectedFadeTimeThree);
            RaisePropertyChanged(() => SelectedFrequency);
            RaisePropertyChanged(() => SelectedMainsOnDaliLevel);
            RaisePropertyChanged(() => SelectedOptHoldTime);
            RaisePropertyChanged(() => SelectedStandByHoldTime);
            RaisePropertyChanged(() => TdCfEnabled);
            RaisePropertyChanged(() => TimeConstant);
            RaisePropertyChanged(() => IsLightThresholdEnabled);
            RaisePropertyChanged(() => TouchDimSensorSelected);
            RaisePropertyChanged(() => StandByDaliLevelMax);
            RaisePropertyChanged(() => IsLightSensorOptionEnabled);
            RaisePropertyChanged(() => IsPresenceDetectionOptionEnabled);
            RaisePropertyChanged(() => IsHolidayModeOptionEnabled);
            RaisePropertyChanged(() => IsAutoDisablePDOptionEnabled);

            // Each group field is taken from featureTDCF.GetGroupState using one representative
            // property expression, and the field is assigned before its wrapper property is
            // raised. LightThreshold stands for the sensors group.
            grpSensors = featureTDCF.GetGroupState(() => LightThreshold);
            RaisePropertyChanged(() => SensorsgroupStatus);

            // StandByDaliLevel, SelectedMainsOnDaliLevel and OperativeDaliLevel each key their own
            // group box state in the same assign-then-raise pattern.
            grpBoxStandyByDaliValue = featureTDCF.GetGroupState(() => StandByDaliLevel);
            RaisePropertyChanged(() => StandByDaliGroupState);

            grpBoxMainsOnOutputValue = featureTDCF.GetGroupState(() => SelectedMainsOnDaliLevel);
            RaisePropertyChanged(() => MainsOnOutputlevelGroupBoxStatus);

            grpBoxOperativeDaliValue = featureTDCF.GetGroupState(() => OperativeDaliLevel);
            RaisePropertyChanged(() => OperativeDaliGroupStatus);

            // ShortPushEnabled is the representative property for the touch-dim control group.
            grpIsTouchDIMControlEnabled = featureTDCF.GetGroupState(() => ShortPushEnabled);
            // The group field is set here, and IsTouchDIMEnabledGroupState is raised again
            // so the new state is shown.
            RaisePropertyChanged(() => IsTouchDIMEnabledGroupState);
            // These notify the mains-on level's display value, its off value and whether off is
            // supported, followed by the operative level's equivalents and checkboxes.
            RaisePropertyChanged(() => SelectedMainsOnDaliLevelDisplayValue);
            RaisePropertyChanged(() => MainsOnOutputLevelOffValue);
            RaisePropertyChanged(() => IsMainsOnOutputLevelOffSupported);

            RaisePropertyChanged(() => IsPowerONDALILightLevelChecked);
            RaisePropertyChanged(() => OperativeDaliLevelDisplayValue);
            RaisePropertyChanged(() => OperativeDaliLevelOffValue);
            RaisePropertyChanged(() => IsOperativeDaliLevelOffSupported);
            RaisePropertyChanged(() => IsOperativeDALILevelOptionChecked);

            // The CCT control push flags and their group state are raised together with the
            // channel 2 flags that were filled from the same data.
            RaisePropertyChanged(() => CCTControlShortPushEnabled);
            RaisePropertyChanged(() => CCTControlLongPushEnabled);
            RaisePropertyChanged(() => CCTControlDoublePushEnabled);
            RaisePropertyChanged(() => CCTControlEnabledGroupState);

            // The mains power-on colour entries are raised as a set: value, foreground, display
            // value and checkbox.
            RaisePropertyChanged(() => MainsPowerOnColourValue);
            RaisePropertyChanged(() => MainsPowerOnColourForeground);
            RaisePropertyChanged(() => MainsPowerOnColourDisplayValue);
            RaisePropertyChanged(() => IsMainsOnOutputLevelOffSupported);
            RaisePropertyChanged(() => IsMainsPowerOnColourChecked);

            // The operative settings colour set mirrors the mains power-on colour set above and
            // re-raises OperativeDaliGroupStatus.
            RaisePropertyChanged(() => OperativeSettingsColourValue);
            RaisePropertyChanged(() => OperativeDaliGroupStatus);
            RaisePropertyChanged(() => OperativeSettingsColourDisplayValue);
            RaisePropertyChanged(() => IsOperativeSettingsColourOffSupported);
            RaisePropertyChanged(() => IsOperativeSettingsColourChecked);

            // The channel 2 mains power-on level is raised as a full set: value, output level,
            // foreground, display and off values, off support, checkbox and min/max bounds.
            RaisePropertyChanged(() => SelectedMainsPowerOnDaliLevelCH2);
            RaisePropertyChanged(() => SelectedMainsOnOutputLevelForCH2);
            RaisePropertyChanged(() => SelectedMainsPowerOnDaliLevelForegroundForCH2);
            RaisePropertyChanged(() => SelectedMainsPowerOnDaliLevelDisplayValueOfCH2);
            RaisePropertyChanged(() => MainsPowerOnDaliLevelOffValueofCH2);
            RaisePropertyChanged(() => IsMainsPowerOnDaliLevelCH2OffSupported);
            RaisePropertyChanged(() => IsMainsPowerONDALILightLevelCH2Checked);
            RaisePropertyChanged(() => MainsPowerOnDaliLevelofCH2MaxValue);
            RaisePropertyChanged(() => MainsPowerOnDaliLevelofCH2MinValue);

            // The channel 2 operative level is raised as the same full set as the mains power-on
            // level above.
            RaisePropertyChanged(() => SelectedOperativeDaliLevelCH2);
            RaisePropertyChanged(() => SelectedOperativeOutputLevelForCH2);
            RaisePropertyChanged(() => SelectedOperativeDaliLevelForegroundForCH2);
            RaisePropertyChanged(() => SelectedOperativeDaliLevelDisplayValueOfCH2);
            RaisePropertyChanged(() => OperativeDaliLevelOffValueofCH2);
            RaisePropertyChanged(() => IsOperativeDaliLevelCH2OffSupported);
            RaisePropertyChanged(() => IsOperativeDALILightLevelCH2Checked);
            RaisePropertyChanged(() => OperativeDaliLevelofCH2MaxValue);
            RaisePropertyChanged(() => OperativeDaliLevelofCH2MinValue);

            RaisePropertyChanged(() => ShortPushEnabledofCH2);
            RaisePropertyChanged(() => LongPushEnabledofCH2);
            RaisePropertyChanged(() => DoublePushEnabledofCH2);

            // The display-visibility flags and the channel 1 titles are raised after the values
            // they accompany.
            RaisePropertyChanged(() => IsColourValuesToBeDisplayedInUI);
            RaisePropertyChanged(() => IsChannel2ValuesToBeDisplayedInUI);
            RaisePropertyChanged(() => MainsPowerOnLevelCH1TitleToBedisplayedBasedonSelectedOperatingMode);
            RaisePropertyChanged(() => OperativeSettingsCH1TitleToBedisplayedBasedonSelectedOperatingMode);
            RaisePropertyChanged(() => IsTunableWhitePremiumLicenseIsAvailable);
            // As in GetLatest, the feature state is re-evaluated as the final step once all
            // notifications are out.
            GetFeatureState(featureTDCF);
        }
    }
}
