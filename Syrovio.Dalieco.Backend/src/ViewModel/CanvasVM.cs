namespace Syrovio.Dalieco.Backend.ViewModel
{
    using Syrovio.Tools.Mvvm;

    /// <summary>
    /// Backend of the main DALIeco canvas; its content comes from the views.
    /// </summary>
    public class CanvasVM : BaseViewModel
    {
    }
}
