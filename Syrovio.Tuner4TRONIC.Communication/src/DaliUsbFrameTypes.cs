namespace Syrovio.Tuner4TRONIC.Communication
{
    /// <summary>
    /// Byte positions in an input report of the DALI USB unit. Byte 0 is the report ID; byte 1
    /// holds the kind of report (6 = name, 0 = event) and byte 2 its sub code. An event report
    /// carries the DaliEvent bytes B0, B1, B2 after that (see DaliEvent.ToBinary).
    /// </summary>
    public enum DataIndex : byte
    {
        MainIndex = 1,
        SubIndex1 = 2,
        SubIndex2 = 3,
        SubIndex3 = 4,
        DataByte1 = 5
    }

    /// <summary>
    /// Kind of report at DataIndex.MainIndex. Events are sent with an empty first byte.
    /// </summary>
    public enum TypeInformationDB : byte
    {
        Event = 0
    }

    /// <summary>
    /// Event types reported by the DALI USB unit at DataIndex.SubIndex1; the answers carry the same
    /// codes as the DaliEvent types (TypeDaliEventType), the spy frames are not processed.
    /// </summary>
    public enum TypeEventDB : byte
    {
        PowerOn = (byte)TypeDaliEventType.PowerOn,
        PowerOff = (byte)TypeDaliEventType.PowerOff,
        StatusDrv = (byte)TypeDaliEventType.Version,
        Spy = (byte)TypeDaliEventType.SpyOn,
        ShortCut = (byte)TypeDaliEventType.SupplyShortCircuit,
        SupplyOverload = (byte)TypeDaliEventType.SupplyOverload,
        SupplyExternalVoltage = (byte)TypeDaliEventType.SupplyExternalVoltage,
        SupplyOverVoltage = (byte)TypeDaliEventType.SupplyOvervoltage,
        XX0101 = 0x05,
        XX01000 = 0x08,
        XX10000011 = 0x83,
        XX10000100 = 0x84,
        SpyEvent = 0x85,
        XX10000110 = 0x86,
        XX10000111 = 0x87,
        XX10001000 = 0x88
    }

    /// <summary>
    /// DALI special commands sent as the first byte of a two byte frame.
    /// </summary>
    public enum TwoByteCmds : byte
    {
        /// <summary>DTR0: memory address, or a value to store.</summary>
        TwoByteDPDTR = DaliConstants.AddressCommand,

        /// <summary>ENABLE DEVICE TYPE</summary>
        TwoByteDeviceType = 0xC1,

        /// <summary>DTR1: memory bank.</summary>
        TwoByteDTR = DaliConstants.MemoryBankCommand,

        /// <summary>DTR2; as second byte of an addressed frame READ MEMORY LOCATION.</summary>
        TwoByteDTR2 = DaliConstants.SetDTR2Command,

        /// <summary>WRITE MEMORY LOCATION</summary>
        TwoByteDTR1 = 0xC7
    }

    /// <summary>
    /// Frame header of a memory bank frame (see MemoryBankBase.PrepareFrameConstantValue).
    /// </summary>
    public enum TypeIdentifier : byte
    {
        DALI = 1
    }

    public enum TypeFrameVersionNr : byte
    {
        FrameVersionNrDraft2 = 2
    }

    public enum TypeHwAccess : byte
    {
        DALIAccessDirect = 0
    }

    public enum TypeService : byte
    {
        TypeServiceSEND = 1
    }
}
