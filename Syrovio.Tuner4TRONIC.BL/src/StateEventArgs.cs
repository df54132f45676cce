namespace Syrovio.Tuner4TRONIC.BL
{
    using System;

    /// <summary>
    /// Carries the programming state that a state change notification reports.
    /// </summary>
    public class StateEventArgs : EventArgs
    {
        /// <summary>
        /// Gets or sets the programming state
        /// </summary>
        public ProgrammingStates State { get; set; }
    }
}
