namespace Syrovio.Wpf.Dialogs
{
    /// <summary>
    /// Shows the Win32 open file dialog when <see cref="FileDialog.IsOpen"/> turns true.
    /// </summary>
    public class OpenFileDialog : FileDialog
    {
        /// <summary>
        /// The Win32 dialog; a field initializer, so it exists when the base constructor reads
        /// <see cref="Dialog"/>.
        /// </summary>
        private readonly Microsoft.Win32.OpenFileDialog dialog = new Microsoft.Win32.OpenFileDialog();

        /// <summary>
        /// Gets the Win32 open file dialog.
        /// </summary>
        protected override Microsoft.Win32.FileDialog Dialog
        {
            get { return this.dialog; }
        }
    }
}
