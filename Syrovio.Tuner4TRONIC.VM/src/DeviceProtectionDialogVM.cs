using Syrovio.Tools.Mvvm;

namespace Syrovio.Tuner4TRONIC.VM
{
    /// <summary>
    /// Warns that an ECG will be programmed without device protection (OEM code or configuration
    /// lock) and asks whether to go on anyway.
    /// </summary>
    public class DeviceProtectionDialogVM : DialogViewVM
    {
        private readonly DialogWindowPresenterVM dialogPresenterVM;

        private DeviceProtectionDialogResult result;

        /// <summary>
        /// Initializes a new instance of the <see cref="DeviceProtectionDialogVM"/> class.
        /// </summary>
        /// <param name="dialogPresenterVM">the dialog window presenter</param>
        public DeviceProtectionDialogVM(DialogWindowPresenterVM dialogPresenterVM)
        {
            this.dialogPresenterVM = dialogPresenterVM;
            this.Title = Resources.Properties.Resources.IDS_DeviceProtected;
            this.CancelClicked += (s, e) => this.Close(DeviceProtectionDialogResult.Cancel);
        }

        /// <summary>
        /// Gets the warning text.
        /// </summary>
        public string Message
        {
            get { return Resources.Properties.Resources.IDS_DeviceProtectionWarningText; }
        }

        /// <summary>
        /// Gets the command going on without protection.
        /// </summary>
        public RelayCommand ContinueAnywaysCommand
        {
            get { return new RelayCommand(p => this.Close(DeviceProtectionDialogResult.ContinueAnyways)); }
        }

        /// <summary>
        /// Shows the warning and waits for the user's choice.
        /// </summary>
        /// <returns>the user's choice; None when the dialog was closed otherwise</returns>
        internal DeviceProtectionDialogResult ShowDeviceProtectionWarningDialog()
        {
            this.result = DeviceProtectionDialogResult.None;
            this.dialogPresenterVM.CurrentDialogView = this;
            this.dialogPresenterVM.IsOpen = true;
            this.dialogPresenterVM.IsOpen = false;
            return this.result;
        }

        private void Close(DeviceProtectionDialogResult dialogResult)
        {
            this.result = dialogResult;
            this.dialogPresenterVM.IsOpen = false;
        }
    }
}
