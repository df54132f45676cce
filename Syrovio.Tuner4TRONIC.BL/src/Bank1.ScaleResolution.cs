/*
 * Converts between bank 1 luminaire-information records of types 0, 2 and 3 and MPC property
 * descriptions. In one direction, the ScaleResolve methods walk a list of MPC properties, match
 * each one by its PgmName and fill the matching feature property through MPCPropertyMapper;
 * hex-byte text fields are then completed by ConvertHexBytesToStringValue. In the other direction,
 * GetTheHexaDecimalValueForType2OrType3 groups properties by the byte they occupy and builds one
 * "0x"-prefixed hex string, packing shared bytes with BitHandler and encoding lone bytes through
 * type-specific helpers. GetHexValue turns a scaled integer property back into raw hex digits, and
 * GetTheVendorSpecificContent sends raw bytes to a parser chosen by content type.
 */
using Syrovio.Tuner4TRONIC.DataModel;
using System;
using System.Collections.Generic;
using System.Linq;
using Syrovio.Tuner4TRONIC.Common;
using Syrovio.Tuner4TRONIC.Common.Helper;

namespace Syrovio.Tuner4TRONIC.BL
{
    public static partial class Bank1
    {
        #region Private Methods


        /// <summary>
        /// Gets the hexa decimal value for type2 or type3.
        /// </summary>
        /// <param name="typeSpecificMpcPropertiesToBeSaved">
        /// Collection of MPC Properties
        /// </param>
        /// <param name="featureLuminareInfoTypeBase">featureLuminareInfoTypeBase
        /// </param>
        /// <returns>
        /// Hexadecimal value of the property
        /// </returns>
        private static string GetTheHexaDecimalValueForType2OrType3(List<MPCProperty> typeSpecificMpcPropertiesToBeSaved, FeatureLuminareInfoTypeBase featureLuminareInfoTypeBase)
        {
            // Stays null unless the input is a type 02 or type 03 record. When it is null, groups
            // with several properties are packed from whatever SetValue strings they already hold,
            // and single-property groups add no digits.
            FeatureLuminareInfoTypeBase propertySourceObj = null;
            // Every group appends its hex digits after this prefix, in the order the groups are
            // enumerated.
            string resultBinaryValue = "0x";
            if (featureLuminareInfoTypeBase is FeatureLuminaireInfoType02)
            {
                propertySourceObj = featureLuminareInfoTypeBase as FeatureLuminaireInfoType02;
            }
            else if (featureLuminareInfoTypeBase is FeatureLuminaireInfoType03)
            {
                propertySourceObj = featureLuminareInfoTypeBase as FeatureLuminaireInfoType03;
            }

            ////We are grouping the properties based ByteField of MPCProperty.Allocation.MemAddress properties
            ////For Eg....Order Code properties with same ByteField - ByteField =8 (we aer getting from MPC file) would be grouped into one item in the collection
            var lstOfGroupedTypeSpecificMpcProp = typeSpecificMpcPropertiesToBeSaved.GroupBy(p => p.Allocation.MemAddress.ByteField);
            // GroupBy yields groups in the order each ByteField first appears in the input list,
            // so the byte order of the output follows the list order rather than the numeric
            // ByteField order.
            foreach (var groupOfMpcPropertiesWithSameByteField in lstOfGroupedTypeSpecificMpcProp)
            {
                byte combinedByteValue = 0;
                byte[] binaryValue = null;

                string hexValue;
                // Several properties sharing one ByteField are bit fields inside a single byte, so
                // they must be combined before encoding.
                if (groupOfMpcPropertiesWithSameByteField.Count() > 1)
                {
                    foreach (MPCProperty mpcProperty in groupOfMpcPropertiesWithSameByteField)
                    {
                        if (propertySourceObj != null)
                        {
                            // Reflection collects every public instance property of the record
                            // whose type derives from NotificationObject; these are the feature
                            // properties that carry a PropertyPgmName and a Value.
                            System.Collections.Generic.IEnumerable<System.Reflection.PropertyInfo> propertyInfos = propertySourceObj.GetType().GetProperties(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance).Where(x => x.PropertyType.IsSubclassOf(typeof(NotificationObject)));
                            foreach (var pi in propertyInfos)
                            {
                                if ((dynamic)pi != null && (dynamic)pi.GetValue(propertySourceObj, null) != null)
                                {
                                    // A feature property belongs to this MPC property when its
                                    // PropertyPgmName equals the PgmName. Its current Value is
                                    // copied into Scale.SetValue as text, so BitHandler packs the
                                    // record's present values. MPC properties with no match keep
                                    // their previous SetValue.
                                    if ((string)((dynamic)pi.GetValue(propertySourceObj, null)).PropertyPgmName == mpcProperty.PgmName)
                                    {
                                        mpcProperty.Format.Scale.SetValue = (string)((dynamic)pi.GetValue(propertySourceObj, null)).Value.ToString();
                                    }
                                }
                            }
                        }
                    }

                    // BitHandler receives the whole group and fills binaryValue; only its first
                    // byte is used below, so each shared-byte group contributes exactly one byte.
                    BitHandler(groupOfMpcPropertiesWithSameByteField.ToList(), ref combinedByteValue, ref binaryValue);
                    // The "x2" format gives two lowercase digits with a leading zero, so a
                    // combined byte of 10 becomes "0a".
                    hexValue = binaryValue[0].ToString("x2");
                    resultBinaryValue += hexValue;
                }
                else
                {
                    // A group of one owns its byte or field alone and is encoded by the helper for
                    // the record's type instead of by bit packing.
                    MPCProperty mpcProperty = groupOfMpcPropertiesWithSameByteField.First();
                    string resultHexVal = string.Empty;
                    if (propertySourceObj is FeatureLuminaireInfoType02)
                    {
                        resultHexVal = GetHexValueForType2ByteValue(mpcProperty, (FeatureLuminaireInfoType02)propertySourceObj);
                    }
                    else if (propertySourceObj is FeatureLuminaireInfoType03)
                    {
                        resultHexVal = GetHexValueForType3ByteValue(mpcProperty, (FeatureLuminaireInfoType03)propertySourceObj);
                    }

                    // The helper's string is appended unchanged, so its length decides how many
                    // digits this group adds.
                    resultBinaryValue += resultHexVal;
                }
            }

            // For example, a packed group giving byte 10 followed by a single group whose helper
            // returns "1f" yields "0x0a1f".
            return resultBinaryValue;
        }

        /// <summary>
        /// Gets the bank value for the value
        /// </summary>
        /// <param name="propertyBase">object of property base</param>
        /// <param name="byteCount">byte count</param>
        /// <param name="bitCount">bit count</param>
        /// <returns>bank value</returns>
        private static string GetHexValue(PropertyBase<int> propertyBase, byte byteCount, byte bitCount)
        {
            // A null property returns the empty string, so it adds nothing when concatenated.
            string resultHexVal = string.Empty;
            if (propertyBase != null)
            {
                Int64 tmpInt64;
                // The Off value is a marker and is encoded raw, without multiplier or offset.
                if (propertyBase.Value == propertyBase.Off)
                {
                    tmpInt64 = Convert.ToInt64(propertyBase.Value);
                }
                else
                {
                    // Any other value is divided by the multiplier in decimal, rounded to a whole
                    // number and reduced by the offset; for example, Value 1000 with Multiplier 10
                    // and Offset 0 gives 100.
                    tmpInt64 = Convert.ToInt64((decimal)propertyBase.Value / propertyBase.Multiplier) - propertyBase.Offset;
                }

                byte[] result;
                // The output width is the larger of the byte and bit counts, and the new array
                // starts zero-filled.
                byte[] returnValue = new byte[Math.Max(byteCount, bitCount)];
                int minBytesCount = Math.Max(byteCount, bitCount);
                // BitConverter returns the 8 bytes of the long in machine byte order, which puts
                // the low-order byte first on little-endian machines; 100 becomes 64 00 00 00 00
                // 00 00 00.
                result = BitConverter.GetBytes(tmpInt64);
                // Copies the first bytes up to the output width. The second condition lets the
                // loop run only when the width is below the 8 bytes of a long; with width 2, 100
                // gives {0x64, 0x00}.
                for (int i = 0; i < minBytesCount && minBytesCount < result.Length; i++)
                {
                    returnValue[i] = result[i];
                }

                // The "0x" prefix is removed so the caller can join several fields after a single
                // prefix of its own.
                resultHexVal = Binary.ConvertBytesToValue(returnValue, byteCount, "xsd:string").ToString().Replace("0x", string.Empty);
            }

            return resultHexVal;
        }

        /// <summary>
        /// Scales the resolve type0 content.
        /// </summary>
        /// <param name="featureLuminaireInfoType0">The feature luminaire info type0.</param>
        /// <param name="listOfVendorSpecificType0MpcProperties">The list of vendor specific type0 MPC properties.</param>
        private static void ScaleResolveType0Content(FeatureLuminaireInfoType00 featureLuminaireInfoType0, List<MPCProperty> listOfVendorSpecificType0MpcProperties)
        {
            // Any exception is logged and swallowed, so properties assigned before the failure
            // stay set and the caller is not told.
            try
            {
                // A null list leaves the record unchanged.
                if (listOfVendorSpecificType0MpcProperties != null)
                {
                    foreach (MPCProperty mpcProperty in listOfVendorSpecificType0MpcProperties)
                    {
                        string pgmName = mpcProperty.PgmName;
                        switch (pgmName)
                        {
                            // Only the additional-info text is resolved for type 0; every other
                            // PgmName is ignored.
                            case "LuminaireInfo-0:AdditionalLuminaireInfo":
                                featureLuminaireInfoType0.AdditionalLuminaireInfo = MPCPropertyMapper.GetHexBytesResolvedProperty<string>(mpcProperty, "LuminaireInfo-0");
                                // Must run after the assignment, because it fills the Off,
                                // Initial, Value, Default and Length of the object just created by
                                // the mapper.
                                ConvertHexBytesToStringValue(featureLuminaireInfoType0.AdditionalLuminaireInfo, mpcProperty);
                                break;
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                Console.WriteLine(ex.Message);
                // The message goes both to the console and to the debug log, and execution returns
                // normally.
                Tools.Logging.LogBook.Add(Tools.Logging.LogCategory.DEBUG, Tools.Logging.LogType.ERROR, ex.Message);
            }
        }

        /// <summary>
        /// Scales the resolve type2 content.
        /// </summary>
        /// <param name="featureLuminaireInfoType2">The feature luminaire info type2.</param>
        /// <param name="listOfVendorSpecificType2MpcProperties">The list of vendor specific type2 MPC properties.</param>
        private static void ScaleResolveType2Content(FeatureLuminaireInfoType02 featureLuminaireInfoType2, List<MPCProperty> listOfVendorSpecificType2MpcProperties)
        {
            try
            {
                // A null or empty list leaves the record unchanged.
                if (listOfVendorSpecificType2MpcProperties != null && listOfVendorSpecificType2MpcProperties.Count() > 0)
                {
                    foreach (MPCProperty mpcProperty in listOfVendorSpecificType2MpcProperties)
                    {
                        // Names that match no case are ignored. If a name appears twice, the later
                        // entry overwrites the property set by the earlier one.
                        switch (mpcProperty.PgmName)
                        {
                            case "LuminaireInfo-2:MaxInputPower":
                                // Numeric fields are resolved through the scale format, with the
                                // multiplier applied by the mapper.
                                featureLuminaireInfoType2.MaxInputPower = MPCPropertyMapper.GetScaleResolvedPropertyWithMultiplier<int>(mpcProperty, "LuminaireInfo-2");
                                break;
                            case "LuminaireInfo-2:InitialLuminiousFlux":
                                featureLuminaireInfoType2.InitialLuminiousFlux = MPCPropertyMapper.GetScaleResolvedPropertyWithMultiplier<int>(mpcProperty, "LuminaireInfo-2");
                                break;
                            case "LuminaireInfo-2:CorrelatedColorTemp":
                                featureLuminaireInfoType2.CorrelatedColorTemp = MPCPropertyMapper.GetScaleResolvedPropertyWithMultiplier<int>(mpcProperty, "LuminaireInfo-2");
                                break;
                            case "LuminaireInfo-2:ColorRenderingIndex":
                                featureLuminaireInfoType2.ColorRenderingIndex = MPCPropertyMapper.GetScaleResolvedPropertyWithMultiplier<int>(mpcProperty, "LuminaireInfo-2");
                                break;
                            case "LuminaireInfo-2:ExpectedLightSourceLifeTime":
                                featureLuminaireInfoType2.ExpectedLightSourceLifeTime = MPCPropertyMapper.GetScaleResolvedPropertyWithMultiplier<int>(mpcProperty, "LuminaireInfo-2");
                                break;
                            case "LuminaireInfo-2:ExpectedBallastLifeTime":
                                featureLuminaireInfoType2.ExpectedBallastLifeTime = MPCPropertyMapper.GetScaleResolvedPropertyWithMultiplier<int>(mpcProperty, "LuminaireInfo-2");
                                break;
                            case "LuminaireInfo-2:MaxLightSourceSwitchingDimming":
                                featureLuminaireInfoType2.MaxLightSourceSwitchingDimming = MPCPropertyMapper.GetScaleResolvedPropertyWithMultiplier<int>(mpcProperty, "LuminaireInfo-2");
                                break;
                            case "LuminaireInfo-2:InputPowerError":
                                featureLuminaireInfoType2.InputPowerError = MPCPropertyMapper.GetScaleResolvedPropertyWithMultiplier<int>(mpcProperty, "LuminaireInfo-2");
                                break;
                            case "LuminaireInfo-2:MinInputACVoltage":
                                featureLuminaireInfoType2.MinInputACVoltage = MPCPropertyMapper.GetScaleResolvedPropertyWithMultiplier<int>(mpcProperty, "LuminaireInfo-2");
                                break;
                            case "LuminaireInfo-2:MaxInputACVoltage":
                                featureLuminaireInfoType2.MaxInputACVoltage = MPCPropertyMapper.GetScaleResolvedPropertyWithMultiplier<int>(mpcProperty, "LuminaireInfo-2");
                                break;
                            case "LuminaireInfo-2:AdditionalLuminaireInfo":
                                // The additional-info text goes through the hex-bytes format, and
                                // the following call completes it from the same MPC entry.
                                featureLuminaireInfoType2.AdditionalLuminaireInfo = MPCPropertyMapper.GetHexBytesResolvedProperty<string>(mpcProperty, "LuminaireInfo-2");
                                ConvertHexBytesToStringValue(featureLuminaireInfoType2.AdditionalLuminaireInfo, mpcProperty);
                                break;
                            case "LuminaireInfo-2:MaxAllowedDriverTemp":
                                featureLuminaireInfoType2.MaxAllowedDriverTemp = MPCPropertyMapper.GetScaleResolvedPropertyWithMultiplier<int>(mpcProperty, "LuminaireInfo-2");
                                break;
                            case "LuminaireInfo-2:Optional":
                                featureLuminaireInfoType2.Optional = MPCPropertyMapper.GetScaleResolvedPropertyWithMultiplier<int>(mpcProperty, "LuminaireInfo-2");
                                break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Unlike the type 0 method, this one logs only and writes nothing to the console.
                Tools.Logging.LogBook.Add(Tools.Logging.LogCategory.DEBUG, Tools.Logging.LogType.ERROR, ex.Message);
            }
        }

        /// <summary>
        /// Scales the resolve type3 content.
        /// </summary>
        /// <param name="featureLuminaireInfoType3">The feature luminaire info type3.</param>
        /// <param name="listOfVendorSpecificType3MpcProperties">The list of vendor specific type3 MPC properties.</param>
        private static void ScaleResolveType3Content(FeatureLuminaireInfoType03 featureLuminaireInfoType3, List<MPCProperty> listOfVendorSpecificType3MpcProperties)
        {
            try
            {
                // A null or empty list leaves the record unchanged; an unmatched PgmName is
                // skipped.
                if (listOfVendorSpecificType3MpcProperties != null && listOfVendorSpecificType3MpcProperties.Count() > 0)
                {
                    foreach (MPCProperty mpcProperty in listOfVendorSpecificType3MpcProperties)
                    {
                        switch (mpcProperty.PgmName)
                        {
                            case "LuminaireInfo-3:LuminaireYearOfManufacture":
                                featureLuminaireInfoType3.LuminaireYearOfManufacture = MPCPropertyMapper.GetScaleResolvedPropertyWithMultiplier<int>(mpcProperty, "LuminaireInfo-3");
                                break;
                            case "LuminaireInfo-3:LuminaireWeekOfManufacture":
                                featureLuminaireInfoType3.LuminaireWeekOfManufacture = MPCPropertyMapper.GetScaleResolvedPropertyWithMultiplier<int>(mpcProperty, "LuminaireInfo-3");
                                break;
                            case "LuminaireInfo-3:NominalInputPower":
                                featureLuminaireInfoType3.NominalInputPower = MPCPropertyMapper.GetScaleResolvedPropertyWithMultiplier<int>(mpcProperty, "LuminaireInfo-3");
                                break;
                            case "LuminaireInfo-3:PowerAtMinimumDimLevel":
                                featureLuminaireInfoType3.PowerAtMinimumDimLevel = MPCPropertyMapper.GetScaleResolvedPropertyWithMultiplier<int>(mpcProperty, "LuminaireInfo-3");
                                break;
                            // The MPC names spell "ACMains" while the record properties use
                            // "AcMains", so the switch is the only place where these two names are
                            // linked.
                            case "LuminaireInfo-3:NominalMinimumACMainsVoltage":
                                featureLuminaireInfoType3.NominalMinimumAcMainsVoltage = MPCPropertyMapper.GetScaleResolvedPropertyWithMultiplier<int>(mpcProperty, "LuminaireInfo-3");
                                break;
                            case "LuminaireInfo-3:NominalMaximumACMainsVoltage":
                                featureLuminaireInfoType3.NominalMaximumAcMainsVoltage = MPCPropertyMapper.GetScaleResolvedPropertyWithMultiplier<int>(mpcProperty, "LuminaireInfo-3");
                                break;
                            case "LuminaireInfo-3:NominalLightOutput":
                                featureLuminaireInfoType3.NominalLightOutput = MPCPropertyMapper.GetScaleResolvedPropertyWithMultiplier<int>(mpcProperty, "LuminaireInfo-3");
                                break;
                            case "LuminaireInfo-3:ColorRenderingIndex":
                                featureLuminaireInfoType3.ColorRenderingIndex = MPCPropertyMapper.GetScaleResolvedPropertyWithMultiplier<int>(mpcProperty, "LuminaireInfo-3");
                                break;
                            // The MPC name "CorrelatedColorTemperature" fills the record property
                            // CorrelatedColorTemp.
                            case "LuminaireInfo-3:CorrelatedColorTemperature":
                                featureLuminaireInfoType3.CorrelatedColorTemp = MPCPropertyMapper.GetScaleResolvedPropertyWithMultiplier<int>(mpcProperty, "LuminaireInfo-3");
                                break;
                            case "LuminaireInfo-3:LightDistributionType":
                                featureLuminaireInfoType3.LightDistributionType = MPCPropertyMapper.GetScaleResolvedPropertyWithMultiplier<int>(mpcProperty, "LuminaireInfo-3");
                                break;
                            case "LuminaireInfo-3:LuminaireColor":
                                // Luminaire colour is text like the additional info, so it uses
                                // the hex-bytes mapper and is completed by
                                // ConvertHexBytesToStringValue.
                                featureLuminaireInfoType3.LuminaireColor = MPCPropertyMapper.GetHexBytesResolvedProperty<string>(mpcProperty, "LuminaireInfo-3");
                                ConvertHexBytesToStringValue(featureLuminaireInfoType3.LuminaireColor, mpcProperty);
                                break;
                            case "LuminaireInfo-3:AdditionalLuminaireInfo":
                                featureLuminaireInfoType3.AdditionalLuminaireInfo = MPCPropertyMapper.GetHexBytesResolvedProperty<string>(mpcProperty, "LuminaireInfo-3");
                                ConvertHexBytesToStringValue(featureLuminaireInfoType3.AdditionalLuminaireInfo, mpcProperty);
                                break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Tools.Logging.LogBook.Add(Tools.Logging.LogCategory.DEBUG, Tools.Logging.LogType.ERROR, ex.Message);
            }
        }

        /// <summary>
        /// Converts the hex bytes to string value.
        /// </summary>
        /// <param name="hexByteProperty">The hex byte property.</param>
        /// <param name="vendorMpcProperty">The vendor MPC property.</param>
        private static void ConvertHexBytesToStringValue(PropertyBase<string> hexByteProperty, MPCProperty vendorMpcProperty)
        {
            // Each HexBytes field is applied only when it is not blank, so blank fields leave the
            // property's current value and support flag untouched. Off, Initial and Length also
            // switch on their support flags.
            if (!string.IsNullOrWhiteSpace(vendorMpcProperty.Format.HexBytes.Off))
            {
                hexByteProperty.IsOffSupported = true;
                hexByteProperty.Off = GetStringValue(vendorMpcProperty.Format.HexBytes.Off);
            }

            if (!string.IsNullOrWhiteSpace(vendorMpcProperty.Format.HexBytes.Initial))
            {
                hexByteProperty.IsInitialValueSupported = true;
                hexByteProperty.Initial = GetStringValue(vendorMpcProperty.Format.HexBytes.Initial);
            }

            if (!string.IsNullOrWhiteSpace(vendorMpcProperty.Format.HexBytes.SetValue))
            {
                // Value is set without any support flag, unlike Off, Initial and Length.
                hexByteProperty.Value = GetStringValue(vendorMpcProperty.Format.HexBytes.SetValue);
            }

            if (!string.IsNullOrWhiteSpace(vendorMpcProperty.Format.HexBytes.Default))
            {
                hexByteProperty.DefaultValue = GetStringValue(vendorMpcProperty.Format.HexBytes.Default);
            }

            if (!string.IsNullOrWhiteSpace(vendorMpcProperty.Format.HexBytes.Length))
            {
                hexByteProperty.IsLengthSupported = true;
                // A Length that is not numeric makes Convert.ToInt32 throw. The exception is not
                // caught here and reaches the catch block of the ScaleResolve method that called
                // this one.
                hexByteProperty.Length = Convert.ToInt32(vendorMpcProperty.Format.HexBytes.Length);
            }
        }

        /// <summary>
        /// Gets the vendor specific content.
        /// </summary>
        /// <param name="vendorContentInBytes">The vendor content in bytes.</param>
        /// <param name="contentType">Type of the content.</param>
        /// <returns>
        /// vendor specific content
        /// </returns>
        private static Dictionary<string, object> GetTheVendorSpecificContent(byte[] vendorContentInBytes, string contentType)
        {
            try
            {
                Dictionary<string, object> vendorSpecificContent = new Dictionary<string, object>();

                // The comparison ignores case. A null contentType matches none of the three names,
                // because string.Compare treats null as lower than any string.
                if (string.Compare(contentType, "LuminaireInfo-0", true) == 0 || string.Compare(contentType, "LuminaireInfo-2", true) == 0 || string.Compare(contentType, "LuminaireInfo-3", true) == 0)
                {
                    vendorSpecificContent = ParseContentBasedOnTypeFormat(vendorContentInBytes, contentType);
                }

                // Content types other than the three luminaire-info types return an empty
                // dictionary.
                return vendorSpecificContent;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                Tools.Logging.LogBook.Add(Tools.Logging.LogCategory.DEBUG, Tools.Logging.LogType.ERROR, ex.Message);
            }

            // Null is returned only after an exception, so callers can tell a failed parse from an
            // unsupported type, which gives an empty dictionary.
            return null;
        }
        #endregion

    }
}
