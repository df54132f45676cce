namespace Syrovio.Tuner4TRONIC.Communication
{
    using System;
    
    /// <summary>
    /// Cyclic redundancy check.
    /// </summary>
    public class CRCCheck
    {
        /// <summary>
        /// CRC Calculation Information Structure
        /// </summary>
        private struct CRCCalcInfo
        {
           /// <summary>
           /// Byte Count
           /// </summary>
           public uint ByteCount;

           /// <summary>
           /// Value
           /// </summary>
           public uint Value;
        }

        /// <summary>
        /// CRC calculation info
        /// </summary>
        private CRCCalcInfo crcCalcInfo;

        /// <summary>
        /// CRC Checksum member
        /// </summary>
        private uint crcChecksum = 0xFFFFFFFF;

        /// <summary>
        /// CRC Lookup Table
        /// </summary>
        private uint[] crcLookupTable = new uint[]
                                       {
                                           0x0, 0x04c11db7, 0x09823b6e, 0x0d4326d9, 0x130476dc, 0x17c56b6b, 0x1a864db2,
                                           0x1e475005, 0x2608edb8, 0x22c9f00f, 0x2f8ad6d6, 0x2b4bcb61, 0x350c9b64,
                                           0x31cd86d3, 0x3c8ea00a, 0x384fbdbd
                                       };

        /// <summary>
        /// Initializes a new instance of the <see cref="CRCCheck" /> class.
        /// </summary>
        public CRCCheck()
        {
        }

        /// <summary>
        /// Initializes the CRC calculation.
        /// </summary>
        public void InitializeCRCCalculation()
        {
            // Only the running checksum is reset; bytes still buffered in crcCalcInfo remain.
            this.crcChecksum = 0xFFFFFFFF;
        }

        /// <summary>
        /// Resets the CRC Calculation.
        /// </summary>
        public void ResetCRCCalculation()
        {
            this.crcChecksum = 0xFFFFFFFF;
        }

        /// <summary>
        /// Calculates the CRC for remaining bytes.
        /// </summary>
        /// <param name="pdata">The pdata array input parameter for CRC calculation.</param>
        /// <param name="sizeByte">The sizeByte array length.</param>
        /// <returns>CRC value</returns>
        public uint CalculateCRCForRemainingBytes(byte[] pdata, uint sizeByte)
        {
            // Any failure, such as sizeByte exceeding pdata.Length, ends up as a return value of
            // 0, which cannot be told apart from a real checksum of 0.
            try
            {
                //// "X" is equal to n * 4 -> n * no.of bytes 
                //// sizeByte - X -> subarray
                ////
                //// example:
                //// sizeByte = 35, for( i= 0; i<= 8; i++) CRC_CalculateCrcForWord(pdataArray);
                //// ===>  subarray = sizeByte - X = CRC..(pdata, 35 - 32 = 3 )

                uint subIndex = 0;
                uint i = 0;
                this.ResetCRCCalculation();

                //// value of 4 represents no. of bytes in 32 bit integer
                for (i = sizeByte; i > 3; i -= 4)
                {
                    byte[] byteCount = new byte[4];

                    for (int ctr = 0; ctr < 4; ctr++)
                    {
                        byteCount[ctr] = pdata[ctr + subIndex];
                    }

                    this.ProcessCRCCalculation(BitConverter.ToUInt32(byteCount, 0));
                    subIndex = subIndex + 4;
                }

                // This leaves subIndex equal to sizeByte - i, the first byte of the tail; e.g. 35
                // - 3 = 32.
                subIndex = subIndex + ((sizeByte - subIndex) - i);

                // Tail bytes fill a partial word, which GetCRCChecksum then processes,
                // zero-padded.
                for (; i > 0; i--)
                {
                    this.LoadByteForCRCCalculation(pdata[subIndex]);
                    subIndex++;
                }

                // A buffer left by an earlier LoadByte/LoadWord call is mixed into this result as
                // well.
                return this.GetCRCChecksum();
            }
            catch (Exception)
            {
            }

            return 0;
        }

        /// <summary>
        /// Loads the Word For CRC Calculation - With N byte data.
        /// </summary>
        /// <param name="value">Word value</param>
        public void LoadWordForCRCCalculation(uint value)
        {
            // BitConverter is little-endian on the usual .NET platforms, so the word's low byte is
            // buffered first.
            byte[] data = BitConverter.GetBytes(value);
            for (int byteIndex = 0, bufferIndex = 0; byteIndex < 4; byteIndex++, bufferIndex++)
            {
                byte[] nearestBytes = BitConverter.GetBytes(this.crcCalcInfo.Value);
                // Each byte goes into the next free lane of the partial word, so words and bytes
                // can be mixed and the byte order is kept.
                nearestBytes[this.crcCalcInfo.ByteCount] = data[bufferIndex];
                this.crcCalcInfo.Value = BitConverter.ToUInt32(nearestBytes, 0);

                if (++this.crcCalcInfo.ByteCount == 4)
                {
                    this.ProcessCRCCalculation(this.crcCalcInfo.Value);
                    this.crcCalcInfo.Value = 0;
                    this.crcCalcInfo.ByteCount = 0;
                }
            }
        }

        /// <summary>
        /// Loads a byte for CRC calculation.
        /// </summary>
        /// <param name="value">Byte value</param>
        public void LoadByteForCRCCalculation(byte value)
        {
            var nearestBytes = BitConverter.GetBytes(this.crcCalcInfo.Value);
            nearestBytes[this.crcCalcInfo.ByteCount] = value;
            this.crcCalcInfo.Value = BitConverter.ToUInt32(nearestBytes, 0);

            // ByteCount stays within 0 to 3; it is reset as soon as it reaches 4.
            if (++this.crcCalcInfo.ByteCount == 4)
            {
                this.ProcessCRCCalculation(this.crcCalcInfo.Value);
                this.crcCalcInfo.Value = 0;
                this.crcCalcInfo.ByteCount = 0;
            }
        }

        /// <summary>
        /// Gets the CRC Checksum.
        /// </summary>
        /// <returns>CRC value</returns>
        public uint GetCRCChecksum()
        {
            // remaining bytes processing
            if (this.crcCalcInfo.ByteCount > 0)
            {
                this.ProcessCRCCalculation(this.crcCalcInfo.Value);
                this.crcCalcInfo.Value = 0;
                this.crcCalcInfo.ByteCount = 0;
            }

            return this.crcChecksum;
        }

        /// <summary>
        /// Processes the CRC Calculation.
        /// </summary>
        /// <param name="data">The CRC data input parameter.</param>
        /// <returns>CRC value</returns>
        private uint ProcessCRCCalculation(uint data)
        {
            // The word is XORed in whole and then shifted out through eight nibble lookups: 32
            // bits, MSB first, with no reflection or final XOR.
            this.crcChecksum = this.crcChecksum ^ data;

            this.crcChecksum = (this.crcChecksum << 4) ^ this.crcLookupTable[this.crcChecksum >> 28];
            this.crcChecksum = (this.crcChecksum << 4) ^ this.crcLookupTable[this.crcChecksum >> 28];
            this.crcChecksum = (this.crcChecksum << 4) ^ this.crcLookupTable[this.crcChecksum >> 28];
            this.crcChecksum = (this.crcChecksum << 4) ^ this.crcLookupTable[this.crcChecksum >> 28];
            this.crcChecksum = (this.crcChecksum << 4) ^ this.crcLookupTable[this.crcChecksum >> 28];
            this.crcChecksum = (this.crcChecksum << 4) ^ this.crcLookupTable[this.crcChecksum >> 28];
            this.crcChecksum = (this.crcChecksum << 4) ^ this.crcLookupTable[this.crcChecksum >> 28];
            this.crcChecksum = (this.crcChecksum << 4) ^ this.crcLookupTable[this.crcChecksum >> 28];

            return this.crcChecksum;
        }
    }
}
