namespace Syrovio.Tuner4TRONIC.VM
{
    /// <summary>
    /// Defines the UpdateMessageBoxEventHandler.
    /// </summary>
    /// <param name="message">The message<see cref="string"/>.</param>
    /// <param name="enableRetryButton">The enableRetryButton<see cref="bool"/>.</param>
    /// <param name="enableOkButton">The enableOkButton<see cref="bool"/>.</param>
    public delegate void UpdateMessageBoxEventHandler(string message, bool enableRetryButton, bool enableOkButton);
}
