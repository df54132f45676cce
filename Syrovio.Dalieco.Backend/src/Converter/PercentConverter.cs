/*
 * Shows a decimal as a whole-number string for display, and parses typed percent text back into a
 * byte clamped to 0 through 100.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Text.RegularExpressions;

namespace Syrovio.Dalieco.Backend.Converter
{
    [ValueConversion(typeof(Decimal), typeof(String))]
    public class PercentConverter : IValueConverter
    {
        private static readonly string PercentExtension = string.Empty;

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (targetType == typeof(string))
            {
                if (value is decimal)
                {
                    // F0 rounds the fractional part away and, with no provider passed, formats
                    // with the current culture; the suffix field is appended after the number.
                    return ((decimal)value).ToString("F0") + PercentExtension;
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
            // The target type is not checked here; every accepted string returns a byte.
            if (value is string)
            {
                    string szValue = value as string;
                    szValue = szValue.Replace(',', '.');

                    // Accepted text is an optional plus sign, one or more digits, at most one
                    // whitespace character and an optional percent sign, such as 42, +42 % or 42%;
                    // anything else throws FormatException.
                    Regex regPercent = new Regex(@"^([+]?[0-9]+\s?%?)$");

                    if (regPercent.IsMatch(szValue))
                    {
                        szValue = szValue.Trim(new char[] { '%' });
                        szValue = szValue.Trim();
                        szValue = szValue.Replace(".", culture.NumberFormat.NumberDecimalSeparator);

                        double fResult = 0.0F;
                        if (!double.TryParse(szValue, NumberStyles.Float, culture, out fResult))
                        {
                            fResult = 0.0F;
                        }
                        // The parsed number is clamped to 0 through 100 and then rounded, so 150%
                        // gives 100.
                        fResult = Math.Min(100, Math.Max(0, fResult));
                        return System.Convert.ToByte(Math.Round(fResult));
                    }
                    else
                    {
                        throw new FormatException();
                    }
            }
            else
            {
                throw new InvalidCastException();
            }
        }
    }
}
