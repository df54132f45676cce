/*
 * Appends timestamped lines to a per-user text log and creates the file on first use. If writing
 * fails, the exception is passed to LogBook as a cloud-services error and is not rethrown.
 */
using Syrovio.Tools.Logging;
using Syrovio.Tools.OS;
using System;
using System.IO;

namespace Syrovio.Tuner4TRONIC.T4TCloudServices
{
    public class T4TCloudLog
    {
        public T4TCloudLog()
        {

        }
        public static void Add(String logMessage)
        {
            try
            {
                string logFilePath = System.IO.Path.Combine(Syrovio.Tools.OS.Path.GetFolderApplicationUserData("Tuner4TRONIC", null, true), "T4TCloudServicesLog.txt");
                if (!File.Exists(logFilePath))
                {
                    FileStream fs = File.Create(logFilePath);
                    fs.Close();
                }
                // The timestamp is month/day/year followed by 12-hour time with milliseconds and
                // an AM/PM marker. Two spaces separate it from the message.
                File.AppendAllText(logFilePath, DateTime.Now.ToString("MM/dd/yyyy hh:mm:ss.fff tt") + "  " + logMessage + Environment.NewLine);
            }
            catch (Exception ex)
            {
                LogBook.Add(LogCategory.CloudServices, LogType.Error, ex.Message);
            }
        }
    }
}
