/*
 * Code-behind for a WPF user control that can be used as an ITabView.
 */
using System.Windows;
using System.Windows.Controls;

namespace Syrovio.Wpf.Controls.GenericAboutControl.View
{
    public partial class DataPrivacy : UserControl, ITabView
    {
        #region "Constructor"

        public DataPrivacy()
        {
            // Builds the control's content from its paired XAML markup.
            InitializeComponent();
        }

        #endregion
    }
}
