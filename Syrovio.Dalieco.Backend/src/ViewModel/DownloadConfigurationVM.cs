namespace Syrovio.Dalieco.Backend.ViewModel
{
    using Properties;

    /// <summary>
    /// Backend of the dialog that chooses the buffer (PC1 or PC2) a configuration is downloaded from.
    /// </summary>
    public class DownloadConfigurationVM : DialogVM
    {
        public DownloadConfigurationVM()
        {
            this.DownloadToPC1 = true;
        }

        public override string Title
        {
            get { return Resources.IDS_DownloadConfig; }
        }

        public bool DownloadToPC1 { get; set; }
    }
}
