namespace Syrovio.Wpf.Controls.GenericAboutControl
{
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for GenericTabControl.xaml
    /// </summary>
    public partial class GenericTabControl : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="GenericTabControl"/> class.
        /// </summary>
        public GenericTabControl()
        {
            // Loads the XAML layout that hosts the tab items supplied by its view model.
            this.InitializeComponent();
        }
    }
}
