/*
 * Names event and message kinds with explicit byte codes that are set in groups with gaps rather
 * than counted, so each member's value depends only on its own initializer.
 */
namespace Syrovio.Tuner4TRONIC.Communication
{
    public enum TypeDaliEventType : byte
    {
        Nothing = 0,
        OneByte = 1,
        Reply = 2,
        ReplyTimeOut = 3,
        ReplyError = 4,
        TwoByte = 5,
        Error = 21,
        NoPort = 22,
        /// <summary>
        /// Unknown is 20 although it is listed after 21 and 22, because declaration order has no
        /// effect on explicit values. Numbers such as 9 or 14 have no name here.
        /// </summary>
        Unknown = 20,
        Syrovio = 6,
        ThreeByte = 7,
        Flexi = 8,
        RS232 = 10,
        RS232Reply = 11,
        RS232TimeOut = 12,
        RS232Any = 13,
        QueryPower = 30,
        PowerOn = 31,
        PowerOff = 32,
        QueryLineVoltage = 100,
        LineVoltageOn = 101,
        LineVoltageOff = 102,
        OverVoltage = 40,
        NoOverVoltage = 41,
        SystemFailure = 33,
        SignalUdp = 202,
        QueryVersion = 50,
        Version = 51,
        QuerySerial = 52,
        Serial = 53,
        SetSerial = 54,
        QueryFeature = 55,
        Feature = 56,
        SetActivateCode1 = 57,
        SetActivateCode2 = 58,
        ClearSerial = 59,
        LedTest = 60,
        QueryGtin = 61,
        Gtin = 62,
        ResetTimer = 65,
        TraceNumber = 200,
        TraceVariable = 201,
        Test = 240,
        /// <summary>
        /// 255 is the largest value a byte can hold, so no code can go above it.
        /// </summary>
        UnknownCommand = 255,
        QuerySpy = 70,
        SpyOn = 71,
        SpyOff = 72,
        SpyOnlySignal = 73,
        QuerySupply = 80,
        SupplyOff = 81,
        SupplyOn = 82,
        SupplyGoOn = 83,
        SupplyOnLow = 84,
        SupplyOnHigh = 85,
        SupplyShortCircuit = 90,
        SupplyOverload = 91,
        SupplyExternalVoltage = 94,
        SupplyOvervoltage = 95,
        SupplyUnknown = 96
    }
}
