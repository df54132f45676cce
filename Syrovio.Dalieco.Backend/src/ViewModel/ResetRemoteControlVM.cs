namespace Syrovio.Dalieco.Backend.ViewModel
{
    using Properties;

    /// <summary>
    /// Defines the <see cref="ResetRemoteControlVM" />
    /// </summary>
    public class ResetRemoteControlVM : DialogVM
    {
        #region Properties
        /// <summary>
        /// Gets the Title
        /// </summary>
        public override string Title
        {
            // The title comes from the localized resources, so it follows the UI culture.
            get { return Resources.IDS_Reset; }
        }
        #endregion
    }
}
