/*
 * Checks that a byte block ends with a valid CRC of the bytes before it. The data constructor
 * reads the last two bytes as the stored big-endian CRC, computes CRC-16/CCITT-FALSE over the rest
 * with the static method, and logs an error on mismatch. CrcIsCorrect then compares the two
 * values. With no data, or fewer than two bytes, the stored and computed values are left unequal,
 * so the check reports failure.
 */
using System;
using log4net;
using NFCBaseLib.NfcDataTypes;

namespace NFCBaseLib.Nfc2
{
    public class CrcValidator
    {
        private static readonly ILog log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        public ByteArray OriginalData { get; }

        public ushort Crc { get; }

        public ushort CalculatedCrc { get; set; }

        public bool CrcIsCorrect { get { return Crc == CalculatedCrc; } }

        public CrcValidator() 
        {
            Crc = 0;
            CalculatedCrc = 1;
        }

        public CrcValidator(ByteArray data)
        {
            OriginalData = data;
            // For example, a 20-byte block keeps its CRC in bytes 18–19 and is checked over bytes
            // 0–17.
            if (data.Count >= 2)
            {
                Crc = data.GetUshort(data.Count - 2);

                CalculatedCrc = CalcCrc16CcittFalse(data, data.Count - 2);
                if (!CrcIsCorrect)
                {
                    log.Error(string.Format("Memory area with invalid CRC. Crc=0x{0:X4} expected CRC={1:X4}", Crc, CalculatedCrc));
                }
            }
            else
            {
                CalculatedCrc = 1;
            }
        }

        /// <summary>
        /// Uses polynomial 0x1021 and start value 0xFFFF, works most significant bit first and
        /// applies no final XOR; the check string "123456789" gives 0x29B1. len must not exceed
        /// Count, and len 0 returns 0xFFFF.
        /// </summary>
        public static ushort CalcCrc16CcittFalse(ByteArray data, int len)
        {
            ushort poly = 0x1021;
            ushort wCrc = 0xffff;
            ushort i;
            ushort j = 0;
            var crc = wCrc;
            for (i = 0; i < len; i++)
            {
                var v = (ushort)(0xff & data[j]);
                // XORs the top CRC byte with the input byte and moves the result to the high byte;
                // the eight shift-and-XOR rounds below then give that byte's contribution.
                var dv = (ushort)((ushort)(((crc >> 8) ^ v)) << 8);
                for (var b = 0; b < 8; b++)
                {
                    if ((dv & 0x8000) != 0)
                    {
                        dv = (ushort)(((ushort)(dv << 1)) ^ poly);
                    }
                    else
                    {
                        dv <<= 1;
                    }
                }
                // Shifting left by 8 drops the high byte, which is already folded into dv.
                crc = (ushort)(((crc << 8) ^ dv));
                j++;
            }
            return crc;
        }
    }
}
