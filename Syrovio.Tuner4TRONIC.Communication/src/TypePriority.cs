/*
 * Priority levels 0 to 5 stored in a byte, numbered explicitly in declaration order.
 */
namespace Syrovio.Tuner4TRONIC.Communication
{
    public enum TypePriority : byte
    {
        SuperFast = 0,
        Sequence = 1,
        Light = 2,
        Signal = 3,
        Command = 4,
        AutoLight = 5,
    }
}
