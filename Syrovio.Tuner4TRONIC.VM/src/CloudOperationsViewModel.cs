/*
 * Backs the cloud-operations settings view: turning online services on or off, synchronizing with
 * the DD store, triggering update checks and offline installer downloads, and confirming an update
 * install. Most settable properties mirror a value in the shared CloudConfigurationBL.Instance.
 * Their setters write the value back with SetProperty and raise change notifications for the
 * computed enable flags that depend on it. The constructor loads the stored configuration first
 * and then creates a LuminaireConfigurationVM. That object is used later to confirm pending
 * changes and close the project before an update. The DD store sync runs on a worker thread, and
 * its state events are marshalled back to the Dispatcher to update the status text.
 */
using Syrovio.Tools.Mvvm;
using Syrovio.Tuner4TRONIC.BL;
using Syrovio.Tuner4TRONIC.Common;
using Syrovio.Tuner4TRONIC.DevelopmentSettings.Properties;
using Syrovio.Tuner4TRONIC.Resources.Properties;
using Syrovio.Tuner4TRONIC.T4TCloudServices;
using Syrovio.Wpf.Controls.GenericAboutControl;
using System;
using System.Configuration;
using System.Globalization;
using System.IO;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Input;

namespace Syrovio.Tuner4TRONIC.VM
{
    public class CloudOperationsViewModel : BaseVM, IViewModelBase
    {

        private bool activateOnlineServices;
        private string ddStoreURL;
        public string cloudOperationStatus;
        private ApplicationConstants.AppModes appmode;
        LuminaireConfigurationVM luminaireConfigurationVM;
        public DialogWindowPresenterVM DialogPresenterVM { get; set; }
         private bool isCheckForUpdatesTriggered;
        private bool isOfflinePackageDownloadTriggered;
        private bool isCheckForUpdatesTriggeredonLoad;
        private bool isAutoUpdateProcessing;
        private string offlineRemoteUpdatesDownloadPath;
        private bool canInstallUpdate;
        private bool isT4TUpdating;

        public CloudOperationsViewModel()
        {
            // Loading goes through the ActivateOnlineServices setter, so the stored activation
            // value is written back to the configuration and its notifications are raised during
            // construction.
            LoadDataFromCloudConfiguration();
            luminaireConfigurationVM = new LuminaireConfigurationVM(DialogPresenterVM);
        }

        /// <summary>
        /// appmode is assigned only after the parameterless constructor has run, so it still holds
        /// its default value while the configuration is loaded; CanAddToTab reads it afterwards.
        /// </summary>
        public CloudOperationsViewModel(ApplicationConstants.AppModes applicationMode) : this()
        {
            this.appmode = applicationMode;
        }
        
        public bool ActivateOnlineServices
        {
            get
            {
                return activateOnlineServices;
            }
            set
            {
                // Each dependent computed property is notified so bound controls re-evaluate their
                // enabled state and the activation text when the toggle changes.
                activateOnlineServices = value;
                CloudConfigurationBL.Instance.SetProperty("ActivateOnlineServices", value);
                RaisePropertyChanged(() => IsOnlineServiceEnabled);
                RaisePropertyChanged(() => IsRemoteUpdateStatusEnabled);
                RaisePropertyChanged(() => ActivateOnlineServices);
                RaisePropertyChanged(() => CloudServiceActivationInfo);
                RaisePropertyChanged(() => IsDownloadT4TInstallerEnabled);
            }
        }

        public string DowloadT4TToolTipMessage 
        {
            get
            {
                // This condition is the exact negation of IsDownloadT4TInstallerEnabled, so the
                // hint text appears only while the download button is disabled.
                if (string.IsNullOrEmpty(offlineRemoteUpdatesDownloadPath) || !Directory.Exists(offlineRemoteUpdatesDownloadPath) || !IsOnlineServiceEnabled)
                {
                    return "Select valid path to download T4T installer";
                }
                else
                {
                    return string.Empty;
                }
            }

        }

        public bool IsOnlineServiceEnabled
        {

            get
            {
                // True only when services are activated and the shared configuration does not
                // record an online service in progress; the IsAutoUpdateProcessing setter writes
                // that in-progress value under the same name.
                if (ActivateOnlineServices && !CloudConfigurationBL.Instance.CloudConfigurationData.IsOnlineServiceInProgress)
                {
                    return true;
                }

                else
                {
                    return false;
                }
            }
        }

        public bool IsRemoteUpdateStatusEnabled
        {

            get
            {
                // Reads the static SyncInProgress flag of T4TDDStoreSync, so a running DD store
                // sync disables this regardless of the configuration state.
                if (ActivateOnlineServices && !T4TDDStoreSync.SyncInProgress)
                    return true;
                else
                    return false;
            }
        }

        public bool IsActiveOnliceServiceIsEnabled
        {

            get
            {
                // Unlike IsOnlineServiceEnabled, this ignores whether services are activated and
                // depends only on the in-progress flag.
                if (!CloudConfigurationBL.Instance.CloudConfigurationData.IsOnlineServiceInProgress)
                    return true;
                else
                    return false;
            }

        }
        public string CloudServiceActivationInfo
        {
            get
            {
                // The first resource text is always used, and the backing field picks which second
                // text is appended to it.
                if (activateOnlineServices == true)
                {
                    return Resources.Properties.Resources.IDS_ActivationInfo1 + Resources.Properties.Resources.IDS_ActivationInfoDeActivate;
                }
                else
                {
                    return Resources.Properties.Resources.IDS_ActivationInfo1 + Resources.Properties.Resources.IDS_ActivationInfoActivate;
                }
            }
        }
        public string DDStoreURL
        {
            get
            {
                return ddStoreURL;
            }
            set
            {
                ddStoreURL = value;
                // No change notification is raised here, so a bound control only sees the new URL
                // when it reads the property again; CanSyncWithDDStore reads it on each
                // evaluation.
                CloudConfigurationBL.Instance.SetProperty("DDStoreURL", value);
            }
        }
        public string CloudOperationStatus
        {
            get
            {
                return cloudOperationStatus;
            }
            set
            {
                cloudOperationStatus = value;
                CloudConfigurationBL.Instance.SetProperty("CloudOperationStatus", value);
                RaisePropertyChanged(() => CloudOperationStatus);
            }
        }
        /// <summary>
        /// Starts the synchronization with the DD store
        /// </summary>
        public RelayCommand SyncWithDDStoreCommand
        {
            get 
            { 
                // A new RelayCommand is built on every get; it can execute only while DDStoreURL
                // is not null, empty or whitespace.
                return new RelayCommand(p => 
                { 
                    SyncWithDDStore(); 
                }, 
                p => CanSyncWithDDStore()); 
            } 
        }

        public bool CanAddToTab
        {
            get
            {
                // True only in production or development mode when OEM customization is not
                // supported; the setter discards any assigned value.
                if ((appmode == ApplicationConstants.AppModes.ProductionMode || appmode == ApplicationConstants.AppModes.DevelopmentMode) && !ApplicationVariables.Instance.IsOEMCustomizationSupported)
                    return true;
                else
                    return false;
            }
            set
            { }
        }
        #region Commands
        /// <summary>
        /// CheckForUpdateClickCommand EventHandler
        /// </summary>
        public RelayCommand CheckForUpdateClickCommand
        {
            get
            {
                // Its can-execute check always returns true, so the update check can always be
                // clicked.
                return new RelayCommand(p =>
                {
                    CheckForUpdatesClickExecute();
                }, p =>
                {
                    return CanUpdateSettingsMenuItemClickCommandExecuted();
                });
            }
        }
        public string OfflineRemoteUpdatesDownloadPath
        {
            get {
                return offlineRemoteUpdatesDownloadPath; 
            }
            set
            {
                
                // The path is stored without validation; IsDownloadT4TInstallerEnabled and
                // DownloadT4TInstallerClickExecute check that the folder exists before it is used.
                offlineRemoteUpdatesDownloadPath = value;
                CloudConfigurationBL.Instance.SetProperty("OfflineRemoteUpdatesDownloadPath", value);
                RaisePropertyChanged(() => OfflineRemoteUpdatesDownloadPath);
                RaisePropertyChanged(() => IsDownloadT4TInstallerEnabled);
                RaisePropertyChanged(() => DowloadT4TToolTipMessage);
            }
        }

        public bool IsDownloadT4TInstallerEnabled
        {
            get {
                // Example: an existing folder with services active and idle gives true; an empty
                // path, a deleted folder or an online service in progress each give false.
                if (!string.IsNullOrEmpty(offlineRemoteUpdatesDownloadPath) && Directory.Exists(offlineRemoteUpdatesDownloadPath) && IsOnlineServiceEnabled)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }

        public bool IsCheckForUpdatesTriggered
        {
            get
            {
                return isCheckForUpdatesTriggered;
            }
            set
            {
                // When IsOnlineServiceRunningInCounterPart reports a running service, the assigned
                // value is dropped and no notification is raised, so the flag keeps its previous
                // value.
                if (!CloudConfigurationBL.Instance.IsOnlineServiceRunningInCounterPart(ApplicationConstants.CloudConfigurationXMLPath, true))
                {
                    isCheckForUpdatesTriggered = value;
                    RaisePropertyChanged(() => ActivateOnlineServices);
                    RaisePropertyChanged(() => IsCheckForUpdatesTriggered);
                }
            }
        }

        public bool IsOfflinePackageDownloadTriggered
        {
            get
            {
                return isOfflinePackageDownloadTriggered;
            }
            set
            {
                isOfflinePackageDownloadTriggered = value;
                RaisePropertyChanged(() => IsOfflinePackageDownloadTriggered);
            }
        }

        public bool IsCheckForUpdatesTriggeredonLoad
        {
            get
            {
                return isCheckForUpdatesTriggeredonLoad;
            }
            set
            {
                isCheckForUpdatesTriggeredonLoad = value;
                RaisePropertyChanged(() => IsCheckForUpdatesTriggeredonLoad);
            }
        }

        public bool IsAutoUpdateProcessing
        {
            get
            {
                return isAutoUpdateProcessing;
            }
            set
            {
                isAutoUpdateProcessing = value;
                // The same value is stored as IsOnlineServiceInProgress, which is the entry that
                // the IsOnlineServiceEnabled and IsActiveOnliceServiceIsEnabled getters read from
                // the configuration data.
                CloudConfigurationBL.Instance.SetProperty("IsOnlineServiceInProgress", value);
                if (!isAutoUpdateProcessing)
                {
                    if (IsT4TUpdating)
                    {
                        // Clearing IsT4TUpdating is queued with BeginInvoke, so it runs after this
                        // setter returns; the notifications below are raised before the main
                        // window is re-enabled.
                        Dispatcher.BeginInvoke((Action)(() => { IsT4TUpdating = false; }));
                    }
                }
                RaisePropertyChanged(() => IsOnlineServiceEnabled);
                RaisePropertyChanged(() => IsAutoUpdateProcessing);
                RaisePropertyChanged(() => IsDownloadT4TInstallerEnabled);
                RaisePropertyChanged(() => IsActiveOnliceServiceIsEnabled);
            }
        }

        public bool CanInstallUpdate
        {
            get
            {
                return canInstallUpdate;
            }
            set
            {
                canInstallUpdate = value;
                RaisePropertyChanged(() => CanInstallUpdate);
            }
        }

        public bool IsT4TUpdating
        {
            get
            {
                return isT4TUpdating;
            }
            set
            {
                // EnableT4TMainWindow is notified as well because it is computed as the inverse of
                // this flag.
                isT4TUpdating = value;
                RaisePropertyChanged(() => IsT4TUpdating);
                RaisePropertyChanged(() => EnableT4TMainWindow);
            }
        }

        public bool EnableT4TMainWindow
        {
            get
            {
                return !IsT4TUpdating;
            }
        }

        /// <summary>
        /// ChangeDownloadPath EventHandler
        /// </summary>
        public RelayCommand ChangeDownloadFolderCommand
        {
            // Always executable; the chosen folder is checked only when it is used.
            get { return new RelayCommand(p => ExecuteChangeDownloadPath(), p => true); }
        }

        /// <summary>
        /// DownloadT4TInstaller EventHandler
        /// </summary>
        public RelayCommand DownloadT4TInstallerCommand
        {
            get { return new RelayCommand(p => DownloadT4TInstallerClickExecute(), p => true); }
        }
        #endregion


        /// <summary>
        /// Load the Configuration settings to UI
        /// 
        /// </summary>
        public void LoadDataFromCloudConfiguration()
        {
            // With no configuration data, nothing is loaded and every backing field keeps its
            // default value.
            if (CloudConfigurationBL.Instance.CloudConfigurationData != null)
            {
                ActivateOnlineServices = CloudConfigurationBL.Instance.CloudConfigurationData.ActivateOnlineServices;
                if (CloudConfigurationBL.Instance.CloudConfigurationData.DDStoreURL != null)
                {
                    // Except for ActivateOnlineServices, values are assigned to backing fields
                    // directly, so loading neither writes them back nor raises notifications.
                    ddStoreURL = CloudConfigurationBL.Instance.CloudConfigurationData.DDStoreURL;
                }
                if (CloudConfigurationBL.Instance.CloudConfigurationData.OfflineRemoteUpdatesDownloadPath != null)
                {
                    // An empty or no longer existing stored path falls back to the known Download
                    // folder; a null stored path leaves the field unchanged.
                    if (!string.IsNullOrEmpty(CloudConfigurationBL.Instance.CloudConfigurationData.OfflineRemoteUpdatesDownloadPath) && Directory.Exists(CloudConfigurationBL.Instance.CloudConfigurationData.OfflineRemoteUpdatesDownloadPath))
                    {
                        offlineRemoteUpdatesDownloadPath = CloudConfigurationBL.Instance.CloudConfigurationData.OfflineRemoteUpdatesDownloadPath;
                    }
                    else
                    {
                        offlineRemoteUpdatesDownloadPath = ApplicationHelper.GetPath(ApplicationConstants.KnownFolder.Download);
                    }
                    
                }
                if (CloudConfigurationBL.Instance.CloudConfigurationData.CloudOperationStatus != null)
                {
                    cloudOperationStatus = CloudConfigurationBL.Instance.CloudConfigurationData.CloudOperationStatus;
                }
            }
        }

        public void RefreshUI()
        {
            // Only the status text is reread from the configuration; the URL and download path
            // keep their values, and the enable flags are recomputed through notifications.
            if (CloudConfigurationBL.Instance.CloudConfigurationData.CloudOperationStatus != null)
            {
                cloudOperationStatus = CloudConfigurationBL.Instance.CloudConfigurationData.CloudOperationStatus;
            }
            RaisePropertyChanged(() => IsOnlineServiceEnabled);
            RaisePropertyChanged(() => IsActiveOnliceServiceIsEnabled);
            RaisePropertyChanged(() => CloudOperationStatus);
            RaisePropertyChanged(() => IsDownloadT4TInstallerEnabled);
            RaisePropertyChanged(() => IsRemoteUpdateStatusEnabled);
        }
        
        private void CheckForT4TUpdates()
        {
            // Both trigger flags are set only when no online service is reported running; setting
            // IsCheckForUpdatesTriggered repeats the same check in its setter.
            if (!CloudConfigurationBL.Instance.IsOnlineServiceRunningInCounterPart(ApplicationConstants.CloudConfigurationXMLPath, true))
            {
                IsCheckForUpdatesTriggered = true;
                IsOfflinePackageDownloadTriggered = false;
            }
        }

        void SyncWithDDStore()
        {
            if (!CloudConfigurationBL.Instance.IsOnlineServiceRunningInCounterPart(ApplicationConstants.CloudConfigurationXMLPath, true))
            {
                // Clearing both triggers first makes sure a pending update check or download flag
                // is not left set while the sync runs.
                IsCheckForUpdatesTriggered = false;
                IsOfflinePackageDownloadTriggered = false;
                // Removing the handler before adding it keeps exactly one subscription, however
                // often a sync is started from this instance.
                T4TDDStoreSync.SateChanged -= SyncDDStoreStateChangedEvent;
                T4TDDStoreSync.SateChanged += SyncDDStoreStateChangedEvent;
                // The wait cursor stays until the worker thread finishes and resets it on the UI
                // thread.
                Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;
                // The sync runs on a separate thread so the UI stays responsive; the enable flags
                // are then re-evaluated on the Dispatcher at Render priority.
                var thread = new Thread(() =>
                {
                    T4TDDStoreSync.SyncWithDDStore(DDStoreURL);
                    Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Render, new Action(() =>
                    {
                        Mouse.OverrideCursor = null;
                        RaisePropertyChanged(() => IsOnlineServiceEnabled);
                        RaisePropertyChanged(() => IsDownloadT4TInstallerEnabled);
                        RaisePropertyChanged(() => IsRemoteUpdateStatusEnabled);
                        RaisePropertyChanged(() => IsActiveOnliceServiceIsEnabled);
                    }));

                });

                thread.Start();
            }
        }

        private void CheckForUpdatesClickExecute()
        {
            CheckForT4TUpdates();
            // Clears the on-load marker after a manual check, so later logic can tell the check
            // was started by the user.
            IsCheckForUpdatesTriggeredonLoad = false;
        }

        private bool isConfirmationToStartUpdateTriggered;
        public bool IsConfirmationToStartUpdateTriggered
        {
            get
            {
                return isConfirmationToStartUpdateTriggered;
            }
            set
            {
                isConfirmationToStartUpdateTriggered = value;
                // Setting true starts the confirmation immediately, before the notification is
                // raised; setting false only stores the value.
                if (isConfirmationToStartUpdateTriggered == true)
                {
                    ConfirmToStartUpdateCommandExecute();
                }
                RaisePropertyChanged(() => IsConfirmationToStartUpdateTriggered);
            }
        }

        /// <summary>
        /// ConfirmToStartUpdateCommand method
        /// </summary>
        private void ConfirmToStartUpdateCommandExecute()
        {
            if (luminaireConfigurationVM != null)
            {
                // When Confirm_Save_PendingChanges returns false, the install is disallowed and no
                // settings are saved and no project is closed.
                if (luminaireConfigurationVM.Confirm_Save_PendingChanges() == false)
                {
                    CanInstallUpdate = false;
                    return;
                }
                // The current culture name is saved into the application settings before the
                // project is force-closed.
                Settings.Default.CurrentUICulture = this.CultureName;
                Settings.Default.Save();
                // Setting this disables the main window through EnableT4TMainWindow until
                // IsAutoUpdateProcessing clears it.
                IsT4TUpdating = true;
                // Create a task and supply a user delegate by using a lambda expression. 
                Task taskA = new Task(() => { CanInstallUpdate = true; });
                // Task.Start schedules the task on the current task scheduler, and its
                // continuation on the UI context does nothing. No order is enforced between
                // CanInstallUpdate becoming true and ForceClosingCurrentProject.
                taskA.ContinueWith((t) => { return; }, TaskScheduler.FromCurrentSynchronizationContext());
                // Start the task.
                taskA.Start();
                luminaireConfigurationVM.ForceClosingCurrentProject();
            }
            else
                CanInstallUpdate = true;
        }

        /// <summary>
        /// DownloadT4TInstallerClickExecute method
        /// 
        /// </summary>
        private void DownloadT4TInstallerClickExecute()
        {
            if (!CloudConfigurationBL.Instance.IsOnlineServiceRunningInCounterPart(ApplicationConstants.CloudConfigurationXMLPath, true))
            {
                // The folder is checked again at click time because it can be removed after it was
                // selected.
                if (!string.IsNullOrEmpty(OfflineRemoteUpdatesDownloadPath) && Directory.Exists(OfflineRemoteUpdatesDownloadPath))
                {
                    IsOfflinePackageDownloadTriggered = true;
                }
                else
                {
                    // Without a usable folder, the user sees an error dialog and the trigger flag
                    // stays unchanged.
                    DialogService.Show(Resources.Properties.Resources.IDS_UpdatesDownloadFolderPathDoesNotExist, "Tuner4TRONIC Development", MessageBoxButton.OK, MessageBoxImage.Hand, MessageBoxResult.OK, null);
                }
            }
        }

        /// <summary>
        /// Can the Update Settings Menu Item Click Command Executed method
        /// </summary>
        /// <returns></returns>
        private bool CanUpdateSettingsMenuItemClickCommandExecuted()
        {
            return true;
        }

        private void SyncDDStoreStateChangedEvent(ApplicationConstants.SyncDDStoreStates state)
        {
            // State events can arrive from the sync worker thread, so the handler runs
            // synchronously on the Dispatcher before the worker continues.
            Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Render, new Action(() =>
            {
                // The displayed field gets the state message, while the stored status gets a
                // success or failure text with a day.month.year hour:minute timestamp; a later
                // RefreshUI shows the stored text.
                cloudOperationStatus = T4TDDStoreSync.GetSyncDDStoreStateMessage(state);
                if (state == ApplicationConstants.SyncDDStoreStates.SyncCompleted)
                {
                    // Only SyncCompleted counts as success; every other state stores the failure
                    // text, including states raised while the sync is still running.
                    CloudConfigurationBL.Instance.SetProperty("CloudOperationStatus", Resources.Properties.Resources.IDS_OnlineServicesSuccessfulUpdateMessage
                                                                                                     + " " + DateTime.Now.ToString("dd.MM.yy HH:mm", CultureInfo.InvariantCulture));
                }
                else
                {
                    CloudConfigurationBL.Instance.SetProperty("CloudOperationStatus", Resources.Properties.Resources.IDS_OnlineServicesUpdateFailedMessage 
                                                                                                     + " " + DateTime.Now.ToString("dd.MM.yy HH:mm", CultureInfo.InvariantCulture));
                }
                RaisePropertyChanged(() => IsOnlineServiceEnabled);
                RaisePropertyChanged(() => CloudOperationStatus);
            }));
        }

        private bool CanSyncWithDDStore()
        {
            // A URL made only of whitespace keeps the sync command disabled.
            return !string.IsNullOrWhiteSpace(DDStoreURL);
        }

        private void ExecuteChangeDownloadPath()
        {
            // The dialog is disposed after use; only an OK result assigns the path through the
            // setter, which saves it and refreshes the download state and hint.
            using (var fbd = new FolderBrowserDialog())
            {
                if (fbd.ShowDialog() == DialogResult.OK)
                {
                    OfflineRemoteUpdatesDownloadPath = fbd.SelectedPath;
                }
            }
        }
    }
}
