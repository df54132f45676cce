using System;
using System.Linq;
using System.Reflection;
using System.Xml.Serialization;

namespace Syrovio.Tuner4TRONIC.Common
{
    /// <summary>
    /// Turns times and days into double scale values, and maps enum members to and from their
    /// XmlEnum names.
    /// </summary>
    public static class Extension
    {
        #region Public
        /// <summary>
        /// Gives the time of day in hours, with minutes as a fraction, shifted by 12 hours: noon
        /// becomes 0 and midnight becomes 12. Example: 13:30 gives 13.5 − 12 = 1.5, and 09:15 gives
        /// 9.25 + 12 = 21.25.
        /// </summary>
        public static double ADTimeToDouble(this DateTime dateValue)
        {
            double adTime = 0;
            TimeSpan timeSpan = dateValue.TimeOfDay;
            double hours = Convert.ToDouble(timeSpan.Hours, System.Globalization.CultureInfo.InvariantCulture);
            
            int min = Convert.ToInt32(timeSpan.Minutes, System.Globalization.CultureInfo.InvariantCulture);
            // Minutes become hundredths via "0.mm" × 1.67 rounded to 2 places, close to mm/60: 30
            // gives 0.5, 45 gives 0.75, 59 gives 0.99. Seconds are ignored.
            double tempMin = Math.Round((double.Parse(@"0." + min.ToString("00"), System.Globalization.CultureInfo.InvariantCulture) * 1.67), 2);

            adTime = hours + tempMin;

            if (dateValue.ToString("tt", System.Globalization.CultureInfo.InvariantCulture).Contains("PM"))
            {
                adTime -= 12;
            }
            else
            {
                adTime += 12;
            }

            return adTime;
        }

	/// <summary>   A DateTime extension method that converts the dateValue to a day. </summary>
	/// <param name="dateValue">    The dateValue to act on. </param>
	/// <returns>   dateValue as a double.  </returns>
        public static double DayToDouble(this DateTime dateValue)
        {
	    // Spreads the day of year over about 0–12: day 1 gives 0.0329, day 365 gives 12.0085, and
	    // day 366 gives 12.0414.
	    return dateValue.DayOfYear * 0.0329;
        }

        /// <summary>
        /// Convert time to double 
        /// </summary>
        public static double TimeToDouble(this DateTime dateValue)
        {
            // Same hour-plus-fraction scale as ADTimeToDouble without the 12-hour shift: 13:30
            // gives 13.5.
            double adTime = 0;
            TimeSpan timeSpan = dateValue.TimeOfDay;
            double hours = Convert.ToDouble(timeSpan.Hours, System.Globalization.CultureInfo.InvariantCulture);

            int min = Convert.ToInt32(timeSpan.Minutes, System.Globalization.CultureInfo.InvariantCulture);
            double tempMin = Math.Round((double.Parse(@"0." + min.ToString("00"), System.Globalization.CultureInfo.InvariantCulture) * 1.67), 2);

            adTime = hours + tempMin;

            return adTime;
        }
        public static double CalculateScaleValueinSDTriggeredMode(DateTime referencescheduleTime)
        {
            // Hours are counted from midnight of today's local date. A time 24 or more hours ahead
            // returns the exact hour count, e.g. tomorrow 02:30 gives 26.5. Anything earlier,
            // including past days, returns the TimeToDouble scale.
            DateTime definedStartTime = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 0, 0, 0,0);
           TimeSpan remainingtotalHoursToScale= referencescheduleTime -definedStartTime;
            double remaintotalHours= remainingtotalHoursToScale.TotalHours;
            if (remaintotalHours >= 24)
                return remaintotalHours;
            else
                return TimeToDouble(referencescheduleTime);
        }

        /// <summary>   
        ///     Retrieves the XmlEnumAttribute code to corresponding to the type TEnum enum value
        /// </summary>
        /// <typeparam name="TEnum"> The xml enum type. </typeparam>
        /// <param name="value"> The xml enum value. </param>
        /// <returns>Code content as a string, or null when there is none</returns>
        public static string XmlEnumToString<TEnum>(this TEnum value)
            where TEnum : struct, IConvertible
        {
            // Returns null when TEnum is not an enum, or when value's name matches no single
            // member (an undefined number or a combined flags value). It also returns null when
            // the member has no XmlEnum attribute.
            Type enumType = typeof(TEnum);
            if (!enumType.IsEnum)
            {
                return null;
            }

            var memberInfo = enumType.GetMember(value.ToString()).FirstOrDefault();

            if (memberInfo == null)
            {
                return null;
            }

            var attr = memberInfo.GetCustomAttributes(false)
                .OfType<XmlEnumAttribute>()
                .FirstOrDefault();

            if (attr == null)
            {
                return null;
            }

            return attr.Name;
        }

        /// <summary>
        /// Gets enum by caseinsensitive comparison to XmlEnumAttribute name.
        /// Example:
        /// <code>
        /// public enum MyTestEnum
        /// {
        ///     [XmlEnum(Name = "value1codeString")]
        ///     Value1,
        ///     [XmlEnum(Name = "value2codeString")]
        ///     Value2
        /// }
        /// 
        /// MyTestEnum value1Value = Extension.StringToXmlEnum&lt;MyTestEnum&gt;(value1codeString);
        /// Debug.Assert(value1Value == MyTestEnum.Value1);
        /// value1Value = Extension.StringToXmlEnum&lt;MyTestEnum&gt;(value1codeString.ToUpper());
        /// Debug.Assert(value1Value == MyTestEnum.Value1);
        /// value1Value = Extension.StringToXmlEnum&lt;MyTestEnum&gt;(value1codeString.ToLower());
        /// Debug.Assert(value1Value == MyTestEnum.Value1);
        /// MyTestEnum value2Value = Extension.StringToXmlEnum&lt;MyTestEnum&gt;(value2codeString);
        /// Debug.Assert(value2Value == MyTestEnum.Value2);
        /// value2Value = Extension.StringToXmlEnum&lt;MyTestEnum&gt;(value2codeString.ToUpper());
        /// Debug.Assert(value2Value == MyTestEnum.Value2);
        /// value2Value = Extension.StringToXmlEnum&lt;MyTestEnum&gt;(value2codeString.ToLower());
        /// // value2Value will be MyTestEnum.Value2
        /// Debug.Assert(value2Value == MyTestEnum.Value2);
        /// </code>
        /// </summary>
        /// <typeparam name="TEnum">The enum type.</typeparam>
        /// <param name="value">Code content as a string.</param>
        /// <returns>
        /// The Enum field as TEnum type on caseinsensitive comparison to
        /// XmlEnumAttribute name,
        /// </returns>
        /// <exception cref="ArgumentException">
        /// Thrown when no XmlEnumAttribute exists for type TEnum corresponding
        /// to value
        /// </exception>
        public static TEnum StringToXmlEnum<TEnum>(string value)
        {
            // Matching ignores case, and the first member in Enum.GetValues order whose XmlEnum
            // name matches wins. A TEnum that is not an enum makes GetValues throw
            // ArgumentException. A null value matches nothing and ends in the ArgumentException
            // below.
            foreach (object enumValue in Enum.GetValues(typeof(TEnum)))
            {
                string xmlEnumName =
                    Extension.GetXmlAttrNameFromEnumValue((TEnum)enumValue);
                if (xmlEnumName.Equals(
                    value, StringComparison.OrdinalIgnoreCase))
                {
                    return (TEnum)enumValue;
                }
            }

            // Failed to find a definition for "value" from within TEnum
            throw new ArgumentException(
                "No XmlEnumAttribute code exists for type " + typeof(TEnum).ToString() +
                " corresponding to value of " + value);
        }
        #endregion

        #region Private
        private static string GetXmlAttrNameFromEnumValue<T>(T enumValue)
        {
            // A member without XmlEnum gives an empty string. When several names share one value,
            // Enum.GetName decides which member's attribute is read.
            var xmlEnumAttrInfo = enumValue.GetType().GetField(Enum.GetName(typeof(T), enumValue));
            if (xmlEnumAttrInfo.GetCustomAttributes(typeof(XmlEnumAttribute)).Count() > 0)
            {
                // Get the XmlEnum Attribute name from it's enum value
                return (((XmlEnumAttribute)xmlEnumAttrInfo.GetCustomAttributes(typeof(XmlEnumAttribute), false)[0]).Name);
            }

            return string.Empty;
        }
        #endregion
    }
}
