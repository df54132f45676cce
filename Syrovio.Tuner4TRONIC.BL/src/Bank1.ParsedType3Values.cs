/*
 * Routes one parsed setting of a luminaire-information feature into the matching property of a
 * type 3 feature object, as part of the bank's write path. Each key names one field, and the
 * property object, the parsed value and the shared dictionary of parsed set values are all passed
 * to UpdatePropertyInfo. A caller that walks a parsed dictionary would call this once per entry.
 */
using System.Collections.Generic;
using Syrovio.Tuner4TRONIC.DataModel;
using Syrovio.Tuner4TRONIC.Resources;
using Syrovio.Tuner4TRONIC.DevelopmentSettings;
using Syrovio.Tuner4TRONIC.Common;

namespace Syrovio.Tuner4TRONIC.BL
{
    public static partial class Bank1
    {
        #region Write operation
        /// <summary>
        /// The item is one key/value pair from the parse result. The same dictionary is passed
        /// through unchanged to every UpdatePropertyInfo call, so every field update sees the whole
        /// parsed set. Nothing is returned; any effect comes through those calls.
        /// </summary>
        private static void UpdateTheDefaultAndSetValuesOfType3AfterParseOperation(Dictionary<string, object> dictionaryOfVendorSpecificTypePropertiesSetValueParsed, FeatureLuminareInfoTypeBase featureLuminaireInfobaseType3, KeyValuePair<string, object> item)
        {
            // This is a type test, so a feature of any other type, or a null one, falls through
            // and the call does nothing.
            if (featureLuminaireInfobaseType3 is FeatureLuminaireInfoType03)
            {
                // A C# string switch compares ordinally and is case-sensitive, so only exact keys
                // match, such as "LuminaireInfo-3:NominalLightOutput". A key like
                // "luminaireinfo-3:NominalLightOutput" goes to default.
                switch (item.Key)
                {
                    case "LuminaireInfo-3:LuminaireYearOfManufacture":
                        {
                            // The dynamic cast defers overload resolution of UpdatePropertyInfo to
                            // run time, so the overload is picked by the actual type of the boxed
                            // value rather than by object. If no overload fits that type, the
                            // runtime binder throws.
                            UpdatePropertyInfo(((FeatureLuminaireInfoType03)featureLuminaireInfobaseType3).LuminaireYearOfManufacture, (dynamic)item.Value, dictionaryOfVendorSpecificTypePropertiesSetValueParsed);
                            break;
                        }

                    case "LuminaireInfo-3:LuminaireWeekOfManufacture":
                        {
                            UpdatePropertyInfo(((FeatureLuminaireInfoType03)featureLuminaireInfobaseType3).LuminaireWeekOfManufacture, (dynamic)item.Value, dictionaryOfVendorSpecificTypePropertiesSetValueParsed);
                            break;
                        }

                    case "LuminaireInfo-3:NominalInputPower":
                        {
                            UpdatePropertyInfo(((FeatureLuminaireInfoType03)featureLuminaireInfobaseType3).NominalInputPower, (dynamic)item.Value, dictionaryOfVendorSpecificTypePropertiesSetValueParsed);
                            break;
                        }

                    case "LuminaireInfo-3:PowerAtMinimumDimLevel":
                        {
                            UpdatePropertyInfo(((FeatureLuminaireInfoType03)featureLuminaireInfobaseType3).PowerAtMinimumDimLevel, (dynamic)item.Value, dictionaryOfVendorSpecificTypePropertiesSetValueParsed);
                            break;
                        }

                    case "LuminaireInfo-3:NominalMaximumACMainsVoltage":
                        {
                            // The key spells "ACMainsVoltage" but the property is
                            // NominalMaximumAcMainsVoltage, so key text and property name need not
                            // match exactly.
                            UpdatePropertyInfo(((FeatureLuminaireInfoType03)featureLuminaireInfobaseType3).NominalMaximumAcMainsVoltage, (dynamic)item.Value, dictionaryOfVendorSpecificTypePropertiesSetValueParsed);
                            break;
                        }

                    case "LuminaireInfo-3:NominalMinimumACMainsVoltage":
                        {
                            UpdatePropertyInfo(((FeatureLuminaireInfoType03)featureLuminaireInfobaseType3).NominalMinimumAcMainsVoltage, (dynamic)item.Value, dictionaryOfVendorSpecificTypePropertiesSetValueParsed);
                            break;
                        }

                    case "LuminaireInfo-3:NominalLightOutput":
                        {
                            UpdatePropertyInfo(((FeatureLuminaireInfoType03)featureLuminaireInfobaseType3).NominalLightOutput, (dynamic)item.Value, dictionaryOfVendorSpecificTypePropertiesSetValueParsed);
                            break;
                        }

                    case "LuminaireInfo-3:ColorRenderingIndex":
                        {
                            UpdatePropertyInfo(((FeatureLuminaireInfoType03)featureLuminaireInfobaseType3).ColorRenderingIndex, (dynamic)item.Value, dictionaryOfVendorSpecificTypePropertiesSetValueParsed);
                            break;
                        }

                    case "LuminaireInfo-3:CorrelatedColorTemperature":
                        {
                            // The key ends in "CorrelatedColorTemperature" while the property is
                            // the shorter CorrelatedColorTemp.
                            UpdatePropertyInfo(((FeatureLuminaireInfoType03)featureLuminaireInfobaseType3).CorrelatedColorTemp, (dynamic)item.Value, dictionaryOfVendorSpecificTypePropertiesSetValueParsed);
                            break;
                        }

                    case "LuminaireInfo-3:LightDistributionType":
                        {
                            UpdatePropertyInfo(((FeatureLuminaireInfoType03)featureLuminaireInfobaseType3).LightDistributionType, (dynamic)item.Value, dictionaryOfVendorSpecificTypePropertiesSetValueParsed);
                            break;
                        }

                    case "LuminaireInfo-3:LuminaireColor":
                        {
                            UpdatePropertyInfo(((FeatureLuminaireInfoType03)featureLuminaireInfobaseType3).LuminaireColor, (dynamic)item.Value, dictionaryOfVendorSpecificTypePropertiesSetValueParsed);
                            break;
                        }

                    case "LuminaireInfo-3:AdditionalLuminaireInfo":
                        {
                            UpdatePropertyInfo(((FeatureLuminaireInfoType03)featureLuminaireInfobaseType3).AdditionalLuminaireInfo, (dynamic)item.Value, dictionaryOfVendorSpecificTypePropertiesSetValueParsed);
                            break;
                        }

                    // A key outside the twelve listed above, including one meant for another
                    // feature type, is ignored without error.
                    default:
                        {
                            break;
                        }
                }
            }
        }
        #endregion
    }
}
