namespace Syrovio.Tuner4TRONIC.VM.DialogViewModel
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Windows.Media;
    using Common;
    using Tools.Mvvm;

    /// <summary>
    /// Defines the <see cref="MessageBoxVM" />.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public sealed class MessageBoxVM : DialogNewVM
    {
        #region - Private Fields -

        /// <summary>
        /// Defines the finish.
        /// </summary>
        private Action<object> finish;

        /// <summary>
        /// The msgBoxType.
        /// </summary>
        private MessageBoxType msgBoxType;

        /// <summary>
        /// The MsgBoxResultType.
        /// </summary>
        private MessageBoxResultType msgBoxResultType;

        /// <summary>
        /// Defines the myColor.
        /// </summary>
        private System.Windows.Media.Brush myColor;

        /// <summary>
        /// Defines the enableOkButton.
        /// </summary>
        private bool enableOkButton;

        /// <summary>
        /// Defines the enableCancelButton.
        /// </summary>
        private bool enableCancelButton;

        /// <summary>
        /// Defines the enableRetryButton.
        /// </summary>
        private bool enableRetryButton;
        /// <summary>
        /// Stored and raised only; nothing in this class reads it to change behaviour.
        /// </summary>
        private bool enableDontShowOption;
        private bool isNeverShowAgainCheckBoxSelected;
        /// <summary>
        /// Defines the allowQuit.
        /// </summary>
        private bool allowQuit = true;

        /// <summary>
        /// Defines the msgText.
        /// </summary>
        private string msgText = string.Empty;

        /// <summary>
        /// Defines the title.
        /// </summary>
        private string title = string.Empty;

        /// <summary>
        /// Defines the height.
        /// </summary>
        private int height = 180;

        /// <summary>
        /// Defines the width.
        /// </summary>
        private int width = 400;

        #endregion

        #region - Cstor -

        /// <summary>
        /// Initializes a new instance of the <see cref="MessageBoxVM"/> class.
        /// </summary>
        /// <param name="title">A <see cref="string"/> value title.</param>
        public MessageBoxVM(string title)
        {
            // Assigned to the field directly, so no change notification is raised while
            // constructing.
            this.title = title;

            // Development mode reads the UI culture from the development settings. Every other
            // mode reads it from the production settings.
            if (ApplicationVariables.Instance.ApplicationMode == ApplicationConstants.AppModes.Development)
            {
                this.CultureName = DevelopmentSettings.Properties.Settings.Default.CurrentUICulture;
            }
            else if (ApplicationVariables.Instance.ApplicationMode == ApplicationConstants.AppModes.Development)
            {
                this.CultureName = ProductionSettings.Properties.Settings.Default.CurrentUICulture;
            }
            else
            {
                this.CultureName = ProductionSettings.Properties.Settings.Default.CurrentUICulture;
            }
        }

        #endregion

        #region - Public Properties -

        /// <summary>
        /// Gets or sets the AllowQuit.
        /// </summary>
        public bool AllowQuit
        {
            get
            {
                return this.allowQuit;
            }
            set
            {
                this.allowQuit = value;
                // QuitMessageBox uses this value as its can-execute condition. Setting it false
                // disables quitting through that command.
                this.RaisePropertyChanged(() => this.AllowQuit);
            }
        }

        /// <summary>
        /// Gets or sets Finish.
        /// </summary>
        public Action<object> Finish
        {
            get
            {
                return this.finish;
            }
            set
            {
                this.finish = value;
                this.RaisePropertyChanged(() => this.Finish);
            }
        }

        /// <summary>
        /// Gets or sets MessageBoxType.
        /// </summary>
        public MessageBoxType MessageBoxType
        {
            get
            {
                return this.msgBoxType;
            }
            set
            {
                this.msgBoxType = value;
                this.RaisePropertyChanged(() => this.MessageBoxType);
            }
        }

        /// <summary>
        /// Gets or sets MessageBoxResultType.
        /// </summary>
        public MessageBoxResultType MessageBoxResultType
        {
            get
            {
                return this.msgBoxResultType;
            }
            set
            {
                this.msgBoxResultType = value;
                this.RaisePropertyChanged(() => this.MessageBoxResultType);
            }
        }

        /// <summary>
        /// Gets or sets MessageText.
        /// </summary>
        public string MessageText
        {
            get
            {
                return this.msgText;
            }
            set
            {
                this.msgText = value;
                this.RaisePropertyChanged(() => this.MessageText);
            }
        }

        /// <summary>
        /// Gets or sets MyColor.
        /// </summary>
        public Brush MyColor
        {
            get
            {
                return this.myColor;
            }
            set
            {
                this.myColor = value;
                this.RaisePropertyChanged(() => this.MyColor);
            }
        }

        /// <summary>
        /// Gets the QuitMessageBox command.
        /// </summary>
        public RelayCommand QuitMessageBox => new RelayCommand(
                   o =>
                   {
                       // The command parameter goes unchanged to whatever delegate was assigned to
                       // Finish.
                       this.Finish(o);
                   },
                   o => this.AllowQuit);

        /// <summary>
        /// Gets or sets the Title.
        /// </summary>
        public override string Title
        {
            get
            {
                return this.title;
            }
            set
            {
                this.title = value;
                this.RaisePropertyChanged(() => this.Title);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether EnableOkButton.
        /// </summary>
        public bool EnableOkButton
        {
            get
            {
                return this.enableOkButton;
            }
            set
            {
                this.enableOkButton = value;
                this.RaisePropertyChanged(() => this.EnableOkButton);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether EnableCancelButton.
        /// </summary>
        public bool EnableCancelButton
        {
            get
            {
                return this.enableCancelButton;
            }
            set
            {
                this.enableCancelButton = value;
                this.RaisePropertyChanged(() => this.EnableCancelButton);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether EnableRetryButton.
        /// </summary>
        public bool EnableRetryButton
        {
            get
            {
                return this.enableRetryButton;
            }
            set
            {
                this.enableRetryButton = value;
                this.RaisePropertyChanged(() => this.EnableRetryButton);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether EnableDontShowOption.
        /// </summary>
        public bool EnableDontShowOption
        {
            get
            {
                return this.enableDontShowOption;
            }
            set
            {
                this.enableDontShowOption = value;
                this.RaisePropertyChanged(() => this.EnableDontShowOption);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether IsNeverShowAgainCheckBoxSelected.
        /// </summary>
        public bool IsNeverShowAgainCheckBoxSelected
        {
            get
            {
                return this.isNeverShowAgainCheckBoxSelected;
            }
            set
            {
                this.isNeverShowAgainCheckBoxSelected = value;
                // One checkbox drives two process-wide static flags in opposite senses. Checked
                // turns the reset-to-default warning off and turns suppression of the
                // reset-failure warning on. Unchecked reverses both. Because the flags are static,
                // the choice applies to every later message box, not just this one.
                ApplicationConstants.DisplayResetToDefaultWarningMessage = !value;
                ApplicationConstants.DontDisplayResetFailureWarningMessage = value;
                this.RaisePropertyChanged(() => this.IsNeverShowAgainCheckBoxSelected);
            }
        }

        /// <summary>
        /// Gets or sets  Height.
        /// </summary>
        public int Height
        {
            get
            {
                return this.height;
            }
            set
            {
                // The field defaults of 180 high and 400 wide apply until a caller sets another
                // value.
                this.height = value;
                this.RaisePropertyChanged(() => this.Height);
            }
        }

        /// <summary>
        /// Gets or sets  Width.
        /// </summary>
        public int Width
        {
            get
            {
                return this.width;
            }
            set
            {
                this.width = value;
                this.RaisePropertyChanged(() => this.Width);
            }
        }

        #endregion

        #region - Public Commands -

        /// <summary>
        /// Gets RetryButtonCommand.
        /// </summary>
        public RelayCommand RetryButtonCommand => new RelayCommand(
                        (p) => this.RetryCommandExecuted(),
                        (p) => this.CanRetryCommandExecuted());

        /// <summary>
        /// Gets CancelButtonCommand.
        /// </summary>
        public RelayCommand CancelButtonCommand => new RelayCommand(
                        (p) => this.CancelCommandExecuted(),
                        (p) => this.CanRetryCommandExecuted());

        /// <summary>
        /// Gets OkButtonCommand.
        /// </summary>
        public RelayCommand OkButtonCommand => new RelayCommand(
                        (p) => this.OkCommandExecuted(),
                        (p) => this.CanOkCommandExecuted());

        #endregion

        #region - Command execution -

        /// <summary>
        /// Execution of the OkCommand.
        /// </summary>
        private void OkCommandExecuted()
        {
            // The result is set before IsOpen is cleared. Anything reacting to the close therefore
            // already sees Ok.
            this.MessageBoxResultType = MessageBoxResultType.Ok;
            this.IsOpen = false;
        }

        /// <summary>
        /// Check permission for OkCommand.
        /// </summary>
        /// <returns>A <see cref="bool"/>Returns always true, may be changed.</returns>
        private bool CanOkCommandExecuted()
        {
            return true;
        }

        /// <summary>
        /// Cancel the command.
        /// </summary>
        private void CancelCommandExecuted()
        {
            // Same order as Ok, so the close is observed with Cancel already set.
            this.MessageBoxResultType = MessageBoxResultType.Cancel;
            this.IsOpen = false;
        }

        /// <summary>
        /// The CanRetryCommandExecuted .
        /// </summary>
        /// <returns>A <see cref="bool"/>Returns always true, may be changed.</returns>
        private bool CanRetryCommandExecuted()
        {
            return true;
        }

        /// <summary>
        /// RetryCommandExecuted.
        /// </summary>
        private void RetryCommandExecuted()
        {
            // Same order as Ok, so the close is observed with Retry already set.
            this.MessageBoxResultType = MessageBoxResultType.Retry;
            this.IsOpen = false;
        }

        #endregion
    }
}
