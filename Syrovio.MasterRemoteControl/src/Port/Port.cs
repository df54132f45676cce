/*
 * Opens a serial port to one device, sends telegrams, collects each answer until the line falls
 * silent, and pings the device on a timer while the port is open. Open opens the port, runs the
 * optional version and information handlers, and then starts the timer. Write, OpenSerialPort and
 * Close take the sync lock around the serial port, so a ping from the timer thread and a caller's
 * telegram are not sent at the same time. The timer's Ping reports Removed once the system no
 * longer lists the port name, and otherwise Active or Optional from the ping answer; SetState
 * raises OnStateChanged only on a change.
 */
namespace Syrovio.Port
{
  using System;
  using System.IO;
  using System.IO.Ports;
  using System.Linq;
  using System.Threading;
  using Syrovio.Tools.Logging;

  /// <summary>
  /// A serial (virtual COM) port to one device. Each write sends one telegram and reads the
  /// answer until the line stays silent; while open, a timer pings the device every PingDelay
  /// milliseconds and reports the device state.
  /// </summary>
  public sealed class Port : IPort
  {
    #region Types and Definitions

    private const int BaudRate = 115200;

    /// <summary>
    /// Time in milliseconds the first byte of an answer may take.
    /// </summary>
    private const int AnswerTimeout = 500;

    /// <summary>
    /// Silence in milliseconds that ends an answer.
    /// </summary>
    private const int FrameGap = 20;

    /// <summary>
    /// An answer longer than this is cut off, because ReadAnswer stops reading once the buffer is
    /// full.
    /// </summary>
    private const int ReceiveBufferSize = 256;

    #endregion

    #region private members

    private readonly string portName;

    /// <summary>
    /// Guards serialPort for callers and for the timer thread; the ping goes through Write, which
    /// takes this lock too.
    /// </summary>
    private readonly object sync = new object();

    private SerialPort serialPort;

    private Timer pingTimer;

    /// <summary>
    /// Starting at Removed means the Active or Optional state set by the first Open always raises
    /// OnStateChanged.
    /// </summary>
    private PortState state = PortState.Removed;

    private Action<IOResult, string, byte[], int> logAdd;

    private Func<byte[]> pingCmdCreate;

    private Func<byte[], int, bool> pingCmdCheck;

    private Func<IOResult> readDeviceInformation;

    private Func<IOResult> readDeviceCommunicationVersion;

    #endregion

    /// <summary>
    /// Initializes a new instance of the <see cref="Port"/> class.
    /// </summary>
    /// <param name="portName">Name of the serial port, e.g. "COM3".</param>
    public Port(string portName)
    {
      this.portName = portName;
      this.MaxSendSize = 64;
      // Open reads this value only when it creates the timer, so a later change takes effect at
      // the next Open.
      this.PingDelay = 1000;
    }

    public event Action<PortState> OnStateChanged;

    #region public properties

    public ILogServer LogServer { get; set; }

    public Action<IOResult, string, byte[], int> LogAdd
    {
      set { this.logAdd = value; }
    }

    public PortMode Mode { get; set; }

    public int PingDelay { get; set; }

    public Func<byte[]> PingCmdCreate
    {
      set { this.pingCmdCreate = value; }
    }

    public Func<byte[], int, bool> PingCmdCheck
    {
      set { this.pingCmdCheck = value; }
    }

    public Func<IOResult> ReadDeviceInformation
    {
      set { this.readDeviceInformation = value; }
    }

    public Func<IOResult> ReadDeviceCommunicationVersion
    {
      set { this.readDeviceCommunicationVersion = value; }
    }

    public int MaxSendSize { get; private set; }

    public byte FirmwareVersionMajor { get; set; }

    public byte FirmwareVersionMinor { get; set; }

    public byte ProtocolVersionMajor { get; set; }

    public byte ProtocolVersionMinor { get; set; }

    public string FirmwareVersion
    {
      get { return string.Format("{0}.{1}", this.FirmwareVersionMajor, this.FirmwareVersionMinor); }
    }

    public string ProtocolVersion
    {
      get { return string.Format("{0}.{1}", this.ProtocolVersionMajor, this.ProtocolVersionMinor); }
    }

    #endregion

    #region public methods

    /// <summary>
    /// Opens the port, reads the communication version and the device information and starts
    /// pinging.
    /// </summary>
    /// <returns>Ack when the port is open and the device answered.</returns>
    public IOResult Open()
    {
      IOResult result = this.OpenSerialPort();
      // Each step runs only after an Ack, and a handler that is not set counts as passed. For
      // example, if the version read returns Error, the information is not read and Open returns
      // Error.
      if (result == IOResult.Ack && this.readDeviceCommunicationVersion != null)
      {
        result = this.readDeviceCommunicationVersion();
      }

      if (result == IOResult.Ack && this.readDeviceInformation != null)
      {
        result = this.readDeviceInformation();
      }

      // The timer starts whenever the port is open, even if a handler failed; in that case the
      // state is Optional.
      if (this.IsConnected())
      {
        this.SetState(result == IOResult.Ack ? PortState.Active : PortState.Optional);
        this.pingTimer = new Timer(this.Ping, null, this.PingDelay, this.PingDelay);
      }

      return result;
    }

    public void Close()
    {
      if (this.pingTimer != null)
      {
        this.pingTimer.Dispose();
        this.pingTimer = null;
      }

      lock (this.sync)
      {
        if (this.serialPort != null)
        {
          this.serialPort.Dispose();
          this.serialPort = null;
        }
      }
    }

    public bool IsConnected()
    {
      // The field is copied once, so a Close on another thread that nulls it between the check and
      // IsOpen cannot cause a null dereference.
      SerialPort port = this.serialPort;
      return port != null && port.IsOpen;
    }

    public bool Available()
    {
      // opened is true only when this call opened the port itself. The finally block then closes
      // it again, and a port that was already open stays open.
      bool opened = !this.IsConnected() && this.OpenSerialPort() == IOResult.Ack;
      bool available = false;
      try
      {
        if (this.IsConnected()
          && (this.readDeviceCommunicationVersion == null || this.readDeviceCommunicationVersion() == IOResult.Ack))
        {
          // Without a ping handler the telegram is null, and PingDevice then returns false, so the
          // device counts as not available.
          available = this.PingDevice(this.pingCmdCreate != null ? this.pingCmdCreate() : null);
        }
      }
      finally
      {
        if (opened)
        {
          this.Close();
        }
      }

      return available;
    }

    public IOResult Write(byte[] dataSend, int dataSendLength, out byte[] dataReceive, out int dataReceiveLength)
    {
      // The result stays MemberStateError when the port is not open, and the out values stay null
      // and 0.
      IOResult result = IOResult.MemberStateError;
      dataReceive = null;
      dataReceiveLength = 0;

      lock (this.sync)
      {
        if (this.IsConnected())
        {
          try
          {
            // Bytes left over from an earlier answer are dropped so they are not read as the
            // answer to this telegram.
            this.serialPort.DiscardInBuffer();
            this.serialPort.Write(dataSend, 0, dataSendLength);
            this.Log(IOResult.Ack, "Send", dataSend, dataSendLength);
            result = IOResult.Ack;
            if (this.Mode == PortMode.RxTx)
            {
              dataReceive = this.ReadAnswer(out dataReceiveLength);
              // An empty answer means no byte arrived within AnswerTimeout, and this gives Error.
              result = dataReceiveLength > 0 ? IOResult.Ack : IOResult.Error;
              this.Log(result, "Receive", dataReceive, dataReceiveLength);
            }
          }
          catch (Exception ex) when (ex is IOException || ex is InvalidOperationException || ex is UnauthorizedAccessException)
          {
            LogBook.Add(LogType.Error, ex);
            result = IOResult.Error;
          }
        }
      }

      return result;
    }

    public void Dispose()
    {
      this.Close();
    }

    #endregion

    #region private methods

    private IOResult OpenSerialPort()
    {
      IOResult result = IOResult.Ack;
      lock (this.sync)
      {
        if (this.serialPort == null)
        {
          SerialPort port = new SerialPort(this.portName, BaudRate);
          try
          {
            port.Open();
            this.serialPort = port;
          }
          catch (Exception ex) when (ex is IOException || ex is InvalidOperationException || ex is UnauthorizedAccessException || ex is ArgumentException)
          {
            LogBook.Add(LogType.Error, ex);
            port.Dispose();
            result = IOResult.Error;
          }
        }
      }

      return result;
    }

    /// <summary>
    /// Reads one answer: waits up to AnswerTimeout for its first byte, then takes bytes until the
    /// line is silent for FrameGap.
    /// </summary>
    private byte[] ReadAnswer(out int length)
    {
      byte[] buffer = new byte[ReceiveBufferSize];
      length = 0;
      // The first read may wait AnswerTimeout. After any bytes arrive, the timeout drops to
      // FrameGap, so the TimeoutException caught below ends the answer. For example, 10 bytes
      // followed by 20 ms of silence give a length of 10.
      this.serialPort.ReadTimeout = AnswerTimeout;
      try
      {
        while (length < buffer.Length)
        {
          length += this.serialPort.Read(buffer, length, buffer.Length - length);
          this.serialPort.ReadTimeout = FrameGap;
        }
      }
      catch (TimeoutException)
      {
      }

      return buffer.Take(length).ToArray();
    }

    private bool PingDevice(byte[] ping)
    {
      Func<byte[], int, bool> check = this.pingCmdCheck;
      bool result = false;
      // Without a telegram or a check handler, the ping counts as failed.
      if (ping != null && check != null)
      {
        byte[] answer;
        int answerLength;
        result = this.Write(ping, ping.Length, out answer, out answerLength) == IOResult.Ack && check(answer, answerLength);
      }

      return result;
    }

    private void Ping(object timerState)
    {
      try
      {
        // Close also disposes the timer, so pinging stops once the port name disappears.
        if (!SerialPort.GetPortNames().Contains(this.portName))
        {
          this.Close();
          this.SetState(PortState.Removed);
        }
        else
        {
          // A null ping telegram means the device layer has paused pinging.
          Func<byte[]> create = this.pingCmdCreate;
          byte[] ping = create != null ? create() : null;
          if (ping != null)
          {
            this.SetState(this.PingDevice(ping) ? PortState.Active : PortState.Optional);
          }
        }
      }
      catch (Exception ex)
      {
        // An exception escaping a timer callback would be unhandled on a thread-pool thread, so
        // everything is caught and logged here.
        LogBook.Add(LogType.Error, ex);
      }
    }

    private void SetState(PortState newState)
    {
      if (newState != this.state)
      {
        this.state = newState;
        // The handler is copied first, so an unsubscribe between the null check and the call
        // cannot leave a null delegate to invoke.
        Action<PortState> handler = this.OnStateChanged;
        if (handler != null)
        {
          handler(newState);
        }
      }
    }

    private void Log(IOResult result, string txt, byte[] data, int dataLength)
    {
      // The same local copy of the handler applies here, since the LogAdd setter may replace it at
      // any time.
      Action<IOResult, string, byte[], int> handler = this.logAdd;
      if (handler != null)
      {
        handler(result, txt, data, dataLength);
      }
    }

    #endregion
  }
}
