/*
 * Converts in both directions between raw level bytes and display values, both held as decimals,
 * through the explicit conversions of the DaliLevel type.
 */
using System;
using System.Globalization;
using System.Windows.Data;

using Syrovio.Dali.Utils;

namespace Syrovio.Dalieco.Backend.Converter
{
    [ValueConversion(typeof(decimal), typeof(decimal))]
    public class PercentToDaliConverter : IValueConverter
    {

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is decimal && targetType.Equals(typeof(decimal)))
            {
                // The value and the target must both be decimal, or InvalidCastException is
                // thrown; the explicit DaliLevel conversion from double yields the raw byte.
                return System.Convert.ToDecimal((byte)(DaliLevel)System.Convert.ToDouble(System.Convert.ToDecimal(value)));
            }
            throw new InvalidCastException();
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is decimal && targetType.Equals(typeof(decimal)))
            {
                // Convert.ToByte rounds the decimal and throws OverflowException outside 0 to 255,
                // and nothing here catches it.
                return System.Convert.ToDecimal((double)(DaliLevel)System.Convert.ToByte(value));
            }
            throw new InvalidCastException();
        }

    }
}
