namespace Syrovio.Tools.Logging
{
  /// <summary>
  /// Values count from 0 in declaration order.
  /// </summary>
  public enum LogCategory
  {
    INFO,
    WARNING,
    ERROR,
    FATAL,
    DEBUG
  }
}
