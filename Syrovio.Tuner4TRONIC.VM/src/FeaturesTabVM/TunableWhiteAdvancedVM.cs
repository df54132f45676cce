using System;
using Syrovio.Tuner4TRONIC.DataModel;

namespace Syrovio.Tuner4TRONIC.VM.FeaturesTabVM
{
    /// <summary>
    /// View model of the tab of the advanced tunable white LED module settings.
    /// </summary>
    public class TunableWhiteAdvancedVM : FeatureDataModelVM<FeatureTunableWhiteAdvanced>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TunableWhiteAdvancedVM"/> class.
        /// </summary>
        /// <param name="featureTunableWhiteAdvanced">the feature</param>
        /// <param name="guid">id of the ECG</param>
        public TunableWhiteAdvancedVM(FeatureTunableWhiteAdvanced featureTunableWhiteAdvanced, Guid guid)
            : base(featureTunableWhiteAdvanced, guid)
        {
        }

        /// <summary>
        /// Gets the title of the feature.
        /// </summary>
        public override string Title
        {
            get { return Resources.Properties.Resources.IDS_TunableWhiteAdvanced; }
        }
    }
}
