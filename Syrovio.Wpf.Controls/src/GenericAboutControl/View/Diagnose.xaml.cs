namespace Syrovio.Wpf.Controls.GenericAboutControl.View
{
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic of the diagnose view
    /// </summary>
    public partial class Diagnose : UserControl, ITabView
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Diagnose"/> class.
        /// </summary>
        public Diagnose()
        {
            // Implements ITabView so it can be hosted as a tab by the tab control view model.
            this.InitializeComponent();
        }
    }
}
