/*
 * Code-behind for a user control whose constructor only loads its XAML-defined content through
 * InitializeComponent.
 */
using System.Windows.Controls;

namespace Syrovio.ITuner.UI.Views.FeatureView
{
    /// <summary>
    /// Interaction logic for LampOperatingTimeMasterView.xaml
    /// </summary>
    public partial class LampOperatingTimeMasterView : UserControl
    {
        public LampOperatingTimeMasterView()
        {
            InitializeComponent();
        }
    }
}
