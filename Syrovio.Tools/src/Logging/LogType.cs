namespace Syrovio.Tools.Logging
{
  public enum LogType
  {
    /// <summary>
    /// ALL is DISPLAY and FILE combined as bits.
    /// </summary>
    DISPLAY = 1,
    FILE = 2,
    ALL = 3,
    /// <summary>
    /// The kinds of entry below are recorded with the entry by LogBook.
    /// </summary>
    Error,
    Warning,
    Info,
    Debug,
    Exception,
    Critical,
    Action,
    Activity,
    Application,
    Class,
    Default,
    Detail,
    Message,
    Start,
    System,
    UI,
    E = Error,
    ERROR = Error,
    ErrorLog = Error,
    EXCEPTION = Exception,
    Warn = Warning,
    Information = Info,
    FileAndConsole = ALL
  }
}
