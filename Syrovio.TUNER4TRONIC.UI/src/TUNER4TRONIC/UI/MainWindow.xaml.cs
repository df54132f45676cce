using System.Windows;

namespace Syrovio.TUNER4TRONIC.UI
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml: the page of the mode and the host of its dialogs.
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MainWindow"/> class.
        /// </summary>
        public MainWindow()
        {
            this.InitializeComponent();
        }
    }
}
