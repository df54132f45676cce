/*
 * Start callback signature taking an untyped parameter and an ILogServer.
 */
namespace Syrovio.Tools.Logging
{
  public delegate void LogStartType(object param, ILogServer logServer);
}
