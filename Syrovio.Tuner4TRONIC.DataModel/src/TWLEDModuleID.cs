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
        DefaultCustom = 65535,

        /// <summary>
        /// LED module ID for a constant current output.
        /// </summary>
        CONSTANT = 3,

        /// <summary>
        /// LED module ID for a TRIAC output.
        /// </summary>
        TRIAC = 4,

        // Other names of the ID kinds above; Automatic is the generic module used as base reference.
        NONE = Undefined,
        CUSTOM = Custom,
        Automatic = GenericLEDModule
    }
}
