namespace Syrovio.Tuner4TRONIC.VM.DialogViewModel
{
    using Common.Helpers;
    using Syrovio.Tools.Mvvm;

    /// <summary>
    /// Defines the <see cref="IDialogNewVM" />.
    /// </summary>
    public interface IDialogNewVM
    {
        /// <summary>
        /// Gets the AbortCommand.
        /// </summary>
        RelayCommand AbortCommand { get; }

        /// <summary>
        /// Gets the CancelCommand.
        /// </summary>
        RelayCommand CancelCommand { get; }

        /// <summary>
        /// Gets the IgnoreCommand.
        /// </summary>
        RelayCommand IgnoreCommand { get; }

        /// <summary>
        /// Gets the NoCommand.
        /// </summary>
        RelayCommand NoCommand { get; }

        /// <summary>
        /// Gets the OkCommand.
        /// </summary>
        RelayCommand OkCommand { get; }

        /// <summary>
        /// Gets the RetryCommand.
        /// </summary>
        RelayCommand RetryCommand { get; }

        /// <summary>
        /// Gets the YesCommand.
        /// </summary>
        RelayCommand YesCommand { get; }

        /// <summary>
        /// Gets the Data.
        /// </summary>
        object Data { get; }

        /// <summary>
        /// Gets the IDS_Cancel.
        /// </summary>
        string IDS_Cancel { get; }

        /// <summary>
        /// Gets the IDS_Ignore.
        /// </summary>
        string IDS_Ignore { get; }

        /// <summary>
        /// Gets the IDS_No.
        /// </summary>
        string IDS_No { get; }

        /// <summary>
        /// Gets the IDS_Ok.
        /// </summary>
        string IDS_Ok { get; }

        /// <summary>
        /// Gets the IDS_Retry.
        /// </summary>
        string IDS_Retry { get; }

        /// <summary>
        /// Gets the IDS_Yes.
        /// </summary>
        string IDS_Yes { get; }

        /// <summary>
        /// Gets or sets whether the Dialog is open or not.
        /// </summary>
        bool IsOpen { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether DialogResult is Result.
        /// </summary>
        DialogNewVM.DialogResult Result { get; set; }

        /// <summary>
        /// Gets or sets Title.
        /// </summary>
        string Title { get; set; }
    }
}
