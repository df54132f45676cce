namespace Syrovio.Dalieco.Backend.Converter
{
    using System;
    using System.Windows.Data;

    /// <summary>
    /// The <see cref="GeometryConverter"/> class is used to convert between the DE geometries and DALI geometries.
    /// </summary>
    [ValueConversion(typeof(decimal), typeof(string))]
    public class GeometryConverter : IValueConverter
    {
        #region Methods

        /// <summary>
        /// Converts via the specified value.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="targetType">Type of the target.</param>
        /// <param name="parameter">The parameter.</param>
        /// <param name="culture">The culture.</param>
        /// <returns></returns>
        /// <exception cref="System.InvalidCastException">value
        /// or
        /// targetType</exception>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            object ret;
            
            if (targetType == typeof(string))
            {
                if (value is decimal)
                {
                    try
                    {
                        // Stored values are 32 times the shown value and are formatted with three
                        // significant digits. For example, 48 gives "1.5", which is padded to
                        // "1.50", and 32 gives "1", which becomes "1.00".
                        var baseValue = decimal.Parse(value.ToString(), culture) / 32;
                        string baseValueAsStr = baseValue.ToString("G3", culture);
                        // Values below 1 are padded to five characters, so 8 gives "0.250".
                        // Results with three or more integer digits are left as they are.
                        ret = baseValueAsStr.Contains(culture.NumberFormat.NumberDecimalSeparator) ? (baseValueAsStr.StartsWith("0") ? baseValueAsStr.PadRight(5, '0') : baseValueAsStr.PadRight(4, '0')) : ((baseValueAsStr.Length > 2) ?  baseValueAsStr : ((baseValueAsStr + culture.NumberFormat.NumberDecimalSeparator).PadRight(4, '0')));
                    }
                    catch (OverflowException)
                    {
                        ret = "";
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

            return ret;
        }

        /// <summary>
        /// Converts the back.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="targetType">Type of the target.</param>
        /// <param name="parameter">The parameter.</param>
        /// <param name="culture">The culture.</param>
        /// <returns></returns>
        /// <exception cref="System.InvalidCastException">
        /// value
        /// or
        /// targetType
        /// </exception>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (targetType == typeof(decimal))
            {
                if (value is string)
                {
                    if (!string.IsNullOrEmpty(value as string))
                    {
                        // Text is scaled back by 32 and cast to byte, which throws an
                        // OverflowException above 255, for example at "8.0". Empty text gives 0.
                        return (decimal)(byte)System.Math.Round(decimal.Parse(value.ToString(), culture) * 32);
                    }
                    else
                    {
                        return 0m;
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

        #endregion
    }
}
