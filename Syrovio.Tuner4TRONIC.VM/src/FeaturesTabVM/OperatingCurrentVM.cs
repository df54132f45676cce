/*
 * Presents one ECG box's operating-current feature to the UI. It copies values from a
 * FeatureOperatingCurrent data model into bindable properties: operating current, tuning factor,
 * LED set 2 mode, a protection flag and two per-channel rated currents. It writes user edits back
 * into that model and, after each change, recomputes group-box alert states and a feature state
 * icon. Edits reach sibling feature view models through a DuplexCommunicator that addresses them
 * as the box GUID plus a view-model name, while a second, broadcast communicator carries selection
 * changes and "SelectedValue" refreshes. When hardware resources are supported, LED set 2 mode is
 * also kept in step with HWResourceManagerBL port usage in both directions.
 */
namespace Syrovio.Tuner4TRONIC.VM.FeaturesTabVM
{
    #region NameSpaces Region

    using Syrovio.Tools.Logging;
    using Syrovio.Tuner4TRONIC.BL;
    using Syrovio.Tuner4TRONIC.Common;
    using Syrovio.Tuner4TRONIC.DataModel;
    using Syrovio.Tuner4TRONIC.VM;
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;
    using AppConstants = Common.ApplicationConstants;

    #endregion

    /// <summary>
    /// Represents OperatingCurrentVM class - respective view model for the OperatingCurrent M4 feature
    /// </summary>
    public class OperatingCurrentVM : BaseFeatureVM
    {
        #region Private Members

        /// <summary>
        /// Per-channel rated currents mirrored from the model's RatedCurrentLEDCH1 and
        /// RatedCurrentLEDCH2 values; BindDataModelToUI fills them directly and the setters write
        /// them back to the model.
        /// </summary>
        private int ratedCurrentCH1;
        private int ratedCurrentCH2;

        /// <summary>
        /// Fallback group-box state returned by FixedCurrentGroupBoxStatus, LedSet2tGroupBoxStatus,
        /// WarmLightGroupBoxStatus and CoolLightGroupBoxStatus whenever the feature is not being
        /// programmed; it is only assigned here, so it keeps the state of a freshly constructed
        /// CustomGroupBoxDM.
        /// </summary>
        private CustomGroupBoxDM grpBoxdefault = new CustomGroupBoxDM();

        /// <summary>
        /// For ledset 2 mode checkbox
        /// </summary>
        private CustomGroupBoxDM grpBoxDataModelLedSet2 = new CustomGroupBoxDM();

        /// <summary>
        /// For GroupBox
        /// </summary>
        private CustomGroupBoxDM grpBoxDataModelfixedcurrent = new CustomGroupBoxDM();

        /// <summary>
        /// Boolean value for the feature to be enabled or not
        /// </summary>
        private bool enabled = true;

        /// <summary>
        /// False when the constructor receives a null model and true once a model is bound; the
        /// Available setter can overwrite it.
        /// </summary>
        private bool avaliable;
        /// <summary>
        /// Point-to-point communicator registered under the name "OperatingCurrentVM", the same
        /// string FeatureName returns; the broadcast communicator below is created with an empty
        /// name and carries the Selected broadcast.
        /// </summary>
        private DuplexCommunicator duplexCommunicator;
        private DuplexCommunicator duplexCommunicatortoBroadcast;
        /// <summary>
        /// Copied from the model in BindDataModelToUI and exposed read-only through InterfaceType.
        /// </summary>
        private OperatingInterfaceType interfaceType;
        private bool ledSet2Mode;
        /// <summary>
        /// Held inverted relative to the model: a view value of 1 pairs with a model value of 0,
        /// and any other view value with 1.
        /// </summary>
        private int ledSetProtectionEnabled;
        /// <summary>
        /// Tuning-factor slider range, taken from the model's TuningFactor MaxValue and MinValue in
        /// BindDataModelToUI.
        /// </summary>
        private int maximum;
        /// <summary>
        /// Bounds of the model's MaxOperatingCurrent parameter. They are read-only to the view and
        /// refreshed only by BindDataModelToUI.
        /// </summary>
        private int maxOperatingCurrent;
        /// <summary>
        /// Warning thresholds taken from the model's RatedNominalCurrent MinValue and MaxValue, not
        /// from the operating-current bounds.
        /// </summary>
        private int maxWarningOperatingCurrent;
        private int minimum;
        private int minOperatingCurrent;
        private int minWarningOperatingCurrent;
        /// <summary>
        /// Alert states for the channel 1 and channel 2 rated-current group boxes, recomputed from
        /// the model whenever RatedCurrentCH1, RatedCurrentCH2 or RefreshUI runs.
        /// </summary>
        private CustomGroupBoxDM grpBoxDataModelWarmLight = new CustomGroupBoxDM();
        private CustomGroupBoxDM grpBoxDataModelCoolLight = new CustomGroupBoxDM();
        /// <summary>
        /// The bound data model. It is null after the GUID-only constructor or a null argument, and
        /// most members read it without a null check, so those members need a bound model.
        /// </summary>
        private FeatureOperatingCurrent objfeatureOperatingCurrent;
        private int operatingCurrent;
        /// <summary>
        /// Local copy of the model's Programming flag; the Selected getter combines it with
        /// IsCurrentECGSelectedForProgramming.
        /// </summary>
        private bool selected;
        private int tuningFactor;
        private Guid guid;
        /// <summary>
        /// Checkbox state shared with other features: the IsChecked setter sends it out, and
        /// DuplexCommunicator_NotifyChanged writes incoming values straight into this field.
        /// </summary>
        private bool isChecked;
        private PropertyStates operatingcurrentForeground;
        /// <summary>
        /// Returned by TuningFactorForeground only while the feature is not being programmed;
        /// BindDataModelToUI seeds it from the model's property state.
        /// </summary>
        private PropertyStates tuningFactorForeground;
        /// <summary>
        /// Image path chosen by GetFeatureState: empty for None and Info, or a warning or error
        /// image.
        /// </summary>
        private string featureStateIcon;

        #endregion Private Members

        #region Public Members

        /// <summary>
        /// Initializes a new instance of the <see cref="OperatingCurrentVM" /> class.
        /// </summary>
        /// <param name="featureOperatingCurrent">FeatureOperatingCurrentDM object.</param>
        /// <param name="guid">Primary ECG box description GUID.</param>
        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors", Justification = "Feature state icon is common property for all the features. This need to clared on UI Referesh i.e., BindDataModelToUI. BindDataModelUI is invoked from constructor also for initial loading.")]
        public OperatingCurrentVM(FeatureOperatingCurrent featureOperatingCurrent, Guid guid)
        {
            // The GUID is stored before the null check, so even an unavailable instance carries
            // its box identity.
            this.guid = guid;

            // A null model leaves the instance unavailable. No communicators are created and no
            // events are subscribed, so messages never reach it.
            if (featureOperatingCurrent == null)
            {
                this.avaliable = false;
                return;
            }

            // Each handler is removed before it is added, which keeps a handler from being
            // attached twice; removing one that isn't attached does nothing on a standard C#
            // event.
            this.duplexCommunicatortoBroadcast = new DuplexCommunicator(guid, string.Empty);
            this.duplexCommunicatortoBroadcast.NotifyChanged -= DuplexCommunicatortoBroadcast_NotifyChanged;
            this.duplexCommunicatortoBroadcast.NotifyChanged += DuplexCommunicatortoBroadcast_NotifyChanged;

            // Busy-status notifications from the base class arrive in
            // OperatingCurrentVM_NotifyChanged, which treats the sender as the new IsEnabled
            // value.
            this.NotifyBusyStatus -= OperatingCurrentVM_NotifyChanged;
            this.NotifyBusyStatus += OperatingCurrentVM_NotifyChanged;

            this.duplexCommunicator = new DuplexCommunicator(guid, "OperatingCurrentVM");
            this.duplexCommunicator.NotifyChanged -= DuplexCommunicator_NotifyChanged;
            this.duplexCommunicator.NotifyChanged += DuplexCommunicator_NotifyChanged;
            // The hardware manager is a singleton, so while this handler is attached the
            // singleton's event keeps a reference to this instance and calls it for every port
            // update, filtered later by sub-device name and GUID.
            HWResourceManagerBL.Instance.HWPortUsageValueUpdate -= HWResourceResourceUpdated_NotifyChanged;
            HWResourceManagerBL.Instance.HWPortUsageValueUpdate += HWResourceResourceUpdated_NotifyChanged;

            this.avaliable = true;
            // The model must be assigned before BindDataModelToUI, which reads it on nearly every
            // line.
            this.objfeatureOperatingCurrent = featureOperatingCurrent;
            this.BindDataModelToUI();

            // For non-WiFi devices the selection is set again from Programming and announced; the
            // DeviceInterfaceTypes null check skips this block rather than throwing. WiFi devices
            // keep the selection BindDataModelToUI already set.
            if (this.objfeatureOperatingCurrent.DeviceInterfaceTypes != null && !this.objfeatureOperatingCurrent.DeviceInterfaceTypes.Contains(AppConstants.ProgInterfaceType.WiFi))
            {
                if (this.objfeatureOperatingCurrent.Programming)
                {
                    this.selected = true;
                }
                else
                {
                    this.selected = false;
                }

                this.RaisePropertyChanged(() => this.Selected);
                this.RaisePropertyChanged(() => this.CheckBoxIcon);
            }

            // Run last, after all values are bound, so the icon reflects the final group states.
            this.GetFeatureState(featureOperatingCurrent);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="OperatingCurrentVM"/> class.
        /// </summary>
        /// <param name="guid">Primary ECG box description GUID.</param>
        public OperatingCurrentVM(Guid guid)
        {
            // Creates communicators without a data model. Unlike the other constructor, it
            // subscribes to neither the broadcast, busy-status nor hardware-port events, and
            // Available keeps its default of false.
            this.guid = guid;

            this.duplexCommunicatortoBroadcast = new DuplexCommunicator(guid, string.Empty);

            this.duplexCommunicator = new DuplexCommunicator(guid, "OperatingCurrentVM");
            this.duplexCommunicator.NotifyChanged -= DuplexCommunicator_NotifyChanged;
            this.duplexCommunicator.NotifyChanged += DuplexCommunicator_NotifyChanged;

            if (this.objfeatureOperatingCurrent != null && !this.objfeatureOperatingCurrent.DeviceInterfaceTypes.Contains(AppConstants.ProgInterfaceType.WiFi))
            {
                if (this.objfeatureOperatingCurrent.Programming)
                {
                    this.selected = true;
                }
                else
                {
                    this.selected = false;
                }

                this.RaisePropertyChanged(() => this.Selected);
                this.RaisePropertyChanged(() => this.CheckBoxIcon);
            }
        }

        /// <summary>
        /// Gets a value indicating whether the feature is available for the selected combination of device type and device mode
        /// </summary>
        public override sealed bool Available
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
        /// Gets a value indicating whether the feature is enabled
        /// </summary>
        public override bool Enabled
        {
            // The getter has side effects. It recomputes the cached enabled flag from Programming,
            // IsCurrentECGSelectedForProgramming and IsEnabled, and announces
            // OperatingcurrentForeground, which reads that cache. The foreground is therefore only
            // current after Enabled has been read, which is why GetLatest and RefreshUI raise
            // Enabled first.
            get
            {
                //// Ensure enabled to false wil work when operating current is not selected or Disabled State.
                this.enabled = this.objfeatureOperatingCurrent.Programming && this.IsCurrentECGSelectedForProgramming && this.IsEnabled;
                this.RaisePropertyChanged(() => this.OperatingcurrentForeground);

                return this.enabled;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the feature is enabled
        /// </summary>
        public override bool IsChecked
        {
            get
            {
                return this.isChecked;
            }

            set
            {
                // Recipients are chosen by SubDeviceProgramName. For example, "PwmConfig-0" sends
                // only to "<guid>TuningFactorVM", "OTConfig-3" only to
                // "<guid>TunableWhiteAdvancedDimmingVM", and any other name to both
                // ThermalProtectionVM and OptionsVM of the same box.
                this.isChecked = value;
                var msgFromFeature = new string[] { "IsChecked" };
                string[] msgToFeatures;
                if (this.SubDeviceProgramName == "PwmConfig-0")
                {
                    msgToFeatures = new string[] { this.guid + "TuningFactorVM" };
                }
                else if (this.SubDeviceProgramName == "OTConfig-3")
                {
                    msgToFeatures = new string[] { this.guid + "TunableWhiteAdvancedDimmingVM" };
                }
                else
                {
                    msgToFeatures = new string[] { this.guid + "ThermalProtectionVM", this.guid + "OptionsVM" };
                }

                this.duplexCommunicator.OnChanged(this.isChecked, this.MsgDetails(this.FeatureName, msgFromFeature, msgToFeatures));

                // A second message goes to "CopyFeatureFromFileVM" without a GUID prefix, using
                // this feature's communicator.
                var msgFeatureFromForCopyFromfile = new string[] { "IsChecked" };
                string[] msgFeaturesToForCopyFromfile = new string[] { "CopyFeatureFromFileVM" };
                //// CopyVM is not having duplex communciator of its own and relying on any of Features communicator.
                this.duplexCommunicator.OnChanged(this.isChecked, this.MsgDetails(this.FeatureName, msgFeatureFromForCopyFromfile, msgFeaturesToForCopyFromfile));

                this.RaisePropertyChanged(() => this.IsChecked);
            }
        }

        /// <summary>
        /// Gets a value indicating whether this feature is selectable
        /// </summary>
        public override bool IsFeatureSelectable
        {
            get
            {
                // With no model the feature counts as selectable; otherwise it is selectable
                // exactly when the model's LockProgramming is false.
                return this.objfeatureOperatingCurrent == null ? true : !this.objfeatureOperatingCurrent.LockProgramming;
            }
        }

        /// <summary>
        /// Gets the feature state textual value
        /// </summary>
        public override string FeatureStateIcon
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
        /// Gets the OperatingInterfaceType.
        /// </summary>
        public OperatingInterfaceType InterfaceType
        {
            get
            {
                return this.interfaceType;
            }
        }

        /// <summary>
        /// Gets a value to indicate whether led set2 mode checkbox should be enabled or not based on HW Resource availability.
        /// </summary>
        public bool IsLedSet2ModeEnabledBasedOnHWResources
        {
            get
            {
                // Delegates to the hardware manager with the sub-device name, the current mode and
                // the box GUID. It is re-announced from RefreshUI and the port-update handler
                // whenever port usage may have changed.
                return HWResourceManagerBL.Instance.ValidateValueToEnableDisableFeatureBasedOnPortAvailability(this.objfeatureOperatingCurrent.SubDevicePgmName, this.ledSet2Mode, this.guid);
            }
        }

        /// <summary>
        /// Gets or sets the LedSet2Mode.
        /// </summary>
        public bool LedSet2Mode
        {
            get
            {
                return this.ledSet2Mode;
            }

            set
            {
                // Only the log entry depends on a real change. Everything below runs on every
                // assignment, even with an unchanged value, so the assignments in
                // BindDataModelToUI and DuplexCommunicator_NotifyChanged always propagate.
                if (this.ledSet2Mode != value)
                {
                    LogBook.Add(LogCategory.UserInput, LogType.Info, string.Format("User Input: Feature = {0}, Property = {1}, SetValue = {2}", this.Title, "LedSet2Mode", value));
                }

                // The hardware manager learns the new value before the field changes, with true as
                // its last argument, whereas the port-update handler passes false.
                if (HWResourceManagerBL.Instance.IsHWResourcesSupported)
                {
                    HWResourceManagerBL.Instance.UpdateHWPortUsageValueAndNotifyDependentFeatures(this.objfeatureOperatingCurrent.SubDevicePgmName, value, this.guid, true);
                }

                this.ledSet2Mode = value;
                // The model stores the mode as an integer: true becomes 1 and false becomes 0. The
                // WiFi-only thermal protection message follows from
                // UpdateValueToDependentFeatures.
                if (this.objfeatureOperatingCurrent != null && this.objfeatureOperatingCurrent.LedSet2Mode != null)
                {
                    this.objfeatureOperatingCurrent.LedSet2Mode.Value = value ? 1 : 0;
                    this.UpdateValueToDependentFeatures();
                }

                // Dependents receive the boolean mode under the property name "OperatingCurrent",
                // the same name that UpdatedOperatingCurrentValueChangesToAllDependentViewModel
                // uses for integer currents. This list covers nine features and leaves out
                // TuningFactorVM.
                var msgToFor_OC = new string[] { "OperatingCurrent" };
                var msgToAstroDimVM = new string[] { this.guid + "AstroDimVM" };
                var msgToCorridorFunctionalityVM = new string[] { this.guid + "CorridorFunctionalityVM" };
                var msgToEmergencyModeVM = new string[] { this.guid + "EmergencyModeVM" };
                var msgToPresenceDetectionVM = new string[] { this.guid + "PresenceDetectionVM" };
                var msgToStepDim3DIMVM = new string[] { this.guid + "StepDim3DIMVM" };
                var msgToStepDim4DimVM = new string[] { this.guid + "StepDim4DimVM" };
                var msgToThermalProtVM = new string[] { this.guid + "ThermalProtectionVM" };
                var msgToTouchDimVM = new string[] { this.guid + "TouchDimVM" };
                var msgToDaliSettingsVM = new string[] { this.guid + "DaliSettingsVM" };

                //// Need to raise for all featuers dependent on property OperatingCurrent
                this.duplexCommunicator.OnChanged(value, this.MsgDetails(this.FeatureName, msgToFor_OC, msgToAstroDimVM));
                this.duplexCommunicator.OnChanged(value, this.MsgDetails(this.FeatureName, msgToFor_OC, msgToCorridorFunctionalityVM));
                this.duplexCommunicator.OnChanged(value, this.MsgDetails(this.FeatureName, msgToFor_OC, msgToEmergencyModeVM));
                this.duplexCommunicator.OnChanged(value, this.MsgDetails(this.FeatureName, msgToFor_OC, msgToPresenceDetectionVM));
                this.duplexCommunicator.OnChanged(value, this.MsgDetails(this.FeatureName, msgToFor_OC, msgToStepDim3DIMVM));
                this.duplexCommunicator.OnChanged(value, this.MsgDetails(this.FeatureName, msgToFor_OC, msgToStepDim4DimVM));
                this.duplexCommunicator.OnChanged(value, this.MsgDetails(this.FeatureName, msgToFor_OC, msgToThermalProtVM));
                this.duplexCommunicator.OnChanged(value, this.MsgDetails(this.FeatureName, msgToFor_OC, msgToTouchDimVM));
                this.duplexCommunicator.OnChanged(value, this.MsgDetails(this.FeatureName, msgToFor_OC, msgToDaliSettingsVM));

                this.RaisePropertyChanged(() => this.LedSet2Mode);
                this.objfeatureOperatingCurrent.GetPropertyState(() => this.OperatingCurrent);
                this.RaisePropertyChanged(() => this.OperatingcurrentForeground);
                this.objfeatureOperatingCurrent.GetPropertyState(() => this.TuningFactor);
                this.RaisePropertyChanged(() => this.TuningFactorForeground);

                // With hardware support the LED set 2 group box shows the hardware manager's alert
                // for this sub-device and box; otherwise it shows the model's own group state for
                // LedSet2Mode.
                if (HWResourceManagerBL.Instance.IsHWResourcesSupported)
                {
                    this.grpBoxDataModelLedSet2 = HWResourceManagerBL.Instance.GetAlertStatus(this.objfeatureOperatingCurrent.SubDevicePgmName, this.guid);
                }
                else
                {
                    this.grpBoxDataModelLedSet2 = this.objfeatureOperatingCurrent.GetGroupState(() => this.LedSet2Mode);
                }

                // The fixed-current box is re-announced as well, because its getter returns the
                // default box whenever LED set 2 mode is on.
                this.RaisePropertyChanged(() => this.FixedCurrentGroupBoxStatus);
                this.RaisePropertyChanged(() => this.LedSet2tGroupBoxStatus);

                this.GetFeatureState(this.objfeatureOperatingCurrent);
            }
        }

        /// <summary>
        /// Gets or sets the LedSetProtectionEnabled.
        /// </summary>
        public int LedSetProtectionEnabled
        {
            get
            {
                return this.ledSetProtectionEnabled;
            }

            set
            {
                //// value = 1 implies WinWinProject is checked so Protection is disabled - So we are converting it into reverse
                if (this.ledSetProtectionEnabled != value)
                {
                    LogBook.Add(LogCategory.UserInput, LogType.Info, string.Format("User Input: Feature = {0}, Property = {1}, SetValue = {2}", this.Title, "LedSetProtectionEnabled", value));
                }

                this.ledSetProtectionEnabled = value;
                // For example, a view value of 1 stores 0 in the model and a view value of 0
                // stores 1; any other value, such as 2, also stores 0.
                this.objfeatureOperatingCurrent.LedSetProtectionEnabled.Value = value == 0 ? 1 : 0;
                this.RaisePropertyChanged(() => this.LedSetProtectionEnabled);
            }
        }

        /// <summary>
        /// Gets or sets the FixedCurrentClickCommand.
        /// </summary>
        public CustomGroupBoxDM FixedCurrentGroupBoxStatus
        {
            get
            {
                // The stored state is shown only while LED set 2 mode is off and the feature is
                // being programmed; in every other case the untouched default box is returned.
                if (!this.LedSet2Mode && this.IsCurrentECGSelectedForProgramming && this.objfeatureOperatingCurrent.Programming)
                {
                    return this.grpBoxDataModelfixedcurrent;
                }
                else
                {
                    return this.grpBoxdefault;
                }

            }

            set
            {
                // The setter stores the state, but the getter can still return the default box
                // under the conditions above.
                this.grpBoxDataModelfixedcurrent = value;
                this.RaisePropertyChanged(() => this.FixedCurrentGroupBoxStatus);
            }
        }

        /// <summary>
        /// Gets or sets the LedSet2tGroupBoxStatus.
        /// </summary>
        public CustomGroupBoxDM LedSet2tGroupBoxStatus
        {
            get
            {
                // Unlike the fixed-current box, this one ignores LED set 2 mode and depends only
                // on whether the feature is being programmed.
                if (this.IsCurrentECGSelectedForProgramming && this.objfeatureOperatingCurrent.Programming)
                {
                    return this.grpBoxDataModelLedSet2;
                }
                else
                {
                    return this.grpBoxdefault;
                }
            }

            set
            {
                this.grpBoxDataModelLedSet2 = value;
                this.RaisePropertyChanged(() => this.LedSet2tGroupBoxStatus);
            }
        }

        /// <summary>
        /// Gets or sets the Maximum.
        /// </summary>
        public int Maximum
        {
            get
            {
                // Upper end of the tuning-factor range, set from the model in BindDataModelToUI.
                return this.maximum;
            }

            set
            {
                this.maximum = value;
                this.RaisePropertyChanged(() => this.Maximum);
            }
        }

        /// <summary>
        /// Gets the MaxOperatingCurrent.
        /// </summary>
        public int MaxOperatingCurrent
        {
            get
            {
                // Read-only to the view, because only BindDataModelToUI changes the backing field
                // from the model's bounds.
                return this.maxOperatingCurrent;
            }
        }

        /// <summary>
        /// Gets or sets the threshold value for maximum operating current.
        /// </summary>
        public int MaxWarningOperatingCurrent
        {
            get
            {
                // Assigned through this setter in BindDataModelToUI so that the view is notified.
                return this.maxWarningOperatingCurrent;
            }

            set
            {
                this.maxWarningOperatingCurrent = value;
                this.RaisePropertyChanged(() => this.MaxWarningOperatingCurrent);
            }
        }

        /// <summary>
        /// Gets or sets the Minimum.
        /// </summary>
        public int Minimum
        {
            get
            {
                return this.minimum;
            }

            set
            {
                this.minimum = value;
                this.RaisePropertyChanged(() => this.Minimum);
            }
        }

        /// <summary>
        /// Gets the MinOperatingCurrent.
        /// </summary>
        public int MinOperatingCurrent
        {
            get
            {
                return this.minOperatingCurrent;
            }
        }

        /// <summary>
        /// Gets or sets the threshold value for minimum operating current.
        /// </summary>
        public int MinWarningOperatingCurrent
        {
            get
            {
                return this.minWarningOperatingCurrent;
            }

            set
            {
                this.minWarningOperatingCurrent = value;
                this.RaisePropertyChanged(() => this.MinWarningOperatingCurrent);
            }
        }

        /// <summary>
        /// Gets or sets the OperatingCurrent.
        /// </summary>
        public int OperatingCurrent
        {
            get
            {
                return this.operatingCurrent;
            }

            set
            {
                // The whole body runs only on a real change. For this reason BindDataModelToUI
                // computes the fixed-current group state itself after assigning the same value
                // again.
                if (this.operatingCurrent != value)
                {
                    LogBook.Add(LogCategory.UserInput, LogType.Info, string.Format("User Input: Feature = {0}, Property = {1}, SetValue = {2}", this.Title, "OperatingCurrent", value));

                    // The model is written before the range check, so an out-of-range value is
                    // stored but not relayed.
                    this.objfeatureOperatingCurrent.MaxOperatingCurrent.Value = Convert.ToInt32(value);

                    this.operatingCurrent = value;

                    // For example, with bounds of 100 and 700, a value of 500 is sent to the
                    // dependent features, while 750 is stored in the model and field, but no
                    // dependent is told.
                    if ((value >= this.objfeatureOperatingCurrent.MaxOperatingCurrent.MinValue) && (value <= this.objfeatureOperatingCurrent.MaxOperatingCurrent.MaxValue))
                    {
                        this.UpdatedOperatingCurrentValueChangesToAllDependentViewModel(value);
                    }

                    this.RaisePropertyChanged(() => this.OperatingCurrent);
                    this.RaisePropertyChanged(() => this.OperatingcurrentForeground);

                    // The group state is recomputed after the write, so it reflects any range
                    // alert the model raises for the new value.
                    this.grpBoxDataModelfixedcurrent = this.objfeatureOperatingCurrent.GetGroupState(() => this.OperatingCurrent);
                    this.RaisePropertyChanged(() => this.FixedCurrentGroupBoxStatus);
                    this.GetFeatureState(this.objfeatureOperatingCurrent);
                }
            }
        }

        /// <summary>
        /// Gets the OperatingcurrentForeground.
        /// </summary>
        public PropertyStates OperatingcurrentForeground
        {
            get
            {
                // Reads the cached enabled flag, not Enabled itself, so a stale cache keeps the
                // text gray until Enabled is read again.
                if (!this.enabled)
                {
                    return PropertyStates.Gray;
                }
                else if (!this.IsCurrentECGSelectedForProgramming || !this.objfeatureOperatingCurrent.Programming)
                {
                    return PropertyStates.Gray;
                }
                else
                {
                    // Only a feature that is enabled and being programmed shows the model's own
                    // state for OperatingCurrent.
                    return this.objfeatureOperatingCurrent.GetPropertyState(() => this.OperatingCurrent);
                }
            }

            set
            {
                this.operatingcurrentForeground = value;
                this.RaisePropertyChanged(() => this.OperatingcurrentForeground);
            }
        }

        /// <summary>
        /// Gets the TuningFactorForeground.
        /// </summary>
        public PropertyStates TuningFactorForeground
        {
            get
            {
                // While not being programmed, this returns the stored foreground instead of
                // forcing gray as OperatingcurrentForeground does.
                if (!this.IsCurrentECGSelectedForProgramming || !this.objfeatureOperatingCurrent.Programming)
                {
                    return this.tuningFactorForeground;
                }
                else
                {
                    return this.objfeatureOperatingCurrent.GetPropertyState(() => this.TuningFactor);
                }
            }

            set
            {
                this.tuningFactorForeground = value;
                this.RaisePropertyChanged(() => this.TuningFactorForeground);
            }
        }

        /// <summary>
        /// Gets or sets the Selected.
        /// </summary>
        public override bool Selected
        {
            get
            {
                // Reports selected only when this ECG is also chosen for programming; the raw flag
                // alone is not enough.
                return this.IsCurrentECGSelectedForProgramming && this.selected;
            }

            set
            {
                // Every assignment is logged, changed or not, and writes Programming into the
                // model before the local flag.
                LogBook.Add(LogCategory.UserInput, LogType.Info, string.Format("User Input: Feature = {0}, Property = {1}, SetValue = {2}", this.Title, "Selected", value));
                this.objfeatureOperatingCurrent.Programming = value;
                this.selected = value;

                // While IsBusy is set, the change is applied locally without a broadcast.
                // Otherwise the message carries "Selected", the model's PgmName, this feature's
                // name and the value as text, for example "True", and is addressed to the box
                // GUID.
                if (!this.IsBusy)
                {
                    var msgFromSelectAll = new string[] { "Selected", this.objfeatureOperatingCurrent.PgmName, "OperatingCurrentVM", value.ToString() };
                    var msgToSelectAll = new string[] { guid.ToString() };
                    this.duplexCommunicatortoBroadcast.OnChanged(this.selected, this.MsgToBroadcast(msgFromSelectAll, msgToSelectAll));
                }

                this.RaisePropertyChanged(() => this.Selected);
                this.RaisePropertyChanged(() => this.CheckBoxIcon);
                // GetLatest re-announces every visual that depends on Programming, such as
                // foregrounds and group boxes, and recomputes the icon.
                this.GetLatest();
            }
        }

        /// <summary>
        /// Gets the title of the feature
        /// </summary>
        public override string Title
        {
            get
            {
                return Resources.Properties.Resources.IDS_OperatingCurrent;
            }
        }

        /// <summary>
        /// Gets the name of the feature
        /// </summary>
        public override string FeatureName
        {
            get
            {
                // Used as the sender name in every MsgDetails call of this view model.
                return "OperatingCurrentVM";
            }
        }

        /// <summary>
        /// Gets or sets the TuningFactor.
        /// </summary>
        public int TuningFactor
        {
            get
            {
                return this.tuningFactor;
            }

            set
            {
                // Only the log depends on a change. The model write, notifications and group state
                // recompute always run, which requires the model's TuningFactor parameter to
                // exist.
                if (this.tuningFactor != value)
                {
                    LogBook.Add(LogCategory.UserInput, LogType.Info, string.Format("User Input: Feature = {0}, Property = {1}, SetValue = {2}", this.Title, "TuningFactor", value));
                }

                this.objfeatureOperatingCurrent.TuningFactor.Value = value;
                this.tuningFactor = value;
                this.RaisePropertyChanged(() => this.TuningFactor);
                this.RaisePropertyChanged(() => this.TuningFactorForeground);

                // The LED set 2 box is always recomputed here from the model's group state,
                // whether or not hardware resources are supported.
                this.grpBoxDataModelLedSet2 = this.objfeatureOperatingCurrent.GetGroupState(() => this.LedSet2Mode);
                this.RaisePropertyChanged(() => this.LedSet2tGroupBoxStatus);
                this.GetFeatureState(this.objfeatureOperatingCurrent);
            }
        }

        /// <summary>
        /// Gets a value for tuning factor is available
        /// </summary>
        public bool TuningFactorSupported
        {
            get
            {
                // False with no model; otherwise the model's own flag.
                return this.objfeatureOperatingCurrent != null && this.objfeatureOperatingCurrent.TuningFactorSupported;
            }
        }

        /// <summary>
        /// Gets or sets the RatedCurrentCH1.
        /// </summary>
        public int RatedCurrentCH1
        {
            get
            {
                return this.ratedCurrentCH1;
            }

            set
            {
                // Field and model are written first, and the range check then decides whether
                // dependents are told. For example, with bounds of 10 and 50, a value of 30 is
                // relayed and 60 is not; both are stored.
                this.ratedCurrentCH1 = value;
                if (this.objfeatureOperatingCurrent != null && this.objfeatureOperatingCurrent.RatedCurrentLEDCH1 != null)
                {
                    this.objfeatureOperatingCurrent.RatedCurrentLEDCH1.Value = this.ratedCurrentCH1;
                }

                if ((value >= this.objfeatureOperatingCurrent.RatedCurrentLEDCH1.MinValue) && (value <= this.objfeatureOperatingCurrent.RatedCurrentLEDCH1.MaxValue))
                {
                    // The channel value goes to dependents through the same "OperatingCurrent"
                    // message as the fixed operating current.
                    this.UpdatedOperatingCurrentValueChangesToAllDependentViewModel(value);
                }

                this.RaisePropertyChanged(() => this.RatedCurrentCH1);
                // Only the warm-light box follows channel 1; the feature icon is then recomputed
                // over all chosen properties.
                this.grpBoxDataModelWarmLight = this.objfeatureOperatingCurrent.GetGroupState(() => this.RatedCurrentCH1);
                this.RaisePropertyChanged(() => this.WarmLightGroupBoxStatus);
                this.GetFeatureState(this.objfeatureOperatingCurrent);
            }
        }

        /// <summary>
        /// Gets the MinRatedCurrentCH1.
        /// </summary>
        public int MinRatedCurrentCH1
        {
            get
            {
                // Returns 0 when either the model or its channel 1 parameter is missing, so the
                // view can bind before a model exists.
                if (this.objfeatureOperatingCurrent != null && this.objfeatureOperatingCurrent.RatedCurrentLEDCH1 != null)
                {
                    return this.objfeatureOperatingCurrent.RatedCurrentLEDCH1.MinValue;
                }
                else
                {
                    return 0;
                }
            }
        }

        /// <summary>
        /// Gets the MaxRatedCurrentCH1.
        /// </summary>
        public int MaxRatedCurrentCH1
        {
            get
            {
                if (this.objfeatureOperatingCurrent != null && this.objfeatureOperatingCurrent.RatedCurrentLEDCH1 != null)
                {
                    return this.objfeatureOperatingCurrent.RatedCurrentLEDCH1.MaxValue;
                }
                else
                {
                    return 0;
                }
            }
        }

        /// <summary>
        /// Gets the RatedCurrentForeground.
        /// </summary>
        public PropertyStates RatedCurrentForeground
        {
            get
            {
                // Only two colours are possible: gray while not being programmed and black
                // otherwise. No model alert state is consulted.
                if (!this.IsCurrentECGSelectedForProgramming || !this.objfeatureOperatingCurrent.Programming)
                {
                    return PropertyStates.Gray;
                }
                else
                {
                    return PropertyStates.Black;
                }
            }
        }

        /// <summary>
        /// Gets or sets the RatedCurrentCH2.
        /// </summary>
        public int RatedCurrentCH2
        {
            get
            {
                return this.ratedCurrentCH2;
            }

            set
            {
                // The channel 2 path mirrors channel 1: store, relay only if within the
                // parameter's bounds, then recompute the cool-light box and the icon.
                this.ratedCurrentCH2 = value;
                if (this.objfeatureOperatingCurrent != null && this.objfeatureOperatingCurrent.RatedCurrentLEDCH2 != null)
                {
                    this.objfeatureOperatingCurrent.RatedCurrentLEDCH2.Value = this.ratedCurrentCH2;
                }

                if ((value >= this.objfeatureOperatingCurrent.RatedCurrentLEDCH2.MinValue) && (value <= this.objfeatureOperatingCurrent.RatedCurrentLEDCH2.MaxValue))
                {
                    this.UpdatedOperatingCurrentValueChangesToAllDependentViewModel(value);
                }

                this.RaisePropertyChanged(() => this.RatedCurrentCH2);

                this.grpBoxDataModelCoolLight = this.objfeatureOperatingCurrent.GetGroupState(() => this.RatedCurrentCH2);
                this.RaisePropertyChanged(() => this.CoolLightGroupBoxStatus);
                this.GetFeatureState(this.objfeatureOperatingCurrent);
            }
        }

        /// <summary>
        /// Gets the MinRatedCurrentCH2.
        /// </summary>
        public int MinRatedCurrentCH2
        {
            get
            {
                if (this.objfeatureOperatingCurrent != null && this.objfeatureOperatingCurrent.RatedCurrentLEDCH2 != null)
                {
                    return this.objfeatureOperatingCurrent.RatedCurrentLEDCH2.MinValue;
                }
                else
                {
                    return 0;
                }
            }
        }

        /// <summary>
        /// Gets the MaxRatedCurrentCH2.
        /// </summary>
        public int MaxRatedCurrentCH2
        {
            get
            {
                if (this.objfeatureOperatingCurrent != null && this.objfeatureOperatingCurrent.RatedCurrentLEDCH2 != null)
                {
                    return this.objfeatureOperatingCurrent.RatedCurrentLEDCH2.MaxValue;
                }
                else
                {
                    return 0;
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether IsMultipleChannelModeEnabled.
        /// </summary>
        public bool IsMultipleChannelModeEnabled
        {
            get
            {
                // This same model flag makes GetFeatureState check the two channel currents
                // instead of the single operating current.
                return this.objfeatureOperatingCurrent != null && this.objfeatureOperatingCurrent.IsOpertingCurrentParametersExtractedFromTW;
            }
        }

        /// <summary>
        /// Gets a value indicating whether IsOperatingCurrentSupportsSingleInstance.
        /// </summary>
        public bool IsOperatingCurrentSupportsSingleInstance
        {
            get
            {
                // Inverts the model's IsSingleInstanceSupports and returns true with no model.
                return this.objfeatureOperatingCurrent == null ? true : !this.objfeatureOperatingCurrent.IsSingleInstanceSupports;
            }
        }

        /// <summary>
        /// Gets the OperatingCurrentGroup1NameInMultipleChannelMode.
        /// </summary>
        public string OperatingCurrentGroup1NameInMultipleChannelMode
        {
            get
            {
                // Returns an empty string with no model; these names are re-announced when a
                // "SelectedValue" broadcast arrives.
                if (this.objfeatureOperatingCurrent != null)
                {
                    return this.objfeatureOperatingCurrent.MultipleChannelGroup1Name;
                }
                else
                {
                    return string.Empty;
                }
            }
        }

        /// <summary>
        /// Gets the OperatingCurrentGroup2NameInMultipleChannelMode.
        /// </summary>
        public string OperatingCurrentGroup2NameInMultipleChannelMode
        {
            get
            {
                if (this.objfeatureOperatingCurrent != null)
                {
                    return this.objfeatureOperatingCurrent.MultipleChannelGroup2Name;
                }
                else
                {
                    return string.Empty;
                }
            }
        }

        /// <summary>
        /// Gets or sets the WarmLightGroupBoxStatus.
        /// </summary>
        public CustomGroupBoxDM WarmLightGroupBoxStatus
        {
            get
            {
                // Unlike the fixed-current and LED set 2 boxes, these getters accept a null model
                // and then still require the ECG to be selected.
                if (!this.IsCurrentECGSelectedForProgramming || (this.objfeatureOperatingCurrent != null && !this.objfeatureOperatingCurrent.Programming))
                {
                    return this.grpBoxdefault;
                }
                else
                {
                    return this.grpBoxDataModelWarmLight;
                }
            }
        }

        /// <summary>
        /// Gets or sets the CoolLightGroupBoxStatus.
        /// </summary>
        public CustomGroupBoxDM CoolLightGroupBoxStatus
        {
            get
            {
                if (!this.IsCurrentECGSelectedForProgramming || (this.objfeatureOperatingCurrent != null && !this.objfeatureOperatingCurrent.Programming))
                {
                    return this.grpBoxdefault;
                }
                else
                {
                    return this.grpBoxDataModelCoolLight;
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether IsFeatureDisplayedInUI.
        /// </summary>
        public override bool IsFeatureDisplayedInUI
        {
            get
            {
                // The feature is hidden only when a model exists, its PgmName is "TWA-0" and the
                // model's own IsFeatureDisplayedInUI is false; any other PgmName always shows it.
                return this.objfeatureOperatingCurrent == null || this.objfeatureOperatingCurrent.PgmName != "TWA-0" || (this.objfeatureOperatingCurrent != null && this.objfeatureOperatingCurrent.IsFeatureDisplayedInUI);
            }
        }

        /// <summary>
        /// Gets a value indicating whether DisplayOperatingCurrentWarningMessage.
        /// </summary>
        public bool DisplayOperatingCurrentWarningMessage
        {
            get
            {
                // Applies only to the "TWA-0" program; any other program name returns false
                // whatever the model's flag says.
                return this.objfeatureOperatingCurrent != null && this.objfeatureOperatingCurrent.PgmName == "TWA-0" && this.objfeatureOperatingCurrent.DisplayOperatingCurrentWarningMessage;
            }
        }

        /// <summary>
        /// Binds the Device/Data Model to the View Model and/or UI
        /// </summary>
        public sealed override void BindDataModelToUI()
        {
            // The selection is refreshed first, so the later group-box getters, which depend on
            // Programming, see the bound state.
            this.selected = this.objfeatureOperatingCurrent.Programming;
            this.RaisePropertyChanged(() => this.Selected);
            this.RaisePropertyChanged(() => this.CheckBoxIcon);

            if (this.objfeatureOperatingCurrent.LedSet2Mode != null)
            {
                //// To enable / disable led set2 mode based on the port resource availability.
                if (HWResourceManagerBL.Instance.IsHWResourcesSupported)
                {
                    this.grpBoxDataModelLedSet2 = HWResourceManagerBL.Instance.GetAlertStatus(this.objfeatureOperatingCurrent.SubDevicePgmName, this.guid);
                }
                else
                {
                    this.grpBoxDataModelLedSet2 = this.objfeatureOperatingCurrent.GetGroupState(() => this.LedSet2Mode);
                }

                this.RaisePropertyChanged(() => this.LedSet2tGroupBoxStatus);
            }
            else
            {
                // With no LED set 2 parameter, the existing group-box object is cleared in place
                // rather than replaced.
                this.grpBoxDataModelLedSet2.AlertStatus = AlertStatus.None;
                this.grpBoxDataModelLedSet2.Tooltip = string.Empty;
                this.RaisePropertyChanged(() => this.LedSet2tGroupBoxStatus);
            }

            if (this.objfeatureOperatingCurrent.MaxOperatingCurrent != null)
            {
                // Assigned through the setter, which relays and recomputes only when the value
                // differs from the current field.
                this.OperatingCurrent = this.objfeatureOperatingCurrent.MaxOperatingCurrent.Value;

                this.minOperatingCurrent = this.objfeatureOperatingCurrent.MaxOperatingCurrent.MinValue;
                this.RaisePropertyChanged(() => this.MinOperatingCurrent);

                this.maxOperatingCurrent = this.objfeatureOperatingCurrent.MaxOperatingCurrent.MaxValue;
                this.RaisePropertyChanged(() => this.MaxOperatingCurrent);

                // Computed here unconditionally, because the setter above skips this step when the
                // value is unchanged.
                this.grpBoxDataModelfixedcurrent = this.objfeatureOperatingCurrent.GetGroupState(() => this.OperatingCurrent);
            }

            if (this.objfeatureOperatingCurrent.RatedNominalCurrent != null)
            {
                // Assigned through the setters so that both thresholds raise change notifications.
                this.MinWarningOperatingCurrent = this.objfeatureOperatingCurrent.RatedNominalCurrent.MinValue;
                this.MaxWarningOperatingCurrent = this.objfeatureOperatingCurrent.RatedNominalCurrent.MaxValue;
            }

            // Copied to the field, because InterfaceType has no setter.
            this.interfaceType = this.objfeatureOperatingCurrent.InterfaceType;
            this.RaisePropertyChanged(() => this.InterfaceType);

            this.RaisePropertyChanged(() => this.TuningFactorSupported);

            if (this.objfeatureOperatingCurrent.LedSet2Mode != null)
            {
                // The field is set first in all cases. WiFi devices then only notify thermal
                // protection and never reach the setter, so no port update or dependent broadcast
                // takes place.
                this.ledSet2Mode = this.objfeatureOperatingCurrent.LedSet2Mode.Value == 1 ? true : false;
                if (this.objfeatureOperatingCurrent.DeviceInterfaceTypes.Contains(AppConstants.ProgInterfaceType.WiFi))
                {
                    this.UpdateValueToDependentFeatures();
                }
                else if ((this.objfeatureOperatingCurrent.SubDevicePgmName == "OTConfig-2") && HWResourceManagerBL.Instance.IsHWResourcesSupported)
                {
                    bool retValue = HWResourceManagerBL.Instance.ValidateValueBasedOnPortAvailability(this.objfeatureOperatingCurrent.SubDevicePgmName, this.objfeatureOperatingCurrent.LedSet2Mode.Value == 1 ? true : false, this.guid);
                    this.LedSet2Mode = retValue;
                }
                else
                {
                    // All other devices push the stored mode through the full setter, which always
                    // propagates because the setter doesn't compare before acting.
                    this.LedSet2Mode = this.objfeatureOperatingCurrent.LedSet2Mode.Value == 1 ? true : false;
                }
            }

            if (this.objfeatureOperatingCurrent.LedSetProtectionEnabled != null)
            {
                // Same inversion as the setter: a model value of 0 shows as 1 and anything else as
                // 0. The field is written directly, so the model is not written back here.
                this.ledSetProtectionEnabled = this.objfeatureOperatingCurrent.LedSetProtectionEnabled.Value == 0 ? 1 : 0;
            }

            if (this.objfeatureOperatingCurrent.TuningFactor != null)
            {
                // Fields are written directly to skip the setter's model write and log, while
                // Maximum and Minimum go through setters to notify the view.
                this.tuningFactor = this.objfeatureOperatingCurrent.TuningFactor.Value;

                this.Maximum = this.objfeatureOperatingCurrent.TuningFactor.MaxValue;
                this.Minimum = this.objfeatureOperatingCurrent.TuningFactor.MinValue;
                this.tuningFactorForeground = this.objfeatureOperatingCurrent.GetPropertyState(() => this.TuningFactor);
            }

            if (this.objfeatureOperatingCurrent.RatedCurrentLEDCH1 != null)
            {
                this.ratedCurrentCH1 = this.objfeatureOperatingCurrent.RatedCurrentLEDCH1.Value;
            }

            if (this.objfeatureOperatingCurrent.RatedCurrentLEDCH2 != null)
            {
                this.ratedCurrentCH2 = this.objfeatureOperatingCurrent.RatedCurrentLEDCH2.Value;
            }

            // RefreshUI re-announces the values written directly to fields above and recomputes
            // all group boxes and the icon.
            this.RefreshUI();
        }

        /// <summary>
        /// Updates the view for getting latest status
        /// </summary>
        public override void GetLatest()
        {
            // Enabled is raised first. Reading it refreshes the cached flag that
            // OperatingcurrentForeground uses, and its getter raises that foreground again.
            this.RaisePropertyChanged(() => this.Enabled);

            this.RaisePropertyChanged(() => this.OperatingcurrentForeground);
            this.RaisePropertyChanged(() => this.TuningFactorForeground);
            this.RaisePropertyChanged(() => this.FixedCurrentGroupBoxStatus);
            this.RaisePropertyChanged(() => this.LedSet2tGroupBoxStatus);

            this.RaisePropertyChanged(() => this.RatedCurrentForeground);
            this.GetFeatureState(this.objfeatureOperatingCurrent);
        }

        /// <summary>
        /// Method used to set feature to default value
        /// </summary>
        /// <returns>True if value reset to default value</returns>
        internal sealed override bool ResettoDefaultValue()
        {
            // The view is rebound only when the model reports a successful reset. The method
            // returns true in every case, including when there is no model.
            if (this.objfeatureOperatingCurrent != null)
            {
                if (this.objfeatureOperatingCurrent.ResetDefault())
                {
                    this.BindDataModelToUI();
                }
            }

            return true;
        }

        /// <summary>
        /// To check if reset to default warning can be shown
        /// </summary>
        /// <returns>true if reset warning can be shown</returns>
        internal override bool CanShowResetWarning()
        {
            // Returns false with no model; otherwise the model decides whether a reset would
            // change anything.
            if (this.objfeatureOperatingCurrent != null)
            {
                return this.objfeatureOperatingCurrent.CanResetToDefault();
            }

            return false;
        }

        /// <summary>
        /// Method used to refresh View as per the change in property values
        /// </summary>
        internal override void RefreshUI()
        {
            // Re-announces values that BindDataModelToUI wrote straight into fields and recomputes
            // every group box from the current model state.
            this.RaisePropertyChanged(() => this.Enabled);
            this.RaisePropertyChanged(() => this.LedSet2Mode);
            this.RaisePropertyChanged(() => this.LedSetProtectionEnabled);
            this.RaisePropertyChanged(() => this.TuningFactor);

            this.RaisePropertyChanged(() => this.OperatingcurrentForeground);
            this.RaisePropertyChanged(() => this.TuningFactorForeground);

            this.grpBoxDataModelfixedcurrent = this.objfeatureOperatingCurrent.GetGroupState(() => this.OperatingCurrent);
            this.RaisePropertyChanged(() => this.FixedCurrentGroupBoxStatus);

            // This is also skipped when an earlier lookup left the LED set 2 box null.
            if (this.objfeatureOperatingCurrent.LedSet2Mode != null && this.grpBoxDataModelLedSet2 != null)
            {
                // Here the hardware manager's alert is used only for sub-device "OTConfig-2";
                // other sub-devices use the model's group state even with hardware support, unlike
                // BindDataModelToUI and the LedSet2Mode setter.
                if (HWResourceManagerBL.Instance.IsHWResourcesSupported && this.objfeatureOperatingCurrent.SubDevicePgmName == "OTConfig-2")
                {
                    this.grpBoxDataModelLedSet2 = HWResourceManagerBL.Instance.GetAlertStatus(this.objfeatureOperatingCurrent.SubDevicePgmName, this.guid);
                    this.RaisePropertyChanged(() => this.IsLedSet2ModeEnabledBasedOnHWResources);
                }
                else
                {
                    this.grpBoxDataModelLedSet2 = this.objfeatureOperatingCurrent.GetGroupState(() => this.LedSet2Mode);
                }

                this.RaisePropertyChanged(() => this.LedSet2tGroupBoxStatus);
            }

            this.RaisePropertyChanged(() => this.OperatingCurrent);
            this.RaisePropertyChanged(() => this.OperatingcurrentForeground);

            this.RaisePropertyChanged(() => this.RatedCurrentCH1);
            this.RaisePropertyChanged(() => this.RatedCurrentCH2);
            this.RaisePropertyChanged(() => this.MinRatedCurrentCH1);
            this.RaisePropertyChanged(() => this.MaxRatedCurrentCH1);
            this.RaisePropertyChanged(() => this.MinRatedCurrentCH2);
            this.RaisePropertyChanged(() => this.MaxRatedCurrentCH2);

            this.grpBoxDataModelWarmLight = this.objfeatureOperatingCurrent.GetGroupState(() => this.RatedCurrentCH1);
            this.RaisePropertyChanged(() => this.WarmLightGroupBoxStatus);

            this.grpBoxDataModelCoolLight = this.objfeatureOperatingCurrent.GetGroupState(() => this.RatedCurrentCH2);
            this.RaisePropertyChanged(() => this.CoolLightGroupBoxStatus);
            this.RaisePropertyChanged(() => this.RatedCurrentForeground);
            this.GetFeatureState(this.objfeatureOperatingCurrent);
        }

        private void OperatingCurrentVM_NotifyChanged(object sender, FeatureEventArgs e)
        {
            // The sender must be a bool, or the cast throws. After the base IsEnabled is updated,
            // Enabled is raised so its getter recomputes the cached flag.
            this.IsEnabled = (bool)sender;
            this.RaisePropertyChanged(() => this.Enabled);
        }

        private void UpdateValueToDependentFeatures()
        {
            // Sends only for WiFi devices, passing the current LED set 2 mode to thermal
            // protection under "ThermalProtectionEnabled".
            if (this.objfeatureOperatingCurrent.DeviceInterfaceTypes.Contains(AppConstants.ProgInterfaceType.WiFi))
            {
                var msgFromFor_OC = new string[] { "ThermalProtectionEnabled" };
                var msgToThermalProtVM = new string[] { this.guid + "ThermalProtectionVM" };
                this.duplexCommunicator.OnChanged(this.ledSet2Mode, this.MsgDetails(this.FeatureName, msgFromFor_OC, msgToThermalProtVM));
            }
        }

        private void DuplexCommunicator_NotifyChanged(object sender, FeatureEventArgs e)
        {
            //// Thermal protection checkbox algin with Ledset2 mode.
            if (e.FeaturesName == "ThermalProtectionVM" || e.FeaturesName == "OptionsVM")
            {
                if (e.PropertiesName[0] == "LedSet2Mode")
                {
                    // The sender is cast to int here. A value of 1 turns LED set 2 mode off
                    // through the full setter, with its port update and broadcasts; any other
                    // value is ignored.
                    if ((int)sender == 1)
                    {
                        this.LedSet2Mode = false;
                    }
                }
                else if (e.PropertiesName[0] == "IsChecked" && e.FeaturesName == "ThermalProtectionVM")
                {
                    if (this.objfeatureOperatingCurrent != null && this.objfeatureOperatingCurrent.DeviceInterfaceTypes.Contains(AppConstants.ProgInterfaceType.WiFi))
                    {
                        // For a WiFi device the field is written directly rather than through
                        // IsChecked, so nothing is sent back and the two features do not echo each
                        // other.
                        this.isChecked = (bool)sender;
                        this.RaisePropertyChanged(() => this.IsChecked);
                    }
                }
                else if (e.PropertiesName[0] == "IsChecked" && e.FeaturesName == "OptionsVM")
                {
                    // Options changes are adopted whatever the interface type; the field is again
                    // written directly to avoid sending a reply.
                    this.isChecked = (bool)sender;
                    this.RaisePropertyChanged(() => this.IsChecked);
                }
            }
            else if (e.FeaturesName == "DimToDarkVM")
            {
                if (e.PropertiesName[0] == "IsDIMToDarkEnabledOptionIsChecked")
                {
                    if (this.objfeatureOperatingCurrent != null)
                    {
                        // The model's dim-to-dark flag is updated, and the icon is recomputed
                        // because the model's alert states may depend on it.
                        this.objfeatureOperatingCurrent.IsDimToDarkEnabled = (bool)sender;
                        this.GetFeatureState(this.objfeatureOperatingCurrent);
                    }
                }
            }
            else if (e.PropertiesName[0] == "IsChecked" && e.FeaturesName == "TuningFactorVM")
            {
                this.isChecked = (bool)sender;
                this.RaisePropertyChanged(() => this.IsChecked);
            }
            else if (e.FeaturesName == "TunableWhiteAdvancedDimmingVM" && e.PropertiesName[0] == "IsChecked" && this.isChecked != (bool)sender)
            {
                this.isChecked = (bool)sender;
                this.RaisePropertyChanged(() => this.IsChecked);
            }
        }

        /// <summary>
        /// Chooses the properties whose alerts count and takes the highest AlertStatus among their
        /// group states by enum order. With the feature not being programmed the status stays None
        /// and the icon is cleared.
        /// </summary>
        private void GetFeatureState(FeatureOperatingCurrent featureOperatingCurrent)
        {
            AlertStatus status = AlertStatus.None;
            List<string> propNameList = new List<string>();

            if (!this.objfeatureOperatingCurrent.Programming || !this.IsCurrentECGSelectedForProgramming)
            {
                status = AlertStatus.None;
            }
            else
            {
                // The property list is chosen in order: the two channel currents in multi-channel
                // mode; only LedSet2Mode when that mode is on; otherwise OperatingCurrent, plus
                // LedSet2Mode if the parameter exists.
                if (featureOperatingCurrent != null && featureOperatingCurrent.IsOpertingCurrentParametersExtractedFromTW)
                {
                    propNameList.Add("RatedCurrentCH1");
                    propNameList.Add("RatedCurrentCH2");
                }
                else if (this.objfeatureOperatingCurrent.LedSet2Mode != null && this.LedSet2Mode == true)
                {
                    propNameList.Add("LedSet2Mode");
                }
                else
                {
                    propNameList.Add("OperatingCurrent");
                    if (this.objfeatureOperatingCurrent.LedSet2Mode != null)
                    {
                        propNameList.Add("LedSet2Mode");
                    }
                }

                var stategroup = featureOperatingCurrent.GetGroupStateList(propNameList).ToList();
                // With hardware support, the port alert for this sub-device and box joins the
                // list, so a port conflict alone can show an icon.
                if (HWResourceManagerBL.Instance.IsHWResourcesSupported)
                {
                    stategroup.Add(HWResourceManagerBL.Instance.GetAlertStatus(this.objfeatureOperatingCurrent.SubDevicePgmName, this.guid));
                }

                if (stategroup == null)
                {
                    return;
                }

                // For example, group states of Info and Warning leave status at Warning and select
                // the warning image; Info alone yields an empty icon, the same as None.
                foreach (var item in stategroup)
                {
                    if (item.AlertStatus > status)
                    {
                        status = item.AlertStatus;
                    }
                }
            }

            switch (status)
            {
                case AlertStatus.None:
                    this.FeatureStateIcon = string.Empty;
                    break;
                case AlertStatus.Info:
                    this.FeatureStateIcon = string.Empty;
                    break;
                case AlertStatus.Warning:
                    this.FeatureStateIcon = Resources.ResourceHandler.GetCommonImagePath("Action_Warning_48x48.png");
                    break;
                case AlertStatus.Error:
                    this.FeatureStateIcon = Resources.ResourceHandler.GetCommonImagePath("Action_Error_48x48.png");
                    break;
                default:
                    this.FeatureStateIcon = string.Empty;
                    break;
            }
        }

        private void HWResourceResourceUpdated_NotifyChanged(object sender, HWResourceEventArgs e)
        {
            // Events for other sub-devices or other boxes are ignored, because the singleton
            // raises this event for every subscriber.
            if (e.SubdeviceName == this.objfeatureOperatingCurrent.SubDevicePgmName && e.ECGDescriptionGUID == this.guid)
            {
                var isUpdated = e.PortUsageValue;
                // When the manager's port usage differs from the current mode, the mode is forced
                // to match. The model records both the value and that a higher priority changed
                // it, and dependents are notified with false as the last argument.
                if (this.ledSet2Mode != isUpdated)
                {
                    // The field is written instead of the LedSet2Mode setter. This skips the
                    // user-input log, a second port update with true, and the nine
                    // "OperatingCurrent" messages.
                    this.ledSet2Mode = isUpdated;
                    this.objfeatureOperatingCurrent.LedSet2Mode.Value = this.ledSet2Mode ? 1 : 0;
                    //// From opertingcurrent UI, Ledset2 mode highest priority is ignored, as we are notifying other feature based on the updated port value
                    this.objfeatureOperatingCurrent.FeatureHWPortUsageValue = e.PortUsageValue;
                    this.objfeatureOperatingCurrent.IsFeatureHWPortUsageValueModifiedbyHigherPriority = true;
                    HWResourceManagerBL.Instance.UpdatePortUsageModifiedByHigherPriority(this.objfeatureOperatingCurrent.SubDevicePgmName, true, this.guid);
                    HWResourceManagerBL.Instance.UpdateHWPortUsageValueAndNotifyDependentFeatures(this.objfeatureOperatingCurrent.SubDevicePgmName, this.ledSet2Mode, this.guid, false);
                }
                else
                {
                    // A matching value still stores the port usage but clears the higher-priority
                    // marker, both in the model and in the manager.
                    this.objfeatureOperatingCurrent.FeatureHWPortUsageValue = e.PortUsageValue;
                    this.objfeatureOperatingCurrent.IsFeatureHWPortUsageValueModifiedbyHigherPriority = false;
                    HWResourceManagerBL.Instance.UpdatePortUsageModifiedByHigherPriority(this.objfeatureOperatingCurrent.SubDevicePgmName, false, this.guid);
                }

                // The LED set 2 box always shows the manager's alert here, then the icon and the
                // mode are re-announced.
                this.grpBoxDataModelLedSet2 = HWResourceManagerBL.Instance.GetAlertStatus(this.objfeatureOperatingCurrent.SubDevicePgmName, this.guid);
                this.RaisePropertyChanged(() => this.IsLedSet2ModeEnabledBasedOnHWResources);
                this.RaisePropertyChanged(() => this.LedSet2tGroupBoxStatus);

                this.GetFeatureState(this.objfeatureOperatingCurrent);
                this.RaisePropertyChanged(() => this.LedSet2Mode);
            }
        }

        private void DuplexCommunicatortoBroadcast_NotifyChanged(object sender, FeatureEventArgs e)
        {
            // Only "SelectedValue" broadcasts matter. They re-announce the values that depend on
            // the model's program name and channel setup, then recompute the icon.
            if (e.PropertiesName[0] == "SelectedValue")
            {
                this.RaisePropertyChanged(() => this.IsFeatureDisplayedInUI);
                this.RaisePropertyChanged(() => this.DisplayOperatingCurrentWarningMessage);
                this.RaisePropertyChanged(() => this.OperatingCurrentGroup1NameInMultipleChannelMode);
                this.RaisePropertyChanged(() => this.OperatingCurrentGroup2NameInMultipleChannelMode);
                this.RaisePropertyChanged(() => this.IsOperatingCurrentSupportsSingleInstance);
                this.GetFeatureState(this.objfeatureOperatingCurrent);
            }
        }

        /// <summary>
        /// Sends the integer value under "OperatingCurrent" to ten features of the same box,
        /// addressed as the GUID followed by the view-model name, for example
        /// "&lt;guid&gt;TuningFactorVM". It is called only for values within the relevant
        /// parameter's bounds.
        /// </summary>
        private void UpdatedOperatingCurrentValueChangesToAllDependentViewModel(int value)
        {
            //// Need to raise property changed notification for the dependency viewmodels
            var msgToFor_OC = new string[] { "OperatingCurrent" };
            var msgToAstroDimVM = new string[] { this.guid + "AstroDimVM" };
            var msgToCorridorFunctionalityVM = new string[] { this.guid + "CorridorFunctionalityVM" };
            var msgToEmergencyModeVM = new string[] { this.guid + "EmergencyModeVM" };
            var msgToPresenceDetectionVM = new string[] { this.guid + "PresenceDetectionVM" };
            var msgToStepDim3DIMVM = new string[] { this.guid + "StepDim3DIMVM" };
            var msgToStepDim4DimVM = new string[] { this.guid + "StepDim4DimVM" };
            var msgToThermalProtVM = new string[] { this.guid + "ThermalProtectionVM" };
            var msgToTouchDimVM = new string[] { this.guid + "TouchDimVM" };
            var msgToDaliSettingsVM = new string[] { this.guid + "DaliSettingsVM" };
            var msgToTuningFactorVM = new string[] { this.guid + "TuningFactorVM" };

            //// Need to raise for all featuers dependent on property OperatingCurrent
            this.duplexCommunicator.OnChanged(value, this.MsgDetails(this.FeatureName, msgToFor_OC, msgToAstroDimVM));
            this.duplexCommunicator.OnChanged(value, this.MsgDetails(this.FeatureName, msgToFor_OC, msgToCorridorFunctionalityVM));
            this.duplexCommunicator.OnChanged(value, this.MsgDetails(this.FeatureName, msgToFor_OC, msgToEmergencyModeVM));
            this.duplexCommunicator.OnChanged(value, this.MsgDetails(this.FeatureName, msgToFor_OC, msgToPresenceDetectionVM));
            this.duplexCommunicator.OnChanged(value, this.MsgDetails(this.FeatureName, msgToFor_OC, msgToStepDim3DIMVM));
            this.duplexCommunicator.OnChanged(value, this.MsgDetails(this.FeatureName, msgToFor_OC, msgToStepDim4DimVM));
            this.duplexCommunicator.OnChanged(value, this.MsgDetails(this.FeatureName, msgToFor_OC, msgToThermalProtVM));
            this.duplexCommunicator.OnChanged(value, this.MsgDetails(this.FeatureName, msgToFor_OC, msgToTouchDimVM));
            this.duplexCommunicator.OnChanged(value, this.MsgDetails(this.FeatureName, msgToFor_OC, msgToDaliSettingsVM));
            // TuningFactorVM is the tenth recipient; it is the one missing from the LedSet2Mode
            // setter's list.
            this.duplexCommunicator.OnChanged(value, this.MsgDetails(this.FeatureName, msgToFor_OC, msgToTuningFactorVM));
        }
        #endregion Public Members
    }
}
