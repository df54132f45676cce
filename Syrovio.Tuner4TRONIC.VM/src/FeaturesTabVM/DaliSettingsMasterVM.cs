using System;
using Syrovio.Tuner4TRONIC.DataModel;

namespace Syrovio.Tuner4TRONIC.VM.FeaturesTabVM
{
    /// <summary>
    /// View model of the tab of the DALI settings of all channels.
    /// </summary>
    public class DaliSettingsMasterVM : FeatureDataModelVM<FeatureDaliSettingsForMultipleInstance>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DaliSettingsMasterVM"/> class.
        /// </summary>
        /// <param name="featureDaliSettingsForMultipleInstance">the feature</param>
        /// <param name="guid">id of the ECG</param>
        public DaliSettingsMasterVM(FeatureDaliSettingsForMultipleInstance featureDaliSettingsForMultipleInstance, Guid guid)
            : base(featureDaliSettingsForMultipleInstance, guid)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DaliSettingsMasterVM"/> class.
        /// </summary>
        /// <param name="featureDaliSettingsForMultipleInstance">the feature</param>
        /// <param name="featureTunableWhite">the linked TunableWhite feature</param>
        /// <param name="guid">id of the ECG</param>
        public DaliSettingsMasterVM(FeatureDaliSettingsForMultipleInstance featureDaliSettingsForMultipleInstance, FeatureTunableWhite featureTunableWhite, Guid guid)
            : base(featureDaliSettingsForMultipleInstance, guid)
        {
            this.FeatureTunableWhite = featureTunableWhite;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DaliSettingsMasterVM"/> class.
        /// </summary>
        /// <param name="featureDaliSettingsForMultipleInstance">the feature</param>
        /// <param name="featureTDCF">the linked TDCF feature</param>
        /// <param name="featureEmergencyMode">the linked EmergencyMode feature</param>
        /// <param name="guid">id of the ECG</param>
        public DaliSettingsMasterVM(FeatureDaliSettingsForMultipleInstance featureDaliSettingsForMultipleInstance, FeatureTDCF featureTDCF, FeatureEmergencyModeForMultipleInstance featureEmergencyMode, Guid guid)
            : base(featureDaliSettingsForMultipleInstance, guid)
        {
            this.FeatureTDCF = featureTDCF;
            this.FeatureEmergencyMode = featureEmergencyMode;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DaliSettingsMasterVM"/> class.
        /// </summary>
        /// <param name="featureDaliSettingsForMultipleInstance">the feature</param>
        /// <param name="featureTDCF">the linked TDCF feature</param>
        /// <param name="featureEmergencyMode">the linked EmergencyMode feature</param>
        /// <param name="featureTunableWhite">the linked TunableWhite feature</param>
        /// <param name="guid">id of the ECG</param>
        public DaliSettingsMasterVM(FeatureDaliSettingsForMultipleInstance featureDaliSettingsForMultipleInstance, FeatureTDCF featureTDCF, FeatureEmergencyModeForMultipleInstance featureEmergencyMode, FeatureTunableWhite featureTunableWhite, Guid guid)
            : base(featureDaliSettingsForMultipleInstance, guid)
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
        public FeatureEmergencyModeForMultipleInstance FeatureEmergencyMode { get; private set; }

        /// <summary>
        /// Gets the title of the feature.
        /// </summary>
        public override string Title
        {
            get { return Resources.Properties.Resources.IDS_DALISettings; }
        }
    }
}
