using System.Collections.Generic;

namespace Syrovio.Tuner4TRONIC.DataModel
{
  /// <summary>
  /// NFCv1 and NFCv2 Common MemoryBank
  /// </summary>
  public class MemoryBank : CrcValidator, IWritable
  {
    public MemoryBank()
      : base()
    {
      this.Data = new ByteArray();
      this.IsModified = false;
    }

    /// <summary>
    /// The last two bytes are treated as the CRC and dropped, so input must hold at least two
    /// bytes.
    /// </summary>
    public MemoryBank(ByteArray data)
      : base(data)
    {
      this.Data = data.Left(data.Count - 2);
      // Reset after assigning Data, because the Data setter marks the bank as modified.
      this.IsModified = false;
    }

    /// <summary>
    /// bank and startAddress are not stored; this behaves like the single-argument constructor.
    /// </summary>
    public MemoryBank(short bank, short startAddress, ByteArray data)
      : base(data)
    {
      this.Data = data.Left(data.Count - 2);
      this.IsModified = false;
    }

    public int MemoryBankIndex { get; set; }

    /// <summary>
    /// Set to true by setting any of the register's owned field to a new value.
    /// </summary>
    public bool IsModified { get; set; }

    private ByteArray bytedata;
    /// <summary>
    /// The Data to be programmed.
    /// Modifying this field will set the memory bank's IsModified property.
    /// </summary>
    public ByteArray Data
    {
      get
      {
        return bytedata;
      }
      set
      {
        // Compares references, not contents, so assigning an equal but distinct array still sets
        // IsModified.
        if (bytedata != value)
        {
          this.IsModified = true;
          bytedata = value;
        }
      }
    }

    /// <summary>
    /// Copies Data so appending the CRC does not alter the stored bytes.
    /// </summary>
    public ByteArray GetMemoryArea()
    {
      ByteArray result = new ByteArray((IEnumerable<byte>)this.Data);
      // When CRC is unsupported the area is the raw data with no trailing checksum.
      if (!this.IsCRCCheckNotSupported)
      {
        ushort crc = ControlRegister.CalcCrc16CcittFalse(result, result.Count);
        result.AddUshort(crc);
      }
      return result;
    }
  }
}
