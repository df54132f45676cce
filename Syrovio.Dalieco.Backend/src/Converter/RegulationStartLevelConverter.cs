/*
 * Formats a decimal raw level as a padded number string, like the level converter, but shows low
 * levels as the auto text while keeping 255 as off. ConvertBack maps the off text to 255, the auto
 * text or an empty string to 0, and any other text through DaliLevel to a raw byte. This way off
 * and auto both survive a round trip.
 */
using System;
using System.Globalization;
using System.Windows.Data;

using Syrovio.Dali.Utils;
using Syrovio.Dalieco.Backend.Properties;
using Syrovio.Wpf.Controls;

namespace Syrovio.Dalieco.Backend.Converter
{
    [ValueConversion(typeof(Decimal), typeof(String))]
    public class RegulationStartLevelConverter : IValueConverter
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
                        // Convert.ToByte rounds the decimal; an exact 255 shows as off, and
                        // anything outside 0 to 255 throws OverflowException, which the catch also
                        // shows as off.
                        if (System.Convert.ToByte(value) == 255)
                        {
                            result = Resources.IDS_OFF;
                        }
                        else
                        {
                            DaliLevel daliLevel = new DaliLevel(System.Convert.ToByte(value));
                            // This is a direct cast, so a non-null parameter of any other type
                            // throws InvalidCastException, which the catch below does not handle.
                            NumericUpDown numericUpDown = (NumericUpDown)parameter;
                            // With a NumericUpDown, raw levels at or below its MinimalValue show
                            // as auto; without a parameter, levels below 85 do, so 84 is auto and
                            // 85 is formatted.
                            if (numericUpDown != null && (byte)daliLevel <= numericUpDown.MinimalValue)
                            {
                                result = Resources.IDS_Auto;
                            }
                            else if (numericUpDown == null && (byte)daliLevel < 85)
                            {
                                result = Resources.IDS_Auto;
                            }
                            else
                            {
                                // This uses the same padding as the level converter: in an
                                // invariant culture 0.5 becomes 0.500, 3.2 becomes 3.20, 50
                                // becomes 50.0, and 100 stays 100.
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
                    // Only the auto text maps to 0; the off text shown for 255 maps back to
                    // 255.
                    if (!string.IsNullOrEmpty(value as string) && (value as string).ToUpper().Equals(Resources.IDS_OFF.ToUpper()))
                    {
                        return System.Convert.ToDecimal(255);
                    }
                    if (!string.IsNullOrEmpty(value as string) && !((value as string).ToUpper().Equals(Resources.IDS_Auto.ToUpper())))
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
