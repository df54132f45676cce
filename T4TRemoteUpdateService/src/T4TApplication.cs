namespace T4TRemoteUpdateService
{
    /// <summary>
    /// Refers to the T4T Application type
    /// </summary>
    public enum T4TApplication
    {
        /// <summary>
        /// None is the default when no edition is found in the registry.
        /// </summary>
        None = 0,
        T4T_D,
        T4T_P,
        /// <summary>
        /// This means both editions are installed, or, in a change set, a mode that applies to
        /// both.
        /// </summary>
        T4T_DP
    }
}
