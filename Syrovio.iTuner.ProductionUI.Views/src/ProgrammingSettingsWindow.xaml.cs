/*
 * Validates entry on a programming-settings panel: a four-digit code box and four master-key part
 * boxes. Bad input gets a red border, and the border is cleared back to the style default once the
 * input is valid. The code box takes digits only through its typed-text and paste handlers, and
 * several radio-button handlers swap its text between "0000" and empty so that the user must type
 * a new code. The OK button's CommandParameter moves through "ERROR", "ERROR-ACK" and null by
 * focus and click handlers. Master-key parts are checked by IsValidMasterKeyValues on key-up,
 * focus loss and unlock-option changes, and the unlocked option fills every part with "0".
 */
#region

using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

using Syrovio.Tuner4TRONIC.Controls;
using Syrovio.Tuner4TRONIC.ProductionSettings;

#endregion

namespace Syrovio.iTuner.ProductionUI.Views
{
    /// <summary>
    /// Interaction logic for ProgrammingSettingsWindow.xaml
    /// </summary>
    public partial class ProgrammingSettingsWindow : UserControl
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="ProgrammingSettingsWindow"/> class.
        /// </summary>
        public ProgrammingSettingsWindow()
        {
            InitializeComponent();
            // Every paste into txtCode goes through OnPaste, so pasted text gets the same digit
            // filter as typed text.
            DataObject.AddPastingHandler(txtCode, OnPaste);
            // When the box already holds four characters after loading, the local border is
            // cleared so the style default shows.
            if (txtCode.Text.Length == 4)
            {
                txtCode.ClearValue(BorderBrushProperty);
            }
        }
        #endregion

        #region Private Methodss

        /// <summary>
        /// Returns true when str holds any character outside 0-9, so "12" and the empty string give
        /// false and "1a" gives true; callers treat true as rejection.
        /// </summary>
        private static bool IsTextNumeric(string str)
        {
            var reg = new Regex("[^0-9]+");
            return reg.IsMatch(str);
        }

        private static void OnPaste(object sender, DataObjectPastingEventArgs e)
        {
            // The paste is cancelled when the data is not text, contains a non-digit, or is
            // exactly "0000"; for example "12a4" is blocked and "5678" passes.
            var text = e.SourceDataObject.GetData(DataFormats.Text) as string;
            if (text == null || IsTextNumeric(text) || text == "0000")
            {
                e.Handled = true;
                e.CancelCommand();
            }
        }

        /// <summary>
        /// Each click moves CommandParameter one stage: "ERROR" becomes "ERROR-ACK", and
        /// "ERROR-ACK" becomes null; any other value is left as it is.
        /// </summary>
        private void BtnOkPrgSettings_Click(object sender, RoutedEventArgs e)
        {
            if (BtnOkPrgSettings.CommandParameter == null)
            {
                return;
            }

            if (BtnOkPrgSettings.CommandParameter.ToString() == "ERROR")
            {
                BtnOkPrgSettings.CommandParameter = "ERROR-ACK";
            }
            else if (BtnOkPrgSettings.CommandParameter.ToString() == "ERROR-ACK")
            {
                BtnOkPrgSettings.CommandParameter = null;
            }
        }

        /// <summary>
        /// When the OK button is about to take focus with an empty code, it is marked "ERROR" and
        /// focus goes back to txtCode; this starts the click cycle above.
        /// </summary>
        private void BtnOkPrgSettings_PreviewGotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            if (txtCode.Text == string.Empty)
            {
                BtnOkPrgSettings.CommandParameter = "ERROR";
                txtCode.Focus();
            }
        }

        private void NewCodeOption_Checked(object sender, RoutedEventArgs e)
        {
            // The default "0000" is removed only when both NewCodeOption and ReWork are checked,
            // so a new code must be typed; the box is focused in every case.
            if (NewCodeOption.IsChecked == true && ReWork.IsChecked == true && txtCode.Text == "0000")
            {
                txtCode.Text = string.Empty;
            }
            txtCode.Focus();
        }

        private void NewCodeOption_Unchecked(object sender, RoutedEventArgs e)
        {
            // Leaving the new-code option while ReWork is checked restores "0000", which is a full
            // four characters, so the border is cleared.
            if (ReWork.IsChecked == true && NewCodeOption.IsChecked == false)
            {
                txtCode.Text = "0000";
                txtCode.ClearValue(BorderBrushProperty);
            }

            if (txtCode.Text.Length == 4)
            {
                txtCode.ClearValue(BorderBrushProperty);
            }
        }

        /// <summary>
        /// Setting e.Handled stops a typed character that contains a non-digit from reaching the
        /// box.
        /// </summary>
        private void NumericOnly(object sender, TextCompositionEventArgs e)
        {
            e.Handled = IsTextNumeric(e.Text);
        }

        private void Pass_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            if (txtCode.Text == string.Empty)
            {
                txtCode.BorderBrush = new SolidColorBrush(Colors.Red);
            }
            // Three or fewer characters, including empty, show red, and four or more clear the
            // local border; for example "123" is red and "1234" is clear.
            if (txtCode.Text.Length <= 3)
            {
                txtCode.BorderBrush = new SolidColorBrush(Colors.Red);
            }
            else
            {
                txtCode.ClearValue(BorderBrushProperty);
            }
        }

        private void RdbFirstProgramming_Checked_2(object sender, RoutedEventArgs e)
        {
            // First programming together with a new code sets "0000" as the code.
            if (rdbFirstProgramming.IsChecked == true && NewCodeOption.IsChecked == true)
            {
                txtCode.Text = "0000";
                txtCode.ClearValue(BorderBrushProperty);
            }
        }

        private void RdbFirstProgramming_Unchecked_2(object sender, RoutedEventArgs e)
        {
            // Leaving first programming while rework and new code are both checked empties an
            // empty or "0000" box and marks it red, so a real code must be typed.
            if (ReWork.IsChecked == true && NewCodeOption.IsChecked == true)
            {
                if (txtCode.Text == string.Empty || txtCode.Text == "0000")
                {
                    txtCode.Text = string.Empty;
                    txtCode.BorderBrush = new SolidColorBrush(Colors.Red);
                }
            }
        }

        private void TextBoxPreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Space is swallowed at key-down and never reaches the box.
            if (e.Key == Key.Space)
            {
                e.Handled = true;
                return;
            }

            // Delete wipes the whole code, not just one character, and marks the box red.
            if (e.Key == Key.Delete)
            {
                txtCode.Text = string.Empty;
                txtCode.BorderBrush = new SolidColorBrush(Colors.Red);
            }
            else if (e.Key == Key.Back && txtCode.Text.Length <= 4)
            {
                // Backspace on four or fewer characters leaves at most three, so red is set before
                // the text shrinks; for example "1234" becomes "123".
                txtCode.BorderBrush = new SolidColorBrush(Colors.Red);
            }
        }

        private void TextChangedCode(object sender, RoutedEventArgs e)
        {
            // Reaching exactly four characters clears the red marker; shorter text keeps whatever
            // border the key handlers set.
            if (txtCode.Text.Length == 4)
            {
                txtCode.ClearValue(BorderBrushProperty);
            }
        }

        private void TxtCode_IsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // NewValue holds the new IsEnabled value, so the box takes focus only when it becomes
            // enabled.
            if ((bool)e.NewValue)
            {
                txtCode.Focus();
            }
        }

        private void TxtCode_LostFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            // An empty code falls back to "0000" on focus loss and is accepted.
            if (txtCode.Text == string.Empty)
            {
                txtCode.Text = "0000";
                e.Handled = true;
                txtCode.ClearValue(BorderBrushProperty);
                return;
            }

            // IsTextNumeric returning false means every character is a digit, so a short code such
            // as "12" stays red and focus is pulled back; any other text clears the border.
            if (txtCode.Text.Length <= 3 && !IsTextNumeric(txtCode.Text))
            {
                txtCode.BorderBrush = new SolidColorBrush(Colors.Red);
                e.Handled = true;
                txtCode.Focus();
            }
            else
            {
                txtCode.ClearValue(BorderBrushProperty);
            }
        }

        private void UnlockCode_Checked(object sender, RoutedEventArgs e)
        {
            // BeginInvoke queues the focus call on the dispatcher, so it runs after the current
            // check event has finished.
            if (this.MasterKeyUnlockCodeValue1 != null)
            {
                this.Dispatcher.BeginInvoke(new ThreadStart(() => this.MasterKeyUnlockCodeValue1.Focus()));
            }

            // Each of the four parts is checked on its own and gets either a red border or the
            // default one.
            if (this.IsValidMasterKeyValues(this.MasterKeyUnlockCodeValue1))
            {
                this.MasterKeyUnlockCodeValue1.ClearValue(BorderBrushProperty);
            }
            else
            {
                this.MasterKeyUnlockCodeValue1.BorderBrush = new SolidColorBrush(Colors.Red);
            }

            if (this.IsValidMasterKeyValues(this.MasterKeyUnlockCodeValue2))
            {
                this.MasterKeyUnlockCodeValue2.ClearValue(BorderBrushProperty);
            }
            else
            {
                this.MasterKeyUnlockCodeValue2.BorderBrush = new SolidColorBrush(Colors.Red);
            }

            if (this.IsValidMasterKeyValues(this.MasterKeyUnlockCodeValue3))
            {
                this.MasterKeyUnlockCodeValue3.ClearValue(BorderBrushProperty);
            }
            else
            {
                this.MasterKeyUnlockCodeValue3.BorderBrush = new SolidColorBrush(Colors.Red);
            }

            if (this.IsValidMasterKeyValues(this.MasterKeyUnlockCodeValue4))
            {
                this.MasterKeyUnlockCodeValue4.ClearValue(BorderBrushProperty);
            }
            else
            {
                this.MasterKeyUnlockCodeValue4.BorderBrush = new SolidColorBrush(Colors.Red);
            }
        }

        private void MasterKeyValue_PreviewLostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            // All master-key part boxes share this handler, so sender is the box being left.
            var tb = sender as TextBox;
            if (tb == null)
            {
                return;
            }

            if (this.IsValidMasterKeyValues(tb))
            {
                tb.ClearValue(System.Windows.Controls.TextBox.BorderBrushProperty);
            }
            else
            {
                // Handling PreviewLostKeyboardFocus cancels the focus move, so the user cannot
                // leave a blank part or one such as "300".
                tb.BorderBrush = new SolidColorBrush(Colors.Red);
                e.Handled = true;
            }
        }

        private void MasterKeyTextBox_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            // Uses the same check as on focus loss but only updates the colour and never holds
            // focus.
            var tb = sender as TextBox;
            if (tb == null)
            {
                return;
            }

            if (this.IsValidMasterKeyValues(tb))
            {
                tb.ClearValue(System.Windows.Controls.TextBox.BorderBrushProperty);
            }
            else
            {
                tb.BorderBrush = new SolidColorBrush(Colors.Red);
            }
        }

        private void UnlockedOption_Unchecked(object sender, RoutedEventArgs e)
        {
            // Returns when MasterKeyUnlockCodeRadioButton is unchecked.
            if (this.MasterKeyUnlockCodeRadioButton.IsChecked == false)
            {
                return;
            }
            if (this.MasterKeyUnlockCodeValue1 != null)
            {
                this.Dispatcher.BeginInvoke(new ThreadStart(() => this.MasterKeyUnlockCodeValue1.Focus()));
            }
            // A part still holding the "0" that UnlockedOption_Checked placed is emptied and
            // marked red so a real value must be entered; any other text is left.
            if (this.MasterKeyUnlockCodeValue1.Text == "0")
            {
                this.MasterKeyUnlockCodeValue1.Text = string.Empty;
                this.MasterKeyUnlockCodeValue1.BorderBrush = new SolidColorBrush(Colors.Red);
            }

            if (this.MasterKeyUnlockCodeValue2.Text == "0")
            {
                this.MasterKeyUnlockCodeValue2.Text = string.Empty;
                this.MasterKeyUnlockCodeValue2.BorderBrush = new SolidColorBrush(Colors.Red);
            }

            if (this.MasterKeyUnlockCodeValue3.Text == "0")
            {
                this.MasterKeyUnlockCodeValue3.Text = string.Empty;
                this.MasterKeyUnlockCodeValue3.BorderBrush = new SolidColorBrush(Colors.Red);
            }

            if (this.MasterKeyUnlockCodeValue4.Text == "0")
            {
                this.MasterKeyUnlockCodeValue4.Text = string.Empty;
                this.MasterKeyUnlockCodeValue4.BorderBrush = new SolidColorBrush(Colors.Red);
            }
        }

        private void UnlockedOption_Checked(object sender, RoutedEventArgs e)
        {
            // Returns when MasterKeyUnlockCodeRadioButton is unchecked.
            if (this.MasterKeyUnlockCodeRadioButton.IsChecked == false)
            {
                return;
            }

            // "0" lies in the 0-255 range, so all four parts pass IsValidMasterKeyValues, and
            // their borders are cleared below.
            this.MasterKeyUnlockCodeValue1.Text = "0";
            this.MasterKeyUnlockCodeValue2.Text = "0";
            this.MasterKeyUnlockCodeValue3.Text = "0";
            this.MasterKeyUnlockCodeValue4.Text = "0";

            this.MasterKeyUnlockCodeValue1.ClearValue(BorderBrushProperty);
            this.MasterKeyUnlockCodeValue2.ClearValue(BorderBrushProperty);
            this.MasterKeyUnlockCodeValue3.ClearValue(BorderBrushProperty);
            this.MasterKeyUnlockCodeValue4.ClearValue(BorderBrushProperty);
        }

        private void UnlockCode_UnChecked(object sender, RoutedEventArgs e)
        {
            // Revalidates all four parts when the unlock-code option is left, as on check but
            // without moving focus.
            if (this.IsValidMasterKeyValues(this.MasterKeyUnlockCodeValue1))
            {
                this.MasterKeyUnlockCodeValue1.ClearValue(BorderBrushProperty);
            }
            else
            {
                this.MasterKeyUnlockCodeValue1.BorderBrush = new SolidColorBrush(Colors.Red);
            }

            if (this.IsValidMasterKeyValues(this.MasterKeyUnlockCodeValue2))
            {
                this.MasterKeyUnlockCodeValue2.ClearValue(BorderBrushProperty);
            }
            else
            {
                this.MasterKeyUnlockCodeValue2.BorderBrush = new SolidColorBrush(Colors.Red);
            }

            if (this.IsValidMasterKeyValues(this.MasterKeyUnlockCodeValue3))
            {
                this.MasterKeyUnlockCodeValue3.ClearValue(BorderBrushProperty);
            }
            else
            {
                this.MasterKeyUnlockCodeValue3.BorderBrush = new SolidColorBrush(Colors.Red);
            }

            if (this.IsValidMasterKeyValues(this.MasterKeyUnlockCodeValue4))
            {
                this.MasterKeyUnlockCodeValue4.ClearValue(BorderBrushProperty);
            }
            else
            {
                this.MasterKeyUnlockCodeValue4.BorderBrush = new SolidColorBrush(Colors.Red);
            }
        }

        /// <summary>
        /// Accepts a part only if it is non-blank and parses to 0-255, so "255" passes and "256"
        /// fails. Text that is not an integer is invalid.
        /// </summary>
        private bool IsValidMasterKeyValues(TextBox masterKeyTextBoxReference)
        {
            int value;
            // int.TryParse accepts leading and trailing spaces by default, so " 12 " passes the
            // check.
            return !string.IsNullOrWhiteSpace(masterKeyTextBoxReference.Text) && int.TryParse(masterKeyTextBoxReference.Text, out value) && (value >= 0 && !(value > 255));
        }

        #endregion
    }
}
