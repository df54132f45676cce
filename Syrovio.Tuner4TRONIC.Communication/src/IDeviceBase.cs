/*
 * Minimal device contract, the element type of ScanDevices results, exposing only a DeviceTypes
 * value.
 */
namespace Syrovio.Tuner4TRONIC.Communication
{
    public interface IDeviceBase
    {
        DeviceTypes DeviceType { get; }
    }
}
