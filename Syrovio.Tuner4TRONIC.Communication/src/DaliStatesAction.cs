/*
 * Actions used for DALI state handling, from power and supply faults to version and name handling.
 * Each is pinned to an explicit value from 0 to 16, so conversions to and from int keep their
 * meaning when members are reordered or added.
 */
using Syrovio.Tools.Logging;
using Syrovio.Tuner4TRONIC.DataModel;

namespace Syrovio.Tuner4TRONIC.Communication
{
    using System.Linq.Expressions;

    using Syrovio.Tuner4TRONIC.Common;
    using Syrovio.Tuner4TRONIC.Communication.StateMachine;

    public enum DaliStatesAction
    {
        Initial = 0,
        PowerOff = 1,
        DaliShortCut = 2,
        USBRemoved = 3,
        ValidVersion = 4,
        InValidVersion = 5,
        TurnOffSpy = 6,
        QueryDaliVersion = 7,
        QueryPowerStatus = 8,
        PowerOn = 9,
        DaliNameReceived = 10,
        DaliNameSet = 11,
        UpdateDaliName = 12,
        SupplyOverVoltage = 13,
        SupplyExternalVoltage = 14,
        SupplyOverload = 15,
        QueryDaliName = 16
    }
}
