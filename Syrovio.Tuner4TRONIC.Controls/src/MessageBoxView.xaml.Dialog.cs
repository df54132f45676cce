namespace Syrovio.Tuner4TRONIC.Controls
{
    /// <summary>
    /// Shows a <see cref="MessageBoxView"/> with the control's DataContext (a MessageBoxVM)
    /// while IsOpen is true.
    /// </summary>
    public class MessageBoxViewDialog : VM.DialogViewModel.ModalDialog<MessageBoxView>
    {
    }
}
