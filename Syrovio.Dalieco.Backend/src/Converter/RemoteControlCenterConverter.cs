/*
 * Scales a point given as X,Y in the parameter to the current size of a surface. The four bound
 * doubles are the current width, the default width, the current height and the default height.
 * Each coordinate is multiplied by the ratio of its current size to its default size. Values that
 * aren't usable yet give a placeholder point, a bad or missing parameter throws, and ConvertBack
 * always throws.
 */
using System;
using System.Linq;
using System.Windows.Data;
using System.Windows;
using System.Globalization;

namespace Syrovio.Dalieco.Backend.Converter
{
    public class RemoteControlCenterConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (targetType == typeof(Point))
            {
                // Exactly four values are required, in the order width, default width, height,
                // default height; any other count throws ArgumentException.
                if (values.Length == 4)
                {
                    // The parameter is checked before the values, so a missing parameter throws
                    // even while the values are not yet usable.
                    if (parameter != null)
                    {
                        // A value that is not a double, or that is NaN, gives Point(1, 1) instead
                        // of an exception.
                        if (values.All(item => ((item is double) && !double.NaN.Equals((double)item))))
                        {
                            double fCurrentWidth = (double)values[0];
                            double fDefaultWidth = (double)values[1];

                            double fCurrentHeight = (double)values[2];
                            double fDefaultHeight = (double)values[3];

                            if (parameter is string)
                            {
                                // The parameter must split on commas into exactly two parts; any
                                // other count throws ArgumentException.
                                string[] split = (parameter as string).Split(new char[] { ',' });
                                if (split.Length == 2)
                                {
                                    if (split.All(param => param != null))
                                    {
                                        double X = 0;
                                        double Y = 0;
                                        // Both parts are parsed with the invariant culture and
                                        // only a decimal point allowed, so a sign or a thousands
                                        // separator fails the parse and throws ArgumentException.
                                        if (double.TryParse(split[0].Trim(), NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out X)
                                            && double.TryParse(split[1].Trim(), NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out Y))
                                        {
                                            // For example, a parameter of 100,50 with width 800 of
                                            // default 400 and height 300 of default 600 gives the
                                            // point (200, 25).
                                            double fX = X * fCurrentWidth / fDefaultWidth;
                                            double fY = Y * fCurrentHeight / fDefaultHeight;
                                            return new Point(fX, fY);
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
                            return new Point(1, 1);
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
