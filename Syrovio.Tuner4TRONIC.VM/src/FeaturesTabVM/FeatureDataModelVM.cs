using System;
using System.Linq;
using Syrovio.Tuner4TRONIC.DataModel;

namespace Syrovio.Tuner4TRONIC.VM.FeaturesTabVM
{
    /// <summary>
    /// Base of the feature view models that show the feature's data model as it is: the view binds
    /// to <see cref="Feature"/>; selection, reset and state icon come from the data model.
    /// </summary>
    /// <typeparam name="T">type of the feature's data model</typeparam>
    public abstract class FeatureDataModelVM<T> : BaseFeatureVM where T : FeatureBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="FeatureDataModelVM{T}"/> class.
        /// </summary>
        /// <param name="feature">the feature's data model; null when the ECG lacks it</param>
        /// <param name="guid">id of the ECG</param>
        protected FeatureDataModelVM(T feature, Guid guid)
        {
            this.Feature = feature;
            this.Guid = guid;
            this.Available = feature != null;
            this.BindDataModelToUI();
        }

        /// <summary>
        /// Gets the feature's data model.
        /// </summary>
        public T Feature { get; private set; }

        /// <summary>
        /// Gets the name of the feature: the name of its view model class.
        /// </summary>
        public override string FeatureName
        {
            get { return this.GetType().Name; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the feature is selected for programming.
        /// </summary>
        public override bool Selected
        {
            get
            {
                return base.Selected;
            }

            set
            {
                if (this.Feature != null)
                {
                    this.Feature.Programming = value;
                }

                base.Selected = value;
                this.RefreshUI();
            }
        }

        /// <summary>
        /// Gets a value indicating whether the values can be edited.
        /// </summary>
        public override bool Enabled
        {
            get { return this.Feature == null || (this.Feature.Programming && this.IsCurrentECGSelectedForProgramming); }
        }

        /// <summary>
        /// Gets the id of the ECG.
        /// </summary>
        protected Guid Guid { get; private set; }

        /// <inheritdoc/>
        public override void BindDataModelToUI()
        {
            this.IsSelectable = true;
            if (this.Feature != null)
            {
                base.Selected = this.Feature.Programming;
            }

            this.RefreshUI();
        }

        /// <inheritdoc/>
        public override void GetLatest()
        {
            this.RefreshUI();
        }

        /// <inheritdoc/>
        internal override bool CanShowResetWarning()
        {
            return this.Feature != null && this.Feature.CanResetToDefault();
        }

        /// <inheritdoc/>
        internal override bool ResettoDefaultValue()
        {
            if (this.Feature != null && this.Feature.ResetDefault())
            {
                this.BindDataModelToUI();
            }

            return true;
        }

        /// <inheritdoc/>
        internal override void RefreshUI()
        {
            this.RaisePropertyChanged(() => this.Feature);
            this.RaisePropertyChanged(() => this.Selected);
            this.RaisePropertyChanged(() => this.Enabled);
            this.RaisePropertyChanged(() => this.CheckBoxIcon);
            this.UpdateFeatureStateIcon();
        }

        /// <summary>
        /// Shows the worst alert of the feature's group boxes while it is programmed.
        /// </summary>
        private void UpdateFeatureStateIcon()
        {
            AlertStatus maxStatus = AlertStatus.None;
            var groupStates = this.Feature == null ? null : this.Feature.GetGroupStateList(null);
            if (groupStates != null && this.Feature.Programming && this.IsCurrentECGSelectedForProgramming)
            {
                maxStatus = groupStates.Where(x => x != null).Select(x => x.AlertStatus).DefaultIfEmpty(AlertStatus.None).Max();
            }

            this.ShowFeatureStateIcon(maxStatus);
        }
    }
}
