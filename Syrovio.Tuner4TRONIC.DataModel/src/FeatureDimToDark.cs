using Syrovio.Tuner4TRONIC.Common;
using Syrovio.Tuner4TRONIC.Common.Helpers;
using Syrovio.Tuner4TRONIC.Resources;
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Windows;
using Resource = Syrovio.Tuner4TRONIC.Resources;

namespace Syrovio.Tuner4TRONIC.DataModel
{
    [Serializable]
    public class FeatureDimToDark : FeatureBase
    {
        #region Fields
        private CustomGroupBoxDM grpDimToDark = new CustomGroupBoxDM();

        #endregion

        public FeatureDimToDark()
        {

        }

        /// <summary>
        /// Dim To Dark Feature
        /// </summary>
        [Resetable(true)]
        [ProgrammableDLLParameter]
        public PropertyBase<int> IsDIMToDarkEnabled { get; set; }

        /// <summary>
        /// Order of the Feature List display
        /// </summary>
        public override int FeatureOrder
        {
            get
            {
                return 6;
            }
        }

        /// <summary>
        /// Display Property value in Summary Page
        /// </summary>
        public override bool DisplayInSummary
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Generates the Summary page
        /// </summary>
        /// <returns></returns>
        public override FeatureSummary ToSummary()
        {
            FeatureSummary summary = new FeatureSummary(Resource.Properties.Resources.IDS_DimToDark, DisplayInSummary, Programming, IsFeatureDisplayedInUI);
            FeatureSummaryGroup group = new FeatureSummaryGroup("Dim to Dark");
            summary.Groups = new List<FeatureSummaryGroup>();
            summary.Groups.Add(group);
            group.Properties = new List<FeatureSummaryProperty>();

            if (IsDIMToDarkEnabled != null)
            {
                // Only 1 counts as enabled, so 0 and any other value show as "No".
                string defaultValue = IsDIMToDarkEnabled.DefaultValue == 1 ? "Yes" : "No";
                string changedValue = IsDIMToDarkEnabled.Value == 1 ? "Yes" : "No";
                group.Properties.Add(new FeatureSummaryProperty(this.PgmName, System.Windows.Media.Brushes.Black, this.DisplayInSummary,
                    "Dim_to_Dark.Active", IsDIMToDarkEnabled.Value, IsDIMToDarkEnabled.DefaultValue,
                    changedValue, defaultValue, string.Empty));
            }

            return summary;
        }

        /// <summary>
        /// Get the Property State for Individual Control for the respective property.
        /// </summary>
        /// <typeparam name="T">PropertyBase</typeparam>
        /// <param name="action">Function for the respective property.</param>
        /// <returns></returns>
        public override PropertyStates GetPropertyState<T>(Expression<Func<T>> action)
        {
            string propertyName = string.Empty;
            if (action.Body is MemberExpression)
            {
                propertyName = ((MemberExpression)action.Body).Member.Name;
            }
            return PropertyStates.Black;
        }

        #region Front End GROUP Status

        /// <summary>
        /// Gets the PropertyState of the given Property
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="action">The action.</param>
        /// <returns></returns>
        public override CustomGroupBoxDM GetGroupState<T>(Expression<Func<T>> action)
        {
            string propertyName = string.Empty;
            if (action.Body is MemberExpression)
            {
                propertyName = ((MemberExpression)action.Body).Member.Name;
            }
            // The cast is needed because the string overload returns Object, but both of its paths
            // return the shared CustomGroupBoxDM.
            return (CustomGroupBoxDM)GetGroupState(propertyName);
        }
        /// <summary>
        /// Gets the Dim To Dark Group state.
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        /// <returns></returns>
        public Object GetGroupState(string propertyName)
        {
            switch (propertyName)
            {
                case "IsDIMToDarkEnabled":
                    // Only this property triggers revalidation. Any other name gets the last
                    // stored state.
                    return DimToDarkGroupValidation(ref grpDimToDark);
                default:
                    return grpDimToDark;
            }
        }

        /// <summary>
        /// Gets the Group state list of multiple proeprties.
        /// </summary>
        /// <param name="propertyList">The property list.</param>
        /// <returns></returns>
        public override IEnumerable<CustomGroupBoxDM> GetGroupStateList(List<string> propertyList)
        {
            foreach (string propertyName in propertyList)
            {
                yield return (CustomGroupBoxDM)GetGroupState(propertyName);
            }
        }

        /// <summary>
        /// Validate the Dim To Dark GroupBox Property is in the Range of Min and Max values
        /// </summary>
        /// <param name="grpDimToDark">The Dim To Dark group box.</param>
        /// <returns></returns>
        private Object DimToDarkGroupValidation(ref CustomGroupBoxDM grpDimToDark)
        {
            if (this.IsDIMToDarkEnabled != null)
            {
                // An out-of-range value wins over the info state and returns straight away, with
                // the tooltip showing the offending value.
                if (this.IsDIMToDarkEnabled.Value < this.IsDIMToDarkEnabled.MinValue || this.IsDIMToDarkEnabled.Value > this.IsDIMToDarkEnabled.MaxValue)
                {
                    grpDimToDark.AlertStatus = AlertStatus.Error;
                    grpDimToDark.Tooltip = string.Format(Resource.Properties.Resources.IDS_ValueOutOfRange, this.IsDIMToDarkEnabled.Value);
                    return grpDimToDark;
                }
            }
            // An enabled value of 1 shows an info hint. A null property, or any other in-range
            // value, clears the alert and the tooltip.
            if (this.IsDIMToDarkEnabled != null && this.IsDIMToDarkEnabled.Value == 1)
            {
                grpDimToDark.AlertStatus = AlertStatus.Info;
                grpDimToDark.Tooltip = Resource.Properties.Resources.IDS_DimToDarkToolTipMessage;
            }
            else
            {
                grpDimToDark.AlertStatus = AlertStatus.None;
                grpDimToDark.Tooltip = String.Empty;
            }
            return grpDimToDark;
        }
        #endregion
    }
}
