/*
 * Builds a fixed table of allowed minimum and maximum values for LED module parameters, keyed by
 * parameter name, for two channels, CH1 and CH2. The constructor fills the table by calling
 * GetLEDModuleDataRangeValues, so every instance starts with the same 61 entries in the same
 * order, whether made with new or taken from Instance. Instance creates one shared object on its
 * first read and returns that same object afterwards. Each entry pairs a string key with a
 * TWLEDModuleRangeValues whose Min and Max are boxed as object, so readers must convert them
 * before comparing numbers.
 */
namespace Syrovio.Tuner4TRONIC.DataModel.Helper
{
    using System.Collections.Generic;

    /// <summary>
    /// Holds no state besides ListOfValues, and the table is rebuilt from the literals below on
    /// every construction.
    /// </summary>
    public class TWLEDModuleParameterRange
    {
        /// <summary>
        /// Cached object behind Instance; it stays null until Instance is first read, and nothing
        /// in this class resets it.
        /// </summary>
        private static TWLEDModuleParameterRange instance;

        /// <summary>
        /// The constructor is public, so a caller can bypass Instance and get a separate object
        /// with its own list; changes to that list do not reach the shared one.
        /// </summary>
        public TWLEDModuleParameterRange()
        {
            this.GetLEDModuleDataRangeValues();
        }

        /// <summary>
        /// On the first read this constructs the object and stores it in instance, and later reads
        /// return the stored one. Edits made to ListOfValues through Instance are therefore seen by
        /// every later reader of Instance.
        /// </summary>
        public static TWLEDModuleParameterRange Instance
        {
            get
            {
                // This null check is the only guard, and once instance is set it is never replaced
                // here.
                if (instance == null)
                {
                    instance = new TWLEDModuleParameterRange();
                }

                return instance;
            }
        }

        /// <summary>
        /// As a List rather than a dictionary, it keeps insertion order, and a lookup by name has
        /// to scan it. Add does not reject a repeated key, so a duplicate would sit alongside the
        /// first entry. The public setter lets callers replace the whole table, null included.
        /// </summary>
        public List<KeyValuePair<string, TWLEDModuleRangeValues<object, object>>> ListOfValues { get; set; }

        /// <summary>
        /// Returns nothing: it replaces ListOfValues with a new list, so calling it again discards
        /// any entries callers added or removed and restores the defaults.
        /// </summary>
        private void GetLEDModuleDataRangeValues()
        {
            // The list has to be created here first, because ListOfValues is null until this runs
            // and the Add calls below would otherwise throw NullReferenceException.
            this.ListOfValues = new List<KeyValuePair<string, TWLEDModuleRangeValues<object, object>>>();
            this.ListOfValues.Add(new KeyValuePair<string, TWLEDModuleRangeValues<object, object>>("ParallelLEDstringsperLED-Channel-CH1", new TWLEDModuleRangeValues<object, object>(1, 40)));
            this.ListOfValues.Add(new KeyValuePair<string, TWLEDModuleRangeValues<object, object>>("ParallelLEDstringsperLED-Channel-CH2", new TWLEDModuleRangeValues<object, object>(1, 40)));
            // Keys are plain strings, and default string equality is case-sensitive, so a lookup
            // must match the exact text, for example "LEDstrings" with a lowercase s in the
            // entries above.
            this.ListOfValues.Add(new KeyValuePair<string, TWLEDModuleRangeValues<object, object>>("LEDInOneStringperLED-Channel-CH1", new TWLEDModuleRangeValues<object, object>(1, 150)));
            this.ListOfValues.Add(new KeyValuePair<string, TWLEDModuleRangeValues<object, object>>("LEDInOneStringperLED-Channel-CH2", new TWLEDModuleRangeValues<object, object>(1, 150)));
            // Each CH1 entry has a CH2 twin with identical bounds. Changing the limit on one line
            // leaves the other channel's limit as it was.
            this.ListOfValues.Add(new KeyValuePair<string, TWLEDModuleRangeValues<object, object>>("RatedVoltageLEDCH1", new TWLEDModuleRangeValues<object, object>(2, 450)));
            this.ListOfValues.Add(new KeyValuePair<string, TWLEDModuleRangeValues<object, object>>("RatedVoltageLEDCH2", new TWLEDModuleRangeValues<object, object>(2, 450)));
            this.ListOfValues.Add(new KeyValuePair<string, TWLEDModuleRangeValues<object, object>>("ThermalResistanceJunction", new TWLEDModuleRangeValues<object, object>(0.1, 50)));
            // From here on, parameters come in Min, Med and Max variants, listed for CH1 first and
            // then for CH2, which gives six entries per group.
            this.ListOfValues.Add(new KeyValuePair<string, TWLEDModuleRangeValues<object, object>>("RatedCurrentOfLedMin-CH1", new TWLEDModuleRangeValues<object, object>(1, 5000)));
            this.ListOfValues.Add(new KeyValuePair<string, TWLEDModuleRangeValues<object, object>>("RatedCurrentOfLedMed-CH1", new TWLEDModuleRangeValues<object, object>(1, 5000)));
            this.ListOfValues.Add(new KeyValuePair<string, TWLEDModuleRangeValues<object, object>>("RatedCurrentOfLedMax-CH1", new TWLEDModuleRangeValues<object, object>(1, 5000)));
            this.ListOfValues.Add(new KeyValuePair<string, TWLEDModuleRangeValues<object, object>>("RatedCurrentOfLedMin-CH2", new TWLEDModuleRangeValues<object, object>(1, 5000)));
            this.ListOfValues.Add(new KeyValuePair<string, TWLEDModuleRangeValues<object, object>>("RatedCurrentOfLedMed-CH2", new TWLEDModuleRangeValues<object, object>(1, 5000)));
            this.ListOfValues.Add(new KeyValuePair<string, TWLEDModuleRangeValues<object, object>>("RatedCurrentOfLedMax-CH2", new TWLEDModuleRangeValues<object, object>(1, 5000)));
            // These LuminousFlux-Current entries share the 1 to 20000 range with the
            // LuminousFlux-Temperature entries further down; the two groups differ only by key.
            this.ListOfValues.Add(new KeyValuePair<string, TWLEDModuleRangeValues<object, object>>("LuminousFlux-Current-Min-CH1", new TWLEDModuleRangeValues<object, object>(1, 20000)));
            this.ListOfValues.Add(new KeyValuePair<string, TWLEDModuleRangeValues<object, object>>("LuminousFlux-Current-Med-CH1", new TWLEDModuleRangeValues<object, object>(1, 20000)));
            this.ListOfValues.Add(new KeyValuePair<string, TWLEDModuleRangeValues<object, object>>("LuminousFlux-Current-Max-CH1", new TWLEDModuleRangeValues<object, object>(1, 20000)));
            this.ListOfValues.Add(new KeyValuePair<string, TWLEDModuleRangeValues<object, object>>("LuminousFlux-Current-Min-CH2", new TWLEDModuleRangeValues<object, object>(1, 20000)));
            this.ListOfValues.Add(new KeyValuePair<string, TWLEDModuleRangeValues<object, object>>("LuminousFlux-Current-Med-CH2", new TWLEDModuleRangeValues<object, object>(1, 20000)));
            this.ListOfValues.Add(new KeyValuePair<string, TWLEDModuleRangeValues<object, object>>("LuminousFlux-Current-Max-CH2", new TWLEDModuleRangeValues<object, object>(1, 20000)));
            // Both bounds here are doubles. X keys allow up to 0.6, while the matching Y keys
            // below stop at 0.5, so 0.55 passes a min <= v <= max check against X but fails one
            // against Y.
            this.ListOfValues.Add(new KeyValuePair<string, TWLEDModuleRangeValues<object, object>>("ColourCoordinate-Current-X-Min-CH1", new TWLEDModuleRangeValues<object, object>(0.22, 0.6)));
            this.ListOfValues.Add(new KeyValuePair<string, TWLEDModuleRangeValues<object, object>>("ColourCoordinate-Current-X-Med-CH1", new TWLEDModuleRangeValues<object, object>(0.22, 0.6)));
            this.ListOfValues.Add(new KeyValuePair<string, TWLEDModuleRangeValues<object, object>>("ColourCoordinate-Current-X-Max-CH1", new TWLEDModuleRangeValues<object, object>(0.22, 0.6)));
            this.ListOfValues.Add(new KeyValuePair<string, TWLEDModuleRangeValues<object, object>>("ColourCoordinate-Current-X-Min-CH2", new TWLEDModuleRangeValues<object, object>(0.22, 0.6)));
            this.ListOfValues.Add(new KeyValuePair<string, TWLEDModuleRangeValues<object, object>>("ColourCoordinate-Current-X-Med-CH2", new TWLEDModuleRangeValues<object, object>(0.22, 0.6)));
            this.ListOfValues.Add(new KeyValuePair<string, TWLEDModuleRangeValues<object, object>>("ColourCoordinate-Current-X-Max-CH2", new TWLEDModuleRangeValues<object, object>(0.22, 0.6)));
            this.ListOfValues.Add(new KeyValuePair<string, TWLEDModuleRangeValues<object, object>>("ColourCoordinate-Current-Y-Min-CH1", new TWLEDModuleRangeValues<object, object>(0.22, 0.5)));
            this.ListOfValues.Add(new KeyValuePair<string, TWLEDModuleRangeValues<object, object>>("ColourCoordinate-Current-Y-Med-CH1", new TWLEDModuleRangeValues<object, object>(0.22, 0.5)));
            this.ListOfValues.Add(new KeyValuePair<string, TWLEDModuleRangeValues<object, object>>("ColourCoordinate-Current-Y-Max-CH1", new TWLEDModuleRangeValues<object, object>(0.22, 0.5)));
            this.ListOfValues.Add(new KeyValuePair<string, TWLEDModuleRangeValues<object, object>>("ColourCoordinate-Current-Y-Min-CH2", new TWLEDModuleRangeValues<object, object>(0.22, 0.5)));
            this.ListOfValues.Add(new KeyValuePair<string, TWLEDModuleRangeValues<object, object>>("ColourCoordinate-Current-Y-Med-CH2", new TWLEDModuleRangeValues<object, object>(0.22, 0.5)));
            this.ListOfValues.Add(new KeyValuePair<string, TWLEDModuleRangeValues<object, object>>("ColourCoordinate-Current-Y-Max-CH2", new TWLEDModuleRangeValues<object, object>(0.22, 0.5)));
            // The bounds 200 and 1050 are both ints. Unlike most groups, the minimum here is well
            // above 1, so a value of 100 lies below Min.
            this.ListOfValues.Add(new KeyValuePair<string, TWLEDModuleRangeValues<object, object>>("ForwardVoltage-Min-CH1", new TWLEDModuleRangeValues<object, object>(200, 1050)));
            this.ListOfValues.Add(new KeyValuePair<string, TWLEDModuleRangeValues<object, object>>("ForwardVoltage-Med-CH1", new TWLEDModuleRangeValues<object, object>(200, 1050)));
            this.ListOfValues.Add(new KeyValuePair<string, TWLEDModuleRangeValues<object, object>>("ForwardVoltage-Max-CH1", new TWLEDModuleRangeValues<object, object>(200, 1050)));
            this.ListOfValues.Add(new KeyValuePair<string, TWLEDModuleRangeValues<object, object>>("ForwardVoltage-Min-CH2", new TWLEDModuleRangeValues<object, object>(200, 1050)));
            this.ListOfValues.Add(new KeyValuePair<string, TWLEDModuleRangeValues<object, object>>("ForwardVoltage-Med-CH2", new TWLEDModuleRangeValues<object, object>(200, 1050)));
            this.ListOfValues.Add(new KeyValuePair<string, TWLEDModuleRangeValues<object, object>>("ForwardVoltage-Max-CH2", new TWLEDModuleRangeValues<object, object>(200, 1050)));
            // This group has the only negative bound in the table: Min boxes as int -30 and Max as
            // int 125, so a check must compare signed values.
            this.ListOfValues.Add(new KeyValuePair<string, TWLEDModuleRangeValues<object, object>>("Temperature-Min-CH1", new TWLEDModuleRangeValues<object, object>(-30, 125)));
            this.ListOfValues.Add(new KeyValuePair<string, TWLEDModuleRangeValues<object, object>>("Temperature-Med-CH1", new TWLEDModuleRangeValues<object, object>(-30, 125)));
            this.ListOfValues.Add(new KeyValuePair<string, TWLEDModuleRangeValues<object, object>>("Temperature-Max-CH1", new TWLEDModuleRangeValues<object, object>(-30, 125)));
            this.ListOfValues.Add(new KeyValuePair<string, TWLEDModuleRangeValues<object, object>>("Temperature-Min-CH2", new TWLEDModuleRangeValues<object, object>(-30, 125)));
            this.ListOfValues.Add(new KeyValuePair<string, TWLEDModuleRangeValues<object, object>>("Temperature-Med-CH2", new TWLEDModuleRangeValues<object, object>(-30, 125)));
            this.ListOfValues.Add(new KeyValuePair<string, TWLEDModuleRangeValues<object, object>>("Temperature-Max-CH2", new TWLEDModuleRangeValues<object, object>(-30, 125)));
            // Uses the same bounds as the LuminousFlux-Current group, in the same Min, Med, Max
            // and CH1, CH2 order.
            this.ListOfValues.Add(new KeyValuePair<string, TWLEDModuleRangeValues<object, object>>("LuminousFlux-Temperature-Min-CH1", new TWLEDModuleRangeValues<object, object>(1, 20000)));
            this.ListOfValues.Add(new KeyValuePair<string, TWLEDModuleRangeValues<object, object>>("LuminousFlux-Temperature-Med-CH1", new TWLEDModuleRangeValues<object, object>(1, 20000)));
            this.ListOfValues.Add(new KeyValuePair<string, TWLEDModuleRangeValues<object, object>>("LuminousFlux-Temperature-Max-CH1", new TWLEDModuleRangeValues<object, object>(1, 20000)));
            this.ListOfValues.Add(new KeyValuePair<string, TWLEDModuleRangeValues<object, object>>("LuminousFlux-Temperature-Min-CH2", new TWLEDModuleRangeValues<object, object>(1, 20000)));
            this.ListOfValues.Add(new KeyValuePair<string, TWLEDModuleRangeValues<object, object>>("LuminousFlux-Temperature-Med-CH2", new TWLEDModuleRangeValues<object, object>(1, 20000)));
            this.ListOfValues.Add(new KeyValuePair<string, TWLEDModuleRangeValues<object, object>>("LuminousFlux-Temperature-Max-CH2", new TWLEDModuleRangeValues<object, object>(1, 20000)));
            // The ColourCoordinate-Temperature keys repeat the bounds of the
            // ColourCoordinate-Current keys, 0.22 to 0.6 for X.
            this.ListOfValues.Add(new KeyValuePair<string, TWLEDModuleRangeValues<object, object>>("ColourCoordinate-Temperature-X-Min-CH1", new TWLEDModuleRangeValues<object, object>(0.22, 0.6)));
            this.ListOfValues.Add(new KeyValuePair<string, TWLEDModuleRangeValues<object, object>>("ColourCoordinate-Temperature-X-Med-CH1", new TWLEDModuleRangeValues<object, object>(0.22, 0.6)));
            this.ListOfValues.Add(new KeyValuePair<string, TWLEDModuleRangeValues<object, object>>("ColourCoordinate-Temperature-X-Max-CH1", new TWLEDModuleRangeValues<object, object>(0.22, 0.6)));
            this.ListOfValues.Add(new KeyValuePair<string, TWLEDModuleRangeValues<object, object>>("ColourCoordinate-Temperature-X-Min-CH2", new TWLEDModuleRangeValues<object, object>(0.22, 0.6)));
            this.ListOfValues.Add(new KeyValuePair<string, TWLEDModuleRangeValues<object, object>>("ColourCoordinate-Temperature-X-Med-CH2", new TWLEDModuleRangeValues<object, object>(0.22, 0.6)));
            this.ListOfValues.Add(new KeyValuePair<string, TWLEDModuleRangeValues<object, object>>("ColourCoordinate-Temperature-X-Max-CH2", new TWLEDModuleRangeValues<object, object>(0.22, 0.6)));
            // The Y bounds here are 0.22 to 0.5, matching ColourCoordinate-Current-Y.
            this.ListOfValues.Add(new KeyValuePair<string, TWLEDModuleRangeValues<object, object>>("ColourCoordinate-Temperature-Y-Min-CH1", new TWLEDModuleRangeValues<object, object>(0.22, 0.5)));
            this.ListOfValues.Add(new KeyValuePair<string, TWLEDModuleRangeValues<object, object>>("ColourCoordinate-Temperature-Y-Med-CH1", new TWLEDModuleRangeValues<object, object>(0.22, 0.5)));
            this.ListOfValues.Add(new KeyValuePair<string, TWLEDModuleRangeValues<object, object>>("ColourCoordinate-Temperature-Y-Max-CH1", new TWLEDModuleRangeValues<object, object>(0.22, 0.5)));
            this.ListOfValues.Add(new KeyValuePair<string, TWLEDModuleRangeValues<object, object>>("ColourCoordinate-Temperature-Y-Min-CH2", new TWLEDModuleRangeValues<object, object>(0.22, 0.5)));
            this.ListOfValues.Add(new KeyValuePair<string, TWLEDModuleRangeValues<object, object>>("ColourCoordinate-Temperature-Y-Med-CH2", new TWLEDModuleRangeValues<object, object>(0.22, 0.5)));
            // This is the last of the 61 entries. A new entry appended after it leaves every
            // existing entry at its current index.
            this.ListOfValues.Add(new KeyValuePair<string, TWLEDModuleRangeValues<object, object>>("ColourCoordinate-Temperature-Y-Max-CH2", new TWLEDModuleRangeValues<object, object>(0.22, 0.5)));
        }
    }
}
