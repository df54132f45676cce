/*
 * Synchronises the local device description files, device images and family file with a remote
 * store, and fetches a company ID and key for the host. SyncWithDDStore drives the sync. It
 * fetches the store's entry list, compares it with local description files, downloads what is
 * newer or missing, then downloads missing images and the family file and refreshes the
 * compatibility data model. Progress goes out through the SateChanged callback, which the helpers
 * also raise on failure, and a static flag plus a configuration property mark a sync in progress.
 * GetUserData posts host data and hands the returned company ID and key to the companyID callback.
 * Errors in the sync and user-data paths are caught and written to the cloud log only when
 * ApplicationHelper.IsBeta is true.
 */
using Syrovio.Tools.Logging;
using Syrovio.Tuner4TRONIC.BL;
using Syrovio.Tuner4TRONIC.Common;
using Syrovio.Tuner4TRONIC.DAL.XMLDataAccess;
using Syrovio.Tuner4TRONIC.DataModel;
using Syrovio.Tuner4TRONIC.Resources.Properties;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading;

namespace Syrovio.Tuner4TRONIC.T4TCloudServices
{
    public static class T4TDDStoreSync
    {
        /// <summary>
        /// Invoked synchronously on the calling thread at each state change. It is null when nobody
        /// has subscribed, hence the ?. calls. Helpers raise SyncingFailed or Offline before
        /// SyncWithDDStore returns.
        /// </summary>
        public static Action<ApplicationConstants.SyncDDStoreStates> SateChanged;
        /// <summary>
        /// Receives the company ID and key from GetUserData. Both are null when the request fails
        /// before a reply is parsed.
        /// </summary>
        public static Action<string, string> companyID;
        /// <summary>
        /// Guards SyncWithDDStore against re-entry. It is cleared on every exit from the sync,
        /// whether successful or not.
        /// </summary>
        private static bool isSyncInProgress = false;
        /// <summary>
        /// Thread.Sleep(0) only yields the rest of the current time slice, so the pauses between
        /// steps add no real delay.
        /// </summary>
        private const int waitForDuration = 0;

        public static bool SyncInProgress
        {
            get
            {
                return isSyncInProgress;
            }
        }

        /// <summary>
        /// Runs on the caller's thread and blocks on every HTTP call. State changes are reported
        /// through SateChanged as it goes.
        /// </summary>
        public static void SyncWithDDStore(string url)
        {
            try
            {
                // Skips the sync when one is already running or when
                // CloudConfigurationBL.IsOnlineServiceRunningInCounterPart returns true.
                if (!isSyncInProgress && !CloudConfigurationBL.Instance.IsOnlineServiceRunningInCounterPart(ApplicationConstants.CloudConfigurationXMLPath, false))
                {
                    isSyncInProgress = true;
                    // Sets the configuration property alongside the static flag. Both are reset at
                    // the end of the try block and in the catch.
                    CloudConfigurationBL.Instance.SetProperty("IsOnlineServiceInProgress", true);
                    url = url.Trim();

                    SateChanged?.Invoke(ApplicationConstants.SyncDDStoreStates.Connecting);
                    Thread.Sleep(waitForDuration);

                    // A null result means the store could not be reached or parsed, and Offline
                    // has already been raised. An empty list means there is nothing to sync and
                    // ends in SynDone.
                    List<ECGDescriptionMetaData> ddInfoList = GetDDInfos(url);

                    if (ddInfoList != null)
                    {
                        if (ddInfoList.Count > 0)
                        {
                            SateChanged?.Invoke(ApplicationConstants.SyncDDStoreStates.Syncing);
                            Thread.Sleep(waitForDuration);

                            // This list is never null because the helper always returns its list.
                            // An empty list makes the download step succeed trivially and move on
                            // to images.
                            List<string> fileRefsToDownload = GetMismatchingLocalDDFileNames(ddInfoList);
                            if (fileRefsToDownload != null)
                            {
                                Thread.Sleep(waitForDuration);

                                if (DownloadDDFilesFromDDStoreAndSave(url, fileRefsToDownload))
                                {
                                    // When no image is missing, the sync finishes without
                                    // downloading the family file or refreshing the data model.
                                    List<string> picRefsToDownload = GetMissingLocalECGImageNames(ddInfoList);
                                    if (picRefsToDownload != null && picRefsToDownload.Count > 0)
                                    {
                                        Thread.Sleep(waitForDuration);

                                        // Short-circuits: the family file is fetched only after
                                        // every image download succeeded. On failure each helper
                                        // raises SyncingFailed itself, so no SynDone is raised
                                        // here.
                                        if (DownloadECGImageFilesFromDDStoreAndSave(url, picRefsToDownload) &&
                                            DownloadAndSaveFamilyFileFromDDStore(url))
                                        {
                                            // Called only after the description files, images and
                                            // family file have all been written.
                                            ECGCompatibilityBL.Instance.RefreshDataModelWithDeviceXMLData();

                                            CloudConfigurationBL.Instance.SetProperty("IsOnlineServiceInProgress", false);
                                            isSyncInProgress = false;
                                            SateChanged?.Invoke(ApplicationConstants.SyncDDStoreStates.SynDone);
                                        }
                                    }
                                    else
                                    {
                                        CloudConfigurationBL.Instance.SetProperty("IsOnlineServiceInProgress", false);
                                        isSyncInProgress = false;
                                        SateChanged?.Invoke(ApplicationConstants.SyncDDStoreStates.SynDone);
                                    }
                                }
                            }
                        }
                        else
                        {
                            CloudConfigurationBL.Instance.SetProperty("IsOnlineServiceInProgress", false);
                            isSyncInProgress = false;
                            SateChanged?.Invoke(ApplicationConstants.SyncDDStoreStates.SynDone);
                        }
                    }
                }

                // Reached on every path that does not throw, so the flag and property are reset
                // however the steps above ended.
                CloudConfigurationBL.Instance.SetProperty("IsOnlineServiceInProgress", false);
                isSyncInProgress = false;
            }
            catch (Exception ex)
            {
                isSyncInProgress = false;
                CloudConfigurationBL.Instance.SetProperty("IsOnlineServiceInProgress", false);
                // Exceptions that reach here, for example a null URL at Trim, are reported as
                // Offline.
                SateChanged?.Invoke(ApplicationConstants.SyncDDStoreStates.Offline);
                if (ApplicationHelper.IsBeta())
                {
                    T4TCloudLog.Add("Sync with DD store" + ex.Message);
                }
            }
        }

        static bool DownloadAndSaveFamilyFileFromDDStore(string url)
        {
            try
            {
                // The family file is requested by the fixed reference "family" and always saved as
                // devices.xml in the device XML folder, replacing any existing file.
                string webServiceURL = url + @"/ddstore/api/v1/ddfile/" + "family";
                string appFamilyFilesPath = ApplicationConstants.T4TDeviceXMlPath;
                string fileContents = GetWebResponseData(webServiceURL);

                // An empty body is treated as failure. This also covers every request error,
                // because GetWebResponseData returns empty text in that case.
                if (!string.IsNullOrEmpty(fileContents))
                {
                    File.WriteAllText(Path.Combine(appFamilyFilesPath, "devices.xml"), fileContents);
                }
                else
                {
                    SateChanged?.Invoke(ApplicationConstants.SyncDDStoreStates.SyncingFailed);
                    return false;
                }

                return true;
            }
            catch (Exception ex)
            {
                if (ApplicationHelper.IsBeta())
                {
                    T4TCloudLog.Add("Sync with DD store - DownloadAndSaveFamilyFileFromDDStore" + ex.Message);
                }
                SateChanged?.Invoke(ApplicationConstants.SyncDDStoreStates.SyncingFailed);
            }

            return false;
        }

        public static void GetUserData(string url, UserDataAPIParameters hostdata)
        {
            try
            {
                // GetCompanyID catches its own errors, so this catch is reached for example when
                // url is null and Trim throws. The callback then gets a null pair.
                url = url.Trim();
                GetCompanyID(url, hostdata);
            }
            catch (Exception ex)
            {
                RaiseCompanyIDReceived(null, null);
                if (ApplicationHelper.IsBeta())
                {
                    T4TCloudLog.Add("GetUserData - " + ex.Message);
                }
            }
        }

        public static string GetSyncDDStoreStateMessage(ApplicationConstants.SyncDDStoreStates state)
        {
            // A state not listed below returns an empty string.
            string stateMessage = string.Empty;

            switch (state)
            {
                case ApplicationConstants.SyncDDStoreStates.Offline:
                    stateMessage = Resources.Properties.Resources.IDS_Offline;
                    break;

                case ApplicationConstants.SyncDDStoreStates.Connecting:
                    stateMessage = Resources.Properties.Resources.IDS_Connecting;
                    break;

                case ApplicationConstants.SyncDDStoreStates.ConnectingFailed:
                    stateMessage = Resources.Properties.Resources.IDS_OfflineConnectionFailed;
                    break;

                case ApplicationConstants.SyncDDStoreStates.Connected:
                    stateMessage = Resources.Properties.Resources.IDS_Online;
                    break;

                case ApplicationConstants.SyncDDStoreStates.Syncing:
                    stateMessage = Resources.Properties.Resources.IDS_OnlineSyncingWithStore;
                    break;

                case ApplicationConstants.SyncDDStoreStates.SyncingFailed:
                    stateMessage = Resources.Properties.Resources.IDS_OnlineSyncFailed;
                    break;

                case ApplicationConstants.SyncDDStoreStates.SynDone:
                    stateMessage = Resources.Properties.Resources.IDS_OnlineSyncDone;
                    break;
            }

            return stateMessage;
        }

        static List<ECGDescriptionMetaData> GetDDInfos(string url)
        {
            // Returns null on an empty body or an exception, after raising Offline. Otherwise it
            // raises Connected and returns the deserialized list.
            List<ECGDescriptionMetaData> ddInfoList = new List<ECGDescriptionMetaData>();
            try
            {
                string webServiceURL = url + @"/ddstore/api/v1/ddinfos";
                string ddInfoContents = GetWebResponseData(webServiceURL);
                if (!string.IsNullOrEmpty(ddInfoContents))
                {
                    Newtonsoft.Json.JsonSerializerSettings settings = new Newtonsoft.Json.JsonSerializerSettings();
                    // Null values and unknown JSON members are ignored, so extra or absent fields
                    // in store entries do not make deserialization fail.
                    settings.NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore;
                    settings.MissingMemberHandling = Newtonsoft.Json.MissingMemberHandling.Ignore;

                    ddInfoList = Newtonsoft.Json.JsonConvert.DeserializeObject<List<ECGDescriptionMetaData>>(ddInfoContents, settings);
                    SateChanged?.Invoke(ApplicationConstants.SyncDDStoreStates.Connected);
                }
                else
                {
                    SateChanged?.Invoke(ApplicationConstants.SyncDDStoreStates.Offline);
                    ddInfoList = null;
                }
            }
            catch (Exception ex)
            {
                SateChanged?.Invoke(ApplicationConstants.SyncDDStoreStates.Offline);
                ddInfoList = null;
                if (ApplicationHelper.IsBeta())
                {
                    T4TCloudLog.Add("Sync with DD store - GetDDInfos" + ex.Message);
                }
            }

            return ddInfoList;
        }

        static List<string> GetMismatchingLocalDDFileNames(List<ECGDescriptionMetaData> ddInfoList)
        {
            // Starts empty and is never set to null, so callers always get a list. An outer
            // failure returns whatever was collected up to that point.
            List<string> fileRefsToDownload = new List<string>();
            try
            {
                List<ECGDescription> localMetaData = new List<ECGDescription>();
                // .xml is matched ignoring case, while .osrtud is matched case-sensitively by the
                // default culture-sensitive EndsWith.
                List<string> ddFilePaths = Directory.GetFiles(ApplicationConstants.ApplicationDDFilesPath).Where(s => s.EndsWith(".xml", StringComparison.OrdinalIgnoreCase) || s.EndsWith(".osrtud")).ToList();
                string[] errorDetails = null;
                DeviceDescriptionDataAccess dataAccess = new DeviceDescriptionDataAccess();

                foreach (string DDFilePath in ddFilePaths)
                {
                    ECGDescriptions ddFile = null;

                    try
                    {
                        // A file that fails to open, returns null or throws is skipped, and the
                        // scan of the other files continues.
                        ddFile = dataAccess.Open(DDFilePath, false, ref errorDetails);

                        if (ddFile != null)
                        {
                            foreach (ECGDescription ecgDescription in ddFile.ECGDescriptionsCollection)
                            {
                                // Only descriptions of the supported XML version count as local.
                                // Local files of other versions are treated as absent, so a
                                // matching store entry gets queued.
                                if (ecgDescription.Version == ApplicationVariables.ApplicationSupportedT4TDriverDDFileXMLVersion)
                                {
                                    localMetaData.Add(ecgDescription);
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        if (ApplicationHelper.IsBeta())
                        {
                            T4TCloudLog.Add("Sync with DD store - GetMismatchingLocalDDFileNames" + ex.Message);
                        }
                    }
                }

                if (localMetaData != null)
                {
                    if (ddInfoList != null && ddInfoList.Count > 0)
                    {
                        foreach (ECGDescriptionMetaData ddInfo in ddInfoList)
                        {
                            bool isDDExist = false;
                            foreach (ECGDescription localDDData in localMetaData)
                            {
                                // A local description matches a store entry by a nonzero GTIN or a
                                // non-null NAED. It must then have the same FW and HW major
                                // versions and a serial at least as high as the store's. Example:
                                // with equal GTIN and versions, store serial 7 against local
                                // serial 5 is queued, while local serial 7 or 8 is not.
                                if ((ddInfo.GTIN != 0 && ddInfo.GTIN == localDDData.MetaData.GTIN) || (ddInfo.NAED != null && ddInfo.NAED == localDDData.MetaData.NAED))
                                {
                                    if (ddInfo.FW_Major == localDDData.MetaData.FW_Major && ddInfo.HW_Major == localDDData.MetaData.HW_Major && ddInfo.Serial <= localDDData.Serial)
                                    {
                                        isDDExist = true;
                                        break;
                                    }
                                }
                            }
                            if (!isDDExist)
                            {
                                // XMLRef is queued as given. The download step reduces it to the
                                // text after the last backslash.
                                fileRefsToDownload.Add(ddInfo.XMLRef);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                if (ApplicationHelper.IsBeta())
                {
                    T4TCloudLog.Add("Sync with DD store - GetMismatchingLocalDDFileNames" + ex.Message);
                }
            }

            return fileRefsToDownload;
        }

        static List<string> GetMissingLocalECGImageNames(List<ECGDescriptionMetaData> ddInfoList)
        {
            // Never null. On failure it returns the names gathered so far.
            List<string> picRefsToDownload = new List<string>();
            try
            {
                // An entry is queued when its ImageFileName equals none of the listed local files,
                // ignoring case. Entries sharing an image name are each queued. A null name is
                // queued too, but the downloader skips it.
                List<string> imageFilesAtLocal = Directory.GetFiles(ApplicationConstants.ApplicationDeviceImagePath).ToList();
                if (imageFilesAtLocal != null && ddInfoList != null && ddInfoList.Count > 0)
                {
                    foreach (ECGDescriptionMetaData ecgInfo in ddInfoList)
                    {
                        bool isImageExist = false;
                        foreach (string localPicRef in imageFilesAtLocal)
                        {
                            if (string.Compare(localPicRef, ecgInfo.ImageFileName, ignoreCase: true) == 0)
                            {
                                isImageExist = true;
                                break;
                            }
                        }
                        if (!isImageExist)
                        {
                            picRefsToDownload.Add(ecgInfo.ImageFileName);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                if (ApplicationHelper.IsBeta())
                {
                    T4TCloudLog.Add("Sync with DD store - DownloadDDFilesFromDDStoreAndSave" + ex.Message);
                }
            }

            return picRefsToDownload;
        }

        static bool DownloadDDFilesFromDDStoreAndSave(string url, List<string> fileRefsToDownload)
        {
            try
            {
                // The trailing slash lets each file name be appended directly to form its download
                // URL.
                string webServiceURL = url + @"/ddstore/api/v1/ddfile/";
                string appDDFilesPath = ApplicationConstants.ApplicationDDFilesPath;                

                foreach (string ddFileRef in fileRefsToDownload)
                {
                    // Takes the text after the last backslash, so "a\b\x.xml" gives "x.xml". With
                    // no backslash, LastIndexOf returns -1 and the whole string is used. A
                    // trailing backslash gives an empty name, which is skipped.
                    string fileName = ddFileRef.Substring(ddFileRef.LastIndexOf('\\') + 1);
                    if (!string.IsNullOrEmpty(fileName))
                    {
                        string ddFilePath = Path.Combine(appDDFilesPath, fileName);
                        // Names that resolve outside the target folder, such as ones containing
                        // "..", are skipped without failing the sync.
                        if (!IsPathInsideFolder(appDDFilesPath, ddFilePath))
                        {
                            continue;
                        }

                        string fileContents = GetWebResponseData(webServiceURL + fileName);
                        if (!string.IsNullOrEmpty(fileContents))
                        {
                            File.WriteAllText(ddFilePath, fileContents);
                        }
                        else
                        {
                            // One empty download aborts the rest and returns false. Files already
                            // written stay in place.
                            SateChanged?.Invoke(ApplicationConstants.SyncDDStoreStates.SyncingFailed);
                            return false;
                        }
                    }
                }

                // Also returns true for an empty list or when every name was skipped.
                return true;
            }
            catch (Exception ex)
            {
                if (ApplicationHelper.IsBeta())
                {
                    T4TCloudLog.Add("Sync with DD store - DownloadDDFilesFromDDStoreAndSave" + ex.Message);
                }
                SateChanged?.Invoke(ApplicationConstants.SyncDDStoreStates.SyncingFailed);
            }

            return false;
        }

        static bool DownloadECGImageFilesFromDDStoreAndSave(string url, List<string> picRefsToDownload)
        {
            try
            {
                string webServiceURL = url + @"/ddstore/api/v1/pictures/";
                string appImagePath = ApplicationConstants.ApplicationDeviceImagePath;                
                foreach (string picRef in picRefsToDownload)
                {
                    if (!string.IsNullOrEmpty(picRef))
                    {
                        // Path.Combine returns picRef unchanged when it is rooted, so the
                        // containment check below also filters absolute names.
                        string path = Path.Combine(appImagePath, picRef);
                        if (!IsPathInsideFolder(appImagePath, path))
                        {
                            continue;
                        }

                        string webRef = webServiceURL + picRef;
                        using (WebClient client = new WebClient())
                        {
                            // A response that Bitmap cannot decode throws. That aborts all
                            // remaining images and returns false with SyncingFailed.
                            Stream stream = client.OpenRead(webRef);
                            Bitmap bitmap = new Bitmap(stream);
                            if (bitmap != null)
                            {
                                bitmap.Save(path);
                            }
                            stream.Flush();
                            stream.Close();
                            client.Dispose();
                        }
                    }
                }
                // Also returns true when every name was empty or skipped.
                return true;
            }
            catch (Exception ex)
            {
                if (ApplicationHelper.IsBeta())
                {
                    T4TCloudLog.Add("Sync with DD store - DownloadECGImageFilesFromDDStoreAndSave" + ex.Message);
                }
                SateChanged?.Invoke(ApplicationConstants.SyncDDStoreStates.SyncingFailed);
            }

            return false;
        }

        static string GetWebResponseData(string url)
        {
            // Returns empty text on any failure, including non-success status codes. GetResponse
            // throws WebException for those, and the catch swallows it; callers treat empty text
            // as failure.
            string webResponseData = string.Empty;
            try
            {
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
                request.Method = "GET";
                // Gzip and deflate replies are decompressed before reading.
                request.AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate;

                using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                using (Stream stream = response.GetResponseStream())
                using (StreamReader reader = new StreamReader(stream))
                {
                    webResponseData = reader.ReadToEnd();
                }
            }
            catch (Exception ex)
            {
                if (ApplicationHelper.IsBeta())
                {
                    T4TCloudLog.Add("Sync with DD store - GetWebResponseData" + ex.Message);
                }
            }

            return webResponseData;
        }

        static void GetCompanyID(string url, UserDataAPIParameters hostdata)
        {
            string companyIDReceived = null;
            string keyReceived = null;


            try
            {
                using (var client = new System.Net.Http.HttpClient())
                {
                    // Sets the process-wide protocol list, which affects every later connection in
                    // the process and not just this client.
                    System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls | System.Net.SecurityProtocolType.Tls11 | System.Net.SecurityProtocolType.Tls12;

                    client.BaseAddress = new Uri(url);
                    // Unlike the other requests, this one sends the machine ID as the API key.
                    client.DefaultRequestHeaders.Add("x-api-key", ApplicationHelper.GetMachineId());
                    HttpResponseMessage response = client.PostAsJsonAsync(@"/driverdata/api/v1/user_data", hostdata).Result;

                    if (response.IsSuccessStatusCode)
                    {
                        string companyIDAndKeyContent = response.Content.ReadAsStringAsync().Result;
                        // Both "data" and "key" must be present. A missing "key" makes ToString
                        // throw after the company ID is set, so the catch raises the callback with
                        // the ID and a null key.
                        companyIDReceived = Newtonsoft.Json.Linq.JObject.Parse(companyIDAndKeyContent)["data"].ToString();
                        keyReceived = Newtonsoft.Json.Linq.JObject.Parse(companyIDAndKeyContent)["key"].ToString();

                        if (ApplicationHelper.IsBeta())
                        {
                            T4TCloudLog.Add(Environment.NewLine);
                            T4TCloudLog.Add("GetCompanyID ");
                            T4TCloudLog.Add("Tool_version - " + hostdata.Tool_version);
                            T4TCloudLog.Add("Tool_name - " + hostdata.Tool_name);
                            T4TCloudLog.Add("Hostid - " + hostdata.Hostid);
                            T4TCloudLog.Add("Mode - " + hostdata.Mode);
                            T4TCloudLog.Add("CompanyID " + companyIDReceived);
                            T4TCloudLog.Add("Key " + (string.IsNullOrEmpty(keyReceived) ? "not received" : "received"));
                            T4TCloudLog.Add("GetCompanyID - " + "Success with status code" + response.StatusCode);
                        }
                    }
                    else
                    {
                        if (ApplicationHelper.IsBeta())
                        {
                            T4TCloudLog.Add("GetCompanyID - " + "Error with status code" + response.StatusCode);
                        }
                    }

                    // Also raised on a non-success status, with both values null.
                    RaiseCompanyIDReceived(companyIDReceived, keyReceived);
                }
            }
            catch (Exception ex)
            {
                RaiseCompanyIDReceived(companyIDReceived, keyReceived);
                if (ApplicationHelper.IsBeta())
                {
                    T4TCloudLog.Add(ex.Message);
                }
            }
        }

        static void RaiseCompanyIDReceived(string companyIDReceived, string keyReceived)
        {
            companyID?.Invoke(companyIDReceived, keyReceived);
        }

        private static bool IsPathInsideFolder(string folder, string path)
        {
            // Normalizes the folder, using the current directory when it is empty, and appends a
            // separator so that prefixes match whole folder names. With base C:\DD, C:\DD\x.xml
            // passes. C:\DDX\x.xml fails, and so does C:\DD\..\x.xml, which resolves to C:\x.xml.
            string baseFolder = Path.GetFullPath(string.IsNullOrEmpty(folder) ? Directory.GetCurrentDirectory() : folder);
            if (!baseFolder.EndsWith(Path.DirectorySeparatorChar.ToString()))
            {
                baseFolder += Path.DirectorySeparatorChar;
            }
            return Path.GetFullPath(path).StartsWith(baseFolder, StringComparison.OrdinalIgnoreCase);
        }
    }
}
