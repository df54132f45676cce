using System;
using Syrovio.Tuner4TRONIC.DataModel;

namespace Syrovio.Tuner4TRONIC.VM.FeaturesTabVM
{
    /// <summary>
    /// View model of the tab of dim to warm.
    /// </summary>
    public class DimToWarmVM : FeatureDataModelVM<FeatureDimtoWarm>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DimToWarmVM"/> class.
        /// </summary>
        /// <param name="featureDimtoWarm">the feature</param>
        /// <param name="guid">id of the ECG</param>
        public DimToWarmVM(FeatureDimtoWarm featureDimtoWarm, Guid guid)
            : base(featureDimtoWarm, guid)
        {
        }

        /// <summary>
        /// Gets the title of the feature.
        /// </summary>
        public override string Title
        {
            get { return Resources.Properties.Resources.IDS_DimtoWarm; }
        }
    }
}
