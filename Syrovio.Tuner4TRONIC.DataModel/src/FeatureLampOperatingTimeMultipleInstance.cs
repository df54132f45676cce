/*
 * Builds one product-summary entry for lamp operating time when a device carries several instances
 * of that feature. ToSummary either hands off to the first instance's own summary or merges the
 * groups of every instance's summary into one FeatureSummary.
 * FeatureLampOperatingTimeValuesofAllInstance must be assigned from outside before ToSummary can
 * return anything; while it is null, ToSummary returns null.
 */
using System.Collections.Generic;
using System.Linq;

namespace Syrovio.Tuner4TRONIC.DataModel
{
    public class FeatureLampOperatingTimeMultipleInstance : FeatureBase
    {
        #region Constructor
        public FeatureLampOperatingTimeMultipleInstance()
        {

        }
        #endregion

        #region Public Properties
        /// <summary>
        /// Gets a value for Feature's display order.
        /// </summary>   
        public override int FeatureOrder
        {
            get
            {
                return 9;
            }
        }

        /// <summary>
        /// Gets a value indicating whether feature has to be displayed in summary
        /// </summary>
        public override bool DisplayInSummary
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Feature lamp Operating time of all the instance.
        /// </summary>
        public List<FeatureLampOperatingTime> FeatureLampOperatingTimeValuesofAllInstance { get; set; }
        #endregion

        #region Public method

        /// <summary>
        /// Method to get the summary of all instances.
        /// </summary>
        /// <returns>Feature Summary</returns> 
        public override FeatureSummary ToSummary()
        {
            // With a non-empty list, the first instance stands for all when there is only one, or
            // when any instance reports multiple-channel mode off for the selected operating mode.
            // An empty list skips this, because All over no items is true.
            if (this.FeatureLampOperatingTimeValuesofAllInstance != null)
            {
                if (this.FeatureLampOperatingTimeValuesofAllInstance.Count == 1 ||
                                !this.FeatureLampOperatingTimeValuesofAllInstance.All(x => x.IsMultipleChannelModeEnabledForSelectedOperatingMode))
                {
                    return this.FeatureLampOperatingTimeValuesofAllInstance[0].ToSummary();
                }
            }

            // Reached only when every instance has multiple-channel mode on, or when the list is
            // null or empty.
            if (this.FeatureLampOperatingTimeValuesofAllInstance != null && this.FeatureLampOperatingTimeValuesofAllInstance.Count > 1)
            {
                FeatureSummary rboLampOperatingTimeSummaryPrevious = null;
                foreach (FeatureLampOperatingTime item in this.FeatureLampOperatingTimeValuesofAllInstance)
                {
                    var rboLampOperatingTimeSummaryApplyLatest = item.ToSummary();

                    if (rboLampOperatingTimeSummaryPrevious == null)
                    {
                        rboLampOperatingTimeSummaryPrevious = rboLampOperatingTimeSummaryApplyLatest;
                    }
                    else
                    {
                        // Later groups are appended onto the first instance's summary object,
                        // which is returned. With three instances it holds the groups of all
                        // three, in list order.
                        rboLampOperatingTimeSummaryPrevious.Groups.AddRange(rboLampOperatingTimeSummaryApplyLatest.Groups);
                    }
                }

                return rboLampOperatingTimeSummaryPrevious;
            }

            // A null or empty list ends here with no summary.
            return null;
        }
        #endregion

    }
}
