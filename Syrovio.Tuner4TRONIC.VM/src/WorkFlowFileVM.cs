using System;
using System.Windows;
using Syrovio.Tools.Logging;
using Syrovio.Tools.Mvvm;
using Syrovio.Tuner4TRONIC.BL;
using Syrovio.Tuner4TRONIC.DataModel;

namespace Syrovio.Tuner4TRONIC.VM
{
    /// <summary>
    /// Saves the loaded production file together with its workflow, that is the results of the
    /// ECGs programmed so far.
    /// </summary>
    public class WorkFlowFileVM : DialogViewVM
    {
        private readonly LuminaireDescription luminaireDescription;
        private readonly DialogWindowPresenterVM dialogPresenterVM;
        private string productionFilePath;

        /// <summary>
        /// Initializes a new instance of the <see cref="WorkFlowFileVM"/> class.
        /// </summary>
        /// <param name="owner">the production view model</param>
        /// <param name="luminaireDescription">the production file's luminaire</param>
        /// <param name="programmingVM">the programming of the production view</param>
        /// <param name="dialogPresenterVM">the dialog window presenter</param>
        /// <param name="guid">id of the production view</param>
        public WorkFlowFileVM(LuminaireProductionVM owner, LuminaireDescription luminaireDescription, ProgrammingVM programmingVM, DialogWindowPresenterVM dialogPresenterVM, Guid guid)
        {
            this.Owner = owner;
            this.luminaireDescription = luminaireDescription;
            this.ProgrammingVM = programmingVM;
            this.dialogPresenterVM = dialogPresenterVM;
            this.Guid = guid;
            this.CancelClicked += (s, e) => this.dialogPresenterVM.IsOpen = false;
        }

        /// <summary>Gets the production view model.</summary>
        public LuminaireProductionVM Owner { get; private set; }

        /// <summary>Gets the programming of the production view.</summary>
        public ProgrammingVM ProgrammingVM { get; private set; }

        /// <summary>Gets the id of the production view.</summary>
        public Guid Guid { get; private set; }

        /// <summary>Gets or sets the production file written.</summary>
        public string ProductionFilePath
        {
            get
            {
                return this.productionFilePath;
            }

            set
            {
                this.productionFilePath = value;
                this.RaisePropertyChanged(() => this.ProductionFilePath);
            }
        }

        /// <summary>Gets the command saving the file.</summary>
        public RelayCommand SaveCommand
        {
            get { return new RelayCommand(p => this.Save(), p => !string.IsNullOrWhiteSpace(this.ProductionFilePath)); }
        }

        /// <summary>
        /// Shows the dialog.
        /// </summary>
        public void Show()
        {
            this.dialogPresenterVM.CurrentDialogView = this;
            this.dialogPresenterVM.IsOpen = true;
            this.dialogPresenterVM.IsOpen = false;
        }

        private void Save()
        {
            bool saved;
            using (LuminaireProductionBL luminaireProductionBL = new LuminaireProductionBL())
            {
                saved = luminaireProductionBL.SaveWorkflow(this.luminaireDescription, this.ProductionFilePath, null, ProgrammingEngine.Instance.DevicesProgrammed, true);
            }

            this.dialogPresenterVM.IsOpen = false;
            LogBook.Add(LogCategory.Application, LogType.Info, "Production file with workflow saved: " + this.ProductionFilePath + " " + saved);
            DialogService.Show(saved ? Resources.Properties.Resources.IDS_WorkflowFilefilecreated : Resources.Properties.Resources.IDS_CreateworkFlowFileFailed, this.Title, MessageBoxButton.OK, saved ? MessageBoxImage.Information : MessageBoxImage.Error);
        }
    }
}
