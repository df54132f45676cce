/*
 * Maps each of four message box kinds to an embedded 48-pixel icon path, and maps those paths back
 * to the kind. Convert returns either the path or a BitmapImage built from it, depending on the
 * binding's target type. ConvertBack recognises only the four exact path strings, so the strings
 * in both methods must stay identical for a round trip to work.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media.Imaging;

using Syrovio.Dalieco.Backend.ViewModel;

namespace Syrovio.Dalieco.Backend.Converter
{
    [ValueConversion(typeof(MessageBoxType), typeof(String))]
    public class MessageBoxTypeToImagePathConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is MessageBoxType)
            {
                string szResult = string.Empty;
                // Any MessageBoxType other than Info, Warning, Error or Fatal throws
                // ArgumentOutOfRangeException before the target type is even checked.
                switch ((MessageBoxType)value)
                {
                    case MessageBoxType.Info:
                        szResult = "/DALIeco;component/Images/Action_Info_48x48.png";
                        break;
                    case MessageBoxType.Warning:
                        szResult = "/DALIeco;component/Images/Action_Warning_48x48.png";
                        break;
                    case MessageBoxType.Error:
                        szResult = "/DALIeco;component/Images/Action_Error_48x48.png";
                        break;
                    case MessageBoxType.Fatal:
                        szResult = "/DALIeco;component/Images/Action_Fatal_48x48.png";
                        break;
                    default:
                        throw new ArgumentOutOfRangeException("value");
                }
                // For ImageSource targets the path is loaded into a bitmap image.
                if (targetType == typeof(string))
                {
                    return szResult;
                }
                else if (targetType == typeof(System.Windows.Media.ImageSource))
                {
                    // The path has no scheme, so the Uri must be built as relative; a target type
                    // other than string or ImageSource throws InvalidCastException.
                    return new BitmapImage(new Uri(szResult, UriKind.Relative));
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

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The requested type must be MessageBoxType itself and the value a string; otherwise
            // InvalidCastException is thrown.
            if (targetType == typeof(MessageBoxType))
            {
                if (value is string)
                {
                    // Matching is exact and case-sensitive; any other text throws
                    // ArgumentOutOfRangeException, with that text used as the parameter name.
                    switch (value as string)
                    {
                        case "/DALIeco;component/Images/Action_Info_48x48.png":
                            return MessageBoxType.Info;
                        case "/DALIeco;component/Images/Action_Warning_48x48.png":
                            return MessageBoxType.Warning;
                        case "/DALIeco;component/Images/Action_Error_48x48.png":
                            return MessageBoxType.Error;
                        case "/DALIeco;component/Images/Action_Fatal_48x48.png":
                            return MessageBoxType.Fatal;
                        default:
                            throw new ArgumentOutOfRangeException(value as string);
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
    }
}
