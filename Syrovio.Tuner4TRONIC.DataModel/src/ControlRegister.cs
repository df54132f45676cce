using System;
using System.Linq;

namespace Syrovio.Tuner4TRONIC.DataModel
{
  /// <summary>
  /// NFCv1 and NFCv2 Common Control Register
  /// </summary>
  public class ControlRegister : CrcValidator, IWritable
  {
    public ControlRegister()
      : base()
    {
    }

    /// <summary>
    /// Parsing goes through the property setters, so a freshly read register already has IsModified
    /// set when any field is nonzero.
    /// </summary>
    public ControlRegister(ByteArray data)
      : base(data)
    {
      this.InterpretData(data);
    }

    /// <summary>
    /// Set to true by setting any of the register's owned field to a new value.
    /// </summary>
    public bool IsModified { get; set; }

    /// <summary>
    /// 4 + 4 + 1 data bytes plus a 2-byte CRC at offset 9 gives 11.
    /// </summary>
    public int ControlRegisterSize
    {
      get { return 11; }
    }

    protected NFCPredefinedMemoryInfo ProgrammingRequestRegisterMemoryInfo
    {
      get { return new NFCPredefinedMemoryInfo(0, 4); }
    }

    protected NFCPredefinedMemoryInfo UpdateRequestRegisterMemoryInfo
    {
      get { return new NFCPredefinedMemoryInfo(4, 4); }
    }

    protected NFCPredefinedMemoryInfo MemoryLockRegisterMemoryInfo
    {
      get { return new NFCPredefinedMemoryInfo(8, 1); }
    }

    private uint programmingRequestRegister;
    /// <summary>
    /// The Programming Request Register to be processed.
    /// Modifying this field will set the register's IsModified property.
    /// </summary>
    public uint ProgrammingRequestRegister
    {
      get
      {
        return programmingRequestRegister;
      }
      set
      {
        // Writing an equal value leaves IsModified unchanged, so only real changes mark the
        // register dirty.
        if (programmingRequestRegister != value)
        {
          this.IsModified = true;
          programmingRequestRegister = value;
        }
      }
    }

    private uint updateRequestRegister;
    /// <summary>
    /// The Update Request Register to be processed.
    /// Modifying this field will set the register's IsModified property.
    /// </summary>
    public uint UpdateRequestRegister
    {
      get
      {
        return updateRequestRegister;
      }
      set
      {
        if (updateRequestRegister != value)
        {
          this.IsModified = true;
          updateRequestRegister = value;
        }
      }
    }

    private byte memoryLockRegister;
    /// <summary>
    /// The Memory Lock Register to be processed.
    /// Modifying this field will set the register's IsModified property.
    /// </summary>
    public byte MemoryLockRegister
    {
      get
      {
        return memoryLockRegister;
      }
      set
      {
        if (memoryLockRegister != value)
        {
          this.IsModified = true;
          memoryLockRegister = value;
        }
      }
    }

    protected NFCPredefinedMemoryInfo CRCAddressMemoryInfo
    {
      get { return new NFCPredefinedMemoryInfo(9, 2); }
    }

    /// <summary>
    /// Layout must match InterpretData: programming request at 0, update request at 4, lock byte at
    /// 8, CRC at 9.
    /// </summary>
    public ByteArray GetMemoryArea()
    {
      ByteArray result = new ByteArray();
      result.AddUInt32(this.ProgrammingRequestRegister);
      result.AddUInt32(this.UpdateRequestRegister);
      result.Add(this.MemoryLockRegister);
      // The CRC covers the 9 data bytes only and is stored in CalculatedCrc as a side effect
      // before being appended.
      this.CalculatedCrc = ControlRegister.CalcCrc16CcittFalse(result, result.Count);
      result.AddUshort(this.CalculatedCrc);
      return result;
    }

    /// <summary>
    /// Needs at least 9 bytes; the trailing CRC bytes are not read here.
    /// </summary>
    private void InterpretData(ByteArray data)
    {
      this.ProgrammingRequestRegister = data.GetUInt32(0);
      this.UpdateRequestRegister = data.GetUInt32(4);
      this.MemoryLockRegister = data[8];
    }
  }
}
