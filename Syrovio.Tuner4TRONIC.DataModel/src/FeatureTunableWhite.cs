/*
 * Holds the four colour temperature settings of a tunable white feature: the LED module's physical
 * coolest and warmest values, and the coolest and warmest ends of the usable range. It derives
 * each setting's allowed bounds, colours single values red or black, and sets alert status and
 * tooltip on two cached group boxes. A lambda or name passed to GetGroupState or GetPropertyState
 * is routed to the validation for that setting, and the cached box is changed in place and
 * returned. Whether the feature is shown comes from the dimming mode feature given to the
 * constructor. The physical values are also checked against values derived from the module
 * selected in FeatureTunableWhiteAdvanced.
 */
namespace Syrovio.Tuner4TRONIC.DataModel
{
    using System;
    using System.Linq;
    using System.Collections.Generic;
    using System.Linq.Expressions;
    using Syrovio.Tuner4TRONIC.Common;
    using System.Text.RegularExpressions;
    using Syrovio.Tuner4TRONIC.Resources;
    using Syrovio.Tuner4TRONIC.Common.Helpers;
    using Syrovio.Tuner4TRONIC.Resources.Properties;
    using Syrovio.Tools.Logging;

    /// <summary>
    /// TunableWhite class
    /// </summary>
    public class FeatureTunableWhite : FeatureBase
    {
        /// <summary>
        /// Member variable for dimming mode feature
        /// </summary>
        private FeatureDimmingMode featureDimmingMode;

        /// <summary>
        /// Member variable for featureTunableWhite group box
        /// </summary>
        private CustomGroupBoxDM defaultGrpBox = new CustomGroupBoxDM();

        /// <summary>
        /// Member variable for led Module Configuration group box
        /// </summary>
        private CustomGroupBoxDM ledModuleConfigurationGrpBox = new CustomGroupBoxDM();

        /// <summary>
        /// Member variable for colourTemperatureRange group box
        /// </summary>
        private CustomGroupBoxDM colourTemperatureRangeGrpBox = new CustomGroupBoxDM();

        /// <summary>
        /// Initializes a new instance of the <see cref="FeatureTunableWhite" /> class.
        /// </summary>
        public FeatureTunableWhite()
        {
        }

        /// <summary>
        /// Stores the dimming mode feature used by IsAdvancedModeEnabled and
        /// IsFeatureDisplayedInUI; the parameterless constructor leaves it null, which makes
        /// IsAdvancedModeEnabled false and IsFeatureDisplayedInUI true.
        /// </summary>
        public FeatureTunableWhite(FeatureDimmingMode featureDimmingMode)
        {
            this.featureDimmingMode = featureDimmingMode;
        }

        public bool IsAdvancedModeEnabled
        {
            get
            {
                // The null checks short-circuit, so a missing feature, collection or module list
                // yields false; otherwise at least one mode must list a module whose Ref is
                // exactly "LedModule:Mode".
                if (featureDimmingMode != null && featureDimmingMode.ModesCollection != null && featureDimmingMode.ModesCollection.Any(x => x.Modules != null && x.Modules.Any(y => y.Ref == "LedModule:Mode")))
                {
                    // Existence of the module is not enough: the helper must also report that
                    // module as shown for the dimming mode feature.
                    return DataModelHelper.Instance.IsFeatureDisplyedInUI(featureDimmingMode, "LedModule:Mode");
                }
                return false;
            }
        }

        /// <summary>
        /// Assigned from outside; LED module validation reads its selected module and colour
        /// coordinates, and when it is null no mismatch warning can be raised.
        /// </summary>
        public FeatureTunableWhiteAdvanced FeatureTunableWhiteAdvanced { get; set; }

        #region Property

        /// <summary>
        /// Gets or sets the Value
        /// </summary>
        [Resetable(true)]
        [ProgrammableDLLParameter]
        public PropertyBase<int> ColourTemperaturePhysicalCoolest
        {
            // Lower physical bound: MaxPhysicalCoolest keeps it strictly below
            // ColourTemperaturePhysicalWarmest.Value, and ColourTemperatureCoolest must not go
            // below it.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the Value
        /// </summary>
        [Resetable(true)]
        [ProgrammableDLLParameter]
        public PropertyBase<int> ColourTemperaturePhysicalWarmest
        {
            // Upper physical bound: MinPhysicalWarmest keeps it strictly above
            // ColourTemperaturePhysicalCoolest.Value, and ColourTemperatureWarmest must not exceed
            // it.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the Value
        /// </summary>
        [Resetable(true)]
        [ProgrammableDLLParameter]
        public PropertyBase<int> ColourTemperatureWarmest
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the Value
        /// </summary>
        [Resetable(true)]
        [ProgrammableDLLParameter]
        public PropertyBase<int> ColourTemperatureCoolest
        {
            get;
            set;
        }

        /// <summary>
        /// Return Physical warmest min value based on physical coolest value
        /// </summary>
        public int MinPhysicalWarmest
        {
            get
            {
                // Depends on the current physical coolest value: with a static MinValue of 100 and
                // a physical coolest of 150, the result is max(100, 151) = 151.
                return this.GetPhysicalWarmestMinValueBasedonCoolestValue(this.ColourTemperaturePhysicalCoolest.Value);
            }
        }

        /// <summary>
        /// Gets Physical Warmest max value
        /// </summary>
        public int MaxPhysicalWarmest
        {
            get
            {
                // Unlike the minimum, the maximum is just the property's static MaxValue and does
                // not depend on the other setting.
                return this.ColourTemperaturePhysicalWarmest.MaxValue;
            }
        }

        /// <summary>
        /// Gets Physical Coolest min value
        /// </summary>
        public int MinPhysicalCoolest
        {
            get
            {
                return this.ColourTemperaturePhysicalCoolest.MinValue;
            }
        }

        /// <summary>
        /// Return Physical cooldest max value based on physical warmest value
        /// </summary>
        public int MaxPhysicalCoolest
        {
            get
            {
                // Depends on the current physical warmest value: with a static MaxValue of 400 and
                // a physical warmest of 370, the result is min(400, 369) = 369.
                return this.GetPhysicalCoolestMaxValueBasedonWarmestValue(this.ColourTemperaturePhysicalWarmest.Value);
            }
        }

        /// <summary>
        /// Gets Warmest Min Value
        /// </summary>
        public int MinWarmest
        {
            get
            {
                // The range bounds below are the properties' own static limits; the relation to
                // the physical values is checked separately in the foreground and range validation
                // methods.
                return this.ColourTemperatureWarmest.MinValue;
            }
        }

        /// <summary>
        /// Gets Warmest max value
        /// </summary>
        public int MaxWarmest
        {
            get
            {
                return this.ColourTemperatureWarmest.MaxValue;
            }
        }

        /// <summary>
        /// Gets Coolest Min Value
        /// </summary>
        public int MinCoolest
        {
            get
            {
                return this.ColourTemperatureCoolest.MinValue;
            }
        }

        /// <summary>
        /// Gets Coolest Max Value
        /// </summary>
        public int MaxCoolest
        {
            get
            {
                return this.ColourTemperatureCoolest.MaxValue;
            }
        }

        #endregion

        #region FeatureOrder

        /// <summary>
        /// Gets the feature order
        /// </summary>
        public override int FeatureOrder
        {
            // Constant for every instance; it does not depend on any setting.
            get { return 21; }
        }
        #endregion

        #region DisplayInSummary

        /// <summary>
        /// Gets a value indicating whether to Display Feature Data In Summary
        /// </summary>
        public override bool DisplayInSummary
        {
            // Always true, and it is passed both to the FeatureSummary and to every summary
            // property built in ToSummary.
            get { return true; }
        }
        #endregion

        #region IsFeatureDisplayedInUI

        /// <summary>
        /// Gets a value indicating whether Feature Is Displayed In UI
        /// </summary>
        public override bool IsFeatureDisplayedInUI
        {
            get
            {
                // The check applies only when some mode has a setting with Ref
                // "GFM-1:DeviceConfig"; with no dimming mode feature, or no such setting, the
                // feature counts as shown.
                if (featureDimmingMode != null && featureDimmingMode.ModesCollection.Any(x => x.Settings != null && x.Settings.Any(y => y.Ref == "GFM-1:DeviceConfig")))
                {
                    var dimmingModeMemory = DataModelHelper.Instance.GetFeatureModuleAndSettingValueBasedonSelectedOperatingMode(featureDimmingMode, "GFM-1:DeviceConfig");
                    // An exact string match: only "32" for the selected operating mode shows the
                    // feature, so a value padded with spaces, such as " 32", hides it.
                    if (!string.IsNullOrWhiteSpace(dimmingModeMemory) && dimmingModeMemory == "32")
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }

                }
                else
                {
                    return true;
                }
            }
        }

        #endregion

        #region GetGroupState()

        /// <summary>
        /// Takes the member name from a lambda such as () =&gt; this.X; any other body leaves the
        /// name empty, which routes to the default group box.
        /// </summary>
        public override CustomGroupBoxDM GetGroupState<T>(Expression<Func<T>> action)
        {
            string propertyName = string.Empty;

            if (action.Body is MemberExpression)
            {
                propertyName = ((MemberExpression)action.Body).Member.Name;
            }

            // The string overload matches short names such as "PhysicalCoolest", so a lambda over
            // ColourTemperaturePhysicalCoolest falls through to the default box.
            return this.GetGroupState(propertyName);
        }

        public override PropertyStates GetPropertyState<T>(Expression<Func<T>> action)
        {
            string propertyName = string.Empty;

            if (action.Body is MemberExpression)
            {
                propertyName = ((MemberExpression)action.Body).Member.Name;
            }
            // Both the short names and the full property names are accepted for the range
            // settings; the physical settings fall to the default, so their summary entries are
            // always coloured from Black.
            switch (propertyName)
            {
                case "Warmest":
                    return this.ColourTemperatureForegroundForWarmest();
                case "ColourTemperatureWarmest":
                    return this.ColourTemperatureForegroundForWarmest();
                case "Coolest":
                    return this.ColourTemperatureForegroundForCoolest();
                case "ColourTemperatureCoolest":
                    return this.ColourTemperatureForegroundForCoolest();
                default:
                    return PropertyStates.Black;
            }
        }

        /// <summary>
        /// Used to get group state.
        /// </summary>
        /// <param name="propertyName">action for property name</param>
        /// <returns>returns the group state</returns>
        public CustomGroupBoxDM GetGroupState(string propertyName)
        {
            // The physical names share one box and the range names share another. The same
            // instance is changed and returned on each call, so a reference returned earlier
            // reflects later validations. The default box is never changed here.
            switch (propertyName)
            {
                case "PhysicalCoolest":
                    // The field itself is passed by ref, so the validation writes status and
                    // tooltip straight into the cached box.
                    return this.LEDConfigurationModuleGroupValidation(ref this.ledModuleConfigurationGrpBox);
                case "PhysicalWarmest":
                    return this.LEDConfigurationModuleGroupValidation(ref this.ledModuleConfigurationGrpBox);
                case "Warmest":
                    return this.ColourTemperatureRangeGroupValidation(ref this.colourTemperatureRangeGrpBox);
                case "Coolest":
                    return this.ColourTemperatureRangeGroupValidation(ref this.colourTemperatureRangeGrpBox);
                default:
                    return this.defaultGrpBox;
            }
        }
        #endregion

        /// <summary>
        /// Lazy: no validation runs until the sequence is enumerated, each enumeration runs it
        /// again, and a name listed twice yields the same box instance twice.
        /// </summary>
        public override IEnumerable<CustomGroupBoxDM> GetGroupStateList(List<string> propertyList)
        {
            foreach (var item in propertyList)
            {
                yield return this.GetGroupState(item);
            }
        }

        #region ToSummary
        /// <summary>
        /// return featureSummary of TunableWhite
        /// </summary>
        /// <returns>FeatureSummary</returns>
        public override FeatureSummary ToSummary()
        {
            // Builds the summary with the LED module group first and the range group second;
            // entries are added only for settings that are not null.
            FeatureSummary featureTunableWhiteSummary = new FeatureSummary(Syrovio.Tuner4TRONIC.Resources.Properties.Resources.IDS_TunableWhite, this.DisplayInSummary, this.Programming, this.IsFeatureDisplayedInUI);
            FeatureSummaryGroup faeatureTunableWhiteLedModuleConfigurationGroup = new FeatureSummaryGroup("LED Module Configuration");
            FeatureSummaryGroup featureTunableWhiteColourTemperatureRangeGroup = new FeatureSummaryGroup("Colour Temperature Range");

            if (featureTunableWhiteSummary != null)
            {
                featureTunableWhiteSummary.Groups = new List<FeatureSummaryGroup>();
                featureTunableWhiteSummary.Groups.Add(faeatureTunableWhiteLedModuleConfigurationGroup);
                featureTunableWhiteSummary.Groups.Add(featureTunableWhiteColourTemperatureRangeGroup);
            }

            if (faeatureTunableWhiteLedModuleConfigurationGroup != null)
            {
                faeatureTunableWhiteLedModuleConfigurationGroup.Properties = new List<FeatureSummaryProperty>();

                if (this.ColourTemperaturePhysicalCoolest != null)
                {
                    // The display strings pass the stored value through
                    // ConvertColourTemperatureValues, convert the result to an int and add " K";
                    // the raw Value and DefaultValue are passed alongside them unchanged.
                    string defaultValuePhysicalCoolest = Convert.ToInt32(ApplicationHelper.Instance.ConvertColourTemperatureValues(this.ColourTemperaturePhysicalCoolest.DefaultValue.ToString())) + " K";
                    string setValuePhysicalCoolest = Convert.ToInt32(ApplicationHelper.Instance.ConvertColourTemperatureValues(this.ColourTemperaturePhysicalCoolest.Value.ToString())) + " K";
                    // The entry label is "Physical Coldest", not the property name, and its colour
                    // comes from GetPropertyState, which is always Black for physical settings.
                    faeatureTunableWhiteLedModuleConfigurationGroup.Properties.Add
                (new FeatureSummaryProperty
                (this.PgmName,
                DataModelHelper.Instance.GetColorBasedonPropertyState(this.GetPropertyState(() => this.ColourTemperaturePhysicalCoolest)),
                this.DisplayInSummary,
                "Physical Coldest",
                this.ColourTemperaturePhysicalCoolest.Value,
                this.ColourTemperaturePhysicalCoolest.DefaultValue,
                setValuePhysicalCoolest,
                defaultValuePhysicalCoolest,
                ""));
                }

                if (this.ColourTemperaturePhysicalWarmest != null)
                {
                    string defaultValuePhysicalWarmest = Convert.ToInt32(ApplicationHelper.Instance.ConvertColourTemperatureValues(this.ColourTemperaturePhysicalWarmest.DefaultValue.ToString())) + " K";
                    string setValuePhysicalWarmest = Convert.ToInt32(ApplicationHelper.Instance.ConvertColourTemperatureValues(this.ColourTemperaturePhysicalWarmest.Value.ToString())) + " K";
                    // Same pattern for the physical warmest entry, labelled "Physical Warmest".
                    faeatureTunableWhiteLedModuleConfigurationGroup.Properties.Add
                    (new FeatureSummaryProperty(
                    this.PgmName,
                    DataModelHelper.Instance.GetColorBasedonPropertyState(this.GetPropertyState(() => this.ColourTemperaturePhysicalWarmest)),
                    this.DisplayInSummary,
                    "Physical Warmest",
                    this.ColourTemperaturePhysicalWarmest.Value,
                    this.ColourTemperaturePhysicalWarmest.DefaultValue,
                    setValuePhysicalWarmest,
                    defaultValuePhysicalWarmest,
                    ""));
                }
            }

            if (featureTunableWhiteColourTemperatureRangeGroup != null)
            {
                featureTunableWhiteColourTemperatureRangeGroup.Properties = new List<FeatureSummaryProperty>();

                // In the range group the coolest entry, labelled "Coldest", is added before the
                // warmest entry.
                if (this.ColourTemperatureCoolest != null)
                {
                    string defaultValueCoolest = Convert.ToInt32(ApplicationHelper.Instance.ConvertColourTemperatureValues(this.ColourTemperatureCoolest.DefaultValue.ToString())) + " K";
                    string setValueCoolest = Convert.ToInt32(ApplicationHelper.Instance.ConvertColourTemperatureValues(this.ColourTemperatureCoolest.Value.ToString())) + " K";
                    featureTunableWhiteColourTemperatureRangeGroup.Properties.Add
                    (new FeatureSummaryProperty(
                    this.PgmName,
                    DataModelHelper.Instance.GetColorBasedonPropertyState(this.GetPropertyState(() => this.ColourTemperatureCoolest)),
                    this.DisplayInSummary,
                    "Coldest",
                    this.ColourTemperatureCoolest.Value,
                    this.ColourTemperatureCoolest.DefaultValue,
                    setValueCoolest,
                    defaultValueCoolest,
                    ""));
                }

                if (this.ColourTemperatureWarmest != null)
                {
                    string defaultValueWarmest = Convert.ToInt32(ApplicationHelper.Instance.ConvertColourTemperatureValues(this.ColourTemperatureWarmest.DefaultValue.ToString())) + " K";
                    string setValueWarmest = Convert.ToInt32(ApplicationHelper.Instance.ConvertColourTemperatureValues(this.ColourTemperatureWarmest.Value.ToString())) + " K";
                    // Warmest entry; its colour turns red under the mirrored rules in
                    // ColourTemperatureForegroundForWarmest.
                    featureTunableWhiteColourTemperatureRangeGroup.Properties.Add(new FeatureSummaryProperty(this.PgmName, DataModelHelper.Instance.GetColorBasedonPropertyState(this.GetPropertyState(() => this.ColourTemperatureWarmest)), this.DisplayInSummary, "Warmest", this.ColourTemperatureWarmest.Value, this.ColourTemperatureWarmest.DefaultValue, setValueWarmest, defaultValueWarmest, ""));
                }
            }

            return featureTunableWhiteSummary;
        }
        #endregion

        /// <summary>
        /// Min and max value validation for Physical Warmest
        /// </summary>
        /// <param name="physicalcoolestValue">physical coolest value</param>
        /// <returns>physical warmest min value</returns>
        public int GetPhysicalWarmestMinValueBasedonCoolestValue(int physicalcoolestValue)
        {
            // Returns 0 when the physical warmest property is null, rather than computing a bound.
            if (this.ColourTemperaturePhysicalWarmest != null)
            {
                // The +1 makes the bound strict, so physical warmest must be greater than physical
                // coolest: coolest 150 gives a minimum of at least 151.
                return Math.Max(this.ColourTemperaturePhysicalWarmest.MinValue, physicalcoolestValue + 1);
            }

            return 0;
        }

        /// <summary>
        /// Min and max value validation for Physical Coolest
        /// </summary>
        /// <param name="physicalwarmestValue">Gets the physical warmest value</param>
        /// <returns>Returns physical coolest max value</returns>
        public int GetPhysicalCoolestMaxValueBasedonWarmestValue(int physicalwarmestValue)
        {
            if (this.ColourTemperaturePhysicalCoolest != null)
            {
                // The -1 makes the bound strict, and the result is 0 when the physical coolest
                // property is null: warmest 370 with a MaxValue of 400 gives 369.
                return Math.Min(this.ColourTemperaturePhysicalCoolest.MaxValue, physicalwarmestValue - 1);
            }

            return 0;
        }

        /// <summary>
        /// Black when the coolest value lies within its own bounds, is at least physical coolest
        /// and is strictly below warmest; otherwise Red. When any of the other three settings is
        /// null the method returns Black without checking.
        /// </summary>
        private PropertyStates ColourTemperatureForegroundForCoolest()
        {
            if (this.ColourTemperaturePhysicalCoolest != null && this.ColourTemperaturePhysicalWarmest != null && this.ColourTemperatureWarmest != null)
            {
                // Example: bounds 100 to 500, physical coolest 150, warmest 370: a coolest of 200
                // gives Black; 370 gives Red because it is not below warmest; 140 gives Red
                // because it is below physical coolest.
                if (this.ColourTemperatureCoolest.Value >= this.ColourTemperatureCoolest.MinValue && this.ColourTemperatureCoolest.Value <= this.ColourTemperatureCoolest.MaxValue && this.ColourTemperatureCoolest.Value >= this.ColourTemperaturePhysicalCoolest.Value && this.ColourTemperatureCoolest.Value < this.ColourTemperatureWarmest.Value)
                {
                    return PropertyStates.Black;
                }
                else
                {
                    return PropertyStates.Red;
                }
            }

            return PropertyStates.Black;
        }

        /// <summary>
        /// Mirror of the coolest check: warmest must lie within its own bounds, be no more than
        /// physical warmest and be strictly above coolest; Black is returned without checking when
        /// another setting is null.
        /// </summary>
        private PropertyStates ColourTemperatureForegroundForWarmest()
        {
            if (this.ColourTemperaturePhysicalCoolest != null && this.ColourTemperaturePhysicalWarmest != null && this.ColourTemperatureCoolest != null)
            {
                // Example: physical warmest 370, coolest 200: a warmest of 370 gives Black, 371
                // gives Red and 200 gives Red.
                if (this.ColourTemperatureWarmest.Value >= this.ColourTemperatureWarmest.MinValue && this.ColourTemperatureWarmest.Value <= this.ColourTemperatureWarmest.MaxValue && this.ColourTemperatureWarmest.Value <= this.ColourTemperaturePhysicalWarmest.Value && this.ColourTemperatureWarmest.Value > this.ColourTemperatureCoolest.Value)
                {
                    return PropertyStates.Black;
                }
                else
                {
                    return PropertyStates.Red;
                }
            }

            return PropertyStates.Black;
        }

        /// <summary>
        /// LED Configuration Module Group Validation
        /// </summary>
        /// <param name="custGrpledConfiguration">custom group box DM</param>
        /// <returns>custom group box DM</returns>
        private CustomGroupBoxDM LEDConfigurationModuleGroupValidation(ref CustomGroupBoxDM custGrpledConfiguration)
        {
            // When any of the four settings is null the box is returned unchanged, so it keeps
            // whatever status an earlier call set.
            if (this.ColourTemperaturePhysicalCoolest != null && this.ColourTemperatureCoolest != null && this.ColourTemperaturePhysicalWarmest != null && this.ColourTemperatureWarmest != null)
            {
                int physicalCoolest = 0;
                int physicalWarmest = 0;

                bool isLedModuleParameterValuesFetched = false;
                // The selected module's values are derived only while the feature is shown;
                // otherwise the flag stays false and no mismatch warning is possible.
                if (this.IsFeatureDisplayedInUI)
                {
                    isLedModuleParameterValuesFetched = this.GetPhysicalColdestAndPhysicalWarmestValueBasedonSelectedLEDModule(this.FeatureTunableWhiteAdvanced, out physicalCoolest, out physicalWarmest);
                }

                // The first failing check wins. Example: physical warmest 370 gives
                // MaxPhysicalCoolest = min(MaxValue, 369), so a physical coolest of 380 raises
                // Error before any other check.
                if (this.IsFeatureDisplayedInUI && (this.ColourTemperaturePhysicalCoolest.Value < this.MinPhysicalCoolest || this.ColourTemperaturePhysicalCoolest.Value > this.MaxPhysicalCoolest))
                {
                    custGrpledConfiguration.AlertStatus = AlertStatus.Error;
                    custGrpledConfiguration.Tooltip = Syrovio.Tuner4TRONIC.Resources.Properties.Resources.IDS_InvalidValueFromFile;
                }
                else if (this.IsFeatureDisplayedInUI && (this.ColourTemperaturePhysicalWarmest.Value < this.MinPhysicalWarmest || this.ColourTemperaturePhysicalWarmest.Value > this.MaxPhysicalWarmest))
                {
                    custGrpledConfiguration.AlertStatus = AlertStatus.Error;
                    custGrpledConfiguration.Tooltip = Syrovio.Tuner4TRONIC.Resources.Properties.Resources.IDS_InvalidValueFromFile;
                }
                else if (this.IsFeatureDisplayedInUI && isLedModuleParameterValuesFetched && (this.ColourTemperaturePhysicalCoolest.Value != physicalCoolest || this.ColourTemperaturePhysicalWarmest.Value != physicalWarmest))
                {
                    custGrpledConfiguration.AlertStatus = AlertStatus.Warning;
                    custGrpledConfiguration.Tooltip = "The values are no more representing the true values of the selected LED Module";
                }
                else
                {
                    // Reached when the feature is hidden or every check passes; this clears any
                    // earlier Error or Warning on the shared box.
                    custGrpledConfiguration.AlertStatus = AlertStatus.None;
                    custGrpledConfiguration.Tooltip = string.Empty;
                }
            }

            return custGrpledConfiguration;
        }

        /// <summary>
        /// Retrieve physical colourTemperaturePhysicalCoolest and colourTemperaturePhysicalWarmest value based on selected LED module type
        /// </summary>
        /// <param name="featureTunableWhiteAdvanced">Gets the tune white advanced feature</param>
        /// <param name="colourTemperaturePhysicalCoolest">Gets the physical coolest colour temperature</param>
        /// <param name="colourTemperaturePhysicalWarmest">Gets the physical warmest colour temperature</param>
        /// <returns>returns true if value is retrieved or else returns false</returns>
        private bool GetPhysicalColdestAndPhysicalWarmestValueBasedonSelectedLEDModule(FeatureTunableWhiteAdvanced featureTunableWhiteAdvanced, out int colourTemperaturePhysicalCoolest, out int colourTemperaturePhysicalWarmest)
        {
            // Both outputs start at 0, so every path that returns false, including the exception
            // path, leaves them at 0 or with a partly set value that the caller ignores.
            colourTemperaturePhysicalCoolest = 0;
            colourTemperaturePhysicalWarmest = 0;

            try
            {
                if (featureTunableWhiteAdvanced != null && featureTunableWhiteAdvanced.SelectedLEDModule != null)
                {
                    TWLEDModuleBaseType selectedLedModuleType = featureTunableWhiteAdvanced.SelectedLEDModule;
                    // Modules whose ID type is Single or Invalid yield false, so no comparison is
                    // made for them.
                    if (selectedLedModuleType != null && selectedLedModuleType.LEDModuleIDType != TWLEDModuleID.Single && selectedLedModuleType.LEDModuleIDType != TWLEDModuleID.Invalid)
                    {
                        // Casambi modules supply stored physical values that are used without
                        // conversion; a missing one stays 0, yet the method still returns true, so
                        // the caller compares against 0.
                        if (selectedLedModuleType.LEDModuleType == TWLEDModuleType.Casambi)
                        {
                            if (selectedLedModuleType.PhysicalWarmest != null)
                            {
                                colourTemperaturePhysicalWarmest = selectedLedModuleType.PhysicalWarmest.Value;
                            }

                            if (selectedLedModuleType.PhysicalCoolest != null)
                            {
                                colourTemperaturePhysicalCoolest = selectedLedModuleType.PhysicalCoolest.Value;
                            }

                            return true;
                        }
                        else if (featureTunableWhiteAdvanced.ColourCoordinateXCH1 != null && featureTunableWhiteAdvanced.ColourCoordinateXCH2 != null && featureTunableWhiteAdvanced.ColourCoordinateYCH1 != null && featureTunableWhiteAdvanced.ColourCoordinateYCH2 != null)
                        {
                            int colourTemperaturePhysicalCoolestValuePreConvert;
                            int colourTemperaturePhysicalWarmestValuePreConvert;
                            DataModelHelper.Instance.CalculatePhysicalCoolestAndPhysicalWarmestBasedonLEDModuleParameters(
                                featureTunableWhiteAdvanced.ColourCoordinateXCH1.Value,
                                featureTunableWhiteAdvanced.ColourCoordinateXCH2.Value,
                                featureTunableWhiteAdvanced.ColourCoordinateYCH1.Value,
                                featureTunableWhiteAdvanced.ColourCoordinateYCH2.Value,
                                out colourTemperaturePhysicalCoolestValuePreConvert,
                                out colourTemperaturePhysicalWarmestValuePreConvert);

                            // The computed values pass through ConvertColourTemperatureValues
                            // before being compared with the properties, unlike the Casambi path.
                            colourTemperaturePhysicalCoolest = Convert.ToInt32(ApplicationHelper.Instance.ConvertColourTemperatureValues(colourTemperaturePhysicalCoolestValuePreConvert.ToString()));
                            colourTemperaturePhysicalWarmest = Convert.ToInt32(ApplicationHelper.Instance.ConvertColourTemperatureValues(colourTemperaturePhysicalWarmestValuePreConvert.ToString()));

                            return true;
                        }
                    }
                }
            }
            catch (Exception)
            {
                // Any exception from the calculation or conversion is only logged; the method then
                // returns false, so validation skips the mismatch warning instead of failing.
                LogBook.Add(LogCategory.DAT, LogType.Error, "Calculate physical coolest and warmest value based on color coordinate is failed.");
            }

            return false;
        }

        /// <summary>
        /// Colour temperature group Validation
        /// </summary>
        /// <param name="custGrpColourTemperature">custom group box DM</param>
        /// <returns>custom group box DM</returns>
        private CustomGroupBoxDM ColourTemperatureRangeGroupValidation(ref CustomGroupBoxDM custGrpColourTemperature)
        {
            // When any of the four settings is null the box is returned unchanged. Otherwise a
            // hidden feature clears the status, and then the checks run in order: warmest bounds,
            // coolest bounds, coolest against the physical range, and warmest against the physical
            // range.
            if (this.ColourTemperatureWarmest != null && this.ColourTemperatureCoolest != null && this.ColourTemperaturePhysicalCoolest != null && this.ColourTemperaturePhysicalWarmest != null)
            {
                if (!IsFeatureDisplayedInUI)
                {
                    custGrpColourTemperature.AlertStatus = AlertStatus.None;
                    custGrpColourTemperature.Tooltip = string.Empty;
                }
                else if (this.ColourTemperatureWarmest.Value < this.MinWarmest || this.ColourTemperatureWarmest.Value > this.MaxWarmest)
                {
                    custGrpColourTemperature.AlertStatus = AlertStatus.Error;
                    custGrpColourTemperature.Tooltip = Syrovio.Tuner4TRONIC.Resources.Properties.Resources.IDS_InvalidValueFromFile;
                }
                else if (this.ColourTemperatureCoolest.Value < this.MinCoolest || this.ColourTemperatureCoolest.Value > this.MaxCoolest)
                {
                    custGrpColourTemperature.AlertStatus = AlertStatus.Error;
                    custGrpColourTemperature.Tooltip = Syrovio.Tuner4TRONIC.Resources.Properties.Resources.IDS_InvalidValueFromFile;
                }
                else if (this.ColourTemperatureCoolest.Value >= this.ColourTemperaturePhysicalWarmest.Value || this.ColourTemperatureCoolest.Value < this.ColourTemperaturePhysicalCoolest.Value)
                {
                    custGrpColourTemperature.AlertStatus = AlertStatus.Warning;
                    custGrpColourTemperature.Tooltip = String.Format(Syrovio.Tuner4TRONIC.Resources.Properties.Resources.IDS_CTValOutOfPhysicalRangeWithValue, Convert.ToInt32(ApplicationHelper.Instance.ConvertColourTemperatureValues(this.ColourTemperatureCoolest.Value.ToString())));
                }
                else if (this.ColourTemperatureWarmest.Value > this.ColourTemperaturePhysicalWarmest.Value || this.ColourTemperatureWarmest.Value <= this.ColourTemperaturePhysicalCoolest.Value)
                {
                    custGrpColourTemperature.AlertStatus = AlertStatus.Warning;
                    custGrpColourTemperature.Tooltip = String.Format(Syrovio.Tuner4TRONIC.Resources.Properties.Resources.IDS_CTValOutOfPhysicalRangeWithValue, Convert.ToInt32(ApplicationHelper.Instance.ConvertColourTemperatureValues(this.ColourTemperatureWarmest.Value.ToString())));
                }
                else
                {
                    custGrpColourTemperature.AlertStatus = AlertStatus.None;
                    custGrpColourTemperature.Tooltip = string.Empty;
                }
            }

            return custGrpColourTemperature;
        }
    }
}
