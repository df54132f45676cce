using System;
using Syrovio.Encryptor;

namespace Syrovio.Encryptor.Tests
{
    public class PinTests
    {
        [Fact]
        public void EncryptXorsWithMaskAndReversesNibbles()
        {
            // 1234 = 0x04D2; ^ 0xA5A5 = 0xA177; nibbles reversed = 0x771A
            Assert.Equal((ushort)0x771A, Pin.Encrypt(1234));
            Assert.Equal((ushort)0, Pin.Encrypt(0));
        }

        [Fact]
        public void EncryptRejectsPinAboveMaximum()
        {
            Assert.Throws<ArgumentOutOfRangeException>(() => Pin.Encrypt(10000));
        }

        [Fact]
        public void EncryptMskRunsCrc32OverKeyValueAndSuffix()
        {
            // bitwise CRC-32 (poly 0x04C11DB7, MSB first) over 0xC7FC5F80, the value and 0x06230302
            Assert.Equal(0xF6F15B21u, Pin.EncryptMsk(0x12345678));
        }
    }
}
