/*
 * A partial view model for a touch-dim and corridor feature, backed by the parameter object
 * featureTDCF and, for one bound, featureDS. User-facing setters mostly share one sequence: log
 * the input, write the value into the matching featureTDCF parameter, cache it in a backing field,
 * raise change notifications for the property and the properties derived from it, recompute
 * group-box alert state with GetGroupState, and finish with GetFeatureState. Several setters also
 * broadcast the new value through duplexCommunicator to other view models, each addressed by guid
 * plus a view model name. List getters build option lists from the ConstantListValues singleton,
 * bounded by each parameter's MinValue and MaxValue, and the chart properties hold lazily created
 * collections and axis labels that UpdateChartDataWithDispatcher refreshes.
 */
using Syrovio.Tools;
using Syrovio.Tools.Logging;
using Syrovio.Tuner4TRONIC.BL;
using Syrovio.Tuner4TRONIC.Common;
using Syrovio.Tuner4TRONIC.DataModel;
using Syrovio.Tuner4TRONIC.Resources.Properties;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using System.Collections.ObjectModel;

namespace Syrovio.Tuner4TRONIC.VM.FeaturesTabVM
{
    public partial class TouchDimVM : BaseFeatureVM, ITDCFVM
    {
        /// <summary>
        /// The hold time is written to featureTDCF.TDStandByTime only when that parameter exists;
        /// the backing field, notifications and chart refresh run either way, so the UI keeps the
        /// chosen value even when featureTDCF has no such parameter.
        /// </summary>
        public int SelectedStandByHoldTime
        {
            get
            {
                return selectedStandByHoldTime;
            }
            set
            {
              Syrovio.Tools.Logging.LogBook.Add(LogCategory.User, LogType.Detail, string.Format("User Input: Feature = {0}, Property = {1}, SetValue = {2}", Title, "SelectedStandByHoldTime", value));
                if (featureTDCF.TDStandByTime != null)
                {
                    featureTDCF.TDStandByTime.Value = value;
                }

                selectedStandByHoldTime = value;
                RaisePropertyChanged(() => SelectedStandByHoldTime);
                // The standby group box state is recomputed from the StandByDaliLevel property,
                // not from the hold time, so a hold time change refreshes the alert and tooltip of
                // the standby DALI group box before that group's change is raised.
                grpBoxStandyByDaliValue = featureTDCF.GetGroupState<int>(() => StandByDaliLevel);
                RaisePropertyChanged<CustomGroupBoxDM>(() => StandByDaliGroupState);
                GetFeatureState(featureTDCF);
                UpdateChartDataWithDispatcher();
            }
        }

        /// <summary>
        /// The bool goes to the device parameter as 0 or 1 through Convert.ToInt32 (true becomes
        /// 1). featureTDCF.TDConfigShortPush must be non-null here, because this setter reads it
        /// without a check.
        /// </summary>
        public bool ShortPushEnabled
        {
            get
            {
                return shortPushEnabled;
            }
            set
            {
              Syrovio.Tools.Logging.LogBook.Add(LogCategory.User, LogType.Detail, string.Format("User Input: Feature = {0}, Property = {1}, SetValue = {2}", Title, "ShortPushEnabled", value));
                featureTDCF.TDConfigShortPush.Value = Convert.ToInt32(value);
                shortPushEnabled = value;
                // The group state is recomputed before IsTouchDIMEnabledGroupState is raised, so
                // the bound group box reads the new state and not the previous one.
                grpIsTouchDIMControlEnabled = featureTDCF.GetGroupState<bool>(() => ShortPushEnabled);
                RaisePropertyChanged(() => ShortPushEnabled);
                RaisePropertyChanged<CustomGroupBoxDM>(() => IsTouchDIMEnabledGroupState);
                string[] propNames = new string[] { "ShortPushEnabled" };
                // The receiver id is guid prefixed to the view model name, so the message goes to
                // the CorridorFunctionalityVM entry that carries the same guid prefix.
                string[] receiver = new string[1] { guid + "CorridorFunctionalityVM" };
                duplexCommunicator.OnChanged(shortPushEnabled, MsgDetails(FeatureName, propNames, receiver));
               
                GetFeatureState(featureTDCF);
            }
        }

        /// <summary>
        /// Checking or unchecking the feature writes nothing to featureTDCF; it stores the flag and
        /// tells other view models about it through two messages.
        /// </summary>
        public override bool IsChecked
        {
            get
            {
                return isChecked;
            }
            set
            {
              Syrovio.Tools.Logging.LogBook.Add(LogCategory.User, LogType.Detail, string.Format("User Input: Feature = {0}, Property = {1}, SetValue = {2}", Title, "IsChecked", value));				
                isChecked = value;

                string[] propNames = new string[] { "IsChecked" };
                string[] receiver;

                // Enabling notifies four view models and disabling notifies two;
                // CorridorFunctionalityVM is in both lists, while OperatingModeVM is notified only
                // on disable.
                if (value)
                {
                    receiver = new string[4] { guid + "CorridorFunctionalityVM", guid + "DaliSettingsVM", guid + "LampAndEnergySavingVM", guid + "EmergencyModeVM" };
                }
                else
                {
                    receiver = new string[2] { guid + "CorridorFunctionalityVM", guid + "OperatingModeVM" };
                }

                duplexCommunicator.OnChanged(isChecked, MsgDetails(FeatureName, propNames, receiver));
                // This second message is addressed to "CopyFeatureFromFileVM" without the guid
                // prefix, so it uses a different receiver key than the first message.
                string[] receiverProp = new string[1] { "CopyFeatureFromFileVM" };

                duplexCommunicator.OnChanged(isChecked, MsgDetails(FeatureName, propNames, receiverProp));
                // The IsChecked change is raised only after both messages have been sent.
                RaisePropertyChanged(() => IsChecked);
            }
        }

        public List<KeyValuePair<int, string>> SourceFrequency
        {
            get
            {
                return ConstantListValues.Instance.SourceFrequency;
            }
        }


        //---------Standby mode Propertys-------------

        public int StandByDaliLevel
        {
            get
            {
                return standByDaliLevel;
            }
            set
            {

                // Only an actual change is logged, but every step below runs on every assignment,
                // including a repeat of the same value.
                if (standByDaliLevel != value)
                {
                    Syrovio.Tools.Logging.LogBook.Add(LogCategory.User, LogType.Detail, string.Format("User Input: Feature = {0}, Property = {1}, SetValue = {2}", Title, "StandByDaliLevel", value));
                }

                // The standby level is stored in featureTDCF.TDDaliMinLevel, with no null check on
                // that parameter.
                featureTDCF.TDDaliMinLevel.Value = value;
                standByDaliLevel = value;
                RaisePropertyChanged(() => StandByDaliLevel);
                // StandByOutputLevel, PhysicalMinLevel and MinWarningStandbyDaliLevel depend on
                // the standby level, so they are raised here to make the bindings read them again.
                RaisePropertyChanged<String>(() => StandByOutputLevel);
                RaisePropertyChanged<int>(() => PhysicalMinLevel);
                RaisePropertyChanged(() => MinWarningStandbyDaliLevel);
                var receiver = new[] { guid + "DaliSettingsVM" };
                var sendingMsgDetails = new[] { "StandByDaliLevel" };
                // The chart is refreshed before the new level is sent to DaliSettingsVM, and the
                // foreground and group state are refreshed after it.
                UpdateChartDataWithDispatcher();
                duplexCommunicator.OnChanged(value, MsgDetails(FeatureName, sendingMsgDetails, receiver));
                RaisePropertyChanged<PropertyStates>(() => StandByDaliLevelForeground);
                grpBoxStandyByDaliValue = featureTDCF.GetGroupState<int>(() => StandByDaliLevel);
                RaisePropertyChanged<CustomGroupBoxDM>(() => StandByDaliGroupState);
                GetFeatureState(featureTDCF);
            }
        }

        /// <summary>
        /// The getter shows the computed state only while programming is on, this ECG is selected
        /// for programming and the tunable white premium license is available; otherwise it returns
        /// Gray.
        /// </summary>
        public PropertyStates StandByDaliLevelForeground
        {
            get
            {
                if (featureTDCF.Programming && IsCurrentECGSelectedForProgramming && IsTunableWhitePremiumLicenseIsAvailable)
                {
                    return featureTDCF.GetPropertyState<int>(() => StandByDaliLevel);
                }
                else
                {
                    return PropertyStates.Gray;
                }
            }
            set
            {
                standByDaliLevelForeground = value;
                RaisePropertyChanged<PropertyStates>(() => StandByDaliLevelForeground);
            }
        }

        /// <summary>
        /// The getter reads the cached group state. When programming is off, this ECG is not
        /// selected or featureTDCF is null, it clears AlertStatus and Tooltip on that same cached
        /// object before returning it.
        /// </summary>
        public CustomGroupBoxDM StandByDaliGroupState
        {
            get
            {
                if (featureTDCF != null)
                {
                    if (featureTDCF.Programming && IsCurrentECGSelectedForProgramming)
                    {
                        return grpBoxStandyByDaliValue;
                    }
                }
                // The clearing changes the cached object itself, so the alert stays cleared until
                // GetGroupState produces a new one. grpBoxStandyByDaliValue must be non-null at
                // this point.
                grpBoxStandyByDaliValue.AlertStatus = AlertStatus.None;
                grpBoxStandyByDaliValue.Tooltip = string.Empty;
                return grpBoxStandyByDaliValue;
            }
            set
            {
                grpBoxStandyByDaliValue = value;
                RaisePropertyChanged<CustomGroupBoxDM>(() => StandByDaliGroupState);
            }
        }

        /// <summary>
        /// Works like StandByDaliGroupState, but without the featureTDCF null check, so featureTDCF
        /// must be set before this getter is read.
        /// </summary>
        public CustomGroupBoxDM IsTouchDIMEnabledGroupState
        {
            get
            {
                if (featureTDCF.Programming && IsCurrentECGSelectedForProgramming)
                {
                    return grpIsTouchDIMControlEnabled;
                }
                grpIsTouchDIMControlEnabled.AlertStatus = AlertStatus.None;
                grpIsTouchDIMControlEnabled.Tooltip = string.Empty;
                return grpIsTouchDIMControlEnabled;
            }
            set
            {
                grpIsTouchDIMControlEnabled = value;
                RaisePropertyChanged<CustomGroupBoxDM>(() => IsTouchDIMEnabledGroupState);
            }
        }
        /// <summary>
        /// The upper bound is the lower of the parameter's own maximum and the DALI settings
        /// maximum. For example, with TDDaliMinLevel.MaxValue 254 and featureDS.MaxLevel.Value 200
        /// it gives 200. When any of the four objects is missing it gives 0.
        /// </summary>
        public int StandByDaliLevelMax
        {
            get
            {
                if (featureTDCF != null && featureTDCF.TDDaliMinLevel != null && featureDS != null && featureDS.MaxLevel != null)
                {
                    return Math.Min(featureTDCF.TDDaliMinLevel.MaxValue, featureDS.MaxLevel.Value);
                }
                else { return 0; }
            }
            set
            {
                standByDaliLevelMax = value;
                RaisePropertyChanged(() => StandByDaliLevelMax);
            }
        }

        public int StandByDaliLevelMin
        {
            get
            {
                return standByDaliLevelMin;
            }
            set
            {
                standByDaliLevelMin = value;
                RaisePropertyChanged(() => StandByDaliLevelMin);
            }
        }

        /// <summary>
        /// The level table for the range 1 to 256 is loaded on first read and cached, and later
        /// reads reuse it until the setter replaces it.
        /// </summary>
        public List<T4Tlevel> StandByLevelValues
        {
            get
            {
                if (standByLevelValues == null)
                {
                    standByLevelValues = DataModelHelper.Instance.LoadLevelValues(1d, 256d);
                }
                return standByLevelValues;
            }
            set
            {
                standByLevelValues = value;
                RaisePropertyChanged(() => StandByLevelValues);
            }
        }

        /// <summary>
        /// Looks up the table entry whose Dali equals the standby level and takes LinearOutput when
        /// dimmingCurve is set, otherwise LogOutput. Numeric values below 1 are rounded to one
        /// decimal and larger values to a whole number, then " %" is appended. For example, "0.43"
        /// gives "0.4 %" and "12.6" gives "13 %". Math.Round rounds halves to even, so "12.5" gives
        /// "12 %".
        /// </summary>
        public string StandByOutputLevel
        {
            get
            {
                string standByOutputLevel;
                double val;
                if (dimmingCurve)
                {
                    // FirstOrDefault yields null when no entry matches the level, and that null
                    // becomes "OFF" further down.
                    standByOutputLevel = StandByLevelValues.Where(dl => dl.Dali == standByDaliLevel).Select(dl => dl.LinearOutput).FirstOrDefault();

                    if (double.TryParse(standByOutputLevel, out val))
                    {
                        if ((Convert.ToDouble(standByOutputLevel)) < 1)
                        {
                            val = Math.Round(Convert.ToDouble(standByOutputLevel), 1);
                            standByOutputLevel = val.ToString(CultureInfo.InvariantCulture);
                        }
                        else
                        {
                            val = Math.Round(Convert.ToDouble(standByOutputLevel));
                            standByOutputLevel = val.ToString(CultureInfo.InvariantCulture);
                        }
                    }
                }
                else
                {
                    standByOutputLevel = StandByLevelValues.Where(dl => dl.Dali == standByDaliLevel).Select(dl => dl.LogOutput).FirstOrDefault();
                    if (double.TryParse(standByOutputLevel, out val))
                    {
                        if ((Convert.ToDouble(standByOutputLevel)) < 1)
                        {
                            val = Math.Round(Convert.ToDouble(standByOutputLevel), 1);
                            standByOutputLevel = val.ToString(CultureInfo.InvariantCulture);
                        }
                        else
                        {
                            val = Math.Round(Convert.ToDouble(standByOutputLevel));
                            standByOutputLevel = val.ToString();
                        }
                    }
                }

                // A missing entry or a literal "OFF" is shown as "OFF", and "Mem" is shown without
                // the percent sign.
                if (string.Equals(standByOutputLevel, "OFF") || standByOutputLevel == null)
                {
                    standByOutputLevel = "OFF";
                }
                else
                {
                    standByOutputLevel = standByOutputLevel == "Mem" ? standByOutputLevel : standByOutputLevel + " %";
                }
                return standByOutputLevel;
            }
        }

        /// <summary>
        /// to set status of tdcf group box
        /// </summary>
        public bool TdCfEnabled
        {
            // The flag is written to TDCFEnabled as 0 or 1, and only when that parameter exists.
            get
            {
                return tdcfEnabled;
            }
            set
            {
              Syrovio.Tools.Logging.LogBook.Add(LogCategory.User, LogType.Detail, string.Format("User Input: Feature = {0}, Property = {1}, SetValue = {2}", Title, "TdCfEnabled", value));
                tdcfEnabled = value;
                if (featureTDCF.TDCFEnabled != null)
                {
                    featureTDCF.TDCFEnabled.Value = Convert.ToInt32(tdcfEnabled);
                }
                // When TDCF is switched off and featureTDCF has neither control mode parameter,
                // OperatingMode is set to TouchDim. TouchDimSensorSelected does the same for
                // TDAndCorridorMode when it is switched on.
                if (!tdcfEnabled && featureTDCF.TDControlCFMode == null && featureTDCF.TDControlTDMode == null)
                {
                    featureTDCF.OperatingMode.Value = (int)ModeTouchDim.TouchDim;
                }
                // The name of the changed property is passed so the shared group update knows
                // which of the two toggles triggered it.
                UpdateTDCFEnabledGroup("TdCfEnabled");
            }
        }

        /// <summary>
        /// The two sub-device programs "TDiCorridor-1" and "TDiCorridor-5", matched as exact
        /// strings, get the DaliEd2 fade time list; every other program gets the standard list.
        /// </summary>
        public List<KeyValuePair<int, string>> TDCFFadeTime
        {
            get
            {
                if (SubDeviceProgramName == "TDiCorridor-1" || SubDeviceProgramName == "TDiCorridor-5")
                {
                    return ConstantListValues.Instance.TDCFFadeTimeDaliEd2;
                }
                return ConstantListValues.Instance.TDCFFadeTime;
            }
        }

        /// <summary>
        /// Each read builds a new option list from the fade up parameter's MinValue and MaxValue,
        /// so FadeUpTime must be non-null.
        /// </summary>
        public List<KeyValuePair<int, string>> TDCFFadeUpTime
        {
            get
            {

                return ConstantListValues.Instance.FadeTimeRangeValues(featureTDCF.FadeUpTime.MinValue, featureTDCF.FadeUpTime.MaxValue);
            }
        }

        /// <summary>
        /// The display list is derived from TDCFFadeUpTime. The down time and standby 2 display
        /// lists below reuse the same TDCFFadeUpTimeDisplayValue helper on their own range lists.
        /// </summary>
        public List<KeyValuePair<int, string>> TDCFFadeUpTimeDisplayValue
        {
            get
            {
                return ConstantListValues.Instance.TDCFFadeUpTimeDisplayValue(TDCFFadeUpTime);
            }
        }

        public List<KeyValuePair<int, string>> TDCFFadeDownTime
        {
            get
            {
                return ConstantListValues.Instance.FadeTimeRangeValues(featureTDCF.FadeDownTime.MinValue, featureTDCF.FadeDownTime.MaxValue);
            }
        }

        public List<KeyValuePair<int, string>> TDCFFadeDownTimeDisplayValue
        {
            get
            {
                return ConstantListValues.Instance.TDCFFadeUpTimeDisplayValue(TDCFFadeDownTime);
            }
        }

        public List<KeyValuePair<int, string>> TDCFStandBy2FadeTime
        {
            get
            {
                return ConstantListValues.Instance.FadeTimeRangeValues(featureTDCF.CFFadeTime2.MinValue, featureTDCF.CFFadeTime2.MaxValue);
            }
        }

        public List<KeyValuePair<int, string>> TDCFStandBy2FadeTimeDisplayValue
        {
            get
            {
                return ConstantListValues.Instance.TDCFFadeUpTimeDisplayValue(TDCFStandBy2FadeTime);
            }
        }

        /// <summary>
        /// The hold time list is keyed by the frequency text. For example, if SelectedFrequency
        /// formats as 50, the key is "50Hz". Reading this property also assigns sourceFrequency
        /// from the shared list.
        /// </summary>
        public List<KeyValuePair<int, string>> TDCFHoldeTime
        {
            get
            {
                sourceFrequency = SourceFrequency;
                return ConstantListValues.Instance.TDHoldTimeValues(string.Format("{0}{1}", SelectedFrequency, "Hz"));
            }
        }

        /// <summary>
        /// When PSTimeout is present, each read returns a new list limited to its MinValue and
        /// MaxValue. Otherwise it returns the cached list, which nothing here fills, so the UI gets
        /// an empty list.
        /// </summary>
        public List<KeyValuePair<int, string>> TDCFOpHoldeTime
        {
            get
            {
                if (tdcfopholdTime == null)
                {
                    tdcfopholdTime = new List<KeyValuePair<int, string>>();
                }
                if (featureTDCF != null && featureTDCF.PSTimeout != null)
                {
                    sourceFrequency = SourceFrequency;
                    return ConstantListValues.Instance.TDHoldTimeValues(string.Format("{0}{1}", SelectedFrequency, "Hz"), featureTDCF.PSTimeout.MinValue, featureTDCF.PSTimeout.MaxValue);
                }
                return tdcfopholdTime;
            }
        }

        /// <summary>
        /// Works like TDCFOpHoldeTime, but the range comes from TDStandByTime, and the empty cached
        /// list is returned when that parameter is absent.
        /// </summary>
        public List<KeyValuePair<int, string>> TDCFStandByHoldeTime
        {
            get
            {
                if (tdcfstandByholdeTime == null)
                {
                    tdcfstandByholdeTime = new List<KeyValuePair<int, string>>();
                }
                if (featureTDCF != null && featureTDCF.TDStandByTime != null)
                {
                    sourceFrequency = SourceFrequency;
                    return ConstantListValues.Instance.TDHoldTimeValues(string.Format("{0}{1}", SelectedFrequency, "Hz"), featureTDCF.TDStandByTime.MinValue, featureTDCF.TDStandByTime.MaxValue);
                }
                return tdcfstandByholdeTime;
            }
        }

        #region LightThresholdGraph

        /// <summary>
        /// Created empty on first read so bindings never see null, and replaced whole through the
        /// setter.
        /// </summary>
        public ObservableCollection<object> TickLinelabels
        {
            get
            {
                if(tickLinelabels == null)
                {
                    tickLinelabels = new ObservableCollection<object>();
                }
                return tickLinelabels;
            }
            set
            {
                tickLinelabels = value;
                RaisePropertyChanged(() => TickLinelabels);
            }
        }

        /// <summary>
        /// The value is snapped to the grid DefaultValue + k × Multiplier. For example, with
        /// default 1.0 and multiplier 0.5, an input of 1.7 leaves the remainder 0.2, k = Round(1.4)
        /// = 1, and 1.5 is stored. The remainder is rounded to three decimals before the comparison
        /// with zero. Multiplier must be non-zero, or the decimal modulo throws
        /// DivideByZeroException.
        /// </summary>
        public decimal TimeConstant
        {
            get
            {
                return timeConstant;
            }
            set
            {
              Syrovio.Tools.Logging.LogBook.Add(LogCategory.User, LogType.Detail, string.Format("User Input: Feature = {0}, Property = {1}, SetValue = {2}", Title, "TimeConstant", value));
                //iif value is not in multiples, round to the nearest multiple
                if (Math.Round((value - featureTDCF.TimeConstant.DefaultValue) % (featureTDCF.TimeConstant.Multiplier), 3) == 0)
                {
                    featureTDCF.TimeConstant.Value = value;
                }
                else
                {
                    decimal multiples = Math.Round((value - featureTDCF.TimeConstant.DefaultValue) / (featureTDCF.TimeConstant.Multiplier));
                    decimal roundOff = Math.Round((featureTDCF.TimeConstant.DefaultValue + (featureTDCF.TimeConstant.Multiplier) * multiples), 3);
                    featureTDCF.TimeConstant.Value = roundOff;
                }

                // The backing field is read back from the parameter, so the UI shows the snapped
                // value and not the raw input.
                timeConstant = featureTDCF.TimeConstant.Value;
                RaisePropertyChanged(() => TimeConstant);
                // The sensors group state is recomputed from the LightThreshold property, so a
                // time constant change refreshes the sensor group box alert.
                grpSensors = featureTDCF.GetGroupState<decimal>(() => LightThreshold);
                RaisePropertyChanged<CustomGroupBoxDM>(() => SensorsgroupStatus);
                GetFeatureState(featureTDCF);
            }
        }

        /// <summary>
        /// These bounds are stored and raised for the UI only; the TimeConstant setter does not
        /// clamp to them.
        /// </summary>
        public decimal TimeConstantMax
        {
            get
            {
                return timeConstantMax;
            }
            set
            {
                timeConstantMax = value;
                RaisePropertyChanged(() => TimeConstantMax);
            }
        }

        public decimal TimeConstantMin
        {
            get
            {
                return timeConstantMin;
            }
            set
            {
                timeConstantMin = value;
                RaisePropertyChanged(() => TimeConstantMin);
            }
        }
        #endregion
        /// <summary>
        /// Bounds for the light threshold input, stored and raised like the time constant bounds.
        /// </summary>
        public decimal LightThresholdMax
        {
            get
            {
                return lightThresholdMax;
            }
            set
            {
                lightThresholdMax = value;
                RaisePropertyChanged(() => LightThresholdMax);
            }
        }

        public decimal LightThresholdMin
        {
            get
            {
                return lightThresholdMin;
            }
            set
            {
                lightThresholdMin = value;
                RaisePropertyChanged(() => LightThresholdMin);
            }
        }
        /// <summary>
        /// The localized title is also the Feature value written in every user input log line of
        /// this class.
        /// </summary>
        public override string Title
        {
            get { return Resources.Properties.Resources.IDS_TouchDIM_TouchDIMSensor; }
        }

        /// <summary>
        /// This name is the sender passed to MsgDetails in every broadcast from this view model.
        /// </summary>
        public override string FeatureName
        {
            get { return "TouchDimVM"; }
        }

        /// <summary>
        /// The chart series collections are created empty on first read;
        /// UpdateChartDataWithDispatcher refreshes the chart that uses them.
        /// </summary>
        public ObservableCollection<T4TChartData> TouchDimSensorDataList
        {
            get
            {
                if (touchDimSensorDataList == null)
                {
                    touchDimSensorDataList = new ObservableCollection<T4TChartData>();
                }
                return touchDimSensorDataList;
            }
            set
            {
                touchDimSensorDataList = value;
                RaisePropertyChanged(() => TouchDimSensorDataList);
            }
        }

        public ObservableCollection<T4TChartData> DALIMaxLevel
        {
            get
            {
                if (daliMaxLevel == null)
                {
                    daliMaxLevel = new ObservableCollection<T4TChartData>();
                }
                return daliMaxLevel;
            }
            set
            {
                daliMaxLevel = value;
                RaisePropertyChanged(() => DALIMaxLevel);
            }
        }

        public ObservableCollection<T4TChartData> DALIMinLevel
        {
            get
            {
                if (daliMinLevel == null)
                {
                    daliMinLevel = new ObservableCollection<T4TChartData>();
                }
                return daliMinLevel;
            }
            set
            {
                daliMinLevel = value;
                RaisePropertyChanged(() => DALIMinLevel);
            }
        }

        /// <summary>
        /// When the sensor is selected and neither control mode parameter exists, OperatingMode is
        /// set to TDAndCorridorMode, then the shared group update runs.
        /// </summary>
        public bool TouchDimSensorSelected
        {
            get
            {
                return touchDimSensorSelected;
            }
            set
            {
              Syrovio.Tools.Logging.LogBook.Add(LogCategory.User, LogType.Detail, string.Format("User Input: Feature = {0}, Property = {1}, SetValue = {2}", Title, "TouchDimSensorSelected", value));
                touchDimSensorSelected = value;
                if (touchDimSensorSelected && featureTDCF.TDControlCFMode == null && featureTDCF.TDControlTDMode == null)
                {
                    featureTDCF.OperatingMode.Value = (int)ModeTouchDim.TDAndCorridorMode;
                }
                UpdateTDCFEnabledGroup("TouchDimSensorSelected");
            }
        }

        /// <summary>
        /// Axis captions, label collections, postfixes and the Y maximum are plain bound values;
        /// each setter stores the value and raises its own change notification.
        /// </summary>
        public string XAxisLabel
        {
            get
            {
                return axisXLabel;
            }
            set
            {
                axisXLabel = value;
                RaisePropertyChanged(() => XAxisLabel);
            }
        }

        public ObservableCollection<object> XAxislabels
        {
            get
            {
                if(axisXlabels == null)
                {
                    axisXlabels = new ObservableCollection<object>();
                }
                return axisXlabels;
            }
            set
            {
                axisXlabels = value;
                RaisePropertyChanged(() => XAxislabels);
            }
        }

        public string XAxisPostfix
        {
            get
            {
                return axisXPostfix;
            }
            set
            {
                axisXPostfix = value;
                RaisePropertyChanged(() => XAxisPostfix);
            }
        }

        public string YAxisLabel
        {
            get
            {
                return axisYLabel;
            }
            set
            {
                axisYLabel = value;
                RaisePropertyChanged(() => YAxisLabel);
            }
        }

        public ObservableCollection<object> YAxislabels
        {
            get
            {
                if(axisYlabels == null)
                {
                    axisYlabels = new ObservableCollection<object>();
                }
                return axisYlabels;
            }
            set
            {
                axisYlabels = value;
                RaisePropertyChanged(() => YAxislabels);
            }
        }

        public double YAxisMaxValue
        {
            get
            {
                return axisYMaxValue;
            }
            set
            {
                axisYMaxValue = value;
                RaisePropertyChanged(() => YAxisMaxValue);
            }
        }

        public string YAxisPostfix
        {
            get
            {
                return axisYPostfix;
            }
            set
            {
                axisYPostfix = value;
                RaisePropertyChanged(() => YAxisPostfix);
            }
        }

        /// <summary>
        /// Setting this flag raises the YAxisPostfix change and then redraws the chart.
        /// </summary>
        public bool IsTouchDimChartSelected
        {
            get
            {
                return isTouchDimChartSelected;
            }
            set
            {
                isTouchDimChartSelected = value;
                RaisePropertyChanged(() => YAxisPostfix);
                UpdateChartDataWithDispatcher();
            }
        }

        /// <summary>
        /// IsChartSectionVisible is raised with CanShowChart so the bound chart section re-reads
        /// its visibility.
        /// </summary>
        public override bool CanShowChart
        {
            get
            {
                return canShowChart;
            }
            set
            {
                canShowChart = value;
                RaisePropertyChanged(() => CanShowChart);
                RaisePropertyChanged(() => IsChartSectionVisible);
            }
        }

        /// <summary>
        /// The second condition covers the first, so the option is disabled whenever the
        /// parameter's MinValue equals its MaxValue, meaning it allows only one value. The next
        /// three properties use the same test.
        /// </summary>
        public bool IsLightSensorOptionEnabled
        {
            get
            {
                if (featureTDCF.TDConfigLSEnabled.DefaultValue == featureTDCF.TDConfigLSEnabled.MinValue && featureTDCF.TDConfigLSEnabled.MinValue == featureTDCF.TDConfigLSEnabled.MaxValue
                    || featureTDCF.TDConfigLSEnabled.MinValue == featureTDCF.TDConfigLSEnabled.MaxValue)
                {
                    return false;
                }
                return true;
            }
        }

        public bool IsPresenceDetectionOptionEnabled
        {
            get
            {
                if (featureTDCF.TDConfigPSEnabled.DefaultValue == featureTDCF.TDConfigPSEnabled.MinValue && featureTDCF.TDConfigPSEnabled.MinValue == featureTDCF.TDConfigPSEnabled.MaxValue ||
                    featureTDCF.TDConfigPSEnabled.MinValue == featureTDCF.TDConfigPSEnabled.MaxValue)
                {
                    return false;
                }
                return true;
            }
        }

        /// <summary>
        /// Beyond the single-value test, the holiday option is enabled only while
        /// PresenceSensorEnabled is true.
        /// </summary>
        public bool IsHolidayModeOptionEnabled
        {
            get
            {
                if (featureTDCF.TDConfigHolidayEnabled.DefaultValue == featureTDCF.TDConfigHolidayEnabled.MinValue && featureTDCF.TDConfigHolidayEnabled.MinValue == featureTDCF.TDConfigHolidayEnabled.MaxValue ||
                    featureTDCF.TDConfigHolidayEnabled.MinValue == featureTDCF.TDConfigHolidayEnabled.MaxValue)
                {
                    return false;
                }

                return PresenceSensorEnabled;
            }
        }

        public bool IsAutoDisablePDOptionEnabled
        {
            get
            {
                if (featureTDCF.TDConfigAutoDisPSEnabled.DefaultValue == featureTDCF.TDConfigAutoDisPSEnabled.MinValue && featureTDCF.TDConfigAutoDisPSEnabled.MinValue == featureTDCF.TDConfigAutoDisPSEnabled.MaxValue ||
                    featureTDCF.TDConfigAutoDisPSEnabled.MinValue == featureTDCF.TDConfigAutoDisPSEnabled.MaxValue)
                {
                    return false;
                }
                return true;
            }
        }
        /// <summary>
        /// Returns false when featureTDCF is null; otherwise it returns the parameter object's own
        /// flag.
        /// </summary>
        public override bool IsFeatureDisplayedInUI
        {
            get
            {
                if(featureTDCF != null)
                    return featureTDCF.IsFeatureDisplayedInUI;
                return false;
            }
        }
    }
}
