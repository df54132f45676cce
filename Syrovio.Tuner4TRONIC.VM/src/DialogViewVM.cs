using System;
using System.Windows;
using Syrovio.Tools.Mvvm;

namespace Syrovio.Tuner4TRONIC.VM
{
    /// <summary>
    /// Base of the view models shown in the dialog window of <see cref="DialogWindowPresenterVM"/>:
    /// window settings, title and the cancel button.
    /// </summary>
    public abstract class DialogViewVM : BaseVM, IDialogView, IDisposable
    {
        private string title = string.Empty;

        /// <summary>
        /// Raised when the user cancels the dialog.
        /// </summary>
        public event EventHandler CancelClicked;

        /// <summary>
        /// Gets a value indicating whether the dialog may be closed.
        /// </summary>
        public virtual bool CanBeClosed
        {
            get { return true; }
        }

        /// <summary>
        /// Gets or sets the minimum height of the dialog.
        /// </summary>
        public int MinHeight { get; set; }

        /// <summary>
        /// Gets or sets the minimum width of the dialog.
        /// </summary>
        public int MinWidth { get; set; }

        /// <summary>
        /// Gets the resize mode of the dialog.
        /// </summary>
        public virtual ResizeMode ResizeMode
        {
            get { return ResizeMode.CanResize; }
        }

        /// <summary>
        /// Gets the message shown when the dialog may not be closed.
        /// </summary>
        public virtual string RestrictCloseMessage
        {
            get { return string.Empty; }
        }

        /// <summary>
        /// Gets or sets the title of the dialog.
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

        /// <summary>
        /// Gets how the dialog sizes to its content.
        /// </summary>
        public virtual SizeToContent WindowSize
        {
            get { return SizeToContent.WidthAndHeight; }
        }

        /// <summary>
        /// Gets the state of the dialog window.
        /// </summary>
        public virtual WindowState WindowState
        {
            get { return WindowState.Normal; }
        }

        /// <summary>
        /// Gets or sets the window showing the dialog.
        /// </summary>
        public Window DialogWindow { get; set; }

        /// <summary>
        /// Gets the command of the cancel button.
        /// </summary>
        public RelayCommand CancelCommand
        {
            get { return new RelayCommand(p => this.RaiseCancelClicked()); }
        }

        /// <summary>
        /// Releases what the dialog holds.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Releases what the dialog holds.
        /// </summary>
        /// <param name="disposing">true when called from <see cref="Dispose()"/></param>
        protected virtual void Dispose(bool disposing)
        {
        }

        /// <summary>
        /// Raises <see cref="CancelClicked"/>.
        /// </summary>
        protected void RaiseCancelClicked()
        {
            this.CancelClicked?.Invoke(this, EventArgs.Empty);
        }
    }
}
