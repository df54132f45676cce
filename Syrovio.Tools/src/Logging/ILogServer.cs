/*
 * Contract for a disposable log server with a state, a settable database, set-only add, start and
 * stop callbacks, a file search pattern and log file naming.
 */
using System;
using Syrovio.Tools.Definitions;
using Syrovio.Tools.DB;

namespace Syrovio.Tools.Logging
{

  public interface ILogServer : IDisposable
  {

    #region properties
    LogServerState State { get; }
    DataBase LogDataBase { get; set; }
    LogAddDataType LogAddData { set; }
    LogStartType LogStart { set; }
    LogStopType LogStop { set; }
    string LogFileSearchPattern { get; }
    #endregion
    #region methods
    void Start(object param);
    void Stop();
    void Add(ILogData logData);
    string CreateLogFileNameWithoutExtension();
    #endregion

  }
}
