/*
 * Describes a named location: longitude and latitude in fixed-point form, their permitted ranges,
 * a time zone and an image name. Three comparisons differ in strictness. AnyNearestCoordinates
 * matches integer display values, CoordinatesEquals matches exact coordinates and time zone, and
 * Equals also requires the same LocationName. Helper methods turn a stored time-zone byte into
 * hours, and an hour offset into an image file name or a UTC label.
 */
using System;
using System.Globalization;
using System.Linq;

namespace Syrovio.Tuner4TRONIC.DataModel
{
    public class LocationParameters
    {
        /// <summary>
        /// Range bounds are only stored; nothing in this class clamps Longitude or Latitude against
        /// them.
        /// </summary>
        private double longitudeMinValue;
        private double longitudeMaxValue;
        private double latitudeMinValue;
        private double latitudeMaxValue;
        private int index;
        public int Index
        {
            get
            {
                return index;
            }

            set
            {
                index = value;
            }
        }
        public string LocationImage { get; set; }

        public string LocationName { get; set; }

        public Longitude Longitude { get; set; }

        public double LongitudeMinValue
        {
            get
            {
                return longitudeMinValue;
            }

            set
            {
                longitudeMinValue = value;
            }
        }

        public double LongitudeMaxValue
        {
            get
            {
                return longitudeMaxValue;
            }

            set
            {
                longitudeMaxValue = value;
            }
        }

        public Latitude Latitude { get; set; }

        public double LatitudeMinValue
        {
            get
            {
                return latitudeMinValue;
            }

            set
            {
                latitudeMinValue = value;
            }
        }

        public double LatitudeMaxValue
        {
            get
            {
                return latitudeMaxValue;
            }

            set
            {
                latitudeMaxValue = value;
            }
        }

        public UTCTimeZone Timezone { get; set; }

        /// <summary>
        /// obj must be exactly LocationParameters, not a subclass. The longitude cast truncates a
        /// fractional DisplayValue, while Convert.ToInt32 rounds the latitude one; the time zones
        /// must also be equal.
        /// </summary>
        public bool AnyNearestCoordinates(object obj)
        {
            var type = typeof(LocationParameters) == obj.GetType();
            if (type)
            {
                type &= (int)this.Longitude.DisplayValue == (int)(obj as LocationParameters).Longitude.DisplayValue;
                type &= Convert.ToInt32(this.Latitude.DisplayValue) == Convert.ToInt32((obj as LocationParameters).Latitude.DisplayValue);
                type &= Timezone.Equals((obj as LocationParameters).Timezone);
            }

            return type;
        }

        /// <summary>
        /// Uses the same exact-type test, then Equals on Longitude, Latitude and Timezone;
        /// LocationName is ignored.
        /// </summary>
        public bool CoordinatesEquals(object obj)
        {
            var type = typeof(LocationParameters) == obj.GetType();
            if (type)
            {
                type &= this.Longitude.Equals((obj as LocationParameters).Longitude);
                type &= this.Latitude.Equals((obj as LocationParameters).Latitude);
                type &= Timezone.Equals((obj as LocationParameters).Timezone);
            }

            return type;
        }

        /// <summary>
        /// Adds LocationName to the checks made by CoordinatesEquals.
        /// </summary>
        public override bool Equals(object obj)
        {
            var type = typeof(LocationParameters) == obj.GetType();
            if (type)
            {
                type &= this.Longitude.Equals((obj as LocationParameters).Longitude);
                type &= this.Latitude.Equals((obj as LocationParameters).Latitude);
                type &= Timezone.Equals((obj as LocationParameters).Timezone);
                type &= LocationName.Equals((obj as LocationParameters).LocationName);
            }

            return type;
        }

        /// <summary>
        /// Decodes an offset counted in quarter hours: values up to 64 are positive, and larger
        /// ones wrap from 128. E.g. 22 gives 5.5, and 116 gives (116-128)/4 = -3.
        /// </summary>
        public double GetConvertedOffset(double value)
        {
            if (value <= 64)
            {
                value /= 4;
            }
            else
            {
                value = (value - 128) / 4;
            }

            return value;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Yields gmt_2p.jpg for +2, gmt_3m.jpg for -3 and the p form for 0; the number is
        /// formatted with the current culture.
        /// </summary>
        public string GetImageNameFromOffset(double offset)
        {
            var image = "gmt_0p.jpg";
            var z = offset;
            if (z >= 0)
            {
                image = "gmt_" + z + "p.jpg";
            }
            else if (z < 0)
            {
                image = "gmt_" + (-z) + "m.jpg";
            }

            return image;
        }

        /// <summary>
        /// Splits the invariant text of offset at the decimal point. The integer part becomes
        /// unsigned hours, and the fraction, padded to two digits, times 0.6 gives minutes. 5.5
        /// gives "5" and "50", so 50*0.6 = 30 and UTC+05:30; -3.75 gives UTC-03:45. The sign comes
        /// from offset, so -0.5 gives UTC-00:30.
        /// </summary>
        public string GetUTCFromOffset(double offset)
        {
            var timeZone = "UTC+00:00";
            string minValue;
            string maxValue = "0";
            var split = offset.ToString(CultureInfo.InvariantCulture).Split(new[] { '.' });
            minValue = Convert.ToInt32(split[0]).ToString();
            if (Convert.ToDouble(split[0]) < 0)
            {
                minValue = (-Convert.ToInt32(split[0])).ToString();
            }

            if (split.Count() == 2)
            {
                maxValue = (Convert.ToInt32(split[1].PadRight(2, '0')) * 0.6).ToString();
            }

            var timezone = string.Format("{0}:{1}", minValue.PadLeft(2, '0'), maxValue.PadRight(2, '0'));
            if (offset >= 0)
            {
                timeZone = "UTC+" + timezone;
            }
            else if (offset < 0)
            {
                timeZone = "UTC-" + timezone;
            }

            return timeZone;
        }
    }
}
