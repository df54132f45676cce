/*
 * Presents the dim-to-dark setting of one device's feature data as a bindable view model and keeps
 * sibling feature view models informed of it. Construction with a data object wires two
 * communicators for the same guid, then loads values through BindDataModelToUI. One communicator
 * broadcasts selection changes; the other exchanges named property messages. Changes to the enable
 * option are written to the data model as 1 or 0 and pushed to a fixed list of dependent features.
 * Every change funnels into RefreshUI, which re-raises bound properties, recomputes the group box
 * state and derives the warning or error icon from the group's alert status.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Syrovio.Tuner4TRONIC.Common;
using Syrovio.Tuner4TRONIC.DataModel;
using Syrovio.Tuner4TRONIC.Resources;
using Syrovio.Tuner4TRONIC.Resources.Properties;

namespace Syrovio.Tuner4TRONIC.VM.FeaturesTabVM
{
    public class DimToDarkVM : BaseFeatureVM
    {
        /// <summary>
        /// Carries directed property messages: the enable option goes out to dependent features,
        /// and IsChecked is exchanged with the options view model.
        /// </summary>
        DuplexCommunicator duplexCommunicator;
        FeatureDimToDark featureDimToDark = null;
        CustomGroupBoxDM dimToDarkGroupBoxState = new CustomGroupBoxDM();
        CustomGroupBoxDM dimToDarkDefaultGroupBoxState = new CustomGroupBoxDM();
        bool isDIMToDarkEnabledOptionIsChecked;
        /// <summary>
        /// Starts true; the constructor sets it false when it is given no data object.
        /// </summary>
        bool avaliable = true;
        bool selected;
        Guid guid;
        string featureStateIcon;
        /// <summary>
        /// Created with an empty name and used for selection broadcasts; its handler reacts only to
        /// SelectedValue messages.
        /// </summary>
        DuplexCommunicator duplexCommunicatortoBroadcast;
        bool isChecked;


        public DimToDarkVM(FeatureDimToDark featureDimToDark, Guid guid)
        {
            // With no data object the view model is marked unavailable and nothing is wired or
            // bound; the communicators and guid keep their defaults.
            if (featureDimToDark == null)
            {
                this.Available = false;
                return;
            }
            this.featureDimToDark = featureDimToDark;
            this.duplexCommunicatortoBroadcast = new DuplexCommunicator(guid, string.Empty);
            this.duplexCommunicator = new DuplexCommunicator(guid, "DimToDarkVM");
            // Removing the handler before adding it guarantees a single subscription per
            // communicator.
            this.duplexCommunicatortoBroadcast.NotifyChanged -= DuplexCommunicatortoBroadcast_NotifyChanged;
            this.duplexCommunicatortoBroadcast.NotifyChanged += DuplexCommunicatortoBroadcast_NotifyChanged;
            this.duplexCommunicator.NotifyChanged -= DuplexCommunicator_NotifyChanged;
            this.duplexCommunicator.NotifyChanged += DuplexCommunicator_NotifyChanged;
            this.Available = true;
            this.guid = guid;
            BindDataModelToUI();
        }

        public sealed override bool Available
        {
            get
            {
                return avaliable;
            }
            set
            {
                this.avaliable = value;
            }
        }

        public override bool Enabled
        {
            // With no data object the feature reports enabled; otherwise it needs both the
            // programming flag and the current ECG selection.
            get { return featureDimToDark == null || (featureDimToDark.Programming && IsCurrentECGSelectedForProgramming); }
        }

        public override string FeatureStateIcon
        {
            get
            {
                return this.featureStateIcon;
            }
            set
            {
                this.featureStateIcon = value;
                RaisePropertyChanged(() => this.FeatureStateIcon);
            }
        }

        public override bool Selected
        {
            // Reads false whenever the current ECG is not selected for programming, regardless of
            // the stored flag.
            get { return IsCurrentECGSelectedForProgramming && this.selected; }
            set
            {
                // The programming flag is written to the data model first, so
                // DimToDarkGroupBoxStatus and GetFeatureState see the new value during GetLatest.
                featureDimToDark.Programming = value;
                this.selected = value;
                // While IsBusy the broadcast is skipped, but the model and UI still update. The
                // message carries the property name, program name, feature name and new value as
                // text, addressed to the device guid.
                if (!IsBusy)
                {
                    string[] propertiesName = new string[] { "Selected", featureDimToDark.PgmName, "DimToDarkVM", value.ToString() };
                    string[] sendingFeaturesName = new string[] { guid.ToString() };
                    duplexCommunicatortoBroadcast.OnChanged(selected, MsgToBroadcast(propertiesName, sendingFeaturesName));
                }       
                RaisePropertyChanged(() => this.CheckBoxIcon);
                RaisePropertyChanged(() => this.Selected);
                GetLatest();
            }
        }

        public override string FeatureName
        {
            get { return "DimToDarkVM"; }
        }

        public override string Title
        {
            get
            {
                return Resources.Properties.Resources.IDS_DimToDark;
            }
        }

        public CustomGroupBoxDM DimToDarkGroupBoxStatus
        {
            get
            {
                // Outside programming, or when the current ECG is not selected, the UI gets a
                // default box instead of the computed state.
                if (featureDimToDark.Programming && IsCurrentECGSelectedForProgramming)
                    return this.dimToDarkGroupBoxState;
                else
                    return this.dimToDarkDefaultGroupBoxState;

            }
        }

        public bool IsDIMToDarkEnabledOptionIsChecked
        {
            get { return isDIMToDarkEnabledOptionIsChecked; }
            set
            {
                isDIMToDarkEnabledOptionIsChecked = value;
                // The bool is stored as 1 or 0. A missing IsDIMToDarkEnabled parameter leaves the
                // model untouched, but dependents are still notified and the UI is still
                // refreshed.
                if (this.featureDimToDark != null && this.featureDimToDark.IsDIMToDarkEnabled != null)
                    this.featureDimToDark.IsDIMToDarkEnabled.Value = Convert.ToInt32(value);
                RaiseDimToDarkFeatureEnabledValueToAllDependentFeatures(value);
                RaisePropertyChanged(() => this.IsDIMToDarkEnabledOptionIsChecked);
                RefreshUI();

            }
        }

        public bool EnableDIMToDarkOptioninUI
        {
            get
            {
                if (featureDimToDark != null && featureDimToDark.IsDIMToDarkEnabled != null)
                {
                    // Returns false only for a fixed parameter: the value lies within its range
                    // and MinValue equals MaxValue, e.g. Min 1, Max 1, Value 1. Min 0, Max 1 gives
                    // true, and so does a value outside the range or a missing parameter.
                    if (featureDimToDark.IsDIMToDarkEnabled.Value >= featureDimToDark.IsDIMToDarkEnabled.MinValue && featureDimToDark.IsDIMToDarkEnabled.Value <= featureDimToDark.IsDIMToDarkEnabled.MaxValue)
                    {
                        if (featureDimToDark.IsDIMToDarkEnabled.MinValue != featureDimToDark.IsDIMToDarkEnabled.MaxValue)
                            return true;
                        else
                            return false;
                    }
                }
                return true;
            }
        }

        public override bool IsChecked
        {
            get { return this.isChecked; }
            set
            {
                isChecked = value;
                string[] propertiesName = new string[] { "IsChecked" };
                string[] featuresName = new string[] { string.Concat(guid, "OptionsVM") };
                // The options view model is told about the change only for sub-device program name
                // GFM-1; the local flag and the UI update for every device.
                if (duplexCommunicator != null && this.featureDimToDark.SubDevicePgmName == "GFM-1")
                {
                    duplexCommunicator.OnChanged(isChecked, MsgDetails(this.FeatureName, propertiesName, featuresName));
                }
                RaisePropertyChanged(() => this.IsChecked);
            }
        }

        public sealed override void BindDataModelToUI()
        {
            this.IsSelectable = true;
            if (featureDimToDark == null)
                return;
            // Backing fields are set directly, so loading neither writes back to the model nor
            // re-broadcasts the selection.
            this.selected = featureDimToDark.Programming;
            if (featureDimToDark.IsDIMToDarkEnabled != null)
            {
                // Convert.ToBoolean maps any nonzero value to true, e.g. 2 becomes true.
                // Dependents receive the loaded value right away so they match the model.
                this.isDIMToDarkEnabledOptionIsChecked = Convert.ToBoolean(featureDimToDark.IsDIMToDarkEnabled.Value);
                RaiseDimToDarkFeatureEnabledValueToAllDependentFeatures(IsDIMToDarkEnabledOptionIsChecked);
            }
            RefreshUI();
        }

        public sealed override void GetLatest()
        {
            RefreshUI();
        }

        internal override bool CanShowResetWarning()
        {
            return featureDimToDark.CanResetToDefault();
        }

        internal sealed override bool ResettoDefaultValue()
        {
            // Rebinding happens only when the data model reports a reset; the method returns true
            // either way.
            if (featureDimToDark != null && featureDimToDark.ResetDefault())
            {
                BindDataModelToUI();
            }
            return true;
        }

        internal override void RefreshUI()
        {
            RaisePropertyChanged(() => this.Selected);
            RaisePropertyChanged(() => this.DimToDarkGroupBoxStatus);
            RaisePropertyChanged(() => this.IsDIMToDarkEnabledOptionIsChecked);
            RaisePropertyChanged(() => this.Enabled);
            if (featureDimToDark != null)
            {
                // Recomputed from the data model's state for IsDIMToDarkEnabled on every refresh,
                // followed by the status icon.
                this.dimToDarkGroupBoxState = featureDimToDark.GetGroupState(() => featureDimToDark.IsDIMToDarkEnabled);
                GetFeatureState(featureDimToDark);
            }
        }

        private void GetFeatureState(FeatureDimToDark featureDimToDark)
        {
            // Takes the highest alert status, by enum order, among the groups for
            // IsDIMToDarkEnabled; e.g. Info and Warning yield Warning and the warning icon. A null
            // list leaves the icon unchanged, and outside programming the status is forced to
            // None.
            AlertStatus maxStatus = AlertStatus.None;

            IEnumerable<CustomGroupBoxDM> matches = featureDimToDark.GetGroupStateList(new List<string>() { "IsDIMToDarkEnabled" });
            if (matches == null) return;

            if (featureDimToDark.Programming && IsCurrentECGSelectedForProgramming)
            {
                foreach (CustomGroupBoxDM match in matches)
                {
                    if (match.AlertStatus > maxStatus)
                        maxStatus = match.AlertStatus;
                }
            }
            else maxStatus = AlertStatus.None;

            // Info is treated like None: only Warning and Error produce an icon.
            switch (maxStatus)
            {
                case AlertStatus.None:
                    this.FeatureStateIcon = string.Empty;
                    break;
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

        private void RaiseDimToDarkFeatureEnabledValueToAllDependentFeatures(bool value)
        {
            string[] propertiesName = new string[] { "IsDIMToDarkEnabledOptionIsChecked" };
            // Each target name is the device guid followed by a dependent view model's name.
            string[] featuresName = new string[]
            {
                string.Concat(guid, "OperatingCurrentVM"), string.Concat(guid, "AstroDimVM"), string.Concat(guid, "CorridorFunctionalityVM"), string.Concat(guid, "EmergencyModeVM"),
                string.Concat(guid, "PresenceDetectionVM"), string.Concat(guid, "StepDim3DIMVM"), string.Concat(guid, "StepDim4DimVM"),
                string.Concat(guid, "ThermalProtectionVM"),string.Concat(guid, "TouchDimVM"), string.Concat(guid, "DaliSettingsVM"), string.Concat(guid, "TuningFactorVM")
            };
            if (duplexCommunicator != null)
                duplexCommunicator.OnChanged(value, MsgDetails(this.FeatureName, propertiesName, featuresName));
        }

        void DuplexCommunicatortoBroadcast_NotifyChanged(object sender, FeatureEventArgs e)
        {
            // Only SelectedValue broadcasts matter here; they trigger a recomputation of the
            // status icon.
            if (e.PropertiesName[0] == "SelectedValue")
            {
                if (this.featureDimToDark != null)
                {
                    GetFeatureState(this.featureDimToDark);
                }
            }
        }

        void DuplexCommunicator_NotifyChanged(object sender, FeatureEventArgs e)
        {
            if (e.FeaturesName == "OptionsVM" && e.PropertiesName[0] == "IsChecked")
            {
                // The sender carries the new bool. Writing the backing field instead of IsChecked
                // avoids sending the value back out.
                isChecked = (bool)sender;
                RaisePropertyChanged(() => this.IsChecked);
            }
        }
    }
}
