using System;
using System.Windows.Data;
using Syrovio.Tools;
using Syrovio.Dalieco.Backend.Properties;

namespace Syrovio.Dalieco.Backend.Converter
{
    using System.Runtime.CompilerServices;

    /// <summary>
    /// The <see cref="ControlIDConverter"/> class is used to convert a decimal value that represents the
    /// source address of an DALI control-gear into a string which represents the value.
    /// </summary>
    [ValueConversion(typeof(decimal), typeof(string))]
    public class ControlIDConverter : IValueConverter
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
        /// <exception cref="System.InvalidCastException">
        /// value
        /// or
        /// targetType
        /// </exception>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // check targetType to make sure the expected type is returned
            if (targetType == typeof(string))
            {
                if (value is decimal)
                {
                    // Address 0 is shown as the localized broadcast text; every other address is
                    // shown without decimals.
                    if ((decimal)value == (decimal)0)
                    {
                        return Resources.IDS_Broadcast;
                    }
                    else
                    {
                        return ((decimal)(value)).ToString("F0");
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
            object ret;
            if (targetType == typeof(decimal))
            {
                if (value is string)
                {
                    decimal d = 1;
                    // The broadcast text matches without regard to case and maps back to 0. Other
                    // text is parsed with the current culture and throws when it is not a number.
                    if ((value as string).ToUpper().Equals(Resources.IDS_Broadcast.ToUpper()))
                    {
                        d = 0;
                    }
                    else
                    {
                        if (!decimal.TryParse(value as string, out d))
                        {
                            throw new InvalidCastException();
                        }
                    }
                    ret = d;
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

        #endregion

    }
}
