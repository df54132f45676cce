namespace Syrovio.Tuner4TRONIC.VM
{
    using System.Windows;
    using DialogViewModel;

    /// <summary>
    /// Defines the ShowMessageEventHandler.
    /// </summary>
    /// <param name="messageBoxText">The messageBoxText<see cref="string"/>.</param>
    /// <param name="title">The title<see cref="string"/>.</param>
    /// <param name="messageboxbuttonType">The messageboxbuttonType<see cref="MessageBoxButtonType"/>.</param>
    /// <param name="messageboxType">The messageboxType<see cref="MessageBoxType"/>.</param>
    /// <param name="enableDontShowAgainOptionInUI">The enableDontShowAgainOptionInUI<see cref="bool"/>.</param>
    /// <param name="height">The height<see cref="int"/>.</param>
    /// <param name="width">The width<see cref="int"/>.</param>
    /// <param name="parent">The parent<see cref="Window"/>.</param>
    /// <returns>The <see cref="MessageBoxResultType"/>.</returns>
    public delegate MessageBoxResultType ShowMessageEventHandler(string messageBoxText, string title, MessageBoxButtonType messageboxbuttonType, MessageBoxType messageboxType, bool enableDontShowAgainOptionInUI, int height, int width, Window parent = null);

    /// <summary>
    /// Defines the ShowWindowsMessageEventHandler.
    /// </summary>
    /// <param name="messageBoxText">The messageBoxText<see cref="string"/>.</param>
    /// <param name="caption">The caption<see cref="string"/>.</param>
    /// <param name="button">The button<see cref="MessageBoxButton"/>.</param>
    /// <param name="icon">The icon<see cref="MessageBoxImage"/>.</param>
    /// <param name="defaultResult">The defaultResult<see cref="MessageBoxResult"/>.</param>
    /// <param name="parent">The parent<see cref="Window"/>.</param>
    /// <returns>The <see cref="MessageBoxResult"/>.</returns>
    public delegate MessageBoxResult ShowWindowsMessageEventHandler(string messageBoxText, string caption, MessageBoxButton button, MessageBoxImage icon, MessageBoxResult defaultResult, Window parent = null);
}
