using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Syrovio.Tools.Mvvm;
using Syrovio.Tuner4TRONIC.BL;
using Syrovio.Tuner4TRONIC.Common;
using Syrovio.Tuner4TRONIC.DataModel;

namespace Syrovio.Tuner4TRONIC.VM
{
    /// <summary>
    /// Copies the features of an ECG of another luminaire file (configuration or production file)
    /// into the selected ECG: the user picks one of the compatible ECGs of the file, and its
    /// compatible features are copied.
    /// </summary>
    public class CopyFeatureFromFileVM : DialogViewVM
    {
        private readonly DialogWindowPresenterVM dialogPresenterVM;
        private readonly CopyFeaturesBL copyFeaturesBL = new CopyFeaturesBL();
        private ECGDescription targetECGDescription;
        private ECGDescription selectedSourceECG;

        /// <summary>
        /// Initializes a new instance of the <see cref="CopyFeatureFromFileVM"/> class.
        /// </summary>
        /// <param name="dialogPresenterVM">the dialog window presenter</param>
        public CopyFeatureFromFileVM(DialogWindowPresenterVM dialogPresenterVM)
        {
            this.dialogPresenterVM = dialogPresenterVM;
            this.Title = Resources.Properties.Resources.IDS_CopyFeatures;
        }

        /// <summary>
        /// Raised with the target ECG after the features were copied.
        /// </summary>
        public event EventHandler<CopyFeaturesEventArgs<ECGDescription>> UpdateUI;

        /// <summary>
        /// Gets the ECGs of the file the target's features can be copied from.
        /// </summary>
        public List<ECGDescription> SourceECGs { get; private set; }

        /// <summary>
        /// Gets or sets the ECG the features are copied from.
        /// </summary>
        public ECGDescription SelectedSourceECG
        {
            get
            {
                return this.selectedSourceECG;
            }

            set
            {
                this.selectedSourceECG = value;
                this.CompatibleFeatures = this.copyFeaturesBL.GetCompatibleFeatures(value, this.targetECGDescription);
                this.RaisePropertyChanged(() => this.SelectedSourceECG);
                this.RaisePropertyChanged(() => this.CompatibleFeatures);
            }
        }

        /// <summary>
        /// Gets the features of the selected source ECG that the target ECG has too.
        /// </summary>
        public FeaturesCollection CompatibleFeatures { get; private set; }

        /// <summary>
        /// Gets the command copying the compatible features.
        /// </summary>
        public RelayCommand CopyCommand
        {
            get { return new RelayCommand(p => this.Copy(), p => this.SelectedSourceECG != null && this.CompatibleFeatures != null && this.CompatibleFeatures.Any()); }
        }

        /// <summary>
        /// Opens the file and shows its ECGs that are compatible with the target ECG.
        /// </summary>
        /// <param name="selectedFile">the luminaire configuration or production file</param>
        /// <param name="luminaireConfiguration">the configuration being edited</param>
        /// <param name="targetECGDescription">the ECG the features are copied to</param>
        public void ShowCopyDialog(string selectedFile, LuminaireConfiguration luminaireConfiguration, ECGDescription targetECGDescription)
        {
            this.targetECGDescription = targetECGDescription;
            string[] extractedFiles = null;
            ILuminaire source;
            using (LuminaireConfigurationBL luminaireConfigurationBL = new LuminaireConfigurationBL())
            {
                source = string.Equals(Path.GetExtension(selectedFile), ".osrtup", StringComparison.OrdinalIgnoreCase)
                    ? luminaireConfigurationBL.OpenProductionAsConfiguration(selectedFile, ref extractedFiles)
                    : luminaireConfigurationBL.Open(selectedFile, ref extractedFiles, ApplicationConstants.AppModes.Development, true);
            }

            this.SourceECGs = this.copyFeaturesBL.GetComptabileECGs(source, targetECGDescription).ToList();
            this.RaisePropertyChanged(() => this.SourceECGs);
            this.SelectedSourceECG = this.SourceECGs.FirstOrDefault();
            this.dialogPresenterVM.CurrentDialogView = this;
            this.dialogPresenterVM.IsOpen = true;
        }

        private void Copy()
        {
            IEnumerable<string> subdevices = this.CompatibleFeatures.Select(x => x.SubDevicePgmName).Distinct().ToList();
            ECGDescription copied = this.copyFeaturesBL.Copy(subdevices, this.SelectedSourceECG, this.targetECGDescription);
            string message = this.copyFeaturesBL.AutocorrectedProperties == null ? string.Empty : string.Join(Environment.NewLine, this.copyFeaturesBL.AutocorrectedProperties.Keys);
            this.UpdateUI?.Invoke(this, new CopyFeaturesEventArgs<ECGDescription>(copied, message));
        }
    }
}
