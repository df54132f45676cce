/*
 * Requests a programming session ID from the cloud service each time the programming engine
 * publishes programming parameters, and stores the result in the shared cloud API settings. Start
 * attaches the handler. The handler posts the parameters as JSON with the API key header, reads
 * the "data" field of the reply as the session ID, and logs every field it sent. Each call blocks
 * until the HTTP reply arrives. Request failures are logged rather than thrown and leave an empty
 * or null session ID.
 */
using Syrovio.Tuner4TRONIC.BL;
using Syrovio.Tuner4TRONIC.Common;
using Syrovio.Tuner4TRONIC.DataModel;
using System;
using System.Collections.Generic;
using System.Net.Http;

namespace Syrovio.Tuner4TRONIC.T4TCloudServices
{
    public static class T4TCloudProgramAPIServices
    {
        public static void Start()
        {
            // Removing the handler before adding it keeps exactly one subscription however often
            // Start runs. Removing a handler that is not attached does nothing.
            ProgrammingEngine.Instance.ProgrammingDataAPIParametersInfo -= ProgrammingDataApiParametersInfo;
            ProgrammingEngine.Instance.ProgrammingDataAPIParametersInfo += ProgrammingDataApiParametersInfo;
        }

        private static void ProgrammingDataApiParametersInfo(ProgrammingDataAPIParameters programmingData)
        {
            // The stored session ID is overwritten on every event. A failed request therefore
            // replaces an earlier good ID with an empty string, or with null when the URL is null
            // and Trim throws.
            ApplicationVariables.CloudAPISettings.SessionID = GetSessionID(CloudConfigurationBL.Instance.CloudConfigurationData.DDStoreURL, programmingData);
        }

        /// <summary>
        /// Trims the URL and delegates the request. It returns null only when trimming throws;
        /// otherwise it returns whatever the inner call produced.
        /// </summary>
        static string GetSessionID(string url, ProgrammingDataAPIParameters programmingData)
        {
            string sessionID = null;

            try
            {
                url = url.Trim();
                sessionID = GetSessionIDDetailsID(url, programmingData);
            }
            catch (Exception ex)
            {
                T4TCloudLog.Add("GetSessionID - " + ex.Message);
            }

            return sessionID;
        }

        static string GetSessionIDDetailsID(string url, ProgrammingDataAPIParameters programmingData)
        {
            // Starts as empty so that every failure path, including a non-success status, returns
            // an empty string rather than null.
            string sessionID = string.Empty;

            try
            {
                using (var client = new System.Net.Http.HttpClient())
                {
                    // The request path begins with a slash, so it resolves from the host root and
                    // any path part of the base URL is dropped.
                    client.BaseAddress = new Uri(url);
                    client.DefaultRequestHeaders.Add("x-api-key", ApplicationVariables.CloudAPISettings.Key);
                    // .Result blocks the calling thread until the POST completes. The body is the
                    // parameters object serialized as JSON.
                    HttpResponseMessage response = client.PostAsJsonAsync("/driverdata/api/v1/prog_data", programmingData).Result;

                    if (response.IsSuccessStatusCode)
                    {
                        string sessionIDContent = response.Content.ReadAsStringAsync().Result;
                        // If the reply has no "data" property, the indexer returns null and
                        // ToString throws. The outer catch then returns the empty session ID.
                        sessionID = Newtonsoft.Json.Linq.JObject.Parse(sessionIDContent)["data"].ToString();

                        // Logging happens only after a successful reply. Each line is a separate
                        // Add call, and each call opens the file again.
                        T4TCloudLog.Add(Environment.NewLine);
                        T4TCloudLog.Add("GetSessionID - " + sessionID);
                        T4TCloudLog.Add("Hostid - " + programmingData.Hostid);
                        T4TCloudLog.Add("CompanyID - " + programmingData.CompanyID);
                        T4TCloudLog.Add("Tool_version - " + programmingData.Tool_version);
                        T4TCloudLog.Add("Tool_name - " + programmingData.Tool_name);
                        T4TCloudLog.Add("Tool_id - " + programmingData.Tool_id);
                        T4TCloudLog.Add("Created - " + programmingData.Created);
                        T4TCloudLog.Add("drvcnt0 -" + programmingData.MultiplicityECG0);
                        T4TCloudLog.Add("drvcnt1 - " + programmingData.MultiplicityECG1);
                        T4TCloudLog.Add("modelid0 - " + programmingData.ModelID);
                        T4TCloudLog.Add("gtin0 - " + programmingData.GTINECG0);
                        T4TCloudLog.Add("gtin1 - " + programmingData.GTINECG1);
                        T4TCloudLog.Add("fw0 - " + programmingData.FirmwareVersionECG0);
                        T4TCloudLog.Add("fw1 - " + programmingData.FirmwareVersionECG1);
                        T4TCloudLog.Add("ProgrammerTool - " + programmingData.ProgrammerTool);
                        T4TCloudLog.Add("ProgrammerVersion - " + programmingData.ProgrammerVersion);

                        if (programmingData.ProgrammedDataECG0 != null)
                        {
                            T4TCloudLog.Add("data0 - ");
                            foreach (KeyValuePair<string, string> keyValuePair in programmingData.ProgrammedDataECG0)
                            {
                                T4TCloudLog.Add(keyValuePair.Key + ":" + keyValuePair.Value);
                            }
                        }
                        else
                        {
                            T4TCloudLog.Add("data0 - null");
                        }

                        if (programmingData.ProgrammedDataECG1 != null)
                        {
                            // The ECG1 entries are written after a header line that itself ends
                            // with a newline.
                            T4TCloudLog.Add("data1 - " + Environment.NewLine);
                            foreach (KeyValuePair<string, string> keyValuePair in programmingData.ProgrammedDataECG1)
                            {
                                T4TCloudLog.Add(keyValuePair.Key + ":" + keyValuePair.Value);
                            }
                        }
                        else
                        {
                            T4TCloudLog.Add("data1 - null");
                        }

                        T4TCloudLog.Add("lum_locked - " + programmingData.IsLuminaireLocked.ToString());
                        T4TCloudLog.Add("lum_single - " + programmingData.IsSingleLuminaire.ToString());
                        T4TCloudLog.Add("disable_fam - " + programmingData.IsDisableFamilyProgramming.ToString());
                        T4TCloudLog.Add("verify - " + programmingData.IsVerifyProgramming.ToString());

                        T4TCloudLog.Add("SessionID " + sessionID);
                        T4TCloudLog.Add("GetSessionID -  Success with status code" + response.StatusCode);
                    }
                    else
                    {
                        T4TCloudLog.Add("GetSessionID - Error");
                    }
                }
            }
            catch (Exception ex)
            {
                T4TCloudLog.Add("GetSessionID - Error" + ex.Message);
            }

            return sessionID;
        }
    }
}
