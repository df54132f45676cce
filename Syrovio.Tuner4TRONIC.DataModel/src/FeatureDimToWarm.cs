/*
 * Models a dim-to-warm table as two lists, DimLevel and ColourTemperature, paired by index so that
 * entry i of each forms one step; both summary building and validation read ColourTemperature[i]
 * for every i below DimLevel.Count. Whether the feature is displayed depends on the dimming-mode
 * feature given to the constructor. Validation raises an error when a dim level or colour
 * temperature lies outside its own MinValue..MaxValue or a dim level rises above the row before
 * it. It raises a warning when a colour temperature lies outside the physical range of the linked
 * FeatureTunableWhiteAdvanced.
 */
#region

using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using Syrovio.Tools.Logging;
using Syrovio.Tuner4TRONIC.Common;
using Syrovio.Tuner4TRONIC.Common.Helpers;
using Syrovio.Tuner4TRONIC.DataModel.Helper;
using Syrovio.Tuner4TRONIC.Resources.Properties;
using System.Linq.Expressions;

#endregion

namespace Syrovio.Tuner4TRONIC.DataModel
{
    public class FeatureDimtoWarm : FeatureBase
    {
        /// <summary>
        /// Source of the D2W-0:Enable setting read by IsFeatureDisplayedInUI; with the
        /// parameterless constructor it stays null and the feature is always displayed.
        /// </summary>
        private FeatureDimmingMode featureDimmingMode;

        public FeatureDimtoWarm()
        {
        }

        public FeatureDimtoWarm(FeatureDimmingMode featureDimmingMode)
        {
            this.featureDimmingMode = featureDimmingMode;
        }

        /// <summary>
        /// Current method is overriden as we want to display Dim to warm after reguatory,but before free text
        /// </summary>
        public override int FeatureOrder => 22;

        /// <summary>
        /// Gets or sets the DimLevel
        /// </summary>
        [Resetable(true)]
        [ProgrammableDLLParameter]
        public List<PropertyBase<int>> DimLevel { get; set; }

        /// <summary>
        /// Gets or sets the ColourTemperature
        /// </summary>
        [Resetable(true)]
        [ProgrammableDLLParameter]
        public List<PropertyBase<int>> ColourTemperature { get; set; }

        /// <summary>
        /// Program all Parameters
        /// </summary>
        public override bool DisplayInSummary => true;

        /// <summary>
        /// Checks Feature available or not to diplay in steup page UI. 
        /// </summary>
        public override bool IsFeatureDisplayedInUI
        {
            get
            {
                // The feature is shown unconditionally when there is no dimming-mode feature, no
                // modes collection, or no mode whose settings include D2W-0:Enable; the
                // null-conditional chain compared with true turns each of those cases into false,
                // so control falls through to return true.
                if (featureDimmingMode?.ModesCollection?.Any(x => x.Settings != null && x.Settings.Any(y => y.Ref == "D2W-0:Enable"))==true)
                {
                    // When the setting exists, its value for the currently selected operating mode
                    // decides: only the exact string "1" displays the feature, so "0", an empty
                    // string or null hide it.
                    var stringValue =
                        DataModelHelper.Instance.GetFeatureModuleAndSettingValueBasedonSelectedOperatingMode(
                            featureDimmingMode, "D2W-0:Enable");
                    return !string.IsNullOrWhiteSpace(stringValue) && stringValue == "1";
                }
                return true;
            }
        }

        /// <summary>
        /// Gets or sets the FeatureTunableWhiteAdvanced value
        /// </summary>
        public FeatureTunableWhiteAdvanced FeatureTunableWhiteAdvanced { get; set; }

        /// <summary>
        /// Gets or sets the FeatureTunableWhite value
        /// </summary>
        public FeatureTunableWhite FeatureTunableWhite { get; set; }

        /// <summary>
        /// To Create Summary
        /// </summary>
        /// <returns>Feature Summary</returns>
        public override FeatureSummary ToSummary()
        {
            // The header carries the title and the visibility flag; the single group added below
            // holds one row per active step.
            var summary = new FeatureSummary(DataModelHelper.Instance.GetFeatureTitle(Resources.Properties.Resources.IDS_DimtoWarm), DisplayInSummary, Programming, IsFeatureDisplayedInUI);
            summary.Groups = new List<FeatureSummaryGroup>();
            summary.Groups.Add(DimToWarmSettingsGroups());
            return summary;
        }

        /// <summary>
        /// Get colourTemperature values based on DimLevel Value
        /// </summary>
        /// <param name="previousDimLevel">previousDimLevel</param>
        /// <param name="currentDimLevel">dimlevelValue</param>
        /// <param name="nextDimLevel">nextDimLevel</param>
        /// <param name="previousColourTemperature">preColourTemperature</param>
        /// <param name="nextColourTemperature">nextColourTemperature</param>
        /// <returns>returns colourTemperature</returns>
        public int GetCalculatedColourTemperatureValueBasedOnDimLevel(int previousDimLevel, int currentDimLevel, int nextDimLevel, int previousColourTemperature, int nextColourTemperature)
        {
            try
            {
                var prevValue = previousDimLevel;
                var currentValue = currentDimLevel;
                var nextValue = nextDimLevel;
                var preColourlValue = previousColourTemperature;
                var nextColourValue = nextColourTemperature;
                // Linear interpolation between the two neighbouring points in integer arithmetic,
                // so the quotient truncates toward zero. Example: levels 20, 50, 80 with colour
                // temperatures 300 and 200 give (30 × -100) / 60 + 300 = 250; with a current level
                // of 30 it is -1000 / 60 = -16, giving 284.
                return ((((currentValue - prevValue) * (nextColourValue - preColourlValue)) / (nextValue - prevValue)) + preColourlValue);
            }
            catch (Exception ex)
            {
                // Reached when previousDimLevel equals nextDimLevel, because integer division by
                // zero throws; the error is logged and the caller receives 0 instead of an
                // exception.
                LogBook.Add(LogType.Error, ex);
            }
            return 0;
        }

        /// <summary>
        /// Checks the Value Exists or not 
        /// </summary>
        /// <param name="index">index</param>
        /// <param name="value">value</param>
        /// <returns>returns BooleanValue</returns>
        public bool IsValueExistsInTable(int index, int value)
        {
            // Reports whether any row other than index already holds value, so the row being
            // edited is never compared with itself; a null DimLevel gives false. Example: levels
            // [100, 50, 20] with index 2 and value 50 return true.
            if (DimLevel != null)
            {
                for (int i = 0; i <= DimLevel.Count - 1; i++)
                {
                    if (index != i)
                    {
                        if (DimLevel[i].Value == value)
                        {
                            return true;
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// To get Group state based on given property.
        /// </summary>
        /// <param name="propertyName">propertyName</param>
        /// <returns>Group state</returns>
        public object GetGroupState(string propertyName)
        {
            // Only the Settings group is validated; any other name gets a new CustomGroupBoxDM in
            // its default state on every call.
            if (propertyName == "Settings")
            {
                return SettingsGroupValidation();
            }
            return new CustomGroupBoxDM();
        }

        /// <summary>
        /// To get Group state based on given property.
        /// </summary>
        /// <param name="propertyList">propertylist</param>
        /// <returns>Group state</returns>
        public override IEnumerable<CustomGroupBoxDM> GetGroupStateList(List<string> propertyList)
        {
            // Deferred iterator: each state is computed only as the caller enumerates, so the
            // results reflect the table at that moment and are recomputed on every enumeration.
            foreach (string propertyName in propertyList)
            {
                yield return (CustomGroupBoxDM)GetGroupState(propertyName);
            }
        }

        /// <summary>
        /// To get Group state based on given property.
        /// </summary>
        /// <param name="property">property</param>
        /// <returns>Group state</returns>
        public override CustomGroupBoxDM GetGroupState<T>(Expression<Func<T>> action)
        {
            // Takes the member name from a lambda such as () => Settings; a body that is not a
            // plain member access leaves the name empty, which yields a default group box.
            var propertyName = string.Empty;
            if (action.Body is MemberExpression memberExpression)
            {
                propertyName = memberExpression.Member.Name;
            }
            return (CustomGroupBoxDM)GetGroupState(propertyName);
        }

        /// <summary>
        /// To get Property state based on given property.
        /// </summary>
        /// <param name="property">property</param>
        /// <returns>property state</returns>
        public override PropertyStates GetPropertyState<T>(Expression<Func<T>> action)
        {
            var propertyName = string.Empty;
            if (action.Body is MemberExpression memberExpression)
            {
                propertyName = memberExpression.Member.Name;
            }
            switch (propertyName)
            {
                // Each ColourTemperatureN name maps to the entry whose PropertyPgmName is
                // D2W-0:CCTLevelN, found by name rather than by list position; a missing list or
                // entry passes null on, which yields Black.
                case "ColourTemperature0":
                    PropertyBase<int> colourTemperature0 = ColourTemperature?.FirstOrDefault(x => x.PropertyPgmName == "D2W-0:CCTLevel0");
                    if (colourTemperature0 == null)
                    {
                        colourTemperature0 = null;
                    }
                    return IsValueoutofRangeofColourTemperature(colourTemperature0);
                case "ColourTemperature1":
                    PropertyBase<int> colourTemperature1 = ColourTemperature?.FirstOrDefault(x => x.PropertyPgmName == "D2W-0:CCTLevel1");
                    if (colourTemperature1 == null)
                    {
                        colourTemperature1 = null;
                    }
                    return IsValueoutofRangeofColourTemperature(colourTemperature1);
                case "ColourTemperature2":
                    PropertyBase<int> colourTemperature2 = ColourTemperature?.FirstOrDefault(x => x.PropertyPgmName == "D2W-0:CCTLevel2");
                    if (colourTemperature2 == null)
                    {
                        colourTemperature2 = null;
                    }
                    return IsValueoutofRangeofColourTemperature(colourTemperature2);
                case "ColourTemperature3":
                    PropertyBase<int> colourTemperature3 = ColourTemperature?.FirstOrDefault(x => x.PropertyPgmName == "D2W-0:CCTLevel3");
                    if (colourTemperature3 == null)
                    {
                        colourTemperature3 = null;
                    }
                    return IsValueoutofRangeofColourTemperature(colourTemperature3);
                default:
                    return PropertyStates.Black;
            }
        }

        private PropertyStates IsValueoutofRangeofColourTemperature(PropertyBase<int> colourTemperatureValue)
        {
            // Red is possible only when the value exists and an advanced tunable-white feature has
            // a selected LED module of a defined type; otherwise the result is Black.
            if (colourTemperatureValue != null && FeatureTunableWhiteAdvanced != null && FeatureTunableWhiteAdvanced.SelectedLEDModule != null && FeatureTunableWhiteAdvanced.SelectedLEDModule.LEDModuleType != TWLEDModuleType.Undefined)
            {
                // Entries without Off support, and entries whose value equals Off, are never
                // flagged.
                if (!colourTemperatureValue.IsOffSupported || colourTemperatureValue.Value == colourTemperatureValue.Off)
                {
                    return PropertyStates.Black;
                }
                else
                {
                    // Values are in mirek, where a larger number is warmer, so valid values lie
                    // between the coolest and warmest calculated limits inclusive. Example: limits
                    // 150 and 370 flag 400 and 120 but not 370.
                    if (colourTemperatureValue.Value > FeatureTunableWhiteAdvanced.CalculatedphysicalWarmestValueInMirek || colourTemperatureValue.Value < FeatureTunableWhiteAdvanced.CalculatedphysicalCoolestValueInMirek)
                    {
                        return PropertyStates.Red;
                    }
                    else
                    {
                        return PropertyStates.Black;
                    }
                }
            }
            return PropertyStates.Black;
        }

        /// <summary>
        /// To create DimtoWarm settings summary
        /// </summary>
        /// <returns>Feature Summary Group</returns>
        private FeatureSummaryGroup DimToWarmSettingsGroups()
        {
            FeatureSummaryGroup summaryGroup = new FeatureSummaryGroup("Settings");
            summaryGroup.Properties = new List<FeatureSummaryProperty>();
            // Counts only the rows actually added, so step numbers stay contiguous when entries
            // are skipped: with index 1 switched off, indexes 0 and 2 become Step 1 and Step 2.
            int i = 1; // for adding steps.
            // ColourTemperature is read at the same index, so both lists must be set and
            // ColourTemperature must be at least as long as DimLevel.
            for (int index = 0; index < DimLevel.Count; index++)
            {
                // When Off is supported, entries at or above Off count as switched off and are
                // left out of the summary.
                if (DimLevel[index].Value >= DimLevel[index].Off && DimLevel[index].IsOffSupported)
                {
                    continue;
                }
                else
                {
                    // The row text joins the converted colour temperature, as an integer with a K
                    // suffix, and the dim level with a % suffix; the default text is built the
                    // same way from DefaultValue.
                    string value = Convert.ToInt32(ApplicationHelper.Instance.ConvertColourTemperatureValues(ColourTemperature[index].Value.ToString())) + "K " + DimLevel[index].Value + "%";
                    string defaultvalue = Convert.ToInt32(ApplicationHelper.Instance.ConvertColourTemperatureValues(ColourTemperature[index].DefaultValue.ToString())) + "K " + DimLevel[index].DefaultValue + "%";
                    string name = "Step " + i.ToString();
                    // The current and default texts are each passed twice; the foreground turns
                    // red when the colour temperature is outside the physical range, and the dim
                    // level's PropertyPgmName identifies the row.
                    summaryGroup.Properties.Add(new FeatureSummaryProperty(PgmName, GetColorBasedonColourTemperaturevalue(ColourTemperature[index]), DisplayInSummary, name, value, defaultvalue, value, defaultvalue, DimLevel[index].PropertyPgmName));
                    i++;
                }
            }
            return summaryGroup;
        }

        /// <summary>
        /// To Get Forgroundcolor based on Colournature value.
        /// </summary>
        /// <param name="colourTemperature">colourTemperature value</param>.
        /// <returns>Foreground color</returns>
        private Brush GetColorBasedonColourTemperaturevalue(PropertyBase<int> colourTemperature)
        {
            if (IsValueoutofRangeofColourTemperature(colourTemperature) == PropertyStates.Red)
            {
                return Brushes.Red;
            }
            return Brushes.Black;
        }

        /// <summary>
        /// To update Alert State for Group based on DimToWarm Settings
        /// </summary>
        /// <returns>CustomGroupBoxDM</returns>
        private CustomGroupBoxDM SettingsGroupValidation()
        {
            List<CustomGroupBoxDM> groupStates = new List<CustomGroupBoxDM>();
            CustomGroupBoxDM customGrpBoxDefault = new CustomGroupBoxDM();
            // If either list is null, the box is returned in its default state.
            if (DimLevel != null && ColourTemperature != null)
            {
                for (int i = 0; i < DimLevel.Count; i++)
                {
                    // The first row has no predecessor, so only its ranges are checked; each later
                    // row is also compared with the dim level of the row before it.
                    if (i == 0)
                    {
                        groupStates.Add(ValidateDimtoWarmTableEachColumn(DimLevel[i], ColourTemperature[i], null));
                    }
                    else
                    {
                        groupStates.Add(ValidateDimtoWarmTableEachColumn(DimLevel[i], ColourTemperature[i], DimLevel[i - 1]));
                    }
                }
                // Errors outrank warnings: any invalid row gives a single error with the
                // invalid-value tooltip. Otherwise the tooltip of the first warning row is used,
                // and otherwise there is no alert.
                if (groupStates.Any(x => x.AlertStatus == AlertStatus.Error) == true)
                {
                    customGrpBoxDefault.AlertStatus = AlertStatus.Error;
                    customGrpBoxDefault.Tooltip = Resources.Properties.Resources.IDS_InvalidValueFromFile;
                }
                else if (groupStates.Any(x => x.AlertStatus == AlertStatus.Warning) == true)
                {
                    CustomGroupBoxDM groupstate = groupStates.FirstOrDefault(x => x.AlertStatus == AlertStatus.Warning);
                    customGrpBoxDefault.AlertStatus = groupstate.AlertStatus;
                    customGrpBoxDefault.Tooltip = groupstate.Tooltip;
                }
                else
                {
                    customGrpBoxDefault.AlertStatus = AlertStatus.None;
                }
            }
            return customGrpBoxDefault;
        }

        /// <summary>
        /// To Validate DimLevel and Colour tempeature value in table
        /// </summary>
        /// <param name="dimlevel"></param>
        /// <param name="colourTemperature"></param>
        /// <param name="previousDimLevel"></param>
        /// <returns>return Vlaidated value</returns>
        private CustomGroupBoxDM ValidateDimtoWarmTableEachColumn(PropertyBase<int> dimlevel, PropertyBase<int> colourTemperature, PropertyBase<int> previousDimLevel)
        {
            CustomGroupBoxDM customGrpBoxDefault = new CustomGroupBoxDM();
            // Range or ordering failures are errors; the physical-range check can only produce a
            // warning, and only for rows that passed the first test.
            if (!IsValidDimLevelValue(dimlevel, previousDimLevel) || IsValueOutofRange(colourTemperature))
            {
                customGrpBoxDefault.AlertStatus = AlertStatus.Error;
                customGrpBoxDefault.Tooltip = Resources.Properties.Resources.IDS_InvalidValueFromFile;
            }
            else if (IsValueoutofRangeofColourTemperature(colourTemperature) == PropertyStates.Red)
            {
                customGrpBoxDefault.AlertStatus = AlertStatus.Warning;
                customGrpBoxDefault.Tooltip = Resources.Properties.Resources.IDS_D2WCTValOutOfPhysicalRangeWithValue;
            }
            else
            {
                customGrpBoxDefault.AlertStatus = AlertStatus.None;
                customGrpBoxDefault.Tooltip = string.Empty;
            }

            return customGrpBoxDefault;
        }

        /// <summary>
        /// To validate the DimLevel value
        /// </summary>
        /// <param name="dimlevelValueToBeValidated">dimlevelValue</param>
        /// <param name="previousDimLevelValueToBeValidated">previousDimLevelValue</param>
        /// <returns>Retuns boolean value</returns>
        private bool IsValidDimLevelValue(PropertyBase<int> dimlevelValueToBeValidated, PropertyBase<int> previousDimLevelValueToBeValidated)
        {
            if (IsValueOutofRange(dimlevelValueToBeValidated))
            {
                return false;
            }
            // Dim levels must not rise from one row to the next, so an active level above the
            // previous row's value is invalid. Example: previous 80 and current 90 fails; current
            // 80 or 40 passes. Rows without Off support, or set to Off, skip this comparison.
            if (dimlevelValueToBeValidated != null && previousDimLevelValueToBeValidated != null)
            {
                if (dimlevelValueToBeValidated.IsOffSupported && dimlevelValueToBeValidated.Value != dimlevelValueToBeValidated.Off)
                {
                    if (dimlevelValueToBeValidated.Value > previousDimLevelValueToBeValidated.Value)
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Checks wheather the values in the range or not
        /// </summary>
        /// <param name="dataModelProperty">dataModelProperty</param>
        /// <returns></returns>
        private bool IsValueOutofRange(PropertyBase<int> dataModelProperty)
        {
            // Only entries that support Off and are not currently Off are range-checked, so an Off
            // value may lie outside MinValue..MaxValue. Example: a range of 1 to 100 flags 0 or
            // 101 unless that value equals Off.
            if (dataModelProperty != null && dataModelProperty.IsOffSupported && dataModelProperty.Value != dataModelProperty.Off)
            {
                if (dataModelProperty.Value < dataModelProperty.MinValue || dataModelProperty.Value > dataModelProperty.MaxValue)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
