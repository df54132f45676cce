/*
 * Callback signature matching DaliSequenceResultHandler: port, sequence result and the
 * DaliSequence itself.
 */
namespace Syrovio.Tuner4TRONIC.Communication
{
    public delegate void DaliSequenceResultEventHandler(byte port, TypeSequenceResult result, DaliSequence sequence);
}
