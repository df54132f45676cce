namespace Syrovio.Dalieco.Backend.ViewModel
{
    using System.Collections.Generic;
    using Properties;

    /// <summary>
    /// Backend of the dialog that lists the parameters of a downloaded configuration.
    /// </summary>
    public class DownloadedConfigurationVM : DialogVM
    {
        public DownloadedConfigurationVM(bool isRegulatedMode)
        {
            this.IsRegulatedMode = isRegulatedMode;
        }

        public override string Title
        {
            get { return Resources.IDS_DownloadConfig; }
        }

        public bool IsRegulatedMode { get; private set; }

        /// <summary>
        /// Gets or sets the parameters by their XML element name.
        /// </summary>
        public Dictionary<string, DALIecoParameter> ParameterList { get; set; }
    }
}
