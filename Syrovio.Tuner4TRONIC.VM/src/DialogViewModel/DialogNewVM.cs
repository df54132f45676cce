namespace Syrovio.Tuner4TRONIC.VM.DialogViewModel
{
    using Syrovio.Tools.Mvvm;
    using Syrovio.Tuner4TRONIC.Resources.Properties;

    /// <summary>
    /// Base class of the dialog view models: open state, result, title and the button commands.
    /// A view shows the dialog while <see cref="IsOpen"/> is true; each command sets the result
    /// and closes it.
    /// </summary>
    public class DialogNewVM : BaseVM, IDialogNewVM
    {
        #region - Private Fields -

        /// <summary>
        /// Defines the isOpen.
        /// </summary>
        private bool isOpen;

        /// <summary>
        /// Defines the result.
        /// </summary>
        private DialogResult result = DialogResult.None;

        /// <summary>
        /// Defines the title.
        /// </summary>
        private string title = string.Empty;

        #endregion

        /// <summary>
        /// The button the dialog was closed with.
        /// </summary>
        public enum DialogResult
        {
            /// <summary>Not closed by a button.</summary>
            None,

            /// <summary>OK button.</summary>
            OK,

            /// <summary>Cancel button.</summary>
            Cancel,

            /// <summary>Abort button.</summary>
            Abort,

            /// <summary>Retry button.</summary>
            Retry,

            /// <summary>Ignore button.</summary>
            Ignore,

            /// <summary>Yes button.</summary>
            Yes,

            /// <summary>No button.</summary>
            No
        }

        #region - Public Properties -

        /// <summary>
        /// Gets the AbortCommand.
        /// </summary>
        public virtual RelayCommand AbortCommand
        {
            get { return this.CloseWith(DialogResult.Abort); }
        }

        /// <summary>
        /// Gets the CancelCommand.
        /// </summary>
        public virtual RelayCommand CancelCommand
        {
            get { return this.CloseWith(DialogResult.Cancel); }
        }

        /// <summary>
        /// Gets the IgnoreCommand.
        /// </summary>
        public virtual RelayCommand IgnoreCommand
        {
            get { return this.CloseWith(DialogResult.Ignore); }
        }

        /// <summary>
        /// Gets the NoCommand.
        /// </summary>
        public virtual RelayCommand NoCommand
        {
            get { return this.CloseWith(DialogResult.No); }
        }

        /// <summary>
        /// Gets the OkCommand.
        /// </summary>
        public virtual RelayCommand OkCommand
        {
            get { return this.CloseWith(DialogResult.OK); }
        }

        /// <summary>
        /// Gets the RetryCommand.
        /// </summary>
        public virtual RelayCommand RetryCommand
        {
            get { return this.CloseWith(DialogResult.Retry); }
        }

        /// <summary>
        /// Gets the YesCommand.
        /// </summary>
        public virtual RelayCommand YesCommand
        {
            get { return this.CloseWith(DialogResult.Yes); }
        }

        /// <summary>
        /// Gets the data the dialog returns.
        /// </summary>
        public virtual object Data
        {
            get { return null; }
        }

        /// <summary>
        /// Gets the IDS_Cancel.
        /// </summary>
        public string IDS_Cancel
        {
            get { return Resources.IDS_Cancel; }
        }

        /// <summary>
        /// Gets the IDS_Ignore.
        /// </summary>
        public string IDS_Ignore
        {
            get { return Resources.IDS_Ignore; }
        }

        /// <summary>
        /// Gets the IDS_No.
        /// </summary>
        public string IDS_No
        {
            get { return Resources.IDS_No; }
        }

        /// <summary>
        /// Gets the IDS_Ok.
        /// </summary>
        public string IDS_Ok
        {
            get { return Resources.IDS_Ok; }
        }

        /// <summary>
        /// Gets the IDS_Retry.
        /// </summary>
        public string IDS_Retry
        {
            get { return Resources.IDS_Retry; }
        }

        /// <summary>
        /// Gets the IDS_Yes.
        /// </summary>
        public string IDS_Yes
        {
            get { return Resources.IDS_Yes; }
        }

        /// <summary>
        /// Gets or sets whether the Dialog is open or not.
        /// </summary>
        public bool IsOpen
        {
            get
            {
                return this.isOpen;
            }

            set
            {
                this.isOpen = value;
                this.RaisePropertyChanged(() => this.IsOpen);
            }
        }

        /// <summary>
        /// Gets or sets the button the dialog was closed with.
        /// </summary>
        public DialogResult Result
        {
            get
            {
                return this.result;
            }

            set
            {
                this.result = value;
                this.RaisePropertyChanged(() => this.Result);
            }
        }

        /// <summary>
        /// Gets or sets Title.
        /// </summary>
        public virtual string Title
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

        #endregion

        /// <summary>
        /// Builds a command that stores the result and closes the dialog.
        /// </summary>
        /// <param name="dialogResult">result of the button</param>
        /// <returns>the command</returns>
        private RelayCommand CloseWith(DialogResult dialogResult)
        {
            return new RelayCommand(
                obj =>
                {
                    this.Result = dialogResult;
                    this.IsOpen = false;
                });
        }
    }
}
