namespace Syrovio.Tuner4TRONIC.DataModel
{
    /// <summary>
    /// IDimToDark interface
    /// </summary>
    public interface IDimToDark
    {
        /// <summary>
        /// Gets Dim to Dark Config Enable value
        /// </summary>
        string PropD2DConfigEnable { get; }
    }
}
