namespace Syrovio.Tuner4TRONIC.DataModel
{
    /// <summary>
    /// Severity of an alert.
    /// </summary>
    public enum AlertStatus
    {
        /// <summary>
        /// No alert.
        /// </summary>
        None = 0,

        /// <summary>
        /// Information alert.
        /// </summary>
        Info = 1,

        /// <summary>
        /// Warning alert.
        /// </summary>
        Warning = 2,

        /// <summary>
        /// Error alert.
        /// </summary>
        Error = 3,

        /// <summary>
        /// Other name of None.
        /// </summary>
        Normal = None
    }
}
