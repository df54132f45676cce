using System;
using Syrovio.Tuner4TRONIC.DataModel;

namespace Syrovio.Tuner4TRONIC.VM.FeaturesTabVM
{
    /// <summary>
    /// View model of the tab of the DALI settings.
    /// </summary>
    public class DaliSettingsVM : FeatureDataModelVM<FeatureDaliSettings>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DaliSettingsVM"/> class.
        /// </summary>
        /// <param name="featureDaliSettings">the feature</param>
        /// <param name="guid">id of the ECG</param>
        public DaliSettingsVM(FeatureDaliSettings featureDaliSettings, Guid guid)
            : base(featureDaliSettings, guid)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DaliSettingsVM"/> class.
        /// </summary>
        /// <param name="featureDaliSettings">the feature</param>
        /// <param name="featureTunableWhite">the linked TunableWhite feature</param>
        /// <param name="guid">id of the ECG</param>
        public DaliSettingsVM(FeatureDaliSettings featureDaliSettings, FeatureTunableWhite featureTunableWhite, Guid guid)
            : base(featureDaliSettings, guid)
        {
            this.FeatureTunableWhite = featureTunableWhite;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DaliSettingsVM"/> class.
        /// </summary>
        /// <param name="featureDaliSettings">the feature</param>
        /// <param name="featureTDCF">the linked TDCF feature</param>
        /// <param name="featureEmergencyMode">the linked EmergencyMode feature</param>
        /// <param name="guid">id of the ECG</param>
        public DaliSettingsVM(FeatureDaliSettings featureDaliSettings, FeatureTDCF featureTDCF, FeatureEmergencyMode featureEmergencyMode, Guid guid)
            : base(featureDaliSettings, guid)
        {
            this.FeatureTDCF = featureTDCF;
            this.FeatureEmergencyMode = featureEmergencyMode;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DaliSettingsVM"/> class.
        /// </summary>
        /// <param name="featureDaliSettings">the feature</param>
        /// <param name="featureTDCF">the linked TDCF feature</param>
        /// <param name="featureEmergencyMode">the linked EmergencyMode feature</param>
        /// <param name="featureTunableWhite">the linked TunableWhite feature</param>
        /// <param name="guid">id of the ECG</param>
        public DaliSettingsVM(FeatureDaliSettings featureDaliSettings, FeatureTDCF featureTDCF, FeatureEmergencyMode featureEmergencyMode, FeatureTunableWhite featureTunableWhite, Guid guid)
            : base(featureDaliSettings, guid)
        {
            this.FeatureTDCF = featureTDCF;
            this.FeatureEmergencyMode = featureEmergencyMode;
            this.FeatureTunableWhite = featureTunableWhite;
        }

        /// <summary>
        /// Gets the linked TunableWhite feature, null when the ECG lacks it.
        /// </summary>
        public FeatureTunableWhite FeatureTunableWhite { get; private set; }

        /// <summary>
        /// Gets the linked TDCF feature, null when the ECG lacks it.
        /// </summary>
        public FeatureTDCF FeatureTDCF { get; private set; }

        /// <summary>
        /// Gets the linked EmergencyMode feature, null when the ECG lacks it.
        /// </summary>
        public FeatureEmergencyMode FeatureEmergencyMode { get; private set; }

        /// <summary>
        /// Gets the title of the feature.
        /// </summary>
        public override string Title
        {
            get { return Resources.Properties.Resources.IDS_DALISettings; }
        }
    }
}
