/*
 * Holds identifying values of a tag and derives its type flags on each read: the UHF flag from
 * TagType, and the ST25, IFX and IFXClo flags from ICRef alone.
 */
namespace Syrovio.Tuner4TRONIC.DataModel
{
  public class NFCTagInfo
  {
    /// <summary>
    /// The serial number of the tag as string.
    /// </summary>
    public string SerialNumber { get; set; }

    public byte TagType { get; set; }

    public byte ICRef { get; set; }

    public bool IsUHFTransponderType
    {
      get
      {
        // Any TagType from 0x80 to 0xFF counts as UHF, while 0x7F gives false.
        if (this.TagType >= 0x80)
        {
          return true;
        }
        return false;
      }
    }

    public bool IsST25Type
    {
      get
      {
        if (this.ICRef == 0x38)
        {
          return true;
        }
        return false;
      }
    }

    public bool IsIFXType
    {
      get
      {
        switch (this.ICRef)
        {
          case 0xB8:
          case 0xB9:
          case 0xB0:
          case 0xB1:
            return true;
          default:
            return false;
        }
      }
    }

    public bool IsIFXClo
    {
      get
      {
        // Returns true for every ICRef except 0xB0 and 0xB1, including values for which IsIFXType
        // is false.
        switch (this.ICRef)
        {
          case 0xB0:
          case 0xB1:
            return false;
          default:
            return true;
        }
      }
    }
  }
}
