/*
 * Runs the production screen for one luminaire production file. It opens the file and checks its
 * version, loads it into a programming view model, connects a programming interface, and keeps the
 * summary, report and label output in step with programming. OpenProductionFile sends each file to
 * a direct load, an upgrade or a refusal by version. LoadLuminaireProduction then fills the shared
 * state that most properties and dialogs read: luminaireProductionDM, ecgSelected, both path
 * fields and the image paths. Events from the programming view model feed background HTML report
 * saving, label printing and workflow saving. Static programming-interface manager events are
 * attached on load and detached on dispose, on close or when the interface dialog opens.
 */
namespace Syrovio.Tuner4TRONIC.VM
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Runtime.InteropServices;
    using System.Security.Policy;
    using System.Threading;
    using System.Windows;
    using System.Windows.Input;
    using BL;
    using BL.MicroServices;
    using Common;
    using Communication;
    using DataModel;
    using Syrovio.Tools.Logging;
    using Syrovio.Tools.Mvvm;
    using ProductionSettings.Properties;
    using T4TCloudServices;
    using ApplicationConstants = Common.ApplicationConstants;
    using Resources = Tuner4TRONIC.Resources.Properties.Resources;

    /// <summary>
    /// Handles the luminaire production.
    /// </summary>
    public class LuminaireProductionVM : BaseVM, IDisposable
    {
        
        #region Static Fields
                    
        /// <summary>
        /// Auto report file name format.
        /// </summary>
        private const string AutomaticReportFileNameFormat = "Report_{0}_{1}_{2}_{3}";
        #endregion
        #region Fields
        /// <summary>
        /// Luminaire production BL instance.
        /// </summary>
        private readonly LuminaireProductionBL luminaireProductionBL;

        /// <summary>
        /// Printer settings VM.
        /// </summary>
        private readonly PrinterSettingsVM printerSettingsVM;
        /// <summary>
        /// Printer  Label Settings ViewModel
        /// </summary>
        private readonly LabelPrintSettingsVM labelPrintSettingsVM;
        /// <summary>
        /// Programming VM instance.
        /// </summary>
        private ProgrammingVM programmingVM;

        /// <summary>
        /// Opens the UI Screens in one popup.
        /// </summary>
        /// <value>The dialog preseter vm.</value>
        private DialogWindowPresenterVM dialogPresenterVM;

        /// <summary>
        /// Luminaire configurator info VM.
        /// </summary>
        private LuminaireInfoBarCodeVM luminaireInfoBarCodeVM;

        /// <summary>
        /// Lock for PI change event.
        /// </summary>
        private object lockPIChangeEvent = new object();

        /// <summary>
        /// Lock for save report.
        /// </summary>
        private object lockSaveReport = new object();

        /// <summary>
        /// Luminaire production definition.
        /// </summary>
        private LuminaireDescription luminaireProductionDM;

        /// <summary>
        /// Luminaire product filename.
        /// </summary>
        private string luminaireProductionfileName;
        /// <summary>
        /// Luminaire BarCode Filepath.
        /// </summary>
        private string luminaireBarcodeFilePath;

        /// <summary>
        /// Programming interface manager VM instance.
        /// </summary>
        private ProgrammingInterfacesVM programmingInterfaceManagerVM;

        /// <summary>
        /// Programming settings VM instance.
        /// </summary>
        private ProgrammingSettingsVM programmingSettingsVM;

        /// <summary>
        /// Report data VM.
        /// </summary>
        private ReportDataVM reportDataVM;
        /// <summary>
        /// Compare Configuration Dialog ViewModel
        /// </summary>
        private CompareConfigurationStatusVM compareConfigurationStatusVM;

        /// <summary>
        /// Summary
        /// </summary>
        private SummaryVM summaryVM;

        /// <summary>
        /// Is a dialog shown.
        /// </summary>
        private bool isDialogShown;

        /// <summary>
        /// GUID instance.
        /// </summary>
        private Guid guid;

        /// <summary>
        /// Current selected ECG.
        /// </summary>
        private ECGDescription ecgSelected = null;

        /// <summary>
        /// Fallback returned by ECGName only while no ECG is selected. The ECGName setter writes
        /// this field as well as the selected ECG's metadata.
        /// </summary>
        private string ecgname = string.Empty;
        /// <summary>
        /// Key of the current tab. The SelectedItem setter treats "SummaryView", in any letter
        /// case, as the summary and every other value as the report view. Loading a file sets it
        /// back to this default.
        /// </summary>
        private string selectedItem = "ProductionTabView";

        /// <summary>
        /// Gets or sets the luminaireproductionfilepath.
        /// </summary>
        /// <value>The luminaireproductionfilepath.</value>
        private string luminaireproductionFilepath = string.Empty;

        /// <summary>
        /// Gets or sets the extrected files name.
        /// </summary>
        /// <value>The extrected files.</value>
        private string[] lstExtractedFiles;

        /// <summary>
        /// Luminaire  info VM.
        /// </summary>
        private CreateNewLuminaireVM luminaireInfoVM;

        /// <summary>
        /// WorkFlowFileVM
        /// </summary>
        private WorkFlowFileVM workFlowFileVM;

        /// <summary>
        /// Gets or sets the WorkFlowToolTipMessage.
        /// </summary>
        /// <value>The WorkFlowToolTipMessage.</value>
        private string workFlowToolTipMessage = string.Empty;

        /// <summary>
        /// The Luminaire image.
        /// </summary>
        private string luminaireImage;

        /// <summary>
        /// Backing value for IsCurrentLoadedFile. When it is true and the file is not read-only,
        /// OpenProductionFile offers to clear the pass and fail counters. CloseProject sets it back
        /// to false.
        /// </summary>
        private bool isCurrentLoadedFile;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="LuminaireProductionVM" /> class.
        /// </summary>
        /// <param name="guid">The GUID.</param>
        /// <param name="dialogPresenterVM">The dialog presenter VM.</param>
        public LuminaireProductionVM(Guid guid, DialogWindowPresenterVM dialogPresenterVM)
        {
            // The GUID and the shared dialog presenter are stored first because the printer and
            // label settings view models created below are given them.
            this.guid = guid;
            this.dialogPresenterVM = dialogPresenterVM;

            // Printer settings report back through two events. A settings update rebuilds the
            // report view model, and SaveReport starts a background HTML save through
            // SaveReportInBackground.
            this.printerSettingsVM = new PrinterSettingsVM(dialogPresenterVM, this.guid);
            this.printerSettingsVM.UpdateReportSettings += this.PrinterSettingsVM_UpdateReportSettings;
            this.printerSettingsVM.SaveReport += this.PrinterSettingsVM_SaveReport;

            this.labelPrintSettingsVM = new LabelPrintSettingsVM(dialogPresenterVM, this.guid);
            // Removing the handler before adding it keeps it attached exactly once. Most
            // subscriptions in this class follow the same remove-then-add pattern.
            this.labelPrintSettingsVM.UpdateSpoolingFolderPath -= this.PrinterSettingsVM_SaveLabelPrintingReport;
            this.labelPrintSettingsVM.UpdateSpoolingFolderPath += this.PrinterSettingsVM_SaveLabelPrintingReport;

            // The business-logic object is created once per instance. OpenProductionFile uses it
            // to read and upgrade files, SaveWorkflowResults uses it to write them, and Dispose
            // releases it.
            this.luminaireProductionBL = new LuminaireProductionBL();

            // The programming view model runs in production mode. Its four events drive these
            // actions: a status change saves the report, completion prints labels, clearing
            // results restarts the report, and the workflow event writes results back into the
            // file.
            this.programmingVM = new ProgrammingVM(ApplicationConstants.AppModes.Prodution);
            this.programmingVM.ProgrammingStatusChanged += this.ProgrammingVM_ProgrammingStatusChanged;
            this.programmingVM.ProgrammingCompleted += this.ProgrammingVM_ProgrammingCompleted;
            this.programmingVM.ClearResultsInitiated += this.ProgrammingVM_ClearResultsInitiated;
            this.programmingVM.UpdateandSaveWorkFlowFile -= ProgrammingVM_UpdateandSaveWorkFlowFile;
            this.programmingVM.UpdateandSaveWorkFlowFile += ProgrammingVM_UpdateandSaveWorkFlowFile;
            // Created here so that OpenProductionFile can read its interface list and dialog
            // window even before ShowProgrammingInterfaceDialog has replaced it with a new
            // instance.
            this.programmingInterfaceManagerVM = new ProgrammingInterfacesVM(dialogPresenterVM, ApplicationConstants.AppModes.Prodution);
        }

        /// <summary>
        /// Initializes a new instance of the
        /// <see cref="LuminaireProductionVM" /> class.
        /// </summary>
        private LuminaireProductionVM()
        {
        }

        #endregion Constructors

        #region Events

        /// <summary>
        /// Occurs when [new production file loaded].
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Design",
            "CA1009:DeclareEventHandlersCorrectly",
            Justification = "Reviewed and discussed with SYROVIO Quality team and agreed on ignoring")]
        public event Action NewProductionFileLoaded;

        /// <summary>
        /// Occurs when [CloseLuminaireConfiguration].
        /// </summary>
        public event EventHandler CloseLuminaireProject;

        /// <summary>
        /// On data Saved.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Design",
            "CA1009:DeclareEventHandlersCorrectly",
            Justification = "Reviewed and discussed with SYROVIO Quality team and agreed on ignoring")]
        public event Action DataSaved;

        #endregion Events

        #region Public Properties

        /// <summary>
        /// Gets or sets the IsCurrentLoadedFile.
        /// </summary>
        /// <value>IsCurrentLoadedFile
        /// </value>
        public bool IsCurrentLoadedFile
        {
            // No change notification is raised for this flag. OpenProductionFile reads it to
            // decide whether to offer clearing the counters, and CloseProject clears it.
            get
            {
                return this.isCurrentLoadedFile;
            }

            set
            {
                this.isCurrentLoadedFile = value;
            }
        }

        /// <summary>
        /// Gets or sets the auto report file naem.
        /// </summary>
        /// <value>
        /// The auto report path.
        /// </value>
        public string AutomaticReportFileName { get; set; }

        /// <summary>
        /// Gets the bar code icon.
        /// </summary>
        /// <value>
        /// The bar code icon.
        /// </value>
        public string BarCodeIcon
        {
            get
            {
                // The image path is resolved through the resource handler on every read, from a
                // fixed image name.
                return Tuner4TRONIC.Resources.ResourceHandler.GetCommonImagePath("BarCode.png");
            }
        }

        /// <summary>
        /// Gets or sets the dialog window.
        /// </summary>
        /// <value>
        /// The dialog window.
        /// </value>
        public Window DialogWindow { get; set; }

        /// <summary>
        /// Gets the action close.
        /// </summary>
        /// <value>
        /// The action close.
        /// </value>
        public string ActionClose
        {
            get
            {
                return Tuner4TRONIC.Resources.ResourceHandler.GetCommonImagePath("Action_Close.png");
            }
        }

        /// <summary>
        /// Gets the action info icon.
        /// </summary>
        /// <value>
        /// The action info icon.
        /// </value>
        public string ActionInfoIcon
        {
            get
            {
                return Tuner4TRONIC.Resources.ResourceHandler.GetCommonImagePath("Action_Info_48x48new.png");
            }
        }

        /// <summary>
        /// Gets the WorkFlowFileIcon.
        /// </summary>
        /// <value>
        /// The WorkFlowFileIcon.
        /// </value>
        public string WorkFlowFileIcon
        {
            get
            {
                return Tuner4TRONIC.Resources.ResourceHandler.GetCommonImagePath("Work_Flow_Production_File_Trans.png");
            }
        }

        /// <summary>
        /// Gets or sets the WorkFlow Tool tip Message.
        /// </summary>
        /// <value>The WorkFlow Tool tip Message.</value>
        public string WorkFlowToolTipMessage
        {
            get
            {
                return this.workFlowToolTipMessage;
            }

            set
            {
                this.workFlowToolTipMessage = value;
                // Raises change notification so the tooltip follows each evaluation of
                // CanShowWorkFlowFileInfoCommandExecute, which writes this property as a side
                // effect.
                RaisePropertyChanged(() => this.WorkFlowToolTipMessage);
            }
        }

        /// <summary>
        /// Gets or sets the customer.
        /// </summary>
        /// <value>
        /// The customer.
        /// </value>
        public string Customer
        {
            get
            {
                // All getters that read metadata fall back to an empty string while no description
                // is loaded, so bindings show nothing instead of failing.
                if (this.luminaireProductionDM != null)
                {
                    return this.luminaireProductionDM.MetaData.Customer;
                }

                return string.Empty;
            }
            set
            {
                // The setter stores nothing. Assigning any value only raises change notification
                // again, so the view re-reads the metadata. Description and OrderCode behave the
                // same way.
                RaisePropertyChanged(() => this.Customer);
            }
        }

        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        /// <value>
        /// The description.
        /// </value>
        public string Description
        {
            get
            {
                if (this.luminaireProductionDM != null)
                {
                    return this.luminaireProductionDM.MetaData.Description;
                }

                return string.Empty;
            }
            set
            {
                // The assigned value is discarded. Only the notification matters.
                RaisePropertyChanged(() => this.Description);
            }
        }

        /// <summary>
        /// Gets or sets the ECG image.
        /// </summary>
        /// <value>
        /// The ECG image.
        /// </value>
        public List<string> EcgImage { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether production is configured.
        /// </summary>
        /// <value>
        /// true if production is configured; otherwise, false.
        /// </value>
        public bool IsLoadedSuccesfully { get; set; }

        /// <summary>
        /// Gets or sets the total ECGs.
        /// </summary>
        /// <value>
        /// The total ECGs.
        /// </value>
        public int TotalECGs
        {
            get
            {
                if (this.luminaireProductionDM != null)
                {
                    // The count comes from the ECG collection of the loaded description. With no
                    // file loaded it is 0, which sends GetSupportingProgrammingInterfaces down its
                    // single-ECG path.
                    return this.luminaireProductionDM.ECGDescriptions.TotalECGs;
                }

                return 0;
            }
        }

        /// <summary>
        /// Gets or sets the path to the luminaire snapshot image.
        /// </summary>
        /// <value>
        /// The luminaire image.
        /// </value>
        public string LuminaireImage
        {
            get
            {
                return this.luminaireImage;
            }

            set
            {
                this.luminaireImage = value;
                // Set by ImageHandlingOnOPenConfiguration to the copy of the image in the
                // application folder. This same path is passed to programmingVM.Load, the barcode
                // dialog and the workflow save.
                RaisePropertyChanged(() => this.LuminaireImage);
            }
        }

        /// <summary>
        /// Gets or sets the name of the luminaire.
        /// </summary>
        /// <value>
        /// The name of the luminaire.
        /// </value>
        public string LuminaireName
        {
            get
            {
                if (this.luminaireProductionDM != null)
                {
                    return this.luminaireProductionDM.MetaData.LuminaireName;
                }

                return string.Empty;
            }

            set
            {
                // ProductionTitleInTop is derived from LuminaireName, so both notifications are
                // raised together.
                RaisePropertyChanged(() => this.LuminaireName);
                RaisePropertyChanged(() => this.ProductionTitleInTop);
            }
        }

        /// <summary>
        /// Gets or sets the luminaire production file name.
        /// </summary>
        /// <value>
        /// The name of the luminaire production file.
        /// </value>
        public string LuminaireProductionFileName
        {
            get
            {
                return this.luminaireProductionfileName;
            }

            set
            {
                this.luminaireProductionfileName = value;
            }
        }

        /// <summary>
        /// Gets or sets the luminaire BarCode file path.
        /// </summary>
        /// <value>
        /// The luminaire BarCode file path.
        /// </value>
        public string LuminaireBarcodeFilePath
        {
            get
            {
                return this.luminaireBarcodeFilePath;
            }

            set
            {
                this.luminaireBarcodeFilePath = value;
            }
        }

        /// <summary>
        /// Gets or sets the order code.
        /// </summary>
        /// <value>
        /// The order code.
        /// </value>
        public string OrderCode
        {
            get
            {
                if (this.luminaireProductionDM != null)
                {
                    return this.luminaireProductionDM.MetaData.OrderNumber;
                }

                return string.Empty;
            }

            set
            {
                RaisePropertyChanged(() => this.OrderCode);
            }
        }

        /// <summary>
        /// Gets the order code text.
        /// </summary>
        /// <value>
        /// The order code text.
        /// </value>
        public string OrderCodeText
        {
            get
            {
                // Captions like this one stay empty until a load finishes, because
                // IsLoadedSuccesfully becomes true only near the end of LoadLuminaireProduction.
                // CultureChanged raises notification for them again so the text follows the
                // language.
                if (this.IsLoadedSuccesfully)
                {
                    return Resources.IDS_OrderNumber;
                }

                return string.Empty;
            }
        }

        /// <summary>
        /// Gets the customer project text.
        /// </summary>
        /// <value>
        /// The customer project text.
        /// </value>
        public string CustomerOrProjectText
        {
            get
            {
                if (this.IsLoadedSuccesfully)
                {
                    return Resources.IDS_CustomerProject;
                }

                return string.Empty;
            }
        }

        /// <summary>
        /// Gets the luminaire image text.
        /// </summary>
        /// <value>
        /// The luminaire image text.
        /// </value>
        public string LuminaireImageText
        {
            get
            {
                if (this.IsLoadedSuccesfully)
                {
                    return Resources.IDS_ToolTipLuminaireimage;
                }

                return string.Empty;
            }
        }

        /// <summary>
        /// Gets the ConfigIDText.
        /// </summary>
        /// <value>
        /// The ConfigIDText.
        /// </value>
        public string ConfigIDText
        {
            get
            {
                if (this.IsLoadedSuccesfully)
                {
                    // This caption is a fixed literal, not a localized resource. CultureChanged
                    // does not raise notification for it.
                    return "ConfigID";
                }

                return string.Empty;
            }
        }

        /// <summary>
        /// Gets the ConfigID.
        /// </summary>
        /// <value>
        /// The ConfigID.
        /// </value>
        public string ConfigID
        {
            get
            {
                if (this.IsLoadedSuccesfully)
                {
                    // Returns an empty string when the loaded metadata has no ConfigID section,
                    // even after a successful load.
                    if (this.luminaireProductionDM != null && this.luminaireProductionDM.MetaData.ConfigID != null)
                    {
                        return this.luminaireProductionDM.MetaData.ConfigID.ID;
                    }

                    return string.Empty;
                }

                return string.Empty;
            }
        }

        /// <summary>
        /// Returns the engineering warning when a file has loaded and any ECG has firmware major
        /// version 0. For example, ECGs with majors 2 and 0 produce the warning, while majors 2 and
        /// 3 produce an empty string.
        /// </summary>
        public string EngineeringWarning
        {
            get
            {
                if(this.luminaireProductionDM != null && this.IsLoadedSuccesfully)
                {
                    if (this.luminaireProductionDM.ECGDescriptions.Any(x => x.MetaData.FW_Major == 0))
                    {
                        return Resources.IDS_EngineeringWarning;
                    }
                }
                return string.Empty;
            }
        }
        /// <summary>
        /// Gets a value indicating whether [configuration identifier tobe shown].Not to show in case of R1 ban
        /// </summary>
        /// <value>
        /// <c>true</c> if [configuration identifier tobe shown]; otherwise, <c>false</c>.
        /// </value>
        public bool ConfigIDtobeShown 
        {
            get
            {
                if (this.luminaireProductionDM != null)
                {
                    // Unlike ConfigID, this does not look at IsLoadedSuccesfully. It depends only
                    // on whether a description is held and whether it has a ConfigID section.
                    if(this.luminaireProductionDM.MetaData.ConfigID==null)
                    {
                        return false;
                    }
                    return true;                  
                }
                return false;
            }
        }

        /// <summary>
        /// Gets the programming VM.
        /// </summary>
        /// <value>
        /// The programming VM.
        /// </value>
        public ProgrammingVM ProgrammingVM
        {
            get
            {
                return this.programmingVM;
            }
        }

        /// <summary>
        /// Gets the report VM.
        /// </summary>
        /// <value>
        /// The report VM.
        /// </value>
        public ReportDataVM ReportVM
        {
            get
            {
                return this.reportDataVM;
            }
        }

        /// <summary>
        /// Gets the printer settings VM.
        /// </summary>
        /// <value>
        /// Printer settings VM.
        /// </value>
        public PrinterSettingsVM PrinterSettingsVM
        {
            get
            {
                return this.printerSettingsVM;
            }
        }

        /// <summary>
        /// Gets the type of the program.
        /// </summary>
        /// <value>
        /// The type of the program.
        /// </value>
        public string ProgramType
        {
            get
            {
                // Shows the reworking-mode caption while the global rework lock is set.
                // UpdateProgrammingSettingsFromFile copies that lock from the file's Rework
                // section.
                if (ApplicationVariables.ProgramSettings.LockStatus)
                {
                    return Resources.IDS_ReworkingMode;
                }

                return string.Empty;
            }
        }

        /// <summary>
        /// Gets the close project command.
        /// </summary>
        /// <value>
        /// The close project command.
        /// </value>
        public RelayCommand CloseProjectCommand
        {
            get
            {
                // Each read builds a new command object. Whether it can run is decided by
                // CanCloseProjectCommandExecuted each time it is queried.
                return new RelayCommand(
                    p =>
                    {
                        this.CloseProject();
                    }, p => this.CanCloseProjectCommandExecuted());
            }
        }

        /// <summary>
        /// Gets the luminaire information.
        /// </summary>
        /// <value>
        /// The luminaire information.
        /// </value>
        public RelayCommand LuminaireInfo
        {
            get
            {
                // CanLuminaireInfoDialogExecuted returns true, so this command is always enabled.
                return new RelayCommand(
                    p =>
                    {
                        this.LuminaireInfoDialog();
                    }, p => this.CanLuminaireInfoDialogExecuted());
            }
        }

        /// <summary>
        /// Gets the ShowWorkFlowFile Info command.
        /// </summary>
        /// <value>
        /// The ShowWorkFlowFile Info command.
        /// </value>
        public RelayCommand ShowWorkFlowFileInfoCommand
        {
            get
            {
                // Both delegates receive the command parameter. Evaluating whether the command can
                // run also updates WorkFlowToolTipMessage.
                return new RelayCommand(p => this.ShowWorkFlowFileInfoCommandExecute(p), p => this.CanShowWorkFlowFileInfoCommandExecute(p));
            }
        }

        /// <summary>
        /// Gets the ECG image file path.
        /// </summary>
        /// <value>
        /// The ECG image defined in the luminaire definition.
        /// </value>
        public string EcgImageCompletePath
        {
            get
            {
                // ecgSelected is the first ECG of the loaded file, assigned in
                // LoadLuminaireProduction.
                if (this.ecgSelected != null)
                {
                    return this.ecgSelected.MetaData.ImageFileCompletePath;
                }

                return string.Empty;
            }
        }

        /// <summary>
        /// Gets or sets the summary feature VM.
        /// </summary>
        /// <value>
        /// The summary feature VM.
        /// </value>
        public SummaryVM SummaryFeatureVM
        {
            get
            {
                return this.summaryVM;
            }

            set
            {
                // The setter replaces the summary object.
                this.summaryVM = value;
                RaisePropertyChanged(() => this.SummaryFeatureVM);
                // Notification is also raised for the collection path, so bindings that go through
                // it refresh when the summary object is replaced.
                RaisePropertyChanged(() => this.SummaryFeatureVM.ECGSummaryCollection);
            }
        }

        /// <summary>
        /// Gets or sets the ecg name.
        /// </summary>
        /// <value>
        /// The name of the ecg.
        /// </value>
        public string ECGName
        {
            get
            {
                // When an ECG is selected, its device type name is returned instead of the stored
                // fallback.
                if (this.ecgSelected != null)
                {
                    return this.ecgSelected.MetaData.DeviceTypeName;
                }

                return this.ecgname;
            }

            set
            {
                // The setter writes both the fallback and the selected ECG's metadata, so an ECG
                // must be selected when it is assigned.
                this.ecgname = value;
                ecgSelected.MetaData.DeviceTypeName = value;
                RaisePropertyChanged(() => this.ECGName);
            }
        }

        /// <summary>
        /// Gets the production title in top.
        /// </summary>
        /// <value>
        /// The production title in top.
        /// </value>
        public string ProductionTitleInTop
        {
            get
            {
                return this.LuminaireName;
            }
        }

        /// <summary>
        /// Gets or sets the selected item.
        /// </summary>
        /// <value>
        /// The selected item.
        /// </value>
        public string SelectedItem
        {
            get
            {
                return this.selectedItem;
            }

            set
            {
                // The value is stored before the branch. It must not be null, because Equals is
                // called on it.
                this.selectedItem = value;

                // Choosing the summary rebuilds the summary view model from the loaded
                // description. Any other value rebuilds the report view model, so each tab switch
                // shows current data.
                if (this.selectedItem.Equals("SummaryView", StringComparison.OrdinalIgnoreCase))
                {
                    this.ShowSummaryWindow();
                    RaisePropertyChanged(() => this.SummaryFeatureVM);
                }
                else
                {
                    this.ShowReportDialog();
                    RaisePropertyChanged(() => this.ReportVM);
                }
                
                // The SelectedItem notification is raised last, after the chosen view model has
                // been rebuilt and announced.
                this.RaisePropertyChanged<string>(() => this.SelectedItem);
            }
        }

        /// <summary>
        /// Gets the title.
        /// </summary>
        /// <value>
        /// The title.
        /// </value>
        public string Title
        {
            get
            {
                return Resources.IDS_Programing;
            }
        }

        #endregion Public Properties

        #region Public Methods

        /// <summary>
        /// Shows the programming interface window for connection.
        /// This method used to launch Programming interface UI during light on DIM to X and ON
        /// </summary>
        public void ShowProgrammingInterfaceWindowForConnection()
        {
            // The first ECG stands for the whole luminaire when choosing which interface types to
            // offer in the dialog.
            if (this.luminaireProductionDM != null)
            {
                var ecgDetail = this.luminaireProductionDM.ECGDescriptions[0];
                var supportedInterfaceTypes = this.GetSupportingProgrammingInterfaces(ecgDetail);
                this.ShowProgrammingInterfaceDialog(supportedInterfaceTypes.ToArray());
            }
            else
            {
                // Without a loaded file there are no interface types to offer, so only a warning
                // is logged.
                LogBook.Add(LogCategory.Programming, LogType.Warning, "Production file is not loaded.");
            }
        }

        /// <summary>
        /// Shows the programming settings.
        /// </summary>
        public void ShowProgrammingSettings()
        {
            // Returns without a dialog when no file is loaded or the file has no ECGs, because the
            // settings view model is built from the loaded description.
            if (this.luminaireProductionDM == null || this.luminaireProductionDM.ECGDescriptions == null
                || this.luminaireProductionDM.ECGDescriptions.Count() == 0)
            {
                return;
            }

            // Each call creates a new settings view model with the lockability of the ECG set. All
            // three of its events close the presenter. SettingsChanged also clears the recorded
            // times and restarts the automatic report.
            this.programmingSettingsVM = new ProgrammingSettingsVM(ApplicationConstants.AppModes.Prodution, this.luminaireProductionDM.ECGDescriptions.IsLockable, this.luminaireProductionDM);
            this.programmingSettingsVM.SettingsChanged -= this.ProgrammingSettingsVM_SettingsChanged;
            this.programmingSettingsVM.SettingsChanged += this.ProgrammingSettingsVM_SettingsChanged;
            this.programmingSettingsVM.OkClicked -= this.ProgrammingSettingsVM_OkClicked;
            this.programmingSettingsVM.OkClicked += this.ProgrammingSettingsVM_OkClicked;
            this.programmingSettingsVM.CancelClicked -= this.ProgrammingSettingsVM_CancelClicked;
            this.programmingSettingsVM.CancelClicked += this.ProgrammingSettingsVM_CancelClicked;
            // CurrentDialogView must be assigned before IsOpen is set, because the presenter shows
            // whatever view it holds at that moment. IsOpen is then set back to false straight
            // away. The same sequence is used for every presenter dialog in this class.
            this.dialogPresenterVM.CurrentDialogView = this.programmingSettingsVM;
            this.dialogPresenterVM.IsOpen = true;
            this.dialogPresenterVM.IsOpen = false;
        }

        /// <summary>
        /// R1 method to launch a view to display Config Id issues
        /// </summary>
        public void ShowCompareConfigurationWindow()
        {
            try
            {
                // A new comparison view model is built on every call and given a minimum size of
                // 400 by 500. It then computes the differences against the loaded description.
                this.compareConfigurationStatusVM = new CompareConfigurationStatusVM(this.dialogPresenterVM, ApplicationConstants.AppModes.Prodution);
                this.compareConfigurationStatusVM.MinHeight = 400;
                this.compareConfigurationStatusVM.MinWidth = 500;
                this.compareConfigurationStatusVM.CompareConfigurationShowdifference(this.luminaireProductionDM);
                // A dialog already open in the shared presenter is closed first, so the comparison
                // view takes its place.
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
                // The exception is rethrown unchanged to the caller.
                throw;
            }
        }
        /// <summary>
        /// Saves the workflow results.
        /// </summary>
        /// <param name="productionfilePath">The productionfile path.</param>
        /// <param name="luminaireDescriptiontoSave">Description of the luminaire.</param>
        /// <param name="devicesprogrammed">The devicesprogrammed.</param>
        /// <param name="isToSaveConfigurationAsWorkFlowFile">Whether file has to be saved as configuration or as a workflow file.</param>
        public void SaveWorkflowResults(string productionfilePath, LuminaireDescription luminaireDescriptiontoSave, IList<ECGDetails> devicesprogrammed, bool isToSaveConfigurationAsWorkFlowFile)
        {
            // A read-only target file is only logged. Nothing is saved and DataSaved is not
            // raised.
            if (ApplicationConstants.CheckFileIsReadOnly(productionfilePath))
            {
                LogBook.Add(LogCategory.Application, LogType.Warning, Resources.IDS_FileReadonlyMsg);
                return;
            }

            var appImagesPath = new List<string>();
            // Images are attached only when a luminaire image is known. The luminaire image then
            // comes first, followed by every ECG image in list order, so EcgImage must already be
            // set by then.
            if (!string.IsNullOrWhiteSpace(this.LuminaireImage))
            {
                appImagesPath.Add(this.LuminaireImage);
                appImagesPath.AddRange(this.EcgImage);
            }

            // Without programming results there is nothing to write, so the method ends without a
            // log entry or event.
            if (luminaireDescriptiontoSave.ProgrammingResults != null)
            {
                //Saves in workflow file.
                if (this.luminaireProductionBL.SaveWorkflow(luminaireDescriptiontoSave, productionfilePath, appImagesPath.ToArray(), devicesprogrammed, isToSaveConfigurationAsWorkFlowFile))
                { 
                    this.RaiseDataSaved();
                }
                else
                {
                    LogBook.Add(LogCategory.Application, LogType.Warning, Resources.IDS_FileNotAccess);
                }
            }
        }

        /// <summary>
        /// Printers the settings vm_ update report settings.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
        public void PrinterSettingsVM_UpdateReportSettings(object sender, EventArgs e)
        {
            // Changed printer or report settings take effect by rebuilding the report view model.
            this.ShowReportDialog();
        }

        /// <summary>
        /// Disposes all the resources associated with this instance.
        /// </summary>
        public void Dispose()
        {
            // Follows the standard dispose pattern. Dispose(true) releases the owned objects, and
            // finalization is then suppressed.
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Saves the report in background.
        /// </summary>
        public void SaveReportInBackground()
        {
            // An empty report path is replaced by the application's default HTML report root and
            // saved to the user settings, so later calls reuse it.
            if(string.IsNullOrWhiteSpace(Settings.Default.ReportApplicationPath))
            {
                Settings.Default.ReportApplicationPath = ApplicationConstants.AutomaticHTMLReportRootPath;
                Settings.Default.Save();
            }

            // This check passes whenever the default root is not blank, which makes the existence
            // check below the real gate.
            if (!string.IsNullOrWhiteSpace(Settings.Default.ReportApplicationPath))
            {
                DirectoryInfo reportrootPath = new DirectoryInfo(Settings.Default.ReportApplicationPath);
                // A configured folder that does not exist opens the missing-folder dialog instead
                // of saving. No background work is queued in that case.
                if (!reportrootPath.Exists)
                {
                    this.ReportPathNotExist(reportrootPath.ToString());
                    return;
                }

                // The HTML report is written on a thread-pool thread. SaveReportAsync takes
                // lockSaveReport, so saves queued close together run one after another.
                ThreadPool.QueueUserWorkItem(this.SaveReportAsync);
            }
        }

        /// <summary>
        /// Method SaveLabelPrintingReport.
        /// </summary>
        public void SaveLabelPrintingReport()
        {
            try
            {
                // The label CSV is produced only once a report view model exists, which happens
                // after a file has loaded.
                if (this.reportDataVM != null)
                {
                    // The output file is Output.csv directly inside the configured spool folder.
                    // For a spool folder D:\Spool it is D:\Spool\Output.csv.
                    string outputfilepath=Settings.Default.SpoolFolderPath+"\\Output.csv";
                    // The engine builds the CSV from the spool folder, the label definition file
                    // and the production file path. Its response is not used here.
                    var _response = ProgrammingEngine.Instance.CreateCsvFiles(outputfilepath, Settings.Default.SpoolFolderPath, Settings.Default.LabelDefinitionFilePath, this.luminaireproductionFilepath);
                }
            }
            catch (Exception ex)
            {
                // A file-in-use failure is recognised by its message text and gets its own
                // message. Any other failure shows the label-printing error followed by the
                // exception message. Both cases are logged.
                if (ex.Message.Contains("File used by another process"))
                {
                    LogBook.Add(LogCategory.Application, LogType.Warning, Resources.IDS_FileUsedByAnotherProcess);
                    DialogService.Show(Resources.IDS_FileUsedByAnotherProcess, "Tuner4TRONIC Production"
                        , MessageBoxButton.OK, MessageBoxImage.Hand, MessageBoxResult.OK);
                }
                else
                {
                    LogBook.Add(LogCategory.Application, LogType.Warning, Resources.IDS_LabelPrintingFailed + ex.Message);
                    DialogService.Show(Resources.IDS_LabelPrintingFailed + ex.Message, "Tuner4TRONIC Production"
                        , MessageBoxButton.OK, MessageBoxImage.Hand, MessageBoxResult.OK);
                }
                
            }
        }

        /// <summary>
        /// Called when when culture changed.
        /// </summary>
        public override void CultureChanged()
        {
            // Raises notification again for every caption that comes from localized resources.
            this.RaisePropertyChanged(() => this.OrderCodeText);
            this.RaisePropertyChanged(() => this.CustomerOrProjectText);
            this.RaisePropertyChanged(() => this.LuminaireImageText);
            this.RaisePropertyChanged(() => this.ProgramType);

            // Each child view model that exists receives the new culture name so its own text
            // follows. The base implementation runs last.
            if (this.programmingVM != null)
            {
                this.programmingVM.CultureName = this.CultureName;
            }

            if (this.luminaireInfoVM != null)
            {
                this.luminaireInfoVM.CultureName = this.CultureName;
            }

            if (this.summaryVM != null)
            {
                this.summaryVM.CultureName = this.CultureName;
            }

            if (this.reportDataVM != null)
            {
                this.reportDataVM.CultureName = this.CultureName;
            }

            base.CultureChanged();
        }

        /// <summary>
        /// Shows the report dialog.
        /// </summary>
        public void ShowReportDialog()
        {
            // Either way a new report view model is built from the current description and file
            // name. Only when one already existed is an HTML report also written under the
            // automatic name and ReportVM announced again.
            if (this.reportDataVM == null)
            {
                this.reportDataVM = new ReportDataVM(this.luminaireProductionDM, this.luminaireProductionfileName);
            }
            else
            {
                this.reportDataVM = new ReportDataVM(this.luminaireProductionDM, this.luminaireProductionfileName);

                if (!string.IsNullOrEmpty(this.AutomaticReportFileName))
                {
                    this.reportDataVM.CreateHtmlReport(true, this.AutomaticReportFileName);
                }

                RaisePropertyChanged(() => this.ReportVM);
            }
        }

        /// <summary>
        /// Show BarCodeWindow
        /// </summary>
        public void ShowBarCodeWindow()
        {
            // The barcode folder is read from the registry, with the application's default path as
            // fallback, and kept in LuminaireBarcodeFilePath.
            this.LuminaireBarcodeFilePath = FilePathHandling.Instance.GetPathFromRegistry("BarcodeFilePath", "Tuner4TRONIC\\T4TProduction\\BarcodeProductionFilePath", ApplicationConstants.ApplicationDefaultPath);
            // The barcode view model receives the loaded description, which is null when no file
            // is open, together with the folder and the current luminaire image.
            this.luminaireInfoBarCodeVM = new LuminaireInfoBarCodeVM(this.luminaireProductionDM, string.Empty, this.LuminaireBarcodeFilePath, this.LuminaireImage);
            this.luminaireInfoBarCodeVM.OkClicked -= this.LuminaireInfoBarCodeVM_OkClicked;
            this.luminaireInfoBarCodeVM.OkClicked += this.LuminaireInfoBarCodeVM_OkClicked;
            this.luminaireInfoBarCodeVM.CancelClicked -= this.LuminaireInfoBarCodeVM_CancelClicked;
            this.luminaireInfoBarCodeVM.CancelClicked += this.LuminaireInfoBarCodeVM_CancelClicked;
            this.dialogPresenterVM.CurrentDialogView = this.luminaireInfoBarCodeVM;
            this.dialogPresenterVM.IsOpen = true;
            this.dialogPresenterVM.IsOpen = false;
        }

        /// <summary>
        /// Opens the production file.
        /// </summary>
        /// <param name="luminaireProductionfileName">Name of the luminaire production file.</param>
        /// <param name="filetobeopeningfromBarCode">if set to <c>true</c> [filetobeopening from bar code].</param>
        public void OpenProductionFile(string luminaireProductionfileName, bool filetobeopeningfromBarCode = false)
        {
            try
            {
                // The wait cursor is set through the dispatcher, so it is applied on the UI
                // thread. The finally block clears it the same way on every exit path, including
                // the early returns.
                this.Dispatcher.Invoke(() => 
                {
                    Mouse.OverrideCursor = Cursors.Wait;
                });
                // Cleared before Open, so the ref parameter receives only the files extracted from
                // this file.
                this.lstExtractedFiles = null;
                // Stores the path used for label printing, read-only checks, the summary and the
                // workflow dialog, even before the file has been read.
                this.luminaireproductionFilepath = luminaireProductionfileName;
                if (this.luminaireProductionBL != null)
                {
                    // The file is read here only to choose a route by version. Upgrade is given
                    // the file name, not this result.
                    LuminaireDescription luminaireProductionDMtemp = this.luminaireProductionBL.Open(luminaireProductionfileName, ref this.lstExtractedFiles, false);
                    // Version routes: 1 or below is refused as old. Below 4 is upgraded. 4 or 5 is
                    // upgraded when any ECG has a version below 4 and loaded directly otherwise.
                    // Anything above 5 is refused as unknown. For example, file version 5 with ECG
                    // versions 4 and 3 is upgraded, while version 5 with ECG versions 4 and 4
                    // loads directly.
                    if (luminaireProductionDMtemp.Version <= 1)
                    {
                        DialogService.Show(Resources.IDS_OldProductionFile, "Tuner4TRONIC Production",
                            MessageBoxButton.OK, MessageBoxImage.Hand, MessageBoxResult.OK);
                        return;
                    }
                    else if (luminaireProductionDMtemp.Version < 4
                        || (luminaireProductionDMtemp.Version == 4
                        || luminaireProductionDMtemp.Version == 5)
                        && luminaireProductionDMtemp.ECGDescriptions.Any(x => x.Version < 4))
                    {
                        string[] upgradedFiles = null;
                        // The status starts as Fail, so only an explicit Success reported by
                        // Upgrade leads to loading.
                        ApplicationConstants.ProductionFileUpgradeStatus upgradeStatus = ApplicationConstants.ProductionFileUpgradeStatus.Fail;
                        LuminaireDescription luminaireProdDesc = this.luminaireProductionBL.Upgrade(luminaireProductionfileName, ref upgradedFiles, ref upgradeStatus, false, ApplicationConstants.AppModes.Prodution);
                        if (upgradeStatus == ApplicationConstants.ProductionFileUpgradeStatus.Success)
                        {
                            // The upgraded description is marked as upgraded and passed through
                            // MPCFeatureMapper before it is loaded.
                            luminaireProdDesc.IsUpgradedConfiguration = true;
                            MPCFeatureMapper.Map(luminaireProdDesc);
                            // Loads with the files listed by the upgrade, not with those extracted
                            // by the first open.
                            this.LoadLuminaireProduction(luminaireProdDesc, luminaireProductionfileName, upgradedFiles);
                        }
                        else
                        {
                            DialogService.Show(Resources.IDS_OpenProductionUpgradeFail, "Tuner4TRONIC Production",
                            MessageBoxButton.OK, MessageBoxImage.Hand, MessageBoxResult.OK);
                            // Returning inside try still runs the finally block, so the cursor is
                            // restored.
                            return;
                        }
                    }
                    else if (luminaireProductionDMtemp.Version == 4
                        || luminaireProductionDMtemp.Version == 5)
                    {
                        // A current-format file loads with the files extracted by the first open.
                        this.LoadLuminaireProduction(luminaireProductionDMtemp, luminaireProductionfileName, this.lstExtractedFiles);
                    }
                    else
                    {
                        DialogService.Show(Resources.IDS_UnknownProductionFile,
                        "Tuner4TRONIC Production", MessageBoxButton.OK, MessageBoxImage.Hand, MessageBoxResult.OK);
                        return;
                    }

                    // A file opened from the barcode dialog does not update the production folder
                    // remembered in the registry.
                    if (!filetobeopeningfromBarCode)
                    {
                        FilePathHandling.Instance.SetPathToRegistry(Path.GetDirectoryName(luminaireProductionfileName), "ProductionFilePath", "Tuner4TRONIC\\T4TProduction\\ProductionFilePath");
                    }

                    // A read-only file stays loaded and only a warning is shown. The counter
                    // prompt below is skipped in that case.
                    if (ApplicationConstants.CheckFileIsReadOnly(luminaireProductionfileName))
                    {
                        DialogService.Show(Tuner4TRONIC.Resources.Properties.Resources.IDS_FileReadonlyMsg,
                       "Tuner4TRONIC Production", MessageBoxButton.OK, MessageBoxImage.Hand, MessageBoxResult.OK);
                    }
                    else if (this.IsCurrentLoadedFile)
                    {
                        // Clearing the counters is offered only when at least one luminaire has
                        // passed or failed.
                        if (ProgrammingEngine.Instance.LuminairePassedCount > 0 || ProgrammingEngine.Instance.LuminaireFailedCount > 0)
                        {
                            Mouse.OverrideCursor = null;
                            this.Dispatcher.Invoke(() =>
                            {
                                // With more than one programming interface, the interface dialog's
                                // window owns the prompt. Otherwise this view model's DialogWindow
                                // does.
                                if (this.programmingInterfaceManagerVM != null && this.programmingInterfaceManagerVM.ProgrammingInterfaces != null && this.programmingInterfaceManagerVM.ProgrammingInterfaces.Count() > 1)
                                {
                                    this.ShowClearPassOrFailCounterDialog(this.programmingInterfaceManagerVM.DialogWindow);
                                }
                                else
                                {
                                    this.ShowClearPassOrFailCounterDialog(this.DialogWindow);
                                }
                            });

                        }
                    }

                    // Reached only when the file was loaded or upgraded, because every refusal
                    // returns earlier.
                    LogBook.Add(LogCategory.General, LogType.Debug, "Luminaire Production File Opened : File Name:" + luminaireProductionfileName);
                }
            }
            catch (Exception ex)
            {
                // Exceptions from reading, upgrading and the general catch in
                // LoadLuminaireProduction all end here. They are shown and logged, not rethrown,
                // so callers see no exception.
                this.Dispatcher.Invoke(() =>
                {
                    Mouse.OverrideCursor = null;
                });

                DialogService.Show(Resources.IDS_OpenProductionFail, "Tuner4TRONIC Production",
                        MessageBoxButton.OK, MessageBoxImage.Hand, MessageBoxResult.OK);

                LogBook.Add(LogCategory.Application, LogType.Debug, "Open production file failed");
                LogBook.Add(LogType.Debug, ex);
            }
            finally
            {
                // Runs after every path, including the early returns and the catch, so the wait
                // cursor is always removed.
                this.Dispatcher.Invoke(() =>
                {
                    Mouse.OverrideCursor = null;
                });
            }
        }

        /// <summary>
        /// Disposes all the resources associated with this instance.
        /// </summary>
        /// <param name="disposing">if set to <c>true</c> managed resources should be disposed; otherwise, only unmanaged resources.</param>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The description is dropped first, so getters return their empty values during
                // teardown.
                this.luminaireProductionDM = null;
                // ProgrammingInterfaceManager events are static. They must be detached, or the
                // manager would keep this instance reachable and keep calling its handlers.
                this.UnRegisterForProgrammingInterfaceEvents();

                // Each owned child is disposed only if it was created. Most are created lazily by
                // dialogs, so any of them can still be null here.
                if (this.programmingVM != null)
                {
                    this.programmingVM.Dispose();
                }

                if (this.compareConfigurationStatusVM != null)
                {
                    this.compareConfigurationStatusVM.Dispose();
                }
                
                if (this.luminaireProductionBL != null)
                {
                    this.luminaireProductionBL.Dispose();
                }

                if (this.luminaireInfoBarCodeVM != null)
                {
                    this.luminaireInfoBarCodeVM.Dispose();
                }

                if (this.workFlowFileVM != null)
                {
                    this.workFlowFileVM.Dispose();
                }

                if (this.luminaireInfoVM != null)
                {
                    this.luminaireInfoVM.Dispose();
                }
            }
        }
        #endregion Protected Methods

        #region Private Methods

        /// <summary>
        /// Shows the clear passorfailCounter dialog
        /// </summary>
        /// <param name="dialogwindow">The dialogwindow.</param>
        private void ShowClearPassOrFailCounterDialog(Window dialogwindow)
        {
            // No is the default answer. Only an explicit Yes clears the results through the
            // programming view model.
            if (DialogService.Show(Resources.IDS_WF_ClearPassFailCounters, this.Title, MessageBoxButton.YesNo, MessageBoxImage.Exclamation, MessageBoxResult.No, dialogwindow) == MessageBoxResult.Yes)
            {
                this.ProgrammingVM.ClearResults(false, true, true);
            }
        }

        /// <summary>
        /// Determines whether this instance [can show work flow file information command execute] the specified parameter.
        /// </summary>
        /// <param name="parameter">The parameter.</param>
        /// <returns>
        ///   <c>true</c> if this instance [can show work flow file information command execute] the specified parameter; otherwise, <c>false</c>.
        /// </returns>
        private bool CanShowWorkFlowFileInfoCommandExecute(object parameter)
        {
            // The checks run in order, and each exit also sets the tooltip. With Settings Lock
            // off, or while programming, the tooltip is cleared. A read-only file shows the
            // read-only hint. A loaded file shows the create-workflow hint and enables the
            // command.
            if (!Settings.Default.Lock)
            {
                this.WorkFlowToolTipMessage = null;
                return false;
            }

            if (this.ProgrammingVM != null && this.ProgrammingVM.IsProgramming)
            {
                this.WorkFlowToolTipMessage = null;
                return false;
            }

            if (ApplicationConstants.CheckFileIsReadOnly(this.luminaireproductionFilepath))
            {
                this.WorkFlowToolTipMessage = Resources.IDS_ReadOnly;
                return false;
            }

            if (this.IsLoadedSuccesfully && this.luminaireProductionDM != null)
            {
                this.WorkFlowToolTipMessage = Resources.IDS_CreateWorkFlowFile;
                return true;
            }

            // Reached when nothing is loaded. The tooltip keeps whatever text it had before.
            return false;
        }

        /// <summary>
        /// Shows the work flow file information command execute.
        /// </summary>
        /// <param name="parameter">The parameter.</param>
        private void ShowWorkFlowFileInfoCommandExecute(object parameter)
        {
            try
            {
                // The workflow view model receives this instance, the loaded description, the
                // programming view model, the shared presenter and the GUID. It is kept in
                // workFlowFileVM so that Dispose can release it.
                this.workFlowFileVM = new WorkFlowFileVM(this, this.luminaireProductionDM, this.programmingVM, this.dialogPresenterVM, this.guid);
                this.workFlowFileVM.Title = Resources.IDS_ProductionFileWithWorkflow;
                this.workFlowFileVM.ProductionFilePath = this.luminaireproductionFilepath;
                this.workFlowFileVM.Show();
            }
            catch (Exception ex)
            {
                // Any failure shows the creation-failed message and is logged. The finally block
                // clears the cursor in every case.
                DialogService.Show(Resources.IDS_CreateLuminaireFileFailed, "Tuner4TRONIC Development",
                         MessageBoxButton.OK, MessageBoxImage.Hand, MessageBoxResult.OK);

                LogBook.Add(LogCategory.Application, LogType.Debug, Resources.IDS_CreateLuminaireFileFailed);
                LogBook.Add(LogType.Debug, ex);
            }
            finally
            {
                Mouse.OverrideCursor = null;
            }
        }

        /// <summary>
        /// Printers the settings vm_ save label printing report.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void PrinterSettingsVM_SaveLabelPrintingReport(object sender, EventArgs e)
        {
            // The label settings raise this when the spool folder path changes, so the label CSV
            // is produced again for the new folder.
            this.SaveLabelPrintingReport();
        }
        
        /// <summary>
        /// Luminaires the information dialog.
        /// </summary>
        /// <returns>
        /// Object type.
        /// </returns>
        private object LuminaireInfoDialog()
        {
            LuminaireConfiguration luminaireConfiguration = new LuminaireConfiguration();
            // The info view model is created once and then reused. Its handlers are attached only
            // when it is first created.
            if (this.luminaireInfoVM == null)
            {
                this.luminaireInfoVM = new CreateNewLuminaireVM(ConfigurationType.Info);
                this.luminaireInfoVM.CancelClicked -= this.LuminaireInfoVM_CancelClicked;
                this.luminaireInfoVM.CancelClicked += this.LuminaireInfoVM_CancelClicked;
                this.luminaireInfoVM.OkClicked -= this.LuminaireInfoVM_OkClicked;
                this.luminaireInfoVM.OkClicked += this.LuminaireInfoVM_OkClicked;
            }

            // The collection is built for the Info configuration type, with a callback that always
            // returns false.
            ECGConfigurationCollectionVM ecgConfigurationCollectionVM = new ECGConfigurationCollectionVM(this.Dispatcher, ConfigurationType.Info, () => { return false; });       
            
            // Each ECG is passed through SerializePlainFile. The results are kept in an array of
            // the same length and order, and the view models below are built from them.
            ECGDescription[] ecgDescription = new ECGDescription[this.luminaireProductionDM.ECGDescriptions.Count()];
            var iterator = 0;

            //Serializing the objects
            foreach (ECGDescription t in this.luminaireProductionDM.ECGDescriptions) 
            {
                var item = (ECGDescription)t.SerializePlainFile(t);
                ecgDescription[iterator] = item;
                iterator++;
            } 

            foreach (var item in ecgDescription) 
            {
                // These fields are assigned inside the loop, to the same values each time, so they
                // are set before the first ECG view model receives the configuration object.
                luminaireConfiguration.ECGDescriptions = this.luminaireProductionDM.ECGDescriptions;
                luminaireConfiguration.MetaData = this.luminaireProductionDM.MetaData;
                luminaireConfiguration.ToolName = this.luminaireProductionDM.ToolName;
                ecgConfigurationCollectionVM.Add(new ECGConfigurationVM(item, () => { return false; }, false, luminaireConfiguration));
            }

            this.luminaireInfoVM.Load(luminaireConfiguration, ecgConfigurationCollectionVM, this.LuminaireName, true);
            // The demo-image check runs on the image chosen by Load, before it is overwritten
            // below. A path containing LuminaireDemoImage disables changing the image.
            if (this.luminaireInfoVM.LuminaireImage.Contains("LuminaireDemoImage"))
            {
                this.luminaireInfoVM.ImgChangeEnabled = false;
            }
            else
            {
                this.luminaireInfoVM.ImgChangeEnabled = true;
            }

            // The loaded production image and luminaire name replace whatever Load put into the
            // info view model.
            this.luminaireInfoVM.LuminaireImage = this.LuminaireImage;
            this.luminaireInfoVM.LuminaireName = this.luminaireProductionDM.MetaData.LuminaireName;

            this.dialogPresenterVM.CurrentDialogView = this.luminaireInfoVM;
            // The title is set together with the view, just before opening.
            this.dialogPresenterVM.Title = Resources.IDS_LuminaireDescription;
            this.dialogPresenterVM.IsOpen = true; 
            if (this.dialogPresenterVM.IsOpen)
            {
                this.dialogPresenterVM.IsOpen = false;
            }

            // The return value is always false, and the command does not use it.
            return false;
        }

        /// <summary>
        /// Luminaires the info vm_ cancel clicked.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs" /> instance containing the event data.</param>
        private void LuminaireInfoVM_CancelClicked(object sender, EventArgs e)
        {
            // Closes the shared presenter only if it is open.
            if (this.dialogPresenterVM.IsOpen)
            {
                this.dialogPresenterVM.IsOpen = false;
            }
        }

        /// <summary>
        /// Luminaires the info vm_ ok clicked.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The LuminaireConfigurationEventArgs instance containing the event data.</param>
        private void LuminaireInfoVM_OkClicked(object sender, LuminaireConfigurationEventArgs e)
        {
        }

        /// <summary>
        /// Closes the project.
        /// </summary>
        private void CloseProject()
        {
            try
            {
                string message = Resources.IDS_ConfirmCloseConfiguration;
                // Yes is the default answer. Answering No leaves the file and all state loaded.
                if (DialogService.Show(message, Resources.IDS_T4TPApplicationTitle, MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.Yes) == MessageBoxResult.Yes)
                {
                    LogBook.Add(LogCategory.General, LogType.Debug, "Luminaire Production File Closed : File Name:" + this.luminaireProductionfileName);
                    // Clearing the description makes the metadata getters and
                    // CanCloseProjectCommandExecuted fall back to their empty or false states.
                    this.luminaireProductionDM = null;

                    if (this.programmingVM != null)
                    {
                        // Interface events are detached before the programming view model is
                        // disposed, and the field is then set to null.
                        this.UnRegisterForProgrammingInterfaceEvents();
                        this.programmingVM.Dispose();
                    }

                    this.programmingVM = null;
                    this.IsLoadedSuccesfully = false;
                    this.IsCurrentLoadedFile = false;
                    // Listeners of CloseLuminaireProject are told only after all state has been
                    // reset. The event is raised with null arguments.
                    this.RaiseCloseLuminaireConfiguration();
                }
            }
            catch (Exception ex)
            {
                LogBook.Add(LogCategory.Application, LogType.Debug, Resources.IDS_CloseFailed);
                LogBook.Add(LogType.Debug, ex);
            }
        }

        /// <summary>
        /// Raises Close the luminaire configuration event.
        /// </summary>
        private void RaiseCloseLuminaireConfiguration()
        {
            if (this.CloseLuminaireProject != null)
            {
                this.CloseLuminaireProject(this, null);
            }
        }

        /// <summary>
        /// Determines whether this instance can close project command executed.
        /// </summary>
        /// <returns>
        ///   <c>true</c> if this instance can close project command executed; otherwise, <c>false</c>.
        /// </returns>
        private bool CanCloseProjectCommandExecuted()
        {
            // Closing is allowed only with Settings Lock on, no programming running and a file
            // loaded.
            if (!Settings.Default.Lock)
            {
                return false;
            }

            if (this.ProgrammingVM != null && this.ProgrammingVM.IsProgramming)
            {
                return false;
            }

            if (this.IsLoadedSuccesfully && this.luminaireProductionDM != null)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Clears the gloabl program settings data.
        /// </summary>
        private void ClearGloablProgramSettingsData()
        {
            // These defaults apply when a file has no metadata: first programming selected and
            // single programming enabled, with the rework lock, unlock code, parameter
            // verification, settings lock and disable-family flag cleared.
            // EnableDifferentProgrammingModes and ProgrammingMode keep their previous values.
            ApplicationVariables.ProgramSettings.FirstProgrammingSelected = true;
            ApplicationVariables.ProgramSettings.LockStatus = false;
            ApplicationVariables.ProgramSettings.UnlockCode = string.Empty;
            ApplicationVariables.ProgramSettings.IsVerifyParameters = false;
            ApplicationVariables.ProgramSettings.EnableSingleProgramming = true;
            ApplicationVariables.ProgramSettings.LockSettings = false;
            ApplicationVariables.ProgramSettings.DisableFamilyProgrammingOptionIsSelected = false;
        }

        /// <summary>
        /// Determines whether this instance [can luminaire information dialog executed].
        /// </summary>
        /// <returns>
        ///   <c>true</c> if this instance [can luminaire information dialog executed] otherwise, <c>false</c>.
        /// </returns>
        private bool CanLuminaireInfoDialogExecuted()
        {
            // Always true, so the info command is always enabled.
            return true;
        }

        /// <summary>
        /// Images the handling on OPen configuration.
        /// </summary>
        /// <param name="luminaireFileName">Name of the luminaire file.</param>
        /// <param name="lstExtractedFiles">The LST extracted files.</param>
        /// <param name="luminaireConfigurationDM">The luminaireconfiguration data model.</param>
        private void ImageHandlingOnOPenConfiguration(string luminaireFileName, string[] lstExtractedFiles, LuminaireDescription luminaireConfigurationDM)
        {
            try
            {
                // Nothing happens unless the file yielded extracted files. Otherwise EcgImage and
                // LuminaireImage are rebuilt from them.
                if (lstExtractedFiles != null && lstExtractedFiles.Count() > 0)
                {
                    string luminaireImageName = luminaireConfigurationDM.MetaData.LuminaireImage;
                    string luminaireImagePathNew;
                    string tempFolder;
                    var appImagesPath = new List<string>();
                    // The luminaire image is looked up first by its exact file name, then by
                    // reading %20 in extracted names as a space, and last by the file-name part of
                    // the stored name, which is copied to the application folder at once. For
                    // example, a stored name "My Lamp.png" matches an extracted "My%20Lamp.png" in
                    // the second step.
                    if (lstExtractedFiles.Any(x => Path.GetFileName(x).Equals(luminaireImageName)))
                    {
                        luminaireImagePathNew = lstExtractedFiles.FirstOrDefault(x => Path.GetFileName(x).Equals(luminaireImageName));
                    }
                    else
                    {
                        if (string.IsNullOrWhiteSpace(lstExtractedFiles.FirstOrDefault(x => Path.GetFileName(x).Replace("%20", " ").Equals(luminaireImageName))))
                        {
                            luminaireImagePathNew = lstExtractedFiles.FirstOrDefault(x => Path.GetFileName(x).Equals(Path.GetFileName(luminaireImageName)));
                            this.CopyImageToAppFolder(luminaireImagePathNew, Path.GetFileNameWithoutExtension(luminaireFileName));
                        }
                        else
                        {
                            luminaireImagePathNew = lstExtractedFiles.FirstOrDefault(x => Path.GetFileName(x).Replace("%20", " ").Equals(luminaireImageName));
                        }
                    }

                    // The found file's own name replaces the stored name, so later path building
                    // and the final LuminaireImage use the name as it was extracted.
                    if (!string.IsNullOrEmpty(luminaireImagePathNew))
                    {
                        luminaireImageName = Path.GetFileName(luminaireImagePathNew);
                    }
                    // tempFolder ends up holding the folder of the last ECG image found. That
                    // folder is deleted after all copying is done.
                    tempFolder = string.Empty;

                    // ECG images use the same exact-then-%20 lookup. Only images whose file exists
                    // are copied and added to the list, so the list can have fewer entries than
                    // there are ECGs.
                    for (int i = 0; i < luminaireConfigurationDM.ECGDescriptions.Count; i++)
                    {
                        string ecgImageName = luminaireConfigurationDM.ECGDescriptions[i].MetaData.ImageFileName;
                        string ecgImagePathNew;
                        if (lstExtractedFiles.Any(x => Path.GetFileName(x).Equals(ecgImageName)))
                        {
                            ecgImagePathNew = lstExtractedFiles.FirstOrDefault(x => Path.GetFileName(x).Equals(ecgImageName));
                        }
                        else
                        {
                            ecgImagePathNew = lstExtractedFiles.FirstOrDefault(x => Path.GetFileName(x).Replace("%20", " ").Equals(ecgImageName));
                        }

                        if (File.Exists(ecgImagePathNew))
                        {
                            tempFolder = Path.GetDirectoryName(ecgImagePathNew);

                            // A file found through %20 is first renamed to the stored name. For
                            // example, Driver%20A.png becomes Driver A.png in the same folder and
                            // is then copied. An exact match gives back the same path, which
                            // exists, so it is copied as it is.
                            string ecgTempImagePath = Path.Combine(tempFolder, ecgImageName);
                            if (!File.Exists(ecgTempImagePath))
                            {
                                try
                                {
                                    // If the move or the copy fails, the exception is ignored and
                                    // the image is still added to the list below.
                                    File.Move(ecgImagePathNew, ecgTempImagePath);
                                    this.CopyImageToAppFolder(ecgTempImagePath, Path.GetFileNameWithoutExtension(luminaireFileName));
                                }
                                catch (Exception)
                                {
                                }
                            }
                            else
                            {
                                this.CopyImageToAppFolder(ecgImagePathNew, Path.GetFileNameWithoutExtension(luminaireFileName));
                            }

                            // The listed path is where the application keeps the image for this
                            // project. It is built from the ECG image name and the project file
                            // name without its extension.
                            string appImagePath = ApplicationConstants.GetImagePathFromApplicationName("T4T Production", ecgImageName, Path.GetFileNameWithoutExtension(luminaireFileName));
                            appImagesPath.Add(appImagePath);
                        }
                    }

                    // The luminaire image is handled only when a file was found. A null path from
                    // a failed lookup fails File.Exists.
                    if (File.Exists(luminaireImagePathNew))
                    {
                        string luminaireTempFolder = Path.GetDirectoryName(luminaireImagePathNew);

                        string luminaireTempImagePath = Path.Combine(luminaireTempFolder, luminaireImageName);
                        if (!File.Exists(luminaireTempImagePath))
                        {
                            try
                            {
                                File.Move(luminaireImagePathNew, luminaireTempImagePath);
                                this.CopyImageToAppFolder(luminaireTempImagePath, Path.GetFileNameWithoutExtension(luminaireFileName));
                            }
                            catch(Exception)
                            {
                            }
                        }
                        else
                        {
                            this.CopyImageToAppFolder(luminaireImagePathNew, Path.GetFileNameWithoutExtension(luminaireFileName));
                        }
                        // The luminaire's extraction folder is deleted recursively only after all
                        // ECG images have been copied, because they may share that folder. Errors
                        // while deleting are ignored.
                        try
                        {
                            if (Directory.Exists(luminaireTempFolder))
                            {
                                Directory.Delete(luminaireTempFolder, true);
                            }
                        }
                        catch (Exception)
                        {
                        }
                    }

                    // LuminaireImage is set only while a description is held.
                    // LoadLuminaireProduction ensures this by assigning luminaireProductionDM
                    // before it calls this method.
                    if (this.luminaireProductionDM != null)
                    {
                        this.LuminaireImage = ApplicationConstants.GetImagePathFromApplicationName("T4T Production", luminaireImageName, Path.GetFileNameWithoutExtension(luminaireFileName));
                    }

                    // The last ECG image folder is removed in the same way. It may already be gone
                    // if it was the luminaire's folder.
                    try
                    {
                        if (!string.IsNullOrEmpty(tempFolder))
                        {
                            if (Directory.Exists(tempFolder))
                            {
                                Directory.Delete(tempFolder, true);
                            }
                        }
                    }
                    catch (Exception)
                    {
                    }

                    // EcgImage is replaced as a whole list, and both image properties are
                    // announced.
                    this.EcgImage = appImagesPath;
                    RaisePropertyChanged(() => this.LuminaireImage);
                    RaisePropertyChanged(() => this.EcgImage);
                }
            }
            catch(Exception)
            {
            }
        }
        
        /// <summary>
        /// Copies the image to application folder.
        /// </summary>
        /// <param name="filepath">The filepath.</param>
        /// <param name="projectFileName">Name of the project file.</param>
        private void CopyImageToAppFolder(string filepath,string projectFileName)
        {
            // A null or empty path, such as one from a lookup that found nothing, is ignored.
            if (string.IsNullOrEmpty(filepath))
            {
                return;
            }

            // This folder name is the same one passed to GetImagePathFromApplicationName, so
            // copied files land where the listed image paths point.
            string imgNameFolder = "T4T Production";

            string applicationFolderPath;
            // The default image goes to the shared LuminaireImages folder. Any other image goes to
            // a subfolder named after the project file; project "Lamp" gives LuminaireImages\Lamp
            // under the SYROVIO\T4T Production user data folder. Existing files are never
            // overwritten, so the first copy for a name is kept.
            if (filepath == ApplicationConstants.GetDefaultImagePath())
            {
                string destFolder = Tools.OS.Path.GetFolderApplicationUserData("SYROVIO", Path.Combine(imgNameFolder, "LuminaireImages"), true);
                if (!File.Exists(Path.Combine(destFolder, Path.GetFileName(filepath))))
                {
                    File.Copy(filepath, Path.Combine(destFolder, Path.GetFileName(filepath)));
                }
            }
            else
            {
                applicationFolderPath = Tools.OS.Path.GetFolderApplicationUserData("SYROVIO", Path.Combine(imgNameFolder, "LuminaireImages", projectFileName), true);
                if (!File.Exists(Path.Combine(applicationFolderPath, Path.GetFileName(filepath))))
                {
                    File.Copy(filepath, Path.Combine(applicationFolderPath, Path.GetFileName(filepath)));
                }
            }
        }

        /// <summary>
        /// Loads the luminaire production.
        /// </summary>
        /// <param name="luminaireProductionDM">The luminaire production data model.</param>
        /// <param name="luminaireProductionfileName">Name of the luminaire production file.</param>
        /// <param name="lstExtractedFiles">The list of extracted files.</param>
        /// <returns>
        /// true if the loading has been done; otherwise false.
        /// </returns>
        private bool LoadLuminaireProduction(LuminaireDescription luminaireProductionDM, string luminaireProductionfileName, string[] lstExtractedFiles)
        {
            try
            {
                // Cleared first, so a load that stops early or throws leaves the view in its
                // not-loaded state.
                this.IsLoadedSuccesfully = false;
                if (luminaireProductionDM == null)
                {
                    return false;
                }

                if (luminaireProductionDM.ECGDescriptions == null)
                {
                    return false;
                }

                // The first ECG becomes the selected one. An empty ECG list throws here, and the
                // general catch rethrows it after clearing the flag.
                this.ecgSelected = luminaireProductionDM.ECGDescriptions[0];
                this.luminaireProductionDM = luminaireProductionDM;
                // The global programming settings are taken from the file before anything else
                // reads them.
                this.UpdateProgrammingSettingsFromFile(luminaireProductionDM.MetaData);
                this.luminaireProductionfileName = luminaireProductionfileName;
                // Images are resolved before programmingVM.Load, because Load is given
                // LuminaireImage.
                this.ImageHandlingOnOPenConfiguration(luminaireProductionfileName, lstExtractedFiles, luminaireProductionDM);
                // Music stays off only during the reload sequence and is turned back on after the
                // connection attempt.
                this.programmingVM.DontPlayMusic = true;
                // Interface events are detached while the engine singleton is disposed and the
                // interface manager is fully reset. Any events raised by that reset therefore do
                // not reach this class's reconnect handlers. They are attached again after the
                // programming view model has loaded.
                this.UnRegisterForProgrammingInterfaceEvents();
                ProgrammingEngine.Instance.Dispose();
                ProgrammingInterfaceManager.Reset(true);
                this.programmingVM.Load(luminaireProductionDM, this.luminaireProductionfileName, this.LuminaireImage);
                this.programmingVM.RefreshResultsArea();
                this.RegisterForProgrammingInterfaceEvents();
                // The connection attempt needs luminaireProductionDM to be set, because it reads
                // the first ECG.
                this.ProgrammingInterfaceConnection();
                this.programmingVM.DontPlayMusic = false;
                // Set before the refresh, so the localized captions and ConfigID are evaluated as
                // loaded.
                this.IsLoadedSuccesfully = true;
                this.RefreshLuminaireInformation();
                // A new report view model replaces the old one. ResetReport then names the
                // automatic report and starts its first background save.
                this.reportDataVM = new ReportDataVM(luminaireProductionDM, luminaireProductionfileName);
                this.ResetReport();

                // Subscribers are notified after loading and before the summary is built.
                if (this.NewProductionFileLoaded != null)
                {
                    this.NewProductionFileLoaded();
                }
                //Show summary window
                this.ShowSummaryWindow();

                this.RaisePropertyChanged<string>(() => this.SelectedItem);
                this.RaisePropertyChanged<SummaryVM>(() => this.SummaryFeatureVM);
                this.RaisePropertyChanged<ReportDataVM>(() => this.ReportVM);
                // Assigning the production tab runs the setter's report branch. That branch builds
                // the report view model again and writes the HTML report under the automatic name.
                this.SelectedItem = "ProductionTabView";

                // The cloud program-result service is started after each successful load.
                T4TCloudProgramResultAPIService.Start();

                // Navigation to this view model is the last step, once all state is in place.
                NavigationService.NavigateTo(this);
            }
            catch (IOException)
            {
            }
            catch (Exception)
            {
                this.IsLoadedSuccesfully = false;
                throw;
            }

            return true;
        }

        /// <summary>
        /// Resets the report.
        /// </summary>
        private void ResetReport()
        {
            // For a production file named Lamp on machine PC1, this gives Report_Lamp_PC1_
            // followed by the current long time and the short date, both in the current culture's
            // format.
            this.AutomaticReportFileName = string.Format(AutomaticReportFileNameFormat, Path.GetFileNameWithoutExtension(this.luminaireProductionfileName), Environment.MachineName, DateTime.Now.ToLongTimeString(), DateTime.Now.ToShortDateString());

            if (this.reportDataVM != null)
            {
                // The report's window becomes the owner for later dialogs, such as the
                // missing-folder message and the counter prompt.
                this.DialogWindow = this.reportDataVM.DialogWindow;
            }

            // The newly named report is saved in the background at once.
            this.SaveReportInBackground();
        }

        /// <summary>
        /// Events  the barcode cancel clicked.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void LuminaireInfoBarCodeVM_CancelClicked(object sender, EventArgs e)
        {
            // Closes the shared presenter without any other change.
            this.dialogPresenterVM.IsOpen = false;
        }

        /// <summary>
        /// Events  the barcode ok clicked.
        /// </summary>
        /// <param name="luminaireFilePath">The luminaire file path.</param>
        /// <param name="luminaireDescription">The luminaire description.</param>
        /// <param name="extractedFiles">The list of extracted files.</param>
        private void LuminaireInfoBarCodeVM_OkClicked(string luminaireFilePath, LuminaireDescription luminaireDescription, string[] extractedFiles)
        {
            // The barcode dialog is closed and removed from the presenter before any message is
            // shown or any file is opened.
            this.dialogPresenterVM.IsOpen = false;
            this.dialogPresenterVM.CurrentDialogView = null;
            // Version 1 is refused here. Versions up to 5 are passed on with the barcode flag, and
            // OpenProductionFile applies its own version rules again.
            if (luminaireDescription.Version == 1)
            {
                DialogService.Show(Resources.IDS_OldProductionFile, "Tuner4TRONIC Production",
                                        MessageBoxButton.OK, MessageBoxImage.Asterisk, MessageBoxResult.OK);
            }
            else if (luminaireDescription.Version <= 5)
            {
                // The path and extracted files are stored first, but OpenProductionFile clears the
                // extracted list again before it reads the file.
                this.luminaireproductionFilepath = luminaireFilePath;
                this.lstExtractedFiles = extractedFiles;
                this.OpenProductionFile(luminaireFilePath, true);
            }
            else
            {
                DialogService.Show(Resources.IDS_UnknownProductionFile,
                "Tuner4TRONIC Production", MessageBoxButton.OK, MessageBoxImage.Hand, MessageBoxResult.OK);
            }
        }

        /// <summary>
        /// Programming interface connect.
        /// </summary>
        private void ProgrammingInterfaceConnection()
        {
            // The first ECG decides which interface types qualify.
            var ecgSelected = this.luminaireProductionDM.ECGDescriptions[0];
            if (ProgrammingInterfaceManager.ValidProgrammingInterfaces != null)
            {
                var supportedInterfaceTypes = this.GetSupportingProgrammingInterfaces(ecgSelected);
                // A lazy filter over the valid interfaces that keeps those whose type matches one
                // of the supported types.
                var filteredList = ProgrammingInterfaceManager.ValidProgrammingInterfaces.Where(x => ApplicationHelper.CompareInterfaceType(x.InterfaceType, supportedInterfaceTypes.ToArray()));

                // A preferred device among the supported types comes first. Otherwise exactly one
                // match is connected directly, several matches open the selection dialog
                // asynchronously, and no match is logged as an error.
                if (ProgrammingInterfaceManager.IsPreferredDevicePresent(supportedInterfaceTypes.ToArray()))
                {
                    if (!ProgrammingInterfaceManager.ConnectPreferredDevice(supportedInterfaceTypes.ToArray()))
                    {
                        LogBook.Add(LogCategory.Programming, LogType.Debug, "Failed to connect preferred programming interface.");
                    }
                }
                else
                {
                    // The filter is turned into an array once, so the counts below do not run it
                    // again.
                    var second = filteredList as IProgrammer[] ?? filteredList.ToArray();
                    if (second.Count() == 1)
                    {
                        if (!ProgrammingInterfaceManager.Connect(second.First()))
                        {
                            LogBook.Add(LogCategory.Application, LogType.Error, Resources.IDS_FailedToConnect);
                        }
                    }
                    else if (second.Count() > 1)
                    {
                        // BeginInvoke queues the dialog on the dispatcher without blocking the
                        // caller, which can be a manager event handler running under
                        // lockPIChangeEvent.
                        this.Dispatcher.BeginInvoke(new Action(() => 
                        {
                            this.ShowProgrammingInterfaceDialog(supportedInterfaceTypes.ToArray());
                        }));
                    }
                    else if (second.Count() == 0)
                    {
                        LogBook.Add(LogCategory.Application, LogType.Error, Resources.IDS_NoProgrammerFound);
                    }
                }
            }
            else
            {
                LogBook.Add(LogCategory.Application, LogType.Debug, "ProgrammingInterfaceConnect:" + Resources.IDS_NoProgrammerFound);
            }
        }

        /// <summary>
        /// Gets the supported programming interface types.
        /// </summary>
        /// <param name="ecgSelected">The ECG possible programming interface types.</param>
        /// <returns>List of programming interfaces</returns>
        private List<ApplicationConstants.ProgInterfaceType> GetSupportingProgrammingInterfaces(ECGDescription ecgSelected)
        {
            var supportedInterfaceTypes = new List<ApplicationConstants.ProgInterfaceType>();
            // With several ECGs, any DALI or DALI bus capability narrows the list to DALI alone.
            // Otherwise, and always for a single ECG, the ECG's own types are used as listed. For
            // example, three ECGs whose first ECG lists DALI_Bus and one other type give only
            // DALI.
            if (this.TotalECGs > 1)
            {
                if (ecgSelected.MetaData.InterfaceTypes.Contains(ApplicationConstants.ProgInterfaceType.DALI) ||
                    ecgSelected.MetaData.InterfaceTypes.Contains(ApplicationConstants.ProgInterfaceType.DALI_Bus))
                {
                    supportedInterfaceTypes.Add(ApplicationConstants.ProgInterfaceType.DALI);
                }
                else
                {
                    supportedInterfaceTypes.AddRange(ecgSelected.MetaData.InterfaceTypes);
                }
            }
            else
            {
                supportedInterfaceTypes.AddRange(ecgSelected.MetaData.InterfaceTypes);
            }

            return supportedInterfaceTypes;
        }

        /// <summary>
        /// Closes the Programming Interface dialog.
        /// </summary>
        /// <param name="sender">Values of the event sender.</param>
        /// <param name="e">Empty event argument.</param>
        private void ProgrammingInterfaceManagerVM_CancelClicked(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Closes the Programming Interface dialog.
        /// </summary>
        /// <param name="sender">Values of the event sender.</param>
        /// <param name="e">Empty event argument.</param>
        private void ProgrammingInterfaceManagerVM_OkClicked(object sender, EventArgs e)
        {
        }

        /// <summary>
        ///  Interface detected
        /// </summary>
        /// <param name="programmerInstance">Instance of programmer</param>
        private void ProgrammingInterfaceManager_ActiveProgrammerDetected(IProgrammer programmerInstance)
        {
            // Only logged; the connection itself is handled by the manager.
            LogBook.Add(LogCategory.General, LogType.Debug, "Programming Interface Connected.");
        }

        /// <summary>
        /// Methods to be executed when there is change in Connection status.
        /// </summary>
        /// <param name="programmerInstance">Instance of programmer</param>
        private void ProgrammingInterfaceManager_ActiveProgrammerRemoved(IProgrammer programmerInstance)
        {
            // When the active programmer is removed, the manager is reset with false and a new
            // connection is attempted at once.
            ProgrammingInterfaceManager.Reset(false);
            this.ProgrammingInterfaceConnection();
        }

        /// <summary>
        /// When the Interface connection fails
        /// </summary>
        /// <param name="programmerInstance">Instance of programmer</param>
        private void ProgrammingInterfaceManager_ConnectionFailed(IProgrammer programmerInstance)
        {
            // Only logged; no retry is started from here.
            LogBook.Add(LogCategory.Application, LogType.Debug, "Programming Interface Connection Failed.");
        }

        /// <summary>
        /// Interface list changed.
        /// </summary>
        /// <param name="pichangeType">Programming interface state change type.</param>
        private void ProgrammingInterfaceManager_ProgrammingInterfacesChanged(ApplicationConstants.PIChangeType pichangeType)
        {
            // Change notifications are handled one at a time under lockPIChangeEvent, so two
            // changes arriving together cannot start reconnections in parallel.
            lock (this.lockPIChangeEvent)
            {
                // An insertion or removal matters only if at least one valid interface matching
                // the first ECG's types is powered on. If none is, nothing is done. With no file
                // loaded, this filter is skipped.
                if (pichangeType == ApplicationConstants.PIChangeType.Inserted || pichangeType == ApplicationConstants.PIChangeType.InterfaceRemoved)
                {
                    if (this.luminaireProductionDM != null && this.luminaireProductionDM.ECGDescriptions != null)
                    {
                        var ecgSelected = this.luminaireProductionDM.ECGDescriptions[0];
                        if (ProgrammingInterfaceManager.ValidProgrammingInterfaces.Where(x => ApplicationHelper.CompareInterfaceType(x.InterfaceType, ecgSelected.MetaData.InterfaceTypes) && x.IsPowerOn).Count() == 0)
                        {
                            return;
                        }
                    }

                    // A reconnection runs only when there is no active programmer or it is
                    // disconnected. A working connection is left alone.
                    if (ProgrammingInterfaceManager.ActiveProgrammer == null || !ProgrammingInterfaceManager.ActiveProgrammer.IsConnected)
                    {
                        ProgrammingInterfaceManager.Reset(false);
                        this.ProgrammingInterfaceConnection();
                    }
                }
                else if (pichangeType == ApplicationConstants.PIChangeType.InterfaceAdded)
                {
                    // An added interface leads to reconnection only when it is the single valid
                    // interface.
                    if (ProgrammingInterfaceManager.ValidProgrammingInterfaces != null && ProgrammingInterfaceManager.ValidProgrammingInterfaces.Count == 1)
                    {
                        if (ProgrammingInterfaceManager.ActiveProgrammer == null || !ProgrammingInterfaceManager.ActiveProgrammer.IsConnected)
                        {
                            ProgrammingInterfaceManager.Reset(false);
                            this.ProgrammingInterfaceConnection();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Programmings the settings vm_ settings changed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
        private void ProgrammingSettingsVM_SettingsChanged(object sender, EventArgs e)
        {
            // Changed settings clear the recorded times, close the dialog and start a new
            // automatic report under a fresh name.
            TimeRecordingService.Instance.ClearAll();
            this.CloseDialog();
            this.ResetReport();
        }

        /// <summary>
        /// Closes the dialog.
        /// </summary>
        private void CloseDialog()
        {
            if (this.dialogPresenterVM != null)
            {
                // ProgramType is announced again on every close, so the reworking-mode caption
                // follows the current lock status.
                this.dialogPresenterVM.IsOpen = false;
                this.RaisePropertyChanged<string>(() => this.ProgramType);
            }
        }

        /// <summary>
        /// Programmings the settings vm_ cancel clicked.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">event argument</param>
        private void ProgrammingSettingsVM_CancelClicked(object sender, EventArgs e)
        {
            // Cancel only closes the dialog.
            this.CloseDialog();
        }

        /// <summary>
        /// Programmings the settings vm_ ok clicked.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">event argument</param>
        private void ProgrammingSettingsVM_OkClicked(object sender, EventArgs e)
        {
            // OK only closes the dialog.
            this.CloseDialog();
        }

        /// <summary>
        /// Programmings the VM_ clear results initiated.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void ProgrammingVM_ClearResultsInitiated(object sender, EventArgs e)
        {
            // Clearing results starts a new automatic report name and saves it.
            this.ResetReport();
        }

        /// <summary>
        /// Programmings the VM_ programming status changed.
        /// </summary>
        private void ProgrammingVM_ProgrammingStatusChanged()
        {
            // The save is posted to the dispatcher instead of running inline, so this handler
            // returns at once whatever thread raised it.
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                this.SaveReportInBackground(); 
            }));
        }

        /// <summary>
        /// Programmings the VM_ programming completed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">event argument</param>
        private void ProgrammingVM_ProgrammingCompleted(object sender, EventArgs e)
        {
            try
            {
                // Labels print only when a spool folder is set and printing is enabled. A missing
                // folder with printing enabled shows the folder dialog instead.
                if (!string.IsNullOrWhiteSpace(Settings.Default.SpoolFolderPath))
                {
                    DirectoryInfo spoolPath = new DirectoryInfo(Settings.Default.SpoolFolderPath);
                    if (!spoolPath.Exists && Settings.Default.PrintStatus)
                    {
                        this.SpoolingFolderPathDoesNotExist(Settings.Default.SpoolFolderPath);
                    }
                    else if (spoolPath.Exists && Settings.Default.PrintStatus)
                    {
                        // Printing is given the production file path, the same path used for the
                        // label CSV.
                        ProgrammingEngine.Instance.PrintLabelinSpecifiedPath(this.luminaireproductionFilepath);
                    }
                }
            } 
            catch (Exception ex)
            {
                // The same message test as in SaveLabelPrintingReport picks the dialog, but
                // nothing is logged here.
                if (ex.Message.Contains("File used by another process"))
                {
                    DialogService.Show(Resources.IDS_FileUsedByAnotherProcess, "Tuner4TRONIC Production", MessageBoxButton.OK, MessageBoxImage.Hand, MessageBoxResult.OK);
                }
                else
                {
                    DialogService.Show(Resources.IDS_LabelPrintingFailed + ex.Message, "Tuner4TRONIC Production", MessageBoxButton.OK, MessageBoxImage.Hand, MessageBoxResult.OK);
                }
            }
        }

        /// <summary>
        /// Programmings the VM update andSave workFlow file.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">event argument</param>
        private void ProgrammingVM_UpdateandSaveWorkFlowFile(object sender, EventArgs e)
        {
            // Writes the programming results into the loaded production file as workflow results,
            // with false as the configuration flag and the engine's list of programmed devices.
            this.SaveWorkflowResults(this.luminaireProductionfileName,this.luminaireProductionDM, ProgrammingEngine.Instance.DevicesProgrammed, false);
        }

        /// <summary>
        /// Reports the path not exist.
        /// </summary>
        /// <param name="path">The path.</param>
        private void ReportPathNotExist(string path)
        {
            // The missing folder is logged every time. The dialog appears only when isDialogShown
            // is false, and the flag is set again afterwards.
            LogBook.Add(LogCategory.Application, LogType.Warning, string.Format(Resources.IDS_ReportPathNotFound, path));
            if (!this.isDialogShown)
            {
                this.isDialogShown = true;
                if (DialogService.Show(Resources.IDS_ReportFolderDoesNotExist + " " + Resources.IDS_FolderDoesNotExistinNetwork, Resources.IDS_ProductionReport,
                    MessageBoxButton.OK, MessageBoxImage.Hand, MessageBoxResult.OK, this.DialogWindow) == MessageBoxResult.OK)
                {
                    // After OK, the cursor is cleared and the printer settings are loaded with
                    // true as argument, using this view model's window as owner.
                    System.Windows.Input.Mouse.OverrideCursor = null;
                    this.printerSettingsVM.DialogWindow = this.DialogWindow;
                    this.printerSettingsVM.Load(true);
                }

                // Resetting the flag here lets the next missing-folder event show the dialog
                // again.
                this.isDialogShown = false;
            }
        }

        /// <summary>
        /// Reports the path not exist.
        /// </summary>
        /// <param name="path">The path.</param>
        private void SpoolingFolderPathDoesNotExist(string path)
        {
            LogBook.Add(LogCategory.Application, LogType.Warning, string.Format(Resources.IDS_FolderDoesNotExist, path));
            // Skipped while the report-folder dialog is up. This method reads isDialogShown but
            // never sets it.
            if (!this.isDialogShown 
                && DialogService.Show(Resources.IDS_FolderDoesNotExist + " " + Resources.IDS_AlternateLabelPath, Resources.IDS_ProductionReport,
                    MessageBoxButton.OK, MessageBoxImage.Hand, MessageBoxResult.OK, this.DialogWindow) == MessageBoxResult.OK)
            {
                System.Windows.Input.Mouse.OverrideCursor = null;
                this.labelPrintSettingsVM.DialogWindow = this.DialogWindow;
                this.labelPrintSettingsVM.Load(true);
            }
        }

        /// <summary>
        /// Refreshes the luminaire information.
        /// </summary>
        private void RefreshLuminaireInformation()
        {
            // Announces every property derived from the loaded description, so bindings read them
            // again after a load.
            this.RaisePropertyChanged(() => this.LuminaireProductionFileName);
            this.RaisePropertyChanged(() => this.Customer);
            this.RaisePropertyChanged(() => this.Description);
            this.RaisePropertyChanged(() => this.ProgramType);
            this.RaisePropertyChanged(() => this.LuminaireImage);
            this.RaisePropertyChanged(() => this.EcgImage);
            this.RaisePropertyChanged(() => this.LuminaireName);
            this.RaisePropertyChanged(() => this.OrderCode);
            this.RaisePropertyChanged(() => this.OrderCodeText);
            this.RaisePropertyChanged(() => this.CustomerOrProjectText);
            this.RaisePropertyChanged(() => this.LuminaireImageText);
            this.RaisePropertyChanged(() => this.ConfigIDText);
            this.RaisePropertyChanged(() => this.ConfigID);
            this.RaisePropertyChanged(() => this.ConfigIDtobeShown);
            this.RaisePropertyChanged(() => this.EcgImageCompletePath);
            this.RaisePropertyChanged(() => this.ECGName);
            this.RaisePropertyChanged(() => this.ProductionTitleInTop);
        }
        
        /// <summary>
        /// Registers for programming interface events.
        /// </summary>
        private void RegisterForProgrammingInterfaceEvents()
        {
            // Each handler is removed before it is added, so calling this again after a reload
            // does not attach it twice.
            ProgrammingInterfaceManager.ProgrammingInterfacesChanged -= this.ProgrammingInterfaceManager_ProgrammingInterfacesChanged;
            ProgrammingInterfaceManager.ProgrammingInterfacesChanged += this.ProgrammingInterfaceManager_ProgrammingInterfacesChanged;
            ProgrammingInterfaceManager.ActiveProgrammerDetected -= this.ProgrammingInterfaceManager_ActiveProgrammerDetected;
            ProgrammingInterfaceManager.ActiveProgrammerDetected += this.ProgrammingInterfaceManager_ActiveProgrammerDetected;
            ProgrammingInterfaceManager.ActiveProgrammerRemoved -= this.ProgrammingInterfaceManager_ActiveProgrammerRemoved;
            ProgrammingInterfaceManager.ActiveProgrammerRemoved += this.ProgrammingInterfaceManager_ActiveProgrammerRemoved;
            ProgrammingInterfaceManager.ConnectionFailed -= this.ProgrammingInterfaceManager_ConnectionFailed;
            ProgrammingInterfaceManager.ConnectionFailed += this.ProgrammingInterfaceManager_ConnectionFailed;
        }

        /// <summary>
        /// Saves the report asynchronously.
        /// </summary>
        /// <param name="state">The state.</param>
        private void SaveReportAsync(Object state)
        {
            // Queued saves run one after another. A failure is logged and does not stop later
            // saves.
            lock (this.lockSaveReport)
            {
                try
                {
                    // Nothing is written until a report view model exists and ResetReport has set
                    // an automatic name.
                    if (this.reportDataVM != null && !string.IsNullOrEmpty(this.AutomaticReportFileName))
                    {
                        this.reportDataVM.CreateHtmlReport(false, this.AutomaticReportFileName);
                    }
                }
                catch(Exception ex)
                {
                    LogBook.Add(LogType.Debug, ex);
                    LogBook.Add(LogCategory.Application, LogType.Error, Resources.IDS_ErrCreatingBackupReport);
                }
            }
        }
        
        /// <summary>
        /// Shows the programming interface dialog.
        /// </summary>
        private void ShowProgrammingInterfaceDialog(ApplicationConstants.ProgInterfaceType[] interfaceTypes)
        {
            // Interface events are detached while the dialog is in charge. In this class they are
            // attached again only by the next LoadLuminaireProduction.
            this.UnRegisterForProgrammingInterfaceEvents();
            if (this.programmingInterfaceManagerVM != null)
            {
                this.programmingInterfaceManagerVM = null;
            }

            // A new interface view model is created on every call. OpenProductionFile later uses
            // its window and interface list for the counter prompt.
            this.programmingInterfaceManagerVM = new ProgrammingInterfacesVM(this.dialogPresenterVM, ApplicationConstants.AppModes.Prodution);
            this.programmingInterfaceManagerVM.CancelClicked -= this.ProgrammingInterfaceManagerVM_CancelClicked;
            this.programmingInterfaceManagerVM.CancelClicked += this.ProgrammingInterfaceManagerVM_CancelClicked;
            this.programmingInterfaceManagerVM.OkClicked -= this.ProgrammingInterfaceManagerVM_OkClicked;
            this.programmingInterfaceManagerVM.OkClicked += this.ProgrammingInterfaceManagerVM_OkClicked;
            // Show is called with false, true and the interface types passed in.
            this.programmingInterfaceManagerVM.Show(false, true, interfaceTypes);
        }

        /// <summary>
        /// Show the summary window.
        /// </summary>
        private void ShowSummaryWindow()
        {
            //Show ECG summary window
            if (this.EcgImage != null && this.EcgImage.Count > 0)
            {
                // The summary receives the loaded description, the file path, the first ECG twice,
                // and the first ECG image when any image was found, otherwise an empty path. It
                // needs a loaded file with at least one ECG.
                this.summaryVM = new SummaryVM(this.luminaireProductionDM,
                                this.luminaireproductionFilepath,
                                this.luminaireProductionDM.ECGDescriptions[0],
                                this.luminaireProductionDM.ECGDescriptions[0],
                                this.EcgImage[0],
                                true,
                                ApplicationVariables.ProgramSettings.FirstProgrammingSelected,
                                this.luminaireProductionDM.ECGDescriptions.ToList());
            }
            else
            {
                this.summaryVM = new SummaryVM(this.luminaireProductionDM,
                                this.luminaireproductionFilepath,
                                this.luminaireProductionDM.ECGDescriptions[0],
                                this.luminaireProductionDM.ECGDescriptions[0],
                                string.Empty,
                                true,
                                ApplicationVariables.ProgramSettings.FirstProgrammingSelected,
                                this.luminaireProductionDM.ECGDescriptions.ToList());
            }

            // A collection is created when the summary did not provide one, so the items can be
            // added below.
            if (this.summaryVM.ECGSummaryCollection == null)
            {
                this.summaryVM.ECGSummaryCollection = new System.Collections.ObjectModel.ObservableCollection<ECGSummary>();
            }

            // One summary item per ECG, paired with the image at the same index when the list is
            // long enough and with an empty path otherwise.
            for (int i = 0; i < this.luminaireProductionDM.ECGDescriptions.Count; i++)
            {
                ECGSummary eCGSummary;
                if (this.EcgImage != null && this.EcgImage.Count > i)
                {
                    eCGSummary = new ECGSummary(this.luminaireProductionDM.ECGDescriptions[i],
                                                this.luminaireProductionDM.ECGDescriptions[i],
                                                this.EcgImage[i],
                                                true,
                                                this.luminaireProductionDM.ECGDescriptions.Count,
                                                ApplicationVariables.ProgramSettings.FirstProgrammingSelected);
                }
                else
                {
                    eCGSummary = new ECGSummary(this.luminaireProductionDM.ECGDescriptions[i],
                                                this.luminaireProductionDM.ECGDescriptions[i],
                                                string.Empty,
                                                true,
                                                this.luminaireProductionDM.ECGDescriptions.Count,
                                                ApplicationVariables.ProgramSettings.FirstProgrammingSelected);
                }
                
                this.summaryVM.ECGSummaryCollection.Add(eCGSummary);

                ////To hide the config ID for R1 ban
                var allEcgsAreReady = this.luminaireProductionDM.ECGDescriptions.All(x => x.SubDevices.Any(y => y.PropertyList.Any(z => z.PgmName == "Bank1:ConfigID" || z.PgmName == "ModelInfo-0:ConfigID")));
                if (this.luminaireProductionDM.MetaData.ConfigID != null && this.luminaireProductionDM.MetaData.ConfigID.IsProgramming && allEcgsAreReady)
                {
                    this.summaryVM.ECGSummaryCollection[i].ConfigID = "ConfigID: " + this.luminaireProductionDM.MetaData.ConfigID.ID;
                    this.summaryVM.ECGSummaryCollection[i].ConfigIDTobeShown = Visibility.Visible;
                }
                else
                {
                    this.summaryVM.ECGSummaryCollection[i].ConfigIDTobeShown = Visibility.Collapsed; ////To hide the config Id if r1 ban is not available
                }
            }

            // The summary and each item are refreshed after all items and ConfigID states are in
            // place.
            this.summaryVM.Refresh();
            this.summaryVM.ECGSummaryCollection.ToList().ForEach(x => x.Refresh());
            // A minimum size of 600 by 1000 and summary mode are set last.
            this.summaryVM.MinHeight = 600;
            this.summaryVM.MinWidth = 1000;
            this.summaryVM.IsSummaryView = true;
        }

        /// <summary>
        /// Unregisters from programming interface events.
        /// </summary>
        private void UnRegisterForProgrammingInterfaceEvents()
        {
            // Matches RegisterForProgrammingInterfaceEvents. Removing a handler that is not
            // attached has no effect, so repeated calls do no harm.
            ProgrammingInterfaceManager.ProgrammingInterfacesChanged -= this.ProgrammingInterfaceManager_ProgrammingInterfacesChanged;
            ProgrammingInterfaceManager.ActiveProgrammerDetected -= this.ProgrammingInterfaceManager_ActiveProgrammerDetected;
            ProgrammingInterfaceManager.ActiveProgrammerRemoved -= this.ProgrammingInterfaceManager_ActiveProgrammerRemoved;
            ProgrammingInterfaceManager.ConnectionFailed -= this.ProgrammingInterfaceManager_ConnectionFailed;
        }

        /// <summary>
        /// Updates the programming settings from file.
        /// </summary>
        /// <param name="productionSetting">The production setting.</param>
        private void UpdateProgrammingSettingsFromFile(LuminaireConfigurationMetaData productionSetting)
        {
            // A file without metadata resets the global settings to defaults.
            if (productionSetting == null)
            {
                this.ClearGloablProgramSettingsData();
                return;
            }

            // Every load starts with first programming selected, and verification and single
            // programming come from the file.
            ApplicationVariables.ProgramSettings.FirstProgrammingSelected = true;
            ApplicationVariables.ProgramSettings.IsVerifyParameters = productionSetting.VerifyParameters;
            ApplicationVariables.ProgramSettings.EnableSingleProgramming = productionSetting.IsEnableSingleProgramming;
            // Without a Rework section, the lock status and unlock code keep their previous
            // values.
            if (productionSetting.Rework != null)
            {
                ApplicationVariables.ProgramSettings.LockStatus = productionSetting.Rework.Selected;
                ApplicationVariables.ProgramSettings.UnlockCode = productionSetting.Rework.Code;
                // The codes 0000 and 0x00000000 are both stored as an empty unlock code.
                if (productionSetting.Rework.Code == "0000" || productionSetting.Rework.Code == "0x00000000")
                {
                    ApplicationVariables.ProgramSettings.UnlockCode = string.Empty; ////default password for T82-11F
                }
            }

            // Different programming modes are enabled only when OEM settings exist and their
            // password type equals the numeric value of PassWordType.Nomal, written as text.
            if (productionSetting.OEM != null && productionSetting.OEM.PasswordType == ((int)ApplicationConstants.PassWordType.Nomal).ToString())
            {
                ApplicationVariables.ProgramSettings.EnableDifferentProgrammingModes = true;
            }
            else
            {
                ApplicationVariables.ProgramSettings.EnableDifferentProgrammingModes = false;
            }

            // The programming mode is always set to AllEcgsSombined, whatever the file contains.
            ApplicationVariables.ProgramSettings.ProgrammingMode = ApplicationConstants.ProgrammingModes.AllEcgsSombined;
            ApplicationVariables.ProgramSettings.LockSettings = productionSetting.LockSettings;
            // The file's FamilyProgramming flag is stored inverted, as the disable option.
            ApplicationVariables.ProgramSettings.DisableFamilyProgrammingOptionIsSelected = !productionSetting.FamilyProgramming;
        }

        /// <summary>
        /// Printers the settings VM_ save report.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
        private void PrinterSettingsVM_SaveReport(object sender, EventArgs e)
        {
            // A save requested from the printer settings goes through the same path check and
            // background queue as every other save.
            this.SaveReportInBackground();
        }

        #endregion Private Methods

        /// <summary>
        /// Raises Data Saved Event.
        /// </summary>
        private void RaiseDataSaved()
        {
            // Raised only after a successful workflow save in SaveWorkflowResults.
            if (this.DataSaved != null)
            {
                this.DataSaved();
            }
        }
    }
}
