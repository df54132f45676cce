using System;
using Syrovio.Tools.Mvvm;
using Syrovio.Tuner4TRONIC.ProductionSettings.Properties;

namespace Syrovio.Tuner4TRONIC.VM
{
    /// <summary>
    /// Edits the label printing settings of the production application: the spooling folder the
    /// label data is written to and the label definition file.
    /// </summary>
    public class LabelPrintSettingsVM : DialogViewVM
    {
        private readonly DialogWindowPresenterVM dialogPresenterVM;

        /// <summary>
        /// Initializes a new instance of the <see cref="LabelPrintSettingsVM"/> class.
        /// </summary>
        /// <param name="dialogPresenterVM">the dialog window presenter</param>
        /// <param name="guid">id of the production view</param>
        public LabelPrintSettingsVM(DialogWindowPresenterVM dialogPresenterVM, Guid guid)
        {
            this.dialogPresenterVM = dialogPresenterVM;
            this.Guid = guid;
            this.Title = Resources.Properties.Resources.IDS_LabelPrintingSettings;
            this.CancelClicked += (s, e) => this.dialogPresenterVM.IsOpen = false;
        }

        /// <summary>
        /// Raised when the settings were stored, so the label data is written to the new folder.
        /// </summary>
        public event EventHandler UpdateSpoolingFolderPath;

        /// <summary>Gets the id of the production view.</summary>
        public Guid Guid { get; private set; }

        /// <summary>Gets or sets the folder the label data is written to.</summary>
        public string SpoolFolderPath { get; set; }

        /// <summary>Gets or sets the label definition file.</summary>
        public string LabelDefinitionFilePath { get; set; }

        /// <summary>Gets the command storing the settings.</summary>
        public RelayCommand OkCommand
        {
            get { return new RelayCommand(p => this.Ok()); }
        }

        /// <summary>
        /// Reads the stored settings and, if asked, shows the dialog.
        /// </summary>
        /// <param name="show">true to show the dialog</param>
        public void Load(bool show)
        {
            this.SpoolFolderPath = Settings.Default.SpoolFolderPath;
            this.LabelDefinitionFilePath = Settings.Default.LabelDefinitionFilePath;
            this.RaisePropertyChanged(() => this.SpoolFolderPath);
            this.RaisePropertyChanged(() => this.LabelDefinitionFilePath);
            if (show)
            {
                this.dialogPresenterVM.CurrentDialogView = this;
                this.dialogPresenterVM.IsOpen = true;
                this.dialogPresenterVM.IsOpen = false;
            }
        }

        private void Ok()
        {
            Settings.Default.SpoolFolderPath = this.SpoolFolderPath;
            Settings.Default.LabelDefinitionFilePath = this.LabelDefinitionFilePath;
            Settings.Default.Save();
            this.dialogPresenterVM.IsOpen = false;
            this.UpdateSpoolingFolderPath?.Invoke(this, EventArgs.Empty);
        }
    }
}
