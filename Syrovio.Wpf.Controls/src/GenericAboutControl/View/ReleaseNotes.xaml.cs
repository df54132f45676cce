namespace Syrovio.Wpf.Controls.GenericAboutControl.View
{
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic of the release notes view
    /// </summary>
    public partial class ReleaseNotes : UserControl, ITabView
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ReleaseNotes"/> class.
        /// </summary>
        public ReleaseNotes()
        {
            // Implements ITabView so it can be passed to AddTabItem as a tab page.
            this.InitializeComponent();
        }
    }
}
