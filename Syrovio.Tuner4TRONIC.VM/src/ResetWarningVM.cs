using System;
using Syrovio.Tools.Mvvm;

namespace Syrovio.Tuner4TRONIC.VM
{
    /// <summary>
    /// Asks whether the selected feature, or all features of the ECG, are to be reset to their
    /// defaults.
    /// </summary>
    public class ResetWarningVM : DialogViewVM
    {
        private readonly DialogWindowPresenterVM dialogPresenterVM;

        /// <summary>
        /// Initializes a new instance of the <see cref="ResetWarningVM"/> class.
        /// </summary>
        /// <param name="dialogPresenterVM">the dialog window presenter</param>
        /// <param name="featureTitle">title of the feature asking for the reset</param>
        public ResetWarningVM(DialogWindowPresenterVM dialogPresenterVM, string featureTitle)
        {
            this.dialogPresenterVM = dialogPresenterVM;
            this.FeatureTitle = featureTitle;
            this.Title = Resources.Properties.Resources.IDS_ResetDefault;
        }

        /// <summary>
        /// Raised when the user confirms the reset.
        /// </summary>
        public event EventHandler<ResetFeatureEventArgs> OkClicked;

        /// <summary>
        /// Gets the title of the feature asking for the reset.
        /// </summary>
        public string FeatureTitle { get; private set; }

        /// <summary>
        /// Gets or sets a value indicating whether all features of the ECG are reset.
        /// </summary>
        public bool ResetAllFeatures { get; set; }

        /// <summary>
        /// Gets the command confirming the reset.
        /// </summary>
        public RelayCommand OkCommand
        {
            get { return new RelayCommand(p => this.OkClicked?.Invoke(this, new ResetFeatureEventArgs(this.ResetAllFeatures))); }
        }
    }
}
