using System;

namespace Syrovio.Tuner4TRONIC.VM
{
    /// <summary>
    /// Tells the main window which page (view model) to show.
    /// </summary>
    public static class NavigationService
    {
        /// <summary>
        /// Raised with the view model of the page to show.
        /// </summary>
        public static event Action<object> Navigated;

        /// <summary>
        /// Gets the view model of the page shown.
        /// </summary>
        public static object CurrentPage { get; private set; }

        /// <summary>
        /// Shows the page of the given view model.
        /// </summary>
        /// <param name="viewModel">view model of the page</param>
        public static void NavigateTo(object viewModel)
        {
            CurrentPage = viewModel;
            Navigated?.Invoke(viewModel);
        }
    }
}
