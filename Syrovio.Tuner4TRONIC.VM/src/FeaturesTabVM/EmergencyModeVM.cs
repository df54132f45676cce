/*
 * Presents one emergency-mode feature of an operating device to the UI and writes user edits back
 * into the FeatureEmergencyMode model. The model is loaded through BindDataModelToUI, and the
 * property setters write changes back to it. After each change the setters ask the model for group
 * alert states, which drive the colours, border states and a warning or error icon sent to the
 * master view model. Two DuplexCommunicator instances built from the same guid link it to sibling
 * feature view models. The named one exchanges IsChecked and DALI dimming-curve messages, and the
 * unnamed one broadcasts and receives selection changes. Highlighting and feature state only apply
 * while the model's Programming flag is set and the current device is selected for programming;
 * otherwise neutral defaults are shown.
 */
using Syrovio.Tuner4TRONIC.Common;
using Syrovio.Tuner4TRONIC.DataModel;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Syrovio.Tools.Logging;
using Syrovio.Tuner4TRONIC.Resources;
using Syrovio.Tuner4TRONIC.DevelopmentSettings;

namespace Syrovio.Tuner4TRONIC.VM.FeaturesTabVM
{
    /// <summary>
    /// VM for EmergencyMode
    /// </summary>
    public class EmergencyModeVM : BaseFeatureVM
    {
        #region Member

        /// <summary>
        /// Emergency-mode data model that every setter writes through to; it is null only when a
        /// constructor received null and returned early.
        /// </summary>
        private FeatureEmergencyMode objEmergencyMode;
        private bool available;
        /// <summary>
        /// Holds 0 or 1 as set by BindDataModelToUI; 0 means the DALI level is fixed at 255 and
        /// hidden, 1 means a level below 255 is chosen.
        /// </summary>
        private int emergencyDcMainsEnabled;
        private int daliLevel;
        private int lockDalilevel;
        private int lockLightlevel;
        private int daliLevelMax;
        private int daliLevelMin;
        private bool selected;
        private bool isChecked;
        private Guid guid;
        private string featureStateIcon;
        private string daliLevelDisplayValue = string.Empty;
        private List<T4Tlevel> maxLevelValues;
        /// <summary>
        /// Communicator registered under the name "EmergencyModeVM", used for addressed messages
        /// such as IsChecked and DimmingCurve.
        /// </summary>
        private DuplexCommunicator duplexCommunicator;
        /// <summary>
        /// Communicator registered with an empty name; it carries the Selected broadcast out and
        /// receives SelectedValue broadcasts in.
        /// </summary>
        private DuplexCommunicator duplexCommunicatortoBroadcast;
        /// <summary>
        /// True when the DALI settings dimming curve value is non-zero; it picks the linear column
        /// in MaxLevelOutputValue, otherwise the log column.
        /// </summary>
        private bool dimmingCurve;
        /// <summary>
        /// DALI settings used for the dimming curve and physical minimum; it stays null when the
        /// first constructor is used.
        /// </summary>
        private FeatureDaliSettings featureDS;
        /// <summary>
        /// Group state for the lock DALI level, refreshed from the model whenever LockDaliLevel
        /// changes or the multiple-instance status is read.
        /// </summary>
        private Syrovio.Tuner4TRONIC.DataModel.CustomGroupBoxDM grpBoxOtherSettings = new CustomGroupBoxDM();
        private Syrovio.Tuner4TRONIC.DataModel.CustomGroupBoxDM grpBoxDalilvel = new CustomGroupBoxDM();
        /// <summary>
        /// Neutral group box returned by the status properties whenever the feature is not being
        /// programmed for the current device.
        /// </summary>
        private Syrovio.Tuner4TRONIC.DataModel.CustomGroupBoxDM grpBoxDefault = new CustomGroupBoxDM();
        private int maxWarningDaliLevelValue;
        private int minWarningDaliLevelValue;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the EmergencyModeVM class.
        /// </summary>
        /// <param name="featureEmergency">Feature Emergency Mode Level</param>
        /// <param name="guid">GUID is used for OperatingModeVM communications</param>
        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors", Justification = "Feature state icon is common property for all the features. This need to clared on UI Referesh i.e., BindDataModelToUI. BindDataModelUI is invoked from constructor also for initial loading.")]
        public EmergencyModeVM(FeatureEmergencyMode featureEmergency, Guid guid)
        {
            // With no model the instance is only marked unavailable; no communicators are created
            // and no model members are bound.
            if (featureEmergency == null)
            {
                this.available = false;
                return;
            }

            this.available = true;
            objEmergencyMode = featureEmergency;
            this.duplexCommunicator = new DuplexCommunicator(guid, "EmergencyModeVM");
            // Removing the handler before adding it keeps exactly one subscription on this
            // communicator.
            duplexCommunicator.NotifyChanged -= DuplexCommunicator_NotifyChanged;
            duplexCommunicator.NotifyChanged += DuplexCommunicator_NotifyChanged;
            this.duplexCommunicatortoBroadcast = new DuplexCommunicator(guid, string.Empty);
            duplexCommunicatortoBroadcast.NotifyChanged -= DuplexCommunicatortoBroadcast_NotifyChanged;
            duplexCommunicatortoBroadcast.NotifyChanged += DuplexCommunicatortoBroadcast_NotifyChanged;
            // Binding runs before guid is stored, so anything sent during binding uses the default
            // guid value; with featureDS null here, the programming branch below does not run.
            BindDataModelToUI();

            // featureDS is never assigned in this constructor, so this condition is false and
            // dimming-curve dependent values use their fallbacks.
            if ((this.featureDS != null) && (this.featureDS.Programming))
            {
                this.Selected = true;
                this.objEmergencyMode.Programming = true;
            }

            this.guid = guid;
            this.RaisePropertyChanged(() => this.Selected);
            this.RaisePropertyChanged(() => this.CheckBoxIcon);

            // Computes the initial icon once all values are bound, then reports it to the master
            // view model.
            this.GetFeatureState(this.objEmergencyMode);
            this.RaiseFeatureStateResultToMaster();
        }

        /// <summary>
        /// Initializes a new instance of the EmergencyModeVM class.
        /// </summary>
        /// <param name="featureEmergency">Feature Emergency Mode Level</param>
        /// <param name="fdaliSettings">Feature Daly Settings Me</param>
        /// <param name="guid">GUID is used for OperatingModeVM communications</param>
        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors", Justification = "Feature state icon is common property for all the features. This need to clared on UI Referesh i.e., BindDataModelToUI. BindDataModelUI is invoked from constructor also for initial loading.")]
        public EmergencyModeVM(FeatureEmergencyMode featureEmergency, FeatureDaliSettings fdaliSettings, Guid guid)
        {
            if (featureEmergency == null)
            {
                this.available = false;
                return;
            }

            this.available = true;
            objEmergencyMode = featureEmergency;
            // An empty settings object stands in when none is passed, so featureDS is never null
            // after this constructor.
            featureDS = new FeatureDaliSettings();
            if (fdaliSettings != null)
            {
                featureDS = fdaliSettings;
            }

            this.duplexCommunicator = new DuplexCommunicator(guid, "EmergencyModeVM");
            duplexCommunicator.NotifyChanged -= DuplexCommunicator_NotifyChanged;
            duplexCommunicator.NotifyChanged += DuplexCommunicator_NotifyChanged;
            this.duplexCommunicatortoBroadcast = new DuplexCommunicator(guid, string.Empty);
            duplexCommunicatortoBroadcast.NotifyChanged -= DuplexCommunicatortoBroadcast_NotifyChanged;
            duplexCommunicatortoBroadcast.NotifyChanged += DuplexCommunicatortoBroadcast_NotifyChanged;
            
            // Loads model values into the view model; this must run after both communicators exist
            // because the setters it calls raise feature-state updates.
            BindDataModelToUI();
         
                  
            // guid is stored before the Selected setter below, so the selection broadcast carries
            // this device's guid.
            this.guid = guid;

            // When the DALI settings are already marked for programming, this feature is selected
            // too and the model flag is set to match.
            if ((this.featureDS != null) && (this.featureDS.Programming))
            {
                this.Selected = true;
                this.objEmergencyMode.Programming = true;
            }

            this.RaisePropertyChanged(() => this.Selected);
            this.RaisePropertyChanged(() => this.CheckBoxIcon);
            this.GetFeatureState(this.objEmergencyMode);
            this.RaiseFeatureStateResultToMaster();
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets or sets a value indicating whether  Gets or sets True when data is available.
        /// </summary>
        public sealed override bool Available
        {
            get { return this.available; }
            set { this.available = value; }
        }

        /// <summary>
        /// Gets or sets Gets or sets Indicates whether the Check Box is enabled or not. From the UI, the value passed is
        /// always value of IsCurrentECGSelectedForProgramming from the master VM
        /// </summary>
        public override bool IsChecked
        {
            get
            {
                return this.isChecked;
            }

            set
            {
                // The field is set before messaging so the value sent below is the new one.
                this.isChecked = value;
                string[] primMessage = { "IsChecked" };
                string[] recepientMessage;
                if (value)
                {
                    // Checking only notifies the DALI settings and lamp/energy-saving features;
                    // unchecking also notifies touch dim, corridor and operating mode. Recipient
                    // names are prefixed with this device's guid.
                    recepientMessage = new string[] { this.guid + "DaliSettingsVM", this.guid + "LampAndEnergySavingVM" };
                }
                else
                {
                    recepientMessage = new string[] { this.guid + "TouchDimVM", this.guid + "CorridorFunctionalityVM", this.guid + "DaliSettingsVM", this.guid + "LampAndEnergySavingVM", this.guid + "OperatingModeVM" };
                }

                this.duplexCommunicator.OnChanged(this.isChecked, this.MsgDetails(this.FeatureName, primMessage, recepientMessage));

                string[] primMessage1 = { "IsChecked" };
                // A second message goes to the copy-from-file feature, whose recipient name has no
                // guid prefix.
                string[] recepientMessage1 = { "CopyFeatureFromFileVM" };
                this.duplexCommunicator.OnChanged(this.isChecked, this.MsgDetails(this.FeatureName, primMessage1, recepientMessage1));
                this.RaisePropertyChanged(() => this.IsChecked);
            }
        }

        /// <summary>
        /// Gets or sets Gets or sets selected.
        /// </summary>
        public override bool Selected
        {
            get
            {
                // Reads as selected only while the current device is selected for programming,
                // even if the stored flag is true.
                return (this.IsCurrentECGSelectedForProgramming) &&  this.selected;
            }

            set
            {
                this.selected = value;
                // Keeps the model's Programming flag equal to the selection, because the
                // foreground, group box and feature state properties all test that flag.
                this.objEmergencyMode.Programming = value;//this variable is used for applying color for the properties in case of programming only
                // No broadcast is sent while busy; the local state and UI still update.
                if (!this.IsBusy)
                {
                    // Broadcast payload: property name, sub-device programming name, this
                    // feature's name and the new value as text, addressed by this device's guid.
                    string[] msgToFeature = { "Selected", this.objEmergencyMode.SubDevicePgmName, "EmergencyModeVM", value.ToString() };
                    string[] msgToUser = { this.guid.ToString() };
                    this.duplexCommunicatortoBroadcast.OnChanged(this.selected, this.MsgToBroadcast(msgToFeature, msgToUser));
                }

                this.RaisePropertyChanged(() => this.Selected);
                this.RaisePropertyChanged(() => this.CheckBoxIcon);

                // Refreshes enabled state, colours, group boxes and the feature icon for the new
                // selection.
                this.GetLatest();
            }
        }

        /// <summary>
        /// Gets Title of the Feature.
        /// </summary>
        public override string Title
        {
            get
            {
                return Resources.Properties.Resources.IDS_Emergency;
            }
        }

        /// <summary>
        /// Gets FeatureName of the Feature.
        /// </summary>
        public override string FeatureName
        {
            get { return "EmergencyModeVM"; }
        }

        /// <summary>
        /// Gets or sets Gets FeatureStateIcon of the Feature.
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
        /// Gets or sets Gets or sets DaliLevel .
        /// </summary>
        public int DaliLevel
        {
            get
            {
                return this.daliLevel;
            }

            set
            {
                // A log entry is written only when the value actually changes, but the rest of the
                // setter always runs.
                if (daliLevel != value)
                {
                    LogBook.Add(LogCategory.User, LogType.Information, string.Format("User Input: Feature = {0}, Property = {1}, SetValue = {2}", Title, "DaliLevel", value));
                }

                // Writes through to the model first so the group state lookup and the derived
                // display properties below see the new level.
                this.objEmergencyMode.Dalilevel.Value = value;
                this.daliLevel = value;
                this.RaisePropertyChanged(() => this.DaliLevel);
                this.RaisePropertyChanged(() => this.DaliLevelDisplayValue);
                this.RaisePropertyChanged(() => this.MaxLevelOutputValue);
                this.RaisePropertyChanged(() => this.MinWarningDaliLevelValue);
                // The group state is recomputed from the model for the new level before the
                // foreground and group box properties are raised.
                this.grpBoxDalilvel = this.objEmergencyMode.GetGroupState(() => this.DaliLevel);
                this.RaisePropertyChanged(() => this.DaliLevelForeground);
                this.RaisePropertyChanged(() => this.DaliLevelGroupBoxStatus);
                this.RaisePropertyChanged(() => this.DaliLevelMultipleInstanceGroupBoxStatus);

                // Recomputes the worst alert across DaliLevel and LockDaliLevel and pushes the
                // resulting icon to the master view model.
                this.GetFeatureState(this.objEmergencyMode);
                this.RaiseFeatureStateResultToMaster();
            }
        }

        /// <summary>
        /// Gets or sets Gets or sets DaliLevelForeground, sets default to strForeground property.
        /// strForeground's type is PropertyStates.
        /// </summary>
        public Syrovio.Tuner4TRONIC.DataModel.PropertyStates DaliLevelForeground
        {
            get
            {
                // Model-derived colouring applies only while programming this device; otherwise
                // the level is shown gray.
                if (this.objEmergencyMode.Programming && (this.IsCurrentECGSelectedForProgramming))
                {
                     return this.objEmergencyMode.GetPropertyState(() => this.DaliLevel);
                }

                return PropertyStates.Gray;
            }
            
        }

        /// <summary>
        /// Gets or sets grid BoxStatus. Gets and sets strGridBoxStatus which is used for
        ///  determining border color of a grid.
        /// </summary>
        public Syrovio.Tuner4TRONIC.DataModel.CustomGroupBoxDM DaliLevelGroupBoxStatus
        {
            get
            {
                // Outside programming for this device the neutral default box is returned,
                // whatever state is stored.
                if ((!(this.objEmergencyMode.Programming)) || (!(this.IsCurrentECGSelectedForProgramming)))
                {
                    return this.grpBoxDefault;
                }

                return this.grpBoxDalilvel;
            }

            set
            {
                this.grpBoxDalilvel = value;
                this.RaisePropertyChanged(() => this.DaliLevelGroupBoxStatus);
            }
        }

        /// <summary>
        /// Gets or sets the DaliGroupBox state based on the Multiple Instance settings
        /// If DC mains and Lock dali level are both having different values, then other settings group box will be in highlighted
        /// else Dali Level group box will be in highlighted.
        /// </summary>
        public Syrovio.Tuner4TRONIC.DataModel.CustomGroupBoxDM DaliLevelMultipleInstanceGroupBoxStatus
        {
            get
            {
                // Falls back to the neutral box unless this feature is being programmed for the
                // selected device.
                if ((!(this.objEmergencyMode.Programming)) || (!(this.IsCurrentECGSelectedForProgramming)))
                {
                    return this.grpBoxDefault;
                }

                // Both group states are re-read from the model on every get, which also refreshes
                // the cached fields used by the other status properties.
                this.grpBoxDalilvel = this.objEmergencyMode.GetGroupState(() => this.DaliLevel);
                this.grpBoxOtherSettings = this.objEmergencyMode.GetGroupState(() => this.LockDaliLevel);
               
                // Priority: a DALI level Error, then a DALI level Warning, then a lock-level
                // Warning; e.g. DALI level Info with lock Warning returns the lock group. An Error
                // on the lock group alone returns the DALI level group.
                if (this.grpBoxDalilvel.AlertStatus == AlertStatus.Error)
                {
                    return this.grpBoxDalilvel;
                }

                if (this.grpBoxDalilvel.AlertStatus == AlertStatus.Warning)
                {
                    return this.grpBoxDalilvel;
                }

                if (this.grpBoxOtherSettings.AlertStatus == AlertStatus.Warning)
                {
                    return this.grpBoxOtherSettings;
                }

                return this.grpBoxDalilvel;
            }
        }

        /// <summary>
        /// Gets or sets Gets or sets grid BoxStatus. Gets and sets strGridBoxStatus which is used for
        /// determining border color of a grid.
        /// </summary>
        public Syrovio.Tuner4TRONIC.DataModel.CustomGroupBoxDM OtherSettingsGroupBoxStatus
        {
            get
            {
                // Same programming gate as the other status properties; otherwise it returns the
                // lock-level state cached by LockDaliLevel or the multiple-instance getter.
                if ((!(this.objEmergencyMode.Programming)) || (!(this.IsCurrentECGSelectedForProgramming)))
                {
                    return this.grpBoxDefault;
                }

                return this.grpBoxOtherSettings;
            }

            set
            {
                this.grpBoxOtherSettings = value;
                this.RaisePropertyChanged(() => this.OtherSettingsGroupBoxStatus);
            }
        }

        /// <summary>
        /// Gets or sets Slider's Max value.
        /// </summary>
        public int DaliLevelMax
        {
            get
            {
                return this.daliLevelMax;
            }

            set
            {
                this.daliLevelMax = value;
                this.RaisePropertyChanged(() => this.DaliLevelMax);
            }
        }

        /// <summary>
        /// Gets or sets Slider's Min value.
        /// </summary>
        public int DaliLevelMin
        {
            get
            {
                return this.daliLevelMin;
            }

            set
            {
                this.daliLevelMin = value;
                this.RaisePropertyChanged(() => this.DaliLevelMin);
            }
        }

        /// <summary>
        /// Gets or sets DcMainsEnabled.
        /// </summary>
        public int DcMainsEnabled
        {
            get
            {
                return this.emergencyDcMainsEnabled;
            }

            set
            {
                // As with DaliLevel, only a changed value is logged.
                if (emergencyDcMainsEnabled != value)
                {
                    LogBook.Add(LogCategory.User, LogType.Information, string.Format("User Input: Feature = {0}, Property = {1}, SetValue = {2}", Title, "DcMainsEnabled", value));
                }

                this.emergencyDcMainsEnabled = value;

                // Turning DC mains off forces the DALI level to 255, which BindDataModelToUI reads
                // back as DcMainsEnabled 0.
                if (this.emergencyDcMainsEnabled == 0)
                {
                    this.DaliLevel = 255;
                }

                // Turning it on while the level is still 255 moves it to 254, so the level no
                // longer reads as off; any other existing level is kept.
                if ((this.emergencyDcMainsEnabled == 1) && (this.DaliLevel == 255))
                {
                    this.DaliLevel = 254;
                }

                // Visibility of the level controls follows this value, so it is raised on every
                // set.
                this.RaisePropertyChanged(() => this.IsDaliLevelVisible);
                this.RaisePropertyChanged(() => this.DcMainsEnabled);
            }
        }

        /// <summary>
        /// Gets or sets DaliLevelDisplayValue. Gets and sets strDaliLevelDisplayValue whereas strDaliLevelDisplayValue
        /// is returned as soon as value changes. This binds lblMaxLevelOutput and slDali Level.
        /// </summary>
        public string DaliLevelDisplayValue
        {
            get
            {
                // When DC mains is off the level text is blank; otherwise it is the model's
                // current level, not the value stored by the setter.
                if (this.emergencyDcMainsEnabled == 0)
                {
                    return string.Empty;
                }

                return this.objEmergencyMode.Dalilevel.Value.ToString();
            }

            set
            {
                this.daliLevelDisplayValue = value;
                this.RaisePropertyChanged(() => this.DaliLevelDisplayValue);
            }
        }

        /// <summary>
        /// Gets a value indicating whether IsDaliLevelVisible. If TRUE and FALSE IsDaliLevelVisible determines visiblity
        /// of an element in app.
        /// </summary>
        public bool IsDaliLevelVisible
        {
            get
            {
                // Any non-zero DcMainsEnabled shows the level; only 0 hides it.
                if (this.DcMainsEnabled != 0)
                {
                    return true;
                }

                return false;
            }
        }

        /// <summary>
        /// Gets a value indicating whether IsMultipleInstanceSupported. This determines if Emergency Mode's
        /// MultipleInstance Level Supported.
        /// </summary>
        public bool IsMultipleInstanceSupported
        {
            get
            {
                // Always false in this view model.
                return false;
            }
        }

        /// <summary>
        /// Gets DimmingCurve boolian value.
        /// </summary>
        public bool DimmingCurve
        {
            get
            {
                return this.dimmingCurve;
            }
        }

        /// <summary>
        /// Gets  Enable the Feature Version 
        /// </summary>
        public override bool Enabled
        {
            get
            {
                // Editing is allowed only while the model is flagged for programming and this
                // device is selected for programming.
                return this.objEmergencyMode.Programming && (this.IsCurrentECGSelectedForProgramming);
            }
        }

        /// <summary>
        /// Gets or sets LockDaliLevel .
        /// </summary>
        public int LockDaliLevel
        {
            get
            {
                return this.lockDalilevel;
            }

            set
            {
                // Unlike DaliLevel, every assignment is logged, including ones that repeat the
                // current value.
                LogBook.Add(LogCategory.User, LogType.Information, string.Format("User Input: Feature = {0}, Property = {1}, SetValue = {2}", Title, "LockDaliLevel", value));
                this.objEmergencyMode.LockDali.Value = value;
                this.lockDalilevel = value;

                // The lock-level group state is refreshed before raising both status properties
                // that depend on it.
                this.grpBoxOtherSettings = this.objEmergencyMode.GetGroupState(() => this.LockDaliLevel);
                this.RaisePropertyChanged(() => this.LockDaliLevel);
                this.RaisePropertyChanged(() => this.OtherSettingsGroupBoxStatus);
                this.RaisePropertyChanged(() => this.DaliLevelMultipleInstanceGroupBoxStatus);
                // The lock level is one of the two inputs to the feature state, so the icon is
                // recomputed here as well.
                this.GetFeatureState(this.objEmergencyMode);
                this.RaiseFeatureStateResultToMaster();
            }
        }

        /// <summary>
        ///  Gets or sets LockLightLevel.
        /// </summary>
        public int LockLightLevel
        {
            get
            {
                return this.lockLightlevel;
            }

            set
            {
                LogBook.Add(LogCategory.User, LogType.Information, string.Format("User Input: Feature = {0}, Property = {1}, SetValue = {2}", Title, "LockLightLevel", value));
                // Some models have no lock-light value; the local value is still stored and
                // raised, and DisplayLockDCLightLevel hides the control in that case.
                if (this.objEmergencyMode.LockLight != null)
                {
                    this.objEmergencyMode.LockLight.Value = value;
                }

                this.lockLightlevel = value;
                this.RaisePropertyChanged(() => this.LockLightLevel);
            }
        }

        /// <summary>
        /// Gets or sets MaxLevelOutputValue. Gets and sets strMaxLevelOutputValue which contains
        /// LinearOutput Values if DimmingCurve hex value is 0 in DaliSettings. If DimmingCurve
        /// hex value is 1 in DaliSettings, LogOutput Values are shown
        /// .
        /// </summary>
        public string MaxLevelOutputValue
        {
            
            get
            {
                string maximum;

                // Looks up the current DALI level in the level table; true reads the linear output
                // column, false the log output column.
                if (this.dimmingCurve)
                {
                    maximum = this.MaxLevelValues.Where(dl => dl.Dali == this.DaliLevel).Select(dl => dl.LinearOutput).FirstOrDefault();
                    double doublemaximum;
                    // Numeric entries are rounded: below 1 to one decimal, e.g. "0.37" gives 0.4;
                    // otherwise to a whole number, e.g. "12.6" gives 13. Non-numeric entries pass
                    // through unchanged.
                    if(Double.TryParse(maximum , out doublemaximum))
                    {
                    if (Convert.ToDouble(maximum) < 1)
                    {
                        doublemaximum= Math.Round(Convert.ToDouble(maximum), 1);
                        maximum  = doublemaximum.ToString();
                    }
                    else
                    {
                        doublemaximum  = Math.Round(Convert.ToDouble(maximum));
                        maximum  = doublemaximum.ToString();
                    }
                    }
                }
                else
                {
                    maximum = this.MaxLevelValues.Where(dl => dl.Dali == this.DaliLevel).Select(dl => dl.LogOutput).FirstOrDefault();
                    double doublemax;
                    if (Double.TryParse(maximum, out doublemax))
                    {
                    if (Convert.ToDouble(maximum) < 1)
                    {
                       doublemax = Math.Round(Convert.ToDouble(maximum), 1);
                       maximum = doublemax.ToString();
                    }
                    else
                    {
                        doublemax= Math.Round(Convert.ToDouble(maximum));
                        maximum = doublemax.ToString();
                    }
                    }
                }

                // No table row for the level gives "OFF"; otherwise "Mem" also maps to "OFF" and
                // every other text gets " %" appended, e.g. "13 %".
                if (maximum == null)
                {
                    maximum = "OFF";
                }
                else
                {
                    maximum = (maximum == "Mem") ? "OFF" : maximum + " %";
                }

                return maximum;
            }
        }

        /// <summary>
        /// Gets or sets MaxLevelValues is a DataModelHelper function.
        /// </summary>
        public List<T4Tlevel> MaxLevelValues
        {
            get
            {
                // The level table is loaded on first access and cached; the setter replaces it and
                // notifies the UI.
                if (this.maxLevelValues == null)
                {
                    this.maxLevelValues = DataModelHelper.Instance.LoadLevelValues(1d, 256d);
                }

                return this.maxLevelValues;
            }

            set
            {
                this.maxLevelValues = value;
                this.RaisePropertyChanged(() => this.MaxLevelValues);
            }
        }

        /// <summary>
        /// Gets or sets MaxWarningDaliLevelValue.
        /// </summary>
        public int MaxWarningDaliLevelValue
        {
            get
            {
                return this.maxWarningDaliLevelValue;
            }

            set
            {
                this.maxWarningDaliLevelValue = value;
                this.RaisePropertyChanged(() => this.MaxWarningDaliLevelValue);
            }
        }

        /// <summary>
        /// Gets or sets MinWarningDaliLevelValue.
        /// </summary>
        public int MinWarningDaliLevelValue
        {
            get
            {
                // The minimum warning level depends on the DALI settings dimming curve; with no
                // settings at all the model's own minimum is returned.
                if ((this.featureDS != null) && (this.featureDS.DimmingCurve != null) && (this.featureDS.DimmingCurve.Value == 1))
                {
                    // Curve value 1 uses the linear physical minimum. E.g. model minimum 85,
                    // physical 100, level 90: the larger, 100, is at least 90, so 100 is returned;
                    // at level 120 the model's 85 is returned.
                    if (Math.Max(this.objEmergencyMode.MinWarningDaliLevelValue, this.objEmergencyMode.PhyminWarningDaliLevelValueLinear) >= this.DaliLevel)
                    {
                        // The getter also caches the result in the backing field before returning
                        // it.
                        this.minWarningDaliLevelValue = this.objEmergencyMode.MinWarningDaliLevelValue;
                        this.minWarningDaliLevelValue = Convert.ToInt32(Math.Max(this.objEmergencyMode.MinWarningDaliLevelValue, this.objEmergencyMode.PhyminWarningDaliLevelValueLinear));
                        return this.minWarningDaliLevelValue;
                    }

                    return this.objEmergencyMode.MinWarningDaliLevelValue;
                }
                else if ((this.featureDS != null) && (this.featureDS.DimmingCurve != null) && (this.featureDS.DimmingCurve.Value == 0))
                {
                    // Curve value 0 applies the same rule with the non-linear physical minimum.
                    if (Math.Max(this.objEmergencyMode.MinWarningDaliLevelValue, this.objEmergencyMode.PhyminWarningDaliLevelValue) >= this.DaliLevel)
                    {
                        this.minWarningDaliLevelValue = this.objEmergencyMode.MinWarningDaliLevelValue;
                        this.minWarningDaliLevelValue = Convert.ToInt32(Math.Max(this.objEmergencyMode.MinWarningDaliLevelValue, this.objEmergencyMode.PhyminWarningDaliLevelValue));
                        return this.minWarningDaliLevelValue;
                    }

                    return this.objEmergencyMode.MinWarningDaliLevelValue;
                }
                else if ((this.featureDS != null) && (this.featureDS.DimmingCurve == null))
                    {
                        return this.featureDS.PhysicalMinLevel;
                    }

                return this.objEmergencyMode.MinWarningDaliLevelValue;
            }

            set
            {
                this.minWarningDaliLevelValue = value;
                this.RaisePropertyChanged(() => this.MinWarningDaliLevelValue);
            }
        }

        /// <summary>
        /// Gets a value indicating whether Display Lock DC level or not. In some light source, locking of DC light level is not enabled.
        /// </summary>
        public bool DisplayLockDCLightLevel
        {
            get
            {
                // True only when the model exists and provides a lock-light value.
                return (this.objEmergencyMode != null) && (this.objEmergencyMode.LockLight != null);
            }
        }
        /// <summary>
        /// For Mutiple channel feature, this property is used to identify the current group name when the operating mode 
        /// feature is en gaging the multiple channel mode
        /// </summary>
        public string DaliGroupName
        {
            get
            {
                // The group name is shown only when the model reports multiple-channel mode for
                // the selected operating mode; otherwise it is blank.
                if ((null != this.objEmergencyMode) && this.objEmergencyMode.IsMultipleChannelModeEnabledForSelectedOperatingMode)
                {
                    return this.objEmergencyMode.GroupNameToBeDisplayedForEachInstance;
                }
                return string.Empty;
            }
        }
        #endregion

        #region Method

        /// <summary>
        /// This Method is used to load all emergency mode data from model.
        /// </summary>
        public sealed override void BindDataModelToUI()
        {
            //General
            this.selected = this.objEmergencyMode.Programming;
            // The field is written directly above instead of through Selected, so loading sends no
            // selection broadcast and does not change the model's Programming flag.
            this.RaisePropertyChanged(() => this.Selected);
            this.RaisePropertyChanged(() => this.CheckBoxIcon);

            //Emergency Mode
            this.MinWarningDaliLevelValue = this.objEmergencyMode.MinWarningDaliLevelValue;
            this.MaxWarningDaliLevelValue = this.objEmergencyMode.MaxWarningDaliLevelValue;

            // The DALI level and its slider range are bound only when the model defines them.
            if (this.objEmergencyMode.Dalilevel != null)
            {
                this.DaliLevel = this.objEmergencyMode.Dalilevel.Value;
                this.DaliLevelMax = this.objEmergencyMode.Dalilevel.MaxValue;
                this.DaliLevelMin = this.objEmergencyMode.Dalilevel.MinValue;
                this.RaisePropertyChanged(() => this.DaliLevelForeground);
                this.grpBoxDalilvel = this.objEmergencyMode.GetGroupState(() => this.DaliLevel);
                this.RaisePropertyChanged(() => this.DaliLevelGroupBoxStatus);
                this.RaisePropertyChanged(() => this.DaliLevelMultipleInstanceGroupBoxStatus);
            }

            // Lock values are bound through their setters, so each one also logs and refreshes its
            // group state.
            if (this.objEmergencyMode.LockDali != null)
            {
                this.LockDaliLevel = this.objEmergencyMode.LockDali.Value;
            }

            if (this.objEmergencyMode.LockLight != null)
            {
                this.LockLightLevel = this.objEmergencyMode.LockLight.Value;
            }

            // DcMainsEnabled is derived from the level just bound: 255 gives 0 and any other level
            // gives 1. It must follow the DaliLevel assignment; setting 0 re-applies 255, and
            // setting 1 keeps a level below 255 unchanged.
            if (this.DaliLevel == 255)
            {
                this.DcMainsEnabled = 0;
            }
            else
            {
                this.DcMainsEnabled = 1;
            }

            //Dalisettings
            if ((this.featureDS != null) && (this.featureDS.DimmingCurve != null))
            {
                this.dimmingCurve = (this.featureDS.DimmingCurve.Value == 0) ? false : true;
            }         

            // Raises the remaining derived properties so the UI reflects the freshly bound model.
            this.RefreshUI();
        }

        /// <summary>
        /// This Method is used to refresh the UI states and the feature state.
        /// </summary>
        public override void GetLatest()
        {
            // Re-raises every programming-gated property, since each depends on the Programming
            // flag and the device selection.
            this.RaisePropertyChanged(() => this.Enabled);
            this.RaisePropertyChanged(() => this.DaliLevelForeground);
            this.RaisePropertyChanged(() => this.DaliLevelGroupBoxStatus);
            this.RaisePropertyChanged(() => this.DaliLevelMultipleInstanceGroupBoxStatus);
            this.RaisePropertyChanged(() => this.OtherSettingsGroupBoxStatus);

            this.GetFeatureState(this.objEmergencyMode);
            this.RaiseFeatureStateResultToMaster();
        }

        /// <summary>
        /// Reset the featuredata values to default one
        /// </summary>
        /// <returns>true means resetedtodefault</returns>
        internal sealed override bool ResettoDefaultValue()
        {
            // The view is rebound only when the model reports that a reset happened; the method
            // returns true either way.
            if (this.objEmergencyMode != null)
            {
                if (this.objEmergencyMode.ResetDefault())
                {
                    this.BindDataModelToUI();
                }
            }

            return true;
        }

        /// <summary>
        /// This Method is used to call on every Tab selection change to update the UI.
        /// </summary>
        internal override void RefreshUI()
        {
            //Emergency Mode  
            this.RaisePropertyChanged(() => this.DaliLevel);

            // Re-reads the dimming curve from the DALI settings on each refresh, so
            // MaxLevelOutputValue below uses the current column.
            if ((this.featureDS != null) && (this.featureDS.DimmingCurve != null))
            {
                this.dimmingCurve = (this.featureDS.DimmingCurve.Value == 0) ? false : true;
            }

            this.RaisePropertyChanged(() => this.MaxLevelOutputValue);
            this.RaisePropertyChanged(() => this.DaliLevelMax);
            this.RaisePropertyChanged(() => this.MinWarningDaliLevelValue);
            this.RaisePropertyChanged(() => this.MaxWarningDaliLevelValue);
            this.RaisePropertyChanged(() => this.DaliLevelForeground);
            this.RaisePropertyChanged(() => this.Enabled);
            this.RaisePropertyChanged(() => this.IsMultipleInstanceSupported);
            this.RaisePropertyChanged(() => this.DaliGroupName);
            this.RaisePropertyChanged(() => this.DaliLevelDisplayValue);
        }

        /// <summary>
        /// This method is used to check availability to show reset warning.
        /// </summary>
        /// <returns>hassettoDefault</returns>
        internal override bool CanShowResetWarning()
        {
            // The model decides whether a reset would change anything; without a model the warning
            // is allowed.
            if (this.objEmergencyMode != null)
            {
                if (this.objEmergencyMode.CanResetToDefault())
                {
                    return true;
                }

                return false;
            }

            return true;
        }

        /// <summary>
        /// Method returns the worst state of an feature which need to send to operating mode feature
        /// </summary>
        /// <param name="featureEmergencyMode">feature Emergency Mode VM</param>
        /// <returns>returns current state of feature</returns>
        internal AlertStatus GetFeatureState(FeatureEmergencyMode featureEmergencyMode)
        {
            AlertStatus curstatus = AlertStatus.None;

            // Outside programming for this device the state is None, so the icon is cleared.
            if ((!(featureEmergencyMode.Programming)) || (!(IsCurrentECGSelectedForProgramming)))
            {
                curstatus = AlertStatus.None;
            }
            else
            {
                // Only the DaliLevel and LockDaliLevel groups feed the feature state.
                List<string> currentlist = new List<string>();
                currentlist.Add("DaliLevel");
                currentlist.Add("LockDaliLevel");
                IEnumerable<CustomGroupBoxDM> stateList = featureEmergencyMode.GetGroupStateList(currentlist).ToList();
                foreach (CustomGroupBoxDM box in stateList)
                {
                    // Keeps the highest status, using the enum's numeric order, so one Error
                    // outweighs any number of Warnings.
                    if (box.AlertStatus > curstatus)
                    {
                        curstatus = box.AlertStatus;
                    }
                }
            }

            // Only Warning and Error set an icon; None, Info and any other value clear it.
            switch (curstatus)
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

            return curstatus;
        }
        #endregion

        #region Event Handling
        /// <summary>
        /// Dimming To Dark Curve Event handling, To update ui on getting correct results.
        /// </summary>
        /// <param name="sender">object that was updated</param>
        /// <param name="e">argument that had message</param>
        internal void DuplexCommunicator_NotifyChanged(object sender, FeatureEventArgs e)
        {
            //handle DALI settings
            if (e.FeaturesName == "DaliSettingsVM")
            {
                // The sender carries the new curve flag; when it is a bool it replaces the local
                // flag, and every output, warning and colour property derived from the curve is
                // refreshed.
                if ((e.PropertiesName[0] == "DimmingCurve") && (sender is bool))
                {
                    this.dimmingCurve = (bool)sender;
                    this.RaisePropertyChanged(() => this.DimmingCurve);
                    this.RaisePropertyChanged(() => this.MaxLevelOutputValue);
                    this.RaisePropertyChanged(() => this.MaxWarningDaliLevelValue);
                    this.RaisePropertyChanged(() => this.MinWarningDaliLevelValue);
                    this.RaisePropertyChanged(() => this.DaliLevelForeground);
                    this.grpBoxDalilvel = this.objEmergencyMode.GetGroupState(() => this.DaliLevel);
                    this.RaisePropertyChanged(() => this.DaliLevelGroupBoxStatus);
                    this.RaisePropertyChanged(() => this.DaliLevelMultipleInstanceGroupBoxStatus);
                    this.GetFeatureState(this.objEmergencyMode);
                    this.RaiseFeatureStateResultToMaster();
                }
            }
            else if ((e.FeaturesName == "LampAndEnergySavingVM") && (e.PropertiesName[0] == "IsChecked") && (this.isChecked != (bool)sender))
            {
                this.isChecked = (bool)sender;
                this.RaisePropertyChanged(() => this.IsChecked);
            }

            // Same sync for IsChecked from the DALI settings feature; only a different value is
            // applied.
            if ((e.FeaturesName == "DaliSettingsVM") && (e.PropertiesName[0] == "IsChecked") && (this.isChecked != (bool)sender))
            {
                this.isChecked = (bool)sender;
                this.RaisePropertyChanged(() => this.IsChecked);
            }

            // Corridor and touch-dim IsChecked messages are mirrored the same way.
            if ((e.FeaturesName == "CorridorFunctionalityVM") || (e.FeaturesName == "TouchDimVM"))
            {
                if ((e.PropertiesName[0] == "IsChecked") && (this.isChecked != (bool)sender))
                {
                    this.isChecked = (bool)sender;
                    this.RaisePropertyChanged(() => this.IsChecked);
                }
            }

            // Changes to operating current or the dim-to-dark option from any sender trigger a
            // feature-state recompute.
            if ((e.PropertiesName[0] == "OperatingCurrent") || (e.PropertiesName[0] == "IsDIMToDarkEnabledOptionIsChecked"))
            {
                this.GetFeatureState(this.objEmergencyMode);
                this.RaiseFeatureStateResultToMaster();
            }
        }

        /// <summary>
        /// This method is used to receive broadcast messages from other VMs
        /// Broadcast message format: "Varaiblename, sender's guid"
        /// </summary>
        /// <param name="sender">sender object</param>
        /// <param name="e">feature arguments</param>
        private void DuplexCommunicatortoBroadcast_NotifyChanged(object sender, FeatureEventArgs e)
        {
            // Only SelectedValue broadcasts are handled; they can change the multiple-channel
            // group name and the feature state.
            if (e.PropertiesName[0] == "SelectedValue")
            {
                if (this.objEmergencyMode != null)
                {
                    this.GetFeatureState(this.objEmergencyMode);
                    this.RaiseFeatureStateResultToMaster();

                    this.RaisePropertyChanged(() => this.DaliGroupName);
                }               
            }
        }
        #endregion     
    }
}
