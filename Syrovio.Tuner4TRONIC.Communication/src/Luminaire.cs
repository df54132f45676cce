using Syrovio.Tools.Logging;
using Syrovio.Tuner4TRONIC.Common;
using Syrovio.Tuner4TRONIC.Communication.StateMachine;
using Syrovio.Tuner4TRONIC.DataModel;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Syrovio.Tuner4TRONIC.Communication
{
    public class Luminaire : IDisposable, ILuminaireDevice
    {
        #region Variables

        /// <summary>
        /// Interface passed to the constructor. Its runtime type (IDaliUnit, INFCUnit,
        /// OTProgrammer) decides which device class is created and which branch most methods take.
        /// </summary>
        private IProgrammer programmer;
        /// <summary>
        /// Created by Reset when the programmer is an IDaliUnit. DALI bus addressing, short address
        /// deletion and query, and saving configuration parameters all go through this helper.
        /// </summary>
        private Addressing_Ballast addresingBallast;
        /// <summary>
        /// Devices currently known on the bus. Reset replaces it with a new, empty container. It is
        /// also cleared on stop and whenever a scan reports that no device is connected.
        /// </summary>
        private ControlGearContainer controlGearContainer;
        /// <summary>
        /// The device whose events are currently subscribed. It receives StopProgramming, and
        /// forwarded events name it as their sender.
        /// </summary>
        private IECGDevice currentProgrammingECGDevice;
        /// <summary>
        /// Pending device/description pairs. GenerateECGTobeProgrammedQueue fills it, and
        /// StartProgrammingSequence or StartActivateSpecialModeSequence takes them out one at a
        /// time.
        /// </summary>
        private Queue<KeyValuePair<IECGDevice, ECGDescription>> ecgtobeprogrammedQueue = new Queue<KeyValuePair<IECGDevice, ECGDescription>>();
        /// <summary>
        /// Pairs already taken out of the pending queue. GetToBeProgrammedCountForECGType still
        /// counts those whose completion flag is false.
        /// </summary>
        private Queue<KeyValuePair<IECGDevice, ECGDescription>> ecgconsideredforprogrammedQueue = new Queue<KeyValuePair<IECGDevice, ECGDescription>>();
        /// <summary>
        /// Maps a device's allocated short address to whether its programming has finished. The
        /// flag is set false when the pair is dequeued and true on completion or when its
        /// description does not program. Devices that share an allocated address share one entry.
        /// </summary>
        private Dictionary<int, bool> ecgsProgrammedQueue = new Dictionary<int, bool>();
        private object lockQueryStatus = new object();
        /// <summary>
        /// Serialises the forwarding of progress events in ECGDevice_ProgressChanged.
        /// </summary>
        private object lockProgress = new object();
        /// <summary>
        /// Configuration that the current operation compares against and programs. It is null
        /// during plain detection, and several handlers use null to decide whether to power the
        /// interface off.
        /// </summary>
        private ILuminaire luminaireConfiguration;
        /// <summary>
        /// Besides being passed to the devices, this flag decides in validation whether more than
        /// one DALI device counts as a mismatch. It also decides whether the DALI path clears short
        /// addresses after programming or after a failure.
        /// </summary>
        private bool pgmSettingenableSingleProgramming;
        /// <summary>
        /// True when the configuration's OEM data is not a partial lock. It is only assigned when
        /// OEM metadata exists, so otherwise the value from an earlier operation remains.
        /// </summary>
        private bool pgmSettingenableOEMLockAll;
        private bool pgmSettingfirstPrograming;
        private bool pgmSettingverifyProgramming;
        /// <summary>
        /// Unlock code passed to each device's programming call. The log line in StartProgramming
        /// masks it.
        /// </summary>
        private string pgmSettingunlockCode;
        private bool pgmSettinguseFileCode;
        private bool pgmSettingverifyECGMatching;
        /// <summary>
        /// Mode passed to ProgramConfiguration. WriteMonitoringDataParameter takes it from the
        /// application settings instead of from an argument.
        /// </summary>
        private ApplicationConstants.ProgrammingModes pgmsettingprogrammingMode;
        /// <summary>
        /// When true, scan results are raised to callers as ECGScanCompleted, and a finished
        /// addressing run may be followed by device scans. When false, a failed scan becomes the
        /// ECGNotConnected state instead.
        /// </summary>
        private bool isDeviceScanOnlyMode = true;
        /// <summary>
        /// Broadcast flag passed to each device during programming. StartProgramming derives it
        /// from the single-programming option or from whether a target short address was given; the
        /// write methods set it to true.
        /// </summary>
        private bool broadcast;
        /// <summary>
        /// Broadcast flag for the scan that follows power-up during identification.
        /// IdentifyConnectedECGs sets it to false when a specific short address is targeted.
        /// </summary>
        private bool broadcastOnIdentifyDrivers = true;
        /// <summary>
        /// Target address chosen by the short-address overload of ProgramLuminaire. The value 0xFF
        /// means no address was given, which makes StartProgramming broadcast.
        /// </summary>
        private byte shortAddressOfToBeProgrammedECG = 0xFF;
        /// <summary>
        /// Address targeted by IdentifyECGConnectedBasedOnProgrammingOptions. The power status
        /// handler uses it to pick the device from the container.
        /// </summary>
        private byte shortAddressofECGToBeIdentified = 0xFF;
        /// <summary>
        /// Set when a device reports a scan result or when multiple devices trigger addressing.
        /// This releases the wait in ScanDevice.
        /// </summary>
        private ManualResetEvent scanInformationReceivedEvent = new ManualResetEvent(false);
        /// <summary>
        /// Set by StopProgramming and StopScanning and cleared by each new operation. It is checked
        /// between steps, so a stop ends scan loops and suppresses addressing results.
        /// </summary>
        private bool isStopped;
        /// <summary>
        /// Marks a monitoring data write. DeleteAllShortAddress then reports completion directly
        /// and leaves addresses and stored parameters alone.
        /// </summary>
        private bool isMonitoringDataToBeProgrammed;
        /// <summary>
        /// Current operation. Handlers branch on it because the same device events mean different
        /// things during reading, identification, addressing and programming.
        /// </summary>
        private LumianireActionType luminaireState;
        /// <summary>
        /// Passed to each device's ProgramConfiguration call and to the family compatibility check
        /// in GenerateECGTobeProgrammedQueue.
        /// </summary>
        private bool pgmSettingdisableFamilyProgramming;
        /// <summary>
        /// Arguments of the last ScanDeviceInfo call. They are kept so the power status handlers
        /// can resume the scan with them once the interface reports its power state.
        /// </summary>
        private bool isJustDetectionRequired;
        private bool startAddressing;
        private bool getPowerStatusOnly;
        /// <summary>
        /// None for the plain ProgramLuminaire overload and DALIShortAddress for the short-address
        /// overload. It decides how devices are matched to descriptions and whether a difference
        /// between queue length and container size counts as a mismatch.
        /// </summary>
        private ApplicationConstants.ProgrammingOption programmingOptionType;
        #endregion

        /// <summary>
        /// Stores the programmer and calls Reset. Reset creates the empty container and, depending
        /// on the programmer type, the DALI addressing helper or the single OT device entry.
        /// </summary>
        public Luminaire(IProgrammer programmer)
        {
            this.programmer = programmer;
            this.Reset(programmer);
        }

        /// <summary>
        /// ECG Detection Updates
        /// </summary>
        public event EventHandler<Common.Helpers.BoolEventArgs> ECGDetectionUpdates;

        /// <summary>
        /// Event raised when Luminaire Addressing is completed
        /// </summary>
        public event EventHandler<AddressingResultEventArgs> AddresingCompleted;

        /// <summary>
        /// Raised when ECG response time out occures
        /// </summary>
        public event EventHandler DeviceResponseTimeout;

        /// <summary>
        /// Event raised when ECG Scan is completed
        /// </summary>
        public event EventHandler<ECGDetailsArgs> ECGScanCompleted;

        /// <summary>
        /// Event raised when ECG Programming is initiated.
        /// This gets raised after the password is authenticated
        /// or once the Unlock command is completed
        /// </summary>
        public event EventHandler<ECGDetailsArgs> ECGProgrammingInitiated;

        /// <summary>
        /// Forwarded from the current device, with that device as sender. It is raised only while
        /// the container holds at least one device.
        /// </summary>
        public event EventHandler<ValueEventArgs> ECGProgressChanged;
        public event EventHandler<ECGStatesArgs> ECGStateChanged;
        public event EventHandler<ECGDetailsArgs> LuminaireConfigurationMatching;
        public event EventHandler<ECGDetailsArgs> LuminaireConfigurationNotMatching;
        public event EventHandler LuminaireProgrammingComplete;
        public event EventHandler LuminaireProgrammingFailed;
        /// <summary>
        /// Raised with null event args. It is raised directly from NFC inventory results, and
        /// outside identification it is forwarded from a device's multiple-device report.
        /// </summary>
        public event EventHandler MultipleECGDetected;
        public event EventHandler<PageProcessArgs> ReadParameterProcessCompleted;
        public event EventHandler<PageProcessArgs> WriteParameterProcessCompleted;
        public event EventHandler<ValueEventArgs> ReadParameterValueReceived;
        public event EventHandler<ValueEventArgs> WriteParameterResponseReceived;
        /// <summary>
        /// Raised by validation when the connected device matches no description but passes the
        /// family compatibility check. It carries the details returned by that check.
        /// </summary>
        public event EventHandler<MapConfigurationECGDetailsEventrgs> MapLuminaireConfiguration;
        /// <summary>
        /// Raised with a null sender and the value false when the interface could not be powered
        /// on.
        /// </summary>
        public event EventHandler<bool> PoweronProgrammingInterfaceIsFailed;
        /// <summary>
        /// Reports the outcome of ResetMonitoringDataErrorCounters. It is forwarded from the
        /// device's event of the same name.
        /// </summary>
        public event Action<bool> ResetMDDataStatus;

        /// <summary>
        /// Gets teh Control Gear Container
        /// </summary>
        public ControlGearContainer ControlGearContainer
        {
            get
            {
                return controlGearContainer;
            }
        }

        /// <summary>
        /// Gets the current programming device
        /// </summary>
        public IECGDevice CurrentECGDevice
        {
            get
            {
                return currentProgrammingECGDevice;
            }
        }

        /// <summary>
        /// When true, a scan timeout raises DeviceResponseTimeout, and a successful save waits two
        /// seconds before completion is reported.
        /// </summary>
        public bool IsAutoProgramming { get; set; }

        /// <summary>
        /// Gets the count for total ECGs detected
        /// </summary>
        public int TotalsECGs
        {
            get
            {
                if (controlGearContainer != null)
                {
                    return controlGearContainer.Count();
                }

                return 0;
            }
        }

        /// <summary>
        /// Gets the count for total ECGs programmed
        /// </summary>
        public int ECGsProgrammedCount
        {
            get
            {
                if (ecgsProgrammedQueue != null)
                {
                    // Counts only entries marked true. Entries are keyed by allocated short
                    // address, so two devices that share an address count once.
                    return ecgsProgrammedQueue.Where(x => x.Value).Count();
                }

                return 0;
            }
        }

        /// <summary>
        /// Gets the count for total ECGs to be programmed
        /// </summary>
        public int ECGsToBeProgrammedCount
        {
            get
            {
                if (this.ecgtobeprogrammedQueue != null)
                {
                    return this.ecgtobeprogrammedQueue.Count();
                }

                return 0;
            }
        }

        /// <summary>
        /// Gets the count for total ECGs to be programmed based on ECG Description Gtin
        /// </summary>
        public int GetToBeProgrammedCountForECGType(string gtin)
        {
            // Adds pending pairs of the given GTIN_NAED to dequeued pairs of that GTIN_NAED whose
            // completion flag is still false. Example: two pending devices plus one dequeued but
            // unfinished device give 3.
            int count = 0;
            if (this.ecgtobeprogrammedQueue != null)
            {
                foreach (KeyValuePair<IECGDevice, ECGDescription> item in this.ecgtobeprogrammedQueue)
                {
                    if (item.Key.ECGInfo.GTIN_NAED == gtin)
                    {
                        count++;
                    }
                }

                foreach (KeyValuePair<IECGDevice, ECGDescription> item in this.ecgconsideredforprogrammedQueue)
                {
                    // ContainsKey is checked first so the indexer is not read for an address that
                    // has no flag.
                    if (item.Key.ECGInfo.GTIN_NAED == gtin && this.ecgsProgrammedQueue.ContainsKey(item.Key.ShortAddressAllocated) && !this.ecgsProgrammedQueue[item.Key.ShortAddressAllocated])
                    {
                        count++;
                    }
                }
            }

            return count;
        }

        /// <summary>
        /// This method reads the all memory banks configuration present in LED drivers
        /// </summary>
        /// <param name="ecgDescription">ECG Description to be read</param>
        /// <param name="broadcast">identify that device is connected or not</param>
        public void ReadConfiguration(ECGDescription ecgDescription, bool broadcast = true)
        {
            LogBook.Add(LogCategory.Scan, LogType.Info, "ReadConfiguration");
            // The ReadConfiguration state makes ECGDevice_StateChanged power the interface off
            // when the read ends with any of its listed completion or error states.
            this.luminaireState = LumianireActionType.ReadConfiguration;
            this.isStopped = false;
            // Clears all three queues, so the programmed and to-be-programmed counts read zero
            // during the read.
            this.ResetParams();
            // Reads from the first device in the container. If the container is empty, nothing is
            // read and no event follows.
            IECGDevice ecgDevice = this.ControlGearContainer.FirstOrDefault();
            this.currentProgrammingECGDevice = ecgDevice;
            // The description is told the programmer's interface type before the device uses it.
            ecgDescription.SetIntefaceType(this.programmer.InterfaceType);
            if (ecgDevice != null)
            {
                // Removing each handler before adding it keeps one subscription even when an
                // earlier operation already subscribed this device.
                ecgDevice.ProgressChanged -= this.ECGDevice_ProgressChanged;
                ecgDevice.ProgressChanged += this.ECGDevice_ProgressChanged;
                ecgDevice.StateChanged -= this.ECGDevice_StateChanged;
                ecgDevice.StateChanged += this.ECGDevice_StateChanged;
                // Passes true as the broadcast value regardless of the argument. The short-address
                // overload forwards the argument instead.
                ecgDevice.ReadConfiguration(ecgDescription, true);
            }
        }

        /// <summary>
        /// This method reads the all memory banks configuration present in LED drivers.
        /// This is overloaded to make it compatible for DALI addressed modules.
        /// </summary>
        /// <param name="ecgDescription">ECG Description to be read</param>
        /// <param name="shortAddress">short address of ECG</param>
        /// <param name="broadcast">identify that device is connected or not</param>
        public void ReadConfiguration(ECGDescription ecgDescription, byte shortAddress, bool broadcast = true)
        {
            LogBook.Add(LogCategory.Scan, LogType.Info, "ReadConfiguration");
            this.luminaireState = LumianireActionType.ReadConfiguration;
            this.isStopped = false;
            this.ResetParams();
            // Picks the device whose allocated short address matches. If none matches, the current
            // device becomes null and nothing is read.
            IECGDevice ecgDevice = this.ControlGearContainer.FirstOrDefault(x => x.ShortAddressAllocated == shortAddress);
            this.currentProgrammingECGDevice = ecgDevice;
            ecgDescription.SetIntefaceType(this.programmer.InterfaceType);
            if (ecgDevice != null)
            {
                ecgDevice.ProgressChanged -= this.ECGDevice_ProgressChanged;
                ecgDevice.ProgressChanged += this.ECGDevice_ProgressChanged;
                ecgDevice.StateChanged -= this.ECGDevice_StateChanged;
                ecgDevice.StateChanged += this.ECGDevice_StateChanged;
                ecgDevice.ReadConfiguration(ecgDescription, broadcast);
            }
        }

        /// <summary>
        /// This method reads the monitoring data sub devices present in LED drivers.
        /// </summary>
        /// <param name="ecgDescription">ECG Description to be read</param>
        /// <param name="subSetIndexOfMonitoringDataSubDevices">indexes of the monitoring data sub devices</param>
        /// <param name="broadcast">identify that device is connected or not</param>
        public void ReadMonitoringDataSubDevice(ECGDescription ecgDescription, List<int> subSetIndexOfMonitoringDataSubDevices, bool broadcast = true)
        {
            LogBook.Add(LogCategory.Scan, LogType.Info, "ReadConfiguration");
            // Uses the ReadConfiguration state, so the power-off rules for a full read also apply
            // to the monitoring data read.
            this.luminaireState = LumianireActionType.ReadConfiguration;
            this.isStopped = false;
            this.ResetParams();
            IECGDevice ecgDevice = this.ControlGearContainer.FirstOrDefault();
            this.currentProgrammingECGDevice = ecgDevice;
            ecgDescription.SetIntefaceType(this.programmer.InterfaceType);
            if (ecgDevice != null)
            {
                ecgDevice.ProgressChanged -= this.ECGDevice_ProgressChanged;
                ecgDevice.ProgressChanged += this.ECGDevice_ProgressChanged;
                ecgDevice.StateChanged -= this.ECGDevice_StateChanged;
                ecgDevice.StateChanged += this.ECGDevice_StateChanged;
                ecgDevice.ReadMonitoringDataSubDevice(ecgDescription, subSetIndexOfMonitoringDataSubDevices);
            }
        }

        /// <summary>
        /// This method verifies that LED driver is connected to programming or not.
        /// Also Reads the configuration from memmory banks
        /// </summary>
        /// <param name="luminaireConfiguration">Luminaire configuration object</param>
        /// <param name="startAddressing">true to start addressing firstly before other detection</param>
        public void ScanDeviceInfo(ILuminaire luminaireConfiguration, bool startAddressing, bool getPowerStatusOnly, bool isJustDetectionRequired)
        {
            // The arguments are stored because for DALI the scan resumes later, in the power
            // status handler, which reads them back.
            this.luminaireConfiguration = luminaireConfiguration;
            this.startAddressing = startAddressing;
            this.getPowerStatusOnly = getPowerStatusOnly;
            this.isJustDetectionRequired = isJustDetectionRequired;
            // DALI interfaces first query their power status. The scan continues in
            // ActiveProgrammer_QueryPowerStatus when the answer arrives, not here.
            if (this.programmer != null && this.programmer is IDaliUnit)
            {
                // The handler is attached before the query is sent so the answer cannot arrive
                // unhandled.
                this.programmer.PowerStatusChanged -= this.ActiveProgrammer_QueryPowerStatus;
                this.programmer.PowerStatusChanged += this.ActiveProgrammer_QueryPowerStatus;
                this.QueryPowerStatusCommand(this.programmer);
            }
            else
            {
                // Other interfaces start the scan at once.
                this.StartScanDeviceInfo(luminaireConfiguration, startAddressing, getPowerStatusOnly, isJustDetectionRequired);
            }
        }

        /// <summary>
        /// This inital option to identify the ECG connected to the Luminaire.
        /// Once connecgted, option available from software will depend on identified ECG.
        /// </summary>
        /// <param name="luminaireConfigurationLoaded">luminaire configuration loaded</param>
        public void IdentifyECGsConnected(ILuminaire luminaireConfigurationLoaded, bool isDeviceScanOnly = false)
        {
            // The state must be set before IdentifyConnectedECGs runs, because that method checks
            // it to decide whether to add a DALI device entry.
            this.luminaireState = LumianireActionType.IdentifyECGsConnected;
            this.IdentifyConnectedECGs(luminaireConfigurationLoaded, isDeviceScanOnly);
        }

        /// <summary>
        /// This method is used when ECG is Scanend based on the Programming Options during reading the ECG.
        /// This inital option to identify the ECG connected to the Luminaire based on short address allocated.
        /// Once connecgted, option available from software will depend on identified ECG.
        /// </summary>
        /// <param name="shortadressAllocated">Short Address of the ECG</param>
        public void IdentifyECGConnectedBasedOnProgrammingOptions(byte shortadressAllocated, bool isDeviceScanOnly = false, bool isResetAllowed = true)
        {
            this.luminaireState = LumianireActionType.IdentifyECGConnectdBasedOnProgrammingOption;
            // Kept for ActiveProgrammer_QueryPowerStatusonIdentifyConnectedECG, which uses it to
            // choose the device to scan once power is on.
            this.shortAddressofECGToBeIdentified = shortadressAllocated;
            // No configuration is passed, so the later scan handlers treat this as detection
            // without a loaded configuration.
            this.IdentifyConnectedECGs(null, isDeviceScanOnly, shortadressAllocated, isResetAllowed);
        }

        /// <summary>
        /// This steps starts the bus addressing process. This step can be done automatically or manually
        /// (by entering the count of ECGs persent ondrivers)
        /// </summary>
        public void StartAddressing()
        {
            this.luminaireState = LumianireActionType.StartAddressing;
            this.isStopped = false;
            // With scan-only mode off, a finished addressing run is reported to callers directly,
            // without scanning each device first.
            this.isDeviceScanOnlyMode = false;
            // Reset discards the known devices and creates a new addressing helper before
            // addressing begins.
            this.Reset(this.programmer);
            // For DALI, the private overload deletes all short addresses and then addresses the
            // bus. For other interfaces it scans the first container device.
            this.StartAddressing(true, (TypeAddressingProtocol)ApplicationConstants.AddressingProtocols.ALLPROTOCOL, false, false);
            return;
        }

        public void StartAddressingBasedOnDaliAddesrringOptions()
        {
            this.luminaireState = LumianireActionType.StartAddressingBasedOnProgrammingOption;
            this.isStopped = false;
            // With scan-only mode on, RaiseAddresingCompleted scans the devices found and powers
            // off before raising the event.
            this.isDeviceScanOnlyMode = true;
            this.Reset(this.programmer);
            // noRandomise and noAddressChange are false, so the devices may randomise and change
            // their addresses.
            this.StartAddressing(true, (TypeAddressingProtocol)ApplicationConstants.AddressingProtocols.ALLPROTOCOL, false, false);
        }

        /// <summary>
        /// This step starts the device identification process which matches the connected
        /// device with the ECG propreties in led driver and loaded luminaire configuration
        /// </summary>
        /// <param name="luminaireConfiguration">Luminaire configuration object</param>
        /// <param name="broadCast">identify that device is connected or not</param>
        /// <param name="enableSingleProgramming">flag to identify single device programming is enables or disabled</param>
        public void StartDeviceIdentification(ILuminaire luminaireConfiguration, bool broadCast, bool enableSingleProgramming)
        {
            LogBook.Add(LogCategory.Scan, LogType.Info, "StartDeviceIdentification");
            // Stored before validation because
            // ValidateLuminaireConfigurationAndLuminaireConnection reads it for the
            // fixed-multiplicity check.
            this.pgmSettingenableSingleProgramming = enableSingleProgramming;
            this.luminaireState = LumianireActionType.StartDeviceIdentification;
            this.isStopped = false;
            this.luminaireConfiguration = luminaireConfiguration;
            this.isDeviceScanOnlyMode = false;
            if (this.isStopped)
            {
                return;
            }

            // Skips scanning and validates at once when the data already held is enough. That is
            // the case with single programming and a device whose GTIN is non-zero, or with fixed
            // multiplicity and exactly one unaddressed ECGDevice (short address 0xFF) whose GTIN
            // is non-zero.
            if (this.controlGearContainer != null && ((enableSingleProgramming && this.controlGearContainer.Any(x => x.ECGInfo != null && x.ECGInfo.GTIN != 0)) || (luminaireConfiguration.MetaData.Multiplicity == ApplicationConstants.MultiplicityType.Fixed) && this.controlGearContainer.Count == 1 && this.controlGearContainer.Any(x => x is ECGDevice) && this.controlGearContainer.Any(x => x.ShortAddress == 0xFF) && this.controlGearContainer.Any(x => x.ECGInfo != null && x.ECGInfo.GTIN != 0)))
            {
                this.ValidateLuminaireConfigurationAndLuminaireConnection(luminaireConfiguration);
            }
            else if (this.controlGearContainer != null && (this.controlGearContainer.Any(x => x.ECGInfo != null && x.ECGInfo.ModelID != 0) && this.controlGearContainer.Count == 1) && this.controlGearContainer.Any(x => x is ECGDeviceOT))
            {
                this.ValidateLuminaireConfigurationAndLuminaireConnection(luminaireConfiguration);
            }
            else
            {
                if (this.controlGearContainer != null)
                {
                    // A broadcast scan needs one unaddressed entry. Reset drops addressed
                    // ECGDevice entries, and an empty container gets one placeholder that fits the
                    // programmer type.
                    if (broadCast)
                    {
                        if (this.controlGearContainer.Count > 0)
                        {
                            if (this.controlGearContainer.Any(x => x is ECGDevice))
                            {
                                if (this.controlGearContainer.Any(x => x.ShortAddress != 0xFF))
                                {
                                    this.Reset(this.programmer);
                                }
                            }
                        }

                        if (this.controlGearContainer.Count == 0)
                        {
                            if (this.programmer is IDaliUnit)
                            {
                                // The placeholder's short address is 0xFF, the same unaddressed
                                // value tested above.
                                this.controlGearContainer.Add(new ECGDevice(this.programmer as DaliUnit, 0xFF));
                            }
                            else if (this.programmer is INFCUnit)
                            {
                                this.controlGearContainer.Add(new ECGDeviceNFC(this.programmer as INFCUnit, null));
                            }
                            else
                            {
                                this.controlGearContainer.Add(new ECGDeviceOT(this.programmer as OTProgrammer));
                            }
                        }
                    }

                    foreach (IECGDevice ecgDevice in this.controlGearContainer.ToArray())    // ToArray used to avoid modifying the contents of the list while looping over it.
                    {
                        // ScanDevice blocks for up to 20 seconds per device. A timeout or a stop
                        // ends the loop, and unless stopped, validation then runs on whatever the
                        // container holds.
                        if (!this.ScanDevice(ecgDevice, broadCast, false))
                        {
                            break;
                        }

                        if (this.isStopped)
                        {
                            return;
                        }
                    }
                }

                // Set before validation so that any later scan completion is raised as
                // ECGScanCompleted.
                this.isDeviceScanOnlyMode = true;
                if (isStopped)
                {
                    return;
                }

                this.ValidateLuminaireConfigurationAndLuminaireConnection(luminaireConfiguration);
            }
        }

        /// <summary>
        /// This step starts the device identification process which matches the connected
        /// device with the ECG propreties in led driver and loaded luminaire configuration
        /// </summary>
        /// <param name="luminaireConfiguration">Luminaire configuration object</param>
        /// <param name="broadCast">identify that device is connected or not</param>
        /// <param name="enableSingleProgramming">flag to identify single device programming is enables or disabled</param>
        /// <param name="shortAddress">Short address of the ECG to be programmed</param>
        public void StartDeviceIdentificationBasedOnShortAddress(ILuminaire luminaireConfiguration, bool broadCast, bool enableSingleProgramming, byte shortAddress)
        {
            LogBook.Add(LogCategory.Scan, LogType.Info, "StartDeviceIdentification");
            this.pgmSettingenableSingleProgramming = enableSingleProgramming;
            this.luminaireState = LumianireActionType.StartDeviceIdentification;
            this.isStopped = false;
            this.luminaireConfiguration = luminaireConfiguration;
            this.isDeviceScanOnlyMode = false;
            if (this.isStopped)
            {
                return;
            }

            // Unlike StartDeviceIdentification, any fixed-multiplicity configuration goes straight
            // to validation, without the single unaddressed device checks.
            if (this.controlGearContainer != null && ((enableSingleProgramming && this.controlGearContainer.Any(x => x.ECGInfo != null && x.ECGInfo.GTIN != 0)) || (luminaireConfiguration.MetaData.Multiplicity == ApplicationConstants.MultiplicityType.Fixed)))
            {
                // Validation here looks only at the device at the given short address.
                this.ValidateLuminaireConfigurationAndLuminaireConnectionBasedOnShortAddress(luminaireConfiguration, shortAddress);
            }
            else if (this.controlGearContainer != null && (this.controlGearContainer.Any(x => x.ECGInfo != null && x.ECGInfo.ModelID != 0) && this.controlGearContainer.Count == 1) && this.controlGearContainer.Any(x => x is ECGDeviceOT))
            {
                this.ValidateLuminaireConfigurationAndLuminaireConnectionBasedOnShortAddress(luminaireConfiguration, shortAddress);
            }
            else
            {
                if (this.controlGearContainer != null)
                {
                    if (broadCast)
                    {
                        if (this.controlGearContainer.Count > 0)
                        {
                            if (this.controlGearContainer.Any(x => x is ECGDevice))
                            {
                                if (this.controlGearContainer.Any(x => x.ShortAddress != 0xFF))
                                {
                                    this.Reset(this.programmer);
                                }
                            }
                        }

                        // Same placeholder rule as in StartDeviceIdentification: one entry
                        // matching the programmer type, DALI at 0xFF.
                        if (this.controlGearContainer.Count == 0)
                        {
                            if (this.programmer is IDaliUnit)
                            {
                                this.controlGearContainer.Add(new ECGDevice(this.programmer as DaliUnit, 0xFF));
                            }
                            else if (this.programmer is INFCUnit)
                            {
                                this.controlGearContainer.Add(new ECGDeviceNFC(this.programmer as INFCUnit, null));
                            }
                            else
                            {
                                this.controlGearContainer.Add(new ECGDeviceOT(this.programmer as OTProgrammer));
                            }
                        }
                    }

                    foreach (IECGDevice ecgDevice in this.controlGearContainer.ToArray())    // ToArray used to avoid modifying the contents of the list while looping over it.
                    {
                        // A timeout or stop ends the loop in the same way, and validation follows
                        // unless stopped.
                        if (!this.ScanDevice(ecgDevice, broadCast, false))
                        {
                            break;
                        }

                        if (this.isStopped)
                        {
                            return;
                        }
                    }
                }

                this.isDeviceScanOnlyMode = true;
                if (isStopped)
                {
                    return;
                }

                this.ValidateLuminaireConfigurationAndLuminaireConnectionBasedOnShortAddress(luminaireConfiguration, shortAddress);
            }
        }

        /// <summary>
        /// This step deletes all the short address from the drivers if drivers support this
        /// (like DALI devices). When this process starts device identification is done again.
        /// </summary>
        /// <param name="deleteShortAddressresultEventHandler"></param>
        public void DeleteAllShortAddress(AddressingResultsEventHandler deleteShortAddressresultEventHandler)
        {
            this.luminaireState = LumianireActionType.DeleteAllShortAddress;
            // A monitoring data write leaves addresses and stored parameters alone and reports
            // completion directly.
            if (this.isMonitoringDataToBeProgrammed)
            {
                this.RaiseLuminaireProgrammingComplete();
            }
            else
            {
                // On DALI, when addressing found at least one device, all short addresses are
                // cleared. The handler passed in, usually DeleteShortAddressResult, then saves
                // parameters or reports failure.
                if (this.addresingBallast != null && (this.addresingBallast.ResultDeviceCount > 0) && this.programmer is IDaliUnit)
                {
                    this.addresingBallast.DeleteAllShortAddress(deleteShortAddressresultEventHandler);
                }
                else if (this.luminaireConfiguration != null && this.luminaireConfiguration.ECGDescriptions.Count() == 1 && this.TotalsECGs == 1)
                {
                    if (this.addresingBallast != null && this.luminaireConfiguration.ECGDescriptions.Any(x => x.MetaData.DALIClearAddress))
                    {
                        this.addresingBallast.DeleteAllShortAddress(deleteShortAddressresultEventHandler);
                    }
                    else
                    {
                        this.SaveAllConfigurationParameters();
                    }
                }
                else
                {
                    // All other cases skip deletion and go straight to saving parameters.
                    this.SaveAllConfigurationParameters();
                }
            }
        }

        /// <summary>
        /// This step deletes all the short address from the drivers if drivers support this
        /// (like DALI devices). When this process starts device identification is done again.
        /// </summary>
        /// <param name="deleteShortAddressresultEventHandler"></param>
        public void DeleteAllShortAddressBasedOnDaliAddressingMode(AddressingResultsEventHandler deleteShortAddressresultEventHandler)
        {
            this.luminaireState = LumianireActionType.DeleteAllShortAddress;
            // Nothing happens for non-DALI programmers or when no addressing helper exists, and
            // the handler is not called in that case.
            if (this.addresingBallast != null && this.programmer is IDaliUnit)
            {
                this.addresingBallast.DeleteAllShortAddress(deleteShortAddressresultEventHandler);
            }
        }

        /// <summary>
        /// This step queries the short address from the drivers if drivers support this
        /// (like DALI devices).
        /// </summary>
        /// <param name="queryShortAddressresultEventHandler">result handler</param>
        public void QueryAllShortAddress(AddressingResultsEventHandler queryShortAddressresultEventHandler, int daliAddressingModeBasedOnProgrammingOptions)
        {
            this.luminaireState = LumianireActionType.QueryShortAddress;
            if (this.programmer is IDaliUnit)
            {
                // Mode 2 sets the only-short-address flag to false. Any other value, including 0
                // and 1, sets it to true.
                bool isOnlyShortAddreesQuery = daliAddressingModeBasedOnProgrammingOptions == 2 ? false : true;
                // Uses the helper that Reset creates for DALI programmers.
                this.addresingBallast.QueryAllShortAddress(queryShortAddressresultEventHandler, isOnlyShortAddreesQuery);
            }
        }


        /// <summary>
        /// This process is required for DALI devices (and our devices). In DALI configuration parameters like (Led Module type,
        /// number of Led Modules, ICP, Temp Derating) are stored in volatile memory. This process saves these parameters
        /// in non volatile memory.
        /// </summary>
        public void SaveAllConfigurationParameters()
        {
            // Requires a DALI programmer, the addressing helper and a loaded configuration.
            // Otherwise completion is reported at once.
            if (this.addresingBallast != null && this.programmer is IDaliUnit && this.luminaireConfiguration != null)
            {
                // Only configurations with a DALI_D4i interface type send the save command. Its
                // result arrives in SaveAllConfigurationParametersResult, which reports completion
                // or failure.
                if (this.luminaireConfiguration.ECGDescriptions.Any(x => x.MetaData.InterfaceTypes.Contains(ApplicationConstants.ProgInterfaceType.DALI_D4i)))
                {
                    this.addresingBallast.SaveAllConfigurationParametersofDALIED2Device(this.SaveAllConfigurationParametersResult);
                }
                else
                {
                    this.RaiseLuminaireProgrammingComplete();
                }
            }
            else
            {
                this.RaiseLuminaireProgrammingComplete();
            }
        }

        /// <summary>
        /// This method programs the loaded luminaire configuration in connected LED driver
        /// </summary>
        /// <param name="enableSingleProgramming">Flag indicates single device programming enabled or disabled</param>
        /// <param name="firstPrograming">Flag indicates first programming</param>
        /// <param name="verifyProgramming">Flag indicates programming is required to be verified or not verified</param>
        /// <param name="unlockCode">unlock code of the LED driver for protection</param>
        /// <param name="useFileCode">Flag to use password from file</param>
        /// <param name="luminaireConfiguration">Luminaire configuration object</param>
        /// <param name="verifyECGMatching">Flag to check ECG matching before programming</param>
        /// <param name="programmingMode">Programming Mode determines the operation mode during programming</param>
        /// <param name="disableFamilyProgramming">Flag to determine device family programming is allowed or disallowed</param>
        public void ProgramLuminaire(bool enableSingleProgramming, bool firstPrograming, bool verifyProgramming, string unlockCode, bool useFileCode, ILuminaire luminaireConfiguration, bool verifyECGMatching, ApplicationConstants.ProgrammingModes programmingMode, bool disableFamilyProgramming)
        {
            // None means devices are matched against the whole container, and the queue must hold
            // one pair per connected device.
            this.programmingOptionType = ApplicationConstants.ProgrammingOption.None;
            this.StartProgramming(enableSingleProgramming, firstPrograming, verifyProgramming, unlockCode, useFileCode, luminaireConfiguration, verifyECGMatching, programmingMode, disableFamilyProgramming);
        }

        /// <summary>
        /// This method programs the loaded luminaire configuration in connected LED driver
        /// </summary>
        /// <param name="enableSingleProgramming">Flag indicates single device programming enabled or disabled</param>
        /// <param name="firstPrograming">Flag indicates first programming</param>
        /// <param name="verifyProgramming">Flag indicates programming is required to be verified or not verified</param>
        /// <param name="unlockCode">unlock code of the LED driver for protection</param>
        /// <param name="useFileCode">Flag to use password from file</param>
        /// <param name="luminaireConfiguration">Luminaire configuration object</param>
        /// <param name="verifyECGMatching">Flag to check ECG matching before programming</param>
        /// <param name="programmingMode">Programming Mode determines the operation mode during programming</param>
        /// <param name="disableFamilyProgramming">Flag to determine device family programming is allowed or disallowed</param>
        /// <param name="shortAddress">Programmning DALI ECGs based on Short Address</param>
        public void ProgramLuminaire(bool enableSingleProgramming, bool firstPrograming, bool verifyProgramming, string unlockCode, bool useFileCode, ILuminaire luminaireConfiguration, bool verifyECGMatching, ApplicationConstants.ProgrammingModes programmingMode, bool disableFamilyProgramming, byte shortAddress)
        {
            // DALIShortAddress restricts DALI matching to the device at the given address and
            // skips the count check in StartProgramming.
            this.programmingOptionType = ApplicationConstants.ProgrammingOption.DALIShortAddress;
            this.shortAddressOfToBeProgrammedECG = shortAddress;
            this.StartProgramming(enableSingleProgramming, firstPrograming, verifyProgramming, unlockCode, useFileCode, luminaireConfiguration, verifyECGMatching, programmingMode, disableFamilyProgramming);
        }

        /// <summary>
        /// This method programs the loaded luminaire configuration in connected LED driver for OEM parameter Programming
        /// </summary>
        /// <param name="parameterType">parameter type like Application Extension mode OEM password etc.</param>
        /// <param name="unlockCode">unlock code of the LED driver for protection</param>
        /// <param name="userFileCode">Flag to use password from file</param>
        /// <param name="luminaireConfiguration">Luminaire configuration object</param>
        /// <param name="value">value to be written</param>
        public void WriteParameter(ApplicationConstants.ParameterType parameterType, string unlockCode, bool userFileCode, ILuminaire luminaireConfiguration, dynamic value)
        {
            // Cleared so that DeleteAllShortAddress behaves normally when this write finishes.
            this.isMonitoringDataToBeProgrammed = false;
            // The ProgramLuminaire state lets a DALI timeout or write mismatch start short address
            // deletion in ECGDevice_StateChanged.
            this.luminaireState = LumianireActionType.ProgramLuminaire;
            this.isStopped = false;
            this.currentProgrammingECGDevice = null;
            this.luminaireConfiguration = luminaireConfiguration;
            // Every description is told the programmer's interface type before the device reads
            // it.
            foreach (ECGDescription ecgDescription in this.luminaireConfiguration.ECGDescriptions)
            {
                ecgDescription.SetIntefaceType(this.programmer.InterfaceType);
            }

            if (luminaireConfiguration.MetaData.OEM != null)
            {
                this.pgmSettingenableOEMLockAll = !luminaireConfiguration.MetaData.OEM.LockPartial;
            }

            // The settings are fixed for a single-parameter write: first programming, no
            // verification, no ECG matching, and broadcast.
            this.pgmSettingfirstPrograming = true;
            this.pgmSettingverifyProgramming = false;
            this.pgmSettingunlockCode = unlockCode;
            this.pgmSettinguseFileCode = userFileCode;
            this.pgmSettingverifyECGMatching = false;
            this.broadcast = true;
            // The queues are cleared and not refilled. A ProgrammingComplete from the device
            // therefore finds an empty queue and runs the finishing steps of
            // StartProgrammingSequence.
            this.ResetParams();
            IECGDevice ecgDevice = this.ControlGearContainer.FirstOrDefault();
            this.currentProgrammingECGDevice = ecgDevice;

            // Runs after currentProgrammingECGDevice was set to the new device, so it removes this
            // object's handlers from that device before they are attached again below.
            this.UnSubscribeECGDeviceEvents();

            if (ecgDevice != null)
            {
                this.currentProgrammingECGDevice = ecgDevice;
                ecgDevice.ProgrammingInitiated -= this.ECGDevice_ProgrammingInitiated;
                ecgDevice.ProgrammingInitiated += this.ECGDevice_ProgrammingInitiated;
                ecgDevice.ProgressChanged -= this.ECGDevice_ProgressChanged;
                ecgDevice.ProgressChanged += this.ECGDevice_ProgressChanged;
                ecgDevice.StateChanged -= this.ECGDevice_StateChanged;
                ecgDevice.StateChanged += this.ECGDevice_StateChanged;
                ecgDevice.MultipleECGsDetected -= this.EcgDevice_MultipleECGsDetected;
                ecgDevice.MultipleECGsDetected += this.EcgDevice_MultipleECGsDetected;
                ecgDevice.ECGScanCompleted -= this.ECGDevice_ECGScanCompleted;
                ecgDevice.ECGScanCompleted += this.ECGDevice_ECGScanCompleted;
                // Writes using the configuration's first description.
                ecgDevice.WriteParameter(parameterType, unlockCode, userFileCode, luminaireConfiguration.ECGDescriptions[0], value);
            }
            else
            {
                // An empty container is reported as a programming failure. On DALI with variable
                // multiplicity or with single programming off, that also starts short address
                // deletion.
                this.RaiseLuminaireProgrammingFailed();
            }
        }

        /// <summary>
        /// This method programs the monitoring data parameter in connected LED driver
        /// </summary>
        /// <param name="luminaireConfiguration">Luminaire configuration object</param>
        /// <param name="parameterActualAllocation">allocation of the parameter to be written</param>
        /// <param name="valueInBytes">value to be written</param>
        /// <param name="parameterSubsetIndex">subset indexes of the parameter</param>
        public void WriteMonitoringDataParameter(ILuminaire luminaireConfiguration, MPCPropertyAllocation parameterActualAllocation, byte[] valueInBytes, List<int> parameterSubsetIndex)
        {
            // Marks the write so that the finishing path, when it reaches DeleteAllShortAddress,
            // reports completion without clearing addresses or saving parameters.
            this.isMonitoringDataToBeProgrammed = true;
            this.luminaireState = LumianireActionType.ProgramLuminaire;
            this.isStopped = false;
            this.currentProgrammingECGDevice = null;
            this.luminaireConfiguration = luminaireConfiguration;

            if (luminaireConfiguration.MetaData.OEM != null)
            {
                this.pgmSettingenableOEMLockAll = !luminaireConfiguration.MetaData.OEM.LockPartial;
            }

            this.pgmSettingfirstPrograming = true;
            this.pgmSettingverifyProgramming = false;
            this.pgmSettingverifyECGMatching = false;
            // The unlock code, file-code flag and programming mode come from the application-wide
            // settings instead of from arguments.
            this.pgmSettingunlockCode = Common.ApplicationVariables.ProgramSettings.UnlockCodeForMonitoringData;
            this.pgmSettinguseFileCode = Common.ApplicationVariables.ProgramSettings.UseCodeFromFileToUnclokMonitoringData;
            this.pgmsettingprogrammingMode = Common.ApplicationVariables.ProgramSettings.MonitoringDataProgrammingMode;
            this.broadcast = true;
            this.ResetParams();
            IECGDevice ecgDevice = this.ControlGearContainer.FirstOrDefault();
            this.currentProgrammingECGDevice = ecgDevice;

            this.UnSubscribeECGDeviceEvents();

            if (ecgDevice != null)
            {
                this.currentProgrammingECGDevice = ecgDevice;
                ecgDevice.ProgrammingInitiated -= this.ECGDevice_ProgrammingInitiated;
                ecgDevice.ProgrammingInitiated += this.ECGDevice_ProgrammingInitiated;
                ecgDevice.ProgressChanged -= this.ECGDevice_ProgressChanged;
                ecgDevice.ProgressChanged += this.ECGDevice_ProgressChanged;
                ecgDevice.StateChanged -= this.ECGDevice_StateChanged;
                ecgDevice.StateChanged += this.ECGDevice_StateChanged;
                ecgDevice.MultipleECGsDetected -= this.EcgDevice_MultipleECGsDetected;
                ecgDevice.MultipleECGsDetected += this.EcgDevice_MultipleECGsDetected;
                ecgDevice.ECGScanCompleted -= this.ECGDevice_ECGScanCompleted;
                ecgDevice.ECGScanCompleted += this.ECGDevice_ECGScanCompleted;
                ecgDevice.WriteMonitoringDataParameter(parameterActualAllocation, valueInBytes, luminaireConfiguration.ECGDescriptions[0], parameterSubsetIndex);
            }
            else
            {
                this.RaiseLuminaireProgrammingFailed();
            }
        }

        /// <summary>
        /// Resets the monitoring data error counters on the first device. The result comes back
        /// through the device's ResetMDDataStatus and is forwarded as this class's
        /// ResetMDDataStatus.
        /// </summary>
        public void ResetMonitoringDataErrorCounters(ILuminaire luminaireConfiguration)
        {
            this.luminaireState = LumianireActionType.ProgramLuminaire;
            this.isStopped = false;
            this.currentProgrammingECGDevice = null;
            this.luminaireConfiguration = luminaireConfiguration;

            if (luminaireConfiguration.MetaData.OEM != null)
            {
                this.pgmSettingenableOEMLockAll = !luminaireConfiguration.MetaData.OEM.LockPartial;
            }

            this.pgmSettingfirstPrograming = true;
            this.pgmSettingverifyProgramming = false;
            this.pgmSettingverifyECGMatching = false;
            this.broadcast = true;
            this.ResetParams();
            // Unlike the write methods, this does not set currentProgrammingECGDevice to the new
            // device.
            IECGDevice ecgDevice = this.ControlGearContainer.FirstOrDefault();

            this.UnSubscribeECGDeviceEvents();

            if (ecgDevice != null)
            {
                // This handler is the only route by which the reset result reaches callers.
                ecgDevice.ResetMDDataStatus -= this.MonitoringDataMPCPage_ProcessCompleted;
                ecgDevice.ResetMDDataStatus += this.MonitoringDataMPCPage_ProcessCompleted;
                ecgDevice.ProgrammingInitiated -= this.ECGDevice_ProgrammingInitiated;
                ecgDevice.ProgrammingInitiated += this.ECGDevice_ProgrammingInitiated;
                ecgDevice.ProgressChanged -= this.ECGDevice_ProgressChanged;
                ecgDevice.ProgressChanged += this.ECGDevice_ProgressChanged;
                ecgDevice.StateChanged -= this.ECGDevice_StateChanged;
                ecgDevice.StateChanged += this.ECGDevice_StateChanged;
                ecgDevice.ECGScanCompleted -= this.ECGDevice_ECGScanCompleted;
                ecgDevice.ECGScanCompleted += this.ECGDevice_ECGScanCompleted;
                // Uses the configuration's first description.
                ecgDevice.ResetMonitoringDataErrorCounters(luminaireConfiguration.ECGDescriptions[0]);
            }
            else
            {
                this.RaiseLuminaireProgrammingFailed();
            }
        }

        /// <summary>
        /// This method Reads parameter from the connected ECG
        /// </summary>
        /// <param name="ecgDescription">ECG Description to be read</param>
        /// <param name="parameterType">Parameter Type for Read Parameter operation</param>
        /// <param name="broadcast">Boradcast is defined when memory bank is not known</param>
        public void ReadProperty(ECGDescription ecgDescription, ApplicationConstants.ParameterType parameterType, bool broadcast = true)
        {
            LogBook.Add(LogCategory.Scan, LogType.Info, "ReadConfiguration");
            // The ReadConfiguration state makes the listed end states power the interface off. The
            // read-parameter handlers also power off when they forward results.
            this.luminaireState = LumianireActionType.ReadConfiguration;
            this.isStopped = false;
            this.ResetParams();
            ecgDescription.SetIntefaceType(this.programmer.InterfaceType);
            IECGDevice ecgDevice = this.ControlGearContainer.FirstOrDefault();
            this.currentProgrammingECGDevice = ecgDevice;
            if (ecgDevice != null)
            {
                // Only state and read-parameter events are subscribed. Progress of this read is
                // not forwarded.
                ecgDevice.StateChanged -= this.ECGDevice_StateChanged;
                ecgDevice.StateChanged += this.ECGDevice_StateChanged;
                ecgDevice.ReadParameterProcessCompleted -= this.EcgDevice_ReadParameterProcessCompleted;
                ecgDevice.ReadParameterProcessCompleted += this.EcgDevice_ReadParameterProcessCompleted;
                ecgDevice.ReadParameterValueReceived -= this.EcgDevice_ReadParameterValueReceived;
                ecgDevice.ReadParameterValueReceived += this.EcgDevice_ReadParameterValueReceived;
                ecgDevice.ReadProperty(ecgDescription, parameterType, broadcast);
            }
        }

        /// <summary>
        /// This method cancels the current process of device identification or programming
        /// </summary>
        public void StopProgramming(InitiatedBy initiatedBy)
        {
            LogBook.Add(LogCategory.Scan, LogType.Info, "StopProgramming");
            this.luminaireState = LumianireActionType.Ready;
            // Checked by ScanDevice, the identification loops and RaiseAddresingCompleted, so
            // pending steps end without raising further results.
            this.isStopped = true;
            // The event is reset only while its handle is open, because after Dispose the handle
            // is closed. A thread waiting in ScanDevice stays blocked until its timeout and then
            // returns false because isStopped is set.
            if (this.scanInformationReceivedEvent != null && !this.scanInformationReceivedEvent.SafeWaitHandle.IsClosed)
            {
                this.scanInformationReceivedEvent.Reset();
            }

            // DALI addressing is aborted only while the helper is in a state other than Nothing.
            if (this.addresingBallast != null && this.addresingBallast.State != TypeAddressingState.Nothing)
            {
                this.addresingBallast.Abort(false);
            }

            this.ResetParams();

            // Forwards the stop to the device currently being worked on, passing along who started
            // it.
            if (this.currentProgrammingECGDevice != null)
            {
                this.currentProgrammingECGDevice.StopProgramming(initiatedBy);
            }

            // Clearing the container means the next operation has to scan or identify again.
            if (this.controlGearContainer != null)
            {
                this.controlGearContainer.Clear();
            }
        }

        /// <summary>
        /// This method Stop the Scanning for Luminaire. Used specifically for NFC
        /// </summary>
        /// <param name="initiatedBy">Initiated by close or reset option</param>
        public void StopScanning(InitiatedBy initiatedBy)
        {
            LogBook.Add(LogCategory.Scan, LogType.Info, "StopProgramming");
            this.luminaireState = LumianireActionType.Ready;
            this.isStopped = true;
            if (this.scanInformationReceivedEvent != null && !this.scanInformationReceivedEvent.SafeWaitHandle.IsClosed)
            {
                this.scanInformationReceivedEvent.Reset();
            }

            // Tells the NFC unit to stop tag detection.
            if (this.programmer != null)
            {
                (this.programmer as INFCUnit).StopScanning();
            }

            // The container is emptied as in StopProgramming, so a new scan must add devices
            // again.
            if (this.controlGearContainer != null)
            {
                this.controlGearContainer.Clear();
            }
        }

        /// <summary>
        /// disposes the object
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
        }

        /// <summary>
        /// Resets the parameter
        /// </summary>
        public void ResetParams()
        {
            // Clears all three queues, which resets the programmed and to-be-programmed counts to
            // zero.
            if (this.ecgsProgrammedQueue != null)
            {
                this.ecgsProgrammedQueue.Clear();
            }

            if (this.ecgtobeprogrammedQueue != null)
            {
                this.ecgtobeprogrammedQueue.Clear();
            }

            if (this.ecgconsideredforprogrammedQueue != null)
            {
                this.ecgconsideredforprogrammedQueue.Clear();
            }
        }

        /// <summary>
        /// Returns true at the first device that reports it is on, together with that device's
        /// status. When no device is on, operationStatus holds the last device's status, or None
        /// for an empty container.
        /// </summary>
        public bool CheckIfLuminaireIsON(out FEIGStatusInfo.FEIGStatus operationStatus)
        {
            operationStatus = FEIGStatusInfo.FEIGStatus.None;

            if (this.ControlGearContainer != null)
            {
                for (int i = 0; i < this.ControlGearContainer.Count; i++)
                {
                    IECGDevice device = this.ControlGearContainer[i];
                    if (device != null)
                    {
                        // Attached before the check so any scan result the device raises reaches
                        // ECGDevice_ECGScanCompleted.
                        device.ECGScanCompleted -= this.ECGDevice_ECGScanCompleted;
                        device.ECGScanCompleted += this.ECGDevice_ECGScanCompleted;
                        if (device.CheckIfECGIsON(out operationStatus))
                        {
                            return true;
                        }
                    }
                }
            }

            return false;
        }

        public bool CheckIfLuminaireSupportsNFCOnlineProgramming()
        {
            // True only when the container is not empty and every device has a description whose
            // metadata allows NFC online programming. A single device without a description makes
            // the result false.
            bool isNFCOnlineProgrammingSupported = true;
            if (this.ControlGearContainer != null && this.ControlGearContainer.Count > 0)
            {
                for (int i = 0; i < this.ControlGearContainer.Count; i++)
                {
                    IECGDevice device = this.ControlGearContainer[i];
                    if (device == null || device.ECGDescription == null || !device.ECGDescription.MetaData.IsNFCOnlineProgrammingSupported)
                    {
                        isNFCOnlineProgrammingSupported = false;
                        break;
                    }
                }
            }
            else
            {
                isNFCOnlineProgrammingSupported = false;
            }

            return isNFCOnlineProgrammingSupported;
        }

        /// <summary>
        /// disposes the object
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            // Only managed objects are held, so nothing is released when disposing is false.
            if (disposing)
            {
                // Free any other managed objects here.
                if (this.controlGearContainer != null)
                {
                    this.controlGearContainer.Clear();
                    this.controlGearContainer = null;
                }

                if (this.scanInformationReceivedEvent != null)
                {
                    // After this call the handle is closed, and StopProgramming and StopScanning
                    // skip resetting it.
                    this.scanInformationReceivedEvent.Dispose();
                }
            }
        }

        /// <summary>
        /// Executes Power off command if programming interface is currently Programming Interface is Power ON
        /// </summary>
        /// <param name="activeProgrammer"></param>
        private void SendPowerOffCommand(IProgrammer activeProgrammer)
        {
            // Does nothing when the interface is already off. After sending the command, the
            // calling thread waits two seconds.
            if ((activeProgrammer != null) && activeProgrammer.IsPowerOn)
            {
                activeProgrammer.SendPowerOffCommand();
                Thread.Sleep(2000);
            }
        }

        /// <summary>
        /// Executes Power ON command if programming interface is currently Programming Interface is Power Off
        /// </summary>
        /// <param name="activeProgrammer"></param>
        private void SendPowerOnCommand(IProgrammer activeProgrammer)
        {
            // No wait happens here. Callers attach a PowerStatusChanged handler beforehand and
            // continue when the status arrives.
            if ((activeProgrammer != null) && !activeProgrammer.IsPowerOn)
            {
                activeProgrammer.SendPowerOnCommand();
            }
        }

        /// <summary>
        /// Queries the power status of the programming interface
        /// </summary>
        /// <param name="activeProgrammer"></param>
        private void QueryPowerStatusCommand(IProgrammer activeProgrammer)
        {
            // The answer arrives asynchronously through PowerStatusChanged, so callers subscribe
            // their handler before calling this.
            activeProgrammer.SendPowerStatusQuery();
        }

        /// <summary>
        /// NFC Results Handler
        /// </summary>
        /// <param name="result">result code</param>
        private void NFCResultHandler(NFCInventoryResult result, List<NFCTagInfo> nfcTags)
        {
            // Callback passed to DetectNFCTags. It turns each inventory result into an event or a
            // follow-up scan.
            switch (result)
            {
                case NFCInventoryResult.TagFound:
                    {
                        // In a power status scan, a found tag is enough, so success is reported
                        // with empty details.
                        if (this.luminaireState == LumianireActionType.ScanPowerStatus)
                        {
                            this.RaiseECGScanCompleted(true, new ECGDetails());
                        }
                        else
                        {
                            // In a device info scan, the first device is scanned by broadcast,
                            // which blocks this callback for up to 20 seconds.
                            if (this.luminaireState == LumianireActionType.ScanDeviceInfo && this.controlGearContainer != null && this.controlGearContainer.Count() > 0)
                            {
                                this.ScanDevice(this.controlGearContainer.FirstOrDefault(), true, false);
                            }
                        }

                        break;
                    }

                // No tag found and a disconnected reader are both reported as a scan with no
                // connected device.
                case NFCInventoryResult.NoTagFound:
                    this.RaiseECGScanCompleted(false, new ECGDetails());
                    break;
                case NFCInventoryResult.MultipleTagFound:
                    {
                        // MultipleECGDetected is raised the same way in both states, with a null
                        // argument.
                        if (this.luminaireState == LumianireActionType.ScanPowerStatus)
                        {
                            if (this.MultipleECGDetected != null)
                            {
                                this.MultipleECGDetected(this, null);
                            }
                        }
                        else
                        {
                            if (this.MultipleECGDetected != null)
                            {
                                this.MultipleECGDetected(this, null);
                            }
                        }

                        break;
                    }

                case NFCInventoryResult.ResponseTimeOut:
                    this.RaiseDeviceResponseTimeout();
                    break;

                case NFCInventoryResult.ReaderDisconneted:
                    this.RaiseECGScanCompleted(false, new ECGDetails());
                    break;
            }
        }

        /// <summary>
        /// Forwards the ECG detection updates of the NFC unit
        /// </summary>
        /// <param name="sender">Event Sender object</param>
        /// <param name="e">detection update argument</param>
        private void Luminaire_ECGDetectionUpdates(object sender, Common.Helpers.BoolEventArgs e)
        {
            // Re-raised with this object as the sender.
            if (this.ECGDetectionUpdates != null)
            {
                this.ECGDetectionUpdates(this, e);
            }
        }

        /// <summary>
        /// Result handler method
        /// </summary>
        /// <param name="port">port index</param>
        /// <param name="result">returned for addressing step</param>
        /// <param name="finish">True is returned if result is finish type</param>
        /// <param name="shortAddress">short address got in result, should be zero if addressing is completed</param>
        /// <param name="randomAddress">random address got in result</param>
        private void DeleteShortAddressResult(byte port, TypeAddressingResult result, bool finish, byte shortAddress, uint randomAddress)
        {
            // Any result other than Finish counts as a failure.
            if (result == TypeAddressingResult.Finish)
            {
                if (this.addresingBallast != null)
                {
                    // Zeroing the count makes a later DeleteAllShortAddress skip its first DALI
                    // branch.
                    this.addresingBallast.ResultDeviceCount = 0;
                }

                // Saving follows deletion. Its own result handler reports completion, giving the
                // chain DeleteAllShortAddress, DeleteShortAddressResult,
                // SaveAllConfigurationParameters, SaveAllConfigurationParametersResult.
                this.SaveAllConfigurationParameters();
            }
            else
            {
                this.RaiseLuminaireProgrammingFailed();
            }

            LogBook.Add(LogCategory.Scan, LogType.Info, "Delete Short Address Completed.");
        }

        /// <summary>
        /// Result handler method
        /// </summary>
        /// <param name="port">port index</param>
        /// <param name="result">returned for addressing step</param>
        /// <param name="finish">True is returned if result is finish type</param>
        /// <param name="shortAddress">short address got in result, should be zero if addressing is completed</param>
        /// <param name="randomAddress">random address got in result</param>
        private void SaveAllConfigurationParametersResult(byte port, TypeAddressingResult result, bool finish, byte shortAddress, uint randomAddress)
        {
            // Any result other than Finish is reported as a programming failure.
            if (result == TypeAddressingResult.Finish)
            {
                if (this.addresingBallast != null)
                {
                    this.addresingBallast.ResultDeviceCount = 0;
                }

                // Adds a two-second pause before completion is reported during automatic
                // programming.
                if (this.IsAutoProgramming)
                {
                    Thread.Sleep(2000);
                }

                this.RaiseLuminaireProgrammingComplete();
            }
            else
            {
                this.RaiseLuminaireProgrammingFailed();
            }

            LogBook.Add(LogCategory.Scan, LogType.Info, "Save Configuration parameters Completed.");
        }

        /// <summary>
        /// Generates the ECG Description to be programmed maintaining their Queue
        /// </summary>
        /// <param name="luminaireConfiguration">Luminaire configuration</param>
        private void GenerateECGTobeProgrammedQueue(ILuminaire luminaireConfiguration)
        {
            // Pairs are first collected for each non-dummy description, then devices that match no
            // description are paired with the dummy description, and finally everything is
            // enqueued in a fixed order.
            List<KeyValuePair<IECGDevice, ECGDescription>> listOfECGDescrptionandDevices = new List<KeyValuePair<IECGDevice, ECGDescription>>();
            List<IECGDevice> connectedECGDeviceList = new List<IECGDevice>();

            // Pick up the complete list of device based on the listofECGDescrption
            foreach (ECGDescription ecgDescription in luminaireConfiguration.ECGDescriptions.Where(x => x.MetaData.IsDummyDevice == false))
            {
                if (this.programmingOptionType == ApplicationConstants.ProgrammingOption.None)
                {
                    // This first step is based on checking whether all the connected devices match the loaded configuration file
                    connectedECGDeviceList = this.controlGearContainer.Where(x => x.IsECGMatching(x.ECGInfo, ecgDescription)).ToList();
                }
                else
                {
                    // This is the second step if the connected devices in the first step do not match, then check for the devices connected on the address which is scanned 
                    // and check this devices are matching the ECG. 
                    if (this.programmer != null && ((this.programmer.InterfaceType == ApplicationConstants.ProgInterfaceType.DALI) || (this.programmer.InterfaceType == ApplicationConstants.ProgInterfaceType.DALI_D4i)))
                    {
                        // Only matching devices whose allocated short address equals the requested
                        // one are kept.
                        connectedECGDeviceList = this.controlGearContainer.Where(x => x.IsECGMatching(x.ECGInfo, ecgDescription)).ToList().Where(x => x.ShortAddressAllocated == this.shortAddressOfToBeProgrammedECG).ToList();
                    }
                    else
                    {
                        // For all other protocols (DYNALITE, C-BUS) device matching with loaded configuration will be checked.
                        connectedECGDeviceList = this.controlGearContainer.Where(x => x.IsECGMatching(x.ECGInfo, ecgDescription)).ToList();
                    }
                }

                // ECG Device is not connected which macthes the loaded configuration.
                // Perfrom additional checks
                if (!this.controlGearContainer.Any(x => x.IsECGMatching(x.ECGInfo, ecgDescription)))
                {
                    // Perform these checks only for NFC and C2
                    if (this.controlGearContainer.All(x => x is ECGDeviceNFC || x is ECGDevice))
                    {
                        List<ECGDetails> matchingfamilyDetails = null;
                        // Family compatibility is decided by IsCompatibleMatchFoundToProgramECG.
                        // Its out list of matching details is not used here.
                        IEnumerable<IECGDevice> connectedDevicesForECGFamily = this.controlGearContainer.Where(x => DataModelHelper.Instance.IsCompatibleMatchFoundToProgramECG(ecgDescription, x.ECGInfo, this.pgmSettingdisableFamilyProgramming, out matchingfamilyDetails));
                        if (connectedDevicesForECGFamily.Any())
                        {
                            // The list is empty at this point because no device matched this
                            // description, so the family-compatible devices are the only ones
                            // paired with it.
                            connectedECGDeviceList.AddRange(connectedDevicesForECGFamily);
                        }
                    }
                }

                foreach (IECGDevice connectedEcgDevice in connectedECGDeviceList)
                {
                    ECGDescription ecgDescriptionCopy = (ECGDescription)ecgDescription.SerializePlainFile(ecgDescription);     // Deep copy to avoid static instance
                    listOfECGDescrptionandDevices.Add(new KeyValuePair<IECGDevice, ECGDescription>(connectedEcgDevice, ecgDescriptionCopy));
                }
            }

            // Only the first dummy description is used. Every device that matches no description
            // is paired with that same instance, which is not copied.
            if (luminaireConfiguration.ECGDescriptions.Any(x => x.MetaData.IsDummyDevice == true))
            {
                ECGDescription dummyECGDescription = luminaireConfiguration.ECGDescriptions.Where(x => x.MetaData.IsDummyDevice == true).FirstOrDefault();

                if (dummyECGDescription != null)
                {
                    IEnumerable<IECGDevice> connectedDevicesForECGDeviceType = this.controlGearContainer.Where(x => !luminaireConfiguration.ECGDescriptions.Any(y => x.IsECGMatching(x.ECGInfo, y)));

                    if (connectedDevicesForECGDeviceType != null)
                    {
                        foreach (IECGDevice connectedEcgDevice in connectedDevicesForECGDeviceType)
                        {
                            listOfECGDescrptionandDevices.Add(new KeyValuePair<IECGDevice, ECGDescription>(connectedEcgDevice, dummyECGDescription));
                        }
                    }
                }
            }

            // Identify the device for HD where single programming is set to false.
            if (luminaireConfiguration.ECGDescriptions.Count() > 1 && listOfECGDescrptionandDevices.Count() > 1)
            {
                // The queue order becomes the first pair, then the last pair, then the rest in
                // reverse. Example: pairs A, B, C, D give the queue A, D, C, B.
                KeyValuePair<IECGDevice, ECGDescription> conainerDevice1 = listOfECGDescrptionandDevices.First();
                this.ecgtobeprogrammedQueue.Enqueue(conainerDevice1);
                listOfECGDescrptionandDevices.RemoveAt(0);
                listOfECGDescrptionandDevices.Reverse();
                KeyValuePair<IECGDevice, ECGDescription> conainerDevice2 = listOfECGDescrptionandDevices.First();
                this.ecgtobeprogrammedQueue.Enqueue(conainerDevice2);
                listOfECGDescrptionandDevices.RemoveAt(0);
            }

            foreach (KeyValuePair<IECGDevice, ECGDescription> containerObj in listOfECGDescrptionandDevices)
            {
                this.ecgtobeprogrammedQueue.Enqueue(containerObj);
            }
        }

        /// <summary>
        /// This method starts programming by dequing the listOfECGs
        /// </summary>
        private void StartProgrammingSequence()
        {
            // Called once to start, and again from ECGDevice_StateChanged after each
            // ProgrammingComplete or VerifySuccessfull, so the queue is worked through one device
            // at a time.
            if (this.ecgtobeprogrammedQueue.Count > 0)
            {
                KeyValuePair<IECGDevice, ECGDescription> containerObj = this.ecgtobeprogrammedQueue.Dequeue();
                // Moved to the considered queue before work starts, so the count methods see it as
                // in progress.
                this.ecgconsideredforprogrammedQueue.Enqueue(containerObj);
                // The flag stays false until the device reports completion.
                this.ecgsProgrammedQueue[containerObj.Key.ShortAddressAllocated] = false;
                IECGDevice ecgDevice = containerObj.Key;
                ECGDescription ecgDescription = containerObj.Value;
                // A description that does not program is marked done and skipped, and the next
                // pair follows at once.
                if (!ecgDescription.IsProgramming)
                {
                    this.ecgsProgrammedQueue[containerObj.Key.ShortAddressAllocated] = true;

                    // To avoid stack overflow
                    this.StartProgrammingSequence();
                    return;
                }

                // Detaches handlers from the previous device before attaching them to the next, so
                // a late event from the previous device cannot advance this queue.
                this.UnSubscribeECGDeviceEvents();

                if (ecgDevice != null)
                {
                    this.currentProgrammingECGDevice = ecgDevice;
                    ecgDevice.ProgrammingInitiated -= this.ECGDevice_ProgrammingInitiated;
                    ecgDevice.ProgrammingInitiated += this.ECGDevice_ProgrammingInitiated;
                    ecgDevice.ProgressChanged -= this.ECGDevice_ProgressChanged;
                    ecgDevice.ProgressChanged += this.ECGDevice_ProgressChanged;
                    ecgDevice.StateChanged -= this.ECGDevice_StateChanged;
                    ecgDevice.StateChanged += this.ECGDevice_StateChanged;
                    ecgDevice.MultipleECGsDetected -= this.EcgDevice_MultipleECGsDetected;
                    ecgDevice.MultipleECGsDetected += this.EcgDevice_MultipleECGsDetected;
                    ecgDevice.ECGScanCompleted -= this.ECGDevice_ECGScanCompleted;
                    ecgDevice.ECGScanCompleted += this.ECGDevice_ECGScanCompleted;
                    // Passes all stored settings. The device reports back through StateChanged,
                    // which calls this method again.
                    ecgDevice.ProgramConfiguration(this.pgmSettingfirstPrograming, this.pgmSettingverifyProgramming, this.pgmSettingunlockCode, this.pgmSettinguseFileCode, ecgDescription, this.pgmSettingverifyECGMatching, this.pgmSettingenableOEMLockAll, this.pgmsettingprogrammingMode, this.pgmSettingdisableFamilyProgramming, this.broadcast);
                }
                else
                {
                    this.RaiseLuminaireProgrammingFailed();
                }
            }
            else
            {
                // The queue is empty, so the finishing steps are chosen here.
                UnSubscribeECGDeviceEvents();
                // The DALI path clears addresses when multiplicity is variable or single
                // programming is off. For the plain overload it also does so when one description
                // with DALIClearAddress and DALI properties meets exactly one device.
                if (this.programmer is IDaliUnit && (this.luminaireConfiguration.MetaData.Multiplicity == ApplicationConstants.MultiplicityType.Variable || !this.pgmSettingenableSingleProgramming || (this.programmingOptionType == ApplicationConstants.ProgrammingOption.None && this.luminaireConfiguration.ECGDescriptions.Count() == 1 && this.TotalsECGs == 1 && this.luminaireConfiguration.ECGDescriptions.Any(x => x.MetaData.DALIClearAddress && x.DaliProperties != null))))
                {
                    //if device is dali ballast device and is a fixed multiplicty and enable single programming then only clear short address
                    if (this.luminaireConfiguration.IsSpecialMode)
                    {
                        // Special mode runs its own queue and clears addresses or saves parameters
                        // when that queue is done.
                        this.ActivateSpecialMode();
                    }
                    else
                    {
                        this.DeleteAllShortAddress(this.DeleteShortAddressResult);
                    }
                }
                else if (this.luminaireConfiguration.IsSpecialMode)
                {
                    this.ActivateSpecialMode();
                }
                else
                {
                    // Non-DALI or single-device cases without special mode save parameters, which
                    // for non-DALI reports completion at once.
                    this.SaveAllConfigurationParameters();
                }
            }
        }

        /// <summary>
        /// This method unsubscribes from events raised
        /// </summary>
        private void UnSubscribeECGDeviceEvents()
        {
            // Removes every handler this class attaches during scanning and programming, including
            // the special-mode state handler. The read-parameter and monitoring data handlers are
            // not removed here.
            if (this.currentProgrammingECGDevice != null)
            {
                this.currentProgrammingECGDevice.MultipleECGsDetected -= this.EcgDevice_MultipleECGsDetected;
                this.currentProgrammingECGDevice.ProgrammingInitiated -= this.ECGDevice_ProgrammingInitiated;
                this.currentProgrammingECGDevice.ProgressChanged -= this.ECGDevice_ProgressChanged;
                this.currentProgrammingECGDevice.StateChanged -= this.ECGDevice_StateChanged;
                this.currentProgrammingECGDevice.StateChanged -= this.ECGDevice_ActivateSpecialModeStateChanged;
                this.currentProgrammingECGDevice.ECGScanCompleted -= this.ECGDevice_ECGScanCompleted;
            }
        }

        /// <summary>
        /// The pending queue is empty after programming, so it is rebuilt from the configuration
        /// and walked again to switch each device into special mode.
        /// </summary>
        private void ActivateSpecialMode()
        {
            this.GenerateECGTobeProgrammedQueue(this.luminaireConfiguration);
            this.StartActivateSpecialModeSequence();
        }

        private void StartActivateSpecialModeSequence()
        {
            LogBook.Add(LogCategory.Scan, LogType.Info, "StartActivateSpecialModeSequence");
            // Follows the same one-at-a-time pattern as StartProgrammingSequence, but is advanced
            // by ECGDevice_ActivateSpecialModeStateChanged.
            if (this.ecgtobeprogrammedQueue.Count > 0)
            {
                KeyValuePair<IECGDevice, ECGDescription> containerObj = this.ecgtobeprogrammedQueue.Dequeue();
                this.ecgconsideredforprogrammedQueue.Enqueue(containerObj);
                IECGDevice ecgDevice = containerObj.Key;
                ECGDescription ecgDescription = containerObj.Value;
                if (ecgDescription != null && !ecgDescription.IsProgramming)
                {
                    // A description that does not program is marked done and skipped without
                    // activating special mode on its device.
                    this.ecgsProgrammedQueue[containerObj.Key.ShortAddressAllocated] = true;

                    //To avoid stack overflow
                    this.StartActivateSpecialModeSequence();
                    return;
                }

                this.UnSubscribeECGDeviceEvents();

                if (ecgDevice != null)
                {
                    this.currentProgrammingECGDevice = ecgDevice;
                    // Only the special-mode state handler is attached, so the normal state handler
                    // and the programming queue are not advanced.
                    ecgDevice.StateChanged -= this.ECGDevice_ActivateSpecialModeStateChanged;
                    ecgDevice.StateChanged += this.ECGDevice_ActivateSpecialModeStateChanged;

                    if (ecgDescription != null)
                    {
                        // When a description has a subdevice with this PgmName (compared
                        // case-insensitively), the thread takes its UI culture as its culture and
                        // pauses 100 ms before activation.
                        if (ecgDescription.SubDevices.Any(x => string.Compare(x.PgmName, "QTiConfig-0", StringComparison.OrdinalIgnoreCase) == 0))
                        {
                            Thread.CurrentThread.CurrentCulture = Thread.CurrentThread.CurrentUICulture;
                            Thread.Sleep(100);
                        }
                    }

                    // When activation returns false, the next pair is processed at once instead of
                    // waiting for a state event.
                    if (!ecgDevice.ActivateSpecialMode())
                    {
                        this.StartActivateSpecialModeSequence();
                    }
                }
                else
                {
                    this.RaiseLuminaireProgrammingFailed();
                }
            }
            else
            {
                // After all devices, short addresses are cleared unless IsTDCFEnabled is set. In
                // that case parameters are saved directly.
                if (!this.luminaireConfiguration.IsTDCFEnabled)
                {
                    this.DeleteAllShortAddress(this.DeleteShortAddressResult);
                }
                else
                {
                    this.SaveAllConfigurationParameters();
                }


                UnSubscribeECGDeviceEvents();
            }
        }

        /// <summary>
        /// This event method is invoked when ECG changes its state
        /// </summary>
        /// <param name="ecgState">Updated ECG state</param>
        private void ECGDevice_ActivateSpecialModeStateChanged(ECGStates ecgState)
        {
            // Completion moves on to the next device. States other than completion and termination
            // are forwarded with the current device as sender.
            if (ecgState == ECGStates.ProgrammingComplete || ecgState == ECGStates.VerifySuccessfull)
            {
                this.StartActivateSpecialModeSequence();
            }
            else if (ecgState == ECGStates.ProgrammingTerminated)
            {
                // A terminated special-mode activation is reported as a failure.
                this.RaiseLuminaireProgrammingFailed();
            }
            else
            {
                if (this.ECGStateChanged != null)
                {
                    this.ECGStateChanged(this.currentProgrammingECGDevice, new ECGStatesArgs(ecgState));
                }
            }
        }

        /// <summary>
        /// This method starts addressing in the driver
        /// </summary>
        /// <param name="synchroniseContainer">True is required to clear the control gear container list</param>
        /// <param name="protocol">Protocol used for addressing</param>
        /// <param name="noRandomise">True if driver should not randomise the address</param>
        /// <param name="noAddressChange">True means controlgear should not change the address</param>
        private void StartAddressing(bool synchroniseContainer, TypeAddressingProtocol protocol, bool noRandomise, bool noAddressChange)
        {
            // A stop that came in before addressing started makes this return without touching the
            // bus.
            if (this.isStopped)
            {
                return;
            }

            if (this.programmer is IDaliUnit)
            {
                // On DALI, all short addresses are deleted first, and addressing starts from the
                // deletion callback whatever its result. AddressingResult handles the outcome.
                this.addresingBallast.DeleteAllShortAddress((a, b, c, d, e) =>
                {
                    this.addresingBallast.Start(this.AddressingResult, synchroniseContainer, protocol, noRandomise, noAddressChange);
                });
            }
            else
            {
                // Other interfaces have no bus addressing. The first device is scanned by
                // broadcast instead and reports through ECGScanCompleted.
                this.currentProgrammingECGDevice = this.controlGearContainer.FirstOrDefault();
                if (this.currentProgrammingECGDevice != null)
                {
                    this.currentProgrammingECGDevice.StateChanged -= this.ECGDevice_StateChanged;
                    this.currentProgrammingECGDevice.StateChanged += this.ECGDevice_StateChanged;
                    this.currentProgrammingECGDevice.MultipleECGsDetected -= this.EcgDevice_MultipleECGsDetected;
                    this.currentProgrammingECGDevice.MultipleECGsDetected += this.EcgDevice_MultipleECGsDetected;
                    this.currentProgrammingECGDevice.ECGScanCompleted -= this.ECGDevice_ECGScanCompleted;
                    this.currentProgrammingECGDevice.ECGScanCompleted += this.ECGDevice_ECGScanCompleted;
                    // No description is passed, so the scan only identifies the device.
                    this.currentProgrammingECGDevice.ScanDeviceInfo(null, true, false);
                }
            }
        }

        /// <summary>
        /// This method resets all drivers from control gear object
        /// </summary>
        private void Reset(IProgrammer programmer)
        {
            // Replaces the container with an empty one. For DALI it creates a new addressing
            // helper; for an OTProgrammer it adds the single device at once.
            try
            {
                if (this.controlGearContainer != null)
                {
                    this.controlGearContainer.Clear();
                    this.controlGearContainer = null;
                }

                this.controlGearContainer = new ControlGearContainer();
                if (programmer is IDaliUnit)
                {
                    this.addresingBallast = new Addressing_Ballast(programmer as IDaliUnit);
                }
                else if (programmer is OTProgrammer)
                {
                    this.controlGearContainer.Add(new ECGDeviceOT(programmer as OTProgrammer));
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// This method determines whether the luminaire is connected matches the luminaire configuration.
        /// </summary>
        /// <param name="luminaireConfiguration">Luminaire configuration object</param>
        private void ValidateLuminaireConfigurationAndLuminaireConnection(ILuminaire luminaireConfiguration)
        {
            try
            {
                // DALI validation distinguishes fixed from variable multiplicity. Other interfaces
                // only check that the first description has a matching device.
                if (this.programmer is IDaliUnit)
                {
                    // With fixed multiplicity, every device is checked against the first
                    // description.
                    if (luminaireConfiguration.MetaData.Multiplicity == ApplicationConstants.MultiplicityType.Fixed)
                    {
                        // With single programming, more than one device cannot match.
                        if (this.controlGearContainer != null && this.controlGearContainer.Count() > 1 && this.pgmSettingenableSingleProgramming)
                        {
                            this.RaiseLuminaireConfigurationLuminaireConnectionNotMatching();
                        }
                        else
                        {
                            ECGDescription ecgDescription = luminaireConfiguration.ECGDescriptions.FirstOrDefault();

                            // All must match. An empty container passes because All is true when
                            // there are no elements.
                            if (this.controlGearContainer.All(x => x.IsECGMatching(x.ECGInfo, ecgDescription)))
                            {
                                this.RaiseLuminaireConfigurationLuminaireConnectionIsMatching();
                            }
                            else
                            {
                                // A single device that does not match may still be
                                // family-compatible. In that case MapLuminaireConfiguration offers
                                // the compatible details instead of reporting a mismatch.
                                if (this.controlGearContainer != null && this.controlGearContainer.Count == 1)
                                {
                                    List<ECGDetails> matchingfamilyECGDetails = null;
                                    if (this.controlGearContainer.All(x => DataModelHelper.Instance.IsCompatibleMatchFoundToProgramECG(ecgDescription, x.ECGInfo, Common.ApplicationVariables.ProgramSettings.DisableFamilyProgrammingOptionIsSelected, out matchingfamilyECGDetails)))
                                    {
                                        this.RaiseMapLuminaireConfiguration(matchingfamilyECGDetails);
                                        return;
                                    }
                                }

                                this.RaiseLuminaireConfigurationLuminaireConnectionNotMatching();
                            }
                        }
                    }
                    else
                    {
                        // With variable multiplicity, every description needs at least one match,
                        // and the match counts must be the same whole multiple of each
                        // description's MultiplicityCount.
                        bool isECGAvailableInLuminaireConfiguration = false;
                        Dictionary<ECGDescription, int> ecgsPerDescription = new Dictionary<ECGDescription, int>();

                        foreach (ECGDescription ecgDescription in luminaireConfiguration.ECGDescriptions)
                        {
                            if (ecgDescription.MetaData.IsDummyDevice)
                            {
                                // A dummy description counts the devices that match no description
                                // in the configuration, and needs at least one of them.
                                IEnumerable<IECGDevice> device = this.controlGearContainer.Where(x => !luminaireConfiguration.ECGDescriptions.Any(y => x.IsECGMatching(x.ECGInfo, y)));
                                if ((device.Count() > 0))
                                {
                                    ecgsPerDescription[ecgDescription] = device.Count();
                                    continue;
                                }

                                this.RaiseLuminaireConfigurationLuminaireConnectionNotMatching();
                                return;
                            }

                            IEnumerable<IECGDevice> ecgsThatMatch = this.controlGearContainer.Where(x => x.IsECGMatching(x.ECGInfo, ecgDescription));
                            if ((ecgsThatMatch.Count() > 0))
                            {
                                ecgsPerDescription[ecgDescription] = ecgsThatMatch.Count();
                            }
                            else
                            {
                                this.RaiseLuminaireConfigurationLuminaireConnectionNotMatching();
                                return;
                            }
                        }

                        int currentMultiple = -1;
                        foreach (var keyValuePair in ecgsPerDescription)
                        {
                            // Example: counts 4 and 2 with MultiplicityCount 2 and 1 give
                            // multiples 2 and 2, which match. A count of 3 with MultiplicityCount
                            // 2 leaves a remainder of 1, which is a mismatch. A MultiplicityCount
                            // of 0 throws, and the catch reports a failure.
                            int multiple = keyValuePair.Value / keyValuePair.Key.MetaData.MultiplicityCount;
                            if (currentMultiple != -1 && multiple != currentMultiple)
                            {
                                this.RaiseLuminaireConfigurationLuminaireConnectionNotMatching();
                                return;
                            }

                            if (keyValuePair.Value % keyValuePair.Key.MetaData.MultiplicityCount > 0)
                            {
                                this.RaiseLuminaireConfigurationLuminaireConnectionNotMatching();
                                return;
                            }

                            currentMultiple = multiple;
                            isECGAvailableInLuminaireConfiguration = true;
                        }

                        // Stays false when the configuration has no descriptions, and then no
                        // event is raised.
                        if (isECGAvailableInLuminaireConfiguration)
                        {
                            this.RaiseLuminaireConfigurationLuminaireConnectionIsMatching();
                        }
                    }
                }
                else
                {
                    // For non-DALI interfaces every branch returns, so only the first description
                    // is checked.
                    foreach (ECGDescription ecgDescription in luminaireConfiguration.ECGDescriptions)
                    {
                        // An empty container fails at once, except for NFC.
                        if (this.controlGearContainer.Count == 0 && this.programmer != null && (this.programmer.InterfaceType != ApplicationConstants.ProgInterfaceType.NFC))
                        {
                            this.RaiseLuminaireProgrammingFailed();
                            return;
                        }

                        if (!this.controlGearContainer.Where(x => x.IsECGMatching(x.ECGInfo, ecgDescription)).Any())
                        {
                            if (this.programmer is INFCUnit)
                            {
                                List<ECGDetails> matchingfamilyECGDetails = null;
                                if (this.controlGearContainer.All(x => DataModelHelper.Instance.IsCompatibleMatchFoundToProgramECG(ecgDescription, x.ECGInfo, Common.ApplicationVariables.ProgramSettings.DisableFamilyProgrammingOptionIsSelected, out matchingfamilyECGDetails)))
                                {
                                    this.RaiseMapLuminaireConfiguration(matchingfamilyECGDetails);
                                    return;
                                }
                            }

                            this.RaiseLuminaireConfigurationLuminaireConnectionNotMatching();
                            return;
                        }
                        else
                        {
                            this.RaiseLuminaireConfigurationLuminaireConnectionIsMatching();
                            return;
                        }
                    }
                }
            }
            catch (Exception)
            {
                // Any exception during validation is reported as a programming failure.
                this.RaiseLuminaireProgrammingFailed();
            }
        }

        /// <summary>
        /// This method determines whether the luminaire is connected matches the luminaire configuration.
        /// </summary>
        /// <param name="luminaireConfiguration">Luminaire configuration object</param>
        /// <param name="shortAddress">short address of the ECG</param>
        private void ValidateLuminaireConfigurationAndLuminaireConnectionBasedOnShortAddress(ILuminaire luminaireConfiguration, byte shortAddress)
        {
            try
            {
                if (this.programmer is IDaliUnit)
                {
                    if (luminaireConfiguration.MetaData.Multiplicity == ApplicationConstants.MultiplicityType.Fixed)
                    {
                        if (this.controlGearContainer != null && this.controlGearContainer.Count() > 1 && this.pgmSettingenableSingleProgramming)
                        {
                            this.RaiseLuminaireConfigurationLuminaireConnectionNotMatching();
                        }
                        else
                        {
                            ECGDescription ecgDescription = luminaireConfiguration.ECGDescriptions.FirstOrDefault();

                            // Only the device at the given short address has to match, not every
                            // device.
                            if (this.controlGearContainer.Any(x => x.IsECGMatching(x.ECGInfo, ecgDescription) && x.ShortAddressAllocated == shortAddress))
                            {
                                this.RaiseLuminaireConfigurationLuminaireConnectionIsMatching();
                            }
                            else
                            {
                                if (this.controlGearContainer != null)
                                {
                                    List<ECGDetails> matchingfamilyECGDetails = null;
                                    if (this.controlGearContainer.Any(x => x.ShortAddressAllocated == shortAddress))
                                    {
                                        // Family compatibility is judged from the details of the
                                        // device at that short address.
                                        ECGDetails ecgInfoBasedOnShortAddress = this.ControlGearContainer.FirstOrDefault(x => x.ShortAddressAllocated == shortAddress).ECGInfo;
                                        if (this.controlGearContainer.Any(x => DataModelHelper.Instance.IsCompatibleMatchFoundToProgramECG(ecgDescription, ecgInfoBasedOnShortAddress, Common.ApplicationVariables.ProgramSettings.DisableFamilyProgrammingOptionIsSelected, out matchingfamilyECGDetails)))
                                        {
                                            this.RaiseMapLuminaireConfiguration(matchingfamilyECGDetails);
                                            return;
                                        }
                                    }
                                }

                                this.RaiseLuminaireConfigurationLuminaireConnectionNotMatching();
                            }
                        }
                    }
                    else
                    {
                        // Same multiplicity rule as in
                        // ValidateLuminaireConfigurationAndLuminaireConnection. The short address
                        // plays no part in this branch.
                        bool isECGAvailableInLuminaireConfiguration = false;
                        Dictionary<ECGDescription, int> ecgsPerDescription = new Dictionary<ECGDescription, int>();

                        foreach (ECGDescription ecgDescription in luminaireConfiguration.ECGDescriptions)
                        {
                            if (ecgDescription.MetaData.IsDummyDevice)
                            {
                                IEnumerable<IECGDevice> device = this.controlGearContainer.Where(x => !luminaireConfiguration.ECGDescriptions.Any(y => x.IsECGMatching(x.ECGInfo, y)));
                                if ((device.Count() > 0))
                                {
                                    ecgsPerDescription[ecgDescription] = device.Count();
                                    continue;
                                }

                                this.RaiseLuminaireConfigurationLuminaireConnectionNotMatching();
                                return;
                            }

                            IEnumerable<IECGDevice> ecgsThatMatch = this.controlGearContainer.Where(x => x.IsECGMatching(x.ECGInfo, ecgDescription));
                            if ((ecgsThatMatch.Count() > 0))
                            {
                                ecgsPerDescription[ecgDescription] = ecgsThatMatch.Count();
                            }
                            else
                            {
                                this.RaiseLuminaireConfigurationLuminaireConnectionNotMatching();
                                return;
                            }
                        }

                        int currentMultiple = -1;
                        foreach (var keyValuePair in ecgsPerDescription)
                        {
                            int multiple = keyValuePair.Value / keyValuePair.Key.MetaData.MultiplicityCount;
                            if (currentMultiple != -1 && multiple != currentMultiple)
                            {
                                this.RaiseLuminaireConfigurationLuminaireConnectionNotMatching();
                                return;
                            }

                            if (keyValuePair.Value % keyValuePair.Key.MetaData.MultiplicityCount > 0)
                            {
                                this.RaiseLuminaireConfigurationLuminaireConnectionNotMatching();
                                return;
                            }

                            currentMultiple = multiple;
                            isECGAvailableInLuminaireConfiguration = true;
                        }

                        if (isECGAvailableInLuminaireConfiguration)
                        {
                            this.RaiseLuminaireConfigurationLuminaireConnectionIsMatching();
                        }
                    }
                }
                else
                {
                    // As in the other validation method, the loop returns on the first
                    // description.
                    foreach (ECGDescription ecgDescription in luminaireConfiguration.ECGDescriptions)
                    {
                        if (this.controlGearContainer.Count == 0 && this.programmer != null && (this.programmer.InterfaceType != ApplicationConstants.ProgInterfaceType.NFC))
                        {
                            this.RaiseLuminaireProgrammingFailed();
                            return;
                        }

                        if (!this.controlGearContainer.Where(x => x.IsECGMatching(x.ECGInfo, ecgDescription)).Any())
                        {
                            if (this.programmer is INFCUnit)
                            {
                                List<ECGDetails> matchingfamilyECGDetails = null;
                                if (this.controlGearContainer.All(x => DataModelHelper.Instance.IsCompatibleMatchFoundToProgramECG(ecgDescription, x.ECGInfo, Common.ApplicationVariables.ProgramSettings.DisableFamilyProgrammingOptionIsSelected, out matchingfamilyECGDetails)))
                                {
                                    this.RaiseMapLuminaireConfiguration(matchingfamilyECGDetails);
                                    return;
                                }
                            }

                            this.RaiseLuminaireConfigurationLuminaireConnectionNotMatching();
                            return;
                        }
                        else
                        {
                            this.RaiseLuminaireConfigurationLuminaireConnectionIsMatching();
                            return;
                        }
                    }
                }
            }
            catch (Exception)
            {
                this.RaiseLuminaireProgrammingFailed();
            }
        }

        /// <summary>
        /// Updated the connected device ECG Details based on the matched ECG Family details
        /// </summary>
        /// <param name="matchingfamilyECGDetails">ECG Details of matching family</param>
        private void UpdateConnectedECGDetails(ECGDetails matchingfamilyECGDetails)
        {
            if (this.controlGearContainer != null && this.controlGearContainer.Count > 0 && matchingfamilyECGDetails != null)
            {
                this.controlGearContainer[0].ECGInfo.BasicCode = matchingfamilyECGDetails.BasicCode;
                this.controlGearContainer[0].ECGInfo.DeviceType = matchingfamilyECGDetails.DeviceType;
            }
        }

        /// <summary>
        /// This method scans the device info
        /// </summary>
        /// <param name="ecgDevice">ECG Device Object</param>
        /// <param name="broadcast">DALI broadcast or not</param>
        /// <param name="getPowerStatusOnly">ECG Scan done to check Power Status</param>
        private bool ScanDevice(IECGDevice ecgDevice, bool broadcast, bool getPowerStatusOnly)
        {
            // Returns false without scanning once stopped, which ends the callers' loops.
            if (this.isStopped)
            {
                return false;
            }

            // The scanned device becomes the current one, so scan and state events are forwarded
            // with it as sender.
            this.currentProgrammingECGDevice = ecgDevice;
            ecgDevice.StateChanged -= this.ECGDevice_StateChanged;
            ecgDevice.StateChanged += this.ECGDevice_StateChanged;
            ecgDevice.MultipleECGsDetected -= this.EcgDevice_MultipleECGsDetected;
            ecgDevice.MultipleECGsDetected += this.EcgDevice_MultipleECGsDetected;
            ecgDevice.ECGScanCompleted -= this.ECGDevice_ECGScanCompleted;
            ecgDevice.ECGScanCompleted += this.ECGDevice_ECGScanCompleted;

            // The handle is reset before ScanDeviceInfo is started, so a scan that completes
            // synchronously still leaves the handle set for the wait below.
            this.scanInformationReceivedEvent.Reset();
            if (this.luminaireConfiguration != null)
            {
                // Passes the first configured description, or null when no configuration is
                // loaded.
                ecgDevice.ScanDeviceInfo(this.luminaireConfiguration.ECGDescriptions.FirstOrDefault(), broadcast, getPowerStatusOnly);
            }
            else
            {
                ecgDevice.ScanDeviceInfo(null, broadcast, getPowerStatusOnly);
            }


            // Blocks until ECGDevice_ECGScanCompleted or the multiple-device handler sets the
            // event, for at most 20 seconds.
            if (!this.scanInformationReceivedEvent.WaitOne(TimeSpan.FromSeconds(20)))
            {
                LogBook.Add(LogCategory.Error, LogType.Info, "Scan Device Info - Response Timeout");
                if (this.isStopped)
                {
                    return false;
                }

                // Only automatic programming turns a timeout into DeviceResponseTimeout. Otherwise
                // the caller sees just the false result.
                if (this.IsAutoProgramming)
                {
                    this.RaiseDeviceResponseTimeout();
                }

                return false;
            }

            return true;
        }

        /// <summary>
        /// This event method is invoked when ECG Device has responded with Multiple ECG Presents or Duplicate ECGs
        /// </summary>
        /// <param name="sender">ECG sender Object</param>
        /// <param name="e">ECG Event Argument</param>
        private void EcgDevice_MultipleECGsDetected(object sender, EventArgs e)
        {
            // During identification, and during identification by programming option when the
            // application settings disable single programming, multiple devices mean the bus has
            // to be addressed.
            if ((this.luminaireState == LumianireActionType.IdentifyECGsConnected) || ((this.luminaireState == LumianireActionType.IdentifyECGConnectdBasedOnProgrammingOption) && !Common.ApplicationVariables.ProgramSettings.EnableSingleProgramming))
            {
                // Runs on a task so the device's event call returns. The event is set first to
                // release ScanDevice before the container is reset.
                Task.Factory.StartNew(() =>
                {
                    this.scanInformationReceivedEvent.Set();
                    this.Reset(this.programmer);
                    // In scan-only mode, devices may randomise and change their addresses.
                    // Otherwise both are suppressed.
                    this.StartAddressing(true, (TypeAddressingProtocol)ApplicationConstants.AddressingProtocols.ALLPROTOCOL, !this.isDeviceScanOnlyMode, !this.isDeviceScanOnlyMode);
                });
            }
            else
            {
                // Without a configuration, the interface is powered off before callers are told.
                if (this.luminaireConfiguration == null)
                {
                    this.SendPowerOffCommand(this.programmer);
                }

                if (this.MultipleECGDetected != null)
                {
                    this.MultipleECGDetected(sender, e);
                }
            }
        }

        private void RaiseLuminaireConfigurationLuminaireConnectionIsMatching()
        {
            if (this.LuminaireConfigurationMatching != null)
            {
                // Raised with null event args, so listeners get no device details from it.
                this.LuminaireConfigurationMatching(this, null);
            }
        }

        private void RaiseLuminaireConfigurationLuminaireConnectionNotMatching()
        {
            if (this.LuminaireConfigurationNotMatching != null)
            {
                this.LuminaireConfigurationNotMatching(this, null);
            }
        }

        private void RaiseMapLuminaireConfiguration(List<ECGDetails> listofCompatibleFamilyECGDetails)
        {
            if (this.MapLuminaireConfiguration != null)
            {
                this.MapLuminaireConfiguration(this, new MapConfigurationECGDetailsEventrgs(listofCompatibleFamilyECGDetails));
            }
        }

        /// <summary>
        /// This method is invoked when ECG Scan is Completed
        /// </summary>
        /// <param name="isConnected">ECG Device is connected</param>
        /// <param name="queryPowerStatusOnly">Is ECG Device Scan only for Power ON</param>
        /// <param name="ecgDetails">ECG details</param>
        private void ECGDevice_ECGScanCompleted(bool isConnected, bool queryPowerStatusOnly, ECGDetails ecgDetails)
        {
            // A disconnected result empties the container, so counts and later operations see no
            // devices.
            if (!isConnected)
            {
                this.ControlGearContainer.Clear();
            }

            // Set before powering off and raising events, so the waiting ScanDevice returns true.
            this.scanInformationReceivedEvent.Set();

            // Powers off when there is no configuration and either only detection was requested or
            // nothing is connected. It also powers off when identification found exactly one
            // device.
            if (((this.luminaireConfiguration == null) && (this.isJustDetectionRequired || !isConnected)) || (controlGearContainer != null && controlGearContainer.Count == 1 && this.luminaireState == LumianireActionType.IdentifyECGsConnected))
            {
                this.SendPowerOffCommand(this.programmer);
            }

            // In scan-only mode the result goes to callers. During programming, a missing device
            // becomes the ECGNotConnected state, and a connected result is not reported.
            if (this.isDeviceScanOnlyMode)
            {
                this.RaiseECGScanCompleted(isConnected, ecgDetails);
            }
            else
            {
                if (!isConnected)
                {
                    this.ECGDevice_StateChanged(ECGStates.ECGNotConnected);
                }
            }
        }

        /// <summary>
        /// This method Raises an event ECG Scan is Completed
        /// </summary>
        /// <param name="isConnected">ECG Device is connected</param>
        /// <param name="ecgDetails">ECG details</param>
        private void RaiseECGScanCompleted(bool isConnected, ECGDetails ecgDetails)
        {
            // The container is cleared for a disconnected result only when ECGScanCompleted has
            // listeners.
            if (this.ECGScanCompleted != null)
            {
                if (!isConnected)
                {
                    this.ControlGearContainer.Clear();
                }

                this.ECGScanCompleted(this.currentProgrammingECGDevice, new ECGDetailsArgs(isConnected, ecgDetails));
            }
        }

        /// <summary>
        /// This event method is invoked when a parameter value is read from driver
        /// </summary>
        /// <param name="sender">Event Sender object</param>
        /// <param name="e">Value Event Argument</param>
        private void EcgDevice_ReadParameterValueReceived(object sender, ValueEventArgs e)
        {
            // Powers the interface off before forwarding the value. SendPowerOffCommand waits two
            // seconds when it sends the command.
            this.SendPowerOffCommand(this.programmer);
            if (this.ReadParameterValueReceived != null)
            {
                this.ReadParameterValueReceived(sender, e);
            }
        }

        /// <summary>
        /// This event method is invoked when all the memory pages are read from driver
        /// </summary>
        /// <param name="sender">Event Sender object</param>
        /// <param name="e">Page Process Complete event Argument</param>
        private void EcgDevice_ReadParameterProcessCompleted(object sender, PageProcessArgs e)
        {
            // The interface is powered off when the read finishes, before listeners are told.
            this.SendPowerOffCommand(this.programmer);
            if (this.ReadParameterProcessCompleted != null)
            {
                this.ReadParameterProcessCompleted(sender, e);
            }
        }

        /// <summary>
        /// This event method is invoked when all the memory pages are written in driver
        /// </summary>
        /// <param name="sender">Event Sender object</param>
        /// <param name="e">Page Process Complete event Argument</param>
        private void EcgDevice_WriteParameterProcessCompleted(object sender, PageProcessArgs e)
        {
            if (this.WriteParameterProcessCompleted != null)
            {
                this.WriteParameterProcessCompleted(sender, e);
            }
        }

        /// <summary>
        /// This event method is invoked when a parameter value is written in driver
        /// </summary>
        /// <param name="sender">Event Sender object</param>
        /// <param name="e">Value Event Argument</param>
        private void EcgDevice_WriteParameterValueReceived(object sender, ValueEventArgs e)
        {
            if (this.WriteParameterResponseReceived != null)
            {
                this.WriteParameterResponseReceived(sender, e);
            }
        }

        /// <summary>
        /// This event method is invoked when ECG changes its state
        /// </summary>
        /// <param name="ecgState">Updated ECG state</param>
        private void ECGDevice_StateChanged(ECGStates ecgState)
        {
            // While reading, any completion or error state in the list ends the read, so the
            // interface is powered off.
            if (this.luminaireState == LumianireActionType.ReadConfiguration)
            {
                if (ecgState == ECGStates.ReadMonitoringDataComplete ||
                    ecgState == ECGStates.ReadComplete ||
                    ecgState == ECGStates.DaliResponseTimeout ||
                    ecgState == ECGStates.DaliReadValueResponseTimeout ||
                    ecgState == ECGStates.NoMemoryBanksToBeRead ||
                    ecgState == ECGStates.ECGNotConnected ||
                    ecgState == ECGStates.WrongConnection ||
                    ecgState == ECGStates.StopProgramming ||
                    ecgState == ECGStates.ReadFailed ||
                    ecgState == ECGStates.InvalidECG ||
                    ecgState == ECGStates.AddressError ||
                    ecgState == ECGStates.ECGProtected ||
                    ecgState == ECGStates.PasswordMissmatch ||
                    ecgState == ECGStates.ReadFailedDueToInsufficientPermission ||
                    ecgState == ECGStates.DaliWriteResponseMismatch ||
                    ecgState == ECGStates.NFCContentNotSynchronized)
                {
                    this.SendPowerOffCommand(this.programmer);
                }
            }

            if (this.ECGStateChanged != null)
            {
                this.ECGStateChanged(this.currentProgrammingECGDevice, new ECGStatesArgs(ecgState));

                // During programming, a DALI timeout or write mismatch starts
                // DeleteAllShortAddress. This sits inside the listener check, so without
                // ECGStateChanged listeners no deletion starts.
                if (ecgState == ECGStates.DaliResponseTimeout || ecgState == ECGStates.DaliWriteResponseMismatch)
                {
                    if (this.luminaireState == LumianireActionType.ProgramLuminaire)
                    {
                        this.DeleteAllShortAddress(this.DeleteShortAddressResult);
                    }
                }
            }

            // Marks the current device done and advances the programming queue. For a
            // single-parameter write the queue is empty, so this goes straight to the finishing
            // steps.
            if (ecgState == ECGStates.ProgrammingComplete || ecgState == ECGStates.VerifySuccessfull)
            {
                this.ecgsProgrammedQueue[this.currentProgrammingECGDevice.ShortAddressAllocated] = true;
                this.StartProgrammingSequence();
            }
            else if (ecgState == ECGStates.ProgrammingTerminated)
            {
                this.RaiseLuminaireProgrammingFailed();
            }
        }

        /// <summary>
        /// EventMethod - Fires whenever programming progress is updated
        /// </summary>
        /// <param name="args">Current and Total value</param>
        private void ECGDevice_ProgressChanged(object sender, ValueEventArgs args)
        {
            // The lock lets only one progress event be forwarded at a time.
            lock (this.lockProgress)
            {
                // Progress is dropped when the container is empty, for example after a stop
                // cleared it.
                if (this.ECGProgressChanged != null && this.controlGearContainer.Count() > 0)
                {
                    this.ECGProgressChanged(this.currentProgrammingECGDevice, args);
                }
            }
        }

        /// <summary>
        /// Event Method - When ECG Programming has initiated
        /// </summary>
        /// <param name="ecgDetails">ECG Details like gtin, ean, ecgmode, serial number, order code etc</param>
        private void ECGDevice_ProgrammingInitiated(ECGDetails ecgDetails)
        {
            if (this.ECGProgrammingInitiated != null)
            {
                // The device details are wrapped as connected and sent with the current device as
                // sender.
                this.ECGProgrammingInitiated(this.currentProgrammingECGDevice, new ECGDetailsArgs(true, ecgDetails));
            }
        }

        /// <summary>
        /// After the programming is complete this event is raised
        /// </summary>
        private void RaiseLuminaireProgrammingComplete()
        {
            // NFC readers beep once on completion.
            if (this.programmer != null && this.programmer.InterfaceType == ApplicationConstants.ProgInterfaceType.NFC)
            {
                (this.programmer as INFCUnit).BeepOnce();
            }

            // The event is raised on a thread pool thread, so listeners do not run on the caller's
            // thread. luminaireState returns to Ready on that thread, just before the event.
            ThreadPool.QueueUserWorkItem((object state) =>
            {
                this.luminaireState = LumianireActionType.Ready;
                if (this.LuminaireProgrammingComplete != null)
                {
                    this.LuminaireProgrammingComplete(this, null);
                }
            });
        }

        /// <summary>
        /// After the programming is failed this event is raised
        /// </summary>
        private void RaiseLuminaireProgrammingFailed()
        {
            // On DALI with variable multiplicity or single programming off, DeleteAllShortAddress
            // starts before the failure event. Its follow-up steps run on their own, and this path
            // needs luminaireConfiguration to be set.
            if (this.programmer is IDaliUnit)
            {
                if (this.luminaireConfiguration.MetaData.Multiplicity == ApplicationConstants.MultiplicityType.Variable || !this.pgmSettingenableSingleProgramming)
                {
                    this.DeleteAllShortAddress(this.DeleteShortAddressResult);
                }
            }

            if (this.LuminaireProgrammingFailed != null)
            {
                this.LuminaireProgrammingFailed(this, null);
            }
        }

        /// <summary>
        /// After the ECG Response time out this event is raised
        /// </summary>
        private void RaiseDeviceResponseTimeout()
        {
            if (this.DeviceResponseTimeout != null)
            {
                this.DeviceResponseTimeout(this, null);
            }
        }

        /// <summary>
        /// Result handler method
        /// </summary>
        /// <param name="port">port index</param>
        /// <param name="result">returned for addressing step</param>
        /// <param name="finish">True is returned if result is finish type</param>
        /// <param name="shortAddress">short address got in result, should be zero if addressing is completed</param>
        /// <param name="randomAddress">random address got in result</param>
        private void AddressingResult(byte port, TypeAddressingResult result, bool finish, byte shortAddress, uint randomAddress)
        {
            // For final results, errors and Finish are reported through RaiseAddresingCompleted
            // with the helper's device count. The remaining results are ignored.
            if (finish)
            {
                switch (result)
                {
                    // Error occurred during any time of the addressing process
                    case TypeAddressingResult.ErrorAppearanceDevice:
                    case TypeAddressingResult.ErrorBrokenBallast:
                    case TypeAddressingResult.ErrorDali:
                    case TypeAddressingResult.ErrorMissingDevice:
                    case TypeAddressingResult.ErrorMoreThan64Ballast:
                    case TypeAddressingResult.ErrorMoreThan64BallastClearShortAddress:
                    case TypeAddressingResult.ErrorMultiRandom:
                    case TypeAddressingResult.ErrorNoDaliVoltage:
                    case TypeAddressingResult.ErrorTryAgain:
                        this.RaiseAddresingCompleted(true, this.addresingBallast.ResultDeviceCount, result);
                        break;

                    // All devices are addressed
                    case TypeAddressingResult.Finish:
                        {
                            LogBook.Add(LogCategory.Scan, LogType.Info, "Addressing Result - Finish");
                            this.RaiseAddresingCompleted(true, this.addresingBallast.ResultDeviceCount, result);
                        }

                        break;

                    // None of addressed device is present
                    case TypeAddressingResult.Nothing:
                    case TypeAddressingResult.See:
                    case TypeAddressingResult.SeeMulti:

                    // Random address is fixed
                    case TypeAddressingResult.SetAddress:
                    case TypeAddressingResult.MultiAddress:
                    case TypeAddressingResult.FoundAddress:

                    // Never get supported by the addressing step
                    case TypeAddressingResult.ErrorAddressTaken:
                    case TypeAddressingResult.ErrorNotAddressable:
                        break;
                }
            }
            else
            {
                // For intermediate results only errors are reported, so callers learn of an error
                // before the helper signals finish.
                switch (result)
                {
                    // Error occurred during any time of the addressing process
                    case TypeAddressingResult.ErrorAppearanceDevice:
                    case TypeAddressingResult.ErrorBrokenBallast:
                    case TypeAddressingResult.ErrorDali:
                    case TypeAddressingResult.ErrorMissingDevice:
                    case TypeAddressingResult.ErrorMoreThan64Ballast:
                    case TypeAddressingResult.ErrorMoreThan64BallastClearShortAddress:
                    case TypeAddressingResult.ErrorMultiRandom:
                    case TypeAddressingResult.ErrorNoDaliVoltage:
                    case TypeAddressingResult.ErrorTryAgain:
                        this.RaiseAddresingCompleted(true, this.addresingBallast.ResultDeviceCount, result);
                        break;
                }
            }
        }

        /// <summary>
        /// UI event raiser
        /// </summary>
        /// <param name="addressingSupported">flag indicating whether bus addressing was supported or not</param>
        /// <param name="deviceCount">count of device in the network</param>
        /// <param name="result">addressing result</param>
        private void RaiseAddresingCompleted(bool addressingSupported, int deviceCount, TypeAddressingResult result)
        {
            // Results that arrive after a stop are dropped.
            if (this.isStopped)
            {
                return;
            }

            // In scan-only mode, a finished addressing run is followed by device scans, either
            // before the event or in place of it.
            if (this.isDeviceScanOnlyMode && result == TypeAddressingResult.Finish)
            {
                // For identification and addressing by programming option, every device found is
                // scanned in turn, up to 20 seconds each. The interface is then powered off, and
                // AddresingCompleted is still raised.
                if (this.luminaireState == LumianireActionType.IdentifyECGsConnected || this.luminaireState == LumianireActionType.StartAddressingBasedOnProgrammingOption)
                {
                    if (deviceCount > 0)
                    {
                        foreach (IECGDevice ecgDevice in this.controlGearContainer.ToArray())    // ToArray used to avoid modifying the contents of the list while looping over it.
                        {
                            if (!this.ScanDevice(ecgDevice, false, false))
                            {
                                break;
                            }
                        }
                    }

                    this.SendPowerOffCommand(this.programmer);
                }
                else
                {
                    // In other states, zero devices are reported as a disconnected scan and one
                    // device is scanned by broadcast; in both cases AddresingCompleted is not
                    // raised. Two or more devices fall through to the event.
                    if (deviceCount == 0)
                    {
                        this.ECGDevice_ECGScanCompleted(false, false, null);
                        return;
                    }
                    else if (deviceCount == 1)
                    {
                        this.ScanDevice(this.ControlGearContainer.FirstOrDefault(), true, false);
                        return;
                    }
                }
            }

            if (this.AddresingCompleted != null)
            {
                LogBook.Add(LogCategory.Scan, LogType.Info, "AddresingCompleted = Event Raised from luminaire");
                // Raised on a task, so listeners run off the addressing callback thread.
                Task.Factory.StartNew(() =>
                {
                    this.AddresingCompleted(this, new AddressingResultEventArgs(addressingSupported, result, deviceCount, null));
                });
            }
        }
        /// <summary>
        /// Connects the device's ResetMDDataStatus to this class's event of the same name.
        /// </summary>
        private void MonitoringDataMPCPage_ProcessCompleted(bool status)
        {
            this.RaiseResetMonitoringDataStatus(status);
        }

        private void RaiseResetMonitoringDataStatus(bool status)
        {
            if (this.ResetMDDataStatus != null)
            {
                this.ResetMDDataStatus(status);
            }
        }

        /// <summary>
        /// Continues ScanDeviceInfo once power is confirmed, or directly for non-DALI interfaces.
        /// It chooses the state, prepares the container and starts either DALI addressing, NFC tag
        /// detection or a broadcast scan of the first device.
        /// </summary>
        private void StartScanDeviceInfo(ILuminaire luminaireConfiguration, bool startAddressing, bool getPowerStatusOnly, bool isJustDetectionRequired)
        {
            this.luminaireConfiguration = luminaireConfiguration;
            this.startAddressing = startAddressing;
            this.getPowerStatusOnly = getPowerStatusOnly;
            this.isJustDetectionRequired = isJustDetectionRequired;
            // A power-status-only scan gets its own state, so NFCResultHandler reports a found tag
            // as plain success.
            if (getPowerStatusOnly)
            {
                this.luminaireState = LumianireActionType.ScanPowerStatus;
            }
            else
            {
                this.luminaireState = LumianireActionType.ScanDeviceInfo;
            }

            this.isStopped = false;
            // Scan results from this run are reported to callers.
            this.isDeviceScanOnlyMode = true;

            if (!startAddressing)
            {
                if (this.controlGearContainer != null && this.controlGearContainer.Count > 0)
                {
                    // An addressed ECGDevice, or any NFC device when only power status is wanted,
                    // is discarded by Reset so a fresh entry can be scanned. Here & binds tighter
                    // than ||.
                    if ((this.controlGearContainer.Any(x => x is ECGDevice) && this.controlGearContainer.Any(x => x.ShortAddress != 0xFF)) || this.controlGearContainer.Any(x => x is ECGDeviceNFC) & getPowerStatusOnly)
                    {
                        this.Reset(this.programmer);
                    }
                }

                if (this.controlGearContainer != null && this.controlGearContainer.Count == 0)
                {
                    if (this.programmer is IDaliUnit)
                    {
                        this.controlGearContainer.Add(new ECGDevice(this.programmer as DaliUnit, 0xFF));
                    }
                    else if (this.programmer is OTProgrammer)
                    {
                        this.controlGearContainer.Add(new ECGDeviceOT(this.programmer as OTProgrammer));
                    }
                    else if (this.programmer is INFCUnit)
                    {
                        (this.programmer as INFCUnit).ECGDetectionUpdates -= this.Luminaire_ECGDetectionUpdates;
                        (this.programmer as INFCUnit).ECGDetectionUpdates += this.Luminaire_ECGDetectionUpdates;
                        (this.programmer as INFCUnit).DetectNFCTags(this.NFCResultHandler, isJustDetectionRequired);
                        return;
                    }
                }
            }

            // With startAddressing on a DALI unit, addressing runs with noRandomise and
            // noAddressChange both true, so existing addresses are kept.
            if ((this.programmer is IDaliUnit) & startAddressing)
            {
                this.StartAddressing(true, (TypeAddressingProtocol)ApplicationConstants.AddressingProtocols.ALLPROTOCOL, startAddressing, startAddressing);
            }
            else if (this.controlGearContainer != null)
            {
                // Otherwise the first device in the container is scanned by broadcast.
                this.ScanDevice(this.controlGearContainer.FirstOrDefault(), true, getPowerStatusOnly);
            }
        }

        /// <summary>
        /// Handles the answer to the power status query sent by ScanDeviceInfo.
        /// </summary>
        private void ActiveProgrammer_QueryPowerStatus(bool powerstatus)
        {
            if (this.programmer != null)
            {
                // Detached first so that one query resumes the scan only once.
                this.programmer.PowerStatusChanged -= this.ActiveProgrammer_QueryPowerStatus;
            }

            // Uses IsPowerOn rather than the event argument.
            if (this.programmer != null && this.programmer.IsPowerOn)
            {
                this.StartScanDeviceInfo(this.luminaireConfiguration, this.startAddressing, this.getPowerStatusOnly, this.isJustDetectionRequired);
            }
            else
            {
                // Powers on only when no configuration is loaded.
                // ActiveProgrammer_PowerStatusChanged resumes the scan once power is on.
                if (this.luminaireConfiguration == null)
                {
                    this.programmer.PowerStatusChanged -= this.ActiveProgrammer_PowerStatusChanged;
                    this.programmer.PowerStatusChanged += this.ActiveProgrammer_PowerStatusChanged;
                    this.SendPowerOnCommand(this.programmer);
                }
            }
        }

        /// <summary>
        /// Same flow for identification. Once power is on, it scans the first device or the device
        /// at the targeted short address; otherwise it powers on and continues in
        /// ActiveProgrammer_PowerStatusChangedonIdentifyConnectedECG.
        /// </summary>
        private void ActiveProgrammer_QueryPowerStatusonIdentifyConnectedECG(bool powerstatus)
        {
            if (this.programmer != null)
            {
                this.programmer.PowerStatusChanged -= this.ActiveProgrammer_QueryPowerStatusonIdentifyConnectedECG;
            }

            if (this.programmer != null && this.programmer.IsPowerOn)
            {
                IECGDevice ecgDevice = this.controlGearContainer.FirstOrDefault();

                if (this.luminaireState == LumianireActionType.IdentifyECGConnectdBasedOnProgrammingOption)
                {
                    ecgDevice = this.controlGearContainer.FirstOrDefault(x => x.ShortAddressAllocated == this.shortAddressofECGToBeIdentified);
                }

                // Broadcasts unless the identification targeted a short address.
                this.ScanDevice(ecgDevice, this.broadcastOnIdentifyDrivers, false);
            }
            else
            {
                this.programmer.PowerStatusChanged -= this.ActiveProgrammer_PowerStatusChangedonIdentifyConnectedECG;
                this.programmer.PowerStatusChanged += this.ActiveProgrammer_PowerStatusChangedonIdentifyConnectedECG;
                this.SendPowerOnCommand(this.programmer);
            }
        }

        /// <summary>
        /// Event
        /// </summary>
        private void ActiveProgrammer_PowerStatusChanged(bool powerstatus)
        {
            if (this.programmer != null)
            {
                this.programmer.PowerStatusChanged -= this.ActiveProgrammer_PowerStatusChanged;
            }

            // Resumes the scan with the arguments stored by ScanDeviceInfo.
            if (this.programmer != null && this.programmer.IsPowerOn)
            {
                this.StartScanDeviceInfo(this.luminaireConfiguration, this.startAddressing, this.getPowerStatusOnly, this.isJustDetectionRequired);
            }
            else if (this.programmer != null && this.programmer.ErrorCode != ApplicationConstants.PIErrorCode.NO_ERROR && this.programmer.ErrorCode != ApplicationConstants.PIErrorCode.PI_NOT_CONNECTED)
            {
                this.RaisePoweronProgrammingInterfaceIsFailed();
            }
        }

        /// <summary>
        /// On this method call programming interface is not in power on state, do power status and then identify the drivers
        /// </summary>
        /// <param name="powerstatus">power status</param>
        private void ActiveProgrammer_PowerStatusChangedonIdentifyConnectedECG(bool powerstatus)
        {
            if (this.programmer != null)
            {
                this.programmer.PowerStatusChanged -= this.ActiveProgrammer_PowerStatusChangedonIdentifyConnectedECG;
            }

            // After power-up, the first device is scanned.
            if (this.programmer != null && this.programmer.IsPowerOn)
            {
                this.ScanDevice(this.controlGearContainer.FirstOrDefault(), this.broadcastOnIdentifyDrivers, false);
            }
            else
            {
                this.RaisePoweronProgrammingInterfaceIsFailed();
            }
        }

        /// <summary>
        /// Raises the event when powering on the programming interface has failed
        /// </summary>
        private void RaisePoweronProgrammingInterfaceIsFailed()
        {
            if (this.PoweronProgrammingInterfaceIsFailed != null)
            {
                // Raised with a null sender and the value false.
                this.PoweronProgrammingInterfaceIsFailed(null, false);
            }
        }

        /// <summary>
        /// Method to initiate the controlgear scanning process
        /// </summary>
        /// <param name="luminaireConfigurationLoaded">luminaire configuration loaded</param>
        /// <param name="isDeviceScanOnly">scanning only</param>
        /// <param name="shortadressAllocated">short address identifier</param>
        /// <param name="isResetAllowed">flag denoting wether to reset the container or not</param>
        private void IdentifyConnectedECGs(ILuminaire luminaireConfigurationLoaded, bool isDeviceScanOnly = false, byte shortadressAllocated = 0xFF, bool isResetAllowed = true)
        {
            // Starts a fresh identification: clears the stop flag and sets scan-only mode from the
            // argument.
            this.isStopped = false;
            this.isDeviceScanOnlyMode = isDeviceScanOnly;

            // Targeting a specific short address turns off broadcast for the scan after power-up.
            if (shortadressAllocated != 0xFF)
            {
                this.broadcastOnIdentifyDrivers = false;
            }

            // Reset discards earlier devices. Skipping it keeps the container from an earlier
            // addressing run, so a device can be picked by short address.
            if (isResetAllowed)
            {
                this.Reset(this.programmer);
            }

            this.luminaireConfiguration = luminaireConfigurationLoaded;

            // Scan Drivers
            if (this.controlGearContainer != null && this.controlGearContainer.Count == 0 && this.luminaireState == LumianireActionType.IdentifyECGsConnected || this.luminaireState == LumianireActionType.IdentifyECGConnectdBasedOnProgrammingOption)
            {
                // Reached for plain identification with an empty container, and for identification
                // by programming option whatever the container holds, since && binds tighter than
                // ||.
                if (this.programmer is IDaliUnit)
                {
                    if (this.luminaireConfiguration != null)
                    {
                        foreach (ECGDescription ecgDescription in this.luminaireConfiguration.ECGDescriptions)
                        {
                            ecgDescription.SetIntefaceType(this.programmer.InterfaceType);
                        }
                    }

                    // A DALI entry at the given address. The plain overload passes 0xFF, the
                    // unaddressed value.
                    this.controlGearContainer.Add(new ECGDevice(this.programmer as DaliUnit, shortadressAllocated));
                }
            }

            // Other interfaces need a device too. An OTProgrammer gets its single device, and NFC
            // goes through ScanDeviceInfo, which starts tag detection.
            if (this.controlGearContainer != null && this.controlGearContainer.Count == 0)
            {
                if (this.programmer is OTProgrammer)
                {
                    this.controlGearContainer.Add(new ECGDeviceOT(this.programmer as OTProgrammer));
                }
                else if (this.programmer is INFCUnit)
                {
                    if (this.luminaireConfiguration != null)
                    {
                        foreach (ECGDescription ecgDescription in this.luminaireConfiguration.ECGDescriptions)
                        {
                            ecgDescription.SetIntefaceType(this.programmer.InterfaceType);
                        }
                    }

                    this.ScanDeviceInfo(luminaireConfiguration, false, false, false);
                }
            }

            // On DALI the scan waits for the power status answer, while other non-NFC interfaces
            // scan the first device directly. NFC is excluded because tag detection has already
            // started.
            if (this.controlGearContainer != null && this.controlGearContainer.Count() > 0 && !(this.programmer is INFCUnit))
            {
                if (this.programmer != null && this.programmer is IDaliUnit)
                {
                    this.programmer.PowerStatusChanged -= this.ActiveProgrammer_QueryPowerStatusonIdentifyConnectedECG;
                    this.programmer.PowerStatusChanged += this.ActiveProgrammer_QueryPowerStatusonIdentifyConnectedECG;
                    this.QueryPowerStatusCommand(this.programmer);
                }
                else
                {
                    this.ScanDevice(this.controlGearContainer.FirstOrDefault(), true, false);
                }
            }
        }

        /// <summary>
        /// Method to start programming action
        /// </summary>
        /// <param name="enableSingleProgramming">determines whether to cater for single or multiple devices</param>
        /// <param name="firstPrograming">first programming stage</param>
        /// <param name="verifyProgramming">programming stage to perform verification</param>
        /// <param name="unlockCode">password for controlgear</param>
        /// <param name="useFileCode">flag to determine whether to use the password or not</param>
        /// <param name="luminaireConfiguration">luminaire configuration loaded</param>
        /// <param name="verifyECGMatching">flag to determine whether to match ecg configuration or not</param>
        /// <param name="programmingMode">programmingmode to determine whether to activate special modes</param>
        /// <param name="disableFamilyProgramming">Flag to determine device family programming is allowed or disallowed</param>
        private void StartProgramming(bool enableSingleProgramming, bool firstPrograming, bool verifyProgramming, string unlockCode, bool useFileCode, ILuminaire luminaireConfiguration, bool verifyECGMatching, ApplicationConstants.ProgrammingModes programmingMode, bool disableFamilyProgramming)
        {
            // Logs the settings with the unlock code shown as asterisks, or as an empty string
            // when none was given.
            LogBook.Add(LogCategory.Scan, LogType.Info, string.Format("ProgramLuminaire: Single Programming = {0}, First Programming = {1}, Verify = {2}, Unlock Code = {3}, Use OEM in File = {4}", enableSingleProgramming, firstPrograming, verifyProgramming, string.IsNullOrEmpty(unlockCode) ? string.Empty : "****", useFileCode));
            this.isMonitoringDataToBeProgrammed = false;
            this.luminaireState = LumianireActionType.ProgramLuminaire;
            this.isStopped = false;
            this.currentProgrammingECGDevice = null;
            this.luminaireConfiguration = luminaireConfiguration;
            this.pgmSettingenableSingleProgramming = enableSingleProgramming;
            // The OEM lock setting is updated only when the configuration carries OEM metadata.
            if (luminaireConfiguration.MetaData.OEM != null)
            {
                this.pgmSettingenableOEMLockAll = !luminaireConfiguration.MetaData.OEM.LockPartial;
            }

            this.pgmSettingfirstPrograming = firstPrograming;
            this.pgmSettingverifyProgramming = verifyProgramming;
            this.pgmSettingunlockCode = unlockCode;
            this.pgmSettinguseFileCode = useFileCode;
            this.pgmSettingverifyECGMatching = verifyECGMatching;
            this.pgmsettingprogrammingMode = programmingMode;
            this.pgmSettingdisableFamilyProgramming = disableFamilyProgramming;

            // Plain programming broadcasts only when single programming is on. Programming by
            // short address broadcasts only when no address (0xFF) was given.
            if (this.programmingOptionType == ApplicationConstants.ProgrammingOption.None)
            {
                this.broadcast = enableSingleProgramming;
            }
            else
            {
                if (this.shortAddressOfToBeProgrammedECG == 0xFF)
                {
                    this.broadcast = true;
                }
                else
                {
                    this.broadcast = false;
                }
            }

            // The queues are cleared before rebuilding, so earlier progress does not mix into this
            // run.
            this.ResetParams();
            this.GenerateECGTobeProgrammedQueue(luminaireConfiguration);
            // For the plain overload every connected device must be paired: an empty queue or a
            // length different from the container is a mismatch. Example: three devices but two
            // pairs raise LuminaireConfigurationNotMatching, and nothing is programmed.
            if (((this.ecgtobeprogrammedQueue.Count() == 0) || (this.ecgtobeprogrammedQueue.Count() != this.controlGearContainer.Count())) && this.programmingOptionType == ApplicationConstants.ProgrammingOption.None)
            {
                this.RaiseLuminaireConfigurationLuminaireConnectionNotMatching();
            }
            else
            {
                // Starts with the first queued pair. Each completion state from a device then
                // pulls the next pair until the finishing steps run.
                this.StartProgrammingSequence();
            }
        }
    }
}
