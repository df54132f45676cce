namespace Syrovio.Wpf.Controls.GenericAboutControl.View
{
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic of the eula view
    /// </summary>
    public partial class Eula : UserControl, ITabView
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Eula"/> class.
        /// </summary>
        public Eula()
        {
            // Implements ITabView so it can be hosted as a tab by the tab control view model.
            this.InitializeComponent();
        }
    }
}
