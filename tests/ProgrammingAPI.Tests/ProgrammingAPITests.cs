/*
 * Runs ProgrammingAPI's static calls against production files that the program's own save code
 * writes into a temporary user folder. Because the API state is static, each test loads a file, or
 * fails to load one, before it acts, so a luminaire from an earlier test does not carry over.
 * Results arrive as return values, through callbacks, or as events that the tests collect into
 * lists and compare. Event handlers are removed in finally blocks so that later tests do not
 * collect into them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Syrovio.Tuner4TRONIC.BL;
using Syrovio.Tuner4TRONIC.Common;
using Syrovio.Tuner4TRONIC.DataModel;
using ProgInterfaceType = Syrovio.Tuner4TRONIC.Common.ApplicationConstants.ProgInterfaceType;
using ReturnCode = Syrovio.Tuner4TRONIC.Common.ApplicationConstants.ReturnCode;

namespace ProgrammingAPI.Tests
{
    /// <summary>
    /// The API keeps its state in static fields. No programmer is attached here; the reader SDK
    /// stand-in shows one simulated NFC reader, so a DALI luminaire finds no compatible interface.
    /// </summary>
    public class ProgrammingAPITests : IDisposable
    {
        /// <summary>
        /// Each instance gets its own folder, and xunit makes a new instance for each test.
        /// </summary>
        private readonly string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;

        public ProgrammingAPITests()
        {
            // The user folders are made below this one, and the cloud service address points at
            // this machine, where nothing answers.
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", folder);
            CloudConfigurationBL.Instance.CreateCloudConfigFile();
            CloudConfigurationBL.Instance.SetProperty("DDStoreURL", "http://127.0.0.1:9");
        }

        public void Dispose()
        {
            // The recursive delete also removes the user folders and the production files made
            // below this folder.
            Directory.Delete(folder, true);
        }

        /// <summary>
        /// Leaves xunit's synchronization context: the reader stand-in's inventory runs in a
        /// BackgroundWorker that does not end, and xunit would wait for it.
        /// </summary>
        private static void LeaveTestSyncContext()
        {
            SynchronizationContext.SetSynchronizationContext(null);
        }

        /// <summary>
        /// Builds a property with a single scale and no allocations; min and max may be null, as
        /// for ContentFormatVersion.
        /// </summary>
        private static MPCProperty Scale(string pgmName, string min, string max)
        {
            return new MPCProperty { PgmName = pgmName, Format = new MPCPropertyFormat { ScaleValues = new List<MPCScale> { new MPCScale { SetValue = "0", Default = "0", Min = min, Max = max } } } };
        }

        /// <summary>
        /// A production file written by the program's own save code: one ECG with a tuning factor,
        /// or with the given subdevice, not marked for programming.
        /// </summary>
        private string ProductionFile(ProgInterfaceType interfaceType = ProgInterfaceType.DALI, SubDevice subDevice = null)
        {
            // GTIN 4052899, firmware 2 and one supported interface type taken from the argument;
            // no hardware major is set.
            var ecg = new ECGDescription
            {
                Version = 4,
                MetaData = new ECGDescriptionMetaData { GTIN = 4052899, FW_Major = 2, Multiplicity = "1", SupportedInterfaceTypes = new[] { new InterfaceType { ProgrammingInterface = interfaceType } } },
                SubDevices = new List<SubDevice> { subDevice ?? new SubDevice { PgmName = "TF-0", Programming = false, PropertyList = new List<MPCProperty> { new MPCProperty { PgmName = "TF-0:TuningFactor", Format = new MPCPropertyFormat { ScaleValues = new List<MPCScale> { new MPCScale { SetValue = "80", Default = "100", Min = "50", Max = "100" } } } } } } },
            };
            var productionBL = new LuminaireProductionBL();
            string file = Path.Combine(folder, "hall.osrtup");
            using (var configurationBL = new LuminaireConfigurationBL())
            {
                LuminaireConfiguration created = configurationBL.CreateNew(new LuminaireConfigurationMetaData { LuminaireName = "Hall", Customer = "Works", OEM = new OEM() }, new ECGDescriptionCollection { ecg });
                // Save must succeed, or every test built on this file would fail for a reason
                // unrelated to the API; null is passed as the last Save argument.
                Assert.True(productionBL.Save(productionBL.CreateProductionDataModel(created.MetaData, created.ECGDescriptions, ApplicationConstants.AppModes.Production), file, null));
            }
            return file;
        }

        [Fact]
        public void ProductionFileIsLoadedThenNoCompatibleInterfaceIsFound()
        {
            LeaveTestSyncContext();
            string file = ProductionFile();

            // The file loads, as the properties below show, yet the code reports that the only
            // interface, the simulated NFC reader, does not suit a DALI luminaire.
            Assert.Equal(ReturnCode.SelectedLuminaireNotCompatibleWithPI, ProgrammingAPI.LoadProductionFile(file));

            Assert.Equal("Hall", ProgrammingAPI.Luminaire_Name);
            Assert.Equal("Works", ProgrammingAPI.Luminaire_CustomerProject);
            Assert.Equal("4052899", Assert.Single(ProgrammingAPI.Luminaire_Configuration).GTIN);
            Assert.Equal(ProgInterfaceType.DALI, ProgrammingAPI.Luminaire_ProgrammingInterfaceType);
        }

        /// <summary>
        /// A missing file, a wrong extension with text content, and an empty .osrtup each give
        /// their own code, and all three leave no luminaire loaded.
        /// </summary>
        [Theory]
        [InlineData("missing.osrtup", null, ReturnCode.ProductionFileDoesnotExist)]
        [InlineData("hall.txt", "text", ReturnCode.InValidProductionFile)]
        [InlineData("empty.osrtup", "", ReturnCode.OperationNotAvailable)]
        public void FileThatIsNoProductionFileLeavesNoLuminaireLoaded(string name, string content, ReturnCode expected)
        {
            LeaveTestSyncContext();
            string file = Path.Combine(folder, name);
            if (content != null)
            {
                File.WriteAllText(file, content);
            }

            Assert.Equal(expected, ProgrammingAPI.LoadProductionFile(file));
            Assert.Equal(string.Empty, ProgrammingAPI.Luminaire_Name);
            Assert.Equal(ProgInterfaceType.NotAvailable, ProgrammingAPI.Luminaire_ProgrammingInterfaceType);
        }

        /// <summary>
        /// With an NFC file and NFC chosen, one id is accepted and the other gives DeviceNotFound;
        /// a DALI file with DALI chosen is refused as incompatible, whatever the empty id.
        /// </summary>
        [Theory]
        [InlineData(ProgInterfaceType.NFC, Helper.InterfaceType.NFC, "0x12D687", ReturnCode.Success)]
        [InlineData(ProgInterfaceType.NFC, Helper.InterfaceType.NFC, "0x1", ReturnCode.DeviceNotFound)]
        [InlineData(ProgInterfaceType.DALI, Helper.InterfaceType.DALI, "", ReturnCode.SelectedLuminaireNotCompatibleWithPI)]
        public void ChosenInterfaceMustSuitTheFileAndCarryTheGivenId(ProgInterfaceType fileInterface, Helper.InterfaceType chosen, string id, ReturnCode expected)
        {
            LeaveTestSyncContext();
            Assert.Equal(expected, ProgrammingAPI.LoadProductionFile(ProductionFile(fileInterface), chosen, id));
        }

        [Fact]
        public void ProgramWithoutConnectedInterfaceEndsWithDeviceNotFound()
        {
            LeaveTestSyncContext();
            ProgrammingAPI.LoadProductionFile(ProductionFile());
            var results = new List<ReturnCode>();

            // Program reports through the callback: exactly one DeviceNotFound, and IsProgramming
            // is false again afterwards.
            ProgrammingAPI.Program(results.Add);

            Assert.Equal(new[] { ReturnCode.DeviceNotFound }, results);
            Assert.False(ProgrammingAPI.IsProgramming());
        }

        [Fact]
        public void ProgramWithoutLoadedFileTellsTheCaller()
        {
            LeaveTestSyncContext();
            // The failed load clears any luminaire that an earlier test left in the static state.
            ProgrammingAPI.LoadProductionFile(Path.Combine(folder, "missing.osrtup"));
            var results = new List<ReturnCode>();

            ProgrammingAPI.Program(results.Add);
            ProgrammingAPI.Program("0x12345678", true, true, true, results.Add);

            // Each of the two Program overloads reports LuminaireProgramming once when no file is
            // loaded.
            Assert.Equal(new[] { ReturnCode.LuminaireProgramming, ReturnCode.LuminaireProgramming }, results);
        }

        [Fact]
        public void LuminaireInfoIsWrittenIntoTheLoadedFileWithinItsRange()
        {
            LeaveTestSyncContext();
            // One hex byte with a one-byte allocation, so the luminaire info carries vendor
            // content as well.
            var vendorContent = new MPCProperty { PgmName = "Bank1:VendorSpecificContent", Format = new MPCPropertyFormat { ListofHexBytes = new List<MPCHexBytes> { new MPCHexBytes { SetValue = "00", Default = "00" } } }, Allocations = new[] { new MPCPropertyAllocation { Size = new MPCAllocSize { ByteCount = 1 } } } };
            // OEMGTIN takes 0 to 999999, OEMIdentification takes 0 to 1000, and
            // ContentFormatVersion has no range.
            var bank1 = new SubDevice { PgmName = "Bank1", PropertyList = new List<MPCProperty> { Scale("Bank1:OEMGTIN", "0", "999999"), Scale("Bank1:OEMIdentification", "0", "1000"), Scale("Bank1:ContentFormatVersion", null, null), vendorContent } };
            var statuses = new List<ReturnCode>();
            EventHandler<ParameterStatusEventArgs> onWrite = (s, e) => statuses.Add(e.ReturnCode);
            ProgrammingAPI.WriteParameterStatus += onWrite;
            try
            {
                // the feature comes from the luminaire info file that ships beside the program
                ProgrammingAPI.LoadProductionFile(ProductionFile(subDevice: bank1));
                ProgrammingAPI.SetLumGTIN(5000000);
                ProgrammingAPI.SetLumIdentificationNumber(7);
                List<MPCProperty> written = ProgrammingAPI.LuminaireProductionDM.ECGDescriptions[0].SubDevices[0].PropertyList;
                // 5000000 is above the maximum and is stored as "999999", while 7 lies inside its
                // range and is stored as it is; neither raises a status event.
                Assert.Equal(new[] { "999999", "7" }, new[] { written[0].Format.Scale.SetValue, written[1].Format.Scale.SetValue });
                Assert.Empty(statuses);

                ProgrammingAPI.LoadProductionFile(ProductionFile());
                ProgrammingAPI.SetLumGTIN(1);
                // The default file has no Bank1 subdevice, so setting the GTIN raises a single
                // NotSupportedOperation.
                Assert.Equal(new[] { ReturnCode.NotSupportedOperation }, statuses);
            }
            finally
            {
                // The event is static, so without this the handler would keep collecting during
                // later tests.
                ProgrammingAPI.WriteParameterStatus -= onWrite;
            }
        }

        [Fact]
        public void ParameterCallsReportWhyTheyCannotRun()
        {
            LeaveTestSyncContext();
            var written = new List<ReturnCode>();
            var read = new List<ReturnCode>();
            var devices = new List<List<ECGInfo>>();
            EventHandler<ParameterStatusEventArgs> onWrite = (s, e) => written.Add(e.ReturnCode);
            EventHandler<ParameterStatusEventArgs> onRead = (s, e) => read.Add(e.ReturnCode);
            EventHandler<DeviceInfoReceivedEventArgs> onDevices = (s, e) => devices.Add(e.Value);
            ProgrammingAPI.WriteParameterStatus += onWrite;
            ProgrammingAPI.ReadParameterStatus += onRead;
            ProgrammingAPI.DeviceInfoReceived += onDevices;
            try
            {
                // a failed load leaves no luminaire
                ProgrammingAPI.LoadProductionFile(Path.Combine(folder, "missing.osrtup"));
                // With no luminaire loaded, the write and the query each report
                // OperationNotAvailable, and QueryDeviceInfo raises its event with a null list.
                ProgrammingAPI.WriteParameter(ApplicationConstants.ParameterType.LuminaireGTIN, 4052899L);
                ProgrammingAPI.QueryParameter(ApplicationConstants.ParameterType.TuningFactorCurrent, ApplicationConstants.ParameterValueType.MaxValue);
                ProgrammingAPI.QueryDeviceInfo();

                // a luminaire but no programmer
                ProgrammingAPI.LoadProductionFile(ProductionFile());
                // With a luminaire loaded but no programmer attached, the same write and query
                // each report DeviceNotFound.
                ProgrammingAPI.WriteParameter(ApplicationConstants.ParameterType.LuminaireGTIN, 4052899L);
                ProgrammingAPI.QueryParameter(ApplicationConstants.ParameterType.TuningFactorCurrent, ApplicationConstants.ParameterValueType.MaxValue);
            }
            finally
            {
                ProgrammingAPI.WriteParameterStatus -= onWrite;
                ProgrammingAPI.ReadParameterStatus -= onRead;
                ProgrammingAPI.DeviceInfoReceived -= onDevices;
            }

            Assert.Equal(new[] { ReturnCode.OperationNotAvailable, ReturnCode.DeviceNotFound }, written);
            Assert.Equal(new[] { ReturnCode.OperationNotAvailable, ReturnCode.DeviceNotFound }, read);
            // QueryDeviceInfo runs only once, before any file is loaded, so exactly one event
            // arrives, carrying null.
            Assert.Null(Assert.Single(devices));
        }
    }
}
