/*
 * Implements a WPF text box that accepts digits only, or in decimal mode one point with at most
 * four fractional digits, checks the text against MinValue and MaxValue, and commits the parsed
 * number to Value. OnApplyTemplate finds the inner "TxtBox" template part and attaches every
 * handler, so the handlers read and mark that inner box and depend on the template being applied
 * first. Keystrokes are filtered in PreviewKeyDown, PreviewTextInput and KeyDown. The text is
 * checked again on TextChanged, Loaded, KeyUp and enabling, and Value is written only on Return or
 * on leaving the box with valid, in-range text. Setting Value pushes formatted text into
 * DisplayValue through Converter, and the property callbacks raise bubbling routed events. For the
 * "TunableWhiteBasicMode" feature name, range checks run on the text passed through
 * ApplicationHelper.ConvertColourTemperatureValues and converted to an integer, while Value still
 * receives the number as typed.
 */
using Syrovio.Tuner4TRONIC.Common;
using System;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using Syrovio.Tuner4TRONIC.VM;
using System.Linq;

namespace Syrovio.Tuner4TRONIC.Controls
{
    /// <summary>
    /// Class to create customized control of type Textbox that has the functionality which is required for the application.
    /// (For reading only decimal values)
    /// </summary>
    public class T4TTextBoxForDecimal : T4TTextBoxBase
    {
        #region Properties

        /// <summary>
        /// The inner TextBox taken from the template in OnApplyTemplate. The handlers read its Text
        /// and selection and set its border, so none of them can do their work before the template
        /// has been applied.
        /// </summary>
        TextBox txtBox;

        /// <summary>
        /// Minimum value
        /// </summary>
        public static readonly DependencyProperty MinValueProperty = DependencyProperty.Register("MinValue", typeof(decimal), typeof(T4TTextBoxForDecimal));

        /// <summary>
        /// Maximum value
        /// </summary>
        public static readonly DependencyProperty MaxValueProperty = DependencyProperty.Register("MaxValue", typeof(decimal), typeof(T4TTextBoxForDecimal));

        public static readonly DependencyProperty PreviousValueProperty = DependencyProperty.Register("PreviousValue", typeof(decimal), typeof(T4TTextBoxForDecimal));

        /// <summary>
        /// Feature name
        /// </summary>
        public static readonly DependencyProperty T4TFeatureNameProperty = DependencyProperty.Register("T4TFeatureName", typeof(string), typeof(T4TTextBoxForDecimal), new FrameworkPropertyMetadata(string.Empty));

        

        /// <summary>
        /// TextChanged sets this flag when the text breaks the mode's pattern or, in decimal mode,
        /// is empty. WPF calls the change callback only when the value actually changes, and the
        /// callback then raises the bubbling IsError routed event with the old and new values. The
        /// coerce callback returns the value unchanged.
        /// </summary>
        public static readonly DependencyProperty IsErrorProperty = DependencyProperty.Register(
            "IsError", typeof(bool), typeof(T4TTextBoxForDecimal), new FrameworkPropertyMetadata(false,

            (DependencyObject obj, DependencyPropertyChangedEventArgs args) =>
            {
                var targetControl = (T4TTextBoxForDecimal)obj;
                var routedArgs = new RoutedPropertyChangedEventArgs<bool>((bool)args.OldValue, (bool)args.NewValue, IsErrorEvent);
                targetControl.RaiseEvent(routedArgs);
            },

             (DependencyObject element, object value) =>
             {
                 return (bool)value;
             }));

       

        /// <summary>
        /// Default off value
        /// </summary>
        public static readonly DependencyProperty OffValueProperty = DependencyProperty.Register("OffValue", typeof(decimal), typeof(T4TTextBoxForDecimal), new FrameworkPropertyMetadata(decimal.Zero,

            (DependencyObject obj, DependencyPropertyChangedEventArgs args) =>
            {
                // Reports each OffValue change as a bubbling OffValueChanged event carrying the
                // old and new decimal, so containers can react without binding to the property.
                var targetControl = (T4TTextBoxForDecimal)obj;
                var routedArgs = new RoutedPropertyChangedEventArgs<decimal>((decimal)args.OldValue, (decimal)args.NewValue, OffValueChangedEvent);
                targetControl.RaiseEvent(routedArgs);
            }));

        #region Event
        /// <summary>
        /// Event name
        /// </summary>
        public static readonly RoutedEvent OffValueChangedEvent = EventManager.RegisterRoutedEvent(
            "OffValueChanged", RoutingStrategy.Bubble, typeof(RoutedPropertyChangedEventHandler<decimal>), typeof(T4TTextBoxForDecimal));
        #endregion

        #region IsError
        /// <summary>
        /// Event name
        /// </summary>
        public static readonly RoutedEvent IsErrorEvent = EventManager.RegisterRoutedEvent(
            "IsError", RoutingStrategy.Bubble, typeof(RoutedPropertyChangedEventHandler<bool>), typeof(T4TTextBoxForDecimal));
        #endregion

        #region IDecimalValueSupportedProperty
        /// <summary>
        /// Raised from the IsDecimalValueSupported change callback. Markup handlers must use the
        /// registered name "IsDecimalValueSupportedValueChanged", which differs from the field
        /// name.
        /// </summary>
        public static readonly RoutedEvent IsDecimalSupportedValueChangedEvent = EventManager.RegisterRoutedEvent(
           "IsDecimalValueSupportedValueChanged", RoutingStrategy.Bubble, typeof(RoutedPropertyChangedEventHandler<bool>), typeof(T4TTextBoxForDecimal));

        /// <summary>
        /// Default value for the decimal support.
        /// </summary>
        public static readonly DependencyProperty IsDecimalValueSupportedProperty = DependencyProperty.Register(
            "IsDecimalValueSupported", typeof(bool), typeof(T4TTextBoxForDecimal), new FrameworkPropertyMetadata(true,

            (DependencyObject obj, DependencyPropertyChangedEventArgs args) =>
            {
                var targetControl = (T4TTextBoxForDecimal)obj;
                var routedArgs = new RoutedPropertyChangedEventArgs<bool>((bool)args.OldValue, (bool)args.NewValue, IsDecimalSupportedValueChangedEvent);
                targetControl.RaiseEvent(routedArgs);
            }));

        /// <summary>
        /// To check if the decimal value is supported or not.
        /// </summary>
        public bool IsDecimalValueSupported
        {
            // Defaults to true. It chooses the rules in KeyDown, TextChanged and PreviewTextInput:
            // true allows one point and up to four fractional digits, and false allows digits
            // only.
            get { return (bool)GetValue(IsDecimalValueSupportedProperty); }
            set { SetValue(IsDecimalValueSupportedProperty, value); }
        }
        #endregion

        #region Converter
        /// <summary>
        /// Backed by the base class's ConverterProperty. The Value change callback and the
        /// DisplayValue coercion both call it with the invariant culture, so it must be set before
        /// Value or a non-blank DisplayValue is assigned.
        /// </summary>
        public IValueConverter Converter
        {
            get { return (IValueConverter)GetValue(T4TTextBoxBase.ConverterProperty); }
            set { SetValue(T4TTextBoxBase.ConverterProperty, value); }
        }
        #endregion
        #region ValueProperty
        /// <summary>
        /// Event name
        /// </summary>
        public static readonly RoutedEvent ValueChangedEvent = EventManager.RegisterRoutedEvent("ValueChanged", RoutingStrategy.Bubble, typeof(RoutedPropertyChangedEventHandler<decimal>), typeof(T4TTextBoxForDecimal));

        /// <summary>
        /// Dependency property for displaying the value.
        /// </summary>
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register(
            "Value", typeof(decimal), typeof(T4TTextBoxForDecimal), new FrameworkPropertyMetadata(0M,
            (DependencyObject obj, DependencyPropertyChangedEventArgs args) =>
            {
                // A new Value is reported through ValueChanged and then formatted by Converter
                // into DisplayValue. DisplayValue follows Value, but setting DisplayValue does not
                // change Value.
                if (obj is T4TTextBoxForDecimal)
                {

                    var targetControl = obj as T4TTextBoxForDecimal;
                    var routedArgs = new RoutedPropertyChangedEventArgs<decimal>((decimal)args.OldValue, (decimal)args.NewValue, ValueChangedEvent);

                    targetControl.RaiseEvent(routedArgs);
                    // For example, setting Value to 12.5 passes 12.5 to Converter.Convert with
                    // string as the target type. The returned string, or null if the result is not
                    // a string, becomes DisplayValue and then goes through the DisplayValue
                    // coercion below, where null becomes an empty string.
                    targetControl.DisplayValue = targetControl.Converter.Convert((decimal)args.NewValue, typeof(string), null, CultureInfo.InvariantCulture) as string;
                }
            }, (DependencyObject obj, object value) =>
            {
                if (obj is T4TTextBoxForDecimal)
                {
                    // Coercion passes every value assigned to Value through Convert.ToDecimal.
                    return Convert.ToDecimal(value);
                }
                return null;
            }));
        #endregion

        #region DisplayValueProperty

        /// <summary>
        /// Dependency property for displaying the value.
        /// </summary>
        public static readonly DependencyProperty DisplayValueProperty = DependencyProperty.Register(
            "DisplayValue", typeof(string), typeof(T4TTextBoxForDecimal), new FrameworkPropertyMetadata("0",
            (DependencyObject obj, DependencyPropertyChangedEventArgs args) =>
            {
                if (obj is T4TTextBoxForDecimal)
                {
                    var targetControl = obj as T4TTextBoxForDecimal;
                    var routedArgs = new RoutedPropertyChangedEventArgs<string>(args.OldValue as string, args.NewValue as string, DisplayValueChangedEvent);

                    targetControl.RaiseEvent(routedArgs);
                }
            }, (DependencyObject obj, object value) =>
            {
                if (obj is T4TTextBoxForDecimal)
                {
                    var targetControl = obj as T4TTextBoxForDecimal;
                    // Null, empty or whitespace-only text coerces to an empty string without
                    // calling Converter.
                    if (string.IsNullOrWhiteSpace((string)value))
                        return string.Empty;
                    // Any other text makes a round trip: ConvertBack to a decimal, then Convert
                    // back to a string. DisplayValue therefore holds the converter's own
                    // formatting of the number, not the text as it was given.
                    var target = Convert.ToDecimal(targetControl.Converter.ConvertBack(value, typeof(decimal), null, CultureInfo.InvariantCulture));
                    return ((obj as T4TTextBoxForDecimal)).Converter.Convert(target, typeof(string), null, CultureInfo.InvariantCulture) as string;
                }
                return null;
            }));

        /// <summary>
        /// DisplayValue of type string
        /// </summary>
        public string DisplayValue
        {
            get
            {
                return GetValue(DisplayValueProperty) as string;
            }
            set
            {
                SetValue(DisplayValueProperty, value);
            }
        }
        #endregion ValueProperty

        #region Methods

        /// <summary>
        /// MinValue of type decimal
        /// </summary>
        public override decimal MinValue
        {
            // MinValueProperty is registered without metadata, so it defaults to 0. MaxValue also
            // defaults to 0, so only 0 passes the range checks until both are set.
            get
            {
                return (decimal)GetValue(MinValueProperty);
            }
            set
            {
                SetValue(MinValueProperty, value);
            }
        }

        /// <summary>
        /// MaxValue of type decimal
        /// </summary>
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

        /// <summary>
        /// PreviousValue of type decimal
        /// </summary>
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

        /// <summary>
        /// OffValue of type decimal
        /// </summary>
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

        /// <summary>
        /// T4TFeatureName of type string
        /// </summary>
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

        /// <summary>
        /// IsError of type bool
        /// </summary>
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

        #endregion

        #region Value

        /// <summary>
        /// The committed number. Within this control only Return in KeyDown and leaving focus set
        /// it, each after parsing and range checks, and its change callback then refreshes
        /// DisplayValue.
        /// </summary>
        public decimal Value
        {
            get { return (decimal)GetValue(ValueProperty); }
            set
            {
                SetValue(ValueProperty, value);
            }
        }
        #endregion

        #endregion

        #region Overriden Methods

        /// <summary>
        /// Overriding the base class method and assigning the events and values for controller properies
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // The lookup is by name and by type, so txtBox is null if the template has no TextBox
            // called TxtBox. Every handler attached below dereferences it.
            txtBox = Template.FindName("TxtBox", this) as TextBox;

            this.MouseDoubleClick += TextBox_MouseDoubleClick;
            this.GotKeyboardFocus += TextBox_GotKeyboardFocus;
            this.PreviewMouseLeftButtonDown += T4TTextBoxForDecimal_PreviewMouseLeftButtonDown;
            this.TextChanged += TextBox_Textchanged;
            this.Loaded += TextBox_Loaded;
            this.IsEnabledChanged += TextBox_IsEnabledChanged;
            this.PreviewLostKeyboardFocus += TextBox_PreviewLostKeyboardFocus;
            this.GotFocus += TextBox_GotFocus;
            this.KeyDown += TextBox_KeyDown;
            this.KeyUp += TextBoxForDecimal_KeyUp;
            this.PreviewTextInput += TxtBox_PreviewTextInput;
            this.PreviewKeyDown += TxtBox_PreviewKeyDown;

            // These appearance values are set in code after the template is applied, so a Height,
            // Width, font or content alignment given in markup is overwritten.
            this.FontFamily = new FontFamily("Lucida Console");
            this.HorizontalContentAlignment = HorizontalAlignment.Left;
            this.VerticalContentAlignment = VerticalAlignment.Center;
            this.Height = 30;
            this.Width = 60;
        }

        public override void TextBox_GotFocus(object sender, RoutedEventArgs e)
        {
        }

        public override void TextBox_IsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // A disabled box never shows the red border. Enabling runs the range check again on
            // the current text.
            if (!IsEnabled)
            {
                txtBox.ClearValue(Border.BorderBrushProperty);
            }
            else
            {
                // This range check needs txtBox.Text to parse as a decimal. Empty or unparseable
                // text skips it and clears the border.
                decimal enabledValue;
                if (decimal.TryParse(txtBox.Text, NumberStyles.Number, CultureInfo.InvariantCulture, out enabledValue) && (enabledValue < Convert.ToDecimal(MinValue) || enabledValue > Convert.ToDecimal(MaxValue)))
                {
                    DisplayRedBorder(txtBox);
                }
                else
                {
                    txtBox.ClearValue(Border.BorderBrushProperty);
                }
            }
        }

        /// <summary>
        /// Method for keydown functionality with validation to allow only decimal values
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public override void TextBox_KeyDown(object sender, KeyEventArgs e)
        {
            // result records whether the whole current text, before this key, fits the mode's
            // pattern. The Return branch refuses to commit when it is false.
            bool result;
            // val is the sender's text. It is used only for the TunableWhiteBasicMode conversion
            // on Return.
            var val = ((TextBox)(sender)).Text;

            if (IsDecimalValueSupported)
            {
                // Anchored pattern of digits with an optional point followed by digits. "", "12."
                // and ".5" match, and "1.2.3" does not.
                var regex = new Regex(@"^[0-9]*(?:\.[0-9]*)?$");
                result = regex.IsMatch(txtBox.Text);

                // A second point is refused. When the text already holds one, a main-keyboard or
                // keypad period key is swallowed and the box turns red.
                if (txtBox.Text.Contains(".") && (e.Key == Key.Decimal || e.Key == Key.OemPeriod))
                {
                    DisplayRedBorder(txtBox);
                    e.Handled = true;
                    return;
                }
            }
            else
            {
                // This pattern is not anchored, so it only needs at least one digit somewhere in
                // the text: "1a" matches, and "" does not.
                var regex = new Regex(@"[0-9]+");
                result = regex.IsMatch(txtBox.Text);
            }

            // Return commits. The text must fit the pattern and parse with the invariant culture,
            // and the value must then lie in the range. Any failure marks the box red, swallows
            // the key and leaves Value unchanged.
            if (e.Key == System.Windows.Input.Key.Return)
            {
                if (T4TFeatureName == "TunableWhiteBasicMode")
                {
                    val = Convert.ToInt32(ApplicationHelper.Instance.ConvertColourTemperatureValues(val)).ToString();
                }
                decimal enteredValue;
                if (result == false || !decimal.TryParse(txtBox.Text, NumberStyles.Number, CultureInfo.InvariantCulture, out enteredValue))
                {
                    DisplayRedBorder(txtBox);
                    e.Handled = true;
                    return;
                }

                // For TunableWhiteBasicMode the range is checked on the converted integer, but
                // Value below still receives the number parsed from the text.
                var checkedValue = T4TFeatureName == "TunableWhiteBasicMode" ? Convert.ToDecimal(val, CultureInfo.InvariantCulture) : enteredValue;
                if (checkedValue > Convert.ToDecimal(MaxValue) || checkedValue < Convert.ToDecimal(MinValue))
                {
                    DisplayRedBorder(txtBox);
                    e.Handled = true;
                    return;
                }

                txtBox.ClearValue(Border.BorderBrushProperty);
                // For example, with MinValue 0 and MaxValue 100, Return on "42.5" sets Value to
                // 42.5, and "150" stops at the range check above. Execution then continues, and in
                // integer mode the final else marks the Return key handled.
                Value = enteredValue;
            }

            if (IsDecimalValueSupported)
            {
                // For digit keys, the text the box would hold once this key replaces the selection
                // is built and checked before the key is applied.
                if ((e.Key >= Key.D0 && e.Key <= Key.D9) || (e.Key >= Key.NumPad0 && e.Key <= Key.NumPad9))
                {
                    // The digit is the last character of the key name, since the substring starts
                    // one before the end and has length 1: "D7" gives "7" and "NumPad3" gives "3".
                    var value = e.Key.ToString().Substring(e.Key.ToString().Length - 1, e.Key.ToString().Length - (e.Key.ToString().Length - 1));
                    // The same predicted text, read as a decimal. With text "12.3", the caret at
                    // the end and no selection, pressing D4 gives 12.34.
                    var target = Convert.ToDecimal(txtBox.Text.Substring(0, txtBox.SelectionStart) + e.Key.ToString().Substring(e.Key.ToString().Length - 1) + txtBox.Text.Substring(txtBox.SelectionStart + txtBox.SelectionLength), CultureInfo.InvariantCulture);
                    if(T4TFeatureName== "TunableWhiteBasicMode")
                    {
                        target = Convert.ToInt32(ApplicationHelper.Instance.ConvertColourTemperatureValues(target.ToString()));
                    }
                    // A value inside the range clears the red border. A value below MinValue
                    // leaves the border as it was and still lets the key through, so a number can
                    // be built digit by digit, for example typing "1" on the way to 15 when
                    // MinValue is 10.
                    if (!(target > Convert.ToDecimal(MaxValue)) && !(target < Convert.ToDecimal(MinValue)))
                    {
                        txtBox.ClearValue(Border.BorderBrushProperty);
                    }

                    // Above MaxValue the keystroke is swallowed, so a digit that would push the
                    // number past the maximum is not inserted. The fraction check below still
                    // runs.
                    if (target > Convert.ToDecimal(MaxValue))
                    {
                        e.Handled = true;
                    }


                    int selectionStart = txtBox.SelectionStart;
                    int selectionEnd = txtBox.SelectionStart + txtBox.SelectionLength;


                    string displayedValueAfterKeyDown = txtBox.Text.Substring(0, selectionStart) + value + txtBox.Text.Substring(selectionEnd);
                    string[] displayedValueCompartments = displayedValueAfterKeyDown.Split('.');
                    if (displayedValueCompartments.Length > 1)
                    {
                        // A fractional part longer than four digits is refused. With "1.2345" and
                        // the caret at the end, pressing 6 gives "1.23456", whose fraction has
                        // five digits, so the key is swallowed.
                        if (displayedValueCompartments[1].Length > 4 || displayedValueCompartments.Length > 4)
                        {
                            e.Handled = true;
                            return;
                        }
                    }
                }
            }

            else
            {
                if ((e.Key >= Key.D0 && e.Key <= Key.D9) || (e.Key >= Key.NumPad0 && e.Key <= Key.NumPad9))
                {
                    decimal result1;
                    // This TryParse uses the current culture, unlike the invariant parsing
                    // elsewhere. If the predicted text fails to parse, the key is swallowed.
                    if (decimal.TryParse((txtBox.Text.Substring(0, txtBox.SelectionStart) + e.Key.ToString().Substring(e.Key.ToString().Length - 1) + txtBox.Text.Substring(txtBox.SelectionStart + txtBox.SelectionLength)), out result1))
                    {
                        var target = Convert.ToDecimal(txtBox.Text.Substring(0, txtBox.SelectionStart) + e.Key.ToString().Substring(e.Key.ToString().Length - 1) + txtBox.Text.Substring(txtBox.SelectionStart + txtBox.SelectionLength));
                        if (T4TFeatureName == "TunableWhiteBasicMode")
                        {
                            target =Convert.ToInt32( ApplicationHelper.Instance.ConvertColourTemperatureValues(target.ToString()));
                        }
                         if (target > Convert.ToDecimal(MaxValue) || target < Convert.ToDecimal(MinValue))
                        {
                            DisplayRedBorder(txtBox);
                        }
                        else
                        {
                            txtBox.ClearValue(Border.BorderBrushProperty);
                        }
                        // Above MaxValue the key is swallowed, except for TunableWhiteBasicMode,
                        // where the digit is still inserted and only the red border shows the
                        // problem.
                        if (target > Convert.ToDecimal(MaxValue) && T4TFeatureName != "TunableWhiteBasicMode")
                        {
                            e.Handled = true;
                            return;
                        }
                    }
                    else
                    {
                        e.Handled = true;
                        return;
                    }
                }
                else
                {
                    // In integer mode every non-digit key reaching KeyDown is marked handled here,
                    // Return included after its commit above has run.
                    e.Handled = true;
                }
                
            }
        }

        /// <summary>
        /// Method to assign the min and max values , value and validate the general requirements for the event when Loaded
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public override void TextBox_Loaded(object sender, RoutedEventArgs e)
        {
            // For TunableWhiteBasicMode the initial text is converted before the range check, and
            // the converted value is the one compared.
            var currentVal = txtBox.Text;
            if (T4TFeatureName == "TunableWhiteBasicMode")
            {
                 currentVal = Convert.ToInt32(ApplicationHelper.Instance.ConvertColourTemperatureValues(currentVal)).ToString();
            }
            // Checks the text once, when the control loads. Non-empty text must read as an
            // invariant-culture decimal, and a value outside the range shows red. Empty, in-range
            // or disabled text clears the border.
            if (IsEnabled)
            {
                if (!string.IsNullOrEmpty(currentVal))
                {
                    if ((Convert.ToDecimal(currentVal, CultureInfo.InvariantCulture)) < Convert.ToDecimal(MinValue) || (Convert.ToDecimal(currentVal, CultureInfo.InvariantCulture)) > Convert.ToDecimal(MaxValue))
                    {
                        DisplayRedBorder(txtBox);
                        e.Handled = true;
                        return;
                    }
                }
                txtBox.ClearValue(Border.BorderBrushProperty);
            }
            else
            {
                txtBox.ClearValue(Border.BorderBrushProperty);
            }
        }

        /// <summary>
        /// Method to assign the values to the controlproperties while the Lost focus from the control
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public override void TextBox_PreviewLostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            // currentVal is used for the range check, while enteredValue, parsed from the raw
            // text, is what gets committed. For other feature names both come from the same text.
            var currentVal = txtBox.Text;
            if (T4TFeatureName == "TunableWhiteBasicMode")
            {
                currentVal = Convert.ToInt32(ApplicationHelper.Instance.ConvertColourTemperatureValues(txtBox.Text)).ToString();
            }
            // In WPF, handling PreviewLostKeyboardFocus cancels the focus change. Empty or
            // unparseable text therefore keeps focus in the box, marked red.
            decimal enteredValue;
            if (!decimal.TryParse(txtBox.Text, NumberStyles.Number, CultureInfo.InvariantCulture, out enteredValue))
            {
                DisplayRedBorder(txtBox);
                e.Handled = true;
                return;
            }

            else
            {
                txtBox.ClearValue(Border.BorderBrushProperty);
            }
            if (!string.IsNullOrEmpty(currentVal))
            {
                // A value out of range also cancels the focus change. For example, with MaxValue
                // 100, tabbing away from "120" keeps focus in the box, and Value keeps its old
                // number.
                if ((Convert.ToDecimal(currentVal, CultureInfo.InvariantCulture)) < Convert.ToDecimal(MinValue) || (Convert.ToDecimal(currentVal, CultureInfo.InvariantCulture)) > Convert.ToDecimal(MaxValue))
                {
                    DisplayRedBorder(txtBox);
                    e.Handled = true;
                    return;
                }
            }
            // Value is assigned only after the range check above passes.
            Value = enteredValue;
        }

        /// <summary>
        /// Method to call while on Text change of the control for the general functionalities
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public override void TextBox_Textchanged(object sender, RoutedEventArgs e)
        {
            // Checks each text change of an enabled box. The error state is set through IsError
            // and the red BorderBrush of this control itself, not of txtBox.
            if (IsEnabled)
            {
                if (IsDecimalValueSupported)
                {
                    // Decimal mode checks only the shape of the text here, not the range: "3." and
                    // ".5" pass, and "1..2" fails.
                    var regex = new Regex(@"^[0-9]*(?:\.[0-9]*)?$");
                    if (!regex.IsMatch(txtBox.Text))
                    {
                        IsError = true;
                        BorderBrush = new SolidColorBrush(Colors.Red);
                        e.Handled = true;
                    }
                    else
                    {
                        ClearValue(Border.BorderBrushProperty);
                        IsError = false;
                    }

                    // Empty text is an error in decimal mode even though the pattern above accepts
                    // it. This check runs after the pattern and overrides its IsError = false.
                    if (string.IsNullOrEmpty(txtBox.Text))
                    {
                        IsError = true;
                        BorderBrush = new SolidColorBrush(Colors.Red);
                        e.Handled = true;
                        return;
                    }
                }
                else
                {
                    // Anchored, so this matches only when the text is made of digits alone. For
                    // example "1a" does not match.
                    var regex = new Regex(@"^[0-9]+$");
                    if (!regex.IsMatch(txtBox.Text))
                    {
                        IsError = true;
                        BorderBrush = new SolidColorBrush(Colors.Red);
                        e.Handled = true;
                    }
                    else
                    {
                        if (!string.IsNullOrEmpty(txtBox.Text))
                        {
                            // Range check on integer text. Out-of-range text marks the inner box
                            // red through DisplayRedBorder, and this branch itself does not change
                            // IsError.
                            if (Convert.ToDecimal(txtBox.Text) < Convert.ToDecimal(MinValue) || Convert.ToDecimal(txtBox.Text) > Convert.ToDecimal(MaxValue))
                            {
                                DisplayRedBorder(txtBox);
                            }
                            else
                            {
                                ClearValue(Border.BorderBrushProperty);
                                IsError = false;
                            }
                        }
                        else
                        {
                            ClearValue(Border.BorderBrushProperty);
                            IsError = false;
                        }
                    }
                    // For TunableWhiteBasicMode the converted value gets its own range check after
                    // the pattern check.
                    if (T4TFeatureName == "TunableWhiteBasicMode")
                    {
                         var currentVal = Convert.ToInt32(ApplicationHelper.Instance.ConvertColourTemperatureValues(txtBox.Text));
                        if (!string.IsNullOrEmpty(txtBox.Text) && (currentVal < Convert.ToDecimal (MinValue)|| currentVal > Convert.ToDecimal(MaxValue)))
                        {
                            DisplayRedBorder(txtBox);
                            return;
                        }
                    }
                }
            }
            else
            {
                // In a disabled box each text change clears the border and resets IsError.
                ClearValue(Border.BorderBrushProperty);
                IsError = false;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Method to call if KeyUp is initiated for the control
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TextBoxForDecimal_KeyUp(object sender, KeyEventArgs e)
        {
            var currentVal = txtBox.Text;
            if (T4TFeatureName == "TunableWhiteBasicMode")
            {
                currentVal = Convert.ToInt32(ApplicationHelper.Instance.ConvertColourTemperatureValues(currentVal)).ToString();
            }
            // Any exception from the conversions or comparisons inside this block is caught below.
            try
            {
                if (e.Key == System.Windows.Input.Key.Return || e.Key == System.Windows.Input.Key.Return)
                {
                    if (!string.IsNullOrEmpty(currentVal))
                    {
                        if ((Convert.ToDecimal(currentVal, CultureInfo.InvariantCulture)) < Convert.ToDecimal(MinValue) || (Convert.ToDecimal(currentVal, CultureInfo.InvariantCulture)) > Convert.ToDecimal(MaxValue))
                        {
                            DisplayRedBorder(txtBox);
                            e.Handled = true;
                            return;
                        }
                    }
                }
                // Space is stopped in PreviewKeyDown before it reaches the text, yet its key-up
                // still arrives here and marks the box red.
                if (e.Key == System.Windows.Input.Key.Space)
                {
                    DisplayRedBorder(txtBox);
                    e.Handled = true;
                }
            }
            catch
            {
                // Recovery sets the text to MinValue in invariant format and clears the border.
                // For example, MinValue 2.5 gives "2.5", and the new text raises TextChanged
                // again.
                txtBox.Text = MinValue.ToString(CultureInfo.InvariantCulture);
                txtBox.ClearValue(Border.BorderBrushProperty);
            }
        }

        /// <summary>
        /// Method to Preview the KeyDown functionality for the controlproperty
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TxtBox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Ctrl+X is swallowed before the text box handles it, so keyboard cut does nothing.
            // Other key combinations pass this handler.
            if ((Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control && e.Key == Key.X)
            {
                e.Handled = true;
            }
            // Space is stopped here, before the text box would insert it.
            if (e.Key == System.Windows.Input.Key.Space)
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Event handler for PreviewTextInput to find out the validation checks and functionalities for the control
        /// </summary>
        private void TxtBox_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {

            // Whitespace-only input passes this handler without being marked. A typed space has
            // already been stopped in PreviewKeyDown.
            if (!string.IsNullOrWhiteSpace(e.Text))
            {
                if (IsDecimalValueSupported)
                {
                    // Decimal mode accepts one character that is numeric, or a point.
                    // Convert.ToChar expects the input to be exactly one character.
                    if (Char.IsNumber(Convert.ToChar(e.Text)) || e.Text == ".")
                    {
                        e.Handled = false;
                    }
                    else
                    {
                        e.Handled = true;
                    }
                }
                else
                {
                    // Integer mode tests only the last character of the input, so any input ending
                    // in a digit passes here.
                    if (!char.IsDigit(e.Text, e.Text.Length - 1))
                    {
                        e.Handled = true;
                    }
                }
            }
        }

        private void T4TTextBoxForDecimal_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // The first click into an unfocused box is consumed. Instead, the part after the point
            // is selected and the inner box is focused. Clicks while it already has focus behave
            // normally.
            if (!txtBox.IsKeyboardFocusWithin)
            {
                e.Handled = true;
                // With "12.345", IndexOf gives 2, so the selection starts at 3 with length 6 - 2 -
                // 1 = 3 and selects "345". With no point, IndexOf is -1, so the whole text is
                // selected.
                txtBox.Select((txtBox.Text.IndexOf('.') + 1), txtBox.Text.Length - txtBox.Text.IndexOf('.')-1);
                txtBox.Focus();
            }
        }

        #endregion Methods
    }
}
