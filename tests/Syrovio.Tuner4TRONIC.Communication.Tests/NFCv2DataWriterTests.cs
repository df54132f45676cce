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

        [Theory]
        [InlineData(ApplicationConstants.ProgrammingModes.Maintenance, "MSK-0:ServicePwd", 4)]
        [InlineData(ApplicationConstants.ProgrammingModes.User, "MSK-0:PermUser", 8)]
        [InlineData(ApplicationConstants.ProgrammingModes.User, "MSK-0:ServicePwd", 4)]
        public void PasswordUpdateLeavesTheAddressesOfTheLockPropertiesAsTheyWere(ApplicationConstants.ProgrammingModes mode, string pgmName, short byteField)
        {
            ECGDescription ecg = Descriptions.Ecg("MSK-0",
                                                  Descriptions.Property("MSK-0:MasterPwd", Nfc, 0, 0, 4, "0x00000000", "xsd:MSKPassword"),
                                                  Descriptions.Property("MSK-0:ServicePwd", Nfc, 0, 4, 4, "0x00000000", "xsd:MSKPassword"),
                                                  Descriptions.Property("MSK-0:PermUser", Nfc, 0, 8, 4, "7", "xsd:unsignedInt"),
                                                  Descriptions.Property("MSK-0:PermService", Nfc, 0, 12, 4, "7", "xsd:unsignedInt"),
                                                  Descriptions.Property("MSK-0:MasterPwdConfirm", Nfc, 0, 16, 1, "0"),
                                                  Descriptions.Property("MSK-0:ServicePwdConfirm", Nfc, 0, 17, 1, "0"));
            var tag = new NFCv2Tag { MemoryBanks = new List<MemoryBank> { new MemoryBank { Data = new ByteArray(new byte[32]) } } };
            var writer = new NFCv2DataWriter(ecg, TagImage.Create(out _), new NFCTagInfo { SerialNumber = "E004010000000001" });
            var done = new ManualResetEventSlim();
            writer.ProcessCompleted += (sender, e) => { if (e.Result == PageProcessResult.UpdatePasswordComplete) done.Set(); };

            writer.UpdateTagPasswordData(tag, "0", false, mode);

            Assert.True(done.Wait(5000));
            Assert.Equal(byteField, ecg.SubDevices.Single().PropertyList.Single(x => x.PgmName == pgmName).Allocation.MemAddress.ByteField);
        }
    }
}
