/*
 * Exposes one tunable-white feature's four colour temperature limits (physical coolest, physical
 * warmest, coolest and warmest) to the UI, and reads and writes them through a FeatureTunableWhite
 * data model. Each value setter writes the data model first and caches the value. It then raises
 * notifications for dependent properties, recomputes a group status, sends the new value to the
 * DaliSettingsVM of the same guid through a DuplexCommunicator, and refreshes the feature's alert
 * icon. A second communicator with an empty name sends and receives selection broadcasts, and
 * incoming colour-coordinate messages can push new physical limits while advanced mode is on.
 * Enabled state, foregrounds and group statuses all depend on the data model's Programming flag
 * together with IsCurrentECGSelectedForProgramming.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Syrovio.Tools.Logging;
using Syrovio.Tuner4TRONIC.Common;
using Syrovio.Tuner4TRONIC.DataModel;
using Syrovio.Tuner4TRONIC.Resources;
using Syrovio.Tuner4TRONIC.Resources.Properties;

namespace Syrovio.Tuner4TRONIC.VM.FeaturesTabVM
{
    public class TunableWhiteVM : BaseFeatureVM
    {
        /// <summary>
        /// With a null feature only the guid and Available = false are set: no communicators are
        /// created and BindDataModelToUI is not run, so the other members rely on featureTW being
        /// present.
        /// </summary>
        public TunableWhiteVM(FeatureTunableWhite featureTunableWhite, Guid guid)
        {
            this.guid                   = guid;
            featureTW                 = featureTunableWhite;

            if(featureTW == null)
            {
                Available               = false;
                return;
            }
            // Removing the handler before adding it keeps exactly one subscription on this
            // communicator.
            duplexCommunicator          = new DuplexCommunicator(guid, "TunableWhiteVM");
            duplexCommunicator.NotifyChanged -= DuplexCommunicator_NotifyChanged;
            duplexCommunicator.NotifyChanged += DuplexCommunicator_NotifyChanged;

            // The empty name means this communicator carries the selection broadcast addressed by
            // guid.ToString() in Selected, not the DaliSettingsVM traffic.
            duplexCommunicatortoBroadcast     = new DuplexCommunicator(guid, string.Empty);
            duplexCommunicatortoBroadcast.NotifyChanged -= DuplexCommunicatortoBroadcast_NotifyChanged;
            duplexCommunicatortoBroadcast.NotifyChanged += DuplexCommunicatortoBroadcast_NotifyChanged;

            Available                           = true;
            // Both communicators must exist before this call, because BindDataModelToUI goes
            // through the value setters and each one sends a message.
            BindDataModelToUI();
            RaisePropertyChanged(() => Selected);
            RaisePropertyChanged(() => CheckBoxIcon);
        }

        #region Properties
        /// <summary>
        /// Unlike Coolest and Warmest, there is no range check here. The data model is written
        /// before anything else so that GetGroupState, the display value and GetFeatureState all
        /// read the new value.
        /// </summary>
        public int PhysicalCoolest
        {
            get { return physicalCoolest; }
            set
            {
                featureTW.ColourTemperaturePhysicalCoolest.Value = value;
                physicalCoolest                         = value;
                RaisePropertyChanged(() => PhysicalCoolest);
                RaisePropertyChanged(() => MinCoolest);
                RaisePropertyChanged(() => MaxCoolest);
                RaisePropertyChanged(() => MaxPhysicalWarmest);
                RaisePropertyChanged(() => MaxPhysicalCoolest);
                RaisePropertyChanged(() => PhysicalCoolestDisplayValue);
                // The status is only cached here. LEDModuleConfigurationGroupStatus exposes it
                // only while this feature is being programmed.
                ledConfigurationGroupStatus                  = featureTW.GetGroupState(() => PhysicalCoolest);
                RaisePropertyChanged(() => LEDModuleConfigurationGroupStatus);

                RaisePropertyChanged(() => PhysicalCoolestForeground);
                RaisePropertyChanged(() => CoolestForeground);
                RaisePropertyChanged(() => PhysicalWarmestForeground);
                RaisePropertyChanged(() => WarmestForeground);

                // The receiver is named by the guid string followed by "DaliSettingsVM", so only
                // the settings view model of the same device reacts.
                string[] sendToFearuresList       = new string[] { guid + "DaliSettingsVM" };
                string[] propertiesList           = new string[] { "PhysicalCoolest" };
                duplexCommunicator.OnChanged(value, MsgDetails(FeatureName, propertiesList, sendToFearuresList));

                GetFeatureState(featureTW);
            }
        }
        /// <summary>
        /// Returns PropertyStates.Black in both branches, regardless of programming state.
        /// </summary>
        public PropertyStates PhysicalCoolestForeground
        {
            get
            {
                if(featureTW.Programming && IsCurrentECGSelectedForProgramming)
                {
                    return PropertyStates.Black;
                }
                return PropertyStates.Black;
            }
        }
        /// <summary>
        /// The getter converts the data model value through ConvertColourTemperatureValues on its
        /// string form and then Convert.ToInt32. The setter recomputes the same conversion instead
        /// of using the assigned value, so assigning it only refreshes the binding.
        /// </summary>
        public int PhysicalCoolestDisplayValue
        {
            get { return Convert.ToInt32(ApplicationHelper.Instance.ConvertColourTemperatureValues(featureTW.ColourTemperaturePhysicalCoolest.Value.ToString())); }
            set
            {
                physicalCoolestDisplayValue = Convert.ToInt32(ApplicationHelper.Instance.ConvertColourTemperatureValues(featureTW.ColourTemperaturePhysicalCoolest.Value.ToString()));
                RaisePropertyChanged(() => PhysicalCoolestDisplayValue);
            }
        }
        /// <summary>
        /// The limits are read straight from the data model on each get. This is why the value
        /// setters re-raise them instead of storing copies.
        /// </summary>
        public int MinPhysicalCoolest
        {
            get { return featureTW.MinPhysicalCoolest; }
        }
        public int MaxPhysicalCoolest
        {
            get { return featureTW.MaxPhysicalCoolest; }
        }
        /// <summary>
        /// Follows the same write, notify, message and state sequence as PhysicalCoolest, also
        /// without a range check.
        /// </summary>
        public int PhysicalWarmest
        {
            get { return physicalWarmest; }
            set
            {
                featureTW.ColourTemperaturePhysicalWarmest.Value = value;
                physicalWarmest                                  = value;
                RaisePropertyChanged(() => PhysicalWarmest);
                RaisePropertyChanged(() => PhysicalWarmestDisplayValue);
                ledConfigurationGroupStatus                      = featureTW.GetGroupState(() => PhysicalWarmest);
                RaisePropertyChanged(() => LEDModuleConfigurationGroupStatus);

                RaisePropertyChanged(() => PhysicalWarmestForeground);
                RaisePropertyChanged(() => PhysicalCoolestForeground);
                RaisePropertyChanged(() => CoolestForeground);
                RaisePropertyChanged(() => WarmestForeground);

                string[] sendToFearuresList       = new string[] { guid + "DaliSettingsVM" };
                string[] propertiesList           = new string[] { "PhysicalWarmest" };
                duplexCommunicator.OnChanged(value, MsgDetails(FeatureName, propertiesList, sendToFearuresList));

                GetFeatureState(featureTW);
            }
        }
        public PropertyStates PhysicalWarmestForeground
        {
            get
            {
                if(featureTW.Programming && IsCurrentECGSelectedForProgramming)
                {
                    return PropertyStates.Black;
                }
                return PropertyStates.Black;
            }
        }
        /// <summary>
        /// Computed the same way as PhysicalCoolestDisplayValue, from the data model's physical
        /// warmest value.
        /// </summary>
        public int PhysicalWarmestDisplayValue
        {
            get { return Convert.ToInt32(ApplicationHelper.Instance.ConvertColourTemperatureValues(featureTW.ColourTemperaturePhysicalWarmest.Value.ToString())); }
            set
            {
                physicalWarmestDisplayValue = Convert.ToInt32(ApplicationHelper.Instance.ConvertColourTemperatureValues(featureTW.ColourTemperaturePhysicalWarmest.Value.ToString()));
                RaisePropertyChanged(() => PhysicalWarmestDisplayValue);
            }
        }
        public int MinPhysicalWarmest
        {
            get { return featureTW.MinPhysicalWarmest; }
        }
        public int MaxPhysicalWarmest
        {
            get { return featureTW.MaxPhysicalWarmest; }
        }
        /// <summary>
        /// While not programming, or while another ECG is selected, the shared empty grpDefault is
        /// returned instead of the cached status.
        /// </summary>
        public CustomGroupBoxDM LEDModuleConfigurationGroupStatus
        {
            get
            {
                if(featureTW.Programming && IsCurrentECGSelectedForProgramming)
                {                    
                    return ledConfigurationGroupStatus;
                }
                return grpDefault;
            }
            set
            {
                ledConfigurationGroupStatus = value;
                RaisePropertyChanged(() => LEDModuleConfigurationGroupStatus);
            }
        }
        /// <summary>
        /// Gated the same way as LEDModuleConfigurationGroupStatus. The cached value is set by the
        /// Coolest and Warmest setters and by RefreshUI.
        /// </summary>
        public CustomGroupBoxDM ColourTemperatureGroupStatus
        {
            get
            {
                if(featureTW.Programming && IsCurrentECGSelectedForProgramming)
                {                    
                    return colourTemperatureGroupStatus;
                }
                return grpDefault;
            }
            set
            {
                colourTemperatureGroupStatus = value;
                RaisePropertyChanged(() => ColourTemperatureGroupStatus);
            }
        }
        /// <summary>
        /// The range check is inclusive. An out-of-range value is neither stored nor written to the
        /// data model, yet the notifications, the group status and the message still run. For
        /// example, with limits 100..200, assigning 250 keeps the old warmest, re-raises Warmest so
        /// the binding shows the old value, but still sends 250 to DaliSettingsVM.
        /// </summary>
        public int Warmest
        {
            get { return warmest; }
            set
            {
                if(value >= featureTW.MinWarmest && value <= featureTW.MaxWarmest)
                {
                    featureTW.ColourTemperatureWarmest.Value = value;
                    warmest                             = value;
                }
                RaisePropertyChanged(() => Warmest);
                RaisePropertyChanged(() => MaxPhysicalWarmest);
                RaisePropertyChanged(() => WarmestDisplayValue);
                colourTemperatureGroupStatus            = featureTW.GetGroupState(() => Warmest);
                RaisePropertyChanged(() => ColourTemperatureGroupStatus);

                RaisePropertyChanged(() => WarmestForeground);
                RaisePropertyChanged(() => CoolestForeground);
                RaisePropertyChanged(() => PhysicalWarmestForeground);
                RaisePropertyChanged(() => PhysicalCoolestForeground);
                string[] sendToFearuresList       = new string[] { guid + "DaliSettingsVM" };
                string[] propertiesList           = new string[] { "Warmest" };
                duplexCommunicator.OnChanged(value, MsgDetails(FeatureName, propertiesList, sendToFearuresList));

                GetFeatureState(featureTW);
            }
        }
        public int WarmestDisplayValue
        {
            get { return Convert.ToInt32(ApplicationHelper.Instance.ConvertColourTemperatureValues(featureTW.ColourTemperatureWarmest.Value.ToString())); }
            set
            {
                warmestDisplayValue = Convert.ToInt32(ApplicationHelper.Instance.ConvertColourTemperatureValues(featureTW.ColourTemperatureWarmest.Value.ToString()));
                RaisePropertyChanged(() => WarmestDisplayValue);
            }
        }
        /// <summary>
        /// While programming, the colour comes from the data model's per-property state for
        /// Warmest. Otherwise it is Black.
        /// </summary>
        public PropertyStates WarmestForeground
        {
            get
            {
                if(featureTW.Programming && IsCurrentECGSelectedForProgramming)
                {
                    return featureTW.GetPropertyState(() => Warmest);
                }
                return PropertyStates.Black;
            }
        }
        public int MinWarmest
        {
            get { return featureTW.MinWarmest; }
        }
        public int MaxWarmest
        {
            get { return featureTW.MaxWarmest; }
        }
        /// <summary>
        /// Uses the same inclusive MinCoolest..MaxCoolest check as Warmest. Notifications, the
        /// group status and the message run even when the value is rejected.
        /// </summary>
        public int Coolest
        {
            get { return coolest; }
            set
            {
                if(value >= featureTW.MinCoolest && value <= featureTW.MaxCoolest)
                {
                    featureTW.ColourTemperatureCoolest.Value = value;
                    coolest                             = value;
                }

                RaisePropertyChanged(() => Coolest);
                RaisePropertyChanged(() => CoolestDisplayValue);
                RaisePropertyChanged(() => MinPhysicalCoolest);
                RaisePropertyChanged(() => MinCoolest);
                RaisePropertyChanged(() => MaxCoolest);
                colourTemperatureGroupStatus            = featureTW.GetGroupState(() => Coolest);
                RaisePropertyChanged(() => ColourTemperatureGroupStatus);

                RaisePropertyChanged(() => CoolestForeground);
                RaisePropertyChanged(() => PhysicalCoolestForeground);
                RaisePropertyChanged(() => WarmestForeground);
                RaisePropertyChanged(() => PhysicalWarmestForeground);
                string[] sendToFearuresList       = new string[] { guid + "DaliSettingsVM" };
                string[] propertiesList           = new string[] { "Coolest" };
                duplexCommunicator.OnChanged(value, MsgDetails(FeatureName, propertiesList, sendToFearuresList));

                GetFeatureState(featureTW);
            }
        }
        /// <summary>
        /// Computed the same way as WarmestDisplayValue, from the data model's coolest value.
        /// </summary>
        public int CoolestDisplayValue
        {
            get { return Convert.ToInt32(ApplicationHelper.Instance.ConvertColourTemperatureValues(featureTW.ColourTemperatureCoolest.Value.ToString())); }
            set
            {
                coolestDisplayValue = Convert.ToInt32(ApplicationHelper.Instance.ConvertColourTemperatureValues(featureTW.ColourTemperatureCoolest.Value.ToString()));
                RaisePropertyChanged(() => CoolestDisplayValue);
            }
        }
        /// <summary>
        /// Mirrors WarmestForeground, using the data model's property state for Coolest.
        /// </summary>
        public PropertyStates CoolestForeground
        {
            get
            {
                if(featureTW.Programming && IsCurrentECGSelectedForProgramming)
                {
                    return featureTW.GetPropertyState(() => Coolest);
                }
                return PropertyStates.Black;
            }
        }
        public int MinCoolest
        {
            get { return featureTW.MinCoolest; }
        }
        public int MaxCoolest
        {
            get { return featureTW.MaxCoolest; }
        }
        /// <summary>
        /// Backed by the avaliable field, which the constructor sets to false when there is no
        /// feature.
        /// </summary>
        public override bool Available
        {
            get { return avaliable; }
            set { avaliable = value; }
        }

        /// <summary>
        /// True only while the data model is in programming mode and the current ECG is selected
        /// for programming.
        /// </summary>
        public override bool Enabled
        {
            get
            {
                if(featureTW.Programming && IsCurrentECGSelectedForProgramming)
                {
                    return true;
                }
                return false;
            }
        }
        /// <summary>
        /// The getter combines the local flag with the ECG selection, so it reads false for a
        /// non-selected ECG even after being set. The setter logs the input, writes Programming to
        /// the data model, optionally broadcasts, and calls GetLatest to re-evaluate every
        /// Programming-dependent property.
        /// </summary>
        public override bool Selected
        {
            get { return IsCurrentECGSelectedForProgramming && selected; }
            set
            {
                LogBook.Add(LogCategory.General, LogType.Info, string.Format("User Input: Feature = {0}, Property = {1}, SetValue = {2}", Title, "Selected", value));
                featureTW.Programming           = value;
                selected                      = value;
                // While IsBusy is true, the change is applied locally without a broadcast.
                if(!IsBusy)
                {
                    // The payload is "Selected", the sub-device programming name, the feature name
                    // and the value as text, addressed to the guid string.
                    string[] propertiesName         = new string[] { "Selected", featureTW.SubDevicePgmName, FeatureName, value.ToString() };
                    string[] sendToFeaturesName     = new string[] { guid.ToString() };
                    duplexCommunicatortoBroadcast.OnChanged(selected, MsgToBroadcast(propertiesName, sendToFeaturesName));
                }
                RaisePropertyChanged(() => Selected);
                RaisePropertyChanged(() => CheckBoxIcon);
                GetLatest();
            }
        }
        /// <summary>
        /// The same checked value goes to two receivers: the guid-prefixed DaliSettingsVM, and
        /// CopyFeatureFromFileVM, whose name has no guid prefix.
        /// </summary>
        public override bool IsChecked
        {
            get { return isChecked; }
            set
            {
                isChecked                       = value;
                string[] propertiesList         = new string[] { "IsChecked" };
                string[] sendToFearuresList     = new string[] { guid + "DaliSettingsVM" };
                duplexCommunicator.OnChanged(isChecked, MsgDetails(FeatureName, propertiesList, sendToFearuresList));

                propertiesList                  = new string[] { "IsChecked" };
                sendToFearuresList              = new string[] { "CopyFeatureFromFileVM" };
                duplexCommunicator.OnChanged(isChecked, MsgDetails(FeatureName, propertiesList, sendToFearuresList));
                RaisePropertyChanged(() => IsChecked);
            }
        }

        /// <summary>
        /// Returns the name of the View Model 
        /// </summary>
        public override string FeatureName
        {
            get { return "TunableWhiteVM"; }
        }

        /// <summary>
        /// Returns the title of the tab item header for this feature. 
        /// </summary>
        public override string Title
        {
            get { return Resources.Properties.Resources.IDS_TunableWhite; }
        }
        public override bool IsFeatureDisplayedInUI
        {
            get
            {
                return featureTW != null ? featureTW.IsFeatureDisplayedInUI : false;
            }
        }
        #endregion
        /// <summary>
        /// selected is read straight into the field, which skips the Selected setter's log and
        /// broadcast. Each value that is present then goes through its setter, so every one sends a
        /// message. The physical limits go first, and Coolest and Warmest stay subject to the range
        /// checks, so a stored value outside Min..Max leaves the cached field unchanged (initially
        /// 0).
        /// </summary>
        public override void BindDataModelToUI()
        {
            selected                    = featureTW.Programming;
            if(featureTW.ColourTemperaturePhysicalCoolest != null)
            { 
                PhysicalCoolest         = featureTW.ColourTemperaturePhysicalCoolest.Value;
            }
            if(featureTW.ColourTemperaturePhysicalWarmest != null)
            { 
                PhysicalWarmest         = featureTW.ColourTemperaturePhysicalWarmest.Value;
            }
            if(featureTW.ColourTemperatureCoolest != null)
            {
                Coolest                 = featureTW.ColourTemperatureCoolest.Value;
            }
            if(featureTW.ColourTemperatureWarmest != null)
            {
                Warmest                 = featureTW.ColourTemperatureWarmest.Value;
            }
            RefreshUI();
        }
        /// <summary>
        /// Called after a selection change to refresh everything that depends on Programming and
        /// the ECG selection, including the alert icon.
        /// </summary>
        public override void GetLatest()
        {
            RaisePropertyChanged(() => Enabled);
            RaisePropertyChanged(() => PhysicalCoolestForeground);
            RaisePropertyChanged(() => PhysicalWarmestForeground);
            RaisePropertyChanged(() => WarmestForeground);
            RaisePropertyChanged(() => CoolestForeground);
            RaisePropertyChanged(() => LEDModuleConfigurationGroupStatus);
            RaisePropertyChanged(() => ColourTemperatureGroupStatus);
            GetFeatureState(featureTW);
        }
        #region ResetToDefaultValue
        ///<summary>
        ///Reset the feature to default value
        ///</summary>
         internal sealed override bool ResettoDefaultValue()
        {
            // The result is true whether or not a reset happened. The view is rebound only when
            // ResetDefault reports success.
            if(featureTW != null)
            {
                if(featureTW.ResetDefault())
                {
                    BindDataModelToUI();
                }
            }
            return true;
        }
        #endregion ResetToDefaultValue

        #region CanShowResetWarning    
        /// <summary>
        /// Defers to the data model. Without a feature, the answer is true.
        /// </summary>
        internal override bool CanShowResetWarning()
        {
            if(featureTW != null)
            {
                return featureTW.CanResetToDefault();
            }
            return true;
        }
        #endregion CanShowResetWarning

        /// <summary>
        /// Raises notifications for every value, limit, display value and foreground. The LED group
        /// status is taken from PhysicalWarmest and the colour temperature group status from
        /// Warmest, so the two groups are each refreshed through one representative property.
        /// </summary>
        internal override void RefreshUI()
        {
            RaisePropertyChanged(() => PhysicalWarmest);
            RaisePropertyChanged(() => PhysicalWarmestDisplayValue);
            RaisePropertyChanged(() => MinPhysicalWarmest);
            RaisePropertyChanged(() => MaxPhysicalWarmest);
            RaisePropertyChanged(() => Coolest);
            RaisePropertyChanged(() => CoolestDisplayValue);
            RaisePropertyChanged(() => MinCoolest);
            RaisePropertyChanged(() => MaxCoolest);
            RaisePropertyChanged(() => Warmest);
            RaisePropertyChanged(() => WarmestDisplayValue);
            RaisePropertyChanged(() => MinWarmest);
            RaisePropertyChanged(() => MaxWarmest);
            RaisePropertyChanged(() => PhysicalCoolest);
            RaisePropertyChanged(() => PhysicalCoolestDisplayValue);
            RaisePropertyChanged(() => MinPhysicalCoolest);
            RaisePropertyChanged(() => MaxPhysicalCoolest);
            RaisePropertyChanged(() => PhysicalCoolestForeground);
            RaisePropertyChanged(() => PhysicalWarmestForeground);
            RaisePropertyChanged(() => WarmestForeground);
            RaisePropertyChanged(() => CoolestForeground);
            ledConfigurationGroupStatus             = featureTW.GetGroupState(() => PhysicalWarmest);
            RaisePropertyChanged(() => LEDModuleConfigurationGroupStatus);
            colourTemperatureGroupStatus            = featureTW.GetGroupState(() => Warmest);
            RaisePropertyChanged(() => ColourTemperatureGroupStatus);
            GetFeatureState(featureTW);
        }
        /// <summary>
        /// The cached values the getters return. The display-value fields are written but never
        /// read, because those getters always reconvert from the data model.
        /// </summary>
        int physicalCoolest;
        int physicalCoolestDisplayValue;
        int physicalWarmest;
        int physicalWarmestDisplayValue;
        int warmest;
        int warmestDisplayValue;
        int coolest;
        int coolestDisplayValue;
        bool avaliable;
        bool selected;
        bool isChecked;
        Guid guid;
        FeatureTunableWhite featureTW;
        DuplexCommunicator duplexCommunicatortoBroadcast;
        DuplexCommunicator duplexCommunicator;
        /// <summary>
        /// Returned by both group-status getters whenever this feature is not being programmed for
        /// the selected ECG.
        /// </summary>
        CustomGroupBoxDM grpDefault                      = new CustomGroupBoxDM();
        CustomGroupBoxDM ledConfigurationGroupStatus     = new CustomGroupBoxDM();
        CustomGroupBoxDM colourTemperatureGroupStatus    = new CustomGroupBoxDM();

        /// <summary>
        /// The sender object carries the bool value. Only an IsChecked message from DaliSettingsVM
        /// is handled, and only when it differs from the current value. The field is set directly
        /// rather than through the IsChecked setter, so no message is sent back.
        /// </summary>
        private void DuplexCommunicator_NotifyChanged(object sender, FeatureEventArgs e)
        {
            if(e.FeaturesName == "DaliSettingsVM" && e.PropertiesName[0] == "IsChecked")
            {
                if(isChecked != ((bool)sender))
                {
                    isChecked               = (bool)sender;
                    RaisePropertyChanged(() => IsChecked);
                }
            }
        }

        /// <summary>
        /// Outside programming mode, or for a non-selected ECG, the state is None. Otherwise the
        /// highest AlertStatus over the four properties' groups is kept, which relies on the
        /// numeric order of the AlertStatus values. For example, statuses Info and Warning give
        /// Warning and the warning icon. None, Info and unknown values clear the icon.
        /// </summary>
        private void GetFeatureState(FeatureTunableWhite featureTunableWhite)
        {
            AlertStatus alertStatus         = AlertStatus.None;
            if(featureTunableWhite != null)
            {
                List<string> lstProperties      = new List<string>();
                if(!featureTunableWhite.Programming || (!IsCurrentECGSelectedForProgramming))
                {
                    alertStatus             = AlertStatus.None;
                }
                else
                {
                    lstProperties.Add("PhysicalCoolest");
                    lstProperties.Add("PhysicalWarmest");
                    lstProperties.Add("Warmest");
                    lstProperties.Add("Coolest");
                    List<CustomGroupBoxDM> listAlertStatus      = featureTunableWhite.GetGroupStateList(lstProperties).ToList();
                    foreach(var item in listAlertStatus)
                    {
                        if(item.AlertStatus > alertStatus)
                        {
                            alertStatus     = item.AlertStatus;
                        }
                    }
                }
            }

            switch(alertStatus)
            {
                case AlertStatus.None:
                    FeatureStateIcon            = string.Empty;
                    break;
                case AlertStatus.Info:
                    FeatureStateIcon            = string.Empty;
                    break;
                case AlertStatus.Warning:
                    FeatureStateIcon            = ResourceHandler.GetCommonImagePath("Action_Warning_48x48.png");
                    break;
                case AlertStatus.Error:
                    FeatureStateIcon            = ResourceHandler.GetCommonImagePath("Action_Error_48x48.png");
                    break;
                default:
                    FeatureStateIcon            = string.Empty;
                    break;
            }
        }

        /// <summary>
        /// The first entry of PropertiesName names the broadcast property. A SelectedValue
        /// broadcast re-evaluates foregrounds, alert state and visibility.
        /// </summary>
        private void DuplexCommunicatortoBroadcast_NotifyChanged(object sender, FeatureEventArgs e)
        {
            if(e.PropertiesName[0] == "SelectedValue")
            {
                RaisePropertyChanged(() => PhysicalWarmestForeground);
                RaisePropertyChanged(() => PhysicalCoolestForeground);
                GetFeatureState(featureTW);
                GetLatest();
                RaisePropertyChanged(() => IsFeatureDisplayedInUI);
            }
            
            if(e.PropertiesName[0] == "ColourCoordinateXCH1" || e.PropertiesName[0] == "ColourCoordinateXCH2"||e.PropertiesName[0] == "ColourCoordinateYCH1"||e.PropertiesName[0] == "ColourCoordinateYCH2")
            {
                if(featureTW!= null && featureTW.FeatureTunableWhiteAdvanced!= null && featureTW.IsAdvancedModeEnabled)
                {
                    // New physical limits are taken only in advanced mode and when the selected
                    // LED module ID is neither 0 nor -1.
                    if(featureTW.FeatureTunableWhiteAdvanced.SelectedLEDModuleID.Value !=0 && featureTW.FeatureTunableWhiteAdvanced.SelectedLEDModuleID.Value != -1 )
                    {
                        // At least three entries are needed: index 2 holds the physical coolest
                        // and index 1 the physical warmest. Convert.ToInt32 throws on non-numeric
                        // text. Assigning through the setters also forwards both values to
                        // DaliSettingsVM.
                        if(e.PropertiesName.Count() > 2)
                        {
                            PhysicalCoolest     =   Convert.ToInt32(e.PropertiesName[2]);
                            PhysicalWarmest     =   Convert.ToInt32(e.PropertiesName[1]);
                        }
                        RefreshUI();
                    }
                }

            }
        }
    }
}
