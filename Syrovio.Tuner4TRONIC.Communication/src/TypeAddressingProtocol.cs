/*
 * Byte bit values for addressing reports; ResultAndWarning is 0x01|0x02, and All (0x07) sets every
 * bit.
 */
namespace Syrovio.Tuner4TRONIC.Communication
{
    public enum TypeAddressingProtocol : byte
    {
        Nothing = 0x00,
        OnlyResult = 0x01,
        BitResult = 0x01,
        BitWarning = 0x02,
        ResultAndWarning = 0x03,
        BitInfo = 0x04,
        All = 0x07
    }
}
