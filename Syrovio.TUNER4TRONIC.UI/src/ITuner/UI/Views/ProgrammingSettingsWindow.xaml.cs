/*
 * Validates and resets the entry fields of a programming-settings view: a code box (txtCode) and
 * four master-key boxes that each hold 0–255. Option handlers either reset txtCode to "0000" or
 * empty it as radio and check buttons change. Key, paste and focus handlers keep txtCode to digits
 * and give it a red border while it holds fewer than four characters. The master-key boxes are
 * rechecked by IsValidMasterKeyValues on key-up, when focus leaves and when the unlock options
 * toggle; UnlockedOption_Checked fills them with "0" and UnlockedOption_Unchecked clears those
 * zeros. The red border is set by assigning BorderBrush and removed by ClearValue, which lets the
 * styled brush apply again.
 */
using System;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Syrovio.Tuner4TRONIC.Controls;

namespace Syrovio.ITuner.UI.Views
{
    /// <summary>
    /// Interaction logic for ProgrammingSettingsWindow.xaml.
    /// </summary>
    public partial class ProgrammingSettingsWindow : UserControl
    {
        #region Constructor
        /// <summary>
        /// Constructor
        /// </summary>
        public ProgrammingSettingsWindow()
        {
            InitializeComponent();
        }
        #endregion Constructor

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // Typed characters are filtered by NumericOnly, but a paste does not raise
            // PreviewTextInput, so OnPaste is attached to txtCode as a pasting handler once the
            // named elements exist.
            DataObject.AddPastingHandler(txtCode, OnPaste);
        }

        /// <summary>
        /// Returns true when the string contains at least one non-digit character. For example
        /// "12a" gives true and "123" gives false; the empty string gives false because the pattern
        /// needs one character to match.
        /// </summary>
        private static bool IsTextNumeric(string str)
        {
            Regex reg = new Regex("[^0-9]+"); //regex that matches disallowed text
            return reg.IsMatch(str);
        }

        private static void OnPaste(object sender, DataObjectPastingEventArgs e)
        {
            var textString = e.SourceDataObject.GetData(DataFormats.Text) as string;
            // Pastes without text, containing a non-digit or the exact text "0000" are cancelled.
            if (textString == null || IsTextNumeric(textString) || textString == "0000")
            {
                // Setting Handled and cancelling the command drops the whole paste. The pasted
                // text is checked on its own, not together with the text already in the box.
                e.Handled = true;
                e.CancelCommand();
            }
        }

        private void ActivateLock_Checked(object sender, RoutedEventArgs e)
        {
            // Choosing a custom code empties the "0000" reset value so the user types a fresh
            // code; focus moves to txtCode in every case.
            if (UseOtherCode.IsChecked == true && txtCode.Text == "0000")
            {
                txtCode.Text = string.Empty;
            }

            txtCode.Focus();
        }

        private void ActivateLock_UnChecked(object sender, RoutedEventArgs e)
        {
            // The reset happens only when the OEM-code option is selected; the border is cleared
            // because "0000" is never shown as an error.
            if (rdbUseCodeFromOEM.IsChecked == true)
            {
                txtCode.Text = "0000";
                txtCode.ClearValue(BorderBrushProperty);
            }
        }

        private void BtnOkPrgSettings_Click(object sender, RoutedEventArgs e)
        {
            // CommandParameter works as a small state. BtnOkPrgSettings_PreviewGotKeyboardFocus
            // sets "ERROR" when the code is empty, the next click turns it into "ERROR-ACK", and
            // the click after that sets it back to null. A null or any other value is left as it
            // is.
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

        private void BtnOkPrgSettings_PreviewGotKeyboardFocus(object sender, System.Windows.Input.KeyboardFocusChangedEventArgs e)
        {
            // This runs before the button takes focus, so an empty code sets the error state and
            // sends focus back to txtCode before the click handler reads the parameter.
            if (txtCode.Text == string.Empty)
            {
                BtnOkPrgSettings.CommandParameter = "ERROR";
                txtCode.Focus();
            }
        }

        private void FirstProgrammingChecked(object sender, RoutedEventArgs e)
        {
            // Selecting first programming while a custom code is chosen resets the code to "0000"
            // and drops the red border.
            if (rdbFirstProgramming.IsChecked == true && UseOtherCode.IsChecked == true)
            {
                txtCode.Text = "0000";
                txtCode.ClearValue(BorderBrushProperty);
            }
        }

        private void FirstProgrammingUnChecked(object sender, RoutedEventArgs e)
        {
            // Moving to rework with a custom code chosen forces a real entry: an empty box or the
            // "0000" reset value is emptied and marked red, and any other code is kept.
            if (ReWork.IsChecked == true && UseOtherCode.IsChecked == true)
            {
                if (txtCode.Text == string.Empty || txtCode.Text == "0000")
                {
                    txtCode.Text = string.Empty;
                    txtCode.BorderBrush = new SolidColorBrush(Colors.Red);
                }
            }
        }

        /// <summary>
        /// Handles the text box preview text input event
        /// </summary>
        /// <param name="sender">object</param>
        /// <param name="e"> System.Windows.Input.TextCompositionEventArgs</param>
        private void NumericOnly(object sender, System.Windows.Input.TextCompositionEventArgs e)
        {
            // Handled becomes true when the typed text has any non-digit, which stops it reaching
            // the box; "7" passes, while "a" is dropped.
            e.Handled = IsTextNumeric(e.Text);
        }

        private void Pass_PreviewKeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // The box is red for 0 to 3 characters and normal from 4 upward; "123" stays red,
            // while "1234" clears the border.
            if (txtCode.Text == string.Empty)
            {
                txtCode.BorderBrush = new SolidColorBrush(Colors.Red);
            }
            if (txtCode.Text.Length <= 3)
            {
                txtCode.BorderBrush = new SolidColorBrush(Colors.Red);
            }
            else
            {
                txtCode.ClearValue(BorderBrushProperty);
            }
        }

        private void TextBoxPreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Space is swallowed on key-down. Delete empties the whole box, not just one
            // character. Backspace at 4 or fewer characters turns the border red before the
            // deletion, since the text will then be 3 or fewer, for example "1234" becoming "123".
            // Delete and Backspace are not marked handled, so the key still reaches the box.
            if (e.Key == System.Windows.Input.Key.Space)
            {
                e.Handled = true;
            }
            else if (e.Key == System.Windows.Input.Key.Delete)
            {
                txtCode.Text = string.Empty;
                txtCode.BorderBrush = new SolidColorBrush(Colors.Red);
            }
            else if (e.Key == System.Windows.Input.Key.Back && txtCode.Text.Length <= 4)
            {
                txtCode.BorderBrush = new SolidColorBrush(Colors.Red);
            }
        }

        /// <summary>
        /// TextBox_GotFocus
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            ((TextBox)sender).SelectAll();
        }

        private void TxtCode_IsEnabledChanged(object sender, System.Windows.DependencyPropertyChangedEventArgs e)
        {
            // Enabling the box moves focus into it; disabling it resets it to "0000" with a normal
            // border, so a disabled box never shows an error.
            if ((bool)e.NewValue)
            {
                txtCode.Focus();
            }
            else
            {
                txtCode.Text = "0000";
                txtCode.ClearValue(BorderBrushProperty);
            }
        }

        private void TxtCode_LostFocus(object sender, System.Windows.Input.KeyboardFocusChangedEventArgs e)
        {
            // An empty box becomes "0000" when focus leaves. One to three digits turn the border
            // red and pull focus back, so "12" keeps the user in the box. Text with a non-digit,
            // or with four or more characters, clears the border.
            if (txtCode.Text == string.Empty)
            {
                txtCode.Text = "0000";
                e.Handled = true;
                txtCode.ClearValue(BorderBrushProperty);
            }
            else if (txtCode.Text.Length <= 3 && !IsTextNumeric(txtCode.Text))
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
            // Focus goes to the first master-key box, then all four boxes are recoloured against
            // the 0–255 range, so their borders match the newly selected option at once.
            if (MasterKeyUnlockCodeValue1 != null)
            {
                MasterKeyUnlockCodeValue1.Focus();
            }

            if (IsValidMasterKeyValues(MasterKeyUnlockCodeValue1))
            {
                MasterKeyUnlockCodeValue1.ClearValue(BorderBrushProperty);
            }
            else
            {
                MasterKeyUnlockCodeValue1.BorderBrush = new SolidColorBrush(Colors.Red);
            }

            if (IsValidMasterKeyValues(MasterKeyUnlockCodeValue2))
            {
                MasterKeyUnlockCodeValue2.ClearValue(BorderBrushProperty);
            }
            else
            {
                MasterKeyUnlockCodeValue2.BorderBrush = new SolidColorBrush(Colors.Red);
            }

            if (IsValidMasterKeyValues(MasterKeyUnlockCodeValue3))
            {
                MasterKeyUnlockCodeValue3.ClearValue(BorderBrushProperty);
            }
            else
            {
                MasterKeyUnlockCodeValue3.BorderBrush = new SolidColorBrush(Colors.Red);
            }

            if (IsValidMasterKeyValues(MasterKeyUnlockCodeValue4))
            {
                MasterKeyUnlockCodeValue4.ClearValue(BorderBrushProperty);
            }
            else
            {
                MasterKeyUnlockCodeValue4.BorderBrush = new SolidColorBrush(Colors.Red);
            }
        }

        private void MasterKeyValue_PreviewLostKeyboardFocus(object sender, System.Windows.Input.KeyboardFocusChangedEventArgs e)
        {
            TextBox masterKeyTextBoxReference = (TextBox)sender;
            if (masterKeyTextBoxReference == null)
            {
                return;
            }

            // Marking PreviewLostKeyboardFocus as handled cancels the focus change, so an invalid
            // value such as "300" keeps focus in this box until it is corrected.
            if (IsValidMasterKeyValues(masterKeyTextBoxReference))
            {
                masterKeyTextBoxReference.ClearValue(BorderBrushProperty);
            }
            else
            {
                masterKeyTextBoxReference.BorderBrush = new SolidColorBrush(Colors.Red);
                e.Handled = true;
            }
        }

        private void MasterKeyTextBox_PreviewKeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {
            TextBox masterKeyTextBoxReference = (TextBox)sender;
            if (masterKeyTextBoxReference == null)
            {
                return;
            }

            // The border is recoloured on every key release so it follows the text while typing,
            // without holding focus the way the lost-focus handler does.
            if (IsValidMasterKeyValues(masterKeyTextBoxReference))
            {
                masterKeyTextBoxReference.ClearValue(BorderBrushProperty);
            }
            else
            {
                masterKeyTextBoxReference.BorderBrush = new SolidColorBrush(Colors.Red);
            }
        }

        private void UnlockedOption_Unchecked(object sender, RoutedEventArgs e)
        {
            // Acts only while the master-key unlock option is selected.
            if (this.MasterKeyUnlockCodeRadioButton.IsChecked != true)
            {
                return;
            }

            if (MasterKeyUnlockCodeValue1 != null)
            {
                // The focus call is queued on the dispatcher so it runs after the current event
                // has finished, not inside it.
                this.Dispatcher.BeginInvoke((System.Threading.ThreadStart)(() => this.MasterKeyUnlockCodeValue1.Focus()));
            }

            // Boxes holding the "0" set by UnlockedOption_Checked are emptied and marked red so
            // the user must enter their own value; any other value is kept.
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
            if (this.MasterKeyUnlockCodeRadioButton.IsChecked != true)
            {
                return;
            }

            // All four boxes get "0", which lies inside 0–255, so their red borders are cleared.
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
            // Same recolouring as UnlockCode_Checked, but focus is not moved.
            if (IsValidMasterKeyValues(MasterKeyUnlockCodeValue1))
            {
                MasterKeyUnlockCodeValue1.ClearValue(BorderBrushProperty);
            }
            else
            {
                MasterKeyUnlockCodeValue1.BorderBrush = new SolidColorBrush(Colors.Red);
            }

            if (IsValidMasterKeyValues(MasterKeyUnlockCodeValue2))
            {
                MasterKeyUnlockCodeValue2.ClearValue(BorderBrushProperty);
            }
            else
            {
                MasterKeyUnlockCodeValue2.BorderBrush = new SolidColorBrush(Colors.Red);
            }

            if (IsValidMasterKeyValues(MasterKeyUnlockCodeValue3))
            {
                MasterKeyUnlockCodeValue3.ClearValue(BorderBrushProperty);
            }
            else
            {
                MasterKeyUnlockCodeValue3.BorderBrush = new SolidColorBrush(Colors.Red);
            }

            if (IsValidMasterKeyValues(MasterKeyUnlockCodeValue4))
            {
                MasterKeyUnlockCodeValue4.ClearValue(BorderBrushProperty);
            }
            else
            {
                MasterKeyUnlockCodeValue4.BorderBrush = new SolidColorBrush(Colors.Red);
            }
        }

        private bool IsValidMasterKeyValues(TextBox masterKeyTextBoxReference)
        {
            // Accepts 0–255. Non-digit text and values outside Int32 are treated as invalid, as
            // the master-key boxes have no input filter here.
            int value;
            // For example "255" passes, "256" and "-1" fail, and empty or blank text fails the
            // first test. The default int.TryParse style accepts surrounding whitespace, so " 7"
            // passes.
            return (!string.IsNullOrWhiteSpace(masterKeyTextBoxReference.Text) &&
                    int.TryParse(masterKeyTextBoxReference.Text, out value) &&
                    value >= 0 &&
                    value <= 255);
        }

        private void MasterKeyUnlockCodeRadioButton_PreviewMouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (MasterKeyUnlockCodeValue1 != null)
            {
                // Focus is queued on the dispatcher so it lands on the first master-key box after
                // the mouse press has been handled.
                this.Dispatcher.BeginInvoke((System.Threading.ThreadStart)(() => this.MasterKeyUnlockCodeValue1.Focus()));
            }
        }
    }
}
