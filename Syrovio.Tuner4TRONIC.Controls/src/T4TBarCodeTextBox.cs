using System.Windows;
using System.Windows.Controls;

namespace Syrovio.Tuner4TRONIC.Controls
{
    /// <summary>
    /// Text box that keeps only the first line of its content. It selects all text on keyboard
    /// focus and on double click.
    /// </summary>
    public class T4TBarCodeTextBox : TextBox
    {
        #region T4TFeatureName Property

        /// <summary>
        /// Get or sets the Text box T4T property
        /// </summary>
        public string T4TFeatureName
        {
            get { return (string)GetValue(T4TFeatureNameProperty); }
            set { SetValue(T4TFeatureNameProperty, value); }
        }

        /// <summary>
        /// using a DependencyProperty as the backing store for T4ttextbox.  
        /// This enables animation, styling, binding, etc...
        /// </summary>
        public static readonly DependencyProperty T4TFeatureNameProperty =
            DependencyProperty.Register("T4TFeatureName", typeof(string), typeof(T4TBarCodeTextBox), new FrameworkPropertyMetadata(string.Empty));

        #endregion T4TFeatureName Property

        #region IsError Property
        /// <summary>
        /// Gets or sets a value indicating whether error occured
        /// </summary>
        public bool IsError
        {
            get { return (bool)GetValue(IsErrorProperty); }
            set { SetValue(IsErrorProperty, value); }
        }


        /// <summary>
        /// using a DependencyProperty as the backing store for IsError.  This enables animation, styling, binding, etc...
        /// </summary>
        public static readonly DependencyProperty IsErrorProperty =
            DependencyProperty.Register("IsError", typeof(bool), typeof(T4TBarCodeTextBox),
                new FrameworkPropertyMetadata(false,
                    new PropertyChangedCallback((obj, args) =>
                    {
                        // Raises the bubbling IsErrorEvent with the old and new values. As with
                        // any dependency property, this runs only when the value actually changes.
                        T4TBarCodeTextBox b = (T4TBarCodeTextBox)obj;
                        RoutedPropertyChangedEventArgs<bool> e =
                            new RoutedPropertyChangedEventArgs<bool>((bool)args.OldValue, (bool)args.NewValue, IsErrorEvent);
                        b.RaiseEvent(e);
                    }),
                    new CoerceValueCallback((DependencyObject element, object value) =>
                    {
                        // Passes the value through unchanged, so no coercion takes place.
                        return value;
                    })
                )
            );

        #endregion IsError Property

        #region  Constructor
        static T4TBarCodeTextBox()
        {
            // Makes the control look up a style keyed to this type instead of the plain TextBox
            // style.
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(T4TBarCodeTextBox), new FrameworkPropertyMetadata(typeof(T4TBarCodeTextBox)));
        }

        #endregion  Constructor

        #region IsErrorEvent
        /// <summary>
        /// IsError routed event.
        /// </summary>
        public static readonly RoutedEvent IsErrorEvent =
            EventManager.RegisterRoutedEvent("IsError", RoutingStrategy.Bubble,
                typeof(RoutedPropertyChangedEventHandler<bool>), typeof(T4TBarCodeTextBox));

        #endregion IsErrorEvent

        #region OverrideMethods
        /// <summary>
        /// When override in a derived class, is invoked whenever application code or
        /// internal process (such as a rebuilding layout pass) calls <see cref="System.Windows.Controls.Control.ApplyTemplate"/>.
        /// In simplest terms, this means the method is called just before a UI element displays in an application.
        /// For more information, see Remarks.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            this.KeyUp += T4TBarCodeTextBox_KeyUp;
            this.MouseDoubleClick += T4TBarCodeTextBox_MouseDoubleClick;
            this.GotKeyboardFocus += T4TBarCodeTextBox_GotKeyboardFocus;
            this.TextChanged += T4TBarCodeTextBox_Textchanged;
            this.GotFocus += T4TBarCodeTextBox_GotFocus;
        }
        #endregion OverrideMethods

        #region Private Methods
        /// <summary>
        /// Called when a key is released.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void T4TBarCodeTextBox_KeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // On Return the border brush reverts to its styled or inherited value. If the text
            // holds more than one line, it is cut to the first line and the caret is placed at its
            // end.
            if (e.Key == System.Windows.Input.Key.Return)
            {
                ClearValue(Control.BorderBrushProperty);
                if (this.LineCount > 1)
                {
                    // GetLineText includes the line's trailing line break, so CR and LF are
                    // trimmed off.
                    this.Text = this.GetLineText(0).Trim('\r', '\n');
                    this.Select(this.Text.Length, 0);
                }
            }
        }

        /// <summary>
        /// Called when [got focus].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
        private void T4TBarCodeTextBox_GotFocus(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Called when [textchanged].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
        private void T4TBarCodeTextBox_Textchanged(object sender, RoutedEventArgs e)
        {
            // Empty or disabled boxes are left untouched, including their border brush.
            if (this.IsEnabled && !string.IsNullOrEmpty(this.Text))
            {
                ClearValue(Control.BorderBrushProperty);
                if (this.LineCount > 1)
                {
                    // Assigning Text raises TextChanged again. On that second pass LineCount is 1,
                    // so the cut does not repeat.
                    this.Text = this.GetLineText(0).Trim('\r', '\n');
                }
                // The caret moves to the end after every change, including edits typed in the
                // middle.
                this.Select(this.Text.Length, 0);
            }
        }

        /// <summary>
        /// Tuners the4 t barcode text box_ got keyboard focus.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.Windows.Input.KeyboardFocusChangedEventArgs"/> instance containing the event data.</param>
        private void T4TBarCodeTextBox_GotKeyboardFocus(object sender, System.Windows.Input.KeyboardFocusChangedEventArgs e)
        {
            // Selecting everything on focus means the next typed or scanned input replaces the
            // whole value.
            this.SelectAll();
        }

        /// <summary>
        /// Selects all text on double click.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.Windows.Input.MouseButtonEventArgs"/> instance containing the event data.</param>
        private void T4TBarCodeTextBox_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            this.SelectAll();
        }

        #endregion Private Methods


    }
}
