/*
 * Fills this view-model from one of two feature data objects, builds a list of nightly dimming
 * schedules, and turns that list into an energy-saving percentage. Bind3DimDataModelToUI reads
 * objfeatureAstroDim3Dim and Bind4DimDataModelToUI reads objfeatureAstroDim4Dim. Each copies
 * sub-mode, location, fade-time lists, dimming range and reference-schedule values into backing
 * fields or properties, raises change notifications, and ends with RefreshUI.
 * CalculateSchedulerValues builds SchedulerList, either as one manual day or as every date of the
 * current year, using sun times from SetSunLocation and switch times from DataModelHelper.
 * CalculateSaving then reads SchedulerList and the five rsoutputLevel fields through
 * CalculateSavings. lockLocationChange is held true while the schedule is being built.
 */
namespace Syrovio.Tuner4TRONIC.VM.FeaturesTabVM
{
    using Syrovio.Tuner4TRONIC.Common;
    using Syrovio.Tuner4TRONIC.DataModel;
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;
    using System.Windows;

    /// <summary>
    /// Astro Dim ViewModel
    /// </summary>
    public sealed partial class AstroDimVM : BaseFeatureVM
    {
        /// <summary>
        /// Binds the dataModel to UI.
        /// </summary>
        private void Bind3DimDataModelToUI()
        {
            // Everything inside this block depends on the 3DIM feature object. When it is null,
            // only the flag reset and RefreshUI at the end run.
            if (this.objfeatureAstroDim3Dim != null)
            {
                // The backing field is written, so the Selected property setter is not run.
                // CheckBoxIcon and Selected are therefore notified explicitly.
                this.selected = this.objfeatureAstroDim3Dim.Programming;

                this.RaisePropertyChanged(() => this.CheckBoxIcon);
                this.RaisePropertyChanged(() => this.Selected);

                // The reference-schedule group state is looked up by the RSOutputLevel1 property
                // expression. Its tooltip and alert status are copied onto the existing group box
                // object before ReferenceScheduleGroupStatus is notified.
                this.grpBoxReferenceSchedule.Tooltip = this.objfeatureAstroDim3Dim.GetGroupState(() => this.RSOutputLevel1).Tooltip;
                this.grpBoxReferenceSchedule.AlertStatus = this.objfeatureAstroDim3Dim.GetGroupState(() => this.RSOutputLevel1).AlertStatus;
                this.RaisePropertyChanged(() => this.ReferenceScheduleGroupStatus);

                // Only a non-empty sub-mode list replaces ListofAstroDIMSubMode and the selected
                // item. A null or empty list leaves both as they were.
                if (this.objfeatureAstroDim3Dim.ListofAstroDimSubMode != null && this.objfeatureAstroDim3Dim.ListofAstroDimSubMode.Count > 0)
                {
                    ListofAstroDIMSubMode = this.objfeatureAstroDim3Dim.ListofAstroDimSubMode;
                    // When AstoBasedMode is null no sub mode item is selected.
                    this.selectedAstroDIMSubModeItem = this.objfeatureAstroDim3Dim.ListofAstroDimSubMode
                        .FirstOrDefault(x => this.objfeatureAstroDim3Dim.AstoBasedMode != null && x.SubModeValue == this.objfeatureAstroDim3Dim.AstoBasedMode.Value);
                }

                // A present AstoBasedMode sets the sub-mode value and replaces grpBoxSchedule with
                // the data model's group state object itself. The 4DIM path instead copies only
                // AlertStatus and Tooltip onto the existing object.
                if (this.objfeatureAstroDim3Dim.AstoBasedMode != null)
                {
                    this.selectedAstroDimSubModeValue = this.objfeatureAstroDim3Dim.AstoBasedMode.Value;
                    this.grpBoxSchedule = this.objfeatureAstroDim3Dim.GetGroupState(() => this.SelectedAstroDimSubMode);
                }
                else
                {
                    // A missing mode falls back to sub-mode value 0.
                    this.selectedAstroDimSubModeValue = 0;
                }

                this.RaisePropertyChanged(() => this.SelectedAstroDimSubMode);

                /*Map Location parameters to ECG Location control*/                
                if (this.objfeatureAstroDim3Dim.Latitude != null && this.objfeatureAstroDim3Dim.Longitude != null && this.objfeatureAstroDim3Dim.UTCTimeShift != null)
                {
                    // A location is resolved only when latitude, longitude and UTC shift are all
                    // present. The editing bounds are then fixed to latitude -65..65 and longitude
                    // -180..180, and the location control is refreshed with this.guid.
                    this.selectedLocation = this.ECGLocation.GetSelectedLocation(this.objfeatureAstroDim3Dim.Latitude.Value, this.objfeatureAstroDim3Dim.Longitude.Value, this.objfeatureAstroDim3Dim.UTCTimeShift.Value);
                    this.selectedLocation.LatitudeMaxValue = 65; 
                    this.selectedLocation.LatitudeMinValue = -65; 
                    this.selectedLocation.LongitudeMaxValue = 180; 
                    this.selectedLocation.LongitudeMinValue = -180;                   
                    this.RaisePropertyChanged(() => this.SelectedLocation);
                    this.ECGLocation.RefeshLocationInfo(this.selectedLocation, this.guid);
                }

                // Reference-schedule times are copied before the output levels.
                this.UpdateReferenceScheduleTimeValues(this.objfeatureAstroDim3Dim);
                this.UpdateReferenceScheduleOutputValues(this.objfeatureAstroDim3Dim);
                // A DimFadeTime named "LANVIDOR:DimFadeTime" gets its own fade list handling. Any
                // other fade time, or a missing one, takes the else branch.
                if (this.objfeatureAstroDim3Dim.DimFadeTime != null && 
                    this.objfeatureAstroDim3Dim.DimFadeTime.PropertyPgmName.Equals("LANVIDOR:DimFadeTime"))
                {
                    // With exactly one source entry, a single entry with that key labelled "OFF"
                    // is added, but only if AstroFadeTime is still empty. No change notification
                    // is raised in this branch.
                    if (this.objfeatureAstroDim3Dim.SourceDimFadeTime.Count == 1)
                    {
                        if (AstroFadeTime.Count == 0)
                        {
                            AstroFadeTime.Add(new KeyValuePair<int, string>(this.objfeatureAstroDim3Dim.SourceDimFadeTime[0].Key, "OFF"));
                        }
                    }
                    else
                    {
                        // With several source entries, the list is rebuilt from SourceDimFadeTime
                        // and replaced through the backing field.
                        this.astroFadeTime = ConstantListValues.Instance.AstroDimFadeTime(this.objfeatureAstroDim3Dim.SourceDimFadeTime);
                        
                        // Increase Not Required for lanviDor Devices
                        this.RaisePropertyChanged(() => this.AstroFadeTime);
                    }
                }
                else
                {
                    // When SourceDimFadeTime is null, the previous fade list is kept.
                    if (this.objfeatureAstroDim3Dim.SourceDimFadeTime != null)
                    {
                        this.astroFadeTime = ConstantListValues.Instance.AstroDimFadeTime(this.objfeatureAstroDim3Dim.SourceDimFadeTime);
                        
                        // Increase Not Required for lanviDor Devices
                        this.RaisePropertyChanged(() => this.AstroFadeTime);
                    }
                }

                if (this.objfeatureAstroDim3Dim.DimFadeTime != null)
                {
                    // The selected fade value is set through the property, after any list
                    // replacement above.
                    this.AstroFadeTimeValue = this.objfeatureAstroDim3Dim.DimFadeTime.Value;                    
                }

                // The dimming range is copied through the properties, so their own notifications
                // apply.
                this.MinDimmingRange = this.objfeatureAstroDim3Dim.MinDimmingRange;
                this.MaxDimmingRange = this.objfeatureAstroDim3Dim.MaxDimmingRange;
            }

            // Binding a LANVIDOR device always clears the 2DIM-as-4DIM flag that a previous 4DIM
            // binding may have set.
            this.Is2DimDeviceSameAs4Dim = false;
            // Runs whether or not a 3DIM data object was present.
            this.RefreshUI();
        }

        /// <summary>
        /// Binds the dataModel to UI.
        /// </summary>
        private void Bind4DimDataModelToUI()
        {
            // Same null guard as the 3DIM path. With no 4DIM object, only RefreshUI runs and
            // Is2DimDeviceSameAs4Dim is left unchanged.
            if (this.objfeatureAstroDim4Dim != null)
            {
                // The backing field is written directly, so the Selected setter does not run.
                this.selected = this.objfeatureAstroDim4Dim.Programming;

                // Check Box Icon will be dynamically reflect based on the Programming true / false
                if (this.objfeatureAstroDim4Dim.DeviceInterfaceTypes != null && !this.objfeatureAstroDim4Dim.DeviceInterfaceTypes.Contains(ApplicationConstants.ProgInterfaceType.DSI))
                {
                    // CheckBoxIcon is notified only when the interface types are known and do not
                    // include DSI. Selected is not notified on this path.
                    this.RaisePropertyChanged(() => this.CheckBoxIcon);
                }

                // The reference-schedule group state is taken from RSOutputLevel1, as in the 3DIM
                // path.
                this.grpBoxReferenceSchedule.Tooltip = this.objfeatureAstroDim4Dim.GetGroupState(() => this.RSOutputLevel1).Tooltip;
                this.grpBoxReferenceSchedule.AlertStatus = this.objfeatureAstroDim4Dim.GetGroupState(() => this.RSOutputLevel1).AlertStatus;
                this.RaisePropertyChanged(() => this.ReferenceScheduleGroupStatus);

                /*Default value of AstroDimSubMode*/
                if (this.objfeatureAstroDim4Dim.AstroDimSubMode != null)
                {
                    // The sub-mode value is copied, and the schedule group's alert status and
                    // tooltip are copied onto the existing grpBoxSchedule.
                    this.selectedAstroDimSubModeValue = this.objfeatureAstroDim4Dim.AstroDimSubMode.Value;

                    this.grpBoxSchedule.AlertStatus = this.objfeatureAstroDim4Dim.GetGroupState(() => this.SelectedAstroDimSubMode).AlertStatus;
                    this.grpBoxSchedule.Tooltip = this.objfeatureAstroDim4Dim.GetGroupState(() => this.SelectedAstroDimSubMode).Tooltip;
                }
                else
                {
                    // A missing sub-mode defaults to value 0, which selects the 12:00 day change
                    // below.
                    this.selectedAstroDimSubModeValue = 0;
                }

                // The shown list passes through ValidateAstroDIMSubModeGroupBasedonOperatingMode.
                // The selected item is then matched by SubModeValue in the data model's own list.
                this.ListofAstroDIMSubMode = this.ValidateAstroDIMSubModeGroupBasedonOperatingMode(this.objfeatureAstroDim4Dim.ListofAstroDimSubMode);
                if (this.objfeatureAstroDim4Dim.ListofAstroDimSubMode != null && this.objfeatureAstroDim4Dim.ListofAstroDimSubMode.Count > 0)
                {
                    // When AstroDimSubMode is null no sub mode item is selected.
                    this.selectedAstroDIMSubModeItem = this.objfeatureAstroDim4Dim.ListofAstroDimSubMode
                        .Where(x => this.objfeatureAstroDim4Dim.AstroDimSubMode != null && x.SubModeValue == this.objfeatureAstroDim4Dim.AstroDimSubMode.Value)
                        .FirstOrDefault();
                }

                // When the shown list has exactly one entry, its name becomes
                // DefaultAstroDIMSubModeName.
                if (this.ListofAstroDIMSubMode != null && this.ListofAstroDIMSubMode.Count == 1)
                {
                    this.DefaultAstroDIMSubModeName = this.ListofAstroDIMSubMode[0].SubModeName;
                }

                /*Mapping AstroDim Submode value for Day changed Time*/
                if (selectedAstroDimSubModeValue == 0)
                {
                    // Sub-mode 0 changes day at 12:00, while sub-modes 1 and 2 change at 00:00.
                    // Any other value leaves dayChangedTime as it was.
                    this.dayChangedTime = new TimeSpan(12, 0, 0);
                }
                else if (selectedAstroDimSubModeValue == 1)
                {
                    this.dayChangedTime = new TimeSpan(0, 0, 0);
                }
                else if (selectedAstroDimSubModeValue == 2)
                {
                    this.dayChangedTime = new TimeSpan(0, 0, 0);
                }

                /*Map Location parameters to ECG Location control*/
                if (this.objfeatureAstroDim4Dim.Latitude != null && this.objfeatureAstroDim4Dim.Longitude != null && this.objfeatureAstroDim4Dim.UTCTimeShift != null)
                {
                    // Same location mapping as the 3DIM path: latitude -65..65 and longitude
                    // -180..180, applied only when all three location values are present.
                    this.selectedLocation = this.ECGLocation.GetSelectedLocation(this.objfeatureAstroDim4Dim.Latitude.Value, this.objfeatureAstroDim4Dim.Longitude.Value, this.objfeatureAstroDim4Dim.UTCTimeShift.Value);
                    this.selectedLocation.LatitudeMaxValue = 65;
                    this.selectedLocation.LatitudeMinValue = -65;
                    this.selectedLocation.LongitudeMaxValue = 180;
                    this.selectedLocation.LongitudeMinValue = -180;
                    this.RaisePropertyChanged(() => this.SelectedLocation);
                    this.ECGLocation.RefeshLocationInfo(this.selectedLocation, this.guid);
                }

                // The 2DIM-as-4DIM flag picks the 2DIM variants of the fade-time, switch-on and
                // switch-off lists. Otherwise the plain 4DIM ranges are used.
                if (this.objfeatureAstroDim4Dim.Is2DimDeviceSameAs4Dim)
                {
                    this.AstroFadeTime = ConstantListValues.Instance.AstroDimRangeValuesFor2Dim();
                }
                else
                {
                   this.AstroFadeTime = ConstantListValues.Instance.AstroDimRangeValues();
                }

                if (this.objfeatureAstroDim4Dim.Is2DimDeviceSameAs4Dim)
                {
                    this.SwitchOnFadeTime = ConstantListValues.Instance.AstroDimSwitchOnRangeValuesFor2DIM();
                }
                else
                {
                    this.SwitchOnFadeTime = ConstantListValues.Instance.AstroDimSwitchOnRangeValues();
                }

                if (this.objfeatureAstroDim4Dim.Is2DimDeviceSameAs4Dim)
                {
                    // The 2DIM switch-off list is generated from the data model's
                    // SwitchOffFadeTime MinValue, MaxValue and Multiplier.
                    this.SwitchOffFadeTime = ConstantListValues.Instance.AstroDimSwitchOffRangeValuesFor2Dim(this.objfeatureAstroDim4Dim.SwitchOffFadeTime.MinValue, this.objfeatureAstroDim4Dim.SwitchOffFadeTime.MaxValue, this.objfeatureAstroDim4Dim.SwitchOffFadeTime.Multiplier);
                }
                else
                {
                    this.SwitchOffFadeTime = ConstantListValues.Instance.AstroDimSwitchOffRangeValues();
                }

                if (this.objfeatureAstroDim4Dim.AstroDimFadeTime != null)
                {
                    // The backing field is written and the property is notified, so the
                    // AstroFadeTimeValue setter does not run.
                    this.astroFadeTimeValue = this.objfeatureAstroDim4Dim.AstroDimFadeTime.Value;
                    this.RaisePropertyChanged(() => this.AstroFadeTimeValue);
                }

                if (this.objfeatureAstroDim4Dim.SwitchOffFadeTime != null)
                {
                    // The switch-off and switch-on selections are set through their properties
                    // after their lists have been assigned.
                    this.SwitchOffFadeTimeValue = this.objfeatureAstroDim4Dim.SwitchOffFadeTime.Value;
                }

                if (this.objfeatureAstroDim4Dim.SwitchOnFadeTime != null)
                {
                    this.SwitchOnFadeTimeValue = this.objfeatureAstroDim4Dim.SwitchOnFadeTime.Value;
                }

                if (this.objfeatureAstroDim4Dim.Is2DimDeviceSameAs4Dim)
                {
                    // For 2DIM-as-4DIM devices, the switch-off fade enable comes from the data
                    // model's DefaultValue, not from a stored value.
                    this.SwitchOffFadeEnable = this.objfeatureAstroDim4Dim.SwitchoffFadeEnable.DefaultValue;
                }

                // The flag is copied after the lists that depend on it have been chosen. The 3DIM
                // binding resets it to false.
                this.Is2DimDeviceSameAs4Dim = this.objfeatureAstroDim4Dim.Is2DimDeviceSameAs4Dim;

                this.MinDimmingRange = this.objfeatureAstroDim4Dim.MinDimmingRange;
                this.MaxDimmingRange = this.objfeatureAstroDim4Dim.MaxDimmingRange;
                
                if (this.objfeatureAstroDim4Dim.DimStartTime != null)
                {
                    // The flag is true when the value lies inside MinValue..MaxValue inclusive.
                    // For example, with range 0..10, a value of 10 is valid and 11 is not. A null
                    // DimStartTime leaves the flag unchanged.
                    this.IsValidRSTime2 = this.objfeatureAstroDim4Dim.DimStartTime.Value >= this.objfeatureAstroDim4Dim.DimStartTime.MinValue && !(this.objfeatureAstroDim4Dim.DimStartTime.Value > this.objfeatureAstroDim4Dim.DimStartTime.MaxValue);
                }

                if (this.objfeatureAstroDim4Dim.DimDuration1 != null)
                {
                    // The same inclusive range check is applied to each dim duration, and a null
                    // duration leaves its flag unchanged.
                    this.IsValidRSTime3 = this.objfeatureAstroDim4Dim.DimDuration1.Value >= this.objfeatureAstroDim4Dim.DimDuration1.MinValue && !(this.objfeatureAstroDim4Dim.DimDuration1.Value > this.objfeatureAstroDim4Dim.DimDuration1.MaxValue);
                }

                if (this.objfeatureAstroDim4Dim.DimDuration2 != null)
                {
                    this.IsValidRSTime4 = this.objfeatureAstroDim4Dim.DimDuration2.Value >= this.objfeatureAstroDim4Dim.DimDuration2.MinValue && !(this.objfeatureAstroDim4Dim.DimDuration2.Value > this.objfeatureAstroDim4Dim.DimDuration2.MaxValue);
                }

                if (this.objfeatureAstroDim4Dim.DimDuration3 != null)
                {
                    this.IsValidRSTime5 = this.objfeatureAstroDim4Dim.DimDuration3.Value >= this.objfeatureAstroDim4Dim.DimDuration3.MinValue && !(this.objfeatureAstroDim4Dim.DimDuration3.Value > this.objfeatureAstroDim4Dim.DimDuration3.MaxValue);
                }

                // The 4DIM path uses UpdateReferenceScheduleTime, while the 3DIM path uses
                // UpdateReferenceScheduleTimeValues.
                this.UpdateReferenceScheduleTime(this.objfeatureAstroDim4Dim);
                this.UpdateReferenceScheduleOutputValues(this.objfeatureAstroDim4Dim);
            }

            // Runs whether or not a 4DIM data object was present.
            this.RefreshUI();
        }

        /// <summary>
        /// Calculates the Level in Half Night.
        /// </summary>
        /// <param name="levelNo">No of Levels</param>
        /// <param name="level1">Level 1</param>
        /// <param name="level2">Level 2</param>
        /// <param name="overlapValue">Overlap Value</param>
        /// <param name="length">Length</param>
        /// <returns>The calculated value as double</returns>
        private double CalculateLevel(int levelNo, double level1, double level2, double overlapValue, double length)
        {
            // Stays 0 unless a branch below assigns it.
            Double levelvalue = 0;
            // levelGap and levelGap1 both hold the absolute difference, so they are zero together
            // only when the levels are equal. In that case level1 is returned at once.
            var levelGap = level2 - level1;

            if (levelGap < 0)
            {
                levelGap = levelGap * -1;
            }

            var levelGap1 = level1 - level2;
            if (levelGap1 < 0)
            {
                levelGap1 = levelGap1 * -1;
            }

            if (levelGap == 0 && levelGap1 == 0)
            {
                return level1;
            }

            // Example: level1 20, level2 80, overlap 30, length 10 gives slope 40/10 = 4 and a
            // result of 60/4 + 20 = 35. With length 0, the double division makes slope infinite,
            // so the result is the lower level.
            if (length < overlapValue)
            {
                // The ratio (overlap + length) / length is always greater than 1, so only part of
                // the gap is added on top of the lower level. The result is capped at the higher of
                // the two levels.
                var slope = Math.Round(overlapValue + length, 4) / Math.Round(length, 4);
                levelvalue = (levelGap / slope) + Math.Min(level1, level2);
                if (levelvalue > Math.Max(level1, level2))
                {
                    levelvalue = Math.Max(level1, level2);
                }
            }
            else
            {
                // When length is at least the overlap, no interpolation happens. levelNo 1 returns
                // level1, and any other number returns level2.
                if (levelNo == 1)
                {
                    levelvalue = level1;
                }
                else
                {
                    levelvalue = level2;
                }
            }

            return levelvalue;
        }

        /// <summary>
        /// Calculates saving based on the scheduler list and level values
        /// </summary>
        /// <returns>Returns the calculated saving percentage</returns>
        private decimal CalculateSaving()
        {
            // Stays zero when there is no schedule, so the method then returns 0.
            decimal saving = new decimal();
          
            if (this.SchedulerList != null && this.SchedulerList.Count > 0)
            {
                // The first output level applies from sunset, and the other four apply to the
                // later reference-schedule segments.
                saving = Convert.ToDecimal(this.CalculateSavings(this.rsoutputLevel1, this.rsoutputLevel2, this.rsoutputLevel3, this.rsoutputLevel4, this.rsoutputLevel5));    
            }

            // CalculateSavings returns a sum of per-day fractions, and this line averages it over
            // 365 and scales it to a whole percent. Example: a sum of 182.61 gives 18261 / 365 =
            // 50.03, which is truncated to 50.
            return Math.Truncate(Math.Round(saving, 2) * 100 / 365);
        }

        /// <summary>
        /// Calculates savings based on the dates fetched from the scheduler list.
        /// </summary>
        private double CalculateSavings(double onLevel, double dimLevel1, double dimLevel2, double dimLevel3, double dimLevel4)
        {
            double savings = 0;

            // When all five levels are equal, the loop is skipped and 366 days are assumed.
            // Example: onLevel 40 gives 366 * 60 / 100 = 219.6, which CalculateSaving turns into
            // 60.
            if (dimLevel4 == dimLevel1 && onLevel == dimLevel1 && dimLevel1 == dimLevel2 && dimLevel2 == dimLevel3 && dimLevel4 == dimLevel3)
            {
                return (366 * (100 - onLevel)) / 100;
            }

            for (int day = 0; day < this.SchedulerList.Count; day++)
            {
                // Each day's four switch times start from the stored SR2..SR5 times and are then
                // clamped into the night.
                DateTime dtTime2 = this.SchedulerList[day].DTScheduleTimeSR2, dtTime3 = this.SchedulerList[day].DTScheduleTimeSR3, dtTime4 = this.SchedulerList[day].DTScheduleTimeSR4, dtTime5 = this.SchedulerList[day].DTScheduleTimeSR5;
                DateTime sunSetTime = this.SchedulerList[day].DTScheduleSunSet, sunRiseTime = this.SchedulerList[day].DTScheduleSunRise;

                // A switch time at or before sunset is moved to sunset, and one at or after
                // sunrise is moved to sunrise. The sunrise checks run second, so they win when
                // both apply.
                if (this.SchedulerList[day].DTScheduleSunSet >= this.SchedulerList[day].DTScheduleTimeSR2)
                {
                    dtTime2 = this.SchedulerList[day].DTScheduleSunSet;
                }

                if (this.SchedulerList[day].DTScheduleSunSet >= this.SchedulerList[day].DTScheduleTimeSR3)
                {
                    dtTime3 = this.SchedulerList[day].DTScheduleSunSet;
                }

                if (this.SchedulerList[day].DTScheduleSunSet >= this.SchedulerList[day].DTScheduleTimeSR4)
                {
                    dtTime4 = this.SchedulerList[day].DTScheduleSunSet;
                }

                if (this.SchedulerList[day].DTScheduleSunSet >= this.SchedulerList[day].DTScheduleTimeSR5)
                {
                    dtTime5 = this.SchedulerList[day].DTScheduleSunSet;
                }

                if (this.SchedulerList[day].DTScheduleSunRise <= this.SchedulerList[day].DTScheduleTimeSR5)
                {
                    dtTime5 = this.SchedulerList[day].DTScheduleSunRise;
                }

                if (this.SchedulerList[day].DTScheduleSunRise <= this.SchedulerList[day].DTScheduleTimeSR4)
                {
                    dtTime4 = this.SchedulerList[day].DTScheduleSunRise;
                }

                if (this.SchedulerList[day].DTScheduleSunRise <= this.SchedulerList[day].DTScheduleTimeSR3)
                {
                    dtTime3 = this.SchedulerList[day].DTScheduleSunRise;
                }

                if (this.SchedulerList[day].DTScheduleSunRise <= this.SchedulerList[day].DTScheduleTimeSR2)
                {
                    dtTime2 = this.SchedulerList[day].DTScheduleSunRise;
                }

                // The five segments run from sunset to SR2, SR2 to SR3, SR3 to SR4, SR4 to SR5,
                // and SR5 to sunrise. They pair with onLevel and dimLevel1..4 in that order, and
                // their sum equals the night length once the times are clamped and ordered.
                double durationInSR1 = this.GetTimeInDoubleValue(dtTime2.Subtract(sunSetTime));
                double durationInSR2 = this.GetTimeInDoubleValue(dtTime3.Subtract(dtTime2));
                double durationInSR3 = this.GetTimeInDoubleValue(dtTime4.Subtract(dtTime3));
                double durationInSR4 = this.GetTimeInDoubleValue(dtTime5.Subtract(dtTime4));
                double durationInSR5 = this.GetTimeInDoubleValue(sunRiseTime.Subtract(dtTime5));
                double totalDurationOfDay = this.GetTimeInDoubleValue(sunRiseTime.Subtract(sunSetTime));

                // Each day adds a duration-weighted mean of (100 - level), divided by 100, so the
                // time unit cancels out. Example: a 12-hour night at level 100 for 4 hours and 50
                // for 8 hours adds (0*4 + 50*8) / (12*100) = 0.333.
                savings += (((100 - onLevel) * durationInSR1) + ((100 - dimLevel1) * durationInSR2) + ((100 - dimLevel2) * durationInSR3) + ((100 - dimLevel3) * durationInSR4) + ((100 - dimLevel4) * durationInSR5)) / (totalDurationOfDay * 100);
            }

            return savings;
        }

        /// <summary>
        /// Calculates scheduler values
        /// </summary>
        private void CalculateSchedulerValues()
        {
            try
            {
                // The flag stays true during the whole calculation. It is cleared after the
                // try/catch, so it is also reset when an exception is caught.
                this.lockLocationChange = true;
                // The daylight-saving window uses a fixed start and end day of the current year,
                // without regard to the location.
                var dayLightSavingStartDate = new DateTime(DateTime.Now.Year, 3, 31, 0, 0, 0);
                var dayLightSavingEndDate = new DateTime(DateTime.Now.Year, 10, 26, 0, 0, 0);

                DateTime sunSetTime = new DateTime(), sunRiseTime = new DateTime(), scheduleTimeSR2, scheduleTimeSR3, scheduleTimeSR4, scheduleTimeSR5; 

                TimeSpan timeFrame1 = new TimeSpan(), timeFrame2 = new TimeSpan(), timeFrame3 = new TimeSpan();
                // The three frames are the gaps between consecutive reference times, rstime2 to
                // rstime5.
                timeFrame1 = this.rstime3.Subtract(this.rstime2);
                timeFrame2 = this.rstime4.Subtract(this.rstime3);
                timeFrame3 = this.rstime5.Subtract(this.rstime4);

                TimeSpan dimShift1 = new TimeSpan(), dimShift2 = new TimeSpan(), dimLength1 = new TimeSpan(), dimLength2 = new TimeSpan();

                // For non-4DIM devices, the shifts are minutes taken from DimShift1 and DimShift2,
                // with null treated as 0. The lengths are rstime5 - rstime2 and rstime4 - rstime3.
                // For 4DIM devices all four values stay zero.
                if (!this.Is4DIMType)
                {
                    int shift1Value = this.objfeatureAstroDim3Dim.DimShift1 != null ? this.objfeatureAstroDim3Dim.DimShift1.Value : 0;
                    int shift2Value = this.objfeatureAstroDim3Dim.DimShift2 != null ? this.objfeatureAstroDim3Dim.DimShift2.Value : 0;
                    dimShift1 = new TimeSpan(0, 0, shift1Value, 0, 0);
                    dimShift2 = new TimeSpan(0, 0, shift2Value, 0, 0);
                    dimLength1 = this.rstime5.Subtract(this.rstime2);
                    dimLength2 = this.rstime4.Subtract(this.rstime3);
                }

                // Manual mode with sub-mode 0 computes a single day from selectedMonth and
                // SelectedDate, using the manual SR1 and SR6 as the night's bounds.
                if (this.IsManual && this.SelectedAstroDimSubMode == 0)
                {
                    DateTime sunDate = new DateTime(DateTime.Now.Year, this.selectedMonth, this.SelectedDate);
                    // Example: SR1 at 18:00 and SR6 at 06:00 the next day give a 12-hour night, so
                    // the midpoint is 00:00.
                    var nightLength = this.mlscheduleTimeSR6.Subtract(this.mlscheduleTimeSR1);
                    // The midpoint between the two manual times is passed on as the reference
                    // point for the schedule, in the same way as nightMidpoint below.
                    DateTime nightMidpoint = this.mlscheduleTimeSR1.Add(new TimeSpan(nightLength.Ticks / 2));
                    TimeSpan dimStartTime = new TimeSpan();
                    if (this.Is4DIMType)
                    {
                        // The three-argument TimeSpan constructor takes hours, minutes and
                        // seconds, so DimStartTime is read as minutes. A value of 90 becomes
                        // 01:30.
                        dimStartTime = new TimeSpan(0, this.objfeatureAstroDim4Dim.DimStartTime.Value, 0);
                    }
                    
                    DataModelHelper.Instance.CalculateScheduleValues(sunDate, this.Is4DIMType, this.mlscheduleTimeSR1, this.mlscheduleTimeSR6, dimLength1, dimLength2, dimShift1, dimShift2, nightMidpoint, timeFrame1, timeFrame2, timeFrame3, dimStartTime, out scheduleTimeSR2, out scheduleTimeSR3, out scheduleTimeSR4, out scheduleTimeSR5);

                    // The computed switch times are stored through the MLScheduleTime properties,
                    // and the chart gets one entry with an interval value of 12.
                    this.MLScheduleTimeSR2 = scheduleTimeSR2;
                    this.MLScheduleTimeSR3 = scheduleTimeSR3;
                    this.MLScheduleTimeSR4 = scheduleTimeSR4;
                    this.MLScheduleTimeSR5 = scheduleTimeSR5;
                    this.UpdateChartDataWithDispatcher(new AstroSchedules(sunDate, sunDate.DayToDouble(), 12, this.mlscheduleTimeSR1, this.mlscheduleTimeSR6, this.mlscheduleTimeSR2, this.mlscheduleTimeSR3, this.mlscheduleTimeSR4, this.mlscheduleTimeSR5, false, Visibility.Hidden));
                    // In this branch schedulerList is not rebuilt, but SchedulerList is still
                    // notified below.
                    this.loopCount++;
                }
                else
                {
                    // A fresh list is built with one entry for each date that GetDateListOfYear
                    // returns for the current year.
                    this.schedulerList = new List<AstroSchedules>();
                    foreach (DateTime dateItem in ConstantListValues.Instance.GetDateListOfYear(DateTime.Now.Year))
                    {                   
                        // SetSunLocation supplies that date's sunset and sunrise, which bound the
                        // night for the schedule calculation.
                        this.SetSunLocation(dateItem, out sunSetTime, out sunRiseTime);
                        
                        TimeSpan nightLength = sunRiseTime.Subtract(sunSetTime);
                        DateTime nightMidpoint = sunSetTime.Add(new TimeSpan(nightLength.Ticks / 2));
                        
                        TimeSpan dimStartTime = new TimeSpan();
                        if (this.Is4DIMType)
                        {
                            // Same minutes conversion of DimStartTime as in the manual branch.
                            dimStartTime = new TimeSpan(0, this.objfeatureAstroDim4Dim.DimStartTime.Value, 0);
                        }
                        
                        // Switch times are computed from the unshifted sun times. Any
                        // daylight-saving hour is added afterwards.
                        DataModelHelper.Instance.CalculateScheduleValues(dateItem, this.Is4DIMType, sunSetTime, sunRiseTime, dimLength1, dimLength2, dimShift1, dimShift2, nightMidpoint, timeFrame1, timeFrame2, timeFrame3, dimStartTime, out scheduleTimeSR2, out scheduleTimeSR3, out scheduleTimeSR4, out scheduleTimeSR5);

                        // Southern latitudes (below 0) shift the days before the start day or
                        // after the end day. Other latitudes shift the days strictly between the
                        // two. The start and end days themselves are not shifted in either case.
                        if (this.daylightSavingSelected &&
                            ((this.ECGLocation.SelectedLatitude < 0 && (dateItem.CompareTo(dayLightSavingStartDate) < 0 || dayLightSavingEndDate.CompareTo(dateItem) < 0)) ||
                            (this.ECGLocation.SelectedLatitude >= 0 && dateItem.CompareTo(dayLightSavingStartDate) > 0 && dayLightSavingEndDate.CompareTo(dateItem) > 0)))
                        {
                            // All six times move by one hour together, so segment durations, and
                            // therefore savings, do not change.
                            sunSetTime = sunSetTime.AddHours(1);
                            scheduleTimeSR2 = scheduleTimeSR2.AddHours(1);
                            scheduleTimeSR3 = scheduleTimeSR3.AddHours(1);
                            scheduleTimeSR4 = scheduleTimeSR4.AddHours(1);
                            scheduleTimeSR5 = scheduleTimeSR5.AddHours(1);
                            sunRiseTime = sunRiseTime.AddHours(1);
                        }

                        // The mean of the sunset and sunrise values, as converted by
                        // ADTimeToDouble, is stored with the day's entry.
                        double averageTimeInterval = (sunSetTime.ADTimeToDouble() + sunRiseTime.ADTimeToDouble()) / 2;
                        
                        this.schedulerList.Add(new AstroSchedules(dateItem, dateItem.DayToDouble(), averageTimeInterval,
                            sunSetTime,
                            sunRiseTime,
                            scheduleTimeSR2,
                            scheduleTimeSR3,
                            scheduleTimeSR4,
                            scheduleTimeSR5,
                            false,
                            Visibility.Hidden));
                    }
                }

                // Notifies SchedulerList in both branches, including the manual one where the list
                // itself is unchanged.
                this.RaisePropertyChanged(() => this.SchedulerList);
            }
            catch
            {
            }

            // Runs after the empty catch as well, so a failed calculation still releases the
            // location-change lock.
            this.lockLocationChange = false;
        }
    }
}
