using Syrovio.Tuner4TRONIC.Common;
using Syrovio.Tuner4TRONIC.DataModel;
using Syrovio.Tuner4TRONIC.Resources;
using Syrovio.Tuner4TRONIC.Resources.Properties;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Syrovio.Tuner4TRONIC.VM.FeaturesTabVM
{
    /// <summary>
    /// Defines the <see cref="EmergencyModeMasterVM" />, which groups the emergency mode view models of all instances.
    /// </summary>
    public class EmergencyModeMasterVM : BaseFeatureVM
    {
        private bool selected;
        private bool available;
        private bool isChecked;
        private FeatureEmergencyModeForMultipleInstance objEmergencyModeForMultipleInstance;
        private Guid guid;
        private DuplexCommunicator duplexCommunicator;
        private DuplexCommunicator duplexCommunicatortoBroadcast;
        private List<EmergencyModeVM> listOfSupportedEmergencyModeInstances;

        /// <summary>
        /// Initializes a new instance of the <see cref="EmergencyModeMasterVM"/> class.
        /// </summary>
        /// <param name="featureEmergencyModeForMultipleInstance">The featureEmergencyModeForMultipleInstance<see cref="FeatureEmergencyModeForMultipleInstance"/></param>
        /// <param name="guid">The guid<see cref="Guid"/></param>
        public EmergencyModeMasterVM(FeatureEmergencyModeForMultipleInstance featureEmergencyModeForMultipleInstance, Guid guid)
        {
            // Without a data model the view model stays unavailable, and every other field stays
            // null. Members that read them without checks, such as Selected's setter, IsChecked's
            // setter and BindDataModelToUI, would throw.
            if (featureEmergencyModeForMultipleInstance == null)
            {
                available = false;
                return;
            }

            available = true;
            objEmergencyModeForMultipleInstance = featureEmergencyModeForMultipleInstance;
            // Instances must exist before BindDataModelToUI, so that binding reaches each of them.
            CreateEmergencyModeInstances(featureEmergencyModeForMultipleInstance, guid, null);
            BindDataModelToUI();
            duplexCommunicator = new DuplexCommunicator(guid, "EmergencyModeVM");
            duplexCommunicatortoBroadcast = new DuplexCommunicator(guid, string.Empty);
            // Removing before adding keeps the handler attached only once.
            duplexCommunicator.NotifyChanged -= DuplexCommunicator_NotifyChanged;
            duplexCommunicator.NotifyChanged += DuplexCommunicator_NotifyChanged;
            this.guid = guid;
            RaisePropertyChanged(() => Selected);
            RaisePropertyChanged(() => CheckBoxIcon);
            // This sets the initial state icon from the data model just bound.
            GetFeatureState();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="EmergencyModeMasterVM"/> class.
        /// </summary>
        /// <param name="featureEmergencyModeForMultipleInstance">The featureEmergencyModeForMultipleInstance<see cref="FeatureEmergencyModeForMultipleInstance"/></param>
        /// <param name="featureDaliSettingsForMultipleInstance">The featureDaliSettingsForMultipleInstance<see cref="FeatureDaliSettingsForMultipleInstance"/></param>
        /// <param name="guid">The guid<see cref="Guid"/></param>
        public EmergencyModeMasterVM(FeatureEmergencyModeForMultipleInstance featureEmergencyModeForMultipleInstance, FeatureDaliSettingsForMultipleInstance featureDaliSettingsForMultipleInstance, Guid guid)
        {
            if (featureEmergencyModeForMultipleInstance == null)
            {
                available = false;
                return;
            }

            available = true;
            objEmergencyModeForMultipleInstance = featureEmergencyModeForMultipleInstance;
            // Here the communicators are created before the instances are built, and before the
            // Selected setter below uses the broadcast communicator.
            duplexCommunicator = new DuplexCommunicator(guid, "EmergencyModeVM");
            duplexCommunicator.NotifyChanged -= DuplexCommunicator_NotifyChanged;
            duplexCommunicator.NotifyChanged += DuplexCommunicator_NotifyChanged;
            duplexCommunicatortoBroadcast = new DuplexCommunicator(guid, string.Empty);
            CreateEmergencyModeInstances(featureEmergencyModeForMultipleInstance, guid, featureDaliSettingsForMultipleInstance);
            BindDataModelToUI();
            this.guid = guid;
            // Programming set in the DALI settings selects this feature as well. Going through the
            // setter means the selection is also broadcast and pushed to every instance.
            if (featureDaliSettingsForMultipleInstance != null && featureDaliSettingsForMultipleInstance.Programming)
            {
                Selected = true;
            }

            RaisePropertyChanged(() => Selected);
            RaisePropertyChanged(() => CheckBoxIcon);
            GetFeatureState();
        }

        /// <summary>
        /// Gets or sets the emergency mode view models of all supported instances.
        /// </summary>
        public List<EmergencyModeVM> ListOfSupportedEmergencyModeInstances
        {
            get
            {
                return listOfSupportedEmergencyModeInstances;
            }
            set
            {
                listOfSupportedEmergencyModeInstances = value;
                RaisePropertyChanged(() => ListOfSupportedEmergencyModeInstances);
            }
        }

        /// <summary>
        /// Gets the emergency mode view model of the first instance.
        /// </summary>
        public EmergencyModeVM EmergencyModeVM
        {
            get
            {
                // This throws if the list is null or empty, as happens when the data model has no
                // instances.
                return ListOfSupportedEmergencyModeInstances[0];
            }
        }

        /// <summary>
        /// Gets a value indicating whether all instances have multiple channel mode enabled for the selected operating mode.
        /// </summary>
        public bool IsMultipleInstanceSupported
        {
            get
            {
                if (objEmergencyModeForMultipleInstance != null)
                {
                    // All() returns true for an empty instance list.
                    return objEmergencyModeForMultipleInstance.FeatureEmergencyModeValuesofAllInstance.All(x => x.IsMultipleChannelModeEnabledForSelectedOperatingMode);
                }

                return false;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the feature is selected for programming.
        /// </summary>
        public override bool Selected
        {
            get
            {
                // Selection also depends on the current ECG being selected for programming. After
                // a write of true, the getter can still return false.
                return IsCurrentECGSelectedForProgramming && selected;
            }
            set
            {
                selected = value;
                objEmergencyModeForMultipleInstance.Programming = value;
                // Master and per-instance Programming flags are kept in step, so all channels stay
                // selected together.
                objEmergencyModeForMultipleInstance.FeatureEmergencyModeValuesofAllInstance.ForEach(x => x.Programming = value);
                // Broadcasting is skipped while busy.
                if (!IsBusy)
                {
                    // The message carries the property name, the sub-device programming name, the
                    // feature name and the new value. Other open views of the same guid use these
                    // to match and apply the change.
                    string[] messageValues = new string[] { "Selected", objEmergencyModeForMultipleInstance.SubDevicePgmName, "EmergencyModeVM", value.ToString() };
                    string[] guids = new string[] { guid.ToString() };
                    duplexCommunicatortoBroadcast.OnChanged(selected, MsgToBroadcast(messageValues, guids));
                }

                if (ListOfSupportedEmergencyModeInstances != null)
                {
                    // Instances refresh after the Programming flags change, so they read the new
                    // state.
                    ListOfSupportedEmergencyModeInstances.ForEach(x => x.GetLatest());
                }

                RaisePropertyChanged(() => Selected);
                RaisePropertyChanged(() => CheckBoxIcon);
                GetLatest();
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the feature is available.
        /// </summary>
        public override bool Available
        {
            get
            {
                return available;
            }
            set
            {
                available = value;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the feature is enabled.
        /// </summary>
        public override bool Enabled
        {
            get
            {
                return objEmergencyModeForMultipleInstance != null && objEmergencyModeForMultipleInstance.Programming && IsCurrentECGSelectedForProgramming;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the feature is checked.
        /// </summary>
        public override bool IsChecked
        {
            get
            {
                return isChecked;
            }
            set
            {
                isChecked = value;
                // Checking the master checks every channel. This throws if the instance list is
                // null.
                ListOfSupportedEmergencyModeInstances.ForEach(x => x.IsChecked = value);
                RaisePropertyChanged(() => IsChecked);
            }
        }

        /// <summary>
        /// Gets the feature name.
        /// </summary>
        public override string FeatureName
        {
            get
            {
                return "EmergencyModeVM";
            }
        }

        /// <summary>
        /// Gets the title.
        /// </summary>
        public override string Title
        {
            get
            {
                return Resources.Properties.Resources.IDS_Emergency;
            }
        }

        /// <summary>
        /// The BindDataModelToUI
        /// </summary>
        public override void BindDataModelToUI()
        {
            // This takes selection from the data model directly, not through the setter, so
            // nothing is broadcast.
            selected = objEmergencyModeForMultipleInstance.Programming;
            if (ListOfSupportedEmergencyModeInstances != null)
            {
                ListOfSupportedEmergencyModeInstances.ForEach(x => x.BindDataModelToUI());
            }
        }

        /// <summary>
        /// Represents an action to get the latest data.
        /// </summary>
        public override void GetLatest()
        {
            RaisePropertyChanged(() => Enabled);
            GetFeatureState();
        }

        /// <summary>
        /// Refresh the emergency mode UI.
        /// </summary>
        internal override void RefreshUI()
        {
            RaisePropertyChanged(() => IsMultipleInstanceSupported);
            RaisePropertyChanged(() => Enabled);
            // The first instance is re-announced, since bindings to EmergencyModeVM may now see
            // changed data.
            RaisePropertyChanged(() => this.EmergencyModeVM);
            if (ListOfSupportedEmergencyModeInstances != null)
            {
                ListOfSupportedEmergencyModeInstances.ForEach(x => x.RefreshUI());
            }

            GetFeatureState();
        }

        /// <summary>
        /// Reset all instances to their default values.
        /// </summary>
        /// <returns>The <see cref="bool"/></returns>
        internal sealed override bool ResettoDefaultValue()
        {
            if (ListOfSupportedEmergencyModeInstances != null)
            {
                foreach (EmergencyModeVM emergencyModeVM in ListOfSupportedEmergencyModeInstances)
                {
                    emergencyModeVM.ResettoDefaultValue();
                }
            }

            // This always reports success. Results from individual instances are not collected.
            return true;
        }

        /// <summary>
        /// Gets a value indicating whether any instance can be reset.
        /// </summary>
        /// <returns>The <see cref="bool"/></returns>
        internal override bool CanShowResetWarning()
        {
            if (objEmergencyModeForMultipleInstance != null && objEmergencyModeForMultipleInstance.FeatureEmergencyModeValuesofAllInstance != null)
            {
                return objEmergencyModeForMultipleInstance.FeatureEmergencyModeValuesofAllInstance.Any(x => x.CanResetToDefault());
            }

            return false;
        }

        /// <summary>
        /// Create a view model for every emergency mode instance.
        /// </summary>
        /// <param name="featureEmergencyModeForMultipleInstance">The featureEmergencyModeForMultipleInstance<see cref="FeatureEmergencyModeForMultipleInstance"/></param>
        /// <param name="guid">The guid<see cref="Guid"/></param>
        /// <param name="featureDaliSettingsForMultipleInstance">The featureDaliSettingsForMultipleInstance<see cref="FeatureDaliSettingsForMultipleInstance"/></param>
        private void CreateEmergencyModeInstances(FeatureEmergencyModeForMultipleInstance featureEmergencyModeForMultipleInstance, Guid guid, FeatureDaliSettingsForMultipleInstance featureDaliSettingsForMultipleInstance = null)
        {
            if (featureEmergencyModeForMultipleInstance != null && featureEmergencyModeForMultipleInstance.FeatureEmergencyModeValuesofAllInstance != null)
            {
                for (int index = 0; index < featureEmergencyModeForMultipleInstance.FeatureEmergencyModeValuesofAllInstance.Count; index++)
                {
                    EmergencyModeVM emergencyModeVM = null;
                    if (featureDaliSettingsForMultipleInstance != null)
                    {
                        // A DALI entry is used only when one exists at the same index.
                        if (featureDaliSettingsForMultipleInstance.FeatureDaliSettingsValuesofAllInstance.Count() > index && featureDaliSettingsForMultipleInstance.FeatureDaliSettingsValuesofAllInstance[index] != null)
                        {
                            emergencyModeVM = new EmergencyModeVM(featureEmergencyModeForMultipleInstance.FeatureEmergencyModeValuesofAllInstance[index], featureDaliSettingsForMultipleInstance.FeatureDaliSettingsValuesofAllInstance[index], guid);
                        }
                        else
                        {
                            // When no DALI entry exists at this index, the view model is built
                            // from the instance at this index alone.
                            emergencyModeVM = new EmergencyModeVM(featureEmergencyModeForMultipleInstance.FeatureEmergencyModeValuesofAllInstance[index], guid);
                        }
                    }
                    else
                    {
                        emergencyModeVM = new EmergencyModeVM(featureEmergencyModeForMultipleInstance.FeatureEmergencyModeValuesofAllInstance[index], guid);
                    }

                    if (ListOfSupportedEmergencyModeInstances == null)
                    {
                        ListOfSupportedEmergencyModeInstances = new List<EmergencyModeVM>();
                    }

                    ListOfSupportedEmergencyModeInstances.Add(emergencyModeVM);
                    // Removing before adding keeps the handler attached only once per instance.
                    emergencyModeVM.GetFeatureResult -= EmergencyModeVM_GetFeatureResult;
                    emergencyModeVM.GetFeatureResult += EmergencyModeVM_GetFeatureResult;
                }
            }
        }

        /// <summary>
        /// Update the feature state when an instance reports a result.
        /// </summary>
        private void EmergencyModeVM_GetFeatureResult()
        {
            GetFeatureState();
        }

        /// <summary>
        /// Set the feature state icon based on the state of all instances.
        /// </summary>
        private void GetFeatureState()
        {
            List<AlertStatus> alertStatuses = new List<AlertStatus>();
            if (objEmergencyModeForMultipleInstance != null)
            {
                // With no programming, or no ECG selected, no icon is shown, and the status list
                // stays empty.
                if (!objEmergencyModeForMultipleInstance.Programming || !IsCurrentECGSelectedForProgramming)
                {
                    FeatureStateIcon = string.Empty;
                }
                else if (objEmergencyModeForMultipleInstance.FeatureEmergencyModeValuesofAllInstance != null)
                {
                    foreach (FeatureEmergencyMode featureEmergencyMode in objEmergencyModeForMultipleInstance.FeatureEmergencyModeValuesofAllInstance)
                    {
                        // Without multi-channel support, only the first view model is asked, once,
                        // about the first instance. The break ends the loop.
                        if (!IsMultipleInstanceSupported)
                        {
                            alertStatuses.Add(ListOfSupportedEmergencyModeInstances[0].GetFeatureState(featureEmergencyMode));
                            break;
                        }

                        // With multi-channel support, every view model is checked against every
                        // instance. Example: 2 instances give 4 statuses.
                        alertStatuses.AddRange(ListOfSupportedEmergencyModeInstances.Select(x => x.GetFeatureState(featureEmergencyMode)).ToList());
                    }
                }
            }

            // Error outranks Warning, and Warning outranks Success and None. The first match
            // decides the icon.
            if (alertStatuses.Any(x => x == AlertStatus.Error))
            {
                FeatureStateIcon = ResourceHandler.GetCommonImagePath("Action_Error_48x48.png");
                return;
            }

            if (alertStatuses.Any(x => x == AlertStatus.Warning))
            {
                FeatureStateIcon = ResourceHandler.GetCommonImagePath("Action_Warning_48x48.png");
                return;
            }

            // If the list is empty, no branch runs and the previous icon is kept.
            if (alertStatuses.Any(x => x == AlertStatus.Info))
            {
                FeatureStateIcon = string.Empty;
                return;
            }

            if (alertStatuses.Any(x => x == AlertStatus.None))
            {
                FeatureStateIcon = string.Empty;
            }
        }

        /// <summary>
        /// Forward the notification to all instances and update the checked state.
        /// </summary>
        /// <param name="sender">The sender<see cref="object"/></param>
        /// <param name="e">The e<see cref="FeatureEventArgs"/></param>
        private void DuplexCommunicator_NotifyChanged(object sender, FeatureEventArgs e)
        {
            if (ListOfSupportedEmergencyModeInstances != null)
            {
                // Instances apply the change first, so the master checked state can be read back
                // from them afterwards.
                ListOfSupportedEmergencyModeInstances.ForEach(x => x.DuplexCommunicator_NotifyChanged(sender, e));
                // The master takes its checked state from the first instance alone. With no
                // instances, FirstOrDefault gives false.
                isChecked = ListOfSupportedEmergencyModeInstances.Select(x => x.IsChecked).FirstOrDefault();
                RaisePropertyChanged(() => IsChecked);
            }
        }
    }
}
