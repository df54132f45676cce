using System;
using Syrovio.Tools.Mvvm;
using Syrovio.Tuner4TRONIC.DataModel;

namespace Syrovio.Tuner4TRONIC.VM
{
    /// <summary>
    /// Shown when the LED module stored in a file does not match the module of the same ID (or
    /// type) in the LED module library: the user gives the name and ID under which the file's
    /// module is imported.
    /// </summary>
    public class TWLEDModuleConflictVM : DialogViewVM
    {
        private string ledModuleName;
        private int ledModuleID;

        /// <summary>
        /// Initializes a new instance of the <see cref="TWLEDModuleConflictVM"/> class.
        /// </summary>
        public TWLEDModuleConflictVM()
        {
            this.Title = Resources.Properties.Resources.IDS_LEDModuleImport;
        }

        /// <summary>
        /// Raised with the chosen name and ID when the user imports the module.
        /// </summary>
        public event EventHandler<TWSaveAsDialogEventArgs> OKClicked;

        /// <summary>
        /// Gets or sets the name the module is imported under.
        /// </summary>
        public string LEDModuleName
        {
            get
            {
                return this.ledModuleName;
            }

            set
            {
                this.ledModuleName = value;
                this.RaisePropertyChanged(() => this.LEDModuleName);
            }
        }

        /// <summary>
        /// Gets or sets the ID the module is imported under.
        /// </summary>
        public int LEDModuleID
        {
            get
            {
                return this.ledModuleID;
            }

            set
            {
                this.ledModuleID = value;
                this.RaisePropertyChanged(() => this.LEDModuleID);
            }
        }

        /// <summary>
        /// Gets the type of the module.
        /// </summary>
        public TWLEDModuleType LEDModuleType { get; private set; }

        /// <summary>
        /// Gets a value indicating whether the module is a custom module.
        /// </summary>
        public bool IsCustomType { get; private set; }

        /// <summary>
        /// Gets the kind of conflict.
        /// </summary>
        public TWLEDModuleAutoImportStatus ImportStatus { get; private set; }

        /// <summary>
        /// Gets the command importing the module under the chosen name and ID.
        /// </summary>
        public RelayCommand OkCommand
        {
            get { return new RelayCommand(p => this.OKClicked?.Invoke(this, new TWSaveAsDialogEventArgs(this.LEDModuleName, this.LEDModuleID, true)), p => !string.IsNullOrWhiteSpace(this.LEDModuleName)); }
        }

        /// <summary>
        /// Fills the dialog with the module of the file.
        /// </summary>
        /// <param name="ledModuleName">name of the module in the file</param>
        /// <param name="ledModuleID">ID of the module in the file</param>
        /// <param name="ledModuleType">type of the module</param>
        /// <param name="isCustomType">whether the module is a custom module</param>
        /// <param name="importStatus">kind of conflict</param>
        public void LoadTWLEDModuleConflictView(string ledModuleName, int ledModuleID, TWLEDModuleType ledModuleType, bool isCustomType, TWLEDModuleAutoImportStatus importStatus)
        {
            this.LEDModuleName = ledModuleName;
            this.LEDModuleID = ledModuleID;
            this.LEDModuleType = ledModuleType;
            this.IsCustomType = isCustomType;
            this.ImportStatus = importStatus;
            this.RaisePropertyChanged(() => this.ImportStatus);
        }
    }
}
