namespace Syrovio.Tuner4TRONIC.VM.Programming
{
    using Syrovio.Tools.Mvvm;
    using Syrovio.Tuner4TRONIC.Common;
    using Syrovio.Tuner4TRONIC.Common.Helpers;
    using Syrovio.Tuner4TRONIC.Communication;
    using Syrovio.Tuner4TRONIC.Resources.Properties;
    using System;

    /// <summary>
    /// View Model class for Programming interface.
    /// This class will handle the setting and binding of programming interface to UI.
    /// </summary>
    public class ProgrammingInterfaceBindingVM : BaseVM
    {
        /// <summary>
        /// The name
        /// </summary>
        private string name;

        /// <summary>
        /// if set to <c>true</c> [enable text box].
        /// </summary>
        private bool enableTextBox;

        /// <summary>
        /// The program interface
        /// </summary>
        private IProgrammer programInterface;

        /// <summary>
        /// The accessible
        /// </summary>
        private bool accessible;

        /// <summary>
        /// if set to <c>true</c> [is selected].
        /// </summary>
        private bool isSelected;

        /// <summary>
        /// Initializes a new instance of the <see cref="ProgrammingInterfaceBindingVM" /> class.
        /// </summary>
        /// <param name="program">The program.</param>
        public ProgrammingInterfaceBindingVM(IProgrammer program)
        {
            // A null programmer is accepted, but most properties below dereference it without a
            // check and would throw.
            programInterface = program;

            if (this.programInterface != null)
            {
                //Register the event to status event of programming interface.
                programInterface.StatusChanged -= new EventHandler<EventArgs>(ProgramInterface_StatusChanged);
                // Removing before adding keeps the handler registered once, even if the same
                // programmer is bound again.
                programInterface.StatusChanged += new EventHandler<EventArgs>(ProgramInterface_StatusChanged);

                // Register the event to name changed event of PIs. This is to received notification in case someones changes the name of the PI 
                // in some other place than PI Screen.
                programInterface.UpdateNameStatus -= new EventHandler<BoolEventArgs>(ProgramInterface_UpdateNameStatus);
                // Events from the programmer may arrive on a worker thread; handlers route UI
                // notifications through the dispatcher.
                programInterface.UpdateNameStatus += new EventHandler<BoolEventArgs>(ProgramInterface_UpdateNameStatus);

                name = programInterface.Name;

                // WEEE interfaces never get an editable name; for every other type the flag starts
                // false too and is turned on only through the setter.
                if (program.InterfaceType == ApplicationConstants.ProgInterfaceType.WEEE)
                {
                    enableTextBox = false;
                }
            }
        }

        /// <summary>
        /// Set or gets Previous name of the device
        /// </summary>
        public string PrevName
        {
            get
            {
                // Reads live from the programmer rather than the cached name, so it reflects edits
                // not yet pushed back.
                return ProgramInterface.Name;
            }

            set
            {
                this.programInterface.Name = value;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is valid.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is valid; otherwise, <c>false</c>.
        /// </value>
        public bool IsValid
        {
            get { return this.programInterface.IsValid; }
        }

        /// <summary>
        /// Gets a value indicating whether this instance has warnings.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance has warnings; otherwise, <c>false</c>.
        /// </value>
        public bool HasWarnings
        {
            // Warnings cover both an invalid device and any error code other than NoError, so
            // ErrorMessage can be empty while this is true.
            get { return !this.programInterface.IsValid || (programInterface.ErrorCode != ApplicationConstants.PIErrorCode.NoError); }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is dali.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is dali; otherwise, <c>false</c>.
        /// </value>
        public bool IsDali
        {
            get
            {
                if (ProgramInterface.InterfaceType == ApplicationConstants.ProgInterfaceType.DALI)
                {
                    return true;
                }

                return false;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is selected.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is selected; otherwise, <c>false</c>.
        /// </value>
        public bool IsSelected
        {
            get
            {
                return isSelected;
            }

            set
            {
                isSelected = value;
                this.RaisePropertyChanged(() => this.IsSelected);
                // Disconnect support depends on selection, so both bindings must be refreshed
                // together.
                this.RaisePropertyChanged(() => this.IsDisconnectPISupported);
            }
        }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>
        /// The name.
        /// </value>
        public string Name
        {
            get
            {
                return name;
            }

            set
            {
                // Only updates the local copy; the programmer's name is written when editing is
                // switched off.
                name = value;
                this.RaisePropertyChanged(() => this.Name);
            }
        }

        /// <summary>
        /// Gets the name text box.
        /// </summary>
        /// <value>
        /// The name text box.
        /// </value>
        public bool EnableTextBox
        {
            get
            {
                return enableTextBox;
            }

            set
            {
                // If enableTextBox = true when user changed the text box to disabled
                // Update the name in programming interface
                if (enableTextBox && (value == false))
                {
                    // Leaving edit mode commits the edited name to the programmer, which in turn
                    // may raise UpdateNameStatus.
                    programInterface.Name = Name;
                }

                enableTextBox = value;
                this.RaisePropertyChanged(() => this.EnableTextBox);
            }
        }

        /// <summary>
        /// Gets the programming interface.
        /// </summary>
        /// <returns>
        /// Object which contains information related to programmer
        /// </returns>
        public IProgrammer ProgramInterface
        {
            get
            {
                return this.programInterface;
            }

            set
            {
                // Replacing the programmer does not move the event subscriptions made in the
                // constructor.
                this.programInterface = value;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is disconnect pi supported.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is disconnect pi supported; otherwise, <c>false</c>.
        /// </value>
        public bool IsDisconnectPISupported
        {
            get
            {
                // Only an NFC unit that is currently selected can be disconnected.
                if ((this.ProgramInterface is INFCUnit) && this.IsSelected)
                {
                    return true;
                }

                return false;
            }
        }

        /// <summary>
        /// Gets the type of the interface.
        /// </summary>
        /// <value>
        /// The type of the interface.
        /// </value>
        public ApplicationConstants.ProgInterfaceType InterfaceType
        {
            get
            {
                return this.programInterface.InterfaceType;
            }
        }

        /// <summary>
        /// Gets the type of the interface for image.
        /// </summary>
        /// <value>
        /// The type of the interface for image.
        /// </value>
        public ApplicationConstants.ProgInterfaceType InterfaceTypeForImage
        {
            get
            {
                if (programInterface.InterfaceType == ApplicationConstants.ProgInterfaceType.FEIG)
                {
                    // The cast assumes every FEIG-type programmer is a FEIGUnit; any other
                    // implementation would throw here.
                    return ((FEIGUnit)programInterface).InterfaceTypeForImage;
                }

                return programInterface.InterfaceType;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is preferred device.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is preferred device; otherwise, <c>false</c>.
        /// </value>
        public bool IsPreferredDevice
        {
            get
            {
                return programInterface.IsPreferredDevice;
            }
        }

        /// <summary>
        /// Gets a value indicating whether [FW version supported].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [FW version supported]; otherwise, <c>false</c>.
        /// </value>
        public bool FWVersionSupported
        {
            get
            {
                return programInterface.FWVersionSupported;
            }
        }

        /// <summary>
        /// Gets the fw version.
        /// </summary>
        /// <value>The fw version.</value>
        public float FWVersion
        {
            get
            {
                return programInterface.FWVersion;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the device is accessible.
        /// </summary>
        /// <value>
        ///   <c>true</c> if the device is accessible; otherwise, <c>false</c>.
        /// </value>
        public bool Accessible
        {
            get
            {
                return this.programInterface.Accessible;
            }

            set
            {
                // The stored value is never read back; the getter always reports the programmer's
                // state.
                this.accessible = value;
            }
        }

        /// <summary>
        /// Gets the error code.
        /// </summary>
        /// <value>
        /// The error code.
        /// </value>
        public ApplicationConstants.PIErrorCode ErrorCode
        {
            get
            {
                return this.programInterface.ErrorCode;
            }
        }

        /// <summary>
        /// Gets the refresh command.
        /// </summary>
        /// <value>
        /// The refresh command.
        /// </value>
        public RelayCommand RefreshCommand
        {
            get
            {
                // Each read creates a new command, so state kept in one instance is not shared
                // with the next.
                return new RelayCommand((p) =>
                {
                    this.RefreshPI();
                },
                   (p) => this.CanRefreshPIBeExecuted());
            }
        }

        /// <summary>
        /// Gets the error message.
        /// </summary>
        /// <value>
        /// The error message.
        /// </value>
        public string ErrorMessage
        {
            get
            {
                if (HasWarnings)
                {
                    // Error codes not listed here fall through to an empty message.
                    switch (ErrorCode)
                    {
                        case ApplicationConstants.PIErrorCode.NoError:
                            return string.Empty;
                        case ApplicationConstants.PIErrorCode.Busy:
                            return Resources.IDS_InterfaceInUse;
                        case ApplicationConstants.PIErrorCode.WrongFirmware:
                            return Resources.IDS_VersionNotSupported;
                        case ApplicationConstants.PIErrorCode.ShortCircuited:
                            return Resources.IDS_ShortCircuit;
                        case ApplicationConstants.PIErrorCode.Overloaded:
                            return Resources.IDS_Overloaded;
                        case ApplicationConstants.PIErrorCode.ExternalVoltageDetected:
                            return Resources.IDS_ExternalVoltageDetected;
                        case ApplicationConstants.PIErrorCode.StartingTimeExceededMin:
                            return Resources.IDS_OverTheLimit;
                    }
                }

                return string.Empty;
            }
        }

        /// <summary>
        /// Gets the device ID in HEX.
        /// </summary>
        /// <value>
        /// The device ID in hex.
        /// </value>
        public string DeviceIDInHex
        {
            get
            {
                if (programInterface != null)
                {
                    if (this.NFCConnectedToTheDevice)
                    {
                        // Example: a device ID of 255 is shown as "(0xFF)". Convert.ToUInt32
                        // throws if the ID is negative or too large.
                        return string.Format("(0x{0})", Convert.ToUInt32(programInterface.DeviceID).ToString("X"));
                    }
                }

                return string.Empty;
            }
        }

        /// <summary>
        /// Gets a value indicating whether [NFC connected to the device].
        /// </summary>
        /// <value>
        /// <c>true</c> if [NFC connected to the device]; otherwise, <c>false</c>.
        /// </value>
        public bool NFCConnectedToTheDevice
        {
            get
            {
                if (programInterface != null)
                {
                    if (programInterface.InterfaceType == ApplicationConstants.ProgInterfaceType.FEIG)
                    {
                        return true;
                    }

                    return false;
                }

                return false;
            }
        }

        #region Methods

        /// <summary>
        /// Determines whether the refresh command can be executed.
        /// </summary>
        /// <returns>
        ///   <c>true</c> if the refresh command can be executed; otherwise, <c>false</c>.
        /// </returns>
        private bool CanRefreshPIBeExecuted()
        {
            // Refreshing is blocked only for unsupported firmware, where going online again cannot
            // help.
            if (ErrorCode == ApplicationConstants.PIErrorCode.WrongFirmware)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Executes the refresh action.
        /// </summary>
        private void RefreshPI()
        {
            if (programInterface != null)
            {
                this.programInterface.GoOnline();
            }
        }

        #endregion

        private void ProgramInterface_StatusChanged(object sender, EventArgs e)
        {
            this.RefreshUI();
        }

        /// <summary>
        /// program interface name status changed event.
        /// </summary>
        /// <param name="sender">object.</param>
        /// <param name="e">BoolEventHandler object.</param>
        private void ProgramInterface_UpdateNameStatus(object sender, BoolEventArgs e)
        {
            // If false, means name is updated from UI side
            // no need to update. Otherwise it is updated by somebody else that need to notify UI.
            if (!e.Value)
            {
                Name = programInterface.Name;
                this.RefreshUI();
            }
        }

        /// <summary>
        /// Refreshes the interface.
        /// </summary>
        private void RefreshUI()
        {
            // Invoke blocks the calling thread until the UI thread has raised all notifications.
            Dispatcher.Invoke(new Action(() =>
            {                
                this.RaisePropertyChanged(() => this.Accessible);
                this.RaisePropertyChanged(()=> this.Name);
                this.RaisePropertyChanged(() => this.IsValid);
                this.RaisePropertyChanged(() => this.HasWarnings);
                this.RaisePropertyChanged(() => this.IsPreferredDevice);
                this.RaisePropertyChanged(() => this.FWVersionSupported);
                this.RaisePropertyChanged(() => this.FWVersion);
                this.RaisePropertyChanged(() => this.ErrorCode);
                // ErrorMessage and HasWarnings are derived, so they are raised alongside ErrorCode
                // and IsValid.
                this.RaisePropertyChanged(() => this.ErrorMessage);
            }));
        }
    }
}
