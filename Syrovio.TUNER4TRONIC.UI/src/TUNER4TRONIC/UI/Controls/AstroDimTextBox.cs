/*
 * Hosts a templated TextBox in which the user edits either a time of day or a level, chosen by the
 * string IsTimeValue ("True" or "False"). Text is committed by Return, Tab or losing focus. In
 * time mode it is parsed into a DateTime Value; otherwise it is stored as text. Changes to Value
 * or DataList run ValueValidation, which looks up the DataList entries around the position in
 * ObjectIndex and sets DisplayValue, either through Converter or to a fallback. Coercion callbacks
 * keep private copies of the list, time and level for the other methods, so IsTimeValue must stay
 * "True"/"False" and ObjectIndex integer text. Key, drag and paste handlers narrow what can enter
 * the box.
 */
namespace Syrovio.TUNER4TRONIC.UI.Controls
{
    using Syrovio.Tools.Logging;
    using Syrovio.Tuner4TRONIC.Common;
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

    /// <summary>
    /// Control hosting a TextBox which edits a time or a level value
    /// </summary>    
    [TemplatePart(Name = "Main", Type = typeof(System.Windows.Controls.Border))]
    [TemplatePart(Name = "Body", Type = typeof(ContentControl))]
    [TemplatePart(Name = "TxtBox", Type = typeof(System.Windows.Controls.TextBox))]
    public class AstroDimTextBox : Control, INotifyPropertyChanged
    {

        #region Events

        /// <summary>
        /// Event notifying that a property value changed
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Event handler for DataListChangedEvent
        /// </summary>
        public static readonly RoutedEvent DataListChangedEvent = EventManager.RegisterRoutedEvent("DataListChanged", RoutingStrategy.Bubble, typeof(RoutedPropertyChangedEventHandler<object>), typeof(AstroDimTextBox));

        /// <summary>
        /// Event handler for ValueChangedEvent
        /// </summary>
        public static readonly RoutedEvent ValueChangedEvent = EventManager.RegisterRoutedEvent("ValueChanged", RoutingStrategy.Bubble, typeof(RoutedPropertyChangedEventHandler<object>), typeof(AstroDimTextBox));

        /// <summary>
        /// Event handler for DisplayValueChangedEvent.
        /// </summary>
        public static readonly RoutedEvent DisplayValueChangedEvent = EventManager.RegisterRoutedEvent("DisplayValueChanged", RoutingStrategy.Bubble, typeof(RoutedPropertyChangedEventHandler<string>), typeof(AstroDimTextBox));

        /// <summary>
        /// Event handler for MinValueChangedEvent.
        /// </summary>
        public static readonly RoutedEvent MinValueChangedEvent = EventManager.RegisterRoutedEvent("MinValueChanged", RoutingStrategy.Bubble, typeof(RoutedPropertyChangedEventHandler<string>), typeof(AstroDimTextBox));

        /// <summary>
        /// Event handler for MaxValueChangedEvent.
        /// </summary>
        public static readonly RoutedEvent MaxValueChangedEvent = EventManager.RegisterRoutedEvent("MaxValueChanged", RoutingStrategy.Bubble, typeof(RoutedPropertyChangedEventHandler<string>), typeof(AstroDimTextBox));


        /// <summary>
        /// Event handler for PreviousValueChangedEvent.
        /// </summary>
        public static readonly RoutedEvent PreviousValueChangedEvent = EventManager.RegisterRoutedEvent("PreviousValueChanged", RoutingStrategy.Bubble, typeof(RoutedPropertyChangedEventHandler<string>), typeof(AstroDimTextBox));

        /// <summary>
        /// Event handler for IsTimeValueChangedEvent.
        /// </summary>
        public static readonly RoutedEvent IsTimeValueChangedEvent = EventManager.RegisterRoutedEvent("IsTimeValueChanged", RoutingStrategy.Bubble, typeof(RoutedPropertyChangedEventHandler<string>), typeof(AstroDimTextBox));

        /// <summary>
        /// Event handler for ConverterChangedEvent.
        /// </summary>
        public static readonly RoutedEvent ConverterChangedEvent = EventManager.RegisterRoutedEvent("ConverterChanged", RoutingStrategy.Bubble, typeof(RoutedPropertyChangedEventHandler<IValueConverter>), typeof(AstroDimTextBox));

        /// <summary>
        /// Event handler for ObjectIndexChangedEvent.
        /// </summary>
        public static readonly RoutedEvent ObjectIndexChangedEvent = EventManager.RegisterRoutedEvent("ObjectIndexChanged", RoutingStrategy.Bubble, typeof(RoutedPropertyChangedEventHandler<string>), typeof(AstroDimTextBox));

        #endregion //Events

        #region Public Properties

        /// <summary>
        /// The TextBox taken from the template part named TxtBox; OnApplyTemplate wires all editing
        /// handlers to it.
        /// </summary>
        public TextBox TxtBox
        {
            get
            {
                // The getter never returns null: when no box is set it creates a new TextBox that
                // sits in no visual tree and keeps it.
                if (txtBox == null)
                {
                    txtBox = new TextBox();
                }
                
                return txtBox;
            }

            set
            {
                this.txtBox = value;
                // Raises INotifyPropertyChanged for this plain property; the dependency properties
                // below report changes through routed events instead.
                this.OnPropertyChanged("TxtBox");
            }
        }

        /// <summary>
        /// Property which represents the collection 
        /// of data
        /// </summary>
        public object DataList
        {
            get { return GetValue(DataListProperty); }
            set { SetValue(DataListProperty, value); }
        }

        /// <summary>
        /// Coercion runs before the change callback, so dayByChart already holds the new list when
        /// the callback calls ValueValidation.
        /// </summary>
        public static readonly DependencyProperty DataListProperty =
            DependencyProperty.Register("DataList", typeof(object), typeof(AstroDimTextBox),
            new FrameworkPropertyMetadata(null, new PropertyChangedCallback((obj, args) =>
            {
                if (obj is AstroDimTextBox)
                {
                    AstroDimTextBox target = (AstroDimTextBox)obj;
                    // Raised on this control and bubbling to its ancestors, carrying the old and
                    // new list.
                    RoutedPropertyChangedEventArgs<object> e = new RoutedPropertyChangedEventArgs<object>(args.OldValue, args.NewValue, AstroDimTextBox.DataListChangedEvent);
                    target.RaiseEvent(e);
                    target.ValueValidation();
                }
            }),
             new CoerceValueCallback((obj, value) =>
            {
                if (obj is AstroDimTextBox)
                {
                    AstroDimTextBox target = (AstroDimTextBox)obj;
                    target.dayByChart = new List<ChartAxisValue>();
                    // Anything other than a List<ChartAxisValue> or null throws
                    // InvalidCastException here. Each instance validates against its own list.
                    target.dayByChart = (List<ChartAxisValue>)value;
                    return target.dayByChart;
                }

                throw new NotSupportedException();
            })));

        /// <summary>
        /// Property which represents the value of the TextBox
        /// </summary>
        public object Value
        {
            get { return GetValue(ValueProperty); }
            set
            {
                // Only DateTime values are re-dated here; strings and other values go to SetValue
                // as given. Bindings and direct SetValue calls bypass this CLR setter and skip the
                // step.
                if (value is DateTime)
                {
                    // Keeps the time of day but takes the date from scheduleTime. Both are
                    // formatted with the current culture's short patterns, and the joined text is
                    // parsed again. Example: with scheduleTime at its initial 0001-01-01, a parsed
                    // 14:30 today becomes 0001-01-01 14:30.
                    value = Convert.ToDateTime($"{scheduleTime.ToShortDateString()} {((DateTime)value).ToShortTimeString()}");
                }

                SetValue(ValueProperty, value);
            }
        }

        /// <summary>
        /// Value defaults to the string "00:00", not a DateTime. Coercion records each value in
        /// scheduleTime or scheduleLevel before the change callback runs.
        /// </summary>
        public static readonly DependencyProperty ValueProperty =
            DependencyProperty.Register("Value", typeof(object), typeof(AstroDimTextBox),
            new FrameworkPropertyMetadata("00:00", new PropertyChangedCallback((obj, args) =>
            {
                if (obj is AstroDimTextBox)
                {
                    AstroDimTextBox target = (AstroDimTextBox)obj;
                    // This raises ValueChangedEvent, then revalidates against the current list;
                    // the coercion below has already run.
                    RoutedPropertyChangedEventArgs<object> e = new RoutedPropertyChangedEventArgs<object>(args.OldValue, args.NewValue, AstroDimTextBox.ValueChangedEvent);
                    target.RaiseEvent(e);
                    target.ValueValidation();
                }

            }),
            new CoerceValueCallback((obj, value) =>
            {
                if (obj is AstroDimTextBox)
                {
                    AstroDimTextBox target = (AstroDimTextBox)obj;
                    // bool.Parse accepts "True" or "False" in any letter case and throws
                    // FormatException otherwise, so a bad IsTimeValue makes every Value assignment
                    // throw.
                    if (bool.Parse(target.IsTimeValue))
                    {
                        // A DateTime is kept as scheduleTime. Anything else, including the "00:00"
                        // default or the text ValueValidation writes back, is turned into a string
                        // and kept in scheduleLevel. So Value can hold a string even in time mode.
                        if (value is DateTime)
                        {
                            target.scheduleTime = Convert.ToDateTime(value);
                            return target.scheduleTime;
                        }
                        else
                        {
                            target.scheduleLevel = Convert.ToString(value);
                            return target.scheduleLevel;
                        }
                    }
                    else
                    {
                        // In level mode every value is stored as text, which lets ValueValidation
                        // cast Value to string.
                        target.scheduleLevel = Convert.ToString(value);
                        return target.scheduleLevel;
                    }
                }

                throw new NotSupportedException();
            })));

        /// <summary>
        /// Text displayed in the TextBox
        /// </summary>        
        public string DisplayValue
        {
            get { return this.GetValue(DisplayValueProperty) as string; }
            set { this.SetValue(DisplayValueProperty, value); }
        }
        /// <summary>
        /// DisplayValue defaults to "0". Its change raises only DisplayValueChangedEvent and does
        /// not rerun ValueValidation.
        /// </summary>
        public static readonly DependencyProperty DisplayValueProperty = DependencyProperty.Register("DisplayValue", typeof(string), typeof(AstroDimTextBox),
            new FrameworkPropertyMetadata("0", new PropertyChangedCallback((obj, args) =>
            {
                if (obj is AstroDimTextBox)
                {
                    AstroDimTextBox target = (AstroDimTextBox)obj;
                    RoutedPropertyChangedEventArgs<string> e = new RoutedPropertyChangedEventArgs<string>(args.OldValue as string, args.NewValue as string, AstroDimTextBox.DisplayValueChangedEvent);
                    target.RaiseEvent(e);
                }

            }),
            new CoerceValueCallback((obj, value) =>
            {
                if (obj is AstroDimTextBox)
                {
                    AstroDimTextBox target = (AstroDimTextBox)obj;
                    // Convert.ToString turns null into an empty string. So a converter result that
                    // is not a string, which "as string" makes null, is stored as "".
                    string newValue = Convert.ToString(value);
                    target.prevValue = Convert.ToString(newValue);
                    return newValue;
                }

                throw new NotSupportedException();
            })));

        public string IsTimeValue
        {
            get { return (string)GetValue(IsTimeValueProperty); }
            set { SetValue(IsTimeValueProperty, value); }
        }


        /// <summary>
        /// IsTimeValue is text rather than bool, defaulting to "False". Changing it raises its
        /// event but does not rerun ValueValidation or re-coerce Value, so switching modes alone
        /// leaves DisplayValue and Value as they were.
        /// </summary>
        public static readonly DependencyProperty IsTimeValueProperty = DependencyProperty.Register("IsTimeValue", typeof(string), typeof(AstroDimTextBox),
            new FrameworkPropertyMetadata("False", new PropertyChangedCallback((obj, args) =>
            {
                if (obj is AstroDimTextBox)
                {
                    AstroDimTextBox target = (AstroDimTextBox)obj;
                    RoutedPropertyChangedEventArgs<string> e = new RoutedPropertyChangedEventArgs<string>(args.OldValue as string, args.NewValue as string, AstroDimTextBox.IsTimeValueChangedEvent);
                    target.RaiseEvent(e);
                }

            }),
            new CoerceValueCallback((obj, value) =>
            {
                if (obj is AstroDimTextBox)
                {
                    return Convert.ToString(value);
                }

                throw new NotSupportedException();
            })));

        /// <summary>
        /// Property responsible for the conversion values inside the TextBox
        /// </summary>
        public IValueConverter Converter
        {
            get { return (IValueConverter)GetValue(ConverterProperty); }
            set { SetValue(ConverterProperty, value); }
        }

        /// <summary>
        /// Dependency property behind the Converter property
        /// </summary>
        public static readonly DependencyProperty ConverterProperty = DependencyProperty.Register("Converter", typeof(IValueConverter), typeof(AstroDimTextBox),
            new PropertyMetadata(new NullConverter(),
                (obj, args) =>
                {
                    // Converter changes only raise ConverterChangedEvent; ValueValidation uses the
                    // new converter the next time Value or DataList changes. The default is a
                    // single NullConverter object shared by every instance through the metadata.
                    AstroDimTextBox target = (AstroDimTextBox)obj;
                    RoutedPropertyChangedEventArgs<IValueConverter> e = new RoutedPropertyChangedEventArgs<IValueConverter>((IValueConverter)args.OldValue, (IValueConverter)args.NewValue, AstroDimTextBox.ConverterChangedEvent);
                    target.RaiseEvent(e);
                }));

        /// <summary>
        /// Integer text naming the 1-based list position that ValueValidation checks. Only 1 to 6
        /// in time mode and 1 to 5 in level mode have any effect, and changing ObjectIndex alone
        /// does not revalidate.
        /// </summary>
        public string ObjectIndex
        {
            get { return (string)GetValue(ObjectIndexProperty); }
            set { SetValue(ObjectIndexProperty, value); }
        }

        /// <summary>
        /// Dependency property behind the ObjectIndex property
        /// </summary>
        public static readonly DependencyProperty ObjectIndexProperty = DependencyProperty.Register("ObjectIndex", typeof(string), typeof(AstroDimTextBox),
            new FrameworkPropertyMetadata("0", new PropertyChangedCallback((obj, args) =>
            {
                if (obj is AstroDimTextBox)
                {
                    AstroDimTextBox target = (AstroDimTextBox)obj;
                    RoutedPropertyChangedEventArgs<string> e = new RoutedPropertyChangedEventArgs<string>(args.OldValue as string, args.NewValue as string, AstroDimTextBox.ObjectIndexChangedEvent);
                    target.RaiseEvent(e);
                }

            }),
            new CoerceValueCallback((obj, value) =>
            {
                if (obj is AstroDimTextBox)
                {
                    return Convert.ToString(value);
                }

                throw new NotSupportedException();
            })));

        #endregion //Public Properties

        #region Class events management

        /// <summary>
        /// Static constructor of the AstroDimTextBox element
        /// </summary>
        static AstroDimTextBox()
        {
            //associate with main template
            DefaultStyleKeyProperty.OverrideMetadata(typeof(AstroDimTextBox), new FrameworkPropertyMetadata(typeof(AstroDimTextBox)));
        }

        /// <summary>
        ///  When overridden in a derived class, is invoked whenever application code or internal processes
        ///  (such as a rebuilding layout pass) call ApplyTemplate. 
        ///  In simplest terms, this means the method is called just before a UI element displays in an
        ///  application.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            if (Template != null)
            {
                this.body = Template.FindName("Body", this) as ContentControl;
                
                // Setting through the property replaces any box the getter created earlier with
                // the template's own box and raises PropertyChanged.
                TxtBox = Template.FindName("TxtBox", this) as TextBox;

                if (TxtBox != null)  
                    {
                        TxtBox.GotFocus += new RoutedEventHandler(TxtBox_GotFocus);
                        TxtBox.LostFocus += new RoutedEventHandler(TxtBox_LostFocus);
                        TxtBox.IsEnabledChanged += new DependencyPropertyChangedEventHandler(TxtBox_EnabledChanged);
                        // Double-click and keyboard focus both select the whole text, so typing
                        // replaces the value instead of inserting into it.
                        this.TxtBox.MouseDoubleClick += this.SelectAll;
                        this.TxtBox.GotKeyboardFocus += this.SelectAll;
                        // On a first click this handler only moves focus, so the click does not
                        // put a caret in place of the selection made on focus.
                        this.TxtBox.PreviewMouseLeftButtonDown += this.TxtBox_PreviewMouseLeftButtonDown;
                        this.TxtBox.KeyUp += this.TxtBox_KeyUp;
                        this.TxtBox.KeyDown += this.TxtBox_KeyDown;
                        // PreviewKeyDown tunnels before KeyDown, so keys it marks handled never
                        // reach TxtBox_KeyDown.
                        this.txtBox.PreviewKeyDown += this.TxtBox_PreviewKeyDown;
                        this.TxtBox.ContextMenu = null;
                        this.TxtBox.HorizontalContentAlignment = HorizontalAlignment.Center;
                        this.TxtBox.VerticalContentAlignment = VerticalAlignment.Center;
                        // Drag copies out of the box are cancelled. Every paste, dropped or from
                        // the clipboard, goes through OnPasteTime.
                        DataObject.AddCopyingHandler(this.TxtBox, this.NoDragCopy);
                        DataObject.AddPastingHandler(this.TxtBox, this.OnPasteTime);
                }

            }
        }

 
        /// <summary>
        /// Property updated event
        /// </summary>
        /// <param name="propertyName"></param>
        protected void OnPropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion //Class events

        #region private events
        /// <summary>
        /// With Ctrl held only X is stopped here; other Ctrl combinations and keys go on to the
        /// KeyDown filter.
        /// </summary>
        private void TxtBox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            /// Prevent the ctrl + x selection
            if ((Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control)
            {
                if (e.Key == Key.X)
                {
                    e.Handled = true;
                }                
            }
            // Prevent this space keyboard
            if(e.Key == Key.Space)
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Shared by MouseDoubleClick and GotKeyboardFocus; sender is the box that raised the
        /// event.
        /// </summary>
        private void SelectAll(object sender, RoutedEventArgs e)
        {
            TextBox txtBox = sender as TextBox;
            if (txtBox != null)
            {
                txtBox.SelectAll();
            }
        }

        /// <summary>
        /// A click into a box without keyboard focus is swallowed and focus is set by code, so the
        /// select-all from the focus handlers survives. Once the box holds keyboard focus, clicks
        /// behave normally.
        /// </summary>
        private void TxtBox_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            TextBox txtBox = sender as TextBox;
            if (txtBox != null && !txtBox.IsKeyboardFocusWithin)
            {
                e.Handled = true;
                txtBox.Focus();
            }
        }

        /// <summary>
        /// Only drag-and-drop copies are cancelled; clipboard copies such as Ctrl+C go through.
        /// </summary>
        private void NoDragCopy(object sender, DataObjectCopyingEventArgs e)
        {
            if (e.IsDragDrop)
            {
                e.CancelCommand();
            }
        }

        /// <summary>
        /// Drops are always refused. A clipboard paste is let through only when its whole text
        /// passes IsTimeTextAllowed, in time and level mode alike.
        /// </summary>
        private void OnPasteTime(object sender, DataObjectPastingEventArgs e)
        {
            if (e.IsDragDrop)
            {
                e.CancelCommand();
            }
            else
            {
                // Without text data on the clipboard this is null, and the paste is cancelled.
                string text = e.SourceDataObject.GetData(DataFormats.Text) as string;

                if (text == null || !IsTimeTextAllowed(text))
                {
                    e.Handled = true;
                    e.CancelCommand();
                }
            }
        }


        /// <summary>
        /// Accepts one digit, which is widened to HH:00, or an exact two-digit HH:mm from 00:00 to
        /// 23:59. Examples: "7" becomes "07:00" and passes, "07:30" passes, and "7:30", "12" and
        /// "24:00" fail.
        /// </summary>
        private bool IsTimeTextAllowed(string str)
        {
            Regex regex = new Regex(@"^([0-9]{1})$");

            if(regex.IsMatch(str) && (Convert.ToInt32(str) >= 0 && Convert.ToInt32(str) <= 23))
                {
                // The widened text replaces str, so the pattern below checks "0N:00" rather than
                // the bare digit.
                str = $"{str.PadLeft(2, '0')}:{"00"}";
            }

            Regex rTime = new Regex(@"^(?:[01][0-9]|2[0-3]):[0-5][0-9]$");
            return rTime.IsMatch(str);
        }

        /// <summary>
        /// Selects everything when the box gains logical focus; the GotKeyboardFocus handler does
        /// the same for keyboard focus.
        /// </summary>
        private void TxtBox_GotFocus(object sender, RoutedEventArgs e)
        {
            TxtBox.SelectAll();
        }

        /// <summary>
        /// Sets the control's own Foreground to gray while the box is disabled and back to black
        /// when it is enabled.
        /// </summary>
        private void TxtBox_EnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if ((bool)e.NewValue == true)
            {
                this.Foreground = System.Windows.Media.Brushes.Black;
            }
            else
            {
                this.Foreground = System.Windows.Media.Brushes.Gray;
            }
        }

        /// <summary>
        /// Return or Tab commits the typed text. In time mode, or whenever Value already holds a
        /// DateTime, the text goes through ValidateTextValue and Value becomes a DateTime;
        /// otherwise the raw text becomes Value. The Value change then reruns ValueValidation.
        /// </summary>
        private void TxtBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return || e.Key == Key.Tab)
            {
                try
                {
                    // Value is tested first, so a DateTime Value takes the time path even when
                    // IsTimeValue is "False", and bool.Parse is then never reached.
                    if (Value is DateTime || bool.Parse(IsTimeValue))
                    {
                        Value = ValidateTextValue(TxtBox.Text);
                    }
                    else
                    {
                        Value = Convert.ToString(TxtBox.Text);
                    }
                    
                }
                catch (Exception ex)
                {
                    // Failures such as an unparsable IsTimeValue or an exception inside validation
                    // are logged. The key is not marked handled, so Tab still moves focus.
                    LogBook.Add(LogType.Error, ex);
                }
            }
            ///Digits, also from number pad, and the colon are allowed
            else if ((e.Key >= Key.D0 && e.Key <= Key.D9) || (e.Key >= Key.NumPad0 && e.Key <= Key.NumPad9) || (e.Key == Key.Oem1))
            {
            }
            else
            {
                //not allowed
                e.Handled = true;
            }
        }

        private void TxtBox_KeyUp(object sender, KeyEventArgs e)
        {
        }



        /// <summary>
        /// Leaving the box commits the text by the same rules as Return and Tab, so an edit is kept
        /// when focus moves by mouse.
        /// </summary>
        private void TxtBox_LostFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                if (Value is DateTime || bool.Parse(IsTimeValue))
                {
                    // The text is parsed again only when it differs from the current HH:mm.
                    if (!(Value is DateTime) || Convert.ToDateTime(Value).ToString("HH:mm") != TxtBox.Text)
                    {
                        // Example: with Value at 08:15, box text "08:15" assigns nothing, while
                        // "8:15" is parsed again to 08:15.
                        Value = ValidateTextValue(TxtBox.Text);
                    }
                }
                else
                {
                    Value = Convert.ToString(TxtBox.Text);
                }

            }
            catch (Exception ex)
            {
                LogBook.Add(LogType.Error, ex);
            }
        }

        /// <summary>
        /// Runs after every change of DataList or Value. It reads the list of this instance
        /// and does nothing while that list is null or empty. ObjectIndex must hold
        /// integer text and IsTimeValue must hold "True" or "False", or the Parse calls throw.
        /// Setting Value or DisplayValue in here runs the change callbacks again, and a Value
        /// change re-enters this method.
        /// </summary>
        private void ValueValidation()
        {
            if (dayByChart != null)
            {
                if (dayByChart.Count == 0)
                {
                    return;
                }
                // Index n reads dayByChart[n-1] and sometimes dayByChart[n-2]. Indices outside the
                // cases fall to default and change nothing. The list must be long enough for the
                // entries read, for example six items for index 6 in time mode, or List indexing
                // throws ArgumentOutOfRangeException.
                var selectedIndex = int.Parse(ObjectIndex);
                if (bool.Parse(IsTimeValue))
                {                        
                    // convertString stays empty unless Value is a DateTime. So a string Value in
                    // time mode, such as the "00:00" default, reaches Converter as an empty
                    // string.
                    var convertString = string.Empty;
                    if (Value is DateTime)
                    {
                        convertString = Convert.ToDateTime(Value).ToString("HH:mm");
                    }
                    // Each case n shows the converted time when dayByChart[n-1] has ErrorId 0. For
                    // 2 to 5, any other ErrorId replaces the shown text and that entry's Value
                    // with the previous entry's Value. Example: index 3 with dayByChart[2].ErrorId
                    // nonzero shows dayByChart[1].Value as HH:mm and copies it into
                    // dayByChart[2].Value.
                    switch (selectedIndex)
                    {
                        case 6:
                            if (dayByChart[5].ErrorId == 0)
                            {
                                DisplayValue = Converter.Convert(convertString, typeof(string), null, CultureInfo.InvariantCulture) as string;
                            }
                            else
                            {
                                // Cases 6 and 1 put the shown text back into Value as a string,
                                // which re-enters this method through the Value change callback.
                                // On that pass the same text is assigned again, Value stays equal,
                                // and no further change is raised.
                                Value = DisplayValue;
                                // Reassigning DisplayValue reruns its coercion, which copies the
                                // text into prevValue; the value itself stays the same.
                                DisplayValue = DisplayValue;
                            }
                            break;
                        case 5:
                            if (dayByChart[4].ErrorId == 0)
                            {
                                DisplayValue = Converter.Convert(convertString, typeof(string), null, CultureInfo.InvariantCulture) as string;
                            }
                            else
                            {
                                DisplayValue = dayByChart[3].Value.ToString("HH:mm");
                                dayByChart[4].Value = dayByChart[3].Value;
                            }
                            break;
                        case 4:
                            if (dayByChart[3].ErrorId == 0)
                            {
                                DisplayValue = Converter.Convert(convertString, typeof(string), null, CultureInfo.InvariantCulture) as string;
                            }
                            else
                            {
                                DisplayValue = dayByChart[2].Value.ToString("HH:mm");
                                dayByChart[3].Value = dayByChart[2].Value;
                            }
                            break;
                        case 3:
                            if (dayByChart[2].ErrorId == 0)
                            {
                                DisplayValue = Converter.Convert(convertString, typeof(string), null, CultureInfo.InvariantCulture) as string;
                            }
                            else
                            {
                                DisplayValue = dayByChart[1].Value.ToString("HH:mm");
                                dayByChart[2].Value = dayByChart[1].Value;
                            }
                            break;
                        case 2:
                            if (dayByChart[1].ErrorId == 0)
                            {
                                DisplayValue = Converter.Convert(convertString, typeof(string), null, CultureInfo.InvariantCulture) as string;
                            }
                            else
                            {
                                DisplayValue = dayByChart[0].Value.ToString("HH:mm");
                                dayByChart[1].Value = dayByChart[0].Value;
                            }
                            break;
                        case 1:
                            if (dayByChart[0].ErrorId == 0)
                            {
                                DisplayValue = Converter.Convert(convertString, typeof(string), null, CultureInfo.InvariantCulture) as string;
                            }
                            else
                            {
                                Value = DisplayValue;
                                DisplayValue = DisplayValue;
                            }
                            break;
                        default:
                            break;
                    }
                }
                else
                {
                    //this block is for level
                    switch (selectedIndex)
                    {
                        // A level case shows "-" instead of the converted level when certain
                        // ErrorId values appear. Index 5 checks only dayByChart[4] for 3, 4 or 8.
                        // Indices 2 to 4 check entry n-2 for 3, 4 or 8 and entry n-1 for 1, 2, 5,
                        // 6 or 7. Index 6 has no case.
                        case 5:
                            if (dayByChart[4].ErrorId == 3 || dayByChart[4].ErrorId == 4 || dayByChart[4].ErrorId == 8)
                            {
                                DisplayValue = "-";
                            }
                            else
                            {
                                // The cast to string relies on level-mode coercion storing Value
                                // as text.
                                DisplayValue = Converter.Convert((string)Value, typeof(string), null, CultureInfo.InvariantCulture) as string;
                            }
                            break;
                        case 4:
                            if (dayByChart[3].ErrorId == 3 || dayByChart[3].ErrorId == 4 || dayByChart[4].ErrorId == 1 || dayByChart[4].ErrorId == 2 || dayByChart[4].ErrorId == 5 || dayByChart[4].ErrorId == 6 || dayByChart[4].ErrorId == 7 || dayByChart[3].ErrorId == 8)
                            {
                                DisplayValue = "-";
                            }
                            else
                            {
                                DisplayValue = Converter.Convert((string)Value, typeof(string), null, CultureInfo.InvariantCulture) as string;
                            }

                            break;
                        case 3:
                            if (dayByChart[2].ErrorId == 3 || dayByChart[2].ErrorId == 4 || dayByChart[3].ErrorId == 1 || dayByChart[3].ErrorId == 2 || dayByChart[3].ErrorId == 5 || dayByChart[3].ErrorId == 6 || dayByChart[3].ErrorId == 7 || dayByChart[2].ErrorId == 8)
                            {
                                DisplayValue = "-";
                            }
                            else
                            {
                                DisplayValue = Converter.Convert((string)Value, typeof(string), null, CultureInfo.InvariantCulture) as string;
                            }
                            break;
                        case 2:
                            if (dayByChart[1].ErrorId == 3 || dayByChart[1].ErrorId == 4 || dayByChart[2].ErrorId == 1 || dayByChart[2].ErrorId == 2 || dayByChart[2].ErrorId == 5 || dayByChart[2].ErrorId == 6 || dayByChart[2].ErrorId == 7 || dayByChart[1].ErrorId == 8)
                            {
                                DisplayValue = "-";
                            }
                            else
                            {
                                DisplayValue = Converter.Convert((string)Value, typeof(string), null, CultureInfo.InvariantCulture) as string;
                            }
                            break;
                        case 1:                            
                            // Index 1 tests only dayByChart[1], for 1, 2, 5, 6 or 7, so the list
                            // needs at least two entries for this case.
                            if (dayByChart[1].ErrorId == 1 || dayByChart[1].ErrorId == 2 || dayByChart[1].ErrorId == 5 || dayByChart[1].ErrorId == 6 || dayByChart[1].ErrorId == 7)
                            {
                                DisplayValue = "-";
                            }
                            else
                            {
                                DisplayValue = Converter.Convert((string)Value, typeof(string), null, CultureInfo.InvariantCulture) as string;
                            }
                            break;
                        default:
                            break;
                    }
                }
            }
        }
        
        /// <summary>
        /// The value coming from the the textbox could be time ro level
        /// The following method will check if the timeText is preceeded with
        /// the 0 if there is only one digit given in the text. Otherwise tries
        /// to padright the given text with 0.
        /// the checks for the given text against the regular expression which handles
        /// the valid format of the time.
        /// </summary>
        /// <param name="timeString"></param>
        /// <returns></returns>
        private DateTime ValidateTextValue(string timeString)
        {
            try
            {
                // Starts from scheduleTime, the last DateTime that Value held. Whenever the text
                // does not form a valid time, that value is returned unchanged, so bad input keeps
                // the previous time.
                var resultTime = this.scheduleTime;

                // Blank text clears DisplayValue but processing goes on. "" becomes "00:00" below
                // and parses as midnight.
                if (string.IsNullOrWhiteSpace(timeString))
                {
                    DisplayValue = string.Empty;
                }

                // The text is normalized by its number of colon-separated parts. Examples: "7"
                // gives "07:00", ":30" gives "00:30", and "9:5" gives "09:50" because minutes are
                // padded on the right. "1:2:3" has three parts and returns scheduleTime.
                var splittedArray = timeString.Split(':').ToArray();                
                if (splittedArray.Count() == 1)
                {
                    timeString = timeString.PadLeft(2, '0') + ":00";
                }
                else if(splittedArray.Count() == 2 && (splittedArray[0] == string.Empty))
                {
                    timeString = "00" + timeString.PadRight(2, '0');
                }
                else if(splittedArray.Count() == 2)
                {
                    timeString = splittedArray[0].PadLeft(2, '0') + ":" + splittedArray[1].PadRight(2, '0');
                }
                else
                {
                    return resultTime;
                }
                // Text that still fails the 00:00 to 23:59 pattern after padding, such as "25:00"
                // or "123:45", returns scheduleTime.
                Regex rTime = new Regex(@"^(?:0?[0-9]|1[0-9]|2[0-3]):[0-5][0-9]$");
                if (rTime.IsMatch(timeString))
                {
                    // ParseExact with only a time pattern fills in today's date; the Value setter
                    // then moves the time onto scheduleTime's date.
                    resultTime = DateTime.ParseExact(timeString, @"HH:mm", CultureInfo.InvariantCulture);
                }

                return resultTime;
            }
            catch
            {
                throw;
            }
        }

        #endregion

        #region [ Private Membership ]
        
        /// <summary>
        /// The list stored by the last DataList coercion and read by ValueValidation; each instance
        /// keeps its own.
        /// </summary>
        private List<ChartAxisValue> dayByChart;
        
        /// <summary>
        /// Starts at DateTime.MinValue (0001-01-01 00:00) and is updated with every DateTime
        /// coerced into Value. It supplies the fallback of ValidateTextValue and the date applied
        /// by the Value setter.
        /// </summary>
        private DateTime scheduleTime = new DateTime();
        /// <summary>
        /// Text of the last non-DateTime value coerced into Value.
        /// </summary>
        private string scheduleLevel;
        private ContentControl body;
        private TextBox txtBox;
        /// <summary>
        /// Copy of the latest coerced DisplayValue.
        /// </summary>
        private string prevValue = string.Empty;
        
        #endregion

        #region [ Value converter ]       
        /// <summary>
        /// NullConverter pass thorugh the value.
        /// </summary>
        private class NullConverter : IValueConverter
        {
            /// <summary>
            /// Returns value.ToString() when a string is requested, as every call in
            /// ValueValidation does, and the value itself otherwise. A null value with a string
            /// target throws, since ToString is called on it.
            /// </summary>
            public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
            {
                if (targetType.Equals(typeof(string)))
                {
                    return value.ToString();
                }
                return value;
            }

            /// <summary>
            /// A string is changed to targetType with Convert.ChangeType, e.g. "5" to int gives 5;
            /// other values pass through unchanged.
            /// </summary>
            public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
            {
                if (value is string)
                {
                    return System.Convert.ChangeType(value, targetType);
                }
                return value;
            }
        }
        #endregion
    }
}
