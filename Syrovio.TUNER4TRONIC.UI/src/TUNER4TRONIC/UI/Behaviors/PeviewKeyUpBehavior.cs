using System.Windows;
using System.Windows.Input;
using System.Windows.Interactivity;

namespace Syrovio.TUNER4TRONIC.UI.Behaviors
{
    /// <summary>
    /// Preview Key Up Behavior
    /// </summary>
    public class PeviewKeyUpBehavior : Behavior<UIElement>
    {
        /// <summary>
        /// The command property.
        /// </summary>
        public static readonly DependencyProperty CommandProperty = DependencyProperty.Register("Command", typeof(ICommand), typeof(PeviewKeyUpBehavior));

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
            AssociatedObject.PreviewKeyUp += OnPreviewKeyUp;

            base.OnAttached();
        }

        /// <summary>
        /// Called when [preview key up].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="KeyEventArgs"/> instance containing the event data.</param>
        private void OnPreviewKeyUp(object sender, KeyEventArgs e)
        {
            // A null Command makes key releases pass through with no effect. CanExecute is not
            // consulted before Execute.
            if (Command == null)
            {
                return;
            }

            // Alt-modified keys arrive as Key.System, so SystemKey is sent instead. The command
            // always receives the actual Key that was released.
            Command.Execute(e.Key == Key.System ? e.SystemKey : e.Key);
        }
    }
}
