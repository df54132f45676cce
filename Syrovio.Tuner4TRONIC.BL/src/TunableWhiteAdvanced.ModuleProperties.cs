/*
 * Builds an advanced tunable-white LED module from a flat TWLEDModuleBaseType record. The one
 * method copies the record's identity fields into a new TWLEDModule and fetches the stored
 * property list for the record's module type from TWLEDModuleBL.Instance. It then overwrites
 * entries in that list one at a time. Each entry is found by its PgmName string, and the matching
 * nullable value from the record is written into SetValue as invariant-culture text. An entry
 * missing from the list, or whose source value is null, keeps the SetValue the fetched reference
 * already held. A null record or a missing base reference gives null instead of a module.
 */
using Syrovio.Tuner4TRONIC.DataModel;
using System.Collections.Generic;
using System.Linq;

namespace Syrovio.Tuner4TRONIC.BL
{
    public partial class TunableWhiteAdvanced
    {
        #region Get updated values to the Advanced TWModule Properties

        /// <summary>
        /// Returns null in two cases: the argument is null, or no base reference exists for its
        /// LEDModuleType. Otherwise it returns a new TWLEDModule. Its ID, name and type come from
        /// the argument, and its LEDModuleProperties list comes from the base reference after up to
        /// 80 keyed overwrites. Callers must check the result for null before using it. The method
        /// is static, keeps no state of its own and calls TWLEDModuleBL.Instance once per call.
        /// </summary>
        internal static TWLEDModule GetupdatedMPCPropertyValueBasedonTWLEDModule(TWLEDModuleBaseType twmoduleBaseType)
        {
            // This check guards the whole body. When the argument is null, control goes straight
            // to the final return null, so neither the singleton lookup nor any property write
            // takes place.
            if (twmoduleBaseType != null)
            {
                // The result is a fresh object, but below it receives the reference's list rather
                // than a copy. Only the identity fields on this object are new.
                TWLEDModule objTWLED = new TWLEDModule();
                // The ID, name and type are copied from the input. The result therefore reports
                // the caller's identity even though its property list comes from a lookup keyed by
                // type alone.
                objTWLED.LEDModuleID = twmoduleBaseType.LEDModuleID;
                objTWLED.LEDModuleName = twmoduleBaseType.LEDModuleName;
                objTWLED.LEDModuleType = twmoduleBaseType.LEDModuleType;
                objTWLED.LEDModuleProperties = new System.Collections.Generic.List<MPCTWLEDModuleProperty>();
                // The lookup uses only the module type and the WithPreviewsPropertyValues save
                // setting. The argument's ID and name play no part in choosing the reference. The
                // object returned here supplies the starting list that every later step edits.
                TWLEDModule objTWModuleBase = TWLEDModuleBL.Instance.GetTWLEDModuleBaseReference(twmoduleBaseType.LEDModuleType, TWLEDModuleSaveSetting.WithPreviewsPropertyValues);
                // Without a reference there is no property list to edit. The method returns null
                // here rather than a module with an empty list, so callers cannot tell this case
                // apart from a null argument.
                if (objTWModuleBase == null)
                {
                    return null;
                }

                // This assignment shares the list by reference. objTWLED and objTWModuleBase now
                // hold one list containing the same MPCTWLEDModuleProperty objects, so each
                // SetValue write below changes those objects in place. Whatever SetValue each
                // entry already carries acts as the default for every key the input leaves null.
                objTWLED.LEDModuleProperties = objTWModuleBase.LEDModuleProperties;
                // Only the MultiChannel_2_0_45W and MultiChannel_2_0_70W types receive the
                // nominal-current writes. For any other type, the Nominalcurrent-Led0 and
                // Nominalcurrent-Led1 entries keep their loaded SetValue, even when
                // RatedCurrentLEDCH1 or RatedCurrentLEDCH2 is set on the input.
                if (objTWLED.LEDModuleType == TWLEDModuleType.MultiChannel_2_0_45W || objTWLED.LEDModuleType == TWLEDModuleType.MultiChannel_2_0_70W)
                {
                    // The key suffix Led0 takes the input's CH1 field and Led1 takes CH2, so keys
                    // count from zero while property names count from one. The same shift applies
                    // later to the Flux-, X- and Y- Led keys and to Tmod_Ch0/Tmod_Ch1. Keep it in
                    // mind when adding a channel.
                    var objNominalMaxCH1 = objTWLED.LEDModuleProperties.FirstOrDefault(x => x.PgmName == "Nominalcurrent-Led0");
                    // Every one of the 80 blocks in this method follows this rule: write only when
                    // the keyed entry exists and the nullable source has a value. A missing key or
                    // a null value leaves the entry untouched. It is neither cleared nor does it
                    // throw.
                    if (objNominalMaxCH1 != null && twmoduleBaseType != null && twmoduleBaseType.RatedCurrentLEDCH1 != null)
                    {
                        // InvariantCulture fixes the text format whatever the thread's culture is.
                        // A fractional value such as 1.5 is written as "1.5", not as "1,5", which
                        // a comma-decimal culture would give. Code that parses SetValue back
                        // should use the same culture, or it will misread the value.
                        objNominalMaxCH1.SetValue = twmoduleBaseType.RatedCurrentLEDCH1.Value.ToString(System.Globalization.CultureInfo.InvariantCulture);
                    }

                    // FirstOrDefault with == compares PgmName exactly and case-sensitively, and it
                    // returns only the first match. If the list held two entries with this key,
                    // the second would keep its old value. A key differing only in letter case
                    // would not match at all.
                    var objNominalMaxCH2 = objTWLED.LEDModuleProperties.FirstOrDefault(x => x.PgmName == "Nominalcurrent-Led1");
                    if (objNominalMaxCH2 != null && twmoduleBaseType != null && twmoduleBaseType.RatedCurrentLEDCH2 != null)
                    {
                        objNominalMaxCH2.SetValue = twmoduleBaseType.RatedCurrentLEDCH2.Value.ToString(System.Globalization.CultureInfo.InvariantCulture);
                    }
                }
                // From here on the writes apply to every module type. Each block does its own
                // linear scan of the list, so one call performs 80 scans. For a list of n entries
                // that is at most 80·n string comparisons.
                var objPhysicalwarmest = objTWLED.LEDModuleProperties.FirstOrDefault(x => x.PgmName == "PhysicalWarmest");
                if (objPhysicalwarmest != null && twmoduleBaseType != null && twmoduleBaseType.PhysicalWarmest != null)
                {
                    objPhysicalwarmest.SetValue = twmoduleBaseType.PhysicalWarmest.Value.ToString(System.Globalization.CultureInfo.InvariantCulture);
                }

                // PhysicalCoolest follows the same pattern as PhysicalWarmest. The two are written
                // independently, so one can be updated while the other keeps its loaded value.
                var objPhysicalcoolest= objTWLED.LEDModuleProperties.FirstOrDefault(x => x.PgmName == "PhysicalCoolest");
                if (objPhysicalcoolest != null && twmoduleBaseType != null && twmoduleBaseType.PhysicalCoolest != null)
                {
                    objPhysicalcoolest.SetValue = twmoduleBaseType.PhysicalCoolest.Value.ToString(System.Globalization.CultureInfo.InvariantCulture);
                }

                // The parallel-string and LED-per-string counts for both channels follow the same
                // exists-and-has-value rule. A null source means "leave as loaded", not "set to
                // zero". Writing a value into a module that lacks the key has no effect.
                var objParallelLEDstringsperLEDCHANNELCH1 = objTWLED.LEDModuleProperties.FirstOrDefault(x => x.PgmName == "ParallelLEDstringsperLED-Channel-CH1");
                if (objParallelLEDstringsperLEDCHANNELCH1 != null && twmoduleBaseType.ParallelLEDstringsperLEDChannelCH1 != null)
                {
                    objParallelLEDstringsperLEDCHANNELCH1.SetValue = twmoduleBaseType.ParallelLEDstringsperLEDChannelCH1.Value.ToString(System.Globalization.CultureInfo.InvariantCulture);
                }

                var objParallelLEDstringsperLEDCHANNELCH2 = objTWLED.LEDModuleProperties.FirstOrDefault(x => x.PgmName == "ParallelLEDstringsperLED-Channel-CH2");
                if (objParallelLEDstringsperLEDCHANNELCH2 != null && twmoduleBaseType.ParallelLEDstringsperLEDChannelCH2 != null)
                {
                    objParallelLEDstringsperLEDCHANNELCH2.SetValue = twmoduleBaseType.ParallelLEDstringsperLEDChannelCH2.Value.ToString(System.Globalization.CultureInfo.InvariantCulture);
                }

                // The LED-in-one-string keys use "LEDInOneString", with a capital O only in the
                // key. The variable's spelling does not matter, but the key's casing must match
                // the stored PgmName exactly.
                var objLEDInONEStringperLEDCHANNELCH1 = objTWLED.LEDModuleProperties.FirstOrDefault(x => x.PgmName == "LEDInOneStringperLED-Channel-CH1");
                if (objLEDInONEStringperLEDCHANNELCH1 != null && twmoduleBaseType.LEDInOneStringperLEDChannelCH1 != null)
                {
                    objLEDInONEStringperLEDCHANNELCH1.SetValue = twmoduleBaseType.LEDInOneStringperLEDChannelCH1.Value.ToString(System.Globalization.CultureInfo.InvariantCulture);
                }

                var objLEDInONEStringperLEDCHANNELCH2 = objTWLED.LEDModuleProperties.FirstOrDefault(x => x.PgmName == "LEDInOneStringperLED-Channel-CH2");
                if (objLEDInONEStringperLEDCHANNELCH2 != null && twmoduleBaseType.LEDInOneStringperLEDChannelCH2 != null)
                {
                    objLEDInONEStringperLEDCHANNELCH2.SetValue = twmoduleBaseType.LEDInOneStringperLEDChannelCH2.Value.ToString(System.Globalization.CultureInfo.InvariantCulture);
                }

                // The key RatedVoltageLEDCH1 is spelled differently from the source property
                // RatedvoltageofLEDCH1. Keys must match the PgmName values in the fetched list
                // exactly. Renaming a key on one side only makes FirstOrDefault return null, and
                // the block is skipped without any error.
                var objRatedvoltageOfLEDCH1 = objTWLED.LEDModuleProperties.FirstOrDefault(x => x.PgmName == "RatedVoltageLEDCH1");
                if (objRatedvoltageOfLEDCH1 != null && twmoduleBaseType.RatedvoltageofLEDCH1 != null)
                {
                    objRatedvoltageOfLEDCH1.SetValue = twmoduleBaseType.RatedvoltageofLEDCH1.Value.ToString(System.Globalization.CultureInfo.InvariantCulture);
                }

                var objRatedvoltageOfLEDCH2 = objTWLED.LEDModuleProperties.FirstOrDefault(x => x.PgmName == "RatedVoltageLEDCH2");
                if (objRatedvoltageOfLEDCH2 != null && twmoduleBaseType.RatedvoltageofLEDCH2 != null)
                {
                    objRatedvoltageOfLEDCH2.SetValue = twmoduleBaseType.RatedvoltageofLEDCH2.Value.ToString(System.Globalization.CultureInfo.InvariantCulture);
                }

                // ThermalResistanceJunction is a single entry with no channel suffix, unlike the
                // paired CH1/CH2 blocks around it. It is written for every module type.
                var objThermalResistanceOfJunction = objTWLED.LEDModuleProperties.FirstOrDefault(x => x.PgmName == "ThermalResistanceJunction");
                if (objThermalResistanceOfJunction != null && twmoduleBaseType.ThermalResistanceJunction != null)
                {
                    objThermalResistanceOfJunction.SetValue = twmoduleBaseType.ThermalResistanceJunction.Value.ToString(System.Globalization.CultureInfo.InvariantCulture);
                }

                // Rated current, flux against current, colour coordinates against current, forward
                // voltage, temperature, and flux and colour against temperature each come as Min,
                // Med and Max points. The three CH1 points come first, then the three CH2 points.
                // Keys take the form Quantity-Min-CH1 and pair with the source property
                // QuantityMinCH1.
                var objRatedCurrentOfLedMinCH1 = objTWLED.LEDModuleProperties.FirstOrDefault(x => x.PgmName == "RatedCurrentOfLedMin-CH1");
                if (objRatedCurrentOfLedMinCH1 != null && twmoduleBaseType.RatedCurrentOfLedMinCH1 != null)
                {
                    objRatedCurrentOfLedMinCH1.SetValue = twmoduleBaseType.RatedCurrentOfLedMinCH1.Value.ToString(System.Globalization.CultureInfo.InvariantCulture);
                }

                var objRatedCurrentOfLedMedCH1 = objTWLED.LEDModuleProperties.FirstOrDefault(x => x.PgmName == "RatedCurrentOfLedMed-CH1");
                if (objRatedCurrentOfLedMedCH1 != null && twmoduleBaseType.RatedCurrentOfLedMedCH1 != null)
                {
                    objRatedCurrentOfLedMedCH1.SetValue = twmoduleBaseType.RatedCurrentOfLedMedCH1.Value.ToString(System.Globalization.CultureInfo.InvariantCulture);
                }

                var objRatedCurrentOfLedMaxCH1 = objTWLED.LEDModuleProperties.FirstOrDefault(x => x.PgmName == "RatedCurrentOfLedMax-CH1");
                if (objRatedCurrentOfLedMaxCH1 != null && twmoduleBaseType.RatedCurrentOfLedMaxCH1 != null)
                {
                    objRatedCurrentOfLedMaxCH1.SetValue = twmoduleBaseType.RatedCurrentOfLedMaxCH1.Value.ToString(System.Globalization.CultureInfo.InvariantCulture);
                }

                // The CH2 rated-current points start here and mirror the three CH1 blocks above.
                // Only the channel suffix changes in both the key and the source property.
                var objRatedCurrentOfLedMinCH2 = objTWLED.LEDModuleProperties.FirstOrDefault(x => x.PgmName == "RatedCurrentOfLedMin-CH2");
                if (objRatedCurrentOfLedMinCH2 != null && twmoduleBaseType.RatedCurrentOfLedMinCH2 != null)
                {
                    objRatedCurrentOfLedMinCH2.SetValue = twmoduleBaseType.RatedCurrentOfLedMinCH2.Value.ToString(System.Globalization.CultureInfo.InvariantCulture);
                }

                var objRatedCurrentOfLedMedCH2 = objTWLED.LEDModuleProperties.FirstOrDefault(x => x.PgmName == "RatedCurrentOfLedMed-CH2");
                if (objRatedCurrentOfLedMedCH2 != null && twmoduleBaseType.RatedCurrentOfLedMedCH2 != null)
                {
                    objRatedCurrentOfLedMedCH2.SetValue = twmoduleBaseType.RatedCurrentOfLedMedCH2.Value.ToString(System.Globalization.CultureInfo.InvariantCulture);
                }

                var objRatedCurrentOfLedMaxCH2 = objTWLED.LEDModuleProperties.FirstOrDefault(x => x.PgmName == "RatedCurrentOfLedMax-CH2");
                if (objRatedCurrentOfLedMaxCH2 != null && twmoduleBaseType.RatedCurrentOfLedMaxCH2 != null)
                {
                    objRatedCurrentOfLedMaxCH2.SetValue = twmoduleBaseType.RatedCurrentOfLedMaxCH2.Value.ToString(System.Globalization.CultureInfo.InvariantCulture);
                }

                // Keys for flux against current put "Current" between the quantity and the level.
                // For example, LuminousFlux-Current-Max-CH2 pairs with LuminousFluxCurrentMaxCH2.
                var objLuminousFluxCurrentMinCH1 = objTWLED.LEDModuleProperties.FirstOrDefault(x => x.PgmName == "LuminousFlux-Current-Min-CH1");
                if (objLuminousFluxCurrentMinCH1 != null && twmoduleBaseType.LuminousFluxCurrentMinCH1 != null)
                {
                    objLuminousFluxCurrentMinCH1.SetValue = twmoduleBaseType.LuminousFluxCurrentMinCH1.Value.ToString(System.Globalization.CultureInfo.InvariantCulture);
                }

                var objLuminousFluxCurrentMedCH1 = objTWLED.LEDModuleProperties.FirstOrDefault(x => x.PgmName == "LuminousFlux-Current-Med-CH1");
                if (objLuminousFluxCurrentMedCH1 != null && twmoduleBaseType.LuminousFluxCurrentMedCH1 != null)
                {
                    objLuminousFluxCurrentMedCH1.SetValue = twmoduleBaseType.LuminousFluxCurrentMedCH1.Value.ToString(System.Globalization.CultureInfo.InvariantCulture);
                }

                var objLuminousFluxCurrentMaxCH1 = objTWLED.LEDModuleProperties.FirstOrDefault(x => x.PgmName == "LuminousFlux-Current-Max-CH1");
                if (objLuminousFluxCurrentMaxCH1 != null && twmoduleBaseType.LuminousFluxCurrentMaxCH1 != null)
                {
                    objLuminousFluxCurrentMaxCH1.SetValue = twmoduleBaseType.LuminousFluxCurrentMaxCH1.Value.ToString(System.Globalization.CultureInfo.InvariantCulture);
                }

                var objLuminousFluxCurrentMinCH2 = objTWLED.LEDModuleProperties.FirstOrDefault(x => x.PgmName == "LuminousFlux-Current-Min-CH2");
                if (objLuminousFluxCurrentMinCH2 != null && twmoduleBaseType.LuminousFluxCurrentMinCH2 != null)
                {
                    objLuminousFluxCurrentMinCH2.SetValue = twmoduleBaseType.LuminousFluxCurrentMinCH2.Value.ToString(System.Globalization.CultureInfo.InvariantCulture);
                }

                var objLuminousFluxCurrentMedCH2 = objTWLED.LEDModuleProperties.FirstOrDefault(x => x.PgmName == "LuminousFlux-Current-Med-CH2");
                if (objLuminousFluxCurrentMedCH2 != null && twmoduleBaseType.LuminousFluxCurrentMedCH2 != null)
                {
                    objLuminousFluxCurrentMedCH2.SetValue = twmoduleBaseType.LuminousFluxCurrentMedCH2.Value.ToString(System.Globalization.CultureInfo.InvariantCulture);
                }

                var objLuminousFluxCurrentMaxCH2 = objTWLED.LEDModuleProperties.FirstOrDefault(x => x.PgmName == "LuminousFlux-Current-Max-CH2");
                if (objLuminousFluxCurrentMaxCH2 != null && twmoduleBaseType.LuminousFluxCurrentMaxCH2 != null)
                {
                    objLuminousFluxCurrentMaxCH2.SetValue = twmoduleBaseType.LuminousFluxCurrentMaxCH2.Value.ToString(System.Globalization.CultureInfo.InvariantCulture);
                }

                // Colour coordinates against current are split by axis. The X group for both
                // channels comes first, and the Y group follows from the
                // ColourCoordinate-Current-Y-Min-CH1 block. The axis letter sits before the level
                // in the key, as in ColourCoordinate-Current-X-Min-CH1.
                var objColourCoordinateMinCurrentCH1 = objTWLED.LEDModuleProperties.FirstOrDefault(x => x.PgmName == "ColourCoordinate-Current-X-Min-CH1");
                if (objColourCoordinateMinCurrentCH1 != null && twmoduleBaseType.ColourCoordinateCurrentXMinCH1 != null)
                {
                    objColourCoordinateMinCurrentCH1.SetValue = twmoduleBaseType.ColourCoordinateCurrentXMinCH1.Value.ToString(System.Globalization.CultureInfo.InvariantCulture);
                }

                var objColourCoordinateMedCurrentCH1 = objTWLED.LEDModuleProperties.FirstOrDefault(x => x.PgmName == "ColourCoordinate-Current-X-Med-CH1");
                if (objColourCoordinateMedCurrentCH1 != null && twmoduleBaseType.ColourCoordinateCurrentXMedCH1 != null)
                {
                    objColourCoordinateMedCurrentCH1.SetValue = twmoduleBaseType.ColourCoordinateCurrentXMedCH1.Value.ToString(System.Globalization.CultureInfo.InvariantCulture);
                }

                var objColourCoordinateMaxCurrentCH1 = objTWLED.LEDModuleProperties.FirstOrDefault(x => x.PgmName == "ColourCoordinate-Current-X-Max-CH1");
                if (objColourCoordinateMaxCurrentCH1 != null && twmoduleBaseType.ColourCoordinateCurrentXMaxCH1 != null)
                {
                    objColourCoordinateMaxCurrentCH1.SetValue = twmoduleBaseType.ColourCoordinateCurrentXMaxCH1.Value.ToString(System.Globalization.CultureInfo.InvariantCulture);
                }

                var objColourCoordinateMinCurrentCH2 = objTWLED.LEDModuleProperties.FirstOrDefault(x => x.PgmName == "ColourCoordinate-Current-X-Min-CH2");
                if (objColourCoordinateMinCurrentCH2 != null && twmoduleBaseType.ColourCoordinateCurrentXMinCH2 != null)
                {
                    objColourCoordinateMinCurrentCH2.SetValue = twmoduleBaseType.ColourCoordinateCurrentXMinCH2.Value.ToString(System.Globalization.CultureInfo.InvariantCulture);
                }

                var objColourCoordinateMedCurrentCH2 = objTWLED.LEDModuleProperties.FirstOrDefault(x => x.PgmName == "ColourCoordinate-Current-X-Med-CH2");
                if (objColourCoordinateMedCurrentCH2 != null && twmoduleBaseType.ColourCoordinateCurrentXMedCH2 != null)
                {
                    objColourCoordinateMedCurrentCH2.SetValue = twmoduleBaseType.ColourCoordinateCurrentXMedCH2.Value.ToString(System.Globalization.CultureInfo.InvariantCulture);
                }

                var objColourCoordinateMaxCurrentCH2 = objTWLED.LEDModuleProperties.FirstOrDefault(x => x.PgmName == "ColourCoordinate-Current-X-Max-CH2");
                if (objColourCoordinateMaxCurrentCH2 != null && twmoduleBaseType.ColourCoordinateCurrentXMaxCH2 != null)
                {
                    objColourCoordinateMaxCurrentCH2.SetValue = twmoduleBaseType.ColourCoordinateCurrentXMaxCH2.Value.ToString(System.Globalization.CultureInfo.InvariantCulture);
                }

                // The Y group mirrors the X group block for block. Only the axis letter changes,
                // in both the key and the source property, so a missing X write does not affect
                // the Y write and vice versa.
                var objColourCoordinateMinCurrentyCH1 = objTWLED.LEDModuleProperties.FirstOrDefault(x => x.PgmName == "ColourCoordinate-Current-Y-Min-CH1");
                if (objColourCoordinateMinCurrentyCH1 != null && twmoduleBaseType.ColourCoordinateCurrentYMinCH1 != null)
                {
                    objColourCoordinateMinCurrentyCH1.SetValue = twmoduleBaseType.ColourCoordinateCurrentYMinCH1.Value.ToString(System.Globalization.CultureInfo.InvariantCulture);
                }

                var objColourCoordinateMedCurrentyCH1 = objTWLED.LEDModuleProperties.FirstOrDefault(x => x.PgmName == "ColourCoordinate-Current-Y-Med-CH1");
                if (objColourCoordinateMedCurrentyCH1 != null && twmoduleBaseType.ColourCoordinateCurrentYMedCH1 != null)
                {
                    objColourCoordinateMedCurrentyCH1.SetValue = twmoduleBaseType.ColourCoordinateCurrentYMedCH1.Value.ToString(System.Globalization.CultureInfo.InvariantCulture);
                }

                var objColourCoordinateMaxyCurrentCH1 = objTWLED.LEDModuleProperties.FirstOrDefault(x => x.PgmName == "ColourCoordinate-Current-Y-Max-CH1");
                if (objColourCoordinateMaxyCurrentCH1 != null && twmoduleBaseType.ColourCoordinateCurrentYMaxCH1 != null)
                {
                    objColourCoordinateMaxyCurrentCH1.SetValue = twmoduleBaseType.ColourCoordinateCurrentYMaxCH1.Value.ToString(System.Globalization.CultureInfo.InvariantCulture);
                }

                var objColourCoordinateMinCurrentyCH2 = objTWLED.LEDModuleProperties.FirstOrDefault(x => x.PgmName == "ColourCoordinate-Current-Y-Min-CH2");
                if (objColourCoordinateMinCurrentyCH2 != null && twmoduleBaseType.ColourCoordinateCurrentYMinCH2 != null)
                {
                    objColourCoordinateMinCurrentyCH2.SetValue = twmoduleBaseType.ColourCoordinateCurrentYMinCH2.Value.ToString(System.Globalization.CultureInfo.InvariantCulture);
                }

                var objColourCoordinateMedCurrentyCH2 = objTWLED.LEDModuleProperties.FirstOrDefault(x => x.PgmName == "ColourCoordinate-Current-Y-Med-CH2");
                if (objColourCoordinateMedCurrentyCH2 != null && twmoduleBaseType.ColourCoordinateCurrentYMedCH2 != null)
                {
                    objColourCoordinateMedCurrentyCH2.SetValue = twmoduleBaseType.ColourCoordinateCurrentYMedCH2.Value.ToString(System.Globalization.CultureInfo.InvariantCulture);
                }

                var objColourCoordinateMaxyCurrentCH2 = objTWLED.LEDModuleProperties.FirstOrDefault(x => x.PgmName == "ColourCoordinate-Current-Y-Max-CH2");
                if (objColourCoordinateMaxyCurrentCH2 != null && twmoduleBaseType.ColourCoordinateCurrentYMaxCH2 != null)
                {
                    objColourCoordinateMaxyCurrentCH2.SetValue = twmoduleBaseType.ColourCoordinateCurrentYMaxCH2.Value.ToString(System.Globalization.CultureInfo.InvariantCulture);
                }

                // Forward voltage has three points per channel, with no "Current" or "Temperature"
                // part in the key.
                var objForwardVoltageMinCH1 = objTWLED.LEDModuleProperties.FirstOrDefault(x => x.PgmName == "ForwardVoltage-Min-CH1");
                if (objForwardVoltageMinCH1 != null && twmoduleBaseType.ForwardVoltageMinCH1 != null)
                {
                    objForwardVoltageMinCH1.SetValue = twmoduleBaseType.ForwardVoltageMinCH1.Value.ToString(System.Globalization.CultureInfo.InvariantCulture);
                }

                var objForwardVoltageMedCH1 = objTWLED.LEDModuleProperties.FirstOrDefault(x => x.PgmName == "ForwardVoltage-Med-CH1");
                if (objForwardVoltageMedCH1 != null && twmoduleBaseType.ForwardVoltageMedCH1 != null)
                {
                    objForwardVoltageMedCH1.SetValue = twmoduleBaseType.ForwardVoltageMedCH1.Value.ToString(System.Globalization.CultureInfo.InvariantCulture);
                }

                var objForwardVoltageMaxCH1 = objTWLED.LEDModuleProperties.FirstOrDefault(x => x.PgmName == "ForwardVoltage-Max-CH1");
                if (objForwardVoltageMaxCH1 != null && twmoduleBaseType.ForwardVoltageMaxCH1 != null)
                {
                    objForwardVoltageMaxCH1.SetValue = twmoduleBaseType.ForwardVoltageMaxCH1.Value.ToString(System.Globalization.CultureInfo.InvariantCulture);
                }

                var objForwardVoltageMinCH2 = objTWLED.LEDModuleProperties.FirstOrDefault(x => x.PgmName == "ForwardVoltage-Min-CH2");
                if (objForwardVoltageMinCH2 != null && twmoduleBaseType.ForwardVoltageMinCH2 != null)
                {
                    objForwardVoltageMinCH2.SetValue = twmoduleBaseType.ForwardVoltageMinCH2.Value.ToString(System.Globalization.CultureInfo.InvariantCulture);
                }

                var objForwardVoltageMedCH2 = objTWLED.LEDModuleProperties.FirstOrDefault(x => x.PgmName == "ForwardVoltage-Med-CH2");
                if (objForwardVoltageMedCH2 != null && twmoduleBaseType.ForwardVoltageMedCH2 != null)
                {
                    objForwardVoltageMedCH2.SetValue = twmoduleBaseType.ForwardVoltageMedCH2.Value.ToString(System.Globalization.CultureInfo.InvariantCulture);
                }

                var objForwardVoltageMaxCH2 = objTWLED.LEDModuleProperties.FirstOrDefault(x => x.PgmName == "ForwardVoltage-Max-CH2");
                if (objForwardVoltageMaxCH2 != null && twmoduleBaseType.ForwardVoltageMaxCH2 != null)
                {
                    objForwardVoltageMaxCH2.SetValue = twmoduleBaseType.ForwardVoltageMaxCH2.Value.ToString(System.Globalization.CultureInfo.InvariantCulture);
                }

                // The temperature points are written here. The temperature-based groups that
                // follow, flux and colour coordinates, use the same Min/Med/Max-by-channel layout
                // with "Temperature" in place of "Current" in their keys.
                var objTemperatureMinCH1 = objTWLED.LEDModuleProperties.FirstOrDefault(x => x.PgmName == "Temperature-Min-CH1");
                if (objTemperatureMinCH1 != null && twmoduleBaseType.TemperatureMinCH1 != null)
                {
                    objTemperatureMinCH1.SetValue = twmoduleBaseType.TemperatureMinCH1.Value.ToString(System.Globalization.CultureInfo.InvariantCulture);
                }

                var objTemperatureMedCH1 = objTWLED.LEDModuleProperties.FirstOrDefault(x => x.PgmName == "Temperature-Med-CH1");
                if (objTemperatureMedCH1 != null && twmoduleBaseType.TemperatureMedCH1 != null)
                {
                    objTemperatureMedCH1.SetValue = twmoduleBaseType.TemperatureMedCH1.Value.ToString(System.Globalization.CultureInfo.InvariantCulture);
                }

                var objTemperatureMaxCH1 = objTWLED.LEDModuleProperties.FirstOrDefault(x => x.PgmName == "Temperature-Max-CH1");
                if (objTemperatureMaxCH1 != null && twmoduleBaseType.TemperatureMaxCH1 != null)
                {
                    objTemperatureMaxCH1.SetValue = twmoduleBaseType.TemperatureMaxCH1.Value.ToString(System.Globalization.CultureInfo.InvariantCulture);
                }

                var objTemperatureMinCH2 = objTWLED.LEDModuleProperties.FirstOrDefault(x => x.PgmName == "Temperature-Min-CH2");
                if (objTemperatureMinCH2 != null && twmoduleBaseType.TemperatureMinCH2 != null)
                {
                    objTemperatureMinCH2.SetValue = twmoduleBaseType.TemperatureMinCH2.Value.ToString(System.Globalization.CultureInfo.InvariantCulture);
                }

                var objTemperatureMedCH2 = objTWLED.LEDModuleProperties.FirstOrDefault(x => x.PgmName == "Temperature-Med-CH2");
                if (objTemperatureMedCH2 != null && twmoduleBaseType.TemperatureMedCH2 != null)
                {
                    objTemperatureMedCH2.SetValue = twmoduleBaseType.TemperatureMedCH2.Value.ToString(System.Globalization.CultureInfo.InvariantCulture);
                }

                var objTemperatureMaxCH2 = objTWLED.LEDModuleProperties.FirstOrDefault(x => x.PgmName == "Temperature-Max-CH2");
                if (objTemperatureMaxCH2 != null && twmoduleBaseType.TemperatureMaxCH2 != null)
                {
                    objTemperatureMaxCH2.SetValue = twmoduleBaseType.TemperatureMaxCH2.Value.ToString(System.Globalization.CultureInfo.InvariantCulture);
                }

                // The LuminousFlux-Temperature keys take the LuminousFluxTemperature properties.
                // They are separate entries from the LuminousFlux-Current ones above, so both sets
                // can be present and updated together.
                var objLumFluxTempMinCH1 = objTWLED.LEDModuleProperties.FirstOrDefault(x => x.PgmName == "LuminousFlux-Temperature-Min-CH1");
                if (objLumFluxTempMinCH1 != null && twmoduleBaseType.LuminousFluxTemperatureMinCH1 != null)
                {
                    objLumFluxTempMinCH1.SetValue = twmoduleBaseType.LuminousFluxTemperatureMinCH1.Value.ToString(System.Globalization.CultureInfo.InvariantCulture);
                }

                var objLumFluxTempMedCH1 = objTWLED.LEDModuleProperties.FirstOrDefault(x => x.PgmName == "LuminousFlux-Temperature-Med-CH1");
                if (objLumFluxTempMedCH1 != null && twmoduleBaseType.LuminousFluxTemperatureMedCH1 != null)
                {
                    objLumFluxTempMedCH1.SetValue = twmoduleBaseType.LuminousFluxTemperatureMedCH1.Value.ToString(System.Globalization.CultureInfo.InvariantCulture);
                }

                var objLumFluxTempMaxCH1 = objTWLED.LEDModuleProperties.FirstOrDefault(x => x.PgmName == "LuminousFlux-Temperature-Max-CH1");
                if (objLumFluxTempMaxCH1 != null && twmoduleBaseType.LuminousFluxTemperatureMaxCH1 != null)
                {
                    objLumFluxTempMaxCH1.SetValue = twmoduleBaseType.LuminousFluxTemperatureMaxCH1.Value.ToString(System.Globalization.CultureInfo.InvariantCulture);
                }

                var objLumFluxTempMinCH2 = objTWLED.LEDModuleProperties.FirstOrDefault(x => x.PgmName == "LuminousFlux-Temperature-Min-CH2");
                if (objLumFluxTempMinCH2 != null && twmoduleBaseType.LuminousFluxTemperatureMinCH2 != null)
                {
                    objLumFluxTempMinCH2.SetValue = twmoduleBaseType.LuminousFluxTemperatureMinCH2.Value.ToString(System.Globalization.CultureInfo.InvariantCulture);
                }

                var objLumFluxTempMedCH2 = objTWLED.LEDModuleProperties.FirstOrDefault(x => x.PgmName == "LuminousFlux-Temperature-Med-CH2");
                if (objLumFluxTempMedCH2 != null && twmoduleBaseType.LuminousFluxTemperatureMedCH2 != null)
                {
                    objLumFluxTempMedCH2.SetValue = twmoduleBaseType.LuminousFluxTemperatureMedCH2.Value.ToString(System.Globalization.CultureInfo.InvariantCulture);
                }

                var objLumFluxTempMaxCH2 = objTWLED.LEDModuleProperties.FirstOrDefault(x => x.PgmName == "LuminousFlux-Temperature-Max-CH2");
                if (objLumFluxTempMaxCH2 != null && twmoduleBaseType.LuminousFluxTemperatureMaxCH2 != null)
                {
                    objLumFluxTempMaxCH2.SetValue = twmoduleBaseType.LuminousFluxTemperatureMaxCH2.Value.ToString(System.Globalization.CultureInfo.InvariantCulture);
                }

                // Colour coordinates against temperature follow the same axis split as the
                // current-based set. X comes here for CH1 and CH2, and Y starts at the
                // ColourCoordinate-Temperature-Y-Min-CH1 block.
                var objColourCoordinateTempMinXCH1 = objTWLED.LEDModuleProperties.FirstOrDefault(x => x.PgmName == "ColourCoordinate-Temperature-X-Min-CH1");
                if (objColourCoordinateTempMinXCH1 != null && twmoduleBaseType.ColourCoordinateTemperatureXMinCH1 != null)
                {
                    objColourCoordinateTempMinXCH1.SetValue = twmoduleBaseType.ColourCoordinateTemperatureXMinCH1.Value.ToString(System.Globalization.CultureInfo.InvariantCulture);
                }

                var objColourCoordinateTempMedXCH1 = objTWLED.LEDModuleProperties.FirstOrDefault(x => x.PgmName == "ColourCoordinate-Temperature-X-Med-CH1");
                if (objColourCoordinateTempMedXCH1 != null && twmoduleBaseType.ColourCoordinateTemperatureXMedCH1 != null)
                {
                    objColourCoordinateTempMedXCH1.SetValue = twmoduleBaseType.ColourCoordinateTemperatureXMedCH1.Value.ToString(System.Globalization.CultureInfo.InvariantCulture);
                }

                var objColourCoordinateTempMaxXCH1 = objTWLED.LEDModuleProperties.FirstOrDefault(x => x.PgmName == "ColourCoordinate-Temperature-X-Max-CH1");
                if (objColourCoordinateTempMaxXCH1 != null && twmoduleBaseType.ColourCoordinateTemperatureXMaxCH1 != null)
                {
                    objColourCoordinateTempMaxXCH1.SetValue = twmoduleBaseType.ColourCoordinateTemperatureXMaxCH1.Value.ToString(System.Globalization.CultureInfo.InvariantCulture);
                }

                var objColourCoordinateTempMinXCH2 = objTWLED.LEDModuleProperties.FirstOrDefault(x => x.PgmName == "ColourCoordinate-Temperature-X-Min-CH2");
                if (objColourCoordinateTempMinXCH2 != null && twmoduleBaseType.ColourCoordinateTemperatureXMinCH2 != null)
                {
                    objColourCoordinateTempMinXCH2.SetValue = twmoduleBaseType.ColourCoordinateTemperatureXMinCH2.Value.ToString(System.Globalization.CultureInfo.InvariantCulture);
                }

                var objColourCoordinateTempMedXCH2 = objTWLED.LEDModuleProperties.FirstOrDefault(x => x.PgmName == "ColourCoordinate-Temperature-X-Med-CH2");
                if (objColourCoordinateTempMedXCH2 != null && twmoduleBaseType.ColourCoordinateTemperatureXMedCH2 != null)
                {
                    objColourCoordinateTempMedXCH2.SetValue = twmoduleBaseType.ColourCoordinateTemperatureXMedCH2.Value.ToString(System.Globalization.CultureInfo.InvariantCulture);
                }

                var objColourCoordinateTempMaxXCH2 = objTWLED.LEDModuleProperties.FirstOrDefault(x => x.PgmName == "ColourCoordinate-Temperature-X-Max-CH2");
                if (objColourCoordinateTempMaxXCH2 != null && twmoduleBaseType.ColourCoordinateTemperatureXMaxCH2 != null)
                {
                    objColourCoordinateTempMaxXCH2.SetValue = twmoduleBaseType.ColourCoordinateTemperatureXMaxCH2.Value.ToString(System.Globalization.CultureInfo.InvariantCulture);
                }

                // The Y axis against temperature is the last three-point group in this method.
                var objColourCoordinateTempMinYCH1 = objTWLED.LEDModuleProperties.FirstOrDefault(x => x.PgmName == "ColourCoordinate-Temperature-Y-Min-CH1");
                if (objColourCoordinateTempMinYCH1 != null && twmoduleBaseType.ColourCoordinateTemperatureYMinCH1 != null)
                {
                    objColourCoordinateTempMinYCH1.SetValue = twmoduleBaseType.ColourCoordinateTemperatureYMinCH1.Value.ToString(System.Globalization.CultureInfo.InvariantCulture);
                }

                var objColourCoordinateTempMedYCH1 = objTWLED.LEDModuleProperties.FirstOrDefault(x => x.PgmName == "ColourCoordinate-Temperature-Y-Med-CH1");
                if (objColourCoordinateTempMedYCH1 != null && twmoduleBaseType.ColourCoordinateTemperatureYMedCH1 != null)
                {
                    objColourCoordinateTempMedYCH1.SetValue = twmoduleBaseType.ColourCoordinateTemperatureYMedCH1.Value.ToString(System.Globalization.CultureInfo.InvariantCulture);
                }

                var objColourCoordinateTempMaxYCH1 = objTWLED.LEDModuleProperties.FirstOrDefault(x => x.PgmName == "ColourCoordinate-Temperature-Y-Max-CH1");
                if (objColourCoordinateTempMaxYCH1 != null && twmoduleBaseType.ColourCoordinateTemperatureYMaxCH1 != null)
                {
                    objColourCoordinateTempMaxYCH1.SetValue = twmoduleBaseType.ColourCoordinateTemperatureYMaxCH1.Value.ToString(System.Globalization.CultureInfo.InvariantCulture);
                }

                var objColourCoordinateTempMinYCH2 = objTWLED.LEDModuleProperties.FirstOrDefault(x => x.PgmName == "ColourCoordinate-Temperature-Y-Min-CH2");
                if (objColourCoordinateTempMinYCH2 != null && twmoduleBaseType.ColourCoordinateTemperatureYMinCH2 != null)
                {
                    objColourCoordinateTempMinYCH2.SetValue = twmoduleBaseType.ColourCoordinateTemperatureYMinCH2.Value.ToString(System.Globalization.CultureInfo.InvariantCulture);
                }

                var objColourCoordinateTempMedYCH2 = objTWLED.LEDModuleProperties.FirstOrDefault(x => x.PgmName == "ColourCoordinate-Temperature-Y-Med-CH2");
                if (objColourCoordinateTempMedYCH2 != null && twmoduleBaseType.ColourCoordinateTemperatureYMedCH2 != null)
                {
                    objColourCoordinateTempMedYCH2.SetValue = twmoduleBaseType.ColourCoordinateTemperatureYMedCH2.Value.ToString(System.Globalization.CultureInfo.InvariantCulture);
                }

                var objColourCoordinateTempMaxYCH2 = objTWLED.LEDModuleProperties.FirstOrDefault(x => x.PgmName == "ColourCoordinate-Temperature-Y-Max-CH2");
                if (objColourCoordinateTempMaxYCH2 != null && twmoduleBaseType != null && twmoduleBaseType.ColourCoordinateTemperatureYMaxCH2 != null)
                {
                    objColourCoordinateTempMaxYCH2.SetValue = twmoduleBaseType.ColourCoordinateTemperatureYMaxCH2.Value.ToString(System.Globalization.CultureInfo.InvariantCulture);
                }

                // From here, keys use Led0/Led1 naming instead of CH1/CH2, and each channel has
                // one value instead of three points. This covers flux and the X and Y colour
                // coordinates.
                var objFluxLed0 = objTWLED.LEDModuleProperties.FirstOrDefault(x => x.PgmName == "Flux-Led0");
                if (objFluxLed0 != null && twmoduleBaseType != null && twmoduleBaseType.LuminousFluxCH1 != null)
                {
                    objFluxLed0.SetValue = twmoduleBaseType.LuminousFluxCH1.Value.ToString(System.Globalization.CultureInfo.InvariantCulture);
                }
                var objFluxLed1 = objTWLED.LEDModuleProperties.FirstOrDefault(x => x.PgmName == "Flux-Led1");
                if (objFluxLed1 != null && twmoduleBaseType != null && twmoduleBaseType.LuminousFluxCH2 != null)
                {
                    objFluxLed1.SetValue = twmoduleBaseType.LuminousFluxCH2.Value.ToString(System.Globalization.CultureInfo.InvariantCulture);
                }

                // X-Led0 and X-Led1 take ColourCoordinateXCH1 and ColourCoordinateXCH2. These are
                // separate source fields from the current- and temperature-dependent X points
                // written above, so filling those does not fill these.
                var objXLed0 = objTWLED.LEDModuleProperties.FirstOrDefault(x => x.PgmName == "X-Led0");
                if (objXLed0 != null && twmoduleBaseType != null && twmoduleBaseType.ColourCoordinateXCH1 != null)
                {
                    objXLed0.SetValue = twmoduleBaseType.ColourCoordinateXCH1.Value.ToString(System.Globalization.CultureInfo.InvariantCulture);
                }
                var objXLed1 = objTWLED.LEDModuleProperties.FirstOrDefault(x => x.PgmName == "X-Led1");
                if (objXLed1 != null && twmoduleBaseType != null && twmoduleBaseType.ColourCoordinateXCH2 != null)
                {
                    objXLed1.SetValue = twmoduleBaseType.ColourCoordinateXCH2.Value.ToString(System.Globalization.CultureInfo.InvariantCulture);
                }

                // Y-Led0 and Y-Led1 take ColourCoordinateYCH1 and ColourCoordinateYCH2, with the
                // same zero-to-one index shift.
                var objYLed0 = objTWLED.LEDModuleProperties.FirstOrDefault(x => x.PgmName == "Y-Led0");
                if (objYLed0 != null && twmoduleBaseType != null && twmoduleBaseType.ColourCoordinateYCH1 != null)
                {
                    objYLed0.SetValue = twmoduleBaseType.ColourCoordinateYCH1.Value.ToString(System.Globalization.CultureInfo.InvariantCulture);
                }
                var objYLed1 = objTWLED.LEDModuleProperties.FirstOrDefault(x => x.PgmName == "Y-Led1");
                if (objYLed1 != null && twmoduleBaseType != null && twmoduleBaseType.ColourCoordinateYCH2 != null)
                {
                    objYLed1.SetValue = twmoduleBaseType.ColourCoordinateYCH2.Value.ToString(System.Globalization.CultureInfo.InvariantCulture);
                }

                // Tmod_Ch0 and Tmod_Ch1 take ModuleTempNominalFluxCH1 and
                // ModuleTempNominalFluxCH2, again mapping index 0 to CH1 and 1 to CH2.
                var objTmod_Ch0 = objTWLED.LEDModuleProperties.FirstOrDefault(x => x.PgmName == "Tmod_Ch0");
                if (objTmod_Ch0 != null && twmoduleBaseType != null && twmoduleBaseType.ModuleTempNominalFluxCH1 != null)
                {
                    objTmod_Ch0.SetValue = twmoduleBaseType.ModuleTempNominalFluxCH1.Value.ToString(System.Globalization.CultureInfo.InvariantCulture);
                }
                var objTmod_Ch1 = objTWLED.LEDModuleProperties.FirstOrDefault(x => x.PgmName == "Tmod_Ch1");
                if (objTmod_Ch1 != null && twmoduleBaseType != null && twmoduleBaseType.ModuleTempNominalFluxCH2 != null)
                {
                    objTmod_Ch1.SetValue = twmoduleBaseType.ModuleTempNominalFluxCH2.Value.ToString(System.Globalization.CultureInfo.InvariantCulture);
                }

                // The single key Ta takes ModuleTempMinFlux. The key and the source property share
                // no wording, so this pairing has to be kept by hand if either name changes.
                var objTmod_Ta = objTWLED.LEDModuleProperties.FirstOrDefault(x => x.PgmName == "Ta");
                if (objTmod_Ta != null && twmoduleBaseType != null && twmoduleBaseType.ModuleTempMinFlux != null)
                {
                    objTmod_Ta.SetValue = twmoduleBaseType.ModuleTempMinFlux.Value.ToString(System.Globalization.CultureInfo.InvariantCulture);
                }
                // The returned module carries the shared list with all writes applied. Entries
                // that were addressed but had null input keep their loaded values. Entries in the
                // list that no key names pass through unchanged.
                return objTWLED;
            }
            // This line is reached only when the argument is null. The missing-reference case
            // returns earlier, inside the guarded block.
            return null;
        }

        #endregion
    }
}
