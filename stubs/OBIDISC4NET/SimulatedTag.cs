// Stand-in for the transponder lying on the reader: an ISO 15693 tag whose UID, IC reference and
// memory blocks are read from the file named by the environment variable NFC_TAG_FILE. Like a real
// tag it keeps what is written: written blocks are saved back to that file, in the same format.
//
// Tag file: hex text, whitespace ignored, '#' starts a comment to the end of the line. Bytes 0-7 are
// the UID as the reader prints it (E0, manufacturer code, ...), byte 8 is the IC reference that Get
// System Information reports, and the rest is the tag memory from address 0 in blocks of 4 bytes.
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace LORNEBEX
{
    internal class SimulatedTag
    {
        public const int BlockSize = 4;
        public const string TagFileVariable = "NFC_TAG_FILE";

        public string FilePath;
        public byte[] Uid;
        public byte IcRef;
        public byte[] Memory;

        public int BlockCount => Memory.Length / BlockSize;

        /// <summary>
        /// Returns null when the setting names no file or the file does not exist: no tag is on the
        /// reader then.
        /// </summary>
        public static SimulatedTag Load()
        {
            string path = Environment.GetEnvironmentVariable(TagFileVariable);
            if (string.IsNullOrEmpty(path) || !File.Exists(path))
            {
                return null;
            }
            string hex = Regex.Replace(Regex.Replace(File.ReadAllText(path), "#[^\n]*", ""), @"\s+", "");
            byte[] bytes = Convert.FromHexString(hex);
            if (bytes.Length < 9)
            {
                throw new InvalidDataException(path + ": a tag file needs 8 UID bytes and the IC reference byte");
            }
            byte[] memory = new byte[(bytes.Length - 9 + BlockSize - 1) / BlockSize * BlockSize];
            Array.Copy(bytes, 9, memory, 0, bytes.Length - 9);
            return new SimulatedTag { FilePath = path, Uid = bytes.Take(8).ToArray(), IcRef = bytes[8], Memory = memory };
        }

        /// <summary>
        /// Answers one ISO 15693 request frame (flags, command, [manufacturer code], [UID], parameters;
        /// without CRC). Returns null when the request is addressed to another UID, since that tag stays
        /// silent. The answer carries no CRC either.
        /// </summary>
        public byte[] Execute(byte[] request)
        {
            byte flags = request[0];
            byte cmd = request[1];
            int at = cmd >= 0xA0 ? 3 : 2;
            if ((flags & 0x20) != 0)
            {
                if (!request.Skip(at).Take(8).SequenceEqual(Uid.Reverse()))
                {
                    return null;
                }
                at += 8;
            }
            // The protocol extension flag (0x08) makes block addresses two bytes long, low byte first.
            bool ext = (flags & 0x08) != 0;
            int block = request.Length > at ? request[at] + (ext && request.Length > at + 1 ? request[at + 1] << 8 : 0) : 0;
            int data = at + (ext ? 2 : 1);
            switch (cmd)
            {
                case 0x20:
                    return block < BlockCount ? new byte[] { 0x00 }.Concat(ReadBlocks(block, 1)).ToArray() : Error(0x10);
                case 0x21:
                    if (block >= BlockCount || request.Length < data + BlockSize)
                    {
                        return Error(0x10);
                    }
                    WriteBlocks(block, request.Skip(data).Take(BlockSize).ToArray());
                    return new byte[] { 0x00 };
                case 0x2B:
                    var info = new byte[] { 0x00, 0x0F }.Concat(Uid.Reverse()).Concat(new byte[] { 0x00, 0x00 });
                    info = ext ? info.Concat(new[] { (byte)(BlockCount - 1), (byte)((BlockCount - 1) >> 8) }) : info.Concat(new[] { (byte)(BlockCount - 1) });
                    return info.Concat(new byte[] { BlockSize - 1, IcRef }).ToArray();
                default:
                    // Error 0x01: command not supported.
                    return Error(0x01);
            }
        }

        public byte[] ReadBlocks(int block, int count)
        {
            return Memory.Skip(block * BlockSize).Take(count * BlockSize).ToArray();
        }

        public void WriteBlocks(int block, byte[] data)
        {
            Array.Copy(data, 0, Memory, block * BlockSize, data.Length);
            File.WriteAllText(FilePath, Convert.ToHexString(Uid) + " " + IcRef.ToString("X2") + "\n" + string.Join("\n", Memory.Chunk(16).Select(Convert.ToHexString)) + "\n");
        }

        private static byte[] Error(byte code)
        {
            return new byte[] { 0x01, code };
        }

        /// <summary>
        /// CRC of ISO/IEC 13239 as ISO 15693 frames carry it (reflected 0x1021, start 0xFFFF,
        /// inverted), appended low byte first.
        /// </summary>
        public static byte[] AppendCrc(byte[] frame)
        {
            ushort crc = 0xFFFF;
            foreach (byte b in frame)
            {
                crc ^= b;
                for (int i = 0; i < 8; i++)
                {
                    crc = (ushort)((crc & 1) != 0 ? (crc >> 1) ^ 0x8408 : crc >> 1);
                }
            }
            crc = (ushort)~crc;
            return frame.Concat(new[] { (byte)crc, (byte)(crc >> 8) }).ToArray();
        }
    }
}
