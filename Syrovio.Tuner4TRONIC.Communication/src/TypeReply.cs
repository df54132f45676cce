/*
 * Reply outcome codes stored in a byte, where the value 1 has no name.
 */
namespace Syrovio.Tuner4TRONIC.Communication
{
    public enum TypeReply : byte
    {
        Nothing = 0,
        Value = 2,
        Timeout = 3,
        Invalid = 4,
    }
}
