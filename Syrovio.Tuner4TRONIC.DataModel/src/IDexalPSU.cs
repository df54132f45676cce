namespace Syrovio.Tuner4TRONIC.DataModel
{
    /// <summary>
    /// IDexalPSU interface
    /// </summary>
    public interface IDexalPSU
    {
        /// <summary>
        /// Gets the dexal enable
        /// </summary>
       string PropDexalEnable { get; }
    }
}
