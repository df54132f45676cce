namespace Syrovio.Tuner4TRONIC.DataModel
{
    /// <summary>
    /// Tunable white module interface
    /// </summary>
    public interface ITunableWhite
    {
        /// <summary>
        /// Gets the physical ColourTemperature coolest
        /// </summary>
        string ColourTemperaturePhysicalCoolest
        {
            // The physical limits are kept apart from the programmed warmest and coolest values;
            // nothing here enforces that the programmed values lie inside the physical ones.
            get;
        }

        /// <summary>
        /// Gets the physical ColourTemperature warmest
        /// </summary>
        string ColourTemperaturePhysicalWarmest
        {
            get;
        }

        /// <summary>
        /// Gets the programmed ColourTemperature warmest
        /// </summary>
        string ColourTemperatureWarmest
        {
            get;
        }

        /// <summary>
        /// Gets the programmed ColourTemperature coolest
        /// </summary>
        string ColourTemperatureCoolest
        {
            get;
        }

        /// <summary>
        /// Gets the PowerONColourTemperature
        /// </summary>
        string PowerONColourTemperature
        {
            // Colour temperature used at power on, kept as a string.
            get;
        }

        /// <summary>
        /// Gets the SystemFailureColourTemperature
        /// </summary>
        string SystemFailureColourTemperature
        {
            // Colour temperature used on system failure.
            get;
        }
    }
}
