using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.IO.Ports;
using Syrovio.Tools.Logging;
using Syrovio.Tuner4TRONIC.Common;
using Syrovio.Tuner4TRONIC.Common.Helpers;

namespace Syrovio.Tuner4TRONIC.Communication
{
    /// <summary>
    /// The OT programming interface (combox) on a serial port. It answers the ping command "?"
    /// with "Combox" and the version, and reads and writes the ECG's EEPROM with the GETB, SETB
    /// and SETW commands sent by OTCommunicationBase. The ECG is supplied by the interface, so the
    /// power state follows the connection.
    /// </summary>
    public class OTProgrammer : SerialPort, IProgrammer
    {
        #region Fields

        private readonly ILuminaireDevice luminaire;

        private bool isConnected;

        private bool isPowerOn;

        private float fwVersion;

        private string name;

        private Func<IProgrammer, bool> preferredDeviceCallBack;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="OTProgrammer"/> class on a serial port.
        /// </summary>
        /// <param name="portName">Name of the port, e.g. COM3.</param>
        public OTProgrammer(string portName)
            : base(portName)
        {
            this.name = portName;
            this.Accessible = true;
            this.luminaire = new Luminaire(this);
        }

        #endregion

        #region Events

        [SuppressMessage("Microsoft.Design", "CA1009:DeclareEventHandlersCorrectly", Justification = "Reviewed and discussed with SYROVIO Quality team and agreed on ignoring")]
        public event Action<bool> PowerStatusChanged;

        public event EventHandler<EventArgs> StatusChanged;

        public event EventHandler<BoolEventArgs> UpdateNameStatus;

        public event EventHandler<EventArgs> ProgrammerConnected;

        public event EventHandler<EventArgs> ProgrammerDisconnected;

        public event EventHandler<EventArgs> ProgrammerReconnected;

        [SuppressMessage("Microsoft.Design", "CA1009:DeclareEventHandlersCorrectly", Justification = "Reviewed and discussed with SYROVIO Quality team and agreed on ignoring")]
        public event Action ShortCutDetected;

        /// <summary>
        /// Raised when the ECG does not answer a command within the read timeout.
        /// </summary>
        public event EventHandler<EventArgs> ECGResponseTimeout;

        #endregion

        #region Properties

        public bool Accessible { get; set; }

        public bool DeviceFound { get; set; }

        /// <summary>
        /// Gets the device identifier, the port name.
        /// </summary>
        public string DeviceID
        {
            get { return this.PortName; }
        }

        public bool DeviceNameEditable { get; set; }

        public ILuminaireDevice LuminaireDevice
        {
            get { return this.luminaire; }
        }

        /// <summary>
        /// Gets the version the interface reported after "Combox"; 0 until GetVersion has run.
        /// </summary>
        public float FWVersion
        {
            get { return this.fwVersion; }
        }

        public bool FWVersionSupported
        {
            get { return true; }
        }

        public ApplicationConstants.ProgInterfaceType InterfaceType
        {
            get { return ApplicationConstants.ProgInterfaceType.OT; }
        }

        /// <summary>
        /// Gets a value indicating whether the port is open and the interface answered the last
        /// ping.
        /// </summary>
        public bool IsConnected
        {
            get { return this.IsOpen && this.isConnected; }
        }

        /// <summary>
        /// Gets a value indicating whether commands can be sent to the ECG.
        /// </summary>
        public bool IsDeviceReady
        {
            get { return this.IsConnected; }
        }

        public bool IsPowerOn
        {
            get { return this.isPowerOn && this.IsConnected; }
        }

        public bool IsPreferredDevice
        {
            get { return this.preferredDeviceCallBack != null && this.preferredDeviceCallBack(this); }
        }

        public bool IsValid
        {
            get { return this.ErrorCode == ApplicationConstants.PIErrorCode.NoError; }
        }

        public ApplicationConstants.PIErrorCode ErrorCode
        {
            get
            {
                if (!this.Accessible)
                {
                    return ApplicationConstants.PIErrorCode.USBRemoved;
                }

                if (!this.IsConnected)
                {
                    return ApplicationConstants.PIErrorCode.PI_NOT_CONNECTED;
                }

                return ApplicationConstants.PIErrorCode.NoError;
            }
        }

        /// <summary>
        /// Gets or sets the name; the interface keeps no name of its own, so it starts as the port
        /// name and is only held here.
        /// </summary>
        public string Name
        {
            get
            {
                return this.name;
            }

            set
            {
                this.name = value;
                if (this.UpdateNameStatus != null)
                {
                    this.UpdateNameStatus(this, new BoolEventArgs(true));
                }
            }
        }

        public ProgrammerStates State
        {
            get
            {
                if (!this.Accessible)
                {
                    return ProgrammerStates.USBRemoved;
                }

                if (!this.IsConnected)
                {
                    return ProgrammerStates.Initial;
                }

                return this.IsPowerOn ? ProgrammerStates.PowerIsOn : ProgrammerStates.PowerOff;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Opens the port if needed and sends the ping command. The interface counts as connected
        /// when the answer starts with "Combox".
        /// </summary>
        /// <param name="isActiveDevice">If <c>true</c>, the connection change is raised as an event.</param>
        /// <returns><c>true</c> if the interface answered.</returns>
        public bool PingCombox(bool isActiveDevice)
        {
            bool wasConnected = this.isConnected;
            try
            {
                string reply = this.SendCommand(OTCommands.Ping.Command);
                this.isConnected = reply != null && reply.StartsWith(OTCommands.Ping.ReturnData, StringComparison.OrdinalIgnoreCase);
            }
            catch (Exception ex)
            {
                LogBook.Add(LogType.Warn, ex);
                this.isConnected = false;
            }

            if (isActiveDevice && wasConnected != this.isConnected)
            {
                EventHandler<EventArgs> handler = this.isConnected ? this.ProgrammerConnected : this.ProgrammerDisconnected;
                if (handler != null)
                {
                    handler(this, EventArgs.Empty);
                }
            }

            return this.isConnected;
        }

        /// <summary>
        /// Reads the firmware version from the ping answer, e.g. "Combox 1.2" gives 1.2.
        /// </summary>
        public void GetVersion()
        {
            try
            {
                string reply = this.SendCommand(OTCommands.Ping.Command);
                float version;
                if (reply != null && reply.StartsWith(OTCommands.Ping.ReturnData, StringComparison.OrdinalIgnoreCase)
                    && float.TryParse(reply.Substring(OTCommands.Ping.ReturnData.Length).Trim().TrimStart('V', 'v'), NumberStyles.Float, CultureInfo.InvariantCulture, out version))
                {
                    this.fwVersion = version;
                }
            }
            catch (Exception ex)
            {
                LogBook.Add(LogType.Warn, ex);
            }
        }

        /// <summary>
        /// Writes a command line to the interface.
        /// </summary>
        /// <param name="text">The command.</param>
        /// <returns><c>false</c> if the port is not open.</returns>
        public new bool WriteLine(string text)
        {
            if (!this.IsOpen)
            {
                return false;
            }

            base.WriteLine(text);
            return true;
        }

        /// <summary>
        /// Reads one byte of an answer.
        /// </summary>
        /// <param name="data">The byte read.</param>
        /// <returns><c>false</c> if the port is not open or the stream has ended.</returns>
        public bool ReadByte(out byte data)
        {
            data = 0;
            if (!this.IsOpen)
            {
                return false;
            }

            int value = this.ReadByte();
            if (value < 0)
            {
                return false;
            }

            data = (byte)value;
            return true;
        }

        /// <summary>
        /// Handles an exception of a serial command: a timeout means the ECG did not answer, any
        /// I/O or access error means the interface is gone.
        /// </summary>
        /// <param name="ex">The exception.</param>
        public void HandleSerialPortException(Exception ex)
        {
            if (ex is TimeoutException)
            {
                if (this.ECGResponseTimeout != null)
                {
                    this.ECGResponseTimeout(this, EventArgs.Empty);
                }

                return;
            }

            if (ex is IOException || ex is InvalidOperationException || ex is UnauthorizedAccessException)
            {
                this.isConnected = false;
                this.isPowerOn = false;
                if (this.ProgrammerDisconnected != null)
                {
                    this.ProgrammerDisconnected(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Stops a running programming and closes the port.
        /// </summary>
        public new void Close()
        {
            if (this.luminaire != null && this.isConnected)
            {
                this.luminaire.StopProgramming(InitiatedBy.Programmer);
            }

            this.isConnected = false;
            this.isPowerOn = false;
            base.Close();
        }

        public bool Connect()
        {
            return this.PingCombox(isActiveDevice: true);
        }

        public void GoOnline()
        {
            if (this.IsConnected || this.Connect())
            {
                if (this.ProgrammerConnected != null)
                {
                    this.ProgrammerConnected(this, EventArgs.Empty);
                }
            }
            else if (this.StatusChanged != null)
            {
                this.StatusChanged(this, EventArgs.Empty);
            }
        }

        public void IsPreferredDeviceCallBack(Func<IProgrammer, bool> preferredDeviceCallBack)
        {
            this.preferredDeviceCallBack = preferredDeviceCallBack;
        }

        /// <summary>
        /// Switches the output wire of the interface on ("OUT 1") or off ("OUT 0").
        /// </summary>
        public void ActivateorDeactivateoutputWire(bool activatetheoutput)
        {
            try
            {
                this.SendCommand(activatetheoutput ? OTCommands.Output.Output1 : OTCommands.Output.Output0);
            }
            catch (Exception ex)
            {
                this.HandleSerialPortException(ex);
                LogBook.Add(LogType.Warn, ex);
            }
        }

        public void SendPowerOffCommand()
        {
            this.SetPowerOn(false);
        }

        public void SendPowerOnCommand()
        {
            this.SetPowerOn(this.IsConnected || this.Connect());
        }

        public void SendPowerStatusQuery()
        {
            this.SetPowerOn(this.isPowerOn && this.PingCombox(isActiveDevice: true));
        }

        /// <summary>
        /// Returns the port name.
        /// </summary>
        public override string ToString()
        {
            return this.PortName;
        }

        /// <summary>
        /// Opens the port if needed, sends the command and returns the answer line.
        /// </summary>
        private string SendCommand(string command)
        {
            if (!this.IsOpen)
            {
                this.Open();
            }

            this.DiscardInBuffer();
            base.WriteLine(command);
            return this.ReadLine();
        }

        private void SetPowerOn(bool powerOn)
        {
            this.isPowerOn = powerOn;
            if (this.PowerStatusChanged != null)
            {
                this.PowerStatusChanged(powerOn);
            }
        }

        #endregion
    }
}
