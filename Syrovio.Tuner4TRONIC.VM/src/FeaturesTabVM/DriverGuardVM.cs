using System;
using Syrovio.Tuner4TRONIC.DataModel;

namespace Syrovio.Tuner4TRONIC.VM.FeaturesTabVM
{
    /// <summary>
    /// View model of the tab of the driver guard.
    /// </summary>
    public class DriverGuardVM : FeatureDataModelVM<FeatureDriverGuard>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DriverGuardVM"/> class.
        /// </summary>
        /// <param name="featureDriverGuard">the feature</param>
        /// <param name="guid">id of the ECG</param>
        public DriverGuardVM(FeatureDriverGuard featureDriverGuard, Guid guid)
            : base(featureDriverGuard, guid)
        {
        }

        /// <summary>
        /// Gets the title of the feature.
        /// </summary>
        public override string Title
        {
            get { return Resources.Properties.Resources.IDS_DriverGuard; }
        }
    }
}
