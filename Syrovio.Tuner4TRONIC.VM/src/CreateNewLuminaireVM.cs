using System;
using System.IO;
using System.Linq;
using Syrovio.Tools.Mvvm;
using Syrovio.Tuner4TRONIC.BL;
using Syrovio.Tuner4TRONIC.Common;
using Syrovio.Tuner4TRONIC.DataModel;
using Syrovio.Tuner4TRONIC.VM.DialogViewModel;

namespace Syrovio.Tuner4TRONIC.VM
{
    /// <summary>
    /// The luminaire dialog: creates a new luminaire configuration from ECGs, or, for
    /// <see cref="ConfigurationType.Info"/>, edits the information of the loaded luminaire (name,
    /// order code, customer, description, image and its ECGs).
    /// </summary>
    public class CreateNewLuminaireVM : DialogViewVM, ICreateNewLuminaireVM
    {
        private readonly ConfigurationType configurationType;
        private LuminaireConfiguration luminaireConfiguration;
        private LuminaireConfigurationMetaData metaData;
        private string luminaireFileName = string.Empty;
        private string luminaireName;
        private string orderCode;
        private string customerProject;
        private string description;
        private string luminaireImage = ApplicationConstants.GetDefaultImagePath();
        private bool imgChangeEnabled = true;
        private bool configIDtobeVisible;

        /// <summary>
        /// Initializes a new instance of the <see cref="CreateNewLuminaireVM"/> class; the
        /// luminaire is given later by <see cref="Load"/>.
        /// </summary>
        /// <param name="configurationType">what the dialog does</param>
        public CreateNewLuminaireVM(ConfigurationType configurationType)
        {
            this.configurationType = configurationType;
            this.Title = configurationType == ConfigurationType.Info ? Resources.Properties.Resources.IDS_LuminaireInfo : Resources.Properties.Resources.IDS_NewFromLuminaire;
            this.OpenFileVMInstance = new OpenFileVM();
            this.SaveFileVMInstance = new SaveFileVM();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CreateNewLuminaireVM"/> class for a new
        /// luminaire.
        /// </summary>
        /// <param name="configurationType">what the dialog does</param>
        /// <param name="ecgConfigurationCollection">the ECGs of the new luminaire</param>
        /// <param name="metaData">information taken over from a file, null for none</param>
        public CreateNewLuminaireVM(ConfigurationType configurationType, ECGConfigurationCollectionVM ecgConfigurationCollection, LuminaireConfigurationMetaData metaData)
            : this(configurationType)
        {
            this.ECGConfigurationCollection = ecgConfigurationCollection;
            this.SetMetaData(metaData);
        }

        /// <summary>
        /// Raised with the luminaire when the user confirms the dialog.
        /// </summary>
        public event EventHandler<LuminaireConfigurationEventArgs> OkClicked;

        /// <summary>Gets the ECGs of the luminaire.</summary>
        public ECGConfigurationCollectionVM ECGConfigurationCollection { get; private set; }

        /// <summary>Gets or sets the dialog window presenter.</summary>
        public DialogWindowPresenterVM DialogPresenterVM { get; set; }

        /// <summary>Gets or sets the file dialog choosing the image.</summary>
        public OpenFileVM OpenFileVMInstance { get; set; }

        /// <summary>Gets or sets the file dialog choosing the luminaire file.</summary>
        public SaveFileVM SaveFileVMInstance { get; set; }

        /// <summary>Gets or sets the name of the luminaire.</summary>
        public string LuminaireName
        {
            get { return this.luminaireName; }
            set { this.luminaireName = value; this.RaisePropertyChanged(() => this.LuminaireName); }
        }

        /// <summary>Gets or sets the order code of the luminaire.</summary>
        public string OrderCode
        {
            get { return this.orderCode; }
            set { this.orderCode = value; this.RaisePropertyChanged(() => this.OrderCode); }
        }

        /// <summary>Gets or sets the customer or project.</summary>
        public string CustomerProject
        {
            get { return this.customerProject; }
            set { this.customerProject = value; this.RaisePropertyChanged(() => this.CustomerProject); }
        }

        /// <summary>Gets or sets the description of the luminaire.</summary>
        public string Description
        {
            get { return this.description; }
            set { this.description = value; this.RaisePropertyChanged(() => this.Description); }
        }

        /// <summary>Gets or sets the path of the luminaire's image.</summary>
        public string LuminaireImage
        {
            get { return this.luminaireImage ?? string.Empty; }
            set { this.luminaireImage = value; this.RaisePropertyChanged(() => this.LuminaireImage); }
        }

        /// <summary>Gets or sets a value indicating whether the image may be changed.</summary>
        public bool ImgChangeEnabled
        {
            get { return this.imgChangeEnabled; }
            set { this.imgChangeEnabled = value; this.RaisePropertyChanged(() => this.ImgChangeEnabled); }
        }

        /// <summary>Gets or sets a value indicating whether the config ID is shown.</summary>
        public bool ConfigIDtobeVisible
        {
            get { return this.configIDtobeVisible; }
            set { this.configIDtobeVisible = value; this.RaisePropertyChanged(() => this.ConfigIDtobeVisible); }
        }

        /// <summary>Gets the command choosing another image.</summary>
        public RelayCommand ChangeImageCommand
        {
            get { return new RelayCommand(p => this.ChangeImage(), p => this.ImgChangeEnabled); }
        }

        /// <summary>Gets the command confirming the dialog.</summary>
        public RelayCommand CreateLuminaireConfigurationCommand
        {
            get { return new RelayCommand(p => this.CreateLuminaireConfiguration(), p => this.ECGConfigurationCollection != null && this.ECGConfigurationCollection.Any()); }
        }

        /// <summary>
        /// Fills the dialog with a loaded luminaire.
        /// </summary>
        /// <param name="luminaireConfiguration">the luminaire</param>
        /// <param name="ecgConfigurationCollection">copies of its ECGs</param>
        /// <param name="luminaireFileName">file of the luminaire</param>
        /// <param name="editable">false while the luminaire may not be changed</param>
        public void Load(LuminaireConfiguration luminaireConfiguration, ECGConfigurationCollectionVM ecgConfigurationCollection, string luminaireFileName, bool editable)
        {
            this.luminaireConfiguration = luminaireConfiguration;
            this.ECGConfigurationCollection = ecgConfigurationCollection;
            this.luminaireFileName = luminaireFileName;
            this.IsEnabled = editable;
            this.SetMetaData(luminaireConfiguration.MetaData);
            this.LuminaireImage = ApplicationConstants.GetImagePathFromName(luminaireConfiguration.MetaData.LuminaireImage, Path.GetFileNameWithoutExtension(luminaireFileName));
            this.RaisePropertyChanged(() => this.ECGConfigurationCollection);
        }

        private void SetMetaData(LuminaireConfigurationMetaData luminaireMetaData)
        {
            this.metaData = luminaireMetaData ?? new LuminaireConfigurationMetaData();
            this.LuminaireName = this.metaData.LuminaireName;
            this.OrderCode = this.metaData.OrderNumber;
            this.CustomerProject = this.metaData.Customer;
            this.Description = this.metaData.Description;
            if (!string.IsNullOrEmpty(this.metaData.LuminaireImage))
            {
                this.LuminaireImage = this.metaData.LuminaireImage;
            }
        }

        private void ChangeImage()
        {
            this.OpenFileVMInstance.Filter = "Images(*.png;*.jpg;*.bmp)|*.png;*.jpg;*.bmp";
            this.OpenFileVMInstance.IsOpen = true;
            this.OpenFileVMInstance.IsOpen = false;
            if (this.OpenFileVMInstance.Result == DialogNewVM.DialogResult.OK && this.OpenFileVMInstance.Data != null)
            {
                this.LuminaireImage = this.OpenFileVMInstance.Data.ToString();
            }
        }

        private void CreateLuminaireConfiguration()
        {
            this.metaData.LuminaireName = this.LuminaireName;
            this.metaData.OrderNumber = this.OrderCode;
            this.metaData.Customer = this.CustomerProject;
            this.metaData.Description = this.Description;
            this.metaData.LuminaireImage = this.LuminaireImage;
            string fileName = this.luminaireFileName;
            LuminaireConfiguration luminaire = this.luminaireConfiguration;
            if (this.configurationType != ConfigurationType.Info)
            {
                // A new luminaire, or one not saved yet, needs its file.
                this.SaveFileVMInstance.Filter = "Luminaire Files(*.osrtul)|*.osrtul";
                this.SaveFileVMInstance.InitialDirectory = FilePathHandling.Instance.GetPathFromRegistry("FilePath", ApplicationConstants.ApplicationDefaultRegistryPath, ApplicationConstants.ApplicationDefaultPath);
                this.SaveFileVMInstance.FileName = this.LuminaireName ?? string.Empty;
                this.SaveFileVMInstance.IsOpen = true;
                this.SaveFileVMInstance.IsOpen = false;
                if (this.SaveFileVMInstance.Result != DialogNewVM.DialogResult.OK || this.SaveFileVMInstance.Data == null)
                {
                    return;
                }

                fileName = this.SaveFileVMInstance.Data.ToString();
                if (this.configurationType != ConfigurationType.NewFromUnsaved)
                {
                    ECGDescriptionCollection ecgDescriptions = new ECGDescriptionCollection();
                    foreach (ECGDescription ecgDescription in this.ECGConfigurationCollection.ECGCollection)
                    {
                        ecgDescriptions.Add(ecgDescription);
                    }

                    using (LuminaireConfigurationBL luminaireConfigurationBL = new LuminaireConfigurationBL())
                    {
                        luminaire = luminaireConfigurationBL.CreateNew(this.metaData, ecgDescriptions);
                    }
                }
            }
            else
            {
                luminaire = new LuminaireConfiguration { MetaData = this.metaData, ECGDescriptions = this.luminaireConfiguration.ECGDescriptions };
            }

            this.OkClicked?.Invoke(this, new LuminaireConfigurationEventArgs(luminaire, this.ECGConfigurationCollection, fileName, this.configurationType));
        }
    }
}
