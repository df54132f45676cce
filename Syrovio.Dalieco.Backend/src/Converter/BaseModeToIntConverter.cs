/*
 * Wraps a base mode in an Entity<byte> for editing and turns a valid entity back into a mode. Each
 * direction checks both the runtime value type and the requested target type and throws when
 * either does not match. A binding must therefore ask for exactly Entity<byte> in one direction
 * and the Modes enum in the other.
 */
namespace Syrovio.Dalieco.Backend.Converter
{
    using System;
    using System.Windows.Data;
    using Syrovio.Dalieco.Backend.Model;
    using Syrovio.Tools;
    [ValueConversion(typeof(DaliEcoConfigurationV1.Modes), typeof(int))]
    public class BaseModeToIntConverter : IValueConverter
    {
        #region Methods

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value is DaliEcoConfigurationV1.Modes)
            {
                // Any other target type, including null, raises ArgumentException.
                if(null != targetType && targetType.Equals(typeof(Entity<byte>)))
            {
                    int valueAsInt = System.Convert.ToInt32((DaliEcoConfigurationV1.Modes)value);
                    // The entity is built from the SINGLE_OFFICE and NONE byte values, followed by
                    // the current mode. A mode value above 255 would make ToByte throw
                    // OverflowException.
                    return new Entity<byte>(System.Convert.ToByte(DaliEcoConfigurationV1.Modes.SINGLE_OFFICE), 
                                            System.Convert.ToByte(DaliEcoConfigurationV1.Modes.NONE),
                                            System.Convert.ToByte(valueAsInt));
                }
            else
                {
                throw new ArgumentException("targetType");
            }
            }
            else
            {
                throw new InvalidCastException("value");
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value is Entity<byte>)
            {
                if (null != targetType && targetType.Equals(typeof(DaliEcoConfigurationV1.Modes)))
                {
                    // Only a valid entity is mapped. A defined value returns the matching enum
                    // member, and an undefined one throws ArgumentOutOfRangeException.
                    if ((value as Entity<byte>).IsValid)
            {
                        if (Enum.IsDefined(targetType, (value as Entity<byte>).Value))
                        {
                return Enum.ToObject(targetType, (value as Entity<byte>).Value);
            }
            else
            {
                throw new ArgumentOutOfRangeException("value");
            }
            }
            else
            {
                        // An entity that is not valid yields NONE as a boxed int, not as a Modes
                        // value.
                        return System.Convert.ToInt32(DaliEcoConfigurationV1.Modes.NONE);
                    }
                }
                else
                {
                    throw new ArgumentException("targetType");
                }
            }
            else
            {
                throw new InvalidCastException("value");
            }
        }

        #endregion Methods
    }
}
