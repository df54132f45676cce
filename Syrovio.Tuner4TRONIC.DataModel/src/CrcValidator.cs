/*
 * Checks a block whose last two bytes hold a CRC-16/CCITT-FALSE (polynomial 0x1021, start 0xFFFF,
 * MSB first, no final XOR) over all preceding bytes. The data constructor reads the stored value
 * and computes the expected one, and CrcIsCorrect compares them unless IsCRCCheckNotSupported
 * forces true.
 */
using System;
using Syrovio.Tuner4TRONIC.DataModel.Helper;

namespace Syrovio.Tuner4TRONIC.DataModel
{
    public class CrcValidator
    {
        /// <summary>
        /// Different defaults make CrcIsCorrect false for an instance built without data.
        /// </summary>
        public CrcValidator()
        {
            Crc = 0x0000;
            CalculatedCrc = 0x0001;
        }

        public CrcValidator(ByteArray data)
        {
            // Blocks under two bytes leave both values at 0, so CrcIsCorrect reports true.
            if (data.Count < 2)
            {
                return;
            }
            Crc = data.GetUshort(data.Count - 2);
            CalculatedCrc = CalcCrc16CcittFalse(data, data.Count - 2);

            var test = CrcIsCorrect;
        }

        public ushort Crc               //from data
        {
            get;
            set;
        } = 0;

        public ushort CalculatedCrc     //calculated from data
        {
            get;
            set;
        } = 0;

        public bool CrcIsCorrect
        {
            get
            {
                if (IsCRCCheckNotSupported)
                {
                    return true;
                }

                return (Crc == CalculatedCrc);
            }
        }

        public bool IsCRCCheckNotSupported { get; set; } = false;

        public static UInt16 CalcCrc16CcittFalse(ByteArray data, int len)
        {
            ushort poly = 0x1021;
            int seed = 0xFFFF;
            UInt16 x;
            int dataPosition = 0;
            UInt16 crc = (UInt16)seed;

            // Each byte is XORed into crc's high byte and shifted through the polynomial eight
            // times; the standard check string "123456789" gives 0x29B1.
            for(x = 0; x < len; x++)
            {
                UInt16 data1 = (ushort)(0x00FF & data[dataPosition]);
                UInt16 data2 = (ushort)((((ushort)((ushort)(crc >> 8) ^ data1)) & 0xFF) << 8);
                
                for (UInt16 i = 0; i < 8; i++)
                {
                    if (0 != (data2 & 0x8000))
                    {
                        data2 = (UInt16)((data2 << 1) ^ poly);
                    }
                    else
                    {
                        data2 <<= 1;
                    }
                }

                crc = (UInt16)((crc<<8) ^ data2);
                dataPosition++;
            }

            return crc;
        }
    }
}
