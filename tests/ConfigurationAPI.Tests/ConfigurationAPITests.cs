/*
 * Runs the static ConfigurationAPI calls against one driver description that the constructor
 * serializes into the description folder of a fresh temporary user folder. Most tests first call
 * FindMatchingECG, whose chosen driver the later calls use: SetProgrammableParameters, the DALI
 * command streams as CSV, and GenerateLuminaireFiles. The tests then check return codes, the rows
 * of the command streams, or a production file read back through LuminaireProductionBL. Dispose
 * deletes the folder with everything the API wrote into it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using Syrovio.Tuner4TRONIC.BL;
using Syrovio.Tuner4TRONIC.Common;
using Syrovio.Tuner4TRONIC.DataModel;
using static ConfigurationAPI.Common;
using ReturnCode = Syrovio.Tuner4TRONIC.Common.ApplicationConstants.ReturnCode;

namespace ConfigurationAPI.Tests
{
    /// <summary>
    /// One driver description (GTIN 4052899, firmware 2, hardware 1) with a tuning factor of 50 to
    /// 100 in memory bank 2 (lock byte at 2, tuning factor at 3) lies in the description folder
    /// below a temporary user folder.
    /// </summary>
    public class ConfigurationAPITests : IDisposable
    {
        /// <summary>
        /// Dictionary key of the tuning factor, both in GetAllProgrammableParameters and in
        /// ExtendedECGDetails.ProgrammableParameters; if the API shaped the key differently, the
        /// indexers below would throw KeyNotFoundException.
        /// </summary>
        private const string TuningFactorKey = "TuningFactor_TuningFactor_0";

        /// <summary>
        /// Each test instance gets its own random folder, and xunit builds a new instance for each
        /// test, so no test sees files that another test wrote.
        /// </summary>
        private readonly string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;

        public ConfigurationAPITests()
        {
            // Set before ApplicationConstants.ApplicationDDFilesPath is used below, so that dd.xml
            // is written below this folder.
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", folder);
            // The property with set value "80" and default "100" lets the tests tell which of the
            // two values comes back through the API.
            var ecg = new ECGDescription
            {
                Version = 4,
                MetaData = new ECGDescriptionMetaData { GTIN = 4052899, FW_Major = 2, HW_Major = 1, Multiplicity = "1", DeviceDescription = "Driver" },
                SubDevices = new List<SubDevice> { new SubDevice { PgmName = "TF-0", Programming = true, PropertyList = new List<MPCProperty> { Property("TF-0:LockByte", 2, new MPCScale { SetValue = "0", Default = "0", Min = "0", Max = "255" }), Property("TF-0:TuningFactor", 3, new MPCScale { SetValue = "80", Default = "100", Min = "50", Max = "100" }) } } },
                DaliProperties = new DaliProperties { PropertyList = new List<MPCProperty>() },
            };
            // The file is named dd.xml; one test writes a second description beside it as dd2.xml.
            using (var stream = File.Create(Path.Combine(ApplicationConstants.ApplicationDDFilesPath, "dd.xml")))
            {
                // Written as an ECGDescriptions collection holding one entry, the same root type
                // that FirmwareAndHardwareOfTwoDifferentDriversDoNotMatch deserializes and
                // changes.
                new XmlSerializer(typeof(ECGDescriptions)).Serialize(stream, new ECGDescriptions { ECGDescriptionsCollection = new ECGDescriptionCollection { ecg } });
            }
        }

        public void Dispose()
        {
            // The delete is recursive, so it also removes the description files and the luminaire
            // files that GenerateLuminaireFiles wrote.
            Directory.Delete(folder, true);
        }

        /// <summary>
        /// Builds a read-write property with one DALI allocation of one byte at the given byte of
        /// bank 2 and a single scale; the byte addresses 2 and 3 are what the read stream starts
        /// from.
        /// </summary>
        private static MPCProperty Property(string pgmName, byte address, MPCScale scale)
        {
            var allocation = new MPCPropertyAllocation { Interface = ApplicationConstants.ProgInterfaceType.DALI, MemAddress = new MPCAllocMemAddress { Bank = 2, ByteField = address }, Size = new MPCAllocSize { ByteCount = 1 } };
            return new MPCProperty { PgmName = pgmName, AccessType = "RW", Allocations = new[] { allocation }, Format = new MPCPropertyFormat { ScaleValues = new List<MPCScale> { scale } } };
        }

        private static string[] Lines(string csv)
        {
            // Empty entries are dropped, so a trailing line break adds no row and lines[0] is the
            // header.
            return csv.Split(Environment.NewLine, StringSplitOptions.RemoveEmptyEntries);
        }

        [Fact]
        public void ParameterSetOnTheMatchingDriverIsWrittenToTheProductionFile()
        {
            PropertyValues all = ((Dictionary<string, PropertyValues>)ConfigurationAPI.GetAllProgrammableParameters())[TuningFactorKey];
            // The expected SetValue is 100, the default, and not the "80" of the description; the
            // minimum and maximum come back as ints.
            Assert.Equal(new object[] { 100, 50, 100 }, new[] { all.SetValue, all.MinValue, all.MaxValue });

            // GTIN, firmware major and hardware major are passed as strings; a match returns
            // ExtendedECGDetails, and a mismatch returns a ReturnCode, as the theory below shows.
            var details = Assert.IsType<ExtendedECGDetails>(ConfigurationAPI.FindMatchingECG("4052899", "2", "1"));
            Assert.Equal(4052899UL, details.DLLECGMetadata.GTIN);
            Assert.Equal("Driver", details.DLLECGMetadata.DeviceDescription);
            // 60 lies inside 50 to 100, so SetProgrammableParameters takes it and the write stream
            // and production file can carry it.
            details.ProgrammableParameters[TuningFactorKey].SetValue = 60;

            Assert.Equal(ReturnCode.Success, ConfigurationAPI.SetProgrammableParameters(details));
            // The configuration file (.osrtul) stamps the Windows account name, which this platform
            // does not give, so only the production file is checked here.
            ConfigurationAPI.GenerateLuminaireFiles(folder, "hall");

            string[] extracted = null;
            LuminaireDescription production = new LuminaireProductionBL().Open(Path.Combine(folder, "hall.osrtup"), ref extracted);
            // The production file holds the 60 set through the API, not the 80 from the
            // description.
            Assert.Equal(60, ((FeatureTuningFactor)production.ECGDescriptions[0].Features.Single(x => x is FeatureTuningFactor)).TuningFactor.Value);
        }

        [Fact]
        public void WriteStreamWritesTheSetValueToTheMemoryBank()
        {
            var details = (ExtendedECGDetails)ConfigurationAPI.FindMatchingECG("4052899", "2", "1");
            details.ProgrammableParameters[TuningFactorKey].SetValue = 60;
            ConfigurationAPI.SetProgrammableParameters(details);

            // The stream reflects the value set just before; without SetProgrammableParameters it
            // would not carry 60.
            string[] lines = Lines(ConfigurationAPI.GenerateDaliCommandStreamAsCSV());
            Assert.StartsWith("Bus Command,", lines[0]);
            // The bank is unlocked (0x55), the tuning factor 60 goes through DTR1 (199), and the
            // bank is locked again (0xFF).
            Assert.Equal(new[] { "85", "60", "255" }, lines.Where(x => x.StartsWith("951,275,199,")).Select(x => x.Split(',')[3]));
        }

        [Fact]
        public void ReadStreamQueriesTheAllocatedMemoryLocations()
        {
            // The result is not used; the read stream below comes from the driver this call
            // selects.
            ConfigurationAPI.FindMatchingECG("4052899", "2", "1");

            string[] lines = Lines(ConfigurationAPI.GenerateDaliCommandStreamForRead());
            // DTR1 = bank 2 (195), DTR0 = the first address 2 (163), then one READ MEMORY LOCATION
            // (197) each for the lock byte and the tuning factor.
            Assert.Equal(new[] { "951,273,195,2", "951,257,163,2", "951,197,x,197", "951,197,x,197" }, lines.Skip(1).Select(x => string.Join(",", x.Split(',').Take(4))));
        }

        /// <summary>
        /// The GTIN "1" reports a GTIN mismatch even though firmware 2 fits; with the right GTIN
        /// and no hardware, a wrong firmware alone gives FwVersionDontMatch.
        /// </summary>
        [Theory]
        [InlineData("1", "2", null, ReturnCode.GTINVersionMismatch)]
        [InlineData("4052899", "3", null, ReturnCode.FwVersionDontMatch)]
        [InlineData("4052899", "2", "5", ReturnCode.HwVersionDontMatch)]
        [InlineData("4052899", "3", "5", ReturnCode.BothFwHwDontMatch)]
        public void DriverThatIsNotDescribedGivesWhatDoesNotMatch(string gtin, string firmware, string hardware, ReturnCode expected)
        {
            Assert.Equal(expected, ConfigurationAPI.FindMatchingECG(gtin, firmware, hardware));
        }

        [Fact]
        public void FirmwareAndHardwareOfTwoDifferentDriversDoNotMatch()
        {
            // a second description of the same GTIN with firmware 3 and hardware 5
            var serializer = new XmlSerializer(typeof(ECGDescriptions));
            ECGDescriptions other;
            using (var stream = File.OpenRead(Path.Combine(ApplicationConstants.ApplicationDDFilesPath, "dd.xml")))
            {
                other = (ECGDescriptions)serializer.Deserialize(stream);
            }
            // Only the deserialized copy changes; dd.xml keeps firmware 2 and hardware 1, and
            // dd2.xml gets firmware 3 and hardware 5.
            other.ECGDescriptionsCollection[0].MetaData.FW_Major = 3;
            other.ECGDescriptionsCollection[0].MetaData.HW_Major = 5;
            using (var stream = File.Create(Path.Combine(ApplicationConstants.ApplicationDDFilesPath, "dd2.xml")))
            {
                serializer.Serialize(stream, other);
            }

            // Firmware 2 fits the first description and hardware 5 the second, but no single
            // description has both, so both are reported as not matching.
            Assert.Equal(ReturnCode.BothFwHwDontMatch, ConfigurationAPI.FindMatchingECG("4052899", "2", "5"));
        }

        [Fact]
        public void ParametersThatNameNoFeatureAreRefused()
        {
            ConfigurationAPI.FindMatchingECG("4052899", "2");
            // A fresh details object whose only key names no feature of the matched driver;
            // SetProgrammableParameters returns Failed for it, and for null as well.
            var details = new ExtendedECGDetails();
            details.ProgrammableParameters.Add("NoFeature_Value_0", new PropertyValues(1, 0, 2, typeof(int)));

            Assert.Equal(ReturnCode.Failed, ConfigurationAPI.SetProgrammableParameters(details));
            Assert.Equal(ReturnCode.Failed, ConfigurationAPI.SetProgrammableParameters(null));
        }
    }
}
