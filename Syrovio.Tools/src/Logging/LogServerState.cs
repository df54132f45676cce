/*
 * Three states a log server reports: running, paused or stopped.
 */
namespace Syrovio.Tools.Logging
{
  public enum LogServerState
  {
    Running,
    Paused,
    Stopped
  }
}
