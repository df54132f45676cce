/*
 * Stores which dimming mode is selected for a device and turns that choice into a summary row and
 * a group-box alert state for the UI. ToSummary builds one group holding one property for
 * SelectedDimmingMode, and takes its colour from GetPropertyState. Group-state requests, whether
 * by lambda or by a list of names, all pass through GetGroupState(string). Only the name
 * "SelectedValue" causes the selected mode to be checked again. Every request returns the same
 * grpdimmingModes instance, so its AlertStatus and Tooltip always hold the result of the latest
 * check.
 */
using Syrovio.Tuner4TRONIC.Common.Helpers;
using Syrovio.Tuner4TRONIC.DataModel.Helper;
using Syrovio.Tuner4TRONIC.Resources;
using System;
using System.Collections.Generic;
using System.Linq.Expressions;

namespace Syrovio.Tuner4TRONIC.DataModel
{
    /// <summary>
    /// Dimming mode feature class
    /// </summary>
    [Serializable]
    public class FeatureDimmingMode : FeatureBase
    {
        #region Fields

        /// <summary>
        /// One group-box state object is shared by every group-state request, and each check
        /// overwrites its AlertStatus and Tooltip in place, so all callers hold the same instance
        /// and see the latest result.
        /// </summary>
        private CustomGroupBoxDM grpdimmingModes = new CustomGroupBoxDM();
        #endregion Fields

        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        public FeatureDimmingMode()
        {
        }
        #endregion Constructor

        #region Properties

        /// <summary>
        /// Display in summary report mode.
        /// </summary>
        public override bool DisplayInSummary
        {
            // Constant true, so this feature is listed in the summary report whatever its state.
            get { return true; }
        }

        /// <summary>
        /// Order in the UI
        /// </summary>
        public override int FeatureOrder
        {
            get
            {
                // Fixed position 1 in the UI feature ordering.
                return 1;
            }
        }

        /// <summary>
        /// Switching mode collection.
        /// </summary>
        public List<CustomDimmingModes<string, List<MPCModeSetting>, List<MPCModeSetting>, bool, List<string>>> ModesCollection { get; set; }

        /// <summary>
        /// Gets or sets the selected mode.
        /// </summary>
        /// <value>
        /// The current list.
        /// </value>
        [Resetable(true)]
        [ProgrammableDLLParameter]
        public PropertyBase<string> SelectedDimmingMode { get; set; }
        #endregion Properties

        #region Public methods
        /// <summary>
        /// Converts to summary item.
        /// </summary>
        /// <returns></returns>
        public override FeatureSummary ToSummary()
        {
            // The title comes from the language resources, while Programming and
            // IsFeatureDisplayedInUI come from FeatureBase.
            var summary = new FeatureSummary(LanguageHandler.GetValue("IDS_DimmingMode"), DisplayInSummary, Programming, IsFeatureDisplayedInUI);

            var groupFFB = new FeatureSummaryGroup(LanguageHandler.GetValue("IDS_Mode"));
            summary.Groups = new List<FeatureSummaryGroup>();
            summary.Groups.Add(groupFFB);

            groupFFB.Properties = new List<FeatureSummaryProperty>();
            // Both the raw columns and the display columns get the same strings because the mode
            // has no unit suffix. The colour comes from GetPropertyState, which reports Black
            // here. SelectedDimmingMode must be set, or dereferencing it throws a
            // NullReferenceException.
            groupFFB.Properties.Add(new FeatureSummaryProperty(PgmName, DataModelHelper.Instance.GetColorBasedonPropertyState(GetPropertyState(() => SelectedDimmingMode)), DisplayInSummary, LanguageHandler.GetValue("IDS_Mode"), SelectedDimmingMode.Value, SelectedDimmingMode.DefaultValue, SelectedDimmingMode.Value, SelectedDimmingMode.DefaultValue, string.Empty));

            return summary;
        }

        /// <summary>
        /// Gets the state of the property.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="action">The action.</param>
        /// <returns></returns>
        public override PropertyStates GetPropertyState<T>(Expression<Func<T>> action)
        {
            var propertyName = string.Empty;

            // Only a plain member access such as () => SelectedDimmingMode gives a name; any other
            // expression shape leaves propertyName empty.
            var memberExpression = action.Body as MemberExpression;
            if (memberExpression != null)
            {
                propertyName = memberExpression.Member.Name;
            }

            // The extracted name does not affect the result: every property reports Black.
            PropertyStates state = PropertyStates.Black;

            return state;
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

            // Delegates to the string overload, so the member name has to match "SelectedValue"
            // exactly to trigger a check.
            return (CustomGroupBoxDM)GetGroupState(propertyName);
        }

        /// <summary>
        /// Gets the state of the group.
        /// </summary>
        /// <param name="propertyList">The property list.</param>
        /// <returns></returns>
        public override IEnumerable<CustomGroupBoxDM> GetGroupStateList(List<string> propertyList)
        {
            // Runs lazily, so each name is checked only when the caller enumerates it. Every item
            // yielded is the same grpdimmingModes instance, so after enumeration all entries show
            // the state left by the last check.
            foreach (string item in propertyList)
            {
                yield return (CustomGroupBoxDM)GetGroupState(item);
            }
        }

        /// <summary>
        /// Gets the state of the group.
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        /// <returns></returns>
        public object GetGroupState(string propertyName)
        {
            // Any name other than "SelectedValue" gets the current state back unchanged, without a
            // new check.
            if (propertyName == "SelectedValue")
            {
                if (SelectedDimmingMode != null)
                {
                    // Passing the field by ref lets the helper update it in place; the returned
                    // object is that same field instance.
                    return GetOperatingModeGroupState(ref grpdimmingModes);
                }
                return grpdimmingModes;
            }
            else
            {
                return grpdimmingModes;
            }
        }

        /// <summary>
        /// Gets the operating mode group state.
        /// </summary>
        /// <param name="grpdimmingModes">The grpdimming modes.</param>
        /// <returns></returns>
        private CustomGroupBoxDM GetOperatingModeGroupState(ref CustomGroupBoxDM grpdimmingModes)
        {
            if (SelectedDimmingMode != null)
            {
                // Takes the first branch when both the current value and the default are blank, or
                // when any entry in ModesCollection reports that its dependent properties are
                // missing in the subdevice. Both cases use the referred-subdevice message.
                if ((string.IsNullOrWhiteSpace(SelectedDimmingMode.Value) && string.IsNullOrWhiteSpace(SelectedDimmingMode.DefaultValue))
                    || (ModesCollection != null && ModesCollection.Exists((x) => !x.IsDependentPropertiesExistingInSubdevice)))
                {
                    grpdimmingModes.AlertStatus = AlertStatus.Error;
                    grpdimmingModes.Tooltip = Resources.Properties.Resources.IDS_ReferredSubdeviceDoesNotExist;
                }
                else if (string.IsNullOrWhiteSpace(SelectedDimmingMode.Value))
                {
                    // Reached only when the current value is blank but a default exists, so the
                    // value loaded from file is flagged as invalid.
                    grpdimmingModes.AlertStatus = AlertStatus.Error;
                    grpdimmingModes.Tooltip = Resources.Properties.Resources.IDS_InvalidValueFromFile;
                }
                else
                {
                    // Clears any error left by an earlier check on the shared instance.
                    grpdimmingModes.AlertStatus = AlertStatus.None;
                    grpdimmingModes.Tooltip = string.Empty;
                }
            }
            return grpdimmingModes;
        }
        #endregion Public methods
    }

}
