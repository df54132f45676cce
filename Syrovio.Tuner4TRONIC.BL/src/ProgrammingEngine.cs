namespace Syrovio.Tuner4TRONIC.BL
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.IO;
    using System.Linq;
    using System.Threading;
    using System.Timers;
    using Syrovio.Tuner4TRONIC.Common;
    using Syrovio.Tuner4TRONIC.Communication;
    using Syrovio.Tuner4TRONIC.DataModel;
    using static Syrovio.Tuner4TRONIC.Common.ApplicationConstants;
    using ProgrammingStatus = Syrovio.Tuner4TRONIC.DataModel.ECGDetails.ProgrammingStatus;

    /// <summary>
    /// Programming Engine class
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1001:TypesThatOwnDisposableFieldsShouldBeDisposable", Justification = "Reviewed and discussed with SYROVIO Quality team and agreed on ignoring")]
    public partial class ProgrammingEngine
    {
        #region Private members

        /// <summary>
        /// The one engine instance
        /// </summary>
        private static readonly ProgrammingEngine IProgrammingEnginenstance = new ProgrammingEngine();

        /// <summary>
        /// Current programming device information
        /// </summary>
        private volatile IList<ECGDetails> devicesProgrammed = new List<ECGDetails>();

        /// <summary>
        /// File path
        /// </summary>
        private string filePath = string.Empty;

        /// <summary>
        /// Flag to indicates that programming operation is runing or not.
        /// </summary>
        private bool programmingInitiated;

        /// <summary>
        /// To store the deviceStatus of the device
        /// </summary>
        private DeviceStatus lastDeviceStatus = DeviceStatus.Absent;

        /// <summary>
        /// Application Mode
        /// </summary>
        private ApplicationConstants.AppModes applicatioMode;

        /// <summary>
        /// Configuration Data To Programmed
        /// </summary>
        private ILuminaire luminaireConfigurationDataToBeProgrammed;

        /// <summary>
        /// The table is used to populate report and label
        /// </summary>
        private ILuminaire luminaireConfigurationforReportandLable;

        /// <summary>
        /// Device validation info
        /// </summary>
        private ECGDetails latestDeviceValidationInfo = new ECGDetails();

        /// <summary>
        /// Configuration Data To Programmed
        /// </summary>
        private ILuminaire mappedLuminaireConfigurationToBeProgrammed;

        /// <summary>
        /// used for storing  Results
        /// </summary>
        private LuminaireResults luminaireResults;

        /// <summary>
        /// Device which current programming operation is performed.
        /// </summary>
        private ECGDetails currentProgrammingDeviceInfo;

        /// <summary>
        /// Current programming interface
        /// </summary>
        private IProgrammer currentProgrammingInterface;
        
        /// <summary>
        /// Auto programmed device info
        ///  is used to auto mapping of QR Code when programming from scan is used
        /// </summary>
        private ECGDetails lastAutoProgrammedDeiveInfo;

        /// <summary>
        /// Last programmed device info
        /// </summary>
        private ECGDetails lastProgrammedDeiveInfo;

        /// <summary>
        /// holds whether the newly inserted ECG needs to be programmed or not
        /// </summary>
        private bool programmingEnableSingleProgramming;

        /// <summary>
        /// programming Thread
        /// </summary>
        private Thread programmingThread;

        /// <summary>
        /// programming unlockCode
        /// </summary>
        private string programmingUnlockCode;
        
        /// <summary>
        /// programming Mode
        /// </summary>
        private ApplicationConstants.ProgrammingModes programmingMode;

        /// <summary>
        /// programm Parameters
        /// </summary>
        private bool programmParameter;

        /// <summary>
        /// program MonitoringData Parameters
        /// </summary>
        private bool programmMonitoringDataParameter;

        /// <summary>
        /// reset MonitoringData ErrorCounters
        /// </summary>
        private bool resetMonitoringDataErrorCounters;

        /// <summary>
        ///  Indicates the programming is new programming or if it is unsaved programming and about to save the programming
        /// last successfull programmed ECG will be programmed 
        /// </summary>
        private bool programmingIsNewProgramming = true;

        /// <summary>
        ///  Indicates the programming use file configuration code and updates the ConfigurationCode to the device
        /// </summary>
        private bool programminguseFileConfigurationCode = true;
        
        /// <summary>
        /// program Parameter Type to be programmed
        /// </summary>
        private ApplicationConstants.ParameterType programParameterType = ApplicationConstants.ParameterType.Constant;

        /// <summary>
        /// programming Flag
        /// </summary>
        private bool programmingVerifyProgramming = true;

        /// <summary>
        /// Last programming state
        /// </summary>
        private ProgrammingStates lastProgrammingState = ProgrammingStates.Ready;

        /// <summary>
        /// value saved for Programm Parameter Type
        /// </summary>
        private object programmParameterValue;

        /// <summary>
        /// the value in bytes
        /// </summary>
        private byte[] programmParameterValueInBytes;

        /// <summary>
        /// to store the last programngress args to retrive progress in future
        /// </summary>
        private ValueEventArgs lastProgressValueargs;

        /// <summary>
        /// number of luminaires programming failed count
        /// </summary>
        private int luminaireFailedCount;

        /// <summary>
        /// number of luminaires programming passed count
        /// </summary>
        private int luminairePassedCount;

        /// <summary>
        /// specifies the local directory where the Spooling Files has to be stored
        /// </summary>
        private string spoolingFolderPathFromDLL;

        /// <summary>
        /// holds whether label to be printed or  not
        /// </summary>
        private bool enableLabelPrintingstatusFromDLL;

        /// <summary>
        /// specifies the local directory path where the label Definition File has to be stored
        /// </summary>
        private string labelDefinitionFileFromDLL;

        /// <summary>
        /// The loaded Luminaire Production File Path FromDLL
        /// </summary>
        private string loadedluminaireProductionFilePathFromDLL;

        /// <summary>
        /// holds whether the family programming should be disabled
        /// </summary>
        private bool programmingDisableFamilyProgramming;

        /// <summary>
        /// holds parameter details which has to be programmed
        /// </summary>
        private MDProperty parameterTobeProgrammed;

        /// <summary>
        /// holds current programming ECG short address
        /// </summary>
        private byte shortAddressOfToBeProgrammedECG;

        /// <summary>
        /// programming option selected
        /// </summary>
        private ApplicationConstants.ProgrammingOption programmingOptionType;

        /// <summary>
        /// the programmingResultsAPIeventargs
        /// </summary>
        private ProgrammingResultAPIParameters programmingResultsAPIeventargs;

        /// <summary>
        /// number of programming results sent to the cloud in the current session
        /// </summary>
        private int programmingCounter;

        /// <summary>
        /// programmer tool details
        /// </summary>
        private string programmerTool;

        /// <summary>
        /// programmer version details
        /// </summary>
        private string programmerVersion;

        /// <summary>
        /// List of Report Summary which is used to export report and Printing label
        /// indivdual luminare feature key and corresopnding values
        /// </summary>
        private List<List<FeatureSummary>> listofReportSummaryCollection = null;

        /// <summary>
        /// List of ECG Collection to be displayed in UI programming result feature table
        /// indivdual luminare feature key and corresopnding values
        /// </summary>
        private List<Dictionary<object, Dictionary<object, object>>> listofecgcollectiontobedisplayed = null;
        
        /// <summary>
        /// List of Report Summary which is used to export report and Printing label
        /// indivdual luminare feature key and corresopnding values
        /// </summary>
        private List<FeatureSummary> listofReportSummary = null;

        /// <summary>
        /// Indiciate the valid compatible ECG availbe in Baller ECG or not
        /// </summary>
        private MapConfigurationStatus mapConfigurationFailedStatus;

        /// <summary>
        /// Indiciate the Programming ReturnCode status which is shown instead of Device Disconnected status in case of failure scenario
        /// </summary>
        private ReturnCode programmingStatusReturnCode;

        #endregion

        #region Singleton implementation

        /// <summary>
        /// Prevents a default instance of the <see cref="ProgrammingEngine"/> class from being created.
        /// Initialize FST and Devie communication object
        /// </summary>
        private ProgrammingEngine()
        {
            InitializeStateTransitions();
            InitializeDeviceCommunication();
        }

        #endregion

        #region Public Event

        /// <summary>
        /// Event to notify state change in programming engine CurrentProgrammingECGChanged
        /// </summary>
        public event StateNotificationHandler ProgrammingStateChanged;

        /// <summary>
        /// Event to handle programming ECGDetailsArgs
        /// </summary>
        public event EventHandler<ECGDetailsArgs> CurrentProgrammingECGChanged;

        /// <summary>
        /// poguramming status changes event
        /// </summary>
        public event EventHandler ProgrammingStatusChanged;

        /// <summary>
        /// called when  label print starts in seperate thread
        /// </summary>
        public event EventHandler LabelPrintingStarted;

        /// <summary>
        /// Event to notify, Programming Completed
        /// </summary>
        public event EventHandler ProgrammingCompleted;

        /// <summary>
        /// Event to handle progress change
        /// </summary>
        public event EventHandler ProgressChanged;

        /// <summary>
        /// called  to sent the collecte details of programing failures to the save results in  cloud
        /// </summary>
        public event EventHandler<ProgrammingResultAPIParameters> SendProgrammingResultsToCloud;
        #endregion

        #region public Delegates
        /// <summary>
        /// called when devices is programmed
        /// </summary>
        public Action<ProgrammingDataAPIParameters> ProgrammingDataAPIParametersInfo;

        #endregion

        #region Public property
        /// <summary>
        /// Gets or sets  programmerTool
        /// </summary>
        public string ProgrammerTool
        {
            get
            {
                return this.programmerTool;
            }

            set
            {
                this.programmerTool = value;
            }
        }

        /// <summary>
        /// Gets or sets ProgrammerVersion
        /// </summary>
        public string ProgrammerVersion
        {
            get
            {
                return this.programmerVersion;
            }

            set
            {
                this.programmerVersion = value;
            }
        }

        /// <summary>
        /// Gets a Programming Engine instance 
        /// </summary>
        public static ProgrammingEngine Instance
        {
            get
            {
                return IProgrammingEnginenstance;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether programming has to be performed through file or not
        /// </summary>
        public bool AutoProgramming { get; set; }

        /// <summary>
        /// Gets or sets Luminaire configurationData To Programmed
        /// </summary>
        public ILuminaire ConfigurationDataToBeProgrammed
        {
            get { return this.luminaireConfigurationDataToBeProgrammed; }
            set { this.luminaireConfigurationDataToBeProgrammed = value; }
        }

        /// <summary>
        /// Gets or sets LuminareResults
        /// </summary>
        public LuminaireResults LuminareResults
        {
            get { return this.luminaireResults; }
            set { this.luminaireResults = value; }
        }

        /// <summary>
        /// Gets CurrentProgrammingInterface
        /// </summary>
        public IProgrammer CurrentProgrammingInterface
        { 
            get { return this.currentProgrammingInterface; }
        }

        /// <summary>
        /// Gets devices Programmed
        /// </summary>
        public IList<ECGDetails> DevicesProgrammed
        {
            get { return this.devicesProgrammed; }
        }

        /// <summary>
        /// Gets Luminaire Passed Count
        /// </summary>
        public int LuminairePassedCount
        {
            get
            {
                // Without a loaded configuration and its ECG descriptions the count is always 0,
                // whatever value is stored.
                if ((this.luminaireConfigurationDataToBeProgrammed != null) && (this.luminaireConfigurationDataToBeProgrammed.ECGDescriptions != null))
                {
                    // Outside the writing/reading-completed states the last computed value is
                    // returned, so the count only changes once an operation has finished.
                    if (!this.IsWritingReadingCompleted(FiniteStateMachine.CurrentState.MyState))
                    {
                        return this.luminairePassedCount;
                    }

                    this.luminairePassedCount = 0;
                    this.luminairePassedCount = this.CalculatePassCount();
                    return this.luminairePassedCount;
                }

                return 0;
            }
        }

        /// <summary>
        /// Gets Luminaire Failed Count
        /// </summary>
        public int LuminaireFailedCount
        {
            get
            {
                // Always 0 when no configuration or ECG descriptions are loaded, even if failures
                // were counted before.
                if ((this.luminaireConfigurationDataToBeProgrammed != null) && (this.luminaireConfigurationDataToBeProgrammed.ECGDescriptions != null))
                {
                    // As with the passed count, the cached value is returned until writing or
                    // reading has completed.
                    if (!this.IsWritingReadingCompleted(FiniteStateMachine.CurrentState.MyState))
                    {
                        return this.luminaireFailedCount;
                    }

                    this.luminaireFailedCount = 0;
                    // A luminaire is counted as failed per group of ECGs sharing a GroupID, and
                    // only when at least one ECG in that group did not program successfully.
                    foreach (var ecgGroups in from device in this.devicesProgrammed group device by device.GroupID)
                    {
                        if (!ecgGroups.All(x => x.Status == ProgrammingStatus.ProgrammingSuccessful))
                        {
                            // Every ECG of the group is counted here, passed ones included, so a
                            // single failed ECG fails the whole luminaire it belongs to.
                            var totalEcgsFailed = ecgGroups.Count();
                            // Groups whose size is not a whole multiple of the ECGs per luminaire
                            // add nothing. Example: with 2 programmable ECGs per luminaire, a
                            // group of 4 with one failure adds 2 failed luminaires, while a group
                            // of 3 adds none.
                            if (totalEcgsFailed % this.luminaireConfigurationDataToBeProgrammed.ECGDescriptions.TotalProgrammableECGs == 0)
                            {
                                var numberOfLuminairesFailed = totalEcgsFailed / this.luminaireConfigurationDataToBeProgrammed.ECGDescriptions.TotalProgrammableECGs;

                                if (numberOfLuminairesFailed > 0)
                                {
                                    this.luminaireFailedCount = this.luminaireFailedCount + numberOfLuminairesFailed;
                                }
                            }
                        }
                    }

                    return this.luminaireFailedCount;
                }

                return 0;
            }
        }

        /// <summary>
        /// Gets a value indicating whether programmer hardware is connected or not
        /// </summary>
        public bool IsProgrammerConnected
        {
            get
            {
                if ((this.CurrentProgrammingInterface != null) && this.CurrentProgrammingInterface.IsConnected)
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether shortcircuit has happened or not
        /// </summary>
        public bool IsDaliShortCircuitDetected { get; set; }

        /// <summary>
        /// Gets LastProgrammedDeviceInfo
        /// </summary>
        public ECGDetails LastProgrammedDeviceInfo
        {
            get
            {
                return this.lastProgrammedDeiveInfo;
            }
        }

        /// <summary>
        /// Gets or sets non programming failures count
        /// </summary>
        public int NonProgrammingFailures { get; set; }

        /// <summary>
        /// Gets or sets programming failures count
        /// </summary>
        public int ProgrammingFailures { get; set; }

        /// <summary>
        /// Gets State
        /// </summary>
        public ProgrammingStates State
        {
            get { return FiniteStateMachine.CurrentState.MyState; }
        }

        /// <summary>
        /// Gets or sets the listofReportSummary
        /// </summary>
        public List<List<FeatureSummary>> ListofReportSummaryCollection
        {
            get { return this.listofReportSummaryCollection; }
            set { this.listofReportSummaryCollection = value; }
        }

        /// <summary>
        /// Gets or sets the listofReportSummary
        /// </summary>
        public List<FeatureSummary> ListofReportSummary
        {
            get { return this.listofReportSummary; }
            set { this.listofReportSummary = value; }
        }

        /// <summary>
        /// Gets the MapConfgiurationStatus instance which is having status of Mapping configuration and error message if any.
        /// </summary>
        /// <value>Wheather mapping succeeded or not</value>
        public MapConfigurationStatus MapConfigurationFailedStatus
        {
            get
            {
                return this.mapConfigurationFailedStatus;
            }
        }

        /// <summary>
        /// Gets or sets the programming Option Type
        /// </summary>
        /// <value>Programming type</value>
        public ApplicationConstants.ProgrammingOption ProgrammingOptionType
        {
            get
            {
                return this.programmingOptionType;
            }

            private set
            {
                this.programmingOptionType = value;
            }
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Sends the programming data of the configuration to be programmed to the subscribers of
        /// ProgrammingDataAPIParametersInfo, which open the cloud session whose id the programming
        /// results carry.
        /// </summary>
        public void GetSessionID()
        {
            if (ProgrammingDataAPIParametersInfo != null)
            {
                ProgrammingDataAPIParametersInfo(new ProgrammingDataAPIParameters(this.luminaireConfigurationDataToBeProgrammed, this.programmerTool, this.programmerVersion));
            }
        }

        /// <summary>
        /// Starts the count of programming results of a new session at zero.
        /// </summary>
        public void InitilizeProgrammingCounter()
        {
            this.programmingCounter = 0;
        }

        /// <summary>
        /// Load last Results
        /// </summary>
        /// <param name="configurationProgrammingData">configuration ProgrammingData</param>
        public void LoadResults(ILuminaire configurationProgrammingData)
        {
            this.luminaireResults = configurationProgrammingData.ProgrammingResults;
            if (this.luminaireResults != null)
            {
                foreach (LuminaireResults.ECGMetadata devicesprogrammed in this.luminaireResults.ECGMetadataCollection)
                {
                    ECGDescription filteredEcgDescription;

                    // Whether the configuration is DALI2 is decided from the first ECG description
                    // only. DALI2 results are matched by ModelID, others by GTIN, both together
                    // with firmware and hardware major version.
                    if (configurationProgrammingData != null && configurationProgrammingData.ECGDescriptions != null && configurationProgrammingData.ECGDescriptions.Count > 0 && configurationProgrammingData.ECGDescriptions[0].MetaData.InterfaceTypes.Contains(ProgInterfaceType.DALI2))
                    {
                        filteredEcgDescription = configurationProgrammingData.ECGDescriptions
                            .Where(x =>
                                x.MetaData.ModelID == devicesprogrammed.ModelID &&
                                x.MetaData.FW_Major == devicesprogrammed.FWMajor &&
                                x.MetaData.HW_Major == devicesprogrammed.HWMajor).FirstOrDefault();
                    }
                    else
                    {
                        filteredEcgDescription = configurationProgrammingData.ECGDescriptions?
                        .Where(x => x.MetaData.GTIN == devicesprogrammed.GTIN &&
                        x.MetaData.FW_Major == devicesprogrammed.FWMajor &&
                        x.MetaData.HW_Major == devicesprogrammed.HWMajor).FirstOrDefault();
                    }

                    foreach (LuminaireResults.ECG ecgCollection in devicesprogrammed.EcgInfo)
                    {
                        string deviceTypeName = string.Empty;
                        string basicCode = string.Empty;

                        ECGDetails currentEcg = new ECGDetails();

                        // When no description in the production file matches, the type name and
                        // basic code come from the compatibility information; if that is absent
                        // too, both stay empty strings.
                        if (filteredEcgDescription == null && DataModelHelper.Instance.DeviceCompatibilityInformation != null)
                        {
                            this.GetMatchingBCAndDeviceTypeNameofProgrammedECGDetails(devicesprogrammed, out deviceTypeName, out basicCode);
                        }
                        else if (filteredEcgDescription != null)
                        {
                            deviceTypeName = filteredEcgDescription.MetaData.DeviceTypeName;
                            basicCode = filteredEcgDescription.MetaData.BasicCode;
                        }
                       
                        currentEcg.DeviceType = deviceTypeName;
                        currentEcg.BasicCode = basicCode;
                        // Interface type, IDs and versions always come from the stored metadata;
                        // only the type name and basic code depend on the lookup above.
                        currentEcg.InterfaceType = devicesprogrammed.InterfaceType;
                        currentEcg.ModelID = devicesprogrammed.ModelID;
                        currentEcg.GTIN = devicesprogrammed.GTIN;
                        currentEcg.FWVersion = devicesprogrammed.FWMajor;
                        currentEcg.HWVersion = devicesprogrammed.HWMajor;
                        // Each ECG keeps its luminaire GroupID, which the failed count groups by.
                        currentEcg.GroupID = ecgCollection.GroupID;
                        currentEcg.SerialNumber = ecgCollection.SN;
                        // Any stored result text other than the exact name of
                        // ProgrammingSuccessful, null included, is loaded as a failure.
                        currentEcg.Status = (ecgCollection.Result == ProgrammingStatus.ProgrammingSuccessful.ToString()) ? ProgrammingStatus.ProgrammingSuccessful : ProgrammingStatus.ProgrammingFailure;

                        if (this.DevicesProgrammed == null)
                        {
                            this.devicesProgrammed = new List<ECGDetails>();
                        }

                        // Loaded results are appended to the existing list, so loading the same
                        // data twice adds its entries twice.
                        ProgrammingEngine.Instance.DevicesProgrammed.Add(currentEcg);
                    }
                }
            }
        }

        /// <summary>
        /// Get the result of matching basic code device type name of programmedecgdetails since productionfile only specifies the first matching device
        /// </summary>
        /// <param name="devicesprogrammed">ECG meta data</param>
        /// <param name="programmedECGDeviceTypeName">devicetypename of the mathcing bascicode</param>
        /// <param name="programmedECGBasicCode">basicoode of the matching devices</param>
        private void GetMatchingBCAndDeviceTypeNameofProgrammedECGDetails(LuminaireResults.ECGMetadata devicesprogrammed, out string programmedECGDeviceTypeName, out string programmedECGBasicCode)
        {
            // Both outputs end up null, not empty, when the compatibility data or its families are
            // missing.
            programmedECGDeviceTypeName = null;
            programmedECGBasicCode = null;
            if (devicesprogrammed != null && DataModelHelper.Instance.DeviceCompatibilityInformation != null && DataModelHelper.Instance.DeviceCompatibilityInformation.Families != null)
            {
                // Takes the first hardware variant, across all families and generations, that
                // holds a device with the same GTIN, firmware major and hardware major; the
                // numbers are compared in their string form.
                var filteredHWVariantto = (
                from e in
                     from family in DataModelHelper.Instance.DeviceCompatibilityInformation.Families.ListofFamily
                     from generation in family.ListofGeneration
                     select new { family, generation }
                from hwvariant in e.generation.ListofHWVariants
                from device in (from dev in hwvariant.ListofDevice
                                where (dev.GTIN == devicesprogrammed.GTIN.ToString()) && (dev.FW_Major == devicesprogrammed.FWMajor.ToString()) && (dev.HW_Major == devicesprogrammed.HWMajor.ToString())
                                select dev)
                select hwvariant).FirstOrDefault();

                if (filteredHWVariantto != null)
                {
                    programmedECGDeviceTypeName = filteredHWVariantto.HWVariantsType;

                    // The matching device is looked up again inside the chosen variant only to
                    // read its basic code.
                    Syrovio.Tuner4TRONIC.DataModel.Device filteredDevice = filteredHWVariantto.ListofDevice.FirstOrDefault(x => x.GTIN == devicesprogrammed.GTIN.ToString() && x.FW_Major == devicesprogrammed.FWMajor.ToString() && x.HW_Major == devicesprogrammed.HWMajor.ToString());

                    if (filteredDevice != null)
                    {
                        programmedECGBasicCode = filteredDevice.BasicCode;
                    }
                }
                else
                {
                    // Looser match that ignores the hardware major; it supplies only the device
                    // type name.
                    var hwVariantIgnoringHWMajor = (
                    from e in
                         from family in DataModelHelper.Instance.DeviceCompatibilityInformation.Families.ListofFamily
                         from generation in family.ListofGeneration
                         select new { family, generation }
                    from hwvariant in e.generation.ListofHWVariants
                    from device in (from dev in hwvariant.ListofDevice
                                    where dev.GTIN == devicesprogrammed.GTIN.ToString() && dev.FW_Major == devicesprogrammed.FWMajor.ToString()
                                    select dev)
                    select hwvariant).FirstOrDefault();

                    if (hwVariantIgnoringHWMajor != null)
                    {
                        programmedECGDeviceTypeName = hwVariantIgnoringHWMajor.HWVariantsType;
                    }

                    // The basic code is set to "Unknown" whenever the exact match fails, even if
                    // this looser match also found nothing.
                    programmedECGBasicCode = "Unknown";
                }
            }
        }

        /// <summary>
        /// Updates the batch size.
        /// </summary>
        /// <param name="size">BatchSize</param>
        public void UpdateBatchSize(long size)
        {
            // A missing results object is created with an empty metadata collection so later
            // results can be added to it.
            if (ProgrammingEngine.Instance.LuminareResults == null)
            {
                ProgrammingEngine.Instance.LuminareResults = new LuminaireResults() { MaxValue = size, ECGMetadataCollection = new List<LuminaireResults.ECGMetadata>() };
            }
            else
            {
                ProgrammingEngine.Instance.LuminareResults.MaxValue = size;
            }

            //// If the state is max batch size then we need to programming a new ECG
            //// so run the RefreshValidation which will trigger the validation again in the finite state machine
            if (FiniteStateMachine.CurrentState.MyState == ProgrammingStates.MaxBatchSizeReached)
            {
                FiniteStateMachine.CurrentState.Run(StateMachineAction.RefreshValidation);
            }
            else
            {
                //// If the max value is reached after programming luminare in newbathcsize case
                //// the finite state machine moves to max batch size state
                if (this.HasMaxBatchSizeReached())
                {                    
                    // Reached when the new size is already met by the pass count, e.g. lowering
                    // the size from 20 to 5 after 8 passes.
                    FiniteStateMachine.CurrentState = MaxBatchSizeReached.Instance();
                }
            }
        }

        /// <summary>
        /// Method which checks whether the MaxBatchSize is reached.
        /// </summary>
        /// <returns>true or false</returns>
        public bool HasMaxBatchSizeReached()
        {
            if (this.luminaireResults != null)
            {
                // A MaxValue of 0 means no batch limit, so the limit is never reported as reached.
                if (this.luminaireResults.MaxValue == 0)
                {
                    return false;
                }

                // Only passed luminaires count toward the limit. Example: MaxValue 10 with 10
                // passes returns true; 9 passes and 5 failures returns false.
                if (this.CalculatePassCount() >= this.luminaireResults.MaxValue)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        ///  Daliul the short circuit detected.it will stop programming if single programming or large scale programming go on 
        /// </summary>
        public void DaliShortCircuitDetected()
        {
            // Repeated reports of the same short circuit are ignored once that state has been
            // reached.
            if (FiniteStateMachine.CurrentState.MyState == ProgrammingStates.DaliShortCircuit)
            {
                return;
            }

            // In this file the flag is cleared only when the programmer reports DALINoShortCircuit
            // on detection or on reconnection.
            this.IsDaliShortCircuitDetected = true;
            FiniteStateMachine.CurrentState = StopProgrammingState.Instance();
        }

        /// <summary>
        /// To know weather programming is in progress or not
        /// </summary>
        /// <returns>true or false</returns>
        public bool IsAutoProgramming()
        {
            // Both mode checks require programming to have been initiated; when it has not,
            // neither auto nor manual is reported.
            return this.programmingInitiated && this.AutoProgramming;
        }

        /// <summary>
        /// To know weather programming is manual
        /// </summary>
        /// <returns>true or false</returns>
        public bool IsManualProgramming()
        {
            return this.programmingInitiated && !this.AutoProgramming;
        }

        /// <summary>
        /// Programing the configuration to device
        /// </summary>
        public void ProgramingConfigurationToDevice()
        {
            try
            {
                this.CleanupProgrammingThread();
                // Programming runs on its own thread so the calling thread is not blocked while
                // the device is written.
                this.programmingThread = new Thread(this.ProgramAsync);
                // On .NET Framework a new thread starts with the system culture unless a default
                // is set, so the application culture is applied before start to keep text and
                // number formatting consistent with the UI.
                this.programmingThread.CurrentCulture = this.programmingThread.CurrentUICulture = ApplicationConstants.CurrentCulture;
                this.programmingThread.Start();
            }
            catch (ThreadAbortException)
            {
            }
            catch (ThreadStartException)
            {
            }
        }

        /// <summary>
        /// programming Finished Successfully
        /// </summary>
        public void ProgrammingFinishedSuccessfully()
        {
            // Clearing the flag makes both IsAutoProgramming and IsManualProgramming return false.
            this.programmingInitiated = false;
        }

        /// <summary>
        /// Prorgammer Interface Detected
        /// </summary>
        public void ProgrammingInterfaceDetected()
        {
            // CurrentProgrammingInterface must be set before this is called. DALINotDetected and
            // DALINoAddress leave the engine state unchanged.
            switch (this.CurrentProgrammingInterface.State)
            {
                case ProgrammerStates.DALIShortCircuit:
                    this.DaliShortCircuitDetected();
                    break;
                case ProgrammerStates.DALINoShortCircuit:
                    this.IsDaliShortCircuitDetected = false;
                    this.ProgrammerIsOnline();
                    break;
                // NotDefined brings the programmer online without touching the short-circuit flag.
                case ProgrammerStates.NotDefined:
                    this.ProgrammerIsOnline();
                    break;
                case ProgrammerStates.DALINotDetected:
                case ProgrammerStates.DALINoAddress:
                default:
                    break;
            }
        }

        /// <summary>
        /// Prorgammer Interface Reconnected
        /// </summary>
        public void ProgrammingInterfaceReconnected()
        {
            switch (this.CurrentProgrammingInterface.State)
            {
                case ProgrammerStates.DALIShortCircuit:
                    this.DaliShortCircuitDetected();
                    break;
                // Unlike first detection, a reconnect with the bus free resumes from the state
                // held before the programmer was lost instead of starting over from online.
                case ProgrammerStates.DALINoShortCircuit:
                    this.IsDaliShortCircuitDetected = false;
                    this.ContinueFromPreviousState();
                    break;
                // A reconnect with an undefined bus state goes online fresh rather than resuming.
                case ProgrammerStates.NotDefined:
                    this.ProgrammerIsOnline();
                    break;
                case ProgrammerStates.DALINotDetected:
                case ProgrammerStates.DALINoAddress:
                default:
                    break;
            }
        }

        /// <summary>
        /// Programmer Interface Removed
        /// </summary>
        public void ProgrammingInterfaceRemoved()
        {
            // Handlers are detached while the old interface reference is still available, before
            // it is cleared.
            this.UnSubscribeProgrammerEvents();
            this.UnSubscribeProgrammerStatusChangeEvents();
            this.currentProgrammingInterface = null;
            // A failure is counted here only if programming was running with no device selected
            // yet.
            if (this.programmingInitiated && (this.currentProgrammingDeviceInfo == null))
            {
                this.ProgrammingFailures = this.ProgrammingFailures + 1;
            }

            // Kept so that this code, not a plain disconnect status, is reported for the failed
            // programming.
            this.programmingStatusReturnCode = ReturnCode.DeviceRemovedDuringProgramming;

            this.UpdateCurrentProgrammingStatusAndReturnCode(ProgrammingStatus.ProgrammingFailure, this.programmingStatusReturnCode);

            this.StopPollingForECGConnectionStatus();
            FiniteStateMachine.CurrentState.Run(StateMachineAction.HWProgrammerRemoved);
        }
        #endregion
    }
}
