namespace Syrovio.Wpf.Controls.GenericAboutControl.ViewModel
{
    using System.Collections.ObjectModel;
    using Syrovio.Tools.Mvvm;

    /// <summary>
    ///  View model for the generic tab control.
    /// </summary>
    public class GenericTabControlViewModel : BaseViewModel
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="GenericTabControlViewModel"/> class
        /// </summary>
        public GenericTabControlViewModel()
        {
            this.Tabs = new ObservableCollection<GenericTabItem>();
        }

        /// <summary>
        /// Gets or sets the tabs.
        /// </summary>
        /// <value>The tabs.</value>
        public ObservableCollection<GenericTabItem> Tabs { get; set; }

        /// <summary>
        /// Adds the tab item.
        /// </summary>
        /// <param name="header">The header.</param>
        /// <param name="view">The view.</param>
        /// <param name="viewModel">The view model.</param>
        public void AddTabItem(string header, ITabView view, IViewModelBase viewModel)
        {
            GenericTabItem item = new GenericTabItem(header, view, viewModel);
            // The item is built first but only added when its view model allows it; skipped items
            // are dropped.
            if (viewModel.CanAddToTab)
            {
                this.Tabs.Add(item);
            }            
        }
    }
}
