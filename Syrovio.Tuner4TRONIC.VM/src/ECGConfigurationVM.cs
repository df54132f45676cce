using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Syrovio.Tuner4TRONIC.DataModel;
using Syrovio.Tuner4TRONIC.Resources;
using Syrovio.Tuner4TRONIC.VM.FeaturesTabVM;

namespace Syrovio.Tuner4TRONIC.VM
{
    /// <summary>
    /// View model of one ECG of a luminaire configuration: its selection for programming, the
    /// view models of its features, the page shown (feature list, summary or monitoring data) and
    /// its summary.
    /// </summary>
    public class ECGConfigurationVM : BaseVM
    {
        private readonly Func<bool> isSaveAllowed;
        private readonly Guid guid = Guid.NewGuid();
        private BaseFeatureVM selectedFeature;
        private object selectedItem = "FeatureListView";
        private bool selected;

        /// <summary>
        /// Initializes a new instance of the <see cref="ECGConfigurationVM"/> class without
        /// feature view models.
        /// </summary>
        /// <param name="ecgDescription">the ECG</param>
        /// <param name="isSaveAllowed">tells whether the configuration may be saved</param>
        public ECGConfigurationVM(ECGDescription ecgDescription, Func<bool> isSaveAllowed)
            : this(ecgDescription, isSaveAllowed, false, null, string.Empty)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ECGConfigurationVM"/> class.
        /// </summary>
        /// <param name="ecgDescription">the ECG</param>
        /// <param name="isSaveAllowed">tells whether the configuration may be saved</param>
        /// <param name="loadFeatures">true to build the view models of the features</param>
        /// <param name="luminaireConfiguration">the luminaire the ECG belongs to</param>
        /// <param name="luminaireFileName">file of the luminaire</param>
        public ECGConfigurationVM(ECGDescription ecgDescription, Func<bool> isSaveAllowed, bool loadFeatures, LuminaireConfiguration luminaireConfiguration, string luminaireFileName = "")
        {
            this.ECGDescription = ecgDescription;
            this.selected = ecgDescription.IsProgramming;
            this.isSaveAllowed = isSaveAllowed;
            this.LuminaireConfiguration = luminaireConfiguration;
            this.LuminaireFileName = luminaireFileName;
            this.MonitoringFeatureVM = new MonitoringFeatureVM(ecgDescription.MonitoringDataFeature);
            this.ECGFeaturesVMCollection = new ObservableCollection<BaseFeatureVM>();
            if (loadFeatures)
            {
                this.LoadFeatures();
            }
        }

        /// <summary>
        /// Gets the ECG.
        /// </summary>
        public ECGDescription ECGDescription { get; private set; }

        /// <summary>
        /// Gets the luminaire the ECG belongs to.
        /// </summary>
        public LuminaireConfiguration LuminaireConfiguration { get; private set; }

        /// <summary>
        /// Gets the file of the luminaire.
        /// </summary>
        public string LuminaireFileName { get; private set; }

        /// <summary>
        /// Gets the name of the ECG.
        /// </summary>
        public string Title
        {
            get { return this.ECGDescription.MetaData == null ? string.Empty : this.ECGDescription.MetaData.DeviceTypeName; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the ECG was added in the luminaire dialog and
        /// is not yet part of the configuration.
        /// </summary>
        public bool IsNewlyAdded { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the ECG is selected for programming; the
        /// features follow the choice.
        /// </summary>
        public bool Selected
        {
            get
            {
                return this.selected;
            }

            set
            {
                this.selected = value;
                foreach (BaseFeatureVM feature in this.ECGFeaturesVMCollection)
                {
                    feature.IsCurrentECGSelectedForProgramming = value;
                }

                this.RaisePropertyChanged(() => this.Selected);
                this.RaisePropertyChanged(() => this.CheckBoxIcon);
            }
        }

        /// <summary>
        /// Gets the icon of the ECG's selection check box.
        /// </summary>
        public string CheckBoxIcon
        {
            get { return ResourceHandler.GetCommonImagePath(this.Selected ? "CheckBox_Checked.png" : "CheckBox_Unchecked.png"); }
        }

        /// <summary>
        /// Gets a value indicating whether the configuration may be saved.
        /// </summary>
        public bool IsSaveAllowed
        {
            get { return this.isSaveAllowed == null || this.isSaveAllowed(); }
        }

        /// <summary>
        /// Gets the view models of the ECG's features.
        /// </summary>
        public ObservableCollection<BaseFeatureVM> ECGFeaturesVMCollection { get; private set; }

        /// <summary>
        /// Gets or sets the feature shown.
        /// </summary>
        public BaseFeatureVM SelectedFeature
        {
            get
            {
                return this.selectedFeature;
            }

            set
            {
                this.selectedFeature = value;
                this.selectedFeature?.GetLatest();
                this.RaisePropertyChanged(() => this.SelectedFeature);
            }
        }

        /// <summary>
        /// Gets or sets the page shown: "FeatureListView", "SummaryView" or "MonitoringDataView".
        /// </summary>
        public object SelectedItem
        {
            get
            {
                return this.selectedItem;
            }

            set
            {
                this.selectedItem = value;
                if (value != null && value.ToString().Equals("SummaryView", StringComparison.OrdinalIgnoreCase))
                {
                    this.RefreshSummaryView(this.LuminaireFileName);
                }

                this.RaisePropertyChanged(() => this.SelectedItem);
            }
        }

        /// <summary>
        /// Gets the monitoring data of the ECG.
        /// </summary>
        public MonitoringFeatureVM MonitoringFeatureVM { get; private set; }

        /// <summary>
        /// Gets the summaries of the features selected for programming.
        /// </summary>
        public List<FeatureSummary> FeatureSummaries { get; private set; }

        /// <summary>
        /// Rebuilds the summary of the features selected for programming.
        /// </summary>
        /// <param name="luminaireFileName">file of the luminaire</param>
        public void RefreshSummaryView(string luminaireFileName)
        {
            this.LuminaireFileName = luminaireFileName;
            this.FeatureSummaries = this.ECGDescription.Features.Where(x => x.Programming).Select(x => x.ToSummary()).Where(x => x != null).ToList();
            this.RaisePropertyChanged(() => this.FeatureSummaries);
        }

        /// <summary>
        /// Shows the ECG again after its description was changed, for example by copying
        /// features into it.
        /// </summary>
        /// <param name="ecgDescription">the changed ECG</param>
        /// <param name="reloadFeatures">true to rebuild the feature view models</param>
        /// <param name="refreshSummary">true to rebuild the summary</param>
        public void RefreshUI(ECGDescription ecgDescription, bool reloadFeatures, bool refreshSummary)
        {
            this.ECGDescription = ecgDescription;
            this.selected = ecgDescription.IsProgramming;
            if (reloadFeatures)
            {
                this.LoadFeatures();
            }

            if (refreshSummary)
            {
                this.RefreshSummaryView(this.LuminaireFileName);
            }

            this.RaisePropertyChanged(() => this.ECGDescription);
            this.RaisePropertyChanged(() => this.Selected);
            this.RaisePropertyChanged(() => this.CheckBoxIcon);
        }

        private void LoadFeatures()
        {
            this.ECGFeaturesVMCollection = FeatureResolver.Resolve(this.ECGDescription.Features, this.guid);
            foreach (BaseFeatureVM feature in this.ECGFeaturesVMCollection)
            {
                feature.IsCurrentECGSelectedForProgramming = this.selected;
            }

            this.SelectedFeature = this.ECGFeaturesVMCollection.FirstOrDefault(x => x.IsFeatureDisplayedInUI);
            this.RaisePropertyChanged(() => this.ECGFeaturesVMCollection);
        }
    }
}
