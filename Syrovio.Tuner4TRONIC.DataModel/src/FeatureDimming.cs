/*
 * Holds the dimming curve and dimming level settings, builds their summary entry and reports a
 * validation state for the settings group box. ToSummary shows the curve as a logarithmic or
 * linear label. It turns the level into a percentage by looking it up in the shared level table,
 * in the column that matches the current curve. GetGroupState, by property name or by a property
 * lambda, revalidates the single stored group box whenever a curve or level name is given.
 * GetGroupStateList applies the same check to each name in a list.
 */
namespace Syrovio.Tuner4TRONIC.DataModel
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Linq.Expressions;
    using System.Windows.Media;

    using Syrovio.Tuner4TRONIC.Common;
    using Syrovio.Tuner4TRONIC.Common.Helpers;
    using Syrovio.Tuner4TRONIC.Resources;
    using Resource = Syrovio.Tuner4TRONIC.Resources;
    public class FeatureDimming : FeatureBase
    {
        #region Fields
        /// <summary>
        /// The single group box instance returned by every GetGroupState call. Validation updates
        /// it in place, so a reference a caller already holds changes on the next validation.
        /// </summary>
        CustomGroupBoxDM dimmingSettingsGroup = new CustomGroupBoxDM();
        #endregion

        public FeatureDimming()
        {            
        }

        /// <summary>
        /// Display Summary
        /// </summary>
        public override bool DisplayInSummary
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Summary Display Order
        /// </summary>
        public override int FeatureOrder
        {
            get
            {
                return 25;
            }
        }    

         /// <summary>
         /// Dimming Level Type
         /// </summary>
        [Resetable(true)]
        [ProgrammableDLLParameter]
        public PropertyBase<int> DimmingLevel { get; set; }

        /// <summary>
        /// Dimming Curve Type
        /// </summary>
        [Resetable(true)]
        [ProgrammableDLLParameter]
        public PropertyBase<int> DimmingCurve { get; set; }

        /// <summary>
        /// Summary
        /// </summary>
        /// <returns></returns>
        public override FeatureSummary ToSummary()
        {
            // A new summary and group are built on every call; only the curve and level rows
            // depend on the properties.
            FeatureSummary dimmingSummary = new FeatureSummary(LanguageHandler.GetValue("IDS_Dimming"), this.DisplayInSummary, this.Programming, this.IsFeatureDisplayedInUI);
            FeatureSummaryGroup group = new FeatureSummaryGroup(LanguageHandler.GetValue("IDS_Settings"));

            if (dimmingSummary != null)
            {
                dimmingSummary.Groups = new List<FeatureSummaryGroup>();
                dimmingSummary.Groups.Add(group);                
            }

            if (group != null)
            {
                group.Properties = new List<FeatureSummaryProperty>();

                //DimmingCurve
                if (this.DimmingCurve != null)
                {
                    // Any value other than the logarithmic enum value is labelled linear,
                    // including values out of range.
                    String defaultValue = this.DimmingCurve.DefaultValue == (int)Syrovio.Tuner4TRONIC.Common.DimmingCurve.Logaritmic ? LanguageHandler.GetValue("IDS_LogaritmicMode") : LanguageHandler.GetValue("IDS_LinearMode");
                    String changedValue = this.DimmingCurve.Value == (int)Syrovio.Tuner4TRONIC.Common.DimmingCurve.Logaritmic ? LanguageHandler.GetValue("IDS_LogaritmicMode") : LanguageHandler.GetValue("IDS_LinearMode");
                    group.Properties.Add(new FeatureSummaryProperty(this.PgmName, System.Windows.Media.Brushes.Black, this.DisplayInSummary, LanguageHandler.GetValue("IDS_DimmingCurve"), this.DimmingCurve.Value, this.DimmingCurve.DefaultValue, changedValue, defaultValue, string.Empty));
                }

                //DimmingLevel
                if (this.DimmingLevel != null && this.DimmingCurve != null)
                {
                    // The current curve chooses the table column for both the current and the
                    // default level. So the default level is also shown in the current curve's
                    // percentages. The level row is added only when the curve property exists.
                    if (this.DimmingCurve.Value == (int)Syrovio.Tuner4TRONIC.Common.DimmingCurve.Logaritmic)
                    {
                        // Looks up the row whose Dali value equals the level and rounds its output
                        // to a whole percent, for example 12.6 shows as "13%". If no row matches,
                        // the text is empty.
                        String defaultValue = DataModelHelper.Instance.T4TLevelValues.Where(
                            x => 
                            {
                                return x.Dali == this.DimmingLevel.DefaultValue;
                            }
                            ).Select(x => Math.Round(Convert.ToDouble(x.LogOutput)) + "%").FirstOrDefault() ?? string.Empty;
                        String changedValue = DataModelHelper.Instance.T4TLevelValues.Where(
                            x =>
                            {
                                return x.Dali == this.DimmingLevel.Value;
                            }
                            ).Select(x => Math.Round(Convert.ToDouble(x.LogOutput)) + "%").FirstOrDefault() ?? string.Empty;
                        group.Properties.Add(new FeatureSummaryProperty(this.PgmName, System.Windows.Media.Brushes.Black, this.DisplayInSummary, LanguageHandler.GetValue("IDS_DimmingLevel"), this.DimmingLevel.Value, this.DimmingLevel.DefaultValue, changedValue, defaultValue, string.Empty));
                    }
                    else
                    {
                        // Same lookup as above but in the linear column. Math.Round rounds halves
                        // to even, so 12.5 shows as "12%" and 13.5 as "14%".
                        String defaultValue = DataModelHelper.Instance.T4TLevelValues.Where(x => x.Dali == this.DimmingLevel.DefaultValue).Select(x => Math.Round(Convert.ToDouble(x.LinearOutput)) + "%").FirstOrDefault() ?? string.Empty;
                        String changedValue = DataModelHelper.Instance.T4TLevelValues.Where(x => x.Dali == this.DimmingLevel.Value).Select(x => Math.Round(Convert.ToDouble(x.LinearOutput)) + "%").FirstOrDefault() ?? string.Empty;
                        group.Properties.Add(new FeatureSummaryProperty(this.PgmName, System.Windows.Media.Brushes.Black, this.DisplayInSummary, LanguageHandler.GetValue("IDS_DimmingLevel"), this.DimmingLevel.Value, this.DimmingLevel.DefaultValue, changedValue, defaultValue, string.Empty));
                    }
                }
            }
            return dimmingSummary;
        }
        #region Front End GROUP Status

        /// <summary>
        /// Gets the Group state list of multiple proeprties.
        /// </summary>
        /// <param name="propertyList">The property list.</param>
        /// <returns></returns>
        public override IEnumerable<CustomGroupBoxDM> GetGroupStateList(List<string> propertyList)
        {
            // The list is enumerated lazily, so each name is validated only when the caller
            // reaches it. Since every entry is the same group box object, they all show the state
            // left by the last validation.
            foreach (string propertyName in propertyList)
            {
                yield return GetGroupState(propertyName);
            }
        }

        /// <summary>
        /// Gets the PropertyState of the given Property
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="action">The action.</param>
        /// <returns></returns>
        public override CustomGroupBoxDM GetGroupState<T>(Expression<Func<T>> action)
        {
            string propertyName = string.Empty;
            // Only a plain member access such as () => DimmingLevel yields a name. Any other
            // lambda body leaves the name empty and returns the stored state without revalidating.
            if (action.Body is MemberExpression)
            {
                propertyName = ((MemberExpression)action.Body).Member.Name;
            }
            return GetGroupState(propertyName);
        }

        /// <summary>
        /// Gets the Validate State
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        /// <returns></returns>
        public CustomGroupBoxDM GetGroupState(string propertyName)
        {
            switch (propertyName)
            {
                // A change to any of these names revalidates the whole group. Every other name returns
                // the last stored state unchanged.
                case "MinimumDimmingLevel":
                case "DimmingLevel":
                case "DimmingCurve":
                    return ValidateDimmingGroupBox(ref dimmingSettingsGroup);
                default:
                    return dimmingSettingsGroup;
            }
        }

        /// <summary>
        /// Validate the Dimming GroupBox Property is in the Range of Min and Max values and Source and Current values
        /// </summary>
        /// <param name="settingsGroupBox">The settings group box.</param>
        /// <returns></returns>
        private CustomGroupBoxDM ValidateDimmingGroupBox(ref CustomGroupBoxDM settingsGroupBox)
        {
            // The group is in error if either property is outside its own MinValue to MaxValue
            // range. For example, a level of 300 against a maximum of 254 sets the error and the
            // invalid-file tooltip.
            if (ValidateDimmingFeatureProperties(DimmingCurve) || ValidateDimmingFeatureProperties(DimmingLevel))
            {
                settingsGroupBox.AlertStatus = AlertStatus.Error;
                settingsGroupBox.Tooltip = Resource.Properties.Resources.IDS_InvalidValueFromFile;
            }
            else
            {
                settingsGroupBox.AlertStatus = AlertStatus.None;
                settingsGroupBox.Tooltip = String.Empty;
            }
            return settingsGroupBox;
        }

        /// <summary>
        /// Validate the Dimming Feature Properties 
        /// </summary>
        /// <param name="dimmingFeatureProperty">The dimming feature property.</param>
        /// <returns></returns>
        private bool ValidateDimmingFeatureProperties(PropertyBase<int> dimmingFeatureProperty)
        {
            if (dimmingFeatureProperty != null)
            {
                // A missing property counts as valid, so a null curve or level alone never raises
                // an error.
                if ((dimmingFeatureProperty.Value < dimmingFeatureProperty.MinValue) || (dimmingFeatureProperty.Value > dimmingFeatureProperty.MaxValue))
                {
                    return true;
                }
            }
            return false;
        }
        #endregion
    }
}
