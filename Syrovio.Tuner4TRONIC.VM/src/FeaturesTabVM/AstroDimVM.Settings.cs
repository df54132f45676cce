using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using Syrovio.Tools.Logging;
using Syrovio.Tools.Mvvm;
using Syrovio.Tuner4TRONIC.Common;
using Syrovio.Tuner4TRONIC.DataModel;

namespace Syrovio.Tuner4TRONIC.VM.FeaturesTabVM
{
    /// <summary>
    /// Astro dim: the reference schedule levels 1 to 3, the limits of levels 4 and 5, the chart and
    /// location settings, and the methods that copy the data model's schedule to the view model.
    /// </summary>
    public sealed partial class AstroDimVM
    {
        #region Feature type and location

        /// <summary>
        /// Gets a value indicating whether the ECG has the 4DIM astro feature (otherwise the 3DIM
        /// LANVIDOR feature).
        /// </summary>
        public bool Is4DIMType
        {
            get { return this.objfeatureAstroDim4Dim != null; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the 4DIM feature belongs to a 2DIM device.
        /// </summary>
        public bool Is2DimDeviceSameAs4Dim
        {
            get
            {
                return this.is2DimDeviceSameAs4Dim;
            }

            set
            {
                this.is2DimDeviceSameAs4Dim = value;
                this.RaisePropertyChanged(() => this.Is2DimDeviceSameAs4Dim);
            }
        }

        /// <summary>
        /// Gets a value indicating whether the schedule times are entered by hand instead of being
        /// computed from the location.
        /// </summary>
        public bool IsManual
        {
            get { return this.isManual; }
        }

        /// <summary>
        /// Gets the location of the ECG.
        /// </summary>
        public ECGLocation ECGLocation
        {
            get { return this.ecgLocation as ECGLocation; }
        }

        /// <summary>
        /// Gets the command applying a chosen location after the user confirmed it.
        /// </summary>
        public RelayCommand LoadLocation
        {
            get { return new RelayCommand(p => this.GetUserConfirmationOnLocationChange(p)); }
        }

        /// <summary>
        /// Gets the shortest time allowed between two schedule times.
        /// </summary>
        public TimeSpan MinimumDiffrencesInTime
        {
            get { return this.GetMinimumDiffrencesInTime(this.Is4DIMType, this.AstroFadeTimeValue); }
        }

        /// <summary>
        /// Gets the time at which the schedule day changes.
        /// </summary>
        public TimeSpan DayChangedTime
        {
            get { return this.dayChangedTime; }
        }

        /// <summary>
        /// Gets the sunset of the selected day.
        /// </summary>
        public DateTime DefaultSunSetValue
        {
            get { return this.defaultSunSetValue; }
        }

        /// <summary>
        /// Gets the days of the selected month.
        /// </summary>
        public List<int> ListOfDays
        {
            get { return this.selectedMonth < 1 || this.selectedMonth > 12 ? null : Enumerable.Range(1, DateTime.DaysInMonth(DateTime.Now.Year, this.selectedMonth)).ToList(); }
        }

        #endregion

        #region Fade time and dimming range

        /// <summary>
        /// Gets or sets the fade times to choose from.
        /// </summary>
        public List<KeyValuePair<int, string>> AstroFadeTime
        {
            get
            {
                return this.astroFadeTime ?? (this.astroFadeTime = new List<KeyValuePair<int, string>>());
            }

            set
            {
                this.astroFadeTime = value;
                this.RaisePropertyChanged(() => this.AstroFadeTime);
            }
        }

        /// <summary>
        /// Gets or sets the fade time between the schedule levels (key of <see cref="AstroFadeTime"/>).
        /// </summary>
        public int AstroFadeTimeValue
        {
            get
            {
                return this.astroFadeTimeValue;
            }

            set
            {
                LogBook.Add(LogCategory.UserInput, LogType.Information, string.Format("User Input: Feature = {0}, Property = {1}, SetValue = {2}", this.Title, "AstroFadeTimeValue", value));
                this.astroFadeTimeValue = value;
                if (this.objfeatureAstroDim3Dim != null && this.objfeatureAstroDim3Dim.DimFadeTime != null)
                {
                    this.objfeatureAstroDim3Dim.DimFadeTime.Value = value;
                    this.grpBoxFadeTiming = this.objfeatureAstroDim3Dim.GetGroupState(() => this.AstroFadeTimeValue);
                }
                else if (this.objfeatureAstroDim4Dim != null && this.objfeatureAstroDim4Dim.AstroDimFadeTime != null)
                {
                    this.objfeatureAstroDim4Dim.AstroDimFadeTime.Value = value;
                    this.grpBoxFadeTiming = this.objfeatureAstroDim4Dim.GetGroupState(() => this.AstroFadeTimeValue);
                }

                this.RaisePropertyChanged(() => this.AstroFadeTimeValue);
                this.RaisePropertyChanged(() => this.FadeTimingGroupStatus);
                this.SetSchedulerValue(this.selectedDate, this.selectedMonth);
            }
        }

        /// <summary>
        /// Gets or sets the lowest dimming level of the ECG.
        /// </summary>
        public double MinDimmingRange
        {
            get
            {
                return this.minDimmingRange;
            }

            set
            {
                this.minDimmingRange = value;
                this.RaisePropertyChanged(() => this.MinDimmingRange);
            }
        }

        /// <summary>
        /// Gets or sets the highest dimming level of the ECG.
        /// </summary>
        public double MaxDimmingRange
        {
            get
            {
                return this.maxDimmingRange;
            }

            set
            {
                this.maxDimmingRange = value;
                this.RaisePropertyChanged(() => this.MaxDimmingRange);
            }
        }

        /// <summary>
        /// Gets the physical minimum (or fixed power minimum) level of the ECG.
        /// </summary>
        public double NominalLevel
        {
            get { return this.nominalLevel; }
        }

        /// <summary>
        /// Gets the energy saving of the schedule.
        /// </summary>
        public decimal CalculateDayLightSaving
        {
            get { return this.CalculateSaving(); }
        }

        #endregion

        #region Reference schedule levels

        /// <summary>
        /// Gets or sets the level from sunset: the power on level (3DIM) or the nominal level (4DIM).
        /// </summary>
        public double RSOutputLevel1
        {
            get { return this.rsoutputLevel1 = this.GetReferenceLevel(this.objfeatureAstroDim3Dim?.PowerOnLevel, this.objfeatureAstroDim4Dim?.NominalLevel, this.rsoutputLevel1); }
            set { this.SetReferenceLevel(1, "RSOutputLevel1", value, this.objfeatureAstroDim4Dim?.NominalLevel, ref this.rsoutputLevel1); }
        }

        /// <summary>
        /// Gets or sets the first dim level: DimLevel1 of the 3DIM (LANVIDOR) or 4DIM feature.
        /// </summary>
        public double RSOutputLevel2
        {
            get { return this.rsoutputLevel2 = this.GetReferenceLevel(this.objfeatureAstroDim3Dim?.DimLevel1_lanviDor, this.objfeatureAstroDim4Dim?.DimLevel1, this.rsoutputLevel2); }
            set { this.SetReferenceLevel(2, "RSOutputLevel2", value, this.objfeatureAstroDim4Dim?.DimLevel1, ref this.rsoutputLevel2); }
        }

        /// <summary>
        /// Gets or sets the second dim level: DimLevel2 of the 3DIM (LANVIDOR) or 4DIM feature.
        /// </summary>
        public double RSOutputLevel3
        {
            get { return this.rsoutputLevel3 = this.GetReferenceLevel(this.objfeatureAstroDim3Dim?.DimLevel2_lanviDor, this.objfeatureAstroDim4Dim?.DimLevel2, this.rsoutputLevel3); }
            set { this.SetReferenceLevel(3, "RSOutputLevel3", value, this.objfeatureAstroDim4Dim?.DimLevel2, ref this.rsoutputLevel3); }
        }

        /// <summary>
        /// Gets the colour of the first level.
        /// </summary>
        public PropertyStates RSOutputLevel1Foreground
        {
            get { return this.Is4DIMType && this.objfeatureAstroDim4Dim.Programming && this.IsCurrentECGSelectedForProgramming ? this.objfeatureAstroDim4Dim.GetPropertyState(() => this.RSOutputLevel1) : default(PropertyStates); }
        }

        /// <summary>
        /// Gets the colour of the second level.
        /// </summary>
        public PropertyStates RSOutputLevel2Foreground
        {
            get { return this.Is4DIMType && this.objfeatureAstroDim4Dim.Programming && this.IsCurrentECGSelectedForProgramming ? this.objfeatureAstroDim4Dim.GetPropertyState(() => this.RSOutputLevel2) : default(PropertyStates); }
        }

        /// <summary>Gets a value indicating whether level 4 may be off.</summary>
        public bool OffSupportedOutputLevel4
        {
            get { return this.Is4DIMType ? this.objfeatureAstroDim4Dim.DimLevel3.IsOffSupported : this.objfeatureAstroDim3Dim.DimLevel1_lanviDor.IsOffSupported; }
        }

        /// <summary>Gets the off value of level 4.</summary>
        public int OffValueOutputLevel4
        {
            get { return (int)(this.Is4DIMType ? this.objfeatureAstroDim4Dim.DimLevel3.Off : this.objfeatureAstroDim3Dim.DimLevel1_lanviDor.Off); }
        }

        /// <summary>Gets the lowest value of level 4.</summary>
        public double MinLevel4
        {
            get { return this.RSOutputLevel4Min; }
        }

        /// <summary>Gets the highest value of level 4.</summary>
        public double MaxRSOutputLevel4
        {
            get { return this.RSOutputLevel4Max; }
        }

        /// <summary>Gets a value indicating whether level 5 may be off.</summary>
        public bool OffSupportedOutputLevel5
        {
            get { return this.Is4DIMType ? this.objfeatureAstroDim4Dim.DimLevel4.IsOffSupported : this.objfeatureAstroDim3Dim.PowerOnLevel.IsOffSupported; }
        }

        /// <summary>Gets the off value of level 5.</summary>
        public int OffValueOutputLevel5
        {
            get { return (int)(this.Is4DIMType ? this.objfeatureAstroDim4Dim.DimLevel4.Off : this.objfeatureAstroDim3Dim.PowerOnLevel.Off); }
        }

        /// <summary>Gets the lowest value of level 5.</summary>
        public double MinLevel5
        {
            get { return this.RSOutputLevel5Min; }
        }

        /// <summary>Gets the highest value of level 5.</summary>
        public double MaxRSOutputLevel5
        {
            get { return this.RSOutputLevel5Max; }
        }

        #endregion

        #region Manual schedule times

        /// <summary>Gets or sets the second manual schedule time.</summary>
        public DateTime MLScheduleTimeSR2
        {
            get { return this.mlscheduleTimeSR2; }
            set { this.mlscheduleTimeSR2 = value; this.RaisePropertyChanged(() => this.MLScheduleTimeSR2); }
        }

        /// <summary>Gets or sets the third manual schedule time.</summary>
        public DateTime MLScheduleTimeSR3
        {
            get { return this.mlscheduleTimeSR3; }
            set { this.mlscheduleTimeSR3 = value; this.RaisePropertyChanged(() => this.MLScheduleTimeSR3); }
        }

        /// <summary>Gets or sets the fourth manual schedule time.</summary>
        public DateTime MLScheduleTimeSR4
        {
            get { return this.mlscheduleTimeSR4; }
            set { this.mlscheduleTimeSR4 = value; this.RaisePropertyChanged(() => this.MLScheduleTimeSR4); }
        }

        /// <summary>Gets or sets the fifth manual schedule time.</summary>
        public DateTime MLScheduleTimeSR5
        {
            get { return this.mlscheduleTimeSR5; }
            set { this.mlscheduleTimeSR5 = value; this.RaisePropertyChanged(() => this.MLScheduleTimeSR5); }
        }

        #endregion

        #region Chart and sections

        /// <summary>Gets or sets a value indicating whether the parameters are shown.</summary>
        public bool IsParametersSectionVisible
        {
            get { return this.isParametersSectionVisible; }
            set { this.isParametersSectionVisible = value; this.RaisePropertyChanged(() => this.IsParametersSectionVisible); }
        }

        /// <summary>Gets or sets a value indicating whether the chart is shown.</summary>
        public bool IsChartSectionVisible
        {
            get { return this.isChartSectionVisible; }
            set { this.isChartSectionVisible = value; this.RaisePropertyChanged(() => this.IsChartSectionVisible); }
        }

        /// <summary>Gets the points of the day chart.</summary>
        public List<ChartAxisValue> DayByChart
        {
            get { return this.dayByChart; }
        }

        /// <summary>Gets the X axis labels of the day chart.</summary>
        public ObservableCollection<object> DayChartXAxislabels
        {
            get { return this.dayChartXAxislabels ?? (this.dayChartXAxislabels = new ObservableCollection<object>()); }
        }

        /// <summary>Gets or sets the start of the X axis of the day chart.</summary>
        public double DayChartXAxisMinValue
        {
            get { return this.dayChartXAxisMinValue; }
            set { this.dayChartXAxisMinValue = value; this.RaisePropertyChanged(() => this.DayChartXAxisMinValue); }
        }

        /// <summary>Gets or sets the end of the X axis of the day chart.</summary>
        public double DayChartXAxisMaxValue
        {
            get { return this.dayChartXAxisMaxValue; }
            set { this.dayChartXAxisMaxValue = value; this.RaisePropertyChanged(() => this.DayChartXAxisMaxValue); }
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Takes the feature, its location and communicator, and shows the feature's values.
        /// </summary>
        private void UpdateVMParameters(FeatureBase featureAstroDim, Guid guid)
        {
            this.objfeatureAstroDim3Dim = featureAstroDim as FeatureAstroDim3Dim;
            this.objfeatureAstroDim4Dim = featureAstroDim as FeatureAstroDim4Dim;
            this.Available = featureAstroDim != null;
            if (featureAstroDim == null)
            {
                return;
            }

            this.isManual = this.Is4DIMType ? this.objfeatureAstroDim4Dim.IsManual : this.objfeatureAstroDim3Dim.IsManual;
            this.ecgLocation = new ECGLocation(featureAstroDim, this.FeatureName, guid);
            this.duplexCommunicator = new DuplexCommunicator(guid, this.FeatureName);
            this.duplexCommunicator.NotifyChanged -= this.DuplexCommunicator_NotifyChanged;
            this.duplexCommunicator.NotifyChanged += this.DuplexCommunicator_NotifyChanged;
            this.selectedMonth = DateTime.Now.Month;
            this.selectedDate = DateTime.Now.Day;
            this.IsBusy = true;
            this.BindDataModelToUI();
            this.IsBusy = false;
        }

        /// <summary>
        /// Shows the worst alert of the schedule, reference schedule and fade timing while the
        /// feature is programmed.
        /// </summary>
        private void GetFeatureState(FeatureBase featureAstroDim)
        {
            AlertStatus maxStatus = AlertStatus.None;
            if (featureAstroDim != null && featureAstroDim.Programming && this.IsCurrentECGSelectedForProgramming)
            {
                maxStatus = new[] { this.grpBoxSchedule, this.grpBoxReferenceSchedule, this.grpBoxFadeTiming }.Where(x => x != null).Max(x => x.AlertStatus);
            }

            this.ShowFeatureStateIcon(maxStatus);
        }

        /// <summary>
        /// Converts a DALI level to the output level in percent of the logarithmic curve.
        /// </summary>
        private double DaliToOutputLevel(double dali)
        {
            T4Tlevel level = DataModelHelper.Instance.T4TLevelValues.FirstOrDefault(x => x.Dali == dali);
            return dali == 0 ? 0 : level == null ? -1 : Convert.ToDouble(level.LogOutput, System.Globalization.CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Reads a reference level from the feature: the 3DIM level (a DALI level) as output
        /// level, else the 4DIM level; without either the last value stays.
        /// </summary>
        private double GetReferenceLevel(PropertyBase<double> level3Dim, PropertyBase<double> level4Dim, double lastValue)
        {
            if (level3Dim != null)
            {
                return this.DaliToOutputLevel(level3Dim.Value);
            }

            return level4Dim != null ? level4Dim.Value : lastValue;
        }

        /// <summary>
        /// Takes a reference level entered by the user: the 4DIM level keeps it within its range,
        /// then the level is shown.
        /// </summary>
        private void SetReferenceLevel(int levelNo, string propertyName, double value, PropertyBase<double> level4Dim, ref double level)
        {
            LogBook.Add(LogCategory.UserInput, LogType.Information, string.Format("User Input: Feature = {0}, Property = {1}, SetValue = {2}", this.Title, propertyName, value));
            if (level4Dim != null)
            {
                level = this.ValidateRangeOutputLevel(value, true, level4Dim.IsOffSupported, (int)level4Dim.Off, level4Dim.MinValue, level4Dim.MaxValue);
                level4Dim.Value = level;
            }

            this.SetReferenceOutputLevel(levelNo, level);
        }

        /// <summary>
        /// Shows a changed reference level, its schedule level and the saving.
        /// </summary>
        private void SetReferenceOutputLevel(int levelNo, double value)
        {
            if (this.Is4DIMType)
            {
                this.grpBoxReferenceSchedule = this.objfeatureAstroDim4Dim.GetGroupState<double>(() => this.RSOutputLevel1);
                this.GetFeatureState(this.objfeatureAstroDim4Dim);
                this.RaisePropertyChanged(() => this.ReferenceScheduleGroupStatus);
            }

            switch (levelNo)
            {
                case 1:
                    this.soutputLevel1 = value;
                    this.soutputLevel6 = value;
                    this.RaisePropertyChanged(() => this.RSOutputLevel1);
                    this.RaisePropertyChanged(() => this.RSOutputLevel1Foreground);
                    break;
                case 2:
                    this.soutputLevel2 = value;
                    this.RaisePropertyChanged(() => this.RSOutputLevel2);
                    this.RaisePropertyChanged(() => this.RSOutputLevel2Foreground);
                    break;
                default:
                    this.soutputLevel3 = value;
                    this.RaisePropertyChanged(() => this.RSOutputLevel3);
                    this.RaisePropertyChanged(() => this.RSOutputLevel3Foreground);
                    break;
            }

            this.RaisePropertyChanged(() => this.SOutputLevel1);
            this.RaisePropertyChanged(() => this.SOutputLevel2);
            this.RaisePropertyChanged(() => this.SOutputLevel3);
            this.RaisePropertyChanged(() => this.SOutputLevel6);
            this.SetSchedulerValue(this.selectedDate, this.selectedMonth);
            this.RaisePropertyChanged(() => this.CalculateDayLightSaving);
        }

        /// <summary>
        /// Computes the schedules of the year and shows the selected day.
        /// </summary>
        private void UpdateScheduleValues()
        {
            this.CalculateSchedulerValues();
            this.SetSchedulerValue(this.selectedDate, this.selectedMonth);
            this.RaisePropertyChanged(() => this.CalculateDayLightSaving);
        }

        /// <summary>
        /// Shows the levels of the 3DIM feature again.
        /// </summary>
        private void UpdateOutputLevels3DIM(FeatureAstroDim3Dim featureAstroDim3Dim)
        {
            if (featureAstroDim3Dim != null)
            {
                this.UpdateReferenceScheduleOutputValues(featureAstroDim3Dim);
            }
        }

        /// <summary>
        /// Shows the levels of the 4DIM feature again.
        /// </summary>
        private void UpdateOutputLevels4DIM(FeatureAstroDim4Dim featureAstroDim4Dim)
        {
            if (featureAstroDim4Dim != null)
            {
                this.UpdateReferenceScheduleOutputValues(featureAstroDim4Dim);
            }
        }

        /// <summary>
        /// Copies the levels of the 3DIM or 4DIM feature to the reference and day schedule levels.
        /// The LANVIDOR (3DIM) night runs: power on level, level 1, level 2, level 1, power on level.
        /// </summary>
        private void UpdateReferenceScheduleOutputValues(FeatureBase featureAstroDim)
        {
            this.soutputLevel1 = this.RSOutputLevel1;
            this.soutputLevel2 = this.RSOutputLevel2;
            this.soutputLevel3 = this.RSOutputLevel3;
            this.soutputLevel4 = this.RSOutputLevel4;
            this.soutputLevel5 = this.RSOutputLevel5;
            this.soutputLevel6 = this.soutputLevel1;
            this.RaiseOutputLevels();
        }

        private void RaiseOutputLevels()
        {
            this.RaisePropertyChanged(() => this.RSOutputLevel1);
            this.RaisePropertyChanged(() => this.RSOutputLevel2);
            this.RaisePropertyChanged(() => this.RSOutputLevel3);
            this.RaisePropertyChanged(() => this.RSOutputLevel4);
            this.RaisePropertyChanged(() => this.RSOutputLevel5);
            this.RaisePropertyChanged(() => this.SOutputLevel1);
            this.RaisePropertyChanged(() => this.SOutputLevel2);
            this.RaisePropertyChanged(() => this.SOutputLevel3);
            this.RaisePropertyChanged(() => this.SOutputLevel4);
            this.RaisePropertyChanged(() => this.SOutputLevel5);
            this.RaisePropertyChanged(() => this.SOutputLevel6);
        }

        /// <summary>
        /// Computes the reference schedule times of the 3DIM feature from its dim shifts and dim
        /// lengths, the reverse of <see cref="UpDateDimLengthAndDimShift"/>: each dim period is
        /// centred at the virtual midnight plus its shift.
        /// </summary>
        private void UpdateReferenceScheduleTimeValues(FeatureAstroDim3Dim featureAstroDim3Dim)
        {
            DateTime virtualMidnight = DataModelHelper.Instance.GetVirtualMidnight(this.ECGLocation.Midnightshift);
            TimeSpan length1 = TimeSpan.FromMinutes(featureAstroDim3Dim.DimLength1 != null ? featureAstroDim3Dim.DimLength1.Value : 0);
            TimeSpan length2 = TimeSpan.FromMinutes(featureAstroDim3Dim.DimLength2 != null ? featureAstroDim3Dim.DimLength2.Value : 0);
            TimeSpan shift1 = TimeSpan.FromMinutes(featureAstroDim3Dim.DimShift1 != null ? featureAstroDim3Dim.DimShift1.Value : 0);
            TimeSpan shift2 = TimeSpan.FromMinutes(featureAstroDim3Dim.DimShift2 != null ? featureAstroDim3Dim.DimShift2.Value : 0);
            this.rstime2 = virtualMidnight + shift1 - new TimeSpan(length1.Ticks / 2);
            this.rstime5 = this.rstime2 + length1;
            this.rstime3 = virtualMidnight + shift2 - new TimeSpan(length2.Ticks / 2);
            this.rstime4 = this.rstime3 + length2;
            this.RaiseReferenceScheduleTimes();
        }

        /// <summary>
        /// Computes the reference schedule times of the 4DIM feature from its dim start time
        /// (minutes before the virtual midnight, or after midnight in the time based modes) and
        /// its three dim durations, the reverse of <see cref="UpdateDimDurationToDataModel"/>.
        /// </summary>
        private void UpdateReferenceScheduleTime(FeatureAstroDim4Dim featureAstroDim4Dim)
        {
            int start = featureAstroDim4Dim.DimStartTime != null ? featureAstroDim4Dim.DimStartTime.Value : 0;
            int duration1 = featureAstroDim4Dim.DimDuration1 != null ? featureAstroDim4Dim.DimDuration1.Value : 0;
            int duration2 = featureAstroDim4Dim.DimDuration2 != null ? featureAstroDim4Dim.DimDuration2.Value : 0;
            int duration3 = featureAstroDim4Dim.DimDuration3 != null ? featureAstroDim4Dim.DimDuration3.Value : 0;
            this.rstime2 = DataModelHelper.Instance.GetVirtualMidnight(this.ECGLocation.Midnightshift).AddMinutes(-start);
            this.rstime3 = this.rstime2.AddMinutes(duration1);
            this.rstime4 = this.rstime3.AddMinutes(duration2);
            this.rstime5 = this.rstime4.AddMinutes(duration3);
            this.rstimeBasedTime2 = this.realMidnightTime.AddMinutes(start);
            this.rstimeBasedTime3 = this.rstimeBasedTime2.AddMinutes(duration1);
            this.rstimeBasedTime4 = this.rstimeBasedTime3.AddMinutes(duration2);
            this.rstimeBasedTime5 = this.rstimeBasedTime4.AddMinutes(duration3);
            this.rssdTriggeredTime3 = this.realMidnightTime.AddMinutes(duration1);
            this.rssdTriggeredTime4 = this.rssdTriggeredTime3.AddMinutes(duration2);
            this.rssdTriggeredTime5 = this.rssdTriggeredTime4.AddMinutes(duration3);
            this.RaiseReferenceScheduleTimes();
        }

        private void RaiseReferenceScheduleTimes()
        {
            this.RaisePropertyChanged(() => this.RSTime2);
            this.RaisePropertyChanged(() => this.RSTime3);
            this.RaisePropertyChanged(() => this.RSTime4);
            this.RaisePropertyChanged(() => this.RSTime5);
            this.RaisePropertyChanged(() => this.RSTimeBasedTime2);
            this.RaisePropertyChanged(() => this.RSTimeBasedTime3);
            this.RaisePropertyChanged(() => this.RSTimeBasedTime4);
            this.RaisePropertyChanged(() => this.RSTimeBasedTime5);
            this.RaisePropertyChanged(() => this.RSSDTriggeredTime3);
            this.RaisePropertyChanged(() => this.RSSDTriggeredTime4);
            this.RaisePropertyChanged(() => this.RSSDTriggeredTime5);
        }

        /// <summary>
        /// Marks each reference schedule time valid when it lies after the one before it.
        /// </summary>
        private void ValidateAstroBasedTimeLevels(DateTime time2, DateTime time3, DateTime time4, DateTime time5)
        {
            this.isValidRSTime2 = time2 <= time3;
            this.isValidRSTime3 = time2 <= time3 && time3 <= time4;
            this.isValidRSTime4 = time3 <= time4 && time4 <= time5;
            this.isValidRSTime5 = time4 <= time5;
            this.RaisePropertyChanged(() => this.IsValidRSTime2);
            this.RaisePropertyChanged(() => this.IsValidRSTime3);
            this.RaisePropertyChanged(() => this.IsValidRSTime4);
            this.RaisePropertyChanged(() => this.IsValidRSTime5);
        }

        /// <summary>
        /// Tells whether the time between two schedule times stays within the longest dim
        /// duration of a 2DIM device.
        /// </summary>
        private bool ValidateDimDurationForT2AndT5(DateTime firstTime, DateTime secondTime, double maxDurationInMinutes)
        {
            return Math.Abs((secondTime - firstTime).TotalMinutes) <= maxDurationInMinutes;
        }

        /// <summary>
        /// Draws the day chart of the time based sub-mode: the times are clock times after
        /// midnight.
        /// </summary>
        private void UpdateChartForTimeBase()
        {
            this.UpdateChartForDayBase(new AstroSchedules(DateTime.Today, DateTime.Today.DayToDouble(), 12, this.defaultSunSetValue, this.defaultSunRiseValue, this.rstimeBasedTime2, this.rstimeBasedTime3, this.rstimeBasedTime4, this.rstimeBasedTime5, false, Visibility.Hidden));
        }

        /// <summary>
        /// Draws the day chart of the switch-on (SD) triggered sub-mode: the dimming starts at
        /// switch on.
        /// </summary>
        private void UpdateChartForSDTriggeredMode()
        {
            this.UpdateChartForDayBase(new AstroSchedules(DateTime.Today, DateTime.Today.DayToDouble(), 12, this.realMidnightTime, this.defaultSunRiseValue, this.realMidnightTime, this.rssdTriggeredTime3, this.rssdTriggeredTime4, this.rssdTriggeredTime5, false, Visibility.Hidden));
        }

        /// <summary>
        /// Draws the day chart of the times entered by hand.
        /// </summary>
        private void UpdateChartForManual()
        {
            this.UpdateChartForDayBase(new AstroSchedules(DateTime.Today, DateTime.Today.DayToDouble(), 12, this.mlscheduleTimeSR1, this.mlscheduleTimeSR6, this.mlscheduleTimeSR2, this.mlscheduleTimeSR3, this.mlscheduleTimeSR4, this.mlscheduleTimeSR5, false, Visibility.Hidden));
        }

        #endregion
    }
}
