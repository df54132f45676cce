namespace Syrovio.Tuner4TRONIC.DataModel
{
    /// <summary>
    /// A property name with the value an operating mode setting must have.
    /// </summary>
    /// <typeparam name="TName">Type of the property name.</typeparam>
    /// <typeparam name="TValue">Type of the value.</typeparam>
    public class DimmingModesPropertyValuePair<TName, TValue>
    {
        /// <summary>
        /// Initializes a new instance of the DimmingModesPropertyValuePair class.
        /// </summary>
        public DimmingModesPropertyValuePair(TName propertyName, TValue value)
        {
            this.PropertyName = propertyName;
            this.Value = value;
        }

        /// <summary>
        /// Gets the property name.
        /// </summary>
        public TName PropertyName { get; private set; }

        /// <summary>
        /// Gets the value.
        /// </summary>
        public TValue Value { get; private set; }
    }
}
