/*
 * Converts one TWLEDModule into a TWLEDModuleBaseType for the advanced tunable-white feature.
 * ExtractLEDModule first builds the result from the module's name, ID, type and custom flag. When
 * the module carries a non-empty property list, it looks up each expected entry by its PgmName and
 * resolves it through MPCPropertyMapper.GetTWLEDModuleResolvedProperty with the fixed group key
 * "TWA-0". An entry that is not found leaves the matching result property as the constructor set
 * it. For CctTuning modules the two rated currents are instead rebuilt from the
 * FeatureTunableWhiteAdvanced argument. The method keeps no state between calls and returns a
 * newly created object each time.
 */
using Syrovio.Tuner4TRONIC.Common;
using Syrovio.Tuner4TRONIC.DataModel;
using System.Linq;

namespace Syrovio.Tuner4TRONIC.BL
{
    public partial class TunableWhiteAdvanced
    {
        /// <summary>
        /// Extract LED Module Basic Prop
        /// </summary>
        internal static TWLEDModuleBaseType ExtractLEDModule(TWLEDModule ledModule, FeatureTunableWhiteAdvanced featureTunableWhiteAdvanced)
        {
            //Setting LED module basic prop
            TWLEDModuleBaseType tunableWhiteLEDModule = new TWLEDModuleBaseType(ledModule.LEDModuleName,ledModule.LEDModuleID, ledModule.LEDModuleType, ledModule.IsCustomType);

            // The whole extraction runs only when LEDModuleProperties is non-null and holds at
            // least one entry. With a null or empty list, the method returns the object holding
            // just the four constructor values. Because the CctTuning rated-current copy below
            // sits inside this block, a CctTuning module with an empty list also gets no rated
            // currents from the feature.
            if (ledModule != null && ledModule.LEDModuleProperties != null && ledModule.LEDModuleProperties.Any())
            {
                //Setting MPC properties that belongs to LEDModule
                var ModuleTempNominalFluxCH1 = ledModule.LEDModuleProperties.FirstOrDefault(x => x.PgmName == "Tmod_Ch0");
                // Every lookup in this method follows the same pattern. FirstOrDefault does a full
                // scan of the list comparing PgmName with string equality, which is ordinal and
                // case-sensitive. With duplicate names only the first entry counts, so a list
                // holding "Tmod_Ch0" twice resolves the earlier one. A miss returns null and the
                // assignment is skipped rather than a default being written.
                if (ModuleTempNominalFluxCH1 != null)
                {
                    // The name handed to the mapper repeats the PgmName just matched, and "TWA-0"
                    // is the same group key used by every call in this method. When renaming a
                    // key, change both string literals together, or the mapper will be given a
                    // name that differs from the entry it is resolving.
                    tunableWhiteLEDModule.ModuleTempNominalFluxCH1 = MPCPropertyMapper.GetTWLEDModuleResolvedProperty<int>(ModuleTempNominalFluxCH1, "Tmod_Ch0", "TWA-0");
                }

                // Keys here use zero-based channel suffixes while result properties are one-based:
                // Tmod_Ch0 fills the CH1 property and Tmod_Ch1 fills CH2. The same shift applies
                // to the Led0 and Led1 keys further down.
                var ModuleTempNominalFluxCH2 = ledModule.LEDModuleProperties.FirstOrDefault(x => x.PgmName == "Tmod_Ch1");
                if (ModuleTempNominalFluxCH2 != null)
                {
                    // The type argument decides the value type requested from the mapper. Both
                    // Tmod entries ask for int, and each block in this method picks int or double
                    // to suit its target property.
                    tunableWhiteLEDModule.ModuleTempNominalFluxCH2 = MPCPropertyMapper.GetTWLEDModuleResolvedProperty<int>(ModuleTempNominalFluxCH2, "Tmod_Ch1", "TWA-0");
                }

                // Ta is looked up independently of the two Tmod entries. Any subset of the three
                // may be present, and each one that is present is set on its own.
                var ModuleTempMinFlux = ledModule.LEDModuleProperties.FirstOrDefault(x => x.PgmName == "Ta");
                if (ModuleTempMinFlux != null)
                {
                    tunableWhiteLEDModule.ModuleTempMinFlux = MPCPropertyMapper.GetTWLEDModuleResolvedProperty<int>(ModuleTempMinFlux, "Ta", "TWA-0");
                }

                // CctTuning modules take their CH1 and CH2 rated currents from the feature object
                // rather than from the module's own list, so any Nominalcurrent-Led0 or
                // Nominalcurrent-Led1 entries in the list are ignored on this path. Every other
                // module type reads them from the list like the remaining properties.
                if (ledModule.LEDModuleType == TWLEDModuleType.CctTuning)
                {
                    // A new PropertyBase<int> is built under the same "TWA-0" key and
                    // Nominalcurrent-Led0 name that the list path uses. The feature's minimum,
                    // maximum, default and current value are copied field by field. This branch
                    // requires featureTunableWhiteAdvanced and its RatedCurrentLEDCH1 to be
                    // non-null; otherwise the member access throws NullReferenceException.
                    tunableWhiteLEDModule.RatedCurrentLEDCH1 = new PropertyBase<int>("TWA-0", "Nominalcurrent-Led0")
                    {
                        MinValue = featureTunableWhiteAdvanced.RatedCurrentLEDCH1.MinValue,
                        MaxValue = featureTunableWhiteAdvanced.RatedCurrentLEDCH1.MaxValue,
                        DefaultValue = featureTunableWhiteAdvanced.RatedCurrentLEDCH1.DefaultValue,
                        Value = featureTunableWhiteAdvanced.RatedCurrentLEDCH1.Value
                    };

                    // The second channel is copied the same way from RatedCurrentLEDCH2 under the
                    // name Nominalcurrent-Led1. Because each channel is copied from its own
                    // feature property, CH1 and CH2 can carry different ranges and values.
                    tunableWhiteLEDModule.RatedCurrentLEDCH2 = new PropertyBase<int>("TWA-0", "Nominalcurrent-Led1")
                    {
                        MinValue = featureTunableWhiteAdvanced.RatedCurrentLEDCH2.MinValue,
                        MaxValue = featureTunableWhiteAdvanced.RatedCurrentLEDCH2.MaxValue,
                        DefaultValue = featureTunableWhiteAdvanced.RatedCurrentLEDCH2.DefaultValue,
                        Value = featureTunableWhiteAdvanced.RatedCurrentLEDCH2.Value
                    };
                }
                else
                {
                    // On the non-CctTuning path, the rated currents come only from the module
                    // list. If Nominalcurrent-Led0 is absent, RatedCurrentLEDCH1 keeps its
                    // constructor value; nothing falls back to the feature's values here.
                    var RatedCurrentLEDCH1 = ledModule.LEDModuleProperties.FirstOrDefault(x => x.PgmName == "Nominalcurrent-Led0");
                    if (RatedCurrentLEDCH1 != null)
                    {
                        tunableWhiteLEDModule.RatedCurrentLEDCH1 = MPCPropertyMapper.GetTWLEDModuleResolvedProperty<int>(RatedCurrentLEDCH1, "Nominalcurrent-Led0", "TWA-0");
                    }

                    // The second-channel rated current is independent of the first. For example, a
                    // list containing only Nominalcurrent-Led1 sets RatedCurrentLEDCH2 and leaves
                    // RatedCurrentLEDCH1 untouched.
                    var RatedCurrentLEDCH2 = ledModule.LEDModuleProperties.FirstOrDefault(x => x.PgmName == "Nominalcurrent-Led1");
                    if (RatedCurrentLEDCH2 != null)
                    {
                        tunableWhiteLEDModule.RatedCurrentLEDCH2 = MPCPropertyMapper.GetTWLEDModuleResolvedProperty<int>(RatedCurrentLEDCH2, "Nominalcurrent-Led1", "TWA-0");
                    }
                }


                // Flux-Led0 and Flux-Led1 are resolved as int, whereas the current- and
                // temperature-dependent flux entries further down are resolved as double.
                var LuminousFluxCH1 = ledModule.LEDModuleProperties.FirstOrDefault(x => x.PgmName == "Flux-Led0");
                if (LuminousFluxCH1 != null)
                {
                    tunableWhiteLEDModule.LuminousFluxCH1 = MPCPropertyMapper.GetTWLEDModuleResolvedProperty<int>(LuminousFluxCH1, "Flux-Led0", "TWA-0");
                }

                var LuminousFluxCH2 = ledModule.LEDModuleProperties.FirstOrDefault(x => x.PgmName == "Flux-Led1");
                if (LuminousFluxCH2 != null)
                {
                    tunableWhiteLEDModule.LuminousFluxCH2 = MPCPropertyMapper.GetTWLEDModuleResolvedProperty<int>(LuminousFluxCH2, "Flux-Led1", "TWA-0");
                }

                // The colour coordinates X-Led0/1 and Y-Led0/1 are resolved as double. X and Y are
                // separate properties per channel and are looked up separately.
                var ColourCoordinateXCH1 = ledModule.LEDModuleProperties.FirstOrDefault(x => x.PgmName == "X-Led0");
                if (ColourCoordinateXCH1 != null)
                {
                    tunableWhiteLEDModule.ColourCoordinateXCH1 = MPCPropertyMapper.GetTWLEDModuleResolvedProperty<double>(ColourCoordinateXCH1, "X-Led0", "TWA-0");
                }

                var ColourCoordinateXCH2 = ledModule.LEDModuleProperties.FirstOrDefault(x => x.PgmName == "X-Led1");
                if (ColourCoordinateXCH2 != null)
                {
                    tunableWhiteLEDModule.ColourCoordinateXCH2 = MPCPropertyMapper.GetTWLEDModuleResolvedProperty<double>(ColourCoordinateXCH2, "X-Led1", "TWA-0");
                }

                // Example: a list holding X-Led0, X-Led1 and Y-Led0 but no Y-Led1 gives CH1 both
                // coordinates and CH2 only its X coordinate, with ColourCoordinateYCH2 left as
                // constructed.
                var ColourCoordinateYCH1 = ledModule.LEDModuleProperties.FirstOrDefault(x => x.PgmName == "Y-Led0");
                if (ColourCoordinateYCH1 != null)
                {
                    tunableWhiteLEDModule.ColourCoordinateYCH1 = MPCPropertyMapper.GetTWLEDModuleResolvedProperty<double>(ColourCoordinateYCH1, "Y-Led0", "TWA-0");
                }

                var ColourCoordinateYCH2 = ledModule.LEDModuleProperties.FirstOrDefault(x => x.PgmName == "Y-Led1");
                if (ColourCoordinateYCH2 != null)
                {
                    tunableWhiteLEDModule.ColourCoordinateYCH2 = MPCPropertyMapper.GetTWLEDModuleResolvedProperty<double>(ColourCoordinateYCH2, "Y-Led1", "TWA-0");
                }

                // From here on, keys carry one-based CH1 and CH2 suffixes, unlike the Led0 and
                // Led1 keys above, so key and target property end in the same channel number. The
                // key is spelled "ParallelLEDstringsperLED" with a lower-case s, even though the
                // local variable is capitalised differently. Since matching is case-sensitive, the
                // key must keep that exact casing.
                var ParallelLEDStringsPerLEDChannelCH1 = ledModule.LEDModuleProperties.FirstOrDefault(x => x.PgmName == "ParallelLEDstringsperLED-Channel-CH1");
                if (ParallelLEDStringsPerLEDChannelCH1 != null)
                {
                    tunableWhiteLEDModule.ParallelLEDstringsperLEDChannelCH1 = MPCPropertyMapper.GetTWLEDModuleResolvedProperty<int>(ParallelLEDStringsPerLEDChannelCH1, "ParallelLEDstringsperLED-Channel-CH1", "TWA-0");
                }

                var ParallelLEDStringsPerLEDChannelCH2 = ledModule.LEDModuleProperties.FirstOrDefault(x => x.PgmName == "ParallelLEDstringsperLED-Channel-CH2");
                if (ParallelLEDStringsPerLEDChannelCH2 != null)
                {
                    tunableWhiteLEDModule.ParallelLEDstringsperLEDChannelCH2 = MPCPropertyMapper.GetTWLEDModuleResolvedProperty<int>(ParallelLEDStringsPerLEDChannelCH2, "ParallelLEDstringsperLED-Channel-CH2", "TWA-0");
                }

                // The key here is spelled "LEDInOneStringperLED-Channel" with a lower-case "per",
                // while the local variable uses "Per". Only the string literal affects matching.
                var LEDInOneStringPerLEDChannelCH1 = ledModule.LEDModuleProperties.FirstOrDefault(x => x.PgmName == "LEDInOneStringperLED-Channel-CH1");
                if (LEDInOneStringPerLEDChannelCH1 != null)
                {
                    tunableWhiteLEDModule.LEDInOneStringperLEDChannelCH1 = MPCPropertyMapper.GetTWLEDModuleResolvedProperty<int>(LEDInOneStringPerLEDChannelCH1, "LEDInOneStringperLED-Channel-CH1", "TWA-0");
                }

                var LEDInOneStringPerLEDChannelCH2 = ledModule.LEDModuleProperties.FirstOrDefault(x => x.PgmName == "LEDInOneStringperLED-Channel-CH2");
                if (LEDInOneStringPerLEDChannelCH2 != null)
                {
                    tunableWhiteLEDModule.LEDInOneStringperLEDChannelCH2 = MPCPropertyMapper.GetTWLEDModuleResolvedProperty<int>(LEDInOneStringPerLEDChannelCH2, "LEDInOneStringperLED-Channel-CH2", "TWA-0");
                }

                // Rated voltages are resolved as double, while the Min/Med/Max forward voltages
                // later in the method are resolved as int.
                var RatedVoltageOfLEDCH1 = ledModule.LEDModuleProperties.FirstOrDefault(x => x.PgmName == "RatedVoltageLEDCH1");
                if (RatedVoltageOfLEDCH1 != null)
                {
                    // The key RatedVoltageLEDCH1 and the target property RatedvoltageofLEDCH1 are
                    // spelled differently, so a text search for one will not find the other.
                    tunableWhiteLEDModule.RatedvoltageofLEDCH1 = MPCPropertyMapper.GetTWLEDModuleResolvedProperty<double>(RatedVoltageOfLEDCH1, "RatedVoltageLEDCH1", "TWA-0");
                }

                var RatedVoltageOfLEDCH2 = ledModule.LEDModuleProperties.FirstOrDefault(x => x.PgmName == "RatedVoltageLEDCH2");
                if (RatedVoltageOfLEDCH2 != null)
                {
                    tunableWhiteLEDModule.RatedvoltageofLEDCH2 = MPCPropertyMapper.GetTWLEDModuleResolvedProperty<double>(RatedVoltageOfLEDCH2, "RatedVoltageLEDCH2", "TWA-0");
                }

                // ThermalResistanceJunction has no channel suffix. It is resolved once for the
                // whole module, as int.
                var ThermalResistanceJunction = ledModule.LEDModuleProperties.FirstOrDefault(x => x.PgmName == "ThermalResistanceJunction");
                if (ThermalResistanceJunction != null)
                {
                    tunableWhiteLEDModule.ThermalResistanceJunction = MPCPropertyMapper.GetTWLEDModuleResolvedProperty<int>(ThermalResistanceJunction, "ThermalResistanceJunction", "TWA-0");
                }

                // From here the entries come in Min, Med and Max triples for each channel. Each
                // member of a triple is optional on its own, so a module can end up with Min and
                // Max set while Med keeps its constructor value.
                var RatedCurrentOfLedMinCH1 = ledModule.LEDModuleProperties.FirstOrDefault(x => x.PgmName == "RatedCurrentOfLedMin-CH1");
                if (RatedCurrentOfLedMinCH1 != null)
                {
                    tunableWhiteLEDModule.RatedCurrentOfLedMinCH1 = MPCPropertyMapper.GetTWLEDModuleResolvedProperty<int>(RatedCurrentOfLedMinCH1, "RatedCurrentOfLedMin-CH1", "TWA-0");
                }

                var RatedCurrentOfLedMedCH1 = ledModule.LEDModuleProperties.FirstOrDefault(x => x.PgmName == "RatedCurrentOfLedMed-CH1");
                if (RatedCurrentOfLedMedCH1 != null)
                {
                    tunableWhiteLEDModule.RatedCurrentOfLedMedCH1 = MPCPropertyMapper.GetTWLEDModuleResolvedProperty<int>(RatedCurrentOfLedMedCH1, "RatedCurrentOfLedMed-CH1", "TWA-0");
                }

                var RatedCurrentOfLedMaxCH1 = ledModule.LEDModuleProperties.FirstOrDefault(x => x.PgmName == "RatedCurrentOfLedMax-CH1");
                if (RatedCurrentOfLedMaxCH1 != null)
                {
                    tunableWhiteLEDModule.RatedCurrentOfLedMaxCH1 = MPCPropertyMapper.GetTWLEDModuleResolvedProperty<int>(RatedCurrentOfLedMaxCH1, "RatedCurrentOfLedMax-CH1", "TWA-0");
                }

                // The CH2 triple repeats the CH1 one with only the suffix changed. Block order
                // does not matter, because each block writes a different property and reads
                // nothing written by an earlier block.
                var RatedCurrentOfLedMinCH2 = ledModule.LEDModuleProperties.FirstOrDefault(x => x.PgmName == "RatedCurrentOfLedMin-CH2");
                if (RatedCurrentOfLedMinCH2 != null)
                {
                    tunableWhiteLEDModule.RatedCurrentOfLedMinCH2 = MPCPropertyMapper.GetTWLEDModuleResolvedProperty<int>(RatedCurrentOfLedMinCH2, "RatedCurrentOfLedMin-CH2", "TWA-0");
                }

                var RatedCurrentOfLedMedCH2 = ledModule.LEDModuleProperties.FirstOrDefault(x => x.PgmName == "RatedCurrentOfLedMed-CH2");
                if (RatedCurrentOfLedMedCH2 != null)
                {
                    tunableWhiteLEDModule.RatedCurrentOfLedMedCH2 = MPCPropertyMapper.GetTWLEDModuleResolvedProperty<int>(RatedCurrentOfLedMedCH2, "RatedCurrentOfLedMed-CH2", "TWA-0");
                }

                var RatedCurrentOfLedMaxCH2 = ledModule.LEDModuleProperties.FirstOrDefault(x => x.PgmName == "RatedCurrentOfLedMax-CH2");
                if (RatedCurrentOfLedMaxCH2 != null)
                {
                    tunableWhiteLEDModule.RatedCurrentOfLedMaxCH2 = MPCPropertyMapper.GetTWLEDModuleResolvedProperty<int>(RatedCurrentOfLedMaxCH2, "RatedCurrentOfLedMax-CH2", "TWA-0");
                }

                // LuminousFlux-Current-* values are resolved as double, unlike the int rated
                // currents they pair with.
                var LuminousFluxCurrentMinCH1 = ledModule.LEDModuleProperties.FirstOrDefault(x => x.PgmName == "LuminousFlux-Current-Min-CH1");
                if (LuminousFluxCurrentMinCH1 != null)
                {
                    tunableWhiteLEDModule.LuminousFluxCurrentMinCH1 = MPCPropertyMapper.GetTWLEDModuleResolvedProperty<double>(LuminousFluxCurrentMinCH1, "LuminousFlux-Current-Min-CH1", "TWA-0");
                }

                var LuminousFluxCurrentMedCH1 = ledModule.LEDModuleProperties.FirstOrDefault(x => x.PgmName == "LuminousFlux-Current-Med-CH1");
                if (LuminousFluxCurrentMedCH1 != null)
                {
                    tunableWhiteLEDModule.LuminousFluxCurrentMedCH1 = MPCPropertyMapper.GetTWLEDModuleResolvedProperty<double>(LuminousFluxCurrentMedCH1, "LuminousFlux-Current-Med-CH1", "TWA-0");
                }

                var LuminousFluxCurrentMaxCH1 = ledModule.LEDModuleProperties.FirstOrDefault(x => x.PgmName == "LuminousFlux-Current-Max-CH1");
                if (LuminousFluxCurrentMaxCH1 != null)
                {
                    tunableWhiteLEDModule.LuminousFluxCurrentMaxCH1 = MPCPropertyMapper.GetTWLEDModuleResolvedProperty<double>(LuminousFluxCurrentMaxCH1, "LuminousFlux-Current-Max-CH1", "TWA-0");
                }

                var LuminousFluxCurrentMinCH2 = ledModule.LEDModuleProperties.FirstOrDefault(x => x.PgmName == "LuminousFlux-Current-Min-CH2");
                if (LuminousFluxCurrentMinCH2 != null)
                {
                    tunableWhiteLEDModule.LuminousFluxCurrentMinCH2 = MPCPropertyMapper.GetTWLEDModuleResolvedProperty<double>(LuminousFluxCurrentMinCH2, "LuminousFlux-Current-Min-CH2", "TWA-0");
                }

                var LuminousFluxCurrentMedCH2 = ledModule.LEDModuleProperties.FirstOrDefault(x => x.PgmName == "LuminousFlux-Current-Med-CH2");
                if (LuminousFluxCurrentMedCH2 != null)
                {
                    tunableWhiteLEDModule.LuminousFluxCurrentMedCH2 = MPCPropertyMapper.GetTWLEDModuleResolvedProperty<double>(LuminousFluxCurrentMedCH2, "LuminousFlux-Current-Med-CH2", "TWA-0");
                }

                var LuminousFluxCurrentMaxCH2 = ledModule.LEDModuleProperties.FirstOrDefault(x => x.PgmName == "LuminousFlux-Current-Max-CH2");
                if (LuminousFluxCurrentMaxCH2 != null)
                {
                    tunableWhiteLEDModule.LuminousFluxCurrentMaxCH2 = MPCPropertyMapper.GetTWLEDModuleResolvedProperty<double>(LuminousFluxCurrentMaxCH2, "LuminousFlux-Current-Max-CH2", "TWA-0");
                }

                // The colour coordinates at current cover X and Y, each with Min, Med and Max for
                // both channels: twelve separate lookups in this group, all resolved as double.
                var ColourCoordinateCurrentXMinCH1 = ledModule.LEDModuleProperties.FirstOrDefault(x => x.PgmName == "ColourCoordinate-Current-X-Min-CH1");
                if (ColourCoordinateCurrentXMinCH1 != null)
                {
                    tunableWhiteLEDModule.ColourCoordinateCurrentXMinCH1 = MPCPropertyMapper.GetTWLEDModuleResolvedProperty<double>(ColourCoordinateCurrentXMinCH1, "ColourCoordinate-Current-X-Min-CH1", "TWA-0");
                }

                var ColourCoordinateCurrentXMedCH1 = ledModule.LEDModuleProperties.FirstOrDefault(x => x.PgmName == "ColourCoordinate-Current-X-Med-CH1");
                if (ColourCoordinateCurrentXMedCH1 != null)
                {
                    tunableWhiteLEDModule.ColourCoordinateCurrentXMedCH1 = MPCPropertyMapper.GetTWLEDModuleResolvedProperty<double>(ColourCoordinateCurrentXMedCH1, "ColourCoordinate-Current-X-Med-CH1", "TWA-0");
                }

                var ColourCoordinateCurrentXMaxCH1 = ledModule.LEDModuleProperties.FirstOrDefault(x => x.PgmName == "ColourCoordinate-Current-X-Max-CH1");
                if (ColourCoordinateCurrentXMaxCH1 != null)
                {
                    tunableWhiteLEDModule.ColourCoordinateCurrentXMaxCH1 = MPCPropertyMapper.GetTWLEDModuleResolvedProperty<double>(ColourCoordinateCurrentXMaxCH1, "ColourCoordinate-Current-X-Max-CH1", "TWA-0");
                }

                var ColourCoordinateCurrentXMinCH2 = ledModule.LEDModuleProperties.FirstOrDefault(x => x.PgmName == "ColourCoordinate-Current-X-Min-CH2");
                if (ColourCoordinateCurrentXMinCH2 != null)
                {
                    tunableWhiteLEDModule.ColourCoordinateCurrentXMinCH2 = MPCPropertyMapper.GetTWLEDModuleResolvedProperty<double>(ColourCoordinateCurrentXMinCH2, "ColourCoordinate-Current-X-Min-CH2", "TWA-0");
                }

                var ColourCoordinateCurrentXMedCH2 = ledModule.LEDModuleProperties.FirstOrDefault(x => x.PgmName == "ColourCoordinate-Current-X-Med-CH2");
                if (ColourCoordinateCurrentXMedCH2 != null)
                {
                    tunableWhiteLEDModule.ColourCoordinateCurrentXMedCH2 = MPCPropertyMapper.GetTWLEDModuleResolvedProperty<double>(ColourCoordinateCurrentXMedCH2, "ColourCoordinate-Current-X-Med-CH2", "TWA-0");
                }

                var ColourCoordinateCurrentXMaxCH2 = ledModule.LEDModuleProperties.FirstOrDefault(x => x.PgmName == "ColourCoordinate-Current-X-Max-CH2");
                if (ColourCoordinateCurrentXMaxCH2 != null)
                {
                    tunableWhiteLEDModule.ColourCoordinateCurrentXMaxCH2 = MPCPropertyMapper.GetTWLEDModuleResolvedProperty<double>(ColourCoordinateCurrentXMaxCH2, "ColourCoordinate-Current-X-Max-CH2", "TWA-0");
                }

                // The Y group has the same shape as the X group above. Each X value and its Y
                // counterpart are resolved separately, so one can be present without the other.
                var ColourCoordinateCurrentYMinCH1 = ledModule.LEDModuleProperties.FirstOrDefault(x => x.PgmName == "ColourCoordinate-Current-Y-Min-CH1");
                if (ColourCoordinateCurrentYMinCH1 != null)
                {
                    tunableWhiteLEDModule.ColourCoordinateCurrentYMinCH1 = MPCPropertyMapper.GetTWLEDModuleResolvedProperty<double>(ColourCoordinateCurrentYMinCH1, "ColourCoordinate-Current-Y-Min-CH1", "TWA-0");
                }

                var ColourCoordinateCurrentYMedCH1 = ledModule.LEDModuleProperties.FirstOrDefault(x => x.PgmName == "ColourCoordinate-Current-Y-Med-CH1");
                if (ColourCoordinateCurrentYMedCH1 != null)
                {
                    tunableWhiteLEDModule.ColourCoordinateCurrentYMedCH1 = MPCPropertyMapper.GetTWLEDModuleResolvedProperty<double>(ColourCoordinateCurrentYMedCH1, "ColourCoordinate-Current-Y-Med-CH1", "TWA-0");
                }

                var ColourCoordinateCurrentYMaxCH1 = ledModule.LEDModuleProperties.FirstOrDefault(x => x.PgmName == "ColourCoordinate-Current-Y-Max-CH1");
                if (ColourCoordinateCurrentYMaxCH1 != null)
                {
                    tunableWhiteLEDModule.ColourCoordinateCurrentYMaxCH1 = MPCPropertyMapper.GetTWLEDModuleResolvedProperty<double>(ColourCoordinateCurrentYMaxCH1, "ColourCoordinate-Current-Y-Max-CH1", "TWA-0");
                }

                var ColourCoordinateCurrentYMinCH2 = ledModule.LEDModuleProperties.FirstOrDefault(x => x.PgmName == "ColourCoordinate-Current-Y-Min-CH2");
                if (ColourCoordinateCurrentYMinCH2 != null)
                {
                    tunableWhiteLEDModule.ColourCoordinateCurrentYMinCH2 = MPCPropertyMapper.GetTWLEDModuleResolvedProperty<double>(ColourCoordinateCurrentYMinCH2, "ColourCoordinate-Current-Y-Min-CH2", "TWA-0");
                }

                var ColourCoordinateCurrentYMedCH2 = ledModule.LEDModuleProperties.FirstOrDefault(x => x.PgmName == "ColourCoordinate-Current-Y-Med-CH2");
                if (ColourCoordinateCurrentYMedCH2 != null)
                {
                    tunableWhiteLEDModule.ColourCoordinateCurrentYMedCH2 = MPCPropertyMapper.GetTWLEDModuleResolvedProperty<double>(ColourCoordinateCurrentYMedCH2, "ColourCoordinate-Current-Y-Med-CH2", "TWA-0");
                }

                var ColourCoordinateCurrentYMaxCH2 = ledModule.LEDModuleProperties.FirstOrDefault(x => x.PgmName == "ColourCoordinate-Current-Y-Max-CH2");
                if (ColourCoordinateCurrentYMaxCH2 != null)
                {
                    tunableWhiteLEDModule.ColourCoordinateCurrentYMaxCH2 = MPCPropertyMapper.GetTWLEDModuleResolvedProperty<double>(ColourCoordinateCurrentYMaxCH2, "ColourCoordinate-Current-Y-Max-CH2", "TWA-0");
                }

                // ForwardVoltage-* entries are resolved as int, not double, unlike the rated
                // voltages above.
                var ForwardVoltageMinCH1 = ledModule.LEDModuleProperties.FirstOrDefault(x => x.PgmName == "ForwardVoltage-Min-CH1");
                if (ForwardVoltageMinCH1 != null)
                {
                    tunableWhiteLEDModule.ForwardVoltageMinCH1 = MPCPropertyMapper.GetTWLEDModuleResolvedProperty<int>(ForwardVoltageMinCH1, "ForwardVoltage-Min-CH1", "TWA-0");
                }

                var ForwardVoltageMedCH1 = ledModule.LEDModuleProperties.FirstOrDefault(x => x.PgmName == "ForwardVoltage-Med-CH1");
                if (ForwardVoltageMedCH1 != null)
                {
                    tunableWhiteLEDModule.ForwardVoltageMedCH1 = MPCPropertyMapper.GetTWLEDModuleResolvedProperty<int>(ForwardVoltageMedCH1, "ForwardVoltage-Med-CH1", "TWA-0");
                }

                var ForwardVoltageMaxCH1 = ledModule.LEDModuleProperties.FirstOrDefault(x => x.PgmName == "ForwardVoltage-Max-CH1");
                if (ForwardVoltageMaxCH1 != null)
                {
                    tunableWhiteLEDModule.ForwardVoltageMaxCH1 = MPCPropertyMapper.GetTWLEDModuleResolvedProperty<int>(ForwardVoltageMaxCH1, "ForwardVoltage-Max-CH1", "TWA-0");
                }

                var ForwardVoltageMinCH2 = ledModule.LEDModuleProperties.FirstOrDefault(x => x.PgmName == "ForwardVoltage-Min-CH2");
                if (ForwardVoltageMinCH2 != null)
                {
                    tunableWhiteLEDModule.ForwardVoltageMinCH2 = MPCPropertyMapper.GetTWLEDModuleResolvedProperty<int>(ForwardVoltageMinCH2, "ForwardVoltage-Min-CH2", "TWA-0");
                }

                var ForwardVoltageMedCH2 = ledModule.LEDModuleProperties.FirstOrDefault(x => x.PgmName == "ForwardVoltage-Med-CH2");
                if (ForwardVoltageMedCH2 != null)
                {
                    tunableWhiteLEDModule.ForwardVoltageMedCH2 = MPCPropertyMapper.GetTWLEDModuleResolvedProperty<int>(ForwardVoltageMedCH2, "ForwardVoltage-Med-CH2", "TWA-0");
                }

                var ForwardVoltageMaxCH2 = ledModule.LEDModuleProperties.FirstOrDefault(x => x.PgmName == "ForwardVoltage-Max-CH2");
                if (ForwardVoltageMaxCH2 != null)
                {
                    tunableWhiteLEDModule.ForwardVoltageMaxCH2 = MPCPropertyMapper.GetTWLEDModuleResolvedProperty<int>(ForwardVoltageMaxCH2, "ForwardVoltage-Max-CH2", "TWA-0");
                }

                // Temperature-* Min/Med/Max are resolved as int. The flux and colour-coordinate
                // triples that follow are keyed to temperature rather than current and mirror the
                // current-based groups above.
                var TemperatureMinCH1 = ledModule.LEDModuleProperties.FirstOrDefault(x => x.PgmName == "Temperature-Min-CH1");
                if (TemperatureMinCH1 != null)
                {
                    tunableWhiteLEDModule.TemperatureMinCH1 = MPCPropertyMapper.GetTWLEDModuleResolvedProperty<int>(TemperatureMinCH1, "Temperature-Min-CH1", "TWA-0");
                }

                var TemperatureMedCH1 = ledModule.LEDModuleProperties.FirstOrDefault(x => x.PgmName == "Temperature-Med-CH1");
                if (TemperatureMedCH1 != null)
                {
                    tunableWhiteLEDModule.TemperatureMedCH1 = MPCPropertyMapper.GetTWLEDModuleResolvedProperty<int>(TemperatureMedCH1, "Temperature-Med-CH1", "TWA-0");
                }

                var TemperatureMaxCH1 = ledModule.LEDModuleProperties.FirstOrDefault(x => x.PgmName == "Temperature-Max-CH1");
                if (TemperatureMaxCH1 != null)
                {
                    tunableWhiteLEDModule.TemperatureMaxCH1 = MPCPropertyMapper.GetTWLEDModuleResolvedProperty<int>(TemperatureMaxCH1, "Temperature-Max-CH1", "TWA-0");
                }

                var TemperatureMinCH2 = ledModule.LEDModuleProperties.FirstOrDefault(x => x.PgmName == "Temperature-Min-CH2");
                if (TemperatureMinCH2 != null)
                {
                    tunableWhiteLEDModule.TemperatureMinCH2 = MPCPropertyMapper.GetTWLEDModuleResolvedProperty<int>(TemperatureMinCH2, "Temperature-Min-CH2", "TWA-0");
                }

                var TemperatureMedCH2 = ledModule.LEDModuleProperties.FirstOrDefault(x => x.PgmName == "Temperature-Med-CH2");
                if (TemperatureMedCH2 != null)
                {
                    tunableWhiteLEDModule.TemperatureMedCH2 = MPCPropertyMapper.GetTWLEDModuleResolvedProperty<int>(TemperatureMedCH2, "Temperature-Med-CH2", "TWA-0");
                }

                var TemperatureMaxCH2 = ledModule.LEDModuleProperties.FirstOrDefault(x => x.PgmName == "Temperature-Max-CH2");
                if (TemperatureMaxCH2 != null)
                {
                    tunableWhiteLEDModule.TemperatureMaxCH2 = MPCPropertyMapper.GetTWLEDModuleResolvedProperty<int>(TemperatureMaxCH2, "Temperature-Max-CH2", "TWA-0");
                }

                // LuminousFlux-Temperature-* values are resolved as double, matching the
                // LuminousFlux-Current-* group.
                var LuminousFluxTemperatureMinCH1 = ledModule.LEDModuleProperties.FirstOrDefault(x => x.PgmName == "LuminousFlux-Temperature-Min-CH1");
                if (LuminousFluxTemperatureMinCH1 != null)
                {
                    tunableWhiteLEDModule.LuminousFluxTemperatureMinCH1 = MPCPropertyMapper.GetTWLEDModuleResolvedProperty<double>(LuminousFluxTemperatureMinCH1, "LuminousFlux-Temperature-Min-CH1", "TWA-0");
                }

                var LuminousFluxTemperatureMedCH1 = ledModule.LEDModuleProperties.FirstOrDefault(x => x.PgmName == "LuminousFlux-Temperature-Med-CH1");
                if (LuminousFluxTemperatureMedCH1 != null)
                {
                    tunableWhiteLEDModule.LuminousFluxTemperatureMedCH1 = MPCPropertyMapper.GetTWLEDModuleResolvedProperty<double>(LuminousFluxTemperatureMedCH1, "LuminousFlux-Temperature-Med-CH1", "TWA-0");
                }

                var LuminousFluxTemperatureMaxCH1 = ledModule.LEDModuleProperties.FirstOrDefault(x => x.PgmName == "LuminousFlux-Temperature-Max-CH1");
                if (LuminousFluxTemperatureMaxCH1 != null)
                {
                    tunableWhiteLEDModule.LuminousFluxTemperatureMaxCH1 = MPCPropertyMapper.GetTWLEDModuleResolvedProperty<double>(LuminousFluxTemperatureMaxCH1, "LuminousFlux-Temperature-Max-CH1", "TWA-0");
                }

                var LuminousFluxTemperatureMinCH2 = ledModule.LEDModuleProperties.FirstOrDefault(x => x.PgmName == "LuminousFlux-Temperature-Min-CH2");
                if (LuminousFluxTemperatureMinCH2 != null)
                {
                    tunableWhiteLEDModule.LuminousFluxTemperatureMinCH2 = MPCPropertyMapper.GetTWLEDModuleResolvedProperty<double>(LuminousFluxTemperatureMinCH2, "LuminousFlux-Temperature-Min-CH2", "TWA-0");
                }

                var LuminousFluxTemperatureMedCH2 = ledModule.LEDModuleProperties.FirstOrDefault(x => x.PgmName == "LuminousFlux-Temperature-Med-CH2");
                if (LuminousFluxTemperatureMedCH2 != null)
                {
                    tunableWhiteLEDModule.LuminousFluxTemperatureMedCH2 = MPCPropertyMapper.GetTWLEDModuleResolvedProperty<double>(LuminousFluxTemperatureMedCH2, "LuminousFlux-Temperature-Med-CH2", "TWA-0");
                }

                var LuminousFluxTemperatureMaxCH2 = ledModule.LEDModuleProperties.FirstOrDefault(x => x.PgmName == "LuminousFlux-Temperature-Max-CH2");
                if (LuminousFluxTemperatureMaxCH2 != null)
                {
                    tunableWhiteLEDModule.LuminousFluxTemperatureMaxCH2 = MPCPropertyMapper.GetTWLEDModuleResolvedProperty<double>(LuminousFluxTemperatureMaxCH2, "LuminousFlux-Temperature-Max-CH2", "TWA-0");
                }

                // The colour coordinates at temperature use the same twelve X/Y, Min/Med/Max,
                // CH1/CH2 combinations as the current-based group, all resolved as double.
                var ColourCoordinateTemperatureXMinCH1 = ledModule.LEDModuleProperties.FirstOrDefault(x => x.PgmName == "ColourCoordinate-Temperature-X-Min-CH1");
                if (ColourCoordinateTemperatureXMinCH1 != null)
                {
                    tunableWhiteLEDModule.ColourCoordinateTemperatureXMinCH1 = MPCPropertyMapper.GetTWLEDModuleResolvedProperty<double>(ColourCoordinateTemperatureXMinCH1, "ColourCoordinate-Temperature-X-Min-CH1", "TWA-0");
                }

                var ColourCoordinateTemperatureXMedCH1 = ledModule.LEDModuleProperties.FirstOrDefault(x => x.PgmName == "ColourCoordinate-Temperature-X-Med-CH1");
                if (ColourCoordinateTemperatureXMedCH1 != null)
                {
                    tunableWhiteLEDModule.ColourCoordinateTemperatureXMedCH1 = MPCPropertyMapper.GetTWLEDModuleResolvedProperty<double>(ColourCoordinateTemperatureXMedCH1, "ColourCoordinate-Temperature-X-Med-CH1", "TWA-0");
                }

                var ColourCoordinateTemperatureXMaxCH1 = ledModule.LEDModuleProperties.FirstOrDefault(x => x.PgmName == "ColourCoordinate-Temperature-X-Max-CH1");
                if (ColourCoordinateTemperatureXMaxCH1 != null)
                {
                    tunableWhiteLEDModule.ColourCoordinateTemperatureXMaxCH1 = MPCPropertyMapper.GetTWLEDModuleResolvedProperty<double>(ColourCoordinateTemperatureXMaxCH1, "ColourCoordinate-Temperature-X-Max-CH1", "TWA-0");
                }

                var ColourCoordinateTemperatureXMinCH2 = ledModule.LEDModuleProperties.FirstOrDefault(x => x.PgmName == "ColourCoordinate-Temperature-X-Min-CH2");
                if (ColourCoordinateTemperatureXMinCH2 != null)
                {
                    tunableWhiteLEDModule.ColourCoordinateTemperatureXMinCH2 = MPCPropertyMapper.GetTWLEDModuleResolvedProperty<double>(ColourCoordinateTemperatureXMinCH2, "ColourCoordinate-Temperature-X-Min-CH2", "TWA-0");
                }

                var ColourCoordinateTemperatureXMedCH2 = ledModule.LEDModuleProperties.FirstOrDefault(x => x.PgmName == "ColourCoordinate-Temperature-X-Med-CH2");
                if (ColourCoordinateTemperatureXMedCH2 != null)
                {
                    tunableWhiteLEDModule.ColourCoordinateTemperatureXMedCH2 = MPCPropertyMapper.GetTWLEDModuleResolvedProperty<double>(ColourCoordinateTemperatureXMedCH2, "ColourCoordinate-Temperature-X-Med-CH2", "TWA-0");
                }

                var ColourCoordinateTemperatureXMaxCH2 = ledModule.LEDModuleProperties.FirstOrDefault(x => x.PgmName == "ColourCoordinate-Temperature-X-Max-CH2");
                if (ColourCoordinateTemperatureXMaxCH2 != null)
                {
                    tunableWhiteLEDModule.ColourCoordinateTemperatureXMaxCH2 = MPCPropertyMapper.GetTWLEDModuleResolvedProperty<double>(ColourCoordinateTemperatureXMaxCH2, "ColourCoordinate-Temperature-X-Max-CH2", "TWA-0");
                }

                // Only the middle segment of the key (Temperature versus Current) separates these
                // entries from their current-based counterparts. A key with the wrong segment
                // would silently fill the other group's property, or none.
                var ColourCoordinateTemperatureYMinCH1 = ledModule.LEDModuleProperties.FirstOrDefault(x => x.PgmName == "ColourCoordinate-Temperature-Y-Min-CH1");
                if (ColourCoordinateTemperatureYMinCH1 != null)
                {
                    tunableWhiteLEDModule.ColourCoordinateTemperatureYMinCH1 = MPCPropertyMapper.GetTWLEDModuleResolvedProperty<double>(ColourCoordinateTemperatureYMinCH1, "ColourCoordinate-Temperature-Y-Min-CH1", "TWA-0");
                }

                var ColourCoordinateTemperatureYMedCH1 = ledModule.LEDModuleProperties.FirstOrDefault(x => x.PgmName == "ColourCoordinate-Temperature-Y-Med-CH1");
                if (ColourCoordinateTemperatureYMedCH1 != null)
                {
                    tunableWhiteLEDModule.ColourCoordinateTemperatureYMedCH1 = MPCPropertyMapper.GetTWLEDModuleResolvedProperty<double>(ColourCoordinateTemperatureYMedCH1, "ColourCoordinate-Temperature-Y-Med-CH1", "TWA-0");
                }

                var ColourCoordinateTemperatureYMaxCH1 = ledModule.LEDModuleProperties.FirstOrDefault(x => x.PgmName == "ColourCoordinate-Temperature-Y-Max-CH1");
                if (ColourCoordinateTemperatureYMaxCH1 != null)
                {
                    tunableWhiteLEDModule.ColourCoordinateTemperatureYMaxCH1 = MPCPropertyMapper.GetTWLEDModuleResolvedProperty<double>(ColourCoordinateTemperatureYMaxCH1, "ColourCoordinate-Temperature-Y-Max-CH1", "TWA-0");
                }

                var ColourCoordinateTemperatureYMinCH2 = ledModule.LEDModuleProperties.FirstOrDefault(x => x.PgmName == "ColourCoordinate-Temperature-Y-Min-CH2");
                if (ColourCoordinateTemperatureYMinCH2 != null)
                {
                    tunableWhiteLEDModule.ColourCoordinateTemperatureYMinCH2 = MPCPropertyMapper.GetTWLEDModuleResolvedProperty<double>(ColourCoordinateTemperatureYMinCH2, "ColourCoordinate-Temperature-Y-Min-CH2", "TWA-0");
                }

                var ColourCoordinateTemperatureYMedCH2 = ledModule.LEDModuleProperties.FirstOrDefault(x => x.PgmName == "ColourCoordinate-Temperature-Y-Med-CH2");
                if (ColourCoordinateTemperatureYMedCH2 != null)
                {
                    tunableWhiteLEDModule.ColourCoordinateTemperatureYMedCH2 = MPCPropertyMapper.GetTWLEDModuleResolvedProperty<double>(ColourCoordinateTemperatureYMedCH2, "ColourCoordinate-Temperature-Y-Med-CH2", "TWA-0");
                }

                var ColourCoordinateTemperatureYMaxCH2 = ledModule.LEDModuleProperties.FirstOrDefault(x => x.PgmName == "ColourCoordinate-Temperature-Y-Max-CH2");
                if (ColourCoordinateTemperatureYMaxCH2 != null)
                {
                    tunableWhiteLEDModule.ColourCoordinateTemperatureYMaxCH2 = MPCPropertyMapper.GetTWLEDModuleResolvedProperty<double>(ColourCoordinateTemperatureYMaxCH2, "ColourCoordinate-Temperature-Y-Max-CH2", "TWA-0");
                }

                // PhysicalCoolest and PhysicalWarmest are module-wide int values with no channel
                // suffix. Either may be set without the other.
                var PhysicalCoolest = ledModule.LEDModuleProperties.FirstOrDefault(x => x.PgmName == "PhysicalCoolest");
                if (PhysicalCoolest != null)
                {
                    tunableWhiteLEDModule.PhysicalCoolest = MPCPropertyMapper.GetTWLEDModuleResolvedProperty<int>(PhysicalCoolest, "PhysicalCoolest", "TWA-0");
                }

                var PhysicalWarmest = ledModule.LEDModuleProperties.FirstOrDefault(x => x.PgmName == "PhysicalWarmest");
                if (PhysicalWarmest != null)
                {
                    tunableWhiteLEDModule.PhysicalWarmest = MPCPropertyMapper.GetTWLEDModuleResolvedProperty<int>(PhysicalWarmest, "PhysicalWarmest", "TWA-0");
                }
            }

            // The instance created at the top is returned in every case and is never null. When
            // the list lacks some keys, callers get a partly filled object rather than an error
            // from this method.
            return tunableWhiteLEDModule;
        }
    }
}
