using System;
using Syrovio.Tuner4TRONIC.DataModel;

namespace Syrovio.Tuner4TRONIC.VM.FeaturesTabVM
{
    /// <summary>
    /// View model of the tab of 4-level step dimming.
    /// </summary>
    public class StepDim4DimVM : FeatureDataModelVM<FeatureStepDim4Dim>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="StepDim4DimVM"/> class.
        /// </summary>
        /// <param name="featureStepDim4Dim">the feature</param>
        /// <param name="guid">id of the ECG</param>
        public StepDim4DimVM(FeatureStepDim4Dim featureStepDim4Dim, Guid guid)
            : base(featureStepDim4Dim, guid)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="StepDim4DimVM"/> class.
        /// </summary>
        /// <param name="featureStepDim4Dim">the feature</param>
        /// <param name="featureDimmingMode">the linked DimmingMode feature</param>
        /// <param name="featureOperatingCurrent">the linked OperatingCurrent feature</param>
        /// <param name="guid">id of the ECG</param>
        public StepDim4DimVM(FeatureStepDim4Dim featureStepDim4Dim, FeatureDimmingMode featureDimmingMode, FeatureOperatingCurrent featureOperatingCurrent, Guid guid)
            : base(featureStepDim4Dim, guid)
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
            get { return Resources.Properties.Resources.IDS_StepDIM4DIM; }
        }
    }
}
