using System;
using Syrovio.Tuner4TRONIC.DataModel;

namespace Syrovio.Tuner4TRONIC.VM.FeaturesTabVM
{
    /// <summary>
    /// View model of the tab of the OEM code (device lock): the code, the lock and whether only
    /// part of the features is locked. A change is told to the owner so it can be copied to the
    /// other ECGs of the luminaire.
    /// </summary>
    public class OEMCodeVM : FeatureDataModelVM<FeatureOEM>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="OEMCodeVM"/> class.
        /// </summary>
        /// <param name="featureOEM">the feature</param>
        /// <param name="guid">id of the ECG</param>
        public OEMCodeVM(FeatureOEM featureOEM, Guid guid)
            : base(featureOEM, guid)
        {
        }

        /// <summary>
        /// Raised when the code, the lock or the partial programming changed.
        /// </summary>
        public event EventHandler LockStatusChanged;

        /// <summary>
        /// Raised when the selection for programming changed.
        /// </summary>
        public event EventHandler SynchronizePartialProgrammingValue;

        /// <summary>
        /// Gets the title of the feature.
        /// </summary>
        public override string Title
        {
            get { return Resources.Properties.Resources.IDS_OEMCode; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the values were copied from another ECG.
        /// </summary>
        public bool IsOEMupdated
        {
            get { return this.Feature != null && this.Feature.IsOEMupdated; }
            set
            {
                if (this.Feature != null)
                {
                    this.Feature.IsOEMupdated = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets the OEM code.
        /// </summary>
        public string OEMCode
        {
            get { return this.Feature == null || this.Feature.Code == null ? string.Empty : this.Feature.Code.Value; }
            set
            {
                if (this.Feature != null && this.Feature.Code != null)
                {
                    this.Feature.Code.Value = value;
                }

                this.RaisePropertyChanged(() => this.OEMCode);
                this.LockStatusChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Gets or sets the lock.
        /// </summary>
        public int OEMLock
        {
            get { return this.Feature == null ? 0 : this.Feature.OemLock; }
            set
            {
                if (this.Feature != null)
                {
                    this.Feature.OemLock = value;
                }

                this.RaisePropertyChanged(() => this.OEMLock);
                this.LockStatusChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether only the chosen features are locked.
        /// </summary>
        public bool PartialProgramming
        {
            get { return this.Feature != null && this.Feature.SelectedPartial != null && this.Feature.SelectedPartial.Value; }
            set
            {
                if (this.Feature != null && this.Feature.SelectedPartial != null)
                {
                    this.Feature.SelectedPartial.Value = value;
                }

                this.RaisePropertyChanged(() => this.PartialProgramming);
                this.LockStatusChanged?.Invoke(this, EventArgs.Empty);
            }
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
                base.Selected = value;
                this.SynchronizePartialProgrammingValue?.Invoke(this, EventArgs.Empty);
            }
        }
    }
}
