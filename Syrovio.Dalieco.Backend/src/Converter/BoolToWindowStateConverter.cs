using System;
using System.Windows;
using System.Windows.Data;
namespace Syrovio.Dalieco.Backend.Converter
{
    /// <summary>
    /// The <see cref="BoolToWindowStateConverter"/> class is used to interpret a boolean as a WindowState enumeration
    /// and vice versa.
    /// </summary>
    [ValueConversion(typeof(bool), typeof(WindowState))]
    public class BoolToWindowStateConverter : IValueConverter
    {
        #region Methods

        /// <summary>
        /// Converts the specified value.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="targetType">Type of the target.</param>
        /// <param name="parameter">The parameter.</param>
        /// <param name="culture">The culture.</param>
        /// <returns></returns>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The conversion is one-to-one only one way: true maps to Maximized and false to
            // Normal.
            if (value is bool)
            {
                if (targetType == typeof(WindowState))
                {
                    return (bool)value ? WindowState.Maximized : WindowState.Normal;
                }
                else
                {
                    throw new InvalidCastException("targetType");
                }
            }
            else
            {
                throw new InvalidCastException("value");
            }
        }

        /// <summary>
        /// Converts the value back.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="targetType">Type of the target.</param>
        /// <param name="parameter">The parameter.</param>
        /// <param name="culture">The culture.</param>
        /// <returns></returns>
        /// <exception cref="System.InvalidCastException">
        /// targetType
        /// or
        /// value
        /// </exception>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (targetType == typeof(bool))
            {
                if (value is WindowState)
                {
                    // Converting back, Minimized also maps to false, so a minimized window would
                    // restore as Normal.
                    return (WindowState)value == WindowState.Maximized;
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

        #endregion Methods
    }
}
