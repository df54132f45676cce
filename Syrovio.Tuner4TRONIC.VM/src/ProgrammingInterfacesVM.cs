using System;
using System.Collections.Generic;
using System.Linq;
using Syrovio.Tools.Mvvm;
using Syrovio.Tuner4TRONIC.BL;
using Syrovio.Tuner4TRONIC.Common;
using Syrovio.Tuner4TRONIC.Communication;
using Syrovio.Tuner4TRONIC.VM.Programming;

namespace Syrovio.Tuner4TRONIC.VM
{
    /// <summary>
    /// Lets the user choose one of several connected programming interfaces and connects it.
    /// </summary>
    public class ProgrammingInterfacesVM : DialogViewVM
    {
        private readonly DialogWindowPresenterVM dialogPresenterVM;
        private bool connectSelected;
        private ProgrammingInterfaceBindingVM selectedInterface;

        /// <summary>
        /// Initializes a new instance of the <see cref="ProgrammingInterfacesVM"/> class.
        /// </summary>
        /// <param name="dialogPresenterVM">the dialog window presenter</param>
        /// <param name="applicationMode">mode of the application</param>
        public ProgrammingInterfacesVM(DialogWindowPresenterVM dialogPresenterVM, ApplicationConstants.AppModes applicationMode)
        {
            this.dialogPresenterVM = dialogPresenterVM;
            this.ApplicationMode = applicationMode;
            this.Title = Resources.Properties.Resources.IDS_ProgrammingInterfaces;
            this.CancelClicked += (s, e) => this.dialogPresenterVM.IsOpen = false;
        }

        /// <summary>
        /// Raised when the user confirmed the choice.
        /// </summary>
        public event EventHandler OkClicked;

        /// <summary>
        /// Gets the mode of the application.
        /// </summary>
        public ApplicationConstants.AppModes ApplicationMode { get; private set; }

        /// <summary>
        /// Gets the programming interfaces to choose from.
        /// </summary>
        public List<ProgrammingInterfaceBindingVM> ProgrammingInterfaces { get; private set; }

        /// <summary>
        /// Gets or sets the chosen programming interface.
        /// </summary>
        public ProgrammingInterfaceBindingVM SelectedInterface
        {
            get
            {
                return this.selectedInterface;
            }

            set
            {
                this.selectedInterface = value;
                this.RaisePropertyChanged(() => this.SelectedInterface);
            }
        }

        /// <summary>
        /// Gets the command confirming the choice.
        /// </summary>
        public RelayCommand OkCommand
        {
            get { return new RelayCommand(p => this.Ok(), p => this.SelectedInterface != null); }
        }

        /// <summary>
        /// Shows the valid programming interfaces of the given types.
        /// </summary>
        /// <param name="showAllInterfaces">true to list the interfaces of every type</param>
        /// <param name="connectSelected">true to connect the chosen interface</param>
        /// <param name="interfaceTypes">the types the ECG can be programmed through</param>
        public void Show(bool showAllInterfaces, bool connectSelected, IEnumerable<ApplicationConstants.ProgInterfaceType> interfaceTypes)
        {
            this.connectSelected = connectSelected;
            ApplicationConstants.ProgInterfaceType[] types = interfaceTypes.ToArray();
            this.ProgrammingInterfaces = (ProgrammingInterfaceManager.ValidProgrammingInterfaces ?? new List<IProgrammer>())
                .Where(x => showAllInterfaces || ApplicationHelper.CompareInterfaceType(x.InterfaceType, types))
                .Select(x => new ProgrammingInterfaceBindingVM(x))
                .ToList();
            this.RaisePropertyChanged(() => this.ProgrammingInterfaces);
            this.SelectedInterface = this.ProgrammingInterfaces.FirstOrDefault();
            this.dialogPresenterVM.CurrentDialogView = this;
            this.dialogPresenterVM.IsOpen = true;
            this.dialogPresenterVM.IsOpen = false;
        }

        private void Ok()
        {
            this.dialogPresenterVM.IsOpen = false;
            if (this.connectSelected)
            {
                ProgrammingInterfaceManager.Connect(this.SelectedInterface.ProgramInterface);
            }

            this.OkClicked?.Invoke(this, EventArgs.Empty);
        }
    }
}
