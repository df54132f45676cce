/*
 * Holds one luminaire configuration model plus one ECG view model per ECG description, and runs
 * every project dialog through the shared DialogWindowPresenterVM, whose handlers close it.
 * Opening checks versions and resolves LED module data by importing it, stopping, or deferring to
 * a conflict dialog whose OK handler finishes the load; luminaire files end in
 * LoadLuminaireConfiguration, production and ECG files in the create-new dialog. Unsaved projects
 * are saved through that dialog, whose OK reaches LuminaireInfoVM_OkClicked; others are written in
 * place. Programming and production share protection and partial-programming checks, then
 * programming follows static ProgrammingInterfaceManager events to the settings and programming
 * dialogs.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using Syrovio.Tools;
using Syrovio.Tools.Logging;
using Syrovio.Tools.Mvvm;
using Syrovio.Tuner4TRONIC.BL;
using Syrovio.Tuner4TRONIC.Common;
using Syrovio.Tuner4TRONIC.Common.CustomException;
using Syrovio.Tuner4TRONIC.Common.Helpers;
using Syrovio.Tuner4TRONIC.Communication;
using Syrovio.Tuner4TRONIC.DataModel;
using Syrovio.Tuner4TRONIC.Resources;
using Syrovio.Tuner4TRONIC.VM.DialogViewModel;
using Syrovio.Tuner4TRONIC.VM.FeaturesTabVM;
using Syrovio.Tuner4TRONIC.VM.T4TDevelopment;
using Properties = Syrovio.Tuner4TRONIC.Resources.Properties;

namespace Syrovio.Tuner4TRONIC.VM
{
    /// <summary>
    /// It stores the ECGConfigurationVM object for each ECGs present in a luminaire.
    /// </summary>
    public class LuminaireConfigurationVM : BaseVM, IDisposable
    {
        #region Private Fields

        /// <summary>
        /// Instance of ECG Configuration BL for accessing ECG configuration methods.
        /// </summary>
        private readonly ECGConfigurationBL ecgConfigurationBL;

        /// <summary>
        /// Instance of Luminaire configuration BL for accessing configuration methods.
        /// </summary>
        private readonly LuminaireConfigurationBL lumConfigBL;

        /// <summary>
        /// Instance of Luminaire production BL for accessing production methods.
        /// </summary>
        private readonly LuminaireProductionBL luminprodBL;

        /// <summary>
        /// The create new luminaire
        /// </summary>
        private CreateNewLuminaireVM createNewLuminaireVM;

        /// <summary>
        /// The dialog presenter VM
        /// </summary>
        private DialogWindowPresenterVM dialogPresenterVM;

        /// <summary>
        /// The duplex communicator
        /// </summary>
        private DuplexCommunicator duplexCommunicator;

        /// <summary>
        /// variable to store ECGConfigurationVM
        /// </summary>
        private ECGConfigurationVM ecgSelected;

        /// <summary>
        /// variable to store ECGconfigurationVM collection
        /// </summary>
        private ObservableCollection<ECGConfigurationVM> ecgVMCollections;

        /// <summary>
        /// The generate production
        /// </summary>
        private GenrateProductionVM genrateProductionVM;

        /// <summary>
        /// The copy features from file
        /// </summary>
        private CopyFeatureFromFileVM copyFeaturesFromFileVM;

        /// <summary>
        /// The is generate production window opened
        /// </summary>
        private bool isLoadedSuccessfully;

        /// <summary>
        /// Variables for Luminaire Configuration Model class
        /// </summary>
        private LuminaireConfiguration luminaireConfigurationDM;

        /// <summary>
        /// The luminaire information
        /// </summary>
        private CreateNewLuminaireVM luminaireInfoVM;

        /// <summary>
        /// The screen image
        /// </summary>
        private string mainwindowImage;

        /// <summary>
        /// The programming interface manager VM
        /// </summary>
        private ProgrammingInterfacesVM programmingInterfaceManagerVM;

        /// <summary>
        /// The programming settings
        /// </summary>
        private ProgrammingSettingsVM programmingSettingsVM;

        /// <summary>
        ///  Application State Variables
        /// </summary>
        /// <value>
        /// The last save allowed.
        /// </value>
        private bool lastIsSaveAllowedStatus;

        /// <summary>
        /// The compare configuration statusvm
        /// </summary>
        private CompareConfigurationStatusVM compareConfigurationStatusVM;

        /// <summary>
        /// The partial programming warning vm
        /// </summary>
        private PartialProgrammingWarningVM partialProgrammingWarningVM;

        /// <summary>
        /// The resetwarning vm
        /// </summary>
        private ResetWarningVM resetwarningVM;

        /// <summary>
        /// The isconfig ID visible
        /// </summary>
        private bool isconfigIDVisible;

        /// <summary>
        /// The twled module conflict vm
        /// </summary>
        private TWLEDModuleConflictVM twledModuleConflictVM;

        /// <summary>
        /// Ledmodule data given in TWLEDModule
        /// </summary>
        private TWLEDModule ledModuleToBeSaved;

        /// <summary>
        /// Created once in the constructor around the shared dialog presenter.
        /// GenerateProductionConfiguration and ProgramConfiguration show its warning only when
        /// IsOemOrConfigLockFeatureSupportedAndNotSelectedForProgramming finds a programmed ECG
        /// whose OEM code or configuration lock is unset or left at its default value; any result
        /// other than ContinueAnyways sends the user to that feature tab and stops the action.
        /// </summary>
        private readonly DeviceProtectionDialogVM deviceProtectionDialogVM;

        /// <summary>
        /// Se the window for save as dialog
        /// </summary>
        private SaveFileVM saveFileVMInstance = new SaveFileVM();

        /// <summary>
        /// Flag to indicated the event originated from generate production
        /// </summary>
        private bool isgenerateproduction = true;

        /// <summary>
        /// Flag to indicated the event originated from program luminaire
        /// </summary>
        private bool isprogramconfiguration = true;

        /// <summary>
        /// The string the store source filename
        /// </summary>
        private string luminareFileName = string.Empty;

        /// <summary>
        /// Luminaire configuration file
        /// </summary>
        private string luminaireFileName = string.Empty;

        /// <summary>
        /// Luminaire production file name
        /// </summary>
        private string luminaireProductionFileName = string.Empty;

        /// <summary>
        /// List of extracted luminaire images
        /// </summary>
        private string[] lstExtractedFiles;

        #endregion Private Fields

        #region Construction and destruction

        /// <summary>
        /// Initializes a new instance of the <see cref="Syrovio.Tuner4TRONIC.VM.LuminaireConfigurationVM"/> class.
        /// </summary>
        /// <param name="dialogPresenterVM">The dialog presenter</param>
        public LuminaireConfigurationVM(DialogWindowPresenterVM dialogPresenterVM)
        {
            // Initialization for Device Protection Warning
            this.deviceProtectionDialogVM = new DeviceProtectionDialogVM(dialogPresenterVM);
            // The communicator gets a fresh GUID and a fixed name here; LoadLuminaireConfiguration
            // clears its list each time a configuration is loaded, so entries do not carry over
            // from one project to the next.
            this.duplexCommunicator = new DuplexCommunicator(Guid.NewGuid(), "LuminaireConfigurationVM");
            // A single conflict view model serves the whole lifetime of this object. The luminaire
            // open path and the production open path each remove and re-add their own OK and
            // Cancel handlers on it, so repeated opens of the same kind do not stack duplicate
            // handlers.
            this.twledModuleConflictVM = new TWLEDModuleConflictVM();
            this.dialogPresenterVM = dialogPresenterVM;
            // The business-logic objects are readonly and live as long as this view model;
            // Dispose(bool) later disposes the configuration and production ones.
            this.lumConfigBL = new LuminaireConfigurationBL();
            this.luminprodBL = new LuminaireProductionBL();
            this.ecgConfigurationBL = new ECGConfigurationBL();

            // Built eagerly here; ShowProgrammingInterfaceDialog creates a new one only if this
            // field is null at that time.
            this.programmingInterfaceManagerVM = new ProgrammingInterfacesVM(dialogPresenterVM, ApplicationConstants.AppModes.Development);
        }

        #endregion Construction and destruction

        #region Public Events

        /// <summary>
        /// This event will throw whenever a change in configuration occurred.
        /// </summary>
#pragma warning disable SA1623 // Property summary documentation must match accessors
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1009:DeclareEventHandlersCorrectly", Justification = "Reviewed and discussed with SYROVIO Quality team and agreed on ignoring")]
        public event Action DataChanged;

        /// <summary>
        /// This event will throw whenever a luminaire has been saved.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1009:DeclareEventHandlersCorrectly", Justification = "Reviewed and discussed with SYROVIO Quality team and agreed on ignoring")]
        public event Action DataSaved;

        /// <summary>
        /// This event will throw when a luminaire configuration is loaded.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1009:DeclareEventHandlersCorrectly", Justification = "Reviewed and discussed with SYROVIO Quality team and agreed on ignoring")]
        public event Action NewConfigurationLoaded;

        /// <summary>
        /// This event will throw when a luminaire project is to be closed.
        /// </summary>
        public event EventHandler CloseLuminaireProject;

        #endregion Public Events

        #region Public Properties

        /// <summary>
        /// Gets ActionInfoIcon.
        /// </summary>
        public string ActionInfoIcon
        {
            get
            {
                return ResourceHandler.GetCommonImagePath("Action_Info_48x48new.png");
            }
        }

        /// <summary>
        /// Gets ActionClose.
        /// </summary>
        public string ActionClose
        {
            get
            {
                return ResourceHandler.GetCommonImagePath("Action_Close.png");
            }
        }

        /// <summary>
        /// Gets the name of the current loaded luminaire.
        /// </summary>
        /// <value>The name of the current loaded luminaire.</value>
        public string CurrentLoadedLuminaireName
        {
            get
            {
                // Title rules: an empty name gives Untitled; a non-blank config ID marked for
                // programming gives name, dash and ID, e.g. name Hall with programmed ID AB12
                // gives "Hall - AB12"; a stored ID not marked for programming, or no ID at all,
                // gives just the name.
                if (this.luminaireConfigurationDM.MetaData != null && string.IsNullOrEmpty(this.luminaireConfigurationDM.MetaData.LuminaireName))
                {
                    return "Untitled";
                }
                else if (this.luminaireConfigurationDM.MetaData.ConfigID != null && this.luminaireConfigurationDM.MetaData.ConfigID.ID != null && !string.IsNullOrWhiteSpace(this.luminaireConfigurationDM.MetaData.ConfigID.ID))
                {
                    string configID = this.luminaireConfigurationDM.MetaData.ConfigID.ID;
                    // An ID that fails CheckValidConfigID is not shown as stored; the text
                    // produced by GetInvalidConfigID replaces it in the title.
                    if (!ApplicationConstants.CheckValidConfigID(this.luminaireConfigurationDM.MetaData.ConfigID.ID))
                    {
                        configID = ApplicationConstants.GetInvalidConfigID(this.luminaireConfigurationDM.MetaData.ConfigID.ID);
                    }

                    // Only a programmed ID becomes part of the title; the validity check above
                    // runs either way but its result is used only in this branch.
                    if (this.luminaireConfigurationDM.MetaData.ConfigID.IsProgramming)
                    {
                        return this.luminaireConfigurationDM.MetaData.LuminaireName + " - " + configID;
                    }
                    else
                    {
                        return this.luminaireConfigurationDM.MetaData.LuminaireName;
                    }
                }

                return this.luminaireConfigurationDM.MetaData.LuminaireName;
            }
        }

        /// <summary>
        /// Gets or sets the selected ECG.
        /// </summary>
        public ECGConfigurationVM ECGSelected
        {
            get
            {
                return this.ecgSelected;
            }

            set
            {
                // The field is set before logging and before the summary refresh, so
                // RefreshSummaryView works on the newly chosen ECG; assigning null skips both and
                // only raises the change notification.
                this.ecgSelected = value;
                if (this.ecgSelected != null)
                {
                    LogBook.Add(LogCategory.Development, LogType.Info, "ECG Selected: " + this.ecgSelected.Title);
                }

                // The summary is rebuilt only when the new ECG is already showing its SummaryView
                // tab, compared without regard to case; other tabs are not refreshed here.
                if (this.ecgSelected != null && this.ecgSelected.SelectedItem != null && this.ecgSelected.SelectedItem.ToString().Equals("SummaryView", StringComparison.OrdinalIgnoreCase))
                {
                    this.ecgSelected.RefreshSummaryView(this.LuminaireFileName);
                }

                this.RaisePropertyChanged(() => this.ECGSelected);
            }
        }

        /// <summary>
        /// Gets or sets the ECG VM collections.
        /// </summary>
        /// <value>The ECG VM collections.</value>
        public ObservableCollection<ECGConfigurationVM> ECGVMCollections
        {
            get
            {
                return this.ecgVMCollections;
            }

            set
            {
                // Replacing the collection raises a change so bound lists rebind.
                // LoadLuminaireConfiguration sets null through this setter and then fills the
                // backing field directly, relying on RefreshLuminaireConfigurationInformation to
                // announce the new collection.
                this.ecgVMCollections = value;
                this.RaisePropertyChanged(() => this.ECGVMCollections);
            }
        }

        /// <summary>
        /// Gets a value indicating whether the data is changed after last load/save.
        /// </summary>
        public bool IsDataChanged
        {
            get
            {
                try
                {
                    // Got NPE if data is not initialized. So first null check then IsDirty()
                    if (this.luminaireConfigurationDM != null && this.luminaireConfigurationDM.IsDirty())
                    {
                        return true;
                    }

                    return false;
                }
                catch (Exception exception)
                {
                    LogBook.Add(LogCategory.Development, LogType.Info, exception.Message + this.LuminaireFileName);
                    return false;
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is loaded succesfully.
        /// </summary>
        /// <value><c>true</c> if this instance is loaded succesfully; otherwise, <c>false</c>.</value>
        public bool IsLoadedSuccesfully
        {
            get
            {
                // Set true at the end of LoadLuminaireConfiguration and after the first successful
                // save of an unsaved project; set false when loading throws and when the project
                // is closed.
                return this.isLoadedSuccessfully;
            }
        }

        /// <summary>
        /// Gets or sets the current file.
        /// </summary>
        public string LuminaireFileName
        {
            get
            {
                // Backed by luminareFileName. The similarly named luminaireFileName field holds
                // the path last passed to OpenLuminaireConfiguration(string), and that one is what
                // the LED-module conflict OK handler reopens.
                return this.luminareFileName;
            }

            set
            {
                this.luminareFileName = value;
            }
        }

        /// <summary>
        /// Gets a value indicating whether is temporary file.
        /// </summary>
        public bool IsTempFile
        {
            get
            {
                // Falls back to false when no configuration is loaded, so callers can query it
                // before any project is open.
                if (this.luminaireConfigurationDM != null)
                {
                    return this.luminaireConfigurationDM.IsTempFile;
                }

                return false;
            }
        }

        /// <summary>
        /// Gets or sets the luminaire image.
        /// </summary>
        /// <value>The luminaire image.</value>
        public string LuminaireImage
        {
            get
            {
                // The getter derives the path from the model's stored image name and the file name
                // without extension, e.g. file C:\p\Lamp.osrtul gives project name Lamp. The
                // setter stores into mainwindowImage, which this getter does not read, so a set
                // only triggers a re-read of the derived path.
                return ApplicationConstants.GetImagePathFromName(this.luminaireConfigurationDM.MetaData.LuminaireImage, Path.GetFileNameWithoutExtension(this.LuminaireFileName));
            }

            set
            {
                this.mainwindowImage = value;

                this.RaisePropertyChanged(() => this.LuminaireImage);
            }
        }

        /// <summary>
        /// Gets the total number of ECGs.
        /// </summary>
        /// <value>The total number of ECGs.</value>
        public int TotalECGs
        {
            get
            {
                if (this.luminaireConfigurationDM != null)
                {
                    // Reads the count kept by the ECG description collection; ProgramConfiguration
                    // uses a value above 1 to decide which interface types are offered.
                    return this.luminaireConfigurationDM.ECGDescriptions.TotalECGs;
                }

                return 0;
            }
        }

        /// <summary>
        /// Gets a value indicating whether [show program ecg].
        /// </summary>
        /// <value><c>true</c> if [show program ecg]; otherwise, <c>false</c>.</value>
        public bool CanshowProgramECGCheckbox
        {
            get
            {
                // Shares the rule used by the CheckBoxClicked command: hidden for a single ECG
                // with a selection, and hidden while any feature of any ECG shows the error icon.
                return this.CanProgramthisECGCheckboxClicked();
            }
        }

        /// <summary>
        /// Gets a command that will show luminaire information dialog box.
        /// </summary>
        public RelayCommand LuminaireInfo
        {
            get
            {
                // Each get returns a new RelayCommand. Its can-execute blocks the info dialog
                // while any feature of any ECG shows the error icon, so metadata cannot be edited
                // on top of invalid feature input.
                return new RelayCommand(
                (p) =>
                {
                    this.LuminaireInfoDialog();
                },
                (p) =>
                {
                    return this.CanLuminaireInfoDialogExecuted();
                });
            }
        }

        /// <summary>
        /// Gets a command that will close the project.
        /// </summary>
        public RelayCommand CloseProjectCommand
        {
            get
            {
                // Can-execute is always true; the checks for a running automatic log and for
                // unsaved changes happen inside CloseProject.
                return new RelayCommand(
                (p) =>
                {
                    this.CloseProject();
                },
                (p) =>
                {
                    return this.CanCloseProjectCommandExecuted();
                });
            }
        }

        /// <summary>
        /// Gets or sets the save file instance.
        /// </summary>
        public SaveFileVM SaveFileVMInstance
        {
            get
            {
                return this.saveFileVMInstance;
            }

            set
            {
                this.saveFileVMInstance = value;
                this.RaisePropertyChanged(() => this.SaveFileVMInstance);
            }
        }

        /// <summary>
        /// Gets the program thisECG check box clicked.
        /// </summary>
        public RelayCommand CheckBoxClicked
        {
            get
            {
                // Executing only raises a change on the selected ECG's check box icon so the view
                // re-reads it; enabling follows CanProgramthisECGCheckboxClicked.
                return new RelayCommand(
                (p) =>
                {
                    this.ProgramthisECGCheckboxClicked();
                },
                (p) =>
                {
                    return this.CanProgramthisECGCheckboxClicked();
                });
            }
        }

        /// <summary>
        /// Gets the Feature program thisECG check box clicked.
        /// </summary>
        public RelayCommand FeatureCheckBoxClicked
        {
            get
            {
                // The execute part calls a method with an empty body, so this command contributes
                // only its enabled state, which turns false while any feature of any ECG shows the
                // error icon.
                return new RelayCommand((p) => { this.FeatureProgramthisECGCheckboxClicked(); }, (p) => { return this.CanFeatureProgramthisECGCheckboxClicked(); });
            }
        }
        #endregion Public Properties

        #region Public method

        /// <summary>
        /// Determines whether [is automatic log is in progress].
        /// </summary>
        /// <returns></returns>
        public bool IsAutomaticLogIsInProgress()
        {
            // Null-safe chain: no selected ECG or no monitoring feature counts as not logging.
            // CloseProject uses this to ask before stopping a log, and LuminaireInfoDialog to
            // choose how the info dialog is loaded.
            return this.ECGSelected != null && this.ECGSelected.MonitoringFeatureVM != null && this.ECGSelected.MonitoringFeatureVM.IsAutomaticLogInProgress;
        }

        /// <summary>
        /// Cleans the resources used.
        /// </summary>
        public void CleanResourcesUsed()
        {
            // Dropping the reference makes LuminaireInfoDialog build a fresh info view model with
            // newly attached handlers on its next call; the old instance is not disposed here.
            this.luminaireInfoVM = null;
        }

        /// <summary>
        /// Confirm_s the save_ pending changes.
        /// </summary>
        /// <returns>true if user selected any valid input, false if user select cancel/ Invalid input.</returns>
        public bool Confirm_Save_PendingChanges()
        {
            // Nothing to save, so true lets the caller go ahead with new, open or close at once.
            if (!this.IsDataChanged)
            {
                return true;
            }

            // Invalid fields are detected by comparing each feature's state icon path with the
            // error icon path. This reads ecgSelected, so a dirty model is expected to come with a
            // selected ECG.
            bool invalidValueInputs = this.ecgSelected.ECGFeaturesVMCollection.Any(x => x.FeatureStateIcon == ResourceHandler.GetCommonImagePath("Action_Error_48x48.png"));
            // Unsavable or invalid state outside the monitoring tab gets a Yes/No prompt: Yes
            // discards the changes and returns true, No returns false so the user stays in the
            // project. On the monitoring tab this is skipped and the normal three-button prompt
            // follows.
            if ((!this.IsSaveAllowed() || invalidValueInputs) && this.ecgSelected.SelectedItem.ToString() != "MonitoringDataView")
            {
                MessageBoxResult invalidResult = DialogService.Show(Properties.Resources.IDS_InvalidInputs, Properties.Resources.IDS_SaveChanges, MessageBoxButton.YesNo, MessageBoxImage.Warning);
                if (invalidResult == MessageBoxResult.Yes)
                {
                    this.CleanResourcesUsed();
                    return true;
                }

                return false;
            }

            // Change in configuration detected
            MessageBoxResult result = DialogService.Show(Properties.Resources.IDS_DiscardChangesText, Properties.Resources.IDS_SaveChanges, MessageBoxButton.YesNoCancel, MessageBoxImage.Warning, MessageBoxResult.Yes, Application.Current.MainWindow);
            // Yes saves through SaveLuminaireConfiguration; for an unsaved project that opens the
            // create-new dialog instead of writing at once.
            if (result == MessageBoxResult.Yes)
            {
                this.SaveLuminaireConfiguration();

                // Checking for IsPageClosingNotRequired
                if (this.dialogPresenterVM != null && this.IsDataChanged)
                {
                    //// User may/may not interact with Save as window so we have to make sure condition at appropriate place. It is mainly 'new' or 'open' operation
                    return false;
                }

                this.CleanResourcesUsed();
                return true;
            }

            // No discards changes and lets the caller proceed; Cancel, or closing the box, falls
            // through to false.
            if (result == MessageBoxResult.No)
            {
                this.CleanResourcesUsed();
                return true;
            }

            return false;
        }

        /// <summary>
        /// Create a empty luminaire configuration with default ecgDescription
        /// </summary>
        /// <param name="ecgDescription">ECG description</param>
        /// <returns>True if the configuration is loaded</returns>
        public bool OpenLuminaireConfiguration(ECGDescription ecgDescription)
        {
            // A null description gives an empty collection rather than an error, so an empty
            // configuration can be created.
            ECGDescriptionCollection ecgCollection = new ECGDescriptionCollection();
            if (ecgDescription != null)
            {
                ecgCollection.Add(ecgDescription);
            }

            // Default metadata: OEM code "0000" and an empty ConfigID object, so later code that
            // reads MetaData.ConfigID finds an instance rather than null.
            LuminaireConfigurationMetaData luminaireConfigurationMetaData = new LuminaireConfigurationMetaData();
            luminaireConfigurationMetaData.OEM = new OEM();
            luminaireConfigurationMetaData.OEM.Code = "0000";
            luminaireConfigurationMetaData.ConfigID = new ConfigID();
            LuminaireConfiguration luminaireConfiguration = this.lumConfigBL.CreateNew(luminaireConfigurationMetaData, ecgCollection);

            // Saved under an empty file name and loaded at once; the result of
            // SaveLuminaireConfigurationAndLoad is not checked and true is returned in every case.
            this.SaveLuminaireConfigurationAndLoad(luminaireConfiguration, string.Empty);
            return true;
        }

        /// <summary>
        /// Creates the new luminaire configuration.
        /// </summary>
        /// <param name="configType">Type of the configuration.</param>
        /// <param name="ecgDescription">The ecg description.</param>
        /// <param name="luminConfigMetadata">The lumin configuration metadata.</param>
        /// <returns>
        /// true if the confiugaration is created else false.
        /// </returns>
        public bool CreateNewLuminaireConfiguration(ConfigurationType configType, ECGDescription ecgDescription, LuminaireConfigurationMetaData luminConfigMetadata)
        {
            // Wraps the single description in a collection, or leaves it empty on null, and
            // delegates to the collection overload so both share one dialog flow.
            ECGDescriptionCollection ecgCollection = new ECGDescriptionCollection();
            if (ecgDescription != null)
            {
                ecgCollection.Add(ecgDescription);
            }

            return this.CreateNewLuminaireConfiguration(configType, ecgCollection, luminConfigMetadata);
        }

        /// <summary>
        /// Creates the new luminaire configuration.
        /// </summary>
        /// <param name="configType">Type of the configuration.</param>
        /// <param name="ecgDescriptionCollection">The ecg description collection.</param>
        /// <param name="luminConfigMetadata">The lumin configuration metadata.</param>
        /// <returns>
        /// true if the confiugaration is created else false.
        /// </returns>
        public bool CreateNewLuminaireConfiguration(ConfigurationType configType, ECGDescriptionCollection ecgDescriptionCollection, LuminaireConfigurationMetaData luminConfigMetadata)
        {
            // The collection view model exists only for this call: it gets the dispatcher, the
            // configuration type and IsSaveAllowed as a callback, and it is disposed before this
            // method returns.
            ECGConfigurationCollectionVM ecgCollectionVM = new ECGConfigurationCollectionVM(this.Dispatcher, configType, () => { return this.IsSaveAllowed(); });

            // Unsaved case: the dialog is fed copies produced by SerializePlainFile, so edits in
            // the dialog stay off the live model until its OK reaches LuminaireInfoVM_OkClicked,
            // which merges them back.
            if (configType == ConfigurationType.NewFromUnsaved)
            {
                this.createNewLuminaireVM = new CreateNewLuminaireVM(configType);
                // The array is sized from Count() before the loop and filled in enumeration order,
                // e.g. three descriptions fill slots 0, 1 and 2.
                ECGDescription[] copyOfCurrentConfigectionCollection = new ECGDescription[this.luminaireConfigurationDM.ECGDescriptions.Count()];

                int index = 0;
                foreach (ECGDescription ecgDes in this.luminaireConfigurationDM.ECGDescriptions)
                {
                    var deepCopyedObject = (ECGDescription)ecgDes.SerializePlainFile(ecgDes);
                    copyOfCurrentConfigectionCollection[index] = deepCopyedObject;
                    index++;
                }

                foreach (var copyedEcgDes in copyOfCurrentConfigectionCollection)
                {
                    ecgCollectionVM.Add(new ECGConfigurationVM(copyedEcgDes, () => { return this.IsSaveAllowed(); }));
                }

                this.createNewLuminaireVM.Load(this.luminaireConfigurationDM, ecgCollectionVM, this.LuminaireFileName, true);

                // OK on this dialog goes to CreateNewLuminaireVM_OkClicked, which hands
                // NewFromUnsaved results to LuminaireInfoVM_OkClicked for merging and saving.
                this.createNewLuminaireVM.OkClicked -= this.CreateNewLuminaireVM_OkClicked;
                this.createNewLuminaireVM.OkClicked += this.CreateNewLuminaireVM_OkClicked;
            }
            else
            {
                // Other types pass the collection view model and metadata to the constructor; the
                // source ECGs are added to that collection further down, after the handlers are
                // wired.
                this.createNewLuminaireVM = new CreateNewLuminaireVM(configType, ecgCollectionVM, luminConfigMetadata);

                // Cleaning resources used
                this.CleanResourcesUsed();

                // Handling Luminaire image
                if (luminConfigMetadata != null && this.lstExtractedFiles != null)
                {
                    // Only the file-name part of the metadata image is used for the lookup.
                    // lstExtractedFiles is the field filled by the production open path; when it
                    // is null, or metadata is null as for ECG files, the image step is skipped.
                    string extractedluminaireImageFileName = Path.GetFileName(luminConfigMetadata.LuminaireImage);

                    // Replace original space with %20 if available at extracted folder
                    string extractedluminaireImagefileName = extractedluminaireImageFileName.Replace(" ", "%20");
                    string lstextractedImgFilePath = string.Empty;

                    // First the encoded form is searched, e.g. "my lamp.png" is looked for as
                    // "my%20lamp.png"; if no extracted name matches, each extracted name is
                    // decoded and compared with the original. With no match at all the dialog's
                    // image path becomes null.
                    if (this.lstExtractedFiles.Any(x => Path.GetFileName(x).Equals(extractedluminaireImagefileName)))
                    {
                        lstextractedImgFilePath = this.lstExtractedFiles.FirstOrDefault(x => Path.GetFileName(x).Equals(extractedluminaireImagefileName));
                    }
                    else
                    {
                        lstextractedImgFilePath = this.lstExtractedFiles.FirstOrDefault(x => Path.GetFileName(x).Replace("%20", " ").Equals(extractedluminaireImageFileName));
                    }

                    this.createNewLuminaireVM.LuminaireImage = lstextractedImgFilePath;
                    // Config ID visibility comes from isconfigIDVisible, which the production open
                    // path computes from the sub-device property names before calling here.
                    this.createNewLuminaireVM.ConfigIDtobeVisible = this.isconfigIDVisible;
                }

                this.createNewLuminaireVM.OkClicked -= this.CreateNewLuminaireVM_OkClicked;
                this.createNewLuminaireVM.OkClicked += this.CreateNewLuminaireVM_OkClicked;
            }

            // A path containing LuminaireDemoImage disables changing the image in the dialog; any
            // other path enables it.
            if (this.createNewLuminaireVM.LuminaireImage.Contains("LuminaireDemoImage"))
            {
                this.createNewLuminaireVM.ImgChangeEnabled = false;
            }
            else
            {
                this.createNewLuminaireVM.ImgChangeEnabled = true;
            }

            // Cancel only closes the presenter; nothing is saved, loaded or merged.
            this.createNewLuminaireVM.CancelClicked -= this.CreateNewLuminaireVM_CancelClicked;
            this.createNewLuminaireVM.CancelClicked += this.CreateNewLuminaireVM_CancelClicked;

            // Syrovio ECGs from the source file are added only when creating from a luminaire or
            // production file. The unsaved case already holds the copies.
            if (configType == ConfigurationType.NewFromLuminaire || configType == ConfigurationType.NewFromProduction)
            {
                // A null collection adds nothing, so the dialog starts with no source ECGs; the
                // NewFromUnsaved case never reaches this because it already holds the copies.
                if (ecgDescriptionCollection != null)
                {
                    foreach (ECGDescription ecgDes in ecgDescriptionCollection)
                    {
                        ecgCollectionVM.AddSyrovioECG(ecgDes);
                    }
                }
            }

            // The dialog is shown through the shared presenter, and the wait cursor is cleared
            // before that so it does not stay while the user types.
            this.dialogPresenterVM.CurrentDialogView = this.createNewLuminaireVM;
            ecgCollectionVM.DialogWindow = this.createNewLuminaireVM.DialogWindow;
            Mouse.OverrideCursor = null;
            this.dialogPresenterVM.IsOpen = true;

            // If the presenter still reports open once the assignment returns, it is closed here
            // so the next dialog starts from a closed state.
            if (this.dialogPresenterVM.IsOpen)
            {
                this.dialogPresenterVM.IsOpen = false;
            }

            // Disposed after the dialog; the data it carried reaches this class only through the
            // OK handler's event args.
            ecgCollectionVM.Dispose();
            this.RaisePropertyChanged(() => this.LuminaireImage);
            this.RaisePropertyChanged(() => this.CurrentLoadedLuminaireName);
            // Always false: success shows up through the OK handler loading or saving and raising
            // NewConfigurationLoaded. SaveLuminaireConfiguration returns this value for unsaved
            // projects, so GenerateProductionConfiguration stops after saving a new project.
            return false;
        }

        /// <summary>
        /// Generates the production configuration.
        /// </summary>
        /// <returns>true if the production file is generated; else false.</returns>
        public bool GenerateProductionConfiguration()
        {
            // Reset on each call; the partial-programming Cancel handler and a dialog left open
            // clear it, and only a true value lets generation continue below.
            this.isgenerateproduction = true;

            // DeviceProtectionDialog
            DeviceProtectionDialogResult deviceProtectionDialogResult = DeviceProtectionDialogResult.ContinueAnyways;
            // The protection warning appears only when a programmed ECG has OEM or configuration
            // lock unprotected; otherwise the result stays ContinueAnyways and the flow goes on.
            if (this.IsOemOrConfigLockFeatureSupportedAndNotSelectedForProgramming(this.luminaireConfigurationDM) && this.deviceProtectionDialogVM != null)
            {
                deviceProtectionDialogResult = this.deviceProtectionDialogVM.ShowDeviceProtectionWarningDialog();
            }

            if (deviceProtectionDialogResult == DeviceProtectionDialogResult.ContinueAnyways)
            {
                // The warning view model collects features not selected for programming across all
                // ECGs; a null or empty list skips the warning and goes straight to generation.
                this.partialProgrammingWarningVM = new PartialProgrammingWarningVM(this.dialogPresenterVM, this.ECGVMCollections.ToList());
                if (this.partialProgrammingWarningVM.FeaturesNotSelected != null && this.partialProgrammingWarningVM.FeaturesNotSelected.Count > 0)
                {
                    this.partialProgrammingWarningVM.OkClicked -= this.PartialProgrammingWarningVM_OkClicked;
                    this.partialProgrammingWarningVM.OkClicked += this.PartialProgrammingWarningVM_OkClicked;
                    this.partialProgrammingWarningVM.CancelClicked -= this.PartialProgrammingWarningVM_CancelClicked;
                    this.partialProgrammingWarningVM.CancelClicked += this.PartialProgrammingWarningVM_CancelClicked;
                    this.partialProgrammingWarningVM.Title = Properties.Resources.IDS_GenerateLuminiare;
                    this.dialogPresenterVM.CurrentDialogView = this.partialProgrammingWarningVM;
                    this.dialogPresenterVM.IsOpen = true;

                    // Still open after the assignment returns means neither OK nor Cancel closed
                    // it, so generation is abandoned and the presenter is closed.
                    if (this.dialogPresenterVM.IsOpen)
                    {
                        this.isgenerateproduction = false;
                        this.dialogPresenterVM.IsOpen = false;
                    }
                }
            }
            else
            {
                // Any result other than ContinueAnyways jumps to the OEM or configuration-lock
                // feature of the selected ECG and generates nothing.
                this.NavigateToOemOrConfigLockFeatureTab();
                return false;
            }

            if (this.isgenerateproduction)
            {
                // A write-protected file with unsaved changes shows an error and stops, since the
                // following save could not persist them.
                if (this.CheckIfFileIsReadOnly())
                {
                    return false;
                }

                // If the configuration is dirty, save before generate production file
                if (!this.SaveLuminaireConfiguration())
                {
                    return false;
                }

                // The production dialog receives SaveLuminaireConfiguration as a delegate together
                // with the model and file name; its Generate and Cancel events only close the
                // presenter here.
                this.genrateProductionVM = new GenrateProductionVM(this.SaveLuminaireConfiguration, this.luminaireConfigurationDM, this.LuminaireFileName);
                this.genrateProductionVM.GenrateClicked -= this.GenrateProductionVM_GenrateClicked;
                this.genrateProductionVM.GenrateClicked += this.GenrateProductionVM_GenrateClicked;
                this.genrateProductionVM.CancelClicked -= this.GenrateProductionVM_CancelClicked;
                this.genrateProductionVM.CancelClicked += this.GenrateProductionVM_CancelClicked;

                this.dialogPresenterVM.CurrentDialogView = this.genrateProductionVM;
                this.dialogPresenterVM.IsOpen = true;

                if (this.dialogPresenterVM.IsOpen)
                {
                    this.dialogPresenterVM.IsOpen = false;
                }
            }

            // False on every path; the outcome is handled by the production dialog, not reported
            // through this value.
            return false;
        }

        /// <summary>
        /// Copy feature from the Selected File
        /// </summary>
        /// <param name="selectedFile">The Selected T4T file</param>
        public void CopyFeaturesFromFile(string selectedFile)
        {
            // A new copy view model per call. Its Cancel reuses the production cancel handler,
            // which only closes the presenter, and its UpdateUI event brings the copied data back
            // through UpdateUIWithCopiedData.
            this.copyFeaturesFromFileVM = new CopyFeatureFromFileVM(this.dialogPresenterVM);

            if (this.copyFeaturesFromFileVM != null)
            {
                this.copyFeaturesFromFileVM.CancelClicked -= this.GenrateProductionVM_CancelClicked;
                this.copyFeaturesFromFileVM.CancelClicked += this.GenrateProductionVM_CancelClicked;

                this.copyFeaturesFromFileVM.UpdateUI -= this.UpdateUIWithCopiedData;
                this.copyFeaturesFromFileVM.UpdateUI += this.UpdateUIWithCopiedData;

                // The copy targets the description of the currently selected ECG, with the whole
                // model passed along for context.
                this.copyFeaturesFromFileVM.ShowCopyDialog(selectedFile, this.luminaireConfigurationDM, this.ECGSelected.ECGDescription);
            }

            // Closes the presenter if the copy dialog left it open after ShowCopyDialog returned.
            if (this.dialogPresenterVM.IsOpen)
            {
                this.dialogPresenterVM.IsOpen = false;
            }
        }

        /// <summary>
        /// Updates the user interface with copied data.
        /// </summary>
        /// <param name="sender">The object.</param>
        /// <param name="e">CopyEvent arugement</param>
        public void UpdateUIWithCopiedData(object sender, CopyFeaturesEventArgs<ECGDescription> e)
        {
            // The event args carry the copied description; RefreshUI applies it to the selected
            // ECG with both flags set to true.
            ECGDescription selectedCopiedEcg = e.CopiedECGDescription;
            //// Now refresh the information to UI.
            this.ECGSelected.RefreshUI(selectedCopiedEcg, true, true);

            //// For Eg: if configID of the luminaire is different from configID of the source file new configID will be updated to the UI
            //// So that configID or lumianireProductionData will programmed even if luminaire configuration has only that feature data
            if (!this.ECGSelected.ECGDescription.IsProgramming)
            {
                // When the selected ECG ends up not marked for programming, every ECG view model
                // is deselected, not only the selected one.
                foreach (ECGConfigurationVM ecgVM in this.ECGVMCollections)
                {
                    ecgVM.Selected = false;
                }
            }

            // The UI refresh runs before tracking restarts, so the OEM, lock and feature events
            // are rewired on the updated features before change detection resumes.
            this.RefreshLuminaireConfigurationInformation();
            this.StartChangeTracking();

            if (this.dialogPresenterVM.IsOpen)
            {
                this.dialogPresenterVM.IsOpen = false;
            }

            string messageUserAlert = string.Empty;
            // An empty message means nothing was adapted and the success box is shown; otherwise
            // the adapted parameters are listed in a warning with a request to check them. In the
            // success branch messageUserAlert is still empty, so the formatted text ends with two
            // line breaks.
            if (e.MessageToDisplay != string.Empty)
            {
                messageUserAlert = e.MessageToDisplay + Environment.NewLine + "Please check those parameter values before proceeding.";
                DialogService.Show(Properties.Resources.IDS_AdaptedParameters + Environment.NewLine + "They were adapted to the capabilities of the target ECG."
                    + Environment.NewLine + Environment.NewLine + messageUserAlert, Properties.Resources.IDS_CopyFeatures, MessageBoxButton.OK, MessageBoxImage.Warning);
            }
            else
            {
                DialogService.ShowCustom(string.Format(Properties.Resources.IDS_CopySuccess + Environment.NewLine + Environment.NewLine + "{0}", messageUserAlert), Properties.Resources.IDS_CopyFeatures, MessageBoxButtonType.Ok, MessageBoxType.Info);
            }
        }

        /// <summary>
        /// Determines whether this instance can be saved.
        /// </summary>
        /// <returns>True if this instance can be saved.</returns>
        public bool IsSaveAllowed()
        {
            // Order matters: the monitoring tab blocks saving first, then the model checks, then
            // the dialog state, and only then keyboard focus.
            if (this.ECGSelected != null && this.ECGSelected.SelectedItem.ToString() == "MonitoringDataView")
            {
                return false;
            }

            if (this.luminaireConfigurationDM is not null)
            {
                // With no ECG marked for programming there is nothing to save, e.g. two ECGs both
                // with IsProgramming false give false; an empty description list also gives false
                // because All is true on no elements.
                if (this.luminaireConfigurationDM.ECGDescriptions.All(x => !x.IsProgramming))
                {
                    return false;
                }
            }

            // A config ID that is programmed must be valid.
            if (this.luminaireConfigurationDM is not null && this.luminaireConfigurationDM.MetaData is not null && this.luminaireConfigurationDM.MetaData.ConfigID is not null && this.luminaireConfigurationDM.MetaData.ConfigID.IsProgramming == true && !ApplicationConstants.CheckValidConfigID(this.luminaireConfigurationDM.MetaData.ConfigID.ID))
            {
                return false;
            }

            // This would become true if user intended to go forward(Actions like Create New, Open Etc ...
            if (this.dialogPresenterVM != null && this.dialogPresenterVM.IsOpen)
            {
                return this.lastIsSaveAllowedStatus;
            }

            // The focused TextBox decides: a red border, checked by equality with Brushes.Red and
            // also by its string form to catch other red brush instances, or empty text makes
            // saving not allowed. The result is cached in lastIsSaveAllowedStatus for use while
            // dialogs are open.
            if (Keyboard.FocusedElement is System.Windows.Controls.TextBox txtbx)
            {
                if (txtbx.BorderBrush.Equals(System.Windows.Media.Brushes.Red))
                {
                    this.lastIsSaveAllowedStatus = false;
                }
                else if (txtbx.BorderBrush.ToString() == System.Windows.Media.Brushes.Red.ToString())
                {
                    this.lastIsSaveAllowedStatus = false;
                }
                else if (string.IsNullOrEmpty(txtbx.Text))
                {
                    this.lastIsSaveAllowedStatus = false;
                }
                else
                {
                    this.lastIsSaveAllowedStatus = true;
                }

                return this.lastIsSaveAllowedStatus;
            }

            // Any other focused element allows saving and leaves the cached status untouched.
            return true;
        }

        /// <summary>
        /// Opens the luminaire configuration.
        /// </summary>
        /// <param name="luminaireFileName">Name of the Luminaire file.</param>
        /// <returns>true if open operation is success.</returns>
        public OpenLuminaireConfigurationFileStatus OpenLuminaireConfiguration(string luminaireFileName)
        {
            try
            {
                // Stored so the LED-module conflict OK handler can reopen the same file once the
                // user has resolved the conflict.
                this.luminaireFileName = luminaireFileName;
                string[] lstExtractedFiles = null;
                //// after open dialog this varible will be set;
                this.ledModuleToBeSaved = null;

                // The first open passes true and a null LED module; the file is opened a second
                // time by OpenAndLoadLuminaireConfiguration with false and the resolved module.
                LuminaireConfiguration luminaireConfiguration = this.lumConfigBL.Open(luminaireFileName, ref lstExtractedFiles, ApplicationConstants.AppModes.Development, true, this.ledModuleToBeSaved);
                // Accepted: file versions 2 to 5, with every ECG description at version 4 or 5.
                // E.g. file version 3 with one ECG at version 3 returns UnknownVersion; file
                // version 6 fails the range check; version 5 is handled by the check below.
                if (luminaireConfiguration.Version != 5)
                {
                    if (luminaireConfiguration.Version <= 1 || luminaireConfiguration.Version > 4 ||
                        luminaireConfiguration.ECGDescriptions.Any(x => x.Version != 5 && x.Version != 4))
                    {
                        return OpenLuminaireConfigurationFileStatus.UnknownVersion;
                    }
                }

                if (luminaireConfiguration.Version == 5)
                {
                    if (luminaireConfiguration.ECGDescriptions.Any(x => x.Version != 5 && x.Version != 4))
                    {
                        return OpenLuminaireConfigurationFileStatus.UnknownVersion;
                    }
                }

                TWLEDModule ledModuleDataFromJson = null;
                TWLEDModuleAutoImportStatus ledModuleAutoImportStatus = TWLEDModuleAutoImportStatus.IsNewType;

                // The BL inspects the file's tunable-white LED module data and returns a status
                // plus the module, if any; with no module the open continues directly to the final
                // load.
                ledModuleAutoImportStatus = this.lumConfigBL.ValidateTunableWhiteLEDModuleData(luminaireFileName, out ledModuleDataFromJson);
                if (ledModuleDataFromJson is not null)
                {
                    this.ledModuleToBeSaved = ledModuleDataFromJson;

                    // A new module type is imported without asking; a failed import shows a
                    // message and ends the open with Failed before anything is loaded.
                    if (ledModuleAutoImportStatus == TWLEDModuleAutoImportStatus.IsNewType)
                    {
                        if (this.lumConfigBL.AutoImportLEDModule(this.ledModuleToBeSaved))
                        {
                            DialogService.Show(Properties.Resources.IDS_LEDModuleImportedSuccessfully, Properties.Resources.IDS_LEDModuleImport, MessageBoxButton.OK, MessageBoxImage.Information);
                        }
                        else
                        {
                            DialogService.Show(Properties.Resources.IDS_LEDModuleImportUnsuccessfull, Properties.Resources.IDS_LEDModuleImport, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                            return OpenLuminaireConfigurationFileStatus.Failed;
                        }
                    }
                    else if (ledModuleAutoImportStatus == TWLEDModuleAutoImportStatus.IDExistsButTypeMissmatch
                        || ledModuleAutoImportStatus == TWLEDModuleAutoImportStatus.IDNotExistButTypeMatch
                        || ledModuleAutoImportStatus == TWLEDModuleAutoImportStatus.IDNotExistAndTypeMissmatch)
                    {
                        // ID or type conflicts hand the decision to the conflict dialog, whose OK
                        // handler finishes the open. The status returned here reflects only
                        // whether the dialog could be shown, not whether the file was loaded.
                        this.twledModuleConflictVM.OKClicked -= this.TWLEDModuleConflictVM_OkClicked;
                        this.twledModuleConflictVM.OKClicked += this.TWLEDModuleConflictVM_OkClicked;
                        this.twledModuleConflictVM.CancelClicked -= this.TWLEDModuleConflictVM_CancelClicked;
                        this.twledModuleConflictVM.CancelClicked += this.TWLEDModuleConflictVM_CancelClicked;

                        return this.DisplayConflictDialog(ledModuleDataFromJson, ledModuleAutoImportStatus);
                    }
                }

                // No module, or a status not listed above, goes straight to the final open and
                // load with whatever module was resolved, possibly null.
                return this.OpenAndLoadLuminaireConfiguration(luminaireFileName, out lstExtractedFiles, this.ledModuleToBeSaved);
            }
            catch (Exception exception)
            {
                // Exceptions from the BL or the load are passed on to the caller; nothing is reset
                // here.
                throw exception;
            }
        }

        /// <summary>
        /// Opens the luminaire production configuration.
        /// </summary>
        /// <param name="productionFileName">Name of the production file.</param>
        /// <returns>true on success else false</returns>
        public OpenLuminaireConfigurationFileStatus OpenLuminaireProductionConfiguration(string productionFileName)
        {
            try
            {
                string[] lstExtractedFiles = null;
                // Kept in a field because the production conflict OK handler reopens this same
                // path after the user resolves an LED module conflict.
                this.luminaireProductionFileName = productionFileName;
                // This open serves only to read the production file's version; the extracted-file
                // list filled by this call is local and not kept.
                LuminaireDescription luminaireDescription = this.luminprodBL.Open(productionFileName, ref lstExtractedFiles, true);

                // Older production file versions are not supported
                if (luminaireDescription.Version <= 1)
                {
                    return OpenLuminaireConfigurationFileStatus.UnknownVersion;
                }

                // Versions 2 to 4 are converted; version 1 or lower returned UnknownVersion above,
                // and any version above 4 falls through to Failed at the end.
                if (luminaireDescription.Version <= 4)
                {
                    // This overload fills the lstExtractedFiles field, which
                    // CreateNewLuminaireConfiguration later searches for the luminaire image.
                    LuminaireConfiguration luminaireConfiguration = this.lumConfigBL.OpenProductionAsConfiguration(productionFileName, ref this.lstExtractedFiles);

                    // Every ECG description converted from a production file must be exactly
                    // version 4; any other value rejects the whole file.
                    if (luminaireConfiguration.ECGDescriptions.Any(x => x.Version != 4))
                    {
                        return OpenLuminaireConfigurationFileStatus.UnknownVersion;
                    }

                    TWLEDModule ledModuleDataFromProductionFile = null;
                    TWLEDModuleAutoImportStatus ledModuleAutoImportStatus = TWLEDModuleAutoImportStatus.IsNewType;

                    // LED module handling mirrors the luminaire open path but validates through
                    // the production BL and wires the production-specific conflict handlers.
                    ledModuleAutoImportStatus = this.luminprodBL.ValidateTunableWhiteLEDModuleData(productionFileName, out ledModuleDataFromProductionFile);
                    if (ledModuleDataFromProductionFile is not null)
                    {
                        this.ledModuleToBeSaved = ledModuleDataFromProductionFile;

                        if (ledModuleAutoImportStatus == TWLEDModuleAutoImportStatus.IsNewType)
                        {
                            if (this.lumConfigBL.AutoImportLEDModule(this.ledModuleToBeSaved))
                            {
                                  DialogService.Show(Properties.Resources.IDS_LEDModuleImportedSuccessfully, Properties.Resources.IDS_LEDModuleImport, MessageBoxButton.OK, MessageBoxImage.Information);
                            }
                            else
                            {
                                DialogService.Show(Properties.Resources.IDS_LEDModuleImportUnsuccessfull, Properties.Resources.IDS_LEDModuleImport, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                                return OpenLuminaireConfigurationFileStatus.Failed;
                            }
                        }
                        else if (ledModuleAutoImportStatus == TWLEDModuleAutoImportStatus.IDExistsButTypeMissmatch
                            || ledModuleAutoImportStatus == TWLEDModuleAutoImportStatus.IDNotExistButTypeMatch
                            || ledModuleAutoImportStatus == TWLEDModuleAutoImportStatus.IDNotExistAndTypeMissmatch)
                        {
                            this.twledModuleConflictVM.OKClicked -= this.TWLEDModuleConflictVM_ProductionFile_OkClicked;
                            this.twledModuleConflictVM.OKClicked += this.TWLEDModuleConflictVM_ProductionFile_OkClicked;
                            this.twledModuleConflictVM.CancelClicked -= this.TWLEDModuleConflictVM_ProductionFile_CancelClicked;
                            this.twledModuleConflictVM.CancelClicked += this.TWLEDModuleConflictVM_ProductionFile_CancelClicked;

                            return this.DisplayConflictDialog(ledModuleDataFromProductionFile, ledModuleAutoImportStatus);
                        }
                    }

                    // The config ID is made visible only if every ECG has some sub-device property
                    // named Bank1:ConfigID or ModelInfo-0:ConfigID; with no ECGs at all, All gives
                    // true.
                    this.isconfigIDVisible = luminaireConfiguration.ECGDescriptions.All(x => x.SubDevices.Any(y => y.PropertyList.Any(z => z.PgmName == "Bank1:ConfigID" || z.PgmName == "ModelInfo-0:ConfigID")));
                    // The converted data goes to the create-new dialog instead of being loaded, so
                    // the user saves it as a new luminaire file; Success is returned once that
                    // dialog call returns.
                    this.CreateNewLuminaireConfiguration(ConfigurationType.NewFromProduction, luminaireConfiguration.ECGDescriptions, luminaireConfiguration.MetaData);
                    LogBook.Add(LogCategory.Development, LogType.Info, "Luminaire Production file Opened: File Name:" + productionFileName);
                    return OpenLuminaireConfigurationFileStatus.Success;
                }

                return OpenLuminaireConfigurationFileStatus.Failed;
            }
            catch (Exception exception)
            {
                throw exception;
            }
            finally
            {
                // Clears any wait cursor on every exit, including early returns and exceptions.
                Mouse.OverrideCursor = null;
            }
        }

        /// <summary>
        /// Opens the ECG configuration.
        /// </summary>
        /// <param name="ecgConfigurationFileName">ecg description file</param>
        /// <returns>True is file is opened, false otherwise</returns>
        public bool OpenECGConfiguration(string ecgConfigurationFileName)
        {
            string[] lstExtractedFiles = null;
            // An ECG file is opened as a luminaire configuration; the extracted-file list stays
            // local, so no image lookup happens later.
            LuminaireConfiguration luminaireConfiguration = this.lumConfigBL.OpenECGFileAsConfiguration(ecgConfigurationFileName, ref lstExtractedFiles);
            // Rejected when the converted configuration's version is above 4 or any ECG
            // description is at version 1 or lower, e.g. file version 5 gives false after the
            // cursor is cleared.
            if (luminaireConfiguration.Version > 4 || luminaireConfiguration.ECGDescriptions.Any(x => x.Version <= 1))
            {
                Mouse.OverrideCursor = null;
                return false;
            }

            // Null metadata makes CreateNewLuminaireConfiguration skip the image lookup; true is
            // returned once the dialog call returns, whatever the user chose.
            this.CreateNewLuminaireConfiguration(ConfigurationType.NewFromLuminaire, luminaireConfiguration.ECGDescriptions, null);
            LogBook.Add(LogCategory.Development, LogType.Info, "ECG Configuration file Opened: File Name:" + ecgConfigurationFileName);
            Mouse.OverrideCursor = null;
            return true;
        }

        /// <summary>
        /// Programs the configuration.
        /// </summary>
        public void ProgramConfiguration()
        {
            // Same gate as production generation: protection warning, then partial-programming
            // warning; a cancel or a dialog left open clears this flag.
            this.isprogramconfiguration = true;

            // DeviceProtectionDialog
            DeviceProtectionDialogResult deviceProtectionDialogResult = DeviceProtectionDialogResult.ContinueAnyways;
            if (this.IsOemOrConfigLockFeatureSupportedAndNotSelectedForProgramming(this.luminaireConfigurationDM) && this.deviceProtectionDialogVM != null)
            {
                deviceProtectionDialogResult = this.deviceProtectionDialogVM.ShowDeviceProtectionWarningDialog();
            }

            if (deviceProtectionDialogResult == DeviceProtectionDialogResult.ContinueAnyways)
            {
                this.partialProgrammingWarningVM = new PartialProgrammingWarningVM(this.dialogPresenterVM, this.ECGVMCollections.ToList());
                if (this.partialProgrammingWarningVM.FeaturesNotSelected != null && this.partialProgrammingWarningVM.FeaturesNotSelected.Count > 0)
                {
                    this.partialProgrammingWarningVM.OkClicked -= this.PartialProgrammingWarningVM_OkClicked;
                    this.partialProgrammingWarningVM.OkClicked += this.PartialProgrammingWarningVM_OkClicked;
                    this.partialProgrammingWarningVM.CancelClicked -= this.PartialProgrammingWarningVM_CancelClicked;
                    this.partialProgrammingWarningVM.CancelClicked += this.PartialProgrammingWarningVM_CancelClicked;
                    this.partialProgrammingWarningVM.Title = Properties.Resources.IDS_Programing;
                    this.dialogPresenterVM.CurrentDialogView = this.partialProgrammingWarningVM;
                    this.dialogPresenterVM.IsOpen = true;

                    if (this.dialogPresenterVM.IsOpen)
                    {
                        this.isprogramconfiguration = false;
                        this.dialogPresenterVM.IsOpen = false;
                    }
                }
            }
            else
            {
                // Any result other than ContinueAnyways jumps to the OEM or configuration-lock
                // feature of the selected ECG and programs nothing.
                this.NavigateToOemOrConfigLockFeatureTab();
                return;
            }

            if (this.isprogramconfiguration)
            {
                if (this.CheckIfFileIsReadOnly())
                {
                    return;
                }

                // Unsaved projects are saved without reloading (last argument false); projects
                // with a file go through SaveLuminaireConfiguration. Either failure stops
                // programming before any interface is contacted.
                if (this.luminaireConfigurationDM != null && this.luminaireConfigurationDM.IsTempFile)
                {
                    if (!this.SaveLuminaireConfigurationAndLoad(this.luminaireConfigurationDM, string.Empty, false))
                    {
                        return;
                    }
                }
                else
                {
                    if (!this.SaveLuminaireConfiguration())
                    {
                        return;
                    }
                }

                // The static manager events are subscribed with remove-then-add so repeated runs
                // keep one subscription. UnRegisterProgrammingEvents drops them when a connect
                // fails, no interface matches, interface selection is cancelled, or the settings
                // dialog is about to open.
                ProgrammingInterfaceManager.ActiveProgrammerDetected -= this.ProgrammingInterfaceManager_ActiveProgrammerDetected;
                ProgrammingInterfaceManager.ActiveProgrammerDetected += this.ProgrammingInterfaceManager_ActiveProgrammerDetected;
                ProgrammingInterfaceManager.ConnectionFailed -= this.ProgrammingInterfaceManager_ConnectionFailed;
                ProgrammingInterfaceManager.ConnectionFailed += this.ProgrammingInterfaceManager_ConnectionFailed;

                List<ApplicationConstants.ProgInterfaceType> supportedInterfaceTypes = new List<ApplicationConstants.ProgInterfaceType>();
                // With several ECGs, DALI or DALI USB on the selected ECG reduces the list to Dali
                // alone; otherwise, and always for a single ECG, every interface type of the
                // selected ECG is used. E.g. DaliUsb plus one other type on two ECGs gives just
                // Dali.
                if (this.TotalECGs > 1)
                {
                    if (this.ECGSelected.ECGDescription.MetaData.InterfaceTypes.Contains(ApplicationConstants.ProgInterfaceType.Dali) || this.ECGSelected.ECGDescription.MetaData.InterfaceTypes.Contains(ApplicationConstants.ProgInterfaceType.DaliUsb))
                    {
                        //// If at least one ECG supports DALI, DALI is used.
                        supportedInterfaceTypes.Add(ApplicationConstants.ProgInterfaceType.Dali);
                    }
                    else
                    {
                        supportedInterfaceTypes.AddRange(this.ECGSelected.ECGDescription.MetaData.InterfaceTypes);
                    }
                }
                else
                {
                    supportedInterfaceTypes.AddRange(this.ECGSelected.ECGDescription.MetaData.InterfaceTypes);
                }

                //// Show any one preferred device if found
                if (ProgrammingInterfaceManager.IsPreferredDevicePresent(supportedInterfaceTypes.ToArray()))
                {
                    // A present preferred device is connected directly; a failed connect drops the
                    // events and ends the run, otherwise the next step comes from the
                    // ActiveProgrammerDetected or ConnectionFailed event subscribed above.
                    if (!ProgrammingInterfaceManager.ConnectPreferredDevice(supportedInterfaceTypes.ToArray()))
                    {
                        this.UnRegisterProgrammingEvents();
                        LogBook.Add(LogCategory.Device, LogType.Info, "Failed to connect preferred programming interface.");
                        return;
                    }
                }
                else
                {
                    //// Show available devices if only one is present connect and programming settings
                    //// dialog will open, Else show dialog box for selecting particular one
                    if (ProgrammingInterfaceManager.ValidProgrammingInterfaces != null)
                    {
                        // Filters the manager's interfaces to those matching the supported types
                        // through CompareInterfaceType; the query is lazy and is evaluated again
                        // by each Count() call below.
                        var validProgrammingInterfaces = ProgrammingInterfaceManager.ValidProgrammingInterfaces.Where(x => ApplicationHelper.CompareInterfaceType(x.InterfaceType, supportedInterfaceTypes.ToArray()));

                        // Exactly one match is connected directly; several open the selection
                        // dialog; none shows an error. A null interface list does nothing, and the
                        // subscribed events stay attached.
                        if (validProgrammingInterfaces.Count() == 1)
                        {
                            if (!ProgrammingInterfaceManager.Connect(validProgrammingInterfaces.First()))
                            {
                                this.UnRegisterProgrammingEvents();
                                LogBook.Add(LogCategory.Device, LogType.Info, "Failed to connect programming interface.");
                                return;
                            }
                        }
                        else if (validProgrammingInterfaces.Count() > 1)
                        {
                            this.ShowProgrammingInterfaceDialog(supportedInterfaceTypes.ToArray());
                        }
                        else if (validProgrammingInterfaces.Count() == 0)
                        {
                            this.UnRegisterProgrammingEvents();
                            // The no-programmer state is raised before the message box and lowered
                            // after it, so listeners see it only while the error is on screen.
                            ProgrammingInterfaceManager.RaiseNoProgrammerConnected(true);
                            DialogService.Show(Properties.Resources.IDS_NoInterfaceFound, Properties.Resources.IDS_Programing, MessageBoxButton.OK, MessageBoxImage.Error);
                            ProgrammingInterfaceManager.RaiseNoProgrammerConnected(false);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Saves the luminaire configuration.
        /// </summary>
        /// <returns>true if file is saved successfully</returns>
        public bool SaveLuminaireConfiguration()
        {
            // An unsaved project needs a file name, so it goes through the create-new dialog,
            // which returns false; a project with a file is written in place by SaveChanges.
            if (this.luminaireConfigurationDM.IsTempFile)
            {
                return this.CreateNewLuminaireConfiguration(ConfigurationType.NewFromUnsaved, this.luminaireConfigurationDM.ECGDescriptions, this.luminaireConfigurationDM.MetaData);
            }
            else
            {
                return this.SaveChanges();
            }
        }

        /// <summary>
        /// Saves the luminaire configuration as.
        /// </summary>
        public void SaveLuminaireConfigurationAs()
        {
            // Unsaved projects behave exactly as in Save and use the create-new dialog.
            if (this.luminaireConfigurationDM.IsTempFile)
            {
                this.CreateNewLuminaireConfiguration(ConfigurationType.NewFromUnsaved, this.luminaireConfigurationDM.ECGDescriptions, this.luminaireConfigurationDM.MetaData);
            }
            else
            {
                // A fresh save dialog view model each time, limited to *.osrtul files and starting
                // in the folder last stored in the registry, or the application default path.
                this.SaveFileVMInstance = new SaveFileVM();
                this.SaveFileVMInstance.Filter = "Luminaire Files(*.osrtul)|*.osrtul";
                this.SaveFileVMInstance.InitialDirectory = FilePathHandling.Instance.GetPathFromRegistry("FilePath", ApplicationConstants.ApplicationDefaultRegistryPath, ApplicationConstants.ApplicationDefaultPath);

                //// The config ID is appended to the proposed file name when it is programmed.
                if (this.luminaireConfigurationDM.MetaData.ConfigID != null && !string.IsNullOrWhiteSpace(this.luminaireConfigurationDM.MetaData.ConfigID.ID) && this.luminaireConfigurationDM.MetaData.ConfigID.IsProgramming)
                {
                    // The proposed name is the current file name with the config ID appended when
                    // that ID is non-blank and programmed; GetFileName keeps the extension, e.g.
                    // Lamp.osrtul with ID 12 gives Lamp.osrtul12.
                    this.SaveFileVMInstance.FileName = Path.GetFileName(this.LuminaireFileName) + this.luminaireConfigurationDM.MetaData.ConfigID.ID;
                }
                else
                {
                    this.SaveFileVMInstance.FileName = Path.GetFileName(this.LuminaireFileName);
                }

                // Setting IsOpen true then false shows the dialog; Result and Data are read only
                // after the second assignment.
                this.SaveFileVMInstance.IsOpen = true;
                this.SaveFileVMInstance.IsOpen = false;
                if (this.SaveFileVMInstance.Result == DialogNewVM.DialogResult.OK)
                {
                    string newFileName = this.SaveFileVMInstance.Data.ToString();

                    // if image not in project folder it copy it else do nothing
                    if (!object.Equals(newFileName, this.LuminaireFileName))
                    {
                        // For a new path the image is copied into the image folder named after the
                        // new file before the file name switches, so the derived LuminaireImage
                        // still resolves against the old project while it is copied.
                        this.CopyImageToAppFolder(this.LuminaireImage, Path.GetFileNameWithoutExtension(newFileName));

                        this.LuminaireFileName = newFileName;
                    }
                    // The chosen folder becomes the start folder for later file dialogs, then the
                    // model is written to the new path.
                    FilePathHandling.Instance.SetPathToRegistry(Path.GetDirectoryName(this.SaveFileVMInstance.Data.ToString()), "FilePath", ApplicationConstants.ApplicationDefaultRegistryPath);
                    this.SaveChanges();

                    // NewConfigurationLoaded is raised after SaveChanges whatever its result, so
                    // listeners pick up the new file name.
                    if (this.NewConfigurationLoaded != null)
                    {
                        this.NewConfigurationLoaded();
                    }
                }
            }
        }

        /// <summary>
        /// Perform application specific tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        public void Dispose()
        {
            // Delegates to Dispose(bool) with true; only managed members are released.
            this.Dispose(true);
        }

        /// <summary>
        /// Compares the configuration.
        /// </summary>
        public void CompareConfiguration()
        {
            try
            {
                // A new comparison view model per call, with a minimum size of 500 by 400,
                // computes the differences for the loaded model before it is shown.
                this.compareConfigurationStatusVM = new CompareConfigurationStatusVM(this.dialogPresenterVM, ApplicationConstants.AppModes.Development);
                this.compareConfigurationStatusVM.MinHeight = 400;
                this.compareConfigurationStatusVM.MinWidth = 500;
                this.compareConfigurationStatusVM.CompareConfigurationShowdifference(this.luminaireConfigurationDM);

                // Any dialog still open is closed first so the comparison becomes the presenter's
                // current view.
                if (this.dialogPresenterVM.IsOpen)
                {
                    this.dialogPresenterVM.IsOpen = false;
                }

                this.dialogPresenterVM.CurrentDialogView = this.compareConfigurationStatusVM;
                this.dialogPresenterVM.IsOpen = true;
                this.dialogPresenterVM.IsOpen = false;
            }
            catch
            {
                // On failure the presenter is closed before the exception is rethrown, so a
                // half-shown dialog does not stay open.
                this.dialogPresenterVM.IsOpen = false;
                throw;
            }
        }

        /// <summary>
        /// Forces the closing current project.
        /// </summary>
        public void ForceClosingCurrentProject()
        {
            try
            {
                // Same state reset as CloseProjectConfirmed but with no prompts at all; exceptions
                // are logged and not rethrown.
                LogBook.Add(LogCategory.Development, LogType.Info, "Luminaire Configuration Closed : File Name:" + this.LuminaireFileName);
                // Resetting the cached save status to true keeps a later IsSaveAllowed call made
                // during a dialog from returning a value left over from this project.
                this.lastIsSaveAllowedStatus = true;
                this.ecgSelected = null;
                this.ecgVMCollections = null;
                this.luminaireConfigurationDM = null;
                this.isLoadedSuccessfully = false;
                this.RaiseCloseLuminaireConfiguration();
            }
            catch (Exception exception)
            {
                LogBook.Add(LogCategory.Development, LogType.Info, exception.Message + this.LuminaireFileName);
            }
        }

        /// <summary>
        /// Determines whether this instance [can be Programmed].
        /// </summary>
        /// <returns>
        ///   <c>true</c> if this instance [can be Programmed]; otherwise, <c>false</c>.
        /// </returns>
        internal bool CanBeProgrammed()
        {
            // Needs both a model and a selected ECG, plus at least one ECG marked for programming;
            // an empty description list gives false because All is true on no elements.
            if (this.luminaireConfigurationDM != null && this.ECGSelected != null)
            {
                if (this.luminaireConfigurationDM.ECGDescriptions.All(x => !x.IsProgramming))
                {
                    return false;
                }

                return true;
            }
            else
            {
                return false;
            }
        }
        #endregion Public method

        #region Private methods

        /// <summary>
        /// Disposes the specified disposing.
        /// </summary>
        /// <param name="disposing">if set to <c>true</c> [disposing].</param>
        protected virtual void Dispose(bool disposing)
        {
            // Only managed members are released. The business-logic objects come from the
            // constructor, while the view models exist only if their dialogs were used, hence the
            // null checks before each Dispose call.
            if (disposing)
            {
                // Free other state (managed objects).
                this.lastIsSaveAllowedStatus = true;
                if (this.compareConfigurationStatusVM != null)
                {
                    this.compareConfigurationStatusVM.Dispose();
                }

                if (this.luminaireInfoVM != null)
                {
                    this.luminaireInfoVM.Dispose();
                }

                if (this.createNewLuminaireVM != null)
                {
                    this.createNewLuminaireVM.Dispose();
                }

                if (this.lumConfigBL != null)
                {
                    this.lumConfigBL.Dispose();
                }

                if (this.luminprodBL != null)
                {
                    this.luminprodBL.Dispose();
                }

                if (this.genrateProductionVM != null)
                {
                    this.genrateProductionVM.Dispose();
                }
            }
        }

        /// <summary>
        /// Saves the changes.
        /// </summary>
        /// <returns>true if save successfully</returns>
        private bool SaveChanges()
        {
            //// Update All Feature data before saving configuration
            this.UpdateAllFeatureDataBeforeSaveConfiguration(true);

            // The image path is derived the same way as in the LuminaireImage getter and passed to
            // the BL save as a single-element array.
            string filepath = ApplicationConstants.GetImagePathFromName(this.luminaireConfigurationDM.MetaData.LuminaireImage, Path.GetFileNameWithoutExtension(this.LuminaireFileName));
            string[] destinationImage = new string[] { filepath };

            bool configSaved = this.lumConfigBL.Save(this.luminaireConfigurationDM, this.LuminaireFileName, ApplicationConstants.AppModes.Development, destinationImage);
            // On success DataSaved is raised. On failure with a write-protected, non-blank path, a
            // dirty model shows the write-protection error and returns false, while an unchanged
            // model returns true since there is nothing to write.
            if (configSaved)
            {
                this.RaiseDataSaved();
            }
            else if (!string.IsNullOrWhiteSpace(this.LuminaireFileName) && ApplicationConstants.CheckFileIsReadOnly(this.LuminaireFileName))
            {
                // continue anyway - Notify a user about read only issue
                if (this.IsDataChanged)
                {
                    DialogService.Show("Saving luminaire configuration file failed, because the file is write protected.", "Tuner4TRONIC Development", MessageBoxButton.OK, MessageBoxImage.Error);
                }
                else
                {
                    return true;
                }
            }
            else
            {
                // Any other failure shows a generic error, and the final return carries false.
                DialogService.Show("Saving luminaire configuration file failed.", "Tuner4TRONIC Development", MessageBoxButton.OK, MessageBoxImage.Error);
            }

            return configSaved;
        }

        /// <summary>
        /// Updates the feature before save configuration.
        /// It will check all the currect opened tabs and updates the features in it while saving the Configuration File.
        /// </summary>
        /// <param name="checkIfConfigurationIsTempFile">If set to true it will update only the data of tempfile(Newly created file).
        /// else it will update all the currently opened ECG Feature's data</param>
        private void UpdateAllFeatureDataBeforeSaveConfiguration(bool checkIfConfigurationIsTempFile = false)
        {
            if (this.ECGSelected != null && this.ECGSelected.ECGFeaturesVMCollection != null && this.ECGSelected.ECGFeaturesVMCollection.Any())
            {
                if (checkIfConfigurationIsTempFile && this.luminaireConfigurationDM != null)
                {
                    if (!this.luminaireConfigurationDM.IsTempFile)
                    {
                        return;
                    }
                }
            }
        }

        private void ShowConnectionFailedMessage()
        {
            // An active programmer that reports itself not Accessible gets the interface-specific
            // message; anything else, including no active programmer at all, gets the generic
            // connection failure.
            if (ProgrammingInterfaceManager.ActiveProgrammer is not null && !ProgrammingInterfaceManager.ActiveProgrammer.Accessible)
            {
                DialogService.Show(Properties.Resources.IDS_FailedToConnectPI, Properties.Resources.IDS_Programing, MessageBoxButton.OK, MessageBoxImage.Error);
            }
            else
            {
                DialogService.Show(Properties.Resources.IDS_FailedToConnect, Properties.Resources.IDS_Programing, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void PartialProgrammingWarningVM_CancelClicked(object sender, EventArgs e)
        {
            if (this.dialogPresenterVM != null)
            {
                // Clears both flags because the same warning dialog guards production generation
                // and programming; each caller checks its own flag once the dialog returns.
                this.isgenerateproduction = false;
                this.isprogramconfiguration = false;
                this.dialogPresenterVM.IsOpen = false;
            }
        }

        private void PartialProgrammingWarningVM_OkClicked(object sender, EventArgs e)
        {
            // OK only closes the dialog; the flags stay true, so the waiting caller continues with
            // saving and the next step.
            this.dialogPresenterVM.IsOpen = false;
        }

        private bool CanLuminaireInfoDialogExecuted()
        {
            if (this.ECGVMCollections != null)
            {
                // Any feature of any ECG showing the error icon disables the info command; with no
                // collection loaded the command stays enabled.
                if (this.ECGVMCollections.Any(x => x.ECGFeaturesVMCollection.Any(y => y.FeatureStateIcon == ResourceHandler.GetCommonImagePath("Action_Error_48x48.png"))))
                {
                    return false;
                }
            }

            return true;
        }

        private bool CanCloseProjectCommandExecuted()
        {
            return true;
        }

        private void ClearGlobalProgramSettingsData()
        {
            // Resets the application-wide programming settings whenever a configuration is loaded,
            // so one project's choices do not carry into the next: first and single programming
            // on, lock, lock settings and parameter verification off, unlock code empty.
            ApplicationVariables.ProgramSettings.FirstProgrammingSelected = true;
            ApplicationVariables.ProgramSettings.LockStatus = false;
            ApplicationVariables.ProgramSettings.UnlockCode = string.Empty;
            ApplicationVariables.ProgramSettings.IsVerifyParameters = false;
            ApplicationVariables.ProgramSettings.EnableSingleProgramming = true;
            ApplicationVariables.ProgramSettings.LockSettings = false;
        }

        /// <summary>
        /// Closes the programming interface connection.
        /// </summary>
        private void ClosePIConnection()
        {
            // The manager events are detached first, then the static programming interface manager
            // is reset with true.
            this.UnRegisterProgrammingEvents();
            ProgrammingInterfaceManager.Reset(true);
        }

        /// <summary>
        /// Copies the image to application folder.
        /// </summary>
        /// <param name="filepath">The path of image file.</param>
        /// <param name="projectFileName">The name of the project file.</param>
        private void CopyImageToAppFolder(string filepath, string projectFileName)
        {
            try
            {
                // A null or empty path does nothing.
                if (string.IsNullOrEmpty(filepath))
                {
                    return;
                }

                // The default image goes to the shared LuminaireImages folder; any other image
                // goes to a subfolder named after the project, e.g. project Lamp uses
                // LuminaireImages\Lamp. An existing file of the same name is never overwritten.
                if (filepath == ApplicationConstants.GetDefaultImagePath())
                {
                    //// To create an image for default, create file in application directory
                    string destinationPath = Syrovio.Tools.OS.Path.GetFolderApplicationUserData("SYROVIO", Path.Combine("T4T Development", "LuminaireImages"), true);
                    if (!File.Exists(Path.Combine(destinationPath, Path.GetFileName(filepath))))
                    {
                        File.Copy(filepath, Path.Combine(destinationPath, Path.GetFileName(filepath)));
                    }
                }
                else
                {
                     string destinationPath = Syrovio.Tools.OS.Path.GetFolderApplicationUserData("SYROVIO", Path.Combine("T4T Development", "LuminaireImages", projectFileName), true);

                    // Copying files
                    if (!File.Exists(Path.Combine(destinationPath, Path.GetFileName(filepath))))
                    {
                        File.Copy(filepath, Path.Combine(destinationPath, Path.GetFileName(filepath)));
                    }
                }
            }
            catch (Exception exception)
            {
                // Copy failures are logged as warnings and swallowed, so saving or loading goes on
                // without the image.
                LogBook.Add(LogCategory.General, LogType.Warning, "Copy image in appFolder is failed.");
                LogBook.Add(LogType.Warning, exception);
            }
        }

        /// <summary>
        /// Handles CancelClicked event of the CreateNewLuminaireVM control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void CreateNewLuminaireVM_CancelClicked(object sender, EventArgs e)
        {
            if (this.dialogPresenterVM != null)
            {
                this.dialogPresenterVM.IsOpen = false;
            }
        }

        /// <summary>
        /// Handles OkClicked event of the CreateNewLuminaireVM control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="LuminaireConfigurationEventArgs"/> instance containing the event data.</param>
        private void CreateNewLuminaireVM_OkClicked(object sender, LuminaireConfigurationEventArgs e)
        {
            try
            {
                // NewFromUnsaved results update the live model through LuminaireInfoVM_OkClicked;
                // every other type writes a new file from the event's configuration and loads it.
                if (e.ConfigType == ConfigurationType.NewFromUnsaved)
                {
                    this.LuminaireInfoVM_OkClicked(sender, e);
                }
                else
                {
                    this.SaveLuminaireConfigurationAndLoad(e.LuminaireConfiguration, e.LuminaireFileName);
                }
            }
            catch (Exception exception)
            {
                // Any exception shows the create-failed message and is logged instead of
                // propagating back into the dialog.
                DialogService.Show(Properties.Resources.IDS_CreateLuminaireFileFailed, "Tuner4TRONIC Development", MessageBoxButton.OK, MessageBoxImage.Error);
                LogBook.Add(LogCategory.General, LogType.Warning, Properties.Resources.IDS_CreateLuminaireFileFailed);
                LogBook.Add(LogType.Warning, exception);
            }
        }

        /// <summary>
        /// Saves the luminaire configuration and load.
        /// </summary>
        /// <param name="luminaireConfiguration">The luminaire configuration.</param>
        /// <param name="fileName">Name of the file.</param>
        /// <returns>returns true if file is saved else false</returns>
        private bool SaveLuminaireConfigurationAndLoad(ILuminaire luminaireConfiguration, string fileName, bool filetobeloaded = true)
        {
            try
            {
                // The presenter is closed first because this is reached from dialog OK handlers
                // while the dialog is still shown.
                if (this.dialogPresenterVM != null)
                {
                    this.dialogPresenterVM.IsOpen = false;
                }

                //// Copy image to Application data folder
                if (luminaireConfiguration.MetaData != null && luminaireConfiguration.MetaData.LuminaireImage != null)
                {
                    // The image is copied into the folder named after the target file, then the
                    // metadata keeps only the file name, e.g. C:\img\a.png becomes a.png. With an
                    // empty fileName, as from OpenLuminaireConfiguration(ECGDescription), the
                    // project part of the folder is empty.
                    this.CopyImageToAppFolder(luminaireConfiguration.MetaData.LuminaireImage, Path.GetFileNameWithoutExtension(fileName));

                    //// Update only Image Name instead of full path
                    luminaireConfiguration.MetaData.LuminaireImage = Path.GetFileName(luminaireConfiguration.MetaData.LuminaireImage);
                }

                string filepath = ApplicationConstants.GetImagePathFromName(luminaireConfiguration.MetaData.LuminaireImage, Path.GetFileNameWithoutExtension(fileName));
                string[] destinationImage = new string[] { filepath };

                // A non-blank but invalid config ID only produces an information message; saving
                // still goes ahead with that ID.
                if (luminaireConfiguration.MetaData.ConfigID != null && !string.IsNullOrWhiteSpace(luminaireConfiguration.MetaData.ConfigID.ID) && !ApplicationConstants.CheckValidConfigID(luminaireConfiguration.MetaData.ConfigID.ID))
                {
                    DialogService.Show(Properties.Resources.IDS_InvalidConfig, Properties.Resources.IDS_NewFromLuminaire, MessageBoxButton.OK, MessageBoxImage.Information);
                }

                this.UpdateAllFeatureDataBeforeSaveConfiguration(true);
                // A failed save is logged, shown as an error and returns false without loading
                // anything.
                if (!this.lumConfigBL.Save(luminaireConfiguration as LuminaireConfiguration, fileName, ApplicationConstants.AppModes.Development, destinationImage))
                {
                    LogBook.Add(LogCategory.General, ApplicationConstants.Logtype, "Saving luminaire configuration file failed.");
                    DialogService.Show("Saving luminaire configuration file failed.", "Tuner4TRONIC Development", MessageBoxButton.OK, MessageBoxImage.Error);
                    return false;
                }
                else
                {
                    bool isLuminaireConfigurationLoaded = true;
                    // With filetobeloaded false, as in ProgramConfiguration, the model is written
                    // but not reloaded, and the step counts as loaded.
                    if (filetobeloaded)
                    {
                        isLuminaireConfigurationLoaded = this.LoadLuminaireConfiguration(luminaireConfiguration as LuminaireConfiguration, fileName);
                    }

                    if (!isLuminaireConfigurationLoaded)
                    {
                        LogBook.Add(LogCategory.Device, ApplicationConstants.Logtype, "Failed to load configuration");
                        DialogService.Show(Properties.Resources.IDS_FailedToLoad, Properties.Resources.IDS_NewFromLuminaire, MessageBoxButton.OK, MessageBoxImage.Warning);
                        return false;
                    }
                    // Navigation back to this view happens only after the save and the optional
                    // load both succeed.
                    NavigationService.NavigateTo(this); ////Navigate back to luminaireconfigurationview menu page
                    return true;
                }
            }
            catch (Exception ex)
            {
                // Exceptions, including those rethrown by LoadLuminaireConfiguration, are logged
                // and turned into false.
                LogBook.Add(LogCategory.General, ApplicationConstants.Logtype, ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Handles CancelClicked event of the GenrateProductionVM control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void GenrateProductionVM_CancelClicked(object sender, EventArgs e)
        {
            if (this.dialogPresenterVM != null)
            {
                this.dialogPresenterVM.IsOpen = false;
            }
        }

        /// <summary>
        /// Handles GenrateClicked event of the GenrateProductionVM control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void GenrateProductionVM_GenrateClicked(object sender, EventArgs e)
        {
            if (this.dialogPresenterVM != null)
            {
                this.dialogPresenterVM.IsOpen = false;
            }
        }

        private void ImageHandlingOnOPenConfiguration(string luminaireFileName, string[] lstExtractedFiles, LuminaireConfiguration luminaireConfigurationDM)
        {
            // Does nothing when no files were extracted.
            if (lstExtractedFiles != null && lstExtractedFiles.Count() > 0)
            {
                string luminaireImageName = luminaireConfigurationDM.MetaData.LuminaireImage;
                string extractedluminaireImagePath = string.Empty;

                //// Getting image path from extracted files
                if (lstExtractedFiles.Any(x => Path.GetFileName(x).Equals(luminaireImageName)))
                {
                    // Exact name match first, then a match after decoding %20, as in
                    // CreateNewLuminaireConfiguration; with no match the path is null, and
                    // File.Exists(null) is false, so the rest is skipped.
                    extractedluminaireImagePath = lstExtractedFiles.Where(x => Path.GetFileName(x).Equals(luminaireImageName)).FirstOrDefault();
                }
                else
                {
                    extractedluminaireImagePath = lstExtractedFiles.Where(x => Path.GetFileName(x).Replace("%20", " ").Equals(luminaireImageName)).FirstOrDefault();
                }

                if (File.Exists(extractedluminaireImagePath))
                {
                    string extractedImagefolder = Path.GetDirectoryName(extractedluminaireImagePath);
                    // The extracted file is renamed to the name stored in metadata when no file of
                    // that name exists yet, then copied into the project image folder; otherwise
                    // the extracted file itself is copied.
                    string moveluminairImagepath = Path.Combine(extractedImagefolder, luminaireImageName);

                    // Name "LuminaireImage.png" which was copied from .ttl has been changed to selected name. e.g. ModelNr.png/ UserDefined.png
                    if (!File.Exists(moveluminairImagepath))
                    {
                        File.Move(extractedluminaireImagePath, moveluminairImagepath);
                        this.CopyImageToAppFolder(moveluminairImagepath, Path.GetFileNameWithoutExtension(luminaireFileName));
                    }
                    else
                    {
                        this.CopyImageToAppFolder(extractedluminaireImagePath, Path.GetFileNameWithoutExtension(luminaireFileName));
                    }

                    // Deleteing the extractdfolder after getting the images.
                    if (Directory.Exists(extractedImagefolder))
                    {
                        // The whole extraction folder is deleted recursively once the image has
                        // been copied out of it.
                        Directory.Delete(extractedImagefolder, true);
                    }
                }
            }
        }

        /// <summary>
        /// Loads the luminaire configuration.
        /// </summary>
        /// <param name="luminaireConfiguration">The luminaire configuration.</param>
        /// <param name="luminaireFileName">Name of the luminaire file.</param>
        private bool LoadLuminaireConfiguration(LuminaireConfiguration luminaireConfiguration, string luminaireFileName)
        {
            try
            {
                // The wait cursor is set through the dispatcher; this method clears it only on
                // failure.
                this.Dispatcher.Invoke(new Action(() =>
                {
                    Mouse.OverrideCursor = Cursors.Wait;
                }));

                // A null model or a null description list returns false without touching the
                // current project's state.
                if (luminaireConfiguration == null)
                {
                    return false;
                }

                if (luminaireConfiguration.ECGDescriptions == null)
                {
                    return false;
                }

                // From here the old project is replaced: model, file name, selection and
                // collection are reset and the global programming settings cleared before any ECG
                // view model is built.
                this.luminaireConfigurationDM = luminaireConfiguration;
                this.duplexCommunicator.ClearList();

                this.LuminaireFileName = luminaireFileName;
                this.ECGSelected = null;
                this.ECGVMCollections = null;
                this.ClearGlobalProgramSettingsData();

                // After the reset above the field is null, so a new collection is created here.
                if (this.ecgVMCollections == null)
                {
                    this.ecgVMCollections = new ObservableCollection<ECGConfigurationVM>();
                }
                else
                {
                    this.ecgVMCollections.Clear();
                }

                foreach (ECGDescription ecgDescriptionCurrentObject in luminaireConfiguration.ECGDescriptions)
                {
                    // Checking whether DeviceType is always 0 for DDF Files
                    if (ecgDescriptionCurrentObject.DaliProperties != null && ecgDescriptionCurrentObject.DaliProperties.PropertyList != null)
                    {
                        // A DALI property list where some entry has a DeviceType but none equals
                        // "0" is rejected with InvalidDDFileException; lists with no DeviceType at
                        // all pass. E.g. types {"6"} throw, while {"0","6"} pass.
                        if (ecgDescriptionCurrentObject.DaliProperties.PropertyList.Any(x => x.DeviceType != null))
                        {
                            if (!ecgDescriptionCurrentObject.DaliProperties.PropertyList.Any(x => x.DeviceType == "0"))
                            {
                                throw new InvalidDDFileException(Properties.Resources.IDS_InvalidDALIProperties);
                            }
                        }
                    }

                    // Each ECG gets a view model bound to IsSaveAllowed, the whole model and the
                    // file name, in the order of the description collection.
                    ECGConfigurationVM ecgConfigVM = new ECGConfigurationVM(ecgDescriptionCurrentObject, () => { return this.IsSaveAllowed(); }, true, luminaireConfiguration, this.LuminaireFileName);
                    this.ecgVMCollections.Add(ecgConfigVM);
                }

                // The first ECG is selected through the field, bypassing the ECGSelected setter's
                // logging and summary refresh; the refresh that follows announces the change.
                if (this.ecgVMCollections.Count > 0)
                {
                    this.ecgSelected = this.ecgVMCollections[0];
                }

                this.RefreshLuminaireConfigurationInformation();
                // Change tracking starts only after all view models exist and the refresh has
                // rewired their events.
                this.StartChangeTracking();
            }
            catch (Exception)
            {
                // On any exception the project-closed event is raised, the cursor cleared and the
                // model dropped before rethrowing, leaving this object in the closed state.
                this.RaiseCloseLuminaireConfiguration();
                this.Dispatcher.Invoke(new Action(() =>
                {
                    Mouse.OverrideCursor = null;
                }));

                this.isLoadedSuccessfully = false;
                this.luminaireConfigurationDM = null;
                throw;
            }

            // Success marks the project loaded and resets the cached save status before
            // NewConfigurationLoaded fires.
            this.isLoadedSuccessfully = true;
            this.lastIsSaveAllowedStatus = true;

            if (this.NewConfigurationLoaded != null)
            {
                this.NewConfigurationLoaded();
            }

            return true;
        }

        private void LuminaireConfigurationVM_LockStatusChanged(object sender, EventArgs e)
        {
            this.SynchronizeLockStatus();
        }

        private void LuminaireConfigurationVM_MasterorServiceKeyChanged(object sender, EventArgs e)
        {
            this.SynchronizeMasterKeyandServiceKeyValue();
        }

        private void LuminaireConfigurationVM_SynchronizePartialProgrammingValue(object sender, EventArgs e)
        {
            this.SynchronizePartialProgrammingValue();
        }

        private void SynchronizeLockStatus()
        {
            // Runs only with more than one ECG and a selection: the selected ECG's OEM values
            // (partial programming, code, lock) are copied to every ECG's OEM feature, the
            // selected one included.
            if (this.ECGVMCollections != null && this.ECGVMCollections.Count > 1 && this.ECGSelected != null)
            {
                var oemVMEcg = this.ECGSelected.ECGFeaturesVMCollection.Where(x => x is OEMCodeVM).FirstOrDefault();
                if (oemVMEcg != null)
                {
                    foreach (ECGConfigurationVM ecgVM in this.ECGVMCollections)
                    {
                        // While each target's values are written, its LockStatusChanged handler is
                        // detached and added again afterwards, so any LockStatusChanged raised by
                        // these writes is not handled here; IsOEMupdated is set before the copy.
                        var ecgVMCollection = ecgVM.ECGFeaturesVMCollection.Where(x => x is OEMCodeVM).FirstOrDefault();
                        if (ecgVMCollection != null)
                        {
                            ((OEMCodeVM)ecgVMCollection).LockStatusChanged -= this.LuminaireConfigurationVM_LockStatusChanged;
                            ((OEMCodeVM)ecgVMCollection).IsOEMupdated = true;
                            ((OEMCodeVM)ecgVMCollection).PartialProgramming = ((OEMCodeVM)oemVMEcg).PartialProgramming;
                            ((OEMCodeVM)ecgVMCollection).OEMCode = ((OEMCodeVM)oemVMEcg).OEMCode;
                            ((OEMCodeVM)ecgVMCollection).OEMLock = ((OEMCodeVM)oemVMEcg).OEMLock;
                            ((OEMCodeVM)ecgVMCollection).LockStatusChanged += this.LuminaireConfigurationVM_LockStatusChanged;
                        }
                    }
                }
            }
        }

        private void SynchronizeMasterKeyandServiceKeyValue()
        {
            // With no collection there is nothing to synchronize.
            if (this.ECGVMCollections == null)
            {
                return;
            }

            // With several ECGs, the selected ECG's master key option and four master key parts,
            // plus the service key option and four parts, are copied to every ECG's
            // configuration-lock feature, and IsMasterAndServiceKeySameinBothECGs is set true.
            if (this.ECGVMCollections.Count > 1 && this.ECGSelected != null)
            {
                var configurationLock = this.ECGSelected.ECGFeaturesVMCollection.Where(x => x is ConfigurationLockVM).FirstOrDefault();
                if (configurationLock != null)
                {
                    foreach (ECGConfigurationVM ecgVM in this.ECGVMCollections)
                    {
                        // The MasterorServiceKeyChanged handler is detached during the writes and
                        // added again afterwards, so changes raised by them are not handled here.
                        var ecgVMCollection = ecgVM.ECGFeaturesVMCollection.Where(x => x is ConfigurationLockVM).FirstOrDefault();
                        if (ecgVMCollection != null)
                        {
                            ((ConfigurationLockVM)ecgVMCollection).MasterorServiceKeyChanged -= this.LuminaireConfigurationVM_MasterorServiceKeyChanged;
                            ((ConfigurationLockVM)ecgVMCollection).IsMasterAndServiceKeySameinBothECGs = true;
                            ((ConfigurationLockVM)ecgVMCollection).IsMasterKeyOptionIsChecked = ((ConfigurationLockVM)configurationLock).IsMasterKeyOptionIsChecked;
                            ((ConfigurationLockVM)ecgVMCollection).MasterKeyValue1 = ((ConfigurationLockVM)configurationLock).MasterKeyValue1;
                            ((ConfigurationLockVM)ecgVMCollection).MasterkeyValue2 = ((ConfigurationLockVM)configurationLock).MasterkeyValue2;
                            ((ConfigurationLockVM)ecgVMCollection).MasterkeyValue3 = ((ConfigurationLockVM)configurationLock).MasterkeyValue3;
                            ((ConfigurationLockVM)ecgVMCollection).MasterkeyValue4 = ((ConfigurationLockVM)configurationLock).MasterkeyValue4;
                            ((ConfigurationLockVM)ecgVMCollection).SetServiceKeyValue(((ConfigurationLockVM)configurationLock).IsServiceKeyOptionIsChecked, ((ConfigurationLockVM)configurationLock).ServiceKeyValue1, ((ConfigurationLockVM)configurationLock).ServiceKeyValue2, ((ConfigurationLockVM)configurationLock).ServiceKeyValue3, ((ConfigurationLockVM)configurationLock).ServiceKeyValue4);
                            ((ConfigurationLockVM)ecgVMCollection).MasterorServiceKeyChanged += this.LuminaireConfigurationVM_MasterorServiceKeyChanged;
                        }
                    }
                }
            }
            else if (this.ECGSelected != null)
            {
                // A single ECG only clears IsMasterAndServiceKeySameinBothECGs on its own
                // configuration-lock feature.
                var configurationLock = this.ECGSelected.ECGFeaturesVMCollection.Where(x => x is ConfigurationLockVM).FirstOrDefault();
                if (configurationLock != null)
                {
                    ((ConfigurationLockVM)configurationLock).IsMasterAndServiceKeySameinBothECGs = false;
                }
            }
        }

        /// <summary>
        /// Synchronizes the partial programming value.
        /// </summary>
        private void SynchronizePartialProgrammingValue()
        {
            // Copies the selected ECG's OEM Selected flag to the other ECGs, but only where both
            // OEM features are marked IsCurrentECGSelectedForProgramming; the rest keep their own
            // value.
            if (this.ECGVMCollections != null && this.ECGVMCollections.Count > 1 && this.ECGSelected != null)
            {
                var oemVMEcg = this.ECGSelected.ECGFeaturesVMCollection.Where(x => x is OEMCodeVM).FirstOrDefault();
                if (oemVMEcg != null)
                {
                    foreach (ECGConfigurationVM ecgVM in this.ECGVMCollections)
                    {
                        // The SynchronizePartialProgrammingValue handler is detached around the
                        // write and added again, so the write is not handled here.
                        var ecgVMCollection = ecgVM.ECGFeaturesVMCollection.Where(x => x is OEMCodeVM).FirstOrDefault();
                        if (ecgVMCollection != null)
                        {
                            ((OEMCodeVM)ecgVMCollection).SynchronizePartialProgrammingValue -= this.LuminaireConfigurationVM_SynchronizePartialProgrammingValue;
                            if (((OEMCodeVM)ecgVMCollection).IsCurrentECGSelectedForProgramming && ((OEMCodeVM)oemVMEcg).IsCurrentECGSelectedForProgramming)
                            {
                                ((OEMCodeVM)ecgVMCollection).Selected = ((OEMCodeVM)oemVMEcg).Selected;
                            }

                            ((OEMCodeVM)ecgVMCollection).SynchronizePartialProgrammingValue += this.LuminaireConfigurationVM_SynchronizePartialProgrammingValue;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Assign the event to data object when change is detected.
        /// Raise any event which needs to happen when there is any change detected
        /// </summary>
        private void LuminaireConfigurationDM_ChangeDetected()
        {
            // Forwards model changes to DataChanged; subscribed in StartChangeTracking.
            if (this.DataChanged != null)
            {
                this.DataChanged();
            }
        }

        private void CloseProject()
        {
            try
            {
                // A running automatic log has to be dealt with first: Yes stops it and the close
                // continues, No cancels the close.
                if (this.IsAutomaticLogIsInProgress())
                {
                    if (this.IsAutomaticLogToBeTerminated())
                    {
                        this.ECGSelected.MonitoringFeatureVM.StopAutomaticLog();
                    }
                    else
                    {
                        return;
                    }
                }
                this.CloseProjectConfirmed();
            }
            catch (Exception exception)
            {
                // Failures are logged and the project stays open as it was.
                LogBook.Add(LogCategory.General, LogType.Warning, "Application closing failed");
                LogBook.Add(LogType.Warning, exception);
            }
        }

        private bool IsAutomaticLogToBeTerminated()
        {
            // Only Yes counts as consent to stop the log; No or closing the box keeps logging.
            MessageBoxResult result = DialogService.Show(Properties.Resources.IDS_StopAutomaticLogMessage, Properties.Resources.IDS_AutomaticLogWarning, MessageBoxButton.YesNo, MessageBoxImage.Warning);
            if (result == MessageBoxResult.Yes)
            {
                return true;
            }

            return false;
        }

        private void CloseProjectConfirmed()
        {
            try
            {
                // Whether the model was temporary or dirty is captured before the prompt, which
                // may save or discard; a saved, unchanged project gets a separate close
                // confirmation instead.
                bool checkFileForChanges = this.luminaireConfigurationDM.IsTempFile || this.IsDataChanged;

                if (!this.Confirm_Save_PendingChanges())
                {
                    return;
                }

                // Only a saved, unchanged project asks Yes/No to confirm; any answer other than
                // Yes keeps it open.
                if (!checkFileForChanges)
                {
                    if (DialogService.Show(Properties.Resources.IDS_ConfirmCloseConfiguration, Properties.Resources.IDS_T4TDApplicationTitle, MessageBoxButton.YesNo, MessageBoxImage.Question) != MessageBoxResult.Yes)
                    {
                        return;
                    }
                }

                LogBook.Add(LogCategory.Development, LogType.Info, "Luminaire Configuration Closed : File Name:" + this.LuminaireFileName);
                // Closing resets the cached save status, selection, collection and model, then
                // raises CloseLuminaireProject.
                this.lastIsSaveAllowedStatus = true;
                this.ecgSelected = null;
                this.ecgVMCollections = null;
                this.luminaireConfigurationDM = null;
                this.isLoadedSuccessfully = false;
                this.RaiseCloseLuminaireConfiguration();
            }
            catch (Exception exception)
            {
                LogBook.Add(LogCategory.General, LogType.Warning, "Closing the project failed");
                LogBook.Add(LogType.Warning, exception);
            }
        }

        private void RaiseCloseLuminaireConfiguration()
        {
            // If the project is closed, set LuminaireNavigationBar back to normal
            if (this.CloseLuminaireProject != null)
            {
                // Raised with this as sender and null event args.
                this.CloseLuminaireProject(this, null);
            }
        }

        private object LuminaireInfoDialog()
        {
            // The info view model is built once and reused until CleanResourcesUsed drops it; its
            // handlers are attached only at creation.
            if (this.luminaireInfoVM == null)
            {
                this.luminaireInfoVM = new CreateNewLuminaireVM(ConfigurationType.Info);
                this.luminaireInfoVM.CancelClicked -= this.LuminaireInfoVM_CancelClicked;
                this.luminaireInfoVM.CancelClicked += this.LuminaireInfoVM_CancelClicked;
                this.luminaireInfoVM.OkClicked -= this.LuminaireInfoVM_OkClicked;
                this.luminaireInfoVM.OkClicked += this.LuminaireInfoVM_OkClicked;
            }

            // Each opening builds a new collection of view models over copies of the ECG
            // descriptions, so edits in the dialog stay off the live model until OK is handled.
            ECGConfigurationCollectionVM useDummy = new ECGConfigurationCollectionVM(this.Dispatcher, ConfigurationType.Info, () => { return this.IsSaveAllowed(); });
            // deep copy of the ECG descriptions
            ECGDescription[] copyOfCurrentConfigectionCollection = new ECGDescription[this.luminaireConfigurationDM.ECGDescriptions.Count()];

            int index = 0;
            foreach (ECGDescription ecgDes in this.luminaireConfigurationDM.ECGDescriptions)
            {
                var deepCopyedObject = (ECGDescription)ecgDes.SerializePlainFile(ecgDes);
                copyOfCurrentConfigectionCollection[index] = deepCopyedObject;
                index++;
            }

            foreach (var copyedEcgDes in copyOfCurrentConfigectionCollection)
            {
                useDummy.Add(new ECGConfigurationVM(copyedEcgDes, () => { return this.IsSaveAllowed(); }, false, this.luminaireConfigurationDM, this.LuminaireFileName));
            }

            // With automatic logging running, the dialog is loaded with the last flag false
            // instead of true.
            if (this.IsAutomaticLogIsInProgress())
            {
                this.luminaireInfoVM.Load(this.luminaireConfigurationDM, useDummy, this.LuminaireFileName, false);
            }
            else
            {
                this.luminaireInfoVM.Load(this.luminaireConfigurationDM, useDummy, this.LuminaireFileName, true);
            }

            // A path containing LuminaireDemoImage disables changing the image; any other path
            // enables it.
            if (this.luminaireInfoVM.LuminaireImage.Contains("LuminaireDemoImage"))
            {
                this.luminaireInfoVM.ImgChangeEnabled = false;
            }
            else
            {
                this.luminaireInfoVM.ImgChangeEnabled = true;
            }

            this.dialogPresenterVM.Title = Properties.Resources.IDS_ToolTipLuminaireInfo;
            this.dialogPresenterVM.CurrentDialogView = this.luminaireInfoVM;
            this.dialogPresenterVM.IsOpen = true;

            if (this.dialogPresenterVM.IsOpen)
            {
                this.dialogPresenterVM.IsOpen = false;
            }

            // Returns false in every case; the command that calls this ignores the value.
            return false;
        }

        private void LuminaireInfoVM_CancelClicked(object sender, EventArgs e)
        {
            if (this.dialogPresenterVM.IsOpen)
            {
                this.dialogPresenterVM.IsOpen = false;
            }
        }

        private void LuminaireInfoVM_OkClicked(object sender, LuminaireConfigurationEventArgs e)
        {
            // Tracks whether the set of ECGs changed; if so, every ECG view model is rebuilt from
            // the model further down.
            bool isECGModified = false;
            if (this.dialogPresenterVM.IsOpen)
            {
                this.dialogPresenterVM.IsOpen = false;
            }

            // Metadata fields are copied one by one from the dialog result; IsLuminaireNameEmpty
            // records whether the new name is blank or whitespace.
            if (e != null && e.LuminaireConfiguration is not null)
            {
                if (!string.IsNullOrWhiteSpace(e.LuminaireConfiguration.MetaData.LuminaireName))
                {
                    this.luminaireConfigurationDM.MetaData.IsLuminaireNameEmpty = false;
                }
                else
                {
                    this.luminaireConfigurationDM.MetaData.IsLuminaireNameEmpty = true;
                }

                this.luminaireConfigurationDM.MetaData.LuminaireName = e.LuminaireConfiguration.MetaData.LuminaireName;
                this.luminaireConfigurationDM.MetaData.OrderNumber = e.LuminaireConfiguration.MetaData.OrderNumber;
                this.luminaireConfigurationDM.MetaData.Customer = e.LuminaireConfiguration.MetaData.Customer;
                this.luminaireConfigurationDM.MetaData.Description = e.LuminaireConfiguration.MetaData.Description;

                // A new ConfigID object replaces the old one in both branches, copying ID and
                // IsProgramming, so the model does not hold the instance from the event args.
                if (e.LuminaireConfiguration.MetaData.ConfigID is not null)
                {
                    if (this.luminaireConfigurationDM.MetaData.ConfigID is null)
                    {
                        this.luminaireConfigurationDM.MetaData.ConfigID = new ConfigID
                        {
                            ID = e.LuminaireConfiguration.MetaData.ConfigID.ID,
                            IsProgramming = e.LuminaireConfiguration.MetaData.ConfigID.IsProgramming
                        };
                    }
                    else
                    {
                        ConfigID configId = new ConfigID
                        {
                            ID = e.LuminaireConfiguration.MetaData.ConfigID.ID,
                            IsProgramming = e.LuminaireConfiguration.MetaData.ConfigID.IsProgramming
                        };

                        this.luminaireConfigurationDM.MetaData.ConfigID = configId;
                    }

                    this.RaisePropertyChanged(() => this.luminaireConfigurationDM.MetaData.ConfigID);
                }

                // OEM and service key are assigned directly from the event's metadata, only when
                // both metadata objects exist.
                if (e.LuminaireConfiguration.MetaData != null && this.luminaireConfigurationDM.MetaData != null)
                {
                    this.luminaireConfigurationDM.MetaData.OEM = e.LuminaireConfiguration.MetaData.OEM;
                    this.luminaireConfigurationDM.MetaData.ServiceKey = e.LuminaireConfiguration.MetaData.ServiceKey;
                }

                // A new image is copied to the folder named after the event's file name, and only
                // its file name is stored before the image property is refreshed.
                if (e != null && e.LuminaireConfiguration.MetaData.LuminaireImage != null)
                {
                    this.CopyImageToAppFolder(e.LuminaireConfiguration.MetaData.LuminaireImage, Path.GetFileNameWithoutExtension(e.LuminaireFileName));
                    this.luminaireConfigurationDM.MetaData.LuminaireImage = Path.GetFileName(e.LuminaireConfiguration.MetaData.LuminaireImage);
                    this.RaisePropertyChanged(() => this.LuminaireImage);
                }

                this.RaisePropertyChanged(() => this.CurrentLoadedLuminaireName);
            }

            // ECGs missing from the dialog's collection are removed from both the model and the
            // view-model list; Contains relies on the descriptions' Equals, e.g. deleting the
            // second of three ECGs in the dialog removes it here.
            IEnumerable<ECGDescription> ecgsToBeRemoved = this.luminaireConfigurationDM.ECGDescriptions.Where(x => !e.ECGConfigurationCollection.ECGCollection.Contains(x));
            // Materialised into an array before removal so the lazy Where query does not enumerate
            // the collection that is being modified.
            ECGDescription[] removeECGList = ecgsToBeRemoved as ECGDescription[] ?? ecgsToBeRemoved.ToArray();
            if (removeECGList.Any())
            {
                foreach (ECGDescription ecgDescription in removeECGList)
                {
                    this.luminaireConfigurationDM.ECGDescriptions.Remove(ecgDescription);
                    ECGConfigurationVM ecgConfigVM = this.ecgVMCollections.Where(x => x.ECGDescription.Equals(ecgDescription)).FirstOrDefault();
                    this.ecgVMCollections.Remove(ecgConfigVM);
                    isECGModified = true;
                }
            }

            //// Checking if ECGDescription data can be modified while performing OK on LuminaireInfoVM
            //// In particular this is not allowed for an existing series
            //// If there are following fields changed: Type, Interface, Family

            using (var ecgDescriptionEnumeratorNI = e.ECGConfigurationCollection.GetEnumerator())
            {
                while (ecgDescriptionEnumeratorNI.MoveNext())
                {
                    ECGConfigurationVM ecgDescriptionVM = ecgDescriptionEnumeratorNI.Current;
                    // For each ECG from the dialog: one found in the model and flagged
                    // IsNewlyAdded replaces the matching entry, which is removed and the dialog's
                    // instance appended; one found but not new only takes over a changed
                    // Multiplicity; one not found is appended.
                    if (this.luminaireConfigurationDM.ECGDescriptions.Contains(ecgDescriptionVM.ECGDescription))
                    {
                        // Present but new ECG Added
                        ECGDescription ecgDescription = this.luminaireConfigurationDM.ECGDescriptions.FirstOrDefault(x => x.Equals(ecgDescriptionVM.ECGDescription));
                        if (ecgDescriptionVM.IsNewlyAdded)
                        {
                            this.luminaireConfigurationDM.ECGDescriptions.Remove(ecgDescription);
                            ECGConfigurationVM ecgConfigVM = this.ecgVMCollections.FirstOrDefault(x => x.ECGDescription.Equals(ecgDescription));
                            this.ecgVMCollections.Remove(ecgConfigVM);
                            isECGModified = true;
                            //// While Adding a new ECG from LuminaireInfo dialog all the ecg are not preserving original properties
                            this.luminaireConfigurationDM.ECGDescriptions.Add(ecgDescriptionVM.ECGDescription);
                        }
                        else
                        {
                            ////  Looking for multiplicity change
                            if (ecgDescription != null && ecgDescription.MetaData.Multiplicity != ecgDescriptionVM.ECGDescription.MetaData.Multiplicity)
                            {
                                // Only multiplicity is synced for existing ECGs; other edits to
                                // the copies are not written back to the model.
                                ecgDescription.MetaData.Multiplicity = ecgDescriptionVM.ECGDescription.MetaData.Multiplicity;
                            }
                        }
                    }
                    else
                    {
                        //// Brand new ECG
                        isECGModified = true;
                        this.luminaireConfigurationDM.ECGDescriptions.Add(ecgDescriptionVM.ECGDescription);
                    }
                }
            }

            // Any removal, replacement or addition rebuilds every ECG view model from the model's
            // list, takes the event's file name and selects the first ECG through the field.
            if (isECGModified)
            {
                this.ecgVMCollections.Clear();
                foreach (ECGDescription ecgDescription in this.luminaireConfigurationDM.ECGDescriptions)
                {
                    this.ecgVMCollections.Add(new ECGConfigurationVM(ecgDescription, () => { return this.IsSaveAllowed(); }, true, this.luminaireConfigurationDM, this.LuminaireFileName));
                }

                this.LuminaireFileName = e.LuminaireFileName;
                this.ecgSelected = this.ecgVMCollections[0];

                // Outside the unsaved case the rebuild ends with a refresh and a tracking restart,
                // without saving and without the summary refresh at the end.
                if (e.ConfigType != ConfigurationType.NewFromUnsaved)
                {
                    this.RefreshLuminaireConfigurationInformation();
                    this.luminaireConfigurationDM.StartTracking();
                    return;
                }
            }

            // Command to save luminaire configuration
            if (e.ConfigType == ConfigurationType.NewFromUnsaved)
            {
                // Unsaved case: the image path uses the new file name, the file name is switched,
                // features are updated and the model is saved under the chosen name; success marks
                // it loaded and raises NewConfigurationLoaded.
                string filepath = ApplicationConstants.GetImagePathFromName(this.luminaireConfigurationDM.MetaData.LuminaireImage, Path.GetFileNameWithoutExtension(e.LuminaireFileName));
                string[] destinationImage = new string[] { filepath };
                this.LuminaireFileName = e.LuminaireFileName;
                if (isECGModified)
                {
                    this.RefreshLuminaireConfigurationInformation();
                    this.StartChangeTracking();
                }

                //// Update All Feature data before saving configuration
                this.UpdateAllFeatureDataBeforeSaveConfiguration();

                if (this.lumConfigBL.Save(this.luminaireConfigurationDM, e.LuminaireFileName, ApplicationConstants.AppModes.Development, destinationImage))
                {
                    this.isLoadedSuccessfully = true;
                    this.lastIsSaveAllowedStatus = true;

                    if (this.NewConfigurationLoaded != null)
                    {
                        this.NewConfigurationLoaded();
                    }
                }
                else
                {
                    // A failed save reports the error and logs it; the file name has already been
                    // switched to the chosen one.
                    DialogService.Show("Saving luminaire configuration file failed.", "Tuner4TRONIC Development", MessageBoxButton.OK, MessageBoxImage.Error);
                    LogBook.Add(LogCategory.General, ApplicationConstants.Logtype, "Saving luminaire configuration file failed.");
                }
            }

            // Final summary refresh for the selected ECG under the current file name, reached in
            // the unsaved case and whenever no ECG was modified.
            this.ECGSelected.RefreshSummaryView(this.LuminaireFileName);
        }

        private void OpenLuminaireConfigurationProgrammingWindow()
        {
            // The shared presenter is required; without it an exception carrying a resource
            // message is thrown.
            if (this.dialogPresenterVM == null)
            {
                throw new Exception(Properties.Resources.IDS_DialogIsNull);
            }

            // An open dialog is closed and its view cleared before the programming view takes over
            // the presenter.
            if (this.dialogPresenterVM.IsOpen)
            {
                this.dialogPresenterVM.IsOpen = false;
                this.dialogPresenterVM.CurrentDialogView = null;
            }

            // The programming view model exists only for this call; after its dialog returns,
            // DontPlayMusic is set and the interface connection closed before disposal.
            using (ProgrammingVM programVM = new ProgrammingVM(ApplicationConstants.AppModes.Development))
            {
                programVM.Load(this.luminaireConfigurationDM, this.LuminaireFileName, this.LuminaireImage);
                programVM.CancelClicked -= this.ProgrammingSettingsVM_CancelClicked;
                programVM.CancelClicked += this.ProgrammingSettingsVM_CancelClicked;

                //// Open Luminaire Configuration Dialog
                if (this.dialogPresenterVM != null)
                {
                    this.dialogPresenterVM.CurrentDialogView = programVM;
                    this.dialogPresenterVM.IsOpen = true;
                    this.dialogPresenterVM.IsOpen = false;
                }

                programVM.DontPlayMusic = true;

                //// Close PI Connection
                this.ClosePIConnection();
            }
        }

        private void ProgrammingInterfaceManagerVM_CancelClicked(object sender, EventArgs e)
        {
            // Cancelling interface selection drops the manager events, so a later detection does
            // not open the settings dialog.
            this.UnRegisterProgrammingEvents();
        }

        private void ProgrammingInterfaceManagerVM_OkClicked(object sender, EventArgs e)
        {
        }

        private void ProgrammingInterfaceManager_ActiveProgrammerDetected(IProgrammer programmerInstance)
        {
            // Invoke runs the settings dialog on the dispatcher's thread and blocks the raising
            // thread until it returns.
            this.Dispatcher.Invoke(new Action(() =>
            {
                this.ShowProgrammingSettingsDialog();
            }));
        }

        private void ProgrammingInterfaceManager_ConnectionFailed(IProgrammer programmerInstance)
        {
            // The events are dropped first, then ShowConnectionFailedMessage picks the message
            // from the active programmer's state.
            this.UnRegisterProgrammingEvents();
            this.ShowConnectionFailedMessage();
        }

        /// <summary>
        /// Handles the CancelClicked event of the ProgrammingSettingsVM control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void ProgrammingSettingsVM_CancelClicked(object sender, EventArgs e)
        {
            if (this.dialogPresenterVM != null && this.dialogPresenterVM.IsOpen)
            {
                // Result Cancel lets ShowProgrammingSettingsDialog see the cancel once its dialog
                // returns and close the interface connection.
                this.dialogPresenterVM.Result = DialogNewVM.DialogResult.Cancel;
                this.dialogPresenterVM.IsOpen = false;
            }
        }

        /// <summary>
        /// Progmramming Settings Dialog OkClicked event handler
        /// </summary>
        private void ProgrammingSettingsVM_OkClicked(object sender, EventArgs e)
        {
            // Result OK is set before the programming window opens, so
            // ShowProgrammingSettingsDialog does not close the connection itself when its dialog
            // returns.
            this.dialogPresenterVM.Result = DialogNewVM.DialogResult.OK;
            this.OpenLuminaireConfigurationProgrammingWindow();
        }

        private void RaiseDataSaved()
        {
            if (this.DataSaved != null)
            {
                this.DataSaved();
            }
        }

        private void RefreshLuminaireConfigurationInformation()
        {
            // Raises changes for collection, selection, image and title, then runs the three
            // synchronizations that copy the selected ECG's OEM, partial-programming and key
            // settings to the other ECGs.
            this.RaisePropertyChanged(() => this.ECGVMCollections);
            this.RaisePropertyChanged(() => this.ECGSelected);
            this.RaisePropertyChanged(() => this.LuminaireImage);
            this.RaisePropertyChanged(() => this.CurrentLoadedLuminaireName);
            this.SynchronizeLockStatus();
            this.SynchronizePartialProgrammingValue();
            this.SynchronizeMasterKeyandServiceKeyValue();

            // Each ECG's OEM, configuration-lock and feature events are rewired with
            // remove-then-add, so calling this after every load or copy keeps one subscription per
            // handler.
            if (this.luminaireConfigurationDM != null && this.ECGVMCollections != null)
            {
                foreach (ECGConfigurationVM ecgVM in this.ECGVMCollections)
                {
                    var oemVMEcg = ecgVM.ECGFeaturesVMCollection.Where(x => x is OEMCodeVM).FirstOrDefault();
                    if (oemVMEcg != null)
                    {
                        ((OEMCodeVM)oemVMEcg).LockStatusChanged -= this.LuminaireConfigurationVM_LockStatusChanged;
                        ((OEMCodeVM)oemVMEcg).LockStatusChanged += this.LuminaireConfigurationVM_LockStatusChanged;
                        ((OEMCodeVM)oemVMEcg).SynchronizePartialProgrammingValue -= this.LuminaireConfigurationVM_SynchronizePartialProgrammingValue;
                        ((OEMCodeVM)oemVMEcg).SynchronizePartialProgrammingValue += this.LuminaireConfigurationVM_SynchronizePartialProgrammingValue;
                    }

                    var configurationLock = ecgVM.ECGFeaturesVMCollection.Where(x => x is ConfigurationLockVM).FirstOrDefault();
                    if (configurationLock != null)
                    {
                        ((ConfigurationLockVM)configurationLock).MasterorServiceKeyChanged -= this.LuminaireConfigurationVM_MasterorServiceKeyChanged;
                        ((ConfigurationLockVM)configurationLock).MasterorServiceKeyChanged += this.LuminaireConfigurationVM_MasterorServiceKeyChanged;
                    }

                    // Every feature's NotifyChanged opens the reset warning dialog through
                    // ResetFeature_NotifyChanged.
                    foreach (BaseFeatureVM ecgfeatureCollection in ecgVM.ECGFeaturesVMCollection)
                    {
                        ecgfeatureCollection.NotifyChanged -= this.ResetFeature_NotifyChanged;
                        ecgfeatureCollection.NotifyChanged += this.ResetFeature_NotifyChanged;
                    }
                }
            }
        }

        /// <summary>
        /// Shows the programming interface dialog.
        /// </summary>
        /// <param name="supportedInterfaceTypes">array of interfaces which can be programmed through ECGDescription</param>
        private void ShowProgrammingInterfaceDialog(ApplicationConstants.ProgInterfaceType[] supportedInterfaceTypes)
        {
            if (this.programmingInterfaceManagerVM == null)
            {
                this.programmingInterfaceManagerVM = new ProgrammingInterfacesVM(this.dialogPresenterVM, ApplicationConstants.AppModes.Development);
            }

            this.programmingInterfaceManagerVM.CancelClicked -= this.ProgrammingInterfaceManagerVM_CancelClicked;
            this.programmingInterfaceManagerVM.CancelClicked += this.ProgrammingInterfaceManagerVM_CancelClicked;
            this.programmingInterfaceManagerVM.OkClicked -= this.ProgrammingInterfaceManagerVM_OkClicked;
            this.programmingInterfaceManagerVM.OkClicked += this.ProgrammingInterfaceManagerVM_OkClicked;
            // Selection happens in that view model; its Cancel drops the manager events and its OK
            // does nothing here, leaving the subscribed manager events to continue the flow.
            this.programmingInterfaceManagerVM.Show(false, true, supportedInterfaceTypes);
        }

        private void ShowProgrammingSettingsDialog()
        {
            // Events are dropped at once so a further detection cannot open a second settings
            // dialog; an already open presenter or a missing selected ECG ends the call here.
            this.UnRegisterProgrammingEvents();
            if (this.dialogPresenterVM.IsOpen)
            {
                return;
            }

            if (this.ecgSelected is null || this.ecgSelected.ECGDescription is null)
            {
                return;
            }

            // Settings are built from the description collection's IsLockable flag and the whole
            // model, for the programming action.
            this.programmingSettingsVM = new ProgrammingSettingsVM(ApplicationConstants.AppModes.Development, this.luminaireConfigurationDM.ECGDescriptions.IsLockable, this.luminaireConfigurationDM, ApplicationConstants.ReadingOrProgrammingLuminaireAction.Programming);

            // Result is reset to None so only the OK handler can mark the run as confirmed.
            this.dialogPresenterVM.Result = DialogNewVM.DialogResult.None;
            this.programmingSettingsVM.OkClicked -= this.ProgrammingSettingsVM_OkClicked;
            this.programmingSettingsVM.OkClicked += this.ProgrammingSettingsVM_OkClicked;
            this.programmingSettingsVM.CancelClicked -= this.ProgrammingSettingsVM_CancelClicked;
            this.programmingSettingsVM.CancelClicked += this.ProgrammingSettingsVM_CancelClicked;
            this.dialogPresenterVM.CurrentDialogView = this.programmingSettingsVM;
            this.dialogPresenterVM.IsOpen = true;

            //// User cancelled programming settings dialog
            if (this.dialogPresenterVM != null && this.dialogPresenterVM.Result != DialogNewVM.DialogResult.OK)
            {
                // Any result other than OK, including None when the dialog closes without either
                // button, closes the interface connection.
                this.ClosePIConnection();
            }

            // The presenter is closed afterwards whatever the result.
            this.dialogPresenterVM.IsOpen = false;
        }

        private void StartChangeTracking()
        {
            // Tracking starts before the handler is attached; remove-then-add keeps one
            // subscription when the same model is tracked again, e.g. after copying features.
            this.luminaireConfigurationDM.StartTracking();
            this.luminaireConfigurationDM.ChangeDetected -= this.LuminaireConfigurationDM_ChangeDetected;
            this.luminaireConfigurationDM.ChangeDetected += this.LuminaireConfigurationDM_ChangeDetected;
        }

        private void UnRegisterProgrammingEvents()
        {
            // Removing a handler that is not attached has no effect on a .NET event, so this can
            // be called from every exit path without checks.
            ProgrammingInterfaceManager.ActiveProgrammerDetected -= this.ProgrammingInterfaceManager_ActiveProgrammerDetected;
            ProgrammingInterfaceManager.ConnectionFailed -= this.ProgrammingInterfaceManager_ConnectionFailed;
        }

        private void ProgramthisECGCheckboxClicked()
        {
            /////Just updating the variables if selected
            this.RaisePropertyChanged(() => this.ECGSelected.CheckBoxIcon);
        }

        private void FeatureProgramthisECGCheckboxClicked()
        {
        }

        private void ResetFeature_NotifyChanged(object sender, FeatureEventArgs e)
        {
            // A new warning view model per notification, described by the sender's string form; OK
            // performs the reset and Cancel only closes.
            this.resetwarningVM = new ResetWarningVM(this.dialogPresenterVM, sender.ToString());
            this.resetwarningVM.OkClicked -= this.ResetwarningVM_OkClicked;
            this.resetwarningVM.OkClicked += this.ResetwarningVM_OkClicked;
            this.resetwarningVM.CancelClicked -= this.ResetwarningVM_CancelClicked;
            this.resetwarningVM.CancelClicked += this.ResetwarningVM_CancelClicked;
            this.dialogPresenterVM.CurrentDialogView = this.resetwarningVM;
            this.dialogPresenterVM.IsOpen = true;
            this.dialogPresenterVM.IsOpen = false;
        }

        private void ResetwarningVM_CancelClicked(object sender, EventArgs e)
        {
            if (this.dialogPresenterVM != null)
            {
                this.dialogPresenterVM.IsOpen = false;
            }
        }

        private void ResetwarningVM_OkClicked(object sender, ResetFeatureEventArgs e)
        {
            // ResetAllFeatures resets every feature of the selected ECG; otherwise only the
            // selected feature and its linked partners are reset.
            if (e.ResetAllFeatures)
            {
                foreach (BaseFeatureVM ecgfeatureCollection in this.ECGSelected.ECGFeaturesVMCollection)
                {
                    ecgfeatureCollection.ResettoDefaultValue();
                }
            }
            else
            {
                // Touch dim and corridor function are reset together. LANVIDOR and Astro-0 both reset
                // the astro dim and step dim features, so paired settings stay consistent.
                this.ECGSelected.SelectedFeature.ResettoDefaultValue();
                /////to handle corridor reset while lanvidor is reset
                if (this.ECGSelected.SelectedFeature is TouchDimVM)
                {
                    this.ECGSelected.ECGFeaturesVMCollection.FirstOrDefault(x => x is CorridorFunctionalityVM).ResettoDefaultValue();
                }
                else if (this.ECGSelected.SelectedFeature is CorridorFunctionalityVM)
                {
                    this.ECGSelected.ECGFeaturesVMCollection.FirstOrDefault(x => x is TouchDimVM).ResettoDefaultValue();
                }
                // The match on SubDeviceProgramName is exact and case-sensitive.
                if (this.ECGSelected.SelectedFeature.SubDeviceProgramName == "LANVIDOR" || this.ECGSelected.SelectedFeature.SubDeviceProgramName == "Astro-0")
                {
                    //// Resetting Astro and lanvidor both instances to Default Value
                    this.ECGSelected.ECGFeaturesVMCollection.FirstOrDefault(x => x is AstroDimVM).ResettoDefaultValue();
                    this.ECGSelected.ECGFeaturesVMCollection.FirstOrDefault(x => x is StepDim3DIMVM).ResettoDefaultValue();
                }
            }

            // The presenter is closed after the resets.
            if (this.dialogPresenterVM != null)
            {
                this.dialogPresenterVM.IsOpen = false;
            }
        }

        private bool CanProgramthisECGCheckboxClicked()
        {
            if (this.ECGVMCollections != null)
            {
                // A single ECG with a selection disables the per-ECG program check box; with no
                // collection loaded the result is true.
                if (this.ECGVMCollections.Count == 1 && this.ECGSelected != null)
                {
                    return false;
                }

                // Any feature of any ECG showing the error icon also disables it.
                if (this.ECGVMCollections.Any(x => x.ECGFeaturesVMCollection.Any(y => y.FeatureStateIcon == ResourceHandler.GetCommonImagePath("Action_Error_48x48.png"))))
                {
                    return false;
                }
            }

            return true;
        }

        private bool CanFeatureProgramthisECGCheckboxClicked()
        {
            if (this.ECGVMCollections != null)
            {
                // Only the error-icon rule applies here, so even a single ECG keeps this command
                // enabled.
                if (this.ECGVMCollections.Any(x => x.ECGFeaturesVMCollection.Any(y => y.FeatureStateIcon == ResourceHandler.GetCommonImagePath("Action_Error_48x48.png"))))
                {
                    return false;
                }
            }

            return true;
        }

        private bool IsOemOrConfigLockFeatureSupportedAndNotSelectedForProgramming(LuminaireConfiguration luminaireConfigurationDM)
        {
            // Scans only ECGs marked for programming and stops at the first unprotected one. An
            // OEM feature takes precedence: unprotected when not programmed or its code is "0000"
            // or "0". Only without it is the configuration lock checked: unprotected when not
            // programmed or its master key is "0x00000000" or "0". A null code or key counts as
            // protected.
            bool isOemOrconfigLockFeatureSupportedAndNotSelectedForProgramming = false;
            foreach (ECGDescription ecgDescription in luminaireConfigurationDM.ECGDescriptions)
            {
                if (ecgDescription.IsProgramming)
                {
                    var oemCode = ecgDescription.Features.Where(x => x is FeatureOEM).FirstOrDefault();
                    var configLock = ecgDescription.Features.Where(x => x is FeatureConfigurationLock).FirstOrDefault();
                    if (oemCode != null)
                    {
                        if (oemCode.Programming)
                        {
                            if (((FeatureOEM)oemCode).Code != null && (((FeatureOEM)oemCode).Code.Value == "0000" || ((FeatureOEM)oemCode).Code.Value == "0"))
                            {
                                isOemOrconfigLockFeatureSupportedAndNotSelectedForProgramming = true;
                                break;
                            }
                        }
                        else
                        {
                            isOemOrconfigLockFeatureSupportedAndNotSelectedForProgramming = true;
                            break;
                        }
                    }
                    else if (configLock != null)
                    {
                        if (configLock.Programming)
                        {
                            if (((FeatureConfigurationLock)configLock).MasterKey != null && (((FeatureConfigurationLock)configLock).MasterKey.Value == "0x00000000" || ((FeatureConfigurationLock)configLock).MasterKey.Value == "0"))
                            {
                                isOemOrconfigLockFeatureSupportedAndNotSelectedForProgramming = true;
                                break;
                            }
                        }
                        else
                        {
                            isOemOrconfigLockFeatureSupportedAndNotSelectedForProgramming = true;
                            break;
                        }
                    }
                }
            }

            return isOemOrconfigLockFeatureSupportedAndNotSelectedForProgramming;
        }

        private void NavigateToOemOrConfigLockFeatureTab()
        {
            // Switches the selected ECG to the feature list and selects its OEM feature, or its
            // configuration lock when it has no OEM feature; with neither, nothing changes.
            if (this.ECGVMCollections != null && this.ECGVMCollections.Count > 0)
            {
                BaseFeatureVM oemCode = this.ECGSelected.ECGFeaturesVMCollection.Where(x => x is OEMCodeVM).FirstOrDefault();
                BaseFeatureVM configurationLock = this.ECGSelected.ECGFeaturesVMCollection.Where(x => x is ConfigurationLockVM).FirstOrDefault();
                if (oemCode != null)
                {
                    this.ECGSelected.SelectedItem = "FeatureListView";
                    this.ECGSelected.SelectedFeature = oemCode;
                    return;
                }
                else if (configurationLock != null)
                {
                    this.ECGSelected.SelectedItem = "FeatureListView";
                    this.ECGSelected.SelectedFeature = configurationLock;
                }
            }
        }

        private bool CheckIfFileIsReadOnly()
        {
            // Notify a user about read only issue
            if (!string.IsNullOrWhiteSpace(this.LuminaireFileName) && ApplicationConstants.CheckFileIsReadOnly(this.LuminaireFileName) && this.IsDataChanged)
            {
                // Only a dirty model on a write-protected, non-blank path blocks the action; a
                // read-only file with no changes passes.
                DialogService.Show("Saving luminaire configuration file failed, because the file is write protected.", "Tuner4TRONIC Development", MessageBoxButton.OK, MessageBoxImage.Error);
                return true;
            }

            return false;
        }

        private void TWLEDModuleConflictVM_CancelClicked(object sender, EventArgs e)
        {
            // Cancel abandons the open; the file is not loaded.
            if (this.dialogPresenterVM != null)
            {
                this.dialogPresenterVM.IsOpen = false;
            }
        }

        private void TWLEDModuleConflictVM_OkClicked(object sender, TWSaveAsDialogEventArgs e)
        {
            string[] lstExtractedFiles = null;

            // The ID and name chosen in the dialog overwrite the module read from the file before
            // import; on success the file stored in luminaireFileName is opened and loaded with
            // that module.
            this.ledModuleToBeSaved.LEDModuleID = e.LEDModuleID;
            this.ledModuleToBeSaved.LEDModuleName = e.LEDModuleName;

            if (this.lumConfigBL.AutoImportLEDModule(this.ledModuleToBeSaved))
            {
                //// Successfully imported
                this.OpenAndLoadLuminaireConfiguration(this.luminaireFileName, out lstExtractedFiles, this.ledModuleToBeSaved);
            }
            else
            {
                DialogService.Show("LED Module data import unsuccessfull", "LED Module Import", MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }

            if (this.dialogPresenterVM != null)
            {
                this.dialogPresenterVM.IsOpen = false;
            }
        }

        /// <summary>
        /// Open and Load luminaire configuration
        /// </summary>
        /// <param name="luminaireFileName">The LED module File name</param>
        /// <param name="lstExtractedFiles">LED module extraccted files</param>
        /// <param name="ledModuleToBeImported">LED modul to be imported</param>
        /// <returns>File opened and laoded status</returns>
        private OpenLuminaireConfigurationFileStatus OpenAndLoadLuminaireConfiguration(string luminaireFileName, out string[] lstExtractedFiles, TWLEDModule ledModuleToBeImported)
        {
            lstExtractedFiles = null;
            // Second open of the file, with false and the resolved module; the extracted files it
            // returns feed the image handling.
            LuminaireConfiguration luminaireConfigurationDM = this.lumConfigBL.Open(luminaireFileName, ref lstExtractedFiles, ApplicationConstants.AppModes.Development, false, ledModuleToBeImported);

            //// Image handling on opening configuration
            this.ImageHandlingOnOPenConfiguration(luminaireFileName, lstExtractedFiles, luminaireConfigurationDM);
            // Success is returned once LoadLuminaireConfiguration returns; its exceptions
            // propagate to the caller.
            this.LoadLuminaireConfiguration(luminaireConfigurationDM, luminaireFileName);
            LogBook.Add(LogCategory.Development, LogType.Info, "Luminaire Configuration Opened: File Name:" + luminaireFileName);
            // The file's folder is stored as the start folder for later file dialogs before
            // navigating to this view.
            FilePathHandling.Instance.SetPathToRegistry(Path.GetDirectoryName(luminaireFileName), "FilePath", ApplicationConstants.ApplicationDefaultRegistryPath);
            NavigationService.NavigateTo(this);
            return OpenLuminaireConfigurationFileStatus.Success;
        }

        private void TWLEDModuleConflictVM_ProductionFile_CancelClicked(object sender, EventArgs e)
        {
            if (this.dialogPresenterVM != null)
            {
                this.dialogPresenterVM.IsOpen = false;
            }
        }

        private void TWLEDModuleConflictVM_ProductionFile_OkClicked(object sender, TWSaveAsDialogEventArgs e)
        {
            // Same renaming as the luminaire path, but the presenter is closed before the
            // production file is reopened, since the create-new dialog called next uses the
            // presenter itself.
            this.ledModuleToBeSaved.LEDModuleID = e.LEDModuleID;
            this.ledModuleToBeSaved.LEDModuleName = e.LEDModuleName;
            bool ledModuleAutoImported = this.lumConfigBL.AutoImportLEDModule(this.ledModuleToBeSaved);

            if (this.dialogPresenterVM != null)
            {
                this.dialogPresenterVM.IsOpen = false;
            }

            if (ledModuleAutoImported)
            {
                // Uses the stored production path and refills the lstExtractedFiles field for the
                // image lookup in the create-new dialog.
                LuminaireConfiguration luminaireConfiguration = this.lumConfigBL.OpenProductionAsConfiguration(this.luminaireProductionFileName, ref this.lstExtractedFiles, this.ledModuleToBeSaved);
                this.CreateNewLuminaireConfiguration(ConfigurationType.NewFromProduction, luminaireConfiguration.ECGDescriptions, luminaireConfiguration.MetaData);
                LogBook.Add(LogCategory.Development, LogType.Info, "Luminaire Production file Opened: File Name:" + this.luminaireProductionFileName);
            }
            else
            {
                DialogService.Show("LED Module data import unsuccessfull", "LED Module Import", MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
        }

        /// <summary>
        /// Display LEDMOdule conflcit dialog when open luminaire conguration
        /// </summary>
        /// <param name="ledModuleDataFromConfiguration">LED Module read from comfiguration file</param>
        /// <param name="ledModuleAutoImportStatus">LED Module import status</param>
        /// <returns>Dialog shown or not</returns>
        private OpenLuminaireConfigurationFileStatus DisplayConflictDialog(TWLEDModule ledModuleDataFromConfiguration, TWLEDModuleAutoImportStatus ledModuleAutoImportStatus)
        {
            // Loads the conflict view with the module's name, ID, type, custom flag and status,
            // then shows it after closing any dialog still open.
            this.twledModuleConflictVM.LoadTWLEDModuleConflictView(ledModuleDataFromConfiguration.LEDModuleName, ledModuleDataFromConfiguration.LEDModuleID, ledModuleDataFromConfiguration.LEDModuleType, ledModuleDataFromConfiguration.IsCustomType, ledModuleAutoImportStatus);

            if (this.dialogPresenterVM is not null)
            {
                if (this.dialogPresenterVM.IsOpen)
                {
                    this.dialogPresenterVM.IsOpen = false;
                }

                this.dialogPresenterVM.CurrentDialogView = this.twledModuleConflictVM;
                this.dialogPresenterVM.IsOpen = true;
                this.dialogPresenterVM.IsOpen = false;
                // Success here means only that the dialog was shown; the actual open happens in
                // the conflict OK handler. Without a presenter the open fails.
                return OpenLuminaireConfigurationFileStatus.Success;
            }
            else
            {
                return OpenLuminaireConfigurationFileStatus.Failed;
            }
        }
        #endregion Private methods
    }
}
