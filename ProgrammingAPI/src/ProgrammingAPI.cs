/*
 * Loads a luminaire production file, connects a compatible programming interface, then programs
 * the control gear or writes and reads single parameters through the shared ProgrammingEngine and
 * ProgrammingInterfaceManager. State lives in static fields: the loaded description and file name,
 * settings taken from the file or from the caller, a one-shot write callback, and a ReadState that
 * tells the shared scan handlers which request they serve. Programming and parameter calls need a
 * loaded file. The loading methods block on interface-scan and cloud-lookup waits; everything else
 * reports its results later, through the public events and the callback.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Syrovio.Tuner4TRONIC.Common;
using Syrovio.Tuner4TRONIC.DataModel;
using Syrovio.Tuner4TRONIC.BL;
using Syrovio.Tools.Logging;
using System.Diagnostics;
using System.Globalization;
using System.IO.Ports;
using System.Reflection;
using Syrovio.Tuner4TRONIC.Communication;
using Syrovio.Tuner4TRONIC.Communication.StateMachine;
using Syrovio.Tuner4TRONIC.T4TCloudServices;

namespace ProgrammingAPI
{
    public static class ProgrammingAPI
    {
        /// <summary>
        /// Device list for QueryDeviceInfo. It is cleared at the start of each query and filled by
        /// LuminaireDevice_ECGScanCompleted when exactly one ECG is present, and that same list
        /// instance is handed to DeviceInfoReceived. LuminaireDevice_AddresingCompleted builds a
        /// local list of the same name instead of using this one.
        /// </summary>
        private static List<ECGInfo> ecgs = new List<ECGInfo>();
        /// <summary>
        /// One-shot result sink. The Program overloads store it, and RaiseWriteCallBack invokes it
        /// once and then sets it to null, so any later result is dropped until the next Program
        /// call stores a callback again. QueryDeviceInfo and Abort never store one, so they report
        /// through it only while an unused callback from an earlier Program call is still stored.
        /// </summary>
        private static WriteCompleteCallback writeCompleteCallback = null;
        /// <summary>
        /// Tells the scan and addressing handlers which request is running. QueryDeviceInfo sets
        /// Identify, the read path sets StartDeviceIdentification inside its task,
        /// HandleSetParameter sets None, and the identify handlers return it to Ready once they
        /// have answered. The identify handlers, and the connected branch of the read-path scan
        /// handler, ignore events that arrive under another state.
        /// </summary>
        private static ReadState currentstate = ReadState.Ready;
        /// <summary>
        /// The loaded production description. It is null before a successful load and is reset to
        /// null by ClearLocalCache at the start of every load. LoadLuminaireProduction receives
        /// this field as its out argument, so loading writes it in place. Most checks in the class
        /// depend on it being non-null.
        /// </summary>
        private static LuminaireDescription luminaireProductionDM;
        /// <summary>
        /// Path of the loaded production file. It is set before the file is checked for existence
        /// or extension, so it can hold a path whose load failed. It is used by the read-only
        /// checks, the StartProgramming calls, label printing setup and SaveWorkflowResults.
        /// </summary>
        private static string luminaireProductionFileName;
        /// <summary>
        /// Read only by RaiseWriteCallBack: when this is Reprogrammed and a successful result comes
        /// from a DALI interface, that method adds a two-second pause.
        /// </summary>
        private static ApplicationConstants.ProgrammingOption programmingOptionType = ApplicationConstants.ProgrammingOption.First;
        /// <summary>
        /// Signalled by the read-path handlers: scan result, multiple ECGs, engine stopped and
        /// power-on report. StartDeviceIdentification's task waits up to 10 seconds on it and
        /// reports DeviceNotFound if no signal arrives. Because it is auto-reset, one Set releases
        /// exactly one wait.
        /// </summary>
        private static AutoResetEvent scanInformationReceivedEvent = new AutoResetEvent(false);
        /// <summary>
        /// Which value the read path fetches once the scanned ECG matches the file. The query
        /// methods set it before the scan starts, and DeviceIdentification_ECGScanCompleted reads
        /// it.
        /// </summary>
        private static ApplicationConstants.ParameterType parameterTypeToRead = ApplicationConstants.ParameterType.TuningFactorCurrent;
        private static Queue<byte> listOfShotAddressFound = new Queue<byte>();
        /// <summary>
        /// App-folder path of the luminaire image. ImageHandlingOnOPenConfiguration sets it,
        /// ClearLocalCache empties it, and Luminaire_Image exposes it.
        /// </summary>
        private static string luminaireImage = string.Empty;
        private static bool programSettingRework;
        /// <summary>
        /// Unlock code handed to StartProgramming. It comes from the file's Rework section
        /// (UpdateProgrammingSettingsFromFile) or from the caller's oemcode
        /// (OverwriteProgrammingSettings). The values "0", "0000" and "0x00000000" count as no code
        /// when the global settings are written.
        /// </summary>
        private static string programSettingUnlockCode;
        /// <summary>
        /// Serializes the reset decision in
        /// ProgrammingInterfaceManager_ProgrammingInterfacesChanged when change notifications
        /// overlap.
        /// </summary>
        private static object lockPIChangeEvent = new object();
        /// <summary>
        /// Programming settings passed to StartProgramming. Loading a file sets them from its
        /// metadata. The Program overload with explicit flags replaces them, unless the file locks
        /// the settings.
        /// </summary>
        private static bool programmingSettingUseOEMInFile;
        private static bool programmingSettingDisableFamilyProgramming;
        private static bool programmingSettingEnableSingleProgramming = true;
        /// <summary>
        /// True when the file's metadata locks the settings. OverwriteProgrammingSettings then
        /// ignores the caller's flags and unlock code, and UpdateGlobalProgrammingSettingsFromFile
        /// leaves the global lock status and unlock code untouched.
        /// </summary>
        private static bool programmingSettingLocked;
        private static bool programmingSettingVerify;
        /// <summary>
        /// POWER_ON when the file's OEM password type is the powered one, otherwise POWER_OFF_ON.
        /// Only the full-programming StartProgramming call receives it.
        /// </summary>
        private static ApplicationConstants.ProgrammingModes programmingSettingProgrammingMode;
        /// <summary>
        /// True while a single-parameter write runs (InitiateProgrammingParameter) and false for
        /// full programming (InitiateProgramming). ProgrammingStateChanged checks it to report
        /// success and disconnects through WriteParameterStatus instead of the callback, and
        /// ProgrammingProgressChanged suppresses progress while it is set.
        /// </summary>
        private static bool programParameter = false;
        /// <summary>
        /// Set by the setters when the requested value lay outside the feature's range and was
        /// clamped. A successful write then reports ValueClipped instead of Success. Each clamping
        /// setter clears it before checking the range.
        /// </summary>
        private static bool programParameterClipped = false;
        /// <summary>
        /// The value sent in the last single-parameter write, after clamping. Its ToString text is
        /// echoed back in the write status.
        /// </summary>
        private static dynamic programParameterValue = null;
        /// <summary>
        /// Opens, upgrades and saves production files. ValidateProductionFile and
        /// SaveWorkflowResults share this one instance.
        /// </summary>
        private static LuminaireProductionBL luminaireProductionBL = new LuminaireProductionBL();
        /// <summary>
        /// Held around SaveWorkflowResults, so two state-change events that both end a run cannot
        /// save the workflow file at the same time.
        /// </summary>
        private static object lockSaveWorkflowEvent = new object();
        /// <summary>
        /// Released by the interface-change handler on NoChangesDetected. LoadLuminaireProduction
        /// resets it before scanning, so its initial signalled state cannot satisfy that wait.
        /// </summary>
        private static AutoResetEvent isProgrammingInterfaceConnected = new AutoResetEvent(true);
        /// <summary>
        /// Public wait handle for the cloud company lookup. GetCompanyID resets it and waits up to
        /// five seconds on it, and CompanyId_Received sets it.
        /// </summary>
        public static AutoResetEvent getCompanyIdEvent = new AutoResetEvent(false);

        /// <summary>
        /// Request markers for the shared scan and addressing handlers; see currentstate for which
        /// methods set which value.
        /// </summary>
        private enum ReadState
        {
            Ready,
            Scan,
            StartDeviceIdentification,
            ReadConfiguration,
            Identify,
            None
        }

        /// <summary>
        /// Provides Version of Programming API
        /// </summary>
        public static string Version
        {
            get
            {
                // Taken from the file version of the executing assembly, not its assembly version
                // (GetCompanyID sends the latter). The guarded entry points pass it to
                // Helper.IsExpired.
                return FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location).FileVersion;
            }
        }

        /// <summary>
        /// Provides Luminaire Image
        /// </summary>
        public static List<string> EcgImage
        {
            // App-folder paths of the ECG images, in the order of the ECG descriptions that had an
            // extracted image. ImageHandlingOnOPenConfiguration sets it, and SaveWorkflowResults
            // appends these paths after the luminaire image.
            get;
            set;
        }

        /// <summary>
        /// Read-only view of the loaded description; null while no file is loaded.
        /// </summary>
        public static ILuminaire LuminaireProductionDM
        {
            get { return luminaireProductionDM; }
        }

        /// <summary>
        /// Provides Luminaire Programming Interface Type
        /// </summary>
        public static ApplicationConstants.ProgInterfaceType Luminaire_ProgrammingInterfaceType
        {
            get
            {
                // With no file or no ECG list, the result is NotAvailable. Only the first ECG
                // description is consulted.
                if (luminaireProductionDM == null || luminaireProductionDM.ECGDescriptions == null)
                {
                    return ApplicationConstants.ProgInterfaceType.NotAvailable;
                }

                // A single OSRSER or NFC entry is returned as is. In every other case the first
                // listed type wins, so [DALI, NFC] yields DALI. With exactly one entry, all three
                // returns give that same entry.
                if (luminaireProductionDM.ECGDescriptions.First().MetaData.InterfaceTypes.Count() == 1 && luminaireProductionDM.ECGDescriptions.First().MetaData.InterfaceTypes.Contains(ApplicationConstants.ProgInterfaceType.OSRSER))
                {
                    return ApplicationConstants.ProgInterfaceType.OSRSER;
                }
                else if (luminaireProductionDM.ECGDescriptions.First().MetaData.InterfaceTypes.Count() == 1 && luminaireProductionDM.ECGDescriptions.First().MetaData.InterfaceTypes.Contains(ApplicationConstants.ProgInterfaceType.NFC))
                {
                    return ApplicationConstants.ProgInterfaceType.NFC;
                }

                return luminaireProductionDM.ECGDescriptions.First().MetaData.InterfaceTypes[0];
            }
        }

        /// <summary>
        /// When true, the setters start a programming run for just that parameter at once. When
        /// false, they only store the value in the matching property of the loaded description and
        /// raise no status event.
        /// </summary>
        public static bool IsDirectProgrammingEnabled { get; set; }
        /// <summary>
        /// Queries device connected to any of the available Programming Interfaces
        /// </summary>
        /// 

        public static void QueryDeviceInfo()
        {
            // Cleared first so ECGs from an earlier identification are not reported again.
            ecgs.Clear();           
            // Most public operations force en-US on the calling thread, so numbers parsed or
            // turned into text on that thread use '.' decimals whatever the machine's culture.
            Thread.CurrentThread.CurrentCulture = Thread.CurrentThread.CurrentUICulture = new CultureInfo("en-US");
            // Expiry is reported through the write callback, which QueryDeviceInfo does not store.
            // It reaches a caller only if a Program call left an unused callback, and no
            // DeviceInfoReceived is raised in this case.
            if (Helper.IsExpired(Version))
            {
                RaiseWriteCallBack(ApplicationConstants.ReturnCode.T4TExpired);
                return;
            }
            // Each failure below raises DeviceInfoReceived with null. The status event raised
            // before it fires only while a session runs. So in the no-file, no-programmer and
            // driver-error cases outside a session, subscribers see only the null list.
            if (IsProgramming())
            {
                RaiseProgrammingStatusChanged(ApplicationConstants.ReturnCode.LuminaireProgramming);
                RaiseDeviceInfoReceived(null);
                return;
            }

            if (luminaireProductionDM == null)
            {
                RaiseProgrammingStatusChanged(ApplicationConstants.ReturnCode.LuminaireProgramming);
                RaiseDeviceInfoReceived(null);
                return;
            }

            if (ProgrammingInterfaceManager.ActiveProgrammer == null)
            {
                RaiseProgrammingStatusChanged(ApplicationConstants.ReturnCode.DeviceNotFound);
                RaiseDeviceInfoReceived(null);
                return;
            }

            if (ProgrammingInterfaceManager.ActiveProgrammer.ErrorCode != ApplicationConstants.PIErrorCode.NoError)
            {
                RaiseProgrammingStatusChanged(ApplicationConstants.ReturnCode.PIDriverException);
                RaiseDeviceInfoReceived(null);
                return;
            }
            // Identification needs both the engine's current interface and a connected active
            // programmer. Without them, the caller just gets a null device list.
            if (ProgrammingInterfaceManager.ActiveProgrammer != null && ProgrammingEngine.Instance.CurrentProgrammingInterface != null && ProgrammingInterfaceManager.ActiveProgrammer.IsConnected)
            {
                // Set before the handlers are attached and identification starts, so the first
                // result already passes their Identify check.
                currentstate = ReadState.Identify;
                RegisterECGIdentificationEvents();

                // Results arrive asynchronously. LuminaireDevice_ECGScanCompleted answers when
                // exactly one ECG is present or none is connected, and
                // LuminaireDevice_AddresingCompleted answers after a successful addressing. Each
                // returns currentstate to Ready and raises DeviceInfoReceived.
                ProgrammingEngine.Instance.CurrentProgrammingInterface.LuminaireDevice.IdentifyECGsConnected(luminaireProductionDM, true);                                
            }
            else
            {
                RaiseDeviceInfoReceived(null);
            }
        }    

        public static ApplicationConstants.ReturnCode LoadProductionFile(string fileName, Helper.InterfaceType interfaceType, string deviceId)
        {
            uint decValue = 0;

            // For NFC the id may be given in the hex form returned by GetInterfaceBasedOnDeviceId.
            // It is turned into the decimal text that interfaces are matched on: the text after
            // the last 'x' is parsed as hex, so "0x1A2B" becomes "6699" and "FF" becomes "255".
            if (!string.IsNullOrEmpty(deviceId) && interfaceType == Helper.InterfaceType.NFC)
            {
                try
                {
                    decValue = UInt32.Parse(deviceId.Split('x').Last(), NumberStyles.HexNumber);     
                    deviceId = decValue.ToString(); 
                }
                catch (Exception)
                {
                    // An id that cannot be parsed, or is above 0xFFFFFFFF (e.g. "0xZZ"), becomes
                    // empty. ConnectPIBasdOnInterfaceTypeandDeviceID then matches NFC interfaces
                    // by type only.
                    deviceId = string.Empty;
                }
            }           

            Thread.CurrentThread.CurrentCulture = Thread.CurrentThread.CurrentUICulture = new CultureInfo("en-US");

            if (Helper.IsExpired(Version))
            {              
                // In this method the checks return codes synchronously instead of raising events.
                return ApplicationConstants.ReturnCode.T4TExpired;
            }

            if (IsProgramming())
            {
                return ApplicationConstants.ReturnCode.OperationNotAvailable;
            }

            // Drops the previous description, image and unlock settings before anything is loaded,
            // so a load that fails early leaves no file loaded.
            ClearLocalCache();

            // Load supported compatibility file
            try
            {
                // The device compatibility list lives in Family\Devices.xml next to the
                // executable. Any failure to read it is swallowed, and loading continues with the
                // previously held compatibility information.
                string devicesXmlPath = Path.Combine(ApplicationConstants.ApplicationExecutablePath, @"Family", @"Devices.xml");

                if (!string.IsNullOrWhiteSpace(devicesXmlPath))
                {
                    DataModelHelper.Instance.DeviceCompatibilityInformation = ECGCompatibilityBL.Instance.Open(devicesXmlPath);
                }
            }
            catch (Exception)
            {
            }
            // AUTO loads the file and then connects whichever single interface fits it, through
            // ConnectProgrammingInterface.
            if (interfaceType == Helper.InterfaceType.AUTO)
            {
                return (LoadLuminaireProduction(fileName, true, out luminaireProductionDM, interfaceType, deviceId));
            }
            else
            {
                // A named interface type loads without connecting. It then checks that type
                // against the file and connects the interface matching deviceId.
                ApplicationConstants.ReturnCode loadproductionfile = LoadLuminaireProduction(fileName, false, out luminaireProductionDM, interfaceType);

                if (loadproductionfile != ApplicationConstants.ReturnCode.Success)
                {
                    return loadproductionfile;
                }
                else if (luminaireProductionDM == null)
                {
                    return ApplicationConstants.ReturnCode.PIDriverException;
                }

                ApplicationConstants.ReturnCode validinterfacecode = ValidatePI(deviceId, interfaceType);

                // Runs whatever ValidatePI returned. Every NFC reader other than the active
                // programmer is disconnected, and all of them are when none is active.
                ReleaseDetectedNFCReader();

                return validinterfacecode;
            }
        }

        /// <summary>
        /// Returns the identifiers of the validated interfaces
        /// </summary>
        /// <param name="interfaceType"></param>
        /// <returns></returns>
        public static List<string> GetInterfaceBasedOnDeviceId(Helper.InterfaceType interfaceType)
        {
            // Rebuilds the interface list from scratch with a full reset and Write-mode
            // initialisation, which also detaches this class's interface and state handlers. A
            // null result means that step threw.
            if(LoadConnectedInterfacesList() != ApplicationConstants.ReturnCode.Success) 
            {
                return null;
            }
            //If Dali Selected then Serial Number of type uint should be returned as string
            if (interfaceType == Helper.InterfaceType.DALI)
            {
                // DALI interfaces are listed by name, and NFC readers by their device id in "0x"
                // hex form, which LoadProductionFile accepts back as deviceId.
                return ProgrammingInterfaceManager.ValidProgrammingInterfaces.OfType<IDaliUnit>().Select(x => x.Name).ToList();                
            }
            else if (interfaceType == Helper.InterfaceType.NFC)
            {
                return ProgrammingInterfaceManager.ValidProgrammingInterfaces.OfType<INFCUnit>().Select(x => GetHexValue(x.DeviceID)).ToList();
            }
            // If Serial Selected Returning all available Serial Ports
            else if (interfaceType == Helper.InterfaceType.OSRSER)
            {
                // For serial, the operating system's port names are listed directly, not the
                // validated interfaces. AUTO and any other type give null.
                return SerialPort.GetPortNames().ToList();
            }
            return null;
        }

        /// <summary>
        /// Turns decimal id text into "0x" plus uppercase hex without padding: "6699" gives
        /// "0x1A2B" and "10" gives "0xA". Text that is not a uint, such as a negative or
        /// non-numeric value, gives an empty string.
        /// </summary>
        private static string GetHexValue(string uintValueAsString)
        {
            string retValue = string.Empty;
            try
            {
                retValue = string.Format("0x{0}", Convert.ToUInt32(uintValueAsString).ToString("X"));
            }
            catch (Exception)
            {
            }
            return retValue;
        }
        /// <summary>
        /// Checks Luminaire is being Programmed or Not
        /// </summary>
        /// <returns></returns>
        public static bool IsProgramming()
        {
            // True while the engine runs either an automatic or a manual programming session. It
            // gates nearly every entry point and all status events.
            return (ProgrammingEngine.Instance.IsAutoProgramming() || ProgrammingEngine.Instance.IsManualProgramming());
        }

        public static void StartDeviceCommunication()
        {
            // Initialises the interface manager in Write mode. LoadConnectedInterfacesList calls
            // it after a full reset.
            ProgrammingInterfaceManager.Initialize(ApplicationConstants.AppModes.Write);
        }

        /// <summary>
        /// Program
        /// </summary>        
        /// <param name="verifyProgramming">Boolean input for Verify Programming</param>
        /// <param name="enableSingleProgramming">Boolean input for Enable Single Programming</param>
        /// <param name="disableFamilyProgramming">Boolean input for Disable Family Programming</param>  
        public static void Program(ushort oemcode, bool verifyProgramming, bool enableSingleProgramming, bool disableFamilyProgramming, WriteCompleteCallback callback)
        {
            // The numeric code becomes its decimal text. Unless the file locks settings, 0 arrives
            // as "0", which UpdateGlobalProgrammingSettingsFromFile treats as no unlock code,
            // while 1234 becomes "1234" and sets the lock status.
            Program(oemcode.ToString(), verifyProgramming, enableSingleProgramming, disableFamilyProgramming, callback);
        }

        public static void RegisterForProgrammingInterfaceEvents()
        {
            // Each subscription is removed before it is added, so repeated calls leave exactly one
            // handler per event. Removing a handler that is not attached does nothing.
            ProgrammingInterfaceManager.ProgrammingInterfacesChanged -= new Action<ApplicationConstants.PIChangeType>(ProgrammingInterfaceManager_ProgrammingInterfacesChanged);
            ProgrammingInterfaceManager.ProgrammingInterfacesChanged += new Action<ApplicationConstants.PIChangeType>(ProgrammingInterfaceManager_ProgrammingInterfacesChanged);


            ProgrammingInterfaceManager.ActiveProgrammerDetected -= new ProgrammerConnectedHandler(ProgrammingInterfaceManager_ActiveProgrammerDetected);
            ProgrammingInterfaceManager.ActiveProgrammerDetected += new ProgrammerConnectedHandler(ProgrammingInterfaceManager_ActiveProgrammerDetected);

            ProgrammingInterfaceManager.ActiveProgrammerRemoved -= new ProgrammerConnectedHandler(ProgrammingInterfaceManager_ActiveProgrammerRemoved);
            ProgrammingInterfaceManager.ActiveProgrammerRemoved += new ProgrammerConnectedHandler(ProgrammingInterfaceManager_ActiveProgrammerRemoved);

            ProgrammingInterfaceManager.ConnectionFailed -= new ProgrammerConnectedHandler(ProgrammingInterfaceManager_ConnectionFailed);
            ProgrammingInterfaceManager.ConnectionFailed += new ProgrammerConnectedHandler(ProgrammingInterfaceManager_ConnectionFailed);
        }

        /// <summary>
        /// Loads the Production File
        /// </summary>
        /// <param name="fileName">string input for File Path</param>
        /// <returns>ReturnCode</returns>
        public static ApplicationConstants.ReturnCode LoadProductionFile(string fileName)
        {
            // Same flow as the AUTO branch of the other overload, without a device id.
            Thread.CurrentThread.CurrentCulture = Thread.CurrentThread.CurrentUICulture = new CultureInfo("en-US");

            if (Helper.IsExpired(Version))
            {              
                return ApplicationConstants.ReturnCode.T4TExpired;
            }

            if (IsProgramming())
            {
                return ApplicationConstants.ReturnCode.OperationNotAvailable;
            }

            ClearLocalCache();

            // Load supported compatibility file
            try
            {
                string devicesXmlPath = Path.Combine(ApplicationConstants.ApplicationExecutablePath, @"Family", @"Devices.xml");

                if (!string.IsNullOrWhiteSpace(devicesXmlPath))
                {
                    DataModelHelper.Instance.DeviceCompatibilityInformation = ECGCompatibilityBL.Instance.Open(devicesXmlPath);
                }
            }
            catch (Exception)
            {
            }

            // Passes the field as the out argument and asks for auto-connection, so the returned
            // code can come from ConnectProgrammingInterface.
            return (LoadLuminaireProduction(fileName, true, out luminaireProductionDM, Helper.InterfaceType.AUTO));
        }

        /// <summary>
        /// Program
        /// </summary>
        /// <param name="callback">WriteCompleteCallback</param>
        public static void Program(WriteCompleteCallback callback)
        {
            Thread.CurrentThread.CurrentCulture = Thread.CurrentThread.CurrentUICulture = new CultureInfo("en-US");
            writeCompleteCallback = callback;

            if (Helper.IsExpired(Version))
            {
                RaiseWriteCallBack(ApplicationConstants.ReturnCode.T4TExpired);
                return;
            }

            // Without a loaded file the result is LuminaireProgramming, delivered through the
            // callback just stored.
            if (luminaireProductionDM == null)
            {
                RaiseWriteCallBack(ApplicationConstants.ReturnCode.LuminaireProgramming);
                return;
            }
            // The callback is stored before the expiry and no-file checks, so those two
            // failures go to this caller's callback.
            writeCompleteCallback = callback;

            // With a writable file, the limit is checked against the results the engine already
            // holds. With a read-only file, the results are first reset and reloaded from the
            // loaded description, so the check sees only the counts that description carries.
            if (!ApplicationConstants.CheckFileIsReadOnly(luminaireProductionFileName))
            {
                if (ProgrammingEngine.Instance.HasMaxBatchSizeReached())
                {
                    RaiseWriteCallBack(ApplicationConstants.ReturnCode.ProgramLimitReached);
                    return;
                }
            }
            else
            {
                ProgrammingEngine.Instance.ResetResults(true);
                ProgrammingEngine.Instance.LoadResults(luminaireProductionDM);

                if (ProgrammingEngine.Instance.HasMaxBatchSizeReached())
                {
                    RaiseWriteCallBack(ApplicationConstants.ReturnCode.ProgramLimitReached);
                    return;
                }
            }

            // Reapplies the file's settings, discarding any flags that an earlier call to the
            // overload with explicit flags had set.
            if (luminaireProductionDM != null)
            {
                UpdateProgrammingSettingsFromFile(luminaireProductionDM.MetaData);
            }

            // The remaining checks and the engine start happen in InitiateProgramming. The outcome
            // reaches the callback from ProgrammingStateChanged.
            InitiateProgramming();
        }

        private static ApplicationConstants.ReturnCode ConnectProgrammingInterface()
        {
            // Used by the auto-connect load path. Failures are reported through the status event
            // (during a session only), the write callback and the return value.
            if (luminaireProductionDM == null)
            {
                return ApplicationConstants.ReturnCode.PIDriverException;
            }

            // Only the first ECG description's interface types decide compatibility.
            ECGDescription ecgSelected = luminaireProductionDM.ECGDescriptions[0];

            if (ProgrammingInterfaceManager.ValidProgrammingInterfaces != null && ProgrammingInterfaceManager.ValidProgrammingInterfaces.Count > 0)
            {
                // Keeps the validated interfaces whose type the first ECG supports. For example, a
                // file listing DALI, with one DALI and one NFC interface present, leaves one
                // candidate.
                IEnumerable<IProgrammer> interfaceForCurrentCofiguration = ProgrammingInterfaceManager.ValidProgrammingInterfaces.Where(x => ApplicationHelper.CompareInterfaceType(x.InterfaceType, ecgSelected.MetaData.InterfaceTypes));

                // Materialised once, so the count and selection below do not re-run the filter.
                IProgrammer[] currentProgrammer = interfaceForCurrentCofiguration as IProgrammer[] ?? interfaceForCurrentCofiguration.ToArray();
                // Exactly one candidate is connected. ProgrammingInterfaceConnectionState maps a
                // failed connect, or a connected interface with an error code, to
                // FirmwareDownloadRequired or PIDriverException.
                if (currentProgrammer.Count() == 1)
                {
                    if (!ProgrammingInterfaceManager.Connect(currentProgrammer.First()))
                    {
                        return ProgrammingInterfaceConnectionState(false);
                    }
                    else
                    {
                        return ProgrammingInterfaceConnectionState(true);
                    }
                }
                else if (currentProgrammer.Count() > 1)
                {
                    RaiseProgrammingStatusChanged(ApplicationConstants.ReturnCode.MoreThanOneCompatiblePIDetected);
                    RaiseWriteCallBack(ApplicationConstants.ReturnCode.MoreThanOneCompatiblePIDetected);
                    return ApplicationConstants.ReturnCode.MoreThanOneCompatiblePIDetected;
                }
                else if (!currentProgrammer.Any())
                {
                    RaiseProgrammingStatusChanged(ApplicationConstants.ReturnCode.SelectedLuminaireNotCompatibleWithPI);
                    RaiseWriteCallBack(ApplicationConstants.ReturnCode.SelectedLuminaireNotCompatibleWithPI);
                    return ApplicationConstants.ReturnCode.SelectedLuminaireNotCompatibleWithPI;
                }
            }
            else
            {
                // Reached when no interface was validated at all. If some detected interface
                // reports a firmware version above zero that is not supported, the caller is told
                // a firmware download is required; interfaces reporting version 0 do not count.
                // Anything else ends as DeviceNotFound.
                if (ProgrammingInterfaceManager.ProgrammingInterfaces.Any(x => x.FWVersion > 0 && x.FWVersionSupported == false))
                {
                    RaiseProgrammingStatusChanged(ApplicationConstants.ReturnCode.FirmwareDownloadRequired);
                    RaiseWriteCallBack(ApplicationConstants.ReturnCode.FirmwareDownloadRequired);
                    return ApplicationConstants.ReturnCode.FirmwareDownloadRequired;
                }
            }
            return ApplicationConstants.ReturnCode.DeviceNotFound;
        }

        #region Set/Query Parameter Methods
        /// <summary>
        /// Returns the Image of the Luminaire
        /// </summary>
        public static string Luminaire_Image
        {
            get
            {
                // Returns an empty string, not null, when no file or no metadata is loaded. The
                // metadata getters below use the same guard.
                if (luminaireProductionDM == null || luminaireProductionDM.MetaData == null)
                {
                    return string.Empty;
                }

                return luminaireImage;
            }
        }

        /// <summary>
        /// Returns the Luminaire Name
        /// </summary>
        public static string Luminaire_Name
        {
            get
            {
                if (luminaireProductionDM == null || luminaireProductionDM.MetaData == null)
                {
                    return string.Empty;
                }

                return luminaireProductionDM.MetaData.LuminaireName;
            }
        }

        /// <summary>
        /// Returns the Luminaire Customer Project
        /// </summary>
        public static string Luminaire_CustomerProject
        {
            get
            {
                if (luminaireProductionDM == null || luminaireProductionDM.MetaData == null)
                {
                    return string.Empty;
                }

                return luminaireProductionDM.MetaData.Customer;
            }
        }

        /// <summary>
        /// Returns the Luminaire Order Code
        /// </summary>
        public static string Luminaire_OrderCode
        {
            get
            {
                if (luminaireProductionDM == null || luminaireProductionDM.MetaData == null)
                {
                    return string.Empty;
                }

                return luminaireProductionDM.MetaData.OrderNumber;
            }
        }

        /// <summary>
        /// Returns the Luminaire Description
        /// </summary>
        public static string Luminaire_Description
        {
            get
            {
                if (luminaireProductionDM == null || luminaireProductionDM.MetaData == null)
                {
                    return string.Empty;
                }

                return luminaireProductionDM.MetaData.Description;
            }
        }
        /// <summary>
        /// Returns the Luminaire Configurations
        /// </summary>
        public static IEnumerable<LuminaireConfigurationInfo> Luminaire_Configuration
        {
            get
            {
                // An iterator, so the description is read when the sequence is enumerated, not
                // when the property is read. Enumerating after another file loads gives that
                // file's configurations. No file or no ECG list yields an empty sequence.
                if (luminaireProductionDM != null)
                {
                    if (luminaireProductionDM.ECGDescriptions == null)
                    {
                        yield break;
                    }

                    foreach (var item in luminaireProductionDM.ECGDescriptions)
                    {
                        // One entry per ECG description. GTIN and ModelID become text, and
                        // Multiplicity takes MultiplicityCount.
                        yield return new LuminaireConfigurationInfo()
                        {
                            GTIN = item.MetaData.GTIN.ToString(),
                            BasicCode = item.MetaData.BasicCode,
                            NAEDCode = item.MetaData.NAED,
                            ModelID = item.MetaData.ModelID.ToString(),
                            Multiplicity = item.MetaData.MultiplicityCount
                        };
                    }                    
                }
            }
        }

        /// <summary>
        /// Returns the Luminaire Configuration ID
        /// </summary>
        public static string Config_ID
        {
            get
            {
                // Config ID is optional in the metadata, so all three levels are checked before ID
                // is read.
                if (luminaireProductionDM == null 
                    || luminaireProductionDM.MetaData == null
                    || luminaireProductionDM.MetaData.ConfigID == null)
                {
                    return string.Empty;
                }

                return luminaireProductionDM.MetaData.ConfigID.ID;
            }
        }
        #endregion Set/Query Parameter Methods

        /// <summary>
        /// Program
        /// </summary>
        /// <param name="masterKey">String input for Master Key</param>       
        /// <param name="verifyProgramming">Boolean input for Verify Programming</param>
        /// <param name="enableSingleProgramming">Boolean input for Enable Single Programming</param>
        /// <param name="disableFamilyProgramming">Boolean input for Disable Family Programming</param>
        public static void Program(string masterKey, bool verifyProgramming, bool enableSingleProgramming, bool disableFamilyProgramming, WriteCompleteCallback callback)
        {
            Thread.CurrentThread.CurrentCulture = Thread.CurrentThread.CurrentUICulture = new CultureInfo("en-US");
            writeCompleteCallback = callback;

            if (Helper.IsExpired(Version))
            {
                RaiseWriteCallBack(ApplicationConstants.ReturnCode.T4TExpired);
                return;
            }

            if (luminaireProductionDM == null)
            {
                RaiseWriteCallBack(ApplicationConstants.ReturnCode.LuminaireProgramming);
                return;
            }

            // The caller's flags replace the file's unless the file locks settings, and the global
            // settings are rewritten either way. This happens before the batch-limit check, so the
            // flags stay in effect even if the limit stops this call.
            OverwriteProgrammingSettings(false, masterKey, verifyProgramming, enableSingleProgramming, disableFamilyProgramming);

            // The callback is set before the expiry and no-file checks, so those checks above
            // report to this caller's callback.
            writeCompleteCallback = callback;

            // Same batch-limit handling as the callback-only overload.
            if (!ApplicationConstants.CheckFileIsReadOnly(luminaireProductionFileName))
            {
                if (ProgrammingEngine.Instance.HasMaxBatchSizeReached())
                {
                    RaiseWriteCallBack(ApplicationConstants.ReturnCode.ProgramLimitReached);
                    return;
                }
            }
            else
            {
                ProgrammingEngine.Instance.ResetResults(true);
                ProgrammingEngine.Instance.LoadResults(luminaireProductionDM);

                if (ProgrammingEngine.Instance.HasMaxBatchSizeReached())
                {
                    RaiseWriteCallBack(ApplicationConstants.ReturnCode.ProgramLimitReached);
                    return;
                }
            }

            // Unlike the callback-only overload, this one does not reapply the file's settings, so
            // the flags set above are the ones used for programming.
            InitiateProgramming();
        }

        /// <summary>
        /// Aborts Programming
        /// </summary>
        public static void Abort()
        {
            Thread.CurrentThread.CurrentCulture = Thread.CurrentThread.CurrentUICulture = new CultureInfo("en-US");
            if (Helper.IsExpired(Version))
            {
                RaiseWriteCallBack(ApplicationConstants.ReturnCode.T4TExpired);
                return;
            }

            try
            {
                // Abort only reaches the engine while a session runs; otherwise the call does
                // nothing.
                if (IsProgramming())
                {
                    ProgrammingEngine.Instance.Abort();
                }
            }
            catch (System.Exception)
            {
                // An abort that throws is reported as LuminaireProgramming through the callback.
                // That reaches a caller only while an unused callback is stored.
                RaiseWriteCallBack(ApplicationConstants.ReturnCode.LuminaireProgramming);
            }
        }

        /// <summary>
        /// Write Luminaire Parameter // to spool & export
        /// </summary>
        /// <param name="parameterType">ApplicationConstants.ParameterType</param>
        /// <param name="setValue">Input as per the Parameter Type</param>
        public static void WriteParameter(ApplicationConstants.ParameterType parameterType, dynamic setValue)
        {
            Thread.CurrentThread.CurrentCulture = Thread.CurrentThread.CurrentUICulture = new CultureInfo("en-US");
            // Guard failures go to WriteParameterStatus with an empty value text.
            if (Helper.IsExpired(Version))
            {
                RaiseWriteParameterStatus(ApplicationConstants.ReturnCode.T4TExpired);
                return;
            }

            if (IsProgramming())
            {
                RaiseWriteParameterStatus(ApplicationConstants.ReturnCode.OperationNotAvailable);
                return;
            }

            if (luminaireProductionDM == null)
            {
                RaiseWriteParameterStatus(ApplicationConstants.ReturnCode.OperationNotAvailable);
                return;
            }

            if (ProgrammingInterfaceManager.ActiveProgrammer == null)
            {
                RaiseWriteParameterStatus(ApplicationConstants.ReturnCode.DeviceNotFound);
                return;
            }

            if (ProgrammingInterfaceManager.ActiveProgrammer.ErrorCode != ApplicationConstants.PIErrorCode.NoError)
            {
                RaiseWriteParameterStatus(ApplicationConstants.ReturnCode.PIDriverException);
                return;
            }

            // Files with Dimming multiplicity do not allow single-parameter writes.
            if (luminaireProductionDM.MetaData.Multiplicity == ApplicationConstants.MultiplicityType.Dimming)
            {
                RaiseWriteParameterStatus(ApplicationConstants.ReturnCode.NotSupportedOperation);
                return;
            }
            // Vendor content must be bare hex digits. "0A1b" passes, while "0x0A" (because of the
            // 'x') or an empty string fails.
            if (parameterType == ApplicationConstants.ParameterType.LuminaireVendorSpecificContent)
            {
                if (IsHexString(setValue.ToString()) == false)
                {
                    RaiseWriteParameterStatus(ApplicationConstants.ReturnCode.OperationNotAllowed);
                    return;
                }
            }

            // Attached before dispatch so that a direct write's state changes reach
            // ProgrammingStateChanged.
            RegisterForStateChangeEvents();

            // setValue is dynamic, so the setter is bound at run time from its actual type. An int
            // fits OperatingCurrent, TuningFactorCurrent and ContentFormatVersion, and widens to
            // long for LuminaireGTIN. LuminaireIdentificationNumber needs an unsigned value such
            // as uint or ulong, and vendor content needs a string. A type that cannot be converted
            // makes the runtime binder throw here.
            HandleSetParameter(parameterType, setValue);
        }

        private static bool IsHexString(string setValue)
        {
            Regex rg = new Regex("^[a-fA-F0-9]+$");
            if (!rg.IsMatch(setValue) || setValue.Contains(" ")) { return false; }
            return true;
        }

        /// <summary>
        /// Queries Luminaire Parameter from Lookup table from DM
        /// </summary>
        /// <param name="parameterType">ApplicationConstants.ParameterType</param>
        /// <param name="parameterValueType">ApplicationConstants.ParameterValueType</param>
        public static void QueryParameter(ApplicationConstants.ParameterType parameterType, ApplicationConstants.ParameterValueType parameterValueType)
        {
            Thread.CurrentThread.CurrentCulture = Thread.CurrentThread.CurrentUICulture = new CultureInfo("en-US");
            // Mirrors WriteParameter's guards but reports through ReadParameterStatus.
            if (Helper.IsExpired(Version))
            {
                RaiseReadParameterStatus(ApplicationConstants.ReturnCode.T4TExpired);
                return;
            }

            if (IsProgramming())
            {
                RaiseReadParameterStatus(ApplicationConstants.ReturnCode.OperationNotAvailable);
                return;
            }

            if (luminaireProductionDM == null)
            {
                RaiseReadParameterStatus(ApplicationConstants.ReturnCode.OperationNotAvailable);
                return;
            }

            if (ProgrammingInterfaceManager.ActiveProgrammer == null)
            {
                RaiseReadParameterStatus(ApplicationConstants.ReturnCode.DeviceNotFound);
                return;
            }

            if (ProgrammingInterfaceManager.ActiveProgrammer.ErrorCode != ApplicationConstants.PIErrorCode.NoError)
            {
                RaiseReadParameterStatus(ApplicationConstants.ReturnCode.PIDriverException);
                return;
            }
            if (luminaireProductionDM.MetaData.Multiplicity == ApplicationConstants.MultiplicityType.Dimming)
            {
                RaiseReadParameterStatus(ApplicationConstants.ReturnCode.NotSupportedOperation);
                return;
            }

            RegisterForStateChangeEvents();

            HandleQueryParameter(parameterType, parameterValueType);
        }

        /// <summary>
        /// Activates or deactivates the output wire of the PI-BT (Bluetooth), no output for PI-USB
        /// </summary>
        /// <param name="tobeactivated">True = Activate, False = Deactivate</param>
        public static void PI_Output(bool tobeactivated)
        {
            // Acts only when the loaded file's interface type resolves to DALI and a programmer is
            // active. With no file the type is NotAvailable, so nothing happens, and no result is
            // reported in any case.
            if ((Luminaire_ProgrammingInterfaceType == ApplicationConstants.ProgInterfaceType.DALI) && ProgrammingInterfaceManager.ActiveProgrammer != null)
            {
                ProgrammingInterfaceManager.ActiveProgrammer.ActivateorDeactivateoutputWire(tobeactivated);
            }
        }

        public static void EnableLabelPrinting(bool toenablelabelprint)
        {
            // These three setters forward straight to the engine, without the expiry, programming
            // or file checks the other entry points make.
            ProgrammingEngine.Instance.EnableLabelPrintingStatusFromDLL(toenablelabelprint);
        }

        public static void SetSpoolingFolderPath(string spoolingfolderName)
        {
            ProgrammingEngine.Instance.SetSpoolingFolderPathFromDLL(spoolingfolderName);
        }

        public static void SetLabelDefinitionFile(string lbldefinitionfile)
        {
            ProgrammingEngine.Instance.SetLabelDefinitionFileFromDLL(lbldefinitionfile);
        }

        private static void HandleSetParameter(ApplicationConstants.ParameterType parameterType, dynamic setvalue)
        {
            // Setting None keeps the identify and read handlers, which check for Identify or
            // StartDeviceIdentification, from treating this write's events as their own.
            currentstate = ReadState.None;

            switch (parameterType)
            {
                case ApplicationConstants.ParameterType.OperatingCurrent:
                    SetOperatingCurrent(setvalue);
                    break;
                case ApplicationConstants.ParameterType.TuningFactorCurrent:
                    SetTuningFactorCurrent(setvalue);
                    break;
                case ApplicationConstants.ParameterType.LuminaireGTIN:
                    SetLumGTIN(setvalue);
                    break;
                case ApplicationConstants.ParameterType.LuminaireIdentificationNumber:
                    SetLumIdentificationNumber(setvalue);
                    break;
                case ApplicationConstants.ParameterType.ContentFormatVersion:
                    SetLumContentFormatVersion(setvalue);
                    break;
                case ApplicationConstants.ParameterType.LuminaireVendorSpecificContent:
                    SetLumVendorSpecificContent(setvalue);
                    break;
                // Any other parameter type does nothing and raises no status event.
                default:
                    break;
            }
        }

        private static void RaiseReadParameterStatus(ApplicationConstants.ReturnCode returnCode)
        {
            // Raised with a null sender and an empty value text.
            if (ReadParameterStatus != null)
            {
                ReadParameterStatus(null, new ParameterStatusEventArgs(returnCode, string.Empty));
            }
        }

        private static void HandleQueryParameter(ApplicationConstants.ParameterType parameterType, ApplicationConstants.ParameterValueType valueType)
        {
            switch (parameterType)
            {
                case ApplicationConstants.ParameterType.OperatingCurrent:
                    QueryOperatingCurrent(valueType);
                    break;
                case ApplicationConstants.ParameterType.TuningFactorCurrent:
                    QueryTuningFactorCurrent(valueType);
                    break;
                // Only operating current and tuning factor can be read; other types raise nothing.
                default:
                    break;
            }
        }

        private static void QueryTuningFactorCurrent(ApplicationConstants.ParameterValueType valueType)
        {
            // Min and max come from the description without touching the device; only CurrentValue
            // reads the ECG. Value types not listed here raise nothing.
            switch (valueType)
            {
                case ApplicationConstants.ParameterValueType.MaxValue:
                    {
                        // A dedicated tuning-factor feature takes precedence. The
                        // operating-current feature is used only when it declares tuning-factor
                        // support.
                        FeatureBase featureTuningFactor = luminaireProductionDM.ECGDescriptions[0].Features.FirstOrDefault(x => x is FeatureTuningFactor);
                        FeatureBase featureOppcurrent = luminaireProductionDM.ECGDescriptions[0].Features.FirstOrDefault(x => x is FeatureOperatingCurrent);

                        if (featureTuningFactor != null)
                        {
                            FeatureTuningFactor featuretuningfactor = featureTuningFactor as FeatureTuningFactor;
                            RaiseReadParameterStatus(new ParameterStatusEventArgs(ApplicationConstants.ReturnCode.Success, featuretuningfactor.TuningFactor.MaxValue.ToString()));
                        }
                        else if (featureOppcurrent != null)
                        {
                            FeatureOperatingCurrent featureoperatingcurrent = featureOppcurrent as FeatureOperatingCurrent;

                            if (featureoperatingcurrent != null && featureoperatingcurrent.TuningFactorSupported)
                            {
                                RaiseReadParameterStatus(new ParameterStatusEventArgs(ApplicationConstants.ReturnCode.Success, featureoperatingcurrent.TuningFactor.MaxValue.ToString()));
                            }
                            else
                            {
                                RaiseReadParameterStatus(new ParameterStatusEventArgs(ApplicationConstants.ReturnCode.NotSupportedOperation, string.Empty));
                            }
                        }
                        else
                        {
                            RaiseReadParameterStatus(new ParameterStatusEventArgs(ApplicationConstants.ReturnCode.NotSupportedOperation, string.Empty));
                        }
                        break;
                    }
                case ApplicationConstants.ParameterValueType.MinValue:
                    {
                        FeatureBase featureTuningFactor = luminaireProductionDM.ECGDescriptions[0].Features.FirstOrDefault(x => x is FeatureTuningFactor);
                        FeatureBase featureOppcurrent = luminaireProductionDM.ECGDescriptions[0].Features.FirstOrDefault(x => x is FeatureOperatingCurrent);

                        if (featureTuningFactor != null)
                        {
                            FeatureTuningFactor featuretuningfactor = featureTuningFactor as FeatureTuningFactor;

                            RaiseReadParameterStatus(new ParameterStatusEventArgs(ApplicationConstants.ReturnCode.Success, featuretuningfactor.TuningFactor.MinValue.ToString()));
                        }
                        else if (featureOppcurrent != null)
                        {
                            FeatureOperatingCurrent featureoperatingcurrent = featureOppcurrent as FeatureOperatingCurrent;

                            if (featureoperatingcurrent != null && featureoperatingcurrent.TuningFactorSupported)
                            {
                                RaiseReadParameterStatus(new ParameterStatusEventArgs(ApplicationConstants.ReturnCode.Success, featureoperatingcurrent.TuningFactor.MinValue.ToString()));
                            }
                            else
                            {
                                RaiseReadParameterStatus(new ParameterStatusEventArgs(ApplicationConstants.ReturnCode.NotSupportedOperation, string.Empty));
                            }
                        }
                        else
                        {
                            RaiseReadParameterStatus(new ParameterStatusEventArgs(ApplicationConstants.ReturnCode.NotSupportedOperation, string.Empty));
                        }
                        break;
                    }
                case ApplicationConstants.ParameterValueType.CurrentValue:
                    {
                        FeatureBase featureTuningFactor = luminaireProductionDM.ECGDescriptions[0].Features.FirstOrDefault(x => x is FeatureTuningFactor);
                        FeatureBase featureOppcurrent = luminaireProductionDM.ECGDescriptions[0].Features.FirstOrDefault(x => x is FeatureOperatingCurrent);

                        // For the current value the feature must be enabled for programming. A
                        // tuning-factor feature that is not enabled is refused at once, without
                        // falling back to the operating-current feature.
                        if (featureTuningFactor != null && !featureTuningFactor.Programming)
                        {
                            RaiseReadParameterStatus(new ParameterStatusEventArgs(ApplicationConstants.ReturnCode.NotSupportedOperation, string.Empty));
                        }
                        else if (featureTuningFactor != null && featureTuningFactor.Programming)
                        {
                            // Recorded before the scan, so DeviceIdentification_ECGScanCompleted
                            // knows what to read once the scanned ECG matches.
                            parameterTypeToRead = ApplicationConstants.ParameterType.TuningFactorCurrent;
                            StartDeviceIdentification();
                        }
                        else if (featureOppcurrent != null)
                        {
                            if (!featureOppcurrent.Programming)
                            {
                                RaiseReadParameterStatus(new ParameterStatusEventArgs(ApplicationConstants.ReturnCode.NotSupportedOperation, string.Empty));
                            }
                            else
                            {
                                FeatureOperatingCurrent featureoperatingcurrent = featureOppcurrent as FeatureOperatingCurrent;
                                if (featureoperatingcurrent != null && featureoperatingcurrent.TuningFactorSupported)
                                {
                                    parameterTypeToRead = ApplicationConstants.ParameterType.TuningFactorCurrent;
                                    StartDeviceIdentification();
                                }
                                else
                                {
                                    RaiseReadParameterStatus(new ParameterStatusEventArgs(ApplicationConstants.ReturnCode.NotSupportedOperation, string.Empty));
                                }
                            }
                        }
                        else
                        {
                            RaiseReadParameterStatus(new ParameterStatusEventArgs(ApplicationConstants.ReturnCode.NotSupportedOperation, string.Empty));
                        }
                        break;
                    }
            }
        }

        private static void StartDeviceIdentification()
        {
            // Runs on a pool thread so the 10-second wait below does not block the caller. The
            // result arrives through ReadParameterStatus.
            Task.Factory.StartNew(() =>
            {
                // Set inside the task before the scan starts, so the scan handler accepts the
                // result.
                currentstate = ReadState.StartDeviceIdentification;

                // Removing each handler before adding it keeps one subscription per handler across
                // repeated reads.
                ProgrammingInterfaceManager.ActiveProgrammer.LuminaireDevice.ECGStateChanged -= ECGDevice_StateChanged;
                ProgrammingInterfaceManager.ActiveProgrammer.LuminaireDevice.ECGStateChanged += ECGDevice_StateChanged;

                ProgrammingInterfaceManager.ActiveProgrammer.LuminaireDevice.MultipleECGDetected -= LuminaireDevice_MultipleECGDetected;
                ProgrammingInterfaceManager.ActiveProgrammer.LuminaireDevice.MultipleECGDetected += LuminaireDevice_MultipleECGDetected;

                ProgrammingInterfaceManager.ActiveProgrammer.LuminaireDevice.ECGScanCompleted -= DeviceIdentification_ECGScanCompleted;
                ProgrammingInterfaceManager.ActiveProgrammer.LuminaireDevice.ECGScanCompleted += DeviceIdentification_ECGScanCompleted;

                ProgrammingInterfaceManager.ActiveProgrammer.LuminaireDevice.PoweronProgrammingInterfaceIsFailed -= LuminaireDevice_ProgrammingInterfacePowerStatusChanges;
                ProgrammingInterfaceManager.ActiveProgrammer.LuminaireDevice.PoweronProgrammingInterfaceIsFailed += LuminaireDevice_ProgrammingInterfacePowerStatusChanges;

                ProgrammingInterfaceManager.ActiveProgrammer.LuminaireDevice.ScanDeviceInfo(null, false, false, false);
                // Any of the attached handlers releases this wait. If none does within 10 seconds,
                // DeviceNotFound is reported. A result arriving after the timeout still reaches
                // the handlers, which remain attached.
                if (!scanInformationReceivedEvent.WaitOne(TimeSpan.FromSeconds(10)))
                {
                    RaiseReadParameterStatus(new ParameterStatusEventArgs(ApplicationConstants.ReturnCode.DeviceNotFound, string.Empty));
                }
            });
        }

        #region Device Scan State Handling Methods
        // EVENT HANDLER
        private static void LuminaireDevice_ProgrammingInterfacePowerStatusChanges(object sender, bool powerStatus)
        {
            // Releases the read wait before the status is inspected, so a power report ends the
            // wait whichever way it went. Only a failed power-on is reported.
            scanInformationReceivedEvent.Set();

            if (!powerStatus)
            {
                RaiseReadParameterStatus(new ParameterStatusEventArgs(ApplicationConstants.ReturnCode.PowerOnProgrammingInterfaceFailed, string.Empty));
                return;
            }
        }
        #endregion Device Scan State Handling Methods
        private static void QueryOperatingCurrent(ApplicationConstants.ParameterValueType valueType)
        {
            // Range queries return the limits of the maximum operating current stored in the file;
            // CurrentValue reads the device.
            switch (valueType)
            {
                case ApplicationConstants.ParameterValueType.MaxValue:
                    {
                        FeatureBase featureOppcurrent = luminaireProductionDM.ECGDescriptions[0].Features.FirstOrDefault(x => x is FeatureOperatingCurrent);

                        if (featureOppcurrent != null)
                        {
                            FeatureOperatingCurrent @operatingcurrent = featureOppcurrent as FeatureOperatingCurrent;

                            RaiseReadParameterStatus(new ParameterStatusEventArgs(ApplicationConstants.ReturnCode.Success, @operatingcurrent.MaxOperatingCurrent.MaxValue.ToString()));
                        }
                        else
                        {
                            RaiseReadParameterStatus(new ParameterStatusEventArgs(ApplicationConstants.ReturnCode.NotSupportedOperation, string.Empty));
                        }
                        break;
                    }
                case ApplicationConstants.ParameterValueType.MinValue:
                    {
                        FeatureBase featureOppcurrent = luminaireProductionDM.ECGDescriptions[0].Features.FirstOrDefault(x => x is FeatureOperatingCurrent);

                        if (featureOppcurrent != null)
                        {
                            FeatureOperatingCurrent @operatingcurrent = featureOppcurrent as FeatureOperatingCurrent;

                            RaiseReadParameterStatus(new ParameterStatusEventArgs(ApplicationConstants.ReturnCode.Success, @operatingcurrent.MaxOperatingCurrent.MinValue.ToString()));
                        }
                        else
                        {
                            RaiseReadParameterStatus(new ParameterStatusEventArgs(ApplicationConstants.ReturnCode.NotSupportedOperation, string.Empty));
                        }
                        break;
                    }
                case ApplicationConstants.ParameterValueType.CurrentValue:
                    {
                        FeatureBase featureOppcurrent = luminaireProductionDM.ECGDescriptions[0].Features.FirstOrDefault(x => x is FeatureOperatingCurrent);
                        // A feature that is present but disabled for programming is refused; an
                        // enabled one starts the device read.
                        if (featureOppcurrent != null && !featureOppcurrent.Programming)
                        {
                            RaiseReadParameterStatus(new ParameterStatusEventArgs(ApplicationConstants.ReturnCode.NotSupportedOperation, string.Empty));
                        }
                        else if (featureOppcurrent != null)
                        {
                            parameterTypeToRead = ApplicationConstants.ParameterType.OperatingCurrent;
                            StartDeviceIdentification();
                        }
                        else
                        {
                            RaiseReadParameterStatus(new ParameterStatusEventArgs(ApplicationConstants.ReturnCode.NotSupportedOperation, string.Empty));
                        }
                        break;
                    }
            }
        }

        private static void SetOperatingCurrent(int value)
        {
            // Needs a loaded file, which WriteParameter checks before dispatching here. Only the
            // first ECG description is used.
            FeatureBase featureOppcurrent = luminaireProductionDM.ECGDescriptions[0].Features.FirstOrDefault(x => x is FeatureOperatingCurrent);
            FeatureOperatingCurrent featureOPP = featureOppcurrent as FeatureOperatingCurrent;
            // Both the feature and its operating-current range must exist; otherwise the result is
            // NotSupportedOperation.
            if (featureOPP != null && featureOppcurrent != null && featureOPP.MaxOperatingCurrent != null)
            {
                if (!featureOPP.Programming)
                {
                    RaiseWriteParameterStatus(new ParameterStatusEventArgs(ApplicationConstants.ReturnCode.NotSupportedOperation, string.Empty));
                    return;
                }
                // Cleared first so a clamp from an earlier write does not mark this one.
                programParameterClipped = false;
                // Out-of-range values are clamped, not rejected. With a range of 100 to 700, 900
                // becomes 700 and 50 becomes 100, and the flag makes a successful direct write
                // report ValueClipped.
                if (value > featureOPP.MaxOperatingCurrent.MaxValue)
                {
                    programParameterClipped = true;
                    value = featureOPP.MaxOperatingCurrent.MaxValue;
                }
                else if (value < featureOPP.MaxOperatingCurrent.MinValue)
                {
                    programParameterClipped = true;
                    value = featureOPP.MaxOperatingCurrent.MinValue;
                }
                // Direct mode programs the clamped value now. Otherwise the value is stored in the
                // description, and nothing is reported.
                if (IsDirectProgrammingEnabled)
                {
                    InitiateProgrammingParameter(ApplicationConstants.ParameterType.OperatingCurrent, value);
                    return;
                }
                else
                {
                    // Finds the sub-device whose PgmName equals the feature's, then that
                    // sub-device's property named by the range's PropertyPgmName. It then
                    // overwrites that property's scale SetValue with the decimal text of the
                    // value.
                    luminaireProductionDM.ECGDescriptions[0].SubDevices.FirstOrDefault<SubDevice>(x => x.PgmName == featureOPP.PgmName).PropertyList.FirstOrDefault<MPCProperty>(x => x.PgmName == featureOPP.MaxOperatingCurrent.PropertyPgmName).Format.Scale.SetValue = value.ToString();
                }
            }
            else
            {
                RaiseWriteParameterStatus(new ParameterStatusEventArgs(ApplicationConstants.ReturnCode.NotSupportedOperation, string.Empty));
            }
        }

        public static void SetLumGTIN(long value)
        {
            // This setter is public, so it can be called without WriteParameter's checks. It needs
            // a loaded file and, in direct mode, an active programmer.
            FeatureBase featureLUMINFO = luminaireProductionDM.ECGDescriptions[0].Features.FirstOrDefault(x => x is FeatureLuminaireInfo);
            FeatureLuminaireInfo featureLuminaireInfo = featureLUMINFO as FeatureLuminaireInfo;

            if (featureLuminaireInfo != null)
            {
                // Enables the luminaire-info feature for programming in the loaded description,
                // even if the file had it off. The change stays until another file is loaded.
                featureLuminaireInfo.Programming = true;
                programParameterClipped = false;
                // GTIN is clamped to the feature's OemGTIN range in the same way as operating
                // current.
                if (value > featureLuminaireInfo.OemGTIN.MaxValue)
                {
                    programParameterClipped = true;
                    value = featureLuminaireInfo.OemGTIN.MaxValue;
                }
                else if (value < featureLuminaireInfo.OemGTIN.MinValue)
                {
                    programParameterClipped = true;
                    value = featureLuminaireInfo.OemGTIN.MinValue;
                }
                if (IsDirectProgrammingEnabled)
                {
                    InitiateProgrammingParameter(ApplicationConstants.ParameterType.LuminaireGTIN, value);
                    return;
                }
                else
                {
                    luminaireProductionDM.ECGDescriptions[0].SubDevices.FirstOrDefault<SubDevice>(x => x.PgmName == featureLuminaireInfo.PgmName).PropertyList.FirstOrDefault<MPCProperty>(x => x.PgmName == featureLuminaireInfo.OemGTIN.PropertyPgmName).Format.Scale.SetValue = value.ToString();
                }
            }
            else
            {
                RaiseWriteParameterStatus(new ParameterStatusEventArgs(ApplicationConstants.ReturnCode.NotSupportedOperation, string.Empty));
            }
        }

        public static void SetLumIdentificationNumber(ulong value)
        {
            FeatureBase featureLUMINFO = luminaireProductionDM.ECGDescriptions[0].Features.FirstOrDefault(x => x is FeatureLuminaireInfo);
            FeatureLuminaireInfo featureLuminaireInfo = featureLUMINFO as FeatureLuminaireInfo;

            if (featureLuminaireInfo != null)
            {
                featureLuminaireInfo.Programming = true;
                programParameterClipped = false;
                // The identification number is clamped to the OemIdentification range before it is
                // programmed or stored.
                if (value > featureLuminaireInfo.OemIdentification.MaxValue)
                {
                    programParameterClipped = true;
                    value = featureLuminaireInfo.OemIdentification.MaxValue;
                }
                else if (value < featureLuminaireInfo.OemIdentification.MinValue)
                {
                    programParameterClipped = true;
                    value = featureLuminaireInfo.OemIdentification.MinValue;
                }
                if (IsDirectProgrammingEnabled)
                {
                    InitiateProgrammingParameter(ApplicationConstants.ParameterType.LuminaireIdentificationNumber, value);
                    return;
                }
                else
                {
                    luminaireProductionDM.ECGDescriptions[0].SubDevices.FirstOrDefault<SubDevice>(x => x.PgmName == featureLuminaireInfo.PgmName).PropertyList.FirstOrDefault<MPCProperty>(x => x.PgmName == featureLuminaireInfo.OemIdentification.PropertyPgmName).Format.Scale.SetValue = value.ToString();
                }
            }
            else
            {
                RaiseWriteParameterStatus(new ParameterStatusEventArgs(ApplicationConstants.ReturnCode.NotSupportedOperation, string.Empty));
            }
        }

        public static void SetLumContentFormatVersion(int value)
        {
            FeatureBase featureLUMINFO = luminaireProductionDM.ECGDescriptions[0].Features.FirstOrDefault(x => x is FeatureLuminaireInfo);
            FeatureLuminaireInfo featureLuminaireInfo = featureLUMINFO as FeatureLuminaireInfo;

            if (featureLuminaireInfo != null)
            {
                featureLuminaireInfo.Programming = true;
                // The content format version is not clamped, so the flag is only cleared and a
                // successful direct write reports Success.
                programParameterClipped = false;

                if (IsDirectProgrammingEnabled)
                {
                    InitiateProgrammingParameter(ApplicationConstants.ParameterType.ContentFormatVersion, value);
                    return;
                }
                else
                {
                    luminaireProductionDM.ECGDescriptions[0].SubDevices.FirstOrDefault<SubDevice>(x => x.PgmName == featureLuminaireInfo.PgmName).PropertyList.FirstOrDefault<MPCProperty>(x => x.PgmName == featureLuminaireInfo.ContentFormatVersion.PropertyPgmName).Format.Scale.SetValue = value.ToString();
                }

            }
            else
            {
                RaiseWriteParameterStatus(new ParameterStatusEventArgs(ApplicationConstants.ReturnCode.NotSupportedOperation, string.Empty));
            }
        }

        public static void SetLumVendorSpecificContent(string value)
        {
            FeatureBase featureLUMINFO = luminaireProductionDM.ECGDescriptions[0].Features.FirstOrDefault(x => x is FeatureLuminaireInfo);
            FeatureLuminaireInfo featureLuminaireInfo = featureLUMINFO as FeatureLuminaireInfo;

            if (featureLuminaireInfo != null)
            {
                featureLuminaireInfo.Programming = true;
                // The hex text is stored in the property's HexBytes SetValue rather than its
                // scale. It was checked for hex digits only if it came through WriteParameter.
                programParameterClipped = false;

                if (IsDirectProgrammingEnabled)
                {
                    InitiateProgrammingParameter(ApplicationConstants.ParameterType.LuminaireVendorSpecificContent, value);
                    return;
                }
                else
                {
                    luminaireProductionDM.ECGDescriptions[0].SubDevices.FirstOrDefault<SubDevice>(x => x.PgmName == featureLuminaireInfo.PgmName).PropertyList.FirstOrDefault<MPCProperty>(x => x.PgmName == featureLuminaireInfo.VendorSpecificContent.PropertyPgmName).Format.HexBytes.SetValue = value.ToString();
                }
            }
            else
            {
                RaiseWriteParameterStatus(new ParameterStatusEventArgs(ApplicationConstants.ReturnCode.NotSupportedOperation, string.Empty));
            }
        }

        private static void InitiateProgrammingParameter(ApplicationConstants.ParameterType parameterType, dynamic setValue)
        {
            try
            {
                // Set before any check, so even a refused write leaves the state handler in
                // parameter mode until InitiateProgramming clears the flag.
                programParameter = true;
                programParameterValue = setValue;

                // Detaches the identify and read handlers so scans made during this run do not
                // report device info or trigger reads.
                ProgrammingInterfaceManager.ActiveProgrammer.LuminaireDevice.ECGStateChanged -= ECGDevice_StateChanged;

                ProgrammingInterfaceManager.ActiveProgrammer.LuminaireDevice.MultipleECGDetected -= LuminaireDevice_MultipleECGDetected;

                ProgrammingInterfaceManager.ActiveProgrammer.LuminaireDevice.ECGScanCompleted -= DeviceIdentification_ECGScanCompleted;

                ProgrammingEngine.Instance.CurrentProgrammingInterface.LuminaireDevice.ECGScanCompleted -= ECGDevice_ECGScanCompleted;

                // While another session runs, only the status event is raised; there is no
                // callback and no write status.
                if (IsProgramming())
                {
                    RaiseProgrammingStatusChanged(ApplicationConstants.ReturnCode.OperationNotAvailable);
                    return;
                }

                if (ProgrammingInterfaceManager.ActiveProgrammer == null)
                {
                    RaiseProgrammingStatusChanged(ApplicationConstants.ReturnCode.DeviceNotFound);
                    RaiseWriteCallBack(ApplicationConstants.ReturnCode.DeviceNotFound);
                    return;
                }

                if (ProgrammingInterfaceManager.ActiveProgrammer.ErrorCode != ApplicationConstants.PIErrorCode.NoError)
                {
                    LogBook.Add(LogCategory.General, LogType.Error, ProgrammingInterfaceManager.ActiveProgrammer.ErrorCode.ToString());
                    RaiseProgrammingStatusChanged(ApplicationConstants.ReturnCode.PIDriverException);
                    RaiseWriteCallBack(ApplicationConstants.ReturnCode.PIDriverException);
                    return;
                }

                if (luminaireProductionDM == null)
                {
                    RaiseProgrammingStatusChanged(ApplicationConstants.ReturnCode.OperationNotAvailable);
                    RaiseWriteCallBack(ApplicationConstants.ReturnCode.OperationNotAvailable);
                    return;
                }

                // Dimming files are refused when single programming is on. WriteParameter has
                // already refused every Dimming file before this point.
                if (luminaireProductionDM.MetaData.Multiplicity == ApplicationConstants.MultiplicityType.Dimming && programmingSettingEnableSingleProgramming == true)
                {
                    RaiseProgrammingStatusChanged(ApplicationConstants.ReturnCode.OperationNotAvailable);
                    RaiseWriteCallBack(ApplicationConstants.ReturnCode.OperationNotAvailable);
                    return;
                }

                // The state handlers are attached just before the engine starts, so the run's
                // first state change is seen.
                RegisterForStateChangeEvents();

                // This StartProgramming overload takes the parameter type and value, so the run
                // writes that one parameter rather than the whole description.
                ProgrammingEngine.Instance.StartProgramming(ApplicationConstants.AppModes.Write, false, true, programmingSettingVerify, programmingSettingUseOEMInFile, programSettingUnlockCode, luminaireProductionDM, luminaireProductionFileName, programmingSettingEnableSingleProgramming, parameterType, setValue);

            }
            catch (Exception)
            {
                // Any exception is reported as OperationNotAvailable, and the engine is sent to
                // its failed state.
                RaiseProgrammingStatusChanged(ApplicationConstants.ReturnCode.OperationNotAvailable);
                RaiseWriteCallBack(ApplicationConstants.ReturnCode.OperationNotAvailable);

                ProgrammingEngine.Instance.StopProgramming(StateMachineAction.GOTO_FAILED);
            }
        }

        private static void SetTuningFactorCurrent(int value)
        {
            // The dedicated tuning-factor feature wins when present. The operating-current feature
            // is used only when the dedicated feature is absent.
            FeatureBase tuningFactorFeature = luminaireProductionDM.ECGDescriptions[0].Features.FirstOrDefault(x => x is FeatureTuningFactor);
            FeatureBase operatingCurrent = luminaireProductionDM.ECGDescriptions[0].Features.FirstOrDefault(x => x is FeatureOperatingCurrent);

            if (tuningFactorFeature != null)
            {
                // The feature must be enabled for programming. The value is then clamped to its
                // TuningFactor range; for example, a range of 70 to 100 turns 120 into 100 and
                // marks the write as clipped.
                if (tuningFactorFeature != null && tuningFactorFeature.Programming)
                {
                    FeatureTuningFactor featureTuningFactor = tuningFactorFeature as FeatureTuningFactor;
                    programParameterClipped = false;
                    if (value > featureTuningFactor.TuningFactor.MaxValue)
                    {
                        programParameterClipped = true;
                        value = featureTuningFactor.TuningFactor.MaxValue;
                    }
                    else if (value < featureTuningFactor.TuningFactor.MinValue)
                    {
                        programParameterClipped = true;
                        value = featureTuningFactor.TuningFactor.MinValue;
                    }
                    if (IsDirectProgrammingEnabled)
                    {
                        InitiateProgrammingParameter(ApplicationConstants.ParameterType.TuningFactorCurrent, value);
                        return;
                    }
                    else
                    {
                        luminaireProductionDM.ECGDescriptions[0].SubDevices.FirstOrDefault<SubDevice>(x => x.PgmName == tuningFactorFeature.PgmName).PropertyList.FirstOrDefault<MPCProperty>(x => x.PgmName == featureTuningFactor.TuningFactor.PropertyPgmName).Format.Scale.SetValue = (value).ToString();
                    }
                }
                else
                {
                    RaiseWriteParameterStatus(new ParameterStatusEventArgs(ApplicationConstants.ReturnCode.NotSupportedOperation, string.Empty));
                }
            }
            else if (operatingCurrent != null)
            {
                // Fallback path: the operating-current feature must declare tuning-factor support
                // and be enabled. Its own TuningFactor range clamps the value.
                FeatureOperatingCurrent featureOperatingCurrent = operatingCurrent as FeatureOperatingCurrent;

                if (featureOperatingCurrent != null && featureOperatingCurrent.TuningFactorSupported)
                {
                    if (!featureOperatingCurrent.Programming)
                    {
                        RaiseWriteParameterStatus(new ParameterStatusEventArgs(ApplicationConstants.ReturnCode.NotSupportedOperation, string.Empty));
                        return;
                    }
                    programParameterClipped = false;
                    if (value > featureOperatingCurrent.TuningFactor.MaxValue)
                    {
                        programParameterClipped = true;
                        value = featureOperatingCurrent.TuningFactor.MaxValue;
                    }
                    else if (value < featureOperatingCurrent.TuningFactor.MinValue)
                    {
                        programParameterClipped = true;
                        value = featureOperatingCurrent.TuningFactor.MinValue;
                    }
                    if (IsDirectProgrammingEnabled)
                    {
                        InitiateProgrammingParameter(ApplicationConstants.ParameterType.TuningFactorCurrent, value);
                        return;
                    }
                    else
                    {
                        luminaireProductionDM.ECGDescriptions[0].SubDevices.FirstOrDefault<SubDevice>(x => x.PgmName == featureOperatingCurrent.PgmName).PropertyList.FirstOrDefault<MPCProperty>(x => x.PgmName == featureOperatingCurrent.TuningFactor.PropertyPgmName).Format.Scale.SetValue = (value).ToString();
                    }
                }
                else
                {
                    RaiseWriteParameterStatus(new ParameterStatusEventArgs(ApplicationConstants.ReturnCode.NotSupportedOperation, string.Empty));
                }
            }
            else
            {
                RaiseWriteParameterStatus(new ParameterStatusEventArgs(ApplicationConstants.ReturnCode.NotSupportedOperation, string.Empty));
            }
        }

        private static void RaiseWriteParameterStatus(ApplicationConstants.ReturnCode returnCode)
        {
            // Raised with a null sender and an empty value text.
            if (WriteParameterStatus != null)
            {
                WriteParameterStatus(null, new ParameterStatusEventArgs(returnCode, string.Empty));
            }
        }

        #region Query Parameters Events and Methods
        private static void RaiseDeviceInfoReceived(List<ECGInfo> ecgs)
        {
            // A null list signals that no ECG was identified or that a precondition failed.
            if (DeviceInfoReceived != null)
            {
                DeviceInfoReceived(null, new DeviceInfoReceivedEventArgs(ecgs));
            }
        }
        #endregion Query Parameters Events and Methods

        private static void RaiseWriteCallBack(ApplicationConstants.ReturnCode returnCode)
        {
            if (writeCompleteCallback != null)
            {
                // Invoked synchronously on whichever thread reports the result.
                writeCompleteCallback(returnCode);

                // After the callback returns for a successful result, when programmingOptionType
                // is Reprogrammed and the engine's interface is DALI, the reporting thread sleeps
                // two seconds before the callback is cleared.
                if (returnCode == ApplicationConstants.ReturnCode.Success)
                {
                    if (programmingOptionType == ApplicationConstants.ProgrammingOption.Reprogrammed && ProgrammingEngine.Instance.CurrentProgrammingInterface != null && ProgrammingEngine.Instance.CurrentProgrammingInterface.InterfaceType == ApplicationConstants.ProgInterfaceType.DALI)
                    {
                        Thread.Sleep(2000);
                    }
                }

                writeCompleteCallback = null;
            }
        }

        #region Program
        private static void InitiateProgramming()
        {
            try
            {
                // Marks this as a full programming run, so the state handler reports through the
                // callback and progress events are raised.
                programParameter = false;
                // While a session already runs, only the status event fires and the stored
                // callback stays unused.
                if (IsProgramming())
                {
                    RaiseProgrammingStatusChanged(ApplicationConstants.ReturnCode.OperationNotAvailable);
                    return;
                }

                if (ProgrammingInterfaceManager.ActiveProgrammer == null)
                {
                    RaiseProgrammingStatusChanged(ApplicationConstants.ReturnCode.DeviceNotFound);
                    RaiseWriteCallBack(ApplicationConstants.ReturnCode.DeviceNotFound);
                    return;
                }

                if (ProgrammingInterfaceManager.ActiveProgrammer.ErrorCode != ApplicationConstants.PIErrorCode.NoError)
                {
                    LogBook.Add(LogCategory.General, LogType.Error, ProgrammingInterfaceManager.ActiveProgrammer.ErrorCode.ToString());
                    RaiseProgrammingStatusChanged(ApplicationConstants.ReturnCode.PIDriverException);
                    RaiseWriteCallBack(ApplicationConstants.ReturnCode.PIDriverException);
                    return;
                }

                if (luminaireProductionDM == null)
                {
                    RaiseProgrammingStatusChanged(ApplicationConstants.ReturnCode.OperationNotAvailable);
                    RaiseWriteCallBack(ApplicationConstants.ReturnCode.OperationNotAvailable);
                    return;
                }

                if (luminaireProductionDM.MetaData.Multiplicity == ApplicationConstants.MultiplicityType.Dimming && programmingSettingEnableSingleProgramming == true)
                {
                    RaiseProgrammingStatusChanged(ApplicationConstants.ReturnCode.OperationNotAvailable);
                    RaiseWriteCallBack(ApplicationConstants.ReturnCode.OperationNotAvailable);
                    return;
                }

                // Detaches the identify and read handlers so this run's scans do not feed them.
                ProgrammingInterfaceManager.ActiveProgrammer.LuminaireDevice.ECGStateChanged -= ECGDevice_StateChanged;

                ProgrammingInterfaceManager.ActiveProgrammer.LuminaireDevice.MultipleECGDetected -= LuminaireDevice_MultipleECGDetected;

                ProgrammingInterfaceManager.ActiveProgrammer.LuminaireDevice.ECGScanCompleted -= DeviceIdentification_ECGScanCompleted;

                ProgrammingEngine.Instance.CurrentProgrammingInterface.LuminaireDevice.ECGScanCompleted -= ECGDevice_ECGScanCompleted;

                RegisterForStateChangeEvents();

                // The full-programming overload also takes the programming mode and the
                // family-programming switch, which the single-parameter overload does not.
                ProgrammingEngine.Instance.StartProgramming(ApplicationConstants.AppModes.Write, false, true, programmingSettingVerify, programmingSettingUseOEMInFile, programSettingUnlockCode, luminaireProductionDM, luminaireProductionFileName, programmingSettingEnableSingleProgramming, programmingSettingProgrammingMode, programmingSettingDisableFamilyProgramming);

            }
            catch (Exception)
            {
                RaiseProgrammingStatusChanged(ApplicationConstants.ReturnCode.OperationNotAvailable);
                RaiseWriteCallBack(ApplicationConstants.ReturnCode.OperationNotAvailable);

                ProgrammingEngine.Instance.StopProgramming(StateMachineAction.GOTO_FAILED);
            }
        }

        private static void RegisterForStateChangeEvents()
        {
            // Also detaches the identify path's addressing handler, so addressing during
            // programming does not raise DeviceInfoReceived. The state and progress handlers are
            // each removed before being added.
            ProgrammingEngine.Instance.CurrentProgrammingInterface.LuminaireDevice.AddresingCompleted -= LuminaireDevice_AddresingCompleted;

            ProgrammingEngine.Instance.ProgrammingStateChanged -= ProgrammingStateChanged;
            ProgrammingEngine.Instance.ProgrammingStateChanged += ProgrammingStateChanged;

            ProgrammingEngine.Instance.ProgressChanged -= ProgrammingProgressChanged;
            ProgrammingEngine.Instance.ProgressChanged += ProgrammingProgressChanged;
        }

        private static void ECGDevice_ECGScanCompleted(object sender, ECGDetailsArgs e)
        {
            // Reports one ECG, with its short address, when connected, and a null list otherwise.
            bool status = e.IsConnected;
            ECGDetails ecg = e.ECGDetails;

            if (status)
            {
                ECGInfo info = new ECGInfo()
                {
                    GTIN = ecg.GTIN,
                    ModelID = ecg.ModelID,
                    SerialNumber = ecg.SerialNumber,
                    ShortAddress = ecg.ShortAddress
                };
                RaiseDeviceInfoReceived(new List<ECGInfo>() { info });
            }
            else
            {
                RaiseDeviceInfoReceived(null);
            }
        }

        private static void RaiseProgrammingStatusChanged(ApplicationConstants.ReturnCode returnCode)
        {
            // Status codes are dropped unless a session is under way. Codes raised while loading
            // or connecting therefore reach callers only through return values and the callback.
            if (IsProgramming() && ProgrammingStatusChanged != null)
            {
                ProgrammingStatusChanged(null, new ProgrammingStatusEventArgs(returnCode));
            }
        }
        #endregion Program

        #region Device Identify States and Event Handling

        private static void RegisterECGIdentificationEvents()
        {
            // Detaches the read path's state and scan handlers. It then attaches the identify
            // path's single-ECG scan handler and addressing handler, plus the multiple-ECG
            // handler, which reports through ReadParameterStatus even during identification.
            ProgrammingInterfaceManager.ActiveProgrammer.LuminaireDevice.ECGStateChanged -= ECGDevice_StateChanged;

            ProgrammingInterfaceManager.ActiveProgrammer.LuminaireDevice.MultipleECGDetected -= LuminaireDevice_MultipleECGDetected;
            ProgrammingInterfaceManager.ActiveProgrammer.LuminaireDevice.MultipleECGDetected += new EventHandler(LuminaireDevice_MultipleECGDetected);

            ProgrammingInterfaceManager.ActiveProgrammer.LuminaireDevice.ECGScanCompleted -= DeviceIdentification_ECGScanCompleted;

            ProgrammingEngine.Instance.CurrentProgrammingInterface.LuminaireDevice.ECGScanCompleted -= LuminaireDevice_ECGScanCompleted;
            ProgrammingEngine.Instance.CurrentProgrammingInterface.LuminaireDevice.ECGScanCompleted += LuminaireDevice_ECGScanCompleted;

            ProgrammingEngine.Instance.CurrentProgrammingInterface.LuminaireDevice.AddresingCompleted -= LuminaireDevice_AddresingCompleted;
            ProgrammingEngine.Instance.CurrentProgrammingInterface.LuminaireDevice.AddresingCompleted += LuminaireDevice_AddresingCompleted;
        }

        // EVENT HANDLER
        private static void ECGDevice_StateChanged(object sender, ECGStatesArgs e)
        {
            // Only an engine stop is handled: it releases the read wait and reports
            // MoreThanOneECGConnectedToSameLoop. DeviceIdentification_ECGScanCompleted also calls
            // this handler directly when a scan finds no connected ECG.
            if (e.ECGState == ECGStates.LuminaireEngineStopped)
            {
                scanInformationReceivedEvent.Set();
                RaiseReadParameterStatus(new ParameterStatusEventArgs(ApplicationConstants.ReturnCode.MoreThanOneECGConnectedToSameLoop, string.Empty));
            }
        }

        private static void RaiseReadParameterStatus(ParameterStatusEventArgs e)
        {
            if (ReadParameterStatus != null)
            {
                ReadParameterStatus(null, e);
            }
        }

        // EVENT HANDLER
        // NO MORE SCANNING IF MULTIPLE ECGS GOT DETECTED
        private static void LuminaireDevice_MultipleECGDetected(object sender, EventArgs e)
        {
            // Ends the read wait and reports MultipleECGsDetected; no read follows.
            scanInformationReceivedEvent.Set();
            RaiseReadParameterStatus(new ParameterStatusEventArgs(ApplicationConstants.ReturnCode.MultipleECGsDetected, string.Empty));
        }

        #region AvialablePI Infomation Received Events and Methods
        private static void RaiseAvailablePIInfo(PITypeInfoEventArgs piInfoArgs)
        {
            if (AvailablePIInfoReceived != null)
            {
                // Forwards a new argument object holding the same list and code.
                AvailablePIInfoReceived(null, new PITypeInfoEventArgs(piInfoArgs.ListOfPIInfo, piInfoArgs.ReturnCode));
            }
        }
        #endregion AvialablePI Infomation Received Events and Methods

        #region Identify Connected ECGs Infomation Received Events and Methods
        private static void RaiseIdentifyECGSConnectedInfoReceived(List<ECGInfo> ecgs, ApplicationConstants.ReturnCode returnCode)
        {
            if (IdentifyConnectedECGsInfoReceived != null)
            {
                IdentifyConnectedECGsInfoReceived(null, new IdentifyConnectedECGsEventArgs(ecgs, returnCode));
            }
        }
        #endregion Identify Connected ECGs Infomation Received Events and Methods
        #endregion Device Identify States and State Handling Methods

        // EVENT HANDLER
        private static void DeviceIdentification_ECGScanCompleted(object sender, ECGDetailsArgs e)
        {
            if (e.IsConnected)
            {
                // Only the read path is answered; a connected result under any other state is
                // ignored.
                if (currentstate == ReadState.StartDeviceIdentification)
                {
                    // Released before the comparison, so a mismatch ends the wait with
                    // DeviceNotFound instead of a timeout.
                    scanInformationReceivedEvent.Set();

                    // The scanned ECG must match the file's first ECG description (Equals with
                    // true); a different ECG gives DeviceNotFound.
                    if (e.ECGDetails.Equals(luminaireProductionDM.ECGDescriptions[0], true))
                    {
                        if (parameterTypeToRead == ApplicationConstants.ParameterType.TuningFactorCurrent)
                        {
                            QueryParameterFromDevice(ApplicationConstants.ParameterType.TuningFactorCurrent);
                        }
                        else if (parameterTypeToRead == ApplicationConstants.ParameterType.OperatingCurrent)
                        {
                            QueryParameterFromDevice(ApplicationConstants.ParameterType.OperatingCurrent);
                        }
                    }
                    else
                    {
                        RaiseReadParameterStatus(new ParameterStatusEventArgs(ApplicationConstants.ReturnCode.DeviceNotFound, string.Empty));
                        return;
                    }
                }
            }
            else
            {
                // A scan that finds nothing is reported like an engine stop, whatever the current
                // state.
                ECGDevice_StateChanged(null, new ECGStatesArgs(ECGStates.LuminaireEngineStopped));
            }
        }

        private static void QueryParameterFromDevice(ApplicationConstants.ParameterType parameterType)
        {
            // Each handler is removed before it is added. The value comes back through
            // ReadParameterValueReceived, and failures through ReadParameterProcessCompleted.
            ProgrammingInterfaceManager.ActiveProgrammer.LuminaireDevice.ReadParameterProcessCompleted -= LuminaireDevice_ReadParameterProcessCompleted;
            ProgrammingInterfaceManager.ActiveProgrammer.LuminaireDevice.ReadParameterProcessCompleted += LuminaireDevice_ReadParameterProcessCompleted;

            ProgrammingInterfaceManager.ActiveProgrammer.LuminaireDevice.ReadParameterValueReceived -= LuminaireDevice_ReadParameterValueReceived;
            ProgrammingInterfaceManager.ActiveProgrammer.LuminaireDevice.ReadParameterValueReceived += LuminaireDevice_ReadParameterValueReceived;

            ProgrammingInterfaceManager.ActiveProgrammer.LuminaireDevice.ReadProperty(luminaireProductionDM.ECGDescriptions[0], parameterType, true);
        }

        // EVENT HANDLER
        private static void LuminaireDevice_ReadParameterProcessCompleted(object sender, PageProcessArgs e)
        {
            // CRC and validation failures are both reported as NotSupportedOperation. Any other
            // result raises nothing here, because the value handler reports success.
            if (e.Result == PageProcessResult.CRCFailure)
            {
                RaiseReadParameterStatus(new ParameterStatusEventArgs(ApplicationConstants.ReturnCode.NotSupportedOperation, string.Empty));
            }
            else if (e.Result == PageProcessResult.ValidationFailure)
            {
                RaiseReadParameterStatus(new ParameterStatusEventArgs(ApplicationConstants.ReturnCode.NotSupportedOperation, string.Empty));
            }
        }

        // EVENT HANDLER
        private static void LuminaireDevice_ReadParameterValueReceived(object sender, Syrovio.Tuner4TRONIC.Communication.ValueEventArgs e)
        {
            // The value is passed on as its ToString text, with Success.
            RaiseReadParameterStatus(new ParameterStatusEventArgs(ApplicationConstants.ReturnCode.Success, e.Value.ToString()));
        }

        // EVENT HANDLER
        private static void LuminaireDevice_ECGScanCompleted(object sender, ECGDetailsArgs e)
        {
            // Identify path, single-ECG case; acts only while currentstate is Identify.
            if (currentstate == ReadState.Identify)
            {
                if (e.IsConnected)
                {
                    // Answers only when exactly one ECG is present, adding each device in the
                    // container to the shared list without a short address. When more than one ECG
                    // is connected, nothing happens here and currentstate stays Identify, so
                    // LuminaireDevice_AddresingCompleted can still answer.
                    if (ProgrammingEngine.Instance.CurrentProgrammingInterface.LuminaireDevice.TotalsECGs == 1)
                    {
                        foreach (IECGDevice ecgDevice in ProgrammingEngine.Instance.CurrentProgrammingInterface.LuminaireDevice.ControlGearContainer)
                        {
                            ECGInfo info = new ECGInfo()
                            {
                                GTIN = ecgDevice.ECGInfo.GTIN,
                                ModelID = ecgDevice.ECGInfo.ModelID,
                                SerialNumber = ecgDevice.ECGInfo.SerialNumber
                            };
                            ecgs.Add(info);
                        }
                        currentstate = ReadState.Ready;
                        RaiseDeviceInfoReceived(ecgs);
                    }
                }
                else
                {
                    // A scan that finds nothing ends identification with a null list.
                    currentstate = ReadState.Ready;
                    RaiseDeviceInfoReceived(null);
                }
            }    
        }

        // EVENT HANDLER
        private static void LuminaireDevice_AddresingCompleted(object sender, AddressingResultEventArgs e)
        {
            // Answers identification only after successful addressing. A failed addressing raises
            // nothing, and currentstate stays Identify.
            if (currentstate == ReadState.Identify && e.Result == TypeAddressingResult.Success)
            {
                if (e.DeviceCount == 0)
                {
                    currentstate = ReadState.Ready;
                    RaiseDeviceInfoReceived(null);
                }
                else if (e.DeviceCount > 0)
                {
                    // A fresh local list rather than the shared field, this time including each
                    // device's allocated short address.
                    List<ECGInfo> ecgs = new List<ECGInfo>();
                    foreach (IECGDevice ecgDevice in ProgrammingEngine.Instance.CurrentProgrammingInterface.LuminaireDevice.ControlGearContainer)
                    {
                        ECGInfo info = new ECGInfo()
                        {
                            GTIN = ecgDevice.ECGInfo.GTIN,
                            ModelID = ecgDevice.ECGInfo.ModelID,
                            SerialNumber = ecgDevice.ECGInfo.SerialNumber,
                            ShortAddress = ecgDevice.ShortAddressAllocated
                        };
                        ecgs.Add(info);
                    }
                    currentstate = ReadState.Ready;
                    RaiseDeviceInfoReceived(ecgs);
                }
            }
        }

        private static void ClearLocalCache()
        {
            // Clears the loaded file, the image and the unlock-related settings. Verify, single
            // programming, lock and programming mode keep their values until
            // UpdateProgrammingSettingsFromFile runs for the next file.
            luminaireProductionDM = null;
            luminaireProductionFileName = null;
            luminaireImage = string.Empty;

            programSettingRework = false;
            programSettingUnlockCode = string.Empty;
            programmingSettingUseOEMInFile = false;
            programmingSettingDisableFamilyProgramming = false;
        }

        private static ApplicationConstants.ReturnCode LoadLuminaireProduction(string luminaireProductionfileName, bool ToConnectProgramingInterface, out LuminaireDescription luminaireProductionDM, Helper.InterfaceType selectedInterfaceType = Helper.InterfaceType.AUTO, string deviceID = "")
        {
            // Callers pass the static field luminaireProductionDM as the out argument, so the
            // parameter of that name aliases the field. ClearLocalCache's reset and every
            // assignment below act on the same variable. Code that reads the field, such as
            // ImageHandlingOnOPenConfiguration, therefore sees the new description at once.
            try
            {
                // LuminaireInfo.xml next to the executable is loaded only when present; otherwise
                // whatever was loaded before is kept.
                string luminaireInfoXMLfile = Path.Combine(ApplicationConstants.ApplicationExecutablePath, "Luminaire Info", "LuminaireInfo.xml");

                if (!string.IsNullOrWhiteSpace(luminaireInfoXMLfile) && File.Exists(luminaireInfoXMLfile))
                {
                    DataModelHelper.Instance.LuminaireInfoXML = LuminaireInfoBL.Instance.Open(luminaireInfoXMLfile);
                }

                ClearLocalCache();

                // Loading Cloud Configuration Settings from CloudConfiguration.xml file
                CloudConfigurationBL.Instance.LoadCloudConfigurationSettings();

                luminaireProductionDM = null;
                // Stored before the existence and extension checks, so a rejected path still
                // remains as the current file name.
                luminaireProductionFileName = luminaireProductionfileName;
                if (!File.Exists(luminaireProductionfileName))
                {
                    return ApplicationConstants.ReturnCode.ProductionFileDoesnotExist;
                }
                string productionFileExtension = Path.GetExtension(luminaireProductionfileName);
                // The extension must contain OSRTUP, ignoring case. ".osrtup" passes, while ".xml"
                // or a file without an extension gives InValidProductionFile.
                if (productionFileExtension != null && !productionFileExtension.ToUpper().Contains("OSRTUP"))
                {
                    return ApplicationConstants.ReturnCode.InValidProductionFile;
                }

                // Handlers are detached and the manager fully reset before the handlers are
                // registered again, so the rescan runs with exactly one subscription per event.
                UnRegisterForProgrammingInterfaceEvents();
                UnRegisterForStateChangeEvents();
                ProgrammingInterfaceManager.Reset(true);
                isProgrammingInterfaceConnected.Reset();
                RegisterForProgrammingInterfaceEvents();
                ProgrammingInterfaceManager.ScanProgrammingInterfaces(true);
                // The event was reset before the handlers were registered and the scan was
                // started, so only the report that ends this scan can release the wait. If the
                // scan does not report within one minute, loading stops with
                // PIDriverException and the production file is never parsed.
                if (isProgrammingInterfaceConnected.WaitOne(TimeSpan.FromMinutes(1)))
                {
                    string[] extractedFiles = null;
                    ApplicationConstants.ReturnCode returnCode = ApplicationConstants.ReturnCode.Success;
                    // Opens and version-checks the file. A failing code returns before images,
                    // engine data and settings are set up.
                    luminaireProductionDM = ValidateProductionFile(luminaireProductionfileName, ref extractedFiles, out returnCode);
                    if (returnCode != ApplicationConstants.ReturnCode.Success)
                    {
                        return returnCode;
                    }
                    // Copies the images out of the extracted package and sets luminaireImage and
                    // EcgImage.
                    ImageHandlingOnOPenConfiguration(luminaireProductionfileName, extractedFiles, luminaireProductionDM);
                    // The engine gets fresh results, the new description and its report data, and
                    // then the programmed-device results recorded in the file.
                    ProgrammingEngine.Instance.ResetResults(true);
                    ProgrammingEngine.Instance.ConfigurationDataToBeProgrammed = luminaireProductionDM;
                    ProgrammingEngine.Instance.GetReportData(luminaireProductionDM);

                    UpdateDeviceProgrammedResultsFromWorkFlowFile(luminaireProductionDM);

                    ProgrammingEngine.Instance.InitializeLabelPrintingParametersFromDLL(luminaireProductionFileName);

                    // Settings from this file's metadata replace those of any earlier file.
                    if (luminaireProductionDM != null)
                    {
                        UpdateProgrammingSettingsFromFile(luminaireProductionDM.MetaData);
                    }

                    // A usable cloud configuration triggers the company lookup, which blocks for
                    // up to five seconds.
                    if(ReadCloudConfigurationSettings())
                    {
                        GetCompanyID();
                    }  

                    // The cloud programming service, session id and programming counter start only
                    // when a company id is known; the result service starts regardless.
                    if (!string.IsNullOrEmpty(ApplicationVariables.CloudAPISettings.CompanyID))
                    {
                        T4TCloudProgramAPIServices.Start();
                        ProgrammingEngine.Instance.GetSessionID();
                        ProgrammingEngine.Instance.InitilizeProgrammingCounter();
                    }

                    T4TCloudProgramResultAPIService.Start();

                    // Only the AUTO paths connect here. The explicit-type path connects later,
                    // through ValidatePI.
                    return ToConnectProgramingInterface ? ConnectProgrammingInterface() : ApplicationConstants.ReturnCode.Success;
                }
                // Reached when the interface scan did not report within one minute.
                return ApplicationConstants.ReturnCode.PIDriverException;
            }

            catch (System.Exception ex)
            {
                // Any exception clears the loaded description through the out alias, is logged,
                // and returns OperationNotAvailable.
                luminaireProductionDM = null;
                LogBook.Add(LogType.Error, ex);
                return ApplicationConstants.ReturnCode.OperationNotAvailable;
            }
        }

        private static void UpdateDeviceProgrammedResultsFromWorkFlowFile(LuminaireDescription luminaireDescriptionTobeProgrammed)
        {
            // Loads into the engine the programmed-device results that the description carries.
            ProgrammingEngine.Instance.LoadResults(luminaireDescriptionTobeProgrammed);
        }

        private static void UpdateProgrammingSettingsFromFile(LuminaireConfigurationMetaData productionSetting)
        {
            if (productionSetting == null)
            {
                return;//The configuration created always has meta data.
            }

            // Rework is the inverse of FirstProgramming. Family programming is disabled when the
            // file does not enable it.
            programSettingRework = !productionSetting.FirstProgramming;
            programmingSettingEnableSingleProgramming = productionSetting.IsEnableSingleProgramming;
            programmingSettingVerify = productionSetting.VerifyParameters;
            programmingSettingLocked = productionSetting.LockSettings;
            programmingSettingDisableFamilyProgramming = !productionSetting.FamilyProgramming;
            // Reset for every file, and set again below only for a selected rework that has a
            // default code.
            programmingSettingUseOEMInFile = false;
            if (productionSetting.Rework != null)
            {
                // An empty rework code falls back to the default for the password type:
                // "0x00000000" for the powered type, "0" otherwise. PasswordType holds the enum
                // value as decimal text, hence the ToString comparison. OEM must be present here.
                if (string.IsNullOrEmpty(productionSetting.Rework.Code))
                {
                    if (productionSetting.OEM.PasswordType == ((int)Syrovio.Tuner4TRONIC.Communication.DSPatch.PasswordType.PWT_POWERED).ToString())
                    {
                        programSettingUnlockCode = "0x00000000";
                    }
                    else
                    {
                        programSettingUnlockCode = "0";
                    }
                }
                else
                {
                    programSettingUnlockCode = productionSetting.Rework.Code;
                }

                // A selected rework whose code is one of the defaults ("0", "0000", "0x00000000")
                // sets programmingSettingUseOEMInFile, which StartProgramming receives.
                if (productionSetting.Rework.Selected)
                {
                    if (programSettingUnlockCode == "0" || programSettingUnlockCode == "0000" || programSettingUnlockCode == "0x00000000")
                    {
                        programmingSettingUseOEMInFile = true;
                    }
                }
                else
                {
                    programmingSettingUseOEMInFile = false;
                }
            }

            // The programming mode follows the password type: POWER_ON for the powered type,
            // POWER_OFF_ON otherwise.
            if (productionSetting.OEM.PasswordType == ((int)Syrovio.Tuner4TRONIC.Communication.DSPatch.PasswordType.PWT_POWERED).ToString())
            {
                programmingSettingProgrammingMode = ApplicationConstants.ProgrammingModes.POWER_ON;
            }
            else
            {
                programmingSettingProgrammingMode = ApplicationConstants.ProgrammingModes.POWER_OFF_ON;
            }

            UpdateGlobalProgrammingSettingsFromFile(productionSetting);
        }

        private static void UpdateGlobalProgrammingSettingsFromFile(LuminaireConfigurationMetaData productionSetting)
        {
            // Pushes the class settings into the shared ApplicationVariables.
            // FirstProgrammingSelected is set to true whatever the file says.
            ApplicationVariables.ProgramSettings.FirstProgrammingSelected = true;
            ApplicationVariables.ProgramSettings.IsVerifyParameters = programmingSettingVerify;    // Verify Parameter Setting
            ApplicationVariables.ProgramSettings.EnableSingleProgramming = programmingSettingEnableSingleProgramming;    // Enable Single Programming Setting
            ApplicationVariables.ProgramSettings.DisableFamilyProgrammingOptionIsSelected = programmingSettingDisableFamilyProgramming;   // Disable Family Programming Setting

            // Lock status and unlock code are rewritten only when the file does not lock settings.
            // "1234" gives LockStatus true and UnlockCode "1234", while "0", "0000" or
            // "0x00000000" give LockStatus false and an empty UnlockCode.
            if (!programmingSettingLocked)
            {
                if ((programSettingUnlockCode != "0000" && programSettingUnlockCode != "0x00000000" && programSettingUnlockCode != "0"))
                {
                    ApplicationVariables.ProgramSettings.LockStatus = true;   // Lock Setting
                }
                else
                {
                    ApplicationVariables.ProgramSettings.LockStatus = false;   // Lock Setting
                }

                ApplicationVariables.ProgramSettings.UnlockCode = programSettingUnlockCode;
                if (programSettingUnlockCode == "0000" || programSettingUnlockCode == "0x00000000" || programSettingUnlockCode == "0")
                {
                    ApplicationVariables.ProgramSettings.UnlockCode = string.Empty;
                }
            }

            // Different programming modes are enabled only for the powered password type; this
            // check also tolerates a missing OEM.
            if (productionSetting.OEM != null && productionSetting.OEM.PasswordType == ((int)Syrovio.Tuner4TRONIC.Communication.DSPatch.PasswordType.PWT_POWERED).ToString())
            {
                ApplicationVariables.ProgramSettings.EnableDifferentProgrammingModes = true;
            }
            else
            {
                ApplicationVariables.ProgramSettings.EnableDifferentProgrammingModes = false;
            }
            // The global mode is set to POWER_ON regardless of programmingSettingProgrammingMode.
            ApplicationVariables.ProgramSettings.ProgrammingMode = ApplicationConstants.ProgrammingModes.POWER_ON;
            ApplicationVariables.ProgramSettings.LockSettings = programmingSettingLocked;
        }

        private static ApplicationConstants.ReturnCode ValidatePI(string deviceId, Helper.InterfaceType interfaceType)
        {

            // Checks the selected type against the file first, then connects by type and device
            // id.
            ApplicationConstants.ReturnCode returnStatus = CheckIfSelectedPiSupportedByLoadedConfiguration(interfaceType);

            if (returnStatus != ApplicationConstants.ReturnCode.Success)
            {
                return returnStatus;
            }

            return ConnectPIBasdOnInterfaceTypeandDeviceID(interfaceType, deviceID: deviceId);
        }

        private static ApplicationConstants.ReturnCode ConnectPIBasdOnInterfaceTypeandDeviceID(Helper.InterfaceType piType, string deviceID)
        {
            // With no validated interfaces, or none that match, the result is DeviceNotFound.
            if (ProgrammingInterfaceManager.ValidProgrammingInterfaces != null && ProgrammingInterfaceManager.ValidProgrammingInterfaces.Count > 0)
            {
                IEnumerable<IProgrammer> interfaceAvailable;

                if(string.IsNullOrEmpty(deviceID))
                {
                    // Types are compared by integer value across Helper.InterfaceType and
                    // ProgInterfaceType, so the two enums must number their members alike. An
                    // empty id matches every interface of the type.
                    interfaceAvailable = ProgrammingInterfaceManager.ValidProgrammingInterfaces.Where(x => (int)x.InterfaceType == (int)piType);                    
                }
                else
                {
                    // A given id matches an interface's Name or DeviceID, ignoring case. For
                    // example, the NFC id "6699", derived from "0x1A2B", matches a reader whose
                    // DeviceID is "6699".
                    interfaceAvailable = ProgrammingInterfaceManager.ValidProgrammingInterfaces.Where(x => (int)x.InterfaceType == (int)piType && (x.Name.ToUpperInvariant() == deviceID.ToUpperInvariant() || x.DeviceID.ToUpperInvariant() == deviceID.ToUpperInvariant()));
                }
                IProgrammer[] currentProgrammer = interfaceAvailable as IProgrammer[] ?? interfaceAvailable.ToArray();
                if (currentProgrammer.Count() == 1)
                {
                    if (!ProgrammingInterfaceManager.Connect(currentProgrammer.First()))
                    {
                        LogBook.Add(LogCategory.Application, LogType.Error, "Failed to connect programming interface.");
                        return GetConnectionFailedReturnCode();
                    }
                    // A connected interface still fails if it reports an error code: Firmware maps
                    // to FirmwareDownloadRequired, anything else to PIDriverException. Failures
                    // here are only returned, not raised as events.
                    return ProgrammingInterfaceManager.ActiveProgrammer.ErrorCode == ApplicationConstants.PIErrorCode.NoError ? ApplicationConstants.ReturnCode.Success : GetConnectionFailedReturnCode();
                }
                else if (currentProgrammer.Count() > 1)
                {
                    // Two or more matches, such as two readers with an empty id, give
                    // MoreThanOneCompatiblePIDetected without connecting either.
                    return ApplicationConstants.ReturnCode.MoreThanOneCompatiblePIDetected;
                }
            }            
            return ApplicationConstants.ReturnCode.DeviceNotFound;
        }

        private static void ReleaseDetectedNFCReader()
        {
            foreach (IProgrammer nfcinterface in ProgrammingInterfaceManager.ValidProgrammingInterfaces)
            {
                // Amounts to: any NFC interface that is not the active programmer. With no active
                // programmer, every NFC interface is disconnected.
                if((ProgrammingInterfaceManager.ActiveProgrammer != null && nfcinterface != ProgrammingInterfaceManager.ActiveProgrammer && nfcinterface.InterfaceType == ApplicationConstants.ProgInterfaceType.NFC) || (ProgrammingInterfaceManager.ActiveProgrammer == null && nfcinterface.InterfaceType == ApplicationConstants.ProgInterfaceType.NFC))
                {
                    ProgrammingInterfaceManager.DisconnectNFCPI(nfcinterface);
                }
            }
        }

        private static ApplicationConstants.ReturnCode ConnectSelectedPI(IProgrammer programmer)
        {
            // Connects one given interface and reports a failure through the status event, the
            // callback and the return value.
            if (!ProgrammingInterfaceManager.Connect(programmer))
            {
                LogBook.Add(LogCategory.Application, LogType.Error, "Failed to connect programming interface.");
                RaiseProgrammingStatusChanged(GetConnectionFailedReturnCode());
                RaiseWriteCallBack(GetConnectionFailedReturnCode());
                return GetConnectionFailedReturnCode();
            }

            return ApplicationConstants.ReturnCode.Success;
        }

        private static ApplicationConstants.ReturnCode ValidateSelectedPi(int piCount)
        {
            // Maps a candidate count to a code: 0 is incompatible, 1 is success, and 2 or more is
            // ambiguous.
            if (piCount == 0)
            {
                return ApplicationConstants.ReturnCode.SelectedLuminaireNotCompatibleWithPI;
            }
            if (piCount == 1)
            {
                return ApplicationConstants.ReturnCode.Success;
            }
            return ApplicationConstants.ReturnCode.MoreThanOneCompatiblePIDetected;
        }

        private static ApplicationConstants.ReturnCode CheckIfSelectedPiSupportedByLoadedConfiguration(Helper.InterfaceType interfaceType)
        {
            // Only the first ECG description is considered, and the file must be loaded.
            ECGDescription ecgSelected = luminaireProductionDM.ECGDescriptions[0];

            // With no validated interfaces this returns Success, and the connect step then reports
            // DeviceNotFound.
            if (ProgrammingInterfaceManager.ValidProgrammingInterfaces != null && ProgrammingInterfaceManager.ValidProgrammingInterfaces.Count > 0)
            {
                IEnumerable<IProgrammer> interfaceForCurrentCofiguration = ProgrammingInterfaceManager.ValidProgrammingInterfaces.Where(x => (ApplicationHelper.CompareInterfaceType(x.InterfaceType ,ecgSelected.MetaData.InterfaceTypes)));
                IProgrammer[] interfaceForLoadedConfig = interfaceForCurrentCofiguration as IProgrammer[] ?? interfaceForCurrentCofiguration.ToArray();
                // Fails when no validated interface fits the file, or when none of the fitting
                // ones is of the selected type.
                if (!interfaceForLoadedConfig.Any() || !IsSelectedInterfaceSupportedByLoadedConfiguration(interfaceForLoadedConfig, interfaceType))
                {
                    RaiseProgrammingStatusChanged(ApplicationConstants.ReturnCode.SelectedLuminaireNotCompatibleWithPI);
                    RaiseWriteCallBack(ApplicationConstants.ReturnCode.SelectedLuminaireNotCompatibleWithPI);
                    return ApplicationConstants.ReturnCode.SelectedLuminaireNotCompatibleWithPI;
                }
            }
            return ApplicationConstants.ReturnCode.Success;
        }

        private static bool IsSelectedInterfaceSupportedByLoadedConfiguration(IProgrammer[] interfaceForCurrentCofiguration, Helper.InterfaceType interfaceType)
        {
            // Types are matched by enum member name, e.g. DALI against DALI, so the two enums must
            // name their members alike.
            return interfaceForCurrentCofiguration.Any(x => string.Equals(x.InterfaceType.ToString(), interfaceType.ToString()));
        }

        private static void UnRegisterForProgrammingInterfaceEvents()
        {
            ProgrammingInterfaceManager.ProgrammingInterfacesChanged -= ProgrammingInterfaceManager_ProgrammingInterfacesChanged;
            ProgrammingInterfaceManager.ActiveProgrammerDetected -= ProgrammingInterfaceManager_ActiveProgrammerDetected;
            ProgrammingInterfaceManager.ActiveProgrammerRemoved -= ProgrammingInterfaceManager_ActiveProgrammerRemoved;
            ProgrammingInterfaceManager.ConnectionFailed -= ProgrammingInterfaceManager_ConnectionFailed;
        }

        private static void UnRegisterForStateChangeEvents()
        {
            ProgrammingEngine.Instance.ProgrammingStateChanged -= ProgrammingStateChanged;
            ProgrammingEngine.Instance.ProgressChanged -= ProgrammingProgressChanged;
        }

        // EVENT HANDLER
        private static void ProgrammingProgressChanged(object sender, EventArgs e)
        {
            // Progress is forwarded only for full programming. The engine's argument is converted
            // through its ToString text, which must be an integer such as "42".
            if (!programParameter && ProgressChanged != null)
            {
                ProgressChanged(null, new ValueEventArgs(Convert.ToInt32(e.ToString())));
            }
        }

        // EVENT HANDLER
        private static void ProgrammingStateChanged(object sender, StateEventArgs e)
        {
            // Mapped up front because several branches below pass it on.
            ApplicationConstants.ReturnCode returnCode = ProgrammingEngine.Instance.GetReturnCode(e);
            // At the batch limit, a read-only file replaces the engine's code with
            // ProductionFileIsreadOnly, and nothing is saved.
            if (e.State == ProgrammingStates.ProgrammingLimitReached)
            {
                if (ApplicationConstants.CheckFileIsReadOnly(luminaireProductionFileName))
                {
                    RaiseWriteCallBack(ApplicationConstants.ReturnCode.ProductionFileIsreadOnly);
                }
                else
                {
                    RaiseWriteCallBack(returnCode);
                }

                return;
            }
            // Ignored entirely: no event, no callback, no save.
            if (e.State == ProgrammingStates.LuminaireNotSupportedBySelectedPI)
            {
                return;
            }
            if (e.State == ProgrammingStates.PIReset)
            {
                RaiseWriteCallBack(returnCode);
                return;
            }
            // A disconnection ends a single-parameter write through WriteParameterStatus with
            // PIDriverException, and a full run through the callback.
            if (e.State == ProgrammingStates.PIDisconnected)
            {
                if (programParameter)
                {
                    RaiseWriteParameterStatus(new ParameterStatusEventArgs(ApplicationConstants.ReturnCode.PIDriverException, string.Empty));
                }
                else
                {
                    RaiseWriteCallBack(returnCode);
                }
                return;
            }

            if (IsProgramming())
            {
                // During a session, states ordered at or after LuminaireDetected, plus success and
                // tuning started, are passed on. This relies on the ProgrammingStates numbering,
                // and the cast below relies on ReturnCode sharing those numbers.
                if (e.State >= ProgrammingStates.LuminaireDetected || e.State == ProgrammingStates.ProgrammingSuccess || e.State == ProgrammingStates.TuningStarted)
                {
                    // A successful single-parameter write reports the value sent, as ValueClipped
                    // if it was clamped.
                    if (programParameter && e.State == ProgrammingStates.ProgrammingSuccess)
                    {
                        if (programParameterClipped)
                        {
                            RaiseWriteParameterStatus(new ParameterStatusEventArgs(ApplicationConstants.ReturnCode.ValueClipped, programParameterValue.ToString()));
                        }
                        else
                        {
                            RaiseWriteParameterStatus(new ParameterStatusEventArgs(ApplicationConstants.ReturnCode.Success, programParameterValue.ToString()));
                        }
                    }
                    else
                        RaiseProgrammingStatusChanged((ApplicationConstants.ReturnCode)e.State);

                    
                }
            }
            else
            {                
                // Once the engine has stopped, the mapped code goes to the callback, which uses it
                // up.
                RaiseWriteCallBack(returnCode);

            }

            // States that end a run save the workflow file unless the file is read-only. The
            // read-only code reaches the caller only if the callback was not already used just
            // above.
            if (e.State == ProgrammingStates.ProgrammingSuccess ||
                e.State == ProgrammingStates.ProductionFileReadOnly ||
                e.State == ProgrammingStates.TuningStarted ||
                e.State == ProgrammingStates.LuminaireNotFound ||
                e.State == ProgrammingStates.ProgrammingFailed ||
                e.State == ProgrammingStates.ProductionFileIntegrityFailed ||
                e.State == ProgrammingStates.MoreThanOneLuminaireDetected ||
                e.State == ProgrammingStates.IntializationFailed ||
                e.State == ProgrammingStates.PIReset)
            {
                if (ApplicationConstants.CheckFileIsReadOnly(luminaireProductionFileName))
                {
                    RaiseWriteCallBack(ApplicationConstants.ReturnCode.ProductionFileIsreadOnly);
                    return;
                }
                lock (lockSaveWorkflowEvent)
                {
                    SaveWorkflowResults();
                }
            }   
        }

        private static void SaveWorkflowResults()
        {
            // The luminaire image comes first, then the ECG images. With no luminaire image, no
            // images are saved.
            List<string> listOfImagesTobeStored = new List<string>();
            if (!string.IsNullOrWhiteSpace(Luminaire_Image))
            {
                listOfImagesTobeStored.Add(Luminaire_Image);
                listOfImagesTobeStored.AddRange(EcgImage);
            }
            if (luminaireProductionDM != null)
            {
                // Saves the description, its file name, the image paths and the engine's
                // programmed devices to the production file.
                luminaireProductionBL.SaveWorkflow(luminaireProductionDM,
                    luminaireProductionFileName, listOfImagesTobeStored.ToArray(), ProgrammingEngine.Instance.DevicesProgrammed, false);
            }
        }

        private static void RaiseWriteParameterStatus(ParameterStatusEventArgs e)
        {
            if (WriteParameterStatus != null)
            {
                WriteParameterStatus(null, e);
            }
        }
        private static LuminaireDescription ValidateProductionFile(string luminaireProductionfileName, ref string[] extractedFiles, out ApplicationConstants.ReturnCode returnCode)
        {
            returnCode = ApplicationConstants.ReturnCode.Success;
            LuminaireDescription luminaireDescription = null;

            TWLEDModuleBL.Instance.LoadLEDModuleTypesFromXMLFile();
            luminaireDescription = luminaireProductionBL.Open(luminaireProductionfileName, ref extractedFiles, false, null);
            // The file's multiplicity is stored in the shared DataModelHelper before any version
            // check.
            DataModelHelper.Instance.LuminaireConfigurationMultiplicity = luminaireDescription.MetaData.Multiplicity;
            // Version rules: 1 is unsupported; below 4, exactly 5, or any ECG description below 4
            // is upgraded; above 4 (so 6 and up) is invalid; 4 with all ECGs at 4 or above is used
            // as opened. For example, version 3 or 5 is upgraded and 6 fails.
            if (luminaireDescription != null && luminaireDescription.Version == 1)
            {
                returnCode = ApplicationConstants.ReturnCode.UnsupportedProductionFile;
            }
            else if (luminaireDescription != null && (luminaireDescription.Version < 4 || luminaireDescription.Version == 5 || luminaireDescription.ECGDescriptions.Any(x => x.Version < 4)))
            {
                string[] upgradedfiles = null;
                ApplicationConstants.ProductionFileUpgradeStatus isUpgradePerformed = ApplicationConstants.ProductionFileUpgradeStatus.NotUpgradable;
                // The upgraded description replaces the opened one and is flagged as upgraded. The
                // upgrade's own extracted-file list is not passed back, so image handling uses the
                // list from the first open.
                LuminaireDescription upgradedDM = luminaireProductionBL.Upgrade(luminaireProductionfileName, ref upgradedfiles, ref isUpgradePerformed, false, ApplicationConstants.AppModes.Production);
                if (isUpgradePerformed == ApplicationConstants.ProductionFileUpgradeStatus.SuccessfulWithWarning ||
                    isUpgradePerformed == ApplicationConstants.ProductionFileUpgradeStatus.Successful)
                {
                    upgradedDM.IsUpgradedConfiguration = true;
                    luminaireDescription = upgradedDM;
                }
                else
                {
                    // A failed or impossible upgrade returns ProductionFileUpgradeFailed together
                    // with the description that was not upgraded.
                    returnCode = ApplicationConstants.ReturnCode.ProductionFileUpgradeFailed;
                }
            }
            else if (luminaireDescription != null && luminaireDescription.Version > 4)
            {
                returnCode = ApplicationConstants.ReturnCode.InValidProductionFile;
            }
            return luminaireDescription;
        }

        private static void ImageHandlingOnOPenConfiguration(string luminaireFileName,
            string[] lstExtractedFiles, LuminaireDescription luminaireConfigurationDM)
        {
            try
            {
                // Nothing happens when the package extracted no files; luminaireImage then stays
                // empty and EcgImage keeps its previous value.
                if (lstExtractedFiles != null && lstExtractedFiles.Count() > 0)
                {
                    string luminaireImageName = luminaireConfigurationDM.MetaData.LuminaireImage;
                    string luminaireFullFilepath;
                    List<string> listOfImagesTobeStored = new List<string>();

                    // The luminaire image is looked up by exact file name, then with "%20" in
                    // extracted names read as spaces, then by the file-name part of the metadata
                    // value. For example, extracted "Lamp%20A.png" matches metadata "Lamp A.png"
                    // on the second try.
                    if (lstExtractedFiles.Any(x => Path.GetFileName(x).Equals(luminaireImageName)))
                    {
                        luminaireFullFilepath = lstExtractedFiles.FirstOrDefault(x => Path.GetFileName(x).Equals(luminaireImageName));
                    }
                    else
                    {
                        if (string.IsNullOrWhiteSpace(lstExtractedFiles.FirstOrDefault(x => Path.GetFileName(x).Replace("%20", " ").Equals(luminaireImageName))))
                        {
                            // Only this last fallback copies the image to the app folder at once;
                            // the other cases are copied further down.
                            luminaireFullFilepath = lstExtractedFiles.FirstOrDefault(x => Path.GetFileName(x).Equals(Path.GetFileName(luminaireImageName)));
                            CopyImageToAppFolder(luminaireFullFilepath, Path.GetFileNameWithoutExtension(luminaireFileName));
                        }
                        else
                        {
                            luminaireFullFilepath = lstExtractedFiles.FirstOrDefault(x => Path.GetFileName(x).Replace("%20", " ").Equals(luminaireImageName));
                        }
                    }

                    if (!string.IsNullOrEmpty(luminaireFullFilepath))
                    {
                        // From here on, the image is known by its extracted file name.
                        luminaireImageName = Path.GetFileName(luminaireFullFilepath);
                    }

                    string extractedPathoflibraryfile = string.Empty;
                    // For each ECG description the image is looked up by exact name, then with
                    // "%20" read as spaces.
                    for (int ecgDescriptionCounter = 0; ecgDescriptionCounter < luminaireConfigurationDM.ECGDescriptions.Count; ecgDescriptionCounter++)
                    {
                        string ecgImageName = luminaireConfigurationDM.ECGDescriptions[ecgDescriptionCounter].MetaData.ImageFileName;
                        string libraryFileFullPath;

                        if (lstExtractedFiles.Any(x => Path.GetFileName(x).Equals(ecgImageName)))
                        {
                            libraryFileFullPath = lstExtractedFiles.FirstOrDefault(x => Path.GetFileName(x).Equals(ecgImageName));
                        }
                        else
                        {
                            libraryFileFullPath = lstExtractedFiles.FirstOrDefault(x => Path.GetFileName(x).Replace("%20", " ").Equals(ecgImageName));
                        }

                        // A missing or unmatched image is skipped and adds nothing to EcgImage.
                        if (File.Exists(libraryFileFullPath))
                        {
                            // Remembers the folder of the last ECG image found; that folder is
                            // deleted at the end.
                            extractedPathoflibraryfile = Path.GetDirectoryName(libraryFileFullPath);
                            string imageFullPathInFolder = Path.Combine(extractedPathoflibraryfile, ecgImageName);
                            // If the extracted name differs from the wanted one (e.g.
                            // "Lamp%20A.png" against "Lamp A.png"), the file is first renamed in
                            // place and the renamed file copied. If a file with the target name
                            // already exists, the extracted file is copied as is. Move and copy
                            // errors are swallowed.
                            if (!File.Exists(imageFullPathInFolder))
                            {
                                try
                                {
                                    File.Move(libraryFileFullPath, imageFullPathInFolder);
                                    CopyImageToAppFolder(imageFullPathInFolder, Path.GetFileNameWithoutExtension(luminaireFileName));
                                }
                                catch (Exception) { }
                            }
                            else
                            {
                                CopyImageToAppFolder(libraryFileFullPath, Path.GetFileNameWithoutExtension(luminaireFileName));
                            }

                            // The list gets the image's path in the app folder, not its extraction
                            // path.
                            listOfImagesTobeStored.Add(ApplicationConstants.GetImagePathFromApplicationName("T4T Production",
                                    ecgImageName, Path.GetFileNameWithoutExtension(luminaireFileName)));
                        }
                    }
                    // ECG images are copied before this point because the luminaire image's folder
                    // is deleted recursively below. If both were extracted into the same folder,
                    // handling the luminaire image first would delete the ECG images before they
                    // were copied.
                    if (File.Exists(luminaireFullFilepath))
                    {
                        string luminpath = Path.GetDirectoryName(luminaireFullFilepath);
                        string imageFullPathInFolder = Path.Combine(luminpath, luminaireImageName);
                        if (!File.Exists(imageFullPathInFolder))
                        {
                            try
                            {
                                File.Move(luminaireFullFilepath, imageFullPathInFolder);
                                CopyImageToAppFolder(imageFullPathInFolder, Path.GetFileNameWithoutExtension(luminaireFileName));
                            }
                            catch (Exception) { }
                        }
                        else
                        {
                            CopyImageToAppFolder(luminaireFullFilepath, Path.GetFileNameWithoutExtension(luminaireFileName));
                        }
                        try
                        {
                            if (Directory.Exists(luminpath))
                            {
                                Directory.Delete(luminpath, true);
                            }
                        }
                        catch (Exception) { }
                    }


                    // Reads the field, which already holds the new description because loading
                    // writes it through the out alias.
                    if (luminaireProductionDM != null)
                    {
                        luminaireImage = ApplicationConstants.GetImagePathFromApplicationName("T4T Production",
                            luminaireImageName, Path.GetFileNameWithoutExtension(luminaireFileName));
                    }


                    try
                    {
                        // The last ECG image folder is deleted as well, and errors are ignored.
                        if (!string.IsNullOrEmpty(extractedPathoflibraryfile) && Directory.Exists(extractedPathoflibraryfile))
                        {
                            Directory.Delete(extractedPathoflibraryfile, true);
                        }

                    }
                    catch (Exception) { }
                    // Assigned only when the method gets this far; an exception above leaves the
                    // previous EcgImage in place.
                    EcgImage = listOfImagesTobeStored;
                }
            }
            catch (Exception) { }
        }

        private static void CopyImageToAppFolder(string filepath, string projectFileName)
        {
            // An image that was not matched arrives as null or empty and is skipped.
            if (string.IsNullOrEmpty(filepath))
            {
                return;
            }

            string applicationName = "T4T Production";
            // The default image goes into the shared LuminaireImages folder returned by
            // GetFolderApplicationUserData. Every other image goes into a subfolder named after
            // the production file without its extension. An existing file of the same name is not
            // overwritten.
            if (filepath == ApplicationConstants.GetDefaultImagePath())
            {
                string imgPath = Syrovio.Tools.OS.Path.GetFolderApplicationUserData(ApplicationConstants.Vendor,
                                                                               Path.Combine(applicationName, "LuminaireImages"), true);
                if (!File.Exists(Path.Combine(imgPath, Path.GetFileName(filepath))))
                    File.Copy(filepath, Path.Combine(imgPath, Path.GetFileName(filepath)));
            }
            else
            {
                string imgPath = Syrovio.Tools.OS.Path.GetFolderApplicationUserData(ApplicationConstants.Vendor,
                                                                               Path.Combine(applicationName, "LuminaireImages", projectFileName), true);
                if (!File.Exists(Path.Combine(imgPath, Path.GetFileName(filepath))))
                    File.Copy(filepath, Path.Combine(imgPath, Path.GetFileName(filepath)));
            }
        }

        #region Events and Event Handler
        /// <summary>
        /// Programming Interface Changed Event
        /// </summary>
        public static event EventHandler<PIChangeTypeEventArgs> ProgrammingInterfacesChanged;

        /// <summary>
        /// Write Parameter Status Event
        /// </summary>
        public static event EventHandler<ParameterStatusEventArgs> WriteParameterStatus;

        /// <summary>
        /// Programming Status Changed Event
        /// </summary>
        public static event EventHandler<ProgrammingStatusEventArgs> ProgrammingStatusChanged;

        /// <summary>
        /// Device Info Received Event
        /// </summary>
        public static event EventHandler<DeviceInfoReceivedEventArgs> DeviceInfoReceived;

        /// <summary>
        /// Read Parameter Status Event
        /// </summary>
        public static event EventHandler<ParameterStatusEventArgs> ReadParameterStatus;

        /// <summary>
        /// Available PI Info Received Event
        /// </summary>
        public static event EventHandler<PITypeInfoEventArgs> AvailablePIInfoReceived;

        /// <summary>
        /// Connected ECG Info Received Event
        /// </summary>
        public static event EventHandler<IdentifyConnectedECGsEventArgs> IdentifyConnectedECGsInfoReceived;

        /// <summary>
        /// Progress Changed Event
        /// </summary>
        public static event EventHandler<ValueEventArgs> ProgressChanged;
        #endregion Events and Event Handler

        #region Compatibility with programming interface
        private static void ProgrammingInterfaceManager_ProgrammingInterfacesChanged(ApplicationConstants.PIChangeType pichangeType)
        {
            if (pichangeType == ApplicationConstants.PIChangeType.NoChangesDetected)
            {
                // A full scan always ends with NoChangesDetected, the only change type that
                // releases the one-minute wait in
                // LoadLuminaireProduction. Other change types pass straight through to the lock
                // below.
                isProgrammingInterfaceConnected.Set();
            }
            // On a firmware sync or driver change, the manager is reset (not fully) unless an
            // active programmer is connected, so a working connection survives.
            lock (lockPIChangeEvent)
            {
                if (pichangeType == ApplicationConstants.PIChangeType.FwSync || pichangeType == ApplicationConstants.PIChangeType.ProgrammerDriverChange)
                {
                    if (ProgrammingInterfaceManager.ActiveProgrammer == null || !ProgrammingInterfaceManager.ActiveProgrammer.IsConnected)
                        ProgrammingInterfaceManager.Reset(false);
                }

            }
            // Every change type is forwarded to callers unchanged.
            if (ProgrammingInterfacesChanged != null)
            {
                ProgrammingInterfacesChanged(null, new PIChangeTypeEventArgs(pichangeType));
            }
        }

        private static void ProgrammingInterfaceManager_ActiveProgrammerDetected(IProgrammer programmerInstance)
        {
            // Detection is signalled as Success, which is seen only during a session, and as an
            // ActiveDevice change to all callers.
            RaiseProgrammingStatusChanged(ApplicationConstants.ReturnCode.Success);

            if (ProgrammingInterfacesChanged != null)
            {
                ProgrammingInterfacesChanged(null, new PIChangeTypeEventArgs(ApplicationConstants.PIChangeType.ActiveDevice));
            }
            LogBook.Add(LogCategory.General, LogType.Error, "Programming Interface Connected.");
        }

        private static void ProgrammingInterfaceManager_ActiveProgrammerRemoved(IProgrammer programmerInstance)
        {
            LogBook.Add(LogCategory.General, LogType.Error, "ProgrammingInterfaceManager_ActiveProgrammerRemoved");
            // Losing the active programmer resets the manager and ends the caller's operation with
            // PIDriverException, through the status event and the callback.
            ProgrammingInterfaceManager.Reset(false);
            RaiseProgrammingStatusChanged(ApplicationConstants.ReturnCode.PIDriverException);
            RaiseWriteCallBack(ApplicationConstants.ReturnCode.PIDriverException);
        }

        private static void ProgrammingInterfaceManager_ConnectionFailed(IProgrammer programmerInstance)
        {
            // A failed connection is reported with the firmware-aware code from
            // GetConnectionFailedReturnCode.
            LogBook.Add(LogCategory.General, LogType.Error, "ProgrammingInterfaceManager_ConnectionFailed");
            RaiseProgrammingStatusChanged(GetConnectionFailedReturnCode());
            RaiseWriteCallBack(GetConnectionFailedReturnCode());
        }

        private static ApplicationConstants.ReturnCode GetConnectionFailedReturnCode()
        {
            // A firmware error on the active programmer means a firmware download is required. Any
            // other case, including having no active programmer, is a driver exception.
            if (ProgrammingInterfaceManager.ActiveProgrammer != null)
            {
                if (ProgrammingInterfaceManager.ActiveProgrammer.ErrorCode == ApplicationConstants.PIErrorCode.Firmware)
                {
                    return ApplicationConstants.ReturnCode.FirmwareDownloadRequired;
                }
            }
            return ApplicationConstants.ReturnCode.PIDriverException;
        }
        #endregion Compatibility with programming interface

        /// <summary>
        /// Overwrites the Programming Settings from the Production File
        /// </summary>
        private static void OverwriteProgrammingSettings(bool rework, string oemcode,
            bool verifyProgramming, bool enableSingleProgramming, bool disableFamilyProgramming)
        {
            // A locked file keeps its own single-programming and verify flags and ignores
            // everything the caller passed, including the unlock code. Otherwise the caller's
            // values replace the current settings and UseOEMInFile is cleared. Program always
            // passes rework as false.
            if (programmingSettingLocked)
            {
                programmingSettingEnableSingleProgramming = luminaireProductionDM.MetaData.IsEnableSingleProgramming;
                programmingSettingVerify = luminaireProductionDM.MetaData.VerifyParameters;
            }
            else
            {
                programmingSettingUseOEMInFile = false;
                programSettingRework = rework;
                programSettingUnlockCode = oemcode;
                programmingSettingVerify = verifyProgramming;
                programmingSettingEnableSingleProgramming = enableSingleProgramming;
                programmingSettingDisableFamilyProgramming = disableFamilyProgramming;
            }

            // The global settings are rewritten either way.
            UpdateGlobalProgrammingSettingsFromFile(luminaireProductionDM.MetaData);
        }

        private static ApplicationConstants.ReturnCode LoadConnectedInterfacesList()
        {
            try
            {        
                // Handlers stay detached after this step. RegisterForProgrammingInterfaceEvents,
                // which file loading calls, attaches them again.
                UnRegisterForProgrammingInterfaceEvents();
                UnRegisterForStateChangeEvents();               

                ProgrammingInterfaceManager.Reset(true); 
                StartDeviceCommunication();                
            }
            catch (System.Exception ex)
            {
                // A failure also drops the loaded description and returns OperationNotAvailable.
                luminaireProductionDM = null;
                LogBook.Add(LogType.Error, ex);
                return ApplicationConstants.ReturnCode.OperationNotAvailable;
            }
            return ApplicationConstants.ReturnCode.Success;
        }

        private static ApplicationConstants.ReturnCode ProgrammingInterfaceConnectionState(bool isProgrammingInterfaceConnected)
        {

            // Inside this method the bool parameter hides the AutoResetEvent field of the same
            // name. A false value is reported as a connection failure.
            if (!isProgrammingInterfaceConnected)
            {
                LogBook.Add(LogCategory.Application, LogType.Error, "Failed to connect programming interface.");
                RaiseProgrammingStatusChanged(GetConnectionFailedReturnCode());
                RaiseWriteCallBack(GetConnectionFailedReturnCode());
                return GetConnectionFailedReturnCode();
            }

            // Success needs an active programmer with no error. Otherwise the firmware-aware
            // failure code goes to the status event, the callback and the caller.
            if (ProgrammingInterfaceManager.ActiveProgrammer != null && ProgrammingInterfaceManager.ActiveProgrammer.ErrorCode == ApplicationConstants.PIErrorCode.NoError)
            {
                RaiseProgrammingStatusChanged(ApplicationConstants.ReturnCode.Success);
                return ApplicationConstants.ReturnCode.Success;
            }
            else
            {
                RaiseProgrammingStatusChanged(GetConnectionFailedReturnCode());
                RaiseWriteCallBack(GetConnectionFailedReturnCode());
                return GetConnectionFailedReturnCode();
            }
        }

        private static ApplicationConstants.ReturnCode DefaultNFCProgrammingInterfaceConnectionState(List<IProgrammer> connectedNFCInterface)
        {
            // A null list means no compatible reader, and more than one reader is ambiguous;
            // exactly one is connected. An empty list skips connecting and returns Success only if
            // an error-free programmer is already active.
            if (connectedNFCInterface == null)
            {
                RaiseProgrammingStatusChanged(ApplicationConstants.ReturnCode.SelectedLuminaireNotCompatibleWithPI);
                RaiseWriteCallBack(ApplicationConstants.ReturnCode.SelectedLuminaireNotCompatibleWithPI);
                return ApplicationConstants.ReturnCode.SelectedLuminaireNotCompatibleWithPI;
            }

            if (connectedNFCInterface.Count > 1)
            {
                RaiseProgrammingStatusChanged(ApplicationConstants.ReturnCode.MoreThanOneCompatiblePIDetected);
                RaiseWriteCallBack(ApplicationConstants.ReturnCode.MoreThanOneCompatiblePIDetected);
                return ApplicationConstants.ReturnCode.MoreThanOneCompatiblePIDetected;
            }
            else if (connectedNFCInterface.Count == 1)
            {
                    if (!ProgrammingInterfaceManager.Connect(connectedNFCInterface.First()))
                    {
                        return ProgrammingInterfaceConnectionState(false);
                    }
            }

            return ProgrammingInterfaceConnectionState(true);
        }

        private static void GetCompanyID()
        {
            // Removing the handler before adding it keeps one subscription. The event is reset
            // before the request, so only this lookup's answer releases the wait.
            T4TDDStoreSync.companyID -= CompanyId_Received;
            T4TDDStoreSync.companyID += CompanyId_Received;

            getCompanyIdEvent.Reset();
            // Requests user data from the configured store URL, sending this library's assembly
            // version and the machine id.
            T4TDDStoreSync.GetUserData(CloudConfigurationBL.Instance.CloudConfigurationData.DDStoreURL, new UserDataAPIParameters(Connection.PI, "T4T-DLL", Assembly.GetExecutingAssembly().GetName().Version.ToString(), ApplicationHelper.GetMachineId()));

            ProgrammingEngine.Instance.ProgrammerTool = "T4T-DLL";
            ProgrammingEngine.Instance.ProgrammerVersion = Assembly.GetExecutingAssembly().GetName().Version.ToString();

            // If no answer arrives within five seconds, CompanyID is cleared, and
            // LoadLuminaireProduction then does not start the cloud programming services.
            if (!getCompanyIdEvent.WaitOne(TimeSpan.FromSeconds(5)))
            {
                ApplicationVariables.CloudAPISettings.CompanyID = null;
            }
        }
        
        private static void CompanyId_Received(string companyID, string key)
        {
            // Releases GetCompanyID's wait and stores the company id and key in the shared cloud
            // settings.
            getCompanyIdEvent.Set();
            ApplicationVariables.CloudAPISettings.CompanyID = companyID;
            ApplicationVariables.CloudAPISettings.Key = key;
        }

        internal static bool ReadCloudConfigurationSettings()
        {
            // An existing configuration file is loaded and the result of that load returned. A
            // missing file is created and counts as usable, so the company lookup still runs.
            if (File.Exists(ApplicationConstants.CloudConfigurationXMLPath))
            {
                return CloudConfigurationBL.Instance.LoadCloudConfigurationSettings();
            }
            else
            {
                CloudConfigurationBL.Instance.CreateCloudConfigFile();
                return true;
            }
        }
    }
}
