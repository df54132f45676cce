/*
 * Appends a timestamped line to NFCLog.txt, resolved against the current directory, but only when
 * the executing assembly yields a version and ApplicationHelper.IsBeta() returns true; otherwise
 * the message is dropped. Exceptions raised inside Add are caught and written to LogBook as
 * errors, so failures in the version lookup or the file write reach LogBook instead of the caller.
 */
using System;

namespace Syrovio.Tuner4TRONIC.Communication.Communication.NFC
{
    using System.IO;
    using System.Reflection;
    using Syrovio.Tools.Logging;
    using Syrovio.Tuner4TRONIC.Common;

    public class NFCLog
    {
        public NFCLog()
        {
        }

        public static void Add(string logMessage)
        {
            try
            {
                Assembly assembly = Assembly.GetExecutingAssembly();

                string fileVersion = string.Empty;

                if (assembly != null && assembly.GetName() != null)
                {
                    fileVersion = assembly.GetName().Version.ToString();
                }

                string logFileName = "NFCLog.txt";

                if (!string.IsNullOrWhiteSpace(fileVersion) && ApplicationHelper.IsBeta())
                {
                    // AppendAllText creates the file if it is absent.
                    File.AppendAllText(logFileName, DateTime.Now.ToString(@"MM/dd/yyyy hh:mm:ss.fff tt") + @"  " + logMessage + Environment.NewLine);
                }
            }
            catch (Exception ex)
            {
                LogBook.Add(LogCategory.Others, LogType.Error, ex.Message);
            }
        }
    }
}
