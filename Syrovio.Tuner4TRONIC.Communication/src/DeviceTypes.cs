/*
 * Connection kinds a device reports through DeviceType; Unknown has value 2.
 */
namespace Syrovio.Tuner4TRONIC.Communication
{
    public enum DeviceTypes
    {
        USB,
        LAN,
        Unknown
    }
}
