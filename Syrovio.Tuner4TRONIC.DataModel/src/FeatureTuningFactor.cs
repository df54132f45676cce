/*
 * Holds the tuning factor feature's five integer settings (enable flag, maximum limit, minimum
 * limit, tuning factor and reference lumen output), raises a change notification whenever one is
 * replaced, and derives each value's allowed bounds from the others. Those derived bounds feed two
 * validations that set an alert status and tooltip on one of two shared group box objects, chosen
 * by name in GetGroupState. GetPropertyState maps a property to Gray or Black from Programming and
 * the enable flag. ToSummary builds a "Tuning Factor" summary with an "Active" row and, when the
 * feature is on, adds a "Settings" group followed by a "Limits and Reference Lumen" group.
 */
namespace Syrovio.Tuner4TRONIC.DataModel
{
    using Syrovio.Tuner4TRONIC.Common.Helpers;
    using Syrovio.Tuner4TRONIC.Resources;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Linq.Expressions;
    using Syrovio.Tools;

    /// <summary>
    /// This class represents the feature Tuning Factor.
    /// </summary>
    [Serializable]
    public class FeatureTuningFactor : FeatureBase
    {
        /// <summary>
        /// The five property fields are excluded from binary serialization of this class. Each
        /// derived bound below checks the properties it reads for null and returns 0 when any of
        /// them is missing.
        /// </summary>
        [NonSerialized]
        private PropertyBase<int> isTuningFactorFeatureEnabled;
        [NonSerialized]
        private PropertyBase<int> maximumLimitTuningFactor;
        [NonSerialized]
        private PropertyBase<int> minimumLimitTuningfactor;
        [NonSerialized]
        private PropertyBase<int> tuningFactor;
        [NonSerialized]
        private PropertyBase<int> referenceLumenOutput;

        /// <summary>
        /// These two group boxes are shared state. Every validation mutates and returns the same
        /// instance, so a caller holding an earlier result sees later updates.
        /// grpTuningFactorIndication backs the tuning level group and the default case, and
        /// grpReferenceIndication backs the limits and reference lumen group.
        /// </summary>
        CustomGroupBoxDM grpTuningFactorIndication = new CustomGroupBoxDM();
        CustomGroupBoxDM grpReferenceIndication = new CustomGroupBoxDM();
        
        /// <summary>
        /// Initializes a new instance of the <see cref="FeatureTuningFactor" /> class.
        /// </summary>
        public FeatureTuningFactor()
        {
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is feature enabled.
        /// </summary>
        [Resetable(true)]
        [ProgrammableDLLParameterAttribute]
        public PropertyBase<int> IsTuningFactorFeatureEnabled
        {
            get
            {
                return this.isTuningFactorFeatureEnabled;
            }

            set
            {
                this.isTuningFactorFeatureEnabled = value;
                // The field is replaced before the notification is raised, so listeners that read
                // the property get the new object.
                this.RaisePropertyChanged(() => this.IsTuningFactorFeatureEnabled);
            }
        }

        /// <summary>
        /// Gets or sets the MaximumLimitTuningFactor
        /// </summary>
        [Resetable(true)]
        [ProgrammableDLLParameterAttribute]
        public PropertyBase<int> MaximumLimitTuningFactor
        {
            get
            {
                return this.maximumLimitTuningFactor;
            }

            set
            {
                this.maximumLimitTuningFactor = value;
                this.RaisePropertyChanged(() => this.MaximumLimitTuningFactor);
            }
        }

        /// <summary>
        /// Gets or sets the MinimumLimitTuningfactor
        /// </summary>
        [Resetable(true)]
        [ProgrammableDLLParameterAttribute]
        public PropertyBase<int> MinimumLimitTuningfactor
        {
            get
            {
                return this.minimumLimitTuningfactor;
            }

            set
            {
                this.minimumLimitTuningfactor = value;
                this.RaisePropertyChanged(() => this.MinimumLimitTuningfactor);
            }
        }

        /// <summary>
        /// Gets or sets the TuningFactor.
        /// </summary>
        [Resetable(true)]
        [ProgrammableDLLParameterAttribute]
        public PropertyBase<int> TuningFactor
        {
            get
            {
                return this.tuningFactor;
            }

            set
            {
                this.tuningFactor = value;
                this.RaisePropertyChanged(() => this.TuningFactor);
            }
        }

        /// <summary>
        /// Gets or sets the ReferenceLumenOutput.
        /// </summary>
        [Resetable(true)]
        [ProgrammableDLLParameterAttribute]
        public PropertyBase<int> ReferenceLumenOutput
        {
            get
            {
                return this.referenceLumenOutput;
            }

            set
            {
                this.referenceLumenOutput = value;
                this.RaisePropertyChanged(() => this.ReferenceLumenOutput);
            }
        }

        /// <summary>
        /// Gets the MinimumLimitMaxValue.
        /// </summary>
        /// <value>
        /// MinimumLimitMaxValue
        /// </value>
        public int MinimumLimitMaxValue
        {
            get
            {
                // Upper bound for the minimum limit: the smallest of the minimum limit's own
                // MaxValue, the current maximum limit and the current tuning factor, so the
                // minimum can exceed neither. For example, MaxValue 100, maximum 80 and tuning 90
                // give 80. It returns 0 if any of the three is null.
                if (MinimumLimitTuningfactor != null && MaximumLimitTuningFactor != null && TuningFactor != null)
                {
                    return Math.Min(MinimumLimitTuningfactor.MaxValue, Math.Min(MaximumLimitTuningFactor.Value, TuningFactor.Value));
                }
                
                {
                    return 0;
                }
            }
        }

        /// <summary>
        /// Gets the MaximumLimitMinValue.
        /// </summary>
        /// <value>
        /// MaximumLimitMinValue
        /// </value>
        public int MaximumLimitMinValue
        {
            get
            {
                // Lower bound for the maximum limit: the largest of its own MinValue, the current
                // minimum limit and the current tuning factor. For example, MinValue 10, minimum
                // 20 and tuning 50 give 50, so the maximum may not drop below the tuning factor.
                if (this.MaximumLimitTuningFactor != null && this.MinimumLimitTuningfactor != null && this.TuningFactor != null)
                {
                    return Math.Max(MaximumLimitTuningFactor.MinValue, Math.Max(MinimumLimitTuningfactor.Value, TuningFactor.Value));
                }
                else
                {
                    return 0;
                }
            }
        }

        /// <summary>
        /// Gets the TuningFactorMinValue.
        /// </summary>
        /// <value>
        /// TuningFactorMinValue
        /// </value>
        public int TuningFactorMinValue
        {
            get
            {
                // Lower bound for the tuning factor: the largest of the minimum limit's MinValue,
                // the minimum limit's current value and the tuning factor's own MinValue. For
                // example, 0, 30 and 10 give 30. Only these two properties are read, so a missing
                // maximum limit does not zero this bound.
                if (MinimumLimitTuningfactor != null && TuningFactor != null)
                {
                    return Math.Max(MinimumLimitTuningfactor.MinValue, Math.Max(MinimumLimitTuningfactor.Value, TuningFactor.MinValue));
                }
                else
                {
                    return 0;
                }
            }
        }

        /// <summary>
        /// Gets the TuningfactorMaxValue.
        /// </summary>
        /// <value>
        /// TuningfactorMaxValue
        /// </value>
        public int TuningfactorMaxValue
        {
            get
            {
                // Upper bound for the tuning factor: the smallest of the maximum limit's MaxValue,
                // the maximum limit's current value and the tuning factor's own MaxValue. For
                // example, 100, 80 and 120 give 80, so together with the lower bound the tuning
                // factor must lie between the two limits.
                if (MaximumLimitTuningFactor != null && TuningFactor != null)
                {
                    return Math.Min(MaximumLimitTuningFactor.MaxValue, Math.Min(MaximumLimitTuningFactor.Value, TuningFactor.MaxValue));
                }
                else
                {
                    return 0;
                }
            }
        }

        /// <summary>
        /// Gets the FeatureOrder.
        /// </summary>
        public override int FeatureOrder
        {
            get { return 7; }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is displayed in summary view.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is displayed in summary view; otherwise, <c>false</c>.
        /// </value>
        public override bool DisplayInSummary
        {
            get
            {   
                return true;
            }
        }

        /// <summary>
        /// Convert to Summary.
        /// </summary>
        /// <returns>Feature Summary view model.</returns>
        public override FeatureSummary ToSummary()
        {
            // The summary's colour entries come from GetPropertyState, so a disabled feature or
            // one that is not being programmed shows its rows in the Gray colour.
            FeatureSummary featureSummary = new FeatureSummary("Tuning Factor", DisplayInSummary, Programming, IsFeatureDisplayedInUI);
            // This first group holds only the "Active" row and is added to the summary before the
            // settings groups.
            FeatureSummaryGroup mixedDimmingGroup = new FeatureSummaryGroup("Tuning Factor");

            if(featureSummary != null)
            {
                featureSummary.Groups = new List<FeatureSummaryGroup>();
                featureSummary.Groups.Add(mixedDimmingGroup);
            }

            if(mixedDimmingGroup != null)
            {
                mixedDimmingGroup.Properties = new List<FeatureSummaryProperty>();
                if(IsTuningFactorFeatureEnabled != null)
                {
                    // Any non-zero flag reads "Yes", so a value of 2 displays as "Yes".
                    string defaultvalueIsTuningFactorFeatureEnabled = IsTuningFactorFeatureEnabled.DefaultValue == 0 ? "No" : "Yes";
                    string currentvalueIsTuningFactorFeatureEnabled = IsTuningFactorFeatureEnabled.Value == 0 ? "No" : "Yes";

                    mixedDimmingGroup.Properties.Add(new FeatureSummaryProperty(
                    PgmName,
                    DataModelHelper.Instance.GetColorBasedonPropertyState(GetPropertyState(() => this.IsTuningFactorFeatureEnabled)),
                    this.DisplayInSummary,
                    "Active",
                    this.IsTuningFactorFeatureEnabled.Value,
                    this.IsTuningFactorFeatureEnabled.DefaultValue,
                    currentvalueIsTuningFactorFeatureEnabled,
                    defaultvalueIsTuningFactorFeatureEnabled,
                    string.Empty));
                }
            }

            // The detail groups are added when the enable flag exists and equals exactly 1, or
            // when there is no flag and the sub device name is "PwmConfig-0". A flag of 2
            // therefore shows "Yes" in the Active row but adds no detail groups. Settings is added
            // before Limits and Reference Lumen, which fixes their order in the summary.
            if ((IsTuningFactorFeatureEnabled == null && SubDevicePgmName == "PwmConfig-0") || (IsTuningFactorFeatureEnabled != null && IsTuningFactorFeatureEnabled.Value == 1 ))
            {               
                    this.TuningFactorTuningLevelGroup(featureSummary);
                    this.TuningFactorLimitsAndReferenceLumenGroup(featureSummary);              
            }
            return featureSummary;
        }

        /// <summary>
        /// Enumeration is deferred, so each named group is validated only as the caller iterates.
        /// Because only two shared instances exist, the result can hold the same object several
        /// times, and each entry reflects whichever validation ran last on that object.
        /// </summary>
        public override IEnumerable<CustomGroupBoxDM> GetGroupStateList(List<string> propertyList)
        {
            foreach (var property in propertyList)
            {
                yield return (CustomGroupBoxDM)this.GetGroupState(property);
            }
        }

        /// <summary>
        /// Gets the Property State.
        /// </summary>
        /// <typeparam name="T">Generic.</typeparam>
        /// <param name="action">The expression action.</param>
        /// <returns>Property state.</returns>
        public override PropertyStates GetPropertyState<T>(Expression<Func<T>> action)
        {
            string propertyName = string.Empty;
            // A name is found only for a direct member access such as () => this.TuningFactor. Any
            // other expression leaves the name empty, and the switch then returns Black.
            if (action.Body is MemberExpression)
            {
                propertyName = ((MemberExpression)action.Body).Member.Name;
            }

            switch (propertyName)
            {
                // Both the short "...Value" names and the property names map to the same
                // validation, so callers can use either naming.
                case "MinimumLimitValue":                    
                case "MinimumLimitTuningfactor":
                        return this.SettingsGroupPropertyValidation(this.MinimumLimitTuningfactor);
                    
                case "MaximumLimitValue":                    
                case "MaximumLimitTuningFactor":
                        return this.SettingsGroupPropertyValidation(this.MaximumLimitTuningFactor);
                       
                case "TuningFactorValue":
                case "TuningFactor":
                        return this.SettingsGroupPropertyValidation(this.TuningFactor);

                case "ReferenceLumenValue":
                case "ReferenceLumenOutput":
                        // Only the value is passed on. ReferenceGroupPropertyValidation decides
                        // from Programming and the enable flag alone, so the result here matches
                        // the settings properties.
                        return this.ReferenceGroupPropertyValidation(this.ReferenceLumenOutput.Value);
                   
                default:                    
                    return PropertyStates.Black;
            }
        }

        /// <summary>
        /// Gets the group state.
        /// </summary>
        /// <typeparam name="T">Generic.</typeparam>
        /// <param name="action">The expression action.</param>
        /// <returns>Return the group state.</returns>
        public override CustomGroupBoxDM GetGroupState<T>(Expression<Func<T>> action)
        {
            string propertyName = string.Empty;
            if (action.Body is MemberExpression)
            {
                propertyName = ((MemberExpression)action.Body).Member.Name;
            }

            return (CustomGroupBoxDM)this.GetGroupState(propertyName);
        }

        /// <summary>
        /// Gets the group state.
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        /// <returns>The group state.</returns>
        public object GetGroupState(string propertyName)
        {
            // Three names revalidate the reference group box and "TuningFactorValue" revalidates
            // the tuning group box. Any other name, including the property names themselves such
            // as "TuningFactor", returns the tuning group box unchanged with whatever state its
            // last validation left.
            switch (propertyName)
            {
                case "MinimumLimitValue":                   
                        return this.TuningFactorReferencegroupValidation(ref this.grpReferenceIndication);
                               
                case "MaximumLimitValue":
                        return this.TuningFactorReferencegroupValidation(ref this.grpReferenceIndication);
                                
                case "TuningFactorValue":
                        return this.TuningFactorgroupValidation(ref this.grpTuningFactorIndication);

                case "ReferenceLumenValue":
                        return this.TuningFactorReferencegroupValidation(ref this.grpReferenceIndication);
                                
                default:
                    return this.grpTuningFactorIndication;
            }
        }

        /// <summary>
        /// Validates the settings property.
        /// </summary>
        /// <param name="settingsgroupproperty">The settingsgroup property value.</param>
        /// <returns>settingsgroup property state</returns>
        private PropertyStates SettingsGroupPropertyValidation(PropertyBase<int> settingsgroupproperty)
        {
            // A missing enable flag counts as enabled here, and so does any non-zero value, unlike
            // ToSummary, which shows the detail groups only for exactly 1. When Programming is
            // off, every settings property is Gray whatever its value.
            if (Programming == false || (IsTuningFactorFeatureEnabled != null && IsTuningFactorFeatureEnabled.Value == 0))
            {
                return PropertyStates.Gray;
            }

            if (settingsgroupproperty.IsOffSupported)
            {
                int value = settingsgroupproperty.Value;
                return PropertyStates.Black;
            }
            else
            {
                return PropertyStates.Black;
            }
        }

        /// <summary>
        /// Validates the Reference group property.
        /// </summary>
        /// <param name="referencegrouppropertyValue">The Reference group property value.</param>
        /// <returns>ReferenceGroup property state</returns>        
        private PropertyStates ReferenceGroupPropertyValidation(int referencegrouppropertyValue)
        {
            // This uses the same Gray rule as the settings properties, and the passed value does
            // not affect the result.
            if (Programming == false || (IsTuningFactorFeatureEnabled != null && IsTuningFactorFeatureEnabled.Value == 0))
            {
                return PropertyStates.Gray;
            }
            return PropertyStates.Black;
        }

        /// <summary>
        /// tuningfactor GroupValidation
        /// </summary>
        /// <param name="grpsettingsIndication">The tuning factor group indication.</param>
        /// <returns>The updated tuning factor group indication.</returns>     
        private CustomGroupBoxDM TuningFactorgroupValidation(ref CustomGroupBoxDM grpsettingsIndication)
        {
             // The tuning factor is flagged when it lies outside the derived range. For example,
             // minimum limit 30, maximum limit 80 and tuning 90 give an upper bound of 80, so 90
             // sets Error. A null tuning factor clears the alert.
             if ((TuningFactor != null && TuningFactor.Value < this.TuningFactorMinValue) || (TuningFactor != null && TuningFactor.Value > this.TuningfactorMaxValue))
            {
                grpsettingsIndication.AlertStatus = AlertStatus.Error;
                grpsettingsIndication.Tooltip = string.Format(Syrovio.Tuner4TRONIC.Resources.Properties.Resources.IDS_InvalidValueFromFile);
            }
            else
            {
                grpsettingsIndication.AlertStatus = AlertStatus.None;
                grpsettingsIndication.Tooltip = string.Empty;
            }
            return grpsettingsIndication;
        }

        /// <summary>
        /// TuningFactor ReferencegroupValidation
        /// </summary>
        /// <param name="grpReferenceIndication">The limits and reference group indication.</param>
        /// <returns>The updated limits and reference group indication.</returns>      
        private CustomGroupBoxDM TuningFactorReferencegroupValidation(ref CustomGroupBoxDM grpReferenceIndication)
        {
            // The checks run in priority order: maximum limit, then minimum limit, then reference
            // lumen. The first failure sets Error and the later checks are skipped. A value of 0
            // is exempt when IsOffSupported is true. For example, minimum 20 and tuning 50 raise
            // the lower bound to 50, so a maximum of 40 is an error, but a maximum of 0 with off
            // supported is not.
            if (((MaximumLimitTuningFactor != null && MaximumLimitTuningFactor.Value < this.MaximumLimitMinValue) || (MaximumLimitTuningFactor != null && MaximumLimitTuningFactor.Value > MaximumLimitTuningFactor.MaxValue))
                && (MaximumLimitTuningFactor.IsOffSupported == false || (MaximumLimitTuningFactor.IsOffSupported == true && MaximumLimitTuningFactor.Value != 0)))
            {
                grpReferenceIndication.AlertStatus = AlertStatus.Error;
                grpReferenceIndication.Tooltip = string.Format(Syrovio.Tuner4TRONIC.Resources.Properties.Resources.IDS_InvalidValueFromFile);
            }
            else if (((MinimumLimitTuningfactor != null && MinimumLimitTuningfactor.Value < MinimumLimitTuningfactor.MinValue) || (MinimumLimitTuningfactor != null && MinimumLimitTuningfactor.Value > this.MinimumLimitMaxValue))
                && (MinimumLimitTuningfactor.IsOffSupported == false || (MinimumLimitTuningfactor.IsOffSupported == true && MinimumLimitTuningfactor.Value != 0)))
            {
                grpReferenceIndication.AlertStatus = AlertStatus.Error;
                grpReferenceIndication.Tooltip = string.Format(Syrovio.Tuner4TRONIC.Resources.Properties.Resources.IDS_InvalidValueFromFile);
            }
            else if (ReferenceLumenOutput != null && ReferenceLumenOutput.Value != 0
                && (ReferenceLumenOutput.Value < ReferenceLumenOutput.MinValue || ReferenceLumenOutput.Value > ReferenceLumenOutput.MaxValue))
            {
                grpReferenceIndication.AlertStatus = AlertStatus.Error;
                grpReferenceIndication.Tooltip = string.Format(Syrovio.Tuner4TRONIC.Resources.Properties.Resources.IDS_InvalidValueFromFile);
            }            
            else
            {
                // The tooltip is cleared as well as the status, so an earlier error message does
                // not stay on the shared group box.
                grpReferenceIndication.AlertStatus = AlertStatus.None;
                grpReferenceIndication.Tooltip = string.Empty;
            }

            return grpReferenceIndication;
        }

        /// <summary>
        /// Divides the features summary data for the limits and reference lumen group
        /// </summary>
        /// <param name="tuningFactorfeatureSummary">feature summary</param>
        private void TuningFactorLimitsAndReferenceLumenGroup(
                FeatureSummary tuningFactorfeatureSummary)
        {
            // The limits group lists the maximum limit, the minimum limit and the reference lumen
            // in that order, each only when the property exists. Limits are shown with a percent
            // suffix, so 80 becomes "80 %".
            FeatureSummaryGroup tuningFactorwLimitsAndReferenceLumenGroup = new FeatureSummaryGroup("Limits and Reference Lumen");

            if (tuningFactorfeatureSummary != null)
            {
                // Groups must already exist, and ToSummary creates it before calling here. The
                // group is added before its rows are filled, and because it is the same object,
                // rows added afterwards still appear in the summary.
                tuningFactorfeatureSummary.Groups.Add(tuningFactorwLimitsAndReferenceLumenGroup);
            }
            if (tuningFactorwLimitsAndReferenceLumenGroup != null)
            {
                tuningFactorwLimitsAndReferenceLumenGroup.Properties = new List<FeatureSummaryProperty>();

                if (MaximumLimitTuningFactor != null)
                {
                    string defaultValuemaximumLimit = MaximumLimitTuningFactor.DefaultValue + " %";
                    string currentValuemaximumLimit = MaximumLimitTuningFactor.Value + " %";

                    tuningFactorwLimitsAndReferenceLumenGroup.Properties.Add(new FeatureSummaryProperty(
                        PgmName,
                        DataModelHelper.Instance.GetColorBasedonPropertyState(GetPropertyState(() => this.MaximumLimitTuningFactor)),
                        this.DisplayInSummary,
                        "Maximum Limit",
                        this.MaximumLimitTuningFactor.Value,
                        this.MaximumLimitTuningFactor.DefaultValue,
                        currentValuemaximumLimit,
                        defaultValuemaximumLimit,
                        string.Empty));

                }

                if (MinimumLimitTuningfactor != null)
                {
                    string defaultValueminimumLimit = MinimumLimitTuningfactor.DefaultValue + " %";
                    string currentValueminimumLimit = MinimumLimitTuningfactor.Value + " %";

                    tuningFactorwLimitsAndReferenceLumenGroup.Properties.Add(new FeatureSummaryProperty(
                        PgmName,
                        DataModelHelper.Instance.GetColorBasedonPropertyState(GetPropertyState(() => this.MinimumLimitTuningfactor)),
                        this.DisplayInSummary,
                        "Minimum Limit",
                        this.MinimumLimitTuningfactor.Value,
                        this.MinimumLimitTuningfactor.DefaultValue,
                        currentValueminimumLimit,
                        defaultValueminimumLimit,
                        string.Empty));

                }

              
                // A reference lumen of 0 adds no row, matching the validation that never flags 0.
                // A value of 1500 shows as "1500 Lumen" beside its default.
                if (ReferenceLumenOutput != null && ReferenceLumenOutput.Value != 0)
                {
                    string referenceValue = ReferenceLumenOutput.DefaultValue + " Lumen";
                    string currentValueReferenceLumen = ReferenceLumenOutput.Value + " Lumen";
                    tuningFactorwLimitsAndReferenceLumenGroup.Properties.Add(
                     new FeatureSummaryProperty(
                          PgmName,
                          DataModelHelper.Instance.GetColorBasedonPropertyState(this.GetPropertyState(() => ReferenceLumenOutput)),
                          this.DisplayInSummary,
                          "Reference Lumen",
                          this.ReferenceLumenOutput.Value,
                          this.ReferenceLumenOutput.DefaultValue,
                          currentValueReferenceLumen,
                          referenceValue,
                          string.Empty));
                }
            }
        }

        /// <summary>
        /// Divides the features summary data for the tuning level settings group
        /// </summary>
        /// <param name="tuningFactorfeatureSummary">feature summary</param>
        private void TuningFactorTuningLevelGroup(
                FeatureSummary tuningFactorfeatureSummary)
        {
            // The Settings group holds a single "Tuning Level" row when the tuning factor exists.
            // For example, value 65 and default 100 display as "65 %" and "100 %".
            FeatureSummaryGroup tuningFactorTuningLevelGroup = new FeatureSummaryGroup("Settings");

            if (tuningFactorfeatureSummary != null)
            {
                // This has the same ordering rule as the limits group: Groups must already exist,
                // and the group is attached before its rows are added.
                tuningFactorfeatureSummary.Groups.Add(tuningFactorTuningLevelGroup);
            }
            if (tuningFactorTuningLevelGroup != null)
            {
                tuningFactorTuningLevelGroup.Properties = new List<FeatureSummaryProperty>();

                if (TuningFactor != null)
                {
                    string defaultValueIdleLightLevel = this.TuningFactor.DefaultValue + " %";
                    string currentValueIdleLightLevel = this.TuningFactor.Value + " %";

                    tuningFactorTuningLevelGroup.Properties.Add(
                     new FeatureSummaryProperty(
                          PgmName,
                          DataModelHelper.Instance.GetColorBasedonPropertyState(this.GetPropertyState(() => TuningFactor)),
                          this.DisplayInSummary,
                          "Tuning Level",
                          this.TuningFactor.Value,
                          this.TuningFactor.DefaultValue,
                          currentValueIdleLightLevel,
                          defaultValueIdleLightLevel,
                          string.Empty));
                }


            }
        }
    }
}
