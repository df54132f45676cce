using System.Collections.Generic;
using System.Linq;
using Syrovio.Tuner4TRONIC.Common;
using Syrovio.Tuner4TRONIC.DataModel;

namespace Syrovio.Tuner4TRONIC.VM
{
    /// <summary>
    /// Shows, for each ECG of a luminaire configuration, the summary of the features selected for
    /// programming with their set and default values.
    /// </summary>
    public class CompareConfigurationStatusVM : DialogViewVM
    {
        private readonly DialogWindowPresenterVM dialogPresenterVM;

        /// <summary>
        /// Initializes a new instance of the <see cref="CompareConfigurationStatusVM"/> class.
        /// </summary>
        /// <param name="dialogPresenterVM">the dialog window presenter</param>
        /// <param name="applicationMode">mode of the application</param>
        public CompareConfigurationStatusVM(DialogWindowPresenterVM dialogPresenterVM, ApplicationConstants.AppModes applicationMode)
        {
            this.dialogPresenterVM = dialogPresenterVM;
            this.ApplicationMode = applicationMode;
            this.Title = Resources.Properties.Resources.IDS_CompareConfigurations;
        }

        /// <summary>
        /// Gets the mode of the application.
        /// </summary>
        public ApplicationConstants.AppModes ApplicationMode { get; private set; }

        /// <summary>
        /// Gets the summaries per ECG name.
        /// </summary>
        public List<KeyValuePair<string, List<FeatureSummary>>> ECGSummaries { get; private set; }

        /// <summary>
        /// Builds the summaries of the ECGs of the configuration.
        /// </summary>
        /// <param name="luminaireConfiguration">the luminaire configuration or production file</param>
        public void CompareConfigurationShowdifference(ILuminaire luminaireConfiguration)
        {
            this.ECGSummaries = new List<KeyValuePair<string, List<FeatureSummary>>>();
            foreach (ECGDescription ecgDescription in luminaireConfiguration.ECGDescriptions.Where(x => x.IsProgramming))
            {
                List<FeatureSummary> summaries = ecgDescription.Features.Where(x => x.Programming).Select(x => x.ToSummary()).Where(x => x != null).ToList();
                this.ECGSummaries.Add(new KeyValuePair<string, List<FeatureSummary>>(ecgDescription.MetaData.DeviceTypeName, summaries));
            }

            this.RaisePropertyChanged(() => this.ECGSummaries);
        }
    }
}
