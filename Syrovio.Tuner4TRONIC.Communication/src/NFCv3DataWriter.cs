using System;
using System.Collections.Generic;
using System.Linq;
using Syrovio.Tuner4TRONIC.Common;
using Syrovio.Tuner4TRONIC.Communication.Communication.NFC;
using Syrovio.Tuner4TRONIC.DataModel;

namespace Syrovio.Tuner4TRONIC.Communication
{
    /// <summary>
    /// Programs tags with data format version NFCv3. Their content is the fixed area of 0x34 bytes
    /// from address 0 that NFCv3DataReader reads into TagContent: the values of the NFC3 sub device
    /// are put into its fields, the area is written back and read again for verification. The
    /// memory banks, passwords and monitoring data of NFCv2 do not exist in this format.
    /// </summary>
    public class NFCv3DataWriter : NFCDataWriter
    {
        #region Attributes

        /// <summary>
        /// Length of the tag content area.
        /// </summary>
        private const int TagContentLength = 0x34;

        private readonly ECGDescription ecgDescription;

        #endregion

        #region Constructors

        public NFCv3DataWriter(ECGDescription ecgDescription, INFCUnit nfcProgrammer, NFCTagInfo nfcTagInfo)
            : base(ecgDescription, nfcProgrammer, nfcTagInfo)
        {
            this.ecgDescription = ecgDescription;
        }

        #endregion

        #region Overrides

        protected override bool SetIndicesOfNonProgrammedMemoryBanks(INFCTag nfcTag)
        {
            return true;
        }

        /// <summary>
        /// Gets the value of the tag content field of the property.
        /// </summary>
        protected override byte GetByteValueFromGivenProperty(INFCTag nfcTag, MPCProperty property)
        {
            TagField field;
            return ((NFCv3Tag)nfcTag).TagContent.Content.TryGetValue(property.PgmName, out field) ? (byte)field.Value : default(byte);
        }

        /// <summary>
        /// NFCv3 tags carry no password page.
        /// </summary>
        protected override bool CheckPasswordProtection(string unlockCode, bool useFileOEMCode, bool oemLockAll, ApplicationConstants.ProgrammingModes programmingMode, INFCTag nfcTag)
        {
            return true;
        }

        protected override bool InitializeProgrammingParameters()
        {
            return true;
        }

        /// <summary>
        /// NFCv3 tags have no memory banks.
        /// </summary>
        protected override bool WriteByteToDataBlock(byte curMemBank, short curAddress, byte value, INFCTag nfcTag)
        {
            return false;
        }

        /// <summary>
        /// Puts the values of the writable properties of the NFC3 sub device into the fields of the
        /// tag content with the same program name.
        /// </summary>
        protected override bool UpdateTagSubDevices(INFCTag nfcTag, ApplicationConstants.ProgrammingModes programmingMode)
        {
            TagContent tagContent = ((NFCv3Tag)nfcTag).TagContent;
            SubDevice nfcV3SubDevice = this.ecgDescription.SubDevices.FirstOrDefault(x => x.PgmName == "NFC3");
            if (IsProgrammable(nfcV3SubDevice) && nfcV3SubDevice.PropertyList != null)
            {
                foreach (MPCProperty property in nfcV3SubDevice.PropertyList.Where(p => p.IsProgrammable && p.AccessType != null && p.AccessType.Contains("W")))
                {
                    TagField field;
                    if (tagContent.Content.TryGetValue(property.PgmName, out field))
                    {
                        field.Value = GetPropertyValue(property);
                    }
                }
            }

            RaiseUpdateSubdevicesComplete();
            return true;
        }

        protected override bool UpdateTagPassword(INFCTag nfcTag, string unlockCode, bool useFileOEMCode, ApplicationConstants.ProgrammingModes programmingMode)
        {
            RaiseUpdatePasswordComplete();
            return true;
        }

        protected override bool WriteAllMemoryBanks(INFCTag nfcTag, int forceProgrammingWithOneTimeCrcError)
        {
            return false;
        }

        /// <summary>
        /// Writes the tag content back to the tag. The blocks holding fields that cannot be read
        /// (the access codes) are left as they are.
        /// </summary>
        protected override bool WriteAll(INFCTag nfcTag)
        {
            TagContent tagContent = ((NFCv3Tag)nfcTag).TagContent;
            ByteArray content = tagContent.RestoreDataAll();
            if (content.Count != TagContentLength)
            {
                return false;
            }

            int bytesPerBlock = NFCPredefinedMemoryConstants.BytesPerBlock;
            HashSet<int> protectedBlocks = new HashSet<int>(tagContent.Content.Values.Where(x => !x.IsReadable)
                .SelectMany(x => Enumerable.Range(x.OffsetInBytes, (x.OffsetInBits + x.LengthInBits + 7) / 8))
                .Select(x => x / bytesPerBlock));
            int block = 0;
            while (block * bytesPerBlock < TagContentLength)
            {
                int firstBlock = block;
                while (block * bytesPerBlock < TagContentLength && !protectedBlocks.Contains(block))
                {
                    block++;
                }

                if (block > firstBlock && !this.Write(firstBlock * bytesPerBlock, content.Mid(firstBlock * bytesPerBlock, (block - firstBlock) * bytesPerBlock), nfcTag))
                {
                    return false;
                }

                block++;
            }

            NFCLog.Add("WriteTagContent - Data: " + content.ToString());
            RaiseProgramWithoutVerifyCompleted();
            return true;
        }

        /// <summary>
        /// Reads the tag content again and compares every readable field with the value written.
        /// </summary>
        protected override bool VerifyAll(INFCTag nfcTag)
        {
            ByteArray data = this.ReadTransponder(0x00, TagContentLength);
            if (data == null || data.Count != TagContentLength)
            {
                return false;
            }

            TagContent readContent = new TagContent();
            readContent.UpdateContent(data);
            foreach (KeyValuePair<string, TagField> field in ((NFCv3Tag)nfcTag).TagContent.Content.Where(x => x.Value.IsReadable))
            {
                if (readContent.Content[field.Key].Value != field.Value.Value)
                {
                    return false;
                }
            }

            RaiseProcessCompleted();
            return true;
        }

        /// <summary>
        /// The parameters of NFCv2 memory banks do not exist in this format.
        /// </summary>
        protected override bool WriteMPCPropertyToECG(ApplicationConstants.ParameterType parameterType, object value, INFCTag nfcTag)
        {
            RaiseProcessCompleted(new PageProcessArgs(PageProcessResult.NotSupported));
            return true;
        }

        protected override bool WriteMonitoringDataParameterToECG(MPCPropertyAllocation parameterActualAllocation, byte[] parameterValueInBytes, INFCTag nfcTag)
        {
            RaiseProcessCompleted(new PageProcessArgs(PageProcessResult.NotSupported));
            return true;
        }

        protected override bool WriteResetFailureCountersSupportedSubDevices(INFCTag nfcTag)
        {
            return false;
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Gets the value set in the property, from the first format present.
        /// </summary>
        private static ulong GetPropertyValue(MPCProperty property)
        {
            if (property.Format.Scale != null)
            {
                return Convert.ToUInt64(Binary.ConvertValueTo(property.Format.Scale.SetValue, Math.Max(property.Allocation.Size.ByteCount, (byte)1), property.Format.Scale.TypeField));
            }

            if (property.Format.Enum != null)
            {
                return Convert.ToUInt64(property.Format.Enum.SetValue);
            }

            if (property.Format.ExpValues != null)
            {
                return Convert.ToUInt64(property.Format.ExpValues.SetValue);
            }

            return property.Format.EnumValues != null ? Convert.ToUInt64(property.Format.EnumValues.SetValue) : 0;
        }

        #endregion
    }
}
