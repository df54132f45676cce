namespace Syrovio.Dalieco.Backend.ViewModel
{
    using System.Collections.Generic;
    using Properties;

    /// <summary>
    /// Backend of the dialog that lists the parameters to upload; parameters that differ from the
    /// mode's defaults are selected.
    /// </summary>
    public class UploadConfigurationVM : DialogVM
    {
        public UploadConfigurationVM()
        {
            this.UploadToPC1 = true;
        }

        public override string Title
        {
            get { return Resources.ResourceManager.GetString("IDS_ApplicationTitle"); }
        }

        public bool UploadToPC1 { get; set; }

        public bool IsExpertModus { get; set; }

        public bool IsRegulatedModeCh1 { get; set; }

        public bool IsRegulatedModeCh2 { get; set; }

        public bool AdvancedCh1Enable { get; set; }

        public bool AdvancedCh2Enable { get; set; }

        /// <summary>
        /// Gets or sets the parameters by their XML element name.
        /// </summary>
        public Dictionary<string, DALIecoParameter> ParameterList { get; set; }
    }
}
