namespace Syrovio.Tuner4TRONIC.BL
{
    using Encryptor;
    using DataModel;
    using System;
    using System.Linq;

    public partial class UpgradeConfigFile
    {
        /// <summary>
        /// Upgrade the MD-0 subdevice property values of old configuration file with properties of new configuration file
        /// </summary>
        /// <param name="oldEcgDescriptions">ECGDescription for an old configuration file which is opened.</param>
        /// <param name="item">SubDevice for new configuration file.</param>
        private void UpgradeMD0SubDevice(ECGDescription oldEcgDescriptions, SubDevice item)
        {
            // Assigning a properties of subdevice MD-0 properties StartVoltage, StartLevel, StopVoltage and StopLevel of new configuration file to next step.
            var subDeviceMD0PropertyStartVoltageAssigning = item.PropertyList.Where(x => x.PgmName == "MD-0:StartVoltage").FirstOrDefault();
            // The target properties are looked up once, before the loop. If the old file holds
            // several "MD" subdevices, each one overwrites the same targets and the last one wins.
            // If it holds none, the targets keep their existing values.
            var subDeviceMD0PropertyStartLevelAssigning = item.PropertyList.Where(x => x.PgmName == "MD-0:StartLevel").FirstOrDefault();
            var subDeviceMD0PropertyStopVoltageAssigning = item.PropertyList.Where(x => x.PgmName == "MD-0:StopVoltage").FirstOrDefault();
            var subDeviceMD0PropertyStopLevelAssigning = item.PropertyList.Where(x => x.PgmName == "MD:StopLevel").FirstOrDefault();

            // This loop is used to iterate the subdevices of opened file.
            foreach (SubDevice subdevice in oldEcgDescriptions.SubDevices)
            {
                // Checking the subdevice is MD-0(start up dimming).
                if (subdevice.PgmName == "MD")
                {
                    // Finding the properties MDStartVoltage, StartLevel, MDStopVoltage and StopLevel of current opened configuration file.
                    var subDeviceMDPropertyStartVoltage = subdevice.PropertyList.Where(q => q.PgmName == "MD:MDStartVoltage").FirstOrDefault();
                    // Each old property is optional. A missing one leaves its target unchanged.
                    var subDeviceMDPropertyStartLevel = subdevice.PropertyList.Where(q => q.PgmName == "MD:StartLevel").FirstOrDefault();
                    var subDeviceMDPropertyStopVoltage = subdevice.PropertyList.Where(q => q.PgmName == "MD:MDStopVoltage").FirstOrDefault();
                    var subDeviceMDPropertyStopLevel = subdevice.PropertyList.Where(q => q.PgmName == "MD:MDStopLevel").FirstOrDefault();

                    // Assigning the properties MDStartVoltage of subdevice MD-0(up dimming) of open file to MD-0:StartVoltage property of subdevice MD-0(Start up dimming)
                    // of new configuration file
                    if (subDeviceMDPropertyStartVoltage != null && subDeviceMD0PropertyStartVoltageAssigning != null)
                    {
                        // Convert.ToInt32 turns a null string into 0 and throws FormatException
                        // for non-integer text. The old value is clamped to the new file's
                        // Min..Max range. Example: with Max 100, an old value of 120 stores Max.
                        if (Convert.ToInt32(subDeviceMDPropertyStartVoltage.Format.Scale.SetValue) > Convert.ToInt32(subDeviceMD0PropertyStartVoltageAssigning.Format.Scale.Max))
                        {
                            // The new Max is stored rather than the old value, so an out-of-range
                            // value can never reach the new file.
                            subDeviceMD0PropertyStartVoltageAssigning.Format.Scale.SetValue = subDeviceMD0PropertyStartVoltageAssigning.Format.Scale.Max;
                        }
                        else if (Convert.ToInt32(subDeviceMDPropertyStartVoltage.Format.Scale.SetValue) < Convert.ToInt32(subDeviceMD0PropertyStartVoltageAssigning.Format.Scale.Min))
                        {
                            // Values below the new Min are raised to Min.
                            subDeviceMD0PropertyStartVoltageAssigning.Format.Scale.SetValue = subDeviceMD0PropertyStartVoltageAssigning.Format.Scale.Min;
                        }
                        else
                        {
                            // In-range values are copied as the original text and are not
                            // reformatted.
                            subDeviceMD0PropertyStartVoltageAssigning.Format.Scale.SetValue = subDeviceMDPropertyStartVoltage.Format.Scale.SetValue;
                        }
                    }

                    // Assigning the properties sFS of subdevice MD-0(up dimming) of opened file to sFS property of subdevice MD-0(Start up dimming)
                    // of new configuration file
                    if (subDeviceMDPropertyStartLevel != null && subDeviceMD0PropertyStartLevelAssigning != null)
                    {
                        // The start level is clamped the same way as the start voltage.
                        if (Convert.ToInt32(subDeviceMDPropertyStartLevel.Format.Scale.SetValue) > Convert.ToInt32(subDeviceMD0PropertyStartLevelAssigning.Format.Scale.Max))
                        {
                            subDeviceMD0PropertyStartLevelAssigning.Format.Scale.SetValue = subDeviceMD0PropertyStartLevelAssigning.Format.Scale.Max;
                        }
                        else if (Convert.ToInt32(subDeviceMDPropertyStartLevel.Format.Scale.SetValue) < Convert.ToInt32(subDeviceMD0PropertyStartLevelAssigning.Format.Scale.Min))
                        {
                            subDeviceMD0PropertyStartLevelAssigning.Format.Scale.SetValue = subDeviceMD0PropertyStartLevelAssigning.Format.Scale.Min;
                        }
                        else
                        {
                            subDeviceMD0PropertyStartLevelAssigning.Format.Scale.SetValue = subDeviceMDPropertyStartLevel.Format.Scale.SetValue;
                        }
                    }

                    // Assigning the properties MDStopVoltage of subdevice MD-0(up dimming) of open file to MD-0:StopVoltage property of subdevice MD-0(Start up dimming)
                    // of new configuration file
                    if (subDeviceMDPropertyStopVoltage != null && subDeviceMD0PropertyStopVoltageAssigning != null)
                    {
                        // The stop voltage is clamped the same way as the start voltage.
                        if (Convert.ToInt32(subDeviceMDPropertyStopVoltage.Format.Scale.SetValue) > Convert.ToInt32(subDeviceMD0PropertyStopVoltageAssigning.Format.Scale.Max))
                        {
                            subDeviceMD0PropertyStopVoltageAssigning.Format.Scale.SetValue = subDeviceMD0PropertyStopVoltageAssigning.Format.Scale.Max;
                        }
                        else if (Convert.ToInt32(subDeviceMDPropertyStopVoltage.Format.Scale.SetValue) < Convert.ToInt32(subDeviceMD0PropertyStopVoltageAssigning.Format.Scale.Min))
                        {
                            subDeviceMD0PropertyStopVoltageAssigning.Format.Scale.SetValue = subDeviceMD0PropertyStopVoltageAssigning.Format.Scale.Min;
                        }
                        else
                        {
                            subDeviceMD0PropertyStopVoltageAssigning.Format.Scale.SetValue = subDeviceMDPropertyStopVoltage.Format.Scale.SetValue;
                        }
                    }

                    // Assigning the properties MFS of subdevice MD-0(up dimming) of open file to MD:StopLevel property of subdevice MD-0(Start up dimming)
                    // of new configuration file
                    if (subDeviceMDPropertyStopLevel != null && subDeviceMD0PropertyStopLevelAssigning != null)
                    {
                        // The stop level is clamped the same way as the start voltage.
                        if (Convert.ToInt32(subDeviceMDPropertyStopLevel.Format.Scale.SetValue) > Convert.ToInt32(subDeviceMD0PropertyStopLevelAssigning.Format.Scale.Max))
                        {
                            subDeviceMD0PropertyStopLevelAssigning.Format.Scale.SetValue = subDeviceMD0PropertyStopLevelAssigning.Format.Scale.Max;
                        }
                        else if (Convert.ToInt32(subDeviceMDPropertyStopLevel.Format.Scale.SetValue) < Convert.ToInt32(subDeviceMD0PropertyStopLevelAssigning.Format.Scale.Min))
                        {
                            subDeviceMD0PropertyStopLevelAssigning.Format.Scale.SetValue = subDeviceMD0PropertyStopLevelAssigning.Format.Scale.Min;
                        }
                        else
                        {
                            subDeviceMD0PropertyStopLevelAssigning.Format.Scale.SetValue = subDeviceMDPropertyStopLevel.Format.Scale.SetValue;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Upgrade the OEM subdevice property values of old configuration file with properties of new configuration file
        /// </summary>
        /// <param name="oldEcgDescriptions">ECGDescription for an old configuration file which is opened.</param>
        /// <param name="item">SubDevice for new configuration file.</param>
        private void UpgradeOEMSubDevice(ECGDescription oldEcgDescriptions, SubDevice item)
        {
            // Assigning a property of subdevice OEM properties Password of new configuration file to next step.
            var subDeviceOEMPropertyPassword = item.PropertyList.Where(x => x.PgmName == "Pwd1-1:Password").FirstOrDefault();

            // Assigning the OEM code of opened configuration file to password property of new configuration file.
            if (subDeviceOEMPropertyPassword != null && oldEcgDescriptions.MetaData.OEM != null)
            {
                // The OEM code is copied as plain text into the password property. A missing OEM
                // block leaves the property unchanged.
                subDeviceOEMPropertyPassword.Format.Scale.SetValue = oldEcgDescriptions.MetaData.OEM.Code;
            }
        }

        /// <summary>
        /// Upgrade the OT Config 0 subdevice property values of old configuration file with properties of new configuration file
        /// </summary>
        /// <param name="oldEcgDescriptions">ECGDescription for an old configuration file which is opened.</param>
        /// <param name="item">SubDevice for new configuration file.</param>
        private void UpgradeOTConfig0SubDevice(ECGDescription oldEcgDescriptions, SubDevice item)
        {
            // Assigning a properties of subdevice OT Config 0 properties NominalCurrent, Command-LEDsetEnable, Password, and Command-LEDsetProtDisable
            // of new configuration file to next step.
            var subDeviceOTConfig0PropertyNominalLEDCurrent = item.PropertyList.Where(x => x.PgmName == "OTConfig-0:NominalLEDCurrent").FirstOrDefault();
            // These lookups use FirstOrDefault, so any missing target only skips its own copy.
            var subDeviceOTConfig0PropertyCommandLEDsetEnable = item.PropertyList.Where(x => x.PgmName == "OTConfig-0:Command-LEDsetEnable").FirstOrDefault();
            var subDeviceOTConfig0PropertyCommandLEDsetProtDisable = item.PropertyList.Where(x => x.PgmName == "OTConfig-0:Command-LEDsetProtDisable").FirstOrDefault();
            var subDeviceOTConfig0PropertyProgToolPassword = item.PropertyList.Where(x => x.PgmName == "OTConfig-0:ProgToolPassword").FirstOrDefault();

            // This loop is used to iterate the subdevices of opened file.
            foreach (SubDevice subdevice in oldEcgDescriptions.SubDevices)
            {
                // Checking the subdevice is OT Config.
                if (subdevice.PgmName == "OT Config")
                {
                    // Finding the properties NominalCurrent, Bit0 and Bit1 of current opened configuration file.
                    var subDeviceOTConfigPropertyNominalCurrent = subdevice.PropertyList.Where(q => q.PgmName == "NominalCurrent").FirstOrDefault();
                    // Bit0 and Bit1 are optional in the old file. Each one is applied
                    // independently.
                    var subDeviceOTConfigPropertProgramAllowedorNotBit0 = subdevice.PropertyList.Where(q => q.PgmName == "OT Config:Command Bit0").FirstOrDefault();
                    var subDeviceOTConfigPropertyLevelAtPowerOnBit1 = subdevice.PropertyList.Where(q => q.PgmName == "OT Config:Command Bit1").FirstOrDefault();

                    // The OEM code is read once per matching "OT Config" subdevice. When there is
                    // no OEM block it stays null, and the password is not set.
                    string oemCode = null;
                    if (oldEcgDescriptions.MetaData.OEM != null)
                    {
                        oemCode = oldEcgDescriptions.MetaData.OEM.Code;
                    }

                    // Assigning the properties NominalCurrent of subdevice OT Config of opened file to NominalLEDCurrent property of subdevice OT Config 0
                    // of new configuration file
                    if (subDeviceOTConfigPropertyNominalCurrent != null && subDeviceOTConfig0PropertyNominalLEDCurrent != null)
                    {
                        // The nominal current is copied without clamping, unlike the MD-0 values.
                        subDeviceOTConfig0PropertyNominalLEDCurrent.Format.Scale.SetValue = subDeviceOTConfigPropertyNominalCurrent.Format.Scale.SetValue;
                    }

                    // Assigning the properties Bit0 of subdevice OT Config of opened file to Command-LEDsetEnable property of subdevice OT Config 0
                    // of new configuration file
                    if (subDeviceOTConfigPropertProgramAllowedorNotBit0 != null && subDeviceOTConfig0PropertyCommandLEDsetEnable != null)
                    {
                        // Bit0 is copied directly into the enable flag, without inversion.
                        subDeviceOTConfig0PropertyCommandLEDsetEnable.Format.Scale.SetValue = subDeviceOTConfigPropertProgramAllowedorNotBit0.Format.Scale.SetValue;
                    }

                    // Assigning the inverted properties Bit1 of subdevice OT Config of opened file to Command-LEDsetProtDisable property of subdevice OT Config 0
                    // of new configuration file
                    if (subDeviceOTConfigPropertyLevelAtPowerOnBit1 != null && subDeviceOTConfig0PropertyCommandLEDsetProtDisable != null)
                    {
                        // Bit1 is inverted. "0" becomes "1", and every other value, including "1",
                        // becomes "0".
                        subDeviceOTConfig0PropertyCommandLEDsetProtDisable.Format.Scale.SetValue = subDeviceOTConfigPropertyLevelAtPowerOnBit1.Format.Scale.SetValue == "0" ? "1" : "0";
                    }

                    //Assigning the Oem code to new configuration file Password property.
                    if (oemCode != null && subDeviceOTConfig0PropertyProgToolPassword != null)
                    {
                        // Convert.ToUInt16 throws FormatException for non-numeric codes and
                        // OverflowException for codes that are negative or above 65535. The null
                        // case is excluded by the check above.
                        var passWord = Pin.Encrypt(Convert.ToUInt16(oemCode));
                        // This property receives the Pin.Encrypt result as text, while the OEM
                        // subdevice password receives the raw code.
                        subDeviceOTConfig0PropertyProgToolPassword.Format.Scale.SetValue = passWord.ToString();
                    }
                }
            }
        }

        /// <summary>
        /// Upgrade the OT Config 1 subdevice property values of old configuration file with properties of new configuration file
        /// </summary>
        /// <param name="oldEcgDescriptions">ECGDescription for an old configuration file which is opened.</param>
        /// <param name="item">SubDevice for new configuration file.</param>
        private void UpgradeOTConfig1SubDevice(ECGDescription oldEcgDescriptions, SubDevice item)
        {
            // Assigning a properties of subdevice OT Config 1 properties NominalCurrent, TuningFactor, Command-LEDsetEnable and Command-LEDsetProtDisable
            // of new configuration file to next step.
            var subDeviceOTConfig1PropertyNominalLEDCurrent = item.PropertyList.First(x => x.PgmName == "OTConfig-1:DefaultOpCurrent");
            var subDeviceOTConfig1PropertyTuningFactor = item.PropertyList.First(x => x.PgmName == "OTConfig-1:TuningFactor");
            var subDeviceOTConfig1PropertyCommandLEDsetEnable = item.PropertyList.First(x => x.PgmName == "OTConfig-1:ModeSetting-EnableLEDset2Interface");
            var subDeviceOTConfig1PropertyCommandLEDsetProtDisable = item.PropertyList.First(x => x.PgmName == "OTConfig-1:ModeSetting-EnableLEDset2Protection");

            // This loop is used to iterate the subdevices of opened file.
            foreach (SubDevice subdevice in oldEcgDescriptions.SubDevices)
            {
                // Checking the subdevice is OT Config.
                if (subdevice.PgmName == "OT Config")
                {
                    // Finding the properties NominalCurrent, TuningFactor and Bit0 of current opened configuration file.
                    var subDeviceOTConfigPropertyNominalCurrent = subdevice.PropertyList.Where(q => q.PgmName == "NominalCurrent").FirstOrDefault();
                    var subDeviceOTConfigPropertyTuningFactor = subdevice.PropertyList.Where(q => q.PgmName == "TuningFactor").FirstOrDefault();
                    // Only Bit0 is read here. Bit1 is not used for OT Config 1.
                    var subDeviceOTConfigPropertProgramAllowedorNotBit0 = subdevice.PropertyList.Where(q => q.PgmName == "OT Config:Command Bit0").FirstOrDefault();

                    // Assigning the properties NominalCurrent of subdevice OT Config of opened file to NominalLEDCurrent property of subdevice OT Config 1
                    // of new configuration file
                    if (subDeviceOTConfigPropertyNominalCurrent != null && subDeviceOTConfig1PropertyNominalLEDCurrent != null)
                    {
                        // The current value is copied as-is, without clamping to the new range.
                        subDeviceOTConfig1PropertyNominalLEDCurrent.Format.Scale.SetValue = subDeviceOTConfigPropertyNominalCurrent.Format.Scale.SetValue;
                    }

                    // Assigning the properties TuningFactor of subdevice OT Config of opened file to TuningFactor property of subdevice OT Config 1
                    // of new configuration file
                    if (subDeviceOTConfigPropertyTuningFactor != null && subDeviceOTConfig1PropertyTuningFactor != null)
                    {
                        // The tuning factor is copied unchanged, without clamping.
                        subDeviceOTConfig1PropertyTuningFactor.Format.Scale.SetValue = subDeviceOTConfigPropertyTuningFactor.Format.Scale.SetValue;
                    }

                    //Assign the properties Bit0 of  new configuration file EnableLEDset and LED set protection properties
                    if (subDeviceOTConfigPropertProgramAllowedorNotBit0 != null && subDeviceOTConfig1PropertyCommandLEDsetEnable != null && subDeviceOTConfig1PropertyCommandLEDsetProtDisable != null)
                    {
                        // Either branch copies Bit0 unchanged into both the interface-enable and
                        // protection properties.
                        if (subDeviceOTConfigPropertProgramAllowedorNotBit0.Format.Scale.SetValue == "1")
                        {
                            subDeviceOTConfig1PropertyCommandLEDsetEnable.Format.Scale.SetValue = subDeviceOTConfigPropertProgramAllowedorNotBit0.Format.Scale.SetValue;
                            subDeviceOTConfig1PropertyCommandLEDsetProtDisable.Format.Scale.SetValue = subDeviceOTConfigPropertProgramAllowedorNotBit0.Format.Scale.SetValue;
                        }
                        else
                        {
                            subDeviceOTConfig1PropertyCommandLEDsetEnable.Format.Scale.SetValue = subDeviceOTConfigPropertProgramAllowedorNotBit0.Format.Scale.SetValue;
                            subDeviceOTConfig1PropertyCommandLEDsetProtDisable.Format.Scale.SetValue = subDeviceOTConfigPropertProgramAllowedorNotBit0.Format.Scale.SetValue;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Upgrade the PD 0 subdevice property values of old configuration file with properties of new configuration file
        /// </summary>
        /// <param name="oldEcgDescriptions">ECGDescription for an old configuration file which is opened.</param>
        /// <param name="item">SubDevice for new configuration file.</param>
        private void UpgradePD0SubDevice(ECGDescription oldEcgDescriptions, SubDevice item)
        {
            // Assigning a properties of subdevice PD-0 properties PDLevel, StartFadeTime, EndFadeTime, and HoldTime
            // of new configuration file to next step.
            var subDevicePD0PropertyPDLevelAssigning = item.PropertyList.First(x => x.PgmName == "PD-0:PDLevel");
            var subDevicePD0PropertyStartFadeTimeAssigning = item.PropertyList.First(x => x.PgmName == "PD-0:StartFadeTime");
            var subDevicePD0PropertyEndFadeTimeAssigning = item.PropertyList.First(x => x.PgmName == "PD-0:EndFadeTime");
            var subDevicePD0PropertyHoldTimeAssigning = item.PropertyList.First(x => x.PgmName == "PD-0:HoldTime");

            // This loop is used to iterate the subdevices of opened file.
            foreach (SubDevice subdevice in oldEcgDescriptions.SubDevices)
            {
                // Checking the subdevice is PD.
                if (subdevice.PgmName == "PD")
                {
                    // Finding the properties PDLevel, PDStartFadeTime, PDEndFadeTime, and PDHoldTime of current opened configuration file.
                    var subDevicePDPropertyPDLevel = subdevice.PropertyList.Where(q => q.PgmName == "PD:PDLevel").FirstOrDefault();
                    // The old fade and hold times are table keys, not times. They are converted
                    // below rather than copied.
                    var subDevicePDPropertyPDStartFadeTime = subdevice.PropertyList.Where(q => q.PgmName == "PD:PDStartFadeTime").FirstOrDefault();
                    var subDevicePDPropertyPDEndFadeTimee = subdevice.PropertyList.Where(q => q.PgmName == "PD:PDEndFadeTime").FirstOrDefault();
                    var subDevicePDPropertyPDHoldTimee = subdevice.PropertyList.Where(q => q.PgmName == "PD:PDHoldTime").FirstOrDefault();

                    // Assigning the properties PDLevel of subdevice PD of opened file to PDLevel property of subdevice PD-0
                    // of new configuration file
                    if (subDevicePDPropertyPDLevel != null && subDevicePD0PropertyPDLevelAssigning != null)
                    {
                        // The level is copied directly, without table conversion or clamping.
                        subDevicePD0PropertyPDLevelAssigning.Format.Scale.SetValue = subDevicePDPropertyPDLevel.Format.Scale.SetValue;
                    }

                    // Converting the old configuration file linked subdevice PD properties PDStartFadeTime to currently configuration's values respectively.
                    if (subDevicePDPropertyPDStartFadeTime != null && subDevicePD0PropertyStartFadeTimeAssigning != null)
                    {
                        // The old value is matched as text against each key's ToString(), so the
                        // stored text must match exactly; "05" will not find a key of 5. If no key
                        // matches, FirstOrDefault returns the default pair, whose Value is zero,
                        // and the target becomes "0".
                        var conversedValueOfPDStartFadeTime = ConstantValues.Instance.StartFadeTimesForPD.Where(x => x.Key.ToString() == (subDevicePDPropertyPDStartFadeTime.Format.Scale.SetValue)).FirstOrDefault();
                        decimal conversionFactorOfPDStartFadeTime = subDevicePD0PropertyStartFadeTimeAssigning.Format.Scale.Multiplier;
                        // This is a decimal division, so a Multiplier of zero throws
                        // DivideByZeroException. Example: a table value of 30 with a Multiplier of
                        // 0.5 stores "60".
                        var divResultOfPDStartFadeTime = (conversedValueOfPDStartFadeTime.Value / conversionFactorOfPDStartFadeTime);
                        // ToString uses the current culture, so a fractional result is written
                        // with the machine's decimal separator.
                        subDevicePD0PropertyStartFadeTimeAssigning.Format.Scale.SetValue = divResultOfPDStartFadeTime.ToString();
                    }

                    // Converting the old configuration file linked subdevice PD properties PDEndFadeTime to currently configuration's values respectively.
                    if (subDevicePDPropertyPDEndFadeTimee != null && subDevicePD0PropertyEndFadeTimeAssigning != null)
                    {
                        // This follows the same string-key lookup as the start fade time. An
                        // unmatched old value yields a zero Value, and the target becomes "0".
                        var conversedValueOfPDEndFadeTime = ConstantValues.Instance.EndFadeTimesForPD.Where(x => x.Key.ToString() == (subDevicePDPropertyPDEndFadeTimee.Format.Scale.SetValue)).FirstOrDefault();
                        decimal conversionFactorOfPDEndFadeTime = subDevicePD0PropertyEndFadeTimeAssigning.Format.Scale.Multiplier;
                        // A zero Multiplier throws here as well. The result is the number of
                        // Multiplier steps that equals the table value.
                        var divResultOfPDEndFadeTime = (conversedValueOfPDEndFadeTime.Value / conversionFactorOfPDEndFadeTime);
                        subDevicePD0PropertyEndFadeTimeAssigning.Format.Scale.SetValue = divResultOfPDEndFadeTime.ToString();
                    }
                    // Converting the old configuration file linked subdevice PD properties PDHoldTime to currently configuration's values respectively.
                    if (subDevicePDPropertyPDHoldTimee != null && subDevicePD0PropertyHoldTimeAssigning != null)
                    {
                        // This follows the same lookup-and-divide rule as the fade times, using
                        // the HoldTimesForPD table.
                        var conversedValueOfPDHoldTime = ConstantValues.Instance.HoldTimesForPD.Where(x => x.Key.ToString() == (subDevicePDPropertyPDHoldTimee.Format.Scale.SetValue)).FirstOrDefault();
                        decimal conversionFactorOfPDHoldTime = subDevicePD0PropertyHoldTimeAssigning.Format.Scale.Multiplier;
                        var divResultOfPDHoldTime = (conversedValueOfPDHoldTime.Value / conversionFactorOfPDHoldTime);
                        subDevicePD0PropertyHoldTimeAssigning.Format.Scale.SetValue = divResultOfPDHoldTime.ToString();
                    }
                }
            }
        }
    }
}
