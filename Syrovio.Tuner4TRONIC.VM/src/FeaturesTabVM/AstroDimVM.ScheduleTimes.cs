/*
 * Backs the astro dimming feature's bindings with change-notifying properties: reference schedule
 * times, time-based and SD-triggered dimming times, validity flags, selection, location, calendar
 * day and month, fade times and chart labels. Most time setters log the input and ask
 * DataModelHelper.Instance whether the time fits its neighbouring times. If it does, the setter
 * derives a stepped time, stores it, raises PropertyChanged and pushes the times back into the
 * data model through an update method. Which data model object gets a change depends on Is4DIMType
 * and on which of objfeatureAstroDim3Dim and objfeatureAstroDim4Dim is non-null, and several
 * setters then recompute a group state or the feature state from that object. Changes to
 * SelectedDate, SelectedMonth or either fade-time value end in SetSchedulerValue with the current
 * day and month.
 */
namespace Syrovio.Tuner4TRONIC.VM.FeaturesTabVM
{
    using Syrovio.Tools.Logging;
    using Syrovio.Tools.Mvvm;
    using Syrovio.Tuner4TRONIC.Common;
    using Syrovio.Tuner4TRONIC.DataModel;
    using Syrovio.Tuner4TRONIC.DataModel.Helper;
    using Syrovio.Tuner4TRONIC.Resources.Properties;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Windows;

    /// <summary>
    /// Represents the AstroDimVM
    /// </summary>
    public sealed partial class AstroDimVM : BaseFeatureVM
    {
        #region Public Properties

        /// <summary>
        /// This is the RSTime5DateTime property
        /// </summary>
        public DateTime RSTime5
        {
            get
            {
                return rstime5;
            }
            set
            {
                // Only a changed value is logged, but the checks below still run when the same
                // value is set again, so re-assigning the current time re-runs validation and the
                // data model update.
                if (this.rstime5 != value)
                {
                    LogBook.Add(LogCategory.PropertyInvocation, LogType.Info, string.Format("User Input: Feature = {0}, Property = {1}, SetValue = {2}", this.Title, "RSTime5", value));
                }

                // The helper checks the new time against RSTime4. When the check fails nothing is
                // stored and only CalculateDayLightSaving is raised, so RSTime5, its validity flag
                // and the group status keep their old values and no change is announced for them.
                if (DataModelHelper.Instance.ValidateTimeInIncreasingOrder(this.RSTime4, value))
                {
                    //Timer5 Time
                    DateTime SchedulerTime5RS5 = DataModelHelper.Instance.ValidateTimeStep5Increment(this.MinimumDiffrencesInTime, value, this.RSTime4, DateTime.Parse("11:59").AddDays(1), this.rstime5);
                    // SchedulerTime5RS5 is the candidate the step helper derives from the input.
                    // It gets RSTime4 as lower neighbour, tomorrow at 11:59 as upper bound and the
                    // current rstime5 as its last argument; DateTime.Parse of a bare time takes
                    // today's date, and AddDays(1) moves it one day on. The 3-dim path below runs
                    // when Is4DIMType is false.
                    if (!this.Is4DIMType)
                    {
                        // The candidate is kept only if the helper accepts it together with
                        // RSTime2 and the location's Midnightshift; otherwise rstime5 is
                        // reassigned its own old value, yet the data model update and group state
                        // refresh below run in both outcomes.
                        rstime5 = DataModelHelper.Instance.ValidateDimLengthandshiftValues(this.RSTime2, SchedulerTime5RS5, this.ECGLocation.Midnightshift) == true ? SchedulerTime5RS5 : rstime5;
                        this.UpDate3DimRSParametersInDataModel();
                        // The reference schedule group state is recomputed from the 3-dim object,
                        // keyed by the RSOutputLevel1 expression, and ReferenceScheduleGroupStatus
                        // is raised further down to show it.
                        this.grpBoxReferenceSchedule = this.objfeatureAstroDim3Dim.GetGroupState(() => this.RSOutputLevel1);
                    }
                    else
                    {
                        // In the 4-dim path an extra duration check applies only when the 4-dim
                        // object exists, is flagged Is2DimDeviceSameAs4Dim and has a DimDuration3;
                        // in every other case the stepped candidate is taken as is.
                        if (this.objfeatureAstroDim4Dim != null && this.objfeatureAstroDim4Dim.Is2DimDeviceSameAs4Dim && this.objfeatureAstroDim4Dim.DimDuration3 != null)
                        {
                            var DimDurationTime3 = this.objfeatureAstroDim4Dim.DimDuration3.MaxValue;
                            // The candidate is stored only if ValidateDimDurationForT2AndT5
                            // accepts RSTime4, the candidate and DimDuration3.MaxValue; a rejected
                            // candidate leaves rstime5 unchanged.
                            rstime5 = this.ValidateDimDurationForT2AndT5(this.RSTime4, SchedulerTime5RS5, DimDurationTime3) == true ? SchedulerTime5RS5 : rstime5;
                        }
                        else
                        {
                            rstime5 = SchedulerTime5RS5;
                        }

                        // Runs before GetGroupState on the next line, so any model values it
                        // writes are in place when the group state is read.
                        this.UpdateDimDurationToDataModel();
                        this.grpBoxReferenceSchedule = this.objfeatureAstroDim4Dim.GetGroupState(() => this.RSOutputLevel1);
                    }

                    this.RaisePropertyChanged(() => this.RSTime5);
                    // The backing field is set directly, not through IsValidRSTime5, so the
                    // feature state refresh in that setter does not run here; only the
                    // notification on the next line is sent.
                    this.isValidRSTime5 = true;
                    this.RaisePropertyChanged(() => this.IsValidRSTime5);
                    this.RaisePropertyChanged(() => this.ReferenceScheduleGroupStatus);
                }

                // Raised in both outcomes, so the daylight saving display is recomputed even when
                // the entered time was rejected.
                this.RaisePropertyChanged(() => this.CalculateDayLightSaving);
            }
        }

        /// <summary>
        /// This is the RSTimeBasedTime2DateTime property
        /// </summary>
        public DateTime RSTimeBasedTime2
        {
            get
            {
                return this.rstimeBasedTime2;
            }

            set
            {
                // Unlike RSTime5, every assignment is logged, including a repeat of the current
                // value.
                LogBook.Add(LogCategory.PropertyInvocation, LogType.Info, string.Format("User Input: Feature = {0}, Property = {1}, SetValue = {2}", this.Title, "RSTimeBasedTime2", value));
                // Time 2 is the first time-based slot handled here: its neighbours passed to the
                // check are realMidnightTime below and RSTimeBasedTime3 above. A rejected value is
                // neither stored nor announced.
                if (DataModelHelper.Instance.ValidateTBTimeEntryIncreasing(value, this.realMidnightTime, this.RSTimeBasedTime3))
                {
                    // The step helper gets today's 00:00 as lower bound, not realMidnightTime,
                    // because DateTime.Parse of a bare time uses the current date. It also gets
                    // the current field as its last argument.
                    this.rstimeBasedTime2 = DataModelHelper.Instance.ValidateTBTimeStepIncrement(this.MinimumDiffrencesInTime, value, DateTime.Parse("00:00"), this.RSTimeBasedTime3, this.rstimeBasedTime2);
                    this.RaisePropertyChanged(() => this.RSTimeBasedTime2);
                    // Runs after the notification, so bindings see the new time before the derived
                    // durations are written to the data model.
                    this.UpdateTimeBasedDimDurationToDataModel();
                }
            }
        }

        /// <summary>
        /// This is the RSTimeBasedTime3DateTime property
        /// </summary>
        public DateTime RSTimeBasedTime3
        {
            get
            {
                return this.rstimeBasedTime3;
            }

            set
            {
                LogBook.Add(LogCategory.PropertyInvocation, LogType.Info, string.Format("User Input: Feature = {0}, Property = {1}, SetValue = {2}", this.Title, "RSTimeBasedTime3", value));

                // Times 3 and 4 follow the same pattern: the check and the step helper receive the
                // previous slot as lower and the next slot as upper neighbour, read through their
                // properties, and the current field as the last argument.
                if (DataModelHelper.Instance.ValidateTBTimeEntryIncreasing(value, this.RSTimeBasedTime2, this.RSTimeBasedTime4))
                {
                    // Time Based Time3 Time
                    this.rstimeBasedTime3 = DataModelHelper.Instance.ValidateTBTimeStepIncrement(this.MinimumDiffrencesInTime, value, this.RSTimeBasedTime2, this.RSTimeBasedTime4, this.rstimeBasedTime3);
                    this.RaisePropertyChanged(() => this.RSTimeBasedTime3);
                    this.UpdateTimeBasedDimDurationToDataModel();
                }
            }
        }

        /// <summary>
        /// This is the RSTimeBasedTime4DateTime property
        /// </summary>
        public DateTime RSTimeBasedTime4
        {
            get
            {
                return this.rstimeBasedTime4;
            }

            set
            {
                LogBook.Add(LogCategory.PropertyInvocation, LogType.Info, string.Format("User Input: Feature = {0}, Property = {1}, SetValue = {2}", this.Title, "RSTimeBasedTime4", value));

                if (DataModelHelper.Instance.ValidateTBTimeEntryIncreasing(value, this.RSTimeBasedTime3, this.RSTimeBasedTime5))
                {
                    // Time Based Time4 Time
                    this.rstimeBasedTime4 = DataModelHelper.Instance.ValidateTBTimeStepIncrement(this.MinimumDiffrencesInTime, value, this.RSTimeBasedTime3, this.RSTimeBasedTime5, this.rstimeBasedTime4);
                    this.RaisePropertyChanged(() => this.RSTimeBasedTime4);
                    this.UpdateTimeBasedDimDurationToDataModel();
                }
            }
        }

        /// <summary>
        /// This is the RSTimeBasedTime5DateTime property
        /// </summary>
        public DateTime RSTimeBasedTime5
        {
            get
            {
                return this.rstimeBasedTime5;
            }

            set
            {
                LogBook.Add(LogCategory.PropertyInvocation, LogType.Info, string.Format("User Input: Feature = {0}, Property = {1}, SetValue = {2}", this.Title, "RSTimeBasedTime5", value));

                // The last time-based slot uses a separate pair of helpers. The check is bounded
                // above by today's 23:59, and the step helper gets only the minimum difference,
                // the input and RSTimeBasedTime4, with no upper bound or current value.
                if (DataModelHelper.Instance.ValidateTB5TimeEntryIncreasing(value, this.RSTimeBasedTime4, DateTime.Parse("23:59")))
                {
                    // Time Based Time5 Time
                    this.rstimeBasedTime5 = DataModelHelper.Instance.ValidateTBTimeStepIncrementTime5(this.MinimumDiffrencesInTime, value, this.RSTimeBasedTime4);
                    this.RaisePropertyChanged(() => this.RSTimeBasedTime5);
                    this.UpdateTimeBasedDimDurationToDataModel();
                }
            }
        }

        /// <summary>
        /// This is the RSSDTriggeredTime3DateTime property
        /// </summary>
        public DateTime RSSDTriggeredTime3
        {
            get
            {
                return this.rssdTriggeredTime3;
            }

            set
            {
                // The name logged here is the string shown, not the property name, so log searches
                // for this input need that string; the same holds for SD-triggered times 4 and 5
                // below.
                LogBook.Add(LogCategory.PropertyInvocation, LogType.Info, string.Format("User Input: Feature = {0}, Property = {1}, SetValue = {2}", this.Title, "RSSDTriggeredBasedBasedTime3", value));

                // The SD-triggered times mirror time-based slots 3 to 5. Time 3 is checked between
                // realMidnightTime and RSSDTriggeredTime4, and its step helper again uses today's
                // 00:00 as lower bound.
                if (DataModelHelper.Instance.ValidateTBTimeEntryIncreasing(value, this.realMidnightTime, this.RSSDTriggeredTime4))
                {
                    // Time Based Triggered Time3 Time
                    this.rssdTriggeredTime3 = DataModelHelper.Instance.ValidateTBTimeStepIncrement(this.MinimumDiffrencesInTime, value, DateTime.Parse("00:00"), this.RSSDTriggeredTime4, this.rssdTriggeredTime3);
                    this.RaisePropertyChanged(() => this.RSSDTriggeredTime3);
                    this.UpdateSDTriggeredBasedDimDurationToDataModel();
                }

                // Raised unconditionally, so an accepted value is announced twice and a rejected
                // one prompts bound controls to re-read the unchanged field.
                this.RaisePropertyChanged(() => this.RSSDTriggeredTime3);
            }
        }

        /// <summary>
        /// This is the RSSDTriggeredTime4DateTime property
        /// </summary>
        public DateTime RSSDTriggeredTime4
        {
            get
            {
                return this.rssdTriggeredTime4;
            }

            set
            {
                LogBook.Add(LogCategory.PropertyInvocation, LogType.Info, string.Format("User Input: Feature = {0}, Property = {1}, SetValue = {2}", this.Title, "RSSDTriggeredBasedBasedTime4", value));

                if (DataModelHelper.Instance.ValidateTBTimeEntryIncreasing(value, this.RSSDTriggeredTime3, this.RSSDTriggeredTime5))
                {
                    // Time Based Time4 Time
                    // PropertyChanged is not raised inside the block. The unconditional raise
                    // after it covers both the accepted and the rejected case.
                    this.rssdTriggeredTime4 = DataModelHelper.Instance.ValidateTBTimeStepIncrement(this.MinimumDiffrencesInTime, value, this.RSSDTriggeredTime3, this.RSSDTriggeredTime5, this.rssdTriggeredTime4);
                    this.UpdateSDTriggeredBasedDimDurationToDataModel();
                }

                this.RaisePropertyChanged(() => this.RSSDTriggeredTime4);
            }
        }

        /// <summary>
        /// This is the RSSDTriggeredTime5DateTime property
        /// </summary>
        public DateTime RSSDTriggeredTime5
        {
            get
            {
                return this.rssdTriggeredTime5;
            }

            set
            {
                LogBook.Add(LogCategory.PropertyInvocation, LogType.Info, string.Format("User Input: Feature = {0}, Property = {1}, SetValue = {2}", this.Title, "RSSDTriggeredBasedBasedTime5", value));

                // Unlike RSTimeBasedTime5, the check here is the general
                // ValidateTBTimeEntryIncreasing with today's 23:59 as upper neighbour, while the
                // step still uses the Time5 helper without upper bound.
                if (DataModelHelper.Instance.ValidateTBTimeEntryIncreasing(value, this.RSSDTriggeredTime4, DateTime.Parse("23:59")))
                {
                    // Time Based Time5 Time
                    this.rssdTriggeredTime5 = DataModelHelper.Instance.ValidateTBTimeStepIncrementTime5(this.MinimumDiffrencesInTime, value, this.RSSDTriggeredTime4);
                    this.UpdateSDTriggeredBasedDimDurationToDataModel();
                }

                this.RaisePropertyChanged(() => this.RSSDTriggeredTime5);
            }
        }

        /// <summary>
        /// This is the IsValidRSTime2 property
        /// </summary>
        public bool IsValidRSTime2
        {
            get
            {
                return this.isValidRSTime2;
            }

            set
            {
                // Any assignment, even of the same value, raises the notification and refreshes
                // the feature state.
                this.isValidRSTime2 = value;
                this.RaisePropertyChanged(() => this.IsValidRSTime2);
                // The 3-dim object is used when Is4DIMType is false and that object exists.
                // Otherwise the 4-dim object is used only when it exists and is flagged
                // Is2DimDeviceSameAs4Dim. Because of the else-if, a non-4DIM type with no 3-dim
                // object can still reach the 4-dim branch, and when neither condition holds no
                // state refresh happens.
                if (!this.Is4DIMType && this.objfeatureAstroDim3Dim != null)
                {
                    this.GetFeatureState(this.objfeatureAstroDim3Dim);
                }
                else if (this.objfeatureAstroDim4Dim != null && this.objfeatureAstroDim4Dim.Is2DimDeviceSameAs4Dim)
                {
                    this.GetFeatureState(this.objfeatureAstroDim4Dim);
                }
            }
        }

        /// <summary>
        /// This is the IsValidRSTime3 property
        /// </summary>
        public bool IsValidRSTime3
        {
            get
            {
                return this.isValidRSTime3;
            }

            set
            {
                // Same refresh rule as IsValidRSTime2; the four validity setters differ only in
                // the flag they store and announce.
                this.isValidRSTime3 = value;
                this.RaisePropertyChanged(() => this.IsValidRSTime3);
                if (!this.Is4DIMType && this.objfeatureAstroDim3Dim != null)
                {
                    this.GetFeatureState(this.objfeatureAstroDim3Dim);
                }
                else if (this.objfeatureAstroDim4Dim != null && this.objfeatureAstroDim4Dim.Is2DimDeviceSameAs4Dim)
                {
                    this.GetFeatureState(this.objfeatureAstroDim4Dim);
                }
            }
        }

        /// <summary>
        /// This is the IsValidRSTime4 property
        /// </summary>
        public bool IsValidRSTime4
        {
            get
            {
                return this.isValidRSTime4;
            }

            set
            {
                this.isValidRSTime4 = value;
                this.RaisePropertyChanged(() => this.IsValidRSTime4);
                if (!this.Is4DIMType && this.objfeatureAstroDim3Dim != null)
                {
                    this.GetFeatureState(this.objfeatureAstroDim3Dim);
                }
                else if (this.objfeatureAstroDim4Dim != null && this.objfeatureAstroDim4Dim.Is2DimDeviceSameAs4Dim)
                {
                    this.GetFeatureState(this.objfeatureAstroDim4Dim);
                }
            }
        }

        /// <summary>
        /// This is the IsValidRSTime5 property
        /// </summary>
        public bool IsValidRSTime5
        {
            get
            {
                return this.isValidRSTime5;
            }

            set
            {
                this.isValidRSTime5 = value;
                this.RaisePropertyChanged(() => this.IsValidRSTime5);
                if (!this.Is4DIMType && this.objfeatureAstroDim3Dim != null)
                {
                    this.GetFeatureState(this.objfeatureAstroDim3Dim);
                }
                else if (this.objfeatureAstroDim4Dim != null && this.objfeatureAstroDim4Dim.Is2DimDeviceSameAs4Dim)
                {
                    this.GetFeatureState(this.objfeatureAstroDim4Dim);
                }
            }
        }

        /// <summary>
        /// Gets or sets the SchedulerList
        /// </summary>
        public List<AstroSchedules> SchedulerList
        {
            get
            {
                // Created on first read, so the getter never returns null; a null assigned through
                // the setter is replaced by a new empty list on the next read.
                if (this.schedulerList == null)
                {
                    this.schedulerList = new List<AstroSchedules>();
                }

                return this.schedulerList;
            }

            set
            {
                this.schedulerList = value;
                this.RaisePropertyChanged(() => this.SchedulerList);
            }
        }

        /// <summary>
        /// This is the Selected property
        /// </summary>
        public override bool Selected
        {
            get
            {
                // Reads as selected only while the current ECG is selected for programming, so the
                // getter can return false right after true was assigned.
                return this.IsCurrentECGSelectedForProgramming && this.selected;
            }

            set
            {
                if (this.selected != value)
                {
                    LogBook.Add(LogCategory.PropertyInvocation, LogType.Info, string.Format("User Input: Feature = {0}, Property = {1}, SetValue = {2}", this.Title, "Selected", value));
                }

                // The selection is mirrored into Programming on each data model object that
                // exists. The selected field changes only when at least one of them exists, so
                // with both null an assignment leaves the field as it was while the notifications
                // below still fire.
                if (this.objfeatureAstroDim3Dim != null)
                {
                    this.objfeatureAstroDim3Dim.Programming = value;
                    this.selected = value;
                }

                if (this.objfeatureAstroDim4Dim != null)
                {
                    this.objfeatureAstroDim4Dim.Programming = value;
                    this.selected = value;
                }

                // Nothing is broadcast while IsBusy is set. Otherwise one message goes out per
                // existing object, addressed to this instance's guid, built from the property
                // name, that object's PgmName, the feature name and the new value; with both
                // objects present two messages are sent.
                if (!this.IsBusy)
                {
                    if (this.objfeatureAstroDim3Dim != null)
                    {
                        string[] messages = { "Selected", this.objfeatureAstroDim3Dim.PgmName, "AstroDimVM", value.ToString() };
                        string[] to = { guid.ToString() };
                        this.duplexCommunicatortoBroadcast.OnChanged(this.selected, this.MsgToBroadcast(messages, to));
                    }

                    if (this.objfeatureAstroDim4Dim != null)
                    {
                        string[] messages = { "Selected", this.objfeatureAstroDim4Dim.PgmName, "AstroDimVM", value.ToString() };
                        string[] to = { guid.ToString() };
                        this.duplexCommunicatortoBroadcast.OnChanged(this.selected, this.MsgToBroadcast(messages, to));
                    }
                }

                // Selected and CheckBoxIcon are raised and GetLatest is called on every
                // assignment, whether or not the value changed or anything was broadcast.
                this.RaisePropertyChanged(() => this.Selected);
                this.RaisePropertyChanged(() => this.CheckBoxIcon);
                this.GetLatest();
            }
        }

        /// <summary>
        /// This is the IsFeatureSelectable property
        /// </summary>
        public override bool IsFeatureSelectable
        {
            get
            {
                // Selectability follows LockProgramming of the 3-dim object when it exists, else
                // of the 4-dim object; with neither object the feature is selectable.
                if (this.objfeatureAstroDim3Dim != null)
                {
                    return !this.objfeatureAstroDim3Dim.LockProgramming;
                }
                else
                {
                    return this.objfeatureAstroDim4Dim != null ? !this.objfeatureAstroDim4Dim.LockProgramming : true;
                }
            }
        }

        /// <summary>
        /// Gets or sets the SelectedDate
        /// </summary>
        public int SelectedDate
        {
            get { return this.selectedDate; }
            set
            {
                // Every assignment is logged and the scheduler view is recomputed for the new day
                // and the current month; the day is not checked against ListOfDays here.
                LogBook.Add(LogCategory.PropertyInvocation, LogType.Info, string.Format("User Input: Feature = {0}, Property = {1}, SetValue = {2}", this.Title, "SelectedDate", value));
                this.selectedDate = value;
                this.RaisePropertyChanged(() => this.SelectedDate);
                this.SetSchedulerValue(this.selectedDate, this.selectedMonth);
            }
        }

        /// <summary>
        /// This is the SelectedDimmingMode public property
        /// </summary>
        public CustomDimmingModes<string, List<MPCModeSetting>, List<MPCModeSetting>, bool, List<string>> SelectedDimmingMode
        {
            get
            {
                // Returns null when featureDimmingMode is null. Otherwise List.Find returns the
                // first mode whose Value equals the selected mode's Value, or the element type's
                // default if none matches.
                return this.featureDimmingMode?.ModesCollection.Find(x => x.Value == this.featureDimmingMode.SelectedDimmingMode.Value);
            }
        }

        /// <summary>
        /// This is the SelectedLocation property
        /// </summary>
        public LocationParameters SelectedLocation
        {
            get
            {
                return this.selectedLocation;
            }

            set
            {
                // Only a changed location is logged, yet a repeat assignment still goes through
                // the confirmation below.
                if (this.selectedLocation != value)
                {
                    LogBook.Add(LogCategory.PropertyInvocation, LogType.Info, string.Format("User Input: Feature = {0}, Property = {1}, SetValue = {2}", this.Title, "SelectedLocation", value));
                }

                // While lockLocationChange is set the assignment is dropped without a dialog or
                // any notification.
                if (!this.lockLocationChange)
                {
                    // The user must confirm that the reference schedule will be reset; only a Yes
                    // answer applies the new location.
                    if (DialogService.Show(string.Format(Resources.IDS_ResetReferenceSchedule, Environment.NewLine, Environment.NewLine), "Confirmation", MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.Yes) == MessageBoxResult.Yes)
                    {
                        this.selectedLocation = value;
                        this.RaisePropertyChanged(() => this.SelectedLocation);

                        // Refreshed before the reset below, so any location-dependent values it
                        // sets are in place when default times are applied.
                        this.ECGLocation.RefeshLocationInfo(this.selectedLocation, guid);

                        // The 3-dim object takes precedence. Otherwise the 4-dim defaults and
                        // duration update are applied.
                        if (this.objfeatureAstroDim3Dim != null)
                        {
                            this.Set3DIMAstroBasedRSTimeToDefault(this.objfeatureAstroDim3Dim);
                            this.UpDate3DimRSParametersInDataModel();
                        }
                        else
                        {
                            this.SetAstroBasedRSTimeToDefault(this.objfeatureAstroDim4Dim);
                            this.UpdateDimDurationToDataModel();
                        }
                    }
                    else
                    {
                        // On No the field keeps its old value, and raising the notification makes
                        // the bound selector read it back, reverting what the user picked.
                        this.RaisePropertyChanged(() => this.SelectedLocation);
                    }

                    // Daylight saving information is refreshed after either answer, but not while
                    // the location is locked.
                    this.RaisePropertyChanged(() => this.CalculateDayLightSaving);
                }
            }
        }

        /// <summary>
        /// Gets or sets the SelectedMonth
        /// </summary>
        public int SelectedMonth
        {
            get { return this.selectedMonth; }
            set
            {
                LogBook.Add(LogCategory.PropertyInvocation, LogType.Info, string.Format("User Input: Feature = {0}, Property = {1}, SetValue = {2}", this.Title, "SelectedMonth", value));
                // ListOfDays is raised and read after the month is stored, so any dependence it
                // has on the month sees the new value.
                this.selectedMonth = value;
                this.RaisePropertyChanged(() => this.SelectedMonth);
                this.RaisePropertyChanged(() => this.ListOfDays);
                if (this.ListOfDays != null)
                {
                    // The day is clamped to the last entry of ListOfDays, which is treated as the
                    // highest valid day. For example, day 31 with a list ending at 30 becomes 30,
                    // while day 12 stays 12. The list needs at least one entry here, since an
                    // empty list gives index -1. The field is written directly, so the
                    // SelectedDate setter's log and scheduler call are not repeated.
                    this.selectedDate = this.ListOfDays[this.ListOfDays.Count - 1] < this.selectedDate ? this.ListOfDays[this.ListOfDays.Count - 1] : this.selectedDate;
                }

                this.RaisePropertyChanged(() => this.SelectedDate);
                // The scheduler is recomputed once, with the day as clamped above.
                this.SetSchedulerValue(this.selectedDate, this.selectedMonth);
            }
        }

        /// <summary>
        /// This is the ShowLocation public RelayCommand
        /// </summary>
        public RelayCommand ShowLocation
        {
            get
            {
                // A new RelayCommand is created on each read. It only logs and forwards its
                // parameter to LoadLocation, and no CanExecute condition is passed.
                return new RelayCommand(
                 (p) =>
                 {
                    LogBook.Add(LogCategory.PropertyInvocation, LogType.Info, "Trigger open Location");
                    this.LoadLocation.Execute(p);
                 });
            }
        }

        /// <summary>
        /// Gets or sets the SOutputLevel1
        /// </summary>
        public double SOutputLevel1
        {
            get { return this.soutputLevel1; }
            set
            {
                // Of the six output levels only level 1 logs user input; levels 2 to 6 just store
                // and notify, and none of them writes to a data model object here.
                if (this.soutputLevel1 != value)
                {
                    LogBook.Add(LogCategory.PropertyInvocation, LogType.Info, string.Format("User Input: Feature = {0}, Property = {1}, SetValue = {2}", this.Title, "SOutputLevel1", value));
                }

                this.soutputLevel1 = value;
                this.RaisePropertyChanged(() => this.SOutputLevel1);
            }
        }

        /// <summary>
        /// Gets or sets the SOutputLevel2
        /// </summary>
        public double SOutputLevel2
        {
            get { return this.soutputLevel2; }
            set
            {
                this.soutputLevel2 = value;
                this.RaisePropertyChanged(() => this.SOutputLevel2);
            }
        }

        /// <summary>
        /// Gets or sets the SOutputLevel3
        /// </summary>
        public double SOutputLevel3
        {
            get { return this.soutputLevel3; }
            set
            {
                this.soutputLevel3 = value;
                this.RaisePropertyChanged(() => this.SOutputLevel3);
            }
        }

        /// <summary>
        /// Gets or sets the SOutputLevel4
        /// </summary>
        public double SOutputLevel4
        {
            get { return this.soutputLevel4; }
            set
            {
                this.soutputLevel4 = value;
                this.RaisePropertyChanged(() => this.SOutputLevel4);
            }
        }

        /// <summary>
        /// Gets or sets the SOutputLevel5
        /// </summary>
        public double SOutputLevel5
        {
            get { return this.soutputLevel5; }
            set
            {
                this.soutputLevel5 = value;
                this.RaisePropertyChanged(() => this.SOutputLevel5);
            }
        }

        /// <summary>
        /// Gets or sets the SOutputLevel6
        /// </summary>
        public double SOutputLevel6
        {
            get { return this.soutputLevel6; }
            set
            {
                this.soutputLevel6 = value;
                this.RaisePropertyChanged(() => this.SOutputLevel6);
            }
        }

        /// <summary>
        /// Gets or sets the SwitchOffFadeEnable
        /// </summary>
        public int SwitchOffFadeEnable
        {
            get { return this.switchOffFadeEnable; }
            set
            {
                // Stored without raising PropertyChanged, so bindings are not told of changes made
                // through this setter.
                this.switchOffFadeEnable = value;
            }
        }

        /// <summary>
        /// Gets or sets the SwitchOffFadeTime
        /// </summary>
        public List<KeyValuePair<decimal, string>> SwitchOffFadeTime
        {
            get
            {
                // Created lazily like SchedulerList, so the fade-time option list read by bindings
                // is never null.
                if (this.switchOffFadeTime == null)
                {
                    this.switchOffFadeTime = new List<KeyValuePair<decimal, string>>();
                }

                return this.switchOffFadeTime;
            }

            set
            {
                this.switchOffFadeTime = value;
                this.RaisePropertyChanged(() => this.SwitchOffFadeTime);
            }
        }

        /// <summary>
        /// Gets or sets the SwitchOffFadeTimeValue
        /// </summary>
        public decimal SwitchOffFadeTimeValue
        {
            get { return this.switchOffFadeTimeValue; }
            set
            {
                if (this.switchOffFadeTimeValue != value)
                {
                    LogBook.Add(LogCategory.PropertyInvocation, LogType.Info, string.Format("User Input: Feature = {0}, Property = {1}, SetValue = {2}", this.Title, "SwitchOffFadeTimeValue", value));
                }

                this.switchOffFadeTimeValue = value;
                this.RaisePropertyChanged(() => this.SwitchOffFadeTimeValue);
                if (this.objfeatureAstroDim4Dim != null)
                {
                    // The new off fade time is copied into the 4-dim object's
                    // SwitchOffFadeTime.Value; with no 4-dim object only the view model field and
                    // the scheduler change.
                    this.objfeatureAstroDim4Dim.SwitchOffFadeTime.Value = this.switchOffFadeTimeValue;
                    // As in the SwitchOnFadeTimeValue setter, the fade timing group state is
                    // looked up through the SwitchOnFadeTimeValue expression.
                    this.grpBoxFadeTiming = this.objfeatureAstroDim4Dim.GetGroupState(() => this.SwitchOnFadeTimeValue);
                    this.RaisePropertyChanged(() => this.FadeTimingGroupStatus);
                    // Only the off fade setter refreshes the feature state; SwitchOnFadeTimeValue
                    // stops after raising FadeTimingGroupStatus.
                    this.GetFeatureState(this.objfeatureAstroDim4Dim);
                }

                // The scheduler view is recomputed for the current day and month whether or not a
                // 4-dim object exists.
                this.SetSchedulerValue(this.selectedDate, this.selectedMonth);
            }
        }

        /// <summary>
        /// Gets or sets the SwitchOnFadeTime
        /// </summary>
        public List<KeyValuePair<decimal, string>> SwitchOnFadeTime
        {
            get
            {
                if (this.switchOnFadeTime == null)
                {
                    this.switchOnFadeTime = new List<KeyValuePair<decimal, string>>();
                }

                return this.switchOnFadeTime;
            }

            set
            {
                this.switchOnFadeTime = value;
                this.RaisePropertyChanged(() => this.SwitchOnFadeTime);
            }
        }

        /// <summary>
        /// Gets or sets the SwitchOnFadeTimeValue
        /// </summary>
        public decimal SwitchOnFadeTimeValue
        {
            get { return this.switchOnFadeTimeValue; }
            set
            {
                if (this.switchOnFadeTimeValue != value)
                {
                    LogBook.Add(LogCategory.PropertyInvocation, LogType.Info, string.Format("User Input: Feature = {0}, Property = {1}, SetValue = {2}", this.Title, "SwitchOnFadeTimeValue", value));
                }

                this.switchOnFadeTimeValue = value;
                this.RaisePropertyChanged(() => this.SwitchOnFadeTimeValue);
                if (this.objfeatureAstroDim4Dim != null)
                {
                    this.objfeatureAstroDim4Dim.SwitchOnFadeTime.Value = this.switchOnFadeTimeValue;
                    this.grpBoxFadeTiming = this.objfeatureAstroDim4Dim.GetGroupState(() => this.SwitchOnFadeTimeValue);
                    this.RaisePropertyChanged(() => this.FadeTimingGroupStatus);
                }

                this.SetSchedulerValue(this.selectedDate, this.selectedMonth);
            }
        }

        /// <summary>
        /// Gets or sets the SwitchOnTimeSeparator
        /// </summary>
        public ObservableCollection<AstroDIMChartData> SwitchOnTimeSeparator
        {
            get
            {
                // Created lazily, so the chart's separator collection is never null when bound.
                if (this.switchOnTimeSeparator == null)
                {
                    this.switchOnTimeSeparator = new ObservableCollection<AstroDIMChartData>();
                }

                return this.switchOnTimeSeparator;
            }

            set
            {
                this.switchOnTimeSeparator = value;
                this.RaisePropertyChanged(() => this.SwitchOnTimeSeparator);
            }
        }

        /// <summary>
        /// Gets or sets the tbmaxYAxisValue
        /// </summary>
        public int TBMaxYAxisValue
        {
            get { return this.tbmaxYAxisValue; }
            set
            {
                // Stored and announced without any range check.
                this.tbmaxYAxisValue = value;
                this.RaisePropertyChanged(() => this.TBMaxYAxisValue);
            }
        }

        /// <summary>
        /// This is the Title public property
        /// </summary>
        public override string Title
        {
            // Looked up from the helper on every read rather than cached.
            get { return DataModelHelper.Instance.GetFeatureTitle(Resources.IDS_AstroDIM); }
        }

        /// <summary>
        /// This is the FeatureName public property
        /// </summary>
        public override string FeatureName
        {
            // Same string as the feature name placed in the Selected broadcast messages.
            get { return "AstroDimVM"; }
        }

        /// <summary>
        /// This is the TodayDate public property
        /// </summary>
        public DateTime TodayDate
        {
            get
            {
                // DateTime.Now is read on each access and no change is ever raised, so a binding
                // shows the time of its last read.
                return DateTime.Now;
            }
        }

        /// <summary>
        /// Gets or sets the xaxisLabel
        /// </summary>
        public string XAxisLabel
        {
            get { return this.xaxisLabel; }
            set
            {
                // The axis label setters store and notify without any check or data model write.
                this.xaxisLabel = value;
                this.RaisePropertyChanged(() => this.XAxisLabel);
            }
        }

        /// <summary>
        /// Gets or sets the xaxisLabelYearBy
        /// </summary>
        public string XAxisLabelYearBy
        {
            get { return this.xaxisLabelYearBy; }
            set
            {
                this.xaxisLabelYearBy = value;
                this.RaisePropertyChanged(() => this.XAxisLabelYearBy);
            }
        }

        /// <summary>
        /// Gets or sets the yaxisLabel
        /// </summary>
        public string YAxisLabel
        {
            get { return this.yaxisLabel; }
            set
            {
                this.yaxisLabel = value;
                this.RaisePropertyChanged(() => this.YAxisLabel);
            }
        }

        /// <summary>
        /// Gets or sets the yaxisLabelYearBy
        /// </summary>
        public string YAxisLabelYearBy
        {
            get { return this.yaxisLabelYearBy; }
            set
            {
                this.yaxisLabelYearBy = value;
                this.RaisePropertyChanged(() => this.YAxisLabelYearBy);
            }
        }

        #endregion
    }
}
