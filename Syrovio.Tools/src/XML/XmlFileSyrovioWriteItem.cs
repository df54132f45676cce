/*
 * Holds one item to be written to an XML file: the data, its type, name and version, and the
 * XmlFileItemWriteDelegate callback that receives the XmlWriter and this item. The properties
 * store values without any checks.
 */
namespace Syrovio.Tools.XML
{
  public class XmlFileSyrovioWriteItem
  {

    //#######################################################
    #region Attribut
    //#######################################################
    private object data;
    /// <summary>
    /// Stays 1 unless the four- or five-argument constructor or the setter changes it.
    /// </summary>
    private int itemVersion = 1;
    /// <summary>
    /// Type and name start empty; only the five-argument constructor or the setters give a name.
    /// </summary>
    private string itemType = string.Empty;
    private string itemName = string.Empty;

    private XmlFileItemWriteDelegate delegateWrite;

    #endregion

    //#######################################################
    #region Constructor
    //#######################################################
    public XmlFileSyrovioWriteItem()
    {
    }
    /// <summary>
    /// Each longer constructor sets the same values as the shorter one plus one more, through the
    /// property setters.
    /// </summary>
    public XmlFileSyrovioWriteItem(XmlFileItemWriteDelegate parDelegate, object parData, string parType)
    {
      DelegateWrite = parDelegate;
      Data = parData;
      ItemType = parType;

    }
    public XmlFileSyrovioWriteItem(XmlFileItemWriteDelegate parDelegate, object parData, string parType, int parVersion)
    {
      DelegateWrite = parDelegate;
      Data = parData;
      ItemType = parType;
      ItemVersion = parVersion;

    }
    public XmlFileSyrovioWriteItem(XmlFileItemWriteDelegate parDelegate, object parData, string parType, int parVersion, string parName)
    {
      DelegateWrite = parDelegate;
      Data = parData;
      ItemType = parType;
      ItemVersion = parVersion;
      ItemName = parName;
    }
    #endregion

    //#######################################################
    #region Properties

    public object Data
    {
      get { return this.data; }
      set { this.data = value; }
    }
    public int ItemVersion
    {
      get { return this.itemVersion; }
      set { this.itemVersion = value; }
    }
    public string ItemType
    {
      get { return this.itemType; }
      set { this.itemType = value; }
    }
    public string ItemName
    {
      get { return this.itemName; }
      set { this.itemName = value; }
    }

    public XmlFileItemWriteDelegate DelegateWrite
    {
      get { return this.delegateWrite; }
      set { this.delegateWrite = value; }
    }
    #endregion
  }
}
