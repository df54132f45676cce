using System;
using Syrovio.Tuner4TRONIC.DataModel;

namespace Syrovio.Tuner4TRONIC.VM.FeaturesTabVM
{
    /// <summary>
    /// View model of the tab of the lamp and energy saving settings.
    /// </summary>
    public class LampAndEnergySavingVM : FeatureDataModelVM<FeatureLampAndEnergySaving>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="LampAndEnergySavingVM"/> class.
        /// </summary>
        /// <param name="featureLampAndEnergySaving">the feature</param>
        /// <param name="guid">id of the ECG</param>
        public LampAndEnergySavingVM(FeatureLampAndEnergySaving featureLampAndEnergySaving, Guid guid)
            : base(featureLampAndEnergySaving, guid)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="LampAndEnergySavingVM"/> class.
        /// </summary>
        /// <param name="featureLampAndEnergySaving">the feature</param>
        /// <param name="featureDaliSettings">the linked DaliSettings feature</param>
        /// <param name="guid">id of the ECG</param>
        public LampAndEnergySavingVM(FeatureLampAndEnergySaving featureLampAndEnergySaving, FeatureDaliSettings featureDaliSettings, Guid guid)
            : base(featureLampAndEnergySaving, guid)
        {
            this.FeatureDaliSettings = featureDaliSettings;
        }

        /// <summary>
        /// Gets the linked DaliSettings feature, null when the ECG lacks it.
        /// </summary>
        public FeatureDaliSettings FeatureDaliSettings { get; private set; }

        /// <summary>
        /// Gets the title of the feature.
        /// </summary>
        public override string Title
        {
            get { return Resources.Properties.Resources.IDS_EnergySaving; }
        }
    }
}
