/*
 * Derives from CopyFeaturesBL so the test can call MapOTConfig1ToGFMSubDeviceMPCProperties and set
 * AutocorrectedProperties directly. It copies a soft switch off value of 9 from an OTConfig-1 sub
 * device into a GFM-0 sub device. The test expects an out-of-range status, with the source sub
 * device recorded under the property's name.
 */
using System.Collections.Generic;
using Syrovio.Tuner4TRONIC.BL;
using Syrovio.Tuner4TRONIC.DataModel;
using static Syrovio.Tuner4TRONIC.DataModel.MPCDefinitionConstants;

namespace Syrovio.Tuner4TRONIC.BL.Tests
{
    public class CopyFeaturesBLTests : CopyFeaturesBL
    {
        [Fact]
        public void SoftSwitchOffOutsideTheGFMTimeRangeIsReportedAsOutOfRange()
        {
            var source = new ECGDescription { SubDevices = new List<SubDevice> { new SubDevice { PgmName = "OTConfig-1", PropertyList = new List<MPCProperty> { Property("OTConfig-1:ModeSetting-SoftSwitchOff", "9") } } } };
            var target = new ECGDescription { SubDevices = new List<SubDevice> { new SubDevice { PgmName = "GFM-0", PropertyList = new List<MPCProperty> { Property("GFM-0:SSOMode-Time", "0") } } } };
            // Assigned before the call because the mapping adds its entry to this dictionary and
            // the assertion reads it back.
            AutocorrectedProperties = new Dictionary<string, string>();

            MappingConfigurationStatus status = MapOTConfig1ToGFMSubDeviceMPCProperties(source, target, MappingConfigurationStatus.None, new MPCGeneralFeaturesModule(), new MPCOTConfig4DIM());

            Assert.Equal(MappingConfigurationStatus.OutOfSupportedRange, status);
            // The key is the source property's name and the value is the name of its sub device.
            Assert.Equal("OTConfig-1", AutocorrectedProperties["OTConfig-1:ModeSetting-SoftSwitchOff"]);
        }

        private static MPCProperty Property(string pgmName, string setValue)
        {
            return new MPCProperty { PgmName = pgmName, Format = new MPCPropertyFormat { ScaleValues = new List<MPCScale> { new MPCScale { Multiplier = 1, SetValue = setValue } } } };
        }
    }
}
