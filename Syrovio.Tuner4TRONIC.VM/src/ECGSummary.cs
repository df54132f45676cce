using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Syrovio.Tuner4TRONIC.DataModel;

namespace Syrovio.Tuner4TRONIC.VM
{
    /// <summary>
    /// The summary of one ECG: its name, image and the summaries of its features selected for
    /// programming.
    /// </summary>
    public class ECGSummary : BaseVM
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ECGSummary"/> class.
        /// </summary>
        /// <param name="ecgDescription">the ECG of the file</param>
        /// <param name="comparedECGDescription">the ECG it is compared with</param>
        /// <param name="ecgImage">image of the ECG</param>
        /// <param name="isProgramming">whether the summary is shown for programming</param>
        /// <param name="ecgCount">number of ECGs of the luminaire</param>
        /// <param name="firstProgramming">whether the ECGs are programmed for the first time</param>
        public ECGSummary(ECGDescription ecgDescription, ECGDescription comparedECGDescription, string ecgImage, bool isProgramming, int ecgCount, bool firstProgramming)
        {
            this.ECGDescription = ecgDescription;
            this.ComparedECGDescription = comparedECGDescription;
            this.ECGImage = ecgImage;
            this.IsProgramming = isProgramming;
            this.ECGCount = ecgCount;
            this.FirstProgramming = firstProgramming;
            this.ConfigIDTobeShown = Visibility.Collapsed;
        }

        /// <summary>Gets the ECG of the file.</summary>
        public ECGDescription ECGDescription { get; private set; }

        /// <summary>Gets the ECG it is compared with.</summary>
        public ECGDescription ComparedECGDescription { get; private set; }

        /// <summary>Gets the image of the ECG.</summary>
        public string ECGImage { get; private set; }

        /// <summary>Gets a value indicating whether the summary is shown for programming.</summary>
        public bool IsProgramming { get; private set; }

        /// <summary>Gets the number of ECGs of the luminaire.</summary>
        public int ECGCount { get; private set; }

        /// <summary>Gets a value indicating whether the ECGs are programmed for the first time.</summary>
        public bool FirstProgramming { get; private set; }

        /// <summary>Gets the name of the ECG.</summary>
        public string Title
        {
            get { return this.ECGDescription.MetaData == null ? string.Empty : this.ECGDescription.MetaData.DeviceTypeName; }
        }

        /// <summary>Gets or sets the config ID text.</summary>
        public string ConfigID { get; set; }

        /// <summary>Gets or sets whether the config ID is shown.</summary>
        public Visibility ConfigIDTobeShown { get; set; }

        /// <summary>Gets the summaries of the features selected for programming.</summary>
        public List<FeatureSummary> FeatureSummaries { get; private set; }

        /// <summary>
        /// Rebuilds the feature summaries and shows them.
        /// </summary>
        public void Refresh()
        {
            this.FeatureSummaries = this.ECGDescription.Features.Where(x => x.Programming).Select(x => x.ToSummary()).Where(x => x != null).ToList();
            this.RaisePropertyChanged(() => this.FeatureSummaries);
            this.RaisePropertyChanged(() => this.ConfigID);
            this.RaisePropertyChanged(() => this.ConfigIDTobeShown);
        }
    }
}
