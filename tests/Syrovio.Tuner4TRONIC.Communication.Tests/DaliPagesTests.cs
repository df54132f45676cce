/*
 * Drives EmergencyModeMPCPage against the DALI unit simulator. GetConfigLockByteStatus queues one
 * read sequence, and the test answers every read step with 0x03. The sequence then goes to
 * DaliSequenceResultHandler, and the test waits for DaliParamLockBitReadComplete. Next the queue
 * is cleared, UnlockDaliConfig runs with the lock byte just read, and the memory writes it queues
 * are checked.
 */
using System.Linq;
using System.Threading;
using Syrovio.Tuner4TRONIC.Common;
using Syrovio.Tuner4TRONIC.DataModel;

namespace Syrovio.Tuner4TRONIC.Communication.Tests
{
    public class DaliPagesTests
    {
        private const ApplicationConstants.ProgInterfaceType Dali = ApplicationConstants.ProgInterfaceType.DALI;

        [Fact]
        public void EmergencyLockByteWithoutDCLightLevelLockIsReadAndUnlocked()
        {
            // The DaliParamLock flag is one bit wide at bit 1 of byte 4 in bank 1. The lock byte
            // itself sits at byte 2.
            MPCProperty daliParamLock = Descriptions.Property("Emergency-0:ConfigLock-DaliParamLock", Dali, 1, 4, 0, "0", bitField: 1, bitCount: 1);
            ECGDescription ecg = Descriptions.Ecg("Emergency-0", Descriptions.Property("Emergency-0:LockByte", Dali, 1, 2, 1, "0"), daliParamLock);
            ecg.SetIntefaceType(Dali);
            var simulator = new DaliUnitSimulator();
            var page = new EmergencyModeMPCPage(ecg, (ControlGearBase)simulator.ECGDevice, false);
            DaliParamConfigInfo info = null;
            var read = new ManualResetEventSlim();
            page.DaliParamLockBitReadComplete += x => { info = x; read.Set(); };

            page.GetConfigLockByteStatus(null);
            DaliSequence sequence = simulator.ECGDevice.DaliSequenceQueue.Single();
            foreach (DaliSequenceItem item in sequence.Sequence.Where(x => x.SequenceStep.CommandType == CommandType.ReadValue))
            {
                item.ReplyType = TypeReply.Value;
                // 0x03 has bits 0 and 1 set, so the bit-1 DaliParamLock flag reads as set. The
                // description has no DC light level lock property, and DCLockBit is expected
                // false.
                item.ReplyValue = 0x03;
            }

            page.DaliSequenceResultHandler(0, TypeSequenceResult.Ok, sequence);
            Assert.True(read.Wait(5000));
            Assert.True(info.DaliParamLockBit);
            Assert.False(info.DCLockBit);

            // Clearing the queue leaves only the frames from UnlockDaliConfig for the last
            // assertion.
            simulator.ECGDevice.DaliSequenceQueue.Clear();
            page.UnlockDaliConfig(info.ConfigLockBye, null);
            // Only the write-memory frames are compared: the values 0x55, 0x01 and 0xFF are
            // written in that order.
            Assert.Equal(new[] { "C755", "C701", "C7FF" }, DaliTests.Frames(simulator.ECGDevice).Where(x => x.StartsWith("C7")));
        }
    }
}
