namespace Syrovio.Tuner4TRONIC.DataModel
{
    /// <summary>
    /// IEndOfLifeInterface interface
    /// </summary>
    public interface IEndOfLifeInterface
    {
        /// <summary>
        /// Gets the EOL time in days
        /// </summary>
        string EolTimeValue
        {
            // String value, so callers must parse it before doing any arithmetic on days.
            get;
        }

        /// <summary>
        /// Gets the eol enable
        /// </summary>
        string EolEnable
        {
            // Kept as a string rather than a bool, so the caller decides which text counts as
            // enabled.
            get;
        }
    }
}
