/*
 * Fixed Int16 addresses into NFC tag memory, as either 4-byte block numbers or byte offsets. Bank
 * 0 starts at block 0x40, which is byte 0x100, where its GTIN field begins.
 */
using System;

namespace Syrovio.Tuner4TRONIC.Communication
{
    public static class NFCRegisterMemoryPredefinedConstants
    {
        public const Int16 BytesPerBlock = 4;

        /// <summary>
        /// Bytes 0 and 3 both fall in the first 4-byte block, before the CRC fields start at byte
        /// 4.
        /// </summary>
        public const Int16 ECGPowerOnOffByteAddress = 0;

        public const Int16 NewRFDataByteAddress = 3;
 
        /// <summary>
        /// CRC Checksums 
        /// </summary>
        public const Int16 QUASIConstantDataCRCStartByteAddress = 4;

        /// <summary>
        /// Follows the quasi-constant CRC: 4 + IndividualCRCDataLength (4) = 8.
        /// </summary>
        public const Int16 FrequentlyChangingDataCRCStartByteAddress = 8;

        public const Int16 IndividualCRCDataLength = 4;

        /// <summary>
        /// Block 0x40 times BytesPerBlock (4) gives byte 0x100, the GTIN start.
        /// </summary>
        public const Int16 MemoryBank0StartBlockAddress = 0x40;

        /// <summary>
        /// Seven blocks span 28 bytes, 0x100 to 0x11B, which covers every bank 0 field below
        /// through 0x111.
        /// </summary>
        public const Int16 MemoryBank0TotalBlocks = 0x7;

        public const Int16 MemoryBank0GTINStartByteAddress = 0x100;

        public const Int16 MemoryBank0GTINLengthInBytes = 0x6;

        /// <summary>
        /// GTIN occupies 0x100–0x105, so the firmware version bytes follow at 0x106 and 0x107.
        /// </summary>
        public const Int16 MemoryBank0FWMajorVerByteAddress = 0x106;

        public const Int16 MemoryBank0FWMinorVerByteAddress = 0x107;

        public const Int16 MemoryBank0SerialNumStartByteAddress = 0x108;

        public const Int16 MemoryBank0SerialNumLengthInBytes = 0x8;

        /// <summary>
        /// The serial number spans 0x108–0x10F, so the hardware version starts right after it.
        /// </summary>
        public const Int16 MemoryBank0HWMajorVerByteAddress = 0x110;

        public const Int16 MemoryBank0HWMinorVerByteAddress = 0x111;

        /// <summary>
        /// Each version field above is one byte wide.
        /// </summary>
        public const Int16 MemoryBank0VersionLengthInBytes = 0x01;

        /// <summary>
        /// For NFC V1, The Max datablocks are 512. 
        /// </summary>
        public const Int16 NFCMaxDataBlocksSupported = 512;
    }
}
