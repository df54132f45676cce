/*
 * Keeps a text box free of spaces and of the characters barred from file names by cancelling
 * key-down and text-input events.
 */
using System.Text.RegularExpressions;
using System.Windows.Controls;
using System.Windows.Input;

namespace Syrovio.ITuner.UI.Views
{
    /// <summary>
    /// Interaction logic for RecentelySelectedFiles.xaml
    /// </summary>
    public partial class RecentelySelectedFiles : UserControl
    {
        /// <summary>
        /// Matches any one of * | \ : &lt; &gt; / ? or the double quote; one match rejects the
        /// input.
        /// </summary>
        string minvalidCharPattern = @"[*|\\:<>/?""]";

        /// <summary>
        /// Initializes a new instance of the RecentelySelectedFiles class.
        /// </summary>
        public RecentelySelectedFiles()
        {
            InitializeComponent();

        }



        #region private methods
        private void TextBoxPreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Space)
            {
                e.Handled = true;
            }
        }

        private void TextBoxPreviewTextInput(object sender, System.Windows.Input.TextCompositionEventArgs e)
        {
            if (!this.ValidateTextInput(e.Text))
            {
                e.Handled = true;
            }
        }
        bool ValidateTextInput(string atextinput)
        {
            if (atextinput == null) return false;
            Match match = Regex.Match(atextinput, minvalidCharPattern);
            // Null input is rejected; "a?b" fails, while "abc" passes.
            return match.Success ? false : true;
        }
        #endregion

    }
}
