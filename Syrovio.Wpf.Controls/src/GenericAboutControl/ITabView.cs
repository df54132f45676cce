namespace Syrovio.Wpf.Controls.GenericAboutControl
{
    /// <summary>
    /// A view that can be shown as a page of the generic tab control.
    /// </summary>
    public interface ITabView
    {
    }

    /// <summary>
    /// A view model of a page of the generic tab control.
    /// </summary>
    public interface IViewModelBase
    {
        /// <summary>
        /// Gets or sets a value indicating whether the page has something to show; pages that
        /// have not are left out of the tab control.
        /// </summary>
        bool CanAddToTab { get; set; }
    }

    /// <summary>
    /// One page of the generic tab control.
    /// </summary>
    public class GenericTabItem
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="GenericTabItem"/> class.
        /// </summary>
        /// <param name="header">The header.</param>
        /// <param name="view">The view.</param>
        /// <param name="viewModel">The view model.</param>
        public GenericTabItem(string header, ITabView view, IViewModelBase viewModel)
        {
            this.Header = header;
            this.View = view;
            this.ViewModel = viewModel;
        }

        /// <summary>
        /// Gets the header.
        /// </summary>
        public string Header { get; private set; }

        /// <summary>
        /// Gets the view.
        /// </summary>
        public ITabView View { get; private set; }

        /// <summary>
        /// Gets the view model.
        /// </summary>
        public IViewModelBase ViewModel { get; private set; }
    }
}
