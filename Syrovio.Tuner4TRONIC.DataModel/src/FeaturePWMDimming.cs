/*
 * Holds the two low-level dimming parameters, reports a UI group-box state for each property name
 * and builds this feature's summary. Group state can be looked up by a name string, a list of
 * names or a member lambda, and all three paths end in the string lookup. The two low-level
 * dimming names share one box that is revalidated against PWMThreshold's range on each lookup; any
 * other name gets a shared default box. ToSummary shows the mode as hybrid when PWMThreshold is 1
 * and analog otherwise, and lists the threshold in mA only in hybrid mode.
 */
using Syrovio.Tuner4TRONIC.Common.Helpers;
using Syrovio.Tuner4TRONIC.Resources.Properties;
using System.Collections.Generic;

namespace Syrovio.Tuner4TRONIC.DataModel
{
    public class FeaturePWMDimming : FeatureBase
    {
        [Resetable(true)]
        [ProgrammableDLLParameter]
        public PropertyBase<int> PWMThreshold { get; set; }

        [Resetable(true)]
        [ProgrammableDLLParameter]
        public PropertyBase<int> PWMDimmingThreshold { get; set; }
        /// <summary>
        /// Nothing in this class changes this box, so every unrelated property name gets the same
        /// instance in its initial state.
        /// </summary>
        CustomGroupBoxDM defaultGrpBox = new CustomGroupBoxDM();
        /// <summary>
        /// One instance serves both low-level dimming names, and each lookup overwrites its alert
        /// and tooltip, so earlier callers holding it see the latest result.
        /// </summary>
        CustomGroupBoxDM lowLevelDimmingModeGrpBox = new CustomGroupBoxDM();
        public override int FeatureOrder
        {
            get { return 4; }
        }

        public override bool DisplayInSummary
        {
            get { return true; }
        }

        /// <summary>
        /// Both dimming names validate PWMThreshold, not their own values. For example,
        /// "AnalogDimmingThresholdValue" returns the same object as "SelectedLowLevelDimmingValue".
        /// Unknown or empty names fall to the default box.
        /// </summary>
        public object GetGroupState(string propertyName)
        {
            switch (propertyName)
            {
                case "SelectedLowLevelDimmingValue":
                    return LowLevelDimmingModeGroupValidation(ref lowLevelDimmingModeGrpBox);
                case "AnalogDimmingThresholdValue":
                    return LowLevelDimmingModeGroupValidation(ref lowLevelDimmingModeGrpBox);
                default:
                    return defaultGrpBox;
            }
        }

        /// <summary>
        /// Validation runs lazily as the sequence is enumerated, and repeated low-level names yield
        /// the same reference.
        /// </summary>
        public override IEnumerable<CustomGroupBoxDM> GetGroupStateList(List<string> propertyList)
        {
            foreach(var propertyName in propertyList)
            {
                yield return (CustomGroupBoxDM)GetGroupState(propertyName);
            }
        }

        /// <summary>
        /// Only a direct member access such as () =&gt; PWMThreshold yields a name; other lambda
        /// bodies leave it empty, which selects the default box.
        /// </summary>
        public override CustomGroupBoxDM GetGroupState<T>(System.Linq.Expressions.Expression<System.Func<T>> action)
        {
            string propertyName = string.Empty;

            if (action.Body is System.Linq.Expressions.MemberExpression)
            {
                var memberExpression = (System.Linq.Expressions.MemberExpression)(action.Body);
                propertyName = memberExpression.Member.Name;
            }

            return (CustomGroupBoxDM)GetGroupState(propertyName);
        }
        public override FeatureSummary ToSummary()
        {
            FeatureSummary summary = new FeatureSummary(Resources.Properties.Resources.IDS_TunableWhiteAdvancedDimming, DisplayInSummary, Programming, IsFeatureDisplayedInUI);
            FeatureSummaryGroup lowLevelDimmingGroup = new FeatureSummaryGroup("Low-Level Dimming Mode");
            if (lowLevelDimmingGroup != null)
            {
                summary.Groups = new List<FeatureSummaryGroup>();
                summary.Groups.Add(lowLevelDimmingGroup);
            }
            if (lowLevelDimmingGroup != null)
            {
                lowLevelDimmingGroup.Properties = new List<FeatureSummaryProperty>();
                if (PWMThreshold != null)
                {
                    // Only exactly 1 reads as hybrid; for example, 0 or 2 both read as "Analog
                    // Dimming".
                    var defaultValueString = (PWMThreshold.DefaultValue == 1) ? "Hybrid Dimming" : "Analog Dimming";
                    var newValueString = (PWMThreshold.Value == 1) ? "Hybrid Dimming" : "Analog Dimming";

                    lowLevelDimmingGroup.Properties.Add(new FeatureSummaryProperty(PgmName, System.Windows.Media.Brushes.Black, DisplayInSummary, "Dimming Mode", PWMThreshold.Value, PWMThreshold.DefaultValue, newValueString,
                                                            defaultValueString, string.Empty));
                }

                if (PWMDimmingThreshold != null)
                {
                    // The threshold only matters in hybrid mode, so it is left out of the summary
                    // otherwise, or when PWMThreshold is missing.
                    if(PWMThreshold != null && PWMThreshold.Value == 1)
                    lowLevelDimmingGroup.Properties.Add(new FeatureSummaryProperty(PgmName, System.Windows.Media.Brushes.Black, DisplayInSummary, "PWM Dimming Below", PWMDimmingThreshold.Value, PWMDimmingThreshold.DefaultValue, PWMDimmingThreshold.Value + " mA",
                                                            PWMDimmingThreshold.DefaultValue + " mA", string.Empty));
                }
            }
            return summary;
        }

        private CustomGroupBoxDM LowLevelDimmingModeGroupValidation(ref CustomGroupBoxDM lowLevelDimmingModeGrpBox)
        {
            // When the feature is hidden or PWMThreshold is absent, the box is cleared whatever
            // the value.
            if (PWMThreshold != null && IsFeatureDisplayedInUI)
            {
                // The bounds are inclusive: with MinValue 0 and MaxValue 1, a value of 2 sets
                // Error with the invalid-from-file tooltip, while 0 or 1 clears it.
                if (PWMThreshold.Value < PWMThreshold.MinValue || PWMThreshold.Value > PWMThreshold.MaxValue)
                {
                    lowLevelDimmingModeGrpBox.AlertStatus = AlertStatus.Error;
                    lowLevelDimmingModeGrpBox.Tooltip = Resources.Properties.Resources.IDS_InvalidValueFromFile;
                }
                else
                {
                    lowLevelDimmingModeGrpBox.AlertStatus = AlertStatus.None;
                    lowLevelDimmingModeGrpBox.Tooltip = string.Empty;
                }
            }
            else
            {
                lowLevelDimmingModeGrpBox.AlertStatus = AlertStatus.None;
                lowLevelDimmingModeGrpBox.Tooltip = string.Empty;
            }
            return lowLevelDimmingModeGrpBox;
        }
    }
}
