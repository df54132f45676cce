/*
 * Shows a decimal time code as a TimeSpan string and turns such a string back into a byte code.
 * Codes below 60 count seconds, and codes from 60 upward count minutes, with code 60 meaning one
 * minute. Convert caps codes at 179, which is two hours. ConvertBack caps parsed times at two
 * hours, so valid times map back into the same code range.
 */
using System;
using System.Globalization;
using System.Windows.Data;

using Syrovio.Dalieco.Backend.Properties;

namespace Syrovio.Dalieco.Backend.Converter
{
    [ValueConversion(typeof(Decimal), typeof(String))]
    public class OnTimeSpanConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (targetType == typeof(string))
            {
                if (value is decimal)
                {
                    decimal dValue = (decimal)value;
                    TimeSpan time = default(TimeSpan);

                    // Codes of 180 and above are clamped to 179, which the minute branch turns
                    // into 120 minutes, shown as 02:00:00.
                    if (dValue >= 180)
                    {
                        dValue = 179;
                    }

                    // Code 0 is shown as 00:00:01 rather than as a zero time.
                    if (dValue == 0)
                    {
                        return new TimeSpan(0, 0, 1).ToString();
                    }
                    else
                    {
                        if (dValue < 60)
                        {
                            // The (int) cast truncates the decimal toward zero, so 30.7 shows as
                            // 00:00:30, and Duration shows a negative code as a positive time.
                            time = new TimeSpan(0, 0, (int)dValue).Duration();
                        }
                        else
                        {
                            // Minute codes count from 60 as one minute: 60 gives 00:01:00 and 90
                            // gives 00:31:00.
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
            // The target must be byte, and a byte is returned.
            if (targetType == typeof(byte))
            {
                if (value is string)
                {
                    string szValue = value as string;
                    int iValue = 0;
                    TimeSpan time = default(TimeSpan);
                    if (TimeSpan.TryParse(szValue, out time))
                    {
                        // Times of two hours or more are capped, so the minute branch below gives
                        // at most 179.
                        if (time.TotalMinutes >= 120)
                        {
                            time = new TimeSpan(2, 0, 0);
                        }
                        // A time of at least one whole minute becomes its minutes plus 59,
                        // truncated: 00:01:30 is 1.5 minutes, giving 60.5 and code 60, while
                        // 02:00:00 gives 179.
                        if (System.Convert.ToInt32(Math.Truncate(time.TotalMinutes)) > 0)
                        {
                            iValue = System.Convert.ToInt32(Math.Truncate(time.TotalMinutes + 59));
                        }
                        else
                        {
                            // Under one minute, the whole seconds are the code, so 00:00:45 gives
                            // 45.
                            iValue = System.Convert.ToInt32(Math.Truncate(time.TotalSeconds));
                        }
                    }
                    else
                    {
                        // Text that TimeSpan can't parse throws FormatException rather than
                        // falling back to a default code.
                        throw new FormatException("value");
                    }
                    return (byte)iValue;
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
