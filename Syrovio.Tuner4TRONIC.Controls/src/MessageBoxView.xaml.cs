using System.Windows;

namespace Syrovio.Tuner4TRONIC.Controls
{
    /// <summary>
    /// Interaction logic for MessageBoxView.xaml: the custom message box of
    /// <see cref="VM.DialogViewModel.MessageBoxVM"/>, with its text and its OK, Retry and Cancel
    /// buttons.
    /// </summary>
    public partial class MessageBoxView : Window
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MessageBoxView"/> class.
        /// </summary>
        public MessageBoxView()
        {
            this.InitializeComponent();
        }
    }
}
