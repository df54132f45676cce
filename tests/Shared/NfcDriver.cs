using System.Collections.Generic;
using System.IO;
using System.Linq;
using Syrovio.Tuner4TRONIC.DataModel;
using PI = Syrovio.Tuner4TRONIC.Common.ApplicationConstants.ProgInterfaceType;

namespace Syrovio.Tuner4TRONIC.Tests
{
    /// <summary>
    /// The driver of the NFC programming tests (built into the console's and the BL's tests) and the
    /// NFC2 tag that fits it.
    /// </summary>
    internal static class NfcDriver
    {
        /// <summary>
        /// GTIN 4052899123456, firmware 3, hardware 2, interface types NFC and Any: sub device Bank0
        /// (never programmed) with Bank0:SerialNumber at bytes 0-3 of bank 0, sub device TF-0 with
        /// TF-0:TuningFactor (set value 80, 0-100) at byte 0 of bank 1; every allocation is given for
        /// NFC and PlainMemory (the interface the NFC programming switches to).
        /// </summary>
        public static ECGDescription Description(bool programming)
        {
            MPCProperty Property(string name, byte bank, byte bytes, string type, string value, string max) => new MPCProperty
            {
                PgmName = name,
                AccessType = "RW",
                Allocations = new[] { PI.NFC, PI.PlainMemory }.Select(i => new MPCPropertyAllocation { Interface = i, MemAddress = new MPCAllocMemAddress { Bank = bank }, Size = new MPCAllocSize { ByteCount = bytes } }).ToArray(),
                Format = new MPCPropertyFormat { ScaleValues = new List<MPCScale> { new MPCScale { SetValue = value, Default = value, Min = "0", Max = max, TypeField = type } } },
            };
            return new ECGDescription
            {
                Version = 4,
                MetaData = new ECGDescriptionMetaData { GTIN = 4052899123456, FW_Major = 3, HW_Major = 2, Multiplicity = "1", SupportedInterfaceTypes = new[] { new InterfaceType { ProgrammingInterface = PI.NFC }, new InterfaceType { ProgrammingInterface = PI.Any } } },
                SubDevices = new List<SubDevice>
                {
                    new SubDevice { PgmName = "Bank0", Programming = false, PropertyList = new List<MPCProperty> { Property("Bank0:SerialNumber", 0, 4, "xsd:unsignedInt", "0", "4294967295") } },
                    new SubDevice { PgmName = "TF-0", Programming = programming, PropertyList = new List<MPCProperty> { Property("TF-0:TuningFactor", 1, 1, "xsd:unsignedByte", "80", "100") } },
                },
            };
        }

        /// <summary>
        /// The bytes followed by their CRC-16/CCITT-FALSE, high byte first.
        /// </summary>
        public static ByteArray WithCrc(params byte[] data)
        {
            var bytes = new ByteArray(data);
            bytes.AddUshort(CrcValidator.CalcCrc16CcittFalse(bytes, bytes.Count));
            return bytes;
        }

        /// <summary>
        /// Writes the tag file tag.hex into the folder and returns its path: UID E0 02 4E 11 22 33 44 55,
        /// IC reference 4E, 256 bytes of memory, every part followed by its CRC: the identification
        /// register (GTIN 0x03AFA39CD100, firmware 3.0, hardware 2, NFC 2, two memory banks, status
        /// register at 0x30, control register at 0x34), the table of contents at 0x14 (bank 0 of 8 bytes
        /// at 0x40, bank 1 of 4 bytes at 0x50), the status register (driver off), the control register,
        /// bank 0 with the serial number 12345 and bank 1 with the tuning factor 100.
        /// </summary>
        public static string WriteTag(string folder)
        {
            var memory = new byte[256];
            WithCrc(0, 0x03, 0xAF, 0xA3, 0x9C, 0xD1, 0x00, 3, 0, 2, 2, 2, 0, 0x30, 0, 0x34, 0, 0).ToArray().CopyTo(memory, 0x00);
            WithCrc(0, 0, 1, 8, 0, 0x40, 0, 1, 1, 4, 0, 0x50).ToArray().CopyTo(memory, 0x14);
            WithCrc(0, 0).ToArray().CopyTo(memory, 0x30);
            WithCrc(new byte[9]).ToArray().CopyTo(memory, 0x34);
            WithCrc(0, 0, 0x30, 0x39, 0, 0, 0, 0).ToArray().CopyTo(memory, 0x40);
            WithCrc(100, 0, 0, 0).ToArray().CopyTo(memory, 0x50);
            string file = Path.Combine(folder, "tag.hex");
            File.WriteAllText(file, "E0 02 4E 11 22 33 44 55  4E  # UID, IC reference\n" + System.Convert.ToHexString(memory));
            return file;
        }
    }
}
