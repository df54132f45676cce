using System;
using Syrovio.Tuner4TRONIC.DataModel;

namespace Syrovio.Tuner4TRONIC.VM.FeaturesTabVM
{
    /// <summary>
    /// View model of the tab of the corridor function of the touch dim / corridor function feature.
    /// </summary>
    public class CorridorFunctionalityVM : FeatureDataModelVM<FeatureTDCF>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CorridorFunctionalityVM"/> class.
        /// </summary>
        /// <param name="featureTDCF">the feature</param>
        /// <param name="guid">id of the ECG</param>
        public CorridorFunctionalityVM(FeatureTDCF featureTDCF, Guid guid)
            : base(featureTDCF, guid)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CorridorFunctionalityVM"/> class.
        /// </summary>
        /// <param name="featureTDCF">the feature</param>
        /// <param name="featureDaliSettings">the linked DaliSettings feature</param>
        /// <param name="guid">id of the ECG</param>
        public CorridorFunctionalityVM(FeatureTDCF featureTDCF, FeatureDaliSettings featureDaliSettings, Guid guid)
            : base(featureTDCF, guid)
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
            get { return Resources.Properties.Resources.IDS_CorridorFunctionality; }
        }
    }
}
