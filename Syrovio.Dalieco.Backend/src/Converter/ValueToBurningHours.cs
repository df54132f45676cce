/*
 * Turns a decimal counter into a burning-hours string for WPF bindings by multiplying it by a
 * fixed factor, and turns entered hour text back into a counter by dividing it by that factor.
 * Both directions accept only the expected value and target types and throw InvalidCastException
 * otherwise.
 */
using System;
using System.Windows.Data;

namespace Syrovio.Dalieco.Backend.Converter
{
    [ValueConversion(typeof(decimal), typeof(string))]
    public class ValueToBurningHours : IValueConverter
    {
        #region Member
        /// <summary>
        /// Hours per counter unit, used by both conversion directions.
        /// </summary>
        static readonly int factor = 10000;
        #endregion

        #region Convert Methods
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            object retVal;
            if (targetType == typeof(string))
            {
                if (value is decimal)
                {
                    try
                    {
                        // ToUInt32 first rounds the decimal to a whole number, so 2.6 becomes 3
                        // and yields "30000". The product is computed as a long, so only the
                        // conversion to uint can overflow.
                        retVal = System.Convert.ToDecimal(System.Convert.ToUInt32(value) * factor).ToString();
                    }
                    catch (OverflowException)
                    {
                        // A negative or too large counter throws in ToUInt32, and the result then
                        // falls back to the factor itself, "10000".
                        retVal = factor.ToString();
                    }
                }
                else
                    throw new InvalidCastException("value");
            }
            else
                throw new InvalidCastException("targetType");
            return retVal;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (targetType == typeof(decimal))
            {
                if (value is string)
                {
                    // Integer division drops the remainder, so "25000" becomes 2. Empty text
                    // counts as factor hours and returns the counter 1 as a decimal.
                    if (!string.IsNullOrEmpty(value as string))
                        return System.Convert.ToUInt32(value) / factor;
                    else
                        return System.Convert.ToDecimal(factor) / factor;
                }
                else
                    throw new InvalidCastException("value");
            }
            else
                throw new InvalidCastException("targetType");
        }
        #endregion
    }
}
