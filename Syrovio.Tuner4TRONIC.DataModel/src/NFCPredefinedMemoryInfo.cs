namespace Syrovio.Tuner4TRONIC.DataModel
{
    using System;

    /// <summary>
    /// Struct NFCPredefinedMemoryInfo
    /// </summary>
    public struct NFCPredefinedMemoryInfo
    {
        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="NFCPredefinedMemoryInfo"/> struct.
        /// </summary>
        /// <param name="startAddress">The start address.</param>
        /// <param name="length">The length.</param>
        public NFCPredefinedMemoryInfo(int startAddress, byte length)
            : this()
        {
            StartAddress = startAddress;
            Length = length;
        }

        /// <summary>
        /// NFC Memory info will be given as byte. As NFC reads memory in blocks, i.e. 4 bytes, corresponding address must be calculated
        /// </summary>
        /// <param name="byteAddress">The byte address.</param>
        /// <returns>The block address.</returns>
        public static short GetDataBlockAddress(short byteAddress)
        {
            // Integer division by four blocks, e.g. byte address 9 maps to block 2.
            return (short)(Math.Floor(byteAddress / 4d));
        }


        /// <summary>
        /// NFC Memory info will be given as byte. As NFC reads memory in blocks, i.e. 4 bytes, total number of blocks must be calculated
        /// </summary>
        public static short GetTotalNumberOfDataBlocks(short byteStartAddress, short byteEndAddress)
        {
            // The count is measured from the start of the block holding the start address, not
            // from the start byte itself.
            short dataBlockStart = GetDataBlockAddress(byteStartAddress);
            // Example: start 5, end 13 gives block 1, then (13 - 4) / 4 = 2.25, rounded up to 3
            // blocks. The result passes through byte, so counts above 255 wrap.
            return ((byte)Math.Ceiling((byteEndAddress - (dataBlockStart * 4)) / 4d));
        }
        #endregion

        public byte Length;

        public int StartAddress;
    }
}
