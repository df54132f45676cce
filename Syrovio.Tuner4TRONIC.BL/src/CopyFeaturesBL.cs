using Syrovio.Tuner4TRONIC.Common;
using Syrovio.Tuner4TRONIC.DataModel;
using static Syrovio.Tuner4TRONIC.DataModel.MPCDefinitionConstants;
using System.Collections.Generic;
using System.Linq;

namespace Syrovio.Tuner4TRONIC.BL
{
    /// <summary>
    /// BL Layer for Copy Features
    /// </summary>
    public partial class CopyFeaturesBL
    {
        #region [Properties]
        /// <summary>
        /// returns the dictionary of compatible subdevices selected to be copied
        /// </summary>
        private Dictionary<string, string> compatibleSubdevicesSelectedToBeCopied;
        /// <summary>
        /// returns the subdevices selected to be copied
        /// </summary>
        private IEnumerable<string> subdevicesSelectedToBeCopied;

        /// <summary>
        /// Gets AutocorrectedProperties
        /// </summary>
        public Dictionary<string, string> AutocorrectedProperties { get; set; }

        /// <summary>
        /// Dali properties from paring tool
        /// </summary>
        public DaliProperties DaliProperties { get; set; }

        #endregion
        #region [Methods]
        /// <summary>
        /// This function returns the compatible ECGs
        /// </summary>
        /// <param name="sourceLuminaireInstance"></param>
        /// <param name="targetECGDescription"></param>
        /// <returns>ECG compatible with the target ECG</returns>
        public IEnumerable<ECGDescription> GetComptabileECGs(ILuminaire sourceLuminaireInstance, ECGDescription targetECGDescription)
        {
            // GTIN is same?
            if (targetECGDescription?.MetaData != null
                && sourceLuminaireInstance != null
                    && sourceLuminaireInstance.ECGDescriptions != null)
            {
                // Results are produced lazily, so the luminaire's ECG list is read when the caller
                // enumerates, not when this method is called.
                foreach (ECGDescription ecg in sourceLuminaireInstance.ECGDescriptions)
                {
                    if (ecg?.MetaData != null)
                    {
                        // A match needs the same GTIN and the same major firmware; a different
                        // minor firmware still counts as compatible.
                        if (ecg.MetaData.GTIN == targetECGDescription.MetaData.GTIN
                            && ecg.MetaData.FW_Major == targetECGDescription.MetaData.FW_Major)
                        {
                            yield return ecg;
                        }
                        // GTIN is not same, Then check whether the feature collection has any features common to both
                        else if (ecg.Features != null
                            && ecg.Features.Any(x => targetECGDescription.Features.Any(y => y.SubDevicePgmName == x.SubDevicePgmName))
                            )
                        {
                            yield return ecg;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// To get list of compatible features between the selected source and target ECG
        /// </summary>
        /// <param name="source"></param>
        /// <param name="target"></param>
        /// <returns></returns>
        public FeaturesCollection GetCompatibleFeatures(ECGDescription source, ECGDescription target)
        {
            FeaturesCollection compatibleFeatures = new FeaturesCollection();
            // The map is reused between calls and reset each time, so it only describes the latest
            // source/target pair.
            if (compatibleSubdevicesSelectedToBeCopied == null)
            {
                compatibleSubdevicesSelectedToBeCopied = new Dictionary<string, string>();
            }
            else
            {
                compatibleSubdevicesSelectedToBeCopied.Clear();
            }

            // Check if source and target are set.
            if (source != null && target != null)
            {
                // if both source and target have system features, then add it to the compatible list.
                var targetSystemFeature = target.Features.FirstOrDefault(x => x.IsSystemLevelFeature());
                if (targetSystemFeature != null)
                {
                    var definitionConstantOTConfig = new MPCOTConfig4DIM();
                    // The system feature is matched on the source by the OT config subdevice name,
                    // not by IsSystemLevelFeature, so a source without that subdevice contributes
                    // no system feature.
                    var sourceSystemFeature = source.SubDevices.FirstOrDefault(x => x.PgmName == definitionConstantOTConfig.ProdNameSubdevice);
                    if (sourceSystemFeature != null)
                    {
                        // Maps the target pgm name to the source pgm name. Add throws on a
                        // duplicate key, which cannot happen here because the dictionary was
                        // emptied above.
                        compatibleSubdevicesSelectedToBeCopied.Add(targetSystemFeature.PgmName, sourceSystemFeature.PgmName);
                        // The target's own system feature instance is added, while the later
                        // features come from the source.
                        compatibleFeatures.Add(targetSystemFeature);
                    }
                }


                // Board Temperature, both Target and source have board temperature then add it
                if (target.Features.Any(x => x.IsBoardTemperatureFeature()))
                {
                    if (source.Features.Any(x => x.IsBoardTemperatureFeature()))
                    {
                        var boardTemperatureFeature = source.Features.FirstOrDefault(x => x.IsBoardTemperatureFeature());
                        if (boardTemperatureFeature != null)
                        {
                            compatibleFeatures.Add(boardTemperatureFeature);
                        }
                    }
                }

                // LSS, Both Target and source have Light source then add it
                if (target.Features.Any(x => x.IsLightSourceFeature()) || target.Features.Any(x => x.IsLightSourceCCTFeature()))
                {
                    // Allow copy/paste of the light source feature only when the LED set versions match.
                    if (source.Features.Any(x => x.IsLightSourceFeature()) && source.MetaData.LEDSetVersion == target.MetaData.LEDSetVersion)
                    {
                        var lssFeature = source.Features.FirstOrDefault(x => x.IsLightSourceFeature());
                        if (lssFeature != null)
                        {
                            compatibleFeatures.Add(lssFeature);
                        }
                    }

                }

                // RTC, Both Target and source have RTC then add it
                if (target.Features.Any(x => x.IsRTCFeature()))
                {
                    if (source.Features.Any(x => x.IsRTCFeature()))
                    {
                        var rtcFeature = source.Features.FirstOrDefault(x => x.IsRTCFeature());
                        if (rtcFeature != null)
                        {
                            compatibleFeatures.Add(rtcFeature);
                        }
                    }
                    // The scheduler is only considered when the target has RTC, and it is added
                    // whether or not the source has RTC itself.
                    if (source.Features.Any(x => x.IsScheduler()))
                    {
                        var scheduleFeature = source.Features.FirstOrDefault(x => x.IsScheduler());
                        if (scheduleFeature != null)
                        {
                            compatibleFeatures.Add(scheduleFeature);
                        }
                    }
                }

                // Add all other features which are present in both source and target
                foreach (FeatureBase feature in source.Features.Where(x => x.IsSWPFeature() || x.IsCOVpward()))
                {
                    if (IsFeatureSupportedInSourceAndTarget(target, feature))
                    {
                        compatibleFeatures.Add(feature);
                    }
                }
                // Backstop for the LED set version rule: the light source feature may have come in
                // again through the SWP/COVpward loop, so it is removed here when versions differ.
                // Only the first match is removed.
                if (compatibleFeatures.Any(x => x.IsLightSourceFeature()) && (source.MetaData.LEDSetVersion != target.MetaData.LEDSetVersion))
                {
                    compatibleFeatures.Remove(compatibleFeatures.Where(x => x.IsLightSourceFeature()).FirstOrDefault());
                }
                if (compatibleFeatures.Any(x => x.IsCOVpward()))
                {
                    var sourceModeProps = source.OperatingModes.OperatingModesList.SelectMany(x => x.ModeProperties.Select(y => y.PgmName)).Distinct().ToList();
                    var targetOperatingModePropertiesReferredInSubdevice = target.OperatingModes.OperatingModesList.SelectMany(x => x.ModeProperties.Select(y => y.PgmName)).Distinct().ToList();
                    // COVpward is dropped unless at least one mode property name used by the
                    // source operating modes also appears in the target's; if either list is
                    // empty, it is dropped.
                    if (!sourceModeProps.Any(x => targetOperatingModePropertiesReferredInSubdevice.Contains(x)))
                    {
                        compatibleFeatures.Remove(compatibleFeatures.Where(x => x.IsCOVpward()).FirstOrDefault());
                    }
                }
            }
            // If source or target is null, an empty collection is returned.
            return compatibleFeatures;
        }
        /// <summary>
        /// Copies the set values of a source property to the target property of the same meaning,
        /// instance by instance for the instances both have. Properties excluded from copying and
        /// nominal currents that the source's output selection blocks are not copied.
        /// </summary>
        protected void CopyRequiredSetValues(MPCProperty mpcPropertyTarget, MPCProperty mpcPropertySource, string subdevice, ECGDescription targetECGDescription, ECGDescription sourceECGDescription, bool isFamilyProgramming)
        {
            if (mpcPropertyTarget == null || mpcPropertySource == null || mpcPropertyTarget.Format == null || mpcPropertySource.Format == null
                || GetMPCPropertiesToBeExcluded().Any(x => mpcPropertyTarget.PgmName.Contains(x)))
            {
                return;
            }

            int instanceCount = System.Math.Min(mpcPropertyTarget.InstanceCountOftheProperty(), mpcPropertySource.InstanceCountOftheProperty());
            // A property with a single enum has no instance lists and is copied as instance 0.
            if (instanceCount == 0)
            {
                CopyPropertyValuesWithReadWriteAccess(mpcPropertyTarget, mpcPropertySource, subdevice, 0, 0);
                return;
            }

            for (int instance = 0; instance < instanceCount; instance++)
            {
                if (CheckIfOperatingCurrentValueIsCompatibleToCopyBasedOnSelectedMode(mpcPropertySource, sourceECGDescription, instance))
                {
                    CopyPropertyValuesWithReadWriteAccess(mpcPropertyTarget, mpcPropertySource, subdevice, instance, instance);
                }
            }
        }

        /// <summary>
        /// Sets the soft switch off allowed property of the target's general features module to
        /// "1" when the target's operating mode DALI property holds a non-zero value and to "0"
        /// otherwise, if the target's operating modes refer to that property.
        /// </summary>
        protected void SetSoftSwitchOffAllowedValueBasedOnOperatingMode(ECGDescription sourceECGDescription, ECGDescription targetECGDescription, IGeneralFeatureModuleInterface gfmMPCProperties)
        {
            SubDevice gfmSubDevice = targetECGDescription.SubDevices.FirstOrDefault(x => x.PgmName == gfmMPCProperties.PropSubDevicePgmName);
            if (gfmSubDevice == null || !CheckIfGFMAllowedMPCPropertyIsReferredInOperatingModeSection(targetECGDescription, gfmMPCProperties))
            {
                return;
            }

            MPCProperty ssoModeAllowed = gfmSubDevice.PropertyList.FirstOrDefault(x => x.PgmName == gfmMPCProperties.PropSSOModeAllowed);
            MPCProperty operatingMode = targetECGDescription.DaliProperties?.PropertyList?.FirstOrDefault(x => x.PgmName == "OperatingMode");
            if (ssoModeAllowed != null && ssoModeAllowed.Format != null && ssoModeAllowed.Format.Scale != null)
            {
                ssoModeAllowed.Format.Scale.SetValue = operatingMode != null && operatingMode.Format != null && operatingMode.Format.EnumValues != null && operatingMode.Format.EnumValues.SetValue > 0 ? "1" : "0";
            }
        }
        #endregion
    }
}
