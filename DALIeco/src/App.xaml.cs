using System.Windows;
using Syrovio.Dalieco.Backend.ViewModel;

namespace DALIeco
{
    /// <summary>
    /// The sensor configuration program: creates the main view model, whose constructor starts the
    /// logbook, restores the settings and starts the search for the Master Remote Control, and
    /// shows it in the main window.
    /// </summary>
    public partial class App : Application
    {
        /// <summary>
        /// Creates the main window with its view model.
        /// </summary>
        /// <param name="e">the command line</param>
        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);
            this.MainWindow = new MainWindow(new MainWindowVM());
            this.MainWindow.Show();
        }
    }
}
