using System.Xml;

namespace Syrovio.Tools.XML
{
  /// <summary>
  /// Delegate definition for a method that implements how an item of a XML file should be written
  /// </summary>
  /// <param name="parWriter">XML writer to save an item in a XML file.</param>
  /// <param name="parInfo">Provide also additional meta data that should be written in the XML file, e.g. version of the item.</param>
  public delegate void XmlFileItemWriteDelegate (XmlWriter parWriter, XmlFileSyrovioWriteItem parInfo);
}
