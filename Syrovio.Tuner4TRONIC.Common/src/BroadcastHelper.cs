using System.Diagnostics.CodeAnalysis;

namespace Syrovio.Tuner4TRONIC.Common
{
    /// <summary>
    /// Broadcast helper 
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class BroadcastHelper
    {
        /// <summary>
        /// Instance
        /// </summary>
        private static BroadcastHelper instance;

        /// <summary>
        /// Prevents a default instance of the <see cref="BroadcastHelper"/> class from being created.
        /// </summary>
        private BroadcastHelper()
        {
        }

        /// <summary>
        /// Notify event
        /// </summary>
        public event FeatureNotification NotifyChanged;

        /// <summary>
        /// Gets the instance.
        /// </summary>
        /// <value>
        /// The instance.
        /// </value>
        public static BroadcastHelper Instance
        {
            get
            {
                // The instance is created on first read and reused afterwards, so every caller
                // subscribes to and raises the same event.
                if (instance == null)
                {
                    instance = new BroadcastHelper();
                }

                return instance;
            }
        }

        /// <summary>
        /// Notify change do subscribers
        /// </summary>
        /// <param name="sender">sender is any view model</param>
        /// <param name="e">event</param>
        public void OnChanged(object sender, FeatureEventArgs e)
        {
            // Check whether any subscriber present, fire event
            if (this.NotifyChanged != null)
            {
                // The null check stops a notification with no subscribers from throwing. Handlers
                // run synchronously on the caller's thread, in subscription order.
                this.NotifyChanged.Invoke(sender, e);
            }
        }
    }
}
