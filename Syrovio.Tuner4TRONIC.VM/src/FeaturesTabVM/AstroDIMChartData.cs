using Syrovio.Tuner4TRONIC.Common;

namespace Syrovio.Tuner4TRONIC.VM.FeaturesTabVM
{
    /// <summary>
    /// One point of the astro dim charts: time on the X axis, output level (or time of day) on the
    /// Y axis.
    /// </summary>
    public class AstroDIMChartData : T4TChartData
    {
    }
}
