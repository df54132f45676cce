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
    /// 100 lies in the description folder below a temporary user folder.
    /// </summary>
    public class ConfigurationAPITests : IDisposable
    {
        private const string TuningFactorKey = "TuningFactor_TuningFactor_0";

        private readonly string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;

        public ConfigurationAPITests()
        {
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", folder);
            var ecg = new ECGDescription
            {
                Version = 4,
                MetaData = new ECGDescriptionMetaData { GTIN = 4052899, FW_Major = 2, HW_Major = 1, Multiplicity = "1", DeviceDescription = "Driver" },
                SubDevices = new List<SubDevice> { new SubDevice { PgmName = "TF-0", Programming = true, PropertyList = new List<MPCProperty> { new MPCProperty { PgmName = "TF-0:TuningFactor", Format = new MPCPropertyFormat { ScaleValues = new List<MPCScale> { new MPCScale { SetValue = "80", Default = "100", Min = "50", Max = "100" } } } } } } },
            };
            using (var stream = File.Create(Path.Combine(ApplicationConstants.ApplicationDDFilesPath, "dd.xml")))
            {
                new XmlSerializer(typeof(ECGDescriptions)).Serialize(stream, new ECGDescriptions { ECGDescriptionsCollection = new ECGDescriptionCollection { ecg } });
            }
        }

        public void Dispose()
        {
            Directory.Delete(folder, true);
        }

        [Fact]
        public void ParameterSetOnTheMatchingDriverIsWrittenToTheProductionFile()
        {
            PropertyValues all = ((Dictionary<string, PropertyValues>)ConfigurationAPI.GetAllProgrammableParameters())[TuningFactorKey];
            Assert.Equal(new object[] { 100, 50, 100 }, new[] { all.SetValue, all.MinValue, all.MaxValue });

            var details = Assert.IsType<ExtendedECGDetails>(ConfigurationAPI.FindMatchingECG("4052899", "2", "1"));
            Assert.Equal(4052899UL, details.DLLECGMetadata.GTIN);
            Assert.Equal("Driver", details.DLLECGMetadata.DeviceDescription);
            details.ProgrammableParameters[TuningFactorKey].SetValue = 60;

            Assert.Equal(ReturnCode.Success, ConfigurationAPI.SetProgrammableParameters(details));
            // The configuration file (.osrtul) stamps the Windows account name, which this platform
            // does not give, so only the production file is checked here.
            ConfigurationAPI.GenerateLuminaireFiles(folder, "hall");

            string[] extracted = null;
            LuminaireDescription production = new LuminaireProductionBL().Open(Path.Combine(folder, "hall.osrtup"), ref extracted);
            Assert.Equal(60, ((FeatureTuningFactor)production.ECGDescriptions[0].Features.Single(x => x is FeatureTuningFactor)).TuningFactor.Value);
        }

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
        public void ParametersThatNameNoFeatureAreRefused()
        {
            ConfigurationAPI.FindMatchingECG("4052899", "2");
            var details = new ExtendedECGDetails();
            details.ProgrammableParameters.Add("NoFeature_Value_0", new PropertyValues(1, 0, 2, typeof(int)));

            Assert.Equal(ReturnCode.Failed, ConfigurationAPI.SetProgrammableParameters(details));
            Assert.Equal(ReturnCode.Failed, ConfigurationAPI.SetProgrammableParameters(null));
        }
    }
}
