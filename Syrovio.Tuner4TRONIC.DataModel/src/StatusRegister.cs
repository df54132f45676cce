/*
 * Abstract base for status register parsers: subclasses supply the byte layout and the decoding of
 * the power-on state and error flag, and fill both through InterpretData.
 */
namespace Syrovio.Tuner4TRONIC.DataModel
{
  public abstract class StatusRegister : CrcValidator
  {
    public StatusRegister()
      : base()
    {
      this.Error = 0;
    }

    /// <summary>
    /// Does not call InterpretData, so a subclass constructor must do it, as NFCv1StatusRegister
    /// does.
    /// </summary>
    public StatusRegister(ByteArray data)
      : base(data)
    {
    }

    public EcgPowerOnState EcgPowerOnStatus { get; protected set; }

    /// <summary>
    /// 0 if no error present, 1 if error persists.
    /// </summary>
    public byte Error { get; protected set; }

    protected abstract NFCPredefinedMemoryInfo EcgPowerOnStatusMemoryInfo { get; }

    protected abstract NFCPredefinedMemoryInfo ErrorMemoryInfo { get; }

    protected abstract void InterpretData(ByteArray data);

    protected abstract EcgPowerOnState GetEcgPowerOnStatus(byte status);

    protected abstract byte GetEcgError(byte status);
  }
}
