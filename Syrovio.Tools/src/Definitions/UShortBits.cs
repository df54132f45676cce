using System;

namespace Syrovio.Tools.Definitions
{
  /// <summary>
  /// Flags enumeration for unsigned shorts
  /// </summary>
  [Flags]
  public enum UShortBits : ushort
  {
    /// <summary>
    /// Bit 0
    /// </summary>
    Bit0 = 1,
    /// <summary>
    /// Bit 1
    /// </summary>
    Bit1 = 2,
    /// <summary>
    /// Bit 2
    /// </summary>
    Bit2 = 4,
    /// <summary>
    /// Bit 3
    /// </summary>
    Bit3 = 8,
    /// <summary>
    /// Bit 4
    /// </summary>
    Bit4 = 16,
    ///<summary>
    ///Bit 5
    /// </summary>
    Bit5 = 32,
    /// <summary>
    /// Bit 6
    /// </summary>
    Bit6 = 64,
    /// <summary>
    /// Bit 7
    /// </summary>
    Bit7 = 128,
    /// <summary>
    /// Bit 8
    /// </summary>
    Bit8 = 256,
    /// <summary>
    /// Bit 9
    /// </summary>
    Bit9 = 512,
    /// <summary>
    /// Bit 10
    /// </summary>
    Bit10 = 1024,
    /// <summary>
    /// Bit 11
    /// </summary>
    Bit11 = 2048,
    /// <summary>
    /// Bit 12
    /// </summary>
    Bit12 = 4096,
    /// <summary>
    /// Bit 13
    /// </summary>
    Bit13 = 8192,
    /// <summary>
    /// Bit 14
    /// </summary>
    Bit14 = 16384,
    /// <summary>
    /// Bit 15
    /// </summary>
    Bit15 = 32768
  }


}
