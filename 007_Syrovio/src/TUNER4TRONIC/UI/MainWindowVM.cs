using System;
using Syrovio.Tuner4TRONIC.Common;
using Syrovio.Tuner4TRONIC.VM;

namespace Syrovio.TUNER4TRONIC.UI
{
    /// <summary>
    /// View model of the main window: the luminaire configuration view model (development mode)
    /// or the luminaire production view model (production mode), the dialog presenter they share
    /// and the page the navigation asks for.
    /// </summary>
    public partial class MainWindowVM : BaseMainWindowVM
    {
        private object page;

        /// <summary>
        /// Initializes a new instance of the <see cref="MainWindowVM"/> class; the base class
        /// starts the programming interfaces and the logging of the mode.
        /// </summary>
        /// <param name="applicationMode">Development or Production</param>
        public MainWindowVM(ApplicationConstants.AppModes applicationMode)
            : base(applicationMode)
        {
            this.ApplicationMode = applicationMode;
            this.DialogPresenterVM = new DialogWindowPresenterVM(applicationMode);
            if (applicationMode == ApplicationConstants.AppModes.Production)
            {
                this.ModeVM = new LuminaireProductionVM(Guid.NewGuid(), this.DialogPresenterVM);
            }
            else
            {
                this.ModeVM = new LuminaireConfigurationVM(this.DialogPresenterVM);
            }

            NavigationService.Navigated += page => this.Page = page;
            NavigationService.NavigateTo(this.ModeVM);
        }

        /// <summary>
        /// Gets the mode the program runs in.
        /// </summary>
        public ApplicationConstants.AppModes ApplicationMode { get; private set; }

        /// <summary>
        /// Gets the title of the main window.
        /// </summary>
        public string Title
        {
            get { return this.ApplicationMode == ApplicationConstants.AppModes.Production ? "T4T Production" : "T4T Development"; }
        }

        /// <summary>
        /// Gets the presenter of the dialogs of the mode's view model.
        /// </summary>
        public DialogWindowPresenterVM DialogPresenterVM { get; private set; }

        /// <summary>
        /// Gets the view model of the mode: <see cref="LuminaireConfigurationVM"/> or
        /// <see cref="LuminaireProductionVM"/>.
        /// </summary>
        public BaseVM ModeVM { get; private set; }

        /// <summary>
        /// Gets the view model of the page shown.
        /// </summary>
        public object Page
        {
            get
            {
                return this.page;
            }

            private set
            {
                this.page = value;
                this.RaisePropertyChanged(() => this.Page);
            }
        }
    }
}
