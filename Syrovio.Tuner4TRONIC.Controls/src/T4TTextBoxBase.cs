#region USING DIRECTIVES
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
#endregion

namespace Syrovio.Tuner4TRONIC.Controls
{
    /// <summary>
    /// Base of the T4T text boxes: the range, previous and off value, the feature whose rules the
    /// box applies, the error flag, the converter and the handlers each box implements.
    /// </summary>
    public abstract class T4TTextBoxBase : TextBox
    {
        /// <summary>
        /// DependencyProperty of the converter between the bound value and the text.
        /// </summary>
        public static readonly DependencyProperty ConverterProperty =
            DependencyProperty.Register("Converter", typeof(IValueConverter), typeof(T4TTextBoxBase));

        /// <summary>
        /// Routed event raised when the displayed value changed.
        /// </summary>
        public static readonly RoutedEvent DisplayValueChangedEvent =
            EventManager.RegisterRoutedEvent("DisplayValueChanged", RoutingStrategy.Bubble, typeof(RoutedPropertyChangedEventHandler<string>), typeof(T4TTextBoxBase));

        /// <summary>
        /// Gets or sets the minimum value.
        /// </summary>
        public abstract decimal MinValue { get; set; }

        /// <summary>
        /// Gets or sets the maximum value.
        /// </summary>
        public abstract decimal MaxValue { get; set; }

        /// <summary>
        /// Gets or sets the value before the current edit.
        /// </summary>
        public abstract decimal PreviousValue { get; set; }

        /// <summary>
        /// Gets or sets the value meaning "off".
        /// </summary>
        public abstract decimal OffValue { get; set; }

        /// <summary>
        /// Gets or sets the name of the feature whose rules the box applies.
        /// </summary>
        public abstract string T4TFeatureName { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the text is not valid.
        /// </summary>
        public abstract bool IsError { get; set; }

        /// <summary>
        /// Handles a key press.
        /// </summary>
        public abstract void TextBox_KeyDown(object sender, KeyEventArgs e);

        /// <summary>
        /// Handles getting the focus.
        /// </summary>
        public abstract void TextBox_GotFocus(object sender, RoutedEventArgs e);

        /// <summary>
        /// Checks the text when the box is loaded.
        /// </summary>
        public abstract void TextBox_Loaded(object sender, RoutedEventArgs e);

        /// <summary>
        /// Checks the text before the box loses the keyboard focus.
        /// </summary>
        public abstract void TextBox_PreviewLostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e);

        /// <summary>
        /// Checks the text while it changes.
        /// </summary>
        public abstract void TextBox_Textchanged(object sender, RoutedEventArgs e);

        /// <summary>
        /// Checks the text when the box is enabled or disabled.
        /// </summary>
        public abstract void TextBox_IsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e);

        /// <summary>
        /// Marks a text box whose text is not valid with a red border.
        /// </summary>
        /// <param name="textBox">the text box</param>
        protected void DisplayRedBorder(TextBox textBox)
        {
            textBox.BorderBrush = Brushes.Red;
        }

        /// <summary>
        /// Selects the whole text on a double click, so the next input replaces it.
        /// </summary>
        protected void TextBox_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            this.SelectAll();
        }

        /// <summary>
        /// Selects the whole text when the box gets the keyboard focus.
        /// </summary>
        protected void TextBox_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            this.SelectAll();
        }
    }
}
