/*
 * Compares the byte frames CmdBuilder builds, the values ResponseDecoder picks out of answers, the
 * CRC checks of CrcValidator and ByteArray.FromString parsing against fixed hex strings.
 */
using NFCBaseLib.Nfc2;
using NFCBaseLib.NfcDataTypes;
using NFCBaseLib.NfcReader;

namespace NFCBaseLib.Tests
{
    public class CommandTests
    {
        private static CmdBuilder Builder()
        {
            // Reversed UID of E0 02 4E 11 22 33 44 55: the manufacturer code 02 is at index 6.
            return new CmdBuilder(4) { NfcTagUidReverse = ByteArray.FromString("55 44 33 22 11 4E 02 E0") };
        }

        [Theory]
        [InlineData(true, "010038021F22205544332211 4E02E0 23")]
        [InlineData(false, "010038021F2A205544332211 4E02E0 2301")]
        public void ReadSingleBlockSetsFlagsUidAndAddress(bool shortFrame, string expected)
        {
            // Address 0x123 appears only as its low byte 23 in the short frame and as 23 01, low
            // byte first, in the long one; one byte earlier in the frame differs too, 22 against
            // 2A.
            Assert.Equal(ByteArray.FromString(expected), Builder().ReadSingleBlock(0x123, shortFrame, shortFrame));
        }

        [Fact]
        public void WriteSingleBlockPutsDataAfterLongAddress()
        {
            var cmd = Builder().WriteSingleBlock(2, ByteArray.FromString("AABBCCDD"), false, false);
            // The six bytes from index 15 are the two-byte block address 2, low byte first,
            // followed by the four data bytes.
            Assert.Equal(ByteArray.FromString("0200 AABBCCDD"), cmd.Mid(15, 6));
        }

        [Fact]
        public void ConfigurationCommandsCarryTheManufacturerCodeBeforeTheUid()
        {
            // Command A0 is followed by the manufacturer code 02 taken from the reversed UID, then
            // the whole reversed UID, then the parameter 7.
            Assert.Equal(ByteArray.FromString("A0 02 55443322114E02E0 07"), Builder().ReadConfiguration(7).Mid(6, 11));
        }

        [Fact]
        public void DecoderSkipsStatusByteAndFindsIcCodeBeforeCrc()
        {
            var rd = new ResponseDecoder();
            // The decoder drops the leading status byte and the two trailing CRC bytes; the IC
            // code is the byte just before the last two.
            Assert.Equal(ByteArray.FromString("01020304"), rd.ReadSingleBlockResponse(ByteArray.FromString("00 01020304 FFFF"), 4));
            Assert.Equal(0x4E, rd.GetSystemInformationIcCodeResponse(ByteArray.FromString("00 0F 4E 1234")));
            Assert.False(rd.PresentSectorPasswordResponse(ByteArray.FromString("01 0F")));
        }

        [Fact]
        public void CrcIsCcittFalseBigEndianOverTheBytesBeforeIt()
        {
            var data = new ByteArray(System.Text.Encoding.ASCII.GetBytes("123456789"));
            // 0x29B1 is the well-known CRC-16/CCITT-FALSE check value for "123456789"; appended
            // high byte first, it makes the validator accept the frame, and one flipped bit makes
            // it reject it.
            Assert.Equal(0x29B1, CrcValidator.CalcCrc16CcittFalse(data, 9));
            data.AddUshort(0x29B1);
            Assert.True(new CrcValidator(data).CrcIsCorrect);
            data[0] ^= 1;
            Assert.False(new CrcValidator(data).CrcIsCorrect);
        }

        [Fact]
        public void FromStringReadsLongTokensAsSeveralBytes()
        {
            // "A0B" has an odd number of digits and is read as 0A 0B, so it is padded at the
            // front.
            Assert.Equal(new byte[] { 0x01, 0x0A, 0x0B, 0x0C, 0x0D }, ByteArray.FromString("01 A0B 0C0D").ToArray());
        }
    }
}
