/*
 * A window that hands open and close control to its DataContext, which must be a VM.IDialogView.
 * Once loaded, the window stores itself in DialogWindow. On closing, if CanBeClosed is false, it
 * shows RestrictCloseMessage when that message is non-empty and cancels the close; otherwise it
 * clears DialogWindow.
 */
using System.Windows;
using System.Windows.Controls;

namespace Syrovio.Tuner4TRONIC.Controls
{
    /// <summary>
    /// Interaction logic for DialogView.xaml
    /// </summary>
    public partial class DialogView : Window
    {
        public DialogView()
        {
            InitializeComponent();
            Loaded += WindowLoaded;
            Closing += (o, e) =>
                {
                    if (!((VM.IDialogView)DataContext).CanBeClosed)
                    {
                        var message = ((VM.IDialogView)DataContext).RestrictCloseMessage;
                        if (!string.IsNullOrEmpty(message))
                        {
                            MessageBox.Show(this, message, this.Title, MessageBoxButton.OK, MessageBoxImage.Information);
                        }

                        // Cancelling keeps the window open and leaves DialogWindow set, so the
                        // view model still refers to this window.
                        e.Cancel = true;
                        return;
                    }

                    ((VM.IDialogView)DataContext).DialogWindow = null;
                };

        }

        private void WindowLoaded(object sender, RoutedEventArgs e)
        {
            ((VM.IDialogView)DataContext).DialogWindow = this;
        }

    }


}
