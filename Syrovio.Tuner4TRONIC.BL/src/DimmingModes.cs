/*
 * Converts between the operating modes listed in an ECGDescription and a FeatureDimmingMode
 * feature, in both directions. ExtractDIMModes builds the feature. It lists each mode with the
 * places its settings live, and it picks the selected and default mode by comparing each mode's
 * settings with the current and default values of the properties they reference, after first
 * adjusting one corridor property. SetSelectedDimmingModetoSubdevice goes the other way and copies
 * the chosen mode's setting values into the matching properties of the sub-devices or the DALI
 * property list. Properties are matched by PgmName against each setting's Ref, with sub-devices
 * searched first and the DALI list second. The write-back only acts on a FeatureDimmingMode
 * already present in Features.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Syrovio.Tuner4TRONIC.DataModel;
using Syrovio.Tuner4TRONIC.DataModel.Helper;
using static Syrovio.Tuner4TRONIC.DataModel.MPCDefinitionConstants;

namespace Syrovio.Tuner4TRONIC.BL
{
    /// <summary>
    /// Class representing the dimming modes.
    /// </summary>
    public static class DimmingModes
    {
        /// <summary>
        /// Extracts the dim modes.
        /// </summary>
        /// <param name="ecgInstance">The ecg instance.</param>
        #region ExtractDIMModes

        internal static void ExtractDIMModes(ECGDescription ecgInstance)
        {
            // Extracting the Selected DIM Mode index
            var featureDimMode =
                (FeatureDimmingMode) ecgInstance.Features.AddFeature(typeof(FeatureDimmingMode), "OperatingMode");

            // When AddFeature yields null, nothing is filled in. Otherwise the mode list is built
            // first, and then the selected and default modes are worked out from the current
            // property values.
            if (featureDimMode != null)
            {
                featureDimMode.ModesCollection = GetOperatingModeList(ecgInstance);
                // This call runs UpgradeTDCFOperatingMode first, so a property value on
                // ecgInstance can change as a side effect of filling in the selection.
                featureDimMode.SelectedDimmingMode = ExtractSelectedDimmingModeValue(ecgInstance);


                featureDimMode.PgmName = "OperatingMode";
                // Programming and LockProgramming are copied from the description here.
                // SetSelectedDimmingModetoSubdevice later copies Programming back, but not
                // LockProgramming.
                featureDimMode.Programming = ecgInstance.OperatingModes.Programming;
                featureDimMode.LockProgramming = ecgInstance.OperatingModes.LockProgramming;
                featureDimMode.DeviceInterfaceTypes = ecgInstance.MetaData.InterfaceTypes;
            }
        }
        #endregion

        #region SetSelectedDimmingModetoSubdevice

        /// <summary>
        /// Sets the selected dimming modeto sub-device.
        /// </summary>
        /// <param name="ecgInstance">The ecg instance.</param>
        internal static void SetSelectedDimmingModetoSubdevice(ECGDescription ecgInstance)
        {
            // Takes the first FeatureDimmingMode in Features, such as the one added by
            // ExtractDIMModes. If there is none, nothing at all is written back.
            var featureDimMode =
                (FeatureDimmingMode) (from x in ecgInstance.Features where x is FeatureDimmingMode select x)
                .FirstOrDefault();
            if(featureDimMode != null)
            {
                // Programming is copied back even when no mode is selected or no mode name matches
                // the selection.
                ecgInstance.OperatingModes.Programming = featureDimMode.Programming;
                foreach (var modes in ecgInstance.OperatingModes.OperatingModesList)
                {
                    // Modes are matched by name against the selected value. Every mode with that
                    // name is applied in list order, so with duplicate names a later mode's values
                    // overwrite an earlier one's for shared properties.
                    if (featureDimMode.SelectedDimmingMode != null && modes.Name == featureDimMode.SelectedDimmingMode.Value)
                    {
                        foreach (var setting in modes.Settings)
                        {

                            // The property is looked up by PgmName across all sub-devices, taking
                            // the first hit in sub-device order. The DALI list is only a fallback
                            // when no sub-device holds it.
                            var matchingMPCProperty = ecgInstance.SubDevices.SelectMany(x => x.PropertyList.Where(z => z.PgmName == setting.Ref)).FirstOrDefault();

                            //If property is not found in sub-device property list then look for it in the DALI property list.
                            if (matchingMPCProperty == null)
                            {
                                if (ecgInstance.DaliProperties != null &&
                                    ecgInstance.DaliProperties.PropertyList != null && ecgInstance.DaliProperties.PropertyList.Any())
                                {
                                    matchingMPCProperty =
                                        ecgInstance.DaliProperties.PropertyList.Where(x => x.PgmName == setting.Ref).FirstOrDefault();
                                }
                            }

                            SubDevice matchingSubDevice = null;
                            bool isDALISubDevice = false;

                            // A setting whose Ref matches no property anywhere is skipped without
                            // any write.
                            if (matchingMPCProperty != null)
                            {
                                // Finds the sub-device that owns the property by name. That owner
                                // decides whether the value is written once or once per channel,
                                // and a property found only in the DALI list leaves it null.
                                matchingSubDevice = ecgInstance.SubDevices.SelectMany(x => x.PropertyList.Where(z => z.PgmName == matchingMPCProperty.PgmName), (x, y) => x).FirstOrDefault();

                                //If property is not found in property list then set flag to indicate DALI block.
                                if (matchingSubDevice == null)
                                {
                                    if (ecgInstance.DaliProperties != null &&
                                        ecgInstance.DaliProperties.PropertyList != null && ecgInstance.DaliProperties.PropertyList.Any(x=>x.PgmName == matchingMPCProperty.PgmName))
                                    {
                                        // The DALI path is taken only for a property missing from
                                        // every sub-device but present in the DALI list.
                                        isDALISubDevice = true;
                                    }
                                }

                                /// When Sub device support Multiple instace
                                if (matchingSubDevice != null && matchingSubDevice.IsMultipleInstanceSupported)
                                {
                                    // The bound is inclusive. With MaxNumberofChannelsSupported at
                                    // 2, the value is written three times, after SetInstanceValue
                                    // 0, 1 and 2. The same property object receives each write.
                                    for (int subDeviceInstance = 0; subDeviceInstance <= matchingSubDevice.MaxNumberofChannelsSupported ; subDeviceInstance++)
                                    {
                                        ecgInstance.SetInstanceValue(subDeviceInstance );
                                        UpdateMatchingMPCPropertySetValue(setting, matchingMPCProperty);
                                       }
                                }
                                /// When Dali device support Multiple instance
                                else if (isDALISubDevice && ecgInstance.DaliProperties != null &&
                                    ecgInstance.DaliProperties.IsMultipleInstanceSupported)
                                {
                                    // Uses the same inclusive range, taken from the DALI block's
                                    // own channel count.
                                    for (int daliDeviceInstance = 0; daliDeviceInstance <= ecgInstance.DaliProperties.MaxNumberofChannelsSupported; daliDeviceInstance++)
                                    {
                                        ecgInstance.SetInstanceValue(daliDeviceInstance);
                                        UpdateMatchingMPCPropertySetValue(setting, matchingMPCProperty);
                                    }
                                }
                                else
                                {
                                    // Single-instance properties, including DALI ones when the
                                    // DALI block is single-instance, are written once with the
                                    // instance set to 0.
                                    ecgInstance.SetInstanceValue(0);
                                    UpdateMatchingMPCPropertySetValue(setting, matchingMPCProperty);
                                }
                            }
                        }
                    }
                }

            }
        }
        #endregion

        #region UpdateMatchingMPCPropertySetValue

        /// <summary>
        /// Updates the MPC property set value.
        /// </summary>
        /// <param name="setting">The setting.</param>
        /// <param name="matchingMPCProperty">The Matching MPC property.</param>
        private static void UpdateMatchingMPCPropertySetValue(MPCModeSetting setting, MPCProperty matchingMPCProperty)
        {
            // Only the first format present is set, checked in the order Scale, Enum, EnumValues.
            // A property with none of the three is left unchanged.
            if (matchingMPCProperty != null)
            {
                // Scale takes the setting value as it is. The two enum formats convert it with
                // Convert.ToByte, which throws when the value is not a number or lies outside 0 to
                // 255.
                if(matchingMPCProperty.Format.Scale != null)
                    matchingMPCProperty.Format.Scale.SetValue = setting.Value;
                
                else if(matchingMPCProperty.Format.Enum != null)
                    matchingMPCProperty.Format.Enum.SetValue= Convert.ToByte(setting.Value);
                else if(matchingMPCProperty.Format.EnumValues != null)
                    matchingMPCProperty.Format.EnumValues.SetValue = Convert.ToByte(setting.Value);
            }
        }

        #endregion
        #region ExtractSelectedDimmingModeIndex
        /// <summary>
        /// Extracts the selected dimming mode value.
        /// </summary>
        /// <param name="ecgInstance">The ecg instance.</param>
        /// <returns>The selected and default operating mode.</returns>
        private static PropertyBase<string> ExtractSelectedDimmingModeValue(ECGDescription ecgInstance)
        {
            // Both stay empty when no mode matches, so the returned Value or DefaultValue can be
            // an empty string.
            string defaultOperatingMode = string.Empty;
            string selectedOperatingMode = string.Empty;

            // This must run before the matching loop, because it can change the operative-enabled
            // value that the modes are compared against.
            UpgradeTDCFOperatingMode(ecgInstance);

            // Each call fills a ref only while it is still empty. The first matching mode in list
            // order therefore wins, for the selected and the default mode separately.
            foreach (var mode in ecgInstance.OperatingModes.OperatingModesList)
            {
                ExtractOperatingModePropertyValues(ecgInstance, ref defaultOperatingMode, ref selectedOperatingMode, mode);

            }

            // Value names the mode that matches the current set values, and DefaultValue names the
            // mode that matches the properties' defaults.
            var operatingMode = new PropertyBase<string>("OperatingMode", "OPMode");

            operatingMode.Value = selectedOperatingMode;
            operatingMode.DefaultValue = defaultOperatingMode;

            return operatingMode;
        }
        #endregion
        #region UpgradeTDCFOPMode
        /// <summary>
        /// Upgrades the TDCF operating mode.
        /// </summary>
        /// <param name="ecgInstance">The ecg instance.</param>
        private static void UpgradeTDCFOperatingMode(ECGDescription ecgInstance)
        {
            //Get sub-device TDiCoridoor

            SubDevice tDCDiCoridoorSubDevice = ecgInstance.SubDevices.FirstOrDefault(x => x.PgmName == "TDiCorridor-1");

            // Nothing changes unless the description has a sub-device named TDiCorridor-1.
            if (tDCDiCoridoorSubDevice != null)
            {
                MPCTouchDIM tDCFCommondMPCProperties = new MPCTouchDIM("TDiCorridor-1");

                // The property name comes from MPCTouchDIM for this sub-device, and only this
                // sub-device's property list is searched.
                MPCProperty operativeEnabled = tDCDiCoridoorSubDevice.PropertyList.FirstOrDefault(x => x.PgmName == tDCFCommondMPCProperties.TdControlOperativeEnabled);
                //Step1 Find TDiCorridor Operative Enabled in Operating mode

                if (ecgInstance.OperatingModes != null && ecgInstance.OperatingModes.OperatingModesList != null && ecgInstance.OperatingModes.OperatingModesList.Any(x => x.Settings.Any(y => y.Ref == tDCFCommondMPCProperties.TdControlOperativeEnabled))
                    && operativeEnabled != null && ecgInstance.DaliProperties != null && ecgInstance.DaliProperties.PropertyList != null)
                {
                    //Step 2 find TDC control mode

                    MPCProperty tDCControlModeInBaseDeviceTypeDT6 = null;
                    //Step 2.1 Find TDC control mode DALI common product data layer
                    IDaliSettings daliSettingsMPCProperties = new MPCDaliSettings();
                    //Available in Base Device Type 
                    IDaliSettings basicDT6MPCProperties = new MPCBaseDeviceTypeDT6();

                    // The control mode is looked for in the DALI property list first, using the
                    // MPCDaliSettings name. Only if it is not there is the DALI-DT6-0 sub-device
                    // searched, using the MPCBaseDeviceTypeDT6 name.
                    SubDevice dALIDT6SubDevice = ecgInstance.SubDevices.FirstOrDefault(x => x.PgmName == "DALI-DT6-0");

                    if (ecgInstance.DaliProperties != null && ecgInstance.DaliProperties.PropertyList.Any(x => x.PgmName == daliSettingsMPCProperties.OperatingMode))
                    {
                        tDCControlModeInBaseDeviceTypeDT6 = ecgInstance.DaliProperties.PropertyList.FirstOrDefault(x => x.PgmName == daliSettingsMPCProperties.OperatingMode);
                    }

                    else if (dALIDT6SubDevice != null && dALIDT6SubDevice.PropertyList.Any(x => x.PgmName == basicDT6MPCProperties.OperatingMode))
                    {
                        tDCControlModeInBaseDeviceTypeDT6 = dALIDT6SubDevice.PropertyList.FirstOrDefault(x => x.PgmName == basicDT6MPCProperties.OperatingMode);
                    }


                    // The operative-enabled set value is forced to "0" only when all of these
                    // hold: the control mode has an EnumValues format, its set value is 129, and
                    // the operative-enabled property has a Scale format. Otherwise the description
                    // is left unchanged.
                    if (tDCControlModeInBaseDeviceTypeDT6 != null && tDCControlModeInBaseDeviceTypeDT6.Format.EnumValues != null
                        && tDCControlModeInBaseDeviceTypeDT6.Format.EnumValues.SetValue == 129 && operativeEnabled.Format.Scale != null)
                    {
                        operativeEnabled.Format.Scale.SetValue = "0";
                    }

                }
            }
        }
        #endregion
        #region ExtractOperatingModePropertyValues
        /// <summary>
        /// Extracts the operating mode property values.
        /// </summary>
        /// <param name="ecgInstance">The ecg instance.</param>
        /// <param name="defaultOperatingMode">The default operating mode.</param>
        /// <param name="selectedOperatingMode">The selected operating mode.</param>
        /// <param name="mode">The mode.</param>
        private static void ExtractOperatingModePropertyValues(ECGDescription ecgInstance,ref string defaultOperatingMode, ref string selectedOperatingMode, MPCMode mode)
        {
            // Both flags start true and are cleared by any mismatch. A mode with no settings
            // therefore matches both the current and the default state.
            bool isOperatingMode = true;
            bool isDefaultOperatingMode = true;
            foreach (MPCModeSetting setting in mode.Settings)
            {
                /// Get matching subdevice properties reference in operating mode setting list 
                MPCProperty currentProperty =
                                                    ecgInstance.SubDevices.SelectMany(x => x.PropertyList.Where(z => z.PgmName == setting.Ref)).FirstOrDefault();

                // A property found in a sub-device is used, and the DALI list is not consulted for
                // this setting. A property with none of the three formats leaves both flags as
                // they are.
                if (currentProperty != null)
                {
                    // Scale values are compared directly with the setting value. The enum formats
                    // are first resolved through MPCFormatResolver and then compared as integers,
                    // and Convert.ToInt32 throws on non-numeric setting values.
                    if (currentProperty.Format.Scale != null)
                    {
                        if (isOperatingMode && currentProperty.Format.Scale.SetValue != setting.Value)
                        {
                            isOperatingMode = false;
                        }
                        if (isDefaultOperatingMode && currentProperty.Format.Scale.Default != setting.Value)
                        {
                            isDefaultOperatingMode = false;
                        }
                    }
                    else if (currentProperty.Format.Enum != null)
                    {
                        MPCFormatResolver.EnumResult resultEnum = MPCFormatResolver.ResolveEnum(
                            currentProperty.Format.Enum);
                        if (isOperatingMode && resultEnum.SetValue != Convert.ToInt32(setting.Value))
                        {
                            isOperatingMode = false;
                        }
                        if (isDefaultOperatingMode && resultEnum.DefaultValue != Convert.ToInt32(setting.Value))
                        {
                            isDefaultOperatingMode = false;
                        }
                    }
                    else if (currentProperty.Format.EnumValues != null)
                    {
                        MPCFormatResolver.EnumValuesResult resultEnumValues = MPCFormatResolver.ResolveEnumValues(
                            currentProperty.Format.EnumValues, string.Empty, string.Empty);
                        if (isOperatingMode && resultEnumValues.SetValue != Convert.ToInt32(setting.Value))
                        {
                            isOperatingMode = false;
                        }
                        if (isDefaultOperatingMode && resultEnumValues.DefaultValue != Convert.ToInt32(setting.Value))
                        {
                            isDefaultOperatingMode = false;
                        }
                    }
                }

                /// If matching mpc property is not found in sub device list then look for this setting in DALI list
                else
                {
                    // A setting whose Ref is found in neither the sub-devices nor the DALI list,
                    // or any setting when there is no DALI list, rules the mode out as both
                    // selected and default.
                    if (ecgInstance.DaliProperties != null && ecgInstance.DaliProperties.PropertyList != null)
                    {
                        var daliProperties = ecgInstance.DaliProperties.PropertyList.Where(x => x.PgmName == setting.Ref).FirstOrDefault();
                        if (daliProperties != null)
                        {
                            if (daliProperties.Format.Scale != null)
                            {
                                if (isOperatingMode && daliProperties.Format.Scale.SetValue != setting.Value)
                                {
                                    isOperatingMode = false;
                                }
                                if (isDefaultOperatingMode && daliProperties.Format.Scale.Default != setting.Value)
                                {
                                    isDefaultOperatingMode = false;
                                }
                            }
                            else if (daliProperties.Format.Enum != null)
                            {
                                MPCFormatResolver.EnumResult resultEnum = MPCFormatResolver.ResolveEnum(
                                    daliProperties.Format.Enum);
                                if (isOperatingMode && resultEnum.SetValue != Convert.ToInt32(setting.Value))
                                {
                                    isOperatingMode = false;
                                }
                                if (isDefaultOperatingMode && resultEnum.DefaultValue != Convert.ToInt32(setting.Value))
                                {
                                    isDefaultOperatingMode = false;
                                }
                            }
                            else if (daliProperties.Format.EnumValues != null)
                            {
                                MPCFormatResolver.EnumValuesResult resultEnumValues = MPCFormatResolver.ResolveEnumValues(
                                    daliProperties.Format.EnumValues, string.Empty, string.Empty);
                                if (isOperatingMode && resultEnumValues.SetValue != Convert.ToInt32(setting.Value))
                                {
                                    isOperatingMode = false;
                                }
                                if (isDefaultOperatingMode && resultEnumValues.DefaultValue != Convert.ToInt32(setting.Value))
                                {
                                    isDefaultOperatingMode = false;
                                }
                            }
                        }
                        else
                        {
                            isOperatingMode = false;
                            isDefaultOperatingMode = false;
                        }
                    }
                    else
                    {
                        isOperatingMode = false;
                        isDefaultOperatingMode = false;
                    }
                }

                // Stops early once both flags are false, since neither flag can become true again.
                if (isOperatingMode == false && isDefaultOperatingMode == false)
                {
                    break;
                }
            }
            // Example: a mode with setting X = "1", where X has set value "1" and default "0",
            // becomes the selected mode if none was chosen earlier, but not the default. A later
            // mode with X = "0" can then become the default.
            if (isOperatingMode && string.IsNullOrEmpty(selectedOperatingMode))
            {
                selectedOperatingMode = mode.Name;
            }
            if (isDefaultOperatingMode && string.IsNullOrEmpty(defaultOperatingMode))
            {
                defaultOperatingMode = mode.Name;
            }
        }
        #endregion
        #region GetOperatingModes

        /// <summary>
        /// Builds one CustomDimmingModes entry per operating mode. Each entry holds the mode name,
        /// its settings, its Modules, whether every setting was found, and the owner names of the
        /// settings that were found.
        /// </summary>
        private static List<CustomDimmingModes<string, List<MPCModeSetting>, List<MPCModeSetting>, bool, List<string>>> GetOperatingModeList(ECGDescription ecgInstance)
        {
            List<CustomDimmingModes<string, List<MPCModeSetting>, List<MPCModeSetting>, bool, List<string>>> DimList = new List<CustomDimmingModes<string, List<MPCModeSetting>, List<MPCModeSetting>, bool, List<string>>>();


            foreach (var mode in ecgInstance.OperatingModes.OperatingModesList)
            {
                List<string> settingList = new List<string> ();
                List<MPCModeSetting> settingNameList = new List<MPCModeSetting>();
                List<bool> isotherFound = new List<bool>();
                foreach (MPCModeSetting setting in mode.Settings)
                {
                    settingNameList.Add(setting);
                    // A sub-device match takes priority over the DALI list. The owner recorded is
                    // the first sub-device whose property list holds the Ref.
                    if (ecgInstance.SubDevices.SelectMany(x => x.PropertyList.Where(z => z.PgmName == setting.Ref)).FirstOrDefault() != null)
                    {
                        string settingName = ecgInstance.SubDevices.Where(y => y.PropertyList.Any(z => z.PgmName == setting.Ref)).FirstOrDefault().PgmName;
                        settingList.Add(settingName);
                        isotherFound.Add(true);
                    }
                    else if (ecgInstance.DaliProperties != null && ecgInstance.DaliProperties.PropertyList != null)
                    {
                        if (ecgInstance.DaliProperties.PropertyList.Where(x => x.PgmName == setting.Ref).FirstOrDefault() != null)
                        {
                            // Settings found in the DALI list are recorded under the fixed label
                            // DALIProperty instead of a sub-device name.
                            settingList.Add("DALIProperty");
                            isotherFound.Add(true);
                        }

                        else
                        {
                            // A setting found nowhere adds nothing to settingList. That list can
                            // then be shorter than the settings, and its entries no longer line up
                            // with the settings by index.
                            isotherFound.Add(false);
                        }
                    }
                    else
                    {
                        isotherFound.Add(false);
                    }

                }

                // The flag is true only when every setting was found. For a mode with no settings,
                // Any finds no false entry, so the flag is true.
                DimList.Add(new CustomDimmingModes<string, List<MPCModeSetting>, List<MPCModeSetting>, bool, List<string>>(mode.Name, settingNameList, mode.Modules, isotherFound.Any(x => x == false) ? false : true, settingList));


            }
            return DimList;
        }
        #endregion
    }
}
