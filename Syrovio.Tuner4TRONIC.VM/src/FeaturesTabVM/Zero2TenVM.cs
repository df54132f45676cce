using System;
using Syrovio.Tuner4TRONIC.DataModel;

namespace Syrovio.Tuner4TRONIC.VM.FeaturesTabVM
{
    /// <summary>
    /// View model of the tab of 0-10 V dimming.
    /// </summary>
    public class Zero2TenVM : FeatureDataModelVM<FeatureZero2Ten>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Zero2TenVM"/> class.
        /// </summary>
        /// <param name="featureZero2Ten">the feature</param>
        /// <param name="guid">id of the ECG</param>
        public Zero2TenVM(FeatureZero2Ten featureZero2Ten, Guid guid)
            : base(featureZero2Ten, guid)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Zero2TenVM"/> class.
        /// </summary>
        /// <param name="featureZero2Ten">the feature</param>
        /// <param name="featureDimmingMode">the linked DimmingMode feature</param>
        /// <param name="guid">id of the ECG</param>
        public Zero2TenVM(FeatureZero2Ten featureZero2Ten, FeatureDimmingMode featureDimmingMode, Guid guid)
            : base(featureZero2Ten, guid)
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
            get { return Resources.Properties.Resources.IDS_Zero2Ten; }
        }
    }
}
