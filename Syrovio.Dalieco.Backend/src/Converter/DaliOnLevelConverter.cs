/*
 * Formats a decimal raw level through DaliLevel as a padded number string, like the level
 * converter but with no 255 check and no off threshold. It also parses such text back into a raw
 * level. Only a value outside the byte range is shown as the off text.
 */
using System;
using System.Globalization;
using System.Windows.Data;

using Syrovio.Dali.Utils;
using Syrovio.Wpf.Controls;
using Syrovio.Dalieco.Backend.Properties;

namespace Syrovio.Dalieco.Backend.Converter
{
    [ValueConversion(typeof(Decimal), typeof(String))]
    public class DaliOnLevelConverter : IValueConverter
    {
        private static readonly string PercentExtension = string.Empty;

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            object result;
            if (targetType == typeof(string))
            {
                if (value is decimal)
                {
                    try
                    {
                        // No raw value, including 255, is mapped to the off text here.
                        // Convert.ToByte rounds the decimal and throws OverflowException only
                        // outside 0 to 255, which the catch turns into off.
                        DaliLevel daliLevel = new DaliLevel(System.Convert.ToByte(value));
                        NumericUpDown numericUpDown = parameter as NumericUpDown;

                        decimal dLevel = System.Convert.ToDecimal((double)daliLevel);
                        // Padding in an invariant culture: 0.5 becomes 0.500, 7.5 becomes 7.50, 20
                        // becomes 20.0, and 100 stays 100.
                        string szWattage = dLevel.ToString("G3", culture);
                        result = szWattage.Contains(culture.NumberFormat.NumberDecimalSeparator) ?
                                        szWattage.StartsWith("0") ? szWattage.PadRight(5, '0') : szWattage.PadRight(4, '0')
                                        : szWattage.Length > 2 ? szWattage : (szWattage + culture.NumberFormat.NumberDecimalSeparator).PadRight(4, '0');
                    }
                    catch (OverflowException)
                    {
                        result = Resources.IDS_OFF;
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
            return result;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (targetType == typeof(decimal))
            {
                if (value is string)
                {
                    if (!string.IsNullOrEmpty(value as string) && !((value as string).ToUpper().Equals(Resources.IDS_OFF.ToUpper()))) // OFF
                    {
                        return System.Convert.ToDecimal((byte)(DaliLevel)System.Convert.ToDouble(value, culture));
                    }
                    else
                    {
                        return System.Convert.ToDecimal(0);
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
    }
}
