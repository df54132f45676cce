/*
 * Maps an operating-current configuration subdevice to the ECG's feature objects and back again.
 * ExtractFeatures reads scaled subdevice properties into a FeatureOperatingCurrent. It can also
 * add a FeaturePWMDimming, and for "OTConfig-0" a FeatureOEM that is kept in step with the
 * luminaire's OEM metadata. UpdateSubdeviceFromFeatures later writes the feature values into the
 * matching property scales' SetValue, encrypts the OEM pin and mirrors the nominal current into an
 * "NFC3" subdevice when one exists. The interface type picked during extraction from LEDSetVersion
 * (LEDSet2, fixed current or LEDSet) decides which properties are read and which branch writes
 * them back. IOTConfig supplies the property names, and its Subdevicename string selects the
 * branches that apply to a single variant.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Syrovio.Encryptor;
using Syrovio.Tuner4TRONIC.Common;
using Syrovio.Tuner4TRONIC.DataModel;
using static Syrovio.Tuner4TRONIC.DataModel.MPCDefinitionConstants;
using Syrovio.Tuner4TRONIC.Resources;

namespace Syrovio.Tuner4TRONIC.BL
{
    /// <summary>
    /// SubDevice for OTConfig-x, CsmCmdBit0, CsmCmdBit1
    /// </summary>
    public static class OTConfig
    {
        /// <summary>
        /// Add features from subdecices to the device configuration
        /// </summary>
        /// <param name="subDevice">Subdevice object</param>
        /// <param name="ecgInstance">instance of ECG object</param>

        internal static void ExtractFeatures(SubDevice subDevice, ECGDescription ecgInstance, IOTConfig otconfig, ILuminaire lumConfiguration)
        {
            // Both features are looked up by type first; the dimming-mode feature may be null, and
            // it is only used as an argument when the operating-current feature has to be created.
            FeatureOperatingCurrent featureOperatingCurrent = (FeatureOperatingCurrent)ecgInstance.Features.GetFeature(typeof(FeatureOperatingCurrent));
            FeatureDimmingMode featureDimmingMode = (FeatureDimmingMode)ecgInstance.Features.GetFeature(typeof(FeatureDimmingMode));

            if (featureOperatingCurrent == null)
            {

                featureOperatingCurrent = (FeatureOperatingCurrent)ecgInstance.Features.AddFeature(typeof(FeatureOperatingCurrent), featureDimmingMode, subDevice.PgmName);
            }

            // All copying from here on reads the subdevice's programming flags and properties;
            // with a null subdevice nothing more happens to the feature.
            if (subDevice != null)
            {
                featureOperatingCurrent.Programming = subDevice.Programming;
                featureOperatingCurrent.Locakable = subDevice.Lockable;
                featureOperatingCurrent.PgmName = subDevice.PgmName;
                featureOperatingCurrent.LockProgramming = subDevice.LockProgramming;

                // The interface extraction must run first: it sets InterfaceType and LedSet2Mode,
                // and can downgrade the type to FixedCurrent, which decides the write-back branch
                // in UpdateSubdeviceFromFeatures. The three calls after it read independent
                // properties.
                ExtractOperatingCurrentBasedOnInterface(subDevice, ecgInstance, featureOperatingCurrent, otconfig);

                ExtractPhysicalMinLevelParameters(subDevice, ecgInstance, featureOperatingCurrent, otconfig);

                ExtractSoftSwitchOff(subDevice, featureOperatingCurrent, otconfig);

                ExtractDimmingFeature(subDevice, ecgInstance, featureOperatingCurrent, otconfig);

                // Interface types come from the device metadata rather than from the subdevice, so
                // they are copied after the subdevice-specific extraction.
                featureOperatingCurrent.DeviceInterfaceTypes = ecgInstance.MetaData.InterfaceTypes;

                // The OEM code feature exists only for the "OTConfig-0" variant, matching the
                // password write-back in UpdateSubdeviceFromFeatures.
                if (otconfig.Subdevicename == "OTConfig-0")
                {
                    FeatureOEM featureOEM = (FeatureOEM)ecgInstance.Features.AddFeature(typeof(FeatureOEM), subDevice.PgmName);

                    if (featureOEM != null)
                    {
                        featureOEM.Programming = subDevice.Programming;
                        featureOEM.PgmName = subDevice.PgmName;
                      
                       // The OEM code is the password property resolved as a string through its
                       // scale, so it holds whatever the device currently reports.
                       featureOEM.Code =  MPCPropertyMapper.GetScaleResolvedProperty<string>(subDevice, otconfig.Password);

                        //set OEM code (partial lock) programming value from the Luminaire. 
                        if (lumConfiguration.MetaData.OEM == null)
                        {
                            // A luminaire without OEM data gets one with code "0000", so the code
                            // comparison below and the ToBeProgrammed assignment always have an
                            // object to work on.
                            lumConfiguration.MetaData.OEM = new OEM();
                            lumConfiguration.MetaData.OEM.Code = "0000";
                        }

                        // A device code that is empty, "0000" or "0" is kept as read. Any other
                        // device code is replaced by the luminaire's stored code, as long as that
                        // stored code is not null. For example, a device code "1234" with a
                        // luminaire code "5678" leaves the feature showing "5678".
                        if (lumConfiguration.MetaData.OEM.Code != null && (string.IsNullOrEmpty(featureOEM.Code.Value) == false)
                            && featureOEM.Code.Value != "0000" && featureOEM.Code.Value != "0")
                        {
                            featureOEM.Code.Value = lumConfiguration.MetaData.OEM.Code;
                        }


                        // The luminaire's OEM programming flag follows the subdevice's flag on
                        // every extraction.
                        lumConfiguration.MetaData.OEM.ToBeProgrammed = subDevice.Programming;


                        // Only subdevices that are either protected by or writeable through the
                        // PWD take part in the partial-lock list.
                        List<SubDevice> subdevicesList = ecgInstance.SubDevices.Where(x => x.PWDProtected
                                           == PWDProtected.IsProtectedByPWD ||
                                           x.PWDProtected
                                           == PWDProtected.IsWriteableByPWD).ToList();

                        List<Tuple<string, int>> listFeatureAndLockOrder = new List<Tuple<string, int>>();

                        foreach (SubDevice feature in subdevicesList)
                        {
                            // A subdevice can map to several feature names in
                            // SubdeviceFeatureNameList; each mapping adds one entry, and a
                            // subdevice with no mapping adds nothing.
                            var foundMappings = DataModelHelper.Instance.SubdeviceFeatureNameList.Where(x => x.SubdeviceName == feature.PgmName).ToList();

                            foreach (var foundMapping in foundMappings)
                            {
                                listFeatureAndLockOrder.Add(
                                    new Tuple<string,int>(foundMapping.FeatureName, foundMapping.FeatureOrder));
                            }                      
                        }

                        // Entries are sorted by FeatureOrder, and OrderBy is stable, so equal
                        // orders keep their collection order. For example, (Current, 2), (Dim, 1)
                        // and (Tune, 2) give Dim, Current, Tune.
                        List<string> listFeatureAndLock =
                            listFeatureAndLockOrder.OrderBy(x => x.Item2).Select(x => x.Item1).ToList();

                        featureOEM.FeatureAndLock = listFeatureAndLock;
                        // SelectedPartial is recreated on each extraction with empty names and
                        // then seeded from the luminaire's LockPartial;
                        // UpdateSubdeviceFromFeatures copies it back to the luminaire.
                        featureOEM.SelectedPartial = new PropertyBase<bool>(string.Empty, string.Empty);
                        featureOEM.SelectedPartial.Value = lumConfiguration.MetaData.OEM.LockPartial;
                    }
                }
            }
        }

        /// <summary>
        /// Update subdevice configuration from features
        /// </summary>
        /// <param name="subDevice">Permanent configuration subdevice</param>
        /// <param name="ecgInstance">Device meta data</param>
        /// <param name="otconfig"></param>
        internal static void UpdateSubdeviceFromFeatures(SubDevice subDevice, ECGDescription ecgInstance, IOTConfig otconfig, ILuminaire lumConfiguration)
        {
            // The features are found by type; the PWM dimming feature exists only if
            // ExtractDimmingFeature added it, so it can be null.
            FeatureOperatingCurrent featureOperatingCurrent = (FeatureOperatingCurrent)ecgInstance.Features.FirstOrDefault(x => x is FeatureOperatingCurrent);
            FeaturePWMDimming featurePWMDimming = (FeaturePWMDimming)ecgInstance.Features.FirstOrDefault(x => x is FeaturePWMDimming);

            // Write-back needs both the feature and the subdevice; otherwise only the PWM and NFC3
            // steps below run.
            if (featureOperatingCurrent != null && subDevice != null)
            {
                // The feature's programming flag is pushed back so user changes decide whether
                // this subdevice gets programmed.
                subDevice.Programming = featureOperatingCurrent.Programming;

                // The branch follows the InterfaceType chosen during extraction, so each interface
                // writes back only the properties it read.
                if (featureOperatingCurrent.InterfaceType == OperatingInterfaceType.LedSetInterface)
                {               
                    var scaleProtection = subDevice.PropertyList.FirstOrDefault(x => x.PgmName == otconfig.CsmCmdBit1);
                    
                    if (scaleProtection != null && featureOperatingCurrent.LedSetProtectionEnabled != null)
                    {
                        // Each scaled value is stored as feature value divided by the scale
                        // Multiplier and formatted with the invariant culture; a zero Multiplier
                        // writes "0" instead of dividing. For example, 700 with Multiplier 2
                        // writes "350".
                        decimal converter = (scaleProtection.Format.Scale.Multiplier == 0) ? 0 : featureOperatingCurrent.LedSetProtectionEnabled.Value / scaleProtection.Format.Scale.Multiplier;
                        scaleProtection.Format.Scale.SetValue = converter.ToString(CultureInfo.InvariantCulture);
                    }

                    // For LEDSet the maximum operating current goes back into the
                    // CsmNominalCurrent property, the same property ExtractOperatingCurrent read
                    // it from.
                    var scaleNominal = subDevice.PropertyList.FirstOrDefault(x => x.PgmName == otconfig.CsmNominalCurrent);

                    if (scaleNominal != null && featureOperatingCurrent.MaxOperatingCurrent != null)
                    {
                        decimal converter = (scaleNominal.Format.Scale.Multiplier == 0) ? 0 : featureOperatingCurrent.MaxOperatingCurrent.Value / scaleNominal.Format.Scale.Multiplier;
                        scaleNominal.Format.Scale.SetValue = converter.ToString(CultureInfo.InvariantCulture);
                    }
                }
                else if (featureOperatingCurrent.MaxOperatingCurrent != null && featureOperatingCurrent.InterfaceType == OperatingInterfaceType.FixedCurrent)
                {
                    var scaleNominal = subDevice.PropertyList.FirstOrDefault(x => x.PgmName == otconfig.CsmNominalCurrent);
                    if (scaleNominal != null)
                    {
                        decimal converter = (scaleNominal.Format.Scale.Multiplier == 0) ? 0 : featureOperatingCurrent.MaxOperatingCurrent.Value / scaleNominal.Format.Scale.Multiplier;
                        scaleNominal.Format.Scale.SetValue = converter.ToString(CultureInfo.InvariantCulture);
                    }
                }                
                else
                {
                    // This branch covers LEDSet2 and any other interface type; the mode bit goes
                    // to CsmCmdBit0 using the same Multiplier division.
                    var scaleLEDSet2Mode = subDevice.PropertyList.FirstOrDefault(x => x.PgmName == otconfig.CsmCmdBit0);

                    if (scaleLEDSet2Mode != null && featureOperatingCurrent.LedSet2Mode != null)
                    {
                        decimal converter = (scaleLEDSet2Mode.Format.Scale.Multiplier == 0) ? 0 : featureOperatingCurrent.LedSet2Mode.Value / scaleLEDSet2Mode.Format.Scale.Multiplier;
                        scaleLEDSet2Mode.Format.Scale.SetValue = converter.ToString(CultureInfo.InvariantCulture);
                    }

                    var scaleNominal = subDevice.PropertyList.FirstOrDefault(x => x.PgmName == otconfig.CsmNominalCurrent);

                    if (scaleNominal != null && featureOperatingCurrent.MaxOperatingCurrent != null)
                    {
                        decimal converter = (scaleNominal.Format.Scale.Multiplier == 0) ? 0 : featureOperatingCurrent.MaxOperatingCurrent.Value / scaleNominal.Format.Scale.Multiplier;
                        scaleNominal.Format.Scale.SetValue = converter.ToString(CultureInfo.InvariantCulture);
                    }

                    // For "OTConfig-1" and "OTConfig-2" the same LedSet2Mode value is also written
                    // into the CsmCmdBit1 property, so both command bits carry the mode.
                    if (otconfig.Subdevicename == "OTConfig-1" || otconfig.Subdevicename == "OTConfig-2")
                    {
                        var scaleLEDSet2Mode1 = subDevice.PropertyList.FirstOrDefault(x => x.PgmName == otconfig.CsmCmdBit1);

                        if (scaleLEDSet2Mode1 != null && featureOperatingCurrent.LedSet2Mode != null)
                        {
                            decimal converter1 = (scaleLEDSet2Mode1.Format.Scale.Multiplier == 0) ? 0 : featureOperatingCurrent.LedSet2Mode.Value / scaleLEDSet2Mode1.Format.Scale.Multiplier;

                            scaleLEDSet2Mode1.Format.Scale.SetValue = converter1.ToString(CultureInfo.InvariantCulture);
                        }

                        // SoftSwitchOffSupported is true only for those two variants and only when
                        // the property had a non-degenerate range, so other variants never write
                        // it.
                        if (featureOperatingCurrent.SoftSwitchOffSupported)
                        {
                            var scaleSoftSwitchOff = subDevice.PropertyList.FirstOrDefault(x => x.PgmName == otconfig.CsmSoftSwitchOff);

                            if (scaleSoftSwitchOff != null && featureOperatingCurrent.SoftSwitchOff != null)
                            {
                                // Unlike the other values, soft switch-off is written as its raw
                                // value, without dividing by the Multiplier.
                                scaleSoftSwitchOff.Format.Scale.SetValue =
                                        featureOperatingCurrent.SoftSwitchOff.Value.ToString(CultureInfo.InvariantCulture);
                            }
                        }
                    }

                    // TuningFactorSupported is set during extraction only when the tuning scale
                    // has a real range and neither its default nor its set value is "255".
                    if (featureOperatingCurrent.TuningFactorSupported)
                    {
                        var scaleTuning = subDevice.PropertyList.FirstOrDefault(x => x.PgmName == otconfig.CsmTuningFactor);

                        if (scaleTuning != null && featureOperatingCurrent.TuningFactor != null)
                        {
                            decimal converter = (scaleTuning.Format.Scale.Multiplier == 0) ? 0 : featureOperatingCurrent.TuningFactor.Value / scaleTuning.Format.Scale.Multiplier;
                            scaleTuning.Format.Scale.SetValue = converter.ToString(CultureInfo.InvariantCulture);
                        }
                    }
                }

                if (otconfig.Subdevicename == "OTConfig-0")
                {
                    // The OEM feature exists only if ExtractFeatures ran for this variant; without
                    // it the password property keeps its current value.
                    FeatureOEM featureOEM = (FeatureOEM)ecgInstance.Features.FirstOrDefault(x => x is FeatureOEM);
                    var scalePassword = subDevice.PropertyList.FirstOrDefault(x => x.PgmName == otconfig.Password);
                    if (featureOEM != null && featureOEM.Code != null)
                    {
                        if ((scalePassword != null) && (string.IsNullOrEmpty(featureOEM.Code.Value) == false))
                        {
                            // The code is parsed with Convert.ToUInt16, so a non-numeric code or
                            // one above 65535 throws. Only the encrypted pin is stored in the
                            // password property, never the plain code.
                            int encryptedPincode = Pin.Encrypt(Convert.ToUInt16(featureOEM.Code.Value));
                            scalePassword.Format.Scale.SetValue = encryptedPincode.ToString();
                        }
                        // The luminaire keeps the plain code and the partial-lock choice; this
                        // step relies on SelectedPartial having been created in ExtractFeatures.
                        if (lumConfiguration.MetaData.OEM != null)
                        {
                            lumConfiguration.MetaData.OEM.Code = featureOEM.Code.Value;
                            lumConfiguration.MetaData.OEM.LockPartial = featureOEM.SelectedPartial.Value;                           
                        }
                    }
                }
            }

            // Runs even when the operating-current feature is missing; the helper checks the PWM
            // feature and the subdevice name itself.
            UpdatePWMDimmingModeParameters(subDevice, featurePWMDimming);

            if (ecgInstance.SubDevices.Any(x => x.PgmName == "NFC3"))
            {
                // The NFC3 subdevice is tagged with the NFC3 interface type before the operating
                // current is copied into it.
                var nfc3Subdevice = ecgInstance.SubDevices.FirstOrDefault(x => x.PgmName == "NFC3");                
                nfc3Subdevice.SetIntefaceType(ApplicationConstants.ProgInterfaceType.NFC3);
                // This must follow the nominal-current write-back above, because it copies the
                // freshly written SetValue string.
                UpdateOperatingCurrentInNFC3Subdevice(subDevice, otconfig, nfc3Subdevice);
            }
        }

        private static void UpdatePWMDimmingModeParameters(SubDevice subDevice, FeaturePWMDimming featurePWMDimming)
        {
            // Unlike the other variant checks, this one tests the subdevice's own PgmName rather
            // than otconfig.Subdevicename.
            if ((subDevice.PgmName == "OTConfig-3") && (featurePWMDimming != null))
            {
                // The PWM property names come from MPCPWMDimmingModesOTConfig, the same source
                // ExtractDimmingFeature uses, so read and write address the same property.
                IPWMDimmingModes pwmDimmingModesforOTConfig = new MPCPWMDimmingModesOTConfig();

                var scalePWMThreshold = subDevice.PropertyList.FirstOrDefault(x => x.PgmName == pwmDimmingModesforOTConfig.PWMThreshold);
                if (scalePWMThreshold != null && scalePWMThreshold.Format != null && scalePWMThreshold.Format.Scale != null)
                {
                    // The PWM threshold is written as its raw value, with no Multiplier division;
                    // only PWMThreshold is written back, not the analog dimming threshold.
                    scalePWMThreshold.Format.Scale.SetValue = featurePWMDimming.PWMThreshold.Value.ToString(CultureInfo.InvariantCulture);
                }
            }
        }

        /// <summary>
        /// Extract common current parameters from subdevice
        /// </summary>
        /// <param name="subDevice"></param>
        /// <param name="featureOperatingCurrent"></param>
        /// <param name="otconfig"></param>
        static void ExtractCommonCurrentParameters(SubDevice subDevice, FeatureOperatingCurrent featureOperatingCurrent, IOTConfig otconfig)
        {
            // MaxOperatingCurrent is read from CsmNominalCurrent and RatedNominalCurrent from
            // CsmMinimumNominalCurrent; a missing property leaves that feature value as it was.
            ExtractOperatingCurrent(subDevice, featureOperatingCurrent, otconfig);
            ExtractNominalRatedCurrent(subDevice, featureOperatingCurrent, otconfig);
        }

        private static void ExtractLedProtectionEnabled(SubDevice subDevice, FeatureOperatingCurrent featureOperatingCurrent, IOTConfig otconfig)
        {
            // Reads the protection bit from CsmCmdBit1; the LEDSet write-back stores it into the
            // same property.
            MPCProperty csmCmdBit1 = MPCPropertyMapper.GetProperty(subDevice, otconfig.CsmCmdBit1);

            if (csmCmdBit1 != null)
            {
                featureOperatingCurrent.LedSetProtectionEnabled = MPCFormatResolver.ResolveScale<int>(csmCmdBit1.Format.Scale, subDevice.PgmName, csmCmdBit1.PgmName);
            }
        }

        private static void ExtractNominalRatedCurrent(SubDevice subDevice, FeatureOperatingCurrent featureOperatingCurrent, IOTConfig iotconfig)
        {
            // The rated nominal current comes from the minimum-nominal-current property name and
            // is never written back by this class.
            MPCProperty csmNominalCurrent = MPCPropertyMapper.GetProperty(subDevice, iotconfig.CsmMinimumNominalCurrent);

            if (csmNominalCurrent != null)
            {
                featureOperatingCurrent.RatedNominalCurrent = MPCFormatResolver.ResolveScale<int>(csmNominalCurrent.Format.Scale, subDevice.PgmName, csmNominalCurrent.PgmName);
            }
        }

        private static void ExtractOperatingCurrent(SubDevice subDevice, FeatureOperatingCurrent featureOperatingCurrent, IOTConfig iotconfig)
        {
            MPCProperty csmNominalCurrent = MPCPropertyMapper.GetProperty(subDevice, iotconfig.CsmNominalCurrent);

            if (csmNominalCurrent != null)
            {
                // The value is resolved as an int through the property's scale;
                // UpdateSubdeviceFromFeatures reverses this by dividing by the Multiplier.
                featureOperatingCurrent.MaxOperatingCurrent = MPCFormatResolver.ResolveScale<int>(csmNominalCurrent.Format.Scale, subDevice.PgmName, csmNominalCurrent.PgmName);
            }
        }

        /// <summary>
        /// Extract Operating Current based on the interface 
        /// </summary>
        /// <param name="subDevice"></param>
        /// <param name="ecgInstance"></param>
        /// <param name="featureOperatingCurrent"></param>
        /// <param name="otconfig"></param>
        private static void ExtractOperatingCurrentBasedOnInterface(SubDevice subDevice, ECGDescription ecgInstance, FeatureOperatingCurrent featureOperatingCurrent, IOTConfig otconfig)
        {


            // LEDSetVersion is compared case-insensitively with the configured LEDSet2 name. Only
            // the exact string "0" means fixed current, and any other value, including null, falls
            // to the LEDSet interface.
            if (String.Compare(ecgInstance.MetaData.LEDSetVersion, otconfig.CsmInterfaceLEDSet2, StringComparison.OrdinalIgnoreCase) == 0)
            {
                featureOperatingCurrent.InterfaceType = OperatingInterfaceType.LEDSet2;
                MapLEDSet2ParmetersFromSubdevice(subDevice, ecgInstance, featureOperatingCurrent, otconfig);
            }
            else if (ecgInstance.MetaData.LEDSetVersion == "0")
            {
                featureOperatingCurrent.InterfaceType = OperatingInterfaceType.FixedCurrent;
                MapFixedCurrentParmetersFromSubdevice(subDevice, ecgInstance, featureOperatingCurrent, otconfig);
            }           
            else
            {
                featureOperatingCurrent.InterfaceType = OperatingInterfaceType.LedSetInterface;
                MapLEDSetParmetersFromSubdevice(subDevice, ecgInstance, featureOperatingCurrent, otconfig);
            }
        }

        /// <summary>
        /// Extract Operating Mode from Subdevice 
        /// </summary>
        /// <param name="subDevice"></param>
        /// <param name="featureOperatingCurrent"></param>
        /// <param name="otconfig"></param>
        private static void ExtractOperatingMode(SubDevice subDevice, FeatureOperatingCurrent featureOperatingCurrent, IOTConfig otconfig, ECGDescription ecgInstance)
        {
            // The "OpsCur-0" variant reads only CsmCmdBit0, and only when its Min and Max differ.
            // A value of 1 gives mode 1, and any other value gives mode 0; no default is copied
            // and the interface type is never downgraded.
            if(otconfig.Subdevicename == "OpsCur-0")
            {
                MPCProperty csmCmdBit0 = MPCPropertyMapper.GetProperty(subDevice, otconfig.CsmCmdBit0);
                PropertyBase<int> CmdLed2Bit = (csmCmdBit0 == null) ? null : MPCFormatResolver.ResolveScale<int>(csmCmdBit0.Format.Scale, subDevice.PgmName, csmCmdBit0.PgmName);

                if (CmdLed2Bit != null && !((CmdLed2Bit.MinValue == CmdLed2Bit.MaxValue)))
                {
                    if (CmdLed2Bit != null && (CmdLed2Bit.Value == 1))
                    {
                        featureOperatingCurrent.LedSet2Mode = new PropertyBase<int>(subDevice.PgmName, otconfig.CsmCmdBit0);
                        featureOperatingCurrent.LedSet2Mode.Value = 1;
                    }
                    else
                    {
                        featureOperatingCurrent.LedSet2Mode = new PropertyBase<int>(subDevice.PgmName, otconfig.CsmCmdBit0);
                        featureOperatingCurrent.LedSet2Mode.Value = 0;
                    }
                }
            }
            else
            {
                // The other variants look up both command bits, but only CsmCmdBit0 decides the
                // mode here.
                MPCProperty csmCmdBit0 = MPCPropertyMapper.GetProperty(subDevice, otconfig.CsmCmdBit0);
                MPCProperty csmCmdBit1 = MPCPropertyMapper.GetProperty(subDevice, otconfig.CsmCmdBit1);

                if (csmCmdBit0 != null)
                {
                    PropertyBase<int> CmdLed2Bit = MPCFormatResolver.ResolveScale<int>(csmCmdBit0.Format.Scale, subDevice.PgmName, csmCmdBit0.PgmName);

                    // The bit is ignored only when default, Min and Max are all equal; a bit fixed
                    // at one value but with a different default is still processed.
                    if (!((CmdLed2Bit.DefaultValue == CmdLed2Bit.MinValue)
                        && (CmdLed2Bit.MinValue == CmdLed2Bit.MaxValue)))
                    {
                        // "OTConfig-0" copies the bit's DefaultValue unchanged, while the variants
                        // below reduce the default to 1 or 0.
                        if ((otconfig.Subdevicename == "OTConfig-0") && CmdLed2Bit != null)
                        {
                            if (CmdLed2Bit.Value == 1)
                            {
                                featureOperatingCurrent.LedSet2Mode = new PropertyBase<int>(subDevice.PgmName, otconfig.CsmCmdBit0);
                                featureOperatingCurrent.LedSet2Mode.DefaultValue = CmdLed2Bit.DefaultValue;
                                featureOperatingCurrent.LedSet2Mode.Value = 1;
                            }
                            else
                            {
                                featureOperatingCurrent.LedSet2Mode = new PropertyBase<int>(subDevice.PgmName, otconfig.CsmCmdBit0);
                                featureOperatingCurrent.LedSet2Mode.DefaultValue = CmdLed2Bit.DefaultValue;
                                featureOperatingCurrent.LedSet2Mode.Value = 0;
                            }
                        }

                        // For these variants both the value and the default collapse to 1 when the
                        // bit reads 1, and to 0 otherwise. For example, a value of 2 becomes mode
                        // 0.
                        if ((otconfig.Subdevicename == "OTConfig-1" || otconfig.Subdevicename == "OTConfig-2" 
                            || otconfig.Subdevicename == "PwmConfig-0" ) 
                            || otconfig.Subdevicename == "OTConfig-3")
                        {
                             featureOperatingCurrent.LedSet2Mode = new PropertyBase<int>(subDevice.PgmName, otconfig.CsmCmdBit0);


                            if (CmdLed2Bit != null  && CmdLed2Bit.Value == 1)
                            {
                                featureOperatingCurrent.LedSet2Mode.Value = 1;
                            }
                            else
                            {
                                featureOperatingCurrent.LedSet2Mode.Value = 0;
                            }

                            if (CmdLed2Bit != null && CmdLed2Bit.DefaultValue == 1)
                            {
                                featureOperatingCurrent.LedSet2Mode.DefaultValue = 1;
                            }
                            else
                            {
                                featureOperatingCurrent.LedSet2Mode.DefaultValue = 0;
                            }
                        }
                    }
                }

                // When no mode was created (missing or fixed bit, or an unlisted variant), the
                // interface becomes FixedCurrent, so write-back takes the fixed-current branch.
                if (featureOperatingCurrent.LedSet2Mode == null)
                {
                    featureOperatingCurrent.InterfaceType = OperatingInterfaceType.FixedCurrent;
                }
            }
            

            // Update hardware port usage as soon as the mode is read. 

            if ((featureOperatingCurrent.LedSet2Mode != null) && (subDevice.HWResources != null)&& (subDevice.PgmName == "OTConfig-2"))
            {
                // A fresh GUID per call ties the resource-list update and the port-usage update
                // below to the same change.
                Guid guid =  Guid.NewGuid();
               
                // The resource list is keyed by ModelID when the device lists the LEDSet2
                // programming interface, and by GTIN otherwise.
                if ((ecgInstance.MetaData != null) && (ecgInstance.MetaData.InterfaceTypes.Contains(ApplicationConstants.ProgInterfaceType.LEDSet2)))
                {
                    HWResourceManagerBL.Instance.UpdateGUIDForHWResourceList(ecgInstance.MetaData.ModelID, guid);
                }
                else
                {
                    HWResourceManagerBL.Instance.UpdateGUIDForHWResourceList(ecgInstance.MetaData.GTIN, guid);
                }

                // The port counts as used when the mode is 1; dependent features are notified
                // through the resource manager.
                HWResourceManagerBL.Instance.UpdateHWPortUsageValueAndNotifyDependentFeatures(subDevice.PgmName, ((featureOperatingCurrent.LedSet2Mode.Value == 1) ? true : false), guid, false);
            }
        }

        /// <summary>
        /// Extract Map Physical minlevel 
        /// </summary>
        /// <param name="subDevice"></param>
        /// <param name="ecgInstance"></param>
        /// <param name="featureOperatingCurrent"></param>
        /// <param name="otconfig"></param>
        static void ExtractPhysicalMinLevelParameters(SubDevice subDevice, ECGDescription ecgInstance, FeatureOperatingCurrent featureOperatingCurrent, IOTConfig otconfig)
        {
            // "OpsCur-0" uses fixed property names, while the other variants take them from
            // otconfig.
            if(otconfig.Subdevicename == "OpsCur-0")
            { 
                // Without a RealMinimumOutputCurrent property, the physical minimum level's
                // default becomes the fixed 2DIM minimum level and IsPMLFixed is set. Only default
                // values are taken here, never current values.
                if (MPCPropertyMapper.GetProperty(subDevice, "RealMinimumOutputCurrent") == null)
                {
                    MPCProperty csmPhysicalMinLevel = MPCPropertyMapper.GetProperty(subDevice, "PhysicalMinLevel");

                    featureOperatingCurrent.PhysicalMinLevel2DIM = MPCFormatResolver.ResolveScale<double>(csmPhysicalMinLevel.Format.Scale, subDevice.PgmName, csmPhysicalMinLevel.PgmName).DefaultValue;
                    featureOperatingCurrent.IsPMLFixed = true;
                }
                else
                {
                    MPCProperty newPhysicalMaxLevel = MPCPropertyMapper.GetProperty(subDevice, "RealMinimumOutputCurrent");

                    // The minimum rated dimming level is optional in this branch and falls back to
                    // 0 when the property is absent.
                    MPCProperty csmPhysicalMinLevelAdditional = MPCPropertyMapper.GetProperty(subDevice, "MinimumRatedDimmingLevel");

                    if (newPhysicalMaxLevel != null)
                    {
                        featureOperatingCurrent.RealMinimumOutputCurrent = MPCFormatResolver.ResolveScale<double>(newPhysicalMaxLevel.Format.Scale, subDevice.PgmName, newPhysicalMaxLevel.PgmName).DefaultValue;
                        if (csmPhysicalMinLevelAdditional != null)
                        {
                            featureOperatingCurrent.MinimumRatedDimmingLevel = MPCFormatResolver.ResolveScale<double>(csmPhysicalMinLevelAdditional.Format.Scale, subDevice.PgmName, csmPhysicalMinLevelAdditional.PgmName).DefaultValue;
                        }
                        else
                        {
                            featureOperatingCurrent.MinimumRatedDimmingLevel = 0;
                        }
                    }
                }
            }
            else
            {
                MPCProperty csmPhysicalMaxLevel = MPCPropertyMapper.GetProperty(subDevice, otconfig.CsmRealMinimumOutputCurrentPgmName);

                MPCProperty csmPhysicalMinLevelAdditional = MPCPropertyMapper.GetProperty(subDevice, otconfig.CsmMinRatedDimmingLevel);

                // Outside "OpsCur-0" both properties are required; if either is missing, both
                // feature values keep their previous contents.
                if ((csmPhysicalMaxLevel != null) && (csmPhysicalMinLevelAdditional != null))
                {
                    featureOperatingCurrent.RealMinimumOutputCurrent = MPCFormatResolver.ResolveScale<double>(csmPhysicalMaxLevel.Format.Scale, subDevice.PgmName, csmPhysicalMaxLevel.PgmName).DefaultValue;
                    featureOperatingCurrent.MinimumRatedDimmingLevel = MPCFormatResolver.ResolveScale<double>(csmPhysicalMinLevelAdditional.Format.Scale, subDevice.PgmName, csmPhysicalMinLevelAdditional.PgmName).DefaultValue;
                }
            }            

        }

        /// <summary>
        /// Extract Tuning Factor from subdevice
        /// </summary>
        /// <param name="subDevice"></param>
        /// <param name="featureOperatingCurrent"></param>
        /// <param name="iotconfig"></param>
        private static void ExtractTuningFactor(SubDevice subDevice, FeatureOperatingCurrent featureOperatingCurrent, IOTConfig iotconfig)
        {
            MPCProperty csmTuningFactor = MPCPropertyMapper.GetProperty(subDevice, iotconfig.CsmTuningFactor);

            if (csmTuningFactor != null)
            {
                // A tuning property whose Max equals Min is not treated as adjustable, and
                // TuningFactorSupported is then not assigned at all.
                if (csmTuningFactor.Format.Scale.Max != csmTuningFactor.Format.Scale.Min)
                {
                    // The exact text "255" in either the default or the set value marks the tuning
                    // factor as unsupported, and no TuningFactor is read.
                    if (csmTuningFactor.Format.Scale.Default == "255" || csmTuningFactor.Format.Scale.SetValue == "255")
                    {
                        featureOperatingCurrent.TuningFactorSupported = false;
                        return;
                    }

                    featureOperatingCurrent.TuningFactorSupported = true;
                    featureOperatingCurrent.TuningFactor = MPCFormatResolver.ResolveScale<int>(csmTuningFactor.Format.Scale, subDevice.PgmName, csmTuningFactor.PgmName);
                }
            }
        }

        private static void ExtractSoftSwitchOff(SubDevice subDevice, FeatureOperatingCurrent featureOperatingCurrent, IOTConfig otconfig)
        {
            // Reset first, so every variant other than "OTConfig-1" and "OTConfig-2", and any
            // missing or fixed property, leaves soft switch-off unsupported and skipped on
            // write-back.
            featureOperatingCurrent.SoftSwitchOffSupported = false;
            if (otconfig.Subdevicename == "OTConfig-1" || otconfig.Subdevicename == "OTConfig-2")
            {
                MPCProperty csmSoftSwitchOff = MPCPropertyMapper.GetProperty(subDevice, otconfig.CsmSoftSwitchOff);

                if (csmSoftSwitchOff != null)
                {
                    if (csmSoftSwitchOff.Format.Scale.Max != csmSoftSwitchOff.Format.Scale.Min)
                    {
                        featureOperatingCurrent.SoftSwitchOffSupported = true;
                        featureOperatingCurrent.SoftSwitchOff = MPCFormatResolver.ResolveScale<int>(csmSoftSwitchOff.Format.Scale, subDevice.PgmName, csmSoftSwitchOff.PgmName);
                    }
                }
            }
        }

        private static void ExtractDimmingFeature(SubDevice subDevice, ECGDescription ecgInstance, FeatureOperatingCurrent featureOperatingCurrent, IOTConfig otconfig)
        {
            // The PWM dimming feature is created only for "OTConfig-3", and only when the PWM
            // threshold has a real Min-to-Max range.
            if (otconfig.Subdevicename == "OTConfig-3")
            {
                IPWMDimmingModes pwmDimmingModesforOTConfig = new MPCPWMDimmingModesOTConfig();

                MPCProperty csmPWMThreshold = MPCPropertyMapper.GetProperty(subDevice, pwmDimmingModesforOTConfig.PWMThreshold);
                MPCProperty csmPWMDimmingThreshold = MPCPropertyMapper.GetProperty(subDevice, pwmDimmingModesforOTConfig.AnalogDimmingThreshold);

                if (csmPWMThreshold != null && csmPWMThreshold.Format != null && csmPWMThreshold.Format.Scale != null
                    && (csmPWMThreshold.Format.Scale.Min != csmPWMThreshold.Format.Scale.Max))
                {
                    // The feature returned by AddFeature is null-checked before use; the analog
                    // dimming threshold is optional and only read when its property exists.
                    FeaturePWMDimming featurePWMDimming = (FeaturePWMDimming)ecgInstance.Features.AddFeature(typeof(FeaturePWMDimming), subDevice.PgmName);

                    if (featurePWMDimming != null)
                    {
                        featurePWMDimming.Programming = subDevice.Programming;
                        featurePWMDimming.PgmName = subDevice.PgmName;

                        featurePWMDimming.PWMThreshold =  MPCFormatResolver.ResolveScale<int>(csmPWMThreshold.Format.Scale, subDevice.PgmName, csmPWMThreshold.PgmName);              

                        if (csmPWMDimmingThreshold != null)
                        {
                            featurePWMDimming.PWMDimmingThreshold = MPCFormatResolver.ResolveScale<int>(csmPWMDimmingThreshold.Format.Scale, subDevice.PgmName, csmPWMDimmingThreshold.PgmName);                                                                   
                        }                      
                    }
                }
            }
        }        

        /// <summary>
        /// Map Parameters from SubDevice for LEDSet2 Interface
        /// </summary>
        /// <param name="subDevice"></param>
        /// <param name="ecgInstance"></param>
        /// <param name="featureOperatingCurrent"></param>
        /// <param name="iotconfig"></param>
        private static void MapLEDSet2ParmetersFromSubdevice(SubDevice subDevice, ECGDescription ecgInstance, FeatureOperatingCurrent featureOperatingCurrent, IOTConfig iotconfig)
        {
            // The mode is read first because it can switch InterfaceType to FixedCurrent; the
            // tuning factor and the currents are read regardless.
            ExtractOperatingMode(subDevice, featureOperatingCurrent, iotconfig, ecgInstance);
            ExtractTuningFactor(subDevice, featureOperatingCurrent, iotconfig);
            ExtractCommonCurrentParameters(subDevice, featureOperatingCurrent, iotconfig);
        }

        /// <summary>
        /// Map Parameter from subdevice for Fixed Current
        /// </summary>
        /// <param name="subDevice"></param>
        /// <param name="ecgInstance"></param>
        /// <param name="featureOperatingCurrent"></param>
        /// <param name="iotconfig"></param>
        private static void MapFixedCurrentParmetersFromSubdevice(SubDevice subDevice, ECGDescription ecgInstance, FeatureOperatingCurrent featureOperatingCurrent, IOTConfig iotconfig)
        {
            // Fixed-current devices read only the maximum operating current and the rated nominal
            // current.
            ExtractCommonCurrentParameters(subDevice, featureOperatingCurrent, iotconfig);
        }

        /// <summary>
        /// Map Parameters from Subdevice for LEDSet Interface
        /// </summary>
        /// <param name="subDevice"></param>
        /// <param name="ecgInstance"></param>
        /// <param name="featureOperatingCurrent"></param>
        /// <param name="iotconfig"></param>
        private static void MapLEDSetParmetersFromSubdevice(SubDevice subDevice, ECGDescription ecgInstance, FeatureOperatingCurrent featureOperatingCurrent, IOTConfig iotconfig)
        {
            // LEDSet devices add the protection bit to the two common current values.
            ExtractLedProtectionEnabled(subDevice, featureOperatingCurrent, iotconfig);
            ExtractCommonCurrentParameters(subDevice, featureOperatingCurrent, iotconfig);
        }

        /// <summary>
        /// Update NFC3 Operating Current
        /// </summary>
        /// <param name="otConfigSubdevice"></param>
        /// <param name="otconfig"></param>
        /// <param name="nfc3Subdevice"></param>
        private static void UpdateOperatingCurrentInNFC3Subdevice(SubDevice otConfigSubdevice, IOTConfig otconfig, SubDevice nfc3Subdevice)
        {
            // The NFC3 current receives the OT configuration's nominal-current SetValue string as
            // it is, with no rescaling; if either property or its format is missing, nothing is
            // copied.
            MPCProperty csmCurrent = nfc3Subdevice.PropertyList.FirstOrDefault(x => x.PgmName == "NFC3:Current");
            MPCProperty csmNominalCurrent = otConfigSubdevice.PropertyList.FirstOrDefault(x => x.PgmName == otconfig.CsmNominalCurrent);

            if (csmCurrent != null && csmCurrent.Format != null && csmCurrent.Format.Scale != null
                && csmNominalCurrent != null && csmNominalCurrent.Format != null && csmNominalCurrent.Format.Scale != null)
            {
                csmCurrent.Format.Scale.SetValue = csmNominalCurrent.Format.Scale.SetValue;
            }
        }
    }
}
