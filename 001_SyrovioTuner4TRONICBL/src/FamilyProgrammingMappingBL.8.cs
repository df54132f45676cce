namespace Syrovio.Tuner4TRONIC.BL
{
    using Syrovio.Tuner4TRONIC.DataModel;

    /// <summary>
    /// This class provides services for Family Programming Mapping
    /// </summary>
    public partial class FamilyProgrammingMappingBL : CopyFeaturesBL
    {
    }
}
