using System;
using Syrovio.Tuner4TRONIC.DataModel;

namespace Syrovio.Tuner4TRONIC.VM.FeaturesTabVM
{
    /// <summary>
    /// View model of the tab of the operating (dimming) mode.
    /// </summary>
    public class OperatingModeVM : FeatureDataModelVM<FeatureDimmingMode>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="OperatingModeVM"/> class.
        /// </summary>
        /// <param name="featuresCollection">all features of the ECG, null when not known</param>
        /// <param name="featureDimmingMode">the feature</param>
        /// <param name="guid">id of the ECG</param>
        public OperatingModeVM(FeaturesCollection featuresCollection, FeatureDimmingMode featureDimmingMode, Guid guid)
            : base(featureDimmingMode, guid)
        {
            this.FeaturesCollection = featuresCollection;
        }

        /// <summary>
        /// Gets all features of the ECG, null when not known.
        /// </summary>
        public FeaturesCollection FeaturesCollection { get; private set; }

        /// <summary>
        /// Gets the title of the feature.
        /// </summary>
        public override string Title
        {
            get { return Resources.Properties.Resources.IDS_OperatingMode; }
        }
    }
}
