using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using Syrovio.Tuner4TRONIC.Common.Helpers;
using Syrovio.Tuner4TRONIC.DataModel.Helper;
using Syrovio.Tuner4TRONIC.Resources.Properties;
using System.Linq;

namespace Syrovio.Tuner4TRONIC.DataModel
{
    [Serializable]
    public class FeatureZero2Ten : FeatureBase
    {
        CustomGroupBoxDM customgrpminDimLevel = new CustomGroupBoxDM();
        private FeatureOperatingCurrent featureOperatingCurrent;
        private FeatureDimmingMode featureDimmingMode;
        public FeatureZero2Ten()
        {

        }
        public FeatureZero2Ten(FeatureOperatingCurrent featureOperatingCurrent)
        {
            this.featureOperatingCurrent = featureOperatingCurrent;
        }

        /// <summary>
        /// Display the settings in the summary
        /// </summary>
        public override bool DisplayInSummary { get { return true; } }

        public FeatureDimmingMode FeatureDimmingMode
        {
            get
            {
                return featureDimmingMode;
            }

            set
            {
                featureDimmingMode = value;
            }
        }

        /// <summary>
        /// NonSerialized: binary serialization of this feature skips these property objects, so
        /// they must be rebuilt after deserialization.
        /// </summary>
        [NonSerialized]
        private PropertyBase<int> minDimmingLevel;
        /// <summary>
        /// Minimum brightness (%)
        /// </summary>
        [ProgrammableDLLParameter]
        [Resetable(true)]
        public PropertyBase<int> MinDimmingLevel
        {
            get { return this.minDimmingLevel; }
            set
            {
                this.minDimmingLevel = value;
                this.RaisePropertyChanged(() => this.MinDimmingLevel);
            }
        }

        [NonSerialized]
        private PropertyBase<double> maxDimmingVoltage;

        public CustomDimmingModes<string, List<MPCModeSetting>, List<MPCModeSetting>, bool, List<string>> SelectedDimmingMode
        {
            get
            {
                if (featureDimmingMode == null)
                {
                    return null;
                }
                // Returns null when no mode in ModesCollection matches the selected value. The
                // FeatureDimmingMode must have a SelectedDimmingMode set.
                return featureDimmingMode.ModesCollection.Find(x => x.Value == featureDimmingMode.SelectedDimmingMode.Value);
            }
        }
        public override List<string> SupportedDimmingModes
        {
            get; set;
        }

        public override int FeatureOrder
        {
            get { return 27; }
        }

        /// <summary>
        /// Maximum dimming value in (V)
        /// </summary>
        [ProgrammableDLLParameter]
        [Resetable(true)]
        public PropertyBase<double> MaxDimmingVoltage
        {
            get { return this.maxDimmingVoltage; }
            set
            {
                this.maxDimmingVoltage = value;
                this.RaisePropertyChanged(() => this.MaxDimmingVoltage);
            }
        }

        [NonSerialized]
        private PropertyBase<double> minDimmingVoltage;
        /// <summary>
        /// Minimum dimming value in (V)
        /// </summary>
        [ProgrammableDLLParameter]
        [Resetable(true)]
        public PropertyBase<double> MinDimmingVoltage
        {
            get { return this.minDimmingVoltage; }
            set
            {
                this.minDimmingVoltage = value;
                this.RaisePropertyChanged(() => this.MinDimmingVoltage);
            }
        }

        [NonSerialized]
        private PropertyBase<int> maxDimmingLevel;
        /// <summary>
        /// Maximum brightness (%)
        /// </summary>
        [ProgrammableDLLParameter]
        [Resetable(true)]
        public PropertyBase<int> MaxDimmingLevel
        {
            get { return this.maxDimmingLevel; }
            set
            {
                this.maxDimmingLevel = value;
                this.RaisePropertyChanged(() => this.MaxDimmingLevel);
            }
        }

        /// <summary>
        /// Holds the Minimum slider value
        /// </summary>
        private double minDimmingRange;
        /// <summary>
        /// Holds the Minimum slider value
        /// </summary>
        public double MinDimmingRange
        {
            get
            {
                return this.minDimmingRange;
            }
            set
            {
                this.minDimmingRange = value;
                this.RaisePropertyChanged(() => this.MinDimmingRange);
            }
        }

        /// <summary>
        /// Holds the Maximum slider value
        /// </summary>
        private double maxDimmingRange;

        /// <summary>
        /// Holds the Maximum slider value
        /// </summary>
        public double MaxDimmingRange
        {
            get
            {
                return this.maxDimmingRange;
            }
            set
            {
                this.maxDimmingRange = value;
                this.RaisePropertyChanged(() => this.MaxDimmingRange);
            }
        }
      
        public double PhysicalMinLevel
        {
            get
            {
                // With no operating current feature, the floor is 0, so a physical-minimum warning
                // is only raised for negative values.
                return (featureOperatingCurrent != null) ? featureOperatingCurrent.PhysicalMinLevel : 0;
            }
        }

        public double MinWarningDimmingRange
        {
            get
            {
                // This is the lower bound for the red state. If the larger of the slider minimum
                // and the physical floor is not below the current value, that larger value is
                // used; otherwise the slider minimum is used. Example: range 1, floor 5, value 3
                // gives 5, so the value shows red; value 8 gives 1. MinDimmingLevel must not be
                // null here.
                return (Math.Max(MinDimmingRange, PhysicalMinLevel) >= MinDimmingLevel.Value) ? Convert.ToDouble(Math.Max(MinDimmingRange, PhysicalMinLevel)) : MinDimmingRange;
            }
        }        

        /// <summary>
        /// To calculate if the binded view model (tab) should be enabled or not based on the selected dimming mode
        /// </summary>        
        /// <returns>True if condition matches, False incase otherwise</returns>
        public bool IsFeatureTabEnabledForEditing()
        {
            // If the mode or the supported list is unknown, the tab counts as enabled, so
            // validation still runs.
            return ((SelectedDimmingMode == null || SupportedDimmingModes == null) ||
                DataModelHelper.Instance.ValidateRulesToEnableFeature(SelectedDimmingMode.Value, SupportedDimmingModes.ToList()));
        }
        
        /// <summary>
        /// Get or Calculate Min DIM Level SetValue (Both MPC/EVG)
        /// </summary>
        /// <param name="minDIMLevel">Min DIM Level</param>
        /// <returns>Min DIM Level SetValue</returns>
        public int CalculateMinDIMLevelSetValueFor2DIM(int minDIMLevel)
        {
            // Integer arithmetic: the multiply runs first and the division truncates, so 10 %
            // gives 327680 / 100 = 3276, not 3276.8. A level above 65535 overflows the int
            // product.
            return Convert.ToInt32((32768 * minDIMLevel) / 100);
        }

        /// <summary>
        /// Reverse the calculated Min DIM Level Value (Both MPC/EVG)
        /// </summary>
        /// <param name="minDIMLevel">Min DIM Level</param>
        /// <returns>Calculated Min Dim Level</returns>
        public double ReverseCalculateMinDIMLevelSetValueFor2DIM(double minDIMLevel)
        {
            // The division is in double and Convert.ToInt32 rounds to the nearest integer, so 3276
            // gives 9.997 and comes back as 10. This undoes the truncation of the forward
            // calculation for whole percentages.
            return Convert.ToInt32((minDIMLevel * 100) / 32768);
        }

        public override FeatureSummary ToSummary()
        {
            // Only Min DIM Level is listed in the summary. The voltages and the maximum level do
            // not appear.
            var fs = new FeatureSummary("0-10 V", DisplayInSummary, Programming, IsFeatureDisplayedInUI);

            var settingsGroup = new FeatureSummaryGroup("Settings");
            fs.Groups = new List<FeatureSummaryGroup>()
            {
                settingsGroup
            };

            settingsGroup.Properties = new List<FeatureSummaryProperty>()
            {
                new FeatureSummaryProperty(PgmName, DataModelHelper.Instance.GetColorBasedonPropertyState(GetPropertyState(() => MinDimmingLevel)), DisplayInSummary,
                    "Min DIM Level", MinDimmingLevel.Value, MinDimmingLevel.DefaultValue,
                    (MinDimmingLevel.Value + " %"), (MinDimmingLevel.DefaultValue + " %"), "")
            };

            return fs;
        }

        /// <summary>
        /// Get Color for the property
        /// </summary>
        /// <typeparam name="T">Feature Zero2Ten Properties</typeparam>
        /// <param name="action">Property Name</param>
        /// <returns>Color that Corresponds to the Property </returns>
        public override PropertyStates GetPropertyState<T>(Expression<Func<T>> action)
        {
            string propertyName = string.Empty;
            // A lambda whose body is not a member access leaves the name empty, which falls
            // through to Black.
            if (action.Body is MemberExpression)
            {
                propertyName = ((MemberExpression)action.Body).Member.Name;
            }
            // "MinDimmingLevel" is the summary lookup. Passing isSummary keeps a disabled tab
            // black in the summary instead of gray.
            switch (propertyName)
            {
                case "MinDimmingLevel":
                    return GetPropertyStatesbasedonValue(MinDimmingLevel.Value, MinWarningDimmingRange, true);
                case "MinDimLevel":
                    return GetPropertyStatesbasedonValue(MinDimmingLevel.Value, MinWarningDimmingRange);
                default:
                    return PropertyStates.Black;
            }
        }

        /// <summary>
        /// Get Alert Tooltip for the property
        /// </summary>
        /// <typeparam name="T">Feature Zero2Ten Properties</typeparam>
        /// <param name="action">Property Name</param>
        /// <returns>Alert Tooltip that Corresponds to the Property </returns>
        public override CustomGroupBoxDM GetGroupState<T>(Expression<Func<T>> action)
        {
            string propertyName = string.Empty;
            if (action.Body is MemberExpression)
            {
                propertyName = ((MemberExpression)action.Body).Member.Name;
            }

            return GetGroupState(propertyName);
        }
        
        /// <summary>
        /// Gets the Group Level Validation State
        /// </summary>
        /// <param name="propertyName"> Property Name</param>
        /// <returns>Group state</returns>
        public CustomGroupBoxDM GetGroupState(string propertyName)
        {
            if (propertyName == "MinDimLevel")
            {
                // The shared instance is updated in place and returned. While MinDimmingLevel is
                // null, its last state is returned unchanged.
                return (MinDimmingLevel != null) ? MinDimLevelGroupValidation(MinDimmingLevel, ref customgrpminDimLevel) : customgrpminDimLevel;
            }
            return customgrpminDimLevel;
        }
        public override IEnumerable<CustomGroupBoxDM> GetGroupStateList(List<string> propertyList)
        {
            foreach (var propertyName in propertyList)            
                yield return GetGroupState(propertyName);            
        }

        /// <summary>
        /// Min DIM Level group validation
        /// </summary>
        /// <param name="dimlevel">Property</param>
        /// <param name="customgrpminDimLevel">Object of CustomGroupBoxDM</param>
        /// <returns>Tooltip details</returns>
        private CustomGroupBoxDM MinDimLevelGroupValidation(PropertyBase<int> dimlevel, ref CustomGroupBoxDM customgrpminDimLevel)
        {
            if (IsFeatureTabEnabledForEditing())
            {
                // The hard range error is checked before the physical-floor warning, so an
                // out-of-range value never shows only a warning.
                if ((dimlevel.Value) > dimlevel.MaxValue || (dimlevel.Value < dimlevel.MinValue ))
                {
                    customgrpminDimLevel.AlertStatus = AlertStatus.Error;
                    customgrpminDimLevel.Tooltip = string.Format(Resources.Properties.Resources.IDS_ValueOutOfRange, dimlevel.Value);                    
                }
                else if (dimlevel.Value < PhysicalMinLevel)
                {
                    customgrpminDimLevel.AlertStatus = AlertStatus.Warning;
                    customgrpminDimLevel.Tooltip = string.Format(Resources.Properties.Resources.IDS_TDOutOfRange, Math.Round(PhysicalMinLevel, 2));
                }
                else
                {
                    customgrpminDimLevel.AlertStatus = AlertStatus.None;
                    customgrpminDimLevel.Tooltip = string.Empty;
                }
            }
            else
            {
                // A disabled tab always clears the alert, even for an out-of-range value.
                customgrpminDimLevel.AlertStatus = AlertStatus.None;
                customgrpminDimLevel.Tooltip = string.Empty;
            }
            return customgrpminDimLevel;
        }

        /// <summary>
        /// Get the state of the property based on the updated UI value and set values
        /// </summary>
        /// <param name="updatedUIValue">Updated value</param>
        /// <param name="minwarningvalue">Lower warning limit</param>
        /// <param name="isSummary">Framed based on validation</param>
        /// <returns>Property State</returns>
        private PropertyStates GetPropertyStatesbasedonValue(int updatedUIValue, double minwarningvalue, bool isSummary = false)
        {            
            if (IsFeatureTabEnabledForEditing())
            {
                // Red outside the warning lower bound and the slider maximum. The bounds are
                // inclusive, so both limit values stay black.
                if (updatedUIValue < minwarningvalue || updatedUIValue > MaxDimmingRange)
                {
                    return PropertyStates.Red;
                }
                return PropertyStates.Black;
            }
            return (isSummary) ? PropertyStates.Black : PropertyStates.Gray;
        }
    }
}
