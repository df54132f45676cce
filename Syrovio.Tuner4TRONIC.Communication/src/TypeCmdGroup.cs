/*
 * Command group categories; Nothing is 0, and the rest number upward to Exchange at 10.
 */
namespace Syrovio.Tuner4TRONIC.Communication
{
    public enum TypeCmdGroup
    {
        Nothing = 0,
        ArcPowerControl,
        Configuration,
        Query,
        Special,
        DeviceType,
        Syrovio,
        Coupler,
        Event,
        Control,
        Exchange
    }
}
