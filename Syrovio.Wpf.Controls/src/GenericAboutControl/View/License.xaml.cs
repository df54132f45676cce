/*
 * Code-behind for another ITabView user control, built the same way as DataPrivacy.
 */
using System.Windows;
using System.Windows.Controls;

namespace Syrovio.Wpf.Controls.GenericAboutControl.View
{
    public partial class License : UserControl, ITabView
    {
        #region "Constructor"

        public License()
        {
            // Loads the content defined in the paired XAML.
            InitializeComponent();
        }

        #endregion
    }
}
