/*
 * Fits quadratic curves to the three-point datasheet values of a two-channel LED module. It
 * derives coefficient sets for flux and for colour coordinates x and y, each against current and
 * against temperature, plus thermal resistances and physical coolest and warmest values. The
 * constructor copies inputs from FeatureTunableWhiteAdvanced and TWLEDModuleBaseType into fields
 * and then runs a fixed chain: first-stage fits per channel, evaluation of those fits at
 * module-level current and temperature points, refits of the resulting relative values, then the
 * thermal and physical steps. Every step reads the private doubles written by the steps before it,
 * so the call order matters. CalculateModuleOperatingParamsBasedonLEDModuleParameters reuses the
 * stored coefficients to predict flux and coordinates for new operating values, and
 * CheckIfCalculatedOutParametersValueIsValid scans the attributed outputs for NaN or infinity.
 */
using Syrovio.Tools;

namespace Syrovio.Tuner4TRONIC.DataModel.Helper
{
    #region Namespaces

    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;
    using System.Reflection;
    using Syrovio.Tools.Logging;
    using Syrovio.Tuner4TRONIC.Common.Helpers;

    #endregion

    /// <summary>
    /// TW Advance calculation helper class
    /// </summary>
    [SuppressMessage("StyleCop.CSharp.MaintainabilityRules", "*", Justification = "These calculation of implemented and tested in phase 1. Hence not changing the code to avoid any other impact")]
    [SuppressMessage("StyleCop.CSharp.NamingRules", "*", Justification = "These calculation of implemented and tested in phase 1. Hence not changing the code to avoid any other impact")]
    public class TWAdvancedCalculationHelper
    {
        #region Variables

        /// <summary>
        /// Module-level current points for each channel. Min and max are the module type's
        /// RatedCurrentOfLedMin/Max multiplied by the parallel string count; medium is the
        /// feature's rated current taken as is. GetIntermediateCurrentMinMax sets them, and a field
        /// keeps its default 0 when its source is null. They are the x values of every
        /// current-based refit in CalculateTWAdvancedOutParameters and the divisors in the current
        /// flux ratios.
        /// </summary>
        double M_Imin_ch1;
        double M_Imax_ch1;
        double M_Imin_ch2;
        double M_Imax_ch2;
        double M_Imed_ch1;
        double M_Imed_ch2;
        /// <summary>
        /// Temperature points for each channel. Min and max are the module type's temperatures;
        /// medium starts from the feature's nominal-flux module temperature.
        /// GetIntermediateTemperature adds the same current-dependent rise to all three. They are
        /// the x values of every temperature-based refit and the evaluation points of the
        /// first-stage temperature fits. A min or max keeps its default 0 when the module type
        /// value is null.
        /// </summary>
        double M_Tmin_ch1;
        double M_Tmax_ch1;
        double M_Tmin_ch2;
        double M_Tmax_ch2;
        double M_Tmed_ch1;
        double M_Tmed_ch2;
        /// <summary>
        /// Coefficients of K0 + K1·x + K2·x², fitted to the module type's three flux points. There
        /// is one set per channel against current (I) and one against temperature (T).
        /// GetModulePrameterForCurrent and GetModuleParameterForTemperature evaluate them at the
        /// module points. A set whose guard finds a null input keeps its default 0, and that zero
        /// then flows into the evaluated values.
        /// </summary>
        double K0_fx_I_ch1;
        double K0_fx_I_ch2;
        double K0_fx_T_ch1;
        double K0_fx_T_ch2;
        double K1_fx_I_ch1;
        double K1_fx_I_ch2;
        double K1_fx_T_ch1;
        double K1_fx_T_ch2;
        double K2_fx_I_ch1;
        double K2_fx_I_ch2;
        double K2_fx_T_ch1;
        double K2_fx_T_ch2;
        /// <summary>
        /// Same three-point quadratic coefficients, fitted to colour coordinate x (cx) and y (cy)
        /// points against temperature and against current for each channel. The two colour
        /// evaluation steps read them at the shifted temperature points and at the per-string
        /// currents. The x and y fits share their x values but are filled independently.
        /// </summary>
        double K0_cx_T_ch1;
        double K0_cy_T_ch1;
        double K0_cx_T_ch2;
        double K0_cy_T_ch2;
        double K0_cx_I_ch1;
        double K0_cy_I_ch1;
        double K0_cx_I_ch2;
        double K0_cy_I_ch2;
        double K1_cx_T_ch1;
        double K1_cy_T_ch1;
        double K1_cx_T_ch2;
        double K1_cy_T_ch2;
        double K1_cx_I_ch1;
        double K1_cy_I_ch1;
        double K1_cx_I_ch2;
        double K1_cy_I_ch2;
        double K2_cx_T_ch1;
        double K2_cy_T_ch1;
        double K2_cx_T_ch2;
        double K2_cy_T_ch2;
        double K2_cx_I_ch1;
        double K2_cy_I_ch1;
        double K2_cx_I_ch2;
        double K2_cy_I_ch2;

        /// <summary>
        /// Flux values of the first-stage fits evaluated at the module points. The current values
        /// are ratios to the medium point divided by current, so each M_fx_Imed_* comes out as 1.
        /// The temperature values are scaled by the LED count. CalculateTWAdvancedOutParameters
        /// divides all of them by their medium value before refitting, so only their ratios reach
        /// the outputs.
        /// </summary>
        double M_fx_Imin_ch1;
        double M_fx_Imed_ch1;
        double M_fx_Imax_ch1;
        double M_fx_Imin_ch2;
        double M_fx_Imed_ch2;
        double M_fx_Imax_ch2;
        double M_fx_Tmin_ch1;
        double M_fx_Tmed_ch1;
        double M_fx_Tmax_ch1;
        double M_fx_Tmin_ch2;
        double M_fx_Tmed_ch2;
        double M_fx_Tmax_ch2;
        /// <summary>
        /// Colour coordinates of the temperature fits evaluated at M_Tmin, M_Tmed and M_Tmax. The
        /// output fits subtract the medium value from each, so only their differences shape the
        /// coefficients, not their absolute level.
        /// </summary>
        double M_cx_Tmin_ch1;
        double M_cx_Tmed_ch1;
        double M_cx_Tmax_ch1;
        double M_cy_Tmin_ch1;
        double M_cy_Tmed_ch1;
        double M_cy_Tmax_ch1;
        double M_cx_Tmin_ch2;
        double M_cx_Tmed_ch2;
        double M_cx_Tmax_ch2;
        double M_cy_Tmin_ch2;
        double M_cy_Tmed_ch2;
        double M_cy_Tmax_ch2;
        double M_cx_Imin_ch1;
        double M_cx_Imed_ch1;
        double M_cx_Imax_ch1;
        double M_cy_Imin_ch1;
        double M_cy_Imed_ch1;
        double M_cy_Imax_ch1;
        double M_cx_Imin_ch2;
        double M_cx_Imed_ch2;
        double M_cx_Imax_ch2;
        double M_cy_Imin_ch2;
        double M_cy_Imed_ch2;
        double M_cy_Imax_ch2;
        /// <summary>
        /// Base flux and colour coordinates read from the module type. The prediction multiplies
        /// the flux by relative factors and adds coordinate shifts to x and y. At the constructor's
        /// operating point those factors are 1 and the shifts are 0, so the prediction returns
        /// exactly these values there.
        /// </summary>
        double M_fx_ch1;
        double M_fx_ch2;
        double M_cy_ch1;
        double M_cx_ch1;
        double M_cy_ch2;
        double M_cx_ch2;

        /// <summary>
        /// Outputs of the operating-point prediction. The constructor seeds them from the feature's
        /// stored flux and coordinates, and only
        /// CalculateModuleOperatingParamsBasedonLEDModuleParameters overwrites them. Both paths
        /// pass the x and y values to the physical coolest/warmest step.
        /// </summary>
        double M_fx_ch1_Calculated;
        double M_fx_ch2_Calculated;
        double M_cy_ch1_Calculated;
        double M_cx_ch1_Calculated;
        double M_cy_ch2_Calculated;
        double M_cx_ch2_Calculated;

        /// <summary>
        /// Second-stage coefficients, returned by the attributed properties and checked by
        /// CheckIfCalculatedOutParametersValueIsValid. The flux sets fit flux relative to the
        /// medium point, so they give 1 there. The x and y sets fit the shift from the medium
        /// coordinate, so they give 0 there. Led0 names use channel 1 fields and Led1 names use
        /// channel 2 fields.
        /// </summary>
        double fluxvscurrentK0Led0;
        double fluxvscurrentK0Led1;
        double fluxvstempK0Led0;
        double fluxvstempK0Led1;
        double fluxvscurrentK1Led0;
        double fluxvscurrentK1Led1;
        double yvscurrentK2Led1;
        double xvscurrentK2Led1;
        double yvscurrentK2Led0;
        double xvscurrentK2Led0;
        double yvstempK2Led1;
        double xvstempK2Led1;
        double yvstempK2Led0;
        double xvstempK2Led0;
        double yvscurrentK1Led1;
        double xvscurrentK1Led1;
        double yvscurrentK1Led0;
        double xvscurrentK1Led0;
        double yvstempK1Led1;
        double xvstempK1Led1;
        double yvstempK1Led0;
        double xvstempK1Led0;
        double yvscurrentK0Led1;
        double xvscurrentK0Led1;
        double yvscurrentK0Led0;
        double xvscurrentK0Led0;
        double yvstempK0Led1;
        double xvstempK0Led1;
        double yvstempK0Led0;
        double xvstempK0Led0;
        double fluxvstempK2Led0;
        double fluxvstempK2Led1;
        double fluxvscurrentK2Led1;
        double fluxvscurrentK2Led0;
        double fluxvstempK1Led0;
        double fluxvstempK1Led1;

        /// <summary>
        /// Parallel strings (par) and LEDs per string (ser) for each channel. They turn module
        /// current into per-string current, scale flux by the LED count and enter every temperature
        /// rise. A value of 0 makes those double divisions return infinity or NaN rather than
        /// throw, and that can surface in the outputs.
        /// </summary>
        double M_par_ch1;
        double M_par_ch2;
        double M_ser_ch1;
        double M_ser_ch2;
        /// <summary>
        /// Rated voltages per channel. Each one multiplies its channel's per-string current in the
        /// temperature rise, and their average forms the power term of rth_as.
        /// </summary>
        double M_U_ch1;
        double M_U_ch2;
        /// <summary>
        /// l_rth_js is the module type's thermal resistance input, used as the factor in every
        /// temperature rise. rth_as and rth_js are the results of CalculateRthValue, exposed as
        /// Rthas and Rthjs.
        /// </summary>
        double l_rth_js;
        double rth_as;
        double rth_js;

        /// <summary>
        /// Constructor-time rated currents and module temperatures from the feature. The
        /// temperature rises, the M_Tmed points, the current normalisation in the flux prediction
        /// and rth_as all read these, not the _New copies.
        /// </summary>
        double M_coe_I_ch1;
        double M_coe_I_ch2;
        double A_Tp_ch1;
        double A_Tp_ch2;
        double A_Tp_I0;

        /// <summary>
        /// Results of the external coolest/warmest calculation, stored as ints. They are refreshed
        /// only when CalculatePhysicalCoolestAndPhysicalWarmestBasedonLEDModuleParameters completes
        /// its external call.
        /// </summary>
        int physicalCoolestValue;
        int physicalWarmestValue;

        /// <summary>
        /// Input objects kept for the private steps. Those steps read the nullable properties
        /// directly and guard each one, rather than using the copied fields.
        /// </summary>
        FeatureTunableWhiteAdvanced featureTunableWhiteAdvanced;
        TWLEDModuleBaseType twbaseType;

        /// <summary>
        /// Latest operating values. The constructor seeds them from the feature, and each call to
        /// CalculateModuleOperatingParamsBasedonLEDModuleParameters replaces them. The prediction
        /// formulas use the current and temperature copies as their evaluation point.
        /// </summary>
        double M_coe_I_ch1_New;
        double M_coe_I_ch2_New;
        double A_Tp_ch1_New;
        double A_Tp_ch2_New;
        double A_Tp_I0_New;

        /// <summary>
        /// Set only by the constructor's catch block. It makes the validity check fail before any
        /// property is inspected.
        /// </summary>
        bool isConstructionFailed;
        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="TWAdvancedCalculationHelper" /> class.
        /// </summary>
        /// <param name="featureTWAdvanced">TW advance feature</param>
        /// <param name="moduleBaseType">The module base type.</param>
        public TWAdvancedCalculationHelper(FeatureTunableWhiteAdvanced featureTWAdvanced, TWLEDModuleBaseType moduleBaseType)
        {
            // Any failure below, such as a null Nullable's .Value, is logged and swallowed. The
            // object then exists with only the fields set before the throw; the rest stay 0, and
            // CheckIfCalculatedOutParametersValueIsValid reports the outputs as invalid.
            try
            {
                // The references are stored first because every later step reads them, including
                // the private helpers that null-check individual properties.
                featureTunableWhiteAdvanced = featureTWAdvanced;
                twbaseType = moduleBaseType;
                // Topology and thermal inputs must be set before the chain below.
                // GetIntermediateCurrentMinMax multiplies by them and GetIntermediateTemperature
                // divides by them, so if the chain ran first it would see zeros.
                this.M_par_ch1 = this.twbaseType.ParallelLEDstringsperLEDChannelCH1.Value;
                this.M_par_ch2 = this.twbaseType.ParallelLEDstringsperLEDChannelCH2.Value;
                this.M_ser_ch1 = this.twbaseType.LEDInOneStringperLEDChannelCH1.Value;
                this.M_ser_ch2 = this.twbaseType.LEDInOneStringperLEDChannelCH2.Value;
                this.M_U_ch1 = this.twbaseType.RatedvoltageofLEDCH1.Value;
                this.M_U_ch2 = this.twbaseType.RatedvoltageofLEDCH2.Value;
                this.l_rth_js = this.twbaseType.ThermalResistanceJunction.Value;
                // The rated currents and temperatures are read twice. Once they go into the fixed
                // fields used by the fits and rth_as. Once they go into the _New fields below,
                // which represent the operating point a later prediction evaluates.
                this.M_coe_I_ch1 = this.featureTunableWhiteAdvanced.RatedCurrentLEDCH1.Value;
                this.M_coe_I_ch2 = this.featureTunableWhiteAdvanced.RatedCurrentLEDCH2.Value;
                this.A_Tp_ch1 = this.featureTunableWhiteAdvanced.ModuleTempNominalFluxCH1.Value;
                this.A_Tp_ch2 = this.featureTunableWhiteAdvanced.ModuleTempNominalFluxCH2.Value;
                this.A_Tp_I0 = this.featureTunableWhiteAdvanced.ModuleTempMinFlux.Value;
                // Base values that the prediction scales or offsets. They are read once here, so
                // later predictions work from the same module-type snapshot.
                this.M_fx_ch1 = this.twbaseType.LuminousFluxCH1.Value;
                this.M_fx_ch2 = this.twbaseType.LuminousFluxCH2.Value;
                this.M_cy_ch1 = this.twbaseType.ColourCoordinateYCH1.Value;
                this.M_cx_ch1 = this.twbaseType.ColourCoordinateXCH1.Value;
                this.M_cy_ch2 = this.twbaseType.ColourCoordinateYCH2.Value;
                this.M_cx_ch2 = this.twbaseType.ColourCoordinateXCH2.Value;
                this.M_coe_I_ch1_New = this.featureTunableWhiteAdvanced.RatedCurrentLEDCH1.Value;
                this.M_coe_I_ch2_New = this.featureTunableWhiteAdvanced.RatedCurrentLEDCH2.Value;
                this.A_Tp_ch1_New = this.featureTunableWhiteAdvanced.ModuleTempNominalFluxCH1.Value;
                this.A_Tp_ch2_New = this.featureTunableWhiteAdvanced.ModuleTempNominalFluxCH2.Value;
                this.A_Tp_I0_New = this.featureTunableWhiteAdvanced.ModuleTempMinFlux.Value;
                // Until a prediction is requested, the calculated outputs mirror the feature's
                // stored values. The physical step at the end of this constructor therefore works
                // from those stored coordinates.
                this.M_fx_ch1_Calculated = this.featureTunableWhiteAdvanced.LuminousFluxCH1.Value;
                this.M_fx_ch2_Calculated = this.featureTunableWhiteAdvanced.LuminousFluxCH2.Value;
                this.M_cy_ch1_Calculated = this.featureTunableWhiteAdvanced.ColourCoordinateYCH1.Value;
                this.M_cx_ch1_Calculated = this.featureTunableWhiteAdvanced.ColourCoordinateXCH1.Value;
                this.M_cy_ch2_Calculated = this.featureTunableWhiteAdvanced.ColourCoordinateYCH2.Value;
                this.M_cx_ch2_Calculated = this.featureTunableWhiteAdvanced.ColourCoordinateXCH2.Value;

                // Currents and temperatures come first, because the per-string currents and the
                // rises they produce are the evaluation points for every later step.
                GetIntermediateCurrentMinMax();
                GetIntermediateTemperature();
                // First-stage fits of the datasheet flux points. Each of these three calls reads
                // only the module type and writes its own coefficients, so they are independent of
                // one another. All of them must finish before the evaluation steps.
                CalculateLEDCoefficientK0();
                CalculateLEDCoefficientK1();
                CalculateLEDCoefficientK2();
                // Colour fits for x and y, against temperature and against current, filling the
                // K*_cx_* and K*_cy_* fields in the same independent way.
                CalculateLEDCoefficientK0ForColourCoordinate();
                CalculateLEDCoefficientK1ForColourCoordinate();
                CalculateLEDCoefficientK2ForColourCoordinate();
                // Evaluation of the first-stage fits at the module points. These four calls fill
                // the M_fx_*, M_cx_* and M_cy_* values that CalculateTWAdvancedOutParameters
                // refits.
                GetModulePrameterForCurrent();
                GetModuleParameterForTemperature();
                GetModuleParameterForTemperatureColorCoordinate();
                GetModuleParameterForCurrentColorCoordinate();
                // Refits a quadratic through each set of three evaluated points, after dividing
                // flux by its medium value and subtracting the medium coordinate from x and y.
                // This produces the 36 attributed coefficients. For example, x offsets of -0.01, 0
                // and 0.02 at 25, 50 and 75 give K2 = 8e-6, K1 = -0.0002 and K0 = -0.01.
                CalculateTWAdvancedOutParameters();
                // Thermal resistances come from the constructor-time fields. The arguments only
                // re-store the _New temperatures already seeded above.
                CalculateRthValue(A_Tp_ch1_New, A_Tp_ch2_New, A_Tp_I0_New);
                // A freshly built helper therefore reports physical coolest and warmest values for
                // the feature's stored x and y coordinates.
                CalculatePhysicalCoolestAndPhysicalWarmestBasedonLEDModuleParameters(M_cx_ch1_Calculated, M_cx_ch2_Calculated, M_cy_ch1_Calculated, M_cy_ch2_Calculated);



            }
            catch (Exception ex)
            {
                // The log entry carries only the exception message, prefixed with the file name,
                // not the exception type or stack.
                LogBook.Add(LogCategory.Class, LogType.Error, "TWAdvancedCalculationHelper.cs:" + ex.Message);
                isConstructionFailed = true;
            }
        }

        #endregion

        #region Out Parameters

        /// <summary>
        /// TW Advance FluxvscurrentK0Led0
        /// </summary>
        [TWCalculatedParameter]
        public double FluxvscurrentK0Led0
        {
            // Constant term of channel 1's relative-flux fit against module current. Together with
            // the K1 and K2 terms it gives 1 at M_Imed_ch1. If all three normalised flux values
            // are 1, the fit reduces to K0 = 1, K1 = 0 and K2 = 0.
            get
            {
                return fluxvscurrentK0Led0;
            }
        }

        /// <summary>
        /// TW Advance FluxvscurrentK0Led1
        /// </summary>
        [TWCalculatedParameter]
        public double FluxvscurrentK0Led1
        {
            // Channel 2 counterpart, fitted through M_Imin_ch2, M_Imed_ch2 and M_Imax_ch2. Every
            // Led1 property reads channel 2 fields.
            get
            {
                return fluxvscurrentK0Led1;
            }
        }

        /// <summary>
        /// TW Advance FluxvstempK0Led0
        /// </summary>
        [TWCalculatedParameter]
        public double FluxvstempK0Led0
        {
            // Constant term of channel 1's relative flux against temperature, fitted at
            // M_Tmin_ch1, M_Tmed_ch1 and M_Tmax_ch1. The prediction evaluates this polynomial at
            // the temperature it estimates for the new current.
            get
            {
                return fluxvstempK0Led0;
            }
        }

        /// <summary>
        /// TW Advance FluxvstempK0Led1
        /// </summary>
        [TWCalculatedParameter]
        public double FluxvstempK0Led1
        {
            get
            {
                return fluxvstempK0Led1;
            }
        }

        /// <summary>
        /// TW Advance FluxvscurrentK1Led0
        /// </summary>
        [TWCalculatedParameter]
        public double FluxvscurrentK1Led0
        {
            // Linear term of the current fit. The prediction multiplies it by the new rated
            // current for the channel.
            get
            {
                return fluxvscurrentK1Led0;
            }
        }

        /// <summary>
        /// TW Advance FluxvscurrentK1Led1
        /// </summary>
        [TWCalculatedParameter]
        public double FluxvscurrentK1Led1
        {
            get
            {
                return fluxvscurrentK1Led1;
            }
        }

        /// <summary>
        /// TW Advance FluxvstempK1Led1
        /// </summary>
        [TWCalculatedParameter]
        public double FluxvstempK1Led1
        {
            get
            {
                return fluxvstempK1Led1;
            }
        }

        /// <summary>
        /// TW Advance FluxvstempK1Led0
        /// </summary>
        [TWCalculatedParameter]
        public double FluxvstempK1Led0
        {
            get
            {
                return fluxvstempK1Led0;
            }
        }

        /// <summary>
        /// TW Advance FluxvscurrentK2Led0
        /// </summary>
        [TWCalculatedParameter]
        public double FluxvscurrentK2Led0
        {
            // Quadratic term of the current fit. Its denominator is zero when two of the three
            // current points coincide, and then the double division yields infinity or NaN instead
            // of an exception.
            get
            {
                return fluxvscurrentK2Led0;
            }
        }

        /// <summary>
        /// TW Advance FluxvscurrentK2Led1
        /// </summary>
        [TWCalculatedParameter]
        public double FluxvscurrentK2Led1
        {
            get
            {
                return fluxvscurrentK2Led1;
            }
        }

        /// <summary>
        /// TW Advance FluxvstempK2Led1
        /// </summary>
        [TWCalculatedParameter]
        public double FluxvstempK2Led1
        {
            get
            {
                return fluxvstempK2Led1;
            }
        }

        /// <summary>
        /// TW Advance FluxvstempK2Led0
        /// </summary>
        [TWCalculatedParameter]
        public double FluxvstempK2Led0
        {
            get
            {
                return fluxvstempK2Led0;
            }
        }

        /// <summary>
        /// TW Advance XvstempK0Led0
        /// </summary>
        [TWCalculatedParameterAttribute]
        public double XvstempK0Led0
        {
            // TWCalculatedParameterAttribute and TWCalculatedParameter name the same attribute
            // class under the C# Attribute suffix rule, so the validity check treats the x/y
            // properties exactly like the flux ones. This is the constant term of channel 1's x
            // shift against temperature; the whole polynomial is 0 at M_Tmed_ch1.
            get
            {
                return xvstempK0Led0;
            }
        }

        /// <summary>
        /// TW Advance YvstempK0Led0
        /// </summary>
        [TWCalculatedParameterAttribute]
        public double YvstempK0Led0
        {
            get
            {
                return yvstempK0Led0;
            }
        }

        /// <summary>
        /// TW Advance XvstempK0Led1
        /// </summary>
        [TWCalculatedParameterAttribute]
        public double XvstempK0Led1
        {
            get
            {
                return xvstempK0Led1;
            }
        }

        /// <summary>
        /// TW Advance YvstempK0Led1
        /// </summary>
        [TWCalculatedParameterAttribute]
        public double YvstempK0Led1
        {
            get
            {
                return yvstempK0Led1;
            }
        }

        /// <summary>
        /// TW Advance XvscurrentK0Led0
        /// </summary>
        [TWCalculatedParameterAttribute]
        public double XvscurrentK0Led0
        {
            // Constant term of channel 1's x shift against module current. The prediction adds
            // this polynomial, evaluated at the new current, to M_cx_ch1.
            get
            {
                return xvscurrentK0Led0;
            }
        }

        /// <summary>
        /// TW Advance YvscurrentK0Led0
        /// </summary>
        [TWCalculatedParameterAttribute]
        public double YvscurrentK0Led0
        {
            get
            {
                return yvscurrentK0Led0;
            }
        }

        /// <summary>
        /// TW Advance XvscurrentK0Led1
        /// </summary>
        [TWCalculatedParameterAttribute]
        public double XvscurrentK0Led1
        {
            get
            {
                return xvscurrentK0Led1;
            }
        }

        /// <summary>
        /// TW Advance YvscurrentK0Led1
        /// </summary>
        [TWCalculatedParameterAttribute]
        public double YvscurrentK0Led1
        {
            get
            {
                return yvscurrentK0Led1;
            }
        }

        /// <summary>
        /// TW Advance XvstempK1Led0
        /// </summary>
        [TWCalculatedParameterAttribute]
        public double XvstempK1Led0
        {
            // Linear term of the x-versus-temperature shift. In the worked example of -0.01, 0 and
            // 0.02 at 25, 50 and 75 it is -0.0002.
            get
            {
                return xvstempK1Led0;
            }
        }

        /// <summary>
        /// TW Advance YvstempK1Led0
        /// </summary>
        [TWCalculatedParameterAttribute]
        public double YvstempK1Led0
        {
            get
            {
                return yvstempK1Led0;
            }
        }

        /// <summary>
        /// TW Advance XvstempK1Led1
        /// </summary>
        [TWCalculatedParameterAttribute]
        public double XvstempK1Led1
        {
            get
            {
                return xvstempK1Led1;
            }
        }

        /// <summary>
        /// TW Advance YvstempK1Led1
        /// </summary>
        [TWCalculatedParameterAttribute]
        public double YvstempK1Led1
        {
            get
            {
                return yvstempK1Led1;
            }
        }

        /// <summary>
        /// TW Advance XvscurrentK1Led0
        /// </summary>
        [TWCalculatedParameterAttribute]
        public double XvscurrentK1Led0
        {
            get
            {
                return xvscurrentK1Led0;
            }
        }

        /// <summary>
        /// TW Advance YvscurrentK1Led0
        /// </summary>
        [TWCalculatedParameterAttribute]
        public double YvscurrentK1Led0
        {
            get
            {
                return yvscurrentK1Led0;
            }
        }

        /// <summary>
        /// TW Advance XvscurrentK1Led1
        /// </summary>
        [TWCalculatedParameterAttribute]
        public double XvscurrentK1Led1
        {
            get
            {
                return xvscurrentK1Led1;
            }
        }

        /// <summary>
        /// TW Advance YvscurrentK1Led1
        /// </summary>
        [TWCalculatedParameterAttribute]
        public double YvscurrentK1Led1
        {
            get
            {
                return yvscurrentK1Led1;
            }
        }

        /// <summary>
        /// TW Advance XvstempK2Led0
        /// </summary>
        [TWCalculatedParameterAttribute]
        public double XvstempK2Led0
        {
            // Quadratic term of the x shift against temperature. In that same example it is 8e-6:
            // a second difference of 0.01 over a step of 25, divided by 2·25².
            get
            {
                return xvstempK2Led0;
            }
        }

        /// <summary>
        /// TW Advance YvstempK2Led0
        /// </summary>
        [TWCalculatedParameterAttribute]
        public double YvstempK2Led0
        {
            get
            {
                return yvstempK2Led0;
            }
        }

        /// <summary>
        /// TW Advance XvstempK2Led1
        /// </summary>
        [TWCalculatedParameterAttribute]
        public double XvstempK2Led1
        {
            get
            {
                return xvstempK2Led1;
            }
        }

        /// <summary>
        /// TW Advance YvstempK2Led1
        /// </summary>
        [TWCalculatedParameterAttribute]
        public double YvstempK2Led1
        {
            get
            {
                return yvstempK2Led1;
            }
        }

        /// <summary>
        /// TW Advance XvscurrentK2Led0
        /// </summary>
        [TWCalculatedParameterAttribute]
        public double XvscurrentK2Led0
        {
            get
            {
                return xvscurrentK2Led0;
            }
        }

        /// <summary>
        /// TW Advance YvscurrentK2Led0
        /// </summary>
        [TWCalculatedParameterAttribute]
        public double YvscurrentK2Led0
        {
            get
            {
                return yvscurrentK2Led0;
            }
        }

        /// <summary>
        /// TW Advance XvscurrentK2Led1
        /// </summary>
        [TWCalculatedParameterAttribute]
        public double XvscurrentK2Led1
        {
            get
            {
                return xvscurrentK2Led1;
            }
        }

        /// <summary>
        /// TW Advance YvscurrentK2Led1
        /// </summary>
        [TWCalculatedParameterAttribute]
        public double YvscurrentK2Led1
        {
            get
            {
                return yvscurrentK2Led1;
            }
        }

        /// <summary>
        /// Gets the Rthas.
        /// </summary>
        public double Rthas
        {
            // Not attributed, so CheckIfCalculatedOutParametersValueIsValid does not inspect this
            // value.
            get
            {
                return rth_as;
            }
        }

        /// <summary>
        /// Gets the Rthjs.
        /// </summary>
        public double Rthjs
        {
            // Result of CalculateRthValue. Like Rthas, it is outside the validity check.
            get
            {
                return rth_js;
            }
        }

        /// <summary>
        /// Gets the Lrthjs.
        /// </summary>
        public double Lrthjs
        {
            // Returns the module type's thermal resistance input unchanged. It is the factor in
            // every temperature rise, including the ones the prediction computes.
            get
            {
                return l_rth_js;
            }
        }

        /// <summary>
        /// Gets Luminous Flux Ch1 value
        /// </summary>
        public double LuminousFluxCh1CalculatedValue
        {
            // Returns the feature's stored flux until a prediction runs, then the predicted value.
            // The validity scan does not check it.
            get
            {
                return M_fx_ch1_Calculated;
            }
        }

        /// <summary>
        /// Gets Luminous Flux Ch2 value
        /// </summary>
        public double LuminousFluxCh2CalculatedValue
        {
            get
            {
                return M_fx_ch2_Calculated;
            }
        }

        /// <summary>
        /// Gets ColorCoordinateX Ch1 value
        /// </summary>
        public double ColorCoordinateXCh1CalculatedValue
        {
            // Same lifecycle as the calculated flux: seeded from the feature, replaced by a
            // prediction, and passed on to the physical step.
            get
            {
                return M_cx_ch1_Calculated;
            }
        }

        /// <summary>
        /// Gets ColorCoordinateX Ch2 value
        /// </summary>
        public double ColorCoordinateXCh2CalculatedValue
        {
            get
            {
                return M_cx_ch2_Calculated;
            }
        }

        /// <summary>
        /// Gets ColorCoordinateY Ch1 value
        /// </summary>
        public double ColorCoordinateYCh1CalculatedValue
        {
            get
            {
                return M_cy_ch1_Calculated;
            }
        }

        /// <summary>
        /// Gets ColorCoordinateY Ch2 value
        /// </summary>
        public double ColorCoordinateYCh2CalculatedValue
        {
            get
            {
                return M_cy_ch2_Calculated;
            }
        }

        /// <summary>
        /// Gets the physical warmest value.
        /// </summary>
        /// <value>The physical warmest value.</value>
        public int PhysicalWarmestValue
        {
            // Comes from the last completed call to
            // CalculatePhysicalCoolestAndPhysicalWarmestBasedonLEDModuleParameters. It stays 0 if
            // the constructor failed before that step finished.
            get
            {
                return this.physicalWarmestValue;
            }
        }

        /// <summary>
        /// Gets the physical coolest value.
        /// </summary>
        /// <value>The physical coolest value.</value>
        public int PhysicalCoolestValue
        {
            get
            {
                return this.physicalCoolestValue;
            }
        }

        #endregion

        #region Public Method

        /// <summary>
        /// Calculates the module operating parameters baased on LED module parameters.
        /// </summary>
        /// <param name="moduleTempNominalFluxCH1_New">The module temp nominal flux CH1_ new.</param>
        /// <param name="moduleTempNominalFluxCH2_New">The module temp nominal flux CH2_ new.</param>
        /// <param name="moduleTempMinimumFlux_New">The module temp minimum flux_ new.</param>
        /// <param name="ratedCurrentCH1_New">The rated current CH1_ new.</param>
        /// <param name="ratedCurrentCH2_New">The rated current CH2_ new.</param>
        public void CalculateModuleOperatingParamsBasedonLEDModuleParameters(double moduleTempNominalFluxCH1_New, double moduleTempNominalFluxCH2_New, double moduleTempMinimumFlux_New, double ratedCurrentCH1_New, double ratedCurrentCH2_New)
        {
            // Stores the new operating point first. The expressions below read the _New fields, so
            // those must hold the arguments before they run.
            M_coe_I_ch1_New = ratedCurrentCH1_New;
            M_coe_I_ch2_New = ratedCurrentCH2_New;
            // Coordinates are additive. x is the current-shift polynomial at I_New, plus the
            // temperature-shift polynomial at the estimated temperature, plus the base M_cx_*; y
            // works the same way with M_cy_*. At the constructor's operating point both shifts are
            // 0, so x and y equal the base values. Changing only the temperature argument moves x
            // by the temperature fit alone.
            A_Tp_ch1_New = moduleTempNominalFluxCH1_New;
            A_Tp_ch2_New = moduleTempNominalFluxCH2_New;
            // Each expression estimates a temperature as A_Tp_*_New plus
            // Lrthjs·(I_New/par)·U/ser/1000, the same rise GetIntermediateTemperature adds. Flux
            // is the current polynomial at I_New, divided by the original rated current and
            // multiplied by I_New, times the temperature polynomial at that estimate, times the
            // base M_fx_*. With unchanged inputs both polynomials give 1, the current factor
            // cancels, and the result is M_fx_ch1.
            A_Tp_I0_New = moduleTempMinimumFlux_New;

            // Calculating LuminousFluxCh1
            M_fx_ch1_Calculated = ((FluxvscurrentK2Led0 * M_coe_I_ch1_New * M_coe_I_ch1_New + FluxvscurrentK1Led0 * M_coe_I_ch1_New + FluxvscurrentK0Led0) / M_coe_I_ch1) * M_coe_I_ch1_New * (FluxvstempK2Led0 * (A_Tp_ch1_New + Lrthjs * M_coe_I_ch1_New / M_par_ch1 * M_U_ch1 / M_ser_ch1 / 1000) * (A_Tp_ch1_New + Lrthjs * M_coe_I_ch1_New / M_par_ch1 * M_U_ch1 / M_ser_ch1 / 1000) + FluxvstempK1Led0 * (A_Tp_ch1_New + Lrthjs * M_coe_I_ch1_New / M_par_ch1 * M_U_ch1 / M_ser_ch1 / 1000) + FluxvstempK0Led0) * M_fx_ch1;

            // Calculating LuminousFluxCh2
            M_fx_ch2_Calculated = ((FluxvscurrentK2Led1 * M_coe_I_ch2_New * M_coe_I_ch2_New + FluxvscurrentK1Led1 * M_coe_I_ch2_New + FluxvscurrentK0Led1) / M_coe_I_ch2) * M_coe_I_ch2_New * (FluxvstempK2Led1 * (A_Tp_ch2_New + Lrthjs * M_coe_I_ch2_New / M_par_ch2 * M_U_ch2 / M_ser_ch2 / 1000) * (A_Tp_ch2_New + Lrthjs * M_coe_I_ch2_New / M_par_ch2 * M_U_ch2 / M_ser_ch2 / 1000) + FluxvstempK1Led1 * (A_Tp_ch2_New + Lrthjs * M_coe_I_ch2_New / M_par_ch2 * M_U_ch2 / M_ser_ch2 / 1000) + FluxvstempK0Led1) * M_fx_ch2;

            // Calculating ColorCoordinateXCh1
            M_cx_ch1_Calculated = XvscurrentK2Led0 * M_coe_I_ch1_New * M_coe_I_ch1_New + XvscurrentK1Led0 * M_coe_I_ch1_New + XvscurrentK0Led0 + XvstempK2Led0 * (A_Tp_ch1_New + Lrthjs * M_coe_I_ch1_New / M_par_ch1 * M_U_ch1 / M_ser_ch1 / 1000) * (A_Tp_ch1_New + Lrthjs * M_coe_I_ch1_New / M_par_ch1 * M_U_ch1 / M_ser_ch1 / 1000) + XvstempK1Led0 * (A_Tp_ch1_New + Lrthjs * M_coe_I_ch1_New / M_par_ch1 * M_U_ch1 / M_ser_ch1 / 1000) + XvstempK0Led0 + M_cx_ch1;

            // Calculating ColorCoordinateXCh2
            M_cx_ch2_Calculated = XvscurrentK2Led1 * M_coe_I_ch2_New * M_coe_I_ch2_New + XvscurrentK1Led1 * M_coe_I_ch2_New + XvscurrentK0Led1 + XvstempK2Led1 * (A_Tp_ch2_New + Lrthjs * M_coe_I_ch2_New / M_par_ch2 * M_U_ch2 / M_ser_ch2 / 1000) * (A_Tp_ch2_New + Lrthjs * M_coe_I_ch2_New / M_par_ch2 * M_U_ch2 / M_ser_ch2 / 1000) + XvstempK1Led1 * (A_Tp_ch2_New + Lrthjs * M_coe_I_ch2_New / M_par_ch2 * M_U_ch2 / M_ser_ch2 / 1000) + XvstempK0Led1 + M_cx_ch2;

            // Calculating ColorCoordinateYCh1
            M_cy_ch1_Calculated = YvscurrentK2Led0 * M_coe_I_ch1_New * M_coe_I_ch1_New + YvscurrentK1Led0 * M_coe_I_ch1_New + YvscurrentK0Led0 + YvstempK2Led0 * (A_Tp_ch1_New + Lrthjs * M_coe_I_ch1_New / M_par_ch1 * M_U_ch1 / M_ser_ch1 / 1000) * (A_Tp_ch1_New + Lrthjs * M_coe_I_ch1_New / M_par_ch1 * M_U_ch1 / M_ser_ch1 / 1000) + YvstempK1Led0 * (A_Tp_ch1_New + Lrthjs * M_coe_I_ch1_New / M_par_ch1 * M_U_ch1 / M_ser_ch1 / 1000) + YvstempK0Led0 + M_cy_ch1;

            // Calculating ColorCoordinateYCh2
            M_cy_ch2_Calculated = YvscurrentK2Led1 * M_coe_I_ch2_New * M_coe_I_ch2_New + YvscurrentK1Led1 * M_coe_I_ch2_New + YvscurrentK0Led1 + YvstempK2Led1 * (A_Tp_ch2_New + Lrthjs * M_coe_I_ch2_New / M_par_ch2 * M_U_ch2 / M_ser_ch2 / 1000) * (A_Tp_ch2_New + Lrthjs * M_coe_I_ch2_New / M_par_ch2 * M_U_ch2 / M_ser_ch2 / 1000) + YvstempK1Led1 * (A_Tp_ch2_New + Lrthjs * M_coe_I_ch2_New / M_par_ch2 * M_U_ch2 / M_ser_ch2 / 1000) + YvstempK0Led1 + M_cy_ch2;

            // Runs after the predictions. rth_as and rth_js depend on neither the predicted values
            // nor the new currents, so this only keeps the stored _New temperatures equal to the
            // arguments.
            CalculateRthValue(moduleTempNominalFluxCH1_New, moduleTempNominalFluxCH2_New, moduleTempMinimumFlux_New);
            // Passes the predicted coordinates, so the physical coolest and warmest values now
            // reflect the new operating point rather than the feature's stored coordinates.
            CalculatePhysicalCoolestAndPhysicalWarmestBasedonLEDModuleParameters(M_cx_ch1_Calculated, M_cx_ch2_Calculated, M_cy_ch1_Calculated, M_cy_ch2_Calculated);
        }

        /// <summary>
        /// Calculates the physical coolest and physical warmest values based on LED module parameters.
        /// </summary>
        /// <param name="colorCoordinateXCh1">The color coordinate x ch1.</param>
        /// <param name="colorCoordinateXCh2">The color coordinate x ch2.</param>
        /// <param name="colorCoordinateYCh1">The color coordinate y ch1.</param>
        /// <param name="colorCoordinateYCh2">The color coordinate y ch2.</param>
        public void CalculatePhysicalCoolestAndPhysicalWarmestBasedonLEDModuleParameters(double colorCoordinateXCh1, double colorCoordinateXCh2, double colorCoordinateYCh1, double colorCoordinateYCh2)
        {
            // The results land in locals and are copied to the fields only after the external call
            // returns, so an exception there leaves the previous field values in place.
            int physicalCoolestValue;
            int physicalWarmestValue;
            // The calculation itself belongs to the shared DataModelHelper instance. This method
            // forwards the four coordinates in xCh1, xCh2, yCh1, yCh2 order and keeps the two
            // results.
            DataModelHelper.Instance.CalculatePhysicalCoolestAndPhysicalWarmestBasedonLEDModuleParameters(colorCoordinateXCh1, colorCoordinateXCh2, colorCoordinateYCh1, colorCoordinateYCh2, out physicalCoolestValue, out physicalWarmestValue);
            this.physicalCoolestValue = physicalCoolestValue;
            this.physicalWarmestValue = physicalWarmestValue;
        }

        /// <summary>
        /// Checks if calculated out parameters value is valid.
        /// </summary>
        /// <returns>True if valid otherwise false.</returns>
        public bool CheckIfCalculatedOutParametersValueIsValid()
        {
            // Outputs left at 0 by a failed construction are not valid.
            if (isConstructionFailed)
            {
                return false;
            }

            // Errors during reflection are caught below and reported as invalid, so this method
            // returns false rather than throwing.
            try
            {
                // Only public instance properties are scanned. Of these, the 36 coefficient
                // properties carry the calculated-parameter attribute. Rthas, Rthjs, Lrthjs, the
                // calculated flux and coordinates, and the physical values carry no attribute and
                // are skipped.
                foreach (PropertyInfo p in this.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
                {
                    // Checking if property has custom attribute.
                    if (p.GetCustomAttributes(false).Count() > 0)
                    {
                        // Checking if custom attribute defined for the property is equal to TWCalculatedParameter
                        if (p.GetCustomAttributes(false).Any(x => x.GetType() == typeof(TWCalculatedParameterAttribute)))
                        {
                            // A boxed double is never null, so this test passes for every
                            // attributed property. The value is then fetched again, turned into
                            // text and parsed back before the test; a value whose text fails to
                            // parse is passed over.
                            if (p.GetValue(this, null) != null)
                            {
                                // Checking if value is NaN or infinity
                                if (double.TryParse(p.GetValue(this, null).ToString(), out double result))
                                {
                                    // NaN arises from 0/0 cases, such as two coinciding fit points
                                    // that also have equal values. Infinity arises from a nonzero
                                    // value divided by zero, such as coinciding points with
                                    // different values.
                                    if (double.IsNaN(result) || double.IsInfinity(result))
                                    {
                                        // The first bad value ends the scan. The order
                                        // GetProperties returns does not change the outcome.
                                        return false;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Logged with the bare message, without the file prefix the constructor adds.
                LogBook.Add(LogCategory.Class, LogType.Error, ex.Message);

                // Any exception during the scan counts as invalid output.
                return false;
            }

            // Reached only when construction succeeded and no attributed property is NaN or
            // infinite. Coefficients left at 0 by skipped fits still pass.
            return true;
        }
        #endregion
        #region Calculate Out Parameters

        /// <summary>
        /// Called to calculate R thas.
        /// </summary>
        /// <param name="moduleTempNominalFluxCH1_New">The module temp nominal flux CH1_ new.</param>
        /// <param name="moduleTempNominalFluxCH2_New">The module temp nominal flux CH2_ new.</param>
        /// <param name="moduleTempMinimumFlux_New">The module temp minimum flux_ new.</param>
        private void CalculateRthValue(double moduleTempNominalFluxCH1_New, double moduleTempNominalFluxCH2_New, double moduleTempMinimumFlux_New)
        {
            this.A_Tp_ch1_New = moduleTempNominalFluxCH1_New;
            this.A_Tp_ch2_New = moduleTempNominalFluxCH2_New;
            this.A_Tp_I0_New = moduleTempMinimumFlux_New;

            // Takes the average of the two nominal-flux temperatures minus the minimum-flux
            // temperature, and divides it by (average current/1000) × average voltage. With
            // temperatures 60 and 70, minimum 40, currents 700 and 500, and voltages 36 and 40:
            // (65 − 40)/(0.6 × 38) = 25/22.8 ≈ 1.096. Zero currents or voltages make the
            // denominator 0 and the result infinite or NaN.
            rth_as = ((A_Tp_ch1 + A_Tp_ch2) / 2 - A_Tp_I0) / ((M_coe_I_ch1 + M_coe_I_ch2) / 2 / 1000 * ((M_U_ch1 + M_U_ch2) / 2));

            // Divides the junction resistance by the total LED count of both channels, then
            // doubles it: 5/(12·2 + 12·2)·2 = 5/48·2 ≈ 0.208. The ·2 applies after the division,
            // because C# evaluates / and * left to right.
            rth_js = l_rth_js / (M_ser_ch1 * M_par_ch1 + M_ser_ch2 * M_par_ch2) * 2;
        }

        /// <summary>
        /// Called to calculate TW advance out parameters.
        /// </summary>
        private void CalculateTWAdvancedOutParameters()
        {
            #region Luminous flux part

            // Calculates K0 of FluxvscurrentK0Led0.
            fluxvscurrentK0Led0 = -(Math.Pow(M_Imin_ch1, 2) * (M_Imed_ch1 * M_fx_Imax_ch1 / M_fx_Imed_ch1 - M_Imax_ch1 * M_fx_Imed_ch1 / M_fx_Imed_ch1) + M_Imin_ch1 * (Math.Pow(M_Imax_ch1, 2) * M_fx_Imed_ch1 / M_fx_Imed_ch1 - Math.Pow(M_Imed_ch1, 2) * M_fx_Imax_ch1 / M_fx_Imed_ch1) + M_Imed_ch1 * M_Imax_ch1 * M_fx_Imin_ch1 / M_fx_Imed_ch1 * (M_Imed_ch1 - M_Imax_ch1)) / ((M_Imin_ch1 - M_Imed_ch1) * (M_Imin_ch1 - M_Imax_ch1) * (M_Imax_ch1 - M_Imed_ch1));

            // Calculates K1 of FluxvscurrentK1Led0.
            fluxvscurrentK1Led0 = -(Math.Pow(M_Imin_ch1, 2) * (M_fx_Imed_ch1 / M_fx_Imed_ch1 - M_fx_Imax_ch1 / M_fx_Imed_ch1) + Math.Pow(M_Imed_ch1, 2) * (M_fx_Imax_ch1 / M_fx_Imed_ch1 - M_fx_Imin_ch1 / M_fx_Imed_ch1) + Math.Pow(M_Imax_ch1, 2) * (M_fx_Imin_ch1 / M_fx_Imed_ch1 - M_fx_Imed_ch1 / M_fx_Imed_ch1)) / ((M_Imin_ch1 - M_Imed_ch1) * (M_Imin_ch1 - M_Imax_ch1) * (M_Imax_ch1 - M_Imed_ch1));

            // Calculates exponential K2 of FluxvscurrentK2Led0.
            fluxvscurrentK2Led0 = (M_Imin_ch1 * (M_fx_Imed_ch1 / M_fx_Imed_ch1 - M_fx_Imax_ch1 / M_fx_Imed_ch1) + M_Imed_ch1 * (M_fx_Imax_ch1 / M_fx_Imed_ch1 - M_fx_Imin_ch1 / M_fx_Imed_ch1) + M_Imax_ch1 * (M_fx_Imin_ch1 / M_fx_Imed_ch1 - M_fx_Imed_ch1 / M_fx_Imed_ch1)) / ((M_Imin_ch1 - M_Imed_ch1) * (M_Imin_ch1 - M_Imax_ch1) * (M_Imax_ch1 - M_Imed_ch1));

            // Calculates K0 of FluxvscurrentK0Led1.
            fluxvscurrentK0Led1 = -(Math.Pow(M_Imin_ch2, 2) * (M_Imed_ch2 * M_fx_Imax_ch2 / M_fx_Imed_ch2 - M_Imax_ch2 * M_fx_Imed_ch2 / M_fx_Imed_ch2) + M_Imin_ch2 * (Math.Pow(M_Imax_ch2, 2) * M_fx_Imed_ch2 / M_fx_Imed_ch2 - Math.Pow(M_Imed_ch2, 2) * M_fx_Imax_ch2 / M_fx_Imed_ch2) + M_Imed_ch2 * M_Imax_ch2 * M_fx_Imin_ch2 / M_fx_Imed_ch2 * (M_Imed_ch2 - M_Imax_ch2)) / ((M_Imin_ch2 - M_Imed_ch2) * (M_Imin_ch2 - M_Imax_ch2) * (M_Imax_ch2 - M_Imed_ch2));

            // Calculates K1 of FluxvscurrentK1Led1.
            fluxvscurrentK1Led1 = -(Math.Pow(M_Imin_ch2, 2) * (M_fx_Imed_ch2 / M_fx_Imed_ch2 - M_fx_Imax_ch2 / M_fx_Imed_ch2) + Math.Pow(M_Imed_ch2, 2) * (M_fx_Imax_ch2 / M_fx_Imed_ch2 - M_fx_Imin_ch2 / M_fx_Imed_ch2) + Math.Pow(M_Imax_ch2, 2) * (M_fx_Imin_ch2 / M_fx_Imed_ch2 - M_fx_Imed_ch2 / M_fx_Imed_ch2)) / ((M_Imin_ch2 - M_Imed_ch2) * (M_Imin_ch2 - M_Imax_ch2) * (M_Imax_ch2 - M_Imed_ch2));

            // Calculates exponential K2 of FluxvscurrentK2Led1.
            fluxvscurrentK2Led1 = (M_Imin_ch2 * (M_fx_Imed_ch2 / M_fx_Imed_ch2 - M_fx_Imax_ch2 / M_fx_Imed_ch2) + M_Imed_ch2 * (M_fx_Imax_ch2 / M_fx_Imed_ch2 - M_fx_Imin_ch2 / M_fx_Imed_ch2) + M_Imax_ch2 * (M_fx_Imin_ch2 / M_fx_Imed_ch2 - M_fx_Imed_ch2 / M_fx_Imed_ch2)) / ((M_Imin_ch2 - M_Imed_ch2) * (M_Imin_ch2 - M_Imax_ch2) * (M_Imax_ch2 - M_Imed_ch2));

            // Calculates K0 of FluxvstempK0Led0.
            fluxvstempK0Led0 = -(Math.Pow(M_Tmin_ch1, 2) * (M_Tmed_ch1 * M_fx_Tmax_ch1 / M_fx_Tmed_ch1 - M_Tmax_ch1 * M_fx_Tmed_ch1 / M_fx_Tmed_ch1) + M_Tmin_ch1 * (Math.Pow(M_Tmax_ch1, 2) * M_fx_Tmed_ch1 / M_fx_Tmed_ch1 - Math.Pow(M_Tmed_ch1, 2) * M_fx_Tmax_ch1 / M_fx_Tmed_ch1) + M_Tmed_ch1 * M_Tmax_ch1 * M_fx_Tmin_ch1 / M_fx_Tmed_ch1 * (M_Tmed_ch1 - M_Tmax_ch1)) / ((M_Tmin_ch1 - M_Tmed_ch1) * (M_Tmin_ch1 - M_Tmax_ch1) * (M_Tmax_ch1 - M_Tmed_ch1));

            // Calculates K1 of FluxvstempK1Led0.
            fluxvstempK1Led0 = -(Math.Pow(M_Tmin_ch1, 2) * (M_fx_Tmed_ch1 / M_fx_Tmed_ch1 - M_fx_Tmax_ch1 / M_fx_Tmed_ch1) + Math.Pow(M_Tmed_ch1, 2) * (M_fx_Tmax_ch1 / M_fx_Tmed_ch1 - M_fx_Tmin_ch1 / M_fx_Tmed_ch1) + Math.Pow(M_Tmax_ch1, 2) * (M_fx_Tmin_ch1 / M_fx_Tmed_ch1 - M_fx_Tmed_ch1 / M_fx_Tmed_ch1)) / ((M_Tmin_ch1 - M_Tmed_ch1) * (M_Tmin_ch1 - M_Tmax_ch1) * (M_Tmax_ch1 - M_Tmed_ch1));

            // Calculates exponential K2 of FluxvstempK2Led0.
            fluxvstempK2Led0 = (M_Tmin_ch1 * (M_fx_Tmed_ch1 / M_fx_Tmed_ch1 - M_fx_Tmax_ch1 / M_fx_Tmed_ch1) + M_Tmed_ch1 * (M_fx_Tmax_ch1 / M_fx_Tmed_ch1 - M_fx_Tmin_ch1 / M_fx_Tmed_ch1) + M_Tmax_ch1 * (M_fx_Tmin_ch1 / M_fx_Tmed_ch1 - M_fx_Tmed_ch1 / M_fx_Tmed_ch1)) / ((M_Tmin_ch1 - M_Tmed_ch1) * (M_Tmin_ch1 - M_Tmax_ch1) * (M_Tmax_ch1 - M_Tmed_ch1));

            // Calculates K0 of FluxvstempK0Led1.
            fluxvstempK0Led1 = -(Math.Pow(M_Tmin_ch2, 2) * (M_Tmed_ch2 * M_fx_Tmax_ch2 / M_fx_Tmed_ch2 - M_Tmax_ch2 * M_fx_Tmed_ch2 / M_fx_Tmed_ch2) + M_Tmin_ch2 * (Math.Pow(M_Tmax_ch2, 2) * M_fx_Tmed_ch2 / M_fx_Tmed_ch2 - Math.Pow(M_Tmed_ch2, 2) * M_fx_Tmax_ch2 / M_fx_Tmed_ch2) + M_Tmed_ch2 * M_Tmax_ch2 * M_fx_Tmin_ch2 / M_fx_Tmed_ch2 * (M_Tmed_ch2 - M_Tmax_ch2)) / ((M_Tmin_ch2 - M_Tmed_ch2) * (M_Tmin_ch2 - M_Tmax_ch2) * (M_Tmax_ch2 - M_Tmed_ch2));

            // Calculates K1 of FluxvstempK1Led1.
            fluxvstempK1Led1 = -(Math.Pow(M_Tmin_ch2, 2) * (M_fx_Tmed_ch2 / M_fx_Tmed_ch2 - M_fx_Tmax_ch2 / M_fx_Tmed_ch2) + Math.Pow(M_Tmed_ch2, 2) * (M_fx_Tmax_ch2 / M_fx_Tmed_ch2 - M_fx_Tmin_ch2 / M_fx_Tmed_ch2) + Math.Pow(M_Tmax_ch2, 2) * (M_fx_Tmin_ch2 / M_fx_Tmed_ch2 - M_fx_Tmed_ch2 / M_fx_Tmed_ch2)) / ((M_Tmin_ch2 - M_Tmed_ch2) * (M_Tmin_ch2 - M_Tmax_ch2) * (M_Tmax_ch2 - M_Tmed_ch2));

            // Calculates exponential K2 of FluxvstempK2Led1.
            fluxvstempK2Led1 = (M_Tmin_ch2 * (M_fx_Tmed_ch2 / M_fx_Tmed_ch2 - M_fx_Tmax_ch2 / M_fx_Tmed_ch2) + M_Tmed_ch2 * (M_fx_Tmax_ch2 / M_fx_Tmed_ch2 - M_fx_Tmin_ch2 / M_fx_Tmed_ch2) + M_Tmax_ch2 * (M_fx_Tmin_ch2 / M_fx_Tmed_ch2 - M_fx_Tmed_ch2 / M_fx_Tmed_ch2)) / ((M_Tmin_ch2 - M_Tmed_ch2) * (M_Tmin_ch2 - M_Tmax_ch2) * (M_Tmax_ch2 - M_Tmed_ch2));
            #endregion

            #region xvstempRow of Color Coordinate X

            // Calculates K0 of xvstempK0Led0.
            xvstempK0Led0 = -(Math.Pow(M_Tmin_ch1, 2) * (M_Tmed_ch1 * (M_cx_Tmax_ch1 - M_cx_Tmed_ch1) - M_Tmax_ch1 * (M_cx_Tmed_ch1 - M_cx_Tmed_ch1)) + M_Tmin_ch1 * (Math.Pow(M_Tmax_ch1, 2) * (M_cx_Tmed_ch1 - M_cx_Tmed_ch1) - Math.Pow(M_Tmed_ch1, 2) * (M_cx_Tmax_ch1 - M_cx_Tmed_ch1)) + M_Tmed_ch1 * M_Tmax_ch1 * (M_cx_Tmin_ch1 - M_cx_Tmed_ch1) * (M_Tmed_ch1 - M_Tmax_ch1)) / ((M_Tmin_ch1 - M_Tmed_ch1) * (M_Tmin_ch1 - M_Tmax_ch1) * (M_Tmax_ch1 - M_Tmed_ch1));

            // Calculates K1 of xvstempK1Led0.
            xvstempK1Led0 = -(Math.Pow(M_Tmin_ch1, 2) * (M_cx_Tmed_ch1 - M_cx_Tmed_ch1 - (M_cx_Tmax_ch1 - M_cx_Tmed_ch1)) + Math.Pow(M_Tmed_ch1, 2) * (M_cx_Tmax_ch1 - M_cx_Tmed_ch1 - (M_cx_Tmin_ch1 - M_cx_Tmed_ch1)) + Math.Pow(M_Tmax_ch1, 2) * (M_cx_Tmin_ch1 - M_cx_Tmed_ch1 - (M_cx_Tmed_ch1 - M_cx_Tmed_ch1))) / ((M_Tmin_ch1 - M_Tmed_ch1) * (M_Tmin_ch1 - M_Tmax_ch1) * (M_Tmax_ch1 - M_Tmed_ch1));

            // Calculates exponential K2 of xvstempK2Led0.
            xvstempK2Led0 = (M_Tmin_ch1 * (M_cx_Tmed_ch1 - M_cx_Tmed_ch1 - (M_cx_Tmax_ch1 - M_cx_Tmed_ch1)) + M_Tmed_ch1 * (M_cx_Tmax_ch1 - M_cx_Tmed_ch1 - (M_cx_Tmin_ch1 - M_cx_Tmed_ch1)) + M_Tmax_ch1 * (M_cx_Tmin_ch1 - M_cx_Tmed_ch1 - (M_cx_Tmed_ch1 - M_cx_Tmed_ch1))) / ((M_Tmin_ch1 - M_Tmed_ch1) * (M_Tmin_ch1 - M_Tmax_ch1) * (M_Tmax_ch1 - M_Tmed_ch1));
            #endregion

            #region yvstempRow of Color Coordinate Y

            // Calculates K0 of yvstempK0Led0.
            yvstempK0Led0 = -(Math.Pow(M_Tmin_ch1, 2) * (M_Tmed_ch1 * (M_cy_Tmax_ch1 - M_cy_Tmed_ch1) - M_Tmax_ch1 * (M_cy_Tmed_ch1 - M_cy_Tmed_ch1)) + M_Tmin_ch1 * (Math.Pow(M_Tmax_ch1, 2) * (M_cy_Tmed_ch1 - M_cy_Tmed_ch1) - Math.Pow(M_Tmed_ch1, 2) * (M_cy_Tmax_ch1 - M_cy_Tmed_ch1)) + M_Tmed_ch1 * M_Tmax_ch1 * (M_cy_Tmin_ch1 - M_cy_Tmed_ch1) * (M_Tmed_ch1 - M_Tmax_ch1)) / ((M_Tmin_ch1 - M_Tmed_ch1) * (M_Tmin_ch1 - M_Tmax_ch1) * (M_Tmax_ch1 - M_Tmed_ch1));

            // Calculates K1 of yvstempK1Led0.
            yvstempK1Led0 = -(Math.Pow(M_Tmin_ch1, 2) * (M_cy_Tmed_ch1 - M_cy_Tmed_ch1 - (M_cy_Tmax_ch1 - M_cy_Tmed_ch1)) + Math.Pow(M_Tmed_ch1, 2) * (M_cy_Tmax_ch1 - M_cy_Tmed_ch1 - (M_cy_Tmin_ch1 - M_cy_Tmed_ch1)) + Math.Pow(M_Tmax_ch1, 2) * (M_cy_Tmin_ch1 - M_cy_Tmed_ch1 - (M_cy_Tmed_ch1 - M_cy_Tmed_ch1))) / ((M_Tmin_ch1 - M_Tmed_ch1) * (M_Tmin_ch1 - M_Tmax_ch1) * (M_Tmax_ch1 - M_Tmed_ch1));

            // Calculates exponential K2 of yvstempK2Led0.
            yvstempK2Led0 = (M_Tmin_ch1 * (M_cy_Tmed_ch1 - M_cy_Tmed_ch1 - (M_cy_Tmax_ch1 - M_cy_Tmed_ch1)) + M_Tmed_ch1 * (M_cy_Tmax_ch1 - M_cy_Tmed_ch1 - (M_cy_Tmin_ch1 - M_cy_Tmed_ch1)) + M_Tmax_ch1 * (M_cy_Tmin_ch1 - M_cy_Tmed_ch1 - (M_cy_Tmed_ch1 - M_cy_Tmed_ch1))) / ((M_Tmin_ch1 - M_Tmed_ch1) * (M_Tmin_ch1 - M_Tmax_ch1) * (M_Tmax_ch1 - M_Tmed_ch1));

            // Calculates K0 of xvstempK0Led1.
            xvstempK0Led1 = -(Math.Pow(M_Tmin_ch2, 2) * (M_Tmed_ch2 * (M_cx_Tmax_ch2 - M_cx_Tmed_ch2) - M_Tmax_ch2 * (M_cx_Tmed_ch2 - M_cx_Tmed_ch2)) + M_Tmin_ch2 * (Math.Pow(M_Tmax_ch2, 2) * (M_cx_Tmed_ch2 - M_cx_Tmed_ch2) - Math.Pow(M_Tmed_ch2, 2) * (M_cx_Tmax_ch2 - M_cx_Tmed_ch2)) + M_Tmed_ch2 * M_Tmax_ch2 * (M_cx_Tmin_ch2 - M_cx_Tmed_ch2) * (M_Tmed_ch2 - M_Tmax_ch2)) / ((M_Tmin_ch2 - M_Tmed_ch2) * (M_Tmin_ch2 - M_Tmax_ch2) * (M_Tmax_ch2 - M_Tmed_ch2));

            // Calculates K1 of xvstempK1Led1.
            xvstempK1Led1 = -(Math.Pow(M_Tmin_ch2, 2) * (M_cx_Tmed_ch2 - M_cx_Tmed_ch2 - (M_cx_Tmax_ch2 - M_cx_Tmed_ch2)) + Math.Pow(M_Tmed_ch2, 2) * (M_cx_Tmax_ch2 - M_cx_Tmed_ch2 - (M_cx_Tmin_ch2 - M_cx_Tmed_ch2)) + Math.Pow(M_Tmax_ch2, 2) * (M_cx_Tmin_ch2 - M_cx_Tmed_ch2 - (M_cx_Tmed_ch2 - M_cx_Tmed_ch2))) / ((M_Tmin_ch2 - M_Tmed_ch2) * (M_Tmin_ch2 - M_Tmax_ch2) * (M_Tmax_ch2 - M_Tmed_ch2));

            // Calculates exponential K2 of xvstempK2Led1.
            xvstempK2Led1 = (M_Tmin_ch2 * (M_cx_Tmed_ch2 - M_cx_Tmed_ch2 - (M_cx_Tmax_ch2 - M_cx_Tmed_ch2)) + M_Tmed_ch2 * (M_cx_Tmax_ch2 - M_cx_Tmed_ch2 - (M_cx_Tmin_ch2 - M_cx_Tmed_ch2)) + M_Tmax_ch2 * (M_cx_Tmin_ch2 - M_cx_Tmed_ch2 - (M_cx_Tmed_ch2 - M_cx_Tmed_ch2))) / ((M_Tmin_ch2 - M_Tmed_ch2) * (M_Tmin_ch2 - M_Tmax_ch2) * (M_Tmax_ch2 - M_Tmed_ch2));

            // Calculates K0 of yvstempK0Led1.
            yvstempK0Led1 = -(Math.Pow(M_Tmin_ch2, 2) * (M_Tmed_ch2 * (M_cy_Tmax_ch2 - M_cy_Tmed_ch2) - M_Tmax_ch2 * (M_cy_Tmed_ch2 - M_cy_Tmed_ch2)) + M_Tmin_ch2 * (Math.Pow(M_Tmax_ch2, 2) * (M_cy_Tmed_ch2 - M_cy_Tmed_ch2) - Math.Pow(M_Tmed_ch2, 2) * (M_cy_Tmax_ch2 - M_cy_Tmed_ch2)) + M_Tmed_ch2 * M_Tmax_ch2 * (M_cy_Tmin_ch2 - M_cy_Tmed_ch2) * (M_Tmed_ch2 - M_Tmax_ch2)) / ((M_Tmin_ch2 - M_Tmed_ch2) * (M_Tmin_ch2 - M_Tmax_ch2) * (M_Tmax_ch2 - M_Tmed_ch2));

            // Calculates K1 of yvstempK1Led1.
            yvstempK1Led1 = -(Math.Pow(M_Tmin_ch2, 2) * (M_cy_Tmed_ch2 - M_cy_Tmed_ch2 - (M_cy_Tmax_ch2 - M_cy_Tmed_ch2)) + Math.Pow(M_Tmed_ch2, 2) * (M_cy_Tmax_ch2 - M_cy_Tmed_ch2 - (M_cy_Tmin_ch2 - M_cy_Tmed_ch2)) + Math.Pow(M_Tmax_ch2, 2) * (M_cy_Tmin_ch2 - M_cy_Tmed_ch2 - (M_cy_Tmed_ch2 - M_cy_Tmed_ch2))) / ((M_Tmin_ch2 - M_Tmed_ch2) * (M_Tmin_ch2 - M_Tmax_ch2) * (M_Tmax_ch2 - M_Tmed_ch2));

            // Calculates exponential K2 of yvstempK2Led1.
            yvstempK2Led1 = (M_Tmin_ch2 * (M_cy_Tmed_ch2 - M_cy_Tmed_ch2 - (M_cy_Tmax_ch2 - M_cy_Tmed_ch2)) + M_Tmed_ch2 * (M_cy_Tmax_ch2 - M_cy_Tmed_ch2 - (M_cy_Tmin_ch2 - M_cy_Tmed_ch2)) + M_Tmax_ch2 * (M_cy_Tmin_ch2 - M_cy_Tmed_ch2 - (M_cy_Tmed_ch2 - M_cy_Tmed_ch2))) / ((M_Tmin_ch2 - M_Tmed_ch2) * (M_Tmin_ch2 - M_Tmax_ch2) * (M_Tmax_ch2 - M_Tmed_ch2));
            #endregion

            #region xvscurrentRow of Color Coordinate X
            // Calculates K0 of xvscurrentK0Led0.
            xvscurrentK0Led0 = -(Math.Pow(M_Imin_ch1, 2) * (M_Imed_ch1 * (M_cx_Imax_ch1 - M_cx_Imed_ch1) - M_Imax_ch1 * (M_cx_Imed_ch1 - M_cx_Imed_ch1)) + M_Imin_ch1 * (Math.Pow(M_Imax_ch1, 2) * (M_cx_Imed_ch1 - M_cx_Imed_ch1) - Math.Pow(M_Imed_ch1, 2) * (M_cx_Imax_ch1 - M_cx_Imed_ch1)) + M_Imed_ch1 * M_Imax_ch1 * (M_cx_Imin_ch1 - M_cx_Imed_ch1) * (M_Imed_ch1 - M_Imax_ch1)) / ((M_Imin_ch1 - M_Imed_ch1) * (M_Imin_ch1 - M_Imax_ch1) * (M_Imax_ch1 - M_Imed_ch1));

            // Calculates K1 of xvscurrentK1Led0.
            xvscurrentK1Led0 = -(Math.Pow(M_Imin_ch1, 2) * (M_cx_Imed_ch1 - M_cx_Imed_ch1 - (M_cx_Imax_ch1 - M_cx_Imed_ch1)) + Math.Pow(M_Imed_ch1, 2) * (M_cx_Imax_ch1 - M_cx_Imed_ch1 - (M_cx_Imin_ch1 - M_cx_Imed_ch1)) + Math.Pow(M_Imax_ch1, 2) * (M_cx_Imin_ch1 - M_cx_Imed_ch1 - (M_cx_Imed_ch1 - M_cx_Imed_ch1))) / ((M_Imin_ch1 - M_Imed_ch1) * (M_Imin_ch1 - M_Imax_ch1) * (M_Imax_ch1 - M_Imed_ch1));

            // Calculates exponential K2 of xvscurrentK2Led0.
            xvscurrentK2Led0 = (M_Imin_ch1 * (M_cx_Imed_ch1 - M_cx_Imed_ch1 - (M_cx_Imax_ch1 - M_cx_Imed_ch1)) + M_Imed_ch1 * (M_cx_Imax_ch1 - M_cx_Imed_ch1 - (M_cx_Imin_ch1 - M_cx_Imed_ch1)) + M_Imax_ch1 * (M_cx_Imin_ch1 - M_cx_Imed_ch1 - (M_cx_Imed_ch1 - M_cx_Imed_ch1))) / ((M_Imin_ch1 - M_Imed_ch1) * (M_Imin_ch1 - M_Imax_ch1) * (M_Imax_ch1 - M_Imed_ch1));
            #endregion

            #region yvscurrentRow of Color Coordinate Y

            // Calculates K0 of yvscurrentK0Led0.
            yvscurrentK0Led0 = -(Math.Pow(M_Imin_ch1, 2) * (M_Imed_ch1 * (M_cy_Imax_ch1 - M_cy_Imed_ch1) - M_Imax_ch1 * (M_cy_Imed_ch1 - M_cy_Imed_ch1)) + M_Imin_ch1 * (Math.Pow(M_Imax_ch1, 2) * (M_cy_Imed_ch1 - M_cy_Imed_ch1) - Math.Pow(M_Imed_ch1, 2) * (M_cy_Imax_ch1 - M_cy_Imed_ch1)) + M_Imed_ch1 * M_Imax_ch1 * (M_cy_Imin_ch1 - M_cy_Imed_ch1) * (M_Imed_ch1 - M_Imax_ch1)) / ((M_Imin_ch1 - M_Imed_ch1) * (M_Imin_ch1 - M_Imax_ch1) * (M_Imax_ch1 - M_Imed_ch1));

            // Calculates K1 of yvscurrentK1Led0.
            yvscurrentK1Led0 = -(Math.Pow(M_Imin_ch1, 2) * (M_cy_Imed_ch1 - M_cy_Imed_ch1 - (M_cy_Imax_ch1 - M_cy_Imed_ch1)) + Math.Pow(M_Imed_ch1, 2) * (M_cy_Imax_ch1 - M_cy_Imed_ch1 - (M_cy_Imin_ch1 - M_cy_Imed_ch1)) + Math.Pow(M_Imax_ch1, 2) * (M_cy_Imin_ch1 - M_cy_Imed_ch1 - (M_cy_Imed_ch1 - M_cy_Imed_ch1))) / ((M_Imin_ch1 - M_Imed_ch1) * (M_Imin_ch1 - M_Imax_ch1) * (M_Imax_ch1 - M_Imed_ch1));

            // Calculates exponential K2 of yvscurrentK2Led0.
            yvscurrentK2Led0 = (M_Imin_ch1 * (M_cy_Imed_ch1 - M_cy_Imed_ch1 - (M_cy_Imax_ch1 - M_cy_Imed_ch1)) + M_Imed_ch1 * (M_cy_Imax_ch1 - M_cy_Imed_ch1 - (M_cy_Imin_ch1 - M_cy_Imed_ch1)) + M_Imax_ch1 * (M_cy_Imin_ch1 - M_cy_Imed_ch1 - (M_cy_Imed_ch1 - M_cy_Imed_ch1))) / ((M_Imin_ch1 - M_Imed_ch1) * (M_Imin_ch1 - M_Imax_ch1) * (M_Imax_ch1 - M_Imed_ch1));

            // Calculates K0 of xvscurrentK0Led1.
            xvscurrentK0Led1 = -(Math.Pow(M_Imin_ch2, 2) * (M_Imed_ch2 * (M_cx_Imax_ch2 - M_cx_Imed_ch2) - M_Imax_ch2 * (M_cx_Imed_ch2 - M_cx_Imed_ch2)) + M_Imin_ch2 * (Math.Pow(M_Imax_ch2, 2) * (M_cx_Imed_ch2 - M_cx_Imed_ch2) - Math.Pow(M_Imed_ch2, 2) * (M_cx_Imax_ch2 - M_cx_Imed_ch2)) + M_Imed_ch2 * M_Imax_ch2 * (M_cx_Imin_ch2 - M_cx_Imed_ch2) * (M_Imed_ch2 - M_Imax_ch2)) / ((M_Imin_ch2 - M_Imed_ch2) * (M_Imin_ch2 - M_Imax_ch2) * (M_Imax_ch2 - M_Imed_ch2));

            // Calculates K1 of xvscurrentK1Led1.
            xvscurrentK1Led1 = -(Math.Pow(M_Imin_ch2, 2) * (M_cx_Imed_ch2 - M_cx_Imed_ch2 - (M_cx_Imax_ch2 - M_cx_Imed_ch2)) + Math.Pow(M_Imed_ch2, 2) * (M_cx_Imax_ch2 - M_cx_Imed_ch2 - (M_cx_Imin_ch2 - M_cx_Imed_ch2)) + Math.Pow(M_Imax_ch2, 2) * (M_cx_Imin_ch2 - M_cx_Imed_ch2 - (M_cx_Imed_ch2 - M_cx_Imed_ch2))) / ((M_Imin_ch2 - M_Imed_ch2) * (M_Imin_ch2 - M_Imax_ch2) * (M_Imax_ch2 - M_Imed_ch2));

            // Calculates exponential K2 of xvscurrentK2Led1.
            xvscurrentK2Led1 = (M_Imin_ch2 * (M_cx_Imed_ch2 - M_cx_Imed_ch2 - (M_cx_Imax_ch2 - M_cx_Imed_ch2)) + M_Imed_ch2 * (M_cx_Imax_ch2 - M_cx_Imed_ch2 - (M_cx_Imin_ch2 - M_cx_Imed_ch2)) + M_Imax_ch2 * (M_cx_Imin_ch2 - M_cx_Imed_ch2 - (M_cx_Imed_ch2 - M_cx_Imed_ch2))) / ((M_Imin_ch2 - M_Imed_ch2) * (M_Imin_ch2 - M_Imax_ch2) * (M_Imax_ch2 - M_Imed_ch2));
            #endregion

            #region yvscurrentRow of Color Coordinate

            // Calculates K0 of yvscurrentK0Led1.
            yvscurrentK0Led1 = -(Math.Pow(M_Imin_ch2, 2) * (M_Imed_ch2 * (M_cy_Imax_ch2 - M_cy_Imed_ch2) - M_Imax_ch2 * (M_cy_Imed_ch2 - M_cy_Imed_ch2)) + M_Imin_ch2 * (Math.Pow(M_Imax_ch2, 2) * (M_cy_Imed_ch2 - M_cy_Imed_ch2) - Math.Pow(M_Imed_ch2, 2) * (M_cy_Imax_ch2 - M_cy_Imed_ch2)) + M_Imed_ch2 * M_Imax_ch2 * (M_cy_Imin_ch2 - M_cy_Imed_ch2) * (M_Imed_ch2 - M_Imax_ch2)) / ((M_Imin_ch2 - M_Imed_ch2) * (M_Imin_ch2 - M_Imax_ch2) * (M_Imax_ch2 - M_Imed_ch2));

            // Calculates K1 of yvscurrentK1Led1.
            yvscurrentK1Led1 = -(Math.Pow(M_Imin_ch2, 2) * (M_cy_Imed_ch2 - M_cy_Imed_ch2 - (M_cy_Imax_ch2 - M_cy_Imed_ch2)) + Math.Pow(M_Imed_ch2, 2) * (M_cy_Imax_ch2 - M_cy_Imed_ch2 - (M_cy_Imin_ch2 - M_cy_Imed_ch2)) + Math.Pow(M_Imax_ch2, 2) * (M_cy_Imin_ch2 - M_cy_Imed_ch2 - (M_cy_Imed_ch2 - M_cy_Imed_ch2))) / ((M_Imin_ch2 - M_Imed_ch2) * (M_Imin_ch2 - M_Imax_ch2) * (M_Imax_ch2 - M_Imed_ch2));

            // Calculates exponential K2 of yvscurrentK2Led1.
            yvscurrentK2Led1 = (M_Imin_ch2 * (M_cy_Imed_ch2 - M_cy_Imed_ch2 - (M_cy_Imax_ch2 - M_cy_Imed_ch2)) + M_Imed_ch2 * (M_cy_Imax_ch2 - M_cy_Imed_ch2 - (M_cy_Imin_ch2 - M_cy_Imed_ch2)) + M_Imax_ch2 * (M_cy_Imin_ch2 - M_cy_Imed_ch2 - (M_cy_Imed_ch2 - M_cy_Imed_ch2))) / ((M_Imin_ch2 - M_Imed_ch2) * (M_Imin_ch2 - M_Imax_ch2) * (M_Imax_ch2 - M_Imed_ch2));
            #endregion
        }
        #endregion

        #region private functions
        private void InitializeParameters(FeatureTunableWhiteAdvanced featureTWAdvanced, TWLEDModuleBaseType moduleBaseType)
        {
            this.featureTunableWhiteAdvanced = featureTWAdvanced;
            this.twbaseType = moduleBaseType;
            this.M_par_ch1 = this.twbaseType.ParallelLEDstringsperLEDChannelCH1.Value;
            this.M_par_ch2 = this.twbaseType.ParallelLEDstringsperLEDChannelCH2.Value;
            this.M_ser_ch1 = this.twbaseType.LEDInOneStringperLEDChannelCH1.Value;
            this.M_ser_ch2 = this.twbaseType.LEDInOneStringperLEDChannelCH2.Value;
            this.M_coe_I_ch1 = this.featureTunableWhiteAdvanced.RatedCurrentLEDCH1.Value;
            this.M_coe_I_ch2 = this.featureTunableWhiteAdvanced.RatedCurrentLEDCH2.Value;
            this.M_U_ch1 = this.twbaseType.RatedvoltageofLEDCH1.Value;
            this.M_U_ch2 = this.twbaseType.RatedvoltageofLEDCH2.Value;
            this.A_Tp_ch1 = this.featureTunableWhiteAdvanced.ModuleTempNominalFluxCH1.Value;
            this.A_Tp_ch2 = this.featureTunableWhiteAdvanced.ModuleTempNominalFluxCH2.Value;
            this.A_Tp_I0 = this.featureTunableWhiteAdvanced.ModuleTempMinFlux.Value;
            this.l_rth_js = this.twbaseType.ThermalResistanceJunction.Value;
            GetIntermediateCurrentMinMax();
            GetIntermediateTemperature();
            CalculateLEDCoefficientK1();
            CalculateLEDCoefficientK2();
            CalculateLEDCoefficientK0ForColourCoordinate();
            CalculateLEDCoefficientK1ForColourCoordinate();
            CalculateLEDCoefficientK2ForColourCoordinate();
            GetModulePrameterForCurrent();
            GetModuleParameterForTemperature();
            GetModuleParameterForTemperatureColorCoordinate();
            GetModuleParameterForCurrentColorCoordinate();
            CalculateTWAdvancedOutParameters();
        }

        /// <summary>
        /// Gets intermediate current minimum and maximum.
        /// </summary>
        private void GetIntermediateCurrentMinMax()
        {
            // Min and max are scaled to the module by the parallel string count; for example, 0.35
            // with 2 strings gives 0.7. A null source leaves the field at 0. A zero minimum is
            // later used as a divisor in GetModulePrameterForCurrent.
            if (null != twbaseType.RatedCurrentOfLedMinCH1)
            {
                M_Imin_ch1 = twbaseType.RatedCurrentOfLedMinCH1.Value * M_par_ch1;
            }

            if (null != twbaseType.RatedCurrentOfLedMaxCH1)
            {
                M_Imax_ch1 = twbaseType.RatedCurrentOfLedMaxCH1.Value * M_par_ch1;
            }

            if (null != twbaseType.RatedCurrentOfLedMinCH2)
            {
                M_Imin_ch2 = twbaseType.RatedCurrentOfLedMinCH2.Value * M_par_ch2;
            }

            if (null != twbaseType.RatedCurrentOfLedMaxCH2)
            {
                M_Imax_ch2 = twbaseType.RatedCurrentOfLedMaxCH2.Value * M_par_ch2;
            }

            // The medium point is the feature's rated current, taken as is, without the parallel
            // scaling applied to min and max.
            if (null != featureTunableWhiteAdvanced.RatedCurrentLEDCH1)
            {
                M_Imed_ch1 = featureTunableWhiteAdvanced.RatedCurrentLEDCH1.Value;
            }

            if (null != featureTunableWhiteAdvanced.RatedCurrentLEDCH1)
            {
                M_Imed_ch2 = featureTunableWhiteAdvanced.RatedCurrentLEDCH2.Value;
            }
        }

        /// <summary>
        /// Gets intermediate temperature.
        /// </summary>
        private void GetIntermediateTemperature()
        {
            // Each measured temperature is raised by (M_coe_I/par)·U/ser/1000·l_rth_js. With 700,
            // 2 strings, 36, 12 in series and 5, that is 350·36/12/1000·5 = 5.25, so a
            // TemperatureMinCH1 of 25 becomes 30.25. A null bound leaves its field at 0, with no
            // rise added.
            if (null != twbaseType.TemperatureMinCH1)
            {
                M_Tmin_ch1 = twbaseType.TemperatureMinCH1.Value + (M_coe_I_ch1 / M_par_ch1) * M_U_ch1 / M_ser_ch1 / 1000 * l_rth_js;
            }

            if (null != twbaseType.TemperatureMaxCH1)
            {
                M_Tmax_ch1 = twbaseType.TemperatureMaxCH1.Value + (M_coe_I_ch1 / M_par_ch1) * M_U_ch1 / M_ser_ch1 / 1000 * l_rth_js;
            }

            if (null != twbaseType.TemperatureMinCH2)
            {
                M_Tmin_ch2 = twbaseType.TemperatureMinCH2.Value + (M_coe_I_ch2 / M_par_ch2) * M_U_ch2 / M_ser_ch2 / 1000 * l_rth_js;
            }

            if (null != twbaseType.TemperatureMaxCH2)
            {
                M_Tmax_ch2 = twbaseType.TemperatureMaxCH2.Value + (M_coe_I_ch2 / M_par_ch2) * M_U_ch2 / M_ser_ch2 / 1000 * l_rth_js;
            }

            // The medium temperature starts from A_Tp_ch1 rather than from the module type's
            // TemperatureMed, so it needs no null guard. It receives the same rise as the bounds,
            // which keeps the three points consistently shifted.
            M_Tmed_ch1 = A_Tp_ch1 + (M_coe_I_ch1 / M_par_ch1) * M_U_ch1 / M_ser_ch1 / 1000 * l_rth_js;
            M_Tmed_ch2 = A_Tp_ch2 + (M_coe_I_ch2 / M_par_ch2) * M_U_ch2 / M_ser_ch2 / 1000 * l_rth_js;
        }

        /// <summary>
        /// Gets LED Coefficient K0.
        /// </summary>
        /// <param name="minimum">The Minimum.</param>
        /// <param name="medium">The Medium.</param>
        /// <param name="maximum">The Maximum.</param>
        /// <param name="luminousFluxMinimum">The Luminous Flux Minimum.</param>
        /// <param name="luminousFluxMedium">The Luminous Flux Medium.</param>
        /// <param name="luminousFluxMaximum">The Luminous Flux Maximum.</param>
        /// <returns>Return calculated value.</returns>
        private double GetLEDCoefficientK0(double minimum, double medium, double maximum, double luminousFluxMinimum, double luminousFluxMedium, double luminousFluxMaximum)
        {
            // Constant term of the quadratic through (minimum, luminousFluxMinimum), (medium,
            // luminousFluxMedium) and (maximum, luminousFluxMaximum), in closed form. For the
            // points (0,1), (1,2) and (2,5), which lie on y = x² + 1, the bracketed sum is −2 and
            // the denominator (0−1)(0−2)(2−1) is 2, giving 1.
            return -(Math.Pow(minimum, 2) * (medium * luminousFluxMaximum - maximum * luminousFluxMedium) + minimum * (Math.Pow(maximum, 2) * luminousFluxMedium - Math.Pow(medium, 2) * luminousFluxMaximum) + medium * maximum * luminousFluxMinimum * (medium - maximum)) / ((minimum - medium) * (minimum - maximum) * (maximum - medium));
        }

        /// <summary>
        /// Calculates LED Coefficient K0.
        /// </summary>
        private void CalculateLEDCoefficientK0()
        {
            // The current fits use the point (0, 0) as their first point in place of measured
            // minimum values. The curve therefore passes through the origin and K0_fx_I_* comes
            // out as 0, while the medium and maximum data points shape K1 and K2.
            if (null != twbaseType.RatedCurrentOfLedMedCH1 && null != twbaseType.RatedCurrentOfLedMaxCH1 && null != twbaseType.LuminousFluxCurrentMinCH1 && null != twbaseType.LuminousFluxCurrentMedCH1 && null != twbaseType.LuminousFluxCurrentMaxCH1)
            {
                K0_fx_I_ch1 = GetLEDCoefficientK0(0, twbaseType.RatedCurrentOfLedMedCH1.Value, twbaseType.RatedCurrentOfLedMaxCH1.Value, 0, twbaseType.LuminousFluxCurrentMedCH1.Value, twbaseType.LuminousFluxCurrentMaxCH1.Value);
            }

            if (null != twbaseType.RatedCurrentOfLedMedCH2 && null != twbaseType.RatedCurrentOfLedMaxCH2 && null != twbaseType.LuminousFluxCurrentMinCH2 && null != twbaseType.LuminousFluxCurrentMedCH2 && null != twbaseType.LuminousFluxCurrentMaxCH2)
            {
                K0_fx_I_ch2 = GetLEDCoefficientK0(0, twbaseType.RatedCurrentOfLedMedCH2.Value, twbaseType.RatedCurrentOfLedMaxCH2.Value, 0, twbaseType.LuminousFluxCurrentMedCH2.Value, twbaseType.LuminousFluxCurrentMaxCH2.Value);
            }

            // Temperature fits use all three measured points. The block is skipped, leaving its
            // coefficients at 0, when any of its six inputs is null.
            if (null != twbaseType.TemperatureMinCH1 && null != twbaseType.TemperatureMedCH1 && null != twbaseType.TemperatureMaxCH1 && null != twbaseType.LuminousFluxTemperatureMinCH1 && null != twbaseType.LuminousFluxTemperatureMedCH1 && null != twbaseType.LuminousFluxTemperatureMaxCH1)
            {
                K0_fx_T_ch1 = GetLEDCoefficientK0(twbaseType.TemperatureMinCH1.Value, twbaseType.TemperatureMedCH1.Value, twbaseType.TemperatureMaxCH1.Value, twbaseType.LuminousFluxTemperatureMinCH1.Value, twbaseType.LuminousFluxTemperatureMedCH1.Value, twbaseType.LuminousFluxTemperatureMaxCH1.Value);
            }

            if (null != twbaseType.TemperatureMinCH2 && null != twbaseType.TemperatureMedCH2 && null != twbaseType.TemperatureMaxCH2 && null != twbaseType.LuminousFluxTemperatureMinCH2 && null != twbaseType.LuminousFluxTemperatureMedCH2 && null != twbaseType.LuminousFluxTemperatureMaxCH2)
            {
                K0_fx_T_ch2 = GetLEDCoefficientK0(twbaseType.TemperatureMinCH2.Value, twbaseType.TemperatureMedCH2.Value, twbaseType.TemperatureMaxCH2.Value, twbaseType.LuminousFluxTemperatureMinCH2.Value, twbaseType.LuminousFluxTemperatureMedCH2.Value, twbaseType.LuminousFluxTemperatureMaxCH2.Value);
            }
        }

        /// <summary>
        /// Get LED Coefficient K1.
        /// </summary>
        /// <param name="minimum">The Minimum.</param>
        /// <param name="medium">The Medium.</param>
        /// <param name="maximum">The Maximum.</param>
        /// <param name="luminousFluxMinimum">The Luminous Flux Minimum.</param>
        /// <param name="luminousFluxMedium">The Luminous Flux Medium.</param>
        /// <param name="luminousFluxMaximum">The Luminous Flux Maximum.</param>
        /// <returns>Return calculated value.</returns>
        private double GetLEDCoefficientK1(double minimum, double medium, double maximum, double luminousFluxMinimum, double luminousFluxMedium, double luminousFluxMaximum)
        {
            // Linear term of the same quadratic. For (0,1), (1,2) and (2,5) the sum is 0·(2−5) +
            // 1·(5−1) + 4·(1−2) = 0, so K1 = 0, matching y = x² + 1.
            return -(Math.Pow(minimum, 2) * (luminousFluxMedium - luminousFluxMaximum) + Math.Pow(medium, 2) * (luminousFluxMaximum - luminousFluxMinimum) + Math.Pow(maximum, 2) * (luminousFluxMinimum - luminousFluxMedium)) / ((minimum - medium) * (minimum - maximum) * (maximum - medium));
        }

        /// <summary>
        /// Calculates LED Coefficient K1.
        /// </summary>
        private void CalculateLEDCoefficientK1()
        {
            // Same guards and points as the K0 step, so a skipped block leaves all three
            // coefficients of that fit at 0.
            if (null != twbaseType.RatedCurrentOfLedMedCH1 && null != twbaseType.RatedCurrentOfLedMaxCH1 && null != twbaseType.LuminousFluxCurrentMinCH1 && null != twbaseType.LuminousFluxCurrentMedCH1 && null != twbaseType.LuminousFluxCurrentMaxCH1)
            {
                K1_fx_I_ch1 = GetLEDCoefficientK1(0, twbaseType.RatedCurrentOfLedMedCH1.Value, twbaseType.RatedCurrentOfLedMaxCH1.Value, 0, twbaseType.LuminousFluxCurrentMedCH1.Value, twbaseType.LuminousFluxCurrentMaxCH1.Value);
            }

            if (null != twbaseType.RatedCurrentOfLedMedCH2 && null != twbaseType.RatedCurrentOfLedMaxCH2 && null != twbaseType.LuminousFluxCurrentMinCH2 && null != twbaseType.LuminousFluxCurrentMedCH2 && null != twbaseType.LuminousFluxCurrentMaxCH2)
            {
                K1_fx_I_ch2 = GetLEDCoefficientK1(0, twbaseType.RatedCurrentOfLedMedCH2.Value, twbaseType.RatedCurrentOfLedMaxCH2.Value, 0, twbaseType.LuminousFluxCurrentMedCH2.Value, twbaseType.LuminousFluxCurrentMaxCH2.Value);
            }

            if (null != twbaseType.TemperatureMinCH1 && null != twbaseType.TemperatureMedCH1 && null != twbaseType.TemperatureMaxCH1 && null != twbaseType.LuminousFluxTemperatureMinCH1 && null != twbaseType.LuminousFluxTemperatureMedCH1 && null != twbaseType.LuminousFluxTemperatureMaxCH1)
            {
                K1_fx_T_ch1 = GetLEDCoefficientK1(twbaseType.TemperatureMinCH1.Value, twbaseType.TemperatureMedCH1.Value, twbaseType.TemperatureMaxCH1.Value, twbaseType.LuminousFluxTemperatureMinCH1.Value, twbaseType.LuminousFluxTemperatureMedCH1.Value, twbaseType.LuminousFluxTemperatureMaxCH1.Value);
            }

            if (null != twbaseType.TemperatureMinCH2 && null != twbaseType.TemperatureMedCH2 && null != twbaseType.TemperatureMaxCH2 && null != twbaseType.LuminousFluxTemperatureMinCH2 && null != twbaseType.LuminousFluxTemperatureMedCH2 && null != twbaseType.LuminousFluxTemperatureMaxCH2)
            {
                K1_fx_T_ch2 = GetLEDCoefficientK1(twbaseType.TemperatureMinCH2.Value, twbaseType.TemperatureMedCH2.Value, twbaseType.TemperatureMaxCH2.Value, twbaseType.LuminousFluxTemperatureMinCH2.Value, twbaseType.LuminousFluxTemperatureMedCH2.Value, twbaseType.LuminousFluxTemperatureMaxCH2.Value);
            }
        }

        /// <summary>
        /// Gets LED Coefficient K2.
        /// </summary>
        /// <param name="minimum">The Minimum.</param>
        /// <param name="medium">The Medium.</param>
        /// <param name="maximum">The Maximum.</param>
        /// <param name="luminousFluxMinimum">The Luminous Flux Minimum.</param>
        /// <param name="luminousFluxMedium">The Luminous Flux Medium.</param>
        /// <param name="luminousFluxMaximum">The Luminous Flux Maximum.</param>
        /// <returns>Return calculated value.</returns>
        private double GetLEDCoefficientK2(double minimum, double medium, double maximum, double luminousFluxMinimum, double luminousFluxMedium, double luminousFluxMaximum)
        {
            // Quadratic term. For (0,1), (1,2) and (2,5) the numerator is 0·(2−5) + 1·(5−1) +
            // 2·(1−2) = 2 and the denominator is 2, so K2 = 1. When two x values coincide the
            // denominator is 0.
            return (minimum * (luminousFluxMedium - luminousFluxMaximum) + medium * (luminousFluxMaximum - luminousFluxMinimum) + maximum * (luminousFluxMinimum - luminousFluxMedium)) / ((minimum - medium) * (minimum - maximum) * (maximum - medium));
        }

        /// <summary>
        /// Calculates LED Coefficient K2.
        /// </summary>
        private void CalculateLEDCoefficientK2()
        {
            // Uses the same origin-anchored current points as the K0 and K1 steps, so all three
            // current coefficients describe one curve.
            if (null != twbaseType.RatedCurrentOfLedMedCH1 && null != twbaseType.RatedCurrentOfLedMaxCH1 && null != twbaseType.LuminousFluxCurrentMinCH1 && null != twbaseType.LuminousFluxCurrentMedCH1 && null != twbaseType.LuminousFluxCurrentMaxCH1)
            {
                K2_fx_I_ch1 = GetLEDCoefficientK2(0, twbaseType.RatedCurrentOfLedMedCH1.Value, twbaseType.RatedCurrentOfLedMaxCH1.Value, 0, twbaseType.LuminousFluxCurrentMedCH1.Value, twbaseType.LuminousFluxCurrentMaxCH1.Value);
            }

            if (null != twbaseType.RatedCurrentOfLedMedCH2 && null != twbaseType.RatedCurrentOfLedMaxCH2 && null != twbaseType.LuminousFluxCurrentMinCH2 && null != twbaseType.LuminousFluxCurrentMedCH2 && null != twbaseType.LuminousFluxCurrentMaxCH2)
            {
                K2_fx_I_ch2 = GetLEDCoefficientK2(0, twbaseType.RatedCurrentOfLedMedCH2.Value, twbaseType.RatedCurrentOfLedMaxCH2.Value, 0, twbaseType.LuminousFluxCurrentMedCH2.Value, twbaseType.LuminousFluxCurrentMaxCH2.Value);
            }

            if (null != twbaseType.TemperatureMinCH1 && null != twbaseType.TemperatureMedCH1 && null != twbaseType.TemperatureMaxCH1 && null != twbaseType.LuminousFluxTemperatureMinCH1 && null != twbaseType.LuminousFluxTemperatureMedCH1 && null != twbaseType.LuminousFluxTemperatureMaxCH1)
            {
                K2_fx_T_ch1 = GetLEDCoefficientK2(twbaseType.TemperatureMinCH1.Value, twbaseType.TemperatureMedCH1.Value, twbaseType.TemperatureMaxCH1.Value, twbaseType.LuminousFluxTemperatureMinCH1.Value, twbaseType.LuminousFluxTemperatureMedCH1.Value, twbaseType.LuminousFluxTemperatureMaxCH1.Value);
            }

            if (null != twbaseType.TemperatureMinCH2 && null != twbaseType.TemperatureMedCH2 && null != twbaseType.TemperatureMaxCH2 && null != twbaseType.LuminousFluxTemperatureMinCH2 && null != twbaseType.LuminousFluxTemperatureMedCH2 && null != twbaseType.LuminousFluxTemperatureMaxCH2)
            {
                K2_fx_T_ch2 = GetLEDCoefficientK2(twbaseType.TemperatureMinCH2.Value, twbaseType.TemperatureMedCH2.Value, twbaseType.TemperatureMaxCH2.Value, twbaseType.LuminousFluxTemperatureMinCH2.Value, twbaseType.LuminousFluxTemperatureMedCH2.Value, twbaseType.LuminousFluxTemperatureMaxCH2.Value);
            }
        }

        /// <summary>
        /// Gets LED Coefficient K0 for Colour Coordinate.
        /// </summary>
        /// <param name="minimum">The Minimum.</param>
        /// <param name="medium">The Medium.</param>
        /// <param name="maximum">The Maximum.</param>
        /// <param name="colorCoordinateMinimum">The Colour Coordinate Minimum.</param>
        /// <param name="colorCoordinateMedium">The Colour Coordinate Medium.</param>
        /// <param name="colorCoordinateMaximum">The Colour Coordinate Maximum.</param>
        /// <returns>Return calculated value.</returns>
        private double GetLEDCoefficientK0ForColourCoordinate(double minimum, double medium, double maximum, double colorCoordinateMinimum, double colorCoordinateMedium, double colorCoordinateMaximum)
        {
            // Same algebra as GetLEDCoefficientK0, applied to colour inputs. For x values 0.44,
            // 0.45 and 0.47 at 25, 50 and 75 it gives 0.44: the offset example's −0.01 plus the
            // medium value 0.45.
            return -(Math.Pow(minimum, 2) * (medium * colorCoordinateMaximum - maximum * colorCoordinateMedium) + minimum * (Math.Pow(maximum, 2) * colorCoordinateMedium - Math.Pow(medium, 2) * colorCoordinateMaximum) + medium * maximum * colorCoordinateMinimum * (medium - maximum)) / ((minimum - medium) * (minimum - maximum) * (maximum - medium));
        }

        /// <summary>
        /// Calculates LED Coefficient K0 for Colour Coordinate.
        /// </summary>
        private void CalculateLEDCoefficientK0ForColourCoordinate()
        {
            // Temperature colour fits reuse the module type's temperature points, so x and y share
            // their x values but each has its own guard.
            if (null != twbaseType.TemperatureMinCH1 && null != twbaseType.TemperatureMedCH1 && null != twbaseType.TemperatureMaxCH1 && null != twbaseType.ColourCoordinateTemperatureXMinCH1 && null != twbaseType.ColourCoordinateTemperatureXMedCH1 && null != twbaseType.ColourCoordinateTemperatureXMaxCH1)
            {
                K0_cx_T_ch1 = GetLEDCoefficientK0ForColourCoordinate(twbaseType.TemperatureMinCH1.Value, twbaseType.TemperatureMedCH1.Value, twbaseType.TemperatureMaxCH1.Value, twbaseType.ColourCoordinateTemperatureXMinCH1.Value, twbaseType.ColourCoordinateTemperatureXMedCH1.Value, twbaseType.ColourCoordinateTemperatureXMaxCH1.Value);
            }

            if (null != twbaseType.TemperatureMinCH1 && null != twbaseType.TemperatureMedCH1 && null != twbaseType.TemperatureMaxCH1 && null != twbaseType.ColourCoordinateTemperatureYMinCH1 && null != twbaseType.ColourCoordinateTemperatureYMedCH1 && null != twbaseType.ColourCoordinateTemperatureYMaxCH1)
            {
                K0_cy_T_ch1 = GetLEDCoefficientK0ForColourCoordinate(twbaseType.TemperatureMinCH1.Value, twbaseType.TemperatureMedCH1.Value, twbaseType.TemperatureMaxCH1.Value, twbaseType.ColourCoordinateTemperatureYMinCH1.Value, twbaseType.ColourCoordinateTemperatureYMedCH1.Value, twbaseType.ColourCoordinateTemperatureYMaxCH1.Value);
            }

            if (null != twbaseType.TemperatureMinCH2 && null != twbaseType.TemperatureMedCH2 && null != twbaseType.TemperatureMaxCH2 && null != twbaseType.ColourCoordinateTemperatureXMinCH2 && null != twbaseType.ColourCoordinateTemperatureXMedCH2 && null != twbaseType.ColourCoordinateTemperatureXMaxCH2)
            {
                K0_cx_T_ch2 = GetLEDCoefficientK0ForColourCoordinate(twbaseType.TemperatureMinCH2.Value, twbaseType.TemperatureMedCH2.Value, twbaseType.TemperatureMaxCH2.Value, twbaseType.ColourCoordinateTemperatureXMinCH2.Value, twbaseType.ColourCoordinateTemperatureXMedCH2.Value, twbaseType.ColourCoordinateTemperatureXMaxCH2.Value);
            }

            if (null != twbaseType.TemperatureMinCH2 && null != twbaseType.TemperatureMedCH2 && null != twbaseType.TemperatureMaxCH2 && null != twbaseType.ColourCoordinateTemperatureYMinCH2 && null != twbaseType.ColourCoordinateTemperatureYMedCH2 && null != twbaseType.ColourCoordinateTemperatureYMaxCH2)
            {
                K0_cy_T_ch2 = GetLEDCoefficientK0ForColourCoordinate(twbaseType.TemperatureMinCH2.Value, twbaseType.TemperatureMedCH2.Value, twbaseType.TemperatureMaxCH2.Value, twbaseType.ColourCoordinateTemperatureYMinCH2.Value, twbaseType.ColourCoordinateTemperatureYMedCH2.Value, twbaseType.ColourCoordinateTemperatureYMaxCH2.Value);
            }

            // Unlike the flux current fits, the current colour fits use the measured minimum
            // current and minimum coordinate as their first point.
            if (null != twbaseType.RatedCurrentOfLedMinCH1 && null != twbaseType.RatedCurrentOfLedMedCH1 && null != twbaseType.RatedCurrentOfLedMaxCH1 && null != twbaseType.ColourCoordinateCurrentXMinCH1 && null != twbaseType.ColourCoordinateCurrentXMedCH1 && null != twbaseType.ColourCoordinateCurrentXMaxCH1)
            {
                K0_cx_I_ch1 = GetLEDCoefficientK0ForColourCoordinate(twbaseType.RatedCurrentOfLedMinCH1.Value, twbaseType.RatedCurrentOfLedMedCH1.Value, twbaseType.RatedCurrentOfLedMaxCH1.Value, twbaseType.ColourCoordinateCurrentXMinCH1.Value, twbaseType.ColourCoordinateCurrentXMedCH1.Value, twbaseType.ColourCoordinateCurrentXMaxCH1.Value);
            }

            if (null != twbaseType.RatedCurrentOfLedMinCH1 && null != twbaseType.RatedCurrentOfLedMedCH1 && null != twbaseType.RatedCurrentOfLedMaxCH1 && null != twbaseType.ColourCoordinateCurrentYMinCH1 && null != twbaseType.ColourCoordinateCurrentYMedCH1 && null != twbaseType.ColourCoordinateCurrentYMaxCH1)
            {
                K0_cy_I_ch1 = GetLEDCoefficientK0ForColourCoordinate(twbaseType.RatedCurrentOfLedMinCH1.Value, twbaseType.RatedCurrentOfLedMedCH1.Value, twbaseType.RatedCurrentOfLedMaxCH1.Value, twbaseType.ColourCoordinateCurrentYMinCH1.Value, twbaseType.ColourCoordinateCurrentYMedCH1.Value, twbaseType.ColourCoordinateCurrentYMaxCH1.Value);
            }

            if (null != twbaseType.RatedCurrentOfLedMinCH2 && null != twbaseType.RatedCurrentOfLedMedCH2 && null != twbaseType.RatedCurrentOfLedMaxCH2 && null != twbaseType.ColourCoordinateCurrentXMinCH2 && null != twbaseType.ColourCoordinateCurrentXMedCH2 && null != twbaseType.ColourCoordinateCurrentXMaxCH2)
            {
                K0_cx_I_ch2 = GetLEDCoefficientK0ForColourCoordinate(twbaseType.RatedCurrentOfLedMinCH2.Value, twbaseType.RatedCurrentOfLedMedCH2.Value, twbaseType.RatedCurrentOfLedMaxCH2.Value, twbaseType.ColourCoordinateCurrentXMinCH2.Value, twbaseType.ColourCoordinateCurrentXMedCH2.Value, twbaseType.ColourCoordinateCurrentXMaxCH2.Value);
            }

            if (null != twbaseType.RatedCurrentOfLedMinCH2 && null != twbaseType.RatedCurrentOfLedMedCH2 && null != twbaseType.RatedCurrentOfLedMaxCH2 && null != twbaseType.ColourCoordinateCurrentYMinCH2 && null != twbaseType.ColourCoordinateCurrentYMedCH2 && null != twbaseType.ColourCoordinateCurrentYMaxCH2)
            {
                K0_cy_I_ch2 = GetLEDCoefficientK0ForColourCoordinate(twbaseType.RatedCurrentOfLedMinCH2.Value, twbaseType.RatedCurrentOfLedMedCH2.Value, twbaseType.RatedCurrentOfLedMaxCH2.Value, twbaseType.ColourCoordinateCurrentYMinCH2.Value, twbaseType.ColourCoordinateCurrentYMedCH2.Value, twbaseType.ColourCoordinateCurrentYMaxCH2.Value);
            }
        }

        /// <summary>
        /// Gets LED Coefficient K1 for Colour Coordinate.
        /// </summary>
        /// <param name="minimum">The Minimum.</param>
        /// <param name="medium">The Medium.</param>
        /// <param name="maximum">The Maximum.</param>
        /// <param name="colorCoordinateMinimum">The Colour Coordinate Minimum.</param>
        /// <param name="colorCoordinateMedium">The Colour Coordinate Medium.</param>
        /// <param name="colorCoordinateMaximum">The Colour Coordinate Maximum.</param>
        /// <returns>Return calculated value.</returns>
        private double GetLEDCoefficientK1ForColourCoordinate(double minimum, double medium, double maximum, double colorCoordinateMinimum, double colorCoordinateMedium, double colorCoordinateMaximum)
        {
            // Same algebra as GetLEDCoefficientK1. Adding a constant to all three coordinates
            // leaves the result unchanged, because each bracket is a difference of coordinates.
            return -(Math.Pow(minimum, 2) * (colorCoordinateMedium - colorCoordinateMaximum) + Math.Pow(medium, 2) * (colorCoordinateMaximum - colorCoordinateMinimum) + Math.Pow(maximum, 2) * (colorCoordinateMinimum - colorCoordinateMedium)) / ((minimum - medium) * (minimum - maximum) * (maximum - medium));
        }

        /// <summary>
        /// Calculates LED Coefficient K1 for Colour Coordinate.
        /// </summary>
        private void CalculateLEDCoefficientK1ForColourCoordinate()
        {
            if (null != twbaseType.TemperatureMinCH1 && null != twbaseType.TemperatureMedCH1 && null != twbaseType.TemperatureMaxCH1 && null != twbaseType.ColourCoordinateTemperatureXMinCH1 && null != twbaseType.ColourCoordinateTemperatureXMedCH1 && null != twbaseType.ColourCoordinateTemperatureXMaxCH1)
            {
                K1_cx_T_ch1 = GetLEDCoefficientK1ForColourCoordinate(twbaseType.TemperatureMinCH1.Value, twbaseType.TemperatureMedCH1.Value, twbaseType.TemperatureMaxCH1.Value, twbaseType.ColourCoordinateTemperatureXMinCH1.Value, twbaseType.ColourCoordinateTemperatureXMedCH1.Value, twbaseType.ColourCoordinateTemperatureXMaxCH1.Value);
            }

            if (null != twbaseType.TemperatureMinCH1 && null != twbaseType.TemperatureMedCH1 && null != twbaseType.TemperatureMaxCH1 && null != twbaseType.ColourCoordinateTemperatureYMinCH1 && null != twbaseType.ColourCoordinateTemperatureYMedCH1 && null != twbaseType.ColourCoordinateTemperatureYMaxCH1)
            {
                K1_cy_T_ch1 = GetLEDCoefficientK1ForColourCoordinate(twbaseType.TemperatureMinCH1.Value, twbaseType.TemperatureMedCH1.Value, twbaseType.TemperatureMaxCH1.Value, twbaseType.ColourCoordinateTemperatureYMinCH1.Value, twbaseType.ColourCoordinateTemperatureYMedCH1.Value, twbaseType.ColourCoordinateTemperatureYMaxCH1.Value);
            }

            if (null != twbaseType.TemperatureMinCH2 && null != twbaseType.TemperatureMedCH2 && null != twbaseType.TemperatureMaxCH2 && null != twbaseType.ColourCoordinateTemperatureXMinCH2 && null != twbaseType.ColourCoordinateTemperatureXMedCH2 && null != twbaseType.ColourCoordinateTemperatureXMaxCH2)
            {
                K1_cx_T_ch2 = GetLEDCoefficientK1ForColourCoordinate(twbaseType.TemperatureMinCH2.Value, twbaseType.TemperatureMedCH2.Value, twbaseType.TemperatureMaxCH2.Value, twbaseType.ColourCoordinateTemperatureXMinCH2.Value, twbaseType.ColourCoordinateTemperatureXMedCH2.Value, twbaseType.ColourCoordinateTemperatureXMaxCH2.Value);
            }

            if (null != twbaseType.TemperatureMinCH2 && null != twbaseType.TemperatureMedCH2 && null != twbaseType.TemperatureMaxCH2 && null != twbaseType.ColourCoordinateTemperatureYMinCH2 && null != twbaseType.ColourCoordinateTemperatureYMedCH2 && null != twbaseType.ColourCoordinateTemperatureYMaxCH2)
            {
                K1_cy_T_ch2 = GetLEDCoefficientK1ForColourCoordinate(twbaseType.TemperatureMinCH2.Value, twbaseType.TemperatureMedCH2.Value, twbaseType.TemperatureMaxCH2.Value, twbaseType.ColourCoordinateTemperatureYMinCH2.Value, twbaseType.ColourCoordinateTemperatureYMedCH2.Value, twbaseType.ColourCoordinateTemperatureYMaxCH2.Value);
            }

            if (null != twbaseType.RatedCurrentOfLedMinCH1 && null != twbaseType.RatedCurrentOfLedMedCH1 && null != twbaseType.RatedCurrentOfLedMaxCH1 && null != twbaseType.ColourCoordinateCurrentXMinCH1 && null != twbaseType.ColourCoordinateCurrentXMedCH1 && null != twbaseType.ColourCoordinateCurrentXMaxCH1)
            {
                K1_cx_I_ch1 = GetLEDCoefficientK1ForColourCoordinate(twbaseType.RatedCurrentOfLedMinCH1.Value, twbaseType.RatedCurrentOfLedMedCH1.Value, twbaseType.RatedCurrentOfLedMaxCH1.Value, twbaseType.ColourCoordinateCurrentXMinCH1.Value, twbaseType.ColourCoordinateCurrentXMedCH1.Value, twbaseType.ColourCoordinateCurrentXMaxCH1.Value);
            }

            if (null != twbaseType.RatedCurrentOfLedMinCH1 && null != twbaseType.RatedCurrentOfLedMedCH1 && null != twbaseType.RatedCurrentOfLedMaxCH1 && null != twbaseType.ColourCoordinateCurrentYMinCH1 && null != twbaseType.ColourCoordinateCurrentYMedCH1 && null != twbaseType.ColourCoordinateCurrentYMaxCH1)
            {
                K1_cy_I_ch1 = GetLEDCoefficientK1ForColourCoordinate(twbaseType.RatedCurrentOfLedMinCH1.Value, twbaseType.RatedCurrentOfLedMedCH1.Value, twbaseType.RatedCurrentOfLedMaxCH1.Value, twbaseType.ColourCoordinateCurrentYMinCH1.Value, twbaseType.ColourCoordinateCurrentYMedCH1.Value, twbaseType.ColourCoordinateCurrentYMaxCH1.Value);
            }

            if (null != twbaseType.RatedCurrentOfLedMinCH2 && null != twbaseType.RatedCurrentOfLedMedCH2 && null != twbaseType.RatedCurrentOfLedMaxCH2 && null != twbaseType.ColourCoordinateCurrentXMinCH2 && null != twbaseType.ColourCoordinateCurrentXMedCH2 && null != twbaseType.ColourCoordinateCurrentXMaxCH2)
            {
                K1_cx_I_ch2 = GetLEDCoefficientK1ForColourCoordinate(twbaseType.RatedCurrentOfLedMinCH2.Value, twbaseType.RatedCurrentOfLedMedCH2.Value, twbaseType.RatedCurrentOfLedMaxCH2.Value, twbaseType.ColourCoordinateCurrentXMinCH2.Value, twbaseType.ColourCoordinateCurrentXMedCH2.Value, twbaseType.ColourCoordinateCurrentXMaxCH2.Value);
            }

            if (null != twbaseType.RatedCurrentOfLedMinCH2 && null != twbaseType.RatedCurrentOfLedMedCH2 && null != twbaseType.RatedCurrentOfLedMaxCH2 && null != twbaseType.ColourCoordinateCurrentYMinCH2 && null != twbaseType.ColourCoordinateCurrentYMedCH2 && null != twbaseType.ColourCoordinateCurrentYMaxCH2)
            {
                K1_cy_I_ch2 = GetLEDCoefficientK1ForColourCoordinate(twbaseType.RatedCurrentOfLedMinCH2.Value, twbaseType.RatedCurrentOfLedMedCH2.Value, twbaseType.RatedCurrentOfLedMaxCH2.Value, twbaseType.ColourCoordinateCurrentYMinCH2.Value, twbaseType.ColourCoordinateCurrentYMedCH2.Value, twbaseType.ColourCoordinateCurrentYMaxCH2.Value);
            }
        }

        /// <summary>
        /// Gets LED Coefficient K2 for Colour Coordinate.
        /// </summary>
        /// <param name="minimum">The Minimum.</param>
        /// <param name="medium">The Medium.</param>
        /// <param name="maximum">The Maximum.</param>
        /// <param name="colorCoordinateMinimum">The Colour Coordinate Minimum.</param>
        /// <param name="colorCoordinateMedium">The Colour Coordinate Medium.</param>
        /// <param name="colorCoordinateMaximum">The Colour Coordinate Maximum.</param>
        /// <returns>Return calculated value.</returns>
        private double GetLEDCoefficientK2ForColourCoordinate(double minimum, double medium, double maximum, double colorCoordinateMinimum, double colorCoordinateMedium, double colorCoordinateMaximum)
        {
            // Like K1, this term does not change when all coordinates shift by a constant; only K0
            // absorbs such a shift.
            return (minimum * (colorCoordinateMedium - colorCoordinateMaximum) + medium * (colorCoordinateMaximum - colorCoordinateMinimum) + maximum * (colorCoordinateMinimum - colorCoordinateMedium)) / ((minimum - medium) * (minimum - maximum) * (maximum - medium));
        }

        /// <summary>
        /// Calculates LED Coefficient K2 for Colour Coordinate.
        /// </summary>
        private void CalculateLEDCoefficientK2ForColourCoordinate()
        {
            if (null != twbaseType.TemperatureMinCH1 && null != twbaseType.TemperatureMedCH1 && null != twbaseType.TemperatureMaxCH1 && null != twbaseType.ColourCoordinateTemperatureXMinCH1 && null != twbaseType.ColourCoordinateTemperatureXMedCH1 && null != twbaseType.ColourCoordinateTemperatureXMaxCH1)
            {
                // The x and y fits are guarded separately, each checking its own inputs.
                K2_cx_T_ch1 = GetLEDCoefficientK2ForColourCoordinate(twbaseType.TemperatureMinCH1.Value, twbaseType.TemperatureMedCH1.Value, twbaseType.TemperatureMaxCH1.Value, twbaseType.ColourCoordinateTemperatureXMinCH1.Value, twbaseType.ColourCoordinateTemperatureXMedCH1.Value, twbaseType.ColourCoordinateTemperatureXMaxCH1.Value);
            }

            if (null != twbaseType.TemperatureMinCH1 && null != twbaseType.TemperatureMedCH1 && null != twbaseType.TemperatureMaxCH1 && null != twbaseType.ColourCoordinateTemperatureYMinCH1 && null != twbaseType.ColourCoordinateTemperatureYMedCH1 && null != twbaseType.ColourCoordinateTemperatureYMaxCH1)
            {
                K2_cy_T_ch1 = GetLEDCoefficientK2ForColourCoordinate(twbaseType.TemperatureMinCH1.Value, twbaseType.TemperatureMedCH1.Value, twbaseType.TemperatureMaxCH1.Value, twbaseType.ColourCoordinateTemperatureYMinCH1.Value, twbaseType.ColourCoordinateTemperatureYMedCH1.Value, twbaseType.ColourCoordinateTemperatureYMaxCH1.Value);
            }

            if (null != twbaseType.TemperatureMinCH2 && null != twbaseType.TemperatureMedCH2 && null != twbaseType.TemperatureMaxCH2 && null != twbaseType.ColourCoordinateTemperatureXMinCH2 && null != twbaseType.ColourCoordinateTemperatureXMedCH2 && null != twbaseType.ColourCoordinateTemperatureXMaxCH2)
            {
                K2_cx_T_ch2 = GetLEDCoefficientK2ForColourCoordinate(twbaseType.TemperatureMinCH2.Value, twbaseType.TemperatureMedCH2.Value, twbaseType.TemperatureMaxCH2.Value, twbaseType.ColourCoordinateTemperatureXMinCH2.Value, twbaseType.ColourCoordinateTemperatureXMedCH2.Value, twbaseType.ColourCoordinateTemperatureXMaxCH2.Value);
            }

            if (null != twbaseType.TemperatureMinCH2 && null != twbaseType.TemperatureMedCH2 && null != twbaseType.TemperatureMaxCH2 && null != twbaseType.ColourCoordinateTemperatureYMinCH2 && null != twbaseType.ColourCoordinateTemperatureYMedCH2 && null != twbaseType.ColourCoordinateTemperatureYMaxCH2)
            {
                K2_cy_T_ch2 = GetLEDCoefficientK2ForColourCoordinate(twbaseType.TemperatureMinCH2.Value, twbaseType.TemperatureMedCH2.Value, twbaseType.TemperatureMaxCH2.Value, twbaseType.ColourCoordinateTemperatureYMinCH2.Value, twbaseType.ColourCoordinateTemperatureYMedCH2.Value, twbaseType.ColourCoordinateTemperatureYMaxCH2.Value);
            }

            if (null != twbaseType.RatedCurrentOfLedMinCH1 && null != twbaseType.RatedCurrentOfLedMedCH1 && null != twbaseType.RatedCurrentOfLedMaxCH1 && null != twbaseType.ColourCoordinateCurrentXMinCH1 && null != twbaseType.ColourCoordinateCurrentXMedCH1 && null != twbaseType.ColourCoordinateCurrentXMaxCH1)
            {
                // The y fit has its own guard, as with the temperature pair above.
                K2_cx_I_ch1 = GetLEDCoefficientK2ForColourCoordinate(twbaseType.RatedCurrentOfLedMinCH1.Value, twbaseType.RatedCurrentOfLedMedCH1.Value, twbaseType.RatedCurrentOfLedMaxCH1.Value, twbaseType.ColourCoordinateCurrentXMinCH1.Value, twbaseType.ColourCoordinateCurrentXMedCH1.Value, twbaseType.ColourCoordinateCurrentXMaxCH1.Value);
            }

            if (null != twbaseType.RatedCurrentOfLedMinCH1 && null != twbaseType.RatedCurrentOfLedMedCH1 && null != twbaseType.RatedCurrentOfLedMaxCH1 && null != twbaseType.ColourCoordinateCurrentYMinCH1 && null != twbaseType.ColourCoordinateCurrentYMedCH1 && null != twbaseType.ColourCoordinateCurrentYMaxCH1)
            {
                K2_cy_I_ch1 = GetLEDCoefficientK2ForColourCoordinate(twbaseType.RatedCurrentOfLedMinCH1.Value, twbaseType.RatedCurrentOfLedMedCH1.Value, twbaseType.RatedCurrentOfLedMaxCH1.Value, twbaseType.ColourCoordinateCurrentYMinCH1.Value, twbaseType.ColourCoordinateCurrentYMedCH1.Value, twbaseType.ColourCoordinateCurrentYMaxCH1.Value);
            }

            if (null != twbaseType.RatedCurrentOfLedMinCH2 && null != twbaseType.RatedCurrentOfLedMedCH2 && null != twbaseType.RatedCurrentOfLedMaxCH2 && null != twbaseType.ColourCoordinateCurrentXMinCH2 && null != twbaseType.ColourCoordinateCurrentXMedCH2 && null != twbaseType.ColourCoordinateCurrentXMaxCH2)
            {
                K2_cx_I_ch2 = GetLEDCoefficientK2ForColourCoordinate(twbaseType.RatedCurrentOfLedMinCH2.Value, twbaseType.RatedCurrentOfLedMedCH2.Value, twbaseType.RatedCurrentOfLedMaxCH2.Value, twbaseType.ColourCoordinateCurrentXMinCH2.Value, twbaseType.ColourCoordinateCurrentXMedCH2.Value, twbaseType.ColourCoordinateCurrentXMaxCH2.Value);
            }

            if (null != twbaseType.RatedCurrentOfLedMinCH2 && null != twbaseType.RatedCurrentOfLedMedCH2 && null != twbaseType.RatedCurrentOfLedMaxCH2 && null != twbaseType.ColourCoordinateCurrentYMinCH2 && null != twbaseType.ColourCoordinateCurrentYMedCH2 && null != twbaseType.ColourCoordinateCurrentYMaxCH2)
            {
                K2_cy_I_ch2 = GetLEDCoefficientK2ForColourCoordinate(twbaseType.RatedCurrentOfLedMinCH2.Value, twbaseType.RatedCurrentOfLedMedCH2.Value, twbaseType.RatedCurrentOfLedMaxCH2.Value, twbaseType.ColourCoordinateCurrentYMinCH2.Value, twbaseType.ColourCoordinateCurrentYMedCH2.Value, twbaseType.ColourCoordinateCurrentYMaxCH2.Value);
            }
        }

        /// <summary>
        /// Gets module prameter for current.
        /// </summary>
        private void GetModulePrameterForCurrent()
        {
            // Relative flux per unit current at the min point. It takes the fit value at Imin/par
            // over the fit value at Imed/par, divides by Imin and multiplies by Imed. With K1 = 1,
            // K0 = K2 = 0, par 1, Imin 0.2 and Imed 0.7: 0.2/0.7 = 0.2857, /0.2 = 1.4286, ×0.7 =
            // 1.0. So flux proportional to current gives 1.
            this.M_fx_Imin_ch1 = (this.K2_fx_I_ch1 * Math.Pow(this.M_Imin_ch1 / this.M_par_ch1, 2) + this.K1_fx_I_ch1 * (this.M_Imin_ch1 / this.M_par_ch1) + this.K0_fx_I_ch1) / (this.K2_fx_I_ch1 * Math.Pow(this.M_Imed_ch1 / this.M_par_ch1, 2) + this.K1_fx_I_ch1 * (this.M_Imed_ch1 / this.M_par_ch1) + this.K0_fx_I_ch1) / this.M_Imin_ch1 * this.M_Imed_ch1;

            // Divides the same expression by itself and multiplies by M_Imed_ch1/M_Imed_ch1. The
            // result is 1 when both are finite and nonzero, and NaN when the fit is 0 at the
            // medium current or M_Imed_ch1 is 0.
            this.M_fx_Imed_ch1 = (this.K2_fx_I_ch1 * Math.Pow(this.M_Imed_ch1 / this.M_par_ch1, 2) + this.K1_fx_I_ch1 * (this.M_Imed_ch1 / this.M_par_ch1) + this.K0_fx_I_ch1) / (this.K2_fx_I_ch1 * Math.Pow(this.M_Imed_ch1 / this.M_par_ch1, 2) + this.K1_fx_I_ch1 * (this.M_Imed_ch1 / this.M_par_ch1) + this.K0_fx_I_ch1) / this.M_Imed_ch1 * this.M_Imed_ch1;

            // A value above 1 means more flux per unit current than at the medium point. For f(x)
            // = x² this ratio equals M_Imax_ch1/M_Imed_ch1.
            this.M_fx_Imax_ch1 = (this.K2_fx_I_ch1 * Math.Pow(this.M_Imax_ch1 / this.M_par_ch1, 2) + this.K1_fx_I_ch1 * (this.M_Imax_ch1 / this.M_par_ch1) + this.K0_fx_I_ch1) / (this.K2_fx_I_ch1 * Math.Pow(this.M_Imed_ch1 / this.M_par_ch1, 2) + this.K1_fx_I_ch1 * (this.M_Imed_ch1 / this.M_par_ch1) + this.K0_fx_I_ch1) / this.M_Imax_ch1 * this.M_Imed_ch1;

            this.M_fx_Imin_ch2 = (this.K2_fx_I_ch2 * Math.Pow(this.M_Imin_ch2 / this.M_par_ch2, 2) + this.K1_fx_I_ch2 * (this.M_Imin_ch2 / this.M_par_ch2) + this.K0_fx_I_ch2) / (this.K2_fx_I_ch2 * Math.Pow(this.M_Imed_ch2 / this.M_par_ch2, 2) + this.K1_fx_I_ch2 * (this.M_Imed_ch2 / this.M_par_ch2) + this.K0_fx_I_ch2) / this.M_Imin_ch2 * this.M_Imed_ch2;

            this.M_fx_Imed_ch2 = (this.K2_fx_I_ch2 * Math.Pow(this.M_Imed_ch2 / this.M_par_ch2, 2) + this.K1_fx_I_ch2 * (this.M_Imed_ch2 / this.M_par_ch2) + this.K0_fx_I_ch2) / (this.K2_fx_I_ch2 * Math.Pow(this.M_Imed_ch2 / this.M_par_ch2, 2) + this.K1_fx_I_ch2 * (this.M_Imed_ch2 / this.M_par_ch2) + this.K0_fx_I_ch2) / this.M_Imed_ch2 * this.M_Imed_ch2;

            this.M_fx_Imax_ch2 = (this.K2_fx_I_ch2 * Math.Pow(this.M_Imax_ch2 / this.M_par_ch2, 2) + this.K1_fx_I_ch2 * (this.M_Imax_ch2 / this.M_par_ch2) + this.K0_fx_I_ch2) / (this.K2_fx_I_ch2 * Math.Pow(this.M_Imed_ch2 / this.M_par_ch2, 2) + this.K1_fx_I_ch2 * (this.M_Imed_ch2 / this.M_par_ch2) + this.K0_fx_I_ch2) / this.M_Imax_ch2 * this.M_Imed_ch2;
        }

        /// <summary>
        /// Gets module parameter for temperature.
        /// </summary>
        private void GetModuleParameterForTemperature()
        {
            // Flux at each temperature point is the fit value times par·ser, the LED count. A fit
            // value of 100 with 2 strings of 12 gives 2400. Only the ratios to M_fx_Tmed survive
            // into the outputs, so this factor cancels there.
            this.M_fx_Tmin_ch1 = (this.K2_fx_T_ch1 * Math.Pow(this.M_Tmin_ch1, 2) + this.K1_fx_T_ch1 * this.M_Tmin_ch1 + this.K0_fx_T_ch1) * this.M_par_ch1 * this.M_ser_ch1;

            this.M_fx_Tmed_ch1 = (this.K2_fx_T_ch1 * Math.Pow(this.M_Tmed_ch1, 2) + this.K1_fx_T_ch1 * this.M_Tmed_ch1 + this.K0_fx_T_ch1) * this.M_par_ch1 * this.M_ser_ch1;

            this.M_fx_Tmax_ch1 = (this.K2_fx_T_ch1 * Math.Pow(this.M_Tmax_ch1, 2) + this.K1_fx_T_ch1 * this.M_Tmax_ch1 + this.K0_fx_T_ch1) * this.M_par_ch1 * this.M_ser_ch1;

            this.M_fx_Tmin_ch2 = (this.K2_fx_T_ch2 * Math.Pow(this.M_Tmin_ch2, 2) + this.K1_fx_T_ch2 * this.M_Tmin_ch2 + this.K0_fx_T_ch2) * this.M_par_ch2 * this.M_ser_ch2;

            this.M_fx_Tmed_ch2 = (this.K2_fx_T_ch2 * Math.Pow(this.M_Tmed_ch2, 2) + this.K1_fx_T_ch2 * this.M_Tmed_ch2 + this.K0_fx_T_ch2) * this.M_par_ch2 * this.M_ser_ch2;

            this.M_fx_Tmax_ch2 = (this.K2_fx_T_ch2 * Math.Pow(this.M_Tmax_ch2, 2) + this.K1_fx_T_ch2 * this.M_Tmax_ch2 + this.K0_fx_T_ch2) * this.M_par_ch2 * this.M_ser_ch2;
        }

        /// <summary>
        /// Gets module parameter for temperature color coordinate.
        /// </summary>
        private void GetModuleParameterForTemperatureColorCoordinate()
        {
            // Coordinates are not scaled by par and ser as flux is. The output fits subtract the
            // medium value from each of them.
            this.M_cx_Tmin_ch1 = (this.K2_cx_T_ch1 * Math.Pow(this.M_Tmin_ch1, 2) + this.K1_cx_T_ch1 * this.M_Tmin_ch1 + this.K0_cx_T_ch1);

            this.M_cx_Tmax_ch1 = (this.K2_cx_T_ch1 * Math.Pow(this.M_Tmax_ch1, 2) + this.K1_cx_T_ch1 * this.M_Tmax_ch1 + this.K0_cx_T_ch1);

            this.M_cy_Tmin_ch1 = (this.K2_cy_T_ch1 * Math.Pow(this.M_Tmin_ch1, 2) + this.K1_cy_T_ch1 * this.M_Tmin_ch1 + this.K0_cy_T_ch1);

            this.M_cy_Tmax_ch1 = (this.K2_cy_T_ch1 * Math.Pow(this.M_Tmax_ch1, 2) + this.K1_cy_T_ch1 * this.M_Tmax_ch1 + this.K0_cy_T_ch1);

            this.M_cx_Tmin_ch2 = (this.K2_cx_T_ch2 * Math.Pow(this.M_Tmin_ch2, 2) + this.K1_cx_T_ch2 * this.M_Tmin_ch2 + this.K0_cx_T_ch2);

            this.M_cx_Tmax_ch2 = (this.K2_cx_T_ch2 * Math.Pow(this.M_Tmax_ch2, 2) + this.K1_cx_T_ch2 * this.M_Tmax_ch2 + this.K0_cx_T_ch2);

            this.M_cy_Tmin_ch2 = (this.K2_cy_T_ch2 * Math.Pow(this.M_Tmin_ch2, 2) + this.K1_cy_T_ch2 * this.M_Tmin_ch2 + this.K0_cy_T_ch2);

            this.M_cy_Tmax_ch2 = (this.K2_cy_T_ch2 * Math.Pow(this.M_Tmax_ch2, 2) + this.K1_cy_T_ch2 * this.M_Tmax_ch2 + this.K0_cy_T_ch2);

            // The medium values are computed after the extremes. Each value here depends only on
            // the coefficients and the points, so the order within the method does not matter.
            this.M_cx_Tmed_ch1 = (this.K2_cx_T_ch1 * Math.Pow(this.M_Tmed_ch1, 2) + this.K1_cx_T_ch1 * this.M_Tmed_ch1 + this.K0_cx_T_ch1);

            this.M_cy_Tmed_ch1 = (this.K2_cy_T_ch1 * Math.Pow(this.M_Tmed_ch1, 2) + this.K1_cy_T_ch1 * this.M_Tmed_ch1 + this.K0_cy_T_ch1);

            this.M_cx_Tmed_ch2 = (this.K2_cx_T_ch2 * Math.Pow(this.M_Tmed_ch2, 2) + this.K1_cx_T_ch2 * this.M_Tmed_ch2 + this.K0_cx_T_ch2);

            this.M_cy_Tmed_ch2 = (this.K2_cy_T_ch2 * Math.Pow(this.M_Tmed_ch2, 2) + this.K1_cy_T_ch2 * this.M_Tmed_ch2 + this.K0_cy_T_ch2);
        }

        /// <summary>
        /// Gets module parameter for current color coordinate.
        /// </summary>
        private void GetModuleParameterForCurrentColorCoordinate()
        {
            this.M_cx_Imin_ch1 = (this.K2_cx_I_ch1 * Math.Pow(this.M_Imin_ch1 / this.M_par_ch1, 2) + this.K1_cx_I_ch1 * (this.M_Imin_ch1 / this.M_par_ch1) + this.K0_cx_I_ch1);

            this.M_cx_Imed_ch1 = (this.K2_cx_I_ch1 * Math.Pow(this.M_Imed_ch1 / this.M_par_ch1, 2) + this.K1_cx_I_ch1 * (this.M_Imed_ch1 / this.M_par_ch1) + this.K0_cx_I_ch1);

            this.M_cx_Imax_ch1 = (this.K2_cx_I_ch1 * Math.Pow(this.M_Imax_ch1 / this.M_par_ch1, 2) + this.K1_cx_I_ch1 * (this.M_Imax_ch1 / this.M_par_ch1) + this.K0_cx_I_ch1);

            this.M_cy_Imin_ch1 = (this.K2_cy_I_ch1 * Math.Pow(this.M_Imin_ch1 / this.M_par_ch1, 2) + this.K1_cy_I_ch1 * (this.M_Imin_ch1 / this.M_par_ch1) + this.K0_cy_I_ch1);

            this.M_cy_Imed_ch1 = (this.K2_cy_I_ch1 * Math.Pow(this.M_Imed_ch1 / this.M_par_ch1, 2) + this.K1_cy_I_ch1 * (this.M_Imed_ch1 / this.M_par_ch1) + this.K0_cy_I_ch1);

            this.M_cy_Imax_ch1 = (this.K2_cy_I_ch1 * Math.Pow(this.M_Imax_ch1 / this.M_par_ch1, 2) + this.K1_cy_I_ch1 * (this.M_Imax_ch1 / this.M_par_ch1) + this.K0_cy_I_ch1);

            this.M_cx_Imin_ch2 = (this.K2_cx_I_ch2 * Math.Pow(this.M_Imin_ch2 / this.M_par_ch2, 2) + this.K1_cx_I_ch2 * (this.M_Imin_ch2 / this.M_par_ch2) + this.K0_cx_I_ch2);

            this.M_cx_Imed_ch2 = (this.K2_cx_I_ch2 * Math.Pow(this.M_Imed_ch2 / this.M_par_ch2, 2) + this.K1_cx_I_ch2 * (this.M_Imed_ch2 / this.M_par_ch2) + this.K0_cx_I_ch2);

            this.M_cx_Imax_ch2 = (this.K2_cx_I_ch2 * Math.Pow(this.M_Imax_ch2 / this.M_par_ch2, 2) + this.K1_cx_I_ch2 * (this.M_Imax_ch2 / this.M_par_ch2) + this.K0_cx_I_ch2);

            this.M_cy_Imin_ch2 = (this.K2_cy_I_ch2 * Math.Pow(this.M_Imin_ch2 / this.M_par_ch2, 2) + this.K1_cy_I_ch2 * (this.M_Imin_ch2 / this.M_par_ch2) + this.K0_cy_I_ch2);

            this.M_cy_Imed_ch2 = (this.K2_cy_I_ch2 * Math.Pow(this.M_Imed_ch2 / this.M_par_ch2, 2) + this.K1_cy_I_ch2 * (this.M_Imed_ch2 / this.M_par_ch2) + this.K0_cy_I_ch2);

            this.M_cy_Imax_ch2 = (this.K2_cy_I_ch2 * Math.Pow(this.M_Imax_ch2 / this.M_par_ch2, 2) + this.K1_cy_I_ch2 * (this.M_Imax_ch2 / this.M_par_ch2) + this.K0_cy_I_ch2);
        }
        #endregion
    }
}
