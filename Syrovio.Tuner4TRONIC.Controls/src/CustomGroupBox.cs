using System.Windows.Controls;

namespace Syrovio.Tuner4TRONIC.Controls
{
    /// <summary>
    /// Group box of a feature's settings.
    /// </summary>
    public class CustomGroupBox : GroupBox
    {
    }
}
