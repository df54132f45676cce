/*
 * Code-behind for a user control whose only added state is a command, exposed as the dependency
 * property AddCommandList so markup can set or bind it.
 */
using System.Windows.Controls;
using System.Windows.Threading;
using System.Windows;
using System.Windows.Input;
using Syrovio.Tuner4TRONIC.DataModel;

namespace Syrovio.Tuner4TRONIC.Controls
{
    /// <summary>
    /// Interaction logic for ECGList.xaml
    /// </summary>
    public partial class ECGList : UserControl
    {
        /// <summary>
        /// Registered as "AddCommandList", not under the field's name; XAML and bindings use the
        /// registered name, and the CLR wrapper below reads the same value slot.
        /// </summary>
        public static readonly DependencyProperty AddProperty = DependencyProperty.Register("AddCommandList", typeof(ICommand), typeof(ECGList));

        public ECGList()
        {
            InitializeComponent();
        }

        public ICommand AddCommandList
        {
            get
            {
                return (ICommand)GetValue(AddProperty);
            }
            set
            {
                SetValue(AddProperty, value);
            }
        }

        private void Btn_Add_Click_1(object sender, RoutedEventArgs e)
        {
        }
    }
}
