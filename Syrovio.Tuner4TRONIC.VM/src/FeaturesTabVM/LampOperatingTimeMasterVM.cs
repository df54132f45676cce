/*
 * Wraps a multi-instance lamp-operating-time data model in a view model that the feature tab can
 * select, reset and show with a status icon. The constructor builds one LampOperatingTimeVM per
 * instance value and subscribes to each child's GetFeatureResult event. It then copies the model's
 * Programming flag into the selected state, opens two DuplexCommunicator channels and computes the
 * icon. Setting Selected writes Programming to the model and to every instance value, broadcasts
 * the change unless busy, and then refreshes every child. Each child's GetFeatureResult recomputes
 * the icon from all children's AlertStatus values. A null model leaves the object unavailable,
 * with no children and no communicators.
 */
using Syrovio.Tuner4TRONIC.Resources;
using System;
using System.Collections.Generic;
using System.Linq;
using Syrovio.Tuner4TRONIC.DataModel;
using Syrovio.Tuner4TRONIC.Common;
using Syrovio.Tuner4TRONIC.Resources.Properties;

namespace Syrovio.Tuner4TRONIC.VM.FeaturesTabVM
{
    public class LampOperatingTimeMasterVM : BaseFeatureVM
    {
        #region "Private Variables"
        /// <summary>
        /// Holds the user's choice only; the public Selected getter also requires
        /// IsCurrentECGSelectedForProgramming. BindDataModelToUI loads it from the model's
        /// Programming flag.
        /// </summary>
        private bool selected;
        private bool available;
        /// <summary>
        /// Stays null when the constructor receives null; Selected's setter and BindDataModelToUI
        /// read it without a null check, so they require a non-null model.
        /// </summary>
        private FeatureLampOperatingTimeMultipleInstance objFeatureLampOperatingTimeMultipleInstance = null;
        private Guid guid;
        private DuplexCommunicator duplexCommunicator;
        /// <summary>
        /// Created with an empty name and used only by the Selected setter to send the selection
        /// change to other instances under this guid.
        /// </summary>
        private DuplexCommunicator duplexCommunicatortoBroadcast;
        /// <summary>
        /// Created lazily by the first Add; it stays null when the model's value list is null or
        /// empty.
        /// </summary>
        private List<LampOperatingTimeVM> listOfLampOperatingTimeInstances = null;

        #endregion

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="featureLampOperatingTimeMultipleInstance"></param>
        /// <param name="guid"></param>
        public LampOperatingTimeMasterVM(FeatureLampOperatingTimeMultipleInstance featureLampOperatingTimeMultipleInstance, Guid guid)
        {
            // Early return: guid, both communicators and the child list are never set, so only the
            // null-guarded members are usable afterwards.
            if (featureLampOperatingTimeMultipleInstance == null)
            {
                available = false;
                return;
            }

            available = true;

            this.objFeatureLampOperatingTimeMultipleInstance = featureLampOperatingTimeMultipleInstance;
            // Children must exist before BindDataModelToUI runs; otherwise that method skips them
            // and they would not be bound.
            CreateLampOperatingTimeInstances(featureLampOperatingTimeMultipleInstance, guid);

            BindDataModelToUI();

            duplexCommunicator = new DuplexCommunicator(guid, "LampOperatingTimeVM");
            duplexCommunicatortoBroadcast = new DuplexCommunicator(guid, string.Empty);
            this.guid = guid;

            RaisePropertyChanged(() => Selected);
            RaisePropertyChanged(() => CheckBoxIcon);
            // Runs after the children are built because the icon is computed from their
            // GetFeatureState results.
            GetFeatureState();
        }

        #region "Public Members"

        public List<LampOperatingTimeVM> ListOfLampOperatingTimeInstances
        {
            get { return listOfLampOperatingTimeInstances; }
            set
            {
                listOfLampOperatingTimeInstances = value;
                RaisePropertyChanged(() => listOfLampOperatingTimeInstances);
            }
        }

        public LampOperatingTimeVM LampOperatingTimeVM
        {
            // Requires at least one child; a null or empty list makes this getter throw.
            get { return this.ListOfLampOperatingTimeInstances[0]; }
        }

        /// <summary>
        /// Gets a value indicating whether [Multiple instance Supported]
        /// </summary>
        /// <value><c>true</c> if [Multiple instance Supported]; otherwise, <c>false</c>.</value>
        public bool IsMultipleInstanceSupported
        {
            get
            {
                // All returns true for an empty list, so a model with no instance values counts as
                // multi-instance supported.
                if (objFeatureLampOperatingTimeMultipleInstance != null)
                    return objFeatureLampOperatingTimeMultipleInstance.FeatureLampOperatingTimeValuesofAllInstance.All(x => x.IsMultipleChannelModeEnabledForSelectedOperatingMode == true);
                return false;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [selected].
        /// </summary>
        /// <value><c>true</c> if [selected]; otherwise, <c>false</c>.</value>
        public override bool Selected
        {
            // Example: with selected true but IsCurrentECGSelectedForProgramming false, this
            // returns false and the checkbox shows unselected.
            get { return IsCurrentECGSelectedForProgramming == true && selected; }
            set
            {
                selected = value;

                // The flag goes to the container and to each instance value, so every sub-device's
                // Programming matches the checkbox.
                objFeatureLampOperatingTimeMultipleInstance.Programming = value;
                objFeatureLampOperatingTimeMultipleInstance.FeatureLampOperatingTimeValuesofAllInstance.ForEach(x => x.Programming = value);

                // While IsBusy is set, no broadcast is sent; the model, the children and the
                // notifications below are still updated.
                if (!IsBusy)
                {
                    //Synchronize the state of this single instance VM to all other instance 
                    //of this fearture
                    string[] msgData = { "Selected", objFeatureLampOperatingTimeMultipleInstance.SubDevicePgmName, "LampOperatingTimeVM", value.ToString() };
                    String[] guidAddresses = { guid.ToString() };
                    duplexCommunicatortoBroadcast.OnChanged(selected, MsgToBroadcast(msgData, guidAddresses));
                }

                // Children refresh first so that GetLatest below recomputes the icon from their
                // updated state.
                ListOfLampOperatingTimeInstances.ForEach(x => x.GetLatest());
                RaisePropertyChanged(() => Selected);
                RaisePropertyChanged(() => CheckBoxIcon);

                GetLatest();
            }
        }

        public override bool Available
        {
            get { return available; }
            set { available = value; }
        }

        public override bool Enabled
        {
            // Enabled requires all three: a model, its Programming flag and the current ECG being
            // selected for programming.
            get { return (objFeatureLampOperatingTimeMultipleInstance != null && objFeatureLampOperatingTimeMultipleInstance.Programming && IsCurrentECGSelectedForProgramming == true); }
        }

        /// <summary>
        /// Gets the name of the feature.
        /// </summary>
        /// <value>The name of the feature.</value>
        public override string FeatureName
        {
            get
            {
                return "LampOperatingTimeVM";
            }
        }

        public override string Title
        {
            get
            {
                return Resources.Properties.Resources.IDS_LampOperatingTime;
            }
        }

        /// <summary>
        /// IsFeatureSelectable
        /// </summary>
        public override bool IsFeatureSelectable
        {
            get
            {
                // Selectable when there is no model or when the model does not lock programming.
                if (objFeatureLampOperatingTimeMultipleInstance == null || objFeatureLampOperatingTimeMultipleInstance.LockProgramming == false)
                    return true;

                return false;
            }
        }

        /// <summary>
        /// Connects the UI from data model.
        /// </summary>
        public override void BindDataModelToUI()
        {
            // Writes the field directly rather than through Selected, so binding neither
            // broadcasts nor writes Programming back to the model.
            selected = objFeatureLampOperatingTimeMultipleInstance.Programming;
            if (ListOfLampOperatingTimeInstances != null)
                ListOfLampOperatingTimeInstances.ForEach(x => { x.BindDataModelToUI(); });

        }


        public override void GetLatest()
        {
            RaisePropertyChanged(() => Enabled);
            GetFeatureState();
        }

        internal override void RefreshUI()
        {
            RaisePropertyChanged(() => IsMultipleInstanceSupported);
            RaisePropertyChanged(() => Enabled);
            RaisePropertyChanged(() => LampOperatingTimeVM);

            if (ListOfLampOperatingTimeInstances != null)
                ListOfLampOperatingTimeInstances.ForEach(x => { x.RefreshUI(); });

            GetFeatureState();
        }

        #endregion

        #region Reset To Default
        /// <summary>
        /// Each child's reset result is ignored, so this reports true even when the list is null.
        /// </summary>
        internal override sealed bool ResettoDefaultValue()
        {

            if (ListOfLampOperatingTimeInstances != null)
            {
                foreach (LampOperatingTimeVM lampOperatingTimeSubDeviceVM in ListOfLampOperatingTimeInstances)
                {
                    lampOperatingTimeSubDeviceVM.ResettoDefaultValue();
                }
            }
            return true;
        }

        internal override bool CanShowResetWarning()
        {
            if (objFeatureLampOperatingTimeMultipleInstance != null && objFeatureLampOperatingTimeMultipleInstance.FeatureLampOperatingTimeValuesofAllInstance != null)
            {
                // The warning is shown if at least one instance value has something to reset.
                return objFeatureLampOperatingTimeMultipleInstance.FeatureLampOperatingTimeValuesofAllInstance.Any(x => x.CanResetToDefault());
            }
            return false;
        }
        #endregion

        #region Private Method
        private void CreateLampOperatingTimeInstances(FeatureLampOperatingTimeMultipleInstance featureLampOperatingTimeMultipleInstance, Guid guid)
        {
            if (featureLampOperatingTimeMultipleInstance != null && featureLampOperatingTimeMultipleInstance.FeatureLampOperatingTimeValuesofAllInstance != null)
            {
                for (int count = 0; count < featureLampOperatingTimeMultipleInstance.FeatureLampOperatingTimeValuesofAllInstance.Count; count++)
                {
                    LampOperatingTimeVM objLampOperatingTimeVM = new LampOperatingTimeVM(featureLampOperatingTimeMultipleInstance.FeatureLampOperatingTimeValuesofAllInstance[count], guid);

                    // Only the first child keeps its DuplexCommunicator; every later child has it
                    // set to null.
                    if (count > 0)
                    {
                        objLampOperatingTimeVM.DuplexCommunicator = null;
                    }

                    if (ListOfLampOperatingTimeInstances == null)
                        ListOfLampOperatingTimeInstances = new List<LampOperatingTimeVM>();

                    ListOfLampOperatingTimeInstances.Add(objLampOperatingTimeVM);

                    // Removing before adding keeps at most one subscription per child.
                    objLampOperatingTimeVM.GetFeatureResult -= LampOperatingTimeVM_GetFeatureResult;
                    objLampOperatingTimeVM.GetFeatureResult += LampOperatingTimeVM_GetFeatureResult;
                }

            }
        }

        private void LampOperatingTimeVM_GetFeatureResult()
        {
            GetFeatureState();
        }


        private void GetFeatureState()
        {
            List<AlertStatus> featureStateAlert = new List<AlertStatus>();

            if (objFeatureLampOperatingTimeMultipleInstance != null)
            {
                // When programming is off or the ECG is not selected, the icon is cleared and the
                // alert list stays empty, so the chain below leaves it cleared.
                if (objFeatureLampOperatingTimeMultipleInstance.Programming == false || IsCurrentECGSelectedForProgramming == false)
                    FeatureStateIcon = string.Empty;
                else
                {
                    if (objFeatureLampOperatingTimeMultipleInstance.FeatureLampOperatingTimeValuesofAllInstance != null)
                    {
                        foreach (var lampOPeratingTime in objFeatureLampOperatingTimeMultipleInstance.FeatureLampOperatingTimeValuesofAllInstance)
                        {
                            // In single-instance mode only the first child evaluates the first
                            // value and the loop stops. Otherwise every child evaluates every
                            // value, so 2 values give 2 × 2 = 4 statuses.
                            if (IsMultipleInstanceSupported == false)
                            {
                                featureStateAlert.Add(ListOfLampOperatingTimeInstances[0].GetFeatureState(lampOPeratingTime));
                                break;
                            }
                            else
                                featureStateAlert.AddRange(ListOfLampOperatingTimeInstances.Select(x => x.GetFeatureState(lampOPeratingTime)).ToList());

                        }
                    }
                }

            }
            // Priority is Error, then Warning; Info and None both clear the icon. An empty list
            // leaves the icon unchanged, which is the case when the model is null.
            if (featureStateAlert.Any(x => x == AlertStatus.Error))
                FeatureStateIcon = ResourceHandler.GetCommonImagePath("Action_Error_48x48.png");
            else if (featureStateAlert.Any(x => x == AlertStatus.Warning))
                FeatureStateIcon = ResourceHandler.GetCommonImagePath("Action_Warning_48x48.png");
            else if (featureStateAlert.Any(x => x == AlertStatus.Info))
                FeatureStateIcon = string.Empty;
            else if (featureStateAlert.Any(x => x == AlertStatus.None))
                FeatureStateIcon = string.Empty;
        }

        #endregion
    }
}
