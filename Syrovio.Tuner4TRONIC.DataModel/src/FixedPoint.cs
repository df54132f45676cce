namespace Syrovio.Tuner4TRONIC.DataModel
{
    public class FixedPoint
    {
        private ushort value;
        /// <summary>
        /// Gets or sets the value
        /// </summary>
        public ushort Value
        {
            get
            {
                return this.value;
            }

            set
            {
                this.value = value;
            }
        }
        /// <summary>
        /// Gets the display value
        /// </summary>
        public double DisplayValue
        {
            get
            {
                // The raw bits are read as a signed 16-bit value with 3 fractional bits. For
                // example, 20 gives 2.5 and 0xFFF8 gives -1.0.
                return (short)this.value / 8.0;
            }
        }

        /// <summary>
        /// Check if the object is equal to FixedPoint
        /// </summary>
        /// <param name="value">object</param>
        /// <returns>Return true if both the objects are equal</returns>
        public override bool Equals(object value)
        {
            // Equality compares the raw stored bits. Null or another type gives false.
            return (value is FixedPoint) && ((value as FixedPoint).value == this.value);
        }

        /// <summary>
        /// String representation of class
        /// </summary>
        /// <returns>Return the string</returns>
        public override string ToString()
        {
            return this.value.ToString();
        }

        /// <summary>
        /// Get Hash code
        /// </summary>
        /// <returns>Hash code</returns>
        public override int GetHashCode()
        {
            // This hashes the same raw value that Equals compares, so the two stay consistent.
            return this.value.GetHashCode();
        }
    }
}
