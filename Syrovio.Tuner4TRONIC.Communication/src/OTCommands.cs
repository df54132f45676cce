using System;
using Syrovio.Tuner4TRONIC.Common;

namespace Syrovio.Tuner4TRONIC.Communication
{
    /// <summary> This structure defines EEPROMParams </summary>
    public struct EEPROMParam
    {
        /// <summary> The bytes</summary>
        public byte Bytes;

        /// <summary> The start address</summary>
        public byte StartAddress;

        /// <summary> Initializes a new instance of the <see cref="EEPROMParam" /> struct.</summary>
        /// <param name="startAddress">  The start address.</param>
        /// <param name="bytes"> The bytes.</param>
        public EEPROMParam(byte startAddress, byte bytes)
        {
            // Address comes first in the constructor but the byte count is declared first as a
            // field; keep the argument order when creating new definitions.
            StartAddress = startAddress;
            Bytes = bytes;
        }
    }

    /// <summary> This type has all the commands defined in the manual,
    /// and is used when commands are transmitted. the valid commands are listed
    /// in the manual for board communication interface.
    /// </summary>
    public class OTCommands
    {
        /// <summary> This class defines Model Manufacturing EEPROM locations to be read
        /// to get FW Version</summary>
        public class ModelManufacturingEEPROMDefinition
        {
            /// <summary> ModelID EEPROM Definition </summary>
            public static EEPROMParam ModelID
            {
                // Model ID is two bytes starting at EEPROM address 2, so it covers addresses 2 and
                // 3.
                get { return new EEPROMParam(2, 2); }
            }

            /// <summary> Firmware Major Version EEPROM Location </summary>
            public static EEPROMParam FirmwareMajVersion
            {
                // The firmware major version is a single byte at EEPROM address 8.
                get { return new EEPROMParam(8, 1); }
            }
        }

        /// <summary> Holds the commands for Ping response</summary>
        public class Ping
        {
            #region Constants and Fields

            /// <summary> The command for ping</summary>
            public const string Command = "?";

            /// <summary> The valid response returned from combiox</summary>
            public const string ReturnData = "Combox";

            #endregion
        }

        /// <summary> This type defines constants related to verbose settings</summary>
        public class Verbose
        {
            #region Constants and Fields

            /// <summary> Switch OFF verbose command. This meant that the echo if tx will not be
            /// recieved from the Ot Controller</summary>
            public const string Off = "verbose0";

            /// <summary> Switch ON verbose command. This meant that the echo if tx will be
            /// recieved from the Ot Controller</summary>
            public const string On = "verbose1";

            #endregion
        }

        /// <summary>This type defined constants for output control</summary>
        public class Output
        {
            #region Constants and Fields

            /// <summary> Verbose output Command</summary>
            public const string Output0 = "OUT 0";

            /// <summary> Silent Output Command</summary>
            public const string Output1 = "OUT 1";

            #endregion
        }
    }

    public abstract class ControlGearBase : IDisposable
    {
        #region Fields

        ///<summary>DaliUnit: Make use of DALI interface controller for OT</summary>
        IDaliUnit daliUnitInstance;

        /// <summary> The memory bank0 helper. This is a wrapper on the ECG with functionality of requesting device information</summary>
        readonly MemoryBank0 memoryBank0Helper;

        /// <summary> ECGDeviceInfo: This type defines the device information of control gear for OT device</summary>
        Syrovio.Tuner4TRONIC.DataModel.ECGDetails deviceInfo;

        /// <summary> if the device is connected</summary>
        bool isConnected;

        /// <summary> callback invoked with the device details after a scan</summary>
        Action<Syrovio.Tuner4TRONIC.DataModel.ECGDetails> scanCallBack;

        /// <summary> the device simulator</summary>
        DaliUnitSimulator daliUnitSimulator;

        /// <summary> short address of the device</summary>
        byte shortAddress = 255; //Broadcast is default
        #endregion

        #region Constructors

        /// <summary> Initializes a new instance of the <see cref="ControlGearBase" /> class on a DALI unit.</summary>
        /// <param name="daliUnit">the DALI unit used to communicate with the gear</param>
        /// <param name="shortAddress">short address of the device</param>
        protected ControlGearBase(IDaliUnit daliUnit, byte shortAddress)
        {
            this.Broadcast = true;
            this.shortAddress = shortAddress;
            // Forces en-US formatting on the calling thread, so numbers and dates parsed and
            // formatted later on this thread do not depend on the user's regional settings.
            System.Threading.Thread.CurrentThread.CurrentCulture = System.Threading.Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo("en-US", false);
            this.daliUnitInstance = daliUnit;

            // Subscribe once for the write mismatch and the disconnection
            this.daliUnitInstance.DaliWriteResponseMismatch -= new Action(this.DaliUnitInstance_DaliWriteResponseMismatch);
            // Removing before adding leaves exactly one subscription, so a DALI unit that is
            // shared by several gears or reused raises each handler only once for this gear.
            this.daliUnitInstance.DaliWriteResponseMismatch += new Action(this.DaliUnitInstance_DaliWriteResponseMismatch);
            this.daliUnitInstance.DaliECGDisconnected -= new Action(this.DaliUnitInstance_ECGDisconnected);
            this.daliUnitInstance.DaliECGDisconnected += new Action(this.DaliUnitInstance_ECGDisconnected);

            // The helper is built with this gear so its queries run through this gear's DALI unit;
            // the completion and multiple-ECG events are wired only in this constructor.
            this.memoryBank0Helper = new MemoryBank0(null, this, false);
            this.memoryBank0Helper.ECGInfoReadComplete += new ECGStatusInfoEventHandler(this.MemoryBank0Helper_ECGStatusChanged);
            this.memoryBank0Helper.MultipleECGDetected += new EventHandler(this.MemoryBank0Helper_MultipleECGDetected);
        }

        /// <summary> Initializes a new instance of the <see cref="ControlGearBase" /> class on a device simulator.</summary>
        /// <param name="daliSequenceFile">the device simulator</param>
        protected ControlGearBase(DaliUnitSimulator daliSequenceFile)
        {
            this.Broadcast = true;
            System.Threading.Thread.CurrentThread.CurrentCulture = System.Threading.Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo("en-US", false);
            // The simulator constructor creates its own DALI unit and wires no events, so mismatch
            // and disconnect notifications are never raised for a simulated gear.
            this.daliUnitInstance = new DaliUnit();
            this.daliUnitSimulator = daliSequenceFile;
            this.memoryBank0Helper = new MemoryBank0(null, this, false);
        }

        /// <summary> Initializes a new instance of the <see cref="ControlGearBase" /> class on a device simulator and a DALI unit.</summary>
        /// <param name="daliSequenceFile">the device simulator</param>
        /// <param name="daliUnit">the DALI unit</param>
        /// <param name="shortAddress">short address of the device</param>
        protected ControlGearBase(DaliUnitSimulator daliSequenceFile, DaliUnit daliUnit, byte shortAddress)
        {
            this.Broadcast = true;
            System.Threading.Thread.CurrentThread.CurrentCulture = System.Threading.Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo("en-US", false);
            // This constructor keeps the given unit but also subscribes to no unit or helper
            // events, so scan results do not reach the scan callback or IsConnected.
            this.daliUnitInstance = daliUnit;
            this.shortAddress = shortAddress;
            this.daliUnitSimulator = daliSequenceFile;
            this.memoryBank0Helper = new MemoryBank0(null, this, false);
        }

        /// <summary> Prevents a default instance of the <see cref="ControlGearBase" /> class from being created.</summary>
        private ControlGearBase()
        {
        }

        #endregion

        #region Events

        /// <summary> event type defined to delegate events </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1009:DeclareEventHandlersCorrectly", Justification = "Reviewed and discussed with SYROVIO Quality team and agreed on ignoring")]
        public event Action DaliWriteResponseMismatch;

        /// <summary> event type defined to delegate events </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1009:DeclareEventHandlersCorrectly", Justification = "Reviewed and discussed with SYROVIO Quality team and agreed on ignoring")]
        public event Action ECGDisconnected;

        /// <summary> event type defined to delegate events </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1009:DeclareEventHandlersCorrectly", Justification = "Reviewed and discussed with SYROVIO Quality team and agreed on ignoring")]
        public event Action DaliSequenceEnqueueComplete;
        #endregion

        #region Properties

        /// <summary> the ecg device information wich is read first hand after connection
        /// </summary>
        public Syrovio.Tuner4TRONIC.DataModel.ECGDetails ECGInfo
        {
            get
            {
                return this.deviceInfo;
            }
        }

        /// <summary> gets or sets a value indicating whether the device has to be programmmed
        /// in broadcast mode or not.</summary>
        /// <value><c>true</c> if broadcast; otherwise, <c>false</c>.</value>
        public bool Broadcast { get; set; }

        /// <summary> the short address with which the device is configured. This is a read-only property
        /// to ensure no one has to configure this address manually.</summary>
        public byte ShortAddress
        {
            get
            {
                // Only a unicast device with an allocated address gets a computed address;
                // broadcast mode or an unallocated address gives 255.
                if (!this.Broadcast && this.shortAddress != 255)
                {
                    // Converts the short address to the DALI address byte used for direct arc
                    // power commands, e.g. short address 5 gives 2*5+1 = 11; 255 marks broadcast
                    // and is returned unchanged.
                    return Convert.ToByte(2 * this.shortAddress + 1);
                }

                return 255;
            }
        }

        /// <summary> the short address where gear has been allocated, but does not return the broad cast address if it is broadcast
        ///  mode. if broad cast use ShortAddress property.</summary>
        /// <value>  The short address allocated.</value>
        public byte ShortAddressAllocated
        {
            get
            {
                return this.shortAddress;
            }

            protected set
            {
                this.shortAddress = value;
            }
        }

        /// <summary> gets if the device is connected or not</summary>
        public bool IsConnected
        {
            get
            {
                return this.isConnected;
            }
        }

        /// <summary> the queue with sequence to be executed commands</summary>
        public System.Collections.Generic.Queue<DaliSequence> DaliSequenceQueue
        {
            // Exposes the unit's own queue, so Clear or Enqueue from outside acts directly on what
            // the unit will execute.
            get { return this.daliUnitInstance.DaliSequenceQueue; }
        }
        #endregion

        #region Properties

        /// <summary> the random address when allocting manully</summary>
        public byte RandomHigh { get; set; }

        /// <summary> the random address when allocting manully (high value)</summary>
        public byte RandomMid { get; set; }

        /// <summary> the random address when allocting manully (low value)</summary>
        public byte RandomLow { get; set; }

        /// <summary> if the device is on scan mode (scan mode is not configure mode)</summary>
        public bool IsScanMode { get; set; }

        /// <summary> description read from the database based on the device pressent</summary>
        protected Syrovio.Tuner4TRONIC.DataModel.ECGDescription EcgDescriptionToProgram { get; set; }
        #endregion

        /// <summary> Method used to scan for the device connected and values updated on the MMI.
        /// this method will return the device inforamtion about the ecg connected to the combiox port
        /// </summary>
        /// <param name="ecgDescriptionToBeProgrammed">The ecg description to be programmed</param>
        /// <param name="broadcast">if set for broadcast</param>
        /// <param name="getPowerStatusOnly">if the device has to be scanned only for power status, this flag can be set to get power status</param>
        public void ScanDeviceInfo(Syrovio.Tuner4TRONIC.DataModel.ECGDescription ecgDescriptionToBeProgrammed, bool broadcast, bool getPowerStatusOnly)
        {
            this.ScanDeviceInfo(ecgDescriptionToBeProgrammed, null, broadcast, getPowerStatusOnly);
        }

        /// <summary> Method used to scan for the device connected and values updated on the MMI.
        /// this method will return the device inforamtion about the ecg connected to the combiox port
        /// </summary>
        /// <param name="ecgDescriptionToBeProgrammed">The ecg description to be programmed</param>
        /// <param name="scanCallBack">delegate used for the callback</param>
        /// <param name="broadcast">if set for broadcast</param>
        /// <param name="getPowerStatusOnly">if the device has to be scanned only for power status, this flag can be set to get power status</param>
        public void ScanDeviceInfo(Syrovio.Tuner4TRONIC.DataModel.ECGDescription ecgDescriptionToBeProgrammed, Action<Syrovio.Tuner4TRONIC.DataModel.ECGDetails> scanCallBack, bool broadcast, bool getPowerStatusOnly)
        {
            this.IsScanMode = true;
            this.Broadcast = broadcast;
            this.scanCallBack = scanCallBack;
            this.EcgDescriptionToProgram = ecgDescriptionToBeProgrammed;

            // A scan runs only when the real unit reports power on, or when a simulator is set;
            // otherwise nothing is queried and no callback is ever invoked.
            if (((this.daliUnitInstance != null && this.daliUnitInstance.IsPowerOn) || this.daliUnitSimulator != null) && this.memoryBank0Helper != null)
            {
                if (this.daliUnitSimulator != null)
                {
                    // With a simulator the expected description is passed through so the simulated
                    // answers can be produced; on hardware the description is left null and the
                    // details are read from the device.
                    this.memoryBank0Helper.QueryECGDetails(ecgDescriptionToBeProgrammed, scanCallBack, getPowerStatusOnly, true);
                    return;
                }

                this.memoryBank0Helper.QueryECGDetails(null, scanCallBack, getPowerStatusOnly, false);
            }
        }

        #region IDisposable Members

        /// <summary>
        /// Releases all resources used by this <see cref="ControlGearBase" />.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
        }

        #endregion

        /// <summary> Overriding the base class to string implemntation
        /// and return the COM port as string representing this control gear</summary>
        /// <returns>A string that represents the current object.</returns>
        public override string ToString()
        {
            if (this.daliUnitInstance != null)
            {
                return this.daliUnitInstance.ToString();
            }
            else
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Sequences are queued on the shared DALI unit and run only when StartSequence is called;
        /// with no unit the sequence is silently dropped.
        /// </summary>
        internal void AddSequence(DaliSequence daliSequence)
        {
            if (this.daliUnitInstance != null)
            {
                daliUnitInstance.AddSequence(daliSequence);
            }
        }

        /// <summary> starts the sequence execution of all the DALI commands every 1 ms characters</summary>
        internal void StartSequence()
        {
            // With a simulator nothing goes out on the bus; the completion event is raised at once
            // so callers continue as if the queue had run.
            if (this.daliUnitSimulator != null)
            {
                if (this.DaliSequenceEnqueueComplete != null)
                {
                    this.DaliSequenceEnqueueComplete();
                }

                return;
            }

            if (this.daliUnitInstance != null)
            {
                this.daliUnitInstance.StartSequence();
            }
        }

        /// <summary> Method used to reset the dali unit simulator</summary>
        internal void ResetDaliUnitSimulator()
        {
            // Clearing the simulator first means the next StartSequence call runs the queue on the
            // real unit.
            this.daliUnitSimulator = null;

            // Clear the queue. This is more relevant if its Simulator.
            this.DaliSequenceQueue.Clear();
        }

        /// <summary>
        /// Method used to destroy the control gear if there is any device failure
        /// </summary>
        internal void Destroy()
        {
            if (this.daliUnitInstance != null)
            {
                // Unsubscribe the event for Mismatch
                this.daliUnitInstance.DaliWriteResponseMismatch -= new Action(this.DaliUnitInstance_DaliWriteResponseMismatch);
                this.daliUnitInstance.DaliECGDisconnected -= new Action(this.DaliUnitInstance_ECGDisconnected);
                // Dropping the unit makes every later call through this gear a no-op, since each
                // method checks for null first.
                this.daliUnitInstance = null;
            }

            this.isConnected = false;
        }

        /// <summary> Method used to set the control gear status as invalid when there is no device information</summary>
        internal void SetInvalid()
        {
            this.isConnected = false;
        }

        /// <summary> Methos used to Abort the execution of the DALI sequence</summary>
        internal void AbortDaliSequence()
        {
            if (this.daliUnitInstance != null)
            {
                this.daliUnitInstance.AbortSequence();
            }
        }

        /// <summary>
        /// Method to clear dali sequence
        /// </summary>
        internal void ClearDaliSequence()
        {
            if (this.daliUnitInstance != null)
            {
                this.daliUnitInstance.ClearDaliSequence();
            }
        }

        /// <summary> this method sends the abort command to the ecg device</summary>
        internal void SendAbortCommand()
        {
            if (this.daliUnitInstance != null)
            {
                this.daliUnitInstance.SendAbortCommand();
            }
        }

        /// <summary> Releases the resources; destroys the control gear when disposing</summary>
        /// <param name="disposing">true if called from Dispose</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2213:DisposableFieldsShouldBeDisposed", MessageId = "daliUnitInstance", Justification = "Disposing dali unit will close the USB Handle. Hence not disposed.")]
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Only the event links are cut here; the DALI unit is not disposed, so the shared
                // USB handle stays open.
                this.Destroy();
            }
        }

        /// <summary> This method raises the event when programmer connection is changed 
        ///  This method will be overriden by individual devices
        /// </summary>
        /// <param name="isConnected"> if the device is connected</param>
        /// <param name="queryPowerStatusOnly"> if the device has to be scanned only for the power status ?</param>
        /// <param name="ecgDetails">the details of the device (as read from the hardware)</param>
        protected virtual void RaiseConnectionChangeEvent(bool isConnected, bool queryPowerStatusOnly, Syrovio.Tuner4TRONIC.DataModel.ECGDetails ecgDetails)
        {
        }

        /// <summary> This method will raised when the multiple ECG are detected 
        /// This method will be overriden by individual devices
        /// </summary>
        protected virtual void RaiseMultipleECGConnected()
        {
        }

        /// <summary>
        /// Raises the ECG disconnected.
        /// </summary>
        protected void RaiseDaliECGDisconnected()
        {
            if (this.ECGDisconnected != null)
            {
                this.ECGDisconnected();
            }
        }

        /// <summary>
        /// Handles the ECGDisconnected event of the daliUnitInstance control.
        /// </summary>
        private void DaliUnitInstance_ECGDisconnected()
        {
            this.RaiseDaliECGDisconnected();
        }

        /// <summary>
        /// Handles the DaliWriteResponseMismatch event of the daliUnitInstance control.
        /// </summary>
        private void DaliUnitInstance_DaliWriteResponseMismatch()
        {
            if (this.DaliWriteResponseMismatch != null)
            {
                this.DaliWriteResponseMismatch();
            }
        }

        /// <summary> Handles the multiple ECG detected event of the memory bank0 helper.</summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void MemoryBank0Helper_MultipleECGDetected(object sender, EventArgs e)
        {
            // The multiple-ECG notification is raised on a pool thread, so overriding handlers
            // must not assume they run on the UI thread or on the helper's thread.
            System.Threading.Tasks.Task.Factory.StartNew(() => this.RaiseMultipleECGConnected());
        }

        /// <summary> This method is completion gives the details back to the caller</summary>
        /// <param name="isConnected">Wether the connection is successful</param>
        /// <param name="queryPowerStatusOnly">Wether the query power status is available</param>
        /// <param name="ecgDetails">The ECG device details</param>
        private void MemoryBank0Helper_ECGStatusChanged(bool isConnected, bool queryPowerStatusOnly, Syrovio.Tuner4TRONIC.DataModel.ECGDetails ecgDetails)
        {
            // Set the device connection state
            this.isConnected = isConnected;

            // Details are stored before the callback and the connection event run, so code reached
            // from them already sees the new ECGInfo and IsConnected.
            this.deviceInfo = ecgDetails;

            if (this.scanCallBack != null)
            {
                // The callback from the latest ScanDeviceInfo call is used; a scan started without
                // a callback clears any earlier callback.
                this.scanCallBack(ecgDetails);
            }

            // raise connection change event.
            this.RaiseConnectionChangeEvent(isConnected, queryPowerStatusOnly, ecgDetails);
        }
    }
}
