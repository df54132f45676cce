using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Syrovio.Tools.Logging;

namespace Syrovio.Tuner4TRONIC.Common
{
    /// <summary>
    /// Application wide constants, enumerations, paths and small conversion helpers
    /// </summary>
    public static class ApplicationConstants
    {
        #region ENUMERATIONS

        /// <summary>
        /// Modes the application runs in
        /// </summary>
        public enum AppModes
        {
            None = 0,
            Development = 1,
            DevelopmentMode = Development,
            Production = 2,
            ProductionMode = Production,
            Prodution = Production,
            Service = 3,
            Console = 4,
            API = 5,
            Admin = 6,
            App = 7,
            Configuration = 8,
            Design = 9,
            Mode2 = 10,
            Mode3 = 11,
            MonitorCLI = 12,
            MonitoringData = 13,
            ProductionOEM = 14,
            Production_B0_ACC = 15,
            Station = 16,
            Write = 17
        }

        /// <summary>
        /// User roles
        /// </summary>
        public enum Users
        {
            User = 0
        }

        /// <summary>
        /// Programming modes of the ECGs
        /// </summary>
        public enum ProgrammingModes
        {
            User = 0,
            UserMode = User,
            Master = 1,
            MasterMode = Master,
            Service = 2,
            ServiceMode = Service,
            OEM = 3,
            Rework = 4,
            ManufacturerMode = 5,
            Maintenance = 6,
            Online = 7,
            PWM = 8,
            POWER_ON = 9,
            POWER_OFF_ON = 10,
            AllEcgsSombined = 11,
            VerifyProgramming = 12
        }

        /// <summary>
        /// DALI addressing modes
        /// </summary>
        public enum DaliAddressingModes
        {
        }

        /// <summary>
        /// Return codes of the programming and configuration functions
        /// </summary>
        public enum ReturnCode
        {
            Success = 0,
            SUCCESS = Success,
            DeviceProgrammedSuccess = Success,
            GeneralApplicationError = -1,
            ProgrammingValidationFailed = 4,
            ParamFile_IsReadOnly = 104,
            ParamFileNotExists_Readable = 200,
            ParamFileInvalid = 201,
            ParamFileIsEmpty = 202,
            ParamFile_DuplicateEntries = 203,
            NFCECGPowerIsON = 314,
            ConnectedLuminaireCountExceedsBatchSize = 315,
            ECGIsProgrammedAlready = 316,
            ECGNfcNotSynchronized = 317,
            ProgrammingFailedDueToInsufficientPermission = 324,
            NoDeviceConnected = 500,
            TooManyDeviceConnected = 501,
            WrongDeviceConnected = 502,
            WrongDeviceVersionConnected = 503,
            HWProgrammerNotFound = 700,
            HWProgrammerFWVersionUnsupported = 701,
            HWProgrammerOverloaded = 702,
            ProgrammingBatchSizeReached = 1008,
            DeviceProtectionCheckFailed = 2005,
            CommunicationError = 2100,
            ProgrammerCommunicationLost,
            DeviceProgrammingFailure,
            CommunicationError_Write_Read,
            Failed_to_Write_toPort,
            Com_InitializationFailed,
            HWProgrammerOverloaded_Monitoring,
            HWProgrammerOverloaded_Programming,
            NoDeviceProtection,
            DeviceHWLockFailed,
            DeviceHWLockInvalid,
            ProgrammingTimedOut,
            Failed,
            DeviceNotFound,
            OperationNotAvailable,
            NotSupportedOperation,
            OperationNotAllowed,
            PIDriverException,
            T4TExpired,
            ValueClipped,
            FirmwareDownloadRequired,
            FwVersionDontMatch,
            HwVersionDontMatch,
            BothFwHwDontMatch,
            GTINVersionMismatch,
            InValidProductionFile,
            UnsupportedProductionFile,
            ProductionFileDoesnotExist,
            ProductionFileIsreadOnly,
            ProductionFileUpgradeFailed,
            LuminaireProgramming,
            MoreThanOneCompatiblePIDetected,
            MoreThanOneECGConnectedToSameLoop,
            MultipleECGsDetected,
            SelectedLuminaireNotCompatibleWithPI,
            ProgramLimitReached,
            ExceededNumberOfAllowedFailures,
            PowerOnProgrammingInterfaceFailed,
            DeviceRemovedDuringProgramming,
            ProgrammingAbortionECGContainedPowerWhileProgrammingNFCFailed,
            ProgrammingAbortionInvalidECGError,
            ProgrammingAbortionNFCContentNotSync
        }

        /// <summary>
        /// Programming interface types
        /// </summary>
        public enum ProgInterfaceType
        {
            NotAvailable = 0,
            DALI = 1,
            OSRSER = 2,
            NFC = 4,
            Any,
            BLUETOOTH,
            BroadCast,
            CI4,
            CPR30,
            CSV,
            D4i,
            DALI2,
            DALI2HB,
            DALI2_DEV_LVL_DIM,
            DALI2_DIM8,
            DALI2_DT6,
            DALI2_DT8,
            DALIMagic,
            DALIType102,
            DALIUSB,
            DALIUSBOLD,
            DALI_1ch_addr,
            DALI_2ch_input,
            DALI_4e,
            DALI_Bus,
            DALI_D4i,
            DSI,
            DT8_Replay,
            Dali,
            Dali2Emergency,
            DaliAll,
            DaliDT4,
            DaliDT6,
            DaliDT8,
            DaliDevice,
            DaliSignalHardware,
            DaliUsb,
            Durasys,
            Ets,
            FEIG,
            IEC,
            Interface1,
            Interface5,
            Internal,
            IntfNfc3,
            LEDSet2,
            LR1002,
            METERDIM,
            MR102,
            Memory,
            MemoryLockMem,
            NAED,
            NALV,
            NFC2,
            NFC3,
            NFC_Reader,
            OT,
            OTConfig_0_5mA,
            OTConfig_0_5mA_MC_17,
            OTConfig_0_5mA_MC_25,
            OTConfig_1_5mA,
            OTP,
            PCS,
            PI_DALI_MAGIC,
            PI_NFC_READER,
            PI_OT_PROGRAMMING,
            PI_T4T_EVALUATION,
            PI_T4T_NFC_READER,
            PRH101,
            PhysicalOT,
            PlainMemory,
            Practice,
            ProgInterfaceType_DALI,
            ProgInterfaceType_DALI_DT8,
            ProgInterfaceType_DALI_PLUS,
            ProgInterfaceType_NONE,
            RF,
            SimulationMode,
            SyrovioDALI,
            TPM,
            TouchDIM,
            UART,
            USB,
            USBPointAndClick,
            UsbDevice,
            UsbProgrammingStick,
            UsbProxy,
            UsbStore,
            WEEE,
            WiFi,
            XciDali,
            XciDual,
            XciPlusDali2,
            ZigBee
        }

        /// <summary>
        /// Error codes of a programming interface
        /// </summary>
        /// <remarks>
        /// The interfaces report one state under one name and the screens test it under another
        /// (e.g. ShortCircuit / ShortCircuited), so each state has one value for all its names.
        /// </remarks>
        public enum PIErrorCode
        {
            NoError = 0,
            NO_ERROR = NoError,
            OK = NoError,
            Busy = 1,
            WrongFirmware = 2,
            Firmware = WrongFirmware,
            FirmwareNotSupported = WrongFirmware,
            UnSupported = WrongFirmware,
            ShortCircuited = 3,
            ShortCircuit = ShortCircuited,
            Overloaded = 4,
            OverLoad = Overloaded,
            ExternalVoltageDetected = 5,
            ExternalVoltage = ExternalVoltageDetected,
            Overvoltage = 6,
            OverVoltage = Overvoltage,
            StartingTimeExceededMin = 7,
            PI_NOT_CONNECTED = 8,
            USBRemoved = 9,
            OpenFailed = 10,
            DALICommunicationerror = 11
        }

        /// <summary>
        /// Kinds of change of the connected programming interfaces
        /// </summary>
        public enum PIChangeType
        {
            NoChangesDetected,
            Added,
            Removed,
            Inserted,
            Connected,
            InterfaceAdded,
            InterfaceRemoved,
            ActiveDevice,
            ComponentsUpdated,
            FwSync,
            ProgrammerDriverChange
        }

        /// <summary>
        /// Parameters that can be read or written singly
        /// </summary>
        public enum ParameterType
        {
            None,
            TuningFactor,
            TuningFactorCurrent,
            OperatingCurrent,
            OperatingCurrentFactor,
            NominalCurrent,
            Constant,
            ConstantCurrentSetting,
            CSMNominalCurrent,
            CSMTuningFactor,
            CsmTF,
            Headroom,
            HueType,
            OperationTime,
            MonitoringData,
            ContentFormatVersion,
            LuminaireContentFormatVersion,
            LuminaireGTIN,
            LuminaireGTINumber,
            LuminaireIdentificationNumber,
            LuminaireIdentifationNumber,
            LuminaireVendorSpecificContent
        }

        /// <summary>
        /// Which value of a parameter is meant
        /// </summary>
        public enum ParameterValueType
        {
            CurrentValue,
            MinValue,
            MaxValue
        }

        /// <summary>
        /// Programming options
        /// </summary>
        public enum ProgrammingOption
        {
            None,
            First,
            All,
            NormalProgramming,
            Reprogrammed,
            ShortAddressProgramming,
            DALIShortAddress
        }

        /// <summary>
        /// Verification options after programming
        /// </summary>
        public enum VerifyProgrammingOptionType
        {
            IndividualDevice,
            VerifyFullConfig,
            EEPROM,
            RD_WR_VERIFY,
            Monitoring_Basedonsequencenumber
        }

        /// <summary>
        /// Multiplicity of a luminaire configuration
        /// </summary>
        public enum MultiplicityType
        {
            Single,
            Single_Channel,
            Multiple,
            MultipleProgramming,
            Fixed,
            Variable,
            Dimming,
            NoGearProgramming
        }

        /// <summary>
        /// File formats read and written by the data access layer
        /// </summary>
        public enum FileFormats
        {
            CSV,
            Melvera,
            CloudConfigFormat,
            DaliCommandsFormat,
            DaliECGParameters,
            LicenseInfoFormat,
            LicenseKeyFormat,
            LiveModeParameters,
            LuminaireInfoFormat,
            LuminaireResultFormat,
            OEMCustoConfigFormat,
            OEMResourceFormat,
            DeviceDescriptionFormat,
            ECGDescriptionFormat,
            LuminaireConfigFormat,
            LuminaireProductionFormat
        }

        /// <summary>
        /// Result of a production file upgrade
        /// </summary>
        public enum ProductionFileUpgradeStatus
        {
            None,
            NotApplicable,
            NotUpgradable,
            NotMigrated,
            AlreadyUpgraded,
            Success,
            Successful,
            SuccessfulWithWarning,
            Fail,
            UpgradeFailed,
            FailedToUpgrade,
            FailedToUpgradeReadOnly
        }

        /// <summary>
        /// States of the device description store synchronisation
        /// </summary>
        public enum SyncDDStoreStates
        {
            Offline,
            Connecting,
            Connected,
            ConnectingFailed,
            Syncing,
            SyncingFailed,
            SynDone,
            SyncCompleted
        }

        /// <summary>
        /// Permissions of the configuration lock
        /// </summary>
        public enum ConfigurationLockPermissions
        {
            None,
            Everyone,
            ServiceAndMaster,
            OnlyMaster,
            PermissionEveryone,
            PermissionServiceAndMasterkey,
            PermissionOnlyMasterkey
        }

        /// <summary>
        /// Password types of a luminaire configuration
        /// </summary>
        /// <remarks>
        /// Stored as its number in text form (OEM / ServiceKey PasswordType). OEM, EPW2 and
        /// MixModePassword name the 2-byte password 1 lock; MSK, ASRAndEPW2 and WithPassword the
        /// 4-byte master/service key lock, whose service key type is written as "2".
        /// </remarks>
        public enum LuminaireConfigurationPasswordType
        {
            WithoutPassword = 0,
            OEM = 1,
            EPW2 = OEM,
            MixModePassword = OEM,
            MSK = 2,
            ASRAndEPW2 = MSK,
            WithPassword = MSK
        }

        /// <summary>
        /// Password types; the master/service key lock is the one with several programming modes
        /// </summary>
        public enum PassWordType
        {
            Nomal = LuminaireConfigurationPasswordType.MSK
        }

        /// <summary>
        /// Luminaire info types
        /// </summary>
        /// <remarks>
        /// The types are compared with the content format version range of the device.
        /// </remarks>
        public enum LuminaireInfoType
        {
            TypeZero = 0,
            LUMINAIRE_INFO_TYPE_0 = TypeZero,
            TypeTwo = 2,
            LUMINAIRE_INFO_TYPE_2 = TypeTwo,
            TypeThree = 3,
            LUMINAIRE_INFO_TYPE_3 = TypeThree,
            Off = 0xFF,
            NoLuminaireInfoStored
        }

        /// <summary>
        /// Content format IDs of the luminaire info
        /// </summary>
        public enum LuminaireInfoContentFormatIDTypes
        {
            Type00 = 0,
            Type02 = 2,
            Type03 = 3
        }

        /// <summary>
        /// TouchDIM / Corridor modes
        /// </summary>
        /// <remarks>
        /// TD and CF are also the values of the TDControl TD/CF mode flags (CF mode sets both to 1).
        /// The other names are the same three modes as the screens, the TDCF feature and the DALI
        /// settings name them: TouchDIM, corridor (sensor) and plain DALI.
        /// </remarks>
        public enum TDCFModes
        {
            TD = 0,
            TDMode = TD,
            TouchDIM = TD,
            TOUCH_DIM_MODE = TD,
            CF = 1,
            CFMode = CF,
            Corridor = CF,
            SENSOR_MODE = CF,
            None = 2,
            DALI = None,
            DALI_MODE = None,
            CF_TOUCH_DIM = None
        }

        /// <summary>
        /// TDCF enable values
        /// </summary>
        public enum TDCFStateValues
        {
            Enabled = 1
        }

        /// <summary>
        /// TouchDIM configuration state
        /// </summary>
        public enum TDConfigState
        {
            Disabled = 0
        }

        /// <summary>
        /// TouchDIM short push state
        /// </summary>
        public enum TDB0State
        {
            Enabled = 1
        }

        /// <summary>
        /// TouchDIM long push state
        /// </summary>
        public enum TDB1State
        {
            Enabled = 1
        }

        /// <summary>
        /// TouchDIM double push state
        /// </summary>
        public enum TDB2State
        {
            Enabled = 1
        }

        /// <summary>
        /// Operating modes of the driver
        /// </summary>
        public enum OperatingModes
        {
            ConstantCurrent,
            AOP,
            AOPDurationExtended
        }

        /// <summary>
        /// Tracking of changes
        /// </summary>
        public enum Tracking
        {
            Start,
            Stop,
            Reset
        }

        /// <summary>
        /// Classes of NFC data
        /// </summary>
        public enum NFCDataClass
        {
            C,
            D
        }

        /// <summary>
        /// Licence types of monitoring data
        /// </summary>
        public enum LicenseType
        {
            Restricted,
            Premium,
            LicensedDevice
        }

        /// <summary>
        /// Vendor types
        /// </summary>
        public enum VendorType
        {
            SYROVIO = 0,
            NONOSRAM = 1,
            NonObvius = NONOSRAM,
            Other = NONOSRAM
        }

        /// <summary>
        /// ECG types
        /// </summary>
        public enum ECGTypes
        {
            DALI,
            NONDALI
        }

        /// <summary>
        /// Kinds of DALI command stream to be generated
        /// </summary>
        public enum GenerateDaliCommandType
        {
            All,
            DALIConfigurationWrite,
            DALIConfigurationRead,
            QueriesOnly
        }

        /// <summary>
        /// Addressing protocols
        /// </summary>
        public enum AddressingProtocols
        {
            ALLPROTOCOL = 0x07
        }

        /// <summary>
        /// DALI commands: broadcast address byte and RESET MEMORY BANK (DTR0), IEC 62386-102
        /// </summary>
        public enum DaliCommands : byte
        {
            Select = 0xFF,
            ResetErrorCounter = 0x24
        }

        /// <summary>
        /// Event types
        /// </summary>
        public enum EventTypes
        {
            ReturnStatus_OffTouch,
            ReturnStatus_TouchError,
            ReturnStatus_TouchOk
        }

        /// <summary>
        /// FEIG reader types
        /// </summary>
        public enum FEIGReatderTypes
        {
            LR1002 = 0x2D,
            PRH101 = 0x3D,
            MR102 = 0x4D,
            CPR30 = 0x56,
            PRH101K,
            ISCLRU2000,
            OBIDISC4NET
        }

        /// <summary>
        /// Licensing error codes
        /// </summary>
        public enum FlexeraLicensingErrorCodes
        {
            ActivationSucceeded,
            LicenseServerAccessFailed,
            HandshakeFailed,
            AcquisitionFailed,
            InvalidCDKey,
            CDKeyExpired,
            ActivationIdMisMatch,
            InvalidDeviceId,
            ObsoleteDeviceId,
            InvalidIdentity,
            LicenseExpired,
            RequestExceedsCopiesAvailable,
            UnexpectedErrorOccured,
            UnknownError
        }

        /// <summary>
        /// Reading or programming a luminaire
        /// </summary>
        public enum ReadingOrProgrammingLuminaireAction
        {
            Programming
        }

        /// <summary>
        /// Known folders
        /// </summary>
        public enum KnownFolder
        {
            Download = 0
        }

        /// <summary>
        /// Flags of the known folder lookup
        /// </summary>
        [Flags]
        public enum KnownFolderFlags : uint
        {
            None = 0
        }

        /// <summary>
        /// Order of the features
        /// </summary>
        /// <remarks>
        /// The values are the FeatureOrder of the data model features.
        /// </remarks>
        public enum FeatureOrder
        {
            DimmingMode = 1,
            TunableWhiteAdvanced = 2,
            OperatingCurrent = 3,
            PWMDimming = 4,
            GeneralFeaturesModule = 5,
            DimToDark = 6,
            TuningFactor = 7,
            ConstantLumen = 8,
            LampOperatingTime = 9,
            LampAndEnergySaving = 10,
            EndOfLife = 11,
            ThermalProtection = 12,
            DriverGuard = 13,
            AstroDim = 14,
            StepDim4Dim = 15,
            MainsDIM = 16,
            PresenceDetection = 17,
            TDCF = 18,
            DaliSettings = 20,
            TunableWhite = 21,
            DimToWarm = 22,
            EmergencyMode = 23,
            DexalPSU = 24,
            Dimming = 25,
            OEM = 26,
            Zero2Ten = 27,
            AuxiliaryOutput = 28,
            LuminaireInfo = 29,
            ConfigurationLock = 30,
            Unknown = 31
        }

        #endregion ENUMERATIONS

        #region CONSTANTS

        /// <summary>
        /// Vendor folder name of the user data
        /// </summary>
        public const string Vendor = "SYROVIO";

        /// <summary>
        /// Log type of the luminaire configuration messages
        /// </summary>
        public const LogType Logtype = LogType.Error;

        /// <summary>
        /// Registry key (below HKEY_CURRENT_USER) of the last used luminaire file folder
        /// </summary>
        public const string ApplicationDefaultRegistryPath = "Tuner4TRONIC\\T4TDevelopment\\FilePath";

        /// <summary>
        /// Characters not allowed in a config ID (only letters and digits are)
        /// </summary>
        private const string InvalidConfigIDCharacters = "[^a-z0-9A-Z]";

        /// <summary>
        /// Characters outside printable ASCII
        /// </summary>
        private const string NonPrintableCharacters = "[^\\x20-\\x7E]";

        /// <summary>
        /// Gets the culture of the calling thread, handed on to the programming thread
        /// </summary>
        public static CultureInfo CurrentCulture
        {
            get { return CultureInfo.CurrentCulture; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the reset to default warning is displayed
        /// </summary>
        public static bool DisplayResetToDefaultWarningMessage { get; set; } = true;

        /// <summary>
        /// Gets or sets a value indicating whether the reset failure warning is suppressed
        /// </summary>
        public static bool DontDisplayResetFailureWarningMessage { get; set; }

        #endregion CONSTANTS

        #region PATHS

        /// <summary>
        /// Gets the folder of the executable
        /// </summary>
        public static string ApplicationExecutablePath
        {
            get { return AppDomain.CurrentDomain.BaseDirectory; }
        }

        /// <summary>
        /// Gets the default folder of the luminaire files
        /// </summary>
        public static string ApplicationDefaultPath
        {
            get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), "Tuner4TRONIC"); }
        }

        /// <summary>Gets the folder of the device description files</summary>
        public static string ApplicationDDFilesPath { get { return UserDataPath("Tuner4TRONIC", "DeviceDescriptions"); } }

        /// <summary>Gets the folder of the device images</summary>
        public static string ApplicationDeviceImagePath { get { return UserDataPath("Tuner4TRONIC", "DeviceImages"); } }

        /// <summary>Gets the folder of the family file Devices.xml (read from Family beside the executable)</summary>
        public static string T4TDeviceXMlPath { get { return Path.Combine(ApplicationExecutablePath, "Family"); } }

        /// <summary>Gets the location file</summary>
        public static string ApplicationLocationXmlPath { get { return Path.Combine(ApplicationExecutablePath, "Location", "Location.xml"); } }

        /// <summary>Gets the time zone file</summary>
        public static string ApplicationTimeZoneXmlPath { get { return Path.Combine(ApplicationExecutablePath, "Location", "TimeZone.xml"); } }

        /// <summary>Gets the cloud configuration file shared by development and production</summary>
        public static string CloudConfigurationXMLPath { get { return Path.Combine(UserDataPath("Tuner4TRONIC"), "CloudConfiguration.xml"); } }

        /// <summary>Gets the file listing the enabled features</summary>
        public static string FeaturesTxtPath { get { return Path.Combine(ApplicationExecutablePath, "Features.txt"); } }

        /// <summary>Gets the file marking the licensing type</summary>
        public static string T4TFlexeratxtPath { get { return Path.Combine(ApplicationExecutablePath, "Flexera.txt"); } }

        /// <summary>Gets the log folder of T4T Development</summary>
        public static string T4TDLogPath { get { return UserDataPath("T4T Development", "Log"); } }

        /// <summary>Gets the log folder of T4T Production</summary>
        public static string T4TPLogPath { get { return UserDataPath("T4T Production", "Log"); } }

        /// <summary>Gets the temporary folder of T4T Development</summary>
        public static string T4TDTempPath { get { return UserDataPath("T4T Development", "Temp"); } }

        /// <summary>Gets the default folder of the automatic HTML reports</summary>
        public static string AutomaticHTMLReportRootPath { get { return UserDataPath("T4T Production", "Reports"); } }

        /// <summary>Gets the folder of the LED module files, ending with a separator</summary>
        public static string T4TLEDModuleFileXMLPath { get { return UserDataPath("Tuner4TRONIC", "LEDModules") + Path.DirectorySeparatorChar; } }

        /// <summary>Gets the folder of the LED module dump files, ending with a separator</summary>
        public static string T4TLEDModuleDumpFilePath { get { return UserDataPath("Tuner4TRONIC", "LEDModules", "Dump") + Path.DirectorySeparatorChar; } }

        /// <summary>Gets the licence information file</summary>
        public static string T4TLicenseInfoXMlPath { get { return Path.Combine(ApplicationExecutablePath, "License", "LicenseInfo.xml"); } }

        /// <summary>Gets the licence key file</summary>
        public static string T4TLicenseKeyXMLPath { get { return Path.Combine(UserDataPath("Tuner4TRONIC"), "LicenseKey.xml"); } }

        /// <summary>Gets the folder of the monitoring data definitions</summary>
        public static string T4TMonitoringDataXMlDirectoryPath { get { return Path.Combine(ApplicationExecutablePath, "MonitoringData"); } }

        /// <summary>Gets the OEM customization file</summary>
        public static string T4TOEMCustomizationXMLPath { get { return Path.Combine(ApplicationExecutablePath, "OEM", "OEMCustomization.xml"); } }

        /// <summary>
        /// Gets the OEM resources file of the given name
        /// </summary>
        /// <param name="oemResources">file name of the OEM resources</param>
        /// <returns>path of the file</returns>
        public static string GetT4TOEMResourcesXMLPath(string oemResources)
        {
            return Path.Combine(ApplicationExecutablePath, "OEM", oemResources ?? string.Empty);
        }

        /// <summary>
        /// Gets the folder the automatic HTML reports are written to, creating it if needed
        /// </summary>
        /// <param name="reportApplicationPath">folder set in the settings</param>
        /// <returns>the folder</returns>
        public static string GetAutomaticHTMLReportPath(string reportApplicationPath)
        {
            Directory.CreateDirectory(reportApplicationPath);
            return reportApplicationPath;
        }

        /// <summary>
        /// Gets the image shown for a luminaire without an image of its own
        /// </summary>
        /// <returns>path of the default image</returns>
        public static string GetDefaultImagePath()
        {
            return Path.Combine(ApplicationExecutablePath, "Resources", "Images", "Common", "LuminaireImage.png");
        }

        /// <summary>
        /// Gets the image of a luminaire of T4T Development
        /// </summary>
        /// <param name="imageName">image name stored in the luminaire file</param>
        /// <param name="projectFileName">luminaire file name without extension</param>
        /// <returns>path of the image</returns>
        public static string GetImagePathFromName(string imageName, string projectFileName)
        {
            return GetImagePathFromApplicationName("T4T Development", imageName, projectFileName);
        }

        /// <summary>
        /// Gets the image of a luminaire in the LuminaireImages folder of an application: the
        /// default image for none or the default one, else the image in the project's subfolder.
        /// </summary>
        /// <param name="applicationName">application folder, e.g. "T4T Production"</param>
        /// <param name="imageName">image name stored in the luminaire file</param>
        /// <param name="projectFileName">luminaire file name without extension</param>
        /// <returns>path of the image</returns>
        public static string GetImagePathFromApplicationName(string applicationName, string imageName, string projectFileName)
        {
            string defaultImagePath = GetDefaultImagePath();
            if (string.IsNullOrWhiteSpace(imageName) || Path.GetFileName(imageName) == Path.GetFileName(defaultImagePath))
            {
                return defaultImagePath;
            }

            return Path.Combine(UserDataPath(applicationName, "LuminaireImages", projectFileName ?? string.Empty), Path.GetFileName(imageName));
        }

        /// <summary>
        /// Gets a folder below the vendor's user data folder, creating it if needed
        /// </summary>
        /// <param name="folders">sub folders</param>
        /// <returns>the folder</returns>
        private static string UserDataPath(params string[] folders)
        {
            string path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), Vendor, Path.Combine(folders));
            Directory.CreateDirectory(path);
            return path;
        }

        #endregion PATHS

        #region METHODS

        /// <summary>
        /// Checks whether a file exists and is write protected
        /// </summary>
        /// <param name="fileName">file to check</param>
        /// <returns>true when the file is read-only</returns>
        public static bool CheckFileIsReadOnly(string fileName)
        {
            return File.Exists(fileName) && new FileInfo(fileName).IsReadOnly;
        }

        /// <summary>
        /// Checks that a config ID holds only letters and digits
        /// </summary>
        /// <param name="configID">config ID</param>
        /// <returns>true when valid</returns>
        public static bool CheckValidConfigID(string configID)
        {
            return !Regex.IsMatch(configID ?? string.Empty, InvalidConfigIDCharacters);
        }

        /// <summary>
        /// Shows each character of a config ID that is no letter or digit as a bullet
        /// </summary>
        /// <param name="configID">config ID</param>
        /// <returns>config ID to display</returns>
        public static string GetInvalidConfigID(string configID)
        {
            return Regex.Replace(configID ?? string.Empty, InvalidConfigIDCharacters, "●");
        }

        /// <summary>
        /// Shows each non-printable character of a luminaire info text as a bullet
        /// </summary>
        /// <param name="value">text</param>
        /// <returns>text to display</returns>
        public static string GetInvalidCharacters(string value)
        {
            return Regex.Replace(value ?? string.Empty, NonPrintableCharacters, "●");
        }

        /// <summary>
        /// Shows each non-printable character of the additional luminaire information as a bullet
        /// </summary>
        /// <param name="value">text</param>
        /// <returns>text to display</returns>
        public static string GetInvalidAdditionalLuminaireInfo(string value)
        {
            return GetInvalidCharacters(value);
        }

        /// <summary>
        /// Removes the characters that would break a CSV line (separators, quotes, line breaks)
        /// </summary>
        /// <param name="value">text</param>
        /// <returns>text for the CSV line</returns>
        public static string RemoveSpecialCharacters(string value)
        {
            return Regex.Replace(value ?? string.Empty, "[,;\"\\r\\n]", string.Empty);
        }

        /// <summary>
        /// Converts a number into its binary digits
        /// </summary>
        /// <param name="value">number</param>
        /// <returns>binary digits without leading zeros</returns>
        public static string ConvertDecimalValueToBinaryValue(long value)
        {
            return Convert.ToString(value, 2);
        }

        /// <summary>
        /// Converts binary digits into a number
        /// </summary>
        /// <param name="binaryValue">binary digits</param>
        /// <returns>number</returns>
        public static long ConvertBinaryValueToDecimalValue(string binaryValue)
        {
            return Convert.ToInt64(binaryValue, 2);
        }

        /// <summary>
        /// Splits a 4-byte key ("0x01020304") into its bytes as decimal texts ("1", "2", "3", "4")
        /// </summary>
        /// <param name="hexValue">key in hex</param>
        /// <returns>the four bytes, most significant first; empty for no key</returns>
        public static List<string> ConvertMasterKeyAndServiceKeyin4BytesDecimalValue(string hexValue)
        {
            List<string> values = new List<string>();
            if (string.IsNullOrWhiteSpace(hexValue))
            {
                return values;
            }

            uint key = Convert.ToUInt32(hexValue.Trim(), 16);
            for (int shift = 24; shift >= 0; shift -= 8)
            {
                values.Add(((key >> shift) & 0xFF).ToString(CultureInfo.InvariantCulture));
            }

            return values;
        }

        /// <summary>
        /// Joins four decimal byte texts into a 4-byte key in hex, the inverse of
        /// <see cref="ConvertMasterKeyAndServiceKeyin4BytesDecimalValue"/>
        /// </summary>
        /// <param name="decimalValues">the four bytes, most significant first</param>
        /// <returns>key in hex, e.g. "0x01020304"</returns>
        public static string ConvertDecimalValueTo4BytesHexValue(List<string> decimalValues)
        {
            return "0x" + string.Concat(decimalValues.Select(x => Convert.ToByte(x, CultureInfo.InvariantCulture).ToString("X2")));
        }

        /// <summary>
        /// Widens a 2-byte password (hex with "0x" or decimal) to the 4-byte hex form
        /// </summary>
        /// <param name="password">2-byte password</param>
        /// <returns>4-byte password, e.g. "0x00001234"</returns>
        public static string Convert2BytePWDInto4ByteValue(string password)
        {
            string value = (password ?? string.Empty).Trim();
            uint number = value.StartsWith("0x", StringComparison.OrdinalIgnoreCase) ? Convert.ToUInt32(value, 16) : Convert.ToUInt32(value, CultureInfo.InvariantCulture);
            return "0x" + number.ToString("X8");
        }

        /// <summary>
        /// Reads the table that maps the TouchDIM/Corridor settings of a source device to the
        /// target when features are copied, from the tab separated TDCFCopyTable.txt beside the
        /// executable. Columns: Combination, SourceTDCFEnable, SourceTDOperate, SourceCFOperate,
        /// OperatingMode, TargetTDCFEnable. Without the file the table has no rows.
        /// </summary>
        /// <returns>the table</returns>
        public static DataTable GetTheTDCFTableForCopyOperation()
        {
            DataTable table = new DataTable("TDCF");
            foreach (string column in new[] { "Combination", "SourceTDCFEnable", "SourceTDOperate", "SourceCFOperate", "OperatingMode", "TargetTDCFEnable" })
            {
                table.Columns.Add(column, typeof(string));
            }

            string tableFile = Path.Combine(ApplicationExecutablePath, "TDCFCopyTable.txt");
            if (File.Exists(tableFile))
            {
                foreach (string line in File.ReadAllLines(tableFile).Skip(1).Where(x => !string.IsNullOrWhiteSpace(x)))
                {
                    table.Rows.Add(line.Split('\t').Select(x => x.Trim()).Take(table.Columns.Count).ToArray());
                }
            }

            return table;
        }

        #endregion METHODS
    }
}
