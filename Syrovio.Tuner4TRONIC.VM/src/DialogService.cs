namespace Syrovio.Tuner4TRONIC.VM
{
    using System.Diagnostics.CodeAnalysis;
    using System.Windows;

    /// <summary>
    /// An <see cref="DialogService"/> shows a Custom Dialog/Message.
    /// </summary>
    public class DialogService
    {
        /// <summary>
        /// Occurs when [close message].
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1009:DeclareEventHandlersCorrectly", Justification = "Reviewed and discussed with SYROVIO Quality team and agreed on ignoring")]
        public static event System.Func<bool> CloseMessage;

        /// <summary>
        /// Occurs when [show message].
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1009:DeclareEventHandlersCorrectly", Justification = "Reviewed and discussed with SYROVIO Quality team and agreed on ignoring")]
        public static event ShowMessageEventHandler ShowMessage;

        /// <summary>
        /// Occurs when [update message].
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1009:DeclareEventHandlersCorrectly", Justification = "Reviewed and discussed with SYROVIO Quality team and agreed on ignoring")]
        public static event UpdateMessageBoxEventHandler UpdateMessage;

        /// <summary>
        /// Occurs when [show windows message].
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1009:DeclareEventHandlersCorrectly", Justification = "Reviewed and discussed with SYROVIO Quality team and agreed on ignoring")]
        public static event ShowWindowsMessageEventHandler ShowWindowsMessage;


        /// <summary>
        /// Gets or sets a value indicating whether this instance is custom message box visible.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is custom message box visible; otherwise, <c>false</c>.
        /// </value>
        public static bool IsCustomMessageBoxVisible { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [dialog is opened].
        /// </summary>
        /// <value>
        /// <c>true</c> if [dialog is opened]; otherwise, <c>false</c>.
        /// </value>
        public static bool DialogIsOpened { get; set; }

        /// <summary>
        /// Shows the specified message box text.
        /// </summary>
        /// <param name="messageBoxText">The message box text.</param>
        /// <param name="caption">The caption.</param>
        /// <param name="button">The button.</param>
        /// <param name="icon">The icon.</param>
        /// <param name="defaultResult">The default result.</param>
        /// <param name="parent">The parent.</param>
        /// <returns></returns>
        public static System.Windows.MessageBoxResult Show(string messageBoxText, string caption, System.Windows.MessageBoxButton button, System.Windows.MessageBoxImage icon, System.Windows.MessageBoxResult defaultResult = System.Windows.MessageBoxResult.None, System.Windows.Window parent = null)
        {
            // The first registered handler performs the actual display, which lets the view layer
            // supply the window while this class stays free of UI code. With several handlers
            // attached, the caller receives only the last handler's result.
            if (ShowWindowsMessage != null)
            {
                return ShowWindowsMessage.Invoke(messageBoxText, caption, button, icon, defaultResult, parent);
            }
            else
            {
                // No handler is attached (for example, before the view has subscribed or under
                // unit tests), so nothing is shown, and callers have to treat None as "no answer".
                return MessageBoxResult.None;
            }
        }

        /// <summary>
        /// Show messages.
        /// </summary>
        /// <param name="messageBoxText">Text to display.</param>
        /// <param name="title">Title.</param>
        /// <param name="messageboxbuttonType">Button to display.</param>
        /// <param name="messageboxType">Which type of image display, e.g. warning, error, information etc.</param>
        /// <param name="parent">The parent.</param>
        /// <returns>Result of dialog showed.</returns>
        public static DialogViewModel.MessageBoxResultType ShowCustom(string messageBoxText, string title, DialogViewModel.MessageBoxButtonType messageboxbuttonType, DialogViewModel.MessageBoxType messageboxType, System.Windows.Window parent = null)
        {
            // Without a subscriber there is no dialog, and the None result stands in for any user
            // choice.
            if (ShowMessage != null)
            {
                // The flag is reset before every show and is never set to true in this class, so
                // any true value has to come from the handler or the view.
                IsCustomMessageBoxVisible = false;
                // The "don't show again" option is always off here. The 180 and 400 literals match
                // the default height and width of the longer overload, so both overloads open a
                // dialog of the same size.
                return ShowMessage.Invoke(messageBoxText, title, messageboxbuttonType, messageboxType, false, 180, 400, parent);
            }
            else
            {
                return DialogViewModel.MessageBoxResultType.None;
            }
        }

        /// <summary>
        /// Shows the specified message box text.
        /// </summary>
        /// <param name="messageBoxText">The message box text.</param>
        /// <param name="title">The title.</param>
        /// <param name="messageboxbuttonType">Type of the messageboxbutton.</param>
        /// <param name="messageboxType">Type of the messagebox.</param>
        /// <param name="enabledontShowAgainOptionInUI">if set to <c>true</c> [enabledont show again option in user interface].</param>
        /// <param name="parent">The parent.</param>
        /// <param name="height">The height.</param>
        /// <param name="width">The width.</param>
        /// <returns></returns>
        public static DialogViewModel.MessageBoxResultType ShowCustom(string messageBoxText, string title, DialogViewModel.MessageBoxButtonType messageboxbuttonType, DialogViewModel.MessageBoxType messageboxType, bool enabledontShowAgainOptionInUI, Window parent = null, int height = 180, int width = 400)
        {
            // This overload behaves the same as the shorter one but lets the caller choose the
            // "don't show again" option and the size.
            if (ShowMessage != null)
            {
                IsCustomMessageBoxVisible = false;
                // The argument order here puts height before width, followed by the parent. The
                // parameter list of this method puts the parent first, so a handler that swaps the
                // two sizes would produce a rotated dialog.
                return ShowMessage.Invoke(messageBoxText, title, messageboxbuttonType, messageboxType, enabledontShowAgainOptionInUI, height, width, parent);
            }
            else
            {
                return DialogViewModel.MessageBoxResultType.None;
            }
        }

        /// <summary>
        /// Updates the custom message.
        /// </summary>
        /// <param name="message">The message.</param>
        public static void UpdateCustomMessage(string message)
        {
            // When no handler is attached the update is dropped silently, so there is no
            // indication of whether any dialog was open.
            if (UpdateMessage != null)
            {
                // The text-only update disables both the Retry and OK buttons. Call the
                // three-argument overload to keep either button enabled.
                UpdateMessage.Invoke(message, false, false);
            }
        }

        /// <summary>
        /// Updates the custom message and the state of its buttons.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="enableRetryButton">if set to <c>true</c> [enable retry button].</param>
        /// <param name="enableOkButton">if set to <c>true</c> [enable ok button].</param>
        public static void UpdateCustomMessage(string message, bool enableRetryButton, bool enableOkButton)
        {
            // The button state passes through unchanged, and its effect depends completely on the
            // handler that is attached.
            if (UpdateMessage != null)
            {
                UpdateMessage.Invoke(message, enableRetryButton, enableOkButton);
            }
        }

        /// <summary>
        /// Closes this instance.
        /// </summary>
        /// <returns>True whether dialog could be closed.</returns>
        public static bool CloseCustom()
        {
            // The flag is cleared even if no handler exists or closing fails, so afterwards it no
            // longer reflects a dialog that may still be open.
            IsCustomMessageBoxVisible = false;
            // The short-circuit prevents a null invoke, so the result is false when nobody is
            // subscribed. With multiple subscribers only the last handler's return value counts.
            return CloseMessage != null && CloseMessage.Invoke();           
        }
    }
}
