/*
 * Wraps a growable list of bytes with the operations the memory models need: big-endian writing
 * and reading of 16- and 32-bit values, slicing by position, parsing from space-separated hex text
 * and rendering back to hex dumps. Left, Right and Mid copy their range into a new list from
 * List.GetRange, so changing a slice leaves the source unchanged. Equality compares contents
 * against any byte sequence, and the hash is built from the same bytes, so an instance must not
 * change while it serves as a dictionary key.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Text;

namespace Syrovio.Tuner4TRONIC.DataModel
{
    [SuppressMessage("StyleCop.CSharp.MaintainabilityRules", "*", Justification = "May impact calculations")]
    public class ByteArray : IEnumerable<byte>
    {
        /// <summary>
        /// Backing store that every public operation reads or writes directly.
        /// </summary>
        private List<byte> byteData;

        public ByteArray()
        {
            byteData = new List<byte>();
        }

        /// <summary>
        /// Capacity only preallocates space; Count stays 0 until bytes are added.
        /// </summary>
        public ByteArray(int capacity)
        {
            byteData = new List<byte>(capacity);
        }

        public ByteArray(IEnumerable<byte> data)
        {
            byteData = new List<byte>(data);
        }

        /// <summary>
        /// Fills with count copies of value, e.g. (0xFF, 3) gives FF FF FF; a negative count throws
        /// from the List constructor.
        /// </summary>
        public ByteArray(byte value, int count)
        {
            byteData = new List<byte>(count);
            for (int i = 0; i < count; i++)
            {
                byteData.Add(value);
            }
        }

        /// <summary>
        /// Adopts the given list without copying it; callers pass the fresh lists returned by
        /// GetRange.
        /// </summary>
        private ByteArray(List<byte> data)
        {
            byteData = data;
        }

        public int Count => byteData.Count;

        public byte this[int index]
        {
            get
            {
                return byteData[index];
            }

            set
            {
                byteData[index] = value;
            }
        }

        /// <summary>
        /// Casting to object makes the null test bypass this operator. Two nulls are equal, and
        /// null never equals an instance; otherwise Equals compares contents.
        /// </summary>
        public static bool operator ==(ByteArray arr1, ByteArray arr2)
        {
            if ((object)arr1 == null)
            {
                return (object)arr2 == null;
            }

            return arr1.Equals(arr2);
        }

        public static bool operator !=(ByteArray arr1, ByteArray arr2)
        {
            return !(arr1 == arr2);
        }

        /// <summary>
        /// Tokens of one or two characters become one byte, and longer tokens are decoded as a run
        /// of bytes: "0A 1B2 FF" yields 0A 01 B2 FF. A short non-hex token adds 00, while an
        /// invalid long token adds nothing, so bad input can change the resulting length.
        /// </summary>
        public static ByteArray FromString(string hexString)
        {
            var hexBytes = hexString.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);

            // Rough capacity estimate that only preallocates; the real length comes from the
            // tokens.
            var byteArray = new ByteArray((hexString.Length / 2) + 10);
            foreach (var s in hexBytes)
            {
                if (s.Length > 2)
                {
                    byteArray.AddRange(ConvertHexStringToByteArray(s));
                }
                else
                {
                    byteArray.Add(GetByteFromHexString(s));
                }
            }

            return byteArray;
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public IEnumerator<byte> GetEnumerator()
        {
            // The interface cast boxes the list's struct enumerator; enumeration still throws if
            // the list changes meanwhile.
            return (IEnumerator<byte>)byteData.GetEnumerator();
        }

        /// <summary>
        /// Accepts any IEnumerable&lt;byte&gt;, such as a byte[], and matches element by element in
        /// order, so lengths must also agree.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            var arr = obj as IEnumerable<byte>;
            if (arr == null)
            {
                return false;
            }

            return byteData.SequenceEqual(arr);
        }

        /// <summary>
        /// Folds each byte as hc*31+b starting from 19: bytes 01 02 give 19*31+1 = 590, then
        /// 590*31+2 = 18292.
        /// </summary>
        public override int GetHashCode()
        {
            int hc = 19;

            for (var i = 0; i < byteData.Count; ++i)
            {
                hc = (hc * 31) + byteData[i];
            }

            return hc;
        }

        public void Add(byte data)
        {
            byteData.Add(data);
        }

        /// <summary>
        /// High byte first: 0x1234 appends 12 then 34, the order GetUshort reads back.
        /// </summary>
        public void AddUshort(ushort data)
        {
            byteData.Add((byte)((data >> 8) & 0xff));
            byteData.Add((byte)(data & 0xff));
        }

        /// <summary>
        /// Also big-endian: 0x01020304 appends 01 02 03 04, which GetUInt32 reverses.
        /// </summary>
        public void AddUInt32(UInt32 data)
        {
            byteData.Add((byte)((data >> 24) & 0xff));
            byteData.Add((byte)((data >> 16) & 0xff));
            byteData.Add((byte)((data >> 8) & 0xff));
            byteData.Add((byte)(data & 0xff));
        }

        public void AddRange(IEnumerable<byte> data)
        {
            byteData.AddRange(data);
        }

        public void Clear()
        {
            byteData.Clear();
        }

        /// <summary>
        /// Unlike Mid there is no clipping; GetRange throws if count is negative or exceeds Count.
        /// </summary>
        public ByteArray Left(int count)
        {
            return new ByteArray(byteData.GetRange(0, count));
        }

        /// <summary>
        /// Takes the last count bytes, e.g. with Count 10, Right(3) copies indices 7 to 9.
        /// </summary>
        public ByteArray Right(int count)
        {
            return new ByteArray(byteData.GetRange(byteData.Count - count, count));
        }

        /// <summary>
        /// Clips at the end instead of throwing: with Count 10, Mid(8, 5) returns 2 bytes and
        /// Mid(10, 1) or Mid(12, 1) returns an empty array. A negative startAddress still throws
        /// from GetRange.
        /// </summary>
        public ByteArray Mid(int startAddress, int count)
        {
            if (startAddress > Count)
            {
                return new ByteArray();
            }

            count = Math.Min(count, Count - startAddress);
            return new ByteArray(byteData.GetRange(startAddress, count));
        }

        /// <summary>
        /// Reads big-endian, so bytes 12 34 give 0x1234 = 4660; index+1 must be inside the list.
        /// </summary>
        public ushort GetUshort(int index)
        {
            return (ushort)(byteData[index + 1] + (byteData[index] << 8));
        }

        public uint GetUInt32(int index)
        {
            return (uint)(byteData[index + 3] + (byteData[index + 2] << 8) + (byteData[index + 1] << 16) + (byteData[index] << 24));
        }

        /// <summary>
        /// Overwrites in place and never grows the list, so both positions must already exist.
        /// </summary>
        public void SetUshort(int index, ushort data)
        {
            byteData[index] = (byte)((data >> 8) & 0xff);
            byteData[index + 1] = (byte)(data & 0xff);
        }

        public void Copy(int startIndex, ByteArray data)
        {
            // Writes data into this buffer starting at startIndex; it throws if it does not fit.
            for (int i = 0; i < data.Count; i++)
            {
                byteData[startIndex + i] = data.byteData[i];
            }
        }

        public byte[] ToArray()
        {
            return byteData.ToArray();
        }

        /// <summary>
        /// BitConverter yields "0A-1B-FF"; replacing the dashes gives "0A 1B FF", the form
        /// FromString parses.
        /// </summary>
        public override string ToString()
        {
            return BitConverter.ToString(byteData.ToArray()).Replace("-", " ");
        }

        /// <summary>
        /// Line count is rounded up: 20 bytes at 8 per line give 3 lines at offsets 0, 8 and 16,
        /// the last with 4 bytes. With includeAddress, each line starts with (offset +
        /// startAddress) as four hex digits followed directly by the bytes. The last line has no
        /// newline, an empty array gives an empty string, and bytesPerLine 0 throws
        /// DivideByZeroException.
        /// </summary>
        public string FormatToString(int bytesPerLine, bool includeAddress, int startAddress)
        {
            StringBuilder sb;
            var iter = Count / bytesPerLine + ((Count % bytesPerLine) > 0 ? 1 : 0);

            sb = new StringBuilder((Count * 3) + (iter * 5) + 50);

            int currentAddress = 0;

            for (int count = 0; count < iter; count++)
            {
                var b = Mid(currentAddress, bytesPerLine);

                if (includeAddress)
                {
                    sb.Append((currentAddress + startAddress).ToString("X4"));
                }

                if (count < iter - 1)
                {
                    sb.AppendLine(b.ToString());
                }
                else
                {
                    sb.Append(b.ToString());
                }

                currentAddress += bytesPerLine;
            }

            return sb.ToString();
        }

        /// <summary>
        /// Any conversion failure, such as non-hex text, becomes 0 instead of an exception.
        /// </summary>
        private static byte GetByteFromHexString(string hexByte)
        {
            try
            {
                return Convert.ToByte(hexByte, 16);
            }
            catch (Exception)
            {
                return 0;
            }
        }

        /// <summary>
        /// Odd lengths get a leading zero, so "ABC" is read as 0A BC; any decode failure returns an
        /// empty array.
        /// </summary>
        private static byte[] ConvertHexStringToByteArray(string hexString)
        {
            try
            {
                if ((hexString.Length % 2) != 0)
                {
                    hexString = hexString.Insert(0, "0");
                }

                return Convert.FromHexString(hexString);
            }
            catch (Exception)
            {
                return new byte[0];
            }
        }
    }
}
