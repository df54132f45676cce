using Syrovio.Tuner4TRONIC.Common.Helpers;

namespace Syrovio.Tuner4TRONIC.DataModel
{
    /// <summary>
    /// Feature holding a single programmable pulse-width value that can be reset to its default.
    /// </summary>
    public class FeaturePWMOut : FeatureBase
    {
        [Resetable(true)]
        [ProgrammableDLLParameter]
        public PropertyBase<int> PWMPulsWidth { get; set; }
    }
}
