/*
 * Byte-sized gear type codes 0 through 9; All is 0xFF, outside that range, so it cannot collide
 * with a single type.
 */
using System;

namespace Syrovio.Tuner4TRONIC.Communication
{
    public enum GearDeviceType : byte
    {
        All = 0XFF,
        FluorescentLamp = 0,
        EmergencyLighting = 1,
        DischargeLamps = 2,
        HalogenLamps = 3,
        IncandescentLamps = 4,
        Converter = 5,
        LED = 6,
        Switching = 7,
        Color = 8,
        Sequenzer = 9,
    }
}
