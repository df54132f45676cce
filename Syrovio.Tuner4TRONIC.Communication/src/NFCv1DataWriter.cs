using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Syrovio.Encryptor;
using Syrovio.Tools.Logging;
using Syrovio.Tuner4TRONIC.Common;
using Syrovio.Tuner4TRONIC.DataModel;
using Syrovio.Tuner4TRONIC.Communication.Communication.NFC;

namespace Syrovio.Tuner4TRONIC.Communication
{
    public class NFCv1DataWriter : NFCDataWriter
    {
        #region Attributes

        private readonly ECGDescription ecgDescription;

        #endregion

        #region Constructors

        /// <summary>
        /// Provides NFC programming process for v1 and v2 transponders
        /// </summary>
        public NFCv1DataWriter(ECGDescription ecgDescription, INFCUnit nfcProgrammer, NFCTagInfo nfcTagInfo)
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
        /// Gets byte value address key and value
        /// </summary>
        protected override byte GetByteValueFromGivenProperty(INFCTag nfcTag, MPCProperty property)
        {
            byte value = default(byte);
            try
            {
                var address = property.Allocation.MemAddress.ByteField;
                value = ((NFCv1Tag)nfcTag).ConfigData[address];
            }
            catch (Exception) { }
            return value;
        }

        /// <summary>
        /// Checks the ECG password protection status.
        /// </summary>
        /// <param name="unlockCodeRaw">string unlockCode.</param>
        /// <param name="useFileOEMCode">bool useFileOEMCode.</param>
        /// <param name="oemLockAll">True - OEMLockAll state is ON; otherwise OEMLockAll is OFF.</param>
        /// <param name="programmingMode"></param>
        /// <param name="nfcTag"><see cref="INFCTag"/></param>
        /// <returns>Returns false, if the entered unlock code is invalid, otherwise true</returns>
        protected override bool CheckPasswordProtection(string unlockCodeRaw, bool useFileOEMCode, bool oemLockAll, 
            ApplicationConstants.ProgrammingModes programmingMode, INFCTag nfcTag)
        {
           
            bool isValidUnlockCode = ushort.TryParse(unlockCodeRaw, out ushort unlockCode);
            try
            {
                Dictionary<short, byte> dataWriteBlocks = ((NFCv1Tag)nfcTag).ConfigData;

                 var pwd1Page = new PWD1Page(ecgDescription, null, false);
                 var pwd2Page = new PWD2Page(ecgDescription, null, false);

                var pwd1PageSubdevice = pwd1Page.ExtractPWD1PagePasswordSubdevice(false);
                var pwd2PageSubdevice = pwd2Page.ExtractPWD2PagePasswordSubdevice(false);

                
                //First check if PWD1 is supported
                var pwd1PageSupported = CheckIfPasswordSupported(pwd1PageSubdevice, dataWriteBlocks, "Pwd1-1:PwdStatusInfoCopy-PwdSet");
                if (pwd1PageSupported)
                {
                    // Skip existing functionality of checking password lock state when
                    // ProgramSettings.LockStatus is false 
                    // to see whether the transponder is password protected or not and validate the entered password.
                    if (!ApplicationVariables.ProgramSettings.LockStatus)
                    {
                        RaiseDeviceProtected();
                        return true;
                    }

                    // Else proceed with existing functionality of checking password lock state
                    // to see whether the transponder is password protected or not and validate the entered password.
                    string pwd1PageEncryptedPassword = pwd1Page.ExtractPasswordInfoFromSubDevice();

                    // Check for password match
                    return CheckForPasswordMatch(pwd1PageSubdevice, dataWriteBlocks, "Pwd1-1:EncryptedPassword", 
                        useFileOEMCode, unlockCode, isValidUnlockCode, pwd1PageEncryptedPassword);
                }

                //Check for PWD2 support
                var pwd2PageSupported = CheckIfPasswordSupported(pwd2PageSubdevice, dataWriteBlocks, "Pwd2-1:PwdStatusInfoCopy-PwdSet");
                if (pwd2PageSupported)
                {
                    // Skip existing functionality of checking password lock state when
                    // ProgramSettings.LockStatus is false 
                    // to see whether the transponder is password protected or not and validate the entered password.
                    if (!ApplicationVariables.ProgramSettings.LockStatus)
                    {
                        RaiseDeviceProtected();
                        return true;
                    }

                    // Else proceed with existing functionality of checking password lock state
                    // to see whether the transponder is password protected or not and validate the entered password.
                    string pwd2PageEncryptedPassword = pwd2Page.ExtractPasswordInfoFromSubDevice();
                    
                    // Check for password match
                    return CheckForPasswordMatch(pwd2PageSubdevice, dataWriteBlocks, "Pwd2-1:EncryptedPassword",
                        useFileOEMCode, unlockCode, isValidUnlockCode, pwd2PageEncryptedPassword);
                }

                // Device has no password protection
                if (!pwd1PageSupported && !pwd2PageSupported)
                {
                    // if device is not password protected then exit from the method.
                    RaiseDeviceNotProtected();
                    return true; 
                }
            }
            catch (Exception) { RaisePasswordMismatch(); }
            
            return true;
        }

        /// <summary>
        /// Initializing the Programming paramers.
        /// </summary>
        protected override bool InitializeProgrammingParameters()
        {
            return true;
        }

        /// <summary>
        /// Writes the byte to respective address to Transponder.
        /// </summary>
        /// <param name="curMemBank">Current memory bank</param>
        /// <param name="curAddress">Current address</param>
        /// <param name="value">Value.</param>
        /// <param name="nfcTag"><see cref="INFCTag"/></param>
        /// <returns>Returns true, if the address exists, otherwise false</returns>
        protected override bool WriteByteToDataBlock(byte curMemBank, short curAddress, byte value, INFCTag nfcTag)
        {
            if (value > 0xff)
            {
                throw new ArgumentOutOfRangeException();
            }

            try
            {
                if (((NFCv1Tag)nfcTag).ConfigData.ContainsKey(curAddress))
                {
                    ((NFCv1Tag)nfcTag).ConfigData[curAddress] = value;
                    return true;
                }
            }
            catch(Exception ex)
            {
                LogBook.Add(LogType.Error, ex);
            }
            return false;
        }

        /// <summary>
        /// Writes the programmable sub device properties except the password properties
        /// </summary>
        /// <param name="nfcTag"><see cref="INFCTag"/></param>
        /// <param name="programmingMode"><see cref="ApplicationConstants.ProgrammingModes"/></param>
        /// <returns>Returns true, if the operation is successful, otherwise false.</returns>
        protected override bool UpdateTagSubDevices(INFCTag nfcTag, ApplicationConstants.ProgrammingModes programmingMode)
        {
            var propertiesForProgramming = ecgDescription.SubDevices.Where(IsProgrammable).SelectMany(x => x.PropertyList)
                .Where(p => p.Allocation != null && p.Allocation.MemAddress != null && p.IsProgrammable == true).OrderBy(p => p.Allocation.MemAddress.ByteField)
                .GroupBy(p => p.Allocation.MemAddress.ByteField);

            foreach (var propertyGroup in propertiesForProgramming.ToArray())
            {
                var property = propertyGroup.First();

                // Skip Password/Pwd sub devices as those are programmed elsewhere, specifically via UpdateTagPassword()
                if (property.PgmName.ToUpper() == "Pwd1-1:PwdStatusInfoCopy-PwdSet".ToUpper()
                    || property.PgmName.ToUpper() == "Pwd1-1:PwdStatusInfoCopy-Unused".ToUpper()
                    || property.PgmName.ToUpper() == "Pwd1-1:EncryptedPassword".ToUpper()
                    || property.PgmName.ToUpper() == "Pwd2-1:PwdStatusInfoCopy-PwdSet".ToUpper()
                    || property.PgmName.ToUpper() == "Pwd2-1:PwdStatusInfoCopy-Unused".ToUpper()
                    || property.PgmName.ToUpper() == "Pwd2-1:EncryptedPassword".ToUpper()
                    || property.PgmName.ToUpper() == "Pwd1-1:PwdStatusInfo-PwdSet".ToUpper()
                    || property.PgmName.ToUpper() == "Pwd1-1:Password".ToUpper()
                    || property.PgmName.ToUpper() == "Pwd1-1:PwdStatusInfo-PwdLocked".ToUpper()
                    || property.PgmName.ToUpper() == "Pwd2-1:PwdStatusInfo-PwdSet".ToUpper()
                    || property.PgmName.ToUpper() == "Pwd2-1:Password".ToUpper()
                    || property.PgmName.ToUpper() == "Pwd2-1:PwdStatusInfo-PwdLocked".ToUpper())
                {
                    continue;
                }

                var bytesToProgram = new byte[] { GetByteValueFromGivenProperty(nfcTag, property) };

                if (!FrameWriteBlocks(propertyGroup, property, nfcTag, bytesToProgram))
                {
                    return false;
                }
            }
            RaiseUpdateSubdevicesComplete();
            return true;
        }

        /// <summary>
        /// Writes the unlock password to Transponder
        /// </summary>
        /// <param name="nfcTag">NFC tag.</param>
        /// <param name="unlockCode">entered password.</param>
        /// <param name="useFileOEMCode">true - load password else false.</param>
        /// <param name="programmingMode"></param>
        /// <returns>Returns true</returns>
        protected override bool UpdateTagPassword(INFCTag nfcTag, string unlockCode, bool useFileOEMCode, ApplicationConstants.ProgrammingModes programmingMode)
        {
            try
            {
                var pwd1Page = new PWD1Page(ecgDescription, null, false);
                var pwd2Page = new PWD2Page(ecgDescription, null, false);
                var pwd1Subdevice = pwd1Page.ExtractPWD1PagePasswordSubdevice(false);
                var pwd2Subdevice = pwd2Page.ExtractPWD2PagePasswordSubdevice(false);

                List<MPCProperty> allProperties = null;
                if (pwd1Subdevice != null)
                {
                    allProperties = pwd1Subdevice.PropertyList;
                }

                if (pwd2Subdevice != null)
                {
                    if (allProperties == null)
                    {
                        allProperties = pwd2Subdevice.PropertyList;
                    }
                    else
                    {
                        allProperties.AddRange(pwd2Subdevice.PropertyList);
                    }
                }

                if (allProperties == null)
                {
                    RaiseUpdatePasswordComplete();
                    return true;
                }

                var propertiesSorted = allProperties
                    .Where(p => p.Allocation != null && p.Allocation.MemAddress != null)
                    .OrderBy(p => p.Allocation.MemAddress.ByteField);


                string unlockCodeString = useFileOEMCode ? pwd1Page.ExtractPasswordInfoFromSubDevice() : unlockCode;

                //Process PWD1 fields
                SetUnlockPassword(nfcTag, propertiesSorted, "Pwd1-1:Password", "Pwd1-1:PwdStatusInfoCopy-PwdSet", unlockCodeString);

                // Set new password to Sub Device only when Program new password check box is enabled
                if (pwd1Subdevice != null && pwd1Subdevice.Programming)
                {
                    SetNewPassword(nfcTag, pwd1Page, propertiesSorted, "Pwd1-1:NewPassword", "Pwd1-1:PwdConfirm");
                }

                //Process PWD2 fields
                SetUnlockPassword(nfcTag, propertiesSorted, "Pwd2-1:Password", "Pwd2-1:PwdStatusInfoCopy-PwdSet", unlockCodeString);

                // Set new password to Sub Device only when Program new password check box is enabled
                if (pwd2Subdevice != null && pwd2Subdevice.Programming)
                {
                    SetNewPassword(nfcTag, pwd2Page, propertiesSorted, "Pwd2-1:NewPassword", "Pwd2-1:PwdConfirm");
                }

                RaiseUpdatePasswordComplete();
            }
            catch (Exception exception) { LogBook.Add(LogType.Error, exception); }

            return true;
        }

        /// <summary>
        /// Writes all the memory banks
        /// </summary>
        /// <param name="nfcTag"><see cref="INFCTag"/></param>
        /// <param name="forceProgrammingWithOneTimeCrcError">1: force programming</param>
        /// <returns>Returns true, if the operation is successful, otherwise false.</returns>
        protected override bool WriteAllMemoryBanks(INFCTag nfcTag, int forceProgrammingWithOneTimeCrcError)
        {
            var subDevices = ecgDescription.SubDevices.ToArray();
            var propertiesToBeProgrammed = subDevices.SelectMany(x => x.PropertyList).ToList();
            if (ecgDescription.DaliProperties != null && ecgDescription.DaliProperties.PropertyList != null)
            {
                propertiesToBeProgrammed.AddRange(ecgDescription.DaliProperties.PropertyList);
            }

            byte[] quasiConstantCRC;
            byte[] freqChangingCRC;
            UpdateCRCInformationToBeProgrammed(nfcTag, propertiesToBeProgrammed, out quasiConstantCRC, out freqChangingCRC);

            short dataBlockStartAddress = subDevices
                .Where(x => x.PgmName.Contains("Bank0"))
                .SelectMany(x => x.PropertyList.Where(p => p.Allocation != null && p.Allocation.MemAddress != null))
                .Min(x => x.Allocation.MemAddress.ByteField);

            var allDataBlocksEndAddress = subDevices
                .Where(x => x.PgmName.Contains("Bank0"))
                .SelectMany(x => x.PropertyList.Where(p =>
                    p.Allocation != null && p.Allocation.MemAddress != null))
                .Max(x => x.Allocation.MemAddress.ByteField);

            ReadStatusRegister(nfcTag, NFCDataFormatVersion.NFCv1);
            if (nfcTag.StatusRegister.EcgPowerOnStatus == EcgPowerOnState.EcgOn)
            {
                RaiseECGPowerIsON();
                return true;
            }

            var ProgrammingSuccessful = ProgramTransponder(((NFCv1Tag)nfcTag).ConfigData, dataBlockStartAddress, allDataBlocksEndAddress);

            NFCLog.Add("Write All Memory Banks  - Data: " + BitConverter.ToString(((NFCv1Tag)nfcTag).ConfigData.Values.ToArray()).Replace("-", " "));

            bool ProgrammingVerificationOk = false;
            if (ProgrammingSuccessful)
            {
                ProgrammingVerificationOk = ProgrammingVerification(nfcTag, propertiesToBeProgrammed, quasiConstantCRC, freqChangingCRC);
            }
            if (ProgrammingSuccessful & ProgrammingVerificationOk)//if programming and verification succeed then report completion
            {
                Task.Factory.StartNew(RaiseProcessCompleted);
                return true;
            }
            return false;
        }

        protected override bool WriteAll(INFCTag nfcTag)
        {
            return true;
        }

        protected override bool VerifyAll(INFCTag nfcTag)
        {
            return true;
        }


        /// <summary>
        /// Writes the Manual config/Asynchall property to Transponder
        /// </summary>
        /// <param name="parameterType">Tuning Factor/ConstantCurrentSetting</param>
        /// <param name="value">Value to be written.</param>
        /// <param name="nfcTag">
        /// The current NFC tag e.g. the transponder, from which the memory banks are going to be read
        /// <see cref="INFCTag"/>
        /// </param>
        /// <returns>Returns true, if the operation is successful or not supported, otherwise false</returns>
        protected override bool WriteMPCPropertyToECG(ApplicationConstants.ParameterType parameterType, object value, 
            INFCTag nfcTag)
        {
            MPCProperty mpcProperty = null;
            var isMpcPropertySupported = false;

            // Construct one of each IOTConfig implementations, used further down below, 
            // if file does not have the manualIOT SubDevice.
            IOTConfig mpcOTConfig4Dim = new MPCDefinitionConstants.MPCOTConfig4DIM();
            IOTConfig mpcOTConfig3Dim = new MPCDefinitionConstants.MPCOTConfig3DIM();
            IOTConfig mpcOTConfig24Dim = new MPCDefinitionConstants.MPCOTConfig24DIM();
            IOTConfig mpcOTConfig34Dim = new MPCDefinitionConstants.MPCOTConfig34DIM();
            // Construct one of each ITuningFactorInterface implementations, used further down below,
            // if file does not have the tuning factor SubDevice.
            ITuningFactorInterface mpcTuningFactor = new MPCDefinitionConstants.MPCTuningFactor();

            string mpcConfigOT_1 = string.Empty;
            string mpcConfigOT_2 = string.Empty;
            string mpcConfigOT_3 = string.Empty;
            string mpcConfigOT_4 = string.Empty;

            if (parameterType == ApplicationConstants.ParameterType.ConstantCurrentSetting)
            {
                // Get all sub device names from file or them from construct when the file does not have it. 
                // Then get the corresponding mpc property.
                isMpcPropertySupported = GetMPCPropertyIfSupported(ApplicationConstants.ParameterType.ConstantCurrentSetting,
                    ecgDescription,
                    mpcOTConfig4Dim.Subdevicename, mpcOTConfig3Dim.Subdevicename, mpcOTConfig24Dim.Subdevicename,
                    mpcOTConfig4Dim.CsmNominalCurrent, mpcOTConfig3Dim.CsmNominalCurrent, mpcOTConfig24Dim.CsmNominalCurrent,
                    mpcOTConfig34Dim.Subdevicename, mpcOTConfig34Dim.CsmNominalCurrent, out mpcProperty);
                mpcConfigOT_1 = mpcOTConfig3Dim.CsmNominalCurrent;
                mpcConfigOT_2 = mpcOTConfig4Dim.CsmNominalCurrent;
                mpcConfigOT_3 = mpcOTConfig24Dim.CsmNominalCurrent;
                mpcConfigOT_4 = mpcOTConfig34Dim.CsmNominalCurrent;
            }
            else if (parameterType == ApplicationConstants.ParameterType.TuningFactor)
            {
                // Get all sub device names from file or them from construct when the file does not have it. 
                // Then get the corresponding mpc property.
                isMpcPropertySupported = GetMPCPropertyIfSupported(ApplicationConstants.ParameterType.TuningFactor, ecgDescription, 
                    mpcOTConfig4Dim.Subdevicename, mpcOTConfig3Dim.Subdevicename, mpcOTConfig24Dim.Subdevicename, mpcOTConfig4Dim.CsmTuningFactor, 
                    mpcOTConfig3Dim.CsmTuningFactor, mpcOTConfig24Dim.CsmTuningFactor, mpcOTConfig34Dim.Subdevicename, 
                    mpcOTConfig34Dim.CsmTuningFactor, out mpcProperty);
                mpcConfigOT_1 = mpcOTConfig3Dim.CsmTuningFactor;
                mpcConfigOT_2 = mpcOTConfig4Dim.CsmTuningFactor;
                mpcConfigOT_3 = mpcTuningFactor.TuningFactorMPCProperty;
            }

            if (!isMpcPropertySupported)
            {
                RaiseProcessCompleted(new PageProcessArgs(PageProcessResult.NotSupported));
                return true;
            }

            var subDevices = ecgDescription.SubDevices.ToArray();
            if (UpdatePropertyDataBlock(nfcTag, (dynamic)value, mpcConfigOT_1, mpcConfigOT_2, mpcConfigOT_3, mpcConfigOT_4, mpcProperty))
            {
                var dataBlockStartAddress = subDevices
                    .Where(x => x.PgmName.Contains("Bank0"))
                    .SelectMany(x => x.PropertyList.Where(p => p.Allocation != null && p.Allocation.MemAddress != null))
                    .Min(x => x.Allocation.MemAddress.ByteField);
                var allDataBlocksEndAddress = subDevices
                    .Where(x => x.PgmName.Contains("Bank0"))
                    .SelectMany(x => x.PropertyList.Where(p => p.Allocation != null && p.Allocation.MemAddress != null))
                    .Max(x => x.Allocation.MemAddress.ByteField);
                var dataBlock = GetPropertyDataBlock(mpcProperty, nfcTag);
                if (dataBlock != null && dataBlock.Count > 0)
                {
                    var verificationResult = false;
                    var programResult = ProgramTransponder(dataBlock, dataBlockStartAddress, allDataBlocksEndAddress);
                    if (programResult)
                    {
                        byte[] quasiConstantCRC;
                        byte[] freqChangingCRC;

                        var propertiesToBeProgrammed = subDevices.SelectMany(x => x.PropertyList).ToList();
                        if (ecgDescription.DaliProperties != null && ecgDescription.DaliProperties.PropertyList != null)
                        {
                            propertiesToBeProgrammed.AddRange(ecgDescription.DaliProperties.PropertyList);
                        }
                        
                        UpdateCRCInformationToBeProgrammed(nfcTag, propertiesToBeProgrammed, out quasiConstantCRC, out freqChangingCRC);
                        var crcDataBlocks = GetCrcDataBlocks(nfcTag);

                        if (crcDataBlocks != null && crcDataBlocks.Count > 0)
                        {
                            programResult = ProgramTransponder(crcDataBlocks, dataBlockStartAddress, allDataBlocksEndAddress);
                            if (programResult)
                            {
                                verificationResult = ProgrammingVerification(nfcTag, propertiesToBeProgrammed, quasiConstantCRC, freqChangingCRC);
                            }
                        }
                    }
                    if (programResult & verificationResult)
                    {
                        Task.Factory.StartNew(RaiseProcessCompleted);
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Writes the monitoring data Class C properties to device
        /// </summary>
        /// <param name="parameterActualAllocation">
        /// Contains allocation information like position of the first byte and the bit offset of the setting, 
        /// class and size <see cref="MPCPropertyAllocation"/>
        /// </param>
        /// <param name="parameterValueInBytes">Contains the parameter value in the form of a byte array</param>
        /// <param name="nfcTag">
        /// The current NFC tag e.g. the transponder, from which the memory banks are going to be read
        /// <see cref="INFCTag"/>
        /// </param>
        /// <returns></returns>
        protected override bool WriteMonitoringDataParameterToECG(MPCPropertyAllocation parameterActualAllocation, 
            byte[] parameterValueInBytes, INFCTag nfcTag)
        {
            // All transponder versions do not support this method, so return true.
            return true;
        }

        /// <summary>
        /// Write operation not supported on all NFC Versions
        /// </summary>
        /// <param name="nfcTag"></param>
        /// <returns></returns>
        protected override bool WriteResetFailureCountersSupportedSubDevices(INFCTag nfcTag)
        {
            return false; // Not Applicable
        }

        #endregion

        #region Private/Protected methods
        /// <summary>
        /// Verifying the written data with verification values
        /// </summary>
        private bool ProgrammingVerification(INFCTag nfcTag, IEnumerable<MPCProperty> allReadableProperties,
            byte[] quasiConstantCRC, byte[] freqChangingCRC)
        {
            var subDevices = ecgDescription.SubDevices.ToArray();
          
            var daliSettings = new DaliSettings(ecgDescription, null, false);

            var daliPropertiesEndAddress = 0;
            if (ecgDescription.DaliProperties != null)
            {
                daliPropertiesEndAddress = ecgDescription.DaliProperties.PropertyList
                    .Where(p => p.Allocation != null && p.Allocation.MemAddress != null && p.Allocation.Size != null)
                    .Max(x => x.Allocation.MemAddress.ByteField + x.Allocation.Size.ByteCount);
            }

            var dataBlockStartAddress = subDevices
                .SelectMany(x => x.PropertyList.Where(p => p.Allocation != null && p.Allocation.MemAddress != null))
                .Min(x => x.Allocation.MemAddress.ByteField);

            var allDataBlocksMaxAddress = subDevices
                .SelectMany(x => x.PropertyList.Where(p => p.Allocation != null && p.Allocation.MemAddress != null && p.Allocation.Size != null))
                .Max(x => x.Allocation.MemAddress.ByteField + x.Allocation.Size.ByteCount);

            allDataBlocksMaxAddress = allDataBlocksMaxAddress > daliPropertiesEndAddress ? allDataBlocksMaxAddress : daliPropertiesEndAddress;

            var blockNumber = NFCRegister.GetDataBlockAddress(dataBlockStartAddress);
            var numberOfBlocks = NFCRegister.GetTotalNumberOfDataBlocks(dataBlockStartAddress, (short)allDataBlocksMaxAddress);
            var transponderData = ReadTransponderData(blockNumber, numberOfBlocks);

            NFCLog.Add("Verification - Data: " + BitConverter.ToString(transponderData.Values.ToArray()).Replace("-", " "));

            var calculatedQuasiConstantCRC = GetCRC(transponderData, allReadableProperties, ApplicationConstants.NFCDataClass.C);
            var calculatedFrequentlyChangingCRC = GetCRC(transponderData, allReadableProperties, ApplicationConstants.NFCDataClass.D);

            var result = calculatedQuasiConstantCRC.SequenceEqual(quasiConstantCRC)
                         && calculatedFrequentlyChangingCRC.SequenceEqual(freqChangingCRC);

            NFCLog.Add("Programming Verification: QCRC- " + BitConverter.ToString(quasiConstantCRC.ToArray())
                                                          + ", FCRC- " + BitConverter.ToString(freqChangingCRC.ToArray())
                                                          + ", VQCRC- " + BitConverter.ToString(calculatedQuasiConstantCRC.ToArray())
                                                          + ", VFCRC- " + BitConverter.ToString(calculatedFrequentlyChangingCRC.ToArray())
            );

            return result;
        }

        /// <summary>
        /// Checks if password is supported. It verifies the pwd property with PwdStatusInfoCopy-PwdSet
        /// whether it is supported or not
        /// </summary>
        /// <param name="pwdSubdevice"></param>
        /// <param name="dataWriteBlocks"></param>
        /// <param name="pwdCopyPWdSet"></param>
        /// <returns>Returns true, if the pwd supported otherwise false</returns>
        private bool CheckIfPasswordSupported(SubDevice pwdSubdevice, Dictionary<short, byte> dataWriteBlocks, string pwdCopyPWdSet)
        {
            if (pwdSubdevice != null)
            {
                var pwdProperty = pwdSubdevice.PropertyList
                    .Where(x => x.PgmName.ToUpper().Contains(pwdCopyPWdSet.ToUpper())).FirstOrDefault();
                if (pwdProperty != null &&
                    dataWriteBlocks.ContainsKey(pwdProperty.Allocation.MemAddress.ByteField) && 
                    dataWriteBlocks[pwdProperty.Allocation.MemAddress.ByteField] > 0)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Checks for password mismatch and returns value accodingly
        /// </summary>
        /// <param name="pwdSubdevice"></param>
        /// <param name="dataWriteBlocks"></param>
        /// <param name="pwdEncryPassword"></param>
        /// <param name="useFileOEMCode"></param>
        /// <param name="unlockCode"></param>
        /// <param name="isValidUnlockCode"></param>
        /// <param name="passwordFromSubDevice"></param>
        /// <returns>Returns false, if the entered unlock code is invalid, otherwise true</returns>
        private bool CheckForPasswordMatch(SubDevice pwdSubdevice, Dictionary<short, byte> dataWriteBlocks, string pwdEncryPassword,
            bool useFileOEMCode, ushort unlockCode, bool isValidUnlockCode, string passwordFromSubDevice)
        {
            if (!useFileOEMCode && !isValidUnlockCode)
            {
                RaisePasswordMismatch();
                return false;
            }

            var encryptPwdProperty = pwdSubdevice.PropertyList
                            .Where(x => x.PgmName.ToUpper().Contains(pwdEncryPassword.ToUpper())).FirstOrDefault();

            if (encryptPwdProperty != null && 
                dataWriteBlocks.ContainsKey(encryptPwdProperty.Allocation.MemAddress.ByteField))
            {
                var password = new byte[2];
                var nextAddress = (short)(encryptPwdProperty.Allocation.MemAddress.ByteField + 1);
                password[1] = dataWriteBlocks[encryptPwdProperty.Allocation.MemAddress.ByteField];
                password[0] = dataWriteBlocks[nextAddress];

                var unlockCodeTransponder = BitConverter.ToUInt16(password, 0);
                var unlockCodeEncrypted = Pin.Encrypt(useFileOEMCode ?
                    Convert.ToUInt16(passwordFromSubDevice) : unlockCode);
                if (unlockCodeTransponder != unlockCodeEncrypted)
                {
                    RaisePasswordMismatch();
                }
                else
                {
                    RaisePasswordMatching();
                }
            }

            return true;
        }

        /// <summary>
        /// Sets the new password from the pwd page
        /// </summary>
        /// <param name="nfcTag"></param>
        /// <param name="pwdpage"></param>
        /// <param name="propertiesSorted"></param>
        /// <param name="newPasswordPropertyPgmName"></param>
        /// <param name="passwordConfirmPropertyPgmName"></param>
        private void SetNewPassword(INFCTag nfcTag, IMPCPage pwdpage, IOrderedEnumerable<MPCProperty> propertiesSorted,
            string newPasswordPropertyPgmName, string passwordConfirmPropertyPgmName)
        {
            var newPasswordPropertyValue = propertiesSorted.Where(x => x.PgmName.ToUpper().Contains(newPasswordPropertyPgmName.ToUpper())).FirstOrDefault();
            ushort newPassword = 0;
            if (pwdpage is PWD1Page) newPassword = Convert.ToUInt16(((PWD1Page)pwdpage).ExtractPasswordInfoFromSubDevice());
            else if (pwdpage is PWD2Page) newPassword = Convert.ToUInt16(((PWD2Page)pwdpage).ExtractPasswordInfoFromSubDevice());
            var unlockCodeAndEntResult = BitConverter.GetBytes(newPassword);

            if (newPasswordPropertyValue != null)
            {
                ((NFCv1Tag)nfcTag).ConfigData[newPasswordPropertyValue.Allocation.MemAddress.ByteField] = unlockCodeAndEntResult[1];
                ((NFCv1Tag)nfcTag).ConfigData[(short)(newPasswordPropertyValue.Allocation.MemAddress.ByteField + 1)] = unlockCodeAndEntResult[0];
            }

            var passwordConfirmPropertyValue = propertiesSorted.Where(x => x.PgmName.ToUpper().Contains(passwordConfirmPropertyPgmName.ToUpper())).FirstOrDefault();
            if (passwordConfirmPropertyValue != null)
            {
                ((NFCv1Tag)nfcTag).ConfigData[passwordConfirmPropertyValue.Allocation.MemAddress.ByteField] = (byte)(unlockCodeAndEntResult[0] + unlockCodeAndEntResult[1]);
            }
        }


        /// <summary>
        /// This method sets the unlock password to transponder
        /// </summary>
        /// <param name="nfcTag"></param>
        /// <param name="propertiesSorted"></param>
        /// <param name="passwordPropertyPgmName"></param>
        /// <param name="passwordCopyPropertyPgmName"></param>
        /// <param name="unlockPassword"></param>
        private void SetUnlockPassword(INFCTag nfcTag, IOrderedEnumerable<MPCProperty> propertiesSorted, 
            string passwordPropertyPgmName, string passwordCopyPropertyPgmName, string unlockPassword)
        {
            var unlockPasswordPropertyValue = propertiesSorted.Where(x => x.PgmName.ToUpper().Contains(passwordPropertyPgmName.ToUpper()))
                .FirstOrDefault();
            if (unlockPasswordPropertyValue == null) return;
            var unlockPasswordInfoValue = propertiesSorted.Where(x => x.PgmName.ToUpper().Contains(passwordCopyPropertyPgmName.ToUpper())).FirstOrDefault();
            if (unlockPasswordInfoValue == null) return;
            if (!((NFCv1Tag)nfcTag).ConfigData.ContainsKey(unlockPasswordInfoValue.Allocation.MemAddress.ByteField) ||
                ((NFCv1Tag)nfcTag).ConfigData[unlockPasswordInfoValue.Allocation.MemAddress.ByteField] <= 0) return;
            var unlockCodeAndEntResult = BitConverter.GetBytes(Convert.ToUInt16(unlockPassword));
            ((NFCv1Tag)nfcTag).ConfigData[unlockPasswordPropertyValue.Allocation.MemAddress.ByteField] = unlockCodeAndEntResult[1];
            ((NFCv1Tag)nfcTag).ConfigData[(short)(unlockPasswordPropertyValue.Allocation.MemAddress.ByteField + 1)] = unlockCodeAndEntResult[0];
        }

        /// <summary>
        /// Calculates the crc and adds the crc value to the dictionary with respect to class c and class d
        /// </summary>
        /// <param name="nfcTag"></param>
        /// <param name="allReadableProperties">All read/write properties </param>
        /// <param name="quasiConstantCRC"></param>
        /// <param name="freqChangingCRC"></param>
        private void UpdateCRCInformationToBeProgrammed(INFCTag nfcTag, IEnumerable<MPCProperty> allReadableProperties,
            out byte[] quasiConstantCRC, out byte[] freqChangingCRC)
        {
            quasiConstantCRC = GetCRC(((NFCv1Tag)nfcTag).ConfigData, allReadableProperties, ApplicationConstants.NFCDataClass.C);
            freqChangingCRC = GetCRC(((NFCv1Tag)nfcTag).ConfigData, allReadableProperties, ApplicationConstants.NFCDataClass.D);
            var crcData = GetNewRFDataByte(quasiConstantCRC, freqChangingCRC);

            ((NFCv1Tag)nfcTag).ConfigData.Add((short)3, crcData);

            for (byte i = 0; i < quasiConstantCRC.Length; i++)
            {
                ((NFCv1Tag)nfcTag).ConfigData.Add((short)(4 + i), quasiConstantCRC[i]);
            }

            for (byte i = 0; i < freqChangingCRC.Length; i++)
            {
                ((NFCv1Tag)nfcTag).ConfigData.Add((short)(8 + i), freqChangingCRC[i]);
            }
        }

        /// <summary>
        /// Will calculate the crc for the given data values with respect to class c and class d
        /// </summary>
        /// <param name="data"></param>
        /// <param name="allReadableProperties">All read/write properties</param>
        /// <param name="dataType">NFCDataClass.C or NFCDataClass.D</param>
        private byte[] GetCRC(Dictionary<short, byte> data, IEnumerable<MPCProperty> allReadableProperties, ApplicationConstants.NFCDataClass dataType)
        {
            var crcCheck = new CRCCheck();
            var dataValues = data.OrderBy(x => x.Key);
            crcCheck.ResetCRCCalculation();

            foreach (var item in dataValues)
            {
                if (allReadableProperties.Any(x => x.Allocation != null && x.Allocation.MemAddress != null && x.Allocation.Size != null &&
                            item.Key >= x.Allocation.MemAddress.ByteField &&
                            item.Key < x.Allocation.MemAddress.ByteField +
                            (byte)Math.Max((int)x.Allocation.Size.ByteCount, (x.Allocation.Size.BitCount > 0) ? 1 : 0) &&
                            x.Allocation.Class != null && x.Allocation.Class.Type == dataType))
                {
                    crcCheck.LoadByteForCRCCalculation(item.Value);
                }
            }

            return BitConverter.GetBytes(crcCheck.GetCRCChecksum()).ToArray();
        }

        /// <summary>
        /// Gets the crc control value on the condition
        /// </summary>
        /// <param name="calculatedQuasiConstantCRC"></param>
        /// <param name="calculatedFrequentlyChangingCRC"></param>
        private byte GetNewRFDataByte(byte[] calculatedQuasiConstantCRC, byte[] calculatedFrequentlyChangingCRC)
        {
            var value = (byte)0;
            var startBlock = 0;
            var blockValue = 3;
            var quasiConstantCRC = new byte[4];
            var frequentlyChangingCRC = new byte[4];
            var quasiCRCError = false;
            var freqCRCError = false;
            var crcControl = ReadTransponderData(startBlock, blockValue);
            value = crcControl[3];
            switch (value)
            {
                case 81:
                    freqCRCError = false;
                    quasiCRCError = true;
                    break;
                case 82:
                    freqCRCError = true;
                    quasiCRCError = false;
                    break;
                case 83:
                    freqCRCError = true;
                    quasiCRCError = true;
                    break;
                default:
                    freqCRCError = false;
                    quasiCRCError = false;
                    break;
            }
            if (crcControl != null)
            {
                for (int i = 0; i < 4; i++)
                {
                    quasiConstantCRC[i] = crcControl.Values.ToArray()[i + 4];
                    frequentlyChangingCRC[i] = crcControl.Values.ToArray()[i + 8];
                }
            }

            if (!calculatedQuasiConstantCRC.SequenceEqual(quasiConstantCRC))
            {
                quasiCRCError = true;
            }
            if (!calculatedFrequentlyChangingCRC.SequenceEqual(frequentlyChangingCRC))
            {
                freqCRCError = true;
            }

            if (quasiCRCError == true && freqCRCError == false)
            {
                value = 81;
            }
            else if (quasiCRCError == false && freqCRCError == true)
            {
                value = 82;
            }
            else if (quasiCRCError == true && freqCRCError == true)
            {
                value = 83;
            }

            return value;
        }

        /// <summary>
        /// Gets the properties data block for the requested mpc property.
        /// </summary>
        /// <param name="mpcProperty">Property for which we need to get data block information.</param>
        /// <param name="nfcTag">NFC transponder instance.</param>
        /// <returns></returns>
        private Dictionary<short, byte> GetPropertyDataBlock(MPCProperty mpcProperty, 
            INFCTag nfcTag)
        {
            Dictionary<short, byte> propertyDataBlock = null;
            var memAddress = mpcProperty.Allocation.MemAddress.ByteField;
            if (((NFCv1Tag)nfcTag).ConfigData.ContainsKey(memAddress))
            {
                propertyDataBlock = new Dictionary<short, byte>();
                var firstBlock = (byte)((memAddress / 4) * 4);
                propertyDataBlock.Add(firstBlock, ((NFCv1Tag)nfcTag).ConfigData[firstBlock]);
                propertyDataBlock.Add((byte)(firstBlock + 1), ((NFCv1Tag)nfcTag).ConfigData[(byte)(firstBlock + 1)]);
                propertyDataBlock.Add((byte)(firstBlock + 2), ((NFCv1Tag)nfcTag).ConfigData[(byte)(firstBlock + 2)]);
                propertyDataBlock.Add((byte)(firstBlock + 3), ((NFCv1Tag)nfcTag).ConfigData[(byte)(firstBlock + 3)]);
            }
            return propertyDataBlock;
        }
        private Dictionary<short, byte> GetCrcDataBlocks(INFCTag nfcTag)
        {
            Dictionary<short, byte> dataBlocks = null;
            if (((NFCv1Tag)nfcTag).ConfigData.ContainsKey(3))
            {
                dataBlocks = new Dictionary<short, byte>();
                dataBlocks.Add((short)3, ((NFCv1Tag)nfcTag).ConfigData[(short)3]);
                if (((NFCv1Tag)nfcTag).ConfigData.ContainsKey(0x4) && ((NFCv1Tag)nfcTag).ConfigData.ContainsKey(0x08))
                {
                    for (byte i = 0; i < 4; i++)
                    {
                        dataBlocks.Add((byte)(0x04 + i), ((NFCv1Tag)nfcTag).ConfigData[(byte)(0x04 + i)]);
                        dataBlocks.Add((byte)(0x08 + i), ((NFCv1Tag)nfcTag).ConfigData[(byte)(0x08 + i)]);
                    }
                }
                else
                {
                    dataBlocks.Clear();
                }
            }
            return dataBlocks;
        }
        #endregion
    }
}
