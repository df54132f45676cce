/*
 * Validates a text box's content against MinValue, MaxValue, OffValue and PreviousValue. The rule
 * set is chosen by comparing T4TFeatureName to fixed strings: "ConfigID", "Location",
 * "WorkFlowView", "ConstantLumen", "LEDModuleID", "Luminaire Info", with anything else taking the
 * general rules. OnApplyTemplate subscribes the handlers, so checks run on Loaded, on every
 * TextChanged, before keyboard focus leaves, when IsEnabled flips, and on PreviewKeyDown for
 * "Luminaire Info". Most branches end by setting IsError and either marking the border or clearing
 * the border brush. IsError, OffValue and IsOffSupported changes are re-raised as bubbling routed
 * events. Handlers that rewrite Text re-enter TextChanged, so trimming repeats until the text
 * settles.
 */
#region USING DIRECTIVES
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
#endregion


namespace Syrovio.Tuner4TRONIC.Controls
{
    /// <summary>
    /// Custom textbox control used for entering Min and max values of the T4T commands
    /// </summary>
    public class T4TTextBox : T4TTextBoxBase
    {
        #region STATIC VARIABLES

        /// <summary>
        /// DependencyProperty Of the Minmum value that user can enter in textbox.
        /// </summary>
        public static readonly DependencyProperty MinValueProperty =
            DependencyProperty.Register("MinValue", typeof(decimal), typeof(T4TTextBox));

        /// <summary>
        /// DependencyProperty Of the Maximum value that user can enter in textbox.
        /// </summary>
        public static readonly DependencyProperty MaxValueProperty =
            DependencyProperty.Register("MaxValue", typeof(decimal), typeof(T4TTextBox));

        /// <summary>
        /// DependencyProperty Of the Previous value that will be set of the textbox.
        /// </summary>
        public static readonly DependencyProperty PreviousValueProperty =
            DependencyProperty.Register("PreviousValue", typeof(decimal), typeof(T4TTextBox));

        /// <summary>
        /// Defaults to the empty string, which equals none of the names the handlers test, so an
        /// unset control is checked by the general branch of each handler.
        /// </summary>
        public static readonly DependencyProperty T4TFeatureNameProperty =
    DependencyProperty.Register("T4TFeatureName", typeof(string), typeof(T4TTextBox) ,new FrameworkPropertyMetadata(string.Empty));

        /// <summary>
        /// The changed callback wraps the old and new values and raises IsErrorEvent on this
        /// control. WPF calls it only when the value really changes, so setting IsError to true
        /// several times in a row raises the event once.
        /// </summary>
        public static readonly DependencyProperty IsErrorProperty =
    DependencyProperty.Register("IsError", typeof(bool), typeof(T4TTextBox), new FrameworkPropertyMetadata(false,
        (obj, args) =>
        {
            T4TTextBox current = (T4TTextBox)obj;
            RoutedPropertyChangedEventArgs<bool> rpc = new RoutedPropertyChangedEventArgs<bool>(
                (bool)args.OldValue, (bool)args.NewValue, IsErrorEvent);
            current.RaiseEvent(rpc);
        },
        (element, value) =>
        {
            // Coercion returns the incoming value unchanged, so every bool is accepted as given.
            return (bool)value;
        })
);

        /// <summary>
        /// DependencyProperty Of the Off value that will be set of the textbox.
        /// </summary>
        public static readonly DependencyProperty OffValueProperty =
    DependencyProperty.Register("OffValue", typeof(decimal), typeof(T4TTextBox), new FrameworkPropertyMetadata(Decimal.Zero,
        (obj, args) =>
        {
            // Listeners of OffValueChanged receive the old and new decimal; the event fires only
            // on an actual change of OffValue.
            T4TTextBox current = (T4TTextBox)obj;
            RoutedPropertyChangedEventArgs<decimal> rpc = new RoutedPropertyChangedEventArgs<decimal>(
                (decimal)args.OldValue, (decimal)args.NewValue, OffValueChangedEvent);
            current.RaiseEvent(rpc);
        })
);

        /// <summary>
        /// DependencyProperty telling whether the Off value is supported.
        /// </summary>
        public static readonly DependencyProperty IsOffSupportedProperty =
DependencyProperty.Register("IsOffSupported", typeof(bool), typeof(T4TTextBox), new FrameworkPropertyMetadata(true,
    (obj, args) =>
    {
        // The default is true, so the off-value exemption in TextBox_IsEnabledChanged applies
        // until this is set to false; the change is re-raised as IsOffSupportedValueChanged.
        T4TTextBox current = (T4TTextBox)obj;
        RoutedPropertyChangedEventArgs<bool> rpc = new RoutedPropertyChangedEventArgs<bool>(
            (bool)args.OldValue, (bool)args.NewValue, IsOffSupportedValueChangedEvent);
        current.RaiseEvent(rpc);
    })
);

        /// <summary>
        /// DependencyProperty of command OFF value Property Changed Event.
        /// </summary>
        public static readonly RoutedEvent OffValueChangedEvent =
                                                    EventManager.RegisterRoutedEvent("OffValueChanged",
                                                                                    RoutingStrategy.Bubble,
                                                                                    typeof(RoutedPropertyChangedEventHandler<decimal>), typeof(T4TTextBox));

        /// <summary>
        /// DependencyProperty of command is off support Property Changed Event.
        /// </summary>
        public static readonly RoutedEvent IsOffSupportedValueChangedEvent =
                                                  EventManager.RegisterRoutedEvent("IsOffSupportedValueChanged",
                                                                                  RoutingStrategy.Bubble,
                                                                                  typeof(RoutedPropertyChangedEventHandler<bool>), typeof(T4TTextBox));

        /// <summary>
        /// Bubbles from this control with the old and new IsError values, so an ancestor can watch
        /// whether the entered value is currently accepted.
        /// </summary>
        public static readonly RoutedEvent IsErrorEvent =
                                          EventManager.RegisterRoutedEvent("IsError",
                                                                          RoutingStrategy.Bubble,
                                                                          typeof(RoutedPropertyChangedEventHandler<bool>), typeof(T4TTextBox));

        #endregion"STATIC VARIABLES"

        /// <summary>
        /// Initializes the class <see cref="T4TTextBox"/> class.
        /// </summary>
        static T4TTextBox()
        {
            //Override the DefaultStyleKeyProperty
            DefaultStyleKeyProperty.OverrideMetadata(typeof(T4TTextBox),
                new FrameworkPropertyMetadata(typeof(T4TTextBox)));
        }

        #region PROPERTIES

        /// <summary>
        /// Gets or sets the min value of this command
        /// </summary>
        public override decimal MinValue
        {
            // MinValueProperty and MaxValueProperty are registered without metadata, so both
            // bounds default to 0; until they are set, every value other than 0 fails the range
            // checks below.
            get { return (decimal)GetValue(MinValueProperty); }
            set { SetValue(MinValueProperty, value); }
        }

        /// <summary>
        /// Gets or sets the max value of this command
        /// </summary>
        public override decimal MaxValue
        {
            get { return (decimal)GetValue(MaxValueProperty); }
            set { SetValue(MaxValueProperty, value); }
        }

        /// <summary>
        /// Gets or sets the previous value of this command
        /// </summary>
        public override decimal PreviousValue
        {
            // Defaults to 0. The handlers flag text below PreviousValue only while PreviousValue
            // is below 255. For example, PreviousValue 20 flags "15", and PreviousValue 300
            // disables the check.
            get { return (decimal)GetValue(PreviousValueProperty); }
            set { SetValue(PreviousValueProperty, value); }
        }

        /// <summary>
        /// Gets or sets the Off value of this command
        /// </summary>
        public override decimal OffValue
        {
            get { return (decimal)GetValue(OffValueProperty); }
            set { SetValue(OffValueProperty, value); }
        }

        /// <summary>
        /// Gets or sets the Off value is supported tru or false 
        /// </summary>
        public bool IsOffSupported
        {
            // Read only by TextBox_IsEnabledChanged in this class; the other handlers apply the
            // OffValue exemption without consulting it.
            get { return (bool)GetValue(IsOffSupportedProperty); }
            set { SetValue(IsOffSupportedProperty, value); }
        }

        /// <summary>
        /// Every handler compares this with == to literal names, so matching is ordinal and
        /// case-sensitive: "location" takes the general rules, not the Location ones.
        /// </summary>
        public override string T4TFeatureName
        {
            get { return (string)GetValue(T4TFeatureNameProperty); }
            set { SetValue(T4TFeatureNameProperty, value); }
        }

        /// <summary>
        /// Written by nearly every validation branch; through IsErrorProperty's callback a real
        /// change also raises IsErrorEvent.
        /// </summary>
        public override bool IsError
        {
            get { return (bool)GetValue(IsErrorProperty); }
            set { SetValue(IsErrorProperty, value); }
        }

        #endregion"PROPERTIES"

        #region PUBLIC METHODS

        /// <summary>
        /// Called when ApplyTemplate is called on the T4TTextbox control.
        /// Wires the event for all events use
        /// </summary>
        public override void OnApplyTemplate()
        {
            // The base template is applied first, and then this control subscribes its own
            // handlers to its own events.
            base.OnApplyTemplate();

            // All validation in this class is driven by these subscriptions. The handlers are
            // virtual overrides, so a derived class overriding one of them changes what runs here.
            this.MouseDoubleClick += TextBox_MouseDoubleClick;
            this.GotKeyboardFocus += TextBox_GotKeyboardFocus;
            this.TextChanged += TextBox_Textchanged;
            this.Loaded += TextBox_Loaded;
            this.IsEnabledChanged += TextBox_IsEnabledChanged;
            this.PreviewLostKeyboardFocus += TextBox_PreviewLostKeyboardFocus;
            this.GotFocus += TextBox_GotFocus;
            this.KeyDown += TextBox_KeyDown;
            // This is the only private handler; it acts solely when T4TFeatureName is "Luminaire
            // Info".
            this.PreviewKeyDown += T4TTextBox_PreviewKeyDown;
        }

        public override void TextBox_KeyDown(object sender, KeyEventArgs e)
        {

        }

        public override void TextBox_GotFocus(object sender, RoutedEventArgs e)
        {

        }

        /// <summary>
        /// Called when TextBox is loadedStyle on the T4TTextbox control.
        /// Check for error status and update.
        /// </summary>
        /// <param name="sender">The Sender.</param>
        /// <param name="e">The Args.</param>
        public override void TextBox_Loaded(object sender, RoutedEventArgs e)
        {
            // The handler is attached to this control's own Loaded event, so t and this are the
            // same box.
            TextBox t = (TextBox)sender;
            decimal loadedValue;

            // ConfigID accepts only ASCII letters and digits; an enabled box with anything else is
            // flagged on load.
            if (T4TFeatureName == "ConfigID")
            {
                if (this.IsEnabled)
                {
                    // The class matches any character outside a–z, A–Z and 0–9. For example,
                    // "AB-1" matches on "-".
                    var regex = new Regex("[^a-z0-9A-Z]");
                    if (regex.IsMatch(t.Text))
                    {
                        // Each offending character is replaced, so "AB-1" becomes "AB●1". The
                        // replacement itself matches the pattern, so the TextChanged pass this
                        // assignment triggers produces the same text, no further change occurs,
                        // and the error stays set.
                        t.Text = System.Text.RegularExpressions.Regex.Replace(t.Text, "[^a-z0-9A-Z]", "●");
                        DisplayRedBorder(t);
                        e.Handled = true;
                        IsError = true;
                    }
                    else
                    {
                        // ClearValue drops the local brush so the style or default border returns,
                        // instead of painting a fixed color.
                        this.ClearValue(TextBox.BorderBrushProperty);
                        IsError = false;
                    }
                }
                else
                {
                    // A disabled ConfigID box is never flagged on load, whatever its text.
                    this.ClearValue(TextBox.BorderBrushProperty);
                    IsError = false;
                }
            }
            else if (T4TFeatureName == "Location")
            {
                // IsTextNumeric uses double parsing, so empty text is not numeric and is flagged
                // by the else branch. "abc" is flagged the same way.
                if (IsTextNumeric(Text))
                {
                    if (!string.IsNullOrEmpty(Text))
                    {
                        // The range is inclusive. With Min 1 and Max 10, "10" clears the border
                        // and "11" is flagged.
                        if (Convert.ToDecimal(Text) > Convert.ToDecimal(MaxValue) || Convert.ToDecimal(Text) < Convert.ToDecimal(MinValue))
                        {
                            DisplayRedBorder(t);
                            IsError = true;
                        }
                        else
                        {
                            this.ClearValue(TextBox.BorderBrushProperty);
                            IsError = false;
                        }
                    }
                    else
                    {
                        this.ClearValue(TextBox.BorderBrushProperty);
                        IsError = false;
                    }
                }
                else
                {
                    DisplayRedBorder(t);
                    IsError = true;
                }
            }
            else if(T4TFeatureName == "WorkFlowView")
            {
                // Blank WorkFlowView text clears IsError and returns early, leaving the border
                // brush as it was.
                if (string.IsNullOrWhiteSpace(this.Text))
                {
                    IsError = false;
                    return;
                }

                if (IsTextNumeric(this.Text))
                {
                    if (!string.IsNullOrEmpty(this.Text))
                    {
                        // An out-of-range value returns here, before any trimming or integer
                        // normalisation.
                        if (Convert.ToDecimal(this.Text) > Convert.ToDecimal(this.MaxValue) || Convert.ToDecimal(this.Text) < Convert.ToDecimal(this.MinValue))
                        {
                            IsError = true;
                            DisplayRedBorder(t);
                            e.Handled = true;
                            return;
                        }
                    }
                    // Any text containing '.' loses its last character. "3." becomes "3". "1.5"
                    // becomes "1.", and the TextChanged pass that assignment triggers trims again
                    // to "1".
                    if (this.Text.Contains('.'))
                    {
                        if (!string.IsNullOrWhiteSpace(this.Text))
                        {
                            // Setting Text re-enters TextChanged, which applies the same
                            // WorkFlowView rules to the shortened text.
                            this.Text = this.Text.Remove(this.Text.Count() - 1);
                            if (this.Text.Count() > 0)
                            {
                                // The caret ends at the end of the text, because Select overrides
                                // the SelectionStart set just before.
                                this.SelectionStart = this.Text.Length - 1;
                                this.Select(this.Text.Length, 0);
                            }
                        }
                    }
                    else
                    {
                        // int.TryParse leaves 0 when parsing fails, for example beyond int range.
                        // So "0", "-4" and a value too large for int all end up flagged here.
                        int num1 = 0;
                        int.TryParse(Text, out num1);
                        if (num1 <= 0)
                        {
                            IsError = true;
                            DisplayRedBorder(t);
                            e.Handled = true;
                        }
                        else
                        {
                            // num1 is positive here, so Math.Abs keeps it. The rewrite normalises
                            // "007" to "7" and re-enters TextChanged, which writes the same "7"
                            // again without a further change.
                            this.Text = Math.Abs(num1).ToString();
                            this.ClearValue(TextBox.BorderBrushProperty);
                            IsError = false;
                        }
                        return;
                    }
                }
            }
            else
            {
                // General rules, used for every feature name not handled above, including
                // "ConstantLumen", "LEDModuleID" and "Luminaire Info".
                if (this.IsEnabled)
                {
                    if (!string.IsNullOrEmpty(this.Text))
                    {
                        // "-1" is special-cased on load: the box is emptied, focused and flagged.
                        if (this.Text == "-1")
                        {
                            this.Text = string.Empty;
                            this.Focus();
                            DisplayRedBorder(t);
                            e.Handled = true;
                            IsError = true;
                        }
                        else if (!Decimal.TryParse(this.Text, out loadedValue))
                        {
                            // Text that decimal parsing rejects is flagged on load; nothing is
                            // trimmed here, unlike TextChanged.
                            DisplayRedBorder(t);
                            e.Handled = true;
                            IsError = true;
                        }
                        else if (Convert.ToDecimal(this.Text) < Convert.ToDecimal(this.MinValue) || Convert.ToDecimal(this.Text) > Convert.ToDecimal(this.MaxValue))
                        {
                            // An out-of-range value equal to OffValue only has its border cleared.
                            // For example, with Min 1, Max 100 and OffValue 0, "0" is shown
                            // without the red border.
                            if (Convert.ToDecimal(this.Text) == this.OffValue)
                            {
                                this.ClearValue(TextBox.BorderBrushProperty);
                            }
                            else
                            {
                                IsError = true;
                                // The red brush and its thickness are set directly here rather
                                // than through DisplayRedBorder.
                                this.BorderBrush = new SolidColorBrush(Colors.Red);
                                this.BorderThickness = new Thickness(1.05, 1.05, 1.05, 1.05);
                                e.Handled = true;
                            }
                        }
                        else
                        {
                            // A decimal always formats to a non-empty string, so the outcome rests
                            // on PreviousValue < 255 and Text < PreviousValue. For example,
                            // PreviousValue 20 flags "15" and clears "25".
                            if (!string.IsNullOrEmpty(this.PreviousValue.ToString()) && Convert.ToDecimal(this.PreviousValue) < 255 && Convert.ToDecimal(this.Text) < Convert.ToDecimal(this.PreviousValue))
                            {
                                DisplayRedBorder(t);
                                IsError = true;
                            }
                            else
                            {
                                this.ClearValue(TextBox.BorderBrushProperty);
                            }
                        }
                    }
                    else
                    {
                        // Empty text is allowed for ConstantLumen and LEDModuleID; every other
                        // feature name is flagged.
                        if (string.IsNullOrEmpty(Text))
                        {
                            if (T4TFeatureName == "ConstantLumen" || T4TFeatureName == "LEDModuleID")
                            {
                                this.ClearValue(TextBox.BorderBrushProperty);
                            }
                            else
                            {
                                DisplayRedBorder(t);
                                e.Handled = true;
                                IsError = true;
                            }
                        }
                        else
                        {
                            this.ClearValue(TextBox.BorderBrushProperty);
                            IsError = false;
                        }
                    }
                }
                else
                {
                    // A disabled box in the general branch is never flagged on load.
                    this.ClearValue(TextBox.BorderBrushProperty);
                    IsError = false;
                }
            }
        }

        /// <summary>
        /// Occurs before the keyboard focus leaves the textbox.
        /// Validates the entered value and marks errors.
        /// </summary>
        /// <param name="sender">The Sender.</param>
        /// <param name="e">The Args.</param>
        public override void TextBox_PreviewLostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            decimal textValue;
            // Text is parsed once as a decimal under the current culture. isDecimalVal guards the
            // Convert.ToDecimal calls, because text that double parsing accepts may still be
            // rejected as a decimal.
            bool isDecimalVal = Decimal.TryParse(Text, out textValue);

            if (T4TFeatureName == "WorkFlowView")
            {
                if (string.IsNullOrWhiteSpace(this.Text))
                {
                    IsError = false;
                    return;
                }
                if (IsTextNumeric(this.Text))
                {
                    // Text that parses as a double but not a decimal, such as "1e5", keeps focus
                    // in the box without changing the flag or border.
                    if(!isDecimalVal)
                    {
                        // Marking PreviewLostKeyboardFocus handled cancels the focus change, so
                        // the user cannot tab away from this value.
                        e.Handled = true;
                        return;
                    }
                    if (!string.IsNullOrEmpty(this.Text))
                    {
                        if (Convert.ToDecimal(this.Text) > Convert.ToDecimal(this.MaxValue) || Convert.ToDecimal(this.Text) < Convert.ToDecimal(this.MinValue))
                        {
                            IsError = true;
                            DisplayRedBorder(this);
                            e.Handled = true;
                            return;
                        }
                    }

                    // Integer rules match TextChanged: "0" or a negative value is flagged and
                    // keeps focus, and a positive value is rewritten in plain form.
                    int num1 = 0;
                    int.TryParse(Text, out num1);
                    if (num1 <= 0)
                    {
                        IsError = true;
                        DisplayRedBorder(this);
                        e.Handled = true;
                    }
                    else
                    {
                        this.Text = Math.Abs(num1).ToString();
                        this.ClearValue(TextBox.BorderBrushProperty);
                        IsError = false;
                    }
                }
                else
                {
                    // Non-numeric WorkFlowView text is flagged, and focus is held in the box.
                    IsError = true;
                    DisplayRedBorder(this);
                    e.Handled = true;
                }
            }
            else if (T4TFeatureName == "ConfigID")
            {
                // Same character check as on load and in TextChanged. Here, marking the event
                // handled also keeps focus while the text contains "●" replacements.
                if (this.IsEnabled)
                {
                    TextBox t = (TextBox)sender;
                    var regex = new Regex("[^a-z0-9A-Z]");
                    if (regex.IsMatch(t.Text))
                    {
                        t.Text = System.Text.RegularExpressions.Regex.Replace(t.Text, "[^a-z0-9A-Z]", "●");
                        DisplayRedBorder(t);
                        IsError = true;
                        e.Handled = true;
                    }
                    else
                    {
                        this.ClearValue(TextBox.BorderBrushProperty);
                        IsError = false;
                    }
                }
                else
                {
                    this.ClearValue(TextBox.BorderBrushProperty);
                    IsError = false;
                }
            }
            else if (T4TFeatureName == "Location")
            {
                // For Location, an out-of-range or non-numeric value is flagged, but focus is
                // still allowed to leave; only non-decimal numeric text holds it.
                if (IsTextNumeric(Text))
                {
                    if (!string.IsNullOrEmpty(Text) && !isDecimalVal)
                    {
                        e.Handled = true;
                        return;
                    }
                    if (!string.IsNullOrEmpty(Text))
                    {
                        if (Convert.ToDecimal(Text) > Convert.ToDecimal(MaxValue) || Convert.ToDecimal(Text) < Convert.ToDecimal(MinValue))
                        {
                            IsError = true;
                            DisplayRedBorder(this);
                        }
                        else
                        {
                            this.ClearValue(TextBox.BorderBrushProperty);
                            IsError = false;
                        }
                    }
                    else
                    {
                        this.ClearValue(TextBox.BorderBrushProperty);
                        IsError = false;
                    }
                }
                else
                {
                    IsError = true;
                    DisplayRedBorder(this);
                }
            }
            else if(T4TFeatureName=="ConstantLumen")
            {
                this.ClearValue(TextBox.BorderBrushProperty);
                IsError = false;
            }
            else
            {
                if (this.IsEnabled)
                {
                    // Blank text and text that is not numeric both go to the else branch below.
                    if (!string.IsNullOrWhiteSpace(Text) && IsTextNumeric(Text))
                    {
                        if(isDecimalVal == false)
                        {
                            e.Handled = true;
                            return;
                        }
                        if (Convert.ToDecimal(Text) > Convert.ToDecimal(MaxValue) || Convert.ToDecimal(Text) < Convert.ToDecimal(MinValue))
                        {
                            // The OffValue exemption does not apply to "Luminaire Info", so for
                            // that name an off value outside the range is clamped like any other.
                            if (Convert.ToDecimal(Text) == OffValue && T4TFeatureName != "Luminaire Info")
                            {
                                this.ClearValue(TextBox.BorderBrushProperty);
                                IsError = false;
                            }
                            else if (Convert.ToDecimal(Text) < Convert.ToDecimal(MinValue))
                            {
                                // Out-of-range values are clamped rather than flagged. With Min 0
                                // and Max 100, "150" becomes "100" and "-5" becomes "0". The new
                                // Text re-enters TextChanged, which then sets the border and
                                // IsError for the clamped value.
                                Text = MinValue.ToString();
                            }
                            else if (Convert.ToDecimal(Text) > Convert.ToDecimal(MaxValue))
                            {
                                Text = MaxValue.ToString();
                            }
                        }
                        else
                        {
                            this.ClearValue(TextBox.BorderBrushProperty);
                            IsError = false;
                        }
                    }
                    else
                    {
                        // For LEDModuleID, both blank and non-numeric text are accepted on focus
                        // loss.
                        if(T4TFeatureName=="LEDModuleID")
                        {
                            this.ClearValue(TextBox.BorderBrushProperty);
                            IsError = false;
                            return;
                        }
                        // Every other name flags blank or non-numeric text and keeps focus in the
                        // box.
                        IsError = true;
                        DisplayRedBorder(this);
                        e.Handled = true;
                    }
                }
                else
                {
                    // Disabled boxes in the general branch are always cleared on focus loss.
                    this.ClearValue(TextBox.BorderBrushProperty);
                    IsError = false;
                }
            }
        }

        /// <summary>
        /// Occurs when the content of Text changes.
        /// </summary>
        /// <param name="sender">The Sender.</param>
        /// <param name="e">The Args.</param>
        public override void TextBox_Textchanged(object sender, RoutedEventArgs e)
        {
            decimal textValue;
            // Parsed once per change. isDecimalVal lets partially typed numeric forms wait without
            // Convert.ToDecimal throwing.
            bool isDecimalVal = Decimal.TryParse(Text, out textValue);

            if (T4TFeatureName == "ConfigID")
            {
                if (this.IsEnabled)
                {
                    TextBox t = (TextBox)sender;
                    var regex = new Regex("[^a-z0-9A-Z]");
                    if (regex.IsMatch(t.Text))
                    {
                        // The replacement re-enters this handler once; the second pass finds the
                        // same text and stops.
                        t.Text = System.Text.RegularExpressions.Regex.Replace(t.Text, "[^a-z0-9A-Z]", "●");
                        IsError = true;
                        DisplayRedBorder(this);
                        e.Handled = true;
                    }
                    else
                    {
                        this.ClearValue(TextBox.BorderBrushProperty);
                        IsError = false;
                    }
                }
                else
                {
                    this.ClearValue(TextBox.BorderBrushProperty);
                    IsError = false;
                }
            }
            else if (T4TFeatureName == "Location")
            {
                // Location is checked on every keystroke. Numeric text that is not a decimal is
                // left alone, and out-of-range text is flagged immediately.
                if (IsTextNumeric(Text))
                {
                    if (!isDecimalVal && !string.IsNullOrEmpty(Text))
                    {
                        e.Handled = true;
                        return;
                    }
                    if (isDecimalVal && !string.IsNullOrEmpty(Text))
                    {
                        if (Convert.ToDecimal(Text) > Convert.ToDecimal(MaxValue) || Convert.ToDecimal(Text) < Convert.ToDecimal(MinValue))
                        {
                            IsError = true;
                            DisplayRedBorder(this);
                            e.Handled = true;
                        }
                        else
                        {
                            this.ClearValue(TextBox.BorderBrushProperty);
                            IsError = false;
                        }
                    }
                    else
                    {
                        this.ClearValue(TextBox.BorderBrushProperty);
                        IsError = false;
                    }
                }
                else
                {
                    // Non-numeric Location text is flagged but left as typed, unlike the general
                    // branch, which removes the offending character.
                    IsError = true;
                    DisplayRedBorder(this);
                    e.Handled = true;
                }
            }
            else if (T4TFeatureName == "WorkFlowView")
            {
                // WorkFlowView rules match Loaded, and each rewrite of Text below runs this
                // handler again on the new text.
                if (string.IsNullOrWhiteSpace(this.Text))
                {
                    IsError = false;
                    return;
                }

                if (IsTextNumeric(this.Text))
                {
                    // Double-parsable but non-decimal text, such as "1e5", is left unchanged until
                    // more is typed.
                    if (!isDecimalVal && !string.IsNullOrEmpty(Text))
                    {
                        e.Handled = true;
                        return;
                    }
                    if (!string.IsNullOrEmpty(Text))
                    {
                        if (Convert.ToDecimal(Text) > Convert.ToDecimal(MaxValue) || Convert.ToDecimal(Text) < Convert.ToDecimal(MinValue))
                        {
                            IsError = true;
                            DisplayRedBorder(this);
                            e.Handled = true;
                            return;
                        }
                    }
                    if (this.Text.Contains('.'))
                    {
                        if (!string.IsNullOrWhiteSpace(this.Text))
                        {
                            // The last character is dropped, and the resulting change runs this
                            // handler again until no '.' remains.
                            this.Text = this.Text.Remove(this.Text.Count() - 1);
                            if (this.Text.Count() > 0)
                            {
                                this.SelectionStart = this.Text.Length - 1;
                                this.Select(this.Text.Length, 0);
                            }
                        }
                    }
                    else
                    {
                        // "0", negatives and values beyond int range leave num1 at 0 or below and
                        // are flagged.
                        int num1 = 0;
                        int.TryParse(Text, out num1);
                        if (num1 <= 0)
                        {
                            IsError = true;
                            DisplayRedBorder(this);
                            e.Handled = true;
                        }
                        else
                        {
                            // Normalises "007" to "7". The nested change event sees "7", writes
                            // the same text, and no further change follows.
                            this.Text = Math.Abs(num1).ToString();
                            this.ClearValue(TextBox.BorderBrushProperty);
                            IsError = false;
                        }
                        return;
                    }
                }
                else
                {
                    // Non-numeric WorkFlowView text loses the character before the caret (or the
                    // last one when the caret is at the start); the re-entered handler repeats
                    // this until the text parses or is empty.
                    if (!string.IsNullOrWhiteSpace(this.Text))
                    {
                        this.RemoveCharacterBeforeCaret();
                    }
                }
            }
            else
            {
                // General rules while typing. The OffValue exemption is not applied here, only on
                // focus loss.
                if (this.IsEnabled)
                {
                    if (IsTextNumeric(Text))
                    {
                        if (!string.IsNullOrEmpty(Text))
                        {
                            // Typing "-1" empties the box and flags it. The emptied text re-enters
                            // this handler, which is not numeric and takes the blank-text branch
                            // below.
                            if (Text == "-1")
                            {
                                IsError = true;
                                Text = string.Empty;
                                DisplayRedBorder(this);
                                e.Handled = true;
                            }
                            else
                            {
                                if (isDecimalVal == false)
                                {
                                    // For text like "1e5" the character before the caret (or the
                                    // last one when the caret is at the start) is dropped, so "e"
                                    // typed into "15" gives "15". Each removal re-enters this handler.
                                    if (!string.IsNullOrWhiteSpace(this.Text))
                                    {
                                        this.RemoveCharacterBeforeCaret();
                                    }
                                    else if (T4TFeatureName != "ConstantLumen")
                                    {
                                        IsError = true;
                                        DisplayRedBorder(this);
                                        e.Handled = true;
                                    }
                                    // The change event is marked handled whichever way the
                                    // non-decimal case was resolved.
                                    e.Handled = true;
                                    return;
                                }
                                if (isDecimalVal == true)
                                {
                                    // A value outside the range is flagged on every keystroke.
                                    // With Min 1, Max 100 and OffValue 0, typing "0" flags the
                                    // box, and the focus-loss handler later clears it as the off
                                    // value.
                                    if (Convert.ToDecimal(Text) < Convert.ToDecimal(MinValue) || Convert.ToDecimal(Text) > Convert.ToDecimal(MaxValue))
                                    {
                                        IsError = true;
                                        DisplayRedBorder(this);
                                        e.Handled = true;
                                        return;
                                    }
                                }

                                if (isDecimalVal == true)
                                {
                                    // Same PreviousValue rule as on load. For example, with
                                    // PreviousValue 20, typing "1" on the way to "150" is flagged
                                    // until the text reaches 20 or more.
                                    if (!string.IsNullOrEmpty(this.PreviousValue.ToString()) && Convert.ToDecimal(this.PreviousValue) < 255 && Convert.ToDecimal(this.Text) < Convert.ToDecimal(this.PreviousValue))
                                    {
                                        DisplayRedBorder(this);
                                        IsError = true;
                                    }
                                    else
                                    {
                                        this.ClearValue(TextBox.BorderBrushProperty);
                                        IsError = false;
                                    }
                                }
                                else
                                {
                                    this.ClearValue(TextBox.BorderBrushProperty);
                                    IsError = false;
                                }
                            }
                        }
                        else
                        {
                            this.ClearValue(TextBox.BorderBrushProperty);
                            IsError = false;
                        }
                    }
                    else
                    {
                        if (!string.IsNullOrWhiteSpace(Text))
                        {
                            // Non-numeric input loses the character before the caret (or the last
                            // one when the caret is at the start), so typing "a" into "12" gives "12".
                            // Each removal re-enters this handler until the text parses or is
                            // empty.
                            this.RemoveCharacterBeforeCaret();
                        }
                        else
                        {
                            // Blank text is accepted for LEDModuleID, left unchanged for
                            // ConstantLumen, and flagged for all other names.
                            if (T4TFeatureName == "LEDModuleID")
                            {
                                this.ClearValue(TextBox.BorderBrushProperty);
                                IsError = false;
                                return;
                            }
                            if (T4TFeatureName != "ConstantLumen")
                            {
                                IsError = true;
                                DisplayRedBorder(this);
                                e.Handled = true;
                            }
                        }
                    }
                }
                else
                {
                    // A disabled box is always cleared when its text changes.
                    this.ClearValue(TextBox.BorderBrushProperty);
                    IsError = false;
                }
            }
        }

        /// <summary>
        /// Method to Check the text is numeric or note.
        /// </summary>
        /// <param name="str">Text to be verified</param>
        /// <returns>True if the text is Numeric.</returns>
        public bool IsTextNumeric(string str)
        {
            double output;
            // Uses double parsing with the default styles and the current culture, which accepts
            // exponents and thousands separators and rejects null and empty strings. For example,
            // "1e5" counts as numeric here even though decimal parsing rejects it, which is why
            // the handlers also check isDecimalVal.
            return double.TryParse(str, out output);
        }

        #endregion

        /// <summary>
        /// Occurs when the Is Enabled Textbox for Off value supported Property Changed Event.
        /// </summary>
        /// <param name="sender">The Sender.</param>
        /// <param name="e">The Args.</param>
        public override void TextBox_IsEnabledChanged(Object sender, DependencyPropertyChangedEventArgs e)
        {

            decimal textValue;
            // Parsed up front so the general branch can stop on text that is not a decimal before
            // any Convert.ToDecimal call.
            bool isDecimalVal = Decimal.TryParse(Text, out textValue);

            if (T4TFeatureName == "ConfigID")
            {
                if (this.IsEnabled)
                {
                    // sender is this control, because the handler is subscribed to its own
                    // IsEnabledChanged.
                    TextBox t = (TextBox)sender;
                    var regex = new Regex("[^a-z0-9A-Z]");
                    if (regex.IsMatch(t.Text))
                    {
                        // Same replacement as in the other handlers. This event cannot be marked
                        // handled, so only the text, IsError and the border change.
                        t.Text = System.Text.RegularExpressions.Regex.Replace(t.Text, "[^a-z0-9A-Z]", "●");
                        IsError = true;
                        DisplayRedBorder(t);

                    }
                    else
                    {
                        this.ClearValue(TextBox.BorderBrushProperty);
                        IsError = false;
                    }
                }
                else
                {
                    this.ClearValue(TextBox.BorderBrushProperty);
                    IsError = false;
                }
            }
            else if (T4TFeatureName == "Location")
            {
                // The Location branch runs whether the box has just become enabled or disabled.
                if (IsTextNumeric(Text))
                {
                    // Numeric text that is not a decimal is left untouched when IsEnabled flips.
                    if (!string.IsNullOrEmpty(Text) && !isDecimalVal)
                    {
                        return;
                    }
                    if (!string.IsNullOrEmpty(Text))
                    {
                        if (Convert.ToDecimal(Text) > Convert.ToDecimal(MaxValue) || Convert.ToDecimal(Text) < Convert.ToDecimal(MinValue))
                        {
                            IsError = true;
                            DisplayRedBorder(this);
                        }
                        else
                        {
                            this.ClearValue(TextBox.BorderBrushProperty);
                            IsError = false;
                        }
                    }
                    else
                    {
                        this.ClearValue(TextBox.BorderBrushProperty);
                        IsError = false;
                    }
                }
                else
                {
                    IsError = true;
                    DisplayRedBorder(this);
                }
            }
            else
            {
                if (this.IsEnabled)
                {
                    // Empty text in an enabled box changes neither the flag nor the border here.
                    if (!string.IsNullOrEmpty(Text))
                    {
                        if (isDecimalVal == false)
                        {
                            return;
                        }

                        if (Convert.ToDecimal(Text) > Convert.ToDecimal(MaxValue) || Convert.ToDecimal(Text) < Convert.ToDecimal(MinValue))
                        {
                            // The off-value exception applies only while IsOffSupported is true.
                            // When it is false, an out-of-range value is flagged.
                            if (Convert.ToBoolean(IsOffSupported))
                            {
                                // With IsOffSupported true, an out-of-range value is flagged
                                // unless it equals OffValue. With Min 1, Max 100 and OffValue 0,
                                // "0" falls through to the PreviousValue check and "150" is
                                // flagged.
                                if (Convert.ToDecimal(Text) != Convert.ToDecimal(OffValue))
                                {
                                    // Besides flagging, this branch sets the red brush directly
                                    // and gives the box focus before returning.
                                    IsError = true;
                                    this.BorderBrush = new SolidColorBrush(Colors.Red);
                                    this.BorderThickness = new Thickness(1.05, 1.05, 1.05, 1.05);
                                    ((TextBox)sender).Focus();
                                    return;
                                }
                            }
                            else
                            {
                                // With IsOffSupported false, any out-of-range value is flagged,
                                // including one equal to OffValue.
                                IsError = true;
                                DisplayRedBorder(this);
                                return;
                            }
                        }

                        // Reached by in-range values and by an accepted off value; the
                        // PreviousValue rule can still flag either.
                        if (!string.IsNullOrEmpty(this.PreviousValue.ToString()) && Convert.ToDecimal(this.PreviousValue) < 255 && Convert.ToDecimal(this.Text) < Convert.ToDecimal(this.PreviousValue))
                        {
                            DisplayRedBorder(this);
                            IsError = true;
                        }
                        else
                        {
                            this.ClearValue(TextBox.BorderBrushProperty);
                            IsError = false;
                        }
                    }
                }
                else
                {
                    // Disabling the box always clears its flag and border.
                    this.ClearValue(TextBox.BorderBrushProperty);
                    IsError = false;
                }
            }

        }

        /// <summary>
        /// Handles the PreviewKeyDown event of the T4TTextBox control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Input.KeyEventArgs"/> instance containing the event data.</param>
        private void T4TTextBox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Everything below is inside a try block, so any exception during the check resets the
            // text to MinValue instead of escaping the key handler.
            TextBox txtBox = (TextBox)sender;
            try
            {
                if (T4TFeatureName == "Luminaire Info")
                {
                    // Enter is where "Luminaire Info" validates the whole value; other keys only
                    // check the digit being inserted.
                    if (e.Key == Key.Return)
                    {
                        // Non-numeric text gets a red border, and the Enter key is swallowed.
                        if (!IsTextNumeric(txtBox.Text))
                        {
                            txtBox.BorderBrush = new SolidColorBrush(Colors.Red);
                            txtBox.BorderThickness = new Thickness(1.05, 1.05, 1.05, 1.05);
                            e.Handled = true;
                            return;
                        }
                        else
                        {
                            // An out-of-range value on Enter is flagged and the key is swallowed.
                            if (Convert.ToDecimal(txtBox.Text) > Convert.ToDecimal(MaxValue) || Convert.ToDecimal(txtBox.Text) < Convert.ToDecimal(MinValue))
                            {
                                IsError = true;
                                this.BorderBrush = new SolidColorBrush(Colors.Red);
                                this.BorderThickness = new Thickness(1.05, 1.05, 1.05, 1.05);
                                e.Handled = true;
                                return;
                            }
                        }

                        // An accepted value clears the border, and Enter is left unhandled so it
                        // proceeds normally.
                        txtBox.ClearValue(TextBox.BorderBrushProperty);
                    }
                    else if (e.Key >= Key.D0 && e.Key <= Key.D9 || e.Key >= Key.NumPad0 && e.Key <= Key.NumPad9 || e.Key == Key.Space)
                    {

                        // Keys other than Enter, digits and Space are not filtered by this
                        // handler.
                        decimal val;
                        // The candidate text is the text before the selection, the key's last
                        // character, and the text after the selection. D7 and NumPad7 both end in
                        // "7", so with "12", caret 1 and no selection, pressing 5 tests "152".
                        // Space fails the added condition and is always swallowed.
                        if (Decimal.TryParse(txtBox.Text.Substring(0, txtBox.SelectionStart) + e.Key.ToString().Substring(e.Key.ToString().Length - 1) + txtBox.Text.Substring(txtBox.SelectionStart + txtBox.SelectionLength), out val) == true && e.Key != Key.Space)
                        {

                            decimal cVal = Convert.ToDecimal(txtBox.Text.Substring(0, txtBox.SelectionStart) + e.Key.ToString().Substring(e.Key.ToString().Length - 1) + txtBox.Text.Substring(txtBox.SelectionStart + txtBox.SelectionLength));

                            // The border shows whether the candidate is in range, but a value
                            // below MinValue is not blocked. With Min 10, typing "5" into an empty
                            // box is marked red yet allowed, so it can grow to "50".
                            if (cVal > Convert.ToDecimal(MaxValue) || cVal < Convert.ToDecimal(MinValue))
                            {
                                txtBox.BorderBrush = new SolidColorBrush(Colors.Red);
                                txtBox.BorderThickness = new Thickness(1.05, 1.05, 1.05, 1.05);

                            }
                            else
                            {
                                txtBox.ClearValue(TextBox.BorderBrushProperty);

                            }
                            // Only a candidate above MaxValue blocks the key. With Max 100, typing
                            // 1 after "10" would give "101", and the keystroke is swallowed.
                            if (cVal > Convert.ToDecimal(MaxValue))
                            {
                                e.Handled = true;
                            }
                        }
                        else
                        {
                            // A candidate that does not parse as a decimal, or a Space, never
                            // reaches the text.
                            e.Handled = true;
                        }

                    }

                }
            }
            catch
            {
                // The value reset to MinValue is formatted with decimal.ToString under the current
                // culture, and the border is cleared.
                txtBox.Text = Convert.ToDecimal(MinValue).ToString();
                txtBox.ClearValue(TextBox.BorderBrushProperty);
            }
        }

        /// <summary>
        /// Removes the character before the caret (the last one when the caret is at the start) and
        /// leaves the caret where it was removed. Setting Text re-enters TextChanged.
        /// </summary>
        private void RemoveCharacterBeforeCaret()
        {
            // The character at CaretIndex − 1 is removed when the caret is inside the text;
            // otherwise the last character is. For example, "12a" with the caret at 3 removes
            // index 2 and gives "12". Empty text would give index −1.
            int removeAt = this.CaretIndex > 0 && this.CaretIndex <= this.Text.Length ? this.CaretIndex - 1 : this.Text.Length - 1;
            // Assigning Text raises TextChanged again, and this is how the calling handlers repeat
            // the removal until the text is acceptable.
            this.Text = this.Text.Remove(removeAt, 1);
            if (this.Text.Count() > 0)
            {
                // Math.Min keeps the caret within the shortened text, leaving it where the removed
                // character stood.
                this.Select(Math.Min(removeAt, this.Text.Length), 0);
            }
        }
    }
}
