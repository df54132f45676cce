/*
 * Divides the first bound double by a divisor taken from the parameter, 2 by default, for one-way
 * bindings only; ConvertBack always throws NotImplementedException.
 */
using System;
using System.Linq;
using System.Windows.Data;
using System.Globalization;

namespace Syrovio.Dalieco.Backend.Converter
{
    public class RadiusConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            double fDiv = 2;

            if (targetType == typeof(double))
            {
                // At least one value is required, and every value must be a double, even though
                // only the first is used.
                if ((values == null) || (values.Length < 1) || !values.All(value => value is double))
                {
                    throw new ArgumentException("HalfValueConverter expects 1 double values to be passed in this order -> totalWidth, width", "values");
                }
                if (parameter is string)
                {
                    // The parameter is parsed with the invariant culture, allowing a decimal point
                    // but no sign; a parameter of 4 with a first value of 40 gives 10. A failed
                    // parse leaves fDiv at 0, so the division yields infinity or NaN.
                    double.TryParse(parameter as string, NumberStyles.AllowDecimalPoint, NumberFormatInfo.InvariantInfo, out fDiv);
                }
                return ((double)values[0]) / fDiv;
            }
            else
            {
                throw new InvalidCastException("targetType");
            }
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
