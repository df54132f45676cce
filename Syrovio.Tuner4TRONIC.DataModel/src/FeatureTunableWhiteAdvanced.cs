/*
 * Holds one LED module's per-channel settings (CH1 and CH2) for an advanced tunable-white feature,
 * checks them for the UI's group boxes, and builds a read-only summary of them. The UI asks for a
 * group's state by property expression or name. GetGroupState maps the name to one of two
 * validation methods, and each of those rewrites and returns a group box object that this instance
 * keeps. Names it does not know get a shared default box. ToSummary always emits an LED module
 * group, and adds an operating-data group only when a selected module with a valid ID type exists.
 * The colour-temperature check depends on outside state: FeatureTunableWhite and the two
 * Calculated mirek values must be assigned before validation runs, or that stage is skipped or
 * compares against stale values.
 */
using System.Collections.Generic;
using System;
using Syrovio.Tuner4TRONIC.Common;
using Syrovio.Tuner4TRONIC.Common.Helpers;
using Syrovio.Tuner4TRONIC.DataModel.Helper;
using System.Linq.Expressions;
using System.Linq;
using Syrovio.Tuner4TRONIC.Resources;

namespace Syrovio.Tuner4TRONIC.DataModel
{
    public class FeatureTunableWhiteAdvanced : FeatureBase
    {
        #region Member Vaiables
        /// <summary>
        /// Stays null when the parameterless constructor is used; IsFeatureDisplayedInUI then
        /// always reports true.
        /// </summary>
        private FeatureDimmingMode featureDimmingMode;
        /// <summary>
        /// Returned for every property name that GetGroupState does not map. Nothing in this class
        /// changes it, so it keeps whatever state the CustomGroupBoxDM constructor gives it.
        /// </summary>
        CustomGroupBoxDM defaultGrpBox = new CustomGroupBoxDM();
        /// <summary>
        /// The same instance is passed by ref into the validation and returned on every call. A
        /// caller holding an earlier reference therefore sees each later AlertStatus and Tooltip
        /// change.
        /// </summary>
        private CustomGroupBoxDM moduleOperatingParametersGrpBox = new CustomGroupBoxDM();
        private CustomGroupBoxDM ledandModuleDataGrpBox = new CustomGroupBoxDM();
        private CustomGroupBoxDM lowLevelDimmingModeGrpBox = new CustomGroupBoxDM();
        #endregion

        #region Constructor
        /// <summary>
        /// Without a dimming mode, visibility checks fall through to the default of being shown.
        /// </summary>
        public FeatureTunableWhiteAdvanced()
        { }

        public FeatureTunableWhiteAdvanced(FeatureDimmingMode featureDimmingMode)
        {
            this.featureDimmingMode = featureDimmingMode;
        }
        #endregion

        #region Properties

        public override bool IsFeatureDisplayedInUI
        {
            get
            {
                // The helper decides visibility only when at least one dimming mode lists a module
                // whose Ref is "LedModule:Mode". Example: with no modes, or no mode referencing
                // it, the getter returns true without calling the helper.
                if (featureDimmingMode != null && featureDimmingMode.ModesCollection != null && featureDimmingMode.ModesCollection.Any(x => x.Modules != null && x.Modules.Any(y => y.Ref == "LedModule:Mode")))
                {
                    return DataModelHelper.Instance.IsFeatureDisplyedInUI(featureDimmingMode, "LedModule:Mode");
                }
                else
                {
                    return true;
                }
            }
        }

        /// <summary>
        /// The linked basic tunable-white feature supplies the colour-temperature limits. While it
        /// is null, the colour-temperature stage of ModuleOperatingParametersGroupValidation is
        /// skipped.
        /// </summary>
        FeatureTunableWhite featureTunableWhite = null;
        public FeatureTunableWhite FeatureTunableWhite
        {
            get
            {
                return featureTunableWhite;
            }
            set
            {
                featureTunableWhite = value;
            }
        }

        /// <summary>
        /// Together with SelectedLEDModuleTypeName, this picks the entry in SupportedLEDModuleTypes
        /// during validation. A Value of 0 is reported as "no module selected" by
        /// LEDAndModuleDataGroupValidation.
        /// </summary>
        [Resetable(shouldReset: true)]
        [ProgrammableDLLParameter]
        public PropertyBase<int> SelectedLEDModuleID { get; set; }

        /// <summary>
        /// Each numeric parameter carries Value, DefaultValue, MinValue and MaxValue. The range
        /// check and the summary both read these, and a null property is skipped by both.
        /// </summary>
        [Resetable(shouldReset: true)]
        [ProgrammableDLLParameter]
        public PropertyBase<int> RatedCurrentLEDCH1
        {
            get;
            set;
        }

        [Resetable(shouldReset: true)]
        [ProgrammableDLLParameter]
        public PropertyBase<int> RatedCurrentLEDCH2
        {
            get;
            set;
        }

        [Resetable(shouldReset: true)]
        public PropertyBase<int> LuminousFluxCH1
        {
            get;
            set;
        }
        [Resetable(shouldReset: true)]
        public PropertyBase<int> LuminousFluxCH2
        {
            get;
            set;
        }

        [Resetable(shouldReset: true)]
        public PropertyBase<double> ColourCoordinateXCH1
        {
            get;
            set;
        }

        [Resetable(shouldReset: true)]
        public PropertyBase<double> ColourCoordinateXCH2
        {
            get;
            set;
        }
        [Resetable(shouldReset: true)]
        public PropertyBase<double> ColourCoordinateYCH1
        {
            get;
            set;
        }

        [Resetable(shouldReset: true)]
        public PropertyBase<double> ColourCoordinateYCH2
        {
            get;
            set;
        }
        [Resetable(shouldReset: true)]
        [ProgrammableDLLParameter]
        public PropertyBase<int> ModuleTempNominalFluxCH1
        {
            get;
            set;
        }

        [Resetable(shouldReset: true)]
        [ProgrammableDLLParameter]
        public PropertyBase<int> ModuleTempNominalFluxCH2
        {
            get;
            set;
        }

        /// <summary>
        /// Shown in the summary but not included in the range check of
        /// ModuleOperatingParametersGroupValidation.
        /// </summary>
        [Resetable(shouldReset: true)]
        [ProgrammableDLLParameter]
        public PropertyBase<int> ModuleTempMinFlux
        {
            get;
            set;
        }

        /// <summary>
        /// Searched by both LEDModuleID and LEDModuleName during validation; a module matching only
        /// one of them is not found.
        /// </summary>
        public List<TWLEDModuleBaseType> SupportedLEDModuleTypes
        {
            get;
            set;
        }

        /// <summary>
        /// The summary reads this property directly, while validation resolves its module from
        /// SupportedLEDModuleTypes by ID and name instead.
        /// </summary>
        public TWLEDModuleBaseType SelectedLEDModule { get; set; }

        /// <summary>
        /// Its DefaultValue and Value become the "LED Module" summary row; an empty Value omits the
        /// row.
        /// </summary>
        [Resetable(shouldReset: true)]
        public PropertyBase<string> SelectedLEDModuleTypeName { get; set; }

        /// <summary>
        /// To Display Feature in a Certain Order
        /// </summary>
        public override int FeatureOrder
        {
            get { return 2; }
        }
        /// <summary>
        /// To Display Feature in Summary
        /// </summary>
        public override bool DisplayInSummary
        {
            get { return true; }
        }

        /// <summary>
        /// Not computed in this class; it is compared against FeatureTunableWhite limits in
        /// ModuleOperatingParametersGroupValidation. Each bound there depends on the other value,
        /// so both must be current before validation.
        /// </summary>
        public int CalculatedphysicalWarmestValueInMirek { get; set; }

        public int CalculatedphysicalCoolestValueInMirek { get; set; }

        public TWAdvancedCalculationHelper TWAdvancedCalculationHelper { get; set; }
        #endregion

        #region Methods
        /// <summary>
        /// The member name is taken from the lambda body, so () =&gt; SelectedLEDModule yields
        /// "SelectedLEDModule". A body that is not a member access leaves the name empty, and the
        /// default box is returned. The cast holds because every branch of the string overload
        /// returns a CustomGroupBoxDM.
        /// </summary>
        public override CustomGroupBoxDM GetGroupState<T>(Expression<Func<T>> action)
        {
            var propertyName = string.Empty;
            if ((action.Body) is MemberExpression)
            {
                propertyName = ((action.Body) as MemberExpression).Member.Name;
            }
            return (CustomGroupBoxDM)GetGroupState(propertyName);
        }

        /// <summary>
        /// Only two keys trigger validation: "RatedCurrentCH1" runs the operating-parameter checks
        /// and "SelectedLEDModule" runs the selection check. Any other string, including an empty
        /// one, returns the default box unchanged.
        /// </summary>
        public object GetGroupState(string propertyName)
        {
            switch (propertyName)
            {
                case "RatedCurrentCH1":
                    // The field is passed by ref, so the validation writes straight into the kept
                    // instance that it then returns.
                    return ModuleOperatingParametersGroupValidation(ref moduleOperatingParametersGrpBox);
                case "SelectedLEDModule":
                    return LEDAndModuleDataGroupValidation(ref ledandModuleDataGrpBox);
                default:
                    return defaultGrpBox;
            }
        }

        /// <summary>
        /// Results are yielded lazily, so each validation runs only as the caller enumerates. A
        /// name listed twice is validated twice and yields the same box instance both times.
        /// </summary>
        public override IEnumerable<CustomGroupBoxDM> GetGroupStateList(List<string> propertyList)
        {
            foreach (string item in propertyList)
            {
                yield return (CustomGroupBoxDM)GetGroupState(item);
            }
        }

        /// <summary>
        /// Returns the summary of the feature
        /// </summary>
        /// <returns></returns>
        public override  FeatureSummary ToSummary()
        {
            return TunableWhiteAdvancedSummary();
        }

        /// <summary>
        /// Rows are added in a fixed order, and each passes raw values for comparison plus display
        /// values with units. A property that is null is left out rather than shown as empty.
        /// </summary>
        public FeatureSummary TunableWhiteAdvancedSummary()
        {
            FeatureSummary featureSummary = new FeatureSummary(Resources.Properties.Resources.IDS_TunableWhiteAdvanced, this.DisplayInSummary, this.Programming, this.IsFeatureDisplayedInUI);
            var groupFeaturesLedModule = new FeatureSummaryGroup("LED Module");
            var groupLedModuleOperatingParameters = new FeatureSummaryGroup("LED Module Operating Data");
            var ledModule = this.SelectedLEDModule;

            //Creating TW Advanced Summary
            if (featureSummary != null)
            {
                // Groups is replaced with a new list on every call, so rows from earlier summaries
                // never accumulate; the LED module group always comes first.
                featureSummary.Groups = new List<FeatureSummaryGroup>();
                featureSummary.Groups.Add(groupFeaturesLedModule);
            }
            
            if (groupFeaturesLedModule != null)
            {
                groupFeaturesLedModule.Properties = new List<FeatureSummaryProperty>();

                // The raw values and the display values are the same strings here, because the
                // type name needs no unit.
                if (SelectedLEDModuleTypeName != null && !String.IsNullOrEmpty(SelectedLEDModuleTypeName.Value))
                {
                    string changedValue = SelectedLEDModuleTypeName.Value;
                    string defaultValue = SelectedLEDModuleTypeName.DefaultValue;

                    groupFeaturesLedModule.Properties.Add(new FeatureSummaryProperty(this.PgmName, System.Windows.Media.Brushes.Black, this.DisplayInSummary, "LED Module", changedValue, defaultValue, changedValue, defaultValue, ""));
                }           
                     
                // The ID row appears only for custom modules, and an ID of 0xFFFF leaves it out.
                if (ledModule != null && ledModule.IsCustomType)
                {
                    if (ledModule.LEDModuleID != 0xFFFF)
                    {
                        // SelectedLEDModuleID is dereferenced without a null check here, unlike
                        // the other properties in this method.
                        int defaultValueID = SelectedLEDModuleID.DefaultValue;
                        int changedValueID = SelectedLEDModuleID.Value;

                        groupFeaturesLedModule.Properties.Add(new FeatureSummaryProperty(this.PgmName, System.Windows.Media.Brushes.Black, this.DisplayInSummary, "LED Module ID", SelectedLEDModuleID.Value, SelectedLEDModuleID.DefaultValue, changedValueID, defaultValueID, ""));
                    }                    
                }
            }

            // The operating-data group is appended only when a module is selected and its ID type
            // is not Invalid. Otherwise the summary holds just the LED module group.
            if (groupLedModuleOperatingParameters != null && ledModule != null && ledModule.LEDModuleIDType != TWLEDModuleID.Invalid)
            {
                featureSummary.Groups.Add(groupLedModuleOperatingParameters);
                groupLedModuleOperatingParameters.Properties = new List<FeatureSummaryProperty>();

                // Temperature and flux rows appear only for AdvancedMode, PremiumMode and
                // Undefined module types. Any other valid type reaches only the current rows
                // below.
                if (ledModule.LEDModuleType == TWLEDModuleType.AdvancedMode || ledModule.LEDModuleType == TWLEDModuleType.PremiumMode || ledModule.LEDModuleType == TWLEDModuleType.Undefined)
                {
                    if (ModuleTempNominalFluxCH1 != null)
                    {
                        // The unit is appended only to the display strings, so for 25 the row
                        // compares 25 with its default but shows "25 °C".
                        var defaultValue = ModuleTempNominalFluxCH1.DefaultValue + " °C";
                        var changedValue = ModuleTempNominalFluxCH1.Value + " °C";
                        groupLedModuleOperatingParameters.Properties.Add(new FeatureSummaryProperty(this.PgmName, System.Windows.Media.Brushes.Black, this.DisplayInSummary, "Module temperature CH1", ModuleTempNominalFluxCH1.Value, ModuleTempNominalFluxCH1.DefaultValue, changedValue, defaultValue, ""));
                    }


                    if (ModuleTempNominalFluxCH2 != null)
                    {
                        var defaultValue = ModuleTempNominalFluxCH2.DefaultValue + " °C";
                        var changedValue = ModuleTempNominalFluxCH2.Value + " °C";
                        groupLedModuleOperatingParameters.Properties.Add(new FeatureSummaryProperty(this.PgmName, System.Windows.Media.Brushes.Black, this.DisplayInSummary, "Module temperature CH2", ModuleTempNominalFluxCH2.Value, ModuleTempNominalFluxCH2.DefaultValue, changedValue, defaultValue, ""));
                    }


                    if (ModuleTempMinFlux != null)
                    {
                        var defaultValue = ModuleTempMinFlux.DefaultValue + " °C";
                        var changedValue = ModuleTempMinFlux.Value + " °C";
                        groupLedModuleOperatingParameters.Properties.Add(new FeatureSummaryProperty(this.PgmName, System.Windows.Media.Brushes.Black, this.DisplayInSummary, "Module temperature (ambient)", ModuleTempMinFlux.Value, ModuleTempMinFlux.DefaultValue, changedValue, defaultValue, ""));
                    }


                    // The label is built from a localised resource plus a channel suffix, giving
                    // for example the flux text followed by " CH1".
                    if (LuminousFluxCH1 != null)
                    {
                        var defaultValue = LuminousFluxCH1.DefaultValue + " lm";
                        var changedValue = LuminousFluxCH1.Value + " lm";
                        groupLedModuleOperatingParameters.Properties.Add(new FeatureSummaryProperty(this.PgmName, System.Windows.Media.Brushes.Black, this.DisplayInSummary, Resources.Properties.Resources.IDS_LuminousFlux + " CH1", LuminousFluxCH1.Value, LuminousFluxCH1.DefaultValue, changedValue, defaultValue, ""));
                    }

                    if (LuminousFluxCH2 != null)
                    {
                        var defaultValue = LuminousFluxCH2.DefaultValue + " lm";
                        var changedValue = LuminousFluxCH2.Value + " lm";
                        groupLedModuleOperatingParameters.Properties.Add(new FeatureSummaryProperty(this.PgmName, System.Windows.Media.Brushes.Black, this.DisplayInSummary, Resources.Properties.Resources.IDS_LuminousFlux + " CH2", LuminousFluxCH2.Value, LuminousFluxCH2.DefaultValue, changedValue, defaultValue, ""));
                    }

                }

                // Operating-current rows are added for every module type that passed the group
                // check above, unlike the temperature, flux and colour rows.
                if (RatedCurrentLEDCH1 != null)
                {
                    var defaultValue = RatedCurrentLEDCH1.DefaultValue + " mA";
                    var changedValue = RatedCurrentLEDCH1.Value + " mA";
                    groupLedModuleOperatingParameters.Properties.Add(new FeatureSummaryProperty(this.PgmName, System.Windows.Media.Brushes.Black, this.DisplayInSummary, Resources.Properties.Resources.IDS_OperatingCurrent + " CH1", RatedCurrentLEDCH1.Value, RatedCurrentLEDCH1.DefaultValue, changedValue, defaultValue, ""));
                }

                if (RatedCurrentLEDCH2 != null)
                {
                    var defaultValue = RatedCurrentLEDCH2.DefaultValue + " mA";
                    var changedValue = RatedCurrentLEDCH2.Value + " mA";
                    groupLedModuleOperatingParameters.Properties.Add(new FeatureSummaryProperty(this.PgmName, System.Windows.Media.Brushes.Black, this.DisplayInSummary, Resources.Properties.Resources.IDS_OperatingCurrent + " CH2", RatedCurrentLEDCH2.Value, RatedCurrentLEDCH2.DefaultValue, changedValue, defaultValue, ""));
                }


                // The colour-coordinate rows use the same type condition as the temperature rows,
                // so those two blocks always appear or are omitted together.
                if (ledModule.LEDModuleType == TWLEDModuleType.AdvancedMode || ledModule.LEDModuleType == TWLEDModuleType.PremiumMode || ledModule.LEDModuleType == TWLEDModuleType.Undefined)
                {
                    if (ColourCoordinateXCH1 != null)
                    {
                        // Rounding to four places affects only what is displayed: 0.312745 shows
                        // as 0.3127, while the unrounded Value and DefaultValue are still passed
                        // for comparison.
                        var defaultValue = Math.Round(ColourCoordinateXCH1.DefaultValue, 4);
                        var changedValue = Math.Round(ColourCoordinateXCH1.Value, 4);
                        groupLedModuleOperatingParameters.Properties.Add(new FeatureSummaryProperty(this.PgmName, System.Windows.Media.Brushes.Black, this.DisplayInSummary, Resources.Properties.Resources.IDS_ColourCoordinateX + " CH1", ColourCoordinateXCH1.Value, ColourCoordinateXCH1.DefaultValue, changedValue, defaultValue, ""));
                    }

                    if (ColourCoordinateXCH2 != null)
                    {
                        var defaultValue = Math.Round(ColourCoordinateXCH2.DefaultValue, 4);
                        var changedValue = Math.Round(ColourCoordinateXCH2.Value, 4);
                        groupLedModuleOperatingParameters.Properties.Add(new FeatureSummaryProperty(this.PgmName, System.Windows.Media.Brushes.Black, this.DisplayInSummary, Resources.Properties.Resources.IDS_ColourCoordinateX + " CH2", ColourCoordinateXCH2.Value, ColourCoordinateXCH2.DefaultValue, changedValue, defaultValue, ""));
                    }

                    if (ColourCoordinateYCH1 != null)
                    {
                        var defaultValue = Math.Round(ColourCoordinateYCH1.DefaultValue, 4);
                        var changedValue = Math.Round(ColourCoordinateYCH1.Value, 4);
                        groupLedModuleOperatingParameters.Properties.Add(new FeatureSummaryProperty(this.PgmName, System.Windows.Media.Brushes.Black, this.DisplayInSummary, Resources.Properties.Resources.IDS_ColourCoordinateY + " CH1", ColourCoordinateYCH1.Value, ColourCoordinateYCH1.DefaultValue, changedValue, defaultValue, ""));
                    }

                    if (ColourCoordinateYCH2 != null)
                    {
                        var defaultValue = Math.Round(ColourCoordinateYCH2.DefaultValue, 4);
                        var changedValue = Math.Round(ColourCoordinateYCH2.Value, 4);
                        groupLedModuleOperatingParameters.Properties.Add(new FeatureSummaryProperty(this.PgmName, System.Windows.Media.Brushes.Black, this.DisplayInSummary, Resources.Properties.Resources.IDS_ColourCoordinateY + " CH2", ColourCoordinateYCH2.Value, ColourCoordinateYCH2.DefaultValue, changedValue, defaultValue, ""));
                    }

                }
                
            }

            return featureSummary;
        }
        #endregion

        #region Button Clicked Command Validation Methods

        /// <summary>
        /// This method is used to validate Module OperatingParameters textbox values range,
        /// and also used to validate the colour temperature limits which depend on Module Selection
        /// </summary>
        /// <param name="moduleOperatingParametersGrpBox"></param>
        /// <returns></returns>
        private object ModuleOperatingParametersGroupValidation(ref CustomGroupBoxDM moduleOperatingParametersGrpBox)
        {
            #region Any property Range validation on DLLParameters Propert value
            // Any one of the ten listed properties outside its inclusive MinValue..MaxValue range
            // sets the error, and null properties are ignored. Example: RatedCurrentLEDCH1 with
            // Value 1200 and MaxValue 1050 fails, even if every other value is in range.
            if ((RatedCurrentLEDCH1 != null && (RatedCurrentLEDCH1.Value < RatedCurrentLEDCH1.MinValue || RatedCurrentLEDCH1.Value > RatedCurrentLEDCH1.MaxValue)) ||
                (RatedCurrentLEDCH2 != null && (RatedCurrentLEDCH2.Value < RatedCurrentLEDCH2.MinValue || RatedCurrentLEDCH2.Value > RatedCurrentLEDCH2.MaxValue)) ||
                (LuminousFluxCH1 != null && (LuminousFluxCH1.Value < LuminousFluxCH1.MinValue || LuminousFluxCH1.Value > LuminousFluxCH1.MaxValue)) ||
                (LuminousFluxCH2 != null && (LuminousFluxCH2.Value < LuminousFluxCH2.MinValue || LuminousFluxCH2.Value > LuminousFluxCH2.MaxValue)) ||
                (ColourCoordinateXCH1 != null && (ColourCoordinateXCH1.Value < ColourCoordinateXCH1.MinValue || ColourCoordinateXCH1.Value > ColourCoordinateXCH1.MaxValue)) ||
                (ColourCoordinateXCH2 != null && (ColourCoordinateXCH2.Value < ColourCoordinateXCH2.MinValue || ColourCoordinateXCH2.Value > ColourCoordinateXCH2.MaxValue)) ||
                (ColourCoordinateYCH1 != null && (ColourCoordinateYCH1.Value < ColourCoordinateYCH1.MinValue || ColourCoordinateYCH1.Value > ColourCoordinateYCH1.MaxValue)) ||
                (ColourCoordinateYCH2 != null && (ColourCoordinateYCH2.Value < ColourCoordinateYCH2.MinValue || ColourCoordinateYCH2.Value > ColourCoordinateYCH2.MaxValue)) ||
                (ModuleTempNominalFluxCH1 != null && (ModuleTempNominalFluxCH1.Value < ModuleTempNominalFluxCH1.MinValue || ModuleTempNominalFluxCH1.Value > ModuleTempNominalFluxCH1.MaxValue)) ||
                (ModuleTempNominalFluxCH2 != null && (ModuleTempNominalFluxCH2.Value < ModuleTempNominalFluxCH2.MinValue || ModuleTempNominalFluxCH2.Value > ModuleTempNominalFluxCH2.MaxValue)))
            {
                moduleOperatingParametersGrpBox.AlertStatus = AlertStatus.Error;
                moduleOperatingParametersGrpBox.Tooltip = Resources.Properties.Resources.IDS_InvalidValueFromFile;
            }
            else
            {
                // Each call first resets the status, so an earlier error clears once all values
                // are back in range, unless the next stage sets it again.
                moduleOperatingParametersGrpBox.AlertStatus = AlertStatus.None;
                moduleOperatingParametersGrpBox.Tooltip = "Co-efficient mode";
            }
            #endregion

            #region General Module Type and Target colour rendering validation
            // This stage can only raise an error, never clear one. Because it runs second, its
            // tooltip replaces the range-check tooltip whenever both fail.
            if (FeatureTunableWhite != null && SupportedLEDModuleTypes != null && SelectedLEDModuleID != null)
            {
                // Both the ID and the name must match the same entry. If none matches, ledModule
                // is null and the colour-temperature check is skipped.
                TWLEDModuleBaseType ledModule = SupportedLEDModuleTypes.FirstOrDefault(x => SelectedLEDModuleID != null && x.LEDModuleID == SelectedLEDModuleID.Value && SelectedLEDModuleTypeName != null && x.LEDModuleName == SelectedLEDModuleTypeName.Value);

                // Modules whose type is Undefined or Invalid skip the colour-temperature limits
                // entirely.
                if (ledModule != null && ledModule.LEDModuleType != TWLEDModuleType.Undefined && ledModule.LEDModuleType != TWLEDModuleType.Invalid)
                {
                    // The coolest value must lie between MinPhysicalCoolest and a maximum derived
                    // from the current warmest value. Example: coolest 300 mirek against a derived
                    // maximum of 250 sets the error.
                    if (FeatureTunableWhite.IsAdvancedModeEnabled && FeatureTunableWhite.ColourTemperaturePhysicalCoolest != null &&
                        (CalculatedphysicalCoolestValueInMirek < FeatureTunableWhite.MinPhysicalCoolest ||
                         CalculatedphysicalCoolestValueInMirek > FeatureTunableWhite.GetPhysicalCoolestMaxValueBasedonWarmestValue(CalculatedphysicalWarmestValueInMirek)))
                    {
                        moduleOperatingParametersGrpBox.AlertStatus = AlertStatus.Error;
                        moduleOperatingParametersGrpBox.Tooltip = "Selected colour coordinates don't present white light or Coolest Light is warmer than Warmest Light.";
                    }
                    else if (FeatureTunableWhite.IsAdvancedModeEnabled && FeatureTunableWhite.ColourTemperaturePhysicalWarmest != null &&
                        (CalculatedphysicalWarmestValueInMirek < FeatureTunableWhite.GetPhysicalWarmestMinValueBasedonCoolestValue(CalculatedphysicalCoolestValueInMirek) ||
                         CalculatedphysicalWarmestValueInMirek > FeatureTunableWhite.MaxPhysicalWarmest))
                    {
                        moduleOperatingParametersGrpBox.AlertStatus = AlertStatus.Error;
                        moduleOperatingParametersGrpBox.Tooltip = "Selected colour coordinates don't present white light or Coolest Light is warmer than Warmest Light.";
                    }
                }
            }
            #endregion 

            return moduleOperatingParametersGrpBox;
        }

        /// <summary>
        /// This method is used to validate LED and Module dataGrid selection,
        /// Selection is mandatory; so user cannot move ahead; incase of no selection
        /// </summary>
        /// <param name="ledandModuleDataGrpBox"></param>
        /// <returns></returns>
        private CustomGroupBoxDM LEDAndModuleDataGroupValidation(ref CustomGroupBoxDM ledandModuleDataGrpBox)
        {
            // An error is raised only while the feature is visible and the ID is exactly 0. A
            // hidden feature, or a null SelectedLEDModuleID, always clears the box.
            if (IsFeatureDisplayedInUI && SelectedLEDModuleID != null && SelectedLEDModuleID.Value == 0)
            {
                ledandModuleDataGrpBox.AlertStatus = AlertStatus.Error;
                ledandModuleDataGrpBox.Tooltip = "Select or create a LED Module to continue!";
            }
            else
            {
                // Resetting to None on every other outcome lets the error disappear as soon as a
                // module is chosen.
                ledandModuleDataGrpBox.AlertStatus = AlertStatus.None;
                ledandModuleDataGrpBox.Tooltip = string.Empty;
            }
            return ledandModuleDataGrpBox;
        }
        #endregion

    }
}
