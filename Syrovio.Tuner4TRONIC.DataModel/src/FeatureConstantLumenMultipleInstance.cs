using System.Collections.Generic;
using System.Linq;

namespace Syrovio.Tuner4TRONIC.DataModel
{
    /// <summary>
    /// Merges constant-light-output summaries across several channel instances into one summary.
    /// </summary>
    public class FeatureConstantLumenMultipleInstance : FeatureBase
    {
        #region Public Properties

        /// <summary>
        /// Gets the feature order in UI display.
        /// </summary>
        /// <value>
        /// The feature order.
        /// </value>
        public override int FeatureOrder
        {
            get
            {
                return 8;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the test1 data fields have to be 
        /// displayed in the overview. True..Display, False..Dont Display
        /// </summary>
        /// <value>
        ///   <c>true</c> if [display in summary]; otherwise, <c>false</c>.
        /// </value>
        public override bool DisplayInSummary
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Gets or sets the feature constant lumen values of all instance.
        /// </summary>
        /// <value>
        /// The feature constant lumen values of all instance.
        /// </value>
        public List<FeatureConstantLumen> FeatureConstantLumenValuesofAllInstance { get; set; }

        #endregion Properties
        #region Public methods

        /// <summary>
        /// Generates FeatureSummary model
        /// </summary>
        /// <returns>
        /// FeatureSummary
        /// </returns>
        public override FeatureSummary ToSummary()
        {
            //TTC-941 : Hide Multiple Channel Mode in Summary if Not Enabled
            //TTC-963 : Display Multiple Channel Mode summary only when it is enabled for all instances.
            

            if (FeatureConstantLumenValuesofAllInstance != null)
            {
                // With one instance, or when any instance has multiple channel mode off, only the
                // first instance's summary is shown. An empty list throws here at index 0.
                if (FeatureConstantLumenValuesofAllInstance.Count == 1 || !FeatureConstantLumenValuesofAllInstance.All(x => x.IsMultipleChannelModeEnabledForSelectedOperatingMode))
                {
                    return FeatureConstantLumenValuesofAllInstance[0].ToSummary();
                }
            }
            
            if (FeatureConstantLumenValuesofAllInstance != null && FeatureConstantLumenValuesofAllInstance.Count > 1)
            {
                FeatureSummary ConstantLumenFeatureSummarys = null;

                foreach (FeatureConstantLumen constantLumenModel in FeatureConstantLumenValuesofAllInstance)
                {
                    FeatureSummary constantLuminoFeaturesummary = constantLumenModel.ToSummary();

                    if (ConstantLumenFeatureSummarys == null)
                    {
                        // The first instance's summary object itself becomes the result, so the
                        // groups of the other instances are appended into that instance's own
                        // Groups list.
                        ConstantLumenFeatureSummarys = constantLuminoFeaturesummary;
                    }
                    else
                    {
                        ConstantLumenFeatureSummarys.Groups.AddRange(constantLuminoFeaturesummary.Groups);
                    }

                }

                return ConstantLumenFeatureSummarys;
            }

            // Null is returned only when the list itself is null.
            return null;
        }
        #endregion Methods
    }
}
