/*
 * Converts between lists of id/command/data entries and a byte buffer made of one count byte
 * followed by three bytes per entry. Encode packs each Entry through the private Buffer into a
 * 24-bit frame with a start bit and a stop bit. Decode reads the count, splits the rest into
 * 3-byte frames, checks each frame's start and stop bits and rebuilds the entries in order.
 */
namespace Syrovio.MasterRemoteControl.Protocol {
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System;
    using System.Collections.Specialized;

    public static class PCBufferProtocol {
        public class Entry {
            public Entry(byte id, byte command, byte data) {
                this.Id = id;
                // Command has six bits in the frame, so only its low six bits are kept; for
                // example, 0x45 becomes 0x05.
                this.Command = Convert.ToByte(command & 0x3F);
                this.Data = data;
            }

            public byte Id { get; private set; }
            public byte Command { get; private set; }
            public byte Data { get; private set; }

            public override bool Equals(object obj) {
                if (obj is Entry) {
                    return Id.Equals((obj as Entry).Id)
                      && Command.Equals((obj as Entry).Command)
                      && Data.Equals((obj as Entry).Data);
                }
                return base.Equals(obj);
            }

            public override int GetHashCode() {
                // Command stays below 0x40, so each id/command/data triple maps to its own hash
                // value.
                return (Id << 16) | (Command << 8) | Data;
            }
        }

        public static byte[] Encode(IEnumerable<Entry> protocolItems) {
            // At most 39 entries fit, giving at most 1 + 39 × 3 = 118 bytes. An empty list encodes
            // to the single byte 0.
            if (protocolItems.Count() <= MaxNumberOfProtocolItems) {
                var data = protocolItems.Select(k => new Buffer(k).Content).Aggregate(new byte[0], (i, j) => i.Concat(j).ToArray()).ToArray();
                return new byte[] { (byte)protocolItems.Count() }.Concat(data).ToArray();
            } else {
                throw new InsufficientMemoryException();
            }
        }

        public static IEnumerable<Entry> Decode(byte[] buffer) {
            List<Entry> entries = new List<Entry>();
            // A count of zero yields an empty list. The buffer needs at least its count byte, and
            // bytes after the counted frames are ignored.
            if (buffer[0] != 0) {
                byte value = buffer[0];
                IEnumerable<byte> rest = buffer.Skip(1);
                for (int i = 0; i < value; i++) {
                    Buffer tmp = new Buffer(rest.Take(3).ToArray());
                    if (tmp.Check()) {
                        entries.Add(tmp.Entry);
                        rest = rest.Skip(3);
                    } else {
                        // Decoding stops at the first bad frame and entries read before it are
                        // lost with the exception. The message carries the zero-based frame index.
                        throw new InvalidDataException(string.Concat(@"Protocol ", i, @" invalid"));
                    }
                }
            }
            return entries;
        }

        private class Buffer {
            /// <summary>
            /// Frame layout from the lowest bit up: stop bit 0, data bits 1-8, command bits 9-14,
            /// id bits 15-22, start bit 23.
            /// </summary>
            private static readonly BitVector32.Section Stop = BitVector32.CreateSection(0x1);
            private static readonly BitVector32.Section Data = BitVector32.CreateSection(0xFF, Stop);
            private static readonly BitVector32.Section Command = BitVector32.CreateSection(0x3F, Data);
            private static readonly BitVector32.Section Id = BitVector32.CreateSection(0xFF, Command);
            private static readonly BitVector32.Section Start = BitVector32.CreateSection(0x1, Id);

            private BitVector32 content;

            public Buffer(Entry item) {
                this.content = new BitVector32();

                content[Start] = 0x01;
                content[Id] = item.Id;
                content[Command] = item.Command;
                content[Data] = item.Data;
                // The stop bit is the inverse of the lowest data bit. For example, Id 1, Command
                // 2, Data 3 gives 0x800000 + 0x8000 + 0x400 + 0x6 with stop 0, which is 0x808406,
                // sent as 80 84 06.
                content[Stop] = (~item.Data) & 0x01;
            }

            public Buffer(byte[] buffer) {
                // Reverses the most-significant-first 3-byte frame and appends a zero high byte,
                // so BitConverter reads a little-endian int: 80 84 06 becomes 0x00808406. With
                // fewer than three input bytes, fewer than four reach ToInt32, and it throws
                // ArgumentException.
                this.content = new BitVector32(BitConverter.ToInt32(buffer.Reverse().Concat(new byte[1]).ToArray(), 0));
            }

            public byte[] Content { 
                get {
                    // Takes the three low-order bytes and reverses them into
                    // most-significant-first order, which relies on BitConverter being
                    // little-endian.
                    return BitConverter.GetBytes(content.Data).Take(3).Reverse().ToArray();
                }
            }

            public Entry Entry {
                get {
                    byte id = Convert.ToByte(content[Id]);
                    byte command = Convert.ToByte(content[Command]);
                    byte data = Convert.ToByte(content[Data]);

                    return new Entry(id, command, data);
                }
            }

            public bool Check() {
                bool ok = true;
                ok &= content[Start] == 1;
                // A frame is valid when the start bit is set and the stop bit differs from the
                // lowest data bit. Id and command values are not checked.
                ok &= (content[Stop] & 1) == ((~content[Data]) & 1);
                return ok;
            }
        }

        public const int MaxNumberOfProtocolItems = 39;
    }
}
