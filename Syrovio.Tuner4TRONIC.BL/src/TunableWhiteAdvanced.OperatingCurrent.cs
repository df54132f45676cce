/*
 * Builds tunable-white data-model pieces from a parsed device description. One piece is an LED
 * module made from its base reference, with values from an imported configuration laid over it.
 * Another is an operating-current feature filled from a sub-device's scaled properties. The last
 * is an optional PWM dimming feature. Features are shared through ecgInstance.Features, so an
 * operating-current feature that OTConfig extraction has already registered is reused rather than
 * added again. ExtractOperatingCurrentFeatureRelatedParameters finishes by calling
 * ExtractOperatingCurrentBasedOnInterface, which sets the interface type from the LED set version.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Syrovio.Tuner4TRONIC.Common;
using Syrovio.Tuner4TRONIC.Communication;
using Syrovio.Tuner4TRONIC.DataModel;
using Syrovio.Tuner4TRONIC.DAL;

namespace Syrovio.Tuner4TRONIC.BL
{
    public partial class TunableWhiteAdvanced
    {
        #region TW LED Module BL

        /// <summary>
        /// This method is used to get TW LED Module properties from configuration file
        /// </summary>
        internal static TWLEDModule GetModuleFromConfigurationToImport(TWLEDModule ledModuleInConfiguration)
        {
            //The module to be returned
            TWLEDModule moduleToReturn = new TWLEDModule();

            // Only the identity fields come from the imported module; its property list is rebuilt
            // from the base reference below.
            moduleToReturn.LEDModuleID = ledModuleInConfiguration.LEDModuleID;
            moduleToReturn.LEDModuleName = ledModuleInConfiguration.LEDModuleName;
            moduleToReturn.LEDModuleType = ledModuleInConfiguration.LEDModuleType;
            moduleToReturn.IsCustomType = ledModuleInConfiguration.IsCustomType;
            // This empty list is replaced on the success path and thrown away when the method
            // returns null.
            moduleToReturn.LEDModuleProperties = new List<MPCTWLEDModuleProperty>();

            //Step 1: Get the default parameters
            TWLEDModuleBL instance = TWLEDModuleBL.Instance;
            // The base reference is looked up by the imported module's type, using the XML save
            // setting.
            TWLEDModule defaultModule = instance.GetTWLEDModuleBaseReference(ledModuleInConfiguration.LEDModuleType,
                TWLEDModuleSaveSetting.XML);

            // Without a base reference that has at least one property, the caller gets null rather
            // than a module with only identity fields.
            if (defaultModule is null || defaultModule.LEDModuleProperties is null || !defaultModule.LEDModuleProperties.Any())
            {
                return null;
            }

            // The base reference's list becomes the result's list, so the base entries, not the
            // imported ones, decide which properties the module has.
            moduleToReturn.LEDModuleProperties = defaultModule.LEDModuleProperties;

            // Each imported property whose PgmName matches a base entry overwrites that entry's
            // Default with its SetValue. Imported properties with no match are dropped. For
            // example, a base entry A with Default 10 and an imported A with SetValue 20 gives A a
            // Default of 20. If the base list holds the same PgmName twice, only the first entry
            // is changed.
            foreach (MPCTWLEDModuleProperty property in ledModuleInConfiguration.LEDModuleProperties)
            {
                if (moduleToReturn.LEDModuleProperties.Any(x => x.PgmName == property.PgmName))
                {
                    moduleToReturn.LEDModuleProperties.FirstOrDefault(x => x.PgmName == property.PgmName).Default = property.SetValue;
                }
            }
            return moduleToReturn;
        }

        /// <summary>
        /// A module whose property list is empty is treated like a missing one and yields null, so
        /// callers need only one check.
        /// </summary>
        private static TWLEDModule GetLEDModuleDataFromConfigurationFile(ECGDescription ecgInstance)
        {
            if (ecgInstance is not null && ecgInstance.TWLEDModule is not null
                && ecgInstance.TWLEDModule.LEDModuleProperties is not null && ecgInstance.TWLEDModule.LEDModuleProperties.Any())
            {
                return ecgInstance.TWLEDModule;
            }
            return null;
        }
        #endregion TW LED Module BL

        #region Feature extraction From ECGDescription
        /// <summary>
        /// This method is used to extract TW operating current parameters
        /// </summary>
        private static void ExtractOperatingCurrentFeatureRelatedParameters(SubDevice subDevice,
                    ECGDescription ecgInstance, ILuminaire lumConfiguration)
        {
            // An earlier extraction step may already have registered this feature, and reusing it
            // keeps one operating-current feature per description.
            FeatureOperatingCurrent featureOperatingCurrent
                    = (FeatureOperatingCurrent)ecgInstance.Features.
                                            GetFeature(typeof(FeatureOperatingCurrent));
            if (featureOperatingCurrent == null)
            {
                // When the feature is missing, OTConfig extraction is run so it can create the
                // feature. OTConfig-1 is checked before OTConfig-2, and each uses its own constant
                // set. The feature is then looked up again because ExtractFeatures registers
                // features in ecgInstance.Features rather than returning them.
                if (ecgInstance.SubDevices.Any(x => x.PgmName.Equals("OTConfig-1")))
                {
                    OTConfig.ExtractFeatures(ecgInstance.SubDevices.FirstOrDefault(x => x.PgmName.Equals("OTConfig-1")),
                        ecgInstance, new MPCDefinitionConstants.MPCOTConfig4DIM(), lumConfiguration);
                    featureOperatingCurrent
                    = (FeatureOperatingCurrent)ecgInstance.Features.
                                            GetFeature(typeof(FeatureOperatingCurrent));
                }
                else if (ecgInstance.SubDevices.Any(x => x.PgmName.Equals("OTConfig-2")))
                {
                    OTConfig.ExtractFeatures(ecgInstance.SubDevices.FirstOrDefault(x => x.PgmName.Equals("OTConfig-2")),
                        ecgInstance, new MPCDefinitionConstants.MPCOTConfig24DIM(), lumConfiguration);
                    featureOperatingCurrent
                    = (FeatureOperatingCurrent)ecgInstance.Features.
                                            GetFeature(typeof(FeatureOperatingCurrent));
                }
            }

            // If neither OTConfig sub-device produced the feature, it is added directly, named
            // after this sub-device. The dimming-mode and tunable-white-advanced features are
            // passed along, and either may be null.
            if (featureOperatingCurrent == null)
            {
                FeatureDimmingMode featureDimmingMode
                = (FeatureDimmingMode)ecgInstance.Features.
                                            GetFeature(typeof(FeatureDimmingMode));
                FeatureTunableWhiteAdvanced tunableWhiteAdvanced
                    = (FeatureTunableWhiteAdvanced)ecgInstance.Features.
                                            GetFeature(typeof(FeatureTunableWhiteAdvanced));
                featureOperatingCurrent
                    = (FeatureOperatingCurrent)ecgInstance.Features.
                                AddFeature(typeof(FeatureOperatingCurrent), featureDimmingMode,
                                tunableWhiteAdvanced, subDevice.PgmName);
            }

            // These assignments run even when the feature came from OTConfig extraction, so the
            // sub-device passed in here sets the programming, lock and name fields.
            featureOperatingCurrent.Programming = subDevice.Programming;
            featureOperatingCurrent.Locakable = subDevice.Lockable;
            featureOperatingCurrent.PgmName = subDevice.PgmName;
            featureOperatingCurrent.DeviceInterfaceTypes = ecgInstance.MetaData.InterfaceTypes;

            // The rated current for each channel is read from the LED0 and LED1 nominal current
            // properties and resolved through their scale.
            featureOperatingCurrent.RatedCurrentLEDCH1
                = MPCPropertyMapper.GetScaleResolvedProperty<int>(subDevice,
                    "TWA-0:Nominalcurrent-Led0");
            featureOperatingCurrent.RatedCurrentLEDCH2
                = MPCPropertyMapper.GetScaleResolvedProperty<int>(subDevice,
                "TWA-0:Nominalcurrent-Led1");

            var maxJoinedCurrentProp
                = MPCPropertyMapper.GetProperty(subDevice, "MaxJoinedCurrent");
            // Only the scale's default value is taken. When the property is absent, the feature
            // keeps whatever value it already had.
            if (maxJoinedCurrentProp != null)
            {
                featureOperatingCurrent.MaxCurrentFromTunableWhiteForTwoChannels
                    = MPCFormatResolver.ResolveScale<int>(maxJoinedCurrentProp.Format.Scale,
                    subDevice.PgmName, maxJoinedCurrentProp.PgmName).DefaultValue;
            }

            var realMinimumOutputCurrentProp
                = MPCPropertyMapper.GetProperty(subDevice, "RealMinimumOutputCurrent");
            var minRatedDimmingLevelProp
                = MPCPropertyMapper.GetProperty(subDevice, "MinimumRatedDimmingLevel");
            // Both properties must be present. If either is missing, neither field is set, so the
            // two values always come from the same sub-device.
            if (realMinimumOutputCurrentProp != null && minRatedDimmingLevelProp != null)
            {
                featureOperatingCurrent.RealMinimumOutputCurrentFromTWSubdevice
                    = MPCFormatResolver.ResolveScale<double>(
                        realMinimumOutputCurrentProp.Format.Scale,
                        subDevice.PgmName, realMinimumOutputCurrentProp.PgmName).DefaultValue;
                featureOperatingCurrent.MinimumRatedDimmingLevelFromTWSubdevice
                    = MPCFormatResolver.ResolveScale<double>(minRatedDimmingLevelProp.Format.Scale,
                        subDevice.PgmName, minRatedDimmingLevelProp.PgmName).DefaultValue;
            }

            // The interface type is set last, after every property-derived value is in place.
            ExtractOperatingCurrentBasedOnInterface(subDevice, ecgInstance, featureOperatingCurrent);
        }

        /// <summary>
        /// Copies one property value into the data model. It does nothing if either side is null,
        /// which lets callers pass lookups that may have failed.
        /// </summary>
        private static void UpdateOperatingCurrentParameterValuesForBasicMode(PropertyBase<int> twLEDModuleBaseTypeProperty, PropertyBase<int> dataModelPropertyToBeUpdated)
        {
            if (dataModelPropertyToBeUpdated != null && twLEDModuleBaseTypeProperty != null)
            {
                dataModelPropertyToBeUpdated.Value = twLEDModuleBaseTypeProperty.Value;
            }
        }

        /// <summary>
        /// This method is used to extract Operating current parameters from configuration file
        /// </summary>
        private static void ExtractOperatingCurrentBasedOnInterface(SubDevice subDevice, ECGDescription ecgInstance,
               FeatureOperatingCurrent featureOperatingCurrent)
        {
            //Extract Operating Current Based On LED Set Versions
            if (ecgInstance.MetaData.LEDSetVersion == "2")
            {
                // LED set version "2" maps to advanced, "0" maps to basic dimming, and any other
                // value, including null or an empty string, falls through to tunable-white simple.
                featureOperatingCurrent.InterfaceType = OperatingInterfaceType.TunableWhiteAdvanced;
            }
            else if (ecgInstance.MetaData.LEDSetVersion == "0")
            {
                featureOperatingCurrent.InterfaceType = OperatingInterfaceType.BasicDimming;
            }
            else
            {
                featureOperatingCurrent.InterfaceType = OperatingInterfaceType.TunableWhiteSimple;
            }
        }

        #endregion Feature extraction From ECGDescription

        /// <summary>
        /// This method is used to extract PWM dimming parameters
        /// </summary>
        private static void ExtractPWMDimmingParameters(SubDevice subDevice,
                    ECGDescription ecgInstance, FeatureTunableWhiteAdvanced featureTunableWhiteAdvanced)
        {
            // The TW-specific constant set supplies the property names for the PWM and analog
            // dimming thresholds.
            IPWMDimmingModes featurePWMDimmingDM = new MPCDefinitionConstants.MPCPWMDimmingModesTW();
            MPCProperty pwmDimmingThresholdProperty = MPCPropertyMapper.
                              GetProperty(subDevice, featurePWMDimmingDM.PWMThreshold);

            MPCProperty analogDimmingThresholdProperty = MPCPropertyMapper.
                              GetProperty(subDevice, featurePWMDimmingDM.AnalogDimmingThreshold);
            // A PWM dimming feature is added only when the PWM threshold has a scale whose Min and
            // Max differ, so it can be adjusted. A scale with Min 0 and Max 0 adds no feature.
            if (pwmDimmingThresholdProperty is not null &&
                pwmDimmingThresholdProperty.Format is not null &&
                pwmDimmingThresholdProperty.Format.Scale is not null &&
                pwmDimmingThresholdProperty.Format.Scale.Min != pwmDimmingThresholdProperty.Format.Scale.Max)
            {
                FeaturePWMDimming featurePWMDimming = (FeaturePWMDimming)ecgInstance.Features.
                    AddFeature(typeof(FeaturePWMDimming), subDevice.PgmName);

                // The result of AddFeature is checked for null before any of its fields are set.
                if (featurePWMDimming is not null)
                {
                    featurePWMDimming.Programming = subDevice.Programming;
                    featurePWMDimming.PgmName = subDevice.PgmName;

                    // Unlike the operating-current values, the whole resolved scale is stored
                    // here, not just its DefaultValue.
                    featurePWMDimming.PWMThreshold = MPCFormatResolver.ResolveScale<int>(pwmDimmingThresholdProperty.Format.Scale,
                        subDevice.PgmName, pwmDimmingThresholdProperty.PgmName);
                    // The analog dimming threshold is optional; without it, PWMDimmingThreshold
                    // keeps its prior value.
                    if (analogDimmingThresholdProperty is not null)
                    {
                        featurePWMDimming.PWMDimmingThreshold = MPCFormatResolver.ResolveScale<int>(analogDimmingThresholdProperty.Format.Scale,
                            subDevice.PgmName, analogDimmingThresholdProperty.PgmName);
                    }
                }
            }
        }
    }
}
