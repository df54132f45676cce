/*
 * Collects the details of a placeholder ECG device in a dialog and hands them back to its owner
 * through events. The constructor seeds device type, GTIN, vendor and description, and a nonzero
 * GTIN fixes the dialog in unknown-device mode, which selects the Title and DummyECGHeader texts.
 * The view binds to AddCommand and CancelCommand. The add command's can-execute check validates
 * device type and vendor and, as a side effect, updates the error tooltip. Running Add raises
 * OkClicked with the current field values, and Cancel raises CancelClicked; closing the window is
 * left to whoever handles these events.
 */
using Syrovio.Tools.Mvvm;
using Syrovio.Tuner4TRONIC.Resources;
using Syrovio.Tuner4TRONIC.Resources.Properties;
using System;
using System.Windows;

namespace Syrovio.Tuner4TRONIC.VM
{
    public class AddDummyECGVM : BaseVM, IDialogView
    {

        /// <summary>
        /// Carries Name, DeviceType, GTIN, Vendor and Description as they are at the moment Add
        /// runs, so later edits in the dialog do not reach the handler.
        /// </summary>
        public event EventHandler<DummyECGEventArgs> OkClicked;
        public event EventHandler CancelClicked;

        /// <summary>
        /// Written only in the constructor, so the dialog's mode and its texts stay the same for
        /// its whole lifetime.
        /// </summary>
        private bool unknowndevicedetected;
        private string name = string.Empty;
        private string deviceType = string.Empty;
        private string vendor = string.Empty;
        private string description = string.Empty;
        private ulong gtin;
        private bool errorToolTipEnabled;
        private string errorToolTip = string.Empty;

        /// <summary>
        /// A nonzero gtin also switches the dialog into unknown-device mode. The GTIN property
        /// starts with the given gtin.
        /// </summary>
        public AddDummyECGVM(ulong gtin, string devicetype, string vendor, string description)
        {
            // Going through the setters raises a change notification for each seeded value, even
            // though no view is bound yet.
            this.DeviceType = devicetype;
            this.GTIN = gtin;
            this.Vendor = vendor;
            this.Description = description;

            if (gtin > 0)
            {
                unknowndevicedetected = true;
                // The field has no setter of its own, so bindings on UnknownDeviceDetected, and on
                // texts derived from it, are told of the change here.
                RaisePropertyChanged(() => UnknownDeviceDetected);
            }
        }

        public string WarningImage => ResourceHandler.GetCommonImagePath("Action_Warning_48x48.png");
        public bool UnknownDeviceDetected => unknowndevicedetected;

        public string Name
        {
            get
            {
                return name;
            }
            set
            {
                name = value;
                RaisePropertyChanged(() => Name);
            }
        }

        public string DeviceType
        {
            get
            {
                return deviceType;
            }
            set
            {
                deviceType = value;
                RaisePropertyChanged(() => DeviceType);
            }
        }

        public ulong GTIN
        {
            get
            {
                return gtin;
            }
            set
            {
                gtin = value;
                RaisePropertyChanged(() => GTIN);
            }
        }

        public string Vendor
        {
            get
            {
                return vendor;
            }
            set
            {
                vendor = value;
                RaisePropertyChanged(() => Vendor);
            }
        }

        public string Description
        {
            get
            {
                return description;
            }
            set
            {
                description = value;
                RaisePropertyChanged(() => Description);
            }
        }

        /// <summary>
        /// For example, a dialog built with gtin 0 gets the add-dummy title, while gtin 42 gets the
        /// unknown-device title.
        /// </summary>
        public string Title
        {
            get
            {
                if (UnknownDeviceDetected)
                    return Resources.Properties.Resources.IDS_UnknownECG;

                return Resources.Properties.Resources.IDS_AddDummyECG;
            }
        }

        public string DummyECGHeader
        {
            get
            {
                if (UnknownDeviceDetected)
                    return Resources.Properties.Resources.IDS_DeviceNotInList;

                return Resources.Properties.Resources.IDS_DummyDevice;
            }
        }

        #region IDialogView

        /// <summary>
        /// The setter ignores assigned values, so the dialog always sizes to its content, and
        /// WindowState and ResizeMode below behave the same way.
        /// </summary>
        public SizeToContent WindowSize
        {
            get
            {
                return SizeToContent.WidthAndHeight;
            }
            set
            { }
        }

        public WindowState WindowState
        {
            get
            {
                return WindowState.Normal;
            }
            set
            { }
        }

        public Window DialogWindow { get; set; }

        public bool CanBeClosed
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// MinHeight and MinWidth start at 0 unless the owner sets them.
        /// </summary>
        public int MinHeight { get; set; }

        public int MinWidth { get; set; }

        public ResizeMode ResizeMode
        {
            get
            {
                return ResizeMode.NoResize;
            }
            set
            { }
        }

        public string RestrictCloseMessage
        {
            get
            {
                return Resources.Properties.Resources.IDS_DialogWindowCannotBeClosed;
            }
        }

        #endregion

        public string ErrorToolTip
        {
            get
            {
                return errorToolTip;
            }
            set
            {
                errorToolTip = value;
                RaisePropertyChanged(() => ErrorToolTip);
            }
        }

        public bool ErrorToolTipEnabled
        {
            get
            {
                return errorToolTipEnabled;
            }
            set
            {
                errorToolTipEnabled = value;
                RaisePropertyChanged(() => ErrorToolTipEnabled);
            }
        }

        public RelayCommand AddCommand
        {
            get
            {
                // A new command is built on every read, and its predicate reruns each time the
                // command is queried, which keeps the tooltip current.
                return new RelayCommand(p => { AddDummyECG(); }, p => CanAddDummyECGCommandBeExecuted());
            }
        }

        public RelayCommand CancelCommand
        {
            get
            {
                return new RelayCommand(p => { Cancel(); }, p => CanCancelCommandBeExecuted());
            }
        }

        /// <summary>
        /// Device type is checked before vendor, so if both are blank only the device-type message
        /// shows. For example, DeviceType "  " fails IsNullOrWhiteSpace, sets IDS_EnterDeviceType
        /// as the tooltip and returns false.
        /// </summary>
        private bool CanAddDummyECGCommandBeExecuted()
        {
            if (string.IsNullOrEmpty(DeviceType) || string.IsNullOrWhiteSpace(DeviceType))
            {
                ErrorToolTip = Resources.Properties.Resources.IDS_EnterDeviceType;
                ErrorToolTipEnabled = true;
                return false;
            }
                
            if (string.IsNullOrEmpty(Vendor) || string.IsNullOrWhiteSpace(Vendor))
            {
                ErrorToolTip = Resources.Properties.Resources.IDS_EnterVendorName;
                ErrorToolTipEnabled = true;
                return false;
            }

            // Both are reset on success, so a message from an earlier failed check does not linger
            // once the input becomes valid.
            ErrorToolTipEnabled = false;
            ErrorToolTip = string.Empty;
            return true;
        }

        private void AddDummyECG()
        {
            // With no subscriber, pressing Add has no effect at all.
            if(null != OkClicked)
                OkClicked(this, new DummyECGEventArgs(Name, DeviceType, GTIN, Vendor, Description));
        }

        private bool CanCancelCommandBeExecuted()
        {
            return true;
        }

        private void Cancel()
        {
            RaiseCancelClick();
        }

        private void RaiseCancelClick()
        {
            // The event is raised with null arguments, so handlers must not read from the
            // EventArgs.
            if (null != CancelClicked)
                CancelClicked(this, null);
        }
    }
}
