/*
 * Converts device property values between their configured formats and raw bytes in a memory bank,
 * in both directions. Writing goes through BitHandler, which packs bit-sized properties into one
 * shared byte, and ByteHandler, which sets the size and hands the property to the first format
 * handler whose format is set. Reading goes through GetValue, which fetches bytes one address at a
 * time through the abstract ExtractReplyValue, reassembles them and converts them by the format's
 * type field. A fixed set of program names stores negative numbers as unsigned offsets:
 * Handle2SCompliment shifts negatives up before writing, and Handle2SComplimentReadValue shifts
 * values above the scale maximum back down after reading.
 */
using Syrovio.Tuner4TRONIC.Common;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Syrovio.Tuner4TRONIC.DataModel
{
    /// <summary>
    /// Subclasses supply the memory reads and the device updates. Everything else here is shared
    /// encoding and decoding built on Binary and on each property's Allocation and Format data.
    /// </summary>
    public abstract class NFCTagECGOperations
    {
        /// <summary>
        /// UpdateECGSubDevices : Updates the ECG SubDevices info from NFC Memory
        /// </summary>
        /// <param name="ecgDescription"></param>
        public abstract void UpdateECGSubDevices(ECGDescription ecgDescription);

        /// <summary>
        /// UpdateNFC3SubDevice  : Updates the NFC V3 Sub device
        /// </summary>
        /// <param name="ecgDescription"></param>
        public abstract void UpdateNFC3SubDevice(ECGDescription ecgDescription);

        /// <summary>
        /// UpdateECGDaliSettings :  Updates the control settings in the MPC fields
        /// </summary>
        /// <param name="ecgDescription"></param>
        public abstract void UpdateECGDaliSettings(ECGDescription ecgDescription);

        /// <summary>
        /// ExtractReplyValue : Extracts Reply Value
        /// </summary>
        /// <param name="memBank"></param>
        /// <param name="memAddress"></param>
        /// <returns></returns>
        protected abstract Byte? ExtractReplyValue(Byte memBank, Int16 memAddress);

        #region Public Methods

        /// <summary>
        /// BitHandler : Method to Process Bit Properties
        /// </summary>
        /// <param name="propertyGroup"></param>
        /// <param name="value"></param>
        public void BitHandler(IEnumerable<MPCProperty> propertyGroup, ref byte value)
        {
            // Works on a local copy and writes it back only at the end, so bits not covered by any
            // property in the group keep the value the caller passed in.
            byte byteValue = value;
            foreach (var property in propertyGroup)
            {
                // Properties with no bit count are skipped here; byte-sized properties are handled
                // by ByteHandler.
                if (property.Allocation.Size.BitCount > 0)
                {
                    // Stays 0 when no format is set, so all of the property's bits are then
                    // cleared.
                    byte propertyValue = 0;

                    // Formats are tried in the order Scale, ExpValues, EnumValues, Enum, and only
                    // the first one set supplies the value. ByteHandler tries them in a different
                    // order.
                    if (property.Format.Scale != null)
                    {
                        var setValue = Binary.ConvertValueTo(property.Format.Scale.SetValue,
                                                              property.Allocation.Size.ByteCount,
                                                              property.Format.Scale.TypeField);
                        // Negative scaled values for the listed program names are first shifted to
                        // their unsigned form. The cast then keeps the low eight bits, and only
                        // the lowest BitCount of those are used below.
                        propertyValue = (byte)Handle2SCompliment(property, setValue);
                    }
                    else if (property.Format.ExpValues != null)
                        propertyValue = Convert.ToByte(property.Format.ExpValues.SetValue);
                    else if (property.Format.EnumValues != null)
                        propertyValue = Convert.ToByte(property.Format.EnumValues.SetValue);
                    else if (property.Format.Enum != null)
                        propertyValue = Convert.ToByte(property.Format.Enum.SetValue);

                    // Copies bit count of the value to bit BitField + count of the target.
                    // Example: BitField 2, BitCount 3 and value 5 (binary 101) set bits 2 and 4,
                    // clear bit 3 and leave the rest alone.
                    for (byte count = 0; count < property.Allocation.Size.BitCount; count++)
                    {
                        byte index = (byte)(property.Allocation.MemAddress.BitField + count);
                        if (Binary.CheckBit(propertyValue, count))
                            Binary.SetBit(ref byteValue, index);
                        else
                            Binary.ClearBit(ref byteValue, index);
                    }
                }
            }

            // Assigned back through ref so the caller sees the merged byte.
            value = byteValue;
        }

        /// <summary>
        /// ByteHandler : Method to process Property values
        /// </summary>
        /// <param name="bytesize"></param>
        /// <param name="values"></param>
        /// <param name="property"></param>
        public void ByteHandler(ref byte bytesize, ref byte[] values, MPCProperty property)
        {
            // A bit-only property still occupies one byte. Examples: ByteCount 0 with BitCount 3
            // gives 1, ByteCount 2 gives 2, and both 0 give 0.
            bytesize = (byte)Math.Max(property.Allocation.Size.ByteCount,
                                       property.Allocation.Size.BitCount > 0 ? 1 : 0);

            // Exactly one format handler runs, chosen in the order Scale, HexBytes, Enum,
            // ExpValues, EnumValues. If no format is set, values is left as it came in.
            if (property.Format.Scale != null)
            {
                values = FormatScaleHandler(values, property);
                return;
            }

            if (property.Format.HexBytes != null)
            {
                values = FormatStringHandler(values, property);
                return;
            }

            if (property.Format.Enum != null)
            {
                values = FormatEnumHandler(values, property);
                return;
            }

            if (property.Format.ExpValues != null)
            {
                values = FormatEXPHandler(values, property);
                return;
            }

            if (property.Format.EnumValues != null)
            {
                values = FormatEnumValuesHandler(values, property);
            }
        }

        /// <summary>
        /// FormatScaleHandler : Convert values from hexstring to bytes based on byte count
        /// </summary>
        /// <returns>Byte values</returns>
        public byte[] FormatScaleHandler(string value,MPCProperty property)
        {
            // The width is never below one byte, so a bit-only property still gets one byte from
            // the hex string.
            return Binary.ConvertHexStringToBytes(value.ToString(),
                Math.Max(property.Allocation.Size.ByteCount, (byte)1));
        }

        /// <summary>
        /// GetValue : Extracts : 
        /// </summary>
        /// <param name="mpcProperty"></param>
        /// <returns>Value of type integer</returns>
        public object GetValue(MPCProperty mpcProperty)
        {
            byte byteSizeOfProperty = mpcProperty.Allocation.Size.ByteCount;
            // Stays 0 when the property has neither bytes nor bits, and that 0 is what is
            // returned.
            dynamic value = 0;

            // The extracted bits become the result only when ByteCount is 0; with a ByteCount of 1
            // or more, this value is replaced below.
            if (mpcProperty.Allocation.Size.BitCount > 0)
                value = ExtractBitValue(mpcProperty);

            // A single-byte property is read and converted directly. Larger sizes are assembled in
            // the branch below.
            if (byteSizeOfProperty == 1)
            {
                // Reads the whole byte at Bank and ByteField. A null reply from the subclass means
                // the value is unavailable, and 0 is returned.
                value = ExtractReplyValue(mpcProperty.Allocation.MemAddress.Bank,
                                                          mpcProperty.Allocation.MemAddress.ByteField);

                if (value == null)
                    return 0;

                // The byte is wrapped in a one-element array and converted with the type field of
                // the first format set, in the order Scale, HexBytes, ExpValues, Enum, EnumValues.
                // With no format set, the raw byte is kept.
                if (mpcProperty.Format.Scale != null)
                {
                    byte[] tempBytes = new byte[1];
                    tempBytes[0] = (byte)value;
                    value = Binary.ConvertBytesToValue(tempBytes,
                                             mpcProperty.Allocation.Size.ByteCount,
                                             mpcProperty.Format.Scale.TypeField);
                }
                else if (mpcProperty.Format.HexBytes != null)
                {
                    byte[] tempBytes = new byte[1];
                    tempBytes[0] = (byte)value;
                    value = Binary.ConvertBytesToValue(tempBytes,
                                             mpcProperty.Allocation.Size.ByteCount,
                                             mpcProperty.Format.HexBytes.TypeField);
                }
                else if (mpcProperty.Format.ExpValues != null)
                {
                    byte[] tempBytes = new byte[1];
                    tempBytes[0] = (byte)value;
                    value = Binary.ConvertBytesToValue(tempBytes,
                                             mpcProperty.Allocation.Size.ByteCount,
                                             mpcProperty.Format.ExpValues.Type);
                }
                else if (mpcProperty.Format.Enum != null)
                {
                    byte[] tempBytes = new byte[1];
                    tempBytes[0] = (byte)value;
                    value = Binary.ConvertBytesToValue(tempBytes,
                                             mpcProperty.Allocation.Size.ByteCount,
                                             mpcProperty.Format.Enum.TypeField);
                }
                else if (mpcProperty.Format.EnumValues != null)
                {
                    byte[] tempBytes = new byte[1];
                    tempBytes[0] = (byte)value;
                    value = Binary.ConvertBytesToValue(tempBytes,
                                             mpcProperty.Allocation.Size.ByteCount,
                                             mpcProperty.Format.EnumValues.Type);
                }
            }
            else if (byteSizeOfProperty > 1)
            {
                // Reads ByteCount consecutive addresses; ExtractMultipleByteValue decides how
                // missing bytes and byte order are handled.
                value = ExtractMultipleByteValue(mpcProperty, byteSizeOfProperty);
                if (value == null)
                    return 0;
            }

            // Runs on every path, so a scaled value above its maximum for one of the listed names
            // comes back negative. Unscaled, string and password values pass through unchanged.
            value = Handle2SComplimentReadValue(mpcProperty, value);

            return value;
        }

        /// <summary>
        /// Looks the property up in tag content that has already been read, not in memory, matching
        /// on program name; the first entry with that key wins. Returns null when there is no entry
        /// or its value is null, whereas the memory path returns 0.
        /// </summary>
        public object GetValue(MPCProperty mpcProperty, TagContent tagContent)
        {
            var itemFromTag = tagContent.Content.FirstOrDefault(x => x.Key == mpcProperty.PgmName);
            if (itemFromTag.Value != null)
                return itemFromTag.Value.Value;
            return null;
        }
        #endregion Public Methods

        #region Protected Methods

        /// <summary>
        /// Handling Astro 2 Channel negative numbers as they are in 2's compliment.
        /// </summary>
        /// <param name="property">PMC-Properties</param>
        /// <param name="returnValue">return value which has to be updated if any change is encountered</param>
        /// <returns>
        /// returnValue of type object
        /// </returns>
        protected static dynamic Handle2SCompliment(MPCProperty property, dynamic returnValue)
        {
            // Any exception, such as a runtime binding failure when returnValue cannot be compared
            // with 0, reaches the caller unchanged.
            try
            {
                // Only negative values change. Zero, positive values and negative values of names
                // not listed below are returned as given.
                if (returnValue < 0)
                {
                    // Each name group adds the size of its field's range. Examples: -1 becomes 255
                    // in this group, -2 becomes 65534 in the next, and -3 becomes 125 in the last,
                    // which adds 0x80.
                    if (property.PgmName == "LANVIDOR:Latitude" ||
                    property.PgmName == "Astro-1:UTCTimeShift" ||
                    property.PgmName == "AstroA-0:UTCTimeShift" ||
                    property.PgmName == "DG-0:PrestartDerating" ||
                    property.PgmName == "Astro-2:UTCTimeShift")
                        returnValue += 0x100;
                    else if (property.PgmName == "LANVIDOR:Longitude" ||
                             property.PgmName == "Astro-0:Latitude" ||
                             property.PgmName == "Astro-0:Longitude" ||
                             property.PgmName == "Astro-1:DimStartTime" ||
                             property.PgmName == "Astro-1:Latitude" ||
                             property.PgmName == "Astro-1:Longitude" ||
                             property.PgmName == "AstroA-0:Latitude" ||
                             property.PgmName == "AstroA-0:Longitude" ||
                             property.PgmName == "AstroA-0:DimStartTime" ||
                             property.PgmName == "Astro-2:DimStartTime" ||
                             property.PgmName == "Astro-2:Latitude" ||
                             property.PgmName == "Astro-2:Longitude")
                        returnValue += 0x10000;
                    else if (property.PgmName == "LANVIDOR:TimeShiftToGMT" ||
                            property.PgmName == "Astro-0:TimeShiftToGMT" ||
                            property.PgmName == "AstroA-0:TimeShiftToGMT")
                        returnValue += 0x80;
                }
            }
            catch (Exception)
            {
                throw;
            }

            return returnValue;
        }

        /// <summary>
        /// Handling Astro 2 Channel negative numbers as they are in 2's compliment.
        /// </summary>
        /// <param name="mpcProperty">PMC-Properties</param>
        /// <param name="convertedValue">return value which has to be updated if any change is encountered</param>
        /// <returns>
        /// returnValue of type object
        /// </returns>
        protected static dynamic Handle2SComplimentReadValue(MPCProperty mpcProperty, dynamic convertedValue)
        {
            // Only numeric scaled properties are adjusted. A missing property or format, no Scale,
            // or a string or password type (compared without regard to case) returns the value
            // untouched.
            if (mpcProperty == null || mpcProperty.Format == null || mpcProperty.Format.Scale == null || string.Compare(mpcProperty.Format.Scale.TypeField, "xsd:string", true) == 0 || string.Compare(mpcProperty.Format.Scale.TypeField, "xsd:MSKPassword", true) == 0)
                return convertedValue;

            // The scale maximum, converted the same way as the value, is the threshold: anything
            // above it is taken to be a stored negative.
            var maxValue = Binary.ConvertValueTo(mpcProperty.Format.Scale.Max,
                                                      mpcProperty.Allocation.Size.ByteCount,
                                                      mpcProperty.Format.Scale.TypeField);
            if (convertedValue > maxValue)
            {
                // Reverses Handle2SCompliment with the same name groups and offsets. Example: a
                // stored 255 above a maximum of 90 becomes -1 here, 65534 becomes -2 in the next
                // group, and 125 becomes -3 in the last. Values of names not listed stay above the
                // maximum.
                if (mpcProperty.PgmName == "LANVIDOR:Latitude" ||
                    mpcProperty.PgmName == "Astro-1:UTCTimeShift" ||
                    mpcProperty.PgmName == "AstroA-0:UTCTimeShift" ||
                    mpcProperty.PgmName == "DG-0:PrestartDerating" ||
                    mpcProperty.PgmName == "Astro-2:UTCTimeShift")
                    convertedValue = (convertedValue - 0x100);
                else if (mpcProperty.PgmName == "LANVIDOR:Longitude" ||
                         mpcProperty.PgmName == "Astro-0:Latitude" ||
                         mpcProperty.PgmName == "Astro-0:Longitude" ||
                         mpcProperty.PgmName == "Astro-1:DimStartTime" ||
                         mpcProperty.PgmName == "Astro-1:Latitude" ||
                         mpcProperty.PgmName == "Astro-1:Longitude" ||
                         mpcProperty.PgmName == "AstroA-0:Latitude" ||
                         mpcProperty.PgmName == "AstroA-0:Longitude" ||
                         mpcProperty.PgmName == "AstroA-0:DimStartTime" ||
                         mpcProperty.PgmName == "Astro-2:DimStartTime" ||
                         mpcProperty.PgmName == "Astro-2:Latitude" ||
                         mpcProperty.PgmName == "Astro-2:Longitude")
                    convertedValue = (convertedValue - 0x10000);
                else if (mpcProperty.PgmName == "LANVIDOR:TimeShiftToGMT" ||
                        mpcProperty.PgmName == "Astro-0:TimeShiftToGMT" ||
                        mpcProperty.PgmName == "AstroA-0:TimeShiftToGMT")
                    convertedValue = (convertedValue - 0x80);
            }

            return convertedValue;
        }

        #endregion Protected Methods

        #region Private Methods

        /// <summary>
        /// ExtractEnumHandler : Convert values based on enum formats
        /// </summary>
        /// <param name="values"></param>
        /// <param name="property"></param>
        /// <returns>Bytes values</returns>
        static byte[] FormatEnumHandler(byte[] values, MPCProperty property)
        {
            // The incoming array is ignored and the result is always one byte. Convert.ToByte
            // throws when SetValue cannot be converted to a byte.
            values = new byte[] { Convert.ToByte(property.Format.Enum.SetValue) };
            return values;
        }

        /// <summary>
        /// FormatEXPHandler : Convert values based on exponential formats
        /// </summary>
        /// <param name="values"></param>
        /// <param name="property"></param>
        /// <returns>Bytes values</returns>
        static byte[] FormatEXPHandler(byte[] values, MPCProperty property)
        {
            // With no set value, the incoming array is returned as is, so the caller's bytes are
            // kept.
            if (property.Format.ExpValues.SetValue.HasValue == true)
                values = new byte[] { property.Format.ExpValues.SetValue.Value };
            return values;
        }

        /// <summary>
        /// FormatEnumValuesHandler : Convert values based on Enum formats
        /// </summary>
        /// <param name="values"></param>
        /// <param name="property"></param>
        /// <returns>Bytes values</returns>
        static byte[] FormatEnumValuesHandler(byte[] values, MPCProperty property)
        {
            // Same rule as FormatEXPHandler: with no set value, values is unchanged; otherwise a
            // single byte replaces it.
            if (property.Format.EnumValues.SetValue.HasValue == true)
                values = new byte[] { property.Format.EnumValues.SetValue.Value };
            return values;
        }

        /// <summary>
        /// FormatScaleHanlder : Convert values from based on scale;
        /// </summary>
        /// <param name="values"></param>
        /// <param name="property"></param>
        /// <returns>Bytes values</returns>
        static byte[] FormatScaleHandler(byte[] values, MPCProperty property)
        {
            if (property.Format.Scale != null)
            {
                // String and password types are taken as hex text, so they skip both the numeric
                // conversion and the negative-number shift.
                if (string.Compare(property.Format.Scale.TypeField, "xsd:string", true) == 0 ||
                    string.Compare(property.Format.Scale.TypeField, "xsd:MSKPassword", true) == 0)
                {
                    return Binary.ConvertHexStringToBytes(property.Format.Scale.SetValue,
                                            Math.Max(property.Allocation.Size.ByteCount, (byte)1));
                }
            }

            // Scale is dereferenced here without a check; ByteHandler calls this only when Scale
            // is set. The width passed is at least one byte.
            dynamic setValue = Binary.ConvertValueTo(property.Format.Scale.SetValue,
                                                                                    Math.Max(property.Allocation.Size.ByteCount, (byte)1),
                                                                                    property.Format.Scale.TypeField);
            // Negative values of the listed names are turned into their unsigned form before they
            // are turned into bytes.
            setValue = Handle2SCompliment(property, setValue);

            // BitConverter gives bytes in machine order, which is least significant byte first on
            // a little-endian machine. The width of the array follows the type of setValue, not
            // ByteCount; a byte or sbyte is widened to short, the overload .NET Framework bound.
            byte[] newValues = Binary.GetBytes(setValue);
            if (newValues != null)
            {
                // An array of matching length is reused and overwritten in place. Otherwise a new
                // array of ByteCount bytes is made, which can be shorter than newValues.
                if (values == null || values.Count() != newValues.Count())
                    values = new byte[property.Allocation.Size.ByteCount];

                // For network order, only the first values.Length bytes are kept (the low-order
                // ones on a little-endian machine), and they are then reversed. Example: ByteCount
                // 2 and an int 0x1234 give newValues 34 12 00 00, then values 34 12, then 12 34.
                // Otherwise the whole machine-order array is used, whatever its length.
                if (property.Allocation.NetworkByteOrder)
                {
                    for (int count = 0; count < values.Length; count++)
                        values[count] = newValues[count];

                    Array.Reverse(values);
                }
                else
                    values = newValues;
            }

            // The incoming array comes back unchanged when Binary.GetBytes yields null.
            return values;
        }

        /// <summary>
        /// FormatStringHanlder : Convert values from based on string;
        /// </summary>
        /// <param name="values"></param>
        /// <param name="property"></param>
        /// <returns>Bytes values</returns>
        static byte[] FormatStringHandler(byte[] values, MPCProperty property)
        {
            // Follows the same steps as the scale handler but reads HexBytes, and it applies no
            // negative-number shift to the set value.
            if (property.Format.HexBytes != null)
            {
                if (string.Compare(property.Format.HexBytes.TypeField, "xsd:string", true) == 0 ||
                string.Compare(property.Format.HexBytes.TypeField, "xsd:MSKPassword", true) == 0)
                {
                    return Binary.ConvertHexStringToBytes(property.Format.HexBytes.SetValue,
                                                Math.Max(property.Allocation.Size.ByteCount, (byte)1));
                }
            }


            dynamic setValue = Binary.ConvertValueTo(property.Format.HexBytes.SetValue,
                                                                                  Math.Max(property.Allocation.Size.ByteCount, (byte)1),
                                                                                  property.Format.HexBytes.TypeField);

            // Same sizing and byte-order rules as FormatScaleHandler. A matching array is
            // overwritten in place; network order keeps the first values.Length bytes and reverses
            // them; otherwise the full array is used.
            byte[] newValues = Binary.GetBytes(setValue);
            if (newValues != null)
            {
                if (values == null || values.Count() != newValues.Count())
                    values = new byte[property.Allocation.Size.ByteCount];

                if (property.Allocation.NetworkByteOrder)
                {
                    for (int count = 0; count < values.Length; count++)
                        values[count] = newValues[count];

                    Array.Reverse(values);
                }
                else
                    values = newValues;
            }

            return values;
        }

        /// <summary>
        /// ExtractBitValue : Return integer value of specified bit position in byte
        /// </summary>
        /// <param name="mpcProperty"></param>
        /// <returns>integer value of the bit</returns>       
        object ExtractBitValue(MPCProperty mpcProperty)
        {
            // Reads the whole byte that holds the field. A null reply yields null, which GetValue
            // passes on when the property has no byte count.
            Byte? value = ExtractReplyValue(mpcProperty.Allocation.MemAddress.Bank,
                                                    mpcProperty.Allocation.MemAddress.ByteField);
            if (value != null)
            {
                int bitIndex = mpcProperty.Allocation.MemAddress.BitField;
                int bitCount = mpcProperty.Allocation.Size.BitCount;
                // Takes bitCount bits starting at bitIndex out of the byte as a small number. The
                // scale check below lets a field above its maximum come back negative for the
                // listed names.
                int returnValue = Binary.ConvertBitsToByte(value.Value, bitIndex, bitCount);
                if (mpcProperty.Format.Scale != null)
                {
                    returnValue = Handle2SComplimentReadValue(mpcProperty, returnValue);
                }
                return returnValue;
            }
            return null;
        }

        /// <summary>
        /// ExtractMultipleByteValue :  Extracts Multiple Byte Values.
        /// </summary>
        /// <param name="mpcProperty"></param>
        /// <param name="valueSizeInBytes"></param>
        /// <returns>Bytes Values</returns>
        object ExtractMultipleByteValue(MPCProperty mpcProperty, byte valueSizeInBytes)
        {
            // Bytes whose read returns null stay 0, so a partly unavailable value is still
            // converted rather than reported as missing.
            Byte[] bytes = new Byte[(int)valueSizeInBytes];
            Int16 byteField = mpcProperty.Allocation.MemAddress.ByteField;

            for (int byteCounter = 0; byteCounter < valueSizeInBytes; byteCounter++)
            {
                Byte? valueRead = ExtractReplyValue(mpcProperty.Allocation.MemAddress.Bank, byteField);
               
                if (valueRead != null)
                    bytes[byteCounter] = valueRead.Value;

                // Addresses increase by one per byte within the same bank.
                byteField++;
            }

            // In network order the array is reversed, so the first byte read ends up last before
            // conversion.
            if (mpcProperty.Allocation.NetworkByteOrder)
                Array.Reverse(bytes);
            // The HexBytes type field is used when present, otherwise the Scale one. A multi-byte
            // property therefore needs one of the two, because Scale is dereferenced without a
            // check.
            if (mpcProperty.Format.HexBytes != null)
            {
                return Binary.ConvertBytesToValue(bytes, mpcProperty.Allocation.Size.ByteCount, mpcProperty.Format.HexBytes.TypeField);
            }
            else
                return Binary.ConvertBytesToValue(bytes, mpcProperty.Allocation.Size.ByteCount,mpcProperty.Format.Scale.TypeField);

        }

        #endregion Private Methods
    }
}
