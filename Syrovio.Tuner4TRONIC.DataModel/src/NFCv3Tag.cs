using System;
using System.Collections.Generic;
using System.Linq;

namespace Syrovio.Tuner4TRONIC.DataModel
{
    /// <summary>
    /// Classe manipuler les Tags d'ECG de type NFCv3
    /// </summary>
    public class NFCv3Tag : NFCTagECGOperations, INFCTag
    {
        /// <summary>
        /// Registre d'Identificateur de device du Tag NFCv3
        /// </summary>
        private NFCv3DeviceIdentificationRegister deviceIdentificationRegisterNFCv3;

        /// <summary>
        /// Obtient or sets le registre d'Identificateur de device.
        /// </summary>
        /// <value>
        /// The device identification register.
        /// </value>
        public DeviceIdentificationRegister DeviceIdentificationRegister
        {
            get
            {
                return deviceIdentificationRegisterNFCv3;
            }
            set
            {
                // The cast throws InvalidCastException for any register that is not an
                // NFCv3DeviceIdentificationRegister. A null value is accepted.
                deviceIdentificationRegisterNFCv3 = (NFCv3DeviceIdentificationRegister)value;
            }
        }

        /// <summary>
        /// Obtient or sets le flag CLO feature
        /// </summary>
        /// <value>
        /// The CLO feature.
        /// </value>
        public bool CloFeature { get; set; }

        /// <summary>
        /// Obtient or sets l'info du Tag NFC
        /// </summary>
        /// <value>
        /// The tag Info.
        /// </value>
        public NFCTagInfo NFCTagInfo { get; set; }

        /// <summary>
        /// Obtient or sets le registre de Statut de device
        /// </summary>
        /// <value>
        /// The status register.
        /// </value>
        public StatusRegister StatusRegister { get; set; }

        /// <summary>
        /// Obtient le serial number du Tag NFC.
        /// </summary>
        /// <value>
        /// The serial number.
        /// </value>
        public ByteArray TagSerialNumber { get; internal set; }

        /// <summary>
        /// Obtient or sets le block lock
        /// </summary>
        /// <value>
        /// The block lock.
        /// </value>
        public ByteArray BlockLock { get; set; }

        /// <summary>
        /// Obtient or sets le nombre d'heures du temps de fonctionnement.
        /// </summary>
        /// <value>
        /// The operating time (hours).
        /// </value>
        public uint OpTimeHours { get; set; }

        /// <summary>
        /// Obtient or sets le nombre de minutes du temps de fonctionnement.
        /// </summary>
        /// <value>
        /// The operating time (minutes).
        /// </value>
        public uint OpTimeMinutes { get; set; }

        /// <summary>
        /// Obtient or sets le contenu du Tag NFC.
        /// </summary>
        /// <value>
        /// The tag content.
        /// </value>
        public TagContent TagContent { get; set; }

        /// <summary>
        /// Initialise une nouvelle instance de la classe <see cref="NFCv3Tag"/>.
        /// </summary>
        public NFCv3Tag()
        {
            // TagContent is created up front, so UpdateNFC3SubDevice never passes a null content
            // to GetValue. MemoryBanks starts out null.
            TagContent = new TagContent();
        }

        /// <summary>
        /// Obtient or sets le memory banks
        /// </summary>
        /// <value>
        /// The memory banks.
        /// </value>
        public List<MemoryBank> MemoryBanks { get; set; }

        /// <summary>
        /// Met à jour l'objet du ECG description pour avoir la dernière valeur du Tag NFC.
        /// </summary>
        /// <param name="ecgDescription">Description ECG.</param>
        public override void UpdateECGSubDevices(ECGDescription ecgDescription)
        {
            // The sub devices are looked up by program name. Each update below relies on the NFC3
            // sub device already holding the tag values, which UpdateNFC3SubDevice writes.
            SubDevice[] subDevices = ecgDescription.SubDevices.ToArray();

            SubDevice nfcV3SubDevice = subDevices.FirstOrDefault(x => x.PgmName == "NFC3");
            SubDevice operatingTimeTargetSubDevice = subDevices.FirstOrDefault(x => x.PgmName == "Info-0");
            // Update ECG "Info" sub device for operating time properties
            UpdateOperatingTimeMPCProperty(nfcV3SubDevice, operatingTimeTargetSubDevice);

            // Update ECG "OTCONFIG" sub device for operating current properties
            SubDevice operatingCurrentTargetSubDevice = subDevices.FirstOrDefault(x => x.PgmName == "OTConfig-2");
            // Nominal current is copied verbatim from the NFC3 property. Nothing is copied unless
            // both source and target have a value.
            UpdateOperatingCurrentMPCProperty(nfcV3SubDevice, operatingCurrentTargetSubDevice);

            SubDevice constantLumenTargetSubDevice = subDevices.FirstOrDefault(x => x.PgmName == "ConstLum-0");
            // Constant light output is updated last. Its steps, levels and enable flag are all
            // derived from the NFC3 CLO properties.
            UpdateCLOMPCProperty(nfcV3SubDevice, constantLumenTargetSubDevice);
        }

        /// <summary>
        /// Calculate and return operating time value from NFC subdevice properties.
        /// </summary>
        /// <param name="sourceMpcProperty">Source MPCProperty for operating time.</param>
        /// <returns>Operating time value.</returns>
        private dynamic CalculateOperatingTimeValueFromNFC3SubDeviceProperty(MPCProperty sourceMpcProperty)
        {
            // Results are only computed when the source property has a Format, a Scale and a
            // SetValue.
            if (IsMPCPropertyValid(sourceMpcProperty))
            {
                // Fetch scale value and convert it into unsigned 24 bit integer
                byte[] operatingTimeArray = BitConverter.GetBytes(Convert.ToUInt64(sourceMpcProperty.Format.Scale.SetValue));

                // operatingTimeValue_byteCount is the number of bytes resulting in memory reading.
                // Calculate the operating time value using only the above number of bytes.
                if (sourceMpcProperty.Allocation != null)
                {
                    // The buffer length follows the property's memory allocation, not the 8 bytes
                    // BitConverter produces. The value width therefore comes from the device
                    // description.
                    byte[] operatingTimeValueCalcutatedFromEcc = new byte[sourceMpcProperty.Allocation.Size.ByteCount];
                    for (int count = 0; count < sourceMpcProperty.Allocation.Size.ByteCount; count++)
                    {
                        // Each byte is decoded separately through the ECC routine. BitConverter
                        // gives the least significant byte first on little-endian platforms, so
                        // only the low-order ByteCount bytes of the stored value are used.
                        operatingTimeValueCalcutatedFromEcc[count] = OperatingTimeCalculation.CalcValueFromDataPlusEcc(operatingTimeArray[count]);
                    }
                    // Convert the byte1 byte2 byte3 to a 24 bit integer value 
                    Array.Reverse(operatingTimeValueCalcutatedFromEcc);
                    // Reversing puts the most significant byte first, so the hex concatenation
                    // reads as a big-endian number. For example, decoded bytes 0x12, 0x34, 0x56
                    // become "563412", which parses to 0x563412 before the multiplication by 240.
                    return Convert.ToInt32(string.Concat(Array.ConvertAll(operatingTimeValueCalcutatedFromEcc, b => b.ToString("X"))), 16) * 240;
                }
                // The property has a value but no allocation, so the result is 0 rather than null.
                return 0;
            }
            // Null means the source property or its value is missing. The caller still writes
            // Convert.ToString of this result into the target.
            return null;
        }

        /// <summary>
        /// Update the MPCProperty for operating Time 
        /// </summary>
        /// <param name="sourceSubDevice">NFC3 sub device</param>
        /// <param name="targetSubDevice">Info sub device</param>
        private void UpdateOperatingTimeMPCProperty(SubDevice sourceSubDevice, SubDevice targetSubDevice)
        {
            // Both sub devices are dereferenced without a null check. UpdateECGSubDevices throws
            // if "NFC3" or "Info-0" is absent from the description.
            MPCProperty operatingTimeProperty = sourceSubDevice.PropertyList.Where(x => x.PgmName == "NFC3:OpsTime").Select(x => x).FirstOrDefault();
            MPCProperty operatingTimeInfoProperty = targetSubDevice.PropertyList.Where(x => x.PgmName == "Info-0:LampOperationCounter").Select(x => x).FirstOrDefault();

            if (IsMPCPropertyValid(operatingTimeInfoProperty))
            {
                MPCScale opsScale = operatingTimeInfoProperty.Format.Scale;
                // Only the target is checked here. A missing or incomplete source reaches the
                // calculation method, which handles it by returning null.
                opsScale.SetValue = Convert.ToString(CalculateOperatingTimeValueFromNFC3SubDeviceProperty(operatingTimeProperty));
            }
        }

        /// <summary>
        /// Determines whether [is mpc property valid] [the specified mpc property].
        /// </summary>
        /// <param name="mpcProperties">The mpc properties.</param>
        /// <returns>
        ///   <c>true</c> if [is mpc property valid] [the specified mpc property]; otherwise, <c>false</c>.
        /// </returns>
        private bool IsMPCPropertyValid(params MPCProperty[] mpcProperties)
        {
            // A property counts as valid only if it and its Format, Scale and SetValue are all
            // non-null. One invalid entry in the params array makes the whole call false.
            if (mpcProperties.Any(x => x == null || x.Format == null || x.Format.Scale == null || x.Format.Scale.SetValue == null))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Update the MPCProperty for operating current
        /// </summary>
        /// <param name="sourceNFCv3SubDevice">NFC3 sub device.</param>
        /// <param name="targetOperatingTimeSubDevcie">OTConfig-2 item.</param>
        private void UpdateOperatingCurrentMPCProperty(SubDevice sourceNFCv3SubDevice, SubDevice targetOperatingTimeSubDevcie)
        {
            MPCProperty operatingCurrentProperty = sourceNFCv3SubDevice.PropertyList.Where(x => x.PgmName == "NFC3:Current").Select(x => x).FirstOrDefault();
            IOTConfig otconfig4Dim = new MPCDefinitionConstants.MPCOTConfig24DIM();
            MPCProperty operatingCurrentInfoProperty = targetOperatingTimeSubDevcie.PropertyList.Where(x => x.PgmName == otconfig4Dim.CsmNominalCurrent).Select(x => x).FirstOrDefault();

            if (IsMPCPropertyValid(operatingCurrentProperty, operatingCurrentInfoProperty))
            {
                operatingCurrentInfoProperty.Format.Scale.SetValue = operatingCurrentProperty.Format.Scale.SetValue;
            }
        }

        /// <summary>
        /// Update the CLO mpc property.
        /// </summary>
        /// <param name="sourceNFCv3SubDevice">NFC3 sub device.</param>
        /// <param name="constantLumenTargetSubDevice">ConstLum sub device.</param>
        private void UpdateCLOMPCProperty(SubDevice sourceNFCv3SubDevice, SubDevice constantLumenTargetSubDevice)
        {
            List<MPCProperty> cloMPCPropertiesFromSourceSubDevice;
            Dictionary<string, byte> convertedSourcesValuesInByte = OperatingTimeAndLevelValuesInBytesFromSourceSubDeviceMPCPorperties(sourceNFCv3SubDevice, out cloMPCPropertiesFromSourceSubDevice);

            IConstLumenInterface mpcConstantLumenMemoryBank = new MPCDefinitionConstants.MPCConstantLumenMemoryBank();
            // These dictionaries come from MPCDefinitionConstants and are passed by ref to
            // ConvertCLOTagToT4T. The written values are whatever they hold after that call, or
            // their initial contents when CLO-Adjust is invalid.
            Dictionary<string, ulong> convertedOperatingTimeValues = MPCDefinitionConstants.MPCNFC3MemoryBank.convertedOperatingTimeValues;
            Dictionary<string, int> convertedLevelValues = MPCDefinitionConstants.MPCNFC3MemoryBank.convertedLevelValues;

            MPCProperty cloAdjustPropertyFromSourceSubDevice = sourceNFCv3SubDevice.PropertyList.Where(x => x.PgmName == "NFC3:CLO-Adjust").Select(x => x).FirstOrDefault();
            if (IsMPCPropertyValid(cloAdjustPropertyFromSourceSubDevice))
            {
                // Missing CLO1 to CLO8 entries fall back to FirstOrDefault's default pair, so a
                // byte value of 0 is passed for them.
                CLOCalculation.ConvertCLOTagToT4T(Convert.ToInt32(cloAdjustPropertyFromSourceSubDevice.Format.Scale.SetValue),
                    convertedSourcesValuesInByte.FirstOrDefault(x => x.Key == "NFC3:CLO1").Value,
                    convertedSourcesValuesInByte.FirstOrDefault(x => x.Key == "NFC3:CLO2").Value,
                    convertedSourcesValuesInByte.FirstOrDefault(x => x.Key == "NFC3:CLO3").Value,
                    convertedSourcesValuesInByte.FirstOrDefault(x => x.Key == "NFC3:CLO4").Value,
                    convertedSourcesValuesInByte.FirstOrDefault(x => x.Key == "NFC3:CLO5").Value,
                    convertedSourcesValuesInByte.FirstOrDefault(x => x.Key == "NFC3:CLO6").Value,
                    convertedSourcesValuesInByte.FirstOrDefault(x => x.Key == "NFC3:CLO7").Value,
                    convertedSourcesValuesInByte.FirstOrDefault(x => x.Key == "NFC3:CLO8").Value,
                    ref convertedLevelValues,
                    ref convertedOperatingTimeValues);
            }

            // Operating times and adjust levels are written only to target properties whose
            // program name is a key in the matching dictionary. Other ConstLum properties keep
            // their values.
            UpdatedTheOperatingTimeMPCPorpertiesFromTargetSubDevice(constantLumenTargetSubDevice, convertedOperatingTimeValues);
            UpdateAdjustLevelMPCPropertiesFromTargetSubDevice(constantLumenTargetSubDevice, convertedLevelValues);

            // The enable flag is derived from the raw source properties, not from the converted
            // dictionaries.
            UpdateClmEnableMPCPropertyFromTargetSubDevice(constantLumenTargetSubDevice, cloMPCPropertiesFromSourceSubDevice, cloAdjustPropertyFromSourceSubDevice);
        }

        /// <summary>
        /// Update the ADJUST1-8 level mpc propeties from target sub device.
        /// </summary>
        /// <param name="constantLumenTargetSubDevice">ConstLum sub device.</param>
        /// <param name="convertedLevelValues">The converted level values.</param>
        private void UpdateAdjustLevelMPCPropertiesFromTargetSubDevice(SubDevice constantLumenTargetSubDevice, Dictionary<string, int> convertedLevelValues)
        {
            // An absent ConstLum sub device or property list is skipped silently. The level and
            // time updates do nothing in that case.
            if (constantLumenTargetSubDevice != null && constantLumenTargetSubDevice.PropertyList != null)
            {
                foreach (MPCProperty clmProperty in constantLumenTargetSubDevice.PropertyList)
                {
                    if (IsMPCPropertyValid(clmProperty) && convertedLevelValues.Any(x => x.Key == clmProperty.PgmName))
                    {
                        // Dictionary keys are unique, so FirstOrDefault returns the single value
                        // already confirmed by Any.
                        clmProperty.Format.Scale.SetValue = Convert.ToString(convertedLevelValues.FirstOrDefault(x => x.Key == clmProperty.PgmName).Value);
                    }
                }
            }
        }

        /// <summary>
        /// Updates the time of the operating.
        /// </summary>
        /// <param name="constantLumenTargetSubDevice">The constant lumen target sub device.</param>
        /// <param name="convertedOperatingTimeValues">The converted operating time values.</param>
        private void UpdatedTheOperatingTimeMPCPorpertiesFromTargetSubDevice(SubDevice constantLumenTargetSubDevice, Dictionary<string, ulong> convertedOperatingTimeValues)
        {
            if (constantLumenTargetSubDevice != null && constantLumenTargetSubDevice.PropertyList != null)
            {
                foreach (MPCProperty clmProperty in constantLumenTargetSubDevice.PropertyList)
                {
                    if (IsMPCPropertyValid(clmProperty) && convertedOperatingTimeValues.Any(x => x.Key == clmProperty.PgmName))
                    {
                        // The ulong time value is stored as its decimal string.
                        clmProperty.Format.Scale.SetValue = Convert.ToString(convertedOperatingTimeValues.FirstOrDefault(x => x.Key == clmProperty.PgmName).Value);
                    }
                }
            }
        }

        /// <summary>
        /// Operatings the time and level values in bytes from source sub device mpc porperties.
        /// </summary>
        /// <param name="sourceNFCv3SubDevice">The source NFCv3 sub device.</param>
        /// <param name="cloMPCPropertiesFromSyounrceSubDevice">The clo mpc properties from syounrce sub device.</param>
        /// <returns>Dictionary contains mpcproperties name and setvalue</returns>
        private static Dictionary<string, byte> OperatingTimeAndLevelValuesInBytesFromSourceSubDeviceMPCPorperties(SubDevice sourceNFCv3SubDevice, out List<MPCProperty> cloMPCPropertiesFromSyounrceSubDevice)
        {
            cloMPCPropertiesFromSyounrceSubDevice = new List<MPCProperty>();
            List<string> cloMPCPropertyPgmNameFromSourceSubDevcie = MPCDefinitionConstants.MPCNFC3MemoryBank.cloMPPropertiesFromNFCSubDevice;

            // Only NFC3 properties whose program names appear in the CLO name list are kept. The
            // same list is handed back to the caller for the enable check.
            cloMPCPropertiesFromSyounrceSubDevice = sourceNFCv3SubDevice.PropertyList.Where(x => cloMPCPropertyPgmNameFromSourceSubDevcie.Any(y => y == x.PgmName)).Select(x => x).ToList();
            Dictionary<string, byte> sourcesValuesDictionary = new Dictionary<string, byte>();

            for (int index = 0; index < cloMPCPropertiesFromSyounrceSubDevice.Count; index++)
            {
                if (cloMPCPropertiesFromSyounrceSubDevice[index] != null && cloMPCPropertiesFromSyounrceSubDevice[index].Format != null
                    && cloMPCPropertiesFromSyounrceSubDevice[index].Format.Scale != null
                    && cloMPCPropertiesFromSyounrceSubDevice[index].Format.Scale.SetValue != null)
                {
                    // Convert.ToByte throws if a value is outside 0 to 255 or is not numeric. Add
                    // throws if two kept properties share a program name.
                    sourcesValuesDictionary.Add(cloMPCPropertiesFromSyounrceSubDevice[index].PgmName, Convert.ToByte(cloMPCPropertiesFromSyounrceSubDevice[index].Format.Scale.SetValue));
                }
            }
            return sourcesValuesDictionary;
        }

        /// <summary>
        /// Update the ClmEnable mpc property from target sub device.
        /// </summary>
        /// <param name="constantLumenTargetsubDevice">Target ConstLum sub device.</param>
        /// <param name="cloMPCPropertiesFromSourceSubDevice">The clo mpc properties from source sub device.</param>
        /// <param name="cloAdjustPropertyFromSourceSubDevice">The clo adjust property from source sub device.</param>
        private void UpdateClmEnableMPCPropertyFromTargetSubDevice(SubDevice constantLumenTargetsubDevice, List<MPCProperty> cloMPCPropertiesFromSourceSubDevice, MPCProperty cloAdjustPropertyFromSourceSubDevice)
        {
            IConstLumenInterface mpcConstantLumenMemoryBank = new MPCDefinitionConstants.MPCConstantLumenMemoryBank();

            // This dereferences the target's PropertyList without a null check, unlike the level
            // and time updates.
            MPCProperty clmEnableMpcProperty = constantLumenTargetsubDevice.PropertyList.Where(x => x.PgmName == mpcConstantLumenMemoryBank.PropClmCmdBit7).Select(x => x).FirstOrDefault();
            if (IsMPCPropertyValid(clmEnableMpcProperty))
            {
                // The flag is written as the strings "1" and "0" rather than a boolean.
                if (IsClmEnableMPCPropertyEnabled(cloMPCPropertiesFromSourceSubDevice, cloAdjustPropertyFromSourceSubDevice))
                {
                    clmEnableMpcProperty.Format.Scale.SetValue = "1";
                }
                else
                {
                    clmEnableMpcProperty.Format.Scale.SetValue = "0";
                }
            }
        }

        /// <summary>
        /// Determines whether [is clm enable MPC property enabled] [the specified clo MPC properties from source sub device].
        /// </summary>
        /// <param name="cloMPCPropertiesFromSourceSubDevice">The clo MPC properties from source sub device.</param>
        /// <param name="cloAdjustPropertyFromSourceSubDevice">The clo adjust property from source sub device.</param>
        /// <returns>
        ///   <c>true</c> if [is clm enable MPC property enabled] [the specified clo MPC properties from source sub device]; otherwise, <c>false</c>.
        /// </returns>
        private bool IsClmEnableMPCPropertyEnabled(List<MPCProperty> cloMPCPropertiesFromSourceSubDevice, MPCProperty cloAdjustPropertyFromSourceSubDevice)
        {
            // At least one valid CLO step and a valid CLO-Adjust are both required before anything
            // counts as enabled.
            if (cloMPCPropertiesFromSourceSubDevice.Any(x => IsMPCPropertyValid(x)) && IsMPCPropertyValid(cloAdjustPropertyFromSourceSubDevice))
            {
                // The enable test compares strings. Any step, or the adjust value, differing from
                // its default as text turns the feature on.
                if (cloMPCPropertiesFromSourceSubDevice.Any(x => x.Format.Scale.SetValue != x.Format.Scale.Default) || cloAdjustPropertyFromSourceSubDevice.Format.Scale.SetValue != cloAdjustPropertyFromSourceSubDevice.Format.Scale.Default)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Details for ECG
        /// </summary>
        /// <param name="ecgDescription"> ECGDescription</param>
        public override void UpdateNFC3SubDevice(ECGDescription ecgDescription)
        {
            //Read values from Tag.
            SubDevice nfcV3SubDevice = ecgDescription.SubDevices.ToArray().FirstOrDefault(x => x.PgmName == "NFC3");

            // Only properties with read access and a memory allocation are filled. The first
            // non-null format kind wins, in the order Scale, HexBytes, Enum, ExpValues,
            // EnumValues.
            if (nfcV3SubDevice != null && nfcV3SubDevice.PropertyList != null)
            {
                foreach (MPCProperty mpcProperty in nfcV3SubDevice.PropertyList)
                {
                    // AccessType and Format are dereferenced here without a null check, unlike
                    // UpdateSubDevice, which tests AccessType first.
                    if (mpcProperty.AccessType.Contains("R") && mpcProperty.Allocation != null)
                    {
                        if (mpcProperty.Format.Scale != null)
                        {
                            // This overload reads from TagContent. The DALI settings read through
                            // the GetValue overload without a tag content argument.
                            mpcProperty.Format.Scale.SetValue = Convert.ToString(GetValue(mpcProperty, this.TagContent));
                        }
                        else if (mpcProperty.Format.HexBytes != null)
                        {
                            mpcProperty.Format.HexBytes.SetValue = Convert.ToString(GetValue(mpcProperty, this.TagContent));
                        }
                        else if (mpcProperty.Format.Enum != null)
                        {
                            var value = GetValue(mpcProperty, this.TagContent);
                            if (value != null)
                            {
                                // Null from GetValue leaves the previous enum value in place. The
                                // cast assumes the value fits in a byte.
                                mpcProperty.Format.Enum.SetValue = (byte)(value);
                            }
                        }
                        else if (mpcProperty.Format.ExpValues != null)
                        {
                            var value = GetValue(mpcProperty, this.TagContent);
                            if (value != null)
                            {
                                mpcProperty.Format.ExpValues.SetValue = (byte)(value);
                            }
                        }
                        else if (mpcProperty.Format.EnumValues != null)
                        {
                            var value = GetValue(mpcProperty, this.TagContent);
                            if (value != null)
                            {
                                mpcProperty.Format.EnumValues.SetValue = (byte)(value);
                            }
                        }
                    }
                }
            }
            // This resets the instance back to channel 0 so that later readers see the first
            // channel.
            ecgDescription.SetInstanceValue(0);
        }

        /// <summary>
        /// Mises à jour ecg dali settings.
        /// </summary>
        /// <param name="ecgDescription">ECGDescription.</param>
        public override void UpdateECGDaliSettings(ECGDescription ecgDescription)
        {
            //Read values from Tag.
            if (ecgDescription != null && ecgDescription.DaliProperties != null)
            {
                if (ecgDescription.DaliProperties.IsMultipleInstanceSupported)
                {
                    // The loop visits every index from 0 through MaxNumberofChannelsSupported
                    // inclusive. Each index is selected as the current instance before its
                    // properties are read.
                    for (int i = 0; i <= ecgDescription.DaliProperties.MaxNumberofChannelsSupported; i++)
                    {
                        ecgDescription.SetInstanceValue(i);
                        UpdateDaliSettingsProperties(ecgDescription);
                    }
                }
                else
                {
                    ecgDescription.SetInstanceValue(0);
                    UpdateDaliSettingsProperties(ecgDescription);
                }
            }
            // This runs even when DaliProperties is absent, and leaves the description on instance
            // 0. A null ecgDescription throws here.
            ecgDescription.SetInstanceValue(0);
        }

        /// <summary>
        /// Extract a variable from NFCv3 reply memory dump
        /// </summary>
        /// <param name="memBank">memBank</param>
        /// <param name="memAddress">memAddress</param>
        /// <returns>Valeur</returns>
        protected override byte? ExtractReplyValue(byte memBank, short memAddress)
        {
            // A null MemoryBanks list or a bank not yet read ends up as null, never an exception,
            // so callers must treat null as "no value".
            try
            {
                // Banks are matched by MemoryBankIndex, not by position in the list.
                MemoryBank t = MemoryBanks.FirstOrDefault(x => x.MemoryBankIndex == memBank);
                if (t != null)
                {
                    // An address beyond the bank data throws, and the exception is caught below.
                    return t.Data[memAddress];
                }
            }

            catch (Exception)
            {
                // This exception could be because, current memory bank still not in reply list.
                return null;
            }
            // A bank that is not in the list also yields null.
            return null;
        }

        /// <summary>
        /// Update SubDevice for NFC Tag
        /// </summary>
        /// <param name="subdevice">subdevice</param>
        private void UpdateSubDevice(SubDevice subdevice)
        {
            foreach (MPCProperty mpcProperty in subdevice.PropertyList)
            {
                // AccessType is checked for null here before Contains is called on it.
                if (mpcProperty.AccessType != null && mpcProperty.AccessType.Contains("R") && mpcProperty.Allocation != null)
                {
                    if (mpcProperty.Format.Scale != null)
                    {
                        mpcProperty.Format.Scale.SetValue = Convert.ToString(GetValue(mpcProperty));
                    }
                    else if (mpcProperty.Format.HexBytes != null)
                    {
                        mpcProperty.Format.HexBytes.SetValue = Convert.ToString(GetValue(mpcProperty));
                    }
                    else if (mpcProperty.Format.Enum != null)
                    {
                        var value = GetValue(mpcProperty);
                        if (value != null)
                        {
                            mpcProperty.Format.Enum.SetValue = (byte)(value);
                        }
                    }
                    else if (mpcProperty.Format.ExpValues != null)
                    {
                        var value = GetValue(mpcProperty);
                        if (value != null)
                        {
                            mpcProperty.Format.ExpValues.SetValue = (byte)(value);
                        }
                    }
                    else if (mpcProperty.Format.EnumValues != null)
                    {
                        var value = GetValue(mpcProperty);
                        if (value != null)
                        {
                            mpcProperty.Format.EnumValues.SetValue = (byte)(value);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Update DaliSettings Properties
        /// </summary>
        /// <param name="ecgDescription">ECGDescription</param>
        void UpdateDaliSettingsProperties(ECGDescription ecgDescription)
        {
            //Read values from Tag.          
            foreach (MPCProperty mpcProperty in ecgDescription.DaliProperties.PropertyList)
            {
                // The same format precedence applies as when filling the NFC3 properties. Values
                // are read for whichever instance SetInstanceValue last selected.
                if (mpcProperty.AccessType.Contains("R") && mpcProperty.Allocation != null)
                {

                    if (mpcProperty.Format.Scale != null)
                    {
                        mpcProperty.Format.Scale.SetValue = Convert.ToString(GetValue(mpcProperty));
                    }
                    else if (mpcProperty.Format.HexBytes != null)
                    {
                        mpcProperty.Format.HexBytes.SetValue = Convert.ToString(GetValue(mpcProperty));
                    }
                    else if (mpcProperty.Format.Enum != null)
                    {
                        var value = GetValue(mpcProperty);
                        if (value != null)
                        {
                            mpcProperty.Format.Enum.SetValue = (byte)(value);
                        }
                    }
                    else if (mpcProperty.Format.ExpValues != null)
                    {
                        var value = GetValue(mpcProperty);
                        if (value != null)
                        {
                            mpcProperty.Format.ExpValues.SetValue = (byte)(value);
                        }
                    }
                    else if (mpcProperty.Format.EnumValues != null)
                    {
                        var value = GetValue(mpcProperty);
                        if (value != null)
                        {
                            mpcProperty.Format.EnumValues.SetValue = (byte)(value);
                        }
                    }
                }
            }
        }
    }
}
