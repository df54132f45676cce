namespace Syrovio.Tuner4TRONIC.Controls
{
    using System.Windows.Controls;
    using Syrovio.Wpf.Controls.GenericAboutControl;

    /// <summary>
    /// Interaction logic for FeatureLicenseDetailsView.xaml
    /// </summary>
    public partial class FeatureLicenseDetailsView : UserControl, ITabView
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="FeatureLicenseDetailsView" /> class.
        /// </summary>
        public FeatureLicenseDetailsView()
        {
            // Builds the tree from the XAML, creating the FeatureLicenseDetails grid and its
            // HiddenIDColumn. Both named fields are null before this call.
            this.InitializeComponent();
        }
    }
}
