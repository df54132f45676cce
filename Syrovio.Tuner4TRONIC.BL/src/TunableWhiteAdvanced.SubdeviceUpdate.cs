/*
 * Copies tunable-white-advanced feature data from an ECG description into a subdevice's
 * programmable properties, and rebuilds the ECG description's TW LED module from the selected
 * module. UpdateSubdeviceFromFeatures finds each feature by its runtime type and each property by
 * its PgmName. It divides the feature value by the property's scale multiplier and stores the
 * quotient as an invariant-culture string in Scale.SetValue. Module-dependent properties may then
 * be recalculated, and the PWM dimming parameters are updated afterwards whether or not a TWA
 * feature exists. UpdateTWLEDModuleInECGDescription replaces ECGDescription.TWLEDModule with a
 * module derived from the feature's selected module and clears the Default of every property in
 * that module.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Syrovio.Tuner4TRONIC.DataModel;
using System.Management;
using Syrovio.Tuner4TRONIC.Common;
using Syrovio.Tuner4TRONIC.Communication;
using Syrovio.Tuner4TRONIC.DAL;
using Syrovio.Tuner4TRONIC.Resources;
using Syrovio.Tools;
using System.Globalization;
using Syrovio.Tuner4TRONIC.Common.Helper;

namespace Syrovio.Tuner4TRONIC.BL
{
    public partial class TunableWhiteAdvanced
    {
        /// <summary>
        /// Every write follows the same guarded pattern: property found, Format and Scale present,
        /// and the source value non-null; otherwise that property is left untouched.
        /// ecgInstance.Features and subDevice.PropertyList are dereferenced without checks, so both
        /// must be non-null. The closing call to UpdatePWMDimmingFeatureParameters runs even when
        /// there is no TWA feature, and it may receive a null PWM feature.
        /// </summary>
        internal static void UpdateSubdeviceFromFeatures(SubDevice subDevice, ECGDescription ecgInstance)
        {
            // The type test in FirstOrDefault makes the cast safe. The result is null when no such
            // feature exists, and only the first match is used.
            var featureTWA = (FeatureTunableWhiteAdvanced)ecgInstance.Features.FirstOrDefault(x=>x is FeatureTunableWhiteAdvanced);
            var featureOutputCurrent = (FeatureOperatingCurrent)ecgInstance.Features.FirstOrDefault(x => x is FeatureOperatingCurrent);
            //IMP: WIG-2507. In order to set the MHL value PWM Dimming Equation is Modified to PWM Dimming Equation 
            var featurePWM = (FeaturePWMDimming)ecgInstance.Features.FirstOrDefault(x => x is FeaturePWMDimming);

            // Stays null when there is no TWA feature. It is also null when no module is selected,
            // and then the Enable property and the module recalculation are skipped.
            TWLEDModuleBaseType selectedMType = null;
            if (featureTWA != null)
            {
                // Set first so the displayed-in-UI path keeps the TWA programming. The hidden path
                // may overwrite it below.
                subDevice.Programming = featureTWA.Programming;

                // When the TWA feature is hidden, the channel currents come from the
                // operating-current feature instead of the TWA feature's own rated currents.
                if (!featureTWA.IsFeatureDisplayedInUI)
                {
                    var led0Nominalcurrent = subDevice.PropertyList.FirstOrDefault(x => x.PgmName == "TWA-0:Nominalcurrent-Led0");
                    if (led0Nominalcurrent != null && led0Nominalcurrent.Format != null && led0Nominalcurrent.Format.Scale != null
                                                    && featureOutputCurrent != null && featureOutputCurrent.RatedCurrentLEDCH1 != null)
                    {
                        // Channel-1 current comes from the operating-current feature rather than
                        // the TWA feature in this branch, and that value is
                        // null-checked. A zero multiplier writes 0 instead of throwing
                        // DivideByZeroException; e.g. 700 with multiplier 10 gives SetValue "70".
                        decimal result = led0Nominalcurrent.Format.Scale.Multiplier == 0 ? 0 : ((decimal)featureOutputCurrent.RatedCurrentLEDCH1.Value) / led0Nominalcurrent.Format.Scale.Multiplier;
                        led0Nominalcurrent.Format.Scale.SetValue = result.ToString(CultureInfo.InvariantCulture);
                    }

                    // Same scaling as channel 1, reading RatedCurrentLEDCH2 of the
                    // operating-current feature.
                    var led1Nominalcurrent = subDevice.PropertyList.FirstOrDefault(x => x.PgmName == "TWA-0:Nominalcurrent-Led1");
                    if (led1Nominalcurrent != null && led1Nominalcurrent.Format != null && led1Nominalcurrent.Format.Scale != null
                                                    && featureOutputCurrent != null && featureOutputCurrent.RatedCurrentLEDCH2 != null)
                    {
                        decimal result = led1Nominalcurrent.Format.Scale.Multiplier == 0 ? 0 : ((decimal)featureOutputCurrent.RatedCurrentLEDCH2.Value) / led1Nominalcurrent.Format.Scale.Multiplier;
                        led1Nominalcurrent.Format.Scale.SetValue = result.ToString(CultureInfo.InvariantCulture);
                    }
                    // Runs after both current properties are written, so the subdevice leaves this
                    // branch carrying the operating-current feature's programming, when that
                    // feature exists, instead of the TWA programming set above.
                    if (featureOutputCurrent != null)
                        subDevice.Programming = featureOutputCurrent.Programming;
                }
                else
                {
                    // When the feature is displayed, the currents come from the TWA feature and
                    // subDevice.Programming keeps the TWA value.
                    var led0Nominalcurrent = subDevice.PropertyList.FirstOrDefault(x => x.PgmName == "TWA-0:Nominalcurrent-Led0");
                    if (led0Nominalcurrent != null && led0Nominalcurrent.Format != null && led0Nominalcurrent.Format.Scale != null
                                                    && featureTWA.RatedCurrentLEDCH1 != null)
                    {
                        // A zero multiplier yields 0 rather than an exception. For example, a
                        // rated current of 1050 with multiplier 1000 stores "1.05".
                        decimal result = led0Nominalcurrent.Format.Scale.Multiplier == 0 ? 0 : ((decimal)featureTWA.RatedCurrentLEDCH1.Value) / led0Nominalcurrent.Format.Scale.Multiplier;
                        led0Nominalcurrent.Format.Scale.SetValue = result.ToString(CultureInfo.InvariantCulture);
                    }

                    var led1Nominalcurrent = subDevice.PropertyList.FirstOrDefault(x => x.PgmName == "TWA-0:Nominalcurrent-Led1");
                    if (led1Nominalcurrent != null && led1Nominalcurrent.Format != null && led1Nominalcurrent.Format.Scale != null
                                                    && featureTWA.RatedCurrentLEDCH2 != null)
                    {
                        decimal result = led1Nominalcurrent.Format.Scale.Multiplier == 0 ? 0 : ((decimal)featureTWA.RatedCurrentLEDCH2.Value) / led1Nominalcurrent.Format.Scale.Multiplier;
                        led1Nominalcurrent.Format.Scale.SetValue = result.ToString(CultureInfo.InvariantCulture);
                    }
                }

                // From here on, writes run on both branches and read only from the TWA feature.
                var flux0 = subDevice.PropertyList.FirstOrDefault(x => x.PgmName == "TWA-0:Flux-Led0");
                if (flux0 != null && flux0.Format != null && flux0.Format.Scale != null
                                && featureTWA.LuminousFluxCH1 != null)
                {
                    decimal result = flux0.Format.Scale.Multiplier == 0 ? 0 : ((decimal)featureTWA.LuminousFluxCH1.Value) / flux0.Format.Scale.Multiplier;
                    flux0.Format.Scale.SetValue = result.ToString(CultureInfo.InvariantCulture);
                }

                var flux1 = subDevice.PropertyList.FirstOrDefault(x => x.PgmName == "TWA-0:Flux-Led1");
                if (flux1 != null && flux1.Format != null && flux1.Format.Scale != null
                                && featureTWA.LuminousFluxCH2 != null)
                {
                    decimal result = flux1.Format.Scale.Multiplier == 0 ? 0 : ((decimal)featureTWA.LuminousFluxCH2.Value) / flux1.Format.Scale.Multiplier;
                    flux1.Format.Scale.SetValue = result.ToString(CultureInfo.InvariantCulture);
                }
                var x_Led0 = subDevice.PropertyList.FirstOrDefault(x => x.PgmName == "TWA-0:X-Led0");
                if (x_Led0 != null && x_Led0.Format != null && x_Led0.Format.Scale != null
                                && featureTWA.ColourCoordinateXCH1 != null)
                {
                    // Convert.ToDecimal is used for the colour coordinates. The currents, flux and
                    // Ch1 temperature use a direct decimal cast. Both feed the same
                    // zero-multiplier guard.
                    decimal result = x_Led0.Format.Scale.Multiplier == 0 ? 0 : Convert.ToDecimal(featureTWA.ColourCoordinateXCH1.Value) / x_Led0.Format.Scale.Multiplier;
                    x_Led0.Format.Scale.SetValue = result.ToString(CultureInfo.InvariantCulture);
                }
                var x_Led1 = subDevice.PropertyList.FirstOrDefault(x => x.PgmName == "TWA-0:X-Led1");
                if (x_Led1 != null && x_Led1.Format != null && x_Led1.Format.Scale != null
                                && featureTWA.ColourCoordinateXCH2 != null)
                {
                    decimal result = x_Led1.Format.Scale.Multiplier == 0 ? 0 : Convert.ToDecimal(featureTWA.ColourCoordinateXCH2.Value) / x_Led1.Format.Scale.Multiplier;
                    x_Led1.Format.Scale.SetValue = result.ToString(CultureInfo.InvariantCulture);
                }
                var y_Led0 = subDevice.PropertyList.FirstOrDefault(x => x.PgmName == "TWA-0:Y-Led0");
                if (y_Led0 != null && y_Led0.Format != null && y_Led0.Format.Scale != null
                                && featureTWA.ColourCoordinateYCH1 != null)
                {
                    decimal result = y_Led0.Format.Scale.Multiplier == 0 ? 0 : Convert.ToDecimal(featureTWA.ColourCoordinateYCH1.Value) / y_Led0.Format.Scale.Multiplier;
                    y_Led0.Format.Scale.SetValue = result.ToString(CultureInfo.InvariantCulture);
                }
                var y_Led1 = subDevice.PropertyList.FirstOrDefault(x => x.PgmName == "TWA-0:Y-Led1");
                if (y_Led1 != null && y_Led1.Format != null && y_Led1.Format.Scale != null
                                && featureTWA.ColourCoordinateYCH2 != null)
                {
                    decimal result = y_Led1.Format.Scale.Multiplier == 0 ? 0 : Convert.ToDecimal(featureTWA.ColourCoordinateYCH2.Value) / y_Led1.Format.Scale.Multiplier;
                    y_Led1.Format.Scale.SetValue = result.ToString(CultureInfo.InvariantCulture);
                }
                // The channel-0 and channel-1 module temperatures are sourced from
                // ModuleTempNominalFluxCH1 and CH2 respectively.
                var tMod_Ch0 = subDevice.PropertyList.FirstOrDefault(x => x.PgmName == "TWA-0:Tmod_Ch0");
                if (tMod_Ch0 != null && tMod_Ch0.Format != null && tMod_Ch0.Format.Scale != null
                                && featureTWA.ModuleTempNominalFluxCH1 != null)
                {
                    decimal result = tMod_Ch0.Format.Scale.Multiplier == 0 ? 0 : Convert.ToDecimal(featureTWA.ModuleTempNominalFluxCH1.Value) / tMod_Ch0.Format.Scale.Multiplier;
                    tMod_Ch0.Format.Scale.SetValue = result.ToString(CultureInfo.InvariantCulture);
                }
                var tMod_Ch1 = subDevice.PropertyList.FirstOrDefault(x => x.PgmName == "TWA-0:Tmod_Ch1");
                if (tMod_Ch1 != null && tMod_Ch1.Format != null && tMod_Ch1.Format.Scale != null
                                && featureTWA.ModuleTempNominalFluxCH2 != null)
                {
                    decimal result = tMod_Ch1.Format.Scale.Multiplier == 0 ? 0 : (decimal)featureTWA.ModuleTempNominalFluxCH2.Value / tMod_Ch1.Format.Scale.Multiplier;
                    tMod_Ch1.Format.Scale.SetValue = result.ToString(CultureInfo.InvariantCulture);
                }

                // The Ta property is filled from ModuleTempMinFlux, not from a nominal-flux
                // temperature.
                var ta = subDevice.PropertyList.FirstOrDefault(x => x.PgmName == "TWA-0:Ta");
                if (ta != null && ta.Format != null && ta.Format.Scale != null
                                && featureTWA.ModuleTempMinFlux != null)
                {
                    decimal result = ta.Format.Scale.Multiplier == 0 ? 0 : (decimal)featureTWA.ModuleTempMinFlux.Value / ta.Format.Scale.Multiplier;
                    ta.Format.Scale.SetValue = result.ToString(CultureInfo.InvariantCulture);
                }
                // Captured before the module-ID block because that block, the Enable block and the
                // recalculation guard all depend on it.
                selectedMType = featureTWA.SelectedLEDModule;
                var ledModuleID = subDevice.PropertyList.FirstOrDefault(x => x.PgmName == "TWA-0:LEDModuleID");
                if (ledModuleID != null && ledModuleID.Format != null && ledModuleID.Format.Scale != null
                    && featureTWA.SelectedLEDModuleID != null)
                {
                    // Starts from the selected ID. An offset is applied only for the custom case
                    // tested below.
                    int currentModuleId = featureTWA.SelectedLEDModuleID.Value;
                    int ModuleId;
                    // The custom test reads the module object's own LEDModuleID, while the written
                    // value is based on SelectedLEDModuleID. A custom module whose LEDModuleID is
                    // 65535 falls through to the raw ID.
                    if (selectedMType != null && selectedMType.IsCustomType && selectedMType.LEDModuleID != 65535)
                    {
                        // Adds 32768 to the selected ID. For example, a custom module with
                        // selected ID 5 stores "32773".
                        ModuleId = currentModuleId + 32768;
                    }
                    else
                    {
                        ModuleId = featureTWA.SelectedLEDModuleID.Value;
                    }
                    // Written as an invariant-culture integer string, with no division by the
                    // scale multiplier, unlike the other properties.
                    ledModuleID.Format.Scale.SetValue = ModuleId.ToString(CultureInfo.InvariantCulture);
                }

                var enable = subDevice.PropertyList.FirstOrDefault(x => x.PgmName == "TWA-0:Enable");
                // Written only when a module is selected and the property exists.
                if (enable != null && enable.Format != null && enable.Format.Scale != null && selectedMType != null)
                {
                    // PWM modules store 0 and every other module type stores 6.
                    if (selectedMType.LEDModuleType == Syrovio.Tuner4TRONIC.DataModel.TWLEDModuleType.PWM)
                    {
                        enable.Format.Scale.SetValue = 0.ToString(CultureInfo.InvariantCulture);
                    }
                    else
                    {
                        enable.Format.Scale.SetValue = 6.ToString(CultureInfo.InvariantCulture);
                    }
                }

                // Recalculation runs only for module-ID types other than CONSTANT, NONE and TRIAC.
                // featureTWA.SelectedLEDModule is the same reference as selectedMType, so its null
                // check covers these dereferences.
                if (featureTWA.SelectedLEDModuleID != null && selectedMType != null && featureTWA.SelectedLEDModule.LEDModuleIDType != TWLEDModuleID.CONSTANT && featureTWA.SelectedLEDModule.LEDModuleIDType != TWLEDModuleID.NONE && featureTWA.SelectedLEDModule.LEDModuleIDType!=TWLEDModuleID.TRIAC)
                {
                    //Output constant current for LED Module ID is set, then reset it back to original values
                    TWLEDModuleBaseType SelectedLEDModuleType = featureTWA.SupportedLEDModuleTypes.FirstOrDefault(x => x.LEDModuleName == featureTWA.SelectedLEDModuleTypeName.Value && x.LEDModuleID == featureTWA.SelectedLEDModuleID.Value);
                    // The module passed in is looked up in SupportedLEDModuleTypes by both name
                    // and ID. It is null when no supported type matches, and it is passed on as
                    // is.
                    UpdateCalculatedMPCPropertyBasedonSelectedLEDModule(featureTWA, SelectedLEDModuleType, subDevice);
                }
            }

            // Update PWM Dimming Feature
            UpdatePWMDimmingFeatureParameters(subDevice, featurePWM);
        }
      
        /// <summary>
        /// Requires a TWA feature with a selected module ID and a selected module whose ID type is
        /// not NONE, plus an existing TWLEDModule. Without all of these, the description is left
        /// unchanged.
        /// </summary>
        internal static void UpdateTWLEDModuleInECGDescription(ECGDescription ecgInstance)
        {
            // Same type-based lookup as in UpdateSubdeviceFromFeatures. A missing feature leaves
            // the description unchanged.
            FeatureTunableWhiteAdvanced featureTWA = (FeatureTunableWhiteAdvanced)ecgInstance.Features.FirstOrDefault(x => x is FeatureTunableWhiteAdvanced);
            if (featureTWA != null && featureTWA.SelectedLEDModuleID != null && ecgInstance.TWLEDModule != null && featureTWA.SelectedLEDModule != null && featureTWA.SelectedLEDModule.LEDModuleIDType != TWLEDModuleID.NONE)
            {
                ///Fix for WIG-2056: For Module ID try to UnCheck/Check the feature cbox, it will fail with Fail to burn Json file 
                ecgInstance.TWLEDModule.LEDModuleName = null;
                if (ecgInstance.TWLEDModule.LEDModuleProperties == null)
                {
                    ecgInstance.TWLEDModule.LEDModuleProperties = new List<MPCTWLEDModuleProperty>(); //Creating Default properties
                }
                if (featureTWA.SelectedLEDModule != null)
                {
                    // Replaces the whole TWLEDModule object with the one returned for the selected
                    // module. The result may be null, which the next check handles.
                    ecgInstance.TWLEDModule = GetupdatedMPCPropertyValueBasedonTWLEDModule(featureTWA.SelectedLEDModule);
                    if (ecgInstance.TWLEDModule != null)
                    {
                        if (ecgInstance.TWLEDModule.LEDModuleProperties != null)
                        {
                            // Clears Default on each property of the rebuilt module so only the
                            // computed values remain.
                            ecgInstance.TWLEDModule.LEDModuleProperties.ForEach(x => x.Default = null);
                        }
                        // Copies the custom flag from the selected module, since the rebuilt
                        // module is set from the feature's selection rather than from the previous
                        // object.
                        ecgInstance.TWLEDModule.IsCustomType = featureTWA.SelectedLEDModule.IsCustomType;
                    }
                }
            }
        }
    }
}
