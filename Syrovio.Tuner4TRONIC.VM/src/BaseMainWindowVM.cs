namespace Syrovio.Tuner4TRONIC.VM
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.IO;
    using System.Windows;
    using System.Windows.Input;
    using System.Windows.Media;
    using Common;
    using Syrovio.Tools.Logging;
    using Syrovio.Tuner4TRONIC.BL;
    using Syrovio.Tuner4TRONIC.Common.Helper;
    using Syrovio.Tuner4TRONIC.Communication;
    using Syrovio.Tuner4TRONIC.VM.DialogViewModel;

    /// <summary>
    /// This class is the base view model class for main window, it will contain all the common properties, functions for both application modes
    /// </summary>
    public abstract class BaseMainWindowVM : BaseVM
    {
        #region Private Fields

        /// <summary>
        /// Local variable for current application mode
        /// </summary>
        private ApplicationConstants.AppModes applicationMode;

        /// <summary>
        /// The display message
        /// </summary>
        private MessageBoxVM messageBoxVM;

        /// <summary>
        /// Set by the NoProgrammerConnected event and read by ShowProgramStatusIcon, so the status
        /// icon can stay visible even when there is no active programmer instance.
        /// </summary>
        private bool programmingInterfaceConnectionStatus;
        #endregion
        #region protected Methods
        /// <summary>
        /// Initializes a new instance of the <see cref="BaseMainWindowVM" /> class.
        /// </summary>
        /// <param name="applicationMode">Current application mode</param>
        protected BaseMainWindowVM(ApplicationConstants.AppModes applicationMode)
        {
            // This is stored before the culture setup, StartDeviceCommunication and
            // InitializeLogging run, because all three branch on it.
            this.applicationMode = applicationMode;

            // set the application mode to static variable
            ApplicationVariables.Instance.ApplicationMode = applicationMode;

            // By the time this runs, the BaseVM constructor has already set CultureName from
            // ApplicationVariables.ApplicationMode. The next line assigns the mode again, so the
            // culture is chosen from the constructor argument.
            if (applicationMode == ApplicationConstants.AppModes.Production)
            {
                // set the culture name to the culture name from settings
                this.CultureName = ProductionSettings.Properties.Settings.Default.CurrentUICulture;
                // This covers a setting that is null or empty, where ChangeCulture could not build
                // a CultureInfo, as well as a first run. The fallback is written back so the next
                // start finds en-US.
                if (ProductionSettings.Properties.Settings.Default.CurrentUICulture == string.Empty || ProductionSettings.Properties.Settings.Default.CurrentUICulture == null)
                {
                    // Update the culture name to en-US
                    ProductionSettings.Properties.Settings.Default.CurrentUICulture = "en-US";
                    ProductionSettings.Properties.Settings.Default.Save();

                    // The CultureName above was already set from the empty setting. Reassigning
                    // here switches to en-US, and the CultureName setter only calls ChangeCulture
                    // when the name actually differs.
                    this.CultureName = "en-US";
                }
            }
            else if (applicationMode == ApplicationConstants.AppModes.Development)
            {
                // Load Default culture for Development mode
                DevelopmentSettings.Properties.Settings.Default.CurrentUICulture = "en-US";
                // Development mode always runs in en-US, and any value stored earlier is
                // overwritten on each start.
                DevelopmentSettings.Properties.Settings.Default.Save();

                this.CultureName = "en-US";
            }

            #region Dialog Service

            // method for showing the message box
            DialogService.ShowMessage += this.DialogService_ShowMessage;

            // method for updateing message box properties
            DialogService.UpdateMessage += this.DialogService_UpdateMessage;

            // method for showing common windows message box
            DialogService.ShowWindowsMessage += this.DialogService_ShowWindowsMessage;

            // method for close the message box
            DialogService.CloseMessage += DialogService_CloseMessage;
            #endregion

            // Initilaize Device Communication based on the mode.
            this.StartDeviceCommunication();

            // Initialize Logging for complete application
            this.InitializeLogging();
        }
        #endregion
        /// <summary>
        /// Gets a value indicating whether an active programmer is connected
        /// </summary>
        public bool DaliMagicDetected
        {
            get
            {
                // This is true only when an active programmer exists and reports itself connected.
                // Being powered alone is not enough.
                return ProgrammingInterfaceManager.ActiveProgrammer != null && ProgrammingInterfaceManager.ActiveProgrammer.IsConnected;
            }
        }

        /// <summary>
        /// Shows the status icon when an active programmer exists even if it is not connected, or
        /// when the last NoProgrammerConnected event passed true.
        /// </summary>
        public bool ShowProgramStatusIcon
        {
            get
            {
                if (ProgrammingInterfaceManager.ActiveProgrammer != null)
                {
                    return true;
                }

                if (this.programmingInterfaceConnectionStatus == true) {
                    return true;
                }

                return false;
            }
        }

        /// <summary>
        /// Gets or sets the display message
        /// </summary>
        public MessageBoxVM MessageBoxVM
        {
            get
            {
                return this.messageBoxVM;
            }

            set
            {
                // This throws on a null value, so MessageBoxVM must never be set to null.
                // Assigning the same instance raises no change notification.
                if (value.Equals(this.messageBoxVM))
                {
                    return;
                }
                this.messageBoxVM = value;

                this.RaisePropertyChanged(() => this.MessageBoxVM);
            }
        }

        /// <summary>
        /// This is delegated method called from DialogService.
        /// This method is a generic method for showing the message in message box which provided inside the main window.
        /// calling the method is like sync method, it means the calling method will wait until the returns the MessageBoxResultType.
        /// here for custom message box will execute in UI thread only (meaning invokes from application calls back to update UI elements).
        /// </summary>
        /// <param name="messageBoxText">message which will display in message box</param>
        /// <param name="title">custom title for message box.</param>
        /// <param name="messagebuttonType">which type of button you need display/</param>
        /// <param name="messageboxType">show message box type</param>
        /// <param name="parent">Based on parent variable show the, if you provid the UI window in this variable it will show the customer message box/common message box in center of the window</param>
        /// <param name="isNeverShowAgainAvailable">true/false based on it will show always check box in message box</param>
        /// <param name="height">height of message box</param>
        /// <param name="width">width of message box.</param>
        /// <returns>message box type</returns>
        private MessageBoxResultType DialogService_ShowMessage(string messageBoxText, string title, MessageBoxButtonType messagebuttonType, MessageBoxType messageboxType, bool isNeverShowAgainAvailable, int height, int width, Window parent = null)
        {
            // The dialog view model is built and bound on the UI thread. Invoke blocks the calling
            // thread until that work is done.
            this.Dispatcher.Invoke(() =>
            {
                // A new MessageBoxVM is created on every call, which replaces any box already
                // open. The Finish action does nothing.
                this.MessageBoxVM = new MessageBoxVM(title)
                {
                    Finish = new Action<object>((object o) =>
                    {
                        // action to be performed.
                    }),
                    MessageBoxType = messageboxType,
                    MessageText = messageBoxText
                };

                // Error and Fatal share red, Info is green and Warning is orange. Any other type
                // keeps the default colour of MyColor.
                if (messageboxType == DialogViewModel.MessageBoxType.Error || messageboxType == DialogViewModel.MessageBoxType.Fatal)
                {
                    this.MessageBoxVM.MyColor = new SolidColorBrush(System.Windows.Media.Colors.Red);
                }
                else if (messageboxType == MessageBoxType.Info)
                {
                    this.MessageBoxVM.MyColor = new SolidColorBrush(System.Windows.Media.Colors.Green);
                }
                else if (messageboxType == MessageBoxType.Warning)
                {
                    this.MessageBoxVM.MyColor = new SolidColorBrush(System.Windows.Media.Colors.Orange);
                }

                // Decides whether the "don't show again" option is offered on this box.
                this.MessageBoxVM.EnableDontShowOption = isNeverShowAgainAvailable;

                // Here we are setting, which types of button need to display in messsage box UI.
                if (messagebuttonType == MessageBoxButtonType.Ok)
                {
                    // Each button type sets all three flags, so nothing carries over from a
                    // previous box. A type not listed here leaves the defaults from the new
                    // MessageBoxVM.
                    this.MessageBoxVM.EnableOkButton = true;
                    this.MessageBoxVM.EnableCancelButton = false;
                    this.MessageBoxVM.EnableRetryButton = false;
                }
                else if (messagebuttonType == MessageBoxButtonType.OkCancel)
                {
                    this.MessageBoxVM.EnableOkButton = true;
                    this.MessageBoxVM.EnableCancelButton = true;
                    this.MessageBoxVM.EnableRetryButton = false;
                }
                else if (messagebuttonType == MessageBoxButtonType.YesNo)
                {
                    // YesNo reuses the Cancel button and has no OK, so only one button is enabled
                    // here.
                    this.MessageBoxVM.EnableOkButton = false;
                    this.MessageBoxVM.EnableCancelButton = true;
                    this.MessageBoxVM.EnableRetryButton = false;
                }
                else if (messagebuttonType == MessageBoxButtonType.RetryCancel)
                {
                    this.MessageBoxVM.EnableOkButton = false;
                    this.MessageBoxVM.EnableCancelButton = true;
                    this.MessageBoxVM.EnableRetryButton = true;
                }

                this.MessageBoxVM.Height = height;
                this.MessageBoxVM.Width = width;

                // This flag lets other code through DialogService know that an in-window box is
                // showing. It is not reset anywhere in this class.
                DialogService.IsCustomMessageBoxVisible = true;

                // This will show the Message box in UI
                this.MessageBoxVM.IsOpen = true;
            });

            // at the end return the Message box result type.
            return this.MessageBoxVM.MessageBoxResultType;
        }

        /// <summary>
        /// This is delegated method called from DialogService.
        /// This method is a generic method for updating the content in custom message box which provided inside the main window.
        /// here for custom message box will execute in UI thread only (meaning invokes from application calls back to update UI elements).
        /// </summary>
        /// <param name="message">message string which will store in messagebox's message text</param>
        /// <param name="enableRetryButton">true to show retry button or false to hide retry button</param>
        /// <param name="enableOkButton">true to show ok button or false to hide ok button</param>
        private void DialogService_UpdateMessage(string message, bool enableRetryButton, bool enableOkButton)
        {
            // An update arriving before any box has been shown is silently ignored. Unlike
            // ShowMessage, this does not switch to the UI thread.
            if (this.MessageBoxVM != null)
            {
                this.MessageBoxVM.MessageText = message;
                this.MessageBoxVM.EnableRetryButton = enableRetryButton;
                this.MessageBoxVM.EnableOkButton = enableOkButton;
            }
        }

        /// <summary>
        /// This delegated method is used to close the custom message box
        /// </summary>
        /// <returns>true or false (is message box closed or not)</returns>
        private bool DialogService_CloseMessage()
        {
            // if custom message box is available then try to close this box.
            if (this.MessageBoxVM != null)
            {
                // Closing only hides the current box. The method returns true even when no box
                // exists.
                this.MessageBoxVM.IsOpen = false;
            }

            return true;
        }

        /// <summary>
        /// This is delegated method called from DialogService.
        /// This method is a generic method for showing the message in Windows message box which provided by WPF.
        /// calling the method is like sync method, it means the calling method will wait until the returns the MessageBoxResult.
        /// here for windows message box will execute in UI thread only.
        /// </summary>
        /// <param name="messageBoxText">message which will display in message box</param>
        /// <param name="caption">custom title for message box.</param>
        /// <param name="button">which type of button need to show</param>
        /// <param name="icon">which message box icon need to shown</param>
        /// <param name="defaultResult">message box result for default</param>
        /// <param name="parent">based on this parent variable show the, if you provid the UI window in this variable it will show the customer message box/common message box in center of the window</param>
        /// <returns>message box result</returns>
        private MessageBoxResult DialogService_ShowWindowsMessage(string messageBoxText, string caption, MessageBoxButton button, MessageBoxImage icon, MessageBoxResult defaultResult, Window parent = null)
        {
            // This stays None when there is no parent and no main window, so the box is skipped
            // and None is returned.
            MessageBoxResult result = MessageBoxResult.None;

            this.Dispatcher.Invoke(() =>
            {
                // if parent is not set in this method
                if (parent == null && Application.Current != null)
                {
                    // results the parent window (Main Window)
                    parent = Application.Current.MainWindow;
                }

                if (parent != null)
                {
                    // DialogIsOpened brackets the blocking MessageBox.Show call, so other code can
                    // tell that a modal system dialog is up. It is reset only if Show returns
                    // normally.
                    DialogService.DialogIsOpened = true;
                    result = System.Windows.MessageBox.Show(parent, messageBoxText, caption, button, icon, defaultResult);
                    DialogService.DialogIsOpened = false;
                }
            });

            return result;
        }
        private void InitializeLogging()
        {
            if (applicationMode == ApplicationConstants.AppModes.Development)
            {
                // Old files are removed before LogBook starts on the same folder, so the new log
                // file is not among those scanned.
                this.ClearOldLogFiles(ApplicationConstants.T4TDLogPath);
                LogBook.Start(ApplicationConstants.T4TDLogPath);
            }
            else
            {
                this.ClearOldLogFiles(ApplicationConstants.T4TPLogPath);
                LogBook.Start(ApplicationConstants.T4TPLogPath);
                // The production version is written to the log on every start in production mode.
                LogBook.Add(LogCategory.Application, LogType.Error, ApplicationVariables.Instance.ProductionApplicationVersion);
            }
            
            // LogBook.Start is called with the same path that the branch above already used.
            LogBook.Start(this.applicationMode == ApplicationConstants.AppModes.Development ? ApplicationConstants.T4TDLogPath : ApplicationConstants.T4TPLogPath);

            try
            {
                // remove the folder which contain log files.
                var oldLogFilePath = Tools.OS.Path.GetFolderApplicationUserData("SYROVIO", Path.Combine("Tuner4TRONIC"), false);

                if (System.IO.Directory.Exists(oldLogFilePath))
                {
                    System.IO.Directory.Delete(oldLogFilePath, true); ;
                }
            }
            catch (Exception exe)
            {
                LogBook.Add(LogCategory.Migration, LogType.Error, "Delete Log From Old Folder:" + exe.Message);
            }
        }

        /// <summary>
        /// Clear the logging files older than 90 days
        /// </summary>
        /// <param name="logpath">log path to be cleared</param>
        private void ClearOldLogFiles(string logpath)
        {
            // Any failure, such as a missing logpath, aborts the rest of the cleanup and is only
            // logged. The outer catch means start-up continues.
            try
            {
                // Retrieve the directories inside log path if any
                var dirs = Directory.GetDirectories(logpath);

                foreach (var dir in dirs)
                {
                    // Only log book databases match this pattern, so other files in a subfolder
                    // survive and keep that subfolder alive.
                    var files = Directory.GetFiles(@Path.GetFullPath(dir), "*Application_Logbook*.mdb");

                    foreach (var item in files)
                    {
                        var info = new FileInfo(item);

                        // Deleting the files which are older than 90 days
                        if (info.CreationTime <= DateTime.Now.AddDays(-90))
                        {
                            info.Delete();
                        }
                    }

                    // Delete the directory if there are no files inside the directory
                    try
                    {
                        // Only folders with no files at all are removed. DirectoryInfo.Delete
                        // without recursion also fails on folders that still hold subfolders,
                        // which the catch below swallows.
                        if (Directory.GetFiles(dir).Length == 0)
                        {
                            var dirInfo = new DirectoryInfo(dir);
                            dirInfo.Delete();
                        }
                    }
                    catch (System.Exception)
                    {
                        // a folder that cannot be deleted is ignored
                    }
                }

                // Retrieve the files inside log path if any
                var rootDirFiles = Directory.GetFiles(logpath, "*Application_Logbook*.mdb");

                foreach (var file in rootDirFiles)
                {
                    var fileInfo = new FileInfo(file);

                    // Deleting the files which are older than 90 days
                    if (fileInfo.CreationTime <= DateTime.Now.AddDays(-90))
                    {
                        fileInfo.Delete();
                    }
                }
            }
            catch (System.Exception exe)
            {
                LogBook.Add(LogCategory.Migration, LogType.Warning, "Clearing old log files failed");
                LogBook.Add(LogType.Error, exe);
            }
        }
        #region Serial Port Communication Methods

        /// <summary>
        /// This is start the DALI Programmer incase its found in defvice manager or else start the serial port communnication with the BACP programmer.
        /// </summary>
        private void StartDeviceCommunication()
        {
            // unsubscribe the delegated method
            ProgrammingInterfaceManager.ActiveProgrammerDetected -= this.ProgrammingInterfaceManager_ActiveProgrammerDetected;

            // Added event to handle Active programmer detected
            ProgrammingInterfaceManager.ActiveProgrammerDetected += ProgrammingInterfaceManager_ActiveProgrammerDetected;

            ProgrammingInterfaceManager.ActiveProgrammerRemoved -= ProgrammingInterfaceManager_ActiveProgrammerRemoved;
            ProgrammingInterfaceManager.ActiveProgrammerRemoved += ProgrammingInterfaceManager_ActiveProgrammerRemoved;

            ProgrammingInterfaceManager.NoProgrammerConnected -= this.ProgrammingInterfaceManager_NoProgrammerConnected;
            ProgrammingInterfaceManager.NoProgrammerConnected += this.ProgrammingInterfaceManager_NoProgrammerConnected;

            // method to start the communication
            ProgrammingInterfaceManager.Initialize(this.applicationMode);
        }

        private void ProgrammingInterfaceManager_NoProgrammerConnected(bool obj)
        {
            // The flag is stored immediately on the calling thread. The property notifications are
            // queued to the UI thread.
            this.programmingInterfaceConnectionStatus = obj;

            // The programmer events may come from a non-UI thread. BeginInvoke queues the bindings
            // and the CanExecute requery without blocking the caller.
            Dispatcher.BeginInvoke((Action)delegate {
                this.RaisePropertyChanged(() => this.DaliMagicDetected);
                this.RaisePropertyChanged(() => this.ShowProgramStatusIcon);
                CommandManager.InvalidateRequerySuggested();
            });
        }


        /// <summary>
        /// No state is kept about the removed instance. Both properties read
        /// ProgrammingInterfaceManager.ActiveProgrammer live.
        /// </summary>
        private void ProgrammingInterfaceManager_ActiveProgrammerRemoved(IProgrammer programmerInstance) {
            Dispatcher.BeginInvoke((Action)delegate {
                this.RaisePropertyChanged(()=>this.DaliMagicDetected);
                this.RaisePropertyChanged(()=>this.ShowProgramStatusIcon);
                CommandManager.InvalidateRequerySuggested();
            });
        }

        /// <summary>
        /// This method is used to activeprogrammer detected in programminginterface mangager class and hooked up methods and properties for the DALI button to be enabled.
        /// </summary>
        /// <param name="programmerInstance">programminginterfac e instance object.</param>
        private void ProgrammingInterfaceManager_ActiveProgrammerDetected(IProgrammer programmerInstance)
        {
            // The ActiveProgrammer is read again at dispatch time, so the handlers attach to
            // whatever programmer is active then, not necessarily the detected instance.
            this.Dispatcher.BeginInvoke((Action)delegate
            {
                // code to handle the power status change and short cut detect events
                if (ProgrammingInterfaceManager.ActiveProgrammer != null)
                {
                    // Removing before adding stops repeated detection of the same programmer from
                    // doubling up the handlers.
                    ProgrammingInterfaceManager.ActiveProgrammer.PowerStatusChanged -= this.ActiveProgrammer_PowerStatusChanged;
                    ProgrammingInterfaceManager.ActiveProgrammer.PowerStatusChanged += this.ActiveProgrammer_PowerStatusChanged;

                    ProgrammingInterfaceManager.ActiveProgrammer.ShortCutDetected -= this.ActiveProgrammer_ShortCutDetected;
                    ProgrammingInterfaceManager.ActiveProgrammer.ShortCutDetected += this.ActiveProgrammer_ShortCutDetected;

                    // Based on value set to Flag varibale the Dali Button will hide / unhide
                    this.RaisePropertyChanged(() => this.DaliMagicDetected);
                    this.RaisePropertyChanged(() => this.ShowProgramStatusIcon);
                    CommandManager.InvalidateRequerySuggested();
                }
            });
        }

        /// <summary>
        /// This method is used to handle shortcut detect event
        /// </summary>
        private void ActiveProgrammer_ShortCutDetected()
        {
            // A short circuit only triggers a refresh of the connection bindings and the command
            // states here.
            Dispatcher.BeginInvoke((Action)delegate
                {
                    this.RaisePropertyChanged(() => this.DaliMagicDetected);
                    this.RaisePropertyChanged(() => this.ShowProgramStatusIcon);
                    CommandManager.InvalidateRequerySuggested();
                });
        }

        /// <summary>
        /// This method is to handle the power status change event
        /// </summary>
        /// <param name="isPowerOn">true or false flag</param>
        private void ActiveProgrammer_PowerStatusChanged(bool isPowerOn)
        {
           // isPowerOn is not used here. The properties are re-read from the active programmer.
           Dispatcher.BeginInvoke((Action)delegate
                {
                    this.RaisePropertyChanged(() => this.DaliMagicDetected);
                    this.RaisePropertyChanged(() => this.ShowProgramStatusIcon);
                    CommandManager.InvalidateRequerySuggested();
                });
        }
        #endregion
    }
}
