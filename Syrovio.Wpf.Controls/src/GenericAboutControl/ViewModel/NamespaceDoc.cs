namespace Syrovio.Wpf.Controls.GenericAboutControl.ViewModel
{
    /// <summary>
    /// Documentation holder for the view model namespace.
    /// </summary>
    internal class NamespaceDoc
    {
    }
}
