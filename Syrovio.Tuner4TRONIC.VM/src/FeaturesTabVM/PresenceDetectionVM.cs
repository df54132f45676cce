using System;
using Syrovio.Tuner4TRONIC.DataModel;

namespace Syrovio.Tuner4TRONIC.VM.FeaturesTabVM
{
    /// <summary>
    /// View model of the tab of presence detection.
    /// </summary>
    public class PresenceDetectionVM : FeatureDataModelVM<FeaturePresenceDetection>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PresenceDetectionVM"/> class.
        /// </summary>
        /// <param name="featurePresenceDetection">the feature</param>
        /// <param name="guid">id of the ECG</param>
        public PresenceDetectionVM(FeaturePresenceDetection featurePresenceDetection, Guid guid)
            : base(featurePresenceDetection, guid)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PresenceDetectionVM"/> class.
        /// </summary>
        /// <param name="featurePresenceDetection">the feature</param>
        /// <param name="featureDimmingMode">the linked DimmingMode feature</param>
        /// <param name="featureOperatingCurrent">the linked OperatingCurrent feature</param>
        /// <param name="guid">id of the ECG</param>
        public PresenceDetectionVM(FeaturePresenceDetection featurePresenceDetection, FeatureDimmingMode featureDimmingMode, FeatureOperatingCurrent featureOperatingCurrent, Guid guid)
            : base(featurePresenceDetection, guid)
        {
            this.FeatureDimmingMode = featureDimmingMode;
            this.FeatureOperatingCurrent = featureOperatingCurrent;
        }

        /// <summary>
        /// Gets the linked DimmingMode feature, null when the ECG lacks it.
        /// </summary>
        public FeatureDimmingMode FeatureDimmingMode { get; private set; }

        /// <summary>
        /// Gets the linked OperatingCurrent feature, null when the ECG lacks it.
        /// </summary>
        public FeatureOperatingCurrent FeatureOperatingCurrent { get; private set; }

        /// <summary>
        /// Gets the title of the feature.
        /// </summary>
        public override string Title
        {
            get { return Resources.Properties.Resources.IDS_PresenceDetection; }
        }
    }
}
