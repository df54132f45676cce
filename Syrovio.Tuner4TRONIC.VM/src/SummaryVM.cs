using System.Collections.Generic;
using System.Collections.ObjectModel;
using Syrovio.Tuner4TRONIC.DataModel;

namespace Syrovio.Tuner4TRONIC.VM
{
    /// <summary>
    /// The summary of a production file: the luminaire and the summary of each ECG.
    /// </summary>
    public class SummaryVM : DialogViewVM
    {
        private ObservableCollection<ECGSummary> ecgSummaryCollection;
        private bool isSummaryView;

        /// <summary>
        /// Initializes a new instance of the <see cref="SummaryVM"/> class.
        /// </summary>
        /// <param name="luminaireDescription">the production file's luminaire</param>
        /// <param name="luminaireFilePath">the production file</param>
        /// <param name="ecgDescription">the first ECG</param>
        /// <param name="comparedECGDescription">the ECG it is compared with</param>
        /// <param name="ecgImage">image of the first ECG</param>
        /// <param name="isProgramming">whether the summary is shown for programming</param>
        /// <param name="firstProgramming">whether the ECGs are programmed for the first time</param>
        /// <param name="ecgDescriptions">all ECGs of the luminaire</param>
        public SummaryVM(LuminaireDescription luminaireDescription, string luminaireFilePath, ECGDescription ecgDescription, ECGDescription comparedECGDescription, string ecgImage, bool isProgramming, bool firstProgramming, List<ECGDescription> ecgDescriptions)
        {
            this.LuminaireDescription = luminaireDescription;
            this.LuminaireFilePath = luminaireFilePath;
            this.ECGDescription = ecgDescription;
            this.ComparedECGDescription = comparedECGDescription;
            this.ECGImage = ecgImage;
            this.IsProgramming = isProgramming;
            this.FirstProgramming = firstProgramming;
            this.ECGDescriptions = ecgDescriptions;
            this.Title = Resources.Properties.Resources.IDS_ProductionSummary;
        }

        /// <summary>Gets the production file's luminaire.</summary>
        public LuminaireDescription LuminaireDescription { get; private set; }

        /// <summary>Gets the production file.</summary>
        public string LuminaireFilePath { get; private set; }

        /// <summary>Gets the first ECG.</summary>
        public ECGDescription ECGDescription { get; private set; }

        /// <summary>Gets the ECG it is compared with.</summary>
        public ECGDescription ComparedECGDescription { get; private set; }

        /// <summary>Gets the image of the first ECG.</summary>
        public string ECGImage { get; private set; }

        /// <summary>Gets a value indicating whether the summary is shown for programming.</summary>
        public bool IsProgramming { get; private set; }

        /// <summary>Gets a value indicating whether the ECGs are programmed for the first time.</summary>
        public bool FirstProgramming { get; private set; }

        /// <summary>Gets all ECGs of the luminaire.</summary>
        public List<ECGDescription> ECGDescriptions { get; private set; }

        /// <summary>Gets or sets the summaries of the ECGs.</summary>
        public ObservableCollection<ECGSummary> ECGSummaryCollection
        {
            get
            {
                return this.ecgSummaryCollection;
            }

            set
            {
                this.ecgSummaryCollection = value;
                this.RaisePropertyChanged(() => this.ECGSummaryCollection);
            }
        }

        /// <summary>Gets or sets a value indicating whether the summary page is shown.</summary>
        public bool IsSummaryView
        {
            get
            {
                return this.isSummaryView;
            }

            set
            {
                this.isSummaryView = value;
                this.RaisePropertyChanged(() => this.IsSummaryView);
            }
        }

        /// <summary>
        /// Shows the luminaire and the summaries again.
        /// </summary>
        public void Refresh()
        {
            this.RaisePropertyChanged(() => this.LuminaireDescription);
            this.RaisePropertyChanged(() => this.ECGSummaryCollection);
        }
    }
}
