using System;
using Syrovio.Tuner4TRONIC.DataModel;

namespace Syrovio.Tuner4TRONIC.VM.FeaturesTabVM
{
    /// <summary>
    /// View model of the tab of the auxiliary output.
    /// </summary>
    public class AuxiliaryOutputVM : FeatureDataModelVM<FeatureAuxiliaryOutput>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AuxiliaryOutputVM"/> class.
        /// </summary>
        /// <param name="featureAuxiliaryOutput">the feature</param>
        /// <param name="guid">id of the ECG</param>
        public AuxiliaryOutputVM(FeatureAuxiliaryOutput featureAuxiliaryOutput, Guid guid)
            : base(featureAuxiliaryOutput, guid)
        {
        }

        /// <summary>
        /// Gets the title of the feature.
        /// </summary>
        public override string Title
        {
            get { return Resources.Properties.Resources.IDS_AuxOutput; }
        }
    }
}
