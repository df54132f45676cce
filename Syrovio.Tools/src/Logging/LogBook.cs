/*
 * Writes each log entry to the trace output and, while a LogServerDataBase is running, as a row in
 * a database table. Start builds a new server under the lock and gives it two handlers:
 * StartHandler creates the file and table, and StopHandler disconnects the database. Add writes
 * its row under the same lock. The column names in Add must match the fields StartHandler creates,
 * and errors from starting or writing are only traced.
 */
using System;
using System.Diagnostics;
using Syrovio.Tools.DB;

namespace Syrovio.Tools.Logging
{
  /// <summary>
  /// The program's log book. Each entry goes to the trace output and, once Start has been called,
  /// into the "Logs" table of a database file in the log folder (the table the log viewer reads).
  /// Logging never throws.
  /// </summary>
  public static class LogBook
  {
    #region fields
    private const string TableName = "Logs";
    private static readonly object sync = new object();
    private static LogServerDataBase logServer;
    #endregion

    #region properties
    public static DataBase LogDataBase
    {
      get { return logServer != null ? logServer.LogDataBase : null; }
    }
    public static string LogFileSearchPattern
    {
      get { return logServer != null ? logServer.LogFileSearchPattern : string.Empty; }
    }
    #endregion

    #region methods
    /// <summary>
    /// Starts a new log database in logPath; an older log book is closed first.
    /// </summary>
    public static void Start(string logPath)
    {
      lock (sync)
      {
        try
        {
          if (logServer != null)
          {
            // Dispose stops the old server, which disconnects its database through StopHandler if
            // it was running.
            logServer.Dispose();
          }
          logServer = new LogServerDataBase();
          // Both handlers must be set before Start, which calls LogStart at once; if that throws,
          // the server stays Stopped and Add writes no rows.
          logServer.LogStart = StartHandler;
          logServer.LogStop = StopHandler;
          logServer.Start(logPath);
        }
        catch (Exception ex)
        {
          Trace.WriteLine(ex.ToString());
        }
      }
    }

    public static void Add(LogType type, Exception ex)
    {
      Add(LogCategory.ERROR, type, ex.Message, ex.ToString());
    }

    public static void Add(LogCategory category, LogType type, string message, params object[] parameters)
    {
      // A null params array gives an empty text; for example, the parameters 3 and "x" give "3,
      // x".
      string parameter = parameters != null ? string.Join(", ", parameters) : string.Empty;
      DateTime now = DateTime.Now;
      // The trace line is written outside the lock, so it appears even while no database is
      // running.
      Trace.WriteLine(string.Format("{0:yyyy-MM-dd HH:mm:ss.fff} {1} {2}: {3} {4}", now, category, type, message, parameter));
      lock (sync)
      {
        try
        {
          if (logServer != null && logServer.State == LogServerState.Running && logServer.LogDataBase != null)
          {
            DataBaseTableValue tableValue = new DataBaseTableValue(TableName);
            tableValue.AddValue("LogTime", now);
            tableValue.AddValue("LogCategory", category.ToString());
            tableValue.AddValue("LogModule", type.ToString());
            tableValue.AddValue("LogMessage", message ?? string.Empty);
            tableValue.AddValue("LogParameter", parameter);
            logServer.LogDataBase.Write(tableValue);
          }
        }
        catch (Exception writeEx)
        {
          Trace.WriteLine(writeEx.Message);
        }
      }
    }

    private static void StartHandler(object param, ILogServer server)
    {
      LogServerDataBase dataBaseServer = (LogServerDataBase)server;
      string logPath = param as string;
      // Keeps the 50 newest files in the Old subfolder; each new file is named from "Logbook" and
      // the start time.
      dataBaseServer.MaxLogFiles = 50;
      dataBaseServer.LogFileDirectory = logPath;
      dataBaseServer.OldLogFileSubDirectory = "Old";
      dataBaseServer.LogBaseFileName = "Logbook";

      DataBase dataBase = new MicrosoftAccess();
      dataBase.Connect(logPath, dataBaseServer.CreateLogFileNameWithoutExtension());
      DataBaseTableCreate table = new DataBaseTableCreate(TableName);
      table.AddField("LogTime", DataBase.FieldType.TypeTimeStamp);
      table.AddField("LogCategory", DataBase.FieldType.TypeText);
      table.AddField("LogModule", DataBase.FieldType.TypeText);
      table.AddField("LogMessage", DataBase.FieldType.TypeText);
      table.AddField("LogParameter", DataBase.FieldType.TypeText);
      dataBase.CreateTable(table);
      // Set last, because MoveOldLogFiles runs right after this handler and needs LogDataBase to
      // build its pattern and to spare the new file.
      dataBaseServer.LogDataBase = dataBase;
    }

    private static void StopHandler(ILogServer server)
    {
      if (server.LogDataBase != null)
      {
        server.LogDataBase.Disconnect();
      }
    }
    #endregion
  }
}
