using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Resources;
using System.Text;
using System.Windows;
using Syrovio.Tools;

namespace Syrovio.Tuner4TRONIC.Common
{
    /// <summary>   Binary - object which provides methods to binary data operation  </summary>
    public class Binary
    {
        #region StaticMethods

        #region Public

        /// <summary>
        /// Check status of requested bit
        /// </summary>
        /// <param name="data">Data value</param>
        /// <param name="bit">Bit number</param>
        /// <returns>true if is set, false otherwise</returns>
        public static bool CheckBit(uint data, byte bit)
        {
            // Returns false for an unset bit and for any bit index of 32 or more. Without the
            // guard, 1 << 32 would test bit 0, because C# keeps only the low five bits of a shift
            // count.
            bool isSet = false;

            // For bit 31 the int mask is negative. Mixing it with a uint widens both to long, and
            // the sign-extended mask still selects only bit 31 of data.
            if (bit < 32 && ((data & (1 << bit)) != 0))
            {
                isSet = true;
            }

            return isSet;
        }   // end "bool CheckBit(uint data, byte bit)"

        /// <summary>
        /// Clear requested bit
        /// </summary>
        /// <param name="data">Data value</param>
        /// <param name="bit">Bit number</param>
        public static void ClearBit(ref byte data, byte bit)
        {
            // Bits 0–7 clear a bit in the byte. For bits 8–31 the low byte of the mask is all
            // ones, so data comes back unchanged. Bit 32 and up are ignored.
            if (bit < 32)
            {
                data = (byte)(data & ~(1 << bit));
            }
        }   // end "void ClearBit(ref byte data, byte bit)"

        /// <summary>
        /// Clear requested bit
        /// </summary>
        /// <param name="data">Data value</param>
        /// <param name="bit">Bit number</param>
        public static void ClearBit(ref uint data, byte bit)
        {
            if (bit < 32)
            {
                // The shift is done on a uint so the result of & stays uint and can be assigned
                // back. Example: data 0xFFFFFFFF with bit 31 gives 0x7FFFFFFF.
                data = data & ~((uint)1 << bit);
            }
        }   // end "void ClearBit(ref uint data, byte bit)"

        /// <summary>
        /// Convert bits value to byte value
        /// </summary>
        /// <param name="data">Data array</param>
        /// <param name="startBit">Start bit</param>
        /// <param name="totalBits">Number of bits</param>
        /// <returns>Byte value of converted bits</returns>
        [SuppressMessage(
            "StyleCop.CSharp.DocumentationRules",
            "SA1630:DocumentationTextMustContainWhitespace",
            Justification = "Reviewed.")]
        public static int ConvertBitsToByte(byte data, int startBit, int totalBits)
        {
            // Extracts totalBits bits starting at startBit (bit 0 is the least significant) and
            // returns them moved down to bit 0. Example: data 0xB4 (1011 0100), startBit 2,
            // totalBits 3 reads bits 2, 3, 4 = 1, 0, 1 and returns 5. totalBits 0 returns 0.
            int retval = 0;
            // A one-byte BitArray has indexes 0–7, with index 0 the least significant bit. If
            // startBit + totalBits is above 8, the indexer throws ArgumentOutOfRangeException; a
            // negative startBit with a positive totalBits throws the same.
            BitArray currentBits = new BitArray(new byte[] { data });

            int counter = 0;
            for (int currentBit = startBit; currentBit < startBit + totalBits; currentBit++)
            {
                if (currentBits[currentBit])
                {
                    // counter moves the extracted bits down so the first bit read lands in bit 0
                    // of the result.
                    retval |= 1 << counter;
                }

                counter++;
            }

            return retval;
        }   // end "... ConvertBitsToByte(byte data, int startBit, int totalBits)"

        /// <summary>  Converts byte array values to the specified type.</summary>
        /// <param name="values">       The values.                                             </param>
        /// <param name="dataLength">   Length of the data.                                     </param>
        /// <param name="xmlDatatype">  Type of the XML datatype that need the output to be in. </param>
        /// <returns>  An object.  </returns>
        public static object ConvertBytesToValue(byte[] values, byte dataLength, string xmlDatatype)
        {
            // Bytes are read as little-endian. Each byte is put in front of the string, so the
            // last array element becomes the most significant. Example: { 0x34, 0x12 } gives
            // "1234".
            string hexValues = string.Empty;
            // An empty array gives an empty hex string. The string data types then return "0x",
            // and the numeric types throw while parsing it.
            for (int index = 0; index < values.Length; index++)
            {
                // "x2" keeps the leading zero, so 0x05 adds "05" and every byte fills exactly two
                // lowercase digits.
                hexValues = string.Format("{0:x2}", values[index]) + hexValues;
            }

            // convert hex values to the required data type and return it.
            return Binary.ConvertHexToValue(hexValues, dataLength, xmlDatatype);
        }
        /// <summary>
        /// Same as ConvertBytesToValue but big-endian: bytes keep their array order, so the first
        /// element is the most significant. Example: { 0x12, 0x34 } gives "1234".
        /// </summary>
        public static object ConvertBytesToValueInAscendingOrder(byte[] values, byte dataLength, string xmlDatatype)
        {
            string hexValues = string.Empty;
            for (int index = 0; index < values.Length; index++)
            {
                hexValues = hexValues + string.Format("{0:x2}", values[index]);
            }

            // convert hex values to the required data type and return it.
            return Binary.ConvertHexToValue(hexValues, dataLength, xmlDatatype);
        }
        /// <summary>   Converts value to required type. </summary>
        /// <param name="value">        Value which need to be converted.                           </param>
        /// <param name="dataLength">   Length of the value.                                        </param>
        /// <param name="xmlDatatype">  Type that need the value to be converted to.                </param>
        /// <returns>   Returns the value in required converted type.   </returns>
        public static object ConvertValueTo(string value, byte dataLength, string xmlDatatype)
        {
            // A "0x" anywhere in the text selects the hex path, and every occurrence is removed
            // before parsing. All other text is read as a decimal number through Convert. Convert
            // throws FormatException or OverflowException when the text does not fit the chosen
            // type.
            if (!string.IsNullOrEmpty(value) && value.Contains("0x"))
            {
                value = value.Replace("0x", string.Empty);

                // convert hex values to the required data type and return it.
                return Binary.ConvertHexToValue(value, dataLength, xmlDatatype);
            }
            else
            {
                // Non-negative byte types pick a wider result type as dataLength grows: 1 gives
                // byte, 0 or 2 gives ushort, 3–4 gives uint, 5–8 gives ulong. dataLength 0 takes
                // the ushort branch because only the == 1 test excludes it.
                if (string.Compare(xmlDatatype, "xsd:unsignedByte", true) == 0 ||
                    string.Compare(xmlDatatype, "xsd:Byte", true) == 0)
                {
                    if (!(Binary.IsNegative(value)))
                    {
                        if (dataLength == 1)
                        {
                            // parse to byte and return
                            return Convert.ToByte(value);
                        }
                        else if (dataLength <= 2)
                        {
                            // parse to ushort and return
                            return Convert.ToUInt16(value);
                        }
                        else if (dataLength > 2 && dataLength <= 4)
                        {
                            // parse to  uint and return
                            return Convert.ToUInt32(value);
                        }
                        else if (dataLength > 4 && dataLength <= 8)
                        {
                            // parse to ulong and return
                            return Convert.ToUInt64(value);
                        }
                        else
                        {
                            // Lengths above 8 return null here and never reach the general
                            // branches below.
                            return null;
                        }
                    }
                }
                // Only text containing '-' reaches this block, since every other byte-type value
                // has already returned. Negatives take the signed type one size up from dataLength
                // so the sign fits: 1 gives short, 0 or 2 gives int, 3–4 gives long. Longer
                // lengths return null.
                if (string.Compare(xmlDatatype, "xsd:unsignedByte", true) == 0 ||
                   string.Compare(xmlDatatype, "xsd:Byte", true) == 0)
                {
                    // check if the number is negative
                    if (Binary.IsNegative(value))
                    {
                        if (dataLength == 1)
                        {
                            // parse to byte and return
                            return Convert.ToInt16(value);
                        }
                        else if (dataLength <= 2)
                        {
                            // parse to ushort and return
                            return Convert.ToInt32(value);
                        }
                        else if (dataLength > 2 && dataLength <= 4)
                        {
                            // parse to long and return
                            return Convert.ToInt64(value);
                        }
                        else
                        {
                            return null;
                        }
                    }
                }
                // For "xsd:float" the decimal text is parsed as an integer: up to 2 bytes gives
                // short, 3–4 gives int. Text such as "1.5" throws FormatException. Longer lengths
                // fall through to null at the end.
                if (string.Compare(xmlDatatype, "xsd:float", true) == 0)
                {
                    if (dataLength <= 2)
                    {
                        return Convert.ToInt16(value);
                    }
                    else if (dataLength > 2 && dataLength <= 4)
                    {
                        return Convert.ToInt32(value);
                    }
                }
                else if (string.Compare(xmlDatatype, "xsd:floatSingle", true) == 0)
                {
                    // Convert.ToSingle reads the text with the current culture's decimal
                    // separator.
                    return Convert.ToSingle(value);
                }
                else if (string.Compare(xmlDatatype, "xsd:unsignedShort", StringComparison.OrdinalIgnoreCase) == 0 && !(Binary.IsNegative(value)))
                {
                    // Unsigned short and unsigned long choose their type by sign. Non-negative
                    // text parses to the unsigned type and negative text to the signed type of the
                    // same size, e.g. "-1" as unsignedShort gives short -1.
                    return Convert.ToUInt16(value);
                }
                else if (string.Compare(xmlDatatype, "xsd:unsignedShort", true) == 0 && (Binary.IsNegative(value)))
                {
                    return Convert.ToInt16(value);
                }
                else if (string.Compare(xmlDatatype, "xsd:unsignedInt", true) == 0)
                {
                    // "xsd:unsignedInt" always parses to a signed int. Text above 2147483647
                    // throws OverflowException, and negative text is accepted.
                    return Convert.ToInt32(value);
                }
                else if (string.Compare(xmlDatatype, "xsd:unsignedLong", StringComparison.OrdinalIgnoreCase) == 0 && !(Binary.IsNegative(value)))
                {
                    return Convert.ToUInt64(value);
                }
                else if (string.Compare(xmlDatatype, "xsd:unsignedLong", true) == 0 && (Binary.IsNegative(value)))
                {
                    return Convert.ToInt64(value);
                }
                else if (string.Compare(xmlDatatype, "xsd:unsignedByte", true) == 0 && !(Binary.IsNegative(value)))
                {
                    return Convert.ToByte(value);
                }
                else if (string.Compare(xmlDatatype, "xsd:short", true) == 0)
                {
                    if (dataLength == 1)
                    {
                        // A one-byte "xsd:short" parses to sbyte (-128 to 127); any other length
                        // parses to short.
                        return Convert.ToSByte(value);
                    }
                    else
                    {
                        return Convert.ToInt16(value);
                    }
                }
                else if (string.Compare(xmlDatatype, "xsd:long", true) == 0)
                {
                    return Convert.ToInt64(value);
                }
                else if (string.Compare(xmlDatatype, "xsd:int", true) == 0 && (Binary.IsNegative(value)))
                {
                    return Convert.ToInt32(value);
                }
                else if (string.Compare(xmlDatatype, "xsd:boolean", true) == 0)
                {
                    // "xsd:boolean" is parsed as a byte, so only numeric text such as "0" or "1"
                    // is accepted; "true" throws FormatException.
                    return Convert.ToByte(value);
                }
                else if (string.Compare(xmlDatatype, "xsd:string", true) == 0 ||
                         string.Compare(xmlDatatype, "xsd:MSKPassword", true) == 0)
                {
                    // The chars are copied in memory order, UTF-16 little-endian on Windows, two
                    // bytes per char, with no terminator and no padding to dataLength. Example:
                    // "AB" gives { 0x41, 0x00, 0x42, 0x00 }. Null text throws
                    // NullReferenceException here.
                    var bytes = new Byte[value.Length * 2];
                    System.Buffer.BlockCopy(value.ToCharArray(), 0, bytes, 0, bytes.Length);
                    return bytes;
                }
                else
                {
                    // Any other data type picks an unsigned type by dataLength alone. dataLength 0
                    // or above 8 matches no branch and returns null.
                    if (dataLength == 1)
                    {
                        // parse to byte and return
                        return Convert.ToByte(value);
                    }
                    else if (dataLength > 1 && dataLength <= 2)
                    {
                        // parse to ushort and return
                        return Convert.ToUInt16(value);
                    }
                    else if (dataLength > 2 && dataLength <= 4)
                    {
                        // parse to  uint and return
                        return Convert.ToUInt32(value);
                    }
                    else if (dataLength > 4 && dataLength <= 8)
                    {
                        // parse to ulong and return
                        return Convert.ToUInt64(value);
                    }
                }
            }



            // return null, if failed to convert to the given datatype
            return null;
        }   // end "object ConvertValueTo(string value, byte dataLength, string xmlDatatype)"

        /// <summary>
        /// BitConverter.GetBytes for a value whose type is known only at run time. A byte or sbyte is
        /// widened to short, the overload .NET Framework bound it to; newer frameworks also offer
        /// GetBytes(Half), which makes the call ambiguous for them.
        /// </summary>
        public static byte[] GetBytes(dynamic value)
        {
            return value is byte || value is sbyte ? BitConverter.GetBytes((short)value) : BitConverter.GetBytes(value);
        }

        /// <summary>   Query if 'value' is negative. </summary>
        /// <param name="value">    The value. </param>
        /// <returns>   true if negative; otherwise false.   </returns>
        public static bool IsNegative(string value)
        {
            // check if the value is negative
            if ((!String.IsNullOrEmpty(value)) && value.Contains("-"))
            {
                // Any '-' anywhere counts, so "1-2" is treated as negative. Null and empty text
                // are not negative.
                return true;
            }

            return false;
        }   // end "bool IsNegative(string value)"


        /// <summary>"Reverse Byte Method - Reverses the Bit order"
        /// </summary>
        /// <param name="bytevalue">Bit value for which bit need to be reveresd</param>
        /// <returns>Received Case if no changes; other wise Reverse Bit value</returns>
        public static byte ReverseByte(byte bytevalue)
        {
            // Mirrors the bit order: bit 0 moves to bit 7, bit 1 to bit 6, and so on. Example:
            // 0x0D (0000 1101) gives 0xB0 (1011 0000), and 0x01 gives 0x80.
            byte reverseValue = 0x0;
            for (byte index = 0; index < 8; index++)
            {
                if ((bytevalue & (1 << index)) != 0)
                {
                    reverseValue = (byte)(reverseValue | (1 << (7 - index)));
                }
            }

            return reverseValue;
        }
        /// <summary>
        /// Set requested bit
        /// </summary>
        /// <param name="data">Data value</param>
        /// <param name="bit">Bit number</param>
        public static void SetBit(ref byte data, byte bit)
        {
            // Bits 0–7 set a bit in the byte. For bits 8–31 the shifted bit falls outside the byte
            // and the cast drops it, so data is unchanged. Bit 32 and up are ignored.
            if (bit < 32)
            {
                data = (byte)(data | (1 << bit));
            }
        }   // end "void SetBit(ref byte data, byte bit)"

        /// <summary>   Convert hex string to bytes array. </summary>
        /// <param name="value">        Value in hex.                                   </param>
        /// <param name="dataLength">   Length of the byte needed for the given value.  </param>
        /// <returns>  Returns the byte array of given value.   </returns>
        public static byte[] ConvertHexStringToBytes(string value, byte dataLength)
        {
            // remove "0x" from the hex value. (this is required for the code to execute properly.)
            if (!string.IsNullOrEmpty(value) && value.Contains("0x"))
            {
                // The parse below reads bare hex digit pairs and does not accept a "0x" prefix.
                value = value.Replace("0x", string.Empty);
            }

            // If the value passed is 0.
            if (value == "0")
            {
                // One digit makes zero pairs, so a lone "0" would otherwise give an empty array;
                // this keeps a single zero byte.
                return new byte[] { 0 };
            }

            // arguments valid, continue with conversion.
            if (value.Length % 2 != 0)
            {
                value = "0" + value;
            }

            byte[] returnValue = new byte[value.Length / 2];

            // Pairs are read left to right, so the first pair becomes element 0: "1234" gives {
            // 0x12, 0x34 }. An odd digit count gets a leading zero: "abc" gives { 0x0a, 0xbc
            // }. Null text throws NullReferenceException at value.Length.
            for (int index = 0; index < returnValue.Length; index++)
            {
                string byteValue = value.Substring(index * 2, 2);
                // The invariant-culture parse throws FormatException on any pair that is not hex.
                returnValue[index] = byte.Parse(byteValue, NumberStyles.HexNumber, CultureInfo.InvariantCulture);
            }

            return returnValue;
        }   // end "byte[] ConvertHexStringToBytes(string value, byte dataLength)"

        /// <summary>  Gets a hexadecimal value from the parameter values of string type. </summary>
        /// <param name="valueToBeConverted">   The value to be converted which is of string datatype. </param>
        /// <param name="byteCount">            Number of bytes used. </param>
        /// <returns>  The hexadecimal value from parameters of string type.    </returns>
        public static string GetHexValueFromParametersOfStringType(string valueToBeConverted, byte byteCount)
        {
            // encode the string value and put it in a byte array.
            byte[] encodedString = Encoding.UTF8.GetBytes(valueToBeConverted);
            // Each UTF-8 byte is written with "X" in uppercase, and each missing byte is padded
            // with lowercase "ff". Example: "AB" with byteCount 4 gives "4142ffff". Text that
            // already has byteCount or more characters gets no padding and is not cut.
            string hexString = string.Empty;

            foreach (byte eachByte in encodedString)
            {
                // convert each byte value to hex format.
                hexString += eachByte.ToString("X");
            }

            // append the fifth byte (and further) with FF so that the remaining bytes will be filled with FF value.
            for (int index = valueToBeConverted.Length; index < byteCount; index++)
            {
                hexString += "ff";
            }

            // return the hex value.
            return hexString;
        }   // end "string GetHexValueFromParametersOfStringType(string valueToBeConverted)"

        /// <summary>  Gets a parameter value based on the byte count. </summary>
        /// <param name="valueToBeConverted">   The value to be converted. </param>
        /// <param name="byteCount">            Number of bytes. </param>
        /// <returns>  Returns the parameter value based on the byte count.   </returns>
        public static string GetParameterValueBasedOnTheByteCount(string valueToBeConverted, byte byteCount)
        {
            // Pads on the right with 'f' until the text holds byteCount * 2 hex digits, so unused
            // bytes read 0xFF. Example: "12" with byteCount 2 gives "12ff". Longer text is
            // returned as is, and null throws.
            string returnValue = valueToBeConverted;

            for (int i = valueToBeConverted.Length; i < byteCount * 2; i++)
            {
                returnValue = returnValue + "f";
            }
            return returnValue;
        }

        /// <summary>  Gets a hexadecimal value based on the byte count from an integer value. </summary>
        /// <param name="setValueToBeConverted">    The integer value to be converted. </param>
        /// <param name="byteCount">                Number of bytes. </param>
        /// <param name="dataType">                 Type of the data. </param>
        /// <returns>  Returns a hexadecimal value based on the byte count from an integer value.   </returns>
        public static string GetHexValue(int setValueToBeConverted, byte byteCount, string dataType)
        {
            // Returns the low byteCount bytes of the int as lowercase hex, most significant first.
            // Example: 300 (0x12C) with byteCount 2 gives "012c"; -1 with byteCount 2 gives
            // "ffff".
            byte[] actualByteValue;
            // An int has only four bytes, so any byte past the fourth stays zero. Example:
            // byteCount 6 for 300 gives "00000000012c". byteCount 0 gives an empty string.
            byte[] byteValueforByteCount = new byte[byteCount];

            // convert the value into bytes.
            actualByteValue = BitConverter.GetBytes(setValueToBeConverted);

            // BitConverter.GetBytes uses the machine byte order, little-endian on Windows, so
            // index 0 is the least significant byte. ConvertBytesToValue then puts it last.
            for (int i = 0; i < byteCount && i < actualByteValue.Length; i++)
            {
                byteValueforByteCount[i] = actualByteValue[i];
            }

            string hexValue = string.Empty;

            // get the hex value of the given value on the given byte count, also removes the "0x" at the start of the hex by "replace" method.
            hexValue = ConvertBytesToValue(byteValueforByteCount, byteCount, "xsd:string").ToString().Replace("0x", string.Empty);

            // return hex value.
            return hexValue;
        }   // end "string GetHexValue(int setValueToBeConverted, byte byteCount, string dataType)"

        /// <summary>   Convert hex value to the required datatype.    </summary>
        /// <param name="valueInHex">   The hex value which need to be converted.    </param>
        /// <param name="dataLength">   Length of the value (required for few datatypes).    </param>
        /// <param name="xmlDatatype">  Datatype of return value.    </param>
        /// <returns>   Returns the coverted value in hex  </returns>
        private static object ConvertHexToValue(string valueInHex, byte dataLength, string xmlDatatype)
        {
            // Hex text must be bare digits, because NumberStyles.HexNumber rejects "0x" and signs.
            // Signed types read the digits as two's complement, so "ffff" as a short gives -1.
            if (string.Compare(xmlDatatype, "xsd:unsignedByte", true) == 0 ||
                string.Compare(xmlDatatype, "xsd:Byte", true) == 0)
            {
                // Byte types pick the result type by dataLength: 0 or 2 gives ushort, and 3 or 4
                // gives uint. Digits that do not fit throw OverflowException, e.g. "100" with
                // dataLength 1.
                if (dataLength == 1)
                {
                    // parse to byte and return
                    return byte.Parse(valueInHex, NumberStyles.HexNumber);
                }
                else if (dataLength <= 2)
                {
                    // parse to ushort and return
                    return ushort.Parse(valueInHex, NumberStyles.HexNumber);
                }
                else if (dataLength > 2 && dataLength <= 3)
                {
                    // parse to  uint and return
                    return uint.Parse(valueInHex, NumberStyles.HexNumber);
                }
                else if (dataLength > 3 && dataLength <= 4)
                {
                    // parse to  uint and return
                    return uint.Parse(valueInHex, NumberStyles.HexNumber);
                }
                else if (dataLength > 4 && dataLength <= 8)
                {
                    // parse to ulong and return
                    return ulong.Parse(valueInHex, NumberStyles.HexNumber);
                }
            }
            else if (string.Compare(xmlDatatype, "xsd:float", true) == 0)
            {
                // For "xsd:float" the hex digits are parsed as an integer: up to 2 bytes gives
                // short, anything longer gives int.
                if (dataLength <= 2)
                {
                    return Int16.Parse(valueInHex, NumberStyles.HexNumber);
                }
                else
                {
                    return Int32.Parse(valueInHex, NumberStyles.HexNumber);
                }

            }
            else if (string.Compare(xmlDatatype, "xsd:floatSingle", true) == 0)
            {
                // The hex text is big-endian, while BitConverter reads little-endian on Windows,
                // so digit pairs are copied starting from the right. Example: "3f800000" gives {
                // 0x00, 0x00, 0x80, 0x3f }, which is 1.0f. Fewer than 8 digits throws, because
                // ToSingle needs four bytes. An odd digit count also throws.
                var hexLength = valueInHex.Length;
                var byteArray = new byte[hexLength / 2];
                int nIndex = 0;
                for (int i = hexLength; i > 0; i -= 2)
                {
                    byteArray[nIndex++] = Convert.ToByte(valueInHex.Substring(i - 2, 2), 16);
                }
                return System.BitConverter.ToSingle(byteArray, 0);
            }
            else if (string.Compare(xmlDatatype, "xsd:unsignedShort", true) == 0)
            {
                return ushort.Parse(valueInHex, NumberStyles.HexNumber);
            }
            else if (string.Compare(xmlDatatype, "xsd:unsignedInt", true) == 0)
            {
                // "xsd:unsignedInt" parses to a signed int, so "ffffffff" gives -1. ConvertValueTo
                // also uses int for this type.
                return Int32.Parse(valueInHex, NumberStyles.HexNumber);
            }
            else if (string.Compare(xmlDatatype, "xsd:unsignedLong", true) == 0)
            {
                return UInt64.Parse(valueInHex, NumberStyles.HexNumber);
            }
            else if (string.Compare(xmlDatatype, "xsd:unsignedByte", true) == 0)
            {
                return byte.Parse(valueInHex, NumberStyles.HexNumber);
            }
            else if (string.Compare(xmlDatatype, "xsd:short", true) == 0)
            {
                if (dataLength == 1)
                {
                    // A one-byte "xsd:short" parses to sbyte, so "ff" gives -1.
                    return sbyte.Parse(valueInHex, NumberStyles.HexNumber);
                }
                else
                {
                    return Int16.Parse(valueInHex, NumberStyles.HexNumber);
                }
            }
            else if (string.Compare(xmlDatatype, "xsd:long", true) == 0)
            {
                return long.Parse(valueInHex, NumberStyles.HexNumber);
            }
            else if (string.Compare(xmlDatatype, "xsd:int", true) == 0)
            {
                return Int32.Parse(valueInHex, NumberStyles.HexNumber);
            }
            else if (string.Compare(xmlDatatype, "xsd:boolean", true) == 0)
            {
                // "xsd:boolean" comes back as an int, e.g. "01" gives 1.
                return Int32.Parse(valueInHex, NumberStyles.HexNumber);
            }
            else if (string.Compare(xmlDatatype, "xsd:string", true) == 0 || string.Compare(xmlDatatype, "xsd:MSKPassword", true) == 0
                || string.Compare(xmlDatatype, "xsd:AdditionalLuminaireInfo") == 0)
            {
                // String-like types keep their hex text and only gain a "0x" prefix.
                // "xsd:AdditionalLuminaireInfo" is compared with the case-sensitive overload;
                // every other type name here ignores case.
                return "0x" + valueInHex;
            }
            else
            {
                // Unknown type names fall back to an unsigned type chosen by dataLength, as the
                // byte types do.
                if (dataLength == 1)
                {
                    // parse to byte and return
                    return byte.Parse(valueInHex, NumberStyles.HexNumber);
                }
                else if (dataLength <= 2)
                {
                    // parse to ushort and return
                    return ushort.Parse(valueInHex, NumberStyles.HexNumber);
                }
                else if (dataLength > 2 && dataLength <= 4)
                {
                    // parse to  uint and return
                    return uint.Parse(valueInHex, NumberStyles.HexNumber);
                }
                else if (dataLength > 4 && dataLength <= 8)
                {
                    // parse to ulong and return
                    return ulong.Parse(valueInHex, NumberStyles.HexNumber);
                }
            }
            // Reached when dataLength is above 8 for the byte types or unknown types. The result
            // is then a boxed int 0, not null.
            return 0;
        }   // end "object ConvertHexToValue(string valueInHex, byte dataLength, string xmlDatatype)"
        #endregion

        #endregion
    }   // end "public class Binary"

    /// <summary>
    /// To Generate Text Stirngs 
    /// </summary>
    [ExcludeFromCodeCoverage]
    public sealed class TextStrings
    {
        #region Class Constants

        /// <summary>  The string:'0' </summary>
        public const string StrNum0 = "0";

        /// <summary>  The string:'OFF' </summary>
        public const string StrOFF = "OFF";

        // QB Common strings
        /// <summary>  The string:'Mem' </summary>
        public const string StrMem = "Mem";

        // Grouping/Scheduling Common strings
        /// <summary>  The Ecg Location string </summary>
        public const string StrECGLocation = "ECGLocation";

        // DT common string
        /// <summary>  The AM string </summary>
        public const string StrTimeAM = "AM";

        /// <summary>  The PM string </summary>
        public const string StrTimePM = "PM";

        /// <summary>  The string for yes </summary>
        public const string StrYes = "yes";

        /// <summary>
        /// Operating current string.
        /// </summary>
        public const string StrOperatingCurrentVM = "OperatingCurrentVM";

        /// <summary>
        /// Options string.
        /// </summary>
        public const string StrOptionsVM = "OptionsVM";

        /// <summary>
        /// Operating mode string.
        /// </summary>
        public const string StrOperatingModeVM = "OperatingModeVM";

        /// <summary>
        /// Presence Detection string.
        /// </summary>
        public const string StrPresenceDetectionVM = "PresenceDetectionVM";

        /// <summary>
        /// Oem string.
        /// </summary>
        public const string StrOEMCodeVM = "OEMCodeVM";

        /// <summary>
        /// Operating mode string.
        /// </summary>
        public const string StrStepDim3DIMVM = "StepDim3DIMVM";

        /// <summary>
        /// Operating mode string.
        /// </summary>
        public const string StrStepDim4DimVM = "StepDim4DimVM";

        /// <summary>
        /// Thermal Protection string.
        /// </summary>
        public const string StrThermalProtectionVM = "ThermalProtectionVM";

        /// <summary>
        /// Emergency mode string.
        /// </summary>
        public const string StrEmergencyModeVM = "EmergencyModeVM";

        /// <summary>
        /// End of life string.
        /// </summary>
        public const string StrEndOfLifeVM = "EndOfLifeVM";

        /// <summary>
        /// Lamp and Energy Saving string.
        /// </summary>
        public const string StrLampAndEnergySavingVM = "LampAndEnergySavingVM";

        /// <summary>
        /// Lamp operating time string.
        /// </summary>
        public const string StrLampOperatingTimeVM = "LampOperatingTimeVM";

        /// <summary>
        /// Location String.
        /// </summary>
        public const string StrLocationVM = "LocationVM";

        /// <summary>
        /// Mains Dimming String.
        /// </summary>
        public const string StrMainsDIMVM = "MainsDIMVM";

        /// <summary>
        /// Driver Guard String.
        /// </summary>
        public const string StrDriverGuardVM = "DriverGuardVM";

        /// <summary>
        /// Astro dim string.
        /// </summary>
        public const string StrAstroDimVM = "AstroDimVM";

        /// <summary>
        /// Base Operating Current string.
        /// </summary>
        public const string StrBaseOperatingCurrentVM = "BaseOperatingCurrentVM";

        /// <summary>
        /// Constant Lumen string.
        /// </summary>
        public const string StrConstantLumenVM = "ConstantLumenVM";

        /// <summary>
        /// Corridor Functionality string.
        /// </summary>
        public const string StrCorridorFunctionalityVM = "CorridorFunctionalityVM";

        /// <summary>
        /// Dali settings string.
        /// </summary>
        public const string StrDaliSettingsVM = "DaliSettingsVM";

        /// <summary>
        /// Zero to ten volt string.
        /// </summary>
        public const string StrZero2TenVM = "Zero2TenVM";

        /// <summary>
        /// Touch Dim string.
        /// </summary>
        public const string StrTouchDimVM = "TouchDimVM";

        /// <summary>
        /// Copy Features From File string.
        /// </summary>
        public const string CopyFeaturesFromFileVM = "CopyFeatureFromFileVM";

        /// <summary>
        /// Auxiliary Output string.
        /// </summary>
        public const string StrAuxiliaryOutputVM = "AuxiliaryOutputVM";

        /// <summary>
        /// Production PRoductivity string.
        /// </summary>
        public const string StrProductionMainWindowVM = "ProductionMainWindowVM";

        /// <summary>
        /// Luminaire production string.
        /// </summary>
        public const string StrLuminaireProductionVM = "LuminaireProductionVM";

        /// <summary>
        /// Tuning factor string.
        /// </summary>
        public const string StrTuningfactorVM = "TuningFactorVM";

        /// <summary>
        /// Configuration string.
        /// </summary>
        public const string StrConfigurationLockVM = "ConfigurationLockVM";

        /// <summary>
        /// Dim to dark string.
        /// </summary>
        public const string StrDimToDarkVM = "DimToDarkVM";

        /// <summary>
        /// Tunable white string.
        /// </summary>
        public const string StrTunableWhiteVM = "TunableWhiteVM";

        /// <summary>
        ///Luminaire Info for Bluetooth instrumentation
        /// </summary>
        public const string StrLuminaireInfo = "LuminaireInfoVM";

        /// <summary>
        ///TWAdvanced for Tunable White instrumentation
        /// </summary>
        public const string StrTunableWhiteAdvancedVM = "TunableWhiteAdvancedVM";

        /// <summary>
        ///TunableWhiteAdvancedDimming for Tunable White instrumentation
        /// </summary>
        public const string StrTunableWhiteAdvancedDimmingVM = "TunableWhiteAdvancedDimmingVM";

        /// <summary>
        /// Dimming for 4 Dim dependency
        /// </summary>
        public const string StrDimmingVM = "DimmingVM";

        /// <summary>
        /// DEXALPSU for Dexal LPSU
        /// </summary>
        public const string StrDEXALPSUVM = "DEXALPSUVM";
        /// <summary>
        /// Name constant for the dim-to-warm view model; none of the dependency lists below contain
        /// it.
        /// </summary>
        public const string StrDimToWarmVM = "DimToWarmVM";
        #endregion Class Constants

        /// <summary>
        /// Initializes a new instance of the <see cref="TextStrings"/> class.
        /// </summary>
        private TextStrings()
        {
        }
        /// <summary>
        /// For set, List of features to be disabled Astro.
        /// </summary>
        public static List<string> SetProgrammingDependencyToAstro4Dim
        {
            get
            {
                // Every dependency getter builds a new list on each read, so a caller can change
                // its copy without affecting other callers.
                return new List<string>()
                {
                   TextStrings.StrAstroDimVM
                };
            }
        }

        /// <summary>
        /// For set, List of features to be disabled Lamp and energy saving for qti.
        /// </summary>
        public static List<string> SetProgrammingDependecyToLampandEnergySavingForQti
        {
            get
            {
                return new List<string>()
                {
                    TextStrings.StrLampAndEnergySavingVM,
                    TextStrings.StrEmergencyModeVM,
                    TextStrings.StrDaliSettingsVM,
                    TextStrings.StrTunableWhiteVM
                };
            }
        }

        /// <summary>
        /// For Unset, List of features to be disabled for qti.
        /// </summary>
        public static List<string> UnSetProgrammingDependecyToLampandEnergySavingForQti
        {
            get
            {
                // Holds the four entries of SetProgrammingDependecyToLampandEnergySavingForQti
                // plus TouchDim and Corridor.
                return new List<string>()
                {
                    TextStrings.StrLampAndEnergySavingVM,
                    TextStrings.StrEmergencyModeVM,
                    TextStrings.StrDaliSettingsVM,
                    TextStrings.StrTouchDimVM,
                    TextStrings.StrCorridorFunctionalityVM,
                   
                    TextStrings.StrTunableWhiteVM
                };
            }
        }

        /// <summary>
        /// For Set,
        /// List of features to be disabled for Touch dim and Corridor for qti.
        /// </summary>
        public static List<string> SetProgrammingDependecyToTouchDimandCorridorForQti
        {
            get
            {
                return new List<string>()
                {
                    TextStrings.StrTouchDimVM,
                    TextStrings.StrCorridorFunctionalityVM,
                    TextStrings.StrDaliSettingsVM,
                    TextStrings.StrEmergencyModeVM,
                    TextStrings.StrLampAndEnergySavingVM,                 
                    TextStrings.StrTunableWhiteVM
                };
            }
        }

        /// <summary>
        /// For Set,
        /// List of features to be disabled for Touch dim and Corridor for qti.
        /// </summary>
        public static List<string> SetProgrammingDependecyToTouchDimandCorridorForQtiDaliEd2
        {
            get
            {
                // This variant holds SetProgrammingDependecyToTouchDimandCorridorForQti without
                // TouchDim and Corridor.
                return new List<string>()
                {            
                    
                    TextStrings.StrDaliSettingsVM,
                    TextStrings.StrEmergencyModeVM,
                    TextStrings.StrLampAndEnergySavingVM,
                    TextStrings.StrTunableWhiteVM
                };
            }
        }

        /// <summary>
        /// For Unset,
        /// List of features to be disabled for Touch dim and Corridor for qti.
        /// </summary>
        public static List<string> UnSetProgrammingDependecyToTouchDimandCorridorForQti
        {
            get
            {
                return new List<string>()
                {
                    TextStrings.StrTouchDimVM,
                    TextStrings.StrCorridorFunctionalityVM
                };
            }
        }

        /// <summary>
        /// For Set,
        /// List of features to be disabled DALI Settings for OTi.
        /// </summary>
        public static List<string> SetProgrammingDependencyToDaliSettingsForQti
        {
            get
            {
                return new List<string>()
                {
                    TextStrings.StrDaliSettingsVM,
                    TextStrings.StrEmergencyModeVM,
                    TextStrings.StrLampAndEnergySavingVM
                };
            }
        }

        /// <summary>
        /// For Set,
        /// List of features to be disabled DALI Settings for QTi.
        /// </summary>
        public static List<string> UnSetProgrammingDependencyToDaliSettingsForQti
        {
            get
            {
                return new List<string>()
                {
                    TextStrings.StrDaliSettingsVM,
                    TextStrings.StrTouchDimVM,
                    TextStrings.StrCorridorFunctionalityVM,
                    TextStrings.StrEmergencyModeVM,
                    TextStrings.StrLampAndEnergySavingVM                  
                };
            }
        }

        /// <summary>
        /// For SetProgramming, Dependency to Emergency for QTi
        /// </summary>
        public static List<string> SetProgrammingDependencyToEmergencyForQti
        {
            get
            {
                return new List<string>()
                {
                    TextStrings.StrEmergencyModeVM,
                    TextStrings.StrLampAndEnergySavingVM,
                    TextStrings.StrDaliSettingsVM
                };
            }
        }

        /// <summary>
        /// For SetProgramming,
        /// Dependency to Operating Current for Qti
        /// </summary>
        public static List<string> SetProgrammingDependencyToOperatingCurrentQti
        {
            get
            {
                return new List<string>()
                {
                    TextStrings.StrOperatingCurrentVM,
                    TextStrings.StrOptionsVM
                };
            }
        }

        /// <summary>
        /// For SetProgramming,
        /// Dependency to TunableWhiteAdvanced for Qti
        /// </summary>
        public static List<string> SetProgrammingDependencyToTunableWhiteAdvanced
        {
            get
            {
                return new List<string>()
                {
                    TextStrings.StrTunableWhiteAdvancedVM,
                    TextStrings.StrTunableWhiteAdvancedDimmingVM,
                     TextStrings.StrOperatingCurrentVM
                };
            }
        }

        /// <summary>
        /// For SetProgramming,
        /// Dependency to PWM driver for Qti
        /// </summary>
        public static List<string> SetProgrammingDependencyToPWMDriver
        {
            get
            {
                return new List<string>()
                {
                    TextStrings.StrTuningfactorVM,
                    TextStrings.StrConfigurationLockVM,
                    TextStrings.StrOperatingCurrentVM
                };
            }
        }

        /// <summary>
        /// For Set,
        /// Dependency to Operating Current for OTi.
        /// </summary>
        public static List<string> SetProgrammingDependencyToOperatingCurrentForOti
        {
            get
            {
                // Holds the same two names as SetProgrammingDependencyToOEMForOti, in the other
                // order.
                return new List<string>()
                {
                    TextStrings.StrOperatingCurrentVM,
                    TextStrings.StrOEMCodeVM
                };
            }
        }

        /// <summary>
        /// For SetProgramming,
        /// List of features to be disabled for Touch dim and Corridor for OTi
        /// </summary>
        public static List<string> SetProgrammingDependencyToTouchDimandCorridorForOti
        {
            get
            {
                return new List<string>()
                {
                    TextStrings.StrTouchDimVM,
                    TextStrings.StrCorridorFunctionalityVM,
                    TextStrings.StrDaliSettingsVM,
                    TextStrings.StrEmergencyModeVM,
                    TextStrings.StrLampAndEnergySavingVM
                };
            }
        }

        /// <summary>
        /// For UnsetProgramming,
        /// List of features to be disabled for Touch dim and Corridor for OTi
        /// </summary>
        public static List<string> UnsetProgrammingDependencyToTouchDimandCorridorForOti
        {
            get
            {
                return new List<string>()
                {
                    TextStrings.StrTouchDimVM,
                    TextStrings.StrCorridorFunctionalityVM
                };
            }
        }

        /// <summary>
        /// For SetProgramming,    
        /// List of features to be disabled DALI Settings for OTi.
        /// </summary>
        public static List<string> SetProgrammingDependencyToDaliSettingsForOti
        {
            get
            {
                return new List<string>()
                {
                    TextStrings.StrDaliSettingsVM,
                    TextStrings.StrEmergencyModeVM,
                    TextStrings.StrLampAndEnergySavingVM
                };
            }
        }

        /// <summary>
        /// For SetProgramming
        /// List of features to be disabled for Touch dim and Corridor for UnSet
        /// </summary>
        public static List<string> UnSetProgrammingDependencyToDaliSettingsForOti
        {
            get
            {
                return new List<string>()
                {
                    TextStrings.StrDaliSettingsVM,
                    TextStrings.StrTouchDimVM,
                    TextStrings.StrCorridorFunctionalityVM,
                    TextStrings.StrEmergencyModeVM,
                    TextStrings.StrLampAndEnergySavingVM
                };
            }
        }

        /// <summary>
        /// De dependency for DALI settings after programming
        /// </summary>
        public static List<string> UnSetProgrammingDependencyToDaliSettingsForOtiDAli2
        {
            get
            {
                // Holds the same five entries as UnSetProgrammingDependencyToDaliSettingsForOti,
                // but is still a separate list.
                return new List<string>()
                {
                    TextStrings.StrDaliSettingsVM,
                    TextStrings.StrTouchDimVM,
                    TextStrings.StrCorridorFunctionalityVM,
                    TextStrings.StrEmergencyModeVM,
                    TextStrings.StrLampAndEnergySavingVM
                };
            }
        }

        /// <summary>
        /// For Set,
        /// List of features to be disabled Dali settings for OTi.
        /// </summary>
        public static List<string> UnSetProgrammingDependencyToEmergencyForDAli2
        {
            get
            {
                return new List<string>()
                {
                    TextStrings.StrEmergencyModeVM,                 
                    TextStrings.StrDaliSettingsVM,
                    TextStrings.StrTouchDimVM,
                    TextStrings.StrCorridorFunctionalityVM,
                    TextStrings.StrLampAndEnergySavingVM,
                    TextStrings.StrTunableWhiteVM
                 };
            }
        }

        /// <summary>
        /// For Set,
        /// List of features to be disabled Dali settings for OTi.
        /// </summary>
        public static List<string> UnSetProgrammingDependencyToEmergencyForDAli2WithOperatingModes
        {
            get
            {
                // Holds UnSetProgrammingDependencyToEmergencyForDAli2 plus the operating mode
                // feature.
                return new List<string>()
                {
                    TextStrings.StrEmergencyModeVM,                 
                    TextStrings.StrDaliSettingsVM,
                    TextStrings.StrTouchDimVM,
                    TextStrings.StrCorridorFunctionalityVM,
                    TextStrings.StrLampAndEnergySavingVM,
                    TextStrings.StrOperatingModeVM,
                    TextStrings.StrTunableWhiteVM
                 };
            }
        }

        /// <summary>
        /// For Set,
        /// List of features to be disabled Emergency for OTi.
        /// </summary>
        public static List<string> UnSetProgrammingDependencyToEmergencyForOti
        {
            get
            {
                return new List<string>()
                {
                    TextStrings.StrEmergencyModeVM,                 
                    TextStrings.StrDaliSettingsVM,
                    TextStrings.StrTouchDimVM,
                    TextStrings.StrCorridorFunctionalityVM
                };
            }
        }

        /// <summary>
        /// For Set,
        /// List of features to be disabled Emergency for OTi.
        /// </summary>
        public static List<string> SetProgrammingDependencyToEmergencyForOti
        {
            get
            {
                return new List<string>()
                {
                    TextStrings.StrEmergencyModeVM,                  
                    TextStrings.StrDaliSettingsVM,
                };
            }
        }

        /// <summary>
        ///Operating current and OEM For Set,
        /// List of features to be OEM For OTi.
        /// </summary>
        public static List<string> SetProgrammingDependencyToOEMForOti
        {
            get
            {
                return new List<string>()
                {
                    TextStrings.StrOEMCodeVM,
                    TextStrings.StrOperatingCurrentVM
                    
                };
            }
        }

        /// <summary>
        ///Operating current and OEM For Set,
        /// List of features to be OT50.
        /// </summary>
        public static List<string> SetProgrammingDependencyToOperatingCurrentandOEMForOT50
        {
            get
            {
                return new List<string>()
                {
                    TextStrings.StrOperatingCurrentVM,
                    TextStrings.StrOEMCodeVM
                    
                };
            }
        }

        /// <summary>
        ///Options and Dim to dark For Set,
        /// List of features to be DimToDark.
        /// </summary>
        public static List<string> SetProgrammingDependencyOfDimToDarkFeature
        {
            get
            {
                return new List<string>()
                {
                    TextStrings.StrDimToDarkVM,
                    TextStrings.StrOptionsVM
                };
            }
        }

        /// <summary>
        /// Gets the device4 dim.
        /// </summary>
        /// <value>
        /// The device4 dim.
        /// </value>
        public static List<double> Device4Dim
        {
            get
            {
                // Built on the first read, and the same list is returned afterwards, so a change
                // made by one caller is seen by all. It holds 92 values: 0, then every whole
                // number from 10 to 100, with nothing between 0 and 10.
                if (device4Dim == null)
                {
                   return device4Dim = new List<double>()
                        {
                                   0.0,
                                   10.0,
                                   11.0,
                                   12.0,
                                   13.0,
                                   14.0,
                                   15.0,
                                   16.0,
                                   17.0,
                                   18.0,
                                   19.0,
                                   20.0,
                                   21.0,
                                   22.0,
                                   23.0,
                                   24.0,
                                   25.0,
                                   26.0,
                                   27.0,
                                   28.0,
                                   29.0,
                                   30.0,
                                   31.0,
                                   32.0,
                                   33.0,
                                   34.0,
                                   35.0,
                                   36.0,
                                   37.0,
                                   38.0,
                                   39.0,
                                   40.0,
                                   41.0,
                                   42.0,
                                   43.0,
                                   44.0,
                                   45.0,
                                   46.0,
                                   47.0,
                                   48.0,
                                   49.0,
                                   50.0,
                                   51.0,
                                   52.0,
                                   53.0,
                                   54.0,
                                   55.0,
                                   56.0,
                                   57.0,
                                   58.0,
                                   59.0,
                                   60.0,
                                   61.0,
                                   62.0,
                                   63.0,
                                   64.0,
                                   65.0,
                                   66.0,
                                   67.0,
                                   68.0,
                                   69.0,
                                   70.0,
                                   71.0,
                                   72.0,
                                   73.0,
                                   74.0,
                                   75.0,
                                   76.0,
                                   77.0,
                                   78.0,
                                   79.0,
                                   80.0,
                                   81.0,
                                   82.0,
                                   83.0,
                                   84.0,
                                   85.0,
                                   86.0,
                                   87.0,
                                   88.0,
                                   89.0,
                                   90.0,
                                   91.0,
                                   92.0,
                                   93.0,
                                   94.0,
                                   95.0,
                                   96.0,
                                   97.0,
                                   98.0,
                                   99.0,
                                   100.0,
                        };
                }
                return device4Dim;
            }
        } // end "List<double> Device4Dim"

        private static List<double> device4Dim; // store the device 4 dimming value
    }
}
