namespace Syrovio.Tuner4TRONIC.DataModel
{
    using System.Linq;

    /// <summary>
    /// The lamp operating time is stored one 4 bit digit per byte, protected by a Hamming (8,4)
    /// code: the low nibble holds the digit, the high nibble three parity bits and the overall parity.
    /// </summary>
    public static class OperatingTimeCalculation
    {
        /// <summary>
        /// Encodes a 4 bit value into a byte with error correction bits.
        /// </summary>
        public static byte CalcDataPlusEccFromValue(byte value)
        {
            int d0 = value & 1, d1 = (value >> 1) & 1, d2 = (value >> 2) & 1, d3 = (value >> 3) & 1;
            int p0 = d0 ^ d1 ^ d3, p1 = d0 ^ d2 ^ d3, p2 = d1 ^ d2 ^ d3;
            int code = (value & 0x0F) | (p0 << 4) | (p1 << 5) | (p2 << 6);
            int overall = p0 ^ p1 ^ p2 ^ d0 ^ d1 ^ d2 ^ d3;
            return (byte)(code | (overall << 7));
        }

        /// <summary>
        /// Decodes a byte into the 4 bit value whose code word is nearest, which corrects one flipped bit.
        /// </summary>
        public static byte CalcValueFromDataPlusEcc(byte dataPlusEcc)
        {
            return (byte)Enumerable.Range(0, 16).OrderBy(value => BitCount(CalcDataPlusEccFromValue((byte)value) ^ dataPlusEcc)).First();
        }

        private static int BitCount(int value)
        {
            int count = 0;
            for (; value != 0; value >>= 1)
            {
                count += value & 1;
            }

            return count;
        }
    }
}
