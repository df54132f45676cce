/*
 * Holds an empty internal class placed in the Protocol namespace.
 */
namespace Syrovio.MasterRemoteControl.Protocol {
	internal class NamespaceDoc {
	}
}
