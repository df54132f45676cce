using System;
using Syrovio.Tuner4TRONIC.DataModel;

namespace Syrovio.Tuner4TRONIC.VM.FeaturesTabVM
{
    /// <summary>
    /// View model of the tab of the end of life indication.
    /// </summary>
    public class EndOfLifeVM : FeatureDataModelVM<FeatureEndOfLife>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="EndOfLifeVM"/> class.
        /// </summary>
        /// <param name="featureEndOfLife">the feature</param>
        /// <param name="guid">id of the ECG</param>
        public EndOfLifeVM(FeatureEndOfLife featureEndOfLife, Guid guid)
            : base(featureEndOfLife, guid)
        {
        }

        /// <summary>
        /// Gets the title of the feature.
        /// </summary>
        public override string Title
        {
            get { return Resources.Properties.Resources.IDS_EndOfLife; }
        }
    }
}
