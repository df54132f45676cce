/*
 * Stores the mains-dimming thresholds (start and stop voltage, start and stop level) and turns
 * them into a summary group and a group-box alert. Whether the feature is shown and editable
 * depends on the linked FeatureDimmingMode. SelectedDimmingMode picks the entry from that
 * feature's ModesCollection whose Value matches its selected string, and DataModelHelper checks
 * that entry against SupportedDimmingModes. Group-state requests pass through
 * GetGroupState(string): for "StartVoltage" it range-checks all four thresholds and writes the
 * result into the single shared grpSettings. The four threshold backing fields are NonSerialized,
 * so serialization skips them and they stay null until assigned again.
 */
using Syrovio.Tuner4TRONIC.Common.Helpers;
using Syrovio.Tuner4TRONIC.DataModel.Helper;
using Syrovio.Tuner4TRONIC.Resources;
using Syrovio.Tuner4TRONIC.Resources.Properties;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

namespace Syrovio.Tuner4TRONIC.DataModel
{
    /// <summary>
    /// Mains Dimming details.
    /// </summary>
    [Serializable]
    public class FeatureMainsDIM : FeatureBase
    {
        /// <summary>
        /// Start level property.
        /// </summary>
        [NonSerialized]
        private PropertyBase<int> startLevel;

        /// <summary>
        /// Start voltage property.
        /// </summary>
        [NonSerialized]
        private PropertyBase<int> startVoltage;

        /// <summary>
        /// Stop level property.
        /// </summary>
        [NonSerialized]
        private PropertyBase<int> stopLevel;

        /// <summary>
        /// Stop voltage property.
        /// </summary>
        [NonSerialized]
        private PropertyBase<int> stopVoltage;

        /// <summary>
        /// DimmingMode object.
        /// </summary>
        FeatureDimmingMode featureDimmingMode;

        /// <summary>
        /// One group-box state object is shared by every group-state request and is updated in
        /// place, the same pattern as in FeatureDimmingMode.
        /// </summary>
        CustomGroupBoxDM grpSettings = new CustomGroupBoxDM();

        /// <summary>
        /// Initializes a new instance of the <see cref="FeatureMainsDIM" /> class.
        /// </summary>
        public FeatureMainsDIM()
        {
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
                // The summary flag follows the editing rule, so the summary is hidden exactly when
                // the selected dimming mode fails validation against SupportedDimmingModes.
                return this.IsFeatureTabEnabledForEditing();
            }
        }

        /// <summary>
        /// Gets the order.
        /// </summary>
        /// <value>
        /// The order.
        /// </value>
        public override int FeatureOrder
        {
            // Fixed position 16 in the UI feature ordering.
            get { return 16; }
        }

        /// <summary>
        /// Gets or sets the start level.
        /// </summary>
        /// <value>
        /// The start level.
        /// </value>
        [Resetable(true)]
        [ProgrammableDLLParameter]
        public PropertyBase<int> StartLevel
        {
            get
            {
                return this.startLevel;
            }

            set
            {
                this.startLevel = value;
                // The lambda passes the property name to the change notification. The notification
                // is raised on every assignment, even when the same instance is assigned again.
                this.RaisePropertyChanged(() => this.StartLevel);
            }
        }

        /// <summary>
        /// Gets or sets the start voltage.
        /// </summary>
        /// <value>
        /// The start voltage.
        /// </value>
        [Resetable(true)]
        [ProgrammableDLLParameter]
        public PropertyBase<int> StartVoltage
        {
            get
            {
                return this.startVoltage;
            }

            set
            {
                this.startVoltage = value;
                this.RaisePropertyChanged(() => this.StartVoltage);
            }
        }

        /// <summary>
        /// Gets or sets the stop level.
        /// </summary>
        /// <value>
        /// The stop level.
        /// </value>
        [Resetable(true)]
        [ProgrammableDLLParameter]
        public PropertyBase<int> StopLevel
        {
            get
            {
                return this.stopLevel;
            }

            set
            {
                this.stopLevel = value;
                this.RaisePropertyChanged(() => this.StopLevel);
            }
        }

        /// <summary>
        /// Gets or sets the stop voltage.
        /// </summary>
        /// <value>
        /// The stop voltage.
        /// </value>
        [Resetable(true)]
        [ProgrammableDLLParameter]
        public PropertyBase<int> StopVoltage
        {
            get
            {
                return this.stopVoltage;
            }

            set
            {
                this.stopVoltage = value;
                this.RaisePropertyChanged(() => this.StopVoltage);
            }
        }

        /// <summary>
        /// Gets or sets the feature dimming mode.
        /// </summary>
        /// <value>
        /// The feature dimming mode.
        /// </value>
        public FeatureDimmingMode FeatureDimmingMode
        {
            get { return featureDimmingMode; }
            set { featureDimmingMode = value; }
        }

        /// <summary>
        /// Gets the selected dimmingMode value.
        /// </summary>
        public CustomDimmingModes<string, List<MPCModeSetting>, List<MPCModeSetting>, bool, List<string>> SelectedDimmingMode
        {
            get
            {
                if (featureDimmingMode != null)
                {
                    // Looks up the entry whose Value equals the selected string; List.Find gives
                    // null when none matches. While featureDimmingMode is set, its ModesCollection
                    // and SelectedDimmingMode must be non-null, or this throws.
                    return featureDimmingMode.ModesCollection.Find((x) => x.Value == featureDimmingMode.SelectedDimmingMode.Value);
                }
                else
                {
                    // With no linked dimming feature there is no selected mode, and
                    // IsFeatureTabEnabledForEditing then treats the tab as enabled.
                    return null;
                }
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
        /// Converts to summary.
        /// </summary>
        /// <returns></returns>
        public override FeatureSummary ToSummary()
        {
            // The title goes through GetFeatureTitle, but the group label and the four property
            // labels are literal English strings, not language resources.
            var summary = new FeatureSummary(DataModelHelper.Instance.GetFeatureTitle(Resources.Properties.Resources.IDS_MainsDIM), DisplayInSummary, Programming, IsFeatureDisplayedInUI);

            var groupMSV = new FeatureSummaryGroup("Settings");
            summary.Groups = new List<FeatureSummaryGroup>();
            summary.Groups.Add(groupMSV);

            groupMSV.Properties = new List<FeatureSummaryProperty>();
            // Each display string adds a unit after a space. For example, a Value of 170 becomes
            // "170 V", and levels get "%". All four threshold properties must be non-null here.
            string strStartVoltageDefaultValue = this.StartVoltage.DefaultValue + " " + "V";
            string strStartVoltageValue = this.StartVoltage.Value + " " + "V";
            // The raw int value and default are passed next to their formatted strings, so the
            // summary keeps both forms.
            groupMSV.Properties.Add(new FeatureSummaryProperty(PgmName, DataModelHelper.Instance.GetColorBasedonPropertyState(GetPropertyState(() => StartVoltage)), DisplayInSummary, "Start Voltage", StartVoltage.Value, StartVoltage.DefaultValue, strStartVoltageValue, strStartVoltageDefaultValue, string.Empty));

            string strStartLevelDefaultValue = this.StartLevel.DefaultValue + " " + "%";
            string strStartLevelValue = this.StartLevel.Value + " " + "%";
            groupMSV.Properties.Add(new FeatureSummaryProperty(PgmName, DataModelHelper.Instance.GetColorBasedonPropertyState(GetPropertyState(() => StartLevel)), DisplayInSummary, "Start Level", StartLevel.Value, StartLevel.DefaultValue, strStartLevelValue, strStartLevelDefaultValue, string.Empty));

            string strStopVoltageDefaultValue = this.StopVoltage.DefaultValue + " " + "V";
            string strStopVoltageValue = this.StopVoltage.Value + " " + "V";
            groupMSV.Properties.Add(new FeatureSummaryProperty(PgmName, DataModelHelper.Instance.GetColorBasedonPropertyState(GetPropertyState(() => StopVoltage)), DisplayInSummary, "Stop Voltage", StopVoltage.Value, StopVoltage.DefaultValue, strStopVoltageValue, strStopVoltageDefaultValue, string.Empty));

            string strStopLevelDefaultValue = this.StopLevel.DefaultValue + " " + "%";
            string strStopLevelValue = this.StopLevel.Value + " " + "%";
            groupMSV.Properties.Add(new FeatureSummaryProperty(PgmName, DataModelHelper.Instance.GetColorBasedonPropertyState(GetPropertyState(() => StopLevel)), DisplayInSummary, "Stop Level", StopLevel.Value, StopLevel.DefaultValue, strStopLevelValue, strStopLevelDefaultValue, string.Empty));

            return summary;
        }

        /// <summary>
        /// Determines whether [is feature tab enabled for editing].
        /// </summary>
        /// <returns></returns>
        public bool IsFeatureTabEnabledForEditing()
        {
            bool returnValue = true;
            // Returns false only when all three hold: a matching mode was found,
            // SupportedDimmingModes is set, and the helper rejects the mode's Value. If either of
            // the first two is null, the result defaults to true.
            if (this.SelectedDimmingMode != null && this.SupportedDimmingModes != null && !DataModelHelper.Instance.ValidateRulesToEnableFeature(this.SelectedDimmingMode.Value, this.SupportedDimmingModes.ToList()))
            {
                returnValue = false;
            }
            return returnValue;
        }

        /// <summary>
        /// Gets the state of the group.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="action">The action.</param>
        /// <returns></returns>
        public override CustomGroupBoxDM GetGroupState<T>(Expression<Func<T>> action)
        {
            var propertyName = string.Empty;

            var memberExpression = action.Body as MemberExpression;
            if (memberExpression != null)
            {
                propertyName = memberExpression.Member.Name;
            }

            // Delegates to the string overload, where only the name "StartVoltage" triggers
            // validation.
            return (CustomGroupBoxDM)GetGroupState(propertyName);
        }

        /// <summary>
        /// Gets the state of the group.
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        /// <returns></returns>
        public object GetGroupState(string propertyName)
        {
            // The key is the StartVoltage name, yet the check covers all four thresholds because
            // they share one group box.
            if (propertyName == "StartVoltage")
            {
                // If any threshold is still null, for example right after deserialization, the
                // previous state is returned untouched rather than validated.
                if (StartVoltage != null && StartLevel != null && StopVoltage != null && StopLevel != null)
                {
                    return GroupstatesSettingsValidation(ref grpSettings);
                }
                return grpSettings;
            }
            else
            {
                return grpSettings;
            }
        }

        /// <summary>
        /// Gets the state of the group.
        /// </summary>
        /// <param name="propertyList">The property list.</param>
        /// <returns></returns>
        public override IEnumerable<CustomGroupBoxDM> GetGroupStateList(List<string> propertyList)
        {
            foreach (string item in propertyList)
            {
                // Runs lazily and yields the same grpSettings instance for every name, so all
                // entries show the state left by the last check.
                yield return (CustomGroupBoxDM)GetGroupState(item);
            }
        }

        /// <summary>
        /// Groupstateses the settings validation.
        /// </summary>
        /// <param name="grpSettings">The grp settings.</param>
        /// <returns></returns>
        private CustomGroupBoxDM GroupstatesSettingsValidation(ref CustomGroupBoxDM grpSettings)
        {
            // The generic invalid-from-file message is used only when all four values are out of
            // range at the same time. If just StartVoltage is out of range, control falls to the
            // else branch and gets the range message with that value.
            if ((StartVoltage.Value < StartVoltage.MinValue || StartVoltage.Value > StartVoltage.MaxValue) &&
                (StopVoltage.Value < StopVoltage.MinValue || StopVoltage.Value > StopVoltage.MaxValue) &&
                (StartLevel.Value < StartLevel.MinValue || StartLevel.Value > StartLevel.MaxValue) &&
                (StopLevel.Value < StopLevel.MinValue || StopLevel.Value > StopLevel.MaxValue))
            {
                grpSettings.AlertStatus = AlertStatus.Error;
                grpSettings.Tooltip = Resources.Properties.Resources.IDS_InvalidValueFromFile;
            }
            else
            {
                // The order of the checks sets which value is reported first: StartVoltage, then
                // StopVoltage, StartLevel and StopLevel. Only the first out-of-range value is
                // named. For example, with StartVoltage 250 against a MaxValue of 240 and
                // StopLevel -1 against a MinValue of 0, the tooltip is formatted with 250.
                if (StartVoltage.Value < StartVoltage.MinValue || StartVoltage.Value > StartVoltage.MaxValue)
                {
                    grpSettings.AlertStatus = AlertStatus.Error;
                    grpSettings.Tooltip = string.Format(Resources.Properties.Resources.IDS_ValueOutOfRange, StartVoltage.Value);
                }
                else if (StopVoltage.Value < StopVoltage.MinValue || StopVoltage.Value > StopVoltage.MaxValue)
                {
                    grpSettings.AlertStatus = AlertStatus.Error;
                    grpSettings.Tooltip = string.Format(Resources.Properties.Resources.IDS_ValueOutOfRange, StopVoltage.Value);
                }
                else if (StartLevel.Value < StartLevel.MinValue || StartLevel.Value > StartLevel.MaxValue)
                {
                    grpSettings.AlertStatus = AlertStatus.Error;
                    grpSettings.Tooltip = string.Format(Resources.Properties.Resources.IDS_ValueOutOfRange, StartLevel.Value);
                }
                else if (StopLevel.Value < StopLevel.MinValue || StopLevel.Value > StopLevel.MaxValue)
                {
                    grpSettings.AlertStatus = AlertStatus.Error;
                    grpSettings.Tooltip = string.Format(Resources.Properties.Resources.IDS_ValueOutOfRange, StopLevel.Value);
                }
                else
                {
                    // All four values are within range, so any earlier error on the shared
                    // instance is cleared.
                    grpSettings.AlertStatus = AlertStatus.None;
                    grpSettings.Tooltip = string.Empty;
                }
            }
            return grpSettings;
        }
    }
}
