/*
 * Stop callback signature that receives only the ILogServer concerned.
 */
namespace Syrovio.Tools.Logging
{
  public delegate void LogStopType(ILogServer logServer);
}
