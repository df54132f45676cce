namespace Syrovio.Tuner4TRONIC.DataModel
{
    /// <summary>
    /// Interface for the StepDIM4DIM
    /// </summary>
    public interface IStepDIM4DIMInterface
    {
        /// <summary>
        /// Gets the StepDIM4DIM enable
        /// </summary>
        string SDEnable
        {
            // Enable flag kept as a string, so the caller decides which text counts as enabled.
            get;
        }

        /// <summary>
        /// Gets the nominal level for the sub device
        /// </summary>
        string SDNominallevel
        {
            get;
        }

        /// <summary>
        /// Gets the level for the sub device
        /// </summary>
        string SDLevel
        {
            get;
        }

        /// <summary>
        /// Gets the switch on fade time
        /// </summary>
        string SDSwitchOnFadeTime
        {
            // Each fade time is a separate string, and the type imposes no order or range among
            // them.
            get;
        }

        /// <summary>
        /// Gets the start fade time
        /// </summary>
        string SDStartFadeTime
        {
            get;
        }

        /// <summary>
        /// Gets the end fade time
        /// </summary>
        string SDEndFadeTime
        {
            get;
        }

        /// <summary>
        /// Gets hold fade time
        /// </summary>
        string SDHoldFadeTime
        {
            get;
        }
    }
}
