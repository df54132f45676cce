/*
 * Maps automation modes to and from combo box entries whose Id holds the mode's numeric value.
 * ConvertBack builds one localized entry per mode and picks one by position. Convert turns an
 * entry back into a mode and falls back to FULL_AUTOMATIC for anything it cannot map.
 */
namespace Syrovio.Dalieco.Backend.Converter
{
    using System;
    using System.Linq;
    using System.Text;
    using System.Windows.Data;
    using Syrovio.Dalieco.Backend.Model;
    using Syrovio.Dalieco.Backend.ViewModel;
    using Syrovio.Tools;
    using Syrovio.Dalieco.Backend.Properties;

    [ValueConversion(typeof(DaliecoModeDependentV1.AutomationModes), typeof(int))]
    public class AutomationModeToIntConverter : IValueConverter
    {
        #region IValueConverter Members
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value is DaliecoModeDependentV1.AutomationModes)
            {
                // Each entry's text is the resource string named after the enum member, looked up
                // in Resources.Culture. The mode's numeric value is then used as an index into the
                // entries, taken in Enum.GetValues order. A value past the last entry makes
                // ElementAt throw ArgumentOutOfRangeException.
                return Enum.GetValues(typeof(DaliecoModeDependentV1.AutomationModes)).OfType<DaliecoModeDependentV1.AutomationModes>()
                    .Select(item => new ComboBoxEntity
                    {
                        Id = (byte)item,
                        Text = Resources.ResourceManager.GetString(Enum.GetName(typeof(DaliecoModeDependentV1.AutomationModes), item), Resources.Culture)
                    }).ElementAt(System.Convert.ToInt32(value));
                 
            }
            else
            {
                throw new InvalidCastException();
            }
        }

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value is ComboBoxEntity)
            {
                // The Id is converted to byte before the defined check. An Id that matches no
                // member yields FULL_AUTOMATIC.
                if (Enum.IsDefined(typeof(DaliecoModeDependentV1.AutomationModes), System.Convert.ToByte((value as ComboBoxEntity).Id)))
                {
                    return (DaliecoModeDependentV1.AutomationModes)Enum.ToObject(typeof(DaliecoModeDependentV1.AutomationModes),
                            (value as ComboBoxEntity).Id);
                }
                else
                {
                    return DaliecoModeDependentV1.AutomationModes.FULL_AUTOMATIC;
                }
            }
            else
            {
                // Null or any value that is not an entry also maps to FULL_AUTOMATIC rather than
                // throwing.
                return DaliecoModeDependentV1.AutomationModes.FULL_AUTOMATIC;
            }

        }
        #endregion
    }
}
