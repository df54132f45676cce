namespace Syrovio.Tuner4TRONIC.DataModel
{
    using System;

    /// <summary>
    /// Marks a property or field whose change makes its NotificationObject dirty while tracking.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public sealed class TrackableAttribute : Attribute
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TrackableAttribute"/> class.
        /// </summary>
        /// <param name="isTrackable">Whether changes of the member are tracked.</param>
        public TrackableAttribute(bool isTrackable)
        {
            this.IsTrackable = isTrackable;
        }

        /// <summary>
        /// Gets a value indicating whether changes of the member are tracked.
        /// </summary>
        public bool IsTrackable { get; private set; }
    }
}
