/*
 * Turns a width and height into a point on an ellipse around the center of that box, in a
 * direction given in degrees by the converter parameter. The radii are width/√2 and height/√2, so
 * the ellipse passes through the box corners at 45 degrees. Conversion back is not supported.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;
namespace Syrovio.Dalieco.Backend.Converter
{
    using System.Runtime.CompilerServices;

    public class AngleConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Both values must be doubles; the first is read as width and the second as height.
            if (values != null && values.Length >= 2 && values.All(value => value is double))
            {
                double angle = 0d;
                var widthCenter  = System.Convert.ToDouble(values[0]) / 2;
                var heightCenter = System.Convert.ToDouble(values[1]) / 2;
                // Only a decimal point is allowed in the text, so a signed text such as "-30"
                // fails to parse, and TryParse then sets angle to 0.
                if (parameter is string)
                                 double.TryParse(parameter as string, NumberStyles.AllowDecimalPoint, NumberFormatInfo.InvariantInfo, out angle);
                // Y is subtracted so that positive angles point upward on screen. Example: 100 x
                // 100 at angle 45 gives (50 + 70.71·0.7071, 50 − 50) = (100, 0), the top-right
                // corner.
                return new Point(widthCenter  + System.Convert.ToDouble(values[0]) / System.Math.Sqrt(2) * System.Math.Cos(angle / 180 * System.Math.PI),
                                 heightCenter - System.Convert.ToDouble(values[1]) / System.Math.Sqrt(2) * System.Math.Sin(angle / 180 * System.Math.PI));
            } 
            else
            {
                throw new ArgumentException("AngleConverter expects 2 double values to be passed in this order -> width, height", "values");
            }
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
