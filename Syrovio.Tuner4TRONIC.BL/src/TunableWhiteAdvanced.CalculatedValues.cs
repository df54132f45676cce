/*
 * Copies values derived from the selected tunable-white LED module into the scale set-values of a
 * sub-device's programmable properties. The private static method builds a
 * TWAdvancedCalculationHelper from the feature and the module. Only when that helper reports its
 * computed outputs as valid does the method walk a fixed list of PgmName keys and look each one up
 * in subDevice.PropertyList. For each property found that has a Format.Scale, it divides a source
 * value by that scale's Multiplier and stores the quotient as an invariant-culture string in
 * Scale.SetValue. The objects in the list are changed in place and nothing is returned. The
 * sources are the module's parallel-string counts, the helper's coefficients and thermal values,
 * and the feature's ModuleTempMinFlux.
 */
using System;
using System.Globalization;
using System.Linq;
using Syrovio.Tuner4TRONIC.DataModel;
using Syrovio.Tuner4TRONIC.DataModel.Helper;

namespace Syrovio.Tuner4TRONIC.BL
{
    public partial class TunableWhiteAdvanced
    {
              
        /// <summary>
        /// Updates the calculated Parameters in XML based on selected LEDmodule attributes.
        /// </summary>
        /// <param name="featureTunableWhiteAdvanced"></param>
        /// <param name="selectedTWAdvancedLEDModule"></param>
        /// <param name="subDevice"></param>
        private static void UpdateCalculatedMPCPropertyBasedonSelectedLEDModule(FeatureTunableWhiteAdvanced featureTunableWhiteAdvanced, TWLEDModuleBaseType selectedTWAdvancedLEDModule, SubDevice subDevice)
        {
            // If Device is Tunable White Advanced we have to calculate the values for the Tunable White Advanced Features

            if (selectedTWAdvancedLEDModule != null && featureTunableWhiteAdvanced!=null)
            {
                // One helper instance supplies every coefficient, Rth_as and Rth_js value read
                // below. Both the feature and the module are handed to it, so those values depend
                // on both inputs together. Both arguments are known to be non-null at this point,
                // which the outer condition ensures.
                TWAdvancedCalculationHelper calculationHelper = new TWAdvancedCalculationHelper(featureTunableWhiteAdvanced, selectedTWAdvancedLEDModule);

                // This validity check gates every write in the method. If it fails, the method
                // ends without touching any property, and the SetValue strings the properties
                // already hold stay as they were.
                if (calculationHelper != null && calculationHelper.CheckIfCalculatedOutParametersValueIsValid())
                {
                    // subDevice and its PropertyList are used without a null check, so the caller
                    // must supply both. The lookup uses exact, case-sensitive string equality on
                    // PgmName and takes the first match. A missing property is skipped silently,
                    // and the method goes on to the next key. The module's channel CH1 feeds this
                    // LED0 property, and CH2 feeds the LED1 property further down.
                    MPCProperty parallelLEDStringPerLEDChannel = subDevice.PropertyList.FirstOrDefault(x => x.PgmName == "TWA-0:LED0 Strings");

                    //Filling the Format Scale
                    if (parallelLEDStringPerLEDChannel != null)
                    {
                        // All three conditions must hold before writing. The property needs a
                        // Format and a Scale to write into, and CH1 must have a value because
                        // .Value is read on the next line. If any of these is missing, this
                        // property keeps its current SetValue and the method moves on.
                        if (parallelLEDStringPerLEDChannel.Format != null && parallelLEDStringPerLEDChannel.Format.Scale != null && selectedTWAdvancedLEDModule.ParallelLEDstringsperLEDChannelCH1 != null)
                        {
                            // The stored number is the module value divided by the Multiplier. For
                            // example, 4 strings with Multiplier 1 gives 4, and with Multiplier 2
                            // gives 2. A zero Multiplier stores 0 instead of dividing. This pair
                            // of properties stays in decimal from start to finish, while the
                            // coefficient properties below pass through float before formatting.
                            decimal calculatedXMLValue = (parallelLEDStringPerLEDChannel.Format.Scale.Multiplier == 0) ? 0 : Convert.ToDecimal(selectedTWAdvancedLEDModule.ParallelLEDstringsperLEDChannelCH1.Value) / parallelLEDStringPerLEDChannel.Format.Scale.Multiplier;
                            // InvariantCulture fixes the decimal separator as a period whatever
                            // the machine's culture is, so a value such as 2.5 is always written
                            // as "2.5" and never as "2,5".
                            parallelLEDStringPerLEDChannel.Format.Scale.SetValue = calculatedXMLValue.ToString(CultureInfo.InvariantCulture);
                        }
                    }

                    // Same steps for the second channel. Here CH2 is the source and the LED1
                    // strings property is the target, with the same Format, Scale and value
                    // preconditions.
                    MPCProperty parallelLEDStringPerLEDChannel1 = subDevice.PropertyList.FirstOrDefault(x => x.PgmName == "TWA-0:LED1 Strings");

                    //Filling the Format Scale
                    if (parallelLEDStringPerLEDChannel1 != null)
                    {
                        if (parallelLEDStringPerLEDChannel1.Format != null && parallelLEDStringPerLEDChannel1.Format.Scale != null && selectedTWAdvancedLEDModule.ParallelLEDstringsperLEDChannelCH2 != null)
                        {
                            // scaleFactor holds the value to store and is computed exactly as for
                            // LED0. For example, CH2 = 6 with Multiplier 3 gives 2, and with
                            // Multiplier 0 gives 0.
                            decimal scaleFactor = (parallelLEDStringPerLEDChannel1.Format.Scale.Multiplier == 0) ? 0 : Convert.ToDecimal(selectedTWAdvancedLEDModule.ParallelLEDstringsperLEDChannelCH2.Value) / parallelLEDStringPerLEDChannel1.Format.Scale.Multiplier;
                            parallelLEDStringPerLEDChannel1.Format.Scale.SetValue = scaleFactor.ToString(CultureInfo.InvariantCulture);
                        }
                    }

                    // The coefficient properties start here. Their source is the helper, not the
                    // module, so they need nothing beyond Format and Scale to be present. This key
                    // is written with hyphens, while the keys after it use underscores. Because
                    // the lookup is an exact match, each key must equal the device's PgmName
                    // exactly as written.
                    MPCProperty fluxvscurrentK0Led0 = subDevice.PropertyList.FirstOrDefault(x => x.PgmName == "TWA-0:Flux-vs-current-K0-Led0");
                    if (fluxvscurrentK0Led0 != null)
                    {
                        // A property without a Format or a Scale is left unchanged, because there
                        // is no Scale.SetValue to write into.
                        if (fluxvscurrentK0Led0.Format != null && fluxvscurrentK0Led0.Format.Scale != null)
                        {
                            // The value goes through three conversions. First the helper value is
                            // converted to decimal, then it is divided by the Multiplier in
                            // decimal, and finally the result is converted to float before
                            // formatting. For example, helper 1 with Multiplier 3 gives decimal
                            // 0.3333333333333333333333333333. As a float it keeps only about seven
                            // significant digits, so the stored string is much shorter. A zero
                            // Multiplier gives 0 and is stored as "0".
                            float calculatedXMLValue = Convert.ToSingle((fluxvscurrentK0Led0.Format.Scale.Multiplier == 0) ? 0 : Convert.ToDecimal(calculationHelper.FluxvscurrentK0Led0) / fluxvscurrentK0Led0.Format.Scale.Multiplier);
                            fluxvscurrentK0Led0.Format.Scale.SetValue = calculatedXMLValue.ToString(CultureInfo.InvariantCulture);
                        }
                    }
                
                    // K1 for LED0 follows the K0 pattern and reads the helper property of the same
                    // name. To add another coefficient, add both a helper property and a block
                    // here with its PgmName key.
                    MPCProperty fluxvscurrentK1Led0 = subDevice.PropertyList.FirstOrDefault(x => x.PgmName == "TWA-0:Flux_vs_current_K1_Led0");
                    if (fluxvscurrentK1Led0 != null)
                    {
                        if (fluxvscurrentK1Led0.Format != null && fluxvscurrentK1Led0.Format.Scale != null)
                        {
                            // For example, helper value 0.5 with Multiplier 2 gives decimal 0.25,
                            // which is exact in float and is stored as "0.25".
                            float calculatedXMLValue =Convert.ToSingle( (fluxvscurrentK1Led0.Format.Scale.Multiplier == 0) ? 0 : Convert.ToDecimal(calculationHelper.FluxvscurrentK1Led0) / fluxvscurrentK1Led0.Format.Scale.Multiplier);
                            fluxvscurrentK1Led0.Format.Scale.SetValue = calculatedXMLValue.ToString(CultureInfo.InvariantCulture);
                        }
                    }
                    // K2 completes the three flux-versus-current coefficients for LED0.
                    MPCProperty fluxvscurrentK2Led0 = subDevice.PropertyList.FirstOrDefault(x => x.PgmName == "TWA-0:Flux_vs_current_K2_Led0");
                    if (fluxvscurrentK2Led0 != null)
                    {
                        if (fluxvscurrentK2Led0.Format != null && fluxvscurrentK2Led0.Format.Scale != null)
                        {
                            // The sign passes through unchanged. For example, -3 with Multiplier 2
                            // gives -1.5, stored as "-1.5".
                            float calculatedXMLValue = Convert.ToSingle((fluxvscurrentK2Led0.Format.Scale.Multiplier == 0) ? 0 : Convert.ToDecimal(calculationHelper.FluxvscurrentK2Led0) / fluxvscurrentK2Led0.Format.Scale.Multiplier);
                            fluxvscurrentK2Led0.Format.Scale.SetValue = calculatedXMLValue.ToString(CultureInfo.InvariantCulture);
                        }
                    }
                    // The same three flux-versus-current coefficients now follow for LED1, each
                    // read from the helper property ending in Led1.
                    MPCProperty fluxvscurrentK0Led1 = subDevice.PropertyList.FirstOrDefault(x => x.PgmName == "TWA-0:Flux_vs_current_K0_Led1");
                    if (fluxvscurrentK0Led1 != null)
                    {
                        if (fluxvscurrentK0Led1.Format != null && fluxvscurrentK0Led1.Format.Scale != null)
                        {
                            // The ternary evaluates Convert.ToDecimal only when the Multiplier is
                            // non-zero. With a zero Multiplier the helper value is never read or
                            // converted, and "0" is stored whatever that value is.
                            float calculatedXMLValue = Convert.ToSingle((fluxvscurrentK0Led1.Format.Scale.Multiplier == 0) ? 0 : Convert.ToDecimal(calculationHelper.FluxvscurrentK0Led1) / fluxvscurrentK0Led1.Format.Scale.Multiplier);
                            fluxvscurrentK0Led1.Format.Scale.SetValue = calculatedXMLValue.ToString(CultureInfo.InvariantCulture);
                        }
                    }
                    MPCProperty fluxvscurrentK1Led1 = subDevice.PropertyList.FirstOrDefault(x => x.PgmName == "TWA-0:Flux_vs_current_K1_Led1");
                    if (fluxvscurrentK1Led1 != null)
                    {
                        if (fluxvscurrentK1Led1.Format != null && fluxvscurrentK1Led1.Format.Scale != null)
                        {
                            // Whole results are formatted with the float's ToString and carry no
                            // decimal part. For example, 10 over 2 is stored as "5", not "5.0".
                            float calculatedXMLValue = Convert.ToSingle((fluxvscurrentK1Led1.Format.Scale.Multiplier == 0) ? 0 : Convert.ToDecimal(calculationHelper.FluxvscurrentK1Led1) / fluxvscurrentK1Led1.Format.Scale.Multiplier);
                            fluxvscurrentK1Led1.Format.Scale.SetValue = calculatedXMLValue.ToString(CultureInfo.InvariantCulture);
                        }
                    }
                    MPCProperty fluxvscurrentK2Led1 = subDevice.PropertyList.FirstOrDefault(x => x.PgmName == "TWA-0:Flux_vs_current_K2_Led1");
                    if (fluxvscurrentK2Led1 != null)
                    {
                        if (fluxvscurrentK2Led1.Format != null && fluxvscurrentK2Led1.Format.Scale != null)
                        {
                            // Converting decimal to float cannot overflow, because the decimal
                            // range fits inside the float range. Large quotients therefore lose
                            // precision but never throw at this step.
                            float calculatedXMLValue = Convert.ToSingle((fluxvscurrentK2Led1.Format.Scale.Multiplier == 0) ? 0 : Convert.ToDecimal(calculationHelper.FluxvscurrentK2Led1) / fluxvscurrentK2Led1.Format.Scale.Multiplier);
                            fluxvscurrentK2Led1.Format.Scale.SetValue = calculatedXMLValue.ToString(CultureInfo.InvariantCulture);
                        }
                    }
                    // The flux-versus-temperature coefficients come next: K0 to K2 for LED0, then
                    // for LED1, all using the same divide-and-format rule.
                    MPCProperty fluxvstempK0Led0 = subDevice.PropertyList.FirstOrDefault(x => x.PgmName == "TWA-0:Flux_vs_temp_K0_Led0");
                    if (fluxvstempK0Led0 != null)
                    {
                        if (fluxvstempK0Led0.Format != null && fluxvstempK0Led0.Format.Scale != null)
                        {
                            // For example, helper 7 with Multiplier 4 gives 1.75, stored as
                            // "1.75".
                            float calculatedXMLValue = Convert.ToSingle((fluxvstempK0Led0.Format.Scale.Multiplier == 0) ? 0 : Convert.ToDecimal(calculationHelper.FluxvstempK0Led0) / fluxvstempK0Led0.Format.Scale.Multiplier);
                            fluxvstempK0Led0.Format.Scale.SetValue = calculatedXMLValue.ToString(CultureInfo.InvariantCulture);
                        }
                    }
                    MPCProperty fluxvstempK1Led0 = subDevice.PropertyList.FirstOrDefault(x => x.PgmName == "TWA-0:Flux_vs_temp_K1_Led0");
                    if (fluxvstempK1Led0 != null)
                    {
                        if (fluxvstempK1Led0.Format != null && fluxvstempK1Led0.Format.Scale != null)
                        {
                            float calculatedXMLValue = Convert.ToSingle((fluxvstempK1Led0.Format.Scale.Multiplier == 0) ? 0 : Convert.ToDecimal(calculationHelper.FluxvstempK1Led0) / fluxvstempK1Led0.Format.Scale.Multiplier);
                            fluxvstempK1Led0.Format.Scale.SetValue = calculatedXMLValue.ToString(CultureInfo.InvariantCulture);
                        }
                    }
                    MPCProperty fluxvstempK2Led0 = subDevice.PropertyList.FirstOrDefault(x => x.PgmName == "TWA-0:Flux_vs_temp_K2_Led0");
                    if (fluxvstempK2Led0 != null)
                    {
                        if (fluxvstempK2Led0.Format != null && fluxvstempK2Led0.Format.Scale != null)
                        {
                            float calculatedXMLValue = Convert.ToSingle((fluxvstempK2Led0.Format.Scale.Multiplier == 0) ? 0 : Convert.ToDecimal(calculationHelper.FluxvstempK2Led0) / fluxvstempK2Led0.Format.Scale.Multiplier);
                            fluxvstempK2Led0.Format.Scale.SetValue = calculatedXMLValue.ToString(CultureInfo.InvariantCulture);
                        }
                    }
                    // LED1 versions of the flux-versus-temperature coefficients, read from the
                    // helper's Led1 properties.
                    MPCProperty fluxvstempK0Led1 = subDevice.PropertyList.FirstOrDefault(x => x.PgmName == "TWA-0:Flux_vs_temp_K0_Led1");
                    if (fluxvstempK0Led1 != null)
                    {
                        if (fluxvstempK0Led1.Format != null && fluxvstempK0Led1.Format.Scale != null)
                        {
                            float calculatedXMLValue = Convert.ToSingle((fluxvstempK0Led1.Format.Scale.Multiplier == 0) ? 0 : Convert.ToDecimal(calculationHelper.FluxvstempK0Led1) / fluxvstempK0Led1.Format.Scale.Multiplier);
                            fluxvstempK0Led1.Format.Scale.SetValue = calculatedXMLValue.ToString(CultureInfo.InvariantCulture);
                        }
                    }
                    MPCProperty fluxvstempK1Led1 = subDevice.PropertyList.FirstOrDefault(x => x.PgmName == "TWA-0:Flux_vs_temp_K1_Led1");
                    if (fluxvstempK1Led1 != null)
                    {
                        if (fluxvstempK1Led1.Format != null && fluxvstempK1Led1.Format.Scale != null)
                        {
                            float calculatedXMLValue = Convert.ToSingle((fluxvstempK1Led1.Format.Scale.Multiplier == 0) ? 0 : Convert.ToDecimal(calculationHelper.FluxvstempK1Led1) / fluxvstempK1Led1.Format.Scale.Multiplier);
                            fluxvstempK1Led1.Format.Scale.SetValue = calculatedXMLValue.ToString(CultureInfo.InvariantCulture);
                        }
                    }
                    // Last of the flux-versus-temperature set. The blocks after this handle the X
                    // and Y coefficients.
                    MPCProperty fluxvstempK2Led1 = subDevice.PropertyList.FirstOrDefault(x => x.PgmName == "TWA-0:Flux_vs_temp_K2_Led1");
                    if (fluxvstempK2Led1 != null)
                    {
                        if (fluxvstempK2Led1.Format != null && fluxvstempK2Led1.Format.Scale != null)
                        {
                            float calculatedXMLValue = Convert.ToSingle((fluxvstempK2Led1.Format.Scale.Multiplier == 0) ? 0 : Convert.ToDecimal(calculationHelper.FluxvstempK2Led1) / fluxvstempK2Led1.Format.Scale.Multiplier);
                            fluxvstempK2Led1.Format.Scale.SetValue = calculatedXMLValue.ToString(CultureInfo.InvariantCulture);
                        }
                    }
                    // X and Y versus temperature. For each LED, the three X coefficients come
                    // before the three Y coefficients, with LED0 handled first. Each block is
                    // independent of the others, so this order does not change any result.
                    MPCProperty XvstempK0Led0 = subDevice.PropertyList.FirstOrDefault(x => x.PgmName == "TWA-0:X_vs_temp_K0_Led0");
                    if (XvstempK0Led0 != null)
                    {
                        if (XvstempK0Led0.Format != null && XvstempK0Led0.Format.Scale != null)
                        {
                            // For example, helper 0.01 with Multiplier 1 stays 0.01 and is stored
                            // as "0.01".
                            float calculatedXMLValue = Convert.ToSingle((XvstempK0Led0.Format.Scale.Multiplier == 0) ? 0 : Convert.ToDecimal(calculationHelper.XvstempK0Led0) / XvstempK0Led0.Format.Scale.Multiplier);
                            XvstempK0Led0.Format.Scale.SetValue = calculatedXMLValue.ToString(CultureInfo.InvariantCulture);
                        }
                    }
                    MPCProperty XvstempK1Led0 = subDevice.PropertyList.FirstOrDefault(x => x.PgmName == "TWA-0:X_vs_temp_K1_Led0");
                    if (XvstempK1Led0 != null)
                    {
                        if (XvstempK1Led0.Format != null && XvstempK1Led0.Format.Scale != null)
                        {
                            float calculatedXMLValue = Convert.ToSingle((XvstempK1Led0.Format.Scale.Multiplier == 0) ? 0 : Convert.ToDecimal(calculationHelper.XvstempK1Led0) / XvstempK1Led0.Format.Scale.Multiplier);
                            XvstempK1Led0.Format.Scale.SetValue = calculatedXMLValue.ToString(CultureInfo.InvariantCulture);
                        }
                    }
                    MPCProperty XvstempK2Led0 = subDevice.PropertyList.FirstOrDefault(x => x.PgmName == "TWA-0:X_vs_temp_K2_Led0");
                    if (XvstempK2Led0 != null)
                    {
                        if (XvstempK2Led0.Format != null && XvstempK2Led0.Format.Scale != null)
                        {
                            float calculatedXMLValue = Convert.ToSingle((XvstempK2Led0.Format.Scale.Multiplier == 0) ? 0 : Convert.ToDecimal(calculationHelper.XvstempK2Led0) / XvstempK2Led0.Format.Scale.Multiplier);
                            XvstempK2Led0.Format.Scale.SetValue = calculatedXMLValue.ToString(CultureInfo.InvariantCulture);
                        }
                    }
                    // The Y versus temperature coefficients for LED0 read the helper properties of
                    // the same names.
                    MPCProperty YvstempK0Led0 = subDevice.PropertyList.FirstOrDefault(x => x.PgmName == "TWA-0:Y_vs_temp_K0_Led0");
                    if (YvstempK0Led0 != null)
                    {
                        if (YvstempK0Led0.Format != null && YvstempK0Led0.Format.Scale != null)
                        {
                            float calculatedXMLValue = Convert.ToSingle((YvstempK0Led0.Format.Scale.Multiplier == 0) ? 0 : Convert.ToDecimal(calculationHelper.YvstempK0Led0) / YvstempK0Led0.Format.Scale.Multiplier);
                            YvstempK0Led0.Format.Scale.SetValue = calculatedXMLValue.ToString(CultureInfo.InvariantCulture);
                        }
                    }
                    MPCProperty YvstempK1Led0 = subDevice.PropertyList.FirstOrDefault(x => x.PgmName == "TWA-0:Y_vs_temp_K1_Led0");
                    if (YvstempK1Led0 != null)
                    {
                        if (YvstempK1Led0.Format != null && YvstempK1Led0.Format.Scale != null)
                        {
                            float calculatedXMLValue = Convert.ToSingle((YvstempK1Led0.Format.Scale.Multiplier == 0) ? 0 : Convert.ToDecimal(calculationHelper.YvstempK1Led0) / YvstempK1Led0.Format.Scale.Multiplier);
                            YvstempK1Led0.Format.Scale.SetValue = calculatedXMLValue.ToString(CultureInfo.InvariantCulture);
                        }
                    }
                    MPCProperty YvstempK2Led0 = subDevice.PropertyList.FirstOrDefault(x => x.PgmName == "TWA-0:Y_vs_temp_K2_Led0");
                    if (YvstempK2Led0 != null)
                    {
                        if (YvstempK2Led0.Format != null && YvstempK2Led0.Format.Scale != null)
                        {
                            float calculatedXMLValue = Convert.ToSingle((YvstempK2Led0.Format.Scale.Multiplier == 0) ? 0 : Convert.ToDecimal(calculationHelper.YvstempK2Led0) / YvstempK2Led0.Format.Scale.Multiplier);
                            YvstempK2Led0.Format.Scale.SetValue = calculatedXMLValue.ToString(CultureInfo.InvariantCulture);
                        }
                    }
                    // The LED1 versions of the X versus temperature coefficients begin here.
                    MPCProperty XvstempK0Led1 = subDevice.PropertyList.FirstOrDefault(x => x.PgmName == "TWA-0:X_vs_temp_K0_Led1");
                    if (XvstempK0Led1 != null)
                    {
                        if (XvstempK0Led1.Format != null && XvstempK0Led1.Format.Scale != null)
                        {
                            float calculatedXMLValue = Convert.ToSingle((XvstempK0Led1.Format.Scale.Multiplier == 0) ? 0 : Convert.ToDecimal(calculationHelper.XvstempK0Led1) / XvstempK0Led1.Format.Scale.Multiplier);
                            XvstempK0Led1.Format.Scale.SetValue = calculatedXMLValue.ToString(CultureInfo.InvariantCulture);
                        }
                    }
                    MPCProperty XvstempK1Led1 = subDevice.PropertyList.FirstOrDefault(x => x.PgmName == "TWA-0:X_vs_temp_K1_Led1");
                    if (XvstempK1Led1 != null)
                    {
                        if (XvstempK1Led1.Format != null && XvstempK1Led1.Format.Scale != null)
                        {
                            float calculatedXMLValue = Convert.ToSingle((XvstempK1Led1.Format.Scale.Multiplier == 0) ? 0 : Convert.ToDecimal(calculationHelper.XvstempK1Led1) / XvstempK1Led1.Format.Scale.Multiplier);
                            XvstempK1Led1.Format.Scale.SetValue = calculatedXMLValue.ToString(CultureInfo.InvariantCulture);
                        }
                    }
                    MPCProperty XvstempK2Led1 = subDevice.PropertyList.FirstOrDefault(x => x.PgmName == "TWA-0:X_vs_temp_K2_Led1");
                    if (XvstempK2Led1 != null)
                    {
                        if (XvstempK2Led1.Format != null && XvstempK2Led1.Format.Scale != null)
                        {
                            float calculatedXMLValue = Convert.ToSingle((XvstempK2Led1.Format.Scale.Multiplier == 0) ? 0 : Convert.ToDecimal(calculationHelper.XvstempK2Led1) / XvstempK2Led1.Format.Scale.Multiplier);
                            XvstempK2Led1.Format.Scale.SetValue = calculatedXMLValue.ToString(CultureInfo.InvariantCulture);
                        }
                    }
                    // The LED1 versions of the Y versus temperature coefficients, which end the
                    // temperature set.
                    MPCProperty YvstempK0Led1 = subDevice.PropertyList.FirstOrDefault(x => x.PgmName == "TWA-0:Y_vs_temp_K0_Led1");
                    if (YvstempK0Led1 != null)
                    {
                        if (YvstempK0Led1.Format != null && YvstempK0Led1.Format.Scale != null)
                        {
                            float calculatedXMLValue = Convert.ToSingle((YvstempK0Led1.Format.Scale.Multiplier == 0) ? 0 : Convert.ToDecimal(calculationHelper.YvstempK0Led1) / YvstempK0Led1.Format.Scale.Multiplier);
                            YvstempK0Led1.Format.Scale.SetValue = calculatedXMLValue.ToString(CultureInfo.InvariantCulture);
                        }
                    }
                    MPCProperty YvstempK1Led1 = subDevice.PropertyList.FirstOrDefault(x => x.PgmName == "TWA-0:Y_vs_temp_K1_Led1");
                    if (YvstempK1Led1 != null)
                    {
                        if (YvstempK1Led1.Format != null && YvstempK1Led1.Format.Scale != null)
                        {
                            float calculatedXMLValue = Convert.ToSingle((YvstempK1Led1.Format.Scale.Multiplier == 0) ? 0 : Convert.ToDecimal(calculationHelper.YvstempK1Led1) / YvstempK1Led1.Format.Scale.Multiplier);
                            YvstempK1Led1.Format.Scale.SetValue = calculatedXMLValue.ToString(CultureInfo.InvariantCulture);
                        }
                    }
                    MPCProperty YvstempK2Led1 = subDevice.PropertyList.FirstOrDefault(x => x.PgmName == "TWA-0:Y_vs_temp_K2_Led1");
                    if (YvstempK2Led1 != null)
                    {
                        if (YvstempK2Led1.Format != null && YvstempK2Led1.Format.Scale != null)
                        {
                            float calculatedXMLValue = Convert.ToSingle((YvstempK2Led1.Format.Scale.Multiplier == 0) ? 0 : Convert.ToDecimal(calculationHelper.YvstempK2Led1) / YvstempK2Led1.Format.Scale.Multiplier);
                            YvstempK2Led1.Format.Scale.SetValue = calculatedXMLValue.ToString(CultureInfo.InvariantCulture);
                        }
                    }
                    // X and Y versus current follow, in the same LED and X-then-Y order used for
                    // the temperature set.
                    MPCProperty XvscurrentK0Led0 = subDevice.PropertyList.FirstOrDefault(x => x.PgmName == "TWA-0:X_vs_current_K0_Led0");
                    if (XvscurrentK0Led0 != null)
                    {
                        if (XvscurrentK0Led0.Format != null && XvscurrentK0Led0.Format.Scale != null)
                        {
                            // For example, helper 100 with Multiplier 8 gives 12.5, stored as
                            // "12.5".
                            float calculatedXMLValue = Convert.ToSingle((XvscurrentK0Led0.Format.Scale.Multiplier == 0) ? 0 : Convert.ToDecimal(calculationHelper.XvscurrentK0Led0) / XvscurrentK0Led0.Format.Scale.Multiplier);
                            XvscurrentK0Led0.Format.Scale.SetValue = calculatedXMLValue.ToString(CultureInfo.InvariantCulture);
                        }
                    }
                    MPCProperty XvscurrentK1Led0 = subDevice.PropertyList.FirstOrDefault(x => x.PgmName == "TWA-0:X_vs_current_K1_Led0");
                    if (XvscurrentK1Led0 != null)
                    {
                        if (XvscurrentK1Led0.Format != null && XvscurrentK1Led0.Format.Scale != null)
                        {
                            float calculatedXMLValue = Convert.ToSingle((XvscurrentK1Led0.Format.Scale.Multiplier == 0) ? 0 : Convert.ToDecimal(calculationHelper.XvscurrentK1Led0) / XvscurrentK1Led0.Format.Scale.Multiplier);
                            XvscurrentK1Led0.Format.Scale.SetValue = calculatedXMLValue.ToString(CultureInfo.InvariantCulture);
                        }
                    }
                    MPCProperty XvscurrentK2Led0 = subDevice.PropertyList.FirstOrDefault(x => x.PgmName == "TWA-0:X_vs_current_K2_Led0");
                    if (XvscurrentK2Led0 != null)
                    {
                        if (XvscurrentK2Led0.Format != null && XvscurrentK2Led0.Format.Scale != null)
                        {
                            float calculatedXMLValue = Convert.ToSingle((XvscurrentK2Led0.Format.Scale.Multiplier == 0) ? 0 : Convert.ToDecimal(calculationHelper.XvscurrentK2Led0) / XvscurrentK2Led0.Format.Scale.Multiplier);
                            XvscurrentK2Led0.Format.Scale.SetValue = calculatedXMLValue.ToString(CultureInfo.InvariantCulture);
                        }
                    }
                    // The Y versus current coefficients for LED0.
                    MPCProperty YvscurrentK0Led0 = subDevice.PropertyList.FirstOrDefault(x => x.PgmName == "TWA-0:Y_vs_current_K0_Led0");
                    if (YvscurrentK0Led0 != null)
                    {
                        if (YvscurrentK0Led0.Format != null && YvscurrentK0Led0.Format.Scale != null)
                        {
                            float calculatedXMLValue = Convert.ToSingle((YvscurrentK0Led0.Format.Scale.Multiplier == 0) ? 0 : Convert.ToDecimal(calculationHelper.YvscurrentK0Led0) / YvscurrentK0Led0.Format.Scale.Multiplier);
                            YvscurrentK0Led0.Format.Scale.SetValue = calculatedXMLValue.ToString(CultureInfo.InvariantCulture);
                        }
                    }
                    MPCProperty YvscurrentK1Led0 = subDevice.PropertyList.FirstOrDefault(x => x.PgmName == "TWA-0:Y_vs_current_K1_Led0");
                    if (YvscurrentK1Led0 != null)
                    {
                        if (YvscurrentK1Led0.Format != null && YvscurrentK1Led0.Format.Scale != null)
                        {
                            float calculatedXMLValue = Convert.ToSingle((YvscurrentK1Led0.Format.Scale.Multiplier == 0) ? 0 : Convert.ToDecimal(calculationHelper.YvscurrentK1Led0) / YvscurrentK1Led0.Format.Scale.Multiplier);
                            YvscurrentK1Led0.Format.Scale.SetValue = calculatedXMLValue.ToString(CultureInfo.InvariantCulture);
                        }
                    }
                    MPCProperty YvscurrentK2Led0 = subDevice.PropertyList.FirstOrDefault(x => x.PgmName == "TWA-0:Y_vs_current_K2_Led0");
                    if (YvscurrentK2Led0 != null)
                    {
                        if (YvscurrentK2Led0.Format != null && YvscurrentK2Led0.Format.Scale != null)
                        {
                            float calculatedXMLValue = Convert.ToSingle((YvscurrentK2Led0.Format.Scale.Multiplier == 0) ? 0 : Convert.ToDecimal(calculationHelper.YvscurrentK2Led0) / YvscurrentK2Led0.Format.Scale.Multiplier);
                            YvscurrentK2Led0.Format.Scale.SetValue = calculatedXMLValue.ToString(CultureInfo.InvariantCulture);
                        }
                    }
                    // The LED1 versions of the X versus current coefficients.
                    MPCProperty XvscurrentK0Led1 = subDevice.PropertyList.FirstOrDefault(x => x.PgmName == "TWA-0:X_vs_current_K0_Led1");
                    if (XvscurrentK0Led1 != null)
                    {
                        if (XvscurrentK0Led1.Format != null && XvscurrentK0Led1.Format.Scale != null)
                        {
                            float calculatedXMLValue = Convert.ToSingle((XvscurrentK0Led1.Format.Scale.Multiplier == 0) ? 0 : Convert.ToDecimal(calculationHelper.XvscurrentK0Led1) / XvscurrentK0Led1.Format.Scale.Multiplier);
                            XvscurrentK0Led1.Format.Scale.SetValue = calculatedXMLValue.ToString(CultureInfo.InvariantCulture);
                        }
                    }
                    MPCProperty XvscurrentK1Led1 = subDevice.PropertyList.FirstOrDefault(x => x.PgmName == "TWA-0:X_vs_current_K1_Led1");
                    if (XvscurrentK1Led1 != null)
                    {
                        if (XvscurrentK1Led1.Format != null && XvscurrentK1Led1.Format.Scale != null)
                        {
                            float calculatedXMLValue = Convert.ToSingle((XvscurrentK1Led1.Format.Scale.Multiplier == 0) ? 0 : Convert.ToDecimal(calculationHelper.XvscurrentK1Led1) / XvscurrentK1Led1.Format.Scale.Multiplier);
                            XvscurrentK1Led1.Format.Scale.SetValue = calculatedXMLValue.ToString(CultureInfo.InvariantCulture);
                        }
                    }
                    MPCProperty XvscurrentK2Led1 = subDevice.PropertyList.FirstOrDefault(x => x.PgmName == "TWA-0:X_vs_current_K2_Led1");
                    if (XvscurrentK2Led1 != null)
                    {
                        if (XvscurrentK2Led1.Format != null && XvscurrentK2Led1.Format.Scale != null)
                        {
                            float calculatedXMLValue = Convert.ToSingle((XvscurrentK2Led1.Format.Scale.Multiplier == 0) ? 0 : Convert.ToDecimal(calculationHelper.XvscurrentK2Led1) / XvscurrentK2Led1.Format.Scale.Multiplier);
                            XvscurrentK2Led1.Format.Scale.SetValue = calculatedXMLValue.ToString(CultureInfo.InvariantCulture);
                        }
                    }
                    // The LED1 versions of the Y versus current coefficients.
                    MPCProperty YvscurrentK0Led1 = subDevice.PropertyList.FirstOrDefault(x => x.PgmName == "TWA-0:Y_vs_current_K0_Led1");
                    if (YvscurrentK0Led1 != null)
                    {
                        if (YvscurrentK0Led1.Format != null && YvscurrentK0Led1.Format.Scale != null)
                        {
                            float calculatedXMLValue = Convert.ToSingle((YvscurrentK0Led1.Format.Scale.Multiplier == 0) ? 0 : Convert.ToDecimal(calculationHelper.YvscurrentK0Led1) / YvscurrentK0Led1.Format.Scale.Multiplier);
                            YvscurrentK0Led1.Format.Scale.SetValue = calculatedXMLValue.ToString(CultureInfo.InvariantCulture);
                        }
                    }
                    MPCProperty YvscurrentK1Led1 = subDevice.PropertyList.FirstOrDefault(x => x.PgmName == "TWA-0:Y_vs_current_K1_Led1");
                    if (YvscurrentK1Led1 != null)
                    {
                        if (YvscurrentK1Led1.Format != null && YvscurrentK1Led1.Format.Scale != null)
                        {
                            float calculatedXMLValue = Convert.ToSingle((YvscurrentK1Led1.Format.Scale.Multiplier == 0) ? 0 : Convert.ToDecimal(calculationHelper.YvscurrentK1Led1) / YvscurrentK1Led1.Format.Scale.Multiplier);
                            YvscurrentK1Led1.Format.Scale.SetValue = calculatedXMLValue.ToString(CultureInfo.InvariantCulture);
                        }
                    }
                    // This is the last of the 36 helper coefficients. Nothing in this method
                    // catches exceptions, so a throw in any block leaves every block after it
                    // unwritten.
                    MPCProperty YvscurrentK2Led1 = subDevice.PropertyList.FirstOrDefault(x => x.PgmName == "TWA-0:Y_vs_current_K2_Led1");
                    if (YvscurrentK2Led1 != null)
                    {
                        if (YvscurrentK2Led1.Format != null && YvscurrentK2Led1.Format.Scale != null)
                        {
                            float calculatedXMLValue = Convert.ToSingle((YvscurrentK2Led1.Format.Scale.Multiplier == 0) ? 0 : Convert.ToDecimal(calculationHelper.YvscurrentK2Led1) / YvscurrentK2Led1.Format.Scale.Multiplier);
                            YvscurrentK2Led1.Format.Scale.SetValue = calculatedXMLValue.ToString(CultureInfo.InvariantCulture);
                        }
                    }
                    // Ta is the one target whose source is the feature itself rather than the
                    // helper or the module.
                    MPCProperty Ta = subDevice.PropertyList.FirstOrDefault(x => x.PgmName == "TWA-0:Ta");
                    if (Ta != null)
                    {
                        if (Ta.Format != null && Ta.Format.Scale != null)
                        {
                            // ModuleTempMinFlux.Value is read without a check, so it must hold a
                            // value whenever a TWA-0:Ta property with a Scale exists. Here the
                            // float conversion sits inside the ternary, so a zero Multiplier
                            // yields float 0 directly, which gives the same result as the other
                            // blocks. For example, 25 with Multiplier 1 is stored as "25".
                            float calculatedXMLValue = ((Ta.Format.Scale.Multiplier == 0) ? 0 : Convert.ToSingle((decimal)featureTunableWhiteAdvanced.ModuleTempMinFlux.Value / Ta.Format.Scale.Multiplier));
                            Ta.Format.Scale.SetValue = calculatedXMLValue.ToString(CultureInfo.InvariantCulture);
                        }
                    }
                    // Rth_as and Rth_js take their values from the helper again, using the same
                    // formula.
                    MPCProperty Rthas = subDevice.PropertyList.FirstOrDefault(x => x.PgmName == "TWA-0:Rth_as");
                    if (Rthas != null)
                    {
                        if (Rthas.Format != null && Rthas.Format.Scale != null)
                        {
                            // For example, helper Rthas 12 with Multiplier 4 gives 3, stored as
                            // "3".
                            float calculatedXMLValue = Convert.ToSingle((Rthas.Format.Scale.Multiplier == 0) ? 0 : Convert.ToDecimal(calculationHelper.Rthas) / Rthas.Format.Scale.Multiplier);
                            Rthas.Format.Scale.SetValue = calculatedXMLValue.ToString(CultureInfo.InvariantCulture);
                        }
                    }
                    // This last lookup finishes the method. Each property that matched and had a
                    // Scale now holds its new set-value string.
                    MPCProperty Rthjs = subDevice.PropertyList.FirstOrDefault(x => x.PgmName == "TWA-0:Rth_js");
                    if (Rthjs != null)
                    {
                        if (Rthjs.Format != null && Rthjs.Format.Scale != null)
                        {
                            // For example, helper Rthjs 9 with Multiplier 2 gives 4.5, stored as
                            // "4.5". A zero Multiplier stores "0".
                            float calculatedXMLValue = Convert.ToSingle((Rthjs.Format.Scale.Multiplier == 0) ? 0 : Convert.ToDecimal(calculationHelper.Rthjs) / Rthjs.Format.Scale.Multiplier);
                            Rthjs.Format.Scale.SetValue = calculatedXMLValue.ToString(CultureInfo.InvariantCulture);
                        }
                    }
                }
            }
        }
    }
     
}
