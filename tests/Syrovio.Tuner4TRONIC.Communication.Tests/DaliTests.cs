/*
 * Tests the DALI side of the communication layer against the unit simulator, with no hardware.
 * Most tests build a description with Descriptions, then let ProgramConfiguration, a reader or a
 * page queue DaliSequences on the simulated device. They then either read those sequences back as
 * four-hex-digit frames, or fill in replies and hand each sequence to DaliSequenceResultHandler as
 * the device would. Other tests cover the answer and size rules of DaliSequence, the programmer
 * firmware check reached through a private event handler, and the CRC routine.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using Syrovio.Tuner4TRONIC.Common;
using Syrovio.Tuner4TRONIC.Communication.MemoryBanks;
using Syrovio.Tuner4TRONIC.Communication.StateMachine;
using Syrovio.Tuner4TRONIC.DataModel;

namespace Syrovio.Tuner4TRONIC.Communication.Tests
{
    public class DaliTests
    {
        private const ApplicationConstants.ProgInterfaceType Dali = ApplicationConstants.ProgInterfaceType.DALI;

        /// <summary>
        /// Flattens the queued sequences into their steps, in queue order, without dequeuing. Each
        /// step is formatted as high byte then low byte in uppercase hex, so the bytes 0xC3, 0x01
        /// become "C301".
        /// </summary>
        internal static List<string> Frames(IECGDevice device)
        {
            return device.DaliSequenceQueue.SelectMany(s => s.Sequence).Select(x => x.SequenceStep.HighByte.ToString("X2") + x.SequenceStep.LowByte.ToString("X2")).ToList();
        }

        /// <summary>
        /// Hands a frame to the unit as if the programmer had sent it.
        /// </summary>
        internal static void Receive(DaliUnit unit, byte[] frame)
        {
            // The handler is private, so it is reached by reflection, with the unit passed as its
            // own sender. If no method has that name, GetMethod returns null and the Invoke call
            // throws.
            typeof(DaliUnit).GetMethod("DaliUnit_DataRecieved", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(unit, new object[] { unit, new DataRecievedEventArgs(frame) });
        }

        [Fact]
        public void ExportRecordsUnlockWriteAndLockOfTheMemoryBank()
        {
            // Lock byte at byte 2 of bank 1, and a one-byte Op at byte 5 holding 42, which is
            // 0x2A.
            ECGDescription ecg = Descriptions.Ecg("Mode-0", Descriptions.Property("Mode-0:LockByte", Dali, 1, 2, 1, "0"), Descriptions.Property("Mode-0:Op", Dali, 1, 5, 1, "42"));
            var simulator = new DaliUnitSimulator();
            simulator.ECGDevice.ProgramConfiguration(true, false, "0", false, ecg, false, false, ApplicationConstants.ProgrammingModes.OEM, false);
            // The state is checked straight after the call, so all frames are already queued. Op's
            // value shows up as C72A after DTR0 is set to 5 (A305). The lock byte at 2 gets 0x55
            // before that write and 0xFF after it.
            Assert.Equal(ECGStates.ProgrammingComplete, simulator.ECGDevice.State);
            // DTR1 = bank 1, DTR0 = lock byte 2, ENABLE WRITE MEMORY twice, WRITE MEMORY LOCATION 0x55 ...
            Assert.Equal(new[] { "C301", "A302", "FF81", "FF81", "C755", "FF98", "A305", "FF81", "FF81", "C72A", "FF9C", "A302", "FF81", "FF81", "C7FF" }, Frames(simulator.ECGDevice));
        }

        /// <summary>
        /// 4660 is 0x1234. In network byte order 0x12 is written first (C712) and then 0x34; the
        /// other order swaps them. Both orders sit between the lock byte writes C755 and C7FF.
        /// </summary>
        [Theory]
        [InlineData(true, "C712", "C734")]
        [InlineData(false, "C734", "C712")]
        public void MultiByteValuesAreWrittenInTheirByteOrder(bool networkByteOrder, string first, string second)
        {
            ECGDescription ecg = Descriptions.Ecg("Mode-0", Descriptions.Property("Mode-0:LockByte", Dali, 1, 2, 1, "0"),
                                                  Descriptions.Property("Mode-0:Level", Dali, 1, 5, 2, "4660", "xsd:unsignedShort", networkByteOrder));
            var simulator = new DaliUnitSimulator();

            simulator.ECGDevice.ProgramConfiguration(true, false, "0", false, ecg, false, false, ApplicationConstants.ProgrammingModes.OEM, false);

            // Only frames with high byte C7 are kept, which drops the DTR and enable frames.
            List<string> writes = Frames(simulator.ECGDevice).Where(x => x.StartsWith("C7")).ToList();
            Assert.Equal(new[] { "C755", first, second, "C7FF" }, writes);
        }

        [Fact]
        public void ReaderDecodesTheAnswersIntoTheDescription()
        {
            // Level spans bytes 5 and 6. Flag is two bits starting at bit 2 of byte 7.
            MPCProperty level = Descriptions.Property("Mode-0:Level", Dali, 1, 5, 2, "0", "xsd:unsignedShort");
            MPCProperty flag = Descriptions.Property("Mode-0:Flag", Dali, 1, 7, 0, "0", bitField: 2, bitCount: 2);
            ECGDescription ecg = Descriptions.Ecg("Mode-0", level, flag);
            ecg.SetIntefaceType(Dali);
            var simulator = new DaliUnitSimulator();
            var reader = new GeneralMPCReader(ecg, (ControlGearBase)simulator.ECGDevice, false);
            var done = new ManualResetEventSlim();
            reader.ReadComplete += done.Set;
            // Replies are keyed by memory address. Bytes 5 and 6 give 0x1234, which is 4660, for
            // Level. Byte 7 is 0x0C, binary 1100, so the two bits from bit 2 are both set and Flag
            // reads 3.
            var answers = new Dictionary<int, byte> { { 5, 0x12 }, { 6, 0x34 }, { 7, 0x0C } };

            reader.ReadAllSubdevices(null, true, false);
            // ToList copies the queue before the loop, so the handler can change the queue without
            // breaking the enumeration.
            foreach (DaliSequence sequence in simulator.ECGDevice.DaliSequenceQueue.ToList())
            {
                foreach (DaliSequenceItem item in sequence.Sequence.Where(x => x.SequenceStep.CommandType == CommandType.ReadValue))
                {
                    item.ReplyType = TypeReply.Value;
                    // Every read step must address byte 5, 6 or 7; any other address makes the
                    // dictionary lookup throw.
                    item.ReplyValue = answers[item.SequenceStep.MemAddress];
                }

                reader.DaliSequenceResultHandler(0, TypeSequenceResult.Ok, sequence);
            }

            Assert.True(done.Wait(5000));
            Assert.Equal("4660", level.Format.Scale.SetValue);
            Assert.Equal("3", flag.Format.Scale.SetValue);
        }

        [Fact]
        public void ReaderReportsAFailureWhenAReplyIsInvalid()
        {
            ECGDescription ecg = Descriptions.Ecg("Mode-0", Descriptions.Property("Mode-0:Level", Dali, 1, 5, 1, "0"));
            ecg.SetIntefaceType(Dali);
            var simulator = new DaliUnitSimulator();
            var reader = new GeneralMPCReader(ecg, (ControlGearBase)simulator.ECGDevice, false);
            var failed = new ManualResetEventSlim();
            reader.ReadFailed += failed.Set;

            reader.ReadAllSubdevices(null, true, false);
            DaliSequence sequence = simulator.ECGDevice.DaliSequenceQueue.First();
            // Only the whole sequence is marked invalid, and no step gets a reply. The reader must
            // report this through ReadFailed.
            sequence.ReplyType = TypeReply.Invalid;
            reader.DaliSequenceResultHandler(0, TypeSequenceResult.Ok, sequence);

            Assert.True(failed.Wait(5000));
        }

        [Fact]
        public void DaliCommandsAreSentInNumberOrderAndThoseAfterADelayBeforeCompletion()
        {
            // A description with no properties, so only the DALI command set produces traffic.
            ECGDescription ecg = Descriptions.Ecg("Mode-0");
            ecg.DaliCommands = new List<DaliCommandSet>
            {
                new DaliCommandSet
                {
                    // The items are listed out of order. By command number they run FF90, then a
                    // delay of "0", then FF91.
                    Order = "pre",
                    DaliCommandSequence = new List<DaliCommandItem>
                    {
                        new DaliCommandItem { CommandNumber = 3, DaliCommand = "FF91", ExpectedResult = "None", Bit_And = "FF", Bit_Or = "00", MaxCommandsToBeSent = 1 },
                        new DaliCommandItem { CommandNumber = 1, DaliCommand = "FF90", ExpectedResult = "None", Bit_And = "FF", Bit_Or = "00", MaxCommandsToBeSent = 1 },
                        new DaliCommandItem { CommandNumber = 2, Delay = "0" },
                    }
                }
            };
            var simulator = new DaliUnitSimulator();
            var page = new DaliCommandsProcessingPage(ecg, (ControlGearBase)simulator.ECGDevice, false);
            var results = new List<PageProcessResult>();
            var sent = new List<string>();
            page.ProcessCompleted += (sender, e) => results.Add(e.Result);

            page.GeneratePreProcessingDaliCommandsSequenceQueue(null);
            page.CreateDaliSequenceItemForProcessing();
            // Each dequeued sequence is handed back as OK, which lets the page queue its next
            // command. The loop ends once nothing more is queued.
            while (simulator.ECGDevice.DaliSequenceQueue.Count > 0)
            {
                DaliSequence sequence = simulator.ECGDevice.DaliSequenceQueue.Dequeue();
                sent.AddRange(sequence.Sequence.Select(x => x.SequenceStep.HighByte.ToString("X2") + x.SequenceStep.LowByte.ToString("X2")));
                page.DaliSequenceResultHandler(0, TypeSequenceResult.Ok, sequence);
            }

            // The delay item sends no frame, so only the two commands appear, in command number
            // order.
            Assert.Equal(new[] { "FF90", "FF91" }, sent);
            // ProcessCompleted must fire exactly once, with Completed.
            Assert.Equal(new[] { PageProcessResult.Completed }, results);
        }

        [Fact]
        public void SequenceCompletesOnlyWithTheAnswerBlockOfItsLastStep()
        {
            var sequence = new DaliSequence();
            // Four steps, at indices 0 to 3.
            Enumerable.Range(0, 4).ToList().ForEach(i => sequence.AddTwoByteCommand(0xFF, (byte)i));
            // USB answer block frame: type, port, answer count, index of the first step, then the answers.
            DaliSequenceStep Block(byte start, byte count) => new DaliSequenceStep(new byte[] { 136, 0, count, start, 0, 0 }.Concat(new byte[52]).ToArray(), 0);

            // A block that starts at step 0 with three answers leaves step 3 unanswered, so
            // SetAnswer returns false. The one-answer block for step 3 then completes the
            // sequence.
            Assert.False(sequence.SetAnswer(Block(0, 3)));
            Assert.True(sequence.SetAnswer(Block(3, 1)));
        }

        [Fact]
        public void SequenceFrameRoundTripsAndHoldsAtMostThirteenCommands()
        {
            var step = new DaliSequenceStep(0xA3, 0x05, "dtr0", 1);
            var frame = new byte[16];
            // The step is written at offset 1 of a 16-byte buffer and read back from that same
            // offset. High byte, low byte and type must all come back unchanged.
            Assert.True(step.ToBinary(frame, 1));
            var read = new DaliSequenceStep(frame, 1);
            Assert.Equal(new byte[] { 0xA3, 0x05 }, new[] { read.HighByte, read.LowByte });
            Assert.Equal(step.Type, read.Type);

            var sequence = new DaliSequence();
            // Thirteen commands are accepted and a fourteenth is refused.
            Assert.All(Enumerable.Range(0, 13), i => Assert.True(sequence.AddTwoByteCommand(0xFF, (byte)i)));
            Assert.False(sequence.AddTwoByteCommand(0xFF, 0x99));
        }

        /// <summary>
        /// Read as BCD, 0x10 is minor 10 and 0x04 is minor 4. With major 2, the first is expected
        /// to be supported and the second not.
        /// </summary>
        [Theory]
        [InlineData(0x10, true)]
        [InlineData(0x04, false)]
        public void ProgrammerFirmwareIsSupportedFromVersionTwoPointFive(byte bcdMinor, bool supported)
        {
            var unit = new DaliUnit();
            // The unit's version event: main index 0 (event), the version event, the BCD minor version (low, high), the major version 2.
            var frame = new byte[64];
            frame[2] = (byte)TypeEventDB.StatusDrv;
            frame[3] = bcdMinor;
            frame[5] = 2;

            // Passed through the private receive handler, as if the programmer had sent the frame.
            Receive(unit, frame);

            Assert.Equal(supported, unit.FWVersionSupported);
        }

        /// <summary>
        /// Four bytes make one little-endian word. The fifth byte is padded with zeros into a
        /// second word.
        /// </summary>
        [Theory]
        [InlineData(new byte[] { 0x78, 0x56, 0x34, 0x12 }, 0xDF8A8A2Bu)]
        [InlineData(new byte[] { 0x78, 0x56, 0x34, 0x12, 0x9A }, 0x95620D30u)]
        public void CrcIsTheStm32Crc32OverLittleEndianWordsWithAZeroPaddedTail(byte[] data, uint expected)
        {
            Assert.Equal(expected, new CRCCheck().CalculateCRCForRemainingBytes(data, (uint)data.Length));
        }
    }
}
