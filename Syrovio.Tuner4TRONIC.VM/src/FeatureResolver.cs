/*
 * Builds feature view models from device feature data models by testing each data model's runtime
 * type against a fixed chain of checks and constructing the matching view model with the given
 * guid. The single-feature Resolve maps one data model and returns null when no check matches. The
 * collection Resolve walks a FeaturesCollection in order, skips entries no branch matches, and can
 * emit two view models for one data model. The private Get helpers used on the collection path
 * look up sibling features with GetFeature, pass them to a richer constructor when found, and fall
 * back to a simpler constructor otherwise. Every view model built on the collection path gets the
 * data model's SubDevicePgmName.
 */
using System;
using System.Collections.ObjectModel;
using Syrovio.Tuner4TRONIC.VM.FeaturesTabVM;
using Syrovio.Tuner4TRONIC.DataModel;

namespace Syrovio.Tuner4TRONIC.VM
{
    /// <summary>
    /// Helper for the features
    /// </summary>
    public static class FeatureResolver
    {
        /// <summary>
        /// Resolve feature by featureBase DM
        /// </summary>
        /// <param name="featureBaseDM">feature Base</param>
        /// <param name="guid"> guid</param>
        /// <returns>instance of Feature model</returns>
        public static BaseFeatureVM Resolve(FeatureBase featureBaseDM, Guid guid)
        {
            // Checks run top to bottom and the first match wins, so if one of these data model
            // types derives from another, reordering the branches changes which view model is
            // built. A null featureBaseDM fails every is test and falls through to the final null
            // return, as does any type not listed here.
            if (featureBaseDM is FeatureDimmingMode)
            {
                // No FeaturesCollection exists in this overload, so OperatingModeVM receives null
                // in its place. None of the view models built by this overload has
                // SubDeviceProgramName set.
                return new OperatingModeVM(null, featureBaseDM as FeatureDimmingMode, guid);
            }
            else if (featureBaseDM is FeatureConstantLumen)
            {
                return new ConstantLumenVM(featureBaseDM as FeatureConstantLumen, guid);
            }
            else if (featureBaseDM is FeatureDaliSettings)
            {
                return new DaliSettingsVM(featureBaseDM as FeatureDaliSettings, guid);
            }
            else if (featureBaseDM is FeatureEmergencyMode)
            {
                // Every branch here uses the guid-only constructor. Sibling data such as DALI
                // settings or dimming mode, which the collection helpers can attach to emergency
                // mode, mains DIM, presence detection, step dim, touch dim and 0-10 view models,
                // is never passed on this path.
                return new EmergencyModeVM(featureBaseDM as FeatureEmergencyMode, guid);
            }
            else if (featureBaseDM is FeatureEndOfLife)
            {
                return new EndOfLifeVM(featureBaseDM as FeatureEndOfLife, guid);
            }
            else if (featureBaseDM is FeatureLampAndEnergySaving)
            {
                return new LampAndEnergySavingVM(featureBaseDM as FeatureLampAndEnergySaving, guid);
            }
            else if (featureBaseDM is FeatureLampOperatingTime)
            {
                return new LampOperatingTimeVM(featureBaseDM as FeatureLampOperatingTime, guid);
            }
            else if (featureBaseDM is FeatureMainsDIM)
            {
                return new MainsDIMVM(featureBaseDM as FeatureMainsDIM, guid);
            }
            else if (featureBaseDM is FeatureOEM)
            {
                return new OEMCodeVM(featureBaseDM as FeatureOEM, guid);
            }
            else if (featureBaseDM is FeatureOperatingCurrent)
            {
                return new OperatingCurrentVM(featureBaseDM as FeatureOperatingCurrent, guid);
            }
            else if (featureBaseDM is FeaturePresenceDetection)
            {
                return new PresenceDetectionVM(featureBaseDM as FeaturePresenceDetection, guid);
            }
            else if (featureBaseDM is FeatureStepDim4Dim)
            {
                return new StepDim4DimVM(featureBaseDM as FeatureStepDim4Dim, guid);
            }
            else if (featureBaseDM is FeatureTDCF)
            {
                return new TouchDimVM(featureBaseDM as FeatureTDCF, guid);
            }
            else if (featureBaseDM is FeatureThermalProtection)
            {
                return new ThermalProtectionVM(featureBaseDM as FeatureThermalProtection, guid);
            }
            else if (featureBaseDM is FeatureZero2Ten)
            {
                return new Zero2TenVM(featureBaseDM as FeatureZero2Ten, guid);
            }
            else if (featureBaseDM is FeatureAuxiliaryOutput)
            {
                return new AuxiliaryOutputVM(featureBaseDM as FeatureAuxiliaryOutput, guid);
            }
            else return null;
        }

        /// <summary>
        /// Returns a new collection whose view models follow the order of the features in
        /// featuresCollection; an empty input gives an empty result. Some features add two entries:
        /// operating current may add an OptionsVM after its own view model, touch dim adds a
        /// corridor view model, and AstroDim 3DIM adds a step dim view model. This overload also
        /// covers types the single-feature one does not, such as the multi-instance, tunable white,
        /// general features module and luminaire info types.
        /// </summary>
        internal static ObservableCollection<BaseFeatureVM> Resolve(FeaturesCollection featuresCollection, Guid guid)
        {
            ObservableCollection<BaseFeatureVM> baseFeatures = new ObservableCollection<BaseFeatureVM>();
            // featuresCollection must not be null, because foreach over a null reference throws
            // NullReferenceException. Each branch passes the same element and guid on to a
            // constructor or a Get helper.
            foreach (FeatureBase featureBaseDM in featuresCollection)
            {
                // As in the single-feature overload, the first matching branch wins. Here the
                // whole collection is handed to OperatingModeVM rather than null.
                if (featureBaseDM is FeatureDimmingMode)
                {
                    baseFeatures.Add(new OperatingModeVM(featuresCollection, featureBaseDM as FeatureDimmingMode, guid) { SubDeviceProgramName = featureBaseDM.SubDevicePgmName });
                }
                else if (featureBaseDM is FeatureConstantLumen)
                {
                    // Helpers such as this one add nothing beyond the cast and SubDevicePgmName,
                    // but they keep every branch in the same call shape as the helpers that do
                    // look up sibling features.
                    baseFeatures.Add(GetConstantLumenVM(featuresCollection, featureBaseDM, guid));
                }
                else if (featureBaseDM is FeatureEmergencyMode)
                {
                    // Single-instance and multi-instance emergency features are separate types
                    // leading to different view models, EmergencyModeVM and EmergencyModeMasterVM;
                    // DALI settings below follow the same split.
                    baseFeatures.Add(GetEmergencyModeVM(featuresCollection, featureBaseDM, guid));
                }
                else if (featureBaseDM is FeatureEmergencyModeForMultipleInstance)
                {
                    baseFeatures.Add(GetEmergencyModeMasterVM(featuresCollection, featureBaseDM, guid));
                }
                else if (featureBaseDM is FeatureDaliSettings)
                {
                    baseFeatures.Add(GetDaliSettingsVM(featuresCollection, featureBaseDM, guid));
                }
                else if (featureBaseDM is FeatureDaliSettingsForMultipleInstance)
                {
                    baseFeatures.Add(GetDaliSettingsMasterVM(featuresCollection, featureBaseDM, guid));
                }
                else if (featureBaseDM is FeatureEndOfLife)
                {
                    baseFeatures.Add(new EndOfLifeVM(featureBaseDM as FeatureEndOfLife, guid) { SubDeviceProgramName = featureBaseDM.SubDevicePgmName });
                }
                else if (featureBaseDM is FeatureLampAndEnergySaving)
                {
                    baseFeatures.Add(GetLampAndEnergySavingsVM(featuresCollection, featureBaseDM, guid));
                }

                else if (featureBaseDM is FeatureLampOperatingTime)
                {
                    baseFeatures.Add(new LampOperatingTimeVM(featureBaseDM as FeatureLampOperatingTime, guid) { SubDeviceProgramName = featureBaseDM.SubDevicePgmName });
                }

                else if (featureBaseDM is FeatureMainsDIM)
                {
                    baseFeatures.Add(GetMainsDIMVM(featuresCollection, featureBaseDM, guid));
                }
                else if (featureBaseDM is FeatureOEM)
                {
                    baseFeatures.Add(new OEMCodeVM(featureBaseDM as FeatureOEM, guid) { SubDeviceProgramName = featureBaseDM.SubDevicePgmName });
                }
                else if (featureBaseDM is FeatureOperatingCurrent)
                {
                    // The operating current view model is always added, and added before any
                    // OptionsVM.
                    baseFeatures.Add(GetOperatingCurrentVM(featuresCollection, featureBaseDM, guid));
                    // GetOptionsVM receives the operating current data model here; the OptionsVM
                    // constructor it uses depends on whether the collection also holds a
                    // FeatureGeneralFeaturesModule.
                    OptionsVM optionsVM = GetOptionsVM(featuresCollection, featureBaseDM, guid);
                    // Only an OptionsVM whose Available is true is added; otherwise it is dropped
                    // and the operating current entry stands alone.
                    if (optionsVM.Available == true)
                    {
                        baseFeatures.Add(optionsVM);
                    }
                }
                else if (featureBaseDM is FeaturePresenceDetection)
                {
                    baseFeatures.Add(GetPresenceDetectionVM(featuresCollection, featureBaseDM, guid));
                }
                else if (featureBaseDM is FeatureStepDim4Dim)
                {
                    baseFeatures.Add(GetStepDim4DimVM(featuresCollection, featureBaseDM, guid));
                }

                else if (featureBaseDM is FeatureTDCF)
                {
                    // A touch dim feature yields two entries in this order, the touch dim view
                    // model and then a corridor functionality view model, both built from the same
                    // FeatureTDCF.
                    baseFeatures.Add(GetTouchDimVM(featuresCollection, featureBaseDM, guid));
                    baseFeatures.Add(GetCorridorFunctionalityVM(featuresCollection, featureBaseDM, guid));
                }
                else if (featureBaseDM is FeatureThermalProtection)
                {
                    baseFeatures.Add(new ThermalProtectionVM(featureBaseDM as FeatureThermalProtection, guid) { SubDeviceProgramName = featureBaseDM.SubDevicePgmName });
                }
                else if (featureBaseDM is FeatureAstroDim3Dim)
                {
                    // An AstroDim 3DIM feature also yields two entries, an AstroDimVM followed by
                    // a StepDim3DIMVM, both wrapping the same FeatureAstroDim3Dim data model.
                    baseFeatures.Add(GetAstroDim3DimVM(featuresCollection, featureBaseDM, guid));
                    baseFeatures.Add(GetStepDim3DimVM(featuresCollection, featureBaseDM, guid));
                }
                else if (featureBaseDM is FeatureAstroDim4Dim)
                {
                    // AstroDim 4DIM yields only an AstroDimVM; step dim 4DIM view models come from
                    // the separate FeatureStepDim4Dim branch.
                    baseFeatures.Add(GetAstroDim4DimVM(featuresCollection, featureBaseDM, guid));
                }
                else if (featureBaseDM is FeatureZero2Ten)
                {
                    baseFeatures.Add(GetZero2TenVM(featuresCollection, featureBaseDM, guid));
                }
                else if (featureBaseDM is FeatureAuxiliaryOutput)
                {
                    baseFeatures.Add(GetAuxiliaryOutputVM(featuresCollection, featureBaseDM, guid));
                }
                else if (featureBaseDM is FeatureTuningFactor)
                {
                    baseFeatures.Add(GetTuningFactorVM(featuresCollection, featureBaseDM, guid));
                }
                else if (featureBaseDM is FeatureDriverGuard)
                {
                    baseFeatures.Add(GetDriverGuardVM(featuresCollection, featureBaseDM, guid));
                }
                else if (featureBaseDM is FeatureConfigurationLock)
                {
                    baseFeatures.Add(GetConfigurationLockfeatureVM(featuresCollection, featureBaseDM, guid));
                }
                else if (featureBaseDM is FeatureDimToDark)
                {
                    baseFeatures.Add(GetDimtoDarkfeatureVM(featuresCollection, featureBaseDM, guid));
                }
                else if (featureBaseDM is FeatureGeneralFeaturesModule)
                {
                    // The general features module also goes through GetOptionsVM, but unlike the
                    // operating current branch its OptionsVM is added without checking Available.
                    baseFeatures.Add(GetOptionsVM(featuresCollection, featureBaseDM, guid));
                }
                else if (featureBaseDM is FeatureTunableWhite)
                {
                    baseFeatures.Add(GetTunableWhiteVM(featuresCollection, featureBaseDM, guid));
                }
                else if (featureBaseDM is FeatureTunableWhiteAdvanced)
                {
                    baseFeatures.Add(GetTunableWhiteAdvancedVM(featuresCollection, featureBaseDM, guid));
                }
                else if (featureBaseDM is FeaturePWMDimming)
                {
                    // A FeaturePWMDimming data model is presented through
                    // TunableWhiteAdvancedDimmingVM.
                    baseFeatures.Add(GetTunableWhiteAdvancedDimmingVM(featuresCollection, featureBaseDM, guid));
                }
                else if (featureBaseDM is FeatureLuminaireInfo)
                {
                    baseFeatures.Add(GetLuminaireInfoVM(featuresCollection, featureBaseDM, guid));
                }
                else if (featureBaseDM is FeatureLampOperatingTimeMultipleInstance)
                {
                    baseFeatures.Add(GetLampOperatingTimeMasterVM(featuresCollection, featureBaseDM, guid));
                }
                else if (featureBaseDM is FeatureConstantLumenMultipleInstance)
                {
                    baseFeatures.Add(GetConstantLumenMasterVM(featuresCollection, featureBaseDM, guid));
                }
                else if (featureBaseDM is FeatureDimming)
                {
                    baseFeatures.Add(GetDimmingfeatureVM(featuresCollection, featureBaseDM, guid));
                }
                else if (featureBaseDM is FeatureDexalPSU)
                {
                    baseFeatures.Add(GetDEXALPSUfeatureVM(featuresCollection, featureBaseDM, guid));
                }
                else if (featureBaseDM is FeatureDimtoWarm)
                {
                    baseFeatures.Add(GetDimtoWarmVM(featuresCollection, featureBaseDM, guid));
                }
            }
            // Because unmatched features add nothing and some add two entries, the result count
            // can be lower or higher than the input count; for example, one FeatureTDCF and one
            // unmatched feature give two entries.
            return baseFeatures;
        }

        /// <summary>
        /// featuresCollection is not used here; all Get helpers share one parameter list. The as
        /// cast yields null if featureBaseDM is not a FeatureDimtoWarm, so the caller's type check
        /// must match.
        /// </summary>
        private static BaseFeatureVM GetDimtoWarmVM(FeaturesCollection featuresCollection, FeatureBase featureBaseDM, Guid guid)
        {
            return new DimToWarmVM(featureBaseDM as FeatureDimtoWarm, guid) { SubDeviceProgramName = featureBaseDM.SubDevicePgmName };
        }

        private static LuminaireInfoVM GetLuminaireInfoVM(FeaturesCollection featuresCollection, FeatureBase featureBaseDM, Guid guid)
        {
            return new LuminaireInfoVM(featureBaseDM as FeatureLuminaireInfo, guid) { SubDeviceProgramName = featureBaseDM.SubDevicePgmName };
        }

        private static BaseFeatureVM GetConfigurationLockfeatureVM(FeaturesCollection featuresCollection, FeatureBase featureBaseDM, Guid guid)
        {
            return new ConfigurationLockVM(featureBaseDM as FeatureConfigurationLock, guid) { SubDeviceProgramName = featureBaseDM.SubDevicePgmName };
        }

        private static BaseFeatureVM GetDimtoDarkfeatureVM(FeaturesCollection featuresCollection, FeatureBase featureBaseDM, Guid guid)
        {
            return new DimToDarkVM(featureBaseDM as FeatureDimToDark, guid) { SubDeviceProgramName = featureBaseDM.SubDevicePgmName };
        }

        private static BaseFeatureVM GetTuningFactorVM(FeaturesCollection featuresCollection, FeatureBase featureBaseDM, Guid guid)
        {
            return new TuningFactorVM(featureBaseDM as FeatureTuningFactor, guid) { SubDeviceProgramName = featureBaseDM.SubDevicePgmName };
        }

        private static OperatingCurrentVM GetOperatingCurrentVM(FeaturesCollection featuresCollection, FeatureBase featureBaseDM, Guid guid)
        {
            return new OperatingCurrentVM(featureBaseDM as FeatureOperatingCurrent, guid) { SubDeviceProgramName = featureBaseDM.SubDevicePgmName };
        }

        /// <summary>
        /// The constructor is chosen by whether the collection holds any
        /// FeatureGeneralFeaturesModule, not by the type of featureBaseDM. When one is present,
        /// featureBaseDM is cast to FeatureGeneralFeaturesModule; otherwise it is cast to
        /// FeatureOperatingCurrent, and either as cast yields null when featureBaseDM is not of
        /// that type.
        /// </summary>
        private static OptionsVM GetOptionsVM(FeaturesCollection featuresCollection, FeatureBase featureBaseDM, Guid guid)
        {
            if (featuresCollection.GetFeature(typeof(FeatureGeneralFeaturesModule)) != null)
            {
                return new OptionsVM(featureBaseDM as FeatureGeneralFeaturesModule, guid) { SubDeviceProgramName = featureBaseDM.SubDevicePgmName };
            }
            else
            {
                return new OptionsVM(featureBaseDM as FeatureOperatingCurrent, guid) { SubDeviceProgramName = featureBaseDM.SubDevicePgmName };
            }

        }

        /// <summary>
        /// Only the dimming mode lookup decides the branch. When it succeeds, the operating current
        /// lookup is passed as found, which is null if the collection holds no
        /// FeatureOperatingCurrent; without dimming mode the guid-only constructor is used.
        /// </summary>
        private static AstroDimVM GetAstroDim3DimVM(FeaturesCollection featuresCollection, FeatureBase featureBaseDM, Guid guid)
        {
            if (featuresCollection.GetFeature(typeof(FeatureDimmingMode)) != null)
            {
                return new AstroDimVM(featureBaseDM as FeatureAstroDim3Dim, featuresCollection.GetFeature(typeof(FeatureDimmingMode)) as FeatureDimmingMode, featuresCollection.GetFeature(typeof(FeatureOperatingCurrent)) as FeatureOperatingCurrent, guid) { SubDeviceProgramName = featureBaseDM.SubDevicePgmName };
            }
            else
            {
                return new AstroDimVM(featureBaseDM as FeatureAstroDim3Dim, guid) { SubDeviceProgramName = featureBaseDM.SubDevicePgmName };
            }
        }

        /// <summary>
        /// No presence check is made here: both the dimming mode and operating current lookups go
        /// straight to the constructor, and either can be null.
        /// </summary>
        private static AstroDimVM GetAstroDim4DimVM(FeaturesCollection featuresCollection, FeatureBase featureBaseDM, Guid guid)
        {
            return new AstroDimVM(featureBaseDM as FeatureAstroDim4Dim, featuresCollection.GetFeature(typeof(FeatureDimmingMode)) as FeatureDimmingMode, featuresCollection.GetFeature(typeof(FeatureOperatingCurrent)) as FeatureOperatingCurrent, guid) { SubDeviceProgramName = featureBaseDM.SubDevicePgmName };
        }
        /// <summary>
        /// Constant lumen takes no sibling features.
        /// </summary>
        private static ConstantLumenVM GetConstantLumenVM(FeaturesCollection featuresCollection, FeatureBase featureBaseDM, Guid guid)
        {
            return new ConstantLumenVM(featureBaseDM as FeatureConstantLumen, guid) { SubDeviceProgramName = featureBaseDM.SubDevicePgmName };
        }

        /// <summary>
        /// Looks only for the single-instance FeatureDaliSettings; unlike GetTouchDimVM there is no
        /// multi-instance fallback, so with only FeatureDaliSettingsForMultipleInstance present the
        /// guid-only constructor is used.
        /// </summary>
        private static CorridorFunctionalityVM GetCorridorFunctionalityVM(FeaturesCollection featuresCollection, FeatureBase featureBaseDM, Guid guid)
        {
            if (featuresCollection.GetFeature(typeof(FeatureDaliSettings)) != null)
            {
                return new CorridorFunctionalityVM(featureBaseDM as FeatureTDCF, featuresCollection.GetFeature(typeof(FeatureDaliSettings)) as FeatureDaliSettings, guid) { SubDeviceProgramName = featureBaseDM.SubDevicePgmName };
            }
            else
            {
                return new CorridorFunctionalityVM(featureBaseDM as FeatureTDCF, guid) { SubDeviceProgramName = featureBaseDM.SubDevicePgmName };
            }
        }

        /// <summary>
        /// Attaches the single-instance DALI settings when the collection holds them, else uses the
        /// guid-only constructor. GetFeature runs twice for the same type, once to test and once to
        /// fetch.
        /// </summary>
        private static EmergencyModeVM GetEmergencyModeVM(FeaturesCollection featuresCollection, FeatureBase featureBaseDM, Guid guid)
        {
            if (featuresCollection.GetFeature(typeof(FeatureDaliSettings)) != null)
            {
                return new EmergencyModeVM(featureBaseDM as FeatureEmergencyMode, featuresCollection.GetFeature(typeof(FeatureDaliSettings)) as FeatureDaliSettings, guid) { SubDeviceProgramName = featureBaseDM.SubDevicePgmName };
            }
            else
            {
                return new EmergencyModeVM(featureBaseDM as FeatureEmergencyMode, guid) { SubDeviceProgramName = featureBaseDM.SubDevicePgmName };
            }
        }

        /// <summary>
        /// Multi-instance counterpart of GetEmergencyModeVM: it looks for
        /// FeatureDaliSettingsForMultipleInstance instead of FeatureDaliSettings.
        /// </summary>
        private static EmergencyModeMasterVM GetEmergencyModeMasterVM(FeaturesCollection featuresCollection, FeatureBase featureBaseDM, Guid guid)
        {
            if (featuresCollection.GetFeature(typeof(FeatureDaliSettingsForMultipleInstance)) != null)
            {
                return new EmergencyModeMasterVM(featureBaseDM as FeatureEmergencyModeForMultipleInstance, featuresCollection.GetFeature(typeof(FeatureDaliSettingsForMultipleInstance)) as FeatureDaliSettingsForMultipleInstance, guid) { SubDeviceProgramName = featureBaseDM.SubDevicePgmName };

            }
            else
            {
                return new EmergencyModeMasterVM(featureBaseDM as FeatureEmergencyModeForMultipleInstance, guid) { SubDeviceProgramName = featureBaseDM.SubDevicePgmName };

            }
        }

        /// <summary>
        /// Multi-instance lamp operating time and constant lumen take no sibling features.
        /// </summary>
        private static LampOperatingTimeMasterVM GetLampOperatingTimeMasterVM(FeaturesCollection featuresCollection, FeatureBase featureBaseDM, Guid guid)
        {
            return new LampOperatingTimeMasterVM(featureBaseDM as FeatureLampOperatingTimeMultipleInstance, guid) { SubDeviceProgramName = featureBaseDM.SubDevicePgmName };
        }

        private static ConstantLumenMasterVM GetConstantLumenMasterVM(FeaturesCollection featuresCollection, FeatureBase featureBaseDM, Guid guid)
        {
            return new ConstantLumenMasterVM(featureBaseDM as FeatureConstantLumenMultipleInstance, guid) { SubDeviceProgramName = featureBaseDM.SubDevicePgmName };
        }

        /// <summary>
        /// Same rule as GetEmergencyModeVM: single-instance DALI settings are attached when
        /// present.
        /// </summary>
        private static BaseFeatureVM GetLampAndEnergySavingsVM(FeaturesCollection featuresCollection, FeatureBase featureBaseDM, Guid guid)
        {
            if (featuresCollection.GetFeature(typeof(FeatureDaliSettings)) != null)
            {
                return new LampAndEnergySavingVM(featureBaseDM as FeatureLampAndEnergySaving, featuresCollection.GetFeature(typeof(FeatureDaliSettings)) as FeatureDaliSettings, guid) { SubDeviceProgramName = featureBaseDM.SubDevicePgmName };
            }
            else
            {
                return new LampAndEnergySavingVM(featureBaseDM as FeatureLampAndEnergySaving, guid) { SubDeviceProgramName = featureBaseDM.SubDevicePgmName };

            }
        }

        /// <summary>
        /// Attaches the dimming mode data model when the collection has one; GetZero2TenVM follows
        /// the same rule.
        /// </summary>
        private static MainsDIMVM GetMainsDIMVM(FeaturesCollection featuresCollection, FeatureBase featureBaseDM, Guid guid)
        {
            if (featuresCollection.GetFeature(typeof(FeatureDimmingMode)) != null)
            {
                return new MainsDIMVM(featureBaseDM as FeatureMainsDIM, featuresCollection.GetFeature(typeof(FeatureDimmingMode)) as FeatureDimmingMode, guid) { SubDeviceProgramName = featureBaseDM.SubDevicePgmName };
            }
            else
            {
                return new MainsDIMVM(featureBaseDM as FeatureMainsDIM, guid) { SubDeviceProgramName = featureBaseDM.SubDevicePgmName };
            }
        }

        /// <summary>
        /// Picks the richest constructor whose sibling features are all present, testing in a fixed
        /// order: touch dim, emergency mode and tunable white together; then touch dim with
        /// emergency mode; then tunable white alone; else none. Each if returns, so a later test
        /// runs only when the earlier ones failed. For example, a collection with FeatureTDCF and
        /// FeatureTunableWhite but no FeatureEmergencyMode fails the first two tests and gets the
        /// tunable white constructor, so the touch dim data model is not passed.
        /// </summary>
        private static DaliSettingsVM GetDaliSettingsVM(FeaturesCollection featuresCollection, FeatureBase featureBaseDM, Guid guid)

        {
            if (featuresCollection.GetFeature(typeof(FeatureTDCF)) != null && featuresCollection.GetFeature(typeof(FeatureEmergencyMode)) != null && featuresCollection.GetFeature(typeof(FeatureTunableWhite)) != null)
            {
                return new DaliSettingsVM(featureBaseDM as FeatureDaliSettings, featuresCollection.GetFeature(typeof(FeatureTDCF)) as FeatureTDCF, featuresCollection.GetFeature(typeof(FeatureEmergencyMode)) as FeatureEmergencyMode, featuresCollection.GetFeature(typeof(FeatureTunableWhite)) as FeatureTunableWhite, guid) { SubDeviceProgramName = featureBaseDM.SubDevicePgmName };
            }

            // Touch dim and emergency mode are only ever passed as a pair; neither reaches the
            // view model alone.
            if (featuresCollection.GetFeature(typeof(FeatureTDCF)) != null && featuresCollection.GetFeature(typeof(FeatureEmergencyMode)) != null)
            {
                return new DaliSettingsVM(featureBaseDM as FeatureDaliSettings, featuresCollection.GetFeature(typeof(FeatureTDCF)) as FeatureTDCF, featuresCollection.GetFeature(typeof(FeatureEmergencyMode)) as FeatureEmergencyMode, guid) { SubDeviceProgramName = featureBaseDM.SubDevicePgmName };
            }

            if (featuresCollection.GetFeature(typeof(FeatureTunableWhite)) != null)
            {
                return new DaliSettingsVM(featureBaseDM as FeatureDaliSettings, featuresCollection.GetFeature(typeof(FeatureTunableWhite)) as FeatureTunableWhite, guid) { SubDeviceProgramName = featureBaseDM.SubDevicePgmName };
            }

            return new DaliSettingsVM(featureBaseDM as FeatureDaliSettings, guid) { SubDeviceProgramName = featureBaseDM.SubDevicePgmName };
        }

        /// <summary>
        /// Same selection order as GetDaliSettingsVM, with FeatureEmergencyModeForMultipleInstance
        /// in place of FeatureEmergencyMode; touch dim and tunable white are still looked up as
        /// their single-instance types.
        /// </summary>
        private static DaliSettingsMasterVM GetDaliSettingsMasterVM(FeaturesCollection featuresCollection, FeatureBase featureBaseDM, Guid guid)

        {
            if (featuresCollection.GetFeature(typeof(FeatureTDCF)) != null && featuresCollection.GetFeature(typeof(FeatureEmergencyModeForMultipleInstance)) != null && featuresCollection.GetFeature(typeof(FeatureTunableWhite)) != null)
            {
                return new DaliSettingsMasterVM(featureBaseDM as FeatureDaliSettingsForMultipleInstance, featuresCollection.GetFeature(typeof(FeatureTDCF)) as FeatureTDCF, featuresCollection.GetFeature(typeof(FeatureEmergencyModeForMultipleInstance)) as FeatureEmergencyModeForMultipleInstance, featuresCollection.GetFeature(typeof(FeatureTunableWhite)) as FeatureTunableWhite, guid) { SubDeviceProgramName = featureBaseDM.SubDevicePgmName };
            }
            else if (featuresCollection.GetFeature(typeof(FeatureTDCF)) != null && featuresCollection.GetFeature(typeof(FeatureEmergencyModeForMultipleInstance)) != null)
            {
                return new DaliSettingsMasterVM(featureBaseDM as FeatureDaliSettingsForMultipleInstance, featuresCollection.GetFeature(typeof(FeatureTDCF)) as FeatureTDCF, featuresCollection.GetFeature(typeof(FeatureEmergencyModeForMultipleInstance)) as FeatureEmergencyModeForMultipleInstance, guid) { SubDeviceProgramName = featureBaseDM.SubDevicePgmName };
            }
            else if (featuresCollection.GetFeature(typeof(FeatureTunableWhite)) != null)
            {
                return new DaliSettingsMasterVM(featureBaseDM as FeatureDaliSettingsForMultipleInstance, featuresCollection.GetFeature(typeof(FeatureTunableWhite)) as FeatureTunableWhite, guid) { SubDeviceProgramName = featureBaseDM.SubDevicePgmName };
            }
            return new DaliSettingsMasterVM(featureBaseDM as FeatureDaliSettingsForMultipleInstance, guid) { SubDeviceProgramName = featureBaseDM.SubDevicePgmName };
        }

        /// <summary>
        /// Both dimming mode and operating current must be present; if either is missing, neither
        /// is passed and the guid-only constructor is used.
        /// </summary>
        private static PresenceDetectionVM GetPresenceDetectionVM(FeaturesCollection featuresCollection, FeatureBase featureBaseDM, Guid guid)
        {
            if (featuresCollection.GetFeature(typeof(FeatureDimmingMode)) != null && featuresCollection.GetFeature(typeof(FeatureOperatingCurrent)) != null)
            {
                return new PresenceDetectionVM(featureBaseDM as FeaturePresenceDetection, featuresCollection.GetFeature(typeof(FeatureDimmingMode)) as FeatureDimmingMode, featuresCollection.GetFeature(typeof(FeatureOperatingCurrent)) as FeatureOperatingCurrent, guid) { SubDeviceProgramName = featureBaseDM.SubDevicePgmName };
            }
            else
            {
                return new PresenceDetectionVM(featureBaseDM as FeaturePresenceDetection, guid) { SubDeviceProgramName = featureBaseDM.SubDevicePgmName };
            }
        }

        /// <summary>
        /// Builds the step dim view model from the AstroDim 3DIM data model, so it shares that data
        /// model with the AstroDimVM added beside it. As in GetAstroDim3DimVM, only dimming mode is
        /// checked and the operating current lookup may be null.
        /// </summary>
        private static StepDim3DIMVM GetStepDim3DimVM(FeaturesCollection featuresCollection, FeatureBase featureBaseDM, Guid guid)
        {
            if (featuresCollection.GetFeature(typeof(FeatureDimmingMode)) != null)
            {
                return new StepDim3DIMVM(featureBaseDM as FeatureAstroDim3Dim, featuresCollection.GetFeature(typeof(FeatureDimmingMode)) as FeatureDimmingMode, featuresCollection.GetFeature(typeof(FeatureOperatingCurrent)) as FeatureOperatingCurrent, guid) { SubDeviceProgramName = featureBaseDM.SubDevicePgmName };
            }
            else
            {
                return new StepDim3DIMVM(featureBaseDM as FeatureAstroDim3Dim, guid) { SubDeviceProgramName = featureBaseDM.SubDevicePgmName };
            }
        }

        /// <summary>
        /// Dimming mode decides the constructor, and operating current is passed as found, possibly
        /// null.
        /// </summary>
        private static StepDim4DimVM GetStepDim4DimVM(FeaturesCollection featuresCollection, FeatureBase featureBaseDM, Guid guid)
        {
            if (featuresCollection.GetFeature(typeof(FeatureDimmingMode)) != null)
            {
                return new StepDim4DimVM(featureBaseDM as FeatureStepDim4Dim, featuresCollection.GetFeature(typeof(FeatureDimmingMode)) as FeatureDimmingMode, featuresCollection.GetFeature(typeof(FeatureOperatingCurrent)) as FeatureOperatingCurrent, guid) { SubDeviceProgramName = featureBaseDM.SubDevicePgmName };
            }
            else
            {
                return new StepDim4DimVM(featureBaseDM as FeatureStepDim4Dim, guid) { SubDeviceProgramName = featureBaseDM.SubDevicePgmName };
            }
        }

        /// <summary>
        /// Attaches dimming mode when present, as GetMainsDIMVM does.
        /// </summary>
        private static Zero2TenVM GetZero2TenVM(FeaturesCollection featuresCollection, FeatureBase featureBaseDM, Guid guid)
        {
            if (featuresCollection.GetFeature(typeof(FeatureDimmingMode)) != null)
            {
                return new Zero2TenVM(featureBaseDM as FeatureZero2Ten, featuresCollection.GetFeature(typeof(FeatureDimmingMode)) as FeatureDimmingMode, guid) { SubDeviceProgramName = featureBaseDM.SubDevicePgmName };
            }
            else
            {
                return new Zero2TenVM(featureBaseDM as FeatureZero2Ten, guid) { SubDeviceProgramName = featureBaseDM.SubDevicePgmName };
            }
        }

        /// <summary>
        /// This helper and the tunable white and auxiliary output helpers below take no sibling
        /// features.
        /// </summary>
        private static DriverGuardVM GetDriverGuardVM(FeaturesCollection featuresCollection, FeatureBase featureBaseDM, Guid guid)
        {
            return new DriverGuardVM(featureBaseDM as FeatureDriverGuard, guid) { SubDeviceProgramName = featureBaseDM.SubDevicePgmName };
        }

        private static TunableWhiteVM GetTunableWhiteVM(FeaturesCollection featuresCollection, FeatureBase featureBaseDM, Guid guid)
        {
            return new TunableWhiteVM(featureBaseDM as FeatureTunableWhite, guid) { SubDeviceProgramName = featureBaseDM.SubDevicePgmName };
        }

        private static TunableWhiteAdvancedVM GetTunableWhiteAdvancedVM(FeaturesCollection featuresCollection, FeatureBase featureBaseDM, Guid guid)
        {
            return new TunableWhiteAdvancedVM(featureBaseDM as FeatureTunableWhiteAdvanced, guid) { SubDeviceProgramName = featureBaseDM.SubDevicePgmName };
        }

        private static TunableWhiteAdvancedDimmingVM GetTunableWhiteAdvancedDimmingVM(FeaturesCollection featuresCollection, FeatureBase featureBaseDM, Guid guid)
        {
            return new TunableWhiteAdvancedDimmingVM(featureBaseDM as FeaturePWMDimming, guid) { SubDeviceProgramName = featureBaseDM.SubDevicePgmName };
        }

        private static AuxiliaryOutputVM GetAuxiliaryOutputVM(FeaturesCollection featuresCollection, FeatureBase featureBaseDM, Guid guid)
        {
            return new AuxiliaryOutputVM(featureBaseDM as FeatureAuxiliaryOutput, guid) { SubDeviceProgramName = featureBaseDM.SubDevicePgmName };
        }

        /// <summary>
        /// Prefers the single-instance DALI settings. If only
        /// FeatureDaliSettingsForMultipleInstance exists, the touch dim view model gets the entry
        /// at index 0 of its FeatureDaliSettingsValuesofAllInstance, so it sees the first
        /// instance's settings only. With neither present, the guid-only constructor is used.
        /// </summary>
        private static TouchDimVM GetTouchDimVM(FeaturesCollection featuresCollection, FeatureBase featureBaseDM, Guid guid)
        {
            if (featuresCollection.GetFeature(typeof(FeatureDaliSettings)) != null)
            {
                return new TouchDimVM(featureBaseDM as FeatureTDCF, featuresCollection.GetFeature(typeof(FeatureDaliSettings)) as FeatureDaliSettings, guid) { SubDeviceProgramName = featureBaseDM.SubDevicePgmName };
            }
            else if (featuresCollection.GetFeature(typeof(FeatureDaliSettingsForMultipleInstance)) != null)
            {
                FeatureDaliSettingsForMultipleInstance featureDaliSettings = featuresCollection.GetFeature(typeof(FeatureDaliSettingsForMultipleInstance)) as FeatureDaliSettingsForMultipleInstance;
                // Index 0 requires FeatureDaliSettingsValuesofAllInstance to hold at least one
                // entry.
                return new TouchDimVM(featureBaseDM as FeatureTDCF, featureDaliSettings.FeatureDaliSettingsValuesofAllInstance[0], guid) { SubDeviceProgramName = featureBaseDM.SubDevicePgmName };
            }
            else
            {
                return new TouchDimVM(featureBaseDM as FeatureTDCF, guid) { SubDeviceProgramName = featureBaseDM.SubDevicePgmName };
            }
        }

        /// <summary>
        /// Dimming and DEXAL PSU view models are plain mappings with no sibling lookups.
        /// </summary>
        private static BaseFeatureVM GetDimmingfeatureVM(FeaturesCollection featuresCollection, FeatureBase featureBaseDM, Guid guid)
        {
            return new DimmingVM(featureBaseDM as FeatureDimming, guid) { SubDeviceProgramName = featureBaseDM.SubDevicePgmName };
        }
        private static BaseFeatureVM GetDEXALPSUfeatureVM(FeaturesCollection featuresCollection, FeatureBase featureBaseDM, Guid guid)
        {
            return new DexalPSUVM(featureBaseDM as FeatureDexalPSU, guid) { SubDeviceProgramName = featureBaseDM.SubDevicePgmName };
        }
    }
}
