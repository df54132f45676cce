/*
 * Routes one parsed key/value pair to the matching property of a luminaire-info feature, but only
 * when that feature is the Type02 variant. The key picks the property, and the value and the
 * shared parsed-values dictionary are handed on with it to UpdatePropertyInfo. The method is meant
 * to be called once per parsed entry, so looping over a parse result applies each recognised key
 * in turn.
 */
using System.Collections.Generic;
using Syrovio.Tuner4TRONIC.DataModel;

namespace Syrovio.Tuner4TRONIC.BL
{
    public static partial class Bank1
    {
        #region Private Methods
        /// <summary>
        /// Returns nothing. Its effect, if any, comes only from the UpdatePropertyInfo call it
        /// makes. The same dictionary passed in here is forwarded unchanged to that call.
        /// </summary>
        private static void UpdateTheDefaultAndSetValuesOfType2AfterParseOperation(Dictionary<string, object> dictionaryOfVendorSpecificTypePropertiesSetValueParsed, FeatureLuminareInfoTypeBase featureLuminaireInfobaseType2, KeyValuePair<string, object> item)
        {
            // Any other subtype of FeatureLuminareInfoTypeBase, or a null feature, fails this
            // test, and the whole entry is ignored without error.
            if (featureLuminaireInfobaseType2 is FeatureLuminaireInfoType02)
            {
                // Keys are compared exactly and case-sensitively, including the "LuminaireInfo-2:"
                // prefix. A key without a matching case falls through the switch and nothing is
                // updated.
                switch (item.Key)
                {
                    case "LuminaireInfo-2:MaxInputPower":
                        // Casting the value to dynamic moves overload resolution of
                        // UpdatePropertyInfo to run time, where the value's actual type decides
                        // which overload is used. If no overload accepts that type, the runtime
                        // binder throws instead of the compiler rejecting it.
                        UpdatePropertyInfo(((FeatureLuminaireInfoType02)featureLuminaireInfobaseType2).MaxInputPower, (dynamic)item.Value, dictionaryOfVendorSpecificTypePropertiesSetValueParsed);
                        break;

                    case "LuminaireInfo-2:InitialLuminiousFlux":
                        UpdatePropertyInfo(((FeatureLuminaireInfoType02)featureLuminaireInfobaseType2).InitialLuminiousFlux, (dynamic)item.Value, dictionaryOfVendorSpecificTypePropertiesSetValueParsed);
                        break;

                    case "LuminaireInfo-2:CorrelatedColorTemp":
                        UpdatePropertyInfo(((FeatureLuminaireInfoType02)featureLuminaireInfobaseType2).CorrelatedColorTemp, (dynamic)item.Value, dictionaryOfVendorSpecificTypePropertiesSetValueParsed);
                        break;

                    case "LuminaireInfo-2:ColorRenderingIndex":
                        UpdatePropertyInfo(((FeatureLuminaireInfoType02)featureLuminaireInfobaseType2).ColorRenderingIndex, (dynamic)item.Value, dictionaryOfVendorSpecificTypePropertiesSetValueParsed);
                        break;

                    case "LuminaireInfo-2:ExpectedLightSourceLifeTime":
                        UpdatePropertyInfo(((FeatureLuminaireInfoType02)featureLuminaireInfobaseType2).ExpectedLightSourceLifeTime, (dynamic)item.Value, dictionaryOfVendorSpecificTypePropertiesSetValueParsed);
                        break;

                    case "LuminaireInfo-2:ExpectedBallastLifeTime":
                        UpdatePropertyInfo(((FeatureLuminaireInfoType02)featureLuminaireInfobaseType2).ExpectedBallastLifeTime, (dynamic)item.Value, dictionaryOfVendorSpecificTypePropertiesSetValueParsed);
                        break;

                    case "LuminaireInfo-2:MaxLightSourceSwitchingDimming":
                        UpdatePropertyInfo(((FeatureLuminaireInfoType02)featureLuminaireInfobaseType2).MaxLightSourceSwitchingDimming, (dynamic)item.Value, dictionaryOfVendorSpecificTypePropertiesSetValueParsed);
                        break;

                    case "LuminaireInfo-2:InputPowerError":
                        UpdatePropertyInfo(((FeatureLuminaireInfoType02)featureLuminaireInfobaseType2).InputPowerError, (dynamic)item.Value, dictionaryOfVendorSpecificTypePropertiesSetValueParsed);
                        break;

                    case "LuminaireInfo-2:MinInputACVoltage":
                        UpdatePropertyInfo(((FeatureLuminaireInfoType02)featureLuminaireInfobaseType2).MinInputACVoltage, (dynamic)item.Value, dictionaryOfVendorSpecificTypePropertiesSetValueParsed);
                        break;

                    case "LuminaireInfo-2:MaxInputACVoltage":
                        UpdatePropertyInfo(((FeatureLuminaireInfoType02)featureLuminaireInfobaseType2).MaxInputACVoltage, (dynamic)item.Value, dictionaryOfVendorSpecificTypePropertiesSetValueParsed);
                        break;

                    case "LuminaireInfo-2:AdditionalLuminaireInfo":
                        UpdatePropertyInfo(((FeatureLuminaireInfoType02)featureLuminaireInfobaseType2).AdditionalLuminaireInfo, (dynamic)item.Value, dictionaryOfVendorSpecificTypePropertiesSetValueParsed);
                        break;

                    case "LuminaireInfo-2:MaxAllowedDriverTemp":
                        UpdatePropertyInfo(((FeatureLuminaireInfoType02)featureLuminaireInfobaseType2).MaxAllowedDriverTemp, (dynamic)item.Value, dictionaryOfVendorSpecificTypePropertiesSetValueParsed);
                        break;

                    // Each case repeats the same cast-and-forward pattern. A new Type02 property
                    // needs its own case with the exact key spelling the parser produces.
                    case "LuminaireInfo-2:Optional":
                        UpdatePropertyInfo(((FeatureLuminaireInfoType02)featureLuminaireInfobaseType2).Optional, (dynamic)item.Value, dictionaryOfVendorSpecificTypePropertiesSetValueParsed);
                        break;
                }
            }
        }
        #endregion
    }
}
