/*
 * Stores luminaire information parameters as PropertyBase values and turns them into a localized
 * summary tree and into validation states for two UI group boxes. ToSummary builds a root
 * FeatureSummary and adds up to three groups: an optional content format group, a basic info group
 * and a parameters group. It fills them through overloaded helpers that map a value equal to the
 * property's Off value to a "not active" text. GetGroupState maps a property name to one of two
 * CustomGroupBoxDM fields, re-runs that group's validation and returns the same shared instance
 * with its AlertStatus and Tooltip overwritten. Off values are also exempt from every range and
 * length check.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Xml.Serialization;
using System.Windows;
using System.Windows.Media;
using Syrovio.Tuner4TRONIC.Common;
using Syrovio.Tuner4TRONIC.Resources;
using Syrovio.Tuner4TRONIC.Common.Helpers;

namespace Syrovio.Tuner4TRONIC.DataModel
{

    /// <summary>
    /// Luminaire info feature for content format type 3. Each PropertyBase may be null, and the
    /// summary and validation code skip a null property instead of failing. UseProgrammingDate and
    /// GenerateSerialNumber are the exceptions: they are read without a null check.
    /// </summary>
    public class FeatureLuminaireInfoType03 : FeatureLuminareInfoTypeBase
    {
        #region Variable Declaration

        /// <summary>
        /// Impacted control gear parameters in Basic Info tab
        /// </summary>
        private CustomGroupBoxDM customGrpLuminaireGeneralInfo = new CustomGroupBoxDM();

        /// <summary>
        /// Impacted control gear parameters in Parameters tab
        /// </summary>
        private CustomGroupBoxDM customGrpLuminaireParameterInfo = new CustomGroupBoxDM();

        #endregion Variable Declaration
        #region Properties

        /// <summary>
        /// OEM GTIN
        /// </summary>
        [ResetableAttribute(true)]
        [ProgrammableDLLParameter]
        public PropertyBase<long> OemGTIN { get; set; }

        /// <summary>
        /// OEM identification Number
        /// </summary>
        [ResetableAttribute(true)]
        [ProgrammableDLLParameter]
        public PropertyBase<ulong> OemIdentification { get; set; }

        /// <summary>
        /// Use Programming Date
        /// </summary>
        [ResetableAttribute(true)]
        [ProgrammableDLLParameter]
        public PropertyBase<bool> UseProgrammingDate { get; set; }

        /// <summary>
        /// Luminaire Production Week
        /// </summary>
        [ResetableAttribute(true)]
        [ProgrammableDLLParameter]
        public PropertyBase<int> LuminaireWeekOfManufacture { get; set; }

        /// <summary>
        /// Luminaire Production Year
        /// </summary>
        [ResetableAttribute(true)]
        [ProgrammableDLLParameter]
        public PropertyBase<int> LuminaireYearOfManufacture { get; set; }

        /// <summary>
        /// Nominal Input Power
        /// </summary>
        [ResetableAttribute(true)]
        [ProgrammableDLLParameter]
        public PropertyBase<int> NominalInputPower { get; set; }

        /// <summary>
        /// Power At Minimum Dim Level
        /// </summary>
        [ResetableAttribute(true)]
        [ProgrammableDLLParameter]
        public PropertyBase<int> PowerAtMinimumDimLevel { get; set; }

        /// <summary>
        /// Nominal Minimum AC Mains Voltage
        /// </summary>
        [ResetableAttribute(true)]
        [ProgrammableDLLParameter]
        public PropertyBase<int> NominalMinimumAcMainsVoltage { get; set; }

        /// <summary>
        /// Nominal Maximum AC Mains Voltage
        /// </summary>
        [ResetableAttribute(true)]
        [ProgrammableDLLParameter]
        public PropertyBase<int> NominalMaximumAcMainsVoltage { get; set; }

        /// <summary>
        /// Nominal Light Output
        /// </summary>
        [ResetableAttribute(true)]
        [ProgrammableDLLParameter]
        public PropertyBase<int> NominalLightOutput { get; set; }

        /// <summary>
        /// Color Rendering Index
        /// </summary>
        [ResetableAttribute(true)]
        [ProgrammableDLLParameter]
        public PropertyBase<int> ColorRenderingIndex { get; set; }

        /// <summary>
        /// Correlated Color Temp
        /// </summary>
        [ResetableAttribute(true)]
        [ProgrammableDLLParameter]
        public PropertyBase<int> CorrelatedColorTemp { get; set; }

        /// <summary>
        /// Light Distribution Type
        /// </summary>
        [ResetableAttribute(true)]
        [ProgrammableDLLParameter]
        public PropertyBase<int> LightDistributionType { get; set; }

        /// <summary>
        /// Luminaire Color
        /// </summary>
        [ResetableAttribute(true)]
        [ProgrammableDLLParameter]
        public PropertyBase<string> LuminaireColor { get; set; }

        /// <summary>
        /// Additional Luminaire Info
        /// </summary>
        [ResetableAttribute(true)]
        [ProgrammableDLLParameter]
        public PropertyBase<string> AdditionalLuminaireInfo { get; set; }

        /// <summary>
        /// Rated Median Useful Life of Luminaire
        /// </summary>
        [ResetableAttribute(true)]
        [ProgrammableDLLParameter]
        public PropertyBase<int> RatedMedianUsefulLifeofLuminaire { get; set; }

        /// <summary>
        /// Internal Control Gear Reference Temperature
        /// </summary>
        [ResetableAttribute(true)]
        [ProgrammableDLLParameter]
        public PropertyBase<int> InternalControlGearReferenceTemperature { get; set; }

        /// <summary>
        /// Rated Median Useful Light Source Starts
        /// </summary>
        [ResetableAttribute(true)]
        [ProgrammableDLLParameter]
        public PropertyBase<int> RatedMedianUsefulLightSourceStarts { get; set; }

        /// <summary>
        /// Generate Serial Number
        /// </summary>
        [ResetableAttribute(true)]
        [ProgrammableDLLParameter]
        public PropertyBase<bool> GenerateSerialNumber { get; set; }
        #endregion Properties

        /// <summary>
        /// Gets feature summary
        /// </summary>
        /// <returns>Feature Summary</returns>
        public override FeatureSummary ToSummary()
        {
            // Set feature name

            FeatureSummary featureLuminaireInforGroupSummary = new FeatureSummary(LanguageHandler.GetValue("IDS_LuminaireInfo"), DisplayInSummary, Programming, IsFeatureDisplayedInUI);

            //---> Show Content Format ID
            if (ContentFormatVersion != null)
            {
                // The content format group has a single row whose texts are built as "Type " plus
                // the number; for example, a value of 3 shows as "Type 3".
                FeatureSummaryGroup featureContentFormatIDSummaryGroup = new FeatureSummaryGroup(LanguageHandler.GetValue("IDS_ContentFormatID"));
                featureContentFormatIDSummaryGroup.Properties = new List<FeatureSummaryProperty>();

                featureContentFormatIDSummaryGroup.Properties.Add(new FeatureSummaryProperty(PgmName, Brushes.Black, DisplayInSummary, LanguageHandler.GetValue("IDS_ContentFormatID"),
                      ContentFormatVersion.Value, ContentFormatVersion.DefaultValue, "Type " + ContentFormatVersion.Value.ToString(), "Type " + ContentFormatVersion.DefaultValue.ToString(), string.Empty));

                // The content format group is only added when ContentFormatVersion is non-null, so
                // it sits first in Groups when present.
                featureLuminaireInforGroupSummary.Groups.Add(featureContentFormatIDSummaryGroup);
            }
            //---> End of Show Content Format ID

            FeatureSummaryGroup featureLuminaireBasicInforGroupSummary = GetCommonLuminiareInforTypeParameters();
            // The group is added to the root before its rows are filled. The additions below still
            // show up because the root holds a reference to the same group object.
            featureLuminaireInforGroupSummary.Groups.Add(featureLuminaireBasicInforGroupSummary);

            // Row order in the basic group is GTIN, identification number, additional info, color,
            // light distribution type, then date of manufacture. The summary shows rows in
            // insertion order, so reordering these calls reorders the display.
            DisplayParameterDetailsInSummary(AdditionalLuminaireInfo, featureLuminaireBasicInforGroupSummary, "IDS_AdditionalLuminaireInfo", "IDS_AdditionalLuminaireInfo_Active");
            DisplayParameterDetailsInSummary(LuminaireColor, featureLuminaireBasicInforGroupSummary, "IDS_LuminaireColor", "IDS_LuminaireColor_Active");
            // LightDistributionType uses the int overload with an empty unit, so a value of 2
            // renders as "2 " with a trailing space.
            DisplayParameterDetailsInSummary(LightDistributionType, featureLuminaireBasicInforGroupSummary, "IDS_LightDistributionType", "IDS_LightDistributionType_Active", string.Empty);

            DisplayLuminaireDateOfManufactureInSummary(featureLuminaireBasicInforGroupSummary);

            // Code for creating group for the parameters displayed in the groupbox luminaire info.
            FeatureSummaryGroup featureLuminaireInforParameterSummaryGroup = new FeatureSummaryGroup(LanguageHandler.GetValue("IDS_LuminaireInfoParameter"));
            featureLuminaireInforGroupSummary.Groups.Add(featureLuminaireInforParameterSummaryGroup);
            // Properties must be created before the helper calls below, because each helper adds
            // to this list directly.
            featureLuminaireInforParameterSummaryGroup.Properties = new List<FeatureSummaryProperty>();

            // Each active parameter renders as "value unit"; for example, NominalInputPower 40
            // becomes "40 W" and CorrelatedColorTemp 3000 becomes "3000 K".
            DisplayParameterDetailsInSummary(NominalInputPower, featureLuminaireInforParameterSummaryGroup, "IDS_NominalInputPower", "IDS_NominalInputPower_Active", "W");
            DisplayParameterDetailsInSummary(PowerAtMinimumDimLevel, featureLuminaireInforParameterSummaryGroup, "IDS_PowerAtMinimumDimLevel", "IDS_PowerAtMinimumDimLevel_Active", "W");
            DisplayParameterDetailsInSummary(NominalMinimumAcMainsVoltage, featureLuminaireInforParameterSummaryGroup, "IDS_NominalMinimumACMainsVoltage", "IDS_NominalMinimumACMainsVoltage_Active", "V");
            DisplayParameterDetailsInSummary(NominalMaximumAcMainsVoltage, featureLuminaireInforParameterSummaryGroup, "IDS_NominalMaximumACMainsVoltage", "IDS_NominalMaximumACMainsVoltage_Active", "V");
            DisplayParameterDetailsInSummary(NominalLightOutput, featureLuminaireInforParameterSummaryGroup, "IDS_NominalLightOutput", "IDS_NominalLightOutput_Active", "lm");

            DisplayParameterDetailsInSummary(ColorRenderingIndex, featureLuminaireInforParameterSummaryGroup, "IDS_ColorRenderingIndex", "IDS_ColorRenderingIndex_Active", string.Empty);
            DisplayParameterDetailsInSummary(CorrelatedColorTemp, featureLuminaireInforParameterSummaryGroup, "IDS_CorrelatedColorTemperature", "IDS_CorrelatedColorTemp_Active", "K");

            DisplayParameterDetailsInSummary(RatedMedianUsefulLifeofLuminaire, featureLuminaireInforParameterSummaryGroup, "IDS_RatedMedianUsefulLifeofLuminaireType3", "IDS_RatedMedianUsefulLifeofLuminaireType3_Active", "khr");
            DisplayParameterDetailsInSummary(InternalControlGearReferenceTemperature, featureLuminaireInforParameterSummaryGroup, "IDS_InternalControlGearReferenceTemperature", "IDS_InternalControlGearRefernceTemperature_Active", "°C");
            DisplayParameterDetailsInSummary(RatedMedianUsefulLightSourceStarts, featureLuminaireInforParameterSummaryGroup, "IDS_RatedMedianUsefulLightSourceStarts", "IDS_RatedMedianUsefulLightSourceStarts_Active", "kcycle");

            return featureLuminaireInforGroupSummary;
        }
        /// <summary>
        /// Gets group box DM for the corresponding parameter
        /// </summary>
        /// <typeparam name="T">Type of the parameter</typeparam>
        /// <param name="action">Model Name/parameter Name</param>
        /// <returns>Custom group box DM</returns>
        public override CustomGroupBoxDM GetGroupState<T>(Expression<Func<T>> action)
        {
            // The name stays empty unless the lambda body is a plain member access. An empty name
            // falls to the default case of GetGroupState.
            string parameterName = string.Empty;
            if (action.Body is MemberExpression)
            {
                // For a lambda such as () => NominalInputPower, this yields "NominalInputPower",
                // which matches a case in the switch below.
                parameterName = ((MemberExpression)action.Body).Member.Name;
            }
            return GetGroupState(parameterName);
        }
        /// <summary>
        /// Returns one of the two shared group box instances. A listed name triggers fresh
        /// validation of its group; any other name returns the general group unchanged, with
        /// whatever state its last validation left.
        /// </summary>
        public CustomGroupBoxDM GetGroupState(string propertyName)
        {
            // Matching is exact and case-sensitive against these literal strings. The strings are
            // not this class's property names in every case; for example, the class has OemGTIN
            // and CorrelatedColorTemp while the switch matches "GTIN" and
            // "CorrelatedColorTemperature".
            switch (propertyName)
            {
                //GTIN, Identification Number, Additional Luminaire Info, Luminaire Color, Luminaire Date of manufacture & Light Distribution Type are general luminaire info parameters available in Basic Info Group
                case "GTIN":
                case "IdentificationNumber":
                case "AdditionalLuminaireInfo":
                case "LuminaireColor":
                case "LuminaireYearOfManufactureDisplayValue":
                case "LuminaireWeekOfManufactureDisplayValue":
                case "LightDistributionTypeDisplayValue":
                    // The field is passed by ref and mutated in place, so every caller holding
                    // this instance sees the new AlertStatus and Tooltip.
                    return ValidateGeneralGroup(ref customGrpLuminaireGeneralInfo);

                //NominalInputPower, PowerAtMinimumDimLevel, NominalMinimumACMainsVoltage
                //,NominalMaximumACMainsVoltage, NominalLightOutput, ColorRenderingIndex,
                //CorrelatedColorTemperature are luminaire parameter available in Parameters Group

                case "NominalInputPower":
                case "PowerAtMinimumDimLevel":
                case "NominalMinimumACMainsVoltage":
                case "NominalMaximumACMainsVoltage":
                case "NominalLightOutput":
                case "ColorRenderingIndex":
                case "CorrelatedColorTemperature":
                case "RatedMedianUsefulLifeofLuminaire":
                case "InternalControlGearReferenceTemperature":
                case "RatedMedianUsefulLightSourceStarts":
                    {
                        // Revalidates all ten parameter-group values, not only the one named, so
                        // one out-of-range value puts the whole group into the error state.
                        return ValidateParameterGroup(ref customGrpLuminaireParameterInfo);
                    }

                default:
                    // Unknown or empty names get the general group without revalidation.
                    return customGrpLuminaireGeneralInfo;
            }
        }

        /// <summary>
        /// This is a lazy iterator: validation runs only as the result is enumerated, and it runs
        /// again on each new enumeration. Duplicate names yield the same instance more than once,
        /// and a null list throws when enumeration starts.
        /// </summary>
        public override IEnumerable<CustomGroupBoxDM> GetGroupStateList(List<string> propertyList)
        {
            foreach (var property in propertyList)
            {
                yield return GetGroupState(property);
            }
        }
        /// <summary>
        /// Displays luminaire date of manufacture in summary
        /// </summary>
        /// <param name="featureLuminaireBasicInfoGroup">Luminaire Basic Info Group</param>
        private void DisplayLuminaireDateOfManufactureInSummary(FeatureSummaryGroup featureLuminaireBasicInfoGroup)
        {
            // Nothing is added unless both week and year properties exist. UseProgrammingDate is
            // then dereferenced without a null check.
            if (LuminaireWeekOfManufacture != null && LuminaireYearOfManufacture != null)
            {
                // If both the Date of Manufacture and the programming date is off, then display as off with month nd year off.
                if (LuminaireWeekOfManufacture.Value == LuminaireWeekOfManufacture.Off && LuminaireYearOfManufacture.Value == LuminaireYearOfManufacture.Off && UseProgrammingDate.Value == false)
                {
                    // Actual text is computed from the defaults and displayable text from the
                    // current values; each reads not active only when both are Off, else available.
                    string actualValue = (LuminaireWeekOfManufacture.DefaultValue == LuminaireWeekOfManufacture.Off) && (LuminaireYearOfManufacture.DefaultValue == LuminaireYearOfManufacture.Off) ?
                        LanguageHandler.GetValue("IDS_Not_Active") : LanguageHandler.GetValue("IDS_Available");
                    // Inside this branch both current values are already Off, so this text always
                    // resolves to the not-active string.
                    string displayableValue = (LuminaireWeekOfManufacture.Value == LuminaireWeekOfManufacture.Off) && (LuminaireYearOfManufacture.Value == LuminaireYearOfManufacture.Off) ?
                        LanguageHandler.GetValue("IDS_Not_Active") : LanguageHandler.GetValue("IDS_Available");

                    
                    // The row's raw value and default are taken from the week property only; the
                    // year is not passed as a raw value.
                    featureLuminaireBasicInfoGroup.Properties.Add(new FeatureSummaryProperty(PgmName, Brushes.Black, DisplayInSummary, LanguageHandler.GetValue("IDS_LuminaireDateOfManufacture_Active"),
                        LuminaireWeekOfManufacture.Value, LuminaireWeekOfManufacture.DefaultValue, displayableValue, actualValue, string.Empty));
                }
                else if (UseProgrammingDate.Value == true)
                {
                    // The programming-date row passes false instead of DisplayInSummary and uses
                    // fixed English text in place of a week and year.
                    featureLuminaireBasicInfoGroup.Properties.Add(new FeatureSummaryProperty(PgmName, Brushes.Black, false, LanguageHandler.GetValue("IDS_LuminaireDateOfManufacture"),
                        UseProgrammingDate.Value, UseProgrammingDate.DefaultValue, "Use programming date", "Use programming date", "UseProgrammingDate"));
                }
                else
                {
                    // Reached when the programming date is not used and at least one of week or
                    // year is not Off. For week 7 and a year value of 30, both value texts read
                    // "week :7 year :30"; string.Format with "{0}" returns the concatenated text
                    // unchanged.
                    featureLuminaireBasicInfoGroup.Properties.Add(new FeatureSummaryProperty(PgmName, Brushes.Black, DisplayInSummary, LanguageHandler.GetValue("IDS_LuminaireDateOfManufacture"),
                      string.Format("{0}", "week :" + LuminaireWeekOfManufacture.Value + " year :" + LuminaireYearOfManufacture.Value), string.Format("{0}", "week :" + LuminaireWeekOfManufacture.DefaultValue + " year :" + LuminaireYearOfManufacture.DefaultValue),
                      string.Format("{0}", "week :" + LuminaireWeekOfManufacture.Value + " year :" + LuminaireYearOfManufacture.Value), string.Format("{0}", "week :" + LuminaireWeekOfManufacture.DefaultValue + " year :" + LuminaireYearOfManufacture.DefaultValue), string.Empty));
                }
            }
        }
        /// <summary>
        /// Gets the basic luminaire info parameters (GTIN and identification number)
        /// </summary>
        /// <returns>Summary group of the basic luminaire info parameters.</returns>
        private FeatureSummaryGroup GetCommonLuminiareInforTypeParameters()
        {
            FeatureSummaryGroup featureLuminaireBasicInforGroupSummary = new FeatureSummaryGroup(LanguageHandler.GetValue("IDS_LuminaireBasicInfo"));
            featureLuminaireBasicInforGroupSummary.Properties = new List<FeatureSummaryProperty>();

            // Both the default and the current GTIN are converted to text and then replaced by the
            // not-active string when they equal Off's text.
            if (OemGTIN != null)
            {
                string defaultValue = this.OemGTIN.DefaultValue.ToString();
                GetValueToBedisplayedInSummary(this.OemGTIN, ref defaultValue);
                string setValue = this.OemGTIN.Value.ToString();
                GetValueToBedisplayedInSummary(this.OemGTIN, ref setValue);

                // The "_Active" key is chosen when the value is Off, and the plain key otherwise.
                // The same pattern is used by the other summary helpers.
                string oemGTIN = (OemGTIN.Value == OemGTIN.Off) ? LanguageHandler.GetValue("IDS_LuminaireManufacturerGTIN_Active") : LanguageHandler.GetValue("IDS_LuminaireManufacturerGTIN");
                featureLuminaireBasicInforGroupSummary.Properties.Add(new FeatureSummaryProperty(PgmName, Brushes.Black, DisplayInSummary, oemGTIN,
                    (object)this.OemGTIN.Value, (object)OemGTIN.DefaultValue, setValue, defaultValue, string.Empty));
            }

            if (OemIdentification != null)
            {
                // When a serial number is generated, the identification number is not shown. The
                // row carries the GenerateSerialNumber flag, the resource text in every text slot,
                // and is hidden from the summary. GenerateSerialNumber is read without a null
                // check.
                if (this.GenerateSerialNumber.Value == true)
                {
                    featureLuminaireBasicInforGroupSummary.Properties.Add(new FeatureSummaryProperty(PgmName, Brushes.Black, false, LanguageHandler.GetValue("IDS_LuminaireIdentificationNumber"),
                      (object)this.GenerateSerialNumber.Value, (object)this.GenerateSerialNumber.DefaultValue, Resources.Properties.Resources.IDS_GenerateSerialNumber, Resources.Properties.Resources.IDS_GenerateSerialNumber, Resources.Properties.Resources.IDS_GenerateSerialNumber));
                }
                else
                {
                    // Same Off-to-not-active substitution as for the GTIN, applied to the ulong
                    // identification number.
                    string defaultValue = this.OemIdentification.DefaultValue.ToString();
                    GetValueToBedisplayedInSummary(this.OemIdentification, ref defaultValue);
                    string setValue = this.OemIdentification.Value.ToString();
                    GetValueToBedisplayedInSummary(this.OemIdentification, ref setValue);

                    string oemIdentification = (OemIdentification.Value == OemIdentification.Off) ? LanguageHandler.GetValue("IDS_LuminaireIdentificationNumber_Active") : LanguageHandler.GetValue("IDS_LuminaireIdentificationNumber");
                    featureLuminaireBasicInforGroupSummary.Properties.Add(new FeatureSummaryProperty(PgmName, Brushes.Black, DisplayInSummary, oemIdentification,
                        (object)OemIdentification.Value, (object)OemIdentification.DefaultValue, setValue, defaultValue, string.Empty));
                }
            }

            return featureLuminaireBasicInforGroupSummary;
        }
        /// <summary>
        /// Gets parameter default value and setted value to be displayed on summary tab
        /// </summary>
        /// <param name="propertyBaseToBeValidated">Property of control gear</param>
        /// <param name="valueToBeDisplayed">Object by reference to be displayed</param>
        private void GetValueToBedisplayedInSummary(PropertyBase<long> propertyBaseToBeValidated, ref string valueToBeDisplayed)
        {
            // A null property leaves the text unchanged. Only an exact match with Off's string
            // form is replaced, so the caller must pass the text produced by the same ToString.
            if (propertyBaseToBeValidated != null)
            {
                if (valueToBeDisplayed == propertyBaseToBeValidated.Off.ToString())
                {
                    valueToBeDisplayed = LanguageHandler.GetValue("IDS_Not_Active");
                }
            }
        }
        /// <summary>
        /// Gets parameter default value and setted value to be displayed on summary tab
        /// </summary>
        /// <param name="propertyBaseToBeValidated">Property of control gear</param>
        /// <param name="valueToBeDisplayed">Object by reference to be displayed</param>
        private void GetValueToBedisplayedInSummary(PropertyBase<ulong> propertyBaseToBeValidated, ref string valueToBeDisplayed)
        {
            // The ulong twin of the long overload, with the same rule: only text equal to
            // Off.ToString() becomes the not-active string.
            if (propertyBaseToBeValidated != null)
            {
                if (valueToBeDisplayed == propertyBaseToBeValidated.Off.ToString())
                {
                    valueToBeDisplayed = LanguageHandler.GetValue("IDS_Not_Active");
                }
            }
        }
        /// <summary>
        /// Displays the parameters in the summary in the summaryTab for the Luminaire info type 3 features.
        /// </summary>
        private void DisplayParameterDetailsInSummary(PropertyBase<int> parameterToBeDisplayed, FeatureSummaryGroup featureSummaryGroup, string parameterNameActiveState, string parameterNameInActiveState, string unit)
        {
            // A null parameter adds no row.
            if (parameterToBeDisplayed != null)
            {
                // When the value is Off, the row uses the inactive-state key, and its texts are
                // availability words instead of numbers. The displayable text is then always not
                // active, while the actual text depends on whether the default is also Off.
                if (parameterToBeDisplayed.Value == parameterToBeDisplayed.Off)
                {
                    string actualValue = parameterToBeDisplayed.DefaultValue == parameterToBeDisplayed.Off ? LanguageHandler.GetValue("IDS_Not_Active") : LanguageHandler.GetValue("IDS_Available");
                    string displayableValue = parameterToBeDisplayed.Value == parameterToBeDisplayed.Off ? LanguageHandler.GetValue("IDS_Not_Active") : LanguageHandler.GetValue("IDS_Available");
                    featureSummaryGroup.Properties.Add(new FeatureSummaryProperty(PgmName, Brushes.Black, DisplayInSummary, LanguageHandler.GetValue(parameterNameInActiveState),
                        parameterToBeDisplayed.Value, parameterToBeDisplayed.DefaultValue, displayableValue, actualValue, string.Empty));
                }
                else
                {
                    // The default text is formatted as a number with the unit even when the
                    // default equals Off. Only the current value decides which branch runs.
                    featureSummaryGroup.Properties.Add(new FeatureSummaryProperty(PgmName, Brushes.Black, DisplayInSummary, LanguageHandler.GetValue(parameterNameActiveState),
                        parameterToBeDisplayed.Value, parameterToBeDisplayed.DefaultValue, string.Format(parameterToBeDisplayed.Value + " " + unit), string.Format(parameterToBeDisplayed.DefaultValue + " " + unit), string.Empty));
                }
            }
        }
        /// <summary>
        /// Displays the parameters in the summary in the summaryTab for the Luminaire info type 3 features.
        /// </summary>
        private void DisplayParameterDetailsInSummary(PropertyBase<string> parameterToBeDisplayed, FeatureSummaryGroup featureSummaryGroup, string parameterNameActiveState, string parameterNameInActiveState)
        {
            // A null parameter adds no row.
            if (parameterToBeDisplayed == null)
            {
                return;
            }

            // String equality here compares content, so a value equal to Off's text counts as Off.
            if (parameterToBeDisplayed.Value == parameterToBeDisplayed.Off)
            {
                string actualValue = parameterToBeDisplayed.DefaultValue == parameterToBeDisplayed.Off ? LanguageHandler.GetValue("IDS_Not_Active") : LanguageHandler.GetValue("IDS_Available");
                string displayableValue = parameterToBeDisplayed.Value == parameterToBeDisplayed.Off ? LanguageHandler.GetValue("IDS_Not_Active") : LanguageHandler.GetValue("IDS_Available");
                featureSummaryGroup.Properties.Add(new FeatureSummaryProperty(PgmName, Brushes.Black, DisplayInSummary, LanguageHandler.GetValue(parameterNameInActiveState),
                    parameterToBeDisplayed.Value, parameterToBeDisplayed.DefaultValue, displayableValue, actualValue, string.Empty));
            }
            else
            {
                // A null value is treated as empty text, so the Replace calls below cannot fail.
                string parameterValue = parameterToBeDisplayed.Value ?? string.Empty;
                // The value is later used as a format string with no arguments. Doubling braces
                // makes string.Format return it unchanged: "a{b}" becomes "a{{b}}" and formats
                // back to "a{b}". Without this, a lone brace would throw FormatException.
                parameterValue = parameterValue.Replace("{", "{{");
                parameterValue = parameterValue.Replace("}", "}}");
                // The default goes in as a "{0}" argument, not as a format string, so its braces
                // need no escaping.
                featureSummaryGroup.Properties.Add(new FeatureSummaryProperty(PgmName, Brushes.Black, DisplayInSummary, LanguageHandler.GetValue(parameterNameActiveState),
                    parameterToBeDisplayed.Value, parameterToBeDisplayed.DefaultValue, string.Format(parameterValue), string.Format("{0}", parameterToBeDisplayed.DefaultValue), string.Empty));
            }
        }
        /// <summary>
        /// To Validate Feature Luminare Info Type 3 parameters used in General Group
        /// </summary>
        private CustomGroupBoxDM ValidateGeneralGroup(ref CustomGroupBoxDM customGrpLuminaireGeneralInfo)
        {
            // The error state is set if any string exceeds its Length, or any of week, year, light
            // distribution, GTIN or identification number lies outside [MinValue, MaxValue].
            // Values equal to Off are exempt from all of these checks. Null properties pass.
            if (!IsLuminaireInfoTypePropertyInRange(LuminaireColor) || !IsLuminaireInfoTypePropertyInRange(AdditionalLuminaireInfo) ||
                (OemIdentification != null && (OemIdentification.MinValue > OemIdentification.Value || OemIdentification.Value > OemIdentification.MaxValue)
                && OemIdentification.Value != OemIdentification.Off) || (OemGTIN != null && (OemGTIN.MinValue > OemGTIN.Value || OemGTIN.Value > OemGTIN.MaxValue)
                     && OemGTIN.Value != OemGTIN.Off) || !IsLuminaireInfoTypePropertyInRange(LuminaireWeekOfManufacture) ||
                !IsLuminaireInfoTypePropertyInRange(LuminaireYearOfManufacture) ||
                !IsLuminaireInfoTypePropertyInRange(LightDistributionType))
            {
                // Error takes precedence: the non-printable check below only runs when every range
                // and length check passes.
                customGrpLuminaireGeneralInfo.AlertStatus = AlertStatus.Error;
                customGrpLuminaireGeneralInfo.Tooltip = Resources.Properties.Resources.IDS_InvalidValueFromFile;
            }
            else if ((LuminaireColor != null && LuminaireColor.Value != null && ApplicationConstants.GetInvalidCharacters(LuminaireColor.Value).Contains("●")) ||
                (AdditionalLuminaireInfo != null && AdditionalLuminaireInfo.Value != null && ApplicationConstants.GetInvalidCharacters(AdditionalLuminaireInfo.Value).Contains("●")))
            {
                // The warning is set when ApplicationConstants.GetInvalidCharacters returns text
                // containing "●" for the color or additional info. Only these two strings are
                // checked.
                customGrpLuminaireGeneralInfo.AlertStatus = AlertStatus.Warning;
                customGrpLuminaireGeneralInfo.Tooltip = "Field contains non-printable characters";
            }
            else
            {
                // Clearing both fields matters because the instance is shared and may still hold a
                // previous error or warning.
                customGrpLuminaireGeneralInfo.AlertStatus = AlertStatus.None;
                customGrpLuminaireGeneralInfo.Tooltip = string.Empty;
            }
            return customGrpLuminaireGeneralInfo;
        }

        /// <summary>
        /// To Validate Feature Luminare Info Type 3 parameters used in 
        /// Parameter Group
        /// </summary>
        private CustomGroupBoxDM ValidateParameterGroup(ref CustomGroupBoxDM customGrpLuminaireParameterInfo)
        {
            //NominalInputPower, PowerAtMinimumDimLevel, NominalMinimumACMainsVoltage
            //,NominalMaximumACMainsVoltage, NominalLightOutput, ColorRenderingIndex,
            //CorrelatedColorTemperature are luminaire parameter available in Parameters Group

            if (!IsLuminaireInfoTypePropertyInRange(NominalInputPower) ||
                !IsLuminaireInfoTypePropertyInRange(PowerAtMinimumDimLevel) ||
                !IsLuminaireInfoTypePropertyInRange(NominalMinimumAcMainsVoltage) ||
                !IsLuminaireInfoTypePropertyInRange(NominalMaximumAcMainsVoltage) ||
                !IsLuminaireInfoTypePropertyInRange(NominalLightOutput) ||
                !IsLuminaireInfoTypePropertyInRange(ColorRenderingIndex) ||
                !IsLuminaireInfoTypePropertyInRange(CorrelatedColorTemp) ||
                !IsLuminaireInfoTypePropertyInRange(RatedMedianUsefulLifeofLuminaire) ||
                !IsLuminaireInfoTypePropertyInRange(InternalControlGearReferenceTemperature) ||
                !IsLuminaireInfoTypePropertyInRange(RatedMedianUsefulLightSourceStarts))
            {
                // The parameter group has only two states, error and none; unlike the general
                // group, it has no warning tier.
                customGrpLuminaireParameterInfo.AlertStatus = AlertStatus.Error;
                customGrpLuminaireParameterInfo.Tooltip = Resources.Properties.Resources.IDS_InvalidValueFromFile;
            }
            else
            {
                // Resets any earlier error on the shared instance once all ten values are valid
                // again.
                customGrpLuminaireParameterInfo.AlertStatus = AlertStatus.None;
                customGrpLuminaireParameterInfo.Tooltip = string.Empty;
            }
            return customGrpLuminaireParameterInfo;
        }

        /// <summary>
        /// To Validate string parameters
        /// </summary>
        /// <param name="propertyBaseString">Property impacted by specified parameter</param>
        /// <returns>Returns true if value of parameter is in range</returns>
        private bool IsLuminaireInfoTypePropertyInRange(PropertyBase<string> propertyBaseString)
        {
            // A value fails only if it is non-null, longer than Length and not Off. For example,
            // with Length 24, a 30-character value fails unless it equals Off. A null property or
            // null value passes.
            if (propertyBaseString != null && propertyBaseString.Value != null && propertyBaseString.Value.Length > propertyBaseString.Length && propertyBaseString.Value != propertyBaseString.Off)
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// To Validate integer parameters
        /// </summary>
        /// <param name="propertyBaseInt">Property impacted by specified parameter</param>
        /// <returns>Returns true if value of parameter is in range</returns>
        private bool IsLuminaireInfoTypePropertyInRange(PropertyBase<int> propertyBaseInt)
        {
            if (propertyBaseInt != null)
            {
                // Bounds are inclusive. For example, with MinValue 0 and MaxValue 100, a value of
                // 100 passes and 150 fails.
                if (propertyBaseInt.MinValue > propertyBaseInt.Value || propertyBaseInt.Value > propertyBaseInt.MaxValue)
                {
                    // An out-of-range value still passes if it equals Off, which lets Off lie
                    // outside the normal range.
                    if (propertyBaseInt.Value != propertyBaseInt.Off)
                        return false;
                }
            }
            return true;

        }
    }
}
