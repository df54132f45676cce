/*
 * Reports each programming result to the cloud service. Start subscribes to the programming
 * engine's result event, and the handler posts the result parameters as JSON to the prog_result
 * endpoint with the stored API key. The sent fields are logged only on success. Any failure is
 * logged and reported as false instead of thrown.
 */
using Syrovio.Tuner4TRONIC.BL;
using Syrovio.Tuner4TRONIC.Common;
using Syrovio.Tuner4TRONIC.DataModel;
using System;
using System.Net.Http;

namespace Syrovio.Tuner4TRONIC.T4TCloudServices
{
    public static class T4TCloudProgramResultAPIService
    {
        public static void Start()
        {
            // Detaching first keeps a single subscription if Start is called more than once.
            ProgrammingEngine.Instance.SendProgrammingResultsToCloud -= Instance_SendProgrammingResultsToCloud;
            ProgrammingEngine.Instance.SendProgrammingResultsToCloud += Instance_SendProgrammingResultsToCloud;
        }

        private static void Instance_SendProgrammingResultsToCloud(object sender, ProgrammingResultAPIParameters e)
        {
            // The store URL is read at each event, so a changed configuration applies to the next
            // result.
            SendProgramResult(CloudConfigurationBL.Instance.CloudConfigurationData.DDStoreURL, e);
        }

        static bool SendProgramResult(string url, ProgrammingResultAPIParameters programmingResultAPIParameters)
        {
            try
            {
                // A null URL throws here, lands in the catch, and returns false.
                url = url.Trim();
                using (var client = new System.Net.Http.HttpClient())
                {
                    client.BaseAddress = new Uri(url);
                    client.DefaultRequestHeaders.Add("x-api-key", ApplicationVariables.CloudAPISettings.Key);
                    // Blocks on .Result. The leading slash resolves the path from the host root of
                    // the base URL.
                    HttpResponseMessage response = client.PostAsJsonAsync(@"/driverdata/api/v1/prog_result", programmingResultAPIParameters).Result;

                    if (response.IsSuccessStatusCode)
                    {
                        T4TCloudLog.Add(Environment.NewLine);
                        T4TCloudLog.Add("prog_result API");
                        T4TCloudLog.Add("Hostid - " + programmingResultAPIParameters.HostID);
                        T4TCloudLog.Add("CompanyID - " + programmingResultAPIParameters.CompanyID);
                        T4TCloudLog.Add("SessionID - " + programmingResultAPIParameters.SessionID);
                        T4TCloudLog.Add("progdate - " + programmingResultAPIParameters.ProgramDate);
                        T4TCloudLog.Add("gtin - " + programmingResultAPIParameters.GTIN);
                        T4TCloudLog.Add("fw - " + programmingResultAPIParameters.FWVersion);
                        T4TCloudLog.Add("hw -" + programmingResultAPIParameters.HWVersion);
                        T4TCloudLog.Add("modelid - " + programmingResultAPIParameters.ModelID);
                        T4TCloudLog.Add("serial - " + programmingResultAPIParameters.SerialNumber);
                        T4TCloudLog.Add("config - " + programmingResultAPIParameters.Config);
                        T4TCloudLog.Add("counter - " + programmingResultAPIParameters.ProgramCounter);
                        T4TCloudLog.Add("result - " + programmingResultAPIParameters.ProgramResult);

                        T4TCloudLog.Add("prog_result API is success with status code " + response.StatusCode.ToString());
                        // Returns true only on a success status code. Non-success statuses and
                        // exceptions both fall through to false.
                        return true;
                    }

                    else
                    {
                        // The status code is logged, but the response body is not read.
                        T4TCloudLog.Add("prog_result API is failed with status code " + response.StatusCode.ToString());
                    }
                }
            }
            catch (Exception ex)
            {
                T4TCloudLog.Add("prog_result API is failed with error" + ex.Message);
            }

            return false;
        }
    }
}
