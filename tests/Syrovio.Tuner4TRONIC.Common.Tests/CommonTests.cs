/*
 * Checks the shared helpers of the Common assembly against fixed expectations. It covers
 * interface-type family matching, the read-only file check, config ID validation, and key and
 * password conversions between hex, decimal and binary text. It also covers time-to-number scaling
 * under a foreign culture, the enum numbers that other assemblies depend on, and which
 * DuplexCommunicator instances get a notification. The unqualified helper calls reach
 * ApplicationConstants through the using static directive. Tests that change process-wide state,
 * such as file attributes or the current culture, put it back in a finally block.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Syrovio.Tuner4TRONIC.Common;
using static Syrovio.Tuner4TRONIC.Common.ApplicationConstants;

namespace Syrovio.Tuner4TRONIC.Common.Tests
{
    public class CommonTests
    {
        /// <summary>
        /// The cases expect DALI to match DALI2 and NFC to match NFC3, but NFC2 not to match NFC3.
        /// In the fifth case the same two types are listed in swapped order and still match, so
        /// order within the arrays must not matter.
        /// </summary>
        [Theory]
        [InlineData(new[] { ProgInterfaceType.DALI }, new[] { ProgInterfaceType.DALI2 }, true)]
        [InlineData(new[] { ProgInterfaceType.NFC }, new[] { ProgInterfaceType.NFC3 }, true)]
        [InlineData(new[] { ProgInterfaceType.NFC2 }, new[] { ProgInterfaceType.NFC3 }, false)]
        [InlineData(new[] { ProgInterfaceType.OSRSER }, new[] { ProgInterfaceType.DALI }, false)]
        [InlineData(new[] { ProgInterfaceType.DALI, ProgInterfaceType.NFC }, new[] { ProgInterfaceType.NFC, ProgInterfaceType.DALI }, true)]
        [InlineData(new[] { ProgInterfaceType.OSRSER }, new[] { ProgInterfaceType.OSRSER }, true)]
        public void CompareInterfaceTypeMatchesFamilies(ProgInterfaceType[] source, ProgInterfaceType[] target, bool expected)
        {
            Assert.Equal(expected, ApplicationHelper.CompareInterfaceType(source, target));
        }

        [Fact]
        public void CheckFileIsReadOnlyFollowsTheFileAttribute()
        {
            // GetTempFileName creates an empty file on disk, so the first check sees an existing,
            // writable file.
            string file = Path.GetTempFileName();
            try
            {
                Assert.False(CheckFileIsReadOnly(file));
                File.SetAttributes(file, FileAttributes.ReadOnly);
                Assert.True(CheckFileIsReadOnly(file));
            }
            finally
            {
                // The ReadOnly flag is cleared first because File.Delete throws
                // UnauthorizedAccessException on a read-only file, which would leave the temp file
                // behind.
                File.SetAttributes(file, FileAttributes.Normal);
                File.Delete(file);
            }

            // Once the file is deleted, the check is expected to return false rather than throw.
            Assert.False(CheckFileIsReadOnly(file));
        }

        /// <summary>
        /// Only letters and digits pass. GetInvalidConfigID is expected to mark the disallowed
        /// character with ●, so "AB-1" comes back as "AB●1", while a valid ID comes back unchanged.
        /// </summary>
        [Theory]
        [InlineData("Lamp12", true, "Lamp12")]
        [InlineData("AB-1", false, "AB●1")]
        public void ConfigIdAllowsOnlyLettersAndDigits(string id, bool valid, string shown)
        {
            Assert.Equal(valid, CheckValidConfigID(id));
            Assert.Equal(shown, GetInvalidConfigID(id));
        }

        [Fact]
        public void KeysConvertBetweenHexAndDecimalBytes()
        {
            // "0x01020AFF" splits into the bytes 0x01, 0x02, 0x0A and 0xFF, which become "1", "2",
            // "10" and "255". Converting that list back must give the same prefixed, upper-case
            // string.
            List<string> parts = ConvertMasterKeyAndServiceKeyin4BytesDecimalValue("0x01020AFF");
            Assert.Equal(new[] { "1", "2", "10", "255" }, parts);
            Assert.Equal("0x01020AFF", ConvertDecimalValueTo4BytesHexValue(parts));
            // A two-byte password is padded on the left with zero bytes to four bytes: 0x1234
            // becomes 0x00001234.
            Assert.Equal("0x00001234", Convert2BytePWDInto4ByteValue("0x1234"));
            Assert.Equal(5, ConvertBinaryValueToDecimalValue(ConvertDecimalValueToBinaryValue(5)));
        }

        [Fact]
        public void OddHexDigitsAndNegativeIntKeepTheirValue()
        {
            // An odd number of hex digits is read as if a leading zero were present, so "abc"
            // gives 0x0a, 0xbc and no nibble is lost. The second argument is the byte count.
            Assert.Equal(new byte[] { 0x05 }, Binary.ConvertHexStringToBytes("5", 1));
            Assert.Equal(new byte[] { 0x0a, 0xbc }, Binary.ConvertHexStringToBytes("abc", 2));
            // With the "xsd:int" type, a four-byte value keeps its sign.
            Assert.Equal(-5, Binary.ConvertValueTo("-5", 4, "xsd:int"));
        }

        [Fact]
        public void TimeScaleDoesNotDependOnTheCulture()
        {
            CultureInfo before = CultureInfo.CurrentCulture;
            // es-ES uses a comma as its decimal separator, so any culture-dependent formatting or
            // parsing inside the conversions would change the results.
            CultureInfo.CurrentCulture = new CultureInfo("es-ES");
            try
            {
                var time = new DateTime(2024, 1, 1, 13, 30, 0);
                // 13:30 is 13 hours plus half an hour, giving 13.5. ADTimeToDouble is expected to
                // give 1.5 for the same time.
                Assert.Equal(13.5, time.TimeToDouble());
                Assert.Equal(1.5, time.ADTimeToDouble());
            }
            finally
            {
                CultureInfo.CurrentCulture = before;
            }
        }

        [Fact]
        public void NumbersOtherPartsRelyOnAreKept()
        {
            // exit codes of the console, interface numbers of the programming API, reader type bytes
            Assert.Equal(0, (int)ReturnCode.DeviceProgrammedSuccess);
            // DeviceProgrammedSuccess has the same value 0 as Success, so the two names compare
            // equal.
            Assert.Equal(ReturnCode.Success, ReturnCode.DeviceProgrammedSuccess);
            Assert.Equal(500, (int)ReturnCode.NoDeviceConnected);
            Assert.Equal(new[] { 1, 2, 4 }, new[] { (int)ProgInterfaceType.DALI, (int)ProgInterfaceType.OSRSER, (int)ProgInterfaceType.NFC });
            Assert.Equal(new byte[] { 61, 77, 86, 45 }, new[] { (byte)FEIGReatderTypes.PRH101, (byte)FEIGReatderTypes.MR102, (byte)FEIGReatderTypes.CPR30, (byte)FEIGReatderTypes.LR1002 });
        }

        [Fact]
        public void DuplexCommunicatorDeliversToTheCatchersOfTheSameConfiguration()
        {
            // The sender and the catcher share one configuration Guid. The third communicator has
            // the catcher's name but a different Guid.
            System.Guid guid = System.Guid.NewGuid();
            var sender = new DuplexCommunicator(guid, "OperatingCurrentVM");
            var catcher = new DuplexCommunicator(guid, "AstroDimVM");
            var other = new DuplexCommunicator(System.Guid.NewGuid(), "AstroDimVM");
            var received = new List<string>();
            catcher.NotifyChanged += (s, e) => received.Add("catcher");
            other.NotifyChanged += (s, e) => received.Add("other");

            // The target is the Guid text followed by the receiver's name. The first call reaches
            // a registered catcher and returns true. The second names a receiver nobody
            // registered, so it returns false. Only "catcher" is recorded, so the communicator
            // with the same name but another Guid, and the sender itself, get nothing.
            Assert.True(sender.OnChanged(1, new FeatureEventArgs("OC", new[] { "OperatingCurrent" }, new[] { guid + "AstroDimVM" })));
            Assert.False(sender.OnChanged(1, new FeatureEventArgs("OC", new[] { "OperatingCurrent" }, new[] { guid + "StepDim3DIMVM" })));
            Assert.Equal(new[] { "catcher" }, received);
        }
    }
}
