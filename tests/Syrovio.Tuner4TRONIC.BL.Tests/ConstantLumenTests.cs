/*
 * Checks that mapping a constant lumen table onto the NFC sub device gives the same NFC values
 * whether the driver's table has four steps or eight steps whose last four are 255. NfcTable
 * builds a one-driver luminaire with an enabled ConstLum-0 sub device and an NFC3 sub device of
 * nine properties that start at "0". It runs MPCFeatureMapper.Map and then UpdateSubdevice, and
 * returns the nine set values that result. The test compares the two arrays.
 */
using System.Collections.Generic;
using System.Linq;
using Syrovio.Tuner4TRONIC.BL;
using Syrovio.Tuner4TRONIC.DataModel;

namespace Syrovio.Tuner4TRONIC.BL.Tests
{
    public class ConstantLumenTests
    {
        [Fact]
        public void EnabledTableOfFourPairsGivesTheNfcTableOfThoseFourPairsFollowedByTheEndOfTheTable()
        {
            // The same four steps, once on a driver with four pairs and once on a driver with eight
            // whose last four are unused (255).
            Assert.Equal(NfcTable(new[] { "10", "20", "30", "40" }, new[] { "80", "85", "90", "95" }), NfcTable(new[] { "10", "20", "30", "40", "255", "255", "255", "255" }, new[] { "80", "85", "90", "95", "255", "255", "255", "255" }));
        }

        private static string[] NfcTable(string[] times, string[] levels)
        {
            var clm = new List<MPCProperty> { Property("ConstLum-0:Command-ClmEnable", "1") };
            // Select's index starts at zero, so the names run from Time1 up to TimeN. With eight
            // inputs the last name is Time8, and the adjustment levels are numbered the same way.
            clm.AddRange(times.Select((x, i) => Property("ConstLum-0:Time" + (i + 1), x)));
            clm.AddRange(levels.Select((x, i) => Property("ConstLum-0:AdjustmentLevel" + (i + 1), x)));
            // The NFC3 properties stay in this list so their set values can be read back after
            // mapping.
            var nfc = new[] { "NFC3:CLO-Adjust", "NFC3:CLO1", "NFC3:CLO2", "NFC3:CLO3", "NFC3:CLO4", "NFC3:CLO5", "NFC3:CLO6", "NFC3:CLO7", "NFC3:CLO8" }.Select(x => Property(x, "0")).ToList();
            var ecg = new ECGDescription
            {
                Version = 4,
                MetaData = new ECGDescriptionMetaData { GTIN = 4052899, FW_Major = 2, Multiplicity = "1" },
                SubDevices = new List<SubDevice> { new SubDevice { PgmName = "ConstLum-0", Programming = true, PropertyList = clm }, new SubDevice { PgmName = "NFC3", PropertyList = nfc } },
            };
            var luminaire = new LuminaireConfiguration { ECGDescriptions = new ECGDescriptionCollection { ecg } };
            MPCFeatureMapper.Map(luminaire);

            // Map runs first and UpdateSubdevice second. The values returned are whatever the NFC3
            // properties hold once both calls are done.
            MPCFeatureMapper.UpdateSubdevice(luminaire);

            // Reads each NFC3 property in the order it was declared, CLO-Adjust first, so both
            // calls return nine values in the same order.
            return nfc.Select(x => x.Format.Scale.SetValue).ToArray();
        }

        private static MPCProperty Property(string pgmName, string setValue)
        {
            // SetValue and Default are equal and the range is 0 to 65535, so the unused marker 255
            // lies inside the range.
            return new MPCProperty { PgmName = pgmName, Format = new MPCPropertyFormat { ScaleValues = new List<MPCScale> { new MPCScale { SetValue = setValue, Default = setValue, Min = "0", Max = "65535" } } } };
        }
    }
}
