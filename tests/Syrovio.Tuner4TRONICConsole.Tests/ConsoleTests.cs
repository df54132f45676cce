using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using Syrovio.Tuner4TRONIC.BL;
using Syrovio.Tuner4TRONIC.Common;
using Syrovio.Tuner4TRONIC.DataModel;
using Syrovio.Tuner4TRONIC.Tests;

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
            // TF-0 is not marked for programming; the tag is tag.hex, which Run names.
            string file = Save(NfcDriver.Description(false));
            NfcDriver.WriteTag(folder);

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
