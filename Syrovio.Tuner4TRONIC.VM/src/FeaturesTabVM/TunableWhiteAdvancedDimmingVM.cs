/*
 * Binds one device's PWM dimming data to the UI: a low-level dimming mode chosen from a two-entry
 * list and, when the data model has it, an analog dimming threshold. Setters write straight into
 * the model's threshold parameters and recompute one shared group box state. RefreshUI re-raises
 * bound properties and derives the feature icon from the model's alert statuses. A directed
 * communicator keeps IsChecked in step with a peer chosen by sub-device program name, either the
 * operating current or the tunable white advanced view model. A broadcast communicator announces
 * selection changes and reacts to SelectedValue messages.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Syrovio.Tuner4TRONIC.Common;
using Syrovio.Tuner4TRONIC.DataModel;
using Syrovio.Tuner4TRONIC.Resources;
using Syrovio.Tuner4TRONIC.Resources.Properties;
using Syrovio.Tools.Logging;


namespace Syrovio.Tuner4TRONIC.VM.FeaturesTabVM
{
    public class TunableWhiteAdvancedDimmingVM : BaseFeatureVM
    {
        CustomGroupBoxDM grpDefault = new CustomGroupBoxDM();
        CustomGroupBoxDM lowLevelDimmingModeGroupStatus = new CustomGroupBoxDM();
        /// <summary>
        /// Defaults to false, so a view model built without data stays unavailable.
        /// </summary>
        bool avaliable;
        int selectedLowLevelDimmingValue;
        bool selected;               
        bool isChecked;
        FeaturePWMDimming featurePWMDimming = null;
        Guid guid;

        DuplexCommunicator duplexCommunicatortoBroadcast;
        DuplexCommunicator duplexCommunicator;
        /// <summary>
        /// Filled by BindDataModelToUI with key 0 for analog and key 1 for hybrid dimming; the key
        /// is the value that gets stored.
        /// </summary>
        List<KeyValuePair<int, string>> lowLevelDimmingModeList;
        int analogDimmingThresholdValue = 0;

        public TunableWhiteAdvancedDimmingVM(FeaturePWMDimming featurePWMDimming, Guid guid)
        {
            // Without data nothing is wired or bound; only Available is set.
            if (featurePWMDimming == null)
            {
                this.Available = false;
                return;
            }            
            this.guid = guid;
            this.featurePWMDimming = featurePWMDimming;
            this.duplexCommunicator = new DuplexCommunicator(guid, "TunableWhiteAdvancedDimmingVM");
            this.duplexCommunicator.NotifyChanged -= DuplexCommunicator_NotifyChanged;
            this.duplexCommunicator.NotifyChanged += DuplexCommunicator_NotifyChanged;
            this.duplexCommunicatortoBroadcast = new DuplexCommunicator(guid, string.Empty);
            this.duplexCommunicatortoBroadcast.NotifyChanged -= DuplexCommunicatortoBroadcast_NotifyChanged;
            this.duplexCommunicatortoBroadcast.NotifyChanged += DuplexCommunicatortoBroadcast_NotifyChanged;
            this.Available = true;
            BindDataModelToUI();
            RaisePropertyChanged(() => this.Selected);
            RaisePropertyChanged(() => this.CheckBoxIcon);
        }

        public override bool Available
        {
            get { return avaliable; }
            set { this.avaliable = value; }
        }

        public int SelectedLowLevelDimmingValue
        {
            get { return this.selectedLowLevelDimmingValue; }
            set
            {
                this.selectedLowLevelDimmingValue = value;
                // The chosen list key goes straight into PWMThreshold, e.g. picking Hybrid Dimming
                // stores 1.
                featurePWMDimming.PWMThreshold.Value = this.selectedLowLevelDimmingValue;
                // Both threshold setters write to the same group status field, so the box shows
                // the state of whichever was edited last.
                lowLevelDimmingModeGroupStatus = featurePWMDimming.GetGroupState(() => this.SelectedLowLevelDimmingValue); 
                RaisePropertyChanged(() => this.SelectedLowLevelDimmingValue);
                RaisePropertyChanged(() => this.LowLevelDimmingModeGroupStatus);
            }
        }

        public List<KeyValuePair<int, string>> LowlevelDimmingModeList
        {
            get { return this.lowLevelDimmingModeList; }
        }

        public int AnalogDimmingThresholdValue
        {
            get { return this.analogDimmingThresholdValue; }
            set
            {
                this.analogDimmingThresholdValue = value;
                // The value is kept locally even when the model has no analog threshold; only the
                // model write is skipped.
                if (featurePWMDimming.PWMDimmingThreshold != null)
                    featurePWMDimming.PWMDimmingThreshold.Value = analogDimmingThresholdValue;
                lowLevelDimmingModeGroupStatus = featurePWMDimming.GetGroupState(() => this.AnalogDimmingThresholdValue);
                RaisePropertyChanged(() => this.AnalogDimmingThresholdValue);
                RaisePropertyChanged(() => this.LowLevelDimmingModeGroupStatus);
            }
        }

        public bool IsAnalogDimmingThresholdSupported
        {
            get
            {
                // True only when a data object exists and it has a PWMDimmingThreshold parameter.
                return this.featurePWMDimming != null && this.featurePWMDimming.PWMDimmingThreshold != null;
            }
        }

        public override bool Enabled
        {
            get
            {
                // False without data; otherwise it needs both the programming flag and the current
                // ECG selection.
                return featurePWMDimming != null && featurePWMDimming.Programming && IsCurrentECGSelectedForProgramming;
            }
        }

        public override string FeatureName
        {
            get { return "TunableWhiteAdvancedDimmingVM"; }
        }

        public override bool IsChecked
        {
            get { return this.isChecked; }
            set
            {
                isChecked = value;
                string[] propertiesName = new string[] { "IsChecked" };
                string[] featuresName = null;
                // The peer is picked by sub-device program name: OTConfig-3 targets the operating
                // current view model, and TWA-0 targets the tunable white advanced one. For any
                // other name the message still goes out, with a null feature list.
                if (this.SubDeviceProgramName == "OTConfig-3")
                {
                    featuresName = new string[] { string.Concat(guid, "OperatingCurrentVM") };
                }
                else if (this.SubDeviceProgramName == "TWA-0")
                {
                    featuresName = new string[] { string.Concat(guid, "TunableWhiteAdvancedVM") };
                }
                duplexCommunicator.OnChanged(isChecked, MsgDetails(this.FeatureName, propertiesName, featuresName));
                RaisePropertyChanged(() => this.IsChecked);
            }
        }

        public override bool Selected
        {
            get { return IsCurrentECGSelectedForProgramming && selected; }
            set
            {
                // Each change of selection is logged with the feature title and the new value
                // before the model is touched.
                LogBook.Add(LogCategory.UserInteraction, LogType.Class, string.Format("User Input: Feature = {0}, Property = {1}, SetValue = {2}", this.Title, "Selected", value));
                featurePWMDimming.Programming = value;
                selected = value;
                // While IsBusy the broadcast is skipped, but the model, local flag and
                // notifications still update. The message uses the sub-device program name and is
                // addressed to the device guid.
                if (IsBusy == false)
                {
                    string[] propertiesName = new string[] { "Selected", featurePWMDimming.SubDevicePgmName, "TunableWhiteAdvancedDimmingVM", value.ToString() };
                    string[] featuresName = new string[] { guid.ToString() };
                    duplexCommunicatortoBroadcast.OnChanged(selected, MsgToBroadcast(propertiesName, featuresName));
                }
                RaisePropertyChanged(() => this.Selected);
                RaisePropertyChanged(() => this.CheckBoxIcon);
                RaisePropertyChanged(() => this.Enabled);
                GetLatest();
            }

        }

        public override string Title
        {
            get { return Resources.Properties.Resources.IDS_TunableWhiteAdvancedDimming; }
        }

        public CustomGroupBoxDM LowLevelDimmingModeGroupStatus
        {
            get
            {
                // Outside programming, without data or without the current ECG selected, a default
                // box replaces the computed state.
                if (this.featurePWMDimming != null && this.featurePWMDimming.Programming && IsCurrentECGSelectedForProgramming)
                    return this.lowLevelDimmingModeGroupStatus;
                else
                    return grpDefault;
            }
        }

        public override void BindDataModelToUI()
        {
            if (featurePWMDimming != null)
            {
                this.selected = featurePWMDimming.Programming;
                // The mode list is rebuilt on each bind, so the UI gets a fresh list instance.
                this.lowLevelDimmingModeList = new List<KeyValuePair<int, string>>();
                this.lowLevelDimmingModeList.Add(new KeyValuePair<int, string>(0, "Analog Dimming"));
                this.lowLevelDimmingModeList.Add(new KeyValuePair<int, string>(1, "Hybrid Dimming"));
                // Backing fields are loaded directly to avoid writing back to the model; a missing
                // parameter keeps the previous local value.
                if (featurePWMDimming.PWMThreshold != null)
                    this.selectedLowLevelDimmingValue = featurePWMDimming.PWMThreshold.Value;
                if (featurePWMDimming.PWMDimmingThreshold != null)
                    this.analogDimmingThresholdValue = featurePWMDimming.PWMDimmingThreshold.Value;
            }
            RefreshUI();
        }

        public override void GetLatest()
        {
            RaisePropertyChanged(() => this.Enabled);
            RaisePropertyChanged(() => this.Selected);
            RefreshUI();
        }

        internal override void RefreshUI()
        {
            RaisePropertyChanged(() => this.SelectedLowLevelDimmingValue);
            RaisePropertyChanged(() => this.LowlevelDimmingModeList);
            RaisePropertyChanged(() => this.AnalogDimmingThresholdValue);
            // The shared group status is recomputed from the low-level mode here, not from the
            // analog threshold.
            lowLevelDimmingModeGroupStatus = featurePWMDimming.GetGroupState(() => this.SelectedLowLevelDimmingValue);
            RaisePropertyChanged(() => this.LowLevelDimmingModeGroupStatus);
            RaisePropertyChanged(() => this.IsAnalogDimmingThresholdSupported);
            GetFeatureState(this.featurePWMDimming);
        }

        internal override bool CanShowResetWarning()
        {
            // A reset warning applies when either threshold differs from its default, e.g.
            // PWMThreshold default 0 and value 1. A missing parameter counts as unchanged.
            if (featurePWMDimming != null &&
                  ((featurePWMDimming.PWMThreshold != null && featurePWMDimming.PWMThreshold.DefaultValue != featurePWMDimming.PWMThreshold.Value)
                  || (featurePWMDimming.PWMDimmingThreshold != null && featurePWMDimming.PWMDimmingThreshold.DefaultValue != featurePWMDimming.PWMDimmingThreshold.Value)))
            {
                return true;
            }
            return false;
        }

        internal override sealed bool ResettoDefaultValue()
        {
            // Both thresholds are reset here; a null analog threshold is skipped.
            if (featurePWMDimming != null && CanShowResetWarning())
            {
                featurePWMDimming.PWMThreshold.Value = featurePWMDimming.PWMThreshold.DefaultValue;
                if (featurePWMDimming.PWMDimmingThreshold != null)
                    featurePWMDimming.PWMDimmingThreshold.Value = featurePWMDimming.PWMDimmingThreshold.DefaultValue;
                // Rebinding reloads both backing fields from the reset model; the method returns
                // true whether or not anything was reset.
                BindDataModelToUI();
            }
            return true;
        }

        private void GetFeatureState(FeaturePWMDimming featurePWMDimming)
        {
            AlertStatus maxStatus;
            maxStatus = AlertStatus.None;

            if (featurePWMDimming != null)
            {
                List<string> propertyNames = new List<string>()
                {
                    "IsPWMModeSelected",
                    "AnalogDimmingThresholdValue"
                };

                // ToList reads the group states once, before the checks below.
                IEnumerable<CustomGroupBoxDM> matches = featurePWMDimming.GetGroupStateList(propertyNames).ToList();
                // No icon is shown while the feature is not programmed, the ECG is not selected or
                // the feature is not displayed. Otherwise the highest status by enum order wins;
                // e.g. Info and Error give the error icon.
                if (featurePWMDimming.Programming == false || IsCurrentECGSelectedForProgramming == false || IsFeatureDisplayedInUI == false)
                    maxStatus = AlertStatus.None;
                else if (matches != null)
                {
                    foreach (CustomGroupBoxDM match in matches)
                    {
                        if (match.AlertStatus > maxStatus)
                            maxStatus = match.AlertStatus;
                    }
                }
            }
            switch (maxStatus)
            {
                case AlertStatus.None:
                    this.FeatureStateIcon = string.Empty;
                    break;
                // Info shows no icon; only Warning and Error do.
                case AlertStatus.Info:
                    this.FeatureStateIcon = string.Empty;
                    break;
                case AlertStatus.Warning:
                    this.FeatureStateIcon = ResourceHandler.GetCommonImagePath("Action_Warning_48x48.png");
                    break;
                case AlertStatus.Error:
                    this.FeatureStateIcon = ResourceHandler.GetCommonImagePath("Action_Error_48x48.png");
                    break;
                default:
                    this.FeatureStateIcon = string.Empty;
                    break;
            }
        }

        void DuplexCommunicatortoBroadcast_NotifyChanged(object sender, FeatureEventArgs e)
        {
            // IsFeatureDisplayedInUI is re-raised and the icon recomputed, since GetFeatureState
            // depends on that flag.
            if (e.PropertiesName[0] == "SelectedValue")
            {
                RaisePropertyChanged(() => this.IsFeatureDisplayedInUI);
                GetFeatureState(this.featurePWMDimming);
            }
        }

        void DuplexCommunicator_NotifyChanged(object sender, FeatureEventArgs e)
        {
            // Values from either peer are applied only when they differ, and only through the
            // backing field. No message is sent back out and no redundant notification is raised.
            if (e.FeaturesName == "TunableWhiteAdvancedVM" && e.PropertiesName[0] == "IsChecked")
            {
                if (isChecked != (bool)sender)
                {
                    this.isChecked = (bool)sender;
                    RaisePropertyChanged(() => this.IsChecked);
                }
            }
            else if (e.FeaturesName == "OperatingCurrentVM" && e.PropertiesName[0] == "IsChecked" && isChecked != (bool)sender)
            {
                this.isChecked = (bool)sender;
                RaisePropertyChanged(() => this.IsChecked);
            }
        }
    }
}
