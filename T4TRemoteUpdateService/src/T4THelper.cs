/*
 * Reads changeset XML files that list, for each application mode, the files changed in a version,
 * and uses them to decide whether an update applies to the editions installed here, which files it
 * touches and how severe it is. The installed edition comes from the presence of two registry
 * keys. The public checks sort the caller's list of changeset file names in place, walk it from
 * the highest name down, skip the file named after the installed version and deserialize each
 * other file. A merged list of update file names can be saved to, and read back from, an XML file
 * in a per-user folder under local application data. The remaining methods build server paths for
 * changeset and offline update files.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

namespace T4TRemoteUpdateService
{
    public static class T4THelper
    {
        /// <summary>
        /// Every read goes through GetRemoteUpdatesTempFolderPath, so merely reading this path
        /// creates the temp folder if it is missing.
        /// </summary>
        public static string ChangeSetFileNamesListFilePath
        {
            get
            {
                return Path.Combine(GetRemoteUpdatesTempFolderPath(), T4THelperConstants.ChangeSetFileNamesListFileName);
            }
        }

        #region Public Methods

        /// <summary>
        ///  To get Remote Update temp folder
        /// </summary>
        public static string GetRemoteUpdatesTempFolderPath()
        {
            // Gives LocalApplicationData\SYROVIO\T4T Development\RemoteUpdates, and the folder is
            // created on first use.
            return GetFolderApplication(System.Environment.SpecialFolder.LocalApplicationData,
                                        T4THelperConstants.CompanyName, Path.Combine(T4THelperConstants.T4TDevelopmentApplicationPath, "RemoteUpdates"),
                                        true);
        }

        /// <summary>
        /// To deserialize valid changeset xml files
        /// </summary>
        public static T4TChangeSet DeserializeChangesetXMLFile(string xmlfilePath)
        {
            // A missing file gives back an empty changeset whose properties are all null, not a
            // null reference.
            T4TChangeSet changeset = new T4TChangeSet();

            if (File.Exists(xmlfilePath))
            {
                // The serializer maps the ChangeSet root, its Version, Severity and
                // SeverityMessage attributes and its AppMode child elements as declared on
                // T4TChangeSet.
                XmlSerializer serializer = new XmlSerializer(typeof(T4TChangeSet));
                // The using block closes the reader even when Deserialize throws, as it does with
                // InvalidOperationException on malformed XML; that exception reaches the caller.
                using (TextReader textReader = new StreamReader(xmlfilePath))
                {
                    changeset = (T4TChangeSet)serializer.Deserialize(textReader);
                }
            }

            return changeset;
        }

        /// <summary>
        /// To deserialize valid offline update changeset xml files
        /// </summary>
        public static T4TOfflineUpdateChangeSet DeserializeOfflineUpdateChangesetXMLFile(string offlineUpdatesxmlfilePath)
        {
            // Same pattern as the changeset reader: a missing file yields an empty object whose
            // update array is null.
            T4TOfflineUpdateChangeSet changeset = new T4TOfflineUpdateChangeSet();

            if (File.Exists(offlineUpdatesxmlfilePath))
            {
                XmlSerializer serializer = new XmlSerializer(typeof(T4TOfflineUpdateChangeSet));
                using (TextReader textReader = new StreamReader(offlineUpdatesxmlfilePath))
                {
                    changeset = (T4TOfflineUpdateChangeSet)serializer.Deserialize(textReader);
                }
            }
            return changeset;
        }


        /// <summary>
        /// checks for a valid update from the Changeset xml path
        /// </summary>
        /// <param name="changesetXmlFolderPath">Changeset xml path from server</param>
        /// <param name="changesetXmlFileNames">Changeset file names xml path from server</param>
        /// <param name="installedVersion">Installed T4T version</param>
        public static bool CheckForValidUpdate(string changesetXmlFolderPath, List<string> changesetXmlFileNames, string installedVersion)
        {
            // Stays false for an empty name list, an empty folder path, or when no changeset names
            // the installed edition or T4T_DP.
            bool isvalidUpdate = false;

            try
            {
                T4TApplication currentInstalledT4TApp = GetInstalledT4TApplicationInfo();
                #region Valid update check using changeset xml

                // With both editions installed, every update is valid and no changeset file is
                // read.
                if (currentInstalledT4TApp == T4TApplication.T4T_DP) 
                {
                    isvalidUpdate = true;
                }
                else if (!string.IsNullOrEmpty(changesetXmlFolderPath) && changesetXmlFileNames.Count > 0)
                {
                    //To get the greater version in the file name list
                    changesetXmlFileNames.Sort();
                    //To pick highest version file name 
                    changesetXmlFileNames.Reverse();
                    // List.Sort compares the names as text, not as version numbers: "1.10.xml",
                    // "1.2.xml" and "1.9.xml" sort in that order, so after Reverse "1.9.xml" is
                    // checked first.
                    foreach (string changesetXmlFileName in changesetXmlFileNames)
                    {
                        // The comparison ignores case, so with installedVersion "2.1" a file named
                        // "2.1.XML" is skipped; older versions are still checked.
                        if (string.Compare(changesetXmlFileName, installedVersion + ".xml", true) != 0)
                        {
                            // Stops at the first changeset with a mode matching the installed
                            // edition or T4T_DP.
                            isvalidUpdate = ValidateUpdate(DeserializeChangesetXMLFile(Path.Combine(changesetXmlFolderPath, changesetXmlFileName)), currentInstalledT4TApp);
                            if (isvalidUpdate)
                                break;
                        }
                    }
                }

                #endregion
            }
            catch (System.Exception)
            {
                // A bare throw rethrows with the original stack trace, so callers see the same
                // exception they would without this catch.
                throw;
            }

            return isvalidUpdate;
        }


        /// <summary>
        /// Overload for a changeset that is already loaded; it keeps the same shortcut for a
        /// machine with both editions.
        /// </summary>
        public static bool CheckForValidUpdate(T4TChangeSet changeset)
        {
            bool isvalidUpdate = false;

            try
            {
                T4TApplication currentInstalledT4TApp = GetInstalledT4TApplicationInfo();
                if (currentInstalledT4TApp == T4TApplication.T4T_DP)
                {
                    isvalidUpdate = true;
                }
                else
                {
                    isvalidUpdate = ValidateUpdate(changeset, currentInstalledT4TApp);
                }
            }
            catch (System.Exception)
            {
                throw;
            }

            return isvalidUpdate;
        }

        /// <summary>
        /// Saves the application file names from patch changeset xml as T4TChangeSetFileNamesRespectiveToInstalledAppMode
        /// </summary>
        /// <param name="applicationFileNames"></param>
        public static void SaveApplicationFileNamesFromPatch(List<string> applicationFileNames)
        {
            try
            {
                // Creates the file only when there are names to save, so no empty file is left
                // behind for the XML serializer to read.
                if (!File.Exists(ChangeSetFileNamesListFilePath) && applicationFileNames != null && applicationFileNames.Count > 0)
                {
                    // File.Create returns an open stream; closing it at once releases the handle
                    // so the StreamWriter below can open the file.
                    File.Create(ChangeSetFileNamesListFilePath).Close();
                }

                // A null or empty list leaves any existing saved file unchanged.
                if (applicationFileNames != null && applicationFileNames.Count > 0)
                {
                    T4TChangeSetFileNamesRespectiveToInstalledAppMode changesetFileNames = new T4TChangeSetFileNamesRespectiveToInstalledAppMode();
                    changesetFileNames.UpdateFileNames = applicationFileNames.ToArray();

                    XmlSerializer serializer = new XmlSerializer(typeof(T4TChangeSetFileNamesRespectiveToInstalledAppMode));
                    // StreamWriter replaces the file's whole content, so each save overwrites the
                    // previous list rather than appending.
                    using (TextWriter textWriter = new StreamWriter(ChangeSetFileNamesListFilePath))
                    {
                        serializer.Serialize(textWriter, changesetFileNames);
                    }
                }

            }
            catch (System.Exception)
            {
                throw;
            }
        }

        public static List<string> GetApplicationFileNamesFromSavedList()
        {
            // Stays empty when no saved file exists.
            List<string> applicationFileNames = new List<string>();
            try
            {
                T4TChangeSetFileNamesRespectiveToInstalledAppMode changesetFileNames = new T4TChangeSetFileNamesRespectiveToInstalledAppMode();
                if (File.Exists(ChangeSetFileNamesListFilePath))
                {
                    XmlSerializer serializer = new XmlSerializer(typeof(T4TChangeSetFileNamesRespectiveToInstalledAppMode));
                    using (TextReader textReader = new StreamReader(ChangeSetFileNamesListFilePath))
                    {
                        changesetFileNames = (T4TChangeSetFileNamesRespectiveToInstalledAppMode)serializer.Deserialize(textReader);
                        // A saved file without UpdateFileName elements leaves UpdateFileNames
                        // null, and the List constructor then throws ArgumentNullException.
                        applicationFileNames = new List<string>(changesetFileNames.UpdateFileNames);
                    }
                }
            }
            catch (System.Exception)
            {
                throw;
            }
            return applicationFileNames;
        }

        /// <summary>
        /// Returns the application file names collected from patch changeset xml 
        /// </summary>
        public static List<string> GetApplicationFilesFromPatch(string changesetXmlFolderPath, List<string> changesetXmlFileNames, string installedVersion)
        {
            // Unlike CheckForValidUpdate, this loop does not stop early: it merges the files of
            // every changeset except the installed version's, in descending name order, keeping
            // each name once in order of first appearance.
            List<string> applicationFileNames = new List<string>();
            try
            {
                T4TApplication currentInstalledT4TApplication = GetInstalledT4TApplicationInfo();
                if (!string.IsNullOrEmpty(changesetXmlFolderPath) && changesetXmlFileNames.Count > 0)
                {
                    //Sort the file-names in descending order
                    changesetXmlFileNames.Sort();

                    //Picks the highest version file name
                    changesetXmlFileNames.Reverse();
                    foreach (string changesetXmlFileName in changesetXmlFileNames)
                    {
                        if (string.Compare(changesetXmlFileName, installedVersion + ".xml", true) != 0)
                        {
                            T4TChangeSet changeset = DeserializeChangesetXMLFile(Path.Combine(changesetXmlFolderPath, changesetXmlFileName));
                            // The list is passed by ref so the helper can replace a null list;
                            // here it is never null.
                            UpdateApplicationFilesFromChangeset(ref applicationFileNames, changeset, currentInstalledT4TApplication);
                        }
                    }
                }
            }
            catch (System.Exception)
            {
                throw;
            }

            return applicationFileNames;
        }

        public static string GetUpdateSeverityFromPatch(string changesetXmlFolderPath, List<string> changesetXmlFileNames, string installedVersion)
        {
            // The result is "Normal" unless some non-installed changeset has Severity exactly
            // "Critical"; the match is case-sensitive, so "critical" does not count.
            string severity = "Normal";
            try
            {
                T4TApplication currentInstalledT4TApplication = GetInstalledT4TApplicationInfo();
                if (!string.IsNullOrEmpty(changesetXmlFolderPath) && changesetXmlFileNames.Count > 0)
                {
                    //Sort the file-names in descending order
                    changesetXmlFileNames.Sort();

                    //Picks the highest version file name
                    changesetXmlFileNames.Reverse();

                    foreach (string changesetXmlFileName in changesetXmlFileNames)
                    {
                        if (string.Compare(changesetXmlFileName, installedVersion + ".xml", true) != 0)
                        {
                            T4TChangeSet changeset = DeserializeChangesetXMLFile(Path.Combine(changesetXmlFolderPath, changesetXmlFileName));
                            if (changeset.Severity != null && changeset.Severity == "Critical")
                            {
                                severity = "Critical";
                                break;
                            }
                        }
                    }
                }
            }
            catch (System.Exception)
            {
                throw;
            }
            return severity;
        }

        public static string GetUpdateSeverityMessageFromPatch(string changesetXmlFolderPath, List<string> changesetXmlFileNames, string installedVersion)
        {
            // Falls back to the normal tooltip text when no changeset supplies a message or is
            // marked critical.
            string messageToDisplay = T4THelperConstants.DefaultNormalUpdateToolTip;
            try
            {
                T4TApplication currentInstalledT4TApplication = GetInstalledT4TApplicationInfo();
                if (!string.IsNullOrEmpty(changesetXmlFolderPath) && changesetXmlFileNames.Count > 0)
                {
                    //Sort the file-names in descending order
                    changesetXmlFileNames.Sort();

                    //Picks the highest version file name
                    changesetXmlFileNames.Reverse();

                    foreach (string changesetXmlFileName in changesetXmlFileNames)
                    {
                        if (string.Compare(changesetXmlFileName, installedVersion + ".xml", true) != 0)
                        {
                            T4TChangeSet changeset = DeserializeChangesetXMLFile(Path.Combine(changesetXmlFolderPath, changesetXmlFileName));
                            // The first changeset visited that has any Severity and a message
                            // wins, even a normal one: if "3.xml" is Normal with a message and
                            // "2.xml" is Critical, the message from "3.xml" is returned.
                            if (changeset.Severity != null && changeset.SeverityMessage != null)
                            {
                                messageToDisplay = changeset.SeverityMessage;
                                break;
                            }
                            else if (changeset.Severity != null && changeset.Severity == "Critical")
                            {
                                // A critical changeset without its own message gets the default
                                // critical text.
                                messageToDisplay = T4THelperConstants.DefaultCriticalUpdateToolTip;
                                break;
                            }
                            
                        }
                    }
                }
            }
            catch (System.Exception)
            {
                throw;
            }
            return messageToDisplay;
        }

        #endregion

        #region private Region

        /// <summary>
        /// updates the applicationfilenames based on 2 conditions:
        /// a. when T4TApp(D/P) is same as the installed version (D/P).
        /// b. OR when T4TApp is DP
        /// </summary>
        /// <param name="applicationFileNames">Refers to the modified application file names</param>
        /// <param name="changeset">the deserialized changeset</param>
        /// <param name="installedT4TApp">Installed T4T Application(D, P or D-P)</param>
        private static void UpdateApplicationFilesFromChangeset(ref List<string> applicationFileNames, T4TChangeSet changeset, T4TApplication installedT4TApp)
        {
            // Guards callers that pass a null list, so the merge always has a list to add to.
            if (applicationFileNames == null)
                applicationFileNames = new List<string>();


            // Fixed to T4T_DP, so a mode named for both editions applies to any installed edition.
            T4TApplication T4TApp = T4TApplication.T4T_DP;
            try
            {
                if (changeset != null && changeset.AppModes != null)
                {
                    foreach (T4TAppMode AppMode in changeset.AppModes)
                    {
                        // Hyphens become underscores so an AppName such as "T4T-D" parses as
                        // T4T_D; Enum.Parse is called with ignoreCase true.
                        string t4tAppName = AppMode.T4TAppName.Replace('-', '_');

                        // With T4T_DP installed the first condition short-circuits, so Enum.Parse
                        // is not run and an unknown mode name does not throw; otherwise an unknown
                        // name raises ArgumentException, which is rethrown.
                        if (installedT4TApp == T4TApplication.T4T_DP ||
                            (T4TApplication)System.Enum.Parse(typeof(T4TApplication), t4tAppName, true) == installedT4TApp ||
                            (T4TApplication)System.Enum.Parse(typeof(T4TApplication), t4tAppName, true) == T4TApp)
                        {
                            if (AppMode.ModifiedFileNames != null && AppMode.ModifiedFileNames.Length > 0)
                            {
                                for (int i = 0; i < AppMode.ModifiedFileNames.Length; i++)
                                {
                                    // List.Contains compares names exactly and case-sensitively,
                                    // so a file listed in several modes or changesets is added
                                    // only once.
                                    if (!applicationFileNames.Contains(AppMode.ModifiedFileNames[i]))
                                        applicationFileNames.Add(AppMode.ModifiedFileNames[i]);
                                }
                            }
                        }
                    }
                }
            }
            catch (System.ArgumentNullException)
            {
                throw;
            }
            catch (System.ArgumentException)
            {
                throw;
            }
        }

        /// <summary>
        /// Returns true at the first mode naming the installed edition or T4T_DP; with no edition
        /// installed (None), only T4T_DP modes match.
        /// </summary>
        private static bool ValidateUpdate(T4TChangeSet changeset, T4TApplication installedT4TApp)
        {
            bool isValid = false;
            // Same fixed T4T_DP value as in UpdateApplicationFilesFromChangeset, so a mode naming
            // both editions always validates.
            T4TApplication T4TApp = T4TApplication.T4T_DP;
            try
            {
                foreach (T4TAppMode AppMode in changeset.AppModes)
                {
                    string t4tAppName = AppMode.T4TAppName.Replace('-', '_');

                    // Any mode name that is not an enum member throws ArgumentException here,
                    // before later modes are checked.
                    if ((T4TApplication)System.Enum.Parse(typeof(T4TApplication), t4tAppName, true) == installedT4TApp ||
                        (T4TApplication)System.Enum.Parse(typeof(T4TApplication), t4tAppName, true) == T4TApp)
                    {
                        isValid = true;
                        break;
                    }

                }
            }
            catch (System.ArgumentNullException)
            {
                throw;
            }
            catch (System.ArgumentException)
            {
                throw;
            }

            return isValid;
        }


        /// <summary>
        /// Joins paths with forward slashes: server path "S" and versions "1.2" and "1.3" give
        /// "S/ChangesetXMLs/1.2.xml" and "S/ChangesetXMLs/1.3.xml".
        /// </summary>
        public static List<string> GetChangesetXMLPath(string serverPath, List<string> updateVersions)
        {
            List<string> changesetFilePaths = new List<string>();
            // An empty server path or an empty version list gives an empty list.
            if (!string.IsNullOrEmpty(serverPath) && updateVersions.Count > 0)
            {
                string changesetXmlFolderPath = serverPath + "/ChangesetXMLs/";

                foreach (string version in updateVersions)
                {
                    changesetFilePaths.Add(changesetXmlFolderPath + version + ".xml");
                }
            }
            return changesetFilePaths;
        }


        /// <summary>
        /// Gets OfflineUpdate path
        /// </summary>
        public static string GetOfflineUpdatePath(string serverPath)
        {
            // Returns an empty string when no server path is given, so callers must check for it
            // before use.
            string offlineUpdatePath = string.Empty;
            if (!string.IsNullOrEmpty(serverPath))
            {
                offlineUpdatePath = serverPath + "/OfflineUpdate/";
            }
            return offlineUpdatePath;
        }

        /// <summary>
        /// Gets the installed Application info from the registry (T4T_D, T4T_P or T4T_DP)
        /// </summary>
        private static T4TApplication GetInstalledT4TApplicationInfo()
        {
            // If neither registry key exists (or there is no registry, off Windows), the result
            // stays None (0). Callers then treat the install as a single-edition install that
            // matches nothing except T4T_DP modes.
            T4TApplication installedT4TApp = new T4TApplication();
            // OpenSubKey returns null for a key that does not exist; both keys are disposed when
            // the block ends.
            using (Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.ClassesRoot?.OpenSubKey(@"T4T Development Configuration\shell\open\command"))
            using (Microsoft.Win32.RegistryKey key2 = Microsoft.Win32.Registry.ClassesRoot?.OpenSubKey(@"T4T Production Configuration\shell\open\command"))
            {
                // Only the presence of each key matters; their values are never read.
                if (key != null && key2 != null)
                    installedT4TApp = T4TApplication.T4T_DP;
                else if (key != null)
                    installedT4TApp = T4TApplication.T4T_D;
                else if (key2 != null)
                    installedT4TApp = T4TApplication.T4T_P;
            }

            return installedT4TApp;
        }


        /// <summary>
        /// Returns the folder of the specified type for the top-levels applications
        /// </summary>
        /// <param name="companyName">The name of the company for the application</param>
        /// <param name="productName">The name of the product used by the application</param>
        /// <param name="folderType">
        ///  Enumerated constant that is used to specify a system directory.
        ///  Please visit http://msdn.microsoft.com/en-us/library/system.environment.specialfolder.aspx for more information.
        /// </param>
        /// <param name="createFolder">Specifies whether to create the folder if it doesn't exist</param>
        private static string GetFolderApplication(Environment.SpecialFolder folderType, string companyName, string productName, bool createFolder)
        {
            // Empty or null company and product names are skipped, so the result can be the
            // special folder itself.
            string folderPath = Environment.GetFolderPath(folderType);

            if (companyName != null && companyName != string.Empty)
                folderPath = Path.Combine(folderPath, companyName);
            if (productName != null && productName != string.Empty)
                folderPath = Path.Combine(folderPath, productName);

            // Directory.CreateDirectory also creates any missing parent folders, so company and
            // product folders appear in one call.
            if (createFolder && (!Directory.Exists(folderPath)))
                Directory.CreateDirectory(folderPath);

            return folderPath;
        }

        #endregion
    }
}
