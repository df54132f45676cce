/*
 * Code-behind for a WPF user control that adds no behaviour beyond loading its XAML-defined
 * content.
 */
using System.Windows.Controls;

namespace Syrovio.ITuner.UI.Views.FeatureView
{
    /// <summary>
    /// Interaction logic for AuxiliaryOutputView.xaml
    /// </summary>
    public partial class AuxiliaryOutputView : UserControl
    {
        public AuxiliaryOutputView()
        {
            // Loads the content declared in the matching XAML; without this call the control shows
            // none of it.
            this.InitializeComponent();
        }
    }
}
