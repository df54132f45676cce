namespace Syrovio.Wpf.Controls.LogViewerGui.DataProvider
{
    /// <summary>
    /// Helper Class for Grid columns
    /// </summary>
    public class ColMetaData
    {
        /// <summary>
        /// Gets or sets BindingElementName
        /// </summary>
        public string BindingElementName { get; set; }

        /// <summary>
        /// Gets or sets DisplayName
        /// </summary>
        public string DisplayName { get; set; }

        /// <summary>
        /// Gets or sets ElementWidth
        /// </summary>
        public int ElementWidth { get; set; }
    }
}
