namespace Syrovio.Port
{
  using System;
  using Syrovio.Tools.Logging;

  /// <summary>
  /// A communication port to one device: telegrams are written and their answers read, and a
  /// ping keeps watching the device while the port is open.
  /// </summary>
  public interface IPort : IDisposable
  {
    /// <summary>
    /// Raised when the device state changes.
    /// </summary>
    event Action<PortState> OnStateChanged;

    /// <summary>
    /// Gets or sets the server that logs the communication.
    /// </summary>
    ILogServer LogServer { get; set; }

    /// <summary>
    /// Sets the handler that is given every telegram sent and received.
    /// </summary>
    Action<IOResult, string, byte[], int> LogAdd { set; }

    PortMode Mode { get; set; }

    /// <summary>
    /// Gets or sets the time between two pings in milliseconds.
    /// </summary>
    int PingDelay { get; set; }

    /// <summary>
    /// Sets the handler building the ping telegram; a null telegram skips the ping.
    /// </summary>
    Func<byte[]> PingCmdCreate { set; }

    /// <summary>
    /// Sets the handler checking the answer of a ping.
    /// </summary>
    Func<byte[], int, bool> PingCmdCheck { set; }

    /// <summary>
    /// Sets the handler reading the device information when the port is opened.
    /// </summary>
    Func<IOResult> ReadDeviceInformation { set; }

    /// <summary>
    /// Sets the handler reading the communication version of the device.
    /// </summary>
    Func<IOResult> ReadDeviceCommunicationVersion { set; }

    /// <summary>
    /// Gets the largest telegram in bytes the port transfers at once.
    /// </summary>
    int MaxSendSize { get; }

    byte FirmwareVersionMajor { get; set; }

    byte FirmwareVersionMinor { get; set; }

    byte ProtocolVersionMajor { get; set; }

    byte ProtocolVersionMinor { get; set; }

    string FirmwareVersion { get; }

    string ProtocolVersion { get; }

    IOResult Open();

    void Close();

    bool IsConnected();

    /// <summary>
    /// Checks whether the device answers on this port; the port is left as it was.
    /// </summary>
    bool Available();

    IOResult Write(byte[] dataSend, int dataSendLength, out byte[] dataReceive, out int dataReceiveLength);
  }

  /// <summary>
  /// A class of ports found on the computer.
  /// </summary>
  public interface IPortClass
  {
    PortTypeEnum PortType { get; }
  }
}
