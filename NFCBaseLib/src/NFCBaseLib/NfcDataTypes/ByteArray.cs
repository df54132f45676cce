/*
 * Wraps a growable List<byte> as a byte buffer with big-endian 16- and 32-bit accessors, slicing,
 * content-based equality and hex text conversion in both directions. Left, Right and Mid return
 * new instances over GetRange copies, but Mid returns this same instance for a full range.
 * Equality and hashing both walk every byte, so equal contents give equal hashes. FromString
 * splits on spaces and sends each token to one of two private parsers, which log and substitute a
 * value on bad input instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using log4net;

namespace NFCBaseLib.NfcDataTypes
{
    public class ByteArray : IEnumerable<byte>
    {
        private static readonly ILog log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
        private List<byte> _data;

        public int Count
        {
            get { return _data.Count; }
        }

        public ByteArray()
        {
            _data = new List<byte>();
        }

        public ByteArray(int capacity)
        {
            _data = new List<byte>(capacity);
        }

        public ByteArray(IEnumerable<byte> data)
        {
            _data = new List<byte>(data);
        }

        /// <summary>
        /// For example, (0xFF, 4) gives FF FF FF FF. A negative count throws from the List capacity
        /// constructor.
        /// </summary>
        public ByteArray(byte value, int count)
        {
            _data = new List<byte>(count);
            for (var i = 0; i < count; i++)
            {
                _data.Add(value);
            }
        }

        /// <summary>
        /// Adopts the list without copying it. The slicing methods pass fresh GetRange results, so
        /// the new instance does not share a list with its source.
        /// </summary>
        private ByteArray(List<byte> data)
        {
            _data = data;
        }

        public byte this[int index]
        {
            get { return _data[index]; }
            set { _data[index] = value; }
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public IEnumerator<byte> GetEnumerator()
        {
            return _data.GetEnumerator();
        }

        public override bool Equals(object obj)
        {
            // NULL and type checking
            if (obj == null)
            {
                return false;
            }
            // Optimization for a common success case.
            if (ReferenceEquals(this, obj))
            {
                return true;
            }
            // Any IEnumerable<byte> is compared by content, so a ByteArray equals a byte[] or
            // List<byte> that holds the same bytes in the same order.
            var value = obj as IEnumerable<byte>;
            if (value == null)
            {
                return false;
            }
            return _data.SequenceEqual(value);
        }

        public static bool operator ==(ByteArray arr1, ByteArray arr2)
        {
            // The cast to object keeps this null test from calling the operator again. Two nulls
            // compare equal; one null and one instance do not.
            if ((object) arr1 == null)
            {
                return (object) arr2 == null;
            }
            return arr1.Equals(arr2);
        }

        public static bool operator !=(ByteArray arr1, ByteArray arr2)
        {
            return !(arr1 == arr2);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Starts at 19 and multiplies by 31 before adding each byte, wrapping on overflow:
                // [1, 2] gives 19*31+1 = 590, then 590*31+2 = 18292.
                var hash = 19;
                for (var i = 0; i < _data.Count; i++)
                {
                    hash = hash * 31 + _data[i];
                }
                return hash;
            }
        }

        public void Add(byte data)
        {
            _data.Add(data);
        }

        public void AddUshort(ushort data)
        {
            // Writes the most significant byte first: 0x1234 appends 12 then 34, the order
            // GetUshort reads.
            _data.Add((byte) (data >> 8 & 0xFF));
            _data.Add((byte) (data & 0xFF));
        }

        public void AddUInt32(uint data)
        {
            // 0x12345678 appends 12 34 56 78.
            _data.Add((byte) (data >> 24 & 0xFF));
            _data.Add((byte) (data >> 16 & 0xFF));
            _data.Add((byte) (data >> 8 & 0xFF));
            _data.Add((byte) (data & 0xFF));
        }

        public void AddRange(IEnumerable<byte> data)
        {
            _data.AddRange(data);
        }

        public void Clear()
        {
            _data.Clear();
        }

        public ByteArray Left(int count)
        {
            // Returns a copy and throws if count exceeds Count.
            return new ByteArray(_data.GetRange(0, count));
        }

        public ByteArray Right(int count)
        {
            // Takes the last count bytes: Right(2) on five bytes returns indices 3 and 4.
            return new ByteArray(_data.GetRange(_data.Count - count, count));
        }

        public ByteArray Mid(int startAddress, int count)
        {
            // A start past the end gives an empty array. A start equal to Count also gives an
            // empty array, because count is clipped to zero below.
            if (startAddress > Count)
            {
                return new ByteArray();
            }
            // There are a few special cases that are particularly common. Return this straight away if possible.
            if (startAddress == 0 && count == Count)
            {
                // The caller then shares this instance, so changes to the result also change the
                // source.
                return this;
            }
            // Clips count to the bytes that remain: Mid(8, 4) on 10 bytes returns 2 bytes.
            count = Math.Min(count, Count - startAddress);
            return new ByteArray(_data.GetRange(startAddress, count));
        }

        public ushort GetUshort(int index)
        {
            // Needs index + 1 < Count. Bytes 12 34 read as 0x1234.
            return (ushort) ((_data[index + 1]) + (_data[index] << 8));
        }

        public uint GetUInt32(int index)
        {
            // The byte at index is the most significant: 12 34 56 78 reads as 0x12345678.
            return
                (uint)
                    ((_data[index + 3]) +
                     (_data[index + 2] << 8) +
                     (_data[index + 1] << 16) +
                     (_data[index] << 24));
        }

        public void SetUshort(int index, ushort data)
        {
            // Overwrites two existing bytes in the order GetUshort reads them and never grows the
            // list.
            _data[index] = (byte) ((data >> 8) & 0xFF);
            _data[index + 1] = (byte) (data & 0xFF);
        }

        /// <summary>
        /// Writes data into this array starting at startIndex; this array must already
        /// hold that range.
        /// </summary>
        public void Copy(int startIndex, ByteArray data)
        {
            for (var i = 0; i < data.Count; i++)
            {
                // An index past the end throws, but only after the earlier bytes have already been
                // written.
                _data[startIndex + i] = data._data[i];
            }
        }

        public byte[] ToArray()
        {
            return _data.ToArray();
        }

        public List<byte> ToList()
        {
            // Returns the backing list itself, so changes made through it change this array;
            // ToArray returns a copy instead.
            return _data;
        }

        public override string ToString()
        {
            // Bytes 0A 1B are rendered as "0A 1B".
            return BitConverter.ToString(_data.ToArray()).Replace("-", " ");
        }


        public string ToString(string separator)
        {
            return BitConverter.ToString(_data.ToArray()).Replace("-", separator);
        }

        public string FormatToString(int bytesPerLine, bool includeAddress, int startAddress = 0)
        {
            // Rounds the line count up: 20 bytes at 8 per line give lines of 8, 8 and 4 bytes,
            // addressed 0000, 0008 and 0010 when startAddress is 0. The last line has no line
            // break, and a bytesPerLine of 0 throws DivideByZeroException.
            var lines = Count / bytesPerLine + (Count % bytesPerLine > 0 ? 1 : 0);
            var sb = new StringBuilder(Count * 3 + lines * 5 + 50);
            var pos = 0;
            for (var line = 0; line < lines; line++)
            {
                var lineArray = Mid(pos, bytesPerLine);
                if (includeAddress)
                {
                    sb.Append(string.Format("{0:X4}  ", pos + startAddress));
                }
                if (line < lines - 1)
                {
                    sb.AppendLine(lineArray.ToString());
                }
                else
                {
                    sb.Append(lineArray.ToString());
                }
                pos += bytesPerLine;
            }
            return sb.ToString();
        }

        public static ByteArray FromString(string hexString)
        {
            // Tokens longer than two characters are read as runs of hex digits and shorter ones as
            // a single byte: "01 0203 A" gives 01 02 03 0A.
            var byteStrings = hexString.Split(new[] {' '}, StringSplitOptions.RemoveEmptyEntries);
            var result = new ByteArray(hexString.Length / 2 + 10);
            foreach (var str in byteStrings)
            {
                if (str.Length > 2)
                {
                    result.AddRange(ConvertHexStringToByteArray(str));
                }
                else
                {
                    result.Add(GetByteFromHexString(str));
                }
            }
            return result;
        }

        private static byte[] ConvertHexStringToByteArray(string hexString)
        {
            try
            {
                // For example, "ABC" becomes "0ABC", which gives 0A BC.
                if (hexString.Length % 2 != 0)
                {
                    // Extremely unlikely situation that the hexString has an odd number of digits
                    // Pad with a leading 0
                    hexString = hexString.Insert(0, "0");
                }
                return Convert.FromHexString(hexString);
            }
            catch (Exception e)
            {
                log.Error("Error converting hex string " + hexString, e);
                // A bad long token adds no bytes to the result.
                return new byte[] { };
            }
        }

        private static byte GetByteFromHexString(string hexByte)
        {
            try
            {
                return Convert.ToByte(hexByte, 16);
            }
            catch (Exception e)
            {
                log.Error("Error converting hex string " + hexByte, e);
                // A bad short token still adds one zero byte, so each short token always yields
                // exactly one byte.
                return 0;
            }
        }
    }
}
