using System.Windows.Controls;

namespace Syrovio.Tuner4TRONIC.Controls
{
    /// <summary>
    /// Text box of one part of a master or service key; the views check what is typed.
    /// </summary>
    public class PasswordTextBox : TextBox
    {
    }
}
