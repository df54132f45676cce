// The neutral strings are English, so en-US counts as an installed culture.
[assembly: System.Resources.NeutralResourcesLanguage("en-US")]

namespace Syrovio.Dalieco.Backend.Properties
{
    using System.Globalization;
    using System.Resources;

    /// <summary>
    /// Localized strings of the DALIeco program (Resources.resx and its culture variants).
    /// </summary>
    public class Resources
    {
        /// <summary>
        /// Created by the ResourceManager getter on first read and then kept for the life of the
        /// process; nothing else assigns it.
        /// </summary>
        private static ResourceManager resourceMan;

        /// <summary>
        /// Stays null until Culture is set; each string getter passes it to GetString, where null
        /// means the current thread's UI culture is used.
        /// </summary>
        private static CultureInfo resourceCulture;

        /// <summary>
        /// Every string property below goes through this getter, so the first read of any string
        /// creates the manager.
        /// </summary>
        public static ResourceManager ResourceManager
        {
            get
            {
                // The null check makes creation lazy; the check and the assignment are not locked,
                // so two threads reading first at once may each create a manager, and the last
                // assignment is kept.
                if (resourceMan == null)
                {
                    // The base name must equal the full name of the embedded Resources.resx
                    // output; if they differ, GetString finds no neutral resources and throws
                    // MissingManifestResourceException on first use, and satellite assemblies of
                    // other cultures are looked up under the same base name.
                    resourceMan = new ResourceManager("Syrovio.Dalieco.Backend.Properties.Resources", typeof(Resources).Assembly);
                }

                return resourceMan;
            }
        }

        /// <summary>
        /// Gets or sets the culture the strings are read in; null means the UI culture.
        /// </summary>
        public static CultureInfo Culture
        {
            // Returns whatever was set last, null included; it does not report the UI culture that
            // null stands for.
            get { return resourceCulture; }
            // No string is cached in this class, so a new culture takes effect on the very next
            // property read; text already shown keeps its old language until it is read again.
            set { resourceCulture = value; }
        }

        /// <summary>
        /// Each property reads the key equal to its own name; when a culture lacks the key,
        /// ResourceManager falls back through the parent cultures to the neutral English strings,
        /// and returns null if even those lack it.
        /// </summary>
        public static string IDS_ApplicationTitle
        {
            // AboutDialogVM reads this key through ResourceManager.GetString without a culture, so
            // its title always follows the UI culture, while this property follows Culture when it
            // is set.
            get { return ResourceManager.GetString("IDS_ApplicationTitle", resourceCulture); }
        }

        /// <summary>
        /// Keys are case sensitive in the default ResourceManager lookup, so IDS_OFF and IDS_Auto
        /// must keep their exact spelling in every resx file.
        /// </summary>
        public static string IDS_OFF
        {
            get { return ResourceManager.GetString("IDS_OFF", resourceCulture); }
        }

        public static string IDS_Auto
        {
            get { return ResourceManager.GetString("IDS_Auto", resourceCulture); }
        }

        public static string IDS_TimeOff
        {
            get { return ResourceManager.GetString("IDS_TimeOff", resourceCulture); }
        }

        public static string IDS_Infinite
        {
            get { return ResourceManager.GetString("IDS_Infinite", resourceCulture); }
        }

        public static string IDS_Broadcast
        {
            get { return ResourceManager.GetString("IDS_Broadcast", resourceCulture); }
        }

        public static string IDS_Warning
        {
            get { return ResourceManager.GetString("IDS_Warning", resourceCulture); }
        }

        public static string IDS_Continue
        {
            get { return ResourceManager.GetString("IDS_Continue", resourceCulture); }
        }

        public static string IDS_New
        {
            get { return ResourceManager.GetString("IDS_New", resourceCulture); }
        }

        /// <summary>
        /// IDS_New and IDS_NewFailed are separate keys; a culture file may carry one without the
        /// other, and the missing one falls back on its own.
        /// </summary>
        public static string IDS_NewFailed
        {
            get { return ResourceManager.GetString("IDS_NewFailed", resourceCulture); }
        }

        public static string IDS_Open
        {
            get { return ResourceManager.GetString("IDS_Open", resourceCulture); }
        }

        public static string IDS_OpenFailed
        {
            get { return ResourceManager.GetString("IDS_OpenFailed", resourceCulture); }
        }

        public static string IDS_NoConfigFileSelected
        {
            get { return ResourceManager.GetString("IDS_NoConfigFileSelected", resourceCulture); }
        }

        public static string IDS_Save
        {
            get { return ResourceManager.GetString("IDS_Save", resourceCulture); }
        }

        public static string IDS_SaveFailed
        {
            get { return ResourceManager.GetString("IDS_SaveFailed", resourceCulture); }
        }

        public static string IDS_FileAlreadyExist
        {
            get { return ResourceManager.GetString("IDS_FileAlreadyExist", resourceCulture); }
        }

        /// <summary>
        /// These two keys carry no IDS_ prefix; the lookup still uses the exact property name, so
        /// renaming a property needs the same rename in the resx file and its culture variants.
        /// </summary>
        public static string ConfigFileVersionInfo
        {
            get { return ResourceManager.GetString("ConfigFileVersionInfo", resourceCulture); }
        }

        public static string ConfigFileVersionWarning
        {
            get { return ResourceManager.GetString("ConfigFileVersionWarning", resourceCulture); }
        }

        public static string IDS_Reset
        {
            get { return ResourceManager.GetString("IDS_Reset", resourceCulture); }
        }

        public static string IDS_ResetSuccessful
        {
            get { return ResourceManager.GetString("IDS_ResetSuccessful", resourceCulture); }
        }

        public static string IDS_ResetFailed
        {
            get { return ResourceManager.GetString("IDS_ResetFailed", resourceCulture); }
        }

        public static string IDS_DownloadConfig
        {
            get { return ResourceManager.GetString("IDS_DownloadConfig", resourceCulture); }
        }

        public static string IDS_DownloadConfigSuccessful
        {
            get { return ResourceManager.GetString("IDS_DownloadConfigSuccessful", resourceCulture); }
        }

        public static string IDS_DownloadConfigFailed
        {
            get { return ResourceManager.GetString("IDS_DownloadConfigFailed", resourceCulture); }
        }

        public static string IDS_DownloadEmptyConfig
        {
            get { return ResourceManager.GetString("IDS_DownloadEmptyConfig", resourceCulture); }
        }

        /// <summary>
        /// The upload and download texts for configurations and key locks each have their own
        /// caption, success and failure keys, read independently.
        /// </summary>
        public static string IDS_UploadConfig
        {
            get { return ResourceManager.GetString("IDS_UploadConfig", resourceCulture); }
        }

        public static string IDS_UploadConfigSuccessful
        {
            get { return ResourceManager.GetString("IDS_UploadConfigSuccessful", resourceCulture); }
        }

        public static string IDS_UploadConfigFailed
        {
            get { return ResourceManager.GetString("IDS_UploadConfigFailed", resourceCulture); }
        }

        public static string IDS_UploadKeyLocks
        {
            get { return ResourceManager.GetString("IDS_UploadKeyLocks", resourceCulture); }
        }

        public static string IDS_UploadKeyLocksSuccessful
        {
            get { return ResourceManager.GetString("IDS_UploadKeyLocksSuccessful", resourceCulture); }
        }

        public static string IDS_UploadKeyLocksFailed
        {
            get { return ResourceManager.GetString("IDS_UploadKeyLocksFailed", resourceCulture); }
        }

        public static string IDS_DownloadKeyLocks
        {
            get { return ResourceManager.GetString("IDS_DownloadKeyLocks", resourceCulture); }
        }

        public static string IDS_DownloadKeyLocksSuccessful
        {
            get { return ResourceManager.GetString("IDS_DownloadKeyLocksSuccessful", resourceCulture); }
        }

        public static string IDS_DownloadKeyLocksFailed
        {
            get { return ResourceManager.GetString("IDS_DownloadKeyLocksFailed", resourceCulture); }
        }

        public static string IDS_TooManyControllerTitle
        {
            get { return ResourceManager.GetString("IDS_TooManyControllerTitle", resourceCulture); }
        }

        public static string IDS_TooManyController
        {
            get { return ResourceManager.GetString("IDS_TooManyController", resourceCulture); }
        }

        /// <summary>
        /// Upper-case keys such as FULL_AUTOMATIC are plain resource names too; nothing here maps
        /// them to other values, and any mapping from a mode to its text lies with the caller.
        /// </summary>
        public static string FULL_AUTOMATIC
        {
            get { return ResourceManager.GetString("FULL_AUTOMATIC", resourceCulture); }
        }

        public static string SEMI_AUTOMATIC
        {
            get { return ResourceManager.GetString("SEMI_AUTOMATIC", resourceCulture); }
        }

        public static string MANUAL
        {
            get { return ResourceManager.GetString("MANUAL", resourceCulture); }
        }

        public static string CENTRAL_ONOFF_CHANNELWISE_DIM_SWITCH
        {
            get { return ResourceManager.GetString("CENTRAL_ONOFF_CHANNELWISE_DIM_SWITCH", resourceCulture); }
        }

        public static string CENTRAL_DIM_SWITCH_CHANNELWISE_DIM_SWITCH_SCENE1
        {
            get { return ResourceManager.GetString("CENTRAL_DIM_SWITCH_CHANNELWISE_DIM_SWITCH_SCENE1", resourceCulture); }
        }

        public static string CENTRAL_ONOFF_SCENE_1_2
        {
            get { return ResourceManager.GetString("CENTRAL_ONOFF_SCENE_1_2", resourceCulture); }
        }

        public static string CENTRAL_ONOFF_CENTRAL_DIM_SWITCH_HOLIDAY
        {
            get { return ResourceManager.GetString("CENTRAL_ONOFF_CENTRAL_DIM_SWITCH_HOLIDAY", resourceCulture); }
        }

        /// <summary>
        /// LAST_STATE to STAND_BY2 are five independent keys read the same way; their order here
        /// has no effect on lookup.
        /// </summary>
        public static string LAST_STATE
        {
            get { return ResourceManager.GetString("LAST_STATE", resourceCulture); }
        }

        public static string OFF_STATE
        {
            get { return ResourceManager.GetString("OFF_STATE", resourceCulture); }
        }

        public static string ON_STATE
        {
            get { return ResourceManager.GetString("ON_STATE", resourceCulture); }
        }

        public static string STAND_BY1
        {
            get { return ResourceManager.GetString("STAND_BY1", resourceCulture); }
        }

        public static string STAND_BY2
        {
            get { return ResourceManager.GetString("STAND_BY2", resourceCulture); }
        }

        /// <summary>
        /// The four DimmingSmoothness texts, None to High, are read one key at a time like the
        /// rest; adding a level needs a new property and a new resx entry.
        /// </summary>
        public static string DimmingSmoothnessNone
        {
            get { return ResourceManager.GetString("DimmingSmoothnessNone", resourceCulture); }
        }

        public static string DimmingSmoothnessLow
        {
            get { return ResourceManager.GetString("DimmingSmoothnessLow", resourceCulture); }
        }

        public static string DimmingSmoothnessMedium
        {
            get { return ResourceManager.GetString("DimmingSmoothnessMedium", resourceCulture); }
        }

        public static string DimmingSmoothnessHigh
        {
            get { return ResourceManager.GetString("DimmingSmoothnessHigh", resourceCulture); }
        }
    }
}
