/*
 * Edits a decimal Value for the feature named by T4TFeatureName ("ColourTemperature" or
 * "DimLevel") and marks non-numeric or out-of-range text with a red border. Each Value change
 * raises a routed event and rewrites DisplayValue through Converter, and DisplayValue is itself
 * coerced by a ConvertBack-then-Convert round trip. OnApplyTemplate looks up the template parts
 * and wires the key, focus, load and enable handlers, and GotFocus saves the current text in
 * previousValue as the restore point for the Enter and focus-loss paths. For colour temperature
 * the text is read from the template's inner text box and passed through ApplicationHelper's
 * conversion before it is compared with MinValue and MaxValue; other features read the control's
 * own Text. Several handlers catch any exception and fall back to MinValue.
 */
namespace Syrovio.Tuner4TRONIC.Controls
{
    using System;
    using System.ComponentModel;
    using System.Globalization;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Data;
    using System.Windows.Input;
    using System.Windows.Media;
    using Common;
    using KeyEventArgs = System.Windows.Input.KeyEventArgs;

    /// <summary>
    /// Text box for dim level and colour temperature values with range validation.
    /// </summary>
    [TemplatePart(Name = "Main", Type = typeof(Border))]
    [TemplatePart(Name = "Body", Type = typeof(ContentControl))]
    [TemplatePart(Name = "TxtBox", Type = typeof(TextBox))]
    public class DimtoWarmTextBox : T4TTextBoxBase, INotifyPropertyChanged
    {
        #region Fields

        /// <summary>The inner text box of the template.</summary>
        private TextBox txtBox;

        /// <summary>The body area</summary>
        private ContentControl Body;

        /// <summary>The minimum value property</summary>
        public static readonly DependencyProperty MinValueProperty = DependencyProperty.Register("MinValue", typeof(decimal), typeof(DimtoWarmTextBox));

        /// <summary>The maximum value property</summary>
        public static readonly DependencyProperty MaxValueProperty = DependencyProperty.Register("MaxValue", typeof(decimal), typeof(DimtoWarmTextBox));

        /// <summary>Previous value</summary>
        public static readonly DependencyProperty PreviousValueProperty = DependencyProperty.Register("PreviousValue", typeof(decimal), typeof(DimtoWarmTextBox));

        /// <summary>The t4t feature name property</summary>
        public static readonly DependencyProperty T4TFeatureNameProperty = DependencyProperty.Register("T4TFeatureName", typeof(string), typeof(DimtoWarmTextBox), new FrameworkPropertyMetadata(string.Empty));

        /// <summary>Error property that determines whether the entered number is valid or not</summary>
        public static readonly DependencyProperty IsErrorProperty = DependencyProperty.Register("IsError", typeof(bool), typeof(DimtoWarmTextBox), new FrameworkPropertyMetadata(false, (obj, args) =>
                                                                    {
                                                                        // The changed callback forwards old and new flags as
                                                                        // IsErrorEvent so ancestors can react. The coerce
                                                                        // callback returns the value unchanged.
                                                                        var sender = (DimtoWarmTextBox)obj;
                                                                        var e = new RoutedPropertyChangedEventArgs<bool>((bool)args.OldValue, (bool)args.NewValue, IsErrorEvent);
                                                                        sender.RaiseEvent(e);
                                                                    }, (element, value) => ((bool)value)));

        /// <summary>Off Value property</summary>
        public static readonly DependencyProperty OffValueProperty = DependencyProperty.Register("OffValue", typeof(decimal), typeof(DimtoWarmTextBox), new FrameworkPropertyMetadata(decimal.Zero, (obj, args) =>
                                                                    {
                                                                        // Dependency property callbacks run only when the
                                                                        // value really differs, so setting the same OffValue
                                                                        // again raises no OffValueChangedEvent.
                                                                        var sender = (DimtoWarmTextBox)obj;
                                                                        var e = new RoutedPropertyChangedEventArgs<decimal>((decimal)args.OldValue, (decimal)args.NewValue, OffValueChangedEvent);
                                                                        sender.RaiseEvent(e);
                                                                    }));

        /// <summary>Is Off Supported property</summary>
        public static readonly DependencyProperty IsOffSupportedProperty = DependencyProperty.Register("IsOffSupported", typeof(bool), typeof(DimtoWarmTextBox), new FrameworkPropertyMetadata(true, (obj, args) =>
                                                                    {
                                                                        // IsOffSupported defaults to true, so
                                                                        // IsValueoutofRange treats OffValue as in range
                                                                        // unless this flag is cleared.
                                                                        var sender = (DimtoWarmTextBox)obj;
                                                                        var e = new RoutedPropertyChangedEventArgs<bool>((bool)args.OldValue, (bool)args.NewValue, IsOffSupportedValueChangedEvent);
                                                                        sender.RaiseEvent(e);
                                                                    }));

        /// <summary>The Value property</summary>
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register("Value", typeof(decimal), typeof(DimtoWarmTextBox), new FrameworkPropertyMetadata(decimal.Zero, (obj, args) =>
                                                                    {
                                                                        // The type check guards the cast, since the callback
                                                                        // receives the owner only as a DependencyObject.
                                                                        if (obj is DimtoWarmTextBox)
                                                                        {
                                                                            var sender = obj as DimtoWarmTextBox;
                                                                            var e = new RoutedPropertyChangedEventArgs<decimal>((decimal)args.OldValue, (decimal)args.NewValue, ValueChangedEvent);
                                                                            sender.RaiseEvent(e);
                                                                            // After the event is raised, DisplayValue is rebuilt
                                                                            // from the new number with the invariant culture.
                                                                            // Converter is called here without a check, so it
                                                                            // must be set before Value first changes, or a
                                                                            // NullReferenceException is thrown. If the converter
                                                                            // returns something other than a string,
                                                                            // DisplayValue becomes null.
                                                                            sender.DisplayValue = sender.Converter.Convert((decimal)args.NewValue, typeof(string), null, CultureInfo.InvariantCulture) as string;
                                                                        }
                                                                    }, (obj, value) =>
                                                                    {
                                                                        // The coerce callback converts any incoming number
                                                                        // to decimal, for example an int 5 becomes 5m. For
                                                                        // an owner of another type it yields 0.
                                                                        decimal d = 0;
                                                                        if (obj is DimtoWarmTextBox)
                                                                        {
                                                                            d = Convert.ToDecimal(value);
                                                                        }

                                                                        return d;
                                                                    }));

        /// <summary>DisplayValue dependency property</summary>
        public static readonly DependencyProperty DisplayValueProperty = DependencyProperty.Register("DisplayValue", typeof(string), typeof(DimtoWarmTextBox), new FrameworkPropertyMetadata("0", (obj, args) =>
                                                                    {
                                                                        // Only a real change reaches this callback, so
                                                                        // assigning the same text twice raises a single
                                                                        // DisplayValueChangedEvent.
                                                                        if (obj is DimtoWarmTextBox)
                                                                        {
                                                                            var sender = obj as DimtoWarmTextBox;
                                                                            var e = new RoutedPropertyChangedEventArgs<string>(args.OldValue as string, args.NewValue as string, DisplayValueChangedEvent);
                                                                            sender.RaiseEvent(e);
                                                                        }
                                                                    }, (obj, value) =>
                                                                    {
                                                                        if (obj is DimtoWarmTextBox)
                                                                        {
                                                                            // Coercion parses the assigned text back through
                                                                            // ConvertBack and formats it again with Convert.
                                                                            // DisplayValue therefore holds the converter's
                                                                            // formatting of the parsed value, not the raw input.
                                                                            string str = Convert.ToString((obj as DimtoWarmTextBox).Converter.ConvertBack(value, typeof(string), null, CultureInfo.InvariantCulture));
                                                                            return (obj as DimtoWarmTextBox).Converter.Convert(str, typeof(string), null, CultureInfo.InvariantCulture) as string;
                                                                        }

                                                                        // An owner of another type gets an exception instead
                                                                        // of unconverted text.
                                                                        throw new NotSupportedException();
                                                                    }));

        /// <summary>The off value changed event</summary>
        public static readonly RoutedEvent OffValueChangedEvent = EventManager.RegisterRoutedEvent("OffValueChanged", RoutingStrategy.Bubble, typeof(RoutedPropertyChangedEventHandler<decimal>), typeof(DimtoWarmTextBox));

        /// <summary>The is off supported value changed event</summary>
        public static readonly RoutedEvent IsOffSupportedValueChangedEvent = EventManager.RegisterRoutedEvent("IsOffSupportedValueChanged", RoutingStrategy.Bubble, typeof(RoutedPropertyChangedEventHandler<bool>), typeof(DimtoWarmTextBox));

        /// <summary>The is in error value changed event</summary>
        public static readonly RoutedEvent IsErrorEvent = EventManager.RegisterRoutedEvent("IsError", RoutingStrategy.Bubble, typeof(RoutedPropertyChangedEventHandler<bool>), typeof(DimtoWarmTextBox));

        /// <summary>The Value changed event</summary>
        public static readonly RoutedEvent ValueChangedEvent = EventManager.RegisterRoutedEvent("ValueChanged", RoutingStrategy.Bubble, typeof(RoutedPropertyChangedEventHandler<decimal>), typeof(DimtoWarmTextBox));

        #endregion

        #region Constructor

        /// <summary>Initializes static members of the <see cref="DimtoWarmTextBox"/> class.</summary>
        static DimtoWarmTextBox()
        {
            // Points the default style key at this type, so the theme's style, which supplies the
            // Main, Body and TxtBox parts, is the one applied.
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(DimtoWarmTextBox), new FrameworkPropertyMetadata(typeof(DimtoWarmTextBox)));
        }

        #endregion

        #region Properties

        /// <value>The minimum dependency property.</value>
        public override decimal MinValue
        {
            get
            {
                // MinValue, MaxValue, PreviousValue, OffValue, T4TFeatureName and IsError override
                // base members but are stored in this class's dependency properties, so they can
                // be bound and styled.
                return (decimal)GetValue(MinValueProperty);
            }

            set
            {
                SetValue(MinValueProperty, value);
            }
        }

        /// <value>The maximum dependency property.</value>
        public override decimal MaxValue
        {
            get
            {
                return (decimal)GetValue(MaxValueProperty);
            }

            set
            {
                SetValue(MaxValueProperty, value);
            }
        }

        /// <value>sets and returns the Previous value dependency property.</value>
        public override decimal PreviousValue
        {
            get
            {
                return (decimal)GetValue(PreviousValueProperty);
            }

            set
            {
                SetValue(PreviousValueProperty, value);
            }
        }

        /// <value>The offdependency property.</value>
        public override decimal OffValue
        {
            get
            {
                return (decimal)GetValue(OffValueProperty);
            }

            set
            {
                SetValue(OffValueProperty, value);
            }
        }

        /// <value>The isoff supported dependency property.</value>
        public bool IsOffSupported
        {
            get
            {
                return (bool)GetValue(IsOffSupportedProperty);
            }

            set
            {
                SetValue(IsOffSupportedProperty, value);
            }
        }

        /// <value>The t4tfeaturename dependency property.</value>
        public override string T4TFeatureName
        {
            get
            {
                return (string)GetValue(T4TFeatureNameProperty);
            }

            set
            {
                SetValue(T4TFeatureNameProperty, value);
            }
        }

        /// <value>The iserror dependency property.</value>
        public override bool IsError
        {
            get
            {
                return (bool)GetValue(IsErrorProperty);
            }

            set
            {
                SetValue(IsErrorProperty, value);
            }
        }

        /// <value>The Value dependency property.</value>
        public decimal Value
        {
            get
            {
                return (decimal)GetValue(ValueProperty);
            }

            set
            {
                SetValue(ValueProperty, value);
            }
        }

        ///<summary> Gets or sets the TxtBox</summary>
        public TextBox TxtBox
        {
            get
            {
                // The getter never returns null: before a template supplies the part, a detached
                // TextBox is created. Its Text is empty, so GetDisplayValue returns empty text for
                // colour temperature until the template is applied.
                if (txtBox == null)
                {
                    txtBox = new TextBox();
                }

                return txtBox;
            }

            set
            {
                txtBox = new TextBox();
                // The stored reference ends up as the assigned value, which can be null when the
                // template has no TxtBox part. In that case the next read creates a fresh detached
                // box.
                txtBox = value;
                // Raises PropertyChanged so bindings to TxtBox see the template's box once the
                // template is applied.
                OnPropertyChanged("TxtBox");
            }
        }

        /// <value>sets and returns the Converter dependency property.</value>
        public IValueConverter Converter
        {
            get
            {
                // Both the Value and DisplayValue callbacks read this converter, so it has to be
                // available whenever either property changes.
                return (IValueConverter)GetValue(ConverterProperty);
            }

            set
            {
                SetValue(ConverterProperty, value);
            }
        }

        /// <value>sets and gets display value dependency property.</value>
        public string DisplayValue
        {
            get
            {
                // The as-cast returns null rather than throwing if the stored value is not a
                // string.
                return GetValue(DisplayValueProperty) as string;
            }

            set
            {
                SetValue(DisplayValueProperty, value);
            }
        }

        #endregion

        #region Public Methods

        /// <summary>When overridden in a derived class, is invoked whenever application code or internal processes (such as a rebuilding layout pass) call <see cref="M:System.Windows.Controls.Control.ApplyTemplate" />. In simplest terms, this means the method is called just before a UI element displays in an application. For more information, see Remarks.</summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // The Main border's brush and thickness are copied onto the box TxtBox holds at this
            // moment, which is read before the template's own TxtBox part is looked up below. On
            // the first application that is the lazily created box.
            var mainBorder = Template.FindName("Main", this) as Border;
            if (mainBorder != null)
            {
                TxtBox.BorderBrush = mainBorder.BorderBrush;
                TxtBox.BorderThickness = mainBorder.BorderThickness;
            }

            Body = Template.FindName("Body", this) as ContentControl;
            // When the template lacks a TxtBox part, the field becomes null and later reads of
            // TxtBox build a detached box.
            TxtBox = Template.FindName("TxtBox", this) as TextBox;

            // All handlers are attached to this control's own events, not to the inner TxtBox's
            // events. They therefore see input routed through the control.
            MouseDoubleClick += TextBox_MouseDoubleClick;
            GotKeyboardFocus += TextBox_GotKeyboardFocus;
            TextChanged += TextBox_Textchanged;
            Loaded += TextBox_Loaded;
            IsEnabledChanged += TextBox_IsEnabledChanged;
            PreviewLostKeyboardFocus += TextBox_PreviewLostKeyboardFocus;
            GotFocus += TextBox_GotFocus;
            KeyDown += TextBox_KeyDown;
            KeyUp += TxtBox_KeyUp;
            // PreviewKeyDown runs before KeyDown, and marking it handled also stops the bubbling
            // KeyDown. Keys swallowed there, namely Ctrl+X, Shift combinations and Space, never
            // reach TextBox_KeyDown.
            PreviewKeyDown += T4TTextBox_PreviewKeyDown;
        }

        /// <summary>Txts the box_ key up.</summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="KeyEventArgs" /> instance containing the event data.</param>
        private void TxtBox_KeyUp(object sender, KeyEventArgs e)
        {
            try
            {
                // Only colour temperature input is acted on at key release. Other features only
                // read the text and return.
                string displayValue = this.GetDisplayValue();

                // colour temperature
                if (this.T4TFeatureName == "ColourTemperature")
                {
                    ////colour temperature enter key
                    if (e.Key == Key.Enter || e.Key == Key.Return)
                    {
                        if (!string.IsNullOrEmpty(displayValue))
                        {
                            // If the text cannot be converted, the exception skips the range check
                            // and lands in the catch, which resets the box to MinValue.
                            decimal colourTemp = this.GetTextToBeValidated();

                            // The range check re-reads and converts the text itself, and it counts
                            // OffValue as in range when IsOffSupported is set.
                            if (this.IsValueoutofRange())
                            {
                                this.DisplayRedBorder((TextBox)sender);
                                e.Handled = true;
                                return;
                            }

                            // Committing the in-range value raises ValueChanged and lets the Value
                            // callback reformat DisplayValue.
                            this.Value = colourTemp;
                        }
                    }

                    // Space is swallowed at PreviewKeyDown, but the key-up still arrives here and
                    // marks the box red.
                    if (e.Key == Key.Space)
                    {
                        this.DisplayRedBorder(this);
                        e.Handled = true;
                    }
                }
            }
            catch
            {
                // Any exception in this handler resets the text to MinValue. For colour
                // temperature, MinValue first passes through the colour temperature conversion and
                // is turned into an integer. The text is written to the control's own Text, not to
                // the inner TxtBox.
                if (this.T4TFeatureName == "ColourTemperature")
                {
                    this.Text = Convert.ToInt32(ApplicationHelper.Instance.ConvertColourTemperatureValues(this.MinValue.ToString())).ToString();
                }
                else
                {
                    this.Text = this.MinValue.ToString();
                }

                // Text was just built with the current culture's ToString, so the current-culture
                // Convert.ToDecimal parses it back. For example, MinValue 0 gives Text "0" and
                // Value 0.
                this.Value = Convert.ToDecimal(this.Text);

                this.ClearValue(BorderBrushProperty);
            }
        }

        /// <summary>Occurs when a key is pressed while focus is on this element. This is a preview of the KeyDown event</summary>
        /// <param name="sender">TextBox</param>
        /// <param name="e">KeyEventArgs Data</param>
        public override void TextBox_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            try
            {
                // This handler does two jobs. Enter commits, restores or flags the typed value,
                // and a digit key previews the text the keystroke would produce and colours the
                // border.
                string displayValue = this.GetDisplayValue();

                if (e.Key == Key.Enter)
                {
                    decimal newValue = 0;

                    if (!string.IsNullOrEmpty(displayValue))
                    {
                        // Non-numeric, non-empty text throws here and goes to the catch, which
                        // resets Value to MinValue. The numeric check below is therefore reached
                        // only for empty text, or for text that double parsing accepts but this
                        // decimal conversion does not.
                        newValue = Convert.ToDecimal(displayValue);

                        // colour temperature
                        if (this.T4TFeatureName == "ColourTemperature")
                        {
                            // For colour temperature the typed text is passed through the
                            // conversion and turned into an integer. That converted number is what
                            // gets compared with MinValue and MaxValue.
                            newValue = Convert.ToInt32(ApplicationHelper.Instance.ConvertColourTemperatureValues(displayValue));
                        }

                        ////Dim level
                        else if (this.T4TFeatureName == "DimLevel")
                        {
                            // Dim level must be a whole number: text such as "12.5" makes
                            // Convert.ToInt32 throw, and the catch resets Value to MinValue.
                            newValue = Convert.ToInt32(displayValue);
                        }
                    }

                    if (!this.IsTextNumeric(displayValue))
                    {
                        // Empty text restores the text saved when the box gained focus. For colour
                        // temperature, that text passes through the colour temperature conversion.
                        // Zeroing first makes the restore a real change, so DisplayValue is rewritten.
                        this.Value = 0;
                        this.Value = this.T4TFeatureName == "ColourTemperature" ? Convert.ToInt32(ApplicationHelper.Instance.ConvertColourTemperatureValues(this.previousValue)) : Convert.ToDecimal(this.previousValue);
                        // Clears any red border, because the restored value is treated as valid.
                        this.ClearValue(BorderBrushProperty);
                        return;
                    }
                    else
                    {
                        if (!string.IsNullOrEmpty(displayValue))
                        {
                            // This check does not exempt OffValue, unlike IsValueoutofRange, so an
                            // off value typed with Enter is handled as out of range.
                            if (newValue > this.MaxValue || newValue < this.MinValue)
                            {
                                if (this.T4TFeatureName == "ColourTemperature")
                                {
                                    // An out-of-range colour temperature is replaced by the text
                                    // saved at focus. It uses the same zero-then-restore step as
                                    // the empty-text case, so DisplayValue is rewritten.
                                    this.Value = 0;
                                    this.Value = Convert.ToInt32(ApplicationHelper.Instance.ConvertColourTemperatureValues(this.previousValue));
                                    this.ClearValue(BorderBrushProperty);
                                    return;
                                }
                                else
                                {
                                    // Other features keep the rejected text and only show the red
                                    // border, so the user can correct it. Marking the key handled
                                    // stops further processing.
                                    this.DisplayRedBorder(this);
                                    e.Handled = true;
                                    return;
                                }
                            }
                        }
                    }

                    // Zeroing Value just before the assignment makes it a real change. The Value
                    // callback then runs and DisplayValue is reformatted even when the entered
                    // number equals the current Value, unless that number is zero.
                    this.Value = 0;
                    this.Value = newValue;

                    // The committed value is taken as valid, so the border returns to its style
                    // value.
                    this.ClearValue(BorderBrushProperty);
                    return;
                }

                // Digit keys from the top row or the number pad are accepted. The last character
                // of the key name is the digit, for example "D0" gives "0" and "NumPad7" gives
                // "7".
                if ((e.Key >= Key.D0 && e.Key <= Key.D9) || (e.Key >= Key.NumPad0 && e.Key <= Key.NumPad9))
                {
                    decimal testNewValue;
                    // Builds the text as it would read after the digit replaces the current
                    // selection. For example, text "25" with the caret at 1 and no selection, plus
                    // D0, gives "2" + "0" + "5" = "205".
                    if (decimal.TryParse(displayValue.Substring(0, SelectionStart) + e.Key.ToString().Substring(e.Key.ToString().Length - 1) + displayValue.Substring(SelectionStart + SelectionLength), out testNewValue))
                    {
                        // The digit path only colours the border to preview the result. Value is
                        // not changed until Enter or focus loss.
                        decimal newValue = Convert.ToDecimal(displayValue.Substring(0, SelectionStart) + e.Key.ToString().Substring(e.Key.ToString().Length - 1) + displayValue.Substring(SelectionStart + SelectionLength));

                        if (this.T4TFeatureName == "ColourTemperature")
                        {
                            newValue = Convert.ToInt32(ApplicationHelper.Instance.ConvertColourTemperatureValues(newValue.ToString()));
                        }

                        if (newValue > this.MaxValue || newValue < this.MinValue)
                        {
                            this.BorderBrush = new SolidColorBrush(Colors.Red);
                            this.BorderThickness = new Thickness(1.05, 1.05, 1.05, 1.05);
                        }
                        else
                        {
                            this.ClearValue(BorderBrushProperty);
                        }
                    }
                    else
                    {
                        // A digit that would make the text unparsable is swallowed, so it is never
                        // inserted.
                        e.Handled = true;
                    }
                }
            }
            catch
            {
                // Any exception in the handler, for example non-numeric text or a fractional dim
                // level on Enter, resets Value to MinValue. For colour temperature that minimum is
                // converted first.
                decimal newValue = 0;
                //// colour temperature
                if (this.T4TFeatureName == "ColourTemperature")
                {
                    newValue = Convert.ToDecimal(Convert.ToInt32(ApplicationHelper.Instance.ConvertColourTemperatureValues(this.MinValue.ToString())).ToString());
                }
                else
                {
                    newValue = this.MinValue;
                }

                // After Enter, zeroing first makes the reset a real change, as in the Enter path.
                if (e.Key == Key.Enter)
                {
                    this.Value = 0;
                }

                // For keys other than Enter there is no zeroing step. If Value already equals the
                // minimum, the Value callback does not run and DisplayValue is left as it is.
                this.Value = newValue;

                this.ClearValue(BorderBrushProperty);
            }
        }

        /// <summary>Occurs when this object gains logical focus.</summary>
        /// <param name="sender">Control</param>
        /// <param name="e">Event Args</param>
        public override void TextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            // The text at the moment focus arrives becomes the restore point used by the Enter and
            // focus-loss paths.
            this.previousValue = this.GetDisplayValue();

            // Focus is passed to the inner box and its text is selected, so typing replaces the
            // whole value. The field is used directly, so nothing happens when no inner box is
            // held.
            this.txtBox?.Focus();

            this.txtBox?.SelectAll();
        }

        /// <summary>Occurs when an element has been constructed and added to the object tree</summary>
        /// <param name="sender">TextBox</param>
        /// <param name="e">RoutedEventArgs</param>
        public override void TextBox_Loaded(object sender, RoutedEventArgs e)
        {
            // On load, both features validate their initial text: empty text clears the border,
            // while non-numeric or out-of-range text turns it red.
            string textBoxValue = this.GetDisplayValue();

            if (this.T4TFeatureName == "ColourTemperature" || this.T4TFeatureName == "DimLevel")
            {
                if (string.IsNullOrWhiteSpace(textBoxValue))
                {
                    this.ClearValue(BorderBrushProperty);
                    return;
                }

                if (!this.IsTextNumeric(textBoxValue))
                {
                    this.DisplayRedBorder(this);
                    return;
                }

                if (this.IsValueoutofRange())
                {
                    this.DisplayRedBorder(this);
                    return;
                }

                this.ClearValue(BorderBrushProperty);
            }
        }

        /// <summary>Occurs before List logical focus is lost</summary>
        /// <param name="sender">Textbox</param>
        /// <param name="e">Keyboardfocus changed event args</param>
        public override void TextBox_PreviewLostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            decimal newValue;
            string displayValue = this.GetDisplayValue();
            decimal.TryParse(displayValue, out newValue);

            TextBox sourceTextBox = (TextBox)sender;

            // For dim level, leaving the box clears the red border and IsError whatever the text
            // holds, and the text stays as typed.
            if (this.T4TFeatureName == "DimLevel")
            {
                this.ClearValue(BorderBrushProperty);
                this.IsError = false;
                return;
            }

            ////colour temperature
            else if (this.T4TFeatureName == "ColourTemperature")
            {
                // For colour temperature the converted text is committed to Value before it is
                // checked. The checks below may then overwrite it with the restored value.
                decimal colourTemperature = this.GetTextToBeValidated();
                this.Value = colourTemperature;

                if (string.IsNullOrEmpty(displayValue) || !this.IsTextNumeric(displayValue))
                {
                    // Empty or non-numeric text is replaced by the text saved at focus, passed
                    // through the colour temperature conversion.
                    this.Value = Convert.ToInt32(ApplicationHelper.Instance.ConvertColourTemperatureValues(this.previousValue));
                    this.ClearValue(BorderBrushProperty);
                }
                else
                {
                    if (!string.IsNullOrEmpty(displayValue))
                    {
                        if (this.Value < this.MinValue || this.Value > this.MaxValue)
                        {
                            // An out-of-range value equal to OffValue is kept when IsOffSupported
                            // is set. Only the sender's border is cleared before the method
                            // returns.
                            if (colourTemperature == this.OffValue && this.IsOffSupported)
                            {
                                sourceTextBox.ClearValue(BorderBrushProperty);
                                return;
                            }

                            // Any other out-of-range value is replaced by the value saved at
                            // focus, and the border is cleared.
                            this.Value = Convert.ToInt32(ApplicationHelper.Instance.ConvertColourTemperatureValues(this.previousValue));
                            this.ClearValue(BorderBrushProperty);
                            return;
                        }
                    }
                }
            }
        }

        /// <summary>Occurs when the content of a System.Windows.Controls.TextBox or System.Windows.Controls.RichTextBox changes.</summary>
        /// <param name="sender">TextBox</param>
        /// <param name="e">RoutedEventArgs</param>
        public override void TextBox_Textchanged(object sender, RoutedEventArgs e)
        {
            decimal newValue;
            string displayValue = string.Empty;
            displayValue = this.GetDisplayValue();
            decimal.TryParse(displayValue, out newValue);

            ////colour temperature
            if (this.T4TFeatureName == "ColourTemperature")
            {
                // Only colour temperature is checked as the text changes. Unlike the load check,
                // empty text here turns the border red.
                if (string.IsNullOrEmpty(displayValue) || !this.IsTextNumeric(displayValue))
                {
                    this.DisplayRedBorder(this);
                    return;
                }

                if (this.IsValueoutofRange())
                {
                    this.DisplayRedBorder(this);
                    return;
                }

                this.ClearValue(BorderBrushProperty);
            }
        }

        /// <summary> Method to check whether entered value is out of range</summary>
        /// <returns>bool value</returns>
        private bool IsValueoutofRange()
        {
            // Empty text never counts as out of range. For example, with MinValue 2700, MaxValue
            // 6500, OffValue 0 and IsOffSupported set, a converted 0 returns false, 7000 returns
            // true, and 4000 returns false.
            if (!string.IsNullOrEmpty(this.GetDisplayValue()))
            {
                decimal intCurrentTextBoxValue = this.GetTextToBeValidated();

                if (this.IsOffSupported && intCurrentTextBoxValue == this.OffValue)
                {
                    return false;
                }
                else if (intCurrentTextBoxValue < Convert.ToDecimal(this.MinValue) || intCurrentTextBoxValue > Convert.ToDecimal(this.MaxValue))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>method to get converted integer value from string input</summary>
        /// <returns>Converted integer value</returns>
        private decimal GetTextToBeValidated()
        {
            // Both branches can throw on unconvertible text. Convert.ToDecimal rejects an empty or
            // non-numeric string, so callers check for empty text first or rely on their catch
            // blocks.
            decimal result;
            string currentTextBoxValue = string.Empty;

            ////colour temperature
            if (this.T4TFeatureName == "ColourTemperature")
            {
                if (this.TxtBox != null)
                {
                    // Colour temperature is read from the inner template box, while other features
                    // read the control's own Text. This matches GetDisplayValue.
                    currentTextBoxValue = this.TxtBox.Text;
                }

                result = Convert.ToInt32(ApplicationHelper.Instance.ConvertColourTemperatureValues(currentTextBoxValue));
            }
            else
            {
                currentTextBoxValue = this.Text;
                result = Convert.ToDecimal(currentTextBoxValue);
            }

            return result;
        }

        /// <summary>to Get Display value from Textbox</summary>
        /// <returns>display value</returns>
        private string GetDisplayValue()
        {
            ////colour temperature
            if (this.T4TFeatureName == "ColourTemperature")
            {
                if (this.TxtBox != null)
                {
                    // Keeping the same source as GetTextToBeValidated means the emptiness checks
                    // in the callers look at the same text that is later converted.
                    return this.TxtBox.Text;
                }
            }
            else
            {
                return this.Text;
            }

            return string.Empty;
        }

        /// <summary>to Check whether entered value is a valid number</summary>
        /// <param name="str">check text string</param>
        /// <returns>bool</returns>
        public bool IsTextNumeric(string str)
        {
            double val;
            // Parsing as double with the current culture accepts forms such as "1e3". The decimal
            // conversions elsewhere reject that text and throw instead.
            return double.TryParse(str, out val);
        }

        /// <summary>Occurs when the IsEnabled property changes.</summary>
        /// <param name="sender">TextBox</param>
        /// <param name="e">DependencyPropertyChangedEventArgs</param>
        public override void TextBox_IsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            decimal newValue;
            string displayValue = this.GetDisplayValue();
            decimal.TryParse(displayValue, out newValue);

            ////colour temperature
            if (this.T4TFeatureName == "ColourTemperature")
            {
                // Re-enabling the box runs the same checks as loading, so stale text is flagged
                // again.
                if (this.IsEnabled)
                {
                    if (!this.IsTextNumeric(displayValue))
                    {
                        this.DisplayRedBorder(this);
                        return;
                    }

                    if (this.IsValueoutofRange())
                    {
                        this.DisplayRedBorder(this);
                        return;
                    }

                    this.ClearValue(BorderBrushProperty);
                }
                else
                {
                    this.ClearValue(BorderBrushProperty);
                    // Disabling the box clears the error state. If IsError was set, this raises
                    // IsErrorEvent.
                    this.IsError = false;
                }
            }
        }

        /// <summary>Handles the PreviewKeyDown event of the T4TTextBox control.</summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="KeyEventArgs" /> instance containing the event data.</param>
        private void T4TTextBox_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Disable Cut(ctrl+x)
            try
            {
                // Ctrl+X is blocked so cutting cannot empty the box.
                if ((Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control)
                {
                    if (e.Key == Key.X)
                    {
                        e.Handled = true;
                    }
                }

                // Disable Special characters
                else if ((Keyboard.Modifiers & ModifierKeys.Shift) == ModifierKeys.Shift)
                {
                    e.Handled = true;
                }

                // Space is swallowed with or without modifiers, so it never reaches KeyDown.
                if (e.Key == Key.Space)
                {
                    e.Handled = true;
                }
            }
            catch
            {
                // The fallback resets to MinValue. Colour temperature goes through Value, while
                // other features only rewrite Text and leave Value unchanged.
                if (this.T4TFeatureName == "ColourTemperature")
                {
                    this.Value = Convert.ToInt32(ApplicationHelper.Instance.ConvertColourTemperatureValues(this.MinValue.ToString()));
                }
                else
                {
                    this.Text = Convert.ToDecimal(this.MinValue).ToString();
                }

                this.ClearValue(BorderBrushProperty);
            }
        }

        /// <summary>Occurs when a property value changes.</summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>method to raise property changed event</summary>
        /// <param name="propertyName">The  RaisePropertyChanged Event</param>
        protected void OnPropertyChanged(string propertyName)
        {
            // Copying the delegate to a local means a handler removed between the null check and
            // the call cannot cause a null invocation.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion

        /// <summary> Previous value </summary>
        private string previousValue = string.Empty;
    }
}
