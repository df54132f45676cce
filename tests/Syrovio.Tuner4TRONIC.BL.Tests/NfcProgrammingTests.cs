using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using Syrovio.Tuner4TRONIC.Common;
using Syrovio.Tuner4TRONIC.Communication;
using Syrovio.Tuner4TRONIC.DataModel;
using Syrovio.Tuner4TRONIC.Tests;
using PI = Syrovio.Tuner4TRONIC.Common.ApplicationConstants.ProgInterfaceType;

namespace Syrovio.Tuner4TRONIC.BL.Tests
{
    /// <summary>
    /// The engine and the programmer list are shared by the whole process, so these tests run
    /// alone, after the others.
    /// </summary>
    [CollectionDefinition(nameof(NfcProgrammingTests), DisableParallelization = true)]
    public class NfcProgrammingCollection
    {
    }

    /// <summary>
    /// Programs a driver on the reader stand-in's simulated NFC reader through the engine, as the
    /// programming API drives it; the tag lies in a file of the test.
    /// </summary>
    [Collection(nameof(NfcProgrammingTests))]
    public class NfcProgrammingTests : IDisposable
    {
        private readonly string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;

        public NfcProgrammingTests()
        {
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", folder);
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("NFC_TAG_FILE", null);
            Directory.Delete(folder, true);
        }

        private static byte[] ReadTagMemory(string file)
        {
            return Convert.FromHexString(Regex.Replace(Regex.Replace(File.ReadAllText(file), "#[^\n]*", ""), @"\s+", "")).Skip(9).ToArray();
        }

        /// <summary>
        /// The production data model of the driver with TF-0 marked for programming, as mkprodnfc
        /// saves it.
        /// </summary>
        private static LuminaireDescription Production()
        {
            ECGDescription ecg = NfcDriver.Description(true);
            var productionBL = new LuminaireProductionBL();
            using (var configurationBL = new LuminaireConfigurationBL())
            {
                LuminaireConfiguration created = configurationBL.CreateNew(new LuminaireConfigurationMetaData { LuminaireName = "Hall", OEM = new OEM() }, new ECGDescriptionCollection { ecg });
                return productionBL.CreateProductionDataModel(created.MetaData, created.ECGDescriptions, ApplicationConstants.AppModes.Production);
            }
        }

        /// <summary>
        /// Connects the simulated reader (NFC:0x12D687), starts programming as the API does, lays
        /// the tag on the reader and returns the states the engine reported once it stopped
        /// programming.
        /// </summary>
        private static List<ProgrammingStates> Program(LuminaireDescription production, string productionFile, string tagFile)
        {
            // The reader's inventory runs in a BackgroundWorker that xunit's context would wait for.
            SynchronizationContext.SetSynchronizationContext(null);
            // No tag lies on the reader while it connects, so the search that its connect starts
            // finds none before programming starts.
            Environment.SetEnvironmentVariable("NFC_TAG_FILE", null);
            ProgrammingInterfaceManager.Reset(true);
            ProgrammingInterfaceManager.ScanProgrammingInterfaces(true);
            IProgrammer reader = ProgrammingInterfaceManager.ValidProgrammingInterfaces.Single(x => x.InterfaceType == PI.NFC && x.DeviceID == 0x12D687.ToString());
            Assert.True(ProgrammingInterfaceManager.Connect(reader));

            ProgrammingEngine engine = ProgrammingEngine.Instance;
            engine.ResetResults(true);
            engine.ConfigurationDataToBeProgrammed = production;
            engine.LoadResults(production);
            ApplicationVariables.ProgramSettings.FirstProgrammingSelected = true;
            var states = new List<ProgrammingStates>();
            var ended = new ManualResetEventSlim();
            StateNotificationHandler onState = (s, e) =>
            {
                states.Add(e.State);
                // A programmer's connect may still report before the start's Ready; the run is over
                // when, after it, a state comes while the engine no longer programs.
                if (states.Contains(ProgrammingStates.Ready) && !engine.IsManualProgramming())
                {
                    ended.Set();
                }
            };
            engine.ProgrammingStateChanged += onState;
            try
            {
                Environment.SetEnvironmentVariable("NFC_TAG_FILE", tagFile);
                engine.StartProgramming(ApplicationConstants.AppModes.Write, false, true, production.MetaData.VerifyParameters, false, "0", production, productionFile, production.MetaData.IsEnableSingleProgramming,
                    ApplicationConstants.ProgrammingModes.POWER_OFF_ON, !production.MetaData.FamilyProgramming);
                Assert.True(ended.Wait(TimeSpan.FromSeconds(60)), "the engine still programs: " + string.Join(", ", states));
            }
            finally
            {
                engine.ProgrammingStateChanged -= onState;
                // Closing the reader lets the next run read its tag file anew.
                ProgrammingInterfaceManager.DisconnectNFCPI(reader);
            }
            return states;
        }

        [Fact]
        public void MarkedTuningFactorIsWrittenToTheTagAndStaysInItsFile()
        {
            string tag = NfcDriver.WriteTag(folder);

            List<ProgrammingStates> states = Program(Production(), Path.Combine(folder, "hall.osrtup"), tag);

            Assert.Contains(ProgrammingStates.ProgrammingSuccess, states);
            // Bank 1 at 0x50: the tuning factor 80 in byte 0, then the bank's CRC; bank 0 keeps
            // the serial number.
            byte[] memory = ReadTagMemory(tag);
            Assert.Equal(NfcDriver.WithCrc(80, 0, 0, 0).ToArray(), memory.Skip(0x50).Take(6));
            Assert.Equal(NfcDriver.WithCrc(0, 0, 0x30, 0x39, 0, 0, 0, 0).ToArray(), memory.Skip(0x40).Take(10));
        }

        [Fact]
        public void FailingWriteEndsTheRunWithAnErrorAndLeavesTheTag()
        {
            string tag = NfcDriver.WriteTag(folder);
            LuminaireDescription production = Production();
            // 300 does not fit the tuning factor's byte, so making its bytes fails in the write.
            production.ECGDescriptions[0].SubDevices[1].PropertyList[0].Format.Scale.SetValue = "300";

            List<ProgrammingStates> states = Program(production, Path.Combine(folder, "hall.osrtup"), tag);

            Assert.Contains(ProgrammingStates.ProgrammingFinishedError, states);
            Assert.Equal(NfcDriver.WithCrc(100, 0, 0, 0).ToArray(), ReadTagMemory(tag).Skip(0x50).Take(6));
        }
    }
}
