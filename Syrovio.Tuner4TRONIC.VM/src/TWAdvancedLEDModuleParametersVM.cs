/*
 * Builds a new LED module template from the values the advanced LED module parameters view model
 * currently holds, both for modules being created and for modules loaded for editing. The method
 * reads the view model's backing fields and their Min/Max bound properties, wraps each value in a
 * PropertyBase, and assigns it to the new object. Optional feature values are copied only when the
 * module loaded into the view model already carries the matching property. Their limits come from
 * that loaded module, or from the tunable-white feature object, depending on the module type. For
 * RGBWA modules, the physical coolest and warmest colour temperatures are converted from their
 * display values and also written into the tunable-white feature object.
 */
using System;
using System.Windows;
using Syrovio.Tuner4TRONIC.Common;
using Syrovio.Tuner4TRONIC.ProductionSettings;
using Syrovio.Tuner4TRONIC.BL.BlPackages;
using Syrovio.Tuner4TRONIC.BL.PackageLoader;
using Syrovio.Tuner4TRONIC.DataModel;
using Syrovio.Tuner4TRONIC.Resources;
using System.Windows.Controls;
using System.Windows.Forms;

namespace Syrovio.Tuner4TRONIC.VM
{
    public partial class TWAdvancedLEDModuleParametersVM : BaseVM, IDialogView
    {
        /// <summary>
        /// Returns a new TWLEDModuleBaseType instead of editing twledModuleBaseType, so the caller
        /// can compare the result with the original or discard it. Call this only after the view
        /// model fields are populated. For an existing module, twledModuleBaseType supplies the ID
        /// and custom flag, so it must be set before this call. When it is null, the feature block
        /// below is skipped.
        /// </summary>
        private TWLEDModuleBaseType CreateCustomizedModule()
        {

            // Every branch below assigns this variable before use, so the null start value never
            // reaches the property assignments.
            TWLEDModuleBaseType editedTemplate = null;

            // Check if the module is a new created module or an existing module from database
            if (TWLEDModuleOperationType == TWLEDModuleOpertation.New)
            {
                // Whitespace-only text counts as empty here. A blank ID field for a new module
                // therefore takes the fixed ID below and never reaches Convert.ToInt32.
                if (string.IsNullOrWhiteSpace(LEDModuleID))
                {
                    // A new module with no ID typed in gets 65535 as its ID. The final argument
                    // true marks it as a custom type, as in the next branch.
                    editedTemplate = new TWLEDModuleBaseType(LEDModuleName, 65535, selectedledModuleType, true);
                }
                else
                {
                    // Convert.ToInt32 on a string parses with the current culture and is not
                    // guarded here. For example, "42" gives ID 42, but text such as "12a" throws
                    // FormatException, and a number beyond Int32 range throws OverflowException.
                    editedTemplate = new TWLEDModuleBaseType(LEDModuleName, Convert.ToInt32(LEDModuleID), selectedledModuleType, true);
                }
            }
            else
            {
                // An existing module keeps its stored ID and its IsCustomType flag, so only its
                // name and selected type can change through this path.
                editedTemplate = new TWLEDModuleBaseType(LEDModuleName, this.twledModuleBaseType.LEDModuleID, selectedledModuleType, this.twledModuleBaseType.IsCustomType);
            }

            // The modified flag is carried onto the new object, so the receiver of the template
            // can see whether values were changed.
            editedTemplate.IsDataModified = isDataModified;

            //Common
            editedTemplate.ParallelLEDstringsperLEDChannelCH1 = new PropertyBase<int> { Value = this.parallelLEDStringsperLEDChannelCH1, MinValue = this.MinParallelLEDStringsperLEDChannelCH1, MaxValue = this.MaxParallelLEDStringsperLEDChannelCH1, DefaultValue = this.parallelLEDStringsperLEDChannelCH1 };
            // Each property is built the same way. Value and DefaultValue both take the edited
            // backing field, while MinValue and MaxValue come from the view model's bound
            // properties. For example, an edited value of 3 with bounds 1 and 8 yields Value 3,
            // DefaultValue 3, MinValue 1, MaxValue 8. The edited number becomes the template's
            // default, and no clamping to the bounds happens here.
            editedTemplate.ParallelLEDstringsperLEDChannelCH2 = new PropertyBase<int> { Value = this.parallelLEDStringsperLEDChannelCH2, MinValue = this.MinParallelLEDStringsperLEDChannelCH2, MaxValue = this.MaxParallelLEDStringsperLEDChannelCH2, DefaultValue = this.parallelLEDStringsperLEDChannelCH2 };
            // The LED count in one string is held per channel, in the same way as the parallel
            // string counts above, so CH1 and CH2 can differ.
            editedTemplate.LEDInOneStringperLEDChannelCH1 = new PropertyBase<int> { Value = this.ledInOneStringPerLEDChannnelCH1, MinValue = this.MinLEDInOneStringPerLEDChannnelCH1, MaxValue = this.MaxLEDInOneStringPerLEDChannnelCH1, DefaultValue = this.ledInOneStringPerLEDChannnelCH1 };
            editedTemplate.LEDInOneStringperLEDChannelCH2 = new PropertyBase<int> { Value = this.ledInOneStringPerLEDChannnelCH2, MinValue = this.MinLEDInOneStringPerLEDChannnelCH2, MaxValue = this.MaxLEDInOneStringPerLEDChannnelCH2, DefaultValue = this.ledInOneStringPerLEDChannnelCH2 };
            // Thermal resistance is a single int value for the whole module, not split per
            // channel.
            editedTemplate.ThermalResistanceJunction = new PropertyBase<int> { Value = this.thermalResistanceJunction, MinValue = this.MinThermalResistanceJunction, MaxValue = this.MaxThermalResistanceJunction, DefaultValue = this.thermalResistanceJunction };


            //A
            editedTemplate.RatedCurrentOfLedMinCH1 = new PropertyBase<int> { Value = this.ratedCurrentMinCH1, MinValue = this.RatedCurrentMinCH1Min, MaxValue = this.RatedCurrentMinCH1Max, DefaultValue = this.ratedCurrentMinCH1 };
            // Rated currents are ints at three points per channel: Min, Med and Max. Each point
            // reads its limits from its own pair, for example RatedCurrentMedCH1Min and
            // RatedCurrentMedCH1Max for the Med point on CH1.
            editedTemplate.RatedCurrentOfLedMedCH1 = new PropertyBase<int> { Value = this.ratedCurrentMedCH1, MinValue = this.RatedCurrentMedCH1Min, MaxValue = this.RatedCurrentMedCH1Max, DefaultValue = this.ratedCurrentMedCH1 };
            editedTemplate.RatedCurrentOfLedMaxCH1 = new PropertyBase<int> { Value = this.ratedCurrentMaxCH1, MinValue = this.RatedCurrentMaxCH1Min, MaxValue = this.RatedCurrentMaxCH1Max, DefaultValue = this.ratedCurrentMaxCH1 };
            editedTemplate.RatedCurrentOfLedMinCH2 = new PropertyBase<int> { Value = this.ratedCurrentMinCH2, MinValue = this.RatedCurrentMinCH2Min, MaxValue = this.RatedCurrentMinCH2Max, DefaultValue = this.ratedCurrentMinCH2 };
            editedTemplate.RatedCurrentOfLedMedCH2 = new PropertyBase<int> { Value = this.ratedCurrentMedCH2, MinValue = this.RatedCurrentMedCH2Min, MaxValue = this.RatedCurrentMedCH2Max, DefaultValue = this.ratedCurrentMedCH2 };
            // CH2 repeats the CH1 pattern with its own fields and limits, so changing one
            // channel's bounds does not affect the other.
            editedTemplate.RatedCurrentOfLedMaxCH2 = new PropertyBase<int> { Value = this.ratedCurrentMaxCH2, MinValue = this.RatedCurrentMaxCH2Min, MaxValue = this.RatedCurrentMaxCH2Max, DefaultValue = this.ratedCurrentMaxCH2 };

            // Luminous flux at each current point uses PropertyBase<double>, unlike the int
            // currents, so fractional values are kept in the copy.
            editedTemplate.LuminousFluxCurrentMinCH1 = new PropertyBase<double> { Value = this.luminousFluxCurrentMinCH1, MinValue = this.LuminousFluxCurrentMinCH1Min, MaxValue = this.LuminousFluxCurrentMinCH1Max, DefaultValue = this.luminousFluxCurrentMinCH1 };
            editedTemplate.LuminousFluxCurrentMedCH1 = new PropertyBase<double> { Value = this.luminousFluxCurrentMedCH1, MinValue = this.LuminousFluxCurrentMedCH1Min, MaxValue = this.LuminousFluxCurrentMedCH1Max, DefaultValue = this.luminousFluxCurrentMedCH1 };
            editedTemplate.LuminousFluxCurrentMaxCH1 = new PropertyBase<double> { Value = this.luminousFluxCurrentMaxCH1, MinValue = this.LuminousFluxCurrentMaxCH1Min, MaxValue = this.LuminousFluxCurrentMaxCH1Max, DefaultValue = this.luminousFluxCurrentMaxCH1 };
            editedTemplate.LuminousFluxCurrentMinCH2 = new PropertyBase<double> { Value = this.luminousFluxCurrentMinCH2, MinValue = this.LuminousFluxCurrentMinCH2Min, MaxValue = this.LuminousFluxCurrentMinCH2Max, DefaultValue = this.luminousFluxCurrentMinCH2 };
            editedTemplate.LuminousFluxCurrentMedCH2 = new PropertyBase<double> { Value = this.luminousFluxCurrentMedCH2, MinValue = this.LuminousFluxCurrentMedCH2Min, MaxValue = this.LuminousFluxCurrentMedCH2Max, DefaultValue = this.luminousFluxCurrentMedCH2 };
            editedTemplate.LuminousFluxCurrentMaxCH2 = new PropertyBase<double> { Value = this.luminousFluxCurrentMaxCH2, MinValue = this.LuminousFluxCurrentMaxCH2Min, MaxValue = this.LuminousFluxCurrentMaxCH2Max, DefaultValue = this.luminousFluxCurrentMaxCH2 };

            // The X colour coordinate at each current point is a double and follows the same Min,
            // Med, Max by CH1, CH2 order as the flux block.
            editedTemplate.ColourCoordinateCurrentXMinCH1 = new PropertyBase<double> { Value = this.colorCoordinateXCurrentMinCH1, MinValue = this.ColorCoordinateXCurrentMinCH1Min, MaxValue = this.ColorCoordinateXCurrentMinCH1Max, DefaultValue = this.colorCoordinateXCurrentMinCH1 };
            editedTemplate.ColourCoordinateCurrentXMedCH1 = new PropertyBase<double> { Value = this.colorCoordinateXCurrentMedCH1, MinValue = this.ColorCoordinateXCurrentMedCH1Min, MaxValue = this.ColorCoordinateXCurrentMedCH1Max, DefaultValue = this.colorCoordinateXCurrentMedCH1 };
            editedTemplate.ColourCoordinateCurrentXMaxCH1 = new PropertyBase<double> { Value = this.colorCoordinateXCurrentMaxCH1, MinValue = this.ColorCoordinateXCurrentMaxCH1Min, MaxValue = this.ColorCoordinateXCurrentMaxCH1Max, DefaultValue = this.colorCoordinateXCurrentMaxCH1 };
            editedTemplate.ColourCoordinateCurrentXMinCH2 = new PropertyBase<double> { Value = this.colorCoordinateXCurrentMinCH2, MinValue = this.ColorCoordinateXCurrentMinCH2Min, MaxValue = this.ColorCoordinateXCurrentMinCH2Max, DefaultValue = this.colorCoordinateXCurrentMinCH2 };
            editedTemplate.ColourCoordinateCurrentXMedCH2 = new PropertyBase<double> { Value = this.colorCoordinateXCurrentMedCH2, MinValue = this.ColorCoordinateXCurrentMedCH2Min, MaxValue = this.ColorCoordinateXCurrentMedCH2Max, DefaultValue = this.colorCoordinateXCurrentMedCH2 };
            editedTemplate.ColourCoordinateCurrentXMaxCH2 = new PropertyBase<double> { Value = this.colorCoordinateXCurrentMaxCH2, MinValue = this.ColorCoordinateXCurrentMaxCH2Min, MaxValue = this.ColorCoordinateXCurrentMaxCH2Max, DefaultValue = this.colorCoordinateXCurrentMaxCH2 };

            // The Y coordinates mirror the X block above. Each template property reads the field
            // with the same point and channel.
            editedTemplate.ColourCoordinateCurrentYMinCH1 = new PropertyBase<double> { Value = this.colorCoordinateYCurrentMinCH1, MinValue = this.ColorCoordinateYCurrentMinCH1Min, MaxValue = this.ColorCoordinateYCurrentMinCH1Max, DefaultValue = this.colorCoordinateYCurrentMinCH1 };
            editedTemplate.ColourCoordinateCurrentYMedCH1 = new PropertyBase<double> { Value = this.colorCoordinateYCurrentMedCH1, MinValue = this.ColorCoordinateYCurrentMedCH1Min, MaxValue = this.ColorCoordinateYCurrentMedCH1Max, DefaultValue = this.colorCoordinateYCurrentMedCH1 };
            editedTemplate.ColourCoordinateCurrentYMaxCH1 = new PropertyBase<double> { Value = this.colorCoordinateYCurrentMaxCH1, MinValue = this.ColorCoordinateYCurrentMaxCH1Min, MaxValue = this.ColorCoordinateYCurrentMaxCH1Max, DefaultValue = this.colorCoordinateYCurrentMaxCH1 };
            editedTemplate.ColourCoordinateCurrentYMinCH2 = new PropertyBase<double> { Value = this.colorCoordinateYCurrentMinCH2, MinValue = this.ColorCoordinateYCurrentMinCH2Min, MaxValue = this.ColorCoordinateYCurrentMinCH2Max, DefaultValue = this.colorCoordinateYCurrentMinCH2 };
            editedTemplate.ColourCoordinateCurrentYMedCH2 = new PropertyBase<double> { Value = this.colorCoordinateYCurrentMedCH2, MinValue = this.ColorCoordinateYCurrentMedCH2Min, MaxValue = this.ColorCoordinateYCurrentMedCH2Max, DefaultValue = this.colorCoordinateYCurrentMedCH2 };
            editedTemplate.ColourCoordinateCurrentYMaxCH2 = new PropertyBase<double> { Value = this.colorCoordinateYCurrentMaxCH2, MinValue = this.ColorCoordinateYCurrentMaxCH2Min, MaxValue = this.ColorCoordinateYCurrentMaxCH2Max, DefaultValue = this.colorCoordinateYCurrentMaxCH2 };

            // Forward voltages are PropertyBase<int>, so they carry whole numbers only, unlike the
            // double flux and coordinate values beside them.
            editedTemplate.ForwardVoltageMinCH1 = new PropertyBase<int> { Value = this.forwardVoltageMinCH1, MinValue = this.ForwardVoltageMinCH1Min, MaxValue = this.ForwardVoltageMinCH1Max, DefaultValue = this.forwardVoltageMinCH1 };
            editedTemplate.ForwardVoltageMedCH1 = new PropertyBase<int> { Value = this.forwardVoltageMedCH1, MinValue = this.ForwardVoltageMedCH1Min, MaxValue = this.ForwardVoltageMedCH1Max, DefaultValue = this.forwardVoltageMedCH1 };
            editedTemplate.ForwardVoltageMaxCH1 = new PropertyBase<int> { Value = this.forwardVoltageMaxCH1, MinValue = this.ForwardVoltageMaxCH1Min, MaxValue = this.ForwardVoltageMaxCH1Max, DefaultValue = this.forwardVoltageMaxCH1 };
            editedTemplate.ForwardVoltageMinCH2 = new PropertyBase<int> { Value = this.forwardVoltageMinCH2, MinValue = this.ForwardVoltageMinCH2Min, MaxValue = this.ForwardVoltageMinCH2Max, DefaultValue = this.forwardVoltageMinCH2 };
            editedTemplate.ForwardVoltageMedCH2 = new PropertyBase<int> { Value = this.forwardVoltageMedCH2, MinValue = this.ForwardVoltageMedCH2Min, MaxValue = this.ForwardVoltageMedCH2Max, DefaultValue = this.forwardVoltageMedCH2 };
            // This is the last current-based property. The blocks that follow repeat the same
            // three points per channel, but keyed by temperature.
            editedTemplate.ForwardVoltageMaxCH2 = new PropertyBase<int> { Value = this.forwardVoltageMaxCH2, MinValue = this.ForwardVoltageMaxCH2Min, MaxValue = this.ForwardVoltageMaxCH2Max, DefaultValue = this.forwardVoltageMaxCH2 };

            //T
            editedTemplate.TemperatureMinCH1 = new PropertyBase<int> { Value = this.temperatureMinCH1, MinValue = this.TemperatureMinCH1Min, MaxValue = this.TemperatureMinCH1Max, DefaultValue = this.temperatureMinCH1 };
            // Temperature points are ints per channel and use the same Min, Med, Max naming as the
            // current points.
            editedTemplate.TemperatureMedCH1 = new PropertyBase<int> { Value = this.temperatureMedCH1, MinValue = this.TemperatureMedCH1Min, MaxValue = this.TemperatureMedCH1Max, DefaultValue = this.temperatureMedCH1 };
            editedTemplate.TemperatureMaxCH1 = new PropertyBase<int> { Value = this.temperatureMaxCH1, MinValue = this.TemperatureMaxCH1Min, MaxValue = this.TemperatureMaxCH1Max, DefaultValue = this.temperatureMaxCH1 };
            editedTemplate.TemperatureMinCH2 = new PropertyBase<int> { Value = this.temperatureMinCH2, MinValue = this.TemperatureMinCH2Min, MaxValue = this.TemperatureMinCH2Max, DefaultValue = this.temperatureMinCH2 };
            editedTemplate.TemperatureMedCH2 = new PropertyBase<int> { Value = this.temperatureMedCH2, MinValue = this.TemperatureMedCH2Min, MaxValue = this.TemperatureMedCH2Max, DefaultValue = this.temperatureMedCH2 };
            editedTemplate.TemperatureMaxCH2 = new PropertyBase<int> { Value = this.temperatureMaxCH2, MinValue = this.TemperatureMaxCH2Min, MaxValue = this.TemperatureMaxCH2Max, DefaultValue = this.temperatureMaxCH2 };

            // Flux at each temperature point is a double, matching the flux at each current point.
            editedTemplate.LuminousFluxTemperatureMinCH1 = new PropertyBase<double> { Value = this.luminousFluxTemperatureMinCH1, MinValue = this.LuminousFluxTemperatureMinCH1Min, MaxValue = this.LuminousFluxTemperatureMinCH1Max, DefaultValue = this.luminousFluxTemperatureMinCH1 };
            editedTemplate.LuminousFluxTemperatureMedCH1 = new PropertyBase<double> { Value = this.luminousFluxTemperatureMedCH1, MinValue = this.LuminousFluxTemperatureMedCH1Min, MaxValue = this.LuminousFluxTemperatureMedCH1Max, DefaultValue = this.luminousFluxTemperatureMedCH1 };
            editedTemplate.LuminousFluxTemperatureMaxCH1 = new PropertyBase<double> { Value = this.luminousFluxTemperatureMaxCH1, MinValue = this.LuminousFluxTemperatureMaxCH1Min, MaxValue = this.LuminousFluxTemperatureMaxCH1Max, DefaultValue = this.luminousFluxTemperatureMaxCH1 };
            editedTemplate.LuminousFluxTemperatureMinCH2 = new PropertyBase<double> { Value = this.luminousFluxTemperatureMinCH2, MinValue = this.LuminousFluxTemperatureMinCH2Min, MaxValue = this.LuminousFluxTemperatureMinCH2Max, DefaultValue = this.luminousFluxTemperatureMinCH2 };
            editedTemplate.LuminousFluxTemperatureMedCH2 = new PropertyBase<double> { Value = this.luminousFluxTemperatureMedCH2, MinValue = this.LuminousFluxTemperatureMedCH2Min, MaxValue = this.LuminousFluxTemperatureMedCH2Max, DefaultValue = this.luminousFluxTemperatureMedCH2 };
            editedTemplate.LuminousFluxTemperatureMaxCH2 = new PropertyBase<double> { Value = this.luminousFluxTemperatureMaxCH2, MinValue = this.LuminousFluxTemperatureMaxCH2Min, MaxValue = this.LuminousFluxTemperatureMaxCH2Max, DefaultValue = this.luminousFluxTemperatureMaxCH2 };

            // The X coordinates per temperature point are doubles, with limits from the view
            // model's Min and Max properties for that point and channel.
            editedTemplate.ColourCoordinateTemperatureXMinCH1 = new PropertyBase<double> { Value = this.colorCoordinateXTemperatureMinCH1, MinValue = this.ColorCoordinateXTemperatureMinCH1Min, MaxValue = this.ColorCoordinateXTemperatureMinCH1Max, DefaultValue = this.colorCoordinateXTemperatureMinCH1 };
            editedTemplate.ColourCoordinateTemperatureXMedCH1 = new PropertyBase<double> { Value = this.colorCoordinateXTemperatureMedCH1, MinValue = this.ColorCoordinateXTemperatureMedCH1Min, MaxValue = this.ColorCoordinateXTemperatureMedCH1Max, DefaultValue = this.colorCoordinateXTemperatureMedCH1 };
            editedTemplate.ColourCoordinateTemperatureXMaxCH1 = new PropertyBase<double> { Value = this.colorCoordinateXTemperatureMaxCH1, MinValue = this.ColorCoordinateXTemperatureMaxCH1Min, MaxValue = this.ColorCoordinateXTemperatureMaxCH1Max, DefaultValue = this.colorCoordinateXTemperatureMaxCH1 };
            editedTemplate.ColourCoordinateTemperatureXMinCH2 = new PropertyBase<double> { Value = this.colorCoordinateXTemperatureMinCH2, MinValue = this.ColorCoordinateXTemperatureMinCH2Min, MaxValue = this.ColorCoordinateXTemperatureMinCH2Max, DefaultValue = this.colorCoordinateXTemperatureMinCH2 };
            editedTemplate.ColourCoordinateTemperatureXMedCH2 = new PropertyBase<double> { Value = this.colorCoordinateXTemperatureMedCH2, MinValue = this.ColorCoordinateXTemperatureMedCH2Min, MaxValue = this.ColorCoordinateXTemperatureMedCH2Max, DefaultValue = this.colorCoordinateXTemperatureMedCH2 };
            editedTemplate.ColourCoordinateTemperatureXMaxCH2 = new PropertyBase<double> { Value = this.colorCoordinateXTemperatureMaxCH2, MinValue = this.ColorCoordinateXTemperatureMaxCH2Min, MaxValue = this.ColorCoordinateXTemperatureMaxCH2Max, DefaultValue = this.colorCoordinateXTemperatureMaxCH2 };

            // The Y coordinates per temperature point complete the temperature set, in the same
            // order as the X block.
            editedTemplate.ColourCoordinateTemperatureYMinCH1 = new PropertyBase<double> { Value = this.colorCoordinateYTemperatureMinCH1, MinValue = this.ColorCoordinateYTemperatureMinCH1Min, MaxValue = this.ColorCoordinateYTemperatureMinCH1Max, DefaultValue = this.colorCoordinateYTemperatureMinCH1 };
            editedTemplate.ColourCoordinateTemperatureYMedCH1 = new PropertyBase<double> { Value = this.colorCoordinateYTemperatureMedCH1, MinValue = this.ColorCoordinateYTemperatureMedCH1Min, MaxValue = this.ColorCoordinateYTemperatureMedCH1Max, DefaultValue = this.colorCoordinateYTemperatureMedCH1 };
            editedTemplate.ColourCoordinateTemperatureYMaxCH1 = new PropertyBase<double> { Value = this.colorCoordinateYTemperatureMaxCH1, MinValue = this.ColorCoordinateYTemperatureMaxCH1Min, MaxValue = this.ColorCoordinateYTemperatureMaxCH1Max, DefaultValue = this.colorCoordinateYTemperatureMaxCH1 };
            editedTemplate.ColourCoordinateTemperatureYMinCH2 = new PropertyBase<double> { Value = this.colorCoordinateYTemperatureMinCH2, MinValue = this.ColorCoordinateYTemperatureMinCH2Min, MaxValue = this.ColorCoordinateYTemperatureMinCH2Max, DefaultValue = this.colorCoordinateYTemperatureMinCH2 };
            editedTemplate.ColourCoordinateTemperatureYMedCH2 = new PropertyBase<double> { Value = this.colorCoordinateYTemperatureMedCH2, MinValue = this.ColorCoordinateYTemperatureMedCH2Min, MaxValue = this.ColorCoordinateYTemperatureMedCH2Max, DefaultValue = this.colorCoordinateYTemperatureMedCH2 };
            // After this line, every per-point value has been set, whatever the module type or
            // operation.
            editedTemplate.ColourCoordinateTemperatureYMaxCH2 = new PropertyBase<double> { Value = this.colorCoordinateYTemperatureMaxCH2, MinValue = this.ColorCoordinateYTemperatureMaxCH2Min, MaxValue = this.ColorCoordinateYTemperatureMaxCH2Max, DefaultValue = this.colorCoordinateYTemperatureMaxCH2 };

            //Feature settings
            if (this.featureTunableWhiteAdvanced != null && editedTemplate != null && this.twledModuleBaseType != null)
            {
                // This block runs only when both the tunable-white feature object and the loaded
                // module exist; otherwise this method leaves every optional value below unset. The
                // source of the rated current limits depends on type. TunableWhiteModule and DT8
                // read them from the loaded module, RGBWA reads them from the feature object, and
                // any other type gets no rated current here.
                if (editedTemplate.LEDModuleType == TWLEDModuleType.TunableWhiteModule || editedTemplate.LEDModuleType == TWLEDModuleType.DT8)
                {
                    // Each optional value is copied only if the loaded module already has that
                    // property, because its MinValue and MaxValue are read from it. Without
                    // RatedCurrentLEDCH1 on the loaded module, the template's property stays
                    // unset.
                    if (this.twledModuleBaseType.RatedCurrentLEDCH1 != null)
                    {
                        // CH1 takes the view model's cool light current, which also becomes the
                        // default. The min and max keep the loaded module's range.
                        editedTemplate.RatedCurrentLEDCH1 = new PropertyBase<int> { Value = this.RatedCurrentOfCoolLightCh1, MinValue = this.twledModuleBaseType.RatedCurrentLEDCH1.MinValue, MaxValue = this.twledModuleBaseType.RatedCurrentLEDCH1.MaxValue, DefaultValue = this.RatedCurrentOfCoolLightCh1 };
                    }
                    if (this.twledModuleBaseType.RatedCurrentLEDCH2 != null)
                    {
                        // CH2 takes the warm light current, with limits from the loaded module's
                        // CH2 property.
                        editedTemplate.RatedCurrentLEDCH2 = new PropertyBase<int> { Value = this.RatedCurrentOfWarmLightCh2, MinValue = this.twledModuleBaseType.RatedCurrentLEDCH2.MinValue, MaxValue = this.twledModuleBaseType.RatedCurrentLEDCH2.MaxValue, DefaultValue = this.RatedCurrentOfWarmLightCh2 };
                    }
                }
                else if (editedTemplate.LEDModuleType == TWLEDModuleType.RGBWA)
                {
                    // For RGBWA, both the null check and the limits use
                    // featureTunableWhiteAdvanced, so the loaded module does not need rated
                    // currents for this type.
                    if (this.featureTunableWhiteAdvanced.RatedCurrentLEDCH1 != null)
                    {
                        editedTemplate.RatedCurrentLEDCH1 = new PropertyBase<int> { Value = this.RatedCurrentOfCoolLightCh1, MinValue = this.featureTunableWhiteAdvanced.RatedCurrentLEDCH1.MinValue, MaxValue = this.featureTunableWhiteAdvanced.RatedCurrentLEDCH1.MaxValue, DefaultValue = this.RatedCurrentOfCoolLightCh1 };
                    }
                    if (this.featureTunableWhiteAdvanced.RatedCurrentLEDCH2 != null)
                    {
                        // The warm light current for CH2 takes its limits from the feature
                        // object's CH2 property.
                        editedTemplate.RatedCurrentLEDCH2 = new PropertyBase<int> { Value = this.RatedCurrentOfWarmLightCh2, MinValue = this.featureTunableWhiteAdvanced.RatedCurrentLEDCH2.MinValue, MaxValue = this.featureTunableWhiteAdvanced.RatedCurrentLEDCH2.MaxValue, DefaultValue = this.RatedCurrentOfWarmLightCh2 };
                    }
                }


                // From here, the checks no longer depend on module type. Every module that passes
                // the outer guard gets these values whenever the loaded module carries them.
                if (twledModuleBaseType.ModuleTempNominalFluxCH1 != null)
                {
                    // The nominal-flux temperature keeps the channel mapping: CH1 comes from the
                    // cool light property and CH2 from the warm light property.
                    editedTemplate.ModuleTempNominalFluxCH1 = new PropertyBase<int> { Value = this.ModuleTemperatureCoolLightCH1, MinValue = this.twledModuleBaseType.ModuleTempNominalFluxCH1.MinValue, MaxValue = this.twledModuleBaseType.ModuleTempNominalFluxCH1.MaxValue, DefaultValue = this.ModuleTemperatureCoolLightCH1 };
                }
                if (twledModuleBaseType.ModuleTempNominalFluxCH2 != null)
                {
                    // CH2 reads ModuleTemperatureWarmLightCH2 and is bounded by the loaded
                    // module's own CH2 limits.
                    editedTemplate.ModuleTempNominalFluxCH2 = new PropertyBase<int> { Value = this.ModuleTemperatureWarmLightCH2, MinValue = this.twledModuleBaseType.ModuleTempNominalFluxCH2.MinValue, MaxValue = this.twledModuleBaseType.ModuleTempNominalFluxCH2.MaxValue, DefaultValue = this.ModuleTemperatureWarmLightCH2 };
                }
                if (twledModuleBaseType.ModuleTempMinFlux != null)
                {
                    // ModuleTempMinFlux has no channel. It takes ModuleTemperatureAmbient, with
                    // limits from the loaded module's ModuleTempMinFlux.
                    editedTemplate.ModuleTempMinFlux = new PropertyBase<int> { Value = this.ModuleTemperatureAmbient, MinValue = this.twledModuleBaseType.ModuleTempMinFlux.MinValue, MaxValue = this.twledModuleBaseType.ModuleTempMinFlux.MaxValue, DefaultValue = this.ModuleTemperatureAmbient };
                }


                if (twledModuleBaseType.LuminousFluxCH1 != null)
                {
                    // Luminous flux per channel is PropertyBase<int> here, while the per-point
                    // flux values above are doubles.
                    editedTemplate.LuminousFluxCH1 = new PropertyBase<int> { Value = this.LuminousFluxCoolLightCh1, MinValue = this.twledModuleBaseType.LuminousFluxCH1.MinValue, MaxValue = this.twledModuleBaseType.LuminousFluxCH1.MaxValue, DefaultValue = this.LuminousFluxCoolLightCh1 };
                }
                if (twledModuleBaseType.LuminousFluxCH2 != null)
                {
                    // The warm light flux goes to CH2, keeping the cool-to-CH1 and warm-to-CH2
                    // mapping used throughout this block.
                    editedTemplate.LuminousFluxCH2 = new PropertyBase<int> { Value = this.LuminousFluxWarmLightCh2, MinValue = this.twledModuleBaseType.LuminousFluxCH2.MinValue, MaxValue = this.twledModuleBaseType.LuminousFluxCH2.MaxValue, DefaultValue = this.LuminousFluxWarmLightCh2 };
                }
                if (twledModuleBaseType.RatedvoltageofLEDCH1 != null)
                {
                    // Rated voltages are doubles, unlike the int forward voltages per point.
                    editedTemplate.RatedvoltageofLEDCH1 = new PropertyBase<double> { Value = this.RatedVoltageOfCoolLightCh1, MinValue = this.twledModuleBaseType.RatedvoltageofLEDCH1.MinValue, MaxValue = this.twledModuleBaseType.RatedvoltageofLEDCH1.MaxValue, DefaultValue = this.RatedVoltageOfCoolLightCh1 };
                }
                if (twledModuleBaseType.RatedvoltageofLEDCH2 != null)
                {
                    editedTemplate.RatedvoltageofLEDCH2 = new PropertyBase<double> { Value = this.RatedVoltageOfWarmLightCh2, MinValue = this.twledModuleBaseType.RatedvoltageofLEDCH2.MinValue, MaxValue = this.twledModuleBaseType.RatedvoltageofLEDCH2.MaxValue, DefaultValue = this.RatedVoltageOfWarmLightCh2 };
                }
                if (twledModuleBaseType.ColourCoordinateXCH1 != null)
                {
                    // The per-channel colour coordinates are doubles, taken from the cool light
                    // property for CH1 and the warm light property for CH2.
                    editedTemplate.ColourCoordinateXCH1 = new PropertyBase<double> { Value = this.ColourCoordinateXCoolLightCh1, MinValue = this.twledModuleBaseType.ColourCoordinateXCH1.MinValue, MaxValue = this.twledModuleBaseType.ColourCoordinateXCH1.MaxValue, DefaultValue = this.ColourCoordinateXCoolLightCh1 };
                }
                if (twledModuleBaseType.ColourCoordinateXCH2 != null)
                {
                    editedTemplate.ColourCoordinateXCH2 = new PropertyBase<double> { Value = this.ColourCoordinateXWarmLightCh2, MinValue = this.twledModuleBaseType.ColourCoordinateXCH2.MinValue, MaxValue = this.twledModuleBaseType.ColourCoordinateXCH2.MaxValue, DefaultValue = this.ColourCoordinateXWarmLightCh2 };
                }
                if (twledModuleBaseType.ColourCoordinateYCH1 != null)
                {
                    editedTemplate.ColourCoordinateYCH1 = new PropertyBase<double> { Value = this.ColourCoordinateYCoolLightCh1, MinValue = this.twledModuleBaseType.ColourCoordinateYCH1.MinValue, MaxValue = this.twledModuleBaseType.ColourCoordinateYCH1.MaxValue, DefaultValue = this.ColourCoordinateYCoolLightCh1 };
                }
                if (twledModuleBaseType.ColourCoordinateYCH2 != null)
                {
                    // The Y coordinate for CH2 is the last value copied inside the guarded feature
                    // block.
                    editedTemplate.ColourCoordinateYCH2 = new PropertyBase<double> { Value = this.ColourCoordinateYWarmLightCh2, MinValue = this.twledModuleBaseType.ColourCoordinateYCH2.MinValue, MaxValue = this.twledModuleBaseType.ColourCoordinateYCH2.MaxValue, DefaultValue = this.ColourCoordinateYWarmLightCh2 };
                }
            }

            // This check sits outside the feature block, so it runs for every RGBWA module.
            // featureTunableWhiteAdvanced must be non-null at this point for RGBWA, because it is
            // dereferenced without a check.
            if (editedTemplate.LEDModuleType == TWLEDModuleType.RGBWA)
            {
                // Both FeatureTunableWhite and its coolest property must exist. If either is null,
                // the template's PhysicalCoolest is left unset.
                if (this.featureTunableWhiteAdvanced.FeatureTunableWhite != null && this.featureTunableWhiteAdvanced.FeatureTunableWhite.ColourTemperaturePhysicalCoolest != null)
                {
                    // The display value is turned into a string, passed through
                    // ConvertColourTemperatureValues and then Convert.ToInt32. The result
                    // overwrites the feature object's own Value, so featureTunableWhiteAdvanced is
                    // changed even if the returned template is later discarded.
                    featureTunableWhiteAdvanced.FeatureTunableWhite.ColourTemperaturePhysicalCoolest.Value = Convert.ToInt32(ApplicationHelper.Instance.ConvertColourTemperatureValues(this.PhysicalCoolestOfCoolLightCh1DisplayValue.ToString()));
                    // The values are read back from the feature property after the write. Value
                    // and DefaultValue therefore both equal the converted number, while MinValue
                    // and MaxValue keep that property's existing limits.
                    editedTemplate.PhysicalCoolest = new PropertyBase<int>
                    {
                        Value = featureTunableWhiteAdvanced.FeatureTunableWhite.ColourTemperaturePhysicalCoolest.Value,
                        MinValue = featureTunableWhiteAdvanced.FeatureTunableWhite.ColourTemperaturePhysicalCoolest.MinValue,
                        MaxValue = featureTunableWhiteAdvanced.FeatureTunableWhite.ColourTemperaturePhysicalCoolest.MaxValue,
                        DefaultValue = featureTunableWhiteAdvanced.FeatureTunableWhite.ColourTemperaturePhysicalCoolest.Value
                    };
                }
                // The warmest value follows the same steps as the coolest, using the CH2 warm
                // light display value.
                if (this.featureTunableWhiteAdvanced.FeatureTunableWhite != null && this.featureTunableWhiteAdvanced.FeatureTunableWhite.ColourTemperaturePhysicalWarmest != null)
                {
                    // By this point the coolest write above has already happened. An exception in
                    // this conversion therefore leaves the feature object with only its coolest
                    // value updated.
                    featureTunableWhiteAdvanced.FeatureTunableWhite.ColourTemperaturePhysicalWarmest.Value = Convert.ToInt32(ApplicationHelper.Instance.ConvertColourTemperatureValues(this.PhysicalWarmestOfWarmLightCh2DisplayValue.ToString()));
                    editedTemplate.PhysicalWarmest = new PropertyBase<int>
                    {
                        Value = featureTunableWhiteAdvanced.FeatureTunableWhite.ColourTemperaturePhysicalWarmest.Value,
                        MinValue = featureTunableWhiteAdvanced.FeatureTunableWhite.ColourTemperaturePhysicalWarmest.MinValue,
                        MaxValue = featureTunableWhiteAdvanced.FeatureTunableWhite.ColourTemperaturePhysicalWarmest.MaxValue,
                        DefaultValue = featureTunableWhiteAdvanced.FeatureTunableWhite.ColourTemperaturePhysicalWarmest.Value
                    };
                }
            }
            // The caller receives the new template. twledModuleBaseType was only read, while
            // featureTunableWhiteAdvanced may have been changed above for RGBWA modules.
            return editedTemplate;
        }

       
    }
}
