using System.Windows.Controls;

namespace Syrovio.Tuner4TRONIC.Controls
{
    /// <summary>
    /// Meant to be DataContext of a DialogView
    /// </summary>
    public class DialogViewDialog : VM.DialogViewModel.ModalDialog<DialogView>
    {
    }


}
