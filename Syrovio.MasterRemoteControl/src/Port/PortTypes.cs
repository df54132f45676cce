namespace Syrovio.Port
{
  /// <summary>
  /// Result of a port or device access.
  /// </summary>
  public enum IOResult
  {
    /// <summary>
    /// No access has been made yet.
    /// </summary>
    notYetUsed,

    /// <summary>
    /// The access was answered and acknowledged.
    /// </summary>
    Ack,

    /// <summary>
    /// The port or object is not in a state that allows the access (e.g. not opened).
    /// </summary>
    MemberStateError,

    /// <summary>
    /// A parameter or the received answer is invalid.
    /// </summary>
    ParamInvalid,

    /// <summary>
    /// The transfer failed or no answer arrived in time.
    /// </summary>
    Error,
  }

  /// <summary>
  /// State of a connected device, reported through <see cref="IPort.OnStateChanged"/>.
  /// </summary>
  public enum PortState
  {
    /// <summary>
    /// The device answers the pings.
    /// </summary>
    Active,

    /// <summary>
    /// The port is there, but the device does not answer the pings.
    /// </summary>
    Optional,

    /// <summary>
    /// The port has gone (e.g. the USB device was unplugged).
    /// </summary>
    Removed,
  }

  /// <summary>
  /// Transfer mode of a port.
  /// </summary>
  public enum PortMode
  {
    /// <summary>
    /// Every telegram sent is answered by one received telegram.
    /// </summary>
    RxTx,
  }

  /// <summary>
  /// Kinds of port classes.
  /// </summary>
  public enum PortTypeEnum
  {
    /// <summary>
    /// USB communication device class (virtual COM port).
    /// </summary>
    CDC,
  }

  /// <summary>
  /// Byte order of a field in a telegram structure.
  /// </summary>
  public enum Endianness
  {
    BigEndian,
    LittleEndian,
  }

  /// <summary>
  /// Marks the byte order a telegram field has on the wire.
  /// </summary>
  [System.AttributeUsage(System.AttributeTargets.Field)]
  public sealed class EndianAttribute : System.Attribute
  {
    public EndianAttribute(Endianness endianness)
    {
      this.Endianness = endianness;
    }

    public Endianness Endianness { get; private set; }
  }
}
