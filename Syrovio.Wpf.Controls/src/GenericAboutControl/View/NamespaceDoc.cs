namespace Syrovio.Wpf.Controls.GenericAboutControl.View
{
    /// <summary>
    /// Documentation holder for the view namespace.
    /// </summary>
    internal class NamespaceDoc
    {
    }
}
