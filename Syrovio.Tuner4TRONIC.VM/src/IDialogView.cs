namespace Syrovio.Tuner4TRONIC.VM
{
    using System;
    using System.Windows;

    /// <summary>
    /// Defines the <see cref="IDialogView" />.
    /// </summary>
    public interface IDialogView
    {
        #region - Event -

        /// <summary>
        /// Defines the event CancelClicked.
        /// </summary>
        event EventHandler CancelClicked;

        #endregion

        #region Public Method

        /// <summary>
        /// Gets a value indicating whether the User is allowed to close the View.
        /// </summary>
        bool CanBeClosed { get; }

        /// <summary>
        /// Gets or sets the MinHeight.
        /// </summary>
        int MinHeight { get; set; }

        /// <summary>
        /// Gets or sets the MinWidth.
        /// </summary>
        int MinWidth { get; set; }

        /// <summary>
        /// Gets the ResizeMode.
        /// </summary>
        ResizeMode ResizeMode { get; }

        /// <summary>
        /// Gets the RestrictCloseMessage.
        /// </summary>
        string RestrictCloseMessage { get; }

        /// <summary>
        /// Gets the Title.
        /// </summary>
        string Title { get; }

        /// <summary>
        /// Gets the WindowSize.
        /// </summary>
        SizeToContent WindowSize { get; }

        /// <summary>
        /// Gets the WindowState.
        /// </summary>
        WindowState WindowState { get; }

        #endregion

        #region - Properties -

        /// <summary>
        /// Gets or sets DialogWindow.
        /// </summary>
        Window DialogWindow { get; set; }

        #endregion
    }
}
