namespace Syrovio.Tuner4TRONIC.Common.Helper
{
    using System;
    using System.ComponentModel;
    using System.Linq.Expressions;
    using System.Reflection;
    using System.Xml.Serialization;
    using Syrovio.Tuner4TRONIC.DataModel;

    /// <summary>
    /// Base class for data and view models: raises property change notifications and, while
    /// tracking is started, marks the object dirty when a [Trackable(true)] member changes.
    /// </summary>
    [Serializable]
    public abstract class NotificationObject : INotifyPropertyChanged
    {
        /// <summary>
        /// Whether changes of trackable members are tracked.
        /// </summary>
        [NonSerialized]
        private bool isTracking;

        /// <summary>
        /// Occurs when a property value changes.
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Occurs when a trackable member changes while tracking.
        /// </summary>
        [field: NonSerialized]
        public event Action ChangeDetected;

        /// <summary>
        /// Gets a value indicating whether a trackable member changed since tracking was started or reset.
        /// </summary>
        [XmlIgnore]
        public bool IsDirty { get; private set; }

        /// <summary>
        /// Starts tracking the changes of trackable members.
        /// </summary>
        public void StartTracking()
        {
            this.isTracking = true;
        }

        /// <summary>
        /// Stops tracking; the dirty state is kept.
        /// </summary>
        public void StopTracking()
        {
            this.isTracking = false;
        }

        /// <summary>
        /// Clears the dirty state.
        /// </summary>
        public void Reset()
        {
            this.IsDirty = false;
        }

        /// <summary>
        /// Raises the property changed event for the member named by the expression.
        /// </summary>
        /// <typeparam name="T">Type of the member.</typeparam>
        /// <param name="propertyExpression">Expression such as () => this.Value.</param>
        protected void RaisePropertyChanged<T>(Expression<Func<T>> propertyExpression)
        {
            Expression body = propertyExpression.Body is UnaryExpression unary ? unary.Operand : propertyExpression.Body;
            this.RaisePropertyChanged(((MemberExpression)body).Member.Name);
        }

        /// <summary>
        /// Raises the property changed event and records the change of a trackable member.
        /// </summary>
        /// <param name="propertyName">Name of the changed member.</param>
        protected void RaisePropertyChanged(string propertyName)
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));

            if (this.isTracking && this.IsTrackable(propertyName))
            {
                this.IsDirty = true;
                this.ChangeDetected?.Invoke();
            }
        }

        /// <summary>
        /// Checks whether the named property or field carries [Trackable(true)].
        /// </summary>
        private bool IsTrackable(string memberName)
        {
            for (Type type = this.GetType(); type != null && !string.IsNullOrEmpty(memberName); type = type.BaseType)
            {
                foreach (MemberInfo member in type.GetMember(memberName, MemberTypes.Property | MemberTypes.Field, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly))
                {
                    TrackableAttribute trackable = member.GetCustomAttribute<TrackableAttribute>(false);
                    if (trackable != null)
                    {
                        return trackable.IsTrackable;
                    }
                }
            }

            return false;
        }
    }
}
