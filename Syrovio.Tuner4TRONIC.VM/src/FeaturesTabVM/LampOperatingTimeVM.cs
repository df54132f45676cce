namespace Syrovio.Tuner4TRONIC.VM.FeaturesTabVM
{
    using Syrovio.Tools.Logging;
    using Syrovio.Wpf.Controls;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Linq.Expressions;
    using Syrovio.Tuner4TRONIC.Common;
    using Syrovio.Tuner4TRONIC.DataModel;
    using Syrovio.Tuner4TRONIC.Resources;
    using Syrovio.Tuner4TRONIC.Resources.Properties;

    /// <summary>
    /// Lamp Operating Time ViewModel
    /// </summary>
    public class LampOperatingTimeVM : BaseFeatureVM
    {
        private bool avaliable = true;
        private DuplexCommunicator duplexCommunicator;
        private FeatureLampOperatingTime featureLampOperatingTime;
        private int lampOperatingTime;
        private int maxLampOperatingTime;
        private int minLampOperatingTime;
        private bool selected;
        private Guid guid;
        private string featureStateIcon;
        private DuplexCommunicator duplexCommunicatortoBroadcast;
        private CustomGroupBoxDM grpLampOperatingTime;

        /// <summary>
        /// Constructor for Feature Lamp Operating Time View Model to register Messenger Calls
        /// </summary>
        /// <param name="guid">Guid of current instance of VM</param>
        public LampOperatingTimeVM(Guid guid)
        {
            this.guid = guid;
            this.duplexCommunicatortoBroadcast = new DuplexCommunicator(guid, string.Empty);
        }

        /// <summary>
        /// Constructor for Feature Lamp Operating Time View Model
        /// </summary>
        /// <param name="flampOperatingTime">FeatureLampOperatingTime</param>
        /// <param name="guid">Guid of current instance of VM</param>
        public LampOperatingTimeVM(FeatureLampOperatingTime flampOperatingTime, Guid guid)
        {
            this.guid = guid;
            // The new instance is replaced straight away by the argument. A null argument ends
            // construction with Available set to false and no communicators or bindings set up.
            this.featureLampOperatingTime = new FeatureLampOperatingTime();
            this.featureLampOperatingTime = flampOperatingTime;

            if (this.featureLampOperatingTime == null)
            {
                this.Available = false;
                return;
            }

            this.duplexCommunicator = new DuplexCommunicator(guid, "LampOperatingTimeVM");
            this.duplexCommunicatortoBroadcast = new DuplexCommunicator(guid, string.Empty);
            // The handler is removed before it is added, so it is never attached twice.
            this.duplexCommunicatortoBroadcast.NotifyChanged -= this.DuplexCommunicatortoBroadcast_NotifyChanged;
            this.duplexCommunicatortoBroadcast.NotifyChanged += this.DuplexCommunicatortoBroadcast_NotifyChanged;
            // BindDataModelToUI already sets the selected field from Programming. The branch below
            // sets the same value again before the notifications are raised.
            this.BindDataModelToUI();
            if (this.featureLampOperatingTime.Programming == true)
            {
                this.selected = true;
            }
            else
            {
                this.selected = false;
            }

            this.RaisePropertyChanged(() => this.Selected);
            this.RaisePropertyChanged(() => this.CheckBoxIcon);

            // This sets the initial feature state icon from the loaded data.
            this.GetFeatureState(this.featureLampOperatingTime);
        }

        /// <summary>
        /// Gets or sets a value indicating whether the current selected o read device type support this feature
        /// </summary>
        public sealed override bool Available
        {
            get
            {
                return this.avaliable;
            }

            set
            {
                this.avaliable = value;
            }
        }

        /// <summary>
        /// Gets a value indicating whether whether this feature is currently enabled based on current status of the featrue
        /// </summary>
        public override bool Enabled
        {
            get
            {
                // The feature counts as enabled only when it is marked for programming and the
                // current ECG is selected for programming.
                return this.featureLampOperatingTime.Programming && this.IsCurrentECGSelectedForProgramming;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether whether this feature is currently selected for programming
        /// </summary>
        public override bool Selected
        {
            get
            {
                // When the current ECG is not selected for programming, this reports false but
                // keeps the stored selection, so it comes back once the ECG is selected again.
                return this.IsCurrentECGSelectedForProgramming ? this.selected : false;
            }

            set
            {
                this.featureLampOperatingTime.Programming = value;
                this.selected = value;
                // The selection is broadcast only when the view model is not busy. Other instances
                // read the feature name and the value, and the guid is passed as the callback
                // property.
                if (!this.IsBusy)
                {
                    string[] messageToBroadCast = { "Selected", this.featureLampOperatingTime.PgmName, "LampOperatingTimeVM", value.ToString() };
                    string[] callbackmsgproperty = { this.guid.ToString() };
                    this.duplexCommunicatortoBroadcast.OnChanged(this.selected, this.MsgToBroadcast(messageToBroadCast, callbackmsgproperty));
                }

                this.RaisePropertyChanged(() => this.CheckBoxIcon);
                this.RaisePropertyChanged(() => this.Selected);
                // This refreshes Enabled, the group status and the foreground, all of which depend
                // on Programming.
                this.GetLatest();
            }
        }

        /// <summary>
        /// Gets Localized title of the feature
        /// </summary>
        public override string Title
        {
            get
            {
                return Syrovio.Tuner4TRONIC.Resources.Properties.Resources.IDS_LampOperatingTime;
            }
        }

        /// <summary>
        /// Gets Lamp Operating Time Feature Name
        /// </summary>
        public override string FeatureName
        {
            get
            {
                return "LampOperatingTimeVM";
            }
        }

        /// <summary>
        /// Gets a value indicating whether property value should be highlighted or not
        /// </summary>
        public PropertyStates LampoperatingForeGround
        {
            get
            {
                if (!this.featureLampOperatingTime.Programming || !this.IsCurrentECGSelectedForProgramming)
                {
                    return PropertyStates.Gray;
                }
                return PropertyStates.Black;
            }
        }

        /// <summary>
        /// Gets or sets FeatureStateIcon
        /// </summary>
        public sealed override string FeatureStateIcon
        {
            get
            {
                return this.featureStateIcon;
            }

            set
            {
                this.featureStateIcon = value;
                this.RaisePropertyChanged(() => this.FeatureStateIcon);
            }
        }

        /// <summary>
        /// Gets DALI Group/Instance Name of currently selected ECG Instance
        /// </summary>
        public string DaliGroupName
        {
            get
            {
                if (this.featureLampOperatingTime != null && this.featureLampOperatingTime.GroupNameToBeDisplayedForEachInstance != null)
                {
                    return this.featureLampOperatingTime.GroupNameToBeDisplayedForEachInstance;
                }

                return string.Empty;
            }
        }

        /// <summary>
        /// Gets Lamp Operating Time GroupBox Status
        /// </summary>
        public CustomGroupBoxDM LampOperatingTimeGroupStatus
        {
            get
            {
                // When the feature is not active, the shared group object is reset to Default with
                // no tooltip. This changes the stored instance itself, not a copy.
                if (!this.featureLampOperatingTime.Programming || !this.IsCurrentECGSelectedForProgramming)
                {
                    grpLampOperatingTime.AlertStatus = AlertStatus.None;
                    grpLampOperatingTime.Tooltip = string.Empty;
                    return grpLampOperatingTime;
                }

                return grpLampOperatingTime;
            }

            set
            {
                this.grpLampOperatingTime = value;
                this.RaisePropertyChanged(() => this.LampOperatingTimeGroupStatus);
            }
        }

        /// <summary>
        /// Gets or sets Communicator for Lamp Operating Time listening for messages
        /// </summary>
        public DuplexCommunicator DuplexCommunicator
        {
            get
            {
                return this.duplexCommunicator;
            }

            set
            {
                this.duplexCommunicator = value;
            }
        }

        /// <summary>
        /// Gets or sets LampOperatingTime RangeSelectionControl
        /// </summary>
        public int LampOperatingTime
        {
            get
            {
                if (this.featureLampOperatingTime.LampOperatingTime != null)
                {
                    // The field is refreshed from the data model on every read, so a change made
                    // directly on the model shows up without going through the setter.
                    this.lampOperatingTime = DataModelHelper.Instance.ConvertLOTMinToKh(this.featureLampOperatingTime.LampOperatingTime.Value);
                }

                return this.lampOperatingTime;
            }

            set
            {
                LogBook.Add(LogCategory.UserAction, LogType.Info, string.Format("User Input: Feature = {0}, Property = {1}, SetValue = {2}", this.Title, "LampOperatingTime", value));
                // The new value arrives in the UI unit and is converted to minutes before being
                // checked against the data model's MinValue and MaxValue, which are stored in
                // minutes. A value outside that range is not written, and the getter still returns
                // the last accepted value.
                if (DataModelHelper.Instance.ConvertLOTKhToMin(value) >= this.featureLampOperatingTime.LampOperatingTime.MinValue && DataModelHelper.Instance.ConvertLOTKhToMin(value) <= this.featureLampOperatingTime.LampOperatingTime.MaxValue)
                {
                    this.featureLampOperatingTime.LampOperatingTime.Value = DataModelHelper.Instance.ConvertLOTKhToMin(value);
                    // The field is read back from the stored minutes rather than set from the
                    // input, so the shown value always matches what the conversion round trip
                    // produces.
                    this.lampOperatingTime = DataModelHelper.Instance.ConvertLOTMinToKh(this.featureLampOperatingTime.LampOperatingTime.Value);
                }

                // The change notification is raised even when the input was rejected, so the
                // control snaps back to the value that was kept.
                this.RaisePropertyChanged(() => this.LampOperatingTime);
                // The group state is recomputed after the write, so the warning or error status
                // matches the value just stored.
                this.grpLampOperatingTime = this.featureLampOperatingTime.GetGroupState(() => this.LampOperatingTime);
                this.RaisePropertyChanged(() => this.LampOperatingTimeGroupStatus);
                this.RaiseFeatureStateResultToMaster();

                this.GetFeatureState(this.featureLampOperatingTime);
            }
        }

        /// <summary>
        /// Gets or sets Max LOT
        /// </summary>
        public int MaxLampOperatingTime
        {
            get
            {
                return this.maxLampOperatingTime;
            }

            set
            {
                this.maxLampOperatingTime = value;
                this.RaisePropertyChanged(() => this.MaxLampOperatingTime);
            }
        }

        /// <summary>
        /// Gets or sets Min LOT
        /// </summary>
        public int MinLampOperatingTime
        {
            get
            {
                return this.minLampOperatingTime;
            }

            set
            {
                this.minLampOperatingTime = value;
                this.RaisePropertyChanged(() => this.MinLampOperatingTime);
            }
        }

        /// <summary>
        /// Gets a value indicating whether FeatureLampOperatingTime is Selectable or not
        /// </summary>
        public override bool IsFeatureSelectable
        {
            get
            {
                // When there is no feature model this returns true. Otherwise it returns false
                // only when LockProgramming is set.
                return this.featureLampOperatingTime == null ? true : this.featureLampOperatingTime.LockProgramming ? false : true;
            }
        }

        /// <summary>
        /// Binds Data model information to UI DependencyProperty(ies) for Lamp Operating TimE
        /// </summary>
        public override sealed void BindDataModelToUI()
        {
            this.selected = this.featureLampOperatingTime.Programming;
            this.RaisePropertyChanged(() => this.Selected);
            this.RaisePropertyChanged(() => this.CheckBoxIcon);
            // This goes through the setter, so loading also logs a user action and recomputes the
            // group and feature state. The minutes are converted to the UI unit here and converted
            // back inside the setter.
            this.LampOperatingTime = DataModelHelper.Instance.ConvertLOTMinToKh(this.featureLampOperatingTime.LampOperatingTime.Value);

            if (this.featureLampOperatingTime.LampOperatingTime != null)
            {
                // The bounds shown in the UI are the model's minute limits converted to the same
                // unit as LampOperatingTime.
                this.MaxLampOperatingTime = DataModelHelper.Instance.ConvertLOTMinToKh(this.featureLampOperatingTime.LampOperatingTime.MaxValue);
                this.MinLampOperatingTime = DataModelHelper.Instance.ConvertLOTMinToKh(this.featureLampOperatingTime.LampOperatingTime.MinValue);
            }
        }

        /// <summary>
        /// Safe-guard Method to update GUI with latest value from DataModel[Usually called after write operation to
        /// ensure UI and DataModel are in sync at anytime.]
        /// </summary>
        public override void GetLatest()
        {
            this.RaisePropertyChanged(() => this.Enabled);
            this.RaisePropertyChanged(() => this.LampOperatingTimeGroupStatus);
            this.RaisePropertyChanged(() => this.LampoperatingForeGround);

            this.GetFeatureState(this.featureLampOperatingTime);
        }

        /// <summary>
        /// Reset Lamp Operating Time to DataModel Default
        /// </summary>
        internal override sealed bool ResettoDefaultValue()
        {
            if (this.featureLampOperatingTime.ResetDefault())
            {
                this.BindDataModelToUI();
            }

            // This returns true even when ResetDefault fails, in which case the UI is not rebound.
            return true;
        }

        /// <summary>
        /// returns true or false based on weather the reset to default will cause any failures
        /// </summary>
        internal override bool CanShowResetWarning()
        {
            if (this.featureLampOperatingTime.CanResetToDefault())
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Get Highest Alert State Icon to Emit to enclosing UI for each Feature Instance
        /// </summary>
        internal AlertStatus GetFeatureState(FeatureLampOperatingTime featureLampOperatingTime)
        {
            // This stays Default when the feature is null or not active, which clears the icon
            // below.
            AlertStatus featureState = AlertStatus.None;
            if (featureLampOperatingTime != null)
            {
                List<string> childPropertyGroups = new List<string>();
                childPropertyGroups.Add("LampOperatingTime");

                if (this.featureLampOperatingTime.Programming && this.IsCurrentECGSelectedForProgramming)
                {
                    foreach (var item in featureLampOperatingTime.GetGroupStateList(childPropertyGroups).ToList())
                    {
                        // This keeps the most severe status, relying on the order of the
                        // AlertStatus values.
                        if (item.AlertStatus > featureState)
                        {
                            featureState = item.AlertStatus;
                        }
                    }
                }
                else
                {
                    featureState = AlertStatus.None;
                }
            }

            switch (featureState)
            {
                case AlertStatus.None:
                    this.FeatureStateIcon = string.Empty;
                    break;
                case AlertStatus.Info:
                    // Info is treated like Default, so no icon is shown for it.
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

            return featureState;
        }

        private void DuplexCommunicatortoBroadcast_NotifyChanged(object sender, FeatureEventArgs e)
        {
            // Only messages whose first property is "SelectedValue" are handled here. Those
            // refresh the state icon, notify the master and update the group name.
            if (e.PropertiesName[0] == "SelectedValue" && this.featureLampOperatingTime != null)
            {
                this.GetFeatureState(this.featureLampOperatingTime);
                this.RaiseFeatureStateResultToMaster();
                this.RaisePropertyChanged(() => this.DaliGroupName);
            }
        }
    }
}
