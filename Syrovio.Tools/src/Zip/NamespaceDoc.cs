namespace Syrovio.Tools.Zip
{
    /// <summary>
    /// Namespace Dokumentation
    /// <br><i><b>Version:</b> 03.02.2011</i></br>
    /// </summary>
    class NamespaceDoc { }
}
