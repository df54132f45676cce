namespace Syrovio.MasterRemoteControl {
    /// <summary>
    /// Der Namensraum <c>Syrovio.MasterRemoteControl</c> enthält alle notwendigen
    /// Funktionen um SYROVIO Master Remote Control Bediengeräte ansteuern.
    /// </summary>
    internal class NamespaceDoc {
    }
}
