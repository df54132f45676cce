/*
 * Maps the sub-device programming of a source ECG description onto a target description, as one
 * part of the partial FamilyProgrammingMappingBL class. A programmed OTConfig-3, TF-0, GFM-0 or
 * GFM-1 source facing an OTConfig-1 target is refused with a status and noted in the shared
 * AutocorrectedProperties collection. An OTConfig-1 source is spread onto whichever of OTConfig-3,
 * TF-0 and GFM-0 or GFM-1 the target has, using helper methods of this class for property copying
 * and range checks. The target is changed in place and returned, while null signals a failed
 * mapping whose reason is in the out status.
 */
using System.Collections.Generic;
using System.Linq;
using Syrovio.Tuner4TRONIC.DataModel;
using Syrovio.Tuner4TRONIC.Common;
using Syrovio.Tuner4TRONIC.Communication;
using static Syrovio.Tuner4TRONIC.DataModel.MPCDefinitionConstants;

namespace Syrovio.Tuner4TRONIC.BL
{
    public partial class FamilyProgrammingMappingBL : CopyFeaturesBL
    {
        #region Private Methods - Mapping
        /// <summary>
        /// Returns the same target object after mapping, or null when a property-level step fails;
        /// the out status tells the caller which outcome applied.
        /// </summary>
        private ECGDescription MapOTConfig3Subdevice(ECGDescription sourceECGDescription, ECGDescription targetECGDescription, out MappingConfigurationStatus mapConfigurationStatus)
        {
            // Stays None when the source has neither OTConfig-1 nor any programmed sub-device from
            // the refusal checks below, and no later step assigns it.
            mapConfigurationStatus = MappingConfigurationStatus.None;
            // Source 'OTConfig-3' cannot be mapped to target 'OTConfig-1'
            if (sourceECGDescription.SubDevices.Any(x => x.PgmName == Constants.OTCONFIG3) && sourceECGDescription.SubDevices.FirstOrDefault(x => x.PgmName == Constants.OTCONFIG3).Programming
                && targetECGDescription.SubDevices.Any(x => x.PgmName == Constants.OTCONFIG1))
            {
                // The status is set but the method does not return here, so the operating-mode
                // step at the end still runs and the target is returned rather than null.
                mapConfigurationStatus = MappingConfigurationStatus.HigherVersionToLowerVersionNotSupported;
                // Key and value are both the sub-device name; the ContainsKey check keeps the same
                // key from being added twice when earlier calls already noted it.
                if (!AutocorrectedProperties.ContainsKey(Constants.OTCONFIG3))
                    AutocorrectedProperties.Add(Constants.OTCONFIG3, Constants.OTCONFIG3);
            }
            // Source 'TF-0' cannot be mapped to target 'OTConfig-1'
            else if (sourceECGDescription.SubDevices.Any(x => x.PgmName == Constants.TUNINGFACTOR) && sourceECGDescription.SubDevices.FirstOrDefault(x => x.PgmName == Constants.TUNINGFACTOR).Programming
                && targetECGDescription.SubDevices.Any(x => x.PgmName == Constants.OTCONFIG1))
            {
                // Reached only when the OTConfig-3 check failed, so at most one of these four
                // refusals is recorded in a single call.
                mapConfigurationStatus = MappingConfigurationStatus.HigherVersionToLowerVersionNotSupported;
                if (!AutocorrectedProperties.ContainsKey(Constants.TUNINGFACTOR))
                    AutocorrectedProperties.Add(Constants.TUNINGFACTOR, Constants.TUNINGFACTOR);
            }
            // Source 'GFM-0' or 'GFM-1' cannot be mapped to target 'OTConfig-1'
            else if (sourceECGDescription.SubDevices.Any(x => x.PgmName == Constants.GFM0) && sourceECGDescription.SubDevices.FirstOrDefault(x => x.PgmName == Constants.GFM0).Programming
                && targetECGDescription.SubDevices.Any(x => x.PgmName == Constants.OTCONFIG1))
            {
                mapConfigurationStatus = MappingConfigurationStatus.HigherVersionToLowerVersionNotSupported;
                if (!AutocorrectedProperties.ContainsKey(Constants.GFM0))
                    AutocorrectedProperties.Add(Constants.GFM0, Constants.GFM0);
            }
            else if (sourceECGDescription.SubDevices.Any(x => x.PgmName == Constants.GFM1) && sourceECGDescription.SubDevices.FirstOrDefault(x => x.PgmName == Constants.GFM1).Programming
                && targetECGDescription.SubDevices.Any(x => x.PgmName == Constants.OTCONFIG1))
            {
                // GFM-1 is checked only after GFM-0, so a source with both programmed GFM-0 and
                // GFM-1 records GFM-0 alone.
                mapConfigurationStatus = MappingConfigurationStatus.HigherVersionToLowerVersionNotSupported;
                if (!AutocorrectedProperties.ContainsKey(Constants.GFM1))
                    AutocorrectedProperties.Add(Constants.GFM1, Constants.GFM1);
            }
            // Map  'OTConfig-1' to  target 'OTConfig-3' in target programming file
            else if (sourceECGDescription.SubDevices.Any(x => x.PgmName == Constants.OTCONFIG1))
            {
                // Each of these target sub-devices that exists receives the source OTConfig-1
                // Programming flag, so an unprogrammed source also turns programming off on them.
                if (targetECGDescription.SubDevices.Any(x => x.PgmName == Constants.OTCONFIG3))
                {
                    targetECGDescription.SubDevices.FirstOrDefault(x => x.PgmName == Constants.OTCONFIG3).Programming = sourceECGDescription.SubDevices.FirstOrDefault(x => x.PgmName == Constants.OTCONFIG1).Programming;
                }
                // Map 'OTConfig-1' to 'TF-0' in target programming file
                if (targetECGDescription.SubDevices.Any(x => x.PgmName == Constants.TUNINGFACTOR))
                {
                    targetECGDescription.SubDevices.FirstOrDefault(x => x.PgmName == Constants.TUNINGFACTOR).Programming = sourceECGDescription.SubDevices.FirstOrDefault(x => x.PgmName == Constants.OTCONFIG1).Programming;
                }
                // Map 'OTConfig-1' to 'GFM-0' in target programming file
                if (targetECGDescription.SubDevices.Any(x => x.PgmName == Constants.GFM0))
                {
                    targetECGDescription.SubDevices.FirstOrDefault(x => x.PgmName == Constants.GFM0).Programming = sourceECGDescription.SubDevices.FirstOrDefault(x => x.PgmName == Constants.OTCONFIG1).Programming;
                }
                // Map 'OTConfig-1' to 'GFM-1' in target programming file
                if (targetECGDescription.SubDevices.Any(x => x.PgmName == Constants.GFM1))
                {
                    targetECGDescription.SubDevices.FirstOrDefault(x => x.PgmName == Constants.GFM1).Programming = sourceECGDescription.SubDevices.FirstOrDefault(x => x.PgmName == Constants.OTCONFIG1).Programming;
                }
                // Property-level mapping happens only when the source OTConfig-1 is programmed;
                // otherwise only the flags above change and the status stays None.
                if (sourceECGDescription.SubDevices.FirstOrDefault(x => x.PgmName == Constants.OTCONFIG1).Programming)
                {
                    MPCOTConfig4DIM mpcOTConfig4DIM = new MPCOTConfig4DIM();

                    if (targetECGDescription.SubDevices.Any(x => x.PgmName == Constants.OTCONFIG3))
                    {
                        if (sourceECGDescription.SubDevices.Any(x => x.PgmName == Constants.OTCONFIG1))
                        {
                            if (targetECGDescription.SubDevices.Any(x => x.PgmName == Constants.OTCONFIG3))
                            {
                                MPCOTConfig34DIM mpcOTConfig34DIM = new MPCOTConfig34DIM();
                                // Reflection over the MPCOTConfig4DIM type supplies the property
                                // list that MapSourceAndTargetProperties is given, together with
                                // that instance and the MPCOTConfig34DIM instance.
                                List<System.Reflection.PropertyInfo> mpcOTConfig4Properties = mpcOTConfig4DIM.GetType().GetProperties().ToList();
                                var sourceOTConfigSubDevice = sourceECGDescription.SubDevices.FirstOrDefault(x => x.PgmName == Constants.OTCONFIG1);
                                var targetOTConfigSubDevice = targetECGDescription.SubDevices.FirstOrDefault(x => x.PgmName == Constants.OTCONFIG3);
                                if (sourceOTConfigSubDevice != null && targetOTConfigSubDevice != null)
                                {
                                    // The returned status replaces whatever was set before;
                                    // anything other than Success stops the mapping here, before
                                    // the TF and GFM steps.
                                    mapConfigurationStatus = MapSourceAndTargetProperties(targetECGDescription, sourceECGDescription, mpcOTConfig4DIM, mpcOTConfig34DIM, mpcOTConfig4Properties, sourceOTConfigSubDevice, targetOTConfigSubDevice, Constants.OTCONFIG3, true);
                                    if (mapConfigurationStatus != MappingConfigurationStatus.Success)
                                    {
                                        // On failure the entry is keyed by the CsmNominalCurrent
                                        // value of the new MPCOTConfig4DIM and tied to OTConfig-1,
                                        // then null is returned.
                                        if (!AutocorrectedProperties.ContainsKey(mpcOTConfig4DIM.CsmNominalCurrent))
                                            AutocorrectedProperties.Add(mpcOTConfig4DIM.CsmNominalCurrent, Constants.OTCONFIG1);
                                        return null;
                                    }
                                }
                            }
                        }
                    }
                    //Perform TF mapping for OTConfig-1 to TF-0
                    if (targetECGDescription.SubDevices.Any(x => x.PgmName == Constants.TUNINGFACTOR))
                    {
                        // Both lookups use fixed property names; if either property is missing,
                        // the TF step is skipped without changing the status.
                        MPCProperty sourceTuningFactorProperty = sourceECGDescription.SubDevices.FirstOrDefault(x => x.PgmName == Constants.OTCONFIG1).PropertyList.FirstOrDefault(y => y.PgmName == "OTConfig-1:TuningFactor");
                        MPCProperty targetTuningFactorProperty = targetECGDescription.SubDevices.FirstOrDefault(x => x.PgmName == Constants.TUNINGFACTOR).PropertyList.FirstOrDefault(y => y.PgmName == "TF-0:TuningFactor");
                        if (sourceTuningFactorProperty != null && targetTuningFactorProperty != null)
                        {
                            var targetSubDevice = targetECGDescription.SubDevices.FirstOrDefault(x => x.PgmName == Constants.TUNINGFACTOR);
                            bool isSetValueEqual;
                            // The out flag decides the path: true allows the copy below, false
                            // leads to the OutOfSupportedRange exit.
                            ValidateSetValueToBeCopied(targetSubDevice, targetTuningFactorProperty, sourceTuningFactorProperty, Constants.TUNINGFACTOR, out isSetValueEqual);
                            if (isSetValueEqual)
                            {
                                MPCProperty sourceLEDset2InterfaceProperty = sourceECGDescription.SubDevices.FirstOrDefault(x => x.PgmName == Constants.OTCONFIG1).PropertyList.FirstOrDefault(y => y.PgmName == "OTConfig-1:ModeSetting-EnableLEDset2Interface");
                                // The tuning factor is copied only when the source LEDset2
                                // interface setting is "1"; with any other value or a missing
                                // property, format or scale, nothing is copied and the status is
                                // left unchanged.
                                if (sourceLEDset2InterfaceProperty != null && sourceLEDset2InterfaceProperty.Format != null && sourceLEDset2InterfaceProperty.Format.Scale != null && sourceLEDset2InterfaceProperty.Format.Scale.SetValue == "1")
                                {
                                    // TF-0:Enable is switched on to match the source interface
                                    // setting before the tuning factor values are copied.
                                    MPCProperty targetTFEnableProperty = targetSubDevice.PropertyList.FirstOrDefault(y => y.PgmName == "TF-0:Enable");
                                    if (targetTFEnableProperty != null && targetTFEnableProperty.Format != null && targetTFEnableProperty.Format.Scale != null)
                                        targetTFEnableProperty.Format.Scale.SetValue = "1";
                                    CopyRequiredSetValues(targetTuningFactorProperty, sourceTuningFactorProperty, Constants.TUNINGFACTOR, targetECGDescription, sourceECGDescription, true);
                                    // Success here overrides the status from the OTConfig-3
                                    // mapping; the GFM step below can replace it again.
                                    mapConfigurationStatus = MappingConfigurationStatus.Success;
                                }
                            }
                            else
                            {
                                // The source property name is recorded against OTConfig-1 so the
                                // refused value can be reported, and null ends the mapping before
                                // the GFM step.
                                if (!AutocorrectedProperties.ContainsKey("OTConfig-1:TuningFactor"))
                                    AutocorrectedProperties.Add("OTConfig-1:TuningFactor", Constants.OTCONFIG1);
                                mapConfigurationStatus = MappingConfigurationStatus.OutOfSupportedRange;
                                return null;
                            }
                        }
                    }
                    // GFM-0 takes precedence: when the target has both GFM-0 and GFM-1, only GFM-0
                    // is mapped. GFM-0 uses MPCGeneralFeaturesModule and GFM-1 uses MPCDALIConfig,
                    // each paired with a new MPCOTConfig4DIM.
                    if (targetECGDescription.SubDevices.Any(x => x.PgmName == Constants.GFM0))
                    {
                        IGeneralFeatureModuleInterface mpcGeneralFeaturesModule = new MPCGeneralFeaturesModule();
                        IOTConfig mpcOTConfig4 = new MPCOTConfig4DIM();

                        // The current status is passed in and replaced by the result; only
                        // OutOfSupportedRange aborts with null, other results carry on to the
                        // operating-mode step.
                        mapConfigurationStatus = MapOTConfig1ToGFMSubDeviceMPCProperties(sourceECGDescription, targetECGDescription, mapConfigurationStatus, mpcGeneralFeaturesModule, mpcOTConfig4);
                        if (mapConfigurationStatus == MappingConfigurationStatus.OutOfSupportedRange)
                            return null;
                    }
                    else if (targetECGDescription.SubDevices.Any(x => x.PgmName == Constants.GFM1))
                    {
                        IGeneralFeatureModuleInterface mpcGeneralFeaturesModule = new MPCDALIConfig();
                        IOTConfig mpcOTConfig4 = new MPCOTConfig4DIM();
                        mapConfigurationStatus = MapOTConfig1ToGFMSubDeviceMPCProperties(sourceECGDescription, targetECGDescription, mapConfigurationStatus, mpcGeneralFeaturesModule, mpcOTConfig4);
                        if (mapConfigurationStatus == MappingConfigurationStatus.OutOfSupportedRange)
                            return null;
                    }
                }
            }
            // Set GFM 'SoftswitchOffAllowed' in target programming file based on source operating mode
            if (sourceECGDescription.OperatingModes != null && sourceECGDescription.OperatingModes.Programming)
            {
                // Runs after every branch above, including the refusal cases, unless an earlier
                // step already returned null; it needs a programmed source OperatingModes and a
                // GFM-0 or GFM-1 target.
                IGeneralFeatureModuleInterface mpcGeneralFeaturesModule = null;
                // Same module choice and GFM-0-first preference as in the GFM mapping above.
                if (targetECGDescription.SubDevices.Any(x => x.PgmName == Constants.GFM0))
                {
                    mpcGeneralFeaturesModule = new MPCGeneralFeaturesModule();
                }
                else if (targetECGDescription.SubDevices.Any(x => x.PgmName == Constants.GFM1))
                {
                    mpcGeneralFeaturesModule = new MPCDALIConfig();
                }
                // Without a GFM sub-device in the target, the soft switch-off setting is left
                // untouched.
                if (mpcGeneralFeaturesModule != null)
                {
                    SetSoftSwitchOffAllowedValueBasedOnOperatingMode(sourceECGDescription, targetECGDescription, mpcGeneralFeaturesModule);

                }

            }
            // The target was modified in place, so the returned reference is the same object that
            // was passed in.
            return targetECGDescription;
        }
        #endregion Private Methods - Mapping
    }
}
