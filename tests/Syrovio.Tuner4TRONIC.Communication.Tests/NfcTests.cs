/*
 * Runs the NFCv1, v2 and v3 readers and the v3 writer against TagImage, a DispatchProxy that
 * implements INFCUnit by serving transponder reads and writes from a 256-byte array, four bytes
 * per block. Each test lays out tag bytes, either directly or through Put, which appends a
 * CRC-16/CCITT-FALSE after the data. It then starts an asynchronous read or write and waits on an
 * event the component raises. Assertions check either the decoded tag object or the bytes left in
 * the array.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using Syrovio.Tuner4TRONIC.Common;
using Syrovio.Tuner4TRONIC.DataModel;

namespace Syrovio.Tuner4TRONIC.Communication.Tests
{
    /// <summary>
    /// NFC reader whose tag memory is a byte array of the test.
    /// </summary>
    public class TagImage : DispatchProxy
    {
        /// <summary>
        /// Tag memory as 64 blocks of four bytes; block n starts at byte n*4, which is the address
        /// arithmetic Invoke uses.
        /// </summary>
        public byte[] Memory { get; } = new byte[256];

        /// <summary>
        /// DispatchProxy.Create builds a generated subclass of TagImage that implements INFCUnit,
        /// so the returned unit and the image are one object; the cast recovers the TagImage view
        /// whose Memory the test fills and inspects.
        /// </summary>
        public static INFCUnit Create(out TagImage image)
        {
            INFCUnit unit = Create<INFCUnit, TagImage>();
            image = (TagImage)(object)unit;
            return unit;
        }

        /// <summary>
        /// Every INFCUnit call arrives here by method name; only reads and writes touch Memory, and
        /// every other call simply succeeds.
        /// </summary>
        protected override object Invoke(MethodInfo method, object[] args)
        {
            // The last argument slot is treated as the status parameter; DispatchProxy copies
            // writes to args back into by-ref parameters, so callers see FEIGStatus.None.
            args[args.Length - 1] = FEIGStatusInfo.FEIGStatus.None;
            if (method.Name == "ReadTransponder")
            {
                // args[0] is the first block and args[1] the block count; for block 3 and count 2
                // the result maps byte addresses 12 to 19 to their Memory values.
                return Enumerable.Range((int)args[0] * 4, (int)args[1] * 4).ToDictionary(x => (short)x, x => Memory[x]);
            }

            if (method.Name == "ProgramTransponder" && args[1] is ByteArray data)
            {
                // Writes the data from the block's first byte on; data longer than four bytes runs
                // on into the following blocks.
                data.ToArray().CopyTo(Memory, (int)args[0] * 4);
            }

            return method.ReturnType == typeof(bool) ? (object)true : null;
        }
    }

    public class NfcTests
    {
        private static readonly NFCTagInfo TagInfo = new NFCTagInfo { SerialNumber = "E004010000000001" };

        /// <summary>
        /// Writes the data followed by its CRC-16/CCITT-FALSE, appended with AddUshort, at a byte
        /// address, so n data bytes occupy n+2 bytes of Memory.
        /// </summary>
        internal static void Put(TagImage image, int address, params byte[] data)
        {
            var bytes = new ByteArray(data);
            bytes.AddUshort(CrcValidator.CalcCrc16CcittFalse(bytes, bytes.Count));
            bytes.ToArray().CopyTo(image.Memory, address);
        }

        [Fact]
        public void Nfcv3ContentIsReadUpdatedWrittenAndVerifiedWithoutTouchingTheAccessCodes()
        {
            INFCUnit unit = TagImage.Create(out TagImage image);
            // Byte i holds i+1 for i up to 0x33, so bytes 24 and 25 are 0x19 and 0x1A, and any
            // byte left untouched can be recognised afterwards.
            Enumerable.Range(0, 0x34).ToList().ForEach(i => image.Memory[i] = (byte)(i + 1));
            ECGDescription ecg = Descriptions.Ecg("NFC3", Descriptions.Property("NFC3:Current", ApplicationConstants.ProgInterfaceType.NFC, 0, 24, 2, "500", "xsd:unsignedShort"));
            var tag = new NFCv3Tag();
            var reader = new NFCv3DataReader(ecg, unit, TagInfo);
            var read = new ManualResetEventSlim();
            reader.ReadCompleteTag += read.Set;
            var writer = new NFCv3DataWriter(ecg, unit, TagInfo);
            var results = new List<PageProcessResult>();
            // An AutoResetEvent clears itself on each successful wait, so each WaitOne below needs
            // a fresh ProcessCompleted from the next stage.
            var step = new AutoResetEvent(false);
            writer.ProcessCompleted += (sender, e) => { results.Add(e.Result); step.Set(); };

            reader.ReadTagContentDataToTagObject(tag);
            Assert.True(read.Wait(5000));
            // 0x1A19 is bytes 0x19 and 0x1A taken low byte first.
            Assert.Equal(0x1A19ul, tag.TagContent.Current.Value);

            writer.UpdateTagSubDevicesData(tag, ApplicationConstants.ProgrammingModes.OEM);
            Assert.True(step.WaitOne(5000));
            writer.WriteAllData(tag);
            Assert.True(step.WaitOne(5000));
            writer.VerifyAllData(tag);
            Assert.True(step.WaitOne(5000));

            Assert.Equal(new[] { PageProcessResult.UpdateSubdevicesComplete, PageProcessResult.CompletedWithoutVerify, PageProcessResult.Completed }, results);
            // The default 500 is 0x01F4, written low byte first at byte 24.
            Assert.Equal(new byte[] { 0xF4, 0x01 }, image.Memory.Skip(24).Take(2));
            // Bytes 12 to 15 and 48 to 51 still hold their initial i+1 values, so the writer left
            // those blocks alone.
            Assert.Equal(new byte[] { 13, 14, 15, 16 }, image.Memory.Skip(12).Take(4));
            Assert.Equal(new byte[] { 49, 50, 51, 52 }, image.Memory.Skip(48).Take(4));
        }

        [Fact]
        public void Nfcv1ReadTakesTheWholeBlockOfAPropertyThatStartsInsideIt()
        {
            INFCUnit unit = TagImage.Create(out TagImage image);
            image.Memory[14] = 0x12;
            image.Memory[15] = 0x34;
            // The two-byte property starts at byte 14, in the middle of block 3 (bytes 12 to 15),
            // so the reader has to fetch that block from byte 12.
            ECGDescription ecg = Descriptions.Ecg("OTConfig-0", Descriptions.Property("OTConfig-0:Current", ApplicationConstants.ProgInterfaceType.NFC, 0, 14, 2, "0", "xsd:unsignedShort"));
            var tag = new NFCv1Tag();
            var reader = new NFCv1DataReader(ecg, unit, TagInfo);
            var read = new ManualResetEventSlim();
            reader.ReadComplete += read.Set;

            reader.ReadAllMemoryBanksDataToTagObject(tag);

            Assert.True(read.Wait(5000));
            Assert.Equal(new byte[] { 0x12, 0x34 }, new[] { tag.ConfigData[14], tag.ConfigData[15] });
        }

        [Theory]
        [InlineData(0xA3, true, true)]
        [InlineData(0x00, true, false)]
        [InlineData(0xA3, false, true)]
        public void Nfcv2ReaderTakesTheTableOfContentAndThePowerStateFromTheTag(int status, bool tocCrcIsCorrect, bool isOn)
        {
            INFCUnit unit = TagImage.Create(out TagImage image);
            // device identification register: GTIN, versions, 1 memory bank, status register at 0x30
            Put(image, 0, 0x01, 0, 0, 0, 0, 0, 7, 2, 1, 2, 1, 1, 0, 0x30, 0, 0x38, 0, 0x50);
            // The identification register is 18 data bytes plus CRC, ending at 0x13. The table of
            // content therefore starts at 0x14, where six bytes and their CRC fill 0x14 to 0x1B.
            // Its last two data bytes give 0x0040 as the bank's base address.
            Put(image, 0x14, 0x00, 0x01, 0x02, 0x04, 0x00, 0x40);
            // Status register: the theory expects 0xA3 to read as switched on and 0x00 as switched
            // off.
            Put(image, 0x30, (byte)status, 0x00);
            // 0x1B is the last CRC byte of the table of content, so inverting it breaks only that
            // CRC.
            image.Memory[0x1B] ^= (byte)(tocCrcIsCorrect ? 0 : 0xFF);
            var reader = new NFCv2DataReader(Descriptions.Ecg("Mode-0"), unit, TagInfo);
            var tag = new NFCv2Tag();
            bool? tocRead = null;
            var done = new ManualResetEventSlim();
            reader.ReadComplete += () => { tocRead = true; done.Set(); };
            reader.ReadFailed += () => { tocRead = false; done.Set(); };

            reader.ReadDeviceIdentificationRegisterDataToTagObject(tag);
            // Drops any signal left by the identification read, so the wait below ends on the
            // event of the table of content read.
            done.Reset();
            reader.ReadTableOfContentDataToTagObject(tag);

            Assert.True(done.Wait(5000));
            Assert.Equal(tocCrcIsCorrect, tocRead);
            Assert.Equal(1, ((NFCv2DeviceIdentificationRegister)tag.DeviceIdentificationRegister).MemoryBankCount);
            // The third case shows the power state still reads as on when the table of content CRC
            // is broken.
            Assert.Equal(isOn, reader.CheckIfNFCECGIsON(tag, NFCDataFormatVersion.NFCv2, out FEIGStatusInfo.FEIGStatus operationStatus));
            if (tocCrcIsCorrect)
            {
                Assert.Equal(0x40, tag.TableOfContent.ContentTable.Single().MbBaseAddress);
            }
        }
    }
}
