namespace Syrovio.Tools.OS
{
    /// <summary>
    /// Namespace Dokumentation
    /// <br><i><b>Version:</b> 26.01.2011</i></br>
    /// </summary>
    class NamespaceDoc { }
}
