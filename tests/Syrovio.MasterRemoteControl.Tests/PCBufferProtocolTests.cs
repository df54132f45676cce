/*
 * Checks PCBufferProtocol, which packs entries of id, command and data into a buffer that starts
 * with their count and holds three bytes per entry, and checks the per-mode lock bytes of Key,
 * made of flags and the key id.
 */
using System;
using System.IO;
using System.Linq;
using Syrovio.MasterRemoteControl.KeyDefinition;
using Syrovio.MasterRemoteControl.Protocol;

namespace Syrovio.MasterRemoteControl.Tests
{
    public class PCBufferProtocolTests
    {
        [Fact]
        public void EncodePacksCountThenThreeBytesPerEntryAndDecodesBack()
        {
            var entries = new[] { new PCBufferProtocol.Entry(0xA5, 0x3F, 0x04), new PCBufferProtocol.Entry(0x01, 0x02, 0x05) };

            byte[] buffer = PCBufferProtocol.Encode(entries);

            // start(1) id(8) command(6) data(8) stop(1), most significant first; stop = inverse of data bit 0
            Assert.Equal(new byte[] { 0x02, 0xD2, 0xFE, 0x09 }, buffer.Take(4).ToArray());
            // The first entry traces as start 1, id A5, command 3F, data 04 and stop 1, and one
            // count byte plus two entries of 3 bytes give 7.
            Assert.Equal(7, buffer.Length);
            Assert.Equal(entries, PCBufferProtocol.Decode(buffer));
        }

        [Fact]
        public void DecodeRejectsEntryWithWrongStopBit()
        {
            // Data bit 0 is 0 here, so the stop bit must be 1, but its bit is cleared.
            Assert.Throws<InvalidDataException>(() => PCBufferProtocol.Decode(new byte[] { 0x01, 0xD2, 0xFE, 0x08 }));
        }

        [Fact]
        public void EncodeRejectsMoreEntriesThanFit()
        {
            var entries = Enumerable.Repeat(new PCBufferProtocol.Entry(1, 1, 1), PCBufferProtocol.MaxNumberOfProtocolItems + 1);
            Assert.Throws<InsufficientMemoryException>(() => PCBufferProtocol.Encode(entries));
        }

        [Fact]
        public void KeyLockBytesAreFlagsLittleEndianThenKeyId()
        {
            var key = new Key(Keys.PC_modes_1, KeyFlags.IsUsedKey | KeyFlags.IsPC1Key, KeyFlags.None, KeyFlags.IsShortPressKey);

            // PC_modes_1 has id 51; the flags are two bytes low first, so the Manual flags read
            // 0x8800 and the Record short-press flag reads 0x0010.
            Assert.Equal(new byte[] { 0x00, 0x88, 51 }, key[KeyModes.Manual]);
            Assert.Equal(new byte[] { 0x10, 0x00, 51 }, key[KeyModes.Record]);

            key.IsAvailable = false;
            // Clearing IsAvailable drops bit 0x8000 from the Manual flags, leaving 0x0800.
            Assert.Equal(new byte[] { 0x00, 0x08, 51 }, key[KeyModes.Manual]);
        }
    }
}
