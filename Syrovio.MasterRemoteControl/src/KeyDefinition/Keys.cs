/*
 * Declares fixed key ids as byte-backed values, the three remote-control modes, and a bit set of
 * key properties. The three enums declare no link to one another, so a key's properties are
 * expressed by combining KeyFlags bits.
 */
namespace Syrovio.MasterRemoteControl.KeyDefinition {
  using System;

  /// <summary>
  /// The key ids are fixed (defined by hardware).
  /// </summary>
  public enum Keys : byte {
    /// <summary>
    /// Ids run without gaps from 0 to 53. Each fits the byte backing type, and a byte above 53 cast
    /// to Keys is not a named member.
    /// </summary>
    ON_OFF = 0,
    Sensor_select = 1,
    OFF_Stand_by_level = 2,
    CH_2_Down = 3,
    infinite_Stand_by_time = 4,
    OFF_Sun = 5,
    Onesec_Test = 6,
    Thirtysec_Switch_off_delay = 7,
    Onemin_Switch_off_delay = 8,
    Manual_Setup = 9,
    Sixtymin_Stand_by_time = 10,
    OFF_Man = 11,
    Threemin_Switch_off_delay = 12,
    Fivemin_Switch_off_delay = 13,
    Tenmin_Switch_off_delay = 14,
    CH_1_Down = 15,
    Thirtymin_Stand_by_time = 16,
    Semi_Auto_Sun = 17,
    Fifteenmin_Switch_off_delay = 18,
    Thirtymin_Switch_off_delay = 19,
    Sixtymin_Switch_off_delay = 20,
    CH_2_Up = 21,
    Fifteenmin_Stand_by_time = 22,
    Semi_Auto_Man = 23,
    Record = 24,
    Stop = 25,
    Play = 26,
    Auto_Setup = 27,
    Fivemin_Stand_by_time = 28,
    ON_Sun = 29,
    Open_plan_Office = 30,
    Corridor = 31,
    Meeting_Classroom = 32,
    CH_1_Up = 33,
    Thirtysec_Stand_by_time = 34,
    ON_Man = 35,
    Left = 36,
    Up = 37,
    Right = 38,
    Offset_ON_OFF = 39,
    TenPercent_Stand_by_level = 40,
    NU1 = 41,
    Single_Office = 42,
    PROG = 43,
    Sanitary_Room = 44,
    PC_modes_2 = 45,
    ThirtyPercent_Stand_by_level = 46,
    NU2 = 47,
    Staircase = 48,
    Down = 49,
    Onehundreth_Burn_in_ON_OFF = 50,
    PC_modes_1 = 51,
    FiftyPercent_Stand_by_level = 52,
    NU3 = 53
 }

 /// <summary>
 /// Modes of the maser remote control.
 /// </summary>
 public enum KeyModes {
   /// <summary>
   /// With no explicit values, Manual is 0, Program 1 and Record 2, so Manual is the default of an
   /// unset KeyModes.
   /// </summary>
   Manual,
   Program,
   Record
 }

 /// <summary>
 /// Each member is one distinct bit from 0x1 to 0x8000, so flags combine with bitwise OR within 16
 /// bits; for example, IsShortPressKey | IsRecordableKey is 0x110.
 /// </summary>
 [Flags]
 public enum KeyFlags {
    /// <summary>
    /// No flag set.
    /// </summary>
    None = 0x0,
    IsSensorSelectModeKey = 0x1,
    IsProgramModeKey = 0x2,
    IsRecordModeKey = 0x4,
    IsManualModeKey = 0x8,
    IsShortPressKey = 0x10,
    IsLongPressKey = 0x20,
    IsRepeatKey = 0x40,
    IsManualSetupFunctionKey = 0x80,
    IsRecordableKey = 0x100,
    IsRecordKey = 0x200,
    IsReplayKey = 0x400,
    IsPC1Key = 0x800,
    IsPC2Key = 0x1000,
    IsResetAcknowledKey = 0x2000,
    IsExtendedLongPressKey = 0x4000,
    IsUsedKey = 0x8000
  }
}
