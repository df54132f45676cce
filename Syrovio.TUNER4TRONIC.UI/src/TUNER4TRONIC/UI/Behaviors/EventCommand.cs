using System;
using System.Reflection;
using System.Windows;
using System.Windows.Input;

namespace Syrovio.TUNER4TRONIC.UI.Behaviors
{
    /// <summary>
    /// Command
    /// </summary>
    public class EventCommand
    {
        /// <summary>
        /// The command property.
        /// </summary>
        public static readonly DependencyProperty CommandProperty = DependencyProperty.RegisterAttached("Command", typeof(ICommand), typeof(EventCommand));

        /// <summary>
        /// The Event name.
        /// </summary>
        public static readonly DependencyProperty EventNameProperty = DependencyProperty.RegisterAttached("Name", typeof(string), typeof(EventCommand), new FrameworkPropertyMetadata(NameChanged));

        /// <summary>
        /// Set the Command property.
        /// </summary>
        /// <param name="target">
        /// The target.
        /// </param>
        /// <param name="value">
        /// The value.
        /// </param>
        public static void SetCommand(DependencyObject target, ICommand value)
        {
            // Setting a non-null value here does not subscribe to anything. The event is only
            // hooked when the Name property is set.
            target.SetValue(CommandProperty, value);
        }

        /// <summary>
        /// Return the value of the Command property.
        /// </summary>
        /// <param name="target">
        /// The target.
        /// </param>
        /// <returns>
        /// The command property.
        /// </returns>
        public static ICommand GetCommand(DependencyObject target)
        {
            return (ICommand)target.GetValue(CommandProperty);
        }

        /// <summary>
        /// Set the name of the event to be captured.
        /// </summary>
        /// <param name="target">
        /// The target.
        /// </param>
        /// <param name="value">
        /// The value.
        /// </param>
        public static void SetName(DependencyObject target, string value)
        {
            target.SetValue(EventNameProperty, value);
        }

        /// <summary>
        /// Return the value of the name property.
        /// </summary>
        /// <param name="target">
        /// The target.
        /// </param>
        /// <returns> 
        /// The name
        /// </returns>
        public static string GetName(DependencyObject target)
        {
            return (string)target.GetValue(EventNameProperty);
        }

        /// <summary>
        /// Invoked when the name property is changed.
        /// </summary>
        /// <param name="target">
        /// The target.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        private static void NameChanged(DependencyObject target, DependencyPropertyChangedEventArgs e)
        {
            // Only UIElement targets are wired. On any other DependencyObject the name is stored
            // but no handler is attached.
            var element = target as UIElement;

            if (element == null)
            {
                return;
            }

            // Hooks only when the name goes from null to a value, and unhooks only when it goes
            // from a value to null. A change from one non-null name to another falls through both
            // branches.
            if (e.NewValue != null && e.OldValue == null)
            {
                // The name must match a public event on the element's runtime type. Otherwise
                // GetEvent returns null and the next lines throw.
                var eventInfo = element.GetType().GetEvent((string)e.NewValue);
                var method = typeof(EventCommand).GetMethod("Handler", BindingFlags.NonPublic | BindingFlags.Static);
                // CreateDelegate needs Handler's (object, EventArgs) signature to be compatible
                // with the event's delegate type. Events whose args derive from EventArgs qualify
                // through parameter contravariance.
                var handler = Delegate.CreateDelegate(eventInfo.EventHandlerType, method);

                eventInfo.AddEventHandler(element, handler);
            }
            else if (e.NewValue == null && e.OldValue != null)
            {
                // The old name is used for lookup because that is the event the handler was added
                // to.
                var eventInfo = element.GetType().GetEvent((string)e.OldValue);
                var method = typeof(EventCommand).GetMethod("Handler", BindingFlags.NonPublic | BindingFlags.Static);
                // A new delegate to the same static method compares equal to the one added, so
                // RemoveEventHandler finds and removes it.
                var handler = Delegate.CreateDelegate(eventInfo.EventHandlerType, method);

                eventInfo.RemoveEventHandler(element, handler);
            }
        }

        /// <summary>
        /// Invokes the Command property.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        private static void Handler(object sender, EventArgs e)
        {
            // The sender is the element the handler was added to, so the cast holds for events
            // raised with that element as sender. The command is read at raise time, so replacing
            // Command needs no rewiring.
            var command = (ICommand)((UIElement)sender).GetValue(CommandProperty);
            // The command receives both the source element and the original event args, for
            // example Tuple(textBox, KeyEventArgs). Commands bound here must expect that tuple.
            var param = new Tuple<object, EventArgs>(sender, e);

            if (command != null && command.CanExecute(param))
            {
                command.Execute(param);
            }
        }
    }
}
