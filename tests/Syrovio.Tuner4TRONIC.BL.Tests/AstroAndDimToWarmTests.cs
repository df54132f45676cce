/*
 * Tests the sunrise calculators at polar latitude, the midnight shift of the location logic, and
 * how MPCFeatureMapper reads dim-to-warm, astro-dim and config ID properties from a hand-built
 * version 4 ECGDescription. Each mapper test runs Map on a luminaire holding that one description
 * and then checks the mapped feature or metadata. The astro test also changes the feature and
 * calls UpdateSubdevice to check that the value is written back. The Level helper gives each
 * property one scale with the range 0 to 254 and 255 as its Off value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Syrovio.Tuner4TRONIC.BL;
using Syrovio.Tuner4TRONIC.Common;
using Syrovio.Tuner4TRONIC.DataModel;

namespace Syrovio.Tuner4TRONIC.BL.Tests
{
    public class AstroAndDimToWarmTests
    {
        /// <summary>
        /// At latitude 69.6 the sun never sets around 21 June and never rises around 21 December,
        /// so both calculators must report NaN for rise and set instead of a time.
        /// </summary>
        [Theory]
        [InlineData(6, 21)]
        [InlineData(12, 21)]
        public void PolarDayAndPolarNightHaveNoSunriseOrSunset(int month, int day)
        {
            var date = new DateTime(2024, month, day);
            var tromso = new GeographicalPosition(69.6, 19);
            foreach (SunDawn sun in new[] { CalcSolarAltitude.CalcSunrise(date, 1, tromso), CalcSolar.CalcSunrise(date, 1, tromso) })
            {
                Assert.True(double.IsNaN(sun.Rise));
                Assert.True(double.IsNaN(sun.Set));
            }
        }

        /// <summary>
        /// The range only asks for a backward shift of less than half an hour, which leaves room
        /// around the expected value; a positive or larger shift fails.
        /// </summary>
        [Fact]
        public void MidnightShiftNorthOfThePolarCircleIsTheMiddleOfTheNights()
        {
            // Longitude 19 in UTC+1 puts the middle of the night about 16 minutes before midnight.
            Assert.InRange(LocationDataBL.Instance.CalculateMidnightShift(1, 69.6, 19), -30, 0);
        }

        /// <summary>
        /// DimLevel1 is 0, so the table is expected to end there. Level 2 holds 50 in its property
        /// but must come back as 255, the Off value Level gives every scale. Colour temperature
        /// slot 3 has no property at all and stays null.
        /// </summary>
        [Fact]
        public void DimToWarmTableWithoutItsLastLevelsIsReadAndCutAfterTheZeroLevel()
        {
            var levels = new List<MPCProperty> { Level("D2W-0:DimLevel0", "100"), Level("D2W-0:DimLevel1", "0"), Level("D2W-0:DimLevel2", "50"), Level("D2W-0:CCTLevel0", "60"), Level("D2W-0:CCTLevel1", "50"), Level("D2W-0:CCTLevel2", "40") };
            var ecg = new ECGDescription
            {
                Version = 4,
                MetaData = new ECGDescriptionMetaData { GTIN = 4052899, FW_Major = 2, Multiplicity = "1" },
                SubDevices = new List<SubDevice> { new SubDevice { PgmName = "D2W-0", PropertyList = levels } },
            };

            // Map fills ecg.Features in place, and the asserts read them from ecg; the luminaire
            // object is not kept.
            MPCFeatureMapper.Map(new LuminaireConfiguration { ECGDescriptions = new ECGDescriptionCollection { ecg } });

            var feature = (FeatureDimtoWarm)ecg.Features.Single(x => x is FeatureDimtoWarm);
            Assert.Equal(255, feature.DimLevel[2].Value);
            Assert.Null(feature.ColourTemperature[3]);
        }

        /// <summary>
        /// The driver declares only the OTConfig 1.5 mA interface, and its programmable Astro-1
        /// sub-device holds DimLevel1 and no mode property.
        /// </summary>
        [Fact]
        public void AstroDimOfAnOTConfigDriverWithoutAModePropertyIsSaved()
        {
            var ecg = new ECGDescription
            {
                Version = 4,
                MetaData = new ECGDescriptionMetaData { GTIN = 4052899, FW_Major = 2, Multiplicity = "1", SupportedInterfaceTypes = new[] { new InterfaceType { ProgrammingInterface = ApplicationConstants.ProgInterfaceType.OTConfig_1_5mA } } },
                SubDevices = new List<SubDevice> { new SubDevice { PgmName = "Astro-1", Programming = true, PropertyList = new List<MPCProperty> { Level("Astro-1:DimLevel1", "50") } } },
            };
            var luminaire = new LuminaireConfiguration { ECGDescriptions = new ECGDescriptionCollection { ecg } };
            MPCFeatureMapper.Map(luminaire);
            ((FeatureAstroDim4Dim)ecg.Features.Single(x => x is FeatureAstroDim4Dim)).DimLevel1.Value = 40;

            // The feature now holds 40, and UpdateSubdevice must carry it into the first scale of
            // the Astro-1 property as the string "40".
            MPCFeatureMapper.UpdateSubdevice(luminaire);

            Assert.Equal("40", ecg.SubDevices[0].PropertyList[0].Format.ScaleValues[0].SetValue);
        }

        /// <summary>
        /// The set value is 0x6b6f followed by eleven ff pairs, which is 26 hex digits after the
        /// prefix and ends in f. The test expects Map to turn the whole value into the ID "ko".
        /// </summary>
        [Fact]
        public void ConfigIdEndingInAnFDigitIsReadWhole()
        {
            var id = new MPCProperty { PgmName = "ModelInfo-0:ConfigID", Format = new MPCPropertyFormat { ScaleValues = new List<MPCScale> { new MPCScale { SetValue = "0x6b6f" + string.Concat(Enumerable.Repeat("ff", 11)) } } } };
            var ecg = new ECGDescription
            {
                Version = 4,
                MetaData = new ECGDescriptionMetaData { GTIN = 4052899, FW_Major = 2, Multiplicity = "1" },
                SubDevices = new List<SubDevice> { new SubDevice { PgmName = "ModelInfo-0", PropertyList = new List<MPCProperty> { id } } },
            };
            // The ConfigID object is created here, and the assertion reads its ID after Map.
            var luminaire = new LuminaireConfiguration { MetaData = new LuminaireConfigurationMetaData { ConfigID = new ConfigID() }, ECGDescriptions = new ECGDescriptionCollection { ecg } };

            MPCFeatureMapper.Map(luminaire);

            Assert.Equal("ko", luminaire.MetaData.ConfigID.ID);
        }

        /// <summary>
        /// The set value also serves as the default. Min 0, max 254 and Off 255 are fixed for every
        /// level.
        /// </summary>
        private static MPCProperty Level(string pgmName, string setValue)
        {
            return new MPCProperty { PgmName = pgmName, Format = new MPCPropertyFormat { ScaleValues = new List<MPCScale> { new MPCScale { SetValue = setValue, Default = setValue, Min = "0", Max = "254", Off = "255" } } } };
        }
    }
}
