/*
 * Round-trips project files through XmlFileSyrovioWrite and XmlFileSyrovioRead. Each item is a
 * callback registered under a type name and a number, and it writes or reads its own attributes.
 * The read State flags show a file that was parsed, an item that no reader took, and a missing
 * file. A further test checks that the firmware catalogue keeps a 5000-byte binary through its
 * file.
 */
using System;
using System.IO;
using System.Linq;
using Syrovio.Tools.Firmware;
using Syrovio.Tools.XML;

namespace Syrovio.Tools.Tests
{
    public class XmlFileTests
    {
        private static XmlFileSyrovioWrite Writer(XmlMode mode)
        {
            XmlFileSyrovioWrite write = new XmlFileSyrovioWrite { Name = "Project", Mode = mode, Password = "secret" };
            // The item writes its data, 42, as a Level attribute under Lamp and 3; a reader gets
            // the value only when it registers a matching item.
            write.AddItem(new XmlFileSyrovioWriteItem((w, info) => w.Xml.WriteAttributeString("Level", info.Data.ToString()), 42, "Lamp", 3));
            return write;
        }

        private static XmlFileSyrovioRead Reader(XmlMode mode, string type, int[] level)
        {
            XmlFileSyrovioRead read = new XmlFileSyrovioRead { Mode = mode, Password = "secret" };
            // The array element gives the callback a ref target that the test can read afterwards.
            read.AddItem(new XmlFileSyrovioReadItem((r, info) => r.Xml.ReadAttrInt("Level", ref level[0], -1), null, type, 3));
            return read;
        }

        [Theory]
        [InlineData(XmlMode.None)]
        [InlineData(XmlMode.Compress)]
        [InlineData(XmlMode.Crypt | XmlMode.Compress)]
        public void FileRoundTripReadsHeaderAndItems(XmlMode mode)
        {
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xml");
            try
            {
                Writer(mode).WriteFile(file);
                int[] level = { 0 };
                XmlFileSyrovioRead read = Reader(mode, "Lamp", level);

                Assert.True(read.ReadFile(file));
                Assert.Equal(42, level[0]);
                Assert.Equal("Project", read.Name);
                // The test never sets Version, so the 1 comes from the file's header.
                Assert.Equal(1, read.Version);
                Assert.Equal(XmlFileSyrovioRead.ReadState.OsamXmlFile, read.State);
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void UnknownItemAndMissingFileAreFlagged()
        {
            byte[] data = Writer(XmlMode.Compress).WriteArray();
            int[] level = { 0 };
            // Registering Other leaves the Lamp item with no reader, which shows up as
            // NotAllItemsRead while level stays 0.
            XmlFileSyrovioRead read = Reader(XmlMode.Compress, "Other", level);
            read.ReadByteArray(data);
            Assert.Equal(XmlFileSyrovioRead.ReadState.OsamXmlFile | XmlFileSyrovioRead.ReadState.NotAllItemsRead, read.State);
            Assert.Equal(0, level[0]);

            Assert.False(read.ReadFile(Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xml")));
            // The failed read replaces the earlier flags with FileNotFound alone.
            Assert.Equal(XmlFileSyrovioRead.ReadState.FileNotFound, read.State);
        }

        [Fact]
        public void FirmwareCatalogueKeepsBinaryThroughEncryptedFile()
        {
            string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Directory.CreateDirectory(dir);
            try
            {
                // The pattern repeats only every 256 bytes, so a truncated or shifted binary does
                // not compare equal.
                byte[] binary = Enumerable.Range(0, 5000).Select(i => (byte)(i * 7)).ToArray();
                string bin = Path.Combine(dir, "fw.bin");
                File.WriteAllBytes(bin, binary);
                FirmwareData data = new FirmwareData();
                // The 4 comes back below as VersionMinor.
                data.AddFirmwareFile("Eco", "HW2", 1, 4, bin);
                data.Write2File(Path.Combine(dir, "fw.xml"), true);

                FirmwareData read = new FirmwareData();
                read.ReadFromFile(Path.Combine(dir, "fw.xml"));
                FirmwareProductEntry entry = read.GetFirmwareEntries("Eco", "HW2").Single();

                Assert.Equal(binary, entry.FirmwareBinaryData);
                Assert.Equal(4, entry.VersionMinor);
                Assert.True(read.IsValid());
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }
    }
}
