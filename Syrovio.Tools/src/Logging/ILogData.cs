using System;

namespace Syrovio.Tools.Logging
{
  /// <summary>
  /// One record handed to a log server; the LogAddData handler casts it to its own type.
  /// </summary>
  public interface ILogData
  {
    DateTime Time { get; }
    string Txt { get; }
    int DataLength { get; }
    byte[] Data();
  }
}
