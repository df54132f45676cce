/*
 * Exercises the business logic on small hand-built descriptions: creating configurations and
 * production files and reading them back, and upgrading version 3 and version 1 configurations
 * against a device description file. It also covers copying features between ECGs, generating a
 * DALI command stream, and the ProgrammingEngine's batch counts and state reports. Each test gets
 * a fresh temporary folder, which the constructor sets as XDG_CONFIG_HOME and Dispose deletes with
 * everything in it. Most tests map features with MPCFeatureMapper.Map, change or read them, and
 * call UpdateSubdevice to push feature values back into properties. ProgrammingEngine.Instance is
 * shared across tests, so its tests reset its results before use.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using System.Xml.Serialization;
using Syrovio.Tuner4TRONIC.BL;
using Syrovio.Tuner4TRONIC.Common;
using Syrovio.Tuner4TRONIC.DAL.XMLDataAccess;
using Syrovio.Tuner4TRONIC.DataModel;

namespace Syrovio.Tuner4TRONIC.BL.Tests
{
    public class BusinessLogicTests : IDisposable
    {
        /// <summary>
        /// xunit creates a new instance for each test, so each test gets its own random folder.
        /// Creating it in the field initializer means it already exists when the constructor points
        /// XDG_CONFIG_HOME at it.
        /// </summary>
        private readonly string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;

        public BusinessLogicTests()
        {
            // The device description folder and the other user folders are made below this one.
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", folder);
        }

        public void Dispose()
        {
            // The recursive delete also removes the dd.xml files and saved configurations that
            // tests write below the folder.
            Directory.Delete(folder, true);
        }

        [Fact]
        public void FeatureChangedInAConfigurationIsWrittenToItsProductionFileAndReadBack()
        {
            string file = Path.Combine(folder, "hall.osrtup");
            string[] extracted = null;
            var productionBL = new LuminaireProductionBL();
            using (var configurationBL = new LuminaireConfigurationBL())
            {
                LuminaireConfiguration created = configurationBL.CreateNew(new LuminaireConfigurationMetaData { LuminaireName = "Hall", OEM = new OEM() }, new ECGDescriptionCollection { Ecg(4, "80") });
                // CreateNew has already mapped the features, so the 80 read here comes from the
                // SetValue passed to Ecg.
                Assert.Equal(80, TuningFactor(created).TuningFactor.Value);
                TuningFactor(created).TuningFactor.Value = 90;
                // The feature value is pushed back into the TF-0 property here, before
                // CreateProductionDataModel reads the descriptions.
                MPCFeatureMapper.UpdateSubdevice(created);

                Assert.True(productionBL.Save(productionBL.CreateProductionDataModel(created.MetaData, created.ECGDescriptions, ApplicationConstants.AppModes.Service), file, null));
                // The same file is read twice: once as a production description and once converted
                // into a configuration. Both readings must show 90.
                LuminaireDescription production = productionBL.Open(file, ref extracted);
                LuminaireConfiguration asConfiguration = configurationBL.OpenProductionAsConfiguration(file, ref extracted);

                // The model was built in Service mode, and the tool name read back from the file
                // is expected to be T4T-S.
                Assert.Equal("T4T-S", production.ToolName);
                Assert.Equal(90, TuningFactor(production).TuningFactor.Value);
                Assert.Equal("Hall", asConfiguration.MetaData.LuminaireName);
                Assert.Equal(90, TuningFactor(asConfiguration).TuningFactor.Value);
            }
        }

        [Fact]
        public void OlderConfigurationIsUpgradedWithTheOperatingModesOfItsDeviceDescription()
        {
            ECGDescription device = Ecg(4, "50");
            // The version 4 device description carries one operating mode, named 1, which sets
            // TF-0:TuningFactor to 1. The upgrade is expected to take its mode list from here.
            device.OperatingModes = new OperatingModes { OperatingModesList = new List<MPCMode> { new MPCMode { Name = "1", Settings = new List<MPCModeSetting> { new MPCModeSetting { Ref = "TF-0:TuningFactor", Value = "1" } } } } };
            using (var stream = File.Create(Path.Combine(ApplicationConstants.ApplicationDDFilesPath, "dd.xml")))
            {
                new XmlSerializer(typeof(ECGDescriptions)).Serialize(stream, new ECGDescriptions { ECGDescriptionsCollection = new ECGDescriptionCollection { device } });
            }

            ECGDescription old = Ecg(3, "70");
            old.SubDevices[0].Programming = false;
            string file = Path.Combine(folder, "old.osrtul");
            // The old file is saved through the data access layer as version 3, so no
            // business-logic conversion touches it before Open.
            Assert.True(new LuminaireConfigurationDataAccess().Save(new LuminaireConfiguration { Version = 3, MetaData = new LuminaireConfigurationMetaData { LuminaireName = "Old" }, ECGDescriptions = new ECGDescriptionCollection { old } }, file));

            string[] extracted = null;
            // Opening through the business layer in Development mode is what triggers the upgrade
            // against dd.xml.
            LuminaireConfiguration upgraded = new LuminaireConfigurationBL().Open(file, ref extracted, ApplicationConstants.AppModes.Development);

            // The upgrade must keep the old tuning factor 70 rather than the device's 50. It must
            // also leave a backup: ChangeExtension on old.osrtul with .osrtul.backup gives
            // old.osrtul.backup.
            Assert.Equal(4, upgraded.Version);
            Assert.Equal(4, upgraded.ECGDescriptions[0].Version);
            Assert.Equal("1", Assert.Single(upgraded.ECGDescriptions[0].OperatingModes.OperatingModesList).Name);
            Assert.False(upgraded.ECGDescriptions[0].OperatingModes.Programming);
            Assert.Equal(70, TuningFactor(upgraded).TuningFactor.Value);
            Assert.True(File.Exists(Path.ChangeExtension(file, ".osrtul.backup")));
        }

        [Fact]
        public void CompatibleFeaturesAreThoseOfTheSourceThatTheTargetHasAndTheyCopyTheirValues()
        {
            // The two descriptions differ only in their tuning factor, 90 and 60, and Map gives
            // each its own features.
            var luminaire = new LuminaireConfiguration { MetaData = new LuminaireConfigurationMetaData(), ECGDescriptions = new ECGDescriptionCollection { Ecg(4, "90"), Ecg(4, "60") } };
            MPCFeatureMapper.Map(luminaire);
            ECGDescription source = luminaire.ECGDescriptions[0], target = luminaire.ECGDescriptions[1];
            var copy = new CopyFeaturesBL();

            // The tuning factor is the only feature both ECGs have, so exactly one compatible
            // feature comes back. A target with no sub-devices or features shares none.
            FeatureBase feature = Assert.Single(copy.GetCompatibleFeatures(source, target));
            Assert.IsType<FeatureTuningFactor>(feature);
            Assert.Empty(copy.GetCompatibleFeatures(source, new ECGDescription { SubDevices = new List<SubDevice>(), Features = new FeaturesCollection(), MetaData = new ECGDescriptionMetaData() }));

            // Copy takes sub-device program names, here TF-0, after which the target's property
            // holds the source's 90.
            copy.Copy(new[] { feature.SubDevicePgmName }, source, target);
            Assert.Equal("90", target.SubDevices[0].PropertyList[0].Format.Scale.SetValue);
        }

        [Fact]
        public void DaliCommandStreamWritesTheMemoryBankValuesAndExpectsThemOnReadBack()
        {
            ECGDescription ecg = Ecg(4, "80");
            ecg.DaliProperties = new DaliProperties { PropertyList = new List<MPCProperty>() };
            // Inserting LockByte at index 0 makes the list LockByte, then TuningFactor.
            ecg.SubDevices[0].PropertyList.Insert(0, new MPCProperty { PgmName = "TF-0:LockByte", Format = new MPCPropertyFormat { ScaleValues = new List<MPCScale> { new MPCScale { SetValue = "0", Default = "0", Min = "0", Max = "255" } } } });
            // Address 2 goes to index 0, the LockByte, and address 3 to index 1, the tuning
            // factor. Each gets one read-write byte in memory bank 2 over the USB device
            // interface.
            for (byte address = 2; address < 4; address++)
            {
                MPCProperty property = ecg.SubDevices[0].PropertyList[address - 2];
                property.InterfaceType = ApplicationConstants.ProgInterfaceType.UsbDevice;
                property.AccessType = "RW";
                property.Allocations = new[] { new MPCPropertyAllocation { Interface = ApplicationConstants.ProgInterfaceType.UsbDevice, MemAddress = new MPCAllocMemAddress { Bank = 2, ByteField = address }, Size = new MPCAllocSize { ByteCount = 1 } } };
            }

            // VerifyParameters is on, and the test expects the stream to end with a read that
            // checks the written value.
            var production = new LuminaireDescription { Version = 4, MetaData = new LuminaireConfigurationMetaData { OEM = new OEM(), VerifyParameters = true }, ECGDescriptions = new ECGDescriptionCollection { ecg } };
            string file = Path.Combine(folder, "commands.xml");
            var data = new System.Text.StringBuilder();

            Assert.True(new LuminaireProductionBL().GenerateDaliCommandStream(production, file, ApplicationConstants.FileFormats.DaliCommandsFormat, ApplicationConstants.GenerateDaliCommandType.DALIConfigurationWrite, ref data));

            // The commands go to the file as XML, with one DALIStep element per step under the
            // root.
            List<XElement> steps = XDocument.Load(file).Root.Elements("DALIStep").ToList();
            // The tuning factor 80 goes to the memory bank through DTR1 (199), and the read of its
            // address at the end expects 80 back.
            Assert.Contains(steps, x => (string)x.Attribute("FirstParam") == "199" && (string)x.Attribute("SecondParam") == "80");
            // The final step is the read of the tuning factor's address. It must report a result
            // of 1 and read back 80.
            XElement readBack = steps.Last();
            Assert.Equal("1", (string)readBack.Attribute("DLL_Result"));
            Assert.Equal("80", (string)readBack.Attribute("DALI_Result"));
            // The final step names itself as its next step.
            Assert.Equal((string)readBack.Attribute("StepAddress"), (string)readBack.Attribute("NextStepAddress"));
        }

        /// <summary>
        /// There are three luminaires, each a GroupID of two ECGs, because the configuration has
        /// two descriptions. The first passes twice, the second has one fail, and the third passes
        /// twice, so 2 pass and 1 fails. With MaxValue 3 the 2 passes stay below the limit, at 2
        /// the limit is reached, and at 0 it is not reported reached.
        /// </summary>
        [Fact]
        public void BatchLimitCountsOnlyLuminairesWhoseECGsAllPassed()
        {
            ProgrammingEngine engine = ProgrammingEngine.Instance;
            // The engine is a singleton that may hold counts from other tests, so it is reset
            // first.
            engine.ResetResults(false);
            engine.ConfigurationDataToBeProgrammed = new LuminaireDescription { ECGDescriptions = new ECGDescriptionCollection { Ecg(4, "80"), Ecg(4, "80") } };
            Guid first = Guid.NewGuid(), second = Guid.NewGuid(), third = Guid.NewGuid();
            string pass = ECGDetails.ProgrammingStatus.ProgrammingSuccessful.ToString(), fail = ECGDetails.ProgrammingStatus.Fail.ToString();
            var results = new LuminaireResults
            {
                MaxValue = 3,
                ECGMetadataCollection = new List<LuminaireResults.ECGMetadata>
                {
                    new LuminaireResults.ECGMetadata { GTIN = 4052899, FWMajor = 2, EcgInfo = new List<LuminaireResults.ECG>
                    {
                        new LuminaireResults.ECG { GroupID = first, SN = 1, Result = pass }, new LuminaireResults.ECG { GroupID = first, SN = 2, Result = pass },
                        new LuminaireResults.ECG { GroupID = second, SN = 3, Result = pass }, new LuminaireResults.ECG { GroupID = second, SN = 4, Result = fail },
                        new LuminaireResults.ECG { GroupID = third, SN = 5, Result = pass }, new LuminaireResults.ECG { GroupID = third, SN = 6, Result = pass },
                    } }
                }
            };

            // The counts come from ProgrammingResults, while the loaded description's own ECG list
            // is empty.
            engine.LoadResults(new LuminaireDescription { ProgrammingResults = results, ECGDescriptions = new ECGDescriptionCollection() });

            Assert.Equal(2, engine.LuminairePassedCount);
            Assert.Equal(1, engine.LuminaireFailedCount);
            Assert.False(engine.HasMaxBatchSizeReached());
            engine.LuminareResults.MaxValue = 2;
            Assert.True(engine.HasMaxBatchSizeReached());
            engine.LuminareResults.MaxValue = 0;
            Assert.False(engine.HasMaxBatchSizeReached());
        }

        [Fact]
        public void EngineMovesToItsBatchLimitStateOnceTheBatchSizeIsMet()
        {
            ProgrammingEngine engine = ProgrammingEngine.Instance;
            engine.ResetResults(false);
            // One passing luminaire is loaded, so a batch size of 1 is already met when it is set.
            engine.ConfigurationDataToBeProgrammed = new LuminaireDescription { ECGDescriptions = new ECGDescriptionCollection { Ecg(4, "80") } };
            string pass = ECGDetails.ProgrammingStatus.ProgrammingSuccessful.ToString();
            var results = new LuminaireResults
            {
                ECGMetadataCollection = new List<LuminaireResults.ECGMetadata>
                {
                    new LuminaireResults.ECGMetadata { GTIN = 4052899, FWMajor = 2, EcgInfo = new List<LuminaireResults.ECG> { new LuminaireResults.ECG { GroupID = Guid.NewGuid(), SN = 1, Result = pass } } }
                }
            };
            engine.LoadResults(new LuminaireDescription { ProgrammingResults = results, ECGDescriptions = new ECGDescriptionCollection() });
            var states = new List<ProgrammingStates>();
            // The handler records every reported state; the only one expected is
            // MaxBatchSizeReached.
            StateNotificationHandler onState = (s, e) => states.Add(e.State);
            engine.ProgrammingStateChanged += onState;
            try
            {
                engine.UpdateBatchSize(1);
            }
            finally
            {
                // Unsubscribing and resetting in finally keeps the singleton from calling this
                // handler or carrying these results into later tests, even if UpdateBatchSize
                // throws.
                engine.ProgrammingStateChanged -= onState;
                engine.ResetResults(false);
            }

            Assert.Equal(new[] { ProgrammingStates.MaxBatchSizeReached }, states);
        }

        [Fact]
        public void DaliSettingsOfAProductionFileSurviveItsLoad()
        {
            ECGDescription ecg = Ecg(4, "80");
            // All four values lie inside their ranges: 40 and 250 in 1 to 254, fade time 2 in 0 to
            // 15, and fade rate 7 in 1 to 15.
            ecg.DaliProperties = new DaliProperties { PropertyList = new List<MPCProperty> { Property("MinLevel", "40", "1", "254"), Property("MaxLevel", "250", "1", "254"), Property("FadeTime", "2", "0", "15"), Property("FadeRate", "7", "1", "15") } };
            string file = Path.Combine(folder, "dali.osrtup");
            string[] extracted = null;
            var productionBL = new LuminaireProductionBL();
            using (var configurationBL = new LuminaireConfigurationBL())
            {
                LuminaireConfiguration created = configurationBL.CreateNew(new LuminaireConfigurationMetaData { LuminaireName = "Hall", OEM = new OEM() }, new ECGDescriptionCollection { ecg });
                // This file is built in Production mode rather than Service mode.
                Assert.True(productionBL.Save(productionBL.CreateProductionDataModel(created.MetaData, created.ECGDescriptions, ApplicationConstants.AppModes.Production), file, null));
            }

            // The file is opened after the configuration logic has been disposed, so the values
            // come from the file alone.
            LuminaireDescription production = productionBL.Open(file, ref extracted);

            // The settings come back as a single instance inside the multiple-instance feature,
            // with the four values in the order they were given.
            var dali = (FeatureDaliSettingsForMultipleInstance)production.ECGDescriptions[0].Features.Single(x => x is FeatureDaliSettingsForMultipleInstance);
            FeatureDaliSettings settings = Assert.Single(dali.FeatureDaliSettingsValuesofAllInstance);
            Assert.Equal(new[] { 40, 250, 2, 7 }, new[] { settings.MinLevel.Value, settings.MaxLevel.Value, settings.FadeTime.Value, settings.FadeRate.Value });
        }

        /// <summary>
        /// Rise and set are decimal hours of the day. At the equator near the March equinox, with
        /// longitude and offset 0, the sun rises near 6 and sets near 18. At latitude 50 near
        /// midsummer the ranges centre on about 3.8 and 20.2. Both calculators must fall in the
        /// same ranges.
        /// </summary>
        [Theory]
        [InlineData(0, 0, 3, 20, 5.8, 6.3, 17.9, 18.4)]
        [InlineData(50, 0, 6, 21, 3.4, 4.2, 19.8, 20.6)]
        public void SunriseAndSunsetFollowLatitudeAndSeason(double latitude, double longitude, int month, int day, double riseMin, double riseMax, double setMin, double setMax)
        {
            var date = new DateTime(2024, month, day);
            foreach (SunDawn sun in new[] { CalcSolarAltitude.CalcSunrise(date, 0, new GeographicalPosition(latitude, longitude)), CalcSolar.CalcSunrise(date, 0, new GeographicalPosition(latitude, longitude)) })
            {
                Assert.InRange(sun.Rise, riseMin, riseMax);
                Assert.InRange(sun.Set, setMin, setMax);
            }
        }

        /// <summary>
        /// The shift is in minutes. Offset 0 at longitude 0 gives 0. An offset of 1 hour puts solar
        /// midnight at 01:00 local time, giving 60. Longitude 15 east is one hour of sun time
        /// ahead, so solar midnight falls at 23:00 UTC, giving -60. Six minutes of slack are
        /// allowed either way.
        /// </summary>
        [Theory]
        [InlineData(0, 0, 0)]
        [InlineData(1, 0, 60)]
        [InlineData(0, 15, -60)]
        public void AstroDimMidnightShiftIsTheMiddleOfTheNightInLocalTime(double offset, double longitude, int expectedMinutes)
        {
            Assert.InRange(new UpgradeConfigFile().CalculateMidnightShift(offset, 48, longitude), expectedMinutes - 6, expectedMinutes + 6);
        }

        [Fact]
        public void CopiedValuesAreClampedToTheTargetRangeAndExcludedPropertiesStay()
        {
            var copy = new CopyProbe();
            // The target FadeTime has no value and a range of 0 to 50. The source's 80 exceeds
            // that, so 50 is set and the target's name is recorded as autocorrected.
            MPCProperty target = Property("OTConfig-1:FadeTime", null, "0", "50");
            copy.CopyValues(target, Property("OTConfig-0:FadeTime", "80", null, null));
            Assert.Equal("50", target.Format.ScaleValues[0].SetValue);
            Assert.Contains("OTConfig-1:FadeTime", copy.AutocorrectedProperties.Keys);

            // 30 lies inside the range and is copied unchanged.
            copy.CopyValues(target, Property("OTConfig-0:FadeTime", "30", null, null));
            Assert.Equal("30", target.Format.ScaleValues[0].SetValue);

            // RatedPower must keep its own 5 even though the source holds 30 within range, so this
            // property is not copied.
            MPCProperty excluded = Property("OTConfig-1:RatedPower", "5", "0", "50");
            copy.CopyValues(excluded, Property("OTConfig-0:RatedPower", "30", null, null));
            Assert.Equal("5", excluded.Format.ScaleValues[0].SetValue);
        }

        [Fact]
        public void SavedWorkflowGroupsProgrammedECGsByTypeInTheProductionFile()
        {
            // The file goes to the temp root rather than the per-test folder, so the finally block
            // deletes it itself.
            string file = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".osrtup");
            var description = new LuminaireDescription
            {
                Version = 4,
                MetaData = new LuminaireConfigurationMetaData { LuminaireName = "Street" },
                ECGDescriptions = new ECGDescriptionCollection(),
                ProgrammingResults = new LuminaireResults { MaxValue = 10, ECGMetadataCollection = new List<LuminaireResults.ECGMetadata>() }
            };
            // Two ECGs share GTIN 4052899 (serial 1 passed, serial 2 failed) and one has 4052900.
            // The results are expected in two GTIN groups, with serials in order and the Fail
            // status stored as its enum name.
            var programmed = new List<ECGDetails>
            {
                new ECGDetails { GTIN = 4052899, FWVersion = 2, HWVersion = 1, SerialNumber = 1, Status = ECGDetails.ProgrammingStatus.Pass },
                new ECGDetails { GTIN = 4052899, FWVersion = 2, HWVersion = 1, SerialNumber = 2, Status = ECGDetails.ProgrammingStatus.Fail },
                new ECGDetails { GTIN = 4052900, FWVersion = 2, HWVersion = 1, SerialNumber = 3, Status = ECGDetails.ProgrammingStatus.Pass }
            };

            try
            {
                Assert.True(new LuminaireProductionBL().SaveWorkflow(description, file, null, programmed, true));
                string[] extracted = null;
                // The file is read through the data access layer to see the results exactly as
                // stored.
                LuminaireResults results = new LuminaireProductionDataAccess().Open(file, ref extracted).ProgrammingResults;

                Assert.Equal(10, results.MaxValue);
                Assert.Equal(2, results.ECGMetadataCollection.Count);
                LuminaireResults.ECGMetadata first = results.ECGMetadataCollection.Single(x => x.GTIN == 4052899);
                Assert.Equal(new ulong[] { 1, 2 }, first.EcgInfo.Select(x => x.SN));
                Assert.Equal(ECGDetails.ProgrammingStatus.Fail.ToString(), first.EcgInfo[1].Result);
            }
            finally
            {
                File.Delete(file);
            }
        }

        // Write-back of step-dim and thermal features, and the upgrade of a version 1 configuration.
        [Fact]
        public void EachStepDimSubDeviceGetsItsOwnLevelBackOnSave()
        {
            ECGDescription ecg = Ecg(4, "80");
            // Both step-dim sub-devices replace TF-0. Map followed by UpdateSubdevice, with no
            // change in between, must write 30 back to SD-0 and 70 to SD-1, not one level to both.
            ecg.SubDevices = new List<SubDevice> { StepDim("SD-0", "30"), StepDim("SD-1", "70") };
            var luminaire = new LuminaireConfiguration { MetaData = new LuminaireConfigurationMetaData(), ECGDescriptions = new ECGDescriptionCollection { ecg } };

            MPCFeatureMapper.Map(luminaire);
            MPCFeatureMapper.UpdateSubdevice(luminaire);

            Assert.Equal(new[] { "30", "70" }, ecg.SubDevices.Select(x => x.PropertyList[0].Format.Scale.SetValue));
        }

        [Fact]
        public void OverTemperatureProtectionOfA2DimDriverIsRead()
        {
            ECGDescription ecg = Ecg(4, "80");
            // Only the DALI interface is declared, and the only sub-device is ThermProtA-0 with
            // EnableOtp 1 in the range 0 to 1. The thermal feature must read 1.
            ecg.MetaData.SupportedInterfaceTypes = new[] { new InterfaceType { ProgrammingInterface = ApplicationConstants.ProgInterfaceType.DALI } };
            ecg.SubDevices = new List<SubDevice> { new SubDevice { PgmName = "ThermProtA-0", Programming = true, PropertyList = new List<MPCProperty> { Property("ThermProtA-0:EnableOtp", "1", "0", "1") } } };

            MPCFeatureMapper.Map(new LuminaireConfiguration { MetaData = new LuminaireConfigurationMetaData(), ECGDescriptions = new ECGDescriptionCollection { ecg } });

            Assert.Equal(1, ((FeatureThermalProtection)ecg.Features.Single(x => x is FeatureThermalProtection)).OtpFeature.Value);
        }

        [Fact]
        public void VersionOneConfigurationKeepsEveryDescriptionAndItsDimLengthOnUpgrade()
        {
            ECGDescription first = Ecg(4, "80"), second = Ecg(4, "80");
            second.MetaData.GTIN = 4052900;
            // Only the first device description carries the LANVIDOR sub-device, placed after
            // TF-0, with DimLength_1 in the range 0 to 1440.
            first.SubDevices.Add(new SubDevice { PgmName = "LANVIDOR", PropertyList = new List<MPCProperty> { Property("LANVIDOR:DimLength_1", "0", "0", "1440") } });
            first.DaliProperties = new DaliProperties { PropertyList = new List<MPCProperty>() };
            using (var stream = File.Create(Path.Combine(ApplicationConstants.ApplicationDDFilesPath, "dd.xml")))
            {
                new XmlSerializer(typeof(ECGDescriptions)).Serialize(stream, new ECGDescriptions { ECGDescriptionsCollection = new ECGDescriptionCollection { first, second } });
            }

            ECGDescription oldFirst = Ecg(1, "70"), oldSecond = Ecg(1, "70");
            oldSecond.MetaData.GTIN = 4052900;
            oldFirst.DaliProperties = new DaliProperties { DaliPropertyList = new List<MPCProperty>() };
            // The version 1 description uses DaliPropertyList and a lanviDorMemoryBank sub-device
            // holding two times. The upgrade is expected to turn these times into DimLength_1.
            oldFirst.SubDevices.Add(new SubDevice { PgmName = "lanviDorMemoryBank", PropertyList = new List<MPCProperty> { Property("LANVIDOR:Timelevel2", "22:00", null, null), Property("LANVIDOR:Timelevel5", "00:00", null, null) } });
            var old = new LuminaireConfiguration { Version = 1, MetaData = new LuminaireConfigurationMetaData { OEM = new OEM() }, ECGDescriptions = new ECGDescriptionCollection { oldFirst, oldSecond } };

            // The current culture is saved here and restored in finally, so later tests run in
            // their own culture.
            System.Globalization.CultureInfo culture = System.Globalization.CultureInfo.CurrentCulture;
            LuminaireConfiguration upgraded;
            try
            {
                // A 24-hour clock: the short time pattern shows no AM or PM.
                System.Globalization.CultureInfo.CurrentCulture = System.Globalization.CultureInfo.InvariantCulture;
                upgraded = new UpgradeConfigFile().UpgradeFile(old);
            }
            finally
            {
                System.Globalization.CultureInfo.CurrentCulture = culture;
            }

            // Both descriptions must survive in order. SubDevices[1] of the first is LANVIDOR
            // because TF-0 comes first, as in dd.xml.
            Assert.Equal(2, upgraded.ECGDescriptions.Count);
            Assert.Equal(4052900, (long)upgraded.ECGDescriptions[1].MetaData.GTIN);
            // 22:00 to 00:00 is 120 minutes.
            Assert.Equal("120", upgraded.ECGDescriptions[0].SubDevices[1].PropertyList[0].Format.Scale.SetValue);
        }

        /// <summary>
        /// Builds one programmable sub-device named by name, with a single SDLevel property in the
        /// range 0 to 100.
        /// </summary>
        private static SubDevice StepDim(string name, string level)
        {
            return new SubDevice { PgmName = name, Programming = true, PropertyList = new List<MPCProperty> { Property(name + ":SDLevel", level, "0", "100") } };
        }

        /// <summary>
        /// Builds a minimal description: GTIN 4052899, firmware major 2, and one programmable TF-0
        /// sub-device whose TuningFactor defaults to 100 within 50 to 100. The tests pass version 4
        /// for current data and 3 or 1 for older files.
        /// </summary>
        private static ECGDescription Ecg(int version, string tuningFactor)
        {
            return new ECGDescription
            {
                Version = version,
                MetaData = new ECGDescriptionMetaData { GTIN = 4052899, FW_Major = 2, Multiplicity = "1" },
                SubDevices = new List<SubDevice> { new SubDevice { PgmName = "TF-0", Programming = true, PropertyList = new List<MPCProperty> { new MPCProperty { PgmName = "TF-0:TuningFactor", Format = new MPCPropertyFormat { ScaleValues = new List<MPCScale> { new MPCScale { SetValue = tuningFactor, Default = "100", Min = "50", Max = "100" } } } } } } },
            };
        }

        /// <summary>
        /// Serves configurations and production descriptions alike but reads only the first ECG.
        /// Single throws unless exactly one tuning factor feature has been mapped.
        /// </summary>
        private static FeatureTuningFactor TuningFactor(ILuminaire luminaire)
        {
            return (FeatureTuningFactor)luminaire.ECGDescriptions[0].Features.Single(x => x is FeatureTuningFactor);
        }

        /// <summary>
        /// Gives one scale with a value and limits, any of which may be null; no Default or Off is
        /// set.
        /// </summary>
        private static MPCProperty Property(string pgmName, string setValue, string min, string max)
        {
            return new MPCProperty
            {
                PgmName = pgmName,
                Format = new MPCPropertyFormat { ScaleValues = new List<MPCScale> { new MPCScale { SetValue = setValue, Min = min, Max = max } } }
            };
        }

        /// <summary>
        /// Exposes the protected CopyRequiredSetValues for direct calls. The constructor supplies
        /// an autocorrection dictionary so the test can read its keys.
        /// </summary>
        private class CopyProbe : CopyFeaturesBL
        {
            public CopyProbe()
            {
                AutocorrectedProperties = new Dictionary<string, string>();
            }

            public void CopyValues(MPCProperty target, MPCProperty source)
            {
                CopyRequiredSetValues(target, source, "OTConfig-1", null, null, false);
            }
        }
    }
}
