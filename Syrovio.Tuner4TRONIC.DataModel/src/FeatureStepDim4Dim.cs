/*
 * Holds the Step-DIM settings of a feature and turns them into a colour-coded summary and into
 * validation states for the editor. There are two output levels (nominal and SD level) and four
 * timing keys (start fade, hold, end fade and switch-on fade). Level colours come from the rated
 * dimming range, the physical minimum of an optional operating-current feature, and each level's
 * own limits. Timing keys are checked against the shared lookup lists in ConstantListValues.
 * GetGroupState maps a changed property name to one of three cached group boxes and rewrites that
 * box's alert and tooltip in place. Whether the selected dimming mode allows the feature decides
 * editability, which controls both the colouring and the summary display flag. FeatureSummary is
 * the plain container that ToSummary fills, and ToSummary dereferences every level and timing
 * property, so all of them must be assigned first.
 */
using Syrovio.Tuner4TRONIC.Common;
using Syrovio.Tuner4TRONIC.Common.Helpers;
using Syrovio.Tuner4TRONIC.DataModel.Helper;
using Syrovio.Tuner4TRONIC.Resources;
using Syrovio.Tuner4TRONIC.Resources.Properties;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Windows.Media;

namespace Syrovio.Tuner4TRONIC.DataModel
{
    /// <summary>
    /// Step-DIM Feature class
    /// </summary>
    [Serializable]
    public class FeatureStepDim4Dim : FeatureBase
    {
        #region Private Variables

        /// <summary>
        /// Lower bound for the nominal level's first Red check, recomputed on every call of the
        /// nominal-level state method. It is the larger of the rated minimum and the physical
        /// minimum only when that larger value is at or above the current nominal level; otherwise
        /// it is just the rated minimum.
        /// </summary>
        private double minWarningNominallevel;
        /// <summary>
        /// Same kind of bound for the SD level, recomputed by the SD-level state method from the SD
        /// level's current value.
        /// </summary>
        private double minWarningSDLevel;

        /// <summary>
        /// Source of the physical minimum level, set only by the one-argument constructor. With the
        /// parameterless constructor it stays null, so the level colours fall back to Black or Gray
        /// and the physical-minimum warning is skipped.
        /// </summary>
        private FeatureOperatingCurrent featureOperatingCurrent;

        /// <summary>
        /// Marked NonSerialized, so a serialized copy of the feature does not carry it and it is
        /// null afterwards until SDLevelCurrent is set again.
        /// </summary>
        [NonSerialized]
        private PropertyBase<int> stepDimLevelCurrent;

        /// <summary>
        /// Marked NonSerialized like the SD level, so it is null after deserialization until
        /// SDNominalLevelCurrent is set again.
        /// </summary>
        [NonSerialized]
        private PropertyBase<int> stepDimNominalLevelCurrent;

        private FeatureDimmingMode featureDimmingMode;

        /// <summary>
        /// Box for the output-levels group. GetGroupState returns this same instance for the
        /// nominal-level case and for any unknown name. OutputLevelGroupValidation rewrites its
        /// alert and tooltip in place, so anyone holding the instance sees the latest result.
        /// </summary>
        CustomGroupBoxDM nominalLevelgrpbox = new CustomGroupBoxDM();
        /// <summary>
        /// Box for the switch-on timing group, reused and overwritten by each
        /// SwitchOnTimingGroupValidation call.
        /// </summary>
        CustomGroupBoxDM switchOnTiminggrpbox = new CustomGroupBoxDM();
        /// <summary>
        /// Box for the start, hold and end timing group, reused and overwritten by each
        /// SDTimingHoldTimeGroupValidation call.
        /// </summary>
        CustomGroupBoxDM sdtiminggrpbox = new CustomGroupBoxDM();

        #endregion

        #region Properties

        #region public Properties

        /// <summary>
        /// Gets or Sets the data of FeatureDimmingMode.
        /// </summary>
        public FeatureDimmingMode FeatureDimmingMode
        {
            get { return featureDimmingMode; }
            set { featureDimmingMode = value; }
        }

        /// <summary>
        /// Gets the data of selected dimming mode.
        /// </summary>
        public CustomDimmingModes<string, List<MPCModeSetting>, List<MPCModeSetting>, bool, List<string>> SelectedDimmingMode
        {
            get
            {
                // Returns the ModesCollection entry whose Value equals the selected mode's Value,
                // so the result is the collection's own object rather than the selection itself.
                // Find yields null when no entry matches, and without a dimming-mode feature null
                // is returned directly.
                if (featureDimmingMode != null)
                    return this.featureDimmingMode.ModesCollection.Find(x => x.Value == this.featureDimmingMode.SelectedDimmingMode.Value);
                else
                    return null;
            }
        }

        /// <summary>
        /// Gets or Sets the list of Dimming modes supported.
        /// </summary>
        public override List<string> SupportedDimmingModes { get; set; }

        /// <summary>
        /// Display In Summary
        /// </summary>
        public override bool DisplayInSummary
        {
            get
            {
                // ToSummary passes this flag to the summary and to each of its six properties, so
                // a feature the current dimming mode does not allow is flagged there as not
                // displayed.
                return this.IsFeatureTabEnabledForEditing();
            }
        }

        /// <summary>
        /// Gets or Sets PropertyBase object for EndFadeTime.
        /// </summary>
        [ResetableAttribute(true)]
        [ProgrammableDLLParameter]
        public PropertyBase<int> EndFadeTime { get; set; }

        /// <summary>
        /// Gets or sets collection of EndFadeTimes.
        /// </summary>
        public List<KeyValuePair<int, string>> EndFadeTimeCollection { get; set; }

        /// <summary>
        /// Gets Feature order for Step-DIM.
        /// </summary>
        public override int FeatureOrder
        {
            get
            {
                return 15;
            }
        }

        /// <summary>
        /// Gets or Sets PropertyBase object for HoldTime.
        /// </summary>
        [ResetableAttribute(true)]
        [ProgrammableDLLParameter]
        public PropertyBase<int> HoldTime { get; set; }

        /// <summary>
        /// Gets or sets collection of HoldTimes.
        /// </summary>
        public List<KeyValuePair<int, string>> HoldTimeCollection { get; set; }
        
        /// <summary>
        /// Gets or Sets the SDLevelCurrent.
        /// </summary>
        [ResetableAttribute(true)]
        [ProgrammableDLLParameter]
        public PropertyBase<int> SDLevelCurrent
        {
            get
            {
                return stepDimLevelCurrent;
            }
            set
            {
                this.stepDimLevelCurrent = value;
                // Stores the new object without any range check and notifies listeners; range and
                // limit checks happen later in GetPropertyState and GetGroupState.
                this.RaisePropertyChanged(() => this.SDLevelCurrent);
            }
        }

        /// <summary>
        /// Gets or Sets the SDNominalLevelCurrent.
        /// </summary>
        [ResetableAttribute(true)]
        [ProgrammableDLLParameter]
        public PropertyBase<int> SDNominalLevelCurrent
        {
            get
            {
                return stepDimNominalLevelCurrent;
            }
            set
            {
                this.stepDimNominalLevelCurrent = value;
                // Stored unchecked like SDLevelCurrent; colouring and group validation read its
                // Value, Off, MinValue and MaxValue later.
                this.RaisePropertyChanged(() => this.SDNominalLevelCurrent);
            }
        }

        /// <summary>
        /// Gets or Sets PropertyBase object for start fade time.
        /// </summary>
        [ResetableAttribute(true)]
        [ProgrammableDLLParameter]
        public PropertyBase<int> StartFadeTime { get; set; }

        /// <summary>
        /// Gets or sets collection of start fade time.
        /// </summary>
        public List<KeyValuePair<int, string>> StartFadeTimeCollection { get; set; }

        /// <summary>
        /// Gets or Sets PropertyBase object for switch on fade time.
        /// </summary>
        [ResetableAttribute(true)]
        [ProgrammableDLLParameter]
        public PropertyBase<int> SwitchOnFadeTime { get; set; }

        /// <summary>
        /// Gets or sets collection of switch on fade time.
        /// </summary>
        public List<KeyValuePair<int, string>> SwitchOnFadeTimeCollection { get; set; }


        #endregion

        #endregion

        #region Constructor

        /// <summary>
        /// Constructor for FeatureStepDim4Dim class.
        /// </summary>
        public FeatureStepDim4Dim()
        {

        }

        /// <summary>
        /// Constructor for FeatureStepDim4Dim.
        /// </summary>
        /// <param name="featureOperatingCurrent">Feature Operating Current.</param>
        public FeatureStepDim4Dim(FeatureOperatingCurrent featureOperatingCurrent)
        {
            this.featureOperatingCurrent = featureOperatingCurrent;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// To get Description for End Fade Time.
        /// </summary>
        /// <param name="endFadeTimeValue">End Fade Time.</param>
        /// <returns>End Fade Time.</returns>
        public string GetEndFadeTime(int endFadeTimeValue)
        {
            // Maps a stored key to its display text from the shared EndFadeTimes list. The "OFF"
            // entry is returned as is, and any other text gets " (mm:ss)" appended. Find returns a
            // default pair with a null Value for an unknown key, so such a key yields just "
            // (mm:ss)". An absent list yields an empty string.
            if (ConstantListValues.Instance.EndFadeTimes != null)
            {
                var selectedEndFadeTime = ConstantListValues.Instance.EndFadeTimes.Find(x => x.Key == endFadeTimeValue);
                if (selectedEndFadeTime.Value == ("OFF"))
                {
                    return selectedEndFadeTime.Value;
                }
                else
                {
                    return selectedEndFadeTime.Value + " (mm:ss)";
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// To get Description for Hold Time.
        /// </summary>
        /// <param name="holdTimeValue">Hold Time.</param>
        /// <returns>Hold Time.</returns>
        public string GetHoldTime(int holdTimeValue)
        {
            // Same lookup and suffix rule as GetEndFadeTime, reading the HoldTimes list.
            if (ConstantListValues.Instance.HoldTimes != null)
            {
                var selectedHoldTime = ConstantListValues.Instance.HoldTimes.Find(x => x.Key == holdTimeValue);
                if (selectedHoldTime.Value == ("OFF"))
                {
                    return selectedHoldTime.Value;
                }
                else
                {
                    return selectedHoldTime.Value + " (mm:ss)";
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// To get Description for start fade time.
        /// </summary>
        /// <param name="startFadeTimeValue">Start fade time.</param>
        /// <returns>Start fade time.</returns>
        public string GetStartFadeTime(int startFadeTimeValue)
        {
            // Same lookup and suffix rule, reading the StartFadeTimes list.
            if (ConstantListValues.Instance.StartFadeTimes != null)
            {
                var selectedStartFadeTime = ConstantListValues.Instance.StartFadeTimes.Find(x => x.Key == startFadeTimeValue);
                if (selectedStartFadeTime.Value == ("OFF"))
                {
                    return selectedStartFadeTime.Value;
                }
                else
                {
                    return selectedStartFadeTime.Value + " (mm:ss)";
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// To get Description for switch on fade time.
        /// </summary>
        /// <param name="switchOnFadeTimeValue">Switch on fade time.</param>
        /// <returns>Switch on fade time.</returns>
        public string GetSwitchOnFadeTime(int switchOnFadeTimeValue)
        {
            // Same lookup and suffix rule, reading the SwitchOnFadeTimes list.
            if (ConstantListValues.Instance.HoldTimes != null)
            {
                var selectedSwitchonFadeTime = ConstantListValues.Instance.SwitchOnFadeTimes.Find(x => x.Key == switchOnFadeTimeValue);
                if (selectedSwitchonFadeTime.Value == ("OFF"))
                {
                    return selectedSwitchonFadeTime.Value;
                }
                else
                {
                    return selectedSwitchonFadeTime.Value + " (mm:ss)";
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// To get full feature summary.
        /// </summary>
        /// <returns>Summary</returns>
        public override FeatureSummary ToSummary()
        {
            // Builds one summary carrying the title, display flag, programming flag and UI flag,
            // then three groups in a fixed order: output levels, SD timing and start-up time.
            FeatureSummary summary = new FeatureSummary(DataModelHelper.Instance.GetFeatureTitle(Resources.Properties.Resources.IDS_StepDIM), this.DisplayInSummary, this.Programming, this.IsFeatureDisplayedInUI);
            FeatureSummaryGroup outputLevelsGroup = new FeatureSummaryGroup(LanguageHandler.GetValue("IDS_OutputLevels"));
            FeatureSummaryGroup timingGroup = new FeatureSummaryGroup(LanguageHandler.GetValue("IDS_SDTiming"));
            FeatureSummaryGroup startUpTimeGroup = new FeatureSummaryGroup(LanguageHandler.GetValue("IDS_StartUPTime"));

            // Replaces the list the FeatureSummary constructor already created, so the groups
            // appear exactly in the order they are added here.
            summary.Groups = new List<FeatureSummaryGroup>();
            summary.Groups.Add(outputLevelsGroup);
            summary.Groups.Add(timingGroup);
            summary.Groups.Add(startUpTimeGroup);

            outputLevelsGroup.Properties = new List<FeatureSummaryProperty>();
            timingGroup.Properties = new List<FeatureSummaryProperty>();
            startUpTimeGroup.Properties = new List<FeatureSummaryProperty>();
            // Level display strings are the raw integer followed by " %", so a nominal value of 80
            // shows as "80 %". The integer value and default are passed alongside.
            var SDNomLevelDefaultValue = SDNominalLevelCurrent.DefaultValue + " %";
            var SDNomLevelValue = SDNominalLevelCurrent.Value + " %";

            // The row colour comes from GetPropertyState using the property's own name, which
            // takes the summary path. Where editing is disabled or references are missing, the
            // state is Black rather than Gray; the helper then turns the state into a colour.
            outputLevelsGroup.Properties.Add(new FeatureSummaryProperty(PgmName, DataModelHelper.Instance.GetColorBasedonPropertyState(this.GetPropertyState(() => this.SDNominalLevelCurrent)), this.DisplayInSummary, LanguageHandler.GetValue("IDS_NominalLevel"), SDNominalLevelCurrent.Value, SDNominalLevelCurrent.DefaultValue, SDNomLevelValue, SDNomLevelDefaultValue, ""));

            var SDLevelDefaultValue = SDLevelCurrent.DefaultValue + " %";
            var SDLevelValue = SDLevelCurrent.Value + " %";

            outputLevelsGroup.Properties.Add(new FeatureSummaryProperty(PgmName, DataModelHelper.Instance.GetColorBasedonPropertyState(this.GetPropertyState(() => this.SDLevelCurrent)), this.DisplayInSummary, LanguageHandler.GetValue("IDS_SDLevel"), SDLevelCurrent.Value, SDLevelCurrent.DefaultValue, SDLevelValue, SDLevelDefaultValue, ""));

            // Timing rows are always black. Their text comes from the lookup helpers, called for
            // both the current key and the default key.
            timingGroup.Properties.Add(new FeatureSummaryProperty(PgmName, System.Windows.Media.Brushes.Black, this.DisplayInSummary, LanguageHandler.GetValue("IDS_SDStartFadeTime"), StartFadeTime.Value, StartFadeTime.DefaultValue, this.GetStartFadeTime(StartFadeTime.Value), this.GetStartFadeTime(StartFadeTime.DefaultValue), ""));

            timingGroup.Properties.Add(new FeatureSummaryProperty(PgmName, System.Windows.Media.Brushes.Black, this.DisplayInSummary, LanguageHandler.GetValue("IDS_SDHoldTime"), HoldTime.Value, HoldTime.DefaultValue, this.GetHoldTime(HoldTime.Value), this.GetHoldTime(HoldTime.DefaultValue), ""));

            timingGroup.Properties.Add(new FeatureSummaryProperty(PgmName, System.Windows.Media.Brushes.Black, this.DisplayInSummary, LanguageHandler.GetValue("IDS_SDEndFadeTime"), EndFadeTime.Value, EndFadeTime.DefaultValue, this.GetEndFadeTime(EndFadeTime.Value), this.GetEndFadeTime(EndFadeTime.DefaultValue), ""));

            // The switch-on fade time is the only row in the start-up group.
            startUpTimeGroup.Properties.Add(new FeatureSummaryProperty(PgmName, System.Windows.Media.Brushes.Black, this.DisplayInSummary, LanguageHandler.GetValue("IDS_StartUpFadeTime"), SwitchOnFadeTime.Value, SwitchOnFadeTime.DefaultValue, this.GetSwitchOnFadeTime(SwitchOnFadeTime.Value), this.GetSwitchOnFadeTime(SwitchOnFadeTime.DefaultValue), ""));

            return summary;
        }

        /// <summary>
        /// Feature is enabled for editing based on the available dimming modes
        /// </summary>
        /// <returns>true or false</returns>
        public bool IsFeatureTabEnabledForEditing()
        {
            // Editing is allowed when no dimming mode resolves or no supported modes are listed;
            // only when both exist does the helper's rule check decide. The null tests run first,
            // so SelectedDimmingMode.Value is read only when the mode is present.
            return this.SelectedDimmingMode == null || this.SupportedDimmingModes == null || DataModelHelper.Instance.ValidateRulesToEnableFeature(SelectedDimmingMode.Value, this.SupportedDimmingModes.ToList());
        }

        #endregion

        #region Property Level validations

        /// <summary>
        /// Gets the property state of each property
        /// </summary>
        /// <typeparam name="T">Property dependent</typeparam>
        /// <param name="action">To get the property name</param>
        /// <returns>Property State of each property</returns>
        public override PropertyStates GetPropertyState<T>(Expression<Func<T>> action)
        {
            // Takes the member name from a lambda such as () => this.SDLevelCurrent. A body that
            // is not a member access leaves the name empty and falls to the default Black state.
            var propertyName = string.Empty;
            if (action.Body is MemberExpression)
            {
                propertyName = ((MemberExpression)action.Body).Member.Name;

            }

            switch (propertyName)
            {
                // The full property names pass isSummary true, so non-editable or unconfigured
                // cases return Black. The names NominalLevel and SDLevel pass false and get Gray
                // in those cases.
                case "SDNominalLevelCurrent":
                    if (this.SDNominalLevelCurrent != null)
                    {
                        return GetPropertystatesBasedonNominalCurrentUI(this.SDNominalLevelCurrent.Value, true);
                    }
                    // A null property breaks out of the switch and ends at the final Black return.
                    break;

                case "SDLevelCurrent":
                    if (this.SDLevelCurrent != null)
                    {
                        return GetPropertystatesBasedonSDLevelCurrentUI(this.SDLevelCurrent.Value, true);
                    }
                    break;

                case "NominalLevel":
                    if (this.SDNominalLevelCurrent != null)
                    {
                        return GetPropertystatesBasedonNominalCurrentUI(this.SDNominalLevelCurrent.Value, false);
                    }
                    break;

                case "SDLevel":
                    if (this.SDLevelCurrent != null)
                    {
                        return GetPropertystatesBasedonSDLevelCurrentUI(this.SDLevelCurrent.Value, false);
                    }
                    break;
                default:
                    return PropertyStates.Black;
            }
            return PropertyStates.Black;
        }

        /// <summary>
        /// Gets the group state of the property changed
        /// </summary>
        /// <typeparam name="T">Property Dependent</typeparam>
        /// <param name="action">To get the property name</param>
        /// <returns>CustomGroupBoxDM object</returns>
        public override CustomGroupBoxDM GetGroupState<T>(Expression<Func<T>> action)
        {
            // Extracts the member name the same way GetPropertyState does and defers to the string
            // overload, so only names that overload recognises change a group box.
            var propertyName = string.Empty;
            if (action.Body is MemberExpression)
            {
                propertyName = ((MemberExpression)action.Body).Member.Name;
            }
           return GetGroupState(propertyName);
        }

        /// <summary>
        /// Gets the group state of the property changed
        /// </summary>
        /// <param name="propertyName">The property name</param>
        /// <returns>CustomGrupBoxDM object</returns>
        public CustomGroupBoxDM GetGroupState(string propertyName)
        {
            // Each case validates one group-box field and returns that same instance. If a needed
            // reference is missing, the box is returned as its last validation left it. Any
            // unrecognised name returns the output-levels box untouched.
            switch (propertyName)
            {
                case "NominalLevel":
                    // Both levels are required because the output-levels check looks at them
                    // together.
                    if (this.SDNominalLevelCurrent != null && this.SDLevelCurrent != null)
                        return OutputLevelGroupValidation(this.SDNominalLevelCurrent.Value, this.SDLevelCurrent.Value, ref nominalLevelgrpbox);
                    break;
                case "SelectedSwitchOnFadeTime":
                    if (this.SwitchOnFadeTime != null)
                        return SwitchOnTimingGroupValidation(this.SwitchOnFadeTime.Value, ref switchOnTiminggrpbox);
                    return switchOnTiminggrpbox;
                case "SelectedStartFadeTime":
                    if (this.HoldTime != null && this.StartFadeTime != null && this.EndFadeTime != null)
                        return SDTimingHoldTimeGroupValidation(ref sdtiminggrpbox);
                    return sdtiminggrpbox;
                default:
                    return nominalLevelgrpbox;
            }
            return nominalLevelgrpbox;
        }

        /// <summary>
        /// Gets the group states of the given properties
        /// </summary>
        /// <param name="propertyList">To get the propertyList </param>
        /// <returns>CustomGrupBoxDM object as List</returns>
        public override IEnumerable<CustomGroupBoxDM> GetGroupStateList(List<string> propertyList)
        {
            // This is an iterator, so nothing is validated until the sequence is enumerated, and
            // each enumeration re-runs GetGroupState for every name. A duplicate name validates
            // the same box again and yields the same instance twice.
            foreach (var item in propertyList)
            {
                yield return GetGroupState(item);
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// With editing enabled and all references present: a value of 0 or the Off value is Black;
        /// a value below the warning minimum or above the rated maximum is Red; a value below the
        /// property's lower bound or above its MaxValue is Red; anything else is Black. In every
        /// other case the result is Black for summaries and Gray for the editor.
        /// </summary>
        private PropertyStates GetPropertystatesBasedonNominalCurrentUI(int value, bool isSummary = false)
        {
            if (this.IsFeatureTabEnabledForEditing())
            {
                // Lower bound for the second Red check: the Off value when Off is supported,
                // otherwise MinValue.
                var sdNominalofflevel = SDNominalLevelCurrent.IsOffSupported ? SDNominalLevelCurrent.Off : SDNominalLevelCurrent.MinValue;
                if (RatedDimmingRange != null && featureOperatingCurrent != null && SDNominalLevelCurrent != null)
                {
                    if (value == 0)
                        return PropertyStates.Black;
                    else
                    {
                        // The threshold is chosen from the property's current value, not from the
                        // value argument. Example: rated minimum 10, physical minimum 15, current
                        // nominal 12. Since 15 >= 12 the bound is 15 and 12 turns Red. With a
                        // current nominal of 20 the bound drops to 10 and 20 passes this check.
                        if (Math.Max(this.RatedDimmingRange.MinValue, featureOperatingCurrent.PhysicalMinLevel) >= this.SDNominalLevelCurrent.Value)
                        {
                            minWarningNominallevel = Convert.ToDouble(Math.Max(this.RatedDimmingRange.MinValue, featureOperatingCurrent.PhysicalMinLevel));
                        }
                        else
                        {
                            minWarningNominallevel = this.RatedDimmingRange.MinValue;
                        }
                        // Off is tested before either range check, so an Off value is never Red
                        // even when it lies outside both ranges.
                        if (value == SDNominalLevelCurrent.Off)
                        {
                            return PropertyStates.Black;
                        }

                        if (value < minWarningNominallevel || value > this.RatedDimmingRange.MaxValue)
                        {
                            return PropertyStates.Red;
                        }

                        if (value < sdNominalofflevel || value > this.SDNominalLevelCurrent.MaxValue)
                        {
                            return PropertyStates.Red;
                        }
                        return PropertyStates.Black;
                    }

                }
                else
                {
                    if (isSummary)
                        return PropertyStates.Black;
                    else
                        return PropertyStates.Gray;
                }
            }
            else
            {
                if (isSummary)
                    return PropertyStates.Black;
                else
                    return PropertyStates.Gray;
            }
        }

        /// <summary>
        /// Colours the SD level with the same rules as the nominal level, except that a value of 0
        /// is not special-cased; it goes through the Off test and the range checks.
        /// </summary>
        private PropertyStates GetPropertystatesBasedonSDLevelCurrentUI(int value, bool isSummary = false)
        {
            if (this.IsFeatureTabEnabledForEditing())
            {
                var sdLevelofflevel = SDLevelCurrent.IsOffSupported ? SDLevelCurrent.Off : SDLevelCurrent.MinValue;
                if (this.RatedDimmingRange != null && featureOperatingCurrent != null && this.SDNominalLevelCurrent != null)
                {
                    // The threshold is chosen from the SD level's current value, as in the nominal
                    // case.
                    if (Math.Max(this.RatedDimmingRange.MinValue, featureOperatingCurrent.PhysicalMinLevel) >= this.SDLevelCurrent.Value)
                    {
                        minWarningSDLevel = Convert.ToDouble(Math.Max(this.RatedDimmingRange.MinValue, featureOperatingCurrent.PhysicalMinLevel));
                    }
                    else
                    {
                        minWarningSDLevel = this.RatedDimmingRange.MinValue;
                    }
                    if (value == SDLevelCurrent.Off)
                    {
                        return PropertyStates.Black;
                    }

                    if (value < minWarningSDLevel || value > this.RatedDimmingRange.MaxValue)
                    {
                        return PropertyStates.Red;
                    }

                    if (value < sdLevelofflevel || value > this.SDLevelCurrent.MaxValue)
                    {
                        return PropertyStates.Red;
                    }
                    return PropertyStates.Black;

                }
                else
                {
                    if (isSummary)
                        return PropertyStates.Black;
                    else
                        return PropertyStates.Gray;
                }
            }
            else
            {
                if (isSummary)
                    return PropertyStates.Black;
                else
                    return PropertyStates.Gray;
            }
        }

        /// <summary>
        /// Checks the output-levels group in priority order. Both levels outside their own
        /// MinValue-to-MaxValue ranges gives an Error with the invalid-from-file tooltip. Otherwise
        /// the nominal level out of range, then the SD level out of range, gives an Error naming
        /// that value. Otherwise a non-Off level below the physical minimum gives a Warning.
        /// Otherwise the alert is cleared.
        /// </summary>
        private CustomGroupBoxDM OutputLevelGroupValidation(int nominalLevel, int sdlevel, ref CustomGroupBoxDM customgrpbox)
        {
            // Example with both ranges 10 to 100: nominal 5 with SD 120 hits this branch. Nominal
            // 5 with SD 50 falls through to the next block, which reports the value 5 as out of
            // range.
            if (SDNominalLevelCurrent != null && SDNominalLevelCurrent.Value != SDNominalLevelCurrent.Off)
            {
                if (SDNominalLevelCurrent.Value < SDNominalLevelCurrent.MinValue || SDNominalLevelCurrent.Value > SDNominalLevelCurrent.MaxValue)
                {
                    if (SDLevelCurrent != null && SDLevelCurrent.Value != SDLevelCurrent.Off)
                    {
                        if (SDLevelCurrent.Value < SDLevelCurrent.MinValue || SDLevelCurrent.Value > SDLevelCurrent.MaxValue)
                        {
                            customgrpbox.AlertStatus = AlertStatus.Error;
                            customgrpbox.Tooltip = Resources.Properties.Resources.IDS_InvalidValueFromFile;
                            return customgrpbox;
                        }
                    }
                }
            }
            if (SDNominalLevelCurrent != null && SDNominalLevelCurrent.Value != SDNominalLevelCurrent.Off)
            {
                if (SDNominalLevelCurrent.Value < SDNominalLevelCurrent.MinValue || SDNominalLevelCurrent.Value > SDNominalLevelCurrent.MaxValue)
                {
                    customgrpbox.AlertStatus = AlertStatus.Error;
                    customgrpbox.Tooltip = string.Format(Resources.Properties.Resources.IDS_ValueOutOfRange, SDNominalLevelCurrent.Value);
                    return customgrpbox;
                }
            }
            if (SDLevelCurrent != null && SDLevelCurrent.Value != SDLevelCurrent.Off)
            {
                if (SDLevelCurrent.Value < SDLevelCurrent.MinValue || SDLevelCurrent.Value > SDLevelCurrent.MaxValue)
                {
                    customgrpbox.AlertStatus = AlertStatus.Error;
                    customgrpbox.Tooltip = string.Format(Resources.Properties.Resources.IDS_ValueOutOfRange, SDLevelCurrent.Value);
                    return customgrpbox;
                }
            }
            // The range checks above read the properties, while this warning uses the level
            // arguments; GetGroupState passes the current values, so the two agree there. Without
            // an operating-current feature this step is skipped and the alert is cleared.
            if (this.featureOperatingCurrent != null)
            {
                if ((nominalLevel != SDNominalLevelCurrent.Off && nominalLevel < featureOperatingCurrent.PhysicalMinLevel) || (sdlevel != SDLevelCurrent.Off && sdlevel < featureOperatingCurrent.PhysicalMinLevel))
                {
                    customgrpbox.AlertStatus = AlertStatus.Warning;
                    // The tooltip shows the physical minimum rounded to two decimals.
                    customgrpbox.Tooltip = string.Format(Resources.Properties.Resources.IDS_TDOutOfRange, Math.Round(featureOperatingCurrent.PhysicalMinLevel, 2));
                    return customgrpbox;
                }
            }
            // Reaching this point clears any Error or Warning an earlier call left on the reused
            // box.
            customgrpbox.AlertStatus = AlertStatus.None;
            customgrpbox.Tooltip = string.Empty;
            return customgrpbox;
        }

        /// <summary>
        /// The group is valid when the current switch-on fade key appears in the SwitchOnFadeTimes
        /// list. For an unknown key Find returns a default pair with a null Value, which sets an
        /// Error with the invalid-from-file tooltip.
        /// </summary>
        private CustomGroupBoxDM SwitchOnTimingGroupValidation(int switchOnTiming, ref CustomGroupBoxDM switchonTiminggrp)
        {
            if (ConstantListValues.Instance.HoldTimes != null)
            {
                var switchon = ConstantListValues.Instance.SwitchOnFadeTimes.Find(x => x.Key == this.SwitchOnFadeTime.Value);
                if (switchon.Value != null)
                {
                    switchonTiminggrp.AlertStatus = AlertStatus.None;
                    switchonTiminggrp.Tooltip = string.Empty;
                    return switchonTiminggrp;
                }
                else
                {
                    switchonTiminggrp.AlertStatus = AlertStatus.Error;
                    switchonTiminggrp.Tooltip = Resources.Properties.Resources.IDS_InvalidValueFromFile;
                    return switchonTiminggrp;
                }
            }
            else
            {
                switchonTiminggrp.AlertStatus = AlertStatus.None;
                switchonTiminggrp.Tooltip = string.Empty;
            }
            return switchonTiminggrp;
        }

        /// <summary>
        /// Looks up the start fade, hold and end fade keys in their lists, where a null Value means
        /// the key is not listed. For example, a hold key of 7 with no entry keyed 7 sets an Error
        /// even if the other two keys are known. All three keys must be found for the alert to be
        /// cleared.
        /// </summary>
        private CustomGroupBoxDM SDTimingHoldTimeGroupValidation(ref CustomGroupBoxDM sdtiminggrpbox)
        {
            if (ConstantListValues.Instance.HoldTimes != null || ConstantListValues.Instance.StartFadeTimes != null || ConstantListValues.Instance.EndFadeTimes != null)
            {
                var holdtime = ConstantListValues.Instance.HoldTimes.Find(x => x.Key == this.HoldTime.Value);
                var startfade = ConstantListValues.Instance.StartFadeTimes.Find(x => x.Key == this.StartFadeTime.Value);
                var endfade = ConstantListValues.Instance.EndFadeTimes.Find(x => x.Key == this.EndFadeTime.Value);
                if (holdtime.Value == null || startfade.Value == null || endfade.Value == null)
                {
                    sdtiminggrpbox.AlertStatus = AlertStatus.Error;
                    sdtiminggrpbox.Tooltip = Resources.Properties.Resources.IDS_InvalidValueFromFile;
                    return sdtiminggrpbox;
                }
                else
                {
                    sdtiminggrpbox.AlertStatus = AlertStatus.None;
                    sdtiminggrpbox.Tooltip = string.Empty;
                    return sdtiminggrpbox;
                }
            }
            else
            {
                sdtiminggrpbox.AlertStatus = AlertStatus.None;
                sdtiminggrpbox.Tooltip = string.Empty;
            }

            return sdtiminggrpbox;
        }


        #endregion

    }

    /// <summary>
    /// Feature summary
    /// </summary>
    public class FeatureSummary
    {
        #region Private variables

        /// <summary>
        /// Backing value for FeaturetobeCompared; ToSummary fills it from the feature's
        /// DisplayInSummary.
        /// </summary>
        private bool featuretobeCompared;
        /// <summary>
        /// A summary defaults to being programmed and to ECG programming; the other flags start
        /// false and the name starts empty.
        /// </summary>
        private bool tobeProgrammed = true;
        private bool applicationMode;
        private bool reworkIsSelected;
        private bool isEcgProgramming = true;
        private string name = string.Empty;

        #endregion

        #region Constructor

        /// <summary>
        /// To initialize a new instance of FeatureSummary class
        /// </summary>
        public FeatureSummary()
        {

        }

        /// <summary>
        /// To initialize a new instance of FeatureSummary class
        /// </summary>
        /// <param name="name">Name of the feature</param>
        /// <param name="featurestobecompared">Display in summary</param>
        /// <param name="tobeProgrammed">Feature to be programmed</param>
        /// <param name="isFeatureDisplayedInUI">Determines if feature is to be displayed in UI or not</param>
        public FeatureSummary(string name, bool featurestobecompared, bool tobeProgrammed, bool isFeatureDisplayedInUI)
        {
            // The flags passed in are stored as they are; ApplicationMode, ReworkIsSelected and
            // IsEcgProgramming keep their field defaults.
            this.FeaturetobeProgrammed = tobeProgrammed;
            this.featuretobeCompared = featurestobecompared;
            this.name = name;
            this.IsFeatureDisplayedInUI = isFeatureDisplayedInUI;
            // Starts with an empty group list so callers can add groups without creating the list
            // themselves.
            this.Groups = new List<FeatureSummaryGroup>();
        }

        #endregion

        #region Public properties

        /// <summary>
        /// Gets or Sets the groups related to a feature
        /// </summary>
        public List<FeatureSummaryGroup> Groups { get; set; }

        /// <summary>
        /// Gets or Sets the name of the feature
        /// </summary>
        public string Name
        {
            get
            {
                return this.name;
            }

            set
            {
                this.name = value;
            }
        }

        /// <summary>
        /// Gets or Sets the icon of the feature (Red colowr) If feature is not tobe programmmed.
        /// </summary>
        public string FeatureNotTobeProgrammedIcon { get; set; }

        /// <summary>
        /// Gets or Sets whether to display in summary 
        /// </summary>
        public bool FeaturetobeCompared
        {
            get
            {
                return this.featuretobeCompared;
            }

            set
            {
                this.featuretobeCompared = value;
            }
        }

        /// <summary>
        /// Gets or Sets whether feature is selected or not.
        /// </summary>
        public bool FeaturetobeProgrammed
        {
            get
            {
                return this.tobeProgrammed;
            }

            set
            {
                this.tobeProgrammed = value;
            }
        }

        /// <summary>
        /// Gets or Sets whether the application mode is selected or not.
        /// </summary>
        public bool ApplicationMode
        {
            get
            {
                return this.applicationMode;
            }

            set
            {
                this.applicationMode = value;
            }
        }

        /// <summary>
        /// Gets or Sets whether the rework is selected or not.
        /// </summary>
        public bool ReworkIsSelected
        {
            get
            {
                return this.reworkIsSelected;
            }

            set
            {
                this.reworkIsSelected = value;
            }
        }

        /// <summary>
        /// Gets or Sets whether Ecg feature programming will take place or not
        /// </summary>
        public bool IsEcgProgramming
        {
            get
            {
                return this.isEcgProgramming;
            }

            set
            {
                this.isEcgProgramming = value;
            }
        }

        /// <summary>
        /// Gets or Sets whether feature is to be displayed in UI or not
        /// </summary>
        public bool IsFeatureDisplayedInUI
        {
            get;
            set;
        }
        #endregion
    }
}
