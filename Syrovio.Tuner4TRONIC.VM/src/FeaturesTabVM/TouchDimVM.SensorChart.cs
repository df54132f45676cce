/*
 * Builds the point lists and axis labels for the touch-dim sensor chart, keeps the DALI, touch-dim
 * and sensor mode choice in step with the feature objects and the duplex communicator, and turns
 * DALI levels into display text. The chart builder writes TouchDimSensorDataList in a fixed order
 * and then reads its entries back by index, so the labels depend on that list holding eight
 * points. UpdateChartDataWithDispatcher queues the rebuild on the UI dispatcher and picks between
 * the sensor and non-sensor charts. The mode helpers change the selection fields, push the
 * resulting mode to featureTDCF and featureDS, and raise change notifications for the bound
 * properties. The remaining helpers map values to and from each property's Off, Initial and
 * DefaultValue.
 */
#region Using Directives

using Syrovio.Tuner4TRONIC.Common;
using Syrovio.Tuner4TRONIC.DataModel;
using Syrovio.Tuner4TRONIC.ProductionSettings;
using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Threading;
using System.Linq.Expressions;
using System.ComponentModel;
using System.Windows.Input;
using System.Windows.Controls;


#endregion

namespace Syrovio.Tuner4TRONIC.VM.FeaturesTabVM
{
    public partial class TouchDimVM : BaseFeatureVM, ITDCFVM
    {
        #region Private Methods
        /// <summary>
        /// Rebuilds the sensor chart as eight points (index 0 to 7) of output level against time,
        /// each time taken from the previous point plus a fade or hold duration. With fade one = 2,
        /// operative hold = 60, fade three = 4 and standby hold = 30, the times are 60, 60, 60, 62,
        /// 122, 182, 186 and 216.
        /// </summary>
        private void UpdateChartData_WithSensor()
        {
            // If any input group shows an error, the lists keep their previous contents and only
            // IsChartSectionVisible is raised.
            if (featureTDCF != null && grpBoxStandyByDaliValue.AlertStatus != AlertStatus.Error &&
           grpSensors.AlertStatus != AlertStatus.Error &&
           grpBoxMainsOnOutputValue.AlertStatus != AlertStatus.Error &&
           grpBoxOperativeDaliValue.AlertStatus != AlertStatus.Error &&
           grpIsTouchDIMControlEnabled.AlertStatus != AlertStatus.Error &&
           grpMainsFrequency.AlertStatus != AlertStatus.Error)
            {
                bool isHoldInfinite = false;


                double operatingTime = 0;
                double outputLevel = 0;
                // All four lists are cleared first, so each call rebuilds the chart rather than
                // appending to it.
                XAxislabels.Clear();
                TouchDimSensorDataList.Clear();
                DALIMaxLevel.Clear();
                DALIMinLevel.Clear();

                outputLevel = 0;
                //Enter
                isHoldInfinite = IsOperativeInfinity();
                // The standby check runs only when the operative level is not infinite.
                if (!isHoldInfinite)
                    isHoldInfinite = IsStandBYInfinity();
                if (!isHoldInfinite)
                {
                    // Points 0 to 2 sit at time 60: one at level 0, then two at the standby level.
                    TouchDimSensorDataList.Add(new T4TChartData(outputLevel, 60, false, Visibility.Collapsed));

                    outputLevel = 0;
                    TouchDimSensorDataList.Add(new T4TChartData(StandByDaliLevel, 60, false, Visibility.Collapsed));
                    // outputLevel was just set to 0, so this point always repeats the standby
                    // level at time 60.
                    TouchDimSensorDataList.Add(new T4TChartData(outputLevel == 0 ? StandByDaliLevel : outputLevel, 60, false, Visibility.Collapsed));
                }
                //Dim 1
                if (featureTDCF != null)
                {
                    // This reads the time of the last point, so it relies on the Enter points
                    // above having been added. If either level is infinite, IsOperativeInfinity or
                    // IsStandBYInfinity has added three points in their place.
                    operatingTime = CFFadeTime(selectedFadeTimeOne);
                    operatingTime = TouchDimSensorDataList[TouchDimSensorDataList.Count - 1].OperatingTime + operatingTime;
                    // From here on, outputLevel is the level kept by the following points.
                    outputLevel = OperativeDaliLevel;
                    // Points 3 and 4 hold the operative level, from the end of fade one until 60
                    // time units later.
                    TouchDimSensorDataList.Add(new T4TChartData(outputLevel, operatingTime, false, Visibility.Collapsed));
                    TouchDimSensorDataList.Add(new T4TChartData(outputLevel, operatingTime + 60, false, Visibility.Collapsed));

                    // The operative hold time is looked up by the selected key and converted by
                    // CFHoldTime; it is added to point 4's time below.
                    operatingTime = CFHoldTime(TDCFOpHoldeTime.Find(x => x.Key == SelectedOptHoldTime).Value);
                }
                // Point 5 marks the end of the operative hold, still at the operative level.
                operatingTime = TouchDimSensorDataList[TouchDimSensorDataList.Count - 1].OperatingTime + operatingTime;
                TouchDimSensorDataList.Add(new T4TChartData(outputLevel, operatingTime, false, Visibility.Collapsed));
                //Dim From Operative to StandBy level
                if (featureTDCF != null)
                {
                    // Point 6 is the end of fade three, where the level drops to the standby
                    // level.
                    operatingTime = CFFadeTime(selectedFadeTimeThree);
                    operatingTime = TouchDimSensorDataList[TouchDimSensorDataList.Count - 1].OperatingTime + operatingTime;
                    outputLevel = StandByDaliLevel;
                    TouchDimSensorDataList.Add(new T4TChartData(outputLevel, operatingTime, false, Visibility.Collapsed));
                    operatingTime = CFHoldTime(TDCFStandByHoldeTime.Find(x => x.Key == SelectedStandByHoldTime).Value);
                }
                // When SelectedStandByHoldTime is 255, point 7 takes the CFHoldTime value as its
                // time directly, without adding point 6's time.
                if (SelectedStandByHoldTime != 255)
                {
                    operatingTime = TouchDimSensorDataList[TouchDimSensorDataList.Count - 1].OperatingTime + operatingTime;
                }
                // Point 7 closes the standby hold; the list now has the eight entries that the
                // label code below reads by index.
                TouchDimSensorDataList.Add(new T4TChartData(outputLevel, operatingTime, false, Visibility.Collapsed));

                TickLinelabels.Clear();
                // Label entries come in two shapes: Key and Value only, or those plus a LabelKey
                // and LabelValue for a caption placed mid-segment.
                XAxislabels.Add(new { Key = Convert.ToInt32(TouchDimSensorDataList[1].OperatingTime), Value = "Enter" });

                int labelKey = Convert.ToInt32(TouchDimSensorDataList[1].OperatingTime);
                int segmentEnd = Convert.ToInt32(TouchDimSensorDataList[3].OperatingTime);
                // LabelKey is the integer midpoint of the segment; with point 1 at 60 and point 3
                // at 62 it is 60 + (62 - 60) / 2 = 61. Convert.ToInt32 rounds a double to the
                // nearest integer, ties to even, and the division truncates.
                labelKey = labelKey + (segmentEnd - labelKey) / 2;
                // The caption for this segment is "N/L" when SelectedFadeTimeOne is 0 and "1"
                // otherwise.
                XAxislabels.Add(new { Key = Convert.ToInt32(TouchDimSensorDataList[3].OperatingTime), Value = "N/L", LabelKey = labelKey, LabelValue = SelectedFadeTimeOne == 0 ? "N/L" : "1" });

                labelKey = Convert.ToInt32(TouchDimSensorDataList[4].OperatingTime);
                // Exit is placed at point 4, the end of the 60-unit step after fade one.
                XAxislabels.Add(new { Key = labelKey, Value = "Exit" });

                // A point 5 time above 600 is drawn at 620. In the example, point 5 is at 182, so
                // the caption goes at 122 + (182 - 122) / 2 = 152.
                segmentEnd = Convert.ToInt32(TouchDimSensorDataList[5].OperatingTime) > 600 ? 620 : Convert.ToInt32(TouchDimSensorDataList[5].OperatingTime);
                labelKey = labelKey + (segmentEnd - labelKey) / 2;
                // Unlike the previous caption, this one shows "N/L" only when SelectedFadeTimeOne
                // is -1.
                XAxislabels.Add(new { Key = Convert.ToInt32(segmentEnd), Value = "N/L", LabelKey = labelKey, LabelValue = SelectedFadeTimeOne == -1 ? "N/L" : "2" });

                labelKey = Convert.ToInt32(TouchDimSensorDataList[5].OperatingTime);
                segmentEnd = Convert.ToInt32(TouchDimSensorDataList[6].OperatingTime);
                labelKey = labelKey + (segmentEnd - labelKey) / 2;
                // The fade-three caption sits between points 5 and 6, at 184 in the example; it
                // reads "N/L" when SelectedFadeTimeThree is 0.
                XAxislabels.Add(new { Key = Convert.ToInt32(TouchDimSensorDataList[6].OperatingTime), Value = "N/L", LabelKey = labelKey, LabelValue = SelectedFadeTimeThree == 0 ? "N/L" : "4" });

                labelKey = Convert.ToInt32(TouchDimSensorDataList[6].OperatingTime);
                segmentEnd = Convert.ToInt32(TouchDimSensorDataList[7].OperatingTime);
                labelKey = labelKey + (segmentEnd - labelKey) / 2;
                // The standby-hold caption sits between points 6 and 7, at 186 + (216 - 186) / 2 =
                // 201 in the example.
                XAxislabels.Add(new { Key = Convert.ToInt32(TouchDimSensorDataList[7].OperatingTime), Value = "N/L", LabelKey = labelKey, LabelValue = SelectedFadeTimeThree == -1 ? "N/L" : "5" });
                YAxislabels.Clear();
                int oldyAxisLevel = 0;
                double yAxisLevel = 0;
                YAxislabels.Add(new { Key = oldyAxisLevel, Value = yAxisLevel });
                // The Y label keys are the output levels of points 5 and 7, converted with
                // Convert.ToInt16, which rounds. The first label's value comes from
                // TDCFOutputLevel.
                oldyAxisLevel = System.Convert.ToInt16(TouchDimSensorDataList[5].OutputLevel);
                yAxisLevel = ApplicationHelper.Instance.TDCFOutputLevel(OperativeOutputLevel);
                YAxislabels.Add(new { Key = oldyAxisLevel, Value = yAxisLevel });
                oldyAxisLevel = System.Convert.ToInt16(TouchDimSensorDataList[7].OutputLevel);
                yAxisLevel = ApplicationHelper.Instance.TDCFOutputLevel(StandByOutputLevel);
                // The label at point 7's level reads "min", and the one at StandByDaliLevelMax
                // reads "max".
                YAxislabels.Add(new { Key = oldyAxisLevel, Value = "min" });
                YAxislabels.Add(new { Key = StandByDaliLevelMax, Value = "max" });

                //Min and Max Timeout

                DALIMaxLevel.Add(new T4TChartData(StandByDaliLevelMax, 0, false, Visibility.Collapsed)); //Enter
                // The max and min reference lines are flat lines from time 0 to 600, at
                // StandByDaliLevelMax and StandByDaliLevel.
                DALIMaxLevel.Add(new T4TChartData(StandByDaliLevelMax, 600, false, Visibility.Collapsed)); //Exit

                DALIMinLevel.Add(new T4TChartData(StandByDaliLevel, 0, false, Visibility.Collapsed)); //Enter
                DALIMinLevel.Add(new T4TChartData(StandByDaliLevel, 600, false, Visibility.Collapsed)); //Exit
            }
            // Raised whether or not the guard above let the chart be rebuilt.
            RaisePropertyChanged(() => IsChartSectionVisible);
        }
        private void UpdateChartDataWithDispatcher()
        {
            // BeginInvoke queues the work on the dispatcher thread and returns at once, so the
            // chart changes after the caller has moved on.
            this.Dispatcher.BeginInvoke((System.Action)(() =>
            {
                GetFeatureState(featureTDCF);
                // When IsTouchDimChartSelected is set, the chart without a sensor is drawn;
                // otherwise this file's sensor chart is drawn.
                if (IsTouchDimChartSelected)
                {
                    UpdateChartData_WithoutSensor();
                }
                else
                {                    
                    UpdateChartData_WithSensor();
                }
            }));
        }

        private void UpdateTDCFEnabledGroup(string propName)
        {
            // The value sent is whatever UpdateUIBinding returns for this property, the new state
            // of the named selection.
            bool isenabled = UpdateUIBinding(propName);
            string[] properties = { propName };
            // The receiver is addressed by this view model's guid followed by
            // "CorridorFunctionalityVM".
            string[] featureIds = { guid.ToString() + "CorridorFunctionalityVM" };
            duplexCommunicator.OnChanged(isenabled, MsgDetails(FeatureName, properties, featureIds));
        }

        private void UpdateStartupMode(ApplicationConstants.TDCFModes mode)
        {
            // Each known mode makes exactly one of the three selection properties true. Any other
            // value leaves them as they were, but the notifications below are still raised.
            switch (mode)
            {
                case ApplicationConstants.TDCFModes.DALI_MODE:
                    DaliSelected = true;
                    CFSelected = false;
                    TouchDimSensorSelected = false;
                    break;
                case ApplicationConstants.TDCFModes.TOUCH_DIM_MODE:
                    TouchDimSensorSelected = true;
                    DaliSelected = false;
                    CFSelected = false;
                    break;
                case ApplicationConstants.TDCFModes.SENSOR_MODE:
                    CFSelected = true;
                    DaliSelected = false;
                    TouchDimSensorSelected = false;
                    break;
            }

            // TdCfEnabled is raised too, so bindings that depend on the overall enabled state
            // refresh along with the three options.
            RaisePropertyChanged(() => DaliSelected);
            RaisePropertyChanged(() => TouchDimSensorSelected);
            RaisePropertyChanged(() => CFSelected);
            RaisePropertyChanged(() => TdCfEnabled);
            
        }
        private bool UpdateUIBinding(string propName)
        {
            // Stays false for a property name not listed in the switch; the mode is still pushed
            // and notifications still raised.
            bool isTdCfEnabled = false;

            // The switch writes the backing fields rather than the properties, then raises the
            // notifications itself at the end.
            switch (propName)
            {
                case "TdCfEnabled":

                    // Turning the feature off falls back to DALI selection with the other two
                    // cleared.
                    isTdCfEnabled = tdcfEnabled;
                    if (isTdCfEnabled == false)
                    {
                        daliSelected = true;
                        touchDimSensorSelected = false;
                        corridorSelected = false;
                    }
                    break;
                case "DaliSelected":
                    // For the three options, selecting one clears the other two. Clearing one
                    // changes nothing else, so the remaining fields keep their values.
                    isTdCfEnabled = daliSelected;
                    if (isTdCfEnabled == true)
                    {
                        daliSelected = true;
                        touchDimSensorSelected = false;
                        corridorSelected = false;
                    }
                    break;
                case "TouchDimSensorSelected":
                    isTdCfEnabled = touchDimSensorSelected;
                    if (isTdCfEnabled == true)
                    {
                        daliSelected = false;
                        touchDimSensorSelected = true;
                        corridorSelected = false;
                    }
                    break;
                case "CFSelected":
                    isTdCfEnabled = corridorSelected;
                    if (isTdCfEnabled == true)
                    {
                        daliSelected = false;
                        touchDimSensorSelected = false;
                        corridorSelected = true;
                    }
                    break;
            }

            // The mode is pushed in order of precedence: DALI, then touch-dim, then sensor.
            // featureTDCF is used without a null check, so it must be set whenever any option is
            // true. featureDS is updated only when present.
            if (DaliSelected)
            {
                featureTDCF.UpdateTDCFMode(ApplicationConstants.TDCFModes.DALI_MODE);
                if (featureDS != null)
                {
                    featureDS.UpdateOperatingMode(ApplicationConstants.TDCFModes.DALI_MODE);
                }
            }
            else if (TouchDimSensorSelected)
            {
                featureTDCF.UpdateTDCFMode(ApplicationConstants.TDCFModes.TOUCH_DIM_MODE);
                if (featureDS != null)
                {
                    featureDS.UpdateOperatingMode(ApplicationConstants.TDCFModes.TOUCH_DIM_MODE);
                }
            }
            else if (CFSelected)
            {
                featureTDCF.UpdateTDCFMode(ApplicationConstants.TDCFModes.SENSOR_MODE);
                if (featureDS != null)
                {
                    featureDS.UpdateOperatingMode(ApplicationConstants.TDCFModes.SENSOR_MODE);
                }
            }

            RaisePropertyChanged(() => TdCfEnabled);
            RaisePropertyChanged(() => DaliSelected);
            RaisePropertyChanged(() => TouchDimSensorSelected);
            RaisePropertyChanged(() => CFSelected);
            // Returns the new value of the field named by propName, such as tdcfEnabled for
            // "TdCfEnabled".
            return isTdCfEnabled;
        }

        #region Events
        void DuplexCommunicatortoBroadcast_NotifyChanged(object sender, FeatureEventArgs e)
        {
            // Only broadcasts whose first property name is "SelectedValue" are handled;
            // PropertiesName must hold at least one entry.
            if (e.PropertiesName[0] == "SelectedValue")
            {
                if (featureTDCF != null)
                {
                    RaisePropertyChanged(() => IsFeatureDisplayedInUI);
                    RaisePropertyChanged(() => IsColourValuesToBeDisplayedInUI);
                    RaisePropertyChanged(() => IsChannel2ValuesToBeDisplayedInUI);
                    RaisePropertyChanged(() => MainsPowerOnLevelCH1TitleToBedisplayedBasedonSelectedOperatingMode);
                    RaisePropertyChanged(() => OperativeSettingsCH1TitleToBedisplayedBasedonSelectedOperatingMode);
                    RaisePropertyChanged(() => IsChartAvailableForTheFeature);
                    RaisePropertyChanged(() => IsChartSectionVisible);
                    RaisePropertyChanged(() => IsTunableWhitePremiumLicenseIsAvailable);
                    // The feature state is refreshed after the display-related properties have
                    // been raised.
                    GetFeatureState(featureTDCF);
                }
            }
        }
        #endregion
        private string GetOutputLevelToBeDisplayedBasedonOperativeSettingsValue(int operativeDaliLevel)
        {
            String displayText = "";
            // This method reads the dimmingCurve field, while the power-on variant reads the
            // DimmingCurve property.
            if (dimmingCurve)
            {
                // The linear or the logarithmic output column is chosen by the dimming curve. With
                // no row for the DALI level, displayText is null and is shown as "OFF".
                displayText = OperativeLevelValues.Where(dl => dl.Dali == operativeDaliLevel)
                        .Select(dl => dl.LinearOutput)
                        .FirstOrDefault();
                // if the data in DataModel.xml in DimmingCurve as 0.01 then it should be displayed as 0.1
                double numericValue;
                // Text that parses as a number is reformatted. Values below 1 keep one decimal
                // (0.26 becomes "0.3") and others are rounded to a whole number with ties to even
                // (12.6 becomes "13", 2.5 becomes "2"). Parsing uses the current culture, output
                // the invariant culture. Text such as "Mem" is left as it is.
                if (double.TryParse(displayText, out numericValue))
                {
                    if (Convert.ToDouble(displayText) < 1)
                    {
                        numericValue = Math.Round(Convert.ToDouble(displayText), 1);
                        displayText = numericValue.ToString(CultureInfo.InvariantCulture);
                    }
                    else
                    {
                        numericValue = Math.Round(Convert.ToDouble(displayText));
                        displayText = numericValue.ToString(CultureInfo.InvariantCulture);
                    }
                }
            }
            else
            {
                displayText = OperativeLevelValues.Where(dl => dl.Dali == operativeDaliLevel)
                    .Select(dl => dl.LogOutput)
                    .FirstOrDefault();
                // if the data in DataModel.xml in not DimmingCurve as 0.01 then it should be displayed as 0.1
                double numericValue;
                if (double.TryParse(displayText, out numericValue))
                {
                    if (Convert.ToDouble(displayText) < 1)
                    {
                        numericValue = Math.Round(Convert.ToDouble(displayText), 1);
                        displayText = numericValue.ToString(CultureInfo.InvariantCulture);
                    }
                    else
                    {
                        numericValue = Math.Round(Convert.ToDouble(displayText));
                        displayText = numericValue.ToString(CultureInfo.InvariantCulture);
                    }
                }
            }

            // A missing row or "OFF" gives "OFF", "Mem" is kept unchanged, and any other text gets
            // " %" appended, so 12.6 is shown as "13 %".
            if (displayText == "OFF" || displayText == null)
                displayText = "OFF";
            else
                displayText = String.Equals(displayText, "Mem") ? displayText : displayText + " %";
            // Each call also raises the standby warning and level notifications, so computing the
            // text refreshes those bindings as well.
            RaisePropertyChanged(() => MinWarningStandbyDaliLevel);
            RaisePropertyChanged(() => MaxWarningStandbyDaliLevel);
            RaisePropertyChanged(() => StandByDaliLevel);
            return displayText;
        }

        private int GetValueToBeUpdatedInDataModelWhenlastStoredOptionIsChecked(int propertyValueWhichIsDisplayedInUI, bool uselastStoreOptionIsChecked, DataModel.PropertyBase<int> propertyToBeChecked)
        {

            // When the last-stored box is checked and the property supports Off, the Off value is
            // stored, whatever the UI shows.
            if (uselastStoreOptionIsChecked && propertyToBeChecked != null && propertyToBeChecked.IsOffSupported)
            {

                return propertyToBeChecked.Off;
            }
            // A UI value equal to Off is not stored as Off when the box is unchecked: it is
            // replaced by Initial if supported, otherwise by DefaultValue. With Off 10, Initial 5
            // and a UI value of 10, the result is 5.
            if (propertyToBeChecked != null && propertyToBeChecked.IsOffSupported && propertyValueWhichIsDisplayedInUI == propertyToBeChecked.Off)
            {
                if (!propertyToBeChecked.IsInitialValueSupported)
                {
                    return propertyToBeChecked.DefaultValue;
                }
                else
                {
                    return propertyToBeChecked.Initial;
                }
            }
            // Also the result for a null property, where neither rule applies.
            return propertyValueWhichIsDisplayedInUI;
        }

        /// <summary>
        /// Formats the mains power-on level with the same lookup, rounding and suffix rules as the
        /// operative-level method, but reads the MainsOnOutputLevel table and raises only
        /// StandByDaliLevel.
        /// </summary>
        private string GetOutputLevelToBeDisplayedBasedonPowerONSettingsValue(int selectedMainsPowerONLevel)
        {
            String displayText = "";

            if (DimmingCurve)
            {
                displayText = MainsOnOutputLevel.Where(dl => dl.Dali == selectedMainsPowerONLevel)
                        .Select(dl => dl.LinearOutput)
                        .FirstOrDefault();
                // if the data in DataModel.xml in DimmingCurve as 0.01 then it should be displayed as 0.1
                double numericValue;
                if (double.TryParse(displayText, out numericValue))
                {
                    if (Convert.ToDouble(displayText) < 1)
                    {
                        numericValue = Math.Round(Convert.ToDouble(displayText), 1);
                        displayText = numericValue.ToString(CultureInfo.InvariantCulture);
                    }
                    else
                    {
                        numericValue = Math.Round(Convert.ToDouble(displayText));
                        displayText = numericValue.ToString(CultureInfo.InvariantCulture);
                    }
                }
            }
            else
            {
                displayText = MainsOnOutputLevel.Where(dl => dl.Dali == selectedMainsPowerONLevel)
                    .Select(dl => dl.LogOutput)
                    .FirstOrDefault();
                // if the data in DataModel.xml in not DimmingCurve as 0.01 then it should be displayed as 0.1
                double numericValue;
                if (double.TryParse(displayText, out numericValue))
                {
                    if (Convert.ToDouble(displayText) < 1)
                    {
                        numericValue = Math.Round(Convert.ToDouble(displayText), 1);
                        displayText = numericValue.ToString(CultureInfo.InvariantCulture);
                    }
                    else
                    {
                        numericValue = Math.Round(Convert.ToDouble(displayText));
                        displayText = numericValue.ToString(CultureInfo.InvariantCulture);
                    }
                }
            }

            if (displayText == "OFF" || displayText == null)
                displayText = "OFF";
            else
                displayText = String.Equals(displayText, "Mem") ? displayText : displayText + " %";
            RaisePropertyChanged(() => StandByDaliLevel);
            return displayText;
        }

        private bool GetUseLastStoredOptionValueBasedOnPropertyValue(PropertyBase<int> propertyToBeChecked)
        {
            // True only when the property exists, supports Off and currently holds its Off value;
            // a null property gives false.
            if (propertyToBeChecked != null && propertyToBeChecked.IsOffSupported && propertyToBeChecked.Value == propertyToBeChecked.Off)
            {

                return true;
            }
            return false;
        }

        /// <summary>
        /// Applies the same test as GetUseLastStoredOptionValueBasedOnPropertyValue, so both give
        /// the same result for the same property.
        /// </summary>
        private bool IsValueEqualsToOffValue(PropertyBase<int> datamodelProperty)
        {
            if (datamodelProperty != null && datamodelProperty.IsOffSupported && datamodelProperty.Value == datamodelProperty.Off)
            {
                return true;
            }
            return false;
        }
        #endregion
    }
}
