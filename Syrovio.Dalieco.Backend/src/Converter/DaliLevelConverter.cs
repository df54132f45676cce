/*
 * Formats a decimal raw level as a padded number string for display and parses such text back into
 * a raw level. Convert shows 255, values outside the byte range and levels under a threshold as
 * the off text. The threshold comes from a NumericUpDown's MinimalValue, from a numeric
 * parameter's level, or is 85 when no parameter is given. ConvertBack turns the off text or an
 * empty string into 0, and any other text into a raw level through DaliLevel.
 */
using System;
using System.Globalization;
using System.Windows.Data;

using Syrovio.Dali.Utils;
using Syrovio.Wpf.Controls;
using Syrovio.Dalieco.Backend.Properties;

namespace Syrovio.Dalieco.Backend.Converter
{
    /// <summary>
    /// Only a decimal source and a string target are accepted in Convert, and only a string value
    /// with a decimal target in ConvertBack; any mismatch throws InvalidCastException.
    /// </summary>
    [ValueConversion(typeof(Decimal), typeof(String))]
    public class DaliLevelConverter : IValueConverter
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
                        // Convert.ToByte rounds the decimal and throws OverflowException for
                        // anything outside 0 to 255, which the catch below turns into the off
                        // text; an exact 255 is shown as off here.
                        if (System.Convert.ToByte(value) == 255)
                        {
                            result = Resources.IDS_OFF;
                        }
                        else
                        {
                            DaliLevel daliLevel = new DaliLevel(System.Convert.ToByte(value));
                            float fMinimalValue = 85.0F;
                            if (parameter != null)
                            {
                                if (parameter is NumericUpDown)
                                {
                                    fMinimalValue = (float)((NumericUpDown)parameter).MinimalValue;
                                }
                                else
                                {
                                    // A numeric parameter is mapped through DaliLevel to its raw
                                    // byte and lowered by one, so if that byte is 100 the cutoff
                                    // is 99: raw levels up to 99 show as off and 100 is formatted.
                                    fMinimalValue = ((byte)(DaliLevel)System.Convert.ToDouble(System.Convert.ToDecimal(parameter)) - 1);
                                }
                            }
                            // A NumericUpDown's MinimalValue is used unchanged, so a level equal
                            // to it already counts as off.
                            if (parameter != null && (byte)daliLevel <= fMinimalValue)
                            {
                                result = Resources.IDS_OFF;
                            }
                            else if (parameter == null && (byte)daliLevel < 85)
                            {
                                result = Resources.IDS_OFF;
                            }
                            else
                            {
                                // G3 keeps three significant digits, and the padding gives every
                                // result a similar width; in an invariant culture 0.5 becomes
                                // 0.500, 3.2 becomes 3.20, 50 becomes 50.0, 5 becomes 5.00, and
                                // 100 stays 100.
                                string szWattage = System.Convert.ToDecimal((double)daliLevel).ToString("G3", culture);
                                result = szWattage.Contains(culture.NumberFormat.NumberDecimalSeparator) ?
                                    szWattage.StartsWith("0") ? szWattage.PadRight(5, '0') : szWattage.PadRight(4, '0')
                                    : szWattage.Length > 2 ? szWattage : (szWattage + culture.NumberFormat.NumberDecimalSeparator).PadRight(4, '0');
                            }
                        }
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
                    // The off text is compared case-insensitively through ToUpper on both sides,
                    // and an empty string is also treated as off, giving 0.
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
