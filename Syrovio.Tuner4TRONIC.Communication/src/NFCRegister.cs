using System;

namespace Syrovio.Tuner4TRONIC.Communication
{
    /// <summary>
    /// NFC Register
    /// </summary>
    public struct NFCRegister
    {
        /// <summary>
        /// Bytes
        /// </summary>
        public byte Bytes;

        /// <summary>
        /// Start Address
        /// </summary>
        public int StartAddress;

        /// <summary>
        /// Initializes a new instance of the <see cref="NFCRegister" /> struct.
        /// </summary>
        /// <param name="startAddress">Address</param>
        /// <param name="bytes">Bytes</param>
        public NFCRegister(int startAddress, byte bytes)
        {
            this.StartAddress = startAddress;
            this.Bytes = bytes;
        }

        /// <summary>
        /// Gets the data block address.
        /// </summary>
        /// <param name="byteAddress">The byte address.</param>
        /// <returns>NFC data block address</returns>
        public static short GetDataBlockAddress(short byteAddress)
        {
            // Blocks are 4 bytes; e.g. byte 262 maps to block 65.
            return (short)Math.Floor(byteAddress / (double)4);
        }

        /// <summary>
        /// Gets the total number of data blocks.
        /// </summary>
        /// <param name="byteStartAddress">Start address of the byte.</param>
        /// <param name="byteEndAddress">End address of the byte.</param>
        /// <returns>Number of NFC Data Blocks</returns>
        public static short GetTotalNumberOfDataBlocks(short byteStartAddress, short byteEndAddress)
        {
            short startDataBlock = NFCRegister.GetDataBlockAddress(byteStartAddress);
            // Counts from the start of the first block up to the end address, rounded up; e.g. 262
            // to 273 gives ceil((273-256)/4) = 5. The byte cast wraps above 255.
            return (byte)Math.Ceiling((byteEndAddress - (startDataBlock * 4)) / (double)4);
        }
    }
}
