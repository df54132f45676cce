/*
 * Reacts to change notifications for the astro dimming view model and carries out the work they
 * lead to: re-reading feature state, checking the sub-mode list, taking a new location (with or
 * without asking the user) and resetting dim schedule times to their defaults. The two
 * notification handlers branch on the first property name in the event args, and some branches
 * also check the feature names. Most branches write private backing fields and then raise
 * PropertyChanged by hand, so bindings read the new values. The class holds either a 4DIM feature
 * object or a LANVIDOR (3DIM) one. Many methods choose their path by which of the two is non-null,
 * and that priority differs from method to method. The remaining helpers build lists of selectable
 * output levels, place schedule times and update the chart data for the current sub mode.
 */
#define CODE_ANALYSIS

#region Using Directives
#pragma warning disable 1587
#pragma warning disable 1591
#pragma warning disable 1571
#pragma warning restore 1591
#pragma warning restore 1587
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows;
using System.Windows.Threading;

using Syrovio.Tuner4TRONIC.Common;
using Syrovio.Tuner4TRONIC.DataModel;
using Syrovio.Tuner4TRONIC.Resources.Properties;
using Syrovio.Tuner4TRONIC.BL;

#endregion Using Directives
namespace Syrovio.Tuner4TRONIC.VM.FeaturesTabVM
{
    /// <summary>
    /// Defines the AStroDimVM class.
    /// </summary>
    public sealed partial class AstroDimVM : BaseFeatureVM
    {
        #region Privat Methods
        /// <summary>
        /// Notify changes to ViewModel
        /// </summary>
        /// <param name="sender">The object that raised the event.</param>
        /// <param name="e">The event parameter</param>
        private void DuplexCommunicator_NotifyChanged(object sender, FeatureEventArgs e)
        {
            // Every check reads PropertiesName[0], so the event args must hold at least one
            // property name. The checks are separate ifs, not else-ifs, so one event can run
            // several branches. For example, "SelectedLocation" with feature name "AstroDimVM"
            // runs the feature-name block below and also the check at the end.
            if (e.PropertiesName[0] == "OperatingCurrent" || e.PropertiesName[0] == "IsDIMToDarkEnabledOptionIsChecked")
            {
                // Here the 4DIM feature takes priority: if it exists, only its state is re-read.
                if (this.objfeatureAstroDim4Dim != null)
                {
                    this.GetFeatureState(this.objfeatureAstroDim4Dim);
                }
                else
                {
                    // When no 4DIM feature is present, the LANVIDOR feature is assumed. Its state is
                    // read even if it is null.
                    this.GetFeatureState(this.objfeatureAstroDim3Dim);
                }
            }

            // Output level and fade time changes only affect the LANVIDOR feature, so they go
            // straight to it.
            if (e.PropertiesName[0] == "RSOutputLevel1" || e.PropertiesName[0] == "RSOutputLevel2")
            {
                this.GetFeatureState(this.objfeatureAstroDim3Dim);
            }

            if (e.PropertiesName[0] == "AstroFadeTimeValue")
            {
                this.GetFeatureState(this.objfeatureAstroDim3Dim);
            }

            // In 4DIM the feature state is re-read before the sub-mode list is checked, so the
            // check works on the freshly read state.
            if (e.PropertiesName[0] == "SelectedValue")
            {
                if (this.objfeatureAstroDim4Dim != null)
                {
                    this.GetFeatureState(this.objfeatureAstroDim4Dim);
                    // The validation returns the same collection it was given, with only its
                    // items' IsValid flags changed. The assignment still goes through the
                    // ListofAstroDIMSubMode property setter.
                    ListofAstroDIMSubMode = ValidateAstroDIMSubModeGroupBasedonOperatingMode(ListofAstroDIMSubMode);
                }
                else
                {
                    this.GetFeatureState(this.objfeatureAstroDim3Dim);
                }
            }

            // Location events from either view model end up here. After the specific cases,
            // CalculateDayLightSaving is raised for any property name that reaches this block.
            if (e.FeaturesName.Contains("LocationVM") || e.FeaturesName.Contains("AstroDimVM"))
            {
                if (e.PropertiesName[0] == "RefeshLocationInfo")
                {
                    // A refresh can come from the ECGLocation holder or from a LocationParameters
                    // object itself. Only the first case also raises ECGLocation.
                    if (sender is ECGLocation)
                    {
                        // The backing field is written, not the property, so the SelectedLocation
                        // setter does not run. The change is then announced by hand.
                        this.selectedLocation = ((ECGLocation)sender).SelectedLocation;
                        this.RaisePropertyChanged(() => this.SelectedLocation);
                        this.RaisePropertyChanged(() => this.ECGLocation);
                    }
                    else if (sender is LocationParameters)
                    {
                        this.selectedLocation = (LocationParameters)sender;
                        this.RaisePropertyChanged(() => this.SelectedLocation);
                    }
                }

                // On save, the sender is taken as the new location and passed to ECGLocation with
                // this view model's guid. The astro-based times are then reset to defaults. In
                // this branch the LANVIDOR feature takes priority over 4DIM, which is the opposite
                // of the checks above.
                if (e.PropertiesName[0] == "SaveLocationToFile")
                {
                    this.selectedLocation = (LocationParameters)sender;
                    this.RaisePropertyChanged(() => this.SelectedLocation);
                    this.ECGLocation.RefeshLocationInfo(this.selectedLocation, this.guid);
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

                this.RaisePropertyChanged(() => this.CalculateDayLightSaving);
            }

            // "Selected" switches device programming on or off. For program "Astro-1" it is forced
            // on whatever the sender is. For every other program the sender itself is the boolean
            // value.
            if (e.PropertiesName[0] == "Selected")
            {
                if (this.SubDeviceProgramName == "Astro-1")
                {
                    this.selected = true;
                    if (this.objfeatureAstroDim4Dim != null)
                    {
                        this.objfeatureAstroDim4Dim.Programming = true;
                    }

                    this.RaisePropertyChanged(() => this.Selected);
                }
                else if (this.SubDeviceProgramName == "AstroA-0")
                {
                    this.selected = (bool)sender;
                    if (this.objfeatureAstroDim4Dim != null)
                    {
                        this.objfeatureAstroDim4Dim.Programming = (bool)sender;
                    }

                    this.RaisePropertyChanged(() => this.Selected);
                }
                else
                {
                    this.selected = (bool)sender;
                    // This branch assumes a LANVIDOR feature exists whenever the program is neither
                    // Astro-1 nor AstroA-0.
                    this.objfeatureAstroDim3Dim.Programming = (bool)sender;
                    this.RaisePropertyChanged(() => this.Selected);
                }
            }

            // isChecked is only updated and announced when the value really changes, so repeating
            // the same value raises no PropertyChanged.
            if (e.PropertiesName[0] == "IsChecked")
            {
                if (this.isChecked != (bool)sender)
                {
                    this.isChecked = (bool)sender;
                    this.RaisePropertyChanged(() => this.IsChecked);
                }
            }

            // A plain boolean sender from a location source also sets the check state, whatever
            // the property name. The `sender is bool` test guards the cast.
            if ((e.FeaturesName.Contains("ECGLocation") || e.FeaturesName.Contains("LocationVM")) && sender is bool
                && this.isChecked != (bool)sender)
            {
                this.isChecked = (bool)sender;
                this.RaisePropertyChanged(() => this.IsChecked);
            }

            if (e.FeaturesName.Contains("ECGLocation") || e.FeaturesName.Contains("LocationVM"))
            {
                // This case and the SelectedLocation case below both go through the confirmation
                // method, which casts the sender to LocationParameters.
                if (e.PropertiesName[0] == "FromLocationVMChild")
                {
                    this.GetUserConfirmationOnLocationChange(sender);
                }
            }

            if (e.FeaturesName.Contains("AstroDimVM") && e.PropertiesName[0] == "SelectedLocation")
            {
                // getting the Location Id save the feature to Usb and then all the validation should be done.
                this.GetUserConfirmationOnLocationChange(sender);
            }
        }

        /// <summary>
        /// Validates the astro dim sub mode group basedon operating mode.
        /// </summary>
        /// <param name="listofastroDimSubMode">The listofastro dim sub mode.</param>
        /// <returns>Obsevable collection of groups</returns>
        private ObservableCollection<CustomAstroDimSubModes<string, int, bool>> ValidateAstroDIMSubModeGroupBasedonOperatingMode(ObservableCollection<CustomAstroDimSubModes<string, int, bool>> listofastroDimSubMode)
        {
            // Only the entry with sub mode value 2 is checked, and its IsValid follows the 4DIM
            // feature's operating-mode check. Example: if the check returns false while sub mode 2
            // is selected, the selection falls back to 0. That happens both in the field and in
            // the feature's AstroDimSubMode.
            if (listofastroDimSubMode != null && this.objfeatureAstroDim4Dim != null)
            {
                CustomAstroDimSubModes<string, int, bool> objCustomSubMode = listofastroDimSubMode.Where(x => x.SubModeValue == 2).FirstOrDefault();
                if (objCustomSubMode != null)
                {
                    bool isValid = this.objfeatureAstroDim4Dim.IsAstroDIMSubModeEnabledBasedonOperatingModeSelection();
                    objCustomSubMode.IsValid = isValid;
                    if (!isValid && this.SelectedAstroDimSubMode == 2)
                    {
                        this.selectedAstroDimSubModeValue = 0;
                        this.objfeatureAstroDim4Dim.AstroDimSubMode.Value = this.selectedAstroDimSubModeValue;
                        // The new item is looked up in the feature's own list, not in the list
                        // passed in. If that list has no entry with the current value, the item is
                        // null.
                        this.selectedAstroDIMSubModeItem = this.objfeatureAstroDim4Dim.ListofAstroDimSubMode.Where(x => x.SubModeValue == this.objfeatureAstroDim4Dim.AstroDimSubMode.Value).FirstOrDefault();
                        this.RaisePropertyChanged(() => this.SelectedAstroDIMSubModeItem);
                        this.RaisePropertyChanged(() => this.SelectedAstroDimSubMode);
                    }
                }
            }

            // The same instance comes back, so a caller that assigns the result keeps the
            // collection it already had.
            return listofastroDimSubMode;
        }

        /// <summary>
        /// Notify the Broadcast changes to ViewModel
        /// </summary>
        /// <param name="sender">The object that raised the event.</param>
        /// <param name="e">The event parameter</param>
        private void DuplexCommunicatortoBroadcast_NotifyChanged(object sender, FeatureEventArgs e)
        {
            // Broadcast notifications react only to SelectedValue, and do the same work as that
            // case in the direct handler.
            if (e.PropertiesName[0] == "SelectedValue")
            {
                if (this.objfeatureAstroDim4Dim != null)
                {
                    this.GetFeatureState(this.objfeatureAstroDim4Dim);
                    ListofAstroDIMSubMode = ValidateAstroDIMSubModeGroupBasedonOperatingMode(ListofAstroDIMSubMode);
                }
                else
                {
                    this.GetFeatureState(this.objfeatureAstroDim3Dim);
                }
            }
        }

        /// <summary>
        /// Gets the dim list.
        /// </summary>
        /// <returns>list of lanvidor values</returns>
        private List<double> Get3DimList(bool offSupported, int offValue, double outputLevelMinValue, double outputLevelMaxValue)
        {
            // Builds the selectable LANVIDOR output levels. A table entry is kept when its DALI
            // value, converted and formatted, lies within [min, max]. DALI 0 adds 0, DALI 255 adds
            // nothing, and every other entry adds its LogOutput.
            List<double> list3DimData = new List<double>();
            if (outputLevelMinValue < outputLevelMaxValue && outputLevelMinValue != outputLevelMaxValue)
            {
                foreach (var item in DataModelHelper.Instance.T4TLevelValues.Where(x => DataModelHelper.Instance.GetFormattdValue(DataModelHelper.GetOutputValueFromDali(x.Dali)) >= outputLevelMinValue && DataModelHelper.Instance.GetFormattdValue(DataModelHelper.GetOutputValueFromDali(x.Dali)) <= outputLevelMaxValue).ToList())
                {
                    if (item.Dali == 0)
                    {
                        list3DimData.Add(0);
                    }
                    else if (item.Dali != 255)
                    {
                        list3DimData.Add(Convert.ToDouble(item.LogOutput));
                    }
                }
            }
            else
            {
                // When min is not below max, the list holds one entry: min passed through the DALI
                // conversion and formatting.
                list3DimData.Add(DataModelHelper.Instance.GetFormattdValue(DataModelHelper.GetOutputValueFromDali(outputLevelMinValue)));
            }

            // The off value is added only when the list is non-empty and off lies outside the
            // range. Below min it is put first unchanged; above max it is converted from DALI and
            // appended. Example: min 10, max 100, off 0 gives 0 at index 0; an off value of 50 is
            // not added.
            if (offSupported && list3DimData.Count > 0)
            {
                if (offValue < outputLevelMinValue && offValue != outputLevelMaxValue)
                {
                    list3DimData.Insert(0, offValue);
                }
                else if (offValue > outputLevelMaxValue && offValue != outputLevelMaxValue)
                {
                    list3DimData.Add(DataModelHelper.Instance.GetFormattdValue(DataModelHelper.GetOutputValueFromDali(offValue)));
                }
            }

            return list3DimData;
        }

        /// <summary>
        /// Gets the dim list.
        /// </summary>
        /// <returns>list of 4dim values</returns>
        private List<double> Get4DimList(bool offSupported, int offValue, double outputLevelMinValue, double outputLevelMaxValue)
        {
            // Where keeps the order of Device4Dim, so an added off value sits at the front or the
            // back of an ordered list.
            List<double> list4DimData = new List<double>();

            if (outputLevelMinValue < outputLevelMaxValue && outputLevelMinValue != outputLevelMaxValue)
            {
                // In 4DIM the levels are taken from Device4Dim and limited to the min–max range.
                // The off value is added unconverted, unlike the LANVIDOR list, which formats it from
                // DALI.
                list4DimData = TextStrings.Device4Dim.Where(x => x >= outputLevelMinValue && x <= outputLevelMaxValue).ToList();
            }
            else
            {
                // When min is not below max, the list is min alone, taken as given.
                list4DimData = new List<double> { outputLevelMinValue };
            }

            if (offSupported && list4DimData.Count > 0)
            {
                // Example: min 20, max 100, off 0 inserts 0 first; off 120 is appended at the end;
                // off 60 lies in range and is left out.
                if (offValue < outputLevelMinValue && offValue != outputLevelMaxValue)
                {
                    list4DimData.Insert(0, offValue);
                }
                else if (offValue > outputLevelMaxValue && offValue != outputLevelMaxValue)
                {
                    list4DimData.Add(offValue);
                }
            }

            return list4DimData;
        }

        /// <summary>
        /// Gets the user confirmation on location change.
        /// </summary>
        /// <param name="sender">The sender.</param>
        private void GetUserConfirmationOnLocationChange(object sender)
        {
            // This cast throws if the sender is not LocationParameters. The confirmation dialog is
            // shown only when a LANVIDOR feature exists. Otherwise the location is accepted without
            // asking, and the 4DIM durations are written.
            if ((LocationParameters)sender != null && this.objfeatureAstroDim3Dim != null)
            {
                // The question uses the reset-reference-schedule text, with Yes as the default
                // button and an empty caption.
                MessageBoxResult response = DialogService.Show(
                string.Format(
                Resources.Properties.Resources.IDS_ResetReferenceSchedule,
                Environment.NewLine,
                Environment.NewLine),
                string.Empty,
                MessageBoxButton.YesNo,
                MessageBoxImage.Question, MessageBoxResult.Yes);
                // The old location is saved before anything changes. On No it is written back and
                // SelectedLocation is raised, so bindings re-read the unchanged value.
                LocationParameters previousLocation = this.selectedLocation;
                if (response == MessageBoxResult.Yes)
                {
                    // On Yes the new location is taken and the LANVIDOR windows are recomputed
                    // from defaults. SelectedLocation is not raised on this path.
                    this.selectedLocation = (LocationParameters)sender;
                    this.Set3DIMAstroBasedRSTimeToDefault(this.objfeatureAstroDim3Dim);
                    this.UpDate3DimRSParametersInDataModel();
                }
                else
                {
                    this.selectedLocation = previousLocation;
                    this.RaisePropertyChanged(() => this.SelectedLocation);
                }
            }
            else
            {
                // Unlike the save-to-file path, no default astro times are set before the
                // durations are written here.
                this.selectedLocation = (LocationParameters)sender;
                this.UpdateDimDurationToDataModel();
            }
        }

        /// <summary>
        /// Gets the valid time.
        /// </summary>
        /// <param name="astroTimeStamp">The astro time stamp.</param>
        /// <param name="prevTimeLevel">The previous time level.</param>
        /// <param name="currentTimeLevel">The current time level.</param>
        private DateTime GetValidTime(TimeSpan astroTimeStamp, DateTime prevTimeLevel, DateTime currentTimeLevel)
        {
            // Get the value of DT2
            TimeSpan difference = currentTimeLevel.Subtract(prevTimeLevel);

            // Both the negative-minutes branch and the last branch return prev plus
            // astroTimeStamp, so the result is current only when current is more than
            // astroTimeStamp after prev. Example: prev 22:00, stamp 15 min, current 22:10 gives
            // 22:15; current 22:30 gives 22:30. The first test reads only the minutes part of the
            // difference, not the total.
            if (difference.Minutes < 0)
            {
                return prevTimeLevel.Add(astroTimeStamp);
            }
            else if (difference > astroTimeStamp)
            {
                return currentTimeLevel;
            }
            else
            {
                return prevTimeLevel.Add(astroTimeStamp);
            }
        }

        /// <summary>
        /// Returns whether the FeatureTab is Enabled or not?
        /// </summary>
        /// <returns>Returns true if enabled</returns>
        private bool IsFeatureTabEnabledForEditing()
        {
            // The LANVIDOR feature takes priority. Editing needs the feature's own check, its
            // Programming flag and the current ECG being selected for programming. With neither
            // feature present the result is false.
            if (this.objfeatureAstroDim3Dim != null)
            {
                return this.objfeatureAstroDim3Dim.IsFeatureTabEnabledForEditing(FeatureBase.FeatureType.AstroDim3Dim) && this.objfeatureAstroDim3Dim.Programming && this.IsCurrentECGSelectedForProgramming;
            }
            else
            {
                return this.objfeatureAstroDim4Dim != null && (this.objfeatureAstroDim4Dim.IsFeatureTabEnabledForEditing() && this.objfeatureAstroDim4Dim.Programming && this.IsCurrentECGSelectedForProgramming);
            }
        }

        /// <summary>
        /// Modes the change confirmation.
        /// </summary>
        private bool ModeChangeConfirmation(int selectedAstroDimSubModevalue, int previousselectedAstroDimSubModeValue)
        {
            // On Yes, the schedules of the other two sub modes are reset and written. For 1 these
            // are astro based and SD triggered, for 0 time based and SD triggered, for 2 astro
            // based and time based.
            MessageBoxResult response = DialogService.Show(string.Format(
                   Resources.Properties.Resources.IDS_ResetReferenceSchedule,
                   Environment.NewLine,
                   Environment.NewLine),
                   "Confirmation",
                   MessageBoxButton.YesNo,
                   MessageBoxImage.Question, MessageBoxResult.Yes);
            if (response == MessageBoxResult.Yes)
            {
                // setting time based, astro based and SD triggered to default if switching between any of astro based sub modes

                if (selectedAstroDimSubModevalue == 1)
                {
                    // The switch-off fade time is set through its property, so whatever that
                    // setter does runs too.
                    this.SwitchOffFadeTimeValue = 255;
                    this.SetAstroBasedRSTimeToDefault(this.objfeatureAstroDim4Dim);
                    this.UpdateDimDurationToDataModel();
                    this.SetSDTriggeredBasedRSTimeToDefault(this.objfeatureAstroDim4Dim);
                    this.UpdateSDTriggeredBasedDimDurationToDataModel();
                    return true;
                }

                // switching between time based and SD triggered
                else if (selectedAstroDimSubModevalue == 0)
                {
                    this.SetTimeBasedRSTimeToDefault(this.objfeatureAstroDim4Dim);
                    this.UpdateTimeBasedDimDurationToDataModel();
                    this.SetSDTriggeredBasedRSTimeToDefault(this.objfeatureAstroDim4Dim);
                    this.UpdateSDTriggeredBasedDimDurationToDataModel();
                    return true;
                }
                else if (selectedAstroDimSubModevalue == 2)
                {
                    this.SwitchOffFadeTimeValue = 255;
                    this.SetAstroBasedRSTimeToDefault(this.objfeatureAstroDim4Dim);
                    this.UpdateDimDurationToDataModel();
                    this.SetTimeBasedRSTimeToDefault(this.objfeatureAstroDim4Dim);
                    this.UpdateTimeBasedDimDurationToDataModel();
                    return true;
                }
            }
            else if (response == MessageBoxResult.No)
            {
                // On No, the earlier item is found by its value. It is selected again through
                // Dispatcher.BeginInvoke, so the revert runs after the current selection change
                // has finished rather than inside it.
                var previousSelectedItem = this.ListofAstroDIMSubMode.Where(x => x.SubModeValue == previousselectedAstroDimSubModeValue).FirstOrDefault();
                if (!string.IsNullOrWhiteSpace(previousSelectedItem.SubModeName))
                {
                    this.Dispatcher.BeginInvoke(
                    new Action(() =>
                     {
                         this.SelectedAstroDIMSubModeItem = previousSelectedItem;
                     }));
                }
            }

            // False means no reset happened: No, another dialog result, or an unknown sub mode.
            return false;
        }

        /// <summary>
        /// Refreshes the output levels.
        /// </summary>
        private void RefreshOutputLevels4DIM()
        {
            // The RS levels are announced first. The S levels then copy the RS backing fields and
            // are announced, so after each call the S fields match the RS fields.
            this.RaisePropertyChanged(() => this.RSOutputLevel1);
            this.RaisePropertyChanged(() => this.RSOutputLevel2);
            this.RaisePropertyChanged(() => this.RSOutputLevel3);
            this.RaisePropertyChanged(() => this.RSOutputLevel4);
            this.RaisePropertyChanged(() => this.RSOutputLevel5);

            this.soutputLevel1 = this.rsoutputLevel1;
            this.soutputLevel2 = this.rsoutputLevel2;
            this.soutputLevel3 = this.rsoutputLevel3;
            this.soutputLevel4 = this.rsoutputLevel4;
            this.soutputLevel5 = this.rsoutputLevel5;

            this.RaisePropertyChanged(() => this.SOutputLevel1);
            this.RaisePropertyChanged(() => this.SOutputLevel2);
            this.RaisePropertyChanged(() => this.SOutputLevel3);
            this.RaisePropertyChanged(() => this.SOutputLevel4);
            this.RaisePropertyChanged(() => this.SOutputLevel5);
        }

        /// <summary>
        /// Sets the astro based RS time to default. for lanvidor
        /// </summary>
        /// <param name="objfeatureAstroDim3Dim">The objfeature astro dim3 dim.</param>
        private void Set3DIMAstroBasedRSTimeToDefault(FeatureAstroDim3Dim objfeatureAstroDim3Dim)
        {
            // Both LANVIDOR windows are centred on the virtual midnight plus their shift, with
            // half the length on each side. Example: shift 30 and length 120 give a window from 30
            // minutes before to 90 minutes after virtual midnight. A length of 121 is also halved
            // to 60 by integer division. A missing parameter counts as 0.
            DateTime virtualMidnight = DataModelHelper.Instance.GetVirtualMidnight(this.ECGLocation.Midnightshift);
            int dimShift1Value = objfeatureAstroDim3Dim.DimShift1 != null ? objfeatureAstroDim3Dim.DimShift1.DefaultValue : 0;
            int dimShift2Value = objfeatureAstroDim3Dim.DimShift2 != null ? objfeatureAstroDim3Dim.DimShift2.DefaultValue : 0;
            TimeSpan tsDimShift1 = new TimeSpan(0, 0, dimShift1Value, 0, 0);
            TimeSpan tsDimShift2 = new TimeSpan(0, 0, dimShift2Value, 0, 0);
            int dimLength1Value = objfeatureAstroDim3Dim.DimLength1 != null ? objfeatureAstroDim3Dim.DimLength1.DefaultValue : 0;
            int dimLength2Value = objfeatureAstroDim3Dim.DimLength2 != null ? objfeatureAstroDim3Dim.DimLength2.DefaultValue : 0;
            TimeSpan tsDimLength1 = new TimeSpan(0, 0, dimLength1Value / 2, 0, 0);
            TimeSpan tsDimLength2 = new TimeSpan(0, 0, dimLength2Value / 2, 0, 0);

            // Window 1 fills rstime2 and rstime5 and window 2 fills rstime3 and rstime4, so window
            // 2 lies inside window 1 only when the defaults place it there.
            this.rstime2 = virtualMidnight.Add(tsDimShift1).Subtract(tsDimLength1);
            this.rstime5 = virtualMidnight.Add(tsDimShift1).Add(tsDimLength1);
            this.rstime3 = virtualMidnight.Add(tsDimShift2).Subtract(tsDimLength2);
            this.rstime4 = virtualMidnight.Add(tsDimShift2).Add(tsDimLength2);

            this.RaisePropertyChanged(() => this.RSTime2);
            this.RaisePropertyChanged(() => this.RSTime3);
            this.RaisePropertyChanged(() => this.RSTime4);
            this.RaisePropertyChanged(() => this.RSTime5);
        }

        /// <summary>
        /// Sets the astro based RS time to default. for 4dim
        /// </summary>
        /// <param name="objfeatureAstroDim4Dim">The objfeature astro dim4 dim.</param>
        private void SetAstroBasedRSTimeToDefault(FeatureAstroDim4Dim objfeatureAstroDim4Dim)
        {
            // In 4DIM the segments are laid end to end. The start is the virtual midnight minus
            // DimStartTime minutes, and each duration is then added in turn. Example with virtual
            // midnight at 00:00, start 60 and durations 30, 60 and 90: 23:00, 23:30, 00:30, 02:00.
            // A missing duration uses MinimumDiffrencesInTime instead of zero.
            DateTime virtualMidnight = DataModelHelper.Instance.GetVirtualMidnight(this.ECGLocation.Midnightshift);
            TimeSpan tsDimShift1 = objfeatureAstroDim4Dim.DimStartTime != null ? new TimeSpan(0, 0, objfeatureAstroDim4Dim.DimStartTime.DefaultValue, 0, 0) : new TimeSpan(0, 0, 0, 0, 0);
            TimeSpan tsDimLength1 = objfeatureAstroDim4Dim.DimDuration1 != null ? new TimeSpan(0, 0, objfeatureAstroDim4Dim.DimDuration1.DefaultValue, 0, 0) : this.MinimumDiffrencesInTime;
            TimeSpan tsDimLength2 = objfeatureAstroDim4Dim.DimDuration2 != null ? new TimeSpan(0, 0, objfeatureAstroDim4Dim.DimDuration2.DefaultValue, 0, 0) : this.MinimumDiffrencesInTime;
            TimeSpan tsDimLength3 = objfeatureAstroDim4Dim.DimDuration3 != null ? new TimeSpan(0, 0, objfeatureAstroDim4Dim.DimDuration3.DefaultValue, 0, 0) : this.MinimumDiffrencesInTime;

            this.rstime2 = virtualMidnight.Subtract(tsDimShift1);
            this.rstime3 = this.rstime2.Add(tsDimLength1);
            this.rstime4 = this.rstime3.Add(tsDimLength2);
            this.rstime5 = this.rstime4.Add(tsDimLength3);

            this.RaisePropertyChanged(() => this.RSTime2);
            this.RaisePropertyChanged(() => this.RSTime3);
            this.RaisePropertyChanged(() => this.RSTime4);
            this.RaisePropertyChanged(() => this.RSTime5);
        }

        /// <summary>
        /// Sets the scheduler value.
        /// </summary>
        /// <param name="day">The day.</param>
        /// <param name="month">The month.</param>
        private void SetSchedulerValue(int day, int month)
        {
            // Nothing happens while lockLocationChange is set. Sub modes 1 and 2 draw their own
            // charts, and manual mode draws only once loopCount is above 0. Otherwise day and
            // month choose a date in the current year. Any exception is logged and not rethrown.
            if (!this.lockLocationChange)
            {
                try
                {
                    if (this.SelectedAstroDimSubMode == 1)
                    {
                        this.UpdateChartForTimeBase();
                    }
                    else if (this.SelectedAstroDimSubMode == 2)
                    {
                        this.UpdateChartForSDTriggeredMode();
                    }
                    else if (this.IsManual && this.loopCount > 0)
                    {
                        this.UpdateChartForManual();
                    }
                    else if (day > 0 && month > 0)
                    {
                        // An impossible date, such as 29 February in a non-leap year, throws here;
                        // the catch below logs it.
                        DateTime selectedDate = new DateTime(DateTime.Now.Year, month, day);
                        if (this.SchedulerList.Count > 0)
                        {
                            // Code that also locks schedulerList cannot get in while the lookup
                            // and chart update run.
                            lock (schedulerList)
                            {
                                // The match uses exact DateTime equality against midnight of the
                                // chosen day, so an entry with any time of day set is not found.
                                AstroSchedules ast = this.schedulerList.Where(x => x.AstroDate == selectedDate).Select(x => x).FirstOrDefault();
                                if (ast != null)
                                {
                                    // Sunset fills both DefaultSunSetValue and the first slot, and
                                    // sunrise fills the sixth slot.
                                    this.defaultSunSetValue = ast.DTScheduleSunSet;
                                    this.abscheduleTimeSR1 = ast.DTScheduleSunSet;
                                    this.abscheduleTimeSR2 = ast.DTScheduleTimeSR2;
                                    this.abscheduleTimeSR3 = ast.DTScheduleTimeSR3;
                                    this.abscheduleTimeSR4 = ast.DTScheduleTimeSR4;
                                    this.abscheduleTimeSR5 = ast.DTScheduleTimeSR5;
                                    this.abscheduleTimeSR6 = ast.DTScheduleSunRise;
                                }

                                // These notifications are raised even when no entry matched, so
                                // bindings re-read their current values.
                                this.RaisePropertyChanged(() => this.DefaultSunSetValue);
                                this.RaisePropertyChanged(() => this.ABScheduleTimeSR1);
                                this.RaisePropertyChanged(() => this.ABScheduleTimeSR2);
                                this.RaisePropertyChanged(() => this.ABScheduleTimeSR3);
                                this.RaisePropertyChanged(() => this.ABScheduleTimeSR4);
                                this.RaisePropertyChanged(() => this.ABScheduleTimeSR5);
                                this.RaisePropertyChanged(() => this.ABScheduleTimeSR6);
                                this.UpdateChartForDayBase(ast);
                                // A new collection replaces the vertical line each time. It has
                                // two points at the day's AstroTime, at the sunrise and sunset
                                // levels.
                                this.yearChartVerticalLine = new ObservableCollection<AstroDIMChartData>();

                                this.yearChartVerticalLine.Add(new AstroDIMChartData
                                {
                                    OperatingTime = ast.AstroTime,
                                    OutputLevel = ast.DTScheduleSunRise.ADTimeToDouble()
                                });

                                this.yearChartVerticalLine.Add(new AstroDIMChartData
                                {
                                    OperatingTime = ast.AstroTime,
                                    OutputLevel = ast.DTScheduleSunSet.ADTimeToDouble()
                                });

                                this.RaisePropertyChanged(() => this.YearChartVerticalLine);
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    Syrovio.Tools.Logging.LogBook.Add(Syrovio.Tools.Logging.LogType.Error, ex);
                }
            }
        }

        /// <summary>
        /// Sets the sun location.
        /// </summary>
        /// <param name="dateTime">The date time.</param>
        /// <param name="sunSet">The sun set.</param>
        /// <param name="sunRise">The sun rise.</param>
        private void SetSunLocation(DateTime dateTime, out DateTime sunSet, out DateTime sunRise)
        {
            // Both outputs start as default DateTime values and stay that way if either sun object
            // comes back null.
            sunSet = new DateTime();
            sunRise = new DateTime();

            SunDawn objSetSunDown;
            SunDawn objRiseSunDown;

            // The sun times are computed from ECGLocation's selected offset, latitude and
            // longitude.
            LocationDataBL.Instance.GetSunLocation(dateTime, out objSetSunDown, out objRiseSunDown, this.ECGLocation.SelectedOffset, this.ECGLocation.SelectedLatitude, this.ECGLocation.SelectedLongitude);
            if (objSetSunDown != null && objRiseSunDown != null)
            {
                sunSet = DataModelHelper.Instance.DoubleTimeToDate(dateTime, objSetSunDown.Set);
                // The date moves forward one day before sunrise is converted, so sunset falls on
                // the given day and sunrise on the day after.
                dateTime = dateTime.AddDays(1);
                sunRise = DataModelHelper.Instance.DoubleTimeToDate(dateTime, objSetSunDown.Rise);
            }
        }
        #endregion privat methodS
    }
}
