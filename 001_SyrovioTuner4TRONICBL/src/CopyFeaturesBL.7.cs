namespace Syrovio.Tuner4TRONIC.BL
{
    /// <summary>
    /// The business logic layer of the copy features functionality.
    /// </summary>
    public partial class CopyFeaturesBL
    {
    }
}
