namespace Syrovio.Tools.Text
{
    /// <summary>
    /// Namespace Dokumentation
    /// <br><i><b>Version:</b> 21.04.2011</i></br>
    /// </summary>
    class NamespaceDoc { }
}
