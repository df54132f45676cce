/*
 * Builds a TWLEDModule from a TWLEDModuleBaseType. It copies the identity fields and takes the
 * property list of the reference module that TWLEDModuleBL.Instance returns for the same
 * LEDModuleType under TWLEDModuleSaveSetting.NewVersion. It then passes each non-null value from
 * the input to UpdateDefaultValues under a fixed string key. Control runs straight through one
 * method with no loops, and each input field has its own null check and its own call. The result
 * is null when the input is null or when no usable reference property list exists, so callers must
 * check for null before using the module. The reference lookup must come before the update calls,
 * because every call receives the new module only after its property list has been set from that
 * reference.
 */
using Syrovio.Tuner4TRONIC.Common;
using Syrovio.Tuner4TRONIC.DataModel;
using Syrovio.Tuner4TRONIC.DevelopmentSettings;
using System.Linq;
using System.Collections.Generic;
namespace Syrovio.Tuner4TRONIC.BL
{
    public partial class TunableWhiteAdvanced
    {
        #region MPC Property Value Update
        /// <summary>
        /// Get Updated MPC Property Value For Customized TWLED Module
        /// </summary>
        internal static TWLEDModule GetupdatedMPCPropertyValueForCustomizedTWLEDModule(TWLEDModuleBaseType twmoduleBaseType)
        {
            // A null input skips all the work and falls through to the final return null, with no
            // exception thrown for it.
            if (twmoduleBaseType != null)
            {
                // The result is a new object, so the assignments below write only to it and not to
                // the input. The input is still passed to every UpdateDefaultValues call below,
                // alongside this module.
                TWLEDModule twModuleFromDevice = new TWLEDModule();
                // The identity fields (ID, name, type and IsCustomType) are copied as they are.
                // LEDModuleType is also the value that selects the reference module just below, so
                // the returned module carries the same type value that chose its property list.
                twModuleFromDevice.LEDModuleID = twmoduleBaseType.LEDModuleID;
                twModuleFromDevice.LEDModuleName = twmoduleBaseType.LEDModuleName;
                twModuleFromDevice.LEDModuleType = twmoduleBaseType.LEDModuleType;
                twModuleFromDevice.IsCustomType = twmoduleBaseType.IsCustomType;
                twModuleFromDevice.LEDModuleProperties = new List<MPCTWLEDModuleProperty>();
                // The reference is looked up by the input's LEDModuleType with
                // TWLEDModuleSaveSetting.NewVersion. The device-side values further down are
                // passed along with the module that holds this reference's list, so a type with no
                // reference entry cannot produce a result.
                TWLEDModule twModuleFromSetting = TWLEDModuleBL.Instance.GetTWLEDModuleBaseReference(twmoduleBaseType.LEDModuleType, TWLEDModuleSaveSetting.NewVersion);
                // Three failure cases share one exit: no reference module, a reference whose
                // LEDModuleProperties is null, or an empty list. Any() runs only after both null
                // checks have passed, because || stops at the first true operand, so it never runs
                // on a null list.
                if (twModuleFromSetting == null || twModuleFromSetting.LEDModuleProperties == null || !twModuleFromSetting.LEDModuleProperties.Any())
                {
                    // Returning null here discards the identity fields already copied. Callers get
                    // no partially filled module and cannot tell this case apart from a null
                    // input.
                    return null;
                }
                // This list, not the empty one created a few lines above, is what the returned
                // module carries into the UpdateDefaultValues calls below.
                twModuleFromDevice.LEDModuleProperties = twModuleFromSetting.LEDModuleProperties;
                // Each block below follows one pattern: a null field makes no call, and a non-null
                // field is passed together with the input, the new module and one fixed key
                // string. CH1 and CH2 are separate calls with their own keys; for example,
                // ParallelLEDstringsperLEDChannelCH1 goes with
                // "ParallelLEDstringsperLED-Channel-CH1".
                if (twmoduleBaseType.ParallelLEDstringsperLEDChannelCH1 != null)
                {
                    UpdateDefaultValues(twmoduleBaseType, twModuleFromDevice, "ParallelLEDstringsperLED-Channel-CH1", twmoduleBaseType.ParallelLEDstringsperLEDChannelCH1);
                }
                if (twmoduleBaseType.ParallelLEDstringsperLEDChannelCH2 != null)
                {
                    UpdateDefaultValues(twmoduleBaseType, twModuleFromDevice, "ParallelLEDstringsperLED-Channel-CH2", twmoduleBaseType.ParallelLEDstringsperLEDChannelCH2);
                }
                
                // The LED-count keys have the same shape as the parallel-string keys, with hyphens
                // around "Channel" that the field names lack, so LEDInOneStringperLEDChannelCH2 is
                // sent as "LEDInOneStringperLED-Channel-CH2".
                if (twmoduleBaseType.LEDInOneStringperLEDChannelCH1 != null)
                {
                    UpdateDefaultValues(twmoduleBaseType, twModuleFromDevice, "LEDInOneStringperLED-Channel-CH1", twmoduleBaseType.LEDInOneStringperLEDChannelCH1);
                }
                if (twmoduleBaseType.LEDInOneStringperLEDChannelCH2 != null)
                {
                    UpdateDefaultValues(twmoduleBaseType, twModuleFromDevice, "LEDInOneStringperLED-Channel-CH2", twmoduleBaseType.LEDInOneStringperLEDChannelCH2);
                }
                // Key text is not derived from the field name: RatedvoltageofLEDCH1 is sent as
                // "RatedVoltageLEDCH1", which drops "of" and has no hyphen before CH1, unlike most
                // keys here. Keys are literal strings, so renaming a field does not change its
                // key.
                if (twmoduleBaseType.RatedvoltageofLEDCH1 != null)
                {
                    UpdateDefaultValues(twmoduleBaseType, twModuleFromDevice, "RatedVoltageLEDCH1", twmoduleBaseType.RatedvoltageofLEDCH1);
                }
                if (twmoduleBaseType.RatedvoltageofLEDCH2 != null)
                {
                    UpdateDefaultValues(twmoduleBaseType, twModuleFromDevice, "RatedVoltageLEDCH2", twmoduleBaseType.RatedvoltageofLEDCH2);
                }
                // The key is identical to the field name. Like ModuleTempMinFlux and the Physical
                // pair at the end, it carries no channel suffix, so only one call is made for it.
                if (twmoduleBaseType.ThermalResistanceJunction != null)
                {
                    UpdateDefaultValues(twmoduleBaseType, twModuleFromDevice, "ThermalResistanceJunction", twmoduleBaseType.ThermalResistanceJunction);
                }
                // From here, the rated-current, flux, colour-coordinate, forward-voltage and
                // temperature groups each use three levels (Min, Med and Max) for two channels.
                // That gives six calls per group, in the order Min, Med, Max for CH1 and then for
                // CH2.
                if (twmoduleBaseType.RatedCurrentOfLedMinCH1 != null)
                {
                    UpdateDefaultValues(twmoduleBaseType, twModuleFromDevice, "RatedCurrentOfLedMin-CH1", twmoduleBaseType.RatedCurrentOfLedMinCH1);
                }
                if (twmoduleBaseType.RatedCurrentOfLedMedCH1 != null)
                {
                    UpdateDefaultValues(twmoduleBaseType, twModuleFromDevice, "RatedCurrentOfLedMed-CH1", twmoduleBaseType.RatedCurrentOfLedMedCH1);
                }
                if (twmoduleBaseType.RatedCurrentOfLedMaxCH1 != null)
                {
                    UpdateDefaultValues(twmoduleBaseType, twModuleFromDevice, "RatedCurrentOfLedMax-CH1", twmoduleBaseType.RatedCurrentOfLedMaxCH1);
                }
                if (twmoduleBaseType.RatedCurrentOfLedMinCH2 != null)
                {
                    UpdateDefaultValues(twmoduleBaseType, twModuleFromDevice, "RatedCurrentOfLedMin-CH2", twmoduleBaseType.RatedCurrentOfLedMinCH2);
                }
                if (twmoduleBaseType.RatedCurrentOfLedMedCH2 != null)
                {
                    UpdateDefaultValues(twmoduleBaseType, twModuleFromDevice, "RatedCurrentOfLedMed-CH2", twmoduleBaseType.RatedCurrentOfLedMedCH2);
                }
                if (twmoduleBaseType.RatedCurrentOfLedMaxCH2 != null)
                {
                    UpdateDefaultValues(twmoduleBaseType, twModuleFromDevice, "RatedCurrentOfLedMax-CH2", twmoduleBaseType.RatedCurrentOfLedMaxCH2);
                }
                // Current-dependent flux values use keys of the form
                // LuminousFlux-Current-<level>-<channel>, so LuminousFluxCurrentMinCH1 is sent as
                // "LuminousFlux-Current-Min-CH1". The temperature-dependent flux group further
                // down uses the same shape with Temperature in place of Current.
                if (twmoduleBaseType.LuminousFluxCurrentMinCH1 != null)
                {
                    UpdateDefaultValues(twmoduleBaseType, twModuleFromDevice, "LuminousFlux-Current-Min-CH1", twmoduleBaseType.LuminousFluxCurrentMinCH1);
                }
                if (twmoduleBaseType.LuminousFluxCurrentMedCH1 != null)
                {
                    UpdateDefaultValues(twmoduleBaseType, twModuleFromDevice, "LuminousFlux-Current-Med-CH1", twmoduleBaseType.LuminousFluxCurrentMedCH1);
                }
                if (twmoduleBaseType.LuminousFluxCurrentMaxCH1 != null)
                {
                    UpdateDefaultValues(twmoduleBaseType, twModuleFromDevice, "LuminousFlux-Current-Max-CH1", twmoduleBaseType.LuminousFluxCurrentMaxCH1);
                }
                if (twmoduleBaseType.LuminousFluxCurrentMinCH2 != null)
                {
                    UpdateDefaultValues(twmoduleBaseType, twModuleFromDevice, "LuminousFlux-Current-Min-CH2", twmoduleBaseType.LuminousFluxCurrentMinCH2);
                }
                if (twmoduleBaseType.LuminousFluxCurrentMedCH2 != null)
                {
                    UpdateDefaultValues(twmoduleBaseType, twModuleFromDevice, "LuminousFlux-Current-Med-CH2", twmoduleBaseType.LuminousFluxCurrentMedCH2);
                }
                if (twmoduleBaseType.LuminousFluxCurrentMaxCH2 != null)
                {
                    UpdateDefaultValues(twmoduleBaseType, twModuleFromDevice, "LuminousFlux-Current-Max-CH2", twmoduleBaseType.LuminousFluxCurrentMaxCH2);
                }
                // Colour coordinates are split into separate X and Y fields, each with its own six
                // calls. The X fields for both channels are handled before any Y field.
                if (twmoduleBaseType.ColourCoordinateCurrentXMinCH1 != null)
                {
                    UpdateDefaultValues(twmoduleBaseType, twModuleFromDevice, "ColourCoordinate-Current-X-Min-CH1", twmoduleBaseType.ColourCoordinateCurrentXMinCH1);
                }
                if (twmoduleBaseType.ColourCoordinateCurrentXMedCH1 != null)
                {
                    UpdateDefaultValues(twmoduleBaseType, twModuleFromDevice, "ColourCoordinate-Current-X-Med-CH1", twmoduleBaseType.ColourCoordinateCurrentXMedCH1);
                }
                if (twmoduleBaseType.ColourCoordinateCurrentXMaxCH1 != null)
                {
                    UpdateDefaultValues(twmoduleBaseType, twModuleFromDevice, "ColourCoordinate-Current-X-Max-CH1", twmoduleBaseType.ColourCoordinateCurrentXMaxCH1);
                }
                if (twmoduleBaseType.ColourCoordinateCurrentXMinCH2 != null)
                {
                    UpdateDefaultValues(twmoduleBaseType, twModuleFromDevice, "ColourCoordinate-Current-X-Min-CH2", twmoduleBaseType.ColourCoordinateCurrentXMinCH2);
                }
                if (twmoduleBaseType.ColourCoordinateCurrentXMedCH2 != null)
                {
                    UpdateDefaultValues(twmoduleBaseType, twModuleFromDevice, "ColourCoordinate-Current-X-Med-CH2", twmoduleBaseType.ColourCoordinateCurrentXMedCH2);
                }
                if (twmoduleBaseType.ColourCoordinateCurrentXMaxCH2 != null)
                {
                    UpdateDefaultValues(twmoduleBaseType, twModuleFromDevice, "ColourCoordinate-Current-X-Max-CH2", twmoduleBaseType.ColourCoordinateCurrentXMaxCH2);
                }
                // The Y group mirrors the X group above key for key, with Y in place of X, e.g.
                // ColourCoordinateCurrentYMinCH1 is sent as "ColourCoordinate-Current-Y-Min-CH1".
                if (twmoduleBaseType.ColourCoordinateCurrentYMinCH1 != null)
                {
                    UpdateDefaultValues(twmoduleBaseType, twModuleFromDevice, "ColourCoordinate-Current-Y-Min-CH1", twmoduleBaseType.ColourCoordinateCurrentYMinCH1);
                }
                if (twmoduleBaseType.ColourCoordinateCurrentYMedCH1 != null)
                {
                    UpdateDefaultValues(twmoduleBaseType, twModuleFromDevice, "ColourCoordinate-Current-Y-Med-CH1", twmoduleBaseType.ColourCoordinateCurrentYMedCH1);
                }
                if (twmoduleBaseType.ColourCoordinateCurrentYMaxCH1 != null)
                {
                    UpdateDefaultValues(twmoduleBaseType, twModuleFromDevice, "ColourCoordinate-Current-Y-Max-CH1", twmoduleBaseType.ColourCoordinateCurrentYMaxCH1);
                }
                if (twmoduleBaseType.ColourCoordinateCurrentYMinCH2 != null)
                {
                    UpdateDefaultValues(twmoduleBaseType, twModuleFromDevice, "ColourCoordinate-Current-Y-Min-CH2", twmoduleBaseType.ColourCoordinateCurrentYMinCH2);
                }
                if (twmoduleBaseType.ColourCoordinateCurrentYMedCH2 != null)
                {
                    UpdateDefaultValues(twmoduleBaseType, twModuleFromDevice, "ColourCoordinate-Current-Y-Med-CH2", twmoduleBaseType.ColourCoordinateCurrentYMedCH2);
                }
                if (twmoduleBaseType.ColourCoordinateCurrentYMaxCH2 != null)
                {
                    UpdateDefaultValues(twmoduleBaseType, twModuleFromDevice, "ColourCoordinate-Current-Y-Max-CH2", twmoduleBaseType.ColourCoordinateCurrentYMaxCH2);
                }
                // Forward voltage follows the same six-call Min/Med/Max, CH1/CH2 pattern. Each
                // level is checked on its own, so an input with only the two Max values set
                // produces only the two Max calls.
                if (twmoduleBaseType.ForwardVoltageMinCH1 != null)
                {
                    UpdateDefaultValues(twmoduleBaseType, twModuleFromDevice, "ForwardVoltage-Min-CH1", twmoduleBaseType.ForwardVoltageMinCH1);
                }
                if (twmoduleBaseType.ForwardVoltageMedCH1 != null)
                {
                    UpdateDefaultValues(twmoduleBaseType, twModuleFromDevice, "ForwardVoltage-Med-CH1", twmoduleBaseType.ForwardVoltageMedCH1);
                }
                if (twmoduleBaseType.ForwardVoltageMaxCH1 != null)
                {
                    UpdateDefaultValues(twmoduleBaseType, twModuleFromDevice, "ForwardVoltage-Max-CH1", twmoduleBaseType.ForwardVoltageMaxCH1);
                }
                if (twmoduleBaseType.ForwardVoltageMinCH2 != null)
                {
                    UpdateDefaultValues(twmoduleBaseType, twModuleFromDevice, "ForwardVoltage-Min-CH2", twmoduleBaseType.ForwardVoltageMinCH2);
                }
                if (twmoduleBaseType.ForwardVoltageMedCH2 != null)
                {
                    UpdateDefaultValues(twmoduleBaseType, twModuleFromDevice, "ForwardVoltage-Med-CH2", twmoduleBaseType.ForwardVoltageMedCH2);
                }
                if (twmoduleBaseType.ForwardVoltageMaxCH2 != null)
                {
                    UpdateDefaultValues(twmoduleBaseType, twModuleFromDevice, "ForwardVoltage-Max-CH2", twmoduleBaseType.ForwardVoltageMaxCH2);
                }
                // Temperature keys have the plain form Temperature-<level>-<channel>. They are
                // separate from the flux and colour keys with Temperature in their names that
                // follow.
                if (twmoduleBaseType.TemperatureMinCH1 != null)
                {
                    UpdateDefaultValues(twmoduleBaseType, twModuleFromDevice, "Temperature-Min-CH1", twmoduleBaseType.TemperatureMinCH1);
                }
                if (twmoduleBaseType.TemperatureMedCH1 != null)
                {
                    UpdateDefaultValues(twmoduleBaseType, twModuleFromDevice, "Temperature-Med-CH1", twmoduleBaseType.TemperatureMedCH1);
                }
                if (twmoduleBaseType.TemperatureMaxCH1 != null)
                {
                    UpdateDefaultValues(twmoduleBaseType, twModuleFromDevice, "Temperature-Max-CH1", twmoduleBaseType.TemperatureMaxCH1);
                }
                if (twmoduleBaseType.TemperatureMinCH2 != null)
                {
                    UpdateDefaultValues(twmoduleBaseType, twModuleFromDevice, "Temperature-Min-CH2", twmoduleBaseType.TemperatureMinCH2);
                }
                if (twmoduleBaseType.TemperatureMedCH2 != null)
                {
                    UpdateDefaultValues(twmoduleBaseType, twModuleFromDevice, "Temperature-Med-CH2", twmoduleBaseType.TemperatureMedCH2);
                }
                if (twmoduleBaseType.TemperatureMaxCH2 != null)
                {
                    UpdateDefaultValues(twmoduleBaseType, twModuleFromDevice, "Temperature-Max-CH2", twmoduleBaseType.TemperatureMaxCH2);
                }
                // The temperature-dependent flux and colour-coordinate groups repeat the
                // current-dependent ones, with Temperature in place of Current in both the field
                // names and the keys.
                if (twmoduleBaseType.LuminousFluxTemperatureMinCH1 != null)
                {
                    UpdateDefaultValues(twmoduleBaseType, twModuleFromDevice, "LuminousFlux-Temperature-Min-CH1", twmoduleBaseType.LuminousFluxTemperatureMinCH1);
                }
                if (twmoduleBaseType.LuminousFluxTemperatureMedCH1 != null)
                {
                    UpdateDefaultValues(twmoduleBaseType, twModuleFromDevice, "LuminousFlux-Temperature-Med-CH1", twmoduleBaseType.LuminousFluxTemperatureMedCH1);
                }
                if (twmoduleBaseType.LuminousFluxTemperatureMaxCH1 != null)
                {
                    UpdateDefaultValues(twmoduleBaseType, twModuleFromDevice, "LuminousFlux-Temperature-Max-CH1", twmoduleBaseType.LuminousFluxTemperatureMaxCH1);
                }
                if (twmoduleBaseType.LuminousFluxTemperatureMinCH2 != null)
                {
                    UpdateDefaultValues(twmoduleBaseType, twModuleFromDevice, "LuminousFlux-Temperature-Min-CH2", twmoduleBaseType.LuminousFluxTemperatureMinCH2);
                }
                if (twmoduleBaseType.LuminousFluxTemperatureMedCH2 != null)
                {
                    UpdateDefaultValues(twmoduleBaseType, twModuleFromDevice, "LuminousFlux-Temperature-Med-CH2", twmoduleBaseType.LuminousFluxTemperatureMedCH2);
                }
                if (twmoduleBaseType.LuminousFluxTemperatureMaxCH2 != null)
                {
                    UpdateDefaultValues(twmoduleBaseType, twModuleFromDevice, "LuminousFlux-Temperature-Max-CH2", twmoduleBaseType.LuminousFluxTemperatureMaxCH2);
                }
                if (twmoduleBaseType.ColourCoordinateTemperatureXMinCH1 != null)
                {
                    UpdateDefaultValues(twmoduleBaseType, twModuleFromDevice, "ColourCoordinate-Temperature-X-Min-CH1", twmoduleBaseType.ColourCoordinateTemperatureXMinCH1);
                }
                if (twmoduleBaseType.ColourCoordinateTemperatureXMedCH1 != null)
                {
                    UpdateDefaultValues(twmoduleBaseType, twModuleFromDevice, "ColourCoordinate-Temperature-X-Med-CH1", twmoduleBaseType.ColourCoordinateTemperatureXMedCH1);
                }
                if (twmoduleBaseType.ColourCoordinateTemperatureXMaxCH1 != null)
                {
                    UpdateDefaultValues(twmoduleBaseType, twModuleFromDevice, "ColourCoordinate-Temperature-X-Max-CH1", twmoduleBaseType.ColourCoordinateTemperatureXMaxCH1);
                }
                if (twmoduleBaseType.ColourCoordinateTemperatureXMinCH2 != null)
                {
                    UpdateDefaultValues(twmoduleBaseType, twModuleFromDevice, "ColourCoordinate-Temperature-X-Min-CH2", twmoduleBaseType.ColourCoordinateTemperatureXMinCH2);
                }
                if (twmoduleBaseType.ColourCoordinateTemperatureXMedCH2 != null)
                {
                    UpdateDefaultValues(twmoduleBaseType, twModuleFromDevice, "ColourCoordinate-Temperature-X-Med-CH2", twmoduleBaseType.ColourCoordinateTemperatureXMedCH2);
                }
                if (twmoduleBaseType.ColourCoordinateTemperatureXMaxCH2 != null)
                {
                    UpdateDefaultValues(twmoduleBaseType, twModuleFromDevice, "ColourCoordinate-Temperature-X-Max-CH2", twmoduleBaseType.ColourCoordinateTemperatureXMaxCH2);
                }
                // As with the current-dependent colour values, all X fields for both channels come
                // before these Y fields.
                if (twmoduleBaseType.ColourCoordinateTemperatureYMinCH1 != null)
                {
                    UpdateDefaultValues(twmoduleBaseType, twModuleFromDevice, "ColourCoordinate-Temperature-Y-Min-CH1", twmoduleBaseType.ColourCoordinateTemperatureYMinCH1);
                }
                if (twmoduleBaseType.ColourCoordinateTemperatureYMedCH1 != null)
                {
                    UpdateDefaultValues(twmoduleBaseType, twModuleFromDevice, "ColourCoordinate-Temperature-Y-Med-CH1", twmoduleBaseType.ColourCoordinateTemperatureYMedCH1);
                }
                if (twmoduleBaseType.ColourCoordinateTemperatureYMaxCH1 != null)
                {
                    UpdateDefaultValues(twmoduleBaseType, twModuleFromDevice, "ColourCoordinate-Temperature-Y-Max-CH1", twmoduleBaseType.ColourCoordinateTemperatureYMaxCH1);
                }
                if (twmoduleBaseType.ColourCoordinateTemperatureYMinCH2 != null)
                {
                    UpdateDefaultValues(twmoduleBaseType, twModuleFromDevice, "ColourCoordinate-Temperature-Y-Min-CH2", twmoduleBaseType.ColourCoordinateTemperatureYMinCH2);
                }
                if (twmoduleBaseType.ColourCoordinateTemperatureYMedCH2 != null)
                {
                    UpdateDefaultValues(twmoduleBaseType, twModuleFromDevice, "ColourCoordinate-Temperature-Y-Med-CH2", twmoduleBaseType.ColourCoordinateTemperatureYMedCH2);
                }
                if (twmoduleBaseType.ColourCoordinateTemperatureYMaxCH2 != null)
                {
                    UpdateDefaultValues(twmoduleBaseType, twModuleFromDevice, "ColourCoordinate-Temperature-Y-Max-CH2", twmoduleBaseType.ColourCoordinateTemperatureYMaxCH2);
                }
                // The single-value fields from here on use a key scheme that counts channels from
                // zero: the CH1 field maps to a key ending in Led0 and the CH2 field to Led1, e.g.
                // RatedCurrentLEDCH1 is sent as "Nominalcurrent-Led0". Any edit to this mapping
                // has to keep that one-step offset.
                if (twmoduleBaseType.RatedCurrentLEDCH1 != null)
                {
                    UpdateDefaultValues(twmoduleBaseType, twModuleFromDevice, "Nominalcurrent-Led0", twmoduleBaseType.RatedCurrentLEDCH1);
                }
                if (twmoduleBaseType.RatedCurrentLEDCH2 != null)
                {
                    UpdateDefaultValues(twmoduleBaseType, twModuleFromDevice, "Nominalcurrent-Led1", twmoduleBaseType.RatedCurrentLEDCH2);
                }
                // LuminousFluxCH1 and LuminousFluxCH2 map to "Flux-Led0" and "Flux-Led1". These
                // keys are distinct from the LuminousFlux-Current and LuminousFlux-Temperature
                // keys used for the per-level values above.
                if (twmoduleBaseType.LuminousFluxCH1 != null)
                {
                    UpdateDefaultValues(twmoduleBaseType, twModuleFromDevice, "Flux-Led0", twmoduleBaseType.LuminousFluxCH1);
                }
                if (twmoduleBaseType.LuminousFluxCH2 != null)
                {
                    UpdateDefaultValues(twmoduleBaseType, twModuleFromDevice, "Flux-Led1", twmoduleBaseType.LuminousFluxCH2);
                }
                // The single X coordinates use the short keys X-Led0 and X-Led1, and the Y pair
                // that follows uses Y-Led0 and Y-Led1, again shifting CH1 to 0 and CH2 to 1.
                if (twmoduleBaseType.ColourCoordinateXCH1 != null)
                {
                    UpdateDefaultValues(twmoduleBaseType, twModuleFromDevice, "X-Led0", twmoduleBaseType.ColourCoordinateXCH1);
                }
                if (twmoduleBaseType.ColourCoordinateXCH2 != null)
                {
                    UpdateDefaultValues(twmoduleBaseType, twModuleFromDevice, "X-Led1", twmoduleBaseType.ColourCoordinateXCH2);
                }
                if (twmoduleBaseType.ColourCoordinateYCH1 != null)
                {
                    UpdateDefaultValues(twmoduleBaseType, twModuleFromDevice, "Y-Led0", twmoduleBaseType.ColourCoordinateYCH1);
                }
                if (twmoduleBaseType.ColourCoordinateYCH2 != null)
                {
                    UpdateDefaultValues(twmoduleBaseType, twModuleFromDevice, "Y-Led1", twmoduleBaseType.ColourCoordinateYCH2);
                }
                // Module temperature keys also count channels from zero, but use an underscore and
                // "Ch": ModuleTempNominalFluxCH1 becomes "Tmod_Ch0" and ModuleTempNominalFluxCH2
                // becomes "Tmod_Ch1".
                if (twmoduleBaseType.ModuleTempNominalFluxCH1 != null)
                {
                    UpdateDefaultValues(twmoduleBaseType, twModuleFromDevice, "Tmod_Ch0", twmoduleBaseType.ModuleTempNominalFluxCH1);
                }
                if (twmoduleBaseType.ModuleTempNominalFluxCH2 != null)
                {
                    UpdateDefaultValues(twmoduleBaseType, twModuleFromDevice, "Tmod_Ch1", twmoduleBaseType.ModuleTempNominalFluxCH2);
                }
                // ModuleTempMinFlux has no channel suffix and is sent under the key "Ta", whose
                // text shares nothing with the field name, so searching for the field name will
                // not find this key.
                if (twmoduleBaseType.ModuleTempMinFlux != null)
                {
                    UpdateDefaultValues(twmoduleBaseType, twModuleFromDevice, "Ta", twmoduleBaseType.ModuleTempMinFlux);
                }
                // PhysicalCoolest and PhysicalWarmest are single values whose keys equal their
                // field names. They are the last calls made before the module is returned.
                if (twmoduleBaseType.PhysicalCoolest != null)
                {
                    UpdateDefaultValues(twmoduleBaseType, twModuleFromDevice, "PhysicalCoolest", twmoduleBaseType.PhysicalCoolest);
                }
                if (twmoduleBaseType.PhysicalWarmest != null)
                {
                    UpdateDefaultValues(twmoduleBaseType, twModuleFromDevice, "PhysicalWarmest", twmoduleBaseType.PhysicalWarmest);
                }             
                // Reaching this line means the reference list existed and was non-empty. The
                // module is returned even if every optional input field was null; in that case no
                // UpdateDefaultValues call was made, and it carries the reference list with the
                // copied identity fields.
                return twModuleFromDevice;
            }
            // Only a null input reaches this line. The other null result comes from the early
            // return after the reference lookup.
            return null;
        }
        #endregion
    }
}
