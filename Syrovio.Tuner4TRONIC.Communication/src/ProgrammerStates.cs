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
        QueryDaliVersion,
        DALINotDetected,
        DALINoAddress,

        /// <summary>
        /// Short circuit on the DALI bus.
        /// </summary>
        DALIShortCircuit = DaliShortCut,
        ShortCircuit = DaliShortCut,

        /// <summary>
        /// The programmer is ready with the bus free of a short circuit.
        /// </summary>
        DALINoShortCircuit = Ready,
        Online = Ready,

        Removed = USBRemoved,

        /// <summary>
        /// A powered programmer that reports no DALI bus state (the OT programmer).
        /// </summary>
        NotDefined = PowerIsOn
    }
}
