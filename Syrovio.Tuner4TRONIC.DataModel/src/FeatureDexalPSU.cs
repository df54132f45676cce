/*
 * Builds the summary entry for the power supply unit setting, with one settings group that holds a
 * single Active row. The row shows both the current and the default value as text.
 */
namespace Syrovio.Tuner4TRONIC.DataModel
{
    using System;
    using System.Collections.Generic;
    using Syrovio.Tuner4TRONIC.Resources;
    using Syrovio.Tuner4TRONIC.Common.Helpers;

    public class FeatureDexalPSU : FeatureBase
    {
        public FeatureDexalPSU()
        {
        }

        /// <summary>
        /// Display Summary
        /// </summary>
        public override bool DisplayInSummary
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Summary Display Order
        /// </summary>
        public override int FeatureOrder
        {
            get
            {
                return 24;
            }
        }

        /// <summary>
        /// Dexal Power supply unit
        /// </summary>
        [Resetable(true)]
        [ProgrammableDLLParameter]
        public PropertyBase<int> DexalPowerSupplyUnit { get; set; }

        public override FeatureSummary ToSummary()
        {
            // Each call builds a new summary and group, so repeated calls never share lists.
            FeatureSummary summary = new FeatureSummary(LanguageHandler.GetValue("IDS_DexalPSU"), this.DisplayInSummary, this.Programming, this.IsFeatureDisplayedInUI);
            FeatureSummaryGroup featureSummaryGroup = new FeatureSummaryGroup(LanguageHandler.GetValue("IDS_DexalPowerSupplyUnit"));

            if (summary != null)
            {
                summary.Groups = new List<FeatureSummaryGroup>();
                summary.Groups.Add(featureSummaryGroup);
            }

            if (featureSummaryGroup != null)
            {
                featureSummaryGroup.Properties = new List<FeatureSummaryProperty>();

                // When the property is missing, the group is still returned but has no rows.
                if (this.DexalPowerSupplyUnit != null)
                {
                    // Only 0 maps to "No"; any other value, for example 1 or 2, shows as "Yes".
                    // The same rule is applied to the default value and the current value.
                    String defaultValue = this.DexalPowerSupplyUnit.DefaultValue == 0 ? "No" : "Yes";
                    String changedValue = this.DexalPowerSupplyUnit.Value == 0 ? "No" : "Yes";
                    featureSummaryGroup.Properties.Add(new FeatureSummaryProperty(this.PgmName, System.Windows.Media.Brushes.Black, this.DisplayInSummary, LanguageHandler.GetValue("IDS_Active"), this.DexalPowerSupplyUnit.Value, this.DexalPowerSupplyUnit.DefaultValue, changedValue, defaultValue, string.Empty));
                }
            }
            return summary;
        }
    }
}
