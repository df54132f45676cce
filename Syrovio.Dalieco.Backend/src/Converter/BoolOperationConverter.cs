#region using

using System;
using System.Globalization;
using System.Linq;
using System.Windows.Data;

#endregion

namespace Syrovio.Dalieco.Backend.Converter
{
    using System.Runtime.CompilerServices;

    /// <summary>
    /// The <see cref="BoolOperationConverter"/> class is used to bind more than 2
    /// values with one another by either using an 'AND' or an 'OR' operation for binding.
    /// </summary>
    public class BoolOperationConverter : IMultiValueConverter
    {
        #region Methods

        /// <summary>
        /// Converts the specified values.
        /// </summary>
        /// <param name="values">The values.</param>
        /// <param name="targetType">Type of the target.</param>
        /// <param name="parameter">Type of the operation.</param>
        /// <param name="culture">The culture.</param>
        /// <returns></returns>
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            bool ret = false;
            // Every value must be bool, the parameter must be a string and the target must be
            // bool. Otherwise the result is false with no error, and an empty values array gives
            // false as well.
            if (values.All(value => value is bool) && parameter is string && targetType == typeof(bool))
            {
                // The operation name is not case-sensitive; any name other than AND or OR throws.
                switch ((parameter as string).ToUpper())
                {
                    case "AND":
                        ret = values.All(value => (bool)value);
                        break;

                    case "OR":
                        ret = values.Any(value => (bool)value);
                        break;
                    
                    default:
                        throw new InvalidOperationException();
                }
            }

            return ret;
        }

        /// <summary>
        /// Converts the back.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="targetTypes">The target types.</param>
        /// <param name="parameter">Type of the operation.</param>
        /// <param name="culture">The culture.</param>
        /// <returns></returns>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        #endregion
    }
}
