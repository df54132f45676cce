namespace Syrovio.Wpf.Controls.GenericAboutControl.View
{
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for AboutSoftware.xaml
    /// </summary>
    public partial class AboutSoftware : UserControl, ITabView
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AboutSoftware"/> class.
        /// </summary>
        public AboutSoftware()
        {
            // Implements ITabView so it can be passed to AddTabItem as a tab page.
            this.InitializeComponent();
        }
    }
}
