using System.Collections.Generic;
using Syrovio.Tuner4TRONIC.Common;
using Syrovio.Tuner4TRONIC.DataModel;

// Each DaliUnit fills the shared DALI command list without a lock, so test classes that create
// units at the same time could see it half filled.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Syrovio.Tuner4TRONIC.Communication.Tests
{
    /// <summary>
    /// Descriptions of drivers for the tests: sub devices with properties in a memory bank.
    /// </summary>
    internal static class Descriptions
    {
        internal static MPCProperty Property(string pgmName, ApplicationConstants.ProgInterfaceType interfaceType, byte bank, short byteField, byte byteCount, string setValue,
                                             string type = "xsd:unsignedByte", bool networkByteOrder = true, byte bitField = 0, byte bitCount = 0)
        {
            return new MPCProperty
            {
                PgmName = pgmName,
                AccessType = "RW",
                InterfaceType = interfaceType,
                Allocations = new[]
                {
                    new MPCPropertyAllocation
                    {
                        Interface = interfaceType,
                        NetworkByteOrder = networkByteOrder,
                        MemAddress = new MPCAllocMemAddress { Bank = bank, ByteField = byteField, BitField = bitField },
                        Size = new MPCAllocSize { ByteCount = byteCount, BitCount = bitCount },
                    }
                },
                Format = new MPCPropertyFormat { ScaleValues = new List<MPCScale> { new MPCScale { SetValue = setValue, TypeField = type } } },
            };
        }

        internal static ECGDescription Ecg(string subDevice, params MPCProperty[] properties)
        {
            return new ECGDescription
            {
                MetaData = new ECGDescriptionMetaData { GTIN = 1, SupportedInterfaceTypes = new[] { new InterfaceType { ProgrammingInterface = ApplicationConstants.ProgInterfaceType.DALI } } },
                SubDevices = new List<SubDevice> { new SubDevice { PgmName = subDevice, Programming = true, Readable = true, PropertyList = new List<MPCProperty>(properties) } },
            };
        }
    }
}
