using System;
using Syrovio.Tuner4TRONIC.DataModel;

namespace Syrovio.Tuner4TRONIC.VM.FeaturesTabVM
{
    /// <summary>
    /// View model of the tab of the thermal protection of the LED module.
    /// </summary>
    public class ThermalProtectionVM : FeatureDataModelVM<FeatureThermalProtection>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ThermalProtectionVM"/> class.
        /// </summary>
        /// <param name="featureThermalProtection">the feature</param>
        /// <param name="guid">id of the ECG</param>
        public ThermalProtectionVM(FeatureThermalProtection featureThermalProtection, Guid guid)
            : base(featureThermalProtection, guid)
        {
        }

        /// <summary>
        /// Gets the title of the feature.
        /// </summary>
        public override string Title
        {
            get { return Resources.Properties.Resources.IDS_ThermalProtection; }
        }
    }
}
