/*
 * Drives MasterRemoteControl against FakeDevice, an in-memory IPort that parses each request
 * telegram and answers it from a byte dictionary. The program info answer (command 0x02) reports
 * an EEPROM at 0x00F00000. Writes are split into chunks that fit MaxSendSize and are then checked
 * by reading the bytes back. Addresses outside the accepted range are refused before any frame
 * goes out. Further tests cover a read answer with a wrong check byte and a device that stops
 * answering.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Syrovio.Port;
using Syrovio.Tools.Logging;

namespace Syrovio.MasterRemoteControl.Tests
{
    public class MasterRemoteControlTests
    {
        /// <summary>
        /// PC1Data resolves to this EEPROM address, as the memory check in the first test shows.
        /// </summary>
        private const uint Pc1Data = 0x00F002A0;

        [Fact]
        public void WriteSendsChunkedFramesAndVerifiesByReadingBack()
        {
            var device = new FakeDevice();
            using var remote = Connect(device);
            // 20 bytes are more than one frame can carry, which forces three write frames and
            // three read frames.
            byte[] data = Enumerable.Range(1, 20).Select(i => (byte)i).ToArray();

            Assert.Equal(IOResult.Ack, remote.Write(MasterRemoteControl.EEPROMAddressTypes.PC1Data, data));

            Assert.Equal(data, Enumerable.Range(0, 20).Select(i => device.Memory[Pc1Data + (uint)i]));
            // MaxSendSize 20 leaves 8 data bytes per write frame and 7 per read answer
            Assert.Equal(new[] { 8, 8, 4 }, device.Writes);
            // A write frame is 12 bytes plus data (5 header, 4 address, 1 count, check, end byte),
            // and a read answer is 13 plus data, so 20 bytes leave room for 8 and 7.
            Assert.Equal(new[] { 7, 7, 6 }, device.Reads);
        }

        [Fact]
        public void ReadFailsOnAnswerWithWrongCheckByte()
        {
            var device = new FakeDevice { CorruptReadAnswers = true };
            using var remote = Connect(device);

            // The fake flips the lowest bit of the check byte, so the answer fails its check and
            // the read reports ParamInvalid.
            Assert.Equal(IOResult.ParamInvalid, remote.Read(MasterRemoteControl.AddressingTypes.EEPROM, Pc1Data, 4, out byte[] _));
        }

        [Theory]
        [InlineData(0x11)]
        [InlineData(0x12)]
        public void WriteFailsInsteadOfRepeatingWhenAnAcknowledgedFrameHasNoAnswer(int command)
        {
            // Command 0x11 writes and 0x12 reads; the muted command gets an empty answer, and the
            // 10-second wait catches a write that keeps resending instead of giving up.
            var device = new FakeDevice { MuteCommand = command };
            using var remote = Connect(device);

            var write = Task.Run(() => remote.Write(MasterRemoteControl.EEPROMAddressTypes.PC1Data, new byte[] { 1, 2, 3 }));

            Assert.True(write.Wait(10000));
            Assert.Equal(IOResult.ParamInvalid, write.Result);
        }

        [Theory]
        [InlineData(0x00EFFFFFu, 1)]
        [InlineData(0x00F003FFu, 2)]
        public void WriteOutsideTheMemoryRangeSendsNothing(uint address, int length)
        {
            var device = new FakeDevice();
            using var remote = Connect(device);
            // Connecting has already sent frames, so the count taken here shows whether the
            // refused write sends anything more.
            int sent = device.Frames;

            Assert.Equal(IOResult.ParamInvalid, remote.Write(MasterRemoteControl.AddressingTypes.EEPROM, address, new byte[length]));
            Assert.Equal(sent, device.Frames);
        }

        private static MasterRemoteControl Connect(FakeDevice device)
        {
            var remote = new MasterRemoteControl();
            remote.Connect(device, state => { });
            return remote;
        }

        /// <summary>
        /// Answers the telegrams of the remote control protocol from a byte memory.
        /// </summary>
        private sealed class FakeDevice : IPort
        {
            /// <summary>
            /// Bytes written by command 0x11, keyed by absolute address; reads of addresses never
            /// written get 0xFF.
            /// </summary>
            public readonly Dictionary<uint, byte> Memory = new Dictionary<uint, byte>();
            /// <summary>
            /// The data byte count of each write frame, and the requested count of each read frame,
            /// in the order they arrive.
            /// </summary>
            public readonly List<int> Writes = new List<int>();
            public readonly List<int> Reads = new List<int>();
            /// <summary>
            /// When set, read answers carry a check byte with its lowest bit flipped.
            /// </summary>
            public bool CorruptReadAnswers;
            /// <summary>
            /// The command whose answer is replaced by an empty array.
            /// </summary>
            public int MuteCommand;
            /// <summary>
            /// Counts every telegram that starts with 0x02.
            /// </summary>
            public int Frames;

            public event Action<PortState> OnStateChanged;
            public ILogServer LogServer { get; set; }
            public Action<IOResult, string, byte[], int> LogAdd { set { } }
            public PortMode Mode { get; set; }
            public int PingDelay { get; set; }
            public Func<byte[]> PingCmdCreate { set { } }
            public Func<byte[], int, bool> PingCmdCheck { set { } }
            public Func<IOResult> ReadDeviceInformation { set { } }
            public Func<IOResult> ReadDeviceCommunicationVersion { set { } }
            public int MaxSendSize => 20;
            public byte FirmwareVersionMajor { get; set; }
            public byte FirmwareVersionMinor { get; set; }
            public byte ProtocolVersionMajor { get; set; }
            public byte ProtocolVersionMinor { get; set; }
            public string FirmwareVersion => string.Empty;
            public string ProtocolVersion => string.Empty;
            public IOResult Open() => IOResult.Ack;
            public void Close() { }
            public bool IsConnected() => true;
            public bool Available() => true;
            public void Dispose() => OnStateChanged?.Invoke(PortState.Removed);

            public IOResult Write(byte[] send, int sendLength, out byte[] receive, out int receiveLength)
            {
                lock (this)
                {
                    // Only telegrams that start with 0x02 are parsed; anything else gets a single
                    // 0x00 byte back.
                    receive = send[0] == 0x02 ? this.Answer(send.Take(sendLength).ToArray()) : new byte[] { 0x00 };
                    // The command is two bytes, low byte first, at offsets 2 and 3, decoded the
                    // same way Answer decodes it.
                    if (send[0] == 0x02 && (send[2] | (send[3] << 8)) == this.MuteCommand)
                    {
                        receive = new byte[0];
                    }

                    receiveLength = receive.Length;
                    return IOResult.Ack;
                }
            }

            /// <summary>
            /// The check byte is the negated byte sum, so data and check add up to zero modulo 256;
            /// for example, bytes 1 and 2 give 0xFD.
            /// </summary>
            private static byte Check(IEnumerable<byte> bytes) => (byte)-bytes.Sum(b => b);

            /// <summary>
            /// Builds an answer of 0x02, user data length, command low byte, 0, 'A', the data, its
            /// check byte and 0x03; the check covers only the user data.
            /// </summary>
            private static byte[] Frame(int command, params byte[] userData) =>
                new byte[] { 0x02, (byte)userData.Length, (byte)command, 0x00, (byte)'A' }.Concat(userData).Concat(new byte[] { Check(userData), 0x03 }).ToArray();

            private byte[] Answer(byte[] frame)
            {
                this.Frames++;
                int command = frame[2] | (frame[3] << 8);
                // Frames longer than 9 bytes carry a little-endian address at byte 5; shorter
                // frames use address 0.
                uint address = frame.Length > 9 ? BitConverter.ToUInt32(frame, 5) : 0;
                switch (command)
                {
                    case 0x02:
                        // program info: EEPROM at 0x00F00000 with 256 bytes, device id memory 0xA0 at 0x2020
                        byte[] info = new byte[] { 0x00, 0x02, 0x02 }.Concat(BitConverter.GetBytes(0x00F00000u)).Concat(BitConverter.GetBytes(256u))
                            .Concat(new byte[] { 0xA0 }).Concat(BitConverter.GetBytes(0x2020u)).Concat(BitConverter.GetBytes(32u)).ToArray();
                        return Frame(command, info);
                    case 0x11:
                        int count = frame[9];
                        // The request check covers byte 4 up to the last data byte, which is 'A',
                        // address, count and data.
                        Assert.Equal(Check(frame.Skip(4).Take(6 + count)), frame[10 + count]);
                        for (int i = 0; i < count; i++)
                        {
                            this.Memory[address + (uint)i] = frame[10 + i];
                        }

                        this.Writes.Add(count);
                        return new byte[] { 0x02, 0x01, 0x11, 0x00, (byte)'A', 0x03 };
                    case 0x12:
                        this.Reads.Add(frame[9]);
                        byte[] data = Enumerable.Range(0, frame[9]).Select(i => this.Memory.TryGetValue(address + (uint)i, out byte b) ? b : (byte)0xFF).ToArray();
                        // The answer repeats 'A', the address and the count before the data, which
                        // is where the 13 bytes of overhead per read answer come from.
                        byte[] answer = Frame(command, frame.Skip(4).Take(6).Concat(data).ToArray());
                        answer[answer.Length - 2] ^= (byte)(this.CorruptReadAnswers ? 1 : 0);
                        return answer;
                    default:
                        // enable and LED settings
                        return new byte[] { 0x02, 0x01, (byte)command, 0x00, (byte)'A', 0x03 };
                }
            }
        }
    }
}
