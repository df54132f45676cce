namespace Syrovio.Tuner4TRONIC.VM
{
    using System;
    using Tools.Mvvm;
    using Tuner4TRONIC.VM.DialogViewModel;

    /// <summary>
    /// Defines the <see cref="ICreateNewFromLuminaireVM" />.
    /// </summary>
    public interface ICreateNewFromLuminaireVM
    {
        #region - Public Events -

        /// <summary>
        /// Defines the event CancelClicked.
        /// </summary>
        event EventHandler CancelClicked;

        /// <summary>
        /// Defines the event OkClicked.
        /// </summary>
        event EventHandler<LuminaireConfigurationEventArgs> OkClicked;

        #endregion

        /// <summary>
        /// Gets the CanBeClosed.
        /// </summary>
        bool CanBeClosed { get; }

        /// <summary>
        /// Gets the CancelCommand.
        /// </summary>
        RelayCommand CancelCommand { get; }

        /// <summary>
        /// Gets the ChangeImageCommand.
        /// </summary>
        RelayCommand ChangeImageCommand { get; }

        /// <summary>
        /// Gets the CreateLuminaireConfigurationCommand.
        /// </summary>
        RelayCommand CreateLuminaireConfigurationCommand { get; }

        /// <summary>
        /// Gets or sets the CustomerProject.
        /// </summary>
        string CustomerProject { get; set; }

        /// <summary>
        /// Gets or sets the Description.
        /// </summary>
        string Description { get; set; }

        /// <summary>
        /// Gets or sets  DialogPresenterVM.
        /// </summary>
        DialogWindowPresenterVM DialogPresenterVM { get; set; }

        /// <summary>
        /// Gets or sets the LuminaireImage.
        /// </summary>
        string LuminaireImage { get; set; }

        /// <summary>
        /// Gets or sets the LuminaireName.
        /// </summary>
        string LuminaireName { get; set; }

        /// <summary>
        /// Gets o sets OpenFileVMInstance.
        /// </summary>
        OpenFileVM OpenFileVMInstance { get; set; }

        /// <summary>
        /// Gets or sets the OrderCode.
        /// </summary>
        string OrderCode { get; set; }

        /// <summary>
        /// Gets the RestrictCloseMessage.
        /// </summary>
        string RestrictCloseMessage { get; }

        /// <summary>
        /// Gets o sets SaveFileVMInstance.
        /// </summary>
        SaveFileVM SaveFileVMInstance { get; set; }

        /// <summary>
        /// Gets the Title.
        /// </summary>
        string Title { get; }
    }
}
