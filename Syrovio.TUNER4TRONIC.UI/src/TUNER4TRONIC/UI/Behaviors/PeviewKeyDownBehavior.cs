using System.Windows;
using System.Windows.Input;
using System.Windows.Interactivity;

namespace Syrovio.TUNER4TRONIC.UI.Behaviors
{
    /// <summary>
    /// PreviewKeyDownBehavior
    /// </summary>
    public class PeviewKeyDownBehavior : Behavior<UIElement>
    {
        /// <summary>
        /// The command property.
        /// </summary>
        public static readonly DependencyProperty CommandProperty = DependencyProperty.Register("Command", typeof(ICommand), typeof(PeviewKeyDownBehavior));

        /// <summary>
        /// Gets or sets the command.
        /// </summary>
        public ICommand Command
        {
            get
            {
                return (ICommand)GetValue(CommandProperty);
            }

            set
            {
                SetValue(CommandProperty, value);
            }
        }

        /// <summary>
        /// Called on attached of he object.
        /// </summary>
        protected override void OnAttached()
        {
            // The handler is never removed in this class, so the subscription lasts as long as the
            // associated element.
            AssociatedObject.PreviewKeyDown += OnPreviewKeyDown;

            base.OnAttached();
        }

        /// <summary>
        /// Called when [preview key down].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="KeyEventArgs"/> instance containing the event data.</param>
        private void OnPreviewKeyDown(object sender, KeyEventArgs e)
        {
            // A null Command makes key presses pass through with no effect. CanExecute is not
            // consulted before Execute.
            if (Command == null)
            {
                return;
            }

            // While Alt is held, WPF reports Key.System and puts the real key in SystemKey. For
            // example, Alt+F arrives as Key.System with SystemKey F, and F is what gets sent. The
            // parameter is always a Key value.
            Command.Execute(e.Key == Key.System ? e.SystemKey : e.Key);
        }
    }
}
