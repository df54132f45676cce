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
        LEDSet2
    }
}
