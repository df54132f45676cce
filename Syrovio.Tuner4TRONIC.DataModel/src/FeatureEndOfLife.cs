/*
 * Holds the end-of-life settings as two PropertyBase<int> values, an on/off flag where 1 means on
 * and a lifetime value, and turns them into a summary, property colours and group-box validation
 * states. ToSummary shows the lifetime group only when the flag's Value is 1. The group-state
 * methods all hand back one shared CustomGroupBoxDM. The lifetime check overwrites that object's
 * alert status and tooltip in place.
 */
namespace Syrovio.Tuner4TRONIC.DataModel
{
    using System;
    using System.Linq.Expressions;
    using System.Windows.Media;
    using Common.Helpers;
    using Resources;
    using LanguageHandler = Resources.LanguageHandler;

    /// <summary>
    /// End of Life Indication
    /// </summary>
    [Serializable]
    public class FeatureEndOfLife : FeatureBase
    {
        /// <summary>
        /// End of Life Indication
        /// </summary>
        [NonSerialized]
        private PropertyBase<int> endOfLifeEnabled;

        /// <summary>
        /// Life time value
        /// </summary>
        [NonSerialized]
        private PropertyBase<int> lifeTimeValue;

        /// <summary>
        /// The one group-box object that every GetGroupState call returns. Validation changes its
        /// fields rather than replacing it, so callers holding an earlier result see later changes.
        /// Unlike the two fields above, it is not marked NonSerialized.
        /// </summary>
        private CustomGroupBoxDM grpeolIndication = new CustomGroupBoxDM();

        /// <summary>
        /// Initializes a new instance of the FeatureEndOfLife class.
        /// </summary>
        public FeatureEndOfLife()
        {
        }

        /// <summary>
        /// Indicates whether to display feature in Summary
        /// </summary>
        public override bool DisplayInSummary
        {
            get { return true; }
        }

        /// <summary>
        /// Gets or sets End of Life Indication.
        /// </summary>
        [Resetable(true)]
        [ProgrammableDLLParameter]
        public PropertyBase<int> EndOfLifeEnabled
        {
            get
            {
                return this.endOfLifeEnabled;
            }

            set
            {
                this.endOfLifeEnabled = value;
                this.RaisePropertyChanged(() => this.EndOfLifeEnabled);
            }
        }

        /// <summary>
        /// Gets FeatureOrder.
        /// </summary>
        public override int FeatureOrder
        {
            get { return 11; }
        }

        /// <summary>
        /// Gets or sets the life time value.
        /// </summary>
        [Resetable(true)]
        [ProgrammableDLLParameter]
        public PropertyBase<int> LifeTimeValue
        {
            get
            {
                return this.lifeTimeValue;
            }

            set
            {
                this.lifeTimeValue = value;
                this.RaisePropertyChanged(() => this.LifeTimeValue);
            }
        }

        /// <summary>
        /// Summarize Features
        /// </summary>
        /// <returns>FeatureSummary Model</returns>
        public override FeatureSummary ToSummary()
        {
            var featureSummary = new FeatureSummary(LanguageHandler.GetValue("IDS_EndOfLife"), this.DisplayInSummary, this.Programming, this.IsFeatureDisplayedInUI);
            var group = new FeatureSummaryGroup(LanguageHandler.GetValue("IDS_EndOfLife"));
            var featureSummaryGroupEOL = new FeatureSummaryGroup(LanguageHandler.GetValue("IDS_EndOfLifeIndication"));

            featureSummary.Groups = new System.Collections.Generic.List<FeatureSummaryGroup>();
            featureSummary.Groups.Add(group);
            group.Properties = new System.Collections.Generic.List<FeatureSummaryProperty>();
            // DefaultValue is shown as the current value and Value as the value after programming.
            // Only 1 maps to "Yes"; 0, 2 or any other number maps to "No".
            string currentValue = this.EndOfLifeEnabled.DefaultValue == 1 ? "Yes" : "No";
            string afterProgValue = this.EndOfLifeEnabled.Value == 1 ? "Yes" : "No";

            // The colour comes from GetPropertyState. For any name other than LifeTimeValue that
            // method returns Black, so this row always gets the Black state's colour.
            group.Properties.Add(new FeatureSummaryProperty(PgmName, DataModelHelper.Instance.GetColorBasedonPropertyState(this.GetPropertyState<PropertyBase<int>>(() => this.EndOfLifeEnabled)), this.DisplayInSummary, LanguageHandler.GetValue("IDS_Active"), this.EndOfLifeEnabled.Value, this.EndOfLifeEnabled.DefaultValue, afterProgValue, currentValue, string.Empty));

            // The lifetime group depends only on the value to be programmed, not on DefaultValue.
            // For example, Value 1 with LifeTimeValue.Value 50 adds a row reading "50 kh".
            if (this.EndOfLifeEnabled.Value == 1)
            {
                featureSummary.Groups.Add(featureSummaryGroupEOL);
                featureSummaryGroupEOL.Properties = new System.Collections.Generic.List<FeatureSummaryProperty>();
                string pgmstring = string.Format("{0} kh", this.LifeTimeValue.DefaultValue);
                string valueafterprog = string.Format("{0} kh", this.LifeTimeValue.Value);
                // This row uses a fixed black brush instead of a colour from GetPropertyState, so
                // a greyed-out state never shows here.
                featureSummaryGroupEOL.Properties.Add(new FeatureSummaryProperty(PgmName, Brushes.Black, this.DisplayInSummary, LanguageHandler.GetValue("IDS_LifeTime"), this.LifeTimeValue.Value, this.LifeTimeValue.DefaultValue, valueafterprog, pgmstring, ""));
            }

            return featureSummary;
        }

        /// <summary>
        /// This function return the state of the property. like DarkGray, Yellow, Black
        /// </summary>
        /// <typeparam name="T">Template variable</typeparam>
        /// <param name="action">e.g. place holder name</param>
        /// <returns>Property state evaluates from Validation</returns>
        public override PropertyStates GetPropertyState<T>(Expression<Func<T>> action)
        {
            string propertyName = string.Empty;
            // A name is read only when the lambda body is a member access such as () =>
            // this.LifeTimeValue. Any other body leaves the name empty, and the method falls
            // through to Black.
            if (action.Body is MemberExpression)
            {
                propertyName = (action.Body as MemberExpression).Member.Name;
            }

            if (propertyName == "LifeTimeValue")
            {
                // LifeTimeValue is Black while end of life is enabled (Value 1) and Gray for any
                // other flag value, so the field looks inactive when the feature is off.
                return this.LifeTimePropertyValidation(this.EndOfLifeEnabled.Value);
            }

            return PropertyStates.Black;
        }

        public override CustomGroupBoxDM GetGroupState<T>(Expression<Func<T>> action)
        {
            string propertyName = string.Empty;
            if (action.Body is MemberExpression)
            {
                propertyName = (action.Body as MemberExpression).Member.Name;
            }

            // The cast cannot fail, because every path of GetGroupState(string) returns
            // grpeolIndication.
            return (CustomGroupBoxDM)GetGroupState(propertyName);
        }

        public object GetGroupState(string propertyName)
        {
            if (propertyName == "LifeTimeValue")
            {
                // With no LifeTimeValue, validation is skipped and the shared group keeps whatever
                // status the last check left on it.
                if (this.LifeTimeValue != null)
                {
                    // The field is passed by ref, but the helper only changes the object's fields
                    // and returns the same reference.
                    return GroupstatesValidationLifeTimeValue(ref this.grpeolIndication);
                }

                return this.grpeolIndication;
            }

            // Any other property name returns the shared group unchanged.
            return this.grpeolIndication;
        }

        public override System.Collections.Generic.IEnumerable<CustomGroupBoxDM> GetGroupStateList(System.Collections.Generic.List<string> propertyList)
        {
            foreach (var propertyName in propertyList)
            {
                // The iterator is lazy, so validation runs only as the caller enumerates. Every
                // item is the same object, so after enumeration all items show the status of the
                // last name checked.
                yield return (CustomGroupBoxDM)GetGroupState(propertyName);
            }
        }

        private PropertyStates LifeTimePropertyValidation(int eolEnabled)
        {
            if (eolEnabled == 1)
            {
                return PropertyStates.Black;
            }

            return PropertyStates.Gray;
        }

        private CustomGroupBoxDM GroupstatesValidationLifeTimeValue(ref CustomGroupBoxDM grpeolIndication)
        {
            // Both bounds are inclusive, so MinValue and MaxValue themselves pass. For example,
            // with min 10 and max 100, a value of 120 sets Error and formats the out-of-range
            // tooltip with 120.
            if (this.LifeTimeValue.Value < this.LifeTimeValue.MinValue || this.LifeTimeValue.Value > this.LifeTimeValue.MaxValue)
            {
                grpeolIndication.AlertStatus = AlertStatus.Error;
                grpeolIndication.Tooltip = string.Format(Resources.Properties.Resources.IDS_ValueOutOfRange, this.LifeTimeValue.Value);
            }
            else
            {
                grpeolIndication.AlertStatus = AlertStatus.None;
                grpeolIndication.Tooltip = string.Empty;
            }

            return grpeolIndication;
        }
    }
}
