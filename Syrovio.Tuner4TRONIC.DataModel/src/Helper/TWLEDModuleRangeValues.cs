/*
 * Generic pair holding a Min and a Max of caller-chosen types, with no check that Min is below
 * Max.
 */
namespace Syrovio.Tuner4TRONIC.DataModel.Helper
{
    public class TWLEDModuleRangeValues<TMinValue, TMaxValue>
    {
        public TWLEDModuleRangeValues()
        {
        }

        public TWLEDModuleRangeValues(TMinValue minValue, TMaxValue maxValue)
        {
            this.Min = minValue;
            this.Max = maxValue;
        }

        public TMinValue Min { get; set; }

        public TMaxValue Max { get; set; }
    }
}
