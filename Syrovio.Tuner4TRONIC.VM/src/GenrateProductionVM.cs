using System;
using System.IO;
using System.Windows;
using Syrovio.Tools.Logging;
using Syrovio.Tools.Mvvm;
using Syrovio.Tuner4TRONIC.BL;
using Syrovio.Tuner4TRONIC.Common;
using Syrovio.Tuner4TRONIC.DataModel;

namespace Syrovio.Tuner4TRONIC.VM
{
    /// <summary>
    /// Generates the production file (".osrtup") of a saved luminaire configuration, next to the
    /// configuration file unless the user picks another place.
    /// </summary>
    public class GenrateProductionVM : DialogViewVM
    {
        private readonly Func<bool> saveLuminaireConfiguration;
        private readonly LuminaireConfiguration luminaireConfiguration;
        private readonly LuminaireProductionBL luminaireProductionBL = new LuminaireProductionBL();
        private string productionFileName;

        /// <summary>
        /// Initializes a new instance of the <see cref="GenrateProductionVM"/> class.
        /// </summary>
        /// <param name="saveLuminaireConfiguration">saves the configuration; false when it failed</param>
        /// <param name="luminaireConfiguration">the luminaire configuration</param>
        /// <param name="luminaireFileName">file of the configuration</param>
        public GenrateProductionVM(Func<bool> saveLuminaireConfiguration, LuminaireConfiguration luminaireConfiguration, string luminaireFileName)
        {
            this.saveLuminaireConfiguration = saveLuminaireConfiguration;
            this.luminaireConfiguration = luminaireConfiguration;
            this.LuminaireFileName = luminaireFileName;
            this.ProductionFileName = Path.ChangeExtension(luminaireFileName, ".osrtup");
            this.Title = Resources.Properties.Resources.IDS_GenerateProductionFile;
        }

        /// <summary>
        /// Raised when the production file was generated.
        /// </summary>
        public event EventHandler GenrateClicked;

        /// <summary>
        /// Gets the file of the configuration.
        /// </summary>
        public string LuminaireFileName { get; private set; }

        /// <summary>
        /// Gets or sets the production file to write.
        /// </summary>
        public string ProductionFileName
        {
            get
            {
                return this.productionFileName;
            }

            set
            {
                this.productionFileName = value;
                this.RaisePropertyChanged(() => this.ProductionFileName);
            }
        }

        /// <summary>
        /// Gets the command generating the production file.
        /// </summary>
        public RelayCommand GenerateCommand
        {
            get { return new RelayCommand(p => this.Generate(), p => !string.IsNullOrWhiteSpace(this.ProductionFileName)); }
        }

        /// <inheritdoc/>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                this.luminaireProductionBL.Dispose();
            }
        }

        private void Generate()
        {
            if (!this.saveLuminaireConfiguration())
            {
                return;
            }

            LuminaireDescription production = this.luminaireProductionBL.CreateProductionDataModel(this.luminaireConfiguration.MetaData, this.luminaireConfiguration.ECGDescriptions, ApplicationConstants.AppModes.Development);
            string image = ApplicationConstants.GetImagePathFromName(this.luminaireConfiguration.MetaData.LuminaireImage, Path.GetFileNameWithoutExtension(this.LuminaireFileName));
            if (production != null && this.luminaireProductionBL.Save(production, this.ProductionFileName, new string[] { image }))
            {
                LogBook.Add(LogCategory.Development, LogType.Info, "Production file generated: " + this.ProductionFileName);
                this.GenrateClicked?.Invoke(this, EventArgs.Empty);
            }
            else
            {
                DialogService.Show(Resources.Properties.Resources.IDS_GenerateProductionFileFail, this.Title, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
    }
}
