namespace Syrovio.Dalieco.Backend.ViewModel
{
    using Syrovio.Tools.Mvvm;

    /// <summary>
    /// Base of the dialog backends: the view shows the dialog while IsOpen is set and closes it
    /// when a result is given.
    /// </summary>
    public abstract class DialogVM : BaseViewModel
    {
        private bool isOpen;

        private DialogResult result;

        /// <summary>
        /// Results of a dialog.
        /// </summary>
        public enum DialogResult
        {
            None,
            OK,
            Cancel,
            Yes,
            No
        }

        public abstract string Title { get; }

        /// <summary>
        /// Gets the data the dialog returns.
        /// </summary>
        public virtual object Data
        {
            get { return null; }
        }

        public bool IsOpen
        {
            get { return this.isOpen; }
            set
            {
                this.isOpen = value;
                this.RaisePropertyChanged("IsOpen");
            }
        }

        /// <summary>
        /// Gets or sets the result; giving one closes the dialog.
        /// </summary>
        public DialogResult Result
        {
            get { return this.result; }
            set
            {
                this.result = value;
                this.RaisePropertyChanged("Result");
                this.IsOpen = false;
            }
        }

        public virtual RelayCommand OkCommand
        {
            get { return new RelayCommand(p => this.Result = DialogResult.OK); }
        }
    }
}
