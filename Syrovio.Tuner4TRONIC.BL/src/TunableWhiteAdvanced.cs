/*
 * Builds the TW Advanced feature of an ECG description from a sub-device's stored properties:
 * per-channel current, flux, colour coordinates and module temperatures, then the list of
 * selectable LED modules and the selected module. The selected module is resolved in priority
 * order: a backed-up module copy on the ECG, then the module from the configuration file when its
 * ID matches, then an ID match through UpdateSelectedLEDModule, which falls back to a CUSTOM
 * entry. A non-custom selection gets a calculation helper and computed warmest and coolest values.
 * Operating-current parameters are extracted last in every case.
 */
using Syrovio.Tuner4TRONIC.Common;
using Syrovio.Tuner4TRONIC.DataModel;
using Syrovio.Tuner4TRONIC.DataModel.Helper;
using Syrovio.Tuner4TRONIC.Resources;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Syrovio.Tuner4TRONIC.BL
{
    /// <summary>
    /// class for trouping functions specific to TW Advanced
    /// </summary>
    public partial class TunableWhiteAdvanced
    {
        internal static void ExtractFeatures(SubDevice subDevice, ECGDescription ecgInstance, ILuminaire lumConfiguration)
        {
            FeatureDimmingMode dimmingModeFeature = (FeatureDimmingMode)ecgInstance.Features.GetFeature(typeof(FeatureDimmingMode));
            // When AddFeature returns null, all TW Advanced steps are skipped, but
            // ExtractOperatingCurrentFeatureRelatedParameters at the end still runs.
            FeatureTunableWhiteAdvanced featureTWAdvanced = (FeatureTunableWhiteAdvanced)ecgInstance.Features.AddFeature(typeof(FeatureTunableWhiteAdvanced), dimmingModeFeature, "TWA-0");

            if (featureTWAdvanced != null)
            {
                featureTWAdvanced.Programming = subDevice.Programming;
                featureTWAdvanced.PgmName = subDevice.PgmName;
                TWLEDModuleBaseType selectedLedModule = null;
                // The CH1 fields read keys ending in Led0 or Ch0, and the CH2 fields read Led1 or
                // Ch1, so channel numbers are one above the key index.
                featureTWAdvanced.RatedCurrentLEDCH1 = MPCPropertyMapper.GetScaleResolvedProperty<int>(subDevice, "TWA-0:Nominalcurrent-Led0");
                featureTWAdvanced.RatedCurrentLEDCH2 = MPCPropertyMapper.GetScaleResolvedProperty<int>(subDevice, "TWA-0:Nominalcurrent-Led1");
                featureTWAdvanced.LuminousFluxCH1 = MPCPropertyMapper.GetScaleResolvedProperty<int>(subDevice, "TWA-0:Flux-Led0");
                featureTWAdvanced.LuminousFluxCH2 = MPCPropertyMapper.GetScaleResolvedProperty<int>(subDevice, "TWA-0:Flux-Led1");
                featureTWAdvanced.ColourCoordinateXCH1 = MPCPropertyMapper.GetScaleResolvedProperty<double>(subDevice, "TWA-0:X-Led0");
                featureTWAdvanced.ColourCoordinateXCH2 = MPCPropertyMapper.GetScaleResolvedProperty<double>(subDevice, "TWA-0:X-Led1");
                featureTWAdvanced.ColourCoordinateYCH1 = MPCPropertyMapper.GetScaleResolvedProperty<double>(subDevice, "TWA-0:Y-Led0");
                featureTWAdvanced.ColourCoordinateYCH2 = MPCPropertyMapper.GetScaleResolvedProperty<double>(subDevice, "TWA-0:Y-Led1");
                featureTWAdvanced.ModuleTempNominalFluxCH1 = MPCPropertyMapper.GetScaleResolvedProperty<int>(subDevice, "TWA-0:Tmod_Ch0");
                featureTWAdvanced.ModuleTempNominalFluxCH2 = MPCPropertyMapper.GetScaleResolvedProperty<int>(subDevice, "TWA-0:Tmod_Ch1");
                featureTWAdvanced.ModuleTempMinFlux = MPCPropertyMapper.GetScaleResolvedProperty<int>(subDevice, "TWA-0:Ta");
                ExtractPWMDimmingParameters(subDevice, ecgInstance, featureTWAdvanced);

                featureTWAdvanced.SelectedLEDModuleID = MPCPropertyMapper.GetScaleResolvedProperty<int>(subDevice, "TWA-0:LEDModuleID");
                List<TWLEDModuleBaseType> matchingLEDModuleType = new List<TWLEDModuleBaseType>();
                TWLEDModule ledModuleData = GetLEDModuleDataFromConfigurationFile(ecgInstance);

                // The module list is built only when the feature has none. An existing list is
                // reused as is, and the library modules are not added again.
                if (featureTWAdvanced.SupportedLEDModuleTypes == null)
                {
                    featureTWAdvanced.SupportedLEDModuleTypes = new List<DataModel.TWLEDModuleBaseType>();
                    // The placeholder always sits at index 0 of a list built here, with ID 0 and
                    // type CUSTOM, so the later lookups by ID 0 or by CUSTOM type find it before
                    // any library entry.
                    TWLEDModuleBaseType emptyBaseObj = new TWLEDModuleBaseType("Select existing LED Module …", 0, TWLEDModuleType.CUSTOM, false);
                    featureTWAdvanced.SupportedLEDModuleTypes.Add(emptyBaseObj);

                    if (TWLEDModuleBL.Instance.LEDModuleList != null)
                    {
                        foreach (TWLEDModule customLedModule in TWLEDModuleBL.Instance.LEDModuleList)
                        {
                            // Each library module is converted against this feature and keeps its
                            // file name, so the selection can be traced back to its file.
                            TWLEDModuleBaseType obj = ExtractLEDModule(customLedModule, featureTWAdvanced);
                            obj.LEDModuleFileName = customLedModule.LEDModuleFileName;
                            featureTWAdvanced.SupportedLEDModuleTypes.Add(obj);
                        }
                    }
                }

                if (ledModuleData != null)
                {
                    selectedLedModule = ExtractLEDModule(ledModuleData, featureTWAdvanced);
                }

                // The configuration-file module is appended only when no library list exists.
                // Otherwise the list holds just the placeholder and the library modules.
                if (TWLEDModuleBL.Instance.LEDModuleList == null)
                {
                    if (selectedLedModule != null)
                        featureTWAdvanced.SupportedLEDModuleTypes.Add(selectedLedModule);
                }

                string selectedModuleTypeNameProperty = string.Empty;

                if (selectedLedModule != null)
                {
                    selectedModuleTypeNameProperty = selectedLedModule.LEDModuleName;
                }

                // IDs above 32768, other than 65535, are treated as custom and reduced in place.
                // For example, 32773 becomes 5 and is matched only against custom entries. An ID
                // of exactly 32768 takes the else branch.
                if (featureTWAdvanced.SelectedLEDModuleID != null && featureTWAdvanced.SelectedLEDModuleID.Value != 65535 && featureTWAdvanced.SelectedLEDModuleID.Value > 32768)
                {
                    //This is a Custom Module
                    //Remove 32768 to get the actual custom ID.
                    featureTWAdvanced.SelectedLEDModuleID.Value = featureTWAdvanced.SelectedLEDModuleID.Value - 32768;
                    matchingLEDModuleType = featureTWAdvanced.SupportedLEDModuleTypes.Where(x => x.LEDModuleID == featureTWAdvanced.SelectedLEDModuleID.Value && x.IsCustomType).ToList();
                }
                else
                {
                    // Covers 65535, values up to 32768 and a null ID; a null SelectedLEDModuleID
                    // matches no entry.
                    matchingLEDModuleType = featureTWAdvanced.SupportedLEDModuleTypes.Where(x => featureTWAdvanced.SelectedLEDModuleID != null && x.LEDModuleID == featureTWAdvanced.SelectedLEDModuleID.Value && x.IsCustomType == false)
                        .ToList();
                }

                // A backed-up module copy on the ECG takes precedence over both the configuration
                // file and the ID match.
                if (ecgInstance.TWLEDModuleCopy != null)
                {
                    // A copy with an empty name and ID 0 takes the name of the first list entry
                    // with ID 0, which is the placeholder when the list was built above.
                    if (string.IsNullOrEmpty(ecgInstance.TWLEDModuleCopy.LEDModuleName) && ecgInstance.TWLEDModuleCopy.LEDModuleID == 0)
                    {
                        ecgInstance.TWLEDModuleCopy.LEDModuleName = featureTWAdvanced.SupportedLEDModuleTypes.FirstOrDefault(x => x.LEDModuleID == 0).LEDModuleName;
                    }
                    // All four fields must equal the copy's fields. If no entry matches,
                    // SelectedLEDModule is left null.
                    featureTWAdvanced.SelectedLEDModule = featureTWAdvanced.SupportedLEDModuleTypes.FirstOrDefault(x => x.LEDModuleID == ecgInstance.TWLEDModuleCopy.LEDModuleID && x.LEDModuleName == ecgInstance.TWLEDModuleCopy.LEDModuleName && x.LEDModuleType == ecgInstance.TWLEDModuleCopy.LEDModuleType && x.IsCustomType == ecgInstance.TWLEDModuleCopy.IsCustomType);//Match backedup object with stored list
                }
                else if (ledModuleData != null && featureTWAdvanced.SupportedLEDModuleTypes != null && !String.IsNullOrWhiteSpace(selectedModuleTypeNameProperty))
                {
                    // The configuration-file module is chosen only when the stored ID equals its
                    // ID. This comparison happens after any custom reduction, so a stored 32773
                    // compares as 5.
                    if (featureTWAdvanced.SelectedLEDModuleID != null && featureTWAdvanced.SelectedLEDModuleID.Value == ledModuleData.LEDModuleID)
                    {
                        featureTWAdvanced.SelectedLEDModule = featureTWAdvanced.SupportedLEDModuleTypes.FirstOrDefault(x => x.LEDModuleID == ledModuleData.LEDModuleID && x.LEDModuleName == selectedModuleTypeNameProperty && x.LEDModuleType == ledModuleData.LEDModuleType);
                    }
                    else
                    {
                        UpdateSelectedLEDModule(matchingLEDModuleType, featureTWAdvanced);
                    }
                }
                else
                {
                    UpdateSelectedLEDModule(matchingLEDModuleType, featureTWAdvanced);
                }

                // A selected module whose ID type is NONE forces the stored module ID to 0.
                if (featureTWAdvanced.SelectedLEDModule != null && featureTWAdvanced.SelectedLEDModuleID != null && featureTWAdvanced.SelectedLEDModule.LEDModuleIDType == TWLEDModuleID.NONE)
                {
                    featureTWAdvanced.SelectedLEDModuleID.Value = 0;
                }

                // A fresh name property is created on every call. Its value is set only when a
                // module is selected, and its default is the placeholder text.
                featureTWAdvanced.SelectedLEDModuleTypeName = new PropertyBase<string>();

                if (featureTWAdvanced.SelectedLEDModule != null)
                {
                    featureTWAdvanced.SelectedLEDModuleTypeName.Value = featureTWAdvanced.SelectedLEDModule.LEDModuleName;
                }

                featureTWAdvanced.SelectedLEDModuleTypeName.DefaultValue = "Select existing LED Module …";
            }

            if (featureTWAdvanced != null && featureTWAdvanced.SelectedLEDModule != null && featureTWAdvanced.SelectedLEDModule.LEDModuleIDType != TWLEDModuleID.CUSTOM && featureTWAdvanced.SelectedLEDModule.LEDModuleIDType != TWLEDModuleID.NONE)
            {
                // The helper is created only for module ID types other than CUSTOM and NONE.
                // Otherwise any helper already on the feature is left untouched.
                featureTWAdvanced.TWAdvancedCalculationHelper = new TWAdvancedCalculationHelper(featureTWAdvanced, featureTWAdvanced.SelectedLEDModule);
            }

            //Calculate CCT read-only value for TW Advanced here
            if (featureTWAdvanced != null && featureTWAdvanced.SelectedLEDModule != null && featureTWAdvanced.SelectedLEDModule.LEDModuleType != TWLEDModuleType.CUSTOM && featureTWAdvanced.SelectedLEDModule.LEDModuleType != TWLEDModuleType.NONE)
            {
                // This block tests LEDModuleType, not LEDModuleIDType as the helper block does.
                // Both values start at 0 and are filled through ref.
                int warmestValue = 0, coolestValue = 0;
                GetCalculatedPhysicalWarmestValueBasedOnColorCoordinateParameters(featureTWAdvanced, ref warmestValue, ref coolestValue);
                // Each value goes through its string form into ConvertColourTemperatureValues, and
                // the result is converted back to int for the mirek fields.
                featureTWAdvanced.CalculatedphysicalWarmestValueInMirek = Convert.ToInt32(ApplicationHelper.Instance.ConvertColourTemperatureValues(warmestValue.ToString()));
                featureTWAdvanced.CalculatedphysicalCoolestValueInMirek = Convert.ToInt32(ApplicationHelper.Instance.ConvertColourTemperatureValues(coolestValue.ToString()));
            }

            // Runs even when the TW Advanced feature could not be added.
            ExtractOperatingCurrentFeatureRelatedParameters(subDevice, ecgInstance, lumConfiguration);
        }

        /// <summary>
        /// Selects the single non-ambiguous match, or a CUSTOM entry otherwise. For example, zero
        /// or two matches give the CUSTOM fallback, one match with ID 65535 also gives the
        /// fallback, and one match with ID 5 selects that entry.
        /// </summary>
        private static void UpdateSelectedLEDModule(List<TWLEDModuleBaseType> matchingLEDModuleType, FeatureTunableWhiteAdvanced featureTWAdvanced)
        {
            //If matching ID has no TWLEDModule type / matches more than one module type / has a custom module label
            if (matchingLEDModuleType.Count() == 0 ||
                (matchingLEDModuleType.Count() > 1 || matchingLEDModuleType.Count() == 1 && matchingLEDModuleType[0].LEDModuleID == 65535))
            {
                // This picks the first CUSTOM-typed entry, which is the index 0 placeholder when
                // the list was built in ExtractFeatures. It is null if no entry has that type.
                featureTWAdvanced.SelectedLEDModule = featureTWAdvanced.SupportedLEDModuleTypes.FirstOrDefault(x => x.LEDModuleType == TWLEDModuleType.CUSTOM);
            }
            else
            {
                featureTWAdvanced.SelectedLEDModule = matchingLEDModuleType[0];
            }
        }
    }
}
