/*
 * Computes a point by dividing a width and a height by a divisor, which is 2 by default and so
 * gives the center of the box. The converter parameter can supply another divisor as invariant
 * text. The target type must be Point, and conversion back is not supported.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;

namespace Syrovio.Dalieco.Backend.Converter
{
    using System.Runtime.CompilerServices;

    /// <summary>
    /// <see cref="CenterConverter"/> class is used when a UI element needs to be centered.
    /// </summary>
    public class CenterConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            double divisor = 2d;
            if (targetType != typeof(Point))
            {
                throw new InvalidCastException("targetType");
            }
            else
            {
                // Needs at least two doubles, read as width then height; any extra values are
                // ignored.
                if (values != null && values.Length >= 2 && values.All(value => value is double))
                {
                    if (parameter is string)
                        double.TryParse(parameter as string, NumberStyles.AllowDecimalPoint, NumberFormatInfo.InvariantInfo, out divisor);
                    // Example: 200 x 100 gives (100, 50) by default, and (50, 25) with the
                    // parameter "4".
                    return new Point(System.Convert.ToDouble(values[0]) / divisor, System.Convert.ToDouble(values[1]) / divisor);
                }
                else
                {
                    throw new ArgumentException("CenterConverter expects 2 double values to be passed in this order -> width, height", "values");
                }
            }
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
