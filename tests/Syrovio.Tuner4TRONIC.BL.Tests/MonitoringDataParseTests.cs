/*
 * Checks that two drivers sharing monitoring data version 7.3 each keep their own decoded value.
 * One ValuableData definition for that version, holding a single one-byte property, is set on
 * MonitoringDataBL.Instance before anything is parsed. Two descriptions differ only in their
 * ValData-0 content. ExtractFeatures runs on each in turn, and the first description must still
 * hold 5 after the second is parsed as 9.
 */
using System.Collections.Generic;
using Syrovio.Tuner4TRONIC.BL;
using Syrovio.Tuner4TRONIC.Common;
using Syrovio.Tuner4TRONIC.DataModel;

namespace Syrovio.Tuner4TRONIC.BL.Tests
{
    public class MonitoringDataParseTests
    {
        [Fact]
        public void TwoDriversWithTheSameMonitoringDataVersionKeepTheirOwnValues()
        {
            // An unsignedByte with multiplier 1 and one byte of size, so the content "0x05"
            // decodes to 5 and "0x09" decodes to 9.
            var definition = new MDProperty
            {
                PgmName = "Lamp:Starts",
                LicenseType = ApplicationConstants.LicenseType.LicensedDevice,
                Allocations = new[] { new MPCPropertyAllocation { MemAddress = new MPCAllocMemAddress(), Size = new MPCAllocSize { ByteCount = 1 } } },
                Format = new MDPropertyFormat { Scale = new MDScale { Multiplier = 1, TypeField = "xsd:unsignedByte" } },
                Display = new MPCPropertyDisplay { Name = new List<LangString> { new LangString { Value = "Starts" } }, Unit = new List<LangString> { new LangString { Value = "" } } },
            };
            // Version 7.3m is the definition matched against the "7.3" MonitoringDataVersion
            // string set in each description's metadata.
            var valuableData = new ValuableData { Version = 7.3m, ClusteredDataList = new List<ClusteredData> { new ClusteredData("Lamp") { PropertyList = new List<MDProperty> { definition } } } };
            // The definition list lives on a shared instance, so it must be in place before either
            // ExtractFeatures call.
            MonitoringDataBL.Instance.MonitoringDataXML = new List<ValuableData> { valuableData };
            ECGDescription first = Ecg("0x05"), second = Ecg("0x09");

            MonitoringDataParse.ExtractFeatures(first.SubDevices[0], first);
            MonitoringDataParse.ExtractFeatures(second.SubDevices[0], second);

            // This is checked only after the second parse. It would read 9 if both descriptions
            // ended up holding one shared parsed property.
            Assert.Equal(5m, first.MonitoringDataFeature.MonitoringData.ClusteredDataList[0].PropertyList[0].Value);
            Assert.Equal(9m, second.MonitoringDataFeature.MonitoringData.ClusteredDataList[0].PropertyList[0].Value);
        }

        private static ECGDescription Ecg(string content)
        {
            // The raw content is a single hex-byte string in ListofHexBytes, matching the one-byte
            // allocation.
            var property = new MPCProperty
            {
                PgmName = "ValData-0:MonitoringDataContent",
                Allocations = new[] { new MPCPropertyAllocation { Size = new MPCAllocSize { ByteCount = 1 } } },
                Format = new MPCPropertyFormat { ListofHexBytes = new List<MPCHexBytes> { new MPCHexBytes { SetValue = content } } },
            };
            return new ECGDescription
            {
                MetaData = new ECGDescriptionMetaData { MonitoringDataVersion = "7.3" },
                SubDevices = new List<SubDevice> { new SubDevice { PgmName = "ValData-0", PropertyList = new List<MPCProperty> { property } } },
            };
        }
    }
}
