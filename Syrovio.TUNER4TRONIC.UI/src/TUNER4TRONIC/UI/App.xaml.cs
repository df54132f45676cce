using System;
using System.Linq;
using System.Windows;
using Syrovio.Tuner4TRONIC.BL;
using Syrovio.Tuner4TRONIC.Common;

namespace Syrovio.TUNER4TRONIC.UI
{
    /// <summary>
    /// The program: starts in configuration (development) mode, or in production mode when
    /// started with "/production", reads the feature licences and shows the main window of that
    /// mode.
    /// </summary>
    public partial class App : Application
    {
        /// <summary>
        /// Creates the main window with the view models of the chosen mode.
        /// </summary>
        /// <param name="e">the command line</param>
        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);
            ApplicationConstants.AppModes mode = e.Args.Any(x => string.Equals(x, "/production", StringComparison.OrdinalIgnoreCase))
                ? ApplicationConstants.AppModes.Production
                : ApplicationConstants.AppModes.Development;
            LicenseInfoBL.Instance.LoadLicenseDetailsFromLicenseInfoXML();
            LicenseInfoBL.Instance.LoadLicenseKeyDataFromLicenseKeyXML();
            this.MainWindow = new MainWindow { DataContext = new MainWindowVM(mode) };
            this.MainWindow.Show();
        }
    }
}
