/*
 * Callback signature taking an entry to log and an ILogServer.
 */
namespace Syrovio.Tools.Logging
{
  public delegate void LogAddDataType(ILogData data2Log, ILogServer logServer);
}
