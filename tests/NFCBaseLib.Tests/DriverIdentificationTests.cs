/*
 * Writes tag files for the simulated reader and reads them back through Identificator or
 * NfcReader. Three memory layouts must each decode to the GTIN plus two numbers, and a missing tag
 * must give null. Unaligned reads and writes must act on whole blocks. Each test writes its own
 * file first; Dispose clears the variable and deletes the file, so a later test without a tag
 * finds none.
 */
using System;
using System.IO;
using System.Linq;
using NFCBaseLib.NfcDataTypes;
using NFCBaseLib.NfcReader;
using NFCBaseLib.NfcReader.Exceptions;
using NfcDriverIdentification;
using Reader = NFCBaseLib.NfcReader.NfcReader;

namespace NFCBaseLib.Tests
{
    /// <summary>
    /// Reads tags of the simulated reader; the tag file is named by NFC_TAG_FILE, so these tests share
    /// one class and run one after the other.
    /// </summary>
    public class DriverIdentificationTests : IDisposable
    {
        /// <summary>
        /// The 13-digit GTIN needs more than 32 bits, so it is a long, but it fits into the six
        /// bytes that each tag layout stores.
        /// </summary>
        private const long Gtin = 4052899123456;
        private readonly string _file = Path.GetTempFileName();

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("NFC_TAG_FILE", null);
            File.Delete(_file);
        }

        /// <summary>
        /// Writes a tag file: UID, IC reference, then the memory from address 0.
        /// </summary>
        private void LayTag(string uid, byte icRef, byte[] memory)
        {
            // The UID and IC reference go on the first line and the memory follows as one hex run;
            // the tag loader ignores the whitespace.
            File.WriteAllText(_file, uid + " " + icRef.ToString("X2") + "\n" + Convert.ToHexString(memory));
            Environment.SetEnvironmentVariable("NFC_TAG_FILE", _file);
        }

        private static DriverInfo ReadDriver()
        {
            // Connect, read and disconnect run in this order, and the result is kept before
            // Disconnect.
            var id = new Identificator();
            id.Connect(0);
            var info = id.ReadDriver(0);
            id.Disconnect();
            return info;
        }

        [Fact]
        public void Nfc1TagIsDecodedFromBlockAt0x100()
        {
            var memory = new byte[0x114];
            // The six low bytes of the GTIN are stored most significant first from 0x100; bytes
            // 0x106 and 0x110 give the 7 and 1 in the expected string.
            BitConverter.GetBytes(Gtin).Take(6).Reverse().ToArray().CopyTo(memory, 0x100);
            memory[0x106] = 7;
            memory[0x110] = 1;
            LayTag("E0024E1122334455", 0x4E, memory);
            Assert.Equal(Gtin + "-7-1", ReadDriver().ToString());
        }

        [Fact]
        public void Nfc2TagIsDecodedWhenTheCrcHolds()
        {
            var data = new ByteArray(0, 18);
            // Bytes 1 to 6 hold the GTIN big-endian and byte 0 stays 0; the CRC over the 18 bytes
            // is appended, giving 20 bytes or five blocks.
            for (var i = 0; i < 6; i++) data[6 - i] = (byte)(Gtin >> (8 * i));
            data[7] = 3;
            data[9] = 2;
            data.AddUshort(NFCBaseLib.Nfc2.CrcValidator.CalcCrc16CcittFalse(data, 18));
            LayTag("E0024E1122334455", 0x4E, data.ToArray());
            Assert.Equal(Gtin + "-3-2", ReadDriver().ToString());
        }

        [Fact]
        public void Nfc3ChipIsDecodedLittleEndianAt0x1C()
        {
            var memory = new byte[0x24];
            memory[0x1C] = 2;
            memory[0x1D] = 5;
            // BitConverter gives the low byte first on a little-endian machine, so here the GTIN
            // is stored least significant first from 0x1E.
            BitConverter.GetBytes(Gtin).Take(6).ToArray().CopyTo(memory, 0x1E);
            // Only the UID and IC reference differ from the other tags, so they are what leads the
            // reader to this layout.
            LayTag("E005B80102030405", 0x00, memory);
            Assert.Equal(Gtin + "-5-2", ReadDriver().ToString());
        }

        [Fact]
        public void NoTagGivesNull()
        {
            Assert.Null(ReadDriver());
        }

        [Fact]
        public void UnalignedReadCutsBytesOutOfWholeBlocksAndWriteKeepsNeighbours()
        {
            LayTag("E0024E1122334455", 0x4E, Enumerable.Range(0, 16).Select(i => (byte)i).ToArray());
            var reader = new Reader();
            reader.Connect(0);
            Assert.True(reader.DetectTag());
            // Read(2, 6) spans blocks 0 and 1, and Read(14, 2) takes the tail of block 3.
            Assert.Equal(new byte[] { 2, 3, 4, 5, 6, 7 }, reader.Read(2, 6).ToArray());
            Assert.Equal(new byte[] { 14, 15 }, reader.Read(14, 2).ToArray());
            reader.Write(5, new ByteArray(new byte[] { 0xAA, 0xBB }));
            // The write at 5 changes bytes 5 and 6 of block 1, while bytes 4 and 7 in the same
            // block keep their values.
            Assert.Equal(new byte[] { 4, 0xAA, 0xBB, 7 }, reader.Read(4, 4).ToArray());
            // Address 16 is the first byte past the four blocks, so the simulated tag answers
            // command 0x20 with error 0x10.
            var e = Assert.Throws<NfcReaderException>(() => reader.Read(16, 4));
            Assert.Equal("Tag Error: Command 0x20 / Error Byte 0x10", e.Message);
        }
    }
}
