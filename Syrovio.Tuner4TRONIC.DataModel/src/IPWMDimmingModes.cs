namespace Syrovio.Tuner4TRONIC.DataModel
{
    /// <summary>
    /// IPWMDimmingModes interface
    /// </summary>
    public interface IPWMDimmingModes
    {
        /// <summary>
        /// Gets the PWMThreshold value
        /// </summary>
        string PWMThreshold
        {
            // Threshold kept as a string; the type does not enforce units or range.
            get;
        }

        /// <summary>
        /// Gets the AnalogDimmingThreshold value
        /// </summary>
        string AnalogDimmingThreshold
        {
            // Counterpart of PWMThreshold for analog dimming.
            get;
        }
    }
}
