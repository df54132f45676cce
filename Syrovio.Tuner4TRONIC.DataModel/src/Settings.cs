namespace Syrovio.Tuner4TRONIC.DataModel
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;
    using System.Text.RegularExpressions;

    using Syrovio.Tools.Logging;
    using System.Globalization;

    /// <summary>
    /// Timezone Parameters
    /// </summary>
    public class TimeZoneParameters
    {
        /// <summary>
        /// Gets the name of the time zone display.
        /// </summary>
        /// <value>
        /// The name of the time zone display.
        /// </value>
        public string TimeZoneDisplayName
        {
            get
            {
                // Recomputed from TimeZoneName on every read, with nothing cached.
                return this.GetTimeZoneUTcValueFromName(TimeZoneName);
            }
        }

        /// <summary>
        /// Gets or sets the image path.
        /// </summary>
        /// <value>
        /// The image path.
        /// </value>
        public string TimeZoneImage { get; set; }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>
        /// The name.
        /// </value>
        public string TimeZoneName { get; set; }

        /// <summary>
        /// Gets the UTC offset.
        /// </summary>
        /// <value>
        /// The UTC offset.
        /// </value>
        public double TimeZoneOffset
        {
            get
            {
                // Recomputed on every read from the display name.
                return this.GetTimeZoneOffsetValue(TimeZoneDisplayName);
            }
        }

        /// <summary>
        /// Gets the time zone offset value.
        /// </summary>
        /// <param name="zoneName">Name of the zone.</param>
        /// <returns>double - returns the zoneoffset in double</returns>
        private double GetTimeZoneOffsetValue(string zoneName)
        {
            try
            {
                string hourFractionText = "0";
                // The offset is parsed from TimeZoneDisplayName, for example "UTC+05:30", which
                // splits into "UTC+05" and "30".
                string[] TimeZoneNameSplit = TimeZoneDisplayName.Split(':'); // split UTC+XX:XX-> [UTC+XX],[XX] -> to get double value
                int hours = Convert.ToInt32(TimeZoneNameSplit[0].Replace("UTC", string.Empty));// read hours here
                string hoursText = hours.ToString();
                if (TimeZoneNameSplit.Count() == 2)
                {
                    // Converts minutes to hundredths of an hour, so the result can be written
                    // after a decimal point. Example: 30 / 0.6 = 50 and 45 / 0.6 = 75.
                    double minutes = Convert.ToInt32(TimeZoneNameSplit[1].PadRight(2, '0')) / 0.6;
                    hourFractionText = minutes.ToString();
                }

                // convert value to double
                return Convert.ToDouble(double.Parse(string.Format("{0}.{1}", hoursText, hourFractionText.PadRight(2, '0')), CultureInfo.InvariantCulture));
            }
            catch (Exception ex) 
            {
                // Any parse failure is logged, and the offset falls back to 0.0, which is the same
                // as UTC.
                LogBook.Add(LogType.Exception, ex);
            }

            return 0.0;
        }

        /// <summary>
        /// Gets the name of the time zone UT c value from.
        /// </summary>
        /// <param name="zoneName">Name of the zone.</param>
        /// <returns>string - returns UTC value from zone name</returns>
        private string GetTimeZoneUTcValueFromName(string zoneName)
        {
            // Null or empty names are returned unchanged, so the offset parse then fails and falls
            // back to 0.0.
            if (string.IsNullOrEmpty(zoneName))
            {
                return zoneName;
            }

            // Takes the text inside the first pair of parentheses, for example "UTC+01:00" from
            // "(UTC+01:00) ...". A name without parentheses yields an empty string.
            string regexMatchedString = Regex.Match(zoneName, @"\(([^)]*)\)").Groups[1].Value; // use regular expression to get UTC time
            // A bare "(UTC)" gets "+00:00" appended so it still parses as an offset. The
            // comparison is case-sensitive.
            if (string.Compare(regexMatchedString, "UTC", false) == 0)
            {
                return regexMatchedString + "+00:00";
            }

            return regexMatchedString;
        }
    }

    /// <summary>
    /// Timezone Plus.
    /// </summary>
    public class TimeZonePlus
    {
        /// <summary>
        /// The value.
        /// </summary>
        private byte value;

        /// <summary>
        /// Performs an implicit conversion from <see cref="TimeZonePlus"/> to <see cref="byte"/>.
        /// </summary>
        /// <param name="timezonevalue">The timezonevalue.</param>
        /// <returns>
        /// The result of the conversion.
        /// </returns>
        public static implicit operator byte(TimeZonePlus timezonevalue)
        {
            return timezonevalue.value;
        }

        /// <summary>
        /// Performs an implicit conversion from <see cref="byte"/> to <see cref="TimeZonePlus"/>.
        /// </summary>
        /// <param name="timezonevalue">The timezonevalue.</param>
        /// <returns>
        /// The result of the conversion.
        /// </returns>
        public static implicit operator TimeZonePlus(byte timezonevalue)
        {
            return new TimeZonePlus() { value = timezonevalue };
        }

        /// <summary>
        /// Performs an implicit conversion from <see cref="TimeZonePlus"/> to <see cref="double"/>.
        /// </summary>
        /// <param name="timezonevalue">The timezonevalue.</param>
        /// <returns>
        /// The result of the conversion.
        /// </returns>
        [SuppressMessage("StyleCop.CSharp.MaintainabilityRules", "SA1407:ArithmeticExpressionsMustDeclarePrecedence", Justification = "Reviewed. This calculation is implemented from Phase 1 and tested. Hence not modifying.")]
        public static implicit operator double(TimeZonePlus timezonevalue)
        {
            // Decodes the packed byte. Bits 6..2 hold whole hours as a signed 5-bit field:
            // shifting left by one puts bit 6 in the sign position, the sbyte cast keeps that
            // sign, and ">> 3" sign-extends. Bits 1..0 add quarter hours, and bit 7 is ignored
            // here. Example: 0x16 gives 5 + 2/4 = 5.5, and 0x72 gives -4 + 0.5 = -3.5.
            return ((sbyte)((timezonevalue.value << 1) & 0xF8) >> 3) + ((timezonevalue.value & 0x03) / 4.0);
        }

        /// <summary>
        /// Performs an implicit conversion from <see cref="double"/> to <see cref="TimeZonePlus"/>.
        /// </summary>
        /// <param name="timezonevalue">The timezonevalue.</param>
        /// <returns>
        /// The result of the conversion.
        /// </returns>
        public static implicit operator TimeZonePlus(double timezonevalue)
        {
            // Clamps to -12..+13 hours so that four times the value fits the signed 7-bit field
            // kept below.
            timezonevalue = Math.Min(timezonevalue, 13.0);
            timezonevalue = Math.Max(timezonevalue, -12.0);
            TimeZonePlus TZvalue = new TimeZonePlus();
            // Stores quarter hours. Example: 5.5 becomes 22 (0x16) and -3.5 becomes -14, stored as
            // 0x72 once bit 7 is masked off. The cast truncates, so parts finer than a quarter
            // hour are lost.
            timezonevalue *= 4;
            // Clearing bit 7 means every value made from a double has the flag read by the bool
            // conversion set to false.
            TZvalue.value = (byte)((sbyte)timezonevalue & 0x7F);
            return TZvalue;
        }

        /// <summary>
        /// Performs an implicit conversion from <see cref="TimeZonePlus"/> to <see cref="bool"/>.
        /// </summary>
        /// <param name="timezonevalue">The timezonevalue.</param>
        /// <returns>
        /// The result of the conversion.
        /// </returns>
        public static implicit operator bool(TimeZonePlus timezonevalue)
        {
            // Bit 7 is a flag kept apart from the offset bits, which the double conversion
            // decodes.
            if (((byte)timezonevalue & 0x80) != 0)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Determines whether the specified <see cref="object" />, is equal to this instance. 
        /// Here specific Equals definition has been implemented as below to include the 
        /// logic related to remove MSB
        /// </summary>
        /// <param name="obj">The <see cref="object" /> to compare with this instance.</param>
        /// <returns>
        ///   <c>true</c> if the specified <see cref="object" /> is equal to this instance; otherwise, <c>false</c>.
        /// </returns>
        public override bool Equals(object obj)
        {
            // Only bits 6..0 are compared, so two values that differ only in the bit 7 flag count
            // as equal.
            return obj != null && obj.GetType() == typeof(TimeZonePlus) && ((obj as TimeZonePlus).value & 0x7F) == (value & 0x7F);
        }

        /// <summary>
        /// To resolve compilation warnings.
        /// </summary>
        /// <returns>integer value containing hashcode.</returns>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }

    /// <summary>
    /// Time Zones
    /// </summary>
    public class TimeZones
    {
        /// <summary>
        /// Gets or sets the time zone list.
        /// </summary>
        /// <value>
        /// The time zone list.
        /// </value>
        public List<TimeZoneParameters> TimeZonesList { get; set; }

        /// <summary>
        /// Gets the time zones.
        /// </summary>
        /// <param name="timeZonesTypeName">Name of the time zones type.</param>
        /// <returns>the time zones</returns>
        public TimeZoneParameters GetTimeZones(string timeZonesTypeName)
        {
            // A list that was never set is treated as no match.
            if (this.TimeZonesList == null)
            {
                return null;
            }

            // Matches on the extracted display name, such as "UTC+01:00", not on the full name.
            // The first match is returned, or null if nothing matches.
            return this.TimeZonesList.Where(x => x.TimeZoneDisplayName.Equals(timeZonesTypeName)).Select(x => x).FirstOrDefault();
        }
    }
}
