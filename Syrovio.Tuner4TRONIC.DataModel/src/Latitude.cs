/*
 * Latitude held in FixedPoint.Value as signed eighths of a degree; an int is taken as that raw
 * count, a double as degrees.
 */
using System;

namespace Syrovio.Tuner4TRONIC.DataModel
{
    public class Latitude : FixedPoint
    {
        public Latitude()
        {
        }

        public Latitude(int value)
        {
            Value = (ushort)value;
        }

        public static implicit operator Latitude(int value) => new Latitude { Value = (ushort)(short)value };

        /// <summary>
        /// Clamps to ±65°, multiplies by 8 and rounds half to even: 48.137 gives 385, and -33.9
        /// gives -271, stored as 65265 in the ushort.
        /// </summary>
        public static implicit operator Latitude(double value)
        {
            value = Math.Min(value, 65.0);
            value = Math.Max(value, -65.0);

            var longitude = new Latitude();
            value *= 8;
            value = Math.Round(value);
            longitude.Value = (ushort)(short)value;

            return longitude;
        }
    }
}
