/*
 * Tests NFCv2DataWriter against in-memory tags and a TagImage, with no reader attached. Msk lays
 * out an MSK-0 sub device in bank 0: password slots at bytes 0 and 4, four-byte permissions at 8
 * and 12, and one-byte confirm flags at 16 and 17. Each test starts a password update, a password
 * check followed by an update, or a failure counter reset. It then waits up to five seconds for
 * ProcessCompleted, because results are reported through that event.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Syrovio.Tuner4TRONIC.Common;
using Syrovio.Tuner4TRONIC.DataModel;

namespace Syrovio.Tuner4TRONIC.Communication.Tests
{
    public class NFCv2DataWriterTests
    {
        private const ApplicationConstants.ProgInterfaceType Nfc = ApplicationConstants.ProgInterfaceType.NFC;

        /// <summary>
        /// Passwords are typed xsd:MSKPassword and permissions xsd:long. All allocations use the
        /// NFC interface.
        /// </summary>
        private static ECGDescription Msk(string masterPwd, string servicePwd)
        {
            return Descriptions.Ecg("MSK-0",
                                    Descriptions.Property("MSK-0:MasterPwd", Nfc, 0, 0, 4, masterPwd, "xsd:MSKPassword"),
                                    Descriptions.Property("MSK-0:ServicePwd", Nfc, 0, 4, 4, servicePwd, "xsd:MSKPassword"),
                                    Descriptions.Property("MSK-0:PermUser", Nfc, 0, 8, 4, "7", "xsd:long"),
                                    Descriptions.Property("MSK-0:PermService", Nfc, 0, 12, 4, "7", "xsd:long"),
                                    Descriptions.Property("MSK-0:MasterPwdConfirm", Nfc, 0, 16, 1, "0"),
                                    Descriptions.Property("MSK-0:ServicePwdConfirm", Nfc, 0, 17, 1, "0"));
        }

        /// <summary>
        /// After the update, each listed property must still point at its original byte. That is 4
        /// for ServicePwd and 8 for PermUser, checked in Maintenance and User modes.
        /// </summary>
        [Theory]
        [InlineData(ApplicationConstants.ProgrammingModes.Maintenance, "MSK-0:ServicePwd", 4)]
        [InlineData(ApplicationConstants.ProgrammingModes.User, "MSK-0:PermUser", 8)]
        [InlineData(ApplicationConstants.ProgrammingModes.User, "MSK-0:ServicePwd", 4)]
        public void PasswordUpdateLeavesTheAddressesOfTheLockPropertiesAsTheyWere(ApplicationConstants.ProgrammingModes mode, string pgmName, short byteField)
        {
            ECGDescription ecg = Msk("0x00000000", "0x00000000");
            // A tag with one zeroed bank of 32 bytes, which covers the 18 bytes Msk lays out.
            var tag = new NFCv2Tag { MemoryBanks = new List<MemoryBank> { new MemoryBank { Data = new ByteArray(new byte[32]) } } };
            var writer = new NFCv2DataWriter(ecg, TagImage.Create(out _), new NFCTagInfo { SerialNumber = "E004010000000001" });
            var done = new ManualResetEventSlim();
            // Only UpdatePasswordComplete sets the event; any other result is ignored.
            writer.ProcessCompleted += (sender, e) => { if (e.Result == PageProcessResult.UpdatePasswordComplete) done.Set(); };

            writer.UpdateTagPasswordData(tag, "0", false, mode);

            Assert.True(done.Wait(5000));
            // The allocation is read after the update, so any move of the address made during the
            // update would show here.
            Assert.Equal(byteField, ecg.SubDevices.Single().PropertyList.Single(x => x.PgmName == pgmName).Allocation.MemAddress.ByteField);
        }

        [Fact]
        public void MaintenanceUpdateWithTheFileCodeWritesTheFilesServicePasswordIntoTheServiceSlot()
        {
            ECGDescription ecg = Msk("0x11111111", "0x22222222");
            // the tag is protected: both password slots hold the encrypted service password of the file
            byte[] stored = BitConverter.GetBytes(Syrovio.Encryptor.Pin.EncryptMsk(0x22222222)).Reverse().ToArray();
            // The bank holds the stored password at bytes 0 and 4, followed by 24 zero bytes, for
            // 32 bytes in all.
            var tag = new NFCv2Tag { MemoryBanks = new List<MemoryBank> { new MemoryBank { Data = new ByteArray(stored.Concat(stored).Concat(new byte[24]).ToArray()) } } };
            var writer = new NFCv2DataWriter(ecg, TagImage.Create(out _), new NFCTagInfo { SerialNumber = "E004010000000001" });
            var results = new List<PageProcessResult>();
            // An AutoResetEvent, so each WaitOne consumes exactly one ProcessCompleted and the
            // check and the update are waited on separately.
            var step = new AutoResetEvent(false);
            writer.ProcessCompleted += (sender, e) => { results.Add(e.Result); step.Set(); };

            // The check must report PasswordMatching before the update is started.
            writer.VerifyPasswordProtection("", true, false, ApplicationConstants.ProgrammingModes.Maintenance, tag);
            Assert.True(step.WaitOne(5000));
            writer.UpdateTagPasswordData(tag, "", true, ApplicationConstants.ProgrammingModes.Maintenance);
            Assert.True(step.WaitOne(5000));

            Assert.Equal(new[] { PageProcessResult.PasswordMatching, PageProcessResult.UpdatePasswordComplete }, results);
            // After the update, bytes 4 to 7 hold the file's service password 0x22222222 as
            // written, not the encrypted bytes that were stored there.
            Assert.Equal(new byte[] { 0x22, 0x22, 0x22, 0x22 }, tag.MemoryBanks[0].Data.Mid(4, 4).ToArray());
        }

        [Fact]
        public void ResetOfTheFailureCountersClearsTheCountersAfterAReadOnlyValue()
        {
            // Total is read-only and sits at bytes 2 and 3, between Counter1 at bytes 0 and 1 and
            // Counter2 at bytes 4 and 5.
            MPCProperty total = Descriptions.Property("ValData205-0:Total", Nfc, 0, 2, 2, "0", "xsd:unsignedShort");
            total.AccessType = "R";
            ECGDescription ecg = Descriptions.Ecg("ValData205-0",
                                                  Descriptions.Property("ValData205-0:Counter1", Nfc, 0, 0, 2, "0", "xsd:unsignedShort"),
                                                  total,
                                                  Descriptions.Property("ValData205-0:Counter2", Nfc, 0, 4, 2, "0", "xsd:unsignedShort"));
            var tag = new NFCv2Tag
            {
                TableOfContent = new TableOfContent(new ByteArray(new byte[] { 0x00, 0x01, 0x02, 0x08, 0x00, 0x40 })),
                StatusRegister = new NFCv2StatusRegister(),
                MemoryBanks = new List<MemoryBank> { new MemoryBank { Data = new ByteArray(Enumerable.Repeat((byte)0xFF, 8).ToArray()) } },
            };
            // The image comes out of Create, and the writer writes into its Memory.
            var writer = new NFCv2DataWriter(ecg, TagImage.Create(out TagImage image), new NFCTagInfo { SerialNumber = "E004010000000001" });
            PageProcessResult? result = null;
            var done = new ManualResetEventSlim();
            writer.ProcessCompleted += (sender, e) => { result = e.Result; done.Set(); };

            writer.WriteResetFailureCounters(tag);

            Assert.True(done.Wait(5000));
            Assert.Equal(PageProcessResult.Completed, result);
            // In the six bytes from offset 0x40, both counters become zero. The read-only Total
            // between them keeps 0xFF 0xFF.
            Assert.Equal(new byte[] { 0x00, 0x00, 0xFF, 0xFF, 0x00, 0x00 }, image.Memory.Skip(0x40).Take(6));
        }
    }
}
