namespace Syrovio.Tools.Logging
{
    /// <summary>
    /// Namespace Dokumentation
    /// <br><i><b>Version:</b> 09.08.2010</i></br>
    /// </summary>
    class NamespaceDoc { }
}
