/*
 * Backs an astro-dimming feature panel. It keeps schedule times, reference-schedule values, fade
 * times, chart data and group-box alert states for either a 3DIM or a 4DIM feature model. The
 * constructors hand the model and the tab guid to UpdateVMParameters, show both sections, and
 * create a broadcast communicator for the guid. They then take Selected from the model's
 * Programming flag and finish with GetFeatureState. The setters log user input, store the value
 * and raise change notifications. The sub-mode setter also asks for confirmation, writes to the
 * 4DIM model, moves the day-change time, rereads the group states and reruns the scheduler for the
 * stored date and month.
 */
using Syrovio.Tools.Logging;
using Syrovio.Tools.Mvvm;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Syrovio.Tuner4TRONIC.DataModel;
using Syrovio.Tuner4TRONIC.Common;
using System.Diagnostics.CodeAnalysis;
using Syrovio.Tuner4TRONIC.Resources.Properties;
using Syrovio.Wpf.Controls;
using Syrovio.Tuner4TRONIC.VM.DialogViewModel;
using Syrovio.Tuner4TRONIC.BL;
namespace Syrovio.Tuner4TRONIC.VM.FeaturesTabVM
{
    /// <summary>
    /// Class meant for AstroDim Info Display.
    /// </summary>
    [SuppressMessage("StyleCop.CSharp.MaintainabilityRules", "*", Justification = "May impact calculations")]
    [SuppressMessage("StyleCop.CSharp.DocumentationRules", "*", Justification = "Astro is a valid word")]
    public sealed partial class AstroDimVM : BaseFeatureVM
    {
        #region Private Variables
        /// <summary>
        /// Starts at 12:00. Only the 4DIM branch of the SelectedAstroDimSubMode setter changes it,
        /// after a confirmed change: sub-mode 0 gives 12:00, sub-modes 1 and 2 give 00:00, and any
        /// other value leaves the previous time in place.
        /// </summary>
        private TimeSpan dayChangedTime = new TimeSpan(12, 0, 0);
        /// <summary>
        /// Holds the date at 00:00 as read from DateTime.Now when the instance is built. It is
        /// never recalculated here, so it keeps that day's date for the life of the object.
        /// </summary>
        private DateTime realMidnightTime = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 0, 0, 0, 0);
        /// <summary>
        /// These six fields back ABScheduleTimeSR1 to SR6. Their setters write them without range
        /// or order checks.
        /// </summary>
        private DateTime abscheduleTimeSR1;
        private DateTime abscheduleTimeSR2;
        private DateTime abscheduleTimeSR3;
        private DateTime abscheduleTimeSR4;
        private DateTime abscheduleTimeSR5;
        private DateTime abscheduleTimeSR6;
        private ObservableCollection<AstroDIMChartData> astrodimChartData;
        private ObservableCollection<object> yearChartXAxislabels;
        private ObservableCollection<object> yearChartYAxislabels;
        private ObservableCollection<object> dayChartYAxislabels;
        private List<KeyValuePair<int, string>> astroFadeTime;
        private int astroFadeTimeValue;
        private bool avaliable;
        private List<ChartAxisValue> dayByChart;
        private List<AstroDIMChartData> dayByChartNodes;
        private ObservableCollection<object> dayChartXAxislabels;
        private double dayChartXAxisMaxValue;
        private double dayChartXAxisMinValue;
        private bool daylightSavingSelected;
        private DateTime defaultSunRiseValue;
        private DateTime defaultSunSetValue;
        private DuplexCommunicator duplexCommunicator;
        private IECGLocation ecgLocation;
        private FeatureDimmingMode featureDimmingMode;
        private FeatureOperatingCurrent featureOperatingCurrent;
        private bool is2DimDeviceSameAs4Dim;
        private bool isDayChartSelected;
        private bool isEnableFadeTimingGroupElement;
        private bool isManual;
        private bool lockLocationChange;
        private int loopCount;
        private double maxDimmingRange;
        private MessageBoxVM messageBoxVM;
        private double minDimmingRange;
        private DateTime mlscheduleTimeSR1;
        private DateTime mlscheduleTimeSR2;
        private DateTime mlscheduleTimeSR3;
        private DateTime mlscheduleTimeSR4;
        private DateTime mlscheduleTimeSR5;
        private DateTime mlscheduleTimeSR6;
        private double nominalLevel;
        /// <summary>
        /// Each editable group box keeps its own alert state. The three group-status getters return
        /// these only while the tab can be edited, and otherwise return grpBoxdefault.
        /// </summary>
        private CustomGroupBoxDM grpBoxSchedule = new CustomGroupBoxDM();
        private CustomGroupBoxDM grpBoxReferenceSchedule = new CustomGroupBoxDM();
        private CustomGroupBoxDM grpBoxFadeTiming = new CustomGroupBoxDM();
        private CustomGroupBoxDM grpBoxdefault = new CustomGroupBoxDM();
        private Dictionary<string, CustomGroupBoxDM> stateCollection = new Dictionary<string, CustomGroupBoxDM>();
        /// <summary>
        /// The 3DIM constructors pass a FeatureAstroDim3Dim to UpdateVMParameters and the 4DIM
        /// constructors pass a FeatureAstroDim4Dim. Later code checks whichever of these two fields
        /// is non-null. The non-4DIM branch of the sub-mode setter dereferences
        /// objfeatureAstroDim3Dim without a null check.
        /// </summary>
        private FeatureAstroDim3Dim objfeatureAstroDim3Dim;
        private FeatureAstroDim4Dim objfeatureAstroDim4Dim;
        private double rsoutputLevel1;
        private double rsoutputLevel2;
        private double rsoutputLevel3;
        private double rsoutputLevel4;
        private double rsoutputLevel5;
        private DateTime rstime2;
        private DateTime rstime3;
        private DateTime rstime4;
        private DateTime rstime5;
        private DateTime rstimeBasedTime2;
        private DateTime rstimeBasedTime3;
        private DateTime rstimeBasedTime4;
        private DateTime rstimeBasedTime5;
        private List<AstroSchedules> schedulerList;
        private bool selected;
        private int selectedDate;
        private LocationParameters selectedLocation;
        private int selectedMonth;
        private double soutputLevel1;
        private double soutputLevel2;
        private double soutputLevel3;
        private double soutputLevel4;
        private double soutputLevel5;
        private double soutputLevel6;
        private int switchOffFadeEnable;
        private List<KeyValuePair<decimal, string>> switchOffFadeTime;
        private decimal switchOffFadeTimeValue;
        private List<KeyValuePair<decimal, string>> switchOnFadeTime;
        private decimal switchOnFadeTimeValue;
        private ObservableCollection<AstroDIMChartData> switchOnTimeSeparator;
        private string xaxisLabel;
        private string xaxisLabelYearBy = "Month";
        private string yaxisLabel = "Output Level (%)";
        private string yaxisLabelYearBy = "Time (h)";
        private const int newY2Max = 110;
        /// <summary>
        /// The y-axis maximum starts at the constant newY2Max, which is 110.
        /// </summary>
        private int tbmaxYAxisValue = newY2Max;
        private ObservableCollection<AstroDIMChartData> yearChartVerticalLine;
        private ObservableCollection<AstroDIMChartData> dayByChartVerticalLine;
        private bool isChecked;
        private Guid guid;
        private bool isParametersSectionVisible;
        private bool isChartSectionVisible;
        private bool canShowChart;
        private string featureStateIcon;
        /// <summary>
        /// If any of these four flags is false, the ReferenceScheduleGroupStatus getter marks the
        /// reference-schedule box with an Info alert and an invalid-value tooltip.
        /// </summary>
        private bool isValidRSTime2;
        private bool isValidRSTime3;
        private bool isValidRSTime4;
        private bool isValidRSTime5;
        /// <summary>
        /// Every constructor creates this communicator from the tab guid and an empty string. It is
        /// separate from duplexCommunicator, which the IsChecked setter uses to send messages.
        /// </summary>
        private DuplexCommunicator duplexCommunicatortoBroadcast;
        private DelegateCommand outputlevelValidationCommand;
        private int selectedAstroDimSubModeValue;
        private ObservableCollection<CustomAstroDimSubModes<string, int, bool>> listofAstroDIMSubModetobeDisplayed;
        private CustomAstroDimSubModes<string, int, bool> selectedAstroDIMSubModeItem;
        private string defaultAstroDIMSubModeName;
        private DateTime rssdTriggeredTime3;
        private DateTime rssdTriggeredTime4;
        private DateTime rssdTriggeredTime5;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="AstroDimVM" /> class.
        /// </summary>
        /// <param name="featureAstroDim3DimVM">The feature astrodim.</param>
        /// <param name="featureDimmingMode">featureDimmingMode</param>
        /// <param name="featureOperatingCurrent">featureOperatingCurrent</param>
        /// <param name="guid">selected tab's guid</param>
        public AstroDimVM(FeatureAstroDim3Dim featureAstroDim3DimVM, FeatureDimmingMode featureDimmingMode, FeatureOperatingCurrent featureOperatingCurrent, Guid guid)
        {
            // These fields are set before UpdateVMParameters and GetFeatureState run, so both
            // calls see them already assigned.
            this.featureDimmingMode = featureDimmingMode;
            this.featureOperatingCurrent = featureOperatingCurrent;
            this.guid = guid;
            UpdateVMParameters(featureAstroDim3DimVM, guid);
            IsParametersSectionVisible = true;
            IsChartSectionVisible = true;
            // Removing the handler before adding it keeps exactly one subscription. Removing a
            // handler that was never added does nothing.
            duplexCommunicatortoBroadcast = new DuplexCommunicator(guid, string.Empty);
            duplexCommunicatortoBroadcast.NotifyChanged -= DuplexCommunicatortoBroadcast_NotifyChanged;
            duplexCommunicatortoBroadcast.NotifyChanged += DuplexCommunicatortoBroadcast_NotifyChanged;

            // Selected comes from the Programming flag. When a 4DIM model is present and its
            // interface types do not include Internal, its flag overrides the 3DIM one.
            if (objfeatureAstroDim3Dim != null)
            {
                this.selected = objfeatureAstroDim3Dim.Programming;
            }
            if (objfeatureAstroDim4Dim != null && !Enumerable.Contains(objfeatureAstroDim4Dim.DeviceInterfaceTypes, ApplicationConstants.ProgInterfaceType.Internal))
            {
                this.selected = objfeatureAstroDim4Dim.Programming;
            }
            // Selected is written through its backing field here, so both dependent notifications
            // are raised by hand.
            RaisePropertyChanged(() => this.Selected);
            RaisePropertyChanged(() => CheckBoxIcon);
            // The feature state is computed last, after the parameters and the selection are in
            // place.
            GetFeatureState(featureAstroDim3DimVM);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AstroDimVM" /> class.
        /// </summary>
        /// <param name="featureAstroDim4DimVM">The feature astro dim4 dim VM.</param>
        /// <param name="featureDimmingMode">featureDimmingMode</param>
        /// <param name="featureOperatingCurrent">featureOperatingCurrent</param>
        /// <param name="guid">selected tab's guid</param>
        public AstroDimVM(FeatureAstroDim4Dim featureAstroDim4DimVM, FeatureDimmingMode featureDimmingMode, FeatureOperatingCurrent featureOperatingCurrent, Guid guid)
        {
            this.featureDimmingMode = featureDimmingMode;
            this.featureOperatingCurrent = featureOperatingCurrent;
            this.guid = guid;
            UpdateVMParameters(featureAstroDim4DimVM, guid);
            IsParametersSectionVisible = true;
            IsChartSectionVisible = true;
            duplexCommunicatortoBroadcast = new DuplexCommunicator(guid, string.Empty);
            duplexCommunicatortoBroadcast.NotifyChanged -= DuplexCommunicatortoBroadcast_NotifyChanged;
            duplexCommunicatortoBroadcast.NotifyChanged += DuplexCommunicatortoBroadcast_NotifyChanged;
            if (objfeatureAstroDim3Dim != null)
            {
                this.selected = objfeatureAstroDim3Dim.Programming;
            }
            // This check adds a null test on DeviceInterfaceTypes before Contains runs.
            // Enumerable.Contains on a null source throws ArgumentNullException.
            if (objfeatureAstroDim4Dim != null && objfeatureAstroDim4Dim.DeviceInterfaceTypes != null && !Enumerable.Contains(objfeatureAstroDim4Dim.DeviceInterfaceTypes, ApplicationConstants.ProgInterfaceType.Internal))
            {
                this.selected = objfeatureAstroDim4Dim.Programming;
            }
            RaisePropertyChanged(() => this.Selected);
            RaisePropertyChanged(() => CheckBoxIcon);
            GetFeatureState(featureAstroDim4DimVM);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AstroDimVM" /> class.
        /// </summary>
        /// <param name="featureAstroDim3DimVM">The feature astro dim VM.</param>
        /// <param name="guid">selected tab's guid</param>
        public AstroDimVM(FeatureAstroDim3Dim featureAstroDim3DimVM, Guid guid)
        {
            // This overload leaves featureDimmingMode and featureOperatingCurrent unassigned and
            // does not subscribe to NotifyChanged on the broadcast communicator. Otherwise it
            // follows the same steps as the four-argument 3DIM constructor.
            this.guid = guid;
            UpdateVMParameters(featureAstroDim3DimVM, guid);
            IsParametersSectionVisible = true;
            IsChartSectionVisible = true;
            duplexCommunicatortoBroadcast = new DuplexCommunicator(guid, string.Empty);

            if (objfeatureAstroDim3Dim != null)
            {
                this.selected = objfeatureAstroDim3Dim.Programming;
            }
            if (objfeatureAstroDim4Dim != null && !Enumerable.Contains(objfeatureAstroDim4Dim.DeviceInterfaceTypes, ApplicationConstants.ProgInterfaceType.Internal))
            {
                this.selected = objfeatureAstroDim4Dim.Programming;
            }
            RaisePropertyChanged(() => this.Selected);
            RaisePropertyChanged(() => CheckBoxIcon);
            GetFeatureState(featureAstroDim3DimVM);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AstroDimVM" /> class.
        /// </summary>
        /// <param name="featureAstroDim4DimVM">The feature astro dim4 dim VM.</param>
        /// <param name="guid">selected tab's guid</param>
        public AstroDimVM(FeatureAstroDim4Dim featureAstroDim4DimVM, Guid guid)
        {
            // This is the 4DIM counterpart of the two-argument constructor. It also skips the
            // dimming-mode and operating-current fields and the NotifyChanged subscription.
            this.guid = guid;
            UpdateVMParameters(featureAstroDim4DimVM, guid);
            IsParametersSectionVisible = true;
            IsChartSectionVisible = true;
            duplexCommunicatortoBroadcast = new DuplexCommunicator(guid, string.Empty);
            if (objfeatureAstroDim3Dim != null)
            {
                this.selected = objfeatureAstroDim3Dim.Programming;
            }
            if (objfeatureAstroDim4Dim != null && objfeatureAstroDim4Dim.DeviceInterfaceTypes != null && !Enumerable.Contains(objfeatureAstroDim4Dim.DeviceInterfaceTypes, ApplicationConstants.ProgInterfaceType.Internal))
            {
                this.selected = objfeatureAstroDim4Dim.Programming;
            }
            RaisePropertyChanged(() => this.Selected);
            RaisePropertyChanged(() => CheckBoxIcon);
            GetFeatureState(featureAstroDim4DimVM);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AstroDimVM"/> class.
        /// </summary>
        public AstroDimVM(Guid guid)
        {
            // No feature model is passed here, so UpdateVMParameters and GetFeatureState are not
            // called. The Programming checks below read only whatever state the fields already
            // hold.
            this.guid = guid;
            IsParametersSectionVisible = true;
            IsChartSectionVisible = true;
            if (objfeatureAstroDim3Dim != null)
            {
                this.selected = objfeatureAstroDim3Dim.Programming;
            }
            if (objfeatureAstroDim4Dim != null && !Enumerable.Contains(objfeatureAstroDim4Dim.DeviceInterfaceTypes, ApplicationConstants.ProgInterfaceType.Internal))
            {
                this.selected = objfeatureAstroDim4Dim.Programming;
            }
            RaisePropertyChanged(() => this.Selected);
            RaisePropertyChanged(() => CheckBoxIcon);
            // The broadcast communicator is created last here, after the selection notifications,
            // which is unlike the other constructors.
            duplexCommunicatortoBroadcast = new DuplexCommunicator(guid, string.Empty);
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the ab schedule time SR1.
        /// </summary>
        /// <value>
        /// The ab schedule time SR1.
        /// </value>
        public DateTime ABScheduleTimeSR1
        {
            get
            {
                return this.abscheduleTimeSR1;
            }

            set
            {
                // The log entry records the raw value before it is stored, so even unchanged
                // values show up as user input.
                LogBook.Add(LogCategory.Info, LogType.Message, string.Format("User Input: Feature = {0}, Property = {1}, SetValue = {2}", this.Title, "ABScheduleTimeSR1", value));
                this.abscheduleTimeSR1 = value;
                RaisePropertyChanged(() => this.ABScheduleTimeSR1);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the feature is selected or not.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is checked; otherwise, <c>false</c>.
        /// </value>
        public override bool IsChecked
        {
            get
            {
                return this.isChecked;
            }

            set
            {
                LogBook.Add(LogCategory.Info, LogType.Message, string.Format("User Input: Feature = {0}, Property = {1}, SetValue = {2}", this.Title, "IsChecked", value));
                // The flag is stored before any message is sent, so receivers that read back
                // IsChecked see the new value.
                this.isChecked = value;
                if (this.duplexCommunicator != null)
                {
                    // With a checked box the message goes to guid+"StepDim3DIMVM" only. With an
                    // unchecked box it also goes to guid+"OperatingModeVM". For a guid g,
                    // unchecking targets "gStepDim3DIMVM" and "gOperatingModeVM". The boolean that
                    // OnChanged returns is not used.
                    if (this.duplexCommunicator.OnChanged(this.isChecked, MsgDetails(this.FeatureName, new string[] { "IsChecked" }, this.isChecked ? new string[] { string.Concat(this.guid, "StepDim3DIMVM") } : new string[] { string.Concat(this.guid, "StepDim3DIMVM"), string.Concat(this.guid, "OperatingModeVM") })))
                    {
                        // Intentionally Left This
                    }
                    // A second message carries the same IsChecked value to
                    // "CopyFeatureFromFileVM". It is sent independently of the first.
                    if (this.duplexCommunicator.OnChanged(this.isChecked, MsgDetails(this.FeatureName, new string[] { "IsChecked" }, new string[] { "CopyFeatureFromFileVM" })))
                    {
                        // Intentionally Left This
                    }
                }

                RaisePropertyChanged(() => this.IsChecked);
            }
        }

        /// <summary>
        /// Gets the feature state icon.
        /// </summary>
        /// <value>
        /// The feature state icon.
        /// </value>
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

        /// <summary>
        /// Gets or sets the ab schedule time SR2.
        /// </summary>
        /// <value>
        /// The ab schedule time SR2.
        /// </value>
        public DateTime ABScheduleTimeSR2
        {
            get
            {
                return this.abscheduleTimeSR2;
            }

            set
            {
                LogBook.Add(LogCategory.Info, LogType.Message, string.Format("User Input: Feature = {0}, Property = {1}, SetValue = {2}", this.Title, "ABScheduleTimeSR2", value));
                this.abscheduleTimeSR2 = value;
                RaisePropertyChanged(() => this.ABScheduleTimeSR2);
            }
        }

        /// <summary>
        /// Gets or sets the schedule group status.
        /// </summary>
        /// <value>
        /// The schedule group status.
        /// </value>
        public CustomGroupBoxDM ScheduleGroupStatus
        {
            get
            {
                // While the tab cannot be edited, the shared default box is returned, so the
                // schedule's own alert state is hidden but kept.
                if (!IsFeatureTabEnabledForEditing())
                {
                    return this.grpBoxdefault;
                }
                else
                {
                    return this.grpBoxSchedule;
                }
            }

            set
            {
                // The setter always writes the schedule box, even when the getter is returning the
                // default box. The stored value appears once editing is enabled.
                this.grpBoxSchedule = value;
                RaisePropertyChanged(() => this.ScheduleGroupStatus);
            }
        }

        /// <summary>
        /// Gets or sets the astro refrence schedule group status.
        /// </summary>
        /// <value>
        /// The astro refrence schedule group status.
        /// </value>
        public CustomGroupBoxDM ReferenceScheduleGroupStatus
        {
            get
            {
                if (!IsFeatureTabEnabledForEditing())
                {
                    return this.grpBoxdefault;
                }
                else
                {
                    // The getter sets an Info alert on the stored box when any reference time is
                    // invalid. It never clears that alert, so a later valid state depends on the
                    // box being replaced through the setter or the sub-mode setter.
                    if (!this.IsValidRSTime2 || !IsValidRSTime3 || !IsValidRSTime4 || !IsValidRSTime5)
                    {
                        this.grpBoxReferenceSchedule.AlertStatus = AlertStatus.Info;
                        this.grpBoxReferenceSchedule.Tooltip = Resources.Properties.Resources.IDS_InvalidValueFromFile;
                    }

                    return this.grpBoxReferenceSchedule;
                }
            }

            set
            {
                this.grpBoxReferenceSchedule = value;
                RaisePropertyChanged(() => this.ReferenceScheduleGroupStatus);
            }
        }

        /// <summary>
        /// Gets or sets the astro fade timing group status.
        /// </summary>
        /// <value>
        /// The astro fade timing group status.
        /// </value>
        public CustomGroupBoxDM FadeTimingGroupStatus
        {
            get
            {
                if (!IsFeatureTabEnabledForEditing())
                {
                    return this.grpBoxdefault;
                }
                else
                {
                    return this.grpBoxFadeTiming;
                }
            }

            set
            {
                this.grpBoxFadeTiming = value;
                RaisePropertyChanged(() => this.FadeTimingGroupStatus);
            }
        }

        /// <summary>
        /// Gets or sets the ab schedule time SR3.
        /// </summary>
        /// <value>
        /// The ab schedule time SR3.
        /// </value>
        public DateTime ABScheduleTimeSR3
        {
            get
            {
                return this.abscheduleTimeSR3;
            }

            set
            {
                LogBook.Add(LogCategory.Info, LogType.Message, string.Format("User Input: Feature = {0}, Property = {1}, SetValue = {2}", this.Title, "ABScheduleTimeSR3", value));
                this.abscheduleTimeSR3 = value;
                RaisePropertyChanged(() => this.ABScheduleTimeSR3);
            }
        }

        /// <summary>
        /// Gets or sets the ab schedule time SR4.
        /// </summary>
        /// <value>
        /// The ab schedule time SR4.
        /// </value>
        public DateTime ABScheduleTimeSR4
        {
            get
            {
                return this.abscheduleTimeSR4;
            }

            set
            {
                LogBook.Add(LogCategory.Info, LogType.Message, string.Format("User Input: Feature = {0}, Property = {1}, SetValue = {2}", this.Title, "ABScheduleTimeSR4", value));
                this.abscheduleTimeSR4 = value;
                RaisePropertyChanged(() => this.ABScheduleTimeSR4);
            }
        }

        /// <summary>
        /// Gets or sets the ab schedule time SR5.
        /// </summary>
        /// <value>
        /// The ab schedule time SR5.
        /// </value>
        public DateTime ABScheduleTimeSR5
        {
            get
            {
                return this.abscheduleTimeSR5;
            }

            set
            {
                LogBook.Add(LogCategory.Info, LogType.Message, string.Format("User Input: Feature = {0}, Property = {1}, SetValue = {2}", this.Title, "ABScheduleTimeSR5", value));
                this.abscheduleTimeSR5 = value;
                RaisePropertyChanged(() => this.ABScheduleTimeSR5);
            }
        }

        /// <summary>
        /// Gets or sets the ab schedule time SR6.
        /// </summary>
        /// <value>
        /// The ab schedule time SR6.
        /// </value>
        public DateTime ABScheduleTimeSR6
        {
            get
            {
                return this.abscheduleTimeSR6;
            }

            set
            {
                LogBook.Add(LogCategory.Info, LogType.Message, string.Format("User Input: Feature = {0}, Property = {1}, SetValue = {2}", this.Title, "ABScheduleTimeSR6", value));
                this.abscheduleTimeSR6 = value;
                RaisePropertyChanged(() => this.ABScheduleTimeSR6);
            }
        }

        /// <summary>
        /// Gets or sets the selected astro dim subMode.
        /// </summary>
        /// <value>
        /// The selected astro dim subMode.
        /// </value>
        public int SelectedAstroDimSubMode
        {
            get
            {
                return this.selectedAstroDimSubModeValue;
            }

            set
            {
                // The 4DIM path asks for confirmation and updates the device model. The LANVIDOR path
                // stores any value at once and only refreshes the reference-schedule group.
                if (this.Is4DIMType)
                {
                    // Reselecting the current sub-mode skips the confirmation and leaves the
                    // stored value and dayChangedTime unchanged.
                    if (this.selectedAstroDimSubModeValue != value)
                    {
                        // ModeChangeConfirmation gets the new value and then the current one. If
                        // it returns false, nothing is stored, but the notifications, the group
                        // refresh and the scheduler rerun below still happen.
                        if (this.ModeChangeConfirmation(value, this.selectedAstroDimSubModeValue))
                        {
                            this.selectedAstroDimSubModeValue = value;
                            if (this.objfeatureAstroDim4Dim != null)
                            {
                                // The confirmed sub-mode is written to the 4DIM model, which keeps
                                // the device data in step with this view model.
                                this.objfeatureAstroDim4Dim.AstroDimSubMode.Value = this.selectedAstroDimSubModeValue;
                            }
                            // For example, confirming a change from 0 to 1 moves the day-change
                            // time from 12:00 to 00:00, and changing back to 0 restores 12:00.
                            if (value == 0)
                            {
                                this.dayChangedTime = new TimeSpan(12, 0, 0);
                            }
                            else if (value == 1)
                            {
                                this.dayChangedTime = new TimeSpan(0, 0, 0);
                            }
                            else if (value == 2)
                            {
                                this.dayChangedTime = new TimeSpan(0, 0, 0);
                            }
                        }

                        // This is raised whenever the value differs from the stored one, including
                        // when the change is declined.
                        RaisePropertyChanged(() => this.DayChangedTime);
                    }

                    // Group states are read back from the feature after every set. This lets a
                    // declined or repeated selection still refresh the alerts. The calls assume
                    // objfeatureAstroDim4Dim is set whenever Is4DIMType is true.
                    this.grpBoxSchedule = this.objfeatureAstroDim4Dim.GetGroupState(() => this.SelectedAstroDimSubMode);
                    // The reference-schedule state is read through RSOutputLevel1, so the model
                    // returns that group's state for the 4DIM model.
                    this.grpBoxReferenceSchedule = this.objfeatureAstroDim4Dim.GetGroupState(() => this.RSOutputLevel1);
                    RaisePropertyChanged(() => this.ScheduleGroupStatus);
                    RaisePropertyChanged(() => this.ReferenceScheduleGroupStatus);
                    RaisePropertyChanged(() => this.SelectedAstroDimSubMode);
                    // Recomputing the feature state after the group boxes are replaced lets the
                    // tab icon reflect the new alerts.
                    GetFeatureState(this.objfeatureAstroDim4Dim);
                }
                else
                {
                    // This branch stores any value without confirmation and does not touch
                    // dayChangedTime or the model's sub-mode. It rereads only the
                    // reference-schedule group from the 3DIM model.
                    this.selectedAstroDimSubModeValue = value;
                    RaisePropertyChanged(() => this.SelectedAstroDimSubMode);
                    this.grpBoxReferenceSchedule = this.objfeatureAstroDim3Dim.GetGroupState(() => this.RSOutputLevel1);
                    RaisePropertyChanged(() => this.ScheduleGroupStatus);
                    RaisePropertyChanged(() => this.ReferenceScheduleGroupStatus);
                    GetFeatureState(this.objfeatureAstroDim3Dim);
                }

                // This runs for both device types and every set, including declined ones. It
                // recomputes the schedule from the stored selectedDate and selectedMonth.
                SetSchedulerValue(this.selectedDate, this.selectedMonth);
            }
        }

        /// <summary>
        /// Gets or sets the selected astro dim subMode item.
        /// </summary>
        /// <value>
        /// The selected astro dim subMode itemn.
        /// </value>
        public CustomAstroDimSubModes<string, int, bool> SelectedAstroDIMSubModeItem
        {
            get
            {
                return this.selectedAstroDIMSubModeItem;
            }

            set
            {
                // A null item is ignored, so clearing the selection from the view keeps the last
                // item. Notifications for SelectedAstroDimSubMode and the list are raised, but the
                // integer sub-mode itself is not changed here.
                if (value != null)
                {
                    this.selectedAstroDIMSubModeItem = value;
                    RaisePropertyChanged(() => this.SelectedAstroDIMSubModeItem);
                    RaisePropertyChanged(() => this.SelectedAstroDimSubMode);
                    RaisePropertyChanged(() => this.ListofAstroDIMSubMode);
                }
            }
        }

        /// <summary>
        /// Gets or sets the ListofAstroDIMSubMode.
        /// </summary>
        /// <value>
        /// The ListofAstroDIMSubMode.
        /// </value>
        public ObservableCollection<CustomAstroDimSubModes<string, int, bool>> ListofAstroDIMSubMode
        {
            get
            {
                return this.listofAstroDIMSubModetobeDisplayed;
            }

            set
            {
                // The list is replaced, not copied. A new collection needs a fresh notification
                // for the view to rebind.
                this.listofAstroDIMSubModetobeDisplayed = value;
                RaisePropertyChanged(() => this.ListofAstroDIMSubMode);
            }
        }

        /// <summary>
        /// Gets or sets the default AstroDIMSubModeName.
        /// </summary>
        /// <value>
        /// The default AstroDIMSubModeName.
        /// </value>
        public string DefaultAstroDIMSubModeName
        {
            get
            {
                return this.defaultAstroDIMSubModeName;
            }

            set
            {
                this.defaultAstroDIMSubModeName = value;
                RaisePropertyChanged(() => this.DefaultAstroDIMSubModeName);
            }
        }

        /// <summary>
        /// Gets or sets the astro dim chart data.
        /// </summary>
        /// <value>
        /// The astro dim chart data.
        /// </value>
        public ObservableCollection<AstroDIMChartData> AstroDimChartData
        {
            get
            {
                // The getter creates an empty collection on first use, so it never returns null.
                // Setting null causes a new empty collection to be created on the next read.
                if (this.astrodimChartData == null)
                {
                    this.astrodimChartData = new ObservableCollection<AstroDIMChartData>();
                }

                return this.astrodimChartData;
            }

            set
            {
                this.astrodimChartData = value;
                RaisePropertyChanged(() => this.AstroDimChartData);
            }
        }

        #endregion
    }
}
