/*
 * Option values, each a separate bit, so several combine by OR.
 */
namespace Syrovio.Tools.XML
{
  public enum XmlMode : int 
  {
    None = 0,
    Crypt = 1,
    Compress = 2,
    DeleteExisting = 4,
    ByteArray = 8,
  }
}
