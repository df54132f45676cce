using System.Collections.Generic;
using System.Windows;
using Syrovio.Tools.Logging;
using Syrovio.Tools.Mvvm;
using Syrovio.Tuner4TRONIC.Common;
using Syrovio.Tuner4TRONIC.Controls;
using Syrovio.Tuner4TRONIC.Resources.Properties;
using Syrovio.Tuner4TRONIC.VM;
using Syrovio.Tuner4TRONIC.VM.T4TDevelopment;
using Syrovio.Wpf.Controls.GenericAboutControl;
using Syrovio.Wpf.Controls.GenericAboutControl.View;
using Syrovio.Wpf.Controls.GenericAboutControl.ViewModel;
using Syrovio.Wpf.Controls.LogViewerGui.DataProvider;
using Syrovio.Wpf.Controls.LogViewerGui.ViewModel;

namespace Syrovio.TUNER4TRONIC.UI
{
    /// <summary>
    /// The screens of the main menu beside the mode's page: the import of a device description and
    /// the upgrade of a production file (development mode), the online services, the about control
    /// and the log (both modes).
    /// </summary>
    public partial class MainWindowVM
    {
        private ImportDDVM importDD;
        private LogViewerVM logbookVM;

        /// <summary>
        /// Gets the view model of the device description import; the open file dialog of the
        /// import is bound to its OpenFileVMInstance.
        /// </summary>
        public ImportDDVM ImportDD
        {
            get { return this.importDD ?? (this.importDD = new ImportDDVM()); }
        }

        /// <summary>
        /// Returns the menu entries of the screens for the mode.
        /// </summary>
        /// <returns>the entries</returns>
        private IEnumerable<MenuItemExtended> ScreenEntries()
        {
            if (this.ApplicationMode == ApplicationConstants.AppModes.Development)
            {
                yield return new MenuItemExtended(Resources.IDS_ImportECGDescriptionFile, new RelayCommand(p => this.ImportDeviceDescription()));
                yield return new MenuItemExtended(Resources.IDS_Upgrade, new RelayCommand(p => this.UpgradeProductionFile()));
            }

            yield return new MenuItemExtended(Resources.IDS_UpdateSettingsDialog, new RelayCommand(p => this.ShowScreen(Resources.IDS_UpdateSettingsDialog, new CloudOperationsViewModel(this.ApplicationMode))));
            yield return new MenuItemExtended(Resources.IDS_About, new RelayCommand(p => this.ShowScreen(Resources.IDS_About, this.About())));
            yield return new MenuItemExtended(Resources.IDS_Loggings, new RelayCommand(p => this.ShowScreen(Resources.IDS_Loggings, this.logbookVM ?? (this.logbookVM = new LogViewerVM { DataProvider = new SampleDataProvider { DataAccess = LogBook.LogDataBase } }))));
        }

        /// <summary>
        /// Imports the device description chosen in the import's open file dialog.
        /// </summary>
        private void ImportDeviceDescription()
        {
            string path = ShowOpenFileDialog(this.ImportDD.OpenFileVMInstance);
            if (path != null)
            {
                this.ImportDD.ImportDDFile(path);
                this.MenuItems[0] = NewEntry((LuminaireConfigurationVM)this.ModeVM);
            }
        }

        /// <summary>
        /// Upgrades the production file chosen in the upgrade's open file dialog and shows how many
        /// files were upgraded and how many were upgraded already.
        /// </summary>
        private void UpgradeProductionFile()
        {
            string path = this.ShowOpenFileDialog("Production Files(*.osrtup)|*.osrtup");
            if (path != null)
            {
                using (var upgrade = new ProductionUpgradeVM())
                {
                    ApplicationConstants.ProductionFileUpgradeStatus status = upgrade.OpenProductionFile(path);
                    upgrade.UpgradeSucceededFileCount = status == ApplicationConstants.ProductionFileUpgradeStatus.Success ? 1 : 0;
                    upgrade.AlreadyupgradedFileCount = status == ApplicationConstants.ProductionFileUpgradeStatus.AlreadyUpgraded ? 1 : 0;
                    this.ShowScreen(Resources.IDS_Upgrade, upgrade);
                }
            }
        }

        /// <summary>
        /// Builds the about control: each tab whose view model has something to show, and the
        /// feature licences.
        /// </summary>
        /// <returns>the view model of the about control</returns>
        private GenericTabControlViewModel About()
        {
            var about = new GenericTabControlViewModel();
            about.AddTabItem(Resources.IDS_TabHeaderEula, new Eula(), new EulaViewModel());
            about.AddTabItem(Resources.IDS_TabHeaderReleaseNotes, new ReleaseNotes(), new ReleaseNotesViewModel());
            about.AddTabItem(Resources.IDS_TabHeaderDiagnose, new Diagnose(), new DiagnoseViewModel());
            about.Tabs.Add(new GenericTabItem("Feature License Details", new FeatureLicenseDetailsView(), null));
            return about;
        }

        /// <summary>
        /// Shows a screen in a window of its own over the main window until it is closed.
        /// </summary>
        /// <param name="title">title of the window</param>
        /// <param name="screen">view model of the screen</param>
        private void ShowScreen(string title, object screen)
        {
            new ScreenWindow { Title = title, DataContext = screen, Owner = Application.Current.MainWindow }.ShowDialog();
        }
    }
}
