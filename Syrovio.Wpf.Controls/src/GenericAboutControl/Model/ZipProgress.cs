namespace Syrovio.Wpf.Controls.GenericAboutControl.Model
{
    /// <summary>
    /// One progress report of writing the diagnose zip file.
    /// </summary>
    public class ZipProgress
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ZipProgress"/> class.
        /// </summary>
        /// <param name="progressText">Text of the step; null while the step is still running.</param>
        /// <param name="progressIndex">Index of the step.</param>
        /// <param name="progressNumber">Number of steps.</param>
        public ZipProgress(string progressText, int progressIndex, int progressNumber)
        {
            this.ProgressText = progressText;
            this.ProgressIndex = progressIndex;
            this.ProgressNumber = progressNumber;
        }

        public string ProgressText { get; private set; }

        public int ProgressIndex { get; private set; }

        public int ProgressNumber { get; private set; }
    }
}
