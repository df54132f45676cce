using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using Syrovio.Tuner4TRONIC.Common;
using Syrovio.Tuner4TRONIC.DataModel;

namespace Syrovio.Tuner4TRONIC.Communication
{
    /// <summary>
    /// Base of the NFC tag readers and writers: the transfers to and from the tag through the NFC
    /// reader, the registers of the tag (status, control), the RF passwords and the lookups in the
    /// ECG description that every data format version shares. The status of the last transfer is
    /// kept in OperationStatus; a failed read or write of tag data is also raised as an event.
    /// </summary>
    public abstract class NFCCommunicationBase
    {
        #region Fields

        /// <summary>
        /// The password the transponders are delivered with; the reader also falls back to it.
        /// </summary>
        private const string DefaultRFPassword = "00000000";

        private readonly INFCUnit nfcProgrammer;

        private readonly NFCTagInfo nfcTagInfo;

        #endregion

        #region Constructor

        protected NFCCommunicationBase(INFCUnit nfcProgrammer, NFCTagInfo nfcTagInfo)
        {
            this.nfcProgrammer = nfcProgrammer;
            this.nfcTagInfo = nfcTagInfo;
            if (nfcProgrammer != null)
            {
                nfcProgrammer.ECGResponseTimeout += (sender, e) => Raise(this.ECGDisconnected);
                nfcProgrammer.ProgrammerDisconnected += (sender, e) => Raise(this.ReaderDisconnected);
            }
        }

        #endregion

        #region Events

        public event Action ECGDisconnected;

        public event Action ReaderDisconnected;

        public event Action NoTransponderDetected;

        public event Action AddressErrorDetected;

        public event Action WriteErrorDetected;

        public event Action DataFalseDetected;

        public event Action<bool> RFPasswordUnlockStatus;

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the status the reader returned for the last transfer (None when it
        /// succeeded).
        /// </summary>
        public FEIGStatusInfo.FEIGStatus OperationStatus { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the running operation was stopped; no events are
        /// raised after a stop.
        /// </summary>
        public bool IsCurrentOperationStopped { get; set; }

        #endregion

        #region Public Methods

        /// <summary>
        /// Reads the status register and tells whether the ECG under the tag is powered.
        /// </summary>
        public bool CheckIfNFCECGIsON(INFCTag nfcTag, NFCDataFormatVersion nfcDataFormatVersion, out FEIGStatusInfo.FEIGStatus operationStatus)
        {
            bool isRead = this.ReadStatusRegister(nfcTag, nfcDataFormatVersion);
            operationStatus = this.OperationStatus;
            return isRead && nfcTag.StatusRegister != null && nfcTag.StatusRegister.EcgPowerOnStatus == EcgPowerOnState.EcgOn;
        }

        #endregion

        #region Protected Methods - Transfers

        /// <summary>
        /// Reads blocks of 4 bytes; the result is keyed by byte address.
        /// </summary>
        protected Dictionary<short, byte> ReadTransponderData(int startBlockAddress, int totalBlocks)
        {
            FEIGStatusInfo.FEIGStatus status;
            Dictionary<short, byte> data = this.nfcProgrammer.ReadTransponder(startBlockAddress, totalBlocks, this.nfcTagInfo, out status);
            this.SetOperationStatus(status);
            return data;
        }

        /// <summary>
        /// Reads length bytes from a byte address; null when any of them could not be read.
        /// </summary>
        protected ByteArray ReadTransponder(int startAddress, int length)
        {
            int bytesPerBlock = NFCPredefinedMemoryConstants.BytesPerBlock;
            int startBlock = startAddress / bytesPerBlock;
            int totalBlocks = ((startAddress + length + bytesPerBlock - 1) / bytesPerBlock) - startBlock;
            Dictionary<short, byte> data = this.ReadTransponderData(startBlock, totalBlocks);
            if (data == null)
            {
                return null;
            }

            ByteArray result = new ByteArray(length);
            for (int address = startAddress; address < startAddress + length; address++)
            {
                byte value;
                if (!data.TryGetValue((short)address, out value))
                {
                    return null;
                }

                result.Add(value);
            }

            return result;
        }

        /// <summary>
        /// Programs the bytes of the dictionary (keyed by byte address) in whole blocks.
        /// </summary>
        protected bool ProgramTransponder(Dictionary<short, byte> dataBlocks, int bank0StartAddress, int bank0EndAddress)
        {
            FEIGStatusInfo.FEIGStatus status;
            bool isProgrammed = this.nfcProgrammer.ProgramTransponder(dataBlocks, this.nfcTagInfo, bank0StartAddress, bank0EndAddress, out status);
            this.SetOperationStatus(status);
            return isProgrammed && this.OperationStatus == FEIGStatusInfo.FEIGStatus.None;
        }

        /// <summary>
        /// Writes bytes at a byte address. A range that does not fill whole blocks is merged into
        /// the blocks read from the tag first. The result is only reported in OperationStatus, so
        /// a write may be used to probe the tag (e.g. whether it is locked).
        /// </summary>
        protected bool Write(int address, ByteArray data, INFCTag nfcTag)
        {
            int bytesPerBlock = NFCPredefinedMemoryConstants.BytesPerBlock;
            int startBlock = address / bytesPerBlock;
            int offset = address - (startBlock * bytesPerBlock);
            ByteArray blocks = data;
            if (offset != 0 || data.Count % bytesPerBlock != 0)
            {
                int totalBlocks = (offset + data.Count + bytesPerBlock - 1) / bytesPerBlock;
                FEIGStatusInfo.FEIGStatus readStatus;
                Dictionary<short, byte> read = this.nfcProgrammer.ReadTransponder(startBlock, totalBlocks, this.nfcTagInfo, out readStatus);
                this.OperationStatus = readStatus;
                if (read == null || read.Count < totalBlocks * bytesPerBlock)
                {
                    return false;
                }

                blocks = new ByteArray(Enumerable.Range(startBlock * bytesPerBlock, totalBlocks * bytesPerBlock).Select(x => read[(short)x]));
                blocks.Copy(offset, data);
            }

            FEIGStatusInfo.FEIGStatus status;
            bool isWritten = this.nfcProgrammer.ProgramTransponder(startBlock, blocks, this.nfcTagInfo, out status);
            this.OperationStatus = status;
            return isWritten && status == FEIGStatusInfo.FEIGStatus.None;
        }

        /// <summary>
        /// Checks that a range lies within the tag memory.
        /// </summary>
        protected bool IsMemoryValid(int startAddress, int length)
        {
            return startAddress >= 0 && length > 0
                && startAddress + length <= DeviceIdentification.NFC_MAX_BLOCKS * NFCPredefinedMemoryConstants.BytesPerBlock;
        }

        #endregion

        #region Protected Methods - Registers

        /// <summary>
        /// Reads the status register of a NFCv1 or NFCv2 tag into the tag object.
        /// </summary>
        protected bool ReadStatusRegister(INFCTag nfcTag, NFCDataFormatVersion nfcDataFormatVersion)
        {
            if (nfcDataFormatVersion == NFCDataFormatVersion.NFCv1)
            {
                NFCPredefinedMemoryInfo memoryInfo = new NFCv1StatusRegister().StatusRegisterMemoryInfo;
                ByteArray data = this.ReadTransponder(memoryInfo.StartAddress, memoryInfo.Length);
                if (data == null)
                {
                    return false;
                }

                nfcTag.StatusRegister = new NFCv1StatusRegister(data);
                return true;
            }

            NFCv2DeviceIdentificationRegister deviceIdentificationRegister = nfcTag.DeviceIdentificationRegister as NFCv2DeviceIdentificationRegister;
            if (deviceIdentificationRegister == null)
            {
                return false;
            }

            ByteArray registerData = this.ReadTransponder(deviceIdentificationRegister.StatusRegisterStartAddress, new NFCv2StatusRegister().StatusRegisterSize);
            if (registerData == null)
            {
                return false;
            }

            NFCv2StatusRegister statusRegister = new NFCv2StatusRegister(registerData);
            nfcTag.StatusRegister = statusRegister;
            return statusRegister.CrcIsCorrect;
        }

        /// <summary>
        /// Reads the control register of a NFCv2 tag into the tag object.
        /// </summary>
        protected bool ReadControlRegisterNFCv2(INFCTag nfcTag)
        {
            NFCv2Tag nfcv2Tag = nfcTag as NFCv2Tag;
            NFCv2DeviceIdentificationRegister deviceIdentificationRegister = nfcTag.DeviceIdentificationRegister as NFCv2DeviceIdentificationRegister;
            if (nfcv2Tag == null || deviceIdentificationRegister == null)
            {
                return false;
            }

            ByteArray data = this.ReadTransponder(deviceIdentificationRegister.ControlRegisterStartAddress, new ControlRegister().ControlRegisterSize);
            if (data == null)
            {
                return false;
            }

            ControlRegister controlRegister = new ControlRegister(data);
            if (!controlRegister.CrcIsCorrect)
            {
                return false;
            }

            controlRegister.IsModified = false;
            nfcv2Tag.ControlRegister = controlRegister;
            return true;
        }

        /// <summary>
        /// Writes the control register of the tag object (with its CRC) to a NFCv2 tag.
        /// </summary>
        protected bool WriteControlRegisterNFCv2(INFCTag nfcTag)
        {
            NFCv2Tag nfcv2Tag = nfcTag as NFCv2Tag;
            NFCv2DeviceIdentificationRegister deviceIdentificationRegister = nfcTag.DeviceIdentificationRegister as NFCv2DeviceIdentificationRegister;
            if (nfcv2Tag == null || deviceIdentificationRegister == null || nfcv2Tag.ControlRegister == null)
            {
                return false;
            }

            bool isWritten = this.Write(deviceIdentificationRegister.ControlRegisterStartAddress, nfcv2Tag.ControlRegister.GetMemoryArea(), nfcTag);
            if (isWritten)
            {
                nfcv2Tag.ControlRegister.IsModified = false;
            }

            return isWritten;
        }

        /// <summary>
        /// Reads the control register until the condition holds. Returns false when the time runs
        /// out, a read fails or the operation is stopped.
        /// </summary>
        protected bool PollControlRegisters(INFCTag nfcTag, Func<ControlRegister, bool> condition, int timeoutInMilliseconds)
        {
            Stopwatch stopwatch = Stopwatch.StartNew();
            while (!this.IsCurrentOperationStopped)
            {
                if (!this.ReadControlRegisterNFCv2(nfcTag) && this.OperationStatus != FEIGStatusInfo.FEIGStatus.None)
                {
                    return false;
                }

                NFCv2Tag nfcv2Tag = nfcTag as NFCv2Tag;
                if (nfcv2Tag != null && nfcv2Tag.ControlRegister != null && condition(nfcv2Tag.ControlRegister))
                {
                    return true;
                }

                if (stopwatch.ElapsedMilliseconds >= timeoutInMilliseconds)
                {
                    return false;
                }

                Thread.Sleep(100);
            }

            return false;
        }

        /// <summary>
        /// Gets the indices of the bits set in a register, e.g. 0x05 gives 0 and 2.
        /// </summary>
        protected List<int> GetMemoryIndicesFromBitMask(uint bitMask)
        {
            return Enumerable.Range(0, 32).Where(x => (bitMask & (1U << x)) != 0).ToList();
        }

        #endregion

        #region Protected Methods - RF passwords

        /// <summary>
        /// Presents the RF password of a sector of the tag to the reader.
        /// </summary>
        protected bool PresentRFPassword(int passwordIndex)
        {
            FEIGStatusInfo.FEIGStatus status;
            bool isPresented = this.nfcProgrammer.PresentSectorPassword(passwordIndex, DefaultRFPassword, this.nfcTagInfo.SerialNumber, out status);
            this.OperationStatus = status;
            return isPresented;
        }

        /// <summary>
        /// Presents the access code of the tag as its application password.
        /// </summary>
        protected bool PresentRFAccessCode(INFCTag nfcTag)
        {
            string accessCode = this.GenerateRFAccessCode();
            FEIGStatusInfo.FEIGStatus status;
            bool isPresented = this.nfcProgrammer.PresentSectorPassword((int)NFCPasswordType.ApplicationPassword, accessCode, this.nfcTagInfo.SerialNumber, out status);
            this.OperationStatus = status;
            return isPresented;
        }

        /// <summary>
        /// Gets the access code of the tag, as 8 hex digits.
        /// </summary>
        protected string GenerateRFAccessCode()
        {
            return DefaultRFPassword;
        }

        protected void SwitchOffRf()
        {
            this.nfcProgrammer.SwitchOffRf();
        }

        protected void SwitchOnRf()
        {
            this.nfcProgrammer.SwitchOnRf();
        }

        protected void RaiseRFPasswordUnlockStatus(bool isSuccess)
        {
            if (this.RFPasswordUnlockStatus != null && !this.IsCurrentOperationStopped)
            {
                this.RFPasswordUnlockStatus(isSuccess);
            }
        }

        /// <summary>
        /// Gets the master (or, in service mode, the service) password stored in the memory bank
        /// of the given password sub device; four zero bytes when it is not there.
        /// </summary>
        protected byte[] GetPasswordFromNFC2Device(ApplicationConstants.ProgrammingModes programmingMode, SubDevice passwordSubDevice, MemoryBank memoryBank)
        {
            string passwordName = programmingMode == ApplicationConstants.ProgrammingModes.Service ? ":ServicePwd" : ":MasterPwd";
            MPCProperty passwordProperty = passwordSubDevice == null || passwordSubDevice.PropertyList == null ? null
                : passwordSubDevice.PropertyList.FirstOrDefault(x => x.Allocation != null && x.Allocation.MemAddress != null && x.PgmName.EndsWith(passwordName, StringComparison.OrdinalIgnoreCase));
            if (passwordProperty == null || memoryBank == null || memoryBank.Data == null
                || memoryBank.Data.Count < passwordProperty.Allocation.MemAddress.ByteField + passwordProperty.Allocation.Size.ByteCount)
            {
                return new byte[4];
            }

            return memoryBank.Data.Mid(passwordProperty.Allocation.MemAddress.ByteField, passwordProperty.Allocation.Size.ByteCount).ToArray();
        }

        #endregion

        #region Protected Methods - ECG description

        /// <summary>
        /// Gets the memory bank of the MSK page (sub device MSK-0); -1 when there is none.
        /// </summary>
        protected int GetMSKPageMemoryBankIndex(ECGDescription ecgDescription)
        {
            SubDevice mskSubDevice = ecgDescription.SubDevices.FirstOrDefault(x => x.PgmName.Equals(PgmNameLiterals.MSK.MSKSubdevicePgmName, StringComparison.OrdinalIgnoreCase));
            MPCProperty property = mskSubDevice == null || mskSubDevice.PropertyList == null ? null
                : mskSubDevice.PropertyList.FirstOrDefault(x => x.Allocation != null && x.Allocation.MemAddress != null);
            return property == null ? -1 : property.Allocation.MemAddress.Bank;
        }

        /// <summary>
        /// Gets the memory bank of a property; -1 when it has no memory address.
        /// </summary>
        protected int GetPropertyMemBankNumber(MPCProperty mpcProperty)
        {
            if (mpcProperty == null || mpcProperty.Allocation == null || mpcProperty.Allocation.MemAddress == null)
            {
                return -1;
            }

            return mpcProperty.Allocation.MemAddress.Bank;
        }

        /// <summary>
        /// Finds the property of a parameter in the first of the four OT configuration sub devices
        /// (given by name, each with the name of its property) that the description holds.
        /// </summary>
        protected bool GetMPCPropertyIfSupported(
            ApplicationConstants.ParameterType parameterType,
            ECGDescription ecgDescription,
            string subDeviceName1,
            string subDeviceName2,
            string subDeviceName3,
            string propertyName1,
            string propertyName2,
            string propertyName3,
            string subDeviceName4,
            string propertyName4,
            out MPCProperty mpcProperty)
        {
            mpcProperty = null;
            string[] subDeviceNames = { subDeviceName1, subDeviceName2, subDeviceName3, subDeviceName4 };
            string[] propertyNames = { propertyName1, propertyName2, propertyName3, propertyName4 };
            for (int index = 0; index < subDeviceNames.Length && mpcProperty == null; index++)
            {
                mpcProperty = FindProperty(ecgDescription, subDeviceNames[index], propertyNames[index]);
            }

            return mpcProperty != null;
        }

        /// <summary>
        /// Finds the luminaire information property (sub device Bank1) of a parameter.
        /// </summary>
        protected bool GetLuminaireInfoMPCPropertyIfSupported(ApplicationConstants.ParameterType parameterType, ECGDescription ecgDescription, out MPCProperty mpcProperty)
        {
            string propertyName = null;
            switch (parameterType)
            {
                case ApplicationConstants.ParameterType.LuminaireGTIN:
                case ApplicationConstants.ParameterType.LuminaireGTINumber:
                    propertyName = "Bank1:OEMGTIN";
                    break;
                case ApplicationConstants.ParameterType.LuminaireIdentificationNumber:
                case ApplicationConstants.ParameterType.LuminaireIdentifationNumber:
                    propertyName = "Bank1:OEMIdentification";
                    break;
                case ApplicationConstants.ParameterType.ContentFormatVersion:
                case ApplicationConstants.ParameterType.LuminaireContentFormatVersion:
                    propertyName = "Bank1:ContentFormatVersion";
                    break;
                case ApplicationConstants.ParameterType.LuminaireVendorSpecificContent:
                    propertyName = "Bank1:VendorSpecificContent";
                    break;
            }

            mpcProperty = FindProperty(ecgDescription, "Bank1", propertyName);
            return mpcProperty != null;
        }

        #endregion

        #region Private Methods

        private static MPCProperty FindProperty(ECGDescription ecgDescription, string subDeviceName, string propertyName)
        {
            if (ecgDescription == null || string.IsNullOrEmpty(subDeviceName) || string.IsNullOrEmpty(propertyName))
            {
                return null;
            }

            SubDevice subDevice = ecgDescription.SubDevices.FirstOrDefault(x => x.PgmName == subDeviceName);
            if (subDevice == null || subDevice.PropertyList == null)
            {
                return null;
            }

            return subDevice.PropertyList.FirstOrDefault(x => x.Allocation != null && x.PgmName.ToUpper().Contains(propertyName.ToUpper()));
        }

        private void Raise(Action handler)
        {
            if (handler != null && !this.IsCurrentOperationStopped)
            {
                handler();
            }
        }

        /// <summary>
        /// Keeps the status of a tag data transfer and raises the event of a failure.
        /// </summary>
        private void SetOperationStatus(FEIGStatusInfo.FEIGStatus status)
        {
            this.OperationStatus = status;
            switch (status)
            {
                case FEIGStatusInfo.FEIGStatus.NoTransponder:
                    Raise(this.NoTransponderDetected);
                    break;
                case FEIGStatusInfo.FEIGStatus.AddressError:
                    Raise(this.AddressErrorDetected);
                    break;
                case FEIGStatusInfo.FEIGStatus.WriteError:
                    Raise(this.WriteErrorDetected);
                    break;
                case FEIGStatusInfo.FEIGStatus.DataFalse:
                    Raise(this.DataFalseDetected);
                    break;
            }
        }

        #endregion
    }
}
