/*
 * Builds each ECG description's feature objects from its MPC subdevices (Map), and runs the
 * reverse pass that calls each handler's UpdateSubdeviceFromFeatures (UpdateSubdevice). Map
 * processes every ECG that has subdevices in a fixed order: operating modes, hardware resources,
 * one handler call per subdevice chosen by its PgmName, DALI properties, and finally links between
 * features that depend on each other. That last step also checks two settings against port
 * availability in the HWResourceManagerBL singleton, which holds state shared across all ECGs and
 * calls. UpdateSubdevice uses the same PgmName dispatch, then applies the DALI and tunable white
 * handlers. Both methods end each ECG with SetInstanceValue(0).
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Syrovio.Tuner4TRONIC.BL.MPC;
using Syrovio.Tuner4TRONIC.Common;
using Syrovio.Tuner4TRONIC.DataModel;

using static Syrovio.Tuner4TRONIC.DataModel.MPCDefinitionConstants;


namespace Syrovio.Tuner4TRONIC.BL
{
    /// <summary>
    /// Includes conversion of data.
    /// </summary>
    public static class MPCFeatureMapper
    {
        /// <summary>
        /// Maps the input MPC data to the internal representation.
        /// </summary>
        /// <param name="lumConfiguration">Configuration corresponding the current luminaire</param>
        public static void Map(ILuminaire lumConfiguration)
        {
            // A null luminaire is a silent no-op, so callers can pass an unloaded configuration
            // without guarding it first.
            if (null == lumConfiguration)
            {
                return;
            }

            // With no ECG descriptions there is nothing to map, so the method returns without
            // touching any shared hardware-resource state.
            if (null == lumConfiguration.ECGDescriptions)
            {
                return;
            }

            foreach (ECGDescription ecgInstance in lumConfiguration.ECGDescriptions)
            {
                // An ECG without a subdevice list is skipped entirely: its features, hardware
                // resources and instance value stay as they were, while the other ECGs are still
                // processed.
                if (ecgInstance.SubDevices == null)
                {
                    continue;
                }

                // An empty collection is created before any extractor runs, because the extractors
                // add into it and ExtractDependentFeatureProperties calls GetFeature on it without
                // a null check.
                if (ecgInstance.Features == null)
                {
                    ecgInstance.Features = new FeaturesCollection();
                }

                // If any subdevice name contains "ValData", the previous monitoring data feature
                // is dropped before extraction. The ValData cases in ExtractFeatures then pass
                // those subdevices to MonitoringDataParse, so no stale monitoring object is kept
                // across a re-map.
                if (ecgInstance.SubDevices.Any(x => x.PgmName.Contains("ValData")))
                {
                    ecgInstance.MonitoringDataFeature = null;
                }

                // Operating modes are read first, before any per-subdevice feature is built from
                // the same ECG.
                ExtractDimmingModes(ecgInstance.SubDevices, ecgInstance);
                // Hardware resources are registered with the shared HWResourceManagerBL before
                // features are extracted. The port validation in ExtractDependentFeatureProperties
                // later asks the same manager about these resources, so this call must stay ahead
                // of it.
                ExtractHWResources(ecgInstance.SubDevices, ecgInstance.MetaData);

                // Every subdevice is dispatched by PgmName here. This fills ecgInstance.Features,
                // which the two later steps read.
                ExtractFeatures(ecgInstance.SubDevices, ecgInstance, lumConfiguration);

                // DALI properties are handled after the subdevice features. It is decided per ECG
                // from the DeviceType values in its DaliProperties.PropertyList.
                ExtractDALIProperties(ecgInstance.DaliProperties, ecgInstance, lumConfiguration);

                // This must run last: it looks up features created by the earlier steps and wires
                // them together, so moving it earlier would find nulls and skip every link.
                ExtractDependentFeatureProperties(ecgInstance.SubDevices, ecgInstance);

                // Runs only after all features for this ECG exist; ECGs skipped by the subdevice
                // check never reach this call.
                ecgInstance.SetInstanceValue(0);
            }
        }

        /// <summary>
        /// Update Subdevices.
        /// </summary>
        /// <param name="lumConfiguration">Configuration corresponding the current luminaire</param>
        public static void UpdateSubdevice(ILuminaire lumConfiguration)
        {
            // The same null guards as Map, so both entry points accept a missing configuration or
            // a missing ECG list without throwing.
            if (lumConfiguration == null)
            {
                return;
            }

            if (lumConfiguration.ECGDescriptions == null)
            {
                return;
            }

            foreach (ECGDescription ecgInstance in lumConfiguration.ECGDescriptions)
            {
                // ECGs without subdevices are skipped, which also skips their DALI update and
                // SetInstanceValue call below.
                if (ecgInstance.SubDevices == null)
                {
                    continue;
                }

                // Ensures a feature collection exists, because the handlers below read from it.
                if (ecgInstance.Features == null)
                {
                    ecgInstance.Features = new FeaturesCollection();
                }

                // The selected dimming mode is pushed to the subdevices before the per-subdevice
                // handlers run, and only when operating modes were loaded.
                if (ecgInstance.OperatingModes != null)
                {
                    DimmingModes.SetSelectedDimmingModetoSubdevice(ecgInstance);
                }

                // Each subdevice is matched on its exact PgmName. There is no default branch here,
                // so a name not listed is left unchanged, unlike ExtractFeatures, which passes
                // such names to UnknownSubDevice.
                foreach (SubDevice subDevice in ecgInstance.SubDevices)
                {
                    switch (subDevice.PgmName)
                    {
                        case Constants.SDIM:
                            // A fresh descriptor object is created for every call. The shared
                            // handler class covers several hardware variants, and the descriptor
                            // passed in selects the variant.
                            _lanviDorMemoryBank.UpdateSubdeviceFromFeatures(subDevice, ecgInstance, new ThreeDIMMemeoryBank());
                            break;
                        case Constants.OTCONFIG:
                            // The OTCONFIG, OTCONFIG1, OTCONFIG2, OPSCUR and OTCONFIG3 names all
                            // go to OTConfig and differ only in the descriptor type passed. Adding
                            // another variant means adding a case with its own descriptor here and
                            // in ExtractFeatures.
                            OTConfig.UpdateSubdeviceFromFeatures(subDevice, ecgInstance, new MPCOTConfig3DIM(), lumConfiguration);
                            break;
                        case Constants.OTCONFIG1:
                            OTConfig.UpdateSubdeviceFromFeatures(subDevice, ecgInstance, new MPCOTConfig4DIM(), lumConfiguration);
                            break;
                        case Constants.OTCONFIG2:
                            OTConfig.UpdateSubdeviceFromFeatures(subDevice, ecgInstance, new MPCOTConfig24DIM(), lumConfiguration);
                            break;
                        case Constants.OPSCUR:
                            OTConfig.UpdateSubdeviceFromFeatures(subDevice, ecgInstance, new MPCOTConfig2DIM(), lumConfiguration);
                            break;
                        case Constants.QTICONFIG:
                            QTIConfig.UpdateSubdeviceFromFeatures(subDevice, ecgInstance);
                            break;
                        case Constants.EMERGENCY:
                            Emergency.UpdateSubdeviceFromFeatures(subDevice, ecgInstance);
                            break;
                        case Constants.MAINDIM:
                            MainsDIM.UpdateSubdeviceFromFeatures(subDevice, ecgInstance);
                            break;
                        case Constants.PWD:
                            OEMCode.UpdateSubdeviceFromFeatures(subDevice, ecgInstance, lumConfiguration);
                            break;
                        case Constants.EOLA:
                            // EOLA and EOL share EndOfLife and are told apart only by the
                            // descriptor type, MPCEOL2DIM versus MPCEOL.
                            EndOfLife.UpdateSubdeviceFromFeatures(subDevice, ecgInstance, new MPCEOL2DIM());
                            break;
                        case Constants.EOL:
                            EndOfLife.UpdateSubdeviceFromFeatures(subDevice, ecgInstance, new MPCEOL());
                            break;
                        case Constants.PresenceDetection:
                            PresenceDetection.UpdateSubdeviceFromFeatures(subDevice, ecgInstance);
                            break;
                        case Constants.TERMALPROT4DIM:
                            ThermalProtection.UpdateSubdeviceFromFeatures(subDevice, ecgInstance, new MPCThermalProtection4DIM());
                            break;
                        case Constants.CONSTANTLUMEN:
                            ConstantLumen.UpdateSubdeviceFromFeatures(subDevice, ecgInstance, new MPCConstantLumenMemoryBank());
                            break;
                        case Constants.CONSTANTLUMEN2DIM:
                            ConstantLumen.UpdateSubdeviceFromFeatures(subDevice, ecgInstance, new MPCConstantLumenMemoryBank2DIM());
                            break;
                        case Constants.InfoPage:
                            InfoPage.UpdateSubdeviceFromFeatures(subDevice, ecgInstance);
                            break;
                        case Constants.SD0:
                            StepDim4Dim.UpdateSubdeviceFromFeatures(subDevice, ecgInstance, new SD0SubDevice());
                            break;
                        case Constants.SD1:
                            StepDim4Dim.UpdateSubdeviceFromFeatures(subDevice, ecgInstance, new SD1SubDevice());
                            break;
                        case Constants.ASTRO4DIM:
                            AstroDIM.UpdateSubdeviceFromFeatures(subDevice, ecgInstance, new FourDimAstro());
                            break;
                        case Constants.TDICORRIDOR:
                            // The three corridor names share TouchDimCF; each MPCTouchDIM is built
                            // with the constant that selected the case, so the descriptor carries
                            // its own program name.
                            TouchDimCF.UpdateSubdeviceFromFeatures(subDevice, ecgInstance, new MPCTouchDIM(Constants.TDICORRIDOR));
                            break;
                        case Constants.TDICORRIDOR1:
                            TouchDimCF.UpdateSubdeviceFromFeatures(subDevice, ecgInstance, new MPCTouchDIM(Constants.TDICORRIDOR1));
                            break;
                        case Constants.TDICORRIDOR5:
                            TouchDimCF.UpdateSubdeviceFromFeatures(subDevice, ecgInstance, new MPCTouchDIM(Constants.TDICORRIDOR5));
                            break;
                        case Constants.TERMALPROT3DIM:
                            ThermalProtection.UpdateSubdeviceFromFeatures(subDevice, ecgInstance, new MPCThermalProtection3DIM());
                            break;
                        case Constants.ASTRO3DIM:
                            // ASTRO3DIM goes to the same memory-bank handler as SDIM with an
                            // AstroDIM0 descriptor, not to AstroDIM like the other astro variants.
                            _lanviDorMemoryBank.UpdateSubdeviceFromFeatures(subDevice, ecgInstance, new AstroDIM0());
                            break;
                        case Constants.ZEROTOTEN0:
                            Zero2Ten.UpdateSubdeviceFromFeatures(subDevice, ecgInstance);
                            break;
                        case Constants.VAUX:
                            AuxiliaryOutput.UpdateSubdeviceFromFeatures(subDevice, ecgInstance);
                            break;
                        case Constants.TERMALPROT2DIM:
                            ThermalProtection.UpdateSubdeviceFromFeatures(subDevice, ecgInstance, new MPCThermalProtection2DIM());
                            break;
                        case Constants.TERMALPROTDEXAL:
                            ThermalProtection.UpdateSubdeviceFromFeatures(subDevice, ecgInstance, new MPCThermalProtectionDEXAL());
                            break;
                        case Constants.DRIVERGUARD:
                            DriverGuard.UpdateSubdeviceFromFeatures(subDevice, ecgInstance);
                            break;
                        case Constants.ASTRO2DIM:
                            AstroDIM.UpdateSubdeviceFromFeatures(subDevice, ecgInstance, new TwoDimAstro());
                            break;
                        case Constants.BANK1:
                            Bank1.UpdateSubdeviceFromFeatures(subDevice, ecgInstance, lumConfiguration);
                            break;
                        case Constants.MODELINFO:
                            // ModelInfo receives the luminaire configuration instead of the ECG
                            // instance, so its update works at luminaire level.
                            ModelInfo.UpdateSubdeviceFromFeatures(subDevice, lumConfiguration);
                            break;
                        case Constants.TUNINGFACTOR:
                            TuningFactor.UpdateSubdeviceFromFeatures(subDevice, ecgInstance, new MPCTuningFactor());
                            break;
                        case Constants.ASTRO24DIM:
                            AstroDIM.UpdateSubdeviceFromFeatures(subDevice, ecgInstance, new AstroDIM2());
                            break;
                        case Constants.CONFIGLOCK:
                            ConfigurationLock.UpdateSubdeviceFromFeatures(subDevice, ecgInstance, new MPCConfigurationLock(), lumConfiguration);
                            break;
                        case Constants.DIM2DARK:
                            DimToDark.UpdateSubdeviceFromFeatures(subDevice, ecgInstance, new MPCDimToDark());
                            break;
                        case Constants.GFM0:
                            GeneralFeaturesModule.UpdateSubdeviceFromFeatures(subDevice, ecgInstance, new MPCGeneralFeaturesModule());
                            break;
                        case Constants.GFM1:
                            // For GFM1 two handlers act on the same subdevice, each with its own
                            // new MPCDALIConfig instance: DimToDark first, then
                            // GeneralFeaturesModule. The same order is used in ExtractFeatures.
                            DimToDark.UpdateSubdeviceFromFeatures(subDevice, ecgInstance, new MPCDALIConfig());
                            GeneralFeaturesModule.UpdateSubdeviceFromFeatures(subDevice, ecgInstance, new MPCDALIConfig());
                            break;
                        case Constants.TWA:
                            TunableWhiteAdvanced.UpdateSubdeviceFromFeatures(subDevice, ecgInstance);
                            break;
                        case Constants.DALI_DT6_GENERIC:
                            // The generic DT6 subdevice is handled by DaliSettings with an
                            // MPCBaseDeviceTypeDT6 descriptor, and the subdevice itself is not
                            // passed. The handler works from the ECG and the luminaire
                            // configuration.
                            DaliSettings.UpdateSubdeviceFromFeatures(ecgInstance, lumConfiguration, new MPCBaseDeviceTypeDT6());
                            break;
                        case Constants.DT8TWPgmName:
                            // Likewise, the DT8 tunable white subdevice goes to TunableWhite with
                            // an MPCDT8TW descriptor and without the subdevice object.
                            TunableWhite.UpdateSubdeviceFromFeatures(ecgInstance, lumConfiguration, new MPCDT8TW());
                            break;
                        case Constants.DIMMINGA0:
                            Dimming.UpdateSubDeviceFromFeatures(subDevice, ecgInstance);
                            break;
                        case Constants.DEXALPSUA0:
                            DexalPSU.UpdateSubDeviceFromFeatures(subDevice, ecgInstance, new MPCDexalPSU());
                            break;
                        case Constants.PWMCONFIG:
                            PWMConfig.UpdateSubdeviceFromFeatures(subDevice, ecgInstance, lumConfiguration);
                            break;
                        case Constants.OTCONFIG3:
                            OTConfig.UpdateSubdeviceFromFeatures(subDevice, ecgInstance, new MPCOTConfig34DIM(), lumConfiguration);
                            break;
                        case Constants.DEXALPSU:
                            DexalPSU.UpdateSubDeviceFromFeatures(subDevice, ecgInstance, new MPCDexal());
                            break;
                        case Constants.D2W:
                            DimtoWarm.UpdateSubdeviceFromFeatures(subDevice, ecgInstance);
                            break;
                    }
                }

                // Called once per ECG after every subdevice has been updated, with the ECG as both
                // receiver and argument.
                ecgInstance.UpdateDataSourceInTheConfiguration(ecgInstance);

                // The null-conditional makes an ECG without DALI properties, or with an empty
                // property holder, skip both DALI updates.
                if (ecgInstance.DaliProperties?.PropertyList != null)
                {
                    // DaliSettings runs when at least one property has no DeviceType, or has the
                    // string form of the Zero or One constant. This check is independent of the
                    // tunable white check below, so both can run.
                    if (ecgInstance.DaliProperties.PropertyList.Any(x => x.DeviceType == null) || ecgInstance.DaliProperties.PropertyList.Any(x => x.DeviceType == IntegerConstants.Zero.ToStringCC()
                    || x.DeviceType == IntegerConstants.One.ToStringCC()))
                    {
                        DaliSettings.UpdateSubdeviceFromFeatures(ecgInstance, lumConfiguration, new MPCDaliSettings());
                    }

                    // If the list also contains the Two device type, the tunable white update runs
                    // as well. For example, a list whose entries carry the One and Two device
                    // types triggers both calls, in this order.
                    if (ecgInstance.DaliProperties.PropertyList.Any(x => x.DeviceType == IntegerConstants.Two.ToStringCC()))
                    {
                        TunableWhite.UpdateSubdeviceFromFeatures(ecgInstance, lumConfiguration, new MPCTunableWhite());
                    }
                }

                // As in Map, this is the last step for each processed ECG.
                ecgInstance.SetInstanceValue(0);
            }
        }

        /// <summary>
        /// Extracts the hw resources.
        /// </summary>
        private static void ExtractHWResources(List<SubDevice> subDevices, ECGDescriptionMetaData ecgMetadata)
        {
            // A thin wrapper over the singleton HWResourceManagerBL. Whatever it records persists
            // beyond this call and is queried later by the port-availability checks.
            HWResourceManagerBL.Instance.ExtractHWResources(subDevices, ecgMetadata);
        }

        /// <summary>
        /// Extracts the DALI properties.
        /// </summary>
        /// <param name="daliProperties">The DALI properties.</param>
        /// <param name="ecgInstance">ECG instance.</param>
        /// <param name="lumConfiguration">Configuration corresponding the current luminaire</param>
        private static void ExtractDALIProperties(DaliProperties daliProperties, ECGDescription ecgInstance, ILuminaire lumConfiguration)
        {
            // The DALI properties are read from ecgInstance itself rather than from the first
            // parameter, and nothing happens when the property list is null.
            if (ecgInstance.DaliProperties?.PropertyList != null)
            {
                // The same DeviceType selection as in UpdateSubdevice: a null DeviceType, or Zero
                // or One, leads to DaliSettings extraction with an MPCDaliSettings descriptor.
                if (ecgInstance.DaliProperties.PropertyList.Any(x => x.DeviceType == null) ||
                    ecgInstance.DaliProperties.PropertyList.Any(x => x.DeviceType == IntegerConstants.Zero.ToStringCC() ||
                    x.DeviceType == IntegerConstants.One.ToStringCC()))
                {
                    DaliSettings.ExtractDALIProperties(ecgInstance, lumConfiguration, new MPCDaliSettings());
                }

                // Any Two device type also extracts tunable white DALI properties. A mixed list
                // runs both extractions, DaliSettings first.
                if (ecgInstance.DaliProperties.PropertyList.Any(x => x.DeviceType == IntegerConstants.Two.ToStringCC()))
                {
                    TunableWhite.ExtractTWDALIProperties(ecgInstance, lumConfiguration, new MPCTunableWhite());
                }
            }
        }

        /// <summary>
        /// Extracts the dimming modes.
        /// </summary>
        /// <param name="subDeviceList">The sub device list.</param>
        private static void ExtractDimmingModes(List<SubDevice> subDeviceList, ECGDescription ecgInstance)
        {
            // The dimming modes are derived from the ECG's OperatingModes alone. The subdevice
            // list is not consulted, and an ECG without operating modes gets no modes extracted.
            if (ecgInstance.OperatingModes != null)
            {
                DimmingModes.ExtractDIMModes(ecgInstance);
            }
        }

        /// <summary>
        /// Extract features from the subdevice list
        /// </summary>
        private static void ExtractFeatures(List<SubDevice> subDeviceList, ECGDescription ecgInstance, ILuminaire lumConfiguration)
        {
            // Subdevices are processed in list order. Handlers that write to the same feature
            // collection see the results of earlier subdevices.
            foreach (SubDevice subDevice in subDeviceList)
            {
                switch (subDevice.PgmName)
                {
                    case Constants.SDIM:
                        // Unlike the update pass, the extract handlers for this memory-bank family
                        // also receive the luminaire configuration.
                        _lanviDorMemoryBank.ExtractFeatures(subDevice, ecgInstance, new ThreeDIMMemeoryBank(), lumConfiguration);
                        break;
                    case Constants.OTCONFIG1:
                        OTConfig.ExtractFeatures(subDevice, ecgInstance, new MPCOTConfig4DIM(), lumConfiguration);
                        break;
                    case Constants.OPSCUR:
                        OTConfig.ExtractFeatures(subDevice, ecgInstance, new MPCOTConfig2DIM(), lumConfiguration);
                        break;
                    case Constants.OTCONFIG2:
                        OTConfig.ExtractFeatures(subDevice, ecgInstance, new MPCOTConfig24DIM(), lumConfiguration);
                        break;
                    case Constants.QTICONFIG:
                        QTIConfig.ExtractFeatures(subDevice, ecgInstance);
                        break;
                    case Constants.EMERGENCY:
                        Emergency.ExtractFeatures(subDevice, ecgInstance);
                        break;
                    case Constants.MAINDIM:
                        MainsDIM.ExtractFeatures(subDevice, ecgInstance);
                        break;
                    case Constants.PWD:
                        OEMCode.ExtractFeatures(subDevice, ecgInstance, lumConfiguration);
                        break;
                    case Constants.EOL:
                        EndOfLife.ExtractFeatures(subDevice, ecgInstance, new MPCEOL());
                        break;
                    case Constants.EOLA:
                        EndOfLife.ExtractFeatures(subDevice, ecgInstance, new MPCEOL2DIM());
                        break;
                    case Constants.PresenceDetection:
                        PresenceDetection.ExtractFeatures(subDevice, ecgInstance, lumConfiguration);
                        break;
                    case Constants.TERMALPROT4DIM:
                        ThermalProtection.ExtractFeatures(subDevice, ecgInstance, new MPCThermalProtection4DIM(), lumConfiguration);
                        break;
                    case Constants.CONSTANTLUMEN:
                        ConstantLumen.ExtractFeatures(subDevice, ecgInstance, new MPCConstantLumenMemoryBank());
                        break;
                    case Constants.CONSTANTLUMEN2DIM:
                        ConstantLumen.ExtractFeatures(subDevice, ecgInstance, new MPCConstantLumenMemoryBank2DIM());
                        break;
                    case Constants.InfoPage:
                        InfoPage.ExtractFeatures(subDevice, ecgInstance);
                        break;
                    case Constants.SD0:
                        // StepDim4Dim takes the configuration before the descriptor, an argument
                        // order that differs from most other handlers here.
                        StepDim4Dim.ExtractFeatures(subDevice, ecgInstance, lumConfiguration, new SD0SubDevice());
                        break;
                    case Constants.SD1:
                        StepDim4Dim.ExtractFeatures(subDevice, ecgInstance, lumConfiguration, new SD1SubDevice());
                        break;
                    case Constants.TDICORRIDOR:
                        // The touch-dim extractors also receive the ECG's DaliProperties, which
                        // may be null at this point, since DALI properties are extracted only
                        // after this loop.
                        TouchDimCF.ExtractFeatures(subDevice, ecgInstance, ecgInstance.DaliProperties, new MPCTouchDIM(Constants.TDICORRIDOR));
                        break;
                    case Constants.TDICORRIDOR1:
                        TouchDimCF.ExtractFeatures(subDevice, ecgInstance, ecgInstance.DaliProperties, new MPCTouchDIM(Constants.TDICORRIDOR1));
                        break;
                    case Constants.TDICORRIDOR5:
                        TouchDimCF.ExtractFeatures(subDevice, ecgInstance, ecgInstance.DaliProperties, new MPCTouchDIM(Constants.TDICORRIDOR5));
                        break;
                    case Constants.OTCONFIG:
                        OTConfig.ExtractFeatures(subDevice, ecgInstance, new MPCOTConfig3DIM(), lumConfiguration);
                        break;
                    case Constants.TERMALPROT3DIM:
                        ThermalProtection.ExtractFeatures(subDevice, ecgInstance, new MPCThermalProtection3DIM(), lumConfiguration);
                        break;
                    case Constants.ASTRO3DIM:
                        _lanviDorMemoryBank.ExtractFeatures(subDevice, ecgInstance, new AstroDIM0(), lumConfiguration);
                        break;
                    case Constants.ASTRO4DIM:
                        AstroDIM.ExtractFeatures(subDevice, ecgInstance, new FourDimAstro(), lumConfiguration);
                        break;
                    case Constants.TERMALPROT2DIM:
                        ThermalProtection.ExtractFeatures(subDevice, ecgInstance, new MPCThermalProtection2DIM(), lumConfiguration);
                        break;
                    case Constants.TERMALPROTDEXAL:
                        ThermalProtection.ExtractFeatures(subDevice, ecgInstance, new MPCThermalProtectionDEXAL(), lumConfiguration);
                        break;
                    case Constants.ASTRO2DIM:
                        AstroDIM.ExtractFeatures(subDevice, ecgInstance, new TwoDimAstro(), lumConfiguration);
                        break;
                    case Constants.ZEROTOTEN0:
                        Zero2Ten.ExtractFeatures(subDevice, ecgInstance);
                        break;
                    case Constants.VAUX:
                        AuxiliaryOutput.ExtractFeatures(subDevice, ecgInstance);
                        break;
                    case Constants.DRIVERGUARD:
                        DriverGuard.ExtractFeatures(subDevice, ecgInstance);
                        break;
                    // BANK1 and BANK207 fall through to the same Bank1 extractor. The update pass
                    // has a case for BANK1 only.
                    case Constants.BANK1:
                    case Constants.BANK207:
                        Bank1.ExtractFeatures(subDevice, ecgInstance, lumConfiguration);
                        break;
                    case Constants.MODELINFO:
                        // Model information is extracted into the luminaire-level configuration;
                        // the ECG instance is not passed.
                        ModelInfo.ExtractFeatures(subDevice, lumConfiguration);
                        break;
                    case Constants.TUNINGFACTOR:
                        TuningFactor.ExtractFeatures(subDevice, ecgInstance, new MPCTuningFactor());
                        break;
                    case Constants.ASTRO24DIM:
                        AstroDIM.ExtractFeatures(subDevice, ecgInstance, new AstroDIM2(), lumConfiguration);
                        break;
                    case Constants.CONFIGLOCK:
                        ConfigurationLock.ExtractFeatures(subDevice, ecgInstance, new MPCConfigurationLock(), lumConfiguration);
                        break;
                    case Constants.DIM2DARK:
                        DimToDark.ExtractFeatures(subDevice, ecgInstance, new MPCDimToDark());
                        break;
                    case Constants.GFM0:
                        GeneralFeaturesModule.ExtractFeatures(subDevice, ecgInstance, new MPCGeneralFeaturesModule());
                        break;
                    case Constants.GFM1:
                        DimToDark.ExtractFeatures(subDevice, ecgInstance, new MPCDALIConfig());
                        GeneralFeaturesModule.ExtractFeatures(subDevice, ecgInstance, new MPCDALIConfig());
                        break;
                    // All six ValData program names share the monitoring data parser. This is the
                    // path that rebuilds the monitoring feature cleared in Map.
                    case Constants.ValData:
                    case Constants.ValData202:
                    case Constants.ValData203:
                    case Constants.ValData204:
                    case Constants.ValData205:
                    case Constants.ValData206:
                        MonitoringDataParse.ExtractFeatures(subDevice, ecgInstance);
                        break;
                    case Constants.TWA:
                        TunableWhiteAdvanced.ExtractFeatures(subDevice, ecgInstance, lumConfiguration);
                        break;
                    // The generic DT6 subdevice uses the same DaliSettings extraction as the
                    // DeviceType-driven path, but with an MPCBaseDeviceTypeDT6 descriptor. It runs
                    // before ExtractDALIProperties is called for the same ECG.
                    case Constants.DALI_DT6_GENERIC:
                        DaliSettings.ExtractDALIProperties(ecgInstance, lumConfiguration, new MPCBaseDeviceTypeDT6());
                        break;
                    // The DT8 tunable white subdevice likewise reuses the tunable white DALI
                    // extraction, with an MPCDT8TW descriptor.
                    case Constants.DT8TWPgmName:
                        TunableWhite.ExtractTWDALIProperties(ecgInstance, lumConfiguration, new MPCDT8TW());
                        break;
                    case Constants.DIMMINGA0:
                        Dimming.ExtractFeatures(subDevice, ecgInstance);
                        break;
                    case Constants.DEXALPSUA0:
                        DexalPSU.ExtractFeatures(subDevice, ecgInstance, new MPCDexalPSU());
                        break;
                    case Constants.PWMCONFIG:
                        PWMConfig.ExtractFeatures(subDevice, ecgInstance, lumConfiguration);
                        break;
                    case Constants.OTCONFIG3:
                        OTConfig.ExtractFeatures(subDevice, ecgInstance, new MPCOTConfig34DIM(), lumConfiguration);
                        break;
                    case Constants.DEXALPSU:
                        DexalPSU.ExtractFeatures(subDevice, ecgInstance, new MPCDexal());
                        break;
                    case Constants.D2W:
                        DimtoWarm.ExtractFeatures(subDevice, ecgInstance);
                        break;
                    // Any PgmName not matched above is handed to UnknownSubDevice, so every
                    // subdevice in the list gets exactly one extraction path.
                    default:
                        UnknownSubDevice.ExtractUnknownSubDevice(subDevice, ecgInstance);
                        break;
                }
            }
        }

        /// <summary>
        /// Extracts the dependent feature properties.
        /// </summary>
        /// <param name="subDevices">The sub devices.</param>
        /// <param name="ecgInstance">ECG instance.</param>
        private static void ExtractDependentFeatureProperties(List<SubDevice> subDevices, ECGDescription ecgInstance)
        {
            // GetFeature is looked up by type, and the result is cast; a missing feature yields
            // null and disables the link that needs it.
            FeatureOperatingCurrent featureOperatingCurrent = (FeatureOperatingCurrent)ecgInstance.Features.GetFeature(typeof(FeatureOperatingCurrent));
            FeatureDimToDark featureDimToDark = (FeatureDimToDark)ecgInstance.Features.GetFeature(typeof(FeatureDimToDark));
            if (featureOperatingCurrent != null && featureDimToDark != null)
            {
                // Dim-to-dark counts as enabled only when its value is present and exactly 1. A
                // null value, or a value of 0 or 2, sets false.
                featureOperatingCurrent.IsDimToDarkEnabled = (featureDimToDark.IsDIMToDarkEnabled != null && featureDimToDark.IsDIMToDarkEnabled.Value == 1) ? true : false;
            }

            // Only the first subdevice named OTCONFIG2 is used. With no such subdevice, or one
            // without hardware resources, the LED set 2 check is skipped.
            SubDevice operatingCurrentSubDevice = subDevices.FirstOrDefault(x => x.PgmName == Constants.OTCONFIG2);
            if (featureOperatingCurrent != null && featureOperatingCurrent.LedSet2Mode != null
                && operatingCurrentSubDevice != null && operatingCurrentSubDevice.HWResources != null)
            {
                // The caller has already checked LedSet2Mode for null, which the validation method
                // relies on because it reads LedSet2Mode.Value directly.
                ValidateLEDSet2ModeValueBasedOnHWportUsageAndUpdateToDataModel(ecgInstance, operatingCurrentSubDevice, featureOperatingCurrent);
            }

            // Thermal protection is checked against port usage only for the TERMALPROT4DIM
            // subdevice. The other thermal protection variants are not validated here.
            SubDevice thermalProtectionSubDevice = subDevices.FirstOrDefault(x => x.PgmName == Constants.TERMALPROT4DIM);
            FeatureThermalProtection featureThermalProtection = (FeatureThermalProtection)ecgInstance.Features.GetFeature(typeof(FeatureThermalProtection));
            if (featureThermalProtection != null && featureThermalProtection.ThermalProtectionEnable != null
                && thermalProtectionSubDevice != null && thermalProtectionSubDevice.HWResources != null && thermalProtectionSubDevice.PgmName == Constants.TERMALPROT4DIM)
            {
                // ThermalProtectionEnable is known to be non-null here, since the validation
                // method reads its Value without a check.
                ValidateThermalProtectionEnabledValueBasedOnHWportUsageAndUpdateToDataModel(ecgInstance, thermalProtectionSubDevice, featureThermalProtection);
            }

            FeatureTDCF featureTDCF = (FeatureTDCF)ecgInstance.Features.GetFeature(typeof(FeatureTDCF));
            FeatureTunableWhite featureTunableWhite = (FeatureTunableWhite)ecgInstance.Features.GetFeature(typeof(FeatureTunableWhite));
            // The tunable white feature is attached to the touch-dim corridor feature only when
            // that feature came from the TDICORRIDOR5 subdevice.
            if (featureTDCF != null && featureTunableWhite != null && featureTDCF.SubDevicePgmName == Constants.TDICORRIDOR5)
            {
                featureTDCF.FeatureTunableWhite = featureTunableWhite;
            }

            FeatureDimtoWarm featureDimtoWarm = (FeatureDimtoWarm)ecgInstance.Features.GetFeature(typeof(FeatureDimtoWarm));
            if (featureDimtoWarm != null)
            {
                // Dim-to-warm receives both tunable white features whenever it exists, so either
                // reference may be null if that feature was not extracted.
                FeatureTunableWhiteAdvanced featureTunableWhiteAdvanced = (FeatureTunableWhiteAdvanced)ecgInstance.Features.GetFeature(typeof(FeatureTunableWhiteAdvanced));
                featureDimtoWarm.FeatureTunableWhite = featureTunableWhite;
                featureDimtoWarm.FeatureTunableWhiteAdvanced = featureTunableWhiteAdvanced;
            }
        }

        /// <summary>
        /// Validates the LED set2 mode value based on HW port usage and update to data model.
        /// </summary>
        /// <param name="ecgInstance">The ecg instance.</param>
        /// <param name="operatingCurrentSubDevice">The operating current sub device.</param>
        /// <param name="featureOperatingCurrent">The feature operating current.</param>
        private static void ValidateLEDSet2ModeValueBasedOnHWportUsageAndUpdateToDataModel(ECGDescription ecgInstance, SubDevice operatingCurrentSubDevice, FeatureOperatingCurrent featureOperatingCurrent)
        {
            // All inputs and the metadata are checked again here, so a missing GTIN source exits
            // quietly instead of throwing.
            if (ecgInstance != null && ecgInstance.MetaData != null && operatingCurrentSubDevice != null && featureOperatingCurrent != null)
            {
                // Value 1 is taken as a request to use the port; any other value counts as not
                // requested. The manager answers with the value that port availability for this
                // subdevice and GTIN allows.
                bool isLedSet2ModeValueValidated = HWResourceManagerBL.Instance.ValidateValueBasedOnPortAvailability(operatingCurrentSubDevice.PgmName,
                    featureOperatingCurrent.LedSet2Mode.Value == 1 ? true : false, ecgInstance.MetaData.GTIN.ToString());
                // If the stored value and the allowed value disagree, the stored value is
                // overridden. For example, with LedSet2Mode.Value 1 and a false answer, the value
                // becomes 0 and the override flag is set.
                if ((featureOperatingCurrent.LedSet2Mode.Value == 1 ? true : false) != isLedSet2ModeValueValidated)
                {
                    featureOperatingCurrent.IsFeatureHWPortUsageValueModifiedbyHigherPriority = true;
                    featureOperatingCurrent.LedSet2Mode.Value = isLedSet2ModeValueValidated ? 1 : 0;
                    featureOperatingCurrent.FeatureHWPortUsageValue = isLedSet2ModeValueValidated;
                    // After the override, the manager is told the new port usage and notifies
                    // features that depend on it. The usage is recomputed from the value just
                    // written, so both stay in step.
                    HWResourceManagerBL.Instance.UpdateHWPortUsageValueAndNotifyDependentFeatures(operatingCurrentSubDevice.PgmName,
                    (featureOperatingCurrent.LedSet2Mode.Value == 1 ? true : false), ecgInstance.MetaData.GTIN.ToString(), false);
                    // The manager records the override under the feature's SubDevicePgmName, keyed
                    // by the same GTIN string.
                    HWResourceManagerBL.Instance.UpdatePortUsageModifiedByHigherPriority(featureOperatingCurrent.SubDevicePgmName, true, ecgInstance.MetaData.GTIN.ToString());
                }
                else
                {
                    // When the value already matches, any earlier override flag is cleared both on
                    // the feature and in the manager, so a re-map does not keep a stale override.
                    featureOperatingCurrent.IsFeatureHWPortUsageValueModifiedbyHigherPriority = false;
                    HWResourceManagerBL.Instance.UpdatePortUsageModifiedByHigherPriority(featureOperatingCurrent.SubDevicePgmName, false, ecgInstance.MetaData.GTIN.ToString());
                }
            }
        }

        /// <summary>
        /// Validates the thermal protection enabled value based on HW port usage and update to data model.
        /// </summary>
        /// <param name="ecgInstance">The ecg instance.</param>
        /// <param name="thermalProtectionSubDevice">The thermal protection sub device.</param>
        /// <param name="featureThermalProtection">The feature thermal protection.</param>
        private static void ValidateThermalProtectionEnabledValueBasedOnHWportUsageAndUpdateToDataModel(ECGDescription ecgInstance, SubDevice thermalProtectionSubDevice
            , FeatureThermalProtection featureThermalProtection)
        {
            if (ecgInstance != null && ecgInstance.MetaData != null
                && thermalProtectionSubDevice != null && featureThermalProtection != null)
            {
                // The same rule as for LED set 2: only Value 1 counts as enabled, and the manager
                // decides from port availability whether that is allowed for this GTIN.
                bool isThermalProtectionEnabledValueValidated = HWResourceManagerBL.Instance.ValidateValueBasedOnPortAvailability(thermalProtectionSubDevice.PgmName,
                    featureThermalProtection.ThermalProtectionEnable.Value == 1 ? true : false, ecgInstance.MetaData.GTIN.ToString());
                // On a mismatch the enable value is overwritten with 1 or 0. For example, a
                // disabled value of 0 with an answer of true becomes 1, and the override flag is
                // set.
                if ((featureThermalProtection.ThermalProtectionEnable.Value == 1 ? true : false) != isThermalProtectionEnabledValueValidated)
                {
                    featureThermalProtection.IsFeatureHWPortUsageValueModifiedbyHigherPriority = true;
                    featureThermalProtection.ThermalProtectionEnable.Value = isThermalProtectionEnabledValueValidated ? 1 : 0;
                    featureThermalProtection.FeatureHWPortUsageValue = isThermalProtectionEnabledValueValidated;
                    // Port usage is updated from the corrected value, and dependent features are
                    // notified through the manager.
                    HWResourceManagerBL.Instance.UpdateHWPortUsageValueAndNotifyDependentFeatures(thermalProtectionSubDevice.PgmName,
                    (featureThermalProtection.ThermalProtectionEnable.Value == 1 ? true : false), ecgInstance.MetaData.GTIN.ToString(), false);
                    HWResourceManagerBL.Instance.UpdatePortUsageModifiedByHigherPriority(featureThermalProtection.SubDevicePgmName, true, ecgInstance.MetaData.GTIN.ToString());
                }
                else
                {
                    // If no override was needed, the flag is reset on the feature and in the
                    // manager under the feature's SubDevicePgmName.
                    featureThermalProtection.IsFeatureHWPortUsageValueModifiedbyHigherPriority = false;
                    HWResourceManagerBL.Instance.UpdatePortUsageModifiedByHigherPriority(featureThermalProtection.SubDevicePgmName, false, ecgInstance.MetaData.GTIN.ToString());
                }
            }
        }
    }
}
