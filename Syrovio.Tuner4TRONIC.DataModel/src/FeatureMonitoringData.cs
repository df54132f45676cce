/*
 * Plain holder pairing a string monitoring-content property with a ValuableData object, both
 * freely settable.
 */
using Newtonsoft.Json;
using Syrovio.Tuner4TRONIC.Common;
using Syrovio.Tuner4TRONIC.Common.Helpers;

namespace Syrovio.Tuner4TRONIC.DataModel
{
    public class FeatureMonitoringData
    {
        public PropertyBase<string> MonitoringDataContent { get; set; }

        public ValuableData MonitoringData { get; set; }
    }
}
