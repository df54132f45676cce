using System.Windows;

namespace Syrovio.TUNER4TRONIC.UI
{
    /// <summary>
    /// Interaction logic for ScreenWindow.xaml: a window of its own for a screen of the main menu
    /// (online services, about, log, the report of an upgrade); its DataContext is the screen's
    /// view model.
    /// </summary>
    public partial class ScreenWindow : Window
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ScreenWindow"/> class.
        /// </summary>
        public ScreenWindow()
        {
            this.InitializeComponent();
        }
    }
}
