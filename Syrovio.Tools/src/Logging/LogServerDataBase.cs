/*
 * Runs one log database through a stopped-to-running cycle whose work is done by handlers the
 * owner sets. Start stops any running log, calls LogStart, archives older log files and only then
 * marks itself Running; Add forwards records only while Running. Archiving relies on LogStart
 * having set LogFileDirectory, LogBaseFileName and LogDataBase, since the pattern and the file to
 * spare come from them.
 */
using System;
using System.IO;
using System.Linq;
using Syrovio.Tools.DB;

namespace Syrovio.Tools.Logging
{
  /// <summary>
  /// Log server whose log goes to a database file. The LogStart handler sets the file settings
  /// and the database; after it the older log files are moved to OldLogFileSubDirectory, where
  /// only the newest MaxLogFiles are kept.
  /// </summary>
  public class LogServerDataBase : ILogServer
  {
    #region fields
    private LogServerState state = LogServerState.Stopped;
    private LogAddDataType logAddData;
    private LogStartType logStart;
    private LogStopType logStop;
    #endregion

    #region properties
    public LogServerState State { get { return this.state; } }
    public DataBase LogDataBase { get; set; }
    public LogAddDataType LogAddData { set { this.logAddData = value; } }
    public LogStartType LogStart { set { this.logStart = value; } }
    public LogStopType LogStop { set { this.logStop = value; } }
    public int MaxLogFiles { get; set; }
    public string LogFileDirectory { get; set; }
    public string OldLogFileSubDirectory { get; set; }
    public string LogBaseFileName { get; set; }
    /// <summary>
    /// Full path pattern of this server's log files, for example "C:\Logs\Logbook*.mdb".
    /// </summary>
    public string LogFileSearchPattern
    {
      get
      {
        if (string.IsNullOrEmpty(this.LogFileDirectory) || this.LogDataBase == null)
        {
          return string.Empty;
        }
        return Path.Combine(this.LogFileDirectory, this.LogBaseFileName + "*." + this.LogDataBase.DataBaseFileExtension);
      }
    }
    #endregion

    #region methods
    public void Start(object param)
    {
      // Stopping first disconnects a database still open from an earlier start.
      Stop();
      if (this.logStart != null)
      {
        this.logStart(param, this);
      }
      MoveOldLogFiles();
      // Set last, so an exception from the handler or from moving files leaves the state Stopped.
      this.state = LogServerState.Running;
    }

    public void Stop()
    {
      // LogStop runs only for a started server, so a second Stop or Dispose does not disconnect
      // again.
      if (this.state != LogServerState.Stopped && this.logStop != null)
      {
        this.logStop(this);
      }
      this.state = LogServerState.Stopped;
    }

    public void Add(ILogData logData)
    {
      if (this.state == LogServerState.Running && this.logAddData != null)
      {
        this.logAddData(logData, this);
      }
    }

    public string CreateLogFileNameWithoutExtension()
    {
      // The time has one-second resolution in a fixed, zero-padded format.
      return string.Format("{0}_{1}", this.LogBaseFileName, DateTime.Now.ToString("yyyy_MM_dd-HH_mm_ss"));
    }

    public void Dispose()
    {
      Stop();
    }

    private void MoveOldLogFiles()
    {
      string pattern = this.LogFileSearchPattern;
      // Nothing is moved unless there is a pattern, a positive limit, a subfolder name and an
      // existing log folder.
      if (pattern.Length == 0 || this.MaxLogFiles <= 0 || string.IsNullOrEmpty(this.OldLogFileSubDirectory) || !Directory.Exists(this.LogFileDirectory))
      {
        return;
      }
      string oldDirectory = Path.Combine(this.LogFileDirectory, this.OldLogFileSubDirectory);
      Directory.CreateDirectory(oldDirectory);
      foreach (string file in Directory.GetFiles(this.LogFileDirectory, Path.GetFileName(pattern)))
      {
        // The current database file is matched by full path, ignoring case, and stays put; every
        // other match is moved, replacing any file of the same name in the subfolder.
        if (!string.Equals(Path.GetFullPath(file), Path.GetFullPath(this.LogDataBase.DataBaseFullName), StringComparison.OrdinalIgnoreCase))
        {
          File.Move(file, Path.Combine(oldDirectory, Path.GetFileName(file)), true);
        }
      }
      // Sorted newest first by last write time, the first MaxLogFiles are kept; with 53 files and
      // a limit of 50, the three oldest are deleted.
      foreach (string file in Directory.GetFiles(oldDirectory, Path.GetFileName(pattern)).OrderByDescending(File.GetLastWriteTimeUtc).Skip(this.MaxLogFiles))
      {
        File.Delete(file);
      }
    }
    #endregion
  }
}
