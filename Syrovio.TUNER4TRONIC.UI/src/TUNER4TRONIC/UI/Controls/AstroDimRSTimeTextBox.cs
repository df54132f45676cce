namespace Syrovio.TUNER4TRONIC.UI.Controls
{
	#region Using Directives

	using System;
	using System.ComponentModel;
	using System.Linq;
	using System.Text.RegularExpressions;
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Input;
	using System.Windows.Media;
	using System.Windows.Threading;

	#endregion Using Directives

	[TemplatePart(Name = "Main", Type = typeof(Border))]
	[TemplatePart(Name = "Body", Type = typeof(ContentControl))]
	[TemplatePart(Name = "TxtBox", Type = typeof(TextBox))]
	public class AstroDimRSTimeTextBox : Control, INotifyPropertyChanged
    {

        #region Events

        /// <summary>
        /// All of these events bubble, so a containing element can handle them for several boxes at
        /// once.
        /// </summary>
        public static readonly RoutedEvent DateValueChangedEvent = EventManager.RegisterRoutedEvent("DateValueChanged", RoutingStrategy.Bubble, typeof(RoutedPropertyChangedEventHandler<object>), typeof(AstroDimRSTimeTextBox));
		public static readonly RoutedEvent DisplayValueChangedEvent = EventManager.RegisterRoutedEvent("DisplayValueChanged", RoutingStrategy.Bubble, typeof(RoutedPropertyChangedEventHandler<string>), typeof(AstroDimRSTimeTextBox));
		public static readonly RoutedEvent DayChangedTimeChangedEvent = EventManager.RegisterRoutedEvent("DayChangedTimeChanged", RoutingStrategy.Bubble, typeof(RoutedPropertyChangedEventHandler<object>), typeof(AstroDimRSTimeTextBox));
		public static readonly RoutedEvent DefaultValueChangedEvent = EventManager.RegisterRoutedEvent("DefaultValueChanged", RoutingStrategy.Bubble, typeof(RoutedPropertyChangedEventHandler<object>), typeof(AstroDimRSTimeTextBox));

        #endregion Events

        #region PropertyChanged EventHandler

        public event PropertyChangedEventHandler PropertyChanged;

		#endregion PropertyChanged EventHandler

		#region DependencyProperty's

        public static readonly DependencyProperty IsValidProperty = DependencyProperty.Register("IsValid", typeof(bool), typeof(AstroDimRSTimeTextBox), new FrameworkPropertyMetadata(false));
		public static readonly DependencyProperty DefaultValueProperty = DependencyProperty.Register("DefaultValue", typeof(object), typeof(AstroDimRSTimeTextBox),
			new FrameworkPropertyMetadata(null,
			new PropertyChangedCallback((obj, args) => //// On Property Changed
			{
				AstroDimRSTimeTextBox control = obj as AstroDimRSTimeTextBox;
				RoutedPropertyChangedEventArgs<object> changedEventArgs = new RoutedPropertyChangedEventArgs<object>(args.OldValue, args.NewValue, DefaultValueChangedEvent);
				control.RaiseEvent(changedEventArgs);
			}),
			new CoerceValueCallback((obj, value) => //// On Coerced Value
			{
				if (obj is AstroDimRSTimeTextBox)
				{
					return value;
				}
				else
				{
					throw new NotSupportedException();
				}
			})));

		public static readonly DependencyProperty DateValueProperty = DependencyProperty.Register("DateValue", typeof(object), typeof(AstroDimRSTimeTextBox),
			new FrameworkPropertyMetadata(null,
			new PropertyChangedCallback((obj, args) => //// On Property Changed
			{
				if (obj is AstroDimRSTimeTextBox)
				{
					AstroDimRSTimeTextBox control = obj as AstroDimRSTimeTextBox;
					RoutedPropertyChangedEventArgs<object> changedEventArgs = new RoutedPropertyChangedEventArgs<object>(args.OldValue, args.NewValue, DateValueChangedEvent);
					control.RaiseEvent(changedEventArgs);

					// When IsValid is false, the typed value is not shown. ValidateRange clears
					// the text and draws the red border instead.
					if (control.IsValid)
					{
						control.DisplayValue = control.ValueValidation();

						// A DateValue change is the only place that clears the inner box's red
						// border. ValidateRange's valid branch clears only the control's own
						// border.
						control.TxtBox.Text = control.DisplayValue;
						control.TxtBox.ClearValue(Border.BorderBrushProperty);
					}
					else // Invalid
					{
						control.ValidateRange();
					}
				}
			}),
			new CoerceValueCallback((obj, value) => //// On Coerced Value
				{
					if (obj is AstroDimRSTimeTextBox)
					{
						AstroDimRSTimeTextBox control = obj as AstroDimRSTimeTextBox;
						// A null DateValue is replaced by the last non-null value, which starts as
						// default(DateTime). The cast requires any non-null value to be a
						// DateTime.
						if (value != null)
						{
							control.previousValue = (DateTime)value;
						}

						return control.previousValue;
                    }
					else
					{
						throw new NotSupportedException();
					}
				})));

		public static readonly DependencyProperty DisplayValueProperty = DependencyProperty.Register("DisplayValue", typeof(string), typeof(AstroDimRSTimeTextBox),
			new FrameworkPropertyMetadata(string.Empty,
			new PropertyChangedCallback((obj, args) => //// On Property Changed
			{
				if (obj is AstroDimRSTimeTextBox)
				{
					AstroDimRSTimeTextBox control = obj as AstroDimRSTimeTextBox;
					RoutedPropertyChangedEventArgs<string> changedEventArgs = new RoutedPropertyChangedEventArgs<string>(args.OldValue as string, args.NewValue as string, DisplayValueChangedEvent);
					control.RaiseEvent(changedEventArgs);
				}
			}),
			new CoerceValueCallback((obj, value) => //// On Coerced Value
			{
				if (obj is AstroDimRSTimeTextBox)
				{
					return (string)value;
				}
				else
				{
					throw new NotSupportedException();
				}
			})));

		public static readonly DependencyProperty DayChangedTimeProperty = DependencyProperty.Register("DayChangedTime", typeof(object), typeof(AstroDimRSTimeTextBox),
			new FrameworkPropertyMetadata(null,
			new PropertyChangedCallback((obj, args) => //// On Property Changed
			{
				if (obj is AstroDimRSTimeTextBox)
				{
					AstroDimRSTimeTextBox control = obj as AstroDimRSTimeTextBox;
					RoutedPropertyChangedEventArgs<object> changedEventArgs = new RoutedPropertyChangedEventArgs<object>(args.OldValue, args.NewValue, DayChangedTimeChangedEvent);
					control.RaiseEvent(changedEventArgs);
				}
			}),
			new CoerceValueCallback((obj, value) => //// On Coerced Value
			{
				if (obj is AstroDimRSTimeTextBox)
				{
					var control = value;
					if (control is TimeSpan)
					{
						// The field is static, so the most recent TimeSpan coerced on any instance
						// is the day-change time every instance compares against. Values that are
						// not a TimeSpan pass through without changing it.
						dayChangedTime = (TimeSpan)control;
					}

					return control;
				}
				else
				{
					throw new NotSupportedException();
				}
			})));
		#endregion DependencyProperty's

		#region Properties

        /// <summary>
        /// The getter never returns null. Until the template supplies the part, it creates a
        /// TextBox that is not in the visual tree, so callbacks that run before the template is
        /// applied still have a box to write to.
        /// </summary>
        public TextBox TxtBox 
		{
			get
			{
				if (txtBox == null)
				{
					txtBox = new TextBox();
				}

				return txtBox;
			}

			set
			{
				txtBox = value;
				OnPropertyChanged("TxtBox");
			}
		}

		public object DefaultValue
		{
			get { return GetValue(DefaultValueProperty); }
			set { SetValue(DefaultValueProperty, value); }
		}

		public object DateValue
		{
			get { return GetValue(DateValueProperty); }
			set { SetValue(DateValueProperty, value); }
		}

		public string DisplayValue
		{
			get { return GetValue(DisplayValueProperty) as string; }
			set { SetValue(DisplayValueProperty, value); }
		}

		public object DayChangedTime
		{
			get { return GetValue(DayChangedTimeProperty); }
			set { SetValue(DayChangedTimeProperty, value); }
		}

		public bool IsValid
		{
			get { return (bool)GetValue(IsValidProperty); }
			set { SetValue(IsValidProperty, value); }
		}
		#endregion Properties	

		#region Private Member Variables

		private static TimeSpan dayChangedTime;
		private DateTime previousValue;
		private ContentControl body;
		private TextBox txtBox;
		#endregion Private Member Variables

		#region Constructor

        /// <summary>
        /// Initializes static members of the <see cref="AstroDimRSTimeTextBox"/> class.
        /// </summary>
        static AstroDimRSTimeTextBox()
		{
			// This links the control to its default theme style, which must provide the Main, Body
			// and TxtBox parts.
			FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(AstroDimRSTimeTextBox), new FrameworkPropertyMetadata(typeof(AstroDimRSTimeTextBox)));
		}
		#endregion Constructor

		#region Events Handler

        /// <summary>
        /// Applies the template.
        /// </summary>
        public override void OnApplyTemplate()
		{
			base.OnApplyTemplate();

			if (Template != null)
			{
				FrameworkElement main = Template.FindName("Main", this) as FrameworkElement;
				body = Template.FindName("Body", this) as ContentControl;
				TxtBox = Template.FindName("TxtBox", this) as TextBox;
				if (TxtBox != null)
				{
					TxtBox.GotFocus += TxtBox_GotFocus;
					TxtBox.LostFocus += this.TxtBox_LostFocus;
					TxtBox.IsEnabledChanged += this.TxtBox_EnabledChanged;
					TxtBox.PreviewTextInput += this.TxtBox_PreviewTextInput;
					TxtBox.MouseDoubleClick += SelectAll;
					TxtBox.GotKeyboardFocus += SelectAll;
					// Focus on the control itself is passed to the inner box with its text
					// selected.
					this.GotFocus += SelectAll;
					TxtBox.PreviewMouseLeftButtonDown += this.TxtBox_PreviewMouseLeftButtonDown;
					TxtBox.KeyUp += TxtBox_KeyUp;
					TxtBox.KeyDown += TxtBox_KeyDown;
					TxtBox.PreviewKeyDown += TxtBox_PreviewKeyDown;
					// Removing the context menu takes away the mouse route to cut and paste.
					TxtBox.ContextMenu = null;
					TxtBox.HorizontalContentAlignment = System.Windows.HorizontalAlignment.Center;
					TxtBox.VerticalContentAlignment = System.Windows.VerticalAlignment.Center;

					this.IsEnabledChanged += this.AstroDimRSTimeTextBox_IsEnabledChanged;					
					DataObject.AddCopyingHandler(TxtBox, NoDragCopy);
					DataObject.AddPastingHandler(TxtBox, this.OnPasteTime);				
				}
			}
		}		
		#endregion Events Handler

		#region Protected Methods

		/// <summary>
		/// Called when on Property Changed.
		/// </summary>
		/// <param name="propertyName">Name of the property.</param>
		protected void OnPropertyChanged(string propertyName)
		{
			if (PropertyChanged != null)
			{
				PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
		#endregion Protected Methods

		#region Private Methods

		/// <summary>
		/// AstroDims the R s time text box_ is enabled changed.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="DependencyPropertyChangedEventArgs" /> instance containing the event data.</param>
		private void AstroDimRSTimeTextBox_IsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			ValidateRange();
		}

		/// <summary>
		/// Validates the time range.
		/// </summary>
		private void ValidateRange()
		{
			// A disabled control always gets a grey border, whether or not the value is valid.
			if (this.IsEnabled)
			{
				if (!this.IsValid)
				{
					// Invalid input clears the text and paints both the inner box and the control
					// red.
					TxtBox.Text = string.Empty;
					TxtBox.BorderBrush = new SolidColorBrush(Colors.Red);
					TxtBox.BorderThickness = new Thickness(1.05, 1.05, 1.05, 1.05);
					this.BorderBrush = new SolidColorBrush(Colors.Red);
					this.BorderThickness = new Thickness(1.05, 1.05, 1.05, 1.05);
				}
				else
				{
					this.ClearValue(Border.BorderBrushProperty);
				}
			}
			else
			{
				this.BorderBrush = new SolidColorBrush(Colors.Gray);
				this.BorderThickness = new Thickness(1.05, 1.05, 1.05, 1.05);
			}
		}

		/// <summary>
		/// Handles the PreviewTextInput event of the TxtBox control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="TextCompositionEventArgs" /> instance containing the event data.</param>
		private void TxtBox_PreviewTextInput(object sender, TextCompositionEventArgs e)
		{
			// Only the last character of the composed text is checked. A single ':' is let through
			// while the box holds no colon. Every other non-digit is rejected.
			if (!(char.IsDigit(e.Text, e.Text.Length - 1)))
			{
				if (e.Text.Contains(':'))
				{
					if (this.txtBox.Text.Contains(':'))
					{
						e.Handled = true;
					}
					else
					{
						e.Handled = false;
					}
				}
				else
				{
					e.Handled = true;
				}
			}
		}

		/// <summary>
		/// Selects all the text in the text box.
		/// </summary>
		/// <param name="sender">The object where the event handler is attached.</param>
		/// <param name="e">The event data.</param>
		private void SelectAll(object sender, RoutedEventArgs e)
		{
			if (TxtBox != null)
			{
				TxtBox.Focus();
				TxtBox.SelectAll();
			}
		}

		/// <summary>
		/// Handles the PreviewMouseLeftButtonDown event of the TxtBox control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="MouseButtonEventArgs" /> instance containing the event data.</param>
		private void TxtBox_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			TextBox textbox = sender as TextBox;
			if (textbox != null)
			{
				if (!textbox.IsKeyboardFocusWithin)
				{
					// Swallowing the first click stops the caret from being placed. Focusing the
					// box instead raises GotKeyboardFocus, whose SelectAll handler selects the
					// whole time.
					e.Handled = true;
					textbox.Focus();
				}
			}
		}

		/// <summary>
		/// Handles the PreviewKeyDown event of the TxtBox control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="KeyEventArgs" /> instance containing the event data.</param>
		private void TxtBox_PreviewKeyDown(object sender, KeyEventArgs e)
		{
			// Ctrl+X is blocked, so cutting cannot empty the box. Copying with the keyboard is
			// still allowed.
			if ((Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control)
			{
				if (e.Key == Key.X)
				{
					e.Handled = true;
				}
			}

			// Space is blocked at the key level, before text input is checked.
			if (e.Key == Key.Space)
			{
				e.Handled = true;
			}
		}

        /// <summary>
        /// Handles the Drag event of the TxtBox control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="DataObjectCopyingEventArgs" /> instance containing the event data.</param>
        private void NoDragCopy(object sender, DataObjectCopyingEventArgs e)
		{
			// Only drag-copies are cancelled. Copying with the keyboard still works.
			if (e.IsDragDrop)
			{
				e.CancelCommand();
			}
		}

		/// <summary>
		/// Handles the Paste event of the TxtBox control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="DataObjectPastingEventArgs" /> instance containing the event data.</param>
		private void OnPasteTime(object sender, DataObjectPastingEventArgs e)
		{
			// Dropping text is always refused. Only the clipboard paste path is checked for a
			// valid time.
			if (e.IsDragDrop)
			{
				e.CancelCommand();
				return;
			}

			string text = e.SourceDataObject.GetData(DataFormats.Text) as string;
			if (text == null || !this.IsTimeTextAllowed(text))
			{
				e.Handled = true;
				e.CancelCommand();
				return;
			}
		}

		/// <summary>
		/// Determines whether [is time text allowed] [the specified string].
		/// </summary>
		/// <param name="str">The string.</param>
		/// <returns>Result of the time text allowed.</returns>
		private bool IsTimeTextAllowed(string str)
		{
			// On paste, one digit is taken as a whole hour: "7" is checked as "07:00". Anything
			// else must be exactly HH:mm with a two-digit hour, so "7:30" can be typed but not
			// pasted. Only the pasted text is checked, not the text that results after the paste.
			Regex regex = new Regex("^([0-9]{1})$");

			if (regex.IsMatch(str))
			{
				if (Convert.ToInt32(str) >= 0 && Convert.ToInt32(str) <= 23)
				{
					str = string.Format("{0}:{1}", str.PadLeft(2, '0'), "00");
				}
			}

			regex = new Regex(@"^(?:[01][0-9]|2[0-3]):[0-5][0-9]$");
			return regex.IsMatch(str);
		}

		/// <summary>
		/// Handles the GotFocus event of the TxtBox control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="RoutedEventArgs" /> instance containing the event data.</param>
		private void TxtBox_GotFocus(object sender, RoutedEventArgs e)
		{
			TxtBox.SelectAll();
		}

        /// <summary>
        /// Handles the EnabledChanged event of the TxtBox control. And update the visual.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="DependencyPropertyChangedEventArgs" /> instance containing the event data.</param>
        private void TxtBox_EnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			if ((bool)e.NewValue == true)
			{
				Foreground = Brushes.Black;
			}
			else
			{
				Foreground = Brushes.Gray;
			}
		}

		/// <summary>
		/// Handles the KeyDown event of the TxtBox control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="KeyEventArgs" /> instance containing the event data.</param>
		private void TxtBox_KeyDown(object sender, KeyEventArgs e)
		{
			// When the text is blank, Return does nothing here. The value is still taken from the
			// text when focus is lost.
			if (string.IsNullOrWhiteSpace(TxtBox.Text))
			{
				e.Handled = false;
				return;
			}

			if (e.Key == Key.Return)
			{
				DateTime enteredTime = this.ValidateTextValue(TxtBox.Text);
				// Assigning an equal DateValue does not run its changed callback, so that case
				// reformats the text here instead. For example, "7" is rewritten as "07:00".
				if ((DateTime)DateValue != enteredTime)
				{
					DateValue = ValidateTextValue(TxtBox.Text);
				}
				else
				{
					DisplayValue = ((DateTime)DateValue).ToString("HH:mm");
					TxtBox.Text = DisplayValue;
				}
			}
		}

		/// <summary>
		/// Handles the KeyUp event of the TxtBox control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="KeyEventArgs" /> instance containing the event data.</param>
		private void TxtBox_KeyUp(object sender, KeyEventArgs e)
		{
			// Return is handled again on key-up. This pass refreshes only DisplayValue, not the
			// text.
			if (e.Key == System.Windows.Input.Key.Return)
			{
				DateTime enteredTime = this.ValidateTextValue(TxtBox.Text);
				if ((DateTime)DateValue != enteredTime)
				{
					DateValue = ValidateTextValue(TxtBox.Text);
				}
				else
				{
					DisplayValue = ((DateTime)DateValue).ToString("HH:mm");
				}
			}
		}

		/// <summary>
		/// Handles the LostFocus event of the TxtBox control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="RoutedEventArgs" /> instance containing the event data.</param>
		private void TxtBox_LostFocus(object sender, RoutedEventArgs e)
		{
			DateTime enteredTime = this.ValidateTextValue(TxtBox.Text);
			if ((DateTime)DateValue != enteredTime)
			{
				DateValue = this.ValidateTextValue(TxtBox.Text);
			}
			else
			{
				DisplayValue = ((DateTime)DateValue).ToString("HH:mm");
			}
		}

		/// <summary>
		/// Values the validation.
		/// </summary>
		/// <returns>Returns the dateTime.</returns>
		private string ValueValidation()
		{
			// This reads previousValue, which is the coerced value, rather than reading DateValue
			// back.
			DateTime dateTime = this.previousValue;
			dateTime.ToShortTimeString();
			return dateTime.ToString("HH:mm");
		}

		/// <summary>
		/// Validates the text value.
		/// </summary>
		/// <param name="timeString">The time string.</param>
		/// <returns>Returns the dateTime.</returns>
		private DateTime ValidateTextValue(string timeString)
		{
			DateTime dateTime = this.previousValue;
			if (string.IsNullOrWhiteSpace(timeString))
			{
				DisplayValue = string.Empty;
			}

			// The text is normalised before matching. "7" becomes "07:00", "7:3" becomes "07:30"
			// and ":30" becomes "00:30". An empty string becomes "00:00". Text with more than one
			// colon returns the previous value unchanged.
			string[] convertedString = timeString.Split(':');
			if (convertedString.Count() == 1)
			{
				timeString = timeString.PadLeft(2, '0') + ":00";
			}
			else if (convertedString.Count() == 2 && convertedString[0] == string.Empty)
			{
				timeString = "00" + timeString.PadRight(2, '0');
			}
			else if (convertedString.Count() == 2)
			{
				timeString = convertedString[0].PadLeft(2, '0') + ":" + convertedString[1].PadRight(2, '0');
			}
			else
			{
				return dateTime;
			}

			// If the normalised text does not match, the previous value is returned. For example,
			// "123" becomes "123:00", fails the match, and leaves the time as it was.
			Regex regex = new Regex(@"^(?:0?[0-9]|1[0-9]|2[0-3]):[0-5][0-9]$");

			if (regex.IsMatch(timeString))
			{
				DateTime tempTime = DateTime.ParseExact(timeString, "HH:mm", System.Globalization.CultureInfo.InvariantCulture);
				// Seconds are always zero because the "HH:mm" format carries no seconds.
				TimeSpan tempSpanTime = new TimeSpan(tempTime.Hour, tempTime.Minute, tempTime.Second);
				DateTime refDate = Convert.ToDateTime(this.DefaultValue);

				// Times earlier than the day-change time belong to the next day after
				// DefaultValue's date. Example: with a day-change time of 12:00, "03:15" gives
				// DefaultValue's date plus one day at 03:15, while "18:40" stays on DefaultValue's
				// date.
				if (tempSpanTime < dayChangedTime)
				{
					// The date is written with ToShortDateString and read back by
					// Convert.ToDateTime, and both use the current culture.
					dateTime = Convert.ToDateTime(string.Format("{0} {1}:00", refDate.AddDays(1).ToShortDateString(), timeString));
				}
				else
				{
					dateTime = Convert.ToDateTime(string.Format("{0} {1}:00", refDate.ToShortDateString(), timeString));
				}
			}

			return dateTime;
		}

		#endregion Private Functions
	}
}
