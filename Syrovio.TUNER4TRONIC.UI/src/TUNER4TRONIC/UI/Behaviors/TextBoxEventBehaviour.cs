using System;
using System.Windows;
using System.Windows.Input;

namespace Syrovio.TUNER4TRONIC.UI.Behaviors
{
    /// <summary>
    /// TextBoxEventBehaviour
    /// </summary>
    public class TextBoxEventBehaviour : DependencyObject
    {
        /// <summary>
        /// The previewkeyboard loss_focus_property
        /// </summary>
        private static DependencyProperty previewKeyboardLossFocusProperty;

        /// <summary>
        /// The preview keyboard up lossfocus event
        /// </summary>
        private static readonly RoutedEvent PreviewKeyboardLossFocusEvent = UIElement.PreviewLostKeyboardFocusEvent;

        /// <summary>
        /// Identifies the previewkeyboardlossfocus attached property.
        /// </summary>
        public static readonly DependencyProperty PreviewKeyboardLossFocusCommandProperty = DependencyProperty.RegisterAttached(
            "PreviewKeyboardLossFocusCommand",
            typeof(ICommand),
            typeof(TextBoxEventBehaviour),
            new PropertyMetadata(PreviewKeyboardLossFocusCallBack));

        /// <summary>
        /// The TextInput event.
        /// </summary>
        private static readonly RoutedEvent PreviewTextInputEvent = UIElement.PreviewTextInputEvent;

        /// <summary>
        /// Identifies the text input attached property.
        /// </summary>
        public static readonly DependencyProperty TextInputCommandProperty = DependencyProperty.RegisterAttached("TextInputCommand", typeof(ICommand), typeof(TextBoxEventBehaviour), new PropertyMetadata(TextInputCallBack));

        /// <summary>
        /// The preview text input property
        /// </summary>
        private static DependencyProperty previewTextInputProperty;

        /// <summary>
        /// The preview key down
        /// </summary>
        private static readonly RoutedEvent PeviewKeyDownEvent = UIElement.PreviewKeyDownEvent;

        /// <summary>
        /// The preview key down property
        /// </summary>
        private static DependencyProperty peviewKeyDownProperty;

        /// <summary>
        /// Identifies the preview key down
        /// </summary>
        public static readonly DependencyProperty PeviewKeyDownCommandProperty = DependencyProperty.RegisterAttached("PeviewKeyDownCommand", typeof(ICommand), typeof(TextBoxEventBehaviour), new PropertyMetadata(PeviewKeyDownCallBack));

        /// <summary>
        /// Gets or sets the previewkeyboardlossfocus command.
        /// </summary>
        public ICommand PreviewKeyboardLossFocusCommand
        {
            get
            {
                return (ICommand)GetValue(PreviewKeyboardLossFocusCommandProperty);
            }

            set
            {
                SetValue(PreviewKeyboardLossFocusCommandProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the text input command.
        /// </summary>
        public ICommand TextInputCommand
        {
            get
            {
                return (ICommand)GetValue(TextInputCommandProperty);
            }

            set
            {
                SetValue(TextInputCommandProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the preview key down command.
        /// </summary>
        public ICommand PeviewKeyDownCommand
        {
            get
            {
                return (ICommand)GetValue(PeviewKeyDownCommandProperty);
            }

            set
            {
                SetValue(PeviewKeyDownCommandProperty, value);
            }
        }

        /// <summary>
        /// Gets the previewkeyboardlossfocus command.
        /// </summary>
        /// <param name="obj">The object.</param>
        /// <returns>The command.</returns>
        public static ICommand GetPreviewKeyboardLossFocusCommand(UIElement obj)
        {
            return (ICommand)obj.GetValue(PreviewKeyboardLossFocusCommandProperty);
        }

        /// <summary>
        /// Gets the text input command.
        /// </summary>
        /// <param name="obj">The object.</param>
        /// <returns>The command.</returns>
        public static ICommand GetTextInputCommand(UIElement obj)
        {
            return (ICommand)obj.GetValue(TextInputCommandProperty);
        }

        /// <summary>
        /// Gets the preview key down command.
        /// </summary>
        /// <param name="obj">The object.</param>
        /// <returns>The command.</returns>
        public static ICommand GetPeviewKeyDownCommand(UIElement obj)
        {
            return (ICommand)obj.GetValue(PeviewKeyDownCommandProperty);
        }

        /// <summary>
        /// Previews the keyboard loss focus event handler.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
        public static void PreviewKeyboardLossFocusEventHandler(object sender, RoutedEventArgs e)
        {
            // The sender is the element the handler was added to, and the command is read from it
            // at event time.
            var obj = sender as DependencyObject;
            if (obj != null)
            {
                // previewKeyboardLossFocusProperty is set by the change callback before this
                // handler can ever be added, so it is non-null here.
                var command = obj.GetValue(previewKeyboardLossFocusProperty) as ICommand;
                // The raw routed event args are the parameter for both CanExecute and Execute.
                // They can be marked Handled to stop the event's tunnelling.
                if (command != null && command.CanExecute(e))
                {
                    command.Execute(e);
                }
            }
        }

        /// <summary>
        /// Sets the previewkeyboardlossfocus command.
        /// </summary>
        /// <param name="obj">The object.</param>
        /// <param name="value">The value.</param>
        public static void SetPreviewKeyboardLossFocusCommand(UIElement obj, ICommand value)
        {
            obj.SetValue(PreviewKeyboardLossFocusCommandProperty, value);
        }

        /// <summary>
        /// Sets the text input command.
        /// </summary>
        /// <param name="obj">The object.</param>
        /// <param name="value">The value.</param>
        public static void SetTextInputCommand(UIElement obj, ICommand value)
        {
            obj.SetValue(TextInputCommandProperty, value);
        }

        /// <summary>
        /// Texts the input event handler.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
        public static void TextInputEventHandler(object sender, RoutedEventArgs e)
        {
            var obj = sender as DependencyObject;
            if (obj != null)
            {
                // previewTextInputProperty is assigned in TextInputCallBack before this handler is
                // added, so the lookup has a property to read.
                var command = obj.GetValue(previewTextInputProperty) as ICommand;
                // The parameter is the raw event args, a TextCompositionEventArgs at runtime.
                // Setting Handled on it keeps the text out of the control.
                if (command != null && command.CanExecute(e))
                {
                    command.Execute(e);
                }
            }
        }

        /// <summary>
        /// Previews the key down event handler.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
        public static void PeviewKeyDownEventHandler(object sender, RoutedEventArgs e)
        {
            var obj = sender as DependencyObject;
            if (obj != null)
            {
                // peviewKeyDownProperty is assigned in PeviewKeyDownCallBack before this handler
                // is added, so it is non-null here.
                var command = obj.GetValue(peviewKeyDownProperty) as ICommand;
                // The parameter is the raw event args, a KeyEventArgs at runtime. Marking it
                // Handled stops the key from reaching the control.
                if (command != null && command.CanExecute(e))
                {
                    command.Execute(e);
                }
            }
        }

        /// <summary>
        /// Sets the preview key down command.
        /// </summary>
        /// <param name="obj">The object.</param>
        /// <param name="value">The value.</param>
        public static void SetPeviewKeyDownCommand(UIElement obj, ICommand value)
        {
            obj.SetValue(PeviewKeyDownCommandProperty, value);
        }

        /// <summary>
        /// Previews the keyboard loss focus call back.
        /// </summary>
        /// <param name="obj">The object.</param>
        /// <param name="args">The <see cref="DependencyPropertyChangedEventArgs"/> instance containing the event data.</param>
        private static void PreviewKeyboardLossFocusCallBack(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            var element = obj as UIElement;
            // The property identifier is cached in a static field because the handler is static
            // and can only reach the command through it. Every element shares this one field.
            previewKeyboardLossFocusProperty = args.Property;

            if (element != null)
            {
                // When one command replaces another, the old handler is removed first so the
                // element never holds two subscriptions. RemoveHandler matches by method, so the
                // new delegate instance is enough.
                if (args.OldValue != null)
                {
                    element.RemoveHandler(PreviewKeyboardLossFocusEvent, new RoutedEventHandler(PreviewKeyboardLossFocusEventHandler));
                }

                // A null new value leaves the element unsubscribed. This is how clearing the
                // command detaches the handler.
                if (args.NewValue != null)
                {
                    // AddHandler accepts a plain RoutedEventHandler for any routed event. The
                    // handler therefore receives the base RoutedEventArgs type.
                    element.AddHandler(PreviewKeyboardLossFocusEvent, new RoutedEventHandler(PreviewKeyboardLossFocusEventHandler));
                }
            }
        }

        /// <summary>
        /// Texts the input callback.
        /// </summary>
        /// <param name="obj">The object.</param>
        /// <param name="args">The <see cref="DependencyPropertyChangedEventArgs"/> instance containing the event data.</param>
        private static void TextInputCallBack(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            var element = obj as UIElement;
            // The property identifier is cached statically for the static TextInputEventHandler to
            // read back the command.
            previewTextInputProperty = args.Property;

            if (element != null)
            {
                // Removing before adding keeps exactly one subscription when the command is
                // swapped.
                if (args.OldValue != null)
                {
                    element.RemoveHandler(PreviewTextInputEvent, new RoutedEventHandler(TextInputEventHandler));
                }

                if (args.NewValue != null)
                {
                    // Attached to PreviewTextInput, so the command runs during tunnelling, before
                    // the control inserts the text.
                    element.AddHandler(PreviewTextInputEvent, new RoutedEventHandler(TextInputEventHandler));
                }
            }
        }

        /// <summary>
        /// The peviewkeydown callback.
        /// </summary>
        /// <param name="obj">The Object.</param>
        /// <param name="args">The <see cref="DependencyPropertyChangedEventArgs"/> instance containing the event data.</param>
        private static void PeviewKeyDownCallBack(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            var element = obj as UIElement;
            // The property identifier is cached statically for the static
            // PeviewKeyDownEventHandler to read back the command.
            peviewKeyDownProperty = args.Property;

            if (element != null)
            {
                // Removing before adding keeps exactly one subscription when the command is
                // swapped.
                if (args.OldValue != null)
                {
                    element.RemoveHandler(PeviewKeyDownEvent, new RoutedEventHandler(PeviewKeyDownEventHandler));
                }

                if (args.NewValue != null)
                {
                    // Attached to the tunnelling PreviewKeyDown event, so the command sees keys
                    // before the element's own handling.
                    element.AddHandler(PeviewKeyDownEvent, new RoutedEventHandler(PeviewKeyDownEventHandler));
                }
            }
        }
    }
}
