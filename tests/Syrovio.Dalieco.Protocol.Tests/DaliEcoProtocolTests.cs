/*
 * Checks DaliEcoProtocol, which turns named parameter strings for a target type into ProtocolItem
 * frames of ID, coding and data, and decodes frames back into a dictionary. Encode drops names it
 * does not know, sends an empty value as 0xFF and True as 1, puts a key press frame and a start
 * frame before the parameters, and adds two checksum frames after them. Decode checks that
 * framing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Syrovio.Dalieco.Protocol.Tests
{
    public class DaliEcoProtocolTests
    {
        private static KeyValuePair<string, string> Item(string key, string value)
        {
            return new KeyValuePair<string, string>(key, value);
        }

        [Fact]
        public void EncodeFramesParametersAndDecodeReadsThemBack()
        {
            // ControlID is static, so the value set here stays in place for any later encode.
            DaliEcoProtocol.ControlID = 3;
            List<ProtocolItem> frames = DaliEcoProtocol.Encode(TargetType.PC2, new[] {
                Item("OnLevelCh1", "200"), Item("BurnIn", "True"), Item("Offset", ""), Item("ControlID", "5"), Item("Unknown", "1") }).ToList();

            // key press, start, 4 parameters, checksum high and low
            Assert.Equal(8, frames.Count);
            Assert.All(frames, f => Assert.Equal(0xA3, f.ID));
            Assert.Equal(new byte[] { 0x02, 0x21, 0x04, 0x0E, 0x06, 0x25, 0x22, 0x22 }, frames.Select(f => f.Coding));
            Assert.Equal(new byte[] { 0x2D, 6, 200, 1, 0xFF, 5 }, frames.Take(6).Select(f => f.Data));
            // The checksum is the sum of ID, coding and data over the four parameter frames only,
            // sent high byte first in the last two frames.
            int sum = frames.Skip(2).Take(4).Sum(f => f.ID + f.Coding + f.Data);
            Assert.Equal(sum, frames[6].Data * 256 + frames[7].Data);

            Dictionary<string, string> decoded = DaliEcoProtocol.Decode(frames);
            Assert.Equal("200", decoded["OnLevelCh1"]);
            Assert.Equal("1", decoded["BurnIn"]);
            Assert.Equal("255", decoded["Offset"]);
            Assert.Equal("5", decoded["ControlID"]);
            // Decode adds ChannelCoupling on its own: true for this PC2 encoding and false for the
            // PC1 encoding below.
            Assert.Equal("true", decoded["ChannelCoupling"]);
        }

        [Fact]
        public void ValueThatIsNoByteOrBoolIsRejected()
        {
            // 256 does not fit in a byte, so encoding throws ArgumentException.
            Assert.Throws<ArgumentException>(() => DaliEcoProtocol.Encode(TargetType.PC1, new[] { Item("OnLevelCh1", "256") }).ToList());
        }

        [Fact]
        public void DecodeRejectsShortOrMalformedFrames()
        {
            List<ProtocolItem> frames = DaliEcoProtocol.Encode(TargetType.PC1, new[] { Item("OnLevelCh2", "10") }).ToList();
            Assert.Equal("false", DaliEcoProtocol.Decode(frames)["ChannelCoupling"]);

            // Three frames are too few for key press, start, one parameter and two checksum
            // frames, and moving the first frame to the end breaks the order of the frames.
            Assert.Throws<InvalidDataException>(() => DaliEcoProtocol.Decode(frames.Take(3)));
            Assert.Throws<InvalidDataException>(() => DaliEcoProtocol.Decode(frames.Skip(1).Concat(frames.Take(1))));
            // an unknown coding, with the start frame counting it
            frames.Insert(2, new ProtocolItem(3, 0x30, 1));
            // Without the raised start value, Decode could fail on the frame count alone, and the
            // test would not reach the unknown coding.
            frames[1] = new ProtocolItem(3, 0x21, 4);
            Assert.Throws<InvalidDataException>(() => DaliEcoProtocol.Decode(frames));
        }
    }
}
