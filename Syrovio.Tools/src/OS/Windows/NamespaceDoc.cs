namespace Syrovio.Tools.OS.Windows
{
    /// <summary>
    /// Namespace Dokumentation
    /// <br><i><b>Version:</b> 13.08.2010</i></br>
    /// </summary>
    class NamespaceDoc { }
}
