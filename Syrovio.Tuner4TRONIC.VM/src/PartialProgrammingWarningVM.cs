using System;
using System.Collections.Generic;
using System.Linq;
using Syrovio.Tools.Mvvm;

namespace Syrovio.Tuner4TRONIC.VM
{
    /// <summary>
    /// Warns that some features of the ECGs to be programmed are not selected for programming and
    /// asks whether to go on.
    /// </summary>
    public class PartialProgrammingWarningVM : DialogViewVM
    {
        private readonly DialogWindowPresenterVM dialogPresenterVM;

        /// <summary>
        /// Initializes a new instance of the <see cref="PartialProgrammingWarningVM"/> class.
        /// </summary>
        /// <param name="dialogPresenterVM">the dialog window presenter</param>
        /// <param name="ecgConfigurations">the ECGs of the luminaire</param>
        public PartialProgrammingWarningVM(DialogWindowPresenterVM dialogPresenterVM, List<ECGConfigurationVM> ecgConfigurations)
        {
            this.dialogPresenterVM = dialogPresenterVM;
            this.FeaturesNotSelected = new List<string>();
            foreach (ECGConfigurationVM ecgConfiguration in ecgConfigurations.Where(x => x.ECGDescription != null && x.ECGDescription.IsProgramming))
            {
                foreach (var feature in ecgConfiguration.ECGFeaturesVMCollection.Where(x => x.Available && x.IsFeatureDisplayedInUI && !x.Selected))
                {
                    this.FeaturesNotSelected.Add(ecgConfiguration.Title + ": " + feature.Title);
                }
            }
        }

        /// <summary>
        /// Raised when the user goes on with the programming.
        /// </summary>
        public event EventHandler OkClicked;

        /// <summary>
        /// Gets the features ("ECG: feature") of the ECGs to be programmed that are not selected.
        /// </summary>
        public List<string> FeaturesNotSelected { get; private set; }

        /// <summary>
        /// Gets the command going on with the programming.
        /// </summary>
        public RelayCommand OkCommand
        {
            get { return new RelayCommand(p => this.OkClicked?.Invoke(this, EventArgs.Empty)); }
        }
    }
}
