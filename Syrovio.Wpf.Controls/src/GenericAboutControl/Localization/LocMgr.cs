namespace Syrovio.Wpf.Controls.GenericAboutControl.Localization
{
    using Syrovio.Wpf.Controls.GenericAboutControl.Properties;

    /// <summary>
    /// Reads the localized strings of the about control in the culture set on its resources.
    /// </summary>
    public static class LocMgr
    {
        /// <summary>
        /// Gets the string of the given resource name.
        /// </summary>
        /// <param name="name">The resource name.</param>
        /// <returns>The localized string, or null if there is none of that name.</returns>
        public static string GetString(string name)
        {
            return Resources.ResourceManager.GetString(name, Resources.Culture);
        }
    }
}
