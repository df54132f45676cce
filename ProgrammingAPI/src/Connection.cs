namespace ProgrammingAPI
{
    /// <summary>
    /// Connection modes sent as the mode of the cloud user data request
    /// </summary>
    internal static class Connection
    {
        /// <summary>
        /// Luminaires programmed through a programming interface
        /// </summary>
        public const int PI = 1;
    }
}
