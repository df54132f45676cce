namespace Syrovio.Wpf.Controls.GenericAboutControl.Service
{
    using System.Diagnostics;

    /// <summary>
    /// Dialogs the view models of the about control open.
    /// </summary>
    public interface IDialogService
    {
        /// <summary>
        /// Opens the file explorer with the given file selected.
        /// </summary>
        /// <param name="filePath">The file path.</param>
        void ShowExplorer(string filePath);
    }

    /// <summary>
    /// Opens the Windows dialogs of the about control.
    /// </summary>
    public class DialogService : IDialogService
    {
        /// <summary>
        /// Opens the file explorer with the given file selected.
        /// </summary>
        /// <param name="filePath">The file path.</param>
        public void ShowExplorer(string filePath)
        {
            Process.Start("explorer.exe", string.Format("/select,\"{0}\"", filePath));
        }
    }
}
