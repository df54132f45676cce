/*
 * Scales a radius given as the parameter string by the ratio of the current width to the default
 * width, for one-way bindings only; ConvertBack always throws NotImplementedException.
 */
using System;
using System.Linq;
using System.Windows.Data;
using System.Windows;
using System.Globalization;

namespace Syrovio.Dalieco.Backend.Converter
{
    public class RemoteControlRadiusConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (targetType == typeof(double))
            {
                // Exactly two values are required, the current width followed by the default
                // width; any other count throws ArgumentException.
                if (values.Length == 2)
                {
                    if (parameter != null)
                    {
                        // A value that is not a double, or that is NaN, yields 1 instead of an
                        // exception, but a missing parameter has already thrown before this point.
                        if (values.All(item => ((item is double) && !double.NaN.Equals((double)item))))
                        {
                            double fCurrentWidth = (double)values[0];
                            double fDefaultWidth = (double)values[1];

                            if (parameter is string)
                            {
                                double fResult = 0;
                                // The parameter is parsed with the invariant culture and only a
                                // decimal point allowed; 20 with width 600 of default 300 gives
                                // 40, while a signed or malformed parameter throws
                                // ArgumentException.
                                if (double.TryParse(parameter as string, NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out fResult))
                                {
                                    return (fResult * fCurrentWidth) / fDefaultWidth;
                                }
                                else
                                {
                                    throw new ArgumentException("parameter");
                                }
                            }
                            else
                            {
                                throw new ArgumentException("parameter");
                            }
                        }
                        else
                        {
                            return 1d;
                        }
                    }
                    else
                    {
                        throw new ArgumentNullException("parameter");
                    }
                }
                else
                {
                    throw new ArgumentException("values");
                }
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
