using System;
using System.IO;
using System.Windows;
using Syrovio.Tools.Mvvm;
using Syrovio.Tuner4TRONIC.BL;
using Syrovio.Tuner4TRONIC.DataModel;

namespace Syrovio.Tuner4TRONIC.VM
{
    /// <summary>
    /// Opens the production file named by a scanned barcode from the barcode folder.
    /// </summary>
    public class LuminaireInfoBarCodeVM : DialogViewVM
    {
        private string barcode;

        /// <summary>
        /// Initializes a new instance of the <see cref="LuminaireInfoBarCodeVM"/> class.
        /// </summary>
        /// <param name="luminaireDescription">the production file loaded now</param>
        /// <param name="barcode">the barcode scanned so far</param>
        /// <param name="barcodeFilePath">folder of the production files</param>
        /// <param name="luminaireImage">image of the loaded luminaire</param>
        public LuminaireInfoBarCodeVM(LuminaireDescription luminaireDescription, string barcode, string barcodeFilePath, string luminaireImage)
        {
            this.LuminaireDescription = luminaireDescription;
            this.Barcode = barcode;
            this.BarcodeFilePath = barcodeFilePath;
            this.LuminaireImage = luminaireImage;
            this.Title = Resources.Properties.Resources.IDS_ProductionBarCode;
        }

        /// <summary>
        /// Raised with the file, its luminaire and the files extracted from it when the production
        /// file of the barcode was opened.
        /// </summary>
        public event Action<string, LuminaireDescription, string[]> OkClicked;

        /// <summary>Gets the production file loaded now.</summary>
        public LuminaireDescription LuminaireDescription { get; private set; }

        /// <summary>Gets the folder of the production files.</summary>
        public string BarcodeFilePath { get; private set; }

        /// <summary>Gets the image of the loaded luminaire.</summary>
        public string LuminaireImage { get; private set; }

        /// <summary>Gets or sets the scanned barcode: the name of the production file.</summary>
        public string Barcode
        {
            get
            {
                return this.barcode;
            }

            set
            {
                this.barcode = value;
                this.RaisePropertyChanged(() => this.Barcode);
            }
        }

        /// <summary>Gets the command opening the production file of the barcode.</summary>
        public RelayCommand OkCommand
        {
            get { return new RelayCommand(p => this.Open(), p => !string.IsNullOrWhiteSpace(this.Barcode)); }
        }

        private void Open()
        {
            string fileName = Path.Combine(this.BarcodeFilePath, this.Barcode.Trim() + ".osrtup");
            if (!File.Exists(fileName))
            {
                DialogService.Show(Resources.Properties.Resources.IDS_SelectProductionFileNotFound, this.Title, MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }

            string[] extractedFiles = null;
            LuminaireDescription luminaireDescription;
            using (LuminaireProductionBL luminaireProductionBL = new LuminaireProductionBL())
            {
                luminaireDescription = luminaireProductionBL.Open(fileName, ref extractedFiles);
            }

            this.OkClicked?.Invoke(fileName, luminaireDescription, extractedFiles);
        }
    }
}
