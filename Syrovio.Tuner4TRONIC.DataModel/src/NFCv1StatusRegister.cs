/*
 * Decodes the one-byte NFCv1 status register: the data constructor hands the buffer to
 * InterpretData, which maps byte 0 to a power-on state and sets Error through GetEcgError.
 */
namespace Syrovio.Tuner4TRONIC.DataModel
{
  /// <summary>
  /// NFCv1 parser for Status Register
  /// </summary>
  public class NFCv1StatusRegister : StatusRegister
  {
    public NFCv1StatusRegister()
      : base()
    {
    }

    public NFCv1StatusRegister(ByteArray data)
      : base(data)
    {
      this.InterpretData(data);
    }

    public NFCPredefinedMemoryInfo StatusRegisterMemoryInfo
    {
      get { return new NFCPredefinedMemoryInfo(0, 1); }
    }

    /// <summary>
    /// The power-on state and the error share byte 0, the same single byte that
    /// StatusRegisterMemoryInfo covers.
    /// </summary>
    protected override NFCPredefinedMemoryInfo EcgPowerOnStatusMemoryInfo
    {
      get { return new NFCPredefinedMemoryInfo(0, 1); }
    }

    protected override NFCPredefinedMemoryInfo ErrorMemoryInfo
    {
      get { return new NFCPredefinedMemoryInfo(0, 1); }
    }

    protected sealed override void InterpretData(ByteArray data)
    {
      this.EcgPowerOnStatus = this.GetEcgPowerOnStatus(data[0]);
      this.Error = this.GetEcgError(data[0]);
    }

    protected override EcgPowerOnState GetEcgPowerOnStatus(byte status)
    {
      // Only 0xAA and 0x00 are recognised, so any other byte, such as 0x55, yields InvalidState.
      switch (status)
      {
        case 0xAA:
          return EcgPowerOnState.EcgOn;

        case 0x00:
          return EcgPowerOnState.EcgOff;

        default:
          return EcgPowerOnState.InvalidState;
      }
    }

    protected override byte GetEcgError(byte status)
    {
      // The status byte is ignored, so Error is always 0 for this register.
      return 0;
    }
  }
}
