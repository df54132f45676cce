/*
 * Drives one ECG through an OT programmer. Each public job builds a helper (EepromProgrammer,
 * EepromReader or ModelManufacturerHelper), hooks the helper's completion events, and starts it on
 * a Task. The caller gets the result later through this class's events and the State property.
 * Programming checks the model ID, writes every programmable sub device and, on a completed write,
 * chains into Verify, which reads the ECG back and compares each written byte. The jobs share the
 * current description, the last scanned details, the stop flag and the state. Each helper is
 * destroyed inside its own completion handler.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Syrovio.Tools.Logging;
using Syrovio.Tuner4TRONIC.Common;
using Syrovio.Tuner4TRONIC.Communication.StateMachine;
using Syrovio.Tuner4TRONIC.DataModel;

namespace Syrovio.Tuner4TRONIC.Communication
{
    /// <summary>
    /// The ECG behind an OT programming interface. Its EEPROM is written by EepromProgrammer and
    /// read by EepromReader, and the model ID comes from ModelManufacturerHelper. Each job runs on
    /// a worker task and reports its steps through StateChanged; there is one ECG per interface,
    /// so it is always addressed as broadcast (255).
    /// </summary>
    public class ECGDeviceOT : OTCommunicationBase, IECGDevice
    {
        #region Fields

        /// <summary>
        /// The interface handed to every helper this class creates. In simulation it is still
        /// passed alongside the simulator.
        /// </summary>
        private readonly OTProgrammer otprogrammer;

        /// <summary>
        /// Null when the one-argument constructor is used. When set, CreateProgrammer builds a
        /// simulating EepromProgrammer and Program finishes without Verify.
        /// </summary>
        private readonly OTProgrammerSimulator otprogrammerSimulator;

        private readonly Queue<DaliSequence> daliSequenceQueue = new Queue<DaliSequence>();

        /// <summary>
        /// The description the latest job works on. ProgramConfiguration (with a copy),
        /// WriteParameter, ReadConfiguration and ReadProperty each replace it. CreateProgrammer and
        /// Verify read it, so it must be set before either runs.
        /// </summary>
        private ECGDescription ecgDescription;

        /// <summary>
        /// Set by a scan's completion handler, or created by Program from the model ID just read
        /// when no scan has run. Nothing here clears it, so later runs keep the first details.
        /// </summary>
        private ECGDetails deviceInfo;

        /// <summary>
        /// Holds the last value passed to UpdateState.
        /// </summary>
        private ECGStates state = ECGStates.Initial;

        /// <summary>
        /// Cleared when programming starts and set by Verify at the first address whose read-back
        /// differs.
        /// </summary>
        private VerificationError verificationError;

        /// <summary>
        /// Set by StopProgramming and reset when programming or a configuration read starts. Only
        /// the programming completion handler reads it.
        /// </summary>
        private bool isStopped;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ECGDeviceOT"/> class. Programming writes
        /// every byte to the ECG and reads it back (EEPROM verification of EepromProgrammer).
        /// </summary>
        /// <param name="otprogrammer">The OT programmer.</param>
        public ECGDeviceOT(OTProgrammer otprogrammer)
            : base(otprogrammer)
        {
            this.otprogrammer = otprogrammer;
            // CreateProgrammer copies this value into each EepromProgrammer. The simulator
            // constructor does not set it, so it keeps whatever the base class gives.
            this.VerifyType = ApplicationConstants.VerifyProgrammingOptionType.EEPROM;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ECGDeviceOT"/> class for a simulated
        /// programmer: programming only collects the bytes to be written.
        /// </summary>
        /// <param name="otprogrammer">The OT programmer.</param>
        /// <param name="otprogrammerSimulator">The simulator.</param>
        public ECGDeviceOT(OTProgrammer otprogrammer, OTProgrammerSimulator otprogrammerSimulator)
            : base(otprogrammer, otprogrammerSimulator)
        {
            this.otprogrammer = otprogrammer;
            // Storing the simulator is what switches CreateProgrammer and Program into simulation
            // behaviour.
            this.otprogrammerSimulator = otprogrammerSimulator;
        }

        #endregion

        #region Events

        /// <summary>
        /// Raised when a scan finishes. It passes the connection flag, the caller's
        /// getPowerStatusOnly and the details read.
        /// </summary>
        public event ECGStatusInfoEventHandler ECGScanCompleted;

        /// <summary>
        /// Raised on the worker after the model ID check passes and before any byte is written. It
        /// carries deviceInfo.
        /// </summary>
        public event Action<ECGDetails> ProgrammingInitiated;

        /// <summary>
        /// Carries a percentage from 0 to 100 computed by RaiseProgress.
        /// </summary>
        public event ValueChangeEventHandler ProgressChanged;

        /// <summary>
        /// Raised by every UpdateState call, on whichever thread made the call.
        /// </summary>
        public event Action<ECGStates> StateChanged;

        public event EventHandler MultipleECGsDetected;

        /// <summary>
        /// Raised by ReadProperty when the reader reports NotSupported, and also when a read fails
        /// (with result Failed).
        /// </summary>
        public event EventHandler<PageProcessArgs> ReadParameterProcessCompleted;

        /// <summary>
        /// Raised after WriteParameter's programmer finishes. It passes only the programmer's
        /// result.
        /// </summary>
        public event EventHandler<PageProcessArgs> WriteParameterProcessCompleted;

        /// <summary>
        /// Raised with the value read for a single parameter.
        /// </summary>
        public event EventHandler<ValueEventArgs> ReadParameterValueReceived;

        public event EventHandler<ValueEventArgs> WriteParameterResponseReceived;

        public event Action<bool> ResetMDDataStatus;

        #endregion

        #region Properties

        public DevicePwdType DevicePwdType { get; set; }

        public bool DeviceLockStatus { get; set; }

        public bool DeviceServiceModeLockStatus { get; set; }

        public string LockCode { get; set; }

        public string ServiceLockCode { get; set; }

        public int LampOperatingTimeForCH1 { get; set; }

        public int LampOperatingTimeForCH2 { get; set; }

        public bool IsLampOperatingTimeSupportedForCH2 { get; set; }

        public bool IsLampOperatingTimeSupportedForCH1 { get; set; }

        /// <summary>
        /// Set by ProgramConfiguration. The programming completion handler reads it to decide
        /// whether to run Verify.
        /// </summary>
        public bool PgmSettingsIsVerificationRequired { get; set; }

        public ECGDescription ECGDescription
        {
            get { return this.ecgDescription; }
        }

        public VerificationError VerificationErrorDetails
        {
            get { return this.verificationError; }
        }

        public ECGStates State
        {
            get { return this.state; }
        }

        public ECGDetails ECGInfo
        {
            get { return this.deviceInfo; }
        }

        public byte ShortAddress
        {
            get { return 255; }
        }

        public byte ShortAddressAllocated
        {
            get { return 255; }
        }

        public List<byte> InstanceShortAdressAllocated { get; set; }

        /// <summary>
        /// Gets an empty queue: OT sends no DALI sequences.
        /// </summary>
        public Queue<DaliSequence> DaliSequenceQueue
        {
            get { return this.daliSequenceQueue; }
        }

        public NFCDataFormatVersion NfcDataFormatVersion
        {
            get { return NFCDataFormatVersion.None; }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// OT ECGs are identified by their model ID.
        /// </summary>
        public bool IsECGMatching(ECGDetails ecgDetails, ECGDescription ecgDescription)
        {
            // Any null among the details, the description or its metadata returns false instead of
            // throwing.
            return ecgDetails != null && ecgDescription != null && ecgDescription.MetaData != null
                && ecgDetails.ModelID == ecgDescription.MetaData.ModelID;
        }

        public bool Equals(IECGDevice other)
        {
            // Without details on both sides there is nothing to compare, so only the same instance
            // counts as equal.
            if (other == null || this.ECGInfo == null || other.ECGInfo == null)
            {
                return ReferenceEquals(this, other);
            }

            // Two ECGs of the same model are different devices unless their serial numbers also
            // match.
            return this.ECGInfo.ModelID == other.ECGInfo.ModelID && this.ECGInfo.SerialNumber == other.ECGInfo.SerialNumber;
        }

        public void ProgramConfiguration(bool pgmSettingfirstPrograming, bool pgmSettingverifyProgramming, string pgmsettingunlockCode, bool pgmSettinguseFileCode, ECGDescription ecgDescriptionToBeProgrammed, bool pgmSettingverifyECGMatching, bool oemLockAll, ApplicationConstants.ProgrammingModes pgmsettingprogrammingMode, bool disableFamilyProgramming = false, bool broadcast = true, bool emptyPassword = false, bool isCommandGeneration = false)
        {
            // Stored on the instance because the completion handler reads it later, on another
            // thread.
            this.PgmSettingsIsVerificationRequired = pgmSettingverifyProgramming;
            // Programming works on a copy, which loses the interface type the caller has set.
            this.ecgDescription = (ECGDescription)ecgDescriptionToBeProgrammed.SerializePlainFile(ecgDescriptionToBeProgrammed);
            // Takes the first InterfaceType found across the caller's sub devices, skipping those
            // with no property list. With no properties at all it passes the enum's default value.
            this.ecgDescription.SetIntefaceType(ecgDescriptionToBeProgrammed.SubDevices.Where(x => x.PropertyList != null).SelectMany(x => x.PropertyList).Select(x => x.InterfaceType).FirstOrDefault());
            // Clearing it here means VerificationErrorDetails only describes this run.
            this.verificationError = null;
            // Reset before the worker starts; otherwise a stop from an earlier run would suppress
            // this run's final state.
            this.isStopped = false;
            // The caller returns at once. The outcome arrives only through StateChanged and the
            // other events.
            Task.Factory.StartNew(() => this.Program(pgmSettingverifyECGMatching));
        }

        /// <summary>
        /// The verification option applies to DALI sequences; OT verifies byte by byte.
        /// </summary>
        public void ProgramConfiguration(bool pgmSettingfirstPrograming, bool pgmSettingverifyProgramming, string pgmsettingunlockCode, bool pgmSettinguseFileCode, ECGDescription ecgDescriptionToBeProgrammed, bool pgmSettingverifyECGMatching, bool oemLockAll, ApplicationConstants.ProgrammingModes pgmsettingprogrammingMode, bool disableFamilyProgramming, ApplicationConstants.VerifyProgrammingOptionType verifyOptionType, bool broadcast = true)
        {
            this.ProgramConfiguration(pgmSettingfirstPrograming, pgmSettingverifyProgramming, pgmsettingunlockCode, pgmSettinguseFileCode, ecgDescriptionToBeProgrammed, pgmSettingverifyECGMatching, oemLockAll, pgmsettingprogrammingMode, disableFamilyProgramming, broadcast);
        }

        public void WriteParameter(ApplicationConstants.ParameterType parameterType, string unlockCode, bool useFileCode, ECGDescription ecgDescription, object value)
        {
            // Must be assigned before CreateProgrammer, which builds the programmer from this
            // field.
            this.ecgDescription = ecgDescription;
            EepromProgrammer programmer = this.CreateProgrammer();
            // The programmer is destroyed before the event is raised, so handlers must not use it.
            programmer.ProcessCompleted += (sender, e) =>
            {
                programmer.Destroy();
                if (this.WriteParameterProcessCompleted != null)
                {
                    this.WriteParameterProcessCompleted(this, new PageProcessArgs(e.Result));
                }
            };
            // Convert.ToInt32 runs inside the task: null becomes 0. A value it cannot convert
            // faults the task before WriteParameter is called, so WriteParameterProcessCompleted
            // is not raised.
            Task.Factory.StartNew(() => programmer.WriteParameter(parameterType, Convert.ToInt32(value)));
        }

        public void WriteMonitoringDataParameter(MPCPropertyAllocation parameterActualAllocation, byte[] valueInBytes, ECGDescription ecgDescription, List<int> parameterSubsetIndex)
        {
            throw new NotSupportedException("Monitoring data is not supported in OT ECGs");
        }

        public void ResetMonitoringDataErrorCounters(ECGDescription ecgDescription)
        {
            throw new NotSupportedException("Monitoring data is not supported in OT ECGs");
        }

        public bool ActivateSpecialMode()
        {
            return false;
        }

        /// <summary>
        /// Reads every sub device and writes the values read into the description's properties.
        /// </summary>
        public void ReadConfiguration(ECGDescription ecgDescription, bool broadcast = true)
        {
            this.ecgDescription = ecgDescription;
            this.isStopped = false;
            // The reader fills properties of this same description object, so the caller sees the
            // values there.
            EepromReader reader = new EepromReader(ecgDescription, this.otprogrammer);
            // The reader reports counts; RaiseProgress turns them into a percentage.
            reader.Progress += this.RaiseProgress;
            // Only the state reports the outcome. The EEPROMProcessArgs is not used because the
            // values are already in the description.
            reader.ReadComplete += e =>
            {
                reader.Destroy();
                this.UpdateState(ECGStates.ReadComplete);
            };
            reader.ReadFailed += () =>
            {
                reader.Destroy();
                this.UpdateState(ECGStates.ReadFailed);
            };
            // Set before the task starts, so listeners see ReadConfiguration before ReadComplete
            // or ReadFailed.
            this.UpdateState(ECGStates.ReadConfiguration);
            // Passing true makes the reader write values into the properties and raise
            // ReadComplete rather than ReadCompleteForVerification.
            Task.Factory.StartNew(() => reader.ReadAllSubdevices(null, true));
        }

        public void ReadMonitoringDataSubDevice(ECGDescription ecgDescription, List<int> subSetIndexOfMonitoringDataSubDevices)
        {
            throw new NotSupportedException("Monitoring data is not supported in OT ECGs");
        }

        public void ReadProperty(ECGDescription ecgDescription, ApplicationConstants.ParameterType parameterType, bool broadcast = true)
        {
            this.ecgDescription = ecgDescription;
            EepromReader reader = new EepromReader(ecgDescription, this.otprogrammer);
            // A successful query arrives here. ProcessCompleted is raised only when the parameter
            // is not supported.
            reader.ResponseReceived += (sender, e) =>
            {
                reader.Destroy();
                if (this.ReadParameterValueReceived != null)
                {
                    this.ReadParameterValueReceived(this, e);
                }
            };
            reader.ProcessCompleted += (sender, e) =>
            {
                reader.Destroy();
                if (this.ReadParameterProcessCompleted != null)
                {
                    this.ReadParameterProcessCompleted(this, e);
                }
            };
            // A failed read is mapped onto ReadParameterProcessCompleted with Failed, so callers
            // wait on one event for both failure outcomes.
            reader.ReadFailed += () =>
            {
                reader.Destroy();
                if (this.ReadParameterProcessCompleted != null)
                {
                    this.ReadParameterProcessCompleted(this, new PageProcessArgs(PageProcessResult.Failed));
                }
            };
            // QueryParameter handles only OperatingCurrent and TuningFactor. For any other type
            // the reader raises nothing, and neither does this class.
            Task.Factory.StartNew(() => reader.QueryParameter(parameterType));
        }

        public void ScanDeviceInfo(ECGDescription ecgDescriptionToBeProgrammed, bool broadcast, bool getPowerStatusOnly)
        {
            this.ScanDeviceInfo(ecgDescriptionToBeProgrammed, null, broadcast, getPowerStatusOnly);
        }

        /// <summary>
        /// Reads the model ID (and, with a description, the serial number and firmware version)
        /// and reports them through ECGScanCompleted.
        /// </summary>
        public void ScanDeviceInfo(ECGDescription ecgDescriptionToBeProgrammed, Action<ECGDetails> scanCallBack, bool broadcast, bool getPowerStatusOnly)
        {
            // A new helper per scan, destroyed in whichever of its two handlers fires.
            ModelManufacturerHelper helper = new ModelManufacturerHelper(this.otprogrammer);
            helper.ECGInfoReadComplete += (isConnected, queryPowerStatusOnly, ecgDetails) =>
            {
                helper.Destroy();
                // Program reuses these details instead of building its own.
                this.deviceInfo = ecgDetails;
                if (this.ECGScanCompleted != null)
                {
                    // Passes the caller's getPowerStatusOnly, not the flag the helper reports.
                    this.ECGScanCompleted(isConnected, getPowerStatusOnly, ecgDetails);
                }
            };
            helper.WrongConnection += () =>
            {
                helper.Destroy();
                // On a wrong connection only the state changes; ECGScanCompleted is not raised.
                this.UpdateState(ECGStates.WrongConnection);
            };
            Task.Factory.StartNew(() => helper.QueryECGDetails(ecgDescriptionToBeProgrammed, scanCallBack));
        }

        /// <summary>
        /// Stops a running job after its current step.
        /// </summary>
        public void StopProgramming(InitiatedBy initiatedBy)
        {
            // The flag is read only when the programmer completes. The final state is then
            // suppressed, so StopProgramming stays the last state. A running read is not affected.
            this.isStopped = true;
            this.UpdateState(ECGStates.StopProgramming);
        }

        public bool CheckIfECGIsON(out FEIGStatusInfo.FEIGStatus operationStatus)
        {
            throw new NotSupportedException("This method is not supported in DALI/OT ECGs");
        }

        public bool GetECGSerialNumberInformationBasedOnMappedECGDescription(ECGDescription ecgDescription, out ulong serialNumber)
        {
            // Delegates to the base class's GetSerialNumber.
            return this.GetSerialNumber(ecgDescription, out serialNumber);
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Checks the model ID when asked, writes all programmable sub devices and, when
        /// verification is required, reads them back and compares every byte written.
        /// </summary>
        private void Program(bool verifyECGMatching)
        {
            // Runs on the worker started by ProgramConfiguration. Any exception thrown up to and
            // during ProgrammAllSubdevices is logged and reported as ProgrammingTerminated.
            try
            {
                int modelID;
                // No model ID answer means nothing is written and the ECG is reported as not
                // connected.
                if (!this.GetModelID(out modelID))
                {
                    this.UpdateState(ECGStates.ECGNotConnected);
                    return;
                }

                // Dummy descriptions skip the check. For example, if the description says 0x1234
                // and the ECG answers 0x1235, the run stops here with ECGDoesnotMatch and nothing
                // is written.
                if (verifyECGMatching && !this.ecgDescription.MetaData.IsDummyDevice && modelID != this.ecgDescription.MetaData.ModelID)
                {
                    this.UpdateState(ECGStates.ECGDoesnotMatch);
                    return;
                }

                // Keeps details from an earlier scan; otherwise it records an OT device with only
                // the model ID just read.
                if (this.deviceInfo == null)
                {
                    this.deviceInfo = new ECGDetails { InterfaceType = ApplicationConstants.ProgInterfaceType.OT, ModelID = modelID };
                }

                if (this.ProgrammingInitiated != null)
                {
                    this.ProgrammingInitiated(this.deviceInfo);
                }

                // Programming is raised before the programmer is built, so listeners see it before
                // any Progress event.
                this.UpdateState(ECGStates.Programming);
                EepromProgrammer programmer = this.CreateProgrammer();
                programmer.Progress += this.RaiseProgress;
                programmer.ProcessCompleted += (sender, e) =>
                {
                    programmer.Destroy();
                    if (this.isStopped)
                    {
                        return;
                    }

                    // Any result other than Completed, including NotSupported, ends the run as
                    // ProgrammingTerminated.
                    if (e.Result != PageProcessResult.Completed)
                    {
                        this.UpdateState(ECGStates.ProgrammingTerminated);
                    }
                    else if (this.PgmSettingsIsVerificationRequired && this.otprogrammerSimulator == null)
                    {
                        // Verification runs only with real hardware. DataCollection maps each
                        // EEPROM address to the byte written there.
                        this.Verify(e.DataCollection);
                    }
                    else
                    {
                        this.UpdateState(ECGStates.ProgrammingComplete);
                    }
                };
                // Completion is reported through the handler above, not by a return value.
                programmer.ProgrammAllSubdevices(null);
            }
            catch (Exception ex)
            {
                LogBook.Add(LogType.Error, ex);
                this.UpdateState(ECGStates.ProgrammingTerminated);
            }
        }

        /// <summary>
        /// Reads the ECG back and compares it with the bytes written.
        /// </summary>
        private void Verify(Dictionary<byte, byte> written)
        {
            // Listeners see Verification before the read-back begins.
            this.UpdateState(ECGStates.Verification);
            // Reads the same description that was just programmed, so it covers the same
            // addresses.
            EepromReader reader = new EepromReader(this.ecgDescription, this.otprogrammer);
            reader.ReadCompleteForVerification += e =>
            {
                reader.Destroy();
                // Checks the written addresses one by one and stops at the first mismatch. Later
                // addresses are not reported.
                foreach (KeyValuePair<byte, byte> item in written)
                {
                    byte actual;
                    // An address missing from the read-back counts as a mismatch with ActualValue
                    // 0. For example, writing 0x5A to 0x10 and reading 0x58 records Expected 0x5A,
                    // Actual 0x58, MemAddress 0x10.
                    if (!e.DataCollection.TryGetValue(item.Key, out actual) || actual != item.Value)
                    {
                        this.verificationError = new VerificationError
                        {
                            ExpectedValue = item.Value,
                            ActualValue = actual,
                            InterfaceTypes = this.ecgDescription.MetaData.InterfaceTypes,
                            MemAddress = item.Key
                        };
                        // Two state changes follow in this order: first VerificationFailed, then
                        // ProgrammingTerminated.
                        this.UpdateState(ECGStates.VerificationFailed);
                        this.UpdateState(ECGStates.ProgrammingTerminated);
                        return;
                    }
                }

                this.UpdateState(ECGStates.VerifySuccessfull);
            };
            reader.ReadFailed += () =>
            {
                reader.Destroy();
                this.UpdateState(ECGStates.ProgrammingTerminated);
            };
            // Passing false selects the plain read, so the description's properties are not
            // overwritten and ReadCompleteForVerification fires.
            reader.ReadAllSubdevices(null, false);
        }

        private EepromProgrammer CreateProgrammer()
        {
            // The simulator argument is what makes the programmer only collect bytes instead of
            // writing them.
            EepromProgrammer programmer = this.otprogrammerSimulator == null
                ? new EepromProgrammer(this.ecgDescription, this.otprogrammer)
                : new EepromProgrammer(this.ecgDescription, this.otprogrammer, this.otprogrammerSimulator);
            // Without this copy, the programmer would use its own default verification type.
            programmer.VerifyType = this.VerifyType;
            return programmer;
        }

        private void RaiseProgress(int total, int done)
        {
            // The total > 0 guard avoids dividing by zero. Integer division rounds down: total 8
            // and done 3 give 300 / 8 = 37.
            if (this.ProgressChanged != null && total > 0)
            {
                this.ProgressChanged(this, new ValueEventArgs(done * 100 / total));
            }
        }

        private void UpdateState(ECGStates newState)
        {
            // The field is written before the event fires, so handlers that read State see the new
            // value.
            this.state = newState;
            if (this.StateChanged != null)
            {
                this.StateChanged(newState);
            }
        }

        #endregion
    }
}
