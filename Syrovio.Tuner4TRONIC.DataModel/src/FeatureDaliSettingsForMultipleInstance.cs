/*
 * Merges the summaries of several DALI settings instances into one summary and adds a shared DALI
 * addressing group. ToSummary chooses between two paths. It shows only the first instance's
 * summary when there is a single instance or when multiple-channel mode is off for any instance.
 * It merges every instance's groups when all of them use multiple-channel mode. Both paths call
 * GetDaliShortAddressGroupToBeDisplayedInSummary, which reads only the first instance's
 * clear-address flag.
 */
namespace Syrovio.Tuner4TRONIC.DataModel
{
    using System.Collections.Generic;
    using System.Linq;
    using Syrovio.Tuner4TRONIC.Resources;
    using Syrovio.Tuner4TRONIC.Common.Helpers;
    using System.Windows.Media;
    using Resource = Syrovio.Tuner4TRONIC.Resources;
    public class FeatureDaliSettingsForMultipleInstance : FeatureBase
    {
        public FeatureDaliSettingsForMultipleInstance()
        {

        }
        /// <summary>
        /// Summary Display Order
        /// </summary>
        public override int FeatureOrder
        {
            get
            {
                return 20;
            }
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
        /// Instances whose summaries are combined; the first element supplies the base summary and
        /// the DALI clear-address flag.
        /// </summary>
        public List<FeatureDaliSettings> FeatureDaliSettingsValuesofAllInstance { get; set; }

        /// <summary>
        /// Summary
        /// </summary>
        /// <returns></returns>
        public override FeatureSummary ToSummary()
        {
            FeatureSummaryGroup _groupShortAddress = null;
            // A summary is produced only when every instance is shown in the UI; if any is hidden,
            // both branches are skipped and null is returned.
            if (this.FeatureDaliSettingsValuesofAllInstance != null && this.FeatureDaliSettingsValuesofAllInstance.All(x => x.IsFeatureDisplayedInUI))
            {
                // With one instance, or with multiple-channel mode off for at least one instance,
                // the first instance stands for all. For an empty list this test is false, because
                // All is true on no elements and Count is 0.
                if (this.FeatureDaliSettingsValuesofAllInstance.Count==1 ||!this.FeatureDaliSettingsValuesofAllInstance.All(x => x.IsMultipleChannelModeEnabledForSelectedOperatingMode))
                {
                    FeatureSummary _featureSummmary = this.FeatureDaliSettingsValuesofAllInstance[0].ToSummary();
                    _groupShortAddress = this.GetDaliShortAddressGroupToBeDisplayedInSummary();
                    if (_groupShortAddress != null)
                    {
                        _featureSummmary.Groups.Add(_groupShortAddress);
                    }
                    return _featureSummmary;
                }

            }
            // Reached when there are two or more instances that all use multiple-channel mode. An
            // empty or null list fails Count > 1 and returns null.
            if (this.FeatureDaliSettingsValuesofAllInstance != null && this.FeatureDaliSettingsValuesofAllInstance.Count > 1 && this.FeatureDaliSettingsValuesofAllInstance.All(x => x.IsFeatureDisplayedInUI))
            {
                FeatureSummary _featureSummmary = null;
                _groupShortAddress = this.GetDaliShortAddressGroupToBeDisplayedInSummary();
                foreach (FeatureDaliSettings _featureDaliSetting in this.FeatureDaliSettingsValuesofAllInstance)
                {
                    FeatureSummary _featureSummmaryTmp = _featureDaliSetting.ToSummary();
                    if (_featureSummmary != null)
                    {
                        // Later instances' groups are appended in list order to the first
                        // instance's summary, so three instances yield the first summary with the
                        // second's and third's groups after its own.
                        _featureSummmary.Groups.AddRange(_featureSummmaryTmp.Groups);
                    }
                    else
                    {
                        _featureSummmary = _featureSummmaryTmp;
                    }
                }
                // The addressing group is added once, after all merged groups, not once per
                // instance.
                if ((_featureSummmary != null) && (_groupShortAddress != null) && (_featureSummmary.Groups != null))
                {
                    _featureSummmary.Groups.Add(_groupShortAddress);
                }
                return _featureSummmary;
            }
            else
            {
                return null;
            }
        }

        private FeatureSummaryGroup GetDaliShortAddressGroupToBeDisplayedInSummary()
        {
            // Without a first instance or its clear-address property there is no addressing group,
            // and callers simply skip adding it.
            if (this.FeatureDaliSettingsValuesofAllInstance != null && this.FeatureDaliSettingsValuesofAllInstance.Count > 0
                && this.FeatureDaliSettingsValuesofAllInstance[0].DALIClearAddress != null)
            {
                FeatureSummaryGroup _group = new FeatureSummaryGroup(LanguageHandler.GetValue("IDS_DALIAddressing"));
                _group.Properties = new List<FeatureSummaryProperty>();
                string strValue = this.FeatureDaliSettingsValuesofAllInstance[0].DALIClearAddress.Value == true ? Resource.Properties.Resources.IDS_ClearDali : Resource.Properties.Resources.IDS_KeepDali;
                string tooltip = LanguageHandler.GetValue("IDS_DALIAddressing");
                // A true flag shows the clear text in black; a false flag shows the keep text in
                // red, so keeping existing addresses stands out.
                _group.Properties.Add(new FeatureSummaryProperty(this.PgmName, this.FeatureDaliSettingsValuesofAllInstance[0].DALIClearAddress.Value == false ? Brushes.Red : Brushes.Black, this.DisplayInSummary, tooltip, this.FeatureDaliSettingsValuesofAllInstance[0].DALIClearAddress.Value, true, strValue, strValue, this.FeatureDaliSettingsValuesofAllInstance[0].DALIClearAddress.PropertyPgmName));
                return _group;
            }
            return null;
        }
    }
}
