using System;
using Syrovio.Tuner4TRONIC.DataModel;

namespace Syrovio.Tuner4TRONIC.VM.FeaturesTabVM
{
    /// <summary>
    /// View model of the tab of mains dimming.
    /// </summary>
    public class MainsDIMVM : FeatureDataModelVM<FeatureMainsDIM>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MainsDIMVM"/> class.
        /// </summary>
        /// <param name="featureMainsDIM">the feature</param>
        /// <param name="guid">id of the ECG</param>
        public MainsDIMVM(FeatureMainsDIM featureMainsDIM, Guid guid)
            : base(featureMainsDIM, guid)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MainsDIMVM"/> class.
        /// </summary>
        /// <param name="featureMainsDIM">the feature</param>
        /// <param name="featureDimmingMode">the linked DimmingMode feature</param>
        /// <param name="guid">id of the ECG</param>
        public MainsDIMVM(FeatureMainsDIM featureMainsDIM, FeatureDimmingMode featureDimmingMode, Guid guid)
            : base(featureMainsDIM, guid)
        {
            this.FeatureDimmingMode = featureDimmingMode;
        }

        /// <summary>
        /// Gets the linked DimmingMode feature, null when the ECG lacks it.
        /// </summary>
        public FeatureDimmingMode FeatureDimmingMode { get; private set; }

        /// <summary>
        /// Gets the title of the feature.
        /// </summary>
        public override string Title
        {
            get { return Resources.Properties.Resources.IDS_MainsDIM; }
        }
    }
}
