/*
 * A WPF numeric entry control for a decimal value, built around the Value dependency property. Its
 * coercion snaps a requested number to the nearest DataList entry when a list is set and writes
 * the result into TxtBox. Its change callback raises ValueChanged and derives DisplayValue through
 * Converter. The template's TextBox filters keystrokes and pastes, then settles Value on Enter or
 * focus loss, either by snapping to the list or by moving the text to the nearer of MinimalValue
 * and MaximalValue, and it paints a red border for -1 (the default, shown as blank) or for
 * out-of-range text. IncreaseCommand and DecreaseCommand are bound to the Up and Down keys and
 * used by the mouse wheel; they step to the neighbouring list entry or by SmallIncrement, while
 * the static previousValue, shared by every instance, refills blank text.
 */
using Syrovio.Tools.Logging;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;

namespace Syrovio.TUNER4TRONIC.UI.Controls
{
    /// <summary>
    /// Only the part named TxtBox gets input handling. Body is only stored, and until
    /// OnApplyTemplate runs the control works on a TextBox it creates itself.
    /// </summary>
    [TemplatePart(Name = "Main", Type = typeof(Border))]
    [TemplatePart(Name = "Body", Type = typeof(ContentControl))]
    [TemplatePart(Name = "TxtBox", Type = typeof(TextBox))]
    public class DimLevelPicker : Control, INotifyPropertyChanged
    {
        #region Fields

        /// <summary>
        /// Each of these bubbling routed events is raised by the change callback of the matching
        /// dependency property below, carrying the old and new values. The registered names are
        /// what XAML handlers use, for example MinimumChanged for the minimal value.
        /// </summary>
        public static readonly RoutedEvent ValueChangedEvent = EventManager.RegisterRoutedEvent("ValueChanged",
            RoutingStrategy.Bubble, typeof(RoutedPropertyChangedEventHandler<decimal>), typeof(DimLevelPicker));

        public static readonly RoutedEvent DisplayValueChangedEvent = EventManager.RegisterRoutedEvent("DisplayValueChanged",
            RoutingStrategy.Bubble, typeof(RoutedPropertyChangedEventHandler<string>), typeof(DimLevelPicker));

        public static readonly RoutedEvent SmallIncrementChangedEvent = EventManager.RegisterRoutedEvent("SmallIncrementChanged",
            RoutingStrategy.Bubble, typeof(RoutedPropertyChangedEventHandler<decimal>), typeof(DimLevelPicker));

        public static readonly RoutedEvent LargeIncrementChangedEvent = EventManager.RegisterRoutedEvent("LargeIncrementChanged",
            RoutingStrategy.Bubble, typeof(RoutedPropertyChangedEventHandler<decimal>), typeof(DimLevelPicker));

        public static readonly RoutedEvent MinimalValueChangedEvent = EventManager.RegisterRoutedEvent("MinimumChanged",
            RoutingStrategy.Bubble, typeof(RoutedPropertyChangedEventHandler<decimal>), typeof(DimLevelPicker));

        public static readonly RoutedEvent MinimumWarningValueChangedEvent = EventManager.RegisterRoutedEvent("MinimumWarningChanged",
            RoutingStrategy.Bubble, typeof(RoutedPropertyChangedEventHandler<decimal>), typeof(DimLevelPicker));

        public static readonly RoutedEvent MaximalValueChangedEvent = EventManager.RegisterRoutedEvent("MaximumChanged",
            RoutingStrategy.Bubble, typeof(RoutedPropertyChangedEventHandler<decimal>), typeof(DimLevelPicker));

        public static readonly RoutedEvent ConverterChangedEvent = EventManager.RegisterRoutedEvent("ConverterChanged",
            RoutingStrategy.Bubble, typeof(RoutedPropertyChangedEventHandler<IValueConverter>), typeof(DimLevelPicker));

        public static readonly RoutedEvent DataListValueChangedEvent = EventManager.RegisterRoutedEvent("DataListValueChanged",
            RoutingStrategy.Bubble, typeof(RoutedPropertyChangedEventHandler<List<double>>), typeof(DimLevelPicker));

        // Using a DependencyProperty as the backing store for Value.
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register("Value", typeof(decimal), typeof(DimLevelPicker),
            new FrameworkPropertyMetadata(decimal.MinusOne,
            (obj, args) =>
            {
                if (obj is DimLevelPicker)
                {
                    DimLevelPicker nicCntrl = (obj as DimLevelPicker);
                    // The boxed old and new values are converted to decimal so the routed event
                    // carries typed values.
                    RoutedPropertyChangedEventArgs<decimal> newArgs = new RoutedPropertyChangedEventArgs<decimal>(
                        Convert.ToDecimal(args.OldValue), Convert.ToDecimal(args.NewValue), ValueChangedEvent);
                    nicCntrl.RaiseEvent(newArgs);
                    // DisplayValue always follows Value through Converter with the invariant
                    // culture. Assigning it runs the DisplayValue coercion, which converts the
                    // string back and forth once more.
                    nicCntrl.DisplayValue = nicCntrl.Converter.Convert(Convert.ToDecimal(args.NewValue), typeof(string), null, CultureInfo.InvariantCulture) as string;
                }
            },
            (obj, value) =>
            {
                if (obj is DimLevelPicker)
                {
                    decimal displayValueConverted;
                    // The parsed number is not used below; a DisplayValue that does not parse
                    // simply leaves the result at zero.
                    decimal.TryParse((obj as DimLevelPicker).DisplayValue, out displayValueConverted);

                    decimal newValue = Convert.ToDecimal(value);
                    // previousValue is static, so the requested value is recorded for every
                    // picker, and it is recorded before snapping: a request of 24 stores "24" even
                    // when the list turns it into 20.
                    previousValue = Convert.ToString(newValue);
                    // -1 is the default and means "no value": the text box is blanked and no
                    // snapping happens, so -1 survives even when a list is set.
                    if (newValue == decimal.MinusOne)
                    {
                        (obj as DimLevelPicker).TxtBox.Text = string.Empty;
                    }

                    else if ((obj as DimLevelPicker).DataList.Count > 0)
                    {
                        // Picks the entry with the smallest distance; OrderBy is stable, so a tie
                        // goes to the earlier entry. Example with DataList {10, 20, 30}: 24 gives
                        // distances 14, 4, 6 and becomes 20, while 25 ties 20 and 30 and becomes
                        // 20. An entry outside decimal range throws OverflowException here.
                        newValue = (Convert.ToDecimal((obj as DimLevelPicker).DataList.OrderBy(item => Math.Abs((double)newValue - item)).First()));
                        (obj as DimLevelPicker).TxtBox.ClearValue(Border.BorderBrushProperty);
                    }
                    // After any set other than -1 the text shows the coerced value, so the text
                    // box and Value agree right after assignment.
                    if (newValue != decimal.MinusOne)
                    {
                        (obj as DimLevelPicker).TxtBox.Text = newValue.ToString();
                    }
                    // The returned value, not the requested one, is what Value stores and what
                    // ValueChanged reports.
                    return newValue;
                }
                // Reached only if the property is set on an object other than a DimLevelPicker.
                throw new NotSupportedException();
            }));

        // Using a DependencyProperty as the backing store for DisplayValue.
        public static readonly DependencyProperty DisplayValueProperty = DependencyProperty.Register("DisplayValue", typeof(string), typeof(DimLevelPicker),
            new FrameworkPropertyMetadata("0",
            (obj, args) =>
            {
                if (obj is DimLevelPicker)
                {
                    DimLevelPicker nicCntrl = (obj as DimLevelPicker);
                    // Raised with the strings as they are after coercion.
                    RoutedPropertyChangedEventArgs<string> newArgs = new RoutedPropertyChangedEventArgs<string>(
                        (args.OldValue as string), (args.NewValue as string), DisplayValueChangedEvent);
                    nicCntrl.RaiseEvent(newArgs);
                }
            },
            (obj, value) =>
            {
                if (obj is DimLevelPicker)
                {

                    DimLevelPicker dimLvlPicker = (obj as DimLevelPicker);

                    if (string.IsNullOrWhiteSpace((string)value))
                    {
                        // A blank display string falls back to the last recorded value, which may
                        // be empty itself; NullConverter then reads it as "0".
                        value = previousValue;
                    }

                    // Round-trips through the converter to normalise the text. With NullConverter,
                    // "007" becomes decimal 7 and is stored as "7". A string that ChangeType
                    // cannot parse throws here.
                    decimal valueTobeSet = Convert.ToDecimal(
                        dimLvlPicker.Converter.ConvertBack(value, typeof(decimal), null, CultureInfo.InvariantCulture));

                    // The coerced string comes from Converter.Convert, so a custom converter
                    // decides the final display format.
                    return (obj as DimLevelPicker).Converter.Convert(valueTobeSet, typeof(string), null, CultureInfo.InvariantCulture) as string;
                }
                throw new NotSupportedException();
            }));

        // Using a DependencyProperty as the backing store for SmallIncrement.
        public static readonly DependencyProperty SmallIncrementProperty = DependencyProperty.Register("SmallIncrement",
            typeof(decimal), typeof(DimLevelPicker),
            new FrameworkPropertyMetadata(decimal.One,
            (obj, args) =>
            {
                DimLevelPicker nicCntrl = (obj as DimLevelPicker);
                RoutedPropertyChangedEventArgs<decimal> newArgs = new RoutedPropertyChangedEventArgs<decimal>(
                    Convert.ToDecimal(args.OldValue), Convert.ToDecimal(args.NewValue), SmallIncrementChangedEvent);
                nicCntrl.RaiseEvent(newArgs);
            },
            (element, value) =>
            {
                decimal val = Convert.ToDecimal(value);
                // An increment can never exceed MaximalValue. For example, with the maximum at
                // 100, setting LargeIncrement to 250 stores 100. Changing MaximalValue later does
                // not re-coerce an increment already stored.
                val = Math.Min((element as DimLevelPicker).MaximalValue, val);
                return val;
            }));

        // Using a DependencyProperty as the backing store for LargeIncrement.
        public static readonly DependencyProperty LargeIncrementProperty = DependencyProperty.Register("LargeIncrement",
            typeof(decimal), typeof(DimLevelPicker),
            new FrameworkPropertyMetadata(new decimal(5),
            (obj, args) =>
            {
                DimLevelPicker nicCntrl = (obj as DimLevelPicker);
                RoutedPropertyChangedEventArgs<decimal> newArgs = new RoutedPropertyChangedEventArgs<decimal>(
                    Convert.ToDecimal(args.OldValue), Convert.ToDecimal(args.NewValue), LargeIncrementChangedEvent);
                nicCntrl.RaiseEvent(newArgs);
            },
            (element, value) =>
            {
                decimal val = Convert.ToDecimal(value);
                // Same clamp as SmallIncrement: the largest allowed step is MaximalValue.
                val = Math.Min((element as DimLevelPicker).MaximalValue, val);
                return val;
            }));

        // Using a DependencyProperty as the backing store for Minimum.
        public static readonly DependencyProperty MinimumProperty = DependencyProperty.Register("MinimalValue",
            typeof(decimal), typeof(DimLevelPicker),
            new FrameworkPropertyMetadata(decimal.Zero,
            (obj, args) =>
            {
                DimLevelPicker nicCntrl = (DimLevelPicker)obj;
                RoutedPropertyChangedEventArgs<decimal> newArgs = new RoutedPropertyChangedEventArgs<decimal>(
                    Convert.ToDecimal(args.OldValue), Convert.ToDecimal(args.NewValue), MinimalValueChangedEvent);
                nicCntrl.RaiseEvent(newArgs);
                // A new bound can move the current Value in or out of range, so the border and the
                // equal-bounds disabling are re-evaluated.
                nicCntrl.ValidateRangeIfControlIsEnabled();
            },
            (element, value) =>
            {
                decimal val = Convert.ToDecimal(value);
                // The minimum is clamped so it never exceeds the current maximum; with
                // MaximalValue 100, asking for 150 stores 100.
                val = Math.Min((element as DimLevelPicker).MaximalValue, val);
                return val;
            }));

        // Using a DependencyProperty as the backing store for Maximum.
        public static readonly DependencyProperty MaximumProperty = DependencyProperty.Register("MaximalValue",
            typeof(decimal), typeof(DimLevelPicker),
            new FrameworkPropertyMetadata(new decimal(100),
            (obj, args) =>
            {
                DimLevelPicker nicCntrl = (DimLevelPicker)obj;
                RoutedPropertyChangedEventArgs<decimal> newArgs = new RoutedPropertyChangedEventArgs<decimal>(
                    Convert.ToDecimal(args.OldValue), Convert.ToDecimal(args.NewValue), MaximalValueChangedEvent);
                nicCntrl.RaiseEvent(newArgs);
                // Same re-evaluation as for the minimum, since the valid range has changed.
                nicCntrl.ValidateRangeIfControlIsEnabled();
            },
            (element, value) =>
            {
                decimal val = Convert.ToDecimal(value);
                // Mirror of the minimum's clamp: the maximum is raised to at least MinimalValue,
                // so setting 10 while the minimum is 20 stores 20.
                val = Math.Max((element as DimLevelPicker).MinimalValue, val);
                return val;
            }));

        // Using a DependencyProperty as the backing store for Converter.
        public static readonly DependencyProperty ConverterProperty = DependencyProperty.Register("Converter", typeof(IValueConverter), typeof(DimLevelPicker),
            new PropertyMetadata(new NullConverter(),
            (obj, args) =>
            {
                DimLevelPicker nicCntrl = (DimLevelPicker)obj;
                RoutedPropertyChangedEventArgs<IValueConverter> newArgs = new RoutedPropertyChangedEventArgs<IValueConverter>(
                    (IValueConverter)args.OldValue, (IValueConverter)args.NewValue, ConverterChangedEvent);
                nicCntrl.RaiseEvent(newArgs);
            }));

        /// <summary>
        /// The dependency property has no default, and the CLR DataList accessor reads a private
        /// field instead of this property. The change callback copies each new list into that
        /// field, so bound lists reach the control, but setting the CLR property does not update
        /// this property.
        /// </summary>
        public static readonly DependencyProperty DataListProperty = DependencyProperty.Register("DataList",
            typeof(List<double>), typeof(DimLevelPicker),
            new FrameworkPropertyMetadata(new PropertyChangedCallback(
                (obj, args) =>
                {
                    DimLevelPicker nicCntrl = (DimLevelPicker)obj;
                    RoutedPropertyChangedEventArgs<List<double>> newArgs = new RoutedPropertyChangedEventArgs<List<double>>(
                        (List<double>)args.OldValue, (List<double>)args.NewValue, DataListValueChangedEvent);
                    // Copies the list into the field that the coercion, commands and focus
                    // handlers read.
                    nicCntrl.DataList = newArgs.NewValue;
                    nicCntrl.RaiseEvent(newArgs);
                }),
            new CoerceValueCallback((element, value) =>
            {
                // Passes the list through unchanged, including null; the CLR getter later replaces
                // a null field with an empty list.
                return (List<double>)value;
            })));

        /// <summary>
        /// Created on first access of IncreaseCommand, which also registers its class binding and
        /// key gesture.
        /// </summary>
        private static System.Windows.Input.RoutedCommand increaseCommand;

        private static System.Windows.Input.RoutedCommand decreaseCommand;

        private static readonly decimal MinValue = decimal.MinusOne;

        /// <summary>
        /// Static, so one value is shared by every DimLevelPicker. It is written by Value coercion,
        /// Enter and LostFocus, and read to refill blank text.
        /// </summary>
        private static string previousValue = string.Empty;

        /// <summary>
        /// The time duration in which it is assumed two mouse wheel events are related
        /// </summary>
        private const double MouseWheelLargeIncrementTime = 500;

        private TextBox txtBox;

        /// <summary>
        /// Backing store for the CLR DataList accessor, filled by the DataList dependency
        /// property's change callback.
        /// </summary>
        private List<double> dataList;

        private DateTime mouseWheelTime;

        private ContentControl body;

        /// <summary>
        /// Set only when this control disabled itself because the minimum equals the maximum. It
        /// lets ValidateRangeIfControlIsEnabled re-enable just that case and leave any other
        /// disabling alone.
        /// </summary>
        private bool disabledForEqualBounds;

        #endregion

        #region Types

        /// <summary>
        /// Default converter: decimal to string with ToString, and string back to the target type
        /// with Convert.ChangeType.
        /// </summary>
        private class NullConverter : IValueConverter
        {
            #region Implementation of IValueConverter

            public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
            {
                if (targetType.Equals(typeof(string)))
                {
                    return value.ToString();
                }
                // Any target type other than string gets the value back unchanged.
                return value;
            }

            public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
            {
                if (value is string)
                {
                    if (string.IsNullOrWhiteSpace((string)value))
                    {
                        // A blank string reads as zero instead of making ChangeType throw.
                        value = "0";
                    }

                    if ((string)value == ".")
                    {
                        // A lone "." that is typed reads as zero, because the text box allows a
                        // dot to be entered before any digit.
                        value = "0";
                    }
#pragma warning disable CC0003 // Wrong Indexer Use string.Length-1

                    // Any other string is parsed by ChangeType, which throws FormatException for
                    // text such as "1.2.3".
                    return System.Convert.ChangeType(value, targetType);
#pragma warning restore CC0003 // Wrong Indexer Use string.Length-1
                }
                // Values that are not strings, such as a decimal, pass through unchanged.
                return value;
            }

            #endregion
        }

        #endregion

        #region Implementation of INotifyPropertyChanged

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region Properties

        /// <summary>
        /// The class command binding and the Up key gesture are registered only when this getter
        /// first runs, for example on the first mouse-wheel step. Until then pressing Up does not
        /// step the value.
        /// </summary>
        public static System.Windows.Input.RoutedCommand IncreaseCommand
        {
            get
            {
                if (increaseCommand == null)
                {
                    increaseCommand = new System.Windows.Input.RoutedCommand("IncreaseCommand", typeof(DimLevelPicker));
                    CommandManager.RegisterClassCommandBinding(typeof(DimLevelPicker), new CommandBinding(increaseCommand, (sender, e) =>
                    {
                        DimLevelPicker dimLevelPicker = sender as DimLevelPicker;

                        if (dimLevelPicker != null)
                        {
                            if (string.IsNullOrWhiteSpace(dimLevelPicker.TxtBox.Text))
                            {
                                // A blank box is refilled with the last recorded value, so
                                // stepping continues from it instead of from the zero that
                                // ConvertBack gives for blank text.
                                dimLevelPicker.TxtBox.Text = previousValue;
                            }

                            // Value is committed from the text before stepping, so the coercion
                            // first snaps typed text onto the list. For example, "18" with
                            // DataList {10, 20, 30} becomes 20.
                            dimLevelPicker.Value = Convert.ToDecimal(new NullConverter().ConvertBack(dimLevelPicker.TxtBox.Text, typeof(decimal), null, CultureInfo.InvariantCulture));

                            if (dimLevelPicker.DataList.Count > 0)
                            {
                                // Matches on exact double equality. This finds the entry after the
                                // snap above, but -1 is not snapped, so it returns -1 unless the
                                // list contains -1.
                                var indexOfDimLevelItem = dimLevelPicker.DataList.IndexOf((double)dimLevelPicker.Value);

                                // Steps to the next entry; at the last entry Value stays put. A
                                // not-found index of -1 also passes this test and moves to the
                                // first entry.
                                if (dimLevelPicker.DataList.Count > (indexOfDimLevelItem + 1))
                                {
                                    dimLevelPicker.Value = Convert.ToDecimal(dimLevelPicker.DataList[indexOfDimLevelItem + 1]);
                                }
                            }
                            else
                            {
                                // Without a list the step is SmallIncrement, and this path does
                                // not check MinimalValue or MaximalValue.
                                dimLevelPicker.Value += dimLevelPicker.SmallIncrement;
                            }
                        }
                    }));
                    // Up arrow anywhere inside a DimLevelPicker runs the increase handler.
                    CommandManager.RegisterClassInputBinding(typeof(DimLevelPicker), new InputBinding(increaseCommand, new KeyGesture(Key.Up)));

                }
                return increaseCommand;
            }
        }

        public static System.Windows.Input.RoutedCommand DecreaseCommand
        {
            get
            {
                if (decreaseCommand == null)
                {
                    decreaseCommand = new System.Windows.Input.RoutedCommand("DecreaseCommand", typeof(DimLevelPicker));
                    CommandManager.RegisterClassCommandBinding(typeof(DimLevelPicker), new CommandBinding(decreaseCommand, (sender, e) =>
                    {
                        DimLevelPicker dimLevelPicker = sender as DimLevelPicker;

                        if (dimLevelPicker != null)
                        {
                            if (string.IsNullOrWhiteSpace(dimLevelPicker.TxtBox.Text))
                            {
                                dimLevelPicker.TxtBox.Text = previousValue;
                            }

                            // Same commit-then-step order as the increase handler.
                            dimLevelPicker.Value = Convert.ToDecimal(new NullConverter().ConvertBack(dimLevelPicker.TxtBox.Text, typeof(decimal), null, CultureInfo.InvariantCulture));

                            if (dimLevelPicker.DataList.Count > 0)
                            {
                                var indexOfDimLevelItem = dimLevelPicker.DataList.IndexOf((double)dimLevelPicker.Value);

                                // Steps to the previous entry only from index 1 up; at the first
                                // entry, or when Value is not in the list, Value stays put.
                                if (indexOfDimLevelItem >= 1)
                                {
                                    dimLevelPicker.Value = Convert.ToDecimal(dimLevelPicker.DataList[indexOfDimLevelItem - 1]);
                                }
                            }
                            else
                            {
                                // Without a list the value drops by SmallIncrement, with no lower
                                // bound applied here.
                                dimLevelPicker.Value -= dimLevelPicker.SmallIncrement;
                            }
                        }
                    }));
                    CommandManager.RegisterClassInputBinding(typeof(DimLevelPicker), new InputBinding(decreaseCommand, new KeyGesture(Key.Down)));
                }
                return decreaseCommand;
            }
        }

        /// <summary>
        /// The getter creates a detached TextBox on demand, so the Value coercion and validation
        /// can write text before OnApplyTemplate supplies the template's box.
        /// </summary>
        public TextBox TxtBox
        {
            get
            {
                if (this.txtBox == null)
                    this.txtBox = new TextBox();
                return this.txtBox;
            }
            set
            {
                this.txtBox = value;
                this.OnPropertyChanged("TxtBox");
            }
        }

        /// <summary>
        /// Reads go through Convert.ToDecimal because GetValue returns a boxed object.
        /// </summary>
        public decimal Value
        {
            get { return Convert.ToDecimal(this.GetValue(ValueProperty)); }
            set
            {
                try
                {
                    // Runs the coercion, so the stored value may differ from the one assigned.
                    this.SetValue(ValueProperty, value);
                }
                catch (OverflowException ex)
                {
                    // An OverflowException raised while setting, such as converting an
                    // out-of-range list entry during coercion, is logged and Value keeps its
                    // previous value.
                    LogBook.Add(LogType.Error, ex);
                }
            }
        }

        public string DisplayValue
        {
            get { return this.GetValue(DisplayValueProperty) as string; }
            // The string is coerced through Converter, so the stored text may differ from the one
            // assigned.
            set { this.SetValue(DisplayValueProperty, value); }
        }

        public decimal SmallIncrement
        {
            get { return Convert.ToDecimal(this.GetValue(SmallIncrementProperty)); }
            set { this.SetValue(SmallIncrementProperty, value); }
        }

        public decimal LargeIncrement
        {
            get { return Convert.ToDecimal(this.GetValue(LargeIncrementProperty)); }
            set { this.SetValue(LargeIncrementProperty, value); }
        }

        public decimal MinimalValue
        {
            get { return Convert.ToDecimal(this.GetValue(MinimumProperty)); }
            set { this.SetValue(MinimumProperty, value); }
        }

        public decimal MaximalValue
        {
            get { return Convert.ToDecimal(this.GetValue(MaximumProperty)); }
            set { this.SetValue(MaximumProperty, value); }
        }

        public IValueConverter Converter
        {
            get { return (IValueConverter)this.GetValue(ConverterProperty); }
            set { this.SetValue(ConverterProperty, value); }
        }

        public List<double> DataList
        {
            // Reads the field, not the dependency property, and never returns null: an unset list
            // becomes an empty one, which every Count check relies on.
            get
            {
                if (dataList == null)
                    dataList = new List<double>();
                return dataList;
            }
            set
            {
                // Writes only the field and notifies through INotifyPropertyChanged; the DataList
                // dependency property keeps its old value.
                dataList = value;
                this.OnPropertyChanged("DataList");
            }
        }

        public bool IsMinimumAndMaximumValuesareSame
        {
            get
            {
                // When true, the load, enable and range checks disable the control.
                return MinimalValue == MaximalValue;
            }
        }

        #endregion

        #region Constructors

        static DimLevelPicker()
        {
            // Makes WPF look up the default style keyed by DimLevelPicker instead of Control's, so
            // the template with the named parts is applied.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(DimLevelPicker), new FrameworkPropertyMetadata(typeof(DimLevelPicker)));
        }

        #endregion

        #region Implementation and Overrided Method

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            if (this.Template != null)
            {
                Border main = this.Template.FindName("Main", this) as Border;
                this.body = this.Template.FindName("Body", this) as ContentControl;
                // Replaces the self-created TextBox with the template's part and raises
                // PropertyChanged for TxtBox.
                this.TxtBox = this.Template.FindName("TxtBox", this) as TextBox;
                if (this.TxtBox != null)
                {
                    this.TxtBox.GotFocus += this.TxtBox_GotFocus;
                    this.TxtBox.LostFocus += TxtBox_LostFocus;
                    this.TxtBox.IsEnabledChanged += this.TxtBox_EnabledChanged;
                    this.TxtBox.PreviewTextInput += TxtBox_PreviewTextInput;

                    // Both double-click and keyboard focus select the whole text, so typing
                    // replaces the value.
                    this.TxtBox.MouseDoubleClick += this.SelectAll;
                    this.TxtBox.GotKeyboardFocus += this.SelectAll;

                    this.TxtBox.PreviewMouseLeftButtonDown += TxtBox_PreviewMouseLeftButtonDown;
                    this.TxtBox.PreviewKeyDown += TxtBox_PreviewKeyDown;
                    this.TxtBox.PreviewLostKeyboardFocus += TxtBox_PreviewLostKeyboardFocus;
                    this.TxtBox.KeyDown += TxtBox_KeyDown;
                    this.TxtBox.Loaded += TxtBox_Loaded;

                    // With no context menu, cut and paste are only reachable through the keyboard.
                    this.TxtBox.ContextMenu = null;
                    // These handlers block dragging text out and filter what can be pasted in.
                    System.Windows.DataObject.AddCopyingHandler(this.TxtBox, this.NoDragCopy);
                    System.Windows.DataObject.AddPastingHandler(this.TxtBox, this.NoPaste);
                }
            }
        }

        protected void OnPropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
            {
                // Raised for TxtBox, DataList and, after Enter or focus loss, Value.
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        protected override void OnMouseWheel(System.Windows.Input.MouseWheelEventArgs e)
        {
            base.OnMouseWheel(e);

            // when the mouse keeps wheeling we can assume the user want to change the value with a large increment
            // therefore we detect the time of two mouse wheel action and determines if a large increment should be applied
            decimal value = ((DateTime.Now - this.mouseWheelTime).TotalMilliseconds < MouseWheelLargeIncrementTime) ? this.LargeIncrement : this.SmallIncrement;

            // The timestamp is updated on every wheel event, so the gap is always measured from
            // the previous one.
            this.mouseWheelTime = DateTime.Now;
            if (e.Delta < 0)
            {
                // With no target, the routed command starts from the element that has keyboard
                // focus, so the step applies to the DimLevelPicker that holds focus. Executing it
                // here also creates the command's class binding if it does not exist yet.
                DimLevelPicker.DecreaseCommand.Execute(null, null);
            }
            else if (e.Delta > 0)
            {
                // A Delta of zero matches neither branch and changes nothing.
                DimLevelPicker.IncreaseCommand.Execute(null, null);
            }
        }

        /// <summary>
        /// Despite its name, this returns true when the string contains at least one character
        /// outside 0-9. For example, "12" and "" give false, while "1.5", "-3" and " 4" give true.
        /// </summary>
        private static bool IsTextNumeric(string str)
        {
            Regex reg = new Regex("[^0-9]+");
            return reg.IsMatch(str);
        }

        private void SelectAll(object sender, RoutedEventArgs e)
        {
            TextBox textBox = sender as TextBox;
            if (textBox != null)
            {
                textBox.SelectAll();
            }
        }

        private void TxtBox_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            TextBox textBox = sender as TextBox;
            if (textBox != null && !textBox.IsKeyboardFocusWithin)
            {
                e.Handled = true;
                textBox.Focus();
            }
        }

        private void TxtBox_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Ctrl+X is suppressed, so text cannot be cut.
            if ((Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control && e.Key == Key.X)
            {
                e.Handled = true;
            }

            if (e.Key == Key.Space)
            {
                // Space is rejected here at the key level.
                e.Handled = true;
            }
        }

        private void TxtBox_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
        {
            this.ValidateRange();
        }

        private void ValidateRange()
        {
            if (this.IsEnabled)
            {
                this.ValidateRangeIfControlIsEnabled();
            }
            else if (IsTextNumeric(this.TxtBox.Text))
            {
                this.TxtBox.ClearValue(Border.BorderBrushProperty);
            }
            else
            {
                this.TxtBox.ClearValue(Border.BorderBrushProperty);
                return;
            }
            this.TxtBox.SelectionStart = this.TxtBox.Text.Length;
        }

        private void ValidateRangeIfControlIsEnabled()
        {
            // Only re-enables what this control itself disabled. For example, with both bounds at
            // 50 the control disables itself, and once MaximalValue becomes 100 it is enabled
            // again.
            if (this.disabledForEqualBounds && !this.IsMinimumAndMaximumValuesareSame)
            {
                this.disabledForEqualBounds = false;
                this.IsEnabled = true;
            }

            if (this.Value == -1)
            {
                // -1, the no-value marker, is flagged even though it may fall inside the range.
                this.DisplayRedBorder();
            }
            else if (Value < MinimalValue || Value > MaximalValue)
            {
                // The text is not changed here; the border only signals that Value is outside the
                // bounds.
                this.DisplayRedBorder();
            }
            else if (this.IsMinimumAndMaximumValuesareSame)
            {
                // When both bounds are equal there is nothing to choose, so the control disables
                // itself and records that it did.
                this.disabledForEqualBounds = true;
                this.IsEnabled = false;
                this.TxtBox.ClearValue(Border.BorderBrushProperty);
            }
        }

        private void DisplayRedBorder()
        {
            // Set as local values, which take precedence over the template's style. ClearValue
            // with Border.BorderBrushProperty removes the brush elsewhere, because the TextBox's
            // BorderBrush property is that same dependency property.
            this.TxtBox.BorderBrush = new SolidColorBrush(Colors.Red);
            this.TxtBox.BorderThickness = new Thickness(1.05);
        }

        private void TxtBox_PreviewLostKeyboardFocus(object sender, System.Windows.Input.KeyboardFocusChangedEventArgs e)
        {
            try
            {
                if (this.Value == -1)
                {
                    this.DisplayRedBorder();
                    // Marking the preview handled cancels the focus change, so the user stays in
                    // the box until the value is fixed.
                    e.Handled = true;
                }
                else if (this.TxtBox.Text.Contains("."))
                {
                    // Text with a '.' is not range-checked. It is snapped to the list, or stored
                    // as typed when DataList is empty.
                    this.Value = this.DataList.Count > 0 ? this.GetValueToBeDisplayedInUI(this.TxtBox.Text) : Convert.ToDecimal(this.TxtBox.Text);
                }
                else if (string.IsNullOrEmpty(this.TxtBox.Text) || IsTextNumeric(this.TxtBox.Text) ||
                    (Convert.ToDecimal(this.TxtBox.Text) < this.MinimalValue || Convert.ToDecimal(this.TxtBox.Text) > this.MaximalValue))
                {
                    // The checks short-circuit in order, so Convert.ToDecimal sees only non-empty,
                    // digit-only text. Empty, non-digit or out-of-range text keeps focus in the
                    // box.
                    this.DisplayRedBorder();
                    e.Handled = true;
                }
                else
                {
                    // Digit-only text inside the range goes through GetValueToBeDisplayedInUI,
                    // which snaps it to a list entry or returns 0 when the list is empty.
                    this.Value = this.GetValueToBeDisplayedInUI(this.TxtBox.Text);
                }

            }
            catch
            {
                // Any conversion failure, such as "1.2.3" or a number too large for decimal, falls
                // back to the list lookup. With a list, unparseable text lands on the first entry.
                this.Value = this.GetValueToBeDisplayedInUI(this.TxtBox.Text);
            }
        }

        private decimal GetValueToBeDisplayedInUI(string txtValue)
        {
            // Stays 0 when the list is null or empty; in that case the border is left as it is.
            decimal convertedValue = default(decimal);

            if (this.DataList != null && this.DataList.Count > 0)
            {
                //The following changes are done to suppoert get the value to be displayed in control
                //even if the value is with .Example 2.3.
                double convertedDecimalValue;
                bool convertionStatus = double.TryParse(txtValue, out convertedDecimalValue);
                if (convertionStatus == true)
                {
                    // Same nearest-entry rule as the Value coercion. With DataList {10, 20, 30},
                    // "2.3" gives 10.
                    convertedValue = Convert.ToDecimal(this.DataList.OrderBy(item => Math.Abs(convertedDecimalValue - item)).First());
                }
                else
                {
                    // Text that does not parse as a double falls back to the first entry.
                    convertedValue = Convert.ToDecimal(this.DataList[0]);
                }

                this.TxtBox.ClearValue(Border.BorderBrushProperty);
            }

            return convertedValue;
        }

        private void TxtBox_PreviewTextInput(object sender, System.Windows.Input.TextCompositionEventArgs e)
        {
            if (e.Text.Contains("."))
            {
                // Only one dot is allowed: a second dot is rejected while the first one stays.
                if (txtBox.Text.Contains("."))
                {
                    e.Handled = true;
                }
                else
                {
                    e.Handled = false;
                }
                return;
            }
            else if (!char.IsDigit(e.Text, (e.Text.Length - 1)))
            {
                // Anything whose last character is not a digit is rejected, which includes "-", so
                // negative numbers cannot be typed.
                e.Handled = true;
                return;
            }
        }

        private void NoDragCopy(object sender, DataObjectCopyingEventArgs e)
        {
            if (e.IsDragDrop)
            {
                // Only drag-and-drop copying is cancelled; Ctrl+C still copies.
                e.CancelCommand();
            }
        }

        private void NoPaste(object sender, DataObjectPastingEventArgs e)
        {
            if (e.IsDragDrop)
            {
                // Text cannot be dropped into the box.
                e.CancelCommand();
            }
            else
            {
                string text = e.SourceDataObject.GetData(DataFormats.Text) as string;
                // Clipboard text is accepted only when it is present and digits only. For example,
                // "12" pastes, while "1.5" or " 12" is cancelled.
                if (text == null || IsTextNumeric(text))
                {
                    e.Handled = true;
                    e.CancelCommand();
                }
            }
        }

        private void TxtBox_GotFocus(object sender, RoutedEventArgs e)
        {
            this.TxtBox.SelectAll();
        }

        private void TxtBox_Loaded(object sender, RoutedEventArgs e)
        {
            if (this.IsEnabled)
            {
                if (!string.IsNullOrEmpty(this.TxtBox.Text))
                {
                    // "-1" is the no-value marker: the box is blanked, focused and marked so the
                    // user must enter a value.
                    if (this.TxtBox.Text == "-1")
                    {
                        this.TxtBox.Text = string.Empty;
                        this.TxtBox.Focus();
                        this.DisplayRedBorder();
                        e.Handled = true;
                    }
                    else if (Convert.ToDecimal(this.TxtBox.Text) > Convert.ToDecimal(this.MaximalValue) ||
                        Convert.ToDecimal(this.TxtBox.Text) < Convert.ToDecimal(this.MinimalValue))
                    {
                        // Text outside the bounds is cleared rather than clamped, and the red
                        // border stays.
                        this.TxtBox.Text = string.Empty;
                        this.DisplayRedBorder();
                        e.Handled = true;
                    }
                    else if (this.IsMinimumAndMaximumValuesareSame)
                    {
                        this.disabledForEqualBounds = true;
                        // Setting IsEnabled to false raises TxtBox_EnabledChanged again, and that
                        // inner call clears the border.
                        this.IsEnabled = false;
                        this.TxtBox.ClearValue(Border.BorderBrushProperty);
                    }
                    else
                    {
                        this.TxtBox.ClearValue(Border.BorderBrushProperty);
                    }
                }
                else
                {
                    // Empty text in an enabled control is flagged as missing.
                    this.DisplayRedBorder();
                    e.Handled = true;
                    return;
                }
            }
            else
            {
                // A disabled control never shows the red border.
                this.TxtBox.ClearValue(Border.BorderBrushProperty);
            }
        }

        private void TxtBox_EnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Fires when the TextBox's own IsEnabled changes, which follows the control's, but the
            // branch tests the control's IsEnabled.
            if (this.IsEnabled)
            {
                if (!string.IsNullOrEmpty(this.TxtBox.Text))
                {
                    if (Convert.ToDecimal(this.TxtBox.Text) > Convert.ToDecimal(this.MaximalValue) ||
                       Convert.ToDecimal(this.TxtBox.Text) < Convert.ToDecimal(this.MinimalValue))
                    {
                        // Unlike the load handler, out-of-range text is only flagged here, not
                        // cleared.
                        this.DisplayRedBorder();
                    }
                    else if (this.IsMinimumAndMaximumValuesareSame)
                    {
                        this.disabledForEqualBounds = true;
                        this.IsEnabled = false;
                        this.TxtBox.ClearValue(Border.BorderBrushProperty);
                    }
                    else
                    {
                        this.TxtBox.ClearValue(Border.BorderBrushProperty);
                    }
                }
                else
                {
                    // Empty text is flagged when the control becomes enabled.
                    this.DisplayRedBorder();
                    return;
                }
            }
            else
            {
                this.TxtBox.ClearValue(Border.BorderBrushProperty);
            }
        }

        private void TxtBox_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            try
            {
                if (e.Key == Key.Return)
                {
                    {
                        // After enter key is pressed the value has to be assgined to Value, which will pass it to 
                        // backend and DisplayValue, which will be displayed in UI.
                        if (!string.IsNullOrEmpty(TxtBox.Text))
                        {
                            // decimal.Parse throws on text it cannot read; the outer catch logs
                            // the exception, and the rest of the Enter handling is skipped.
                            this.Value = decimal.Parse(TxtBox.Text);
                        }
                        else
                        {
                            // Empty text is restored from the current Value instead of committing
                            // blank.
                            this.TxtBox.Text = this.Value.ToString();
                        }

                        if (Convert.ToDecimal(this.TxtBox.Text) < this.Value)
                        {
                            // Text that reads lower than the stored Value is replaced by Value's
                            // text.
                            this.TxtBox.Text = this.Value.ToString();
                        }

                        // With a list, Value ends at the entry nearest the text. Without one, text
                        // outside the range is moved to the nearer bound.
                        if (this.DataList.Count > 0)
                        {
                            double tmpValue = double.Parse(this.TxtBox.Text);
                            // For example, with DataList {10, 20, 30}, "27" commits 30 and clears
                            // any red border.
                            this.Value = Convert.ToDecimal(this.DataList.OrderBy(item => Math.Abs(tmpValue - item)).First());
                            this.TxtBox.ClearValue(Border.BorderBrushProperty);
                        }
                        else
                        {
                            if (Convert.ToDecimal(TxtBox.Text) < this.MinimalValue)
                            {
                                // Clamps in the text first, so the box and Value agree. For
                                // example, with bounds 0 to 100, "150" becomes "100" and Value
                                // becomes 100.
                                TxtBox.Text = this.MinimalValue.ToString();
                            }
                            else if (Convert.ToDecimal(TxtBox.Text) > this.MaximalValue)
                            {
                                TxtBox.Text = this.MaximalValue.ToString();
                            }

                            this.Value = Convert.ToDecimal(this.TxtBox.Text);
                        }

                        // Moves the caret to the end of the text and clears the selection.
                        this.TxtBox.Select(txtBox.Text.Length, 0);
                    }

                    // Records the settled text for every picker, then notifies
                    // INotifyPropertyChanged listeners about Value in addition to the
                    // dependency-property event.
                    previousValue = Convert.ToString(TxtBox.Text);
                    OnPropertyChanged("Value");
                }
 
                else if (((e.Key >= Key.D0) && (e.Key <= Key.D9)) || ((e.Key >= Key.NumPad0) && (e.Key <= Key.NumPad9)))
                {
                    // The key name ends in the digit, so D7 and NumPad7 both give "7".
                    string numberPressed = e.Key.ToString().Substring(e.Key.ToString().Length - 1,
                        e.Key.ToString().Length - (e.Key.ToString().Length - 1));

                    // Builds the text as it would read after the digit replaces the current
                    // selection. For example, "45" with the caret at the end and 6 pressed gives
                    // 456.
                    decimal txtValue = Convert.ToDecimal(
#pragma warning disable CC0003 // Wrong Indexer Use string.Length-1
                        TxtBox.Text.Substring(0, TxtBox.SelectionStart) +
                        e.Key.ToString().Substring(e.Key.ToString().Length - 1) +
#pragma warning restore CC0003 // Wrong Indexer Use string.Length-1
                        TxtBox.Text.Substring(TxtBox.SelectionStart + TxtBox.SelectionLength));

                    if (((TextBox)sender).Text.Contains("."))
                    {
                        TextBox curTextBox = (sender as TextBox);
                        int startPos = curTextBox.SelectionStart;
                        int endPos = curTextBox.SelectionStart + curTextBox.SelectionLength;

                        string[] c = (curTextBox.Text.Substring(0, startPos) + numberPressed +
                            curTextBox.Text.Substring(endPos)).Split('.');

                        // Limits the part after the dot to three digits. For example, "1.234"
                        // followed by 5 at the end splits into "1" and "2345" and is marked
                        // handled.
                        if (c.Length > 1 && (c[1].Length > 3 ||
                                    c.Length > 3))
                        {
                            e.Handled = true;
                        }
                    }
                    else
                        if (txtValue > MaximalValue)
                        {
                            // Whole numbers are checked against the maximum: with MaximalValue
                            // 100, typing 6 after "45" gives 456 and the key is marked handled.
                            // The minimum is not checked while typing.
                            e.Handled = true;
                        }
                }
                else
                {
                    // Keys other than Enter and digits are left to the TextBox.
                    e.Handled = false;
                }
            }
            catch (Exception ex)
            {
                // Parse failures in either branch are logged instead of being thrown out of the
                // key handler.
                LogBook.Add(LogType.Error, ex);
            }
        }

        private void TxtBox_LostFocus(object sender, RoutedEventArgs e)
        {
            // Settles the value the same way Enter does: snap to the list, or move text outside
            // the range to the nearer bound.
            if (this.DataList.Count > 0)
            {
                // double.Parse reads the raw text; the nearest entry is chosen as in the Value
                // coercion.
                double tmpValue = double.Parse(this.TxtBox.Text);
                this.Value = Convert.ToDecimal(this.DataList.OrderBy(item => Math.Abs(tmpValue - item)).First());
            }
            else
            {
                // Out-of-range text is moved to the nearer bound before it is committed, for
                // example -5 becomes MinimalValue.
                if (Convert.ToDecimal(TxtBox.Text) < this.MinimalValue)
                {
                    TxtBox.Text = this.MinimalValue.ToString();
                }
                else if (Convert.ToDecimal(TxtBox.Text) > this.MaximalValue)
                {
                    TxtBox.Text = this.MaximalValue.ToString();
                }

                this.Value = Convert.ToDecimal(this.TxtBox.Text);
            }

            // Records the settled text for every picker, then notifies listeners of Value just as
            // Enter does.
            previousValue = Convert.ToString(TxtBox.Text);
            OnPropertyChanged("Value");
        }
        #endregion
    }
}
