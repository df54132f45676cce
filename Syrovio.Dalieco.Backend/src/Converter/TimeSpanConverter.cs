/*
 * Shows a decimal time code as a TimeSpan string, with special texts at the two ends of the range,
 * and parses such text back into a decimal code. Codes 1 to 59 count seconds, and codes from 60
 * count minutes minus 59. A code of 0 shows the time-off text, and 180 or more shows the infinite
 * text. ConvertBack maps both special texts back and reverses the same seconds and minutes rule.
 */
using System;
using System.Globalization;
using System.Windows.Data;

using Syrovio.Dalieco.Backend.Properties;

namespace Syrovio.Dalieco.Backend.Converter
{
    [ValueConversion(typeof(Decimal), typeof(String))]
    public class TimeSpanConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (targetType == typeof(string))
            {
                if (value is decimal)
                {
                    decimal dValue = (decimal)value;
                    TimeSpan time = default(TimeSpan);

                    // Every code from 180 upward shows as the infinite text, and ConvertBack
                    // returns exactly 180 for that text.
                    if (dValue >= 180)
                    {
                        return Resources.IDS_Infinite;
                    }

                    if (dValue == 0)
                    {
                        return Resources.IDS_TimeOff;
                    }
                    else
                    {
                        // The (int) cast truncates toward zero: 45 gives 00:00:45, 60 gives
                        // 00:01:00, and 179 gives 02:00:00.
                        if (dValue < 60)
                        {
                            time = new TimeSpan(0, 0, (int)dValue).Duration();
                        }
                        else
                        {
                            time = new TimeSpan(0, (int)dValue - 59, 0).Duration();
                        }
                        return time.ToString();
                    }
                }
                else
                {
                    throw new InvalidCastException("value");
                }
            }
            else
            {
                throw new InvalidCastException("targetType");
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (targetType == typeof(decimal))
            {
                if (value is string)
                {
                    string szValue = value as string;
                    int iValue = 180;
                    // The infinite text keeps 180 and the time-off text keeps 0; both comparisons
                    // ignore case through ToUpper.
                    if (!szValue.ToUpper().Equals(Resources.IDS_Infinite.ToUpper()))
                    {
                        iValue = 0;
                        if (!szValue.ToUpper().Equals(Resources.IDS_TimeOff.ToUpper()))
                        {
                            TimeSpan time = default(TimeSpan);
                            if (TimeSpan.TryParse(szValue, out time))
                            {
                                // A time of at least one whole minute becomes its truncated
                                // minutes plus 59, so 00:02:00 gives 61. Times are not capped, so
                                // 03:00:00 gives 239, which Convert then shows as infinite.
                                if (System.Convert.ToInt32(Math.Truncate(time.TotalMinutes)) > 0)
                                {
                                    iValue = System.Convert.ToInt32(Math.Truncate(time.TotalMinutes + 59));
                                }
                                else
                                {
                                    // Under one minute, Math.Round rounds half to even, so
                                    // 00:00:30.5 gives 30 and 00:00:31.5 gives 32.
                                    iValue = System.Convert.ToInt32(Math.Round(time.TotalSeconds));
                                }
                            }
                            else
                            {
                                // Text that TimeSpan can't parse throws FormatException, with the
                                // expected layout as its message.
                                throw new FormatException("h:mm:ss");
                            }
                        }
                    }
                    return System.Convert.ToDecimal(iValue);
                }
                else
                {
                    throw new InvalidCastException("value");
                }
            }
            else
            {
                throw new InvalidCastException("targetType");
            }
        }
    }
}
