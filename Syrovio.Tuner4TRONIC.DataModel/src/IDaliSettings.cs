namespace Syrovio.Tuner4TRONIC.DataModel
{
    /// <summary>
    /// DALI settings module interface
    /// </summary>
    public interface IDaliSettings
    {
        /// <summary>
        /// Gets the DALI fade rate
        /// </summary>
        string DaliFadeRate { get; }

        /// <summary>
        /// Gets the DALI fade time
        /// </summary>
        string DaliFadeTime { get; }

        /// <summary>
        /// Gets the DALI fast fade time
        /// </summary>
        string DaliFastFadeTime { get; }

        /// <summary>
        /// Gets the DALI max level
        /// </summary>
        string DaliMaxLevel { get; }

        /// <summary>
        /// Gets the DALI min level
        /// </summary>
        string DaliMinLevel { get; }

        /// <summary>
        /// Gets the DALI power on level
        /// </summary>
        string DaliPowerOnLevel { get; }

        /// <summary>
        /// Gets the DALI system failure level
        /// </summary>
        string DaliSystemFailureLevel { get; }

        /// <summary>
        /// Gets the selected dimming curve
        /// </summary>
        string DimmingCurve { get; }

        /// <summary>
        /// Gets the physical minimum level
        /// </summary>
        string PhysicalMinLevel { get; }

        /// <summary>
        /// Gets extended fade time base
        /// </summary>
        string DaliExtendedFadeTimeBase { get; }

        /// <summary>
        /// Gets extended fade time base multiplier
        /// </summary>
        string DaliExtendedFadeTimeMultiplier { get; }


        /// <summary>
        /// Operating mode the DALI values apply to, kept as a string like the other settings.
        /// </summary>
        string OperatingMode { get; }


        /// <summary>
        /// Gets the dali clear short address
        /// </summary>
        string DaliClearShortAddress { get; }
    }
}
