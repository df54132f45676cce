/*
 * Callback signature for one reply: port, reply type, value and caller tag.
 */
namespace Syrovio.Tuner4TRONIC.Communication
{
    public delegate void DaliSequenceReplyEventHandler(byte port, TypeReply replyType, byte replyValue, object tag);
}
