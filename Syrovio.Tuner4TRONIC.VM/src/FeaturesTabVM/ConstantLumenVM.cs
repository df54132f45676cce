using System;
using Syrovio.Tuner4TRONIC.DataModel;

namespace Syrovio.Tuner4TRONIC.VM.FeaturesTabVM
{
    /// <summary>
    /// View model of the tab of the constant lumen output over the operating time.
    /// </summary>
    public class ConstantLumenVM : FeatureDataModelVM<FeatureConstantLumen>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ConstantLumenVM"/> class.
        /// </summary>
        /// <param name="featureConstantLumen">the feature</param>
        /// <param name="guid">id of the ECG</param>
        public ConstantLumenVM(FeatureConstantLumen featureConstantLumen, Guid guid)
            : base(featureConstantLumen, guid)
        {
        }

        /// <summary>
        /// Gets the title of the feature.
        /// </summary>
        public override string Title
        {
            get { return Resources.Properties.Resources.IDS_ConstantLumen; }
        }
    }
}
