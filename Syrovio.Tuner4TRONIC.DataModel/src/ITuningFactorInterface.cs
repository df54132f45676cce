namespace Syrovio.Tuner4TRONIC.DataModel
{
    /// <summary>
    /// ITuningFactorInterface
    /// </summary>
    public interface ITuningFactorInterface
    {
        /// <summary>
        /// Gets the TuningFactor Enabled
        /// </summary>
        string TuningFactorEnabled
        {
            // Enable flag kept as a string.
            get;
        }

        /// <summary>
        /// Gets the Tuning factor minimum limit
        /// </summary>
        string TuningFactorMinimumLimit
        {
            // Minimum and maximum limits are independent strings; the type does not enforce min
            // not above max.
            get;
        }

        /// <summary>
        /// Gets the Tuningfactor maximum limit
        /// </summary>
        string TuningfactorMaximumLimit
        {
            get;
        }

        /// <summary>
        /// Gets the TuningFactor MPC property
        /// </summary>
        string TuningFactorMPCProperty
        {
            // Tuning factor value as it is used in MPC.
            get;
        }

        /// <summary>
        /// Gets the Tuning Factor Reference Lumen Output
        /// </summary>
        string TuningFactorReferenceLumenOutput
        {
            get;
        }
    }
}
