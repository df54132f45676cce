namespace Syrovio.Dalieco.Backend.ViewModel
{
    using Syrovio.Tools.Mvvm;

    /// <summary>
    /// Backend of the raw configuration view shown in expert mode.
    /// </summary>
    public class ConfigRawDataVM : BaseViewModel
    {
    }
}
