namespace Syrovio.Tuner4TRONIC.DataModel
{
    /// <summary>
    /// Enumeration for the electrical operating interface.
    /// </summary>
    public enum OperatingInterfaceType
    {
        /// <summary>
        /// No operating interface set.
        /// </summary>
        None,

        /// <summary>
        /// Fixed current operating mode.
        /// </summary>
        FixedCurrent,

        /// <summary>
        /// Fixed LED set operating mode.
        /// </summary>
        LEDSet,

        /// <summary>
        /// The led set 2
        /// </summary>
        LEDSet2,

        // Other names of the same interfaces, set from the same LEDSetVersion ("0", "2", other).
        LedSetInterface = LEDSet,
        TunableWhiteSimple = LEDSet,
        TunableWhiteAdvanced = LEDSet2,
        BasicDimming = FixedCurrent
    }
}
