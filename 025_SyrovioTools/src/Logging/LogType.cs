namespace Syrovio.Tools.Logging
{
  public enum LogType
  {
    /// <summary>
    /// ALL is DISPLAY and FILE combined as bits.
    /// </summary>
    DISPLAY = 1,
    FILE = 2,
    ALL = 3
  }
}
