/*
 * Turns luminaire-info feature values into hex strings sized by each property's memory allocation,
 * loads property defaults and current values back from hex text, and packs bit-field properties
 * into a single byte. The type 2 and type 3 converters pick a feature field by the property's
 * PgmName. Numeric fields are encoded from byte and bit counts, and string fields from byte count
 * alone. The type 0 converter only handles the additional-info string, and it returns a
 * "0x"-prefixed string instead of null. The UpdatePropertyInfo overloads read the current value
 * from a dictionary keyed by PropertyPgmName, so that dictionary must contain every property
 * passed in.
 */
using Syrovio.Tuner4TRONIC.DataModel;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using Syrovio.Tuner4TRONIC.Common;
using System.Text;
using Syrovio.Tools.Logging;

namespace Syrovio.Tuner4TRONIC.BL
{
    /// <summary>
    /// Provides methods for saving data to Bank1 memory locations of Tuner4TRONIC.
    /// </summary>
    public static partial class Bank1
    {
        /// <summary>
        /// Sets the default from the given value and the current value from the parsed dictionary
        /// entry, both converted with Convert.ToInt32. A null property is ignored. A missing
        /// PropertyPgmName key makes the dictionary indexer throw KeyNotFoundException.
        /// </summary>
        private static void UpdatePropertyInfo(PropertyBase<int> intPropertyBase, Object value, Dictionary<string, Object> dictionaryOfVendorSpecificTypePropertiesSetValueParsed)
        {
            if (intPropertyBase != null)
            {
                intPropertyBase.DefaultValue = Convert.ToInt32(value);
                intPropertyBase.Value = Convert.ToInt32(dictionaryOfVendorSpecificTypePropertiesSetValueParsed[intPropertyBase.PropertyPgmName]);
            }
        }

        /// <summary>
        /// Works like the int overload, but both the default and the dictionary entry are treated
        /// as hex text and decoded through GetStringValue. The dictionary entry is first turned
        /// into a string with Convert.ToString.
        /// </summary>
        private static void UpdatePropertyInfo(PropertyBase<String> stringPropertyBase, String value, Dictionary<string, Object> dictionaryOfVendorSpecificTypePropertiesSetValueParsed)
        {
            if (stringPropertyBase != null)
            {
                stringPropertyBase.DefaultValue = GetStringValue(value);
                stringPropertyBase.Value = Convert.ToString(GetStringValue(Convert.ToString(dictionaryOfVendorSpecificTypePropertiesSetValueParsed[stringPropertyBase.PropertyPgmName])));
            }
        }

        /// <summary>
        /// Decodes hex text into a UTF-8 string. For example, if the hex yields the bytes 41 42 00
        /// FF, the FF byte is dropped before decoding and the NUL is then removed, giving "AB". Any
        /// exception is written to the console and the log book, and an empty string is returned
        /// instead of being rethrown.
        /// </summary>
        private static String GetStringValue(String hexByteValueValue)
        {
            String result = String.Empty;
            try
            {
                // Bytes equal to 0xFF are filtered out before decoding, so they never reach the
                // UTF-8 decoder.
                byte[] bytes = Binary.ConvertHexStringToBytes(hexByteValueValue, (byte)13).Where(x => x != (byte)255).ToArray();
                // NUL characters are stripped after decoding, so zero padding in the field does
                // not appear in the result.
                result = new string(Encoding.UTF8.GetChars(bytes)).Replace("\0", String.Empty);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                LogBook.Add(LogCategory.Report, LogType.Error, ex.Message);
            }
            return result;
        }

        /// <summary>
        /// Maps a type 2 property to the matching feature field by exact, case-sensitive PgmName
        /// and returns its hex encoding. A null property or a name with no case returns null.
        /// </summary>
        private static string GetHexValueForType2ByteValue(MPCProperty mpcProperty, FeatureLuminaireInfoType02 featureLuminareInfotype2)
        {
            if (mpcProperty != null)
            {
                switch (mpcProperty.PgmName)
                {
                    case "LuminaireInfo-2:MaxInputPower":
                        // Numeric fields are encoded using both the byte count and the bit count
                        // of the property's allocation.
                        return GetHexValue(featureLuminareInfotype2.MaxInputPower, mpcProperty.Allocation.Size.ByteCount, mpcProperty.Allocation.Size.BitCount); ;
                    case "LuminaireInfo-2:InitialLuminiousFlux":
                        return GetHexValue(featureLuminareInfotype2.InitialLuminiousFlux, mpcProperty.Allocation.Size.ByteCount, mpcProperty.Allocation.Size.BitCount);
                    case "LuminaireInfo-2:CorrelatedColorTemp":
                        return GetHexValue(featureLuminareInfotype2.CorrelatedColorTemp, mpcProperty.Allocation.Size.ByteCount, mpcProperty.Allocation.Size.BitCount);
                    case "LuminaireInfo-2:ColorRenderingIndex":
                        return GetHexValue(featureLuminareInfotype2.ColorRenderingIndex, mpcProperty.Allocation.Size.ByteCount, mpcProperty.Allocation.Size.BitCount);
                    case "LuminaireInfo-2:ExpectedLightSourceLifeTime":
                        return GetHexValue(featureLuminareInfotype2.ExpectedLightSourceLifeTime, mpcProperty.Allocation.Size.ByteCount, mpcProperty.Allocation.Size.BitCount);
                    case "LuminaireInfo-2:ExpectedBallastLifeTime":
                        return GetHexValue(featureLuminareInfotype2.ExpectedBallastLifeTime, mpcProperty.Allocation.Size.ByteCount, mpcProperty.Allocation.Size.BitCount);
                    case "LuminaireInfo-2:MaxLightSourceSwitchingDimming":
                        return GetHexValue(featureLuminareInfotype2.MaxLightSourceSwitchingDimming, mpcProperty.Allocation.Size.ByteCount, mpcProperty.Allocation.Size.BitCount);
                    case "LuminaireInfo-2:InputPowerError":
                        return GetHexValue(featureLuminareInfotype2.InputPowerError, mpcProperty.Allocation.Size.ByteCount, mpcProperty.Allocation.Size.BitCount);
                    case "LuminaireInfo-2:MinInputACVoltage":
                        return GetHexValue(featureLuminareInfotype2.MinInputACVoltage, mpcProperty.Allocation.Size.ByteCount, mpcProperty.Allocation.Size.BitCount);
                    case "LuminaireInfo-2:MaxInputACVoltage":
                        return GetHexValue(featureLuminareInfotype2.MaxInputACVoltage, mpcProperty.Allocation.Size.ByteCount, mpcProperty.Allocation.Size.BitCount);
                    case "LuminaireInfo-2:AdditionalLuminaireInfo":
                        // The string field is encoded from the byte count only. If the allocation
                        // or its size is null, the case breaks and the method returns null.
                        if (mpcProperty.Allocation != null && mpcProperty.Allocation.Size != null)
                        {
                            return Binary.GetHexValueFromParametersOfStringType(featureLuminareInfotype2.AdditionalLuminaireInfo.Value, mpcProperty.Allocation.Size.ByteCount);
                        }
                        break;
                    case "LuminaireInfo-2:MaxAllowedDriverTemp":
                        return GetHexValue(featureLuminareInfotype2.MaxAllowedDriverTemp, mpcProperty.Allocation.Size.ByteCount, mpcProperty.Allocation.Size.BitCount);
                    case "LuminaireInfo-2:Optional":
                        return GetHexValue(featureLuminareInfotype2.Optional, mpcProperty.Allocation.Size.ByteCount, mpcProperty.Allocation.Size.BitCount);
                }
            }
            return null;
        }

        /// <summary>
        /// Does the same as the type 2 converter for type 3 properties. Some case labels differ
        /// from the field names they read, for example "CorrelatedColorTemperature" reads
        /// CorrelatedColorTemp, so renaming a field does not change the PgmName that must match.
        /// </summary>
        private static string GetHexValueForType3ByteValue(MPCProperty mpcProperty, FeatureLuminaireInfoType03 featureLuminareInfotype3)
        {
            if (mpcProperty != null)
            {
                switch (mpcProperty.PgmName)
                {
                    case "LuminaireInfo-3:LuminaireYearOfManufacture":
                        return GetHexValue(featureLuminareInfotype3.LuminaireYearOfManufacture, mpcProperty.Allocation.Size.ByteCount, mpcProperty.Allocation.Size.BitCount);
                    case "LuminaireInfo-3:LuminaireWeekOfManufacture":
                        return GetHexValue(featureLuminareInfotype3.LuminaireWeekOfManufacture, mpcProperty.Allocation.Size.ByteCount, mpcProperty.Allocation.Size.BitCount); ;
                    case "LuminaireInfo-3:NominalInputPower":
                        return GetHexValue(featureLuminareInfotype3.NominalInputPower, mpcProperty.Allocation.Size.ByteCount, mpcProperty.Allocation.Size.BitCount);
                    case "LuminaireInfo-3:PowerAtMinimumDimLevel":
                        return GetHexValue(featureLuminareInfotype3.PowerAtMinimumDimLevel, mpcProperty.Allocation.Size.ByteCount, mpcProperty.Allocation.Size.BitCount);
                    case "LuminaireInfo-3:NominalMinimumACMainsVoltage":
                        return GetHexValue(featureLuminareInfotype3.NominalMinimumAcMainsVoltage, mpcProperty.Allocation.Size.ByteCount, mpcProperty.Allocation.Size.BitCount);
                    case "LuminaireInfo-3:NominalMaximumACMainsVoltage":
                        return GetHexValue(featureLuminareInfotype3.NominalMaximumAcMainsVoltage, mpcProperty.Allocation.Size.ByteCount, mpcProperty.Allocation.Size.BitCount);
                    case "LuminaireInfo-3:NominalLightOutput":
                        return GetHexValue(featureLuminareInfotype3.NominalLightOutput, mpcProperty.Allocation.Size.ByteCount, mpcProperty.Allocation.Size.BitCount);
                    case "LuminaireInfo-3:ColorRenderingIndex":
                        return GetHexValue(featureLuminareInfotype3.ColorRenderingIndex, mpcProperty.Allocation.Size.ByteCount, mpcProperty.Allocation.Size.BitCount);
                    case "LuminaireInfo-3:CorrelatedColorTemperature":
                        return GetHexValue(featureLuminareInfotype3.CorrelatedColorTemp, mpcProperty.Allocation.Size.ByteCount, mpcProperty.Allocation.Size.BitCount);
                    case "LuminaireInfo-3:LightDistributionType":
                        return GetHexValue(featureLuminareInfotype3.LightDistributionType, mpcProperty.Allocation.Size.ByteCount, mpcProperty.Allocation.Size.BitCount);
                    case "LuminaireInfo-3:LuminaireColor":
                        // This case and the additional-info case below are both string fields.
                        // Each falls through to null when no allocation size is available.
                        if (mpcProperty.Allocation != null && mpcProperty.Allocation.Size != null)
                        {
                            return Binary.GetHexValueFromParametersOfStringType(featureLuminareInfotype3.LuminaireColor.Value, mpcProperty.Allocation.Size.ByteCount);
                        }
                        break;
                    case "LuminaireInfo-3:AdditionalLuminaireInfo":
                        if (mpcProperty.Allocation != null && mpcProperty.Allocation.Size != null)
                        {
                            return Binary.GetHexValueFromParametersOfStringType(featureLuminareInfotype3.AdditionalLuminaireInfo.Value, mpcProperty.Allocation.Size.ByteCount);
                        }
                        break;
                }
            }
            return null;
        }

        /// <summary>
        /// Merges every property with a nonzero BitCount into one byte, placing each property's low
        /// bits at its MemAddress.BitField offset. On return, bytesize is 1 and values is replaced
        /// by a new one-element array. If the group is empty or has no bit fields, that byte is
        /// 0x00.
        /// </summary>
        private static void BitHandler(IEnumerable<MPCProperty> propertyGroup, ref byte bytesize, ref byte[] values)
        {
            // This accumulator is shared by all properties in the group. A later property that
            // covers the same bit positions overwrites the bits set by an earlier one.
            byte value = 0x00;
            foreach (MPCProperty property in propertyGroup)
                if (property.Allocation.Size.BitCount > 0)
                {
                    byte v = 0x00;
                    // The set value comes from the first non-null source in this order: Scale,
                    // ExpValues, EnumValues, Enum. If none is present, v stays 0 and all of the
                    // property's bits are cleared.
                    if (property.Format.Scale != null)
                        v = (byte)Binary.ConvertValueTo(property.Format.Scale.SetValue, property.Allocation.Size.ByteCount, property.Format.Scale.TypeField);
                    else if (property.Format.ExpValues != null)
                        v = Convert.ToByte(property.Format.ExpValues.SetValue);
                    else if (property.Format.EnumValues != null)
                        v = Convert.ToByte(property.Format.EnumValues.SetValue);
                    else if (property.Format.Enum != null)
                        v = Convert.ToByte(property.Format.Enum.SetValue);

                    // Copies bit i of v into bit BitField+i of the accumulator. For example, with
                    // BitField 2, BitCount 3 and v = 5 (binary 101), bits 2 and 4 are set and bit
                    // 3 is cleared, giving 0x14. Bits of v at or above BitCount are ignored.
                    for (byte i = 0; i < property.Allocation.Size.BitCount; i++)
                    {
                        byte bitnr = (byte)(property.Allocation.MemAddress.BitField + i);
                        if (Binary.CheckBit(v, i))
                            Binary.SetBit(ref value, bitnr);
                        else
                            Binary.ClearBit(ref value, bitnr);
                    }
                }

            // The byte is only written out after all properties have been merged.
            bytesize = 0x01;
            values = new byte[bytesize];
            values[0] = value;
        }

        /// <summary>
        /// Builds a hex string that starts with "0x" and appends the encoding of
        /// AdditionalLuminaireInfo for each property whose PgmName matches. All other properties
        /// are skipped.
        /// </summary>
        private static string GetHexaDecimalValueForType0Content(List<MPCProperty> typeSpecificMpcPropertiesToBeSaved, FeatureLuminaireInfoType00 featureLuminareInfotype0)
        {
            string finalHexValue = "0x";
            foreach (MPCProperty mpcProperty in typeSpecificMpcPropertiesToBeSaved)
            {
                if ("LuminaireInfo-0:AdditionalLuminaireInfo" == mpcProperty.PgmName)
                {
                    // A null feature value or a missing allocation size adds nothing to the
                    // string. If no property qualifies, the result is just "0x". Two matching
                    // properties would append the encoding twice.
                    if (featureLuminareInfotype0.AdditionalLuminaireInfo != null)
                    {
                        if (mpcProperty.Allocation != null && mpcProperty.Allocation.Size != null)
                        {
                            finalHexValue += Binary.GetHexValueFromParametersOfStringType(featureLuminareInfotype0.AdditionalLuminaireInfo.Value, mpcProperty.Allocation.Size.ByteCount);
                        }
                    }
                }
            }
            return finalHexValue;
        }
    }

}
