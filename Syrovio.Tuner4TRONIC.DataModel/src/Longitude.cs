/*
 * Longitude held in FixedPoint.Value as signed eighths of a degree; int conversions take the raw
 * count, double conversions take degrees.
 */
using System;

namespace Syrovio.Tuner4TRONIC.DataModel
{
    public class Longitude : FixedPoint
    {
        public Longitude()
        {
        }

        public Longitude(int value)
        {
            Value = (ushort)value;
        }

        public static implicit operator Longitude(int value) => new Longitude { Value = (ushort)(short)value };

        /// <summary>
        /// Clamps to ±180° (±1440 raw, within short range), multiplies by 8 and rounds half to
        /// even: -122.42 gives -979, kept as 64557.
        /// </summary>
        public static implicit operator Longitude(double value)
        {
            value = Math.Min(value, 180.0);
            value = Math.Max(value, -180.0);

            var longitude = new Longitude();
            value *= 8;
            value = Math.Round(value);
            longitude.Value = (ushort)(short)value;

            return longitude;
        }
    }
}
