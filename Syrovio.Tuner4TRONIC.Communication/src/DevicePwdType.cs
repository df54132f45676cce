/*
 * Names the two device password widths, two bytes (0) or four bytes (1).
 */
namespace Syrovio.Tuner4TRONIC.Communication
{
    public enum DevicePwdType
    {
        Pwd2ByteType = 0,
        Pwd4ByteType = 1
        
    }
}
