using System.Linq;
using static Syrovio.Tuner4TRONIC.Common.ApplicationConstants;

namespace Syrovio.Tuner4TRONIC.Common
{
    /// <summary>
    /// Represents common variables used across the project
    /// </summary>
    public sealed class ApplicationVariables
    {
        /// <summary>
        /// The instance
        /// </summary>
        private static ApplicationVariables instance = new ApplicationVariables();

        #region SubClasses
        
        /// <summary>
        /// Represents the application's programming settings
        /// </summary>
        public static class ProgramSettings
        {
            /// <summary>
            /// Gets or sets a value indicating whether [verify parameters].
            /// </summary>
            /// <value>
            ///   <c>true</c> if [verify parameters]; otherwise, <c>false</c>.
            /// </value>
            public static bool IsVerifyParameters { get; set; }

            /// <summary>
            /// Gets or sets a value indicating whether [enable single programming].
            /// </summary>
            /// <value>
            ///   <c>true</c> if [enable single programming]; otherwise, <c>false</c>.
            /// </value>
            public static bool EnableSingleProgramming { get; set; }

            /// <summary>
            /// Gets or sets the lock settings.
            /// </summary>
            /// <value>
            /// The lock settings.
            /// </value>
            public static bool LockSettings { get; set; }
            
            /// <summary>
            /// Gets or sets the lock status.
            /// </summary>
            /// <value>
            /// The lock status.
            /// </value>
            public static bool LockStatus { get; set; }
            
            /// <summary>
            /// Gets or sets the unlock code.
            /// </summary>
            /// <value>
            /// The unlock code.
            /// </value>
            public static string UnlockCode { get; set; }
            
            /// <summary>
            /// Gets or sets a value indicating whether [use code from file to unclock monitoring data].
            /// </summary>
            /// <value>
            ///   <c>true</c> if [use code from file to unclock monitoring data]; otherwise, <c>false</c>.
            /// </value>
            public static bool UseCodeFromFileToUnclokMonitoringData { get; set; }

            /// <summary>
            ///Flag to identify the first programming session 
            ///used by toolbarcomands.OnKeyDown(F5 key shortcut)
            /// </summary>
            private static bool firstProgrammingSelected = true;

            /// <summary>
            /// Sets a value indicating whether [first programming selected].
            /// </summary>
            /// <value>
            ///   <c>true</c> if [first programming selected]; otherwise, <c>false</c>.
            /// </value>
            public static bool FirstProgrammingSelected
            {
                // Starts true. It is static, so one value is shared across the whole process, and
                // nothing in this class resets it.
                set { firstProgrammingSelected = value; }
                get { return firstProgrammingSelected; }
            }

            /// <summary>
            /// The unlock code for monitoring data
            /// </summary>
            private static string unlockCodeForMonitoringData = string.Empty;

            /// <summary>
            /// Gets or sets the unlock code for monitoring data.
            /// </summary>
            /// <value>
            /// The unlock code for monitoring data.
            /// </value>
            public static string UnlockCodeForMonitoringData { get { return unlockCodeForMonitoringData; } set { unlockCodeForMonitoringData = value; } }

            /// <summary>
            /// Gets or sets the monitoring data programming mode.
            /// </summary>
            /// <value>
            /// The monitoring data programming mode.
            /// </value>
            public static ProgrammingModes MonitoringDataProgrammingMode { get; set; }
            
            /// <summary>
            /// Gets or sets the programming mode.
            /// </summary>
            /// <value>
            /// The programming mode.
            /// </value>
            public static ProgrammingModes ProgrammingMode { get; set; }

            /// <summary>
            /// Gets or sets a value indicating whether [enable different programming modes].
            /// </summary>
            /// <value>
            ///   <c>true</c> if [enable different programming modes]; otherwise, <c>false</c>.
            /// </value>
            public static bool EnableDifferentProgrammingModes { get; set; }

            /// <summary>
            /// Gets or sets a value indicating whether [disable family programming option is selected].
            /// This property is used in disable family 
            /// </summary>
            /// <value>
            ///   <c>true</c> if [disable family programming option is selected]; otherwise, <c>false</c>.
            /// </value>
            public static bool DisableFamilyProgrammingOptionIsSelected { get; set; }

            /// <summary>
            /// Set / Get the DALI Addressing Mode
            /// </summary>
            public static DaliAddressingModes DaliAddressing { get; set; }
        }

        /// <summary>
        /// Represents values from and to be passed to Analytics system
        /// </summary>
        public static class CloudAPISettings
        {
            /// <summary>
            /// Gets or sets the company ID.
            /// </summary>
            /// <value>
            /// The company ID.
            /// </value>
            public static string CompanyID { get; set; }
            
            /// <summary>
            /// Gets or sets the session ID.
            /// </summary>
            /// <value>
            /// The session ID.
            /// </value>
            public static string SessionID { get; set; }
            
            /// <summary>
            /// Gets or sets the key.
            /// </summary>
            /// <value>
            /// The key.
            /// </value>
            public static string Key { get; set; }
            
            /// <summary>
            /// Gets or sets the host ID.
            /// </summary>
            /// <value>
            /// The host ID.
            /// </value>
            public static string HostID { get; set; }
        }

        #endregion SubClasses

        /// <summary>
        /// Initializes a new instance of the <see cref="ApplicationVariables"/> class.
        /// </summary>
        public ApplicationVariables()
        {
            // The static field runs this constructor once, the first time the class is used, which
            // sets the startup defaults. The constructor is public, so new ApplicationVariables()
            // creates a separate object; changes made to that object never show through Instance.
            // The nested ProgramSettings and CloudAPISettings classes hold static state of their
            // own, and this constructor does not reset them. Until something assigns them, their
            // booleans are false, their enums hold their zero values, UnlockCode and all
            // CloudAPISettings strings are null, and UnlockCodeForMonitoringData is an empty
            // string rather than null.
            ApplicationMode = AppModes.Development;
            // Every user-mode check starts from the User role until other code changes it.
            UserMode = Users.User;
            // The close prompt is on by default. The other string properties of this class start
            // as null, and the window sizes start at 0 until something sets them.
            IsRequiredToDisplayMessageOnWindowClose = true;
        }

        /// <summary>
        /// Version of the driver descriptions (ECGDescription) that this application reads; older ones are upgraded to it.
        /// </summary>
        public const int ApplicationSupportedT4TDriverDDFileXMLVersion = 4;

        /// <summary>
        /// Gets the instance.
        /// </summary>
        /// <value>
        /// The instance.
        /// </value>
        public static ApplicationVariables Instance
        {
            get
            {
                // Always the same object. The runtime runs the static initializer once, so threads
                // that read this at the same time still see a single instance. Any object created
                // with new is never returned here.
                return instance;
            }
        }

        /// <summary>
        /// Gets or sets the application mode.
        /// </summary>
        /// <value>
        /// The application mode.
        /// </value>
        public AppModes ApplicationMode { get; set; }

        /// <summary>
        /// Gets or sets the file associated on app startup.
        /// </summary>
        /// <value>
        /// The file associated on app startup.
        /// </value>
        public string FileAssociatedOnAppStartup { get; set; }

        /// <summary>
        /// Gets or sets the production application version.
        /// </summary>
        /// <value>
        /// The production application version.
        /// </value>
        public string ProductionApplicationVersion { get; set; }

        /// <summary>
        /// Gets or sets the user mode.
        /// </summary>
        /// <value>
        /// The user mode.
        /// </value>
        public Users UserMode { get; set; }

        /// <summary>
        /// Gets or sets the width of the main window.
        /// </summary>
        /// <value>
        /// The width of the main window.
        /// </value>
        public double MainWindowWidth { get; set; }

        /// <summary>
        /// Gets or sets the height of the main window.
        /// </summary>
        /// <value>
        /// The height of the main window.
        /// </value>
        public double MainWindowHeight { get; set; }

        /// <summary>
        /// Gets or sets the service application version.
        /// </summary>
        /// <value>
        /// The service application version.
        /// </value>
        public string ServiceApplicationVersion { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is required to display message on window close.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is required to display message on window close; otherwise, <c>false</c>.
        /// </value>
        public bool IsRequiredToDisplayMessageOnWindowClose { get; set; }

        /// <summary>
        /// Gets or sets the OEM customization supported.
        /// </summary>
        /// <value>
        /// The OEM customization supported.
        /// </value>
        public bool IsOEMCustomizationSupported { get; set; }

        /// <summary>
        /// Gets or sets the OEM logo.
        /// </summary>
        /// <value>
        /// The OEM logo.
        /// </value>
        public string OEMLogo { get; set; }

        /// <summary>
        /// Gets or sets the OEM development icon.
        /// </summary>
        /// <value>
        /// The OEM development icon.
        /// </value>
        public string OEMDevelopmentIcon { get; set; }

        /// <summary>
        /// Gets or sets the OEM production icon.
        /// </summary>
        /// <value>
        /// The OEM production icon.
        /// </value>
        public string OEMProductionIcon { get; set; }

        /// <summary>
        /// Gets or sets the OEM resources.
        /// </summary>
        /// <value>
        /// The OEM resources.
        /// </value>
        public string OEMResources { get; set; }
    }
}
