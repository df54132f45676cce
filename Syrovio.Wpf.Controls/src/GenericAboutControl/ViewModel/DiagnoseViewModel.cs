namespace Syrovio.Wpf.Controls.GenericAboutControl.ViewModel
{
    using System;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Windows.Input;
    using Localization;
    using Model;
    using Syrovio.Tools.Logging;
    using Syrovio.Tools.Mvvm;
    using Syrovio.Tools.Zip;
    using Service;

    /// <summary>
    /// The diagnose viewmodel
    /// </summary>
    public class DiagnoseViewModel : BaseViewModel, IViewModelBase
    {
        /// <summary>
        /// The progress minimum
        /// </summary>
        private const int ProgressMin = 0;

        /// <summary>
        /// The progress maximum
        /// </summary>
        private const int ProgressMax = 7;

        /// <summary>
        /// The open diagnose file path command
        /// </summary>
        private RelayCommand openDiagnoseFilePathCommand;

        /// <summary>
        /// The create diagnose file command
        /// </summary>
        private RelayCommand createDiagnoseFileCommand;
        
        /// <summary>
        /// The add current project
        /// </summary>
        private bool addCurrentProject;

        /// <summary>
        /// The zip diagnose model
        /// </summary>
        private ZipFiles zipDiagnoseModel = new ZipFiles();

        /// <summary>
        /// The diagnose file path
        /// </summary>
        private string diagnoseFilePath;

        /// <summary>
        /// The diagnose progress
        /// </summary>
        private int diagnoseProgress;

        /// <summary>
        /// The progress text
        /// </summary>       
        private ObservableCollection<string> progressText = new ObservableCollection<string>();

        /// <summary>
        /// The dialog service
        /// </summary>
        private IDialogService dialogService;

        /// <summary>
        /// The diagnose worker
        /// </summary>
        private BackgroundWorker diagnoseWorker;

        /// <summary>
        /// The diagnose progress maximum
        /// </summary>
        private int diagnoseProgressMaximum;

        /// <summary>
        /// The open diagnose file path enabled
        /// </summary>
        private bool openDiagnoseFilePathEnabled;

        /// <summary>
        /// Initializes a new instance of the <see cref="DiagnoseViewModel"/> class.
        /// </summary>
        public DiagnoseViewModel()
        {
            // Every new instance resets the shared resource culture to en-US, so a culture set
            // earlier through any view model's Culture property is overwritten.
            GenericAboutControl.Properties.Resources.Culture = new System.Globalization.CultureInfo("en-US");
            this.dialogService = new DialogService();
            // The checkbox state starts from whatever project-file flag the zip model already
            // carries, so the setter below begins in step with the model.
            this.AddCurrentProject = this.ZipDiagnoseModel.FileTypesToAddIsSet(ZipFileEntry.EntryType.ProjectFile);
            // The worker is built once and reused; a new run starts only when the previous run
            // has finished.
            this.diagnoseWorker = new BackgroundWorker();
            this.diagnoseWorker.DoWork += this.DoWork;
            this.diagnoseWorker.ProgressChanged += this.ProgressChanged;
            this.diagnoseWorker.RunWorkerCompleted += this.RunDiagnoseWorkerCompleted;
            // Without this flag ReportProgress throws, and WriteZipFileStep relies on it for every
            // step.
            this.diagnoseWorker.WorkerReportsProgress = true;
            this.diagnoseProgress = ProgressMin;
            // The bar starts with 7 steps; once reports arrive, the maximum follows the step count
            // the zip model sends.
            this.diagnoseProgressMaximum = ProgressMax;
        }

        /// <summary>
        /// Gets or sets a value indicating whether [open diagnose file path enabled].
        /// </summary>
        /// <value><c>true</c> if [open diagnose file path enabled]; otherwise, <c>false</c>.</value>
        public bool OpenDiagnoseFilePathEnabled
        {
            get
            {
                return this.openDiagnoseFilePathEnabled;
            }

            // Only the completion handler turns this on, so opening the folder is offered only
            // after a run has finished without an error reaching the worker.
            private set
            {
                if (this.openDiagnoseFilePathEnabled != value) 
                {
                    this.openDiagnoseFilePathEnabled = value;
                    this.RaisePropertyChanged("OpenDiagnoseFilePathEnabled");
                }
            }
        }

        /// <summary>
        /// Gets the diagnose progress maximum.
        /// </summary>
        /// <value>The diagnose progress maximum.</value>
        public int DiagnoseProgressMaximum
        {
            get
            {
                return this.diagnoseProgressMaximum;
            }

            private set
            {
                if (this.diagnoseProgressMaximum != value)
                {
                    this.diagnoseProgressMaximum = value;
                    this.RaisePropertyChanged("DiagnoseProgressMaximum");
                }
            }
        }

        /// <summary>
        /// Gets the diagnose progress.
        /// </summary>
        /// <value>The diagnose progress.</value>
        public int DiagnoseProgress
        {
            get
            {
                return this.diagnoseProgress;
            }

            private set
            {
                // Raised on every assignment, even when the value does not change, so each report
                // refreshes the bar.
                this.diagnoseProgress = value;
                this.RaisePropertyChanged("DiagnoseProgress");
            }
        }

        /// <summary>
        /// Gets the progress text.
        /// </summary>
        /// <value>The progress text.</value>
        public ObservableCollection<string> ProgressText
        {
            get
            {
                return this.progressText;
            }
        }

        /// <summary>
        /// Gets or sets the diagnose file path.
        /// </summary>
        /// <value>The diagnose file path.</value>
        public string DiagnoseFilePath
        {
            get
            {
                return this.diagnoseFilePath;
            }
            set
            {
                this.diagnoseFilePath = value;
                this.RaisePropertyChanged("DiagnoseFilePath");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [add current project].
        /// </summary>
        /// <value><c>true</c> if [add current project]; otherwise, <c>false</c>.</value>
        public bool AddCurrentProject
        {
            get
            {
                return this.addCurrentProject;
            }

            set
            {
                try
                {
                    // The field is set before the flag update, so if the update throws and is
                    // logged, the checkbox and the zip model can disagree.
                    this.addCurrentProject = value;
                    if (this.addCurrentProject)
                    {
                        // Adds or clears only the project-file bit; other file-type flags in the
                        // mask are kept.
                        this.ZipDiagnoseModel.FileTypesToAdd = this.ZipDiagnoseModel.FileTypesToAdd | ZipFileEntry.EntryType.ProjectFile;
                    }
                    else
                    {
                        this.ZipDiagnoseModel.FileTypesToAdd = this.ZipDiagnoseModel.FileTypesToAdd & ~ZipFileEntry.EntryType.ProjectFile;
                    }
                }
                catch (Exception exception)
                {
                    LogBook.Add(LogType.Default, exception);
                }

                this.RaisePropertyChanged("AddCurrentProject");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance can add to tab.
        /// </summary>
        /// <value><c>true</c> if this instance can add to tab; otherwise, <c>false</c>.</value>
        public bool CanAddToTab
        {
            get
            {
                // The tab is shown only when the zip model has something to pack; the empty setter
                // ignores any binding writes.
                return this.zipDiagnoseModel.Anything2Zip();
            }

            set
            {
            }
        }

        /// <summary>
        /// Gets or sets the culture.
        /// </summary>
        /// <value>The culture.</value>
        public System.Globalization.CultureInfo Culture
        {
            get
            {
                return GenericAboutControl.Properties.Resources.Culture;
            }

            set
            {
                // The resource culture is static, so this changes the language for every view
                // model that reads it, not just this one.
                GenericAboutControl.Properties.Resources.Culture = value;
                this.RaisePropertyChanged("Culture");
            }
        }

        /// <summary>
        /// Gets the open diagnose file path command.
        /// </summary>
        /// <value>The open diagnose file path command.</value>
        public ICommand OpenDiagnoseFilePathCommand
        {
            get
            {
                if (this.openDiagnoseFilePathCommand == null)
                {
                    this.openDiagnoseFilePathCommand = new RelayCommand(this.ShowDiagnoseFile);
                }

                return this.openDiagnoseFilePathCommand;
            }
        }

        /// <summary>
        /// Gets the create diagnose file command.
        /// </summary>
        /// <value>
        /// The create diagnose file command.
        /// </value>
        public ICommand CreateDiagnoseFileCommand
        {
            get
            {
                if (this.createDiagnoseFileCommand == null)
                {
                    this.createDiagnoseFileCommand = new RelayCommand(this.CreateDiagnoseFile);
                }

                return this.createDiagnoseFileCommand;
            }
        }

        /// <summary>
        /// Gets the zip diagnose model.
        /// </summary>
        /// <value>
        /// The zip diagnose model.
        /// </value>
        public ZipFiles ZipDiagnoseModel 
        { 
            get
            {
                return this.zipDiagnoseModel;
            }
        }

        /// <summary>
        /// Runs the diagnose worker completed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="RunWorkerCompletedEventArgs"/> instance containing the event data.</param>
        private void RunDiagnoseWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // DoWork logs and rethrows its exceptions, so e.Error is set after a failed write and
            // ZipFullName is published only after a successful run.
            if (e.Error == null)
            {
                this.OpenDiagnoseFilePathEnabled = true;
                this.DiagnoseFilePath = this.ZipDiagnoseModel.ZipFullName;
                // Resets the bar to 0 of 7, ready for the next run.
                this.DiagnoseProgress = ProgressMin;
                this.DiagnoseProgressMaximum = ProgressMax;
            }
        }

        /// <summary>
        /// Shows the diagnose file.
        /// </summary>
        /// <param name="obj">The obj.</param>
        private void ShowDiagnoseFile(object obj)
        {
            this.dialogService.ShowExplorer(this.diagnoseFilePath);
        }

        /// <summary>
        /// Creates the diagnose file.
        /// </summary>
        /// <param name="obj">The obj.</param>
        private void CreateDiagnoseFile(object obj)
        {
            if (this.diagnoseWorker.IsBusy)
            {
                return;
            }

            // Clears the previous run's lines; this runs on the UI thread before the background
            // work starts.
            this.progressText.Clear();
            this.diagnoseWorker.RunWorkerAsync();
        }

        /// <summary>
        /// Progresses the changed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="ProgressChangedEventArgs"/> instance containing the event data.</param>
        private void ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            try
            {
                // ProgressChanged runs on the thread that started the worker, so the bound
                // collection can be changed here.
                ZipProgress progress = e.UserState as ZipProgress;
                // The maximum comes from the step count sent with each report, so the bar scales
                // to the actual number of steps.
                this.DiagnoseProgressMaximum = progress.ProgressNumber;
                this.DiagnoseProgress = progress.ProgressIndex;
                // A report with null text means the current step is still running. For example
                // "Adding files" then two null reports gives "Adding files..".
                if (progress.ProgressText != null)
                {
                    this.progressText.Add(progress.ProgressText);
                }
                else
                {
                    // A null-text report before any line exists makes Count - 1 equal -1; the
                    // exception is caught and logged.
                    this.progressText[this.progressText.Count - 1] += ".";
                }                    
            }
            catch (Exception exception)
            {
                LogBook.Add(LogType.Default, exception);
            }
        }

        /// <summary>
        /// Does the work.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="DoWorkEventArgs"/> instance containing the event data.</param>
        private void DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                // Runs on a pool thread; the callback must go through ReportProgress, never touch
                // bound state directly.
                this.ZipDiagnoseModel.WriteZipFile(this.WriteZipFileStep);
            }
            catch (Exception exception)
            {
                LogBook.Add(LogType.Default, exception);                
                throw;
            }
        }

        /// <summary>
        /// Writes the zip file step.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="index">The index.</param>
        /// <param name="number">The number.</param>
        private void WriteZipFileStep(string name, int index, int number)
        {
            // The percentage argument is unused (0); all progress data travels in the ZipProgress
            // user state.
            this.diagnoseWorker.ReportProgress(0, new ZipProgress(name, index, number));
        }
    }
}
