/*
 * Holds static helpers for the application. It checks the build type from the assembly version,
 * loads a feature list from a text file and looks names up in it without regard to case, and
 * matches programming interface types by compatibility. It also reads the machine UUID through
 * WMI, converts colour temperature and output level strings, empties an image directory, and
 * resolves an installer folder through the Windows shell. Most members are static; the conversions
 * and the directory cleaning are instance methods, reached through the lazily created singleton
 * Instance. LoadApplicationFeatureSettings has to run before any feature lookup, because lookups
 * read the static ApplicationFeatureSettings array it fills. Errors in the WMI query, the
 * directory deletion and the shell call are logged through LogBook and turned into fallback
 * results instead of being rethrown.
 */
using System;
using System.Linq;
using System.Management;
using Syrovio.Tools;
using Syrovio.Tools.Logging;
using System.IO;
using System.Reflection;
using System.Windows;
using System.Security.Cryptography;
using System.Diagnostics.CodeAnalysis;
using static Syrovio.Tuner4TRONIC.Common.ApplicationConstants;
using System.Runtime.InteropServices;

namespace Syrovio.Tuner4TRONIC.Common
{
    /// <summary>
    /// Helper class to read T4T professional specific settings
    /// </summary>
    public class ApplicationHelper
    {
        /// <summary>
        /// Returns an HRESULT, where a negative value means failure; on success ppszPath points to
        /// a Unicode path string allocated by the shell, which GetPath reads with
        /// Marshal.PtrToStringUni.
        /// </summary>
        [DllImport("Shell32.dll", EntryPoint = "SHGetKnownFolderPath")]
        [SuppressMessage("Microsoft.Design", "CA1060:Move P/Invokes to NativeMethods", Justification = "This Dll import is used to get known folder path.")]
        static extern int SHGetKnownFolderPath([MarshalAs(UnmanagedType.LPStruct)] Guid rfid, uint downloadsFlags, IntPtr handleToken, out IntPtr ppszPath);

        #region SINGLETON INSTANCE
        /// <summary>
        /// Created on the first read of Instance and reused from then on.
        /// </summary>
        private static ApplicationHelper instance;

        /// <summary>
        /// Private constructor preventing direct instantiation
        /// </summary>
        private ApplicationHelper()
        {
        }

        /// <summary>
        /// Gets singleton instance
        /// </summary>
        public static ApplicationHelper Instance
        {
            get
            {
                return instance ?? (instance = new ApplicationHelper());
            }
        }
        #endregion SINGLETON INSTANCE

        #region PROPERTIES
        /// <summary>
        /// Typed as nullable, yet the getter always returns the constant 90, so it is never null;
        /// BetaPeriodForT4TS likewise always returns 60.
        /// </summary>
        public static uint? BetaPeriod
        {
            get
            {
                return 90;
            }
        }

        public static uint? BetaPeriodForT4TS
        {
            get
            {
                return 60;
            }
        }
        //For activating Features Tab in settings. Operation Mode -Features in Conig File for activating any options like T4TF features left.
        public static string[] ApplicationFeatureSettings { get; set; }
        #endregion PROPERTIES

        #region TRIAL
        #endregion TRIAL

        #region OPERATIONMODE FEATURES

        /// <summary>
        /// Check the particular operation mode features for hiding     (Inside Settings, MainMenu)
        /// </summary>
        /// <returns></returns>
        public static bool IsBeta()
        {
            Assembly executedAssembly = Assembly.GetExecutingAssembly();
            string lastBuildVersionString = string.Empty;
            lastBuildVersionString = executedAssembly.GetName().Version.ToString().Split('.').Last();
            if (lastBuildVersionString == "0")
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// This function reads feature names from Features.txt in IADDb result folder which contains the feature list
        /// </summary>
        /// 
        public static void LoadApplicationFeatureSettings()
        {
            string featurefilePath = ApplicationConstants.FeaturesTxtPath;
            // If the file is missing, the array keeps its previous value, which is null if nothing
            // was loaded before; otherwise each line of the file becomes one entry, unchanged.
            if (File.Exists(featurefilePath))
            {
                //read all lines from the file and assign them to the static array ApplicationFeatureSettings
                ApplicationFeatureSettings = File.ReadAllLines(featurefilePath);
            }
        }


        /// <summary>
        /// This function compares both source and target Target Interface  lists.
        /// </summary>
        /// <param name="source"></param>
        /// <param name="target"></param>
        /// <returns></returns>
        public static bool CompareInterfaceType(ProgInterfaceType[] source, ProgInterfaceType[] target)
        {
            // Arrays with the same values in the same order match at once, including two empty
            // arrays; a null argument makes SequenceEqual throw ArgumentNullException.
            if (source.SequenceEqual(target))
            {
                return true;
            }
            // Otherwise one compatible value on each side is enough: DALI and DALI2 accept each
            // other, NFC accepts NFC, NFC2 and NFC3, and NFC2 and NFC3 each accept only themselves
            // and NFC. For example, source {NFC2} with target {DALI, NFC} is true, and source
            // {NFC2} with target {NFC3} is false.
            if ((source.Contains(ProgInterfaceType.DALI) && (target.Contains(ProgInterfaceType.DALI) || target.Contains(ProgInterfaceType.DALI2))) ||
               (source.Contains(ProgInterfaceType.DALI2) && (target.Contains(ProgInterfaceType.DALI) || target.Contains(ProgInterfaceType.DALI2))) ||
               (source.Contains(ProgInterfaceType.NFC) && (target.Contains(ProgInterfaceType.NFC) || target.Contains(ProgInterfaceType.NFC2) || target.Contains(ProgInterfaceType.NFC3))) ||
               (source.Contains(ProgInterfaceType.NFC2) && (target.Contains(ProgInterfaceType.NFC2) || target.Contains(ProgInterfaceType.NFC))) ||
               (source.Contains(ProgInterfaceType.NFC3) && (target.Contains(ProgInterfaceType.NFC3) || target.Contains(ProgInterfaceType.NFC))))
            {
                return true;
            }
            return false;

        }

        /// <summary>
        /// The single-value overloads wrap their arguments in one-element arrays and apply the same
        /// rules.
        /// </summary>
        public static bool CompareInterfaceType(ProgInterfaceType source, ProgInterfaceType target)
        {
            return CompareInterfaceType(new ProgInterfaceType[] { source }, new ProgInterfaceType[] { target });
        }
        public static bool CompareInterfaceType(ProgInterfaceType source, ProgInterfaceType[] target)
        {
            return CompareInterfaceType(new ProgInterfaceType[] { source }, target);
        }
        public static bool CompareInterfaceType(ProgInterfaceType[] source, ProgInterfaceType target)
        {
            return CompareInterfaceType(source, new ProgInterfaceType[] { target });
        }
        #endregion OPERATIONMODE FEATURES

        #region CHECK FEATURESUPPORTED

        /// <summary>
        /// This function reads feature names from Features.txt in IADDb result folder which contains the feature list
        /// </summary>
        /// <param name="settingsToBeRead"></param>
        /// <returns></returns>
        private static bool IsFeatureParamsSupported(string settingsToBeRead)
        {
            //if the filename variable size is greater than zero and contains the settingsToBeRead variable then
            if (ApplicationHelper.ApplicationFeatureSettings != null && ApplicationHelper.ApplicationFeatureSettings.Count() > 0 && ApplicationHelper.ApplicationFeatureSettings.Any(x => x.Equals(settingsToBeRead, StringComparison.InvariantCultureIgnoreCase)))
            {
                // Reached only when a loaded line equals settingsToBeRead, ignoring case; lines
                // are not trimmed, so "Feature " does not match "Feature". A null or empty list
                // gives false.
                return true;
            }
            return false;

        }
        #endregion CHECK FEATURESUPPORTED

        #region MONITORING FEATURE

        /// <summary>
        /// Retrieves the physical ID of the local computer
        /// </summary>
        public static string GetMachineId()
        {
            String machineId = string.Empty;
            try
            {
                string hostname = @"localhost";
                // Connects to the WMI root\CIMV2 namespace on the local machine, with null
                // connection options.
                ManagementScope ms = new ManagementScope(string.Format(@"\\{0}\root\CIMV2", hostname), null);
                ms.Connect();
                ObjectQuery query = new ObjectQuery("SELECT UUID FROM Win32_ComputerSystemProduct");
                ManagementObjectSearcher searcher = new ManagementObjectSearcher(ms, query);
                // If several rows come back, the last one with a usable UUID wins; a UUID that is
                // null or equal to Guid.Empty is skipped, which leaves the earlier value or the
                // empty string.
                foreach (ManagementObject obj in searcher.Get())
                {
                    if (obj["UUID"] != null && obj["UUID"].ToString() != System.Guid.Empty.ToString())
                    {
                        machineId = obj["UUID"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                // Any WMI failure is logged, and the method returns string.Empty instead of
                // throwing.
                LogBook.Add(LogType.Error, ex);
            }
            return machineId;
        }
        #endregion MONITORING FEATURE

        #region COLOURTEMPERATURE SETTINGS
        /// <summary>
        /// Convert the Value
        /// Formula:- 1,000,000 / [Colour Temperature Value](Kelvin)
        /// </summary>
        /// <param name="valueToConvert">input string</param>
        /// <returns>converted value</returns>
        public decimal ConvertColourTemperatureValues(string valueToConvert)
        {
            decimal convertedValue = default(decimal);
            // Converts kelvin to its reciprocal scale: "4000" gives 1000000 / 4000 = 250. Parsing
            // uses the current culture. Text that fails to parse returns 0, because TryParse sets
            // the out value to zero, and an input of zero is returned as 0 without dividing.
            if (decimal.TryParse(valueToConvert, out convertedValue) && convertedValue != decimal.Zero)
            {
                convertedValue = 1000000m / convertedValue;
            }
            return convertedValue;
        }
        #endregion COLOURTEMPERATURE SETTINGS

        #region CLEAN LUMINAIRE IMAGE DATA FROM USER DIRECTORY

        /// <summary>
        /// Clean luminaire image data from user directory
        /// </summary>
        /// <param name="luminaireImageDirectoryPath">luminaireImageDirectoryPath</param>
        public void CleanLuminaireImageDirectory(string luminaireImageDirectoryPath)
        {
            try
            {
                DirectoryInfo luminaireImageDirectory = new DirectoryInfo(luminaireImageDirectoryPath);
                // Empties the directory but keeps the directory itself, deleting its files first
                // and then each subdirectory with everything inside it.
                foreach (FileInfo file in luminaireImageDirectory.GetFiles())
                {
                    file.Delete();
                }
                foreach (DirectoryInfo directory in luminaireImageDirectory.GetDirectories())
                {
                    directory.Delete(true);
                }
            }
            catch (Exception ex)
            {
                // An exception stops the deletion where it happened; items already deleted stay
                // deleted, the rest remain, and the error is only logged.
                LogBook.Add(LogType.Error, ex);
            }
        }
        #endregion CLEAN LUMINAIRE IMAGE DATA FROM USER DIRECTORY

        #region TDCFOUTPUTLEVEL
        public double TDCFOutputLevel(string outputlevel)
        {
            double TDCF_OutputLevel;
            // Removes percent signs and surrounding spaces, so "45 %" becomes "45" and the method
            // returns 45.
            string Outputlevel_for_TDCF = outputlevel.Replace("%", string.Empty).Trim();
            // The checks run in this order and Contains is case-sensitive: text containing "OFF"
            // gives 0, and text containing "OO" or "Mem" gives 100.
            if (Outputlevel_for_TDCF.Contains("OFF"))
            {
                TDCF_OutputLevel = 0;
            }
            else if (Outputlevel_for_TDCF.Contains("OO"))
            {
                TDCF_OutputLevel = 100;
            }
            else if (Outputlevel_for_TDCF.Contains("Mem"))
            {
                TDCF_OutputLevel = 100;
            }
            else
            {
                TDCF_OutputLevel = Convert.ToDouble(Outputlevel_for_TDCF);
            }
            return TDCF_OutputLevel;
        }
        #endregion

        #region APPLICATION DATA PATH

        /// <summary>
        /// Indexed by the integer value of the KnownFolder argument passed to GetPath.
        /// </summary>
        private static string[] knownFolderGuids =
        {
            "{374DE290-123F-4565-9164-39C4925E467B}"
        };

        /// <summary>
        /// Get Application installer settings path
        /// </summary>
        /// <param name="knownFolder"></param>
        /// <param name="flags"></param>
        /// <param name="defaultUser"></param>
        /// <returns></returns>
        public static string GetPath(KnownFolder knownFolder, KnownFolderFlags flags = KnownFolderFlags.None, bool defaultUser = false)
        {

            try
            {
                IntPtr outPath;
                // A token of -1 asks the shell for the default user's folder and 0 for the current
                // user's; a non-negative HRESULT means success, and "Tuner4TRONIC installer" is
                // then appended with Path.Combine.
                if (SHGetKnownFolderPath(new Guid(knownFolderGuids[(int)knownFolder]), (uint)flags, new IntPtr(defaultUser ? -1 : 0), out outPath) >= 0)
                {
                    return Path.Combine(Marshal.PtrToStringUni(outPath), "Tuner4TRONIC installer");
                }
            }
            catch (Exception ex)
            {
                LogBook.Add(LogCategory.Configuration, LogType.Error, ex.Message);
            }

            // Reached when the shell call fails or anything throws; here " installer" is appended
            // directly to ApplicationDefaultPath as text, not joined as a path segment.
            return ApplicationConstants.ApplicationDefaultPath + " installer";
        }
        #endregion APPLICATION DATA PATH
    }
}
