/*
 * Exposes soft switch-off settings to the UI, backed by either a FeatureOperatingCurrent or a
 * FeatureGeneralFeaturesModule model; every member that branches on the models checks the
 * operating-current one first. Binding copies the model's switch-off time and enable flag, and for
 * the general-features model also the allowed flag, into fields, picks the matching entry of a
 * lazily built time list, and refreshes group box alert states and the feature state icon.
 * Property setters write user edits back into the model and recompute the same states. Two
 * DuplexCommunicator instances under this guid send the Selected and IsChecked changes out, mirror
 * IsChecked changes in, and react to "SelectedValue" messages by asking the model again whether
 * soft switch-off is allowed. A null or unsupported model leaves the instance unavailable and
 * without communicators.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Syrovio.Tuner4TRONIC.DataModel;
using Syrovio.Tuner4TRONIC.Resources.Properties;
using Syrovio.Tuner4TRONIC.Common;
using Syrovio.Tuner4TRONIC.Resources;

namespace Syrovio.Tuner4TRONIC.VM.FeaturesTabVM
{
    /// <summary>
    /// Overrides BaseFeatureVM members for availability, enablement, selection, reset and refresh,
    /// and keeps most UI state in fields that the bind methods and setters fill.
    /// </summary>
    public sealed class OptionsVM : BaseFeatureVM
    {
        #region Variables

        /// <summary>
        /// Starts true. Only the constructors set it to false, for a null or unsupported model.
        /// </summary>
        private bool avaliable = true;

        /// <summary>
        /// Raw selection flag. The Selected getter also requires
        /// IsCurrentECGSelectedForProgramming.
        /// </summary>
        private bool selected;
        /// <summary>
        /// Used as the receiver id in outgoing messages and as the id for both communicators.
        /// </summary>
        private Guid guid;
        FeatureOperatingCurrent featureOperatingCurrent;
        private FeatureGeneralFeaturesModule featureGeneralFeaturesModule;
        private DuplexCommunicator duplexCommunicator;
        /// <summary>
        /// Built on first read of SoftSwitchOffList and reused afterwards, so later changes to the
        /// model's Min/Max values are not reflected.
        /// </summary>
        private List<KeyValuePair<int, string>> softSwitchOffList;

        /// <summary>
        /// A default pair (Key 0, Value null) stands for "no matching entry". List.Find returns it
        /// when no key matches, and the code tests Value for null.
        /// </summary>
        private KeyValuePair<int, string> selectedSoftSwitchOff;

        private bool isChecked;
        private DuplexCommunicator duplexCommunicatortoBroadcast;
        /// <summary>
        /// Cached result of the model's allowed check. IsSoftSwitchOffAllowed combines it with
        /// Enabled for the general-features model.
        /// </summary>
        private bool isSoftSwitchOffAllowed;
        /// <summary>
        /// Both group box state objects are replaced by GetGroupState results on bind and edit, and
        /// their getters can clear them in place.
        /// </summary>
        private CustomGroupBoxDM softSwitchOffGroupBoxStatus = new CustomGroupBoxDM();
        private CustomGroupBoxDM softSwitchOffAllowedGroupBoxStatus = new CustomGroupBoxDM();
        /// <summary>
        /// Starts true, so if the first bind of an operating-current model finds no matching list
        /// entry, the flag stays true.
        /// </summary>
        private bool softSwitchOffEnabled = true;

        #endregion

        #region Constructors |-----------------------------------------------------------------------

        /// <summary>
        /// Both model fields stay null here, so Enabled returns true, Available keeps its default
        /// of true, SoftSwitchOffList stays null, and the model-dependent setters only raise
        /// notifications.
        /// </summary>
        public OptionsVM(Guid guid)
        {
            this.guid = guid;
        }
        public OptionsVM(FeatureOperatingCurrent featureOperatingCurrentModel, Guid guid)
        {
            this.guid = guid;
            // A default model is created first, so this field is never null after this
            // constructor, even when null is passed in. The VM is then marked unavailable, and
            // the members that check this field see a model.
            featureOperatingCurrent = new FeatureOperatingCurrent();
            if (featureOperatingCurrentModel == null)
            {
                Available = false;
            }
            if (featureOperatingCurrentModel != null)
            {
                featureOperatingCurrent = featureOperatingCurrentModel;
                // On an unsupported model, the constructor returns before binding or creating
                // communicators. The model is still stored, so the getters keep reading its
                // Programming flag.
                if (!featureOperatingCurrent.SoftSwitchOffSupported)
                {
                    Available = false;
                    return;
                }
                // Binding runs before the communicators exist. The path it takes, including the
                // SoftSwitchOffEnabled setter, reads and writes only the model and local fields.
                BindDataModelToUI();
                RaisePropertyChanged(() => this.CheckBoxIcon);

                // Created with an empty name. Its handler acts only on messages whose first
                // property name is "SelectedValue".
                this.duplexCommunicatortoBroadcast = new DuplexCommunicator(this.guid, string.Empty);
                // Removing the handler before adding it leaves exactly one subscription of this
                // handler on the communicator.
                this.duplexCommunicatortoBroadcast.NotifyChanged -= new FeatureNotification(duplexCommunicatortoBroadcast_NotifyChanged);
                this.duplexCommunicatortoBroadcast.NotifyChanged += new FeatureNotification(duplexCommunicatortoBroadcast_NotifyChanged);

                // Named "OptionsVM", the declaring type of this constructor. It sends the Selected
                // and IsChecked messages, and its handler mirrors IsChecked messages from
                // OperatingCurrentVM, OperatingModeVM and DimToDarkVM.
                this.duplexCommunicator = new DuplexCommunicator(this.guid, MethodBase.GetCurrentMethod().DeclaringType.Name);
                this.duplexCommunicator.NotifyChanged -= new FeatureNotification(duplexCommunicator_NotifyChanged);
                this.duplexCommunicator.NotifyChanged += new FeatureNotification(duplexCommunicator_NotifyChanged);

                GetFeatureState(featureOperatingCurrent);
            }
        }
        public OptionsVM(FeatureGeneralFeaturesModule featureGeneralFeaturesModule, Guid guid)
        {
            // On a null model, the constructor returns before guid is assigned, so guid stays
            // Guid.Empty. Both model fields stay null, unlike the other constructor, which always
            // leaves a default operating-current model.
            if (featureGeneralFeaturesModule == null)
            {
                Available = false;
                return;
            }
            Available = true;
            this.guid = guid;
            this.featureGeneralFeaturesModule = featureGeneralFeaturesModule;
            BindDataModelToUI();          
            RaisePropertyChanged(() => this.CheckBoxIcon);
                       
            // Same subscription order as the operating-current constructor: binding first, then
            // the broadcast and named communicators, then the feature state.
            this.duplexCommunicatortoBroadcast = new DuplexCommunicator(this.guid, string.Empty);
            this.duplexCommunicatortoBroadcast.NotifyChanged -= new FeatureNotification(duplexCommunicatortoBroadcast_NotifyChanged);
            this.duplexCommunicatortoBroadcast.NotifyChanged += new FeatureNotification(duplexCommunicatortoBroadcast_NotifyChanged);

            this.duplexCommunicator = new DuplexCommunicator(this.guid, MethodBase.GetCurrentMethod().DeclaringType.Name);
            this.duplexCommunicator.NotifyChanged -= new FeatureNotification(duplexCommunicator_NotifyChanged);
            this.duplexCommunicator.NotifyChanged += new FeatureNotification(duplexCommunicator_NotifyChanged);

            GetFeatureState(featureGeneralFeaturesModule);
        }

        #endregion

        #region Public properties |--------------------------------------------------------------------

        public override bool Available { get { return avaliable; } set { avaliable = value; } }

        public PropertyStates OptionsForeGround
        {
            get
            {
                // Gray when the bound model is not in programming or the current ECG is not
                // selected; black when neither model is set. The operators group as
                // (general-features test) || (operating-current test).
                if ((featureGeneralFeaturesModule != null)
                   && ((!featureGeneralFeaturesModule.Programming) || (!IsCurrentECGSelectedForProgramming))
                   || ((featureOperatingCurrent != null) && ((!featureOperatingCurrent.Programming) || (!IsCurrentECGSelectedForProgramming))))
                {
                    return PropertyStates.Gray;
                }

                return PropertyStates.Black;
            }
        }
        public override bool Enabled
        {
            get
            {
                // The operating-current model takes precedence. When neither model is set, for
                // example after the guid-only constructor, the feature counts as enabled.
                if (featureOperatingCurrent != null)
                {
                    return ((featureOperatingCurrent.Programming) && (IsCurrentECGSelectedForProgramming));
                }
                else if (featureGeneralFeaturesModule != null)
                {
                    return ((featureGeneralFeaturesModule.Programming) && (IsCurrentECGSelectedForProgramming));
                }
                else
                {
                    return true;
                }
            }
        }

        public bool IsSoftSwitchOffAllowed
        {
            get
            {
                // For the general-features model, the operating-mode check cached in
                // isSoftSwitchOffAllowed must also pass. For the operating-current model, only
                // Enabled decides.
                if (featureGeneralFeaturesModule != null)
                {
                    return isSoftSwitchOffAllowed && Enabled;
                }
                else
                {
                    return Enabled;
                }
                
            }
        }

        public bool IsEnableGroupBoxEnabled
        {
               get
               {
                   if (featureGeneralFeaturesModule != null)
                   {
                       // If the stored enable flag lies outside its Min..Max range, only
                       // IsSoftSwitchOffAllowed decides. For example, with Min 0, Max 1 and Value
                       // 5, the result is IsSoftSwitchOffAllowed.
                       if ((featureGeneralFeaturesModule.IsSoftSwitchOffEnabled.Value < featureGeneralFeaturesModule.IsSoftSwitchOffEnabled.MinValue) || (featureGeneralFeaturesModule.IsSoftSwitchOffEnabled.Value > featureGeneralFeaturesModule.IsSoftSwitchOffEnabled.MaxValue))
                       {
                           return IsSoftSwitchOffAllowed;
                       }

                       //if min=max=0 then disable
                       return ((featureGeneralFeaturesModule.IsSoftSwitchOffEnabled.MinValue != featureGeneralFeaturesModule.IsSoftSwitchOffEnabled.MaxValue) && IsSoftSwitchOffAllowed);
                   }
                   else
                   {
                       return Enabled;
                   }
               }
        }

        /// <summary>
        /// The time selector follows Enabled for the operating-current model. For the
        /// general-features model it follows IsEnableGroupBoxEnabled, so a Min==Max enable range
        /// also disables the time selector.
        /// </summary>
        public bool IsSoftSwitchOffTimeEnabled
        {
            get
            {
                if (featureOperatingCurrent!=null)
                {
                    return Enabled;
                }
                else if (featureGeneralFeaturesModule != null)
                {
                    return IsEnableGroupBoxEnabled;
                }
                else
                {
                    return Enabled;
                }
                
            }
        }

        public override bool Selected
        {
            get
            {
                // The stored flag counts only while the current ECG is selected for programming.
                return ((IsCurrentECGSelectedForProgramming) && (selected));
            }
            set
            {

                // The model's Programming flag and the local flag are set together. The message is
                // skipped while IsBusy, but the model and notifications still change.
                if (featureOperatingCurrent != null)
                {
                    featureOperatingCurrent.Programming = value;
                    selected = value;
                    if (!IsBusy)
                    {
                        // value.ToString() yields "True" or "False". The message names the
                        // feature, the model's PgmName and this class.
                        string[] features = new string[] { "Selected", featureOperatingCurrent.PgmName, MethodBase.GetCurrentMethod().DeclaringType.Name, value.ToString() };
                        string[] reciever = new string[] { guid.ToString() };
                        duplexCommunicator.OnChanged(selected, this.MsgDetails(this.FeatureName, features, reciever));
                    }
                }
                else if (featureGeneralFeaturesModule != null)
                {
                    featureGeneralFeaturesModule.Programming = value;
                    selected = value;
                    if (!IsBusy)
                    {
                        string[] features = new string[] { "Selected", featureGeneralFeaturesModule.PgmName, MethodBase.GetCurrentMethod().DeclaringType.Name, value.ToString() };
                        string[] reciever = new string[] { guid.ToString() };
                        duplexCommunicator.OnChanged(selected, this.MsgDetails(this.FeatureName, features, reciever));
                    }
                }

                RaisePropertyChanged(() => this.CheckBoxIcon);
                RaisePropertyChanged(() => this.Selected);
                RaisePropertyChanged(() => this.OptionsForeGround);

                // GetLatest re-raises Enabled and both group box states and recomputes the icon,
                // because they all depend on Programming.
                this.GetLatest();

            }
        }

        public override string Title { get { return Resources.Properties.Resources.IDS_Options; } }
        /// <summary>
        /// The declaring type of this getter is this class, so the name is "OptionsVM".
        /// </summary>
        public override string FeatureName { get { return MethodBase.GetCurrentMethod().DeclaringType.Name; } }
        public CustomGroupBoxDM SoftSwitchOffGroupBoxStatus
        {
            get
            {              
                if (((featureOperatingCurrent != null) && (featureOperatingCurrent.Programming) || ((featureGeneralFeaturesModule != null) && (featureGeneralFeaturesModule.Programming))) && (IsCurrentECGSelectedForProgramming))
                {
                    return softSwitchOffGroupBoxStatus;
                }
                else
                {
                    // The stored state object is cleared in place, not copied. After programming
                    // is turned back on, it stays cleared until a bind or a SelectedSoftSwitchOff
                    // edit assigns a new state from GetGroupState.
                    softSwitchOffGroupBoxStatus.AlertStatus = AlertStatus.None;
                    softSwitchOffGroupBoxStatus.Tooltip = string.Empty;

                    return softSwitchOffGroupBoxStatus;
                }

            }
            set
            {
                softSwitchOffGroupBoxStatus = value;
                RaisePropertyChanged(() => this.SoftSwitchOffGroupBoxStatus);
            }
        }


        public CustomGroupBoxDM SoftSwitchOffAllowedGroupBoxStatus
        {
            get
            {
                // Only the general-features model has an allowed group. For the operating-current
                // model, this getter always returns a cleared state.
                if (((featureGeneralFeaturesModule != null) && (featureGeneralFeaturesModule.Programming)) && (IsCurrentECGSelectedForProgramming))
                {
                    return softSwitchOffAllowedGroupBoxStatus;
                }
                else
                {
                    softSwitchOffAllowedGroupBoxStatus.AlertStatus = AlertStatus.None;
                    softSwitchOffAllowedGroupBoxStatus.Tooltip = string.Empty;

                    return softSwitchOffAllowedGroupBoxStatus;
                }

            }
            set
            {
                softSwitchOffAllowedGroupBoxStatus = value;
                RaisePropertyChanged(() => this.SoftSwitchOffAllowedGroupBoxStatus);
            }
        }

        public string SoftSwitchOffUnit { get { return "s"; } }

        public List<KeyValuePair<int, string>> SoftSwitchOffList
        {
            get
            {
                // Remains null when no model is set. The bind methods and the broadcast handler
                // index entry [0], so they need a non-empty list.
                if (softSwitchOffList == null)
                {
                    if (featureOperatingCurrent != null)
                    {
                        // RangeValues filters the full LoadSoftSwitchOffList to the model's
                        // SoftSwitchOff Min..Max, and the result is copied into a new list.
                        softSwitchOffList = new List<KeyValuePair<int, string>>(
                            ConstantListValues.Instance.RangeValues(featureOperatingCurrent.SoftSwitchOff.MinValue,
                                featureOperatingCurrent.SoftSwitchOff.MaxValue,
                                ConstantListValues.Instance.LoadSoftSwitchOffList()));
                    }
                    else if (featureGeneralFeaturesModule != null)
                    {
                        softSwitchOffList = new List<KeyValuePair<int, string>>(
                            ConstantListValues.Instance.RangeValues(featureGeneralFeaturesModule.SoftSwitchOff.MinValue,
                                featureGeneralFeaturesModule.SoftSwitchOff.MaxValue,
                                ConstantListValues.Instance.LoadSoftSwitchOffList()));
                    }
                    
                }

                return softSwitchOffList;
            }
        }

        public KeyValuePair<int, string> SelectedSoftSwitchOff
        {
            get { return this.selectedSoftSwitchOff; }
            set
            {
                // The field is stored first because GetGroupState and GetFeatureState evaluate the
                // SelectedSoftSwitchOff property. The Key becomes the model's time value.
                selectedSoftSwitchOff = value;

                if (featureOperatingCurrent != null)
                {
                    featureOperatingCurrent.SoftSwitchOff.Value = selectedSoftSwitchOff.Key;
                    RaisePropertyChanged(() => this.SelectedSoftSwitchOff);
                    // The group box state is replaced rather than updated, which also undoes any
                    // clearing done by the getter.
                    softSwitchOffGroupBoxStatus = featureOperatingCurrent.GetGroupState(() => SelectedSoftSwitchOff);
                    RaisePropertyChanged(() => this.SoftSwitchOffGroupBoxStatus);

                    GetFeatureState(featureOperatingCurrent);
                }
                else if (featureGeneralFeaturesModule != null)
                {
                    featureGeneralFeaturesModule.SoftSwitchOff.Value = selectedSoftSwitchOff.Key;
                    RaisePropertyChanged(() => this.SelectedSoftSwitchOff);
                    softSwitchOffGroupBoxStatus = featureGeneralFeaturesModule.GetGroupState(() => SelectedSoftSwitchOff);
                    RaisePropertyChanged(() => this.SoftSwitchOffGroupBoxStatus);

                    GetFeatureState(featureGeneralFeaturesModule);
                }
            }
        }

        public bool SoftSwitchOffEnabled
        {
            get { return this.softSwitchOffEnabled; }
            set
            {
                if (featureOperatingCurrent != null)
                {
                    // Enabling writes back the remembered selection, or -1 when there is none.
                    // Disabling writes 0, the value the bind methods treat as off. For example,
                    // with key 30 selected, enabling writes 30, disabling writes 0, and
                    // re-enabling writes 30 again, because the selection field is left unchanged.
                    if (value)
                    {
                        featureOperatingCurrent.SoftSwitchOff.Value = (selectedSoftSwitchOff.Value != null ? selectedSoftSwitchOff.Key : -1);
                    }
                    else
                    {
                        featureOperatingCurrent.SoftSwitchOff.Value = 0;
                    }

                    // The operating-current model keeps the enable state as a bool; the
                    // general-features model keeps it as 1 or 0 in IsSoftSwitchOffEnabled. When
                    // neither model is set, this setter changes nothing, not even the field.
                    featureOperatingCurrent.SoftSwitchOffEnabled = value;
                    softSwitchOffEnabled = value;

                    RaisePropertyChanged(() => this.SoftSwitchOffEnabled);
                    RaisePropertyChanged(() => this.IsSoftSwitchOffTimeEnabled);

                    GetFeatureState(featureOperatingCurrent);
                }
                else if (featureGeneralFeaturesModule != null)
                {
                    if (value)
                    {
                        featureGeneralFeaturesModule.SoftSwitchOff.Value = (selectedSoftSwitchOff.Value != null ? selectedSoftSwitchOff.Key : -1);
                    }
                    else
                    {
                        featureGeneralFeaturesModule.SoftSwitchOff.Value = 0;
                    }
                    featureGeneralFeaturesModule.IsSoftSwitchOffEnabled.Value = value ? 1 : 0;
                    softSwitchOffEnabled = value;

                    RaisePropertyChanged(() => this.SoftSwitchOffEnabled);
                    RaisePropertyChanged(() => this.IsSoftSwitchOffTimeEnabled);

                    GetFeatureState(featureGeneralFeaturesModule);
                }
                
            }
        }

        /// <summary>
        /// The local flag and the notification always change. The outgoing message depends on which
        /// model is bound.
        /// </summary>
        public override bool IsChecked
        {
            get { return this.isChecked; }
            set
            {
                isChecked = value;

                string[] features = new string[] { "IsChecked" };
                string[] reciever;

                if (featureOperatingCurrent != null)
                {
                    // The receiver id is the guid text followed by the target view model's name.
                    reciever = new string[] { guid + "OperatingCurrentVM" };
                    duplexCommunicator.OnChanged(isChecked, this.MsgDetails(this.FeatureName, features, reciever));
                }
                else if ((featureGeneralFeaturesModule != null) && (duplexCommunicator != null) && (featureGeneralFeaturesModule.SubDevicePgmName == "GFM-1"))
                {
                    // Sent only for a general-features model whose SubDevicePgmName is "GFM-1" and
                    // only once the communicator exists.
                    reciever = new string[] { guid + "DimToDarkVM" };
                    duplexCommunicator.OnChanged(isChecked, this.MsgDetails(this.FeatureName, features, reciever));
                }
                
                RaisePropertyChanged(() => this.IsChecked);
            }
        }

        #endregion 

        #region Public methods|--------------------------------------------------------------------------

        /// <summary>
        /// The operating-current model takes precedence. When neither model is set, nothing is
        /// bound.
        /// </summary>
        public override void BindDataModelToUI()
        {
            if (featureOperatingCurrent != null)
            {
                BindOperatingCurrentDataModelToUI();
            }
            else if (featureGeneralFeaturesModule != null)
            {
                BindGeneralFeaturesModuleDataModelToUI();
            }    
        }

        /// <summary>
        /// Re-raising these lets their getters re-run, which may clear the group box states if
        /// programming is off.
        /// </summary>
        public override void GetLatest()
        {
            RaisePropertyChanged(() => this.Enabled);
            RaisePropertyChanged(() => this.SoftSwitchOffGroupBoxStatus);
            RaisePropertyChanged(() => this.SoftSwitchOffAllowedGroupBoxStatus);

            if (featureOperatingCurrent != null)
            {               
                GetFeatureState(featureOperatingCurrent);
            }
            else if (featureGeneralFeaturesModule != null)
            {
                GetFeatureState(featureGeneralFeaturesModule);
            }
        }

        #endregion

        #region Internal methods|------------------------------------------------------------------------

        /// <summary>
        /// Returns true only when a reset happened. The operating-current path resets the time
        /// value alone; the general-features path rebinds only if the model's ResetDefault reports
        /// success. With no model, the result is false.
        /// </summary>
        internal override bool ResettoDefaultValue()
        {
            var returnResult = false;

            if (featureOperatingCurrent != null)
            {
                featureOperatingCurrent.SoftSwitchOff.Value =
                    featureOperatingCurrent.SoftSwitchOff.DefaultValue;

                // Rebinding runs the SoftSwitchOffEnabled setter, so a default of 0 also clears
                // the model's enable flag.
                BindDataModelToUI();
                returnResult = true;
            }
            else if ((featureGeneralFeaturesModule != null) && featureGeneralFeaturesModule.ResetDefault())
            {
                BindDataModelToUI();
                returnResult = true;
            }

            return returnResult;
        }

        /// <summary>
        /// For the operating-current model, a warning is due only when the time value differs from
        /// its default. The general-features model decides through CanResetToDefault.
        /// </summary>
        internal override bool CanShowResetWarning()
        {
            var isChanged = false;

            if (featureOperatingCurrent != null)
            {
                if (featureOperatingCurrent.SoftSwitchOff.Value != featureOperatingCurrent.SoftSwitchOff.DefaultValue)
                {
                    isChanged = true;
                }
            }
            else if (featureGeneralFeaturesModule != null)
            {
                return featureGeneralFeaturesModule.CanResetToDefault();
            }

            return isChanged;
        }
        
        #endregion

        #region Private methods|---------------------------------------------------------------------------
        
        private void duplexCommunicator_NotifyChanged(object sender, FeatureEventArgs e)
        {
            // Only an operating-current view model with a DALI, DALI DT8 or DALI PLUS interface
            // type, and without the NONE type, is mirrored. The sender carries the new bool value.
            if (e.FeaturesName == "OperatingCurrentVM")
            {
                if ((e.PropertiesName[0] == "IsChecked") && (featureOperatingCurrent != null))
                {
                    if ((featureOperatingCurrent.DeviceInterfaceTypes != null)
                            && ((featureOperatingCurrent.DeviceInterfaceTypes.Contains(ApplicationConstants.ProgInterfaceType.ProgInterfaceType_DALI_DT8))
                            || (featureOperatingCurrent.DeviceInterfaceTypes.Contains(ApplicationConstants.ProgInterfaceType.ProgInterfaceType_DALI))
                            || (featureOperatingCurrent.DeviceInterfaceTypes.Contains(ApplicationConstants.ProgInterfaceType.ProgInterfaceType_DALI_PLUS)))
                            && (!featureOperatingCurrent.DeviceInterfaceTypes.Contains(ApplicationConstants.ProgInterfaceType.ProgInterfaceType_NONE)))
                    {
                        // Only the field is assigned, not the IsChecked setter, so the change is
                        // not sent back out through the communicator.
                        isChecked = (bool)sender;
                        RaisePropertyChanged(() => this.IsChecked);
                    }
                }
            }
            else if ((e.FeaturesName == "OperatingModeVM") || (e.FeaturesName == "DimToDarkVM"))
            {
                // Messages from OperatingModeVM and DimToDarkVM are mirrored only when a
                // general-features model is bound, again without echoing through the setter.
                if (featureGeneralFeaturesModule != null)
                {
                    isChecked = (bool)sender;
                    RaisePropertyChanged(() => this.IsChecked);
                }
            }
        }

        private void duplexCommunicatortoBroadcast_NotifyChanged(object sender, FeatureEventArgs e)
        {
            // Only messages whose first property name is "SelectedValue" are handled, and only for
            // the general-features model.
            if (e.PropertiesName[0] == "SelectedValue")
            {
                if (featureGeneralFeaturesModule != null)
                {
                    var isAllowed = featureGeneralFeaturesModule.IsSoftSwitchOffGroupToBeEnabledBasedOnSelectedOperatingMode();

                    // A null answer keeps the previously cached allowed flag and leaves the
                    // model's IsSoftSwitchOffAllowed unchanged.
                    if (isAllowed != null)
                    {
                        isSoftSwitchOffAllowed = Convert.ToBoolean(isAllowed);
                        featureGeneralFeaturesModule.IsSoftSwitchOffAllowed.Value = isSoftSwitchOffAllowed ? 1 : 0;
                    }
                    RaisePropertyChanged(() => this.IsSoftSwitchOffAllowed);

                    // Fields are set directly instead of through the setters. In the allowed
                    // branch, the model's time and enable values stay as they are, and the group
                    // box state is not recomputed.
                    if (isSoftSwitchOffAllowed)
                    {
                        int lclSoftSwitchValue = featureGeneralFeaturesModule.SoftSwitchOff.Value;

                        // A time of 0 selects the first list entry. Otherwise Find returns the
                        // default pair when no entry has that key.
                        if (lclSoftSwitchValue == 0)
                        {
                            selectedSoftSwitchOff = SoftSwitchOffList[0];                           
                        }
                        else
                        {
                            selectedSoftSwitchOff = SoftSwitchOffList.Find(
                           x => x.Key == lclSoftSwitchValue);
                        }

                        softSwitchOffEnabled = (featureGeneralFeaturesModule.IsSoftSwitchOffEnabled.Value == 1 ? true : false);

                        RaisePropertyChanged(() => this.SelectedSoftSwitchOff);
                        RaisePropertyChanged(() => this.SoftSwitchOffEnabled);
                        RaisePropertyChanged(() => this.IsEnableGroupBoxEnabled);
                        RaisePropertyChanged(() => this.IsSoftSwitchOffTimeEnabled);
                                               
                    }
                    else
                    {
                        // When not allowed, both the enable flag and the time are forced to 0 in
                        // the model, and the selection resets to the first entry.
                        softSwitchOffEnabled = false;
                        featureGeneralFeaturesModule.IsSoftSwitchOffEnabled.Value = Convert.ToInt32(softSwitchOffEnabled);
                        selectedSoftSwitchOff = SoftSwitchOffList[0];
                        featureGeneralFeaturesModule.SoftSwitchOff.Value = 0;
                        
                        RaisePropertyChanged(() => this.SoftSwitchOffEnabled);
                        RaisePropertyChanged(() => this.SelectedSoftSwitchOff);
                        RaisePropertyChanged(() => this.IsEnableGroupBoxEnabled);
                        RaisePropertyChanged(() => this.IsSoftSwitchOffTimeEnabled);
                        RaisePropertyChanged(() => this.IsSoftSwitchOffAllowed);
                    }

                    // The icon is recomputed after the allowed flag or the values may have
                    // changed.
                    GetFeatureState(featureGeneralFeaturesModule);

                }
            }
        }

        /// <summary>
        /// The Programming check reads the field, which every caller in this class passes as the
        /// argument.
        /// </summary>
        private void GetFeatureState(FeatureOperatingCurrent featureSoftSwitchOff)
        {
            AlertStatus tempAlertStatus = AlertStatus.None;

            List<string> properties = new List<string>();
            properties.Add("SelectedSoftSwitchOff");

            if (featureSoftSwitchOff != null)
            {
                // The model supplies one group state per listed property name; here only the time
                // selector is listed.
                List<CustomGroupBoxDM> groupStateList = featureSoftSwitchOff.GetGroupStateList(properties).ToList<CustomGroupBoxDM>();

                // Alerts count only while programming is on and the ECG is selected; otherwise the
                // icon is cleared.
                if (featureOperatingCurrent.Programming && IsCurrentECGSelectedForProgramming)
                {
                    foreach (CustomGroupBoxDM item in groupStateList)
                    {
                        // The comparison uses the enum's numeric order, so the highest-valued
                        // AlertStatus among the groups wins.
                        if (item.AlertStatus > tempAlertStatus)
                        {
                            tempAlertStatus = item.AlertStatus;
                        }
                    }
                }
                else
                {
                    tempAlertStatus = AlertStatus.None;
                }

                // Only Warning and Error produce an icon. None, Info and any other value clear it.
                switch (tempAlertStatus)
                {
                    case AlertStatus.None:
                        FeatureStateIcon = string.Empty;
                        break;
                    case AlertStatus.Info:
                        FeatureStateIcon = string.Empty;
                        break;
                    case AlertStatus.Warning:
                        FeatureStateIcon = ResourceHandler.GetCommonImagePath("Action_Warning_48x48.png");
                        break;
                    case AlertStatus.Error:
                        FeatureStateIcon = ResourceHandler.GetCommonImagePath("Action_Error_48x48.png");
                        break;
                    default:
                        FeatureStateIcon = string.Empty;
                        break;
                }
            }
        }

        /// <summary>
        /// Works like the operating-current overload, but also includes the allowed group. Its
        /// Programming check reads the field, which every caller passes as the argument.
        /// </summary>
        private void GetFeatureState(FeatureGeneralFeaturesModule featureEnhancedOptions)
        {
            AlertStatus tempAlertStatus = AlertStatus.None;

            List<string> properties = new List<string>();
            properties.Add("SelectedSoftSwitchOff");
            properties.Add("IsSoftSwitchOffAllowed");

            if (featureEnhancedOptions != null)
            {
                List<CustomGroupBoxDM> groupStateList = featureEnhancedOptions.GetGroupStateList(properties).ToList<CustomGroupBoxDM>();

                if (featureGeneralFeaturesModule.Programming && IsCurrentECGSelectedForProgramming)
                {
                    foreach (CustomGroupBoxDM item in groupStateList)
                    {
                        if (item.AlertStatus > tempAlertStatus)
                        {
                            tempAlertStatus = item.AlertStatus;
                        }
                    }
                }
                else
                {
                    tempAlertStatus = AlertStatus.None;
                }

                switch (tempAlertStatus)
                {
                    case AlertStatus.None:
                        FeatureStateIcon = string.Empty;
                        break;
                    case AlertStatus.Info:
                        FeatureStateIcon = string.Empty;
                        break;
                    case AlertStatus.Warning:
                        FeatureStateIcon = ResourceHandler.GetCommonImagePath("Action_Warning_48x48.png");
                        break;
                    case AlertStatus.Error:
                        FeatureStateIcon = ResourceHandler.GetCommonImagePath("Action_Error_48x48.png");
                        break;
                    default:
                        FeatureStateIcon = string.Empty;
                        break;
                }
            }
        }

        /// <summary>
        /// Called through BindDataModelToUI from the constructor and after a reset. It assumes
        /// featureOperatingCurrent is non-null.
        /// </summary>
        private void BindOperatingCurrentDataModelToUI()
        {
            selected = featureOperatingCurrent.Programming;
           
            int lclSoftSwitchValue = featureOperatingCurrent.SoftSwitchOff.Value;

            // A time of 0 means off. The setter call writes 0 back and sets the model's enable
            // flag to false.
            if (lclSoftSwitchValue == 0)
            {
                selectedSoftSwitchOff = SoftSwitchOffList[0];
                SoftSwitchOffEnabled = false;
            }
            else
            {
                // If no entry matches, the selection is the default pair and the enable flag keeps
                // its previous value. If an entry matches, the setter rewrites the same key and
                // sets the model's enable flag to true.
                selectedSoftSwitchOff = SoftSwitchOffList.Find(
                    x => x.Key == lclSoftSwitchValue);

                if (selectedSoftSwitchOff.Value != null)
                {
                    SoftSwitchOffEnabled = true;
                }
            }

            RaisePropertyChanged(() => this.Selected);
            RaisePropertyChanged(() => this.CheckBoxIcon);
            RaisePropertyChanged(() => this.SoftSwitchOffEnabled);
            RaisePropertyChanged(() => this.SelectedSoftSwitchOff);

            // The group box state is taken from the model after the selection is settled, because
            // GetGroupState evaluates SelectedSoftSwitchOff.
            softSwitchOffGroupBoxStatus = featureOperatingCurrent.GetGroupState(() => SelectedSoftSwitchOff);

            RaisePropertyChanged(() => this.SoftSwitchOffGroupBoxStatus);
            
            GetFeatureState(featureOperatingCurrent);

        }
        /// <summary>
        /// The general-features counterpart of the operating-current bind. It also derives the
        /// allowed flag and may correct the model's enable flag and time value.
        /// </summary>
        private void BindGeneralFeaturesModuleDataModelToUI()
        {
            selected = featureGeneralFeaturesModule.Programming;

            int softSwitchOffTimeValue = featureGeneralFeaturesModule.SoftSwitchOff.Value;

            // A null answer from the model falls back to its stored IsSoftSwitchOffAllowed value,
            // where only 1 counts as allowed.
            var isAllowed = featureGeneralFeaturesModule.IsSoftSwitchOffGroupToBeEnabledBasedOnSelectedOperatingMode();

            if (isAllowed != null)
            {
                isSoftSwitchOffAllowed = Convert.ToBoolean(isAllowed);
            }
            else
            {
                isSoftSwitchOffAllowed = (featureGeneralFeaturesModule.IsSoftSwitchOffAllowed.Value == 1 ? true : false);
            }

            //check whether IsEnabled value is with in limit values
            if ((featureGeneralFeaturesModule.IsSoftSwitchOffEnabled.MinValue <= featureGeneralFeaturesModule.IsSoftSwitchOffEnabled.Value) && (featureGeneralFeaturesModule.IsSoftSwitchOffEnabled.Value <= featureGeneralFeaturesModule.IsSoftSwitchOffEnabled.MaxValue))
            {
                // Inside the valid range, the result reduces to allowed && flag == 1. For example,
                // allowed with flag 0 and time 30 disables and writes 0; allowed with flag 1
                // enables. Outside the range, the field keeps its previous value.
                if ((isSoftSwitchOffAllowed == false) || ((featureGeneralFeaturesModule.IsSoftSwitchOffEnabled.Value != 1) && (softSwitchOffTimeValue != 0)))
                {
                    softSwitchOffEnabled = false;
                    featureGeneralFeaturesModule.IsSoftSwitchOffEnabled.Value = 0;
                }
                else
                {
                    softSwitchOffEnabled = (featureGeneralFeaturesModule.IsSoftSwitchOffEnabled.Value == 1 ? true : false);
                }
            }

            // A matching time is selected only when the feature is allowed and enabled. Otherwise
            // the first entry is shown and the model's time is set to 0.
            if ((isSoftSwitchOffAllowed == true) && (softSwitchOffEnabled == true))
            {
                if (softSwitchOffTimeValue == 0)
                {
                    selectedSoftSwitchOff = SoftSwitchOffList[0];
                }
                else
                {
                    selectedSoftSwitchOff = SoftSwitchOffList.Find(
                        x => x.Key == softSwitchOffTimeValue);
                }
            }
            else
            {
                selectedSoftSwitchOff = SoftSwitchOffList[0];
                featureGeneralFeaturesModule.SoftSwitchOff.Value = 0;
            }
            RaisePropertyChanged(() => this.Selected);
            RaisePropertyChanged(() => this.CheckBoxIcon);
            RaisePropertyChanged(() => this.IsSoftSwitchOffAllowed);
            RaisePropertyChanged(() => this.SoftSwitchOffEnabled);
            RaisePropertyChanged(() => this.SelectedSoftSwitchOff);
            // Both group boxes are notified only after their new states are assigned.

            softSwitchOffGroupBoxStatus = featureGeneralFeaturesModule.GetGroupState(() => SelectedSoftSwitchOff);
            // The allowed group state is evaluated after isSoftSwitchOffAllowed is set, because
            // GetGroupState reads IsSoftSwitchOffAllowed.
            softSwitchOffAllowedGroupBoxStatus = featureGeneralFeaturesModule.GetGroupState(() => IsSoftSwitchOffAllowed);

            RaisePropertyChanged(() => this.SoftSwitchOffGroupBoxStatus);
            RaisePropertyChanged(() => this.SoftSwitchOffAllowedGroupBoxStatus);
            
            GetFeatureState(featureGeneralFeaturesModule);
            
        }

        #endregion
    }
}
