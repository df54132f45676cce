namespace Syrovio.Tuner4TRONIC.DataModel
{
    using System;

    /// <summary>
    /// Time zone of a location: its UTC label and offset in hours.
    /// </summary>
    [Serializable]
    public class UTCTimeZone
    {
        /// <summary>
        /// Initializes a new instance of the UTCTimeZone class.
        /// </summary>
        /// <param name="displayUTC">Label such as "UTC+01:00".</param>
        /// <param name="offset">Offset in hours.</param>
        public UTCTimeZone(string displayUTC, double offset)
        {
            this.DisplayUTC = displayUTC;
            this.Offset = offset;
        }

        /// <summary>
        /// Gets the UTC label.
        /// </summary>
        public string DisplayUTC { get; private set; }

        /// <summary>
        /// Gets the offset in hours.
        /// </summary>
        public double Offset { get; private set; }

        /// <summary>
        /// Time zones are equal when label and offset are equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            UTCTimeZone other = obj as UTCTimeZone;
            return other != null && other.DisplayUTC == this.DisplayUTC && other.Offset == this.Offset;
        }
    }
}
