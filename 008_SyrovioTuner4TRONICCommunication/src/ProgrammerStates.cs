namespace Syrovio.Tuner4TRONIC.Communication
{
    /// <summary>
    /// States of a programmer connection, power supply and DALI bus; the states are raised through
    /// StateChanged.
    /// </summary>
    public enum ProgrammerStates
    {
        Initial,
        PowerOff,
        PowerOn,
        DaliShortCut,
        USBRemoved,
        PowerIsOn,
        Ready,
        FWNotSupported,
        QueryDaliName,
        UpdateDaliName,
        SupplyOverload,
        SupplyExternalVoltage,
        SupplyOvervoltage,
        QueryDaliVersion
    }
}
