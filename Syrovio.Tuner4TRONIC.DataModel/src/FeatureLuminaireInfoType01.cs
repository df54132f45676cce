/*
 * Holds a luminaire's information values as PropertyBase entries and turns them into two outputs:
 * a localized summary for display and alert states for two UI group boxes. ToSummary builds four
 * groups. It reuses GetCommonLuminiareInforTypeParameters for the basic-info group and then
 * appends more entries to that same group. Each non-null property is shown either as an activity
 * label, when its value equals its Off marker, or as formatted text with a unit. GetGroupState
 * maps a property name to one of two shared group-box objects and re-runs that group's checks
 * first. Those group-box fields persist between calls, so each keeps its last result until it is
 * checked again.
 */
using Syrovio.Tuner4TRONIC.Common;
using Syrovio.Tuner4TRONIC.Common.Helpers;
using Syrovio.Tuner4TRONIC.Resources;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Syrovio.Tuner4TRONIC.DataModel
{
    /// <summary>
    /// The constructor assigns no property, so every PropertyBase slot below is null until set from
    /// outside. ToSummary leaves null slots out and the range helper treats them as valid, so a
    /// partly filled instance still yields a summary and a clean state.
    /// </summary>
    public class FeatureLuminaireInfoType01 : FeatureLuminareInfoTypeBase
    {
        #region Before model TUPL 5.76

        /// <summary>
        /// Shown as a plain number under the GTIN label. Its range check is written inline in
        /// ValidateLuminaireBasicInfoGroup because IsLuminareInfoTypePropertyInRange accepts only
        /// PropertyBase&lt;int&gt;, and this one holds an Int64.
        /// </summary>
        [Resetable(true)]
        public PropertyBase<Int64> OemGTIN { get; set; }

        /// <summary>
        /// Holds a UInt64, so, like the GTIN, it is range-checked inline rather than through the
        /// int-only range helper.
        /// </summary>
        [Resetable(true)]
        public PropertyBase<UInt64> OemIdentification { get; set; }

        /// <summary>
        /// Rendered with a " W" suffix in the summary and validated as part of the basic-info
        /// group.
        /// </summary>
        [Resetable(true)]
        public PropertyBase<Int32> NominalInputPower { get; set; }

        /// <summary>
        /// Rendered with a " V" suffix in the alert-criteria group and validated there through the
        /// range helper.
        /// </summary>
        [Resetable(true)]
        public PropertyBase<Int32> MinimumACMainsVoltage { get; set; }

        /// <summary>
        /// Same handling as the minimum voltage: " V" suffix, alert-criteria group, range helper.
        /// </summary>
        [Resetable(true)]
        public PropertyBase<Int32> MaximumACMainsVoltage { get; set; }

        /// <summary>
        /// Rendered with a " %" suffix in the alert-criteria group.
        /// </summary>
        [Resetable(true)]
        public PropertyBase<Int32> InputErrorNominal { get; set; }

        /// <summary>
        /// Also rendered with " %" and checked with the alert-criteria group.
        /// </summary>
        [Resetable(true)]
        public PropertyBase<Int32> InputErrorPhysicalMin { get; set; }

        /// <summary>
        /// The three dim levels are listed in the order 9, 8, 7, each with a " %" suffix and
        /// labeled as the first, second and third dim level.
        /// </summary>
        [Resetable(true)]
        public PropertyBase<Int32> DimAtPF9 { get; set; }

        [Resetable(true)]
        public PropertyBase<Int32> DimAtPF8 { get; set; }

        [Resetable(true)]
        public PropertyBase<Int32> DimAtPF7 { get; set; }

        /// <summary>
        /// Summarized as "Yes" only when the value is exactly 1; any other value that is not Off,
        /// such as 0 or 2, reads "No".
        /// </summary>
        [Resetable(true)]
        public PropertyBase<Int32> LuminaireConfiguration0 { get; set; }

        /// <summary>
        /// Summarized with the same Yes/No rule as configuration 0, under the LSI device label.
        /// </summary>
        [Resetable(true)]
        public PropertyBase<Int32> LuminaireConfiguration1 { get; set; }

        [Resetable(true)]
        public PropertyBase<Int32> LuminaireConfigurationReserved { get; set; }

        [Resetable(true)]
        public PropertyBase<Int32> AdditionalLuminaireConfig { get; set; }

        // Additional Information
        [Resetable(true)]
        public PropertyBase<Int32> LightOutput { get; set; }

        /// <summary>
        /// Shown with a " K" suffix, while LightOutput above is shown with " lm". Both are
        /// range-checked with the basic-info group.
        /// </summary>
        [Resetable(true)]
        public PropertyBase<Int32> ColorTemperature { get; set; }

        /// <summary>
        /// Shown as the bare number with no unit, and range-checked with the basic-info group.
        /// </summary>
        [Resetable(true)]
        public PropertyBase<Int32> DistributionType { get; set; }

        /// <summary>
        /// Free text. The basic-info check flags it as an error when it is longer than 22
        /// characters and not equal to Off. It is flagged as a warning when the invalid-character
        /// helper's result contains the ● marker.
        /// </summary>
        [Resetable(true)]
        public PropertyBase<string> AdditionalLuminaireInfo { get; set; }

        #endregion Before model TUPL 5.76

        [Resetable(true)]
        public PropertyBase<Int32> Optional { get; set; }

        /// <summary>
        /// Long-lived state for the basic-info group box. ValidateLuminaireBasicInfoGroup
        /// overwrites its AlertStatus and Tooltip in place, and the default branch of GetGroupState
        /// returns it exactly as last left.
        /// </summary>
        CustomGroupBoxDM customGrpLuminaireBasicInfo = new CustomGroupBoxDM();
        /// <summary>
        /// Long-lived state for the alert-criteria group box, changed only by
        /// ValidateAlertCriteriaGroup.
        /// </summary>
        CustomGroupBoxDM customGrpAlertCriteria = new CustomGroupBoxDM();

        /// <summary>
        /// Assigns nothing, so all property slots stay null here.
        /// </summary>
        public FeatureLuminaireInfoType01()
        {
        }

        /// <summary>
        /// Creates the summary, then its groups, then fills them property by property. The order of
        /// the Add calls below is the order in which entries appear in each group.
        /// </summary>
        public override FeatureSummary ToSummary()
        {
            // The summary title is localized, and the three flags come from the base feature and
            // control whether and where the feature is shown.
            FeatureSummary cluminaireInfoType01_FeatureSummary = new FeatureSummary(LanguageHandler.GetValue("IDS_LuminaireInfo"), DisplayInSummary, Programming, IsFeatureDisplayedInUI);
            // Shows ContentFormatVersion as "Type n" next to its default in the same form. For
            // example, a value of 1 and a default of 1 both read "Type 1".
            FeatureSummaryGroup contentFormatGroup = new FeatureSummaryGroup(LanguageHandler.GetValue("IDS_ContentFormatID"));
            contentFormatGroup.Properties = new List<FeatureSummaryProperty>();
            contentFormatGroup.Properties.Add(new FeatureSummaryProperty(PgmName, System.Windows.Media.Brushes.Black, DisplayInSummary,
                LanguageHandler.GetValue("IDS_ContentFormatID"), ContentFormatVersion.Value, ContentFormatVersion.DefaultValue, string.Format("{0}", "Type " + ContentFormatVersion.Value),
                string.Format("{0}", "Type " + ContentFormatVersion.DefaultValue), ""));

            // These two groups are created empty and added to the summary before they are filled.
            // The summary keeps references to them, so later Add calls still appear in it.
            FeatureSummaryGroup alertCriteriaGroup = new FeatureSummaryGroup(LanguageHandler.GetValue("IDS_AlertCriteria"));
            FeatureSummaryGroup luminaireConfigGroup = new FeatureSummaryGroup(LanguageHandler.GetValue("IDS_LuminaireConfig"));

            // The basic-info group comes back already holding the GTIN and identification entries.
            // The additional info, power, flux, colour temperature and distribution entries are
            // appended to it below, so they follow those two.
            FeatureSummaryGroup luminaireCommonGroup = GetCommonLuminiareInforTypeParameters();
            // Group order in the summary: content format, basic info, alert criteria, luminaire
            // configuration.
            cluminaireInfoType01_FeatureSummary.Groups.Add(contentFormatGroup);
            cluminaireInfoType01_FeatureSummary.Groups.Add(luminaireCommonGroup);
            cluminaireInfoType01_FeatureSummary.Groups.Add(alertCriteriaGroup);
            cluminaireInfoType01_FeatureSummary.Groups.Add(luminaireConfigGroup);

            // The lists are created here because every Add call below writes into them.
            alertCriteriaGroup.Properties = new List<FeatureSummaryProperty>();
            luminaireConfigGroup.Properties = new List<FeatureSummaryProperty>();

            // Each block below follows one pattern. A null property is left out. A value equal to
            // Off is shown with the "_Active" label and an activity text. Any other value is shown
            // with its own label and unit.
            if (AdditionalLuminaireInfo != null)
            {

                // Inside this branch Value already equals Off, so newValue is always the Not
                // Active text. Only currentValue varies: it reads Available when the default is
                // not Off. The Value-based text is passed before the DefaultValue-based text.
                if (AdditionalLuminaireInfo.Value == AdditionalLuminaireInfo.Off)
                {
                    string currentValue = AdditionalLuminaireInfo.DefaultValue == AdditionalLuminaireInfo.Off ? LanguageHandler.GetValue("IDS_Not_Active") : LanguageHandler.GetValue("IDS_Available");
                    string newValue = AdditionalLuminaireInfo.Value == AdditionalLuminaireInfo.Off ? LanguageHandler.GetValue("IDS_Not_Active") : LanguageHandler.GetValue("IDS_Available");
                    luminaireCommonGroup.Properties.Add(new FeatureSummaryProperty(PgmName, System.Windows.Media.Brushes.Black, DisplayInSummary,
                        LanguageHandler.GetValue("IDS_AdditionalLuminaireInfo_Active"), AdditionalLuminaireInfo.Value, AdditionalLuminaireInfo.DefaultValue, newValue, currentValue, ""));
                }
                else
                {
                    // The string is placed unchanged in both the raw slots and the text slots.
                    luminaireCommonGroup.Properties.Add(new FeatureSummaryProperty(PgmName, System.Windows.Media.Brushes.Black, DisplayInSummary,
                        LanguageHandler.GetValue("IDS_AdditionalLuminaireInfo"), AdditionalLuminaireInfo.Value, AdditionalLuminaireInfo.DefaultValue, AdditionalLuminaireInfo.Value, AdditionalLuminaireInfo.DefaultValue, ""));
                }
            }

            if (NominalInputPower != null)
            {
                if (NominalInputPower.Value == NominalInputPower.Off)
                {
                    string currentValue = NominalInputPower.DefaultValue == NominalInputPower.Off ? LanguageHandler.GetValue("IDS_Not_Active") : LanguageHandler.GetValue("IDS_Available");
                    string newValue = NominalInputPower.Value == NominalInputPower.Off ? LanguageHandler.GetValue("IDS_Not_Active") : LanguageHandler.GetValue("IDS_Available");
                    luminaireCommonGroup.Properties.Add(new FeatureSummaryProperty(PgmName, System.Windows.Media.Brushes.Black, DisplayInSummary,
                        LanguageHandler.GetValue("IDS_MaximumNominalInoutPower_Active"), NominalInputPower.Value, NominalInputPower.DefaultValue, newValue, currentValue, ""));
                }
                else
                {
                    // For example, a Value of 40 and a DefaultValue of 35 give the texts "40 W"
                    // and "35 W".
                    luminaireCommonGroup.Properties.Add(new FeatureSummaryProperty(PgmName, System.Windows.Media.Brushes.Black, DisplayInSummary,
                        LanguageHandler.GetValue("IDS_MaximumNominalInputPower"), NominalInputPower.Value, NominalInputPower.DefaultValue, string.Format("{0} W", NominalInputPower.Value), string.Format("{0} W", NominalInputPower.DefaultValue), ""));
                }
            }

            if (LightOutput != null)
            {
                if (LightOutput.Value == LightOutput.Off)
                {
                    string currentValue = LightOutput.DefaultValue == LightOutput.Off ? LanguageHandler.GetValue("IDS_Not_Active") : LanguageHandler.GetValue("IDS_Available");
                    string newValue = LightOutput.Value == LightOutput.Off ? LanguageHandler.GetValue("IDS_Not_Active") : LanguageHandler.GetValue("IDS_Available");
                    luminaireCommonGroup.Properties.Add(new FeatureSummaryProperty(PgmName, System.Windows.Media.Brushes.Black, DisplayInSummary,
                        LanguageHandler.GetValue("IDS_InitialLuminousFlux_Active"), LightOutput.Value, LightOutput.DefaultValue, newValue, currentValue, ""));
                }
                else
                {
                    // For example, 3000 becomes "3000 lm".
                    luminaireCommonGroup.Properties.Add(new FeatureSummaryProperty(PgmName, System.Windows.Media.Brushes.Black, DisplayInSummary,
                        LanguageHandler.GetValue("IDS_InitialLuminousFlux"), LightOutput.Value, LightOutput.DefaultValue, string.Format("{0} lm", LightOutput.Value), string.Format("{0} lm", LightOutput.DefaultValue), ""));
                }
            }

            if (ColorTemperature != null)
            {
                if (ColorTemperature.Value == ColorTemperature.Off)
                {
                    string currentValue = ColorTemperature.DefaultValue == ColorTemperature.Off ? LanguageHandler.GetValue("IDS_Not_Active") : LanguageHandler.GetValue("IDS_Available");
                    string newValue = ColorTemperature.Value == ColorTemperature.Off ? LanguageHandler.GetValue("IDS_Not_Active") : LanguageHandler.GetValue("IDS_Available");
                    luminaireCommonGroup.Properties.Add(new FeatureSummaryProperty(PgmName, System.Windows.Media.Brushes.Black, DisplayInSummary,
                        LanguageHandler.GetValue("IDS_CorrelatedColorTemp_Active"), ColorTemperature.Value, ColorTemperature.DefaultValue, newValue, currentValue, ""));
                }
                else
                {
                    // For example, 4000 becomes "4000 K".
                    luminaireCommonGroup.Properties.Add(new FeatureSummaryProperty(PgmName, System.Windows.Media.Brushes.Black, DisplayInSummary,
                        LanguageHandler.GetValue("IDS_CorrelatedColorTemperature"), ColorTemperature.Value, ColorTemperature.DefaultValue, string.Format("{0} K", ColorTemperature.Value), string.Format("{0} K", ColorTemperature.DefaultValue), ""));
                }
            }

            if (DistributionType != null)
            {
                if (DistributionType.Value == DistributionType.Off)
                {
                    string currentValue = DistributionType.DefaultValue == DistributionType.Off ? LanguageHandler.GetValue("IDS_Not_Active") : LanguageHandler.GetValue("IDS_Available");
                    string newValue = DistributionType.Value == DistributionType.Off ? LanguageHandler.GetValue("IDS_Not_Active") : LanguageHandler.GetValue("IDS_Available");
                    luminaireCommonGroup.Properties.Add(new FeatureSummaryProperty(PgmName, System.Windows.Media.Brushes.Black, DisplayInSummary,
                        LanguageHandler.GetValue("IDS_DistributionType_Active"), DistributionType.Value, DistributionType.DefaultValue, newValue, currentValue, ""));
                }
                else
                {
                    // The number is converted to text without a unit.
                    luminaireCommonGroup.Properties.Add(new FeatureSummaryProperty(PgmName, System.Windows.Media.Brushes.Black, DisplayInSummary,
                        LanguageHandler.GetValue("IDS_DistributionType"), DistributionType.Value, DistributionType.DefaultValue, string.Format("{0}", DistributionType.Value), string.Format("{0}", DistributionType.DefaultValue), ""));
                }
            }


            // From here on, the entries go into the alert-criteria group rather than the
            // basic-info group.
            if (InputErrorNominal != null)
            {

                if (InputErrorNominal.Value == InputErrorNominal.Off)
                {
                    string currentValue = InputErrorNominal.DefaultValue == InputErrorNominal.Off ? LanguageHandler.GetValue("IDS_Not_Active") : LanguageHandler.GetValue("IDS_Available");
                    string newValue = InputErrorNominal.Value == InputErrorNominal.Off ? LanguageHandler.GetValue("IDS_Not_Active") : LanguageHandler.GetValue("IDS_Available");
                    alertCriteriaGroup.Properties.Add(new FeatureSummaryProperty(PgmName, System.Windows.Media.Brushes.Black, DisplayInSummary,
                        LanguageHandler.GetValue("IDS_InputPowerError_Active"), InputErrorNominal.Value, InputErrorNominal.DefaultValue, newValue, currentValue, ""));
                }
                else
                {
                    // For example, a Value of 5 gives "5 %".
                    alertCriteriaGroup.Properties.Add(new FeatureSummaryProperty(PgmName, System.Windows.Media.Brushes.Black, DisplayInSummary,
                        LanguageHandler.GetValue("IDS_InputPowerErrorAtNominalInputPower"), InputErrorNominal.Value, InputErrorNominal.DefaultValue, string.Format("{0} %", InputErrorNominal.Value), string.Format("{0} %", InputErrorNominal.DefaultValue), ""));
                }
            }

            if (InputErrorPhysicalMin != null)
            {
                if (InputErrorPhysicalMin.Value == InputErrorPhysicalMin.Off)
                {
                    string currentValue = InputErrorPhysicalMin.DefaultValue == InputErrorPhysicalMin.Off ? LanguageHandler.GetValue("IDS_Not_Active") : LanguageHandler.GetValue("IDS_Available");
                    string newValue = InputErrorPhysicalMin.Value == InputErrorPhysicalMin.Off ? LanguageHandler.GetValue("IDS_Not_Active") : LanguageHandler.GetValue("IDS_Available");
                    alertCriteriaGroup.Properties.Add(new FeatureSummaryProperty(PgmName, System.Windows.Media.Brushes.Black, DisplayInSummary,
                        LanguageHandler.GetValue("IDS_InputPowerErrorPhysicalMin_Active"), InputErrorPhysicalMin.Value, InputErrorPhysicalMin.DefaultValue, newValue, currentValue, ""));
                }
                else
                {
                    alertCriteriaGroup.Properties.Add(new FeatureSummaryProperty(PgmName, System.Windows.Media.Brushes.Black, DisplayInSummary,
                        LanguageHandler.GetValue("IDS_InputPowerErrorAtPhysicalMinimumLevel"), InputErrorPhysicalMin.Value, InputErrorPhysicalMin.DefaultValue, string.Format("{0} %", InputErrorPhysicalMin.Value), string.Format("{0} %", InputErrorPhysicalMin.DefaultValue), ""));
                }
            }

            if (MinimumACMainsVoltage != null)
            {
                if (MinimumACMainsVoltage.Value == MinimumACMainsVoltage.Off)
                {
                    string currentValue = MinimumACMainsVoltage.DefaultValue == MinimumACMainsVoltage.Off ? LanguageHandler.GetValue("IDS_Not_Active") : LanguageHandler.GetValue("IDS_Available");
                    string newValue = MinimumACMainsVoltage.Value == MinimumACMainsVoltage.Off ? LanguageHandler.GetValue("IDS_Not_Active") : LanguageHandler.GetValue("IDS_Available");
                    alertCriteriaGroup.Properties.Add(new FeatureSummaryProperty(PgmName, System.Windows.Media.Brushes.Black, DisplayInSummary,
                        LanguageHandler.GetValue("IDS_MinInputAcVoltage_Active"), MinimumACMainsVoltage.Value, MinimumACMainsVoltage.DefaultValue, newValue, currentValue, ""));
                }
                else
                {
                    // For example, a Value of 198 gives "198 V" and a default of 220 gives "220
                    // V".
                    alertCriteriaGroup.Properties.Add(new FeatureSummaryProperty(PgmName, System.Windows.Media.Brushes.Black, DisplayInSummary,
                        LanguageHandler.GetValue("IDS_MinimumInputACVoltage"), MinimumACMainsVoltage.Value, MinimumACMainsVoltage.DefaultValue, string.Format("{0} V", MinimumACMainsVoltage.Value), string.Format("{0} V", MinimumACMainsVoltage.DefaultValue), ""));
                }
            }
            if (MaximumACMainsVoltage != null)
            {
                if (MaximumACMainsVoltage.Value == MaximumACMainsVoltage.Off)
                {
                    string currentValue = MaximumACMainsVoltage.DefaultValue == MaximumACMainsVoltage.Off ? LanguageHandler.GetValue("IDS_Not_Active") : LanguageHandler.GetValue("IDS_Available");
                    string newValue = MaximumACMainsVoltage.Value == MaximumACMainsVoltage.Off ? LanguageHandler.GetValue("IDS_Not_Active") : LanguageHandler.GetValue("IDS_Available");
                    alertCriteriaGroup.Properties.Add(new FeatureSummaryProperty(PgmName, System.Windows.Media.Brushes.Black, DisplayInSummary,
                        LanguageHandler.GetValue("IDS_MaxInputAcVoltage_Active"), MaximumACMainsVoltage.Value, MaximumACMainsVoltage.DefaultValue, newValue, currentValue, ""));
                }
                else
                {
                    // Listed after the minimum voltage, with the same " V" formatting.
                    alertCriteriaGroup.Properties.Add(new FeatureSummaryProperty(PgmName, System.Windows.Media.Brushes.Black, DisplayInSummary,
                        LanguageHandler.GetValue("IDS_MaximumInputACVoltage"), MaximumACMainsVoltage.Value, MaximumACMainsVoltage.DefaultValue, string.Format("{0} V", MaximumACMainsVoltage.Value), string.Format("{0} V", MaximumACMainsVoltage.DefaultValue), ""));
                }
            }

            // In the Off branch each dim level has its own "_Active" label. Otherwise the label is
            // taken from its position: first, second or third.
            if (DimAtPF9 != null)
            {
                if (DimAtPF9.Value == DimAtPF9.Off)
                {
                    string currentValue = DimAtPF9.DefaultValue == DimAtPF9.Off ? LanguageHandler.GetValue("IDS_Not_Active") : LanguageHandler.GetValue("IDS_Available");
                    string newValue = DimAtPF9.Value == DimAtPF9.Off ? LanguageHandler.GetValue("IDS_Not_Active") : LanguageHandler.GetValue("IDS_Available");
                    alertCriteriaGroup.Properties.Add(new FeatureSummaryProperty(PgmName, System.Windows.Media.Brushes.Black, DisplayInSummary,
                        LanguageHandler.GetValue("IDS_DimAtPf9_Active"), DimAtPF9.Value, DimAtPF9.DefaultValue, newValue, currentValue, ""));
                }
                else
                {
                    alertCriteriaGroup.Properties.Add(new FeatureSummaryProperty(PgmName, System.Windows.Media.Brushes.Black, DisplayInSummary,
                        LanguageHandler.GetValue("IDS_DALIDimLevelAtPFFirst"), DimAtPF9.Value, DimAtPF9.DefaultValue, string.Format("{0} %", DimAtPF9.Value), string.Format("{0} %", DimAtPF9.DefaultValue), ""));
                }
            }
            if (DimAtPF8 != null)
            {
                if (DimAtPF8.Value == DimAtPF8.Off)
                {
                    string currentValue = DimAtPF8.DefaultValue == DimAtPF8.Off ? LanguageHandler.GetValue("IDS_Not_Active") : LanguageHandler.GetValue("IDS_Available");
                    string newValue = DimAtPF8.Value == DimAtPF8.Off ? LanguageHandler.GetValue("IDS_Not_Active") : LanguageHandler.GetValue("IDS_Available");
                    alertCriteriaGroup.Properties.Add(new FeatureSummaryProperty(PgmName, System.Windows.Media.Brushes.Black, DisplayInSummary,
                        LanguageHandler.GetValue("IDS_DimAtPf8_Active"), DimAtPF8.Value, DimAtPF8.DefaultValue, newValue, currentValue, ""));
                }
                else
                {
                    alertCriteriaGroup.Properties.Add(new FeatureSummaryProperty(PgmName, System.Windows.Media.Brushes.Black, DisplayInSummary,
                        LanguageHandler.GetValue("IDS_DALIDimLevelAtPFSecond"), DimAtPF8.Value, DimAtPF8.DefaultValue, string.Format("{0} %", DimAtPF8.Value), string.Format("{0} %", DimAtPF8.DefaultValue), ""));
                }
            }
            if (DimAtPF7 != null)
            {
                if (DimAtPF7.Value == DimAtPF7.Off)
                {
                    string currentValue = DimAtPF7.DefaultValue == DimAtPF7.Off ? LanguageHandler.GetValue("IDS_Not_Active") : LanguageHandler.GetValue("IDS_Available");
                    string newValue = DimAtPF7.Value == DimAtPF7.Off ? LanguageHandler.GetValue("IDS_Not_Active") : LanguageHandler.GetValue("IDS_Available");
                    alertCriteriaGroup.Properties.Add(new FeatureSummaryProperty(PgmName, System.Windows.Media.Brushes.Black, DisplayInSummary,
                        LanguageHandler.GetValue("IDS_DimAtPf7_Active"), DimAtPF7.Value, DimAtPF7.DefaultValue, newValue, currentValue, ""));
                }
                else
                {
                    alertCriteriaGroup.Properties.Add(new FeatureSummaryProperty(PgmName, System.Windows.Media.Brushes.Black, DisplayInSummary,
                        LanguageHandler.GetValue("IDS_DALIDimLevelAtPFThird"), DimAtPF7.Value, DimAtPF7.DefaultValue, string.Format("{0} %", DimAtPF7.Value), string.Format("{0} %", DimAtPF7.DefaultValue), ""));
                }
            }

            // Configuration entries go into the configuration group. The non-Off branch turns the
            // integers into Yes/No before building the entry.
            if (LuminaireConfiguration0 != null)
            {
                if (LuminaireConfiguration0.Value == LuminaireConfiguration0.Off)
                {
                    string currentValue = LuminaireConfiguration0.DefaultValue == LuminaireConfiguration0.Off ? LanguageHandler.GetValue("IDS_Not_Active") : LanguageHandler.GetValue("IDS_Available");
                    string newValue = LuminaireConfiguration0.Value == LuminaireConfiguration0.Off ? LanguageHandler.GetValue("IDS_Not_Active") : LanguageHandler.GetValue("IDS_Available");
                    luminaireConfigGroup.Properties.Add(new FeatureSummaryProperty(PgmName, System.Windows.Media.Brushes.Black, DisplayInSummary,
                        LanguageHandler.GetValue("IDS_IndependentOccupancySensor_Active"), LuminaireConfiguration0.Value, LuminaireConfiguration0.DefaultValue, newValue, currentValue, ""));
                }
                else
                {
                    // Both the raw slots and the text slots receive the Yes/No strings, not the
                    // integers. For example, Value 1 and DefaultValue 0 give "Yes" as the new
                    // state and "No" as the current one.
                    var currentState = LuminaireConfiguration0.DefaultValue == 1 ? "Yes" : "No";
                    var newState = LuminaireConfiguration0.Value == 1 ? "Yes" : "No";

                    var oldValue = LuminaireConfiguration0.Value == 1 ? "Yes" : "No";
                    var defaultValue = LuminaireConfiguration0.DefaultValue == 1 ? "Yes" : "No";
                    luminaireConfigGroup.Properties.Add(new FeatureSummaryProperty(PgmName, System.Windows.Media.Brushes.Black, DisplayInSummary,
                        LanguageHandler.GetValue("IDS_IndependentOccupancySensorPresent"), oldValue, defaultValue, newState, currentState, ""));
                }
            }
            if (LuminaireConfiguration1 != null)
            {
                if (LuminaireConfiguration1.Value == LuminaireConfiguration1.Off)
                {
                    string currentValue = LuminaireConfiguration1.DefaultValue == LuminaireConfiguration1.Off ? LanguageHandler.GetValue("IDS_Not_Active") : LanguageHandler.GetValue("IDS_Available");
                    string newValue = LuminaireConfiguration1.Value == LuminaireConfiguration1.Off ? LanguageHandler.GetValue("IDS_Not_Active") : LanguageHandler.GetValue("IDS_Available");
                    luminaireConfigGroup.Properties.Add(new FeatureSummaryProperty(PgmName, System.Windows.Media.Brushes.Black, DisplayInSummary,
                        LanguageHandler.GetValue("IDS_LSIDevice_Active"), LuminaireConfiguration1.Value, LuminaireConfiguration1.DefaultValue, newValue, currentValue, ""));
                    // This is the last property added, so returning here yields the same summary
                    // as the final return.
                    return cluminaireInfoType01_FeatureSummary;
                }
                else
                {
                    // Uses the same Yes/No conversion as configuration 0: exactly 1 gives "Yes",
                    // anything else gives "No".
                    var currentState = LuminaireConfiguration1.DefaultValue == 1 ? "Yes" : "No";
                    var newState = LuminaireConfiguration1.Value == 1 ? "Yes" : "No";

                    var oldValue = LuminaireConfiguration1.Value == 1 ? "Yes" : "No";
                    var defaultValue = LuminaireConfiguration1.DefaultValue == 1 ? "Yes" : "No";
                    luminaireConfigGroup.Properties.Add(new FeatureSummaryProperty(PgmName, System.Windows.Media.Brushes.Black, DisplayInSummary,
                        LanguageHandler.GetValue("IDS_LSIDevicePresent"), oldValue, defaultValue, newState, currentState, ""));
                }
            }
            // Reached whenever configuration 1 is null or not Off.
            return cluminaireInfoType01_FeatureSummary;
        }

        /// <summary>
        /// A lazy iterator: nothing is validated until the caller enumerates the result, and each
        /// name is looked up as it is reached. Names that map to the same group return the same
        /// shared object.
        /// </summary>
        public override IEnumerable<CustomGroupBoxDM> GetGroupStateList(List<string> propertyList)
        {
            foreach (var property in propertyList)
            {
                yield return GetGroupState(property);
            }
        }

        /// <summary>
        /// Reads the member name from a lambda. For example, () =&gt; NominalInputPower yields
        /// "NominalInputPower". A body that is not a plain member access, such as a method call or
        /// a boxing conversion, leaves the name empty, which falls into the default case.
        /// </summary>
        public override CustomGroupBoxDM GetGroupState<T>(System.Linq.Expressions.Expression<Func<T>> action)
        {
            string propertyName = string.Empty;
            if (action.Body is System.Linq.Expressions.MemberExpression)
            {
                propertyName = (action.Body as System.Linq.Expressions.MemberExpression).Member.Name;
            }
            return GetGroupState(propertyName);

        }

        /// <summary>
        /// Matches the exact, case-sensitive name. Names in the first list re-validate and return
        /// the basic-info box, and names in the second list do the same for the alert-criteria box.
        /// Any other name, including an empty one, returns the basic-info box as last validated,
        /// without re-running its check.
        /// </summary>
        public CustomGroupBoxDM GetGroupState(string propertyName)
        {
            switch (propertyName)
            {

                case "GTIN":
                case "IdentificationNumber":
                case "AdditionalLuminaireInformation":
                case "NominalInputPower":
                case "CorrelatedColorTemperature":
                case "DistrubutionType":
                    // The field is passed by ref, so the validator writes into the field itself
                    // and returns that same instance.
                    return ValidateLuminaireBasicInfoGroup(ref customGrpLuminaireBasicInfo);
                case "InputPowerError":
                case "InputPowerAtPhysicalLevel":
                case "MinInputACVoltage":
                case "MaxInputACVoltage":
                case "DaliDimLevelAtPF7":
                case "DaliDimLevelAtPF8":
                case "DaliDimLevelAtPF9":
                    // Re-validates all seven alert properties together, whichever of these names
                    // triggered the call.
                    return ValidateAlertCriteriaGroup(ref customGrpAlertCriteria);
                default:
                    return customGrpLuminaireBasicInfo;
            }


        }

        /// <summary>
        /// Builds the basic-info group with the GTIN and identification entries, using the same
        /// Off/value pattern as ToSummary. The group is returned with its list already created, so
        /// ToSummary can append to it directly.
        /// </summary>
        protected FeatureSummaryGroup GetCommonLuminiareInforTypeParameters()
        {
            FeatureSummaryGroup luminaireCommonGroup = new FeatureSummaryGroup(LanguageHandler.GetValue("IDS_LuminaireBasicInfo"));
            luminaireCommonGroup.Properties = new List<FeatureSummaryProperty>();

            if (OemGTIN != null)
            {
                if (OemGTIN.Value == OemGTIN.Off)
                {
                    // Value equals Off in this branch, so only the default decides between Not
                    // Active and Available for the current text.
                    string currentValue = OemGTIN.DefaultValue == OemGTIN.Off ? LanguageHandler.GetValue("IDS_Not_Active") : LanguageHandler.GetValue("IDS_Available");
                    string newValue = OemGTIN.Value == OemGTIN.Off ? LanguageHandler.GetValue("IDS_Not_Active") : LanguageHandler.GetValue("IDS_Available");
                    luminaireCommonGroup.Properties.Add(new FeatureSummaryProperty(PgmName, System.Windows.Media.Brushes.Black, DisplayInSummary,
                        LanguageHandler.GetValue("IDS_GTIN_Active"), OemGTIN.Value, OemGTIN.DefaultValue, newValue, currentValue, ""));
                }
                else
                {
                    // The GTIN is converted to text without grouping or a unit.
                    luminaireCommonGroup.Properties.Add(new FeatureSummaryProperty(PgmName, System.Windows.Media.Brushes.Black, DisplayInSummary,
                        LanguageHandler.GetValue("IDS_GTIN"), OemGTIN.Value, OemGTIN.DefaultValue, string.Format("{0}", OemGTIN.Value), string.Format("{0}", OemGTIN.DefaultValue), ""));
                }
            }

            if (OemIdentification != null)
            {
                if (OemIdentification.Value == OemIdentification.Off)
                {
                    string currentValue = OemIdentification.DefaultValue == OemIdentification.Off ? LanguageHandler.GetValue("IDS_Not_Active") : LanguageHandler.GetValue("IDS_Available");
                    string newValue = OemIdentification.Value == OemIdentification.Off ? LanguageHandler.GetValue("IDS_Not_Active") : LanguageHandler.GetValue("IDS_Available");
                    luminaireCommonGroup.Properties.Add(new FeatureSummaryProperty(PgmName, System.Windows.Media.Brushes.Black, DisplayInSummary,
                        LanguageHandler.GetValue("IDS_IdentificationNumber_Active"), OemIdentification.Value, OemIdentification.DefaultValue, newValue, currentValue, ""));
                }
                else
                {
                    // The identification number is converted to text in the same plain form as the
                    // GTIN.
                    luminaireCommonGroup.Properties.Add(new FeatureSummaryProperty(PgmName, System.Windows.Media.Brushes.Black, DisplayInSummary,
                        LanguageHandler.GetValue("IDS_IdentificationNumber"), OemIdentification.Value, OemIdentification.DefaultValue, string.Format("{0}", OemIdentification.Value), string.Format("{0}", OemIdentification.DefaultValue), ""));
                }
            }
            return luminaireCommonGroup;
        }

        /// <summary>
        /// The parameter shadows the field of the same name and refers to it. The checks run in
        /// priority order: error, then warning, then cleared. A text longer than 22 characters that
        /// also contains non-printable characters therefore ends up as an Error.
        /// </summary>
        private CustomGroupBoxDM ValidateLuminaireBasicInfoGroup(ref CustomGroupBoxDM customGrpLuminaireBasicInfo)
        {
            // An error is raised if any of these holds: the text has 23 or more characters and is
            // not Off; the identification or GTIN lies outside its inclusive MinValue–MaxValue
            // range and is not Off; or one of the four int properties fails the range helper. &&
            // binds tighter than ||, so each null/range/Off triple is evaluated as one unit.
            if ((AdditionalLuminaireInfo != null && AdditionalLuminaireInfo.Value != null && AdditionalLuminaireInfo.Value.Length > 22 && AdditionalLuminaireInfo.Value != AdditionalLuminaireInfo.Off)
                || ((OemIdentification != null) && (OemIdentification.MinValue > OemIdentification.Value || OemIdentification.Value > OemIdentification.MaxValue) && (OemIdentification.Value != OemIdentification.Off)
                || (OemGTIN != null) && ((OemGTIN.MinValue > OemGTIN.Value || OemGTIN.Value > OemGTIN.MaxValue) && (OemGTIN.Value != OemGTIN.Off)
                ) || (!IsLuminareInfoTypePropertyInRange(NominalInputPower)) || !IsLuminareInfoTypePropertyInRange(ColorTemperature)
                   || !IsLuminareInfoTypePropertyInRange(DistributionType) || !IsLuminareInfoTypePropertyInRange(LightOutput)))
            {
                customGrpLuminaireBasicInfo.AlertStatus = AlertStatus.Error;
                // The tooltip text comes from the resource file, not from a localized
                // LanguageHandler key.
                customGrpLuminaireBasicInfo.Tooltip = Syrovio.Tuner4TRONIC.Resources.Properties.Resources.IDS_InvalidValueFromFile;

            }
            else if (AdditionalLuminaireInfo != null && AdditionalLuminaireInfo.Value != null && ApplicationConstants.GetInvalidAdditionalLuminaireInfo(AdditionalLuminaireInfo.Value).Contains("●"))
            {

                // Reached only when the error checks pass. It depends on the helper's result
                // containing the ● marker, and it sets a fixed English tooltip.
                customGrpLuminaireBasicInfo.AlertStatus = AlertStatus.Warning;
                customGrpLuminaireBasicInfo.Tooltip = "Field contains non-printable characters";
            }
            else
            {
                // Nothing was found, so both status and tooltip are cleared. Otherwise an earlier
                // Error or Warning would remain on the shared field.
                customGrpLuminaireBasicInfo.AlertStatus = AlertStatus.None;
                customGrpLuminaireBasicInfo.Tooltip = string.Empty;
            }
            return customGrpLuminaireBasicInfo;
        }

        /// <summary>
        /// Returns false only when all three hold: the property exists, its value lies outside the
        /// inclusive range, and it is not Off. For example, with MinValue 10 and MaxValue 50, a
        /// Value of 60 gives false unless Off is 60. A Value of 50 gives true, and a null property
        /// gives true.
        /// </summary>
        private bool IsLuminareInfoTypePropertyInRange(PropertyBase<int> propertyBase)
        {
            if (propertyBase != null)
            {
                if ((propertyBase.MinValue > propertyBase.Value || propertyBase.Value > propertyBase.MaxValue))
                {
                    if (propertyBase.Value != propertyBase.Off)
                        return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Sets Error as soon as one of the seven alert properties fails the range helper. ||
        /// short-circuits, so the remaining ones are not checked. Otherwise both status and tooltip
        /// are cleared.
        /// </summary>
        private CustomGroupBoxDM ValidateAlertCriteriaGroup(ref CustomGroupBoxDM customGrpAlertCriteria)
        {
            if (!IsLuminareInfoTypePropertyInRange(InputErrorNominal) || !IsLuminareInfoTypePropertyInRange(InputErrorPhysicalMin)
                   || !IsLuminareInfoTypePropertyInRange(MinimumACMainsVoltage) || !IsLuminareInfoTypePropertyInRange(MaximumACMainsVoltage)
                   || !IsLuminareInfoTypePropertyInRange(DimAtPF9) || !IsLuminareInfoTypePropertyInRange(DimAtPF8)
                   || !IsLuminareInfoTypePropertyInRange(DimAtPF7))
            {
                customGrpAlertCriteria.AlertStatus = AlertStatus.Error;
                // Uses the same resource tooltip as the basic-info error.
                customGrpAlertCriteria.Tooltip = Syrovio.Tuner4TRONIC.Resources.Properties.Resources.IDS_InvalidValueFromFile;
            }
            else
            {
                customGrpAlertCriteria.AlertStatus = AlertStatus.None;
                customGrpAlertCriteria.Tooltip = string.Empty;
            }

            // Returns the same object that was passed in by ref, now updated.
            return customGrpAlertCriteria;
        }
    }
}
