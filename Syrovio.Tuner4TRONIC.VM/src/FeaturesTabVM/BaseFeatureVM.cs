using System;
using Syrovio.Tools.Mvvm;
using Syrovio.Tuner4TRONIC.Common;
using Syrovio.Tuner4TRONIC.DataModel;
using Syrovio.Tuner4TRONIC.Resources;

namespace Syrovio.Tuner4TRONIC.VM.FeaturesTabVM
{
    /// <summary>
    /// Base class of the view models of the feature tabs of one ECG: selection for programming,
    /// state icon, reset to default and the link to the ECG's programming selection.
    /// </summary>
    public abstract class BaseFeatureVM : BaseVM
    {
        private bool available = true;
        private bool selected;
        private bool isChecked;
        private bool canShowChart;
        private string featureStateIcon = string.Empty;
        private bool isCurrentECGSelectedForProgramming = true;

        /// <summary>
        /// Raised with the feature's title as sender when the user asks to reset the feature, so
        /// the owner can ask for confirmation before calling <see cref="ResettoDefaultValue"/>.
        /// </summary>
        public event FeatureNotification NotifyChanged;

        /// <summary>
        /// Raised when the state of the feature changed, so a master feature can refresh its own.
        /// </summary>
        public event Action GetFeatureResult;

        /// <summary>
        /// Gets the unique name of the feature, used in the messages between the features.
        /// </summary>
        public abstract string FeatureName { get; }

        /// <summary>
        /// Gets the title shown for the feature.
        /// </summary>
        public abstract string Title { get; }

        /// <summary>
        /// Gets the label of the feature's tab.
        /// </summary>
        public virtual string FeatureTabLabel
        {
            get { return this.Title; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the ECG has this feature.
        /// </summary>
        public virtual bool Available
        {
            get { return this.available; }
            set { this.available = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the feature is selected for programming.
        /// </summary>
        public virtual bool Selected
        {
            get { return this.IsCurrentECGSelectedForProgramming && this.selected; }
            set
            {
                this.selected = value;
                this.RaisePropertyChanged(() => this.Selected);
                this.RaisePropertyChanged(() => this.CheckBoxIcon);
            }
        }

        /// <summary>
        /// Gets a value indicating whether the feature's values can be edited.
        /// </summary>
        public virtual bool Enabled
        {
            get { return this.Selected; }
        }

        /// <summary>
        /// Gets or sets the icon telling the worst alert of the feature's values.
        /// </summary>
        public virtual string FeatureStateIcon
        {
            get { return this.featureStateIcon; }
            set
            {
                this.featureStateIcon = value;
                this.RaisePropertyChanged(() => this.FeatureStateIcon);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the feature's option is checked.
        /// </summary>
        public virtual bool IsChecked
        {
            get { return this.isChecked; }
            set
            {
                this.isChecked = value;
                this.RaisePropertyChanged(() => this.IsChecked);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the feature shows a chart.
        /// </summary>
        public virtual bool CanShowChart
        {
            get { return this.canShowChart; }
            set
            {
                this.canShowChart = value;
                this.RaisePropertyChanged(() => this.CanShowChart);
            }
        }

        /// <summary>
        /// Gets a value indicating whether the feature is listed in the UI.
        /// </summary>
        public virtual bool IsFeatureDisplayedInUI
        {
            get { return this.Available; }
        }

        /// <summary>
        /// Gets a value indicating whether the user may select the feature for programming.
        /// </summary>
        public virtual bool IsFeatureSelectable
        {
            get { return this.IsSelectable; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the feature can be selected.
        /// </summary>
        public bool IsSelectable { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the values are being bound; no messages are
        /// sent to the other features meanwhile.
        /// </summary>
        public bool IsBusy { get; set; }

        /// <summary>
        /// Gets or sets the program name of the sub device the feature belongs to.
        /// </summary>
        public string SubDeviceProgramName { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the ECG of this feature is selected for
        /// programming.
        /// </summary>
        public bool IsCurrentECGSelectedForProgramming
        {
            get { return this.isCurrentECGSelectedForProgramming; }
            set
            {
                if (this.isCurrentECGSelectedForProgramming == value)
                {
                    return;
                }

                this.isCurrentECGSelectedForProgramming = value;
                this.RaisePropertyChanged(() => this.IsCurrentECGSelectedForProgramming);
                this.RefreshUI();
            }
        }

        /// <summary>
        /// Gets the icon of the feature's selection check box.
        /// </summary>
        public string CheckBoxIcon
        {
            get { return ResourceHandler.GetCommonImagePath(this.Selected ? "CheckBox_Checked.png" : "CheckBox_Unchecked.png"); }
        }

        /// <summary>
        /// Gets the command asking to reset the feature to its default values.
        /// </summary>
        public RelayCommand ResetCommand
        {
            get
            {
                return new RelayCommand(p => this.NotifyChanged?.Invoke(this.Title, this.MsgDetails(this.FeatureName, new string[] { "Reset" }, new string[] { this.FeatureName })), p => this.CanShowResetWarning());
            }
        }

        /// <summary>
        /// Copies the values of the data model to the view model.
        /// </summary>
        public abstract void BindDataModelToUI();

        /// <summary>
        /// Reads the latest values of the data model.
        /// </summary>
        public abstract void GetLatest();

        /// <summary>
        /// Tells the view model that the licences changed.
        /// </summary>
        public virtual void UpdateLicenseSpecificInformation()
        {
        }

        /// <summary>
        /// Tells whether a value differs from its default, so a reset would change something.
        /// </summary>
        /// <returns>true if the feature can be reset</returns>
        internal abstract bool CanShowResetWarning();

        /// <summary>
        /// Resets the feature's values to their defaults.
        /// </summary>
        /// <returns>true when done</returns>
        internal abstract bool ResettoDefaultValue();

        /// <summary>
        /// Raises the change notifications of the bound values.
        /// </summary>
        internal virtual void RefreshUI()
        {
        }

        /// <summary>
        /// Tells a master feature that the state of this feature changed.
        /// </summary>
        protected void RaiseFeatureStateResultToMaster()
        {
            this.GetFeatureResult?.Invoke();
        }

        /// <summary>
        /// Shows the icon of the worst alert of the feature: warning and error have one, the
        /// others none.
        /// </summary>
        /// <param name="maxStatus">the worst alert</param>
        protected void ShowFeatureStateIcon(AlertStatus maxStatus)
        {
            switch (maxStatus)
            {
                case AlertStatus.Warning:
                    this.FeatureStateIcon = ResourceHandler.GetCommonImagePath("Action_Warning_48x48.png");
                    break;
                case AlertStatus.Error:
                    this.FeatureStateIcon = ResourceHandler.GetCommonImagePath("Action_Error_48x48.png");
                    break;
                default:
                    this.FeatureStateIcon = string.Empty;
                    break;
            }
        }
    }
}
