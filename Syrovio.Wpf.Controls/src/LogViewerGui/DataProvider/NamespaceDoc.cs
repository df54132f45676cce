namespace Syrovio.Wpf.Controls.LogViewerGui.DataProvider
{
    /// <summary>
    /// Documentation holder for the data provider namespace.
    /// </summary>
    internal class NamespaceDoc
    {
    }
}
