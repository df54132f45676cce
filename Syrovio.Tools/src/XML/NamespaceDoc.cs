namespace Syrovio.Tools.XML
{
    /// <summary>
    /// Namespace Dokumentation
    /// <br><i><b>Version:</b> 19.05.2010</i></br>
    /// </summary>
    class NamespaceDoc { }
}
