/*
 * Translates between a combo box entry and a power-on state of the mode model. Convert takes a
 * ComboBoxEntity and returns the enum, matching the source type named in the ValueConversion
 * attribute. ConvertBack takes the enum and returns a localized entry.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows.Data;

using Syrovio.Dalieco.Backend.Model;
using Syrovio.Dalieco.Backend.ViewModel;
using Syrovio.Dalieco.Backend.Properties;

namespace Syrovio.Dalieco.Backend.Converter
{
    [ValueConversion(typeof(ComboBoxEntity), typeof(DaliecoModeDependentV1.PowerOnStates))]
    public class PowerOnStateToIntConverter : IValueConverter
    {
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (targetType == typeof(ComboBoxEntity))
            {
                if (value is DaliecoModeDependentV1.PowerOnStates)
                {
                    // An entry is built for every state in Enum.GetValues order; each uses its
                    // byte value as the Id and, as its text, the resource string named after the
                    // state, looked up in Resources.Culture.
                    return (from item in Enum.GetValues(typeof(DaliecoModeDependentV1.PowerOnStates)).OfType<DaliecoModeDependentV1.PowerOnStates>()
                            select new ComboBoxEntity
                            {
                                Id = (byte)item,
                                Text = Resources.ResourceManager.GetString(Enum.GetName(typeof(DaliecoModeDependentV1.PowerOnStates), item), Resources.Culture)
                            }).ElementAt(System.Convert.ToInt32(value));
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

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (targetType == typeof(DaliecoModeDependentV1.PowerOnStates))
            {
                if (value is ComboBoxEntity)
                {
                    // Enum.ToObject accepts any Id, so an Id with no named state still yields an
                    // enum value rather than an error.
                    return (DaliecoModeDependentV1.PowerOnStates)Enum.ToObject(typeof(DaliecoModeDependentV1.PowerOnStates), (value as ComboBoxEntity).Id);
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
