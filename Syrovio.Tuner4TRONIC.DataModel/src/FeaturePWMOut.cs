using Syrovio.Tuner4TRONIC.Common.Helpers;

namespace Syrovio.Tuner4TRONIC.DataModel
{
    /// <summary>
    /// Feature holding a single programmable pulse-width value that can be reset to its default.
    /// </summary>
    public class FeaturePWMOut : FeatureBase
    {
        /// <summary>
        /// Gets the place of the feature among the features (the free place between TDCF and DALI settings).
        /// </summary>
        public override int FeatureOrder
        {
            get { return 19; }
        }

        [Resetable(true)]
        [ProgrammableDLLParameter]
        public PropertyBase<int> PWMPulsWidth { get; set; }
    }
}
