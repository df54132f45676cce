namespace Syrovio.Tools
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Reflection;
    using System.Xml.Serialization;

    /// <summary>
    /// A parameter value with its allowed range [Min; Max] and an optional value that stands for
    /// "not used" (Ignore). The value may be unset; it is valid when set and inside the range.
    /// Stored in XML as the attributes Min, Max, Value and Ignore; an unset value is written as an
    /// empty Value.
    /// </summary>
    /// <typeparam name="T">Type of the value.</typeparam>
    [Serializable]
    public class Entity<T> where T : struct
    {
        private T? value;

        /// <summary>
        /// Initializes a new instance of the <see cref="Entity{T}"/> class (for the serializer).
        /// </summary>
        public Entity()
        {
        }

        public Entity(T value)
            : this(value, null)
        {
        }

        /// <summary>
        /// Initializes a new instance whose range is the whole range of T.
        /// </summary>
        public Entity(T value, T? ignore)
            : this(default(T), TypeMaximum(), value, ignore)
        {
        }

        public Entity(T min, T max, T? value)
            : this(min, max, value, null)
        {
        }

        public Entity(T min, T max, T? value, T? ignore)
        {
            this.Min = min;
            this.Max = max;
            this.value = value;
            this.Ignore = ignore;
        }

        [XmlAttribute]
        public T Min { get; set; }

        [XmlAttribute]
        public T Max { get; set; }

        /// <summary>
        /// Gets or sets the value; an unset value reads as the default of T.
        /// </summary>
        [XmlIgnore]
        public T Value
        {
            get { return this.value.GetValueOrDefault(); }
            set { this.value = value; }
        }

        /// <summary>
        /// Gets or sets the value that stands for "not used"; null if there is none.
        /// </summary>
        [XmlIgnore]
        public T? Ignore { get; set; }

        /// <summary>
        /// Gets a value indicating whether the value is set and inside [Min; Max].
        /// </summary>
        [XmlIgnore]
        public bool IsValid
        {
            get
            {
                Comparer<T> comparer = Comparer<T>.Default;
                return this.value.HasValue
                    && comparer.Compare(this.Min, this.value.Value) <= 0
                    && comparer.Compare(this.value.Value, this.Max) <= 0;
            }
        }

        [XmlAttribute("Value")]
        public string ValueText
        {
            get { return ToText(this.value) ?? string.Empty; }
            set { this.value = FromText(value); }
        }

        [XmlAttribute("Ignore")]
        public string IgnoreText
        {
            get { return ToText(this.Ignore); }
            set { this.Ignore = FromText(value); }
        }

        public override bool Equals(object obj)
        {
            Entity<T> other = obj as Entity<T>;
            return other != null
                && EqualityComparer<T>.Default.Equals(this.Min, other.Min)
                && EqualityComparer<T>.Default.Equals(this.Max, other.Max)
                && Nullable.Equals(this.value, other.value)
                && Nullable.Equals(this.Ignore, other.Ignore);
        }

        public override int GetHashCode()
        {
            return HashCode.Combine(this.Min, this.Max, this.value, this.Ignore);
        }

        /// <summary>
        /// Gets the largest value of T: its MaxValue, or true for bool.
        /// </summary>
        private static T TypeMaximum()
        {
            FieldInfo maxValue = typeof(T).GetField("MaxValue", BindingFlags.Public | BindingFlags.Static);
            return maxValue != null ? (T)maxValue.GetValue(null) : (T)(object)true;
        }

        private static string ToText(T? item)
        {
            return item.HasValue ? Convert.ToString(item.Value, CultureInfo.InvariantCulture) : null;
        }

        private static T? FromText(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return null;
            }

            return (T)Convert.ChangeType(text, typeof(T), CultureInfo.InvariantCulture);
        }
    }
}
