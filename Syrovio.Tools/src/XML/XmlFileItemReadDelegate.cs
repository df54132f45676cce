using System.Xml;

namespace Syrovio.Tools.XML
{
  /// <summary>
  /// Delegate definition for a method that implements how an item of a XML file should be read
  /// </summary>
  /// <param name="parReader">XML reader that reads the data from XML.</param>
  /// <param name="parInfo">Provide also meta data that is read from the XML file, e.g. the version of the item.</param>
  public delegate void XmlFileItemReadDelegate (XmlReader parReader, XmlFileSyrovioReadItem parInfo);
}
