/*
 * Checks the CRC-16/CCITT-FALSE helper and its trailing-checksum validator on ByteArray, the hex
 * parsing, big-endian reads, slicing and equality of ByteArray, and that TagContent keeps a 64-bit
 * GTIN at byte offset 28 through parse and restore.
 */
using System.Text;
using Syrovio.Tuner4TRONIC.DataModel;

namespace Syrovio.Tuner4TRONIC.DataModel.Tests
{
    public class CrcAndByteArrayTests
    {
        [Fact]
        public void CrcValidatorChecksTrailingCcittFalseChecksum()
        {
            var data = new ByteArray(Encoding.ASCII.GetBytes("123456789"));
            // "123456789" is the usual check string for CRC-16/CCITT-FALSE, and 0x29B1 is its
            // check value.
            Assert.Equal(0x29B1, CrcValidator.CalcCrc16CcittFalse(data, data.Count));

            // The validator expects the checksum as the last two bytes. Flipping one data bit
            // afterwards must make the check fail.
            data.AddUshort(0x29B1);
            Assert.True(new CrcValidator(data).CrcIsCorrect);

            data[0] ^= 1;
            Assert.False(new CrcValidator(data).CrcIsCorrect);
        }

        [Fact]
        public void ByteArrayParsesHexTokensAndReadsBigEndian()
        {
            // Tokens are split on spaces. "ABC" gives 0x0A, 0xBC, and "zz" is expected to give a
            // single 0x00.
            ByteArray bytes = ByteArray.FromString("12 ABC zz 3");

            Assert.Equal(new byte[] { 0x12, 0x0A, 0xBC, 0x00, 0x03 }, bytes.ToArray());
            Assert.Equal(0x0ABC, bytes.GetUshort(1));
            // Mid is expected to stop at the end: from index 3, only 2 of the 10 requested bytes
            // exist.
            Assert.Equal(2, bytes.Mid(3, 10).Count);
            Assert.True(bytes == new ByteArray(new byte[] { 0x12, 0x0A, 0xBC, 0x00, 0x03 }));
        }

        [Fact]
        public void TagContentKeepsEveryBitOfTheGtin()
        {
            var bytes = new byte[52];
            System.BitConverter.GetBytes(4062172061767ul).CopyTo(bytes, 28);
            var data = new ByteArray(bytes);
            var content = new TagContent();

            content.UpdateContent(data);

            Assert.Equal(4062172061767ul, content.Gtin.Value);
            content.Gtin.Value = 4062172061766ul;
            Assert.Equal(4062172061766ul, System.BitConverter.ToUInt64(content.RestoreDataAll().ToArray(), 28));
        }
    }
}
