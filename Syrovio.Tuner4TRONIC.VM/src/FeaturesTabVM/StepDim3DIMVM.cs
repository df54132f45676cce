using System;
using Syrovio.Tuner4TRONIC.DataModel;

namespace Syrovio.Tuner4TRONIC.VM.FeaturesTabVM
{
    /// <summary>
    /// View model of the tab of 3-level step dimming of the astro dim 3 DIM feature.
    /// </summary>
    public class StepDim3DIMVM : FeatureDataModelVM<FeatureAstroDim3Dim>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="StepDim3DIMVM"/> class.
        /// </summary>
        /// <param name="featureAstroDim3Dim">the feature</param>
        /// <param name="guid">id of the ECG</param>
        public StepDim3DIMVM(FeatureAstroDim3Dim featureAstroDim3Dim, Guid guid)
            : base(featureAstroDim3Dim, guid)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="StepDim3DIMVM"/> class.
        /// </summary>
        /// <param name="featureAstroDim3Dim">the feature</param>
        /// <param name="featureDimmingMode">the linked DimmingMode feature</param>
        /// <param name="featureOperatingCurrent">the linked OperatingCurrent feature</param>
        /// <param name="guid">id of the ECG</param>
        public StepDim3DIMVM(FeatureAstroDim3Dim featureAstroDim3Dim, FeatureDimmingMode featureDimmingMode, FeatureOperatingCurrent featureOperatingCurrent, Guid guid)
            : base(featureAstroDim3Dim, guid)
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
            get { return Resources.Properties.Resources.IDS_StepDIM3DIM; }
        }
    }
}
