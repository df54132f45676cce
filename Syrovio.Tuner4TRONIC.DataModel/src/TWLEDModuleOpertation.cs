namespace Syrovio.Tuner4TRONIC.DataModel
{
    /// <summary>
    /// Describes current LED module operation.
    /// </summary>
    public enum TWLEDModuleOpertation 
    {
        /// <summary>
        /// Edit the LED module values.
        /// </summary>
        Edit,

        /// <summary>
        /// Create another LED module with existing values.
        /// </summary>
        Create,

        /// <summary>
        /// Undefined LED module operation.
        /// </summary>
        Undefined,

        /// <summary>
        /// Other name of Create.
        /// </summary>
        New = Create
    }
}
