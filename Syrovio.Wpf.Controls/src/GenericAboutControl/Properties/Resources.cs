namespace Syrovio.Wpf.Controls.GenericAboutControl.Properties
{
    using System.Globalization;
    using System.Resources;

    /// <summary>
    /// Localized strings of the about control (Resources.resx).
    /// </summary>
    public static class Resources
    {
        private static ResourceManager resourceManager;

        /// <summary>
        /// Gets the resource manager of the about control's strings.
        /// </summary>
        public static ResourceManager ResourceManager
        {
            get
            {
                if (resourceManager == null)
                {
                    resourceManager = new ResourceManager("Syrovio.Wpf.Controls.GenericAboutControl.Properties.Resources", typeof(Resources).Assembly);
                }

                return resourceManager;
            }
        }

        /// <summary>
        /// Gets or sets the culture the strings are read in; null means the UI culture.
        /// </summary>
        public static CultureInfo Culture { get; set; }
    }
}
