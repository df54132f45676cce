using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Syrovio.Tuner4TRONIC.BL;
using Syrovio.Tuner4TRONIC.Common;
using Syrovio.Tuner4TRONIC.DataModel;
using Syrovio.Tuner4TRONIC.DataModel.Helper;

namespace Syrovio.Tuner4TRONICConsole.Tests
{
    /// <summary>
    /// Runs the console program as its users do; its user folders are made below a temporary one.
    /// </summary>
    public class ConsoleTests : IDisposable
    {
        private readonly string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;

        public void Dispose()
        {
            Directory.Delete(folder, true);
        }

        /// <summary>
        /// Returns what the program printed and its exit code (the low byte here). The reader stand-in's
        /// tag is the file tag.hex of the temporary folder: none is on the reader while that file is missing.
        /// </summary>
        private (string Output, int ExitCode) Run(params string[] args)
        {
            var start = new ProcessStartInfo("dotnet") { RedirectStandardOutput = true, UseShellExecute = false };
            start.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "Syrovio.Tuner4TRONICConsole.dll"));
            foreach (string arg in args)
            {
                start.ArgumentList.Add(arg);
            }
            start.Environment["XDG_CONFIG_HOME"] = folder;
            start.Environment["NFC_TAG_FILE"] = Path.Combine(folder, "tag.hex");
            using (Process process = Process.Start(start))
            {
                string output = process.StandardOutput.ReadToEnd();
                Assert.True(process.WaitForExit(120000));
                return (output.Trim(), process.ExitCode);
            }
        }

        [Fact]
        public void VersionPrintsProgramAndLibraryVersions()
        {
            var (output, exitCode) = Run("-VERSION");

            Assert.Matches(@"^\d+(\.\d+){3} \(DLL=\d+(\.\d+){3}\)$", output);
            Assert.Equal(0, exitCode);
        }

        [Theory]
        [InlineData("GeneralApplicationError", -1)]
        [InlineData("GeneralApplicationError", -1, "PROGRAM")]
        [InlineData("No_Invalid_ParameterPassed", 101, "T4T")]
        [InlineData("ParamFileNotExists_Readable", 200, "T4T", "missing.osrtup")]
        public void WrongCallPrintsAndReturnsItsCode(string printed, int code, params string[] args)
        {
            var (output, exitCode) = Run(args);

            Assert.Equal(printed, output);
            Assert.Equal(code & 0xFF, exitCode);
        }

        [Fact]
        public void ProductionFileIsLoadedAndNoProgrammerForItIsFound()
        {
            // The cloud services are asked at this machine's address, where nothing answers.
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", folder);
            CloudConfigurationBL.Instance.CreateCloudConfigFile();
            CloudConfigurationBL.Instance.SetProperty("DDStoreURL", "http://127.0.0.1:9");
            CloudConfigurationBL.Instance.SetProperty("ActivateOnlineServices", true);
            var ecg = new ECGDescription
            {
                Version = 4,
                MetaData = new ECGDescriptionMetaData { GTIN = 4052899, FW_Major = 2, Multiplicity = "1", SupportedInterfaceTypes = new[] { new InterfaceType { ProgrammingInterface = ApplicationConstants.ProgInterfaceType.DALI } } },
                SubDevices = new List<SubDevice> { new SubDevice { PgmName = "TF-0", PropertyList = new List<MPCProperty> { new MPCProperty { PgmName = "TF-0:TuningFactor", Format = new MPCPropertyFormat { ScaleValues = new List<MPCScale> { new MPCScale { SetValue = "80", Default = "100", Min = "50", Max = "100" } } } } } } },
            };
            string file = Save(ecg);

            // The only interface here is the reader stand-in's NFC reader, which cannot program DALI.
            var (output, exitCode) = Run("T4T", file, "-v");

            Assert.Equal("HWProgrammerNotFound_CommunicationError", output);
            Assert.Equal(700 & 0xFF, exitCode);
        }

        [Fact]
        public void NfcDriverOnTheReaderIsProgrammedToSuccess()
        {
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", folder);
            // Bank0:SerialNumber at bytes 0-3 of bank 0 and TF-0:TuningFactor (set value 80) at byte 0 of
            // bank 1, allocated for NFC and PlainMemory; TF-0 is not marked for programming.
            MPCProperty Property(string name, byte bank, byte bytes, string type, string value, string max) => new MPCProperty
            {
                PgmName = name,
                AccessType = "RW",
                Allocations = new[] { ApplicationConstants.ProgInterfaceType.NFC, ApplicationConstants.ProgInterfaceType.PlainMemory }.Select(i => new MPCPropertyAllocation { Interface = i, MemAddress = new MPCAllocMemAddress { Bank = bank }, Size = new MPCAllocSize { ByteCount = bytes } }).ToArray(),
                Format = new MPCPropertyFormat { ScaleValues = new List<MPCScale> { new MPCScale { SetValue = value, Default = value, Min = "0", Max = max, TypeField = type } } },
            };
            var ecg = new ECGDescription
            {
                Version = 4,
                MetaData = new ECGDescriptionMetaData { GTIN = 4052899123456, FW_Major = 3, HW_Major = 2, Multiplicity = "1", SupportedInterfaceTypes = new[] { new InterfaceType { ProgrammingInterface = ApplicationConstants.ProgInterfaceType.NFC }, new InterfaceType { ProgrammingInterface = ApplicationConstants.ProgInterfaceType.Any } } },
                SubDevices = new List<SubDevice>
                {
                    new SubDevice { PgmName = "Bank0", Programming = false, PropertyList = new List<MPCProperty> { Property("Bank0:SerialNumber", 0, 4, "xsd:unsignedInt", "0", "4294967295") } },
                    new SubDevice { PgmName = "TF-0", Programming = false, PropertyList = new List<MPCProperty> { Property("TF-0:TuningFactor", 1, 1, "xsd:unsignedByte", "80", "100") } },
                },
            };
            string file = Save(ecg);
            // The NFC2 tag of that driver: each area ends in its CRC-16/CCITT-FALSE, high byte first.
            var memory = new byte[256];
            void Put(int address, params byte[] data)
            {
                ushort crc = CrcValidator.CalcCrc16CcittFalse(new ByteArray(data), data.Length);
                data.Concat(new[] { (byte)(crc >> 8), (byte)crc }).ToArray().CopyTo(memory, address);
            }
            // Identification register: GTIN 0x03AFA39CD100, FW 3.0, HW 2, NFC 2, 2 banks, status register at 0x30, control register at 0x34.
            Put(0x00, 0, 0x03, 0xAF, 0xA3, 0x9C, 0xD1, 0x00, 3, 0, 2, 2, 2, 0, 0x30, 0, 0x34, 0, 0);
            // Table of contents: bank 0 of 8 bytes at 0x40, bank 1 of 4 bytes at 0x50.
            Put(0x14, 0, 0, 1, 8, 0, 0x40, 0, 1, 1, 4, 0, 0x50);
            // Status register (driver power off), control register.
            Put(0x30, 0, 0);
            Put(0x34, new byte[9]);
            // Bank 0: serial number 12345; bank 1: tuning factor 100.
            Put(0x40, 0, 0, 0x30, 0x39, 0, 0, 0, 0);
            Put(0x50, 100, 0, 0, 0);
            File.WriteAllText(Path.Combine(folder, "tag.hex"), "E0024E1122334455 4E " + Convert.ToHexString(memory));

            var (output, exitCode) = Run("T4T", "-v", "-PI", "NFC:0x12D687", file);

            Assert.EndsWith("Programming Status: SUCCESS" + Environment.NewLine + "DeviceProgrammedSuccess", output);
            Assert.Equal(0, exitCode);
        }

        /// <summary>
        /// Saves a production file of the driver with the program's own code and returns its path.
        /// </summary>
        private string Save(ECGDescription ecg)
        {
            string file = Path.Combine(folder, "hall.osrtup");
            var productionBL = new LuminaireProductionBL();
            using (var configurationBL = new LuminaireConfigurationBL())
            {
                LuminaireConfiguration created = configurationBL.CreateNew(new LuminaireConfigurationMetaData { LuminaireName = "Hall", OEM = new OEM() }, new ECGDescriptionCollection { ecg });
                Assert.True(productionBL.Save(productionBL.CreateProductionDataModel(created.MetaData, created.ECGDescriptions, ApplicationConstants.AppModes.Production), file, null));
            }
            return file;
        }
    }
}
