using System.ComponentModel;
using System.Windows;
using Syrovio.Dalieco.Backend.ViewModel;

namespace DALIeco
{
    /// <summary>
    /// Interaction logic for DialogWindow.xaml: shows one dialog view model (its content) with the
    /// data template of its type; the window's data context is the main view model, whose commands
    /// the buttons start.
    /// </summary>
    public partial class DialogWindow : Window
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DialogWindow"/> class.
        /// </summary>
        public DialogWindow()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Gives the dialog the result that the button's tag names, which closes it.
        /// </summary>
        private void OnResult(object sender, RoutedEventArgs e)
        {
            ((DialogVM)this.Content).Result = (DialogVM.DialogResult)((FrameworkElement)sender).Tag;
        }

        /// <summary>
        /// The dialog is closed by a result only; the window's own close is refused while it is open.
        /// </summary>
        private void OnClosing(object sender, CancelEventArgs e)
        {
            e.Cancel = ((DialogVM)this.Content).IsOpen;
        }
    }
}
