using System;
using Syrovio.Tuner4TRONIC.DataModel;

namespace Syrovio.Tuner4TRONIC.VM.FeaturesTabVM
{
    /// <summary>
    /// View model of the tab of the luminaire information: shows the view model of the luminaire
    /// information type the ECG uses and passes binding, reset and refresh on to it.
    /// </summary>
    public class LuminaireInfoVM : FeatureDataModelVM<FeatureLuminaireInfo>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="LuminaireInfoVM"/> class.
        /// </summary>
        /// <param name="featureLuminaireInfo">the feature</param>
        /// <param name="guid">id of the ECG</param>
        public LuminaireInfoVM(FeatureLuminaireInfo featureLuminaireInfo, Guid guid)
            : base(featureLuminaireInfo, guid)
        {
            if (featureLuminaireInfo == null)
            {
                return;
            }

            if (featureLuminaireInfo.SelectedFeatureLuminareInfoType is FeatureLuminaireInfoType01 type01)
            {
                this.LuminaireInfoTypeVM = new LuminaireInfoType01VM(featureLuminaireInfo, type01);
            }
            else if (featureLuminaireInfo.FeatureLuminaireInfoType03 != null)
            {
                this.LuminaireInfoTypeVM = new LuminaireInfoType03VM(featureLuminaireInfo, featureLuminaireInfo.FeatureLuminaireInfoType03);
            }
            else if (featureLuminaireInfo.FeatureLuminaireInfoType00 != null)
            {
                this.LuminaireInfoTypeVM = new LuminaireInfoType00VM(featureLuminaireInfo, featureLuminaireInfo.FeatureLuminaireInfoType00);
            }
        }

        /// <summary>
        /// Gets the view model of the luminaire information type, null when the ECG has none.
        /// </summary>
        public LuminiaireInfoTypeBaseVM LuminaireInfoTypeVM { get; private set; }

        /// <summary>
        /// Gets the title of the feature.
        /// </summary>
        public override string Title
        {
            get { return Resources.Properties.Resources.IDS_LuminaireInfo; }
        }

        /// <inheritdoc/>
        public override void GetLatest()
        {
            this.LuminaireInfoTypeVM?.GetLatest();
            base.GetLatest();
        }

        /// <inheritdoc/>
        internal override bool CanShowResetWarning()
        {
            return this.LuminaireInfoTypeVM != null ? this.LuminaireInfoTypeVM.CanShowResetWarning() : base.CanShowResetWarning();
        }

        /// <inheritdoc/>
        internal override bool ResettoDefaultValue()
        {
            return this.LuminaireInfoTypeVM != null ? this.LuminaireInfoTypeVM.ResettoDefaultValue() : base.ResettoDefaultValue();
        }

        /// <inheritdoc/>
        internal override void RefreshUI()
        {
            this.LuminaireInfoTypeVM?.RefreshUI();
            base.RefreshUI();
        }
    }
}
