/*
 * Moves a constant lumen table, made of an enable flag and up to eight operating time and output
 * level pairs, between a subdevice's MPC properties and per-channel FeatureConstantLumen objects
 * held in one multiple-instance feature. Extraction builds one feature per channel and marks the
 * end of the table with 255, keeping times and levels aligned. Write-back divides each value by
 * the channel's scale multiplier and stores it in that channel's scale value. When the ECG also
 * has an "NFC3" subdevice, each write-back pass converts the CLM properties into NFC3 properties,
 * or writes a fixed set when CLM is off. The static isClmEnabled carries the enable state from
 * write-back into that conversion.
 */
namespace Syrovio.Tuner4TRONIC.BL
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Windows;
    using Syrovio.Tuner4TRONIC.Common;
    using static Syrovio.Tuner4TRONIC.Common.ApplicationConstants;
    using Syrovio.Tuner4TRONIC.DataModel;
    using Syrovio.Tuner4TRONIC.DataModel.Helper;
    using static Syrovio.Tuner4TRONIC.DataModel.MPCDefinitionConstants;
    using pb = Syrovio.Tuner4TRONIC.DataModel.PropertyBase<int>;

    /// <summary>
    /// Constant lumen extraction 
    /// </summary>
    public class ConstantLumen
    {       
        /// <summary>
        /// Flag indicates if CLM is enabled
        /// </summary>
        private static bool isClmEnabled;

        /// <summary>
        /// Extracts the constant lumen features.
        /// </summary>
        /// <param name="sdevice">The SubDevice</param>
        /// <param name="ecgInstance">ECG Instance.</param>
        /// <param name="iconstLumenInterface">Constant Lumen Interface</param>
        internal static void ExtractFeatures(SubDevice sdevice, ECGDescription ecgInstance, IConstLumenInterface iconstLumenInterface)
        {
            // AddFeature is keyed by the subdevice name and the result is cast with as, so if it
            // is not a FeatureConstantLumenMultipleInstance nothing below runs.
            var featureConstantLumen = ecgInstance.Features.AddFeature(typeof(FeatureConstantLumenMultipleInstance), sdevice.PgmName) as FeatureConstantLumenMultipleInstance;
            // The dimming mode feature may be absent; whatever is found, null or not, is handed to
            // each channel's feature unchanged.
            var featureDimMode =    ecgInstance.Features.GetFeature(typeof(FeatureDimmingMode)) as FeatureDimmingMode;

            if (featureConstantLumen != null)
            {
                // The container copies the subdevice's lock and programming flags, and each
                // channel feature copies them again in ExtractConstantLumenFeature.
                featureConstantLumen.Locakable = sdevice.Lockable;
                featureConstantLumen.Programming = sdevice.Programming;
                featureConstantLumen.PgmName = sdevice.PgmName;
                featureConstantLumen.LockProgramming = sdevice.LockProgramming;
                featureConstantLumen.DeviceInterfaceTypes = ecgInstance.MetaData.InterfaceTypes;
                // A fresh list on each call, so extracting again replaces earlier channel data
                // instead of appending to it.
                featureConstantLumen.FeatureConstantLumenValuesofAllInstance = new List<FeatureConstantLumen>();
                // The bound is inclusive: a MaxNumberofChannelsSupported of 2 yields channels 0, 1
                // and 2, so three features. A feature's list position later becomes its
                // ScaleValues index on write-back, so the order must stay as added.
                for (int instanceNo = 0; instanceNo <= sdevice.MaxNumberofChannelsSupported; instanceNo++)
                {
                    // The ECG's instance is set to this channel before the channel's feature is
                    // built and read from the subdevice.
                    ecgInstance.SetInstanceValue(instanceNo);
                    FeatureConstantLumen featureConstantLumenInstanceSpecific = new FeatureConstantLumen(featureDimMode, instanceNo);
                    ExtractConstantLumenFeature(featureConstantLumenInstanceSpecific, sdevice, ecgInstance, iconstLumenInterface);
                    featureConstantLumen.FeatureConstantLumenValuesofAllInstance.Add(featureConstantLumenInstanceSpecific);
                }
            }
        }

        /// <summary>
        /// Update the subdevice from feature
        /// </summary>
        /// <param name="subDevice">The SubDevice</param>
        /// <param name="ecgInstance">ECG Instance</param>
        /// <param name="iconstLumenInterface">Constant Lumen Interface</param>
        internal static void UpdateSubdeviceFromFeatures(SubDevice subDevice, ECGDescription ecgInstance, IConstLumenInterface iconstLumenInterface)
        {
            // Only the first multiple-instance feature is used; when there is none, the subdevice
            // is left untouched.
            var featureConstantLumen = ecgInstance.Features.FirstOrDefault(x => x is FeatureConstantLumenMultipleInstance) as FeatureConstantLumenMultipleInstance;
            if (featureConstantLumen != null)
            {
                // index is both the channel number and the position in each property's
                // ScaleValues, matching the order in which ExtractFeatures added the channels.
                for (int index = 0; index < featureConstantLumen.FeatureConstantLumenValuesofAllInstance.Count; index++)
                {
                    // Called once per channel. Subdevice-wide values written inside, such as
                    // Programming, therefore end up as the last channel's. When an NFC3 subdevice
                    // exists, the conversion it triggers also runs once per channel, and each pass
                    // writes the NFC3 properties again.
                    UpdateConstantLumenInstance(subDevice, iconstLumenInterface, featureConstantLumen.FeatureConstantLumenValuesofAllInstance[index], index, ecgInstance);
                }
            }
        }

        /// <summary>
        /// Update the subdevice using constant lumen feature
        /// </summary>
        /// <param name="subDevice">The subdevice to be updated</param>
        /// <param name="iconstLumenInterface">The constant lumen interface</param>
        /// <param name="constantlumenfeature">The constant lumen feature</param>
        private static void UpdateConstantLumenInstance(SubDevice subDevice, IConstLumenInterface iconstLumenInterface, FeatureConstantLumen constantlumenfeature, int index, ECGDescription ecgInstance)
        {
            // These are single subdevice-wide values, so each channel's call overwrites what the
            // previous channel set.
            subDevice.Programming = constantlumenfeature.Programming;
            subDevice.LockProgramming = constantlumenfeature.LockProgramming;           

            var clmCmdByte7Property = subDevice.PropertyList.FirstOrDefault(x => x.PgmName == iconstLumenInterface.PropClmCmdBit7);
            isClmEnabled = false;
            if (clmCmdByte7Property != null && constantlumenfeature.ConstLumenEnabled != null)
            {
                // The stored value is the feature value divided by the multiplier of this
                // channel's scale entry, and a zero multiplier stores 0 instead of dividing. For
                // example, an enable value of 1 with multiplier 1 stores 1.
                decimal finalValue = clmCmdByte7Property.Format.ScaleValues[index].Multiplier == 0 ? 0 : constantlumenfeature.ConstLumenEnabled.Value / clmCmdByte7Property.Format.ScaleValues[index].Multiplier;
                // Invariant culture keeps '.' as the decimal separator whatever the user's locale.
                clmCmdByte7Property.Format.ScaleValues[index].SetValue = finalValue.ToString(CultureInfo.InvariantCulture);
                // Only the exact string "1" counts as enabled; a multiplier that turns the value
                // into anything else, such as "2", leaves CLM treated as off.
                isClmEnabled = clmCmdByte7Property.Format.ScaleValues[index].SetValue == "1" ? true : false;
            }

            // Every level whose time is 255 takes the level before it. The pass runs in ascending
            // order, so copies chain: times [10, 20, 255, 255] with levels [80, 90, 255, 255] give
            // levels [80, 90, 90, 90]. Position 0 is never changed, and OutputLevel must be at
            // least as long as OperatingTime.
            foreach (var x in constantlumenfeature.OperatingTime.Select((s, i) => new { i, s }).Where(x => x.s.Value == 255).Select(x => x.i).ToList())
            {
                if (x != 0)
                {
                    constantlumenfeature.OutputLevel[x].Value = constantlumenfeature.OutputLevel[x - 1].Value;
                }
            }

            // Each adjustment level is written only if its matching time property was found at
            // extraction, which set the IsAvailableOTLPair flag. Levels are written before times,
            // and a missing MPC property or feature entry is skipped inside the helper.
            if (constantlumenfeature.IsAvailableOTLPairOne)
            {
                var property_1 = subDevice.PropertyList.FirstOrDefault(x => x.PgmName == iconstLumenInterface.PropClmAdjustmentLevel1);
                UpdateMPCPropertyOutPutLevelProperty(constantlumenfeature, index, property_1);
            }

            if (constantlumenfeature.IsAvailableOTLPairTwo)
            {
                var property_2 = subDevice.PropertyList.FirstOrDefault(x => x.PgmName == iconstLumenInterface.PropClmAdjustmentLevel2);
                UpdateMPCPropertyOutPutLevelProperty(constantlumenfeature, index, property_2);
            }

            if (constantlumenfeature.IsAvailableOTLPairThree)
            {
                var property_3 = subDevice.PropertyList.FirstOrDefault(x => x.PgmName == iconstLumenInterface.PropClmAdjustmentLevel3);
                UpdateMPCPropertyOutPutLevelProperty(constantlumenfeature, index, property_3);
            }

            if (constantlumenfeature.IsAvailableOTLPairFour)
            {
                var property_4 = subDevice.PropertyList.FirstOrDefault(x => x.PgmName == iconstLumenInterface.PropClmAdjustmentLevel4);
                UpdateMPCPropertyOutPutLevelProperty(constantlumenfeature, index, property_4);
            }

            if (constantlumenfeature.IsAvailableOTLPairFive)
            {                
                var property_5 = subDevice.PropertyList.FirstOrDefault(x => x.PgmName == iconstLumenInterface.PropClmAdjustmentLevel5);
                UpdateMPCPropertyOutPutLevelProperty(constantlumenfeature, index, property_5);
            }

            if (constantlumenfeature.IsAvailableOTLPairSix)
            {                
                var property_6 = subDevice.PropertyList.FirstOrDefault(x => x.PgmName == iconstLumenInterface.PropClmAdjustmentLevel6);
                UpdateMPCPropertyOutPutLevelProperty(constantlumenfeature, index, property_6);
            }

            if (constantlumenfeature.IsAvailableOTLPairSeven)
            {                
                var property_7 = subDevice.PropertyList.FirstOrDefault(x => x.PgmName == iconstLumenInterface.PropClmAdjustmentLevel7);
                UpdateMPCPropertyOutPutLevelProperty(constantlumenfeature, index, property_7);
            }

            if (constantlumenfeature.IsAvailableOTLPairEight)
            {                
                var property_8 = subDevice.PropertyList.FirstOrDefault(x => x.PgmName == iconstLumenInterface.PropClmAdjustmentLevel8);
                UpdateMPCPropertyOutPutLevelProperty(constantlumenfeature, index, property_8);
            }


            // Same pairs for operating times: pair N writes the feature time whose name matches
            // the PropClmTimeN property.
            if (constantlumenfeature.IsAvailableOTLPairOne)
            {
                var property_1 = subDevice.PropertyList.FirstOrDefault(x => x.PgmName == iconstLumenInterface.PropClmTime1);
                UpdateMPCPropertyOperatingTimeProperty(constantlumenfeature, index, property_1);
            }

            if (constantlumenfeature.IsAvailableOTLPairTwo)
            {
                var property_2 = subDevice.PropertyList.FirstOrDefault(x => x.PgmName == iconstLumenInterface.PropClmTime2);
                UpdateMPCPropertyOperatingTimeProperty(constantlumenfeature, index, property_2);
            }

            if (constantlumenfeature.IsAvailableOTLPairThree)
            {
                var property_3 = subDevice.PropertyList.FirstOrDefault(x => x.PgmName == iconstLumenInterface.PropClmTime3);
                UpdateMPCPropertyOperatingTimeProperty(constantlumenfeature, index, property_3);
            }

            if (constantlumenfeature.IsAvailableOTLPairFour)
            {
                var property_4 = subDevice.PropertyList.FirstOrDefault(x => x.PgmName == iconstLumenInterface.PropClmTime4);
                UpdateMPCPropertyOperatingTimeProperty(constantlumenfeature, index, property_4);
            }

            if (constantlumenfeature.IsAvailableOTLPairFive)
            {
                var property_5 = subDevice.PropertyList.FirstOrDefault(x => x.PgmName == iconstLumenInterface.PropClmTime5);
                UpdateMPCPropertyOperatingTimeProperty(constantlumenfeature, index, property_5);
            }

            if (constantlumenfeature.IsAvailableOTLPairSix)
            {
                var property_6 = subDevice.PropertyList.FirstOrDefault(x => x.PgmName == iconstLumenInterface.PropClmTime6);
                UpdateMPCPropertyOperatingTimeProperty(constantlumenfeature, index, property_6);
            }

            if (constantlumenfeature.IsAvailableOTLPairSeven)
            {
                var property_7 = subDevice.PropertyList.FirstOrDefault(x => x.PgmName == iconstLumenInterface.PropClmTime7);
                UpdateMPCPropertyOperatingTimeProperty(constantlumenfeature, index, property_7);
            }

            if (constantlumenfeature.IsAvailableOTLPairEight)
            {
                var property_8 = subDevice.PropertyList.FirstOrDefault(x => x.PgmName == iconstLumenInterface.PropClmTime8);
                UpdateMPCPropertyOperatingTimeProperty(constantlumenfeature, index, property_8);
            }

            // The NFC3 conversion runs only when the ECG holds a subdevice named exactly "NFC3",
            // and only after this channel's level and time writes above.
            if (ecgInstance.SubDevices.Any(x => x.PgmName == "NFC3"))
            {
                SubDevice nfc3Subdevice = ecgInstance.SubDevices.FirstOrDefault(x => x.PgmName == "NFC3");
                // The NFC3 subdevice is switched to the NFC3 interface type before its properties
                // are updated.
                nfc3Subdevice.SetIntefaceType(ProgInterfaceType.NFC3);
                // otConfigSubDevice may be null when no "OTConfig-2" subdevice exists.
                // GetCalculatedValueOfPWMCycleProperty then writes no PWM cycle value.
                SubDevice otConfigSubDevice = ecgInstance.SubDevices.FirstOrDefault(x => x.PgmName == "OTConfig-2");
                // subDevice is the CLM source; nfc3Subdevice is the target whose properties
                // receive the converted values.
                ConvertAndUpdateNFC3SubdeviceFromCLMsubdevice(nfc3Subdevice, subDevice, otConfigSubDevice, iconstLumenInterface);
            }
        }

        /// <summary>
        /// Convert and update NFC3 subdevice from CLM subdevice
        /// </summary>
        /// <param name="nfc3Subdevice">NFC3 subdevice</param>
        /// <param name="subDevice">CLM subdevice</param>
        /// <param name="otConfigSubDevice">OTConfig subdevice</param>
        /// <param name="iconstLumenInterface">The constant lumen interface</param>
        private static void ConvertAndUpdateNFC3SubdeviceFromCLMsubdevice(SubDevice nfc3Subdevice, SubDevice subDevice, SubDevice otConfigSubDevice, IConstLumenInterface iconstLumenInterface)
        {
            // Both lists are keyed by MPC property name and filled by
            // GetPropertiesAndValuesInCLMSubDevice; convertedValues starts empty and collects NFC3
            // names and values as strings.
            List<KeyValuePair<string, int>> newListOperatingLevel;
            List<KeyValuePair<string, ulong>> newListOperatingTime;
            List<KeyValuePair<string, string>> convertedValues = new List<KeyValuePair<string, string>>();
            // Filled by the PWM cycle step; it stays default, with a null key and value 0, when
            // that step's inputs are not all valid.
            KeyValuePair<string, int> tagCalculatedValues;

            // Get the values to which conversion must be done.
            GetPropertiesAndValuesInCLMSubDevice(subDevice, iconstLumenInterface, out newListOperatingLevel, out newListOperatingTime);
            // isClmEnabled is static and set by the channel just processed in
            // UpdateConstantLumenInstance. It is cleared for each channel first, so a channel
            // without the enable property or value counts as disabled.
            if (isClmEnabled)
            {
                // Graph calcualtion
                GetValuesForIntermediateCalculation(ref newListOperatingTime, ref newListOperatingLevel);

                // Convert the CLM values to NFC3 values
                convertedValues = ConvertValuesInCLMSubdevice(ref newListOperatingLevel, ref newListOperatingTime);
            }
            else
            {
                // if CLM is disabled 
                convertedValues.Add(new KeyValuePair<string, string>("NFC3:CLO-Adjust", "65535"));
                // Disabled table: CLO-Adjust and CLO1 to CLO8 get fixed values here, and nothing
                // is calculated from the CLM properties.
                convertedValues.Add(new KeyValuePair<string, string>("NFC3:CLO1", "240"));
                convertedValues.Add(new KeyValuePair<string, string>("NFC3:CLO2", "241"));
                convertedValues.Add(new KeyValuePair<string, string>("NFC3:CLO3", "242"));
                convertedValues.Add(new KeyValuePair<string, string>("NFC3:CLO4", "243"));
                convertedValues.Add(new KeyValuePair<string, string>("NFC3:CLO5", "244"));
                convertedValues.Add(new KeyValuePair<string, string>("NFC3:CLO6", "245"));
                convertedValues.Add(new KeyValuePair<string, string>("NFC3:CLO7", "246"));
                convertedValues.Add(new KeyValuePair<string, string>("NFC3:CLO8", "247"));
            }

            // Get the MPC PWMCycle property value based on the Nominal PWM value of OT config
            GetCalculatedValueOfPWMCycleProperty(nfc3Subdevice, otConfigSubDevice, out tagCalculatedValues);
            // The PWM pair is always added. When its inputs are invalid it carries a null key and
            // "0", and that key can match only a property whose name is null.
            convertedValues.Add(new KeyValuePair<string, string>(tagCalculatedValues.Key, tagCalculatedValues.Value.ToString()));

            // Update the NFC3 subdevice
            UpdateNFC3SubdeviceAfterCalculation(nfc3Subdevice, convertedValues);
        }

        /// <summary>
        /// Get values to be used for graph calculation
        /// </summary>
        /// <param name="newListOperatingTime">Operating time list</param>
        /// <param name="newListOperatingLevel">Operating level list</param>
        private static void GetValuesForIntermediateCalculation(ref List<KeyValuePair<string, ulong>> newListOperatingTime, ref List<KeyValuePair<string, int>> newListOperatingLevel)
        {
            // Builds an index-tagged list of (time, level) pairs as doubles, so each mapped result
            // can be written back to its own position.
            List<CLOperatingTimeAndOutputLevelValuesWithIndex<int, OperatingTimeAndOutPutLevel<double, double>>> operatingTimeAndOutputlevel = new List<CLOperatingTimeAndOutputLevelValuesWithIndex<int, OperatingTimeAndOutPutLevel<double, double>>>();

            // Pairs are made only up to the shorter of the two lists; after padding both lists
            // hold at least eight entries.
            for (int count = 0; count < newListOperatingTime.Count() && count < newListOperatingLevel.Count(); ++count)
            {
                operatingTimeAndOutputlevel.Add(
                    new CLOperatingTimeAndOutputLevelValuesWithIndex<int, OperatingTimeAndOutPutLevel<double, double>>(
                        count,
                        new OperatingTimeAndOutPutLevel<double, double>(newListOperatingTime[count].Value, newListOperatingLevel[count].Value)));
            }

            // CLOCalculation.Map_clotable_to_ifx maps the table, and each result carries the index
            // of the pair it came from.
            var values = CLOCalculation.Map_clotable_to_ifx(operatingTimeAndOutputlevel);

            foreach (var value in values)
            {
                // Results whose index falls outside either list are dropped.
                if (value.Index < newListOperatingTime.Count() && value.Index < newListOperatingLevel.Count())
                {
                    // The mapped time is multiplied by 1000 and converted to ulong, rounding to
                    // the nearest whole number: 1.5 gives 1500 and 0.0004 gives 0. A negative
                    // value throws OverflowException. The property name key is kept.
                    newListOperatingTime[value.Index] = new KeyValuePair<string, ulong>(newListOperatingTime[value.Index].Key, Convert.ToUInt64(value.OperatingTimeOutputLevel.OperatingTime * 1000));
                    // The level is rounded to int by Convert, with halves going to the even
                    // neighbour, so 90.5 gives 90.
                    newListOperatingLevel[value.Index] = new KeyValuePair<string, int>(newListOperatingLevel[value.Index].Key, Convert.ToInt32(value.OperatingTimeOutputLevel.OutputLevel));
                }
            }
        }

        /// <summary>
        /// Get the MPC properties values in the CLM subdevice
        /// </summary>
        /// <param name="subDevice">The CLM subdevice</param>
        /// <param name="iconstLumenInterface">Constant lumen interface</param>
        /// <param name="newListOperatingLevel">The list of operating levels</param>
        /// <param name="newListOperatingTime">The operating time list</param>
        private static void GetPropertiesAndValuesInCLMSubDevice(SubDevice subDevice, IConstLumenInterface iconstLumenInterface, out List<KeyValuePair<string, int>> newListOperatingLevel, out List<KeyValuePair<string, ulong>> newListOperatingTime)
        {
            // Both lists are new on each call and built in the order the subdevice lists its
            // properties, not by table position.
            newListOperatingLevel = new List<KeyValuePair<string, int>>();
            newListOperatingTime = new List<KeyValuePair<string, ulong>>();

            foreach (var property in subDevice.PropertyList)
            {
                // The name lists are fetched from CLOCalculation for every property. A property in
                // neither list is ignored, and one in both counts only as a time.
                if (CLOCalculation.CLMSubdeviceOperatingTimeProperties(iconstLumenInterface).Any(x => x == property.PgmName))
                {
                    // Reads Scale.SetValue, not a per-channel ScaleValues entry. Convert parses
                    // the string in the current culture: null gives 0, and a fractional string
                    // such as "12.5" throws FormatException.
                    newListOperatingTime.Add(new KeyValuePair<string, ulong>(property.PgmName, Convert.ToUInt64(property.Format.Scale.SetValue)));
                }
                else if (CLOCalculation.CLMSubdeviceOutputLevelProperties(iconstLumenInterface).Any(x => x == property.PgmName))
                {
                    // Levels are parsed as Int16 and widened to int, so a value above 32767 throws
                    // OverflowException.
                    newListOperatingLevel.Add(new KeyValuePair<string, int>(property.PgmName, Convert.ToInt16(property.Format.Scale.SetValue)));
                }
            }

            // A device with fewer than eight pairs is filled up with unused pairs (255, the end of
            // the table), as the NFC3 table always holds eight.
            while (newListOperatingTime.Count < 8)
            {
                // The padding name is taken from the name list at the current count, so that list
                // must hold at least eight names. For example, five time properties found means
                // the names at positions 5, 6 and 7 are added with 255.
                newListOperatingTime.Add(new KeyValuePair<string, ulong>(CLOCalculation.CLMSubdeviceOperatingTimeProperties(iconstLumenInterface)[newListOperatingTime.Count], 255));
            }

            while (newListOperatingLevel.Count < 8)
            {
                // Levels are padded the same way, independently of how many times were found.
                newListOperatingLevel.Add(new KeyValuePair<string, int>(CLOCalculation.CLMSubdeviceOutputLevelProperties(iconstLumenInterface)[newListOperatingLevel.Count], 255));
            }
        }

        /// <summary>
        /// Get Calculated Value Of PWMCycle Property based od Nominal PWM value of OT config
        /// </summary>
        /// <param name="nfcSubDevice">NFC subdevice</param>
        /// <param name="otConfigSubDevice">OTConfig subdevice</param>
        /// <param name="pwmCyclePropertyValue">Calculated PWMcycle value</param>
        private static void GetCalculatedValueOfPWMCycleProperty(SubDevice nfcSubDevice, SubDevice otConfigSubDevice, out KeyValuePair<string, int> pwmCyclePropertyValue)
        {
            // Both NFC3 properties are looked up in the NFC3 subdevice itself. The nominal-current
            // property name comes from a new MPCOTConfig24DIM and is looked up in the OT config
            // subdevice, if one was given.
            MPCProperty mpcProperty = nfcSubDevice.PropertyList.FirstOrDefault(x => x.PgmName == "NFC3:PWM-Cycle");
            MPCProperty mpcCLMCurrentValueProperty = nfcSubDevice.PropertyList.FirstOrDefault(x => x.PgmName == "NominalPwmCycle");
            IOTConfig oTConfig = new MPCOTConfig24DIM();
            MPCProperty otStorageProperty = otConfigSubDevice == null ? null : otConfigSubDevice.PropertyList.FirstOrDefault(x => x.PgmName == oTConfig.CsmNominalCurrent);
            // The default result, with a null key and 0, is returned unless all three properties
            // pass the check.
            pwmCyclePropertyValue = new KeyValuePair<string, int>();

            if (IsMPCPropertyValid(mpcProperty, mpcCLMCurrentValueProperty, otStorageProperty))
            {
                // CLOCalculation.CalculatePWMCycleBasedOnTheCurrentValue gets the OT property's
                // scale maximum, its set value and the NFC3 nominal PWM cycle, each converted to
                // int. The result is keyed by the PWM-Cycle property's name.
                pwmCyclePropertyValue = new KeyValuePair<string, int>(
                    mpcProperty.PgmName,
                    CLOCalculation.CalculatePWMCycleBasedOnTheCurrentValue(Convert.ToInt32(otStorageProperty.Format.Scale.Max), Convert.ToInt32(otStorageProperty.Format.Scale.SetValue), Convert.ToInt32(mpcCLMCurrentValueProperty.Format.Scale.SetValue)));
            }
        }

        /// <summary>
        /// Check if mpc properties are valid
        /// </summary>
        /// <param name="mpcProperties">Instances of properties</param>
        /// <returns>True if all instances valid else false</returns>
        private static bool IsMPCPropertyValid(params MPCProperty[] mpcProperties)
        {
            // Rejects a null property, or a null Format, Scale or SetValue on any of them. An
            // empty argument list passes, and ScaleValues and Max are not checked.
            if (mpcProperties.Any(x => x == null || x.Format == null || x.Format.Scale == null || x.Format.Scale.SetValue == null))
            {
                return false;
            } 

            return true;
        }

        /// <summary>
        /// Update the NFC3 subdevice after the calculation is complete from CLM
        /// </summary>
        /// <param name="nfc3Subdevice">The NFC3 subdevice</param>
        /// <param name="convertedValues">values as list of Key value pairs</param>
        private static void UpdateNFC3SubdeviceAfterCalculation(SubDevice nfc3Subdevice, List<KeyValuePair<string, string>> convertedValues)
        {
            // Each pair is applied by name to the first matching NFC3 property. Names with no
            // property are skipped, and a later pair with the same name overwrites an earlier one.
            foreach (KeyValuePair<string, string> property in convertedValues)
            {
                MPCProperty mpcProperty = nfc3Subdevice.PropertyList.FirstOrDefault(x => x.PgmName == property.Key);
                if (mpcProperty != null)
                {
                    // The value is stored exactly as given, on Scale rather than on a per-channel
                    // ScaleValues entry, and Format and Scale must be non-null.
                    mpcProperty.Format.Scale.SetValue = property.Value;
                }
            }
        }

        /// <summary>
        /// Converts the values in CLM subdevice
        /// </summary>
        /// <param name="operatingLevel">operating level list</param>
        /// <param name="operatingTime">operatingTime list</param>
        /// <returns>List of key value pairs of NFC3 subdevice</returns>
        private static List<KeyValuePair<string, string>> ConvertValuesInCLMSubdevice(ref List<KeyValuePair<string, int>> operatingLevel, ref List<KeyValuePair<string, ulong>> operatingTime)
        {
            // One byte per NFC3 CLO property name. The conversion fills positions 0 to 7, so the
            // name list needs at least eight entries or this throws, and any extra positions stay
            // 0.
            byte[] convertedValues = new byte[MPCNFC3MemoryBank.cloMPPropertiesFromNFCSubDevice.Count];
            List<KeyValuePair<string, string>> finalValues = new List<KeyValuePair<string, string>>();

            int constlumtag;
            // Requires at least eight entries in each list; a shorter table is filled up with
            // unused pairs when it is read. The lists come from the device property list in its
            // own order, so a different order feeds time/level pairs to the wrong slots.
            DataModel.CLOCalculation.ConvertCLOT4TToTag(out constlumtag, out convertedValues[0], operatingLevel[0].Value, operatingTime[0].Value, out convertedValues[1], operatingLevel[1].Value, operatingTime[1].Value, out convertedValues[2], operatingLevel[2].Value, operatingTime[2].Value, out convertedValues[3], operatingLevel[3].Value, operatingTime[3].Value, out convertedValues[4], operatingLevel[4].Value, operatingTime[4].Value, out convertedValues[5], operatingLevel[5].Value, operatingTime[5].Value, out convertedValues[6], operatingLevel[6].Value, operatingTime[6].Value, out convertedValues[7], operatingLevel[7].Value, operatingTime[7].Value);

            // CLO-Adjust comes first and holds the tag from the conversion. Then comes one entry
            // per byte, under the name at the same position.
            finalValues.Add(new KeyValuePair<string, string>("NFC3:CLO-Adjust", constlumtag.ToString()));
            for (int indexCount = 0; indexCount < convertedValues.Count(); indexCount++)
            {
                // Each byte is written as a decimal string from 0 to 255.
                finalValues.Add(new KeyValuePair<string, string>(MPCNFC3MemoryBank.cloMPPropertiesFromNFCSubDevice[indexCount], convertedValues[indexCount].ToString()));
            }

            return finalValues;
        }

        /// <summary>
        /// Update output level property test
        /// </summary>
        /// <param name="constantlumenfeature">Constant lumen feature</param>
        /// <param name="index">Index of feature</param>
        /// <param name="mpcConstantLumenProperty">mpc constane lumen property</param>
        private static void UpdateMPCPropertyOutPutLevelProperty(FeatureConstantLumen constantlumenfeature, int index, MPCProperty mpcConstantLumenProperty)
        {
            // When the MPC property is missing, nothing is written for this level.
            if (mpcConstantLumenProperty != null)
            {
                // The feature entry is matched on PropertyPgmName against the MPC property's name,
                // so the pairing follows names, not list positions.
                var constantLumenProperty = constantlumenfeature.OutputLevel.FirstOrDefault(x => x.PropertyPgmName == mpcConstantLumenProperty.PgmName);
                if (constantLumenProperty != null && constantlumenfeature.OutputLevel != null && constantlumenfeature.OutputLevel.Count > 0)
                {
                    // The stored value is the feature value divided by the multiplier of this
                    // channel's ScaleValues entry, and a zero multiplier stores 0. For example,
                    // level 80 with multiplier 1 stores "80". index must lie within ScaleValues.
                    decimal finalValue = mpcConstantLumenProperty.Format.ScaleValues[index].Multiplier == 0 ? 0 : Convert.ToDecimal(constantLumenProperty.Value) / mpcConstantLumenProperty.Format.ScaleValues[index].Multiplier;
                    mpcConstantLumenProperty.Format.ScaleValues[index].SetValue = finalValue.ToString(CultureInfo.InvariantCulture);
                }
            }
        }

        /// <summary>
        /// Update operating time property
        /// </summary>
        /// <param name="constantlumenfeature">Constant lumen feature</param>
        /// <param name="index">Index of scale values</param>
        /// <param name="mpcConstantLumenProperty">mpc constane lumen property</param>
        private static void UpdateMPCPropertyOperatingTimeProperty(FeatureConstantLumen constantlumenfeature, int index, MPCProperty mpcConstantLumenProperty)
        {
            // The same steps as the output level update, applied to OperatingTime.
            if (mpcConstantLumenProperty != null)
            {
                var constantLumenProperty = constantlumenfeature.OperatingTime.FirstOrDefault(x => x.PropertyPgmName == mpcConstantLumenProperty.PgmName);
                if (constantLumenProperty != null && mpcConstantLumenProperty != null && constantlumenfeature.OperatingTime != null && constantlumenfeature.OperatingTime.Count > 0)
                {
                    // For example, a time of 255 with multiplier 1 stores "255", so the
                    // end-of-table marker survives write-back.
                    decimal finalValue = mpcConstantLumenProperty.Format.ScaleValues[index].Multiplier == 0 ? 0 : Convert.ToDecimal(constantLumenProperty.Value) / mpcConstantLumenProperty.Format.ScaleValues[index].Multiplier;
                    mpcConstantLumenProperty.Format.ScaleValues[index].SetValue = finalValue.ToString(CultureInfo.InvariantCulture);
                }
            }
        }

        /// <summary>
        /// Extracts the constant lumen feature
        /// </summary>
        /// <param name="featureConstantLumen">Constant Lumen fearture</param>
        /// <param name="sdevice">The SubDevice</param>
        /// <param name="ecgInstance">ECG Instance</param>
        /// <param name="iconstLumenInterface">Constant Lumen Interface</param>
        private static void ExtractConstantLumenFeature(FeatureConstantLumen featureConstantLumen, SubDevice sdevice, ECGDescription ecgInstance, IConstLumenInterface iconstLumenInterface)
        {
            // A null feature is left unfilled; its only caller, ExtractFeatures, always passes a
            // new one.
            if (featureConstantLumen != null)
            {
                featureConstantLumen.Locakable = sdevice.Lockable;
                featureConstantLumen.Programming = sdevice.Programming;
                featureConstantLumen.PgmName = sdevice.PgmName;
                featureConstantLumen.DeviceInterfaceTypes = ecgInstance.MetaData.InterfaceTypes;
                featureConstantLumen.LockProgramming = sdevice.LockProgramming;                

                // Times must be read before levels, because ExtractClOperatingLevel uses the
                // OperatingTime list to align the end of the table. The returned list is the one
                // already set on the feature.
                featureConstantLumen.OperatingTime = ExtractClOperatingTime(sdevice, featureConstantLumen, iconstLumenInterface);
                ExtractClOperatingLevel(sdevice, featureConstantLumen, iconstLumenInterface);
            }
        }

        /// <summary>
        /// Extracting the clm table values from device
        /// </summary>
        /// <param name="sdevice">device object</param>
        /// <param name="fconstantLumen">ConstantLumen object</param>
        /// <param name="iconstLumenInterface">Constant Lumen Interface</param>
        private static void ExtractClOperatingLevel(SubDevice sdevice, FeatureConstantLumen fconstantLumen, IConstLumenInterface iconstLumenInterface)
        {
            //Extract constant lumen enabled
            fconstantLumen.OutputLevel = new System.Collections.Generic.List<PropertyBase<int>>();
            // The enable flag is resolved from PropClmCmdBit7; write-back later divides it by the
            // channel's multiplier.
            fconstantLumen.ConstLumenEnabled = MPCPropertyMapper.GetScaleResolvedProperty<int>(sdevice, iconstLumenInterface.PropClmCmdBit7);
            fconstantLumen.Locakable = sdevice.Lockable;

            // Levels 1 to 8 are read in order. A missing property is skipped, not filled, so later
            // positions shift: without level 3 the list holds levels 1, 2, 4, 5 and so on.
            MPCProperty mpcClLevel = MPCPropertyMapper.GetProperty(sdevice, iconstLumenInterface.PropClmAdjustmentLevel1);
            ExtractConstantLuminOperatingLevel(sdevice, fconstantLumen, mpcClLevel);

            mpcClLevel = MPCPropertyMapper.GetProperty(sdevice, iconstLumenInterface.PropClmAdjustmentLevel2);
            ExtractConstantLuminOperatingLevel(sdevice, fconstantLumen, mpcClLevel);

            mpcClLevel = MPCPropertyMapper.GetProperty(sdevice, iconstLumenInterface.PropClmAdjustmentLevel3);
            ExtractConstantLuminOperatingLevel(sdevice, fconstantLumen, mpcClLevel);

            mpcClLevel = MPCPropertyMapper.GetProperty(sdevice, iconstLumenInterface.PropClmAdjustmentLevel4);
            ExtractConstantLuminOperatingLevel(sdevice, fconstantLumen, mpcClLevel);

            mpcClLevel = MPCPropertyMapper.GetProperty(sdevice, iconstLumenInterface.PropClmAdjustmentLevel5);
            ExtractConstantLuminOperatingLevel(sdevice, fconstantLumen, mpcClLevel);

            mpcClLevel = MPCPropertyMapper.GetProperty(sdevice, iconstLumenInterface.PropClmAdjustmentLevel6);
            ExtractConstantLuminOperatingLevel(sdevice, fconstantLumen, mpcClLevel);

            mpcClLevel = MPCPropertyMapper.GetProperty(sdevice, iconstLumenInterface.PropClmAdjustmentLevel7);
            ExtractConstantLuminOperatingLevel(sdevice, fconstantLumen, mpcClLevel);

            mpcClLevel = MPCPropertyMapper.GetProperty(sdevice, iconstLumenInterface.PropClmAdjustmentLevel8);
            ExtractConstantLuminOperatingLevel(sdevice, fconstantLumen, mpcClLevel);

            // Trace for levels [80, 90, 255, 100] and times [10, 20, 30, 40]. The levels become
            // [80, 90, 255, 255]. The times become [10, 20, 255, 255], from the first 255 level
            // on. The copy loop then gives levels [80, 90, 90, 90].
            if (fconstantLumen.OutputLevel != null && fconstantLumen.OutputLevel.Any())
            {
                fconstantLumen.OutputLevel = UpdateCLMTableValuesBasedOnEndOfTabel(fconstantLumen.OutputLevel);

                // Time alignment and the copy loop run only when at least one time was found.
                if (fconstantLumen.OperatingTime != null && fconstantLumen.OperatingTime.Any())
                {
                    fconstantLumen.OperatingTime = UpdateOperatingTimeValuesBasedOnEndOfOutputLevel(fconstantLumen.OutputLevel, fconstantLumen.OperatingTime);

                    // The same copy rule as on write-back: each level at a 255-time position after
                    // 0 takes the previous level.
                    foreach (var x in fconstantLumen.OperatingTime.Select((s, i) => new { i, s }).Where(x => x.s.Value == 255).Select(x => x.i).ToList())
                    {
                        if (x != 0)
                        {
                            fconstantLumen.OutputLevel[x].Value = fconstantLumen.OutputLevel[x - 1].Value;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Copied the constant lumen output level property to feature instance
        /// </summary>
        /// <param name="sdevice">sub device</param>
        /// <param name="fconstantLumen">constant lumen feature</param>
        /// <param name="mpcClLevel">mpcClLevel object</param>
        private static void ExtractConstantLuminOperatingLevel(SubDevice sdevice, FeatureConstantLumen fconstantLumen, MPCProperty mpcClLevel)
        {
            // Only found properties are added, so OutputLevel may hold fewer than eight entries.
            if (mpcClLevel != null)
            {
                // The entry is resolved from the property's single Scale together with the
                // subdevice and property names; write-back finds entries by comparing
                // PropertyPgmName with the MPC property name.
                fconstantLumen.OutputLevel.Add(MPCFormatResolver.ResolveScale<int>(mpcClLevel.Format.Scale, sdevice.PgmName, mpcClLevel.PgmName));
            }
        }

        /// <summary>
        /// Extracting the time of a CL Table
        /// </summary>
        /// <param name="sdevice">device object</param>
        /// <param name="fconstantLumen">ConstantLumen object</param>
        /// <param name="iconstLumenInterface">Constant Lumen Interface</param>
        private static System.Collections.Generic.List<PropertyBase<int>> ExtractClOperatingTime(SubDevice sdevice, FeatureConstantLumen fconstantLumen, IConstLumenInterface iconstLumenInterface)
        {
            // The feature's list is replaced here and filled through
            // UpdateConstantLumenOperatingTime, which adds to fconstantLumen.OperatingTime
            // directly.
            fconstantLumen.OperatingTime = new System.Collections.Generic.List<PropertyBase<int>>();

            // Each time found adds an entry and sets its pair flag. Flags are only set here, never
            // cleared, and they gate both level and time write-back.
            MPCProperty mpcClTime = MPCPropertyMapper.GetProperty(sdevice, iconstLumenInterface.PropClmTime1);
            if (mpcClTime != null)
            {
                UpdateConstantLumenOperatingTime(sdevice, fconstantLumen, mpcClTime);
                fconstantLumen.IsAvailableOTLPairOne = true;
            }

            mpcClTime = MPCPropertyMapper.GetProperty(sdevice, iconstLumenInterface.PropClmTime2);
            if (mpcClTime != null)
            {
                UpdateConstantLumenOperatingTime(sdevice, fconstantLumen, mpcClTime);
                fconstantLumen.IsAvailableOTLPairTwo = true;
            }

            mpcClTime = MPCPropertyMapper.GetProperty(sdevice, iconstLumenInterface.PropClmTime3);
            if (mpcClTime != null)
            {
                UpdateConstantLumenOperatingTime(sdevice, fconstantLumen, mpcClTime);
                fconstantLumen.IsAvailableOTLPairThree = true;
            }

            mpcClTime = MPCPropertyMapper.GetProperty(sdevice, iconstLumenInterface.PropClmTime4);
            if (mpcClTime != null)           
            {
                UpdateConstantLumenOperatingTime(sdevice, fconstantLumen, mpcClTime);
                fconstantLumen.IsAvailableOTLPairFour = true;
            }

            mpcClTime = MPCPropertyMapper.GetProperty(sdevice, iconstLumenInterface.PropClmTime5);
            if (mpcClTime != null)
            {
                UpdateConstantLumenOperatingTime(sdevice, fconstantLumen, mpcClTime);
                fconstantLumen.IsAvailableOTLPairFive = true;
            }

            mpcClTime = MPCPropertyMapper.GetProperty(sdevice, iconstLumenInterface.PropClmTime6);
            if (mpcClTime != null)
            {
                UpdateConstantLumenOperatingTime(sdevice, fconstantLumen, mpcClTime);
                fconstantLumen.IsAvailableOTLPairSix = true;
            }

            mpcClTime = MPCPropertyMapper.GetProperty(sdevice, iconstLumenInterface.PropClmTime7);
            if (mpcClTime != null)
            {
                UpdateConstantLumenOperatingTime(sdevice, fconstantLumen, mpcClTime);
                fconstantLumen.IsAvailableOTLPairSeven = true;
            }

            mpcClTime = MPCPropertyMapper.GetProperty(sdevice, iconstLumenInterface.PropClmTime8);
            if (mpcClTime != null)
            {
                UpdateConstantLumenOperatingTime(sdevice, fconstantLumen, mpcClTime);
                fconstantLumen.IsAvailableOTLPairEight = true;
            }

            // Times are cut at their own first 255 before the levels are considered.
            if (fconstantLumen.OperatingTime != null && fconstantLumen.OperatingTime.Any())
            {
                fconstantLumen.OperatingTime = UpdateCLMTableValuesBasedOnEndOfTabel(fconstantLumen.OperatingTime);
            }

            return fconstantLumen.OperatingTime;
        }

        /// <summary>
        /// Copied the constant lumen operating time property to feature instance
        /// </summary>
        /// <param name="sdevice">sub device</param>
        /// <param name="fconstantLumen">constant lumen feature</param>
        /// <param name="mpcClTime">mpcClTime object</param>
        private static void UpdateConstantLumenOperatingTime(SubDevice sdevice, FeatureConstantLumen fconstantLumen, MPCProperty mpcClTime)
        {
            if (mpcClTime != null)
            {
                // Resolved the same way as levels, from the time property's Scale.
                fconstantLumen.OperatingTime.Add(MPCFormatResolver.ResolveScale<int>(mpcClTime.Format.Scale, sdevice.PgmName, mpcClTime.PgmName));
            }
        }

        /// <summary>
        /// Update CLM table values with 255 if user selected not to use all 8 CLM tables
        /// </summary>
        /// <param name="CLMTableProperties">CLM tables properties</param>
        /// <returns>updated CLM table</returns>
        private static List<pb> UpdateCLMTableValuesBasedOnEndOfTabel(List<pb> CLMTableProperties)
        {
            //Get the index of first item with properties value as 255
            var firstIndexWith255Value = CLMTableProperties.Select((s, i) => new { i, s }).Where(x => x.s.Value == 255);

            // update the list with other values with 255
            if (firstIndexWith255Value.Any())
            {
                // Starts at the first 255 and sets every later entry to 255, so [10, 20, 255, 40]
                // becomes [10, 20, 255, 255]. Index 0 is never assigned, but when it holds the
                // first 255 it is already 255, so the whole list still ends as 255. A list with no
                // 255 is unchanged.
                for (int index = firstIndexWith255Value.Select(x => x.i).FirstOrDefault(); index < CLMTableProperties.Count; index++)
                {
                    if (index != 0)
                    {
                        CLMTableProperties[index].Value = 255;
                    }
                }
            }

            // The same list is modified in place and returned.
            return CLMTableProperties;
        }

        /// <summary>
        /// Update Operating time values with 255 .if  Output levels are 255
        /// </summary>
        /// <param name="outputLevelProperties">output leveltable properties</param>
        /// <param name="operatingTimeProperties">operatingTimeProperties</param>
        /// <returns>updated CLM table</returns>
        private static List<pb> UpdateOperatingTimeValuesBasedOnEndOfOutputLevel(List<pb> outputLevelProperties, List<pb> operatingTimeProperties)
        {
            //Get the index of first item with properties value as 255
            var firstIndexWith255Value = outputLevelProperties.Select((s, i) => new { i, s }).Where(x => x.s.Value == 255);

            // update the list with other values with 255
            if (firstIndexWith255Value.Any())
            {
                // The position of the first 255 level is applied to the times, including index 0:
                // levels [255, 80] make every time 255. A position past the end of the times list
                // changes nothing.
                for (int index = firstIndexWith255Value.Select(x => x.i).FirstOrDefault(); index < operatingTimeProperties.Count(); index++)
                {
                    operatingTimeProperties[index].Value = 255;
                }
            }

            return operatingTimeProperties;
        }
    }
}
