/*
 * Keeps the touch-dim view model in step with its feature data and with the other feature view
 * models. Notifications from those view models come through the communicator set up in
 * InitializeDuplexCommunicator and arrive in DuplexCommunicator_NotifyChanged. That handler copies
 * the sent value into a backing field, raises the matching property changes, and recomputes group
 * states and the tile icon through GetFeatureState, then calls UpdateChartDataWithDispatcher.
 * UpdateChartData_WithoutSensor rebuilds the chart series and axis labels from the current levels,
 * using CFFadeTime and CFHoldTime to turn list selections into x-axis offsets. The featureTDCF
 * field is read by most of these methods, and several check it for null first.
 */
using Syrovio.Tuner4TRONIC.BL;
using Syrovio.Tuner4TRONIC.Common;
using Syrovio.Tuner4TRONIC.DataModel;
using Syrovio.Tuner4TRONIC.DevelopmentSettings;
using Syrovio.Tuner4TRONIC.Resources;
using Syrovio.Tuner4TRONIC.T4TCloudServices;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;

namespace Syrovio.Tuner4TRONIC.VM.FeaturesTabVM
{
    public partial class TouchDimVM : BaseFeatureVM, ITDCFVM
    {
        #region Methods

        /// <summary>
        /// This method is called to inform the UI to update all dependent license specific variables.
        /// </summary>
        public override void UpdateLicenseSpecificInformation()
        {
            // Nothing stored changes here; raising these names makes bound views read each getter
            // again, including the foreground getters whose results can depend on the license.
            this.RaisePropertyChanged(() => this.IsTunableWhitePremiumLicenseIsAvailable);
            this.RaisePropertyChanged(() => this.Enabled);
            this.RaisePropertyChanged(() => this.SelectedMainsOnDaliLevelForeground);
            this.RaisePropertyChanged(() => this.MainsPowerOnColourForeground);
            this.RaisePropertyChanged(() => this.OperativeSettingsColourForeground);
            this.RaisePropertyChanged(() => this.OperativeDaliLevelForeground);
            this.RaisePropertyChanged(() => this.StandByDaliLevelForeground);
        }

        /// <summary>
        /// Resetto default value.
        /// </summary>
        internal sealed override bool ResettoDefaultValue()
        {
            // The UI is rebound only when ResetDefault reports success. Passing the tdcfEnabled
            // field back through the TdCfEnabled setter makes the setter's logic run again with
            // the reset value.
            if (this.featureTDCF.ResetDefault())
            {
                BindDataModelToUI();
                this.TdCfEnabled = this.tdcfEnabled;
            }
            // Returns true whether or not the reset succeeded, so callers cannot use the result to
            // detect a failed reset.
            return true;
        }

        /// <summary>
        /// This method is called to checks whether [can reset to default].
        /// </summary>
        internal override bool CanShowResetWarning()
        {
            // Without a feature object, the method returns true so the reset warning is still
            // offered; otherwise the answer is CanResetToDefault's result.
            if (featureTDCF != null)
            {
                if (featureTDCF.CanResetToDefault())
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Method to set state of the tile in the Application
        /// </summary>
        /// <param name="featureTDCF">Based on highest group state value method will set 
        /// to which icon to be shown</param>
        private void GetFeatureState(FeatureTDCF featureTDCF)
        {
            // Stays None unless the feature is in programming mode and this ECG is selected for
            // programming, so the tile shows no icon otherwise.
            AlertStatus highestState = AlertStatus.None;

            if (featureTDCF.Programming && this.IsCurrentECGSelectedForProgramming)
            {
                // These names are plain string literals, so the compiler does not check them
                // against the real property names.
                var propertyNames = new List<string>()
                {
                    "StandByDaliLevel",
                    "ShortPushEnabled",
                    "SelectedMainsOnDaliLevel",
                    "MainsPowerOnColourValue",
                    "SelectedMainsPowerOnDaliLevelCH2",
                    "OperativeDaliLevel",
                    "OperativeSettingsColourValue",
                    "SelectedOperativeDaliLevelCH2",
                    "LightThreshold",
                    "CCTControlShortPushEnabled"
                };

                foreach (var itemState in featureTDCF.GetGroupStateList(propertyNames).ToList())
                {
                    // Keeps the largest AlertStatus by its enum order. For example, group states
                    // of Info, Error and Warning end as Error.
                    if (itemState.AlertStatus > highestState)
                    {
                        highestState = itemState.AlertStatus;
                    }
                }
            }
            else
            {
                highestState = AlertStatus.None;
            }

            switch (highestState)
            {
                case AlertStatus.None:
                    FeatureStateIcon = string.Empty;
                    break;
                // Info is treated like None, so only Warning and Error put an icon on the tile.
                case AlertStatus.Info:
                    FeatureStateIcon = string.Empty;
                    break;
                case AlertStatus.Warning:
                    FeatureStateIcon = ResourceHandler.GetCommonImagePath("Action_Warning_48x48.png");
                    break;
                case AlertStatus.Error:
                    FeatureStateIcon = ResourceHandler.GetCommonImagePath("Action_Error_48x48.png");
                    break;
                default:
                    FeatureStateIcon = string.Empty;
                    break;
            }
        }

        /// <summary>
        /// To find corridor functionality fade time
        /// </summary>
        /// <param name="input">Selected Fade time in GUI</param>
        /// <returns>Integer value</returns>
        private double CFFadeTime(int input)
        {
            // Converts the selected key into its position in TDCFFadeTime, so the chart offset
            // depends on the entry's position in the list and not on the key's value.
            int fadeTimeIndex = TDCFFadeTime.IndexOf(TDCFFadeTime.Find(x => x.Key == input));
            int totalcount = TDCFFadeTime.Count;

            // The division is done on integers before the multiplication. With 16 entries, 90 / 16
            // gives 5, so the entry at index 3 maps to 15 and not 16.875. An empty list throws
            // DivideByZeroException.
            return (90 / totalcount) * fadeTimeIndex;
        }

        /// <summary>
        /// To find corridor functionality hold time
        /// </summary>
        /// <param name="input">Selected Hold time in GUI</param>
        /// <returns>Integer value</returns>
        private double CFHoldTime(string input)
        {
            double holdtime;

            if (string.IsNullOrEmpty(input))
            {
                return 0;
            }

            var timeParts = input.Split(':');
            decimal mm, ss, ms;
            // The comparison goes through ToUpper, so "off" and "Off" also give a hold time of 0.
            if (input.ToUpper().Equals("OFF"))
            {
                holdtime = 0;
            }
            else if (input.ToUpper().Equals("OO"))
            {
                holdtime = 620;
            }
            else
            {
                // Failed parses leave the field at 0. Input that is not "OFF" or "OO" and has
                // fewer than three colon-separated parts makes timeParts[1] or timeParts[2] throw
                // IndexOutOfRangeException.
                decimal.TryParse(timeParts[0], out mm);
                decimal.TryParse(timeParts[1], out ss);
                decimal.TryParse(timeParts[2], out ms);
                // The first part is weighted by 3600 and the second by 60; the sum is divided by
                // 256 and then multiplied by 16. For example, "01:02:03" gives 3600 + 120 + 3 =
                // 3723, and 3723 / 256 * 16 = 232.6875.
                holdtime = ((Convert.ToDouble(mm * 60 * 60) + Convert.ToDouble(ss * 60) + Convert.ToDouble(ms)) / 256) * 16;
            }

            return holdtime;
        }

        /// <summary>
        /// Duplex communicator notify changed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="FeatureEventArgs"/> instance containing the event data.</param>
        private void DuplexCommunicator_NotifyChanged(object sender, FeatureEventArgs e)
        {
            // The sender carries the new value, not the object that raised the event. Each cast
            // below throws InvalidCastException if the value has a different type, and only the
            // first entry of PropertiesName is examined.
            if (e.FeaturesName == "CorridorFunctionalityVM")
            {
                if (e.PropertiesName[0] == "TdCfEnabled")
                {
                    // The backing field is written directly and the change is raised by hand.
                    // UpdateUIBinding then receives the property name so that dependent bindings
                    // can follow.
                    tdcfEnabled = (bool)sender;
                    this.RaisePropertyChanged(() => this.TdCfEnabled);
                    UpdateUIBinding(e.PropertiesName[0]);
                }
                else if (e.PropertiesName[0] == "DaliSelected")
                {
                    daliSelected = (bool)sender;
                    this.RaisePropertyChanged(() => this.DaliSelected);
                }
                else if (e.PropertiesName[0] == "CFSelected")
                {
                    corridorSelected = (bool)sender;
                    this.RaisePropertyChanged(() => this.CFSelected);
                }
                else if (e.PropertiesName[0] == "TouchDimSensorSelected")
                {
                    touchDimSensorSelected = (bool)sender;
                    this.RaisePropertyChanged(() => this.TouchDimSensorSelected);
                }
                else if (e.PropertiesName[0] == "SelectedFrequency")
                {
                    // The hold-time lists and the two selected hold times are raised together with
                    // the frequency, so their bindings are read again after the frequency changes.
                    selectedFrequency = (int)sender;
                    this.RaisePropertyChanged(() => this.SelectedFrequency);
                    this.RaisePropertyChanged(() => this.TDCFOpHoldeTime);
                    this.RaisePropertyChanged(() => this.TDCFStandByHoldeTime);
                    this.RaisePropertyChanged(() => this.SelectedOptHoldTime);
                    this.RaisePropertyChanged(() => this.SelectedStandByHoldTime);
                }
                else if (e.PropertiesName[0] == "SelectedFadeTimeOne")
                {
                    selectedFadeTimeOne = (int)sender;
                    this.RaisePropertyChanged(() => this.SelectedFadeTimeOne);
                    // Fade-time changes from the corridor view model also refresh the tile icon,
                    // because fade selections can affect the group states.
                    GetFeatureState(featureTDCF);
                }
                else if (e.PropertiesName[0] == "StandBy2FadeTime")
                {
                    standBy2fadeTime = (int)sender;
                    this.RaisePropertyChanged(() => this.StandBy2FadeTime);
                }
                else if (e.PropertiesName[0] == "SelectedFadeTimeThree")
                {
                    selectedFadeTimeThree = (int)sender;
                    this.RaisePropertyChanged(() => this.SelectedFadeTimeThree);
                    GetFeatureState(featureTDCF);
                }
                else if (e.PropertiesName[0] == "ShortPushEnabled")
                {
                    shortPushEnabled = (bool)sender;
                    this.RaisePropertyChanged(() => this.ShortPushEnabled);
                    // Each of the three push toggles refreshes grpIsTouchDIMControlEnabled from
                    // the ShortPushEnabled group, so one group state covers short, double and long
                    // push.
                    grpIsTouchDIMControlEnabled = featureTDCF.GetGroupState(() => ShortPushEnabled); //Touch DIM Control part
                    this.RaisePropertyChanged(() => this.IsTouchDIMEnabledGroupState);
                    GetFeatureState(featureTDCF); //Tile State
                }
                else if (e.PropertiesName[0] == "DoublePushEnabled")
                {
                    doublePushEnabled = (bool)sender;
                    this.RaisePropertyChanged(() => this.DoublePushEnabled);
                    grpIsTouchDIMControlEnabled = featureTDCF.GetGroupState(() => ShortPushEnabled);//Touch DIM Control part
                    this.RaisePropertyChanged(() => this.IsTouchDIMEnabledGroupState);
                    GetFeatureState(featureTDCF); //Tile State
                }
                else if (e.PropertiesName[0] == "LongPushEnabled")
                {
                    longPushEnabled = (bool)sender;
                    this.RaisePropertyChanged(() => this.LongPushEnabled);
                    grpIsTouchDIMControlEnabled = featureTDCF.GetGroupState(() => ShortPushEnabled);//Touch DIM Control part
                    this.RaisePropertyChanged(() => this.IsTouchDIMEnabledGroupState);
                    GetFeatureState(featureTDCF); //Tile State
                }
                else if (e.PropertiesName[0] == "IsChecked")
                {
                    // The change is raised only when the value actually differs, which avoids
                    // redundant notifications. The same guard repeats for each feature that sends
                    // IsChecked.
                    if (isChecked != (bool)sender)
                    {
                        isChecked = (bool)sender;
                        this.RaisePropertyChanged(() => this.IsChecked);
                    }
                }

            }

            // This is a separate if, not part of the corridor chain. The else-if branches that
            // follow attach to this check, so OperatingModeVM and the lamp and emergency features
            // are tested only when the sender is not DaliSettingsVM.
            if (e.FeaturesName == "DaliSettingsVM")
            {
                if (e.PropertiesName[0] == "MaxLevelDaliValue") //50%
                {
                    // Only an int sender is acted on; any other type leaves the standby level
                    // unchanged and raises nothing.
                    if (sender is int)
                    {
                        // A new DALI maximum caps the standby level. Its upper bound,
                        // StandByDaliLevelMax, is the lower of the feature's own maximum and the new
                        // DALI maximum, so it can grow as well as shrink.
                        int maximumlevel = StandByDaliLevelMax;
                        // Clamps the level down only. For example, a standby level of 200 with a
                        // maximum of 180 becomes 180, while a level of 150 is kept.
                        if (standByDaliLevel > maximumlevel)//50%
                        {
                            standByDaliLevel = maximumlevel;
                        }
                        this.RaisePropertyChanged(() => this.StandByDaliLevel);
                        this.RaisePropertyChanged(() => this.StandByDaliLevelMax);
                        this.RaisePropertyChanged(() => this.PhysicalMinLevel);
                    }
                }
                else if (e.PropertiesName[0] == "MinLevelDaliValue") // 10% // standby level
                {
                    if (sender is int)
                    {
                        // The sent value is used only as a type check. The standby level is taken
                        // from featureDS.MinLevel and written back into
                        // featureTDCF.TDDaliMinLevel, so the standby level follows the DALI
                        // minimum.
                        standByDaliLevel = featureDS.MinLevel.Value;
                        featureTDCF.TDDaliMinLevel.Value = standByDaliLevel;
                        grpBoxStandyByDaliValue = featureTDCF.GetGroupState(() => StandByDaliLevel);
                        this.RaisePropertyChanged(() => this.StandByDaliGroupState);
                        // RefreshUI runs after the group state is updated and before the tile icon
                        // is recomputed, so the tile reflects the new minimum.
                        this.RefreshUI();
                        GetFeatureState(featureTDCF);
                    }
                }
                else if (e.PropertiesName[0] == "DimmingCurve")
                {
                    if (sender is bool)
                    {
                        // The curve flag comes from featureDS, not from the sent bool: a stored
                        // value of 1 gives true and any other value gives false.
                        dimmingCurve = featureDS.DimmingCurve.Value == 1 ? true : false;
                        this.RaisePropertyChanged(() => this.DimmingCurve);
                        this.RaisePropertyChanged(() => this.SelectedMainsOnOutputLevel);
                        this.RaisePropertyChanged(() => this.OperativeOutputLevel);
                        this.RaisePropertyChanged(() => this.StandByOutputLevel);
                        // The output levels and warning limits are raised again because they are
                        // computed through the dimming curve.
                        this.RaisePropertyChanged(() => this.MinWarningMainsOnOutputLevel);
                        this.RaisePropertyChanged(() => this.MaxWarningMainsOnOutputLevel);
                        this.RaisePropertyChanged(() => this.MinWarningOperativeDaliLevel);
                        this.RaisePropertyChanged(() => this.MaxWarningOperativeDaliLevel);
                        this.RaisePropertyChanged(() => this.StandByDaliLevelForeground);
                        this.RaisePropertyChanged(() => this.OperativeDaliLevelForeground);
                        this.RaisePropertyChanged(() => this.SelectedMainsOnDaliLevelForeground);

                        grpBoxStandyByDaliValue = featureTDCF.GetGroupState(() => StandByDaliLevel);
                        this.RaisePropertyChanged(() => this.StandByDaliGroupState);
                        GetFeatureState(featureTDCF);
                    }
                }
                else if (e.PropertiesName[0] == "IsChecked")
                {
                    if (isChecked != (bool)sender)
                    {
                        isChecked = (bool)sender;
                        this.RaisePropertyChanged(() => this.IsChecked);
                    }
                }

            }
            else if ((e.FeaturesName == "OperatingModeVM") && (e.PropertiesName[0] == "IsChecked"))
            {
                if (isChecked != (bool)sender)
                {
                    isChecked = (bool)sender;
                    this.RaisePropertyChanged(() => this.IsChecked);
                }
            }
            else if (((e.FeaturesName == "LampAndEnergySavingVM") || (e.FeaturesName == "EmergencyModeVM")) && (e.PropertiesName[0] == "IsChecked"))
            {
                if (isChecked != (bool)sender)
                {
                    isChecked = (bool)sender;
                    this.RaisePropertyChanged(() => this.IsChecked);
                }
            }
            // With this line the the tile state also updated when a user changes a benefit which will 
            // change the min dim level value or pwm setting.
            if ((e.PropertiesName[0] == "OperatingCurrent") || (e.PropertiesName[0] == "IsDIMToDarkEnabledOptionIsChecked"))
            {
                GetFeatureState(featureTDCF);
            }
            // Reached for every notification, whether or not any branch matched, so the chart is
            // refreshed after each event.
            UpdateChartDataWithDispatcher();
        }

        /// <summary>
        /// Initializes the duplex communicator.
        /// </summary>
        /// <param name="guid">The unique identifier.</param>
        private void InitializeDuplexCommunicator(Guid guid)
        {
            // A new communicator is created for this GUID under the name "TouchDimVM" and replaces
            // any communicator stored earlier.
            this.duplexCommunicator = new DuplexCommunicator(guid, "TouchDimVM");
            // Removing the handler before adding it keeps exactly one subscription of this handler
            // on the communicator.
            this.duplexCommunicator.NotifyChanged -= new FeatureNotification(this.DuplexCommunicator_NotifyChanged);
            this.duplexCommunicator.NotifyChanged += new FeatureNotification(this.DuplexCommunicator_NotifyChanged);
        }

        /// <summary>
        /// Checked Operative Level is Infinity.
        /// </summary>
        private bool IsOperativeInfinity()
        {
            double sumfadeTimeHoldTime = 0; bool flag = false;
            // Acts only when the hold-time key 255 is selected. It then appends three points at
            // the operative level, at x 0, 60 and 60, and reports true to the caller.
            if (featureTDCF != null && SelectedOptHoldTime == 255)
            {
                sumfadeTimeHoldTime = CFHoldTime(TDCFOpHoldeTime.Find(x => x.Key == SelectedOptHoldTime).Value);
                double operativelevel = this.OperativeDaliLevel;
                // Points are appended without clearing TouchDimSensorDataList, so they follow
                // whatever the list already holds.
                this.TouchDimSensorDataList.Add(new T4TChartData(operativelevel, 0, false));
                this.TouchDimSensorDataList.Add(new T4TChartData(operativelevel, 60, false));
                this.TouchDimSensorDataList.Add(new T4TChartData(operativelevel, 60, false));
                flag = true;
            }
            return flag;
        }

        /// <summary>
        /// Checked StandBy Level is Infinity.
        /// </summary>
        private bool IsStandBYInfinity()
        {
            double sumfadeTimeHoldTime = 0; bool flag = false;
            // Works like IsOperativeInfinity but uses the standby hold-time key and the standby
            // level.
            if (featureTDCF != null && SelectedStandByHoldTime == 255)
            {
                double standbylevel = this.StandByDaliLevel;
                sumfadeTimeHoldTime = CFHoldTime(TDCFStandByHoldeTime.Find(x => x.Key == SelectedStandByHoldTime).Value);
                this.TouchDimSensorDataList.Add(new T4TChartData(standbylevel, 0, false));
                this.TouchDimSensorDataList.Add(new T4TChartData(standbylevel, 60, false));
                this.TouchDimSensorDataList.Add(new T4TChartData(standbylevel, 60, false));
                flag = true;
            }
            return flag;
        }

        /// <summary>
        /// Update chart data in case with graph.
        /// </summary>
        private void UpdateChartData_WithoutSensor()
        {
            if (featureTDCF != null)
            {
                // The chart is rebuilt only when none of the six group states is in Error.
                // Otherwise the collections are not cleared, and the previous series and labels
                // remain.
                if (((this.grpBoxStandyByDaliValue.AlertStatus != AlertStatus.Error) &&
                    (this.grpSensors.AlertStatus != AlertStatus.Error) &&
                    (this.grpBoxMainsOnOutputValue.AlertStatus != AlertStatus.Error) &&
                    (this.grpBoxOperativeDaliValue.AlertStatus != AlertStatus.Error)
                    && this.grpIsTouchDIMControlEnabled.AlertStatus != AlertStatus.Error)
                    && this.grpMainsFrequency.AlertStatus != AlertStatus.Error)
                {
                    int flag = 0;
                    int i; int sizeofoperatingTime;
                    double operatingTime = 0, outputLevel = 0;
                    XAxislabels.Clear();
                    TouchDimSensorDataList.Clear();
                    DALIMaxLevel.Clear();
                    DALIMinLevel.Clear();

                    outputLevel = 0;

                    // flag is always 0 at this point, so the first three points are always added:
                    // (0, 60), (standby, 60) and (standby, 60).
                    if (flag == 0)
                    {
                        this.TouchDimSensorDataList.Add(new T4TChartData(outputLevel, 60, false));
                        outputLevel = 0;
                        this.TouchDimSensorDataList.Add(new T4TChartData(StandByDaliLevel, 60, false));
                        // outputLevel was set to 0 just above, so this point always uses
                        // StandByDaliLevel.
                        this.TouchDimSensorDataList.Add(new T4TChartData((outputLevel == 0) ? StandByDaliLevel : outputLevel, 60, false));
                    }
                    if (featureTDCF != null)
                    {
                        // Each x value builds on the previous point's x. For example, with 16 fade
                        // entries and fade one at index 3, the offset is 15, giving points at x 75
                        // and x 135 at the operative level.
                        operatingTime = CFFadeTime(selectedFadeTimeOne);
                        operatingTime = this.TouchDimSensorDataList[this.TouchDimSensorDataList.Count - 1].OperatingTime + operatingTime;
                        outputLevel = OperativeDaliLevel;
                        this.TouchDimSensorDataList.Add(new T4TChartData(outputLevel, operatingTime, false));
                        this.TouchDimSensorDataList.Add(new T4TChartData(outputLevel, operatingTime + 60, false));
                        operatingTime = 0;
                    }
                    if (featureTDCF != null)
                    {
                        if (TDCFFadetimeVisibility)
                        {
                            // The second fade counts only when TDCFFadetimeVisibility is true.
                            // Otherwise the standby point is placed at the same x as the operative
                            // end point.
                            operatingTime = CFFadeTime(StandBy2FadeTime);
                        }
                        else
                        {
                            operatingTime = 0;
                        }
                        operatingTime = this.TouchDimSensorDataList[this.TouchDimSensorDataList.Count - 1].OperatingTime + operatingTime;
                        outputLevel = this.StandByDaliLevel;
                        this.TouchDimSensorDataList.Add(new T4TChartData(outputLevel, operatingTime, false));
                        operatingTime = CFHoldTime(TDCFStandByHoldeTime.Find(x => x.Key == SelectedStandByHoldTime).Value);
                    }
                    operatingTime = this.TouchDimSensorDataList[this.TouchDimSensorDataList.Count - 1].OperatingTime;
                    // Adds a seventh point (index 6) at the standby level and the same x as the
                    // point before it. The fixed indexes 1 to 6 used below depend on this exact
                    // count and order.
                    this.TouchDimSensorDataList.Add(new T4TChartData(outputLevel, operatingTime, false));
                    this.TickLinelabels.Clear();
                    i = Convert.ToInt32(this.TouchDimSensorDataList[1].OperatingTime);
                    this.XAxislabels.Add(new
                    {
                        Key = i,
                        Label = "On",
                    });
                    sizeofoperatingTime = Convert.ToInt32(this.TouchDimSensorDataList[3].OperatingTime);
                    // The second label sits halfway between two points, using integer division.
                    // With the example times 60 and 75, the midpoint key is 60 + 15 / 2 = 67.
                    i = i + ((sizeofoperatingTime - i) / 2);
                    this.XAxislabels.Add(new
                    {
                        Key = sizeofoperatingTime,
                        Label = "N/L",
                        KeySecond = i,
                        LabelSecond = (SelectedFadeTimeOne != 0) ? "1" : "N/L",
                    });
                    i = Convert.ToInt32(this.TouchDimSensorDataList[4].OperatingTime);
                    this.XAxislabels.Add(new
                    {
                        Key = i,
                        Label = "Off",
                    });
                    i = Convert.ToInt32(this.TouchDimSensorDataList[4].OperatingTime);
                    sizeofoperatingTime = Convert.ToInt32(this.TouchDimSensorDataList[5].OperatingTime);
                    // Marks the midpoint of the second fade segment. With points at 135 and 145,
                    // the key is 140.
                    i = i + ((sizeofoperatingTime - i) / 2);
                    this.XAxislabels.Add(new
                    {
                        Key = sizeofoperatingTime,
                        Label = "N/L",
                        KeySecond = i,
                        LabelSecond = ((StandBy2FadeTime != 0) && TDCFFadetimeVisibility) ? "3" : "N/L",
                    });
                    i = Convert.ToInt32(this.TouchDimSensorDataList[5].OperatingTime);
                    sizeofoperatingTime = Convert.ToInt32(this.TouchDimSensorDataList[6].OperatingTime);
                    i = i + ((sizeofoperatingTime - i) / 2);
                    this.XAxislabels.Add(new
                    {
                        Key = sizeofoperatingTime,
                        Label = "N/L",
                        KeySecond = i,
                        LabelSecond = ((SelectedFadeTimeThree != -1) && !TDCFFadetimeVisibility) ? "5" : "N/L",
                    });

                    this.YAxislabels.Clear();
                    i = 0;
                    outputLevel = 0;
                    this.YAxislabels.Add(new
                    {
                        Key = i,
                        Label = outputLevel,
                    });
                    // Convert.ToInt16 puts the operative level in the key, and the label is the
                    // value returned by TDCFOutputLevel for OperativeOutputLevel.
                    i = Convert.ToInt16(this.TouchDimSensorDataList[4].OutputLevel);
                    outputLevel = ApplicationHelper.Instance.TDCFOutputLevel(OperativeOutputLevel);
                    this.YAxislabels.Add(new
                    {
                        Key = i,
                        Label = outputLevel,
                    });
                    // The "min" label is keyed at the standby level of the last point, and the
                    // "max" label at StandByDaliLevelMax.
                    i = Convert.ToInt16(this.TouchDimSensorDataList[6].OutputLevel);
                    outputLevel = ApplicationHelper.Instance.TDCFOutputLevel(StandByOutputLevel);
                    this.YAxislabels.Add(new
                    {
                        Key = i,
                        Label = "min",
                    });
                    this.YAxislabels.Add(new
                    {
                        Key = StandByDaliLevelMax,
                        Label = "max",
                    });

                    // DALIMaxLevel and DALIMinLevel are horizontal lines at the maximum and the
                    // standby level, drawn from x 0 to x 600.
                    this.DALIMaxLevel.Add(new T4TChartData(StandByDaliLevelMax, 0, false));
                    this.DALIMaxLevel.Add(new T4TChartData(StandByDaliLevelMax, 600, false));

                    this.DALIMinLevel.Add(new T4TChartData(StandByDaliLevel, 0, false));
                    this.DALIMinLevel.Add(new T4TChartData(StandByDaliLevel, 600, false));
                }
            }
            // Raised even when the error guard skipped the rebuild, so the chart section's
            // visibility is updated in every case.
            this.RaisePropertyChanged(() => this.IsChartSectionVisible);
        }

        #endregion Methods
    }
}
