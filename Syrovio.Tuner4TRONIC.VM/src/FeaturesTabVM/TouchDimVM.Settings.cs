using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Syrovio.Tools.Logging;
using Syrovio.Tuner4TRONIC.Common;
using Syrovio.Tuner4TRONIC.DataModel;

namespace Syrovio.Tuner4TRONIC.VM.FeaturesTabVM
{
    /// <summary>
    /// Touch dim / corridor function: construction, state and the channel 1 settings that the
    /// other parts of the class bind, check and chart.
    /// </summary>
    public partial class TouchDimVM
    {
        #region Private fields

        private readonly Guid guid;
        private FeatureTDCF featureTDCF;
        private FeatureDaliSettings featureDS;
        private DuplexCommunicator duplexCommunicator;
        private bool selected;
        private bool isChecked;
        private bool canShowChart;
        private bool tdcfEnabled;
        private bool daliSelected;
        private bool corridorSelected;
        private bool touchDimSensorSelected;
        private bool shortPushEnabled;
        private bool longPushEnabled;
        private bool doublePushEnabled;
        private bool cctControlShortPushEnabled;
        private bool cctControlLongPushEnabled;
        private bool cctControlDoublePushEnabled;
        private bool shortPushEnabledofCH2;
        private bool longPushEnabledofCH2;
        private bool doublePushEnabledofCH2;
        private bool dimmingCurve;
        private bool lightSensorEnabled;
        private bool presenceSensorEnabled;
        private bool autoDisablePSEnabled;
        private bool holidayModeEnabled;
        private bool isPowerONDALILightLevelChecked;
        private bool isOperativeDALILevelOptionChecked;
        private bool isMainsPowerOnColourChecked;
        private bool isOperativeSettingsColourChecked;
        private bool isMainsPowerONDALILightLevelCH2Checked;
        private bool isOperativeDALILightLevelCH2Checked;
        private bool isTouchDimChartSelected;
        private int selectedFrequency;
        private int selectedFadeTimeOne;
        private int selectedFadeTimeThree;
        private int standBy2fadeTime;
        private int selectedOptHoldTime;
        private int selectedStandByHoldTime;
        private int standByDaliLevel;
        private int standByDaliLevelMax;
        private int standByDaliLevelMin;
        private int selectedMainsOnDaliLevel;
        private int operativeDaliLevel;
        private int mainsPowerOnColourValue;
        private int operativeSettingsColourValue;
        private int selectedMainsPowerOnDaliLevelCH2;
        private int selectedOperativeDaliLevelCH2;
        private double minWarningOperativeDaliLevel;
        private double maxWarningOperativeDaliLevel;
        private double minWarningMainsOnOutputLevel;
        private double maxWarningMainsOnOutputLevel;
        private double minWarningStandbyDaliLevel;
        private double maxWarningStandbyDaliLevel;
        private double axisYMaxValue;
        private decimal timeConstant;
        private decimal timeConstantMax;
        private decimal timeConstantMin;
        private decimal lightThreshold;
        private decimal lightThresholdMax;
        private decimal lightThresholdMin;
        private string mainsPowerOnColourDisplayValue;
        private string operativeSettingsColourDisplayValue;
        private string selectedMainsPowerOnDaliLevelDisplayValueOfCH2;
        private string selectedOperativeDaliLevelDisplayValueOfCH2;
        private string axisXLabel;
        private string axisXPostfix;
        private string axisYLabel;
        private string axisYPostfix;
        private PropertyStates standByDaliLevelForeground;
        private PropertyStates selectedMainsOnDaliLevelForeground;
        private CustomGroupBoxDM grpBoxStandyByDaliValue = new CustomGroupBoxDM();
        private CustomGroupBoxDM grpIsTouchDIMControlEnabled = new CustomGroupBoxDM();
        private CustomGroupBoxDM grpBoxOperativeDaliValue = new CustomGroupBoxDM();
        private CustomGroupBoxDM grpBoxMainsOnOutputValue = new CustomGroupBoxDM();
        private CustomGroupBoxDM grpSensors = new CustomGroupBoxDM();
        private CustomGroupBoxDM grpMainsFrequency = new CustomGroupBoxDM();
        private CustomGroupBoxDM grpCCTControlEnabled = new CustomGroupBoxDM();
        private List<T4Tlevel> standByLevelValues;
        private List<T4Tlevel> operativeLevelValues;
        private List<T4Tlevel> mainsOnOutputLevel;
        private List<KeyValuePair<int, string>> sourceFrequency;
        private List<KeyValuePair<int, string>> tdcfopholdTime;
        private List<KeyValuePair<int, string>> tdcfstandByholdeTime;
        private ObservableCollection<object> tickLinelabels;
        private ObservableCollection<object> axisXlabels;
        private ObservableCollection<object> axisYlabels;
        private ObservableCollection<T4TChartData> touchDimSensorDataList;
        private ObservableCollection<T4TChartData> daliMaxLevel;
        private ObservableCollection<T4TChartData> daliMinLevel;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="TouchDimVM"/> class.
        /// </summary>
        /// <param name="featureTDCF">the touch dim / corridor function feature</param>
        /// <param name="guid">id of the ECG</param>
        public TouchDimVM(FeatureTDCF featureTDCF, Guid guid)
            : this(featureTDCF, null, guid)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TouchDimVM"/> class.
        /// </summary>
        /// <param name="featureTDCF">the touch dim / corridor function feature</param>
        /// <param name="featureDaliSettings">the DALI settings of the ECG, null when not linked</param>
        /// <param name="guid">id of the ECG</param>
        public TouchDimVM(FeatureTDCF featureTDCF, FeatureDaliSettings featureDaliSettings, Guid guid)
        {
            this.guid = guid;
            this.featureTDCF = featureTDCF;
            this.featureDS = featureDaliSettings;
            this.Available = featureTDCF != null;
            if (featureTDCF == null)
            {
                return;
            }

            this.InitializeDuplexCommunicator(guid);
            this.IsBusy = true;
            this.BindDataModelToUI();
            this.IsBusy = false;
        }

        #endregion

        /// <summary>
        /// Operating modes of the touch dim feature on devices without TD/CF control mode
        /// properties.
        /// </summary>
        private enum ModeTouchDim
        {
            TouchDim = 0,
            TDAndCorridorMode = 1
        }

        #region Selection

        /// <summary>
        /// Gets or sets a value indicating whether the feature is selected for programming.
        /// </summary>
        public override bool Selected
        {
            get
            {
                return this.IsCurrentECGSelectedForProgramming && this.selected;
            }

            set
            {
                LogBook.Add(LogCategory.User, LogType.Detail, string.Format("User Input: Feature = {0}, Property = {1}, SetValue = {2}", this.Title, "Selected", value));
                this.featureTDCF.Programming = value;
                this.selected = value;
                this.RaisePropertyChanged(() => this.Selected);
                this.RaisePropertyChanged(() => this.CheckBoxIcon);
                this.GetLatest();
            }
        }

        /// <summary>
        /// Gets a value indicating whether the values can be edited.
        /// </summary>
        public override bool Enabled
        {
            get { return this.featureTDCF == null || (this.featureTDCF.Programming && this.IsCurrentECGSelectedForProgramming); }
        }

        #endregion

        #region Mode (ITDCFVM)

        /// <summary>
        /// Gets or sets a value indicating whether the ECG is controlled by DALI only.
        /// </summary>
        public bool DaliSelected
        {
            get
            {
                return this.daliSelected;
            }

            set
            {
                this.daliSelected = value;
                this.UpdateTDCFEnabledGroup("DaliSelected");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the corridor function (sensor mode) is selected.
        /// </summary>
        public bool CFSelected
        {
            get
            {
                return this.corridorSelected;
            }

            set
            {
                this.corridorSelected = value;
                this.UpdateTDCFEnabledGroup("CFSelected");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether a long push is evaluated.
        /// </summary>
        public bool LongPushEnabled
        {
            get
            {
                return this.longPushEnabled;
            }

            set
            {
                LogBook.Add(LogCategory.User, LogType.Detail, string.Format("User Input: Feature = {0}, Property = {1}, SetValue = {2}", this.Title, "LongPushEnabled", value));
                if (this.featureTDCF.TDConfigLongPush != null)
                {
                    this.featureTDCF.TDConfigLongPush.Value = Convert.ToInt32(value);
                }

                this.longPushEnabled = value;
                this.grpIsTouchDIMControlEnabled = this.featureTDCF.GetGroupState(() => this.ShortPushEnabled);
                this.RaisePropertyChanged(() => this.LongPushEnabled);
                this.RaisePropertyChanged(() => this.IsTouchDIMEnabledGroupState);
                this.SendToCorridorFunction("LongPushEnabled", value);
                this.GetFeatureState(this.featureTDCF);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether a double push is evaluated.
        /// </summary>
        public bool DoublePushEnabled
        {
            get
            {
                return this.doublePushEnabled;
            }

            set
            {
                LogBook.Add(LogCategory.User, LogType.Detail, string.Format("User Input: Feature = {0}, Property = {1}, SetValue = {2}", this.Title, "DoublePushEnabled", value));
                if (this.featureTDCF.TDConfigDoublePush != null)
                {
                    this.featureTDCF.TDConfigDoublePush.Value = Convert.ToInt32(value);
                }

                this.doublePushEnabled = value;
                this.grpIsTouchDIMControlEnabled = this.featureTDCF.GetGroupState(() => this.ShortPushEnabled);
                this.RaisePropertyChanged(() => this.DoublePushEnabled);
                this.RaisePropertyChanged(() => this.IsTouchDIMEnabledGroupState);
                this.SendToCorridorFunction("DoublePushEnabled", value);
                this.GetFeatureState(this.featureTDCF);
            }
        }

        /// <summary>
        /// Gets or sets the mains frequency.
        /// </summary>
        public int SelectedFrequency
        {
            get
            {
                return this.selectedFrequency;
            }

            set
            {
                if (this.featureTDCF.SelectedFrequency != null)
                {
                    this.featureTDCF.SelectedFrequency.Value = value;
                    this.grpMainsFrequency = this.featureTDCF.GetGroupState(() => this.SelectedFrequency);
                }

                this.selectedFrequency = value;
                this.RaisePropertyChanged(() => this.SelectedFrequency);
                this.RaisePropertyChanged(() => this.MainsFrequencyGroupStatus);
                this.RaisePropertyChanged(() => this.TDCFOpHoldeTime);
                this.RaisePropertyChanged(() => this.TDCFStandByHoldeTime);
                this.SendToCorridorFunction("SelectedFrequency", value);
                this.GetFeatureState(this.featureTDCF);
            }
        }

        /// <summary>
        /// Gets or sets the fade time to the operative level (key of <see cref="TDCFFadeTime"/>).
        /// </summary>
        public int SelectedFadeTimeOne
        {
            get
            {
                return this.selectedFadeTimeOne;
            }

            set
            {
                if (this.featureTDCF.FadeUpTime != null)
                {
                    this.featureTDCF.FadeUpTime.Value = value;
                }

                this.selectedFadeTimeOne = value;
                this.RaisePropertyChanged(() => this.SelectedFadeTimeOne);
                this.SendToCorridorFunction("SelectedFadeTimeOne", value);
                this.GetFeatureState(this.featureTDCF);
                this.UpdateChartDataWithDispatcher();
            }
        }

        /// <summary>
        /// Gets or sets the fade time to the standby level (key of <see cref="TDCFFadeTime"/>).
        /// </summary>
        public int SelectedFadeTimeThree
        {
            get
            {
                return this.selectedFadeTimeThree;
            }

            set
            {
                if (this.featureTDCF.FadeDownTime != null)
                {
                    this.featureTDCF.FadeDownTime.Value = value;
                }

                this.selectedFadeTimeThree = value;
                this.RaisePropertyChanged(() => this.SelectedFadeTimeThree);
                this.SendToCorridorFunction("SelectedFadeTimeThree", value);
                this.GetFeatureState(this.featureTDCF);
                this.UpdateChartDataWithDispatcher();
            }
        }

        /// <summary>
        /// Gets or sets the fade time to the second standby level.
        /// </summary>
        public int StandBy2FadeTime
        {
            get
            {
                return this.standBy2fadeTime;
            }

            set
            {
                if (this.featureTDCF.CFFadeTime2 != null)
                {
                    this.featureTDCF.CFFadeTime2.Value = value;
                }

                this.standBy2fadeTime = value;
                this.RaisePropertyChanged(() => this.StandBy2FadeTime);
                this.SendToCorridorFunction("StandBy2FadeTime", value);
                this.UpdateChartDataWithDispatcher();
            }
        }

        /// <summary>
        /// Gets or sets the hold time of the operative level (presence timeout).
        /// </summary>
        public int SelectedOptHoldTime
        {
            get
            {
                return this.selectedOptHoldTime;
            }

            set
            {
                if (this.featureTDCF.PSTimeout != null)
                {
                    this.featureTDCF.PSTimeout.Value = value;
                }

                this.selectedOptHoldTime = value;
                this.RaisePropertyChanged(() => this.SelectedOptHoldTime);
                this.GetFeatureState(this.featureTDCF);
                this.UpdateChartDataWithDispatcher();
            }
        }

        /// <summary>
        /// Gets a value indicating whether the second standby fade time exists.
        /// </summary>
        public bool TDCFFadetimeVisibility
        {
            get { return this.featureTDCF != null && this.featureTDCF.CFFadeTime2 != null; }
        }

        /// <summary>
        /// Gets a value indicating whether the fade times can be edited.
        /// </summary>
        public bool IsenabledTDCFFadeTime
        {
            get { return this.Enabled && this.TdCfEnabled; }
        }

        #endregion

        #region Sensors

        /// <summary>
        /// Gets or sets a value indicating whether the light sensor is used.
        /// </summary>
        public bool LightSensorEnabled
        {
            get
            {
                return this.lightSensorEnabled;
            }

            set
            {
                this.lightSensorEnabled = value;
                this.SetConfigState(this.featureTDCF.TDConfigLSEnabled, value);
                this.RaisePropertyChanged(() => this.LightSensorEnabled);
                this.RaisePropertyChanged(() => this.IsLightThresholdEnabled);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the presence sensor is used.
        /// </summary>
        public bool PresenceSensorEnabled
        {
            get
            {
                return this.presenceSensorEnabled;
            }

            set
            {
                this.presenceSensorEnabled = value;
                this.SetConfigState(this.featureTDCF.TDConfigPSEnabled, value);
                this.RaisePropertyChanged(() => this.PresenceSensorEnabled);
                this.RaisePropertyChanged(() => this.IsHolidayModeOptionEnabled);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the presence sensor is switched off
        /// automatically.
        /// </summary>
        public bool AutoDisablePSEnabled
        {
            get
            {
                return this.autoDisablePSEnabled;
            }

            set
            {
                this.autoDisablePSEnabled = value;
                this.SetConfigState(this.featureTDCF.TDConfigAutoDisPSEnabled, value);
                this.RaisePropertyChanged(() => this.AutoDisablePSEnabled);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the holiday mode is used.
        /// </summary>
        public bool HolidayModeEnabled
        {
            get
            {
                return this.holidayModeEnabled;
            }

            set
            {
                this.holidayModeEnabled = value;
                this.SetConfigState(this.featureTDCF.TDConfigHolidayEnabled, value);
                this.RaisePropertyChanged(() => this.HolidayModeEnabled);
            }
        }

        /// <summary>
        /// Gets a value indicating whether the light threshold can be edited.
        /// </summary>
        public bool IsLightThresholdEnabled
        {
            get { return this.Enabled && this.LightSensorEnabled; }
        }

        /// <summary>
        /// Gets or sets the light threshold of the light sensor.
        /// </summary>
        public decimal LightThreshold
        {
            get
            {
                return this.lightThreshold;
            }

            set
            {
                LogBook.Add(LogCategory.User, LogType.Detail, string.Format("User Input: Feature = {0}, Property = {1}, SetValue = {2}", this.Title, "LightThreshold", value));
                if (this.featureTDCF.LightThreshold != null)
                {
                    this.featureTDCF.LightThreshold.Value = value;
                }

                this.lightThreshold = value;
                this.RaisePropertyChanged(() => this.LightThreshold);
                this.grpSensors = this.featureTDCF.GetGroupState(() => this.LightThreshold);
                this.RaisePropertyChanged(() => this.SensorsgroupStatus);
                this.GetFeatureState(this.featureTDCF);
            }
        }

        #endregion

        #region Mains power on level (channel 1)

        /// <summary>
        /// Gets or sets the DALI level after mains power on.
        /// </summary>
        public int SelectedMainsOnDaliLevel
        {
            get
            {
                return this.selectedMainsOnDaliLevel;
            }

            set
            {
                if (this.featureTDCF.TDMainsOnLevel != null)
                {
                    this.featureTDCF.TDMainsOnLevel.Value = value;
                    this.grpBoxMainsOnOutputValue = this.featureTDCF.GetGroupState(() => this.SelectedMainsOnDaliLevel);
                }

                this.selectedMainsOnDaliLevel = value;
                this.RaisePropertyChanged(() => this.SelectedMainsOnDaliLevel);
                this.RaisePropertyChanged(() => this.SelectedMainsOnOutputLevel);
                this.RaisePropertyChanged(() => this.SelectedMainsOnDaliLevelDisplayValue);
                this.RaisePropertyChanged(() => this.SelectedMainsOnDaliLevelForeground);
                this.RaisePropertyChanged(() => this.MainsOnOutputlevelGroupBoxStatus);
                this.GetFeatureState(this.featureTDCF);
            }
        }

        /// <summary>
        /// Gets the output level after mains power on.
        /// </summary>
        public string SelectedMainsOnOutputLevel
        {
            get { return this.GetOutputLevelToBeDisplayedBasedonPowerONSettingsValue(this.SelectedMainsOnDaliLevel); }
        }

        /// <summary>
        /// Gets the DALI level after mains power on as shown; empty for the "last stored" value.
        /// </summary>
        public string SelectedMainsOnDaliLevelDisplayValue
        {
            get { return this.IsValueEqualsToOffValue(this.featureTDCF?.TDMainsOnLevel) || this.featureTDCF?.TDMainsOnLevel == null ? string.Empty : this.featureTDCF.TDMainsOnLevel.Value.ToString(); }
        }

        /// <summary>
        /// Gets the colour of the mains power on level.
        /// </summary>
        public PropertyStates SelectedMainsOnDaliLevelForeground
        {
            get { return this.Enabled && this.featureTDCF != null ? this.featureTDCF.GetPropertyState(() => this.SelectedMainsOnDaliLevel) : PropertyStates.Gray; }
        }

        /// <summary>
        /// Gets or sets the lowest mains power on level.
        /// </summary>
        public int MainsOnOutputLevelMin { get; set; }

        /// <summary>
        /// Gets or sets the highest mains power on level.
        /// </summary>
        public int MainsOnOutputLevelMax { get; set; }

        /// <summary>
        /// Gets the value meaning "last stored level", 0 when not supported.
        /// </summary>
        public int MainsOnOutputLevelOffValue
        {
            get { return this.IsMainsOnOutputLevelOffSupported ? this.featureTDCF.TDMainsOnLevel.Off : default(int); }
        }

        /// <summary>
        /// Gets a value indicating whether the "last stored level" is supported.
        /// </summary>
        public bool IsMainsOnOutputLevelOffSupported
        {
            get { return this.featureTDCF != null && this.featureTDCF.TDMainsOnLevel != null && this.featureTDCF.TDMainsOnLevel.IsOffSupported; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the last stored level is used after mains
        /// power on.
        /// </summary>
        public bool IsPowerONDALILightLevelChecked
        {
            get
            {
                return this.isPowerONDALILightLevelChecked;
            }

            set
            {
                this.isPowerONDALILightLevelChecked = value;
                if (this.featureTDCF.TDMainsOnLevel != null)
                {
                    this.SelectedMainsOnDaliLevel = this.GetValueToBeUpdatedInDataModelWhenlastStoredOptionIsChecked(this.SelectedMainsOnDaliLevel, value, this.featureTDCF.TDMainsOnLevel);
                }

                this.RaisePropertyChanged(() => this.IsPowerONDALILightLevelChecked);
            }
        }

        /// <summary>
        /// Gets the DALI/output level table of the mains power on level.
        /// </summary>
        public List<T4Tlevel> MainsOnOutputLevel
        {
            get { return this.mainsOnOutputLevel ?? (this.mainsOnOutputLevel = DataModelHelper.Instance.LoadLevelValues(1d, 256d)); }
        }

        /// <summary>
        /// Gets the group state of the mains power on levels.
        /// </summary>
        public CustomGroupBoxDM MainsOnOutputlevelGroupBoxStatus
        {
            get { return this.GroupStateWhileProgrammed(this.grpBoxMainsOnOutputValue); }
        }

        #endregion

        #region Operative level (channel 1)

        /// <summary>
        /// Gets or sets the operative DALI level.
        /// </summary>
        public int OperativeDaliLevel
        {
            get
            {
                return this.operativeDaliLevel;
            }

            set
            {
                if (this.featureTDCF.TDSwitchOnLevel != null)
                {
                    this.featureTDCF.TDSwitchOnLevel.Value = value;
                    this.grpBoxOperativeDaliValue = this.featureTDCF.GetGroupState(() => this.OperativeDaliLevel);
                }

                this.operativeDaliLevel = value;
                this.RaisePropertyChanged(() => this.OperativeDaliLevel);
                this.RaisePropertyChanged(() => this.OperativeOutputLevel);
                this.RaisePropertyChanged(() => this.OperativeDaliLevelDisplayValue);
                this.RaisePropertyChanged(() => this.OperativeDaliLevelForeground);
                this.RaisePropertyChanged(() => this.OperativeDaliGroupStatus);
                this.GetFeatureState(this.featureTDCF);
                this.UpdateChartDataWithDispatcher();
            }
        }

        /// <summary>
        /// Gets the operative output level.
        /// </summary>
        public string OperativeOutputLevel
        {
            get { return this.GetOutputLevelToBeDisplayedBasedonOperativeSettingsValue(this.OperativeDaliLevel); }
        }

        /// <summary>
        /// Gets the operative DALI level as shown; empty for the "last stored" value.
        /// </summary>
        public string OperativeDaliLevelDisplayValue
        {
            get { return this.IsValueEqualsToOffValue(this.featureTDCF?.TDSwitchOnLevel) || this.featureTDCF?.TDSwitchOnLevel == null ? string.Empty : this.featureTDCF.TDSwitchOnLevel.Value.ToString(); }
        }

        /// <summary>
        /// Gets the colour of the operative level.
        /// </summary>
        public PropertyStates OperativeDaliLevelForeground
        {
            get { return this.Enabled && this.featureTDCF != null ? this.featureTDCF.GetPropertyState(() => this.OperativeDaliLevel) : PropertyStates.Gray; }
        }

        /// <summary>
        /// Gets or sets the lowest operative level.
        /// </summary>
        public int OptDaliLevelMin { get; set; }

        /// <summary>
        /// Gets or sets the highest operative level.
        /// </summary>
        public int OptDaliLevelMax { get; set; }

        /// <summary>
        /// Gets the value meaning "last stored level", 0 when not supported.
        /// </summary>
        public int OperativeDaliLevelOffValue
        {
            get { return this.IsOperativeDaliLevelOffSupported ? this.featureTDCF.TDSwitchOnLevel.Off : default(int); }
        }

        /// <summary>
        /// Gets a value indicating whether the "last stored level" is supported.
        /// </summary>
        public bool IsOperativeDaliLevelOffSupported
        {
            get { return this.featureTDCF != null && this.featureTDCF.TDSwitchOnLevel != null && this.featureTDCF.TDSwitchOnLevel.IsOffSupported; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the last stored level is the operative level.
        /// </summary>
        public bool IsOperativeDALILevelOptionChecked
        {
            get
            {
                return this.isOperativeDALILevelOptionChecked;
            }

            set
            {
                this.isOperativeDALILevelOptionChecked = value;
                if (this.featureTDCF.TDSwitchOnLevel != null)
                {
                    this.OperativeDaliLevel = this.GetValueToBeUpdatedInDataModelWhenlastStoredOptionIsChecked(this.OperativeDaliLevel, value, this.featureTDCF.TDSwitchOnLevel);
                }

                this.RaisePropertyChanged(() => this.IsOperativeDALILevelOptionChecked);
            }
        }

        /// <summary>
        /// Gets the DALI/output level table of the operative level.
        /// </summary>
        public List<T4Tlevel> OperativeLevelValues
        {
            get { return this.operativeLevelValues ?? (this.operativeLevelValues = DataModelHelper.Instance.LoadLevelValues(1d, 256d)); }
        }

        /// <summary>
        /// Gets the group state of the operative levels.
        /// </summary>
        public CustomGroupBoxDM OperativeDaliGroupStatus
        {
            get { return this.GroupStateWhileProgrammed(this.grpBoxOperativeDaliValue); }
        }

        #endregion

        #region Limits and warnings

        /// <summary>
        /// Gets the physical minimum level of the ECG.
        /// </summary>
        public int PhysicalMinLevel
        {
            get { return this.featureDS != null ? this.featureDS.PhysicalMinLevel : 0; }
        }

        /// <summary>Gets the lowest standby level without warning.</summary>
        public double MinWarningStandbyDaliLevel
        {
            get { return this.minWarningStandbyDaliLevel; }
        }

        /// <summary>Gets the highest standby level without warning.</summary>
        public double MaxWarningStandbyDaliLevel
        {
            get { return this.maxWarningStandbyDaliLevel; }
        }

        /// <summary>Gets the lowest mains power on level without warning.</summary>
        public double MinWarningMainsOnOutputLevel
        {
            get { return this.minWarningMainsOnOutputLevel; }
        }

        /// <summary>Gets the highest mains power on level without warning.</summary>
        public double MaxWarningMainsOnOutputLevel
        {
            get { return this.maxWarningMainsOnOutputLevel; }
        }

        /// <summary>Gets the lowest operative level without warning.</summary>
        public double MinWarningOperativeDaliLevel
        {
            get { return this.minWarningOperativeDaliLevel; }
        }

        /// <summary>Gets the highest operative level without warning.</summary>
        public double MaxWarningOperativeDaliLevel
        {
            get { return this.maxWarningOperativeDaliLevel; }
        }

        /// <summary>
        /// Gets a value indicating whether the DALI settings use the linear dimming curve.
        /// </summary>
        public bool DimmingCurve
        {
            get { return this.dimmingCurve; }
        }

        #endregion

        #region Tunable white channel 2 push buttons and group states

        /// <summary>Gets a value indicating whether a short push changes the colour.</summary>
        public bool CCTControlShortPushEnabled
        {
            get { return this.cctControlShortPushEnabled; }
        }

        /// <summary>Gets a value indicating whether a long push changes the colour.</summary>
        public bool CCTControlLongPushEnabled
        {
            get { return this.cctControlLongPushEnabled; }
        }

        /// <summary>Gets a value indicating whether a double push changes the colour.</summary>
        public bool CCTControlDoublePushEnabled
        {
            get { return this.cctControlDoublePushEnabled; }
        }

        /// <summary>Gets the group state of the colour control push buttons.</summary>
        public CustomGroupBoxDM CCTControlEnabledGroupState
        {
            get
            {
                if (this.featureTDCF != null && this.featureTDCF.CCTControlShortPush != null)
                {
                    this.grpCCTControlEnabled = this.featureTDCF.GetGroupState(() => this.ShortPushEnabledofCH2);
                }

                return this.GroupStateWhileProgrammed(this.grpCCTControlEnabled);
            }
        }

        /// <summary>Gets the group state of the sensors.</summary>
        public CustomGroupBoxDM SensorsgroupStatus
        {
            get { return this.GroupStateWhileProgrammed(this.grpSensors); }
        }

        /// <summary>Gets the group state of the mains frequency.</summary>
        public CustomGroupBoxDM MainsFrequencyGroupStatus
        {
            get { return this.GroupStateWhileProgrammed(this.grpMainsFrequency); }
        }

        #endregion

        #region Chart

        /// <summary>
        /// Gets a value indicating whether the feature has a chart.
        /// </summary>
        public bool IsChartAvailableForTheFeature
        {
            get { return this.featureTDCF != null && this.CanShowChart; }
        }

        /// <summary>
        /// Gets a value indicating whether the chart is shown.
        /// </summary>
        public bool IsChartSectionVisible
        {
            get { return this.IsChartAvailableForTheFeature && this.IsTouchDimChartSelected; }
        }

        #endregion

        #region Private methods

        private CustomGroupBoxDM GroupStateWhileProgrammed(CustomGroupBoxDM groupState)
        {
            if (this.featureTDCF == null || !this.featureTDCF.Programming || !this.IsCurrentECGSelectedForProgramming)
            {
                groupState.AlertStatus = AlertStatus.None;
                groupState.Tooltip = string.Empty;
            }

            return groupState;
        }

        private void SetConfigState(PropertyBase<int> property, bool enabled)
        {
            if (property != null)
            {
                property.Value = Convert.ToInt32(enabled);
            }
        }

        private void SendToCorridorFunction(string propertyName, object value)
        {
            if (!this.IsBusy && this.duplexCommunicator != null)
            {
                this.duplexCommunicator.OnChanged(value, this.MsgDetails(this.FeatureName, new string[] { propertyName }, new string[] { this.guid + "CorridorFunctionalityVM" }));
            }
        }

        #endregion
    }
}
