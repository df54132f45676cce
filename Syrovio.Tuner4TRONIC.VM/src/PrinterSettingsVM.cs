using System;
using Syrovio.Tools.Mvvm;
using Syrovio.Tuner4TRONIC.ProductionSettings.Properties;

namespace Syrovio.Tuner4TRONIC.VM
{
    /// <summary>
    /// Edits the report settings of the production application: report title, the folder the
    /// reports are written to and whether reports are printed.
    /// </summary>
    public class PrinterSettingsVM : DialogViewVM
    {
        private readonly DialogWindowPresenterVM dialogPresenterVM;

        /// <summary>
        /// Initializes a new instance of the <see cref="PrinterSettingsVM"/> class.
        /// </summary>
        /// <param name="dialogPresenterVM">the dialog window presenter</param>
        /// <param name="guid">id of the production view</param>
        public PrinterSettingsVM(DialogWindowPresenterVM dialogPresenterVM, Guid guid)
        {
            this.dialogPresenterVM = dialogPresenterVM;
            this.Guid = guid;
            this.Title = Resources.Properties.Resources.IDS_ReportSettings;
            this.CancelClicked += (s, e) => this.dialogPresenterVM.IsOpen = false;
        }

        /// <summary>
        /// Raised when the report settings were changed.
        /// </summary>
        public event EventHandler UpdateReportSettings;

        /// <summary>
        /// Raised when the user asks to save the report now.
        /// </summary>
        public event EventHandler SaveReport;

        /// <summary>Gets the id of the production view.</summary>
        public Guid Guid { get; private set; }

        /// <summary>Gets or sets the report title.</summary>
        public string ReportTitle { get; set; }

        /// <summary>Gets or sets the folder the reports are written to.</summary>
        public string ReportPath { get; set; }

        /// <summary>Gets or sets a value indicating whether reports are printed.</summary>
        public bool PrintStatus { get; set; }

        /// <summary>Gets the command storing the settings.</summary>
        public RelayCommand OkCommand
        {
            get { return new RelayCommand(p => this.Ok()); }
        }

        /// <summary>Gets the command saving the report now.</summary>
        public RelayCommand SaveReportCommand
        {
            get { return new RelayCommand(p => this.SaveReport?.Invoke(this, EventArgs.Empty)); }
        }

        /// <summary>
        /// Reads the stored settings and, if asked, shows the dialog.
        /// </summary>
        /// <param name="show">true to show the dialog</param>
        public void Load(bool show)
        {
            this.ReportTitle = Settings.Default.ReportTitle;
            this.ReportPath = Settings.Default.ReportApplicationPath;
            this.PrintStatus = Settings.Default.PrintStatus;
            this.RaisePropertyChanged(() => this.ReportTitle);
            this.RaisePropertyChanged(() => this.ReportPath);
            this.RaisePropertyChanged(() => this.PrintStatus);
            if (show)
            {
                this.dialogPresenterVM.CurrentDialogView = this;
                this.dialogPresenterVM.IsOpen = true;
                this.dialogPresenterVM.IsOpen = false;
            }
        }

        private void Ok()
        {
            Settings.Default.ReportTitle = this.ReportTitle;
            Settings.Default.ReportApplicationPath = this.ReportPath;
            Settings.Default.PrintStatus = this.PrintStatus;
            Settings.Default.Save();
            this.dialogPresenterVM.IsOpen = false;
            this.UpdateReportSettings?.Invoke(this, EventArgs.Empty);
        }
    }
}
