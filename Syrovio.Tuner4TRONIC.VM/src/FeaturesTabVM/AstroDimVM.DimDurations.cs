/*
 * Keeps an astro dimming feature's data model and its bound UI in step, for either a 3Dim or a
 * 4Dim feature object; whichever of the two fields is non-null decides each branch. The public
 * methods bind, reset and refresh, then re-raise property notifications so the UI reads the
 * current values again. The private helpers turn the DateTime reference schedule points
 * (rstime2..5 and their time-based and SD-triggered variants) into minute counts. Those counts go
 * into the data model as start time, durations, lengths and shifts, and the schedule values are
 * then recomputed. Other helpers check durations, snap output levels to allowed steps and convert
 * fade time strings.
 */
namespace Syrovio.Tuner4TRONIC.VM.FeaturesTabVM
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Linq.Expressions;
    using Syrovio.Tuner4TRONIC.DataModel;
    using Syrovio.Tuner4TRONIC.DataModel.Helper;
    using Syrovio.Tuner4TRONIC.Resources;

    /// <summary>
    /// Feature VM for Astro DIM
    /// </summary>
    public sealed partial class AstroDimVM : BaseFeatureVM
    {
        #region Properties

        /// <summary>
        /// Gets or sets YearChartVerticalLine.
        /// </summary>
        public ObservableCollection<AstroDIMChartData> YearChartVerticalLine
        {
            get
            {
                // The collection is created lazily, so the getter never returns null. If null is
                // assigned, the next get makes a fresh empty collection. A collection created this
                // way raises no notification; only the setter does.
                return yearChartVerticalLine ?? (yearChartVerticalLine = new ObservableCollection<AstroDIMChartData>());
            }

            set
            {
                yearChartVerticalLine = value;
                RaisePropertyChanged(() => YearChartVerticalLine);
            }
        }

        /// <summary>
        /// Gets or sets DayByChartVerticalLine.
        /// </summary>
        public ObservableCollection<AstroDIMChartData> DayByChartVerticalLine
        {
            get
            {
                // Same lazy creation as YearChartVerticalLine: a null backing field is replaced by
                // a new empty collection on first read.
                return dayByChartVerticalLine ?? (dayByChartVerticalLine = new ObservableCollection<AstroDIMChartData>());
            }

            set
            {
                dayByChartVerticalLine = value;
                this.RaisePropertyChanged(() => this.DayByChartVerticalLine);
            }
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// BindDataModelToUI.
        /// </summary>
        public sealed override void BindDataModelToUI()
        {
            // The 3Dim object takes precedence, so when both are set only the 3Dim model is bound.
            // When neither is set nothing happens, and UpdateScheduleValues is not called either.
            if (objfeatureAstroDim3Dim != null)
            {
                Bind3DimDataModelToUI();
                UpdateScheduleValues();
            }
            else if (objfeatureAstroDim4Dim != null)
            {
                Bind4DimDataModelToUI();
                UpdateScheduleValues();
            }
        }

        /// <summary>
        /// GetLatest.
        /// </summary>
        public override void GetLatest()
        {
            RaisePropertyChanged(() => this.SelectedDimmingMode);
            RaisePropertyChanged(() => this.Enabled);
            // Unlike BindDataModelToUI, these two checks are independent, so both update paths run
            // when both objects are present.
            if (objfeatureAstroDim3Dim != null)
            {
                UpdateOutputLevels3DIM(objfeatureAstroDim3Dim);
                ValidateAstroBasedTimeLevels(RSTime2, RSTime3, RSTime4, RSTime5);
            }

            if (objfeatureAstroDim4Dim != null)
            {
                UpdateOutputLevels4DIM(objfeatureAstroDim4Dim);
            }

            RaisePropertyChanged(() => RSOutputLevel1Foreground);
            RaisePropertyChanged(() => RSOutputLevel2Foreground);
            RaisePropertyChanged(() => RSOutputLevel3Foreground);
            RaisePropertyChanged(() => RSOutputLevel4Foreground);
            RaisePropertyChanged(() => RSOutputLevel5Foreground);
            RaisePropertyChanged(() => ScheduleGroupStatus);
            RaisePropertyChanged(() => ReferenceScheduleGroupStatus);
            RaisePropertyChanged(() => FadeTimingGroupStatus);
            // Feature state prefers the 4Dim object; the 3Dim object is passed only when the 4Dim
            // one is null.
            if (objfeatureAstroDim4Dim != null)
            {
                GetFeatureState(objfeatureAstroDim4Dim);
            }
            else
            {
                GetFeatureState(objfeatureAstroDim3Dim);
            }
        }

        /// <summary>
        /// Reset to Default.
        /// </summary>
        /// <returns>True or false.</returns>
        internal sealed override bool ResettoDefaultValue()
        {
            // Each feature object is reset independently, and the result is true if at least one
            // ResetDefault call reported a reset.
            bool isReset = false;

            if (this.objfeatureAstroDim3Dim != null)
            {
                if (this.objfeatureAstroDim3Dim.ResetDefault())
                {
                    this.BindDataModelToUI();
                    isReset = true;
                }
            }

            if (this.objfeatureAstroDim4Dim != null)
            {
                if (this.objfeatureAstroDim4Dim.ResetDefault())
                {
                    // A value that is 255 times the multiplier is stored as a raw 255, and its
                    // default is set to match. Example: multiplier 2 and value 510 gives 510 / 2 =
                    // 255, so Value and DefaultValue both become 255.
                    if (this.objfeatureAstroDim4Dim.SwitchOffFadeTime.Value / this.objfeatureAstroDim4Dim.SwitchOffFadeTime.Multiplier == 255)
                    {
                        objfeatureAstroDim4Dim.SwitchOffFadeTime.Value = 255;
                        objfeatureAstroDim4Dim.SwitchOffFadeTime.DefaultValue = 255;
                    }

                    // Rebinding after the reset pushes the restored defaults to the UI and
                    // recomputes the schedule values.
                    this.BindDataModelToUI();
                    isReset = true;
                }
            }

            return isReset;
        }

        /// <summary>
        /// Show reset warning.
        /// </summary>
        /// <returns>True or false.</returns>
        internal override bool CanShowResetWarning()
        {
            // When a 3Dim object exists, its answer is returned without looking at the 4Dim
            // object. The method returns true when neither object exists.
            if (this.objfeatureAstroDim3Dim != null)
            {
                if (this.objfeatureAstroDim3Dim.CanResetToDefault())
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }

            if (this.objfeatureAstroDim4Dim != null)
            {
                if (this.objfeatureAstroDim4Dim.CanResetToDefault())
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
        /// Refresh UI
        /// </summary>
        internal override void RefreshUI()
        {
            RaisePropertyChanged(() => this.SelectedDimmingMode);
            RaisePropertyChanged(() => Enabled);
            if (objfeatureAstroDim4Dim != null)
            {
                RefreshOutputLevels4DIM();
                // Group states are looked up through property expressions. The reference schedule
                // group is keyed on RSOutputLevel1. The fade timing group is keyed on
                // SwitchOnFadeTimeValue here but on AstroFadeTimeValue in the 3Dim branch.
                grpBoxReferenceSchedule = objfeatureAstroDim4Dim.GetGroupState(() => RSOutputLevel1);
                RaisePropertyChanged(() => ReferenceScheduleGroupStatus);

                grpBoxFadeTiming = objfeatureAstroDim4Dim.GetGroupState(() => SwitchOnFadeTimeValue);
                RaisePropertyChanged(() => FadeTimingGroupStatus);

                GetFeatureState(objfeatureAstroDim4Dim);
            }

            if (objfeatureAstroDim3Dim != null)
            {
                UpdateOutputLevels3DIM(objfeatureAstroDim3Dim);
                RaisePropertyChanged(() => AstroFadeTimeValue);
                ValidateAstroBasedTimeLevels(RSTime2, RSTime3, RSTime4, RSTime5);

                grpBoxReferenceSchedule = objfeatureAstroDim3Dim.GetGroupState(() => RSOutputLevel1);
                RaisePropertyChanged(() => ReferenceScheduleGroupStatus);

                grpBoxFadeTiming = objfeatureAstroDim3Dim.GetGroupState(() => AstroFadeTimeValue);
                RaisePropertyChanged(() => FadeTimingGroupStatus);

                GetFeatureState(objfeatureAstroDim3Dim);
            }

            RaisePropertyChanged(() => RSOutputLevel1Foreground);
            RaisePropertyChanged(() => RSOutputLevel2Foreground);
            RaisePropertyChanged(() => RSOutputLevel3Foreground);
            RaisePropertyChanged(() => RSOutputLevel4Foreground);
            RaisePropertyChanged(() => RSOutputLevel5Foreground);
            RaisePropertyChanged(() => ReferenceScheduleGroupStatus);
            RaisePropertyChanged(() => IsValidRSTime2);
            RaisePropertyChanged(() => SelectedAstroDimSubMode);
            RaisePropertyChanged(() => SelectedAstroDIMSubModeItem);
            RaisePropertyChanged(() => ScheduleGroupStatus);
            // The sub-mode list is filtered by operating mode only when it already exists; the
            // notification below is raised either way.
            if (ListofAstroDIMSubMode != null)
            {
                ListofAstroDIMSubMode = ValidateAstroDIMSubModeGroupBasedonOperatingMode(ListofAstroDIMSubMode);
            }

            RaisePropertyChanged(() => ListofAstroDIMSubMode);
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Get Time In DoubleValue
        /// </summary>
        /// <param name="duration">Duration.</param>
        /// <returns>Time.</returns>
        private double GetTimeInDoubleValue(TimeSpan duration)
        {
            // Gives hours plus minutes expressed as hundredths of an hour, using integer division
            // before scaling. Example: 2h20m gives 2000 / 60 = 33, so the result is 2.33; 1h30m
            // gives 1.5. Days and seconds of the span are ignored.
            return (duration.Hours) + (((duration.Minutes * 100) / 60) * 0.01);
        }

        /// <summary>
        /// Get DimStartTime In Minutes
        /// </summary>
        /// <param name="time2"> value of the time</param>
        /// <returns> Time in minutes</returns>
        private int GetDimStartTimeInMinutes(DateTime time2)
        {
            TimeSpan baseValue = new TimeSpan(0, 0, 0);

            // Counts the minutes from time2 forward to the virtual midnight for the location's
            // midnight shift. The count is positive when the dim start lies before that midnight.
            // Convert.ToInt32 rounds the fractional minutes to the nearest integer.
            baseValue = DataModelHelper.Instance.GetVirtualMidnight(this.ECGLocation.Midnightshift) - time2;
            return Convert.ToInt32(baseValue.TotalMinutes);
        }

        /// <summary>
        /// Get min diff in time
        /// </summary>
        /// <param name="is4DimDevice"> If 4Dim device</param>
        /// <param name="astroFadeTime"> Astrod fade time</param>
        /// <returns>TimeSpan </returns>
        private TimeSpan GetMinimumDiffrencesInTime(bool is4DimDevice, int astroFadeTime)
        {
            // Returns the larger of a device minimum (1 minute for 4Dim, 4 minutes for 3Dim) and
            // the selected astro fade time rounded up to whole minutes.
            TimeSpan astroValue = new TimeSpan(0, 0, 0, 0, 0);
            TimeSpan dim4DefaultValue = new TimeSpan(0, 0, 0, 0, 0);
            TimeSpan minimumValue = new TimeSpan(0, 0, 0, 0, 0);

            if (is4DimDevice)
            {              
                //// 1 min : Min time difference for RS4 Dim device
                dim4DefaultValue = new TimeSpan(0, 0, 1, 0, 0);
                // When the fade time code has no entry, or its text is OFF, the fade part stays
                // zero and the device minimum is returned.
                if (AstroFadeTime.Any(x => x.Key == astroFadeTime))
                {
                    string astroDimTime = AstroFadeTime.Where(x => x.Key == astroFadeTime).FirstOrDefault().Value;
                    if (!astroDimTime.Equals("OFF"))
                    {
                        // Parses the entry as "minutes:seconds" and rounds up any remaining
                        // seconds. Example: "2:30" gives 3 minutes and "2:00" gives 2. For a 3Dim
                        // device, "5:10" gives 6 minutes, which beats the 4-minute minimum.
                        int value = Convert.ToInt16(astroDimTime.Split(':')[1]) > 0 ? Convert.ToInt16(astroDimTime.Split(':')[0]) + 1 : Convert.ToInt16(astroDimTime.Split(':')[0]);
                        astroValue = new TimeSpan(0, 0, value, 0, 0);
                    }
                }
            }
            else
            {
                //// 4 min : Min time difference for RS3 Dim device
                dim4DefaultValue = new TimeSpan(0, 0, 4, 0, 0);
                if (AstroFadeTime.Any(x => x.Key == astroFadeTime))
                {
                    string astroDimTime = AstroFadeTime.Where(x => x.Key == astroFadeTime).FirstOrDefault().Value;
                    if (!astroDimTime.Equals("OFF"))
                    {
                        int value = Convert.ToInt16(astroDimTime.Split(':')[1]) > 0 ? Convert.ToInt16(astroDimTime.Split(':')[0]) + 1 : Convert.ToInt16(astroDimTime.Split(':')[0]);
                        astroValue = new TimeSpan(0, 0, value, 0, 0);
                    }
                }
            }

            // On a tie the device minimum is kept, which is the same duration anyway.
            if (dim4DefaultValue < astroValue)
            {
                minimumValue = astroValue;
            }
            else
            {
                minimumValue = dim4DefaultValue;
            }

            return minimumValue;
        }

        /// <summary>
        /// Get time based DimStartTime In Minutes for 4 Dim Device
        /// </summary>
        /// <param name="time2"> value of the time</param>
        /// <returns> Time in minutes</returns>
        private int GetTimeBasedDimStartTimeInMinutes(DateTime time2)
        {
            TimeSpan baseValue = new TimeSpan(0, 0, 0);           
            // Unlike GetDimStartTimeInMinutes, this counts forward from realMidnightTime, so a
            // time before that midnight gives a negative number of minutes.
            baseValue = time2 - realMidnightTime;
            return Convert.ToInt32(baseValue.TotalMinutes);
        }

        /// <summary>
        /// Up Date 3 Dim RS Parameters In DataModel.
        /// </summary>
        private void UpDate3DimRSParametersInDataModel()
        {
            // The 3Dim lengths and shifts are written to the data model first. After that the
            // scheduler values are recalculated and applied to the currently selected date and
            // month.
            UpDateDimLengthAndDimShift();
            CalculateSchedulerValues();
            this.SetSchedulerValue(this.selectedDate, this.selectedMonth);
        }

        /// <summary>
        /// Updates the dim start time and the dim durations.
        /// </summary>
        private void UpdateDimDurationToDataModel()
        {
            // The 4Dim schedule is stored as a start time plus three consecutive gaps: rstime2 to
            // rstime3, rstime3 to rstime4 and rstime4 to rstime5. Each parameter the data model
            // does not provide (null) is skipped. Example: rstime2 at 22:00 and rstime3 at 23:30
            // give DimDuration1 = 90.
            if (objfeatureAstroDim4Dim.DimStartTime != null)
            {
                objfeatureAstroDim4Dim.DimStartTime.Value = GetDimStartTimeInMinutes(rstime2);
            }

            if (objfeatureAstroDim4Dim.DimDuration1 != null)
            {
                objfeatureAstroDim4Dim.DimDuration1.Value = Convert.ToInt32(rstime3.Subtract(rstime2).TotalMinutes);
            }

            if (objfeatureAstroDim4Dim.DimDuration2 != null)
            {
                objfeatureAstroDim4Dim.DimDuration2.Value = Convert.ToInt32(rstime4.Subtract(rstime3).TotalMinutes);
            }

            if (objfeatureAstroDim4Dim.DimDuration3 != null)
            {
                objfeatureAstroDim4Dim.DimDuration3.Value = Convert.ToInt32(rstime5.Subtract(rstime4).TotalMinutes);
            }

            // Schedule values are refreshed only after every duration has been written.
            this.UpdateScheduleValues();
        }

        /// <summary>
        /// Updates the RS dim lengths and RS dim shifts.
        /// </summary>
        private void UpDateDimLengthAndDimShift()
        {
            // DimLength1 covers the whole span from rstime2 to rstime5, and DimLength2 the inner
            // span from rstime3 to rstime4. Because these are full DateTime values, a span that
            // crosses midnight is positive only when the later point carries the next day's date.
            // Example: 21:00 to 05:00 the next day gives 480 minutes.
            TimeSpan timespanDimLength = rstime5.Subtract(rstime2);
            if (this.objfeatureAstroDim3Dim.DimLength1 != null && this.objfeatureAstroDim3Dim.DimLength1.Value != Convert.ToInt32(timespanDimLength.TotalMinutes))
            {
                this.objfeatureAstroDim3Dim.DimLength1.Value = Convert.ToInt32(timespanDimLength.TotalMinutes);
            }

            if (this.objfeatureAstroDim3Dim.DimShift1 != null)
            {
                // The shift comes from the start point, the span length and the location's
                // midnight shift. It is written only when it differs from the stored value, just
                // as the lengths are.
                if (this.objfeatureAstroDim3Dim.DimShift1.Value != Convert.ToInt32(DataModelHelper.Instance.GetDimshift(rstime2, timespanDimLength, this.ECGLocation.Midnightshift).TotalMinutes))
                {
                    this.objfeatureAstroDim3Dim.DimShift1.Value = Convert.ToInt32(DataModelHelper.Instance.GetDimshift(rstime2, timespanDimLength, this.ECGLocation.Midnightshift).TotalMinutes);
                }
            }

            TimeSpan timespanDimLength2 = rstime4.Subtract(rstime3);
            if (this.objfeatureAstroDim3Dim.DimLength2 != null && this.objfeatureAstroDim3Dim.DimLength2.Value != Convert.ToInt32(timespanDimLength2.TotalMinutes))
            {
                this.objfeatureAstroDim3Dim.DimLength2.Value = Convert.ToInt32(timespanDimLength2.TotalMinutes);
            }

            if (this.objfeatureAstroDim3Dim.DimShift2 != null)
            {
                if (this.objfeatureAstroDim3Dim.DimShift2.Value != Convert.ToInt32(DataModelHelper.Instance.GetDimshift(rstime3, timespanDimLength2, this.ECGLocation.Midnightshift).TotalMinutes))
                {
                    this.objfeatureAstroDim3Dim.DimShift2.Value = Convert.ToInt32(DataModelHelper.Instance.GetDimshift(rstime3, timespanDimLength2, this.ECGLocation.Midnightshift).TotalMinutes);
                }
            }
        }


        /// <summary>
        /// Updates the time based dim start time and the dim durations.
        /// </summary>
        private void UpdateTimeBasedDimDurationToDataModel()
        {
            // Time-based mode measures the start from realMidnightTime rather than from the
            // virtual midnight. The durations are still consecutive gaps between
            // rstimeBasedTime2..5. Example: with midnight at 00:00, a start at 01:30 is stored as
            // 90.
            if (objfeatureAstroDim4Dim.DimStartTime != null)
            {
                objfeatureAstroDim4Dim.DimStartTime.Value = GetTimeBasedDimStartTimeInMinutes(rstimeBasedTime2); 
            }

            if (objfeatureAstroDim4Dim.DimDuration1 != null)
            {
                objfeatureAstroDim4Dim.DimDuration1.Value = Convert.ToInt32(rstimeBasedTime3.Subtract(rstimeBasedTime2).TotalMinutes);
            }

            if (objfeatureAstroDim4Dim.DimDuration2 != null)
            {
                objfeatureAstroDim4Dim.DimDuration2.Value = Convert.ToInt32(rstimeBasedTime4.Subtract(rstimeBasedTime3).TotalMinutes);
            }

            if (objfeatureAstroDim4Dim.DimDuration3 != null)
            {
                objfeatureAstroDim4Dim.DimDuration3.Value = Convert.ToInt32(rstimeBasedTime5.Subtract(rstimeBasedTime4).TotalMinutes);
            }

            this.UpdateScheduleValues();
        }

        /// <summary>
        /// Updates the dim start time and the dim durations for SDTrigger Offset
        /// </summary>
        private void UpdateSDTriggeredBasedDimDurationToDataModel()
        {
            if (objfeatureAstroDim4Dim.DimStartTime != null)
            {
                // In SD-triggered mode the start time is put back to its default rather than
                // derived from a schedule point.
                objfeatureAstroDim4Dim.DimStartTime.Value = objfeatureAstroDim4Dim.DimStartTime.DefaultValue;
            }

            if (objfeatureAstroDim4Dim.DimDuration1 != null)
            {
                // DimDuration1 here is measured from realMidnightTime to rssdTriggeredTime3, not
                // from a time 2 point. The remaining durations are the gaps 3 to 4 and 4 to 5.
                objfeatureAstroDim4Dim.DimDuration1.Value = GetTimeBasedDimStartTimeInMinutes(rssdTriggeredTime3);
            }

            if (objfeatureAstroDim4Dim.DimDuration2 != null)
            {
                objfeatureAstroDim4Dim.DimDuration2.Value = Convert.ToInt32(rssdTriggeredTime4.Subtract(rssdTriggeredTime3).TotalMinutes);
            }

            if (objfeatureAstroDim4Dim.DimDuration3 != null)
            {
                objfeatureAstroDim4Dim.DimDuration3.Value = Convert.ToInt32(rssdTriggeredTime5.Subtract(rssdTriggeredTime4).TotalMinutes);
            }

            this.UpdateScheduleValues();
        }

        /// <summary>
        /// Validate Dim Duration For T3 And T4
        /// </summary>
        /// <param name="adjustedTimeValue">Time value in minute sent from VM</param>
        /// <param name="prevTimeValue"> Prev time Value based on current Time</param>
        /// <param name="nextTimeValue"> Next time value based on current Time</param>
        /// <param name="prevTimeMaxValue">Previous Time Max value</param>
        /// <param name="nextTimeMaxValue">Next Time Max Value</param>
        /// <returns>Validation about Dim duration</returns>
        private bool ValidateDimDurationForT3AndT4(DateTime adjustedTimeValue, DateTime prevTimeValue, DateTime nextTimeValue, double prevTimeMaxValue, double nextTimeMaxValue)
        {
            TimeSpan timeOFTimedurationLessthanT3;
            // Only upper bounds are checked. Both gaps are in minutes, so a negative gap (adjusted
            // time before prev) passes the first test.
            timeOFTimedurationLessthanT3 = adjustedTimeValue - prevTimeValue;

            TimeSpan timeOFTimedurationGraterthanT3;
            timeOFTimedurationGraterthanT3 = nextTimeValue - adjustedTimeValue;
            // Example: prev 22:00, adjusted 23:00 and next 01:00 the next day, with maxima 90 and
            // 120. This gives 60 ≤ 90 and 120 ≤ 120, so the result is true.
            if ((timeOFTimedurationLessthanT3.TotalMinutes <= prevTimeMaxValue) && (timeOFTimedurationGraterthanT3.TotalMinutes <= nextTimeMaxValue))
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// Validate RangeOutputLevel
        /// </summary>
        /// <param name="outputLevel">Double value in VM</param>
        /// <param name="is4DIMDevice">If 4 Dim device</param>
        /// <param name="offSupported">off supported or not</param>
        /// <param name="offValue">Off value </param>
        /// <param name="minLevel">Min level</param>
        /// <param name="outputLevelMaxValue">Max value of output level</param>
        /// <returns>Double Value</returns>
        private double ValidateRangeOutputLevel(double outputLevel, bool is4DIMDevice, bool offSupported, int offValue, double minLevel, double outputLevelMaxValue)
        {
            List<double> dimList = new List<double>();
            // A 4Dim level is rounded to a whole number with Math.Round's default to-even rule, so
            // 2.5 becomes 2. A 3Dim level is truncated to one decimal, so 12.37 becomes 12.3. Each
            // then uses its own list of allowed steps.
            if (is4DIMDevice)
            {
                outputLevel = Math.Round(outputLevel);
                dimList = Get4DimList(offSupported, offValue, minLevel, outputLevelMaxValue);
            }
            else
            {
                outputLevel = Math.Truncate(outputLevel * 10) / 10;
                dimList = Get3DimList(offSupported, offValue, minLevel, outputLevelMaxValue);
            }

            // Snaps to the closest allowed step. OrderBy is stable, so on a tie the earlier list
            // entry wins, and First throws if the list is empty. Example: steps {10, 20, 30} and
            // level 24 give 20.
            outputLevel = dimList.OrderBy(item => Math.Abs(outputLevel - item)).First();

            return outputLevel;
        }

        /// <summary>
        /// Astro Fade Time To Double.
        /// </summary>
        /// <param name="input">Input value.</param>
        /// <returns>Double value.</returns>
        private double AstroFadeTimeToDouble(string input)
        {
            // A null input returns 0. OFF in any letter case gives 0 and OO gives 25. Anything
            // else is read as "minutes:seconds", turned into total seconds and scaled by 0.00028.
            decimal minute = 0;
            decimal second = 0;
            double final = 0;
            if (input != null)
            {
                double computeSecond;
                // Input other than OFF or OO must contain a colon, because the second split
                // element is read below.
                string[] splitArray = input.Split(':');
                if (input.ToUpper() == "OFF")
                {
                    final = 0;
                }
                else if (input.ToUpper() == "OO")
                {
                    final = 25;
                }
                else
                {
                    // A part that does not parse leaves its value at 0, because TryParse writes
                    // zero on failure.
                    decimal.TryParse(splitArray[0], out minute);
                    decimal.TryParse(splitArray[1], out second);
                    computeSecond = (Convert.ToDouble(minute * 60) + Convert.ToDouble(second));
                    // Example: "1:30" is 90 seconds, which gives 0.0252.
                    final = 0.00028 * computeSecond;
                }
            }

            return final;
        }
        #endregion
    }
}
