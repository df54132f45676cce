using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Windows.Media;
using Syrovio.Tuner4TRONIC.Common.Helpers;
using Syrovio.Tuner4TRONIC.DataModel.Helper;
using Syrovio.Tuner4TRONIC.Resources;

namespace Syrovio.Tuner4TRONIC.DataModel
{
    /// <summary>
    /// Class Repesentes the feature presencedetection
    /// </summary>
    [Serializable]
    public class FeaturePresenceDetection : FeatureBase
    {
        /// <summary>
        /// The end fade time.
        /// </summary>
        [NonSerialized]
        private PropertyBase<int> endFadeTime;

        /// <summary>
        /// field represents the obj of the class FeatureOperatingCurrent
        /// </summary>
        private FeatureOperatingCurrent featureOperatingCurrent;

        /// <summary>
        /// The hold time.
        /// </summary>
        [NonSerialized]
        private PropertyBase<int> holdTime;

        /// <summary>
        /// The output level.
        /// </summary>
        [NonSerialized]
        private PropertyBase<int> outputLevel;

        /// <summary>
        /// The start fade time.
        /// </summary>
        [NonSerialized]
        private PropertyBase<int> startFadeTime;

        /// <summary>
        /// The minimum valid range of the output.
        /// </summary>
        private double minOutputRange;

        /// <summary>
        /// The maximum valid range of the output.
        /// </summary>
        private double maxOutputRange;

        /// <summary>
        /// The dimming mode feature.
        /// </summary>
        private FeatureDimmingMode featureDimmingMode;

        /// <summary>
        /// Sets the OutputLevel group state.
        /// </summary>
        /// <value>
        /// The Presence Detection outputlevel group.
        /// </value>
        private CustomGroupBoxDM outputLevelGrpBox = new CustomGroupBoxDM();

        /// <summary>
        /// Sets the startfade time and Holdtime.grpstates
        /// </summary>
        /// <value>
        /// The grp box presence detection.
        /// </value>
        private CustomGroupBoxDM grpBoxPDTiming = new CustomGroupBoxDM();

        /// <summary>
        /// Initializes a new instance of the <see cref="FeaturePresenceDetection"/> class.
        /// </summary>
        public FeaturePresenceDetection()
        {
        }

    
        /// <summary>
        /// Initializes a new instance of the <see cref="FeaturePresenceDetection"/> class.
        /// </summary>
        /// <param name="featureOperatingCurrent">The feature operating current.</param>
        public FeaturePresenceDetection(FeatureOperatingCurrent featureOperatingCurrent)
        {
            this.featureOperatingCurrent = featureOperatingCurrent;
        }

        /// <summary>
        /// Gets a value indicating whether [display in summary].
        /// </summary>
        /// <value>
        /// <c>true</c> if [display in summary]; otherwise, <c>false</c>.
        /// </value>
        public override bool DisplayInSummary
        {
            get
            {
                // Summary visibility follows edit enablement, which is also true when no dimming
                // mode or supported list has been set.
                return IsFeatureTabEnabledForEditing();
            }
        }

        /// <summary>
        /// feature dimming mode instance
        /// </summary>
        public FeatureDimmingMode FeatureDimmingMode { get { return featureDimmingMode; } set { featureDimmingMode = value; } }
     
        /// <summary>
        /// Gets the selected dimming mode.
        /// </summary>
        /// <value>
        /// The selected dimming mode.
        /// </value>
        public CustomDimmingModes<string, List<MPCModeSetting>, List<MPCModeSetting>, bool, List<string>> SelectedDimmingMode
        {
            get
            {
                if (featureDimmingMode != null && featureDimmingMode.ModesCollection != null)
                {
                    // Returns null when no mode in the collection matches the selected value, and
                    // IsFeatureTabEnabledForEditing then treats the feature as enabled.
                    return featureDimmingMode.ModesCollection.Find(x => x.Value == featureDimmingMode.SelectedDimmingMode.Value);
                }
                return null;
            }
        }

        /// <summary>
        /// Gets or sets the supported dimming modes.
        /// </summary>
        /// <value>
        /// The supported dimming modes.
        /// </value>
        public override List<string> SupportedDimmingModes { get; set; }

        /// <summary>
        /// Gets or sets the endFadeTime.
        /// </summary>
        /// <value>
        /// The endFadeTime.
        /// </value>
        [Resetable(true)]
        [ProgrammableDLLParameter]
        public PropertyBase<int> EndFadeTime
        {
            get
            {
                return endFadeTime;
            }
            set
            {
                endFadeTime = value;
                RaisePropertyChanged(() => EndFadeTime);
            }
        }

        /// <summary>
        /// Gets the feature order.
        /// </summary>
        /// <value>
        /// The feature order.
        /// </value>
        public override int FeatureOrder
        {
            get
            {
                return 17;
            }
        }

        /// <summary>
        /// Gets or sets the holdTime.
        /// </summary>
        /// <value>
        /// The holdTime.
        /// </value>
        [Resetable(true)]
        [ProgrammableDLLParameter]
        public PropertyBase<int> HoldTime
        {
            get
            {
                return holdTime;
            }
            set
            {
                holdTime = value;
                RaisePropertyChanged(() => HoldTime);
            }
        }

        /// <summary>
        /// Gets or sets the Minimum valid range of the output.
        /// </summary>
        /// <value>
        /// The minimum valid range of the output.
        /// </value>
        public double MinOutputRange
        {
            get
            {
                return minOutputRange;
            }
            set
            {
                minOutputRange = value;
                RaisePropertyChanged(() => MinOutputRange);
            }
        }

        /// <summary>
        /// Gets or sets the maximum valid range of the output.
        /// </summary>
        /// <value>
        /// The maximum valid range of the output.
        /// </value>

        public double MaxOutputRange
        {
            get
            {
                return maxOutputRange;
            }
            set
            {
                maxOutputRange = value;
                RaisePropertyChanged(() => MaxOutputRange);
            }
        }

        /// <summary>
        /// Gets or sets the OutputLevel.
        /// </summary>
        /// <value>
        /// The OutputLevel.
        /// </value>
        [Resetable(true)]
        [ProgrammableDLLParameter]
        public PropertyBase<int> OutputLevel
        {
            get
            {
                return outputLevel;
            }
            set
            {
                outputLevel = value;
                RaisePropertyChanged(() => OutputLevel);
            }
        }

        /// <summary>
        /// Gets or sets the startFadeTime.
        /// </summary>
        /// <value>
        /// The startFadeTime.
        /// </value>
        [Resetable(true)]
        [ProgrammableDLLParameter]
        public PropertyBase<int> StartFadeTime
        {
            get
            {
                return startFadeTime;
            }
            set
            {
                startFadeTime = value;
                RaisePropertyChanged(() => StartFadeTime);
            }
        }

        /// <summary>
        /// Gets the physical minimum level.
        /// </summary>
        /// <value>
        /// The physical minimum level.
        /// </value>
        public double PhysicalMinLevel
        {
            get
            {
                if (featureOperatingCurrent != null)
                {
                    return featureOperatingCurrent.PhysicalMinLevel;
                }
                // Without an operating current feature the physical minimum is 0, so the
                // physical-minimum checks never fire for non-negative levels.
                return 0;
            }
        }

        /// <summary>
        /// Get end fade time
        /// </summary>
        /// <param name="endFadeTimeValue">passes end fade time actual value</param>
        /// <returns>return end fade time</returns>
        public string GetEndFadeTime(int endFadeTimeValue)
        {
            if (ConstantListValues.Instance.EndFadeTimes != null)
            {
                var value = ConstantListValues.Instance.EndFadeTimes.Find(x => x.Key == endFadeTimeValue);
                string converedValue = string.Empty;
                // The match is case-sensitive: only the exact text "OFF" is shown bare. Any other
                // entry gets the suffix, e.g. "01:30" becomes "01:30 (mm:ss)".
                if (value.Value == "OFF")
                {
                    converedValue = value.Value;
                }
                else
                {
                    converedValue = value.Value + " (mm:ss)";
                }
                return converedValue;
            }
            else
            {
                // A list that has not been loaded gives empty text instead of throwing.
                return string.Empty;
            }
        }

        /// <summary>
        /// Get hold time value
        /// </summary>
        /// <param name="holdTimeValue">pass hold time actual value</param>
        /// <returns>Hold time value</returns>
        public string GetHoldTime(int holdTimeValue)
        {
            if (ConstantListValues.Instance.HoldTimes != null)
            {
                var value = ConstantListValues.Instance.HoldTimes.Find(x => x.Key == holdTimeValue);
                string converedValue = string.Empty;
                if (value.Value == "OFF")
                {
                    converedValue = value.Value;
                }
                else
                {
                    converedValue = value.Value + " (mm:ss)";
                }
                return converedValue;
            }
            else
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Get start fade time
        /// </summary>
        /// <param name="startFadeTimeValue">passes start fade timed actual value</param>
        /// <returns>return start fade time</returns>
        public string GetStartFadeTime(int startFadeTimeValue)
        {
            if (ConstantListValues.Instance.StartFadeTimes != null)
            {
                var value = ConstantListValues.Instance.StartFadeTimes.Find(x => x.Key == startFadeTimeValue);
                string converedValue = string.Empty;
                if (value.Value == "OFF")
                {
                    converedValue = value.Value;
                }
                else
                {
                    converedValue = value.Value + " (mm:ss)";
                }
                return converedValue;
            }
            else
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Converts the data to summary.
        /// </summary>
        /// <returns>
        /// Feature summary
        /// </returns>
        public override FeatureSummary ToSummary()
        {
            FeatureSummary presenceDetectionSummary = new FeatureSummary(Resources.LanguageHandler.GetValue("IDS_PresenceDetection"), this.DisplayInSummary, Programming, this.IsFeatureDisplayedInUI);

            FeatureSummaryGroup outputlevelGroupList = new FeatureSummaryGroup(Resources.LanguageHandler.GetValue("IDS_OutputLevels"));
            FeatureSummaryGroup grpPDTimingCurrentValue = new FeatureSummaryGroup(Resources.LanguageHandler.GetValue("IDS_PDTiming"));
            presenceDetectionSummary.Groups = new List<FeatureSummaryGroup>();
            presenceDetectionSummary.Groups.Add(outputlevelGroupList);
            presenceDetectionSummary.Groups.Add(grpPDTimingCurrentValue);
            outputlevelGroupList.Properties = new List<FeatureSummaryProperty>();
            grpPDTimingCurrentValue.Properties = new List<FeatureSummaryProperty>();

            // The output level rows read the backing field directly. The lambda () => outputLevel
            // resolves to the lowercase name, which GetPropertyState handles as summary mode:
            // black instead of gray when editing is disabled.
            string defValue = this.outputLevel.DefaultValue + " %";
            string curValue = this.outputLevel.Value + " %";
            outputlevelGroupList.Properties.Add(new FeatureSummaryProperty(this.PgmName, DataModelHelper.Instance.GetColorBasedonPropertyState(this.GetPropertyState(() => outputLevel)), this.DisplayInSummary, Resources.LanguageHandler.GetValue("IDS_PDLevel"), this.outputLevel.Value, this.outputLevel.DefaultValue, curValue, defValue, string.Empty));

            string defFadeValue = this.GetStartFadeTime(this.StartFadeTime.DefaultValue);
            string currentFadeValue = this.GetStartFadeTime(this.StartFadeTime.Value);
            // Timing rows are always black; only the output level row carries a state colour.
            grpPDTimingCurrentValue.Properties.Add(new FeatureSummaryProperty(this.PgmName, Brushes.Black, this.DisplayInSummary, Resources.LanguageHandler.GetValue("IDS_PDStartFadeTime"), this.StartFadeTime.Value, this.StartFadeTime.DefaultValue, currentFadeValue, defFadeValue, string.Empty));

            string defEndFadeTime = this.GetEndFadeTime(this.EndFadeTime.DefaultValue);
            string curEndFadeTime = this.GetEndFadeTime(this.EndFadeTime.Value);
            grpPDTimingCurrentValue.Properties.Add(new FeatureSummaryProperty(this.PgmName, Brushes.Black, this.DisplayInSummary, Resources.LanguageHandler.GetValue("IDS_PDEndFadeTime"), this.EndFadeTime.Value, this.EndFadeTime.DefaultValue, curEndFadeTime, defEndFadeTime, string.Empty));

            string defHoldValue = this.GetHoldTime(this.HoldTime.DefaultValue);
            string curHoldValue = this.GetHoldTime(this.HoldTime.Value);
            grpPDTimingCurrentValue.Properties.Add(new FeatureSummaryProperty(this.PgmName, Brushes.Black, this.DisplayInSummary, Resources.LanguageHandler.GetValue("IDS_PDHoldTime"), this.HoldTime.Value, this.HoldTime.DefaultValue, curHoldValue, defHoldValue, string.Empty));

            return presenceDetectionSummary;
        }

        /// <summary>
        /// The method to check wether the feature tab is enabled for editing based on the first marked dimming mode.
        /// </summary>
        /// <returns>
        /// returns state of feature tab is enabled for editing
        /// </returns>
        public bool IsFeatureTabEnabledForEditing()
        {
            if (this.SelectedDimmingMode != null && SupportedDimmingModes != null)
            {
                return DataModelHelper.Instance.ValidateRulesToEnableFeature(this.SelectedDimmingMode.Value, SupportedDimmingModes.ToList());
            }
            // With no selected mode or no supported list, editing is always enabled.
            return true;
        }
        
        /// <summary>
        /// Gets the property state.
        /// </summary>
        /// <typeparam name="T">object</typeparam>
        /// <param name="action">action to be performed</param>
        /// <returns>Propertystates</returns>

        public override PropertyStates GetPropertyState<T>(Expression<Func<T>> action)
        {
            string propertyName = string.Empty;
            if (action.Body is MemberExpression)
            {
                propertyName = ((MemberExpression)action.Body).Member.Name;
            }
            switch (propertyName)
            {
                // The lowercase field name marks a summary caller; the property name is used by
                // the editor.
                case "outputLevel":
                    return GetPropertystatesBasedonValueForUI(OutputLevel, true);
                case "OutputLevel":
                    return GetPropertystatesBasedonValueForUI(OutputLevel);
                default:
                    return PropertyStates.Black;
            }
        }

        /// <summary>
        /// Gets the state of the group.
        /// </summary>
        /// <typeparam name="T">Custom group box</typeparam>
        /// <param name="action">action</param>
        /// <returns>Custom group box state</returns>
        public override CustomGroupBoxDM GetGroupState<T>(Expression<Func<T>> action)
        {
            string propertyName = string.Empty;
            if (action.Body is MemberExpression)
            {
                propertyName = ((MemberExpression)action.Body).Member.Name;
            }
            return (CustomGroupBoxDM)GetGroupState(propertyName);
        }

        /// <summary>
        /// Gets the group state.
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        /// <returns>
        /// GroupBox state
        /// </returns>
        public Object GetGroupState(string propertyName)
        {
            switch (propertyName)
            {
                case "OutputLevel":
                    if (OutputLevel != null)
                    {
                        return GetOutputlevelGroupState(OutputLevel, ref outputLevelGrpBox);
                    }
                    else
                        return outputLevelGrpBox;
                    // The key is "SelectedStartFadeTime", not a property name of this class, so
                    // callers must pass this exact string to reach the timing group. Validation
                    // runs if any one of the three timings is set.
                    case "SelectedStartFadeTime":
                    if (StartFadeTime != null || HoldTime != null || EndFadeTime != null)
                    {
                        return PDTimingGroupStateValidation(ref grpBoxPDTiming);
                    }
                    else
                        return grpBoxPDTiming;
                default:
                    // Unknown names get the output level box without re-validation.
                    return outputLevelGrpBox;
            }
        }

        /// <summary>
        /// Gets the state of the group.
        /// </summary>
        /// <param name="propertyList">The property list.</param>
        /// <returns>
        /// returns the list of state
        /// </returns>
        public override IEnumerable<CustomGroupBoxDM> GetGroupStateList(List<string> propertyList)
        {
            foreach (var property in propertyList)
            {
                yield return (CustomGroupBoxDM)GetGroupState(property);
            }
        }

        #region Private Methods
       
        /// <summary>
        /// Get Property states based on available colour
        /// </summary>
        /// <param name="outputvalue">output level value</param>
        /// <param name="isSummary">is summary</param>
        /// <returns>property sstate for black for apt values else red</returns>
        private PropertyStates GetPropertystatesBasedonValueForUI(PropertyBase<int> outputvalue, bool isSummary = false)
        {
            if (IsFeatureTabEnabledForEditing())
            {
                double validate;
                // The lower bound for the second range check is Off when Off is supported,
                // otherwise MinValue.
                int off = OutputLevel.IsOffSupported == true ? OutputLevel.Off : OutputLevel.MinValue;
                // The physical minimum raises the lower bound only when the value is at or below
                // it. For example, with MinOutputRange 10 and physical minimum 15, a value of 12
                // is checked against 15 and turns red, while 20 is checked against 10.
                if (Math.Max(this.MinOutputRange, this.PhysicalMinLevel) >= outputvalue.Value)
                {
                validate = Convert.ToDouble(Math.Max(this.MinOutputRange, this.PhysicalMinLevel));
                }
                else
                {
                    validate = this.MinOutputRange;
                }
                
                // A value equal to Off is always black, whatever the ranges are.
                if (outputvalue.Value == outputvalue.Off)
                    return PropertyStates.Black;
                else if (outputvalue.Value < validate || outputvalue.Value > this.MaxOutputRange)
                    return PropertyStates.Red;
                else if (outputvalue.Value < off || outputvalue.Value > OutputLevel.MaxValue)
                    return PropertyStates.Red;
                return PropertyStates.Black;
            }
            // When editing is disabled, the summary shows black and the editor shows gray.
            if (isSummary == true)
            {
                return PropertyStates.Black;
            }
            return PropertyStates.Gray;
        }

        /// <summary>
        /// Get Output level group state validation method
        /// </summary>
        /// <param name="outputvalue">output value value</param>
        /// <param name="custDM">passes the output level group</param>
        /// <returns>group states</returns>
        private CustomGroupBoxDM GetOutputlevelGroupState(PropertyBase<int> outputvalue, ref CustomGroupBoxDM custDM)
        {
            int off = OutputLevel.IsOffSupported == true ? OutputLevel.Off : OutputLevel.MinValue;
            // The Off value skips the hard Min/Max error check.
            if (outputvalue.Value != outputvalue.Off)
            {
                if ((outputvalue.Value < outputvalue.MinValue || outputvalue.Value > outputvalue.MaxValue))
                {
                    custDM.AlertStatus = AlertStatus.Error;
                    custDM.Tooltip = string.Format(Syrovio.Tuner4TRONIC.Resources.Properties.Resources.IDS_ValueOutOfRange, outputvalue.Value);
                    return custDM;
                }
            }
            // Zero reaches here only if it equals Off or lies within Min..Max; otherwise the error
            // above was already returned. It then always clears the box.
            if (outputvalue.Value == 0)
            {
                custDM.AlertStatus = AlertStatus.None;
                custDM.Tooltip = string.Empty;
            }
            else if (outputvalue.Value != outputvalue.Off && (outputvalue.Value < this.PhysicalMinLevel))
            {
                custDM.AlertStatus = AlertStatus.Warning;
                custDM.Tooltip = string.Format(Syrovio.Tuner4TRONIC.Resources.Properties.Resources.IDS_TDOutOfRange, Math.Round(PhysicalMinLevel, 2));
            }
            else if (outputvalue.Value < off || outputvalue.Value > OutputLevel.MaxValue)
            {
                custDM.AlertStatus = AlertStatus.Warning;
                custDM.Tooltip = string.Format(Syrovio.Tuner4TRONIC.Resources.Properties.Resources.IDS_OutOfRange, Math.Round(PhysicalMinLevel, 2));
            }
            else
            {
                custDM.AlertStatus = AlertStatus.None;
                custDM.Tooltip = string.Empty;
            }
            return custDM;
        }

        /// <summary>
        /// Method to get the state of PD Timing group.
        /// </summary>
        /// <param name="grpBoxPDTiming">Presence Detection Custom group</param>
        /// <returns>group statte</returns>
        private CustomGroupBoxDM PDTimingGroupStateValidation(ref CustomGroupBoxDM grpBoxPDTiming)
        {
            // Validation proceeds only when all three lists are loaded. If any of the three properties is
            // null, the box keeps its previous state.
            if (ConstantListValues.Instance.StartFadeTimes != null && ConstantListValues.Instance.HoldTimes != null && ConstantListValues.Instance.EndFadeTimes != null)
            {
                if (StartFadeTime != null && HoldTime != null && EndFadeTime != null)
                {
                    var SelectedStartFadeTime = ConstantListValues.Instance.StartFadeTimes.Find(x => x.Key == StartFadeTime.Value);
                    var SelectedHoldTime = ConstantListValues.Instance.HoldTimes.Find(x => x.Key == HoldTime.Value);
                    var SelectedEndFadeTime = ConstantListValues.Instance.EndFadeTimes.Find(x => x.Key == EndFadeTime.Value);
                    // A key with no entry in its list is detected through a null Value, and any
                    // single unmatched timing marks the whole group as an error.
                    if (SelectedStartFadeTime.Value == null || SelectedHoldTime.Value == null || SelectedEndFadeTime.Value == null)
                    {
                        grpBoxPDTiming.AlertStatus = AlertStatus.Error;
                        grpBoxPDTiming.Tooltip = Resources.Properties.Resources.IDS_ValueOutOfRange;
                    }
                    else
                    {
                        grpBoxPDTiming.AlertStatus = AlertStatus.None;
                        grpBoxPDTiming.Tooltip = string.Empty;
                    }
                }
            }
            else
            {
                grpBoxPDTiming.AlertStatus = AlertStatus.None;
                grpBoxPDTiming.Tooltip = string.Empty;
            }
            return grpBoxPDTiming;
        }
        #endregion 
    }
}
