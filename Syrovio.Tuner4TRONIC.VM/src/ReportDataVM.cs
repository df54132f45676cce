using System.Text;
using Syrovio.Tuner4TRONIC.BL;
using Syrovio.Tuner4TRONIC.Common;
using Syrovio.Tuner4TRONIC.DataModel;

namespace Syrovio.Tuner4TRONIC.VM
{
    /// <summary>
    /// The programming report of a production file, built by the programming engine as HTML.
    /// </summary>
    public class ReportDataVM : DialogViewVM
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ReportDataVM"/> class.
        /// </summary>
        /// <param name="luminaireDescription">the production file's luminaire</param>
        /// <param name="luminaireProductionFileName">the production file</param>
        public ReportDataVM(LuminaireDescription luminaireDescription, string luminaireProductionFileName)
        {
            this.LuminaireDescription = luminaireDescription;
            this.LuminaireProductionFileName = luminaireProductionFileName;
            this.Title = Resources.Properties.Resources.IDS_ProductionReport;
        }

        /// <summary>Gets the production file's luminaire.</summary>
        public LuminaireDescription LuminaireDescription { get; private set; }

        /// <summary>Gets the production file.</summary>
        public string LuminaireProductionFileName { get; private set; }

        /// <summary>Gets the report as HTML.</summary>
        public string ReportHtml { get; private set; }

        /// <summary>
        /// Builds the HTML report; the engine also writes it to the automatic report file.
        /// </summary>
        /// <param name="forView">true when the report is built to be shown</param>
        /// <param name="automaticReportFileName">file the report is written to</param>
        public void CreateHtmlReport(bool forView, string automaticReportFileName)
        {
            StringBuilder report = ProgrammingEngine.Instance.CreateHtmlReport(
                this.LuminaireProductionFileName,
                forView,
                automaticReportFileName,
                this.LuminaireDescription,
                ProductionSettings.Properties.Settings.Default.ReportTitle,
                ApplicationVariables.Instance.ProductionApplicationVersion,
                ApplicationConstants.AppModes.Production);
            this.ReportHtml = report == null ? string.Empty : report.ToString();
            this.RaisePropertyChanged(() => this.ReportHtml);
        }
    }
}
