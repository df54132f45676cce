/*
 * Tests ECGDescription, using a small description built by Ecg(), which LuminaireAndFeatureTests
 * also uses. The tests cover the XML round trip of a descriptions file, deep copying, detection of
 * multi-instance programming from the operating modes, a culture-independent version number,
 * lookup of DALI command sets by order, bank reset for factory and rework modes, and write
 * permissions. Each test builds a fresh description, so changes in one test never reach another.
 */
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using Syrovio.Tuner4TRONIC.Common;
using Syrovio.Tuner4TRONIC.DataModel;

namespace Syrovio.Tuner4TRONIC.DataModel.Tests
{
    public class EcgDescriptionTests
    {
        /// <summary>
        /// Builds a property with one scale. SetValue holds the value to program and Default holds
        /// the value it is expected to fall back to.
        /// </summary>
        internal static MPCProperty ScaleProperty(string pgmName, string setValue, string defaultValue = "0")
        {
            return new MPCProperty { PgmName = pgmName, Format = new MPCPropertyFormat { ScaleValues = new List<MPCScale> { new MPCScale { SetValue = setValue, Default = defaultValue } } } };
        }

        /// <summary>
        /// Mode "3" sets Mode-0:Op to 3 and Global:Instances to 2, and the sub device's property
        /// holds "3", so by default the description matches that two-instance mode. The DALI
        /// property bank sets no Programming flag, unlike the sub device.
        /// </summary>
        internal static ECGDescription Ecg()
        {
            return new ECGDescription
            {
                Version = 4,
                Serial = 7,
                MetaData = new ECGDescriptionMetaData { GTIN = 4062172061766, Multiplicity = "2" },
                SubDevices = new List<SubDevice> { new SubDevice { PgmName = "Mode-0", Programming = true, PropertyList = new List<MPCProperty> { ScaleProperty("Mode-0:Op", "3") } } },
                DaliProperties = new DaliProperties { PropertyList = new List<MPCProperty> { ScaleProperty("FadeTime", "5", "0") } },
                OperatingModes = new OperatingModes
                {
                    OperatingModesList = new List<MPCMode>
                    {
                        new MPCMode { Name = "1", Settings = new List<MPCModeSetting> { new MPCModeSetting { Ref = "Mode-0:Op", Value = "1" } }, Modules = new List<MPCModeSetting> { new MPCModeSetting { Ref = "Global:Instances", Value = "1" } } },
                        new MPCMode { Name = "3", Settings = new List<MPCModeSetting> { new MPCModeSetting { Ref = "Mode-0:Op", Value = "3" } }, Modules = new List<MPCModeSetting> { new MPCModeSetting { Ref = "Global:Instances", Value = "2" } } },
                    }
                },
                DaliCommands = new List<DaliCommandSet> { new DaliCommandSet { Order = "post", DaliCommandSequence = new List<DaliCommandItem> { new DaliCommandItem { CommandNumber = 1, DaliCommand = "A3", MaxCommandsToBeSent = 2 } } } },
            };
        }

        [Fact]
        public void DeviceDescriptionFileRoundTripsThroughXml()
        {
            var file = new ECGDescriptions { ECGDescriptionsCollection = new ECGDescriptionCollection { Ecg() } };
            var serializer = new XmlSerializer(typeof(ECGDescriptions));
            var writer = new StringWriter();
            serializer.Serialize(writer, file);

            var read = ((ECGDescriptions)serializer.Deserialize(new StringReader(writer.ToString()))).ECGDescriptionsCollection.Single();

            Assert.Equal(4, read.Version);
            Assert.Equal(7, read.Serial);
            Assert.Equal(4062172061766ul, read.MetaData.GTIN);
            // Multiplicity is stored as the string "2". MultiplicityCount is expected to give it
            // as the number 2.
            Assert.Equal(2, read.MetaData.MultiplicityCount);
            Assert.Equal("3", read.SubDevices[0].PropertyList[0].Format.Scale.SetValue);
            Assert.Equal("5", read.DaliProperties.PropertyList[0].Format.Scale.SetValue);
            Assert.Equal(new[] { "1", "3" }, read.GetOperatingModeList());
            Assert.Equal(2, read.DaliCommands[0].DaliCommandSequence[0].MaxCommandsToBeSent);
            // Ecg() sets no Features, yet the list is expected to be non-null after
            // deserialization.
            Assert.NotNull(read.Features);
        }

        [Fact]
        public void SerializePlainFileGivesIndependentCopy()
        {
            ECGDescription original = Ecg();
            // The object passed in is copied and returned. Changing the copy's SetValue must leave
            // the original's "3" alone.
            var copy = (ECGDescription)original.SerializePlainFile(original);

            copy.SubDevices[0].PropertyList[0].Format.Scale.SetValue = "1";

            Assert.Equal("3", original.SubDevices[0].PropertyList[0].Format.Scale.SetValue);
            Assert.Equal(original.MetaData.GTIN, copy.MetaData.GTIN);
        }

        /// <summary>
        /// "3" matches mode 3, whose Global:Instances is 2, so the result is true. "1" matches mode
        /// 1 with a single instance, and "9" matches no mode, so both give false.
        /// </summary>
        [Theory]
        [InlineData("3", true)]
        [InlineData("1", false)]
        [InlineData("9", false)]
        public void MultipleInstanceModeFollowsTheOperatingModeWhoseSettingsMatch(string setValue, bool expected)
        {
            ECGDescription ecg = Ecg();
            ecg.SubDevices[0].PropertyList[0].Format.Scale.SetValue = setValue;

            Assert.Equal(expected, ecg.IsProgrammingInMultipleInstanceMode());
        }

        [Fact]
        public void MonitoringDataVersionReadsTheDotAsDecimalSeparatorInEveryCulture()
        {
            CultureInfo saved = CultureInfo.CurrentCulture;
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                // In de-DE a dot is the group separator, so culture-based parsing would read "1.1"
                // as 11 instead of 1.1.
                Assert.Equal(1.1m, new ECGDescriptionMetaData { MonitoringDataVersion = "1.1" }.MonitoringDataVersionInDecimal);
            }
            finally
            {
                CultureInfo.CurrentCulture = saved;
            }
        }

        [Fact]
        public void DaliCommandSequencesAreFoundByOrder()
        {
            ECGDescription ecg = Ecg();

            // The only command set has Order "post", so only post-processing counts as supported.
            Assert.True(ecg.IsDaliPostProcessingCommandsSupportedInConfiguration);
            Assert.False(ecg.IsDaliPreProcessingCommandsSupportedInConfiguration);
        }

        [Fact]
        public void ReworkProgramsBanksThatWereNotSelectedAndFactoryResetRestoresOthers()
        {
            ECGDescription ecg = Ecg();
            // The sub device is marked for programming and keeps "3". The DALI property bank is
            // not marked, so its "5" is expected to go back to the Default "0".
            ecg.ResetNonProgrammingBankToFactoryDefaults(true);
            Assert.Equal("3", ecg.SubDevices[0].PropertyList[0].Format.Scale.SetValue);
            Assert.Equal("0", ecg.DaliProperties.PropertyList[0].Format.Scale.SetValue);

            // Rework mode is then expected to mark that unprogrammed DALI bank for programming.
            ecg.ResetNonProgrammingBankToProgrammingForReworkMode();
            Assert.True(ecg.DaliProperties.Programming);
        }

        [Fact]
        public void InsufficientPermissionMakesPropertiesNotProgrammable()
        {
            ECGDescription ecg = Ecg();
            ecg.SubDevices[0].PropertyList[0].PermissionWrite = "2";

            // With write permission "2" and a list holding "2", the property is expected to become
            // not programmable. The reset call below must make it programmable again.
            ecg.SetIsProgrammableValueofEachMPCProperty(new List<string> { "2" });
            Assert.False(ecg.SubDevices[0].PropertyList[0].IsProgrammable);

            ecg.ResetMPCPropertyIsProgrammableValue();
            Assert.True(ecg.SubDevices[0].PropertyList[0].IsProgrammable);
        }
    }
}
