/*
 * Maps Astro subdevice settings from a source ECG description onto a target one and returns the
 * target. If the source has Astro-2 with programming on and the target has Astro-1, the target
 * comes back unchanged with a not-supported status and an autocorrection entry. If the source has
 * Astro-1 and the target has Astro-2, the programming flag is copied. When that flag is on, the
 * target's OperatingMode is also set from the source enable values and the properties are mapped
 * by MapSourceAndTargetProperties, whose status is passed out.
 */
using System;
using System.Linq;
using System.Reflection;
using Syrovio.Tuner4TRONIC.DataModel;
using static Syrovio.Tuner4TRONIC.DataModel.MPCDefinitionConstants;

namespace Syrovio.Tuner4TRONIC.BL
{
    /// <summary>
    /// This Class provides methods to map the features from source ECG to target ECG
    /// Eg Astro-1 to Astro-2; mapping from the higher version to the lower version is not supported
    /// </summary>
    public partial class FamilyProgrammingMappingBL : CopyFeaturesBL
    {
        private ECGDescription MapAstro1SubdeviceToAstro2Subdevice(ECGDescription sourceECGDescription, ECGDescription targetECGDescription, out MappingConfigurationStatus mapConfigurationStatus)
        {
            // The status stays None when neither branch applies, for example when the target has
            // neither Astro subdevice.
            mapConfigurationStatus = MappingConfigurationStatus.None;
        if (sourceECGDescription.SubDevices.Any(x => x.PgmName == "Astro-2"))
        {
            // FirstOrDefault cannot return null here, because Any has just matched the same name.
            if (sourceECGDescription.SubDevices.FirstOrDefault(x => x.PgmName == "Astro-2").Programming)
            {
                if (targetECGDescription.SubDevices.Any(x => x.PgmName == "Astro-1"))
                {
                    mapConfigurationStatus = MappingConfigurationStatus.HigherVersionToLowerVersionNotSupported;
                    // The guard stops a repeated mapping from adding the same key twice.
                    if (!this.AutocorrectedProperties.ContainsKey("Astro-2"))
                    {
                        this.AutocorrectedProperties.Add("Astro-2", "Astro-2");
                    }

                    return targetECGDescription;
                }
            }
        }

        if (sourceECGDescription.SubDevices.Any(x => x.PgmName == "Astro-1"))
        {
            if (targetECGDescription.SubDevices.Any(x => x.PgmName == "Astro-2"))
            {
                // The flag is copied whether it is true or false, so a source Astro-1 with
                // programming off also turns off programming on the target Astro-2.
                targetECGDescription.SubDevices.FirstOrDefault(x => x.PgmName == "Astro-2").Programming = sourceECGDescription.SubDevices.FirstOrDefault(x => x.PgmName == "Astro-1").Programming;

                if (sourceECGDescription.SubDevices.FirstOrDefault(x => x.PgmName == "Astro-1").Programming)
                {
                    var astroSubDevice = new FourDimAstro();
                    var astroDim2SubDevice = new AstroDIM2();

                    // These properties of a FourDimAstro instance serve as the source definitions
                    // passed to MapSourceAndTargetProperties.
                    var sourcePropertyDefinitionNames = astroSubDevice.GetType().GetProperties().ToList();

                    SubDevice sourceSubDevice = sourceECGDescription.SubDevices.FirstOrDefault(x => x.PgmName == "Astro-1");
                    SubDevice targetSubDevice = targetECGDescription.SubDevices.FirstOrDefault(x => x.PgmName == "Astro-2");

                    if (sourceSubDevice != null && targetSubDevice != null)
                    {
                        var astroEnable = sourceSubDevice.PropertyList.FirstOrDefault(x => x.PgmName == "Astro-1:Control-AstroEnable").Format.Scale.SetValue;

                        var sdSubdevice = sourceECGDescription.SubDevices.FirstOrDefault(x => x.PgmName == "SD-0");
                        var pdSubdevice = sourceECGDescription.SubDevices.FirstOrDefault(x => x.PgmName == "PD-0");
                        var mdSubdevice = sourceECGDescription.SubDevices.FirstOrDefault(x => x.PgmName == "MD-0");

                        // Enable values are read only when SD-0, PD-0 and MD-0 all exist;
                        // otherwise OperatingMode is left as it was.
                        if (sdSubdevice != null && pdSubdevice != null && mdSubdevice != null)
	                    {
                            var sdEnable = GetMPCPropertyValue(sdSubdevice.PropertyList.FirstOrDefault(x => x.PgmName == "SD-0:Control-SDEnable"), 0);
                            var pdEnable = GetMPCPropertyValue(pdSubdevice.PropertyList.FirstOrDefault(x => x.PgmName == "PD-0:Control-PDEnable"), 0);
                            var mdEnable = GetMPCPropertyValue(mdSubdevice.PropertyList.FirstOrDefault(x => x.PgmName == "MD-0:Control-MDEnable"), 0);
                            var operatingMode = targetECGDescription.DaliProperties.PropertyList.FirstOrDefault(x => x.PgmName == "OperatingMode");

                            // A missing enable value or a missing OperatingMode property leaves
                            // OperatingMode unchanged, while the property mapping below still
                            // runs.
                            if (astroEnable != null && sdEnable != null && pdEnable != null && mdEnable != null && operatingMode != null)
                            {
                                // Any single enable of 1 or more selects 140. For example, Astro
                                // 0, SD 1, PD 0 and MD 0 gives 140, and all four at 0 gives 0.
                                if (Convert.ToInt32(astroEnable) >= 1 || Convert.ToInt32(sdEnable) >= 1 || Convert.ToInt32(pdEnable) >= 1 || Convert.ToInt32(mdEnable) >= 1)
                                {
                                    operatingMode.Format.EnumValues.SetValue = (byte)140;
                                }
                                else
                                {
                                    operatingMode.Format.EnumValues.SetValue = (byte)0;
                                }
                            }
                        }

                        // The status returned here replaces the None set at the start.
                        mapConfigurationStatus = MapSourceAndTargetProperties(targetECGDescription, sourceECGDescription, astroSubDevice, astroDim2SubDevice, sourcePropertyDefinitionNames, sourceSubDevice, targetSubDevice, "Astro-2", true);
                    }
                }
            }
        }

        // This return is also reached when the source has Astro-2 without programming, so the
        // target is returned unchanged.
        return targetECGDescription;
        }
    }
}
