using System;
using Syrovio.Tools.Mvvm;
using Syrovio.Tuner4TRONIC.BL;
using Syrovio.Tuner4TRONIC.Common;
using Syrovio.Tuner4TRONIC.DataModel;

namespace Syrovio.Tuner4TRONIC.VM
{
    /// <summary>
    /// Programs the ECGs of a luminaire through the programming engine with the current
    /// programming settings and shows the state and the results.
    /// </summary>
    public class ProgrammingVM : DialogViewVM
    {
        private ILuminaire luminaire;
        private bool isProgramming;

        /// <summary>
        /// Initializes a new instance of the <see cref="ProgrammingVM"/> class.
        /// </summary>
        /// <param name="applicationMode">mode of the application</param>
        public ProgrammingVM(ApplicationConstants.AppModes applicationMode)
        {
            this.ApplicationMode = applicationMode;
            this.Title = Resources.Properties.Resources.IDS_Programing;
            ProgrammingEngine.Instance.ProgrammingStatusChanged += this.ProgrammingEngine_ProgrammingStatusChanged;
            ProgrammingEngine.Instance.ProgrammingCompleted += this.ProgrammingEngine_ProgrammingCompleted;
        }

        /// <summary>
        /// Raised when the state of the programming changed.
        /// </summary>
        public event Action ProgrammingStatusChanged;

        /// <summary>
        /// Raised when a programming finished.
        /// </summary>
        public event EventHandler ProgrammingCompleted;

        /// <summary>
        /// Raised when the user clears the results.
        /// </summary>
        public event EventHandler ClearResultsInitiated;

        /// <summary>
        /// Raised after a programming, so the results are stored in the production file.
        /// </summary>
        public event EventHandler UpdateandSaveWorkFlowFile;

        /// <summary>Gets the mode of the application.</summary>
        public ApplicationConstants.AppModes ApplicationMode { get; private set; }

        /// <summary>Gets the file of the luminaire.</summary>
        public string LuminaireFileName { get; private set; }

        /// <summary>Gets the image of the luminaire.</summary>
        public string LuminaireImage { get; private set; }

        /// <summary>Gets or sets a value indicating whether no sound is played at the end.</summary>
        public bool DontPlayMusic { get; set; }

        /// <summary>Gets a value indicating whether a programming runs.</summary>
        public bool IsProgramming
        {
            get { return this.isProgramming; }
        }

        /// <summary>Gets the state of the programming.</summary>
        public ProgrammingStates State
        {
            get { return ProgrammingEngine.Instance.State; }
        }

        /// <summary>Gets the message telling the state of the programming.</summary>
        public string StatusMessage
        {
            get { return CommonMessageService.GetCommonProgrammingStatusMessage(this.State); }
        }

        /// <summary>Gets the number of luminaires programmed without error.</summary>
        public int LuminairePassedCount
        {
            get { return ProgrammingEngine.Instance.LuminairePassedCount; }
        }

        /// <summary>Gets the number of luminaires that failed.</summary>
        public int LuminaireFailedCount
        {
            get { return ProgrammingEngine.Instance.LuminaireFailedCount; }
        }

        /// <summary>Gets the command starting the programming.</summary>
        public RelayCommand StartCommand
        {
            get { return new RelayCommand(p => this.Start(), p => this.luminaire != null && !this.IsProgramming); }
        }

        /// <summary>Gets the command stopping the programming.</summary>
        public RelayCommand StopCommand
        {
            get { return new RelayCommand(p => ProgrammingEngine.Instance.StopProgramming(), p => this.IsProgramming); }
        }

        /// <summary>
        /// Gives the luminaire to be programmed.
        /// </summary>
        /// <param name="luminaire">the luminaire</param>
        /// <param name="luminaireFileName">file of the luminaire</param>
        /// <param name="luminaireImage">image of the luminaire</param>
        public void Load(ILuminaire luminaire, string luminaireFileName, string luminaireImage)
        {
            this.luminaire = luminaire;
            this.LuminaireFileName = luminaireFileName;
            this.LuminaireImage = luminaireImage;
            ProgrammingEngine.Instance.LoadResults(luminaire);
        }

        /// <summary>
        /// Clears the programming results.
        /// </summary>
        /// <param name="refreshValidation">true to validate the results again</param>
        /// <param name="raiseClearResults">true to tell the owner</param>
        /// <param name="refreshResultsArea">true to show the cleared results</param>
        public void ClearResults(bool refreshValidation, bool raiseClearResults, bool refreshResultsArea)
        {
            ProgrammingEngine.Instance.ResetResults(refreshValidation);
            if (raiseClearResults)
            {
                this.ClearResultsInitiated?.Invoke(this, EventArgs.Empty);
            }

            if (refreshResultsArea)
            {
                this.RefreshResultsArea();
            }
        }

        /// <summary>
        /// Shows the current results.
        /// </summary>
        public void RefreshResultsArea()
        {
            this.RaisePropertyChanged(() => this.LuminairePassedCount);
            this.RaisePropertyChanged(() => this.LuminaireFailedCount);
            this.RaisePropertyChanged(() => this.State);
            this.RaisePropertyChanged(() => this.StatusMessage);
        }

        /// <inheritdoc/>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                ProgrammingEngine.Instance.ProgrammingStatusChanged -= this.ProgrammingEngine_ProgrammingStatusChanged;
                ProgrammingEngine.Instance.ProgrammingCompleted -= this.ProgrammingEngine_ProgrammingCompleted;
            }
        }

        private void Start()
        {
            this.isProgramming = true;
            this.RaisePropertyChanged(() => this.IsProgramming);
            ProgrammingEngine.Instance.StartProgramming(
                this.ApplicationMode,
                false,
                ApplicationVariables.ProgramSettings.FirstProgrammingSelected,
                ApplicationVariables.ProgramSettings.IsVerifyParameters,
                false,
                ApplicationVariables.ProgramSettings.UnlockCode,
                this.luminaire,
                this.LuminaireFileName,
                ApplicationVariables.ProgramSettings.EnableSingleProgramming,
                ApplicationConstants.ProgrammingModes.User,
                false);
        }

        private void ProgrammingEngine_ProgrammingStatusChanged(object sender, EventArgs e)
        {
            this.RefreshResultsArea();
            this.ProgrammingStatusChanged?.Invoke();
        }

        private void ProgrammingEngine_ProgrammingCompleted(object sender, EventArgs e)
        {
            this.isProgramming = false;
            this.RaisePropertyChanged(() => this.IsProgramming);
            this.RefreshResultsArea();
            this.ProgrammingCompleted?.Invoke(this, EventArgs.Empty);
            if (this.ApplicationMode == ApplicationConstants.AppModes.Prodution)
            {
                this.UpdateandSaveWorkFlowFile?.Invoke(this, EventArgs.Empty);
            }
        }
    }
}
