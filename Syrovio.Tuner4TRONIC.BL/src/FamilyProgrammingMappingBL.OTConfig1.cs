/*
 * Maps the OT config-1 sub-device of a source ECG description onto the sub-devices of a target
 * description. It first checks whether the source programs a newer module (OTConfig-2, TF-0, GFM-0
 * or GFM-1) while the target offers only OTConfig-1; if so, it sets a not-supported status and
 * records the module. Otherwise, for an OTConfig-1 source, it copies the Programming flag and
 * property values into whichever of OTConfig-2, TF-0 and GFM-0 or GFM-1 the target has. Items that
 * could not be carried over are recorded in the shared AutocorrectedProperties map, the outcome
 * leaves through mapConfigurationStatus, and a null result means the mapping was abandoned.
 */
using Syrovio.Tuner4TRONIC.Common;
using Syrovio.Tuner4TRONIC.DataModel;
using static Syrovio.Tuner4TRONIC.DataModel.MPCDefinitionConstants;
using Syrovio.Tuner4TRONIC.Resources;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Syrovio.Tuner4TRONIC.BL
{
    public partial class FamilyProgrammingMappingBL : CopyFeaturesBL
    {        
         /// <summary>
         /// Returns the target description, changed in place, or null when the OTConfig-2 mapping
         /// fails, the tuning factor is invalid for TF-0, or the GFM mapping reports
         /// OutOfSupportedRange. Each later step that runs overwrites the status, so the caller
         /// sees the result of the last step performed.
         /// </summary>
         private ECGDescription? MapOTConfig1Subdevice(ECGDescription sourceECGDescription, ECGDescription targetECGDescription, out MappingConfigurationStatus mapConfigurationStatus)
        {
            // None remains when no branch below sets a status, for example when OTConfig-1 exists
            // but is unprogrammed, or is programmed but the target has none of the newer modules.
            mapConfigurationStatus = MappingConfigurationStatus.None;

            // OT config-2 module cannot be mapped to an OT config-1 target
            if (sourceECGDescription.SubDevices.Any(x => x.PgmName == "OTConfig-2") && sourceECGDescription.SubDevices.FirstOrDefault(x => x.PgmName == "OTConfig-2")!.Programming == true && targetECGDescription.SubDevices.Any(x => x.PgmName == "OTConfig-1"))
            {
                // Only the first matching branch of this chain runs, so at most one newer module
                // is reported even if several are programmed. The method does not return here; it
                // goes on to the operating-mode step and still returns the target.
                mapConfigurationStatus = MappingConfigurationStatus.HigherVersionToLowerVersionNotSupported;
                // Key and value are both the module name; the ContainsKey check keeps the key from
                // being added twice to the shared map.
                if(AutocorrectedProperties.ContainsKey("OTConfig-2") == false)
                {
                    AutocorrectedProperties.Add("OTConfig-2", "OTConfig-2");
                }
            }
            // Tuning factor module cannot be mapped to an OT config-1 target
            else if (sourceECGDescription.SubDevices.Any(x => x.PgmName == "TF-0") && sourceECGDescription.SubDevices.FirstOrDefault(x => x.PgmName == "TF-0")!.Programming == true && targetECGDescription.SubDevices.Any(x => x.PgmName == "OTConfig-1"))
            {
                mapConfigurationStatus = MappingConfigurationStatus.HigherVersionToLowerVersionNotSupported;
                if(AutocorrectedProperties.ContainsKey("TF-0") == false)
                {
                    AutocorrectedProperties.Add("TF-0", "TF-0");
                }
            }
            // GFM-0 cannot be mapped to an OT config-1 target
            else if (sourceECGDescription.SubDevices.Any(x => x.PgmName == "GFM-0") && sourceECGDescription.SubDevices.FirstOrDefault(x => x.PgmName == "GFM-0")!.Programming == true && targetECGDescription.SubDevices.Any(x => x.PgmName == "OTConfig-1"))
            {
                mapConfigurationStatus = MappingConfigurationStatus.HigherVersionToLowerVersionNotSupported;
                if(AutocorrectedProperties.ContainsKey("GFM-0") == false)
                {
                    AutocorrectedProperties.Add("GFM-0", "GFM-0");
                }
            }
            // GFM-1 cannot be mapped to an OT config-1 target
            else if (sourceECGDescription.SubDevices.Any(x => x.PgmName == "GFM-1") && sourceECGDescription.SubDevices.FirstOrDefault(x => x.PgmName == "GFM-1")!.Programming == true && targetECGDescription.SubDevices.Any(x => x.PgmName == "OTConfig-1"))
            {
                mapConfigurationStatus = MappingConfigurationStatus.HigherVersionToLowerVersionNotSupported;
                if (AutocorrectedProperties.ContainsKey("GFM-1") == false)
                {
                    AutocorrectedProperties.Add("GFM-1", "GFM-1");
                }
            }
            else if (sourceECGDescription.SubDevices.Any(x => x.PgmName == "OTConfig-1"))
            {
                // Reached only when no newer module is programmed in the source. Each newer target
                // module inherits the Programming flag of OTConfig-1, so an unprogrammed source
                // switches them off too: with source false, OTConfig-2, TF-0, GFM-0 and GFM-1 all
                // become false where present.
                if (targetECGDescription.SubDevices.Any(x => x.PgmName == "OTConfig-2"))
                {
                    targetECGDescription.SubDevices.FirstOrDefault(x => x.PgmName == "OTConfig-2")!.Programming = sourceECGDescription.SubDevices.FirstOrDefault(x => x.PgmName == "OTConfig-1")!.Programming;
                }
                if (targetECGDescription.SubDevices.Any(x => x.PgmName == "TF-0"))
                {
                    targetECGDescription.SubDevices.FirstOrDefault(x => x.PgmName == "TF-0")!.Programming = sourceECGDescription.SubDevices.FirstOrDefault(x => x.PgmName == "OTConfig-1")!.Programming;
                }
                if (targetECGDescription.SubDevices.Any(x => x.PgmName == "GFM-0"))
                {
                    targetECGDescription.SubDevices.FirstOrDefault(x => x.PgmName == "GFM-0")!.Programming = sourceECGDescription.SubDevices.FirstOrDefault(x => x.PgmName == "OTConfig-1")!.Programming;
                }

                if (targetECGDescription.SubDevices.Any(x => x.PgmName == "GFM-1"))
                {
                    targetECGDescription.SubDevices.FirstOrDefault(x => x.PgmName == "GFM-1")!.Programming = sourceECGDescription.SubDevices.FirstOrDefault(x => x.PgmName == "OTConfig-1")!.Programming;
                }

                // Property values are copied only for a programmed OTConfig-1. The steps run in
                // the order OTConfig-2, TF-0, then one GFM module, and a failure returns null
                // before any later step runs.
                if (sourceECGDescription.SubDevices.FirstOrDefault(x => x.PgmName == "OTConfig-1")!.Programming == true)
                {
                    MPCOTConfig4DIM oTConfig4DIM = new MPCOTConfig4DIM();// OT config -1 module
                    if (targetECGDescription.SubDevices.Any(x => x.PgmName == "OTConfig-2"))
                    {
                        if (sourceECGDescription.SubDevices.Any(x => x.PgmName == "OTConfig-1"))
                        {
                            if (targetECGDescription.SubDevices.Any(x => x.PgmName == "OTConfig-2"))
                            {
                                MPCOTConfig24DIM oTConfig24DIM = new MPCOTConfig24DIM(); // OTconfig-2module
                                // The public properties of the OT config-1 descriptor type, read
                                // by reflection, form the property list that
                                // MapSourceAndTargetProperties walks for this pair of modules.
                                List<PropertyInfo> propInfoList = oTConfig4DIM.GetType().GetProperties().ToList();

                                SubDevice sourceOTConfigModule = sourceECGDescription.SubDevices.FirstOrDefault(x => x.PgmName == "OTConfig-1")!;//OT config -1 Module
                                SubDevice targettargetOTConfigModule = targetECGDescription.SubDevices.FirstOrDefault(x => x.PgmName == "OTConfig-2")!;//OT config -2 Module
                                if (sourceOTConfigModule != null && targettargetOTConfigModule != null)
                                {
                                    // Any result other than Success abandons the whole mapping,
                                    // even if other target modules could still have been filled.
                                    mapConfigurationStatus = MapSourceAndTargetProperties(targetECGDescription, sourceECGDescription,oTConfig4DIM, oTConfig24DIM, propInfoList, sourceOTConfigModule, targettargetOTConfigModule, "OTConfig-2", true);
                                    if (mapConfigurationStatus != MappingConfigurationStatus.Success)
                                    {
                                        // The failure is recorded under the descriptor's
                                        // CsmNominalCurrent value and paired with OTConfig-1 as
                                        // the source module.
                                        if (!AutocorrectedProperties.ContainsKey(oTConfig4DIM.CsmNominalCurrent))
                                        {
                                            AutocorrectedProperties.Add(oTConfig4DIM.CsmNominalCurrent, "OTConfig-1");
                                        }
                                        return null;
                                    }
                                }
                            }
                        }
                    }
                    if (targetECGDescription.SubDevices.Any(x => x.PgmName == "TF-0"))
                    {
                        // The tuning factor is looked up by its qualified name in each module. If
                        // either module lacks it, the TF-0 step is skipped and the status stays as
                        // the previous step left it.
                        MPCProperty? sourceTFEnableProperty = sourceECGDescription.SubDevices.FirstOrDefault(x => x.PgmName == "OTConfig-1")!.PropertyList.FirstOrDefault(y => y.PgmName == "OTConfig-1:TuningFactor");

                        MPCProperty? targetTFEnableProperty = targetECGDescription.SubDevices.FirstOrDefault(x => x.PgmName == "TF-0")!.PropertyList.FirstOrDefault(y => y.PgmName == "TF-0:TuningFactor");

                        if (sourceTFEnableProperty != null && targetTFEnableProperty != null)
                        {
                            SubDevice targettargetTFModule = targetECGDescription.SubDevices.FirstOrDefault(x => x.PgmName == "TF-0")!;

                            // isValid reports whether the source tuning factor may be copied into
                            // the TF-0 property; a false result ends the mapping with
                            // OutOfSupportedRange.
                            ValidateSetValueToBeCopied(targettargetTFModule, targetTFEnableProperty ,sourceTFEnableProperty, "TF-0", out bool isValid);

                            if (isValid)
                            {
                                MPCProperty? sourceOTconfigModuleProperty = sourceECGDescription.SubDevices.FirstOrDefault(x => x.PgmName == "OTConfig-1")!.PropertyList.FirstOrDefault(y => y.PgmName == "OTConfig-1:ModeSetting-EnableLEDset2Interface");//OT config -1 Module property

                                //if source OT config module property is enabled
                                MPCProperty? targetTFModuleProperty = targettargetTFModule.PropertyList.FirstOrDefault(y => y.PgmName == "TF-0:Enable");
                                // The tuning factor is copied only when the source
                                // EnableLEDset2Interface setting holds the set value "1". For "0",
                                // or a missing format or scale, TF-0 is left unchanged and the
                                // status is not set to Success.
                                if (sourceOTconfigModuleProperty != null && sourceOTconfigModuleProperty?.Format is not null &&
                                    sourceOTconfigModuleProperty?.Format.Scale is not null && sourceOTconfigModuleProperty.Format.Scale.SetValue == "1")
                                {
                                    //Enable tuning factor module
                                    if (targetTFModuleProperty?.Format is not null && targetTFModuleProperty?.Format.Scale is not null)
                                    {
                                        // Marks TF-0 as enabled before the tuning factor value is
                                        // copied. This is skipped when the enable property has no
                                        // format or scale, but the value is still copied.
                                        targetTFModuleProperty.Format.Scale.SetValue = "1";
                                    }
                                    CopyRequiredSetValues(targetTFEnableProperty, sourceTFEnableProperty, "TF-0", targetECGDescription, sourceECGDescription, true);
                                    mapConfigurationStatus = MappingConfigurationStatus.Success;
                                }
                            }
                            else
                            {
                                // Recorded under the source property name, with OTConfig-1 as the
                                // module it came from.
                                if (!AutocorrectedProperties.ContainsKey("OTConfig-1:TuningFactor"))
                                {
                                    AutocorrectedProperties.Add("OTConfig-1:TuningFactor", "OTConfig-1");
                                }
                                mapConfigurationStatus = MappingConfigurationStatus.OutOfSupportedRange;
                                return null;
                            }
                        }
                    }
                    // Only one GFM target is mapped: GFM-0 is preferred, and GFM-1 is used only
                    // when GFM-0 is absent. The current status is passed in and replaced by the
                    // returned one.
                    if (targetECGDescription.SubDevices.Any(x => x.PgmName == "GFM-0"))
                    {
                        // The general features descriptor supplies the GFM-0 property names, and a
                        // fresh OT config-1 descriptor supplies the source names.
                        IGeneralFeatureModuleInterface generalFeaturesModule = new MPCGeneralFeaturesModule();
                        IOTConfig oTConfig4 = new MPCOTConfig4DIM();
                        mapConfigurationStatus = MapOTConfig1ToGFMSubDeviceMPCProperties(sourceECGDescription, targetECGDescription, mapConfigurationStatus, generalFeaturesModule, oTConfig4);
                        if (mapConfigurationStatus == MappingConfigurationStatus.OutOfSupportedRange)
                        {
                            return null;
                        }
                    }
                    else if (targetECGDescription.SubDevices.Any(x => x.PgmName == "GFM-1"))
                    {
                        // For GFM-1 the DALI config descriptor takes the place of the general
                        // features descriptor; the rest of the call matches the GFM-0 case.
                        IGeneralFeatureModuleInterface dALIConfig = new MPCDALIConfig(); // Dali config 4dim module
                        IOTConfig oTConfig4 = new MPCOTConfig4DIM();
                        mapConfigurationStatus = MapOTConfig1ToGFMSubDeviceMPCProperties(sourceECGDescription, targetECGDescription, mapConfigurationStatus, dALIConfig, oTConfig4);
                        if (mapConfigurationStatus == MappingConfigurationStatus.OutOfSupportedRange)
                        {
                            return null;
                        }

                    }
                }
            }

            // Runs on every path that did not return null, including the newer-module cases above,
            // and leaves the status unchanged. The null check skips sources without operating
            // modes.
            if (sourceECGDescription.OperatingModes != null && sourceECGDescription.OperatingModes.Programming)
            {
                IGeneralFeatureModuleInterface? generalFeatureModule = null;
                // Same preference as above: GFM-0 wins over GFM-1. With neither present, no module
                // is chosen and the soft switch-off value is not set.
                if (targetECGDescription.SubDevices.Any(x => x.PgmName == "GFM-0"))
                {
                    generalFeatureModule = new MPCGeneralFeaturesModule(); // GFM - 0
                }
                else if (targetECGDescription.SubDevices.Any(x => x.PgmName == "GFM-1"))
                {
                    generalFeatureModule = new MPCDALIConfig();
                }
                if (generalFeatureModule != null)
                {
                    SetSoftSwitchOffAllowedValueBasedOnOperatingMode(sourceECGDescription, targetECGDescription, generalFeatureModule);
                }
            }
            // The instance passed in is returned, now holding the copied flags and values.
            return targetECGDescription;
        }
    }
}
