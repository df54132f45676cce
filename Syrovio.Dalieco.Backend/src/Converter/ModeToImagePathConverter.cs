/*
 * Maps the room modes of the configuration model to image paths for binding, and maps the paths
 * back. Convert picks one of six mode pictures, falls back to a selection picture for any other
 * mode, and returns either the path or an ImageSource built from it. ConvertBack matches the path
 * exactly and falls back to NONE. The selection picture has no case in ConvertBack, so a mode
 * without its own picture comes back as NONE.
 */
using System;
using System.Globalization;
using System.Windows.Data;

using Syrovio.Dalieco.Backend.Model;

namespace Syrovio.Dalieco.Backend.Converter
{
    [ValueConversion(typeof(DaliEcoConfigurationV1.Modes), typeof(String))]
    public class ModeToImagePathConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is DaliEcoConfigurationV1.Modes)
            {
                // This default covers every mode without a case below, such as NONE, so an
                // unlisted mode gives the selection picture instead of an exception.
                string szResult = "Images/Selection.png";
                switch ((DaliEcoConfigurationV1.Modes)value)
                {
                    case DaliEcoConfigurationV1.Modes.CORRIDOR:
                        szResult = "Images/Corridor.png";
                        break;
                    case DaliEcoConfigurationV1.Modes.MEETING_CLASS_ROOM:
                        szResult = "Images/Meeting_Classroom.png";
                        break;
                    case DaliEcoConfigurationV1.Modes.SANITARY_ROOM:
                        szResult = "Images/SanitaryRoom.png";
                        break;
                    case DaliEcoConfigurationV1.Modes.STAIRCASE:
                        szResult = "Images/Staircase.png";
                        break;
                    case DaliEcoConfigurationV1.Modes.SINGLE_OFFICE:
                        szResult = "Images/SingleOffice.png";
                        break;
                    case DaliEcoConfigurationV1.Modes.OPEN_PLAN_OFFICE:
                        szResult = "Images/Open_planOffice.png";
                        break;
                }
                // ImageSource targets get the picture loaded from the same path.
                if (targetType == typeof(string))
                {
                    return szResult;
                }
                else if (targetType == typeof(System.Windows.Media.ImageSource))
                {
                    // ImageSourceConverter.ConvertFromString turns the same relative path into an
                    // ImageSource, so string and ImageSource targets share one path table.
                    return new System.Windows.Media.ImageSourceConverter().ConvertFromString(szResult);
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
            // The target must be the Modes enum and the value a string, or InvalidCastException is
            // thrown; unlike the forward direction, an unknown path never throws.
            if (targetType == typeof(DaliEcoConfigurationV1.Modes))
            {
                if (value is string)
                {
                    DaliEcoConfigurationV1.Modes mode = DaliEcoConfigurationV1.Modes.NONE;
                    // Matching is exact and case-sensitive: the selection picture, any other text
                    // and a path with different casing all give NONE.
                    switch (value as string)
                    {
                        case "Images/Corridor.png":
                            mode = DaliEcoConfigurationV1.Modes.CORRIDOR;
                            break;
                        case "Images/Meeting_Classroom.png":
                            mode = DaliEcoConfigurationV1.Modes.MEETING_CLASS_ROOM;
                            break;
                        case "Images/SanitaryRoom.png":
                            mode = DaliEcoConfigurationV1.Modes.SANITARY_ROOM;
                            break;
                        case "Images/Staircase.png":
                            mode = DaliEcoConfigurationV1.Modes.STAIRCASE;
                            break;
                        case "Images/SingleOffice.png":
                            mode = DaliEcoConfigurationV1.Modes.SINGLE_OFFICE;
                            break;
                        case "Images/Open_planOffice.png":
                            mode = DaliEcoConfigurationV1.Modes.OPEN_PLAN_OFFICE;
                            break;
                        default:
                            mode = DaliEcoConfigurationV1.Modes.NONE;
                            break;
                    }
                    return mode;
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
