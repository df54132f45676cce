using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Input;
using Syrovio.Tools.Logging;
using Syrovio.Tools.Mvvm;
using Syrovio.Tuner4TRONIC.BL;
using Syrovio.Tuner4TRONIC.Common;
using Syrovio.Tuner4TRONIC.DataModel;
using Syrovio.Tuner4TRONIC.VM;
using Syrovio.Tuner4TRONIC.VM.DialogViewModel;
using Resources = Syrovio.Tuner4TRONIC.Resources.Properties.Resources;

namespace Syrovio.TUNER4TRONIC.UI
{
    /// <summary>
    /// View model of the main window: the luminaire configuration view model (development mode)
    /// or the luminaire production view model (production mode), the dialog presenter they share,
    /// the menu with the jobs of the mode, the open file dialog of the menu and the page the
    /// navigation asks for.
    /// </summary>
    public partial class MainWindowVM : BaseMainWindowVM
    {
        private object page;

        /// <summary>
        /// Initializes a new instance of the <see cref="MainWindowVM"/> class; the base class
        /// starts the programming interfaces and the logging of the mode.
        /// </summary>
        /// <param name="applicationMode">Development or Production</param>
        public MainWindowVM(ApplicationConstants.AppModes applicationMode)
            : base(applicationMode)
        {
            this.ApplicationMode = applicationMode;
            this.DialogPresenterVM = new DialogWindowPresenterVM(applicationMode);
            this.OpenFileVMInstance = new OpenFileVM();
            this.MenuItems = new ObservableCollection<MenuItemExtended>();
            if (applicationMode == ApplicationConstants.AppModes.Production)
            {
                this.CreateProductionVM();
                this.AddProductionEntries();
            }
            else
            {
                LuminaireConfigurationVM configurationVM = new LuminaireConfigurationVM(this.DialogPresenterVM);

                // A closed configuration leaves no page until the next one is loaded.
                configurationVM.CloseLuminaireProject += (sender, e) => NavigationService.NavigateTo(null);
                this.ModeVM = configurationVM;
                this.AddDevelopmentEntries(configurationVM);
            }

            foreach (MenuItemExtended entry in this.ScreenEntries())
            {
                this.MenuItems.Add(entry);
            }

            NavigationService.Navigated += page => this.Page = page;
            NavigationService.NavigateTo(this.ModeVM);
        }

        /// <summary>
        /// Gets the mode the program runs in.
        /// </summary>
        public ApplicationConstants.AppModes ApplicationMode { get; private set; }

        /// <summary>
        /// Gets the title of the main window.
        /// </summary>
        public string Title
        {
            get { return this.ApplicationMode == ApplicationConstants.AppModes.Production ? "T4T Production" : "T4T Development"; }
        }

        /// <summary>
        /// Gets the presenter of the dialogs of the mode's view model.
        /// </summary>
        public DialogWindowPresenterVM DialogPresenterVM { get; private set; }

        /// <summary>
        /// Gets the view model of the mode: <see cref="LuminaireConfigurationVM"/> or
        /// <see cref="LuminaireProductionVM"/>.
        /// </summary>
        public BaseVM ModeVM { get; private set; }

        /// <summary>
        /// Gets the entries of the menu: one per job of the mode's view model.
        /// </summary>
        public ObservableCollection<MenuItemExtended> MenuItems { get; private set; }

        /// <summary>
        /// Gets the open file dialog that the menu's jobs take their file from.
        /// </summary>
        public OpenFileVM OpenFileVMInstance { get; private set; }

        /// <summary>
        /// Gets the view model of the page shown.
        /// </summary>
        public object Page
        {
            get
            {
                return this.page;
            }

            private set
            {
                this.page = value;
                this.RaisePropertyChanged(() => this.Page);
            }
        }

        /// <summary>
        /// Gets the production view model of the moment; closing its file replaces it.
        /// </summary>
        private LuminaireProductionVM ProductionVM
        {
            get { return (LuminaireProductionVM)this.ModeVM; }
        }

        /// <summary>
        /// Builds a menu entry that runs the job while the condition (if any) holds.
        /// </summary>
        /// <param name="header">text of the entry</param>
        /// <param name="job">the job</param>
        /// <param name="canRun">tells whether the job can run</param>
        /// <returns>the entry</returns>
        private static MenuItemExtended Entry(string header, Action job, Func<bool> canRun = null)
        {
            return new MenuItemExtended(header, new RelayCommand(p => job(), p => canRun == null || canRun()));
        }

        /// <summary>
        /// Builds a menu entry that runs a command of the view model, read at each use.
        /// </summary>
        /// <param name="header">text of the entry</param>
        /// <param name="command">gives the command</param>
        /// <param name="canRun">tells whether the command can run, besides its own rule</param>
        /// <returns>the entry</returns>
        private static MenuItemExtended CommandEntry(string header, Func<ICommand> command, Func<bool> canRun = null)
        {
            return new MenuItemExtended(header, new RelayCommand(p => command().Execute(p), p => (canRun == null || canRun()) && command().CanExecute(p)));
        }

        /// <summary>
        /// Adds the jobs of the luminaire configuration view model; those that work on the
        /// configuration wait for one to be loaded.
        /// </summary>
        /// <param name="configurationVM">the luminaire configuration view model</param>
        private void AddDevelopmentEntries(LuminaireConfigurationVM configurationVM)
        {
            Func<bool> loaded = () => configurationVM.IsLoadedSuccesfully;
            Func<bool> ecgSelected = () => configurationVM.IsLoadedSuccesfully && configurationVM.ECGSelected != null;
            this.MenuItems.Add(NewEntry(configurationVM));
            this.MenuItems.Add(Entry(Resources.IDS_NewFromLuminaire, () => this.OpenDevelopmentFile(configurationVM, "ECG Files(*.osrtue)|*.osrtue", configurationVM.OpenECGConfiguration, Resources.IDS_NewFromECGFileFailed, Resources.IDS_NewFromECGFileFailed)));
            this.MenuItems.Add(Entry(Resources.IDS_NewFromProduction, () => this.OpenDevelopmentFile(configurationVM, "Production Files(*.osrtup)|*.osrtup", path => configurationVM.OpenLuminaireProductionConfiguration(path) != OpenLuminaireConfigurationFileStatus.UnknownVersion, Resources.IDS_OpenProductionUnSupportedFileVersion, Resources.IDS_NewFromProductionFailed)));
            this.MenuItems.Add(Entry(Resources.IDS_Open, () => this.OpenDevelopmentFile(configurationVM, "Luminaire Files(*.osrtul)|*.osrtul", path => configurationVM.OpenLuminaireConfiguration(path) != OpenLuminaireConfigurationFileStatus.UnknownVersion, Resources.IDS_OpenLuminaireUnSupportedFileVersion, Resources.IDS_OpenLuminaireFailed)));
            this.MenuItems.Add(Entry(Resources.IDS_Save, () => configurationVM.SaveLuminaireConfiguration(), loaded));
            this.MenuItems.Add(Entry(Resources.IDS_SaveAs, configurationVM.SaveLuminaireConfigurationAs, loaded));
            this.MenuItems.Add(CommandEntry(Resources.IDS_CloseCurrentProject, () => configurationVM.CloseProjectCommand, loaded));
            this.MenuItems.Add(Entry(Resources.IDS_Exit, () =>
            {
                if (configurationVM.Confirm_Save_PendingChanges())
                {
                    Application.Current.Shutdown();
                }
            }));
            this.MenuItems.Add(CommandEntry(Resources.IDS_LuminaireInfo, () => configurationVM.LuminaireInfo, loaded));
            this.MenuItems.Add(Entry(
                Resources.IDS_CopyFeatures,
                () =>
                {
                    string path = this.ShowOpenFileDialog("Luminaire Files(*.osrtul;*.osrtup)|*.osrtul;*.osrtup");
                    if (path != null)
                    {
                        configurationVM.CopyFeaturesFromFile(path);
                    }
                },
                ecgSelected));
            this.MenuItems.Add(Entry(Resources.IDS_CompareConfigurations, configurationVM.CompareConfiguration, loaded));
            this.MenuItems.Add(Entry(Resources.IDS_GenerateProductionFile, () => configurationVM.GenerateProductionConfiguration(), loaded));
            this.MenuItems.Add(Entry(Resources.IDS_Programing, configurationVM.ProgramConfiguration, ecgSelected));
        }

        /// <summary>
        /// Builds the "New" entry: one entry per device description of the store.
        /// </summary>
        /// <param name="configurationVM">the luminaire configuration view model</param>
        /// <returns>the entry</returns>
        private static MenuItemExtended NewEntry(LuminaireConfigurationVM configurationVM)
        {
            MenuItemExtended newEntry = new MenuItemExtended(Resources.IDS_New, null);
            foreach (ECGDescription ecgDescription in DeviceDescriptionBL.Instance.OpenAll())
            {
                // Each new configuration gets its own copy of the description; loading leaves the
                // wait cursor on.
                newEntry.MenuItemsCollection.Add(Entry(ecgDescription.MetaData.DeviceTypeName, () =>
                {
                    if (configurationVM.Confirm_Save_PendingChanges())
                    {
                        configurationVM.OpenLuminaireConfiguration((ECGDescription)ecgDescription.SerializePlainFile(ecgDescription));
                        Mouse.OverrideCursor = null;
                    }
                }));
            }

            return newEntry;
        }

        /// <summary>
        /// Adds the jobs of the luminaire production view model; those that work on the
        /// production file wait for one to be loaded.
        /// </summary>
        private void AddProductionEntries()
        {
            Func<bool> loaded = () => this.ProductionVM.IsLoadedSuccesfully;
            this.MenuItems.Add(Entry(Resources.IDS_OpenProductionFile, () =>
            {
                string path = this.ShowOpenFileDialog("Production Files(*.osrtup)|*.osrtup");
                if (path != null)
                {
                    this.ProductionVM.OpenProductionFile(path);
                }
            }));
            this.MenuItems.Add(Entry(Resources.IDS_ProductionBarCode, () => this.ProductionVM.ShowBarCodeWindow()));
            this.MenuItems.Add(CommandEntry(Resources.IDS_SaveWorkFlowProductionFile, () => this.ProductionVM.ShowWorkFlowFileInfoCommand));
            this.MenuItems.Add(CommandEntry(Resources.IDS_CloseCurrentProject, () => this.ProductionVM.CloseProjectCommand));
            this.MenuItems.Add(CommandEntry(Resources.IDS_StartProgramming, () => this.ProductionVM.ProgrammingVM.StartCommand));
            this.MenuItems.Add(CommandEntry(Resources.IDS_StopProgramming, () => this.ProductionVM.ProgrammingVM.StopCommand));
            this.MenuItems.Add(Entry(Resources.IDS_ProgrammingSettings, () => this.ProductionVM.ShowProgrammingSettings(), loaded));
            this.MenuItems.Add(Entry(Resources.IDS_ProgrammingInterfaces, () => this.ProductionVM.ShowProgrammingInterfaceWindowForConnection(), loaded));
            this.MenuItems.Add(Entry(Resources.IDS_CompareConfigurations, () => this.ProductionVM.ShowCompareConfigurationWindow(), loaded));
            this.MenuItems.Add(CommandEntry(Resources.IDS_LuminaireInfo, () => this.ProductionVM.LuminaireInfo, loaded));
            this.MenuItems.Add(Entry(Resources.IDS_Summary, () => this.ProductionVM.SelectedItem = "SummaryView", loaded));
            this.MenuItems.Add(Entry(Resources.IDS_Report, () => this.ProductionVM.SelectedItem = "ProductionTabView", loaded));
            this.MenuItems.Add(Entry(Resources.IDS_ReportSettings, () => this.ProductionVM.PrinterSettingsVM.Load(true)));
            this.MenuItems.Add(CommandEntry(Resources.IDS_SaveReportFiles, () => this.ProductionVM.PrinterSettingsVM.SaveReportCommand, loaded));
            this.MenuItems.Add(Entry(Resources.IDS_LabelPrinting, () => this.ProductionVM.SaveLabelPrintingReport(), loaded));
        }

        /// <summary>
        /// Creates the production view model. A closed one has no programming view model left,
        /// so closing its file replaces it with a new one.
        /// </summary>
        private void CreateProductionVM()
        {
            LuminaireProductionVM productionVM = new LuminaireProductionVM(Guid.NewGuid(), this.DialogPresenterVM);
            productionVM.CloseLuminaireProject += (sender, e) =>
            {
                productionVM.Dispose();
                this.CreateProductionVM();
                NavigationService.NavigateTo(this.ModeVM);
            };
            this.ModeVM = productionVM;
        }

        /// <summary>
        /// Asks to save the changes of the loaded configuration, takes a file from the open file
        /// dialog and opens it. The job returns false for a file whose version is not supported
        /// and rethrows what fails; loading leaves the wait cursor on.
        /// </summary>
        /// <param name="configurationVM">the luminaire configuration view model</param>
        /// <param name="filter">file types of the dialog</param>
        /// <param name="job">opens the file</param>
        /// <param name="unsupportedText">message for a file of a version not supported</param>
        /// <param name="failedText">message for a file that could not be opened</param>
        private void OpenDevelopmentFile(LuminaireConfigurationVM configurationVM, string filter, Func<string, bool> job, string unsupportedText, string failedText)
        {
            if (!configurationVM.Confirm_Save_PendingChanges())
            {
                return;
            }

            string path = this.ShowOpenFileDialog(filter);
            if (path == null)
            {
                return;
            }

            try
            {
                if (!job(path))
                {
                    DialogService.Show(unsupportedText, Resources.IDS_T4TDApplicationTitle, MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }
            catch (Exception exception)
            {
                LogBook.Add(LogType.Warning, exception);
                DialogService.Show(failedText, Resources.IDS_T4TDApplicationTitle, MessageBoxButton.OK, MessageBoxImage.Error);
            }

            Mouse.OverrideCursor = null;
        }

        /// <summary>
        /// Shows an open file dialog.
        /// </summary>
        /// <param name="openFile">the view model of the dialog</param>
        /// <returns>the file chosen, or null when the dialog was cancelled</returns>
        private static string ShowOpenFileDialog(OpenFileVM openFile)
        {
            openFile.IsOpen = true;
            openFile.IsOpen = false;
            return openFile.Result == DialogNewVM.DialogResult.OK ? openFile.Data as string : null;
        }

        /// <summary>
        /// Shows the open file dialog of the menu.
        /// </summary>
        /// <param name="filter">file types to choose from</param>
        /// <returns>the file chosen, or null when the dialog was cancelled</returns>
        private string ShowOpenFileDialog(string filter)
        {
            this.OpenFileVMInstance.Filter = filter;
            return ShowOpenFileDialog(this.OpenFileVMInstance);
        }
    }
}
