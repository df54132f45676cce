using System;
using Syrovio.Tuner4TRONIC.DataModel;

namespace Syrovio.Tuner4TRONIC.VM.FeaturesTabVM
{
    /// <summary>
    /// View model of the tab of the constant lumen output of all channels.
    /// </summary>
    public class ConstantLumenMasterVM : FeatureDataModelVM<FeatureConstantLumenMultipleInstance>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ConstantLumenMasterVM"/> class.
        /// </summary>
        /// <param name="featureConstantLumenMultipleInstance">the feature</param>
        /// <param name="guid">id of the ECG</param>
        public ConstantLumenMasterVM(FeatureConstantLumenMultipleInstance featureConstantLumenMultipleInstance, Guid guid)
            : base(featureConstantLumenMultipleInstance, guid)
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
