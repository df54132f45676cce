/*
 * Copies and recalculates tunable-white LED module operating parameters between a selected module
 * type, the FeatureTunableWhiteAdvanced feature and an MPC sub-device. First, default data from
 * the chosen TWLEDModuleBaseType is copied into the feature's rated currents, luminous flux,
 * colour coordinates and module temperatures. A TWAdvancedCalculationHelper can then overwrite the
 * flux and coordinates with calculated values. The four colour coordinates feed the physical
 * warmest and coolest calculation. Colour coordinates are rounded to four decimals wherever this
 * file writes them, and calculated flux is rounded up to a whole number.
 */
using Syrovio.Tuner4TRONIC.Common;
using Syrovio.Tuner4TRONIC.DataModel;
using Syrovio.Tuner4TRONIC.DataModel.Helper;
using static Syrovio.Tuner4TRONIC.DataModel.MPCDefinitionConstants;
using System;
using System.Linq;

namespace Syrovio.Tuner4TRONIC.BL
{
    /// <summary>
    /// Contains methods to perform operations related to the feature Tunable White (Advanced).
    /// </summary>
    public partial class TunableWhiteAdvanced
    {
        /// <summary>
        /// Writes the feature's PWM threshold into the sub-device property named by the
        /// tunable-white PWM mode set. Nothing is written when the feature is null or when that
        /// property, its Format or its Scale is missing.
        /// </summary>
        private static void UpdatePWMDimmingFeatureParameters(SubDevice subDevice, FeaturePWMDimming featurePWMDimming)
        {
            if(featurePWMDimming != null)
            {
                IPWMDimmingModes twPWMDimmingMode = new MPCPWMDimmingModesTW();

                // The first property whose PgmName equals the TW threshold name is used, so any
                // later duplicates are ignored.
                MPCProperty pwmDimmingThresholdCurrent = subDevice.PropertyList.FirstOrDefault(x => x.PgmName == twPWMDimmingMode.PWMThreshold);

                if (pwmDimmingThresholdCurrent != null && pwmDimmingThresholdCurrent.Format != null && pwmDimmingThresholdCurrent.Format.Scale != null)
                {
                    int value = featurePWMDimming.PWMThreshold.Value;
                    // The integer is stored as invariant-culture text in Scale.SetValue, so the
                    // string does not depend on the current UI culture.
                    pwmDimmingThresholdCurrent.Format.Scale.SetValue = value.ToString(System.Globalization.CultureInfo.InvariantCulture);
                }
            }
        }

        /// <summary>
        /// Sets the Default text of the first LEDModuleProperties entry matching pgmName from an
        /// int module-type value. A missing entry or a null source property leaves Default
        /// unchanged.
        /// </summary>
        private static void UpdateDefaultValues(TWLEDModuleBaseType twmoduleBaseType, TWLEDModule updatedtwLEDModuleToBeSaved, string pgmName, PropertyBase<int> twmoduleBaseProperty)
        {
            MPCTWLEDModuleProperty mpctwledModuleProperty = updatedtwLEDModuleToBeSaved.LEDModuleProperties.FirstOrDefault(x => x.PgmName == pgmName);
            if (mpctwledModuleProperty != null && twmoduleBaseProperty != null)
            {
                mpctwledModuleProperty.Default = twmoduleBaseProperty.Value.ToString(System.Globalization.CultureInfo.InvariantCulture);
            }
        }
        /// <summary>
        /// Double overload of the same copy. Invariant culture keeps '.' as the decimal separator,
        /// so 0.3456 is stored as "0.3456" even under a comma-decimal culture.
        /// </summary>
        private static void UpdateDefaultValues(TWLEDModuleBaseType twmoduleBaseType, TWLEDModule updatedtwLEDModuleToBeSaved, string pgmName, PropertyBase<double> twmoduleBaseProperty)
        {
            MPCTWLEDModuleProperty mpctwledModuleProperty = updatedtwLEDModuleToBeSaved.LEDModuleProperties.FirstOrDefault(x => x.PgmName == pgmName);
            if (mpctwledModuleProperty  != null && twmoduleBaseProperty != null)
            {
                mpctwledModuleProperty.Default = twmoduleBaseProperty.Value.ToString(System.Globalization.CultureInfo.InvariantCulture);
            }
        }
        /// <summary>
        /// Returns true when any input is null or no module is selected, so only a definite
        /// mismatch yields false. For example, selected 7 and module 7 gives true, selected 7 and
        /// module 9 gives false, and selected null gives true.
        /// </summary>
        private static bool CheckIfTWModuleTypeValueIsCompatibleWithLEDModuleSection(FeatureTunableWhiteAdvanced featureTunableWhiteAdvanced, TWLEDModule twledModule)
        {
            return featureTunableWhiteAdvanced == null || featureTunableWhiteAdvanced.SelectedLEDModuleID == null || twledModule == null || featureTunableWhiteAdvanced.SelectedLEDModuleID.Value == twledModule.LEDModuleID;
        }
        

        /// <summary>
        /// Update module operating current, LuminousFlux, ColorCoordinates, Temperatures by default value of the selected TWLedmodule
        /// </summary>
        public static void UpdateLEDModuleOperatingParamsDefaultDataBasedonSelectedModuleType(TWLEDModuleBaseType twledModuleBaseType, FeatureTunableWhiteAdvanced featureTunableWhiteAdvanced)
        {
            // A null module type makes the whole method a no-op. Otherwise
            // featureTunableWhiteAdvanced is dereferenced unchecked, so it must be non-null.
            if(twledModuleBaseType != null)
            {
                // Basic modules hand each channel's rated current to
                // UpdateOperatingCurrentParameterValuesForBasicMode. Advanced and Advanced_Premium
                // copy the values directly. Any other module type keeps its rated currents but
                // still receives the values copied below.
                if(twledModuleBaseType.LEDModuleType == TWLEDModuleType.Basic)
                {
                    UpdateOperatingCurrentParameterValuesForBasicMode(twledModuleBaseType.RatedCurrentLEDCH1, featureTunableWhiteAdvanced.RatedCurrentLEDCH1);
                    UpdateOperatingCurrentParameterValuesForBasicMode(twledModuleBaseType.RatedCurrentLEDCH2, featureTunableWhiteAdvanced.RatedCurrentLEDCH2);
                }
                else if(twledModuleBaseType.LEDModuleType == TWLEDModuleType.Advanced || twledModuleBaseType.LEDModuleType == TWLEDModuleType.Advanced_Premium)
                {
                    if (twledModuleBaseType.RatedCurrentLEDCH1 != null)
                    {
                        featureTunableWhiteAdvanced.RatedCurrentLEDCH1.Value = twledModuleBaseType.RatedCurrentLEDCH1.Value;
                    }
                    if (twledModuleBaseType.RatedCurrentLEDCH2 != null)
                    {
                        featureTunableWhiteAdvanced.RatedCurrentLEDCH2.Value = twledModuleBaseType.RatedCurrentLEDCH2.Value;
                    }
                }
                // From here on the copies apply to every module type, each one only when the
                // module type supplies that value.
                if (twledModuleBaseType.LuminousFluxCH1 != null)
                {
                    featureTunableWhiteAdvanced.LuminousFluxCH1.Value = twledModuleBaseType.LuminousFluxCH1.Value;
                }
                if (twledModuleBaseType.LuminousFluxCH2 != null)
                {
                    featureTunableWhiteAdvanced.LuminousFluxCH2.Value = twledModuleBaseType.LuminousFluxCH2.Value;
                }
                if (twledModuleBaseType.ColourCoordinateXCH1 != null)
                {
                    // Math.Round to four decimals turns 0.45678 into 0.4568. Its default midpoint
                    // rule rounds to even.
                    featureTunableWhiteAdvanced.ColourCoordinateXCH1.Value = Math.Round(twledModuleBaseType.ColourCoordinateXCH1.Value, 4);
                }
                if (twledModuleBaseType.ColourCoordinateYCH1 != null)
                {
                    featureTunableWhiteAdvanced.ColourCoordinateYCH1.Value = Math.Round(twledModuleBaseType.ColourCoordinateYCH1.Value, 4);
                }
                if (twledModuleBaseType.ColourCoordinateXCH2 != null)
                {
                    featureTunableWhiteAdvanced.ColourCoordinateXCH2.Value = Math.Round(twledModuleBaseType.ColourCoordinateXCH2.Value, 4);
                }
                if (twledModuleBaseType.ColourCoordinateYCH2 != null)
                {
                    featureTunableWhiteAdvanced.ColourCoordinateYCH2.Value = Math.Round(twledModuleBaseType.ColourCoordinateYCH2.Value, 4);
                }
                if (twledModuleBaseType.ModuleTempNominalFluxCH1 != null)
                {
                    featureTunableWhiteAdvanced.ModuleTempNominalFluxCH1.Value = twledModuleBaseType.ModuleTempNominalFluxCH1.Value;
                }
                if (twledModuleBaseType.ModuleTempNominalFluxCH2 != null)
                {
                    featureTunableWhiteAdvanced.ModuleTempNominalFluxCH2.Value = twledModuleBaseType.ModuleTempNominalFluxCH2.Value;
                }
                if (twledModuleBaseType.ModuleTempMinFlux != null)
                {
                    featureTunableWhiteAdvanced.ModuleTempMinFlux.Value = twledModuleBaseType.ModuleTempMinFlux.Value;
                }
            }
        }

        /// <summary>
        /// Update LuminousFlux, ColorCoordinates with CalculatedValue With Help Of TWAdvancedCalculationHelper
        /// </summary>
        public static void GetModuleOperatingParamsCalculatedValueBasedOnLedModuleParameters(FeatureTunableWhiteAdvanced featureTunableWhiteAdvanced, TWAdvancedCalculationHelper TWAdvancedCalculationHelper)
        {
            // A null helper makes this a no-op. The feature itself is dereferenced without a
            // check.
            if(TWAdvancedCalculationHelper != null)
            {
                  // The helper recalculates only when all five inputs exist. The writes below run
                  // either way, using whatever calculated values the helper already holds.
                  if(featureTunableWhiteAdvanced.ModuleTempNominalFluxCH1 != null && featureTunableWhiteAdvanced.ModuleTempNominalFluxCH2 != null && featureTunableWhiteAdvanced.ModuleTempMinFlux != null && featureTunableWhiteAdvanced.RatedCurrentLEDCH1 != null && featureTunableWhiteAdvanced.RatedCurrentLEDCH2 != null)
                    {
                        TWAdvancedCalculationHelper.CalculateModuleOperatingParamsBasedonLEDModuleParameters(featureTunableWhiteAdvanced.ModuleTempNominalFluxCH1.Value, featureTunableWhiteAdvanced.ModuleTempNominalFluxCH2.Value, featureTunableWhiteAdvanced.ModuleTempMinFlux.Value, featureTunableWhiteAdvanced.RatedCurrentLEDCH1.Value, featureTunableWhiteAdvanced.RatedCurrentLEDCH2.Value);
                    }

                    if (featureTunableWhiteAdvanced.LuminousFluxCH1 != null)
                    {
                        // Ceiling before the int cast rounds up, so a calculated 812.1 becomes
                        // 813.
                        featureTunableWhiteAdvanced.LuminousFluxCH1.Value = (int)Math.Ceiling(TWAdvancedCalculationHelper.LuminousFluxCh1CalculatedValue);
                    }
                    if (featureTunableWhiteAdvanced.LuminousFluxCH2 != null)
                    {
                        featureTunableWhiteAdvanced.LuminousFluxCH2.Value = (int)Math.Ceiling(TWAdvancedCalculationHelper.LuminousFluxCh2CalculatedValue);
                    }
                    if (featureTunableWhiteAdvanced.ColourCoordinateXCH1 != null)
                    {
                        // Calculated coordinates get the same four-decimal rounding as the copied
                        // defaults.
                        featureTunableWhiteAdvanced.ColourCoordinateXCH1.Value = Math.Round(TWAdvancedCalculationHelper.ColorCoordinateXCh1CalculatedValue, 4);
                    }
                    if (featureTunableWhiteAdvanced.ColourCoordinateXCH2 != null)
                    {
                        featureTunableWhiteAdvanced.ColourCoordinateXCH2.Value = Math.Round(TWAdvancedCalculationHelper.ColorCoordinateXCh2CalculatedValue, 4);
                    }
                    if (featureTunableWhiteAdvanced.ColourCoordinateYCH1 != null)
                    {
                        featureTunableWhiteAdvanced.ColourCoordinateYCH1.Value = Math.Round(TWAdvancedCalculationHelper.ColorCoordinateYCh1CalculatedValue, 4);
                    }
                    if (featureTunableWhiteAdvanced.ColourCoordinateYCH2 != null)
                    {
                        featureTunableWhiteAdvanced.ColourCoordinateYCH2.Value = Math.Round(TWAdvancedCalculationHelper.ColorCoordinateYCh2CalculatedValue, 4);
                    }
            }
        }

        /// <summary>
        /// Calculate physical warmest and physical coolest values based on color coordinates
        /// </summary>
        public static void GetCalculatedPhysicalWarmestValueBasedOnColorCoordinateParameters(FeatureTunableWhiteAdvanced featureTunableWhiteAdvanced, ref int calculatedPhysicalWarmestValue,ref int calculatedPhysicalCoolestValue)
        {
            // A null feature leaves both ref values exactly as the caller passed them.
            if(featureTunableWhiteAdvanced != null)
            {
                // The helper is created lazily from the feature and its SelectedLEDModule and
                // stored on the feature, so later calls reuse the same instance.
                if (featureTunableWhiteAdvanced.TWAdvancedCalculationHelper == null)
                {
                    featureTunableWhiteAdvanced.TWAdvancedCalculationHelper = new TWAdvancedCalculationHelper(featureTunableWhiteAdvanced, featureTunableWhiteAdvanced.SelectedLEDModule);
                }
                // The calculation needs all four coordinates. If any is missing, the ref outputs
                // keep the caller's values, which is why they are ref rather than out.
                if (featureTunableWhiteAdvanced.ColourCoordinateXCH1 != null && featureTunableWhiteAdvanced.ColourCoordinateXCH2 != null && featureTunableWhiteAdvanced.ColourCoordinateYCH1 != null && featureTunableWhiteAdvanced.ColourCoordinateYCH2 != null)
                {
                    featureTunableWhiteAdvanced.TWAdvancedCalculationHelper.CalculatePhysicalCoolestAndPhysicalWarmestBasedonLEDModuleParameters(featureTunableWhiteAdvanced.ColourCoordinateXCH1.Value, featureTunableWhiteAdvanced.ColourCoordinateXCH2.Value, featureTunableWhiteAdvanced.ColourCoordinateYCH1.Value, featureTunableWhiteAdvanced.ColourCoordinateYCH2.Value);
                    // These results are read only after the calculation call above has updated the
                    // helper's properties.
                    calculatedPhysicalWarmestValue = featureTunableWhiteAdvanced.TWAdvancedCalculationHelper.PhysicalWarmestValue;
                    calculatedPhysicalCoolestValue = featureTunableWhiteAdvanced.TWAdvancedCalculationHelper.PhysicalCoolestValue;
                }
            }
        }
    }
}
