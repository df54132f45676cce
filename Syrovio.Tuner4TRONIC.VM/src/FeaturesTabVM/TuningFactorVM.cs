using System;
using Syrovio.Tuner4TRONIC.DataModel;

namespace Syrovio.Tuner4TRONIC.VM.FeaturesTabVM
{
    /// <summary>
    /// View model of the tab of the tuning factor.
    /// </summary>
    public class TuningFactorVM : FeatureDataModelVM<FeatureTuningFactor>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TuningFactorVM"/> class.
        /// </summary>
        /// <param name="featureTuningFactor">the feature</param>
        /// <param name="guid">id of the ECG</param>
        public TuningFactorVM(FeatureTuningFactor featureTuningFactor, Guid guid)
            : base(featureTuningFactor, guid)
        {
        }

        /// <summary>
        /// Gets the title of the feature.
        /// </summary>
        public override string Title
        {
            get { return Resources.Properties.Resources.IDS_TuningFactor; }
        }
    }
}
