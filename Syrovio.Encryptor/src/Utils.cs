using System;


namespace Syrovio.Encryptor
{
    /// <summary>
    /// Contains helper methods.
    /// </summary>
    internal static class Utils
    {
        /// <summary>
        /// One call folds a single 32-bit word into the running state, most significant bits first.
        /// Callers chain the returned state into the next call. There is no bit reflection and no
        /// final XOR.
        /// </summary>
        internal static uint Crc32(uint crcState, uint data)
        {
            uint state = crcState;

            state ^= data;
            // Eight steps of four bits each consume all 32 bits. The shift by 28 always yields 0
            // to 15, so the index stays inside the table.
            state = (state << 4) ^ CrcTable[state >> 28];
            state = (state << 4) ^ CrcTable[state >> 28];
            state = (state << 4) ^ CrcTable[state >> 28];
            state = (state << 4) ^ CrcTable[state >> 28];
            state = (state << 4) ^ CrcTable[state >> 28];
            state = (state << 4) ^ CrcTable[state >> 28];
            state = (state << 4) ^ CrcTable[state >> 28];
            state = (state << 4) ^ CrcTable[state >> 28];

            return state;
        }

        /// <summary>
        /// Returns a specific nibble inside a value.
        /// </summary>
        /// <typeparam name="T">Must be an integral type</typeparam>
        /// <param name="t">The extended datatype</param>
        /// <param name="nibblePos">The position to be returned. 
        /// No pre or post handling of this ensures the correctness. Value 0 is the 4 LSB.</param>
        /// <returns>value of the Nibble or undefined read due to uncheck position</returns>
        /// <remarks>
        /// 0xFEBC9876.GetNibble(3) == 0x9
        /// 0xFEBC9876.GetNibble(2) == 0x8 
        /// 0xFEBC9876.GetNibble(1) == 0x7
        /// 0xFEBC9876.GetNibble(0) == 0x6
        /// </remarks>
        internal static byte GetNibble<T>(this T t, int nibblePos) where T : struct, IConvertible
        {
            // For a ushort only positions 0 to 3 hold data, and higher positions return 0.
            nibblePos *= 4; // 4 bits per nibble 
            return (byte)(t.ToInt64(System.Globalization.CultureInfo.CurrentCulture) >> nibblePos & 0xF);
        }

        /// <summary>
        /// The table has one entry for each 4-bit value, matching the index range used in Crc32.
        /// </summary>
        internal static UInt32[] CrcTable = 
			{
				0x00000000, 0x04C11DB7, 0x09823B6E, 0x0D4326D9,
				0x130476DC, 0x17C56B6B, 0x1A864DB2, 0x1E475005,
				0x2608EDB8, 0x22C9F00F, 0x2F8AD6D6, 0x2B4BCB61,
				0x350C9B64, 0x31CD86D3, 0x3C8EA00A, 0x384FBDBD
			};
    }
}
