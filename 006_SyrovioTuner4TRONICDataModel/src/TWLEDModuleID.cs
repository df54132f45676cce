namespace Syrovio.Tuner4TRONIC.DataModel
{
    /// <summary>
    /// Tunable white module ID
    /// </summary>
    public enum TWLEDModuleID
    {
        /// <summary>
        /// Default value if ID not defined.
        /// </summary>
        Invalid = -1,

        /// <summary>
        /// Single channel LED module.
        /// </summary>
        Single = -2,

        /// <summary>
        /// Default LED module id
        /// </summary>
        Undefined = 0,

        /// <summary>
        /// Pre-defined LED module id
        /// </summary>
        PreDefined = 1,

        /// <summary>
        /// Custom LED module id
        /// </summary>
        Custom = 2,

        /// <summary>
        /// Generic LED Module ID
        /// </summary>
        GenericLEDModule = 65534,

        /// <summary>
        /// Default custom LED Module id
        /// </summary>
        DefaultCustom = 65535 
        
    }
}
