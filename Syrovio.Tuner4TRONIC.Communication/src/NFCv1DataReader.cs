/*
 * Reads an NFCv1 tag's configuration memory through the FEIG-based NFC base reader. Most
 * per-register steps do nothing: they clear OperationStatus to None and report success. Real reads
 * happen in three places: the device identification register, one block range spanning all
 * readable sub-device and DALI property bytes, and a narrower range for a single CSM parameter.
 * Addresses are byte offsets that are turned into 4-byte block numbers for ReadTransponderData,
 * and the returned address-to-byte dictionary is stored on the tag, which is cast to NFCv1Tag. The
 * ecgDescription field supplies every address range.
 */
using Syrovio.Tuner4TRONIC.Communication.Communication.NFC;
using Syrovio.Tuner4TRONIC.Common;
using Syrovio.Tuner4TRONIC.DataModel;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Syrovio.Tuner4TRONIC.Communication
{
    public class NFCv1DataReader : NFCDataReader
    {
        /// <summary>
        /// Kept in this class as well as being passed to the base, so the range calculations below
        /// can query SubDevices and DaliProperties directly.
        /// </summary>
        private ECGDescription ecgDescription;

        public NFCv1DataReader(ECGDescription ecgDescription, INFCUnit nfcProgrammer, NFCTagInfo nfcTagInfo) :
            base(ecgDescription, nfcProgrammer, nfcTagInfo)
        {
            this.ecgDescription = ecgDescription;
        }

        protected override bool ReadDeviceIdentificationRegisterToTagObject(INFCTag nfcTag)
        {
            // A default register is created first only so its memory info can give the start
            // address and length to read; if the read returns null or no bytes, this default stays
            // on the tag and false is returned.
            nfcTag.DeviceIdentificationRegister = new NFCv1DeviceIdentificationRegister();
            NFCPredefinedMemoryInfo dirMemory = nfcTag.DeviceIdentificationRegister.DeviceIdentificationRegisterMemoryInfo;
            ByteArray data = ReadTransponder(dirMemory.StartAddress, dirMemory.Length);
            if (data != null && data.Count > 0)
            {
                NFCLog.Add("ReadDeviceIdentificationRegister - Data: " + data.ToString());
                // On success the default is replaced by a register built from the bytes that were
                // read.
                nfcTag.DeviceIdentificationRegister = new NFCv1DeviceIdentificationRegister(data);
                return true;
            }
            return false;
        }

        /// <summary>
        /// NFCv1 presents no access code, so this step always reports success.
        /// </summary>
        protected override bool PresentAccessCodeToTagObject(INFCTag nfcTag)
        {
            return true;
        }

        protected override bool ReadStatusRegisterToTagObject(INFCTag nfcTag)
        {
            // Delegates to the shared base helper with the NFCv1 format flag.
            return ReadStatusRegister(nfcTag, NFCDataFormatVersion.NFCv1);
        }

        protected override bool ReadTagContentToTagObject(INFCTag nfcTag)
        {
            // Nothing is read here: the status is cleared and success is reported.
            this.OperationStatus = FEIGStatusInfo.FEIGStatus.None;
            return true;
        }

        protected override bool ReadTableOfContentToTagObject(INFCTag nfcTag)
        {
            // Same pattern as the tag content step, with no transponder access.
            this.OperationStatus = FEIGStatusInfo.FEIGStatus.None;
            return true;
        }

        protected override bool ForceMemoryBankUpdates(INFCTag nfcTag)
        {
            // NFCv1 has no memory bank updates to force, so this only clears the status and
            // succeeds.
            OperationStatus = FEIGStatusInfo.FEIGStatus.None;
            return true;
        }

        protected override bool ReadControlRegisterToTagObject(INFCTag nfcTag)
        {
            // Same no-op pattern; the control register is not read.
            this.OperationStatus = FEIGStatusInfo.FEIGStatus.None;
            return true;
        }
        
        /// <summary>
        /// Reads one contiguous range from the lowest readable property byte up to the highest end
        /// address among the readable and DALI properties, and stores the whole result as the tag's
        /// ConfigData.
        /// </summary>
        protected override NFCECGProgrammingAndReadingStatus ReadAllMemoryBanksToTagObject(INFCTag nfcTag)
        {
            // For NFCv1 we only select the subdevices which can be read from the operational mode.

            var readableSubDevices = ecgDescription.SubDevices.Where(x => x.Readable).ToArray();

            #region Get minimum and maximum address
            // Only IsSupported is used from these settings; when DALI is unsupported, maxAddress
            // stays 0 and has no effect on the upper bound.
            DaliSettings daliSettings = new DaliSettings(this.ecgDescription, null, false);
            int maxAddress = 0;
            if (daliSettings.IsSupported)
            {
                // Each end address is exclusive: MemAddress plus ByteCount. Example: a property at
                // byte 20 with 2 bytes ends at 22. Max throws if no DALI property has an address
                // and a size.
                maxAddress = ecgDescription.DaliProperties.PropertyList.ToArray().Where(p => p.Allocation != null && p.Allocation.MemAddress != null && p.Allocation.Size != null).
                        Max(x => x.Allocation.MemAddress.ByteField + x.Allocation.Size.ByteCount);
            }

            // Min throws if no readable sub-device has a property with an address, so at least one
            // such property is required.
            var minAddress = readableSubDevices.SelectMany(x => x.PropertyList.Where(p => p.Allocation != null && p.Allocation.MemAddress != null)).Min(x => x.Allocation.MemAddress.ByteField);
            var protectedAddress = readableSubDevices.SelectMany(x => x.PropertyList.Where(p => p.Allocation != null && p.Allocation.MemAddress != null)).
                Max(x => x.Allocation.MemAddress.ByteField + x.Allocation.Size.ByteCount);

            //we have to read even the monitoring data parameters
            protectedAddress = protectedAddress > maxAddress ? protectedAddress : maxAddress;

            // Block index of the lowest readable byte, rounded down, so a start address that is not
            // a multiple of 4 still reads its partial block. Example: minAddress 6 gives block 1
            // (byte 4).
            int startBlockAddress = (int)Math.Floor(minAddress / 4.0);
            // Block count covers the byte span from the first block start to protectedAddress,
            // rounded up. Example: min 6, protected 21 gives ceil(17 / 4) = 5 blocks.
            int totalBlocks = (int)Math.Ceiling((protectedAddress - startBlockAddress * 4) / 4.0);
            #endregion Get minimum and maximum address

            // Reads totalBlocks consecutive blocks starting at block startBlockAddress.
            var dataBlocks = ReadTransponderData(startBlockAddress, totalBlocks);

            if (dataBlocks != null && dataBlocks.Count > 0)
            {
                // Logs the read bytes as space-separated hex pairs.
                NFCLog.Add("ReadAllMemoryBanks - Data: " + BitConverter.ToString(dataBlocks.Values.ToArray()).Replace("-", " "));
                ((NFCv1Tag)nfcTag).ConfigData = dataBlocks;                
                // ConfigData now holds every byte read, for later lookups by address.
                return NFCECGProgrammingAndReadingStatus.Ok;
            }
            // A null or empty result leaves the tag unchanged.
            return NFCECGProgrammingAndReadingStatus.Error;
        }

        /// <summary>
        /// No separate read is made for the monitoring bank; success is reported.
        /// </summary>
        protected override bool ReadMonitoringDataMemoryBankToTagObject(MPCPropertyAllocation monitoringDataParameterActualAllocation, INFCTag nfcTag)
        {
            return true;
        }

        /// <summary>
        /// Reads the CSM nominal current or the CSM tuning factor. The lookup tries the 4DIM, LANVIDOR,
        /// 24DIM and 34DIM configurations. Any other parameter type leaves mpcProperty false and
        /// ends in the NotSupported path.
        /// </summary>
        protected override bool ReadMPCPropertyFromECG(ApplicationConstants.ParameterType parameterType, INFCTag nfcTag)
        {
            // These instances only supply the sub-device and property names that are passed to the
            // lookup below.
            MPCProperty otconfiguration = null;
            bool mpcProperty = false;
            MPCDefinitionConstants.MPCOTConfig4DIM ocgCsmNominalCurrent4DIM = new MPCDefinitionConstants.MPCOTConfig4DIM();
            MPCDefinitionConstants.MPCOTConfig3DIM ocgCsmNominalCurrent3DIM = new MPCDefinitionConstants.MPCOTConfig3DIM();
            MPCDefinitionConstants.MPCOTConfig24DIM ocgCsmNominalCurrent24DIM = new MPCDefinitionConstants.MPCOTConfig24DIM();
            MPCDefinitionConstants.MPCOTConfig34DIM ocgCsmNominalCurrent34DIM = new MPCDefinitionConstants.MPCOTConfig34DIM();

            if (parameterType == ApplicationConstants.ParameterType.CSMNominalCurrent)
            {
                mpcProperty = GetMPCPropertyIfSupported(ApplicationConstants.ParameterType.CSMNominalCurrent,
                                                        this.ecgDescription, ocgCsmNominalCurrent4DIM.Subdevicename,
                                                        ocgCsmNominalCurrent3DIM.Subdevicename, ocgCsmNominalCurrent24DIM.Subdevicename,
                                                        ocgCsmNominalCurrent4DIM.CsmNominalCurrent, ocgCsmNominalCurrent3DIM.CsmNominalCurrent,
                                                        ocgCsmNominalCurrent24DIM.CsmNominalCurrent, ocgCsmNominalCurrent34DIM.Subdevicename,
                                                        ocgCsmNominalCurrent34DIM.CsmNominalCurrent, out otconfiguration);
            }
            else if (parameterType == ApplicationConstants.ParameterType.CSMTuningFactor)
            {
                mpcProperty = GetMPCPropertyIfSupported(ApplicationConstants.ParameterType.CSMTuningFactor,
                                                        this.ecgDescription, ocgCsmNominalCurrent4DIM.Subdevicename,
                                                        ocgCsmNominalCurrent3DIM.Subdevicename, ocgCsmNominalCurrent24DIM.Subdevicename,
                                                        ocgCsmNominalCurrent4DIM.CsmTuningFactor, ocgCsmNominalCurrent3DIM.CsmTuningFactor,
                                                        ocgCsmNominalCurrent24DIM.CsmTuningFactor, ocgCsmNominalCurrent34DIM.Subdevicename,
                                                        ocgCsmNominalCurrent34DIM.CsmTuningFactor, out otconfiguration);
            }

            // An unsupported parameter raises a NotSupported completion but returns true, so the
            // caller treats it as handled rather than failed.
            if (!mpcProperty)
            {
                RaiseProcessCompleted(new PageProcessArgs(PageProcessResult.NotSupported));
                return true;
            }

            // A supported lookup that yields no property falls through to false.
            if (otconfiguration != null)
            {
                int startBlockAddress, totalBlocks;
                // Computes a block range limited to the OTConfig properties that share this
                // property's PgmName.
                GetBlockAddress(out startBlockAddress, out totalBlocks, otconfiguration);
                var dataBlocks = ReadTransponderData(startBlockAddress, totalBlocks);
                if (dataBlocks != null && dataBlocks.Count > 0)
                {
                    NFCLog.Add("ReadAllMemoryBanks - Data: " + dataBlocks.Values.ToString());
                    ((NFCv1Tag)nfcTag).ConfigData = dataBlocks;                                        
                    // Checks that every byte of the property is in the read data before GetValue
                    // decodes it.
                    if (this.ReadFromDataBlocks(otconfiguration, dataBlocks))
                    {
                        var value = ((NFCv1Tag)nfcTag).GetValue(otconfiguration);
                        if (value != null)
                        {
                            // The decoded value is converted to Int32 and delivered through the
                            // response event.
                            this.RaiseResponseReceived(Convert.ToInt32(value));
                            return true;
                        }
                    }
                }
            }
            // Any failure in the read, the byte check or the decoding returns false without
            // raising a response.
            return false;
        }

        private void GetBlockAddress(out int startBlockAddress, out int totalBlocks, MPCProperty otconfiguration)
        {
            #region Get minimum and maximum address

            // Only programming sub-devices named OTConfig-1 or OTConfig-0 are considered.
            var subDevices = ecgDescription.SubDevices.Where(x => x.Programming && (x.PgmName == "OTConfig-1" || x.PgmName == "OTConfig-0"));
            // Materialised once because the sequence is enumerated again for both Min and Max.
            SubDevice[] readableSubDevices = subDevices as SubDevice[] ?? subDevices.ToArray();
            DaliSettings daliSettings = new DaliSettings(this.ecgDescription, null, false);
            int maxAddress = 0;
            if (daliSettings.IsSupported)
            {
                maxAddress = ecgDescription.DaliProperties.PropertyList.ToArray().Where(p => p.Allocation != null && p.Allocation.MemAddress != null && p.Allocation.Size != null).
                        Max(x => x.Allocation.MemAddress.ByteField + x.Allocation.Size.ByteCount);
            }
            // All OTConfig sub-devices are searched for properties with this PgmName. If none has
            // one, the property itself is used.
            IEnumerable<MPCProperty> subDevices1 = readableSubDevices.SelectMany(x => x.PropertyList.Where(y => y.PgmName == otconfiguration.PgmName)).DefaultIfEmpty(otconfiguration);
            // The Where filter can still leave nothing if the fallback property has no address, in
            // which case Min throws.
            var minAddress = subDevices1.Where(x => x.Allocation != null && x.Allocation.MemAddress != null).Min(x => x.Allocation.MemAddress.ByteField);

            var protectedAddress = subDevices1.Where(x => x.Allocation != null && x.Allocation.MemAddress != null).
                Max(x => x.Allocation.MemAddress.ByteField + x.Allocation.Size.ByteCount);
            //we have to read even the monitoring data parameters
            protectedAddress = protectedAddress > maxAddress ? protectedAddress : maxAddress;

            #endregion Get minimum and maximum address

            // Example: minAddress 6 gives block 1, which starts at byte 4.
            startBlockAddress = (int)Math.Floor(minAddress / 4.0); //Pagewise read so floor has been taken
            // Count is taken from the floored block start, so a span that crosses a block boundary
            // is fully covered. Example: min 6, protected 14 gives 3 blocks from block 1, covering
            // bytes 4 to 15.
            totalBlocks = (int)Math.Ceiling((protectedAddress - startBlockAddress * 4) / 4.0);
        }

        private bool ReadFromDataBlocks(MPCProperty mpcProperty, Dictionary<short, byte> dataBlocks)
        {
            // The walk starts at the property's first byte address.
            short startingAddress = mpcProperty.Allocation.MemAddress.ByteField;

            // Bit-only properties still need one byte. Example: ByteCount 0 and BitCount 3 give 1;
            // ByteCount 2 gives 2.
            byte size = (byte)Math.Max((int)mpcProperty.Allocation.Size.ByteCount, (mpcProperty.Allocation.Size.BitCount > 0 ? 1 : 0));//byte count for both Data and Alarm
            for (int count = 0; count < size; count++)
            {
                //read a byte
                byte dataRead = 0x00;
                // The byte value is discarded; the loop only proves that each address is present
                // and stops at the first missing one.
                if (!this.GetByte(startingAddress, dataBlocks, out dataRead))
                {
                    return false;
                }
                // Advances to the next byte address; keys in dataBlocks are byte addresses, not
                // block numbers.
                startingAddress += 1;
            }           
            return true;
        }

        #region GetValue from the DataBlocks

        /// <summary>
        /// Looks up one byte by its address; when the address is missing, data is 0x00 and false is
        /// returned.
        /// </summary>
        private bool GetByte(short address, Dictionary<short, byte> dataBlocks, out byte data)
        {
            data = 0x00;
            try
            {
                if (dataBlocks.ContainsKey(address))
                {
                    data = dataBlocks[address];
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception)
            {
                // Exceptions such as a null dictionary are rethrown unchanged to the caller.
                throw;
            }
        }

        #endregion GetValue from the DataBlocks

        /// <summary>
        /// Resetting the failure monitoring data is not handled for NFCv1 and always reports
        /// failure.
        /// </summary>
        protected override bool ReadResetFailureMonitoringDataMemoryBankToTagObject(INFCTag nfcTag)
        {
            return false;
        }
    }
}
