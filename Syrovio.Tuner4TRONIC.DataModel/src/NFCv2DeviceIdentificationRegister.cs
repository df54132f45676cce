/*
 * Decodes the NFCv2 device identification register from a 20-byte area: the data constructor calls
 * InterpretData, which fills the inherited GTIN and version properties along with the manufacturer
 * code, memory bank count and three start addresses declared here. The MemoryInfo properties pair
 * two numbers for each field of that area, ending with CRCAddressMemoryInfo at (18, 2).
 */
namespace Syrovio.Tuner4TRONIC.DataModel
{
  /// <summary>
  /// NFCv2 parser for Device Identification Register
  /// </summary>
  public class NFCv2DeviceIdentificationRegister : DeviceIdentificationRegister
  {
    public NFCv2DeviceIdentificationRegister()
      : base()
    {
    }

    /// <summary>
    /// InterpretData reads positions 0 through 17 of the data, so the buffer passed here needs at
    /// least that many bytes to be fully decoded.
    /// </summary>
    public NFCv2DeviceIdentificationRegister(ByteArray data)
      : base(data)
    {
      this.InterpretData(data);
    }

    public byte ManufacturerCode { get; set; }

    public byte MemoryBankCount { get; set; }

    public ushort StatusRegisterStartAddress { get; set; }

    public ushort ControlRegisterStartAddress { get; set; }

    public ushort OemMemoryAreaStartAddress { get; set; }

    protected NFCPredefinedMemoryInfo ManufacturerCodeMemoryInfo
    {
      get { return new NFCPredefinedMemoryInfo(0, 1); }
    }

    public override NFCPredefinedMemoryInfo DeviceIdentificationRegisterMemoryInfo
    {
      get { return new NFCPredefinedMemoryInfo(0, 20); }
    }

    protected override NFCPredefinedMemoryInfo GTINMemoryInfo
    {
      get { return new NFCPredefinedMemoryInfo(1, 6); }
    }

    protected override NFCPredefinedMemoryInfo FWMajorVersionMemoryInfo
    {
      get { return new NFCPredefinedMemoryInfo(7, 1); }
    }

    protected override NFCPredefinedMemoryInfo HWMajorVersionMemoryInfo
    {
      get { return new NFCPredefinedMemoryInfo(8, 1); }
    }

    protected override NFCPredefinedMemoryInfo NFCMajorVersionMemoryInfo
    {
      get { return new NFCPredefinedMemoryInfo(9, 1); }
    }

    protected NFCPredefinedMemoryInfo MemoryBankCountMemoryInfo
    {
      get { return new NFCPredefinedMemoryInfo(10, 1); }
    }

    protected NFCPredefinedMemoryInfo ReservedMemoryInfo
    {
      get { return new NFCPredefinedMemoryInfo(11, 1); }
    }

    protected NFCPredefinedMemoryInfo StatusRegisterStartAddressMemoryInfo
    {
      get { return new NFCPredefinedMemoryInfo(12, 2); }
    }

    public NFCPredefinedMemoryInfo ControlRegisterStartAddressMemoryInfo
    {
      get { return new NFCPredefinedMemoryInfo(14, 2); }
    }

    protected NFCPredefinedMemoryInfo OemMemoryAreaStartAddressMemoryInfo
    {
      get { return new NFCPredefinedMemoryInfo(16, 2); }
    }

    protected NFCPredefinedMemoryInfo CRCAddressMemoryInfo
    {
      get { return new NFCPredefinedMemoryInfo(18, 2); }
    }

    protected sealed override void InterpretData(ByteArray data)
    {
      this.ManufacturerCode = data[0];
      // Bytes 1 to 6 are passed to GetGtin as a 6-byte slice.
      this.GTIN = this.GetGtin(data.Mid(1, 6));
      // Bytes 7 and 8 hold the firmware major and minor version, byte 9 the hardware major version
      // and byte 10 the NFC major version.
      this.FWMajorVersion = data[7];
      this.FWMinorVersion = data[8];

      this.HWMajorVersion = data[9];
      this.NFCMajorVersion = data[10];

      // Byte 11 is the bank count, and the three start addresses are 16-bit values read at offsets
      // 12, 14 and 16.
      this.MemoryBankCount = data[11];
      this.StatusRegisterStartAddress = data.GetUshort(12);
      this.ControlRegisterStartAddress = data.GetUshort(14);
      this.OemMemoryAreaStartAddress = data.GetUshort(16);
    }
  }
}
