/*
 * Restricts what users can put into the view's text boxes and flags values that are out of range.
 * Preview handlers reject typed characters outside an allowed set and block clipboard commands and
 * drag-and-drop. On each key press and text change, the current text is checked for a whole number
 * from 1 to 32000. Text that fails gets a red border, and key-down then lets only Backspace and
 * Delete through.
 */
using System;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace Syrovio.ITuner.UI.Views.FeatureView
{
    /// <summary>
    /// Interaction logic for TWLEDModuleTypeParametersView.xaml
    /// </summary>
    public partial class TWLEDModuleTypeParametersView : UserControl
    {
        public TWLEDModuleTypeParametersView()
        {
            this.InitializeComponent();
        }

        //Given to diable copy paste in all the text boxes
        private void TextBox_PreviewExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            // Marking the command handled in the preview phase stops the text box from running
            // copy, cut or paste, so clipboard text cannot bypass the character filters.
            if (e.Command == ApplicationCommands.Copy || e.Command == ApplicationCommands.Cut || e.Command == ApplicationCommands.Paste)
                e.Handled = true;
        }


        /// <summary>
        /// To validate input text is alpha numeric
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        bool IsTextNumeric(string str)
        {
            // The class negates letters, digits, slash, plus, parentheses, underscore and hyphen,
            // so IsMatch is true when any other character is present: "a" gives false, "." gives
            // true.
            Regex reg = new Regex("[^a-zA-Z0-9/+/(/)/_/-]");
            return reg.IsMatch(str);
        }


        /// <summary>
        /// To validate input text is numeric and also paranthesis allowed because of driver current
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        private bool IsNumeric(string str)
        {
            // Same as above but without letters: "7" gives false, "x" gives true.
            Regex reg = new Regex("[^0-9/+/(/)/_/-]");
            return reg.IsMatch(str);
        }

        private void AlphaNumericOnly(object sender, TextCompositionEventArgs e)
        {                       
            // A true result marks the composition handled, so the rejected character is never
            // inserted.
            e.Handled = IsTextNumeric(e.Text);
        }

        private void NumericOnly(object sender, TextCompositionEventArgs e)
        {
            e.Handled = IsNumeric(e.Text);
        }

        private void TextBoxPreviewKeyDown(object sender, KeyEventArgs e)
        {
            int keyValue;
            // The text is checked before this key takes effect: "250" passes, while "0", "32001"
            // and "12a" fail.
            if (!string.IsNullOrEmpty((sender as TextBox).Text) && int.TryParse((sender as TextBox).Text, out keyValue) && (keyValue > 0) && (keyValue <= 32000))
            {
                (sender as TextBox).ClearValue(Border.BorderBrushProperty);
                e.Handled = false;
            }
            else
            {
                if (string.IsNullOrEmpty((sender as TextBox).Text))
                {
                    (sender as TextBox).ClearValue(Border.BorderBrushProperty);
                    e.Handled = false;
                }
                else
                {
                    (sender as TextBox).BorderBrush = new SolidColorBrush(System.Windows.Media.Colors.Red);
                    (sender as TextBox).BorderThickness = new Thickness(1.05, 1.05, 1.05, 1.05);
                    // Invalid text allows only Backspace and Delete, so the user can only shorten
                    // it back toward a valid value.
                    e.Handled = !(e.Key == Key.Back || e.Key == Key.Delete);
                }
            }
        }

        private void TextBox_PreviewDragEnter(object sender, DragEventArgs e)
        {
            // Handling both drag events keeps dropped text out of the box, as the clipboard block
            // does for pasting.
            e.Handled = true;
        }

        private void TextBox_PreviewDrop(object sender, DragEventArgs e)
        {
            e.Handled = true;
        }

        private void TextBox_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {

        }

        private void TextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            int textValue;
            // Unlike the key-down check, empty text falls to the else branch here and gets a red
            // border.
            if (!string.IsNullOrEmpty((sender as TextBox).Text) && int.TryParse((sender as TextBox).Text, out textValue) && (textValue > 0) && (textValue <= 32000))
            {
                (sender as TextBox).ClearValue(Border.BorderBrushProperty);
                e.Handled = false;
            }
            else
            {
                (sender as TextBox).BorderBrush = new SolidColorBrush(System.Windows.Media.Colors.Red);
                (sender as TextBox).BorderThickness = new Thickness(1.05, 1.05, 1.05, 1.05);
                e.Handled = true;
            }
        }

        private static void ValidateLEDModuleIDRange(object sender, TextChangedEventArgs e)
        {
            
        }
    }
}
