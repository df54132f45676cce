/*
 * Drives whole ECG device operations through simulated units and checks their outcomes. These are
 * a DALI programming run on DaliUnitSimulator, and an NFC parameter write, rework programming and
 * monitoring counter reset on an ECGDeviceNFC backed by a TagImage. The NFC tests share NfcEcg,
 * which builds a description with one byte property at a chosen address. They also share
 * ScannedNfcDevice, which lays out NFCv2 registers in tag memory and runs ScanDeviceInfo to
 * completion, so each operation starts on a device that has already read its tag. Results are
 * collected by event handlers under a lock and awaited with timeouts.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Syrovio.Tuner4TRONIC.Common;
using Syrovio.Tuner4TRONIC.Communication.StateMachine;
using Syrovio.Tuner4TRONIC.DataModel;

namespace Syrovio.Tuner4TRONIC.Communication.Tests
{
    public class StateTransitionTests
    {
        [Fact]
        public void DaliSettingsAreVerifiedBeforeThePostProcessingCommandsRun()
        {
            ECGDescription ecg = Descriptions.Ecg("Mode-0", Descriptions.Property("Mode-0:LockByte", ApplicationConstants.ProgInterfaceType.DALI, 1, 2, 1, "0"));
            ecg.DaliProperties = new DaliProperties { PgmName = "DALI", Programming = true, Readable = true, PropertyList = new List<MPCProperty> { Descriptions.Property("MaxLevel", ApplicationConstants.ProgInterfaceType.DALI, 0, 0, 1, "200") } };
            // One post command, FF90, sent at most once and expecting no answer; the test only
            // checks when it is sent.
            ecg.DaliCommands = new List<DaliCommandSet> { new DaliCommandSet { Order = "post", DaliCommandSequence = new List<DaliCommandItem> { new DaliCommandItem { CommandNumber = 1, DaliCommand = "FF90", ExpectedResult = "None", Bit_And = "FF", Bit_Or = "00", MaxCommandsToBeSent = 1 } } } };
            var simulator = new DaliUnitSimulator();

            simulator.ECGDevice.ProgramConfiguration(true, true, "0", false, ecg, false, false, ApplicationConstants.ProgrammingModes.OEM, false);

            // FFA1 is sent by the DALI settings step, FFC5 reads memory back for the verification, FF90 is the post-processing command.
            List<string> frames = DaliTests.Frames(simulator.ECGDevice);
            // Where keeps frames in send order and Distinct keeps each code at its first
            // appearance, so repeated FFC5 reads collapse and the comparison is on the first time
            // each step ran.
            Assert.Equal(new[] { "FFA1", "FFC5", "FF90" }, frames.Where(x => x == "FFA1" || x == "FFC5" || x == "FF90").Distinct());
        }

        [Fact]
        public void NfcPropertyWriteReportsOnlyItsOutcomeAndNotThePasswordCheck()
        {
            // The property sits at byte 4 of bank 0.
            ECGDescription ecg = NfcEcg("Mode-0", 4);
            ECGDeviceNFC device = ScannedNfcDevice(ecg, out TagImage image);
            var results = new List<PageProcessResult>();
            device.WriteParameterProcessCompleted += (sender, e) => { lock (results) results.Add(e.Result); };

            device.WriteParameter(ApplicationConstants.ParameterType.OperatingCurrent, "0", false, ecg, 500);

            // Waits for the NotSupported report, then allows up to 500 ms for any second report;
            // that second wait normally times out and its result is ignored, so the final assert
            // sees the complete list.
            Assert.True(SpinWait.SpinUntil(() => { lock (results) return results.Contains(PageProcessResult.NotSupported); }, 5000));
            SpinWait.SpinUntil(() => { lock (results) return results.Count > 1; }, 500);
            Assert.Equal(new[] { PageProcessResult.NotSupported }, results);
        }

        [Fact]
        public void NfcReworkProgrammingWritesTheBanksThatWereNotSelected()
        {
            ECGDescription ecg = NfcEcg("Mode-0", 0);
            // The only sub device is deselected, which is the bank that Rework mode is expected to
            // write.
            ecg.SubDevices[0].Programming = false;
            ECGDeviceNFC device = ScannedNfcDevice(ecg, out TagImage image);
            // Bank 0 starts at 0x48 in the table ScannedNfcDevice writes; four zero bytes and a
            // CRC give it valid content before programming.
            NfcTests.Put(image, 0x48, 0, 0, 0, 0);
            var completed = new ManualResetEventSlim();
            device.ProgrammingInitiated += details => { }; // UpdateTagSubDevices raises it without a null check
            device.StateChanged += state => { if (state == ECGStates.ProgrammingComplete) completed.Set(); };

            device.ProgramConfiguration(false, false, "0", false, ecg, false, false, ApplicationConstants.ProgrammingModes.Rework);

            Assert.True(completed.Wait(5000));
            // 42 is the property's default from NfcEcg, at byte 0 of the bank.
            Assert.Equal(42, image.Memory[0x48]);
        }

        [Theory]
        [InlineData("ValData205-0", 0, true)]
        [InlineData("ValData205-0", 4, false)] // the counter lies outside the bank, so the write fails
        [InlineData("Mode-0", 0, false)] // no counter sub device to read, so the read fails
        public void NfcMonitoringDataCounterResetReportsItsOutcome(string subDevice, short byteField, bool expected)
        {
            // With the property named MonitoringDataContent, byteField decides where the counter
            // lies relative to the bank.
            ECGDescription ecg = NfcEcg(subDevice, byteField, "MonitoringDataContent");
            ECGDeviceNFC device = ScannedNfcDevice(ecg, out TagImage image);
            NfcTests.Put(image, 0x48, 0, 0, 0, 0);
            var results = new List<bool>();
            device.ResetMDDataStatus += status => { lock (results) results.Add(status); };

            device.ResetMonitoringDataErrorCounters(ecg);

            // Waits for the first status, then requires it to be the only one reported.
            Assert.True(SpinWait.SpinUntil(() => { lock (results) return results.Count > 0; }, 5000));
            Assert.Equal(new[] { expected }, results);
        }

        /// <summary>
        /// A driver with one byte property at the given address of bank 0, on NFC and in plain memory.
        /// </summary>
        private static ECGDescription NfcEcg(string subDevice, short byteField, string property = "Op")
        {
            // One byte with default 42; the NFC and plain memory allocations use the same bank and
            // byte address.
            MPCProperty op = Descriptions.Property(subDevice + ":" + property, ApplicationConstants.ProgInterfaceType.NFC, 0, byteField, 1, "42");
            // Adds the PlainMemory allocation to the NFC property, so the single property carries
            // both.
            op.Allocations = op.Allocations.Concat(Descriptions.Property(subDevice + ":" + property, ApplicationConstants.ProgInterfaceType.PlainMemory, 0, byteField, 1, "42").Allocations).ToArray();
            ECGDescription ecg = Descriptions.Ecg(subDevice, op);
            // GTIN 7 and major versions 2 appear among the identification register bytes
            // ScannedNfcDevice writes, and ProgInterfaceType.Any is the one supported interface.
            ecg.MetaData = new ECGDescriptionMetaData { GTIN = 7, FW_Major = 2, HW_Major = 2, SupportedInterfaceTypes = new[] { new InterfaceType { ProgrammingInterface = ApplicationConstants.ProgInterfaceType.Any } } };
            return ecg;
        }

        /// <summary>
        /// An NFCv2 driver that is switched off, scanned for the description.
        /// </summary>
        private static ECGDeviceNFC ScannedNfcDevice(ECGDescription ecg, out TagImage image)
        {
            INFCUnit unit = TagImage.Create(out image);
            // device identification register, table of content with bank 0 at 0x48 past the control register, status register (ECG off), control register
            NfcTests.Put(image, 0, 0x01, 0, 0, 0, 0, 0, 7, 2, 1, 2, 1, 1, 0, 0x30, 0, 0x38, 0, 0x50);
            // Table of content whose last two data bytes put bank 0 at 0x0048, past the control
            // register, which ends at 0x42.
            NfcTests.Put(image, 0x14, 0x00, 0x01, 0x02, 0x04, 0x00, 0x48);
            // Status byte 0x00, the value the NFCv2 reader test expects to read as switched off.
            NfcTests.Put(image, 0x30, 0x00, 0x00);
            // Nine zero bytes plus CRC fill 0x38 to 0x42.
            NfcTests.Put(image, 0x38, 0, 0, 0, 0, 0, 0, 0, 0, 0);
            // Same serial number as the tag info in NfcTests.
            var device = new ECGDeviceNFC(unit, new NFCTagInfo { SerialNumber = "E004010000000001" });
            var scanned = new ManualResetEventSlim();
            device.StateChanged += state => { }; // ScanDeviceInfo raises it without a null check
            device.ECGScanCompleted += (isConnected, powerStatusOnly, details) => scanned.Set();
            device.ScanDeviceInfo(ecg, false, false);
            // Returns only after ECGScanCompleted, so the caller's operation starts on a scanned
            // device.
            Assert.True(scanned.Wait(5000));
            return device;
        }
    }
}
