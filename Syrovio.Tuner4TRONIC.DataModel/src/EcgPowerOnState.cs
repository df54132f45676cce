namespace Syrovio.Tuner4TRONIC.DataModel
{
    /// <summary>
    /// Power state of the ECG.
    /// </summary>
    public enum EcgPowerOnState
    {
        /// <summary>
        /// State has not been read.
        /// </summary>
        NotRead = 0,

        /// <summary>
        /// ECG is off.
        /// </summary>
        EcgOff = 1,

        /// <summary>
        /// ECG is on.
        /// </summary>
        EcgOn = 2,

        /// <summary>
        /// State is invalid.
        /// </summary>
        InvalidState = 3
    }
}
