namespace Syrovio.Port
{
  using System.Collections.Generic;
  using System.IO.Ports;
  using System.Linq;

  /// <summary>
  /// Lists the ports of this computer.
  /// </summary>
  public static class EnumPorts
  {
    /// <summary>
    /// Gets the port classes available. System.IO.Ports cannot tell USB virtual COM ports from
    /// other serial ports, so all serial ports form one CDC class.
    /// </summary>
    public static List<IPortClass> GetAllPortClasses()
    {
      return new List<IPortClass> { new SerialPortClass(PortTypeEnum.CDC, SerialPort.GetPortNames()) };
    }

    /// <summary>
    /// Gets one (closed) port for each port name of the given classes.
    /// </summary>
    public static List<IPort> GetConnectedPorts(IEnumerable<IPortClass> portClasses)
    {
      return portClasses.OfType<SerialPortClass>()
                        .SelectMany(portClass => portClass.PortNames)
                        .Select(name => (IPort)new Port(name))
                        .ToList();
    }

    private sealed class SerialPortClass : IPortClass
    {
      public SerialPortClass(PortTypeEnum portType, string[] portNames)
      {
        this.PortType = portType;
        this.PortNames = portNames;
      }

      public PortTypeEnum PortType { get; private set; }

      public string[] PortNames { get; private set; }
    }
  }
}
